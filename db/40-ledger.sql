-- Ledger (MariaDB dialect, database IHR): the chart of ledger accounts, transaction batches (a tree),
-- transactions and their ledger lines, and paychecks, which are the ledger lines of an employee's
-- paycheck transaction. Benefits, taxes, levies and invoices (db/41-42) refer to the accounts.

-- Type is LedgerAccountTypeEnum: 1 asset, 2 liability, 4 equity, 8 expense, 16 revenue.
CREATE TABLE IF NOT EXISTS LedgerAccount (
  AccountID INT AUTO_INCREMENT PRIMARY KEY,
  ParentAccountID INT NULL,
  Account VARCHAR(50) NOT NULL,
  Number INT NOT NULL,
  `Bank Account` BOOL NOT NULL DEFAULT 0,
  Type INT NOT NULL,
  CONSTRAINT IX_LedgerAccount_Number UNIQUE (Number),
  CONSTRAINT FK_LedgerAccount_LedgerAccount FOREIGN KEY (ParentAccountID) REFERENCES LedgerAccount (AccountID)
);

CREATE TABLE IF NOT EXISTS LedgerTransactionBatch (
  BatchID INT AUTO_INCREMENT PRIMARY KEY,
  ParentBatchID INT NULL,
  Batch VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_LedgerTransactionBatch_LedgerTransactionBatch FOREIGN KEY (ParentBatchID) REFERENCES LedgerTransactionBatch (BatchID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS LedgerTransaction (
  TransactionID INT AUTO_INCREMENT PRIMARY KEY,
  BatchID INT NULL,
  PersonID INT NULL,
  `Transaction` VARCHAR(50) NOT NULL DEFAULT '',
  TypeID INT NOT NULL DEFAULT 0,
  Number VARCHAR(50) NOT NULL DEFAULT '',
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CONSTRAINT FK_LedgerTransaction_LedgerTransactionBatch FOREIGN KEY (BatchID) REFERENCES LedgerTransactionBatch (BatchID) ON DELETE CASCADE,
  CONSTRAINT FK_LedgerTransaction_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID)
);

-- One line: a credit or a debit on an account.
CREATE TABLE IF NOT EXISTS Ledger (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  TransactionID INT NOT NULL,
  AccountID INT NOT NULL,
  Credit DECIMAL(19,4) NOT NULL DEFAULT 0,
  Debit DECIMAL(19,4) NOT NULL DEFAULT 0,
  Description VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_Ledger_LedgerTransaction FOREIGN KEY (TransactionID) REFERENCES LedgerTransaction (TransactionID) ON DELETE CASCADE,
  CONSTRAINT CK_Ledger_Positive CHECK (Credit >= 0 AND Debit >= 0),
  CONSTRAINT CK_Ledger_CreditOrDebitMustBe0 CHECK (Credit = 0 OR Debit = 0)
);

DELIMITER $$

-- Ledger accounts

CREATE OR REPLACE PROCEDURE spLedgerAccountSelectWhere(IN p_where VARCHAR(20), IN p_value INT)
BEGIN
  SELECT a.Number, a.ParentAccountID, a.Account, a.`Bank Account`, a.AccountID, a.Type,
         CONCAT(a.Number, ' ', a.Account) AS `List As`
    FROM LedgerAccount a
   WHERE CASE p_where WHEN 'id' THEN a.AccountID = p_value WHEN 'type' THEN (a.Type & p_value) <> 0
           WHEN 'root' THEN (a.Type & p_value) <> 0 AND a.ParentAccountID IS NULL ELSE a.ParentAccountID = p_value END
   ORDER BY a.Number;
END$$

CREATE OR REPLACE PROCEDURE spLedgerAccountInsert(IN p_parent_account_id INT, IN p_account VARCHAR(50), IN p_number INT, IN p_bank_account BOOL,
  IN p_asset BOOL, IN p_liability BOOL, IN p_equity BOOL, IN p_expense BOOL, IN p_revenue BOOL, OUT p_account_id INT)
BEGIN
  INSERT INTO LedgerAccount (ParentAccountID, Account, Number, `Bank Account`, Type)
  VALUES (p_parent_account_id, COALESCE(p_account, ''), p_number, COALESCE(p_bank_account, 0),
          IF(p_asset, 1, 0) | IF(p_liability, 2, 0) | IF(p_equity, 4, 0) | IF(p_expense, 8, 0) | IF(p_revenue, 16, 0));
  SET p_account_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spLedgerAccountUpdate(IN p_account_id INT, IN p_parent_account_id INT, IN p_account VARCHAR(50), IN p_number INT, IN p_bank_account BOOL)
BEGIN
  UPDATE LedgerAccount SET ParentAccountID = p_parent_account_id, Account = COALESCE(p_account, ''), Number = p_number,
         `Bank Account` = COALESCE(p_bank_account, 0)
   WHERE AccountID = p_account_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerAccountDelete(IN p_account_id INT)
BEGIN
  DELETE FROM LedgerAccount WHERE AccountID = p_account_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerAccountSelect(IN p_account_id INT) BEGIN CALL spLedgerAccountSelectWhere('id', p_account_id); END$$
CREATE OR REPLACE PROCEDURE spLedgerAccountList(IN p_type INT) BEGIN CALL spLedgerAccountSelectWhere('type', p_type); END$$
CREATE OR REPLACE PROCEDURE spLedgerAccountListRoot(IN p_type INT) BEGIN CALL spLedgerAccountSelectWhere('root', p_type); END$$
CREATE OR REPLACE PROCEDURE spLedgerAccountListForParent(IN p_parent_account_id INT) BEGIN CALL spLedgerAccountSelectWhere('parent', p_parent_account_id); END$$

-- Transaction batches

CREATE OR REPLACE PROCEDURE spLedgerTransactionBatchInsert(IN p_parent_batch_id INT, IN p_batch VARCHAR(50), OUT p_batch_id INT)
BEGIN
  INSERT INTO LedgerTransactionBatch (ParentBatchID, Batch) VALUES (p_parent_batch_id, COALESCE(p_batch, ''));
  SET p_batch_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spLedgerTransactionBatchUpdate(IN p_batch_id INT, IN p_parent_batch_id INT, IN p_batch VARCHAR(50))
BEGIN
  UPDATE LedgerTransactionBatch SET ParentBatchID = p_parent_batch_id, Batch = COALESCE(p_batch, '') WHERE BatchID = p_batch_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerTransactionBatchSelect(IN p_batch_id INT)
BEGIN
  SELECT BatchID, ParentBatchID, Batch FROM LedgerTransactionBatch WHERE BatchID = p_batch_id;
END$$

-- The batches under a batch (no parent: the top batches).
CREATE OR REPLACE PROCEDURE spLedgerTransactionBatchList(IN p_parent_batch_id INT)
BEGIN
  SELECT BatchID, ParentBatchID, Batch FROM LedgerTransactionBatch WHERE ParentBatchID <=> p_parent_batch_id ORDER BY BatchID;
END$$

-- Transactions

CREATE OR REPLACE PROCEDURE spLedgerTransactionInsert(IN p_batch_id INT, IN p_person_id INT, IN p_transaction VARCHAR(50), IN p_type_id INT,
  IN p_number VARCHAR(50), OUT p_transaction_id INT)
BEGIN
  INSERT INTO LedgerTransaction (BatchID, PersonID, `Transaction`, TypeID, Number)
  VALUES (p_batch_id, p_person_id, COALESCE(p_transaction, ''), COALESCE(p_type_id, 0), COALESCE(p_number, ''));
  SET p_transaction_id = LAST_INSERT_ID();
END$$

-- The program sends the transaction's id as @account_id.
CREATE OR REPLACE PROCEDURE spLedgerTransactionUpdate(IN p_account_id INT, IN p_batch_id INT, IN p_person_id INT, IN p_transaction VARCHAR(50),
  IN p_type_id INT, IN p_number VARCHAR(50))
BEGIN
  UPDATE LedgerTransaction SET BatchID = p_batch_id, PersonID = p_person_id, `Transaction` = COALESCE(p_transaction, ''),
         TypeID = COALESCE(p_type_id, 0), Number = COALESCE(p_number, '')
   WHERE TransactionID = p_account_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerTransactionList(IN p_batch_id INT)
BEGIN
  SELECT TransactionID, BatchID, PersonID, `Transaction`, TypeID, Number FROM LedgerTransaction
   WHERE BatchID <=> p_batch_id ORDER BY TransactionID;
END$$

-- Ledger lines

CREATE OR REPLACE PROCEDURE spLedgerInsert(IN p_transaction_id INT, IN p_account_id INT, IN p_credit DECIMAL(19,4), IN p_debit DECIMAL(19,4),
  IN p_description VARCHAR(50), OUT p_item_id INT)
BEGIN
  INSERT INTO Ledger (TransactionID, AccountID, Credit, Debit, Description)
  VALUES (p_transaction_id, p_account_id, COALESCE(p_credit, 0), COALESCE(p_debit, 0), COALESCE(p_description, ''));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spLedgerUpdate(IN p_item_id INT, IN p_account_id INT, IN p_credit DECIMAL(19,4), IN p_debit DECIMAL(19,4), IN p_description VARCHAR(50))
BEGIN
  UPDATE Ledger SET AccountID = p_account_id, Credit = COALESCE(p_credit, 0), Debit = COALESCE(p_debit, 0), Description = COALESCE(p_description, '')
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerDelete(IN p_item_id INT)
BEGIN
  DELETE FROM Ledger WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerSelect(IN p_item_id INT)
BEGIN
  SELECT ItemID, TransactionID, AccountID, Credit, Debit, Description FROM Ledger WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spLedgerList(IN p_transaction_id INT)
BEGIN
  SELECT ItemID, TransactionID, AccountID, Credit, Debit, Description FROM Ledger WHERE TransactionID = p_transaction_id ORDER BY ItemID;
END$$

-- Paychecks: the lines of a paycheck transaction (the account arrives as text).

CREATE OR REPLACE PROCEDURE spEmployeePayCheckTransactionInsert(IN p_transaction_id INT, IN p_account_id VARCHAR(50), IN p_credit DECIMAL(19,4),
  IN p_debit DECIMAL(19,4), IN p_description VARCHAR(50), OUT p_item_id INT)
BEGIN
  CALL spLedgerInsert(p_transaction_id, CAST(p_account_id AS INT), p_credit, p_debit, p_description, p_item_id);
END$$

CREATE OR REPLACE PROCEDURE spPayCheckUpdate(IN p_item_id INT, IN p_account_id VARCHAR(50), IN p_credit DECIMAL(19,4), IN p_debit DECIMAL(19,4), IN p_description VARCHAR(50))
BEGIN
  CALL spLedgerUpdate(p_item_id, CAST(p_account_id AS INT), p_credit, p_debit, p_description);
END$$

CREATE OR REPLACE PROCEDURE spEmployeePayCheckUpdate(IN p_item_id INT, IN p_account_id VARCHAR(50), IN p_credit DECIMAL(19,4), IN p_debit DECIMAL(19,4), IN p_description VARCHAR(50))
BEGIN
  CALL spLedgerUpdate(p_item_id, CAST(p_account_id AS INT), p_credit, p_debit, p_description);
END$$

CREATE OR REPLACE PROCEDURE spPayCheckDelete(IN p_item_id INT)
BEGIN
  DELETE FROM Ledger WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPayCheckSelect(IN p_item_id INT)
BEGIN
  CALL spLedgerSelect(p_item_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeePayCheckList(IN p_transaction_id INT)
BEGIN
  CALL spLedgerList(p_transaction_id);
END$$

DELIMITER ;
