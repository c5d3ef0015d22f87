-- Expenses (MariaDB dialect, database IHR): expense accounts and the expenses and liabilities
-- employees record against them, approval, reimbursement (one by one or by batch, with check
-- numbers), attachments and the expense reports. StatusID is EmployeeTimeStatusEnum (1 approved,
-- 2 denied, 5 approved with changes, 8 pending); an account's Flags are ExpenseAccountFlagEnum.

CREATE TABLE IF NOT EXISTS ExpenseAccount (
  AccountID INT AUTO_INCREMENT PRIMARY KEY,
  Account VARCHAR(50) NOT NULL,
  Note VARCHAR(1000) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_ExpenseAccount_Account UNIQUE (Account)
);
-- The account an expense starts on, as recording one needs an account.
INSERT IGNORE INTO ExpenseAccount (AccountID, Account, Flags) VALUES (1, 'Expenses', 1);

-- Expenses refer to projects, which the projects area (db/71) creates later: the key waits for its table.
SET SESSION foreign_key_checks = 0;
CREATE TABLE IF NOT EXISTS EmployeeExpense (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  AccountID INT NOT NULL,
  ProjectID INT NULL,
  Day DATETIME NOT NULL,
  Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
  Reimbursed DATETIME NULL,
  `Employee Comment` VARCHAR(400) NOT NULL DEFAULT '',
  `Manager Comment` VARCHAR(400) NOT NULL DEFAULT '',
  StatusID INT NOT NULL DEFAULT 8,
  `Reimbursed Check Number` VARCHAR(50) NOT NULL DEFAULT '',
  Miles DECIMAL(9,2) NOT NULL DEFAULT 0,
  Attachment LONGBLOB NULL,
  `Attachment Name` VARCHAR(50) NOT NULL DEFAULT '',
  `Attachment MIME Type` VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_EmployeeExpense_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeExpense_Account FOREIGN KEY (AccountID) REFERENCES ExpenseAccount (AccountID),
  CONSTRAINT FK_EmployeeExpense_Project FOREIGN KEY (ProjectID) REFERENCES Project (ProjectID),
  CONSTRAINT CK_EmployeeExpense_ReimbursementApproved CHECK (Reimbursed IS NULL OR StatusID IN (1, 5))
);
SET SESSION foreign_key_checks = 1;

DELIMITER $$

