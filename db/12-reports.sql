-- Reports: person batches (TempX), saved filters and the filter criteria that fill batches,
-- exports (spExportX runs an export's own SQL), report templates 1 to 4, custom reports,
-- cached documents, report column lists and mail merge (MariaDB dialect, database IHR).

-- A batch is a set of ids (mostly person ids) kept under a random id for one report or list.
CREATE TABLE IF NOT EXISTS TempX (
  BatchID INT NOT NULL,
  X INT NOT NULL,
  Y INT NULL,
  PRIMARY KEY (BatchID, X)
);

CREATE TABLE IF NOT EXISTS Filter (
  FilterID INT AUTO_INCREMENT PRIMARY KEY,
  TypeID INT NOT NULL,
  Filter VARCHAR(50) NOT NULL,
  Active BOOL NULL,
  Stream LONGBLOB NOT NULL,
  CONSTRAINT IX_Filter_Name UNIQUE (TypeID, Filter),
  CONSTRAINT CK_Filter_NameRequired CHECK (Filter <> '')
);

-- What a filter criterion tests: for each kind (P person field, B benefit field, C custom field,
-- L leave field) and field id, a SELECT giving PersonID and Value (L also UsedID and EarnedID).
-- It may use @filter_benefit_id and @filter_field_id. Each area adds the fields of its tables.
CREATE TABLE IF NOT EXISTS FilterField (
  Kind CHAR(1) NOT NULL,
  FieldID INT NOT NULL,
  Source TEXT NOT NULL,
  PRIMARY KEY (Kind, FieldID)
);
INSERT IGNORE INTO FilterField (Kind, FieldID, Source) VALUES
  ('P', 2, 'SELECT PersonID, `First Name` AS Value FROM Person'),
  ('P', 3, 'SELECT PersonID, `Middle Name` AS Value FROM Person'),
  ('P', 4, 'SELECT PersonID, `Last Name` AS Value FROM Person'),
  ('P', 5, 'SELECT PersonID, Suffix AS Value FROM Person'),
  ('P', 1003, 'SELECT PersonID, PersonID AS Value FROM Person'),
  ('P', 1029, 'SELECT s.EmployeeID AS PersonID, m.EmployeeID AS Value FROM Employee s JOIN Employee m ON fnIsSuperior(m.EmployeeID, s.EmployeeID)'),
  ('P', 52, 'SELECT EmployeeID AS PersonID, ManagerID AS Value FROM Employee'),
  ('P', 53, 'SELECT EmployeeID AS PersonID, DivisionID AS Value FROM Employee'),
  ('P', 54, 'SELECT EmployeeID AS PersonID, LocationID AS Value FROM Employee'),
  ('P', 55, 'SELECT EmployeeID AS PersonID, DepartmentID AS Value FROM Employee'),
  ('P', 71, 'SELECT EmployeeID AS PersonID, Active AS Value FROM Employee');

CREATE TABLE IF NOT EXISTS ReportTemplate (
  TemplateID INT AUTO_INCREMENT PRIMARY KEY,
  TemplateName VARCHAR(50) NOT NULL,
  NoManager BOOL NOT NULL DEFAULT 0,
  ManagerID INT NULL,
  DivisionID INT NULL,
  DepartmentID INT NULL,
  LocationID INT NULL,
  ShiftID INT NULL,
  EmploymentStatusID INT NULL,
  Advanced BOOL NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS ReportTemplateField (
  TemplateID INT NOT NULL,
  FieldID INT NOT NULL,
  `Order` INT AUTO_INCREMENT NOT NULL UNIQUE,
  PRIMARY KEY (TemplateID, FieldID),
  CONSTRAINT FK_ReportTemplateField_ReportTemplate FOREIGN KEY (TemplateID) REFERENCES ReportTemplate (TemplateID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS ReportTemplateAdvanced (
  TemplateID INT NOT NULL,
  PersonID INT NOT NULL,
  PRIMARY KEY (TemplateID, PersonID),
  CONSTRAINT FK_ReportTemplateAdvanced_ReportTemplate FOREIGN KEY (TemplateID) REFERENCES ReportTemplate (TemplateID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS ReportTemplate2 (
  TemplateID INT AUTO_INCREMENT PRIMARY KEY,
  Template VARCHAR(50) NOT NULL,
  `Fields Stream` LONGBLOB NOT NULL,
  CONSTRAINT IX_ReportTemplate2_Template UNIQUE (Template),
  CONSTRAINT CK_ReportTemplate2_TemplateNotBlank CHECK (Template <> '')
);

-- Reports a client has added, run through their own stored procedure and layout.
CREATE TABLE IF NOT EXISTS ReportCustom (
  ReportID INT AUTO_INCREMENT PRIMARY KEY,
  Report VARCHAR(50) NOT NULL,
  Instructions VARCHAR(4000) NOT NULL DEFAULT '',
  `Order` INT NOT NULL DEFAULT 0,
  `Filter Form Mask` INT NOT NULL DEFAULT 0,
  `RPT Relative Path` VARCHAR(260) NOT NULL DEFAULT '',
  `Stored Proc` VARCHAR(128) NOT NULL,
  `Other Parameters` VARCHAR(4000) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS DocumentCache (
  DocumentID INT AUTO_INCREMENT PRIMARY KEY,
  Document VARCHAR(50) NOT NULL,
  Subfolder VARCHAR(50) NOT NULL,
  Path VARCHAR(50) NOT NULL,
  EmployeeID INT NULL
);

-- The columns a custom report on a list procedure can show; each area adds the columns of its
-- own list procedures under the name of the procedure that lists them (e.g. spEmployeeLeaveList2Columns).
CREATE TABLE IF NOT EXISTS ReportColumn (
  Report VARCHAR(128) NOT NULL,
  colID INT NOT NULL,
  Name VARCHAR(128) NOT NULL,
  Caption VARCHAR(128) NOT NULL,
  Example VARCHAR(128) NOT NULL DEFAULT '',
  `Group` VARCHAR(50) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Report, colID)
);

-- Rows a mail merge document reads; the program empties and fills it before each merge.
CREATE TABLE IF NOT EXISTS MailMerge (
  Title VARCHAR(50) NULL,
  `First Name` VARCHAR(50) NULL,
  `Middle Name` VARCHAR(50) NULL,
  `Last Name` VARCHAR(50) NULL,
  Suffix VARCHAR(50) NULL,
  `List As` VARCHAR(400) NULL,
  `Work Email` VARCHAR(50) NULL,
  `Work Phone` VARCHAR(50) NULL,
  `Home Address` VARCHAR(50) NULL,
  `Home Address (cont.)` VARCHAR(50) NULL,
  `Home City` VARCHAR(50) NULL,
  `Home State` VARCHAR(50) NULL,
  `Home ZIP` VARCHAR(50) NULL,
  `Home Country` VARCHAR(50) NULL,
  Department VARCHAR(50) NULL,
  Division VARCHAR(50) NULL,
  Location VARCHAR(50) NULL,
  Position VARCHAR(50) NULL
);
CREATE OR REPLACE VIEW MailMergeEmpty AS SELECT * FROM MailMerge WHERE 1 = 0;

-- Columns of the tables db/00 creates that the procedures here keep.
ALTER TABLE Export ADD COLUMN IF NOT EXISTS `SQL` LONGTEXT NULL;
ALTER TABLE ReportTemplate4
  ADD COLUMN IF NOT EXISTS Tag INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Fields Stream` LONGBLOB NULL,
  ADD CONSTRAINT IX_ReportTemplate4_Template UNIQUE IF NOT EXISTS (Template),
  ADD CONSTRAINT IF NOT EXISTS CK_ReportTemplate4_TemplateNotBlank CHECK (Template <> '');


-- People as the person pickers and finders list them. The people area (db/20) replaces this view
-- with one over its full person record; this form uses the columns db/00 creates.
CREATE OR REPLACE VIEW vwPersonListItem AS
SELECT p.PersonID, p.`List As`, TRIM(CONCAT_WS(' ', p.`First Name`, p.`Last Name`)) AS `Full Name`,
       p.`First Name`, p.`Last Name`, CAST('' AS CHAR(50)) AS SSN, CAST(NULL AS DATETIME) AS DOB,
       CAST('' AS CHAR(50)) AS `Employee Number`,
       fnInt(IF(e.EmployeeID IS NULL, 0, 1)) AS `Role Mask`, fnInt(IF(e.Active = 1, 1, 0)) AS `Active Role Mask`,
       CAST('' AS CHAR(50)) AS `Home Address`, CAST('' AS CHAR(50)) AS `Home Address (cont.)`, CAST('' AS CHAR(50)) AS `Home City`,
       CAST('' AS CHAR(50)) AS `Home State`, CAST('' AS CHAR(50)) AS `Home ZIP`, CAST('' AS CHAR(50)) AS `Home Country`
  FROM Person p LEFT JOIN Employee e ON e.EmployeeID = p.PersonID;

-- Languages people speak (people area); created here because the language filter lists them.
CREATE TABLE IF NOT EXISTS Language (
  LanguageID INT AUTO_INCREMENT PRIMARY KEY,
  Language VARCHAR(50) NOT NULL,
  CONSTRAINT IX_Language_Language UNIQUE (Language)
);

CREATE TABLE IF NOT EXISTS LanguageProficiency (
  ProficiencyID INT AUTO_INCREMENT PRIMARY KEY,
  Proficiency VARCHAR(50) NOT NULL,
  Level INT NOT NULL DEFAULT 0,
  Flags INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS PersonXLanguage (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  LanguageID INT NOT NULL,
  ProficiencyID INT NOT NULL,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT IX_PersonXLanguage_PersonIDLanguageID UNIQUE (PersonID, LanguageID),
  CONSTRAINT FK_PersonXLanguage_Language FOREIGN KEY (LanguageID) REFERENCES Language (LanguageID),
  CONSTRAINT FK_PersonXLanguage_LanguageProficiency FOREIGN KEY (ProficiencyID) REFERENCES LanguageProficiency (ProficiencyID)
);

-- Equipment (equipment area); created here because the equipment filter lists it.
CREATE TABLE IF NOT EXISTS EquipmentType (
  TypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  Flags INT NOT NULL DEFAULT 0,
  `Column Mask` INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Equipment (
  EquipmentID INT AUTO_INCREMENT PRIMARY KEY,
  Description VARCHAR(50) NOT NULL,
  Manufacturer VARCHAR(50) NOT NULL DEFAULT '',
  `Serial Number` VARCHAR(50) NOT NULL DEFAULT '',
  Model VARCHAR(50) NOT NULL DEFAULT '',
  Make VARCHAR(50) NOT NULL DEFAULT '',
  `Service Tag` VARCHAR(50) NOT NULL DEFAULT '',
  `Last Serviced Date` DATETIME NULL,
  Note TEXT NOT NULL DEFAULT '',
  `Purchase Date` DATETIME NULL,
  `Purchase Price` DECIMAL(19,4) NULL,
  EmployeeID INT NULL,
  `Checked Out Date` DATETIME NULL,
  `Due Date` DATETIME NULL,
  CheckedOutByEmployeeID INT NULL,
  `Returned Date` DATETIME NULL,
  ReturnedByEmployeeID INT NULL,
  `Last Price` DECIMAL(19,4) NULL,
  `Last Price Date` DATETIME NULL,
  Pin VARCHAR(50) NOT NULL DEFAULT '',
  SIMM VARCHAR(50) NOT NULL DEFAULT '',
  IMEI VARCHAR(50) NOT NULL DEFAULT '',
  Service VARCHAR(50) NOT NULL DEFAULT '',
  Accessories TEXT NOT NULL DEFAULT '',
  `Service Start` DATETIME NULL,
  Expiration DATETIME NULL,
  TypeID INT NOT NULL,
  Issuer VARCHAR(50) NOT NULL DEFAULT '',
  `Name on Card` VARCHAR(50) NOT NULL DEFAULT '',
  Number VARCHAR(50) NOT NULL DEFAULT '',
  CVV VARCHAR(50) NOT NULL DEFAULT '',
  `Purchase Limit` DECIMAL(19,4) NULL,
  `Daily Limit` DECIMAL(19,4) NULL,
  `Total Limit` DECIMAL(19,4) NULL,
  `Billing Address` VARCHAR(50) NOT NULL DEFAULT '',
  `Billing Address (cont.)` VARCHAR(50) NOT NULL DEFAULT '',
  `Billing City` VARCHAR(50) NOT NULL DEFAULT '',
  `Billing State / Region` VARCHAR(50) NOT NULL DEFAULT '',
  `Billing ZIP / Postal Code` VARCHAR(50) NOT NULL DEFAULT '',
  VIN VARCHAR(50) NOT NULL DEFAULT '',
  Year INT NULL,
  IP TEXT NOT NULL DEFAULT '',
  OS TEXT NOT NULL DEFAULT '',
  CPU TEXT NOT NULL DEFAULT '',
  RAM TEXT NOT NULL DEFAULT '',
  HD TEXT NOT NULL DEFAULT '',
  HD2 TEXT NOT NULL DEFAULT '',
  Role TEXT NOT NULL DEFAULT '',
  `Service Pack` TEXT NOT NULL DEFAULT '',
  Location TEXT NOT NULL DEFAULT '',
  `Serial Number (2)` TEXT NOT NULL DEFAULT '',
  UICC TEXT NOT NULL DEFAULT '',
  Provider TEXT NOT NULL DEFAULT '',
  `Product Key` TEXT NOT NULL DEFAULT '',
  User1 TEXT NOT NULL DEFAULT '', User2 TEXT NOT NULL DEFAULT '', User3 TEXT NOT NULL DEFAULT '',
  User4 TEXT NOT NULL DEFAULT '', User5 TEXT NOT NULL DEFAULT '', User6 TEXT NOT NULL DEFAULT '',
  User7 TEXT NOT NULL DEFAULT '', User8 TEXT NOT NULL DEFAULT '', User9 TEXT NOT NULL DEFAULT '',
  CONSTRAINT IX_Equipment_Description UNIQUE (Description),
  CONSTRAINT FK_Equipment_EquipmentType FOREIGN KEY (TypeID) REFERENCES EquipmentType (TypeID)
);
CREATE OR REPLACE VIEW vwEquipmentSelect AS
SELECT q.*, fnPersonListAs(q.EmployeeID) AS Employee, fnPersonListAs(q.CheckedOutByEmployeeID) AS `Checked Out By`,
       fnPersonListAs(q.ReturnedByEmployeeID) AS `Returned By`, t.Type, t.Flags AS `Type Flags`, t.`Column Mask`
  FROM Equipment q JOIN EquipmentType t ON t.TypeID = q.TypeID;

DELIMITER $$

-- Batches

CREATE OR REPLACE PROCEDURE spAdminGetNextRandom(OUT p_r INT)
BEGIN
  SET p_r = FLOOR(RAND() * 4294967294) - 2147483647;
END$$

CREATE OR REPLACE PROCEDURE spBatchClone(IN p_old_batch_id INT, OUT p_new_batch_id INT)
BEGIN
  CALL spAdminGetNextRandom(p_new_batch_id);
  INSERT INTO TempX (BatchID, X, Y) SELECT p_new_batch_id, X, Y FROM TempX WHERE BatchID = p_old_batch_id;
END$$

CREATE OR REPLACE PROCEDURE spTempXDelete(IN p_batch_id INT)
BEGIN
  DELETE FROM TempX WHERE BatchID = p_batch_id;
END$$

CREATE OR REPLACE PROCEDURE spTempXCount(IN p_batch_id INT, OUT p_count INT)
BEGIN
  SELECT COUNT(*) INTO p_count FROM TempX WHERE BatchID = p_batch_id;
END$$

CREATE OR REPLACE PROCEDURE spTempXList(IN p_batch_id INT, IN p_alphabetize BOOL)
BEGIN
  SELECT t.X, t.Y FROM TempX t WHERE t.BatchID = p_batch_id
   ORDER BY IF(COALESCE(p_alphabetize, 0), fnPersonListAs(t.X), ''), t.X;
END$$

CREATE OR REPLACE PROCEDURE spTempXList2(IN p_batch_id INT)
BEGIN
  SELECT fnPersonListAs(t.X) AS `List As`, t.X AS PersonID FROM TempX t WHERE t.BatchID = p_batch_id ORDER BY `List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatch(IN p_batch_id INT, IN p_person_id INT)
BEGIN
  INSERT IGNORE INTO TempX (BatchID, X) VALUES (p_batch_id, p_person_id);
END$$

-- Employees by organisation; each given criterion narrows the set.
CREATE OR REPLACE PROCEDURE spPersonListPrepareBatch2(IN p_batch_id INT, IN p_manager_id INT, IN p_no_manager BOOL, IN p_department_id INT,
  IN p_division_id INT, IN p_shift_id INT, IN p_employee_id INT, IN p_location_id INT, IN p_employment_status_id INT, IN p_active BOOL)
BEGIN
  SET @batch_sql = CONCAT('INSERT IGNORE INTO TempX (BatchID, X) SELECT ?, e.EmployeeID FROM Employee e WHERE 1 = 1',
    IF(p_manager_id IS NULL, '', ' AND e.ManagerID = @batch_manager_id'),
    IF(COALESCE(p_no_manager, 0), ' AND e.ManagerID IS NULL', ''),
    IF(p_department_id IS NULL, '', ' AND e.DepartmentID = @batch_department_id'),
    IF(p_division_id IS NULL, '', ' AND e.DivisionID = @batch_division_id'),
    IF(p_shift_id IS NULL, '', ' AND e.ShiftID = @batch_shift_id'),
    IF(p_employee_id IS NULL, '', ' AND e.EmployeeID = @batch_employee_id'),
    IF(p_location_id IS NULL, '', ' AND e.LocationID = @batch_location_id'),
    IF(p_employment_status_id IS NULL, '', ' AND e.EmploymentStatusID = @batch_status_id'),
    IF(p_active IS NULL, '', ' AND e.Active = @batch_active'));
  SET @batch_manager_id = p_manager_id, @batch_department_id = p_department_id, @batch_division_id = p_division_id,
      @batch_shift_id = p_shift_id, @batch_employee_id = p_employee_id, @batch_location_id = p_location_id,
      @batch_status_id = p_employment_status_id, @batch_active = p_active, @batch_id = p_batch_id;
  PREPARE stmt FROM @batch_sql;
  EXECUTE stmt USING @batch_id;
  DEALLOCATE PREPARE stmt;
END$$

-- Every employee (active, inactive or both); @flags 1 keeps only managers.
CREATE OR REPLACE PROCEDURE spPersonListPrepareBatch3(IN p_batch_id INT, IN p_active BOOL, IN p_flags INT)
BEGIN
  INSERT IGNORE INTO TempX (BatchID, X)
  SELECT p_batch_id, e.EmployeeID FROM Employee e
   WHERE (p_active IS NULL OR e.Active = p_active)
     AND (COALESCE(p_flags, 0) & 1 = 0 OR EXISTS (SELECT * FROM Employee s WHERE s.ManagerID = e.EmployeeID));
END$$

-- The current user's subordinates (direct, or all levels unless @exclude_indirect), optionally the
-- user and the user's coworkers (same manager).
CREATE OR REPLACE PROCEDURE spEmployeeBatchSubordinates(IN p_include_user BOOL, IN p_include_coworkers BOOL, IN p_batch_id INT,
  IN p_active BOOL, IN p_exclude_indirect BOOL, IN p_include_delegates BOOL)
BEGIN
  DECLARE v_me INT DEFAULT fnCurrentPersonID();
  DECLARE v_manager INT DEFAULT (SELECT ManagerID FROM Employee WHERE EmployeeID = v_me);
  INSERT IGNORE INTO TempX (BatchID, X)
  SELECT p_batch_id, e.EmployeeID FROM Employee e
   WHERE (p_active IS NULL OR e.Active = p_active)
     AND ((COALESCE(p_include_user, 0) AND e.EmployeeID = v_me)
       OR (COALESCE(p_include_coworkers, 0) AND e.ManagerID = v_manager AND e.EmployeeID <> v_me)
       OR e.ManagerID = v_me
       OR (NOT COALESCE(p_exclude_indirect, 0) AND fnIsSuperior(v_me, e.EmployeeID)));
END$$

-- Employees linked to a Windows or SQL login.
CREATE OR REPLACE PROCEDURE spEmployeeBatchWindowsUsers(IN p_batch_id INT)
BEGIN
  INSERT IGNORE INTO TempX (BatchID, X) SELECT p_batch_id, EmployeeID FROM Employee WHERE SID IS NOT NULL;
END$$

-- A client's own narrowing of a batch; nothing by default.
CREATE OR REPLACE PROCEDURE spEmployeeBatchCustom(IN p_batch_id INT, IN p_custom INT)
BEGIN
END$$

-- Filter criteria: @operation is FilterCriterionOperationEnum, the condition on s.Value.
CREATE OR REPLACE FUNCTION fnFilterCondition(p_operation INT) RETURNS VARCHAR(200) DETERMINISTIC
BEGIN
  RETURN CASE p_operation
    WHEN 1 THEN 's.Value <=> @filter_value'
    WHEN 2 THEN 'NOT (s.Value <=> @filter_value)'
    WHEN 4 THEN 's.Value LIKE CONCAT(''%'', @filter_value, ''%'')'
    WHEN 8 THEN 'COALESCE(s.Value, '''') NOT LIKE CONCAT(''%'', @filter_value, ''%'')'
    WHEN 16 THEN 's.Value BETWEEN @filter_value AND @filter_limit'
    WHEN 32 THEN 's.Value < @filter_value'
    WHEN 64 THEN 's.Value <= @filter_value'
    WHEN 128 THEN 's.Value > @filter_value'
    WHEN 256 THEN 's.Value >= @filter_value'
    WHEN 512 THEN 's.Value <> 0'
    WHEN 1024 THEN 'COALESCE(s.Value, 0) = 0'
    WHEN 2048 THEN 's.Value <=> @filter_value'
    ELSE 's.Value <=> @filter_value' END;
END$$

-- Or adds the people who match to the batch, And keeps only those who match. Excludes (4096)
-- matches the people with no value equal to @value.
CREATE OR REPLACE PROCEDURE spFilterBatchPeople(IN p_kind CHAR(1), IN p_and BOOL, IN p_batch_id INT, IN p_field_id INT,
  IN p_operation INT, IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  DECLARE v_source TEXT DEFAULT (SELECT Source FROM FilterField WHERE Kind = p_kind AND FieldID = IF(p_kind = 'C', 0, p_field_id));
  DECLARE v_match TEXT;
  IF v_source IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'This field cannot be filtered on.', MYSQL_ERRNO = 50000;
  END IF;
  SET @filter_value = p_value, @filter_limit = p_limit, @filter_field_id = p_field_id, @filter_batch_id = p_batch_id;
  -- An integer or decimal custom field keeps its value as text: a number to compare with makes the test numeric.
  IF p_kind = 'C' AND (SELECT TypeID FROM CustomField WHERE FieldID = p_field_id) IN (1, 2) THEN
    SET @filter_value = p_value + 0, @filter_limit = p_limit + 0;
  END IF;
  IF p_operation = 4096 THEN
    SET v_match = CONCAT('SELECT p.PersonID FROM Person p WHERE p.PersonID NOT IN (SELECT s.PersonID FROM (', v_source,
      ') s WHERE s.PersonID IS NOT NULL AND s.Value <=> @filter_value)');
  ELSE
    SET v_match = CONCAT('SELECT s.PersonID FROM (', v_source, ') s WHERE ', fnFilterCondition(p_operation));
  END IF;
  IF p_and THEN
    SET @filter_sql = CONCAT('DELETE FROM TempX WHERE BatchID = @filter_batch_id AND X NOT IN (SELECT m.PersonID FROM (', v_match,
      ') m WHERE m.PersonID IS NOT NULL)');
  ELSE
    SET @filter_sql = CONCAT('INSERT IGNORE INTO TempX (BatchID, X) SELECT DISTINCT @filter_batch_id, m.PersonID FROM (', v_match,
      ') m WHERE m.PersonID IS NOT NULL');
  END IF;
  PREPARE stmt FROM @filter_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatchPAnd(IN p_batch_id INT, IN p_field_id INT, IN p_operation INT, IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  CALL spFilterBatchPeople('P', 1, p_batch_id, p_field_id, p_operation, p_value, p_limit);
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatchPOr(IN p_batch_id INT, IN p_field_id INT, IN p_operation INT, IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  CALL spFilterBatchPeople('P', 0, p_batch_id, p_field_id, p_operation, p_value, p_limit);
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatchCAnd(IN p_batch_id INT, IN p_field_id INT, IN p_operation INT, IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  CALL spFilterBatchPeople('C', 1, p_batch_id, p_field_id, p_operation, p_value, p_limit);
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatchCOr(IN p_batch_id INT, IN p_field_id INT, IN p_operation INT, IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  CALL spFilterBatchPeople('C', 0, p_batch_id, p_field_id, p_operation, p_value, p_limit);
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatchBAnd(IN p_batch_id INT, IN p_benefit_id INT, IN p_field_id INT, IN p_operation INT,
  IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  SET @filter_benefit_id = p_benefit_id;
  CALL spFilterBatchPeople('B', 1, p_batch_id, p_field_id, p_operation, p_value, p_limit);
END$$

CREATE OR REPLACE PROCEDURE spPersonListPrepareBatchBOr(IN p_batch_id INT, IN p_benefit_id INT, IN p_field_id INT, IN p_operation INT,
  IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000))
BEGIN
  SET @filter_benefit_id = p_benefit_id;
  CALL spFilterBatchPeople('B', 0, p_batch_id, p_field_id, p_operation, p_value, p_limit);
END$$

-- Leave criteria: with @batch_id the people who have matching leave; with the three batches the
-- people, the used leave items and the earned leave items that match.
CREATE OR REPLACE PROCEDURE spLeaveListPrepareBatch(IN p_and BOOL, IN p_batch_id INT, IN p_field_id INT, IN p_operation INT,
  IN p_value VARCHAR(4000), IN p_limit VARCHAR(4000), IN p_people_batch_id INT, IN p_used_batch_id INT, IN p_earned_batch_id INT)
BEGIN
  DECLARE v_source TEXT DEFAULT (SELECT Source FROM FilterField WHERE Kind = 'L' AND FieldID = p_field_id);
  DECLARE v_match TEXT;
  IF v_source IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'This field cannot be filtered on.', MYSQL_ERRNO = 50000;
  END IF;
  SET @filter_value = p_value, @filter_limit = p_limit;
  SET v_match = CONCAT('SELECT s.PersonID, s.UsedID, s.EarnedID FROM (', v_source, ') s WHERE ', fnFilterCondition(p_operation));
  IF p_batch_id IS NOT NULL THEN
    CALL spLeaveBatchApply(p_and, p_batch_id, v_match, 'PersonID');
  END IF;
  IF p_people_batch_id IS NOT NULL THEN
    CALL spLeaveBatchApply(p_and, p_people_batch_id, v_match, 'PersonID');
  END IF;
  IF p_used_batch_id IS NOT NULL THEN
    CALL spLeaveBatchApply(p_and, p_used_batch_id, v_match, 'UsedID');
  END IF;
  IF p_earned_batch_id IS NOT NULL THEN
    CALL spLeaveBatchApply(p_and, p_earned_batch_id, v_match, 'EarnedID');
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spLeaveBatchApply(IN p_and BOOL, IN p_batch_id INT, IN p_match TEXT, IN p_column VARCHAR(20))
BEGIN
  SET @filter_batch_id = p_batch_id;
  IF p_and THEN
    SET @filter_sql = CONCAT('DELETE FROM TempX WHERE BatchID = @filter_batch_id AND X NOT IN (SELECT m.', p_column, ' FROM (', p_match,
      ') m WHERE m.', p_column, ' IS NOT NULL)');
  ELSE
    SET @filter_sql = CONCAT('INSERT IGNORE INTO TempX (BatchID, X) SELECT DISTINCT @filter_batch_id, m.', p_column, ' FROM (', p_match,
      ') m WHERE m.', p_column, ' IS NOT NULL');
  END IF;
  PREPARE stmt FROM @filter_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
END$$

CREATE OR REPLACE PROCEDURE spLeaveListPrepareBatchAnd(IN p_batch_id INT, IN p_field_id INT, IN p_operation INT, IN p_value VARCHAR(4000),
  IN p_limit VARCHAR(4000), IN p_people_batch_id INT, IN p_used_batch_id INT, IN p_earned_batch_id INT)
BEGIN
  CALL spLeaveListPrepareBatch(1, p_batch_id, p_field_id, p_operation, p_value, p_limit, p_people_batch_id, p_used_batch_id, p_earned_batch_id);
END$$

CREATE OR REPLACE PROCEDURE spLeaveListPrepareBatchOr(IN p_batch_id INT, IN p_field_id INT, IN p_operation INT, IN p_value VARCHAR(4000),
  IN p_limit VARCHAR(4000), IN p_people_batch_id INT, IN p_used_batch_id INT, IN p_earned_batch_id INT)
BEGIN
  CALL spLeaveListPrepareBatch(0, p_batch_id, p_field_id, p_operation, p_value, p_limit, p_people_batch_id, p_used_batch_id, p_earned_batch_id);
END$$

-- Saved filters

CREATE OR REPLACE PROCEDURE spFilterInsert(IN p_type_id INT, IN p_filter VARCHAR(50), IN p_active BOOL, IN p_stream LONGBLOB, OUT p_filter_id INT)
BEGIN
  INSERT INTO Filter (TypeID, Filter, Active, Stream) VALUES (p_type_id, p_filter, p_active, p_stream);
  SET p_filter_id = LAST_INSERT_ID();
  CALL spAuditWrite(42, 4, 'Filter added', NULL, p_filter);
END$$

CREATE OR REPLACE PROCEDURE spFilterUpdate(IN p_filter_id INT, IN p_filter VARCHAR(50), IN p_active BOOL, IN p_stream LONGBLOB)
BEGIN
  UPDATE Filter SET Filter = p_filter, Active = p_active, Stream = p_stream WHERE FilterID = p_filter_id;
  CALL spAuditWrite(42, 2, 'Filter changed', NULL, p_filter);
END$$

CREATE OR REPLACE PROCEDURE spFilterDelete(IN p_filter_id INT)
BEGIN
  SET @audit_text = (SELECT `Filter` FROM `Filter` WHERE `FilterID` = p_filter_id);
  DELETE FROM Filter WHERE FilterID = p_filter_id;
  CALL spAuditWrite(42, 8, 'Filter deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spFilterList(IN p_type_id INT)
BEGIN
  SELECT Filter, FilterID FROM Filter WHERE TypeID = p_type_id ORDER BY Filter;
END$$

CREATE OR REPLACE PROCEDURE spFilterSelect(IN p_filter_id INT)
BEGIN
  SELECT FilterID, Filter, Active, Stream FROM Filter WHERE FilterID = p_filter_id;
END$$

-- Exports: the user's SQL is kept with the export and run by spExportX with the batch and the
-- period as the variables @batch_id, @x_start_day_0512 and @x_stop_day_0512.

CREATE OR REPLACE PROCEDURE spExportInsert(IN p_sql2 LONGTEXT, IN p_sql VARCHAR(3500), IN p_interface VARCHAR(50), IN p_seperator CHAR(1),
  IN p_print_column_headers BOOL, IN p_surround_each_field_with_quotes BOOL, IN p_show_filter BIGINT, OUT p_export_id INT)
BEGIN
  INSERT INTO Export (Interface, seperator, `Print Column Headers`, `Surround Each Field with Quotes`, `Show Filter`, `Can Delete`, `SQL`)
  VALUES (p_interface, p_seperator, p_print_column_headers, p_surround_each_field_with_quotes, p_show_filter <> 0, 1, COALESCE(p_sql2, p_sql));
  SET p_export_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spExportUpdate(IN p_export_id INT, IN p_interface VARCHAR(50), IN p_seperator CHAR(1),
  IN p_print_column_headers BOOL, IN p_surround_each_field_with_quotes BOOL, IN p_show_filter BIGINT)
BEGIN
  UPDATE Export SET Interface = p_interface, seperator = p_seperator, `Print Column Headers` = p_print_column_headers,
    `Surround Each Field with Quotes` = p_surround_each_field_with_quotes, `Show Filter` = p_show_filter <> 0
   WHERE ExportID = p_export_id;
END$$

CREATE OR REPLACE PROCEDURE spExportUpdateSql(IN p_export_id INT, IN p_sql2 LONGTEXT, IN p_sql VARCHAR(3500))
BEGIN
  UPDATE Export SET `SQL` = COALESCE(p_sql2, p_sql) WHERE ExportID = p_export_id;
END$$

CREATE OR REPLACE PROCEDURE spExportDelete(IN p_export_id INT)
BEGIN
  DELETE FROM Export WHERE ExportID = p_export_id AND `Can Delete` = 1;
END$$

CREATE OR REPLACE PROCEDURE spExportGetSQL(IN p_export_id INT, OUT p_sql LONGTEXT)
BEGIN
  SELECT COALESCE(`SQL`, '') INTO p_sql FROM Export WHERE ExportID = p_export_id;
END$$

CREATE OR REPLACE PROCEDURE spExportSelect(IN p_export_id INT)
BEGIN
  SELECT Interface, seperator, `Print Column Headers`, `Surround Each Field with Quotes`, `Show Filter`, ExportID, `Can Delete`
    FROM Export WHERE ExportID = p_export_id;
END$$

-- The program calls spExportX<id>; the server runs it as spExportX with @export_id = <id>.
CREATE OR REPLACE PROCEDURE spExportX(IN p_export_id INT, IN p_batch_id INT, IN p_x_start_day_0512 INT, IN p_x_stop_day_0512 INT)
BEGIN
  DECLARE v_sql LONGTEXT DEFAULT (SELECT `SQL` FROM Export WHERE ExportID = p_export_id);
  IF COALESCE(TRIM(v_sql), '') = '' THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'This export has no SQL.', MYSQL_ERRNO = 50000;
  END IF;
  SET @batch_id = p_batch_id, @x_start_day_0512 = p_x_start_day_0512, @x_stop_day_0512 = p_x_stop_day_0512;
  SET @export_sql = REPLACE(REPLACE(REPLACE(v_sql, 'dbo.', ''), '[', '`'), ']', '`');
  PREPARE stmt FROM @export_sql;
  EXECUTE stmt;
  DEALLOCATE PREPARE stmt;
END$$

-- Report templates (people lists: organisation criteria, fields and, when advanced, people)

CREATE OR REPLACE PROCEDURE spReportTemplateInsert(IN p_template_name VARCHAR(50), IN p_no_manager BOOL, IN p_manager_id INT,
  IN p_division_id INT, IN p_department_id INT, IN p_location_id INT, IN p_shift_id INT, IN p_employment_status_id INT,
  IN p_advanced_bit BOOL, OUT p_template_id INT)
BEGIN
  INSERT INTO ReportTemplate (TemplateName, NoManager, ManagerID, DivisionID, DepartmentID, LocationID, ShiftID, EmploymentStatusID, Advanced)
  VALUES (p_template_name, COALESCE(p_no_manager, 0), p_manager_id, p_division_id, p_department_id, p_location_id, p_shift_id,
    p_employment_status_id, COALESCE(p_advanced_bit, 0));
  SET p_template_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateUpdate(IN p_template_name VARCHAR(50), IN p_no_manager BOOL, IN p_manager_id INT,
  IN p_division_id INT, IN p_department_id INT, IN p_location_id INT, IN p_shift_id INT, IN p_employment_status_id INT,
  IN p_advanced_bit BOOL, IN p_template_id INT)
BEGIN
  UPDATE ReportTemplate SET TemplateName = p_template_name, NoManager = COALESCE(p_no_manager, 0), ManagerID = p_manager_id,
    DivisionID = p_division_id, DepartmentID = p_department_id, LocationID = p_location_id, ShiftID = p_shift_id,
    EmploymentStatusID = p_employment_status_id, Advanced = COALESCE(p_advanced_bit, 0)
   WHERE TemplateID = p_template_id;
  IF NOT COALESCE(p_advanced_bit, 0) THEN
    DELETE FROM ReportTemplateAdvanced WHERE TemplateID = p_template_id;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateDelete(IN p_template_id INT)
BEGIN
  DELETE FROM ReportTemplate WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateSelect(IN p_template_id INT)
BEGIN
  SELECT TemplateID, TemplateName, NoManager, ManagerID, DivisionID, DepartmentID, LocationID, ShiftID, EmploymentStatusID, Advanced
    FROM ReportTemplate WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateList()
BEGIN
  SELECT TemplateName, TemplateID FROM ReportTemplate ORDER BY TemplateName;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateFieldInsert(IN p_field_id INT, IN p_template_id INT)
BEGIN
  INSERT IGNORE INTO ReportTemplateField (TemplateID, FieldID) VALUES (p_template_id, p_field_id);
END$$

-- Without @field_id, every field of the template.
CREATE OR REPLACE PROCEDURE spReportTemplateFieldDelete(IN p_field_id INT, IN p_template_id INT)
BEGIN
  DELETE FROM ReportTemplateField WHERE TemplateID = p_template_id AND (p_field_id IS NULL OR FieldID = p_field_id);
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateFieldList(IN p_template_id INT)
BEGIN
  SELECT FieldID FROM ReportTemplateField WHERE TemplateID = p_template_id ORDER BY `Order`;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateAdvancedInsert(IN p_person_id INT, IN p_template_id INT)
BEGIN
  INSERT IGNORE INTO ReportTemplateAdvanced (TemplateID, PersonID) VALUES (p_template_id, p_person_id);
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateAdvancedDelete(IN p_person_id INT, IN p_template_id INT)
BEGIN
  DELETE FROM ReportTemplateAdvanced WHERE TemplateID = p_template_id AND (p_person_id IS NULL OR PersonID = p_person_id);
END$$

CREATE OR REPLACE PROCEDURE spReportTemplateAdvancedList(IN p_template_id INT)
BEGIN
  SELECT PersonID FROM ReportTemplateAdvanced WHERE TemplateID = p_template_id ORDER BY PersonID;
END$$

-- Report templates 2 (saved spreadsheets: the fields are kept serialized)

CREATE OR REPLACE PROCEDURE spReportTemplate2Insert(IN p_template VARCHAR(50), IN p_fields_stream LONGBLOB, OUT p_template_id INT)
BEGIN
  INSERT INTO ReportTemplate2 (Template, `Fields Stream`) VALUES (p_template, p_fields_stream);
  SET p_template_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate2Update(IN p_template_id INT, IN p_template VARCHAR(50), IN p_fields_stream LONGBLOB)
BEGIN
  UPDATE ReportTemplate2 SET Template = p_template, `Fields Stream` = p_fields_stream WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate2Delete(IN p_template_id INT)
BEGIN
  DELETE FROM ReportTemplate2 WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate2List()
BEGIN
  SELECT Template, TemplateID FROM ReportTemplate2 ORDER BY Template;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate2Select(IN p_template_id INT)
BEGIN
  SELECT TemplateID, Template, `Fields Stream` FROM ReportTemplate2 WHERE TemplateID = p_template_id;
END$$

-- Report templates 3 (custom reports, kept in ReportTemplate4): one basis can have a default.

CREATE OR REPLACE PROCEDURE spReportTemplate3Insert(IN p_template VARCHAR(50), IN p_flags INT, IN p_basis_id INT, IN p_parent_menu_id INT,
  IN p_tag INT, IN p_fields_stream LONGBLOB, OUT p_template_id INT)
BEGIN
  IF COALESCE(p_flags, 0) & 1 THEN
    UPDATE ReportTemplate4 SET Flags = Flags & ~1 WHERE BasisID = p_basis_id;
  END IF;
  INSERT INTO ReportTemplate4 (Template, Flags, BasisID, ParentMenuID, Tag, `Fields Stream`)
  VALUES (p_template, COALESCE(p_flags, 0), p_basis_id, COALESCE(p_parent_menu_id, 0), COALESCE(p_tag, 0), p_fields_stream);
  SET p_template_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3Update(IN p_template_id INT, IN p_template VARCHAR(50), IN p_flags INT, IN p_basis_id INT,
  IN p_parent_menu_id INT, IN p_tag INT, IN p_fields_stream LONGBLOB)
BEGIN
  IF COALESCE(p_flags, 0) & 1 THEN
    UPDATE ReportTemplate4 SET Flags = Flags & ~1 WHERE BasisID = p_basis_id AND TemplateID <> p_template_id;
  END IF;
  UPDATE ReportTemplate4 SET Template = p_template, Flags = COALESCE(p_flags, 0), BasisID = p_basis_id,
    ParentMenuID = COALESCE(p_parent_menu_id, 0), Tag = COALESCE(p_tag, 0), `Fields Stream` = p_fields_stream
   WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3UpdateNameAndParentMenuID(IN p_template_id INT, IN p_parent_menu_id INT, IN p_template VARCHAR(50))
BEGIN
  UPDATE ReportTemplate4 SET Template = p_template, ParentMenuID = p_parent_menu_id WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3Delete(IN p_template_id INT)
BEGIN
  DELETE FROM ReportTemplate4 WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3List(IN p_basis_id INT)
BEGIN
  SELECT Template, TemplateID, Flags, BasisID, ParentMenuID FROM ReportTemplate4 WHERE BasisID = p_basis_id ORDER BY Template;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3Select(IN p_template_id INT)
BEGIN
  SELECT TemplateID, Template, Flags, BasisID, ParentMenuID, `Fields Stream` FROM ReportTemplate4 WHERE TemplateID = p_template_id;
END$$

CREATE OR REPLACE PROCEDURE spReportTemplate3SelectDefault(IN p_basis_id INT)
BEGIN
  SELECT TemplateID, Template, Flags, BasisID, ParentMenuID, `Fields Stream` FROM ReportTemplate4
   WHERE BasisID = p_basis_id ORDER BY Flags & 1 DESC, TemplateID LIMIT 1;
END$$

-- Custom reports, cached documents, report columns, mail merge

CREATE OR REPLACE PROCEDURE spReportCustomList()
BEGIN
  SELECT ReportID, Report, Instructions, `Order`, `Filter Form Mask`, `RPT Relative Path`, `Stored Proc`, `Other Parameters`
    FROM ReportCustom ORDER BY `Order`, Report;
END$$

CREATE OR REPLACE PROCEDURE spReportCustomSelect(IN p_report_id INT)
BEGIN
  SELECT ReportID, Report, Instructions, `Order`, `Filter Form Mask`, `RPT Relative Path`, `Stored Proc`, `Other Parameters`
    FROM ReportCustom WHERE ReportID = p_report_id;
END$$

CREATE OR REPLACE PROCEDURE spDocumentCacheInsert(IN p_document VARCHAR(50), IN p_subfolder VARCHAR(50), IN p_path VARCHAR(50),
  IN p_employee_id INT, OUT p_document_id INT)
BEGIN
  INSERT INTO DocumentCache (Document, Subfolder, Path, EmployeeID) VALUES (p_document, p_subfolder, p_path, p_employee_id);
  SET p_document_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spDocumentCacheDelete(IN p_employee_id INT)
BEGIN
  DELETE FROM DocumentCache WHERE EmployeeID <=> p_employee_id;
END$$

CREATE OR REPLACE PROCEDURE spDocumentCacheList(IN p_employee_id INT)
BEGIN
  SELECT DocumentID, Document, Path, Subfolder, EmployeeID FROM DocumentCache
   WHERE EmployeeID <=> p_employee_id ORDER BY Subfolder, Document;
END$$

CREATE OR REPLACE PROCEDURE spReportColumnList(IN p_report VARCHAR(128))
BEGIN
  SELECT colID, Name, Caption, Example, `Group`, Flags FROM ReportColumn WHERE Report = p_report ORDER BY colID;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeCourseReportColumns() BEGIN CALL spReportColumnList('spEmployeeCourseReportColumns'); END$$
CREATE OR REPLACE PROCEDURE spEmployeeLeaveList2Columns() BEGIN CALL spReportColumnList('spEmployeeLeaveList2Columns'); END$$
CREATE OR REPLACE PROCEDURE spEmployeeReviewListReportColumns() BEGIN CALL spReportColumnList('spEmployeeReviewListReportColumns'); END$$
CREATE OR REPLACE PROCEDURE spEmployeeTimeExceptionsListReportColumns() BEGIN CALL spReportColumnList('spEmployeeTimeExceptionsListReportColumns'); END$$
CREATE OR REPLACE PROCEDURE spOccurrenceListReportColumns() BEGIN CALL spReportColumnList('spOccurrenceListReportColumns'); END$$
CREATE OR REPLACE PROCEDURE spPersonXContinuingEdSummaryReportColumns() BEGIN CALL spReportColumnList('spPersonXContinuingEdSummaryReportColumns'); END$$
CREATE OR REPLACE PROCEDURE spPersonXEducationContinuingReportColumns() BEGIN CALL spReportColumnList('spPersonXEducationContinuingReportColumns'); END$$
CREATE OR REPLACE PROCEDURE spPersonXTrainingSummaryReportColumns() BEGIN CALL spReportColumnList('spPersonXTrainingSummaryReportColumns'); END$$

CREATE OR REPLACE PROCEDURE spMailMergeEmpty()
BEGIN
  SELECT * FROM MailMergeEmpty;
END$$


-- Finders and lists of people, and the people of a batch who speak a language

-- With @flags 1 the people found go into a new batch returned in @batch_id; otherwise they are listed.
CREATE OR REPLACE PROCEDURE spPersonFind(IN p_first_name VARCHAR(50), IN p_last_name VARCHAR(50), IN p_ssn VARCHAR(50),
  IN p_employee_number VARCHAR(50), IN p_dob INT, IN p_role_mask INT, IN p_home_address VARCHAR(50), IN p_home_address2 VARCHAR(50),
  IN p_home_city VARCHAR(50), IN p_home_state VARCHAR(50), IN p_home_zip VARCHAR(50), IN p_home_country VARCHAR(50), IN p_flags INT, OUT p_batch_id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpPersonFind AS
  SELECT v.* FROM vwPersonListItem v
   WHERE (COALESCE(p_first_name, '') = '' OR v.`First Name` LIKE CONCAT(p_first_name, '%'))
     AND (COALESCE(p_last_name, '') = '' OR v.`Last Name` LIKE CONCAT(p_last_name, '%'))
     AND (COALESCE(p_ssn, '') = '' OR REPLACE(v.SSN, '-', '') LIKE CONCAT('%', REPLACE(p_ssn, '-', ''), '%'))
     AND (COALESCE(p_employee_number, '') = '' OR v.`Employee Number` = p_employee_number)
     AND (p_dob IS NULL OR p_dob <= -2147483647 OR p_dob >= 2147483647 OR v.DOB = fnDayToDate(p_dob))
     AND (COALESCE(p_role_mask, 0) = 0 OR (v.`Role Mask` & p_role_mask) <> 0)
     AND (COALESCE(p_home_address, '') = '' OR v.`Home Address` LIKE CONCAT(p_home_address, '%'))
     AND (COALESCE(p_home_address2, '') = '' OR v.`Home Address (cont.)` LIKE CONCAT(p_home_address2, '%'))
     AND (COALESCE(p_home_city, '') = '' OR v.`Home City` LIKE CONCAT(p_home_city, '%'))
     AND (COALESCE(p_home_state, '') = '' OR v.`Home State` LIKE CONCAT(p_home_state, '%'))
     AND (COALESCE(p_home_zip, '') = '' OR v.`Home ZIP` LIKE CONCAT(p_home_zip, '%'))
     AND (COALESCE(p_home_country, '') = '' OR v.`Home Country` LIKE CONCAT(p_home_country, '%'));
  IF COALESCE(p_flags, 0) & 1 THEN
    CALL spAdminGetNextRandom(p_batch_id);
    INSERT IGNORE INTO TempX (BatchID, X) SELECT p_batch_id, PersonID FROM tmpPersonFind;
  ELSE
    SELECT * FROM tmpPersonFind ORDER BY `List As`;
  END IF;
  DROP TEMPORARY TABLE tmpPersonFind;
END$$

-- One person, or the people whose roles (PersonRoleEnum) match: any of @role_or_mask, all of
-- @role_and_mask, none of @role_not_mask; each @active_role_* says to test the active roles instead.
CREATE OR REPLACE PROCEDURE spPersonListAsListItems(IN p_person_id INT, IN p_role_or_mask INT, IN p_role_and_mask INT, IN p_role_not_mask INT,
  IN p_active_role_or_mask BOOL, IN p_active_role_and_mask BOOL, IN p_active_role_not_mask BOOL)
BEGIN
  SELECT v.* FROM vwPersonListItem v
   WHERE (p_person_id IS NULL OR v.PersonID = p_person_id)
     AND (COALESCE(p_role_or_mask, 0) = 0 OR (IF(p_active_role_or_mask, v.`Active Role Mask`, v.`Role Mask`) & p_role_or_mask) <> 0)
     AND (COALESCE(p_role_and_mask, 0) = 0 OR (IF(p_active_role_and_mask, v.`Active Role Mask`, v.`Role Mask`) & p_role_and_mask) = p_role_and_mask)
     AND (COALESCE(p_role_not_mask, 0) = 0 OR (IF(p_active_role_not_mask, v.`Active Role Mask`, v.`Role Mask`) & p_role_not_mask) = 0)
   ORDER BY v.`List As`;
END$$

CREATE OR REPLACE PROCEDURE spPersonXLanguage2List(IN p_batch_id INT, IN p_min_proficiency_id INT, IN p_max_proficiency_id INT)
BEGIN
  DECLARE v_min INT DEFAULT (SELECT Level FROM LanguageProficiency WHERE ProficiencyID = p_min_proficiency_id);
  DECLARE v_max INT DEFAULT (SELECT Level FROM LanguageProficiency WHERE ProficiencyID = p_max_proficiency_id);
  SELECT x.ItemID, x.PersonID, fnPersonListAs(x.PersonID) AS Person, x.LanguageID, l.Language, x.ProficiencyID, p.Proficiency, x.Comment
    FROM PersonXLanguage x JOIN Language l ON l.LanguageID = x.LanguageID JOIN LanguageProficiency p ON p.ProficiencyID = x.ProficiencyID
   WHERE (p_batch_id IS NULL OR x.PersonID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND (v_min IS NULL OR p.Level >= v_min) AND (v_max IS NULL OR p.Level <= v_max)
   ORDER BY Person, l.Language;
END$$

-- Equipment lists

CREATE OR REPLACE PROCEDURE spEquipmentList(IN p_employee_id INT, IN p_equipment_id INT, IN p_type_id INT, IN p_employee_is_null BOOL)
BEGIN
  SELECT * FROM vwEquipmentSelect
   WHERE (p_employee_id IS NULL OR EmployeeID = p_employee_id)
     AND (p_equipment_id IS NULL OR EquipmentID = p_equipment_id)
     AND (p_type_id IS NULL OR TypeID = p_type_id)
     AND (p_employee_is_null IS NULL OR (EmployeeID IS NULL) = p_employee_is_null)
   ORDER BY Description;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentSelect(IN p_equipment_id INT)
BEGIN
  SELECT * FROM vwEquipmentSelect WHERE EquipmentID = p_equipment_id;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentListForEmployee(IN p_employee_id INT)
BEGIN
  SELECT * FROM vwEquipmentSelect WHERE EmployeeID = p_employee_id ORDER BY Description;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentListCheckedIn()
BEGIN
  SELECT * FROM vwEquipmentSelect WHERE EmployeeID IS NULL ORDER BY Description;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentListCheckedOut()
BEGIN
  SELECT * FROM vwEquipmentSelect WHERE EmployeeID IS NOT NULL ORDER BY Description;
END$$

-- Time card batches (EmployeeTime belongs to the time area, db/50)

-- Employees who worked more than 40 hours in a week of the period.
CREATE OR REPLACE PROCEDURE spEmployeeBatchOT(IN p_batch_id INT, IN p_start_day INT, IN p_stop_day INT)
BEGIN
  INSERT IGNORE INTO TempX (BatchID, X)
  SELECT DISTINCT p_batch_id, w.EmployeeID FROM (
    SELECT t.EmployeeID, YEARWEEK(t.`In`) AS Week, SUM(TIMESTAMPDIFF(SECOND, t.`In`, t.`Out`)) AS Seconds
      FROM EmployeeTime t
     WHERE t.`In` >= fnDayToDate(p_start_day) AND t.`In` < DATE_ADD(fnDayToDate(p_stop_day), INTERVAL 1 DAY) AND t.`Out` IS NOT NULL
     GROUP BY t.EmployeeID, YEARWEEK(t.`In`)) w
   WHERE w.Seconds > 40 * 3600;
END$$

-- Takes out of the batch the employees who have no time card entries.
CREATE OR REPLACE PROCEDURE spEmployeeTimeDeleteUnusedFromBatch(IN p_batch_id INT)
BEGIN
  DELETE FROM TempX WHERE BatchID = p_batch_id AND NOT EXISTS (SELECT * FROM EmployeeTime t WHERE t.EmployeeID = TempX.X);
END$$
DELIMITER ;
