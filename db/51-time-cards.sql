-- Time cards (MariaDB dialect, database IHR): the employees' time entries and their statuses, clocking
-- in and out, punches from terminals, timecard entry, approval, submission, copying, locking, the
-- time import's preparation, overtime banked as comp time, shift and lunch rules, and payroll export.
-- Loaded after db/50 (time types, shifts, statuses, terminals) and db/31 (used leave).

CREATE TABLE IF NOT EXISTS EmployeeTimeStatus (
  StatusID INT NOT NULL PRIMARY KEY,
  Status VARCHAR(50) NOT NULL
);
INSERT IGNORE INTO EmployeeTimeStatus (StatusID, Status) VALUES (1, 'Approved'), (2, 'Denied'), (5, 'Approved with changes'), (8, 'Pending');

-- A time entry: from In for Seconds; Out is NULL while the employee is clocked in. Original In and
-- Original Out keep a punch's times once someone changes them. CompLeaveID is the comp time an
-- overtime entry was banked as.
CREATE TABLE IF NOT EXISTS EmployeeTime (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  `In` DATETIME NOT NULL,
  `Out` DATETIME NULL,
  Seconds INT NOT NULL DEFAULT 0,
  `Employee Comment` VARCHAR(50) NOT NULL DEFAULT '',
  `Manager Comment` VARCHAR(50) NOT NULL DEFAULT '',
  `Pay Rate` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Billing Rate` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Fixed Pay` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Fixed Billing` DECIMAL(19,4) NOT NULL DEFAULT 0,
  TypeID INT NOT NULL,
  StatusID INT NOT NULL DEFAULT 8,
  TaskID INT NULL,
  ProjectID INT NULL,
  `Odometer Start` INT NOT NULL DEFAULT 0,
  `Odometer Stop` INT NOT NULL DEFAULT 0,
  SourceIn VARCHAR(50) NOT NULL DEFAULT '',
  SourceOut VARCHAR(50) NOT NULL DEFAULT '',
  PPE DATETIME NULL,
  `GMT+Hours` INT NULL,
  `Original In` DATETIME NULL,
  `Original Out` DATETIME NULL,
  Locked BOOL NOT NULL DEFAULT 0,
  CompLeaveID INT NULL,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Last Approved` DATETIME NULL,
  `Last Approved by` VARCHAR(128) NOT NULL DEFAULT '',
  `Last Submitted` DATETIME NULL,
  `Last Submitted by` VARCHAR(128) NOT NULL DEFAULT '',
  KEY IX_EmployeeTime_EmployeeIn (EmployeeID, `In`),
  CONSTRAINT FK_EmployeeTime_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeTime_Type FOREIGN KEY (TypeID) REFERENCES TimeType (TypeID),
  CONSTRAINT FK_EmployeeTime_EmployeeTimeStatus FOREIGN KEY (StatusID) REFERENCES EmployeeTimeStatus (StatusID),
  CONSTRAINT CK_EmployeeTime_InLessThanOut CHECK (`Out` IS NULL OR `Out` >= `In`),
  CONSTRAINT CK_EmployeeTime_OutMinusInExceeds1Day CHECK (Seconds <= 86400)
);

CREATE OR REPLACE VIEW vwEmployeeTimeSelect AS
SELECT t.ItemID, t.EmployeeID, p.`List As` AS Employee, t.`In`, t.`Out`, t.Seconds, t.`Employee Comment`, t.`Manager Comment`, t.`Pay Rate`,
       t.`Billing Rate`, t.TypeID, t.StatusID, t.TaskID, t.ProjectID, t.`Odometer Start`, t.`Odometer Stop`,
       fnInt(t.`Odometer Stop` - t.`Odometer Start`) AS Mileage, t.`Fixed Pay`, t.`Fixed Billing`, t.SourceIn, t.SourceOut, t.PPE, t.`GMT+Hours`,
       ty.Type, COALESCE(l.Type, '') AS `Comp Leave Type`, t.`Last Approved by`, t.`Last Approved`,
       t.`Last Submitted by`, t.`Last Submitted`, fnTimeProjectClassID(t.ProjectID) AS ProjectClassID, fnTimeProject(t.ProjectID, 'project') AS Project,
       fnTimeProject(t.ProjectID, 'class') AS `Project Class`, fnTimeProject(t.ProjectID, 'number') AS `Project Number`, s.Status,
       ty.Abbreviation, ty.Flags AS `Type Flags`, t.Created, t.Locked
  FROM EmployeeTime t JOIN Person p ON p.PersonID = t.EmployeeID JOIN TimeType ty ON ty.TypeID = t.TypeID
  JOIN EmployeeTimeStatus s ON s.StatusID = t.StatusID LEFT JOIN LeaveType l ON l.TypeID = ty.CompLeaveTypeID;

DELIMITER $$

-- Timecards are read and written under the timecard permission (PermissionAttributeRWCDEnum.TimecardPending).
CREATE OR REPLACE FUNCTION fnTimeReadable(p_employee_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_employee_id, 262144) & 1) <> 0;
END$$

CREATE OR REPLACE FUNCTION fnTimeWritable(p_employee_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_employee_id, 262144) & 2) <> 0;
END$$

CREATE OR REPLACE FUNCTION fnTimeHours(p_seconds BIGINT) RETURNS DECIMAL(19,4) DETERMINISTIC
BEGIN
  RETURN COALESCE(p_seconds, 0) / 3600;
END$$