-- Expense permissions: attribute 10010 (pending expenses) and 10011 (approved ones).
CREATE OR REPLACE FUNCTION fnExpenseCanRead(p_employee_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN ((fnPermissionOnPerson(p_employee_id, 10010) | fnPermissionOnPerson(p_employee_id, 10011)) & 1) <> 0;
END$$

-- Expense accounts

CREATE OR REPLACE PROCEDURE spExpenseAccountInsert(IN p_account VARCHAR(50), IN p_note VARCHAR(1000), IN p_flags INT, OUT p_account_id INT)
BEGIN
  INSERT INTO ExpenseAccount (Account, Note, Flags) VALUES (TRIM(COALESCE(p_account, '')), COALESCE(p_note, ''), COALESCE(p_flags, 0));
  SET p_account_id = LAST_INSERT_ID();
  CALL spAuditWrite(51, 4, 'Expense account added', NULL, p_account);
END$$

CREATE OR REPLACE PROCEDURE spExpenseAccountUpdate(IN p_account_id INT, IN p_account VARCHAR(50), IN p_note VARCHAR(1000), IN p_flags INT)
BEGIN
  UPDATE ExpenseAccount SET Account = TRIM(COALESCE(p_account, '')), Note = COALESCE(p_note, ''), Flags = COALESCE(p_flags, 0)
   WHERE AccountID = p_account_id;
  CALL spAuditWrite(51, 2, 'Expense account changed', NULL, p_account);
END$$

CREATE OR REPLACE PROCEDURE spExpenseAccountDelete(IN p_account_id INT)
BEGIN
  SET @audit_text = (SELECT `Account` FROM `ExpenseAccount` WHERE `AccountID` = p_account_id);
  DELETE FROM ExpenseAccount WHERE AccountID = p_account_id;
  CALL spAuditWrite(51, 8, 'Expense account deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spExpenseAccountSelect(IN p_account_id INT)
BEGIN
  SELECT AccountID, Account, Note, Flags FROM ExpenseAccount WHERE AccountID = p_account_id;
END$$

CREATE OR REPLACE PROCEDURE spExpenseAccountList()
BEGIN
  SELECT AccountID, Account, Note, Flags FROM ExpenseAccount ORDER BY Account;
END$$

-- ExpenseApprovalEnum for the current user: whose expenses it may approve (self 1, subordinates 2,
-- others 4 and 8, all 16) and whether approved (32) or pending (64) unreimbursed expenses exist.
CREATE OR REPLACE PROCEDURE spExpenseCanUserApproveExpenses(OUT p_result_mask INT)
BEGIN
  DECLARE v_me INT DEFAULT fnCurrentPersonID();
  SET p_result_mask = IF(fnIsDBOwner(), 1 | 2 | 4 | 8 | 16,
        IF(v_me IS NOT NULL AND EXISTS (SELECT * FROM Employee WHERE ManagerID = v_me), 2, 0))
    | IF(EXISTS (SELECT * FROM EmployeeExpense WHERE Reimbursed IS NULL AND StatusID IN (1, 5)), 32, 0)
    | IF(EXISTS (SELECT * FROM EmployeeExpense WHERE Reimbursed IS NULL AND StatusID = 8), 64, 0);
END$$

-- Expenses

CREATE OR REPLACE PROCEDURE spEmployeeExpenseInsert(IN p_project_id INT, IN p_employee_id INT, IN p_day INT, IN p_amount DECIMAL(19,4),
  IN p_reimbursed INT, IN p_employee_comment VARCHAR(400), IN p_manager_comment VARCHAR(400), IN p_status_id INT, IN p_account_id INT,
  IN p_reimbursed_check VARCHAR(50), IN p_miles DECIMAL(9,2), IN p_attachment_id INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeExpense (ProjectID, EmployeeID, Day, Amount, Reimbursed, `Employee Comment`, `Manager Comment`, StatusID, AccountID,
         `Reimbursed Check Number`, Miles)
  VALUES (p_project_id, p_employee_id, fnDayToDate(p_day), COALESCE(p_amount, 0), fnDayToDate(p_reimbursed), COALESCE(p_employee_comment, ''),
          COALESCE(p_manager_comment, ''), COALESCE(p_status_id, 8), p_account_id, COALESCE(p_reimbursed_check, ''), COALESCE(p_miles, 0));
  SET p_item_id = LAST_INSERT_ID();
  -- An attachment added before the expense was saved is kept on another row; it moves here.
  IF p_attachment_id IS NOT NULL THEN
    UPDATE EmployeeExpense x JOIN EmployeeExpense a ON a.ItemID = p_attachment_id
       SET x.Attachment = a.Attachment, x.`Attachment Name` = a.`Attachment Name`, x.`Attachment MIME Type` = a.`Attachment MIME Type`
     WHERE x.ItemID = p_item_id;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseUpdate(IN p_item_id INT, IN p_project_id INT, IN p_employee_id INT, IN p_day INT, IN p_amount DECIMAL(19,4),
  IN p_reimbursed INT, IN p_employee_comment VARCHAR(400), IN p_manager_comment VARCHAR(400), IN p_status_id INT, IN p_account_id INT,
  IN p_reimbursed_check VARCHAR(50), IN p_miles DECIMAL(9,2))
BEGIN
  UPDATE EmployeeExpense SET ProjectID = p_project_id, EmployeeID = p_employee_id, Day = fnDayToDate(p_day), Amount = COALESCE(p_amount, 0),
         Reimbursed = fnDayToDate(p_reimbursed), `Employee Comment` = COALESCE(p_employee_comment, ''),
         `Manager Comment` = COALESCE(p_manager_comment, ''), StatusID = COALESCE(p_status_id, 8), AccountID = p_account_id,
         `Reimbursed Check Number` = COALESCE(p_reimbursed_check, `Reimbursed Check Number`), Miles = COALESCE(p_miles, Miles)
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeExpense WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseAttachmentUpdate(IN p_expense_id INT, IN p_attachment LONGBLOB, IN p_name VARCHAR(50), IN p_type VARCHAR(50))
BEGIN
  UPDATE EmployeeExpense SET Attachment = p_attachment, `Attachment Name` = COALESCE(p_name, ''), `Attachment MIME Type` = COALESCE(p_type, '')
   WHERE ItemID = p_expense_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseAttachmentSelect(IN p_expense_id INT)
BEGIN
  SELECT Attachment, `Attachment Name`, `Attachment MIME Type` FROM EmployeeExpense WHERE ItemID = p_expense_id;
END$$

-- Expenses as the lists read them (tmpExpense holds their ids), with the employee's totals on the
-- account when @extended; the amount is also given as a Credit (above 0) or a Debit (the rest, as a positive figure).
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSelectRows(IN p_extended BOOL)
BEGIN
  SELECT x.ItemID, x.EmployeeID, p.`List As` AS Employee, x.ProjectID, COALESCE(pr.Project, '') AS Project, x.AccountID, a.Account,
         x.Day AS Date, x.Amount, x.Reimbursed AS `Reimbursed Date`, x.`Employee Comment`, x.`Manager Comment`, x.StatusID,
         x.`Reimbursed Check Number`, x.Miles, x.`Attachment Name`, fnBool(x.Attachment IS NOT NULL) AS `Has Attachment`,
         CAST((SELECT SUM(s.Amount) FROM EmployeeExpense s WHERE s.EmployeeID = x.EmployeeID AND s.AccountID = x.AccountID AND s.StatusID <> 2) AS DECIMAL(19,4)) AS Sum,
         CAST((SELECT COALESCE(SUM(s.Amount), 0) FROM EmployeeExpense s WHERE s.EmployeeID = x.EmployeeID AND s.AccountID = x.AccountID
                  AND s.StatusID <> 2 AND s.Reimbursed IS NULL) AS DECIMAL(19,4)) AS Unreimbursed,
         CAST(IF(x.Amount > 0, x.Amount, NULL) AS DECIMAL(19,4)) AS Credit, CAST(IF(x.Amount > 0, NULL, -x.Amount) AS DECIMAL(19,4)) AS Debit
    FROM tmpExpense t JOIN EmployeeExpense x ON x.ItemID = t.ID JOIN Person p ON p.PersonID = x.EmployeeID
    JOIN ExpenseAccount a ON a.AccountID = x.AccountID LEFT JOIN Project pr ON pr.ProjectID = x.ProjectID
   ORDER BY p.`List As`, x.Day, x.ItemID;
  DROP TEMPORARY TABLE tmpExpense;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseSelect(IN p_item_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpExpense (ID INT PRIMARY KEY);
  INSERT INTO tmpExpense VALUES (p_item_id);
  CALL spEmployeeExpenseSelectRows(1);
END$$

-- The expenses of the batch's employees that match the filter (@status_mask: the statuses wanted;
-- @credit: negative amounts; @reimbursable: accounts that are reimbursed).
CREATE OR REPLACE PROCEDURE spEmployeeExpenseList(IN p_project_id INT, IN p_project_null BOOL, IN p_batch_id INT, IN p_day_min INT, IN p_day_max INT,
  IN p_credit BOOL, IN p_reimbursed BOOL, IN p_reimbursed_min INT, IN p_reimbursed_max INT, IN p_account_id INT, IN p_status_mask INT,
  IN p_reimbursable BOOL, IN p_extended BOOL, OUT p_authorized BOOL)
BEGIN
  DECLARE v_ds DATETIME DEFAULT fnBenefitDayBound(p_day_min);
  DECLARE v_de DATETIME DEFAULT fnBenefitDayBound(p_day_max);
  DECLARE v_rs DATETIME DEFAULT fnBenefitDayBound(p_reimbursed_min);
  DECLARE v_re DATETIME DEFAULT fnBenefitDayBound(p_reimbursed_max);
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnExpenseCanRead(X));
  CREATE OR REPLACE TEMPORARY TABLE tmpExpense (ID INT PRIMARY KEY);
  INSERT INTO tmpExpense
  SELECT x.ItemID FROM EmployeeExpense x JOIN TempX t ON t.BatchID = p_batch_id AND t.X = x.EmployeeID JOIN ExpenseAccount a ON a.AccountID = x.AccountID
   WHERE (p_project_id IS NULL OR x.ProjectID = p_project_id) AND (NOT COALESCE(p_project_null, 0) OR x.ProjectID IS NULL)
     AND (v_ds IS NULL OR x.Day >= v_ds) AND (v_de IS NULL OR x.Day <= v_de)
     AND (p_credit IS NULL OR (x.Amount < 0) = p_credit) AND (p_reimbursed IS NULL OR (x.Reimbursed IS NOT NULL) = p_reimbursed)
     AND (v_rs IS NULL OR x.Reimbursed >= v_rs) AND (v_re IS NULL OR x.Reimbursed <= v_re)
     AND (p_account_id IS NULL OR x.AccountID = p_account_id) AND (p_status_mask IS NULL OR (x.StatusID & p_status_mask) <> 0)
     AND (p_reimbursable IS NULL OR ((a.Flags & 1) <> 0) = p_reimbursable) AND fnExpenseCanRead(x.EmployeeID);
  CALL spEmployeeExpenseSelectRows(COALESCE(p_extended, 1));
END$$

-- Approves the pending expenses (with @approve) and reimburses the approved, unreimbursed expenses
-- of reimbursable accounts up to @stop_day on @day, one check per employee numbered from @first_check.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseBatchReimburse(IN p_approve BOOL, IN p_day INT, IN p_stop_day INT, IN p_first_check VARCHAR(50))
BEGIN
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop_day);
  DECLARE v_digits VARCHAR(50) DEFAULT REGEXP_SUBSTR(COALESCE(p_first_check, ''), '[0-9]+$');
  DECLARE v_prefix VARCHAR(50) DEFAULT LEFT(COALESCE(p_first_check, ''), CHAR_LENGTH(COALESCE(p_first_check, '')) - CHAR_LENGTH(v_digits));
  IF COALESCE(p_approve, 0) THEN
    UPDATE EmployeeExpense SET StatusID = 1 WHERE StatusID = 8 AND Reimbursed IS NULL AND Day <= v_stop;
  END IF;
  CREATE OR REPLACE TEMPORARY TABLE tmpReimburse AS
  SELECT x.EmployeeID, ROW_NUMBER() OVER (ORDER BY MIN(p.`List As`), x.EmployeeID) - 1 AS N
    FROM EmployeeExpense x JOIN ExpenseAccount a ON a.AccountID = x.AccountID JOIN Person p ON p.PersonID = x.EmployeeID
   WHERE x.Reimbursed IS NULL AND x.StatusID IN (1, 5) AND (a.Flags & 1) <> 0 AND x.Day <= v_stop
   GROUP BY x.EmployeeID;
  UPDATE EmployeeExpense x JOIN ExpenseAccount a ON a.AccountID = x.AccountID JOIN tmpReimburse r ON r.EmployeeID = x.EmployeeID
     SET x.Reimbursed = fnDayToDate(p_day),
         x.`Reimbursed Check Number` = IF(v_digits = '' OR v_digits IS NULL, COALESCE(p_first_check, ''),
           CONCAT(v_prefix, LPAD(CAST(v_digits AS UNSIGNED) + r.N, CHAR_LENGTH(v_digits), '0')))
   WHERE x.Reimbursed IS NULL AND x.StatusID IN (1, 5) AND (a.Flags & 1) <> 0 AND x.Day <= v_stop;
  DROP TEMPORARY TABLE tmpReimburse;
END$$

-- An employee's expenses on an account up to a day: total and unreimbursed.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarize3(IN p_employee_id INT, IN p_account_id INT, IN p_day INT)
BEGIN
  SELECT e.EmployeeID, p.`List As` AS Employee, a.Account,
         CAST(COALESCE(SUM(x.Amount), 0) AS DECIMAL(19,4)) AS Sum,
         CAST(COALESCE(SUM(IF(x.Reimbursed IS NULL, x.Amount, 0)), 0) AS DECIMAL(19,4)) AS Unreimbursed
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID JOIN ExpenseAccount a ON a.AccountID = p_account_id
    LEFT JOIN EmployeeExpense x ON x.EmployeeID = e.EmployeeID AND x.AccountID = a.AccountID AND x.StatusID <> 2 AND x.Day <= fnDayToDate(p_day)
   WHERE e.EmployeeID = p_employee_id
   GROUP BY e.EmployeeID, p.`List As`, a.Account;
END$$

-- Report queries. Each fills tmpExpenseReport with the readable expenses it covers.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseReportRows(IN p_batch_id INT, IN p_employee_id INT, IN p_project_id INT, IN p_start INT, IN p_stop INT)
BEGIN
  DECLARE v_s DATETIME DEFAULT fnBenefitDayBound(p_start);
  DECLARE v_e DATETIME DEFAULT fnBenefitDayBound(p_stop);
  CREATE OR REPLACE TEMPORARY TABLE tmpExpenseReport AS
  SELECT x.*, p.`List As` AS Employee, a.Account, a.Flags AS AccountFlags, COALESCE(pr.Project, '') AS Project
    FROM EmployeeExpense x JOIN Person p ON p.PersonID = x.EmployeeID JOIN ExpenseAccount a ON a.AccountID = x.AccountID
    LEFT JOIN Project pr ON pr.ProjectID = x.ProjectID
   WHERE (p_batch_id IS NULL OR x.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND (p_employee_id IS NULL OR x.EmployeeID = p_employee_id) AND (p_project_id IS NULL OR x.ProjectID = p_project_id)
     AND (v_s IS NULL OR x.Day >= v_s) AND (v_e IS NULL OR x.Day <= v_e) AND fnExpenseCanRead(x.EmployeeID);
END$$

CREATE OR REPLACE FUNCTION fnExpenseBatchReadable(p_batch_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnExpenseCanRead(X));
END$$

-- Totals by employee in the period.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarize(IN p_batch_id INT, IN p_account_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  -- Per employee: the balance before and at the end of the period, the period's credits (positive
  -- amounts) and debits, and what was reimbursed and is left unreimbursed before, in and by the end.
  DECLARE v_s DATETIME DEFAULT fnBenefitDayBound(p_start);
  DECLARE v_e DATETIME DEFAULT fnBenefitDayBound(p_stop);
  SET p_authorized = fnExpenseBatchReadable(p_batch_id);
  CALL spEmployeeExpenseReportRows(p_batch_id, NULL, NULL, NULL, p_stop);
  SELECT Employee, CAST(SUM(IF(Day < v_s, Amount, 0)) AS DECIMAL(19,4)) AS `Balance Previous`,
         CAST(SUM(IF(v_s IS NULL OR Day >= v_s, GREATEST(Amount, 0), 0)) AS DECIMAL(19,4)) AS Credits,
         CAST(SUM(IF(v_s IS NULL OR Day >= v_s, -LEAST(Amount, 0), 0)) AS DECIMAL(19,4)) AS Debits,
         CAST(SUM(Amount) AS DECIMAL(19,4)) AS Balance,
         CAST(SUM(IF(Reimbursed < v_s, Amount, 0)) AS DECIMAL(19,4)) AS `Reimbursed Previous`,
         CAST(SUM(IF(Reimbursed >= COALESCE(v_s, Reimbursed) AND Reimbursed <= COALESCE(v_e, Reimbursed), Amount, 0)) AS DECIMAL(19,4)) AS `Reimbursed Period`,
         CAST(SUM(IF(Reimbursed <= COALESCE(v_e, Reimbursed), Amount, 0)) AS DECIMAL(19,4)) AS Reimbursed,
         CAST(SUM(IF(Day < v_s AND (Reimbursed IS NULL OR Reimbursed >= v_s), Amount, 0)) AS DECIMAL(19,4)) AS `Unreimbursed Previous`,
         CAST(SUM(IF((v_s IS NULL OR Day >= v_s) AND (Reimbursed IS NULL OR Reimbursed > v_e), Amount, 0)) AS DECIMAL(19,4)) AS `Unreimbursed Period`,
         CAST(SUM(IF(Reimbursed IS NULL OR Reimbursed > v_e, Amount, 0)) AS DECIMAL(19,4)) AS Unreimbursed, EmployeeID
    FROM tmpExpenseReport WHERE StatusID <> 2 AND (p_account_id IS NULL OR AccountID = p_account_id)
   GROUP BY EmployeeID, Employee ORDER BY Employee;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

-- Totals by status, for the three months up to @asof (M_0 this month).
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarize4(IN p_employee_id INT, IN p_asof INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_month DATETIME DEFAULT DATE_FORMAT(fnDayToDate(p_asof), '%Y-%m-01');
  SET p_authorized = fnExpenseCanRead(p_employee_id);
  CALL spEmployeeExpenseReportRows(NULL, p_employee_id, NULL, fnDateToDay(v_month - INTERVAL 2 MONTH), fnDateToDay(v_month + INTERVAL 1 MONTH - INTERVAL 1 DAY));
  SELECT s.Status,
         CAST(COALESCE(SUM(IF(r.Day >= v_month, r.Amount, 0)), 0) AS DECIMAL(19,4)) AS M_0,
         CAST(COALESCE(SUM(IF(r.Day >= v_month - INTERVAL 1 MONTH AND r.Day < v_month, r.Amount, 0)), 0) AS DECIMAL(19,4)) AS M_1,
         CAST(COALESCE(SUM(IF(r.Day < v_month - INTERVAL 1 MONTH, r.Amount, 0)), 0) AS DECIMAL(19,4)) AS M_2
    FROM (SELECT 1 k, 'Pending' Status UNION ALL SELECT 2, 'Approved, Unreimbursed' UNION ALL SELECT 3, 'Reimbursed' UNION ALL SELECT 4, 'Denied') s
    LEFT JOIN tmpExpenseReport r ON s.k = CASE WHEN r.StatusID = 8 THEN 1 WHEN r.StatusID = 2 THEN 4 WHEN r.Reimbursed IS NULL THEN 2 ELSE 3 END
   GROUP BY s.k, s.Status ORDER BY s.k;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

-- An employee's expenses by project for the three months up to @asof.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeByProject(IN p_employee_id INT, IN p_asof INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_month DATETIME DEFAULT DATE_FORMAT(fnDayToDate(p_asof), '%Y-%m-01');
  SET p_authorized = fnExpenseCanRead(p_employee_id);
  CALL spEmployeeExpenseReportRows(NULL, p_employee_id, NULL, fnDateToDay(v_month - INTERVAL 2 MONTH), fnDateToDay(v_month + INTERVAL 1 MONTH - INTERVAL 1 DAY));
  SELECT IF(Project = '', '(none)', Project) AS Project,
         CAST(SUM(IF(Day >= v_month, Amount, 0)) AS DECIMAL(19,4)) AS M_0,
         CAST(SUM(IF(Day >= v_month - INTERVAL 1 MONTH AND Day < v_month, Amount, 0)) AS DECIMAL(19,4)) AS M_1,
         CAST(SUM(IF(Day < v_month - INTERVAL 1 MONTH, Amount, 0)) AS DECIMAL(19,4)) AS M_2
    FROM tmpExpenseReport WHERE StatusID <> 2 GROUP BY ProjectID, Project ORDER BY Project;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeByProject2(IN p_batch_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnExpenseBatchReadable(p_batch_id);
  CALL spEmployeeExpenseReportRows(p_batch_id, NULL, NULL, p_start, p_stop);
  SELECT IF(Project = '', '(none)', Project) AS Project, Employee, Account, CAST(SUM(Amount) AS DECIMAL(19,4)) AS Amount, EmployeeID, ProjectID
    FROM tmpExpenseReport WHERE StatusID <> 2 GROUP BY ProjectID, Project, EmployeeID, Employee, AccountID, Account ORDER BY Project, Employee, Account;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeForProject(IN p_project_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM EmployeeExpense WHERE ProjectID <=> p_project_id AND NOT fnExpenseCanRead(EmployeeID));
  CALL spEmployeeExpenseReportRows(NULL, NULL, p_project_id, p_start, p_stop);
  SELECT Employee, Account, CAST(SUM(Amount) AS DECIMAL(19,4)) AS Amount, fnInt(COUNT(*)) AS Expenses, EmployeeID
    FROM tmpExpenseReport WHERE StatusID <> 2 AND (p_project_id IS NOT NULL OR ProjectID IS NULL)
   GROUP BY EmployeeID, Employee, AccountID, Account ORDER BY Employee, Account;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

-- Reimbursements by check in the period.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeByCheck(IN p_employee_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnExpenseCanRead(p_employee_id);
  CALL spEmployeeExpenseReportRows(NULL, p_employee_id, NULL, NULL, NULL);
  SELECT `Reimbursed Check Number` AS `Check`, Reimbursed, CAST(SUM(Amount) AS DECIMAL(19,4)) AS Amount, fnInt(COUNT(*)) AS Expenses
    FROM tmpExpenseReport
   WHERE Reimbursed IS NOT NULL AND (fnBenefitDayBound(p_start) IS NULL OR Reimbursed >= fnBenefitDayBound(p_start))
     AND (fnBenefitDayBound(p_stop) IS NULL OR Reimbursed <= fnBenefitDayBound(p_stop))
   GROUP BY `Reimbursed Check Number`, Reimbursed ORDER BY Reimbursed, `Reimbursed Check Number`;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeByCheck2(IN p_batch_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnExpenseBatchReadable(p_batch_id);
  CALL spEmployeeExpenseReportRows(p_batch_id, NULL, NULL, NULL, NULL);
  SELECT Employee, `Reimbursed Check Number` AS `Check`, Reimbursed, CAST(SUM(Amount) AS DECIMAL(19,4)) AS Amount, fnInt(COUNT(*)) AS Expenses, EmployeeID
    FROM tmpExpenseReport
   WHERE Reimbursed IS NOT NULL AND (fnBenefitDayBound(p_start) IS NULL OR Reimbursed >= fnBenefitDayBound(p_start))
     AND (fnBenefitDayBound(p_stop) IS NULL OR Reimbursed <= fnBenefitDayBound(p_stop))
   GROUP BY EmployeeID, Employee, `Reimbursed Check Number`, Reimbursed ORDER BY Employee, Reimbursed;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeByStatus2(IN p_batch_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnExpenseBatchReadable(p_batch_id);
  CALL spEmployeeExpenseReportRows(p_batch_id, NULL, NULL, p_start, p_stop);
  SELECT Employee,
         CAST(SUM(IF(StatusID = 8, Amount, 0)) AS DECIMAL(19,4)) AS Pending,
         CAST(SUM(IF(StatusID IN (1, 5) AND Reimbursed IS NULL, Amount, 0)) AS DECIMAL(19,4)) AS `Approved, Unreimbursed`,
         CAST(SUM(IF(Reimbursed IS NOT NULL, Amount, 0)) AS DECIMAL(19,4)) AS Reimbursed,
         CAST(SUM(IF(StatusID = 2, Amount, 0)) AS DECIMAL(19,4)) AS Denied, EmployeeID
    FROM tmpExpenseReport GROUP BY EmployeeID, Employee ORDER BY Employee;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

-- What is owed: the approved (or every not denied, up to @stop_day) expenses not yet reimbursed.
CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeApprovedUnreimbursed(IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnExpenseBatchReadable(p_batch_id);
  CALL spEmployeeExpenseReportRows(p_batch_id, NULL, NULL, NULL, NULL);
  SELECT Employee, Account, CAST(SUM(Amount) AS DECIMAL(19,4)) AS Amount, fnInt(COUNT(*)) AS Expenses, EmployeeID
    FROM tmpExpenseReport WHERE StatusID IN (1, 5) AND Reimbursed IS NULL AND (AccountFlags & 1) <> 0
   GROUP BY EmployeeID, Employee, AccountID, Account ORDER BY Employee, Account;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExpenseSummarizeAllUnreimbursed(IN p_batch_id INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnExpenseBatchReadable(p_batch_id);
  CALL spEmployeeExpenseReportRows(p_batch_id, NULL, NULL, NULL, p_stop_day);
  SELECT Employee, Account, CAST(SUM(IF(StatusID = 8, Amount, 0)) AS DECIMAL(19,4)) AS Pending,
         CAST(SUM(IF(StatusID IN (1, 5), Amount, 0)) AS DECIMAL(19,4)) AS Approved, CAST(SUM(Amount) AS DECIMAL(19,4)) AS Amount, EmployeeID
    FROM tmpExpenseReport WHERE StatusID <> 2 AND Reimbursed IS NULL AND (AccountFlags & 1) <> 0
   GROUP BY EmployeeID, Employee, AccountID, Account ORDER BY Employee, Account;
  DROP TEMPORARY TABLE tmpExpenseReport;
END$$

DELIMITER ;
