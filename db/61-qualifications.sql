-- Qualifications on the person window: certifications, licences held, trainings, tests, education
-- and continuing education, with their lookups (MariaDB dialect, database IHR). A person's records
-- go with the person (PersonX, db/20); a lookup in use can't be deleted. Day numbers since 1900 go
-- through fnPeopleDay (db/20). Reports over them: db/63.

CREATE TABLE IF NOT EXISTS Certification (
  CertificationID INT AUTO_INCREMENT PRIMARY KEY,
  Certification VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_Certification_Certification (Certification),
  CONSTRAINT CK_Certification_CertificationNotBlank CHECK (Certification <> '')
);

CREATE TABLE IF NOT EXISTS PersonXCertification (
  PersonCertificationID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  CertificationID INT NOT NULL,
  Completed DATETIME NOT NULL,
  Verified BOOL NOT NULL DEFAULT 0,
  Comments VARCHAR(50) NOT NULL DEFAULT '',
  Renewed DATETIME NULL,
  Expires DATETIME NULL,
  CONSTRAINT FK_PersonXCertification_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonXCertification_Certification FOREIGN KEY (CertificationID) REFERENCES Certification (CertificationID)
);

CREATE TABLE IF NOT EXISTS License (
  LicenseID INT AUTO_INCREMENT PRIMARY KEY,
  License VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_License_License (License),
  CONSTRAINT CK_License_LicenseNotBlank CHECK (License <> '')
);

CREATE TABLE IF NOT EXISTS PersonXLicense (
  PersonLicenseID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  LicenseID INT NOT NULL,
  Completed DATETIME NOT NULL,
  Verified BOOL NOT NULL DEFAULT 0,
  Comments VARCHAR(50) NOT NULL DEFAULT '',
  Jurisdiction VARCHAR(50) NOT NULL DEFAULT '',
  Renewed DATETIME NULL,
  Expires DATETIME NULL,
  CONSTRAINT FK_PersonXLicense_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonXLicense_License FOREIGN KEY (LicenseID) REFERENCES License (LicenseID)
);

CREATE TABLE IF NOT EXISTS Training (
  TrainingID INT AUTO_INCREMENT PRIMARY KEY,
  Training VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_Training_Training (Training),
  CONSTRAINT CK_Training_TrainingNotBlank CHECK (Training <> '')
);

CREATE TABLE IF NOT EXISTS PersonXTraining (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  TrainingID INT NOT NULL,
  Began DATETIME NOT NULL,
  Completed DATETIME NULL,
  Expires DATETIME NULL,
  Hours DECIMAL(9,2) NOT NULL DEFAULT 0,
  Comments VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_PersonXTraining_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonXTraining_Training FOREIGN KEY (TrainingID) REFERENCES Training (TrainingID)
);

CREATE TABLE IF NOT EXISTS Test (
  TestID INT AUTO_INCREMENT PRIMARY KEY,
  Test VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_Test_Test (Test),
  CONSTRAINT CK_Test_TestNotBlank CHECK (Test <> '')
);

CREATE TABLE IF NOT EXISTS PersonXTest (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  TestID INT NOT NULL,
  Taken DATETIME NOT NULL,
  Score VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_PersonXTest_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonXTest_Test FOREIGN KEY (TestID) REFERENCES Test (TestID)
);