-- The first day of the week (Constant.DateFirst as SQL Server's DATEFIRST: 7 Sunday, 1 Monday).
CREATE OR REPLACE FUNCTION fnTimeWeekStart(p_day DATETIME) RETURNS DATETIME READS SQL DATA
BEGIN
  DECLARE v_first INT DEFAULT COALESCE((SELECT COALESCE(DateFirst, DateFirstDefault) FROM Constant LIMIT 1), 7);
  RETURN DATE(p_day) - INTERVAL MOD(DAYOFWEEK(p_day) - 1 - MOD(v_first, 7) + 7, 7) DAY;
END$$

-- The first day of the payroll period the day falls in.
CREATE OR REPLACE FUNCTION fnTimePayrollStart(p_day DATETIME) RETURNS DATETIME READS SQL DATA
BEGIN
  DECLARE v_basis DATETIME;
  DECLARE v_period INT;
  DECLARE v_n INT;
  SELECT `Payroll Basis`, CurrentPayrollPeriodID INTO v_basis, v_period FROM Constant LIMIT 1;
  IF v_basis IS NULL OR p_day IS NULL THEN RETURN fnTimeWeekStart(p_day); END IF;
  SET v_n = CASE v_period WHEN 128 THEN FLOOR(DATEDIFF(p_day, v_basis) / 7) WHEN 64 THEN FLOOR(DATEDIFF(p_day, v_basis) / 14)
    WHEN 256 THEN DATEDIFF(p_day, v_basis) WHEN 32 THEN FLOOR(DATEDIFF(p_day, v_basis) / 15.2)
    ELSE FLOOR(DATEDIFF(p_day, v_basis) / 31 / CASE v_period WHEN 8 THEN 2 WHEN 1024 THEN 3 WHEN 4 THEN 6 WHEN 2 THEN 12 WHEN 1 THEN 24 ELSE 1 END) END;
  WHILE fnPayrollPeriodStart(v_basis, v_period, v_n) > p_day DO SET v_n = v_n - 1; END WHILE;
  WHILE fnPayrollPeriodStart(v_basis, v_period, v_n + 1) <= p_day DO SET v_n = v_n + 1; END WHILE;
  RETURN fnPayrollPeriodStart(v_basis, v_period, v_n);
END$$

-- The default type of an employee's new time: the employee's, else the first type.
CREATE OR REPLACE FUNCTION fnTimeDefaultTypeID(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT t.TypeID FROM Employee e JOIN TimeType t ON t.TypeID = e.DefaultTimeTypeID WHERE e.EmployeeID = p_employee_id),
                  (SELECT TypeID FROM TimeType ORDER BY `Order`, TypeID LIMIT 1));
END$$

-- The employee's in/out board status follows a clock in or out.
CREATE OR REPLACE PROCEDURE spTimeChangeInOutStatus(IN p_employee_id INT, IN p_in BOOL, IN p_when DATETIME, IN p_source VARCHAR(50))
BEGIN
  UPDATE Employee SET InOutStatusID = (SELECT StatusID FROM InOutStatus WHERE `In` = p_in ORDER BY `Order`, StatusID LIMIT 1),
         InOutLastUpdated = COALESCE(p_when, NOW()), InOutLastSource = COALESCE(p_source, '')
   WHERE EmployeeID = p_employee_id;
END$$

-- The employees of a batch (or one employee) that the user may read, in tmpTimeEmployee; @authorized
-- tells whether none was left out.
CREATE OR REPLACE PROCEDURE spTimePrepareEmployees(IN p_batch_id INT, IN p_employee_id INT, OUT p_authorized BOOL)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeEmployee (EmployeeID INT PRIMARY KEY);
  IF p_employee_id IS NOT NULL THEN
    INSERT INTO tmpTimeEmployee SELECT EmployeeID FROM Employee WHERE EmployeeID = p_employee_id;
  ELSE
    INSERT INTO tmpTimeEmployee SELECT DISTINCT e.EmployeeID FROM TempX x JOIN Employee e ON e.EmployeeID = x.X WHERE x.BatchID = p_batch_id;
  END IF;
  SET p_authorized = NOT EXISTS (SELECT * FROM tmpTimeEmployee WHERE NOT fnTimeReadable(EmployeeID));
  DELETE FROM tmpTimeEmployee WHERE NOT fnTimeReadable(EmployeeID);
END$$

-- Every day from start to stop (at most ten years), in tmpTimeDay.
CREATE OR REPLACE PROCEDURE spTimePrepareDays(IN p_start DATETIME, IN p_stop DATETIME)
BEGIN
  DECLARE v_day DATETIME DEFAULT DATE(GREATEST(p_start, '1900-01-01'));
  DECLARE v_stop DATETIME DEFAULT LEAST(DATE(p_stop), DATE(GREATEST(p_start, '1900-01-01')) + INTERVAL 3660 DAY);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeDay (Day DATETIME PRIMARY KEY);
  WHILE v_day <= v_stop DO
    INSERT INTO tmpTimeDay VALUES (v_day);
    SET v_day = v_day + INTERVAL 1 DAY;
  END WHILE;
END$$

-- Entering time

