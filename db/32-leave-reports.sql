-- Leave reports (MariaDB dialect, database IHR): summaries of used, earned, accumulated and
-- forfeited leave by a group and type, absence analysis, accrual summaries, incident counts and
-- the employee's leave summary. They read db/31's records; "Hrs" columns are hours, or days of
-- 8 hours when the caller asks for days.

DELIMITER $$

-- A pivot over tmpLeavePivot (K, N, TypeID, Seconds): one row per group and type, every group with
-- the same types in the same order, as the program's pivot of the rows needs.
CREATE OR REPLACE PROCEDURE spLeavePivot(IN p_key VARCHAR(30), IN p_name VARCHAR(30), IN p_days BOOL, IN p_extra TEXT)
BEGIN
  SET @leave_pivot_days = COALESCE(p_days, 0);
  SET @leave_pivot_sql = CONCAT('SELECT fnInt(g.K) AS `', p_key, '`, g.N AS `', p_name, '`, t.Type, ',
    'fnLeaveUnits(COALESCE(SUM(r.Seconds), 0), @leave_pivot_days) AS Hrs', COALESCE(CONCAT(', ', p_extra), ''),
    ' FROM (SELECT K, MIN(N) N FROM tmpLeavePivot GROUP BY K) g',
    ' CROSS JOIN (SELECT TypeID, Type, `Order` FROM LeaveType WHERE TypeID IN (SELECT TypeID FROM tmpLeavePivot WHERE Seconds IS NOT NULL)) t',
    ' LEFT JOIN tmpLeavePivot r ON r.K = g.K AND r.TypeID = t.TypeID',
    ' GROUP BY g.K, g.N, t.TypeID, t.Type, t.`Order` ORDER BY g.N, g.K, t.`Order`, t.TypeID');
  PREPARE stmt FROM @leave_pivot_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
  DROP TEMPORARY TABLE tmpLeavePivot;
END$$

-- Approved and posted leave of the batch's employees in the period by a group (UsedLeaveReportFlagEnum:
-- 1 days, 2 the accumulated balance at the end of the period instead).
CREATE OR REPLACE PROCEDURE spLeaveSummaryBy(IN p_group VARCHAR(20), IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop_day);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePivot (K INT, N VARCHAR(400), TypeID INT, Seconds BIGINT);
  INSERT INTO tmpLeavePivot
    SELECT COALESCE(CASE p_group WHEN 'Department' THEN e.DepartmentID WHEN 'Division' THEN e.DivisionID WHEN 'Employee' THEN e.EmployeeID
             WHEN 'Location' THEN e.LocationID WHEN 'Manager' THEN e.ManagerID WHEN 'Reason' THEN u.ReasonID WHEN 'Shift' THEN e.ShiftID
             ELSE DAYOFWEEK(i.Day) END, 0),
           COALESCE(CASE p_group WHEN 'Department' THEN (SELECT Department FROM Department d WHERE d.DepartmentID = e.DepartmentID)
             WHEN 'Division' THEN (SELECT Division FROM Division d WHERE d.DivisionID = e.DivisionID) WHEN 'Employee' THEN fnPersonListAs(e.EmployeeID)
             WHEN 'Location' THEN (SELECT `List As` FROM Location l WHERE l.LocationID = e.LocationID)
             WHEN 'Manager' THEN fnPersonListAs(e.ManagerID) WHEN 'Reason' THEN (SELECT Reason FROM Reason r WHERE r.ReasonID = u.ReasonID)
             WHEN 'Shift' THEN fnPeopleLookup('shift', e.ShiftID) ELSE DAYNAME(i.Day) END, '(none)'),
           i.TypeID, i.Seconds
      FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN Employee e ON e.EmployeeID = i.EmployeeID
     WHERE i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(i.EmployeeID) AND (u.Status & 10) <> 0
       AND i.Day BETWEEN v_start AND v_stop;
  IF p_group = 'Employee' THEN
    INSERT INTO tmpLeavePivot SELECT x.X, fnPersonListAs(x.X), NULL, NULL FROM TempX x WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X);
    IF (COALESCE(p_flags, 0) & 2) <> 0 THEN
      DELETE FROM tmpLeavePivot WHERE TypeID IS NOT NULL;
      INSERT INTO tmpLeavePivot SELECT x.X, fnPersonListAs(x.X), t.TypeID, fnLeaveBalance(x.X, t.TypeID, v_stop)
        FROM TempX x CROSS JOIN LeaveType t WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X) AND (t.Flags & 2) = 0;
    END IF;
  END IF;
  CALL spLeavePivot(CASE p_group WHEN 'Weekday' THEN 'WeekDayID' ELSE CONCAT(p_group, 'ID') END,
    CASE p_group WHEN 'Weekday' THEN 'WeekDay' ELSE p_group END, (COALESCE(p_flags, 0) & 1) <> 0, NULL);
END$$

