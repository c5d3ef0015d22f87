-- Time setup (MariaDB dialect, database IHR): time types, the time policy, timecard schemas with their
-- breaks and slants, shifts (fnIsShiftOnDay, fnGetShiftLengthSecondsForDay) and their day schedules,
-- in/out statuses, employees' rates, terminals and their settings, and employees' terminal records.
-- db/51 keeps the time cards, db/52 their reports. Loaded after db/00-32 (Constant, Person, Employee,
-- TempX, LeaveType). Projects, project classes and tasks belong to the projects area; time reads
-- their names through fnTimeProject..., which give '' or NULL while that area has no tables.

-- A time type's id is one bit, so that sets of types travel as masks (@time_type_mask).
-- Flags: TimeTypeFlagEnum (1 regular, 2 OT, 4 OT eligible, 8 OT disable, 16 holiday,
-- 32 no non-exempt leave credit, 64 unpaid).
CREATE TABLE IF NOT EXISTS TimeType (
  TypeID INT NOT NULL PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  Abbreviation VARCHAR(4) NOT NULL,
  `Pay Rate` DECIMAL(19,4) NULL,
  PayRateM DECIMAL(19,4) NOT NULL DEFAULT 1,
  PayRateB DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Billing Rate` DECIMAL(19,4) NULL,
  BillingRateM DECIMAL(19,4) NOT NULL DEFAULT 1,
  BillingRateB DECIMAL(19,4) NOT NULL DEFAULT 0,
  CompLeaveTypeID INT NULL,
  `Fixed Pay` DECIMAL(19,4) NULL,
  `Fixed Billing` DECIMAL(19,4) NULL,
  Flags INT NOT NULL DEFAULT 0,
  `Comp Rate` DECIMAL(19,4) NOT NULL DEFAULT 1,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_TimeType_DuplicateType UNIQUE (Type),
  CONSTRAINT IX_TimeType_DuplicateAbbreviation UNIQUE (Abbreviation),
  CONSTRAINT CK_TimeType_Blank CHECK (Type <> ''),
  CONSTRAINT CK_TimeType_BlankAbbr CHECK (Abbreviation <> ''),
  CONSTRAINT FK_TimeType_LeaveType FOREIGN KEY (CompLeaveTypeID) REFERENCES LeaveType (TypeID)
);
INSERT IGNORE INTO TimeType (TypeID, Type, Abbreviation, PayRateM, Flags, `Order`) VALUES
  (1, 'Regular', 'REG', 1, 5, 1), (2, 'Overtime', 'OT', 1.5, 2, 2), (4, 'Holiday', 'HOL', 1, 16, 3);

-- Timecard schemas: which columns a timecard shows (TimecardColumnEnum), with breaks and slants.
CREATE TABLE IF NOT EXISTS TimeSchema (
  TimeSchemaID INT AUTO_INCREMENT PRIMARY KEY,
  `Schema` VARCHAR(50) NOT NULL,
  `Column Mask` INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_TimeSchema_Required CHECK (`Schema` <> '')
);
INSERT IGNORE INTO TimeSchema (TimeSchemaID, `Schema`, `Column Mask`) VALUES (1, 'Standard', 22);

-- A break of @break_seconds at @break_start for every @seconds worked from @start.
CREATE TABLE IF NOT EXISTS TimeSchemaBreak (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  TimeSchemaID INT NOT NULL,
  Start INT NOT NULL DEFAULT 0,
  Seconds INT NOT NULL DEFAULT 0,
  `Break Start` INT NOT NULL DEFAULT 0,
  `Break Seconds` INT NOT NULL DEFAULT 0,
  CONSTRAINT FK_TimeSchemaBreak_TimeSchema FOREIGN KEY (TimeSchemaID) REFERENCES TimeSchema (TimeSchemaID) ON DELETE CASCADE
);

-- Punches (in, out or both: ClockInOutEnum mask) within a range of the day are moved to one time.
CREATE TABLE IF NOT EXISTS TimeSchemaSlant (
  SlantID INT AUTO_INCREMENT PRIMARY KEY,
  TimeSchemaID INT NOT NULL,
  `Range Start Seconds Past Midnight` INT NOT NULL DEFAULT 0,
  `Range Stop Seconds Past Midnight` INT NOT NULL DEFAULT 0,
  `Slant to Seconds Past Midnight` INT NOT NULL DEFAULT 0,
  `In Out Mask` INT NOT NULL DEFAULT 0,
  CONSTRAINT FK_TimeSchemaSlant_TimeSchema FOREIGN KEY (TimeSchemaID) REFERENCES TimeSchema (TimeSchemaID) ON DELETE CASCADE
);

-- Shifts: a cycle of Days On, Days Off, DaysOn2, DaysOff2 from Start; ShiftFlagEnum (4 slant in,
-- 8 slant out, 16 lunch punch). A shift may have a schedule per day of its cycle.
CREATE TABLE IF NOT EXISTS Shift (
  ShiftID INT AUTO_INCREMENT PRIMARY KEY,
  Shift VARCHAR(50) NOT NULL,
  `Seconds per Day` INT NOT NULL DEFAULT 28800,
  Start DATETIME NOT NULL DEFAULT '1900-01-01',
  `Days On` INT NOT NULL DEFAULT 5,
  `Days Off` INT NOT NULL DEFAULT 2,
  `Start Seconds` INT NOT NULL DEFAULT 28800,
  DaysOn2 INT NOT NULL DEFAULT 0,
  DaysOff2 INT NOT NULL DEFAULT 0,
  Flags INT NOT NULL DEFAULT 0,
  `Grace Seconds` INT NOT NULL DEFAULT 0,
  `Lunch Start` INT NOT NULL DEFAULT 0,
  `Lunch Seconds` INT NOT NULL DEFAULT 0,
  `Stop Seconds` INT NULL,
  CONSTRAINT CK_Shift_ShiftNotBlank CHECK (Shift <> ''),
  CONSTRAINT CK_Shift_SecondsPerDay CHECK (`Seconds per Day` BETWEEN 0 AND 86400),
  CONSTRAINT CK_Shift_DaysOnGreaterThanZero CHECK (`Days On` > 0),
  CONSTRAINT CK_Shift_DaysOffGreaterThanEqualToZero CHECK (`Days Off` >= 0)
);
-- 1900-01-01 was a Monday: five days on, two off is Monday to Friday.
INSERT IGNORE INTO Shift (ShiftID, Shift) VALUES (1, 'Day');

CREATE TABLE IF NOT EXISTS ShiftSchedule (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  ShiftID INT NOT NULL,
  `Day of Shift` INT NOT NULL,
  `Start Seconds` INT NOT NULL DEFAULT 0,
  `Stop Seconds` INT NOT NULL DEFAULT 0,
  `Lunch Start` INT NOT NULL DEFAULT 0,
  `Lunch Seconds` INT NOT NULL DEFAULT 0,
  Flags INT NOT NULL DEFAULT 0,
  CONSTRAINT FK_ShiftSchedule_Shift FOREIGN KEY (ShiftID) REFERENCES Shift (ShiftID) ON DELETE CASCADE
);

-- The in/out board's statuses, in their order.
CREATE TABLE IF NOT EXISTS InOutStatus (
  StatusID INT AUTO_INCREMENT PRIMARY KEY,
  Status VARCHAR(50) NOT NULL,
  `In` BOOL NOT NULL DEFAULT 1,
  Color INT NOT NULL DEFAULT 0,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_InOutStatus_StatusNotBlank CHECK (Status <> '')
);
INSERT IGNORE INTO InOutStatus (StatusID, Status, `In`, Color, `Order`) VALUES
  (1, 'In', 1, 32768, 1), (2, 'Out', 0, 255, 2), (3, 'Lunch', 0, 33023, 3), (4, 'Meeting', 0, 16711680, 4);

-- Terminals (time clocks): one bit each (UniqueBit) for the employees' enrolled terminals masks.
CREATE TABLE IF NOT EXISTS Terminal (
  TerminalID INT NOT NULL PRIMARY KEY,
  IP BINARY(4) NOT NULL,
  Port INT NOT NULL DEFAULT 4370,
  Password INT NOT NULL DEFAULT 0,
  Flags INT NOT NULL DEFAULT 0,
  Source VARCHAR(50) NOT NULL DEFAULT '',
  `Last Result` VARCHAR(1000) NOT NULL DEFAULT '',
  `Last Updated` DATETIME NULL,
  UniqueBit INT NOT NULL,
  UNIQUE KEY IX_Terminal_IP (IP, Port) COMMENT '2601'
);

-- Punches read from terminals, waiting for spEmployeeTimeZKQProcess.
CREATE TABLE IF NOT EXISTS TerminalPunchQueue (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  TerminalID INT NOT NULL,
  Stamp DATETIME NOT NULL,
  InOutMode INT NOT NULL DEFAULT 0,
  WorkCode INT NOT NULL DEFAULT 0,
  `Employee Number` VARCHAR(50) NOT NULL
);

-- The company's time policy, default timecard schema and terminal service settings.
ALTER TABLE Constant
  ADD COLUMN IF NOT EXISTS OTTimeTypeID INT NULL,
  ADD COLUMN IF NOT EXISTS WeekendTimeTypeID INT NULL,
  ADD COLUMN IF NOT EXISTS HolidayTimeTypeID INT NULL,
  ADD COLUMN IF NOT EXISTS TimeSchemaID INT NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS `Terminal Service Enable` BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Terminal Service Verbosity` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Terminal Service Last Result` VARCHAR(1000) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Terminal Service Last Updated` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Terminal Synch All Fingerprints Start` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Terminal Synch New Fingerprints Start` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Terminal Poll Punches Start` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Terminal Synch Time Start` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Terminal Synch All Fingerprints Seconds` INT NOT NULL DEFAULT 86400,
  ADD COLUMN IF NOT EXISTS `Terminal Synch New Fingerprints Seconds` INT NOT NULL DEFAULT 3600,
  ADD COLUMN IF NOT EXISTS `Terminal Poll Punches Seconds` INT NOT NULL DEFAULT 300,
  ADD COLUMN IF NOT EXISTS `Terminal Synch Time Seconds` INT NOT NULL DEFAULT 86400,
  ADD COLUMN IF NOT EXISTS `Terminal Default Sync Flags` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Terminal Default Enrollment Mask` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Terminal Allow Db PID Card Update` BOOL NOT NULL DEFAULT 1,
  ADD CONSTRAINT FK_Constant_TimeSchemaID FOREIGN KEY IF NOT EXISTS (TimeSchemaID) REFERENCES TimeSchema (TimeSchemaID),
  ADD CONSTRAINT FK_Constant_OTTimeType FOREIGN KEY IF NOT EXISTS (OTTimeTypeID) REFERENCES TimeType (TypeID),
  ADD CONSTRAINT FK_Constant_WeekendTimeType FOREIGN KEY IF NOT EXISTS (WeekendTimeTypeID) REFERENCES TimeType (TypeID),
  ADD CONSTRAINT FK_Constant_HolidayTimeType FOREIGN KEY IF NOT EXISTS (HolidayTimeTypeID) REFERENCES TimeType (TypeID);

-- The employee's shift, timecard schema, in/out status and rates (db/20 creates the columns but these).
ALTER TABLE Employee
  ADD COLUMN IF NOT EXISTS `Billing Rate` DECIMAL(19,4) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Fixed Pay` DECIMAL(19,4) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Fixed Billing` DECIMAL(19,4) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS DefaultProjectID INT NULL,
  ALTER COLUMN TimeSchemaID SET DEFAULT 1;
UPDATE Employee SET TimeSchemaID = 1 WHERE TimeSchemaID IS NULL OR TimeSchemaID NOT IN (SELECT TimeSchemaID FROM TimeSchema);
UPDATE Employee SET ShiftID = NULL WHERE ShiftID NOT IN (SELECT ShiftID FROM Shift);
UPDATE Employee SET InOutStatusID = NULL WHERE InOutStatusID NOT IN (SELECT StatusID FROM InOutStatus);
ALTER TABLE Employee
  ADD CONSTRAINT FK_Employee_Shift FOREIGN KEY IF NOT EXISTS (ShiftID) REFERENCES Shift (ShiftID),
  ADD CONSTRAINT FK_Employee_TimeSchemaID FOREIGN KEY IF NOT EXISTS (TimeSchemaID) REFERENCES TimeSchema (TimeSchemaID),
  ADD CONSTRAINT FK_Employee_InOutStatus FOREIGN KEY IF NOT EXISTS (InOutStatusID) REFERENCES InOutStatus (StatusID);

DELIMITER $$

-- Names kept by the projects area's tables; '' (NULL for ids) while that area has not created them.
CREATE OR REPLACE FUNCTION fnTimeProject(p_project_id INT, p_what VARCHAR(20)) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN '';
  IF p_project_id IS NULL THEN RETURN ''; END IF;
  CASE p_what
    WHEN 'project' THEN RETURN COALESCE((SELECT Project FROM Project WHERE ProjectID = p_project_id), '');
    WHEN 'number' THEN RETURN COALESCE((SELECT Number FROM Project WHERE ProjectID = p_project_id), '');
    WHEN 'class' THEN RETURN COALESCE((SELECT c.Class FROM Project p JOIN ProjectClass c ON c.ClassID = p.ClassID WHERE p.ProjectID = p_project_id), '');
    ELSE RETURN '';
  END CASE;
END$$

CREATE OR REPLACE FUNCTION fnTimeProjectClassID(p_project_id INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN NULL;
  RETURN (SELECT ClassID FROM Project WHERE ProjectID = p_project_id);
END$$

-- The end of a day the program sends as a day number (the start of the next day).
CREATE OR REPLACE FUNCTION fnTimeDayEnd(p_day INT) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day);
  RETURN IF(v_day >= '9999-12-31', '9999-12-31 23:59:59', v_day + INTERVAL 1 DAY);
END$$

-- Whether the shift cycle (days on, off, on again, off again from the start day) works on the day.
CREATE OR REPLACE FUNCTION fnIsShiftOnDay(p_day INT, p_shift_id INT, p_start_day INT, p_dayson INT, p_daysoff INT, p_dayson2 INT, p_daysoff2 INT)
  RETURNS BOOL DETERMINISTIC
BEGIN
  DECLARE v_cycle INT DEFAULT COALESCE(p_dayson, 0) + COALESCE(p_daysoff, 0) + COALESCE(p_dayson2, 0) + COALESCE(p_daysoff2, 0);
  DECLARE v_index INT;
  IF v_cycle <= 0 OR p_day IS NULL THEN RETURN 0; END IF;
  SET v_index = MOD(MOD(p_day - COALESCE(p_start_day, 0), v_cycle) + v_cycle, v_cycle);
  RETURN v_index < p_dayson OR (v_index >= p_dayson + p_daysoff AND v_index < p_dayson + p_daysoff + COALESCE(p_dayson2, 0));
END$$

-- The seconds the shift works on the day: 0 on a day off, else the schedule of that day of the
-- cycle, or the shift's seconds per day when it has no schedule.
CREATE OR REPLACE FUNCTION fnGetShiftLengthSecondsForDay(p_day INT, p_shift_id INT, p_start_day INT, p_dayson INT, p_daysoff INT,
  p_dayson2 INT, p_daysoff2 INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE v_cycle INT DEFAULT COALESCE(p_dayson, 0) + COALESCE(p_daysoff, 0) + COALESCE(p_dayson2, 0) + COALESCE(p_daysoff2, 0);
  DECLARE v_length INT;
  IF NOT fnIsShiftOnDay(p_day, p_shift_id, p_start_day, p_dayson, p_daysoff, p_dayson2, p_daysoff2) THEN RETURN 0; END IF;
  SELECT GREATEST(`Stop Seconds` - `Start Seconds` - `Lunch Seconds`, 0) INTO v_length FROM ShiftSchedule
   WHERE ShiftID = p_shift_id AND `Day of Shift` = MOD(MOD(p_day - p_start_day, v_cycle) + v_cycle, v_cycle) + 1 LIMIT 1;
  RETURN COALESCE(v_length, (SELECT `Seconds per Day` FROM Shift WHERE ShiftID = p_shift_id), 0);
END$$

-- The shift seconds of an employee on a date (0 without a shift).
CREATE OR REPLACE FUNCTION fnTimeShiftSeconds(p_employee_id INT, p_date DATETIME) RETURNS INT READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT fnGetShiftLengthSecondsForDay(fnDateToDay(p_date), s.ShiftID, fnDateToDay(s.Start), s.`Days On`, s.`Days Off`, s.DaysOn2, s.DaysOff2)
    FROM Employee e JOIN Shift s ON s.ShiftID = e.ShiftID WHERE e.EmployeeID = p_employee_id), 0);
END$$

-- Time types

CREATE OR REPLACE PROCEDURE spTimeTypeColumns(IN p_type_id INT)
BEGIN
  SELECT t.Type, t.Abbreviation, fnBool(t.Flags & 4) AS `OT Eligible`, t.`Pay Rate`, t.PayRateM, t.PayRateB, t.`Billing Rate`, t.BillingRateM,
         t.BillingRateB, t.CompLeaveTypeID, t.TypeID, COALESCE(l.Type, '') AS `Comp Leave Type`, t.`Fixed Billing`, t.`Fixed Pay`,
         fnBool(t.Flags & 1) AS Regular, t.Flags, t.`Comp Rate`
    FROM TimeType t LEFT JOIN LeaveType l ON l.TypeID = t.CompLeaveTypeID
   WHERE p_type_id IS NULL OR t.TypeID = p_type_id
   ORDER BY t.`Order`, t.Type;
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeList()
BEGIN
  CALL spTimeTypeColumns(NULL);
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeSelect(IN p_type_id INT)
BEGIN
  CALL spTimeTypeColumns(COALESCE(p_type_id, 0));
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeGetFirst(OUT p_type_id INT)
BEGIN
  SET p_type_id = (SELECT TypeID FROM TimeType ORDER BY `Order`, TypeID LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeGetTypeID(IN p_type VARCHAR(50), OUT p_type_id INT)
BEGIN
  SET p_type_id = (SELECT TypeID FROM TimeType WHERE Type = p_type OR Abbreviation = p_type ORDER BY Type = p_type DESC LIMIT 1);
END$$

-- A new type takes the lowest free bit; the OT eligible and regular bits of old callers join the flags.
CREATE OR REPLACE PROCEDURE spTimeTypeInsert(IN p_type VARCHAR(50), IN p_abbreviation VARCHAR(4), IN p_pay_rate DECIMAL(19,4),
  IN p_pay_rate_m DECIMAL(19,4), IN p_pay_rate_b DECIMAL(19,4), IN p_billing_rate DECIMAL(19,4), IN p_billing_rate_m DECIMAL(19,4),
  IN p_billing_rate_b DECIMAL(19,4), IN p_comp_leave_type_id INT, IN p_fixed_pay DECIMAL(19,4), IN p_fixed_billing DECIMAL(19,4),
  IN p_ot_eligible BOOL, IN p_regular BOOL, IN p_flags INT, IN p_comp_rate DECIMAL(19,4), OUT p_type_id INT)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE v_order INT DEFAULT (SELECT COALESCE(MAX(`Order`), 0) + 1 FROM TimeType);
  WHILE v_n < 31 AND EXISTS (SELECT * FROM TimeType WHERE TypeID = 1 << v_n) DO
    SET v_n = v_n + 1;
  END WHILE;
  IF v_n >= 31 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No more than 31 time types can be entered.', MYSQL_ERRNO = 50000;
  END IF;
  INSERT INTO TimeType (TypeID, Type, Abbreviation, `Pay Rate`, PayRateM, PayRateB, `Billing Rate`, BillingRateM, BillingRateB,
                        CompLeaveTypeID, `Fixed Pay`, `Fixed Billing`, Flags, `Comp Rate`, `Order`)
  VALUES (1 << v_n, TRIM(p_type), TRIM(p_abbreviation), p_pay_rate, COALESCE(p_pay_rate_m, 1), COALESCE(p_pay_rate_b, 0), p_billing_rate,
          COALESCE(p_billing_rate_m, 1), COALESCE(p_billing_rate_b, 0), p_comp_leave_type_id, p_fixed_pay, p_fixed_billing,
          COALESCE(p_flags, IF(p_ot_eligible, 4, 0) | IF(p_regular, 1, 0)), COALESCE(p_comp_rate, 1),
          v_order);
  SET p_type_id = 1 << v_n;
  CALL spAuditWrite(59, 4, 'Time type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50), IN p_abbreviation VARCHAR(4), IN p_pay_rate DECIMAL(19,4),
  IN p_pay_rate_m DECIMAL(19,4), IN p_pay_rate_b DECIMAL(19,4), IN p_billing_rate DECIMAL(19,4), IN p_billing_rate_m DECIMAL(19,4),
  IN p_billing_rate_b DECIMAL(19,4), IN p_comp_leave_type_id INT, IN p_fixed_pay DECIMAL(19,4), IN p_fixed_billing DECIMAL(19,4),
  IN p_ot_eligible BOOL, IN p_regular BOOL, IN p_flags INT, IN p_comp_rate DECIMAL(19,4))
BEGIN
  UPDATE TimeType SET Type = TRIM(p_type), Abbreviation = TRIM(p_abbreviation), `Pay Rate` = p_pay_rate, PayRateM = COALESCE(p_pay_rate_m, 1),
         PayRateB = COALESCE(p_pay_rate_b, 0), `Billing Rate` = p_billing_rate, BillingRateM = COALESCE(p_billing_rate_m, 1),
         BillingRateB = COALESCE(p_billing_rate_b, 0), CompLeaveTypeID = p_comp_leave_type_id, `Fixed Pay` = p_fixed_pay,
         `Fixed Billing` = p_fixed_billing, Flags = COALESCE(p_flags, IF(p_ot_eligible, 4, 0) | IF(p_regular, 1, 0)),
         `Comp Rate` = COALESCE(p_comp_rate, `Comp Rate`)
   WHERE TypeID = p_type_id;
  CALL spAuditWrite(59, 2, 'Time type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeDelete(IN p_type_id INT)
BEGIN
  SET @audit_text = (SELECT `Type` FROM `TimeType` WHERE `TypeID` = p_type_id);
  DELETE FROM TimeType WHERE TypeID = p_type_id;
  CALL spAuditWrite(59, 8, 'Time type deleted', NULL, @audit_text);
END$$

-- Moving swaps the order with the neighbour above or below.
CREATE OR REPLACE PROCEDURE spTimeTypeMove(IN p_type_id INT, IN p_up BOOL)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM TimeType WHERE TypeID = p_type_id);
  DECLARE v_other INT;
  SET v_other = IF(p_up, (SELECT TypeID FROM TimeType WHERE `Order` < v_order ORDER BY `Order` DESC LIMIT 1),
                         (SELECT TypeID FROM TimeType WHERE `Order` > v_order ORDER BY `Order` LIMIT 1));
  IF v_other IS NOT NULL THEN
    UPDATE TimeType SET `Order` = (SELECT o FROM (SELECT `Order` AS o FROM TimeType WHERE TypeID = v_other) x) WHERE TypeID = p_type_id;
    UPDATE TimeType SET `Order` = v_order WHERE TypeID = v_other;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spTimeTypeMoveUp(IN p_type_id INT) BEGIN CALL spTimeTypeMove(p_type_id, 1); END$$
CREATE OR REPLACE PROCEDURE spTimeTypeMoveDown(IN p_type_id INT) BEGIN CALL spTimeTypeMove(p_type_id, 0); END$$

CREATE OR REPLACE PROCEDURE spConstantSelectTimePolicy()
BEGIN
  SELECT OTTimeTypeID, WeekendTimeTypeID, HolidayTimeTypeID FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spConstantUpdateTimePolicy(IN p_ot_time_type_id INT, IN p_weekend_time_type_id INT, IN p_holiday_time_type_id INT)
BEGIN
  UPDATE Constant SET OTTimeTypeID = p_ot_time_type_id, WeekendTimeTypeID = p_weekend_time_type_id, HolidayTimeTypeID = p_holiday_time_type_id;
END$$

-- Timecard schemas, breaks and slants

CREATE OR REPLACE PROCEDURE spTimeSchemaColumns(IN p_schema_id INT)
BEGIN
  SELECT `Schema`, `Column Mask`, TimeSchemaID FROM TimeSchema WHERE p_schema_id IS NULL OR TimeSchemaID = p_schema_id ORDER BY `Schema`;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaList() BEGIN CALL spTimeSchemaColumns(NULL); END$$
CREATE OR REPLACE PROCEDURE spTimeSchemaSelect(IN p_schema_id INT) BEGIN CALL spTimeSchemaColumns(COALESCE(p_schema_id, 0)); END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSelectDefault()
BEGIN
  CALL spTimeSchemaColumns((SELECT TimeSchemaID FROM Constant LIMIT 1));
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaGetDefault(OUT p_schema_id INT)
BEGIN
  SET p_schema_id = (SELECT TimeSchemaID FROM Constant LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSetDefault(IN p_schema_id INT)
BEGIN
  UPDATE Constant SET TimeSchemaID = p_schema_id;
END$$

-- A schema id that no longer exists becomes the default schema's.
CREATE OR REPLACE PROCEDURE spTimeSchemaValidateSchemaID(INOUT p_schema_id INT)
BEGIN
  IF p_schema_id IS NULL OR NOT EXISTS (SELECT * FROM TimeSchema WHERE TimeSchemaID = p_schema_id) THEN
    SET p_schema_id = (SELECT TimeSchemaID FROM Constant LIMIT 1);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaInsert(IN p_schema VARCHAR(50), IN p_column_mask INT, OUT p_schema_id INT)
BEGIN
  INSERT INTO TimeSchema (`Schema`, `Column Mask`) VALUES (TRIM(COALESCE(p_schema, '')), COALESCE(p_column_mask, 0));
  SET p_schema_id = LAST_INSERT_ID();
  CALL spAuditWrite(44, 4, 'Time schema added', NULL, p_schema);
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaUpdate(IN p_schema_id INT, IN p_schema VARCHAR(50), IN p_column_mask INT)
BEGIN
  UPDATE TimeSchema SET `Schema` = TRIM(COALESCE(p_schema, '')), `Column Mask` = COALESCE(p_column_mask, 0) WHERE TimeSchemaID = p_schema_id;
  CALL spAuditWrite(44, 2, 'Time schema changed', NULL, p_schema);
END$$

-- The schema's employees move to @assign_orphans_to_schema_id first (none: the delete is refused by FK_Employee_TimeSchemaID).
CREATE OR REPLACE PROCEDURE spTimeSchemaDelete(IN p_schema_id INT, IN p_assign_orphans_to_schema_id INT)
BEGIN
  IF p_assign_orphans_to_schema_id IS NOT NULL THEN
    UPDATE Employee SET TimeSchemaID = p_assign_orphans_to_schema_id WHERE TimeSchemaID = p_schema_id;
  END IF;
  SET @audit_text = (SELECT `Schema` FROM `TimeSchema` WHERE `TimeSchemaID` = p_schema_id);
  DELETE FROM TimeSchema WHERE TimeSchemaID = p_schema_id;
  CALL spAuditWrite(44, 8, 'Time schema deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaBreakColumns(IN p_item_id INT, IN p_schema_id INT)
BEGIN
  SELECT ItemID, TimeSchemaID, Start, Seconds, `Break Start`, `Break Seconds` FROM TimeSchemaBreak
   WHERE (p_item_id IS NULL OR ItemID = p_item_id) AND (p_schema_id IS NULL OR TimeSchemaID = p_schema_id)
   ORDER BY Start, `Break Start`;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaBreakList(IN p_schema_id INT) BEGIN CALL spTimeSchemaBreakColumns(NULL, COALESCE(p_schema_id, 0)); END$$
CREATE OR REPLACE PROCEDURE spTimeSchemaBreakSelect(IN p_item_id INT) BEGIN CALL spTimeSchemaBreakColumns(COALESCE(p_item_id, 0), NULL); END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaBreakInsert(IN p_start INT, IN p_seconds INT, IN p_break_start INT, IN p_break_seconds INT, IN p_schema_id INT,
  OUT p_item_id INT)
BEGIN
  INSERT INTO TimeSchemaBreak (TimeSchemaID, Start, Seconds, `Break Start`, `Break Seconds`)
  VALUES (p_schema_id, p_start, p_seconds, p_break_start, p_break_seconds);
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaBreakUpdate(IN p_item_id INT, IN p_start INT, IN p_seconds INT, IN p_break_start INT, IN p_break_seconds INT,
  IN p_schema_id INT, IN p_schema VARCHAR(50), IN p_column_mask INT)
BEGIN
  UPDATE TimeSchemaBreak SET TimeSchemaID = p_schema_id, Start = p_start, Seconds = p_seconds, `Break Start` = p_break_start,
         `Break Seconds` = p_break_seconds WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaBreakDelete(IN p_item_id INT)
BEGIN
  DELETE FROM TimeSchemaBreak WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSlantColumns(IN p_slant_id INT, IN p_schema_id INT)
BEGIN
  SELECT SlantID, TimeSchemaID, `Range Start Seconds Past Midnight`, `Range Stop Seconds Past Midnight`, `Slant to Seconds Past Midnight`, `In Out Mask`
    FROM TimeSchemaSlant WHERE (p_slant_id IS NULL OR SlantID = p_slant_id) AND (p_schema_id IS NULL OR TimeSchemaID = p_schema_id)
   ORDER BY `Range Start Seconds Past Midnight`;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSlantList(IN p_schema_id INT) BEGIN CALL spTimeSchemaSlantColumns(NULL, COALESCE(p_schema_id, 0)); END$$
CREATE OR REPLACE PROCEDURE spTimeSchemaSlantSelect(IN p_slant_id INT) BEGIN CALL spTimeSchemaSlantColumns(COALESCE(p_slant_id, 0), NULL); END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSlantInsert(IN p_in_out_mask INT, IN p_slant_to INT, IN p_range_start INT, IN p_range_stop INT, IN p_schema_id INT,
  OUT p_slant_id INT)
BEGIN
  INSERT INTO TimeSchemaSlant (TimeSchemaID, `Range Start Seconds Past Midnight`, `Range Stop Seconds Past Midnight`, `Slant to Seconds Past Midnight`, `In Out Mask`)
  VALUES (p_schema_id, p_range_start, p_range_stop, p_slant_to, p_in_out_mask);
  SET p_slant_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSlantUpdate(IN p_slant_id INT, IN p_in_out_mask INT, IN p_slant_to INT, IN p_range_start INT, IN p_range_stop INT,
  IN p_schema_id INT)
BEGIN
  UPDATE TimeSchemaSlant SET TimeSchemaID = p_schema_id, `Range Start Seconds Past Midnight` = p_range_start, `Range Stop Seconds Past Midnight` = p_range_stop,
         `Slant to Seconds Past Midnight` = p_slant_to, `In Out Mask` = p_in_out_mask WHERE SlantID = p_slant_id;
END$$

CREATE OR REPLACE PROCEDURE spTimeSchemaSlantDelete(IN p_slant_id INT)
BEGIN
  DELETE FROM TimeSchemaSlant WHERE SlantID = p_slant_id;
END$$

-- Shifts

CREATE OR REPLACE PROCEDURE spShiftColumns(IN p_shift_id INT)
BEGIN
  SELECT Shift, `Seconds per Day`, Start, `Days On`, `Days Off`, ShiftID, `Start Seconds`, DaysOn2, DaysOff2, Flags, `Grace Seconds`,
         `Lunch Start`, `Lunch Seconds`, `Stop Seconds`
    FROM Shift WHERE p_shift_id IS NULL OR ShiftID = p_shift_id ORDER BY Shift;
END$$

CREATE OR REPLACE PROCEDURE spShiftList() BEGIN CALL spShiftColumns(NULL); END$$
CREATE OR REPLACE PROCEDURE spShiftSelect(IN p_shift_id INT) BEGIN CALL spShiftColumns(COALESCE(p_shift_id, 0)); END$$

CREATE OR REPLACE PROCEDURE spShiftSelectFromEmployeeID(IN p_employee_id INT)
BEGIN
  CALL spShiftColumns(COALESCE((SELECT ShiftID FROM Employee WHERE EmployeeID = p_employee_id), 0));
END$$

CREATE OR REPLACE PROCEDURE spShiftGetSecondsFromEmployeeID(IN p_employee_id INT, OUT p_seconds INT)
BEGIN
  SET p_seconds = COALESCE((SELECT s.`Seconds per Day` FROM Employee e JOIN Shift s ON s.ShiftID = e.ShiftID WHERE e.EmployeeID = p_employee_id), 0);
END$$

CREATE OR REPLACE PROCEDURE spShiftGetShiftFromShiftID(IN p_shift_id INT, OUT p_shift VARCHAR(50))
BEGIN
  SET p_shift = COALESCE((SELECT Shift FROM Shift WHERE ShiftID = p_shift_id), '');
END$$

CREATE OR REPLACE PROCEDURE spShiftInsert(IN p_shift VARCHAR(50), IN p_seconds_per_day INT, IN p_start INT, IN p_days_on INT, IN p_days_off INT,
  IN p_start_seconds INT, IN p_dayson2 INT, IN p_daysoff2 INT, IN p_flags INT, IN p_grace_seconds INT, IN p_lunch_start INT, IN p_lunch_seconds INT,
  IN p_stop_seconds INT, OUT p_shift_id INT)
BEGIN
  INSERT INTO Shift (Shift, `Seconds per Day`, Start, `Days On`, `Days Off`, `Start Seconds`, DaysOn2, DaysOff2, Flags, `Grace Seconds`,
                     `Lunch Start`, `Lunch Seconds`, `Stop Seconds`)
  VALUES (TRIM(COALESCE(p_shift, '')), p_seconds_per_day, COALESCE(fnPeopleDay(p_start), '1900-01-01'), p_days_on, p_days_off,
          COALESCE(p_start_seconds, 0), COALESCE(p_dayson2, 0), COALESCE(p_daysoff2, 0), COALESCE(p_flags, 0), COALESCE(p_grace_seconds, 0),
          COALESCE(p_lunch_start, 0), COALESCE(p_lunch_seconds, 0), p_stop_seconds);
  SET p_shift_id = LAST_INSERT_ID();
  CALL spAuditWrite(21, 4, 'Shift added', NULL, p_shift);
END$$

-- ShiftUpdateFlagEnum in @flags2: 1 keeps the day schedules, which otherwise follow the shift's times.
CREATE OR REPLACE PROCEDURE spShiftUpdate(IN p_shift_id INT, IN p_flags2 INT, IN p_shift VARCHAR(50), IN p_seconds_per_day INT, IN p_start INT,
  IN p_days_on INT, IN p_days_off INT, IN p_start_seconds INT, IN p_dayson2 INT, IN p_daysoff2 INT, IN p_flags INT, IN p_grace_seconds INT,
  IN p_lunch_start INT, IN p_lunch_seconds INT, IN p_stop_seconds INT)
BEGIN
  UPDATE Shift SET Shift = TRIM(COALESCE(p_shift, '')), `Seconds per Day` = p_seconds_per_day, Start = COALESCE(fnPeopleDay(p_start), Start),
         `Days On` = p_days_on, `Days Off` = p_days_off, `Start Seconds` = COALESCE(p_start_seconds, `Start Seconds`),
         DaysOn2 = COALESCE(p_dayson2, DaysOn2), DaysOff2 = COALESCE(p_daysoff2, DaysOff2), Flags = COALESCE(p_flags, Flags),
         `Grace Seconds` = COALESCE(p_grace_seconds, `Grace Seconds`), `Lunch Start` = COALESCE(p_lunch_start, `Lunch Start`),
         `Lunch Seconds` = COALESCE(p_lunch_seconds, `Lunch Seconds`), `Stop Seconds` = p_stop_seconds
   WHERE ShiftID = p_shift_id;
  CALL spAuditWrite(21, 2, 'Shift changed', NULL, p_shift);
  IF (COALESCE(p_flags2, 0) & 1) = 0 THEN
    UPDATE ShiftSchedule SET `Start Seconds` = COALESCE(p_start_seconds, `Start Seconds`),
           `Stop Seconds` = COALESCE(p_stop_seconds, COALESCE(p_start_seconds, 0) + p_seconds_per_day + COALESCE(p_lunch_seconds, 0)),
           `Lunch Start` = COALESCE(p_lunch_start, 0), `Lunch Seconds` = COALESCE(p_lunch_seconds, 0)
     WHERE ShiftID = p_shift_id;
  END IF;
END$$

-- The shift's employees (and requisitions) move to @assign_orphans_to_shift_id first, or to no shift.
CREATE OR REPLACE PROCEDURE spShiftDelete(IN p_shift_id INT, IN p_assign_orphans_to_shift_id INT)
BEGIN
  UPDATE Employee SET ShiftID = p_assign_orphans_to_shift_id WHERE ShiftID = p_shift_id;
  SET @audit_text = (SELECT Shift FROM Shift WHERE ShiftID = p_shift_id);
  DELETE FROM Shift WHERE ShiftID = p_shift_id;
  CALL spAuditWrite(21, 8, 'Shift deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spShiftScheduleList(IN p_shift_id INT)
BEGIN
  SELECT `Day of Shift`, `Start Seconds`, `Stop Seconds`, `Lunch Start`, `Lunch Seconds`, ItemID, ShiftID, Flags,
         fnInt(GREATEST(`Stop Seconds` - `Start Seconds` - `Lunch Seconds`, 0)) AS `Length Seconds`
    FROM ShiftSchedule WHERE ShiftID = p_shift_id ORDER BY `Day of Shift`;
END$$

CREATE OR REPLACE PROCEDURE spShiftScheduleClear(IN p_shift_id INT)
BEGIN
  DELETE FROM ShiftSchedule WHERE ShiftID = p_shift_id;
END$$

CREATE OR REPLACE PROCEDURE spShiftScheduleInsert(IN p_shift_id INT, IN p_day_of_shift INT, IN p_start_seconds INT, IN p_stop_seconds INT,
  IN p_lunch_start INT, IN p_lunch_seconds INT, IN p_flags INT, OUT p_item_id INT)
BEGIN
  INSERT INTO ShiftSchedule (ShiftID, `Day of Shift`, `Start Seconds`, `Stop Seconds`, `Lunch Start`, `Lunch Seconds`, Flags)
  VALUES (p_shift_id, p_day_of_shift, p_start_seconds, p_stop_seconds, p_lunch_start, p_lunch_seconds, COALESCE(p_flags, 0));
  SET p_item_id = LAST_INSERT_ID();
END$$

-- The shifts of a batch's employees, one row each, with their holiday plan.
CREATE OR REPLACE PROCEDURE spEmployeeListShifts(IN p_batch_id INT)
BEGIN
  SELECT s.Shift, s.`Seconds per Day`, s.Start, s.`Days On`, s.`Days Off`, s.ShiftID, s.`Start Seconds`, s.DaysOn2, s.DaysOff2, s.Flags,
         s.`Grace Seconds`, s.`Lunch Start`, s.`Lunch Seconds`, s.`Stop Seconds`, e.EmployeeID, p.`List As` AS Employee,
         fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Full Name`,
         CONCAT(LEFT(p.`First Name`, 1), LEFT(p.`Middle Name`, 1), LEFT(p.`Last Name`, 1)) AS Initials,
         fnInt(COALESCE(e.HolidayPlanID, 1)) AS HolidayPlanID
    FROM TempX x JOIN Employee e ON e.EmployeeID = x.X JOIN Person p ON p.PersonID = e.EmployeeID JOIN Shift s ON s.ShiftID = e.ShiftID
   WHERE x.BatchID = p_batch_id ORDER BY p.`List As`;
END$$

-- In/out statuses

CREATE OR REPLACE PROCEDURE spInOutStatusColumns(IN p_status_id INT)
BEGIN
  SELECT Status, `In`, Color, `Order`, StatusID FROM InOutStatus WHERE p_status_id IS NULL OR StatusID = p_status_id ORDER BY `Order`, Status;
END$$

CREATE OR REPLACE PROCEDURE spInOutStatusList() BEGIN CALL spInOutStatusColumns(NULL); END$$
CREATE OR REPLACE PROCEDURE spInOutStatusSelect(IN p_status_id INT) BEGIN CALL spInOutStatusColumns(COALESCE(p_status_id, 0)); END$$

CREATE OR REPLACE PROCEDURE spInOutStatusGetFirst(IN p_in BOOL, OUT p_status_id INT)
BEGIN
  SET p_status_id = (SELECT StatusID FROM InOutStatus WHERE `In` = p_in ORDER BY `Order`, StatusID LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spInOutStatusInsert(IN p_status VARCHAR(50), IN p_in BOOL, IN p_color INT, OUT p_status_id INT)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT COALESCE(MAX(`Order`), 0) + 1 FROM InOutStatus);
  INSERT INTO InOutStatus (Status, `In`, Color, `Order`) VALUES (TRIM(COALESCE(p_status, '')), COALESCE(p_in, 0), COALESCE(p_color, 0), v_order);
  SET p_status_id = LAST_INSERT_ID();
  CALL spAuditWrite(48, 4, 'In/out status added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spInOutStatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50), IN p_in BOOL, IN p_color INT)
BEGIN
  UPDATE InOutStatus SET Status = TRIM(COALESCE(p_status, '')), `In` = COALESCE(p_in, 0), Color = COALESCE(p_color, 0) WHERE StatusID = p_status_id;
  CALL spAuditWrite(48, 2, 'In/out status changed', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spInOutStatusDelete(IN p_status_id INT)
BEGIN
  SET @audit_text = (SELECT `Status` FROM `InOutStatus` WHERE `StatusID` = p_status_id);
  DELETE FROM InOutStatus WHERE StatusID = p_status_id;
  CALL spAuditWrite(48, 8, 'In/out status deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spInOutStatusMove(IN p_status_id INT, IN p_up BOOL)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM InOutStatus WHERE StatusID = p_status_id);
  DECLARE v_other INT;
  SET v_other = IF(p_up, (SELECT StatusID FROM InOutStatus WHERE `Order` < v_order ORDER BY `Order` DESC LIMIT 1),
                         (SELECT StatusID FROM InOutStatus WHERE `Order` > v_order ORDER BY `Order` LIMIT 1));
  IF v_other IS NOT NULL THEN
    UPDATE InOutStatus SET `Order` = (SELECT o FROM (SELECT `Order` AS o FROM InOutStatus WHERE StatusID = v_other) x) WHERE StatusID = p_status_id;
    UPDATE InOutStatus SET `Order` = v_order WHERE StatusID = v_other;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spInOutStatusMoveUp(IN p_status_id INT) BEGIN CALL spInOutStatusMove(p_status_id, 1); END$$
CREATE OR REPLACE PROCEDURE spInOutStatusMoveDown(IN p_status_id INT) BEGIN CALL spInOutStatusMove(p_status_id, 0); END$$

-- Rates: an employee's hourly pay (from the compensation area), billing and fixed rates, and default type.

CREATE OR REPLACE PROCEDURE spEmployeeRateColumns(IN p_employee_id INT)
BEGIN
  SELECT e.EmployeeID, fnPeopleCompensationPay(e.EmployeeID, 'Hourly Pay') AS `Pay Rate`, e.`Billing Rate`, e.`Fixed Pay`, e.`Fixed Billing`,
         fnInt(IF(e.DefaultTimeTypeID IN (SELECT TypeID FROM TimeType), e.DefaultTimeTypeID,
                  COALESCE((SELECT TypeID FROM TimeType ORDER BY `Order`, TypeID LIMIT 1), 0))) AS DefaultTimeTypeID
    FROM Employee e WHERE p_employee_id IS NULL OR e.EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeRateList(IN p_day INT, IN p_employee_id INT)
BEGIN
  CALL spEmployeeRateColumns(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeRateSelect(IN p_employee_id INT, IN p_project_id INT, IN p_time_type_id INT, IN p_day INT)
BEGIN
  CALL spEmployeeRateColumns(COALESCE(p_employee_id, 0));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBillingRateUpdate(IN p_employee_id INT, IN p_billing_rate DECIMAL(19,4))
BEGIN
  UPDATE Employee SET `Billing Rate` = COALESCE(p_billing_rate, 0) WHERE EmployeeID = p_employee_id;
END$$

-- The caller names no employee: the billing rate of the user's own employee record.
CREATE OR REPLACE PROCEDURE spEmployeeBillingRateGet(OUT p_billing_rate DECIMAL(19,4))
BEGIN
  SET p_billing_rate = COALESCE((SELECT `Billing Rate` FROM Employee WHERE EmployeeID = fnCurrentPersonID()), 0);
END$$

-- Terminals

CREATE OR REPLACE PROCEDURE spTerminalColumns(IN p_terminal_id INT)
BEGIN
  SELECT TerminalID, IP, Port, Password, `Last Result`, `Last Updated`, Flags, UniqueBit, Source
    FROM Terminal WHERE p_terminal_id IS NULL OR TerminalID = p_terminal_id ORDER BY TerminalID;
END$$

CREATE OR REPLACE PROCEDURE spTerminalList() BEGIN CALL spTerminalColumns(NULL); END$$
CREATE OR REPLACE PROCEDURE spTerminalSelect(IN p_terminal_id INT) BEGIN CALL spTerminalColumns(COALESCE(p_terminal_id, 0)); END$$

-- A new terminal takes the lowest bit no terminal has.
CREATE OR REPLACE PROCEDURE spTerminalInsert(IN p_terminal_id INT, IN p_ip BINARY(4), IN p_port INT, IN p_password INT, IN p_flags INT, IN p_source VARCHAR(50))
BEGIN
  DECLARE v_n INT DEFAULT 0;
  WHILE v_n < 30 AND EXISTS (SELECT * FROM Terminal WHERE UniqueBit = 1 << v_n) DO
    SET v_n = v_n + 1;
  END WHILE;
  INSERT INTO Terminal (TerminalID, IP, Port, Password, Flags, Source, UniqueBit)
  VALUES (p_terminal_id, p_ip, COALESCE(p_port, 4370), COALESCE(p_password, 0), COALESCE(p_flags, 0), COALESCE(p_source, ''), 1 << v_n);
  CALL spAuditWrite(56, 4, 'Terminal added', NULL, p_source);
END$$

CREATE OR REPLACE PROCEDURE spTerminalUpdate(IN p_terminal_id INT, IN p_ip BINARY(4), IN p_port INT, IN p_password INT, IN p_flags INT, IN p_source VARCHAR(50))
BEGIN
  UPDATE Terminal SET IP = p_ip, Port = COALESCE(p_port, Port), Password = COALESCE(p_password, 0), Flags = COALESCE(p_flags, Flags),
         Source = COALESCE(p_source, Source) WHERE TerminalID = p_terminal_id;
  CALL spAuditWrite(56, 2, 'Terminal changed', NULL, p_source);
END$$

-- The terminal's bit leaves every employee's enrolled terminals mask with it.
CREATE OR REPLACE PROCEDURE spTerminalDelete(IN p_terminal_id INT)
BEGIN
  UPDATE Employee SET `Enrolled Terminals Mask` = `Enrolled Terminals Mask` & ~(SELECT UniqueBit FROM Terminal WHERE TerminalID = p_terminal_id)
   WHERE EXISTS (SELECT * FROM Terminal WHERE TerminalID = p_terminal_id);
  SET @audit_text = (SELECT `Source` FROM `Terminal` WHERE `TerminalID` = p_terminal_id);
  DELETE FROM Terminal WHERE TerminalID = p_terminal_id;
  CALL spAuditWrite(56, 8, 'Terminal deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spTerminalUpdateLastResult(IN p_terminal_id INT, IN p_result VARCHAR(1000))
BEGIN
  UPDATE Terminal SET `Last Result` = COALESCE(p_result, ''), `Last Updated` = NOW() WHERE TerminalID = p_terminal_id;
END$$

CREATE OR REPLACE PROCEDURE spTerminalConstantGet()
BEGIN
  SELECT `Terminal Service Enable`, `Terminal Service Verbosity`, `Terminal Service Last Result`, `Terminal Service Last Updated`,
         `Terminal Synch All Fingerprints Start`, `Terminal Synch New Fingerprints Start`, `Terminal Poll Punches Start`, `Terminal Synch Time Start`,
         `Terminal Synch All Fingerprints Seconds`, `Terminal Synch New Fingerprints Seconds`, `Terminal Poll Punches Seconds`,
         `Terminal Synch Time Seconds`, `Terminal Default Sync Flags`, `Terminal Default Enrollment Mask`, `Terminal Allow Db PID Card Update`
    FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spTerminalConstantSet(IN p_enable BOOL, IN p_verbosity INT, IN p_all_fp_start DATETIME, IN p_new_fp_start DATETIME,
  IN p_punches_start DATETIME, IN p_time_start DATETIME, IN p_all_fp_seconds INT, IN p_new_fp_seconds INT, IN p_punches_seconds INT,
  IN p_time_seconds INT, IN p_default_sync_flags INT, IN p_default_enrolled_terminals_mask INT)
BEGIN
  UPDATE Constant SET `Terminal Service Enable` = COALESCE(p_enable, 0), `Terminal Service Verbosity` = COALESCE(p_verbosity, 0),
         `Terminal Synch All Fingerprints Start` = p_all_fp_start, `Terminal Synch New Fingerprints Start` = p_new_fp_start,
         `Terminal Poll Punches Start` = p_punches_start, `Terminal Synch Time Start` = p_time_start,
         `Terminal Synch All Fingerprints Seconds` = COALESCE(p_all_fp_seconds, 0), `Terminal Synch New Fingerprints Seconds` = COALESCE(p_new_fp_seconds, 0),
         `Terminal Poll Punches Seconds` = COALESCE(p_punches_seconds, 0), `Terminal Synch Time Seconds` = COALESCE(p_time_seconds, 0),
         `Terminal Default Sync Flags` = COALESCE(p_default_sync_flags, `Terminal Default Sync Flags`),
         `Terminal Default Enrollment Mask` = COALESCE(p_default_enrolled_terminals_mask, `Terminal Default Enrollment Mask`);
END$$

-- The service's next run of each job.
CREATE OR REPLACE PROCEDURE spTerminalConstantSet2(IN p_all_fp_start DATETIME, IN p_new_fp_start DATETIME, IN p_punches_start DATETIME, IN p_time_start DATETIME)
BEGIN
  UPDATE Constant SET `Terminal Synch All Fingerprints Start` = p_all_fp_start, `Terminal Synch New Fingerprints Start` = p_new_fp_start,
         `Terminal Poll Punches Start` = p_punches_start, `Terminal Synch Time Start` = p_time_start;
END$$

CREATE OR REPLACE PROCEDURE spTerminalConstantUpdateLastResult(IN p_result VARCHAR(1000))
BEGIN
  UPDATE Constant SET `Terminal Service Last Result` = COALESCE(p_result, ''), `Terminal Service Last Updated` = NOW();
END$$

-- Employees' terminal records (the Employee columns db/20 creates)

CREATE OR REPLACE PROCEDURE spEmployeeTerminalColumns(IN p_employee_id INT, IN p_out_of_sync BOOL)
BEGIN
  SELECT e.`Terminal Password`, e.`PID Card Number`, e.TerminalSyncFlags, e.TerminalSyncFlags2, e.`Enrolled Terminals Mask`,
         e.`Terminal Sync Status`, e.`Fingerprints Stream`, e.`Terminal Sync State Mask`, e.EmployeeID,
         fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Full Name`, e.`Terminal Last Sync`,
         e.`Employee Number` AS EmployeeNumberT, e.`Employee Number`, e.Active AS `Active Employee`
    FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID
   WHERE (p_employee_id IS NULL OR e.EmployeeID = p_employee_id)
     AND (NOT p_out_of_sync OR ((e.TerminalSyncFlags & 1) <> 0 AND e.`Terminal Sync State Mask` <> 0))
   ORDER BY p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTerminalSelect(IN p_employee_id INT) BEGIN CALL spEmployeeTerminalColumns(COALESCE(p_employee_id, 0), 0); END$$
CREATE OR REPLACE PROCEDURE spEmployeeTerminalListAll() BEGIN CALL spEmployeeTerminalColumns(NULL, 0); END$$
CREATE OR REPLACE PROCEDURE spEmployeeTerminalListOutOfSync() BEGIN CALL spEmployeeTerminalColumns(NULL, 1); END$$

-- Saving marks what the terminals must be told: the name, card, password and enrollment.
CREATE OR REPLACE PROCEDURE spEmployeeTerminalUpdate(IN p_employee_id INT, IN p_password VARCHAR(50), IN p_pid_card_number VARCHAR(50), IN p_flags INT,
  IN p_flags2 INT, IN p_enrolled_terminals_mask INT)
BEGIN
  UPDATE Employee SET `Terminal Sync State Mask` = `Terminal Sync State Mask` | 1
           | IF(`PID Card Number` <> COALESCE(p_pid_card_number, ''), 2, 0)
           | IF(`Terminal Password` <> COALESCE(p_password, '') OR TerminalSyncFlags2 <> COALESCE(p_flags2, 0), 4, 0)
           | IF(`Enrolled Terminals Mask` <> COALESCE(p_enrolled_terminals_mask, 0), 32, 0),
         `Terminal Password` = COALESCE(p_password, ''), `PID Card Number` = COALESCE(p_pid_card_number, ''),
         TerminalSyncFlags = COALESCE(p_flags, 0), TerminalSyncFlags2 = COALESCE(p_flags2, 0),
         `Enrolled Terminals Mask` = COALESCE(p_enrolled_terminals_mask, 0)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTerminalUpdateCardNumber(IN p_employee_id INT, IN p_card_number VARCHAR(50))
BEGIN
  UPDATE Employee SET `PID Card Number` = COALESCE(p_card_number, '') WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTerminalUpdateFPs(IN p_employee_id INT, IN p_fingerprints_stream LONGBLOB)
BEGIN
  UPDATE Employee SET `Fingerprints Stream` = p_fingerprints_stream WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTerminalUpdateSyncState(IN p_employee_id INT, IN p_sync_state_mask INT)
BEGIN
  UPDATE Employee SET `Terminal Sync State Mask` = COALESCE(p_sync_state_mask, 0) WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTerminalUpdateLastSync(IN p_employee_id INT)
BEGIN
  UPDATE Employee SET `Terminal Last Sync` = NOW() WHERE EmployeeID = p_employee_id;
END$$

DELIMITER ;
