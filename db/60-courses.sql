-- Courses: course types, credit types, courses and their default credits, employees' courses with
-- their events (completions) and credits (MariaDB dialect, database IHR). Loaded after db/00-32.
-- Batches of ids are TempX rows (db/12); day numbers since 1900 go through fnPeopleDay (db/20).

CREATE TABLE IF NOT EXISTS CourseType (
  TypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_CourseType_Type (Type),
  CONSTRAINT CK_CourseType_TypeNotBlank CHECK (Type <> '')
);

CREATE TABLE IF NOT EXISTS CreditType (
  CreditTypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  Abbreviation VARCHAR(50) NOT NULL DEFAULT '',
  UNIQUE KEY IX_CreditType_Type (Type),
  CONSTRAINT CK_CreditType_TypeNotBlank CHECK (Type <> '')
);

-- Flags: CourseFlagEnum (1 active). Next: when the course is next held.
CREATE TABLE IF NOT EXISTS Course (
  CourseID INT AUTO_INCREMENT PRIMARY KEY,
  TypeID INT NOT NULL,
  Course VARCHAR(50) NOT NULL,
  `Abbreviated Name` VARCHAR(12) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 1,
  Next DATETIME NULL,
  UNIQUE KEY IX_Course_Course (Course),
  CONSTRAINT FK_Course_CourseType FOREIGN KEY (TypeID) REFERENCES CourseType (TypeID),
  CONSTRAINT CK_Course_CourseNotBlank CHECK (Course <> '')
);

-- The credits a course gives by default, one per credit type.
CREATE TABLE IF NOT EXISTS CourseCredit (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  CourseID INT NOT NULL,
  CreditTypeID INT NOT NULL,
  Credits DECIMAL(9,4) NOT NULL DEFAULT 0,
  Flags INT NOT NULL DEFAULT 0,
  UNIQUE KEY IX_CourseCredit_CreditTypeCourse (CreditTypeID, CourseID) COMMENT '2601',
  CONSTRAINT FK_CourseCredit_Course FOREIGN KEY (CourseID) REFERENCES Course (CourseID) ON DELETE CASCADE,
  CONSTRAINT FK_CourseCredit_CreditType FOREIGN KEY (CreditTypeID) REFERENCES CreditType (CreditTypeID)
);

-- An employee's course: Flags bit 1 = required; Expires = when the last completion runs out.
CREATE TABLE IF NOT EXISTS EmployeeCourse (
  EmployeeCourseID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  CourseID INT NOT NULL,
  Flags INT NOT NULL DEFAULT 0,
  Expires DATETIME NULL,
  UNIQUE KEY IX_EmployeeCourse_EmployeeCourse (EmployeeID, CourseID),
  CONSTRAINT FK_EmployeeCourse_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeCourse_Course FOREIGN KEY (CourseID) REFERENCES Course (CourseID) ON DELETE CASCADE
);

