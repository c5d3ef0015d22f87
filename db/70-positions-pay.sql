-- Positions and pay: employment statuses, position statuses, FLSA statuses, job categories, pay
-- tables with their grades, steps and hourly rates, positions, the position history and the
-- compensation history of employees with its start and stop events and adjustments, and the
-- compensation and turnover reports (MariaDB dialect, database IHR). Loaded after db/00-32
-- (Person, Employee, EmployeeStatus, Period, TempX, ReportColumn, day-number helpers).

CREATE TABLE IF NOT EXISTS EmploymentStatus (
  StatusID INT AUTO_INCREMENT PRIMARY KEY,
  Status VARCHAR(50) NOT NULL,
  `Full Time` BOOL NOT NULL DEFAULT 0,
  CONSTRAINT IX_EmploymentStatus_Status UNIQUE (Status),
  CONSTRAINT CK_EmploymentStatus_StatusNotBlank CHECK (Status <> '')
);
INSERT IGNORE INTO EmploymentStatus (StatusID, Status, `Full Time`) VALUES
  (1, 'Full time', 1), (2, 'Part time', 0), (3, 'Temporary', 0), (4, 'Contractor', 0);
ALTER TABLE EmployeeStatus ADD CONSTRAINT FK_EmployeeStatus_Status FOREIGN KEY IF NOT EXISTS (StatusID) REFERENCES EmploymentStatus (StatusID);

CREATE TABLE IF NOT EXISTS PositionStatus (
  StatusID INT AUTO_INCREMENT PRIMARY KEY,
  Status VARCHAR(50) NOT NULL,
  CONSTRAINT IX_PositionStatus_Status UNIQUE (Status),
  CONSTRAINT CK_PositionStatus_StatusNotBlank CHECK (Status <> '')
);
INSERT IGNORE INTO PositionStatus (StatusID, Status) VALUES (1, 'Approved'), (2, 'Proposed'), (3, 'Frozen');

CREATE TABLE IF NOT EXISTS FLSA (
  FLSAID INT AUTO_INCREMENT PRIMARY KEY,
  Exempt BOOL NOT NULL DEFAULT 0,
  Status VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_FLSA_Status UNIQUE (Status),
  CONSTRAINT CK_FLSA_Blank CHECK (Status <> '')
);
INSERT IGNORE INTO FLSA (FLSAID, Exempt, Status, `Order`) VALUES (1, 0, 'Non-exempt', 1), (2, 1, 'Exempt', 2);

-- Report Row is the EEO-1 job category (1-10) the category is reported under.
CREATE TABLE IF NOT EXISTS JobCategory (
  CategoryID INT AUTO_INCREMENT PRIMARY KEY,
  Category VARCHAR(50) NOT NULL,
  `Report Row` INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_JobCategory_Category UNIQUE (Category),
  CONSTRAINT CK_JobCategory_CategoryNotBlank CHECK (Category <> '')
);
INSERT IGNORE INTO JobCategory (CategoryID, Category, `Report Row`) VALUES
  (1, 'Executive/Senior Level Officials and Managers', 1), (2, 'First/Mid-Level Officials and Managers', 2),
  (3, 'Professionals', 3), (4, 'Technicians', 4), (5, 'Sales Workers', 5), (6, 'Administrative Support Workers', 6),
  (7, 'Craft Workers', 7), (8, 'Operatives', 8), (9, 'Laborers and Helpers', 9), (10, 'Service Workers', 10);

CREATE TABLE IF NOT EXISTS PayTable (
  PayTableID INT AUTO_INCREMENT PRIMARY KEY,
  `Pay Table` VARCHAR(50) NOT NULL,
  CONSTRAINT IX_PayTable_Duplicate UNIQUE (`Pay Table`),
  CONSTRAINT CK_PayTable_BlankPayTable CHECK (`Pay Table` <> '')
);
CREATE TABLE IF NOT EXISTS PayGrade (
  PayGradeID INT AUTO_INCREMENT PRIMARY KEY,
  PayTableID INT NOT NULL,
  `Pay Grade` VARCHAR(15) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_PayGrade_NameNotUnique UNIQUE (PayTableID, `Pay Grade`),
  CONSTRAINT CK_PayGrade_NameRequired CHECK (`Pay Grade` <> ''),
  CONSTRAINT FK_PayGrade_PayTable FOREIGN KEY (PayTableID) REFERENCES PayTable (PayTableID) ON DELETE CASCADE
);
CREATE TABLE IF NOT EXISTS PayStep (
  PayStepID INT AUTO_INCREMENT PRIMARY KEY,
  PayTableID INT NOT NULL,
  `Pay Step` VARCHAR(15) NOT NULL,
  `Seniority Months` INT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_PayStep_BlankStep CHECK (`Pay Step` <> ''),
  CONSTRAINT FK_PayStep_PayTable FOREIGN KEY (PayTableID) REFERENCES PayTable (PayTableID) ON DELETE CASCADE
);
-- The hourly rate of a grade at a step.
CREATE TABLE IF NOT EXISTS Pay (
  PayGradeID INT NOT NULL,
  PayStepID INT NOT NULL,
  Rate DECIMAL(19,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (PayGradeID, PayStepID),
  CONSTRAINT FK_Pay_PayGrade FOREIGN KEY (PayGradeID) REFERENCES PayGrade (PayGradeID) ON DELETE CASCADE,
  CONSTRAINT FK_Pay_PayStep FOREIGN KEY (PayStepID) REFERENCES PayStep (PayStepID) ON DELETE CASCADE
);
INSERT IGNORE INTO PayTable (PayTableID, `Pay Table`) VALUES (1, 'Standard');
INSERT IGNORE INTO PayGrade (PayGradeID, PayTableID, `Pay Grade`, `Order`) VALUES (1, 1, 'N/A', 0);
INSERT IGNORE INTO PayStep (PayStepID, PayTableID, `Pay Step`, `Order`) VALUES (1, 1, 'N/A', 0);
INSERT IGNORE INTO Pay (PayGradeID, PayStepID, Rate) VALUES (1, 1, 0);

CREATE TABLE IF NOT EXISTS Position (
  PositionID INT AUTO_INCREMENT PRIMARY KEY,
  CategoryID INT NOT NULL,
  StatusID INT NOT NULL,
  PayGradeID INT NOT NULL,
  FTE DECIMAL(9,4) NOT NULL DEFAULT 1,
  `Job Title` VARCHAR(50) NOT NULL,
  Note VARCHAR(2000) NOT NULL DEFAULT '',
  `Job Description` TEXT NOT NULL,
  `Other Compensation` VARCHAR(2000) NOT NULL DEFAULT '',
  Active BOOL NOT NULL DEFAULT 1,
  `Workers Comp Code` VARCHAR(50) NOT NULL DEFAULT '',
  FLSAID INT NOT NULL DEFAULT 1,
  `Seconds per Week` INT NOT NULL DEFAULT 144000,
  `Position Number` VARCHAR(50) NOT NULL DEFAULT '',
  `Pay Range Minimum` DECIMAL(19,4) NULL,
  `Pay Range Maximum` DECIMAL(19,4) NULL,
  PayRangePeriodID INT NOT NULL DEFAULT 512,
  CONSTRAINT IX_Position_JobTitle UNIQUE (`Job Title`, `Position Number`),
  CONSTRAINT CK_Position_BlankJobTitle CHECK (`Job Title` <> ''),
  CONSTRAINT CK_Position_FTE CHECK (FTE BETWEEN 0.01 AND 2),
  CONSTRAINT FK_Position_JobCategory FOREIGN KEY (CategoryID) REFERENCES JobCategory (CategoryID),
  CONSTRAINT FK_Position_PositionStatus FOREIGN KEY (StatusID) REFERENCES PositionStatus (StatusID),
  CONSTRAINT FK_Position_PayGrade FOREIGN KEY (PayGradeID) REFERENCES PayGrade (PayGradeID),
  CONSTRAINT FK_Position_FLSA FOREIGN KEY (FLSAID) REFERENCES FLSA (FLSAID)
);

-- The positions an employee held.
CREATE TABLE IF NOT EXISTS EmployeePosition (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  PositionID INT NOT NULL,
  Start DATETIME NOT NULL,
  Stop DATETIME NULL,
  CONSTRAINT CK_EmployeePosition_StopPreceedsStart CHECK (Stop IS NULL OR Stop >= Start),
  CONSTRAINT FK_EmployeePosition_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeePosition_Position FOREIGN KEY (PositionID) REFERENCES Position (PositionID)
);

-- What starts and what ends a stretch of compensation (a hire, a raise, a termination); flag 1 is
-- hire for a start event and termination for a stop event.
CREATE TABLE IF NOT EXISTS EmployeeCompensationEventStart (
  EventID INT AUTO_INCREMENT PRIMARY KEY,
  Event VARCHAR(50) NOT NULL,
  Flags INT NOT NULL DEFAULT 0,
  `Order` INT NOT NULL DEFAULT 0
);
INSERT IGNORE INTO EmployeeCompensationEventStart (EventID, Event, Flags, `Order`) VALUES
  (1, 'Hire', 1, 1), (2, 'Raise', 0, 2), (3, 'Promotion', 0, 3), (4, 'Transfer', 0, 4);
CREATE TABLE IF NOT EXISTS EmployeeCompensationEventStop (
  EventID INT AUTO_INCREMENT PRIMARY KEY,
  Event VARCHAR(50) NOT NULL,
  Flags INT NOT NULL DEFAULT 0,
  `Order` INT NOT NULL DEFAULT 0
);
INSERT IGNORE INTO EmployeeCompensationEventStop (EventID, Event, Flags, `Order`) VALUES
  (1, 'Terminated', 1, 1), (2, 'Raise', 0, 2), (3, 'Promotion', 0, 3), (4, 'Transfer', 0, 4);

CREATE TABLE IF NOT EXISTS EmployeeCompensation (
  CompensationID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  EmploymentStatusID INT NOT NULL,
  PeriodID INT NOT NULL,
  Budgeted BOOL NOT NULL DEFAULT 0,
  Start DATETIME NOT NULL,
  Stop DATETIME NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  `Base Pay` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Other Compensation` VARCHAR(4000) NOT NULL DEFAULT '',
  PositionID INT NOT NULL,
  PayStepID INT NOT NULL DEFAULT 1,
  StartEventID INT NOT NULL DEFAULT 1,
  StopEventID INT NULL,
  CONSTRAINT CK_EmployeeCompensation_StartStop CHECK (Stop IS NULL OR Stop >= Start),
  CONSTRAINT CK_EmployeeCompensation_BasePayOutOfRange CHECK (`Base Pay` >= 0 AND `Base Pay` <= 10000000000),
  CONSTRAINT CK_EmployeeCompensation_PayStepLessThan1 CHECK (PayStepID >= 1),
  CONSTRAINT FK_EmployeeCompensation_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeCompensation_EmploymentStatus FOREIGN KEY (EmploymentStatusID) REFERENCES EmploymentStatus (StatusID),
  CONSTRAINT FK_EmployeeCompensation_Period FOREIGN KEY (PeriodID) REFERENCES Period (PeriodID),
  CONSTRAINT FK_EmployeeCompensation_Position FOREIGN KEY (PositionID) REFERENCES Position (PositionID),
  CONSTRAINT FK_EmployeeCompensation_PayStep FOREIGN KEY (PayStepID) REFERENCES PayStep (PayStepID),
  CONSTRAINT FK_EmployeeCompensation_StartEventID FOREIGN KEY (StartEventID) REFERENCES EmployeeCompensationEventStart (EventID),
  CONSTRAINT FK_EmployeeCompensation_StopEventID FOREIGN KEY (StopEventID) REFERENCES EmployeeCompensationEventStop (EventID)
);

-- Adjustments and bonuses (a period: recurring; none: one time) and their range per compensation.
CREATE TABLE IF NOT EXISTS CompensationAdjustment (
  AdjustmentID INT AUTO_INCREMENT PRIMARY KEY,
  Adjustment VARCHAR(50) NOT NULL,
  PeriodID INT NULL,
  CONSTRAINT IX_CompensationAdjustment_Unique UNIQUE (Adjustment),
  CONSTRAINT CK_CompensationAdjustment_Blank CHECK (Adjustment <> ''),
  CONSTRAINT FK_CompensationAdjustment_Period FOREIGN KEY (PeriodID) REFERENCES Period (PeriodID)
);
CREATE TABLE IF NOT EXISTS EmployeeCompensationAdjustment (
  CompensationID INT NOT NULL,
  AdjustmentID INT NOT NULL,
  `Minimum Adjustment` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Maximum Adjustment` DECIMAL(19,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (CompensationID, AdjustmentID),
  CONSTRAINT CK_EmployeeCompensationAdjustment_MaxLessThanMin CHECK (`Maximum Adjustment` >= `Minimum Adjustment`),
  CONSTRAINT FK_EmployeeCompensationAdjustment_EmployeeCompensation FOREIGN KEY (CompensationID) REFERENCES EmployeeCompensation (CompensationID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeCompensationAdjustment_CompensationAdjustment FOREIGN KEY (AdjustmentID) REFERENCES CompensationAdjustment (AdjustmentID) ON DELETE CASCADE
);

-- The columns a custom report on the compensation history can show.
INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spEmployeeCompensationListReportColumns', 1, 'Employee', 'Employee', 'Doe, John', 'Name'),
  ('spEmployeeCompensationListReportColumns', 2, 'Employee Full Name', 'Employee Full Name', 'John Doe', 'Name'),
  ('spEmployeeCompensationListReportColumns', 3, 'Annualized Pay', 'Annualized Pay', '', 'Compensation'),
  ('spEmployeeCompensationListReportColumns', 4, 'Hourly Pay', 'Hourly Pay', '', 'Compensation'),
  ('spEmployeeCompensationListReportColumns', 5, 'Base Pay', 'Base Pay', '', 'Compensation'),
  ('spEmployeeCompensationListReportColumns', 6, 'Period', 'Pay Period', 'Hourly', 'Compensation'),
  ('spEmployeeCompensationListReportColumns', 7, 'Receives Other Compensation', 'Receives Other Compensation', 'Yes', 'Compensation'),
  ('spEmployeeCompensationListReportColumns', 8, 'Employment Status', 'Employment Status', '', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 9, 'FLSA Exempt', 'FLSA Exempt', 'Yes', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 10, 'Job Title', 'Job Title', '', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 11, 'Pay Grade', 'Pay Grade', '', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 12, 'Pay Step', 'Pay Step', '', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 13, 'Note', 'Note', '', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 14, 'Status', 'Position Status', '', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 15, 'Start', 'Start Date', 'Jan 20 2000', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 16, 'Stop', 'Stop Date', 'Jan 14 2000', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 17, 'Start Event', 'Start Event', 'Hire', 'Employment'),
  ('spEmployeeCompensationListReportColumns', 18, 'Stop Event', 'Stop Event', 'Terminated', 'Employment');

DELIMITER $$

-- ---------------------------------------------------------------- pay arithmetic

-- The paid seconds of a payroll period (PeriodEnum) for a 40-hour week and a 52-week year, and
-- whether the period's pay follows the weekly hours (the periods longer than a day) or not.
CREATE OR REPLACE FUNCTION fnPayPeriodSeconds(p_period_id INT) RETURNS INT DETERMINISTIC
BEGIN
  RETURN CASE p_period_id WHEN 1 THEN 14976000 WHEN 2 THEN 7488000 WHEN 4 THEN 3744000 WHEN 8 THEN 1248000
    WHEN 16 THEN 624000 WHEN 32 THEN 312000 WHEN 64 THEN 288000 WHEN 128 THEN 144000 WHEN 256 THEN 28800
    WHEN 512 THEN 3600 WHEN 1024 THEN 1872000 ELSE 0 END;
END$$

-- Pay for one period as pay for another, for a job of @fte40 times a 40-hour week.
CREATE OR REPLACE FUNCTION fnPayConvert(p_fte40 DECIMAL(19,6), p_pay DECIMAL(19,4), p_source INT, p_target INT) RETURNS DECIMAL(19,4) DETERMINISTIC
BEGIN
  DECLARE v_source DECIMAL(30,6) DEFAULT fnPayPeriodSeconds(p_source) * IF(p_source IN (256, 512), 1, p_fte40);
  DECLARE v_target DECIMAL(30,6) DEFAULT fnPayPeriodSeconds(p_target) * IF(p_target IN (256, 512), 1, p_fte40);
  IF p_pay IS NULL OR v_source = 0 OR v_target = 0 THEN RETURN 0; END IF;
  RETURN p_pay * v_target / v_source;
END$$

CREATE OR REPLACE FUNCTION fnPositionFTE40(p_position_id INT) RETURNS DECIMAL(19,6) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT `Seconds per Week` / 144000 FROM Position WHERE PositionID = p_position_id), 1);
END$$

CREATE OR REPLACE FUNCTION fnCompensationPay(p_compensation_id INT, p_target INT) RETURNS DECIMAL(19,4) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT fnPayConvert(fnPositionFTE40(PositionID), `Base Pay`, PeriodID, p_target)
                     FROM EmployeeCompensation WHERE CompensationID = p_compensation_id), 0);
