-- People and employee records: the procedures behind People, PeopleExtended and Employees
-- (MariaDB dialect, database IHR; tables and vwPersonAll in db/20-people.sql).
-- spEmployeeCount and spEmployeeList are start-up procedures (db/00).

DELIMITER $$

-- Permission attribute ids (PermissionAttributeRWEnum / RWCDEnum) that the person row reports.
CREATE OR REPLACE FUNCTION fnPeopleCanRead(p_person_id INT, p_attribute_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (fnPermissionOnPerson(p_person_id, p_attribute_id) & 1) <> 0;
END$$

-- A new person with its personal record; @role is the PersonRoleEnum bit it is added for.
CREATE OR REPLACE PROCEDURE spPeopleInsertPerson(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), IN p_role INT, OUT p_person_id INT)
BEGIN
  INSERT INTO Person (Title, `First Name`, `Middle Name`, `Last Name`, Suffix, Credentials, `Role Mask`)
  VALUES (COALESCE(p_title, ''), TRIM(COALESCE(p_first_name, '')), TRIM(COALESCE(p_middle_name, '')), TRIM(COALESCE(p_last_name, '')),
          TRIM(COALESCE(p_suffix, '')), COALESCE(p_credentials, ''), p_role);
  SET p_person_id = LAST_INSERT_ID();
  INSERT IGNORE INTO PersonX (PersonID) VALUES (p_person_id);
END$$

-- Makes a person an employee: in the headquarters and the first division and department, with
-- seniority from today and the terminal sync settings of Timecards > Terminals' New Employee Defaults.
CREATE OR REPLACE PROCEDURE spPeopleInsertEmployee(IN p_person_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) VALUES (p_person_id);
  INSERT INTO Employee (EmployeeID, Active, LocationID, DivisionID, DepartmentID, `Seniority Begins`, DOH, TerminalSyncFlags, `Enrolled Terminals Mask`)
  SELECT p_person_id, 1, COALESCE((SELECT HeadquartersID FROM Constant LIMIT 1), (SELECT MIN(LocationID) FROM Location)),
         (SELECT MIN(DivisionID) FROM Division), (SELECT MIN(DepartmentID) FROM Department), CURDATE(), CURDATE(),
         COALESCE((SELECT `Terminal Default Sync Flags` FROM Constant LIMIT 1), 0), COALESCE((SELECT `Terminal Default Enrollment Mask` FROM Constant LIMIT 1), 0)
    FROM DUAL WHERE NOT EXISTS (SELECT * FROM Employee WHERE EmployeeID = p_person_id);
  UPDATE Person SET `Role Mask` = `Role Mask` | 1 WHERE PersonID = p_person_id;
  CALL spAuditWrite(22, 4, 'Employee added', p_person_id, fnPersonListAs(p_person_id));
END$$

-- Names

CREATE OR REPLACE PROCEDURE spPersonSelectName(IN p_person_id INT)
BEGIN
  SELECT `List As`, `Full Name`, `First Name`, Male, `Role Mask` FROM vwPersonAll WHERE PersonID = p_person_id;
END$$

-- Selects: one person under every column name its readers take

