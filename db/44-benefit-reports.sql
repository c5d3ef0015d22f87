-- Benefit reports (MariaDB dialect, database IHR): premiums per employee and per provider and
-- plan, the estimate of premiums paid in a period and the enrolment pivot. They read the
-- enrolments (db/41) of the employees of a batch that are in force on a day.

DELIMITER $$

-- Whether an enrolment is in force on a day: enrolled by then, not expired and not declined after.
CREATE OR REPLACE FUNCTION fnBenefitInForce(p_first DATETIME, p_last DATETIME, p_declined DATETIME, p_expires DATETIME, p_day DATETIME)
  RETURNS BOOL DETERMINISTIC
BEGIN
  RETURN COALESCE(p_first, p_last) IS NOT NULL AND COALESCE(p_first, p_last) <= p_day AND (p_expires IS NULL OR p_expires > p_day)
     AND NOT (p_declined IS NOT NULL AND p_declined <= p_day AND p_declined >= COALESCE(p_last, p_first));
END$$

-- The enrolments in force today of the batch's employees that the user may read.
CREATE OR REPLACE PROCEDURE spBenefitReportRows(IN p_batch_id INT, IN p_day DATETIME)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpBenefitReport AS
  SELECT eb.EmployeeID, eb.BenefitID, b.Benefit, p.`List As` AS Employee, eb.Provider, eb.Plan, eb.Coverage, eb.`Group Policy Number`,
         eb.`Employee Premium`, eb.`Employer Premium`, p.`Home ZIP` AS ZIP, p.Male, e.LocationID, e.DivisionID, e.DepartmentID, e.ManagerID, x.RaceID
    FROM TempX t JOIN EmployeeBenefit eb ON eb.EmployeeID = t.X JOIN Benefit b ON b.BenefitID = eb.BenefitID
    JOIN Employee e ON e.EmployeeID = eb.EmployeeID JOIN Person p ON p.PersonID = eb.EmployeeID LEFT JOIN PersonX x ON x.PersonID = eb.EmployeeID
   WHERE t.BatchID = p_batch_id AND fnBenefitCanRead(eb.EmployeeID)
     AND fnBenefitInForce(eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, p_day);
END$$

CREATE OR REPLACE PROCEDURE spBenefitListPremiumsPerEmployee(IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnBenefitCanRead(X));
  CALL spBenefitReportRows(p_batch_id, CURDATE());
  SELECT Employee, Benefit, Provider, Plan, Coverage, `Employee Premium`, `Employer Premium`,
         CAST(`Employee Premium` + `Employer Premium` AS DECIMAL(19,4)) AS `Total Premium`, EmployeeID, BenefitID
    FROM tmpBenefitReport ORDER BY Employee, EmployeeID, Benefit;
  DROP TEMPORARY TABLE tmpBenefitReport;
END$$

CREATE OR REPLACE PROCEDURE spBenefitListPremiumsPerProviderPlan(IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnBenefitCanRead(X));
  CALL spBenefitReportRows(p_batch_id, CURDATE());
  SELECT Benefit, Provider, Plan, Coverage, fnInt(COUNT(*)) AS Employees, CAST(SUM(`Employee Premium`) AS DECIMAL(19,4)) AS `Employee Premium`,
         CAST(SUM(`Employer Premium`) AS DECIMAL(19,4)) AS `Employer Premium`,
         CAST(SUM(`Employee Premium` + `Employer Premium`) AS DECIMAL(19,4)) AS `Total Premium`
    FROM tmpBenefitReport GROUP BY Benefit, Provider, Plan, Coverage ORDER BY Benefit, Provider, Plan, Coverage;
  DROP TEMPORARY TABLE tmpBenefitReport;
END$$