CREATE TABLE IF NOT EXISTS PersonXEducation (
  EducationID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  Years INT NOT NULL DEFAULT 0,
  Completed DATETIME NULL,
  Location VARCHAR(50) NOT NULL DEFAULT '',
  Degree VARCHAR(50) NOT NULL DEFAULT '',
  University VARCHAR(50) NOT NULL DEFAULT '',
  `Major GPA` DECIMAL(9,4) NULL,
  GPA DECIMAL(9,4) NULL,
  Scale DECIMAL(9,4) NOT NULL DEFAULT 4,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  Verified BOOL NOT NULL DEFAULT 0,
  CONSTRAINT FK_PersonXEducation_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS PersonXEducationContinuing (
  ContinuingID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  Credits DECIMAL(9,4) NOT NULL DEFAULT 0,
  Completed DATETIME NOT NULL,
  Location VARCHAR(50) NOT NULL DEFAULT '',
  Course VARCHAR(50) NOT NULL,
  Grade VARCHAR(50) NOT NULL DEFAULT '',
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  Verified BOOL NOT NULL DEFAULT 0,
  CONSTRAINT FK_PersonXEducationContinuing_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT CK_PersonXEducationContinuing_Blank CHECK (Course <> '')
);

DELIMITER $$

-- Whether a person list parameter lists everyone: the program sends NULL or 0 for "all".
CREATE OR REPLACE FUNCTION fnQualAll(p_id INT) RETURNS BOOL DETERMINISTIC
BEGIN
  RETURN p_id IS NULL OR p_id = 0;
END$$

-- A date between two day numbers (NULL or the MinValue/MaxValue days: open).
CREATE OR REPLACE FUNCTION fnQualInDays(p_date DATETIME, p_min INT, p_max INT) RETURNS BOOL DETERMINISTIC
BEGIN
  RETURN p_date BETWEEN COALESCE(fnDayToDate(p_min), '1753-01-01') AND COALESCE(fnDayToDate(p_max), '9999-12-31');
END$$

-- A person's records hang on its personal record (PersonX), which a person added by another way
-- may still lack.
CREATE OR REPLACE PROCEDURE spQualEnsurePersonX(IN p_person_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person WHERE PersonID = p_person_id;
END$$

-- Lookups: certifications, licences, trainings and tests

CREATE OR REPLACE PROCEDURE spCertificationInsert(IN p_certification VARCHAR(50), OUT p_certification_id INT)
BEGIN
  INSERT INTO Certification (Certification) VALUES (TRIM(COALESCE(p_certification, '')));
  SET p_certification_id = LAST_INSERT_ID();
  CALL spAuditWrite(4, 4, 'Certification added', NULL, p_certification);
END$$

CREATE OR REPLACE PROCEDURE spCertificationUpdate(IN p_certification_id INT, IN p_certification VARCHAR(50))
BEGIN
  UPDATE Certification SET Certification = TRIM(COALESCE(p_certification, '')) WHERE CertificationID = p_certification_id;
  CALL spAuditWrite(4, 2, 'Certification changed', NULL, p_certification);
END$$

CREATE OR REPLACE PROCEDURE spCertificationDelete(IN p_certification_id INT)
BEGIN
  SET @audit_text = (SELECT `Certification` FROM `Certification` WHERE `CertificationID` = p_certification_id);
  DELETE FROM Certification WHERE CertificationID = p_certification_id;
  CALL spAuditWrite(4, 8, 'Certification deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spCertificationSelect(IN p_certification_id INT, OUT p_certification VARCHAR(50))
BEGIN
  SET p_certification = (SELECT Certification FROM Certification WHERE CertificationID = p_certification_id);
END$$

CREATE OR REPLACE PROCEDURE spCertificationList()
BEGIN
  SELECT Certification, CertificationID FROM Certification ORDER BY Certification;
END$$

CREATE OR REPLACE PROCEDURE spLicenseInsert(IN p_license VARCHAR(50), OUT p_license_id INT)
BEGIN
  INSERT INTO License (License) VALUES (TRIM(COALESCE(p_license, '')));
  SET p_license_id = LAST_INSERT_ID();
  CALL spAuditWrite(32, 4, 'License added', NULL, p_license);
END$$

CREATE OR REPLACE PROCEDURE spLicenseUpdate(IN p_license_id INT, IN p_license VARCHAR(50))
BEGIN
  UPDATE License SET License = TRIM(COALESCE(p_license, '')) WHERE LicenseID = p_license_id;
  CALL spAuditWrite(32, 2, 'License changed', NULL, p_license);
END$$

CREATE OR REPLACE PROCEDURE spLicenseDelete(IN p_license_id INT)
BEGIN
  SET @audit_text = (SELECT `License` FROM `License` WHERE `LicenseID` = p_license_id);
  DELETE FROM License WHERE LicenseID = p_license_id;
  CALL spAuditWrite(32, 8, 'License deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spLicenseSelect(IN p_license_id INT, OUT p_license VARCHAR(50))
BEGIN
  SET p_license = (SELECT License FROM License WHERE LicenseID = p_license_id);
END$$

CREATE OR REPLACE PROCEDURE spLicenseList()
BEGIN
  SELECT License, LicenseID FROM License ORDER BY License;
END$$

CREATE OR REPLACE PROCEDURE spTrainingInsert(IN p_training VARCHAR(50), OUT p_training_id INT)
BEGIN
  INSERT INTO Training (Training) VALUES (TRIM(COALESCE(p_training, '')));
  SET p_training_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTrainingUpdate(IN p_training_id INT, IN p_training VARCHAR(50))
BEGIN
  UPDATE Training SET Training = TRIM(COALESCE(p_training, '')) WHERE TrainingID = p_training_id;
END$$

CREATE OR REPLACE PROCEDURE spTrainingDelete(IN p_training_id INT)
BEGIN
  DELETE FROM Training WHERE TrainingID = p_training_id;
END$$

CREATE OR REPLACE PROCEDURE spTrainingSelect(IN p_training_id INT, OUT p_training VARCHAR(50))
BEGIN
  SET p_training = (SELECT Training FROM Training WHERE TrainingID = p_training_id);
END$$

CREATE OR REPLACE PROCEDURE spTrainingGetTrainingFromTrainingID(IN p_training_id INT, OUT p_training VARCHAR(50))
BEGIN
  SET p_training = (SELECT Training FROM Training WHERE TrainingID = p_training_id);
END$$

CREATE OR REPLACE PROCEDURE spTrainingList()
BEGIN
  SELECT Training, TrainingID FROM Training ORDER BY Training;
END$$

CREATE OR REPLACE PROCEDURE spTestInsert(IN p_test VARCHAR(50), OUT p_test_id INT)
BEGIN
  INSERT INTO Test (Test) VALUES (TRIM(COALESCE(p_test, '')));
  SET p_test_id = LAST_INSERT_ID();
  CALL spAuditWrite(10, 4, 'Test added', NULL, p_test);
END$$

CREATE OR REPLACE PROCEDURE spTestUpdate(IN p_test_id INT, IN p_test VARCHAR(50))
BEGIN
  UPDATE Test SET Test = TRIM(COALESCE(p_test, '')) WHERE TestID = p_test_id;
  CALL spAuditWrite(10, 2, 'Test changed', NULL, p_test);
END$$

CREATE OR REPLACE PROCEDURE spTestDelete(IN p_test_id INT)
BEGIN
  SET @audit_text = (SELECT `Test` FROM `Test` WHERE `TestID` = p_test_id);
  DELETE FROM Test WHERE TestID = p_test_id;
  CALL spAuditWrite(10, 8, 'Test deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spTestSelect(IN p_test_id INT, OUT p_test VARCHAR(50))
BEGIN
  SET p_test = (SELECT Test FROM Test WHERE TestID = p_test_id);
END$$

CREATE OR REPLACE PROCEDURE spTestList()
BEGIN
  SELECT Test, TestID FROM Test ORDER BY Test;
END$$

-- A person's certifications

CREATE OR REPLACE PROCEDURE spPersonXCertificationInsert(IN p_person_id INT, IN p_certification_id INT, IN p_completed_day_past_1900 INT,
  IN p_verified BOOL, IN p_comments VARCHAR(50), IN p_renewed_day_past_1900 INT, IN p_expires_day_past_1900 INT, OUT p_person_certification_id INT)
BEGIN
  CALL spQualEnsurePersonX(p_person_id);
  INSERT INTO PersonXCertification (PersonID, CertificationID, Completed, Verified, Comments, Renewed, Expires)
  VALUES (p_person_id, p_certification_id, fnPeopleDay(p_completed_day_past_1900), COALESCE(p_verified, 0), COALESCE(p_comments, ''),
          fnPeopleDay(p_renewed_day_past_1900), fnPeopleDay(p_expires_day_past_1900));
  SET p_person_certification_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXCertificationUpdate(IN p_person_certification_id INT, IN p_certification_id INT,
  IN p_completed_day_past_1900 INT, IN p_verified BOOL, IN p_comments VARCHAR(50), IN p_renewed_day_past_1900 INT, IN p_expires_day_past_1900 INT)
BEGIN
  UPDATE PersonXCertification SET CertificationID = p_certification_id, Completed = fnPeopleDay(p_completed_day_past_1900),
         Verified = COALESCE(p_verified, 0), Comments = COALESCE(p_comments, ''), Renewed = fnPeopleDay(p_renewed_day_past_1900),
         Expires = fnPeopleDay(p_expires_day_past_1900)
   WHERE PersonCertificationID = p_person_certification_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXCertificationDelete(IN p_person_certification_id INT)
BEGIN
  DELETE FROM PersonXCertification WHERE PersonCertificationID = p_person_certification_id;
END$$

CREATE OR REPLACE VIEW vwPersonXCertification AS
SELECT x.PersonID, fnPersonListAs(x.PersonID) AS `Person Name`, c.Certification, x.PersonCertificationID, x.CertificationID,
       x.Completed, x.Verified, x.Comments, x.Renewed, x.Expires
  FROM PersonXCertification x JOIN Certification c ON c.CertificationID = x.CertificationID$$

CREATE OR REPLACE PROCEDURE spPersonXCertificationSelect(IN p_person_certification_id INT)
BEGIN
  SELECT * FROM vwPersonXCertification WHERE PersonCertificationID = p_person_certification_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXCertificationList(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonXCertification WHERE fnQualAll(p_person_id) OR PersonID = p_person_id
   ORDER BY `Person Name`, Certification, Completed DESC;
END$$

-- The certification search (CertificationFilter): people and certifications by id or batch,
-- expiry and renewal present (@exires/@renewed 1), absent (0) or either (NULL), and their ranges, and the range of completion.
CREATE OR REPLACE PROCEDURE spPersonXCertificationList5(IN p_person_batch_id INT, IN p_person_id INT, IN p_certification_batch_id INT,
  IN p_certification_id INT, IN p_exires TINYINT, IN p_expires_min INT, IN p_expires_max INT, IN p_renewed TINYINT, IN p_renewed_min INT,
  IN p_renewed_max INT, IN p_completed_min INT, IN p_completed_max INT)
BEGIN
  SELECT * FROM vwPersonXCertification x
   WHERE (p_person_batch_id IS NULL OR x.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_person_batch_id))
     AND (p_person_id IS NULL OR x.PersonID = p_person_id)
     AND (p_certification_batch_id IS NULL OR x.CertificationID IN (SELECT X FROM TempX WHERE BatchID = p_certification_batch_id))
     AND (p_certification_id IS NULL OR x.CertificationID = p_certification_id)
     AND (p_exires IS NULL OR (p_exires = 0 AND x.Expires IS NULL) OR (p_exires <> 0 AND fnQualInDays(x.Expires, p_expires_min, p_expires_max)))
     AND (p_renewed IS NULL OR (p_renewed = 0 AND x.Renewed IS NULL) OR (p_renewed <> 0 AND fnQualInDays(x.Renewed, p_renewed_min, p_renewed_max)))
     AND fnQualInDays(x.Completed, p_completed_min, p_completed_max)
   ORDER BY x.`Person Name`, x.Certification, x.Completed DESC;
END$$

-- A person's licences

CREATE OR REPLACE PROCEDURE spPersonXLicenseInsert(IN p_person_id INT, IN p_license_id INT, IN p_completed_day_past_1900 INT, IN p_verified BOOL,
  IN p_comments VARCHAR(50), IN p_jurisdiction VARCHAR(50), IN p_renewed_day_past_1900 INT, IN p_expires_day_past_1900 INT,
  OUT p_person_license_id INT)
BEGIN
  CALL spQualEnsurePersonX(p_person_id);
  INSERT INTO PersonXLicense (PersonID, LicenseID, Completed, Verified, Comments, Jurisdiction, Renewed, Expires)
  VALUES (p_person_id, p_license_id, fnPeopleDay(p_completed_day_past_1900), COALESCE(p_verified, 0), COALESCE(p_comments, ''),
          COALESCE(p_jurisdiction, ''), fnPeopleDay(p_renewed_day_past_1900), fnPeopleDay(p_expires_day_past_1900));
  SET p_person_license_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseUpdate(IN p_person_license_id INT, IN p_license_id INT, IN p_completed_day_past_1900 INT,
  IN p_verified BOOL, IN p_comments VARCHAR(50), IN p_jurisdiction VARCHAR(50), IN p_renewed_day_past_1900 INT, IN p_expires_day_past_1900 INT)
BEGIN
  UPDATE PersonXLicense SET LicenseID = p_license_id, Completed = fnPeopleDay(p_completed_day_past_1900), Verified = COALESCE(p_verified, 0),
         Comments = COALESCE(p_comments, ''), Jurisdiction = COALESCE(p_jurisdiction, ''), Renewed = fnPeopleDay(p_renewed_day_past_1900),
         Expires = fnPeopleDay(p_expires_day_past_1900)
   WHERE PersonLicenseID = p_person_license_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseDelete(IN p_person_license_id INT)
BEGIN
  DELETE FROM PersonXLicense WHERE PersonLicenseID = p_person_license_id;
END$$

CREATE OR REPLACE VIEW vwPersonXLicense AS
SELECT x.PersonID, fnPersonListAs(x.PersonID) AS `Person Name`, l.License, x.PersonLicenseID, x.LicenseID, x.Completed, x.Verified,
       x.Comments, x.Jurisdiction, x.Renewed, x.Expires
  FROM PersonXLicense x JOIN License l ON l.LicenseID = x.LicenseID$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseSelect(IN p_person_license_id INT)
BEGIN
  SELECT * FROM vwPersonXLicense WHERE PersonLicenseID = p_person_license_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLicenseList(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonXLicense WHERE fnQualAll(p_person_id) OR PersonID = p_person_id
   ORDER BY `Person Name`, License, Completed DESC;
END$$

-- A person's trainings

CREATE OR REPLACE PROCEDURE spPersonXTrainingInsert(IN p_person_id INT, IN p_training_id INT, IN p_began_day_past_1900 INT,
  IN p_completed_day_past_1900 INT, IN p_expires_day_past_1900 INT, IN p_hours DECIMAL(9,2), IN p_comments VARCHAR(50), OUT p_item_id INT)
BEGIN
  CALL spQualEnsurePersonX(p_person_id);
  INSERT INTO PersonXTraining (PersonID, TrainingID, Began, Completed, Expires, Hours, Comments)
  VALUES (p_person_id, p_training_id, fnPeopleDay(p_began_day_past_1900), fnPeopleDay(p_completed_day_past_1900),
          fnPeopleDay(p_expires_day_past_1900), COALESCE(p_hours, 0), COALESCE(p_comments, ''));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXTrainingUpdate(IN p_item_id INT, IN p_training_id INT, IN p_began_day_past_1900 INT,
  IN p_completed_day_past_1900 INT, IN p_expires_day_past_1900 INT, IN p_hours DECIMAL(9,2), IN p_comments VARCHAR(50))
BEGIN
  UPDATE PersonXTraining SET TrainingID = p_training_id, Began = fnPeopleDay(p_began_day_past_1900),
         Completed = fnPeopleDay(p_completed_day_past_1900), Expires = fnPeopleDay(p_expires_day_past_1900), Hours = COALESCE(p_hours, 0),
         Comments = COALESCE(p_comments, '')
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXTrainingDelete(IN p_item_id INT)
BEGIN
  DELETE FROM PersonXTraining WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE VIEW vwPersonXTraining AS
SELECT x.ItemID, x.PersonID, fnPersonListAs(x.PersonID) AS Person, x.TrainingID, t.Training, x.Began, x.Completed, x.Expires, x.Hours,
       x.Comments
  FROM PersonXTraining x JOIN Training t ON t.TrainingID = x.TrainingID$$

CREATE OR REPLACE PROCEDURE spPersonXTrainingSelect(IN p_item_id INT)
BEGIN
  SELECT * FROM vwPersonXTraining WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXTrainingList(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonXTraining WHERE fnQualAll(p_person_id) OR PersonID = p_person_id ORDER BY Person, Began DESC, Training;
END$$

-- A person's tests

CREATE OR REPLACE PROCEDURE spPersonXTestInsert(IN p_person_id INT, IN p_test_id INT, IN p_taken INT, IN p_score VARCHAR(50), OUT p_item_id INT)
BEGIN
  CALL spQualEnsurePersonX(p_person_id);
  INSERT INTO PersonXTest (PersonID, TestID, Taken, Score) VALUES (p_person_id, p_test_id, fnPeopleDay(p_taken), COALESCE(p_score, ''));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXTestUpdate(IN p_item_id INT, IN p_test_id INT, IN p_taken INT, IN p_score VARCHAR(50))
BEGIN
  UPDATE PersonXTest SET TestID = p_test_id, Taken = fnPeopleDay(p_taken), Score = COALESCE(p_score, '') WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXTestDelete(IN p_item_id INT)
BEGIN
  DELETE FROM PersonXTest WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE VIEW vwPersonXTest AS
SELECT x.ItemID, x.PersonID, fnPersonListAs(x.PersonID) AS Person, x.TestID, t.Test, x.Taken, x.Score
  FROM PersonXTest x JOIN Test t ON t.TestID = x.TestID$$

CREATE OR REPLACE PROCEDURE spPersonXTestSelect(IN p_item_id INT)
BEGIN
  SELECT * FROM vwPersonXTest WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXTestList(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonXTest WHERE fnQualAll(p_person_id) OR PersonID = p_person_id ORDER BY Person, Taken DESC, Test;
END$$

-- A person's education

CREATE OR REPLACE PROCEDURE spPersonXEducationInsert(IN p_person_id INT, IN p_years INT, IN p_completed_day_past_1900 INT, IN p_completed INT,
  IN p_location VARCHAR(50), IN p_degree VARCHAR(50), IN p_university VARCHAR(50), IN p_major_gpa DECIMAL(9,4), IN p_gpa DECIMAL(9,4),
  IN p_scale DECIMAL(9,4), IN p_comment VARCHAR(50), IN p_verified BOOL, OUT p_education_id INT)
BEGIN
  CALL spQualEnsurePersonX(p_person_id);
  INSERT INTO PersonXEducation (PersonID, Years, Completed, Location, Degree, University, `Major GPA`, GPA, Scale, Comment, Verified)
  VALUES (p_person_id, COALESCE(p_years, 0), fnPeopleDay(COALESCE(p_completed_day_past_1900, p_completed)), COALESCE(p_location, ''),
          COALESCE(p_degree, ''), COALESCE(p_university, ''), p_major_gpa, p_gpa, COALESCE(p_scale, 0), COALESCE(p_comment, ''),
          COALESCE(p_verified, 0));
  SET p_education_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationUpdate(IN p_education_id INT, IN p_years INT, IN p_completed_day_past_1900 INT, IN p_completed INT,
  IN p_location VARCHAR(50), IN p_degree VARCHAR(50), IN p_university VARCHAR(50), IN p_major_gpa DECIMAL(9,4), IN p_gpa DECIMAL(9,4),
  IN p_scale DECIMAL(9,4), IN p_comment VARCHAR(50), IN p_verified BOOL)
BEGIN
  UPDATE PersonXEducation SET Years = COALESCE(p_years, 0), Completed = fnPeopleDay(COALESCE(p_completed_day_past_1900, p_completed)),
         Location = COALESCE(p_location, ''), Degree = COALESCE(p_degree, ''), University = COALESCE(p_university, ''),
         `Major GPA` = p_major_gpa, GPA = p_gpa, Scale = COALESCE(p_scale, 0), Comment = COALESCE(p_comment, ''), Verified = COALESCE(p_verified, 0)
   WHERE EducationID = p_education_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationDelete(IN p_education_id INT)
BEGIN
  DELETE FROM PersonXEducation WHERE EducationID = p_education_id;
END$$

CREATE OR REPLACE VIEW vwPersonXEducation AS
SELECT x.EducationID, x.PersonID, fnPersonListAs(x.PersonID) AS Person, x.Years, x.Completed, x.Location, x.Degree, x.University,
       x.`Major GPA`, x.GPA, x.Scale, x.Comment, x.Verified
  FROM PersonXEducation x$$

CREATE OR REPLACE PROCEDURE spPersonXEducationSelect(IN p_education_id INT)
BEGIN
  SELECT * FROM vwPersonXEducation WHERE EducationID = p_education_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationList(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonXEducation WHERE fnQualAll(p_person_id) OR PersonID = p_person_id ORDER BY Person, Completed DESC, University;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationListDistinctUniversities()
BEGIN
  SELECT DISTINCT University FROM PersonXEducation WHERE University <> '' ORDER BY University;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationListDistinctLocations()
BEGIN
  SELECT DISTINCT Location FROM PersonXEducation WHERE Location <> '' ORDER BY Location;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationListDistinctDegrees()
BEGIN
  SELECT DISTINCT Degree FROM PersonXEducation WHERE Degree <> '' ORDER BY Degree;
END$$

-- A person's continuing education

CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingInsert(IN p_person_id INT, IN p_credits DECIMAL(9,4), IN p_completed INT,
  IN p_location VARCHAR(50), IN p_course VARCHAR(50), IN p_grade VARCHAR(50), IN p_comment VARCHAR(50), IN p_verified BOOL, OUT p_continuing_id INT)
BEGIN
  CALL spQualEnsurePersonX(p_person_id);
  INSERT INTO PersonXEducationContinuing (PersonID, Credits, Completed, Location, Course, Grade, Comment, Verified)
  VALUES (p_person_id, COALESCE(p_credits, 0), fnPeopleDay(p_completed), COALESCE(p_location, ''), TRIM(COALESCE(p_course, '')),
          COALESCE(p_grade, ''), COALESCE(p_comment, ''), COALESCE(p_verified, 0));
  SET p_continuing_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingUpdate(IN p_continuing_id INT, IN p_credits DECIMAL(9,4), IN p_completed INT,
  IN p_location VARCHAR(50), IN p_course VARCHAR(50), IN p_grade VARCHAR(50), IN p_comment VARCHAR(50), IN p_verified BOOL)
BEGIN
  UPDATE PersonXEducationContinuing SET Credits = COALESCE(p_credits, 0), Completed = fnPeopleDay(p_completed), Location = COALESCE(p_location, ''),
         Course = TRIM(COALESCE(p_course, '')), Grade = COALESCE(p_grade, ''), Comment = COALESCE(p_comment, ''), Verified = COALESCE(p_verified, 0)
   WHERE ContinuingID = p_continuing_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingDelete(IN p_continuing_id INT)
BEGIN
  DELETE FROM PersonXEducationContinuing WHERE ContinuingID = p_continuing_id;
END$$

CREATE OR REPLACE VIEW vwPersonXEducationContinuing AS
SELECT x.ContinuingID, x.PersonID, fnPersonListAs(x.PersonID) AS `List As`, x.Credits, x.Completed, x.Location, x.Course, x.Grade, x.Comment,
       x.Verified
  FROM PersonXEducationContinuing x$$

CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingSelect(IN p_continuing_id INT)
BEGIN
  SELECT * FROM vwPersonXEducationContinuing WHERE ContinuingID = p_continuing_id;
END$$

-- A person's (or a batch's) continuing education completed in the period, with the person columns
-- the reports show (@extend asks for them). @authorized: whether the user may read all of them
-- (attribute 10000).
CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingList(IN p_person_id INT, IN p_extend BOOL, IN p_start INT, IN p_stop INT,
  IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX t WHERE p_batch_id IS NOT NULL AND t.BatchID = p_batch_id AND NOT fnPeopleCanRead(t.X, 10000))
                     AND (p_person_id IS NULL OR fnPeopleCanRead(p_person_id, 10000));
  SELECT x.*, x.`List As` AS Person, p.`Full Name`, p.`First Name`, p.`Last Name`, p.`Employee Number`, p.`Job Title`, p.Department,
         p.Division, p.Location AS `Work Location`
    FROM vwPersonXEducationContinuing x JOIN vwPersonAll p ON p.PersonID = x.PersonID
   WHERE (p_person_id IS NULL OR x.PersonID = p_person_id)
     AND (p_batch_id IS NULL OR x.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND fnQualInDays(x.Completed, p_start, p_stop)
     AND fnPeopleCanRead(x.PersonID, 10000)
   ORDER BY x.`List As`, x.Completed DESC;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingListDistinctLocations()
BEGIN
  SELECT DISTINCT Location FROM PersonXEducationContinuing WHERE Location <> '' ORDER BY Location;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingListDistinctCourses()
BEGIN
  SELECT DISTINCT Course FROM PersonXEducationContinuing WHERE Course <> '' ORDER BY Course;
END$$

DELIMITER ;