CREATE OR REPLACE PROCEDURE spPersonSelectWork(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonAll WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonSelectHome(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonAll WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonSelectAsListItem(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonListItem WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonSelectAsReader(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonAll WHERE PersonID = p_person_id;
END$$

-- The people grid's rows: the person, the current user's permission on each part of it, and
-- with @include_custom_fields a second set of custom field texts (PersonID, FieldID, Text).
CREATE OR REPLACE PROCEDURE spPeopleSelectRows(IN p_include_custom_fields BOOL)
BEGIN
  SELECT v.*,
         fnPermissionOnPerson(v.PersonID, 2) AS `Work Permission`, fnPermissionOnPerson(v.PersonID, 1) AS `Home Permission`,
         fnPermissionOnPerson(v.PersonID, 16) AS `Review Permission`, fnPermissionOnPerson(v.PersonID, 64) AS `Pay Step Permission`,
         fnPermissionOnPerson(v.PersonID, 8) AS `Org Permission`, fnPermissionOnPerson(v.PersonID, 4) AS `Personal Permission`,
         fnPermissionOnPerson(v.PersonID, 32) AS `Account Permission`, fnPermissionOnPerson(v.PersonID, 16777216) AS `Termination Permission`,
         fnPermissionOnPerson(v.PersonID, 1024) AS `Compensation Permission`, fnPermissionOnPerson(v.PersonID, 10007) AS `Language Permission`,
         fnPermissionOnPerson(v.PersonID, 50) AS `InOut Permission`, fnPermissionOnPerson(v.PersonID, 9) AS `Delegated Manager Permission`,
         fnPermissionOnPerson(v.PersonID, 10) AS `Terminal Permission`, fnPermissionOnPerson(v.PersonID, 4194304) AS `Custom Fields Permission`,
         fnPermissionOnPerson(v.PersonID, 524288) AS `Successor Permission`, fnPermissionOnPerson(v.PersonID, 67108864) AS `Succeeds Permission`,
         fnSuccessionNames(v.PersonID, 0, 0) AS `Successors Names`, fnSuccessionNames(v.PersonID, 0, 1) AS `Successors Initials`,
         fnSuccessionNames(v.PersonID, 1, 0) AS `Succeeds Names`, fnSuccessionNames(v.PersonID, 1, 1) AS `Succeeds Initials`
    FROM vwPersonAll v JOIN tmpPeopleRows t ON t.PersonID = v.PersonID
   ORDER BY v.`List As`;
  IF COALESCE(p_include_custom_fields, 0) THEN
    SELECT c.PersonID, c.FieldID, fnPeopleCustomFieldText(c.FieldID, c.Value) AS Text
      FROM PersonCustomField c JOIN tmpPeopleRows t ON t.PersonID = c.PersonID
     WHERE fnPeopleCanRead(c.PersonID, 4194304);
  END IF;
  DROP TEMPORARY TABLE tmpPeopleRows;
END$$

CREATE OR REPLACE PROCEDURE spPersonSelectAsRow(IN p_person_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPeopleRows (PersonID INT PRIMARY KEY);
  INSERT INTO tmpPeopleRows VALUES (p_person_id);
  CALL spPeopleSelectRows(1);
END$$

CREATE OR REPLACE PROCEDURE spPersonListAsRows(IN p_batch_id INT, IN p_include_custom_fields BOOL)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPeopleRows (PersonID INT PRIMARY KEY);
  INSERT IGNORE INTO tmpPeopleRows SELECT X FROM TempX WHERE BatchID = p_batch_id;
  CALL spPeopleSelectRows(p_include_custom_fields);
END$$

-- Lists

CREATE OR REPLACE PROCEDURE spPersonListTitles()
BEGIN
  SELECT Title FROM (SELECT Title FROM Person WHERE Title <> ''
                     UNION SELECT 'Mr.' UNION SELECT 'Mrs.' UNION SELECT 'Ms.' UNION SELECT 'Dr.') t ORDER BY Title;
END$$

CREATE OR REPLACE PROCEDURE spPersonListSuffixes()
BEGIN
  SELECT Suffix FROM (SELECT Suffix FROM Person WHERE Suffix <> ''
                      UNION SELECT 'Jr.' UNION SELECT 'Sr.' UNION SELECT 'II' UNION SELECT 'III') t ORDER BY Suffix;
END$$

CREATE OR REPLACE PROCEDURE spPersonListRegions()
BEGIN
  SELECT Region FROM (SELECT `Work State` AS Region FROM Person WHERE `Work State` <> ''
                      UNION SELECT `Home State` FROM Person WHERE `Home State` <> ''
                      UNION SELECT State FROM Location WHERE State NOT IN ('', '?')) t ORDER BY Region;
END$$

CREATE OR REPLACE PROCEDURE spPersonListCountries()
BEGIN
  SELECT Country FROM (SELECT `Work Country` AS Country FROM Person WHERE `Work Country` <> ''
                       UNION SELECT `Home Country` FROM Person WHERE `Home Country` <> ''
                       UNION SELECT Country FROM Location WHERE Country NOT IN ('', '?')) t ORDER BY Country;
END$$

-- People with any of the roles (active roles with @active), and always @person_id.
CREATE OR REPLACE PROCEDURE spPersonList(IN p_role_mask INT, IN p_active BOOL, IN p_person_id INT)
BEGIN
  SELECT `List As`, PersonID FROM vwPersonListItem
   WHERE (IF(COALESCE(p_active, 0), `Active Role Mask`, `Role Mask`) & COALESCE(p_role_mask, 63)) <> 0 OR PersonID = p_person_id
   ORDER BY `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonListWithName(IN p_first_name VARCHAR(50), IN p_last_name VARCHAR(50), IN p_role_mask INT)
BEGIN
  SELECT * FROM vwPersonListItem
   WHERE `First Name` LIKE CONCAT(TRIM(COALESCE(p_first_name, '')), '%') AND `Last Name` LIKE CONCAT(TRIM(COALESCE(p_last_name, '')), '%')
     AND (COALESCE(p_role_mask, 0) = 0 OR (`Role Mask` & p_role_mask) <> 0)
   ORDER BY `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonListAsItems(IN p_batch_id INT)
BEGIN
  SELECT v.* FROM vwPersonListItem v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id ORDER BY v.`List As`;
END$$

-- The people of a batch with all their fields (reports, mail merge); @include_custom_fields adds
-- one column per custom field, named as the field.
CREATE OR REPLACE PROCEDURE spPersonListAsReader(IN p_batch_id INT, IN p_include_custom_fields BOOL)
BEGIN
  DECLARE v_columns TEXT DEFAULT NULL;
  IF COALESCE(p_include_custom_fields, 0) THEN
    SELECT GROUP_CONCAT(CONCAT('(SELECT fnPeopleCustomFieldText(', FieldID, ', c.Value) FROM PersonCustomField c WHERE c.PersonID = v.PersonID AND c.FieldID = ',
                               FieldID, ') AS `', REPLACE(Field, '`', ''), '`') ORDER BY `Order`, FieldID SEPARATOR ', ')
      INTO v_columns FROM CustomField;
  END IF;
  SET @people_batch_id = p_batch_id;
  SET @people_sql = CONCAT('SELECT v.*', IF(v_columns IS NULL, '', CONCAT(', ', v_columns)),
                           ' FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = ? ORDER BY v.`List As`');
  PREPARE people_statement FROM @people_sql;
  EXECUTE people_statement USING @people_batch_id;
  DEALLOCATE PREPARE people_statement;
END$$

-- The employee of a leave of absence (the leave area's EmployeeLeaveUsed) with the leave's dates,
-- for mail merge.
CREATE OR REPLACE PROCEDURE spPersonListAsReaderLOA(IN p_leave_id INT)
BEGIN
  SELECT v.*, l.LeaveID, l.Requested, l.`Expected Departure`, l.`Expected Return`, l.Authorized
    FROM EmployeeLeaveUsed l JOIN vwPersonAll v ON v.PersonID = l.EmployeeID WHERE l.LeaveID = p_leave_id;
END$$

-- Birthdays in the months of a batch's people.
CREATE OR REPLACE PROCEDURE spPersonListBirthdays(IN p_batch_id INT, IN p_start_month INT, IN p_stop_month INT)
BEGIN
  SELECT v.PersonID, v.`List As` AS Person, fnInt(MONTH(v.DOB)) AS Month, fnInt(DAY(v.DOB)) AS Day, fnInt(YEAR(v.DOB)) AS Year, v.DOB
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.DOB IS NOT NULL AND MONTH(v.DOB) BETWEEN p_start_month AND p_stop_month
   ORDER BY MONTH(v.DOB), DAY(v.DOB), v.`List As`;
END$$

-- The person fields: for the grid and reports (TypeID 0 person field, 1 custom field), imports,
-- and the labels and columns of vwPersonAll.
CREATE OR REPLACE PROCEDURE spPeopleListReportableFields()
BEGIN
  SELECT fnInt(0) AS TypeID, FieldID, Label, `Order` FROM PeopleField WHERE Reportable
  UNION ALL
  SELECT fnInt(1), FieldID, Field, fnInt(1000 + `Order`) FROM CustomField
  ORDER BY `Order`, Label;
END$$

CREATE OR REPLACE PROCEDURE spPeopleListImportableFields()
BEGIN
  SELECT Label, FieldID FROM PeopleField WHERE Importable ORDER BY `Order`;
END$$

CREATE OR REPLACE PROCEDURE spPeopleListFields()
BEGIN
  SELECT FieldID, `Column Name`, Label FROM PeopleField ORDER BY `Order`;
END$$

-- Update and delete

CREATE OR REPLACE PROCEDURE spPersonUpdate(IN p_person_id INT, IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), IN p_work_email VARCHAR(50), IN p_work_phone VARCHAR(50),
  IN p_extension VARCHAR(50), IN p_work_phone_note VARCHAR(50), IN p_toll_free_phone VARCHAR(50), IN p_mobile_phone VARCHAR(50),
  IN p_work_fax VARCHAR(50), IN p_pager VARCHAR(50), IN p_note VARCHAR(4000), IN p_work_address VARCHAR(50), IN p_work_address2 VARCHAR(50),
  IN p_work_city VARCHAR(50), IN p_work_state VARCHAR(50), IN p_work_zip VARCHAR(50), IN p_work_country VARCHAR(50),
  IN p_home_office_phone VARCHAR(50), IN p_male BOOL)
BEGIN
  UPDATE Person SET Title = COALESCE(p_title, ''), `First Name` = TRIM(COALESCE(p_first_name, '')), `Middle Name` = TRIM(COALESCE(p_middle_name, '')),
         `Last Name` = TRIM(COALESCE(p_last_name, '')), Suffix = TRIM(COALESCE(p_suffix, '')), Credentials = COALESCE(p_credentials, ''),
         `Work Email` = COALESCE(p_work_email, ''), `Work Phone` = COALESCE(p_work_phone, ''), Extension = COALESCE(p_extension, ''),
         `Work Phone Note` = COALESCE(p_work_phone_note, ''), `Toll Free Phone` = COALESCE(p_toll_free_phone, ''),
         `Mobile Phone` = COALESCE(p_mobile_phone, ''), `Work Fax` = COALESCE(p_work_fax, ''), Pager = COALESCE(p_pager, ''),
         Note = COALESCE(p_note, ''), `Work Address` = COALESCE(p_work_address, ''), `Work Address (cont.)` = COALESCE(p_work_address2, ''),
         `Work City` = COALESCE(p_work_city, ''), `Work State` = COALESCE(p_work_state, ''), `Work ZIP` = COALESCE(p_work_zip, ''),
         `Work Country` = COALESCE(p_work_country, ''), `Home Office Phone` = COALESCE(p_home_office_phone, ''), Male = COALESCE(p_male, 0)
   WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonUpdateHome(IN p_person_id INT, IN p_home_address VARCHAR(50), IN p_home_address2 VARCHAR(50),
  IN p_home_city VARCHAR(50), IN p_home_state VARCHAR(50), IN p_home_zip VARCHAR(50), IN p_home_country VARCHAR(50),
  IN p_home_fax VARCHAR(50), IN p_home_phone VARCHAR(50), IN p_home_email VARCHAR(50))
BEGIN
  UPDATE Person SET `Home Address` = COALESCE(p_home_address, ''), `Home Address (cont.)` = COALESCE(p_home_address2, ''),
         `Home City` = COALESCE(p_home_city, ''), `Home State` = COALESCE(p_home_state, ''), `Home ZIP` = COALESCE(p_home_zip, ''),
         `Home Country` = COALESCE(p_home_country, ''), `Home Fax` = COALESCE(p_home_fax, ''), `Home Phone` = COALESCE(p_home_phone, ''),
         `Home Email` = COALESCE(p_home_email, '')
   WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonUpdateName(IN p_person_id INT, IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50))
BEGIN
  UPDATE Person SET Title = COALESCE(p_title, ''), `First Name` = TRIM(COALESCE(p_first_name, '')), `Middle Name` = TRIM(COALESCE(p_middle_name, '')),
         `Last Name` = TRIM(COALESCE(p_last_name, '')), Suffix = TRIM(COALESCE(p_suffix, '')), Credentials = COALESCE(p_credentials, '')
   WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonUpdateContact(IN p_person_id INT, IN p_male BOOL, IN p_work_email VARCHAR(50), IN p_work_phone VARCHAR(50),
  IN p_extension VARCHAR(50), IN p_mobile_phone VARCHAR(50), IN p_home_phone VARCHAR(50))
BEGIN
  UPDATE Person SET Male = COALESCE(p_male, 0), `Work Email` = COALESCE(p_work_email, ''), `Work Phone` = COALESCE(p_work_phone, ''),
         Extension = COALESCE(p_extension, ''), `Mobile Phone` = COALESCE(p_mobile_phone, ''), `Home Phone` = COALESCE(p_home_phone, '')
   WHERE PersonID = p_person_id;
END$$

-- One field of a person, found in PeopleField; text columns take '' for NULL, others NULL for ''.
CREATE OR REPLACE PROCEDURE spPeopleUpdateColumn(IN p_table VARCHAR(10), IN p_column VARCHAR(128), IN p_value VARCHAR(4000), IN p_person_id INT)
BEGIN
  DECLARE v_type VARCHAR(64);
  SELECT DATA_TYPE INTO v_type FROM information_schema.COLUMNS
   WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = p_table AND COLUMN_NAME = p_column;
  IF p_column = 'Male' THEN
    SET p_value = CASE WHEN p_value IN ('M', 'Male', 'True', 'true', '1') THEN '1' ELSE '0' END;
  ELSEIF v_type IN ('varchar', 'text', 'char') THEN
    SET p_value = COALESCE(p_value, '');
  ELSEIF v_type = 'tinyint' AND p_value IN ('True', 'true', 'False', 'false') THEN
    SET p_value = IF(p_value IN ('True', 'true'), '1', '0');
  ELSEIF v_type = 'datetime' THEN
    -- date text as SQL Server (us_english) reads it: m/d/y (a two-digit year from 50 is 19yy), y-m-d, a time with AM/PM
    SET p_value = REGEXP_REPLACE(NULLIF(TRIM(p_value), ''), '^([0-9]{1,2})[-/.]([0-9]{1,2})[-/.]([0-9]{2,4})', '\\3-\\1-\\2');
    SET p_value = REGEXP_REPLACE(p_value, '^([5-9][0-9]-)', '19\\1');
    IF p_value REGEXP '[0-9] *[AaPp][Mm]$' THEN
      SET p_value = ADDTIME(REGEXP_REPLACE(REGEXP_REPLACE(p_value, ' *[AaPp][Mm]$', ''), ' 12:', ' 0:'), IF(p_value LIKE '%p_', '12:00', '0:00'));
    END IF;
  ELSE
    SET p_value = NULLIF(p_value, '');
  END IF;
  SET @people_value = p_value, @people_person_id = p_person_id;
  SET @people_sql = CONCAT('UPDATE `', p_table, '` SET `', p_column, '` = ? WHERE ', IF(p_table = 'Employee', 'EmployeeID', 'PersonID'), ' = ?');
  PREPARE people_statement FROM @people_sql;
  EXECUTE people_statement USING @people_value, @people_person_id;
  DEALLOCATE PREPARE people_statement;
END$$

CREATE OR REPLACE PROCEDURE spPersonUpdateField(IN p_person_id INT, IN p_field_id INT, IN p_value VARCHAR(4000))
BEGIN
  DECLARE v_table VARCHAR(10);
  DECLARE v_column VARCHAR(128);
  SELECT `Update Table`, `Update Column` INTO v_table, v_column FROM PeopleField WHERE FieldID = p_field_id;
  IF v_column IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'This field cannot be changed.', MYSQL_ERRNO = 50000;
  END IF;
  INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person WHERE PersonID = p_person_id;
  CALL spPeopleUpdateColumn(v_table, v_column, p_value, p_person_id);
END$$

-- A field named by its column (LDAP synchronisation).
CREATE OR REPLACE PROCEDURE spPersonUpdateValue(IN p_column VARCHAR(128), IN p_value VARCHAR(4000), IN p_person_id INT)
BEGIN
  DECLARE v_table VARCHAR(10);
  DECLARE v_column VARCHAR(128);
  SELECT `Update Table`, `Update Column` INTO v_table, v_column FROM PeopleField
   WHERE `Update Column` IS NOT NULL AND (`Column Name` = p_column OR `Update Column` = p_column) LIMIT 1;
  IF v_column IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'This column cannot be changed.', MYSQL_ERRNO = 50000;
  END IF;
  INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person WHERE PersonID = p_person_id;
  CALL spPeopleUpdateColumn(v_table, v_column, p_value, p_person_id);
END$$

-- Every record of the person goes with it (here, as the keys that spEmployeeDelete is refused by do not
-- cascade; its payments before its invoices, which they may be applied to). Other people's references to
-- it (manager, delegated manager, reminder owner, authorizer, injury manager, project manager) are cleared.
-- All or nothing.
CREATE OR REPLACE PROCEDURE spPersonDelete(IN p_person_id INT)
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
  START TRANSACTION;
  UPDATE Employee SET ManagerID = NULLIF(ManagerID, p_person_id), DelegatedManagerID = NULLIF(DelegatedManagerID, p_person_id)
   WHERE p_person_id IN (ManagerID, DelegatedManagerID);
  UPDATE Reminder SET OwnerID = NULL WHERE OwnerID = p_person_id;
  UPDATE EmployeeLeaveUsed SET AuthorizingEmployeeID = NULL WHERE AuthorizingEmployeeID = p_person_id;
  UPDATE EmployeeInjury SET ManagerID = NULL WHERE ManagerID = p_person_id;
  UPDATE Project SET ProjectManagerID = NULL WHERE ProjectManagerID = p_person_id;
  DELETE FROM EmployeeSuccessor WHERE SuccessorID = p_person_id;
  DELETE FROM EmployeeInjury WHERE InjuredEmployeeID = p_person_id;
  DELETE FROM Payment WHERE EmployeeID = p_person_id;
  DELETE FROM Invoice WHERE EmployeeID = p_person_id;
  DELETE FROM LedgerTransaction WHERE PersonID = p_person_id;
  DELETE FROM EmployeeTime WHERE EmployeeID = p_person_id;
  DELETE FROM EmployeeLeave WHERE EmployeeID = p_person_id;
  DELETE FROM Person WHERE PersonID = p_person_id;
  COMMIT;
END$$

-- The personal record (PersonX)

CREATE OR REPLACE PROCEDURE spPersonXSelect(IN p_person_id INT)
BEGIN
  SELECT * FROM vwPersonAll WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXUpdate(IN p_person_id INT, IN p_race_id INT, IN p_i9_status_id INT, IN p_renew_i9_status INT,
  IN p_visa_expires INT, IN p_passport_expires INT, IN p_dob INT, IN p_ssn VARCHAR(50), IN p_country_of_citizenship VARCHAR(50),
  IN p_visa VARCHAR(50), IN p_passport VARCHAR(50), IN p_marital_status_id INT, IN p_spouse VARCHAR(50), IN p_children VARCHAR(50),
  IN p_driver_license_state VARCHAR(50), IN p_driver_license VARCHAR(50), IN p_driver_license_expires INT, IN p_disabled BOOL,
  IN p_smoker BOOL, IN p_military_branch_id INT, IN p_reserves BOOL, IN p_dependents INT, IN p_driver_insurance_expires INT,
  IN p_cdl BOOL, IN p_driver_license_class VARCHAR(50), IN p_visa_status_id INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) VALUES (p_person_id);
  UPDATE PersonX SET RaceID = p_race_id, I9StatusID = p_i9_status_id, `Renew I9 Status` = fnPeopleDay(p_renew_i9_status),
         `Visa Expires` = fnPeopleDay(p_visa_expires), `Passport Expires` = fnPeopleDay(p_passport_expires), DOB = fnPeopleDay(p_dob),
         SSN = COALESCE(p_ssn, ''), `Country of Citizenship` = COALESCE(p_country_of_citizenship, ''), Visa = COALESCE(p_visa, ''),
         Passport = COALESCE(p_passport, ''), MaritalStatusID = p_marital_status_id, Spouse = COALESCE(p_spouse, ''),
         Children = COALESCE(p_children, ''), `Driver License State` = COALESCE(p_driver_license_state, ''),
         `Driver License` = COALESCE(p_driver_license, ''), `Driver License Expires` = fnPeopleDay(p_driver_license_expires),
         Disabled = COALESCE(p_disabled, 0), Smoker = COALESCE(p_smoker, 0), MilitaryBranchID = p_military_branch_id,
         Reserves = COALESCE(p_reserves, 0), Dependents = COALESCE(p_dependents, 0),
         `Driver Insurance Expires` = fnPeopleDay(p_driver_insurance_expires), `Commercial Driver License` = COALESCE(p_cdl, 0),
         `Driver License Class` = COALESCE(p_driver_license_class, `Driver License Class`), VisaStatusID = p_visa_status_id
   WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXUpdate2(IN p_person_id INT, IN p_ssn VARCHAR(50), IN p_dob INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) VALUES (p_person_id);
  UPDATE PersonX SET SSN = COALESCE(p_ssn, ''), DOB = fnPeopleDay(p_dob) WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXUpdateLanguages(IN p_person_id INT, IN p_primary_language_id INT, IN p_secondary_language_mask INT)
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) VALUES (p_person_id);
  UPDATE PersonX SET PrimaryLanguageID = p_primary_language_id, `Secondary Language Mask` = COALESCE(p_secondary_language_mask, 0)
   WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXSelectLanguages(IN p_person_id INT)
BEGIN
  SELECT PrimaryLanguageID, `Secondary Language Mask`, `Primary Language` FROM vwPersonAll WHERE PersonID = p_person_id;
END$$

CREATE OR REPLACE PROCEDURE spPersonXGetPersonIDFromSSN(IN p_ssn VARCHAR(50), OUT p_person_id INT)
BEGIN
  SET p_person_id = (SELECT PersonID FROM PersonX WHERE SSN <> '' AND REPLACE(SSN, '-', '') = REPLACE(TRIM(p_ssn), '-', '') ORDER BY PersonID LIMIT 1);
END$$

-- Who speaks what. A secondary language is bit (LanguageID - 1) of the mask or a PersonXLanguage row.
CREATE OR REPLACE FUNCTION fnPeopleSpeaksSecondary(p_person_id INT, p_mask INT, p_language_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  RETURN (p_language_id BETWEEN 1 AND 31 AND (COALESCE(p_mask, 0) & (1 << (p_language_id - 1))) <> 0)
      OR EXISTS (SELECT * FROM PersonXLanguage WHERE PersonID = p_person_id AND LanguageID = p_language_id);
END$$

CREATE OR REPLACE FUNCTION fnPeopleSecondaryLanguages(p_person_id INT, p_mask INT, p_primary_id INT) RETURNS VARCHAR(1000) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT GROUP_CONCAT(l.Language ORDER BY l.Language SEPARATOR ', ') FROM Language l
                    WHERE l.LanguageID <> COALESCE(p_primary_id, 0) AND fnPeopleSpeaksSecondary(p_person_id, p_mask, l.LanguageID)), '');
END$$

CREATE OR REPLACE PROCEDURE spPersonXListBilingual(IN p_batch_id INT, OUT p_authorized BOOL)
BEGIN
  SELECT NOT EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND NOT fnPeopleCanRead(t.X, 10007)) INTO p_authorized;
  SELECT v.PersonID, v.`List As` AS Person, v.`Primary Language`,
         CAST(fnPeopleSecondaryLanguages(v.PersonID, v.`Secondary Language Mask`, v.PrimaryLanguageID) AS CHAR(1000)) AS `Other Languages`
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE fnPeopleCanRead(v.PersonID, 10007) AND fnPeopleSecondaryLanguages(v.PersonID, v.`Secondary Language Mask`, v.PrimaryLanguageID) <> ''
   ORDER BY v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonXListWhoSpeaks(IN p_batch_id INT, IN p_language_id INT, IN p_include_secondary BOOL, OUT p_authorized BOOL)
BEGIN
  SELECT NOT EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND NOT fnPeopleCanRead(t.X, 10007)) INTO p_authorized;
  SELECT v.PersonID, v.`List As` AS Person, v.`Primary Language`,
         CAST(fnPeopleSecondaryLanguages(v.PersonID, v.`Secondary Language Mask`, v.PrimaryLanguageID) AS CHAR(1000)) AS `Other Languages`,
         fnBool(v.PrimaryLanguageID <=> p_language_id) AS `Primary`
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE fnPeopleCanRead(v.PersonID, 10007)
     AND (v.PrimaryLanguageID <=> p_language_id
          OR (COALESCE(p_include_secondary, 0) AND fnPeopleSpeaksSecondary(v.PersonID, v.`Secondary Language Mask`, p_language_id)))
   ORDER BY v.`List As`;