-- The premiums paid in the period, by benefit and month: a month counts when the enrolment is in
-- force on its first day (or on the period's start) and the premium is the company's premium period's.
-- An open start (all dates) begins with the first enrolment, an open stop ends today.
CREATE OR REPLACE PROCEDURE spEmployeeBenefitEstimate(IN p_start_day INT, IN p_stop_day INT, IN p_benefit_id INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_start DATETIME DEFAULT GREATEST(fnDayToDate(p_start_day),
    COALESCE((SELECT MIN(COALESCE(`First Enrolled`, `Last Enrolled`)) FROM EmployeeBenefit), CURDATE()));
  DECLARE v_stop DATETIME DEFAULT IF(p_stop_day >= 2147483647, CURDATE(), fnDayToDate(p_stop_day));
  SET p_authorized = NOT EXISTS (SELECT * FROM EmployeeBenefit WHERE NOT fnBenefitCanRead(EmployeeID));
  WITH RECURSIVE m AS (SELECT v_start AS Month FROM DUAL WHERE v_start <= v_stop UNION ALL
                       SELECT DATE_FORMAT(Month, '%Y-%m-01') + INTERVAL 1 MONTH FROM m WHERE DATE_FORMAT(Month, '%Y-%m-01') + INTERVAL 1 MONTH <= v_stop)
  SELECT b.Benefit, DATE_FORMAT(m.Month, '%Y-%m') AS Month, fnInt(COUNT(*)) AS Employees,
         CAST(SUM(eb.`Employee Premium`) AS DECIMAL(19,4)) AS `Employee Premium`, CAST(SUM(eb.`Employer Premium`) AS DECIMAL(19,4)) AS `Employer Premium`,
         CAST(SUM(eb.`Employee Premium` + eb.`Employer Premium`) AS DECIMAL(19,4)) AS `Total Premium`
    FROM m
    JOIN EmployeeBenefit eb ON fnBenefitInForce(eb.`First Enrolled`, eb.`Last Enrolled`, eb.Declined, eb.Expires, m.Month)
    JOIN Benefit b ON b.BenefitID = eb.BenefitID
   WHERE (p_benefit_id IS NULL OR eb.BenefitID = p_benefit_id) AND fnBenefitCanRead(eb.EmployeeID)
   GROUP BY b.Benefit, m.Month ORDER BY b.Benefit, m.Month;
END$$

-- EmployeeBenefitReportAxisEnum: the value an enrolment is grouped by.
CREATE OR REPLACE FUNCTION fnBenefitAxis(p_axis INT, p_location INT, p_division INT, p_department INT, p_manager INT, p_benefit VARCHAR(50),
  p_zip VARCHAR(50), p_group VARCHAR(50), p_provider VARCHAR(50), p_plan VARCHAR(50), p_coverage VARCHAR(50), p_male BOOL, p_employee INT, p_race INT)
  RETURNS VARCHAR(400) READS SQL DATA
BEGIN
  RETURN COALESCE(NULLIF(CASE p_axis
    WHEN 1 THEN (SELECT `List As` FROM Location WHERE LocationID = p_location)
    WHEN 2 THEN (SELECT Division FROM Division WHERE DivisionID = p_division)
    WHEN 3 THEN (SELECT Department FROM Department WHERE DepartmentID = p_department)
    WHEN 4 THEN fnPersonListAs(p_manager)
    WHEN 5 THEN p_benefit WHEN 6 THEN p_zip WHEN 7 THEN p_group WHEN 8 THEN p_provider WHEN 9 THEN p_plan WHEN 10 THEN p_coverage
    WHEN 11 THEN IF(p_male, 'Male', 'Female')
    WHEN 12 THEN CAST(fnPeopleLastPositionID(p_employee) AS CHAR)
    WHEN 13 THEN (SELECT Race FROM Race WHERE RaceID = p_race)
    ELSE '' END, ''), '(none)');
END$$

-- The enrolments in force on @as_of of the batch's employees, grouped by two axes; XY is the sum,
-- average, minimum, maximum or count (EmployeeBenefitFunctionEnum) of the employee, employer or
-- total premiums (EmployeeBenefitDataEnum).
CREATE OR REPLACE PROCEDURE spEmployeeBenefitPivot(IN p_x_group INT, IN p_y_group INT, IN p_xy_function INT, IN p_xy_data INT, IN p_as_of INT,
  IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnBenefitCanRead(X));
  CALL spBenefitReportRows(p_batch_id, fnDayToDate(p_as_of));
  SELECT X, Y, CAST(CASE p_xy_function WHEN 2 THEN AVG(V) WHEN 3 THEN MIN(V) WHEN 4 THEN MAX(V) WHEN 5 THEN COUNT(*) ELSE SUM(V) END AS DECIMAL(19,4)) AS XY
    FROM (SELECT fnBenefitAxis(p_x_group, LocationID, DivisionID, DepartmentID, ManagerID, Benefit, ZIP, `Group Policy Number`, Provider, Plan, Coverage, Male, EmployeeID, RaceID) AS X,
                 fnBenefitAxis(p_y_group, LocationID, DivisionID, DepartmentID, ManagerID, Benefit, ZIP, `Group Policy Number`, Provider, Plan, Coverage, Male, EmployeeID, RaceID) AS Y,
                 IF((COALESCE(p_xy_data, 3) & 1) <> 0, `Employee Premium`, 0) + IF((COALESCE(p_xy_data, 3) & 2) <> 0, `Employer Premium`, 0) AS V
            FROM tmpBenefitReport) r
   GROUP BY X, Y ORDER BY Y, X;
  DROP TEMPORARY TABLE tmpBenefitReport;
END$$

DELIMITER ;
