-- Timecard reports (MariaDB dialect, database IHR): the timecard list and the hourly timecard (a row a
-- day), the punch analysis, the time summary by group, hours per project, and the timecard
-- summaries by employee and by day with the employees' columns. Loaded after db/51 (EmployeeTime).
-- Time type masks (the summaries', the punch analysis' and the time summary's) name the types to include.

INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spEmployeeTimeList5ReportColumns', 1, 'Row', 'Employee', 'Smith, John', ''),
  ('spEmployeeTimeList5ReportColumns', -1, 'vIn', 'Actual In', '8:00 AM', 'Time'),
  ('spEmployeeTimeList5ReportColumns', -2, 'vOut', 'Actual Out', '5:00 PM', 'Time'),
  ('spEmployeeTimeList5ReportColumns', -5, 'vHours', 'Hours', '8.00', 'Time'),
  ('spEmployeeTimeList5ReportColumns', -6, 'vBreak', 'Break', '1.00', 'Time'),
  ('spEmployeeTimeList5ReportColumns', 6, 'Employee Number', 'Employee #', '1001', 'Employee'),
  ('spEmployeeTimeList5ReportColumns', 7, 'Department', 'Department', 'Sales', 'Employee');

DELIMITER $$

-- The time and leave of the employees in tmpTimeEmployee from start to stop, an entry a row, in
-- tmpTimeEntry: hours split the way the timecard reports total them.
CREATE OR REPLACE PROCEDURE spTimePrepareEntries(IN p_start DATETIME, IN p_stop DATETIME, IN p_paid_leave BOOL, IN p_unpaid_leave BOOL)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeEntry (
    ItemID INT NULL, EmployeeID INT NOT NULL, Day DATETIME NOT NULL, `In` DATETIME NULL, `Out` DATETIME NULL, Seconds INT NOT NULL,
    TypeID INT NOT NULL, StatusID INT NOT NULL, ProjectID INT NULL, Changed BOOL NOT NULL DEFAULT 0, IsLeave BOOL NOT NULL DEFAULT 0,
    `OT Hours` DECIMAL(19,4) NOT NULL DEFAULT 0, `NonOT Hours` DECIMAL(19,4) NOT NULL DEFAULT 0, `Paid NonOT Hours` DECIMAL(19,4) NOT NULL DEFAULT 0,
    `Total Paid Hours` DECIMAL(19,4) NOT NULL DEFAULT 0, `Pending Timecard Hours` DECIMAL(19,4) NOT NULL DEFAULT 0,
    `Pending Paid Leave Hours` DECIMAL(19,4) NOT NULL DEFAULT 0, `Paid Leave Hours` DECIMAL(19,4) NOT NULL DEFAULT 0,
    `Unpaid Leave Hours` DECIMAL(19,4) NOT NULL DEFAULT 0, `Holiday Hours` DECIMAL(19,4) NOT NULL DEFAULT 0,
    KEY (EmployeeID, Day));
  INSERT INTO tmpTimeEntry (ItemID, EmployeeID, Day, `In`, `Out`, Seconds, TypeID, StatusID, ProjectID, Changed, `OT Hours`, `NonOT Hours`,
                            `Paid NonOT Hours`, `Total Paid Hours`, `Pending Timecard Hours`, `Holiday Hours`)
  SELECT t.ItemID, t.EmployeeID, DATE(t.`In`), t.`In`, t.`Out`, t.Seconds, t.TypeID, t.StatusID, t.ProjectID,
         t.`Original In` IS NOT NULL OR t.`Original Out` IS NOT NULL,
         IF((ty.Flags & 2) <> 0, fnTimeHours(t.Seconds), 0), IF((ty.Flags & 2) = 0, fnTimeHours(t.Seconds), 0),
         IF((ty.Flags & 66) = 0, fnTimeHours(t.Seconds), 0), IF((ty.Flags & 64) = 0, fnTimeHours(t.Seconds), 0),
         IF(t.StatusID = 8, fnTimeHours(t.Seconds), 0), IF((ty.Flags & 16) <> 0, fnTimeHours(t.Seconds), 0)
    FROM EmployeeTime t JOIN tmpTimeEmployee e ON e.EmployeeID = t.EmployeeID JOIN TimeType ty ON ty.TypeID = t.TypeID
   WHERE t.StatusID <> 2 AND t.`In` >= p_start AND DATE(t.`In`) <= p_stop;
  INSERT INTO tmpTimeEntry (EmployeeID, Day, `In`, Seconds, TypeID, StatusID, IsLeave, `Total Paid Hours`, `Pending Paid Leave Hours`,
                            `Paid Leave Hours`, `Unpaid Leave Hours`)
  SELECT i.EmployeeID, i.Day, i.Day, i.Seconds, i.TypeID, IF(u.Status = 1, 8, 1), 1,
         IF((l.Flags & 1) <> 0 AND u.Status <> 1, fnTimeHours(i.Seconds), 0), IF((l.Flags & 1) <> 0 AND u.Status = 1, fnTimeHours(i.Seconds), 0),
         IF((l.Flags & 1) <> 0 AND u.Status <> 1, fnTimeHours(i.Seconds), 0), IF((l.Flags & 1) = 0, fnTimeHours(i.Seconds), 0)
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN LeaveType l ON l.TypeID = i.TypeID
    JOIN tmpTimeEmployee e ON e.EmployeeID = i.EmployeeID
   WHERE (u.Status & 11) <> 0 AND i.Day BETWEEN p_start AND p_stop
     AND IF((l.Flags & 1) <> 0, COALESCE(p_paid_leave, 1), COALESCE(p_unpaid_leave, 1));
END$$

-- The timecard list: an employee's entries (and leave when asked) with the hours the report totals.
CREATE OR REPLACE PROCEDURE spEmployeeTimeList2(IN p_employee_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_include_paid_leave BOOL,
  IN p_include_unpaid_leave BOOL)
BEGIN
  DECLARE v_authorized BOOL;
  CALL spTimePrepareEmployees(NULL, p_employee_id, v_authorized);
  CALL spTimePrepareEntries(fnDayToDate(p_start_day), fnDayToDate(p_stop_day), COALESCE(p_include_paid_leave, 0), COALESCE(p_include_unpaid_leave, 0));
  SELECT x.ItemID, x.EmployeeID, x.`In`, x.`Out`, x.Seconds, fnTimeHours(x.Seconds) AS Hrs, x.`Total Paid Hours` AS `Paid Hrs`,
         fnTimeHours(x.Seconds) AS `Total Hrs`, x.TypeID, CAST(COALESCE(t.Type, l.Type, '') AS CHAR(50)) AS Type, x.StatusID,
         CAST(COALESCE(v.Status, IF(x.StatusID = 8, 'Pending', 'Approved')) AS CHAR(50)) AS Status, x.ProjectID,
         CAST(fnTimeProject(x.ProjectID, 'project') AS CHAR(100)) AS Project, CAST(fnTimeProject(x.ProjectID, 'number') AS CHAR(100)) AS `Project Number`,
         CAST(fnTimeProject(x.ProjectID, 'class') AS CHAR(100)) AS `Project Class`, COALESCE(v.`Billing Rate`, 0) AS `Billing Rate`,
         COALESCE(v.`Fixed Billing`, 0) AS `Fixed Billing`, COALESCE(v.`Pay Rate`, 0) AS `Pay Rate`, COALESCE(v.`Fixed Pay`, 0) AS `Fixed Pay`,
         fnInt(COALESCE(v.`Odometer Start`, 0)) AS `Odometer Start`, fnInt(COALESCE(v.`Odometer Stop`, 0)) AS `Odometer Stop`,
         fnInt(COALESCE(v.Mileage, 0)) AS Mileage, CAST(COALESCE(v.`Employee Comment`, '') AS CHAR(50)) AS `Employee Comment`,
         CAST(COALESCE(v.`Manager Comment`, '') AS CHAR(50)) AS `Manager Comment`, CAST(COALESCE(v.SourceIn, '') AS CHAR(50)) AS SourceIn,
         CAST(COALESCE(v.SourceOut, '') AS CHAR(50)) AS SourceOut, v.`GMT+Hours`, fnTimeWeekStart(x.Day) AS `Week Start`,
         fnTimePayrollStart(x.Day) AS `Payroll Start`, x.`OT Hours`, x.`NonOT Hours`, x.`Paid NonOT Hours`, CAST(0 AS DECIMAL(19,4)) AS `X2 Hours`,
         x.`Total Paid Hours`, x.`Paid Leave Hours`, x.`Pending Paid Leave Hours`, x.`Pending Timecard Hours`, x.`Unpaid Leave Hours`, x.`Holiday Hours`
    FROM tmpTimeEntry x LEFT JOIN vwEmployeeTimeSelect v ON v.ItemID = x.ItemID
    LEFT JOIN TimeType t ON t.TypeID = x.TypeID AND NOT x.IsLeave LEFT JOIN LeaveType l ON l.TypeID = x.TypeID AND x.IsLeave
   ORDER BY x.`In`, x.ItemID;
  DROP TEMPORARY TABLE tmpTimeEntry;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

-- The hourly timecard: a row a day for each employee (of the batch, or the one employee) with the
-- first five entries' ins, outs and hours and the day's totals (EmployeeTimeDayPerRowFlagEnum 1:
-- no rows for days without time or leave).
CREATE OR REPLACE PROCEDURE spEmployeeTimeList3(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_flags INT, IN p_employee_id INT,
  OUT p_authorized BOOL, OUT p_employees_returned INT)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop_day);
  CALL spTimePrepareEmployees(IF(p_employee_id IS NULL, p_batch_id, NULL), p_employee_id, p_authorized);
  SET p_employees_returned = (SELECT COUNT(*) FROM tmpTimeEmployee);
  CALL spTimePrepareDays(v_start, v_stop);
  CALL spTimePrepareEntries(v_start, v_stop, 1, 1);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeCell AS
  SELECT x.*, ROW_NUMBER() OVER (PARTITION BY x.EmployeeID, x.Day ORDER BY x.`In`, x.ItemID) AS n FROM tmpTimeEntry x WHERE NOT x.IsLeave;
  SELECT d.Day AS Date, e.EmployeeID AS EID, fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Full Name`,
         MAX(IF(c.n = 1, c.`In`, NULL)) AS In1, MAX(IF(c.n = 1, c.`Out`, NULL)) AS Out1, fnTimeHours(SUM(IF(c.n = 1, c.Seconds, 0))) AS Hours1,
         fnInt(MAX(IF(c.n = 1, c.ItemID, NULL))) AS OriginalTimeItemID1, fnBool(MAX(IF(c.n = 1, c.Changed, 0))) AS Changed1,
         fnBool(MAX(IF(c.n = 1, c.StatusID = 8, 0))) AS Pending1, fnInt(COALESCE(MAX(IF(c.n = 1, c.StatusID, NULL)), 1)) AS StatusID1,
         fnInt(MAX(IF(c.n = 1, c.ProjectID, NULL))) AS ProjectID1,
         MAX(IF(c.n = 2, c.`In`, NULL)) AS In2, MAX(IF(c.n = 2, c.`Out`, NULL)) AS Out2, fnTimeHours(SUM(IF(c.n = 2, c.Seconds, 0))) AS Hours2,
         fnInt(MAX(IF(c.n = 2, c.ItemID, NULL))) AS OriginalTimeItemID2, fnBool(MAX(IF(c.n = 2, c.Changed, 0))) AS Changed2,
         fnBool(MAX(IF(c.n = 2, c.StatusID = 8, 0))) AS Pending2, fnInt(COALESCE(MAX(IF(c.n = 2, c.StatusID, NULL)), 1)) AS StatusID2,
         fnInt(MAX(IF(c.n = 2, c.ProjectID, NULL))) AS ProjectID2,
         MAX(IF(c.n = 3, c.`In`, NULL)) AS In3, MAX(IF(c.n = 3, c.`Out`, NULL)) AS Out3, fnTimeHours(SUM(IF(c.n = 3, c.Seconds, 0))) AS Hours3,
         fnInt(MAX(IF(c.n = 3, c.ItemID, NULL))) AS OriginalTimeItemID3, fnBool(MAX(IF(c.n = 3, c.Changed, 0))) AS Changed3,
         fnBool(MAX(IF(c.n = 3, c.StatusID = 8, 0))) AS Pending3, fnInt(COALESCE(MAX(IF(c.n = 3, c.StatusID, NULL)), 1)) AS StatusID3,
         fnInt(MAX(IF(c.n = 3, c.ProjectID, NULL))) AS ProjectID3,
         MAX(IF(c.n = 4, c.`In`, NULL)) AS In4, MAX(IF(c.n = 4, c.`Out`, NULL)) AS Out4, fnTimeHours(SUM(IF(c.n = 4, c.Seconds, 0))) AS Hours4,
         fnInt(MAX(IF(c.n = 4, c.ItemID, NULL))) AS OriginalTimeItemID4, fnBool(MAX(IF(c.n = 4, c.Changed, 0))) AS Changed4,
         fnBool(MAX(IF(c.n = 4, c.StatusID = 8, 0))) AS Pending4, fnInt(COALESCE(MAX(IF(c.n = 4, c.StatusID, NULL)), 1)) AS StatusID4,
         fnInt(MAX(IF(c.n = 4, c.ProjectID, NULL))) AS ProjectID4,
         MAX(IF(c.n = 5, c.`In`, NULL)) AS In5, MAX(IF(c.n = 5, c.`Out`, NULL)) AS Out5, fnTimeHours(SUM(IF(c.n = 5, c.Seconds, 0))) AS Hours5,
         fnInt(MAX(IF(c.n = 5, c.ItemID, NULL))) AS OriginalTimeItemID5, fnBool(MAX(IF(c.n = 5, c.Changed, 0))) AS Changed5,
         fnBool(MAX(IF(c.n = 5, c.StatusID = 8, 0))) AS Pending5, fnInt(COALESCE(MAX(IF(c.n = 5, c.StatusID, NULL)), 1)) AS StatusID5,
         fnInt(MAX(IF(c.n = 5, c.ProjectID, NULL))) AS ProjectID5,
         CAST(COALESCE((SELECT SUM(`OT Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `OT Hours`,
         CAST(COALESCE((SELECT SUM(`NonOT Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `NonOT Hours`,
         CAST(0 AS DECIMAL(19,4)) AS `X2 Hours`,
         CAST(COALESCE((SELECT SUM(`Total Paid Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `Total Paid Hours`,
         CAST(COALESCE((SELECT SUM(`Pending Timecard Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `Pending Timecard Hours`,
         CAST(COALESCE((SELECT SUM(`Pending Paid Leave Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `Pending Paid Leave Hours`,
         CAST(COALESCE((SELECT SUM(`Paid Leave Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `Paid Leave Hours`,
         CAST(COALESCE((SELECT SUM(`Unpaid Leave Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `Unpaid Leave Hours`,
         CAST(COALESCE((SELECT SUM(`Holiday Hours`) FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day), 0) AS DECIMAL(19,4)) AS `Holiday Hours`,
         fnTimeWeekStart(d.Day) AS `Week Start`, fnTimePayrollStart(d.Day) AS `Payroll Start`
    FROM tmpTimeEmployee e JOIN Person p ON p.PersonID = e.EmployeeID CROSS JOIN tmpTimeDay d
    LEFT JOIN tmpTimeCell c ON c.EmployeeID = e.EmployeeID AND c.Day = d.Day
   WHERE (COALESCE(p_flags, 0) & 1) = 0 OR EXISTS (SELECT * FROM tmpTimeEntry a WHERE a.EmployeeID = e.EmployeeID AND a.Day = d.Day)
   GROUP BY p.`List As`, e.EmployeeID, d.Day
   ORDER BY p.`List As`, e.EmployeeID, d.Day;
  DROP TEMPORARY TABLE tmpTimeCell;
  DROP TEMPORARY TABLE tmpTimeEntry;
  DROP TEMPORARY TABLE tmpTimeDay;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

-- The punch analysis: for each employee a row of days (first actual in and last actual out as seconds
-- past midnight, seconds worked, break seconds), then the total and the average over days worked;
-- a last row totals every employee by day. Then the employees' columns, keyed by EID.
-- TimeTotalBatchOptionEnum 1 leaves pending time out; @time_type_mask names the types to include.
CREATE OR REPLACE PROCEDURE spEmployeeTimeList5(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_time_type_mask INT, IN p_flags INT,
  OUT p_authorized BOOL)
BEGIN
  CALL spTimePrepareEmployees(p_batch_id, NULL, p_authorized);
  CALL spTimePrepareDays(fnDayToDate(p_start_day), fnDayToDate(p_stop_day));
  CREATE OR REPLACE TEMPORARY TABLE tmpTimePunchDay AS
  SELECT t.EmployeeID, DATE(t.`In`) AS Day, MIN(TIMESTAMPDIFF(SECOND, DATE(t.`In`), t.`In`)) AS FirstIn,
         MAX(TIMESTAMPDIFF(SECOND, DATE(t.`In`), t.`Out`)) AS LastOut, SUM(t.Seconds) AS Seconds
    FROM EmployeeTime t JOIN tmpTimeEmployee e ON e.EmployeeID = t.EmployeeID
   WHERE t.StatusID <> 2 AND t.`Out` IS NOT NULL AND (t.TypeID & COALESCE(p_time_type_mask, -1)) <> 0
     AND NOT ((COALESCE(p_flags, 0) & 1) <> 0 AND t.StatusID = 8)
     AND t.`In` >= (SELECT MIN(Day) FROM tmpTimeDay) AND t.`In` < (SELECT MAX(Day) FROM tmpTimeDay) + INTERVAL 1 DAY
   GROUP BY t.EmployeeID, DATE(t.`In`);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimePunchRow (Row VARCHAR(400) NOT NULL, EmployeeID INT NULL, D DATETIME NULL, FirstIn INT NULL, LastOut INT NULL,
    Seconds INT NULL, Break INT NULL, TypeID INT NOT NULL, Grp INT NOT NULL, Seq DATETIME NOT NULL);
  INSERT INTO tmpTimePunchRow
  SELECT p.`List As` AS Row, e.EmployeeID, d.Day AS D, f.FirstIn, f.LastOut, f.Seconds, f.LastOut - f.FirstIn - f.Seconds AS Break, 0 AS TypeID,
         0 AS Grp, d.Day AS Seq
    FROM tmpTimeEmployee e JOIN Person p ON p.PersonID = e.EmployeeID CROSS JOIN tmpTimeDay d
    LEFT JOIN tmpTimePunchDay f ON f.EmployeeID = e.EmployeeID AND f.Day = d.Day;
  INSERT INTO tmpTimePunchRow
  SELECT p.`List As`, e.EmployeeID, NULL, NULL, NULL, SUM(f.Seconds), SUM(f.LastOut - f.FirstIn - f.Seconds), 1, 0, '9999-01-01'
    FROM tmpTimeEmployee e JOIN Person p ON p.PersonID = e.EmployeeID LEFT JOIN tmpTimePunchDay f ON f.EmployeeID = e.EmployeeID
   GROUP BY p.`List As`, e.EmployeeID;
  INSERT INTO tmpTimePunchRow
  SELECT p.`List As`, e.EmployeeID, NULL, ROUND(AVG(f.FirstIn)), ROUND(AVG(f.LastOut)), ROUND(AVG(f.Seconds)), ROUND(AVG(f.LastOut - f.FirstIn - f.Seconds)), 2, 0, '9999-01-02'
    FROM tmpTimeEmployee e JOIN Person p ON p.PersonID = e.EmployeeID LEFT JOIN tmpTimePunchDay f ON f.EmployeeID = e.EmployeeID
   GROUP BY p.`List As`, e.EmployeeID;
  INSERT INTO tmpTimePunchRow
  SELECT 'Total', NULL, d.Day, NULL, NULL, SUM(f.Seconds), SUM(f.LastOut - f.FirstIn - f.Seconds), 0, 1, d.Day
    FROM tmpTimeDay d LEFT JOIN tmpTimePunchDay f ON f.Day = d.Day GROUP BY d.Day;
  INSERT INTO tmpTimePunchRow
  SELECT 'Total', NULL, NULL, NULL, NULL, SUM(Seconds), SUM(LastOut - FirstIn - Seconds), 1, 1, '9999-01-01' FROM tmpTimePunchDay;
  INSERT INTO tmpTimePunchRow
  SELECT 'Total', NULL, NULL, ROUND(AVG(FirstIn)), ROUND(AVG(LastOut)), ROUND(AVG(Seconds)), ROUND(AVG(LastOut - FirstIn - Seconds)), 2, 1, '9999-01-02' FROM tmpTimePunchDay;
  SELECT CAST(Row AS CHAR(400)) AS Row, fnInt(EmployeeID) AS EmployeeID, D, fnInt(FirstIn) AS `First Actual In`, fnInt(LastOut) AS `Last Actual Out`,
         fnInt(Seconds) AS Seconds, fnInt(Break) AS `Break Seconds`, fnInt(TypeID) AS TypeID,
         CAST(CONCAT(Grp, ':', COALESCE(EmployeeID, 0)) AS CHAR(20)) AS RowID, fnBool(EmployeeID IS NULL) AS EmployeeIDIsNull
    FROM tmpTimePunchRow ORDER BY Grp, Row, EmployeeID, Seq;
  SELECT e.EmployeeID AS EID, x.`Employee Number`, COALESCE(dp.Department, '') AS Department
    FROM tmpTimeEmployee e JOIN Employee x ON x.EmployeeID = e.EmployeeID LEFT JOIN Department dp ON dp.DepartmentID = x.DepartmentID
   ORDER BY e.EmployeeID;
  DROP TEMPORARY TABLE tmpTimePunchRow;
  DROP TEMPORARY TABLE tmpTimePunchDay;
  DROP TEMPORARY TABLE tmpTimeDay;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeList5ReportColumns() BEGIN CALL spReportColumnList('spEmployeeTimeList5ReportColumns'); END$$

-- The time summary: hours of the chosen time types (and approved leave of the chosen leave types) in
-- sixteen columns C0-C15 of days, weeks, payroll periods or months (@group_by) from @start_date,
-- which comes back as the first column's start, a row per employee, location, division,
-- department, manager or position (@row_group_by).
CREATE OR REPLACE PROCEDURE spEmployeeTimeCalculateFilter2(IN p_batch_id INT, IN p_group_by SMALLINT, IN p_work_week INT, IN p_work_week_year INT,
  INOUT p_start_date DATETIME, IN p_time_type_mask INT, IN p_leave_type_mask INT, IN p_include_pending_time BOOL, IN p_row_group_by SMALLINT,
  OUT p_authorized BOOL)
BEGIN
  DECLARE v_c INT DEFAULT 0;
  DECLARE v_start DATETIME;
  DECLARE v_next DATETIME;
  SET v_start = CASE COALESCE(p_group_by, 0)
    WHEN 1 THEN IF(COALESCE(p_work_week, 0) > 0 AND COALESCE(p_work_week_year, 0) > 0,
                   fnTimeWeekStart(MAKEDATE(p_work_week_year, 1)) + INTERVAL (p_work_week - 1) WEEK, fnTimeWeekStart(p_start_date))
    WHEN 2 THEN fnTimePayrollStart(p_start_date)
    WHEN 3 THEN DATE(DATE_FORMAT(p_start_date, '%Y-%m-01'))
    ELSE DATE(p_start_date) END;
  SET p_start_date = v_start;
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeColumn (C INT PRIMARY KEY, Start DATETIME, Stop DATETIME);
  WHILE v_c < 16 DO
    SET v_next = CASE COALESCE(p_group_by, 0) WHEN 1 THEN v_start + INTERVAL 1 WEEK WHEN 3 THEN v_start + INTERVAL 1 MONTH
      WHEN 2 THEN fnTimePayrollStart(v_start + INTERVAL 40 DAY) ELSE v_start + INTERVAL 1 DAY END;
    IF p_group_by = 2 THEN
      WHILE fnTimePayrollStart(v_next - INTERVAL 1 DAY) > v_start DO SET v_next = fnTimePayrollStart(v_next - INTERVAL 1 DAY); END WHILE;
    END IF;
    INSERT INTO tmpTimeColumn VALUES (v_c, v_start, v_next - INTERVAL 1 DAY);
    SET v_start = v_next, v_c = v_c + 1;
  END WHILE;
  CALL spTimePrepareEmployees(p_batch_id, NULL, p_authorized);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeSum AS
  SELECT t.EmployeeID, DATE(t.`In`) AS Day, t.Seconds FROM EmployeeTime t JOIN tmpTimeEmployee e ON e.EmployeeID = t.EmployeeID
   WHERE t.StatusID <> 2 AND (COALESCE(p_include_pending_time, 1) OR t.StatusID <> 8) AND (t.TypeID & COALESCE(p_time_type_mask, 0)) <> 0
     AND t.`In` >= (SELECT MIN(Start) FROM tmpTimeColumn) AND t.`In` < (SELECT MAX(Stop) FROM tmpTimeColumn) + INTERVAL 1 DAY
  UNION ALL
  SELECT i.EmployeeID, i.Day, i.Seconds FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID
    JOIN tmpTimeEmployee e ON e.EmployeeID = i.EmployeeID
   WHERE (u.Status & 10) <> 0 AND (i.TypeID & COALESCE(p_leave_type_mask, 0)) <> 0
     AND i.Day BETWEEN (SELECT MIN(Start) FROM tmpTimeColumn) AND (SELECT MAX(Stop) FROM tmpTimeColumn);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeSumRow AS
  SELECT e.EmployeeID, CASE COALESCE(p_row_group_by, 0) WHEN 1 THEN x.LocationID WHEN 2 THEN x.DivisionID WHEN 3 THEN x.DepartmentID
           WHEN 4 THEN x.ManagerID WHEN 12 THEN fnPeopleLastPositionID(x.EmployeeID) ELSE x.EmployeeID END AS RowID,
         CAST(COALESCE(CASE COALESCE(p_row_group_by, 0) WHEN 1 THEN (SELECT l.`List As` FROM Location l WHERE l.LocationID = x.LocationID)
           WHEN 2 THEN (SELECT d.Division FROM Division d WHERE d.DivisionID = x.DivisionID)
           WHEN 3 THEN (SELECT d.Department FROM Department d WHERE d.DepartmentID = x.DepartmentID)
           WHEN 4 THEN NULLIF(fnPersonListAs(x.ManagerID), '') WHEN 12 THEN NULLIF(fnPeopleCompensationText(x.EmployeeID, 'Job Title'), '')
           ELSE fnPersonListAs(x.EmployeeID) END, '(none)') AS CHAR(400)) AS RowText
    FROM tmpTimeEmployee e JOIN Employee x ON x.EmployeeID = e.EmployeeID;
  SELECT r.RowText, fnInt(MIN(r.RowID)) AS RowID,
         fnTimeHours(SUM(IF(c.C = 0, s.Seconds, 0))) AS C0, fnTimeHours(SUM(IF(c.C = 1, s.Seconds, 0))) AS C1,
         fnTimeHours(SUM(IF(c.C = 2, s.Seconds, 0))) AS C2, fnTimeHours(SUM(IF(c.C = 3, s.Seconds, 0))) AS C3,
         fnTimeHours(SUM(IF(c.C = 4, s.Seconds, 0))) AS C4, fnTimeHours(SUM(IF(c.C = 5, s.Seconds, 0))) AS C5,
         fnTimeHours(SUM(IF(c.C = 6, s.Seconds, 0))) AS C6, fnTimeHours(SUM(IF(c.C = 7, s.Seconds, 0))) AS C7,
         fnTimeHours(SUM(IF(c.C = 8, s.Seconds, 0))) AS C8, fnTimeHours(SUM(IF(c.C = 9, s.Seconds, 0))) AS C9,
         fnTimeHours(SUM(IF(c.C = 10, s.Seconds, 0))) AS C10, fnTimeHours(SUM(IF(c.C = 11, s.Seconds, 0))) AS C11,
         fnTimeHours(SUM(IF(c.C = 12, s.Seconds, 0))) AS C12, fnTimeHours(SUM(IF(c.C = 13, s.Seconds, 0))) AS C13,
         fnTimeHours(SUM(IF(c.C = 14, s.Seconds, 0))) AS C14, fnTimeHours(SUM(IF(c.C = 15, s.Seconds, 0))) AS C15
    FROM tmpTimeSumRow r LEFT JOIN tmpTimeSum s ON s.EmployeeID = r.EmployeeID LEFT JOIN tmpTimeColumn c ON s.Day BETWEEN c.Start AND c.Stop
   GROUP BY r.RowText, r.RowID ORDER BY r.RowText;
  DROP TEMPORARY TABLE tmpTimeSumRow;
  DROP TEMPORARY TABLE tmpTimeSum;
  DROP TEMPORARY TABLE tmpTimeColumn;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeCalculateFilter(IN p_batch_id INT, IN p_group_by SMALLINT, IN p_work_week INT, IN p_work_week_year INT,
  INOUT p_start_date DATETIME, IN p_time_type_mask INT, IN p_leave_type_mask INT, IN p_include_pending_time BOOL)
BEGIN
  DECLARE v_authorized BOOL;
  CALL spEmployeeTimeCalculateFilter2(p_batch_id, p_group_by, p_work_week, p_work_week_year, p_start_date, p_time_type_mask, p_leave_type_mask,
                                      p_include_pending_time, 0, v_authorized);
END$$

-- Hours, billing and pay per project (with @detail in spEmployeeTimeGroupByProject3: per project and employee).
CREATE OR REPLACE PROCEDURE spTimeGroupByProject(IN p_batch_id INT, IN p_in_start INT, IN p_in_stop INT, IN p_detail BOOL, OUT p_authorized BOOL)
BEGIN
  CALL spTimePrepareEmployees(p_batch_id, NULL, p_authorized);
  SELECT fnInt(COALESCE(t.ProjectID, 0)) AS RowID, CAST(IF(t.ProjectID IS NULL, '(none)', fnTimeProject(t.ProjectID, 'project')) AS CHAR(100)) AS RowText,
         CAST(IF(p_detail, p.`List As`, '') AS CHAR(400)) AS Employee, fnTimeHours(SUM(t.Seconds)) AS Hours,
         CAST(SUM(t.Seconds * t.`Billing Rate` / 3600 + t.`Fixed Billing`) AS DECIMAL(19,4)) AS Billing,
         CAST(SUM(t.Seconds * t.`Pay Rate` / 3600 + t.`Fixed Pay`) AS DECIMAL(19,4)) AS Pay
    FROM EmployeeTime t JOIN tmpTimeEmployee e ON e.EmployeeID = t.EmployeeID JOIN Person p ON p.PersonID = t.EmployeeID
   WHERE t.StatusID <> 2 AND t.`In` >= fnDayToDate(p_in_start) AND t.`In` < fnTimeDayEnd(p_in_stop)
   GROUP BY t.ProjectID, IF(p_detail, t.EmployeeID, 0) ORDER BY RowText, Employee;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeGroupByProject(IN p_batch_id INT, IN p_in_start INT, IN p_in_stop INT, OUT p_authorized BOOL)
BEGIN
  CALL spTimeGroupByProject(p_batch_id, p_in_start, p_in_stop, 0, p_authorized);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeGroupByProject3(IN p_batch_id INT, IN p_in_start INT, IN p_in_stop INT, OUT p_authorized BOOL)
BEGIN
  CALL spTimeGroupByProject(p_batch_id, p_in_start, p_in_stop, 1, p_authorized);
END$$

-- The timecard summaries' employee columns for a batch over the range.
CREATE OR REPLACE PROCEDURE spEmployeeList3(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_project_class_id INT,
  IN p_project_class_id_is_null BOOL, IN p_pending_leave_class_id INT, IN p_time_type_mask INT, IN p_leave_type_mask INT, IN p_flags INT,
  OUT p_authorized BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT COALESCE(fnDayToDate(p_start_day), '1753-01-01');
  DECLARE v_stop DATETIME DEFAULT COALESCE(fnTimeDayEnd(p_stop_day), '9999-12-31');
  CALL spTimePrepareEmployees(p_batch_id, NULL, p_authorized);
  SELECT e.EmployeeID, COALESCE(x.SSN, '') AS SSN, p.`List As` AS Employee, CAST(fnPeopleCompensationText(e.EmployeeID, 'Job Title') AS CHAR(100)) AS `Job Title`,
         m.`Employee Number`, COALESCE(d.Department, '') AS Department, m.Salaried, fnPeopleCompensationPay(e.EmployeeID, 'Payroll Pay') AS `Payroll Pay`,
         fnInt(COALESCE((SELECT SUM(t.`Odometer Stop` - t.`Odometer Start`) FROM EmployeeTime t WHERE t.EmployeeID = e.EmployeeID AND t.StatusID <> 2
                         AND t.`In` >= v_start AND t.`In` < v_stop), 0)) AS Mileage,
         IF(m.`Employee Number` REGEXP '^[0-9]{1,18}$', CAST(m.`Employee Number` AS DECIMAL(19,0)), NULL) AS EmployeeNumberNumeric,
         a.`Last Approved`, CAST(a.`Last Approved by` AS CHAR(128)) AS `Last Approved by`, s.`Last Submitted`, CAST(s.`Last Submitted by` AS CHAR(128)) AS `Last Submitted by`
    FROM tmpTimeEmployee e JOIN Employee m ON m.EmployeeID = e.EmployeeID JOIN Person p ON p.PersonID = e.EmployeeID
    LEFT JOIN PersonX x ON x.PersonID = e.EmployeeID LEFT JOIN Department d ON d.DepartmentID = m.DepartmentID
    LEFT JOIN (SELECT t.EmployeeID, t.`Last Approved`, t.`Last Approved by`, ROW_NUMBER() OVER (PARTITION BY t.EmployeeID ORDER BY t.`Last Approved` DESC) AS n
                 FROM EmployeeTime t WHERE t.`Last Approved` IS NOT NULL AND t.`In` >= v_start AND t.`In` < v_stop) a ON a.EmployeeID = e.EmployeeID AND a.n = 1
    LEFT JOIN (SELECT t.EmployeeID, t.`Last Submitted`, t.`Last Submitted by`, ROW_NUMBER() OVER (PARTITION BY t.EmployeeID ORDER BY t.`Last Submitted` DESC) AS n
                 FROM EmployeeTime t WHERE t.`Last Submitted` IS NOT NULL AND t.`In` >= v_start AND t.`In` < v_stop) s ON s.EmployeeID = e.EmployeeID AND s.n = 1
   ORDER BY p.`List As`;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

-- The timecard summary's items: a row per employee (and day, @by_day), class (LeaveClassEnum: 4 time,
-- 1 paid leave, 2 unpaid leave, 3 earned leave, pending leave as @pending_leave_class_id), type,
-- pay rate and fixed pay, with seconds and the count of fixed items. EmployeeTimeFilterFlags:
-- 1 no pending time, 2 no pending leave, 4 no pay rates; the masks name the types to include.
CREATE OR REPLACE PROCEDURE spTimeSummarize(IN p_by_day BOOL, IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_project_class_id INT,
  IN p_project_class_id_is_null BOOL, IN p_pending_leave_class_id INT, IN p_time_type_mask INT, IN p_leave_type_mask INT, IN p_flags INT,
  OUT p_authorized BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT fnDayToDate(p_start_day);
  DECLARE v_stop DATETIME DEFAULT fnDayToDate(p_stop_day);
  DECLARE v_flags INT DEFAULT COALESCE(p_flags, 0);
  CALL spTimePrepareEmployees(p_batch_id, NULL, p_authorized);
  CREATE OR REPLACE TEMPORARY TABLE tmpTimeItem AS
  SELECT t.EmployeeID, 4 AS Class, t.TypeID, IF((v_flags & 4) <> 0, 0, t.`Pay Rate`) AS PayRate, t.Seconds, ty.Abbreviation, t.`Fixed Pay` AS FixedPay,
         IF(t.`Fixed Pay` <> 0, 1, 0) AS FixedItems, fnDateToDay(t.`In`) AS D
    FROM EmployeeTime t JOIN tmpTimeEmployee e ON e.EmployeeID = t.EmployeeID JOIN TimeType ty ON ty.TypeID = t.TypeID
   WHERE t.StatusID <> 2 AND NOT ((v_flags & 1) <> 0 AND t.StatusID = 8) AND (t.TypeID & COALESCE(p_time_type_mask, -1)) <> 0
     AND t.`In` >= v_start AND DATE(t.`In`) <= v_stop
     AND (p_project_class_id IS NULL OR fnTimeProjectClassID(t.ProjectID) = p_project_class_id)
     AND (p_project_class_id_is_null IS NULL OR (fnTimeProjectClassID(t.ProjectID) IS NULL) = p_project_class_id_is_null)
  UNION ALL
  SELECT i.EmployeeID, IF(u.Status = 1, COALESCE(p_pending_leave_class_id, 5), IF((l.Flags & 1) <> 0, 1, 2)), i.TypeID,
         IF((v_flags & 4) <> 0, 0, fnPeopleCompensationPay(i.EmployeeID, 'Hourly Pay')), i.Seconds, l.Abbreviation, 0, 0, fnDateToDay(i.Day)
    FROM EmployeeLeaveUsedItem i JOIN EmployeeLeaveUsed u ON u.LeaveID = i.LeaveID JOIN LeaveType l ON l.TypeID = i.TypeID
    JOIN tmpTimeEmployee e ON e.EmployeeID = i.EmployeeID
   WHERE ((u.Status & 10) <> 0 OR (u.Status = 1 AND (v_flags & 2) = 0)) AND (i.TypeID & COALESCE(p_leave_type_mask, -1)) <> 0
     AND i.Day BETWEEN v_start AND v_stop
  UNION ALL
  SELECT l.EmployeeID, 3, l.TypeID, 0, l.Seconds, t.Abbreviation, 0, 0, fnDateToDay(l.Effective)
    FROM EmployeeLeave l JOIN LeaveType t ON t.TypeID = l.TypeID JOIN tmpTimeEmployee e ON e.EmployeeID = l.EmployeeID
   WHERE l.Seconds > 0 AND (l.TypeID & COALESCE(p_leave_type_mask, -1)) <> 0 AND l.Effective BETWEEN v_start AND v_stop;
  IF p_by_day THEN
    SELECT EmployeeID, fnInt(Class) AS Class, TypeID, CAST(PayRate AS DECIMAL(19,4)) AS `Pay Rate`, fnInt(SUM(Seconds)) AS Seconds,
           CAST(Abbreviation AS CHAR(4)) AS Abbreviation, CAST(FixedPay AS DECIMAL(19,4)) AS `Fixed Pay`, fnInt(SUM(FixedItems)) AS `Fixed Items`, fnInt(D) AS D
      FROM tmpTimeItem GROUP BY EmployeeID, D, Class, TypeID, PayRate, Abbreviation, FixedPay ORDER BY EmployeeID, D, Class, TypeID;
  ELSE
    SELECT EmployeeID, fnInt(Class) AS Class, TypeID, CAST(PayRate AS DECIMAL(19,4)) AS `Pay Rate`, fnInt(SUM(Seconds)) AS Seconds,
           CAST(Abbreviation AS CHAR(4)) AS Abbreviation, CAST(FixedPay AS DECIMAL(19,4)) AS `Fixed Pay`, fnInt(SUM(FixedItems)) AS `Fixed Items`
      FROM tmpTimeItem GROUP BY EmployeeID, Class, TypeID, PayRate, Abbreviation, FixedPay ORDER BY EmployeeID, Class, TypeID;
  END IF;
  DROP TEMPORARY TABLE tmpTimeItem;
  DROP TEMPORARY TABLE tmpTimeEmployee;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeSummarizeBasis5(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_project_class_id INT,
  IN p_project_class_id_is_null BOOL, IN p_pending_leave_class_id INT, IN p_time_type_mask INT, IN p_leave_type_mask INT, IN p_flags INT,
  OUT p_authorized BOOL)
BEGIN
  CALL spTimeSummarize(0, p_batch_id, p_start_day, p_stop_day, p_project_class_id, p_project_class_id_is_null, p_pending_leave_class_id,
                       p_time_type_mask, p_leave_type_mask, p_flags, p_authorized);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeTimeSummarizeBasis8(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_project_class_id INT,
  IN p_project_class_id_is_null BOOL, IN p_pending_leave_class_id INT, IN p_time_type_mask INT, IN p_leave_type_mask INT, IN p_flags INT,
  OUT p_authorized BOOL)
BEGIN
  CALL spTimeSummarize(1, p_batch_id, p_start_day, p_stop_day, p_project_class_id, p_project_class_id_is_null, p_pending_leave_class_id,
                       p_time_type_mask, p_leave_type_mask, p_flags, p_authorized);
END$$

DELIMITER ;
