-- Benefits (MariaDB dialect, database IHR): insurance benefits and their premiums and coverages,
-- the old benefit-kept TDRPs and their matching, employee enrolment, COBRA (kept on the employee
-- row) and its qualifying events, TDRP plans, their matching and employee enrolment, document
-- templates, payroll deductions, taxes, filing statuses, levies and the paycheck the payroll
-- wizard writes. Loaded after db/40 (ledger accounts).

-- Benefits: one row per benefit; BenefitStandard or BenefitTDRP holds the kind's own columns.
CREATE TABLE IF NOT EXISTS Benefit (
  BenefitID INT AUTO_INCREMENT PRIMARY KEY,
  Benefit VARCHAR(50) NOT NULL,
  EmployeePremiumCreditAccountID INT NULL,
  EmployerPremiumCreditAccountID INT NULL,
  EmployerPremiumDebitAccountID INT NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  `Group Policy Number` VARCHAR(50) NOT NULL DEFAULT '',
  Taxable BOOL NOT NULL DEFAULT 0,
  `Deduction Code` VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT IX_Benefit_Benefit UNIQUE (Benefit),
  CONSTRAINT CK_Benefit_Blank_Name CHECK (Benefit <> ''),
  CONSTRAINT FK_Benefit_EmployeePremiumCreditAccount FOREIGN KEY (EmployeePremiumCreditAccountID) REFERENCES LedgerAccount (AccountID),
  CONSTRAINT FK_Benefit_EmployerPremiumCreditAccount FOREIGN KEY (EmployerPremiumCreditAccountID) REFERENCES LedgerAccount (AccountID),
  CONSTRAINT FK_Benefit_EmployerPremiumDebitAccount FOREIGN KEY (EmployerPremiumDebitAccountID) REFERENCES LedgerAccount (AccountID)
);

CREATE TABLE IF NOT EXISTS BenefitStandard (
  BenefitID INT PRIMARY KEY,
  PremiumPeriodID INT NOT NULL DEFAULT 16,
  `COBRA Health` BOOL NOT NULL DEFAULT 0,
  `COBRA Dental` BOOL NOT NULL DEFAULT 0,
  CONSTRAINT FK_BenefitStandard_Benefit FOREIGN KEY (BenefitID) REFERENCES Benefit (BenefitID) ON DELETE CASCADE,
  CONSTRAINT CK_BenefitStandard_COBRA CHECK (NOT (`COBRA Health` AND `COBRA Dental`))
);

