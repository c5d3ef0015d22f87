-- Reviews with their types and ratings, succession with its stages, new-hire and exit checklists
-- (the company's items and each employee's), and employee communications (MariaDB dialect, database
-- IHR). An employee's own records go with the employee; a lookup in use can't be deleted. Reports
-- over them: db/63.

CREATE TABLE IF NOT EXISTS EmployeeReviewType (
  TypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_EmployeeReviewType_Type (Type),
  CONSTRAINT CK_EmployeeReviewType_TypeNotBlank CHECK (Type <> '')
);

CREATE TABLE IF NOT EXISTS EmployeeReviewRating (
  RatingID INT AUTO_INCREMENT PRIMARY KEY,
  Rating VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_EmployeeReviewRating_Rating (Rating),
  CONSTRAINT CK_EmployeeReviewRating_RatingNotBlank CHECK (Rating <> '')
);

CREATE TABLE IF NOT EXISTS EmployeeReview (
  ReviewID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  Day DATETIME NOT NULL,
  TypeID INT NOT NULL,
  RatingID INT NOT NULL,
  ReviewedByEmployeeID INT NOT NULL,
  `Changed Salary` BOOL NOT NULL DEFAULT 0,
  Comment VARCHAR(400) NOT NULL DEFAULT '',
  CONSTRAINT FK_EmployeeReview_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeReview_EmployeeReviewType FOREIGN KEY (TypeID) REFERENCES EmployeeReviewType (TypeID),
  CONSTRAINT FK_EmployeeReview_EmployeeReviewRating FOREIGN KEY (RatingID) REFERENCES EmployeeReviewRating (RatingID),
  CONSTRAINT FK_EmployeeReview_ReviewedByEmployee FOREIGN KEY (ReviewedByEmployeeID) REFERENCES Employee (EmployeeID)
);

CREATE TABLE IF NOT EXISTS EmployeeSuccessorStage (
  StageID INT AUTO_INCREMENT PRIMARY KEY,
  Stage VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_EmployeeSuccessorStage_Stage (Stage),
  CONSTRAINT CK_EmployeeSuccessorStage_StageNotBlank CHECK (Stage <> '')
);