-- No seconds is an entry still clocked in (the grid's Out "<To Be Determined>"): it stays open.
CREATE OR REPLACE PROCEDURE spEmployeeTimeInsert2(IN p_employee_id INT, IN p_in DATETIME, IN p_seconds INT, IN p_employee_comment VARCHAR(50),
  IN p_manager_comment VARCHAR(50), IN p_pay_rate DECIMAL(19,4), IN p_billing_rate DECIMAL(19,4), IN p_type_id INT, IN p_status_id INT,
  IN p_task_id INT, IN p_project_id INT, IN p_odometer_start INT, IN p_odometer_stop INT, IN p_fixed_pay DECIMAL(19,4),
  IN p_fixed_billing DECIMAL(19,4), IN p_source_in VARCHAR(50), IN p_source_out VARCHAR(50), IN p_ppe INT, IN p_gmt_hours INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeTime (EmployeeID, `In`, `Out`, Seconds, `Employee Comment`, `Manager Comment`, `Pay Rate`, `Billing Rate`, TypeID, StatusID,
                            TaskID, ProjectID, `Odometer Start`, `Odometer Stop`, `Fixed Pay`, `Fixed Billing`, SourceIn, SourceOut, PPE, `GMT+Hours`,
                            `Last Approved`, `Last Approved by`)
  VALUES (p_employee_id, p_in, IF(COALESCE(p_seconds, 0) = 0, NULL, p_in + INTERVAL p_seconds SECOND), COALESCE(p_seconds, 0), COALESCE(p_employee_comment, ''),
          COALESCE(p_manager_comment, ''), COALESCE(p_pay_rate, 0), COALESCE(p_billing_rate, 0), COALESCE(p_type_id, fnTimeDefaultTypeID(p_employee_id)),
          COALESCE(NULLIF(p_status_id, 0), 8), p_task_id, p_project_id, COALESCE(p_odometer_start, 0), COALESCE(p_odometer_stop, 0),
          COALESCE(p_fixed_pay, 0), COALESCE(p_fixed_billing, 0), COALESCE(p_source_in, ''), COALESCE(p_source_out, ''), fnPeopleDay(p_ppe), p_gmt_hours,
          IF(p_status_id IN (1, 5), NOW(), NULL), IF(p_status_id IN (1, 5), fnCurrentLogin(), ''));
  SET p_item_id = LAST_INSERT_ID();
END$$

-- An entry still clocked in (no out, no seconds) stays open; a changed punch keeps its original times.
CREATE OR REPLACE PROCEDURE spEmployeeTimeUpdate2(IN p_item_id INT, IN p_employee_id INT, IN p_in DATETIME, IN p_seconds INT,
  IN p_employee_comment VARCHAR(50), IN p_manager_comment VARCHAR(50), IN p_pay_rate DECIMAL(19,4), IN p_billing_rate DECIMAL(19,4),
  IN p_type_id INT, IN p_status_id INT, IN p_task_id INT, IN p_project_id INT, IN p_odometer_start INT, IN p_odometer_stop INT,
  IN p_fixed_pay DECIMAL(19,4), IN p_fixed_billing DECIMAL(19,4), IN p_source_in VARCHAR(50), IN p_source_out VARCHAR(50), IN p_ppe INT,
  IN p_gmt_hours INT)
BEGIN
  UPDATE EmployeeTime SET
         `Original In` = IF(`Original In` IS NULL AND `In` <> p_in, `In`, `Original In`),
         `Original Out` = IF(`Original Out` IS NULL AND `Out` IS NOT NULL AND `Out` <> p_in + INTERVAL COALESCE(p_seconds, 0) SECOND, `Out`, `Original Out`),
         `Out` = IF(`Out` IS NULL AND COALESCE(p_seconds, 0) = 0, NULL, p_in + INTERVAL COALESCE(p_seconds, 0) SECOND),
         `Last Approved` = IF(p_status_id IN (1, 5) AND StatusID NOT IN (1, 5), NOW(), `Last Approved`),
         `Last Approved by` = IF(p_status_id IN (1, 5) AND StatusID NOT IN (1, 5), fnCurrentLogin(), `Last Approved by`),
         EmployeeID = p_employee_id, `In` = p_in, Seconds = COALESCE(p_seconds, 0), `Employee Comment` = COALESCE(p_employee_comment, ''),
         `Manager Comment` = COALESCE(p_manager_comment, ''), `Pay Rate` = COALESCE(p_pay_rate, 0), `Billing Rate` = COALESCE(p_billing_rate, 0),
         TypeID = COALESCE(p_type_id, TypeID), StatusID = COALESCE(NULLIF(p_status_id, 0), StatusID), TaskID = p_task_id, ProjectID = p_project_id,
         `Odometer Start` = COALESCE(p_odometer_start, 0), `Odometer Stop` = COALESCE(p_odometer_stop, 0), `Fixed Pay` = COALESCE(p_fixed_pay, 0),
         `Fixed Billing` = COALESCE(p_fixed_billing, 0), SourceIn = COALESCE(p_source_in, SourceIn), SourceOut = COALESCE(p_source_out, SourceOut),
         PPE = fnPeopleDay(p_ppe), `GMT+Hours` = p_gmt_hours
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeTime WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeSelect(IN p_item_id INT)
BEGIN
  SELECT v.*, fnBool(v.`Type Flags` & 4) AS `OT Eligible` FROM vwEmployeeTimeSelect v WHERE v.ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeSelectLast(IN p_employee_id INT)
BEGIN
  SELECT v.*, fnBool(v.`Type Flags` & 4) AS `OT Eligible` FROM vwEmployeeTimeSelect v WHERE v.EmployeeID = p_employee_id
   ORDER BY v.`In` DESC, v.ItemID DESC LIMIT 1;
END$$

-- An employee's entries (everyone's the user may read without an employee) from the start day to the stop day.
CREATE OR REPLACE PROCEDURE spEmployeeTimeList(IN p_employee_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT v.*, fnBool(v.`Type Flags` & 4) AS `OT Eligible` FROM vwEmployeeTimeSelect v
   WHERE (p_employee_id IS NULL OR EmployeeID = p_employee_id) AND fnTimeReadable(EmployeeID)
     AND `In` >= fnDayToDate(p_start_day) AND `In` < fnTimeDayEnd(p_stop_day)
   ORDER BY Employee, `In`;
END$$

-- The entries of a filter: a batch of employees, In, Created and PPE ranges, and statuses that have
-- every bit of the and-mask and some bit of the or-mask.
CREATE OR REPLACE PROCEDURE spEmployeeTimeList4(IN p_batch_id INT, IN p_in_start INT, IN p_in_stop INT, IN p_created_start INT, IN p_created_stop INT,
  IN p_status_and_mask INT, IN p_status_or_mask INT, IN p_ppe_start INT, IN p_ppe_stop INT)
BEGIN
  SELECT v.*, fnBool(v.`Type Flags` & 4) AS `OT Eligible` FROM vwEmployeeTimeSelect v
   WHERE (p_batch_id IS NULL OR v.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id)) AND fnTimeReadable(v.EmployeeID)
     AND v.`In` >= fnDayToDate(p_in_start) AND v.`In` < fnTimeDayEnd(p_in_stop)
     AND v.Created >= fnDayToDate(p_created_start) AND v.Created < fnTimeDayEnd(p_created_stop)
     AND (v.StatusID & COALESCE(p_status_and_mask, 0)) = COALESCE(p_status_and_mask, 0)
     AND (v.StatusID & COALESCE(p_status_or_mask, 2147483647)) <> 0
     AND ((COALESCE(p_ppe_start, -2147483648) <= -2147483647 AND COALESCE(p_ppe_stop, 2147483647) >= 2147483647)
          OR v.PPE BETWEEN fnDayToDate(p_ppe_start) AND fnDayToDate(p_ppe_stop))
   ORDER BY v.Employee, v.`In`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeStatusList()
BEGIN
  SELECT Status, StatusID FROM EmployeeTimeStatus ORDER BY StatusID;
END$$

-- The columns of the employee's timecard schema (the default schema's without one).
CREATE OR REPLACE PROCEDURE spEmployeeTimeGetColumnMask(IN p_employee_id INT, OUT p_column_mask INT)
BEGIN
  SET p_column_mask = COALESCE((SELECT s.`Column Mask` FROM Employee e JOIN TimeSchema s ON s.TimeSchemaID = e.TimeSchemaID WHERE e.EmployeeID = p_employee_id),
                               (SELECT s.`Column Mask` FROM Constant c JOIN TimeSchema s ON s.TimeSchemaID = c.TimeSchemaID LIMIT 1), 0);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeGetDefaults(IN p_employee_id INT, OUT p_project_id INT, OUT p_time_type_id INT)