END$$

-- Employees

CREATE OR REPLACE PROCEDURE spEmployeeInsert(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50),
  IN p_last_name VARCHAR(50), IN p_suffix VARCHAR(50), IN p_credentials VARCHAR(50), OUT p_person_id INT)
BEGIN
  CALL spPeopleInsertPerson(p_title, p_first_name, p_middle_name, p_last_name, p_suffix, p_credentials, 1, p_person_id);
  CALL spPeopleInsertEmployee(p_person_id);
END$$

-- A person (an applicant, contact...) becomes an employee.
CREATE OR REPLACE PROCEDURE spEmployeeTurn(IN p_person_id INT)
BEGIN
  CALL spPeopleInsertEmployee(p_person_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeHire(IN p_doh INT, IN p_employee_id INT)
BEGIN
  CALL spPeopleInsertEmployee(p_employee_id);
  UPDATE Employee SET DOH = fnPeopleDay(p_doh), `Seniority Begins` = fnPeopleDay(p_doh), Active = 1, `Terminated` = NULL
   WHERE EmployeeID = p_employee_id;
END$$

-- Terminates an employee from @effective: the reason, whether to rehire, optionally inactive, and
-- the employees managed moved to @new_manager_id.
CREATE OR REPLACE PROCEDURE spEmployeeTerminate(IN p_employee_id INT, IN p_effective INT, IN p_compensation BOOL, IN p_inactive BOOL,
  IN p_leave BOOL, IN p_reason TEXT, IN p_rehire BOOL, IN p_reassign BOOL, IN p_new_manager_id INT, IN p_reassign_tasks BOOL,
  IN p_new_task_owner_id INT, IN p_reason_id INT)
BEGIN
  UPDATE Employee SET `Terminated` = fnPeopleDay(p_effective), `Reason for Termination` = COALESCE(p_reason, ''), Rehire = COALESCE(p_rehire, 0),
         TerminationReasonID = p_reason_id, Active = IF(COALESCE(p_inactive, 0), 0, Active)
   WHERE EmployeeID = p_employee_id;
  IF COALESCE(p_reassign, 0) THEN
    UPDATE Employee SET ManagerID = IF(p_new_manager_id = EmployeeID, NULL, p_new_manager_id) WHERE ManagerID = p_employee_id;
    UPDATE Employee SET DelegatedManagerID = NULL WHERE DelegatedManagerID = p_employee_id;
  END IF;
  -- @compensation: the pay open on the effective day stops then, for a termination (the stop event flagged 1).
  IF COALESCE(p_compensation, 0) THEN
    UPDATE EmployeeCompensation SET Stop = fnPeopleDay(p_effective),
           StopEventID = (SELECT MIN(EventID) FROM EmployeeCompensationEventStop WHERE Flags & 1)
     WHERE EmployeeID = p_employee_id AND Start <= fnPeopleDay(p_effective) AND (Stop IS NULL OR Stop > fnPeopleDay(p_effective));
  END IF;
  -- @reassign_tasks: the tasks with an occurrence still to do go to @new_task_owner_id.
  IF COALESCE(p_reassign_tasks, 0) THEN
    UPDATE Task SET OwnerEmployeeID = p_new_task_owner_id
     WHERE OwnerEmployeeID = p_employee_id AND EXISTS (SELECT * FROM TaskOccurrence o WHERE o.TaskID = Task.TaskID AND o.Completed IS NULL);
  END IF;
  -- @leave: the leave the employee would take after leaving is dropped (the leave area's tables).
  IF COALESCE(p_leave, 0) THEN
    BEGIN
      DECLARE CONTINUE HANDLER FOR 1146 BEGIN END;
      DELETE FROM EmployeeLeaveUsedItem WHERE EmployeeID = p_employee_id AND Day > fnPeopleDay(p_effective);
      DELETE FROM EmployeeLeaveUsed WHERE EmployeeID = p_employee_id AND `Expected Departure` > fnPeopleDay(p_effective)
         AND NOT EXISTS (SELECT * FROM EmployeeLeaveUsedItem i WHERE i.LeaveID = EmployeeLeaveUsed.LeaveID);
    END;
  END IF;
END$$

-- 0 is no department, division or location.
CREATE OR REPLACE PROCEDURE spEmployeeUpdate2(IN p_employee_id INT, IN p_active BOOL, IN p_seniority INT, IN p_terminated INT,
  IN p_employee_number VARCHAR(50), IN p_department_id INT, IN p_division_id INT, IN p_location_id INT)
BEGIN
  UPDATE Employee SET Active = COALESCE(p_active, Active), `Seniority Begins` = fnPeopleDay(p_seniority), `Terminated` = fnPeopleDay(p_terminated),
         `Employee Number` = COALESCE(p_employee_number, ''), DepartmentID = NULLIF(p_department_id, 0), DivisionID = NULLIF(p_division_id, 0), LocationID = NULLIF(p_location_id, 0)
   WHERE EmployeeID = p_employee_id;
END$$

-- Refuses a manager that is the employee or one of the employees it manages.
CREATE OR REPLACE PROCEDURE spPeopleCheckManager(IN p_employee_id INT, IN p_manager_id INT)
BEGIN
  IF p_manager_id = p_employee_id OR fnIsSuperior(p_employee_id, p_manager_id) THEN
    SIGNAL SQLSTATE '45000' SET MYSQL_ERRNO = 50000,
      MESSAGE_TEXT = 'Invalid manager. An employee cannot manage himself, either directly or indirectly. For example, Joe would be indirectly managing himself if he managed Bob and Bob managed him.';
  END IF;
END$$

-- The organisation tab; 0 is no shift, location, division or department.
CREATE OR REPLACE PROCEDURE spEmployeeUpdateOrg(IN p_employee_id INT, IN p_manager_id INT, IN p_shift_id INT, IN p_location_id INT,
  IN p_division_id INT, IN p_department_id INT, IN p_active_employee BOOL, IN p_seniority_begins INT, IN p_employee_number VARCHAR(50),
  IN p_user_field1 INT, IN p_user_field1_defined BOOL, IN p_sync_id VARCHAR(50))
BEGIN
  CALL spPeopleCheckManager(p_employee_id, p_manager_id);
  UPDATE Employee SET ManagerID = p_manager_id, ShiftID = NULLIF(p_shift_id, 0), LocationID = NULLIF(p_location_id, 0),
         DivisionID = NULLIF(p_division_id, 0), DepartmentID = NULLIF(p_department_id, 0), Active = COALESCE(p_active_employee, Active), `Seniority Begins` = fnPeopleDay(p_seniority_begins),
         `Employee Number` = COALESCE(p_employee_number, ''), OrgUserField1 = IF(COALESCE(p_user_field1_defined, 0), p_user_field1, OrgUserField1),
         SyncID = COALESCE(p_sync_id, SyncID)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateManager(IN p_employee_id INT, IN p_manager_id INT)
BEGIN
  CALL spPeopleCheckManager(p_employee_id, p_manager_id);
  UPDATE Employee SET ManagerID = p_manager_id WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateDelegatedManager(IN p_employee_id INT, IN p_delegated_manager_id INT)
BEGIN
  UPDATE Employee SET DelegatedManagerID = p_delegated_manager_id WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateLeaveInfo(IN p_employee_id INT, IN p_note TEXT, IN p_recertify INT, IN p_ongoing BOOL, IN p_holiday_plan_id INT)
BEGIN
  UPDATE Employee SET `Leave Note` = COALESCE(p_note, ''), `Recertify Condition` = fnPeopleDay(p_recertify), `Ongoing Condition` = COALESCE(p_ongoing, 0),
         HolidayPlanID = COALESCE(NULLIF(p_holiday_plan_id, 0), HolidayPlanID)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateAccount(IN p_employee_id INT, IN p_account VARCHAR(128))
BEGIN
  UPDATE Employee SET Account = COALESCE(p_account, ''), SID = (SELECT sid FROM syslogins WHERE name = p_account LIMIT 1)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateAccountToCurrentUser(IN p_employee_id INT)
BEGIN
  CALL spEmployeeUpdateAccount(p_employee_id, fnCurrentLogin());
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateTermination(IN p_employee_id INT, IN p_reason TEXT, IN p_rehire BOOL, IN p_terminated INT,
  IN p_reason_id INT, IN p_exit_interview_by_employee_id INT, IN p_exit_interview_day INT)
BEGIN
  UPDATE Employee SET `Reason for Termination` = COALESCE(p_reason, ''), Rehire = COALESCE(p_rehire, 0), `Terminated` = fnPeopleDay(p_terminated),
         TerminationReasonID = p_reason_id, ExitInterviewByEmployeeID = p_exit_interview_by_employee_id,
         `Exit Interview` = fnPeopleDay(p_exit_interview_day)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateInOutStatus(IN p_employee_id INT, IN p_status_id INT, IN p_return DATETIME, IN p_comment VARCHAR(50))
BEGIN
  UPDATE Employee SET InOutStatusID = p_status_id, InOutReturn = p_return, InOutComment = COALESCE(p_comment, ''), InOutLastUpdated = NOW(),
         InOutLastSource = fnCurrentLogin()
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdatePayStep2(IN p_employee_id INT, IN p_salaried BOOL, IN p_ot_basis TINYINT UNSIGNED,
  IN p_direct_deposit_account_number VARCHAR(50), IN p_filing_status_id INT, IN p_fit_exemptions INT, IN p_default_time_type_id INT,
  IN p_payroll_delay INT)
BEGIN
  UPDATE Employee SET Salaried = COALESCE(p_salaried, 0), `OT Basis` = COALESCE(p_ot_basis, 0),
         `Direct Deposit Account Number` = COALESCE(p_direct_deposit_account_number, ''), FilingStatusID = COALESCE(p_filing_status_id, 0),
         `FIT Exemptions` = COALESCE(p_fit_exemptions, 0), DefaultTimeTypeID = COALESCE(p_default_time_type_id, 0),
         `Payroll Delay` = COALESCE(p_payroll_delay, 0)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateReview(IN p_employee_id INT, IN p_next_performance_review INT)
BEGIN
  UPDATE Employee SET `Next Performance Review` = fnPeopleDay(p_next_performance_review) WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateTimeSchemaID(IN p_employee_id INT, IN p_schema_id INT)
BEGIN
  UPDATE Employee SET TimeSchemaID = p_schema_id WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateActive(IN p_employee_id INT, IN p_active BOOL)
BEGIN
  UPDATE Employee SET Active = COALESCE(p_active, 0) WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeUpdateNumber(IN p_employee_id INT, IN p_employee_number VARCHAR(50))
BEGIN
  UPDATE Employee SET `Employee Number` = COALESCE(p_employee_number, '') WHERE EmployeeID = p_employee_id;
END$$

-- Deleting an employee deletes the person with everything kept about it. A manager is refused
-- (FK_Employee_Employee) until its employees have another manager.
CREATE OR REPLACE PROCEDURE spEmployeeDelete(IN p_employee_id INT)
BEGIN
  UPDATE Employee SET DelegatedManagerID = NULL WHERE DelegatedManagerID = p_employee_id;
  SET @audit_text = fnPersonListAs(p_employee_id);
  -- its emergency contacts and dependents that are nothing else go too
  DELETE FROM Person
   WHERE PersonID IN (SELECT PersonID FROM EmployeeEmergencyContact WHERE EmployeeID = p_employee_id
                      UNION SELECT PersonID FROM EmployeeDependent WHERE EmployeeID = p_employee_id)
     AND (`Role Mask` & ~48) = 0 AND NOT EXISTS (SELECT * FROM Employee WHERE EmployeeID = Person.PersonID)
     AND NOT EXISTS (SELECT * FROM EmployeeEmergencyContact c WHERE c.PersonID = Person.PersonID AND c.EmployeeID <> p_employee_id)
     AND NOT EXISTS (SELECT * FROM EmployeeDependent d WHERE d.PersonID = Person.PersonID AND d.EmployeeID <> p_employee_id);
  DELETE FROM Person WHERE PersonID = p_employee_id AND EXISTS (SELECT * FROM Employee WHERE EmployeeID = p_employee_id);
  CALL spAuditWrite(22, 8, 'Employee deleted', p_employee_id, @audit_text);
END$$

-- The same for a user who may delete only the employees it may delete (attribute 12, Delete Employee).
CREATE OR REPLACE PROCEDURE spEmployeeDelete2(IN p_employee_id INT)
BEGIN
  IF (fnPermissionOnPerson(p_employee_id, 12) & 8) = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'You do not have permission to delete this employee.', MYSQL_ERRNO = 50000;
  END IF;
  CALL spEmployeeDelete(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeDeleteAll()
BEGIN
  UPDATE Employee SET ManagerID = NULL, DelegatedManagerID = NULL;
  DELETE FROM Person WHERE PersonID IN (SELECT EmployeeID FROM Employee);
END$$

-- Single values

CREATE OR REPLACE PROCEDURE spEmployeeIsTerminated(IN p_employee_id INT, OUT p_terminated BOOL)
BEGIN
  SET p_terminated = COALESCE((SELECT `Terminated` IS NOT NULL AND `Terminated` <= NOW() FROM Employee WHERE EmployeeID = p_employee_id), 0);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeExists(IN p_employee_id INT, OUT p_exists BOOL)
BEGIN
  SET p_exists = EXISTS (SELECT * FROM Employee WHERE EmployeeID = p_employee_id);
END$$

-- An employee needs a location, a division and a department to be placed in.
CREATE OR REPLACE PROCEDURE spEmployeeDoRequiredObjectsExist(OUT p_yes BOOL)
BEGIN
  SET p_yes = EXISTS (SELECT * FROM Location) AND EXISTS (SELECT * FROM Division) AND EXISTS (SELECT * FROM Department);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetEmployeeIDForAccount(IN p_account VARCHAR(128), OUT p_employee_id INT)
BEGIN
  SET p_employee_id = (SELECT EmployeeID FROM Employee WHERE Account <> '' AND Account = p_account ORDER BY EmployeeID LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetEmployeeIDFromEmployeeNumber(IN p_number VARCHAR(50), OUT p_employee_id INT)
BEGIN
  SET p_employee_id = (SELECT EmployeeID FROM Employee WHERE `Employee Number` <> '' AND `Employee Number` = TRIM(p_number) ORDER BY EmployeeID LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetFirstEmployeeID(OUT p_employee_id INT)
BEGIN
  SET p_employee_id = (SELECT e.EmployeeID FROM Employee e JOIN Person p ON p.PersonID = e.EmployeeID
                        ORDER BY e.Active DESC, p.`List As`, e.EmployeeID LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetHourlyPayRate(IN p_employee_id INT, OUT p_rate DECIMAL(19,4))
BEGIN
  SET p_rate = fnPeopleCompensationPay(p_employee_id, 'hourly');
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetLeaveKeeperEmails(IN p_employee_id INT, OUT p_leave_keeper_emails VARCHAR(400))
BEGIN
  SELECT COALESCE(LEFT(GROUP_CONCAT(DISTINCT k.`Work Email` SEPARATOR ';'), 400), '') INTO p_leave_keeper_emails
    FROM Employee e
    LEFT JOIN Department d ON d.DepartmentID = e.DepartmentID
    LEFT JOIN Division v ON v.DivisionID = e.DivisionID
    JOIN Person k ON k.PersonID IN (d.LeaveKeeperID, v.LeaveKeeperID)
   WHERE e.EmployeeID = p_employee_id AND k.`Work Email` <> '';
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetManagerID(IN p_employee_id INT, OUT p_manager_id INT)
BEGIN
  SET p_manager_id = (SELECT ManagerID FROM Employee WHERE EmployeeID = p_employee_id);
END$$

-- The next employee number with the prefix: one more than the largest number after it.
CREATE OR REPLACE PROCEDURE spEmployeeGetNextNumber(IN p_prefix VARCHAR(50), OUT p_number VARCHAR(50))
BEGIN
  DECLARE v_prefix VARCHAR(50) DEFAULT COALESCE(p_prefix, '');
  SET p_number = CONCAT(v_prefix, COALESCE((SELECT MAX(CAST(SUBSTRING(`Employee Number`, CHAR_LENGTH(v_prefix) + 1) AS UNSIGNED)) FROM Employee
     WHERE LEFT(`Employee Number`, CHAR_LENGTH(v_prefix)) = v_prefix AND SUBSTRING(`Employee Number`, CHAR_LENGTH(v_prefix) + 1) RLIKE '^[0-9]+$'), 0) + 1);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetSeniority(IN p_employee_id INT, OUT p_seniority DATETIME)
BEGIN
  SET p_seniority = (SELECT COALESCE(`Seniority Begins`, DOH, CURDATE()) FROM Employee WHERE EmployeeID = p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeGetTimeSchemaID(IN p_employee_id INT, OUT p_schema_id INT)
BEGIN
  SET p_schema_id = COALESCE((SELECT TimeSchemaID FROM Employee WHERE EmployeeID = p_employee_id), 0);
END$$

-- Selects of one part of an employee

CREATE OR REPLACE PROCEDURE spEmployeeSelect(IN p_employee_id INT)
BEGIN
  SELECT * FROM vwPersonAll WHERE PersonID = p_employee_id AND EmployeeID IS NOT NULL;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBINVSelect(IN p_employee_id INT)
BEGIN
  SELECT BatchCreateInvoice, `Advance Pay` FROM vwPersonAll WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeBPMTSelect(IN p_employee_id INT)
BEGIN
  SELECT NSF, BatchCreateInvoice, `Advance Pay` FROM vwPersonAll WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectAccount(IN p_employee_id INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectDelegatedManager(IN p_employee_id INT, IN p_attribute_id INT, IN p_permission_mask INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectDepartment(IN p_employee_id INT)
BEGIN
  SELECT Department, DepartmentID FROM vwPersonAll WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectLeaveAccrualMultiplier(IN p_employee_id INT)
BEGIN
  SELECT `Seconds per Day Override`, `Leave Accrual Multiplier` FROM vwPersonAll WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectLeaveInfo(IN p_employee_id INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectOrg(IN p_employee_id INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectPayStep(IN p_employee_id INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectReview(IN p_employee_id INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectTermination(IN p_employee_id INT)
BEGIN
  CALL spEmployeeSelect(p_employee_id);
END$$

-- The in/out board: status, whether it counts as in, its colour, and how to reach the employee.
CREATE OR REPLACE PROCEDURE spPeopleInOutRows(IN p_batch_id INT, IN p_employee_id INT, IN p_in BOOL)
BEGIN
  SELECT v.EmployeeID, v.`List As`, fnInt(COALESCE(v.InOutStatusID, 0)) AS InOutStatusID, v.InOutReturn, v.InOutComment, v.InOutLastUpdated,
         v.InOutLastSource, v.`InOut Status` AS Status, fnPeopleInOutStatusIn(v.InOutStatusID) AS `In`,
         fnPeopleInOutStatusColor(v.InOutStatusID) AS Color, v.`Mobile Phone`, v.`Extended Work Phone`, v.`Work Phone`, v.Extension
    FROM vwPersonAll v
   WHERE v.EmployeeID IS NOT NULL
     AND (p_employee_id IS NULL OR v.EmployeeID = p_employee_id)
     AND (p_batch_id IS NULL OR EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND t.X = v.EmployeeID))
     AND (p_in IS NULL OR fnPeopleInOutStatusIn(v.InOutStatusID) = p_in)
   ORDER BY v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeSelectInOutStatus(IN p_employee_id INT)
BEGIN
  CALL spPeopleInOutRows(NULL, p_employee_id, NULL);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListInOutStatus(IN p_batch_id INT, IN p_in BOOL)
BEGIN
  CALL spPeopleInOutRows(p_batch_id, NULL, p_in);
END$$

-- Lists of employees (List As, PersonID)

CREATE OR REPLACE PROCEDURE spEmployeeList2()
BEGIN
  SELECT `List As`, PersonID, `Active Employee` FROM vwPersonAll WHERE EmployeeID IS NOT NULL ORDER BY `List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListManagers()
BEGIN
  SELECT p.`List As`, p.PersonID FROM Person p
   WHERE EXISTS (SELECT * FROM Employee e WHERE e.ManagerID = p.PersonID) ORDER BY p.`List As`;
END$$

-- Employees whose @column is @id, active ones only with @active 1, inactive ones with 0.
CREATE OR REPLACE PROCEDURE spPeopleListEmployeesWith(IN p_column VARCHAR(30), IN p_id INT, IN p_active BOOL)
BEGIN
  SELECT p.`List As`, p.PersonID FROM Person p JOIN Employee e ON e.EmployeeID = p.PersonID
   WHERE CASE p_column WHEN 'department' THEN e.DepartmentID WHEN 'division' THEN e.DivisionID WHEN 'location' THEN e.LocationID
                       WHEN 'manager' THEN e.ManagerID WHEN 'shift' THEN e.ShiftID WHEN 'employment status' THEN e.EmploymentStatusID
                       WHEN 'position status' THEN fnPeoplePositionStatusID(e.EmployeeID) END <=> p_id
     AND (p_active IS NULL OR e.Active = p_active)
   ORDER BY p.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListInDepartment(IN p_department_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('department', p_department_id, p_active);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListInDivision(IN p_division_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('division', p_division_id, p_active);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListatLocation(IN p_location_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('location', p_location_id, p_active);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListInManager(IN p_manager_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('manager', p_manager_id, p_active);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListInShift(IN p_shift_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('shift', p_shift_id, p_active);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListWithEStatus(IN p_status_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('employment status', p_status_id, p_active);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListWithPStatus(IN p_status_id INT, IN p_active BOOL)
BEGIN
  CALL spPeopleListEmployeesWith('position status', p_status_id, p_active);
END$$

-- Terminated employees of a batch (Employee Number, EmployeeID).
CREATE OR REPLACE PROCEDURE spEmployeeListTerminated2(IN p_batch_id INT)
BEGIN
  SELECT CAST(IF(v.`Employee Number` = '', v.`List As`, CONCAT(v.`Employee Number`, ' ', v.`List As`)) AS CHAR(460)) AS `Employee Number`,
         v.EmployeeID
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.`Terminated` IS NOT NULL ORDER BY v.`List As`;
END$$

-- Employees with their current position (Employee, EmployeeID, Last Position): a batch's, or all
-- active ones; @flags 1 keeps the batch, otherwise it is cleared.
CREATE OR REPLACE PROCEDURE spEmployeeListPositions(IN p_batch_id INT, IN p_flags INT)
BEGIN
  SELECT v.`List As` AS Employee, v.EmployeeID, v.`Last Position` FROM vwPersonAll v
   WHERE v.EmployeeID IS NOT NULL
     AND IF(p_batch_id IS NULL, v.`Active Employee`, EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND t.X = v.EmployeeID))
   ORDER BY v.`List As`;
  IF p_batch_id IS NOT NULL AND (COALESCE(p_flags, 0) & 1) = 0 THEN
    DELETE FROM TempX WHERE BatchID = p_batch_id;
  END IF;
END$$

-- Reports on employees

CREATE OR REPLACE PROCEDURE spEmployeeListNSF(IN p_batch_id INT, IN p_nsf BOOL)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Employee, v.`Employee Number`, v.NSF
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.EmployeeID IS NOT NULL AND (p_nsf IS NULL OR v.NSF = p_nsf) ORDER BY v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListAdvancePay(IN p_batch_id INT, IN p_advance_pay BOOL)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Employee, v.`Employee Number`, v.`Advance Pay`
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.EmployeeID IS NOT NULL AND (p_advance_pay IS NULL OR v.`Advance Pay` = p_advance_pay) ORDER BY v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListNextPerformanceReviews(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Person, v.Manager, v.`Next Performance Review`, v.`Last Performance Review`,
         fnInt(MONTH(v.`Next Performance Review`)) AS Month, fnInt(DAY(v.`Next Performance Review`)) AS Day,
         fnInt(YEAR(v.`Next Performance Review`)) AS Year
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.`Next Performance Review` BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   ORDER BY v.`Next Performance Review`, v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListOngoingRecerts(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Person, v.`Recertify Condition`, v.`Ongoing Condition`,
         fnInt(MONTH(v.`Recertify Condition`)) AS Month, fnInt(DAY(v.`Recertify Condition`)) AS Day, fnInt(YEAR(v.`Recertify Condition`)) AS Year
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.`Ongoing Condition` AND v.`Recertify Condition` BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   ORDER BY v.`Recertify Condition`, v.`List As`;
END$$

-- Seniority anniversaries in the months of @year; @seniority_mask as the window's boxes set it: bit n picks
-- n years up to 5 (bit 0 the year of hire, New hire), bit n + 1 beyond (2048 = 10 years); all bits (or none sent) = every one,
-- 0 (no box ticked) = none.
CREATE OR REPLACE PROCEDURE spEmployeeListSeniority(IN p_batch_id INT, IN p_start_month INT, IN p_stop_month INT, IN p_year INT, IN p_seniority_mask INT)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Person, v.`Seniority Begins`, fnInt(MONTH(v.`Seniority Begins`)) AS Month,
         fnInt(DAY(v.`Seniority Begins`)) AS Day, fnInt(p_year) AS Year, fnInt(p_year - YEAR(v.`Seniority Begins`)) AS Years
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.EmployeeID IS NOT NULL AND v.`Seniority Begins` IS NOT NULL AND MONTH(v.`Seniority Begins`) BETWEEN p_start_month AND p_stop_month
     AND p_year >= YEAR(v.`Seniority Begins`)
     AND (COALESCE(p_seniority_mask, 2147483647) = 2147483647
          OR (p_seniority_mask & (1 << (p_year - YEAR(v.`Seniority Begins`) + (p_year - YEAR(v.`Seniority Begins`) > 5)))) <> 0)
   ORDER BY MONTH(v.`Seniority Begins`), DAY(v.`Seniority Begins`), v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeListTerminated(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT v.EmployeeID, v.`List As` AS Employee, v.`Employee Number`, v.`Terminated`, v.Rehire, v.TerminationReasonID AS ReasonID, v.Reason,
         v.`Reason for Termination`, v.Department, v.Division, v.Location, v.Manager, v.`Seniority Begins`
    FROM vwPersonAll v JOIN TempX t ON t.X = v.PersonID AND t.BatchID = p_batch_id
   WHERE v.`Terminated` BETWEEN fnDayToDate(p_start_day) AND fnDayToDate(p_stop_day)
   ORDER BY v.`Terminated`, v.`List As`;
END$$

-- Active employees counted by the sections asked for.
CREATE OR REPLACE PROCEDURE spEmployeeCountBySection(IN p_manager BOOL, IN p_location BOOL, IN p_department BOOL, IN p_division BOOL)
BEGIN
  SELECT IF(p_manager, v.Manager, '') AS Manager, IF(p_location, v.Location, '') AS Location,
         IF(p_department, v.Department, '') AS Department, IF(p_division, v.Division, '') AS Division, fnInt(COUNT(*)) AS `Count`
    FROM vwPersonAll v WHERE v.EmployeeID IS NOT NULL AND v.`Active Employee`
   GROUP BY 1, 2, 3, 4 ORDER BY 1, 2, 3, 4;
END$$

-- EEO-1 counts of the employees on the payroll in the period (hired by its end, not terminated
-- before its start), at a location or all: rows 1-10 the job categories, 11 the total, 12 the
-- previously reported total (LocationRaceEEO); columns "<EEO column>.M|F" (Race.Report Column)
-- and "T"; every cell is given.
CREATE OR REPLACE PROCEDURE spEmployeeCountEEO2(IN p_start INT, IN p_stop INT, IN p_location_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPeopleEEO AS
  SELECT fnPeopleEEOJobCategory(v.EmployeeID) AS Category, r.`Report Column` AS Eeo, v.Male
    FROM vwPersonAll v JOIN Race r ON r.RaceID = v.RaceID
   WHERE v.EmployeeID IS NOT NULL AND (p_location_id IS NULL OR v.LocationID = p_location_id)
     AND COALESCE(v.DOH, v.`Seniority Begins`, '1753-01-01') <= fnDayToDate(p_stop)
     AND (v.`Terminated` IS NULL OR v.`Terminated` >= fnDayToDate(p_start))
     AND r.`Report Column` BETWEEN 0 AND 6;
  WITH RECURSIVE n AS (SELECT 1 AS RowID UNION ALL SELECT RowID + 1 FROM n WHERE RowID < 12),
       e AS (SELECT 0 AS Eeo UNION ALL SELECT Eeo + 1 FROM e WHERE Eeo < 6),
       c AS (SELECT e.Eeo, s.Male, CONCAT(e.Eeo, '.', IF(s.Male, 'M', 'F')) AS Col, e.Eeo * 2 + s.Male AS Ord
               FROM e CROSS JOIN (SELECT 0 AS Male UNION ALL SELECT 1) s
             UNION ALL SELECT NULL, NULL, 'T', 99)
  SELECT fnInt(n.RowID) AS `Row`, c.Col AS `Column`,
         fnInt(IF(n.RowID = 12,
           (SELECT COALESCE(SUM(l.`Previous Count`), 0) FROM LocationRaceEEO l
             WHERE (p_location_id IS NULL OR l.LocationID = p_location_id) AND (c.Eeo IS NULL OR (l.RaceID = c.Eeo AND l.Male = c.Male))),
           (SELECT COUNT(*) FROM tmpPeopleEEO t
             WHERE (n.RowID = 11 OR t.Category = n.RowID) AND (c.Eeo IS NULL OR (t.Eeo = c.Eeo AND t.Male = c.Male))))) AS `Count`
    FROM n CROSS JOIN c
   ORDER BY n.RowID, c.Ord;
  DROP TEMPORARY TABLE tmpPeopleEEO;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCountEEOList(IN p_start INT, IN p_stop INT, IN p_location_id INT)
BEGIN
  SELECT v.`List As` AS Employee, v.Location, v.Race, CAST(IF(v.Male, 'Male', 'Female') AS CHAR(6)) AS Sex, v.`Job Title`, v.DOH, v.`Terminated`
    FROM vwPersonAll v
   WHERE v.EmployeeID IS NOT NULL AND (p_location_id IS NULL OR v.LocationID = p_location_id)
     AND COALESCE(v.DOH, v.`Seniority Begins`, '1753-01-01') <= fnDayToDate(p_stop)
     AND (v.`Terminated` IS NULL OR v.`Terminated` >= fnDayToDate(p_start))
   ORDER BY v.Location, v.Race, v.`List As`;
END$$

-- Employment statuses of an employee over time

CREATE OR REPLACE PROCEDURE spPeopleSetCurrentStatus(IN p_employee_id INT)
BEGIN
  UPDATE Employee SET EmploymentStatusID = COALESCE((SELECT StatusID FROM EmployeeStatus WHERE EmployeeID = p_employee_id AND Day <= NOW()
                                                     ORDER BY Day DESC LIMIT 1), EmploymentStatusID)
   WHERE EmployeeID = p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeStatusInsert(IN p_employee_id INT, IN p_status_id INT, IN p_day_past_1900 INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeStatus (EmployeeID, StatusID, Day) VALUES (p_employee_id, p_status_id, fnPeopleDay(p_day_past_1900));
  SET p_item_id = LAST_INSERT_ID();
  CALL spPeopleSetCurrentStatus(p_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeStatusUpdate(IN p_item_id INT, IN p_status_id INT, IN p_day_past_1900 INT)
BEGIN
  UPDATE EmployeeStatus SET StatusID = p_status_id, Day = fnPeopleDay(p_day_past_1900) WHERE ItemID = p_item_id;
  CALL spPeopleSetCurrentStatus((SELECT EmployeeID FROM EmployeeStatus WHERE ItemID = p_item_id));
END$$

CREATE OR REPLACE PROCEDURE spEmployeeStatusDelete(IN p_item_id INT)
BEGIN
  DECLARE v_employee_id INT DEFAULT (SELECT EmployeeID FROM EmployeeStatus WHERE ItemID = p_item_id);
  DELETE FROM EmployeeStatus WHERE ItemID = p_item_id;
  CALL spPeopleSetCurrentStatus(v_employee_id);
END$$

CREATE OR REPLACE PROCEDURE spPeopleStatusRows(IN p_item_id INT, IN p_employee_id INT, IN p_start DATETIME, IN p_stop DATETIME)
BEGIN
  SELECT s.ItemID, s.StatusID, s.Day AS `Date`, s.EmployeeID, CAST(fnPeopleLookup('employment status', s.StatusID) AS CHAR(50)) AS Status,
         fnBool(e.`Terminated` IS NOT NULL AND s.Day >= e.`Terminated`) AS `Terminated`, fnPersonListAs(s.EmployeeID) AS Employee
    FROM EmployeeStatus s JOIN Employee e ON e.EmployeeID = s.EmployeeID
   WHERE (p_item_id IS NULL OR s.ItemID = p_item_id) AND (p_employee_id IS NULL OR s.EmployeeID = p_employee_id)
     AND (p_start IS NULL OR s.Day >= p_start) AND (p_stop IS NULL OR s.Day <= p_stop)
   ORDER BY Employee, s.Day;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeStatusSelect(IN p_item_id INT)
BEGIN
  CALL spPeopleStatusRows(p_item_id, NULL, NULL, NULL);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeStatusList(IN p_employee_id INT, IN p_start_date DATETIME, IN p_stop_date DATETIME)
BEGIN
  CALL spPeopleStatusRows(NULL, p_employee_id, p_start_date, p_stop_date);
END$$

DELIMITER ;
