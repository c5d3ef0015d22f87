-- Company and organisation: the company constant row's settings, locations, divisions,
-- departments, places, periods, subfolders and admin procedures (MariaDB dialect, database IHR).
-- Loaded after db/00-*.sql, which creates Constant, Subfolder, Person and Employee.

CREATE TABLE IF NOT EXISTS Location (
  LocationID INT AUTO_INCREMENT PRIMARY KEY,
  Assistant VARCHAR(50) NOT NULL DEFAULT '',
  Phone VARCHAR(50) NOT NULL DEFAULT '',
  Address VARCHAR(50) NOT NULL DEFAULT '',
  `Address (cont.)` VARCHAR(50) NOT NULL DEFAULT '',
  City VARCHAR(50) NOT NULL DEFAULT '',
  County VARCHAR(50) NOT NULL DEFAULT '',
  State VARCHAR(50) NOT NULL DEFAULT '',
  ZIP VARCHAR(50) NOT NULL DEFAULT '',
  Country VARCHAR(50) NOT NULL DEFAULT '',
  `EEO Unit` VARCHAR(50) NOT NULL DEFAULT '',
  Description VARCHAR(4000) NOT NULL DEFAULT '',
  `List As` VARCHAR(50) NOT NULL,
  CONSTRAINT CK_Location_CityStateZipCountryRequired CHECK (City <> '' AND State <> '' AND ZIP <> '' AND Country <> '')
);

CREATE TABLE IF NOT EXISTS LocationRaceEEO (
  LocationID INT NOT NULL,
  RaceID INT NOT NULL,
  Male BOOL NOT NULL,
  `Previous Count` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (LocationID, RaceID, Male),
  CONSTRAINT FK_LocationRaceEEO_Location FOREIGN KEY (LocationID) REFERENCES Location (LocationID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS Division (
  DivisionID INT AUTO_INCREMENT PRIMARY KEY,
  Division VARCHAR(50) NOT NULL,
  LeaveKeeperID INT NULL,
  CONSTRAINT IX_Division_Division UNIQUE (Division),
  CONSTRAINT CK_Division_DivisionNotBlank CHECK (Division <> '')
);

CREATE TABLE IF NOT EXISTS Department (
  DepartmentID INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(50) NOT NULL,
  LeaveKeeperID INT NULL,
  CONSTRAINT IX_Department_Department UNIQUE (Department),
  CONSTRAINT CK_Department_DepartmentNotBlank CHECK (Department <> '')
);

CREATE TABLE IF NOT EXISTS Place (
  PlaceID INT AUTO_INCREMENT PRIMARY KEY,
  Fax VARCHAR(50) NOT NULL DEFAULT '',
  Phone VARCHAR(50) NOT NULL DEFAULT '',
  Address VARCHAR(50) NOT NULL DEFAULT '',
  `Address (cont.)` VARCHAR(50) NOT NULL DEFAULT '',
  City VARCHAR(50) NOT NULL DEFAULT '',
  County VARCHAR(50) NOT NULL DEFAULT '',
  State VARCHAR(50) NOT NULL DEFAULT '',
  ZIP VARCHAR(50) NOT NULL DEFAULT '',
  Country VARCHAR(50) NOT NULL DEFAULT '',
  `List As` VARCHAR(50) NOT NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT ''
);

-- PeriodEnum values; Seconds is the period's paid time (a 40-hour week, a 52-week year, as Periods.Select's
-- own table), FTEM/FTEB say whether pay for the period is a multiple (1) of a full-time salary or a base (1)
-- rate (daily and hourly).
CREATE TABLE IF NOT EXISTS Period (
  PeriodID INT PRIMARY KEY,
  Period VARCHAR(50) NOT NULL,
  Seconds INT NOT NULL,
  FTEM INT NOT NULL,
  FTEB INT NOT NULL
);
INSERT IGNORE INTO Period (PeriodID, Period, Seconds, FTEM, FTEB) VALUES
  (1, 'Biannually', 14976000, 1, 0), (2, 'Annually', 7488000, 1, 0), (4, 'Semiannually', 3744000, 1, 0),
  (8, 'Bimonthly', 1248000, 1, 0), (16, 'Monthly', 624000, 1, 0), (32, 'Semimonthly', 312000, 1, 0),
  (64, 'Biweekly', 288000, 1, 0), (128, 'Weekly', 144000, 1, 0), (256, 'Daily', 28800, 0, 1),
  (512, 'Hourly', 3600, 0, 1), (1024, 'Quarterly', 1872000, 1, 0);

-- Company settings kept on the constant row besides those db/00 creates.
ALTER TABLE Constant
  ADD COLUMN IF NOT EXISTS `Operational Year Start Day` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS `Operational Year Start Month` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS `Payroll Basis` DATETIME NOT NULL DEFAULT '2000-01-02',
  ADD COLUMN IF NOT EXISTS Sample BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Updating BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS CarryoverSourceLeaveTypeID INT NULL,
  ADD COLUMN IF NOT EXISTS CarryoverTargetLeaveTypeID INT NULL,
  ADD COLUMN IF NOT EXISTS EmployerID VARCHAR(9) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS DUNS VARCHAR(11) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS EEOCompany VARCHAR(8) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS NAICS VARCHAR(6) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS SIC VARCHAR(4) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company Name` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company Address` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company Address Cont` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company City` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company County` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company State` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company Zip` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Parent Company Country` VARCHAR(50) NOT NULL DEFAULT '',
  ADD CONSTRAINT IF NOT EXISTS CK_Constant_FiscalDateInvalid CHECK (`Fiscal Year Start Month` BETWEEN 1 AND 12 AND `Fiscal Year Start Day` BETWEEN 1 AND 31
    AND `Administrative Year Start Month` BETWEEN 1 AND 12 AND `Administrative Year Start Day` BETWEEN 1 AND 31),
  ADD CONSTRAINT IF NOT EXISTS CK_Constant_DUNSNumberInvalid CHECK (DUNS = '' OR DUNS RLIKE '^([0-9]{9}|[0-9]{2}-[0-9]{3}-[0-9]{4})$'),
  ADD CONSTRAINT IF NOT EXISTS CK_Constant_EEOCompanyNumberInvalid CHECK (EEOCompany NOT RLIKE '[^0-9A-Za-z -]'),
  ADD CONSTRAINT IF NOT EXISTS CK_Constant_InvalidCarryover CHECK ((CarryoverSourceLeaveTypeID IS NULL) = (CarryoverTargetLeaveTypeID IS NULL)
    AND (CarryoverSourceLeaveTypeID IS NULL OR CarryoverSourceLeaveTypeID <> CarryoverTargetLeaveTypeID));

-- A fresh company needs a headquarters location for Constant.HeadquartersID to point at.
INSERT INTO Location (LocationID, City, State, ZIP, Country, `List As`)
  SELECT 1, '?', '?', '?', '?', 'Headquarters' FROM DUAL WHERE NOT EXISTS (SELECT * FROM Location);

ALTER TABLE Subfolder ADD CONSTRAINT IF NOT EXISTS CK_Subfolder_BadCharacters CHECK (Subfolder NOT RLIKE '[\\\\/:*?"<>|]');

ALTER TABLE Constant ADD CONSTRAINT FK_Constant_Location FOREIGN KEY IF NOT EXISTS (HeadquartersID) REFERENCES Location (LocationID);
ALTER TABLE Employee
  ADD CONSTRAINT FK_Employee_Location FOREIGN KEY IF NOT EXISTS (LocationID) REFERENCES Location (LocationID),
  ADD CONSTRAINT FK_Employee_Department FOREIGN KEY IF NOT EXISTS (DepartmentID) REFERENCES Department (DepartmentID),
  ADD CONSTRAINT FK_Employee_Division FOREIGN KEY IF NOT EXISTS (DivisionID) REFERENCES Division (DivisionID);

DELIMITER $$

-- The name a person is listed as; '' when there is none.
CREATE OR REPLACE FUNCTION fnPersonListAs(p_person_id INT) RETURNS VARCHAR(400) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT `List As` FROM Person WHERE PersonID = p_person_id), '');
END$$

