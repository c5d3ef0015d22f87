-- Leave records (MariaDB dialect, database IHR): earned leave and adjustments, leaves of absence
-- (used leave) with their days and linked people, accrual from the employees' plans, balances,
-- FMLA cases, and the leave reports. db/30 holds the setup tables these refer to.
-- Seconds are the unit everywhere; a day of leave is 8 hours (28800 s) where days are shown.

-- Earned leave and adjustments; Auto rows are the accruals spLeaveAccrue writes from the plans.
CREATE TABLE IF NOT EXISTS EmployeeLeave (
  LeaveID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  TypeID INT NOT NULL,
  Effective DATETIME NOT NULL,
  Seconds INT NOT NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  PPE DATETIME NULL,
  Auto BOOL NOT NULL DEFAULT 0,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_EmployeeLeave_EmployeeTypeEffective (EmployeeID, TypeID, Effective),
  CONSTRAINT FK_EmployeeLeave_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeLeave_LeaveType FOREIGN KEY (TypeID) REFERENCES LeaveType (TypeID)
);

CREATE TABLE IF NOT EXISTS FMLA (
  FMLAID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  EventID INT NOT NULL,
  Requested DATETIME NOT NULL,
  Status TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Authorized DATETIME NULL,
  AuthorizedByEmployeeID INT NULL,
  `Reason for Denial` VARCHAR(4000) NOT NULL DEFAULT '',
  `Employer First Requested Certification` DATETIME NULL,
  `Employer Last Requested Certification` DATETIME NULL,
  `Employer Waived Certification` BOOL NOT NULL DEFAULT 0,
  `First Certified` DATETIME NULL,
  `Last Certified` DATETIME NULL,
  `Recertification Period Days` INT NOT NULL DEFAULT 0,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  `First Day Off` DATETIME NULL,
  `Anticipated Last Day Off` DATETIME NULL,
  CONSTRAINT FK_FMLA_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_FMLA_QualifyingEvent FOREIGN KEY (EventID) REFERENCES QualifyingEvent (EventID)
);

