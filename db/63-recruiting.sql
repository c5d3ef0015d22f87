-- Recruiting: applicants (people with role bit 2) and their stages, recruiters (role bit 4) and
-- requisitions (MariaDB dialect, database IHR). Person and its roles: db/20-21; Period: db/10;
-- Shift: db/50. Position is created later by db/70, so Requisition's key to it is declared with
-- foreign key checks off.

CREATE TABLE IF NOT EXISTS ApplicantStage (
  StageID INT AUTO_INCREMENT PRIMARY KEY,
  Stage VARCHAR(50) NOT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  UNIQUE KEY IX_ApplicantStage_Stage (Stage),
  CONSTRAINT CK_ApplicantStage_StageNotBlank CHECK (Stage <> '')
);
-- An applicant always has a stage, so a fresh company has one to start in.
INSERT INTO ApplicantStage (Stage, `Order`) SELECT 'Applied', 1 FROM DUAL WHERE NOT EXISTS (SELECT * FROM ApplicantStage);

CREATE TABLE IF NOT EXISTS Recruiter (
  RecruiterID INT NOT NULL PRIMARY KEY,
  Company VARCHAR(50) NOT NULL DEFAULT '',
  Active BOOL NOT NULL DEFAULT 1,
  CONSTRAINT FK_Recruiter_Person FOREIGN KEY (RecruiterID) REFERENCES Person (PersonID) ON DELETE CASCADE
);

SET foreign_key_checks = 0;
CREATE TABLE IF NOT EXISTS Requisition (
  RequisitionID INT AUTO_INCREMENT PRIMARY KEY,
  Number VARCHAR(50) NOT NULL,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PositionID INT NOT NULL,
  LocationID INT NOT NULL,
  DivisionID INT NOT NULL,
  DepartmentID INT NOT NULL,
  ManagerEmployeeID INT NULL,
  ShiftID INT NOT NULL,
  RecruiterID INT NOT NULL,
  FilledEmployeeID INT NULL,
  `Need by` DATETIME NOT NULL,
  Filled DATETIME NULL,
  Territory VARCHAR(50) NOT NULL DEFAULT '',
  `Why Open` VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_Requisition_Position FOREIGN KEY (PositionID) REFERENCES Position (PositionID),
  CONSTRAINT FK_Requisition_Location FOREIGN KEY (LocationID) REFERENCES Location (LocationID),
  CONSTRAINT FK_Requisition_Division FOREIGN KEY (DivisionID) REFERENCES Division (DivisionID),
  CONSTRAINT FK_Requisition_Department FOREIGN KEY (DepartmentID) REFERENCES Department (DepartmentID),
  CONSTRAINT FK_Requisition_Shift FOREIGN KEY (ShiftID) REFERENCES Shift (ShiftID),
  CONSTRAINT FK_Requisition_Recruiter FOREIGN KEY (RecruiterID) REFERENCES Recruiter (RecruiterID),
  CONSTRAINT FK_Requisition_Manager FOREIGN KEY (ManagerEmployeeID) REFERENCES Employee (EmployeeID) ON DELETE SET NULL,
  CONSTRAINT FK_Requisition_Employee FOREIGN KEY (FilledEmployeeID) REFERENCES Employee (EmployeeID) ON DELETE SET NULL,
  CONSTRAINT CK_Requisition_NumberEmpty CHECK (Number <> '')
);
SET foreign_key_checks = 1;