BEGIN
  SET p_project_id = (SELECT DefaultProjectID FROM Employee WHERE EmployeeID = p_employee_id);
  SET p_time_type_id = fnTimeDefaultTypeID(p_employee_id);
END$$

-- The employee's approved and pending seconds per project (text: project, key: approved, x: pending).
CREATE OR REPLACE PROCEDURE spEmployeeTimeGroupByProject2(IN p_employee_id INT, IN p_start INT, IN p_stop INT)
BEGIN
  SELECT CAST(IF(ProjectID IS NULL, '(none)', fnTimeProject(ProjectID, 'project')) AS CHAR(100)) AS Project,
         fnInt(SUM(IF(StatusID IN (1, 5), Seconds, 0))) AS `Approved Seconds`, fnInt(SUM(IF(StatusID = 8, Seconds, 0))) AS `Pending Seconds`
    FROM EmployeeTime WHERE EmployeeID = p_employee_id AND `In` >= fnDayToDate(p_start) AND `In` < fnTimeDayEnd(p_stop)
   GROUP BY ProjectID ORDER BY Project;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeGetProjectsWorked(IN p_employee_id INT, IN p_begin_day INT, IN p_end_day INT)
BEGIN
  SELECT DISTINCT ProjectID FROM EmployeeTime
   WHERE EmployeeID = p_employee_id AND ProjectID IS NOT NULL AND `In` >= fnDayToDate(p_begin_day) AND `In` < fnTimeDayEnd(p_end_day)
   ORDER BY ProjectID;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeTotalApprovedSeconds(IN p_employee_id INT, IN p_start DATETIME, IN p_stop DATETIME, OUT p_seconds INT)
BEGIN
  SET p_seconds = COALESCE((SELECT SUM(Seconds) FROM EmployeeTime
    WHERE EmployeeID = p_employee_id AND StatusID IN (1, 5) AND `In` >= p_start AND `In` < p_stop), 0);
END$$