CREATE TABLE IF NOT EXISTS BenefitTDRP (
  BenefitID INT PRIMARY KEY,
  `Max Employee Contribution Percent` DECIMAL(9,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_BenefitTDRP_Benefit FOREIGN KEY (BenefitID) REFERENCES Benefit (BenefitID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS BenefitTDRPMatching (
  MatchingID INT AUTO_INCREMENT PRIMARY KEY,
  BenefitID INT NOT NULL,
  Maximum DECIMAL(19,4) NOT NULL DEFAULT 0,
  Rate DECIMAL(9,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_BenefitTDRPMatching_Benefit FOREIGN KEY (BenefitID) REFERENCES Benefit (BenefitID) ON DELETE CASCADE
);

-- The premiums a provider charges for a plan and coverage (and home ZIP), pushed to the enrolled.
CREATE TABLE IF NOT EXISTS BenefitPremium (
  PremiumID INT AUTO_INCREMENT PRIMARY KEY,
  BenefitID INT NOT NULL,
  Provider VARCHAR(50) NOT NULL DEFAULT '',
  Plan VARCHAR(50) NOT NULL DEFAULT '',
  Coverage VARCHAR(50) NOT NULL DEFAULT '',
  `Home ZIP` VARCHAR(50) NOT NULL DEFAULT '',
  `Employee Premium` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Employer Premium` DECIMAL(19,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_BenefitPremium_Benefit FOREIGN KEY (BenefitID) REFERENCES Benefit (BenefitID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS Coverage (
  CoverageID INT AUTO_INCREMENT PRIMARY KEY,
  BenefitID INT NOT NULL,
  Coverage VARCHAR(4000) NOT NULL DEFAULT '',
  `Employee Premium` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Employer Premium` DECIMAL(19,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_Coverage_Benefit FOREIGN KEY (BenefitID) REFERENCES Benefit (BenefitID) ON DELETE CASCADE
);

-- An employee's enrolment in a benefit.
CREATE TABLE IF NOT EXISTS EmployeeBenefit (
  EmployeeBenefitID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  BenefitID INT NOT NULL,
  CoverageID INT NULL,
  Provider VARCHAR(50) NOT NULL DEFAULT '',
  Plan VARCHAR(50) NOT NULL DEFAULT '',
  Coverage VARCHAR(50) NOT NULL DEFAULT '',
  `Employee Premium` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Employer Premium` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Employee Contribution` DECIMAL(9,4) NOT NULL DEFAULT 0,
  `Individual Policy Number` VARCHAR(50) NOT NULL DEFAULT '',
  `Group Policy Number` VARCHAR(50) NOT NULL DEFAULT '',
  Eligible DATETIME NULL,
  Expires DATETIME NULL,
  Notified DATETIME NULL,
  `First Enrolled` DATETIME NULL,
  `Last Enrolled` DATETIME NULL,
  Declined DATETIME NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  `Wait List Queue` INT NULL,
  `Wait List Date` DATETIME NULL,
  Volume DECIMAL(19,4) NULL,
  CONSTRAINT IX_EmployeeBenefit_EmployeeBenefit UNIQUE (EmployeeID, BenefitID),
  CONSTRAINT FK_EmployeeBenefit_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeBenefit_Benefit FOREIGN KEY (BenefitID) REFERENCES Benefit (BenefitID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeBenefit_Coverage FOREIGN KEY (CoverageID) REFERENCES Coverage (CoverageID) ON DELETE SET NULL
);

-- COBRA qualifying events, and COBRA tracking on the employee row.
CREATE TABLE IF NOT EXISTS COBRAQE (
  EventID INT AUTO_INCREMENT PRIMARY KEY,
  Event VARCHAR(50) NOT NULL,
  `Months Coverage` INT NOT NULL DEFAULT 18,
  Termination BOOL NOT NULL DEFAULT 0
);
INSERT INTO COBRAQE (Event, `Months Coverage`, Termination)
SELECT * FROM (SELECT 'Termination' e, 18 m, 1 t UNION ALL SELECT 'Reduction in hours', 18, 0 UNION ALL SELECT 'Death of employee', 36, 0
  UNION ALL SELECT 'Divorce or legal separation', 36, 0 UNION ALL SELECT 'Dependent child ceases to be a dependent', 36, 0) q
 WHERE NOT EXISTS (SELECT * FROM COBRAQE);

ALTER TABLE Employee
  ADD COLUMN IF NOT EXISTS `Track COBRA` BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `First Payment Due` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Next Payment Due` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Eligible` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Expires` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Notified` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA First Enrolled` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Last Enrolled` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Declined` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS COBRAFirstQualifyingEventID INT NULL,
  ADD COLUMN IF NOT EXISTS `COBRA First Qualifying Event Date` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS COBRALastQualifyingEventID INT NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Last Qualifying Event Date` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `COBRA Note` TEXT NULL,
  ADD CONSTRAINT FK_Employee_COBRAQE1 FOREIGN KEY IF NOT EXISTS (COBRAFirstQualifyingEventID) REFERENCES COBRAQE (EventID),
  ADD CONSTRAINT FK_Employee_COBRAQE2 FOREIGN KEY IF NOT EXISTS (COBRALastQualifyingEventID) REFERENCES COBRAQE (EventID),
  ADD CONSTRAINT IF NOT EXISTS CK_Employee_COBRAFirstPaymentDueRequired CHECK (NOT `Track COBRA` OR `First Payment Due` IS NOT NULL),
  ADD CONSTRAINT IF NOT EXISTS CK_Employee_COBRAExpiresRequired CHECK (NOT `Track COBRA` OR `COBRA Expires` IS NOT NULL);

-- Tax-deferred retirement plans, their matching tiers and employee enrolment.
CREATE TABLE IF NOT EXISTS TDRP (
  TDRPID INT AUTO_INCREMENT PRIMARY KEY,
  TDRP VARCHAR(50) NOT NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  `Account Number` VARCHAR(50) NOT NULL DEFAULT '',
  `Max Employee Contribution Percent` DECIMAL(9,4) NOT NULL DEFAULT 0,
  `Deduction Code` VARCHAR(50) NOT NULL DEFAULT '',
  `Deduction Code Loan Repay` VARCHAR(50) NOT NULL DEFAULT '',
  `Deduction Code Catch Up` VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT IX_TDRP_TDRP UNIQUE (TDRP),
  CONSTRAINT CK_TDRP_Blank_Name CHECK (TDRP <> '')
);

-- Rate is the percent the employer adds to the employee's contribution up to Maximum.
CREATE TABLE IF NOT EXISTS TDRPMatching (
  MatchingID INT AUTO_INCREMENT PRIMARY KEY,
  TDRPID INT NOT NULL,
  Maximum DECIMAL(19,4) NOT NULL DEFAULT 0,
  Rate DECIMAL(9,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_TDRPMatching_TDRP FOREIGN KEY (TDRPID) REFERENCES TDRP (TDRPID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS EmployeeTDRP (
  EmployeeID INT NOT NULL,
  TDRPID INT NOT NULL,
  `Employee Contribution` DECIMAL(9,4) NOT NULL DEFAULT 0,
  `Employer Contribution` DECIMAL(9,4) NOT NULL DEFAULT 0,
  Eligible DATETIME NULL,
  Expires DATETIME NULL,
  Notified DATETIME NULL,
  `First Enrolled` DATETIME NULL,
  `Last Enrolled` DATETIME NULL,
  Declined DATETIME NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  `Employee Fixed` DECIMAL(10,4) NOT NULL DEFAULT 0,
  `Employer Fixed` DECIMAL(10,4) NOT NULL DEFAULT 0,
  `Catch Up` DECIMAL(10,4) NOT NULL DEFAULT 0,
  `Loan Repay` DECIMAL(10,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (EmployeeID, TDRPID),
  CONSTRAINT FK_EmployeeTDRP_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeTDRP_TDRP FOREIGN KEY (TDRPID) REFERENCES TDRP (TDRPID) ON DELETE CASCADE
);

-- Document templates: a name and a path under the company folder.
CREATE TABLE IF NOT EXISTS Template (
  TemplateID INT AUTO_INCREMENT PRIMARY KEY,
  Template VARCHAR(50) NOT NULL,
  Path VARCHAR(128) NOT NULL DEFAULT ''
);

-- Other payroll deductions and the amounts ordered for employees.
CREATE TABLE IF NOT EXISTS Deduction (
  DeductionID INT AUTO_INCREMENT PRIMARY KEY,
  Deduction VARCHAR(50) NOT NULL,
  `Deduction Code` VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT IX_Deduction_Deduction UNIQUE (Deduction)
);

CREATE TABLE IF NOT EXISTS EmployeeDeduction (
  EmployeeID INT NOT NULL,
  DeductionID INT NOT NULL,
  Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (EmployeeID, DeductionID),
  CONSTRAINT FK_EmployeeDeduction_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeDeduction_Deduction FOREIGN KEY (DeductionID) REFERENCES Deduction (DeductionID)
);

-- Tax filing statuses (Employee.FilingStatusID; the people area reads `Filing Status`).
CREATE TABLE IF NOT EXISTS FilingStatus (
  FilingStatusID INT AUTO_INCREMENT PRIMARY KEY,
  `Filing Status` VARCHAR(50) NOT NULL,
  CONSTRAINT IX_FilingStatus_Status UNIQUE (`Filing Status`)
);
INSERT INTO FilingStatus (`Filing Status`) SELECT * FROM (SELECT 'Single' UNION ALL SELECT 'Married' UNION ALL SELECT 'Head of Household') q
 WHERE NOT EXISTS (SELECT * FROM FilingStatus);

-- Taxes: TypeID is TaxTypeEnum (0 fixed, 1 marginal, 2 graduated); fixed and marginal taxes also
-- have an employer part. Graduated rates are by filing status, Maximum being a bracket's top.
CREATE TABLE IF NOT EXISTS Tax (
  TaxID INT AUTO_INCREMENT PRIMARY KEY,
  Tax VARCHAR(50) NOT NULL,
  TypeID INT NOT NULL DEFAULT 0,
  `Annual Maximum` DECIMAL(19,4) NULL,
  `Lifetime Maximum` DECIMAL(19,4) NULL,
  EmployeeCreditAccountID INT NOT NULL,
  EmployerCreditAccountID INT NULL,
  EmployerDebitAccountID INT NULL,
  TaxReduction BOOL NOT NULL DEFAULT 0,
  `Employer Amount` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Employee Amount` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Employer Rate` DECIMAL(9,4) NOT NULL DEFAULT 0,
  `Employee Rate` DECIMAL(9,4) NOT NULL DEFAULT 0,
  `Federal Exemption Rate` DECIMAL(19,4) NOT NULL DEFAULT 0,
  CONSTRAINT IX_Tax_Tax UNIQUE (Tax),
  CONSTRAINT FK_Tax_EmployeeCreditAccount FOREIGN KEY (EmployeeCreditAccountID) REFERENCES LedgerAccount (AccountID)
);

CREATE TABLE IF NOT EXISTS TaxGraduatedRate (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  TaxID INT NOT NULL,
  StatusID INT NOT NULL,
  Maximum DECIMAL(19,4) NOT NULL DEFAULT 0,
  Rate DECIMAL(9,4) NOT NULL DEFAULT 0,
  CONSTRAINT FK_TaxGraduatedRate_Tax FOREIGN KEY (TaxID) REFERENCES Tax (TaxID) ON DELETE CASCADE,
  CONSTRAINT FK_TaxGraduatedRate_FilingStatus FOREIGN KEY (StatusID) REFERENCES FilingStatus (FilingStatusID)
);

CREATE TABLE IF NOT EXISTS EmployeeTax (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  TaxID INT NOT NULL,
  `Initial YTD Total` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Initial Lifetime Total` DECIMAL(19,4) NOT NULL DEFAULT 0,
  CONSTRAINT IX_EmployeeTax_EmployeeTax UNIQUE (EmployeeID, TaxID),
  CONSTRAINT FK_EmployeeTax_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeTax_Tax FOREIGN KEY (TaxID) REFERENCES Tax (TaxID) ON DELETE CASCADE
);

-- Levies (garnishments) withheld from an employee's pay into an account.
CREATE TABLE IF NOT EXISTS EmployeeLevy (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  CreditAccountID INT NOT NULL,
  Amount DECIMAL(19,4) NOT NULL DEFAULT 0,
  Taxable BOOL NOT NULL DEFAULT 0,
  CONSTRAINT FK_EmployeeLevy_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeLevy_LedgerAccount FOREIGN KEY (CreditAccountID) REFERENCES LedgerAccount (AccountID)
);

-- Who pays an invoice: an employee or a contact.
CREATE TABLE IF NOT EXISTS Payer (
  PayerID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NULL,
  ContactID INT NULL,
  CONSTRAINT IX_Payer_Payer UNIQUE (PersonID, ContactID),
  CONSTRAINT FK_Payer_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE
);

-- Report columns of the enrolment report.
INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spEmployeeBenefitListReportColumns', 1, 'Employee', 'Employee', 'Doe, John', 'Employee'),
  ('spEmployeeBenefitListReportColumns', 2, 'Employee Number', 'Employee Number', 'A1245', 'Employee'),
  ('spEmployeeBenefitListReportColumns', 3, 'Benefit', 'Benefit', 'Health', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 4, 'Enrollment', 'Enrollment', 'Enrolled', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 5, 'Provider', 'Provider', 'Blue Cross', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 6, 'Plan', 'Plan', 'PPO', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 7, 'Coverage', 'Coverage', 'Family', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 8, 'Employee Premium', 'Employee Premium', '100.00', 'Premiums'),
  ('spEmployeeBenefitListReportColumns', 9, 'Employer Premium', 'Employer Premium', '300.00', 'Premiums'),
  ('spEmployeeBenefitListReportColumns', 10, 'Group Policy Number', 'Group Policy Number', 'G100', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 11, 'Individual Policy Number', 'Individual Policy Number', 'I200', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 12, 'Eligible', 'Eligible', '1/1/2020', 'Dates'),
  ('spEmployeeBenefitListReportColumns', 13, 'First Enrolled', 'First Enrolled', '2/1/2020', 'Dates'),
  ('spEmployeeBenefitListReportColumns', 14, 'Last Enrolled', 'Last Enrolled', '2/1/2021', 'Dates'),
  ('spEmployeeBenefitListReportColumns', 15, 'Declined', 'Declined', '', 'Dates'),
  ('spEmployeeBenefitListReportColumns', 16, 'Expires', 'Expires', '', 'Dates'),
  ('spEmployeeBenefitListReportColumns', 17, 'Volume', 'Volume', '50000.00', 'Benefit'),
  ('spEmployeeBenefitListReportColumns', 18, 'Note', 'Note', '', 'Benefit');

-- Benefit fields of the filter criteria (InsuranceBenefitFieldEnum), for the benefit @filter_benefit_id.
INSERT IGNORE INTO FilterField (Kind, FieldID, Source) VALUES
  ('B', 1, 'SELECT EmployeeID AS PersonID, Coverage AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 2, 'SELECT EmployeeID AS PersonID, Note AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 3, 'SELECT EmployeeID AS PersonID, Plan AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 4, 'SELECT EmployeeID AS PersonID, Provider AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 93, 'SELECT EmployeeID AS PersonID, Eligible AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 94, 'SELECT EmployeeID AS PersonID, Notified AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 95, 'SELECT EmployeeID AS PersonID, `First Enrolled` AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 96, 'SELECT EmployeeID AS PersonID, `Last Enrolled` AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 97, 'SELECT EmployeeID AS PersonID, Declined AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 98, 'SELECT EmployeeID AS PersonID, Expires AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 99, 'SELECT EmployeeID AS PersonID, fnBenefitEnrollment(Eligible, `First Enrolled`, `Last Enrolled`, Declined, Expires, `Wait List Queue`) AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 10001, 'SELECT EmployeeID AS PersonID, fnBenefitEnrollment(Eligible, `First Enrolled`, `Last Enrolled`, Declined, Expires, `Wait List Queue`) = ''Enrolled'' AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 10003, 'SELECT EmployeeID AS PersonID, `Group Policy Number` AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
  ('B', 10004, 'SELECT EmployeeID AS PersonID, `Individual Policy Number` AS Value FROM EmployeeBenefit WHERE BenefitID = @filter_benefit_id'),
-- The people fields the payroll deduction report excludes by: batch invoice creation, advance pay, COBRA enrolment.
  ('P', 1037, 'SELECT EmployeeID AS PersonID, BatchCreateInvoice AS Value FROM Employee'),
  ('P', 1040, 'SELECT EmployeeID AS PersonID, `Advance Pay` AS Value FROM Employee'),
  ('P', 1041, 'SELECT EmployeeID AS PersonID, fnBenefitEnrollment(`COBRA Eligible`, `COBRA First Enrolled`, `COBRA Last Enrolled`, `COBRA Declined`, `COBRA Expires`, NULL) = ''Enrolled'' AS Value FROM Employee');

DELIMITER $$

-- What an enrolment stands at today.
CREATE OR REPLACE FUNCTION fnBenefitEnrollment(p_eligible DATETIME, p_first DATETIME, p_last DATETIME, p_declined DATETIME,
  p_expires DATETIME, p_wait_list INT) RETURNS VARCHAR(20) DETERMINISTIC
BEGIN
  IF p_declined IS NOT NULL AND (p_last IS NULL OR p_declined >= p_last) THEN RETURN 'Declined'; END IF;
  IF p_expires IS NOT NULL AND p_expires < CURDATE() THEN RETURN 'Expired'; END IF;
  IF p_first IS NOT NULL OR p_last IS NOT NULL THEN RETURN 'Enrolled'; END IF;
  IF p_wait_list IS NOT NULL THEN RETURN 'Wait Listed'; END IF;
  IF p_eligible IS NOT NULL THEN RETURN IF(p_eligible <= CURDATE(), 'Eligible', 'Not Yet Eligible'); END IF;
  RETURN 'Not Eligible';
END$$

CREATE OR REPLACE FUNCTION fnBenefitCanRead(p_employee_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_employee_id, 536870912) & 1) <> 0;
END$$

CREATE OR REPLACE FUNCTION fnBenefitCanWrite(p_employee_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_employee_id, 536870912) & 2) <> 0;
END$$

-- A day number bound: NULL when it is the open end (int.MinValue or int.MaxValue) or not given.
CREATE OR REPLACE FUNCTION fnBenefitDayBound(p_day INT) RETURNS DATETIME DETERMINISTIC
BEGIN
  IF p_day IS NULL OR p_day <= -2147483647 OR p_day >= 2147483647 THEN RETURN NULL; END IF;
  RETURN fnDayToDate(p_day);
END$$

-- Eligibility dates the benefit calculator offers (frmBenefitCalc): the first of a month, or of a
-- quarter, on or after a waiting period from the day seniority begins.
CREATE OR REPLACE FUNCTION fnFirstOfMonthOnOrAfter(p_day DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  RETURN IF(DAY(p_day) = 1, DATE(p_day), DATE_FORMAT(p_day + INTERVAL 1 MONTH, '%Y-%m-01'));
END$$

CREATE OR REPLACE FUNCTION fnGetFirstMonthAfter30Days(p_d DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  RETURN fnFirstOfMonthOnOrAfter(p_d + INTERVAL 30 DAY);
END$$

CREATE OR REPLACE FUNCTION fnGetFirstMonthAfter6Months(p_d DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  RETURN fnFirstOfMonthOnOrAfter(p_d + INTERVAL 6 MONTH);
END$$

CREATE OR REPLACE FUNCTION fnGetFirstQuarterAfter6Months(p_d DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE v_first DATETIME DEFAULT fnFirstOfMonthOnOrAfter(p_d + INTERVAL 6 MONTH);
  RETURN v_first + INTERVAL MOD(3 - MOD(MONTH(v_first) - 1, 3), 3) MONTH;
END$$

-- Benefits

CREATE OR REPLACE PROCEDURE spBenefitInsert(IN p_benefit VARCHAR(50), IN p_employee_credit_account_id INT, IN p_employer_credit_account_id INT,
  IN p_employer_debit_account_id INT, IN p_note VARCHAR(4000), IN p_group_policy_number VARCHAR(50), IN p_taxable BOOL,
  IN p_deduction_code VARCHAR(50), OUT p_benefit_id INT)
BEGIN
  INSERT INTO Benefit (Benefit, EmployeePremiumCreditAccountID, EmployerPremiumCreditAccountID, EmployerPremiumDebitAccountID, Note,
                       `Group Policy Number`, Taxable, `Deduction Code`)
  VALUES (TRIM(COALESCE(p_benefit, '')), p_employee_credit_account_id, p_employer_credit_account_id, p_employer_debit_account_id,
          COALESCE(p_note, ''), COALESCE(p_group_policy_number, ''), COALESCE(p_taxable, 0), COALESCE(p_deduction_code, ''));
  SET p_benefit_id = LAST_INSERT_ID();
  CALL spAuditWrite(24, 4, 'Benefit added', NULL, p_benefit);
END$$

-- Only the columns the caller sends change (the insurance screens send name, note and code).
CREATE OR REPLACE PROCEDURE spBenefitUpdate(IN p_benefit_id INT, IN p_benefit VARCHAR(50), IN p_employee_credit_account_id INT,
  IN p_employer_credit_account_id INT, IN p_employer_debit_account_id INT, IN p_note VARCHAR(4000), IN p_group_policy_number VARCHAR(50),
  IN p_taxable BOOL, IN p_deduction_code VARCHAR(50))
BEGIN
  UPDATE Benefit SET Benefit = TRIM(COALESCE(p_benefit, '')),
         EmployeePremiumCreditAccountID = IF(p_taxable IS NULL, EmployeePremiumCreditAccountID, p_employee_credit_account_id),
         EmployerPremiumCreditAccountID = IF(p_taxable IS NULL, EmployerPremiumCreditAccountID, p_employer_credit_account_id),
         EmployerPremiumDebitAccountID = IF(p_taxable IS NULL, EmployerPremiumDebitAccountID, p_employer_debit_account_id),
         Note = COALESCE(p_note, Note), `Group Policy Number` = COALESCE(p_group_policy_number, `Group Policy Number`),
         Taxable = COALESCE(p_taxable, Taxable), `Deduction Code` = COALESCE(p_deduction_code, `Deduction Code`)
   WHERE BenefitID = p_benefit_id;
  CALL spAuditWrite(24, 2, 'Benefit changed', NULL, p_benefit);
END$$

CREATE OR REPLACE PROCEDURE spBenefitDelete(IN p_benefit_id INT)
BEGIN
  SET @audit_text = (SELECT `Benefit` FROM `Benefit` WHERE `BenefitID` = p_benefit_id);
  DELETE FROM Benefit WHERE BenefitID = p_benefit_id;
  CALL spAuditWrite(24, 8, 'Benefit deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spBenefitList()
BEGIN
  SELECT b.EmployeePremiumCreditAccountID, b.EmployerPremiumCreditAccountID, b.EmployerPremiumDebitAccountID, b.Benefit, b.Note,
         b.`Group Policy Number`, b.Taxable, fnBool(t.BenefitID IS NOT NULL) AS TDRP, b.BenefitID, b.`Deduction Code`
    FROM Benefit b LEFT JOIN BenefitTDRP t ON t.BenefitID = b.BenefitID
   ORDER BY b.Benefit;
END$$

CREATE OR REPLACE PROCEDURE spBenefitSelect(IN p_benefit_id INT)
BEGIN
  SELECT Benefit, BenefitID, Note, `Deduction Code`, `Group Policy Number`, Taxable FROM Benefit WHERE BenefitID = p_benefit_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitGetNameFromBenefitID(IN p_benefit_id INT, OUT p_benefit VARCHAR(50))
BEGIN
  SELECT Benefit INTO p_benefit FROM Benefit WHERE BenefitID = p_benefit_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitGetBenefitFromBenefitID(IN p_benefit_id INT, OUT p_benefit VARCHAR(50))
BEGIN
  SELECT Benefit INTO p_benefit FROM Benefit WHERE BenefitID = p_benefit_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitListUniquePlans()
BEGIN
  SELECT DISTINCT Plan FROM (SELECT Plan FROM EmployeeBenefit UNION SELECT Plan FROM BenefitPremium) p WHERE Plan <> '' ORDER BY Plan;
END$$

CREATE OR REPLACE PROCEDURE spBenefitListUniqueProviders()
BEGIN
  SELECT DISTINCT Provider FROM (SELECT Provider FROM EmployeeBenefit UNION SELECT Provider FROM BenefitPremium) p WHERE Provider <> '' ORDER BY Provider;
END$$

CREATE OR REPLACE PROCEDURE spBenefitListUniqueCoverages(IN p_benefit_id INT)
BEGIN
  SELECT DISTINCT Coverage FROM (
    SELECT Coverage, BenefitID FROM EmployeeBenefit UNION SELECT Coverage, BenefitID FROM BenefitPremium
    UNION SELECT Coverage, BenefitID FROM Coverage) c
   WHERE Coverage <> '' AND (p_benefit_id IS NULL OR BenefitID = p_benefit_id) ORDER BY Coverage;
END$$

CREATE OR REPLACE PROCEDURE spBenefitListUniqueGPN()
BEGIN
  SELECT DISTINCT n FROM (SELECT `Group Policy Number` n FROM EmployeeBenefit UNION SELECT `Group Policy Number` FROM Benefit) g
   WHERE n <> '' ORDER BY n;
END$$

-- Standard and TDRP kinds (the common row is written first by spBenefitInsert/spBenefitUpdate)

CREATE OR REPLACE PROCEDURE spBenefitStandardInsert(IN p_benefit_id INT, IN p_premium_period_id INT, IN p_cobra_health BOOL, IN p_cobra_dental BOOL)
BEGIN
  INSERT INTO BenefitStandard (BenefitID, PremiumPeriodID, `COBRA Health`, `COBRA Dental`)
  VALUES (p_benefit_id, COALESCE(p_premium_period_id, 16), COALESCE(p_cobra_health, 0), COALESCE(p_cobra_dental, 0))
  ON DUPLICATE KEY UPDATE PremiumPeriodID = VALUES(PremiumPeriodID), `COBRA Health` = VALUES(`COBRA Health`), `COBRA Dental` = VALUES(`COBRA Dental`);
END$$

CREATE OR REPLACE PROCEDURE spBenefitStandardUpdate(IN p_benefit_id INT, IN p_premium_period_id INT, IN p_cobra_health BOOL, IN p_cobra_dental BOOL)
BEGIN
  CALL spBenefitStandardInsert(p_benefit_id, p_premium_period_id, p_cobra_health, p_cobra_dental);
END$$

CREATE OR REPLACE PROCEDURE spBenefitStandardSelect(IN p_benefit_id INT)
BEGIN
  SELECT b.EmployeePremiumCreditAccountID, b.EmployerPremiumCreditAccountID, b.EmployerPremiumDebitAccountID, b.Benefit, b.Note,
         b.`Group Policy Number`, b.Taxable, s.PremiumPeriodID, s.`COBRA Health`, s.`COBRA Dental`
    FROM Benefit b JOIN BenefitStandard s ON s.BenefitID = b.BenefitID WHERE b.BenefitID = p_benefit_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPInsert(IN p_benefit_id INT, IN p_max_employee_contribution_percent DECIMAL(9,4))
BEGIN
  DELETE FROM BenefitStandard WHERE BenefitID = p_benefit_id;
  INSERT INTO BenefitTDRP (BenefitID, `Max Employee Contribution Percent`) VALUES (p_benefit_id, COALESCE(p_max_employee_contribution_percent, 0))
  ON DUPLICATE KEY UPDATE `Max Employee Contribution Percent` = VALUES(`Max Employee Contribution Percent`);
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPUpdate(IN p_benefit_id INT, IN p_max_employee_contribution_percent DECIMAL(9,4))
BEGIN
  CALL spBenefitTDRPInsert(p_benefit_id, p_max_employee_contribution_percent);
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPSelect(IN p_benefit_id INT)
BEGIN
  SELECT b.EmployeePremiumCreditAccountID, b.EmployerPremiumCreditAccountID, b.EmployerPremiumDebitAccountID, b.Benefit, b.Note,
         b.`Group Policy Number`, b.Taxable, t.`Max Employee Contribution Percent`
    FROM Benefit b JOIN BenefitTDRP t ON t.BenefitID = b.BenefitID WHERE b.BenefitID = p_benefit_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPMatchingInsert(IN p_benefit_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4), OUT p_matching_id INT)
BEGIN
  INSERT INTO BenefitTDRPMatching (BenefitID, Maximum, Rate) VALUES (p_benefit_id, COALESCE(p_maximum, 0), COALESCE(p_rate, 0));
  SET p_matching_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPMatchingUpdate(IN p_matching_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4))
BEGIN
  UPDATE BenefitTDRPMatching SET Maximum = COALESCE(p_maximum, 0), Rate = COALESCE(p_rate, 0) WHERE MatchingID = p_matching_id;
END$$

CREATE OR REPLACE PROCEDURE spTBenefitTDRPMatchingUpdate(IN p_matching_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4))
BEGIN
  CALL spBenefitTDRPMatchingUpdate(p_matching_id, p_maximum, p_rate);
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPMatchingDelete(IN p_matching_id INT)
BEGIN
  DELETE FROM BenefitTDRPMatching WHERE MatchingID = p_matching_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPMatchingSelect(IN p_matching_id INT)
BEGIN
  SELECT Maximum, Rate, MatchingID, BenefitID FROM BenefitTDRPMatching WHERE MatchingID = p_matching_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitTDRPMatchingList(IN p_benefit_id INT)
BEGIN
  SELECT Maximum, Rate, MatchingID, BenefitID FROM BenefitTDRPMatching WHERE p_benefit_id IS NULL OR BenefitID = p_benefit_id
   ORDER BY BenefitID, Maximum;
END$$

-- Premiums

CREATE OR REPLACE PROCEDURE spBenefitPremiumInsert(IN p_benefit_id INT, IN p_provider VARCHAR(50), IN p_plan VARCHAR(50), IN p_coverage VARCHAR(50),
  IN p_home_zip VARCHAR(50), IN p_employee_premium DECIMAL(19,4), IN p_employer_premium DECIMAL(19,4), OUT p_premium_id INT)
BEGIN
  INSERT INTO BenefitPremium (BenefitID, Provider, Plan, Coverage, `Home ZIP`, `Employee Premium`, `Employer Premium`)
  VALUES (p_benefit_id, COALESCE(p_provider, ''), COALESCE(p_plan, ''), COALESCE(p_coverage, ''), COALESCE(p_home_zip, ''),
          COALESCE(p_employee_premium, 0), COALESCE(p_employer_premium, 0));
  SET p_premium_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spBenefitPremiumUpdate(IN p_premium_id INT, IN p_provider VARCHAR(50), IN p_plan VARCHAR(50), IN p_coverage VARCHAR(50),
  IN p_home_zip VARCHAR(50), IN p_employee_premium DECIMAL(19,4), IN p_employer_premium DECIMAL(19,4))
BEGIN
  UPDATE BenefitPremium SET Provider = COALESCE(p_provider, ''), Plan = COALESCE(p_plan, ''), Coverage = COALESCE(p_coverage, ''),
         `Home ZIP` = COALESCE(p_home_zip, ''), `Employee Premium` = COALESCE(p_employee_premium, 0), `Employer Premium` = COALESCE(p_employer_premium, 0)
   WHERE PremiumID = p_premium_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitPremiumDelete(IN p_premium_id INT)
BEGIN
  DELETE FROM BenefitPremium WHERE PremiumID = p_premium_id;
END$$

CREATE OR REPLACE PROCEDURE spBenefitPremiumList(IN p_benefit_id INT)
BEGIN
  SELECT Provider, Plan, Coverage, `Home ZIP`, `Employee Premium`, `Employer Premium`, PremiumID FROM BenefitPremium
   WHERE BenefitID = p_benefit_id ORDER BY Provider, Plan, Coverage, `Home ZIP`;
END$$

-- The premiums of a benefit's plans; an empty provider, plan or coverage matches all.
CREATE OR REPLACE PROCEDURE spBenefitListPremiums(IN p_benefit_id INT, IN p_plan VARCHAR(50), IN p_provider VARCHAR(50), IN p_coverage VARCHAR(50))
BEGIN
  SELECT Provider, Plan, Coverage, `Home ZIP`, `Employee Premium`, `Employer Premium`, PremiumID, BenefitID FROM BenefitPremium
   WHERE (p_benefit_id IS NULL OR BenefitID = p_benefit_id) AND (COALESCE(p_plan, '') = '' OR Plan = p_plan)
     AND (COALESCE(p_provider, '') = '' OR Provider = p_provider) AND (COALESCE(p_coverage, '') = '' OR Coverage = p_coverage)
   ORDER BY Provider, Plan, Coverage, `Home ZIP`;
END$$

-- Sets the new premiums on every enrolment in the benefit with the same provider, plan and coverage
-- (and home ZIP when one is given); @affected counts them.
CREATE OR REPLACE PROCEDURE spBenefitPremiumPush(IN p_benefit_id INT, IN p_provider VARCHAR(50), IN p_plan VARCHAR(50), IN p_coverage VARCHAR(50),
  IN p_home_zip VARCHAR(50), IN p_employee_premium DECIMAL(19,4), IN p_employer_premium DECIMAL(19,4), OUT p_affected INT)
BEGIN
  UPDATE EmployeeBenefit eb JOIN Person p ON p.PersonID = eb.EmployeeID
     SET eb.`Employee Premium` = COALESCE(p_employee_premium, 0), eb.`Employer Premium` = COALESCE(p_employer_premium, 0)
   WHERE eb.BenefitID = p_benefit_id AND eb.Provider = COALESCE(p_provider, '') AND eb.Plan = COALESCE(p_plan, '')
     AND eb.Coverage = COALESCE(p_coverage, '') AND (COALESCE(p_home_zip, '') = '' OR p.`Home ZIP` = p_home_zip);
  SET p_affected = ROW_COUNT();
END$$

-- Coverages

CREATE OR REPLACE PROCEDURE spCoverageInsert(IN p_benefit_id INT, IN p_coverage VARCHAR(4000), IN p_employee_premium DECIMAL(19,4),
  IN p_employer_premium DECIMAL(19,4), OUT p_coverage_id INT)
BEGIN
  INSERT INTO Coverage (BenefitID, Coverage, `Employee Premium`, `Employer Premium`)
  VALUES (p_benefit_id, COALESCE(p_coverage, ''), COALESCE(p_employee_premium, 0), COALESCE(p_employer_premium, 0));
  SET p_coverage_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spCoverageUpdate(IN p_coverage_id INT, IN p_coverage VARCHAR(4000), IN p_employee_premium DECIMAL(19,4), IN p_employer_premium DECIMAL(19,4))
BEGIN
  UPDATE Coverage SET Coverage = COALESCE(p_coverage, ''), `Employee Premium` = COALESCE(p_employee_premium, 0),
         `Employer Premium` = COALESCE(p_employer_premium, 0)
   WHERE CoverageID = p_coverage_id;
END$$

CREATE OR REPLACE PROCEDURE spCoverageDelete(IN p_coverage_id INT)
BEGIN
  DELETE FROM Coverage WHERE CoverageID = p_coverage_id;
END$$

CREATE OR REPLACE PROCEDURE spCoverageList(IN p_benefit_id INT)
BEGIN
  SELECT c.Coverage, c.`Employee Premium`, c.`Employer Premium`, c.CoverageID, c.BenefitID, b.Benefit
    FROM Coverage c JOIN Benefit b ON b.BenefitID = c.BenefitID
   WHERE p_benefit_id IS NULL OR c.BenefitID = p_benefit_id ORDER BY b.Benefit, c.Coverage;
END$$

CREATE OR REPLACE PROCEDURE spCoverageListAsItems(IN p_benefit_id INT)
BEGIN
  SELECT Coverage, CoverageID FROM Coverage WHERE BenefitID = p_benefit_id ORDER BY Coverage;
END$$

-- Employee enrolment

-- The enrolments of a set of rows (tmpEmployeeBenefit holds their ids), with the employee.
CREATE OR REPLACE PROCEDURE spEmployeeBenefitSelectRows(IN p_all BOOL)
BEGIN
  SELECT eb.EmployeeBenefitID, eb.BenefitID, eb.EmployeeID, p.`List As` AS Employee,
         fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Employee Full Name`, b.Benefit,
         fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.`Wait List Queue`) AS Enrollment,
         fnBenefitCanWrite(eb.EmployeeID) AS `Write Permission`, p.`Home ZIP` AS ZIP, x.DOB,
         eb.`Group Policy Number`, eb.`Individual Policy Number`, eb.Provider, eb.Plan, eb.Coverage, eb.CoverageID,
         eb.`Employee Premium`, eb.`Employer Premium`, eb.`Employee Contribution`, eb.Eligible, eb.Notified, eb.`First Enrolled`,
         eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.Note, eb.`Wait List Queue`, eb.`Wait List Date`, eb.Volume,
         COALESCE(x.SSN, '') AS SSN, fnInt(COALESCE(x.Dependents, 0)) AS Dependents, p.`Home Address`, p.`Home Address (cont.)`, p.`Home City`,
         p.`Home State`, p.`Home ZIP`
    FROM tmpEmployeeBenefit t JOIN EmployeeBenefit eb ON eb.EmployeeBenefitID = t.ID
    JOIN Benefit b ON b.BenefitID = eb.BenefitID JOIN Person p ON p.PersonID = eb.EmployeeID
    LEFT JOIN PersonX x ON x.PersonID = eb.EmployeeID
   WHERE p_all OR fnBenefitCanRead(eb.EmployeeID)
   ORDER BY p.`List As`, b.Benefit;
  DROP TEMPORARY TABLE tmpEmployeeBenefit;
END$$

-- Sets an employee's enrolment in a benefit (adding it the first time).
CREATE OR REPLACE PROCEDURE spEmployeeBenefitUpdate(IN p_employee_id INT, IN p_benefit_id INT, IN p_individual_policy_number VARCHAR(50),
  IN p_coverage_id INT, IN p_employee_premium DECIMAL(19,4), IN p_employer_premium DECIMAL(19,4), IN p_eligible_day_past_1900 INT,
  IN p_expires_day_past_1900 INT, IN p_notified_day_past_1900 INT, IN p_first_enrolled_day_past_1900 INT, IN p_last_enrolled_day_past_1900 INT,
  IN p_declined_day_past_1900 INT, IN p_provider VARCHAR(50), IN p_plan VARCHAR(50), IN p_coverage VARCHAR(50), IN p_group_policy_number VARCHAR(50),
  IN p_note VARCHAR(4000), IN p_wl_queue INT, IN p_wl_day INT, IN p_volume DECIMAL(19,4))
BEGIN
  INSERT INTO EmployeeBenefit (EmployeeID, BenefitID, `Individual Policy Number`, CoverageID, `Employee Premium`, `Employer Premium`, Eligible,
         Expires, Notified, `First Enrolled`, `Last Enrolled`, Declined, Provider, Plan, Coverage, `Group Policy Number`, Note,
         `Wait List Queue`, `Wait List Date`, Volume)
  VALUES (p_employee_id, p_benefit_id, COALESCE(p_individual_policy_number, ''), p_coverage_id, COALESCE(p_employee_premium, 0),
          COALESCE(p_employer_premium, 0), fnDayToDate(p_eligible_day_past_1900), fnDayToDate(p_expires_day_past_1900),
          fnDayToDate(p_notified_day_past_1900), fnDayToDate(p_first_enrolled_day_past_1900), fnDayToDate(p_last_enrolled_day_past_1900),
          fnDayToDate(p_declined_day_past_1900), COALESCE(p_provider, ''), COALESCE(p_plan, ''), COALESCE(p_coverage, ''),
          COALESCE(p_group_policy_number, ''), COALESCE(p_note, ''), p_wl_queue, fnDayToDate(p_wl_day), p_volume)
  ON DUPLICATE KEY UPDATE `Individual Policy Number` = VALUES(`Individual Policy Number`), CoverageID = VALUES(CoverageID),
         `Employee Premium` = VALUES(`Employee Premium`), `Employer Premium` = VALUES(`Employer Premium`), Eligible = VALUES(Eligible),
         Expires = VALUES(Expires), Notified = VALUES(Notified), `First Enrolled` = VALUES(`First Enrolled`),
         `Last Enrolled` = VALUES(`Last Enrolled`), Declined = VALUES(Declined), Provider = VALUES(Provider), Plan = VALUES(Plan),
         Coverage = VALUES(Coverage), `Group Policy Number` = VALUES(`Group Policy Number`), Note = VALUES(Note),
         `Wait List Queue` = VALUES(`Wait List Queue`), `Wait List Date` = VALUES(`Wait List Date`), Volume = VALUES(Volume);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBenefitSelect(IN p_employee_id INT, IN p_benefit_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpEmployeeBenefit (ID INT PRIMARY KEY);
  INSERT INTO tmpEmployeeBenefit SELECT EmployeeBenefitID FROM EmployeeBenefit WHERE EmployeeID = p_employee_id AND BenefitID = p_benefit_id;
  CALL spEmployeeBenefitSelectRows(1);
END$$

-- The enrolments of an employee, or of everyone, that match the criteria (dates of birth as day numbers).
CREATE OR REPLACE PROCEDURE spEmployeeBenefitList(IN p_employee_id INT, IN p_benefit_id INT, IN p_plan VARCHAR(50), IN p_provider VARCHAR(50),
  IN p_coverage VARCHAR(50), IN p_zip VARCHAR(50), IN p_exclude_inactive BOOL, IN p_dob_min INT, IN p_dob_max INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpEmployeeBenefit (ID INT PRIMARY KEY);
  INSERT INTO tmpEmployeeBenefit
  SELECT eb.EmployeeBenefitID FROM EmployeeBenefit eb JOIN Employee e ON e.EmployeeID = eb.EmployeeID JOIN Person p ON p.PersonID = e.EmployeeID
    LEFT JOIN PersonX x ON x.PersonID = e.EmployeeID
   WHERE (p_employee_id IS NULL OR eb.EmployeeID = p_employee_id) AND (p_benefit_id IS NULL OR eb.BenefitID = p_benefit_id)
     AND (COALESCE(p_plan, '') = '' OR eb.Plan = p_plan) AND (COALESCE(p_provider, '') = '' OR eb.Provider = p_provider)
     AND (COALESCE(p_coverage, '') = '' OR eb.Coverage = p_coverage) AND (COALESCE(p_zip, '') = '' OR p.`Home ZIP` LIKE CONCAT(p_zip, '%'))
     AND (NOT COALESCE(p_exclude_inactive, 0) OR fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.`Wait List Queue`) = 'Enrolled')
     AND (fnBenefitDayBound(p_dob_min) IS NULL OR x.DOB >= fnBenefitDayBound(p_dob_min))
     AND (fnBenefitDayBound(p_dob_max) IS NULL OR x.DOB <= fnBenefitDayBound(p_dob_max));
  CALL spEmployeeBenefitSelectRows(0);
END$$

-- Puts into batch @eb_batch_id the enrolments that match every criterion given; @count is how many.
-- Open date ranges and NULL tri-states leave a criterion out; the two "all" flags add every
-- enrolment of the employees on advance pay or with COBRA tracked.
CREATE OR REPLACE PROCEDURE spEmployeeBeneftFilter(IN p_eligible_start INT, IN p_eligible_stop INT, IN p_eligible_null BOOL,
  IN p_enrolled_start INT, IN p_enrolled_stop INT, IN p_enrolled_null BOOL, IN p_dob_start INT, IN p_dob_stop INT, IN p_exclude_inactive BOOL,
  IN p_wait_listed BOOL, IN p_employee_id INT, IN p_benefit_batch_id INT, IN p_benefit_id INT, IN p_zip VARCHAR(50), IN p_plan VARCHAR(50),
  IN p_provider VARCHAR(50), IN p_coverage VARCHAR(50), IN p_enrollment_id INT, IN p_eb_batch_id INT, IN p_terminated_start INT,
  IN p_terminated_stop INT, IN p_terminated_null BOOL, IN p_all_advance_pay BOOL, IN p_all_cobra BOOL, IN p_employee_batch_id INT, OUT p_count INT)
BEGIN
  DECLARE v_es DATETIME DEFAULT fnBenefitDayBound(p_eligible_start);
  DECLARE v_ee DATETIME DEFAULT fnBenefitDayBound(p_eligible_stop);
  DECLARE v_ns DATETIME DEFAULT fnBenefitDayBound(p_enrolled_start);
  DECLARE v_ne DATETIME DEFAULT fnBenefitDayBound(p_enrolled_stop);
  DECLARE v_ds DATETIME DEFAULT fnBenefitDayBound(p_dob_start);
  DECLARE v_de DATETIME DEFAULT fnBenefitDayBound(p_dob_stop);
  DECLARE v_ts DATETIME DEFAULT fnBenefitDayBound(p_terminated_start);
  DECLARE v_te DATETIME DEFAULT fnBenefitDayBound(p_terminated_stop);
  -- Every employee has an enrolment row for every insurance benefit, so each plan is listed for each employee.
  INSERT IGNORE INTO EmployeeBenefit (EmployeeID, BenefitID)
  SELECT e.EmployeeID, b.BenefitID FROM Employee e JOIN Benefit b
   WHERE b.BenefitID NOT IN (SELECT BenefitID FROM BenefitTDRP) AND (p_employee_id IS NULL OR e.EmployeeID = p_employee_id);
  INSERT IGNORE INTO TempX (BatchID, X)
  SELECT p_eb_batch_id, eb.EmployeeBenefitID
    FROM EmployeeBenefit eb JOIN Employee e ON e.EmployeeID = eb.EmployeeID JOIN Person p ON p.PersonID = e.EmployeeID
    LEFT JOIN PersonX x ON x.PersonID = e.EmployeeID
   WHERE ((COALESCE(p_all_advance_pay, 0) AND e.`Advance Pay`) OR (COALESCE(p_all_cobra, 0) AND e.`Track COBRA`)
      OR ((v_es IS NULL OR eb.Eligible >= v_es) AND (v_ee IS NULL OR eb.Eligible <= v_ee)
      AND (p_eligible_null IS NULL OR (eb.Eligible IS NULL) = p_eligible_null)
      AND (v_ns IS NULL OR eb.`First Enrolled` >= v_ns) AND (v_ne IS NULL OR eb.`First Enrolled` <= v_ne)
      AND (p_enrolled_null IS NULL OR (eb.`First Enrolled` IS NULL) = p_enrolled_null)
      AND (v_ds IS NULL OR x.DOB >= v_ds) AND (v_de IS NULL OR x.DOB <= v_de)
      AND (v_ts IS NULL OR e.`Terminated` >= v_ts) AND (v_te IS NULL OR e.`Terminated` <= v_te)
      AND (p_terminated_null IS NULL OR (e.`Terminated` IS NULL) = p_terminated_null)
      AND (p_wait_listed IS NULL OR (eb.`Wait List Queue` IS NOT NULL) = p_wait_listed)
      AND (p_benefit_id IS NULL OR eb.BenefitID = p_benefit_id)
      AND (p_benefit_batch_id IS NULL OR eb.BenefitID IN (SELECT X FROM TempX WHERE BatchID = p_benefit_batch_id))
      AND (COALESCE(p_zip, '') = '' OR p.`Home ZIP` LIKE CONCAT(p_zip, '%'))
      AND (COALESCE(p_plan, '') = '' OR eb.Plan = p_plan) AND (COALESCE(p_provider, '') = '' OR eb.Provider = p_provider)
      AND (COALESCE(p_coverage, '') = '' OR eb.Coverage = p_coverage)))
     AND (NOT COALESCE(p_exclude_inactive, 0) OR fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.`Wait List Queue`) = 'Enrolled')
     AND (p_employee_id IS NULL OR eb.EmployeeID = p_employee_id)
     AND (p_employee_batch_id IS NULL OR eb.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_employee_batch_id));
  SET p_count = fnInt((SELECT COUNT(*) FROM TempX WHERE BatchID = p_eb_batch_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBenefitList2(IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX t JOIN EmployeeBenefit eb ON eb.EmployeeBenefitID = t.X
                                  WHERE t.BatchID = p_batch_id AND NOT fnBenefitCanRead(eb.EmployeeID));
  CREATE OR REPLACE TEMPORARY TABLE tmpEmployeeBenefit (ID INT PRIMARY KEY);
  INSERT INTO tmpEmployeeBenefit SELECT X FROM TempX WHERE BatchID = p_batch_id;
  CALL spEmployeeBenefitSelectRows(0);
END$$

-- The enrolment report: the batch's enrolments with the employee's record.
CREATE OR REPLACE PROCEDURE spEmployeeBenefitList3(IN p_batch_id INT)
BEGIN
  SELECT p.`List As` AS Employee, e.`Employee Number`, b.Benefit,
         fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.`Wait List Queue`) AS Enrollment,
         eb.Provider, eb.Plan, eb.Coverage, eb.`Employee Premium`, eb.`Employer Premium`, eb.`Group Policy Number`, eb.`Individual Policy Number`,
         eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, eb.Volume, eb.Note,
         e.Active, e.`Terminated`, e.`Advance Pay`, e.`Track COBRA`, p.`Home ZIP` AS ZIP, x.DOB, eb.EmployeeID, eb.BenefitID, eb.EmployeeBenefitID
    FROM TempX t JOIN EmployeeBenefit eb ON eb.EmployeeBenefitID = t.X JOIN Employee e ON e.EmployeeID = eb.EmployeeID
    JOIN Person p ON p.PersonID = eb.EmployeeID JOIN Benefit b ON b.BenefitID = eb.BenefitID LEFT JOIN PersonX x ON x.PersonID = eb.EmployeeID
   WHERE t.BatchID = p_batch_id AND fnBenefitCanRead(eb.EmployeeID)
   ORDER BY p.`List As`, b.Benefit;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBenefitListReportColumns()
BEGIN
  CALL spReportColumnList('spEmployeeBenefitListReportColumns');
END$$

-- Standard benefit enrolment of every employee (active ones, inactive ones or both) in a benefit.
CREATE OR REPLACE PROCEDURE spEmployeeBenefitStandardList(IN p_benefit_id INT, IN p_active BOOL)
BEGIN
  SELECT e.EmployeeID, p.`List As` AS Employee, eb.EmployeeBenefitID, b.Benefit, fnBenefitCanWrite(e.EmployeeID) AS `Write Permission`,
         COALESCE(eb.`Individual Policy Number`, '') AS `Individual Policy Number`, eb.CoverageID, b.BenefitID,
         COALESCE(eb.`Group Policy Number`, b.`Group Policy Number`) AS `Group Policy Number`, COALESCE(eb.Provider, '') AS Provider,
         COALESCE(eb.Plan, '') AS Plan, COALESCE(eb.Coverage, '') AS Coverage, COALESCE(eb.`Employee Premium`, 0) AS `Employee Premium`,
         COALESCE(eb.`Employer Premium`, 0) AS `Employer Premium`, eb.Eligible, eb.Notified, eb.`First Enrolled`, eb.`Last Enrolled`,
         eb.Declined, eb.Expires, COALESCE(eb.Note, '') AS Note, eb.`Wait List Queue`, eb.`Wait List Date`, eb.Volume
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID JOIN Benefit b ON b.BenefitID = p_benefit_id
    LEFT JOIN EmployeeBenefit eb ON eb.EmployeeID = e.EmployeeID AND eb.BenefitID = b.BenefitID
   WHERE (p_active IS NULL OR e.Active = p_active) AND fnBenefitCanRead(e.EmployeeID)
   ORDER BY p.`List As`;
END$$

-- TDRP benefits kept as benefits: the employee's contribution.
CREATE OR REPLACE PROCEDURE spEmployeeBenefitTDRPUpdate(IN p_employee_id INT, IN p_benefit_id INT, IN p_employee_contribution DECIMAL(9,4),
  IN p_eligible_day_past_1900 INT, IN p_expires_day_past_1900 INT, IN p_notified_day_past_1900 INT, IN p_first_enrolled_day_past_1900 INT,
  IN p_last_enrolled_day_past_1900 INT, IN p_declined_day_past_1900 INT, IN p_note VARCHAR(4000))
BEGIN
  INSERT INTO EmployeeBenefit (EmployeeID, BenefitID, `Employee Contribution`, Eligible, Expires, Notified, `First Enrolled`, `Last Enrolled`, Declined, Note)
  VALUES (p_employee_id, p_benefit_id, COALESCE(p_employee_contribution, 0), fnDayToDate(p_eligible_day_past_1900), fnDayToDate(p_expires_day_past_1900),
          fnDayToDate(p_notified_day_past_1900), fnDayToDate(p_first_enrolled_day_past_1900), fnDayToDate(p_last_enrolled_day_past_1900),
          fnDayToDate(p_declined_day_past_1900), COALESCE(p_note, ''))
  ON DUPLICATE KEY UPDATE `Employee Contribution` = VALUES(`Employee Contribution`), Eligible = VALUES(Eligible), Expires = VALUES(Expires),
         Notified = VALUES(Notified), `First Enrolled` = VALUES(`First Enrolled`), `Last Enrolled` = VALUES(`Last Enrolled`),
         Declined = VALUES(Declined), Note = VALUES(Note);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBenefitTDRPList(IN p_employee_id INT)
BEGIN
  SELECT eb.EmployeeID, p.`List As` AS Employee, eb.EmployeeBenefitID, b.Benefit, fnBenefitCanWrite(eb.EmployeeID) AS `Write Permission`,
         eb.`Employee Contribution`, eb.BenefitID, eb.`Group Policy Number`, eb.`Individual Policy Number`, eb.Provider, eb.Plan, eb.Coverage,
         eb.`Employee Premium`, eb.`Employer Premium`, eb.Eligible, eb.Notified, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined,
         eb.Expires, eb.Note, eb.`Wait List Queue`, eb.`Wait List Date`, eb.Volume
    FROM EmployeeBenefit eb JOIN BenefitTDRP t ON t.BenefitID = eb.BenefitID JOIN Benefit b ON b.BenefitID = eb.BenefitID
    JOIN Person p ON p.PersonID = eb.EmployeeID
   WHERE eb.EmployeeID = p_employee_id AND fnBenefitCanRead(eb.EmployeeID) ORDER BY b.Benefit;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBenefitTDRPList2(IN p_benefit_id INT, IN p_active BOOL)
BEGIN
  SELECT p.`List As` AS Employee, b.Benefit, COALESCE(eb.`Employee Contribution`, 0) AS `Employee Contribution`,
         fnBenefitEnrollment(eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, NULL) AS Enrollment,
         eb.Eligible, eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, COALESCE(eb.Note, '') AS Note,
         e.EmployeeID, eb.EmployeeBenefitID, b.BenefitID
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID JOIN Benefit b ON b.BenefitID = p_benefit_id
    LEFT JOIN EmployeeBenefit eb ON eb.EmployeeID = e.EmployeeID AND eb.BenefitID = b.BenefitID
   WHERE (p_active IS NULL OR e.Active = p_active) AND fnBenefitCanRead(e.EmployeeID)
   ORDER BY p.`List As`;
END$$

-- COBRA

CREATE OR REPLACE PROCEDURE spCOBRAQEInsert(IN p_event VARCHAR(50), IN p_months_coverage INT, IN p_termination BOOL, OUT p_event_id INT)
BEGIN
  INSERT INTO COBRAQE (Event, `Months Coverage`, Termination) VALUES (COALESCE(p_event, ''), COALESCE(p_months_coverage, 18), COALESCE(p_termination, 0));
  SET p_event_id = LAST_INSERT_ID();
  CALL spAuditWrite(47, 4, 'COBRA qualifying event added', NULL, p_event);
END$$

CREATE OR REPLACE PROCEDURE spCOBRAQEUpdate(IN p_event_id INT, IN p_event VARCHAR(50), IN p_months_coverage INT, IN p_termination BOOL)
BEGIN
  UPDATE COBRAQE SET Event = COALESCE(p_event, ''), `Months Coverage` = COALESCE(p_months_coverage, 18), Termination = COALESCE(p_termination, 0)
   WHERE EventID = p_event_id;
  CALL spAuditWrite(47, 2, 'COBRA qualifying event changed', NULL, p_event);
END$$

CREATE OR REPLACE PROCEDURE spCOBRAQEDelete(IN p_event_id INT)
BEGIN
  SET @audit_text = (SELECT `Event` FROM `COBRAQE` WHERE `EventID` = p_event_id);
  DELETE FROM COBRAQE WHERE EventID = p_event_id;
  CALL spAuditWrite(47, 8, 'COBRA qualifying event deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spCOBRAQEX(IN p_event_id INT)
BEGIN
  SELECT Event, EventID, `Months Coverage`, Termination FROM COBRAQE WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spCOBRAQEList()
BEGIN
  SELECT Event, EventID, `Months Coverage`, Termination FROM COBRAQE ORDER BY Event;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCOBRASelect(IN p_employee_id INT)
BEGIN
  SELECT e.EmployeeID, p.`List As` AS Employee, e.`Track COBRA`, e.`First Payment Due`, e.`Next Payment Due`, e.`COBRA Eligible`,
         e.`COBRA Notified`, e.`COBRA First Enrolled`, e.`COBRA Last Enrolled`, e.`COBRA Declined`, e.`COBRA Expires`,
         e.COBRAFirstQualifyingEventID, e.`COBRA First Qualifying Event Date`, e.COBRALastQualifyingEventID, e.`COBRA Last Qualifying Event Date`,
         fnBenefitEnrollment(e.`COBRA Eligible`, e.`COBRA First Enrolled`, e.`COBRA Last Enrolled`, e.`COBRA Declined`, e.`COBRA Expires`, NULL) AS Enrollment,
         COALESCE(e.`COBRA Note`, '') AS Note
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID WHERE e.EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCOBRAUpdate(IN p_employee_id INT, IN p_track BOOL, IN p_first_payment_due_day_past_1900 INT,
  IN p_next_payment_due_day_past_1900 INT, IN p_eligible_day_past_1900 INT, IN p_expires_day_past_1900 INT, IN p_notified_day_past_1900 INT,
  IN p_first_enrolled_day_past_1900 INT, IN p_last_enrolled_day_past_1900 INT, IN p_declined_day_past_1900 INT, IN p_first_qe_id INT,
  IN p_first_qe_day INT, IN p_last_qe_id INT, IN p_last_qe_day INT, IN p_note TEXT)
BEGIN
  UPDATE Employee SET `Track COBRA` = COALESCE(p_track, 0), `First Payment Due` = fnDayToDate(p_first_payment_due_day_past_1900),
         `Next Payment Due` = fnDayToDate(p_next_payment_due_day_past_1900), `COBRA Eligible` = fnDayToDate(p_eligible_day_past_1900),
         `COBRA Expires` = fnDayToDate(p_expires_day_past_1900), `COBRA Notified` = fnDayToDate(p_notified_day_past_1900),
         `COBRA First Enrolled` = fnDayToDate(p_first_enrolled_day_past_1900), `COBRA Last Enrolled` = fnDayToDate(p_last_enrolled_day_past_1900),
         `COBRA Declined` = fnDayToDate(p_declined_day_past_1900), COBRAFirstQualifyingEventID = p_first_qe_id,
         `COBRA First Qualifying Event Date` = fnDayToDate(p_first_qe_day), COBRALastQualifyingEventID = p_last_qe_id,
         `COBRA Last Qualifying Event Date` = fnDayToDate(p_last_qe_day), `COBRA Note` = COALESCE(p_note, `COBRA Note`)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCOBRAListHealthCoverage()
BEGIN
  SELECT CONCAT(b.Benefit, ': ', c.Coverage) AS Coverage, c.CoverageID
    FROM Coverage c JOIN BenefitStandard s ON s.BenefitID = c.BenefitID AND s.`COBRA Health` JOIN Benefit b ON b.BenefitID = c.BenefitID
   ORDER BY b.Benefit, c.Coverage;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCOBRAListDentalCoverage()
BEGIN
  SELECT CONCAT(b.Benefit, ': ', c.Coverage) AS Coverage, c.CoverageID
    FROM Coverage c JOIN BenefitStandard s ON s.BenefitID = c.BenefitID AND s.`COBRA Dental` JOIN Benefit b ON b.BenefitID = c.BenefitID
   ORDER BY b.Benefit, c.Coverage;
END$$

-- Employees whose COBRA is tracked, with their COBRA premiums (their COBRA health and dental benefits).
CREATE OR REPLACE PROCEDURE spCOBRAListTracked()
BEGIN
  SELECT p.`List As` AS Employee, e.EmployeeID, e.`First Payment Due`, e.`Next Payment Due`, e.`COBRA Eligible`, e.`COBRA Notified`,
         e.`COBRA First Enrolled`, e.`COBRA Last Enrolled`, e.`COBRA Declined`, e.`COBRA Expires`,
         fnBenefitEnrollment(e.`COBRA Eligible`, e.`COBRA First Enrolled`, e.`COBRA Last Enrolled`, e.`COBRA Declined`, e.`COBRA Expires`, NULL) AS Enrollment,
         COALESCE((SELECT q.Event FROM COBRAQE q WHERE q.EventID = COALESCE(e.COBRALastQualifyingEventID, e.COBRAFirstQualifyingEventID)), '')
           AS `Qualifying Event`,
         CAST(COALESCE((SELECT SUM(eb.`Employee Premium` + eb.`Employer Premium`) FROM EmployeeBenefit eb JOIN BenefitStandard s ON s.BenefitID = eb.BenefitID
                         WHERE eb.EmployeeID = e.EmployeeID AND (s.`COBRA Health` OR s.`COBRA Dental`)), 0) AS DECIMAL(19,4)) AS Premium,
         COALESCE(p.`Home Phone`, '') AS `Home Phone`
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID
   WHERE e.`Track COBRA` AND fnBenefitCanRead(e.EmployeeID)
   ORDER BY e.`Next Payment Due`, p.`List As`;
END$$

-- TDRP plans

CREATE OR REPLACE PROCEDURE spTDRPInsert(IN p_max_employee_contribution_percent DECIMAL(9,4), IN p_tdrp VARCHAR(50), IN p_note VARCHAR(4000),
  IN p_account_number VARCHAR(50), IN p_deduction_code VARCHAR(50), IN p_deduction_code_loan_repay VARCHAR(50), IN p_deduction_code_catch_up VARCHAR(50),
  OUT p_tdrp_id INT)
BEGIN
  INSERT INTO TDRP (`Max Employee Contribution Percent`, TDRP, Note, `Account Number`, `Deduction Code`, `Deduction Code Loan Repay`, `Deduction Code Catch Up`)
  VALUES (COALESCE(p_max_employee_contribution_percent, 0), TRIM(COALESCE(p_tdrp, '')), COALESCE(p_note, ''), COALESCE(p_account_number, ''),
          COALESCE(p_deduction_code, ''), COALESCE(p_deduction_code_loan_repay, ''), COALESCE(p_deduction_code_catch_up, ''));
  SET p_tdrp_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTDRPUpdate(IN p_tdrp_id INT, IN p_max_employee_contribution_percent DECIMAL(9,4), IN p_tdrp VARCHAR(50), IN p_note VARCHAR(4000),
  IN p_account_number VARCHAR(50), IN p_deduction_code VARCHAR(50), IN p_deduction_code_loan_repay VARCHAR(50), IN p_deduction_code_catch_up VARCHAR(50))
BEGIN
  UPDATE TDRP SET `Max Employee Contribution Percent` = COALESCE(p_max_employee_contribution_percent, 0), TDRP = TRIM(COALESCE(p_tdrp, '')),
         Note = COALESCE(p_note, ''), `Account Number` = COALESCE(p_account_number, ''), `Deduction Code` = COALESCE(p_deduction_code, `Deduction Code`),
         `Deduction Code Loan Repay` = COALESCE(p_deduction_code_loan_repay, `Deduction Code Loan Repay`),
         `Deduction Code Catch Up` = COALESCE(p_deduction_code_catch_up, `Deduction Code Catch Up`)
   WHERE TDRPID = p_tdrp_id;
END$$

CREATE OR REPLACE PROCEDURE spTDRPDelete(IN p_tdrp_id INT)
BEGIN
  DELETE FROM TDRP WHERE TDRPID = p_tdrp_id;
END$$

CREATE OR REPLACE PROCEDURE spTDRPCount(OUT p_count INT)
BEGIN
  SET p_count = fnInt((SELECT COUNT(*) FROM TDRP));
END$$

CREATE OR REPLACE PROCEDURE spTDRPGetName(IN p_tdrp_id INT, OUT p_tdrp VARCHAR(50))
BEGIN
  SELECT TDRP INTO p_tdrp FROM TDRP WHERE TDRPID = p_tdrp_id;
END$$

CREATE OR REPLACE PROCEDURE spTDRPList()
BEGIN
  SELECT `Max Employee Contribution Percent`, TDRP, Note, `Account Number`, `Deduction Code`, `Deduction Code Catch Up`,
         `Deduction Code Loan Repay`, TDRPID
    FROM TDRP ORDER BY TDRP;
END$$

CREATE OR REPLACE PROCEDURE spTDRPListAsitems()
BEGIN
  SELECT TDRP, TDRPID FROM TDRP ORDER BY TDRP;
END$$

CREATE OR REPLACE PROCEDURE spTDRPSelect(IN p_tdrp_id INT)
BEGIN
  SELECT `Max Employee Contribution Percent`, TDRP, Note, `Account Number`, `Deduction Code`, `Deduction Code Catch Up`,
         `Deduction Code Loan Repay`, TDRPID
    FROM TDRP WHERE TDRPID = p_tdrp_id;
END$$

-- The employer's match on a contribution: each tier adds Rate percent of the part of the
-- contribution between the tier below's maximum and its own.
CREATE OR REPLACE PROCEDURE spTDRPGetEmployerContribution(IN p_tdrp_id INT, IN p_employee_contribution DECIMAL(9,4), OUT p_employer_contribution DECIMAL(9,4))
BEGIN
  SELECT CAST(COALESCE(SUM(GREATEST(LEAST(p_employee_contribution, m.Maximum) - m.Floor, 0) * m.Rate / 100), 0) AS DECIMAL(9,4))
    INTO p_employer_contribution
    FROM (SELECT Maximum, Rate, COALESCE(LAG(Maximum) OVER (ORDER BY Maximum, MatchingID), 0) AS Floor FROM TDRPMatching WHERE TDRPID = p_tdrp_id) m;
END$$

CREATE OR REPLACE PROCEDURE spTDRPMatchingInsert(IN p_tdrp_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4), OUT p_matching_id INT)
BEGIN
  INSERT INTO TDRPMatching (TDRPID, Maximum, Rate) VALUES (p_tdrp_id, COALESCE(p_maximum, 0), COALESCE(p_rate, 0));
  SET p_matching_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTDRPMatchingUpdate(IN p_matching_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4))
BEGIN
  UPDATE TDRPMatching SET Maximum = COALESCE(p_maximum, 0), Rate = COALESCE(p_rate, 0) WHERE MatchingID = p_matching_id;
END$$

CREATE OR REPLACE PROCEDURE spTDRPMatchingDelete(IN p_matching_id INT)
BEGIN
  DELETE FROM TDRPMatching WHERE MatchingID = p_matching_id;
END$$

CREATE OR REPLACE PROCEDURE spTDRPMatchingSelect(IN p_matching_id INT)
BEGIN
  SELECT Maximum, Rate, MatchingID, TDRPID FROM TDRPMatching WHERE MatchingID = p_matching_id;
END$$

CREATE OR REPLACE PROCEDURE spTDRPMatchingList(IN p_tdrp_id INT)
BEGIN
  SELECT Maximum, Rate, MatchingID, TDRPID FROM TDRPMatching WHERE TDRPID = p_tdrp_id ORDER BY Maximum;
END$$

-- Employee TDRP enrolment

CREATE OR REPLACE PROCEDURE spEmployeeTDRPUpdate(IN p_employee_id INT, IN p_tdrp_id INT, IN p_employee_contribution DECIMAL(9,4),
  IN p_employer_contribution DECIMAL(9,4), IN p_eligible_day_past_1900 INT, IN p_expires_day_past_1900 INT, IN p_notified_day_past_1900 INT,
  IN p_first_enrolled_day_past_1900 INT, IN p_last_enrolled_day_past_1900 INT, IN p_declined_day_past_1900 INT, IN p_note VARCHAR(4000),
  IN p_employee_fixed DECIMAL(10,4), IN p_employer_fixed DECIMAL(10,4), IN p_catch_up DECIMAL(10,4), IN p_loan_repay DECIMAL(10,4))
BEGIN
  INSERT INTO EmployeeTDRP (EmployeeID, TDRPID, `Employee Contribution`, `Employer Contribution`, Eligible, Expires, Notified, `First Enrolled`,
         `Last Enrolled`, Declined, Note, `Employee Fixed`, `Employer Fixed`, `Catch Up`, `Loan Repay`)
  VALUES (p_employee_id, p_tdrp_id, COALESCE(p_employee_contribution, 0), COALESCE(p_employer_contribution, 0), fnDayToDate(p_eligible_day_past_1900),
          fnDayToDate(p_expires_day_past_1900), fnDayToDate(p_notified_day_past_1900), fnDayToDate(p_first_enrolled_day_past_1900),
          fnDayToDate(p_last_enrolled_day_past_1900), fnDayToDate(p_declined_day_past_1900), COALESCE(p_note, ''), COALESCE(p_employee_fixed, 0),
          COALESCE(p_employer_fixed, 0), COALESCE(p_catch_up, 0), COALESCE(p_loan_repay, 0))
  ON DUPLICATE KEY UPDATE `Employee Contribution` = VALUES(`Employee Contribution`), `Employer Contribution` = VALUES(`Employer Contribution`),
         Eligible = VALUES(Eligible), Expires = VALUES(Expires), Notified = VALUES(Notified), `First Enrolled` = VALUES(`First Enrolled`),
         `Last Enrolled` = VALUES(`Last Enrolled`), Declined = VALUES(Declined), Note = VALUES(Note), `Employee Fixed` = VALUES(`Employee Fixed`),
         `Employer Fixed` = VALUES(`Employer Fixed`), `Catch Up` = VALUES(`Catch Up`), `Loan Repay` = VALUES(`Loan Repay`);
END$$

-- Every TDRP with the employee's enrolment in it (unenrolled plans with zero amounts), or every
-- employee's enrolment in one TDRP.
CREATE OR REPLACE PROCEDURE spEmployeeTDRPRows(IN p_employee_id INT, IN p_tdrp_id INT, IN p_exclude_inactive BOOL)
BEGIN
  SELECT e.EmployeeID, t.TDRPID, p.`List As` AS Employee, t.TDRP, fnBenefitCanWrite(e.EmployeeID) AS `Write Permission`,
         fnBenefitEnrollment(et.Eligible, et.`First Enrolled`, et.`Last Enrolled`, et.Declined, et.Expires, NULL) AS Enrollment,
         COALESCE(et.`Employee Contribution`, 0) AS `Employee Contribution`, COALESCE(et.`Employer Contribution`, 0) AS `Employer Contribution`,
         et.Eligible, et.Expires, et.Notified, et.`First Enrolled`, et.`Last Enrolled`, et.Declined, COALESCE(et.Note, '') AS Note,
         COALESCE(et.`Employee Fixed`, 0) AS `Employee Fixed`, COALESCE(et.`Employer Fixed`, 0) AS `Employer Fixed`,
         COALESCE(et.`Catch Up`, 0) AS `Catch Up`, COALESCE(et.`Loan Repay`, 0) AS `Loan Repay`
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID CROSS JOIN TDRP t
    LEFT JOIN EmployeeTDRP et ON et.EmployeeID = e.EmployeeID AND et.TDRPID = t.TDRPID
   WHERE (p_employee_id IS NULL OR e.EmployeeID = p_employee_id) AND (p_tdrp_id IS NULL OR t.TDRPID = p_tdrp_id)
     AND (p_employee_id IS NOT NULL OR et.EmployeeID IS NOT NULL)
     AND (NOT COALESCE(p_exclude_inactive, 0) OR e.Active) AND fnBenefitCanRead(e.EmployeeID)
   ORDER BY t.TDRP, p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTDRPSelect(IN p_employee_id INT, IN p_tdrp_id INT) BEGIN CALL spEmployeeTDRPRows(p_employee_id, p_tdrp_id, 0); END$$
CREATE OR REPLACE PROCEDURE spEmployeeTDRPList(IN p_employee_id INT) BEGIN CALL spEmployeeTDRPRows(p_employee_id, NULL, 0); END$$
CREATE OR REPLACE PROCEDURE spEmployeeTDRPList2(IN p_tdrp_id INT, IN p_exclude_inactive BOOL) BEGIN CALL spEmployeeTDRPRows(NULL, p_tdrp_id, p_exclude_inactive); END$$

-- Document templates

CREATE OR REPLACE PROCEDURE spTemplateInsert(IN p_template VARCHAR(50), IN p_path VARCHAR(128), OUT p_Template_id INT)
BEGIN
  INSERT INTO Template (Template, Path) VALUES (COALESCE(p_template, ''), COALESCE(p_path, ''));
  SET p_Template_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTemplateUpdate(IN p_Template_id INT, IN p_template VARCHAR(50), IN p_path VARCHAR(128))
BEGIN
  UPDATE Template SET Template = COALESCE(p_template, ''), Path = COALESCE(p_path, '') WHERE TemplateID = p_Template_id;
END$$

CREATE OR REPLACE PROCEDURE spTemplateDelete(IN p_Template_id INT)
BEGIN
  DELETE FROM Template WHERE TemplateID = p_Template_id;
END$$

-- Path is the template's place under the company folder.
CREATE OR REPLACE PROCEDURE spTemplateRows(IN p_template_id INT)
BEGIN
  SELECT t.TemplateID, t.Template, t.Path AS `Partial Path`,
         IF(c.Path = '', t.Path, CONCAT(TRIM(TRAILING '\\' FROM c.Path), '\\', t.Path)) AS Path
    FROM Template t CROSS JOIN (SELECT Path FROM Constant LIMIT 1) c
   WHERE p_template_id IS NULL OR t.TemplateID = p_template_id ORDER BY t.Template;
END$$

CREATE OR REPLACE PROCEDURE spTemplateSelect(IN p_Template_id INT) BEGIN CALL spTemplateRows(p_Template_id); END$$
CREATE OR REPLACE PROCEDURE spTemplateList() BEGIN CALL spTemplateRows(NULL); END$$

-- Deductions

CREATE OR REPLACE PROCEDURE spDeductionInsert(IN p_deduction VARCHAR(50), IN p_deduction_code VARCHAR(50), OUT p_deduction_id INT)
BEGIN
  INSERT INTO Deduction (Deduction, `Deduction Code`) VALUES (TRIM(COALESCE(p_deduction, '')), COALESCE(p_deduction_code, ''));
  SET p_deduction_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spDeductionUpdate(IN p_deduction_id INT, IN p_deduction VARCHAR(50), IN p_deduction_code VARCHAR(50))
BEGIN
  UPDATE Deduction SET Deduction = TRIM(COALESCE(p_deduction, '')), `Deduction Code` = COALESCE(p_deduction_code, '') WHERE DeductionID = p_deduction_id;
END$$

CREATE OR REPLACE PROCEDURE spDeductionDelete(IN p_deduction_id INT)
BEGIN
  DELETE FROM Deduction WHERE DeductionID = p_deduction_id;
END$$

CREATE OR REPLACE PROCEDURE spDeductionSelect(IN p_deduction_id INT)
BEGIN
  SELECT Deduction, `Deduction Code`, DeductionID FROM Deduction WHERE DeductionID = p_deduction_id;
END$$

CREATE OR REPLACE PROCEDURE spDeductionList()
BEGIN
  SELECT Deduction, `Deduction Code`, DeductionID FROM Deduction ORDER BY Deduction;
END$$

-- Sets the amount of a deduction ordered for an employee; an amount of 0 with no comment removes it.
CREATE OR REPLACE PROCEDURE spEmployeeDeductionUpdate(IN p_employee_id INT, IN p_deduction_id INT, IN p_amount DECIMAL(19,4), IN p_comment VARCHAR(50))
BEGIN
  IF COALESCE(p_amount, 0) = 0 AND COALESCE(p_comment, '') = '' THEN
    DELETE FROM EmployeeDeduction WHERE EmployeeID = p_employee_id AND DeductionID = p_deduction_id;
  ELSE
    INSERT INTO EmployeeDeduction (EmployeeID, DeductionID, Amount, Comment) VALUES (p_employee_id, p_deduction_id, p_amount, COALESCE(p_comment, ''))
    ON DUPLICATE KEY UPDATE Amount = VALUES(Amount), Comment = VALUES(Comment);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDeductionList(IN p_employee_id INT)
BEGIN
  -- Every deduction, with this employee's amount and comment where the employee has one.
  SELECT e.EmployeeID, d.DeductionID, COALESCE(ed.Amount, 0) AS Amount, COALESCE(ed.Comment, '') AS Comment, p.`List As`, d.Deduction,
         e.`Employee Number`, d.`Deduction Code`
    FROM Deduction d JOIN Employee e ON e.EmployeeID = p_employee_id JOIN Person p ON p.PersonID = e.EmployeeID
    LEFT JOIN EmployeeDeduction ed ON ed.DeductionID = d.DeductionID AND ed.EmployeeID = e.EmployeeID
   WHERE fnBenefitCanRead(e.EmployeeID) ORDER BY d.Deduction;
END$$

-- The deductions of the batches' employees; @flags 1 lists every pair, ordered or not.
CREATE OR REPLACE PROCEDURE spEmployeeDeductionList2(IN p_employee_batch_id INT, IN p_deduction_batch_id INT, IN p_flags INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_employee_batch_id AND NOT fnBenefitCanRead(X));
  SELECT p.`List As`, e.`Employee Number`, d.Deduction, d.`Deduction Code`, COALESCE(ed.Amount, 0) AS Amount, COALESCE(ed.Comment, '') AS Comment,
         e.EmployeeID, d.DeductionID
    FROM TempX te JOIN Employee e ON e.EmployeeID = te.X JOIN Person p ON p.PersonID = e.EmployeeID
    JOIN TempX td ON td.BatchID = p_deduction_batch_id JOIN Deduction d ON d.DeductionID = td.X
    LEFT JOIN EmployeeDeduction ed ON ed.EmployeeID = e.EmployeeID AND ed.DeductionID = d.DeductionID
   WHERE te.BatchID = p_employee_batch_id AND fnBenefitCanRead(e.EmployeeID)
     AND ((COALESCE(p_flags, 0) & 1) <> 0 OR ed.EmployeeID IS NOT NULL)
   ORDER BY p.`List As`, d.Deduction;
END$$

-- Filing statuses

CREATE OR REPLACE PROCEDURE spFilingStatusInsert(IN p_status VARCHAR(50), OUT p_status_id INT)
BEGIN
  INSERT INTO FilingStatus (`Filing Status`) VALUES (TRIM(COALESCE(p_status, '')));
  SET p_status_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spFilingStatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50))
BEGIN
  UPDATE FilingStatus SET `Filing Status` = TRIM(COALESCE(p_status, '')) WHERE FilingStatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spFilingStatusDelete(IN p_status_id INT)
BEGIN
  DELETE FROM FilingStatus WHERE FilingStatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spFilingStatusSelect(IN p_status_id INT)
BEGIN
  SELECT `Filing Status` AS Status, FilingStatusID AS StatusID FROM FilingStatus WHERE FilingStatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spFilingStatusList()
BEGIN
  SELECT `Filing Status` AS Status, FilingStatusID AS StatusID FROM FilingStatus ORDER BY `Filing Status`;
END$$

-- Taxes: spTaxInsert writes the common row, then the kind's insert sets its own columns.

CREATE OR REPLACE PROCEDURE spTaxInsert(IN p_tax VARCHAR(50), IN p_annual_maximum DECIMAL(19,4), IN p_lifetime_maximum DECIMAL(19,4),
  IN p_employee_credit_account_id INT, OUT p_tax_id INT)
BEGIN
  INSERT INTO Tax (Tax, `Annual Maximum`, `Lifetime Maximum`, EmployeeCreditAccountID)
  VALUES (TRIM(COALESCE(p_tax, '')), p_annual_maximum, p_lifetime_maximum, p_employee_credit_account_id);
  SET p_tax_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTaxUpdate(IN p_tax_id INT, IN p_tax VARCHAR(50), IN p_annual_maximum DECIMAL(19,4), IN p_lifetime_maximum DECIMAL(19,4),
  IN p_employee_credit_account_id INT)
BEGIN
  UPDATE Tax SET Tax = TRIM(COALESCE(p_tax, '')), `Annual Maximum` = p_annual_maximum, `Lifetime Maximum` = p_lifetime_maximum,
         EmployeeCreditAccountID = p_employee_credit_account_id
   WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxDelete(IN p_tax_id INT)
BEGIN
  DELETE FROM Tax WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxList()
BEGIN
  SELECT TaxID, `Annual Maximum`, `Lifetime Maximum`, Tax, EmployeeCreditAccountID, TypeID FROM Tax ORDER BY Tax;
END$$

CREATE OR REPLACE PROCEDURE spTaxEmployerInsert(IN p_tax_id INT, IN p_employer_debit_account_id INT, IN p_employer_credit_account_id INT)
BEGIN
  UPDATE Tax SET EmployerDebitAccountID = p_employer_debit_account_id, EmployerCreditAccountID = p_employer_credit_account_id WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxEmployerUpdate(IN p_tax_id INT, IN p_employer_debit_account_id INT, IN p_employer_credit_account_id INT, IN p_tax_reduction BOOL)
BEGIN
  UPDATE Tax SET EmployerDebitAccountID = p_employer_debit_account_id, EmployerCreditAccountID = p_employer_credit_account_id,
         TaxReduction = COALESCE(p_tax_reduction, 0)
   WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxFixedInsert(IN p_tax_id INT, IN p_employer_amount DECIMAL(19,4), IN p_employee_amount DECIMAL(19,4))
BEGIN
  UPDATE Tax SET TypeID = 0, `Employer Amount` = COALESCE(p_employer_amount, 0), `Employee Amount` = COALESCE(p_employee_amount, 0) WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxFixedUpdate(IN p_tax_id INT, IN p_employer_amount DECIMAL(19,4), IN p_employee_amount DECIMAL(19,4))
BEGIN
  CALL spTaxFixedInsert(p_tax_id, p_employer_amount, p_employee_amount);
END$$

CREATE OR REPLACE PROCEDURE spTaxMarginalInsert(IN p_tax_id INT, IN p_employer_rate DECIMAL(9,4), IN p_employee_rate DECIMAL(9,4))
BEGIN
  UPDATE Tax SET TypeID = 1, `Employer Rate` = COALESCE(p_employer_rate, 0), `Employee Rate` = COALESCE(p_employee_rate, 0) WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxMarginalUpdate(IN p_tax_id INT, IN p_employer_rate DECIMAL(9,4), IN p_employee_rate DECIMAL(9,4))
BEGIN
  CALL spTaxMarginalInsert(p_tax_id, p_employer_rate, p_employee_rate);
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedInsert(IN p_tax_id INT, IN p_federal_exemption_rate DECIMAL(19,4))
BEGIN
  UPDATE Tax SET TypeID = 2, `Federal Exemption Rate` = COALESCE(p_federal_exemption_rate, 0) WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedUpdate(IN p_tax_id INT, IN p_federal_exemption_rate DECIMAL(19,4))
BEGIN
  CALL spTaxGraduatedInsert(p_tax_id, p_federal_exemption_rate);
END$$

CREATE OR REPLACE PROCEDURE spTaxFixedSelect(IN p_tax_id INT)
BEGIN
  SELECT TaxID, `Annual Maximum`, `Lifetime Maximum`, Tax, EmployeeCreditAccountID, COALESCE(EmployerCreditAccountID, 0) AS EmployerCreditAccountID,
         COALESCE(EmployerDebitAccountID, 0) AS EmployerDebitAccountID, TaxReduction, `Employee Amount`, `Employer Amount`
    FROM Tax WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxMarginalSelect(IN p_tax_id INT)
BEGIN
  SELECT TaxID, `Annual Maximum`, `Lifetime Maximum`, Tax, EmployeeCreditAccountID, COALESCE(EmployerCreditAccountID, 0) AS EmployerCreditAccountID,
         COALESCE(EmployerDebitAccountID, 0) AS EmployerDebitAccountID, TaxReduction, `Employee Rate`, `Employer Rate`
    FROM Tax WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedSelect(IN p_tax_id INT)
BEGIN
  SELECT TaxID, `Annual Maximum`, `Lifetime Maximum`, Tax, EmployeeCreditAccountID, `Federal Exemption Rate` FROM Tax WHERE TaxID = p_tax_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedRateInsert(IN p_tax_id INT, IN p_status_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4), OUT p_item_id INT)
BEGIN
  INSERT INTO TaxGraduatedRate (TaxID, StatusID, Maximum, Rate) VALUES (p_tax_id, p_status_id, COALESCE(p_maximum, 0), COALESCE(p_rate, 0));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedRateUpdate(IN p_item_id INT, IN p_maximum DECIMAL(19,4), IN p_rate DECIMAL(9,4))
BEGIN
  UPDATE TaxGraduatedRate SET Maximum = COALESCE(p_maximum, 0), Rate = COALESCE(p_rate, 0) WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedRateDelete(IN p_item_id INT)
BEGIN
  DELETE FROM TaxGraduatedRate WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedRateSelect(IN p_item_id INT)
BEGIN
  SELECT Maximum, Rate, ItemID, TaxID, StatusID FROM TaxGraduatedRate WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTaxGraduatedRateList(IN p_tax_id INT, IN p_status_id INT)
BEGIN
  SELECT Maximum, Rate, ItemID, TaxID, StatusID FROM TaxGraduatedRate
   WHERE (p_tax_id IS NULL OR TaxID = p_tax_id) AND (p_status_id IS NULL OR StatusID = p_status_id) ORDER BY TaxID, StatusID, Maximum;
END$$

-- The taxes an employee pays (@check) with the totals carried in from before.
CREATE OR REPLACE PROCEDURE spEmployeeTaxUpdate(IN p_employee_id INT, IN p_check BOOL, IN p_tax_id INT, IN p_initial_ytd_total DECIMAL(19,4),
  IN p_initial_lifetime_total DECIMAL(19,4))
BEGIN
  IF COALESCE(p_check, 0) THEN
    INSERT INTO EmployeeTax (EmployeeID, TaxID, `Initial YTD Total`, `Initial Lifetime Total`)
    VALUES (p_employee_id, p_tax_id, COALESCE(p_initial_ytd_total, 0), COALESCE(p_initial_lifetime_total, 0))
    ON DUPLICATE KEY UPDATE `Initial YTD Total` = VALUES(`Initial YTD Total`), `Initial Lifetime Total` = VALUES(`Initial Lifetime Total`);
  ELSE
    DELETE FROM EmployeeTax WHERE EmployeeID = p_employee_id AND TaxID = p_tax_id;
  END IF;
END$$

-- Every tax, with the employee's row when the employee pays it (ItemID NULL otherwise).
CREATE OR REPLACE PROCEDURE spEmployeeTaxList(IN p_employee_id INT)
BEGIN
  SELECT p_employee_id AS EmployeeID, t.TaxID, t.Tax, et.ItemID, COALESCE(et.`Initial YTD Total`, 0) AS `Initial YTD Total`,
         COALESCE(et.`Initial Lifetime Total`, 0) AS `Initial Lifetime total`
    FROM Tax t LEFT JOIN EmployeeTax et ON et.TaxID = t.TaxID AND et.EmployeeID = p_employee_id
   ORDER BY t.Tax;
END$$

-- Levies

CREATE OR REPLACE PROCEDURE spEmployeeLevyInsert(IN p_employee_id INT, IN p_account_id INT, IN p_amount VARCHAR(50), IN p_taxable BOOL, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeLevy (EmployeeID, CreditAccountID, Amount, Taxable)
  VALUES (p_employee_id, p_account_id, CAST(COALESCE(NULLIF(p_amount, ''), '0') AS DECIMAL(19,4)), COALESCE(p_taxable, 0));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLevyUpdate(IN p_item_id INT, IN p_account_id INT, IN p_amount VARCHAR(50), IN p_taxable BOOL)
BEGIN
  UPDATE EmployeeLevy SET CreditAccountID = p_account_id, Amount = CAST(COALESCE(NULLIF(p_amount, ''), '0') AS DECIMAL(19,4)),
         Taxable = COALESCE(p_taxable, 0)
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLevyDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeLevy WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLevySelect(IN p_item_id INT)
BEGIN
  SELECT l.ItemID, l.EmployeeID, l.CreditAccountID, l.Amount, l.Taxable, p.`List As` AS `Person Name`
    FROM EmployeeLevy l JOIN Person p ON p.PersonID = l.EmployeeID WHERE l.ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLevyList(IN p_employee_id INT)
BEGIN
  SELECT l.ItemID, l.EmployeeID, l.CreditAccountID, l.Amount, l.Taxable, p.`List As` AS `Person Name`
    FROM EmployeeLevy l JOIN Person p ON p.PersonID = l.EmployeeID WHERE p_employee_id IS NULL OR l.EmployeeID = p_employee_id
   ORDER BY l.ItemID;
END$$

-- Payers: the payer of an employee or contact, added the first time.
CREATE OR REPLACE PROCEDURE spPayerSave(IN p_person_id INT, IN p_contact_id INT, OUT p_payer_id INT)
BEGIN
  SET p_payer_id = (SELECT PayerID FROM Payer WHERE PersonID <=> p_person_id AND ContactID <=> p_contact_id LIMIT 1);
  IF p_payer_id IS NULL THEN
    INSERT INTO Payer (PersonID, ContactID) VALUES (p_person_id, p_contact_id);
    SET p_payer_id = LAST_INSERT_ID();
  END IF;
END$$

-- The payroll wizard's paycheck. In the employee's paycheck transaction (TypeID 1) of the ledger
-- batch, the gross pay is debited to @account_id, the employee's taxes and levies are credited to
-- their accounts, deductions to @account_id, and the net pay to @cash_account_id. In the employer
-- contribution transaction (TypeID 2) each tax's employer part is debited and credited to the
-- tax's employer accounts.
CREATE OR REPLACE PROCEDURE spEmployeePayCheckInsert(IN p_batch_id INT, IN p_employee_id INT, IN p_gross_pay DECIMAL(19,4), IN p_account_id INT,
  IN p_cash_account_id INT)
BEGIN
  DECLARE v_check INT;
  DECLARE v_employer INT;
  DECLARE v_gross DECIMAL(19,4) DEFAULT COALESCE(p_gross_pay, 0);
  SET v_check = (SELECT TransactionID FROM LedgerTransaction WHERE BatchID = p_batch_id AND PersonID = p_employee_id
                  ORDER BY TypeID <> 1, TransactionID LIMIT 1);
  IF v_check IS NULL THEN
    INSERT INTO LedgerTransaction (BatchID, PersonID, `Transaction`, TypeID) VALUES (p_batch_id, p_employee_id, CONCAT(fnPersonListAs(p_employee_id), ' PayCheck'), 1);
    SET v_check = LAST_INSERT_ID();
  END IF;
  SET v_employer = (SELECT TransactionID FROM LedgerTransaction WHERE BatchID = p_batch_id AND PersonID = p_employee_id AND TypeID = 2
                     ORDER BY TransactionID LIMIT 1);
  CREATE OR REPLACE TEMPORARY TABLE tmpPayCheck (AccountID INT, Amount DECIMAL(19,4), Description VARCHAR(50));
  CREATE OR REPLACE TEMPORARY TABLE tmpPayCheckRate AS
  SELECT TaxID, StatusID, Maximum, Rate, COALESCE(LAG(Maximum) OVER (PARTITION BY TaxID, StatusID ORDER BY Maximum), 0) AS Floor FROM TaxGraduatedRate;
  INSERT INTO tmpPayCheck
  SELECT t.EmployeeCreditAccountID,
         ROUND(CASE t.TypeID WHEN 0 THEN t.`Employee Amount` WHEN 1 THEN v_gross * t.`Employee Rate` / 100
           ELSE COALESCE((SELECT SUM(GREATEST(LEAST(v_gross, r.Maximum) - r.Floor, 0) * r.Rate / 100) FROM tmpPayCheckRate r
                           WHERE r.TaxID = t.TaxID AND r.StatusID <=> e.FilingStatusID), 0) END, 2),
         LEFT(t.Tax, 50)
    FROM EmployeeTax et JOIN Tax t ON t.TaxID = et.TaxID JOIN Employee e ON e.EmployeeID = et.EmployeeID
   WHERE et.EmployeeID = p_employee_id;
  INSERT INTO tmpPayCheck SELECT CreditAccountID, Amount, 'Levy' FROM EmployeeLevy WHERE EmployeeID = p_employee_id;
  INSERT INTO tmpPayCheck SELECT p_account_id, ed.Amount, LEFT(d.Deduction, 50) FROM EmployeeDeduction ed JOIN Deduction d ON d.DeductionID = ed.DeductionID
   WHERE ed.EmployeeID = p_employee_id;
  DELETE FROM tmpPayCheck WHERE Amount <= 0;
  INSERT INTO Ledger (TransactionID, AccountID, Debit, Description) VALUES (v_check, p_account_id, v_gross, 'Gross Pay');
  INSERT INTO Ledger (TransactionID, AccountID, Credit, Description) SELECT v_check, AccountID, Amount, Description FROM tmpPayCheck;
  INSERT INTO Ledger (TransactionID, AccountID, Credit, Description)
  VALUES (v_check, p_cash_account_id, GREATEST(v_gross - COALESCE((SELECT SUM(Amount) FROM tmpPayCheck), 0), 0), 'Net Pay');
  IF v_employer IS NOT NULL THEN
    DELETE FROM tmpPayCheck;
    INSERT INTO tmpPayCheck
    SELECT t.TaxID, ROUND(IF(t.TypeID = 0, t.`Employer Amount`, v_gross * t.`Employer Rate` / 100), 2), LEFT(t.Tax, 50)
      FROM EmployeeTax et JOIN Tax t ON t.TaxID = et.TaxID
     WHERE et.EmployeeID = p_employee_id AND t.TypeID IN (0, 1) AND t.EmployerDebitAccountID IS NOT NULL AND t.EmployerCreditAccountID IS NOT NULL;
    DELETE FROM tmpPayCheck WHERE Amount <= 0;
    INSERT INTO Ledger (TransactionID, AccountID, Debit, Description)
    SELECT v_employer, t.EmployerDebitAccountID, c.Amount, c.Description FROM tmpPayCheck c JOIN Tax t ON t.TaxID = c.AccountID;
    INSERT INTO Ledger (TransactionID, AccountID, Credit, Description)
    SELECT v_employer, t.EmployerCreditAccountID, c.Amount, c.Description FROM tmpPayCheck c JOIN Tax t ON t.TaxID = c.AccountID;
  END IF;
  DROP TEMPORARY TABLE tmpPayCheck;
  DROP TEMPORARY TABLE tmpPayCheckRate;
END$$

DELIMITER ;
