-- People and employee records: the person, its personal record (PersonX) and the employee, their
-- lookups (races, I-9 and visa statuses, marital statuses, military branches, languages, skills,
-- unions, termination reasons, user field items), employee statuses, emergency contacts,
-- dependents, custom fields and the people field list (MariaDB dialect, database IHR).
-- Loaded after db/00 (Person, Employee) and db/10-12 (organisation, security, Language,
-- LanguageProficiency, PersonXLanguage).

-- The person: name, work and home contact (db/00 creates the table with its key and names).
ALTER TABLE Person
  ADD COLUMN IF NOT EXISTS Title VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Middle Name` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Suffix VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Credentials VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Male BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Work Email` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work Phone` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Extension VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work Phone Note` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Toll Free Phone` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Mobile Phone` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work Fax` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Pager VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Office Phone` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Note VARCHAR(4000) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work Address` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work Address (cont.)` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work City` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work State` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work ZIP` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Work Country` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Email` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Phone` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Fax` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Address` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Address (cont.)` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home City` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home State` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home ZIP` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Home Country` VARCHAR(50) NOT NULL DEFAULT '',
  -- PersonRoleEnum bits: 1 employee, 2 applicant, 4 recruiter, 8 physician, 16 emergency contact, 32 dependent
  ADD COLUMN IF NOT EXISTS `Role Mask` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS PFlags INT NOT NULL DEFAULT 0,
  ADD UNIQUE KEY IF NOT EXISTS IX_Person_FirstNameMiddleLastSuffixMustBeUnique (`First Name`, `Middle Name`, `Last Name`, Suffix),
  ADD CONSTRAINT IF NOT EXISTS CK_Person_WorkEmail CHECK (`Work Email` = '' OR `Work Email` LIKE '%_@_%._%'),
  ADD CONSTRAINT IF NOT EXISTS CK_Person_HomeEmail CHECK (`Home Email` = '' OR `Home Email` LIKE '%_@_%._%');
UPDATE Person p SET `Role Mask` = `Role Mask` | 1 WHERE EXISTS (SELECT * FROM Employee e WHERE e.EmployeeID = p.PersonID);

-- Report Column is the race's EEO-1 column: 0 Hispanic or Latino, 1 White, 2 Black, 3 Pacific Islander,
-- 4 Asian, 5 American Indian, 6 two or more races (-1: not reported).
CREATE TABLE IF NOT EXISTS Race (
  RaceID INT AUTO_INCREMENT PRIMARY KEY,
  Race VARCHAR(50) NOT NULL,
  `Report Column` INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_Race_Race UNIQUE (Race),
  CONSTRAINT CK_Race_RaceNotBlank CHECK (Race <> '')
);
INSERT IGNORE INTO Race (RaceID, Race, `Report Column`) VALUES
  (1, 'Not specified', -1), (2, 'White', 1), (3, 'Black or African American', 2), (4, 'Hispanic or Latino', 0),
  (5, 'Asian', 4), (6, 'American Indian or Alaska Native', 5), (7, 'Native Hawaiian or Other Pacific Islander', 3),
  (8, 'Two or More Races', 6);

CREATE TABLE IF NOT EXISTS I9Status (
  StatusID INT AUTO_INCREMENT PRIMARY KEY,
  Status VARCHAR(50) NOT NULL,
  `Natural` BOOL NOT NULL DEFAULT 0,
  CONSTRAINT IX_I9Status_Status UNIQUE (Status),
  CONSTRAINT CK_I9Status_StatusNotBlank CHECK (Status <> '')
);
INSERT IGNORE INTO I9Status (StatusID, Status, `Natural`) VALUES
  (1, 'Not verified', 0), (2, 'Citizen', 1), (3, 'Permanent resident', 0), (4, 'Authorized alien', 0);

CREATE TABLE IF NOT EXISTS VisaStatus (
  StatusID INT AUTO_INCREMENT PRIMARY KEY,
  Status VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS MaritalStatus (
  StatusID INT AUTO_INCREMENT PRIMARY KEY,
  Status VARCHAR(50) NOT NULL,
  CONSTRAINT IX_MaritalStatus_Status UNIQUE (Status),
  CONSTRAINT CK_MaritalStatus_StatusNotBlank CHECK (Status <> '')
);
INSERT IGNORE INTO MaritalStatus (StatusID, Status) VALUES (1, 'Not specified'), (2, 'Single'), (3, 'Married'), (4, 'Divorced'), (5, 'Widowed');

CREATE TABLE IF NOT EXISTS MilitaryBranch (
  BranchID INT AUTO_INCREMENT PRIMARY KEY,
  Branch VARCHAR(50) NOT NULL,
  `Reserves Apply` BOOL NOT NULL DEFAULT 1
);
INSERT IGNORE INTO MilitaryBranch (BranchID, Branch, `Reserves Apply`) VALUES
  (1, 'Army', 1), (2, 'Navy', 1), (3, 'Air Force', 1), (4, 'Marine Corps', 1), (5, 'Coast Guard', 1), (6, 'National Guard', 0);

ALTER TABLE Language ADD CONSTRAINT IF NOT EXISTS CK_Language_LanguageNotBlank CHECK (Language <> '');
INSERT INTO LanguageProficiency (Proficiency, Level, Flags)
  SELECT * FROM (SELECT 'Basic', 1, 0 UNION ALL SELECT 'Conversational', 2, 0 UNION ALL SELECT 'Fluent', 3, 0 UNION ALL SELECT 'Native', 4, 0) s
   WHERE NOT EXISTS (SELECT * FROM LanguageProficiency);

-- The personal record of a person: one row per person, written by spPersonXUpdate.
CREATE TABLE IF NOT EXISTS PersonX (
  PersonID INT NOT NULL PRIMARY KEY,
  RaceID INT NOT NULL DEFAULT 1,
  I9StatusID INT NOT NULL DEFAULT 1,
  SSN VARCHAR(50) NOT NULL DEFAULT '',
  `Renew I9 Status` DATETIME NULL,
  `Country of Citizenship` VARCHAR(50) NOT NULL DEFAULT '',
  Visa VARCHAR(50) NOT NULL DEFAULT '',
  `Visa Expires` DATETIME NULL,
  VisaStatusID INT NULL,
  Passport VARCHAR(50) NOT NULL DEFAULT '',
  `Passport Expires` DATETIME NULL,
  DOB DATETIME NULL,
  MaritalStatusID INT NOT NULL DEFAULT 1,
  Spouse VARCHAR(50) NOT NULL DEFAULT '',
  Children VARCHAR(50) NOT NULL DEFAULT '',
  Dependents INT NOT NULL DEFAULT 0,
  `Driver License` VARCHAR(50) NOT NULL DEFAULT '',
  `Driver License State` VARCHAR(50) NOT NULL DEFAULT '',
  `Driver License Class` VARCHAR(50) NOT NULL DEFAULT '',
  `Driver License Expires` DATETIME NULL,
  `Driver Insurance Expires` DATETIME NULL,
  `Commercial Driver License` BOOL NOT NULL DEFAULT 0,
  Disabled BOOL NOT NULL DEFAULT 0,
  Smoker BOOL NOT NULL DEFAULT 0,
  MilitaryBranchID INT NULL,
  Reserves BOOL NOT NULL DEFAULT 0,
  PrimaryLanguageID INT NULL,
  `Secondary Language Mask` INT NOT NULL DEFAULT 0,
  CONSTRAINT FK_PersonX_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonX_Race FOREIGN KEY (RaceID) REFERENCES Race (RaceID),
  CONSTRAINT FK_PersonX_I9Status FOREIGN KEY (I9StatusID) REFERENCES I9Status (StatusID),
  CONSTRAINT FK_PersonX_MaritalStatus FOREIGN KEY (MaritalStatusID) REFERENCES MaritalStatus (StatusID),
  CONSTRAINT FK_PersonX_VisaStatus FOREIGN KEY (VisaStatusID) REFERENCES VisaStatus (StatusID),
  CONSTRAINT FK_PersonX_MilitaryBranch FOREIGN KEY (MilitaryBranchID) REFERENCES MilitaryBranch (BranchID),
  CONSTRAINT FK_PersonX_Language FOREIGN KEY (PrimaryLanguageID) REFERENCES Language (LanguageID),
  CONSTRAINT CK_PersonX_DependentsNegative CHECK (Dependents >= 0)
);
INSERT IGNORE INTO PersonX (PersonID) SELECT PersonID FROM Person;

-- The employee (db/00 creates the key, Active, ManagerID, org IDs and SID). The terminal and
-- in/out columns are the employee's own settings that the time area's screens edit.
ALTER TABLE Employee
  ADD COLUMN IF NOT EXISTS ShiftID INT NULL,
  ADD COLUMN IF NOT EXISTS EmploymentStatusID INT NULL,
  ADD COLUMN IF NOT EXISTS `Employee Number` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Seniority Begins` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS DOH DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Terminated` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Reason for Termination` TEXT NULL,
  ADD COLUMN IF NOT EXISTS Rehire BOOL NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS TerminationReasonID INT NULL,
  ADD COLUMN IF NOT EXISTS `Exit Interview` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS ExitInterviewByEmployeeID INT NULL,
  ADD COLUMN IF NOT EXISTS `Next Performance Review` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Last Performance Review` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS Account VARCHAR(128) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS DelegatedManagerID INT NULL,
  ADD COLUMN IF NOT EXISTS OrgUserField1 INT NULL,
  ADD COLUMN IF NOT EXISTS SyncID VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS Salaried BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `OT Basis` TINYINT UNSIGNED NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS FilingStatusID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `FIT Exemptions` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS DefaultTimeTypeID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Direct Deposit Account Number` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Payroll Delay` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Leave Note` TEXT NULL,
  ADD COLUMN IF NOT EXISTS `Recertify Condition` DATETIME NULL,
  ADD COLUMN IF NOT EXISTS `Ongoing Condition` BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS HolidayPlanID INT NULL,
  ADD COLUMN IF NOT EXISTS TimeSchemaID INT NULL,
  ADD COLUMN IF NOT EXISTS `Seconds per Day Override` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Leave Accrual Multiplier` DECIMAL(19,4) NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS NSF BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS BatchCreateInvoice BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Advance Pay` BOOL NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS InOutStatusID INT NULL,
  ADD COLUMN IF NOT EXISTS InOutReturn DATETIME NULL,
  ADD COLUMN IF NOT EXISTS InOutComment VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS InOutLastUpdated DATETIME NULL,
  ADD COLUMN IF NOT EXISTS InOutLastSource VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Terminal Password` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `PID Card Number` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS TerminalSyncFlags INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS TerminalSyncFlags2 INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Enrolled Terminals Mask` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Terminal Sync Status` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Fingerprints Stream` LONGBLOB NULL,
  ADD COLUMN IF NOT EXISTS `Terminal Sync State Mask` INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS `Terminal Last Sync` DATETIME NULL,
  ADD CONSTRAINT FK_Employee_Person FOREIGN KEY IF NOT EXISTS (EmployeeID) REFERENCES Person (PersonID) ON DELETE CASCADE,
  ADD CONSTRAINT FK_Employee_Employee FOREIGN KEY IF NOT EXISTS (ManagerID) REFERENCES Employee (EmployeeID);