-- Seconds worked and seconds of approved leave on each day of the range.
CREATE OR REPLACE PROCEDURE spEmployeeTimeTotalPerDay(IN p_employee_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  CALL spTimePrepareDays(fnDayToDate(p_start_day), fnDayToDate(p_stop_day));
  SELECT d.Day AS Date,
         fnInt(COALESCE((SELECT SUM(t.Seconds) FROM EmployeeTime t WHERE t.EmployeeID = p_employee_id AND t.StatusID <> 2
                         AND t.`In` >= d.Day AND t.`In` < d.Day + INTERVAL 1 DAY), 0)) AS `Time Seconds`,
         fnInt(COALESCE((SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
                         WHERE i.EmployeeID = p_employee_id AND (u.Status & 10) <> 0 AND i.Day = d.Day), 0)) AS `Leave Seconds`
    FROM tmpTimeDay d ORDER BY d.Day;
  DROP TEMPORARY TABLE tmpTimeDay;
END$$

-- Clocking in and out

-- Clocking in (with an out time: an entry of both); @change_status moves the in/out board.
CREATE OR REPLACE PROCEDURE spEmployeeTimeInsert(IN p_in DATETIME, IN p_out DATETIME, IN p_employee_comment VARCHAR(50), IN p_project_id INT,
  IN p_employee_id INT, IN p_change_status BOOL, IN p_source VARCHAR(50), OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeTime (EmployeeID, `In`, `Out`, Seconds, `Employee Comment`, ProjectID, TypeID, SourceIn, SourceOut, `Pay Rate`, `Billing Rate`)
  SELECT p_employee_id, p_in, p_out, COALESCE(TIMESTAMPDIFF(SECOND, p_in, p_out), 0), COALESCE(p_employee_comment, ''),
         COALESCE(p_project_id, e.DefaultProjectID), fnTimeDefaultTypeID(p_employee_id), COALESCE(p_source, ''), IF(p_out IS NULL, '', COALESCE(p_source, '')),
         fnPeopleCompensationPay(e.EmployeeID, 'Hourly Pay'), e.`Billing Rate`
    FROM Employee e WHERE e.EmployeeID = p_employee_id;
  IF ROW_COUNT() = 0 THEN
    INSERT INTO EmployeeTime (EmployeeID, `In`, TypeID) VALUES (p_employee_id, p_in, fnTimeDefaultTypeID(p_employee_id));
  END IF;
  SET p_item_id = LAST_INSERT_ID();
  IF p_change_status THEN
    CALL spTimeChangeInOutStatus(p_employee_id, p_out IS NULL, COALESCE(p_out, p_in), p_source);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeUpdateOut(IN p_item_id INT, IN p_out DATETIME, IN p_employee_comment VARCHAR(50), IN p_project_id INT,
  IN p_change_status BOOL, IN p_source VARCHAR(50))
BEGIN
  UPDATE EmployeeTime SET `Out` = p_out, Seconds = TIMESTAMPDIFF(SECOND, `In`, p_out), SourceOut = COALESCE(p_source, ''),
         `Employee Comment` = IF(COALESCE(p_employee_comment, '') = '', `Employee Comment`, p_employee_comment),
         ProjectID = COALESCE(p_project_id, ProjectID)
   WHERE ItemID = p_item_id;
  IF p_change_status THEN
    CALL spTimeChangeInOutStatus((SELECT EmployeeID FROM EmployeeTime WHERE ItemID = p_item_id), 0, p_out, p_source);
  END IF;
END$$

-- A punch closes the employee's open entry or opens a new one (@force_in_out: 1 only in, 2 only out).
-- The result is PunchResultMaskEnum: 0 ignored (a repeat within a minute, or nothing to close), 1 in, 2 out.
CREATE OR REPLACE PROCEDURE spEmployeeTimePunch(IN p_employee_id INT, IN p_time DATETIME, IN p_source VARCHAR(50), IN p_project_id INT,
  IN p_time_type_id INT, IN p_change_status BOOL, IN p_employee_comment VARCHAR(50), IN p_gmt_hours INT, IN p_force_in_out SMALLINT,
  OUT p_ignored_in_out SMALLINT)
BEGIN
  DECLARE v_open INT;
  DECLARE v_item INT;
  SET v_open = (SELECT ItemID FROM EmployeeTime WHERE EmployeeID = p_employee_id AND `Out` IS NULL AND `In` <= p_time
                   AND `In` > p_time - INTERVAL 1 DAY ORDER BY `In` DESC LIMIT 1);
  IF EXISTS (SELECT * FROM EmployeeTime WHERE EmployeeID = p_employee_id
               AND (ABS(TIMESTAMPDIFF(SECOND, `In`, p_time)) < 60 OR ABS(TIMESTAMPDIFF(SECOND, `Out`, p_time)) < 60)) THEN
    SET p_ignored_in_out = 0;
  ELSEIF v_open IS NOT NULL AND COALESCE(p_force_in_out, 0) <> 1 THEN
    CALL spEmployeeTimeUpdateOut(v_open, p_time, p_employee_comment, p_project_id, p_change_status, p_source);
    SET p_ignored_in_out = 2;
  ELSEIF COALESCE(p_force_in_out, 0) <> 2 THEN
    CALL spEmployeeTimeInsert(p_time, NULL, p_employee_comment, p_project_id, p_employee_id, p_change_status, p_source, v_item);
    UPDATE EmployeeTime SET TypeID = COALESCE(p_time_type_id, TypeID), `GMT+Hours` = p_gmt_hours WHERE ItemID = v_item;
    SET p_ignored_in_out = 1;
  ELSE
    SET p_ignored_in_out = 0;
  END IF;
END$$

-- A terminal's punch waits in the queue until spEmployeeTimeZKQProcess posts it.
CREATE OR REPLACE PROCEDURE spTerminalPunch(IN p_terminal_id INT, IN p_stamp DATETIME, IN p_in_out_mode INT, IN p_work_code INT,
  IN p_employee_number VARCHAR(50), IN p_badge INT)
BEGIN
  INSERT INTO TerminalPunchQueue (TerminalID, Stamp, InOutMode, WorkCode, `Employee Number`)
  VALUES (p_terminal_id, p_stamp, COALESCE(p_in_out_mode, 0), COALESCE(p_work_code, 0), COALESCE(p_employee_number, CAST(p_badge AS CHAR)));
END$$

-- Queued punches become time, in order, for the employees their numbers name (terminal in/out
-- modes: 0 check in, 1 check out, others either). Punches of unknown numbers are dropped.
CREATE OR REPLACE PROCEDURE spEmployeeTimeZKQProcess()
BEGIN
  DECLARE v_done BOOL DEFAULT 0;
  DECLARE v_item INT;
  DECLARE v_employee INT;
  DECLARE v_stamp DATETIME;
  DECLARE v_mode INT;
  DECLARE v_terminal INT;
  DECLARE v_result SMALLINT;
  DECLARE c CURSOR FOR SELECT q.ItemID, e.EmployeeID, q.Stamp, q.InOutMode, q.TerminalID FROM TerminalPunchQueue q
    LEFT JOIN Employee e ON e.`Employee Number` = q.`Employee Number` AND q.`Employee Number` <> '' ORDER BY q.Stamp, q.ItemID;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  OPEN c;
  next_punch: LOOP
    FETCH c INTO v_item, v_employee, v_stamp, v_mode, v_terminal;
    IF v_done THEN LEAVE next_punch; END IF;
    IF v_employee IS NOT NULL THEN
      CALL spEmployeeTimePunch(v_employee, v_stamp, CONCAT('Terminal ', v_terminal), NULL, NULL, 1, '', NULL,
                               CASE v_mode WHEN 0 THEN 1 WHEN 1 THEN 2 ELSE 0 END, v_result);
    END IF;
    DELETE FROM TerminalPunchQueue WHERE ItemID = v_item;
  END LOOP;
  CLOSE c;
END$$

-- Approving, submitting, locking

-- Pending entries of the batch's employees in the range become approved, where the user may write them.
CREATE OR REPLACE PROCEDURE spEmployeeTimeApprovePending(IN p_start_day INT, IN p_stop_day INT, IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnTimeWritable(X));
  UPDATE EmployeeTime SET StatusID = 1, `Last Approved` = NOW(), `Last Approved by` = fnCurrentLogin()
   WHERE StatusID = 8 AND EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnTimeWritable(EmployeeID)
     AND `In` >= fnDayToDate(p_start_day) AND `In` < fnTimeDayEnd(p_stop_day);
END$$

-- How many of the batch's employees have pending time before the day, and the first pending date.
CREATE OR REPLACE PROCEDURE spEmployeeTimeCountPending(IN p_batch_id INT, IN p_before INT, OUT p_first_pending_date DATETIME, OUT p_authorized BOOL,
  OUT p_count INT)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnTimeReadable(X));
  SELECT COUNT(DISTINCT EmployeeID), MIN(`In`) INTO p_count, p_first_pending_date FROM EmployeeTime
   WHERE StatusID = 8 AND `In` < fnDayToDate(p_before) AND EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnTimeReadable(EmployeeID);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeGetFirstPendingDate(IN p_batch_id INT, OUT p_first DATETIME)
BEGIN
  SET p_first = (SELECT MIN(`In`) FROM EmployeeTime WHERE StatusID = 8 AND EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeSubmit(IN p_employee_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  UPDATE EmployeeTime SET `Last Submitted` = NOW(), `Last Submitted by` = fnCurrentLogin()
   WHERE EmployeeID = p_employee_id AND `In` >= fnDayToDate(p_start_day) AND `In` < fnTimeDayEnd(p_stop_day);
END$$

-- Pending entries up to the day are locked against the employee's own changes.
CREATE OR REPLACE PROCEDURE spEmployeeTimeLock(IN p_employee_id INT, IN p_day INT)
BEGIN
  UPDATE EmployeeTime SET Locked = 1 WHERE EmployeeID = p_employee_id AND StatusID = 8 AND `In` < fnTimeDayEnd(p_day);
END$$

-- The range's entries, shifted to start on the target day, as new pending entries.
CREATE OR REPLACE PROCEDURE spEmployeeTimeCopyPrevious(IN p_employee_id INT, IN p_source_start_day INT, IN p_source_stop_day INT, IN p_target_start_day INT,
  IN p_source VARCHAR(50), OUT p_rows INT)
BEGIN
  DECLARE v_shift INT DEFAULT p_target_start_day - p_source_start_day;
  INSERT INTO EmployeeTime (EmployeeID, `In`, `Out`, Seconds, `Employee Comment`, `Pay Rate`, `Billing Rate`, `Fixed Pay`, `Fixed Billing`, TypeID,
                            StatusID, TaskID, ProjectID, SourceIn, SourceOut, `GMT+Hours`)
  SELECT EmployeeID, `In` + INTERVAL v_shift DAY, `In` + INTERVAL v_shift DAY + INTERVAL Seconds SECOND, Seconds, `Employee Comment`, `Pay Rate`,
         `Billing Rate`, `Fixed Pay`, `Fixed Billing`, TypeID, 8, TaskID, ProjectID, COALESCE(p_source, ''), COALESCE(p_source, ''), `GMT+Hours`
    FROM EmployeeTime
   WHERE EmployeeID = p_employee_id AND `Out` IS NOT NULL AND StatusID <> 2
     AND `In` >= fnDayToDate(p_source_start_day) AND `In` < fnTimeDayEnd(p_source_stop_day);
  SET p_rows = ROW_COUNT();
END$$

-- Overtime of the range (types flagged OT with a comp leave type) is banked as comp leave at the
-- type's comp rate; the entries are no longer paid.
CREATE OR REPLACE PROCEDURE spEmployeeTimeChangeOTtoComp(IN p_employee_id INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT,
  OUT p_seconds_changed INT)
BEGIN
  DECLARE v_done BOOL DEFAULT 0;
  DECLARE v_item INT;
  DECLARE v_employee INT;
  DECLARE v_type INT;
  DECLARE v_in DATETIME;
  DECLARE v_seconds INT;
  DECLARE v_rate DECIMAL(19,4);
  DECLARE c CURSOR FOR SELECT t.ItemID, t.EmployeeID, ty.CompLeaveTypeID, t.`In`, t.Seconds, ty.`Comp Rate` FROM EmployeeTime t JOIN TimeType ty ON ty.TypeID = t.TypeID
    WHERE (ty.Flags & 2) <> 0 AND ty.CompLeaveTypeID IS NOT NULL AND t.CompLeaveID IS NULL AND t.StatusID <> 2 AND t.Seconds > 0
      AND (t.EmployeeID = p_employee_id OR t.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
      AND t.`In` >= fnDayToDate(p_start_day) AND t.`In` < fnTimeDayEnd(p_stop_day);
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  SET p_seconds_changed = 0;
  OPEN c;
  next_item: LOOP
    FETCH c INTO v_item, v_employee, v_type, v_in, v_seconds, v_rate;
    IF v_done THEN LEAVE next_item; END IF;
    INSERT INTO EmployeeLeave (EmployeeID, TypeID, Effective, Seconds, Note) VALUES (v_employee, v_type, DATE(v_in), ROUND(v_seconds * v_rate), 'Overtime banked as comp time');
    UPDATE EmployeeTime SET CompLeaveID = LAST_INSERT_ID(), `Pay Rate` = 0 WHERE ItemID = v_item;
    SET p_seconds_changed = p_seconds_changed + v_seconds;
  END LOOP;
  CLOSE c;
END$$

-- Shift and lunch rules (EnforceShiftLengthFlagEnum: 1 days with leave, 2 days with time, 4 flag time
-- over, 8 flag time under, 16 ignore shifts under 8 hours, 32 ignore time sheets).
CREATE OR REPLACE PROCEDURE spEmployeeTimeEnforceShift(IN p_employee_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_flags INT)
BEGIN
  DECLARE v_flags INT DEFAULT COALESCE(p_flags, 2);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeShiftDay AS
  SELECT DATE(t.`In`) AS Day, SUM(t.Seconds) AS Seconds, MAX(t.ItemID) AS LastItemID, fnTimeShiftSeconds(p_employee_id, DATE(t.`In`)) AS ShiftSeconds
    FROM EmployeeTime t WHERE t.EmployeeID = p_employee_id AND t.`Out` IS NOT NULL AND t.StatusID <> 2
     AND t.`In` >= fnDayToDate(p_start_day) AND t.`In` < fnTimeDayEnd(p_stop_day)
   GROUP BY DATE(t.`In`);
  DELETE FROM tmpTimeShiftDay WHERE ShiftSeconds = 0 OR ((v_flags & 16) <> 0 AND ShiftSeconds < 28800)
     OR ((v_flags & 1) = 0 AND EXISTS (SELECT * FROM EmployeeLeaveUsedItem i WHERE i.EmployeeID = p_employee_id AND i.Day = tmpTimeShiftDay.Day));
  IF (v_flags & 4) <> 0 THEN
    UPDATE EmployeeTime t JOIN tmpTimeShiftDay d ON d.LastItemID = t.ItemID SET t.`Manager Comment` = 'Over shift' WHERE d.Seconds > d.ShiftSeconds;
  ELSEIF (v_flags & 2) <> 0 THEN
    UPDATE EmployeeTime t JOIN tmpTimeShiftDay d ON d.LastItemID = t.ItemID
       SET t.Seconds = GREATEST(t.Seconds - (d.Seconds - d.ShiftSeconds), 0),
           t.`Out` = t.`In` + INTERVAL GREATEST(t.Seconds - (d.Seconds - d.ShiftSeconds), 0) SECOND
     WHERE d.Seconds > d.ShiftSeconds;
  END IF;
  IF (v_flags & 8) <> 0 THEN
    UPDATE EmployeeTime t JOIN tmpTimeShiftDay d ON d.LastItemID = t.ItemID SET t.`Manager Comment` = 'Under shift' WHERE d.Seconds < d.ShiftSeconds;
  END IF;
  DROP TEMPORARY TABLE tmpTimeShiftDay;
END$$

-- A day worked at least @ignore_under_seconds without a break of the minimum lunch has the minimum
-- lunch taken off its last entry; a longer lunch than the maximum is noted (ValidateLunchEnum 1:
-- not for FLSA exempt, that is salaried, employees).
CREATE OR REPLACE PROCEDURE spEmployeeTimeValidateLunch(IN p_employee_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_ignore_under_seconds INT,
  IN p_min_lunch_seconds INT, IN p_max_lunch_seconds INT, IN p_flags INT)
BEGIN
  IF (COALESCE(p_flags, 0) & 1) = 0 OR NOT COALESCE((SELECT Salaried FROM Employee WHERE EmployeeID = p_employee_id), 0) THEN
    CREATE OR REPLACE TEMPORARY TABLE tmpTimeLunch AS
    SELECT t.ItemID, DATE(t.`In`) AS Day, t.Seconds,
           TIMESTAMPDIFF(SECOND, LAG(t.`Out`) OVER (PARTITION BY DATE(t.`In`) ORDER BY t.`In`), t.`In`) AS Gap,
           SUM(t.Seconds) OVER (PARTITION BY DATE(t.`In`)) AS DaySeconds,
           ROW_NUMBER() OVER (PARTITION BY DATE(t.`In`) ORDER BY t.`In` DESC) AS FromLast
      FROM EmployeeTime t WHERE t.EmployeeID = p_employee_id AND t.`Out` IS NOT NULL AND t.StatusID <> 2
       AND t.`In` >= fnDayToDate(p_start_day) AND t.`In` < fnTimeDayEnd(p_stop_day);
    CREATE OR REPLACE TEMPORARY TABLE tmpTimeLunchDay AS
    SELECT Day, MAX(Gap) AS Lunch, MAX(DaySeconds) AS DaySeconds FROM tmpTimeLunch GROUP BY Day;
    UPDATE EmployeeTime t JOIN tmpTimeLunch l ON l.ItemID = t.ItemID AND l.FromLast = 1 JOIN tmpTimeLunchDay d ON d.Day = l.Day
       SET t.Seconds = GREATEST(t.Seconds - p_min_lunch_seconds, 0), t.`Out` = t.`Out` - INTERVAL LEAST(t.Seconds, p_min_lunch_seconds) SECOND,
           t.`Manager Comment` = 'Lunch deducted'
     WHERE d.DaySeconds >= COALESCE(p_ignore_under_seconds, 0) AND COALESCE(d.Lunch, 0) < COALESCE(p_min_lunch_seconds, 0);
    UPDATE EmployeeTime t JOIN tmpTimeLunch l ON l.ItemID = t.ItemID
       SET t.`Manager Comment` = 'Long lunch' WHERE p_max_lunch_seconds > 0 AND l.Gap > p_max_lunch_seconds;
    DROP TEMPORARY TABLE tmpTimeLunch;
    DROP TEMPORARY TABLE tmpTimeLunchDay;
  END IF;
END$$

-- The time import: an entry for each employee of the batch on the day, with the given seconds, type
-- and project or the employee's shift and defaults, for the program to insert (with @dedup, none for
-- employees who already have time that day).
CREATE OR REPLACE PROCEDURE spEmployeeTimeBulkInsertPrepare2(IN p_day INT, IN p_batch_id INT, IN p_dedup BOOL, IN p_seconds INT, IN p_type_id INT,
  IN p_project_id INT, IN p_ppe INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day);
  SELECT e.EmployeeID, v_day + INTERVAL COALESCE(s.`Start Seconds`, 28800) SECOND AS `In`,
         fnInt(COALESCE(p_seconds, NULLIF(fnTimeShiftSeconds(e.EmployeeID, v_day), 0), s.`Seconds per Day`, 28800)) AS Seconds,
         '' AS `Employee Comment`, '' AS `Manager Comment`, fnPeopleCompensationPay(e.EmployeeID, 'Hourly Pay') AS `Pay Rate`, e.`Billing Rate`,
         fnInt(COALESCE(p_type_id, fnTimeDefaultTypeID(e.EmployeeID))) AS TypeID, fnInt(8) AS StatusID, fnInt(NULL) AS TaskID,
         fnInt(COALESCE(p_project_id, e.DefaultProjectID)) AS ProjectID, fnInt(0) AS `Odometer Start`, fnInt(0) AS `Odometer Stop`,
         e.`Fixed Pay`, e.`Fixed Billing`, 'Import' AS SourceIn, 'Import' AS SourceOut, fnPeopleDay(p_ppe) AS PPE, fnInt(NULL) AS `GMT+Hours`
    FROM TempX x JOIN Employee e ON e.EmployeeID = x.X LEFT JOIN Shift s ON s.ShiftID = e.ShiftID
   WHERE x.BatchID = p_batch_id AND fnTimeWritable(e.EmployeeID)
     AND NOT (COALESCE(p_dedup, 0) AND EXISTS (SELECT * FROM EmployeeTime t WHERE t.EmployeeID = e.EmployeeID AND t.`In` >= v_day AND t.`In` < v_day + INTERVAL 1 DAY))
   ORDER BY e.EmployeeID;
END$$

-- Payroll: the items (type, rate, fixed or hourly) of the range's approved and pending time, and
-- the export of each employee's time by item, project and day, which approves the pending time.
CREATE OR REPLACE PROCEDURE spEmployeeTimeListPayrollItems(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT DISTINCT t.EmployeeID, IF(t.`Fixed Pay` <> 0, t.`Fixed Pay`, t.`Pay Rate`) AS Rate, ty.Type, e.SyncID, fnBool(t.`Fixed Pay` <> 0) AS Fixed
    FROM EmployeeTime t JOIN TimeType ty ON ty.TypeID = t.TypeID JOIN Employee e ON e.EmployeeID = t.EmployeeID
   WHERE t.StatusID <> 2 AND (p_batch_id IS NULL OR t.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND t.`In` >= fnDayToDate(p_start_day) AND t.`In` < fnTimeDayEnd(p_stop_day)
   ORDER BY t.EmployeeID, ty.Type;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeExportAndApprove(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT fnTimeDayEnd(p_stop_day);
  UPDATE EmployeeTime SET StatusID = 1, `Last Approved` = NOW(), `Last Approved by` = fnCurrentLogin()
   WHERE StatusID = 8 AND `In` >= v_start AND `In` < v_stop AND (p_batch_id IS NULL OR EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND fnTimeWritable(EmployeeID);
  SELECT t.EmployeeID, IF(t.`Fixed Pay` <> 0, t.`Fixed Pay`, t.`Pay Rate`) AS Rate, ty.Type, e.SyncID, fnBool(t.`Fixed Pay` <> 0) AS Fixed,
         CAST(fnTimeProject(t.ProjectID, 'project') AS CHAR(100)) AS Project, fnInt(SUM(t.Seconds)) AS Seconds, CAST(DATE(t.`In`) AS DATETIME) AS Date
    FROM EmployeeTime t JOIN TimeType ty ON ty.TypeID = t.TypeID JOIN Employee e ON e.EmployeeID = t.EmployeeID
   WHERE t.StatusID IN (1, 5) AND t.`In` >= v_start AND t.`In` < v_stop AND (p_batch_id IS NULL OR t.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
   GROUP BY t.EmployeeID, Rate, ty.Type, e.SyncID, Fixed, t.ProjectID, DATE(t.`In`)
   ORDER BY t.EmployeeID, Date, ty.Type;
END$$

-- Exceptions: ExceptionID bits 1 open punch, 2 over the shift, 4 under the shift, 8 pending, 16 no lunch.
CREATE OR REPLACE PROCEDURE spEmployeeTimeExceptionItemList()
BEGIN
  SELECT Exception, ExceptionID FROM (SELECT 'Missing out punch' AS Exception, 1 AS ExceptionID UNION ALL SELECT 'Longer than the shift', 2
    UNION ALL SELECT 'Shorter than the shift', 4 UNION ALL SELECT 'Pending approval', 8 UNION ALL SELECT 'No lunch break', 16) x ORDER BY ExceptionID;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeExceptions2(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_exception_filter_mask INT)
BEGIN
  DECLARE v_mask INT DEFAULT COALESCE(NULLIF(p_exception_filter_mask, 0), 31);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeException AS
  SELECT t.EmployeeID, DATE(t.`In`) AS Day, MIN(t.`In`) AS FirstIn, MAX(t.`Out`) AS LastOut, SUM(t.Seconds) AS Seconds, COUNT(*) AS Entries,
         SUM(t.`Out` IS NULL) AS OpenEntries, SUM(t.StatusID = 8) AS PendingEntries, fnTimeShiftSeconds(t.EmployeeID, DATE(t.`In`)) AS ShiftSeconds
    FROM EmployeeTime t
   WHERE t.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnTimeReadable(t.EmployeeID) AND t.StatusID <> 2
     AND t.`In` >= fnDayToDate(p_start_day) AND t.`In` < fnTimeDayEnd(p_stop_day)
   GROUP BY t.EmployeeID, DATE(t.`In`);
  SELECT x.EmployeeID, p.`List As` AS Employee, CAST(x.Day AS DATETIME) AS Date, CAST(e.Exception AS CHAR(50)) AS Exception, fnInt(e.ExceptionID) AS ExceptionID,
         x.FirstIn AS `In`, x.LastOut AS `Out`, fnTimeHours(x.Seconds) AS Hours, fnTimeHours(x.ShiftSeconds) AS `Shift Hours`
    FROM tmpTimeException x JOIN Person p ON p.PersonID = x.EmployeeID
    JOIN (SELECT 'Missing out punch' AS Exception, 1 AS ExceptionID UNION ALL SELECT 'Longer than the shift', 2 UNION ALL SELECT 'Shorter than the shift', 4
          UNION ALL SELECT 'Pending approval', 8 UNION ALL SELECT 'No lunch break', 16) e
      ON (e.ExceptionID & v_mask) <> 0 AND CASE e.ExceptionID WHEN 1 THEN x.OpenEntries > 0 WHEN 2 THEN x.ShiftSeconds > 0 AND x.Seconds > x.ShiftSeconds
           WHEN 4 THEN x.ShiftSeconds > 0 AND x.Seconds < x.ShiftSeconds WHEN 8 THEN x.PendingEntries > 0
           ELSE x.Entries = 1 AND x.Seconds > 6 * 3600 END
   ORDER BY p.`List As`, x.Day, e.ExceptionID;
  DROP TEMPORARY TABLE tmpTimeException;
END$$

DELIMITER ;