-- A time the employee took the course. StatusID: EmployeeCourseEventStatusEnum (1 approved,
-- 2 denied, 8 pending); Flags bit 1 = verified.
CREATE TABLE IF NOT EXISTS EmployeeCourseEvent (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeCourseID INT NOT NULL,
  Cost DECIMAL(19,4) NOT NULL DEFAULT 0,
  Completed DATETIME NOT NULL,
  Location VARCHAR(50) NOT NULL DEFAULT '',
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 0,
  StatusID INT NOT NULL DEFAULT 1,
  CONSTRAINT FK_EmployeeCourseEvent_EmployeeCourse FOREIGN KEY (EmployeeCourseID) REFERENCES EmployeeCourse (EmployeeCourseID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS EmployeeCourseCredit (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeCourseID INT NOT NULL,
  CreditTypeID INT NOT NULL,
  Credits DECIMAL(9,4) NOT NULL DEFAULT 0,
  UNIQUE KEY IX_EmployeeCourseCredit_CreditTypeEmployeeCourse (CreditTypeID, EmployeeCourseID) COMMENT '2601',
  CONSTRAINT FK_EmployeeCourseCredit_EmployeeCourse FOREIGN KEY (EmployeeCourseID) REFERENCES EmployeeCourse (EmployeeCourseID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeCourseCredit_CreditType FOREIGN KEY (CreditTypeID) REFERENCES CreditType (CreditTypeID)
);

DELIMITER $$

-- Course types

CREATE OR REPLACE PROCEDURE spCourseTypeInsert(IN p_type VARCHAR(50), OUT p_type_id INT)
BEGIN
  INSERT INTO CourseType (Type) VALUES (TRIM(COALESCE(p_type, '')));
  SET p_type_id = LAST_INSERT_ID();
  CALL spAuditWrite(62, 4, 'Course type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spCourseTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50))
BEGIN
  UPDATE CourseType SET Type = TRIM(COALESCE(p_type, '')) WHERE TypeID = p_type_id;
  CALL spAuditWrite(62, 2, 'Course type changed', NULL, p_type);
END$$

-- The type's courses move to @assign_orphans_to_type_id, or are deleted with it when that is null.
CREATE OR REPLACE PROCEDURE spCourseTypeDelete(IN p_type_id INT, IN p_assign_orphans_to_type_id INT)
BEGIN
  IF p_assign_orphans_to_type_id IS NULL THEN
    DELETE FROM Course WHERE TypeID = p_type_id;
  ELSE
    UPDATE Course SET TypeID = p_assign_orphans_to_type_id WHERE TypeID = p_type_id;
  END IF;
  SET @audit_text = (SELECT Type FROM CourseType WHERE TypeID = p_type_id);
  DELETE FROM CourseType WHERE TypeID = p_type_id;
  CALL spAuditWrite(62, 8, 'Course type deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spCourseTypeSelect(IN p_type_id INT)
BEGIN
  SELECT Type, TypeID FROM CourseType WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spCourseTypeList()
BEGIN
  SELECT Type, TypeID FROM CourseType ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spCourseTypeGetTypeFromTypeID(IN p_type_id INT, OUT p_type VARCHAR(50))
BEGIN
  SET p_type = COALESCE((SELECT Type FROM CourseType WHERE TypeID = p_type_id), '');
END$$

-- Credit types

CREATE OR REPLACE PROCEDURE spCreditTypeList()
BEGIN
  SELECT CreditTypeID, Type, Abbreviation FROM CreditType ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spCreditTypeInsert(IN p_type VARCHAR(50), IN p_abbreviation VARCHAR(50), OUT p_credit_type_id INT)
BEGIN
  INSERT INTO CreditType (Type, Abbreviation) VALUES (TRIM(COALESCE(p_type, '')), TRIM(COALESCE(p_abbreviation, '')));
  SET p_credit_type_id = LAST_INSERT_ID();
  CALL spAuditWrite(63, 4, 'Credit type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spCreditTypeUpdate(IN p_type VARCHAR(50), IN p_abbreviation VARCHAR(50), IN p_credit_type_id INT)
BEGIN
  UPDATE CreditType SET Type = TRIM(COALESCE(p_type, '')), Abbreviation = TRIM(COALESCE(p_abbreviation, ''))
   WHERE CreditTypeID = p_credit_type_id;
  CALL spAuditWrite(63, 2, 'Credit type changed', NULL, p_type);
END$$

-- The type's credits move to @assign_orphans_to_credit_type_id (a credit of that type already on
-- the same course is kept), or are deleted with it when that is null.
CREATE OR REPLACE PROCEDURE spCreditTypeDelete(IN p_credit_type_id INT, IN p_assign_orphans_to_credit_type_id INT)
BEGIN
  IF p_assign_orphans_to_credit_type_id IS NOT NULL THEN
    UPDATE IGNORE CourseCredit SET CreditTypeID = p_assign_orphans_to_credit_type_id WHERE CreditTypeID = p_credit_type_id;
    UPDATE IGNORE EmployeeCourseCredit SET CreditTypeID = p_assign_orphans_to_credit_type_id WHERE CreditTypeID = p_credit_type_id;
  END IF;
  DELETE FROM CourseCredit WHERE CreditTypeID = p_credit_type_id;
  DELETE FROM EmployeeCourseCredit WHERE CreditTypeID = p_credit_type_id;
  SET @audit_text = (SELECT Type FROM CreditType WHERE CreditTypeID = p_credit_type_id);
  DELETE FROM CreditType WHERE CreditTypeID = p_credit_type_id;
  CALL spAuditWrite(63, 8, 'Credit type deleted', NULL, @audit_text);
END$$

-- Courses

CREATE OR REPLACE PROCEDURE spCourseInsert(IN p_flags INT, IN p_type_id INT, IN p_course VARCHAR(50), IN p_abbreviated_name VARCHAR(12),
  IN p_next INT, OUT p_course_id INT)
BEGIN
  INSERT INTO Course (Flags, TypeID, Course, `Abbreviated Name`, Next)
  VALUES (COALESCE(p_flags, 0), p_type_id, TRIM(COALESCE(p_course, '')), TRIM(COALESCE(p_abbreviated_name, '')), fnPeopleDay(p_next));
  SET p_course_id = LAST_INSERT_ID();
  CALL spAuditWrite(11, 4, 'Training course added', NULL, p_course);
END$$

CREATE OR REPLACE PROCEDURE spCourseUpdate(IN p_course_id INT, IN p_flags INT, IN p_type_id INT, IN p_course VARCHAR(50),
  IN p_abbreviated_name VARCHAR(12), IN p_next INT)
BEGIN
  UPDATE Course SET Flags = COALESCE(p_flags, 0), TypeID = p_type_id, Course = TRIM(COALESCE(p_course, '')),
         `Abbreviated Name` = TRIM(COALESCE(p_abbreviated_name, '')), Next = fnPeopleDay(p_next)
   WHERE CourseID = p_course_id;
  CALL spAuditWrite(11, 2, 'Training course changed', NULL, p_course);
END$$

CREATE OR REPLACE PROCEDURE spCourseDelete(IN p_course_id INT)
BEGIN
  SET @audit_text = (SELECT `Course` FROM `Course` WHERE `CourseID` = p_course_id);
  DELETE FROM Course WHERE CourseID = p_course_id;
  CALL spAuditWrite(11, 8, 'Training course deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spCourseGetName(IN p_course_id INT, OUT p_course VARCHAR(50))
BEGIN
  SET p_course = (SELECT Course FROM Course WHERE CourseID = p_course_id);
END$$

-- Courses by id, type, a batch of types or of courses and active flag; @or_course_id is listed
-- whatever the rest says. The type batch is cleared after use unless @flags has DontClearBatch (1).
CREATE OR REPLACE PROCEDURE spCourseList(IN p_course_id INT, IN p_or_course_id INT, IN p_type_id INT, IN p_type_batch_id INT,
  IN p_course_batch_id INT, IN p_flags INT, IN p_active INT)
BEGIN
  SELECT c.Flags, c.TypeID, c.Course, c.`Abbreviated Name`, c.CourseID, t.Type, c.Next
    FROM Course c JOIN CourseType t ON t.TypeID = c.TypeID
   WHERE c.CourseID = p_or_course_id
      OR ((p_course_id IS NULL OR c.CourseID = p_course_id)
          AND (p_type_id IS NULL OR c.TypeID = p_type_id)
          AND (p_type_batch_id IS NULL OR c.TypeID IN (SELECT X FROM TempX WHERE BatchID = p_type_batch_id))
          AND (p_course_batch_id IS NULL OR c.CourseID IN (SELECT X FROM TempX WHERE BatchID = p_course_batch_id))
          AND (p_active IS NULL OR ((c.Flags & 1) <> 0) = (p_active <> 0)))
   ORDER BY c.Course;
  IF p_type_batch_id IS NOT NULL AND (COALESCE(p_flags, 0) & 1) = 0 THEN
    DELETE FROM TempX WHERE BatchID = p_type_batch_id;
  END IF;
END$$

-- Default course credits

CREATE OR REPLACE PROCEDURE spCourseCreditInsert(IN p_course_id INT, IN p_type_id INT, IN p_credits DECIMAL(9,4), OUT p_item_id INT)
BEGIN
  INSERT INTO CourseCredit (CourseID, CreditTypeID, Credits) VALUES (p_course_id, p_type_id, COALESCE(p_credits, 0));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spCourseCreditUpdate(IN p_item_id INT, IN p_type_id INT, IN p_credits DECIMAL(9,4), IN p_course_id INT,
  IN p_flags INT, IN p_course VARCHAR(50), IN p_abbreviated_name VARCHAR(12), IN p_next INT)
BEGIN
  UPDATE CourseCredit SET CreditTypeID = p_type_id, Credits = COALESCE(p_credits, 0) WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spCourseCreditDelete(IN p_item_id INT)
BEGIN
  DELETE FROM CourseCredit WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spCourseCreditList(IN p_item_id INT, IN p_type_id INT, IN p_course_id INT, IN p_active INT, IN p_flags INT)
BEGIN
  SELECT cc.Credits, cc.ItemID, c.Course, t.Type AS `Credit Type`, t.Abbreviation AS `Abbreviated Credit Type`, cc.CourseID,
         cc.CreditTypeID, c.Flags AS `Course Flags`, c.`Abbreviated Name`, cc.Flags
    FROM CourseCredit cc JOIN Course c ON c.CourseID = cc.CourseID JOIN CreditType t ON t.CreditTypeID = cc.CreditTypeID
   WHERE (p_item_id IS NULL OR cc.ItemID = p_item_id)
     AND (p_type_id IS NULL OR cc.CreditTypeID = p_type_id)
     AND (p_course_id IS NULL OR cc.CourseID = p_course_id)
     AND (p_active IS NULL OR ((c.Flags & 1) <> 0) = (p_active <> 0))
   ORDER BY c.Course, t.Type;
END$$

-- Gives every employee taking the course the course's default credits they lack.
CREATE OR REPLACE PROCEDURE spCourseCreditPush(IN p_course_id INT)
BEGIN
  INSERT IGNORE INTO EmployeeCourseCredit (EmployeeCourseID, CreditTypeID, Credits)
  SELECT ec.EmployeeCourseID, cc.CreditTypeID, cc.Credits
    FROM EmployeeCourse ec JOIN CourseCredit cc ON cc.CourseID = ec.CourseID
   WHERE ec.CourseID = p_course_id;
END$$

-- Employees' courses

CREATE OR REPLACE PROCEDURE spEmployeeCourseInsert(IN p_employee_id INT, IN p_course_id INT, IN p_flags INT, IN p_expires_day INT,
  OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeCourse (EmployeeID, CourseID, Flags, Expires) VALUES (p_employee_id, p_course_id, COALESCE(p_flags, 0), fnPeopleDay(p_expires_day));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseUpdate(IN p_item_id INT, IN p_flags INT, IN p_expires_day INT)
BEGIN
  UPDATE EmployeeCourse SET Flags = COALESCE(p_flags, 0), Expires = fnPeopleDay(p_expires_day) WHERE EmployeeCourseID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeCourse WHERE EmployeeCourseID = p_item_id;
END$$

-- Whether a course event counts: its status is in the mask and, when asked, it is (not) verified.
CREATE OR REPLACE FUNCTION fnCourseEventCounts(p_status_id INT, p_flags INT, p_status_mask INT, p_verified BOOL) RETURNS BOOL DETERMINISTIC
BEGIN
  RETURN (p_status_id & COALESCE(p_status_mask, 2147483647)) <> 0 AND (p_verified IS NULL OR ((p_flags & 1) <> 0) = p_verified);
END$$

-- The employees' courses the filter selects (EmployeeCourseFilter), with the last counted completion
-- in the completed range (NULL when none). Set 2 (@flags 1): the person columns of each employee (EID). Set 3
-- (@flags 8): the credits of each employee course. Courses are met when completed and not expired
-- as of @expired_reference; @flags 2, 4 and 16 leave out employees who met all their required
-- courses, entries met, and employees who completed all their courses.
CREATE OR REPLACE PROCEDURE spEmployeeCourseList(IN p_item_id INT, IN p_course_id INT, IN p_course_type_id INT, IN p_course_batch_id INT,
  IN p_active_courses BOOL, IN p_employee_id INT, IN p_employee_batch_id INT, IN p_active_employees BOOL, IN p_completed_start_day INT,
  IN p_completed_stop_day INT, IN p_expired_as_of_day INT, IN p_not_expired_as_of_day INT, IN p_expired_reference INT, IN p_status_mask INT,
  IN p_verified BOOL, IN p_flags INT, IN p_credit_type_id INT, IN p_credits_greater_than_equal_to DECIMAL(9,4),
  IN p_credits_less_than_equal_to DECIMAL(9,4))
BEGIN
  DECLARE v_from DATETIME DEFAULT COALESCE(fnDayToDate(p_completed_start_day), '1753-01-01');
  DECLARE v_to DATETIME DEFAULT COALESCE(fnDayToDate(p_completed_stop_day), '9999-12-31');
  DECLARE v_reference DATETIME DEFAULT COALESCE(fnPeopleDay(p_expired_reference), CURDATE());
  DECLARE v_flags INT DEFAULT COALESCE(p_flags, 0);
  DROP TEMPORARY TABLE IF EXISTS tmpEmployeeCourse;
  CREATE TEMPORARY TABLE tmpEmployeeCourse AS
  SELECT ec.EmployeeCourseID, ec.CourseID, ec.EmployeeID, fnPersonListAs(ec.EmployeeID) AS Employee, c.Course, c.`Abbreviated Name`,
         t.Type, ec.Flags, ec.Expires,
         (SELECT MAX(v.Completed) FROM EmployeeCourseEvent v WHERE v.EmployeeCourseID = ec.EmployeeCourseID
             AND v.Completed BETWEEN v_from AND v_to AND fnCourseEventCounts(v.StatusID, v.Flags, p_status_mask, p_verified)) AS `Last Completed`,
         c.Flags AS `Course Flags`
    FROM EmployeeCourse ec JOIN Course c ON c.CourseID = ec.CourseID JOIN CourseType t ON t.TypeID = c.TypeID
    JOIN Employee e ON e.EmployeeID = ec.EmployeeID
   WHERE (p_item_id IS NULL OR ec.EmployeeCourseID = p_item_id)
     AND (p_course_id IS NULL OR ec.CourseID = p_course_id)
     AND (p_course_type_id IS NULL OR c.TypeID = p_course_type_id)
     AND (p_course_batch_id IS NULL OR ec.CourseID IN (SELECT X FROM TempX WHERE BatchID = p_course_batch_id))
     AND (p_active_courses IS NULL OR ((c.Flags & 1) <> 0) = p_active_courses)
     AND (p_employee_id IS NULL OR ec.EmployeeID = p_employee_id)
     AND (p_employee_batch_id IS NULL OR ec.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_employee_batch_id))
     AND (p_active_employees IS NULL OR e.Active = p_active_employees)
     AND (p_expired_as_of_day IS NULL OR ec.Expires <= fnPeopleDay(p_expired_as_of_day))
     AND (p_not_expired_as_of_day IS NULL OR ec.Expires IS NULL OR ec.Expires > fnPeopleDay(p_not_expired_as_of_day))
     AND (p_credit_type_id IS NULL OR COALESCE((SELECT SUM(k.Credits) FROM EmployeeCourseCredit k
            WHERE k.EmployeeCourseID = ec.EmployeeCourseID AND k.CreditTypeID = p_credit_type_id), 0)
            BETWEEN COALESCE(p_credits_greater_than_equal_to, -99999.9999) AND COALESCE(p_credits_less_than_equal_to, 99999.9999));
  ALTER TABLE tmpEmployeeCourse ADD COLUMN Met BOOL NOT NULL DEFAULT 0;
  UPDATE tmpEmployeeCourse SET Met = `Last Completed` IS NOT NULL AND (Expires IS NULL OR Expires > v_reference);
  IF (v_flags & 2) <> 0 THEN
    DROP TEMPORARY TABLE IF EXISTS tmpEmployeeCourseUnmet;
    CREATE TEMPORARY TABLE tmpEmployeeCourseUnmet AS SELECT DISTINCT EmployeeID FROM tmpEmployeeCourse WHERE (Flags & 1) <> 0 AND NOT Met;
    DELETE FROM tmpEmployeeCourse WHERE EmployeeID NOT IN (SELECT EmployeeID FROM tmpEmployeeCourseUnmet);
  END IF;
  IF (v_flags & 4) <> 0 THEN
    DELETE FROM tmpEmployeeCourse WHERE Met;
  END IF;
  IF (v_flags & 16) <> 0 THEN
    DROP TEMPORARY TABLE IF EXISTS tmpEmployeeCourseUnmet;
    CREATE TEMPORARY TABLE tmpEmployeeCourseUnmet AS SELECT DISTINCT EmployeeID FROM tmpEmployeeCourse WHERE `Last Completed` IS NULL;
    DELETE FROM tmpEmployeeCourse WHERE EmployeeID NOT IN (SELECT EmployeeID FROM tmpEmployeeCourseUnmet);
  END IF;
  SELECT EmployeeCourseID, CourseID, EmployeeID, Employee, Course, `Abbreviated Name`, Type, Flags, Expires, `Last Completed`, `Course Flags`
    FROM tmpEmployeeCourse ORDER BY Employee, Course;
  IF (v_flags & 1) <> 0 THEN
    SELECT p.PersonID AS EID, p.`Full Name`, p.`Job Title`, p.`Employee Number`, p.Department, p.Location, p.Division, p.Manager
      FROM vwPersonAll p WHERE p.PersonID IN (SELECT EmployeeID FROM tmpEmployeeCourse);
  END IF;
  IF (v_flags & 8) <> 0 THEN
    SELECT k.CreditTypeID, t.Type, k.EmployeeCourseID, k.Credits
      FROM EmployeeCourseCredit k JOIN CreditType t ON t.CreditTypeID = k.CreditTypeID
     WHERE k.EmployeeCourseID IN (SELECT EmployeeCourseID FROM tmpEmployeeCourse)
     ORDER BY t.Type;
  END IF;
  DROP TEMPORARY TABLE IF EXISTS tmpEmployeeCourse;
  DROP TEMPORARY TABLE IF EXISTS tmpEmployeeCourseUnmet;
END$$

-- Course events

CREATE OR REPLACE PROCEDURE spEmployeeCourseEventInsert(IN p_employee_course_id INT, IN p_cost DECIMAL(19,4), IN p_completed_day INT,
  IN p_location VARCHAR(50), IN p_comment VARCHAR(50), IN p_flags INT, IN p_status_id INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeCourseEvent (EmployeeCourseID, Cost, Completed, Location, Comment, Flags, StatusID)
  VALUES (p_employee_course_id, COALESCE(p_cost, 0), fnPeopleDay(p_completed_day), COALESCE(p_location, ''), COALESCE(p_comment, ''),
          COALESCE(p_flags, 0), COALESCE(p_status_id, 1));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseEventUpdate(IN p_item_id INT, IN p_cost DECIMAL(19,4), IN p_completed_day INT,
  IN p_location VARCHAR(50), IN p_comment VARCHAR(50), IN p_flags INT, IN p_status_id INT)
BEGIN
  UPDATE EmployeeCourseEvent SET Cost = COALESCE(p_cost, 0), Completed = fnPeopleDay(p_completed_day), Location = COALESCE(p_location, ''),
         Comment = COALESCE(p_comment, ''), Flags = COALESCE(p_flags, 0), StatusID = COALESCE(p_status_id, 1)
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseEventDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeCourseEvent WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseEventList(IN p_status_mask INT, IN p_item_id INT, IN p_employee_course_id INT, IN p_employee_id INT,
  IN p_course_id INT, IN p_type_id INT, IN p_completed_start INT, IN p_completed_stop INT, IN p_verified BOOL)
BEGIN
  SELECT v.Cost, v.ItemID, ec.CourseID, ec.EmployeeID, fnPersonListAs(ec.EmployeeID) AS Employee, c.Course, c.`Abbreviated Name`,
         t.Type, c.TypeID, v.Flags, ec.Flags AS `Employee Course Flags`, ec.Expires, v.Completed, v.Location, v.Comment,
         v.EmployeeCourseID, v.StatusID
    FROM EmployeeCourseEvent v JOIN EmployeeCourse ec ON ec.EmployeeCourseID = v.EmployeeCourseID
    JOIN Course c ON c.CourseID = ec.CourseID JOIN CourseType t ON t.TypeID = c.TypeID
   WHERE fnCourseEventCounts(v.StatusID, v.Flags, p_status_mask, p_verified)
     AND (p_item_id IS NULL OR v.ItemID = p_item_id)
     AND (p_employee_course_id IS NULL OR v.EmployeeCourseID = p_employee_course_id)
     AND (p_employee_id IS NULL OR ec.EmployeeID = p_employee_id)
     AND (p_course_id IS NULL OR ec.CourseID = p_course_id)
     AND (p_type_id IS NULL OR c.TypeID = p_type_id)
     AND v.Completed BETWEEN COALESCE(fnDayToDate(p_completed_start), '1753-01-01') AND COALESCE(fnDayToDate(p_completed_stop), '9999-12-31')
   ORDER BY Employee, c.Course, v.Completed DESC;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseEventStatusList()
BEGIN
  SELECT 'Approved' AS Status, 1 AS StatusID UNION ALL SELECT 'Denied', 2 UNION ALL SELECT 'Pending', 8;
END$$

-- Employees' course credits

CREATE OR REPLACE PROCEDURE spEmployeeCourseCreditInsert(IN p_employee_course_id INT, IN p_type_id INT, IN p_credits DECIMAL(9,4), OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeCourseCredit (EmployeeCourseID, CreditTypeID, Credits) VALUES (p_employee_course_id, p_type_id, COALESCE(p_credits, 0));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseCreditUpdate(IN p_item_id INT, IN p_credits DECIMAL(9,4))
BEGIN
  UPDATE EmployeeCourseCredit SET Credits = COALESCE(p_credits, 0) WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseCreditDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeCourseCredit WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseCreditList(IN p_item_id INT, IN p_credit_type_id INT, IN p_employee_course_id INT)
BEGIN
  SELECT k.Credits, k.ItemID, c.Course, t.Type AS `Credit Type`, t.Abbreviation AS `Abbreviated Credit Type`,
         fnPersonListAs(ec.EmployeeID) AS Employee, k.EmployeeCourseID, k.CreditTypeID, ec.CourseID, ec.EmployeeID,
         ec.Flags AS `Employee Course Flags`, c.Flags AS `Course Flags`, c.`Abbreviated Name`
    FROM EmployeeCourseCredit k JOIN EmployeeCourse ec ON ec.EmployeeCourseID = k.EmployeeCourseID
    JOIN Course c ON c.CourseID = ec.CourseID JOIN CreditType t ON t.CreditTypeID = k.CreditTypeID
   WHERE (p_item_id IS NULL OR k.ItemID = p_item_id)
     AND (p_credit_type_id IS NULL OR k.CreditTypeID = p_credit_type_id)
     AND (p_employee_course_id IS NULL OR k.EmployeeCourseID = p_employee_course_id)
   ORDER BY Employee, c.Course, t.Type;
END$$

DELIMITER ;