-- Day numbers since 1900-01-01, as the program sends dates.
CREATE OR REPLACE FUNCTION fnDayToDate(p_day INT) RETURNS DATETIME DETERMINISTIC
BEGIN
  IF p_day IS NULL THEN RETURN NULL; END IF;
  IF p_day <= -2147483647 THEN RETURN '1753-01-01'; END IF;
  IF p_day >= 2147483647 THEN RETURN '9999-12-31'; END IF;
  RETURN DATE_ADD('1900-01-01', INTERVAL p_day DAY);
END$$

CREATE OR REPLACE FUNCTION fnDateToDay(p_date DATETIME) RETURNS INT DETERMINISTIC
BEGIN
  RETURN DATEDIFF(p_date, '1900-01-01');
END$$

-- Typed results: MariaDB widens COUNT(*), arithmetic and comparisons, SqlClient wants INT and bit.
CREATE OR REPLACE FUNCTION fnInt(p_value BIGINT) RETURNS INT DETERMINISTIC
BEGIN
  RETURN p_value;
END$$

CREATE OR REPLACE FUNCTION fnByte(p_value INT) RETURNS TINYINT UNSIGNED DETERMINISTIC
BEGIN
  RETURN p_value;
END$$

CREATE OR REPLACE FUNCTION fnBool(p_value BIGINT) RETURNS BOOL DETERMINISTIC
BEGIN
  RETURN p_value <> 0;
END$$

CREATE OR REPLACE PROCEDURE spAdminDeleteTest(IN p_object_id INT, IN p_id INT, OUT p_orphans VARCHAR(400))
BEGIN
  -- Names what would be left without the object (DeleteObjectEnum): the employees of a location (1), shift (2),
  -- department (3), division (4), position (5), time schema (6) or holiday plan (8) or with credits of a credit
  -- type (10); the positions of a position status (7); the courses of a course type (9) or with its credits (10).
  SELECT COALESCE(LEFT(GROUP_CONCAT(DISTINCT u.n ORDER BY u.n SEPARATOR ', '), 400), '')
    INTO p_orphans
    FROM (SELECT fnPersonListAs(e.EmployeeID) AS n
            FROM Employee e
           WHERE (p_object_id = 1 AND e.LocationID = p_id)
              OR (p_object_id = 2 AND e.ShiftID = p_id)
              OR (p_object_id = 3 AND e.DepartmentID = p_id)
              OR (p_object_id = 4 AND e.DivisionID = p_id)
              OR (p_object_id = 5 AND (EXISTS (SELECT * FROM EmployeePosition p WHERE p.EmployeeID = e.EmployeeID AND p.PositionID = p_id)
                  OR EXISTS (SELECT * FROM EmployeeCompensation c WHERE c.EmployeeID = e.EmployeeID AND c.PositionID = p_id)))
              OR (p_object_id = 6 AND e.TimeSchemaID = p_id)
              OR (p_object_id = 8 AND e.HolidayPlanID = p_id)
              OR (p_object_id = 10 AND EXISTS (SELECT * FROM EmployeeCourse ec JOIN EmployeeCourseCredit cc ON cc.EmployeeCourseID = ec.EmployeeCourseID
                  WHERE ec.EmployeeID = e.EmployeeID AND cc.CreditTypeID = p_id))
          UNION SELECT `Job Title` FROM `Position` WHERE p_object_id = 7 AND StatusID = p_id
          UNION SELECT c.Course FROM Course c
           WHERE (p_object_id = 9 AND c.TypeID = p_id)
              OR (p_object_id = 10 AND EXISTS (SELECT * FROM CourseCredit cc WHERE cc.CourseID = c.CourseID AND cc.CreditTypeID = p_id))) u;
