-- Report queries over certifications, licences, trainings, continuing education, reviews and
-- succession (MariaDB dialect, database IHR; tables in db/61-62). Batches of person ids are TempX
-- rows (db/12). @authorized tells whether the user may read every person of the batch (the
-- attribute of the record kind); rows of people the user may not read are left out.

-- The columns the custom reports on these queries can show (spReportColumnList, db/12).
INSERT IGNORE INTO ReportColumn (Report, colID, Name, Caption, Example, `Group`) VALUES
  ('spPersonXTrainingSummaryReportColumns', 1, 'Person', 'Person', 'Doe, John', 'Name'),
  ('spPersonXTrainingSummaryReportColumns', 2, 'Full Name', 'Full Name', 'John Doe', 'Name'),
  ('spPersonXTrainingSummaryReportColumns', 3, 'First Name', 'First Name', 'John', 'Name'),
  ('spPersonXTrainingSummaryReportColumns', 4, 'Last Name', 'Last Name', 'Doe', 'Name'),
  ('spPersonXTrainingSummaryReportColumns', 5, 'Hours', 'Hours', '12.50', 'Training'),
  ('spPersonXTrainingSummaryReportColumns', 6, 'Trainings', 'Trainings', '3', 'Training'),
  ('spPersonXTrainingSummaryReportColumns', 7, 'Employee Number', 'Employee Number', 'A1245', 'Employment'),
  ('spPersonXTrainingSummaryReportColumns', 8, 'Job Title', 'Job Title', 'Welder', 'Employment'),
  ('spPersonXTrainingSummaryReportColumns', 9, 'Department', 'Department', '', 'Employment'),
  ('spPersonXTrainingSummaryReportColumns', 10, 'Division', 'Division', '', 'Employment'),
  ('spPersonXTrainingSummaryReportColumns', 11, 'Location', 'Location', '', 'Employment'),
  ('spPersonXContinuingEdSummaryReportColumns', 1, 'Person', 'Person', 'Doe, John', 'Name'),
  ('spPersonXContinuingEdSummaryReportColumns', 2, 'Full Name', 'Full Name', 'John Doe', 'Name'),
  ('spPersonXContinuingEdSummaryReportColumns', 3, 'First Name', 'First Name', 'John', 'Name'),
  ('spPersonXContinuingEdSummaryReportColumns', 4, 'Last Name', 'Last Name', 'Doe', 'Name'),
  ('spPersonXContinuingEdSummaryReportColumns', 5, 'Credits', 'Credits', '4.5', 'Education'),
  ('spPersonXContinuingEdSummaryReportColumns', 6, 'Courses', 'Courses', '2', 'Education'),
  ('spPersonXContinuingEdSummaryReportColumns', 7, 'Employee Number', 'Employee Number', 'A1245', 'Employment'),
  ('spPersonXContinuingEdSummaryReportColumns', 8, 'Job Title', 'Job Title', 'Nurse', 'Employment'),
  ('spPersonXContinuingEdSummaryReportColumns', 9, 'Department', 'Department', '', 'Employment'),
  ('spPersonXContinuingEdSummaryReportColumns', 10, 'Division', 'Division', '', 'Employment'),
  ('spPersonXContinuingEdSummaryReportColumns', 11, 'Location', 'Location', '', 'Employment'),
  ('spPersonXEducationContinuingReportColumns', 1, 'Person', 'Person', 'Doe, John', 'Name'),
  ('spPersonXEducationContinuingReportColumns', 2, 'Full Name', 'Full Name', 'John Doe', 'Name'),
  ('spPersonXEducationContinuingReportColumns', 3, 'First Name', 'First Name', 'John', 'Name'),
  ('spPersonXEducationContinuingReportColumns', 4, 'Last Name', 'Last Name', 'Doe', 'Name'),
  ('spPersonXEducationContinuingReportColumns', 5, 'Completed', 'Completed', 'Feb 3,2000', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 6, 'Course', 'Course', 'Ethics', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 7, 'Credits', 'Credits', '1.5', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 8, 'Grade', 'Grade', 'A', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 9, 'Location', 'Location', 'Online', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 10, 'Comment', 'Comment', '', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 11, 'Verified', 'Verified', 'Yes', 'Education'),
  ('spPersonXEducationContinuingReportColumns', 12, 'Employee Number', 'Employee Number', 'A1245', 'Employment'),
  ('spPersonXEducationContinuingReportColumns', 13, 'Job Title', 'Job Title', 'Nurse', 'Employment'),
  ('spPersonXEducationContinuingReportColumns', 14, 'Department', 'Department', '', 'Employment'),
  ('spPersonXEducationContinuingReportColumns', 15, 'Work Location', 'Work Location', '', 'Employment'),
  ('spEmployeeReviewListReportColumns', 1, 'Employee Name', 'Employee', 'Doe, John', 'Name'),
  ('spEmployeeReviewListReportColumns', 2, 'Full Name', 'Full Name', 'John Doe', 'Name'),
  ('spEmployeeReviewListReportColumns', 3, 'Day past 1900', 'Reviewed', 'Feb 3,2000', 'Review'),
  ('spEmployeeReviewListReportColumns', 4, 'Type', 'Type', 'Annual', 'Review'),
  ('spEmployeeReviewListReportColumns', 5, 'Rating', 'Rating', 'Exceeds', 'Review'),
  ('spEmployeeReviewListReportColumns', 6, 'Reviewed By', 'Reviewed By', 'Jones, Mary', 'Review'),
  ('spEmployeeReviewListReportColumns', 7, 'Changed Salary', 'Changed Salary', 'Yes', 'Review'),
  ('spEmployeeReviewListReportColumns', 8, 'Comment', 'Comment', '', 'Review'),
  ('spEmployeeReviewListReportColumns', 9, 'Employee Number', 'Employee Number', 'A1245', 'Employment'),
  ('spEmployeeReviewListReportColumns', 10, 'Job Title', 'Job Title', '', 'Employment'),
  ('spEmployeeReviewListReportColumns', 11, 'Department', 'Department', '', 'Employment'),
  ('spEmployeeReviewListReportColumns', 12, 'Division', 'Division', '', 'Employment'),
  ('spEmployeeReviewListReportColumns', 13, 'Location', 'Location', '', 'Employment'),
  ('spEmployeeReviewListReportColumns', 14, 'Manager', 'Manager', 'Jones, Mary', 'Employment'),
  ('spEmployeeCourseReportColumns', 1, 'Employee', 'Employee', 'Doe, John', 'Name'),
  ('spEmployeeCourseReportColumns', 2, 'Full Name', 'Full Name', 'John Doe', 'Name'),
  ('spEmployeeCourseReportColumns', 3, 'Course', 'Course', 'First Aid', 'Course'),
  ('spEmployeeCourseReportColumns', 4, 'Abbreviated Name', 'Abbreviation', 'FA', 'Course'),
  ('spEmployeeCourseReportColumns', 5, 'Type', 'Type', 'Safety', 'Course'),
  ('spEmployeeCourseReportColumns', 6, 'Last Completed', 'Last Completed', 'Feb 3,2000', 'Course'),
  ('spEmployeeCourseReportColumns', 7, 'Expires', 'Expires', 'Feb 3,2001', 'Course'),
  ('spEmployeeCourseReportColumns', 8, 'Employee Number', 'Employee Number', 'A1245', 'Employment'),
  ('spEmployeeCourseReportColumns', 9, 'Job Title', 'Job Title', '', 'Employment'),
  ('spEmployeeCourseReportColumns', 10, 'Department', 'Department', '', 'Employment'),
  ('spEmployeeCourseReportColumns', 11, 'Division', 'Division', '', 'Employment'),
  ('spEmployeeCourseReportColumns', 12, 'Location', 'Location', '', 'Employment'),
  ('spEmployeeCourseReportColumns', 13, 'Manager', 'Manager', 'Jones, Mary', 'Employment');

