-- People: the lookups (races, I-9 and visa statuses, marital statuses, military branches,
-- languages, skills, unions, termination reasons, user field items), what a person's tabs list
-- (languages, skills, unions, former employers, activities), emergency contacts, dependents and
-- custom fields (MariaDB dialect, database IHR; tables in db/20-people.sql).

DELIMITER $$

-- Races

CREATE OR REPLACE PROCEDURE spRaceInsert(IN p_race VARCHAR(50), IN p_report_column INT, OUT p_race_id INT)
BEGIN
  INSERT INTO Race (Race, `Report Column`) VALUES (TRIM(COALESCE(p_race, '')), COALESCE(p_report_column, 0));
  SET p_race_id = LAST_INSERT_ID();
  CALL spAuditWrite(17, 4, 'Race added', NULL, p_race);
END$$

CREATE OR REPLACE PROCEDURE spRaceUpdate(IN p_race VARCHAR(50), IN p_report_column INT, IN p_race_id INT)
BEGIN
  UPDATE Race SET Race = TRIM(COALESCE(p_race, '')), `Report Column` = COALESCE(p_report_column, `Report Column`) WHERE RaceID = p_race_id;
  CALL spAuditWrite(17, 2, 'Race changed', NULL, p_race);
END$$

CREATE OR REPLACE PROCEDURE spRaceDelete(IN p_race_id INT)
BEGIN
  SET @audit_text = (SELECT `Race` FROM `Race` WHERE `RaceID` = p_race_id);
  DELETE FROM Race WHERE RaceID = p_race_id;
  CALL spAuditWrite(17, 8, 'Race deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spRaceGetRaceFromRaceID(IN p_race_id INT, OUT p_race VARCHAR(50))
BEGIN
  SET p_race = (SELECT Race FROM Race WHERE RaceID = p_race_id);
END$$

CREATE OR REPLACE PROCEDURE spRaceList()
BEGIN
  SELECT Race, RaceID, `Report Column` FROM Race ORDER BY Race;
END$$

-- I-9 statuses (Natural: the status of a natural-born citizen)

CREATE OR REPLACE PROCEDURE spI9StatusInsert(IN p_status VARCHAR(50), IN p_natural BOOL, OUT p_status_id INT)
BEGIN
  INSERT INTO I9Status (Status, `Natural`) VALUES (TRIM(COALESCE(p_status, '')), COALESCE(p_natural, 0));
  SET p_status_id = LAST_INSERT_ID();
  CALL spAuditWrite(15, 4, 'I9 status added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spI9StatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50), IN p_natural BOOL)
BEGIN
  UPDATE I9Status SET Status = TRIM(COALESCE(p_status, '')), `Natural` = COALESCE(p_natural, 0) WHERE StatusID = p_status_id;
  CALL spAuditWrite(15, 2, 'I9 status changed', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spI9StatusDelete(IN p_status_id INT)
BEGIN
  SET @audit_text = (SELECT `Status` FROM `I9Status` WHERE `StatusID` = p_status_id);
  DELETE FROM I9Status WHERE StatusID = p_status_id;
  CALL spAuditWrite(15, 8, 'I9 status deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spI9StatusSelect(IN p_status_id INT)
BEGIN
  SELECT Status, StatusID, `Natural` FROM I9Status WHERE StatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spI9StatusList()
BEGIN
  SELECT Status, StatusID, `Natural` FROM I9Status ORDER BY Status;
END$$

-- Active employees counted by location and I-9 status.
CREATE OR REPLACE PROCEDURE spImmigrationSummary()
BEGIN
  SELECT v.LocationID, v.Location, v.`I9 Status` AS Status, fnInt(COUNT(*)) AS `Count`
    FROM vwPersonAll v WHERE v.EmployeeID IS NOT NULL AND v.`Active Employee`
   GROUP BY v.LocationID, v.Location, v.I9StatusID, v.`I9 Status`
   ORDER BY v.Location, v.LocationID, v.`I9 Status`;
END$$

-- Active employees whose visa (@option 1), passport (2) or I-9 status renewal (3) expires
-- within 90 days or has expired.
CREATE OR REPLACE PROCEDURE spImmigrationVisaPassportExpires(IN p_option INT)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Employee, v.Location, v.`I9 Status`,
         CASE p_option WHEN 1 THEN v.Visa WHEN 2 THEN v.Passport ELSE '' END AS Document,
         CASE p_option WHEN 1 THEN v.`Visa Expires` WHEN 2 THEN v.`Passport Expires` ELSE v.`Renew I9 Status` END AS Expires
    FROM vwPersonAll v
   WHERE v.EmployeeID IS NOT NULL AND v.`Active Employee`
     AND CASE p_option WHEN 1 THEN v.`Visa Expires` WHEN 2 THEN v.`Passport Expires` ELSE v.`Renew I9 Status` END <= CURDATE() + INTERVAL 90 DAY
   ORDER BY Expires, v.`List As`;
END$$

-- Visa statuses

CREATE OR REPLACE PROCEDURE spVisaStatusInsert(IN p_status VARCHAR(50), OUT p_status_id INT)
BEGIN
  INSERT INTO VisaStatus (Status) VALUES (TRIM(COALESCE(p_status, '')));
  SET p_status_id = LAST_INSERT_ID();
  CALL spAuditWrite(66, 4, 'Visa status added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spVisaStatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50))
BEGIN
  UPDATE VisaStatus SET Status = TRIM(COALESCE(p_status, '')) WHERE StatusID = p_status_id;
  CALL spAuditWrite(66, 2, 'Visa status changed', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spVisaStatusDelete(IN p_status_id INT)
BEGIN
  SET @audit_text = (SELECT `Status` FROM `VisaStatus` WHERE `StatusID` = p_status_id);
  DELETE FROM VisaStatus WHERE StatusID = p_status_id;
  CALL spAuditWrite(66, 8, 'Visa status deleted', NULL, @audit_text);
END$$

-- All visa statuses, or the one @status_id.
CREATE OR REPLACE PROCEDURE spVisaStatusList(IN p_status_id INT)
BEGIN
  SELECT Status, StatusID FROM VisaStatus WHERE p_status_id IS NULL OR StatusID = p_status_id ORDER BY Status;
END$$

-- Marital statuses

CREATE OR REPLACE PROCEDURE spMaritalStatusInsert(IN p_status VARCHAR(50), OUT p_status_id INT)
BEGIN
  INSERT INTO MaritalStatus (Status) VALUES (TRIM(COALESCE(p_status, '')));
  SET p_status_id = LAST_INSERT_ID();
  CALL spAuditWrite(16, 4, 'Marital status added', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spMaritalStatusUpdate(IN p_status_id INT, IN p_status VARCHAR(50))
BEGIN
  UPDATE MaritalStatus SET Status = TRIM(COALESCE(p_status, '')) WHERE StatusID = p_status_id;
  CALL spAuditWrite(16, 2, 'Marital status changed', NULL, p_status);
END$$

CREATE OR REPLACE PROCEDURE spMaritalStatusDelete(IN p_status_id INT)
BEGIN
  SET @audit_text = (SELECT `Status` FROM `MaritalStatus` WHERE `StatusID` = p_status_id);
  DELETE FROM MaritalStatus WHERE StatusID = p_status_id;
  CALL spAuditWrite(16, 8, 'Marital status deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spMaritalStatusSelect(IN p_status_id INT)
BEGIN
  SELECT Status, StatusID FROM MaritalStatus WHERE StatusID = p_status_id;
END$$

CREATE OR REPLACE PROCEDURE spMaritalStatusList()
BEGIN
  SELECT Status, StatusID FROM MaritalStatus ORDER BY Status;
END$$

CREATE OR REPLACE PROCEDURE spMilitaryBranchList()
BEGIN
  SELECT Branch, BranchID, `Reserves Apply` FROM MilitaryBranch ORDER BY Branch;
END$$

-- Termination reasons

CREATE OR REPLACE PROCEDURE spTerminationReasonInsert(IN p_reason VARCHAR(50), OUT p_reason_id INT)
BEGIN
  INSERT INTO TerminationReason (Reason) VALUES (TRIM(COALESCE(p_reason, '')));
  SET p_reason_id = LAST_INSERT_ID();
  CALL spAuditWrite(55, 4, 'Termination reason added', NULL, p_reason);
END$$

CREATE OR REPLACE PROCEDURE spTerminationReasonUpdate(IN p_reason_id INT, IN p_reason VARCHAR(50))
BEGIN
  UPDATE TerminationReason SET Reason = TRIM(COALESCE(p_reason, '')) WHERE ReasonID = p_reason_id;
  CALL spAuditWrite(55, 2, 'Termination reason changed', NULL, p_reason);
END$$

CREATE OR REPLACE PROCEDURE spTerminationReasonDelete(IN p_reason_id INT)
BEGIN
  SET @audit_text = (SELECT `Reason` FROM `TerminationReason` WHERE `ReasonID` = p_reason_id);
  DELETE FROM TerminationReason WHERE ReasonID = p_reason_id;
  CALL spAuditWrite(55, 8, 'Termination reason deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spTerminationReasonSelect(IN p_reason_id INT)
BEGIN
  SELECT Reason AS TerminationReason, ReasonID AS TerminationReasonID FROM TerminationReason WHERE ReasonID = p_reason_id;
END$$

CREATE OR REPLACE PROCEDURE spTerminationReasonList()
BEGIN
  SELECT Reason, ReasonID FROM TerminationReason ORDER BY Reason;
END$$

CREATE OR REPLACE PROCEDURE spTerminationReasonGetReasonReasonID(IN p_reason_id INT, OUT p_reason VARCHAR(50))
BEGIN
  SET p_reason = (SELECT Reason FROM TerminationReason WHERE ReasonID = p_reason_id);
END$$

-- Languages and how well they are spoken

CREATE OR REPLACE PROCEDURE spLanguageInsert(IN p_language VARCHAR(50), OUT p_language_id INT)
BEGIN
  INSERT INTO Language (Language) VALUES (TRIM(COALESCE(p_language, '')));
  SET p_language_id = LAST_INSERT_ID();
  CALL spAuditWrite(41, 4, 'Language added', NULL, p_language);
END$$

CREATE OR REPLACE PROCEDURE spLanguageUpdate(IN p_language_id INT, IN p_language VARCHAR(50))
BEGIN
  UPDATE Language SET Language = TRIM(COALESCE(p_language, '')) WHERE LanguageID = p_language_id;
  CALL spAuditWrite(41, 2, 'Language changed', NULL, p_language);
END$$

CREATE OR REPLACE PROCEDURE spLanguageDelete(IN p_language_id INT)
BEGIN
  SET @audit_text = (SELECT `Language` FROM `Language` WHERE `LanguageID` = p_language_id);
  DELETE FROM Language WHERE LanguageID = p_language_id;
  CALL spAuditWrite(41, 8, 'Language deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spLanguageGetLanguageFromLanguageID(IN p_language_id INT, OUT p_language VARCHAR(50))
BEGIN
  SET p_language = (SELECT Language FROM Language WHERE LanguageID = p_language_id);
END$$

CREATE OR REPLACE PROCEDURE spLanguageList()
BEGIN
  SELECT Language, LanguageID FROM Language ORDER BY Language;
END$$

CREATE OR REPLACE PROCEDURE spLanguageProficiencyList()
BEGIN
  SELECT Proficiency, ProficiencyID, Level, Flags FROM LanguageProficiency ORDER BY Level, Proficiency;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLanguage2Insert(IN p_person_id INT, IN p_language_id INT, IN p_proficiency_id INT, IN p_comment VARCHAR(50),
  OUT p_item_id INT)
BEGIN
  INSERT INTO PersonXLanguage (PersonID, LanguageID, ProficiencyID, Comment) VALUES (p_person_id, p_language_id, p_proficiency_id, COALESCE(p_comment, ''));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXLanguage2Update(IN p_item_id INT, IN p_language_id INT, IN p_proficiency_id INT, IN p_comment VARCHAR(50))
BEGIN
  UPDATE PersonXLanguage SET LanguageID = p_language_id, ProficiencyID = p_proficiency_id, Comment = COALESCE(p_comment, '') WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLanguage2Delete(IN p_item_id INT)
BEGIN
  DELETE FROM PersonXLanguage WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLanguage2Select(IN p_item_id INT)
BEGIN
  SELECT x.ItemID, x.PersonID, fnPersonListAs(x.PersonID) AS Person, x.LanguageID, l.Language, x.ProficiencyID, p.Proficiency, x.Comment
    FROM PersonXLanguage x JOIN Language l ON l.LanguageID = x.LanguageID JOIN LanguageProficiency p ON p.ProficiencyID = x.ProficiencyID
   WHERE x.ItemID = p_item_id;
END$$

-- Skills: a person's skill is named; a new name adds the skill.

CREATE OR REPLACE PROCEDURE spSkillInsert(IN p_skill VARCHAR(50), OUT p_skill_id INT)
BEGIN
  INSERT INTO Skill (Skill) VALUES (TRIM(COALESCE(p_skill, '')));
  SET p_skill_id = LAST_INSERT_ID();
  CALL spAuditWrite(20, 4, 'Skill added', NULL, p_skill);
END$$

CREATE OR REPLACE PROCEDURE spSkillUpdate(IN p_skill_id INT, IN p_skill VARCHAR(50))
BEGIN
  UPDATE Skill SET Skill = TRIM(COALESCE(p_skill, '')) WHERE SkillID = p_skill_id;
  CALL spAuditWrite(20, 2, 'Skill changed', NULL, p_skill);
END$$

CREATE OR REPLACE PROCEDURE spSkillDelete(IN p_skill_id INT)
BEGIN
  SET @audit_text = (SELECT `Skill` FROM `Skill` WHERE `SkillID` = p_skill_id);
  DELETE FROM Skill WHERE SkillID = p_skill_id;
  CALL spAuditWrite(20, 8, 'Skill deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spSkillSelect(IN p_skill_id INT, OUT p_skill VARCHAR(50))
BEGIN
  SET p_skill = (SELECT Skill FROM Skill WHERE SkillID = p_skill_id);
END$$

CREATE OR REPLACE PROCEDURE spSkillList()
BEGIN
  SELECT Skill, SkillID FROM Skill ORDER BY Skill;
END$$

CREATE OR REPLACE PROCEDURE spPeopleSkillID(IN p_skill VARCHAR(50), OUT p_skill_id INT)
BEGIN
  SET p_skill_id = (SELECT SkillID FROM Skill WHERE Skill = TRIM(COALESCE(p_skill, '')));
  IF p_skill_id IS NULL THEN
    CALL spSkillInsert(p_skill, p_skill_id);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spPersonXSkillInsert(IN p_person_id INT, IN p_level INT, IN p_skill VARCHAR(50), OUT p_skill_id INT)
BEGIN
  CALL spPeopleSkillID(p_skill, p_skill_id);
  INSERT INTO PersonXSkill (PersonID, SkillID, Level) VALUES (p_person_id, p_skill_id, COALESCE(p_level, 0));
END$$

-- @skill_id is the skill the person had; @skill names the one it has now.
CREATE OR REPLACE PROCEDURE spPersonXSkillUpdate(IN p_skill_id INT, IN p_person_id INT, IN p_level INT, IN p_skill VARCHAR(50))
BEGIN
  DECLARE v_skill_id INT;
  CALL spPeopleSkillID(p_skill, v_skill_id);
  UPDATE PersonXSkill SET SkillID = v_skill_id, Level = COALESCE(p_level, 0) WHERE PersonID = p_person_id AND SkillID = p_skill_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXSkillList(IN p_person_id INT)
BEGIN
  SELECT x.PersonID, x.SkillID, s.Skill, x.Level, fnPersonListAs(x.PersonID) AS `Person Name`
    FROM PersonXSkill x JOIN Skill s ON s.SkillID = x.SkillID
   WHERE p_person_id IS NULL OR x.PersonID = p_person_id
   ORDER BY `Person Name`, s.Skill;
END$$

-- Unions

CREATE OR REPLACE PROCEDURE spUnionInsert(IN p_bu VARCHAR(5), IN p_union VARCHAR(50), OUT p_union_id INT)
BEGIN
  INSERT INTO `Union` (`Union`, BU) VALUES (TRIM(COALESCE(p_union, '')), COALESCE(p_bu, ''));
  SET p_union_id = LAST_INSERT_ID();
  CALL spAuditWrite(5, 4, 'Union added', NULL, p_bu);
END$$

CREATE OR REPLACE PROCEDURE spUnionUpdate(IN p_union_id INT, IN p_bu VARCHAR(5), IN p_union VARCHAR(50))
BEGIN
  UPDATE `Union` SET `Union` = TRIM(COALESCE(p_union, '')), BU = COALESCE(p_bu, BU) WHERE UnionID = p_union_id;
  CALL spAuditWrite(5, 2, 'Union changed', NULL, p_bu);
END$$

CREATE OR REPLACE PROCEDURE spUnionDelete(IN p_union_id INT)
BEGIN
  SET @audit_text = (SELECT `Union` FROM `Union` WHERE `UnionID` = p_union_id);
  DELETE FROM `Union` WHERE UnionID = p_union_id;
  CALL spAuditWrite(5, 8, 'Union deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spUnionList()
BEGIN
  SELECT `Union`, UnionID, BU FROM `Union` ORDER BY `Union`;
END$$

CREATE OR REPLACE PROCEDURE spPersonXUnionInsert(IN p_person_id INT, IN p_union_id INT, IN p_joined INT, OUT p_item_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person WHERE PersonID = p_person_id;
  INSERT INTO PersonXUnion (PersonID, UnionID, Joined) VALUES (p_person_id, p_union_id, fnPeopleDay(p_joined));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXUnionUpdate(IN p_item_id INT, IN p_union_id INT, IN p_joined INT)
BEGIN
  UPDATE PersonXUnion SET UnionID = p_union_id, Joined = fnPeopleDay(p_joined) WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXUnionDelete(IN p_item_id INT)
BEGIN
  DELETE FROM PersonXUnion WHERE ItemID = p_item_id;
END$$

-- The person's one union becomes @union_id (imports).
CREATE OR REPLACE PROCEDURE spPersonXUnionInsertUpdate(IN p_person_id INT, IN p_union_id INT)
BEGIN
  DECLARE v_item_id INT DEFAULT (SELECT MIN(ItemID) FROM PersonXUnion WHERE PersonID = p_person_id);
  IF v_item_id IS NULL THEN
    CALL spPersonXUnionInsert(p_person_id, p_union_id, NULL, v_item_id);
  ELSE
    UPDATE PersonXUnion SET UnionID = p_union_id WHERE ItemID = v_item_id;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spPersonXUnionList(IN p_person_id INT)
BEGIN
  SELECT x.ItemID, x.PersonID, fnPersonListAs(x.PersonID) AS Person, x.UnionID, u.`Union`, u.BU, x.Joined
    FROM PersonXUnion x JOIN `Union` u ON u.UnionID = x.UnionID
   WHERE p_person_id IS NULL OR x.PersonID = p_person_id
   ORDER BY Person, u.`Union`;
END$$

-- Former employers

CREATE OR REPLACE PROCEDURE spPersonXEmployerInsert(IN p_person_id INT, IN p_employer VARCHAR(50), IN p_start_day_past_1900 INT,
  IN p_stop_day_past_1900 INT, IN p_title VARCHAR(50), IN p_pay DECIMAL(19,4), IN p_period_id INT, IN p_verified BOOL, IN p_comment VARCHAR(50),
  IN p_manager VARCHAR(50), IN p_contact VARCHAR(50), OUT p_employer_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person WHERE PersonID = p_person_id;
  INSERT INTO PersonXEmployer (PersonID, Employer, Start, Stop, Title, Pay, PayPeriodID, Verified, Comment, Manager, Contact)
  VALUES (p_person_id, COALESCE(p_employer, ''), fnPeopleDay(p_start_day_past_1900), fnPeopleDay(p_stop_day_past_1900), COALESCE(p_title, ''),
          p_pay, p_period_id, COALESCE(p_verified, 0), COALESCE(p_comment, ''), COALESCE(p_manager, ''), COALESCE(p_contact, ''));
  SET p_employer_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXEmployerUpdate(IN p_employer_id INT, IN p_employer VARCHAR(50), IN p_start_day_past_1900 INT,
  IN p_stop_day_past_1900 INT, IN p_title VARCHAR(50), IN p_pay DECIMAL(19,4), IN p_period_id INT, IN p_verified BOOL, IN p_comment VARCHAR(50),
  IN p_manager VARCHAR(50), IN p_contact VARCHAR(50))
BEGIN
  UPDATE PersonXEmployer SET Employer = COALESCE(p_employer, ''), Start = fnPeopleDay(p_start_day_past_1900), Stop = fnPeopleDay(p_stop_day_past_1900),
         Title = COALESCE(p_title, ''), Pay = p_pay, PayPeriodID = p_period_id, Verified = COALESCE(p_verified, 0), Comment = COALESCE(p_comment, ''),
         Manager = COALESCE(p_manager, ''), Contact = COALESCE(p_contact, '')
   WHERE EmployerID = p_employer_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEmployerDelete(IN p_employer_id INT)
BEGIN
  DELETE FROM PersonXEmployer WHERE EmployerID = p_employer_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEmployerSelect(IN p_employer_id INT)
BEGIN
  SELECT x.*, fnPersonListAs(x.PersonID) AS Person FROM PersonXEmployer x WHERE x.EmployerID = p_employer_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXEmployerList(IN p_person_id INT)
BEGIN
  SELECT x.*, fnPersonListAs(x.PersonID) AS Person FROM PersonXEmployer x WHERE x.PersonID = p_person_id ORDER BY x.Start DESC, x.Employer;
END$$

-- Activities: what was done about a person, by the current user

CREATE OR REPLACE PROCEDURE spPersonXActivityInsert(IN p_regarding_id INT, IN p_activity VARCHAR(4000), OUT p_activity_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person WHERE PersonID = p_regarding_id;
  INSERT INTO PersonXActivity (RegardingPersonXID, CreatorID, Activity) VALUES (p_regarding_id, fnCurrentPersonID(), COALESCE(p_activity, ''));
  SET p_activity_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spPersonXActivityUpdate(IN p_activity_id INT, IN p_regarding_id INT, IN p_activity VARCHAR(4000))
BEGIN
  UPDATE PersonXActivity SET RegardingPersonXID = COALESCE(p_regarding_id, RegardingPersonXID), Activity = COALESCE(p_activity, '')
   WHERE ActivityID = p_activity_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXActivityDelete(IN p_activity_id INT)
BEGIN
  DELETE FROM PersonXActivity WHERE ActivityID = p_activity_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXActivityRows(IN p_activity_id INT, IN p_regarding_id INT)
BEGIN
  SELECT a.ActivityID, a.RegardingPersonXID, a.Activity, a.Created, CAST(IF(a.CreatorID IS NULL, fnCurrentLogin(), fnPersonListAs(a.CreatorID)) AS CHAR(400)) AS Creator,
         fnPersonListAs(a.RegardingPersonXID) AS Regarding
    FROM PersonXActivity a
   WHERE (p_activity_id IS NULL OR a.ActivityID = p_activity_id) AND (p_regarding_id IS NULL OR a.RegardingPersonXID = p_regarding_id)
   ORDER BY a.Created DESC, a.ActivityID DESC;
END$$

CREATE OR REPLACE PROCEDURE spPersonXActivitySelect(IN p_activity_id INT)
BEGIN
  CALL spPersonXActivityRows(p_activity_id, NULL);
END$$

CREATE OR REPLACE PROCEDURE spPersonXActivityList(IN p_regarding_id INT)
BEGIN
  CALL spPersonXActivityRows(NULL, p_regarding_id);
END$$

-- User field items (organisation user field 1) and the items employees have

CREATE OR REPLACE PROCEDURE spUserFieldItemInsert(IN p_field_id INT, IN p_item VARCHAR(50), OUT p_item_id INT)
BEGIN
  INSERT INTO UserFieldItem (FieldID, Item) VALUES (p_field_id, COALESCE(p_item, ''));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spUserFieldItemUpdate(IN p_item_id INT, IN p_item VARCHAR(50))
BEGIN
  UPDATE UserFieldItem SET Item = COALESCE(p_item, '') WHERE ItemID = p_item_id;
END$$

-- Employees with the item get @assign_orphans_to_item_id instead (none when it is NULL).
CREATE OR REPLACE PROCEDURE spUserFieldItemDelete(IN p_item_id INT, IN p_assign_orphans_to_item_id INT)
BEGIN
  UPDATE Employee SET OrgUserField1 = p_assign_orphans_to_item_id WHERE OrgUserField1 = p_item_id;
  IF p_assign_orphans_to_item_id IS NULL THEN
    DELETE FROM EmployeeUserFieldItem WHERE ItemID = p_item_id;
  ELSE
    UPDATE IGNORE EmployeeUserFieldItem SET ItemID = p_assign_orphans_to_item_id WHERE ItemID = p_item_id;
    DELETE FROM EmployeeUserFieldItem WHERE ItemID = p_item_id;
  END IF;
  DELETE FROM UserFieldItem WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spUserFieldItemSelect(IN p_item_id INT)
BEGIN
  SELECT Item, ItemID FROM UserFieldItem WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spUserFieldItemList(IN p_field_id INT)
BEGIN
  SELECT Item, ItemID FROM UserFieldItem WHERE FieldID = p_field_id ORDER BY Item;
END$$

CREATE OR REPLACE PROCEDURE spUserFieldItemGetItemFromItemID(IN p_item_id INT, OUT p_item VARCHAR(50))
BEGIN
  SET p_item = (SELECT Item FROM UserFieldItem WHERE ItemID = p_item_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUserFieldItemInsert(IN p_employee_id INT, IN p_item_id INT, OUT p_eitem_id INT)
BEGIN
  INSERT INTO EmployeeUserFieldItem (EmployeeID, ItemID) VALUES (p_employee_id, p_item_id);
  SET p_eitem_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUserFieldItemUpdate(IN p_eitem_id INT, IN p_item_id INT)
BEGIN
  UPDATE EmployeeUserFieldItem SET ItemID = p_item_id WHERE EItemID = p_eitem_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUserFieldItemDelete(IN p_eitem_id INT)
BEGIN
  DELETE FROM EmployeeUserFieldItem WHERE EItemID = p_eitem_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUserFieldItemList(IN p_employee_id INT)
BEGIN
  SELECT x.EItemID, x.ItemID, x.EmployeeID, fnPersonListAs(x.EmployeeID) AS `List As`, i.Item
    FROM EmployeeUserFieldItem x JOIN UserFieldItem i ON i.ItemID = x.ItemID
   WHERE p_employee_id IS NULL OR x.EmployeeID = p_employee_id
   ORDER BY `List As`, i.Item;
END$$

-- Emergency contacts and dependents: a person linked to an employee with a relationship.
-- @kind is 'contact' (EmployeeEmergencyContact, role 16) or 'dependent' (EmployeeDependent, role 32).

CREATE OR REPLACE PROCEDURE spPeopleLinkInsert(IN p_kind VARCHAR(10), IN p_person_id INT, IN p_employee_id INT, OUT p_contact_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) VALUES (p_person_id);
  IF p_kind = 'contact' THEN
    INSERT INTO EmployeeEmergencyContact (EmployeeID, PersonID) VALUES (p_employee_id, p_person_id);
    UPDATE Person SET `Role Mask` = `Role Mask` | 16 WHERE PersonID = p_person_id;
  ELSE
    INSERT INTO EmployeeDependent (EmployeeID, PersonID) VALUES (p_employee_id, p_person_id);
    UPDATE Person SET `Role Mask` = `Role Mask` | 32 WHERE PersonID = p_person_id;
  END IF;
  SET p_contact_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE FUNCTION fnPeopleLinkPerson(p_kind VARCHAR(10), p_contact_id INT) RETURNS INT READS SQL DATA
BEGIN
  IF p_kind = 'contact' THEN
    RETURN (SELECT PersonID FROM EmployeeEmergencyContact WHERE ContactID = p_contact_id);
  END IF;
  RETURN (SELECT PersonID FROM EmployeeDependent WHERE ContactID = p_contact_id);
END$$

CREATE OR REPLACE FUNCTION fnPeopleLinkEmployee(p_kind VARCHAR(10), p_contact_id INT) RETURNS INT READS SQL DATA
BEGIN
  IF p_kind = 'contact' THEN
    RETURN (SELECT EmployeeID FROM EmployeeEmergencyContact WHERE ContactID = p_contact_id);
  END IF;
  RETURN (SELECT EmployeeID FROM EmployeeDependent WHERE ContactID = p_contact_id);
END$$

-- Removes the link; the person goes too when it has no other role or link left.
CREATE OR REPLACE PROCEDURE spPeopleLinkDelete(IN p_kind VARCHAR(10), IN p_contact_id INT)
BEGIN
  DECLARE v_person_id INT DEFAULT fnPeopleLinkPerson(p_kind, p_contact_id);
  IF p_kind = 'contact' THEN
    DELETE FROM EmployeeEmergencyContact WHERE ContactID = p_contact_id;
    IF NOT EXISTS (SELECT * FROM EmployeeEmergencyContact WHERE PersonID = v_person_id) THEN
      UPDATE Person SET `Role Mask` = `Role Mask` & ~16 WHERE PersonID = v_person_id;
    END IF;
  ELSE
    DELETE FROM EmployeeDependent WHERE ContactID = p_contact_id;
    IF NOT EXISTS (SELECT * FROM EmployeeDependent WHERE PersonID = v_person_id) THEN
      UPDATE Person SET `Role Mask` = `Role Mask` & ~32 WHERE PersonID = v_person_id;
    END IF;
  END IF;
  DELETE FROM Person WHERE PersonID = v_person_id AND `Role Mask` = 0 AND NOT EXISTS (SELECT * FROM Employee WHERE EmployeeID = v_person_id);
END$$

-- What the current user may do (ReadWriteEnum) with the link's person: as with the employee's
-- emergency contacts (attribute 134217728).
CREATE OR REPLACE PROCEDURE spPeopleLinkPermission(IN p_kind VARCHAR(10), IN p_contact_id INT, OUT p_permission INT)
BEGIN
  SET p_permission = fnPermissionOnPerson(fnPeopleLinkEmployee(p_kind, p_contact_id), 134217728) & 3;
END$$

CREATE OR REPLACE PROCEDURE spPeopleLinkList(IN p_kind VARCHAR(10), IN p_employee_id INT)
BEGIN
  SELECT l.ContactID, l.PersonID, v.`List As`, v.`Full Name`, v.`Work Phone`, v.`Home Phone`, v.`Mobile Phone`, l.Relationship
    FROM (SELECT ContactID, PersonID, EmployeeID, Relationship FROM EmployeeEmergencyContact WHERE p_kind = 'contact'
          UNION ALL SELECT ContactID, PersonID, EmployeeID, Relationship FROM EmployeeDependent WHERE p_kind = 'dependent') l
    JOIN vwPersonAll v ON v.PersonID = l.PersonID
   WHERE l.EmployeeID = p_employee_id
   ORDER BY v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactInsert(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), IN p_employee_id INT, OUT p_person_id INT, OUT p_contact_id INT)
BEGIN
  CALL spPeopleInsertPerson(p_title, p_first_name, p_middle_name, p_last_name, p_suffix, p_credentials, 16, p_person_id);
  CALL spPeopleLinkInsert('contact', p_person_id, p_employee_id, p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactInsert2(IN p_person_id INT, IN p_employee_id INT, OUT p_contact_id INT)
BEGIN
  CALL spPeopleLinkInsert('contact', p_person_id, p_employee_id, p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactDelete(IN p_contact_id INT)
BEGIN
  CALL spPeopleLinkDelete('contact', p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactCheckPermission(IN p_contact_id INT, OUT p_work_permission INT, OUT p_home_permission INT,
  OUT p_contact_permission INT)
BEGIN
  CALL spPeopleLinkPermission('contact', p_contact_id, p_contact_permission);
  SET p_work_permission = p_contact_permission, p_home_permission = p_contact_permission;
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactGetRelationship(IN p_contact_id INT, OUT p_relationship VARCHAR(50))
BEGIN
  SET p_relationship = (SELECT Relationship FROM EmployeeEmergencyContact WHERE ContactID = p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactUpdateRelationship(IN p_contact_id INT, IN p_relationship VARCHAR(50))
BEGIN
  UPDATE EmployeeEmergencyContact SET Relationship = COALESCE(p_relationship, '') WHERE ContactID = p_contact_id;
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactList(IN p_employee_id INT)
BEGIN
  CALL spPeopleLinkList('contact', p_employee_id);
END$$

-- The emergency contacts of a batch's employees that the current user may read.
CREATE OR REPLACE PROCEDURE spEmergencyContactList2(IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SELECT NOT EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND NOT fnPeopleCanRead(t.X, 134217728)) INTO p_authorized;
  SELECT c.EmployeeID, fnPersonListAs(c.EmployeeID) AS Employee, c.PersonID, v.`List As` AS Contact, c.Relationship,
         v.`Work Phone`, v.Extension, v.`Home Phone`, v.`Mobile Phone`, v.`Work Email`, v.`Home Email`
    FROM EmployeeEmergencyContact c JOIN TempX t ON t.X = c.EmployeeID AND t.BatchID = p_batch_id
    JOIN vwPersonAll v ON v.PersonID = c.PersonID
   WHERE fnPeopleCanRead(c.EmployeeID, 134217728)
   ORDER BY Employee, Contact;
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactSelectWork(IN p_contact_id INT)
BEGIN
  CALL spPersonSelectWork(fnPeopleLinkPerson('contact', p_contact_id));
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactSelectHome(IN p_contact_id INT)
BEGIN
  CALL spPersonSelectHome(fnPeopleLinkPerson('contact', p_contact_id));
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactUpdateWork(IN p_contact_id INT, IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), IN p_work_email VARCHAR(50), IN p_work_phone VARCHAR(50),
  IN p_extension VARCHAR(50), IN p_work_phone_note VARCHAR(50), IN p_toll_free_phone VARCHAR(50), IN p_mobile_phone VARCHAR(50),
  IN p_work_fax VARCHAR(50), IN p_pager VARCHAR(50), IN p_note VARCHAR(4000), IN p_work_address VARCHAR(50), IN p_work_address2 VARCHAR(50),
  IN p_work_city VARCHAR(50), IN p_work_state VARCHAR(50), IN p_work_zip VARCHAR(50), IN p_work_country VARCHAR(50),
  IN p_home_office_phone VARCHAR(50), IN p_male BOOL)
BEGIN
  CALL spPersonUpdate(fnPeopleLinkPerson('contact', p_contact_id), p_title, p_first_name, p_middle_name, p_last_name, p_suffix, p_credentials,
    p_work_email, p_work_phone, p_extension, p_work_phone_note, p_toll_free_phone, p_mobile_phone, p_work_fax, p_pager, p_note, p_work_address,
    p_work_address2, p_work_city, p_work_state, p_work_zip, p_work_country, p_home_office_phone, p_male);
END$$

CREATE OR REPLACE PROCEDURE spEmergencyContactUpdateHome(IN p_contact_id INT, IN p_home_address VARCHAR(50), IN p_home_address2 VARCHAR(50),
  IN p_home_city VARCHAR(50), IN p_home_state VARCHAR(50), IN p_home_zip VARCHAR(50), IN p_home_country VARCHAR(50),
  IN p_home_fax VARCHAR(50), IN p_home_phone VARCHAR(50), IN p_home_email VARCHAR(50))
BEGIN
  CALL spPersonUpdateHome(fnPeopleLinkPerson('contact', p_contact_id), p_home_address, p_home_address2, p_home_city, p_home_state, p_home_zip,
    p_home_country, p_home_fax, p_home_phone, p_home_email);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentInsert(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), IN p_employee_id INT, OUT p_person_id INT, OUT p_contact_id INT)
BEGIN
  CALL spPeopleInsertPerson(p_title, p_first_name, p_middle_name, p_last_name, p_suffix, p_credentials, 32, p_person_id);
  CALL spPeopleLinkInsert('dependent', p_person_id, p_employee_id, p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentInsert2(IN p_person_id INT, IN p_employee_id INT, OUT p_contact_id INT)
BEGIN
  CALL spPeopleLinkInsert('dependent', p_person_id, p_employee_id, p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentDelete(IN p_contact_id INT)
BEGIN
  CALL spPeopleLinkDelete('dependent', p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentCheckPermission(IN p_contact_id INT, OUT p_work_permission INT, OUT p_home_permission INT,
  OUT p_contact_permission INT, OUT p_personal_permission INT)
BEGIN
  CALL spPeopleLinkPermission('dependent', p_contact_id, p_contact_permission);
  SET p_work_permission = p_contact_permission, p_home_permission = p_contact_permission, p_personal_permission = p_contact_permission;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentGetEmployeeID(IN p_contact_id INT, OUT p_employee_id INT)
BEGIN
  SET p_employee_id = fnPeopleLinkEmployee('dependent', p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentGetRelationship(IN p_contact_id INT, OUT p_relationship VARCHAR(50))
BEGIN
  SET p_relationship = (SELECT Relationship FROM EmployeeDependent WHERE ContactID = p_contact_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentUpdateRelationship(IN p_contact_id INT, IN p_relationship VARCHAR(50))
BEGIN
  UPDATE EmployeeDependent SET Relationship = COALESCE(p_relationship, '') WHERE ContactID = p_contact_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentList(IN p_employee_id INT)
BEGIN
  CALL spPeopleLinkList('dependent', p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentSelectWork(IN p_contact_id INT)
BEGIN
  CALL spPersonSelectWork(fnPeopleLinkPerson('dependent', p_contact_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentSelectHome(IN p_contact_id INT)
BEGIN
  CALL spPersonSelectHome(fnPeopleLinkPerson('dependent', p_contact_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentSelectPersonal(IN p_contact_id INT)
BEGIN
  CALL spPersonXSelect(fnPeopleLinkPerson('dependent', p_contact_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentUpdateWork(IN p_contact_id INT, IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), IN p_work_email VARCHAR(50), IN p_work_phone VARCHAR(50),
  IN p_extension VARCHAR(50), IN p_work_phone_note VARCHAR(50), IN p_toll_free_phone VARCHAR(50), IN p_mobile_phone VARCHAR(50),
  IN p_work_fax VARCHAR(50), IN p_pager VARCHAR(50), IN p_note VARCHAR(4000), IN p_work_address VARCHAR(50), IN p_work_address2 VARCHAR(50),
  IN p_work_city VARCHAR(50), IN p_work_state VARCHAR(50), IN p_work_zip VARCHAR(50), IN p_work_country VARCHAR(50),
  IN p_home_office_phone VARCHAR(50), IN p_male BOOL)
BEGIN
  CALL spPersonUpdate(fnPeopleLinkPerson('dependent', p_contact_id), p_title, p_first_name, p_middle_name, p_last_name, p_suffix, p_credentials,
    p_work_email, p_work_phone, p_extension, p_work_phone_note, p_toll_free_phone, p_mobile_phone, p_work_fax, p_pager, p_note, p_work_address,
    p_work_address2, p_work_city, p_work_state, p_work_zip, p_work_country, p_home_office_phone, p_male);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentUpdateHome(IN p_contact_id INT, IN p_home_address VARCHAR(50), IN p_home_address2 VARCHAR(50),
  IN p_home_city VARCHAR(50), IN p_home_state VARCHAR(50), IN p_home_zip VARCHAR(50), IN p_home_country VARCHAR(50),
  IN p_home_fax VARCHAR(50), IN p_home_phone VARCHAR(50), IN p_home_email VARCHAR(50))
BEGIN
  CALL spPersonUpdateHome(fnPeopleLinkPerson('dependent', p_contact_id), p_home_address, p_home_address2, p_home_city, p_home_state, p_home_zip,
    p_home_country, p_home_fax, p_home_phone, p_home_email);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDependentUpdatePersonal(IN p_contact_id INT, IN p_race_id INT, IN p_i9_status_id INT, IN p_renew_i9_status INT,
  IN p_visa_expires INT, IN p_passport_expires INT, IN p_dob INT, IN p_ssn VARCHAR(50), IN p_country_of_citizenship VARCHAR(50),
  IN p_visa VARCHAR(50), IN p_passport VARCHAR(50), IN p_marital_status_id INT, IN p_spouse VARCHAR(50), IN p_children VARCHAR(50),
  IN p_driver_license_state VARCHAR(50), IN p_driver_license VARCHAR(50), IN p_driver_license_expires INT, IN p_disabled BOOL,
  IN p_smoker BOOL, IN p_military_branch_id INT, IN p_reserves BOOL, IN p_dependents INT, IN p_driver_insurance_expires INT,
  IN p_cdl BOOL, IN p_driver_license_class VARCHAR(50), IN p_visa_status_id INT)
BEGIN
  CALL spPersonXUpdate(fnPeopleLinkPerson('dependent', p_contact_id), p_race_id, p_i9_status_id, p_renew_i9_status, p_visa_expires,
    p_passport_expires, p_dob, p_ssn, p_country_of_citizenship, p_visa, p_passport, p_marital_status_id, p_spouse, p_children,
    p_driver_license_state, p_driver_license, p_driver_license_expires, p_disabled, p_smoker, p_military_branch_id, p_reserves, p_dependents,
    p_driver_insurance_expires, p_cdl, p_driver_license_class, p_visa_status_id);
END$$

-- Custom fields, in their order

CREATE OR REPLACE PROCEDURE spCustomFieldList()
BEGIN
  SELECT FieldID, Field, `Role Mask`, TypeID, Attributes, CopyFieldID, `Order` FROM CustomField ORDER BY `Order`, FieldID;
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldSelect(IN p_field_id INT)
BEGIN
  SELECT FieldID, Field, `Role Mask`, TypeID, Attributes, CopyFieldID, `Order` FROM CustomField WHERE FieldID = p_field_id;
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldInsert(IN p_field VARCHAR(50), IN p_role_mask INT, IN p_type_id INT, IN p_attributes INT,
  IN p_copy_field_id INT, OUT p_field_id INT)
BEGIN
  INSERT INTO CustomField (Field, `Role Mask`, TypeID, Attributes, CopyFieldID, `Order`)
  SELECT TRIM(COALESCE(p_field, '')), COALESCE(p_role_mask, 1), COALESCE(p_type_id, 167), COALESCE(p_attributes, 0), p_copy_field_id,
         COALESCE(MAX(`Order`), 0) + 1 FROM CustomField;
  SET p_field_id = LAST_INSERT_ID();
  CALL spAuditWrite(14, 4, 'Custom field added', NULL, p_field);
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldUpdate(IN p_field VARCHAR(50), IN p_role_mask INT, IN p_type_id INT, IN p_attributes INT,
  IN p_copy_field_id INT, IN p_field_id INT)
BEGIN
  UPDATE CustomField SET Field = TRIM(COALESCE(p_field, '')), `Role Mask` = COALESCE(p_role_mask, `Role Mask`), TypeID = COALESCE(p_type_id, TypeID),
         Attributes = COALESCE(p_attributes, Attributes), CopyFieldID = p_copy_field_id
   WHERE FieldID = p_field_id;
  CALL spAuditWrite(14, 2, 'Custom field changed', NULL, p_field);
END$$

-- A field goes with its values; one that copies its item list from it is refused.
CREATE OR REPLACE PROCEDURE spCustomFieldDelete(IN p_field_id INT)
BEGIN
  DELETE FROM PersonCustomField WHERE FieldID = p_field_id;
  SET @audit_text = (SELECT Field FROM CustomField WHERE FieldID = p_field_id);
  DELETE FROM CustomField WHERE FieldID = p_field_id;
  CALL spAuditWrite(14, 8, 'Custom field deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spPeopleCustomFieldMove(IN p_field_id INT, IN p_up BOOL)
BEGIN
  DECLARE v_order INT DEFAULT (SELECT `Order` FROM CustomField WHERE FieldID = p_field_id);
  DECLARE v_other_id INT;
  DECLARE v_other_order INT;
  IF p_up THEN
    SELECT FieldID, `Order` INTO v_other_id, v_other_order FROM CustomField
     WHERE `Order` < v_order OR (`Order` = v_order AND FieldID < p_field_id) ORDER BY `Order` DESC, FieldID DESC LIMIT 1;
  ELSE
    SELECT FieldID, `Order` INTO v_other_id, v_other_order FROM CustomField
     WHERE `Order` > v_order OR (`Order` = v_order AND FieldID > p_field_id) ORDER BY `Order`, FieldID LIMIT 1;
  END IF;
  IF v_other_id IS NOT NULL THEN
    IF v_other_order = v_order THEN SET v_other_order = v_order + IF(p_up, -1, 1); END IF;
    UPDATE CustomField SET `Order` = v_order WHERE FieldID = v_other_id;
    UPDATE CustomField SET `Order` = v_other_order WHERE FieldID = p_field_id;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldMoveUp(IN p_field_id INT)
BEGIN
  CALL spPeopleCustomFieldMove(p_field_id, 1);
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldMoveDown(IN p_field_id INT)
BEGIN
  CALL spPeopleCustomFieldMove(p_field_id, 0);
END$$

-- The items of a pick-list field; a new item takes the next value, or the next bit in a list of
-- check boxes (Attributes index 2).
CREATE OR REPLACE PROCEDURE spCustomFieldItemList(IN p_field_id INT)
BEGIN
  SELECT ItemID, Text, Value FROM CustomFieldItem WHERE FieldID = p_field_id ORDER BY Value;
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldItemInsert(IN p_field_id INT, IN p_text VARCHAR(50), OUT p_item_id INT)
BEGIN
  DECLARE v_bits BOOL DEFAULT COALESCE((SELECT (Attributes & 255) = 2 FROM CustomField WHERE FieldID = p_field_id), 0);
  DECLARE v_max INT DEFAULT COALESCE((SELECT MAX(Value) FROM CustomFieldItem WHERE FieldID = p_field_id), 0);
  INSERT INTO CustomFieldItem (FieldID, Text, Value)
  VALUES (p_field_id, COALESCE(p_text, ''), IF(v_bits, IF(v_max = 0, 1, 1 << (FLOOR(LOG2(v_max)) + 1)), v_max + 1));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldItemUpdate(IN p_item_id INT, IN p_text VARCHAR(50))
BEGIN
  UPDATE CustomFieldItem SET Text = COALESCE(p_text, '') WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spCustomFieldItemDelete(IN p_item_id INT)
BEGIN
  DELETE FROM CustomFieldItem WHERE ItemID = p_item_id;
END$$

-- Custom field values: every field of the person's roles (or one field for a batch's people),
-- with the value, the chosen item and its text, and the current user's permission.
CREATE OR REPLACE PROCEDURE spPeopleCustomFieldRows(IN p_field_id INT)
BEGIN
  SELECT f.FieldID, f.Field, f.`Role Mask`, f.TypeID, f.Attributes, f.CopyFieldID, f.`Order`, t.PersonID, c.Value,
         (SELECT i.ItemID FROM CustomFieldItem i WHERE i.FieldID = COALESCE(f.CopyFieldID, f.FieldID) AND CAST(i.Value AS CHAR) = c.Value LIMIT 1) AS ItemID,
         fnPersonListAs(t.PersonID) AS `Person Name`, CAST(COALESCE(fnPeopleCustomFieldText(f.FieldID, c.Value), '') AS CHAR(4000)) AS Text,
         fnPermissionOnPerson(t.PersonID, 4194304) AS `Permissions Mask`
    FROM tmpPeopleCustom t JOIN vwPersonAll v ON v.PersonID = t.PersonID
    JOIN CustomField f ON (p_field_id IS NULL AND (f.`Role Mask` & v.`Role Mask`) <> 0) OR f.FieldID = p_field_id
    LEFT JOIN PersonCustomField c ON c.PersonID = t.PersonID AND c.FieldID = f.FieldID
   ORDER BY `Person Name`, t.PersonID, f.`Order`, f.FieldID;
  DROP TEMPORARY TABLE tmpPeopleCustom;
END$$

CREATE OR REPLACE PROCEDURE spPersonCustomFieldList(IN p_person_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPeopleCustom (PersonID INT PRIMARY KEY);
  INSERT INTO tmpPeopleCustom VALUES (p_person_id);
  CALL spPeopleCustomFieldRows(NULL);
END$$

CREATE OR REPLACE PROCEDURE spPersonCustomFieldList2(IN p_batch_id INT, IN p_field_id INT, IN p_clear_batch BOOL)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPeopleCustom (PersonID INT PRIMARY KEY);
  INSERT IGNORE INTO tmpPeopleCustom SELECT X FROM TempX WHERE BatchID = p_batch_id;
  CALL spPeopleCustomFieldRows(p_field_id);
  IF COALESCE(p_clear_batch, 0) THEN
    DELETE FROM TempX WHERE BatchID = p_batch_id;
  END IF;
END$$

-- Sets a person's value of a field; NULL clears it.
CREATE OR REPLACE PROCEDURE spPersonCustomFieldUpdate(IN p_value VARCHAR(4000), IN p_person_id INT, IN p_field_id INT)
BEGIN
  IF p_value IS NULL THEN
    DELETE FROM PersonCustomField WHERE PersonID = p_person_id AND FieldID = p_field_id;
  ELSE
    INSERT INTO PersonCustomField (PersonID, FieldID, Value) VALUES (p_person_id, p_field_id, p_value)
      ON DUPLICATE KEY UPDATE Value = p_value;
  END IF;
END$$

DELIMITER ;