CREATE TABLE IF NOT EXISTS TerminationReason (
  ReasonID INT AUTO_INCREMENT PRIMARY KEY,
  Reason VARCHAR(50) NOT NULL,
  CONSTRAINT CK_TerminationReason_BlankReason CHECK (Reason <> '')
);
ALTER TABLE Employee ADD CONSTRAINT FK_Employee_TerminationReason FOREIGN KEY IF NOT EXISTS (TerminationReasonID) REFERENCES TerminationReason (ReasonID);

-- An employee's employment status from a day on (the status names are the positions area's).
CREATE TABLE IF NOT EXISTS EmployeeStatus (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  StatusID INT NOT NULL,
  Day DATETIME NOT NULL,
  UNIQUE KEY IX_EmployeeStatus_Day (EmployeeID, Day) COMMENT '2601',
  CONSTRAINT FK_EmployeeStatus_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE
);

-- User field 1 of the organisation tab (Constant.OrgUserField1 is its label) and its items.
CREATE TABLE IF NOT EXISTS UserFieldItem (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  FieldID INT NOT NULL,
  Item VARCHAR(50) NOT NULL
);
CREATE TABLE IF NOT EXISTS EmployeeUserFieldItem (
  EItemID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  ItemID INT NOT NULL,
  UNIQUE KEY IX_EmployeeUserFieldItem_EmployeeIDItemID (EmployeeID, ItemID) COMMENT '2601',
  CONSTRAINT FK_EmployeeUserFieldItem_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeUserFieldItem_UserFieldItem FOREIGN KEY (ItemID) REFERENCES UserFieldItem (ItemID)
);