DELIMITER $$

-- Whether the user may read the records of a whole batch (NULL batch: everyone's).
CREATE OR REPLACE FUNCTION fnQualBatchReadable(p_batch_id INT, p_attribute_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  IF p_batch_id IS NULL THEN
    RETURN NOT EXISTS (SELECT * FROM Person WHERE NOT fnPeopleCanRead(PersonID, p_attribute_id));
  END IF;
  RETURN NOT EXISTS (SELECT * FROM TempX WHERE BatchID = p_batch_id AND NOT fnPeopleCanRead(X, p_attribute_id));
END$$

-- Certifications

-- The people holding a certification, without expired ones when asked.
CREATE OR REPLACE PROCEDURE spPersonXCertificationList2(IN p_certification_id INT, IN p_exclude_expired BOOL)
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, Certification, Completed, Renewed, Expires, Verified, Comments
    FROM vwPersonXCertification
   WHERE CertificationID = p_certification_id AND (NOT COALESCE(p_exclude_expired, 0) OR Expires IS NULL OR Expires >= CURDATE())
     AND fnPeopleCanRead(PersonID, 65536)
   ORDER BY `List As`, Completed DESC;
END$$

-- Each certification with the people holding it (@active: current ones only).
CREATE OR REPLACE PROCEDURE spPersonXCertificationList3(IN p_active BOOL)
BEGIN
  SELECT Certification, CertificationID, PersonID, `Person Name` AS `List As`, Completed, Renewed, Expires
    FROM vwPersonXCertification
   WHERE (NOT COALESCE(p_active, 0) OR Expires IS NULL OR Expires >= CURDATE()) AND fnPeopleCanRead(PersonID, 65536)
   ORDER BY Certification, `List As`;
END$$

-- Each person with the certifications held, without expired ones when asked.
CREATE OR REPLACE PROCEDURE spPersonXCertificationList4(IN p_exclude_expired BOOL)
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, Certification, Completed, Renewed, Expires, Verified, Comments
    FROM vwPersonXCertification
   WHERE (NOT COALESCE(p_exclude_expired, 0) OR Expires IS NULL OR Expires >= CURDATE()) AND fnPeopleCanRead(PersonID, 65536)
   ORDER BY `List As`, Certification;
END$$

-- Certifications expired or expiring within three months.
CREATE OR REPLACE PROCEDURE spPersonXCertificationListExpired()
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, Certification, Completed, Renewed, Expires
    FROM vwPersonXCertification
   WHERE Expires < DATE_ADD(CURDATE(), INTERVAL 3 MONTH) AND fnPeopleCanRead(PersonID, 65536)
   ORDER BY Expires, `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonXListCertificationExpiration(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, Certification, Completed, Renewed, Expires
    FROM vwPersonXCertification
   WHERE PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnQualInDays(Expires, p_start_day, p_stop_day)
     AND fnPeopleCanRead(PersonID, 65536)
   ORDER BY Expires, `List As`;
END$$

-- The employees of the batch without the certification current on @as_of, each with the
-- certifications it holds (and when they expire).
CREATE OR REPLACE PROCEDURE spCertificationListEmployeesWithout(IN p_batch_id INT, IN p_certification_id INT, IN p_as_of INT, OUT p_authorized BOOL)
BEGIN
  DECLARE v_as_of DATETIME DEFAULT COALESCE(fnPeopleDay(p_as_of), CURDATE());
  SET p_authorized = fnQualBatchReadable(p_batch_id, 65536);
  SELECT e.EmployeeID AS PersonID, fnPersonListAs(e.EmployeeID) AS Employee,
         COALESCE((SELECT GROUP_CONCAT(CONCAT(x.Certification, IF(x.Expires IS NULL, '', CONCAT(' (expires ', DATE_FORMAT(x.Expires, '%Y-%m-%d'), ')')))
                                       ORDER BY x.Certification SEPARATOR ', ')
                     FROM vwPersonXCertification x WHERE x.PersonID = e.EmployeeID), '') AS Certifications
    FROM Employee e
   WHERE e.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnPeopleCanRead(e.EmployeeID, 65536)
     AND NOT EXISTS (SELECT * FROM PersonXCertification x WHERE x.PersonID = e.EmployeeID AND x.CertificationID = p_certification_id
                        AND x.Completed <= v_as_of AND (x.Expires IS NULL OR x.Expires > v_as_of))
   ORDER BY Employee;
END$$

-- Licences

CREATE OR REPLACE PROCEDURE spPersonXLicenseList2(IN p_license_id INT, IN p_exclude_expired BOOL)
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, License, Jurisdiction, Completed, Renewed, Expires, Verified, Comments
    FROM vwPersonXLicense
   WHERE LicenseID = p_license_id AND (NOT COALESCE(p_exclude_expired, 0) OR Expires IS NULL OR Expires >= CURDATE())
     AND fnPeopleCanRead(PersonID, 10006)
   ORDER BY `List As`, Completed DESC;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseList3(IN p_active BOOL)
BEGIN
  SELECT License, LicenseID, PersonID, `Person Name` AS `List As`, Jurisdiction, Completed, Renewed, Expires
    FROM vwPersonXLicense
   WHERE (NOT COALESCE(p_active, 0) OR Expires IS NULL OR Expires >= CURDATE()) AND fnPeopleCanRead(PersonID, 10006)
   ORDER BY License, `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseList4(IN p_exclude_expired BOOL)
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, License, Jurisdiction, Completed, Renewed, Expires, Verified, Comments
    FROM vwPersonXLicense
   WHERE (NOT COALESCE(p_exclude_expired, 0) OR Expires IS NULL OR Expires >= CURDATE()) AND fnPeopleCanRead(PersonID, 10006)
   ORDER BY `List As`, License;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseListExpired()
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, License, Jurisdiction, Completed, Renewed, Expires
    FROM vwPersonXLicense
   WHERE Expires < DATE_ADD(CURDATE(), INTERVAL 3 MONTH) AND fnPeopleCanRead(PersonID, 10006)
   ORDER BY Expires, `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonXListLicenseExpiration(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT PersonID, `Person Name` AS `List As`, License, Jurisdiction, Completed, Renewed, Expires
    FROM vwPersonXLicense
   WHERE PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnQualInDays(Expires, p_start_day, p_stop_day)
     AND fnPeopleCanRead(PersonID, 10006)
   ORDER BY Expires, `List As`;
END$$

-- Trainings (attribute 4096)

-- Whether a training counts: completed when incomplete ones are left out, and not expired by the
-- @exclude_expired day when given.
CREATE OR REPLACE FUNCTION fnTrainingCounts(p_completed DATETIME, p_expires DATETIME, p_exclude_incomplete BOOL, p_exclude_expired INT)
  RETURNS BOOL DETERMINISTIC
BEGIN
  RETURN (NOT COALESCE(p_exclude_incomplete, 0) OR p_completed IS NOT NULL)
     AND (fnPeopleDay(p_exclude_expired) IS NULL OR p_expires IS NULL OR p_expires > fnPeopleDay(p_exclude_expired));
END$$

-- The people who took a training.
CREATE OR REPLACE PROCEDURE spPersonXTrainingList2(IN p_training_id INT, IN p_exclude_incomplete BOOL, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(NULL, 4096);
  SELECT * FROM vwPersonXTraining
   WHERE TrainingID = p_training_id AND fnTrainingCounts(Completed, Expires, p_exclude_incomplete, NULL) AND fnPeopleCanRead(PersonID, 4096)
   ORDER BY Person, Began DESC;
END$$

-- The training search (TrainingFilterV95).
CREATE OR REPLACE PROCEDURE spPersonXTrainingList3(IN p_training_id INT, IN p_batch_id INT, IN p_completed BOOL, IN p_completed_min INT,
  IN p_completed_max INT, IN p_began_min INT, IN p_began_max INT, IN p_exclude_expired INT, IN p_expires_before INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(p_batch_id, 4096);
  SELECT t.*, v.`Job Title`, v.Department, v.Location AS `Work Location`
    FROM vwPersonXTraining t JOIN vwPersonAll v ON v.PersonID = t.PersonID
   WHERE (p_training_id IS NULL OR t.TrainingID = p_training_id)
     AND (p_batch_id IS NULL OR t.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND (p_completed IS NULL OR (t.Completed IS NOT NULL) = p_completed)
     AND (t.Completed IS NULL OR fnQualInDays(t.Completed, p_completed_min, p_completed_max))
     AND fnQualInDays(t.Began, p_began_min, p_began_max)
     AND fnTrainingCounts(t.Completed, t.Expires, 0, p_exclude_expired)
     AND (p_expires_before IS NULL OR t.Expires < fnPeopleDay(p_expires_before))
     AND fnPeopleCanRead(t.PersonID, 4096)
   ORDER BY t.Person, t.Began DESC;
END$$

-- The people of the batch who have not taken the training (as the other options count it).
CREATE OR REPLACE PROCEDURE spPersonXTrainingListNot(IN p_batch_id INT, IN p_training_id INT, IN p_exclude_incomplete BOOL,
  IN p_exclude_expired INT, IN p_began_start INT, IN p_began_stop INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(p_batch_id, 4096);
  SELECT v.PersonID, v.`List As` AS Person, v.`Job Title`, v.Department, v.Location AS `Work Location`,
         (SELECT Training FROM Training WHERE TrainingID = p_training_id) AS Training
    FROM vwPersonAll v
   WHERE v.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnPeopleCanRead(v.PersonID, 4096)
     AND NOT EXISTS (SELECT * FROM PersonXTraining t WHERE t.PersonID = v.PersonID AND t.TrainingID = p_training_id
                        AND fnTrainingCounts(t.Completed, t.Expires, p_exclude_incomplete, p_exclude_expired)
                        AND fnQualInDays(t.Began, p_began_start, p_began_stop))
   ORDER BY Person;
END$$

-- Each person's training hours in the period, between @hours_min and @hours_max.
CREATE OR REPLACE PROCEDURE spPersonXTrainingSummary(IN p_batch_id INT, IN p_exclude_incomplete BOOL, IN p_began_start INT, IN p_began_stop INT,
  IN p_extend BOOL, IN p_exclude_expired INT, IN p_hours_min DECIMAL(9,2), IN p_hours_max DECIMAL(9,2), OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(p_batch_id, 4096);
  SELECT s.PersonID, v.`List As` AS Person, v.`Full Name`, v.`First Name`, v.`Last Name`, CAST(s.Hours AS DECIMAL(19,4)) AS Hours,
         fnInt(s.Trainings) AS Trainings, v.`Employee Number`, v.`Job Title`, v.Department, v.Division, v.Location
    FROM (SELECT t.PersonID, SUM(t.Hours) AS Hours, COUNT(*) AS Trainings FROM PersonXTraining t
           WHERE (p_batch_id IS NULL OR t.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
             AND fnTrainingCounts(t.Completed, t.Expires, p_exclude_incomplete, p_exclude_expired)
             AND fnQualInDays(t.Began, p_began_start, p_began_stop)
           GROUP BY t.PersonID) s
    JOIN vwPersonAll v ON v.PersonID = s.PersonID
   WHERE s.Hours BETWEEN COALESCE(p_hours_min, -9999999) AND COALESCE(p_hours_max, 9999999) AND fnPeopleCanRead(s.PersonID, 4096)
   ORDER BY Person;
END$$

-- Continuing education (attribute 10000): each person's credits in the period, between the bounds.
CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingSummary(IN p_batch_id INT, IN p_start INT, IN p_stop INT, IN p_extend BOOL,
  IN p_credits_min DECIMAL(9,4), IN p_credits_max DECIMAL(9,4), OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(p_batch_id, 10000);
  SELECT s.PersonID, v.`List As` AS Person, v.`Full Name`, v.`First Name`, v.`Last Name`, CAST(s.Credits AS DECIMAL(19,4)) AS Credits,
         fnInt(s.Courses) AS Courses, v.`Employee Number`, v.`Job Title`, v.Department, v.Division, v.Location
    FROM (SELECT x.PersonID, SUM(x.Credits) AS Credits, COUNT(*) AS Courses FROM PersonXEducationContinuing x
           WHERE (p_batch_id IS NULL OR x.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id)) AND fnQualInDays(x.Completed, p_start, p_stop)
           GROUP BY x.PersonID) s
    JOIN vwPersonAll v ON v.PersonID = s.PersonID
   WHERE s.Credits BETWEEN COALESCE(p_credits_min, -99999.9999) AND COALESCE(p_credits_max, 99999.9999) AND fnPeopleCanRead(s.PersonID, 10000)
   ORDER BY Person;
END$$

-- Reviews (attribute 16384)

-- The batch's reviews in the period, with the employee's organisation (@flags 1, Extended, asks
-- for it; the columns are always there for the report's column choice).
CREATE OR REPLACE PROCEDURE spEmployeeReviewList2(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT, IN p_flags INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(p_batch_id, 16384);
  SELECT r.*, v.`Full Name`, v.`Employee Number`, v.`Job Title`, v.Department, v.Division, v.Location, v.Manager
    FROM vwEmployeeReview r JOIN vwPersonAll v ON v.PersonID = r.EmployeeID
   WHERE r.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnQualInDays(r.`Day past 1900`, p_start_day, p_stop_day)
     AND fnPeopleCanRead(r.EmployeeID, 16384)
   ORDER BY r.`Employee Name`, r.`Day past 1900`;
END$$

-- One row per employee of the batch: the next review date and the latest review, filtered by the
-- latest review's rating and type, whether a next review is set (in a range) and whether there was
-- a review (in a range).
CREATE OR REPLACE PROCEDURE spEmployeeReviewSummary(IN p_batch_id INT, IN p_rating_id INT, IN p_type_id INT, IN p_next_review BOOL,
  IN p_next_review_min INT, IN p_next_review_max INT, IN p_reviewed BOOL, IN p_reviewed_min INT, IN p_reviewed_max INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = fnQualBatchReadable(p_batch_id, 16384);
  SELECT e.EmployeeID, fnPersonListAs(e.EmployeeID) AS Employee, e.`Next Performance Review`, r.`Day past 1900` AS `Last Review`,
         r.Type, r.Rating, r.`Reviewed By`, r.`Changed Salary`, r.Comment,
         fnInt((SELECT COUNT(*) FROM EmployeeReview c WHERE c.EmployeeID = e.EmployeeID AND fnQualInDays(c.Day, p_reviewed_min, p_reviewed_max))) AS Reviews
    FROM Employee e
    LEFT JOIN vwEmployeeReview r ON r.ReviewID = (SELECT l.ReviewID FROM EmployeeReview l WHERE l.EmployeeID = e.EmployeeID
                                                   ORDER BY l.Day DESC, l.ReviewID DESC LIMIT 1)
   WHERE e.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnPeopleCanRead(e.EmployeeID, 16384)
     AND (p_rating_id IS NULL OR r.RatingID = p_rating_id)
     AND (p_type_id IS NULL OR r.TypeID = p_type_id)
     AND (p_next_review IS NULL OR (p_next_review AND fnQualInDays(e.`Next Performance Review`, p_next_review_min, p_next_review_max))
          OR (NOT p_next_review AND e.`Next Performance Review` IS NULL))
     AND (p_reviewed IS NULL
          OR p_reviewed = EXISTS (SELECT * FROM EmployeeReview c WHERE c.EmployeeID = e.EmployeeID AND fnQualInDays(c.Day, p_reviewed_min, p_reviewed_max)))
   ORDER BY Employee;
END$$

-- Succession (attribute 524288, Succeeded By)

-- Whom an employee could succeed (@succeeds) or who could succeed it, as names or initials.
CREATE OR REPLACE FUNCTION fnSuccessionNames(p_employee_id INT, p_succeeds BOOL, p_initials BOOL) RETURNS VARCHAR(4000) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT GROUP_CONCAT(IF(p_initials, CONCAT(LEFT(p.`First Name`, 1), LEFT(p.`Last Name`, 1)), p.`List As`)
                                       ORDER BY p.`List As` SEPARATOR '; ')
                     FROM EmployeeSuccessor s JOIN Person p ON p.PersonID = IF(p_succeeds, s.EmployeeID, s.SuccessorID)
                    WHERE IF(p_succeeds, s.SuccessorID, s.EmployeeID) = p_employee_id), '');
END$$

-- Itemization: each employee of the batch with each employee it could succeed and the stage.
CREATE OR REPLACE PROCEDURE spEmployeeSuccessorList(IN p_batch_id INT)
BEGIN
  SELECT s.SuccessorID AS EmployeeID, s.Successor AS Employee, s.EmployeeID AS SucceedsID, s.Employee AS Succeeds, s.StageID, s.Stage
    FROM vwEmployeeSuccessor s
   WHERE s.SuccessorID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnPeopleCanRead(s.SuccessorID, 67108864)
   ORDER BY Employee, Succeeds;
END$$

-- Summary: each employee of the batch with whom it could succeed and who could succeed it.
CREATE OR REPLACE PROCEDURE spEmployeeSuccessorSummary(IN p_batch_id INT)
BEGIN
  SELECT e.EmployeeID, fnPersonListAs(e.EmployeeID) AS Employee,
         fnSuccessionNames(e.EmployeeID, 1, 0) AS `Succeeds Names`, fnSuccessionNames(e.EmployeeID, 1, 1) AS `Succeeds Initials`,
         fnSuccessionNames(e.EmployeeID, 0, 0) AS `Successor Names`, fnSuccessionNames(e.EmployeeID, 0, 1) AS `Successor Initials`
    FROM Employee e
   WHERE e.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id) AND fnPeopleCanRead(e.EmployeeID, 524288)
     AND EXISTS (SELECT * FROM EmployeeSuccessor s WHERE s.EmployeeID = e.EmployeeID OR s.SuccessorID = e.EmployeeID)
   ORDER BY Employee;
END$$

DELIMITER ;