END$$

CREATE OR REPLACE PROCEDURE spAdminTestDboImpersonation(IN p_actions_mask INT, IN p_prefix VARCHAR(4000), OUT p_result BOOL)
BEGIN
  SET p_result = fnIsDBOwner();
  IF p_result = 0 AND (p_actions_mask & 1) <> 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The database owner cannot be impersonated.', MYSQL_ERRNO = 50000;
  END IF;
END$$

-- Writes the data of every table to @file as SQL statements, to be loaded into a schema made from db/.
CREATE OR REPLACE PROCEDURE spBackup(IN p_file VARCHAR(128))
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_table VARCHAR(64);
  DECLARE v_cols TEXT;
  DECLARE v_names TEXT;
  DECLARE v_cur CURSOR FOR
    SELECT t.TABLE_NAME,
           GROUP_CONCAT(IF(c.DATA_TYPE LIKE '%blob' OR c.DATA_TYPE LIKE '%binary',
             CONCAT('IF(`', c.COLUMN_NAME, '` IS NULL, ''NULL'', CONCAT(''X'''''', HEX(`', c.COLUMN_NAME, '`), ''''''''))'),
             CONCAT('COALESCE(QUOTE(`', c.COLUMN_NAME, '`), ''NULL'')')) ORDER BY c.ORDINAL_POSITION SEPARATOR ', '','', '),
           GROUP_CONCAT(CONCAT('`', c.COLUMN_NAME, '`') ORDER BY c.ORDINAL_POSITION SEPARATOR ', ')
      FROM information_schema.TABLES t
      JOIN information_schema.COLUMNS c ON c.TABLE_SCHEMA = t.TABLE_SCHEMA AND c.TABLE_NAME = t.TABLE_NAME
     WHERE t.TABLE_SCHEMA = DATABASE() AND t.TABLE_TYPE = 'BASE TABLE' AND c.IS_GENERATED = 'NEVER'
     GROUP BY t.TABLE_NAME ORDER BY t.TABLE_NAME;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  -- The server could not write the file (no such folder, or no right to write there).
  DECLARE EXIT HANDLER FOR 1, 1290
    RESIGNAL SET MYSQL_ERRNO = 3201, MESSAGE_TEXT = 'Cannot open backup device. Operating system error.';
  SET SESSION group_concat_max_len = 1073741824;
  SET @backup_text = CONCAT('-- backup of ', DATABASE(), ' ', NOW(), '\nSET FOREIGN_KEY_CHECKS=0;\n');
  SET @backup_inserts = '';
  OPEN v_cur;
  read_loop: LOOP
    FETCH v_cur INTO v_table, v_cols, v_names;
    IF v_done THEN LEAVE read_loop; END IF;
    SET @backup_rows = NULL;
    SET @backup_sql = CONCAT('SELECT GROUP_CONCAT(CONCAT(''('', ', v_cols, ', '')'') SEPARATOR '',\n'') INTO @backup_rows FROM `', v_table, '`');
    PREPARE stmt FROM @backup_sql;
    EXECUTE stmt;
    DEALLOCATE PREPARE stmt;
    -- Every table is emptied before any is filled, so no delete trigger takes restored rows; REPLACE
    -- overwrites the rows an insert trigger made. Generated columns are left out and computed again;
    -- binary values are written in hex.
    SET @backup_text = CONCAT(@backup_text, 'DELETE FROM `', v_table, '`;\n');
    SET @backup_inserts = CONCAT(@backup_inserts, IF(@backup_rows IS NULL, '', CONCAT('REPLACE INTO `', v_table, '` (',
        v_names, ') VALUES\n', @backup_rows, ';\n')));
  END LOOP;
  CLOSE v_cur;
  SET @backup_text = CONCAT(@backup_text, @backup_inserts, 'SET FOREIGN_KEY_CHECKS=1;\n');
  SET @backup_sql = CONCAT('SELECT @backup_text INTO DUMPFILE ', QUOTE(p_file));
  PREPARE stmt FROM @backup_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
  SET @backup_text = NULL, @backup_inserts = NULL;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetCarryover(OUT p_source_type_id INT, OUT p_target_type_id INT)
BEGIN
  SELECT CarryoverSourceLeaveTypeID, CarryoverTargetLeaveTypeID INTO p_source_type_id, p_target_type_id FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyUpdateCarryover(IN p_source_type_id INT, IN p_target_type_id INT)
BEGIN
  UPDATE Constant SET CarryoverSourceLeaveTypeID = p_source_type_id, CarryoverTargetLeaveTypeID = p_target_type_id;
END$$

-- 0 (Sunday) to 6 (Saturday); Sunday is stored as 7, as spCompanyUpdateGeneral receives it.
CREATE OR REPLACE PROCEDURE spCompanyGetDateFirst(OUT p_date_first INT)
BEGIN
  SELECT COALESCE(DateFirst, DateFirstDefault) INTO p_date_first FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetPayrollPeriod(OUT p_period_id INT, OUT p_period VARCHAR(50))
BEGIN
  SELECT p.PeriodID, p.Period INTO p_period_id, p_period
    FROM Constant c JOIN Period p ON p.PeriodID = c.CurrentPayrollPeriodID LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyGetSample(OUT p_sample BOOL)
BEGIN
  SELECT Sample INTO p_sample FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanySampleSet(IN p_sample BOOL)
BEGIN
  UPDATE Constant SET Sample = p_sample;
END$$

CREATE OR REPLACE PROCEDURE spCompanyListLocationsGreaterThan50()
BEGIN
  SELECT l.LocationID, l.`List As`, fnInt(COUNT(*)) AS EmployeeCount
    FROM Location l JOIN Employee e ON e.LocationID = l.LocationID AND e.Active = 1
   GROUP BY l.LocationID, l.`List As` HAVING COUNT(*) >= 50 ORDER BY l.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spCompanyListLocationsLessThan50()
BEGIN
  SELECT l.LocationID, l.`List As`, fnInt(COUNT(e.EmployeeID)) AS EmployeeCount
    FROM Location l LEFT JOIN Employee e ON e.LocationID = l.LocationID AND e.Active = 1
   GROUP BY l.LocationID, l.`List As` HAVING COUNT(e.EmployeeID) < 50 ORDER BY l.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spCompanyParentSelect()
BEGIN
  SELECT `Parent Company Name`, `Parent Company Address`, `Parent Company Address Cont`, `Parent Company City`,
         `Parent Company County`, `Parent Company State`, `Parent Company Zip`, `Parent Company Country`
    FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyParentUpdate(IN p_name VARCHAR(50), IN p_address VARCHAR(50), IN p_address_cont VARCHAR(50),
  IN p_city VARCHAR(50), IN p_county VARCHAR(50), IN p_state VARCHAR(50), IN p_zip VARCHAR(50), IN p_country VARCHAR(50))
BEGIN
  UPDATE Constant SET `Parent Company Name` = p_name, `Parent Company Address` = p_address, `Parent Company Address Cont` = p_address_cont,
    `Parent Company City` = p_city, `Parent Company County` = p_county, `Parent Company State` = p_state,
    `Parent Company Zip` = p_zip, `Parent Company Country` = p_country;
END$$

CREATE OR REPLACE PROCEDURE spCompanySelectIDs()
BEGIN
  SELECT EmployerID, DUNS, EEOCompany, NAICS, SIC FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spCompanyUpdateIDs(IN p_EmployerID VARCHAR(9), IN p_DUNS VARCHAR(11), IN p_EEOCompany VARCHAR(8),
  IN p_NAICS VARCHAR(6), IN p_SIC VARCHAR(4))
BEGIN
  UPDATE Constant SET EmployerID = p_EmployerID, DUNS = p_DUNS, EEOCompany = p_EEOCompany, NAICS = p_NAICS, SIC = p_SIC;
END$$

CREATE OR REPLACE PROCEDURE spCompanyUpdateFeatures(IN p_features INT)
BEGIN
  UPDATE Constant SET Features = p_features;
END$$

CREATE OR REPLACE PROCEDURE spCompanyUpdateFlags(IN p_flags INT)
BEGIN
  UPDATE Constant SET Flags = p_flags;
END$$

CREATE OR REPLACE PROCEDURE spCompanyUpdatePath(IN p_path VARCHAR(50))
BEGIN
  UPDATE Constant SET Path = p_path;
END$$

CREATE OR REPLACE PROCEDURE spCompanyUpdateGeneral(IN p_headquarters_id INT, IN p_division_label VARCHAR(10), IN p_project_label VARCHAR(7),
  IN p_company VARCHAR(50), IN p_currency CHAR(3), IN p_timecard_rounding INT, IN p_payroll_period_id INT,
  IN p_fiscal_start_day TINYINT UNSIGNED, IN p_fiscal_start_month TINYINT UNSIGNED,
  IN p_administrative_start_day TINYINT UNSIGNED, IN p_administrative_start_month TINYINT UNSIGNED,
  IN p_operational_start_day TINYINT UNSIGNED, IN p_operational_start_month TINYINT UNSIGNED, IN p_tod_option INT,
  IN p_benefit_premium_period_id INT, IN p_timecard_flags INT, IN p_date_first INT, IN p_audit_purge_days INT,
  IN p_max_shift_seconds INT, IN p_expense_km BOOL, IN p_expense_reimbursement DECIMAL(19,4), IN p_timecard_max_24_hours BOOL)
BEGIN
  UPDATE Constant SET HeadquartersID = p_headquarters_id, `Division Label` = p_division_label, `Project Label` = p_project_label,
    Company = p_company, Currency = p_currency, `Timecard Rounding` = p_timecard_rounding, CurrentPayrollPeriodID = p_payroll_period_id,
    `Fiscal Year Start Day` = p_fiscal_start_day, `Fiscal Year Start Month` = p_fiscal_start_month,
    `Administrative Year Start Day` = p_administrative_start_day, `Administrative Year Start Month` = p_administrative_start_month,
    `Operational Year Start Day` = COALESCE(p_operational_start_day, `Operational Year Start Day`),
    `Operational Year Start Month` = COALESCE(p_operational_start_month, `Operational Year Start Month`),
    TODOption = p_tod_option, BenefitPremiumPeriodID = p_benefit_premium_period_id, `Timecard Flags` = p_timecard_flags,
    DateFirst = p_date_first, `Audit Purge Days` = p_audit_purge_days, `Max Shift Seconds` = p_max_shift_seconds,
    `Expense KM` = p_expense_km, `Expense Reimbursement Rate` = p_expense_reimbursement,
    `Timecard Max 24 Hours per Day` = p_timecard_max_24_hours;
END$$

CREATE OR REPLACE PROCEDURE spConstantBeginServerUpdate()
BEGIN
  UPDATE Constant SET Updating = 1;
END$$

CREATE OR REPLACE PROCEDURE spConstantEndServerUpdate()
BEGIN
  UPDATE Constant SET Updating = 0;
END$$

CREATE OR REPLACE PROCEDURE spConstantIsServerUpdating(OUT p_updating BOOL)
BEGIN
  SELECT Updating INTO p_updating FROM Constant LIMIT 1;
END$$

-- Payroll periods counted from the company's payroll basis date in steps of the current payroll
-- period: @rows rows of (start, stop), the first being the period that contains @date.
CREATE OR REPLACE PROCEDURE spEmployeeTimeCalculateFilterInverse(IN p_date DATETIME, IN p_rows INT)
BEGIN
  DECLARE v_basis DATETIME;
  DECLARE v_period INT;
  DECLARE v_start DATETIME;
  DECLARE v_next DATETIME;
  DECLARE v_n INT DEFAULT 0;
  DECLARE v_i INT DEFAULT 0;
  SELECT `Payroll Basis`, CurrentPayrollPeriodID INTO v_basis, v_period FROM Constant LIMIT 1;
  CREATE OR REPLACE TEMPORARY TABLE tmpPayrollPeriod (Start DATETIME NOT NULL, Stop DATETIME NOT NULL);
  -- index of the period containing the date
  SET v_n = CASE v_period
    WHEN 128 THEN FLOOR(DATEDIFF(p_date, v_basis) / 7)
    WHEN 64 THEN FLOOR(DATEDIFF(p_date, v_basis) / 14)
    WHEN 256 THEN DATEDIFF(p_date, v_basis)
    WHEN 32 THEN (TIMESTAMPDIFF(MONTH, v_basis, p_date)) * 2 + IF(DAY(p_date) >= 16, 1, 0) - IF(DAY(v_basis) >= 16, 1, 0)
    ELSE FLOOR(TIMESTAMPDIFF(MONTH, v_basis, p_date) / CASE v_period WHEN 8 THEN 2 WHEN 1024 THEN 3 WHEN 4 THEN 6
      WHEN 2 THEN 12 WHEN 1 THEN 24 ELSE 1 END) END;
  WHILE v_i < COALESCE(p_rows, 1) DO
    SET v_start = fnPayrollPeriodStart(v_basis, v_period, v_n + v_i);
    SET v_next = fnPayrollPeriodStart(v_basis, v_period, v_n + v_i + 1);
    INSERT INTO tmpPayrollPeriod VALUES (v_start, DATE_SUB(v_next, INTERVAL 1 DAY));
    SET v_i = v_i + 1;
  END WHILE;
  SELECT Start, Stop FROM tmpPayrollPeriod ORDER BY Start;
  DROP TEMPORARY TABLE tmpPayrollPeriod;
END$$

-- Start of the n-th payroll period after the basis date.
CREATE OR REPLACE FUNCTION fnPayrollPeriodStart(p_basis DATETIME, p_period INT, p_n INT) RETURNS DATETIME DETERMINISTIC
BEGIN
  RETURN CASE p_period
    WHEN 128 THEN DATE_ADD(p_basis, INTERVAL p_n * 7 DAY)
    WHEN 64 THEN DATE_ADD(p_basis, INTERVAL p_n * 14 DAY)
    WHEN 256 THEN DATE_ADD(p_basis, INTERVAL p_n DAY)
    WHEN 32 THEN DATE_ADD(DATE_ADD(DATE_FORMAT(p_basis, '%Y-%m-01'), INTERVAL FLOOR(p_n / 2) MONTH),
      INTERVAL IF(MOD(p_n, 2) = 0, 0, 15) DAY)
    ELSE DATE_ADD(p_basis, INTERVAL p_n * CASE p_period WHEN 8 THEN 2 WHEN 1024 THEN 3 WHEN 4 THEN 6
      WHEN 2 THEN 12 WHEN 1 THEN 24 ELSE 1 END MONTH) END;
END$$

CREATE OR REPLACE PROCEDURE spPeriodGetPayrollPeriodNumber(IN p_start_date DATETIME, OUT p_payroll_period INT, OUT p_basis DATETIME)
BEGIN
  DECLARE v_period INT;
  DECLARE v_n INT DEFAULT 0;
  SELECT `Payroll Basis`, CurrentPayrollPeriodID INTO p_basis, v_period FROM Constant LIMIT 1;
  WHILE fnPayrollPeriodStart(p_basis, v_period, v_n + 1) <= p_start_date DO
    SET v_n = v_n + 1;
  END WHILE;
  WHILE v_n > -100000 AND fnPayrollPeriodStart(p_basis, v_period, v_n) > p_start_date DO
    SET v_n = v_n - 1;
  END WHILE;
  SET p_payroll_period = v_n + 1;
END$$

CREATE OR REPLACE PROCEDURE spPeriodList()
BEGIN
  SELECT PeriodID, Seconds, Period, FTEM, FTEB FROM Period ORDER BY Seconds DESC;
END$$

CREATE OR REPLACE PROCEDURE spPeriodListAsListItems()
BEGIN
  SELECT Period, PeriodID FROM Period ORDER BY Seconds DESC;
END$$

CREATE OR REPLACE PROCEDURE spPeriodSelect(IN p_period_id INT)
BEGIN
  SELECT PeriodID, Seconds, Period, FTEM, FTEB FROM Period WHERE PeriodID = p_period_id;
END$$

-- Departments

CREATE OR REPLACE PROCEDURE spDepartmentInsert(IN p_department VARCHAR(50), IN p_leave_keeper_id INT, OUT p_department_id INT)
BEGIN
  INSERT INTO Department (Department, LeaveKeeperID) VALUES (p_department, p_leave_keeper_id);
  SET p_department_id = LAST_INSERT_ID();
  CALL spAuditWrite(1, 4, 'Department added', NULL, p_department);
END$$

-- @flags 1: @leave_keeper_id is sent and updated too.
CREATE OR REPLACE PROCEDURE spDepartmentUpdate(IN p_flags INT, IN p_department_id INT, IN p_department VARCHAR(50), IN p_leave_keeper_id INT)
BEGIN
  UPDATE Department SET Department = p_department,
    LeaveKeeperID = IF(COALESCE(p_flags, 0) & 1, p_leave_keeper_id, LeaveKeeperID)
   WHERE DepartmentID = p_department_id;
  CALL spAuditWrite(1, 2, 'Department changed', NULL, p_department);
END$$

-- Employees of the department move to @assign_orphans_to_department_id when it is given.
-- The document cache also calls it with only @employee_id, to remove that employee's cached documents.
CREATE OR REPLACE PROCEDURE spDepartmentDelete(IN p_department_id INT, IN p_assign_orphans_to_department_id INT)
BEGIN
  IF p_assign_orphans_to_department_id IS NOT NULL THEN
    UPDATE Employee SET DepartmentID = p_assign_orphans_to_department_id WHERE DepartmentID = p_department_id;
  END IF;
  SET @audit_text = (SELECT Department FROM Department WHERE DepartmentID = p_department_id);
  DELETE FROM Department WHERE DepartmentID = p_department_id;
  CALL spAuditWrite(1, 8, 'Department deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spDepartmentGetDepartmentFromDepartmentID(IN p_department_id INT, OUT p_department VARCHAR(50))
BEGIN
  SELECT Department INTO p_department FROM Department WHERE DepartmentID = p_department_id;
END$$

CREATE OR REPLACE PROCEDURE spDepartmentSelect(IN p_department_id INT)
BEGIN
  SELECT DepartmentID, Department, LeaveKeeperID, fnPersonListAs(LeaveKeeperID) AS `Leave Keeper`
    FROM Department WHERE DepartmentID = p_department_id;
END$$

CREATE OR REPLACE PROCEDURE spDepartmentList()
BEGIN
  SELECT DepartmentID, Department, LeaveKeeperID, fnPersonListAs(LeaveKeeperID) AS `Leave Keeper`
    FROM Department ORDER BY Department;
END$$

CREATE OR REPLACE PROCEDURE spDepartmentListAsListItems(IN p_exclude_empty BOOL)
BEGIN
  SELECT d.Department, d.DepartmentID FROM Department d
   WHERE COALESCE(p_exclude_empty, 0) = 0 OR EXISTS (SELECT * FROM Employee e WHERE e.DepartmentID = d.DepartmentID)
   ORDER BY d.Department;
END$$

CREATE OR REPLACE PROCEDURE spDepartmentSelectForEmployee(IN p_employee_id INT)
BEGIN
  SELECT d.Department, d.DepartmentID FROM Employee e JOIN Department d ON d.DepartmentID = e.DepartmentID
   WHERE e.EmployeeID = p_employee_id;
END$$

-- Divisions

CREATE OR REPLACE PROCEDURE spDivisionInsert(IN p_division VARCHAR(50), IN p_leave_keeper_id INT, OUT p_division_id INT)
BEGIN
  INSERT INTO Division (Division, LeaveKeeperID) VALUES (p_division, p_leave_keeper_id);
  SET p_division_id = LAST_INSERT_ID();
  CALL spAuditWrite(2, 4, 'Division added', NULL, p_division);
END$$

CREATE OR REPLACE PROCEDURE spDivisionUpdate(IN p_division_id INT, IN p_division VARCHAR(50), IN p_leave_keeper_id INT)
BEGIN
  UPDATE Division SET Division = p_division, LeaveKeeperID = p_leave_keeper_id WHERE DivisionID = p_division_id;
  CALL spAuditWrite(2, 2, 'Division changed', NULL, p_division);
END$$

CREATE OR REPLACE PROCEDURE spDivisionDelete(IN p_division_id INT, IN p_assign_orphans_to_division_id INT)
BEGIN
  IF p_assign_orphans_to_division_id IS NOT NULL THEN
    UPDATE Employee SET DivisionID = p_assign_orphans_to_division_id WHERE DivisionID = p_division_id;
  END IF;
  SET @audit_text = (SELECT Division FROM Division WHERE DivisionID = p_division_id);
  DELETE FROM Division WHERE DivisionID = p_division_id;
  CALL spAuditWrite(2, 8, 'Division deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spDivisionGetDivisionFromDivisionID(IN p_division_id INT, OUT p_division VARCHAR(50))
BEGIN
  SELECT Division INTO p_division FROM Division WHERE DivisionID = p_division_id;
END$$

CREATE OR REPLACE PROCEDURE spDivisionSelect(IN p_division_id INT)
BEGIN
  SELECT DivisionID, Division, LeaveKeeperID, fnPersonListAs(LeaveKeeperID) AS `Leave Keeper`
    FROM Division WHERE DivisionID = p_division_id;
END$$

CREATE OR REPLACE PROCEDURE spDivisionList()
BEGIN
  SELECT DivisionID, Division, LeaveKeeperID, fnPersonListAs(LeaveKeeperID) AS `Leave Keeper`
    FROM Division ORDER BY Division;
END$$

CREATE OR REPLACE PROCEDURE spDivisionListAsListItems(IN p_exclude_empty BOOL)
BEGIN
  SELECT d.Division, d.DivisionID FROM Division d
   WHERE COALESCE(p_exclude_empty, 0) = 0 OR EXISTS (SELECT * FROM Employee e WHERE e.DivisionID = d.DivisionID)
   ORDER BY d.Division;
END$$

CREATE OR REPLACE PROCEDURE spDivisionSelectForEmployee(IN p_employee_id INT)
BEGIN
  SELECT d.Division, d.DivisionID FROM Employee e JOIN Division d ON d.DivisionID = e.DivisionID
   WHERE e.EmployeeID = p_employee_id;
END$$

-- Locations

CREATE OR REPLACE PROCEDURE spLocationInsert(IN p_assistant VARCHAR(50), IN p_phone VARCHAR(50), IN p_address VARCHAR(50),
  IN p_address2 VARCHAR(50), IN p_city VARCHAR(50), IN p_county VARCHAR(50), IN p_state VARCHAR(50), IN p_zip VARCHAR(50),
  IN p_country VARCHAR(50), IN p_eeo_unit VARCHAR(50), IN p_description VARCHAR(4000), IN p_list_as VARCHAR(50), OUT p_location_id INT)
BEGIN
  INSERT INTO Location (Assistant, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `EEO Unit`, Description, `List As`)
  VALUES (COALESCE(p_assistant, ''), COALESCE(p_phone, ''), COALESCE(p_address, ''), COALESCE(p_address2, ''), COALESCE(p_city, ''),
    COALESCE(p_county, ''), COALESCE(p_state, ''), COALESCE(p_zip, ''), COALESCE(p_country, ''), COALESCE(p_eeo_unit, ''),
    COALESCE(p_description, ''), COALESCE(p_list_as, p_city));
  SET p_location_id = LAST_INSERT_ID();
  CALL spAuditWrite(6, 4, 'Location added', NULL, COALESCE(p_list_as, p_city));
END$$

CREATE OR REPLACE PROCEDURE spLocationUpdate(IN p_location_id INT, IN p_assistant VARCHAR(50), IN p_phone VARCHAR(50), IN p_address VARCHAR(50),
  IN p_address2 VARCHAR(50), IN p_city VARCHAR(50), IN p_county VARCHAR(50), IN p_state VARCHAR(50), IN p_zip VARCHAR(50),
  IN p_country VARCHAR(50), IN p_eeo_unit VARCHAR(50), IN p_description VARCHAR(4000), IN p_list_as VARCHAR(50))
BEGIN
  UPDATE Location SET Assistant = COALESCE(p_assistant, ''), Phone = COALESCE(p_phone, ''), Address = COALESCE(p_address, ''),
    `Address (cont.)` = COALESCE(p_address2, ''), City = COALESCE(p_city, ''), County = COALESCE(p_county, ''),
    State = COALESCE(p_state, ''), ZIP = COALESCE(p_zip, ''), Country = COALESCE(p_country, ''), `EEO Unit` = COALESCE(p_eeo_unit, ''),
    Description = COALESCE(p_description, ''), `List As` = COALESCE(p_list_as, `List As`)
   WHERE LocationID = p_location_id;
  CALL spAuditWrite(6, 2, 'Location changed', NULL, (SELECT `List As` FROM Location WHERE LocationID = p_location_id));
END$$

CREATE OR REPLACE PROCEDURE spLocationDelete(IN p_location_id INT, IN p_assign_orphans_to_location_id INT)
BEGIN
  IF p_assign_orphans_to_location_id IS NOT NULL THEN
    UPDATE Employee SET LocationID = p_assign_orphans_to_location_id WHERE LocationID = p_location_id;
  END IF;
  SET @audit_text = (SELECT `List As` FROM Location WHERE LocationID = p_location_id);
  DELETE FROM Location WHERE LocationID = p_location_id;
  CALL spAuditWrite(6, 8, 'Location deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spLocationCount(OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM Location;
END$$

CREATE OR REPLACE PROCEDURE spLocationGetFirst(OUT p_location_id INT)
BEGIN
  SELECT LocationID INTO p_location_id FROM Location ORDER BY `List As`, LocationID LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spLocationGetListAs(IN p_location_id INT, OUT p_list_as VARCHAR(50))
BEGIN
  SELECT `List As` INTO p_list_as FROM Location WHERE LocationID = p_location_id;
END$$

CREATE OR REPLACE PROCEDURE spLocationSelectDescription(IN p_location_id INT, OUT p_description VARCHAR(4000))
BEGIN
  SELECT Description INTO p_description FROM Location WHERE LocationID = p_location_id;
END$$

CREATE OR REPLACE PROCEDURE spLocationUpdateDescription(IN p_location_id INT, IN p_description VARCHAR(4000))
BEGIN
  UPDATE Location SET Description = COALESCE(p_description, '') WHERE LocationID = p_location_id;
END$$

CREATE OR REPLACE PROCEDURE spLocationSelect(IN p_location_id INT)
BEGIN
  SELECT LocationID, Assistant, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `EEO Unit`, Description, `List As`
    FROM Location WHERE LocationID = p_location_id;
END$$

CREATE OR REPLACE PROCEDURE spLocationList()
BEGIN
  SELECT LocationID, Assistant, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `EEO Unit`, Description, `List As`
    FROM Location ORDER BY `List As`;
END$$

-- Locations whose name, address, city, state, ZIP or country contains @text.
CREATE OR REPLACE PROCEDURE spLocationFind(IN p_text VARCHAR(50))
BEGIN
  SELECT LocationID, Assistant, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `EEO Unit`, Description, `List As`
    FROM Location
   WHERE CONCAT_WS(' ', `List As`, Address, `Address (cont.)`, City, State, ZIP, Country) LIKE CONCAT('%', COALESCE(p_text, ''), '%')
   ORDER BY `List As`;
END$$

CREATE OR REPLACE PROCEDURE spLocationListAsListItems(IN p_exclude_empty BOOL)
BEGIN
  SELECT l.`List As`, l.LocationID FROM Location l
   WHERE COALESCE(p_exclude_empty, 0) = 0 OR EXISTS (SELECT * FROM Employee e WHERE e.LocationID = l.LocationID)
   ORDER BY l.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spLocationSelectForEmployee(IN p_ListItem_id INT)
BEGIN
  SELECT l.`List As` AS Location, l.LocationID FROM Employee e JOIN Location l ON l.LocationID = e.LocationID
   WHERE e.EmployeeID = p_ListItem_id;
END$$

CREATE OR REPLACE PROCEDURE spLocationRaceEEOList(IN p_location_id INT)
BEGIN
  SELECT LocationID, RaceID, Male, `Previous Count` FROM LocationRaceEEO
   WHERE p_location_id IS NULL OR LocationID = p_location_id ORDER BY LocationID, RaceID, Male;
END$$

-- Keeps the count reported last time for a location, race and sex.
CREATE OR REPLACE PROCEDURE spLocationRaceEEOUpdate(IN p_location_id INT, IN p_race_id INT, IN p_male BOOL, IN p_previous_count INT)
BEGIN
  INSERT INTO LocationRaceEEO (LocationID, RaceID, Male, `Previous Count`) VALUES (p_location_id, p_race_id, p_male, p_previous_count)
    ON DUPLICATE KEY UPDATE `Previous Count` = p_previous_count;
END$$

-- Places

-- Inserts a place and returns its id; with @place_id given, updates that place instead.
CREATE OR REPLACE PROCEDURE spPlaceInsert(IN p_fax VARCHAR(50), IN p_phone VARCHAR(50), IN p_address VARCHAR(50), IN p_address2 VARCHAR(50),
  IN p_city VARCHAR(50), IN p_county VARCHAR(50), IN p_state VARCHAR(50), IN p_zip VARCHAR(50), IN p_country VARCHAR(50),
  IN p_list_as VARCHAR(50), IN p_note VARCHAR(4000), INOUT p_place_id INT)
BEGIN
  IF p_place_id IS NULL THEN
    INSERT INTO Place (Fax, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `List As`, Note)
    VALUES (COALESCE(p_fax, ''), COALESCE(p_phone, ''), COALESCE(p_address, ''), COALESCE(p_address2, ''), COALESCE(p_city, ''),
      COALESCE(p_county, ''), COALESCE(p_state, ''), COALESCE(p_zip, ''), COALESCE(p_country, ''), COALESCE(p_list_as, ''), COALESCE(p_note, ''));
    SET p_place_id = LAST_INSERT_ID();
  ELSE
    UPDATE Place SET Fax = COALESCE(p_fax, ''), Phone = COALESCE(p_phone, ''), Address = COALESCE(p_address, ''),
      `Address (cont.)` = COALESCE(p_address2, ''), City = COALESCE(p_city, ''), County = COALESCE(p_county, ''),
      State = COALESCE(p_state, ''), ZIP = COALESCE(p_zip, ''), Country = COALESCE(p_country, ''),
      `List As` = COALESCE(p_list_as, ''), Note = COALESCE(p_note, '')
     WHERE PlaceID = p_place_id;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spPlaceList(IN p_class_mask INT, IN p_active_class_mask INT)
BEGIN
  SELECT PlaceID, Fax, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `List As`, Note
    FROM Place ORDER BY `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPlaceSelect(IN p_place_id INT)
BEGIN
  SELECT PlaceID, Fax, Phone, Address, `Address (cont.)`, City, County, State, ZIP, Country, `List As`, Note
    FROM Place WHERE PlaceID = p_place_id;
END$$

-- Subfolders

CREATE OR REPLACE PROCEDURE spSubfolderInsert(IN p_options INT, IN p_attribute_id INT, IN p_subfolder VARCHAR(50), OUT p_subfolder_id INT)
BEGIN
  INSERT INTO Subfolder (Subfolder, Options, AttributeID) VALUES (p_subfolder, COALESCE(p_options, 0), p_attribute_id);
  SET p_subfolder_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spSubfolderUpdate(IN p_subfolder_id INT, IN p_options INT, IN p_attribute_id INT, IN p_subfolder VARCHAR(50))
BEGIN
  UPDATE Subfolder SET Subfolder = p_subfolder, Options = COALESCE(p_options, Options), AttributeID = p_attribute_id
   WHERE SubfolderID = p_subfolder_id;
END$$

CREATE OR REPLACE PROCEDURE spSubfolderDelete(IN p_subfolder_id INT)
BEGIN
  DELETE FROM Subfolder WHERE SubfolderID = p_subfolder_id;
END$$

-- Secondary person fields: the fields shown under a person's name in lists (none chosen by default).
CREATE OR REPLACE PROCEDURE spPersonListSecondaryFields()
BEGIN
  SELECT `Column Name`, TypeID, FieldID FROM PersonSecondaryField ORDER BY `Order`;
END$$

CREATE OR REPLACE PROCEDURE spPersonListSecondaryText()
BEGIN
  SELECT TypeID, FieldID, fnInt(15) AS Permission, `Column Name` AS Value FROM PersonSecondaryField ORDER BY `Order`;
END$$

DELIMITER ;

CREATE TABLE IF NOT EXISTS PersonSecondaryField (
  FieldID INT NOT NULL,
  TypeID INT NOT NULL DEFAULT 0,
  `Column Name` VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (TypeID, FieldID)
);