CREATE TABLE IF NOT EXISTS Skill (
  SkillID INT AUTO_INCREMENT PRIMARY KEY,
  Skill VARCHAR(50) NOT NULL,
  CONSTRAINT IX_Skill_Skill UNIQUE (Skill),
  CONSTRAINT CK_Skill_SkillNotBlank CHECK (Skill <> '')
);
CREATE TABLE IF NOT EXISTS PersonXSkill (
  PersonID INT NOT NULL,
  SkillID INT NOT NULL,
  Level INT NOT NULL DEFAULT 0,
  PRIMARY KEY (PersonID, SkillID),
  CONSTRAINT FK_PersonXSkill_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonXSkill_Skill FOREIGN KEY (SkillID) REFERENCES Skill (SkillID)
);

CREATE TABLE IF NOT EXISTS `Union` (
  UnionID INT AUTO_INCREMENT PRIMARY KEY,
  `Union` VARCHAR(50) NOT NULL,
  BU VARCHAR(5) NOT NULL DEFAULT '',
  CONSTRAINT IX_Union_Union UNIQUE (`Union`),
  CONSTRAINT CK_Union_UnionNotBlank CHECK (`Union` <> '')
);
CREATE TABLE IF NOT EXISTS PersonXUnion (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  UnionID INT NOT NULL,
  Joined DATETIME NULL,
  CONSTRAINT FK_PersonXUnion_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonXUnion_Union FOREIGN KEY (UnionID) REFERENCES `Union` (UnionID)
);

-- Former employers and the contact at each (PersonX "Employment History" tab).
CREATE TABLE IF NOT EXISTS PersonXEmployer (
  EmployerID INT AUTO_INCREMENT PRIMARY KEY,
  PersonID INT NOT NULL,
  Employer VARCHAR(50) NOT NULL DEFAULT '',
  Start DATETIME NULL,
  Stop DATETIME NULL,
  Title VARCHAR(50) NOT NULL DEFAULT '',
  Pay DECIMAL(19,4) NULL,
  PayPeriodID INT NULL,
  Verified BOOL NOT NULL DEFAULT 0,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  Manager VARCHAR(50) NOT NULL DEFAULT '',
  Contact VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_PersonXEmployer_PersonX FOREIGN KEY (PersonID) REFERENCES PersonX (PersonID) ON DELETE CASCADE
);

-- Notes of what was done about a person, by whom and when.
CREATE TABLE IF NOT EXISTS PersonXActivity (
  ActivityID INT AUTO_INCREMENT PRIMARY KEY,
  RegardingPersonXID INT NOT NULL,
  CreatorID INT NULL,
  Activity VARCHAR(4000) NOT NULL,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CONSTRAINT FK_PersonXActivity_PersonX FOREIGN KEY (RegardingPersonXID) REFERENCES PersonX (PersonID) ON DELETE CASCADE,
  CONSTRAINT CK_PersonXActivity_ActivityLength CHECK (Activity <> '')
);

CREATE TABLE IF NOT EXISTS EmployeeEmergencyContact (
  ContactID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  PersonID INT NOT NULL,
  Relationship VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT IX_EmployeeEmergencyContact_EmployeePerson UNIQUE (EmployeeID, PersonID),
  CONSTRAINT FK_EmployeeEmergencyContact_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeEmergencyContact_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE
);
CREATE TABLE IF NOT EXISTS EmployeeDependent (
  ContactID INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID INT NOT NULL,
  PersonID INT NOT NULL,
  Relationship VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT IX_EmployeeDependent_EmployeePerson UNIQUE (EmployeeID, PersonID),
  CONSTRAINT FK_EmployeeDependent_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeDependent_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE
);

-- Custom fields (TypeID is CustomFieldType, Attributes CustomFieldAttributeEnum, Role Mask the
-- PersonRoleEnum roles that have the field) with their pick-list items and their values.
CREATE TABLE IF NOT EXISTS CustomField (
  FieldID INT AUTO_INCREMENT PRIMARY KEY,
  Field VARCHAR(50) NOT NULL,
  `Role Mask` INT NOT NULL DEFAULT 1,
  TypeID INT NOT NULL DEFAULT 167,
  Attributes INT NOT NULL DEFAULT 0,
  CopyFieldID INT NULL,
  `Order` INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_CustomField_UniqueField UNIQUE (Field),
  CONSTRAINT CK_CustomField_EmptyName CHECK (Field <> ''),
  CONSTRAINT FK_CustomField_CustomField FOREIGN KEY (CopyFieldID) REFERENCES CustomField (FieldID)
);
CREATE TABLE IF NOT EXISTS CustomFieldItem (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  FieldID INT NOT NULL,
  Text VARCHAR(50) NOT NULL,
  Value INT NOT NULL,
  CONSTRAINT FK_CustomFieldItem_CustomField FOREIGN KEY (FieldID) REFERENCES CustomField (FieldID) ON DELETE CASCADE
);
-- Value is kept as text (the program sends sql_variant); the readers parse it by the field's type.
CREATE TABLE IF NOT EXISTS PersonCustomField (
  PersonID INT NOT NULL,
  FieldID INT NOT NULL,
  Value VARCHAR(4000) NULL,
  PRIMARY KEY (PersonID, FieldID),
  CONSTRAINT FK_PersonCustomField_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE,
  CONSTRAINT FK_PersonCustomField_CustomField FOREIGN KEY (FieldID) REFERENCES CustomField (FieldID)
);

