-- Receivables (MariaDB dialect, database IHR): invoice templates, benefit invoices with their
-- detail lines and credits, payments applied to invoices and refunded, payment types, statements
-- and the invoice and payment report queries. An invoice keeps its total, payments and credits,
-- and a payment its applied and refunded amounts, recalculated whenever a line changes, so that
-- overpayment is refused by the table's own constraint.

CREATE TABLE IF NOT EXISTS InvoiceTemplate (
  TemplateID INT AUTO_INCREMENT PRIMARY KEY,
  Template VARCHAR(50) NOT NULL,
  `Sender Text` VARCHAR(450) NOT NULL DEFAULT '',
  `Remit Text` VARCHAR(450) NOT NULL DEFAULT '',
  Note VARCHAR(1000) NOT NULL DEFAULT '',
  CONSTRAINT IX_InvoiceTemplate_Template UNIQUE (Template)
);
INSERT INTO InvoiceTemplate (Template) SELECT 'Standard' FROM DUAL WHERE NOT EXISTS (SELECT * FROM InvoiceTemplate);

CREATE TABLE IF NOT EXISTS Invoice (
  InvoiceID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  TemplateID INT NOT NULL,
  Due DATETIME NOT NULL,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Created By` VARCHAR(128) NOT NULL DEFAULT '',
  `Last Updated` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Last Updated By` VARCHAR(128) NOT NULL DEFAULT '',
  Total DECIMAL(19,4) NOT NULL DEFAULT 0,
  Payments DECIMAL(19,4) NOT NULL DEFAULT 0,
  Credits DECIMAL(19,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_Invoice_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_Invoice_InvoiceTemplate FOREIGN KEY (TemplateID) REFERENCES InvoiceTemplate (TemplateID),
  CONSTRAINT CK_Invoice_PaymentsPlusCreditsGreaterThanTotal CHECK (Payments + Credits <= GREATEST(Total, 0))
);

CREATE TABLE IF NOT EXISTS InvoiceDetail (
  DetailID INT AUTO_INCREMENT PRIMARY KEY,
  InvoiceID INT NOT NULL,
  Text VARCHAR(50) NOT NULL DEFAULT '',
  Day DATETIME NOT NULL,
  `Unit Rate` DECIMAL(19,4) NOT NULL DEFAULT 0,
  Units DECIMAL(9,2) NOT NULL DEFAULT 0,
  Fixed DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT FK_InvoiceDetail_Invoice FOREIGN KEY (InvoiceID) REFERENCES Invoice (InvoiceID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS InvoiceCredit (
  CreditID INT AUTO_INCREMENT PRIMARY KEY,
  InvoiceID INT NOT NULL,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
  Day DATETIME NOT NULL,
  CONSTRAINT FK_InvoiceCredit_Invoice FOREIGN KEY (InvoiceID) REFERENCES Invoice (InvoiceID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS PaymentType (
  TypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  CONSTRAINT IX_PaymentType_Type UNIQUE (Type)
);
INSERT INTO PaymentType (Type) SELECT * FROM (SELECT 'Check' UNION ALL SELECT 'Cash' UNION ALL SELECT 'Credit Card') q
 WHERE NOT EXISTS (SELECT * FROM PaymentType);

CREATE TABLE IF NOT EXISTS Payment (
  PaymentID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  TypeID INT NOT NULL,
  `Transaction Number` VARCHAR(50) NOT NULL DEFAULT '',
  Received DATETIME NOT NULL,
  Total DECIMAL(19,4) NOT NULL DEFAULT 0,
  Applied DECIMAL(19,4) NOT NULL DEFAULT 0,
  Refund DECIMAL(19,4) NOT NULL DEFAULT 0,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Created By` VARCHAR(128) NOT NULL DEFAULT '',
  `Last Updated` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Last Updated By` VARCHAR(128) NOT NULL DEFAULT '',
  CONSTRAINT FK_Payment_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_Payment_PaymentType FOREIGN KEY (TypeID) REFERENCES PaymentType (TypeID),
  CONSTRAINT CK_Payment_AppliedPlusRefundMoreThanTotal CHECK (Applied + Refund <= Total)
);

CREATE TABLE IF NOT EXISTS PaymentDetail (
  DetailID INT AUTO_INCREMENT PRIMARY KEY,
  PaymentID INT NOT NULL,
  InvoiceID INT NOT NULL,
  Applied DECIMAL(19,4) NOT NULL DEFAULT 0,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_PaymentDetail_Payment FOREIGN KEY (PaymentID) REFERENCES Payment (PaymentID) ON DELETE CASCADE,
  CONSTRAINT FK_PaymentDetail_Invoice FOREIGN KEY (InvoiceID) REFERENCES Invoice (InvoiceID)
);

CREATE TABLE IF NOT EXISTS PaymentRefund (
  RefundID INT AUTO_INCREMENT PRIMARY KEY,
  PaymentID INT NOT NULL,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
  Day DATETIME NOT NULL,
  CONSTRAINT FK_PaymentRefund_Payment FOREIGN KEY (PaymentID) REFERENCES Payment (PaymentID) ON DELETE CASCADE
);

-- Columns of the invoice and payment reports (spInvoiceList3, spPaymentList3).
INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spInvoiceListReportColumns', 1, 'InvoiceID', 'Invoice #', '1001', 'Invoice'),
  ('spInvoiceListReportColumns', 2, 'Employee', 'Employee', 'Doe, John', 'Employee'),
  ('spInvoiceListReportColumns', 3, 'Employee Number', 'Employee Number', 'A1245', 'Employee'),
  ('spInvoiceListReportColumns', 4, 'Template', 'Template', 'Standard', 'Invoice'),
  ('spInvoiceListReportColumns', 5, 'Status', 'Status', 'Unpaid', 'Invoice'),
  ('spInvoiceListReportColumns', 6, 'Created', 'Created', '1/1/2020', 'Invoice'),
  ('spInvoiceListReportColumns', 7, 'Due', 'Due', '2/1/2020', 'Invoice'),
  ('spInvoiceListReportColumns', 8, 'Total', 'Total', '100.00', 'Amounts'),
  ('spInvoiceListReportColumns', 9, 'Payment', 'Payments', '50.00', 'Amounts'),
  ('spInvoiceListReportColumns', 10, 'Credit', 'Credits', '0.00', 'Amounts'),
  ('spInvoiceListReportColumns', 11, 'Balance', 'Balance', '50.00', 'Amounts'),
  ('spPaymentListReportColumns', 1, 'PaymentID', 'Payment #', '501', 'Payment'),
  ('spPaymentListReportColumns', 2, 'Employee', 'Employee', 'Doe, John', 'Employee'),
  ('spPaymentListReportColumns', 3, 'Employee Number', 'Employee Number', 'A1245', 'Employee'),
  ('spPaymentListReportColumns', 4, 'Type', 'Type', 'Check', 'Payment'),
  ('spPaymentListReportColumns', 5, 'Transaction Number', 'Transaction Number', '1234', 'Payment'),
  ('spPaymentListReportColumns', 6, 'Received', 'Received', '1/1/2020', 'Payment'),
  ('spPaymentListReportColumns', 7, 'Status', 'Status', 'Applied', 'Payment'),
  ('spPaymentListReportColumns', 8, 'Total', 'Total', '100.00', 'Amounts'),
  ('spPaymentListReportColumns', 9, 'Applied', 'Applied', '100.00', 'Amounts'),
  ('spPaymentListReportColumns', 10, 'Refund', 'Refund', '0.00', 'Amounts'),
  ('spPaymentListReportColumns', 11, 'Unapplied', 'Unapplied', '0.00', 'Amounts'),
  ('spPaymentListReportColumns', 12, 'Invoices', 'Invoices', '1001, 1002', 'Payment');

DELIMITER $$

CREATE OR REPLACE FUNCTION fnInvoiceStatus(p_total DECIMAL(19,4), p_payments DECIMAL(19,4), p_credits DECIMAL(19,4)) RETURNS VARCHAR(20) DETERMINISTIC
BEGIN
  IF p_total <= 0 THEN RETURN IF(p_total < 0, 'Credit', 'Empty'); END IF;
  IF p_payments + p_credits >= p_total THEN RETURN 'Paid'; END IF;
  RETURN IF(p_payments + p_credits > 0, 'Partially Paid', 'Unpaid');
END$$

CREATE OR REPLACE FUNCTION fnPaymentStatus(p_total DECIMAL(19,4), p_applied DECIMAL(19,4), p_refund DECIMAL(19,4)) RETURNS VARCHAR(20) DETERMINISTIC
BEGIN
  IF p_refund > 0 AND p_applied + p_refund >= p_total THEN RETURN 'Refunded'; END IF;
  IF p_applied + p_refund >= p_total THEN RETURN 'Applied'; END IF;
  RETURN IF(p_applied + p_refund > 0, 'Partially Applied', 'Unapplied');
END$$

-- The person's home address as an invoice is addressed.
CREATE OR REPLACE FUNCTION fnInvoiceBillTo(p_person_id INT) RETURNS VARCHAR(1000) READS SQL DATA
BEGIN
  RETURN (SELECT CONCAT_WS('\n', fnPeopleFullName(`First Name`, `Middle Name`, `Last Name`, Suffix), NULLIF(`Home Address`, ''),
                           NULLIF(`Home Address (cont.)`, ''), NULLIF(TRIM(CONCAT(`Home City`, IF(`Home City` <> '' AND `Home State` <> '', ', ', ''), `Home State`, ' ', `Home ZIP`)), ''),
                           NULLIF(`Home Country`, ''))
            FROM Person WHERE PersonID = p_person_id);
END$$

-- Recalculates an invoice's total, payments and credits.
CREATE OR REPLACE PROCEDURE spInvoiceRecalc(IN p_invoice_id INT)
BEGIN
  UPDATE Invoice i SET
    i.Total = COALESCE((SELECT SUM(ROUND(d.Units * d.`Unit Rate`, 2) + d.Fixed) FROM InvoiceDetail d WHERE d.InvoiceID = i.InvoiceID), 0),
    i.Payments = COALESCE((SELECT SUM(pd.Applied) FROM PaymentDetail pd WHERE pd.InvoiceID = i.InvoiceID), 0),
    i.Credits = COALESCE((SELECT SUM(c.Amount) FROM InvoiceCredit c WHERE c.InvoiceID = i.InvoiceID), 0),
    i.`Last Updated` = NOW(), i.`Last Updated By` = fnCurrentLogin()
   WHERE i.InvoiceID = p_invoice_id;
END$$

CREATE OR REPLACE PROCEDURE spPaymentRecalc(IN p_payment_id INT)
BEGIN
  UPDATE Payment p SET
    p.Applied = COALESCE((SELECT SUM(pd.Applied) FROM PaymentDetail pd WHERE pd.PaymentID = p.PaymentID), 0),
    p.Refund = COALESCE((SELECT SUM(r.Amount) FROM PaymentRefund r WHERE r.PaymentID = p.PaymentID), 0),
    p.`Last Updated` = NOW(), p.`Last Updated By` = fnCurrentLogin()
   WHERE p.PaymentID = p_payment_id;
END$$

-- Invoice templates

CREATE OR REPLACE PROCEDURE spInvoiceTemplateInsert(IN p_template VARCHAR(50), IN p_sender_text VARCHAR(450), IN p_remit_text VARCHAR(450),
  IN p_note VARCHAR(1000), OUT p_template_id INT)
BEGIN
  INSERT INTO InvoiceTemplate (Template, `Sender Text`, `Remit Text`, Note)
  VALUES (COALESCE(p_template, ''), COALESCE(p_sender_text, ''), COALESCE(p_remit_text, ''), COALESCE(p_note, ''));
  SET p_template_id = LAST_INSERT_ID();
  CALL spAuditWrite(60, 4, 'Invoice template added', NULL, p_template);
END$$

CREATE OR REPLACE PROCEDURE spInvoiceTemplateUpdate(IN p_template_id INT, IN p_template VARCHAR(50), IN p_sender_text VARCHAR(450),
  IN p_remit_text VARCHAR(450), IN p_note VARCHAR(1000))
BEGIN
  UPDATE InvoiceTemplate SET Template = COALESCE(p_template, ''), `Sender Text` = COALESCE(p_sender_text, ''),
         `Remit Text` = COALESCE(p_remit_text, ''), Note = COALESCE(p_note, '')
   WHERE TemplateID = p_template_id;
  CALL spAuditWrite(60, 2, 'Invoice template changed', NULL, p_template);
END$$

CREATE OR REPLACE PROCEDURE spInvoiceTemplateDelete(IN p_template_id INT)
BEGIN
  SET @audit_text = (SELECT `Template` FROM `InvoiceTemplate` WHERE `TemplateID` = p_template_id);
  DELETE FROM InvoiceTemplate WHERE TemplateID = p_template_id;
  CALL spAuditWrite(60, 8, 'Invoice template deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spInvoiceTemplateSelect(IN p_template_id INT)
BEGIN
  SELECT TemplateID, Template, `Sender Text`, `Remit Text`, Note FROM InvoiceTemplate WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceTemplateList()
BEGIN
  SELECT TemplateID, Template, `Sender Text`, `Remit Text`, Note FROM InvoiceTemplate ORDER BY Template;
END$$

-- Invoices

CREATE OR REPLACE PROCEDURE spInvoiceInsert(IN p_employee_id INT, IN p_template_id INT, IN p_due INT, OUT p_invoice_id INT)
BEGIN
  INSERT INTO Invoice (EmployeeID, TemplateID, Due, `Created By`, `Last Updated By`)
  VALUES (p_employee_id, p_template_id, fnDayToDate(p_due), fnCurrentLogin(), fnCurrentLogin());
  SET p_invoice_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spInvoiceUpdate(IN p_invoice_id INT, IN p_employee_id INT, IN p_template_id INT, IN p_due INT)
BEGIN
  UPDATE Invoice SET EmployeeID = p_employee_id, TemplateID = p_template_id, Due = fnDayToDate(p_due), `Last Updated` = NOW(),
         `Last Updated By` = fnCurrentLogin()
   WHERE InvoiceID = p_invoice_id;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceDelete(IN p_invoice_id INT)
BEGIN
  DELETE FROM Invoice WHERE InvoiceID = p_invoice_id;
END$$

-- Recalculates one invoice, or every invoice of a batch of invoice ids.
CREATE OR REPLACE PROCEDURE spInvoiceCalc(IN p_invoice_id INT, IN p_batch_id INT)
BEGIN
  DECLARE v_id INT;
  DECLARE v_done BOOL DEFAULT 0;
  DECLARE c CURSOR FOR SELECT X FROM TempX WHERE BatchID = p_batch_id;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  IF p_invoice_id IS NOT NULL THEN CALL spInvoiceRecalc(p_invoice_id); END IF;
  IF p_batch_id IS NOT NULL THEN
    OPEN c;
    l: LOOP
      FETCH c INTO v_id;
      IF v_done THEN LEAVE l; END IF;
      CALL spInvoiceRecalc(v_id);
    END LOOP;
    CLOSE c;
  END IF;
END$$

-- An invoice for each employee of the batch who is enrolled in benefits with an employee premium:
-- one line a benefit, its text starting with @prefix.
CREATE OR REPLACE PROCEDURE spInvoiceInsertBatch(IN p_batch_id INT, IN p_due_day INT, IN p_prefix VARCHAR(50))
BEGIN
  DECLARE v_employee INT;
  DECLARE v_invoice INT;
  DECLARE v_done BOOL DEFAULT 0;
  DECLARE c CURSOR FOR
    SELECT DISTINCT eb.EmployeeID FROM TempX t JOIN EmployeeBenefit eb ON eb.EmployeeID = t.X
     WHERE t.BatchID = p_batch_id AND eb.`Employee Premium` <> 0
       AND fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.`Wait List Queue`) = 'Enrolled';
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  OPEN c;
  l: LOOP
    FETCH c INTO v_employee;
    IF v_done THEN LEAVE l; END IF;
    CALL spInvoiceInsert(v_employee, (SELECT MIN(TemplateID) FROM InvoiceTemplate), p_due_day, v_invoice);
    INSERT INTO InvoiceDetail (InvoiceID, Text, Day, `Unit Rate`, Units, Fixed, `Order`)
    SELECT v_invoice, LEFT(TRIM(CONCAT(COALESCE(p_prefix, ''), ' ', b.Benefit)), 50), CURDATE(), 0, 0, eb.`Employee Premium`,
           ROW_NUMBER() OVER (ORDER BY b.Benefit)
      FROM EmployeeBenefit eb JOIN Benefit b ON b.BenefitID = eb.BenefitID
     WHERE eb.EmployeeID = v_employee AND eb.`Employee Premium` <> 0
       AND fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.`Wait List Queue`) = 'Enrolled';
    CALL spInvoiceRecalc(v_invoice);
  END LOOP;
  CLOSE c;
END$$

-- Invoices as the invoice lists read them (tmpInvoice holds their ids).
CREATE OR REPLACE PROCEDURE spInvoiceSelectRows()
BEGIN
  SELECT i.InvoiceID, i.EmployeeID, p.`List As` AS Employee, i.TemplateID, t.Template, i.Due, i.Created, i.`Created By`, i.`Last Updated`,
         i.`Last Updated By`, fnInvoiceStatus(i.Total, i.Payments, i.Credits) AS Status, i.Total, i.Payments AS Payment, i.Credits AS Credit,
         CAST(i.Total - i.Payments - i.Credits AS DECIMAL(19,4)) AS Balance,
         p.`Home Address`, p.`Home Address (cont.)`, p.`Home City`, p.`Home State`, p.`Home ZIP`, p.`Home Country`
    FROM tmpInvoice x JOIN Invoice i ON i.InvoiceID = x.ID JOIN Person p ON p.PersonID = i.EmployeeID
    JOIN InvoiceTemplate t ON t.TemplateID = i.TemplateID
   ORDER BY i.InvoiceID;
  DROP TEMPORARY TABLE tmpInvoice;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceSelect(IN p_invoice_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpInvoice (ID INT PRIMARY KEY);
  INSERT INTO tmpInvoice VALUES (p_invoice_id);
  CALL spInvoiceSelectRows();
END$$

-- The invoices that match the filter: paid in full or not, with credits or not, due and created
-- in the ranges, of one employee or of the employees of a batch; ones the user may not read are left out.
CREATE OR REPLACE PROCEDURE spInvoiceFilter(IN p_paid BOOL, IN p_due_start INT, IN p_due_stop INT, IN p_created_start INT, IN p_created_stop INT,
  IN p_employee_id INT, IN p_batch_id INT, IN p_credit BOOL)
BEGIN
  DECLARE v_ds DATETIME DEFAULT fnBenefitDayBound(p_due_start);
  DECLARE v_de DATETIME DEFAULT fnBenefitDayBound(p_due_stop);
  DECLARE v_cs DATETIME DEFAULT fnBenefitDayBound(p_created_start);
  DECLARE v_ce DATETIME DEFAULT fnBenefitDayBound(p_created_stop);
  CREATE OR REPLACE TEMPORARY TABLE tmpInvoice (ID INT PRIMARY KEY);
  INSERT INTO tmpInvoice
  SELECT i.InvoiceID FROM Invoice i
   WHERE (p_paid IS NULL OR (i.Payments + i.Credits >= i.Total) = p_paid) AND (p_credit IS NULL OR (i.Credits <> 0) = p_credit)
     AND (v_ds IS NULL OR i.Due >= v_ds) AND (v_de IS NULL OR i.Due <= v_de)
     AND (v_cs IS NULL OR i.Created >= v_cs) AND (v_ce IS NULL OR i.Created < v_ce + INTERVAL 1 DAY)
     AND (p_employee_id IS NULL OR i.EmployeeID = p_employee_id)
     AND (p_batch_id IS NULL OR i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND (fnPermissionOnPerson(i.EmployeeID, 536870913) & 1) <> 0;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceList(IN p_paid BOOL, IN p_due_start INT, IN p_due_stop INT, IN p_created_start INT, IN p_created_stop INT,
  IN p_employee_id INT, IN p_batch_id INT, IN p_credit BOOL)
BEGIN
  CALL spInvoiceFilter(p_paid, p_due_start, p_due_stop, p_created_start, p_created_stop, p_employee_id, p_batch_id, p_credit);
  CALL spInvoiceSelectRows();
END$$

-- The invoice report.
CREATE OR REPLACE PROCEDURE spInvoiceList3(IN p_paid BOOL, IN p_due_start INT, IN p_due_stop INT, IN p_created_start INT, IN p_created_stop INT,
  IN p_employee_id INT, IN p_batch_id INT, IN p_credit BOOL)
BEGIN
  CALL spInvoiceFilter(p_paid, p_due_start, p_due_stop, p_created_start, p_created_stop, p_employee_id, p_batch_id, p_credit);
  SELECT i.InvoiceID, p.`List As` AS Employee, e.`Employee Number`, t.Template, fnInvoiceStatus(i.Total, i.Payments, i.Credits) AS Status,
         i.Created, i.Due, i.Total, i.Payments AS Payment, i.Credits AS Credit, CAST(i.Total - i.Payments - i.Credits AS DECIMAL(19,4)) AS Balance,
         i.EmployeeID
    FROM tmpInvoice x JOIN Invoice i ON i.InvoiceID = x.ID JOIN Person p ON p.PersonID = i.EmployeeID JOIN Employee e ON e.EmployeeID = i.EmployeeID
    JOIN InvoiceTemplate t ON t.TemplateID = i.TemplateID
   ORDER BY p.`List As`, i.InvoiceID;
  DROP TEMPORARY TABLE tmpInvoice;
END$$

-- The invoices of a batch of invoice ids, with the payments made on each.
CREATE OR REPLACE PROCEDURE spInvoiceList2(IN p_batch_id INT)
BEGIN
  SELECT i.InvoiceID, fnInvoiceStatus(i.Total, i.Payments, i.Credits) AS Status, p.`List As` AS Employee, i.Due, i.Total,
         CAST(i.Total - i.Payments - i.Credits AS DECIMAL(19,4)) AS Balance,
         COALESCE((SELECT GROUP_CONCAT(CONCAT('#', pd.PaymentID, ' ', FORMAT(pd.Applied, 2)) ORDER BY pd.PaymentID SEPARATOR ', ')
                     FROM PaymentDetail pd WHERE pd.InvoiceID = i.InvoiceID), '') AS `Payment Transactions`
    FROM TempX x JOIN Invoice i ON i.InvoiceID = x.X JOIN Person p ON p.PersonID = i.EmployeeID
   WHERE x.BatchID = p_batch_id ORDER BY i.InvoiceID;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceListReportColumns()
BEGIN
  CALL spReportColumnList('spInvoiceListReportColumns');
END$$

-- Invoice lines

CREATE OR REPLACE PROCEDURE spInvoiceDetailInsert(IN p_invoice_id INT, IN p_text VARCHAR(50), IN p_day INT, IN p_unit_rate DECIMAL(19,4),
  IN p_units DECIMAL(9,2), IN p_fixed DECIMAL(19,4), IN p_order INT, OUT p_detail_id INT)
BEGIN
  INSERT INTO InvoiceDetail (InvoiceID, Text, Day, `Unit Rate`, Units, Fixed, `Order`)
  VALUES (p_invoice_id, COALESCE(p_text, ''), fnDayToDate(p_day), COALESCE(p_unit_rate, 0), COALESCE(p_units, 0), COALESCE(p_fixed, 0), COALESCE(p_order, 0));
  SET p_detail_id = LAST_INSERT_ID();
  CALL spInvoiceRecalc(p_invoice_id);
END$$

CREATE OR REPLACE PROCEDURE spInvoiceDetailUpdate(IN p_detail_id INT, IN p_text VARCHAR(50), IN p_day INT, IN p_unit_rate DECIMAL(19,4),
  IN p_units DECIMAL(9,2), IN p_fixed DECIMAL(19,4), IN p_order INT)
BEGIN
  UPDATE InvoiceDetail SET Text = COALESCE(p_text, ''), Day = fnDayToDate(p_day), `Unit Rate` = COALESCE(p_unit_rate, 0),
         Units = COALESCE(p_units, 0), Fixed = COALESCE(p_fixed, 0), `Order` = COALESCE(p_order, 0)
   WHERE DetailID = p_detail_id;
  CALL spInvoiceRecalc((SELECT InvoiceID FROM InvoiceDetail WHERE DetailID = p_detail_id));
END$$

CREATE OR REPLACE PROCEDURE spInvoiceDetailDelete(IN p_detail_id INT)
BEGIN
  DECLARE v_invoice INT DEFAULT (SELECT InvoiceID FROM InvoiceDetail WHERE DetailID = p_detail_id);
  DELETE FROM InvoiceDetail WHERE DetailID = p_detail_id;
  CALL spInvoiceRecalc(v_invoice);
END$$

-- Invoice lines with their invoice's heading and the employee's balances as of today, as the
-- invoice (rptInvoice) prints them: one detail id, or every line of a batch of invoice ids.
CREATE OR REPLACE PROCEDURE spInvoiceDetailRows(IN p_detail_id INT, IN p_batch_id INT)
BEGIN
  SELECT d.DetailID, d.InvoiceID, d.Text, d.Day AS Date, d.`Unit Rate`, d.Units, d.Fixed, d.`Order`,
         CAST(ROUND(d.Units * d.`Unit Rate`, 2) + d.Fixed AS DECIMAL(19,4)) AS `Split Amount`, i.Due, i.EmployeeID,
         fnInvoiceBillTo(i.EmployeeID) AS `Bill To Address`, t.`Sender Text` AS Company, t.`Remit Text` AS Terms, t.Note,
         a.`Amount Due`, a.`Current Amount Due`, a.`Amount Due 30`, a.`Amount Due 60`, a.`Amount Due Over 60`
    FROM InvoiceDetail d JOIN Invoice i ON i.InvoiceID = d.InvoiceID JOIN InvoiceTemplate t ON t.TemplateID = i.TemplateID
    JOIN (SELECT v.EmployeeID,
                 CAST(SUM(v.B) AS DECIMAL(19,4)) AS `Amount Due`,
                 CAST(SUM(IF(v.Late <= 0, v.B, 0)) AS DECIMAL(19,4)) AS `Current Amount Due`,
                 CAST(SUM(IF(v.Late BETWEEN 1 AND 30, v.B, 0)) AS DECIMAL(19,4)) AS `Amount Due 30`,
                 CAST(SUM(IF(v.Late BETWEEN 31 AND 60, v.B, 0)) AS DECIMAL(19,4)) AS `Amount Due 60`,
                 CAST(SUM(IF(v.Late > 60, v.B, 0)) AS DECIMAL(19,4)) AS `Amount Due Over 60`
            FROM (SELECT EmployeeID, Total - Payments - Credits AS B, DATEDIFF(CURDATE(), Due) AS Late FROM Invoice) v GROUP BY v.EmployeeID) a
      ON a.EmployeeID = i.EmployeeID
   WHERE (p_detail_id IS NOT NULL AND d.DetailID = p_detail_id)
      OR (p_detail_id IS NULL AND i.InvoiceID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
   ORDER BY i.InvoiceID, d.`Order`, d.DetailID;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceDetailSelect(IN p_detail_id INT) BEGIN CALL spInvoiceDetailRows(p_detail_id, NULL); END$$
CREATE OR REPLACE PROCEDURE spInvoiceDetailList(IN p_batch_id INT) BEGIN CALL spInvoiceDetailRows(NULL, p_batch_id); END$$

-- Invoice credits

CREATE OR REPLACE PROCEDURE spInvoiceCreditInsert(IN p_invoice_id INT, IN p_comment VARCHAR(50), IN p_amount DECIMAL(19,4), IN p_day INT, OUT p_credit_id INT)
BEGIN
  INSERT INTO InvoiceCredit (InvoiceID, Comment, Amount, Day) VALUES (p_invoice_id, COALESCE(p_comment, ''), COALESCE(p_amount, 0), fnDayToDate(p_day));
  SET p_credit_id = LAST_INSERT_ID();
  CALL spInvoiceRecalc(p_invoice_id);
END$$

CREATE OR REPLACE PROCEDURE spInvoiceCreditUpdate(IN p_credit_id INT, IN p_comment VARCHAR(50), IN p_amount DECIMAL(19,4), IN p_day INT)
BEGIN
  UPDATE InvoiceCredit SET Comment = COALESCE(p_comment, ''), Amount = COALESCE(p_amount, 0), Day = fnDayToDate(p_day) WHERE CreditID = p_credit_id;
  CALL spInvoiceRecalc((SELECT InvoiceID FROM InvoiceCredit WHERE CreditID = p_credit_id));
END$$

CREATE OR REPLACE PROCEDURE spInvoiceCreditDelete(IN p_credit_id INT)
BEGIN
  DECLARE v_invoice INT DEFAULT (SELECT InvoiceID FROM InvoiceCredit WHERE CreditID = p_credit_id);
  DELETE FROM InvoiceCredit WHERE CreditID = p_credit_id;
  CALL spInvoiceRecalc(v_invoice);
END$$

CREATE OR REPLACE PROCEDURE spInvoiceCreditSelect(IN p_credit_id INT)
BEGIN
  SELECT CreditID, InvoiceID, Comment, Amount, Day AS Date FROM InvoiceCredit WHERE CreditID = p_credit_id;
END$$

CREATE OR REPLACE PROCEDURE spInvoiceCreditList(IN p_invoice_id INT)
BEGIN
  SELECT CreditID, InvoiceID, Comment, Amount, Day AS Date FROM InvoiceCredit WHERE InvoiceID = p_invoice_id ORDER BY Day, CreditID;
END$$

-- Payment types

CREATE OR REPLACE PROCEDURE spPaymentTypeInsert(IN p_type VARCHAR(50), OUT p_type_id INT)
BEGIN
  INSERT INTO PaymentType (Type) VALUES (TRIM(COALESCE(p_type, '')));
  SET p_type_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPaymentTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50))
BEGIN
  UPDATE PaymentType SET Type = TRIM(COALESCE(p_type, '')) WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spPaymentTypeDelete(IN p_type_id INT)
BEGIN
  DELETE FROM PaymentType WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spPaymentTypeSelect(IN p_type_id INT)
BEGIN
  SELECT Type, TypeID FROM PaymentType WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spPaymentTypeList()
BEGIN
  SELECT Type, TypeID FROM PaymentType ORDER BY Type;
END$$

-- Payments

CREATE OR REPLACE PROCEDURE spPaymentInsert(IN p_employee_id INT, IN p_type_id INT, IN p_transaction_number VARCHAR(50), IN p_received_day INT,
  IN p_total DECIMAL(19,4), OUT p_payment_id INT)
BEGIN
  INSERT INTO Payment (EmployeeID, TypeID, `Transaction Number`, Received, Total, `Created By`, `Last Updated By`)
  VALUES (p_employee_id, p_type_id, COALESCE(p_transaction_number, ''), fnDayToDate(p_received_day), COALESCE(p_total, 0), fnCurrentLogin(), fnCurrentLogin());
  SET p_payment_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPaymentUpdate(IN p_payment_id INT, IN p_employee_id INT, IN p_type_id INT, IN p_transaction_number VARCHAR(50),
  IN p_received_day INT, IN p_total DECIMAL(19,4))
BEGIN
  UPDATE Payment SET EmployeeID = p_employee_id, TypeID = p_type_id, `Transaction Number` = COALESCE(p_transaction_number, ''),
         Received = fnDayToDate(p_received_day), Total = COALESCE(p_total, 0), `Last Updated` = NOW(), `Last Updated By` = fnCurrentLogin()
   WHERE PaymentID = p_payment_id;
END$$

-- Deleting a payment takes its applications off the invoices.
CREATE OR REPLACE PROCEDURE spPaymentDelete(IN p_payment_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPaymentInvoice (ID INT PRIMARY KEY);
  INSERT IGNORE INTO tmpPaymentInvoice SELECT InvoiceID FROM PaymentDetail WHERE PaymentID = p_payment_id;
  DELETE FROM Payment WHERE PaymentID = p_payment_id;
  UPDATE Invoice i JOIN tmpPaymentInvoice t ON t.ID = i.InvoiceID
     SET i.Payments = COALESCE((SELECT SUM(pd.Applied) FROM PaymentDetail pd WHERE pd.InvoiceID = i.InvoiceID), 0);
  DROP TEMPORARY TABLE tmpPaymentInvoice;
END$$

-- Recalculates a payment and the invoices it is applied to.
CREATE OR REPLACE PROCEDURE spPaymentCalc(IN p_payment_id INT)
BEGIN
  CALL spPaymentRecalc(p_payment_id);
  UPDATE Invoice i SET i.Payments = COALESCE((SELECT SUM(pd.Applied) FROM PaymentDetail pd WHERE pd.InvoiceID = i.InvoiceID), 0)
   WHERE i.InvoiceID IN (SELECT InvoiceID FROM PaymentDetail WHERE PaymentID = p_payment_id);
END$$

-- Puts into batch @batch_id the payments that match the filter.
CREATE OR REPLACE PROCEDURE spPaymentFilter(IN p_employee_id INT, IN p_invoice_id INT, IN p_unapplied BOOL, IN p_applied BOOL, IN p_refunded BOOL,
  IN p_unrefunded BOOL, IN p_split BOOL, IN p_created_start INT, IN p_created_stop INT, IN p_received_start INT, IN p_received_stop INT,
  IN p_type_id INT, IN p_batch_id INT)
BEGIN
  DECLARE v_cs DATETIME DEFAULT fnBenefitDayBound(p_created_start);
  DECLARE v_ce DATETIME DEFAULT fnBenefitDayBound(p_created_stop);
  DECLARE v_rs DATETIME DEFAULT fnBenefitDayBound(p_received_start);
  DECLARE v_re DATETIME DEFAULT fnBenefitDayBound(p_received_stop);
  INSERT IGNORE INTO TempX (BatchID, X)
  SELECT p_batch_id, p.PaymentID FROM Payment p
   WHERE (p_employee_id IS NULL OR p.EmployeeID = p_employee_id)
     AND (p_invoice_id IS NULL OR EXISTS (SELECT * FROM PaymentDetail d WHERE d.PaymentID = p.PaymentID AND d.InvoiceID = p_invoice_id))
     AND (p_unapplied IS NULL OR (p.Applied + p.Refund < p.Total) = p_unapplied)
     AND (p_applied IS NULL OR (p.Applied > 0) = p_applied)
     AND (p_refunded IS NULL OR (p.Refund > 0) = p_refunded)
     AND (p_unrefunded IS NULL OR (p.Refund = 0) = p_unrefunded)
     AND (p_split IS NULL OR ((SELECT COUNT(*) FROM PaymentDetail d WHERE d.PaymentID = p.PaymentID) > 1) = p_split)
     AND (v_cs IS NULL OR p.Created >= v_cs) AND (v_ce IS NULL OR p.Created < v_ce + INTERVAL 1 DAY)
     AND (v_rs IS NULL OR p.Received >= v_rs) AND (v_re IS NULL OR p.Received <= v_re)
     AND (p_type_id IS NULL OR p.TypeID = p_type_id)
     AND (fnPermissionOnPerson(p.EmployeeID, 536870914) & 1) <> 0;
END$$

CREATE OR REPLACE PROCEDURE spPaymentSelectRows(IN p_payment_id INT, IN p_batch_id INT)
BEGIN
  SELECT pm.PaymentID, pm.EmployeeID, p.`List As` AS Employee, pm.TypeID, t.Type, fnPaymentStatus(pm.Total, pm.Applied, pm.Refund) AS Status,
         pm.Received, pm.`Transaction Number`, pm.Created, pm.`Created By`, pm.`Last Updated`, pm.`Last Updated By`,
         fnBool((SELECT COUNT(*) FROM PaymentDetail d WHERE d.PaymentID = pm.PaymentID) > 1) AS Split, pm.Refund, pm.Applied, pm.Total,
         CAST(pm.Total - pm.Applied - pm.Refund AS DECIMAL(19,4)) AS Unapplied, e.NSF,
         COALESCE((SELECT GROUP_CONCAT(d.InvoiceID ORDER BY d.InvoiceID SEPARATOR ', ') FROM PaymentDetail d WHERE d.PaymentID = pm.PaymentID), '') AS Invoices
    FROM Payment pm JOIN Person p ON p.PersonID = pm.EmployeeID JOIN Employee e ON e.EmployeeID = pm.EmployeeID
    JOIN PaymentType t ON t.TypeID = pm.TypeID
   WHERE (p_payment_id IS NOT NULL AND pm.PaymentID = p_payment_id)
      OR (p_payment_id IS NULL AND pm.PaymentID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
   ORDER BY pm.Received DESC, pm.PaymentID DESC;
END$$

CREATE OR REPLACE PROCEDURE spPaymentSelect(IN p_Payment_id INT) BEGIN CALL spPaymentSelectRows(p_Payment_id, NULL); END$$
CREATE OR REPLACE PROCEDURE spPaymentList2(IN p_batch_id INT) BEGIN CALL spPaymentSelectRows(NULL, p_batch_id); END$$

-- The payment report.
CREATE OR REPLACE PROCEDURE spPaymentList3(IN p_batch_id INT)
BEGIN
  SELECT pm.PaymentID, p.`List As` AS Employee, e.`Employee Number`, t.Type, pm.`Transaction Number`, pm.Received,
         fnPaymentStatus(pm.Total, pm.Applied, pm.Refund) AS Status, pm.Total, pm.Applied, pm.Refund,
         CAST(pm.Total - pm.Applied - pm.Refund AS DECIMAL(19,4)) AS Unapplied,
         COALESCE((SELECT GROUP_CONCAT(d.InvoiceID ORDER BY d.InvoiceID SEPARATOR ', ') FROM PaymentDetail d WHERE d.PaymentID = pm.PaymentID), '') AS Invoices,
         pm.Created, pm.`Created By`, pm.EmployeeID
    FROM TempX x JOIN Payment pm ON pm.PaymentID = x.X JOIN Person p ON p.PersonID = pm.EmployeeID JOIN Employee e ON e.EmployeeID = pm.EmployeeID
    JOIN PaymentType t ON t.TypeID = pm.TypeID
   WHERE x.BatchID = p_batch_id ORDER BY p.`List As`, pm.Received, pm.PaymentID;
END$$

CREATE OR REPLACE PROCEDURE spPaymentListReportColumns()
BEGIN
  CALL spReportColumnList('spPaymentListReportColumns');
END$$

-- Payment applications

CREATE OR REPLACE PROCEDURE spPaymentDetailInsert(IN p_payment_id INT, IN p_comment VARCHAR(50), IN p_applied DECIMAL(19,4), IN p_invoice_id INT,
  OUT p_detail_id INT)
BEGIN
  INSERT INTO PaymentDetail (PaymentID, InvoiceID, Applied, Comment) VALUES (p_payment_id, p_invoice_id, COALESCE(p_applied, 0), COALESCE(p_comment, ''));
  SET p_detail_id = LAST_INSERT_ID();
  CALL spInvoiceRecalc(p_invoice_id);
  CALL spPaymentRecalc(p_payment_id);
END$$

CREATE OR REPLACE PROCEDURE spPaymentDetailUpdate(IN p_detail_id INT, IN p_comment VARCHAR(50), IN p_applied DECIMAL(19,4), IN p_invoice_id INT)
BEGIN
  DECLARE v_old INT DEFAULT (SELECT InvoiceID FROM PaymentDetail WHERE DetailID = p_detail_id);
  UPDATE PaymentDetail SET Comment = COALESCE(p_comment, ''), Applied = COALESCE(p_applied, 0), InvoiceID = p_invoice_id WHERE DetailID = p_detail_id;
  CALL spInvoiceRecalc(v_old);
  IF NOT v_old <=> p_invoice_id THEN CALL spInvoiceRecalc(p_invoice_id); END IF;
  CALL spPaymentRecalc((SELECT PaymentID FROM PaymentDetail WHERE DetailID = p_detail_id));
END$$

CREATE OR REPLACE PROCEDURE spPaymentDetailDelete(IN p_detail_id INT)
BEGIN
  DECLARE v_invoice INT DEFAULT (SELECT InvoiceID FROM PaymentDetail WHERE DetailID = p_detail_id);
  DECLARE v_payment INT DEFAULT (SELECT PaymentID FROM PaymentDetail WHERE DetailID = p_detail_id);
  DELETE FROM PaymentDetail WHERE DetailID = p_detail_id;
  CALL spInvoiceRecalc(v_invoice);
  CALL spPaymentRecalc(v_payment);
END$$

CREATE OR REPLACE PROCEDURE spPaymentDetailSelect(IN p_detail_id INT)
BEGIN
  SELECT DetailID, PaymentID, InvoiceID, Applied, Comment FROM PaymentDetail WHERE DetailID = p_detail_id;
END$$

CREATE OR REPLACE PROCEDURE spPaymentDetailList(IN p_payment_id INT)
BEGIN
  SELECT DetailID, PaymentID, InvoiceID, Applied, Comment FROM PaymentDetail WHERE PaymentID = p_payment_id ORDER BY DetailID;
END$$

-- Refunds

CREATE OR REPLACE PROCEDURE spPaymentRefundInsert(IN p_payment_id INT, IN p_comment VARCHAR(50), IN p_amount DECIMAL(19,4), IN p_day INT, OUT p_refund_id INT)
BEGIN
  INSERT INTO PaymentRefund (PaymentID, Comment, Amount, Day) VALUES (p_payment_id, COALESCE(p_comment, ''), COALESCE(p_amount, 0), fnDayToDate(p_day));
  SET p_refund_id = LAST_INSERT_ID();
  CALL spPaymentRecalc(p_payment_id);
END$$

CREATE OR REPLACE PROCEDURE spPaymentRefundUpdate(IN p_refund_id INT, IN p_comment VARCHAR(50), IN p_amount DECIMAL(19,4), IN p_day INT)
BEGIN
  UPDATE PaymentRefund SET Comment = COALESCE(p_comment, ''), Amount = COALESCE(p_amount, 0), Day = fnDayToDate(p_day) WHERE RefundID = p_refund_id;
  CALL spPaymentRecalc((SELECT PaymentID FROM PaymentRefund WHERE RefundID = p_refund_id));
END$$

CREATE OR REPLACE PROCEDURE spPaymentRefundDelete(IN p_refund_id INT)
BEGIN
  DECLARE v_payment INT DEFAULT (SELECT PaymentID FROM PaymentRefund WHERE RefundID = p_refund_id);
  DELETE FROM PaymentRefund WHERE RefundID = p_refund_id;
  CALL spPaymentRecalc(v_payment);
END$$

CREATE OR REPLACE PROCEDURE spPaymentRefundSelect(IN p_refund_id INT)
BEGIN
  SELECT RefundID, PaymentID, Comment, Amount, Day AS Date FROM PaymentRefund WHERE RefundID = p_refund_id;
END$$

CREATE OR REPLACE PROCEDURE spPaymentRefundList(IN p_payment_id INT)
BEGIN
  SELECT RefundID, PaymentID, Comment, Amount, Day AS Date FROM PaymentRefund WHERE PaymentID = p_payment_id ORDER BY Day, RefundID;
END$$

-- Statements: for each employee of the batch, the invoices due by @due_as_of (@balance true: only
-- those with a balance, false: only those paid, NULL: all) and the employee's balances by age as of
-- that day. StatementFlagEnum 1 leaves out statements under 1.00 due; 2 leaves out statements of a
-- single invoice no more than 30 days late.
CREATE OR REPLACE PROCEDURE spStatement(IN p_batch_id INT, IN p_due_as_of INT, IN p_balance BOOL, IN p_flags INT)
BEGIN
  DECLARE v_as_of DATETIME DEFAULT fnDayToDate(p_due_as_of);
  CREATE OR REPLACE TEMPORARY TABLE tmpStatement AS
  SELECT i.InvoiceID, i.EmployeeID, i.Due, i.Total, CAST(i.Total - i.Payments - i.Credits AS DECIMAL(19,4)) AS B, DATEDIFF(v_as_of, i.Due) AS Late
    FROM TempX x JOIN Invoice i ON i.EmployeeID = x.X
   WHERE x.BatchID = p_batch_id AND i.Due <= v_as_of AND (fnPermissionOnPerson(i.EmployeeID, 536870913) & 1) <> 0
     AND (p_balance IS NULL OR (i.Total - i.Payments - i.Credits > 0) = p_balance);
  CREATE OR REPLACE TEMPORARY TABLE tmpStatementDue AS
  SELECT EmployeeID, CAST(SUM(B) AS DECIMAL(19,4)) AS `Amount Due`, CAST(SUM(IF(Late <= 0, B, 0)) AS DECIMAL(19,4)) AS `Current Amount Due`,
         CAST(SUM(IF(Late BETWEEN 1 AND 30, B, 0)) AS DECIMAL(19,4)) AS `Amount Due 30`,
         CAST(SUM(IF(Late BETWEEN 31 AND 60, B, 0)) AS DECIMAL(19,4)) AS `Amount Due 60`,
         CAST(SUM(IF(Late > 60, B, 0)) AS DECIMAL(19,4)) AS `Amount Due Over 60`, COUNT(*) AS N, MAX(Late) AS Latest
    FROM tmpStatement GROUP BY EmployeeID;
  DELETE FROM tmpStatementDue WHERE ((COALESCE(p_flags, 0) & 1) <> 0 AND `Amount Due` < 1)
     OR ((COALESCE(p_flags, 0) & 2) <> 0 AND N = 1 AND Latest <= 30);
  SELECT s.EmployeeID, s.InvoiceID, CONCAT('Invoice #', s.InvoiceID) AS Text, s.Total AS Amount, s.Due, s.B AS Balance,
         fnInvoiceBillTo(s.EmployeeID) AS `Bill To Address`, t.`Sender Text` AS Company, t.`Remit Text` AS Terms, t.Note,
         d.`Amount Due`, d.`Current Amount Due`, d.`Amount Due 30`, d.`Amount Due 60`, d.`Amount Due Over 60`, p.`List As` AS Employee
    FROM tmpStatement s JOIN tmpStatementDue d ON d.EmployeeID = s.EmployeeID JOIN Person p ON p.PersonID = s.EmployeeID
    JOIN Invoice i ON i.InvoiceID = s.InvoiceID JOIN InvoiceTemplate t ON t.TemplateID = i.TemplateID
   ORDER BY p.`List As`, s.EmployeeID, s.Due, s.InvoiceID;
  DROP TEMPORARY TABLE tmpStatement;
  DROP TEMPORARY TABLE tmpStatementDue;
END$$

-- Columns of the tabular people reports (the reportable people fields); the advance pay report
-- lists the same employee fields (Advance Pay among them).
CREATE OR REPLACE PROCEDURE spTabularListReportColumns()
BEGIN
  SELECT FieldID AS colID, `Column Name` AS Name, Label AS Caption, '' AS Example, 'Employee' AS `Group`, fnInt(0) AS Flags
    FROM PeopleField WHERE Reportable ORDER BY `Order`, FieldID;
END$$

CREATE OR REPLACE PROCEDURE spAdvancePayListReportColumns()
BEGIN
  CALL spTabularListReportColumns();
END$$

DELIMITER ;