-- A leave of absence (a request for used leave); Status is LOAStatusEnum (1 pending, 2 approved,
-- 4 denied, 8 posted).
CREATE TABLE IF NOT EXISTS EmployeeLeaveUsed (
  LeaveID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  ReasonID INT NULL,
  DenialReasonID INT NULL,
  ApprovalTypeID INT NULL,
  Status TINYINT UNSIGNED NOT NULL DEFAULT 1,
  CoveringEmployeeID INT NULL,
  Requested DATETIME NOT NULL,
  Note VARCHAR(4000) NOT NULL DEFAULT '',
  AuthorizingEmployeeID INT NULL,
  Authorized DATETIME NULL,
  `Expected Departure` DATETIME NULL,
  `Expected Return` DATETIME NULL,
  `Last MD Note` DATETIME NULL,
  `Pay Began` DATETIME NULL,
  `Pay Ended` DATETIME NULL,
  Reconciled DATETIME NULL,
  Recertify DATETIME NULL,
  `First Certified` DATETIME NULL,
  `Authorization Expires` DATETIME NULL,
  `Calendar Comment` VARCHAR(50) NOT NULL DEFAULT '',
  PendingDeleteLeaveID INT NULL,
  `Pending Delete Leave Text` VARCHAR(50) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 0,
  RTW DATETIME NULL,
  `RTW Mask` INT NOT NULL DEFAULT 0,
  FMLAID INT NULL,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CONSTRAINT FK_EmployeeLeaveUsed_Departing FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeLeaveUsed_Reason FOREIGN KEY (ReasonID) REFERENCES Reason (ReasonID),
  CONSTRAINT FK_EmployeeLeaveUsed_DenialReason FOREIGN KEY (DenialReasonID) REFERENCES DenialReason (DenialReasonID),
  CONSTRAINT FK_EmployeeLeaveUsed_LeaveApprovalType FOREIGN KEY (ApprovalTypeID) REFERENCES LeaveApprovalType (TypeID),
  CONSTRAINT FK_EmployeeLeaveUsed_Employee FOREIGN KEY (AuthorizingEmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeLeaveUsed_Covering FOREIGN KEY (CoveringEmployeeID) REFERENCES Employee (EmployeeID) ON DELETE SET NULL,
  CONSTRAINT FK_EmployeeLeaveUsed_FMLA FOREIGN KEY (FMLAID) REFERENCES FMLA (FMLAID) ON DELETE SET NULL
);

-- A day of a leave of absence: seconds of a basic type, and the advanced types it also counts as.
-- Its type key's name begins FK_EmployeeLeave_LeaveType, the name the program explains a refused
-- delete of a type in use by.
CREATE TABLE IF NOT EXISTS EmployeeLeaveUsedItem (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  LeaveID INT NOT NULL,
  EmployeeID INT NOT NULL,
  Day DATETIME NOT NULL,
  Seconds INT NOT NULL,
  TypeID INT NOT NULL,
  AdvancedTypeMask INT NOT NULL DEFAULT 0,
  PPE DATETIME NULL,
  UNIQUE KEY IX_EmployeeLeaveUsedItem_DuplicateDay (EmployeeID, TypeID, Day) COMMENT '2601',
  CONSTRAINT FK_EmployeeLeaveUsedItem_EmployeeLeaveUsed FOREIGN KEY (LeaveID) REFERENCES EmployeeLeaveUsed (LeaveID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeLeave_LeaveType_Used FOREIGN KEY (TypeID) REFERENCES LeaveType (TypeID),
  CONSTRAINT CK_EmployeeLeaveUsedItem_NegativeSeconds CHECK (Seconds >= 0),
  CONSTRAINT CK_EmployeeLeaveUsedItem_SecondsExceedOneDay CHECK (Seconds > 0 AND Seconds <= 86400)
);

-- People linked to a leave of absence (a link type for each, e.g. a covering employee).
CREATE TABLE IF NOT EXISTS EmployeeLeaveUsedLink (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  LeaveID INT NOT NULL,
  EmployeeID INT NOT NULL,
  TypeID INT NOT NULL,
  UNIQUE KEY IX_EmployeeLeaveUsedLink_LeaveID_EmployeeID_TypeID (LeaveID, EmployeeID, TypeID) COMMENT '2601',
  CONSTRAINT FK_EmployeeLeaveUsedLink_EmployeeLeaveUsed FOREIGN KEY (LeaveID) REFERENCES EmployeeLeaveUsed (LeaveID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeLeaveUsedLink_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE
);

-- What the leave filter (kind L, db/12's FilterField and spLeaveListPrepareBatch) tests for each
-- LeaveFieldEnum field: the person, the leave of absence or the earned entry, and the value.
INSERT IGNORE INTO FilterField (Kind, FieldID, Source) VALUES
  ('L', 1, 'SELECT i.EmployeeID AS PersonID, i.LeaveID AS UsedID, NULL AS EarnedID, i.Day AS Value FROM EmployeeLeaveUsedItem i UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, l.Effective AS Value FROM EmployeeLeave l'),
  ('L', 2, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.ApprovalTypeID AS Value FROM EmployeeLeaveUsed u'),
  ('L', 4, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.Authorized AS Value FROM EmployeeLeaveUsed u'),
  ('L', 8, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.DenialReasonID AS Value FROM EmployeeLeaveUsed u'),
  ('L', 16, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.Requested AS Value FROM EmployeeLeaveUsed u'),
  ('L', 32, 'SELECT i.EmployeeID AS PersonID, i.LeaveID AS UsedID, NULL AS EarnedID, i.TypeID AS Value FROM EmployeeLeaveUsedItem i UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, l.TypeID AS Value FROM EmployeeLeave l'),
  ('L', 128, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.EmployeeID AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, l.EmployeeID AS Value FROM EmployeeLeave l'),
  ('L', 512, 'SELECT i.EmployeeID AS PersonID, i.LeaveID AS UsedID, NULL AS EarnedID, SUM(i.Seconds) AS Value FROM EmployeeLeaveUsedItem i GROUP BY i.EmployeeID, i.LeaveID'),
  ('L', 1024, 'SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, l.Seconds AS Value FROM EmployeeLeave l'),
  ('L', 2048, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.Note AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, l.Note AS Value FROM EmployeeLeave l'),
  ('L', 4096, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.ReasonID AS Value FROM EmployeeLeaveUsed u'),
  ('L', 8192, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, (SELECT ManagerID FROM Employee e WHERE e.EmployeeID = u.EmployeeID) AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, (SELECT ManagerID FROM Employee e WHERE e.EmployeeID = l.EmployeeID) AS Value FROM EmployeeLeave l'),
  ('L', 16384, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, (SELECT LocationID FROM Employee e WHERE e.EmployeeID = u.EmployeeID) AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, (SELECT LocationID FROM Employee e WHERE e.EmployeeID = l.EmployeeID) AS Value FROM EmployeeLeave l'),
  ('L', 32768, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, (SELECT `Employee Number` FROM Employee e WHERE e.EmployeeID = u.EmployeeID) AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, (SELECT `Employee Number` FROM Employee e WHERE e.EmployeeID = l.EmployeeID) AS Value FROM EmployeeLeave l'),
  ('L', 65536, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, (u.Flags & 65536) <> 0 AS Value FROM EmployeeLeaveUsed u'),
  ('L', 131072, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, (SELECT DepartmentID FROM Employee e WHERE e.EmployeeID = u.EmployeeID) AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, (SELECT DepartmentID FROM Employee e WHERE e.EmployeeID = l.EmployeeID) AS Value FROM EmployeeLeave l'),
  ('L', 262144, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, (SELECT SSN FROM PersonX x WHERE x.PersonID = u.EmployeeID) AS Value FROM EmployeeLeaveUsed u UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, (SELECT SSN FROM PersonX x WHERE x.PersonID = l.EmployeeID) AS Value FROM EmployeeLeave l'),
  ('L', 524288, 'SELECT i.EmployeeID AS PersonID, i.LeaveID AS UsedID, NULL AS EarnedID, i.PPE AS Value FROM EmployeeLeaveUsedItem i UNION ALL SELECT l.EmployeeID AS PersonID, NULL AS UsedID, l.LeaveID AS EarnedID, l.PPE AS Value FROM EmployeeLeave l'),
  ('L', 1048576, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.Status AS Value FROM EmployeeLeaveUsed u'),
  ('L', 2097152, 'SELECT i.EmployeeID AS PersonID, i.LeaveID AS UsedID, NULL AS EarnedID, MIN(i.Day) AS Value FROM EmployeeLeaveUsedItem i GROUP BY i.EmployeeID, i.LeaveID'),
  ('L', 4194304, 'SELECT i.EmployeeID AS PersonID, i.LeaveID AS UsedID, NULL AS EarnedID, MAX(i.Day) AS Value FROM EmployeeLeaveUsedItem i GROUP BY i.EmployeeID, i.LeaveID'),
  ('L', 8388608, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.`First Certified` AS Value FROM EmployeeLeaveUsed u'),
  ('L', 16777216, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.`Last MD Note` AS Value FROM EmployeeLeaveUsed u'),
  ('L', 33554432, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.Recertify AS Value FROM EmployeeLeaveUsed u'),
  ('L', 67108864, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.`Expected Departure` AS Value FROM EmployeeLeaveUsed u'),
  ('L', 134217728, 'SELECT u.EmployeeID AS PersonID, u.LeaveID AS UsedID, NULL AS EarnedID, u.`Authorization Expires` AS Value FROM EmployeeLeaveUsed u');

DELIMITER $$

-- An employee's accruals go with the employee (entries made by hand keep the employee, as
-- FK_EmployeeLeave_Employee says); the person's row is what a delete removes.
CREATE OR REPLACE TRIGGER trgPersonDeleteLeaveAccruals BEFORE DELETE ON Person FOR EACH ROW
BEGIN
  DELETE FROM EmployeeLeave WHERE EmployeeID = OLD.PersonID AND Auto;
END$$

-- ---------------------------------------------------------------- balances

-- The current user may read the leave of the person (Employee Leave Summary).
CREATE OR REPLACE FUNCTION fnLeaveReadable(p_person_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_person_id, 10003) & 1) <> 0;
END$$

CREATE OR REPLACE FUNCTION fnLeaveBatchReadable(p_batch_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnLeaveReadable(X));
END$$

CREATE OR REPLACE FUNCTION fnLeaveEarned(p_employee_id INT, p_type_mask INT, p_from DATETIME, p_to DATETIME) RETURNS INT READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT SUM(Seconds) FROM EmployeeLeave WHERE EmployeeID = p_employee_id AND (TypeID & p_type_mask) <> 0
    AND Effective BETWEEN COALESCE(p_from, '1753-01-01') AND COALESCE(p_to, '9999-12-31')), 0);
END$$

-- Seconds of leave of absence days of the types (basic or advanced) whose status is in the mask.
CREATE OR REPLACE FUNCTION fnLeaveUsed(p_employee_id INT, p_type_mask INT, p_from DATETIME, p_to DATETIME, p_status_mask INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
    WHERE i.EmployeeID = p_employee_id AND ((i.TypeID & p_type_mask) <> 0 OR (i.AdvancedTypeMask & p_type_mask) <> 0)
      AND (u.Status & p_status_mask) <> 0 AND i.Day BETWEEN COALESCE(p_from, '1753-01-01') AND COALESCE(p_to, '9999-12-31')), 0);
END$$

-- What is left on a day: earned through the day less approved and posted leave through the day.
CREATE OR REPLACE FUNCTION fnLeaveBalance(p_employee_id INT, p_type_id INT, p_day DATETIME) RETURNS INT READS SQL DATA
BEGIN
  RETURN fnLeaveEarned(p_employee_id, p_type_id, NULL, p_day) - fnLeaveUsed(p_employee_id, p_type_id, NULL, p_day, 10);
END$$

CREATE OR REPLACE FUNCTION fnLeaveUnits(p_seconds BIGINT, p_days BOOL) RETURNS DECIMAL(19,4) DETERMINISTIC
BEGIN
  RETURN COALESCE(p_seconds, 0) / IF(COALESCE(p_days, 0), 28800, 3600);
END$$

-- The end of the k-th accrual period after @base (PeriodEnum: months for the long periods, days for the short).
CREATE OR REPLACE FUNCTION fnLeavePeriodEnd(p_base DATETIME, p_period INT, p_k INT) RETURNS DATETIME DETERMINISTIC
BEGIN
  RETURN CASE p_period
    WHEN 1 THEN p_base + INTERVAL (24 * p_k) MONTH WHEN 2 THEN p_base + INTERVAL (12 * p_k) MONTH WHEN 4 THEN p_base + INTERVAL (6 * p_k) MONTH
    WHEN 1024 THEN p_base + INTERVAL (3 * p_k) MONTH WHEN 8 THEN p_base + INTERVAL (2 * p_k) MONTH
    WHEN 16 THEN p_base + INTERVAL p_k MONTH
    WHEN 32 THEN p_base + INTERVAL (p_k DIV 2) MONTH + INTERVAL (15 * (p_k % 2)) DAY
    WHEN 64 THEN p_base + INTERVAL (14 * p_k) DAY WHEN 128 THEN p_base + INTERVAL (7 * p_k) DAY
    WHEN 256 THEN p_base + INTERVAL p_k DAY ELSE NULL END;
END$$

-- Days of the longest such period, so that a count of periods never overshoots.
CREATE OR REPLACE FUNCTION fnLeavePeriodMaxDays(p_period INT) RETURNS INT DETERMINISTIC
BEGIN
  RETURN CASE p_period WHEN 1 THEN 731 WHEN 2 THEN 366 WHEN 4 THEN 184 WHEN 1024 THEN 92 WHEN 8 THEN 62 WHEN 16 THEN 31 WHEN 32 THEN 16
    WHEN 64 THEN 14 WHEN 128 THEN 7 ELSE 1 END;
END$$

-- The day a rate's periods are counted from (db/30's LeaveRatePeriod): the seniority date, or for the calendar
-- month (63 * 2048 + 16) the first of its month, for the operational (20) and administrative (21) years the
-- last start of that year on or before it.
CREATE OR REPLACE FUNCTION fnLeaveRateBase(p_period_id INT, p_seniority DATETIME) RETURNS DATETIME READS SQL DATA
BEGIN
  DECLARE v_month, v_day INT;
  DECLARE v_base DATETIME;
  IF p_period_id DIV 2048 = 63 THEN RETURN p_seniority - INTERVAL (DAY(p_seniority) - 1) DAY; END IF;
  IF p_period_id DIV 2048 NOT IN (20, 21) THEN RETURN p_seniority; END IF;
  SELECT IF(p_period_id DIV 2048 = 20, `Operational Year Start Month`, `Administrative Year Start Month`),
         IF(p_period_id DIV 2048 = 20, `Operational Year Start Day`, `Administrative Year Start Day`) INTO v_month, v_day FROM Constant LIMIT 1;
  SET v_base = MAKEDATE(YEAR(p_seniority), 1) + INTERVAL (v_month - 1) MONTH + INTERVAL (v_day - 1) DAY;
  RETURN IF(v_base > p_seniority, v_base - INTERVAL 1 YEAR, v_base);
END$$

-- The first day of a rate's limit period (LimitPeriodID is LeavePeriodEnum) that holds the day: for Annually
-- (1) the last Limit Month/Limit Day on or before it, the seniority anniversary (2) or its eve (3), for
-- Monthly (4) the last Limit Day of a month (the month's last day in a shorter month); Constantly (0): all time.
CREATE OR REPLACE FUNCTION fnLeaveRateLimitStart(p_period INT, p_month INT, p_day INT, p_seniority DATETIME, p_on DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE v_start DATETIME;
  CASE p_period
    WHEN 1 THEN SET v_start = MAKEDATE(YEAR(p_on), 1) + INTERVAL (p_month - 1) MONTH + INTERVAL (p_day - 1) DAY;
      RETURN IF(v_start > p_on, v_start - INTERVAL 1 YEAR, v_start);
    WHEN 2 THEN RETURN p_seniority + INTERVAL TIMESTAMPDIFF(YEAR, p_seniority, p_on) YEAR;
    WHEN 3 THEN RETURN p_seniority + INTERVAL TIMESTAMPDIFF(YEAR, p_seniority, p_on + INTERVAL 1 DAY) YEAR - INTERVAL 1 DAY;
    WHEN 4 THEN SET v_start = p_on - INTERVAL (DAY(p_on) - 1) DAY;
      IF DAY(p_on) < LEAST(p_day, DAY(LAST_DAY(p_on))) THEN SET v_start = v_start - INTERVAL 1 MONTH; END IF;
      RETURN v_start + INTERVAL (LEAST(p_day, DAY(LAST_DAY(v_start))) - 1) DAY;
    ELSE RETURN '1753-01-01';
  END CASE;
END$$

-- Writes the employee's accruals (of one type, or all) from @start on: for each plan the employee is
-- on and each rate of it, the rate's seconds at the end of each period counted from the seniority
-- date that ends after the plan's first day (one ending on it was worked before the plan) and by the
-- day after its stop or the next plan's first day (the plan runs until the day before), while the
-- seniority in months on the period's last day (the day before the credit) is from the rate's Start
-- Month through its Stop Month (its last month) and past its ineligible months, times the plan's FTE and
-- the enrolment's FTE / Multiplier (unless the rate does not apply FTE) and the employee's multiplier,
-- capped by a plan's constant limit on the balance; then the plans' other limits and the types' carryover
-- (spLeaveAccrueLimits). A type that leave moves out of or into is rewritten with every type.
-- A rate's "accrue at most" caps its automatic credits within each of its limit periods.
CREATE OR REPLACE PROCEDURE spLeaveAccrue(IN p_employee_id INT, IN p_type_id INT, IN p_start DATETIME)
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_plan_start, v_plan_stop, v_next, v_seniority, v_base, v_d, v_from, v_to DATETIME;
  DECLARE v_fte, v_multiplier DECIMAL(19,4);
  DECLARE v_type, v_seconds, v_period, v_flags, v_start_month, v_stop_month, v_ineligible, v_max, v_k, v_months, v_grant INT;
  DECLARE v_limit_period, v_limit_month, v_limit_day, v_limit_max INT;
  DECLARE v_cur CURSOR FOR
    SELECT ep.Start, ep.Stop, (SELECT MIN(n.Start) FROM EmployeeLeavePlan n WHERE n.EmployeeID = ep.EmployeeID AND n.Start > ep.Start),
           r.LimitPeriodID, r.`Limit Month`, r.`Limit Day`, r.`Limit Max Seconds`,
           ep.FTE * (SELECT p.FTE FROM LeavePlan p WHERE p.PlanID = ep.PlanID),
           r.TypeID, r.Seconds, r.PeriodID, r.Flags, r.`Start Month`, r.`Stop Month`, r.`Ineligible Months`, l.`Max Seconds`
      FROM EmployeeLeavePlan ep JOIN LeaveRate r ON r.PlanID = ep.PlanID
      LEFT JOIN LeaveLimit l ON l.PlanID = ep.PlanID AND l.TypeID = r.TypeID AND l.PeriodID = 0
     WHERE ep.EmployeeID = p_employee_id AND (p_type_id IS NULL OR r.TypeID = p_type_id) AND r.PeriodID & 2047 <> 512
     ORDER BY ep.Start, r.TypeID, r.`Start Month`;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  SET p_start = COALESCE(p_start, '1753-01-01');
  SET p_type_id = IF(fnLeaveTypeMoves(p_type_id), NULL, p_type_id);
  DELETE FROM EmployeeLeave WHERE EmployeeID = p_employee_id AND Auto AND (p_type_id IS NULL OR TypeID = p_type_id) AND Effective >= p_start;
  SELECT COALESCE(`Seniority Begins`, DOH), COALESCE(`Leave Accrual Multiplier`, 1) INTO v_seniority, v_multiplier
    FROM Employee WHERE EmployeeID = p_employee_id;
  OPEN v_cur;
  rates: LOOP
    FETCH v_cur INTO v_plan_start, v_plan_stop, v_next, v_limit_period, v_limit_month, v_limit_day, v_limit_max, v_fte, v_type, v_seconds, v_period, v_flags, v_start_month, v_stop_month, v_ineligible, v_max;
    IF v_done THEN LEAVE rates; END IF;
    SET v_base = fnLeaveRateBase(v_period, COALESCE(v_seniority, v_plan_start)), v_period = v_period & 2047;
    SET v_from = GREATEST(v_plan_start, p_start), v_to = LEAST(COALESCE(v_plan_stop + INTERVAL 1 DAY, CURDATE()), COALESCE(v_next, CURDATE()), CURDATE());
    SET v_k = GREATEST(1, DATEDIFF(v_from, v_base) DIV fnLeavePeriodMaxDays(v_period) - 1);
    periods: LOOP
      SET v_d = fnLeavePeriodEnd(v_base, v_period, v_k);
      IF v_d IS NULL OR v_d > v_to THEN LEAVE periods; END IF;
      IF v_d >= v_from AND v_d > v_plan_start THEN
        SET v_months = TIMESTAMPDIFF(MONTH, COALESCE(v_seniority, v_plan_start), v_d - INTERVAL 1 DAY);
        IF v_months >= v_start_month AND v_months <= v_stop_month AND v_months >= v_ineligible THEN
          SET v_grant = ROUND(v_seconds * IF(v_flags & 8, 1, v_fte) * v_multiplier);
          SET v_grant = LEAST(v_grant, GREATEST(0, v_limit_max - COALESCE((SELECT SUM(Seconds) FROM EmployeeLeave WHERE EmployeeID = p_employee_id
            AND TypeID = v_type AND Auto AND Seconds > 0 AND Effective BETWEEN fnLeaveRateLimitStart(v_limit_period, v_limit_month, v_limit_day,
            COALESCE(v_seniority, v_plan_start), v_d) AND v_d), 0)));
          IF v_max IS NOT NULL THEN
            SET v_grant = GREATEST(0, LEAST(v_grant, v_max - fnLeaveBalance(p_employee_id, v_type, v_d)));
          END IF;
          IF v_grant <> 0 THEN
            INSERT INTO EmployeeLeave (EmployeeID, TypeID, Effective, Seconds, Auto) VALUES (p_employee_id, v_type, v_d, v_grant, 1);
          END IF;
        END IF;
      END IF;
      SET v_k = v_k + 1;
    END LOOP;
  END LOOP;
  CLOSE v_cur;
  CALL spLeaveAccrueLimits(p_employee_id, p_type_id, p_start);
END$$

-- Whether leave moves out of or into the type: Company's carryover account, or a type's own carryover into another.
CREATE OR REPLACE FUNCTION fnLeaveTypeMoves(p_type_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN EXISTS (SELECT * FROM Constant WHERE p_type_id IN (CarryoverSourceLeaveTypeID, CarryoverTargetLeaveTypeID))
    OR EXISTS (SELECT * FROM LeaveType WHERE p_type_id IN (TypeID, CarryoverTargetLeaveTypeID) AND CarryoverTargetLeaveTypeID IS NOT NULL);
END$$

-- The day in the month from @first that a plan's limit names (LeavePeriodEnum: 1 annually on its month and day,
-- 2 the seniority anniversary, 3 its eve, 4 monthly on its day; a day past the month's end is its last), or NULL.
CREATE OR REPLACE FUNCTION fnLeaveLimitDay(p_period INT, p_month INT, p_day INT, p_seniority DATETIME, p_first DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  IF p_period = 4 OR (p_period = 1 AND MONTH(p_first) = p_month) THEN
    RETURN p_first + INTERVAL (LEAST(p_day, DAY(LAST_DAY(p_first))) - 1) DAY;
  END IF;
  IF p_period IN (2, 3) AND MONTH(p_first) = MONTH(p_seniority) AND YEAR(p_first) > YEAR(p_seniority) THEN
    RETURN p_seniority + INTERVAL (YEAR(p_first) - YEAR(p_seniority)) YEAR - INTERVAL (p_period - 2) DAY;
  END IF;
  RETURN NULL;
END$$

-- Writes the employee's balances cut back (of one type, or all) from @start through today, day by day in order
-- (on a day, the moves into another type last, so that leave moved in is not cut the day it comes):
-- on each day a limit (other than constantly) of the plan the employee is on names, the balance above the limit
-- is forfeited (a negative automatic entry) and, where the type is the source of Company's carryover account,
-- credited to its target that day; on each December 31 plus a type's offset days, of the balance its multiplier
-- times it, at most its limit, carries over (moved into its carryover type where one is set, the entry out
-- noted so that Forfeited Leave leaves it out) and the rest is forfeited.
CREATE OR REPLACE PROCEDURE spLeaveAccrueLimits(IN p_employee_id INT, IN p_type_id INT, IN p_start DATETIME)
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_seniority, v_first, v_day DATETIME;
  DECLARE v_type, v_max, v_target, v_balance, v_kept, v_moved INT;
  DECLARE v_multiplier DECIMAL(9,8);
  DECLARE v_cur CURSOR FOR SELECT Day, TypeID, `Max Seconds`, Multiplier, TargetID FROM tmpLeaveLimitDay
    ORDER BY Day, TargetID IS NOT NULL, Multiplier IS NOT NULL, TypeID;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  SELECT COALESCE(`Seniority Begins`, DOH) INTO v_seniority FROM Employee WHERE EmployeeID = p_employee_id;
  SELECT GREATEST(MIN(Start), p_start) INTO v_first FROM EmployeeLeavePlan WHERE EmployeeID = p_employee_id;
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveLimitDay (Day DATETIME, TypeID INT, `Max Seconds` INT, Multiplier DECIMAL(9,8), TargetID INT);
  INSERT INTO tmpLeaveLimitDay SELECT Day, TypeID, `Max Seconds`, Multiplier, TargetID FROM (
    WITH RECURSIVE m AS (SELECT v_first - INTERVAL (DAY(v_first) - 1) DAY - INTERVAL 13 MONTH AS First UNION ALL
                         SELECT First + INTERVAL 1 MONTH FROM m WHERE First < CURDATE())
    SELECT fnLeaveLimitDay(l.PeriodID, l.Month, l.Day, COALESCE(v_seniority, ep.Start), m.First) AS Day, l.TypeID, l.`Max Seconds`,
           NULL AS Multiplier, (SELECT c.CarryoverTargetLeaveTypeID FROM Constant c WHERE c.CarryoverSourceLeaveTypeID = l.TypeID LIMIT 1) AS TargetID,
           GREATEST(ep.Start, p_start) AS `From`, LEAST(COALESCE(ep.Stop, CURDATE()), CURDATE(),
             COALESCE((SELECT MIN(n.Start) FROM EmployeeLeavePlan n WHERE n.EmployeeID = ep.EmployeeID AND n.Start > ep.Start) - INTERVAL 1 DAY, CURDATE())) AS `To`
      FROM m JOIN EmployeeLeavePlan ep ON ep.EmployeeID = p_employee_id
      JOIN LeaveLimit l ON l.PlanID = ep.PlanID AND l.PeriodID <> 0 AND l.`Max Seconds` IS NOT NULL AND (p_type_id IS NULL OR l.TypeID = p_type_id)
    UNION ALL
    SELECT LAST_DAY(m.First) + INTERVAL t.`Carryover Offset Days` DAY, t.TypeID, t.`Carryover Limit Seconds`, t.`Carryover Multiplier`,
           t.CarryoverTargetLeaveTypeID, v_first, CURDATE()
      FROM m JOIN LeaveType t ON MONTH(m.First) = 12 AND (p_type_id IS NULL OR t.TypeID = p_type_id)) x
   WHERE Day BETWEEN `From` AND `To`;
  OPEN v_cur;
  days: LOOP
    FETCH v_cur INTO v_day, v_type, v_max, v_multiplier, v_target;
    IF v_done THEN LEAVE days; END IF;
    SET v_balance = fnLeaveBalance(p_employee_id, v_type, v_day);
    SET v_kept = LEAST(IF(v_multiplier IS NULL, v_balance, ROUND(v_balance * v_multiplier)), v_max);
    SET v_moved = IF(v_target IS NULL, 0, IF(v_multiplier IS NULL, v_balance - v_kept, v_kept));
    IF v_balance > 0 AND v_kept <> v_balance THEN
      INSERT INTO EmployeeLeave (EmployeeID, TypeID, Effective, Seconds, Auto) VALUES (p_employee_id, v_type, v_day, v_kept - v_balance, 1);
    END IF;
    IF v_balance > 0 AND v_moved > 0 THEN
      IF v_multiplier IS NOT NULL THEN
        INSERT INTO EmployeeLeave (EmployeeID, TypeID, Effective, Seconds, Note, Auto)
          VALUES (p_employee_id, v_type, v_day, -v_moved, CONCAT('Carried over into ', (SELECT Type FROM LeaveType WHERE TypeID = v_target)), 1);
      END IF;
      INSERT INTO EmployeeLeave (EmployeeID, TypeID, Effective, Seconds, Auto) VALUES (p_employee_id, v_target, v_day, v_moved, 1);
    END IF;
  END LOOP;
  CLOSE v_cur;
  DROP TEMPORARY TABLE tmpLeaveLimitDay;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveCalcForEmployeeType(IN p_employee_id INT, IN p_type_id INT, IN p_start INT)
BEGIN
  CALL spLeaveAccrue(p_employee_id, p_type_id, fnDayToDate(p_start));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveCalcForEmployee(IN p_employee_id INT, IN p_start INT)
BEGIN
  CALL spLeaveAccrue(p_employee_id, NULL, fnDayToDate(p_start));
END$$

-- Names the leave that makes the employee's totals too large for an int.
CREATE OR REPLACE PROCEDURE spAdminDiagnoseError2(IN p_employee_id INT, OUT p_message VARCHAR(4000))
BEGIN
  SELECT COALESCE(GROUP_CONCAT(CONCAT(t.Type, ': ', s.total, ' seconds') SEPARATOR '; '), 'No leave total of this employee is out of range.')
    INTO p_message
    FROM (SELECT TypeID, SUM(Seconds) total FROM EmployeeLeave WHERE EmployeeID = p_employee_id GROUP BY TypeID
          HAVING ABS(SUM(Seconds)) > 2147483647) s JOIN LeaveType t ON t.TypeID = s.TypeID;
END$$

CREATE OR REPLACE PROCEDURE spLeaveIsAutomaticallyAccrued(OUT p_yes BOOL)
BEGIN
  SET p_yes = EXISTS (SELECT * FROM LeaveRate);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveGetAvailable(IN p_employee_id INT, IN p_type_id INT, IN p_day INT, OUT p_seconds INT)
BEGIN
  SET p_seconds = fnLeaveBalance(p_employee_id, p_type_id, fnDayToDate(p_day));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveGetScheduled(IN p_employee_id INT, IN p_type_id INT, IN p_day INT, OUT p_seconds INT)
BEGIN
  SET p_seconds = fnLeaveUsed(p_employee_id, p_type_id, fnDayToDate(p_day), NULL, 2);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveGetUsed(IN p_day INT, IN p_employee_id INT, IN p_type_id INT, OUT p_seconds INT)
BEGIN
  SET p_seconds = fnLeaveUsed(p_employee_id, p_type_id, fnDayToDate(p_day), NULL, 10);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveGetUsedBetween(IN p_day_min INT, IN p_day_max INT, IN p_day INT, IN p_employee_id INT, IN p_type_id INT,
  OUT p_seconds INT)
BEGIN
  SET p_seconds = fnLeaveUsed(p_employee_id, p_type_id, fnDayToDate(COALESCE(p_day_min, p_day)), fnDayToDate(p_day_max), 10);
END$$

-- The last day of earned leave of the type from @start_day on (the start day when there is none).
CREATE OR REPLACE PROCEDURE spLeaveGetLastEarnedDay(IN p_employee_id INT, IN p_type_id INT, IN p_start_day INT, OUT p_stop DATETIME)
BEGIN
  SET p_stop = COALESCE((SELECT MAX(Effective) FROM EmployeeLeave WHERE EmployeeID = p_employee_id AND TypeID = p_type_id
    AND Effective >= fnDayToDate(p_start_day)), fnDayToDate(p_start_day));
END$$

-- The next day leave above the plan's annual limit is lost (the end of time when there is no such limit).
CREATE OR REPLACE PROCEDURE spLeaveGetUseOrLoseDay(IN p_employee_id INT, IN p_type_id INT, IN p_day_in INT, OUT p_date DATETIME)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day_in);
  DECLARE v_month, v_dom INT;
  SELECT l.Month, l.Day INTO v_month, v_dom FROM EmployeeLeavePlan ep JOIN LeaveLimit l ON l.PlanID = ep.PlanID
   WHERE ep.EmployeeID = p_employee_id AND l.TypeID = p_type_id AND l.PeriodID = 1 AND ep.Start <= v_day AND (ep.Stop IS NULL OR ep.Stop >= v_day)
   ORDER BY ep.Start DESC LIMIT 1;
  IF v_month IS NULL THEN
    SET p_date = '9999-12-31';
  ELSE
    SET p_date = MAKEDATE(YEAR(v_day), 1) + INTERVAL (v_month - 1) MONTH + INTERVAL (v_dom - 1) DAY;
    IF p_date < v_day THEN SET p_date = p_date + INTERVAL 1 YEAR; END IF;
  END IF;
END$$

-- ---------------------------------------------------------------- earned leave

CREATE OR REPLACE PROCEDURE spEmployeeLeaveEarnedInsert(IN p_test_duplicate BOOL, IN p_effective INT, IN p_note VARCHAR(4000), IN p_type_id INT,
  IN p_seconds INT, IN p_employee_id INT, IN p_ppe INT, IN p_recalc_unused BOOL, OUT p_leave_id INT)
BEGIN
  IF COALESCE(p_test_duplicate, 0) THEN
    SET p_leave_id = (SELECT LeaveID FROM EmployeeLeave WHERE EmployeeID = p_employee_id AND TypeID = p_type_id AND NOT Auto
      AND Effective = fnDayToDate(p_effective) AND Seconds = p_seconds LIMIT 1);
  END IF;
  IF p_leave_id IS NULL THEN
    INSERT INTO EmployeeLeave (EmployeeID, TypeID, Effective, Seconds, Note, PPE)
      VALUES (p_employee_id, p_type_id, fnDayToDate(p_effective), p_seconds, COALESCE(p_note, ''), fnDayToDate(p_ppe));
    SET p_leave_id = LAST_INSERT_ID();
    IF COALESCE(p_recalc_unused, 0) THEN CALL spLeaveAccrue(p_employee_id, p_type_id, fnDayToDate(p_effective)); END IF;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveEarnedUpdate(IN p_leave_id INT, IN p_effective INT, IN p_note VARCHAR(4000), IN p_type_id INT,
  IN p_seconds INT, IN p_employee_id INT, IN p_ppe INT, IN p_recalc_unused BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT (SELECT LEAST(Effective, fnDayToDate(p_effective)) FROM EmployeeLeave WHERE LeaveID = p_leave_id);
  UPDATE EmployeeLeave SET Effective = fnDayToDate(p_effective), Note = COALESCE(p_note, ''), TypeID = p_type_id, Seconds = p_seconds,
    EmployeeID = p_employee_id, PPE = fnDayToDate(p_ppe), Auto = 0 WHERE LeaveID = p_leave_id;
  IF COALESCE(p_recalc_unused, 0) THEN CALL spLeaveAccrue(p_employee_id, NULL, v_start); END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveEarnedDelete(IN p_leave_id INT, IN p_recalc_unused BOOL)
BEGIN
  DECLARE v_employee_id INT;
  DECLARE v_type_id INT;
  DECLARE v_start DATETIME;
  SELECT EmployeeID, TypeID, Effective INTO v_employee_id, v_type_id, v_start FROM EmployeeLeave WHERE LeaveID = p_leave_id;
  DELETE FROM EmployeeLeave WHERE LeaveID = p_leave_id;
  IF COALESCE(p_recalc_unused, 0) AND v_employee_id IS NOT NULL THEN CALL spLeaveAccrue(v_employee_id, v_type_id, v_start); END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveEarnedSelect(IN p_leave_id INT)
BEGIN
  SELECT l.Effective, l.Note, l.TypeID, l.Seconds, l.EmployeeID, l.PPE, l.LeaveID, p.`List As` AS Employee,
         fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Employee Full Name`
    FROM EmployeeLeave l JOIN Person p ON p.PersonID = l.EmployeeID WHERE l.LeaveID = p_leave_id;
END$$

-- An employee's initial balance of a type is the earliest of the entries entered by hand.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveListInitialBalances(IN p_batch_id INT)
BEGIN
  SELECT p.`List As` AS Employee, x.X AS EmployeeID, t.TypeID, l.LeaveID, COALESCE(l.Effective, CURDATE()) AS Effective,
         COALESCE(l.Note, '') AS Note, fnInt(COALESCE(l.Seconds, 0)) AS Seconds, l.PPE
    FROM TempX x JOIN Person p ON p.PersonID = x.X JOIN Employee e ON e.EmployeeID = x.X
    CROSS JOIN LeaveType t
    LEFT JOIN EmployeeLeave l ON l.LeaveID = (SELECT m.LeaveID FROM EmployeeLeave m WHERE m.EmployeeID = x.X AND m.TypeID = t.TypeID AND NOT m.Auto
      ORDER BY m.Effective, m.LeaveID LIMIT 1)
   WHERE x.BatchID = p_batch_id
   ORDER BY p.`List As`, x.X, t.`Order`, t.TypeID;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveClearInitialBalances()
BEGIN
  DELETE l FROM EmployeeLeave l JOIN (SELECT EmployeeID, TypeID, MIN(Effective) first FROM EmployeeLeave WHERE NOT Auto GROUP BY EmployeeID, TypeID) f
    ON f.EmployeeID = l.EmployeeID AND f.TypeID = l.TypeID AND f.first = l.Effective WHERE NOT l.Auto;
END$$

-- Leaves out of a batch credit the employees who already have that credit.
CREATE OR REPLACE PROCEDURE spLeaveDedupBatchCredits(IN p_batch_id INT, IN p_type_id INT, IN p_day INT, IN p_seconds INT)
BEGIN
  DELETE FROM TempX WHERE BatchID = p_batch_id AND X IN (SELECT EmployeeID FROM EmployeeLeave WHERE TypeID = p_type_id
    AND Effective = fnDayToDate(p_day) AND Seconds = p_seconds);
END$$

-- Credits for hours worked, from the time cards of the period (db/50's EmployeeTime: `In`, Seconds;
-- none while that table is missing or differs), for the
-- hourly rates of the employees' plans, times the plan's FTE and the enrolment's FTE / Multiplier
-- (unless the rate does not apply FTE).
-- A rate's "accrue at most" caps it by what the type was credited other than automatically in its limit period through the day.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveCalcHourlyAccrual(IN p_start_day INT, IN p_stop_day INT, IN p_max_seconds INT, IN p_flags INT,
  IN p_paid_leave BOOL, IN p_max_credit INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop_day);
  DECLARE v_day DATETIME DEFAULT IF(v_stop >= '9999-12-31', CURDATE(), v_stop);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveWorked (EmployeeID INT PRIMARY KEY, Seconds BIGINT NOT NULL);
  IF EXISTS (SELECT * FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'EmployeeTime') THEN BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN END;
    SET @leave_hourly_start = v_start, @leave_hourly_stop = IF(v_stop >= '9999-12-31', v_stop, v_stop + INTERVAL 1 DAY),
      @leave_hourly_holidays = (COALESCE(p_flags, 0) & 2) <> 0;
    PREPARE stmt FROM 'INSERT INTO tmpLeaveWorked SELECT w.EmployeeID, SUM(w.Seconds) FROM EmployeeTime w JOIN TimeType t ON t.TypeID = w.TypeID
      WHERE w.`In` >= @leave_hourly_start AND w.`In` < @leave_hourly_stop AND (@leave_hourly_holidays OR (t.Flags & 16) = 0) GROUP BY w.EmployeeID';
    EXECUTE stmt;
    DEALLOCATE PREPARE stmt;
  END; END IF;
  IF (COALESCE(p_flags, 0) & 1) <> 0 OR COALESCE(p_paid_leave, 0) THEN
    INSERT INTO tmpLeaveWorked SELECT i.EmployeeID, SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
      JOIN LeaveType t ON t.TypeID = i.TypeID WHERE (t.Flags & 1) <> 0 AND (u.Status & 10) <> 0 AND i.Day BETWEEN v_start AND v_stop GROUP BY i.EmployeeID
      ON DUPLICATE KEY UPDATE Seconds = tmpLeaveWorked.Seconds + VALUES(Seconds);
  END IF;
  SELECT IF(v_stop >= '9999-12-31', CURDATE(), v_stop) AS Effective, '' AS Note, r.TypeID, fnInt(LEAST(COALESCE(p_max_credit, 2147483647),
           GREATEST(0, r.`Limit Max Seconds` - COALESCE((SELECT SUM(l.Seconds) FROM EmployeeLeave l WHERE l.EmployeeID = w.EmployeeID AND l.TypeID = r.TypeID
             AND NOT l.Auto AND l.Seconds > 0 AND l.Effective BETWEEN fnLeaveRateLimitStart(r.LimitPeriodID, r.`Limit Month`, r.`Limit Day`,
             COALESCE(e.`Seniority Begins`, e.DOH, ep.Start), v_day) AND v_day), 0)),
           ROUND(LEAST(w.Seconds, COALESCE(p_max_seconds, 2147483647)) / 3600 * r.Seconds
             * IF(r.Flags & 8, 1, ep.FTE * (SELECT p.FTE FROM LeavePlan p WHERE p.PlanID = ep.PlanID))))) AS Seconds,
         w.EmployeeID, NULL AS PPE
    FROM tmpLeaveWorked w
    JOIN EmployeeLeavePlan ep ON ep.EmployeeID = w.EmployeeID AND ep.Start <= v_stop AND (ep.Stop IS NULL OR ep.Stop >= v_stop)
    JOIN LeaveRate r ON r.PlanID = ep.PlanID AND r.PeriodID & 2047 = 512
    JOIN Employee e ON e.EmployeeID = w.EmployeeID
   ORDER BY w.EmployeeID, r.TypeID;
  DROP TEMPORARY TABLE tmpLeaveWorked;
END$$

-- ---------------------------------------------------------------- leaves of absence

CREATE OR REPLACE FUNCTION fnLOAStatusText(p_status INT) RETURNS VARCHAR(20) DETERMINISTIC
BEGIN
  RETURN CASE p_status WHEN 1 THEN 'Pending' WHEN 2 THEN 'Approved' WHEN 4 THEN 'Denied' WHEN 8 THEN 'Posted' ELSE '' END;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedInsert(IN p_employee_id INT, IN p_reason_id INT, IN p_denial_reason_id INT, IN p_approval_type_id INT,
  IN p_status INT, IN p_covering_employee_id INT, IN p_requested INT, IN p_note VARCHAR(4000), IN p_authorizing_employee_id INT,
  IN p_authorized_day_past_1900 INT, IN p_expected_departure_day_past_1900 INT, IN p_expected_return_day_past_1900 INT,
  IN p_last_md_note_day_past_1900 INT, IN p_pay_began_day_past_1900 INT, IN p_pay_ended_day_past_1900 INT, IN p_reconciled_day_past_1900 INT,
  IN p_recertify_day_past_1900 INT, IN p_first_certified_day_past_1900 INT, IN p_authorization_expires_day_past_1900 INT,
  IN p_calendar_comment VARCHAR(50), IN p_pending_delete_leave_id INT, IN p_pending_delete_leave_text VARCHAR(50), IN p_flags INT,
  IN p_rtw_day_past_1900 INT, IN p_rtw_mask INT, OUT p_leave_id INT)
BEGIN
  INSERT INTO EmployeeLeaveUsed (EmployeeID, Requested) VALUES (p_employee_id, COALESCE(fnDayToDate(p_requested), CURDATE()));
  SET p_leave_id = LAST_INSERT_ID();
  CALL spEmployeeLeaveUsedUpdate(p_leave_id, p_employee_id, p_reason_id, p_denial_reason_id, p_approval_type_id, p_status, p_covering_employee_id,
    p_requested, p_note, p_authorizing_employee_id, p_authorized_day_past_1900, p_expected_departure_day_past_1900, p_expected_return_day_past_1900,
    p_last_md_note_day_past_1900, p_pay_began_day_past_1900, p_pay_ended_day_past_1900, p_reconciled_day_past_1900, p_recertify_day_past_1900,
    p_first_certified_day_past_1900, p_authorization_expires_day_past_1900, p_calendar_comment, p_pending_delete_leave_id,
    p_pending_delete_leave_text, p_flags, p_rtw_day_past_1900, p_rtw_mask);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedUpdate(IN p_leave_id INT, IN p_employee_id INT, IN p_reason_id INT, IN p_denial_reason_id INT,
  IN p_approval_type_id INT, IN p_status INT, IN p_covering_employee_id INT, IN p_requested INT, IN p_note VARCHAR(4000),
  IN p_authorizing_employee_id INT, IN p_authorized_day_past_1900 INT, IN p_expected_departure_day_past_1900 INT,
  IN p_expected_return_day_past_1900 INT, IN p_last_md_note_day_past_1900 INT, IN p_pay_began_day_past_1900 INT, IN p_pay_ended_day_past_1900 INT,
  IN p_reconciled_day_past_1900 INT, IN p_recertify_day_past_1900 INT, IN p_first_certified_day_past_1900 INT,
  IN p_authorization_expires_day_past_1900 INT, IN p_calendar_comment VARCHAR(50), IN p_pending_delete_leave_id INT,
  IN p_pending_delete_leave_text VARCHAR(50), IN p_flags INT, IN p_rtw_day_past_1900 INT, IN p_rtw_mask INT)
BEGIN
  UPDATE EmployeeLeaveUsed SET EmployeeID = p_employee_id, ReasonID = p_reason_id, DenialReasonID = p_denial_reason_id,
    ApprovalTypeID = p_approval_type_id, Status = COALESCE(p_status, 1), CoveringEmployeeID = p_covering_employee_id,
    Requested = COALESCE(fnDayToDate(p_requested), Requested), Note = COALESCE(p_note, ''), AuthorizingEmployeeID = p_authorizing_employee_id,
    Authorized = fnDayToDate(p_authorized_day_past_1900), `Expected Departure` = fnDayToDate(p_expected_departure_day_past_1900),
    `Expected Return` = fnDayToDate(p_expected_return_day_past_1900), `Last MD Note` = fnDayToDate(p_last_md_note_day_past_1900),
    `Pay Began` = fnDayToDate(p_pay_began_day_past_1900), `Pay Ended` = fnDayToDate(p_pay_ended_day_past_1900),
    Reconciled = fnDayToDate(p_reconciled_day_past_1900), Recertify = fnDayToDate(p_recertify_day_past_1900),
    `First Certified` = fnDayToDate(p_first_certified_day_past_1900), `Authorization Expires` = fnDayToDate(p_authorization_expires_day_past_1900),
    `Calendar Comment` = COALESCE(p_calendar_comment, ''), PendingDeleteLeaveID = p_pending_delete_leave_id,
    `Pending Delete Leave Text` = COALESCE(p_pending_delete_leave_text, ''), Flags = COALESCE(p_flags, 0), RTW = fnDayToDate(p_rtw_day_past_1900),
    `RTW Mask` = COALESCE(p_rtw_mask, 0)
   WHERE LeaveID = p_leave_id;
  UPDATE EmployeeLeaveUsedItem SET EmployeeID = p_employee_id WHERE LeaveID = p_leave_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedDelete(IN p_leave_id INT)
BEGIN
  DECLARE v_employee_id INT;
  DECLARE v_start DATETIME;
  SELECT u.EmployeeID, (SELECT MIN(Day) FROM EmployeeLeaveUsedItem i WHERE i.LeaveID = u.LeaveID) INTO v_employee_id, v_start
    FROM EmployeeLeaveUsed u WHERE u.LeaveID = p_leave_id;
  DELETE FROM EmployeeLeaveUsed WHERE LeaveID = p_leave_id;
  IF v_start IS NOT NULL THEN CALL spLeaveAccrue(v_employee_id, NULL, v_start); END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedGetLastLeaveID(OUT p_leave_id INT)
BEGIN
  SET p_leave_id = COALESCE((SELECT MAX(LeaveID) FROM EmployeeLeaveUsed), 0);
END$$

-- Accruals after the leave's first day depend on its days (limits on the balance): write them again.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedRecalc(IN p_leave_id INT)
BEGIN
  DECLARE v_employee_id INT;
  DECLARE v_start DATETIME;
  SELECT u.EmployeeID, (SELECT MIN(Day) FROM EmployeeLeaveUsedItem i WHERE i.LeaveID = u.LeaveID) INTO v_employee_id, v_start
    FROM EmployeeLeaveUsed u WHERE u.LeaveID = p_leave_id;
  IF v_start IS NOT NULL THEN CALL spLeaveAccrue(v_employee_id, NULL, v_start); END IF;
END$$

-- A pre-approved request is approved as entered.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedPreApprove(IN p_leave_id INT)
BEGIN
  UPDATE EmployeeLeaveUsed SET Status = 2, Authorized = COALESCE(Authorized, CURDATE()), Flags = Flags | 65536 WHERE LeaveID = p_leave_id AND Status = 1;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUpdateFMLA(IN p_leave_id INT, IN p_fmla_id INT)
BEGIN
  UPDATE EmployeeLeaveUsed SET FMLAID = p_fmla_id WHERE LeaveID = p_leave_id;
END$$

-- The leaves of absence whose ids are in tmpLOA, with every column the used leave readers take.
CREATE OR REPLACE PROCEDURE spLOASelect(IN p_order_by INT)
BEGIN
  SELECT u.LeaveID AS LOALeaveID, u.EmployeeID AS LOAEmployeeID, u.ReasonID AS LOAReasonID, u.DenialReasonID AS LOADenialReasonID,
         u.Status AS `LOA Status`, u.CoveringEmployeeID AS LOACoveringEmployeeID, u.Requested AS `LOA Requested`, u.Note AS `LOA Note`,
         u.AuthorizingEmployeeID AS LOAAuthorizingEmployeeID, u.Authorized AS `LOA Authorized`, u.ApprovalTypeID AS LOAApprovalTypeID,
         u.`Expected Departure` AS `LOA Expected Departure`, u.`Expected Return` AS `LOA Expected Return`, u.`Last MD Note` AS `LOA Last MD Note`,
         u.`Pay Began` AS `LOA Pay Began`, u.`Pay Ended` AS `LOA Pay Ended`, u.Reconciled AS `LOA Reconciled`, u.Recertify AS `LOA Recertify`,
         u.`First Certified` AS `LOA First Certified`, u.`Authorization Expires` AS `LOA Authorization Expires`, u.`Calendar Comment`,
         u.RTW AS `LOA RTW`, u.`RTW Mask` AS `LOA RTW Mask`,
         fnInt(COALESCE(s.AdvancedMask, 0)) AS `LOA Advanced Type Mask`, fnLOAStatusText(u.Status) AS `LOA Status Text`,
         COALESCE(s.Start, u.`Expected Departure`, u.Requested) AS `LOA Start`, COALESCE(s.Stop, u.`Expected Return`, u.Requested) AS `LOA Stop`,
         COALESCE(r.Reason, '') AS `LOA Reason`, fnInt(COALESCE(s.TypeMask, 0)) AS `LOA Type Mask`, p.`List As` AS `LOA Departing Employee`,
         fnInt(COALESCE(s.Seconds, 0)) AS `LOA Seconds`
    FROM tmpLOA t JOIN EmployeeLeaveUsed u ON u.LeaveID = t.LeaveID JOIN Person p ON p.PersonID = u.EmployeeID
    LEFT JOIN Reason r ON r.ReasonID = u.ReasonID
    LEFT JOIN (SELECT LeaveID, MIN(Day) Start, MAX(Day) Stop, BIT_OR(TypeID) TypeMask, BIT_OR(AdvancedTypeMask) AdvancedMask, SUM(Seconds) Seconds
                 FROM EmployeeLeaveUsedItem GROUP BY LeaveID) s ON s.LeaveID = u.LeaveID
   ORDER BY CASE COALESCE(p_order_by, 0) WHEN 0 THEN p.`List As` ELSE '' END,
            CASE COALESCE(p_order_by, 0) WHEN 1 THEN MONTH(COALESCE(s.Start, u.Requested)) WHEN 2 THEN MONTH(COALESCE(s.Stop, u.Requested)) ELSE 0 END,
            COALESCE(s.Start, u.Requested), u.LeaveID;
  DROP TEMPORARY TABLE tmpLOA;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedSelect(IN p_leave_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLOA (LeaveID INT PRIMARY KEY);
  INSERT INTO tmpLOA VALUES (p_leave_id);
  CALL spLOASelect(0);
END$$

-- The employee's approved leaves of absence that still run on @day.
CREATE OR REPLACE PROCEDURE spLeaveListAuthorized(IN p_employee_id INT, IN p_day INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLOA (LeaveID INT PRIMARY KEY);
  INSERT INTO tmpLOA SELECT u.LeaveID FROM EmployeeLeaveUsed u WHERE u.EmployeeID = p_employee_id AND (u.Status & 10) <> 0
    AND COALESCE((SELECT MAX(Day) FROM EmployeeLeaveUsedItem i WHERE i.LeaveID = u.LeaveID), u.`Expected Return`, u.Requested) >= fnDayToDate(p_day);
  CALL spLOASelect(1);
END$$

-- Leaves of absence by when they start and stop (departing, returning), or all not yet reconciled.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveListWithStatus(IN p_start_min INT, IN p_start_max INT, IN p_stop_min INT, IN p_stop_max INT,
  IN p_unreconciled BOOL, IN p_order_by INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLOA (LeaveID INT PRIMARY KEY);
  INSERT INTO tmpLOA SELECT u.LeaveID FROM EmployeeLeaveUsed u
    LEFT JOIN (SELECT LeaveID, MIN(Day) Start, MAX(Day) Stop FROM EmployeeLeaveUsedItem GROUP BY LeaveID) s ON s.LeaveID = u.LeaveID
   WHERE (u.Status & 10) <> 0 AND fnLeaveReadable(u.EmployeeID)
     AND COALESCE(s.Start, u.`Expected Departure`, u.Requested) BETWEEN fnDayToDate(COALESCE(p_start_min, -2147483648)) AND fnDayToDate(COALESCE(p_start_max, 2147483647))
     AND COALESCE(s.Stop, u.`Expected Return`, u.Requested) BETWEEN fnDayToDate(COALESCE(p_stop_min, -2147483648)) AND fnDayToDate(COALESCE(p_stop_max, 2147483647))
     AND (NOT COALESCE(p_unreconciled, 0) OR u.Reconciled IS NULL);
  CALL spLOASelect(p_order_by);
END$$

-- The employee's leave of absence of those advanced types within @plus_minus days of the reference
-- day, that a new entry can join.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedSelectForAdoption(IN p_employee_id INT, IN p_advanced_type_mask INT, IN p_reference_day INT,
  IN p_plus_minus INT, IN p_entry_type_id INT, IN p_entry_advanced_type_mask INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_reference_day);
  CREATE OR REPLACE TEMPORARY TABLE tmpLOA (LeaveID INT PRIMARY KEY);
  INSERT INTO tmpLOA SELECT i.LeaveID FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
   WHERE u.EmployeeID = p_employee_id AND u.Status <> 4 AND i.Day BETWEEN v_day - INTERVAL COALESCE(p_plus_minus, 0) DAY AND v_day + INTERVAL COALESCE(p_plus_minus, 0) DAY
     AND (COALESCE(p_advanced_type_mask, 0) = 0 OR (i.AdvancedTypeMask & p_advanced_type_mask) <> 0)
   GROUP BY i.LeaveID ORDER BY MIN(ABS(DATEDIFF(i.Day, v_day))), i.LeaveID LIMIT 1;
  CALL spLOASelect(0);
END$$

-- ---------------------------------------------------------------- days of leave of absence

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemInsert(IN p_leave_id INT, IN p_day INT, IN p_seconds INT, IN p_type_id INT,
  IN p_advanced_type_mask INT, IN p_ppe INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeLeaveUsedItem (LeaveID, EmployeeID, Day, Seconds, TypeID, AdvancedTypeMask, PPE)
    VALUES (p_leave_id, (SELECT EmployeeID FROM EmployeeLeaveUsed WHERE LeaveID = p_leave_id), fnDayToDate(p_day), p_seconds, p_type_id,
      COALESCE(p_advanced_type_mask, 0), fnDayToDate(p_ppe));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemUpdate(IN p_item_id INT, IN p_day INT, IN p_seconds INT, IN p_type_id INT,
  IN p_advanced_type_mask INT, IN p_ppe INT)
BEGIN
  UPDATE EmployeeLeaveUsedItem SET Day = fnDayToDate(p_day), Seconds = p_seconds, TypeID = p_type_id,
    AdvancedTypeMask = COALESCE(p_advanced_type_mask, 0), PPE = fnDayToDate(p_ppe) WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeLeaveUsedItem WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemDeleteAll(IN p_leave_id INT)
BEGIN
  DELETE FROM EmployeeLeaveUsedItem WHERE LeaveID = p_leave_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemSelect(IN p_item_id INT)
BEGIN
  SELECT ItemID, fnDateToDay(Day) AS `Day past 1900`, Seconds, TypeID, AdvancedTypeMask AS `Advanced Type Mask`, PPE
    FROM EmployeeLeaveUsedItem WHERE ItemID = p_item_id;
END$$

-- A leave's days; flag 1 adds the balance of the day's type after each day.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemList(IN p_leave_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_flags INT)
BEGIN
  SELECT i.ItemID, fnDateToDay(i.Day) AS `Day past 1900`, i.Day AS Date, t.Type, i.Seconds, i.TypeID, i.AdvancedTypeMask AS `Advanced Type Mask`, i.PPE,
         IF((COALESCE(p_flags, 0) & 1) <> 0, fnLeaveBalance(i.EmployeeID, i.TypeID, i.Day), NULL) AS Accumulated
    FROM EmployeeLeaveUsedItem i JOIN LeaveType t ON t.TypeID = i.TypeID
   WHERE i.LeaveID = p_leave_id AND i.Day BETWEEN fnDayToDate(COALESCE(p_start_day, -2147483648)) AND fnDayToDate(COALESCE(p_stop_day, 2147483647))
   ORDER BY i.Day, t.`Order`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedItemList2(IN p_employee_id INT, IN p_status_mask INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT i.ItemID, fnDateToDay(i.Day) AS `Day past 1900`, i.Seconds, i.TypeID, i.AdvancedTypeMask AS `Advanced Type Mask`, i.PPE, i.LeaveID,
         fnInt(u.Status) AS Status
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
   WHERE i.EmployeeID = p_employee_id AND (u.Status & COALESCE(p_status_mask, 255)) <> 0
     AND i.Day BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   ORDER BY i.Day;
END$$

-- Puts a day of family leave on the leave of absence (a new approved one when none is given).
CREATE OR REPLACE PROCEDURE spLeaveInsertDay(IN p_employee_id INT, IN p_day INT, IN p_seconds INT, IN p_leave_id INT)
BEGIN
  DECLARE v_type_id INT DEFAULT COALESCE((SELECT TypeID FROM LeaveType WHERE (Flags & 3) = 0 ORDER BY `Order` LIMIT 1),
    (SELECT TypeID FROM LeaveType WHERE (Flags & 2) = 0 ORDER BY `Order` LIMIT 1));
  DECLARE v_advanced INT DEFAULT COALESCE((SELECT TypeID FROM LeaveType WHERE (Flags & 2) <> 0 AND (Type LIKE '%FML%' OR Abbreviation LIKE '%FML%')
    ORDER BY `Order` LIMIT 1), 0);
  DECLARE v_item_id INT;
  IF p_leave_id IS NULL THEN
    INSERT INTO EmployeeLeaveUsed (EmployeeID, Status, Requested, Authorized) VALUES (p_employee_id, 2, CURDATE(), CURDATE());
    SET p_leave_id = LAST_INSERT_ID();
  END IF;
  CALL spEmployeeLeaveUsedItemInsert(p_leave_id, p_day, p_seconds, v_type_id, v_advanced, NULL, v_item_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedLinkInsert(IN p_type_id INT, IN p_employee_id INT, IN p_leave_id INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeLeaveUsedLink (TypeID, EmployeeID, LeaveID) VALUES (p_type_id, p_employee_id, p_leave_id);
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedLinkUpdate(IN p_item_id INT, IN p_type_id INT, IN p_employee_id INT, IN p_leave_id INT)
BEGIN
  UPDATE EmployeeLeaveUsedLink SET TypeID = p_type_id, EmployeeID = p_employee_id, LeaveID = p_leave_id WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedLinkDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeLeaveUsedLink WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedLinkList(IN p_leave_id INT)
BEGIN
  SELECT l.TypeID, l.EmployeeID, l.LeaveID, l.ItemID, fnPersonListAs(l.EmployeeID) AS Employee
    FROM EmployeeLeaveUsedLink l WHERE l.LeaveID = p_leave_id ORDER BY Employee;
END$$

CREATE OR REPLACE PROCEDURE spTempXYZInsert(IN p_batch_id INT, IN p_id INT, IN p_x INT, IN p_y INT, IN p_z INT)
BEGIN
  INSERT INTO TempXYZ (BatchID, ID, X, Y, Z) VALUES (p_batch_id, p_id, p_x, p_y, p_z);
END$$

-- The request staged in TempXYZ (type, day, seconds): the first paid type whose balance on the
-- request's last day, less what the request and the employee's other pending or approved leave
-- take, falls below @minimum_seconds.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveVerifyAvailable(IN p_minimum_seconds INT, IN p_batch_id INT, IN p_employee_id INT,
  IN p_subtract_leave_id INT, OUT p_unavailable_type_id INT, OUT p_unavailable_seconds INT)
BEGIN
  SELECT r.X, fnInt(-(fnLeaveEarned(p_employee_id, r.X, NULL, fnDayToDate(r.LastDay))
           - COALESCE((SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
                        WHERE i.EmployeeID = p_employee_id AND i.TypeID = r.X AND (u.Status & 11) <> 0
                          AND i.LeaveID <> COALESCE(p_subtract_leave_id, 0) AND i.Day <= fnDayToDate(r.LastDay)), 0)
           - r.Requested - COALESCE(p_minimum_seconds, 0)))
    INTO p_unavailable_type_id, p_unavailable_seconds
    FROM (SELECT X, MAX(Y) LastDay, SUM(Z) Requested FROM TempXYZ WHERE BatchID = p_batch_id GROUP BY X) r
    JOIN LeaveType t ON t.TypeID = r.X
   WHERE (t.Flags & 1) <> 0
     AND fnLeaveEarned(p_employee_id, r.X, NULL, fnDayToDate(r.LastDay))
       - COALESCE((SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
                    WHERE i.EmployeeID = p_employee_id AND i.TypeID = r.X AND (u.Status & 11) <> 0
                      AND i.LeaveID <> COALESCE(p_subtract_leave_id, 0) AND i.Day <= fnDayToDate(r.LastDay)), 0)
       - r.Requested < COALESCE(p_minimum_seconds, 0)
   ORDER BY t.`Order` LIMIT 1;
  SET p_unavailable_seconds = COALESCE(p_unavailable_seconds, 0);
  DELETE FROM TempXYZ WHERE BatchID = p_batch_id;
END$$

-- How the request overlaps the employee's other leave (not denied): the same day, or the same type
-- on the same day. Empty when it does not.
CREATE OR REPLACE PROCEDURE spLeaveTestOverlap(IN p_leave_id INT, IN p_flags INT, OUT p_result VARCHAR(400))
BEGIN
  SELECT COALESCE(LEFT(GROUP_CONCAT(DISTINCT CONCAT(DATE_FORMAT(o.Day, '%c/%e/%Y'), ' ', t.Type) ORDER BY o.Day SEPARATOR ', '), 400), '')
    INTO p_result
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsedItem o ON o.EmployeeID = i.EmployeeID AND o.Day = i.Day AND o.LeaveID <> i.LeaveID
    JOIN EmployeeLeaveUsed u ON u.LeaveID = o.LeaveID JOIN LeaveType t ON t.TypeID = o.TypeID
   WHERE i.LeaveID = p_leave_id AND u.Status <> 4
     AND ((COALESCE(p_flags, 7) & 1) <> 0 OR ((COALESCE(p_flags, 7) & 2) <> 0 AND o.TypeID = i.TypeID));
  IF p_result <> '' THEN SET p_result = LEFT(CONCAT('Overlaps other leave: ', p_result), 400); END IF;
END$$

-- Leave is projected day by day from @start_day over workdays (not weekends or the employee's
-- holidays): each day takes @seconds_per_day from the batch's types (TempX, in order) while they
-- have a balance (leave earned on a day counts from that day on, as in fnLeaveBalance), the rest
-- from the default type (the batch's advanced types are not taken but go in each day's Advanced Type
-- Mask); it stops at @max_day, @max_used_seconds, a year, or, when all available
-- leave is to be used, once the balances run out (a block to a @max_day within the year skips the days they don't cover).
CREATE OR REPLACE PROCEDURE spLeaveProjectIntoFuture2(IN p_employee_id INT, IN p_type_batch_id INT, IN p_start_day INT, IN p_seconds_per_day INT,
  IN p_default_type_id INT, IN p_all_available BOOL, IN p_max_day INT, IN p_max_used_seconds INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT LEAST(fnDayToDate(COALESCE(p_max_day, 2147483647)), fnDayToDate(p_start_day) + INTERVAL 1 YEAR);
  DECLARE v_used INT DEFAULT 0;
  DECLARE v_left, v_take, v_type, v_balance INT;
  DECLARE v_plan INT DEFAULT COALESCE((SELECT HolidayPlanID FROM Employee WHERE EmployeeID = p_employee_id), 1);
  DECLARE v_advanced INT DEFAULT (SELECT BIT_OR(t.TypeID) FROM TempX x JOIN LeaveType t ON t.TypeID = x.X WHERE x.BatchID = p_type_batch_id AND (t.Flags & 2) <> 0);
  SET p_authorized = fnLeaveReadable(p_employee_id);
  CREATE OR REPLACE TEMPORARY TABLE tmpProjected (Day DATETIME, TypeID INT, Seconds INT);
  CREATE OR REPLACE TEMPORARY TABLE tmpProjectedBalance (TypeID INT PRIMARY KEY, Seconds INT, `Order` INT);
  INSERT INTO tmpProjectedBalance SELECT t.TypeID, fnLeaveBalance(p_employee_id, t.TypeID, v_day - INTERVAL 1 DAY) - fnLeaveUsed(p_employee_id, t.TypeID, v_day, NULL, 10), t.`Order`
    FROM TempX x JOIN LeaveType t ON t.TypeID = x.X WHERE x.BatchID = p_type_batch_id AND (t.Flags & 2) = 0;
  days: WHILE v_day <= v_stop AND v_used < COALESCE(p_max_used_seconds, 2147483647) DO
    UPDATE tmpProjectedBalance SET Seconds = Seconds + fnLeaveEarned(p_employee_id, TypeID, v_day, v_day);
    IF DAYOFWEEK(v_day) NOT IN (1, 7) AND NOT EXISTS (SELECT * FROM Holiday h WHERE h.PlanID = v_plan AND h.Month = MONTH(v_day)
        AND h.Day = DAYOFMONTH(v_day) AND (h.Year IS NULL OR h.Year = YEAR(v_day))) THEN
      SET v_left = LEAST(p_seconds_per_day, COALESCE(p_max_used_seconds, 2147483647) - v_used);
      types: WHILE v_left > 0 DO
        SET v_type = NULL;
        SELECT TypeID, Seconds INTO v_type, v_balance FROM tmpProjectedBalance WHERE Seconds > 0 ORDER BY `Order` LIMIT 1;
        IF v_type IS NULL THEN LEAVE types; END IF;
        SET v_take = LEAST(v_left, v_balance);
        INSERT INTO tmpProjected VALUES (v_day, v_type, v_take);
        UPDATE tmpProjectedBalance SET Seconds = Seconds - v_take WHERE TypeID = v_type;
        SET v_left = v_left - v_take, v_used = v_used + v_take;
      END WHILE;
      IF v_left > 0 AND NOT (COALESCE(p_all_available, 0) OR p_default_type_id IS NULL) THEN
        INSERT INTO tmpProjected VALUES (v_day, p_default_type_id, v_left);
        SET v_used = v_used + v_left;
      ELSEIF v_left > 0 AND v_stop < fnDayToDate(COALESCE(p_max_day, 2147483647)) THEN
        LEAVE days;
      END IF;
    END IF;
    SET v_day = v_day + INTERVAL 1 DAY;
  END WHILE;
  SELECT fnDateToDay(Day) AS `Day past 1900`, Seconds, TypeID, fnInt(v_advanced) AS `Advanced Type Mask`, CAST(NULL AS DATETIME) AS PPE FROM tmpProjected ORDER BY Day;
  DROP TEMPORARY TABLE tmpProjected;
  DROP TEMPORARY TABLE tmpProjectedBalance;
END$$

-- ---------------------------------------------------------------- the leave list

-- Earned entries and leaves of absence of the batch's employees, as the leave filter selects them:
-- flags (LeaveListFlagEnum) pick the kinds of entries, the masks pick types, approval types (of approved leaves) and statuses;
-- earned entries and adjustments have no status and are listed where the status mask takes in approved leaves.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveList2(IN p_type_or_mask INT, IN p_type_and_mask INT, IN p_approval_or_mask INT,
  IN p_approval_and_mask INT, IN p_status_or_mask INT, IN p_created_start INT, IN p_created_stop INT, IN p_requested_start INT,
  IN p_requested_stop INT, IN p_start_day INT, IN p_stop_day INT, IN p_days BOOL, IN p_adjustment BOOL, IN p_flags INT,
  IN p_authorized_preceeds_first_day_off BOOL, IN p_earned BOOL, IN p_ppe_start INT, IN p_ppe_stop INT, IN p_all_used_after_leave_id INT,
  IN p_first_authorized_start INT, IN p_first_authorized_stop INT, IN p_authorized_start INT, IN p_authorized_stop INT, IN p_batch_id INT,
  OUT p_authorized BOOL)
BEGIN
  DECLARE v_flags INT DEFAULT COALESCE(p_flags, 126) | CASE p_authorized_preceeds_first_day_off WHEN 1 THEN 2048 WHEN 0 THEN 4096 ELSE 0 END;
  DECLARE v_days BOOL DEFAULT (v_flags & 1024) <> 0 OR COALESCE(p_days, 0);
  DECLARE v_type_or INT DEFAULT COALESCE(p_type_or_mask, 2147483647);
  DECLARE v_type_and INT DEFAULT COALESCE(p_type_and_mask, 0);
  DECLARE v_start DATETIME DEFAULT fnDayToDate(COALESCE(p_start_day, -2147483648));
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(COALESCE(p_stop_day, 2147483647));
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveList (ID INT, EmployeeID INT, Start DATETIME, Stop DATETIME, Requested DATETIME NULL,
    Created DATETIME NULL, TypeMask INT, Earned INT, Used INT, Attributes INT, Note VARCHAR(4000), PPEStart DATETIME, PPEStop DATETIME,
    StatusText VARCHAR(20), Effective DATETIME NULL, TypeID INT NULL, PPE DATETIME NULL);
  INSERT INTO tmpLeaveList
    SELECT l.LeaveID, l.EmployeeID, l.Effective, l.Effective, NULL, l.Created, l.TypeID, GREATEST(l.Seconds, 0), GREATEST(-l.Seconds, 0),
           8 | IF(l.Auto, 4, 4096), l.Note, COALESCE(l.PPE, l.Effective), COALESCE(l.PPE, l.Effective), '', l.Effective, l.TypeID, l.PPE
      FROM EmployeeLeave l
     WHERE l.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND (COALESCE(p_status_or_mask, 2147483647) & 2) <> 0
       AND ((l.Auto AND l.Seconds >= 0 AND (v_flags & 4) <> 0) OR (l.Auto AND l.Seconds < 0 AND (v_flags & 16) <> 0)
         OR (NOT l.Auto AND l.Seconds >= 0 AND (v_flags & 8) <> 0) OR (NOT l.Auto AND l.Seconds < 0 AND (v_flags & 32) <> 0));
  IF (v_flags & 66) <> 0 THEN
    INSERT INTO tmpLeaveList
      SELECT u.LeaveID, u.EmployeeID, s.Start, s.Stop, u.Requested, u.Created, s.TypeMask | s.AdvancedMask,
             IF((v_flags & 2) <> 0 AND (v_flags & 64) = 0, 0, 0), s.Seconds,
             1 | 16 | CASE u.Status WHEN 1 THEN 512 WHEN 2 THEN 1024 WHEN 4 THEN 2048 WHEN 8 THEN 1024 ELSE 0 END, u.Note,
             COALESCE(s.PPEStart, s.Start), COALESCE(s.PPEStop, s.Stop), fnLOAStatusText(u.Status), NULL, NULL, NULL
        FROM EmployeeLeaveUsed u
        JOIN (SELECT LeaveID, MIN(Day) Start, MAX(Day) Stop, BIT_OR(TypeID) TypeMask, BIT_OR(AdvancedTypeMask) AdvancedMask, SUM(Seconds) Seconds,
                     MIN(PPE) PPEStart, MAX(PPE) PPEStop FROM EmployeeLeaveUsedItem GROUP BY LeaveID) s ON s.LeaveID = u.LeaveID
       WHERE u.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id)
         -- the leaves the filter matches, and every leave used after p_all_used_after_leave_id besides
         AND (u.LeaveID > COALESCE(p_all_used_after_leave_id, 2147483647) OR (u.Status & COALESCE(p_status_or_mask, 2147483647)) <> 0
         AND (u.Status <> 2 OR p_approval_or_mask IS NULL OR p_approval_or_mask IN (0, 2147483647) OR (u.ApprovalTypeID IS NOT NULL AND (u.ApprovalTypeID & p_approval_or_mask) <> 0))
         -- a pending leave has no authorization date yet: the authorized period does not leave it out
         AND (u.Authorized IS NULL AND (COALESCE(p_authorized_start, -2147483648) = -2147483648 OR u.Status = 1)
              OR u.Authorized BETWEEN fnDayToDate(COALESCE(p_authorized_start, -2147483648)) AND fnDayToDate(COALESCE(p_authorized_stop, 2147483647)))
         -- authorization begins (Expected Departure), else the first day off; flag 2048 is the filter's "approved after the first day off", 4096 "before"
         AND COALESCE(u.`Expected Departure`, s.Start) BETWEEN fnDayToDate(COALESCE(p_first_authorized_start, -2147483648))
             AND fnDayToDate(COALESCE(p_first_authorized_stop, 2147483647))
         AND ((v_flags & 6144) = 0 OR IF((v_flags & 2048) <> 0, u.Authorized >= s.Start, u.Authorized < s.Start)));
  END IF;
  SELECT fnInt(l.Earned - l.Used) AS Seconds, fnInt(l.Earned) AS `Earned Seconds`, fnInt(l.Used) AS `Used Seconds`, l.Stop, l.Requested,
         fnInt(fnLeaveEarned(l.EmployeeID, l.TypeMask, NULL, l.Stop) - fnLeaveUsed(l.EmployeeID, l.TypeMask, NULL, l.Stop, 10)) AS `Accumulated Seconds`,
         p.`List As` AS Employee, l.EmployeeID, fnInt(l.Attributes) AS Attributes, l.ID, l.Start, l.Note, fnInt(l.TypeMask) AS `Type Mask`,
         fnLeaveTypeNames(l.TypeMask) AS Types, fnInt(fnPermissionOnPerson(l.EmployeeID, 10001) | (fnPermissionOnPerson(l.EmployeeID, 10013) << 4))
           AS `Permission Mask`,
         fnLeaveUnits(l.Earned, v_days) AS `Earned Units`, fnLeaveUnits(l.Used, v_days) AS `Used Units`,
         fnLeaveUnits(fnLeaveEarned(l.EmployeeID, l.TypeMask, NULL, l.Stop) - fnLeaveUsed(l.EmployeeID, l.TypeMask, NULL, l.Stop, 10), v_days)
           AS `Accumulated Units`,
         l.PPEStart AS `PPE Start`, l.PPEStop AS `PPE Stop`, l.StatusText AS `Status Text`,
         COALESCE(l.Effective, l.Start) AS Effective, fnInt(COALESCE(l.TypeID, l.TypeMask)) AS TypeID, l.PPE, l.ID AS LeaveID,
         fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Employee Full Name`,
         e.`Employee Number`, COALESCE(x.SSN, '') AS SSN, fnPersonListAs(e.ManagerID) AS Manager,
         COALESCE((SELECT Department FROM Department d WHERE d.DepartmentID = e.DepartmentID), '') AS Department,
         COALESCE((SELECT `List As` FROM Location o WHERE o.LocationID = e.LocationID), '') AS Location,
         CONCAT(DATE_FORMAT(l.Start, '%b %e,%Y'), IF(l.Stop = l.Start, '', CONCAT(' to ', DATE_FORMAT(l.Stop, '%b %e,%Y')))) AS Period,
         COALESCE((SELECT r.Reason FROM EmployeeLeaveUsed u JOIN Reason r ON r.ReasonID = u.ReasonID WHERE u.LeaveID = l.ID AND l.TypeID IS NULL), '') AS Reason,
         fnLeaveUnits(l.Used, v_days) AS `Used Hrs`,
         COALESCE((SELECT fnPersonListAs(u.AuthorizingEmployeeID) FROM EmployeeLeaveUsed u WHERE u.LeaveID = l.ID AND l.TypeID IS NULL AND (u.Flags & 65536) <> 0), '')
           AS `Preapproved Employee`,
         (SELECT u.Authorized FROM EmployeeLeaveUsed u WHERE u.LeaveID = l.ID AND l.TypeID IS NULL AND (u.Flags & 65536) <> 0) AS `Preapproved Date`,
         fnLeaveUnits(IF(l.TypeID IS NULL, (SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i WHERE i.LeaveID = l.ID AND i.Day BETWEEN v_start AND v_stop),
           l.Used), v_days) AS `Used Period Days`,
         (SELECT u.`Expected Return` FROM EmployeeLeaveUsed u WHERE u.LeaveID = l.ID AND l.TypeID IS NULL) AS `Expected Return`,
         -- the days off, and the leave's own authorization and certification dates (First Certified, Last MD Note, Recertify)
         l.Start AS `First Date Used`, l.Stop AS `Last Date Used`, lu.`Expected Departure`, lu.`Authorization Expires`, lu.`First Certified`,
         lu.`Last MD Note` AS `Last Certified`, lu.Recertify AS `Certification Expires`
    FROM (SELECT l.*, ROW_NUMBER() OVER (PARTITION BY l.EmployeeID ORDER BY l.Start DESC, l.ID DESC) AS N FROM tmpLeaveList l
   WHERE fnLeaveReadable(l.EmployeeID)
     AND (l.TypeMask & v_type_or) <> 0 AND (l.TypeMask & v_type_and) = v_type_and
     AND l.Stop >= v_start AND l.Start <= v_stop
     AND (p_created_start IS NULL OR l.Created >= fnDayToDate(p_created_start)) AND (p_created_stop IS NULL OR DATE(l.Created) <= fnDayToDate(p_created_stop))
     AND (p_requested_start IS NULL OR l.Requested IS NULL OR l.Requested >= fnDayToDate(p_requested_start))
     AND (p_requested_stop IS NULL OR l.Requested IS NULL OR l.Requested <= fnDayToDate(p_requested_stop))
     AND (p_ppe_start IS NULL OR l.PPEStop >= fnDayToDate(p_ppe_start)) AND (p_ppe_stop IS NULL OR l.PPEStart <= fnDayToDate(p_ppe_stop))) l
    JOIN Person p ON p.PersonID = l.EmployeeID JOIN Employee e ON e.EmployeeID = l.EmployeeID LEFT JOIN PersonX x ON x.PersonID = l.EmployeeID
    LEFT JOIN EmployeeLeaveUsed lu ON lu.LeaveID = l.ID AND l.TypeID IS NULL
   WHERE (v_flags & 8192) = 0 OR l.N = 1  -- 8192: only the last matching leave of each employee
   ORDER BY p.`List As`, l.EmployeeID, l.Start, l.ID;
  DROP TEMPORARY TABLE tmpLeaveList;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveList(IN p_type_or_mask INT, IN p_type_and_mask INT, IN p_approval_or_mask INT,
  IN p_approval_and_mask INT, IN p_status_or_mask INT, IN p_created_start INT, IN p_created_stop INT, IN p_requested_start INT,
  IN p_requested_stop INT, IN p_start_day INT, IN p_stop_day INT, IN p_days BOOL, IN p_adjustment BOOL, IN p_flags INT,
  IN p_authorized_preceeds_first_day_off BOOL, IN p_earned BOOL, IN p_ppe_start INT, IN p_ppe_stop INT, IN p_all_used_after_leave_id INT,
  IN p_first_authorized_start INT, IN p_first_authorized_stop INT, IN p_authorized_start INT, IN p_authorized_stop INT, IN p_batch_id INT,
  OUT p_authorized BOOL)
BEGIN
  CALL spEmployeeLeaveList2(p_type_or_mask, p_type_and_mask, p_approval_or_mask, p_approval_and_mask, p_status_or_mask, p_created_start,
    p_created_stop, p_requested_start, p_requested_stop, p_start_day, p_stop_day, p_days, p_adjustment,
    IF(p_earned IS NULL, 126, IF(p_earned, 12, 98)) | IF(p_days, 1024, 0), p_authorized_preceeds_first_day_off, p_earned, NULL, NULL, NULL,
    NULL, NULL, NULL, NULL, p_batch_id, p_authorized);
END$$

CREATE OR REPLACE PROCEDURE spLeaveCountPendingRequests(IN p_batch_id INT, OUT p_authorized BOOL, OUT p_count INT)
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  SELECT COUNT(*) INTO p_count FROM EmployeeLeaveUsed WHERE Status = 1 AND EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id)
     AND fnLeaveReadable(EmployeeID);
END$$

-- The days of leave of the batch's employees for the leave calendar: approved and posted leave,
-- pending requests too with flag 2 or 8, and used adjustments with flag 4; flag 1 drops the batch.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedList(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_flags INT, IN p_delete_batch BOOL,
  IN p_type_mask INT)
BEGIN
  DECLARE v_flags INT DEFAULT COALESCE(p_flags, IF(COALESCE(p_delete_batch, 0), 1, 0));
  SELECT i.EmployeeID, p.`List As` AS Person,
         CONCAT(LEFT(p.`First Name`, 1), LEFT(p.`Middle Name`, 1), LEFT(p.`Last Name`, 1)) AS Initials,
         COALESCE(fnPersonListAs(u.CoveringEmployeeID), '') AS Covering, fnInt(i.TypeID | i.AdvancedTypeMask) AS `Type Mask`, i.Day AS Date,
         fnInt(YEAR(i.Day)) AS Year, fnInt(MONTH(i.Day)) AS Month, fnInt(DAYOFMONTH(i.Day)) AS Day,
         fnLeaveUnits(i.Seconds, 0) AS Hours, COALESCE(r.Reason, '') AS Reason, t.Type, i.LeaveID, fnInt(u.Status) AS Status,
         fnInt(fnPermissionOnPerson(i.EmployeeID, 10001)) AS `Pending Permission Mask`,
         fnInt(fnPermissionOnPerson(i.EmployeeID, 10013)) AS `Approved Permission Mask`, u.`Calendar Comment`, e.`Seniority Begins`
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN Person p ON p.PersonID = i.EmployeeID
    JOIN Employee e ON e.EmployeeID = i.EmployeeID JOIN LeaveType t ON t.TypeID = i.TypeID LEFT JOIN Reason r ON r.ReasonID = u.ReasonID
   WHERE i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(i.EmployeeID)
     AND i.Day BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
     AND ((u.Status & 10) <> 0 OR (u.Status = 1 AND (v_flags & 10) <> 0))
     AND (p_type_mask IS NULL OR ((i.TypeID | i.AdvancedTypeMask) & p_type_mask) <> 0)
   ORDER BY i.Day, p.`List As`;
  IF (v_flags & 1) <> 0 THEN DELETE FROM TempX WHERE BatchID = p_batch_id; END IF;
END$$

-- ---------------------------------------------------------------- employees' accrual settings

CREATE OR REPLACE PROCEDURE spEmployeeLeaveGetAccrualDescription(IN p_employee_id INT, OUT p_description VARCHAR(400))
BEGIN
  DECLARE v_seniority DATETIME DEFAULT (SELECT COALESCE(`Seniority Begins`, DOH, CURDATE()) FROM Employee WHERE EmployeeID = p_employee_id);
  SELECT COALESCE(LEFT(CONCAT(l.Plan, ': ', GROUP_CONCAT(CONCAT(TRIM(TRAILING '.' FROM TRIM(TRAILING '0' FROM ROUND(r.Seconds / 3600, 2))),
           ' hours ', LOWER(pe.Period), ' of ', t.Type) ORDER BY t.`Order` SEPARATOR ', ')), 400), '')
    INTO p_description
    FROM EmployeeLeavePlan ep JOIN LeavePlan l ON l.PlanID = ep.PlanID JOIN LeaveRate r ON r.PlanID = ep.PlanID
    JOIN LeaveType t ON t.TypeID = r.TypeID JOIN Period pe ON pe.PeriodID = r.PeriodID & 2047
   WHERE ep.EmployeeID = p_employee_id AND ep.Start <= CURDATE() AND (ep.Stop IS NULL OR ep.Stop >= CURDATE())
     AND TIMESTAMPDIFF(MONTH, v_seniority, CURDATE()) >= r.`Start Month` AND TIMESTAMPDIFF(MONTH, v_seniority, CURDATE()) <= r.`Stop Month`
   GROUP BY l.PlanID, l.Plan;
  SET p_description = COALESCE(p_description, '');
END$$

-- A new seniority date moves the accruals when the employee has any.
CREATE OR REPLACE PROCEDURE spEmployeeWouldSeniorityChangeAffectAccrual(IN p_employee_id INT, IN p_seniority_day INT, OUT p_would_affect BOOL)
BEGIN
  SET p_would_affect = COALESCE((SELECT COALESCE(`Seniority Begins`, DOH) FROM Employee WHERE EmployeeID = p_employee_id), '1753-01-01')
      <> fnDayToDate(p_seniority_day)
    AND EXISTS (SELECT * FROM EmployeeLeave WHERE EmployeeID = p_employee_id AND Auto);
END$$

-- Keeps the accruals written so far: they become entries that recalculation leaves alone.
CREATE OR REPLACE PROCEDURE spEmployeeLockInAccrualBeforeSeniorityChange(IN p_employee_id INT, IN p_seniority_day INT)
BEGIN
  UPDATE EmployeeLeave SET Auto = 0, Note = IF(Note = '', 'Accrued before seniority change', Note)
   WHERE EmployeeID = p_employee_id AND Auto AND Effective <= CURDATE();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateLeaveAccrualMultiplier(IN p_employee_id INT, IN p_leave_accrual_multiplier DECIMAL(19,4), IN p_override INT)
BEGIN
  UPDATE Employee SET `Leave Accrual Multiplier` = COALESCE(p_leave_accrual_multiplier, 1), `Seconds per Day Override` = COALESCE(p_override, 0)
   WHERE EmployeeID = p_employee_id;
  CALL spLeaveAccrue(p_employee_id, NULL, NULL);
END$$

-- ---------------------------------------------------------------- FMLA

CREATE OR REPLACE PROCEDURE spFMLAInsert(IN p_employee_id INT, IN p_event_id INT, IN p_requested_day INT, IN p_status TINYINT UNSIGNED,
  IN p_authorized_day INT, IN p_authorized_by_employee_id INT, IN p_reason_for_denial VARCHAR(4000), IN p_first_requested_day INT,
  IN p_last_requested_day INT, IN p_waived BOOL, IN p_first_certified_day INT, IN p_last_certified_day INT, IN p_recertification_period_days INT,
  IN p_note VARCHAR(4000), IN p_first_day_off INT, IN p_anticipated_last_day_off INT, OUT p_fmla_id INT)
BEGIN
  INSERT INTO FMLA (EmployeeID, EventID, Requested) VALUES (p_employee_id, p_event_id, fnDayToDate(p_requested_day));
  SET p_fmla_id = LAST_INSERT_ID();
  CALL spFMLAUpdate(p_fmla_id, p_event_id, p_requested_day, p_status, p_authorized_day, p_authorized_by_employee_id, p_reason_for_denial,
    p_first_requested_day, p_last_requested_day, p_waived, p_first_certified_day, p_last_certified_day, p_recertification_period_days, p_note,
    p_first_day_off, p_anticipated_last_day_off);
END$$

CREATE OR REPLACE PROCEDURE spFMLAUpdate(IN p_fmla_id INT, IN p_event_id INT, IN p_requested_day INT, IN p_status TINYINT UNSIGNED,
  IN p_authorized_day INT, IN p_authorized_by_employee_id INT, IN p_reason_for_denial VARCHAR(4000), IN p_first_requested_day INT,
  IN p_last_requested_day INT, IN p_waived BOOL, IN p_first_certified_day INT, IN p_last_certified_day INT, IN p_recertification_period_days INT,
  IN p_note VARCHAR(4000), IN p_first_day_off INT, IN p_anticipated_last_day_off INT)
BEGIN
  UPDATE FMLA SET EventID = p_event_id, Requested = fnDayToDate(p_requested_day), Status = COALESCE(p_status, 0),
    Authorized = fnDayToDate(p_authorized_day), AuthorizedByEmployeeID = p_authorized_by_employee_id, `Reason for Denial` = COALESCE(p_reason_for_denial, ''),
    `Employer First Requested Certification` = fnDayToDate(p_first_requested_day), `Employer Last Requested Certification` = fnDayToDate(p_last_requested_day),
    `Employer Waived Certification` = COALESCE(p_waived, 0), `First Certified` = fnDayToDate(p_first_certified_day),
    `Last Certified` = fnDayToDate(p_last_certified_day), `Recertification Period Days` = COALESCE(p_recertification_period_days, 0),
    Note = COALESCE(p_note, ''), `First Day Off` = fnDayToDate(p_first_day_off), `Anticipated Last Day Off` = fnDayToDate(p_anticipated_last_day_off)
   WHERE FMLAID = p_fmla_id;
END$$

CREATE OR REPLACE PROCEDURE spFMLADelete(IN p_fmla_id INT)
BEGIN
  DELETE FROM FMLA WHERE FMLAID = p_fmla_id;
END$$

CREATE OR REPLACE PROCEDURE spFMLASelectWhere(IN p_fmla_id INT, IN p_batch_id INT, IN p_employee_id INT)
BEGIN
  SELECT f.FMLAID, f.EventID, f.Requested, f.Status, f.Authorized, f.AuthorizedByEmployeeID, f.`Reason for Denial`,
         f.`Employer First Requested Certification`, f.`Employer Last Requested Certification`, f.`Employer Waived Certification`,
         f.`First Certified`, f.`Last Certified`, f.`Recertification Period Days`, f.Note, f.`First Day Off`, f.`Anticipated Last Day Off`,
         f.EmployeeID, fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Employee Full Name`,
         IF(p_employee_id IS NULL, p.`List As`, CONCAT(DATE_FORMAT(f.Requested, '%c/%e/%Y'), ' ', q.Event)) AS `List As`, q.Event
    FROM FMLA f JOIN Person p ON p.PersonID = f.EmployeeID JOIN QualifyingEvent q ON q.EventID = f.EventID
   WHERE (p_fmla_id IS NULL OR f.FMLAID = p_fmla_id) AND (p_employee_id IS NULL OR f.EmployeeID = p_employee_id)
     AND (p_batch_id IS NULL OR f.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND fnLeaveReadable(f.EmployeeID)
   ORDER BY p.`List As`, f.Requested;
END$$

CREATE OR REPLACE PROCEDURE spFMLASelect(IN p_fmla_id INT)
BEGIN
  CALL spFMLASelectWhere(COALESCE(p_fmla_id, -1), NULL, NULL);
END$$

CREATE OR REPLACE PROCEDURE spFMLAList(IN p_batch_id INT)
BEGIN
  CALL spFMLASelectWhere(NULL, COALESCE(p_batch_id, -1), NULL);
END$$

CREATE OR REPLACE PROCEDURE spFMLAListAsItems(IN p_employee_id INT)
BEGIN
  CALL spFMLASelectWhere(NULL, NULL, COALESCE(p_employee_id, -1));
END$$

-- The employee's leaves of absence; Included marks those counted under this FMLA case.
CREATE OR REPLACE PROCEDURE spFMLAListUsedLeaves(IN p_fmla_id INT)
BEGIN
  SELECT COALESCE(s.Start, u.Requested) AS Start, COALESCE(s.Stop, u.Requested) AS Stop, fnInt(COALESCE(s.Seconds, 0)) AS Seconds, u.LeaveID, u.Note,
         fnBool(COALESCE(u.FMLAID = p_fmla_id, 0)) AS Included
    FROM EmployeeLeaveUsed u JOIN FMLA f ON f.EmployeeID = u.EmployeeID AND f.FMLAID = p_fmla_id
    LEFT JOIN (SELECT LeaveID, MIN(Day) Start, MAX(Day) Stop, SUM(Seconds) Seconds FROM EmployeeLeaveUsedItem GROUP BY LeaveID) s ON s.LeaveID = u.LeaveID
   WHERE u.Status <> 4 ORDER BY Start;
END$$

-- FMLA leave an employee took (leave on an FMLA case, or for a reason marked FMLA) in a period.
CREATE OR REPLACE FUNCTION fnFMLAUsed(p_employee_id INT, p_from DATETIME, p_to DATETIME) RETURNS INT READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
    LEFT JOIN Reason r ON r.ReasonID = u.ReasonID
    WHERE u.EmployeeID = p_employee_id AND (u.Status & 10) <> 0 AND (u.FMLAID IS NOT NULL OR COALESCE(r.FMLA, 0))
      AND i.Day BETWEEN p_from AND p_to), 0);
END$$

-- Twelve weeks (480 hours) in the twelve months before the first day off, less what was taken.
CREATE OR REPLACE PROCEDURE spFMLAGetRemaining(IN p_employee_id INT, IN p_first_day INT, OUT p_unscheduled_seconds INT, OUT p_last_day INT)
BEGIN
  DECLARE v_first DATETIME DEFAULT fnDayToDate(p_first_day);
  SET p_unscheduled_seconds = GREATEST(0, 1728000 - fnFMLAUsed(p_employee_id, v_first - INTERVAL 12 MONTH, v_first - INTERVAL 1 DAY));
  SET p_last_day = p_first_day + CEILING(p_unscheduled_seconds / 28800 * 7 / 5) - 1;
END$$

-- Eligibility: employees at the location, days employed, and hours worked in the last twelve months
-- (by the employment status, 40 hours a week; and from the time cards).
CREATE OR REPLACE PROCEDURE spLeaveStats(IN p_employee_id INT, IN p_requested_day INT, OUT p_location_size INT, OUT p_employment_days INT,
  OUT p_seconds_worked_status INT, OUT p_seconds_worked_time_cards INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_requested_day);
  DECLARE v_hired DATETIME;
  SELECT COALESCE(DOH, `Seniority Begins`) INTO v_hired FROM Employee WHERE EmployeeID = p_employee_id;
  SELECT COUNT(*) INTO p_location_size FROM Employee e WHERE e.Active
     AND e.LocationID <=> (SELECT LocationID FROM Employee WHERE EmployeeID = p_employee_id);
  SET p_employment_days = GREATEST(0, COALESCE(DATEDIFF(v_day, v_hired), 0));
  SET p_seconds_worked_status = fnInt(LEAST(p_employment_days, 365) / 7 * 144000);
  SET p_seconds_worked_time_cards = 0;
  IF EXISTS (SELECT * FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'EmployeeTime') THEN BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN END;
    SET @leave_stats_employee = p_employee_id, @leave_stats_day = v_day, @leave_stats_seconds = 0;
    PREPARE stmt FROM 'SELECT COALESCE(SUM(Seconds), 0) INTO @leave_stats_seconds FROM EmployeeTime WHERE EmployeeID = @leave_stats_employee
      AND `In` >= @leave_stats_day - INTERVAL 12 MONTH AND `In` < @leave_stats_day';
    EXECUTE stmt;
    DEALLOCATE PREPARE stmt;
    SET p_seconds_worked_time_cards = LEAST(@leave_stats_seconds, 2147483647);
  END; END IF;
END$$

CREATE OR REPLACE PROCEDURE spFMLASummarize(IN p_employee_id INT, IN p_requested_day INT, OUT p_location_size INT, OUT p_employment_days INT,
  OUT p_seconds_worked_status INT, OUT p_seconds_worked_time_cards INT, OUT p_meets50 BOOL)
BEGIN
  CALL spLeaveStats(p_employee_id, p_requested_day, p_location_size, p_employment_days, p_seconds_worked_status, p_seconds_worked_time_cards);
  SET p_meets50 = p_location_size >= 50;
END$$

CREATE OR REPLACE PROCEDURE spFMLASummarizeUnused(IN p_batch_id INT, IN p_day INT)
BEGIN
  SELECT p.`List As` AS Employee, x.X AS EmployeeID,
         fnInt(GREATEST(0, 1728000 - fnFMLAUsed(x.X, fnDayToDate(p_day) - INTERVAL 12 MONTH, fnDayToDate(p_day)))) AS Accumulated
    FROM TempX x JOIN Person p ON p.PersonID = x.X WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X) ORDER BY 1;
END$$

CREATE OR REPLACE PROCEDURE spFMLATopUsers(IN p_batch_id INT, IN p_top INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_top INT DEFAULT COALESCE(p_top, 2147483647);
  SELECT * FROM (SELECT p.`List As` AS Employee, x.X AS EmployeeID,
                        fnLeaveUnits(fnFMLAUsed(x.X, fnDayToDate(p_start_day), fnDayToDate(p_stop_day)), 0) AS Hours
                   FROM TempX x JOIN Person p ON p.PersonID = x.X WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X)) s
   WHERE Hours > 0 ORDER BY Hours DESC, Employee LIMIT v_top;
END$$

-- FMLA cases and hours of the batch's employees in the period by a group (Name, Cases, Hours).
CREATE OR REPLACE PROCEDURE spFMLASummaryBy(IN p_group VARCHAR(20), IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop_day);
  SELECT Name, fnInt(COUNT(DISTINCT FMLAID)) AS Cases, fnLeaveUnits(SUM(Seconds), 0) AS Hours FROM (
    SELECT COALESCE(CASE p_group
             WHEN 'Employee' THEN fnPersonListAs(f.EmployeeID) WHEN 'Event' THEN q.Event WHEN 'Manager' THEN fnPersonListAs(e.ManagerID)
             WHEN 'Position' THEN fnPeopleCompensationText(e.EmployeeID, 'job title')
             WHEN 'Department' THEN (SELECT Department FROM Department d WHERE d.DepartmentID = e.DepartmentID)
             WHEN 'Shift' THEN fnPeopleLookup('shift', e.ShiftID) WHEN 'Location' THEN (SELECT `List As` FROM Location l WHERE l.LocationID = e.LocationID)
             WHEN 'Division' THEN (SELECT Division FROM Division d WHERE d.DivisionID = e.DivisionID) END, '') AS Name,
           f.FMLAID, COALESCE((SELECT SUM(i.Seconds) FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
             WHERE u.FMLAID = f.FMLAID AND (u.Status & 10) <> 0 AND i.Day BETWEEN v_start AND v_stop), 0) AS Seconds
      FROM FMLA f JOIN Employee e ON e.EmployeeID = f.EmployeeID JOIN QualifyingEvent q ON q.EventID = f.EventID
     WHERE f.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(f.EmployeeID)
       AND f.Requested <= v_stop AND COALESCE(f.`Anticipated Last Day Off`, f.Requested) >= v_start) s
   GROUP BY Name ORDER BY Name;
END$$

CREATE OR REPLACE PROCEDURE spFMLASummaryEmployee(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Employee', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE `spFMLASummaryQualifying Event`(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Event', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spFMLASummaryManager(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Manager', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spFMLASummaryPosition(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Position', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spFMLASummaryDepartment(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Department', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spFMLASummaryShift(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Shift', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spFMLASummaryLocation(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Location', p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spFMLASummaryDivision(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN CALL spFMLASummaryBy('Division', p_batch_id, p_start_day, p_stop_day); END$$

DELIMITER ;