-- SuccessorID is the employee who could succeed EmployeeID.
CREATE TABLE IF NOT EXISTS EmployeeSuccessor (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  SuccessorID INT NOT NULL,
  StageID INT NOT NULL,
  UNIQUE KEY IX_EmployeeSuccessor_Employee_Successor (EmployeeID, SuccessorID),
  CONSTRAINT FK_EmployeeSuccessor_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeSuccessor_Successor FOREIGN KEY (SuccessorID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeSuccessor_EmployeeSuccessorStage FOREIGN KEY (StageID) REFERENCES EmployeeSuccessorStage (StageID),
  CONSTRAINT CK_EmployeeSuccessor_EmpSucc_NotSame CHECK (EmployeeID <> SuccessorID)
);

-- The company's checklist items, copied to each new hire's and leaver's own list.
CREATE TABLE IF NOT EXISTS ChecklistNewHire (
  CheckID INT AUTO_INCREMENT PRIMARY KEY,
  `Check` VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_ChecklistNewHire_Blank CHECK (`Check` <> '')
);

CREATE TABLE IF NOT EXISTS ChecklistExitInterview (
  CheckID INT AUTO_INCREMENT PRIMARY KEY,
  `Check` VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_ChecklistExitInterview_Blank CHECK (`Check` <> '')
);

CREATE TABLE IF NOT EXISTS EmployeeChecklistNewHire (
  CheckID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  `Check` VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  Completed DATETIME NULL,
  CONSTRAINT FK_EmployeeChecklistNewHire_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT CK_EmployeeChecklistNewHire_Blank CHECK (`Check` <> '')
);

CREATE TABLE IF NOT EXISTS EmployeeChecklistExit (
  CheckID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  `Check` VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  Completed DATETIME NULL,
  CONSTRAINT FK_EmployeeChecklistExit_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT CK_EmployeeChecklistExit_Blank CHECK (`Check` <> '')
);

CREATE TABLE IF NOT EXISTS EmployeeCommunication (
  CommunicationID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  Day DATETIME NOT NULL,
  Note VARCHAR(4000) NOT NULL,
  Subject VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_EmployeeCommunication_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT CK_EmployeeCommunication_LenOfNote CHECK (TRIM(Note) <> '')
);

DELIMITER $$

-- Employees (one, or all active / inactive ones), with every manager and, when asked, every
-- successor listed even when inactive (replaces db/00's, which had no successors yet).
CREATE OR REPLACE PROCEDURE spEmployeeList(IN p_employee_id INT, IN p_active BOOL, IN p_list_all_managers BOOL, IN p_list_all_successors BOOL)
BEGIN
  SELECT p.`List As`, p.PersonID FROM Person p JOIN Employee e ON e.EmployeeID = p.PersonID
   WHERE (p_employee_id IS NULL OR e.EmployeeID = p_employee_id)
     AND (p_active IS NULL OR e.Active = p_active
          OR (p_list_all_managers AND EXISTS (SELECT * FROM Employee m WHERE m.ManagerID = e.EmployeeID))
          OR (p_list_all_successors AND EXISTS (SELECT * FROM EmployeeSuccessor s WHERE s.SuccessorID = e.EmployeeID)))
   ORDER BY p.`List As`;
END$$

-- Review types and ratings

CREATE OR REPLACE PROCEDURE spEmployeeReviewTypeInsert(IN p_type VARCHAR(50), OUT p_type_id INT)
BEGIN
  INSERT INTO EmployeeReviewType (Type) VALUES (TRIM(COALESCE(p_type, '')));
  SET p_type_id = LAST_INSERT_ID();
  CALL spAuditWrite(8, 4, 'Review type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50))
BEGIN
  UPDATE EmployeeReviewType SET Type = TRIM(COALESCE(p_type, '')) WHERE TypeID = p_type_id;
  CALL spAuditWrite(8, 2, 'Review type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewTypeDelete(IN p_type_id INT)
BEGIN
  SET @audit_text = (SELECT `Type` FROM `EmployeeReviewType` WHERE `TypeID` = p_type_id);
  DELETE FROM EmployeeReviewType WHERE TypeID = p_type_id;
  CALL spAuditWrite(8, 8, 'Review type deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewTypeSelect(IN p_type_id INT)
BEGIN
  SELECT Type, TypeID FROM EmployeeReviewType WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewTypeList()
BEGIN
  SELECT Type, TypeID FROM EmployeeReviewType ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewRatingInsert(IN p_rating VARCHAR(50), OUT p_rating_id INT)
BEGIN
  INSERT INTO EmployeeReviewRating (Rating) VALUES (TRIM(COALESCE(p_rating, '')));
  SET p_rating_id = LAST_INSERT_ID();
  CALL spAuditWrite(7, 4, 'Review rating added', NULL, p_rating);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewRatingUpdate(IN p_rating_id INT, IN p_rating VARCHAR(50))
BEGIN
  UPDATE EmployeeReviewRating SET Rating = TRIM(COALESCE(p_rating, '')) WHERE RatingID = p_rating_id;
  CALL spAuditWrite(7, 2, 'Review rating changed', NULL, p_rating);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewRatingDelete(IN p_rating_id INT)
BEGIN
  SET @audit_text = (SELECT `Rating` FROM `EmployeeReviewRating` WHERE `RatingID` = p_rating_id);
  DELETE FROM EmployeeReviewRating WHERE RatingID = p_rating_id;
  CALL spAuditWrite(7, 8, 'Review rating deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewRatingSelect(IN p_rating_id INT)
BEGIN
  SELECT Rating, RatingID FROM EmployeeReviewRating WHERE RatingID = p_rating_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewRatingList()
BEGIN
  SELECT Rating, RatingID FROM EmployeeReviewRating ORDER BY Rating;
END$$

-- Reviews: the employee's Last Performance Review (db/20) follows its latest review.

CREATE OR REPLACE PROCEDURE spEmployeeReviewSetLast(IN p_employee_id INT)
BEGIN
  UPDATE Employee SET `Last Performance Review` = (SELECT MAX(Day) FROM EmployeeReview WHERE EmployeeID = p_employee_id)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewInsert(IN p_employee_id INT, IN p_day_past_1900 INT, IN p_type_id INT, IN p_rating_id INT,
  IN p_reviewed_by_employee_id INT, IN p_changed_salary BOOL, IN p_comment VARCHAR(400), OUT p_review_id INT)
BEGIN
  INSERT INTO EmployeeReview (EmployeeID, Day, TypeID, RatingID, ReviewedByEmployeeID, `Changed Salary`, Comment)
  VALUES (p_employee_id, fnPeopleDay(p_day_past_1900), p_type_id, p_rating_id, p_reviewed_by_employee_id, COALESCE(p_changed_salary, 0),
          COALESCE(p_comment, ''));
  SET p_review_id = LAST_INSERT_ID();
  CALL spEmployeeReviewSetLast(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewUpdate(IN p_review_id INT, IN p_day_past_1900 INT, IN p_type_id INT, IN p_rating_id INT,
  IN p_reviewed_by_employee_id INT, IN p_changed_salary BOOL, IN p_comment VARCHAR(400))
BEGIN
  UPDATE EmployeeReview SET Day = fnPeopleDay(p_day_past_1900), TypeID = p_type_id, RatingID = p_rating_id,
         ReviewedByEmployeeID = p_reviewed_by_employee_id, `Changed Salary` = COALESCE(p_changed_salary, 0), Comment = COALESCE(p_comment, '')
   WHERE ReviewID = p_review_id;
  CALL spEmployeeReviewSetLast((SELECT EmployeeID FROM EmployeeReview WHERE ReviewID = p_review_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewDelete(IN p_review_id INT)
BEGIN
  DECLARE v_employee_id INT DEFAULT (SELECT EmployeeID FROM EmployeeReview WHERE ReviewID = p_review_id);
  DELETE FROM EmployeeReview WHERE ReviewID = p_review_id;
  CALL spEmployeeReviewSetLast(v_employee_id);
END$$

CREATE OR REPLACE VIEW vwEmployeeReview AS
SELECT r.ReviewID, r.EmployeeID, fnPersonListAs(r.EmployeeID) AS `Employee Name`, r.Day AS `Day past 1900`, r.TypeID, t.Type, r.RatingID,
       g.Rating, r.ReviewedByEmployeeID, fnPersonListAs(r.ReviewedByEmployeeID) AS `Reviewed By`, r.`Changed Salary`, r.Comment
  FROM EmployeeReview r JOIN EmployeeReviewType t ON t.TypeID = r.TypeID JOIN EmployeeReviewRating g ON g.RatingID = r.RatingID$$

CREATE OR REPLACE PROCEDURE spEmployeeReviewSelect(IN p_review_id INT)
BEGIN
  SELECT * FROM vwEmployeeReview WHERE ReviewID = p_review_id;
END$$

-- An employee's reviews (0: every employee's) in the period, those the user may read (attribute 16384).
CREATE OR REPLACE PROCEDURE spEmployeeReviewList(IN p_employee_id INT, IN p_start_date DATETIME, IN p_stop_date DATETIME)
BEGIN
  SELECT * FROM vwEmployeeReview
   WHERE (p_employee_id IS NULL OR p_employee_id = 0 OR EmployeeID = p_employee_id)
     AND `Day past 1900` BETWEEN COALESCE(p_start_date, '1753-01-01') AND COALESCE(p_stop_date, '9999-12-31')
     AND fnPeopleCanRead(EmployeeID, 16384)
   ORDER BY `Employee Name`, `Day past 1900` DESC;
END$$

-- Successor stages

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorStageInsert(IN p_stage VARCHAR(50), OUT p_stage_id INT)
BEGIN
  INSERT INTO EmployeeSuccessorStage (Stage) VALUES (TRIM(COALESCE(p_stage, '')));
  SET p_stage_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorStageUpdate(IN p_stage_id INT, IN p_stage VARCHAR(50))
BEGIN
  UPDATE EmployeeSuccessorStage SET Stage = TRIM(COALESCE(p_stage, '')) WHERE StageID = p_stage_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorStageDelete(IN p_stage_id INT)
BEGIN
  DELETE FROM EmployeeSuccessorStage WHERE StageID = p_stage_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorStageSelect(IN p_stage_id INT)
BEGIN
  SELECT Stage, StageID FROM EmployeeSuccessorStage WHERE StageID = p_stage_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorStageList()
BEGIN
  SELECT Stage, StageID FROM EmployeeSuccessorStage ORDER BY Stage;
END$$

-- Successors

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorInsert(IN p_employee_id INT, IN p_successor_id INT, IN p_stage_id INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeSuccessor (EmployeeID, SuccessorID, StageID) VALUES (p_employee_id, p_successor_id, p_stage_id);
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorUpdate(IN p_item_id INT, IN p_employee_id INT, IN p_successor_id INT, IN p_stage_id INT)
BEGIN
  UPDATE EmployeeSuccessor SET EmployeeID = p_employee_id, SuccessorID = p_successor_id, StageID = p_stage_id WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeSuccessor WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE VIEW vwEmployeeSuccessor AS
SELECT s.ItemID, s.EmployeeID, fnPersonListAs(s.EmployeeID) AS Employee, s.SuccessorID, fnPersonListAs(s.SuccessorID) AS Successor,
       s.StageID, g.Stage
  FROM EmployeeSuccessor s JOIN EmployeeSuccessorStage g ON g.StageID = s.StageID$$

CREATE OR REPLACE PROCEDURE spEmployeeSuccessorSelect(IN p_item_id INT)
BEGIN
  SELECT * FROM vwEmployeeSuccessor WHERE ItemID = p_item_id;
END$$

-- Who could succeed the employee (attribute 524288, Succeeded By).
CREATE OR REPLACE PROCEDURE spEmployeeSuccessorListSuccessorsForEmployee(IN p_employee_id INT)
BEGIN
  SELECT * FROM vwEmployeeSuccessor WHERE EmployeeID = p_employee_id AND fnPeopleCanRead(p_employee_id, 524288)
   ORDER BY Stage, Successor;
END$$

-- Whom the employee could succeed (attribute 67108864, Succeeds).
CREATE OR REPLACE PROCEDURE spEmployeeSuccessorListEmployeesForSuccessor(IN p_employee_id INT)
BEGIN
  SELECT * FROM vwEmployeeSuccessor WHERE SuccessorID = p_employee_id AND fnPeopleCanRead(p_employee_id, 67108864)
   ORDER BY Stage, Employee;
END$$

-- Checklist items

CREATE OR REPLACE PROCEDURE spChecklistNewHireInsert(IN p_check VARCHAR(50), IN p_order INT, OUT p_check_id INT)
BEGIN
  INSERT INTO ChecklistNewHire (`Check`, `Order`) VALUES (TRIM(COALESCE(p_check, '')), COALESCE(p_order, 0));
  SET p_check_id = LAST_INSERT_ID();
  CALL spAuditWrite(38, 4, 'New hire checklist item added', NULL, p_check);
END$$

CREATE OR REPLACE PROCEDURE spChecklistNewHireUpdate(IN p_check_id INT, IN p_check VARCHAR(50), IN p_order INT)
BEGIN
  UPDATE ChecklistNewHire SET `Check` = TRIM(COALESCE(p_check, '')), `Order` = COALESCE(p_order, 0) WHERE CheckID = p_check_id;
  CALL spAuditWrite(38, 2, 'New hire checklist item changed', NULL, p_check);
END$$

CREATE OR REPLACE PROCEDURE spChecklistNewHireDelete(IN p_check_id INT)
BEGIN
  SET @audit_text = (SELECT `Check` FROM `ChecklistNewHire` WHERE `CheckID` = p_check_id);
  DELETE FROM ChecklistNewHire WHERE CheckID = p_check_id;
  CALL spAuditWrite(38, 8, 'New hire checklist item deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spChecklistNewHireList()
BEGIN
  SELECT CheckID, `Check`, `Order` FROM ChecklistNewHire ORDER BY `Order`, CheckID;
END$$

CREATE OR REPLACE PROCEDURE spChecklistExitInterviewInsert(IN p_check VARCHAR(50), IN p_order INT, OUT p_check_id INT)
BEGIN
  INSERT INTO ChecklistExitInterview (`Check`, `Order`) VALUES (TRIM(COALESCE(p_check, '')), COALESCE(p_order, 0));
  SET p_check_id = LAST_INSERT_ID();
  CALL spAuditWrite(23, 4, 'Exit checklist item added', NULL, p_check);
END$$

CREATE OR REPLACE PROCEDURE spChecklistExitInterviewUpdate(IN p_check_id INT, IN p_check VARCHAR(50), IN p_order INT)
BEGIN
  UPDATE ChecklistExitInterview SET `Check` = TRIM(COALESCE(p_check, '')), `Order` = COALESCE(p_order, 0) WHERE CheckID = p_check_id;
  CALL spAuditWrite(23, 2, 'Exit checklist item changed', NULL, p_check);
END$$

CREATE OR REPLACE PROCEDURE spChecklistExitInterviewDelete(IN p_check_id INT)
BEGIN
  SET @audit_text = (SELECT `Check` FROM `ChecklistExitInterview` WHERE `CheckID` = p_check_id);
  DELETE FROM ChecklistExitInterview WHERE CheckID = p_check_id;
  CALL spAuditWrite(23, 8, 'Exit checklist item deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spChecklistExitInterviewList()
BEGIN
  SELECT CheckID, `Check`, `Order` FROM ChecklistExitInterview ORDER BY `Order`, CheckID;
END$$

-- Employees' checklists

CREATE OR REPLACE PROCEDURE spEmployeeChecklistNewHireInsert(IN p_check VARCHAR(50), IN p_order INT, IN p_employee_id INT, IN p_completed INT,
  OUT p_check_id INT)
BEGIN
  INSERT INTO EmployeeChecklistNewHire (`Check`, `Order`, EmployeeID, Completed)
  VALUES (TRIM(COALESCE(p_check, '')), COALESCE(p_order, 0), p_employee_id, fnPeopleDay(p_completed));
  SET p_check_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeChecklistNewHireUpdate(IN p_check_id INT, IN p_check VARCHAR(50), IN p_order INT, IN p_employee_id INT,
  IN p_completed INT)
BEGIN
  UPDATE EmployeeChecklistNewHire SET `Check` = TRIM(COALESCE(p_check, '')), `Order` = COALESCE(p_order, 0),
         EmployeeID = COALESCE(p_employee_id, EmployeeID), Completed = fnPeopleDay(p_completed)
   WHERE CheckID = p_check_id;
END$$

-- An employee's new-hire checklist (0 or NULL: everyone's), or the report's: the batch's items,
-- one item (@check_id), completed or not (@completed 1/0) in the period, sorted by
-- CheckListNewHireFieldEnum (1 employee, 2 item, 4 date completed). Items the user may not read
-- (attribute 1048577) are left out and @hidden tells so.
CREATE OR REPLACE PROCEDURE spEmployeeChecklistNewHireList(IN p_employee_id INT, IN p_batch_id INT, IN p_check_id INT, IN p_completed INT,
  IN p_completed_start INT, IN p_completed_stop INT, IN p_sort_by INT, OUT p_hidden BOOL)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmpChecklist;
  CREATE TEMPORARY TABLE tmpChecklist AS
  SELECT c.CheckID, c.EmployeeID, fnPersonListAs(c.EmployeeID) AS `Employee Name`, c.`Check`, c.`Order`, c.Completed,
         fnPeopleCanRead(c.EmployeeID, 1048577) AS Readable
    FROM EmployeeChecklistNewHire c
   WHERE (p_employee_id IS NULL OR p_employee_id = 0 OR c.EmployeeID = p_employee_id)
     AND (p_batch_id IS NULL OR c.EmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND (p_check_id IS NULL OR c.CheckID = p_check_id
          OR c.`Check` = (SELECT i.`Check` FROM ChecklistNewHire i WHERE i.CheckID = p_check_id))
     AND (p_completed IS NULL OR (p_completed <> 0 AND c.Completed IS NOT NULL) OR (p_completed = 0 AND c.Completed IS NULL))
     AND (c.Completed IS NULL OR fnQualInDays(c.Completed, p_completed_start, p_completed_stop));
  SET p_hidden = EXISTS (SELECT * FROM tmpChecklist WHERE NOT Readable);
  SELECT CheckID, EmployeeID, `Employee Name`, `Check`, `Order`, Completed FROM tmpChecklist WHERE Readable
   ORDER BY CASE COALESCE(p_sort_by, 1) WHEN 2 THEN `Check` ELSE `Employee Name` END,
            CASE COALESCE(p_sort_by, 1) WHEN 4 THEN Completed END, `Order`, CheckID;
  DROP TEMPORARY TABLE tmpChecklist;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeChecklistExitInsert(IN p_check VARCHAR(50), IN p_order INT, IN p_employee_id INT, IN p_completed INT,
  OUT p_check_id INT)
BEGIN
  INSERT INTO EmployeeChecklistExit (`Check`, `Order`, EmployeeID, Completed)
  VALUES (TRIM(COALESCE(p_check, '')), COALESCE(p_order, 0), p_employee_id, fnPeopleDay(p_completed));
  SET p_check_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeChecklistExitUpdate(IN p_check_id INT, IN p_check VARCHAR(50), IN p_order INT, IN p_employee_id INT,
  IN p_completed INT)
BEGIN
  UPDATE EmployeeChecklistExit SET `Check` = TRIM(COALESCE(p_check, '')), `Order` = COALESCE(p_order, 0),
         EmployeeID = COALESCE(p_employee_id, EmployeeID), Completed = fnPeopleDay(p_completed)
   WHERE CheckID = p_check_id;
END$$

-- An employee's exit checklist (0 or NULL: everyone's) that the user may read (attribute 1048576).
CREATE OR REPLACE PROCEDURE spEmployeeChecklistExitList(IN p_employee_id INT)
BEGIN
  SELECT c.CheckID, c.EmployeeID, fnPersonListAs(c.EmployeeID) AS `Employee Name`, c.`Check`, c.`Order`, c.Completed
    FROM EmployeeChecklistExit c
   WHERE (p_employee_id IS NULL OR p_employee_id = 0 OR c.EmployeeID = p_employee_id) AND fnPeopleCanRead(c.EmployeeID, 1048576)
   ORDER BY `Employee Name`, c.`Order`, c.CheckID;
END$$

-- Communications

CREATE OR REPLACE PROCEDURE spEmployeeCommunicationInsert(IN p_employee_id INT, IN p_day_past_1900 INT, IN p_note VARCHAR(4000),
  IN p_subject VARCHAR(50), OUT p_communication_id INT)
BEGIN
  INSERT INTO EmployeeCommunication (EmployeeID, Day, Note, Subject)
  VALUES (p_employee_id, fnPeopleDay(p_day_past_1900), COALESCE(p_note, ''), COALESCE(p_subject, ''));
  SET p_communication_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCommunicationUpdate(IN p_communication_id INT, IN p_day_past_1900 INT, IN p_note VARCHAR(4000),
  IN p_subject VARCHAR(50))
BEGIN
  UPDATE EmployeeCommunication SET Day = fnPeopleDay(p_day_past_1900), Note = COALESCE(p_note, ''), Subject = COALESCE(p_subject, '')
   WHERE CommunicationID = p_communication_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCommunicationDelete(IN p_communication_id INT)
BEGIN
  DELETE FROM EmployeeCommunication WHERE CommunicationID = p_communication_id;
END$$

CREATE OR REPLACE VIEW vwEmployeeCommunication AS
SELECT c.CommunicationID, c.EmployeeID, fnPersonListAs(c.EmployeeID) AS Employee,
       fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS `Employee Full Name`, c.Day AS `Day past 1900`,
       c.Note, c.Subject
  FROM EmployeeCommunication c JOIN Person p ON p.PersonID = c.EmployeeID$$

CREATE OR REPLACE PROCEDURE spEmployeeCommunicationSelect(IN p_communication_id INT)
BEGIN
  SELECT * FROM vwEmployeeCommunication WHERE CommunicationID = p_communication_id;
END$$

-- An employee's communications (0: everyone's) in the period.
CREATE OR REPLACE PROCEDURE spEmployeeCommunicationList(IN p_employee_id INT, IN p_start_date DATETIME, IN p_stop_date DATETIME)
BEGIN
  SELECT * FROM vwEmployeeCommunication
   WHERE (p_employee_id IS NULL OR p_employee_id = 0 OR EmployeeID = p_employee_id)
     AND `Day past 1900` BETWEEN COALESCE(p_start_date, '1753-01-01') AND COALESCE(p_stop_date, '9999-12-31')
   ORDER BY Employee, `Day past 1900` DESC;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCommunicationListDistinctSubjects()
BEGIN
  SELECT DISTINCT Subject FROM EmployeeCommunication WHERE Subject <> '' ORDER BY Subject;
END$$

DELIMITER ;