END$$

-- An employee's compensation on a day: the last one begun by then (the first one when none had).
CREATE OR REPLACE FUNCTION fnCompensationOn(p_employee_id INT, p_day DATETIME) RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT CompensationID FROM EmployeeCompensation WHERE EmployeeID = p_employee_id
           ORDER BY Start <= p_day DESC, IF(Start <= p_day, Start, NULL) DESC, Start, CompensationID DESC LIMIT 1);
END$$

CREATE OR REPLACE FUNCTION fnPayGradeRange(p_grade_id INT, p_seconds_per_week INT) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  DECLARE v_min, v_max DECIMAL(19,4);
  SELECT MIN(Rate), MAX(Rate) INTO v_min, v_max FROM Pay WHERE PayGradeID = p_grade_id AND Rate > 0;
  IF v_min IS NULL THEN RETURN ''; END IF;
  RETURN CONCAT(FORMAT(v_min * p_seconds_per_week * 52 / 3600, 0), ' - ', FORMAT(v_max * p_seconds_per_week * 52 / 3600, 0));
END$$

-- db/20's placeholders, now over the compensation history (@what as db/20 names it, any case;
-- pay: 'annualized', 'hourly...' or 'daily...').
CREATE OR REPLACE FUNCTION fnPeopleCompensationText(p_employee_id INT, p_what VARCHAR(20)) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT fnCompensationOn(p_employee_id, NOW());
  IF v_id IS NULL THEN RETURN ''; END IF;
  RETURN COALESCE((SELECT CASE p_what WHEN 'position' THEN p.`Job Title` WHEN 'last position' THEN p.`Job Title` WHEN 'job title' THEN p.`Job Title`
                            WHEN 'pay grade' THEN g.`Pay Grade` WHEN 'pay step' THEN s.`Pay Step` WHEN 'position status' THEN ps.Status END
                     FROM EmployeeCompensation c JOIN Position p ON p.PositionID = c.PositionID
                     JOIN PayGrade g ON g.PayGradeID = p.PayGradeID JOIN PayStep s ON s.PayStepID = c.PayStepID
                     JOIN PositionStatus ps ON ps.StatusID = p.StatusID WHERE c.CompensationID = v_id), '');
END$$

CREATE OR REPLACE FUNCTION fnPeopleCompensationPay(p_employee_id INT, p_what VARCHAR(20)) RETURNS DECIMAL(19,4) READS SQL DATA
BEGIN
  RETURN fnCompensationPay(fnCompensationOn(p_employee_id, NOW()), IF(p_what LIKE 'hourly%', 512, IF(p_what LIKE 'daily%', 256, 2)));
END$$

CREATE OR REPLACE FUNCTION fnPeopleLastPositionID(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT PositionID FROM EmployeeCompensation WHERE CompensationID = fnCompensationOn(p_employee_id, NOW()));
END$$

CREATE OR REPLACE FUNCTION fnPeoplePositionStatusID(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT StatusID FROM Position WHERE PositionID = fnPeopleLastPositionID(p_employee_id));
END$$

CREATE OR REPLACE FUNCTION fnPeopleEEOJobCategory(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT j.`Report Row` FROM Position p JOIN JobCategory j ON j.CategoryID = p.CategoryID
           WHERE p.PositionID = fnPeopleLastPositionID(p_employee_id));
END$$

CREATE OR REPLACE FUNCTION fnCompensationReadable(p_employee_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_employee_id, 1024) & 1) <> 0;
END$$

-- ---------------------------------------------------------------- employment statuses