-- The person fields (PeopleFieldEnum) that grids, reports, imports and filters show: the column
-- of vwPersonAll that holds each, its label, and whether it is reported (TypeID 1, person field)
-- and imported.
CREATE TABLE IF NOT EXISTS PeopleField (
  FieldID INT NOT NULL PRIMARY KEY,
  `Column Name` VARCHAR(128) NOT NULL,
  Label VARCHAR(128) NOT NULL,
  `Order` INT NOT NULL,
  Reportable BOOL NOT NULL DEFAULT 1,
  Importable BOOL NOT NULL DEFAULT 0,
  `Update Table` VARCHAR(10) NULL,
  `Update Column` VARCHAR(128) NULL
);
INSERT IGNORE INTO PeopleField (FieldID, `Column Name`, Label, `Order`, Reportable, Importable) VALUES
  (1, 'Title', 'Title', 1, 1, 1), (2, 'First Name', 'First Name', 2, 1, 1), (3, 'Middle Name', 'Middle Name', 3, 1, 1),
  (4, 'Last Name', 'Last Name', 4, 1, 1), (5, 'Suffix', 'Suffix', 5, 1, 1), (84, 'Credentials', 'Credentials', 6, 1, 1),
  (6, 'Sex', 'Sex', 7, 1, 1), (7, 'Work Email', 'Work E-mail', 8, 1, 1), (8, 'Work Phone', 'Work Phone', 9, 1, 1),
  (9, 'Extension', 'Extension', 10, 1, 1), (10, 'Work Phone Note', 'Work Phone Note', 11, 1, 1), (11, 'Work Fax', 'Work Fax', 12, 1, 1),
  (12, 'Toll Free Phone', 'Toll Free Phone', 13, 1, 1), (13, 'Mobile Phone', 'Mobile Phone', 14, 1, 1),
  (14, 'Home Office Phone', 'Home Office Phone', 15, 1, 1), (15, 'Pager', 'Pager', 16, 1, 1), (16, 'Note', 'Note', 17, 1, 1),
  (17, 'Work Address', 'Work Address', 18, 1, 1), (18, 'Work Address (cont.)', 'Work Address (cont.)', 19, 1, 1),
  (19, 'Work City', 'Work City', 20, 1, 1), (20, 'Work State', 'Work State', 21, 1, 1), (21, 'Work ZIP', 'Work ZIP', 22, 1, 1),
  (22, 'Work Country', 'Work Country', 23, 1, 1), (1028, 'Full Work Address', 'Work Address (all lines)', 24, 1, 0),
  (83, 'Extended Work Phone', 'Work Phone and Extension', 25, 1, 0),
  (23, 'Home Email', 'Home E-mail', 26, 1, 1), (24, 'Home Phone', 'Home Phone', 27, 1, 1), (25, 'Home Fax', 'Home Fax', 28, 1, 1),
  (26, 'Home Address', 'Home Address', 29, 1, 1), (27, 'Home Address (cont.)', 'Home Address (cont.)', 30, 1, 1),
  (28, 'Home City', 'Home City', 31, 1, 1), (29, 'Home State', 'Home State', 32, 1, 1), (30, 'Home ZIP', 'Home ZIP', 33, 1, 1),
  (31, 'Home Country', 'Home Country', 34, 1, 1), (1027, 'Full Home Address', 'Home Address (all lines)', 35, 1, 0),
  (32, 'Race', 'Race', 36, 1, 1), (33, 'SSN', 'SSN', 37, 1, 1), (34, 'DOB', 'Date of Birth', 38, 1, 1),
  (35, 'Driver License', 'Driver License', 39, 1, 1), (36, 'Driver License Expires', 'Driver License Expires', 40, 1, 1),
  (109, 'Driver License Class', 'Driver License Class', 41, 1, 1), (37, 'Driver Insurance Expires', 'Driver Insurance Expires', 42, 1, 1),
  (39, 'Spouse', 'Spouse', 43, 1, 1), (40, 'Children', 'Children', 44, 1, 1), (41, 'Marital Status', 'Marital Status', 45, 1, 1),
  (42, 'Smoker', 'Smoker', 46, 1, 1), (43, 'Disabled', 'Disabled', 47, 1, 1), (44, 'I9 Status', 'I-9 Status', 48, 1, 0),
  (45, 'Renew I9 Status', 'Renew I-9 Status', 49, 1, 1), (46, 'Country of Citizenship', 'Country of Citizenship', 50, 1, 1),
  (47, 'Visa', 'Visa', 51, 1, 1), (48, 'Visa Expires', 'Visa Expires', 52, 1, 1), (49, 'Passport', 'Passport', 53, 1, 1),
  (50, 'Passport Expires', 'Passport Expires', 54, 1, 1), (51, 'Shift', 'Shift', 55, 1, 0), (52, 'Manager', 'Manager', 56, 1, 1),
  (53, 'Division', 'Division', 57, 1, 1), (54, 'Location', 'Location', 58, 1, 1), (55, 'Department', 'Department', 59, 1, 1),
  (56, 'Last Position', 'Current Position', 60, 1, 1), (58, 'Seniority Begins', 'Seniority Begins', 61, 1, 1),
  (59, 'Account', 'Account', 62, 1, 1), (60, 'Terminated', 'Terminated', 63, 1, 1), (61, 'Employee Number', 'Employee Number', 64, 1, 1),
  (62, 'Next Performance Review', 'Next Performance Review', 65, 1, 1), (63, 'Last Performance Review', 'Last Performance Review', 66, 1, 1),
  (64, 'Annualized Pay', 'Annualized Pay', 67, 1, 1), (103, 'Hourly Pay', 'Hourly Pay', 68, 1, 1),
  (71, 'Active Employee', 'Active', 69, 1, 1), (72, 'Salaried', 'Salaried', 70, 1, 1), (100, 'Pay Grade', 'Pay Grade', 71, 1, 0),
  (101, 'Pay Step', 'Pay Step', 72, 1, 0), (102, 'DOH', 'Date of Hire', 73, 1, 1), (1003, 'PersonID', 'Person ID', 74, 1, 1),
  (1019, 'FIT Exemptions', 'FIT Exemptions', 75, 1, 1), (1034, 'Employment Status', 'Employment Status', 76, 1, 0),
  (1035, 'Position Status', 'Position Status', 77, 1, 0), (1037, 'BatchCreateInvoice', 'Batch Invoice Creation', 78, 1, 1),
  (1039, 'NSF', 'NSF', 79, 1, 1), (1040, 'Advance Pay', 'Advance Pay', 80, 1, 1),
  (104, 'InOut Status', 'In/Out Status', 81, 1, 0), (105, 'InOutComment', 'In/Out Comment', 82, 1, 0),
  (106, 'InOutReturn', 'In/Out Returning', 83, 1, 0), (107, 'InOutLastUpdated', 'In/Out Last Updated', 84, 1, 0),
  (108, 'Reason', 'Termination Reason', 85, 1, 0), (1050, 'Leave Accrual Multiplier', 'Leave Accrual Multiplier', 86, 1, 1),
  (1051, 'Seconds per Day Override', 'Seconds per Day Override', 87, 1, 1), (1060, 'PID Card Number', 'PID Card Number', 88, 1, 1),
  -- kept by other areas; labelled here, not reported by the people procedures (those the importer writes are imported)
  (65, 'Current Unused Paid Leave', 'Current Unused Paid Leave', 89, 0, 0), (66, 'Next Scheduled Leave', 'Next Scheduled Leave', 90, 0, 0),
  (67, 'Successors Names', 'Successors', 91, 0, 0), (68, 'Successors Initials', 'Successors (Initials)', 92, 0, 0),
  (69, 'Succeeds Names', 'Succeeds', 93, 0, 0), (70, 'Succeeds Initials', 'Succeeds (Initials)', 94, 0, 0),
  (1029, 'Superior', 'Superior', 95, 0, 0), (1030, 'FLSA Exempt', 'FLSA Exempt', 96, 0, 0), (1031, 'Training Began', 'Training Began', 97, 0, 0),
  (1032, 'Union', 'Union', 98, 0, 1), (1033, 'Job Category', 'Job Category', 99, 0, 0), (1070, 'Daily Pay', 'Daily Pay', 100, 0, 1),
  (90, 'COBRA Track', 'COBRA Track', 101, 0, 0), (93, 'COBRA Eligible', 'COBRA Eligible', 102, 0, 0), (94, 'COBRA Notified', 'COBRA Notified', 103, 0, 0),
  (95, 'COBRA First Enrolled', 'COBRA First Enrolled', 104, 0, 0), (96, 'COBRA Last Enrolled', 'COBRA Last Enrolled', 105, 0, 0),
  (97, 'COBRA Declined', 'COBRA Declined', 106, 0, 0), (98, 'COBRA Expires', 'COBRA Expires', 107, 0, 0),
  (99, 'COBRA Eligibility and Enrollment', 'COBRA Eligibility and Enrollment', 108, 0, 0), (1041, 'COBRA Enrolled', 'COBRA Enrolled', 109, 0, 0),
  (1052, 'Seconds per Day Override FTE', 'Seconds per Day Override FTE', 110, 0, 1), (1053, 'Last Leave Accrual Plan', 'Last Leave Accrual Plan', 111, 0, 1),
  (1062, 'HolidayPlanID', 'Holiday Plan', 112, 0, 1), (110, 'Life Eligibility and Enrollment', 'Life Eligibility and Enrollment', 113, 0, 0);

