-- Tasks and their occurrences, standard tasks and their categories, reminder types and the
-- reminders they raise, reminder e-mails, notes, note classes and leave notes, flags, projects,
-- project classes, employees' projects and uploaded attachments (MariaDB dialect, database IHR).
-- Loaded after db/70 (EmploymentStatus) and db/00-32 (Person, Employee, Location, Constant).

-- Employment statuses that end employment (the status history's terminated statuses).
ALTER TABLE EmploymentStatus ADD COLUMN IF NOT EXISTS `Terminated` BOOL NOT NULL DEFAULT 0;
INSERT IGNORE INTO EmploymentStatus (StatusID, Status, `Full Time`, `Terminated`) VALUES (5, 'Terminated', 0, 1);

CREATE TABLE IF NOT EXISTS Task (
  TaskID INT AUTO_INCREMENT PRIMARY KEY,
  CreatorEmployeeID INT NOT NULL,
  OwnerEmployeeID INT NOT NULL,
  RegardingPersonID INT NULL,
  Created DATETIME NOT NULL,
  Text VARCHAR(4000) NOT NULL,
  Urgent BOOL NOT NULL DEFAULT 0,
  CONSTRAINT CK_Task_TextNotBlank CHECK (Text <> ''),
  CONSTRAINT FK_Task_Owner FOREIGN KEY (OwnerEmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE,
  CONSTRAINT FK_Task_Regarding FOREIGN KEY (RegardingPersonID) REFERENCES Person (PersonID) ON DELETE CASCADE
);
CREATE TABLE IF NOT EXISTS TaskOccurrence (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  TaskID INT NOT NULL,
  Due DATETIME NOT NULL,
  Completed DATETIME NULL,
  CONSTRAINT FK_TaskOccurrence_Task FOREIGN KEY (TaskID) REFERENCES Task (TaskID) ON DELETE CASCADE
);

-- Tasks to create when leave is requested, begins or ends (Owner: StandardTaskOwnerEnum, Due:
-- StandardTaskDueEnum, Offset: days from that day).
CREATE TABLE IF NOT EXISTS StandardTask (
  TaskID INT AUTO_INCREMENT PRIMARY KEY,
  Task VARCHAR(4000) NOT NULL,
  Urgent BOOL NOT NULL DEFAULT 0,
  Owner TINYINT UNSIGNED NOT NULL DEFAULT 0,
  OwnerEmployeeID INT NULL,
  Due TINYINT UNSIGNED NOT NULL DEFAULT 0,
  `Offset` INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_StandardTask_TaskNotBlank CHECK (Task <> ''),
  CONSTRAINT FK_StandardTask_Employee FOREIGN KEY (OwnerEmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE
);
CREATE TABLE IF NOT EXISTS StandardTaskCategory (
  CategoryID INT AUTO_INCREMENT PRIMARY KEY,
  Category VARCHAR(50) NOT NULL,
  Note TEXT NOT NULL,
  CONSTRAINT CK_StandardTaskCategory_CategoryNotBlank CHECK (Category <> '')
);

-- The kinds of reminder the program raises by itself, to whom and how many days ahead.
CREATE TABLE IF NOT EXISTS Reminder (
  ReminderTypeID INT PRIMARY KEY,
  `Reminder Type` VARCHAR(50) NOT NULL,
  OwnerID INT NULL,
  `Days before Due Day` INT NOT NULL DEFAULT 7,
  Manager BOOL NOT NULL DEFAULT 1,
  Employee BOOL NOT NULL DEFAULT 0,
  Urgent BOOL NOT NULL DEFAULT 0,
  CC VARCHAR(50) NOT NULL DEFAULT '',
  CONSTRAINT FK_Reminder_Employee FOREIGN KEY (OwnerID) REFERENCES Employee (EmployeeID)
);
INSERT IGNORE INTO Reminder (ReminderTypeID, `Reminder Type`) VALUES
  (1, 'Birthday'), (2, 'Anniversary of Hire'), (3, 'Performance Review'), (4, 'Driver License Expires'),
  (5, 'Visa Expires'), (6, 'Passport Expires'), (7, 'I-9 Status Renewal');

-- Reminder e-mails: the settings on the constant row and the e-mails sent.
ALTER TABLE Constant
  ADD COLUMN IF NOT EXISTS `Reminder E-mail Subject` VARCHAR(50) NOT NULL DEFAULT 'Reminder',
  ADD COLUMN IF NOT EXISTS `Reminder E-mail Sender` VARCHAR(50) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS `Reminder E-mail Suppress Days` INT NULL,
  ADD COLUMN IF NOT EXISTS `Reminder E-mail Repeat Days` INT NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS `Reminder E-mail Ignore Days` INT NOT NULL DEFAULT 30,
  ADD COLUMN IF NOT EXISTS `Reminder E-mail Last Result` VARCHAR(4000) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS TaskEmail (
  Recipient VARCHAR(50) NOT NULL,
  Text VARCHAR(400) NOT NULL,
  Sent DATETIME NOT NULL,
  Source VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (Recipient, Text)
);

CREATE TABLE IF NOT EXISTS NoteClass (
  ClassID INT AUTO_INCREMENT PRIMARY KEY,
  Class VARCHAR(50) NOT NULL,
  CONSTRAINT CK_NoteClass_ClassNotBlank CHECK (Class <> '')
);
-- A note about a person, an invoice or a payment (the money area's rows; no key to them here).
CREATE TABLE IF NOT EXISTS Note (
  NoteID INT AUTO_INCREMENT PRIMARY KEY,
  Subject VARCHAR(50) NOT NULL DEFAULT '',
  Note TEXT NOT NULL,
  ClassID INT NULL,
  Day DATETIME NOT NULL,
  PersonID INT NULL,
  InvoiceID INT NULL,
  PaymentID INT NULL,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Last Updated` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Created By` VARCHAR(128) NOT NULL DEFAULT '',
  `Last Updated By` VARCHAR(128) NOT NULL DEFAULT '',
  CONSTRAINT FK_Note_Class FOREIGN KEY (ClassID) REFERENCES NoteClass (ClassID),
  CONSTRAINT FK_Note_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE
);
-- Notes on leave law by jurisdiction.
CREATE TABLE IF NOT EXISTS LeaveNote (
  NoteID INT AUTO_INCREMENT PRIMARY KEY,
  Jurisdiction VARCHAR(50) NOT NULL,
  Note TEXT NOT NULL
);

-- Flags: the names a person, invoice or payment can be flagged with (TypeID: FlagTypeEnum).
CREATE TABLE IF NOT EXISTS Flag (
  FlagID INT AUTO_INCREMENT PRIMARY KEY,
  TypeID TINYINT UNSIGNED NOT NULL,
  FieldID INT NULL,
  Flag VARCHAR(50) NOT NULL,
  CONSTRAINT CK_Flag_FlagNotBlank CHECK (Flag <> '')
);

CREATE TABLE IF NOT EXISTS ProjectClass (
  ClassID INT AUTO_INCREMENT PRIMARY KEY,
  Class VARCHAR(50) NOT NULL,
  CONSTRAINT CK_ProjectClass_ClassNotBlank CHECK (Class <> '')
);
INSERT IGNORE INTO ProjectClass (ClassID, Class) VALUES (1, 'General');
CREATE TABLE IF NOT EXISTS Project (
  ProjectID INT AUTO_INCREMENT PRIMARY KEY,
  Project VARCHAR(50) NOT NULL,
  ProjectManagerID INT NULL,
  Active BOOL NOT NULL DEFAULT 1,
  `Pay Rate` DECIMAL(19,4) NULL,
  `Billing Rate` DECIMAL(19,4) NULL,
  Note TEXT NOT NULL,
  LocationID INT NOT NULL,
  ClassID INT NOT NULL,
  `Fixed Pay` DECIMAL(19,4) NULL,
  `Fixed Billing` DECIMAL(19,4) NULL,
  Number VARCHAR(50) NOT NULL DEFAULT '',
  `Order` INT NOT NULL DEFAULT 0,
  DefaultTimeTypeID INT NULL,
  `Terminal Work Code` SMALLINT NOT NULL DEFAULT 0,
  CONSTRAINT CK_Project_ProjectNotBlank CHECK (Project <> ''),
  CONSTRAINT FK_Project_Employee FOREIGN KEY (ProjectManagerID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_Project_Location FOREIGN KEY (LocationID) REFERENCES Location (LocationID),
  CONSTRAINT FK_Project_Class FOREIGN KEY (ClassID) REFERENCES ProjectClass (ClassID)
);
-- An employee's work on a project, with rates that override the project's.
CREATE TABLE IF NOT EXISTS EmployeeProject (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  ProjectID INT NOT NULL,
  EmployeeID INT NOT NULL,
  `Pay Rate` DECIMAL(19,4) NULL,
  `Billing Rate` DECIMAL(19,4) NULL,
  Start DATETIME NOT NULL,
  Stop DATETIME NULL,
  `Percent` INT NOT NULL DEFAULT 100,
  Comment VARCHAR(50) NOT NULL DEFAULT '',
  `Fixed Pay` DECIMAL(19,4) NULL,
  `Fixed Billing` DECIMAL(19,4) NULL,
  Flags INT NOT NULL DEFAULT 0,
  CONSTRAINT CK_EmployeeProject_StopBeforeStart CHECK (Stop IS NULL OR Stop >= Start),
  CONSTRAINT FK_EmployeeProject_Project FOREIGN KEY (ProjectID) REFERENCES Project (ProjectID) ON DELETE CASCADE,
  CONSTRAINT FK_EmployeeProject_Employee FOREIGN KEY (EmployeeID) REFERENCES Employee (EmployeeID) ON DELETE CASCADE
);

-- Files uploaded before the record they belong to is saved.
CREATE TABLE IF NOT EXISTS AttachmentTemp (
  AttachmentID INT AUTO_INCREMENT PRIMARY KEY,
  Attachment LONGBLOB NULL,
  Name VARCHAR(50) NOT NULL DEFAULT '',
  Type VARCHAR(50) NOT NULL DEFAULT '',
  Uploaded DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER $$

-- A person's initials: first, middle and last name.
CREATE OR REPLACE FUNCTION fnPersonInitials(p_person_id INT) RETURNS VARCHAR(10) READS SQL DATA
BEGIN
  RETURN COALESCE((SELECT CONCAT(LEFT(`First Name`, 1), LEFT(`Middle Name`, 1), LEFT(`Last Name`, 1)) FROM Person WHERE PersonID = p_person_id), '');
END$$

-- The first anniversary of a date on or after another.
CREATE OR REPLACE FUNCTION fnNextAnniversary(p_date DATETIME, p_from DATETIME) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE v_next DATETIME;
  IF p_date IS NULL THEN RETURN NULL; END IF;
  SET v_next = p_date + INTERVAL (YEAR(p_from) - YEAR(p_date)) YEAR;
  IF v_next < DATE(p_from) THEN SET v_next = v_next + INTERVAL 1 YEAR; END IF;
  RETURN v_next;
END$$

-- The reminders due between two days (and those whose warning days reach into them) for an owner
-- and a person, into tmpReminder.
CREATE OR REPLACE PROCEDURE spReminderPrepare(IN p_owner_id INT, IN p_regarding_id INT, IN p_start DATETIME, IN p_stop DATETIME)
BEGIN
  DECLARE v_from DATETIME DEFAULT IF(p_start IS NULL OR p_start <= '1900-01-01', CURDATE(), p_start);
  CREATE OR REPLACE TEMPORARY TABLE tmpReminder AS
  SELECT d.ReminderTypeID, o.OwnerID, d.EmployeeID AS RegardingID, d.Due, r.Urgent, r.CC, r.`Reminder Type`, r.`Days before Due Day`
    FROM (SELECT 1 AS ReminderTypeID, e.EmployeeID, fnNextAnniversary(x.DOB, v_from) AS Due FROM Employee e JOIN PersonX x ON x.PersonID = e.EmployeeID WHERE e.Active
          UNION ALL SELECT 2, e.EmployeeID, fnNextAnniversary(e.DOH, v_from) FROM Employee e WHERE e.Active AND e.DOH < v_from
          UNION ALL SELECT 3, e.EmployeeID, e.`Next Performance Review` FROM Employee e WHERE e.Active
          UNION ALL SELECT 4, e.EmployeeID, x.`Driver License Expires` FROM Employee e JOIN PersonX x ON x.PersonID = e.EmployeeID WHERE e.Active
          UNION ALL SELECT 5, e.EmployeeID, x.`Visa Expires` FROM Employee e JOIN PersonX x ON x.PersonID = e.EmployeeID WHERE e.Active
          UNION ALL SELECT 6, e.EmployeeID, x.`Passport Expires` FROM Employee e JOIN PersonX x ON x.PersonID = e.EmployeeID WHERE e.Active
          UNION ALL SELECT 7, e.EmployeeID, x.`Renew I9 Status` FROM Employee e JOIN PersonX x ON x.PersonID = e.EmployeeID WHERE e.Active) d
    JOIN Reminder r ON r.ReminderTypeID = d.ReminderTypeID
    JOIN (SELECT r2.ReminderTypeID, e2.EmployeeID, r2.OwnerID FROM Reminder r2 JOIN Employee e2 WHERE r2.OwnerID IS NOT NULL
          UNION SELECT r2.ReminderTypeID, e2.EmployeeID, e2.EmployeeID FROM Reminder r2 JOIN Employee e2 WHERE r2.Employee
          UNION SELECT r2.ReminderTypeID, e2.EmployeeID, e2.ManagerID FROM Reminder r2 JOIN Employee e2 WHERE r2.Manager AND e2.ManagerID IS NOT NULL) o
      ON o.ReminderTypeID = d.ReminderTypeID AND o.EmployeeID = d.EmployeeID
   WHERE d.Due IS NOT NULL AND d.Due >= COALESCE(p_start, '1753-01-01')
     AND d.Due - INTERVAL r.`Days before Due Day` DAY <= COALESCE(p_stop, '9999-12-31')
     AND (p_owner_id IS NULL OR o.OwnerID = p_owner_id) AND (p_regarding_id IS NULL OR d.EmployeeID = p_regarding_id);
END$$

-- ---------------------------------------------------------------- tasks

CREATE OR REPLACE PROCEDURE spTaskInsert(IN p_owner_id INT, IN p_regarding_id INT, IN p_task VARCHAR(4000), IN p_urgent BOOL, OUT p_task_id INT)
BEGIN
  INSERT INTO Task (CreatorEmployeeID, OwnerEmployeeID, RegardingPersonID, Created, Text, Urgent)
  VALUES (COALESCE(fnCurrentPersonID(), p_owner_id), p_owner_id, p_regarding_id, CURDATE(), p_task, COALESCE(p_urgent, 0));
  SET p_task_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTaskUpdate(IN p_task_id INT, IN p_owner_id INT, IN p_regarding_id INT, IN p_task VARCHAR(4000), IN p_urgent BOOL)
BEGIN
  UPDATE Task SET OwnerEmployeeID = p_owner_id, RegardingPersonID = p_regarding_id, Text = p_task, Urgent = COALESCE(p_urgent, 0)
   WHERE TaskID = p_task_id;
END$$

CREATE OR REPLACE PROCEDURE spTaskDelete(IN p_task_id INT)
BEGIN
  DELETE FROM Task WHERE TaskID = p_task_id;
END$$

CREATE OR REPLACE VIEW vwTask AS
SELECT t.TaskID, t.CreatorEmployeeID, t.OwnerEmployeeID, t.RegardingPersonID, t.Created AS `Created Day after 1900`, t.Text, t.Urgent,
       CAST(fnPersonInitials(t.OwnerEmployeeID) AS CHAR(10)) AS `Owner Initials`, CAST(fnPersonInitials(t.CreatorEmployeeID) AS CHAR(10)) AS `Creator Initials`,
       CAST(fnPersonInitials(t.RegardingPersonID) AS CHAR(10)) AS `Regarding Initials`, fnPersonListAs(t.OwnerEmployeeID) AS Owner,
       fnPersonListAs(t.CreatorEmployeeID) AS Creator, IF(t.RegardingPersonID IS NULL, NULL, fnPersonListAs(t.RegardingPersonID)) AS Regarding,
       COALESCE(re.`Employee Number`, '') AS `Regarding Employee Number`, ow.`Work Email` AS `Owner E-mail`
  FROM Task t LEFT JOIN Employee re ON re.EmployeeID = t.RegardingPersonID LEFT JOIN Person ow ON ow.PersonID = t.OwnerEmployeeID$$

CREATE OR REPLACE PROCEDURE spTaskSelect(IN p_task_id INT)
BEGIN
  SELECT * FROM vwTask WHERE TaskID = p_task_id;
END$$

-- Occurrences of tasks, and the reminders of the same owner and person, as the task lists show
-- them (ReminderTypeID NULL: a task); @for_email keeps only owners with a work e-mail.
CREATE OR REPLACE PROCEDURE spTaskListAll(IN p_for_email BOOL, IN p_owner_id INT, IN p_regarding_id INT, IN p_regarding_none BOOL,
  IN p_due_start INT, IN p_due_stop INT, IN p_completed_start INT, IN p_completed_stop INT, IN p_complete BOOL, IN p_first_task_id INT)
BEGIN
  DECLARE v_due_start DATETIME DEFAULT fnDayToDate(p_due_start);
  DECLARE v_due_stop DATETIME DEFAULT fnDayToDate(p_due_stop);
  DECLARE v_completed_start DATETIME DEFAULT fnDayToDate(p_completed_start);
  DECLARE v_completed_stop DATETIME DEFAULT fnDayToDate(p_completed_stop);
  IF COALESCE(p_complete, 0) = 0 AND NOT COALESCE(p_regarding_none, 0) AND COALESCE(p_first_task_id, -2147483648) = -2147483648 THEN
    CALL spReminderPrepare(p_owner_id, p_regarding_id, v_due_start, v_due_stop);
  ELSE
    CREATE OR REPLACE TEMPORARY TABLE tmpReminder AS SELECT * FROM Reminder WHERE 0;
    ALTER TABLE tmpReminder ADD COLUMN IF NOT EXISTS RegardingID INT, ADD COLUMN IF NOT EXISTS Due DATETIME;
  END IF;
  -- (a union widens bit columns, so Urgent is typed outside it)
  SELECT u.TaskID, u.CreatorEmployeeID, u.OwnerEmployeeID, u.RegardingPersonID, u.`Created Day after 1900`, u.Text, fnBool(u.Urgent) AS Urgent,
         u.`Owner Initials`, u.`Creator Initials`, u.`Regarding Initials`, u.Owner, u.Creator, u.Regarding, u.`Regarding Employee Number`,
         u.ItemID, u.Due, u.Completed, u.ReminderTypeID, u.`To Lower`, u.`Reminder Type`, u.CC FROM (
  SELECT t.TaskID, t.CreatorEmployeeID, t.OwnerEmployeeID, t.RegardingPersonID, t.`Created Day after 1900`, t.Text, t.Urgent AS Urgent,
         t.`Owner Initials`, t.`Creator Initials`, t.`Regarding Initials`, t.Owner, t.Creator, t.Regarding, t.`Regarding Employee Number`,
         o.ItemID, o.Due, o.Completed, fnInt(NULL) AS ReminderTypeID, '' AS `To Lower`, '' AS `Reminder Type`, '' AS CC
    FROM vwTask t JOIN TaskOccurrence o ON o.TaskID = t.TaskID
   WHERE (p_owner_id IS NULL OR t.OwnerEmployeeID = p_owner_id) AND (p_regarding_id IS NULL OR t.RegardingPersonID = p_regarding_id)
     AND (NOT COALESCE(p_regarding_none, 0) OR t.RegardingPersonID IS NULL)
     AND o.Due BETWEEN COALESCE(v_due_start, '1753-01-01') AND COALESCE(v_due_stop, '9999-12-31')
     AND (o.Completed IS NULL OR o.Completed BETWEEN COALESCE(v_completed_start, '1753-01-01') AND COALESCE(v_completed_stop, '9999-12-31'))
     AND (p_complete IS NULL OR (o.Completed IS NOT NULL) = p_complete)
     AND t.TaskID >= COALESCE(p_first_task_id, -2147483648)
     AND (NOT COALESCE(p_for_email, 0) OR t.`Owner E-mail` <> '')
  UNION ALL
  SELECT fnInt(NULL), fnInt(NULL), r.OwnerID, r.RegardingID, CAST(NULL AS DATETIME), CAST(CONCAT(r.`Reminder Type`, ': ', fnPersonListAs(r.RegardingID)) AS CHAR(4000)),
         r.Urgent, CAST(fnPersonInitials(r.OwnerID) AS CHAR(10)), '', CAST(fnPersonInitials(r.RegardingID) AS CHAR(10)),
         fnPersonListAs(r.OwnerID), '', fnPersonListAs(r.RegardingID), COALESCE(e.`Employee Number`, ''),
         fnInt(NULL), r.Due, CAST(NULL AS DATETIME), r.ReminderTypeID, LOWER(r.`Reminder Type`), r.`Reminder Type`, r.CC
    FROM tmpReminder r JOIN Employee e ON e.EmployeeID = r.RegardingID JOIN Person op ON op.PersonID = r.OwnerID
   WHERE NOT COALESCE(p_for_email, 0) OR op.`Work Email` <> '') u
   ORDER BY u.Due, u.Text;
  DROP TEMPORARY TABLE tmpReminder;
END$$

CREATE OR REPLACE PROCEDURE spTaskList(IN p_owner_id INT, IN p_regarding_id INT, IN p_regarding_none BOOL, IN p_due_start INT, IN p_due_stop INT,
  IN p_completed_start INT, IN p_completed_stop INT, IN p_complete BOOL, IN p_first_task_id INT)
BEGIN
  CALL spTaskListAll(0, p_owner_id, p_regarding_id, p_regarding_none, p_due_start, p_due_stop, p_completed_start, p_completed_stop, p_complete, p_first_task_id);
END$$

CREATE OR REPLACE PROCEDURE spTaskListForEmail(IN p_owner_id INT, IN p_regarding_id INT, IN p_regarding_none BOOL, IN p_due_start INT, IN p_due_stop INT,
  IN p_completed_start INT, IN p_completed_stop INT, IN p_complete BOOL, IN p_first_task_id INT)
BEGIN
  CALL spTaskListAll(1, p_owner_id, p_regarding_id, p_regarding_none, p_due_start, p_due_stop, p_completed_start, p_completed_stop, p_complete, p_first_task_id);
END$$

-- Gives one owner's tasks to another; @tasks_affected is how many.
CREATE OR REPLACE PROCEDURE spTaskReassign(IN p_old_owner_id INT, IN p_new_owner_id INT, OUT p_tasks_affected INT)
BEGIN
  UPDATE Task SET OwnerEmployeeID = p_new_owner_id WHERE OwnerEmployeeID = p_old_owner_id;
  SET p_tasks_affected = ROW_COUNT();
END$$

CREATE OR REPLACE PROCEDURE spTaskOccurenceInsert(IN p_task_id INT, IN p_due INT, IN p_completed INT, OUT p_item_id INT)
BEGIN
  INSERT INTO TaskOccurrence (TaskID, Due, Completed) VALUES (p_task_id, fnPeopleDay(p_due), fnPeopleDay(p_completed));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spTaskOccurenceUpdate(IN p_item_id INT, IN p_due INT, IN p_completed INT)
BEGIN
  UPDATE TaskOccurrence SET Due = fnPeopleDay(p_due), Completed = fnPeopleDay(p_completed) WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTaskOccurenceDelete(IN p_item_id INT)
BEGIN
  DELETE FROM TaskOccurrence WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spTaskOccurenceList(IN p_task_id INT)
BEGIN
  SELECT ItemID, Due, Completed, TaskID FROM TaskOccurrence WHERE TaskID = p_task_id ORDER BY Due, ItemID;
END$$

CREATE OR REPLACE PROCEDURE spTaskOccurenceSelect(IN p_task_id INT)
BEGIN
  CALL spTaskOccurenceList(p_task_id);
END$$

-- ---------------------------------------------------------------- reminders

CREATE OR REPLACE PROCEDURE spReminderList(IN p_owner_id INT, IN p_regarding_id INT, IN p_due_start INT, IN p_due_stop INT)
BEGIN
  CALL spReminderPrepare(p_owner_id, p_regarding_id, fnDayToDate(p_due_start), fnDayToDate(p_due_stop));
  SELECT r.ReminderTypeID, r.OwnerID, r.RegardingID, CAST(CONCAT(r.`Reminder Type`, ': ', fnPersonListAs(r.RegardingID)) AS CHAR(400)) AS ReminderText,
         r.Due AS `Due Day`, fnBool(r.Urgent) AS Urgent, CAST(fnPersonInitials(r.OwnerID) AS CHAR(10)) AS `Owner Initials`,
         CAST(fnPersonInitials(r.RegardingID) AS CHAR(10)) AS `Regarding Initials`, r.`Reminder Type`, r.CC
    FROM tmpReminder r ORDER BY r.Due, ReminderText;
  DROP TEMPORARY TABLE tmpReminder;
END$$

CREATE OR REPLACE PROCEDURE spReminderTypeSelect(IN p_type_id INT)
BEGIN
  SELECT `Reminder Type`, OwnerID, `Days before Due Day`, Manager, Employee, Urgent, CC, ReminderTypeID,
         IF(OwnerID IS NULL, NULL, CAST(fnPersonInitials(OwnerID) AS CHAR(10))) AS `Owner Initials`
    FROM Reminder WHERE ReminderTypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spReminderTypeList()
BEGIN
  SELECT `Reminder Type`, OwnerID, `Days before Due Day`, Manager, Employee, Urgent, CC, ReminderTypeID,
         IF(OwnerID IS NULL, NULL, CAST(fnPersonInitials(OwnerID) AS CHAR(10))) AS `Owner Initials`
    FROM Reminder ORDER BY `Reminder Type`;
END$$

CREATE OR REPLACE PROCEDURE spReminderTypeUpdate(IN p_type_id INT, IN p_owner_id INT, IN p_days INT, IN p_manager BOOL, IN p_employee BOOL,
  IN p_urgent BOOL, IN p_cc VARCHAR(50))
BEGIN
  UPDATE Reminder SET OwnerID = p_owner_id, `Days before Due Day` = COALESCE(p_days, 0), Manager = COALESCE(p_manager, 0),
         Employee = COALESCE(p_employee, 0), Urgent = COALESCE(p_urgent, 0), CC = COALESCE(p_cc, CC)
   WHERE ReminderTypeID = p_type_id;
END$$

-- ---------------------------------------------------------------- reminder e-mails

-- The company's settings as spCompanySelect (db/00) reads them, with the reminder e-mail settings.
CREATE OR REPLACE PROCEDURE spCompanySelect()
BEGIN
  SELECT `Division Label`, Currency, HeadquartersID, Company, `Timecard Rounding`, CurrentPayrollPeriodID,
         `Fiscal Year Start Day`, `Fiscal Year Start Month`, `Administrative Year Start Day`, `Administrative Year Start Month`,
         `Operational Year Start Day`, `Operational Year Start Month`,
         `Project Label`, TODOption, BenefitPremiumPeriodID, `Timecard Flags`, DateFirst, DateFirstDefault, `Audit Purge Days`,
         FieldInvisibleMask, `Max Shift Seconds`, OrgUserField1, `Expense KM`, `Expense Reimbursement Rate`, `Timecard Max 24 Hours per Day`,
         `Reminder E-mail Subject`, `Reminder E-mail Sender`, `Reminder E-mail Suppress Days`, `Reminder E-mail Repeat Days`,
         `Reminder E-mail Ignore Days`, `Reminder E-mail Last Result`
    FROM Constant LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spConstantUpdateReminderEmail(IN p_subject VARCHAR(50), IN p_sender VARCHAR(50), IN p_suppress_days INT,
  IN p_repeat_days INT, IN p_ignore_days INT)
BEGIN
  UPDATE Constant SET `Reminder E-mail Subject` = COALESCE(p_subject, ''), `Reminder E-mail Sender` = COALESCE(p_sender, ''),
         `Reminder E-mail Suppress Days` = p_suppress_days, `Reminder E-mail Repeat Days` = COALESCE(p_repeat_days, 1),
         `Reminder E-mail Ignore Days` = COALESCE(p_ignore_days, 30);
END$$

CREATE OR REPLACE PROCEDURE spTaskEmailUpdateLastResult(IN p_result VARCHAR(4000))
BEGIN
  UPDATE Constant SET `Reminder E-mail Last Result` = COALESCE(p_result, '');
END$$

-- Records that a text was e-mailed to a recipient now.
CREATE OR REPLACE PROCEDURE spTaskEmailInsertOrUpdate(IN p_recipient VARCHAR(50), IN p_text VARCHAR(400), IN p_source VARCHAR(50))
BEGIN
  INSERT INTO TaskEmail (Recipient, Text, Sent, Source) VALUES (p_recipient, p_text, NOW(), COALESCE(p_source, ''))
    ON DUPLICATE KEY UPDATE Sent = NOW(), Source = COALESCE(p_source, Source);
END$$

CREATE OR REPLACE PROCEDURE spTaskEmailGetSent(IN p_recipient VARCHAR(50), IN p_text VARCHAR(400), OUT p_sent DATETIME)
BEGIN
  SET p_sent = (SELECT Sent FROM TaskEmail WHERE Recipient = TRIM(p_recipient) AND Text = TRIM(p_text));
END$$

-- The e-mails sent between two days to recipients and with texts containing the ones given
-- (@order_by: ReminderEmailListSortEnum).
CREATE OR REPLACE PROCEDURE spTaskEmailList(IN p_min_day INT, IN p_max_day INT, IN p_recipient VARCHAR(50), IN p_text VARCHAR(50), IN p_order_by INT)
BEGIN
  SELECT Sent, Recipient, Text FROM TaskEmail
   WHERE DATE(Sent) BETWEEN COALESCE(fnDayToDate(p_min_day), '1753-01-01') AND COALESCE(fnDayToDate(p_max_day), '9999-12-31')
     AND Recipient LIKE CONCAT('%', COALESCE(p_recipient, ''), '%') AND Text LIKE CONCAT('%', COALESCE(p_text, ''), '%')
   ORDER BY CASE COALESCE(p_order_by, 0) WHEN 0 THEN Recipient END, CASE p_order_by WHEN 1 THEN Recipient END DESC,
            CASE p_order_by WHEN 2 THEN Sent END, CASE p_order_by WHEN 3 THEN Sent END DESC, Sent DESC;
END$$

-- ---------------------------------------------------------------- standard tasks and categories

CREATE OR REPLACE PROCEDURE spStandardTaskInsert(IN p_task VARCHAR(4000), IN p_urgent BOOL, IN p_owner INT, IN p_owner_employee_id INT,
  IN p_due INT, IN p_offset INT, OUT p_task_id INT)
BEGIN
  INSERT INTO StandardTask (Task, Urgent, Owner, OwnerEmployeeID, Due, `Offset`)
  VALUES (p_task, COALESCE(p_urgent, 0), IF(p_owner_employee_id IS NULL, COALESCE(p_owner, 0), 3), p_owner_employee_id, COALESCE(p_due, 0), COALESCE(p_offset, 0));
  SET p_task_id = LAST_INSERT_ID();
  CALL spAuditWrite(30, 4, 'Standard task added', NULL, p_task);
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskUpdate(IN p_task_id INT, IN p_task VARCHAR(4000), IN p_urgent BOOL, IN p_owner INT,
  IN p_owner_employee_id INT, IN p_due INT, IN p_offset INT)
BEGIN
  UPDATE StandardTask SET Task = p_task, Urgent = COALESCE(p_urgent, 0), Owner = IF(p_owner_employee_id IS NULL, COALESCE(p_owner, 0), 3),
         OwnerEmployeeID = p_owner_employee_id, Due = COALESCE(p_due, 0), `Offset` = COALESCE(p_offset, 0)
   WHERE TaskID = p_task_id;
  CALL spAuditWrite(30, 2, 'Standard task changed', NULL, p_task);
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskDelete(IN p_task_id INT)
BEGIN
  SET @audit_text = (SELECT `Task` FROM `StandardTask` WHERE `TaskID` = p_task_id);
  DELETE FROM StandardTask WHERE TaskID = p_task_id;
  CALL spAuditWrite(30, 8, 'Standard task deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE VIEW vwStandardTask AS
SELECT TaskID, Task, Urgent, Owner, OwnerEmployeeID, Due, `Offset`,
       CAST(CONCAT(CASE WHEN `Offset` = 0 THEN 'On' WHEN `Offset` > 0 THEN CONCAT(`Offset`, ' day', IF(`Offset` = 1, '', 's'), ' after')
                        ELSE CONCAT(-`Offset`, ' day', IF(`Offset` = -1, '', 's'), ' before') END, ' ',
                   ELT(Due + 1, 'the day leave is requested', 'the first day off', 'the first day back')) AS CHAR(100)) AS `Due Text`,
       CAST(CASE WHEN OwnerEmployeeID IS NOT NULL THEN fnPersonListAs(OwnerEmployeeID)
                 ELSE ELT(Owner + 1, 'Current user', 'Departing employee', 'Departing employee''s manager', '') END AS CHAR(400)) AS `Owner Text`
  FROM StandardTask$$

CREATE OR REPLACE PROCEDURE spStandardTaskSelect(IN p_task_id INT)
BEGIN
  SELECT * FROM vwStandardTask WHERE TaskID = p_task_id;
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskList()
BEGIN
  SELECT * FROM vwStandardTask ORDER BY Due, `Offset`, Task;
END$$

-- Adds a category, or (the program's update sends the key in @category_id) changes it.
CREATE OR REPLACE PROCEDURE spStandardTaskCategoryInsert(IN p_category VARCHAR(50), IN p_note TEXT, INOUT p_category_id INT)
BEGIN
  IF p_category_id IS NOT NULL AND EXISTS (SELECT * FROM StandardTaskCategory WHERE CategoryID = p_category_id) THEN
    UPDATE StandardTaskCategory SET Category = p_category, Note = COALESCE(p_note, '') WHERE CategoryID = p_category_id;
  ELSE
    INSERT INTO StandardTaskCategory (Category, Note) VALUES (p_category, COALESCE(p_note, ''));
    SET p_category_id = LAST_INSERT_ID();
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskCategoryDelete(IN p_category_id INT)
BEGIN
  DELETE FROM StandardTaskCategory WHERE CategoryID = p_category_id;
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskCategorySelect(IN p_categoryID INT)
BEGIN
  SELECT Category, Note, CategoryID FROM StandardTaskCategory WHERE CategoryID = p_categoryID;
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskCategoryList()
BEGIN
  SELECT Category, Note, CategoryID FROM StandardTaskCategory ORDER BY Category;
END$$

CREATE OR REPLACE PROCEDURE spStandardTaskCategoryGetNote(IN p_category_id INT)
BEGIN
  SELECT Note FROM StandardTaskCategory WHERE CategoryID = p_category_id;
END$$

-- The employment statuses of the status history, and whether each ends employment.
CREATE OR REPLACE PROCEDURE spStatusList()
BEGIN
  SELECT Status, StatusID, `Terminated` FROM EmploymentStatus ORDER BY `Terminated`, Status;
END$$

-- ---------------------------------------------------------------- notes

CREATE OR REPLACE PROCEDURE spNoteClassInsert(IN p_class VARCHAR(50), OUT p_class_id INT)
BEGIN
  INSERT INTO NoteClass (Class) VALUES (p_class);
  SET p_class_id = LAST_INSERT_ID();
  CALL spAuditWrite(46, 4, 'Note class added', NULL, p_class);
END$$

CREATE OR REPLACE PROCEDURE spNoteClassUpdate(IN p_class_id INT, IN p_class VARCHAR(50))
BEGIN
  UPDATE NoteClass SET Class = p_class WHERE ClassID = p_class_id;
  CALL spAuditWrite(46, 2, 'Note class changed', NULL, p_class);
END$$

CREATE OR REPLACE PROCEDURE spNoteClassDelete(IN p_class_id INT)
BEGIN
  SET @audit_text = (SELECT `Class` FROM `NoteClass` WHERE `ClassID` = p_class_id);
  DELETE FROM NoteClass WHERE ClassID = p_class_id;
  CALL spAuditWrite(46, 8, 'Note class deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spNoteClassList()
BEGIN
  SELECT Class, ClassID FROM NoteClass ORDER BY Class;
END$$

CREATE OR REPLACE PROCEDURE spNoteClassGetnoteClassFromclassID(IN p_class_id INT, OUT p_class VARCHAR(50))
BEGIN
  SET p_class = (SELECT Class FROM NoteClass WHERE ClassID = p_class_id);
END$$

CREATE OR REPLACE VIEW vwNote AS
SELECT n.NoteID, n.Subject, n.Note, n.InvoiceID, n.PaymentID, n.ClassID, n.Day AS `Day Past 1900`, n.Created, n.`Last Updated`,
       n.`Created By`, n.`Last Updated By`, COALESCE(c.Class, '') AS Class, n.PersonID,
       CAST(CASE WHEN n.PersonID IS NOT NULL THEN fnPersonListAs(n.PersonID) WHEN n.InvoiceID IS NOT NULL THEN CONCAT('Invoice ', n.InvoiceID)
                 WHEN n.PaymentID IS NOT NULL THEN CONCAT('Payment ', n.PaymentID) ELSE '' END AS CHAR(400)) AS Regarding
  FROM Note n LEFT JOIN NoteClass c ON c.ClassID = n.ClassID$$

CREATE OR REPLACE PROCEDURE spNoteInsert(IN p_subject VARCHAR(50), IN p_note TEXT, IN p_class_id INT, IN p_day_past_1900 INT,
  IN p_person_id INT, IN p_invoice_id INT, IN p_payment_id INT, OUT p_note_id INT)
BEGIN
  INSERT INTO Note (Subject, Note, ClassID, Day, PersonID, InvoiceID, PaymentID, `Created By`, `Last Updated By`)
  VALUES (COALESCE(p_subject, ''), COALESCE(p_note, ''), p_class_id, COALESCE(fnPeopleDay(p_day_past_1900), CURDATE()), p_person_id,
          p_invoice_id, p_payment_id, fnCurrentLogin(), fnCurrentLogin());
  SET p_note_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spNoteUpdate(IN p_note_id INT, IN p_subject VARCHAR(50), IN p_note TEXT, IN p_class_id INT, IN p_day_past_1900 INT,
  IN p_person_id INT, IN p_invoice_id INT, IN p_payment_id INT)
BEGIN
  UPDATE Note SET Subject = COALESCE(p_subject, ''), Note = COALESCE(p_note, ''), ClassID = p_class_id,
         Day = COALESCE(fnPeopleDay(p_day_past_1900), Day), PersonID = p_person_id, InvoiceID = p_invoice_id, PaymentID = p_payment_id,
         `Last Updated` = NOW(), `Last Updated By` = fnCurrentLogin()
   WHERE NoteID = p_note_id;
END$$

CREATE OR REPLACE PROCEDURE spNoteDelete(IN p_note_id INT)
BEGIN
  DELETE FROM Note WHERE NoteID = p_note_id;
END$$

CREATE OR REPLACE PROCEDURE spNoteSelect(IN p_note_id INT)
BEGIN
  SELECT * FROM vwNote WHERE NoteID = p_note_id;
END$$

-- The notes of a class, between two days, about a person, an invoice or a payment (@payer_id: the
-- person who paid).
CREATE OR REPLACE PROCEDURE spNoteList(IN p_class_id INT, IN p_payer_id INT, IN p_day_min INT, IN p_day_max INT, IN p_person_id INT,
  IN p_invoice_id INT, IN p_payment_id INT, IN p_subject VARCHAR(50), IN p_note TEXT, IN p_day_past_1900 INT)
BEGIN
  SELECT * FROM vwNote
   WHERE (p_class_id IS NULL OR ClassID = p_class_id) AND (p_person_id IS NULL OR PersonID = p_person_id)
     AND (p_payer_id IS NULL OR PersonID = p_payer_id)
     AND (p_invoice_id IS NULL OR InvoiceID = p_invoice_id) AND (p_payment_id IS NULL OR PaymentID = p_payment_id)
     AND `Day Past 1900` BETWEEN COALESCE(fnDayToDate(p_day_min), '1753-01-01') AND COALESCE(fnDayToDate(p_day_max), '9999-12-31')
   ORDER BY `Day Past 1900` DESC, NoteID DESC;
END$$

CREATE OR REPLACE PROCEDURE spNoteListDistinctSubjects()
BEGIN
  SELECT DISTINCT Subject FROM Note WHERE Subject <> '' ORDER BY Subject;
END$$

CREATE OR REPLACE PROCEDURE spLeaveNoteInsert(IN p_note TEXT, IN p_jurisdiction VARCHAR(50), OUT p_note_id INT)
BEGIN
  INSERT INTO LeaveNote (Note, Jurisdiction) VALUES (COALESCE(p_note, ''), COALESCE(p_jurisdiction, ''));
  SET p_note_id = LAST_INSERT_ID();
  CALL spAuditWrite(34, 4, 'Leave note added', NULL, p_note);
END$$

CREATE OR REPLACE PROCEDURE spLeaveNoteUpdate(IN p_note_id INT, IN p_note TEXT, IN p_jurisdiction VARCHAR(50))
BEGIN
  UPDATE LeaveNote SET Note = COALESCE(p_note, ''), Jurisdiction = COALESCE(p_jurisdiction, '') WHERE NoteID = p_note_id;
  CALL spAuditWrite(34, 2, 'Leave note changed', NULL, p_note);
END$$

CREATE OR REPLACE PROCEDURE spLeaveNoteDelete(IN p_note_id INT)
BEGIN
  SET @audit_text = (SELECT `Note` FROM `LeaveNote` WHERE `NoteID` = p_note_id);
  DELETE FROM LeaveNote WHERE NoteID = p_note_id;
  CALL spAuditWrite(34, 8, 'Leave note deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spLeaveNoteSelect(IN p_note_id INT)
BEGIN
  SELECT Jurisdiction, Note, NoteID FROM LeaveNote WHERE NoteID = p_note_id;
END$$

CREATE OR REPLACE PROCEDURE spLeaveNoteList()
BEGIN
  SELECT Jurisdiction, Note, NoteID FROM LeaveNote ORDER BY Jurisdiction;
END$$

CREATE OR REPLACE PROCEDURE spLeaveNoteListJurisdictions()
BEGIN
  SELECT Jurisdiction, NoteID FROM LeaveNote ORDER BY Jurisdiction;
END$$

-- ---------------------------------------------------------------- flags

CREATE OR REPLACE PROCEDURE spFlagInsert(IN p_type_id INT, IN p_field_id INT, IN p_flag VARCHAR(50), OUT p_flag_id INT)
BEGIN
  INSERT INTO Flag (TypeID, FieldID, Flag) VALUES (p_type_id, p_field_id, p_flag);
  SET p_flag_id = LAST_INSERT_ID();
  CALL spAuditWrite(45, 4, 'Flag added', NULL, p_flag);
END$$

CREATE OR REPLACE PROCEDURE spFlagUpdate(IN p_flag_id INT, IN p_flag VARCHAR(50), IN p_type_id INT, IN p_field_id INT)
BEGIN
  UPDATE Flag SET Flag = p_flag, TypeID = COALESCE(p_type_id, TypeID), FieldID = IF(p_type_id IS NULL, FieldID, p_field_id) WHERE FlagID = p_flag_id;
  CALL spAuditWrite(45, 2, 'Flag changed', NULL, p_flag);
END$$

CREATE OR REPLACE PROCEDURE spFlagDelete(IN p_flag_id INT)
BEGIN
  SET @audit_text = (SELECT `Flag` FROM `Flag` WHERE `FlagID` = p_flag_id);
  DELETE FROM Flag WHERE FlagID = p_flag_id;
  CALL spAuditWrite(45, 8, 'Flag deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spFlagList(IN p_type_id INT, IN p_field_id INT, IN p_flag VARCHAR(50))
BEGIN
  SELECT FlagID AS ItemID, TypeID, FieldID, Flag, FlagID FROM Flag
   WHERE (p_type_id IS NULL OR TypeID = p_type_id) AND (p_field_id IS NULL OR FieldID = p_field_id) AND (p_flag IS NULL OR Flag = p_flag)
   ORDER BY Flag;
END$$

-- ---------------------------------------------------------------- projects

CREATE OR REPLACE PROCEDURE spProjectClassInsert(IN p_class VARCHAR(50), OUT p_class_id INT)
BEGIN
  INSERT INTO ProjectClass (Class) VALUES (p_class);
  SET p_class_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spProjectClassUpdate(IN p_class_id INT, IN p_class VARCHAR(50))
BEGIN
  UPDATE ProjectClass SET Class = p_class WHERE ClassID = p_class_id;
END$$

CREATE OR REPLACE PROCEDURE spProjectClassDelete(IN p_class_id INT)
BEGIN
  DELETE FROM ProjectClass WHERE ClassID = p_class_id;
END$$

CREATE OR REPLACE PROCEDURE spProjectClassSelect(IN p_class_id INT)
BEGIN
  SELECT Class, ClassID FROM ProjectClass WHERE ClassID = p_class_id;
END$$

CREATE OR REPLACE PROCEDURE spProjectClassList()
BEGIN
  SELECT Class, ClassID FROM ProjectClass ORDER BY Class;
END$$

-- The name of a time type (the time area's table; '' until it exists).
CREATE OR REPLACE FUNCTION fnProjectTimeType(p_type_id INT) RETURNS VARCHAR(50) READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN '';
  IF p_type_id IS NULL THEN RETURN ''; END IF;
  RETURN COALESCE((SELECT Type FROM TimeType WHERE TypeID = p_type_id), '');
END$$

CREATE OR REPLACE VIEW vwProject AS
SELECT p.ProjectID, p.Project, p.ProjectManagerID, p.Active, p.`Pay Rate`, p.`Billing Rate`, p.Note, p.LocationID, COALESCE(l.`List As`, '') AS Location,
       fnPersonListAs(p.ProjectManagerID) AS `Project Manager`, c.Class, p.ClassID, p.`Fixed Billing`, p.`Fixed Pay`, p.Number, p.`Order`,
       p.DefaultTimeTypeID, CAST(fnProjectTimeType(p.DefaultTimeTypeID) AS CHAR(50)) AS `Default Time Type`, p.`Terminal Work Code`
  FROM Project p JOIN ProjectClass c ON c.ClassID = p.ClassID LEFT JOIN Location l ON l.LocationID = p.LocationID$$

CREATE OR REPLACE PROCEDURE spProjectInsert(IN p_project VARCHAR(50), IN p_project_manager_id INT, IN p_active BOOL, IN p_pay_rate DECIMAL(19,4),
  IN p_billing_rate DECIMAL(19,4), IN p_note TEXT, IN p_location_id INT, IN p_class_id INT, IN p_fixed_pay DECIMAL(19,4), IN p_fixed_billing DECIMAL(19,4),
  IN p_number VARCHAR(50), IN p_default_time_type_id INT, IN p_terminal_work_code SMALLINT, OUT p_project_id INT)
BEGIN
  INSERT INTO Project (Project, ProjectManagerID, Active, `Pay Rate`, `Billing Rate`, Note, LocationID, ClassID, `Fixed Pay`, `Fixed Billing`,
                       Number, `Order`, DefaultTimeTypeID, `Terminal Work Code`)
  SELECT p_project, p_project_manager_id, COALESCE(p_active, 1), p_pay_rate, p_billing_rate, COALESCE(p_note, ''), p_location_id, p_class_id,
         p_fixed_pay, p_fixed_billing, COALESCE(p_number, ''), COALESCE(MAX(`Order`), 0) + 1, p_default_time_type_id, COALESCE(p_terminal_work_code, 0)
    FROM Project;
  SET p_project_id = LAST_INSERT_ID();
  CALL spAuditWrite(43, 4, 'Project added', NULL, p_project);
END$$

CREATE OR REPLACE PROCEDURE spProjectUpdate(IN p_project_id INT, IN p_project VARCHAR(50), IN p_project_manager_id INT, IN p_active BOOL,
  IN p_pay_rate DECIMAL(19,4), IN p_billing_rate DECIMAL(19,4), IN p_note TEXT, IN p_location_id INT, IN p_class_id INT,
  IN p_fixed_pay DECIMAL(19,4), IN p_fixed_billing DECIMAL(19,4), IN p_number VARCHAR(50), IN p_default_time_type_id INT, IN p_terminal_work_code SMALLINT)
BEGIN
  UPDATE Project SET Project = p_project, ProjectManagerID = p_project_manager_id, Active = COALESCE(p_active, 1), `Pay Rate` = p_pay_rate,
         `Billing Rate` = p_billing_rate, Note = COALESCE(p_note, ''), LocationID = p_location_id, ClassID = p_class_id,
         `Fixed Pay` = p_fixed_pay, `Fixed Billing` = p_fixed_billing, Number = COALESCE(p_number, ''),
         DefaultTimeTypeID = p_default_time_type_id, `Terminal Work Code` = COALESCE(p_terminal_work_code, 0)
   WHERE ProjectID = p_project_id;
  CALL spAuditWrite(43, 2, 'Project changed', NULL, p_project);
END$$

CREATE OR REPLACE PROCEDURE spProjectDelete(IN p_project_id INT)
BEGIN
  SET @audit_text = (SELECT `Project` FROM `Project` WHERE `ProjectID` = p_project_id);
  DELETE FROM Project WHERE ProjectID = p_project_id;
  CALL spAuditWrite(43, 8, 'Project deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spProjectSelect(IN p_project_id INT)
BEGIN
  SELECT * FROM vwProject WHERE ProjectID = p_project_id;
END$$

CREATE OR REPLACE PROCEDURE spProjectGetNameFromProjectID(IN p_project_id INT, OUT p_project VARCHAR(50))
BEGIN
  SET p_project = (SELECT Project FROM Project WHERE ProjectID = p_project_id);
END$$

-- The projects a ProjectFilter asks for (a NULL rate passes a rate range only when @..._not_null is not 1).
CREATE OR REPLACE PROCEDURE spProjectList(IN p_project_manager_id INT, IN p_active BOOL, IN p_location_id INT, IN p_class_id INT,
  IN p_pay_rate_not_null BOOL, IN p_pay_rate_min DECIMAL(19,4), IN p_pay_rate_max DECIMAL(19,4),
  IN p_billing_rate_not_null BOOL, IN p_billing_rate_min DECIMAL(19,4), IN p_billing_rate_max DECIMAL(19,4),
  IN p_fixed_pay_not_null BOOL, IN p_fixed_pay_min DECIMAL(19,4), IN p_fixed_pay_max DECIMAL(19,4),
  IN p_fixed_billing_not_null BOOL, IN p_fixed_billing_min DECIMAL(19,4), IN p_fixed_billing_max DECIMAL(19,4))
BEGIN
  SELECT * FROM vwProject
   WHERE (p_project_manager_id IS NULL OR ProjectManagerID = p_project_manager_id) AND (p_active IS NULL OR Active = p_active)
     AND (p_location_id IS NULL OR LocationID = p_location_id) AND (p_class_id IS NULL OR ClassID = p_class_id)
     AND (p_pay_rate_not_null IS NULL OR (`Pay Rate` IS NOT NULL) = p_pay_rate_not_null)
     AND (`Pay Rate` IS NULL OR `Pay Rate` BETWEEN COALESCE(p_pay_rate_min, -922337203685477) AND COALESCE(p_pay_rate_max, 922337203685477))
     AND (p_billing_rate_not_null IS NULL OR (`Billing Rate` IS NOT NULL) = p_billing_rate_not_null)
     AND (`Billing Rate` IS NULL OR `Billing Rate` BETWEEN COALESCE(p_billing_rate_min, -922337203685477) AND COALESCE(p_billing_rate_max, 922337203685477))
     AND (p_fixed_pay_not_null IS NULL OR (`Fixed Pay` IS NOT NULL) = p_fixed_pay_not_null)
     AND (`Fixed Pay` IS NULL OR `Fixed Pay` BETWEEN COALESCE(p_fixed_pay_min, -922337203685477) AND COALESCE(p_fixed_pay_max, 922337203685477))
     AND (p_fixed_billing_not_null IS NULL OR (`Fixed Billing` IS NOT NULL) = p_fixed_billing_not_null)
     AND (`Fixed Billing` IS NULL OR `Fixed Billing` BETWEEN COALESCE(p_fixed_billing_min, -922337203685477) AND COALESCE(p_fixed_billing_max, 922337203685477))
   ORDER BY `Order`, Project;
END$$

CREATE OR REPLACE VIEW vwEmployeeProject AS
SELECT ep.ItemID, ep.EmployeeID, ep.ProjectID, ep.`Pay Rate`, ep.`Billing Rate`, ep.Start, ep.Stop, ep.`Percent` AS `Percent of Time Allocated`,
       fnPersonListAs(ep.EmployeeID) AS Employee, p.Project, CAST(COALESCE(ep.`Pay Rate`, p.`Pay Rate`, 0) AS DECIMAL(19,4)) AS `Inherited Pay Rate`,
       CAST(COALESCE(ep.`Billing Rate`, p.`Billing Rate`, 0) AS DECIMAL(19,4)) AS `Inherited Billing Rate`, ep.Comment, ep.`Fixed Pay`, ep.`Fixed Billing`,
       CAST(COALESCE(ep.`Fixed Pay`, p.`Fixed Pay`, 0) AS DECIMAL(19,4)) AS `Inherited Fixed Pay`,
       CAST(COALESCE(ep.`Fixed Billing`, p.`Fixed Billing`, 0) AS DECIMAL(19,4)) AS `Inherited Fixed Billing`, ep.Flags, p.ProjectManagerID
  FROM EmployeeProject ep JOIN Project p ON p.ProjectID = ep.ProjectID$$

CREATE OR REPLACE PROCEDURE spEmployeeProjectInsert(IN p_project_id INT, IN p_employee_id INT, IN p_pay_rate DECIMAL(19,4), IN p_billing_rate DECIMAL(19,4),
  IN p_start_day INT, IN p_stop_day INT, IN p_percent INT, IN p_comment VARCHAR(50), IN p_fixed_pay DECIMAL(19,4), IN p_fixed_billing DECIMAL(19,4),
  IN p_flags INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EmployeeProject (ProjectID, EmployeeID, `Pay Rate`, `Billing Rate`, Start, Stop, `Percent`, Comment, `Fixed Pay`, `Fixed Billing`, Flags)
  VALUES (p_project_id, p_employee_id, p_pay_rate, p_billing_rate, fnPeopleDay(p_start_day), fnPeopleDay(p_stop_day), COALESCE(p_percent, 100),
          COALESCE(p_comment, ''), p_fixed_pay, p_fixed_billing, COALESCE(p_flags, 0));
  SET p_item_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEmployeeProjectUpdate(IN p_item_id INT, IN p_project_id INT, IN p_employee_id INT, IN p_pay_rate DECIMAL(19,4),
  IN p_billing_rate DECIMAL(19,4), IN p_start_day INT, IN p_stop_day INT, IN p_percent INT, IN p_comment VARCHAR(50), IN p_fixed_pay DECIMAL(19,4),
  IN p_fixed_billing DECIMAL(19,4), IN p_flags INT)
BEGIN
  UPDATE EmployeeProject SET ProjectID = p_project_id, EmployeeID = p_employee_id, `Pay Rate` = p_pay_rate, `Billing Rate` = p_billing_rate,
         Start = fnPeopleDay(p_start_day), Stop = fnPeopleDay(p_stop_day), `Percent` = COALESCE(p_percent, 100), Comment = COALESCE(p_comment, ''),
         `Fixed Pay` = p_fixed_pay, `Fixed Billing` = p_fixed_billing, Flags = COALESCE(p_flags, Flags)
   WHERE ItemID = p_item_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeProjectDelete(IN p_item_id INT)
BEGIN
  DELETE FROM EmployeeProject WHERE ItemID = p_item_id;
END$$

-- The employee's work on the project on a day.
CREATE OR REPLACE PROCEDURE spEmployeeProjectSelect(IN p_employee_id INT, IN p_project_id INT, IN p_day INT)
BEGIN
  DECLARE v_day DATETIME DEFAULT COALESCE(fnPeopleDay(p_day), CURDATE());
  SELECT * FROM vwEmployeeProject
   WHERE EmployeeID = p_employee_id AND ProjectID = p_project_id AND Start <= v_day AND (Stop IS NULL OR Stop >= v_day)
   ORDER BY Start DESC LIMIT 1;
END$$

-- The work on projects of the employees of a batch that an EmployeeProjectFilter asks for, of the
-- employees whose employment history the user may read (@authorized: all of them).
CREATE OR REPLACE PROCEDURE spEmployeeProjectList(IN p_batch_id INT, IN p_project_id INT, IN p_open_as_of INT, IN p_closed_between_min INT,
  IN p_closed_between_max INT, IN p_project_manager_id_not_null BOOL, IN p_project_manager_id INT, IN p_percent_min INT, IN p_percent_max INT,
  IN p_pay_rate_not_null BOOL, IN p_pay_rate_min DECIMAL(19,4), IN p_pay_rate_max DECIMAL(19,4),
  IN p_billing_rate_not_null BOOL, IN p_billing_rate_min DECIMAL(19,4), IN p_billing_rate_max DECIMAL(19,4),
  IN p_inherited_pay_rate_min DECIMAL(19,4), IN p_inherited_pay_rate_max DECIMAL(19,4),
  IN p_inherited_billing_rate_min DECIMAL(19,4), IN p_inherited_billing_rate_max DECIMAL(19,4), OUT p_authorized BOOL)
BEGIN
  DECLARE v_open DATETIME DEFAULT fnPeopleDay(p_open_as_of);
  DECLARE v_closed_min DATETIME DEFAULT fnPeopleDay(p_closed_between_min);
  DECLARE v_closed_max DATETIME DEFAULT fnDayToDate(p_closed_between_max);
  SET p_authorized = NOT EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND (fnPermissionOnPerson(t.X, 1073741824) & 1) = 0);
  SELECT ep.* FROM vwEmployeeProject ep
   WHERE (p_batch_id IS NULL OR EXISTS (SELECT * FROM TempX t WHERE t.BatchID = p_batch_id AND t.X = ep.EmployeeID))
     AND (fnPermissionOnPerson(ep.EmployeeID, 1073741824) & 1) <> 0
     AND (p_project_id IS NULL OR ep.ProjectID = p_project_id)
     AND (v_open IS NULL OR (ep.Start <= v_open AND (ep.Stop IS NULL OR ep.Stop >= v_open)))
     AND (v_closed_min IS NULL OR ep.Stop >= v_closed_min) AND (p_closed_between_max IS NULL OR v_closed_min IS NULL OR ep.Stop <= v_closed_max)
     AND (p_project_manager_id_not_null IS NULL OR (ep.ProjectManagerID IS NOT NULL) = p_project_manager_id_not_null)
     AND (p_project_manager_id IS NULL OR ep.ProjectManagerID = p_project_manager_id)
     AND ep.`Percent of Time Allocated` BETWEEN COALESCE(p_percent_min, 0) AND COALESCE(p_percent_max, 2147483647)
     AND (p_pay_rate_not_null IS NULL OR (ep.`Pay Rate` IS NOT NULL) = p_pay_rate_not_null)
     AND (ep.`Pay Rate` IS NULL OR ep.`Pay Rate` BETWEEN COALESCE(p_pay_rate_min, -214748) AND COALESCE(p_pay_rate_max, 214748))
     AND (p_billing_rate_not_null IS NULL OR (ep.`Billing Rate` IS NOT NULL) = p_billing_rate_not_null)
     AND (ep.`Billing Rate` IS NULL OR ep.`Billing Rate` BETWEEN COALESCE(p_billing_rate_min, -214748) AND COALESCE(p_billing_rate_max, 214748))
     AND ep.`Inherited Pay Rate` BETWEEN COALESCE(p_inherited_pay_rate_min, -214748) AND COALESCE(p_inherited_pay_rate_max, 214748)
     AND ep.`Inherited Billing Rate` BETWEEN COALESCE(p_inherited_billing_rate_min, -214748) AND COALESCE(p_inherited_billing_rate_max, 214748)
   ORDER BY ep.Project, ep.Employee, ep.Start;
END$$

-- ---------------------------------------------------------------- attachments

CREATE OR REPLACE PROCEDURE spAttachmentTempUpload(IN p_attachment LONGBLOB, IN p_name VARCHAR(50), IN p_type VARCHAR(50), OUT p_attachment_id INT)
BEGIN
  INSERT INTO AttachmentTemp (Attachment, Name, Type) VALUES (p_attachment, COALESCE(p_name, ''), COALESCE(p_type, ''));
  SET p_attachment_id = LAST_INSERT_ID();
END$$

DELIMITER ;