CREATE OR REPLACE PROCEDURE spEmploymentStatusInsert(IN p_status VARCHAR(50), OUT p_status_id INT)
BEGIN
  INSERT INTO EmploymentStatus (Status) VALUES (p_status);
  SET p_status_id = LAST_INSERT_ID();
  CALL spAuditWrite(37, 4, 'Employment status added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spEmploymentStatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50))
BEGIN
  UPDATE EmploymentStatus SET Status = p_status WHERE StatusID = p_status_id;
  CALL spAuditWrite(37, 2, 'Employment status changed', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spEmploymentStatusDelete(IN p_status_id INT)
BEGIN
  SET @audit_text = (SELECT `Status` FROM `EmploymentStatus` WHERE `StatusID` = p_status_id);
  DELETE FROM EmploymentStatus WHERE StatusID = p_status_id;
  CALL spAuditWrite(37, 8, 'Employment status deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spEmploymentStatuseselect(IN p_status_id INT)
BEGIN
  SELECT Status, StatusID FROM EmploymentStatus WHERE StatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spEmploymentStatusList(IN p_exclude_unused BOOL)
BEGIN
  SELECT Status, StatusID FROM EmploymentStatus s
   WHERE NOT COALESCE(p_exclude_unused, 0)
      OR EXISTS (SELECT * FROM EmployeeCompensation c WHERE c.EmploymentStatusID = s.StatusID)
      OR EXISTS (SELECT * FROM EmployeeStatus e WHERE e.StatusID = s.StatusID)
   ORDER BY Status;
END$$

CREATE OR REPLACE PROCEDURE spEmploymentStatusGetStatusFromStatusID(IN p_status_id INT, OUT p_status VARCHAR(50))
BEGIN
  SET p_status = (SELECT Status FROM EmploymentStatus WHERE StatusID = p_status_id);
END$$

CREATE OR REPLACE PROCEDURE spEmploymentStatusGetFullTime(OUT p_status_id INT)
BEGIN
  SET p_status_id = (SELECT StatusID FROM EmploymentStatus ORDER BY `Full Time` DESC, StatusID LIMIT 1);
END$$

-- ---------------------------------------------------------------- position statuses

CREATE OR REPLACE PROCEDURE spPositionStatusInsert(IN p_status VARCHAR(50), OUT p_status_id INT)
BEGIN
  INSERT INTO PositionStatus (Status) VALUES (p_status);
  SET p_status_id = LAST_INSERT_ID();
  CALL spAuditWrite(36, 4, 'Position status added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spPositionStatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50))
BEGIN
  UPDATE PositionStatus SET Status = p_status WHERE StatusID = p_status_id;
  CALL spAuditWrite(36, 2, 'Position status changed', NULL, p_status);
END$$

-- Positions of the status move to @assign_orphans_to_status_id first when one is given.
CREATE OR REPLACE PROCEDURE spPositionStatusDelete(IN p_status_id INT, IN p_assign_orphans_to_status_id INT)
BEGIN
  IF p_assign_orphans_to_status_id IS NOT NULL THEN
    UPDATE Position SET StatusID = p_assign_orphans_to_status_id WHERE StatusID = p_status_id;
  END IF;
  SET @audit_text = (SELECT `Status` FROM `PositionStatus` WHERE `StatusID` = p_status_id);
  DELETE FROM PositionStatus WHERE StatusID = p_status_id;
  CALL spAuditWrite(36, 8, 'Position status deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spPositionStatusSelect(IN p_status_id INT)
BEGIN
  SELECT Status, StatusID FROM PositionStatus WHERE StatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spPositionStatusList()
BEGIN
  SELECT Status, StatusID FROM PositionStatus ORDER BY Status;
END$$

CREATE OR REPLACE PROCEDURE spPositionStatusGetStatusFromStatusID(IN p_status_id INT, OUT p_status VARCHAR(50))
BEGIN
  SET p_status = (SELECT Status FROM PositionStatus WHERE StatusID = p_status_id);
END$$

CREATE OR REPLACE PROCEDURE spPositionStatusGetFirst(OUT p_status_id INT)
BEGIN
  SET p_status_id = (SELECT MIN(StatusID) FROM PositionStatus);
END$$

-- ---------------------------------------------------------------- FLSA statuses

CREATE OR REPLACE PROCEDURE spFLSAInsert(IN p_exempt BOOL, IN p_status VARCHAR(50), IN p_order INT, OUT p_flsa_id INT)
BEGIN
  INSERT INTO FLSA (Exempt, Status, `Order`) VALUES (COALESCE(p_exempt, 0), p_status, COALESCE(p_order, 0));
  SET p_flsa_id = LAST_INSERT_ID();
  CALL spAuditWrite(50, 4, 'FLSA option added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spFLSAUpdate(IN p_flsa_id INT, IN p_exempt BOOL, IN p_status VARCHAR(50), IN p_order INT)
BEGIN
  UPDATE FLSA SET Exempt = COALESCE(p_exempt, 0), Status = p_status, `Order` = COALESCE(p_order, 0) WHERE FLSAID = p_flsa_id;
  CALL spAuditWrite(50, 2, 'FLSA option changed', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spFLSADelete(IN p_flsa_id INT)
BEGIN
  SET @audit_text = (SELECT `Status` FROM `FLSA` WHERE `FLSAID` = p_flsa_id);
  DELETE FROM FLSA WHERE FLSAID = p_flsa_id;
  CALL spAuditWrite(50, 8, 'FLSA option deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spFLSAX(IN p_flsa_id INT)
BEGIN
  SELECT FLSAID, Exempt, Status, `Order` FROM FLSA WHERE FLSAID = p_flsa_id;
END$$

CREATE OR REPLACE PROCEDURE spFLSAList(IN p_exempt BOOL)
BEGIN
  SELECT FLSAID, Exempt, Status, `Order` FROM FLSA WHERE p_exempt IS NULL OR Exempt = p_exempt ORDER BY `Order`, Status;
END$$

CREATE OR REPLACE PROCEDURE spFLSAGetFirst(IN p_exempt BOOL, OUT p_flsa_id INT)
BEGIN
  SET p_flsa_id = (SELECT FLSAID FROM FLSA WHERE p_exempt IS NULL OR Exempt = p_exempt ORDER BY `Order`, FLSAID LIMIT 1);
END$$

-- ---------------------------------------------------------------- job categories

-- @category_id is the new id on insert (the program sends it as an output) and the key on update.
CREATE OR REPLACE PROCEDURE spJobCategoryInsert(IN p_category VARCHAR(50), IN p_report_row INT, INOUT p_category_id INT)
BEGIN
  INSERT INTO JobCategory (Category, `Report Row`) VALUES (p_category, COALESCE(p_report_row, 0));
  SET p_category_id = LAST_INSERT_ID();
  CALL spAuditWrite(3, 4, 'Job category added', NULL, p_category);
END$$

CREATE OR REPLACE PROCEDURE spJobCategoryUpdate(IN p_category VARCHAR(50), IN p_report_row INT, IN p_category_id INT)
BEGIN
  UPDATE JobCategory SET Category = p_category, `Report Row` = COALESCE(p_report_row, `Report Row`) WHERE CategoryID = p_category_id;
  CALL spAuditWrite(3, 2, 'Job category changed', NULL, p_category);
END$$

CREATE OR REPLACE PROCEDURE spJobCategoryDelete(IN p_category_id INT)
BEGIN
  SET @audit_text = (SELECT `Category` FROM `JobCategory` WHERE `CategoryID` = p_category_id);
  DELETE FROM JobCategory WHERE CategoryID = p_category_id;
  CALL spAuditWrite(3, 8, 'Job category deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spJobCategoryList()
BEGIN
  SELECT Category, CategoryID, `Report Row` FROM JobCategory ORDER BY Category;
END$$

CREATE OR REPLACE PROCEDURE spJobCategoryGetFirst(OUT p_category_id INT)
BEGIN
  SET p_category_id = (SELECT CategoryID FROM JobCategory ORDER BY Category LIMIT 1);
END$$

-- ---------------------------------------------------------------- pay tables, grades, steps, rates

CREATE OR REPLACE PROCEDURE spPayTableInsert(IN p_table VARCHAR(50), OUT p_table_id INT)
BEGIN
  INSERT INTO PayTable (`Pay Table`) VALUES (p_table);
  SET p_table_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPayTableUpdate(IN p_table_id INT, IN p_table VARCHAR(50))
BEGIN
  UPDATE PayTable SET `Pay Table` = p_table WHERE PayTableID = p_table_id;
END$$

CREATE OR REPLACE PROCEDURE spPayTableDelete(IN p_table_id INT)
BEGIN
  DELETE FROM PayTable WHERE PayTableID = p_table_id;
END$$

CREATE OR REPLACE PROCEDURE spPayTableSelect(IN p_table_id INT)
BEGIN
  SELECT `Pay Table`, PayTableID FROM PayTable WHERE PayTableID = p_table_id;
END$$

CREATE OR REPLACE PROCEDURE spPayTableList()
BEGIN
  SELECT `Pay Table`, PayTableID FROM PayTable ORDER BY `Pay Table`;
END$$

CREATE OR REPLACE PROCEDURE spPayGradeInsert(IN p_table_id INT, IN p_grade VARCHAR(15), IN p_order INT, OUT p_grade_id INT)
BEGIN
  INSERT INTO PayGrade (PayTableID, `Pay Grade`, `Order`) VALUES (p_table_id, p_grade, COALESCE(p_order, 0));
  SET p_grade_id = LAST_INSERT_ID();
  CALL spAuditWrite(33, 4, 'Pay grade added', NULL, p_grade);
END$$

CREATE OR REPLACE PROCEDURE spPayGradeUpdate(IN p_grade_id INT, IN p_grade VARCHAR(15), IN p_order INT)
BEGIN
  UPDATE PayGrade SET `Pay Grade` = p_grade, `Order` = COALESCE(p_order, 0) WHERE PayGradeID = p_grade_id;
  CALL spAuditWrite(33, 2, 'Pay grade changed', NULL, p_grade);
END$$

CREATE OR REPLACE PROCEDURE spPayGradeDelete(IN p_grade_id INT)
BEGIN
  SET @audit_text = (SELECT `Pay Grade` FROM `PayGrade` WHERE `PayGradeID` = p_grade_id);
  DELETE FROM PayGrade WHERE PayGradeID = p_grade_id;
  CALL spAuditWrite(33, 8, 'Pay grade deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spPayGradeSelect(IN p_grade_id INT)
BEGIN
  SELECT `Pay Grade`, `Order`, PayGradeID, PayTableID FROM PayGrade WHERE PayGradeID = p_grade_id;
END$$

CREATE OR REPLACE PROCEDURE spPayGradeList(IN p_table_id INT)
BEGIN
  SELECT `Pay Grade`, `Order`, PayGradeID, PayTableID FROM PayGrade
   WHERE p_table_id IS NULL OR PayTableID = p_table_id ORDER BY PayTableID, `Order`, `Pay Grade`;
END$$

CREATE OR REPLACE PROCEDURE spPayGradeCount(IN p_table_id INT, OUT p_count INT)
BEGIN
  SET p_count = (SELECT COUNT(*) FROM PayGrade WHERE PayTableID = p_table_id);
END$$

CREATE OR REPLACE PROCEDURE spPayGradeGetFirst(OUT p_grade_id INT)
BEGIN
  SET p_grade_id = (SELECT PayGradeID FROM PayGrade ORDER BY PayTableID, `Order`, PayGradeID LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spPayGradeGetPayGradeFromPayGradeID(IN p_pay_grade_id INT, OUT p_pay_grade VARCHAR(50))
BEGIN
  SET p_pay_grade = (SELECT `Pay Grade` FROM PayGrade WHERE PayGradeID = p_pay_grade_id);
END$$

CREATE OR REPLACE PROCEDURE spPayStepInsert(IN p_table_id INT, IN p_months INT, IN p_step VARCHAR(15), IN p_order INT, OUT p_step_id INT)
BEGIN
  INSERT INTO PayStep (PayTableID, `Seniority Months`, `Pay Step`, `Order`) VALUES (p_table_id, p_months, p_step, COALESCE(p_order, 0));
  SET p_step_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPayStepUpdate(IN p_step_id INT, IN p_months INT, IN p_step VARCHAR(15), IN p_order INT)
BEGIN
  UPDATE PayStep SET `Seniority Months` = p_months, `Pay Step` = p_step, `Order` = COALESCE(p_order, 0) WHERE PayStepID = p_step_id;
END$$

CREATE OR REPLACE PROCEDURE spPayStepDelete(IN p_step_id INT)
BEGIN
  DELETE FROM PayStep WHERE PayStepID = p_step_id;
END$$

CREATE OR REPLACE PROCEDURE spPayStepSelect(IN p_step_id INT)
BEGIN
  SELECT `Seniority Months`, `Pay Step`, `Order`, PayStepID, PayTableID FROM PayStep WHERE PayStepID = p_step_id;
END$$

CREATE OR REPLACE PROCEDURE spPayStepList(IN p_table_id INT)
BEGIN
  SELECT `Seniority Months`, `Pay Step`, `Order`, PayStepID, PayTableID FROM PayStep
   WHERE p_table_id IS NULL OR PayTableID = p_table_id ORDER BY `Order`, `Pay Step`;
END$$

CREATE OR REPLACE PROCEDURE spPayStepCount(IN p_table_id INT, OUT p_count INT)
BEGIN
  SET p_count = (SELECT COUNT(*) FROM PayStep WHERE PayTableID = p_table_id);
END$$

CREATE OR REPLACE PROCEDURE spPayStepGetFirst(OUT p_step_id INT)
BEGIN
  SET p_step_id = (SELECT PayStepID FROM PayStep ORDER BY PayTableID, `Order`, PayStepID LIMIT 1);
END$$

-- The hourly rate of a grade at a step (same table), kept or replaced.
CREATE OR REPLACE PROCEDURE spPayUpdate(IN p_grade_id INT, IN p_step_id INT, IN p_rate DECIMAL(19,4))
BEGIN
  INSERT INTO Pay (PayGradeID, PayStepID, Rate) VALUES (p_grade_id, p_step_id, COALESCE(p_rate, 0))
    ON DUPLICATE KEY UPDATE Rate = COALESCE(p_rate, 0);
END$$

-- The grid of a pay table: one row per grade and step, ordered by grade, the rate first.
CREATE OR REPLACE PROCEDURE spPayList(IN p_table_id INT)
BEGIN
  SELECT CAST(COALESCE(y.Rate, 0) AS DECIMAL(19,4)) AS `Hourly Rate`, g.PayGradeID, g.`Pay Grade`, s.`Pay Step`, s.PayStepID
    FROM PayGrade g JOIN PayStep s ON s.PayTableID = g.PayTableID
    LEFT JOIN Pay y ON y.PayGradeID = g.PayGradeID AND y.PayStepID = s.PayStepID
   WHERE g.PayTableID = p_table_id
   ORDER BY g.`Order`, g.`Pay Grade`, g.PayGradeID, s.`Order`, s.`Pay Step`, s.PayStepID;
END$$

-- ---------------------------------------------------------------- positions

-- The annualized pay range: the position's own range when it has one, else its grade's hourly rates.
CREATE OR REPLACE VIEW vwPosition AS
SELECT p.PositionID, p.CategoryID, p.StatusID, p.PayGradeID, p.FTE, p.`Job Title`, p.Note, p.`Other Compensation`, p.Active,
       p.`Workers Comp Code`, p.`Job Description`, f.Exempt AS `FLSA Exempt`, g.`Pay Grade`, g.PayTableID, s.Status, j.Category,
       CAST(IF(p.`Pay Range Minimum` IS NULL, fnPayGradeRange(p.PayGradeID, p.`Seconds per Week`),
               CONCAT(FORMAT(fnPayConvert(p.`Seconds per Week` / 144000, p.`Pay Range Minimum`, p.PayRangePeriodID, 2), 0), ' - ',
                      FORMAT(fnPayConvert(p.`Seconds per Week` / 144000, p.`Pay Range Maximum`, p.PayRangePeriodID, 2), 0))) AS CHAR(100)) AS `Annualized Pay Range`,
       p.FLSAID, f.Status AS `FLSA Status`, p.`Seconds per Week`, p.`Position Number`, p.`Pay Range Minimum`, p.`Pay Range Maximum`, p.PayRangePeriodID
  FROM Position p JOIN FLSA f ON f.FLSAID = p.FLSAID JOIN PayGrade g ON g.PayGradeID = p.PayGradeID
  JOIN PositionStatus s ON s.StatusID = p.StatusID JOIN JobCategory j ON j.CategoryID = p.CategoryID$$

CREATE OR REPLACE PROCEDURE spPositionInsert(IN p_category_id INT, IN p_status_id INT, IN p_pay_grade_id INT, IN p_fte DECIMAL(9,4),
  IN p_job_title VARCHAR(50), IN p_note VARCHAR(2000), IN p_job_description TEXT, IN p_other_compensation VARCHAR(2000), IN p_active BOOL,
  IN p_workers_comp_code VARCHAR(50), IN p_flsa_id INT, IN p_seconds_per_week INT, IN p_position_number VARCHAR(50),
  IN p_pay_range_minimum DECIMAL(19,4), IN p_pay_range_maximum DECIMAL(19,4), IN p_pay_range_period_id INT, OUT p_position_id INT)
BEGIN
  INSERT INTO Position (CategoryID, StatusID, PayGradeID, FTE, `Job Title`, Note, `Job Description`, `Other Compensation`, Active,
                        `Workers Comp Code`, FLSAID, `Seconds per Week`, `Position Number`, `Pay Range Minimum`, `Pay Range Maximum`, PayRangePeriodID)
  VALUES (p_category_id, p_status_id, p_pay_grade_id, COALESCE(p_fte, 1), p_job_title, COALESCE(p_note, ''), COALESCE(p_job_description, ''),
          COALESCE(p_other_compensation, ''), COALESCE(p_active, 1), COALESCE(p_workers_comp_code, ''), COALESCE(p_flsa_id, 1),
          COALESCE(p_seconds_per_week, 144000), COALESCE(p_position_number, ''), p_pay_range_minimum, p_pay_range_maximum,
          COALESCE(p_pay_range_period_id, 512));
  SET p_position_id = LAST_INSERT_ID();
  CALL spAuditWrite(13, 4, 'Position added', NULL, p_job_title);
END$$

CREATE OR REPLACE PROCEDURE spPositionUpdate(IN p_position_id INT, IN p_category_id INT, IN p_status_id INT, IN p_pay_grade_id INT,
  IN p_fte DECIMAL(9,4), IN p_job_title VARCHAR(50), IN p_note VARCHAR(2000), IN p_job_description TEXT, IN p_other_compensation VARCHAR(2000),
  IN p_active BOOL, IN p_workers_comp_code VARCHAR(50), IN p_flsa_id INT, IN p_seconds_per_week INT, IN p_position_number VARCHAR(50),
  IN p_pay_range_minimum DECIMAL(19,4), IN p_pay_range_maximum DECIMAL(19,4), IN p_pay_range_period_id INT)
BEGIN
  UPDATE Position SET CategoryID = p_category_id, StatusID = p_status_id, PayGradeID = p_pay_grade_id, FTE = COALESCE(p_fte, 1),
         `Job Title` = p_job_title, Note = COALESCE(p_note, ''), `Job Description` = COALESCE(p_job_description, ''),
         `Other Compensation` = COALESCE(p_other_compensation, ''), Active = COALESCE(p_active, 1),
         `Workers Comp Code` = COALESCE(p_workers_comp_code, ''), FLSAID = COALESCE(p_flsa_id, FLSAID),
         `Seconds per Week` = COALESCE(p_seconds_per_week, `Seconds per Week`), `Position Number` = COALESCE(p_position_number, `Position Number`),
         `Pay Range Minimum` = p_pay_range_minimum, `Pay Range Maximum` = p_pay_range_maximum,
         PayRangePeriodID = COALESCE(p_pay_range_period_id, PayRangePeriodID)
   WHERE PositionID = p_position_id;
  CALL spAuditWrite(13, 2, 'Position changed', NULL, p_job_title);
END$$

-- The history that points at the position moves to @assign_orphans_to_position_id first when one is given.
CREATE OR REPLACE PROCEDURE spPositionDelete(IN p_position_id INT, IN p_assign_orphans_to_position_id INT)
BEGIN
  IF p_assign_orphans_to_position_id IS NOT NULL THEN
    UPDATE EmployeeCompensation SET PositionID = p_assign_orphans_to_position_id WHERE PositionID = p_position_id;
    UPDATE EmployeePosition SET PositionID = p_assign_orphans_to_position_id WHERE PositionID = p_position_id;
  END IF;
  SET @audit_text = (SELECT `Job Title` FROM `Position` WHERE `PositionID` = p_position_id);
  DELETE FROM Position WHERE PositionID = p_position_id;
  CALL spAuditWrite(13, 8, 'Position deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spPositionDeleteAll()
BEGIN
  DELETE FROM Position;
END$$

CREATE OR REPLACE PROCEDURE spPositionInactivate(IN p_position_id INT)
BEGIN
  UPDATE Position SET Active = 0 WHERE PositionID = p_position_id;
END$$

CREATE OR REPLACE PROCEDURE spPositionGetPositionFromPositionID(IN p_position_id INT, OUT p_position VARCHAR(50))
BEGIN
  SET p_position = (SELECT `Job Title` FROM Position WHERE PositionID = p_position_id);
END$$

-- The hourly rate of the position's grade at a step.
CREATE OR REPLACE PROCEDURE spPositionGetPay(IN p_position_id INT, IN p_step_id INT, OUT p_pay DECIMAL(19,4))
BEGIN
  SET p_pay = COALESCE((SELECT y.Rate FROM Position p JOIN Pay y ON y.PayGradeID = p.PayGradeID
                         WHERE p.PositionID = p_position_id AND y.PayStepID = p_step_id), 0);
END$$

CREATE OR REPLACE PROCEDURE spPositionSelect(IN p_position_id INT)
BEGIN
  SELECT * FROM vwPosition WHERE PositionID = p_position_id;
END$$

CREATE OR REPLACE PROCEDURE spPositionList(IN p_active BOOL, IN p_position_id INT, IN p_status_id INT)
BEGIN
  SELECT * FROM vwPosition
   WHERE (p_active IS NULL OR Active = p_active) AND (p_position_id IS NULL OR PositionID = p_position_id)
     AND (p_status_id IS NULL OR StatusID = p_status_id)
   ORDER BY `Job Title`, `Position Number`;
END$$

-- Active positions (or all), and the position given even when it is inactive.
CREATE OR REPLACE PROCEDURE spPositionListAsItems(IN p_active BOOL, IN p_position_id INT)
BEGIN
  SELECT `Job Title`, PositionID, `Pay Grade`, FTE, PayGradeID, PayTableID, `Seconds per Week`, `Position Number` FROM vwPosition
   WHERE p_active IS NULL OR Active = p_active OR PositionID = p_position_id
   ORDER BY `Job Title`, `Position Number`;
END$$

-- The employees of a batch in the positions they hold now, by position.
CREATE OR REPLACE PROCEDURE spPositionListFillingEmployees(IN p_batch_id INT)
BEGIN
  SELECT p.`Job Title`, p.`Position Number`, p.Status AS `Position Status`, p.Category AS `Job Category`, p.FTE,
         fnPersonListAs(c.EmployeeID) AS Employee, c.EmployeeID, c.Start, es.Status AS `Employment Status`, p.PositionID
    FROM TempX t JOIN EmployeeCompensation c ON c.CompensationID = fnCompensationOn(t.X, NOW())
    JOIN vwPosition p ON p.PositionID = c.PositionID JOIN EmploymentStatus es ON es.StatusID = c.EmploymentStatusID
   WHERE t.BatchID = p_batch_id AND (c.Stop IS NULL OR c.Stop >= CURDATE())
   ORDER BY p.`Job Title`, p.`Position Number`, Employee;
END$$

-- ---------------------------------------------------------------- position history

-- Stop is read as a day number since 1900 (NULL: still held).

CREATE OR REPLACE VIEW vwEmployeePosition AS
SELECT ep.ItemID, ep.PositionID, ep.Start, fnInt(fnDateToDay(ep.Stop)) AS Stop, ep.EmployeeID, pe.Period AS `Pay Range Period`,
       p.`Pay Range Minimum`, p.`Pay Range Maximum`,
       p.`Job Title`, g.`Pay Grade`, fnPersonListAs(ep.EmployeeID) AS Employee
  FROM EmployeePosition ep JOIN Position p ON p.PositionID = ep.PositionID JOIN PayGrade g ON g.PayGradeID = p.PayGradeID
  JOIN Period pe ON pe.PeriodID = p.PayRangePeriodID$$

-- A new position held from a day on; the position held until then ends the day before.
CREATE OR REPLACE PROCEDURE spEmployeePositionInsert(IN p_employee_id INT, IN p_position_id INT, IN p_start_day_past_1900 INT,
  IN p_stop_day_past_1900 INT, OUT p_item_id INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnPeopleDay(p_start_day_past_1900);
  UPDATE EmployeePosition SET Stop = DATE_SUB(v_start, INTERVAL 1 DAY)
   WHERE EmployeeID = p_employee_id AND Stop IS NULL AND Start < v_start;
  INSERT INTO EmployeePosition (EmployeeID, PositionID, Start, Stop)
  VALUES (p_employee_id, p_position_id, v_start, fnPeopleDay(p_stop_day_past_1900));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeePositionUpdate(IN p_item_id INT, IN p_position_id INT, IN p_start_day_past_1900 INT, IN p_stop_day_past_1900 INT)
BEGIN
  UPDATE EmployeePosition SET PositionID = p_position_id, Start = fnPeopleDay(p_start_day_past_1900), Stop = fnPeopleDay(p_stop_day_past_1900)
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeePositionDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeePosition WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeePositionSelect(IN p_item_id INT)
BEGIN
  SELECT * FROM vwEmployeePosition WHERE ItemID = p_item_id;
END$$

-- The positions held (employee -1: everyone's) at some time between two dates.
CREATE OR REPLACE PROCEDURE spEmployeePositionList(IN p_employee_id INT, IN p_start_date DATETIME, IN p_stop_date DATETIME)
BEGIN
  SELECT * FROM vwEmployeePosition
   WHERE (p_employee_id IS NULL OR p_employee_id = -1 OR EmployeeID = p_employee_id)
     AND (p_stop_date IS NULL OR Start <= p_stop_date) AND (p_start_date IS NULL OR Stop IS NULL OR Stop >= fnDateToDay(p_start_date))
   ORDER BY Employee, Start DESC;
END$$

CREATE OR REPLACE PROCEDURE spEmployeePositionGetLastOpen(IN p_employee_id INT, OUT p_item_id INT)
BEGIN
  SET p_item_id = (SELECT ItemID FROM EmployeePosition WHERE EmployeeID = p_employee_id AND Stop IS NULL ORDER BY Start DESC, ItemID DESC LIMIT 1);
END$$

-- ---------------------------------------------------------------- compensation events

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartInsert(IN p_event VARCHAR(50), IN p_flags INT, OUT p_event_id INT)
BEGIN
  INSERT INTO EmployeeCompensationEventStart (Event, Flags, `Order`)
  SELECT p_event, COALESCE(p_flags, 0), COALESCE(MAX(`Order`), 0) + 1 FROM EmployeeCompensationEventStart;
  SET p_event_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartUpdate(IN p_event_id INT, IN p_event VARCHAR(50), IN p_flags INT)
BEGIN
  UPDATE EmployeeCompensationEventStart SET Event = p_event, Flags = COALESCE(p_flags, 0) WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartDelete(IN p_event_id INT)
BEGIN
  DELETE FROM EmployeeCompensationEventStart WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartSelect(IN p_event_id INT)
BEGIN
  SELECT Flags, Event, `Order`, EventID FROM EmployeeCompensationEventStart WHERE EventID = p_event_id;
END$$

-- The start events in order; with flags, those having any of @or_flags and all of @and_flags, at
-- most @top of them; @default_id is the first start event.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartList(IN p_or_flags INT, IN p_and_flags INT, IN p_top INT, OUT p_default_id INT)
BEGIN
  DECLARE v_top INT DEFAULT IF(COALESCE(p_top, 0) <= 0, 2147483647, p_top);
  SET p_default_id = (SELECT EventID FROM EmployeeCompensationEventStart ORDER BY `Order`, EventID LIMIT 1);
  SELECT Flags, Event, `Order`, EventID FROM EmployeeCompensationEventStart
   WHERE (COALESCE(p_or_flags, 0) = 0 OR (Flags & p_or_flags) <> 0) AND (Flags & COALESCE(p_and_flags, 0)) = COALESCE(p_and_flags, 0)
   ORDER BY `Order`, EventID
   LIMIT v_top;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopInsert(IN p_event VARCHAR(50), IN p_flags INT, OUT p_event_id INT)
BEGIN
  INSERT INTO EmployeeCompensationEventStop (Event, Flags, `Order`)
  SELECT p_event, COALESCE(p_flags, 0), COALESCE(MAX(`Order`), 0) + 1 FROM EmployeeCompensationEventStop;
  SET p_event_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopUpdate(IN p_event_id INT, IN p_event VARCHAR(50), IN p_flags INT)
BEGIN
  UPDATE EmployeeCompensationEventStop SET Event = p_event, Flags = COALESCE(p_flags, 0) WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopDelete(IN p_event_id INT)
BEGIN
  DELETE FROM EmployeeCompensationEventStop WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopSelect(IN p_event_id INT)
BEGIN
  SELECT Flags, Event, `Order`, EventID FROM EmployeeCompensationEventStop WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopList()
BEGIN
  SELECT Flags, Event, `Order`, EventID FROM EmployeeCompensationEventStop ORDER BY `Order`, EventID;
END$$

-- Swaps an event with its neighbour above (-1) or below (1) in the order.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventMove(IN p_stop BOOL, IN p_event_id INT, IN p_direction INT)
BEGIN
  DECLARE v_order, v_other_id, v_other_order INT;
  IF p_stop THEN
    SELECT `Order` INTO v_order FROM EmployeeCompensationEventStop WHERE EventID = p_event_id;
    SELECT EventID, `Order` INTO v_other_id, v_other_order FROM EmployeeCompensationEventStop
     WHERE IF(p_direction < 0, `Order` < v_order, `Order` > v_order)
     ORDER BY IF(p_direction < 0, -`Order`, `Order`) LIMIT 1;
    IF v_other_id IS NOT NULL THEN
      UPDATE EmployeeCompensationEventStop SET `Order` = IF(EventID = p_event_id, v_other_order, v_order) WHERE EventID IN (p_event_id, v_other_id);
    END IF;
  ELSE
    SELECT `Order` INTO v_order FROM EmployeeCompensationEventStart WHERE EventID = p_event_id;
    SELECT EventID, `Order` INTO v_other_id, v_other_order FROM EmployeeCompensationEventStart
     WHERE IF(p_direction < 0, `Order` < v_order, `Order` > v_order)
     ORDER BY IF(p_direction < 0, -`Order`, `Order`) LIMIT 1;
    IF v_other_id IS NOT NULL THEN
      UPDATE EmployeeCompensationEventStart SET `Order` = IF(EventID = p_event_id, v_other_order, v_order) WHERE EventID IN (p_event_id, v_other_id);
    END IF;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartMoveUp(IN p_event_id INT) BEGIN CALL spEmployeeCompensationEventMove(0, p_event_id, -1); END$$
CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStartMoveDown(IN p_event_id INT) BEGIN CALL spEmployeeCompensationEventMove(0, p_event_id, 1); END$$
CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopMoveUp(IN p_event_id INT) BEGIN CALL spEmployeeCompensationEventMove(1, p_event_id, -1); END$$
CREATE OR REPLACE PROCEDURE spEmployeeCompensationEventStopMoveDown(IN p_event_id INT) BEGIN CALL spEmployeeCompensationEventMove(1, p_event_id, 1); END$$

-- ---------------------------------------------------------------- compensation history

CREATE OR REPLACE VIEW vwEmployeeCompensation AS
SELECT c.CompensationID, c.EmployeeID, fnPersonListAs(c.EmployeeID) AS Employee,
       CAST(fnPeopleFullName(pp.`First Name`, pp.`Middle Name`, pp.`Last Name`, pp.Suffix) AS CHAR(400)) AS `Employee Full Name`,
       c.Budgeted, c.PeriodID, pe.Period, c.Start, c.Stop, c.Note, c.`Base Pay`, c.`Other Compensation`,
       IF(c.`Other Compensation` = '', 'No', 'Yes') AS `Receives Other Compensation`,
       c.PositionID, c.PayStepID, c.EmploymentStatusID, c.StartEventID, c.StopEventID,
       se.Event AS `Start Event`, COALESCE(te.Event, '') AS `Stop Event`,
       fnPayConvert(p.`Seconds per Week` / 144000, c.`Base Pay`, c.PeriodID, 2) AS `Annualized Pay`,
       fnPayConvert(p.`Seconds per Week` / 144000, c.`Base Pay`, c.PeriodID, 512) AS `Hourly Pay`,
       p.`Job Title`, p.`Position Number`, f.Exempt AS `FLSA Exempt`, f.Status AS `FLSA Status`, ps.Status, es.Status AS `Employment Status`,
       g.`Pay Grade`, s.`Pay Step`, p.FTE, p.`Seconds per Week`, j.Category AS `Job Category`,
       e.DepartmentID, COALESCE(d.Department, '') AS Department
  FROM EmployeeCompensation c
  JOIN Person pp ON pp.PersonID = c.EmployeeID JOIN Employee e ON e.EmployeeID = c.EmployeeID
  LEFT JOIN Department d ON d.DepartmentID = e.DepartmentID
  JOIN Period pe ON pe.PeriodID = c.PeriodID JOIN Position p ON p.PositionID = c.PositionID
  JOIN FLSA f ON f.FLSAID = p.FLSAID JOIN PositionStatus ps ON ps.StatusID = p.StatusID
  JOIN JobCategory j ON j.CategoryID = p.CategoryID JOIN PayGrade g ON g.PayGradeID = p.PayGradeID
  JOIN PayStep s ON s.PayStepID = c.PayStepID JOIN EmploymentStatus es ON es.StatusID = c.EmploymentStatusID
  JOIN EmployeeCompensationEventStart se ON se.EventID = c.StartEventID
  LEFT JOIN EmployeeCompensationEventStop te ON te.EventID = c.StopEventID$$

-- Employee.DOH follows the entries, as the person window shows it (ctlEmployeeCompensations2.GetDOH): the start
-- of the latest entry begun by a hire event, else of the earliest; none without entries.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationKeepDOH(IN p_employee_id INT)
BEGIN
  UPDATE Employee SET DOH = COALESCE((SELECT MAX(c.Start) FROM EmployeeCompensation c JOIN EmployeeCompensationEventStart s ON s.EventID = c.StartEventID
                                       WHERE c.EmployeeID = p_employee_id AND s.Flags & 1),
                                     (SELECT MIN(Start) FROM EmployeeCompensation WHERE EmployeeID = p_employee_id))
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationInsert(IN p_employee_id INT, IN p_employment_status_id INT, IN p_period_id INT,
  IN p_budgeted BOOL, IN p_start_day_past_1900 INT, IN p_stop_day_past_1900 INT, IN p_note VARCHAR(4000), IN p_base_pay DECIMAL(19,4),
  IN p_other_compensation VARCHAR(4000), IN p_position_id INT, IN p_step_id INT, IN p_start_event_id INT, IN p_stop_event_id INT,
  OUT p_compensation_id INT)
BEGIN
  INSERT INTO EmployeeCompensation (EmployeeID, EmploymentStatusID, PeriodID, Budgeted, Start, Stop, Note, `Base Pay`, `Other Compensation`,
                                    PositionID, PayStepID, StartEventID, StopEventID)
  VALUES (p_employee_id, p_employment_status_id, p_period_id, COALESCE(p_budgeted, 0), fnPeopleDay(p_start_day_past_1900),
          fnPeopleDay(p_stop_day_past_1900), COALESCE(p_note, ''), p_base_pay, COALESCE(p_other_compensation, ''), p_position_id,
          COALESCE(p_step_id, 1), COALESCE(p_start_event_id, 1), p_stop_event_id);
  SET p_compensation_id = LAST_INSERT_ID();
  CALL spEmployeeCompensationKeepDOH(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationUpdate(IN p_compensation_id INT, IN p_employment_status_id INT, IN p_period_id INT,
  IN p_budgeted BOOL, IN p_start_day_past_1900 INT, IN p_stop_day_past_1900 INT, IN p_note VARCHAR(4000), IN p_base_pay DECIMAL(19,4),
  IN p_other_compensation VARCHAR(4000), IN p_position_id INT, IN p_step_id INT, IN p_start_event_id INT, IN p_stop_event_id INT)
BEGIN
  UPDATE EmployeeCompensation SET EmploymentStatusID = p_employment_status_id, PeriodID = p_period_id, Budgeted = COALESCE(p_budgeted, 0),
         Start = fnPeopleDay(p_start_day_past_1900), Stop = fnPeopleDay(p_stop_day_past_1900), Note = COALESCE(p_note, ''),
         `Base Pay` = p_base_pay, `Other Compensation` = COALESCE(p_other_compensation, ''), PositionID = p_position_id,
         PayStepID = COALESCE(p_step_id, 1), StartEventID = COALESCE(p_start_event_id, StartEventID), StopEventID = p_stop_event_id
   WHERE CompensationID = p_compensation_id;
  CALL spEmployeeCompensationKeepDOH((SELECT EmployeeID FROM EmployeeCompensation WHERE CompensationID = p_compensation_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationDelete(IN p_compensation_id INT)
BEGIN
  DECLARE v_employee_id INT DEFAULT (SELECT EmployeeID FROM EmployeeCompensation WHERE CompensationID = p_compensation_id);
  DELETE FROM EmployeeCompensation WHERE CompensationID = p_compensation_id;
  CALL spEmployeeCompensationKeepDOH(v_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationSelect2(IN p_compensation_id INT)
BEGIN
  SELECT * FROM vwEmployeeCompensation WHERE CompensationID = p_compensation_id;
END$$

-- The last compensation by start (@open 1: still open, 0: ended).
CREATE OR REPLACE PROCEDURE spEmployeeCompensationGetLast(IN p_employee_id INT, IN p_open BOOL, OUT p_compensation_id INT)
BEGIN
  SET p_compensation_id = (SELECT CompensationID FROM EmployeeCompensation
                            WHERE EmployeeID = p_employee_id AND (p_open IS NULL OR (Stop IS NULL) = p_open)
                            ORDER BY Start DESC, CompensationID DESC LIMIT 1);
END$$

-- The history (employee -1: everyone's) between two days; @flags 1 leaves out what is not budgeted.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationList(IN p_employee_id INT, IN p_start INT, IN p_stop INT, IN p_flags BOOL)
BEGIN
  SELECT * FROM vwEmployeeCompensation
   WHERE (p_employee_id IS NULL OR p_employee_id = -1 OR EmployeeID = p_employee_id)
     AND Start <= COALESCE(fnDayToDate(p_stop), '9999-12-31') AND (Stop IS NULL OR Stop >= COALESCE(fnDayToDate(p_start), '1753-01-01'))
     AND (NOT COALESCE(p_flags, 0) OR Budgeted)
     AND fnCompensationReadable(EmployeeID)
   ORDER BY Employee, Start DESC, CompensationID DESC;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationList3(IN p_batch_id INT, IN p_start INT, IN p_stop INT, IN p_flags BOOL)
BEGIN
  SELECT c.* FROM vwEmployeeCompensation c JOIN TempX t ON t.BatchID = p_batch_id AND t.X = c.EmployeeID
   WHERE c.Start <= COALESCE(fnDayToDate(p_stop), '9999-12-31') AND (c.Stop IS NULL OR c.Stop >= COALESCE(fnDayToDate(p_start), '1753-01-01'))
     AND (NOT COALESCE(p_flags, 0) OR c.Budgeted)
     AND fnCompensationReadable(c.EmployeeID)
   ORDER BY c.Employee, c.Start DESC, c.CompensationID DESC;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationListReportColumns()
BEGIN
  CALL spReportColumnList('spEmployeeCompensationListReportColumns');
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationListDistinctReasons()
BEGIN
  SELECT DISTINCT Note FROM EmployeeCompensation WHERE Note <> '' ORDER BY Note;
END$$

-- A new compensation starts from today on the employee's last one (older servers: start and period).
CREATE OR REPLACE PROCEDURE spEmployeeCompensationSelectDefaults(IN p_employee_id INT)
BEGIN
  SELECT CAST(CURDATE() AS DATETIME) AS `Start Date`,
         COALESCE((SELECT PeriodID FROM EmployeeCompensation WHERE EmployeeID = p_employee_id ORDER BY Start DESC, CompensationID DESC LIMIT 1),
                  (SELECT CurrentPayrollPeriodID FROM Constant LIMIT 1)) AS PeriodID;
END$$

-- Newer servers: the latest entry's position, pay and status, starting on the first start event in the list's order that is
-- not a hire (flag 1), as Record Group Pay Change opens; the first hire if every event is one.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationSelectDefaults2(IN p_employee_id INT)
BEGIN
  SELECT Budgeted, PeriodID, CAST(CURDATE() AS DATETIME) AS Start, CAST(NULL AS DATETIME) AS Stop, '' AS Note, `Base Pay`, `Other Compensation`,
         PositionID, PayStepID, EmploymentStatusID,
         (SELECT EventID FROM EmployeeCompensationEventStart ORDER BY Flags & 1, `Order`, EventID LIMIT 1) AS StartEventID, fnInt(NULL) AS StopEventID
    FROM EmployeeCompensation WHERE EmployeeID = p_employee_id ORDER BY Start DESC, CompensationID DESC LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCompensationConvertPay(IN p_fte40 DECIMAL(9,4), IN p_source_pay DECIMAL(19,4), IN p_source_period_id INT,
  IN p_target_period_id INT, OUT p_target_pay DECIMAL(19,4))
BEGIN
  SET p_target_pay = fnPayConvert(COALESCE(p_fte40, 1), p_source_pay, p_source_period_id, p_target_period_id);
END$$

-- A raise for the employees of a batch from a day on: each one's current compensation ends the day
-- before with @old_event_id and a copy with the pay raised by @percent and @amount (rounded to
-- @precision places, or truncated) starts with @new_event_id.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationGroupRaise(IN p_batch_id INT, IN p_percent DECIMAL(9,4), IN p_amount DECIMAL(19,4),
  IN p_old_event_id INT, IN p_new_event_id INT, IN p_effective INT, IN p_precision INT, IN p_truncate BOOL)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnPeopleDay(p_effective);
  DECLARE v_precision INT DEFAULT COALESCE(p_precision, 2);
  CREATE OR REPLACE TEMPORARY TABLE tmpRaise AS
    SELECT c.CompensationID FROM TempX t JOIN EmployeeCompensation c ON c.CompensationID = fnCompensationOn(t.X, v_day)
     WHERE t.BatchID = p_batch_id AND c.Start < v_day AND (c.Stop IS NULL OR c.Stop >= v_day);
  INSERT INTO EmployeeCompensation (EmployeeID, EmploymentStatusID, PeriodID, Budgeted, Start, Stop, Note, `Base Pay`, `Other Compensation`,
                                    PositionID, PayStepID, StartEventID, StopEventID)
  SELECT c.EmployeeID, c.EmploymentStatusID, c.PeriodID, c.Budgeted, v_day, c.Stop, c.Note,
         IF(COALESCE(p_truncate, 0), TRUNCATE(c.`Base Pay` * (1 + COALESCE(p_percent, 0) / 100) + COALESCE(p_amount, 0), v_precision),
            ROUND(c.`Base Pay` * (1 + COALESCE(p_percent, 0) / 100) + COALESCE(p_amount, 0), v_precision)),
         c.`Other Compensation`, c.PositionID, c.PayStepID, COALESCE(p_new_event_id, 2), c.StopEventID
    FROM EmployeeCompensation c JOIN tmpRaise r ON r.CompensationID = c.CompensationID;
  UPDATE EmployeeCompensation c JOIN tmpRaise r ON r.CompensationID = c.CompensationID
     SET c.Stop = DATE_SUB(v_day, INTERVAL 1 DAY), c.StopEventID = p_old_event_id;
  FOR r IN (SELECT c.EmployeeID FROM EmployeeCompensation c JOIN tmpRaise t ON t.CompensationID = c.CompensationID) DO
    CALL spEmployeeCompensationKeepDOH(r.EmployeeID);
  END FOR;
  DROP TEMPORARY TABLE tmpRaise;
END$$

-- ---------------------------------------------------------------- adjustments and bonuses

CREATE OR REPLACE PROCEDURE spCompensationAdjustmentInsert(IN p_adjustment VARCHAR(50), IN p_period_id INT, OUT p_adjustment_id INT)
BEGIN
  INSERT INTO CompensationAdjustment (Adjustment, PeriodID) VALUES (p_adjustment, p_period_id);
  SET p_adjustment_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spCompensationAdjustmentUpdate(IN p_adjustment_id INT, IN p_adjustment VARCHAR(50), IN p_period_id INT)
BEGIN
  UPDATE CompensationAdjustment SET Adjustment = p_adjustment, PeriodID = p_period_id WHERE AdjustmentID = p_adjustment_id;
END$$

CREATE OR REPLACE PROCEDURE spCompensationAdjustmentDelete(IN p_adjustment_id INT)
BEGIN
  DELETE FROM CompensationAdjustment WHERE AdjustmentID = p_adjustment_id;
END$$

-- @one_time 1: the one-time bonuses only (no period), 0: the recurring ones only.
CREATE OR REPLACE PROCEDURE spCompensationAdjustmentList(IN p_one_time BOOL)
BEGIN
  SELECT a.Adjustment, a.PeriodID, a.AdjustmentID, COALESCE(p.Period, 'One time') AS Period
    FROM CompensationAdjustment a LEFT JOIN Period p ON p.PeriodID = a.PeriodID
   WHERE p_one_time IS NULL OR (a.PeriodID IS NULL) = p_one_time
   ORDER BY a.Adjustment;
END$$

-- The range of an adjustment for a compensation (both 0: none).
CREATE OR REPLACE PROCEDURE spEmployeeCompensationAdjustmentUpdate(IN p_compensation_id INT, IN p_adjustment_id INT, IN p_min DECIMAL(19,4), IN p_max DECIMAL(19,4),
  IN p_employment_status_id INT, IN p_period_id INT, IN p_budgeted BOOL, IN p_start_day_past_1900 INT, IN p_stop_day_past_1900 INT,
  IN p_note VARCHAR(4000), IN p_base_pay DECIMAL(19,4), IN p_other_compensation VARCHAR(4000), IN p_position_id INT, IN p_step_id INT,
  IN p_start_event_id INT, IN p_stop_event_id INT)
BEGIN
  IF COALESCE(p_min, 0) = 0 AND COALESCE(p_max, 0) = 0 THEN
    DELETE FROM EmployeeCompensationAdjustment WHERE CompensationID = p_compensation_id AND AdjustmentID = p_adjustment_id;
  ELSE
    INSERT INTO EmployeeCompensationAdjustment (CompensationID, AdjustmentID, `Minimum Adjustment`, `Maximum Adjustment`)
    VALUES (p_compensation_id, p_adjustment_id, COALESCE(p_min, 0), COALESCE(p_max, 0))
      ON DUPLICATE KEY UPDATE `Minimum Adjustment` = COALESCE(p_min, 0), `Maximum Adjustment` = COALESCE(p_max, 0);
  END IF;
END$$

-- Every adjustment with its range for one compensation (CompensationID NULL where it has none), or
-- every range of every compensation.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationAdjustmentList(IN p_compensation_id INT)
BEGIN
  IF p_compensation_id IS NULL THEN
    SELECT e.CompensationID, a.Adjustment, a.AdjustmentID, e.`Minimum Adjustment`, e.`Maximum Adjustment`
      FROM EmployeeCompensationAdjustment e JOIN CompensationAdjustment a ON a.AdjustmentID = e.AdjustmentID
     ORDER BY e.CompensationID, a.Adjustment;
  ELSE
    SELECT e.CompensationID, a.Adjustment, a.AdjustmentID, CAST(COALESCE(e.`Minimum Adjustment`, 0) AS DECIMAL(19,4)) AS `Minimum Adjustment`,
           CAST(COALESCE(e.`Maximum Adjustment`, 0) AS DECIMAL(19,4)) AS `Maximum Adjustment`
      FROM CompensationAdjustment a
      LEFT JOIN EmployeeCompensationAdjustment e ON e.AdjustmentID = a.AdjustmentID AND e.CompensationID = p_compensation_id
     ORDER BY a.Adjustment;
  END IF;
END$$

-- The adjustments of the compensation each employee of a batch has on a day, in pay per @period_id.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationAdjustmentList2(IN p_batch_id INT, IN p_effective_day INT, IN p_period_id INT, IN p_one_time BOOL)
BEGIN
  DECLARE v_day DATETIME DEFAULT COALESCE(fnPeopleDay(p_effective_day), NOW());
  SELECT e.CompensationID, c.EmployeeID, fnPersonListAs(c.EmployeeID) AS Employee, a.Adjustment, a.AdjustmentID,
         IF(a.PeriodID IS NULL, e.`Minimum Adjustment`, fnPayConvert(fnPositionFTE40(c.PositionID), e.`Minimum Adjustment`, a.PeriodID, p_period_id)) AS `Minimum Adjustment`,
         IF(a.PeriodID IS NULL, e.`Maximum Adjustment`, fnPayConvert(fnPositionFTE40(c.PositionID), e.`Maximum Adjustment`, a.PeriodID, p_period_id)) AS `Maximum Adjustment`,
         fnBool(a.PeriodID IS NULL) AS `One Time`
    FROM TempX t JOIN EmployeeCompensation c ON c.CompensationID = fnCompensationOn(t.X, v_day)
    JOIN EmployeeCompensationAdjustment e ON e.CompensationID = c.CompensationID
    JOIN CompensationAdjustment a ON a.AdjustmentID = e.AdjustmentID
   WHERE t.BatchID = p_batch_id AND (p_one_time IS NULL OR (a.PeriodID IS NULL) = p_one_time) AND fnCompensationReadable(c.EmployeeID)
   ORDER BY Employee, a.Adjustment;
END$$

-- ---------------------------------------------------------------- employee pay settings

CREATE OR REPLACE PROCEDURE spEmployeeBPMTUpdate(IN p_nsf BOOL, IN p_employee_id INT)
BEGIN
  UPDATE Employee SET NSF = COALESCE(p_nsf, 0) WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBINVUpdate(IN p_batch_create_invoice BOOL, IN p_advance_pay BOOL, IN p_employee_id INT)
BEGIN
  UPDATE Employee SET BatchCreateInvoice = COALESCE(p_batch_create_invoice, 0), `Advance Pay` = COALESCE(p_advance_pay, 0)
   WHERE EmployeeID = p_employee_id;
END$$

-- ---------------------------------------------------------------- reports

-- The gross pay of each employee of a batch for one payroll period (the current payroll period).
CREATE OR REPLACE PROCEDURE spEmployeeGrossPayList(IN p_batch_id INT)
BEGIN
  DECLARE v_period INT DEFAULT (SELECT CurrentPayrollPeriodID FROM Constant LIMIT 1);
  SELECT fnCompensationPay(fnCompensationOn(t.X, NOW()), v_period) AS EmployeeGrossPay, t.X AS EmployeeID,
         CAST(fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS CHAR(400)) AS `Employee Full Name`
    FROM TempX t JOIN Person p ON p.PersonID = t.X
   WHERE t.BatchID = p_batch_id
   ORDER BY p.`List As`;
END$$

-- Each employee's pay on a day in pay per @period_id.
CREATE OR REPLACE PROCEDURE spCompensationSummary2(IN p_effective_day INT, IN p_batch_id INT, IN p_period_id INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT COALESCE(fnPeopleDay(p_effective_day), NOW());
  SELECT c.EmployeeID, c.Employee, c.`Employee Full Name`, c.`Job Title`, c.Department, c.`Employment Status`, c.Start,
         c.`Base Pay`, c.Period, fnPayConvert(c.`Seconds per Week` / 144000, c.`Base Pay`, c.PeriodID, p_period_id) AS Pay,
         c.`Other Compensation`, c.CompensationID,
         CAST(COALESCE((SELECT SUM(fnPayConvert(1, eb.`Employer Premium`, k.BenefitPremiumPeriodID, p_period_id)) FROM EmployeeBenefit eb
                         JOIN Constant k
                        WHERE eb.EmployeeID = c.EmployeeID AND fnBenefitInForce(eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, v_day)), 0)
              AS DECIMAL(19,4)) AS `Employer Premiums`
    FROM TempX t JOIN vwEmployeeCompensation c ON c.CompensationID = fnCompensationOn(t.X, v_day)
   WHERE t.BatchID = p_batch_id AND c.Start <= v_day AND (c.Stop IS NULL OR c.Stop >= DATE(v_day)) AND fnCompensationReadable(c.EmployeeID)
   ORDER BY c.Employee;
END$$

-- The FTE and annualized pay of each department's employees today, and whether every active employee's could be read.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationGroupByDepartment(OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM Employee WHERE Active AND NOT fnCompensationReadable(EmployeeID));
  SELECT c.Department, CAST(SUM(c.FTE) AS DECIMAL(19,4)) AS FTE, CAST(SUM(c.`Annualized Pay`) AS DECIMAL(19,4)) AS `Annualized Pay`, c.DepartmentID
    FROM Employee e JOIN vwEmployeeCompensation c ON c.CompensationID = fnCompensationOn(e.EmployeeID, NOW())
   WHERE e.Active AND (c.Stop IS NULL OR c.Stop >= CURDATE()) AND fnCompensationReadable(e.EmployeeID)
   GROUP BY c.DepartmentID, c.Department
   ORDER BY c.Department;
END$$

-- The pay range of each position (of a status) and the lowest, average and highest pay of the
-- active employees in it today.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationGroupByPosition(IN p_status_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM Employee WHERE Active AND NOT fnCompensationReadable(EmployeeID));
  SELECT p.`Job Title`, p.`Position Number`, p.Status, p.`Pay Grade`, p.`Annualized Pay Range`,
         fnInt(COUNT(c.CompensationID)) AS Employees, MIN(c.`Annualized Pay`) AS `Minimum Pay`,
         CAST(AVG(c.`Annualized Pay`) AS DECIMAL(19,4)) AS `Average Pay`, MAX(c.`Annualized Pay`) AS `Maximum Pay`, p.PositionID
    FROM vwPosition p
    LEFT JOIN (SELECT v.* FROM Employee e JOIN vwEmployeeCompensation v ON v.CompensationID = fnCompensationOn(e.EmployeeID, NOW())
                WHERE e.Active AND (v.Stop IS NULL OR v.Stop >= CURDATE()) AND fnCompensationReadable(e.EmployeeID)) c ON c.PositionID = p.PositionID
   WHERE p_status_id IS NULL OR p.StatusID = p_status_id
   GROUP BY p.PositionID
   ORDER BY p.`Job Title`, p.`Position Number`;
END$$

-- The compensation of employees of a batch between two days, in pay per @period_id; @hidden tells
-- that some could not be read. @expense_accounts_batch_id belongs to the money area's transactions.
CREATE OR REPLACE PROCEDURE spEmployeeCompensationList2(IN p_employees_batch_id INT, IN p_expense_accounts_batch_id INT, IN p_start_day INT,
  IN p_stop_day INT, IN p_period_id INT, OUT p_hidden BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT COALESCE(fnPeopleDay(p_start_day), '1753-01-01');
  DECLARE v_stop DATETIME DEFAULT COALESCE(fnDayToDate(p_stop_day), '9999-12-31');
  SET p_hidden = EXISTS (SELECT * FROM TempX WHERE BatchID = p_employees_batch_id AND NOT fnCompensationReadable(X));
  SELECT c.Employee, c.`Job Title` AS `Last Job Title`,
         fnPayConvert(c.`Seconds per Week` / 144000, c.`Base Pay`, c.PeriodID, p_period_id) AS LastBasePay, c.Start AS `Last Start`,
         CAST((SELECT GROUP_CONCAT(CONCAT(DATE_FORMAT(h.Start, '%b %e %Y'), ' ', FORMAT(fnPayConvert(h.`Seconds per Week` / 144000, h.`Base Pay`, h.PeriodID, p_period_id), 2))
                 ORDER BY h.Start SEPARATOR ', ')
            FROM vwEmployeeCompensation h WHERE h.EmployeeID = c.EmployeeID AND h.Start <= v_stop AND (h.Stop IS NULL OR h.Stop >= v_start)) AS CHAR(4000)) AS PayHistory,
         '' AS ExpenseHistory, c.Department, c.DepartmentID, c.EmployeeID
    FROM TempX t JOIN vwEmployeeCompensation c ON c.CompensationID = fnCompensationOn(t.X, v_stop)
   WHERE t.BatchID = p_employees_batch_id AND c.Start <= v_stop AND (c.Stop IS NULL OR c.Stop >= v_start) AND fnCompensationReadable(c.EmployeeID)
   ORDER BY c.Employee;
END$$

-- Head count on the first of each month (category 0), hires (2) and separations (3) of the batch's
-- employees per month (13: the year) this year (0) and the two before (-1, -2).
CREATE OR REPLACE PROCEDURE spTurnover(IN p_batch_id INT)
BEGIN
  DECLARE v_year INT DEFAULT YEAR(CURDATE());
  CREATE OR REPLACE TEMPORARY TABLE tmpTurnoverMonth (Y INT, M INT, First DATETIME, Last DATETIME);
  INSERT INTO tmpTurnoverMonth
  SELECT y.n, m.n, MAKEDATE(v_year + y.n, 1) + INTERVAL (m.n - 1) MONTH,
         MAKEDATE(v_year + y.n, 1) + INTERVAL m.n MONTH - INTERVAL 1 DAY
    FROM (SELECT -2 AS n UNION ALL SELECT -1 UNION ALL SELECT 0) y,
         (SELECT 1 AS n UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4 UNION ALL SELECT 5 UNION ALL SELECT 6
          UNION ALL SELECT 7 UNION ALL SELECT 8 UNION ALL SELECT 9 UNION ALL SELECT 10 UNION ALL SELECT 11 UNION ALL SELECT 12) m;
  INSERT INTO tmpTurnoverMonth SELECT Y, 13, MIN(First), MAX(Last) FROM tmpTurnoverMonth GROUP BY Y;
  SELECT fnInt(0) AS CategoryID, fnInt(m.M) AS Month, fnInt(m.Y) AS `Relative Year`, IF(m.M = 13, 'Year', DATE_FORMAT(m.First, '%b')) AS MMM,
         fnInt((SELECT COUNT(*) FROM TempX t JOIN Employee e ON e.EmployeeID = t.X WHERE t.BatchID = p_batch_id
                   AND e.DOH <= m.First AND (e.`Terminated` IS NULL OR e.`Terminated` >= m.First))) AS Count
    FROM tmpTurnoverMonth m
  UNION ALL
  SELECT fnInt(2), fnInt(m.M), fnInt(m.Y), IF(m.M = 13, 'Year', DATE_FORMAT(m.First, '%b')),
         fnInt((SELECT COUNT(*) FROM TempX t JOIN Employee e ON e.EmployeeID = t.X WHERE t.BatchID = p_batch_id AND e.DOH BETWEEN m.First AND m.Last))
    FROM tmpTurnoverMonth m
  UNION ALL
  SELECT fnInt(3), fnInt(m.M), fnInt(m.Y), IF(m.M = 13, 'Year', DATE_FORMAT(m.First, '%b')),
         fnInt((SELECT COUNT(*) FROM TempX t JOIN Employee e ON e.EmployeeID = t.X WHERE t.BatchID = p_batch_id AND e.`Terminated` BETWEEN m.First AND m.Last))
    FROM tmpTurnoverMonth m
  ORDER BY Month, CategoryID, `Relative Year`;
  DROP TEMPORARY TABLE tmpTurnoverMonth;
END$$

-- The employees of a batch hired, or separated, between two days.
CREATE OR REPLACE PROCEDURE spTurnoverDetail(IN p_separated BOOL, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT COALESCE(fnPeopleDay(p_start_day), '1753-01-01');
  DECLARE v_stop DATETIME DEFAULT COALESCE(fnDayToDate(p_stop_day), '9999-12-31');
  -- rptTurnoverDetail groups by YYYY, MMMM, Location and Position, and sorts by Age or Months.
  SELECT p.`List As` AS Employee, e.DOH AS Hired, e.`Terminated`, COALESCE(tr.Reason, '') AS Reason,
         CAST(fnPeopleCompensationText(e.EmployeeID, 'job title') AS CHAR(100)) AS `Job Title`, COALESCE(d.Department, '') AS Department,
         e.EmployeeID, YEAR(IF(p_separated, e.`Terminated`, e.DOH)) AS YYYY, MONTHNAME(IF(p_separated, e.`Terminated`, e.DOH)) AS MMMM,
         COALESCE(l.`List As`, '') AS Location, CAST(fnPeopleCompensationText(e.EmployeeID, 'position') AS CHAR(100)) AS Position,
         TIMESTAMPDIFF(YEAR, x.DOB, IF(p_separated, e.`Terminated`, e.DOH)) AS Age,
         TIMESTAMPDIFF(MONTH, e.DOH, COALESCE(e.`Terminated`, NOW())) AS Months
    FROM TempX t JOIN Employee e ON e.EmployeeID = t.X JOIN Person p ON p.PersonID = e.EmployeeID
    LEFT JOIN Department d ON d.DepartmentID = e.DepartmentID LEFT JOIN TerminationReason tr ON tr.ReasonID = e.TerminationReasonID
    LEFT JOIN Location l ON l.LocationID = e.LocationID LEFT JOIN PersonX x ON x.PersonID = e.EmployeeID
   WHERE t.BatchID = p_batch_id AND IF(p_separated, e.`Terminated`, e.DOH) BETWEEN v_start AND v_stop
   ORDER BY IF(p_separated, e.`Terminated`, e.DOH), p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spTurnoverDetailHired(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = 1;
  CALL spTurnoverDetail(0, p_batch_id, p_start_day, p_stop_day);
END$$

CREATE OR REPLACE PROCEDURE spTurnoverDetailSeparated(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = 1;
  CALL spTurnoverDetail(1, p_batch_id, p_start_day, p_stop_day);
END$$

DELIMITER ;