-- Where spPersonUpdateField and spPersonUpdateValue write each field that can be written.
UPDATE PeopleField SET `Update Table` = 'Person', `Update Column` = `Column Name`
 WHERE FieldID IN (1, 2, 3, 4, 5, 84, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31);
UPDATE PeopleField SET `Update Table` = 'Person', `Update Column` = 'Male' WHERE FieldID = 6;
UPDATE PeopleField SET `Update Table` = 'PersonX', `Update Column` = `Column Name`
 WHERE FieldID IN (33, 34, 35, 36, 109, 37, 39, 40, 42, 43, 45, 46, 47, 48, 49, 50);
UPDATE PeopleField SET `Update Table` = 'PersonX', `Update Column` = ELT(FIELD(FieldID, 32, 41, 44), 'RaceID', 'MaritalStatusID', 'I9StatusID')
 WHERE FieldID IN (32, 41, 44);
UPDATE PeopleField SET `Update Table` = 'Employee', `Update Column` = `Column Name`
 WHERE FieldID IN (58, 59, 60, 61, 62, 63, 72, 102, 1019, 1037, 1039, 1040, 105, 106, 1050, 1051, 1060, 1062);
UPDATE PeopleField SET `Update Table` = 'Employee',
       `Update Column` = ELT(FIELD(FieldID, 51, 52, 53, 54, 55, 71, 1034, 104, 108), 'ShiftID', 'ManagerID', 'DivisionID', 'LocationID',
         'DepartmentID', 'Active', 'EmploymentStatusID', 'InOutStatusID', 'TerminationReasonID')
 WHERE FieldID IN (51, 52, 53, 54, 55, 71, 1034, 104, 108);

