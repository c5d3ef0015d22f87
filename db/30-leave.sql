-- Leave setup (MariaDB dialect, database IHR): leave types, leave plans with their accrual rates and
-- limits, the periods rates accrue over, employees' plans, holidays and holiday plans, reasons,
-- denial reasons, approval types, return-to-work items, qualifying events, state family leave,
-- calendar remarks, occurrences and tardiness. db/31 keeps earned and used leave and FMLA.
-- Loaded after db/00-20 (Person, Employee, Location, Department, Division, Period, TempX).

-- A leave type's id is one bit, so that sets of types travel as masks (@type_or_mask, "Type Mask").
-- Flags: LeaveTypeFlagEnum (1 paid, 2 advanced, 8 OT eligible, 16 bank, 32 holiday concurrent,
-- 64 suspends accrual, 128 comp eligible); Comp marks the balance that overtime is banked into.
CREATE TABLE IF NOT EXISTS LeaveType (
  TypeID INT NOT NULL PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  Abbreviation VARCHAR(4) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 1,
  Comp BOOL NOT NULL DEFAULT 0,
  `Order` INT NOT NULL DEFAULT 0,
  InitialPeriodID INT NULL,
  InitialSeconds INT NULL,
  `Carryover Multiplier` DECIMAL(9,8) NOT NULL DEFAULT 1,
  `Carryover Offset Days` INT NOT NULL DEFAULT 0,
  `Carryover Limit Seconds` INT NOT NULL DEFAULT 2147483647,
  CarryoverTargetLeaveTypeID INT NULL,
  TimeTypeID INT NULL,
  UNIQUE KEY IX_LeaveType_DuplicateType (Type),
  CONSTRAINT FK_LeaveType_CarryoverTarget FOREIGN KEY (CarryoverTargetLeaveTypeID) REFERENCES LeaveType (TypeID),
  CONSTRAINT CK_LeaveType_UnpaidCannotBeOTEligible CHECK ((Flags & 9) <> 8),
  CONSTRAINT CK_LeaveType_OTCompCannotBeOTEligible CHECK (NOT (Comp AND (Flags & 8) <> 0))
);
ALTER TABLE Constant
  ADD CONSTRAINT FK_Constant_CarryoverSourceLeaveTypeID FOREIGN KEY IF NOT EXISTS (CarryoverSourceLeaveTypeID) REFERENCES LeaveType (TypeID),
  ADD CONSTRAINT FK_Constant_CarryoverTargetLeaveTypeID FOREIGN KEY IF NOT EXISTS (CarryoverTargetLeaveTypeID) REFERENCES LeaveType (TypeID);

CREATE TABLE IF NOT EXISTS LeavePlan (
  PlanID INT AUTO_INCREMENT PRIMARY KEY,
  Plan VARCHAR(50) NOT NULL,
  Description VARCHAR(4000) NOT NULL DEFAULT '',
  FTE DECIMAL(9,4) NOT NULL DEFAULT 1,
  CONSTRAINT CK_LeavePlan_Required CHECK (Plan <> '')
);

-- The periods a rate accrues over, in groups. A PeriodID holds the PeriodEnum value of the Period table in its
-- low 11 bits and the day the period starts from in the bits above (Periods.GetPeriodEnumFromPayrollPeriodID):
-- the IDs the program names are the plan grid's 22530 (once a year from the seniority date) and the plan
-- interview's 129040, 139280, 40962, 43010 and 281088 (ctlLeavePlanInterview.PeriodID), whose "each pay period"
-- is the payroll's own period (any of Company > Settings' periods, so each has a row); see fnLeaveRateBase.
CREATE TABLE IF NOT EXISTS LeaveRatePeriodGroup (
  GroupID INT PRIMARY KEY,
  `Group` VARCHAR(50) NOT NULL,
  Payroll BOOL NOT NULL DEFAULT 0
);
INSERT IGNORE INTO LeaveRatePeriodGroup VALUES (1, 'Per year', 0), (2, 'Per month', 0), (3, 'Per pay period', 1), (4, 'Per hour worked', 0);
CREATE TABLE IF NOT EXISTS LeaveRatePeriod (
  PeriodID INT PRIMARY KEY,
  GroupID INT NOT NULL,
  Example VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_LeaveRatePeriod_Group FOREIGN KEY (GroupID) REFERENCES LeaveRatePeriodGroup (GroupID)
);
INSERT IGNORE INTO LeaveRatePeriod VALUES
  (22530, 1, 'once a year on the seniority date'), (40962, 1, 'at the start of the operational year'),
  (43010, 1, 'at the start of the administrative year'), (4, 1, 'every six months'), (1024, 1, 'every three months'),
  (139280, 2, 'once a month from the seniority date'), (129040, 2, 'on the first of each calendar month'),
  (8, 2, 'every other month'), (32, 3, 'twice a month'), (64, 3, 'every other week'),
  (128, 3, 'every week'), (256, 3, 'every day'), (281088, 4, 'for each hour worked'),
  (1, 3, 'every other year'), (2, 3, 'every year'), (16, 3, 'every month'), (512, 3, 'every hour');

