-- Start-up: the tables and procedures the main window reads when it opens (MariaDB dialect, database IHR):
-- the company's constant row, subfolders, people and employees in their plainest form, exports and
-- custom report templates. Later files (db/10 company, db/20 people, ...) add columns and constraints.

-- The company: one row. A fresh database holds no licence key (LicenseX/LicenseY 0).
CREATE TABLE IF NOT EXISTS Constant (
  `Division Label` VARCHAR(10) NOT NULL DEFAULT 'Division',
  `Project Label` VARCHAR(7) NOT NULL DEFAULT 'Project',
  Currency CHAR(3) NOT NULL DEFAULT 'USD',
  HeadquartersID INT NOT NULL DEFAULT 1,
  Company VARCHAR(50) NOT NULL DEFAULT '',
  `Timecard Rounding` INT NOT NULL DEFAULT 0,
  CurrentPayrollPeriodID INT NOT NULL DEFAULT 64,
  `Fiscal Year Start Day` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  `Fiscal Year Start Month` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  `Administrative Year Start Day` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  `Administrative Year Start Month` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  TODOption INT NOT NULL DEFAULT 0,
  BenefitPremiumPeriodID INT NOT NULL DEFAULT 16,
  `Timecard Flags` INT NOT NULL DEFAULT 0,
  DateFirst INT NULL,
  DateFirstDefault INT NOT NULL DEFAULT 7,
  `Audit Purge Days` INT NOT NULL DEFAULT 0,
  FieldInvisibleMask BIGINT NOT NULL DEFAULT 0,
  `Max Shift Seconds` INT NOT NULL DEFAULT 86400,
  OrgUserField1 VARCHAR(50) NOT NULL DEFAULT '',
  `Expense KM` BOOL NOT NULL DEFAULT 0,
  `Expense Reimbursement Rate` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Timecard Max 24 Hours per Day` BOOL NOT NULL DEFAULT 1,
  `Server Version` INT NOT NULL DEFAULT 234,
  Features INT NOT NULL DEFAULT 262143,
  ExtendedFeatures INT NOT NULL DEFAULT 0,
  Custom INT NOT NULL DEFAULT 0,
  Flags INT NOT NULL DEFAULT 0,
  Path VARCHAR(50) NOT NULL DEFAULT '',
  LicenseX BIGINT NOT NULL DEFAULT 0,
  LicenseY BIGINT NOT NULL DEFAULT 0
);
INSERT INTO Constant (Company) SELECT '' FROM DUAL WHERE NOT EXISTS (SELECT * FROM Constant);

CREATE TABLE IF NOT EXISTS Subfolder (
  SubfolderID INT AUTO_INCREMENT PRIMARY KEY,
  Subfolder VARCHAR(50) NOT NULL,
  Options INT NOT NULL DEFAULT 0,
  AttributeID INT NULL
);

CREATE TABLE IF NOT EXISTS Person (
  PersonID INT AUTO_INCREMENT PRIMARY KEY,
  `First Name` VARCHAR(50) NOT NULL DEFAULT '',
  `Middle Name` VARCHAR(50) NOT NULL DEFAULT '',
  `Last Name` VARCHAR(50) NOT NULL DEFAULT '',
  Suffix VARCHAR(50) NOT NULL DEFAULT '',
  `List As` VARCHAR(400) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS Employee (
  EmployeeID INT PRIMARY KEY,
  Active BOOL NOT NULL DEFAULT 1,
  ManagerID INT NULL,
  LocationID INT NULL,
  DepartmentID INT NULL,
  DivisionID INT NULL,
  SID VARBINARY(85) NULL,
  CONSTRAINT FK_Employee_Person FOREIGN KEY (EmployeeID) REFERENCES Person (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_Employee_Employee FOREIGN KEY (ManagerID) REFERENCES Employee (EmployeeID)
);

CREATE TABLE IF NOT EXISTS Export (
  ExportID INT AUTO_INCREMENT PRIMARY KEY,
  Interface VARCHAR(50) NOT NULL,
  seperator CHAR(1) NOT NULL DEFAULT ',',
  `Print Column Headers` BOOL NOT NULL DEFAULT 1,
  `Surround Each Field with Quotes` BOOL NOT NULL DEFAULT 1,
  `Show Filter` BOOL NOT NULL DEFAULT 1,
  `Can Delete` BOOL NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS ReportTemplate4 (
  TemplateID INT AUTO_INCREMENT PRIMARY KEY,
  Template VARCHAR(50) NOT NULL,
  Flags INT NOT NULL DEFAULT 0,
  BasisID INT NOT NULL,
  ParentMenuID INT NOT NULL DEFAULT 0
);

DELIMITER $$

CREATE OR REPLACE PROCEDURE spCompanyGetServerVersion(OUT p_version INT)
BEGIN
  SELECT `Server Version` INTO p_version FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanySelect()
BEGIN
  SELECT `Division Label`, Currency, HeadquartersID, Company, `Timecard Rounding`, CurrentPayrollPeriodID,
         `Fiscal Year Start Day`, `Fiscal Year Start Month`, `Administrative Year Start Day`, `Administrative Year Start Month`,
         `Project Label`, TODOption, BenefitPremiumPeriodID, `Timecard Flags`, DateFirst, DateFirstDefault, `Audit Purge Days`,
         FieldInvisibleMask, `Max Shift Seconds`, OrgUserField1, `Expense KM`, `Expense Reimbursement Rate`, `Timecard Max 24 Hours per Day`
    FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetExtendedFeatures(OUT p_mask INT)
BEGIN
  SELECT ExtendedFeatures INTO p_mask FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetFlags(OUT p_flags INT)
BEGIN
  SELECT Flags INTO p_flags FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetPath(OUT p_path VARCHAR(50))
BEGIN
  SELECT Path INTO p_path FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetCustom(OUT p_custom INT)
BEGIN
  SELECT Custom INTO p_custom FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetFeatures(OUT p_features INT)
BEGIN
  SELECT Features INTO p_features FROM Constant LIMIT 1;
END$$

-- The licence as stored, unchanged: the program decodes both values itself.
CREATE OR REPLACE PROCEDURE spLicense(OUT p_x BIGINT, OUT p_y BIGINT)
BEGIN
  SELECT LicenseX, LicenseY INTO p_x, p_y FROM Constant LIMIT 1;
END$$

-- Subfolders whose options all fall within the mask (no mask: all).
CREATE OR REPLACE PROCEDURE spSubfolderList(IN p_options_mask INT)
BEGIN
  SELECT Subfolder, SubfolderID, Options, AttributeID FROM Subfolder
   WHERE p_options_mask IS NULL OR (Options & p_options_mask) = Options
   ORDER BY Subfolder;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCount(IN p_active BOOL, OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM Employee WHERE p_active IS NULL OR Active = p_active;
END$$

-- Employees (one, or all active / inactive ones), with every manager listed even when inactive when
-- asked. Successors are kept by the reviews area (db/60), which replaces this procedure to list them too.
CREATE OR REPLACE PROCEDURE spEmployeeList(IN p_employee_id INT, IN p_active BOOL, IN p_list_all_managers BOOL, IN p_list_all_successors BOOL)
BEGIN
  SELECT p.`List As`, p.PersonID FROM Person p JOIN Employee e ON e.EmployeeID = p.PersonID
   WHERE (p_employee_id IS NULL OR e.EmployeeID = p_employee_id)
     AND (p_active IS NULL OR e.Active = p_active
          OR (p_list_all_managers AND EXISTS (SELECT * FROM Employee m WHERE m.ManagerID = e.EmployeeID)))
   ORDER BY p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spExportList()
BEGIN
  SELECT Interface, seperator, `Print Column Headers`, `Surround Each Field with Quotes`, `Show Filter`, ExportID, `Can Delete`
    FROM Export ORDER BY Interface;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3List2()
BEGIN
  SELECT Template, TemplateID, Flags, BasisID, ParentMenuID FROM ReportTemplate4 ORDER BY Template;
END$$

DELIMITER ;