-- What the person filter (kind P, db/12's FilterField) tests for each person field: the column of
-- vwPersonAll, or the id behind a named field.
INSERT IGNORE INTO FilterField (Kind, FieldID, Source)
SELECT 'P', FieldID, CONCAT('SELECT PersonID, `', CASE WHEN `Update Column` LIKE '%ID' THEN `Update Column`
         WHEN `Update Column` = 'Active' THEN 'Active Employee' WHEN `Update Column` = 'Male' THEN 'Male' ELSE `Column Name` END,
       '` AS Value FROM vwPersonAll')
  FROM PeopleField WHERE Reportable OR `Update Column` IS NOT NULL;
-- A custom field (kind C, any field id) tests the value each person holds for it.
INSERT IGNORE INTO FilterField (Kind, FieldID, Source) VALUES
  ('C', 0, 'SELECT PersonID, Value FROM PersonCustomField WHERE FieldID = @filter_field_id');

DELIMITER $$

-- Names as the program joins them (People.GetFullName and GetListAs).
CREATE OR REPLACE FUNCTION fnPeopleJoin(p_separator VARCHAR(5), p_left VARCHAR(400), p_right VARCHAR(400)) RETURNS VARCHAR(400) DETERMINISTIC
BEGIN
  SET p_left = TRIM(COALESCE(p_left, '')), p_right = TRIM(COALESCE(p_right, ''));
  IF p_left = '' THEN RETURN p_right; END IF;
  IF p_right = '' THEN RETURN p_left; END IF;
  RETURN CONCAT(p_left, p_separator, p_right);
END$$

CREATE OR REPLACE FUNCTION fnPeopleFullName(p_first VARCHAR(50), p_middle VARCHAR(50), p_last VARCHAR(50), p_suffix VARCHAR(50))
  RETURNS VARCHAR(400) DETERMINISTIC
BEGIN
  RETURN fnPeopleJoin(' ', fnPeopleJoin(' ', p_first, p_middle), fnPeopleJoin(' ', p_last, p_suffix));
END$$

CREATE OR REPLACE FUNCTION fnPeopleListAs(p_first VARCHAR(50), p_middle VARCHAR(50), p_last VARCHAR(50), p_suffix VARCHAR(50))
  RETURNS VARCHAR(400) DETERMINISTIC
BEGIN
  RETURN fnPeopleJoin(', ', fnPeopleJoin(' ', p_last, p_suffix), fnPeopleJoin(' ', p_first, p_middle));
END$$

-- Names kept by other areas' tables; '' while the area that owns the table has not created it.
CREATE OR REPLACE FUNCTION fnPeopleLookup(p_kind VARCHAR(20), p_id INT) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN '';
  IF p_id IS NULL THEN RETURN ''; END IF;
  CASE p_kind
    WHEN 'shift' THEN RETURN COALESCE((SELECT Shift FROM Shift WHERE ShiftID = p_id), '');
    WHEN 'employment status' THEN RETURN COALESCE((SELECT Status FROM EmploymentStatus WHERE StatusID = p_id), '');
    WHEN 'filing status' THEN RETURN COALESCE((SELECT `Filing Status` FROM FilingStatus WHERE FilingStatusID = p_id), '');
    WHEN 'in out status' THEN RETURN COALESCE((SELECT Status FROM InOutStatus WHERE StatusID = p_id), '');
    ELSE RETURN '';
  END CASE;
END$$

CREATE OR REPLACE FUNCTION fnPeopleInOutStatusIn(p_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN 0;
  RETURN COALESCE((SELECT `In` FROM InOutStatus WHERE StatusID = p_id), 0);
END$$

CREATE OR REPLACE FUNCTION fnPeopleInOutStatusColor(p_id INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN 0;
  RETURN COALESCE((SELECT Color FROM InOutStatus WHERE StatusID = p_id), 0);
END$$

-- The employee's current compensation (Job Title, Pay Grade, Pay Step, Position Status, Last
-- Position, Annualized Pay, Hourly Pay), position, position status and EEO-1 job category. The
-- positions and pay area (db/70) replaces these functions with ones over its compensation
-- history; until then an employee has none.
CREATE OR REPLACE FUNCTION fnPeopleCompensationText(p_employee_id INT, p_what VARCHAR(20)) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  RETURN '';
END$$

CREATE OR REPLACE FUNCTION fnPeopleCompensationPay(p_employee_id INT, p_what VARCHAR(20)) RETURNS DECIMAL(19,4) READS SQL DATA
BEGIN
  RETURN 0;
END$$

CREATE OR REPLACE FUNCTION fnPeopleLastPositionID(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN NULL;
END$$

CREATE OR REPLACE FUNCTION fnPeoplePositionStatusID(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN NULL;
END$$

-- The EEO-1 job category (1-10) of the employee's position.
CREATE OR REPLACE FUNCTION fnPeopleEEOJobCategory(p_employee_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN NULL;
END$$

-- A date the program sends as a day number since 1900-01-01; NULL and DateTime.MinValue are no date.
CREATE OR REPLACE FUNCTION fnPeopleDay(p_day INT) RETURNS DATETIME DETERMINISTIC
BEGIN
  IF p_day IS NULL OR p_day <= -2147483647 THEN RETURN NULL; END IF;
  RETURN fnDayToDate(p_day);
END$$

-- The text of a custom field value: the item's text for fields with an item list (the checked
-- items' texts for a list of check boxes, whose value is a mask of item bits), else the value.
CREATE OR REPLACE FUNCTION fnPeopleCustomFieldText(p_field_id INT, p_value VARCHAR(4000)) RETURNS VARCHAR(4000) READS SQL DATA
BEGIN
  DECLARE v_lookup INT;
  DECLARE v_bits BOOL;
  IF p_value IS NULL THEN RETURN NULL; END IF;
  SELECT COALESCE(CopyFieldID, FieldID), TypeID = 1 AND (Attributes & 255) = 2 INTO v_lookup, v_bits FROM CustomField WHERE FieldID = p_field_id;
  IF v_bits AND p_value RLIKE '^[0-9]+$' THEN
    RETURN COALESCE((SELECT GROUP_CONCAT(i.Text ORDER BY i.Value SEPARATOR ', ') FROM CustomFieldItem i
                      WHERE i.FieldID = v_lookup AND (i.Value & CAST(p_value AS UNSIGNED)) <> 0), '');
  END IF;
  RETURN COALESCE((SELECT i.Text FROM CustomFieldItem i WHERE i.FieldID = v_lookup AND CAST(i.Value AS CHAR) = p_value LIMIT 1), p_value);
END$$

-- A person's list name, kept in Person.`List As` whenever a name is given.
CREATE OR REPLACE TRIGGER trPersonListAsInsert BEFORE INSERT ON Person FOR EACH ROW
BEGIN
  IF CONCAT(COALESCE(NEW.`First Name`, ''), COALESCE(NEW.`Last Name`, '')) <> '' THEN
    SET NEW.`List As` = fnPeopleListAs(NEW.`First Name`, NEW.`Middle Name`, NEW.`Last Name`, NEW.Suffix);
  END IF;
END$$

-- Every person has its personal record (PersonX), whoever adds the person.
CREATE OR REPLACE TRIGGER trPersonPersonX AFTER INSERT ON Person FOR EACH ROW
BEGIN
  INSERT IGNORE INTO PersonX (PersonID) VALUES (NEW.PersonID);
END$$

CREATE OR REPLACE TRIGGER trPersonListAsUpdate BEFORE UPDATE ON Person FOR EACH ROW
BEGIN
  IF CONCAT(COALESCE(NEW.`First Name`, ''), COALESCE(NEW.`Last Name`, '')) <> '' THEN
    SET NEW.`List As` = fnPeopleListAs(NEW.`First Name`, NEW.`Middle Name`, NEW.`Last Name`, NEW.Suffix);
  END IF;
END$$

DELIMITER ;

-- Everything known of a person, under the column names the program reads.
CREATE OR REPLACE VIEW vwPersonAll AS
SELECT p.PersonID, p.Title, COALESCE(p.`First Name`, '') AS `First Name`, p.`Middle Name`, COALESCE(p.`Last Name`, '') AS `Last Name`,
       p.Suffix, p.Credentials, p.Male, p.Male AS Sex,
       p.`Work Email`, p.`Work Phone`, p.Extension, p.`Work Phone Note`, p.`Toll Free Phone`, p.`Mobile Phone`, p.`Work Fax`, p.Pager,
       p.`Home Office Phone`, p.Note, p.`Work Address`, p.`Work Address (cont.)`, p.`Work City`, p.`Work State`, p.`Work ZIP`, p.`Work Country`,
       p.`Home Email`, p.`Home Phone`, p.`Home Fax`, p.`Home Address`, p.`Home Address (cont.)`, p.`Home City`, p.`Home State`, p.`Home ZIP`,
       p.`Home Country`,
       CAST(fnPeopleFullName(p.`First Name`, p.`Middle Name`, p.`Last Name`, p.Suffix) AS CHAR(400)) AS `Full Name`, p.`List As`,
       CAST(CONCAT_WS(', ', NULLIF(p.`Work Address`, ''), NULLIF(p.`Work Address (cont.)`, ''), NULLIF(p.`Work City`, ''),
         NULLIF(TRIM(CONCAT(p.`Work State`, ' ', p.`Work ZIP`)), ''), NULLIF(p.`Work Country`, '')) AS CHAR(400)) AS `Full Work Address`,
       CAST(CONCAT_WS(', ', NULLIF(p.`Home Address`, ''), NULLIF(p.`Home Address (cont.)`, ''), NULLIF(p.`Home City`, ''),
         NULLIF(TRIM(CONCAT(p.`Home State`, ' ', p.`Home ZIP`)), ''), NULLIF(p.`Home Country`, '')) AS CHAR(400)) AS `Full Home Address`,
       CAST(IF(p.Extension = '', p.`Work Phone`, CONCAT(p.`Work Phone`, ' x', p.Extension)) AS CHAR(110)) AS `Full Work Phone`,
       CAST(IF(p.Extension = '', p.`Work Phone`, CONCAT(p.`Work Phone`, ' x', p.Extension)) AS CHAR(110)) AS `Extended Work Phone`,
       p.PFlags, fnInt(p.`Role Mask` | IF(e.EmployeeID IS NULL, 0, 1)) AS `Role Mask`,
       fnInt((p.`Role Mask` | IF(e.EmployeeID IS NULL, 0, 1)) & IF(COALESCE(e.Active, 1), -1, -2)) AS `Active Role Mask`,
       fnInt(COALESCE(x.RaceID, 1)) AS RaceID, COALESCE(r.Race, '') AS Race, fnInt(COALESCE(x.I9StatusID, 1)) AS I9StatusID,
       COALESCE(i.Status, '') AS `I9 Status`, COALESCE(x.SSN, '') AS SSN, x.`Renew I9 Status`,
       COALESCE(x.`Country of Citizenship`, '') AS `Country of Citizenship`, COALESCE(x.Visa, '') AS Visa, x.`Visa Expires`,
       x.VisaStatusID, COALESCE(vs.Status, '') AS `Visa Status`, COALESCE(x.Passport, '') AS Passport, x.`Passport Expires`, x.DOB,
       fnInt(COALESCE(x.MaritalStatusID, 1)) AS MaritalStatusID, COALESCE(ms.Status, '') AS `Marital Status`,
       COALESCE(x.Spouse, '') AS Spouse, COALESCE(x.Children, '') AS Children, fnInt(COALESCE(x.Dependents, 0)) AS Dependents,
       COALESCE(x.`Driver License`, '') AS `Driver License`, COALESCE(x.`Driver License State`, '') AS `Driver License State`,
       COALESCE(x.`Driver License Class`, '') AS `Driver License Class`, x.`Driver License Expires`, x.`Driver Insurance Expires`,
       x.`Commercial Driver License` AS `Commercial Driver License`, x.Disabled AS Disabled,
       x.Smoker AS Smoker, x.MilitaryBranchID, x.Reserves AS Reserves,
       CAST(COALESCE(CONCAT(mb.Branch, IF(x.Reserves, ' Reserves', '')), '') AS CHAR(60)) AS `Military Service`,
       x.PrimaryLanguageID, COALESCE(pl.Language, '') AS `Primary Language`, fnInt(COALESCE(x.`Secondary Language Mask`, 0)) AS `Secondary Language Mask`,
       e.EmployeeID, e.ManagerID, fnPersonListAs(e.ManagerID) AS Manager, fnInt(COALESCE(e.ShiftID, 0)) AS ShiftID,
       CAST(fnPeopleLookup('shift', e.ShiftID) AS CHAR(50)) AS Shift,
       fnInt(COALESCE(e.LocationID, 0)) AS LocationID, COALESCE(l.`List As`, '') AS Location,
       fnInt(COALESCE(e.DivisionID, 0)) AS DivisionID, COALESCE(dv.Division, '') AS Division,
       fnInt(COALESCE(e.DepartmentID, 0)) AS DepartmentID, COALESCE(dp.Department, '') AS Department,
       e.Active AS `Active Employee`, e.`Seniority Begins`, COALESCE(e.`Employee Number`, '') AS `Employee Number`,
       COALESCE(e.`Employee Number`, '') AS EmployeeNumberT,
       e.OrgUserField1, COALESCE(e.SyncID, '') AS SyncID, e.EmploymentStatusID,
       CAST(fnPeopleLookup('employment status', e.EmploymentStatusID) AS CHAR(50)) AS `Employment Status`, e.DOH,
       fnPersonListAs(COALESCE(dp.LeaveKeeperID, dv.LeaveKeeperID)) AS `Leave Keeper`, COALESCE(dp.LeaveKeeperID, dv.LeaveKeeperID) AS LeaveKeeperID,
       COALESCE(lk.`Work Email`, '') AS `Leave Keeper E-mail`,
       e.DelegatedManagerID, COALESCE(e.DelegatedManagerID, e.ManagerID) AS EffectiveManagerID,
       fnPersonListAs(e.DelegatedManagerID) AS `Delegated Manager`, fnPersonListAs(COALESCE(e.DelegatedManagerID, e.ManagerID)) AS `Effective Manager`,
       em.`Work Email` AS `Effective Manager Work E-mail`,
       e.`Next Performance Review`, e.`Last Performance Review`, COALESCE(e.Account, '') AS Account,
       e.`Terminated`, COALESCE(e.`Reason for Termination`, '') AS `Reason for Termination`, e.Rehire AS Rehire,
       COALESCE(tr.Reason, '') AS Reason, e.TerminationReasonID, e.`Exit Interview`, fnPersonListAs(e.ExitInterviewByEmployeeID) AS `Exit Interview by`,
       e.ExitInterviewByEmployeeID,
       fnPeopleLastPositionID(e.EmployeeID) AS LastPositionID, CAST(fnPeopleCompensationText(e.EmployeeID, 'position') AS CHAR(100)) AS `Last Position`,
       CAST(fnPeopleCompensationText(e.EmployeeID, 'job title') AS CHAR(100)) AS `Job Title`,
       CAST(fnPeopleCompensationText(e.EmployeeID, 'pay grade') AS CHAR(100)) AS `Pay Grade`,
       CAST(fnPeopleCompensationText(e.EmployeeID, 'pay step') AS CHAR(100)) AS `Pay Step`,
       CAST(fnPeopleCompensationText(e.EmployeeID, 'position status') AS CHAR(100)) AS `Position Status`,
       fnPeopleCompensationPay(e.EmployeeID, 'annualized') AS `Annualized Pay`, fnPeopleCompensationPay(e.EmployeeID, 'hourly') AS `Hourly Pay`,
       e.Salaried AS Salaried, e.`OT Basis`, fnInt(COALESCE(e.FilingStatusID, 0)) AS FilingStatusID,
       CAST(fnPeopleLookup('filing status', e.FilingStatusID) AS CHAR(50)) AS `Filing Status`, fnInt(COALESCE(e.`FIT Exemptions`, 0)) AS `FIT Exemptions`,
       fnInt(COALESCE(e.DefaultTimeTypeID, 0)) AS DefaultTimeTypeID, COALESCE(e.`Direct Deposit Account Number`, '') AS `Direct Deposit Account Number`,
       fnInt(COALESCE(e.`Payroll Delay`, 0)) AS `Payroll Delay`, COALESCE(e.`Leave Note`, '') AS `Leave Note`, e.`Recertify Condition`,
       e.`Ongoing Condition` AS `Ongoing Condition`, fnInt(COALESCE(e.HolidayPlanID, 0)) AS HolidayPlanID, e.TimeSchemaID,
       fnInt(COALESCE(e.`Seconds per Day Override`, 0)) AS `Seconds per Day Override`,
       COALESCE(e.`Leave Accrual Multiplier`, 1) AS `Leave Accrual Multiplier`,
       e.NSF AS NSF, e.BatchCreateInvoice AS BatchCreateInvoice,
       e.`Advance Pay` AS `Advance Pay`,
       e.InOutStatusID, CAST(fnPeopleLookup('in out status', e.InOutStatusID) AS CHAR(50)) AS `InOut Status`, e.InOutReturn,
       COALESCE(e.InOutComment, '') AS InOutComment, e.InOutLastUpdated, COALESCE(e.InOutLastSource, '') AS InOutLastSource,
       COALESCE(e.`Terminal Password`, '') AS `Terminal Password`, COALESCE(e.`PID Card Number`, '') AS `PID Card Number`,
       fnInt(COALESCE(e.TerminalSyncFlags, 0)) AS TerminalSyncFlags, fnInt(COALESCE(e.TerminalSyncFlags2, 0)) AS TerminalSyncFlags2,
       fnInt(COALESCE(e.`Enrolled Terminals Mask`, 0)) AS `Enrolled Terminals Mask`, COALESCE(e.`Terminal Sync Status`, '') AS `Terminal Sync Status`,
       e.`Fingerprints Stream`, fnInt(COALESCE(e.`Terminal Sync State Mask`, 0)) AS `Terminal Sync State Mask`, e.`Terminal Last Sync`
  FROM Person p
  LEFT JOIN PersonX x ON x.PersonID = p.PersonID
  LEFT JOIN Race r ON r.RaceID = x.RaceID
  LEFT JOIN I9Status i ON i.StatusID = x.I9StatusID
  LEFT JOIN VisaStatus vs ON vs.StatusID = x.VisaStatusID
  LEFT JOIN MaritalStatus ms ON ms.StatusID = x.MaritalStatusID
  LEFT JOIN MilitaryBranch mb ON mb.BranchID = x.MilitaryBranchID
  LEFT JOIN Language pl ON pl.LanguageID = x.PrimaryLanguageID
  LEFT JOIN Employee e ON e.EmployeeID = p.PersonID
  LEFT JOIN Location l ON l.LocationID = e.LocationID
  LEFT JOIN Division dv ON dv.DivisionID = e.DivisionID
  LEFT JOIN Department dp ON dp.DepartmentID = e.DepartmentID
  LEFT JOIN Person lk ON lk.PersonID = COALESCE(dp.LeaveKeeperID, dv.LeaveKeeperID)
  LEFT JOIN Person em ON em.PersonID = COALESCE(e.DelegatedManagerID, e.ManagerID)
  LEFT JOIN TerminationReason tr ON tr.ReasonID = e.TerminationReasonID;

-- People as the person pickers and finders list them (replaces db/12's form over db/00's columns).
CREATE OR REPLACE VIEW vwPersonListItem AS
SELECT PersonID, `List As`, `Full Name`, `First Name`, `Last Name`, SSN, DOB, `Employee Number`, `Role Mask`, `Active Role Mask`,
       `Home Address`, `Home Address (cont.)`, `Home City`, `Home State`, `Home ZIP`, `Home Country`
  FROM vwPersonAll;

-- The employees with all their fields, for LDAP synchronisation's column lists.
CREATE OR REPLACE VIEW vwEmployeeAll AS SELECT * FROM vwPersonAll WHERE EmployeeID IS NOT NULL;