CREATE OR REPLACE PROCEDURE spLeaveSummaryDepartment(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Department', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryDivision(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Division', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryEmployee(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Employee', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryLocation(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Location', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryManager(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Manager', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryReason(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Reason', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryShift(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Shift', p_flags, p_batch_id, p_start_day, p_stop_day); END$$
CREATE OR REPLACE PROCEDURE spLeaveSummaryWeekday(IN p_flags INT, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN SET p_authorized = fnLeaveBatchReadable(p_batch_id); CALL spLeaveSummaryBy('Weekday', p_flags, p_batch_id, p_start_day, p_stop_day); END$$

CREATE OR REPLACE PROCEDURE spLeaveSummaryListReportColumns()
BEGIN
  CALL spReportColumnList('spLeaveSummaryListReportColumns');
END$$

-- Earned leave of the batch's employees in the period, by employee and type.
CREATE OR REPLACE PROCEDURE spLeaveSummaryEmployeeEarned(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_days BOOL, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePivot (K INT, N VARCHAR(400), TypeID INT, Seconds BIGINT);
  INSERT INTO tmpLeavePivot SELECT x.X, fnPersonListAs(x.X), l.TypeID, l.Seconds FROM TempX x
    LEFT JOIN EmployeeLeave l ON l.EmployeeID = x.X AND l.Seconds > 0 AND l.Effective BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X);
  CALL spLeavePivot('EmployeeID', 'Employee', p_days, NULL);
END$$

-- The custom leave report: leave of the types in @custom (a type mask; all types when 0) taken in the period.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveCustomReport(IN p_batch_id INT, IN p_custom INT, IN p_start_day INT, IN p_stop_day INT,
  OUT p_authorized BOOL, OUT p_title VARCHAR(50))
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  SET p_title = LEFT(CONCAT('Leave Used', IF(COALESCE(p_custom, 0) = 0, '', CONCAT(': ', fnLeaveTypeNames(p_custom)))), 50);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePivot (K INT, N VARCHAR(400), TypeID INT, Seconds BIGINT);
  INSERT INTO tmpLeavePivot SELECT i.EmployeeID, fnPersonListAs(i.EmployeeID), i.TypeID, i.Seconds
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
   WHERE i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(i.EmployeeID) AND (u.Status & 10) <> 0
     AND (COALESCE(p_custom, 0) = 0 OR ((i.TypeID | i.AdvancedTypeMask) & p_custom) <> 0)
     AND i.Day BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day);
  CALL spLeavePivot('EmployeeID', 'Employee', 0, NULL);
END$$

-- Leave lost in the period: negative accrual entries (balances cut back to a limit or at a carryover), but for
-- the noted ones a type's carryover moves into another type.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveForefeited(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePivot (K INT, N VARCHAR(400), TypeID INT, Seconds BIGINT);
  INSERT INTO tmpLeavePivot SELECT l.EmployeeID, fnPersonListAs(l.EmployeeID), l.TypeID, -l.Seconds FROM EmployeeLeave l
   WHERE l.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(l.EmployeeID) AND l.Auto AND l.Seconds < 0 AND l.Note = ''
     AND l.Effective BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day);
  CALL spLeavePivot('EmployeeID', 'Employee', 0, NULL);
END$$

-- The annual accrual rates of the batch's employees on the day, by type (hours a year at each one's rate
-- of the plan), with the plan each is on.
CREATE OR REPLACE PROCEDURE spLeaveSummarizeAccrual(IN p_day INT, IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  SET @leave_pivot_day = fnDayToDate(p_day);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeavePivot (K INT, N VARCHAR(400), TypeID INT, Seconds BIGINT);
  INSERT INTO tmpLeavePivot SELECT x.X, fnPersonListAs(x.X), t.TypeID, (SELECT r.Seconds * fnLeaveRateFTE(x.X, r.RateID, @leave_pivot_day) * 7488000 DIV NULLIF(pe.Seconds, 0)
      FROM LeaveRate r JOIN Period pe ON pe.PeriodID = r.PeriodID & 2047 WHERE r.RateID = fnLeaveRateID(x.X, t.TypeID, @leave_pivot_day))
    FROM TempX x CROSS JOIN LeaveType t WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X) AND (t.Flags & 2) = 0;
  CALL spLeavePivot('EmployeeID', 'Employee', 0, 'COALESCE((SELECT l.Plan FROM EmployeeLeavePlan ep JOIN LeavePlan l ON l.PlanID = ep.PlanID
    WHERE ep.EmployeeID = g.K AND ep.Start <= @leave_pivot_day AND (ep.Stop IS NULL OR ep.Stop >= @leave_pivot_day) ORDER BY ep.Start DESC LIMIT 1), '''') AS Plan');
END$$

-- The rate of the employee's plan for the type on the day (for the seniority then); NULL when none.
CREATE OR REPLACE FUNCTION fnLeaveRateID(p_employee_id INT, p_type_id INT, p_day DATETIME) RETURNS INT READS SQL DATA
BEGIN
  DECLARE v_months INT DEFAULT (SELECT TIMESTAMPDIFF(MONTH, COALESCE(`Seniority Begins`, DOH, p_day), p_day) FROM Employee WHERE EmployeeID = p_employee_id);
  RETURN (SELECT r.RateID FROM EmployeeLeavePlan ep JOIN LeaveRate r ON r.PlanID = ep.PlanID
    WHERE ep.EmployeeID = p_employee_id AND r.TypeID = p_type_id AND ep.Start <= p_day AND (ep.Stop IS NULL OR ep.Stop >= p_day)
      AND v_months >= r.`Start Month` AND v_months <= r.`Stop Month` ORDER BY ep.Start DESC, r.`Start Month` DESC LIMIT 1);
END$$

-- The share of the rate the employee is credited on the day: the plan's FTE times the enrolment's FTE / Multiplier,
-- or 1 where the rate does not apply FTE (as spLeaveAccrue credits it).
CREATE OR REPLACE FUNCTION fnLeaveRateFTE(p_employee_id INT, p_rate_id INT, p_day DATETIME) RETURNS DECIMAL(19,8) READS SQL DATA
BEGIN
  RETURN (SELECT IF(r.Flags & 8, 1, ep.FTE * l.FTE) FROM LeaveRate r JOIN LeavePlan l ON l.PlanID = r.PlanID JOIN EmployeeLeavePlan ep ON ep.PlanID = r.PlanID
    WHERE r.RateID = p_rate_id AND ep.EmployeeID = p_employee_id AND ep.Start <= p_day AND (ep.Stop IS NULL OR ep.Stop >= p_day) ORDER BY ep.Start DESC LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spLeaveSummarizeAccrualForType(IN p_type_id INT, IN p_day INT, IN p_batch_id INT)
BEGIN
  SELECT p.`List As` AS Employee, x.X AS EmployeeID, fnInt(COALESCE(r.Seconds * fnLeaveRateFTE(x.X, r.RateID, fnDayToDate(p_day)), 0)) AS Rate,
         COALESCE(pe.Period, '') AS Period, r.PeriodID,
         fnInt(COALESCE(r.Seconds * fnLeaveRateFTE(x.X, r.RateID, fnDayToDate(p_day)) * 7488000 DIV NULLIF(pe.Seconds, 0), 0)) AS `Annualized Rate`
    FROM TempX x JOIN Person p ON p.PersonID = x.X
    LEFT JOIN LeaveRate r ON r.RateID = fnLeaveRateID(x.X, p_type_id, fnDayToDate(p_day)) LEFT JOIN Period pe ON pe.PeriodID = r.PeriodID & 2047
   WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X) ORDER BY p.`List As`;
END$$

-- Available (less approved leave scheduled after the day) and accumulated balances on the day,
-- by employee and type; @top keeps the employees with the most.
CREATE OR REPLACE PROCEDURE spLeaveSummarizeUnused(IN p_batch_id INT, IN p_day INT, IN p_days BOOL, IN p_top INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day);
  DECLARE v_top INT DEFAULT IF(COALESCE(p_top, 0) > 0, p_top, 2147483647);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveUnused (EmployeeID INT, Employee VARCHAR(400), TypeID INT, Type VARCHAR(50), `Order` INT,
    Accumulated INT, Scheduled INT);
  INSERT INTO tmpLeaveUnused SELECT x.X, fnPersonListAs(x.X), t.TypeID, t.Type, t.`Order`, fnLeaveBalance(x.X, t.TypeID, v_day),
      fnLeaveUsed(x.X, t.TypeID, v_day + INTERVAL 1 DAY, NULL, 2)
    FROM TempX x CROSS JOIN LeaveType t WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X) AND (t.Flags & 2) = 0;
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveUnusedTop (EmployeeID INT PRIMARY KEY);
  INSERT INTO tmpLeaveUnusedTop SELECT EmployeeID FROM tmpLeaveUnused GROUP BY EmployeeID ORDER BY SUM(Accumulated) DESC LIMIT v_top;
  SELECT u.EmployeeID, u.Employee, u.Type, fnLeaveUnits(u.Accumulated - u.Scheduled, p_days) AS Available,
         fnLeaveUnits(u.Accumulated, p_days) AS Accumulated
    FROM tmpLeaveUnused u JOIN tmpLeaveUnusedTop t ON t.EmployeeID = u.EmployeeID ORDER BY u.Employee, u.EmployeeID, u.`Order`, u.TypeID;
  DROP TEMPORARY TABLE tmpLeaveUnused;
  DROP TEMPORARY TABLE tmpLeaveUnusedTop;
END$$

-- One type in the period for each employee of the batch (Summary for One Type of Leave): the balance the
-- day before, used, earned and the balance at the end, in hours or days.
CREATE OR REPLACE PROCEDURE spLeaveSummarizeUnused3(IN p_batch_id INT, IN p_type_id INT, IN p_start INT, IN p_stop INT, IN p_days BOOL, OUT p_authorized BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(COALESCE(p_start, -2147483648));
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop);
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  SELECT p.`List As` AS Employee, x.X AS EmployeeID,
         fnLeaveUnits(fnLeaveBalance(x.X, p_type_id, v_start - INTERVAL 1 DAY), p_days) AS Previous,
         fnLeaveUnits(fnLeaveEarned(x.X, p_type_id, v_start, v_stop), p_days) AS Earned,
         fnLeaveUnits(fnLeaveUsed(x.X, p_type_id, v_start, v_stop, 10), p_days) AS Used,
         fnLeaveUnits(fnLeaveBalance(x.X, p_type_id, v_stop), p_days) AS Accumulated
    FROM TempX x JOIN Person p ON p.PersonID = x.X WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X)
   ORDER BY Employee;
END$$

-- The last three days the employee took leave of the type, up to the day ("May 5, Feb 4, Jan 3").
CREATE OR REPLACE FUNCTION fnLeaveRecent(p_employee_id INT, p_type_id INT, p_day DATETIME) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT GROUP_CONCAT(DATE_FORMAT(d.Day, '%b %e') ORDER BY d.Day DESC SEPARATOR ', ') FROM (
    SELECT i.Day FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
     WHERE i.EmployeeID = p_employee_id AND i.TypeID = p_type_id AND (u.Status & 10) <> 0 AND i.Day <= p_day
     ORDER BY i.Day DESC LIMIT 3) d), '');
END$$

-- The consolidated summary of one type for the batch's employees (columns as
-- spLeaveSummaryListReportColumns lists them): the balance at the end of the period (Available Hrs,
-- Accumulated Hrs), less what is scheduled after it (Accumulated, shown as Available Hrs), the annual accrual, the days
-- recently taken, and what was used in the period, this and last calendar year and the rolling year
-- (flag 1 leaves out employees who used none in the period).
CREATE OR REPLACE PROCEDURE spLeaveSummarizeUnused2(IN p_batch_id INT, IN p_type_id INT, IN p_day INT, IN p_start INT, IN p_flags INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start);
  DECLARE v_stop DATETIME DEFAULT LEAST(fnDayToDate(p_day), '9000-01-01');
  DECLARE v_year DATETIME DEFAULT MAKEDATE(YEAR(CURDATE()), 1);
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  SELECT * FROM (
  SELECT p.`List As` AS Employee, x.X AS EmployeeID,
         fnLeaveUnits(fnLeaveBalance(x.X, p_type_id, v_stop) - fnLeaveUsed(x.X, p_type_id, v_stop + INTERVAL 1 DAY, NULL, 2), 0) AS Accumulated,
         fnLeaveUnits(COALESCE((SELECT r.Seconds * fnLeaveRateFTE(x.X, r.RateID, LEAST(v_stop, CURDATE())) * 7488000 DIV NULLIF(pe.Seconds, 0)
           FROM LeaveRate r JOIN Period pe ON pe.PeriodID = r.PeriodID & 2047
           WHERE r.RateID = fnLeaveRateID(x.X, p_type_id, LEAST(v_stop, CURDATE()))), 0), 0) AS `Annualized Hrs`,
         fnLeaveUnits(fnLeaveBalance(x.X, p_type_id, v_stop), 0) AS `Available Hrs`,
         fnLeaveUnits(fnLeaveBalance(x.X, p_type_id, v_stop), 0) AS `Accumulated Hrs`,
         fnLeaveRecent(x.X, p_type_id, LEAST(v_stop, CURDATE())) AS Recent,
         fnLeaveUnits(fnLeaveUsed(x.X, p_type_id, v_stop + INTERVAL 1 DAY, NULL, 2), 0) AS `Scheduled Hrs`,
         fnLeaveUnits(fnLeaveUsed(x.X, p_type_id, v_start, v_stop, 10), 0) AS `Used Hrs`,
         fnLeaveUnits(fnLeaveUsed(x.X, p_type_id, v_year - INTERVAL 1 YEAR, v_year - INTERVAL 1 DAY, 10), 0) AS `Used Last Year Hrs`,
         fnLeaveUnits(fnLeaveUsed(x.X, p_type_id, CURDATE() - INTERVAL 1 YEAR + INTERVAL 1 DAY, CURDATE(), 10), 0) AS `Used Rolling Year Hrs`,
         fnLeaveUnits(fnLeaveUsed(x.X, p_type_id, v_year, v_year + INTERVAL 1 YEAR - INTERVAL 1 DAY, 10), 0) AS `Used This Year Hrs`
    FROM TempX x JOIN Person p ON p.PersonID = x.X WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X)) s
   WHERE (COALESCE(p_flags, 0) & 1) = 0 OR `Used Hrs` <> 0
   ORDER BY Employee;
END$$

-- The employee's leave by type: accrued on the day, scheduled after it and available, the rate, and what was
-- used and earned in this year, last year, the rolling year and the year to date.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveSummarizeAccrual2(IN p_employee_id INT, IN p_day INT, IN p_advanced BOOL, IN p_type_mask INT, IN p_days BOOL,
  IN p_this_year_start INT, IN p_this_year_stop INT, IN p_last_year_start INT, IN p_last_year_stop INT, IN p_rolling_start INT, IN p_rolling_stop INT,
  IN p_scheduled_start INT, IN p_scheduled_stop INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT fnDayToDate(p_day);
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveSummary AS
    SELECT t.Abbreviation, t.TypeID, t.Type, t.Flags, fnInt(t.Comp) AS FlagsRO, t.`Carryover Multiplier`, t.`Carryover Offset Days`,
           t.`Carryover Limit Seconds`, t.CarryoverTargetLeaveTypeID, t.`Order`,
           fnInt(fnLeaveUsed(p_employee_id, t.TypeID, v_day + INTERVAL 1 DAY, fnDayToDate(p_scheduled_stop), 2)) AS Scheduled,
           fnInt(fnLeaveBalance(p_employee_id, t.TypeID, v_day)) AS Accumulated,
           fnInt(COALESCE(r.Seconds * fnLeaveRateFTE(p_employee_id, r.RateID, v_day), 0)) AS Rate, COALESCE(pe.Period, '') AS Period, r.PeriodID,
           fnInt(COALESCE(r.Seconds * fnLeaveRateFTE(p_employee_id, r.RateID, v_day) * 7488000 DIV NULLIF(pe.Seconds, 0), 0)) AS `Annualized Rate`,
           fnInt(fnLeaveUsed(p_employee_id, t.TypeID, fnDayToDate(p_last_year_start), fnDayToDate(p_last_year_stop), 10)) AS `Used Last Year`,
           fnInt(fnLeaveUsed(p_employee_id, t.TypeID, fnDayToDate(p_this_year_start), fnDayToDate(p_this_year_stop), 10)) AS `Used This Year`,
           fnInt(fnLeaveUsed(p_employee_id, t.TypeID, fnDayToDate(p_rolling_start), fnDayToDate(p_rolling_stop), 10)) AS `Used Rolling Year`,
           fnInt(fnLeaveUsed(p_employee_id, t.TypeID, fnDayToDate(p_this_year_start), LEAST(v_day, CURDATE()), 10)) AS `Used YTD`,
           fnInt(fnLeaveEarned(p_employee_id, t.TypeID, fnDayToDate(p_this_year_start), LEAST(v_day, CURDATE()))) AS `Earned YTD`,
           fnInt(fnLeaveEarned(p_employee_id, t.TypeID, fnDayToDate(p_this_year_start), fnDayToDate(p_this_year_stop))) AS `Earned This Year`,
           fnInt(fnLeaveBalance(p_employee_id, t.TypeID, fnDayToDate(p_last_year_stop))) AS `Accumulated Last Year`
      FROM LeaveType t LEFT JOIN LeaveRate r ON r.RateID = fnLeaveRateID(p_employee_id, t.TypeID, v_day) LEFT JOIN Period pe ON pe.PeriodID = r.PeriodID & 2047
     WHERE (p_advanced IS NULL OR ((t.Flags & 2) <> 0) = p_advanced) AND (COALESCE(p_type_mask, 0) = 0 OR (t.TypeID & p_type_mask) <> 0);
  SELECT s.*, fnInt(s.Accumulated - s.Scheduled) AS Available,
         fnLeaveUnits(`Annualized Rate`, p_days) AS `Annualized Hrs`, fnLeaveUnits(Accumulated, p_days) AS `Accumulated Hrs`,
         fnLeaveUnits(Accumulated - Scheduled, p_days) AS `Available Hrs`, fnLeaveUnits(`Used Last Year`, p_days) AS `Used Last Year Hrs`,
         fnLeaveUnits(`Used This Year`, p_days) AS `Used This Year Hrs`, fnLeaveUnits(`Used Rolling Year`, p_days) AS `Used Rolling Year Hrs`,
         fnLeaveUnits(Scheduled, p_days) AS `Scheduled Hrs`, fnLeaveUnits(`Used YTD`, p_days) AS `Used YTD Hrs`,
         fnLeaveUnits(`Earned This Year`, p_days) AS `Earned This Year Hrs`, fnLeaveUnits(`Earned YTD`, p_days) AS `Earned YTD Hrs`,
         fnLeaveUnits(`Accumulated Last Year`, p_days) AS `Accumulated Last Year Hrs`, fnLeaveUnits(Rate, p_days) AS `Rate Hrs`
    FROM tmpLeaveSummary s ORDER BY s.`Order`, s.TypeID;
  DROP TEMPORARY TABLE tmpLeaveSummary;
END$$

-- The same for calendar years, the rolling year to the day and what is scheduled after the day.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveSummarizeAccrual(IN p_employee_id INT, IN p_day INT, IN p_advanced BOOL, IN p_type_mask INT, IN p_days BOOL)
BEGIN
  DECLARE v_year_start INT DEFAULT fnDateToDay(MAKEDATE(YEAR(CURDATE()), 1));
  CALL spEmployeeLeaveSummarizeAccrual2(p_employee_id, p_day, p_advanced, p_type_mask, p_days,
    v_year_start, fnDateToDay(MAKEDATE(YEAR(CURDATE()) + 1, 1)) - 1, fnDateToDay(MAKEDATE(YEAR(CURDATE()) - 1, 1)), v_year_start - 1,
    p_day - 364, p_day, fnDateToDay(CURDATE()) + 1, 2147483647);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeLeaveSummarizeLAPEnrollment(IN p_batch_id INT)
BEGIN
  SELECT p.`List As` AS Employee, x.X AS EmployeeID,
         COALESCE((SELECT l.Plan FROM EmployeeLeavePlan ep JOIN LeavePlan l ON l.PlanID = ep.PlanID WHERE ep.EmployeeID = x.X
           AND ep.Start <= CURDATE() AND (ep.Stop IS NULL OR ep.Stop >= CURDATE()) ORDER BY ep.Start DESC LIMIT 1), '') AS Enrollment
    FROM TempX x JOIN Person p ON p.PersonID = x.X WHERE x.BatchID = p_batch_id ORDER BY p.`List As`;
END$$

-- Unpaid leave taken in the period.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedListUnpaid(IN p_batch_id INT, IN p_start INT, IN p_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  SELECT p.`List As` AS Employee, i.Day AS Date, t.Type, fnLeaveUnits(i.Seconds, 0) AS Hours, COALESCE(r.Reason, '') AS Reason, u.Note
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN LeaveType t ON t.TypeID = i.TypeID
    JOIN Person p ON p.PersonID = i.EmployeeID LEFT JOIN Reason r ON r.ReasonID = u.ReasonID
   WHERE i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(i.EmployeeID) AND (u.Status & 10) <> 0
     AND (t.Flags & 1) = 0 AND i.Day BETWEEN fnDayToDate(p_start) AND fnDayToDate(p_stop)
   ORDER BY p.`List As`, i.Day;
END$$

-- Who took the most leave in the period.
CREATE OR REPLACE PROCEDURE spEmployeeMostAbsent(IN p_batch_id INT, IN p_top INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  DECLARE v_top INT DEFAULT COALESCE(p_top, 2147483647);
  SELECT fnPersonListAs(i.EmployeeID) AS Employee, i.EmployeeID, fnLeaveUnits(SUM(i.Seconds), 0) AS Hours,
         fnInt(COUNT(DISTINCT i.LeaveID)) AS Incidents
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
   WHERE i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND (u.Status & 10) <> 0
     AND i.Day BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   GROUP BY i.EmployeeID ORDER BY Hours DESC, Employee LIMIT v_top;
END$$

-- Leaves of absence of the types per month of the year, one row per type.
CREATE OR REPLACE PROCEDURE spUsedLeaveCountIncidents(IN p_year INT, IN p_type_mask INT, IN p_batch_id INT)
BEGIN
  SELECT t.Type, fnInt(COUNT(DISTINCT IF(m.M = 1, m.LeaveID, NULL))) AS Jan, fnInt(COUNT(DISTINCT IF(m.M = 2, m.LeaveID, NULL))) AS Feb,
         fnInt(COUNT(DISTINCT IF(m.M = 3, m.LeaveID, NULL))) AS Mar, fnInt(COUNT(DISTINCT IF(m.M = 4, m.LeaveID, NULL))) AS Apr,
         fnInt(COUNT(DISTINCT IF(m.M = 5, m.LeaveID, NULL))) AS May, fnInt(COUNT(DISTINCT IF(m.M = 6, m.LeaveID, NULL))) AS Jun,
         fnInt(COUNT(DISTINCT IF(m.M = 7, m.LeaveID, NULL))) AS Jul, fnInt(COUNT(DISTINCT IF(m.M = 8, m.LeaveID, NULL))) AS Aug,
         fnInt(COUNT(DISTINCT IF(m.M = 9, m.LeaveID, NULL))) AS Sep, fnInt(COUNT(DISTINCT IF(m.M = 10, m.LeaveID, NULL))) AS Oct,
         fnInt(COUNT(DISTINCT IF(m.M = 11, m.LeaveID, NULL))) AS Nov, fnInt(COUNT(DISTINCT IF(m.M = 12, m.LeaveID, NULL))) AS `Dec`,
         t.`Order`
    FROM LeaveType t LEFT JOIN (
      SELECT i.TypeID, i.AdvancedTypeMask, i.LeaveID, MONTH(i.Day) M FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
       WHERE YEAR(i.Day) = p_year AND (u.Status & 10) <> 0
         AND (p_batch_id IS NULL OR i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))) m
      ON m.TypeID = t.TypeID OR (m.AdvancedTypeMask & t.TypeID) <> 0
   WHERE (COALESCE(p_type_mask, 0) = 0 OR (t.TypeID & p_type_mask) <> 0)
   GROUP BY t.TypeID, t.Type, t.`Order` ORDER BY t.`Order`, t.TypeID;
END$$

-- Leave of the batch's employees in the week from @start_date, by employee, day and type.
CREATE OR REPLACE PROCEDURE spEmployeeLeaveUsedCalculateFilter(IN p_batch_id INT, IN p_start_date DATETIME, IN p_group_by SMALLINT, IN p_work_week INT,
  IN p_work_week_year INT)
BEGIN
  SELECT p.`List As` AS Employee, i.EmployeeID, i.Day AS Date, t.Type, fnLeaveUnits(i.Seconds, 0) AS Hours, fnLOAStatusText(u.Status) AS Status
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN LeaveType t ON t.TypeID = i.TypeID
    JOIN Person p ON p.PersonID = i.EmployeeID
   WHERE i.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnLeaveReadable(i.EmployeeID) AND (u.Status & 10) <> 0
     AND i.Day >= DATE(p_start_date) AND i.Day < DATE(p_start_date) + INTERVAL 7 DAY
   ORDER BY p.`List As`, i.Day, t.`Order`;
END$$

-- Absence analysis over the last year: incidents (leaves of absence), share of working time lost
-- (2080 hours a year), hours per incident and per week, and the Bradford factor (incidents squared
-- times days lost). @sort: 0 name, 1 lost hours, 2 incidents, 3 Bradford factor.
CREATE OR REPLACE PROCEDURE spLeaveAnalysis(IN p_key VARCHAR(30), IN p_name VARCHAR(30), IN p_ongoing BOOL, IN p_type_or_mask INT, IN p_sort TINYINT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveAnalysis AS
    SELECT a.K, MIN(a.N) AS N, COUNT(DISTINCT a.LeaveID) AS Incidents, COALESCE(SUM(a.Seconds), 0) AS Seconds
      FROM tmpLeaveAnalysisRow a GROUP BY a.K;
  SET @leave_analysis_sql = CONCAT('SELECT fnInt(K) AS `', p_key, '`, N AS `', p_name, '`, fnInt(Incidents) AS Incidents, ',
    'CAST(Seconds / 3600 / 2080 * 100 AS DECIMAL(19,4)) AS `Percent Working Time Lost`, ',
    'CAST(IF(Incidents = 0, 0, Seconds / 3600 / Incidents) AS DECIMAL(19,4)) AS `Avg Hours per Incident`, ',
    'CAST(Incidents * Incidents * Seconds / 28800 AS DECIMAL(19,4)) AS `Bradford Factor`, ',
    'CAST(Seconds / 3600 / 52 AS DECIMAL(19,4)) AS `Lost Hours per Week` FROM tmpLeaveAnalysis ORDER BY ',
    CASE COALESCE(p_sort, 0) WHEN 1 THEN 'Seconds DESC, N' WHEN 2 THEN 'Incidents DESC, N' WHEN 3 THEN 'Incidents * Incidents * Seconds DESC, N' ELSE 'N' END);
  PREPARE stmt FROM @leave_analysis_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
  DROP TEMPORARY TABLE tmpLeaveAnalysis;
  DROP TEMPORARY TABLE tmpLeaveAnalysisRow;
END$$

CREATE OR REPLACE PROCEDURE spLeaveAnalysisRows(IN p_ongoing BOOL, IN p_type_or_mask INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveAnalysisRow (EmployeeID INT, DepartmentID INT NULL, ManagerID INT NULL, LeaveID INT NULL,
    Seconds INT NOT NULL DEFAULT 0, K INT NOT NULL DEFAULT 0, N VARCHAR(400) NOT NULL DEFAULT '');
  INSERT INTO tmpLeaveAnalysisRow (EmployeeID, DepartmentID, ManagerID, LeaveID, Seconds)
    SELECT e.EmployeeID, e.DepartmentID, e.ManagerID, i.LeaveID, i.Seconds
      FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN Employee e ON e.EmployeeID = i.EmployeeID
     WHERE (u.Status & 10) <> 0 AND i.Day > CURDATE() - INTERVAL 1 YEAR AND i.Day <= CURDATE() AND fnLeaveReadable(i.EmployeeID)
       AND (COALESCE(p_type_or_mask, 0) = 0 OR ((i.TypeID | i.AdvancedTypeMask) & p_type_or_mask) <> 0)
       AND (p_ongoing IS NULL OR e.`Ongoing Condition` = p_ongoing);
END$$

CREATE OR REPLACE PROCEDURE spLeaveAnalysisByEmployee(IN p_batch_id INT, IN p_ongoing BOOL, IN p_type_or_mask INT, IN p_total BOOL, IN p_sort TINYINT,
  OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnLeaveBatchReadable(p_batch_id);
  CALL spLeaveAnalysisRows(p_ongoing, p_type_or_mask);
  DELETE FROM tmpLeaveAnalysisRow WHERE EmployeeID NOT IN (SELECT X FROM TempX WHERE BatchID = p_batch_id);
  UPDATE tmpLeaveAnalysisRow SET K = EmployeeID, N = fnPersonListAs(EmployeeID);
  INSERT INTO tmpLeaveAnalysisRow (EmployeeID, LeaveID, Seconds, K, N)
    SELECT x.X, NULL, 0, x.X, fnPersonListAs(x.X) FROM TempX x WHERE x.BatchID = p_batch_id AND fnLeaveReadable(x.X)
       AND (p_ongoing IS NULL OR EXISTS (SELECT * FROM Employee e WHERE e.EmployeeID = x.X AND e.`Ongoing Condition` = p_ongoing));
  -- @total adds a row for all of them to the row for each.
  IF COALESCE(p_total, 0) THEN
    CREATE OR REPLACE TEMPORARY TABLE tmpLeaveAnalysisTotal AS SELECT EmployeeID, LeaveID, Seconds FROM tmpLeaveAnalysisRow;
    INSERT INTO tmpLeaveAnalysisRow (EmployeeID, LeaveID, Seconds, K, N) SELECT EmployeeID, LeaveID, Seconds, 0, 'Total' FROM tmpLeaveAnalysisTotal;
    DROP TEMPORARY TABLE tmpLeaveAnalysisTotal;
  END IF;
  CALL spLeaveAnalysis('EmployeeID', 'Employee', p_ongoing, p_type_or_mask, p_sort);
END$$

-- Adds a row for all the groups to the row for each (key -1, as 0 is the group of none).
CREATE OR REPLACE PROCEDURE spLeaveAnalysisTotal()
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpLeaveAnalysisTotal AS SELECT EmployeeID, LeaveID, Seconds FROM tmpLeaveAnalysisRow;
  INSERT INTO tmpLeaveAnalysisRow (EmployeeID, LeaveID, Seconds, K, N) SELECT EmployeeID, LeaveID, Seconds, -1, 'Total' FROM tmpLeaveAnalysisTotal;
  DROP TEMPORARY TABLE tmpLeaveAnalysisTotal;
END$$

CREATE OR REPLACE PROCEDURE spLeaveAnalysisByDepartment(IN p_department_id INT, IN p_ongoing BOOL, IN p_sort TINYINT, IN p_type_or_mask INT,
  OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM Employee WHERE (p_department_id IS NULL OR DepartmentID = p_department_id) AND NOT fnLeaveReadable(EmployeeID));
  CALL spLeaveAnalysisRows(p_ongoing, p_type_or_mask);
  DELETE FROM tmpLeaveAnalysisRow WHERE p_department_id IS NOT NULL AND NOT (DepartmentID <=> p_department_id);
  UPDATE tmpLeaveAnalysisRow SET K = COALESCE(DepartmentID, 0),
    N = COALESCE((SELECT Department FROM Department d WHERE d.DepartmentID = tmpLeaveAnalysisRow.DepartmentID), '(none)');
  CALL spLeaveAnalysisTotal();
  CALL spLeaveAnalysis('DepartmentID', 'Department', p_ongoing, p_type_or_mask, p_sort);
END$$

CREATE OR REPLACE PROCEDURE spLeaveAnalysisByManager(IN p_manager_id INT, IN p_ongoing BOOL, IN p_type_or_mask INT, IN p_sort TINYINT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM Employee WHERE (p_manager_id IS NULL OR ManagerID = p_manager_id) AND NOT fnLeaveReadable(EmployeeID));
  CALL spLeaveAnalysisRows(p_ongoing, p_type_or_mask);
  DELETE FROM tmpLeaveAnalysisRow WHERE p_manager_id IS NOT NULL AND NOT (ManagerID <=> p_manager_id);
  UPDATE tmpLeaveAnalysisRow SET K = COALESCE(ManagerID, 0), N = IF(ManagerID IS NULL, '(none)', fnPersonListAs(ManagerID));
  CALL spLeaveAnalysisTotal();
  CALL spLeaveAnalysis('ManagerID', 'Manager', p_ongoing, p_type_or_mask, p_sort);
END$$

-- Sample leave for trying the program: a few approved days off of each paid type for every active
-- employee over the last year.
CREATE OR REPLACE PROCEDURE spLeaveCreateRandomData()
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_employee_id, v_type_id, v_leave_id, v_n, v_item_id INT;
  DECLARE v_day DATETIME;
  DECLARE v_cur CURSOR FOR SELECT e.EmployeeID, t.TypeID FROM Employee e CROSS JOIN LeaveType t WHERE e.Active AND (t.Flags & 3) = 1;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  OPEN v_cur;
  pairs: LOOP
    FETCH v_cur INTO v_employee_id, v_type_id;
    IF v_done THEN LEAVE pairs; END IF;
    SET v_n = 1 + FLOOR(RAND() * 3);
    WHILE v_n > 0 DO
      SET v_day = CURDATE() - INTERVAL FLOOR(RAND() * 365) DAY;
      IF DAYOFWEEK(v_day) NOT IN (1, 7) AND NOT EXISTS (SELECT * FROM EmployeeLeaveUsedItem WHERE EmployeeID = v_employee_id AND TypeID = v_type_id AND Day = v_day) THEN
        INSERT INTO EmployeeLeaveUsed (EmployeeID, Status, Requested, Authorized) VALUES (v_employee_id, 2, v_day - INTERVAL 14 DAY, v_day - INTERVAL 7 DAY);
        SET v_leave_id = LAST_INSERT_ID();
        CALL spEmployeeLeaveUsedItemInsert(v_leave_id, fnDateToDay(v_day), 28800, v_type_id, 0, NULL, v_item_id);
      END IF;
      SET v_n = v_n - 1;
    END WHILE;
  END LOOP;
  CLOSE v_cur;
END$$

DELIMITER ;