-- Accrual rates: Seconds per period while the seniority in months is from Start Month through Stop Month (the step's last month).
CREATE TABLE IF NOT EXISTS LeaveRate (
  RateID INT AUTO_INCREMENT PRIMARY KEY,
  PlanID INT NOT NULL,
  TypeID INT NOT NULL,
  `Start Month` INT NOT NULL DEFAULT 0,
  `Stop Month` INT NOT NULL DEFAULT 2147483647,
  Seconds INT NOT NULL,
  PeriodID INT NOT NULL,
  Flags INT NOT NULL DEFAULT 0,
  `Ineligible Months` INT NOT NULL DEFAULT 0,
  LimitPeriodID INT NOT NULL DEFAULT 0,
  `Limit Month` INT NOT NULL DEFAULT 1,
  `Limit Day` INT NOT NULL DEFAULT 1,
  `Limit Max Seconds` INT NOT NULL DEFAULT 2147483647,
  CONSTRAINT FK_LeaveRate_LeavePlan FOREIGN KEY (PlanID) REFERENCES LeavePlan (PlanID) ON DELETE CASCADE,
  CONSTRAINT FK_LeaveRate_LeaveType FOREIGN KEY (TypeID) REFERENCES LeaveType (TypeID) ON DELETE CASCADE
);

-- A plan's cap on a type's balance: PeriodID is LeavePeriodEnum (0 constantly, 1 annually on Month/Day,
-- 2 at the seniority start, 3 at its stop, 4 monthly).
CREATE TABLE IF NOT EXISTS LeaveLimit (
  PlanID INT NOT NULL,
  TypeID INT NOT NULL,
  `Max Seconds` INT NULL,
  PeriodID INT NOT NULL DEFAULT 0,
  Day TINYINT UNSIGNED NOT NULL DEFAULT 1,
  Month TINYINT UNSIGNED NOT NULL DEFAULT 1,
  PRIMARY KEY (PlanID, TypeID),
  CONSTRAINT FK_LeaveLimit_LeavePlan FOREIGN KEY (PlanID) REFERENCES LeavePlan (PlanID) ON DELETE CASCADE,
  CONSTRAINT FK_LeaveLimit_LeaveType FOREIGN KEY (TypeID) REFERENCES LeaveType (TypeID) ON DELETE CASCADE,
  CONSTRAINT CK_LeaveLimit_InvalidLimit CHECK (NOT (PeriodID = 0 AND `Max Seconds` = 0))
);

CREATE TABLE IF NOT EXISTS EmployeeLeavePlan (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  PlanID INT NOT NULL,
  Start DATETIME NOT NULL,
  Stop DATETIME NULL,
  FTE DECIMAL(9,4) NOT NULL DEFAULT 1,
  CONSTRAINT FK_EmployeeLeavePlan_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeLeavePlan_LeavePlan FOREIGN KEY (PlanID) REFERENCES LeavePlan (PlanID)
);

CREATE TABLE IF NOT EXISTS HolidayPlan (
  PlanID INT AUTO_INCREMENT PRIMARY KEY,
  Plan VARCHAR(50) NOT NULL
);
INSERT INTO HolidayPlan (PlanID, Plan) SELECT 1, 'Holidays' FROM DUAL WHERE NOT EXISTS (SELECT * FROM HolidayPlan);
-- An employee is on the first holiday plan unless given another (the program's default plan is 1).
ALTER TABLE Employee ALTER COLUMN HolidayPlanID SET DEFAULT 1;
UPDATE Employee SET HolidayPlanID = 1 WHERE HolidayPlanID IS NULL;
ALTER TABLE Employee ADD CONSTRAINT FK_Employee_HolidayPlan FOREIGN KEY IF NOT EXISTS (HolidayPlanID) REFERENCES HolidayPlan (PlanID);

-- A holiday on Month/Day of Year, or of every year when Year is NULL, lasting Length days.
CREATE TABLE IF NOT EXISTS Holiday (
  HolidayID INT AUTO_INCREMENT PRIMARY KEY,
  PlanID INT NOT NULL DEFAULT 1,
  Holiday VARCHAR(50) NOT NULL,
  Month TINYINT UNSIGNED NOT NULL,
  Day TINYINT UNSIGNED NOT NULL,
  Year INT NULL,
  Length INT NOT NULL DEFAULT 1,
  YearKey INT AS (COALESCE(Year, 0)) PERSISTENT,
  UNIQUE KEY IX_Holiday_MDY (PlanID, Month, Day, YearKey) COMMENT '2601',
  CONSTRAINT FK_Holiday_HolidayPlan FOREIGN KEY (PlanID) REFERENCES HolidayPlan (PlanID),
  CONSTRAINT CK_Holiday_HolidayNotBlank CHECK (Holiday <> ''),
  CONSTRAINT CK_Holiday_MonthNumber CHECK (Month BETWEEN 1 AND 12),
  CONSTRAINT CK_Holiday_DayOfMonth CHECK (Day >= 1 AND Day <= DAYOFMONTH(LAST_DAY(MAKEDATE(COALESCE(Year, 2000), 1) + INTERVAL (Month - 1) MONTH)))
);

CREATE TABLE IF NOT EXISTS Reason (
  ReasonID INT AUTO_INCREMENT PRIMARY KEY,
  Reason VARCHAR(50) NOT NULL,
  FMLA BOOL NOT NULL DEFAULT 0,
  UNIQUE KEY IX_Reason_DuplicateReason (Reason)
);
CREATE TABLE IF NOT EXISTS DenialReason (
  DenialReasonID INT AUTO_INCREMENT PRIMARY KEY,
  Reason VARCHAR(50) NOT NULL,
  CONSTRAINT CK_Reason_Required CHECK (Reason <> '')
);
-- Leave Type Mask: the types of leave an approval type applies to. Like a leave type, an approval
-- type's id is one bit (the leave list filters on a mask of them).
CREATE TABLE IF NOT EXISTS LeaveApprovalType (
  TypeID INT NOT NULL PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  `Leave Type Mask` INT NOT NULL DEFAULT 2147483647
);
CREATE TABLE IF NOT EXISTS RTWItem (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  Item VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS QualifyingEvent (
  EventID INT AUTO_INCREMENT PRIMARY KEY,
  Event VARCHAR(50) NOT NULL
);
INSERT INTO QualifyingEvent (Event) SELECT e FROM (SELECT 'Birth or adoption of a child' e UNION ALL SELECT 'Care for a family member'
  UNION ALL SELECT 'Serious health condition of the employee' UNION ALL SELECT 'Military exigency') x
  WHERE NOT EXISTS (SELECT * FROM QualifyingEvent);

-- States with a family medical leave law of their own; spLeaveTypeAddStateFML adds a type for one.
CREATE TABLE IF NOT EXISTS StateFML (
  StateID INT PRIMARY KEY,
  State VARCHAR(50) NOT NULL,
  Abbreviation VARCHAR(4) NOT NULL
);
INSERT IGNORE INTO StateFML VALUES (1, 'California', 'CFRA'), (2, 'Connecticut', 'CTFL'), (3, 'New Jersey', 'NJFL'),
  (4, 'Oregon', 'OFLA'), (5, 'Washington', 'WFLA'), (6, 'Wisconsin', 'WIFL');

CREATE TABLE IF NOT EXISTS CalendarRemark (
  RemarkID INT AUTO_INCREMENT PRIMARY KEY,
  Day DATETIME NOT NULL,
  Remark VARCHAR(4000) NOT NULL,
  UNIQUE KEY IX_CalendarRemark_DuplicateDate (Day) COMMENT '2601',
  CONSTRAINT CK_CalendarRemark_BlankRemark CHECK (Remark <> '')
);

CREATE TABLE IF NOT EXISTS OccurrenceType (
  TypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  Abbreviation VARCHAR(5) NOT NULL,
  UNIQUE KEY IX_OccurrenceType_Type (Type),
  UNIQUE KEY IX_OccurrenceType_Abbreviation (Abbreviation),
  CONSTRAINT CK_OccurrenceTypeBlank CHECK (Type <> '' AND Abbreviation <> '')
);
-- No screen makes an occurrence type: the one Record Tardiness records ships with the database.
INSERT IGNORE INTO OccurrenceType (TypeID, Type, Abbreviation) VALUES (1, 'Tardiness', 'TARDY');
-- Points an employee gets for an occurrence; they count toward the balance until they expire.
CREATE TABLE IF NOT EXISTS Occurrence (
  OccurrenceID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  TypeID INT NOT NULL,
  Day DATETIME NOT NULL,
  Expires DATETIME NULL,
  Weight DECIMAL(9,4) NOT NULL DEFAULT 1,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  CONSTRAINT FK_Occurrence_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_Occurrence_OccurrenceType FOREIGN KEY (TypeID) REFERENCES OccurrenceType (TypeID)
);

CREATE TABLE IF NOT EXISTS EmployeeTardy (
  TardyID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  Day DATETIME NOT NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  Excused BOOL NOT NULL DEFAULT 0,
  CONSTRAINT FK_EmployeeTardy_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE
);

-- Rows of three numbers kept under a batch id (a leave request's type, day and seconds).
CREATE TABLE IF NOT EXISTS TempXYZ (
  BatchID INT NOT NULL,
  ID INT NOT NULL,
  X INT NULL,
  Y INT NULL,
  Z INT NULL,
  KEY IX_TempXYZ_BatchID (BatchID)
);

-- The columns of the consolidated summary of one type of leave (spLeaveSummarizeUnused3).
INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spLeaveSummaryListReportColumns', 1, 'Employee', 'Employee', 'Doe, John', 'Name'),
  ('spLeaveSummaryListReportColumns', 2, 'Accumulated', 'Available Hrs', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 3, 'Annualized Hrs', 'Annualized Accrual', '80.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 4, 'Available Hrs', 'Accumulated Hrs', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 5, 'Accumulated Hrs', 'Accumulated Hrs', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 6, 'Recent', 'Recent', 'May 5, Feb 4, Jan 3', 'Leave'),
  ('spLeaveSummaryListReportColumns', 7, 'Scheduled Hrs', 'Scheduled Hrs', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 8, 'Used Hrs', 'Used Hrs', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 9, 'Used Last Year Hrs', 'Used Last Year', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 10, 'Used Rolling Year Hrs', 'Used Rolling Year', '100.00', 'Leave'),
  ('spLeaveSummaryListReportColumns', 11, 'Used This Year Hrs', 'Used This Year', '100.00', 'Leave');

-- The columns the leave list report (spEmployeeLeaveList2) and the occurrence report (spOccurrenceList2) can show.
INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spEmployeeLeaveList2Columns', 1, 'Employee', 'Employee', 'Doe,John', 'Employment'),
  ('spEmployeeLeaveList2Columns', 2, 'Employee Number', 'Employee Number', 'A1245', 'Employment'),
  ('spEmployeeLeaveList2Columns', 3, 'SSN', 'SSN', '123-45-6789', 'Personal'),
  ('spEmployeeLeaveList2Columns', 4, 'Manager', 'Manager', 'Jones,John', 'Employment'),
  ('spEmployeeLeaveList2Columns', 5, 'Department', 'Department', '', 'Employment'),
  ('spEmployeeLeaveList2Columns', 6, 'Location', 'Location', '', 'Employment'),
  ('spEmployeeLeaveList2Columns', 7, 'Requested', 'Requested', 'Feb 3,2000', 'Leave'),
  ('spEmployeeLeaveList2Columns', 8, 'Period', 'Period', 'Feb 3,2000 to Mar 4,2000', 'Leave'),
  ('spEmployeeLeaveList2Columns', 9, 'Types', 'Types', 'PTO,FMLA', 'Leave'),
  ('spEmployeeLeaveList2Columns', 10, 'Reason', 'Reason', '', 'Leave'),
  ('spEmployeeLeaveList2Columns', 11, 'Used Hrs', 'Used Hrs', '120.00', 'Leave'),
  ('spEmployeeLeaveList2Columns', 12, 'Preapproved Employee', 'Preapproved Employee', '', 'Leave'),
  ('spEmployeeLeaveList2Columns', 13, 'Preapproved Date', 'Preapproved Date', 'Apr 5,2000', 'Leave'),
  ('spEmployeeLeaveList2Columns', 14, 'Status Text', 'Note', 'Approved by SF for Intermittent', 'Leave'),
  ('spOccurrenceListReportColumns', 1, 'Person List As', 'Employee', 'Doe, John', 'Employment'),
  ('spOccurrenceListReportColumns', 2, 'Type', 'Type', 'Tardy', 'Occurrence'),
  ('spOccurrenceListReportColumns', 3, 'Date', 'Date', 'Feb 3,2000', 'Occurrence'),
  ('spOccurrenceListReportColumns', 4, 'Weight', 'Weight', '1.00', 'Occurrence'),
  ('spOccurrenceListReportColumns', 5, 'Balance', 'Initial Balance', '2.00', 'Occurrence'),
  ('spOccurrenceListReportColumns', 6, 'Balance3', 'Current Balance', '1.00', 'Occurrence'),
  ('spOccurrenceListReportColumns', 7, 'Expires', 'Expires', 'Feb 3,2001', 'Occurrence'),
  ('spOccurrenceListReportColumns', 8, 'Balance2', 'Balance after Expiry', '1.00', 'Occurrence'),
  ('spOccurrenceListReportColumns', 9, 'Note', 'Note', '', 'Occurrence');

DELIMITER $$

-- ---------------------------------------------------------------- leave types

CREATE OR REPLACE FUNCTION fnLeaveTypeNames(p_mask INT) RETURNS VARCHAR(400) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT LEFT(GROUP_CONCAT(Type ORDER BY `Order` SEPARATOR ', '), 400) FROM LeaveType WHERE (TypeID & p_mask) <> 0), '');
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeColumns(IN p_where TEXT)
BEGIN
  SET @leave_type_sql = CONCAT('SELECT Abbreviation, TypeID, Type, Flags, fnInt(Comp) AS FlagsRO, `Carryover Multiplier`, ',
    '`Carryover Offset Days`, `Carryover Limit Seconds`, CarryoverTargetLeaveTypeID FROM LeaveType WHERE ', p_where, ' ORDER BY `Order`, TypeID');
  PREPARE stmt FROM @leave_type_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeList(IN p_advanced BOOL)
BEGIN
  SET @leave_type_advanced = p_advanced;
  CALL spLeaveTypeColumns('@leave_type_advanced IS NULL OR ((Flags & 2) <> 0) = @leave_type_advanced');
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeListComp()
BEGIN
  CALL spLeaveTypeColumns('Comp');
END$$

-- The types the employee's plans accrue (every accrued type when no employee is given).
CREATE OR REPLACE PROCEDURE spLeaveTypeListAccrued(IN p_employee_id INT)
BEGIN
  SET @leave_type_employee = p_employee_id;
  CALL spLeaveTypeColumns('TypeID IN (SELECT r.TypeID FROM LeaveRate r WHERE @leave_type_employee IS NULL
    OR r.PlanID IN (SELECT PlanID FROM EmployeeLeavePlan WHERE EmployeeID = @leave_type_employee))');
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeSelect(IN p_type_id INT)
BEGIN
  SET @leave_type_id = p_type_id;
  CALL spLeaveTypeColumns('TypeID = @leave_type_id');
END$$

-- The primary type: the first paid basic type.
CREATE OR REPLACE PROCEDURE spLeaveTypeSelectPrimary()
BEGIN
  SET @leave_type_id = (SELECT TypeID FROM LeaveType WHERE (Flags & 3) = 1 ORDER BY `Order`, TypeID LIMIT 1);
  CALL spLeaveTypeColumns('TypeID = @leave_type_id');
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeSelectPrimaryComp()
BEGIN
  SET @leave_type_id = (SELECT TypeID FROM LeaveType WHERE Comp ORDER BY `Order`, TypeID LIMIT 1);
  CALL spLeaveTypeColumns('TypeID = @leave_type_id');
END$$

-- New types take the lowest free bit and go last in the order.
CREATE OR REPLACE PROCEDURE spLeaveTypeInsert(IN p_abbreviation VARCHAR(4), IN p_type VARCHAR(50), IN p_paid INT, IN p_advanced INT,
  IN p_ot_eligible INT, IN p_initial_period_id INT, IN p_initial_seconds INT, IN p_bank INT, IN p_holiday_concurrent BOOL, OUT p_type_id INT)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE v_bit INT;
  WHILE v_n < 31 AND EXISTS (SELECT * FROM LeaveType WHERE TypeID = 1 << v_n) DO
    SET v_n = v_n + 1;
  END WHILE;
  SET v_bit = 1 << LEAST(v_n, 30);
  IF v_n >= 31 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No more than 31 types of leave can be entered.', MYSQL_ERRNO = 50000;
  END IF;
  INSERT INTO LeaveType (TypeID, Type, Abbreviation, Flags, `Order`, InitialPeriodID, InitialSeconds)
    VALUES (v_bit, p_type, COALESCE(p_abbreviation, ''),
      IF(COALESCE(p_paid, 0) <> 0, 1, 0) | IF(COALESCE(p_advanced, 0) <> 0, 2, 0) | IF(COALESCE(p_ot_eligible, 0) <> 0, 8, 0)
      | IF(COALESCE(p_bank, 0) <> 0, 16, 0) | IF(COALESCE(p_holiday_concurrent, 0), 32, 0),
      COALESCE((SELECT MAX(`Order`) + 1 FROM LeaveType t), 0), p_initial_period_id, p_initial_seconds);
  SET p_type_id = v_bit;
  CALL spAuditWrite(35, 4, 'Leave type added', NULL, p_type);
END$$

-- The type's carryover settings, to tell a change.
CREATE OR REPLACE FUNCTION fnLeaveTypeCarryover(p_type_id INT) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  RETURN (SELECT CONCAT_WS(' ', `Carryover Multiplier`, `Carryover Offset Days`, `Carryover Limit Seconds`, CarryoverTargetLeaveTypeID)
    FROM LeaveType WHERE TypeID = p_type_id);
END$$

-- A parameter the caller does not send keeps the stored value (UpdateBasic sends type and paid only); a changed
-- carryover is rewritten into the accruals of everyone on a plan.
CREATE OR REPLACE PROCEDURE spLeaveTypeUpdate(IN p_type_id INT, IN p_abbreviation VARCHAR(4), IN p_type VARCHAR(50), IN p_paid INT,
  IN p_ot_eligible INT, IN p_bank INT, IN p_holiday_concurrent BOOL, IN p_suspend_accrual BOOL, IN p_comp_eligible BOOL,
  IN p_carryover_limit_seconds INT, IN p_carryover_offset_days INT, IN p_carryover_target_leave_type_id INT, IN p_carryover_multiplier DECIMAL(9,8))
BEGIN
  DECLARE v_carryover VARCHAR(100) DEFAULT fnLeaveTypeCarryover(p_type_id);
  UPDATE LeaveType SET Type = COALESCE(p_type, Type), Abbreviation = COALESCE(p_abbreviation, Abbreviation),
    Flags = (Flags & ~(1 | IF(p_ot_eligible IS NULL, 0, 8) | IF(p_bank IS NULL, 0, 16) | IF(p_holiday_concurrent IS NULL, 0, 32)
                       | IF(p_suspend_accrual IS NULL, 0, 64) | IF(p_comp_eligible IS NULL, 0, 128)))
      | IF(COALESCE(p_paid, 0) <> 0, 1, 0) | IF(COALESCE(p_ot_eligible, 0) <> 0, 8, 0) | IF(COALESCE(p_bank, 0) <> 0, 16, 0)
      | IF(COALESCE(p_holiday_concurrent, 0), 32, 0) | IF(COALESCE(p_suspend_accrual, 0), 64, 0) | IF(COALESCE(p_comp_eligible, 0), 128, 0),
    `Carryover Limit Seconds` = COALESCE(p_carryover_limit_seconds, `Carryover Limit Seconds`),
    `Carryover Offset Days` = COALESCE(p_carryover_offset_days, `Carryover Offset Days`),
    CarryoverTargetLeaveTypeID = IF(p_carryover_multiplier IS NULL, CarryoverTargetLeaveTypeID, p_carryover_target_leave_type_id),
    `Carryover Multiplier` = COALESCE(p_carryover_multiplier, `Carryover Multiplier`)
   WHERE TypeID = p_type_id;
  IF v_carryover <> fnLeaveTypeCarryover(p_type_id) THEN
    CREATE OR REPLACE TEMPORARY TABLE tmpLeavePlanEmployee (EmployeeID INT PRIMARY KEY);
    INSERT INTO tmpLeavePlanEmployee SELECT DISTINCT EmployeeID FROM EmployeeLeavePlan;
    CALL spLeaveAccrueBatch(NULL);
    DROP TEMPORARY TABLE tmpLeavePlanEmployee;
  END IF;
  CALL spAuditWrite(35, 2, 'Leave type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeCount(IN p_advanced BOOL, OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM LeaveType WHERE p_advanced IS NULL OR ((Flags & 2) <> 0) = p_advanced;
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeCountPaidUnpaid(OUT p_paid INT, OUT p_unpaid INT)
BEGIN
  SELECT COALESCE(SUM((Flags & 1) <> 0), 0), COALESCE(SUM((Flags & 1) = 0), 0) INTO p_paid, p_unpaid FROM LeaveType WHERE (Flags & 2) = 0;
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeIsAdvanced(IN p_type_id INT, OUT p_advanced BOOL)
BEGIN
  SET p_advanced = COALESCE((SELECT (Flags & 2) <> 0 FROM LeaveType WHERE TypeID = p_type_id), 0);
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeGetName(IN p_type_id INT, OUT p_type VARCHAR(50))
BEGIN
  SET p_type = (SELECT Type FROM LeaveType WHERE TypeID = p_type_id);
END$$

-- The type of that name (or abbreviation); an advanced type also comes back as its own advanced mask.
CREATE OR REPLACE PROCEDURE spLeaveTypeGetTypeID(IN p_type VARCHAR(50), IN p_advanced BOOL, OUT p_type_id INT,
  OUT p_advanced_type_mask INT, OUT p_time_type_id INT)
BEGIN
  DECLARE v_flags INT;
  SELECT TypeID, Flags, TimeTypeID INTO p_type_id, v_flags, p_time_type_id FROM LeaveType
   WHERE (Type = p_type OR Abbreviation = p_type) AND (p_advanced IS NULL OR ((Flags & 2) <> 0) = p_advanced)
   ORDER BY Type = p_type DESC, `Order` LIMIT 1;
  SET p_advanced_type_mask = IF(COALESCE(v_flags, 0) & 2, p_type_id, 0);
END$$

-- The type itself when it still exists, otherwise the first type.
CREATE OR REPLACE PROCEDURE spLeaveTypeValidate(INOUT p_type_id INT, OUT p_type VARCHAR(50))
BEGIN
  IF NOT EXISTS (SELECT * FROM LeaveType WHERE TypeID = p_type_id) THEN
    SET p_type_id = (SELECT TypeID FROM LeaveType ORDER BY (Flags & 2), `Order`, TypeID LIMIT 1);
  END IF;
  SET p_type = (SELECT Type FROM LeaveType WHERE TypeID = p_type_id);
END$$

-- Guesses which paid types are vacation, sick and personal leave from their names.
CREATE OR REPLACE PROCEDURE spLeaveTypeGuessPrimary(OUT p_primary_id INT, OUT p_primary VARCHAR(50), OUT p_secondary_id INT,
  OUT p_secondary VARCHAR(50), OUT p_tertiary_id INT, OUT p_tertiary VARCHAR(50))
BEGIN
  SELECT TypeID, Type INTO p_primary_id, p_primary FROM LeaveType WHERE (Flags & 3) = 1
   ORDER BY Type LIKE '%vacation%' OR Type LIKE '%PTO%' OR Type LIKE '%paid time%' DESC, `Order` LIMIT 1;
  SELECT TypeID, Type INTO p_secondary_id, p_secondary FROM LeaveType WHERE (Flags & 3) = 1 AND TypeID <> COALESCE(p_primary_id, 0)
   ORDER BY Type LIKE '%sick%' DESC, `Order` LIMIT 1;
  SELECT TypeID, Type INTO p_tertiary_id, p_tertiary FROM LeaveType WHERE (Flags & 3) = 1
     AND TypeID NOT IN (COALESCE(p_primary_id, 0), COALESCE(p_secondary_id, 0))
   ORDER BY Type LIKE '%personal%' DESC, `Order` LIMIT 1;
  SET p_primary = COALESCE(p_primary, ''), p_secondary = COALESCE(p_secondary, ''), p_tertiary = COALESCE(p_tertiary, '');
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeMoveUp(IN p_type_id INT)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM LeaveType WHERE TypeID = p_type_id);
  DECLARE v_other INT DEFAULT (SELECT TypeID FROM LeaveType WHERE (`Order` < v_order OR (`Order` = v_order AND TypeID < p_type_id))
    ORDER BY `Order` DESC, TypeID DESC LIMIT 1);
  IF v_other IS NOT NULL THEN
    UPDATE LeaveType SET `Order` = (SELECT o FROM (SELECT `Order` o FROM LeaveType WHERE TypeID = v_other) x) WHERE TypeID = p_type_id;
    UPDATE LeaveType SET `Order` = v_order WHERE TypeID = v_other;
    IF v_order = (SELECT `Order` FROM LeaveType WHERE TypeID = p_type_id) THEN
      UPDATE LeaveType SET `Order` = `Order` + 1 WHERE TypeID = v_other;
    END IF;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spLeaveTypeMoveDown(IN p_type_id INT)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM LeaveType WHERE TypeID = p_type_id);
  DECLARE v_other INT DEFAULT (SELECT TypeID FROM LeaveType WHERE (`Order` > v_order OR (`Order` = v_order AND TypeID > p_type_id))
    ORDER BY `Order`, TypeID LIMIT 1);
  IF v_other IS NOT NULL THEN
    CALL spLeaveTypeMoveUp(v_other);
  END IF;
END$$

-- Whether any leave, rate or limit refers to the type.
CREATE OR REPLACE PROCEDURE spLeaveTypeDeleteCheck(IN p_type_id INT, OUT p_exists BOOL)
BEGIN
  SET p_exists = EXISTS (SELECT * FROM EmployeeLeave WHERE TypeID = p_type_id)
    OR EXISTS (SELECT * FROM EmployeeLeaveUsedItem WHERE TypeID = p_type_id OR (AdvancedTypeMask & p_type_id) <> 0)
    OR EXISTS (SELECT * FROM LeaveRate WHERE TypeID = p_type_id);
END$$

-- Moves every record of the source type to the target type, then drops the source.
CREATE OR REPLACE PROCEDURE spLeaveTypeMerge(IN p_source_id INT, IN p_target_id INT)
BEGIN
  UPDATE EmployeeLeave SET TypeID = p_target_id WHERE TypeID = p_source_id;
  UPDATE IGNORE EmployeeLeaveUsedItem SET TypeID = p_target_id WHERE TypeID = p_source_id;
  DELETE FROM EmployeeLeaveUsedItem WHERE TypeID = p_source_id;
  UPDATE EmployeeLeaveUsedItem SET AdvancedTypeMask = (AdvancedTypeMask & ~p_source_id) | p_target_id WHERE (AdvancedTypeMask & p_source_id) <> 0;
  UPDATE LeaveRate SET TypeID = p_target_id WHERE TypeID = p_source_id;
  DELETE FROM LeaveLimit WHERE TypeID = p_source_id;
  UPDATE LeaveApprovalType SET `Leave Type Mask` = `Leave Type Mask` | p_target_id WHERE (`Leave Type Mask` & p_source_id) <> 0;
  DELETE FROM LeaveType WHERE TypeID = p_source_id;
END$$

-- With a new type the records move to it; without one, a type still in use is refused by its keys.
CREATE OR REPLACE PROCEDURE spLeaveTypeDelete(IN p_type_id INT, IN p_new_type_id INT)
BEGIN
  IF p_new_type_id IS NOT NULL AND p_new_type_id <> p_type_id THEN
    CALL spLeaveTypeMerge(p_type_id, p_new_type_id);
  ELSE
    SET @audit_text = (SELECT `Type` FROM `LeaveType` WHERE `TypeID` = p_type_id);
    DELETE FROM LeaveType WHERE TypeID = p_type_id;
    CALL spAuditWrite(35, 8, 'Leave type deleted', NULL, @audit_text);
  END IF;
END$$

-- Clears all leave types with the leave recorded against them, and the leave plans with the people's enrolments.
CREATE OR REPLACE PROCEDURE spLeaveTypeNuke()
BEGIN
  DELETE FROM EmployeeLeaveUsedItem;
  DELETE FROM EmployeeLeave;
  DELETE FROM EmployeeLeavePlan;
  DELETE FROM LeavePlan;
  DELETE FROM LeaveRate;
  DELETE FROM LeaveLimit;
  UPDATE Constant SET CarryoverSourceLeaveTypeID = NULL, CarryoverTargetLeaveTypeID = NULL;
  UPDATE LeaveType SET CarryoverTargetLeaveTypeID = NULL;
  DELETE FROM LeaveType;
END$$

-- Employees with leave of the type, or on a plan that accrues it.
CREATE OR REPLACE PROCEDURE spLeaveTypeListAffected(IN p_type_id INT)
BEGIN
  SELECT p.`List As`, p.PersonID FROM Person p
   WHERE p.PersonID IN (SELECT EmployeeID FROM EmployeeLeave WHERE TypeID = p_type_id)
      OR p.PersonID IN (SELECT u.EmployeeID FROM EmployeeLeaveUsed u JOIN EmployeeLeaveUsedItem i ON i.LeaveID = u.LeaveID WHERE i.TypeID = p_type_id)
      OR p.PersonID IN (SELECT ep.EmployeeID FROM EmployeeLeavePlan ep JOIN LeaveRate r ON r.PlanID = ep.PlanID WHERE r.TypeID = p_type_id)
   ORDER BY p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spStateFMLList()
BEGIN
  SELECT State, StateID FROM StateFML ORDER BY State;
END$$

-- Adds an unpaid, advanced type for a state's family medical leave.
CREATE OR REPLACE PROCEDURE spLeaveTypeAddStateFML(IN p_state_id INT)
BEGIN
  DECLARE v_type VARCHAR(50);
  DECLARE v_abbreviation VARCHAR(4);
  DECLARE v_id INT;
  SELECT CONCAT(State, ' Family Leave'), Abbreviation INTO v_type, v_abbreviation FROM StateFML WHERE StateID = p_state_id;
  IF v_type IS NOT NULL AND NOT EXISTS (SELECT * FROM LeaveType WHERE Type = v_type) THEN
    CALL spLeaveTypeInsert(v_abbreviation, v_type, 0, 1, 0, NULL, NULL, 0, 0, v_id);
  END IF;
END$$

-- ---------------------------------------------------------------- plans, rates and limits

CREATE OR REPLACE PROCEDURE spLeavePlanInsert(IN p_plan VARCHAR(50), IN p_description VARCHAR(4000), IN p_fte DECIMAL(9,4), OUT p_plan_id INT)
BEGIN
  INSERT INTO LeavePlan (Plan, Description, FTE) VALUES (p_plan, COALESCE(p_description, ''), COALESCE(NULLIF(p_fte, 0), 1));
  SET p_plan_id = LAST_INSERT_ID();
  CALL spAuditWrite(26, 4, 'Leave plan added', NULL, p_plan);
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanUpdate(IN p_plan_id INT, IN p_plan VARCHAR(50), IN p_description VARCHAR(4000), IN p_fte DECIMAL(9,4))
BEGIN
  UPDATE LeavePlan SET Plan = p_plan, Description = COALESCE(p_description, ''), FTE = COALESCE(NULLIF(p_fte, 0), 1) WHERE PlanID = p_plan_id;
  CALL spAuditWrite(26, 2, 'Leave plan changed', NULL, p_plan);
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanDelete(IN p_plan_id INT)
BEGIN
  SET @audit_text = (SELECT `Plan` FROM `LeavePlan` WHERE `PlanID` = p_plan_id);
  DELETE FROM LeavePlan WHERE PlanID = p_plan_id;
  CALL spAuditWrite(26, 8, 'Leave plan deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanList()
BEGIN
  SELECT Plan, Description, FTE, PlanID FROM LeavePlan ORDER BY Plan;
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanSelect(IN p_plan_id INT)
BEGIN
  SELECT Plan, Description, FTE, PlanID FROM LeavePlan WHERE PlanID = p_plan_id;
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanCount(OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM LeavePlan;
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanGetFirstPlanID(OUT p_plan_id INT)
BEGIN
  SET p_plan_id = (SELECT PlanID FROM LeavePlan ORDER BY PlanID LIMIT 1);
END$$

-- Every plan, checked when the employee has ever been on it.
CREATE OR REPLACE PROCEDURE spLeavePlanListCheckPlansAssociatedWithEmployee(IN p_employee_id INT)
BEGIN
  SELECT Plan, Description, FTE, PlanID, fnBool(EXISTS (SELECT * FROM EmployeeLeavePlan e WHERE e.PlanID = l.PlanID AND e.EmployeeID = p_employee_id)) AS `Check`
    FROM LeavePlan l ORDER BY Plan;
END$$

CREATE OR REPLACE PROCEDURE spLeavePlanListAffectedEmployees(IN p_plan_id INT)
BEGIN
  SELECT DISTINCT p.`List As` AS Employee, e.EmployeeID FROM EmployeeLeavePlan e JOIN Person p ON p.PersonID = e.EmployeeID
   WHERE e.PlanID = p_plan_id ORDER BY 1;
END$$

-- A plan with rates for up to three types: the primary rate rises at two seniority steps (bumps). The
-- secondary and tertiary seconds are a year's (ctlLeavePlanInterview: days each year), so they accrue yearly.
CREATE OR REPLACE PROCEDURE spLeavePlanAutoCreate(IN p_plan VARCHAR(50), IN p_description VARCHAR(4000), IN p_period_id INT,
  IN p_requires_6_months BOOL, IN p_requires_3_months BOOL, IN p_primary_id INT, IN p_primary_start_month INT, IN p_primary_seconds INT,
  IN p_bump1_start_month INT, IN p_bump1_seconds INT, IN p_bump2_start_month INT, IN p_bump2_seconds INT,
  IN p_secondary_id INT, IN p_secondary_seconds INT, IN p_tertiary_id INT, IN p_tertiary_seconds INT, IN p_fte DECIMAL(9,4), OUT p_plan_id INT)
BEGIN
  DECLARE v_ineligible INT DEFAULT IF(COALESCE(p_requires_3_months, 0), 3, IF(COALESCE(p_requires_6_months, 0), 6, 0));
  DECLARE v_start INT DEFAULT COALESCE(p_primary_start_month, 0);
  DECLARE v_yearly INT DEFAULT IF(p_period_id & 2047 = 2, p_period_id, 22530);
  CALL spLeavePlanInsert(p_plan, p_description, p_fte, p_plan_id);
  IF p_primary_id IS NOT NULL AND p_primary_seconds IS NOT NULL THEN
    INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID, `Ineligible Months`)
      VALUES (p_plan_id, p_primary_id, v_start, COALESCE(p_bump1_start_month - 1, p_bump2_start_month - 1, 2147483647), p_primary_seconds, p_period_id, v_ineligible);
    IF p_bump1_start_month IS NOT NULL AND p_bump1_seconds IS NOT NULL THEN
      INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID, `Ineligible Months`)
        VALUES (p_plan_id, p_primary_id, p_bump1_start_month, COALESCE(p_bump2_start_month - 1, 2147483647), p_bump1_seconds, p_period_id, v_ineligible);
    END IF;
    IF p_bump2_start_month IS NOT NULL AND p_bump2_seconds IS NOT NULL THEN
      INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID, `Ineligible Months`)
        VALUES (p_plan_id, p_primary_id, p_bump2_start_month, 2147483647, p_bump2_seconds, p_period_id, v_ineligible);
    END IF;
  END IF;
  IF p_secondary_id IS NOT NULL AND p_secondary_seconds IS NOT NULL THEN
    INSERT INTO LeaveRate (PlanID, TypeID, Seconds, PeriodID, `Ineligible Months`) VALUES (p_plan_id, p_secondary_id, p_secondary_seconds, v_yearly, v_ineligible);
  END IF;
  IF p_tertiary_id IS NOT NULL AND p_tertiary_seconds IS NOT NULL THEN
    INSERT INTO LeaveRate (PlanID, TypeID, Seconds, PeriodID, `Ineligible Months`) VALUES (p_plan_id, p_tertiary_id, p_tertiary_seconds, v_yearly, v_ineligible);
  END IF;
END$$

-- A template plan's primary rate; with a bump the rate rises by a week after five years.
CREATE OR REPLACE PROCEDURE spLeaveRateInsertMajor(IN p_planid INT, IN p_ptid INT, IN p_bump BOOL, IN p_seconds INT, IN p_periodid INT)
BEGIN
  INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID)
    VALUES (p_planid, p_ptid, 0, IF(p_bump, 59, 2147483647), p_seconds, p_periodid);
  IF p_bump THEN
    INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID)
      VALUES (p_planid, p_ptid, 60, 2147483647, p_seconds + 144000, p_periodid);
  END IF;