-- Dates kept as day numbers since 1900, as the applicant screen reads them.
CREATE TABLE IF NOT EXISTS Applicant (
  ApplicantID INT NOT NULL PRIMARY KEY,
  RequisitionID INT NULL,
  Applied INT NOT NULL,
  `Current Employer` VARCHAR(50) NOT NULL DEFAULT '',
  PayRangePeriodID INT NOT NULL DEFAULT 2,
  RecruiterID INT NULL,
  StageID INT NOT NULL,
  `Pay Expectation Min` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Pay Expectation Max` DECIMAL(19,4) NOT NULL DEFAULT 0,
  `Will Relocate` BOOL NOT NULL DEFAULT 0,
  `Current Job Title` VARCHAR(50) NOT NULL DEFAULT '',
  `Active Applicant` BOOL NOT NULL DEFAULT 1,
  `Follow Up` INT NULL,
  `Phone Interview` INT NULL,
  `Next Interview` INT NULL,
  `Offer Letter Sent` INT NULL,
  `Response Due` INT NULL,
  `Accepted Offer` INT NULL,
  `Rejected Offer` INT NULL,
  `Start` INT NULL,
  `Rejected Applicant` INT NULL,
  CONSTRAINT FK_Applicant_Person FOREIGN KEY (ApplicantID) REFERENCES Person (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_Applicant_Requisition FOREIGN KEY (RequisitionID) REFERENCES Requisition (RequisitionID) ON DELETE SET NULL,
  CONSTRAINT FK_Applicant_Recruiter FOREIGN KEY (RecruiterID) REFERENCES Recruiter (RecruiterID) ON DELETE SET NULL,
  CONSTRAINT FK_Applicant_ApplicantStage FOREIGN KEY (StageID) REFERENCES ApplicantStage (StageID),
  CONSTRAINT FK_Applicant_Period FOREIGN KEY (PayRangePeriodID) REFERENCES Period (PeriodID),
  CONSTRAINT CK_Applicant_PayExpectation CHECK (`Pay Expectation Min` <= `Pay Expectation Max` OR `Pay Expectation Max` = 0)
);

DELIMITER $$

-- Applicant stages

CREATE OR REPLACE PROCEDURE spApplicantStageInsert(IN p_order INT, IN p_stage VARCHAR(50), OUT p_stage_id INT)
BEGIN
  INSERT INTO ApplicantStage (`Order`, Stage) VALUES (COALESCE(p_order, 0), TRIM(COALESCE(p_stage, '')));
  SET p_stage_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spApplicantStageUpdate(IN p_stage_id INT, IN p_order INT, IN p_stage VARCHAR(50))
BEGIN
  UPDATE ApplicantStage SET `Order` = COALESCE(p_order, 0), Stage = TRIM(COALESCE(p_stage, '')) WHERE StageID = p_stage_id;
END$$

CREATE OR REPLACE PROCEDURE spApplicantStageDelete(IN p_stage_id INT)
BEGIN
  DELETE FROM ApplicantStage WHERE StageID = p_stage_id;
END$$

CREATE OR REPLACE PROCEDURE spApplicantStageSelect(IN p_stage_id INT)
BEGIN
  SELECT StageID, Stage, `Order` FROM ApplicantStage WHERE StageID = p_stage_id;
END$$

CREATE OR REPLACE PROCEDURE spApplicantStageList()
BEGIN
  SELECT StageID, Stage, `Order` FROM ApplicantStage ORDER BY `Order`, Stage;
END$$

-- Applicants

-- Makes a person an applicant, applying today in the first stage.
CREATE OR REPLACE PROCEDURE spApplicantTurn(IN p_person_id INT)
BEGIN
  INSERT INTO Applicant (ApplicantID, Applied, StageID)
  SELECT p_person_id, fnDateToDay(CURDATE()), (SELECT StageID FROM ApplicantStage ORDER BY `Order`, StageID LIMIT 1)
    FROM DUAL WHERE NOT EXISTS (SELECT * FROM Applicant WHERE ApplicantID = p_person_id);
  UPDATE Person SET `Role Mask` = `Role Mask` | 2 WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spApplicantInsert(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), OUT p_person_id INT)
BEGIN
  CALL spPeopleInsertPerson(p_title, p_first_name, p_middle_name, p_last_name, p_suffix, '', 2, p_person_id);
  CALL spApplicantTurn(p_person_id);
END$$

CREATE OR REPLACE PROCEDURE spApplicantUpdate(IN p_applicant_id INT, IN p_requisition_id INT, IN p_applied INT, IN p_current_employer VARCHAR(50),
  IN p_pay_range_period_id INT, IN p_recruiter_id INT, IN p_stage_id INT, IN p_pay_expectation_min DECIMAL(19,4),
  IN p_pay_expectation_max DECIMAL(19,4), IN p_will_relocate BOOL, IN p_current_job_title VARCHAR(50), IN p_active_applicant BOOL,
  IN p_follow_up INT, IN p_phone_interview INT, IN p_first_interview INT, IN p_offer_letter_sent INT, IN p_response_due INT,
  IN p_accepted_offer INT, IN p_rejected_offer INT, IN p_start_day INT, IN p_rejected_applicant INT)
BEGIN
  UPDATE Applicant SET RequisitionID = p_requisition_id, Applied = p_applied, `Current Employer` = COALESCE(p_current_employer, ''),
         PayRangePeriodID = p_pay_range_period_id, RecruiterID = p_recruiter_id, StageID = p_stage_id,
         `Pay Expectation Min` = COALESCE(p_pay_expectation_min, 0), `Pay Expectation Max` = COALESCE(p_pay_expectation_max, 0),
         `Will Relocate` = COALESCE(p_will_relocate, 0), `Current Job Title` = COALESCE(p_current_job_title, ''),
         `Active Applicant` = COALESCE(p_active_applicant, 1), `Follow Up` = p_follow_up, `Phone Interview` = p_phone_interview,
         `Next Interview` = p_first_interview, `Offer Letter Sent` = p_offer_letter_sent, `Response Due` = p_response_due,
         `Accepted Offer` = p_accepted_offer, `Rejected Offer` = p_rejected_offer, `Start` = p_start_day,
         `Rejected Applicant` = p_rejected_applicant
   WHERE ApplicantID = p_applicant_id;
END$$

-- The person stops being an applicant; one with no other role goes.
CREATE OR REPLACE PROCEDURE spApplicantDelete(IN p_applicant_id INT)
BEGIN
  DELETE FROM Applicant WHERE ApplicantID = p_applicant_id;
  UPDATE Person SET `Role Mask` = `Role Mask` & ~2 WHERE PersonID = p_applicant_id;
  DELETE FROM Person WHERE PersonID = p_applicant_id AND `Role Mask` = 0 AND NOT EXISTS (SELECT * FROM Employee WHERE EmployeeID = p_applicant_id);
END$$

CREATE OR REPLACE PROCEDURE spApplicantSelect(IN p_applicant_id INT)
BEGIN
  SELECT a.ApplicantID AS PersonID, fnPersonListAs(a.ApplicantID) AS `List As`, a.RequisitionID, a.Applied AS `Applied Day past 1900`,
         a.`Current Employer`, a.PayRangePeriodID, a.RecruiterID, a.StageID, a.`Pay Expectation Min`, a.`Pay Expectation Max`,
         a.`Will Relocate`, a.`Current Job Title`, a.`Active Applicant`, a.`Follow Up` AS `Follow Up Day past 1900`,
         a.`Phone Interview` AS `Phone Interview Day past 1900`, a.`Next Interview` AS `Next Interview Day past 1900`,
         a.`Offer Letter Sent` AS `Offer Letter Sent Day past 1900`, a.`Response Due` AS `Response Due Day past 1900`,
         a.`Accepted Offer` AS `Accepted Offer Day past 1900`, a.`Rejected Offer` AS `Rejected Offer Day past 1900`,
         a.`Start` AS `Start Day past 1900`, a.`Rejected Applicant` AS `Rejected Applicant Day past 1900`,
         pr.Period AS `Pay Range Period`, s.Stage, fnPersonListAs(a.RecruiterID) AS Recruiter, COALESCE(r.Number, '') AS Requisition
    FROM Applicant a JOIN ApplicantStage s ON s.StageID = a.StageID JOIN Period pr ON pr.PeriodID = a.PayRangePeriodID
    LEFT JOIN Requisition r ON r.RequisitionID = a.RequisitionID
   WHERE a.ApplicantID = p_applicant_id;
END$$

-- Applicants, active ones (1), inactive ones (0) or all (NULL); @applicant_id is listed anyway.
CREATE OR REPLACE PROCEDURE spApplicantList(IN p_applicant_id INT, IN p_active BOOL)
BEGIN
  SELECT p.`List As`, p.PersonID FROM Applicant a JOIN Person p ON p.PersonID = a.ApplicantID
   WHERE p_active IS NULL OR a.`Active Applicant` = p_active OR a.ApplicantID = p_applicant_id
   ORDER BY p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spApplicantListInRequisition(IN p_requisition_id INT, IN p_applicant_id INT, IN p_active BOOL)
BEGIN
  SELECT p.`List As`, p.PersonID FROM Applicant a JOIN Person p ON p.PersonID = a.ApplicantID
   WHERE (a.RequisitionID = p_requisition_id AND (p_active IS NULL OR a.`Active Applicant` = p_active)) OR a.ApplicantID = p_applicant_id
   ORDER BY p.`List As`;
END$$

-- Recruiters

CREATE OR REPLACE PROCEDURE spRecruiterTurn(IN p_person_id INT)
BEGIN
  INSERT IGNORE INTO Recruiter (RecruiterID) VALUES (p_person_id);
  UPDATE Person SET `Role Mask` = `Role Mask` | 4 WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spRecruiterInsert(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), OUT p_person_id INT)
BEGIN
  CALL spPeopleInsertPerson(p_title, p_first_name, p_middle_name, p_last_name, p_suffix, '', 4, p_person_id);
  CALL spRecruiterTurn(p_person_id);
END$$

CREATE OR REPLACE PROCEDURE spRecruiterUpdate(IN p_company VARCHAR(50), IN p_active BOOL, IN p_recruiter_id INT)
BEGIN
  UPDATE Recruiter SET Company = COALESCE(p_company, ''), Active = COALESCE(p_active, 1) WHERE RecruiterID = p_recruiter_id;
END$$

CREATE OR REPLACE PROCEDURE spRecruiterUpdateActive(IN p_recruiter_id INT, IN p_active BOOL)
BEGIN
  UPDATE Recruiter SET Active = COALESCE(p_active, 1) WHERE RecruiterID = p_recruiter_id;
END$$

-- The person stops being a recruiter; one with no other role goes.
CREATE OR REPLACE PROCEDURE spRecruiterDelete(IN p_recruiter_id INT)
BEGIN
  DELETE FROM Recruiter WHERE RecruiterID = p_recruiter_id;
  UPDATE Person SET `Role Mask` = `Role Mask` & ~4 WHERE PersonID = p_recruiter_id;
  DELETE FROM Person WHERE PersonID = p_recruiter_id AND `Role Mask` = 0 AND NOT EXISTS (SELECT * FROM Employee WHERE EmployeeID = p_recruiter_id);
END$$

CREATE OR REPLACE PROCEDURE spRecruiterSelect(IN p_recruiter_id INT)
BEGIN
  SELECT p.`List As`, p.PersonID, r.Company, r.Active FROM Recruiter r JOIN Person p ON p.PersonID = r.RecruiterID
   WHERE r.RecruiterID = p_recruiter_id;
END$$

-- Recruiters, active ones (1), inactive ones (0) or all (NULL); @recruiter_id is listed anyway.
CREATE OR REPLACE PROCEDURE spRecruiterList(IN p_active BOOL, IN p_recruiter_id INT)
BEGIN
  SELECT p.`List As`, p.PersonID, r.Company, r.Active FROM Recruiter r JOIN Person p ON p.PersonID = r.RecruiterID
   WHERE p_active IS NULL OR r.Active = p_active OR r.RecruiterID = p_recruiter_id
   ORDER BY p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spRecruitersListCompanies()
BEGIN
  SELECT DISTINCT Company FROM Recruiter WHERE Company <> '' ORDER BY Company;
END$$

-- Requisitions, open ones (1: not filled), filled ones (0) or all (NULL); @requisition_id is listed anyway.
CREATE OR REPLACE PROCEDURE spRequisitionList(IN p_open BOOL, IN p_requisition_id INT)
BEGIN
  SELECT r.RequisitionID, r.Number, r.Created AS `Created Day past 1900`, r.PositionID, r.LocationID, r.DivisionID, r.DepartmentID,
         r.ManagerEmployeeID, r.ShiftID, r.RecruiterID, r.FilledEmployeeID, r.`Need by` AS `Need by Day past 1900`,
         r.Filled AS `Filled Day past 1900`, r.Territory, r.`Why Open`, po.`Job Title` AS Position, l.`List As` AS Location,
         fnPersonListAs(r.ManagerEmployeeID) AS Manager, sh.Shift, fnPersonListAs(r.RecruiterID) AS Recruiter,
         fnPersonListAs(r.FilledEmployeeID) AS Employee, dv.Division, dp.Department,
         CONCAT(r.Number, ' ', po.`Job Title`) AS `List As`
    FROM Requisition r JOIN Position po ON po.PositionID = r.PositionID JOIN Location l ON l.LocationID = r.LocationID
    JOIN Shift sh ON sh.ShiftID = r.ShiftID JOIN Division dv ON dv.DivisionID = r.DivisionID JOIN Department dp ON dp.DepartmentID = r.DepartmentID
   WHERE p_open IS NULL OR (r.Filled IS NULL) = p_open OR r.RequisitionID = p_requisition_id
   ORDER BY r.Number;
END$$

CREATE OR REPLACE PROCEDURE spRequisitionListAsRequisitionListItems(IN p_open BOOL, IN p_requisition_id INT)
BEGIN
  CALL spRequisitionList(p_open, p_requisition_id);
END$$

DELIMITER ;