END$$

-- The template's other paid types: five days a year each.
CREATE OR REPLACE PROCEDURE spLeaveRateInsertMinor(IN p_plan_id INT, IN p_ptid INT)
BEGIN
  INSERT INTO LeaveRate (PlanID, TypeID, Seconds, PeriodID)
    SELECT p_plan_id, TypeID, 144000, 2 FROM LeaveType WHERE (Flags & 3) = 1 AND TypeID <> p_ptid;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateInsert(IN p_plan_id INT, IN p_type_id INT, IN p_start_month INT, IN p_stop_month INT, IN p_seconds INT,
  IN p_period_id INT, IN p_flags INT, IN p_ineligible_months INT, IN p_limit_period_id INT, IN p_limit_month INT, IN p_limit_day INT,
  IN p_limit_max_seconds INT, OUT p_rate_id INT)
BEGIN
  INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID, Flags, `Ineligible Months`, LimitPeriodID,
      `Limit Month`, `Limit Day`, `Limit Max Seconds`)
    VALUES (p_plan_id, p_type_id, p_start_month, p_stop_month, p_seconds, p_period_id, COALESCE(p_flags, 0), COALESCE(p_ineligible_months, 0),
      COALESCE(p_limit_period_id, 0), COALESCE(p_limit_month, 1), COALESCE(p_limit_day, 1), COALESCE(p_limit_max_seconds, 2147483647));
  SET p_rate_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateClear(IN p_plan_id INT, IN p_type_id INT)
BEGIN
  DELETE FROM LeaveRate WHERE PlanID = p_plan_id AND TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateList(IN p_plan_id INT, IN p_type_id INT)
BEGIN
  SELECT `Start Month`, `Stop Month`, Seconds, PeriodID, TypeID, Flags, `Ineligible Months`, LimitPeriodID, `Limit Month`, `Limit Day`,
         `Limit Max Seconds`
    FROM LeaveRate WHERE PlanID = p_plan_id AND (p_type_id IS NULL OR TypeID = p_type_id) ORDER BY TypeID, `Start Month`;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateCount(IN p_type_id INT, OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM LeaveRate WHERE p_type_id IS NULL OR TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateGetPeriod(IN p_plan_id INT, IN p_type_id INT, OUT p_period VARCHAR(50))
BEGIN
  SET p_period = COALESCE((SELECT p.Period FROM LeaveRate r JOIN Period p ON p.PeriodID = r.PeriodID & 2047
    WHERE r.PlanID = p_plan_id AND r.TypeID = p_type_id ORDER BY r.`Start Month` LIMIT 1), '');
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateGetMaxStartMonth(IN p_plan_id INT, OUT p_month INT)
BEGIN
  SET p_month = COALESCE((SELECT MAX(`Start Month`) FROM LeaveRate WHERE PlanID = p_plan_id), 0);
END$$

-- A plan needs the month view when a rate starts or stops within a year of seniority.
CREATE OR REPLACE PROCEDURE spLeaveRateRequiresMonthView(IN p_plan_id INT, OUT p_requires BOOL)
BEGIN
  SET p_requires = EXISTS (SELECT * FROM LeaveRate WHERE PlanID = p_plan_id
    AND (`Start Month` % 12 <> 0 OR (`Stop Month` < 2147483647 AND (`Stop Month` + 1) % 12 <> 0)));
END$$

CREATE OR REPLACE PROCEDURE spLeaveRateCopy(IN p_source_plan_id INT, IN p_target_plan_id INT)
BEGIN
  DELETE FROM LeaveRate WHERE PlanID = p_target_plan_id;
  INSERT INTO LeaveRate (PlanID, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID, Flags, `Ineligible Months`, LimitPeriodID,
      `Limit Month`, `Limit Day`, `Limit Max Seconds`)
    SELECT p_target_plan_id, TypeID, `Start Month`, `Stop Month`, Seconds, PeriodID, Flags, `Ineligible Months`, LimitPeriodID,
      `Limit Month`, `Limit Day`, `Limit Max Seconds` FROM LeaveRate WHERE PlanID = p_source_plan_id;
  DELETE FROM LeaveLimit WHERE PlanID = p_target_plan_id;
  INSERT INTO LeaveLimit (PlanID, TypeID, `Max Seconds`, PeriodID, Day, Month)
    SELECT p_target_plan_id, TypeID, `Max Seconds`, PeriodID, Day, Month FROM LeaveLimit WHERE PlanID = p_source_plan_id;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRatePeriodGroupList(IN p_payroll BOOL)
BEGIN
  SELECT `Group`, GroupID FROM LeaveRatePeriodGroup WHERE p_payroll IS NULL OR p_payroll OR NOT Payroll ORDER BY GroupID;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRatePeriodList(IN p_group_id INT, IN p_payroll BOOL)
BEGIN
  SELECT r.PeriodID, r.GroupID, p.Period, r.Example FROM LeaveRatePeriod r JOIN Period p ON p.PeriodID = r.PeriodID & 2047
    JOIN LeaveRatePeriodGroup g ON g.GroupID = r.GroupID
   WHERE (p_group_id IS NULL OR r.GroupID = p_group_id) AND (p_payroll IS NULL OR p_payroll OR NOT g.Payroll)
   ORDER BY p.Seconds DESC;
END$$

CREATE OR REPLACE PROCEDURE spLeaveRatePeriodGetGroupID(IN p_period_id INT, OUT p_group_id INT)
BEGIN
  SET p_group_id = (SELECT GroupID FROM LeaveRatePeriod WHERE PeriodID = p_period_id);
END$$

CREATE OR REPLACE FUNCTION fnLeaveLimitDescription(p_period_id INT, p_max_seconds INT, p_month INT, p_day INT) RETURNS VARCHAR(200) DETERMINISTIC
BEGIN
  IF p_max_seconds IS NULL THEN RETURN 'No limit'; END IF;
  RETURN CONCAT(IF(p_period_id = 0, 'At most ', 'Use or lose above '), TRIM(TRAILING '.' FROM TRIM(TRAILING '0' FROM ROUND(p_max_seconds / 3600, 2))), ' hours',
    CASE p_period_id WHEN 0 THEN ' at any time' WHEN 1 THEN CONCAT(' every ', MONTHNAME(MAKEDATE(2000, 1) + INTERVAL (p_month - 1) MONTH), ' ', p_day)
      WHEN 2 THEN ' at the start of each seniority year' WHEN 3 THEN ' at the end of each seniority year' ELSE ' every month' END);
END$$

-- Every type, so one with no limit (no row: "No limit") can be given one.
CREATE OR REPLACE PROCEDURE spLeaveLimitList(IN p_plan_id INT)
BEGIN
  SELECT l.`Max Seconds`, fnInt(IFNULL(l.PeriodID, 0)) AS PeriodID, fnByte(IFNULL(l.Day, 1)) AS Day, fnByte(IFNULL(l.Month, 1)) AS Month,
         t.TypeID, p_plan_id AS PlanID, t.Type, fnLeaveLimitDescription(l.PeriodID, l.`Max Seconds`, l.Month, l.Day) AS Description
    FROM LeaveType t LEFT JOIN LeaveLimit l ON l.TypeID = t.TypeID AND l.PlanID = p_plan_id ORDER BY t.`Order`;
END$$

CREATE OR REPLACE PROCEDURE spLeaveLimitSelect(IN p_plan_id INT, IN p_type_id INT)
BEGIN
  SELECT l.`Max Seconds`, l.PeriodID, l.Day, l.Month, l.TypeID, l.PlanID, t.Type,
         fnLeaveLimitDescription(l.PeriodID, l.`Max Seconds`, l.Month, l.Day) AS Description
    FROM LeaveLimit l JOIN LeaveType t ON t.TypeID = l.TypeID WHERE l.PlanID = p_plan_id AND l.TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spLeaveLimitUpdate(IN p_day TINYINT UNSIGNED, IN p_month TINYINT UNSIGNED, IN p_max_seconds INT, IN p_period_id INT,
  IN p_type_id INT, IN p_plan_id INT)
BEGIN
  INSERT INTO LeaveLimit (PlanID, TypeID, `Max Seconds`, PeriodID, Day, Month)
    VALUES (p_plan_id, p_type_id, p_max_seconds, p_period_id, COALESCE(p_day, 1), COALESCE(p_month, 1))
    ON DUPLICATE KEY UPDATE `Max Seconds` = VALUES(`Max Seconds`), PeriodID = VALUES(PeriodID), Day = VALUES(Day), Month = VALUES(Month);
END$$

CREATE OR REPLACE PROCEDURE spLeaveLimitUnlimit(IN p_plan_id INT, IN p_type_id INT)
BEGIN
  DELETE FROM LeaveLimit WHERE PlanID = p_plan_id AND TypeID = p_type_id;
END$$

-- ---------------------------------------------------------------- employees' plans

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanList(IN p_employee_id INT)
BEGIN
  SELECT e.ItemID, l.Plan, e.EmployeeID, e.PlanID, e.Start, e.Stop, e.FTE
    FROM EmployeeLeavePlan e JOIN LeavePlan l ON l.PlanID = e.PlanID WHERE e.EmployeeID = p_employee_id ORDER BY e.Start;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanSelectLast(IN p_employee_id INT, OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM EmployeeLeavePlan WHERE EmployeeID = p_employee_id;
  SELECT e.ItemID, l.Plan, e.EmployeeID, e.PlanID, e.Start, e.Stop, e.FTE
    FROM EmployeeLeavePlan e JOIN LeavePlan l ON l.PlanID = e.PlanID WHERE e.EmployeeID = p_employee_id ORDER BY e.Start DESC LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanCount(IN p_employee_id INT, OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM EmployeeLeavePlan WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanInsert(IN p_employee_id INT, IN p_plan_id INT, IN p_start INT, IN p_stop INT, IN p_fte DECIMAL(9,4),
  OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeLeavePlan (EmployeeID, PlanID, Start, Stop, FTE)
    VALUES (p_employee_id, p_plan_id, fnDayToDate(p_start), fnDayToDate(p_stop), COALESCE(p_fte, 1));
  SET p_item_id = LAST_INSERT_ID();
  CALL spLeaveAccrue(p_employee_id, NULL, fnDayToDate(p_start));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanUpdate(IN p_item_id INT, IN p_plan_id INT, IN p_start INT, IN p_stop INT, IN p_fte DECIMAL(9,4))
BEGIN
  DECLARE v_employee_id INT;
  DECLARE v_start DATETIME;
  SELECT EmployeeID, LEAST(Start, fnDayToDate(p_start)) INTO v_employee_id, v_start FROM EmployeeLeavePlan WHERE ItemID = p_item_id;
  UPDATE EmployeeLeavePlan SET PlanID = p_plan_id, Start = fnDayToDate(p_start), Stop = fnDayToDate(p_stop), FTE = COALESCE(p_fte, FTE)
   WHERE ItemID = p_item_id;
  IF v_employee_id IS NOT NULL THEN
    CALL spLeaveAccrue(v_employee_id, NULL, v_start);
  END IF;
END$$

-- The employee's first plan is updated, or inserted when there is none.
CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanInsertOrUpdateFirst(IN p_plan_id INT, IN p_start INT, IN p_stop INT, IN p_fte DECIMAL(9,4),
  IN p_employee_id INT, OUT p_item_id INT)
BEGIN
  SET p_item_id = (SELECT ItemID FROM EmployeeLeavePlan WHERE EmployeeID = p_employee_id ORDER BY Start LIMIT 1);
  IF p_item_id IS NULL THEN
    CALL spEmployeeLeavePlanInsert(p_employee_id, p_plan_id, p_start, p_stop, p_fte, p_item_id);
  ELSE
    CALL spEmployeeLeavePlanUpdate(p_item_id, p_plan_id, p_start, p_stop, p_fte);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanDelete(IN p_item_id INT)
BEGIN
  DECLARE v_employee_id INT;
  DECLARE v_start DATETIME;
  SELECT EmployeeID, Start INTO v_employee_id, v_start FROM EmployeeLeavePlan WHERE ItemID = p_item_id;
  DELETE FROM EmployeeLeavePlan WHERE ItemID = p_item_id;
  IF v_employee_id IS NOT NULL THEN
    CALL spLeaveAccrue(v_employee_id, NULL, v_start);
  END IF;
END$$

-- Puts every employee of the batch (every active employee without one) on the plan from @start_day:
-- later plans go, the current one stops the day before; no plan just ends the plans there. The enrolment's
-- FTE / Multiplier keeps its default 1: the accrual takes the plan's FTE itself.
CREATE OR REPLACE PROCEDURE spLeavePlanSetForBatch(IN p_plan_id INT, IN p_start_day INT, IN p_batch_id INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePlanEmployee (EmployeeID INT PRIMARY KEY);
  INSERT INTO tmpLeavePlanEmployee SELECT EmployeeID FROM Employee
   WHERE (p_batch_id IS NULL AND Active) OR EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id);
  DELETE FROM EmployeeLeavePlan WHERE Start >= v_start AND EmployeeID IN (SELECT EmployeeID FROM tmpLeavePlanEmployee);
  UPDATE EmployeeLeavePlan SET Stop = v_start - INTERVAL 1 DAY
   WHERE (Stop IS NULL OR Stop >= v_start) AND EmployeeID IN (SELECT EmployeeID FROM tmpLeavePlanEmployee);
  IF p_plan_id IS NOT NULL THEN
    INSERT INTO EmployeeLeavePlan (EmployeeID, PlanID, Start)
      SELECT EmployeeID, p_plan_id, v_start FROM tmpLeavePlanEmployee;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spLeaveAccrueBatch(IN p_start DATETIME)
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_employee_id INT;
  DECLARE v_cur CURSOR FOR SELECT EmployeeID FROM tmpLeavePlanEmployee;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  OPEN v_cur;
  employees: LOOP
    FETCH v_cur INTO v_employee_id;
    IF v_done THEN LEAVE employees; END IF;
    CALL spLeaveAccrue(v_employee_id, NULL, p_start);
  END LOOP;
  CLOSE v_cur;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanClearAndSetAll(IN p_plan_id INT, IN p_start_day INT, IN p_record_unused BOOL)
BEGIN
  CALL spLeavePlanSetForBatch(p_plan_id, p_start_day, NULL);
  CALL spLeaveAccrueBatch(fnDayToDate(p_start_day));
  DROP TEMPORARY TABLE tmpLeavePlanEmployee;
END$$

-- Step 1 sets the plan for the batch and lists who it affects; step 2 recalculates their leave.
CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanClearAndSetAll_1(IN p_plan_id INT, IN p_start_day INT, IN p_batch_id INT, IN p_record_unused BOOL)
BEGIN
  CALL spLeavePlanSetForBatch(p_plan_id, p_start_day, p_batch_id);
  SELECT p.`List As` AS Employee, p.PersonID AS EmployeeID FROM tmpLeavePlanEmployee t JOIN Person p ON p.PersonID = t.EmployeeID ORDER BY 1;
  DROP TEMPORARY TABLE tmpLeavePlanEmployee;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeavePlanClearAndSetAll_2(IN p_start_day INT, IN p_batch_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePlanEmployee (EmployeeID INT PRIMARY KEY);
  INSERT INTO tmpLeavePlanEmployee SELECT EmployeeID FROM Employee WHERE EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id);
  CALL spLeaveAccrueBatch(fnDayToDate(p_start_day));
  DROP TEMPORARY TABLE tmpLeavePlanEmployee;
END$$

-- ---------------------------------------------------------------- holidays

CREATE OR REPLACE PROCEDURE spHolidayPlanInsert(IN p_plan VARCHAR(50), OUT p_plan_id INT)
BEGIN
  INSERT INTO HolidayPlan (Plan) VALUES (p_plan);
  SET p_plan_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spHolidayPlanUpdate(IN p_plan_id INT, IN p_plan VARCHAR(50))
BEGIN
  UPDATE HolidayPlan SET Plan = p_plan WHERE PlanID = p_plan_id;
END$$

CREATE OR REPLACE PROCEDURE spHolidayPlanDelete(IN p_plan_id INT)
BEGIN
  DELETE FROM HolidayPlan WHERE PlanID = p_plan_id;
END$$

CREATE OR REPLACE PROCEDURE spHolidayPlanList()
BEGIN
  SELECT Plan, PlanID FROM HolidayPlan ORDER BY Plan;
END$$

CREATE OR REPLACE PROCEDURE spHolidayPlanSelect(IN p_plan_id INT)
BEGIN
  SELECT Plan, PlanID FROM HolidayPlan WHERE PlanID = p_plan_id;
END$$

CREATE OR REPLACE PROCEDURE spHolidayPlanGetPlanFromPlanID(IN p_plan_id INT, OUT p_plan VARCHAR(50))
BEGIN
  SET p_plan = (SELECT Plan FROM HolidayPlan WHERE PlanID = p_plan_id);
END$$

CREATE OR REPLACE PROCEDURE spHolidayInsert(IN p_plan_id INT, IN p_holiday VARCHAR(50), IN p_month INT, IN p_day INT, IN p_year INT, IN p_length INT,
  OUT p_holiday_id INT)
BEGIN
  INSERT INTO Holiday (PlanID, Holiday, Month, Day, Year, Length)
    VALUES (COALESCE(p_plan_id, 1), p_holiday, p_month, p_day, p_year, COALESCE(p_length, 1));
  SET p_holiday_id = LAST_INSERT_ID();
  CALL spAuditWrite(27, 4, 'Holiday added', NULL, p_holiday);
END$$

CREATE OR REPLACE PROCEDURE spHolidayUpdate(IN p_holiday_id INT, IN p_holiday VARCHAR(50), IN p_month INT, IN p_day INT, IN p_year INT, IN p_length INT)
BEGIN
  UPDATE Holiday SET Holiday = p_holiday, Month = p_month, Day = p_day, Year = p_year, Length = COALESCE(p_length, Length)
   WHERE HolidayID = p_holiday_id;
  CALL spAuditWrite(27, 2, 'Holiday changed', NULL, p_holiday);
END$$

CREATE OR REPLACE PROCEDURE spHolidayDelete(IN p_holiday_id INT)
BEGIN
  SET @audit_text = (SELECT Holiday FROM Holiday WHERE HolidayID = p_holiday_id);
  DELETE FROM Holiday WHERE HolidayID = p_holiday_id;
  CALL spAuditWrite(27, 8, 'Holiday deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spHolidaySelect(IN p_holiday_id INT)
BEGIN
  SELECT Holiday, Month, Day, Year, HolidayID, PlanID, Length FROM Holiday WHERE HolidayID = p_holiday_id;
END$$

CREATE OR REPLACE PROCEDURE spHolidayList(IN p_plan_id INT)
BEGIN
  SELECT Holiday, Month, Day, Year, HolidayID, PlanID, Length FROM Holiday WHERE PlanID = COALESCE(p_plan_id, 1)
   ORDER BY COALESCE(Year, 0), Month, Day;
END$$

CREATE OR REPLACE PROCEDURE spHolidayListForEmployee(IN p_employee_id INT)
BEGIN
  CALL spHolidayList(COALESCE((SELECT HolidayPlanID FROM Employee WHERE EmployeeID = p_employee_id), 1));
END$$

-- The holidays that fall in @year: that year's and those of every year.
CREATE OR REPLACE PROCEDURE spHolidaySummary(IN p_year INT, IN p_plan_id INT)
BEGIN
  SELECT Holiday, Month, Day, p_year AS Year, HolidayID, PlanID, Length FROM Holiday
   WHERE PlanID = COALESCE(p_plan_id, 1) AND (Year IS NULL OR Year = p_year) ORDER BY Month, Day;
END$$

-- The last holiday (of the first plan) on or before @date.
CREATE OR REPLACE PROCEDURE spHolidayGetLast(IN p_date DATETIME, OUT p_holiday DATETIME)
BEGIN
  SELECT MAX(d) INTO p_holiday FROM (
    SELECT MAKEDATE(COALESCE(h.Year, YEAR(p_date) - y.n), 1) + INTERVAL (h.Month - 1) MONTH + INTERVAL (h.Day - 1) DAY AS d
      FROM Holiday h CROSS JOIN (SELECT 0 n UNION ALL SELECT 1) y WHERE h.PlanID = 1 AND (h.Year IS NOT NULL OR y.n IS NOT NULL)) x
   WHERE d <= p_date;
END$$

-- ---------------------------------------------------------------- reasons, approval types, RTW items, events

CREATE OR REPLACE PROCEDURE spReasonInsert(IN p_reason VARCHAR(50), IN p_fmla BOOL, OUT p_reason_id INT)
BEGIN
  INSERT INTO Reason (Reason, FMLA) VALUES (p_reason, COALESCE(p_fmla, 0));
  SET p_reason_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spReasonUpdate(IN p_reason VARCHAR(50), IN p_fmla BOOL, IN p_reason_id INT)
BEGIN
  UPDATE Reason SET Reason = p_reason, FMLA = COALESCE(p_fmla, FMLA) WHERE ReasonID = p_reason_id;
END$$

CREATE OR REPLACE PROCEDURE spReasonDelete(IN p_reason_id INT)
BEGIN
  DELETE FROM Reason WHERE ReasonID = p_reason_id;
END$$

CREATE OR REPLACE PROCEDURE spReasonList()
BEGIN
  SELECT Reason, FMLA, ReasonID FROM Reason ORDER BY Reason;
END$$

CREATE OR REPLACE PROCEDURE spReasonSelect(IN p_reason_id INT)
BEGIN
  SELECT Reason, FMLA, ReasonID FROM Reason WHERE ReasonID = p_reason_id;
END$$

CREATE OR REPLACE PROCEDURE spDenialReasonInsert(IN p_reason VARCHAR(50), OUT p_denial_reason_id INT)
BEGIN
  INSERT INTO DenialReason (Reason) VALUES (p_reason);
  SET p_denial_reason_id = LAST_INSERT_ID();
  CALL spAuditWrite(28, 4, 'Denial reason added', NULL, p_reason);
END$$

CREATE OR REPLACE PROCEDURE spDenialReasonUpdate(IN p_denial_reason_id INT, IN p_reason VARCHAR(50))
BEGIN
  UPDATE DenialReason SET Reason = p_reason WHERE DenialReasonID = p_denial_reason_id;
  CALL spAuditWrite(28, 2, 'Denial reason changed', NULL, p_reason);
END$$

CREATE OR REPLACE PROCEDURE spDenialReasonDelete(IN p_denial_reason_id INT)
BEGIN
  SET @audit_text = (SELECT `Reason` FROM `DenialReason` WHERE `DenialReasonID` = p_denial_reason_id);
  DELETE FROM DenialReason WHERE DenialReasonID = p_denial_reason_id;
  CALL spAuditWrite(28, 8, 'Denial reason deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spDenialReasonList()
BEGIN
  SELECT Reason, DenialReasonID FROM DenialReason ORDER BY Reason;
END$$

CREATE OR REPLACE PROCEDURE spDenialReasonSelect(IN p_denial_reason_id INT)
BEGIN
  SELECT Reason, DenialReasonID FROM DenialReason WHERE DenialReasonID = p_denial_reason_id;
END$$

CREATE OR REPLACE PROCEDURE spLeaveApprovalTypeInsert(IN p_type VARCHAR(50), IN p_leave_type_mask INT, OUT p_type_id INT)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  WHILE v_n < 31 AND EXISTS (SELECT * FROM LeaveApprovalType WHERE TypeID = 1 << v_n) DO
    SET v_n = v_n + 1;
  END WHILE;
  IF v_n >= 31 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No more than 31 leave approval types can be entered.', MYSQL_ERRNO = 50000;
  END IF;
  SET p_type_id = 1 << v_n;
  INSERT INTO LeaveApprovalType (TypeID, Type, `Leave Type Mask`) VALUES (p_type_id, p_type, COALESCE(p_leave_type_mask, 2147483647));
  CALL spAuditWrite(39, 4, 'Leave approval type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spLeaveApprovalTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50), IN p_leave_type_mask INT)
BEGIN
  UPDATE LeaveApprovalType SET Type = p_type, `Leave Type Mask` = COALESCE(p_leave_type_mask, `Leave Type Mask`) WHERE TypeID = p_type_id;
  CALL spAuditWrite(39, 2, 'Leave approval type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spLeaveApprovalTypeDelete(IN p_type_id INT)
BEGIN
  SET @audit_text = (SELECT `Type` FROM `LeaveApprovalType` WHERE `TypeID` = p_type_id);
  DELETE FROM LeaveApprovalType WHERE TypeID = p_type_id;
  CALL spAuditWrite(39, 8, 'Leave approval type deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spLeaveApprovalTypeList()
BEGIN
  SELECT TypeID, Type, `Leave Type Mask`, fnLeaveTypeNames(`Leave Type Mask`) AS `Leave Types` FROM LeaveApprovalType ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spLeaveApprovalTypeSelect()
BEGIN
  CALL spLeaveApprovalTypeList();
END$$

CREATE OR REPLACE PROCEDURE spLeaveApprovalTypeSelectFirst(OUT p_type_id INT)
BEGIN
  SET p_type_id = (SELECT TypeID FROM LeaveApprovalType ORDER BY Type LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spRTWItemInsert(IN p_item VARCHAR(50), OUT p_item_id INT)
BEGIN
  INSERT INTO RTWItem (Item, `Order`) VALUES (p_item, COALESCE((SELECT MAX(`Order`) + 1 FROM RTWItem r), 0));
  SET p_item_id = LAST_INSERT_ID();
  CALL spAuditWrite(65, 4, 'RTW item added', NULL, p_item);
END$$

CREATE OR REPLACE PROCEDURE spRTWItemUpdate(IN p_item_id INT, IN p_item VARCHAR(50))
BEGIN
  UPDATE RTWItem SET Item = p_item WHERE ItemID = p_item_id;
  CALL spAuditWrite(65, 2, 'RTW item changed', NULL, p_item);
END$$

CREATE OR REPLACE PROCEDURE spRTWItemDelete(IN p_item_id INT)
BEGIN
  SET @audit_text = (SELECT `Item` FROM `RTWItem` WHERE `ItemID` = p_item_id);
  DELETE FROM RTWItem WHERE ItemID = p_item_id;
  CALL spAuditWrite(65, 8, 'RTW item deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spRTWItemList(IN p_item_id INT)
BEGIN
  SELECT Item, ItemID, `Order` FROM RTWItem WHERE p_item_id IS NULL OR ItemID = p_item_id ORDER BY `Order`, ItemID;
END$$

CREATE OR REPLACE PROCEDURE spRTWItemMoveUp(IN p_item_id INT)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM RTWItem WHERE ItemID = p_item_id);
  DECLARE v_other INT DEFAULT (SELECT ItemID FROM RTWItem WHERE `Order` < v_order OR (`Order` = v_order AND ItemID < p_item_id)
    ORDER BY `Order` DESC, ItemID DESC LIMIT 1);
  DECLARE v_other_order INT DEFAULT (SELECT `Order` FROM RTWItem WHERE ItemID = v_other);
  IF v_other IS NOT NULL THEN
    UPDATE RTWItem SET `Order` = v_other_order WHERE ItemID = p_item_id;
    UPDATE RTWItem SET `Order` = IF(v_order = v_other_order, v_order + 1, v_order) WHERE ItemID = v_other;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spRTWItemMoveDown(IN p_item_id INT)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM RTWItem WHERE ItemID = p_item_id);
  DECLARE v_other INT DEFAULT (SELECT ItemID FROM RTWItem WHERE `Order` > v_order OR (`Order` = v_order AND ItemID > p_item_id)
    ORDER BY `Order`, ItemID LIMIT 1);
  IF v_other IS NOT NULL THEN
    CALL spRTWItemMoveUp(v_other);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spQualifyingEventInsert(IN p_event VARCHAR(50), OUT p_event_id INT)
BEGIN
  INSERT INTO QualifyingEvent (Event) VALUES (p_event);
  SET p_event_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spQualifyingEventUpdate(IN p_event_id INT, IN p_event VARCHAR(50))
BEGIN
  UPDATE QualifyingEvent SET Event = p_event WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spQualifyingEventDelete(IN p_event_id INT)
BEGIN
  DELETE FROM QualifyingEvent WHERE EventID = p_event_id;
END$$

CREATE OR REPLACE PROCEDURE spQualifyingEventList()
BEGIN
  SELECT Event, EventID AS eventID FROM QualifyingEvent ORDER BY Event;
END$$

CREATE OR REPLACE PROCEDURE spQualifyingEventSelect(IN p_event_id INT)
BEGIN
  SELECT Event, EventID AS eventID FROM QualifyingEvent WHERE EventID = p_event_id;
END$$

-- ---------------------------------------------------------------- calendar remarks

CREATE OR REPLACE PROCEDURE spCalendarRemarkInsert(IN p_day INT, IN p_remark VARCHAR(4000), OUT p_remark_id INT)
BEGIN
  INSERT INTO CalendarRemark (Day, Remark) VALUES (fnDayToDate(p_day), p_remark);
  SET p_remark_id = LAST_INSERT_ID();
  CALL spAuditWrite(40, 4, 'Calendar remark added', NULL, p_remark);
END$$

CREATE OR REPLACE PROCEDURE spCalendarRemarkUpdate(IN p_remark_id INT, IN p_day INT, IN p_remark VARCHAR(4000))
BEGIN
  UPDATE CalendarRemark SET Day = fnDayToDate(p_day), Remark = p_remark WHERE RemarkID = p_remark_id;
  CALL spAuditWrite(40, 2, 'Calendar remark changed', NULL, p_remark);
END$$

CREATE OR REPLACE PROCEDURE spCalendarRemarkDelete(IN p_remark_id INT)
BEGIN
  SET @audit_text = (SELECT `Remark` FROM `CalendarRemark` WHERE `RemarkID` = p_remark_id);
  DELETE FROM CalendarRemark WHERE RemarkID = p_remark_id;
  CALL spAuditWrite(40, 8, 'Calendar remark deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spCalendarRemarkSelect(IN p_remark_id INT)
BEGIN
  SELECT Day AS Date, Remark, RemarkID FROM CalendarRemark WHERE RemarkID = p_remark_id;
END$$

CREATE OR REPLACE PROCEDURE spCalendarRemarkList(IN p_start INT, IN p_stop INT)
BEGIN
  SELECT Day AS Date, Remark, RemarkID FROM CalendarRemark WHERE Day BETWEEN fnDayToDate(p_start) AND fnDayToDate(p_stop) ORDER BY Day;
END$$

-- ---------------------------------------------------------------- occurrences

CREATE OR REPLACE PROCEDURE spOccurrenceTypeInsert(IN p_type VARCHAR(50), IN p_abbreviation VARCHAR(5), OUT p_type_id INT)
BEGIN
  INSERT INTO OccurrenceType (Type, Abbreviation) VALUES (p_type, p_abbreviation);
  SET p_type_id = LAST_INSERT_ID();
  CALL spAuditWrite(52, 4, 'Occurrence type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50), IN p_abbreviation VARCHAR(5))
BEGIN
  UPDATE OccurrenceType SET Type = p_type, Abbreviation = p_abbreviation WHERE TypeID = p_type_id;
  CALL spAuditWrite(52, 2, 'Occurrence type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceTypeDelete(IN p_type_id INT)
BEGIN
  SET @audit_text = (SELECT `Type` FROM `OccurrenceType` WHERE `TypeID` = p_type_id);
  DELETE FROM OccurrenceType WHERE TypeID = p_type_id;
  CALL spAuditWrite(52, 8, 'Occurrence type deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceTypeList()
BEGIN
  SELECT Type, TypeID, Abbreviation FROM OccurrenceType ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceTypeSelect(IN p_type_id INT)
BEGIN
  SELECT Type, TypeID, Abbreviation FROM OccurrenceType WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceTypeGetTypeFromTypeID(IN p_type_id INT, OUT p_type VARCHAR(50))
BEGIN
  SET p_type = (SELECT Type FROM OccurrenceType WHERE TypeID = p_type_id);
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceInsert(IN p_employee_id INT, IN p_type_id INT, IN p_day INT, IN p_expires_day INT, IN p_weight DECIMAL(9,4),
  IN p_note VARCHAR(4000), OUT p_occurrence_id INT)
BEGIN
  INSERT INTO Occurrence (EmployeeID, TypeID, Day, Expires, Weight, Note)
    VALUES (p_employee_id, p_type_id, fnDayToDate(p_day), fnDayToDate(p_expires_day), COALESCE(p_weight, 1), COALESCE(p_note, ''));
  SET p_occurrence_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceUpdate(IN p_occurrence_id INT, IN p_employee_id INT, IN p_type_id INT, IN p_day INT, IN p_expires_day INT,
  IN p_weight DECIMAL(9,4), IN p_note VARCHAR(4000))
BEGIN
  UPDATE Occurrence SET EmployeeID = p_employee_id, TypeID = p_type_id, Day = fnDayToDate(p_day), Expires = fnDayToDate(p_expires_day),
    Weight = COALESCE(p_weight, 1), Note = COALESCE(p_note, '') WHERE OccurrenceID = p_occurrence_id;
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceDelete(IN p_occurrence_id INT)
BEGIN
  DELETE FROM Occurrence WHERE OccurrenceID = p_occurrence_id;
END$$

-- The points of an employee's occurrences of a type that count on a day: given by then, not yet expired.
CREATE OR REPLACE FUNCTION fnOccurrenceBalance(p_employee_id INT, p_type_id INT, p_day DATETIME) RETURNS DECIMAL(19,4) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT SUM(Weight) FROM Occurrence WHERE EmployeeID = p_employee_id AND TypeID = p_type_id
    AND Day <= p_day AND (Expires IS NULL OR Expires > p_day)), 0);
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceSelect(IN p_occurrence_id INT)
BEGIN
  SELECT o.EmployeeID, o.TypeID, o.Day AS Date, o.Expires, o.Weight, o.Note, o.OccurrenceID, fnPersonListAs(o.EmployeeID) AS Employee,
         fnOccurrenceBalance(o.EmployeeID, o.TypeID, o.Day) AS Balance, t.Type,
         fnOccurrenceBalance(o.EmployeeID, o.TypeID, COALESCE(o.Expires, o.Day)) AS Balance2,
         fnOccurrenceBalance(o.EmployeeID, o.TypeID, CURDATE()) AS Balance3
    FROM Occurrence o JOIN OccurrenceType t ON t.TypeID = o.TypeID WHERE o.OccurrenceID = p_occurrence_id;
END$$

-- Balance: when it was given; Balance2: once it expires; Balance3: today. An occurrence with no
-- expiry never expires: it is listed unless the expiry range has an end.
CREATE OR REPLACE PROCEDURE spOccurrenceList(IN p_batch_id INT, IN p_day_min INT, IN p_day_max INT, IN p_balance_min DECIMAL(19,4),
  IN p_balance_max DECIMAL(19,4), IN p_expires_min INT, IN p_expires_max INT, IN p_type_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnLeaveReadable(X));
  SELECT *, Employee AS `Person List As` FROM (
    SELECT fnPersonListAs(o.EmployeeID) AS Employee, t.Type, o.Day AS Date, o.Weight,
           fnOccurrenceBalance(o.EmployeeID, o.TypeID, o.Day) AS Balance,
           fnOccurrenceBalance(o.EmployeeID, o.TypeID, CURDATE()) AS Balance3, o.Expires,
           fnOccurrenceBalance(o.EmployeeID, o.TypeID, COALESCE(o.Expires, o.Day)) AS Balance2, o.Note,
           o.EmployeeID, o.TypeID, o.OccurrenceID
      FROM Occurrence o JOIN OccurrenceType t ON t.TypeID = o.TypeID
     WHERE o.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(o.EmployeeID)
       AND (p_type_id IS NULL OR o.TypeID = p_type_id)
       AND o.Day BETWEEN fnDayToDate(COALESCE(p_day_min, -2147483648)) AND fnDayToDate(COALESCE(p_day_max, 2147483647))
       AND (o.Expires IS NULL AND (p_expires_max IS NULL OR p_expires_max >= 2147483647)
            OR o.Expires BETWEEN fnDayToDate(COALESCE(p_expires_min, -2147483648)) AND fnDayToDate(COALESCE(p_expires_max, 2147483647)))) x
   WHERE Balance BETWEEN COALESCE(p_balance_min, -99999) AND COALESCE(p_balance_max, 99999)
   ORDER BY Employee, Date;
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceList2(IN p_batch_id INT, IN p_day_min INT, IN p_day_max INT, IN p_balance_min DECIMAL(19,4),
  IN p_balance_max DECIMAL(19,4), IN p_expires_min INT, IN p_expires_max INT, IN p_type_id INT, OUT p_authorized BOOL)
BEGIN
  CALL spOccurrenceList(p_batch_id, p_day_min, p_day_max, p_balance_min, p_balance_max, p_expires_min, p_expires_max, p_type_id, p_authorized);
END$$

CREATE OR REPLACE PROCEDURE spOccurrenceSummarize(IN p_employee_id INT, IN p_type_id INT, IN p_day INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day);
  SELECT fnOccurrenceBalance(p_employee_id, p_type_id, v_day) AS Balance,
         (SELECT MAX(Day) FROM Occurrence WHERE EmployeeID = p_employee_id AND TypeID = p_type_id AND Day <= v_day) AS `Last Date`,
         (SELECT MIN(Expires) FROM Occurrence WHERE EmployeeID = p_employee_id AND TypeID = p_type_id AND Day <= v_day AND Expires > v_day)
           AS `Oldest Expires`;
END$$

-- One row per employee of the batch and type with occurrences, within the balance range.
CREATE OR REPLACE PROCEDURE spOccurrenceSummarize2(IN p_balance_min DECIMAL(19,4), IN p_balance_max DECIMAL(19,4), IN p_type_id INT,
  IN p_batch_id INT, IN p_day INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day);
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnLeaveReadable(X));
  SELECT * FROM (
    SELECT fnPersonListAs(x.EmployeeID) AS Employee, x.EmployeeID, t.Abbreviation, t.TypeID,
           fnOccurrenceBalance(x.EmployeeID, t.TypeID, v_day) AS Balance,
           (SELECT MIN(Expires) FROM Occurrence o WHERE o.EmployeeID = x.EmployeeID AND o.TypeID = t.TypeID AND o.Day <= v_day AND o.Expires > v_day)
             AS `Oldest Expires`,
           (SELECT MAX(Day) FROM Occurrence o WHERE o.EmployeeID = x.EmployeeID AND o.TypeID = t.TypeID AND o.Day <= v_day) AS `Last Date`
      FROM (SELECT DISTINCT EmployeeID, TypeID FROM Occurrence WHERE EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id)) x
      JOIN OccurrenceType t ON t.TypeID = x.TypeID
     WHERE (p_type_id IS NULL OR t.TypeID = p_type_id) AND fnLeaveReadable(x.EmployeeID)) s
   WHERE Balance BETWEEN COALESCE(p_balance_min, -99999) AND COALESCE(p_balance_max, 99999)
   ORDER BY Employee, TypeID;
END$$

-- The level each employee of the batch has reached: the whole points of the balance of the type.
CREATE OR REPLACE PROCEDURE spOccurrenceLevelList(IN p_batch_id INT, IN p_type_id INT, IN p_day INT)
BEGIN
  SELECT x.X AS EmployeeID, fnPersonListAs(x.X) AS Employee, fnOccurrenceBalance(x.X, p_type_id, fnDayToDate(p_day)) AS Balance,
         CONCAT('Level ', FLOOR(fnOccurrenceBalance(x.X, p_type_id, fnDayToDate(p_day)))) AS Level
    FROM TempX x WHERE x.BatchID = p_batch_id ORDER BY Employee;
END$$

-- ---------------------------------------------------------------- tardiness

CREATE OR REPLACE PROCEDURE spEmployeeTardyInsert(IN p_employee_id INT, IN p_date INT, IN p_note VARCHAR(4000), IN p_excused BOOL, OUT p_tardy_id INT)
BEGIN
  INSERT INTO EmployeeTardy (EmployeeID, Day, Note, Excused) VALUES (p_employee_id, fnDayToDate(p_date), COALESCE(p_note, ''), COALESCE(p_excused, 0));
  SET p_tardy_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTardyUpdate(IN p_employee_id INT, IN p_date INT, IN p_note VARCHAR(4000), IN p_excused BOOL, IN p_tardy_id INT)
BEGIN
  UPDATE EmployeeTardy SET EmployeeID = p_employee_id, Day = fnDayToDate(p_date), Note = COALESCE(p_note, ''), Excused = COALESCE(p_excused, 0)
   WHERE TardyID = p_tardy_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTardySelect(IN p_tardy_id INT)
BEGIN
  SELECT fnDateToDay(t.Day) AS `Day past 1900`, t.Note, t.Excused, t.EmployeeID, t.TardyID, p.`List As` AS Employee,
         fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Employee Full Name`
    FROM EmployeeTardy t JOIN Person p ON p.PersonID = t.EmployeeID WHERE t.TardyID = p_tardy_id;
END$$

-- Who has the most unexcused tardies in the period.
CREATE OR REPLACE PROCEDURE spEmployeeMostTruant(IN p_batch_id INT, IN p_top INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_top INT DEFAULT COALESCE(p_top, 2147483647);
  SELECT fnPersonListAs(t.EmployeeID) AS Employee, t.EmployeeID, fnInt(COUNT(*)) AS Tardies
    FROM EmployeeTardy t
   WHERE t.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND NOT t.Excused
     AND t.Day BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   GROUP BY t.EmployeeID ORDER BY Tardies DESC, Employee LIMIT v_top;
END$$

DELIMITER ;
