-- Security: database users and roles as the program manages them (a plain form of SQL Server's
-- syslogins, sysusers and sysmembers), permissions on objects and on person attributes by scope,
-- audit settings and trail, and the licence key procedures (MariaDB dialect, database IHR).
-- The current user is the login of the session (USER()); the server's own login 'sa' (and the
-- MariaDB administrator 'root') is the database owner, dbo.

CREATE TABLE IF NOT EXISTS syslogins (
  name VARCHAR(128) NOT NULL PRIMARY KEY,
  sid VARBINARY(85) NOT NULL UNIQUE,
  isntname BOOL NOT NULL DEFAULT 0,
  isntgroup BOOL NOT NULL DEFAULT 0,
  isntuser BOOL NOT NULL DEFAULT 0,
  sysadmin BOOL NOT NULL DEFAULT 0
);
INSERT IGNORE INTO syslogins (name, sid, sysadmin) VALUES ('sa', 0x01, 1);

CREATE TABLE IF NOT EXISTS sysusers (
  uid SMALLINT NOT NULL PRIMARY KEY,
  name VARCHAR(128) NOT NULL UNIQUE,
  sid VARBINARY(85) NULL,
  issqlrole BOOL NOT NULL DEFAULT 0,
  isntgroup BOOL NOT NULL DEFAULT 0,
  isntuser BOOL NOT NULL DEFAULT 0,
  issqluser BOOL NOT NULL DEFAULT 0,
  hasdbaccess BOOL NOT NULL DEFAULT 1
);
INSERT IGNORE INTO sysusers (uid, name, sid, issqlrole, issqluser, hasdbaccess) VALUES
  (0, 'public', NULL, 1, 0, 0), (1, 'dbo', 0x01, 0, 1, 1), (16384, 'db_owner', NULL, 1, 0, 0);

CREATE TABLE IF NOT EXISTS sysmembers (
  memberuid SMALLINT NOT NULL,
  groupuid SMALLINT NOT NULL,
  PRIMARY KEY (memberuid, groupuid)
);

CREATE TABLE IF NOT EXISTS PermissionComment (
  uid SMALLINT NOT NULL PRIMARY KEY,
  Permissions VARCHAR(4000) NOT NULL
);

-- Objects (lists of things) the permission mask applies to, and what can be audited on them.
CREATE TABLE IF NOT EXISTS PermissionObject (
  ObjectID INT NOT NULL PRIMARY KEY,
  Object VARCHAR(50) NOT NULL,
  `Permission Possible Mask` INT NOT NULL,
  `Audit Event Mask` INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS PermissionObjectUser (
  ObjectID INT NOT NULL,
  uid SMALLINT NOT NULL,
  `Permission Mask` INT NOT NULL DEFAULT 0,
  `Deny Mask` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ObjectID, uid)
);

-- Attributes of a person (groups of fields, histories, folders) and the scopes over people.
CREATE TABLE IF NOT EXISTS PermissionAttribute (
  AttributeID INT NOT NULL PRIMARY KEY,
  Attribute VARCHAR(50) NOT NULL,
  `Permission Possible Mask` INT NOT NULL,
  Folder BOOL NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS PermissionScope (
  ScopeID INT NOT NULL PRIMARY KEY,
  Scope VARCHAR(50) NOT NULL
);
INSERT IGNORE INTO PermissionScope (ScopeID, Scope) VALUES (1, 'Self'), (2, 'Subordinates'), (3, 'Everyone');

CREATE TABLE IF NOT EXISTS PermissionAttributeUser (
  ScopeID INT NOT NULL,
  AttributeID INT NOT NULL,
  uid SMALLINT NOT NULL,
  `Permission Mask` INT NOT NULL DEFAULT 0,
  `Deny Mask` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ScopeID, AttributeID, uid)
);

CREATE TABLE IF NOT EXISTS AuditTrail (
  AuditID INT AUTO_INCREMENT PRIMARY KEY,
  Occurred DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `User` VARCHAR(128) NOT NULL,
  ObjectID INT NULL,
  EventMask INT NOT NULL DEFAULT 0, -- ReadWriteCreateDeleteEnum: the kind of action
  Event VARCHAR(50) NOT NULL,
  RegardingPersonID INT NULL,
  Description VARCHAR(4000) NOT NULL DEFAULT ''
);

-- Licence keys once saved; a key can be saved only once.
CREATE TABLE IF NOT EXISTS LicenseKey (
  `Key` BIGINT NOT NULL,
  Saved DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CONSTRAINT PK_LicenseKey PRIMARY KEY (`Key`)
);

INSERT INTO PermissionObject (ObjectID, Object, `Permission Possible Mask`) VALUES
  (22, 'Employees', 12),
  (47, 'Notes Own New', 12),
  (9, 'Employment Symmary Reports', 1),
  (54, 'Reminder Email Log', 1),
  (49, 'Audit Log', 1),
  (13, 'Positions', 15),
  (25, 'Equipment', 15),
  (33, 'Pay Grades', 15),
  (56, 'Terminals', 15),
  (67, 'Audit Settings', 3),
  (20, 'Skills', 14),
  (23, 'Exit Checklist', 14),
  (24, 'Benefits', 14),
  (1, 'Departments', 14),
  (6, 'Locations', 14),
  (2, 'Divisions', 14),
  (17, 'Races', 14),
  (11, 'Training Courses', 14),
  (14, 'Custom Fields', 14),
  (10, 'Tests', 14),
  (5, 'Unions', 14),
  (21, 'Shifts', 14),
  (3, 'Job Categories', 14),
  (16, 'Marital Status', 14),
  (27, 'Holidays', 14),
  (26, 'Leave Plans', 14),
  (7, 'Review Ratings', 14),
  (8, 'Review Types', 14),
  (12, 'Successor Stages', 14),
  (15, 'I9 Status', 14),
  (4, 'Certifications', 14),
  (28, 'Denial Reasons', 14),
  (30, 'Standard Tasks', 14),
  (32, 'Licenses', 14),
  (35, 'Leave Types', 14),
  (36, 'Position Statuses', 14),
  (37, 'Employment Statuses', 14),
  (38, 'New Hire Checklist', 14),
  (39, 'Leave Approval Types', 14),
  (40, 'Calendar Remarks', 14),
  (41, 'Languages', 14),
  (42, 'Filters', 14),
  (43, 'Projects', 14),
  (44, 'Time Schemas', 14),
  (34, 'Leave Notes', 14),
  (45, 'Flags', 14),
  (46, 'Note Classes', 14),
  (47, 'COBRAQ Es', 14),
  (48, 'In Out Statuses', 14),
  (50, 'FLSA Options', 14),
  (51, 'Expense Accounts', 14),
  (52, 'Occurrence Types', 14),
  (53, 'Reports Custom', 14),
  (54, 'Emailed Reminders Log', 14),
  (55, 'Termination Reasons', 14),
  (57, 'Compensation Events', 14),
  (59, 'Time Types', 14),
  (60, 'Invoice Templates', 14),
  (61, 'Injury Types', 14),
  (62, 'Course Types', 14),
  (63, 'Credit Types', 14),
  (64, 'Equipment Types', 14),
  (65, 'RTW Items', 14),
  (66, 'Visa Status', 14)
  ON DUPLICATE KEY UPDATE `Permission Possible Mask` = `Permission Possible Mask` | VALUES(`Permission Possible Mask`);
INSERT INTO PermissionAttribute (AttributeID, Attribute, `Permission Possible Mask`, Folder) VALUES
  (12, 'Delete Employee', 8, 0),
  (10002, 'Employee Leave Schedules', 1, 0),
  (10003, 'Employee Leave Summary', 1, 0),
  (1024, 'Compensation History', 15, 0),
  (262144, 'Timecard Pending', 15, 0),
  (262145, 'Timecard Approved', 15, 0),
  (2048, 'Test History', 15, 0),
  (4096, 'Training History', 15, 0),
  (134217728, 'Emergency Contacts', 15, 0),
  (67108864, 'Succeeds', 15, 0),
  (524288, 'Succeeded By', 15, 0),
  (32768, 'Person Unions', 15, 0),
  (131072, 'Notes', 15, 0),
  (1073741824, 'Employment History', 15, 0),
  (8192, 'Person Education', 15, 0),
  (65536, 'Certifications History', 15, 0),
  (10000, 'Continuing Education', 15, 0),
  (16384, 'Reviews', 15, 0),
  (10001, 'Employee Leave Detail Pending', 15, 0),
  (10005, 'Tasks Owned By Employee', 15, 0),
  (10006, 'Person Licenses', 15, 0),
  (47, 'Notes Own Old', 15, 0),
  (48, 'Notes Created By Others', 15, 0),
  (50, 'In Out Status', 15, 0),
  (10010, 'Employee Expenses Pending', 15, 0),
  (10011, 'Employee Expenses Approved', 15, 0),
  (536870913, 'Benefit Invoices', 15, 0),
  (536870914, 'Benefit Payments', 15, 0),
  (10007, 'Person Languages', 15, 0),
  (11, 'Folders', 15, 1),
  (1, 'Home', 3, 0),
  (2, 'Work', 3, 0),
  (4, 'Personal', 3, 0),
  (8, 'Organizational', 3, 0),
  (16, 'Next Review', 3, 0),
  (32, 'Security Account', 3, 0),
  (64, 'Pay Step', 3, 0),
  (16777216, 'Termination', 3, 0),
  (2097152, 'Skills', 3, 0),
  (1048576, 'Exit Checklist', 3, 0),
  (1048577, 'New Hire Checklist', 3, 0),
  (4194304, 'Custom', 3, 0),
  (536870912, 'Employee Benefits', 3, 0),
  (128, 'Employee Leave Accrual', 7, 0),  -- read, write and create: the leave plan dialog tests create
  (9, 'Delegated Manager', 3, 0),
  (10, 'Terminal Sync Settings', 3, 0),
  (10013, 'Employee Leave Detail Approved', 14, 0),
  (10008, 'Timecard Schema', 2, 0)
  ON DUPLICATE KEY UPDATE `Permission Possible Mask` = `Permission Possible Mask` | VALUES(`Permission Possible Mask`);

DELIMITER $$

CREATE OR REPLACE FUNCTION fnCurrentLogin() RETURNS VARCHAR(128) NOT DETERMINISTIC
BEGIN
  DECLARE v_login VARCHAR(128) DEFAULT SUBSTRING_INDEX(USER(), '@', 1);
  RETURN IF(v_login = 'root', 'sa', v_login);
END$$

-- The database user of the session: the user mapped to its login, else NULL.
CREATE OR REPLACE FUNCTION fnCurrentUID() RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT u.uid FROM sysusers u JOIN syslogins l ON l.sid = u.sid WHERE l.name = fnCurrentLogin() LIMIT 1);
END$$

CREATE OR REPLACE FUNCTION fnIsDBOwner() RETURNS BOOL READS SQL DATA
BEGIN
  DECLARE v_uid INT DEFAULT fnCurrentUID();
  RETURN v_uid = 1
      OR EXISTS (SELECT * FROM sysmembers WHERE memberuid = v_uid AND groupuid = 16384)
      OR EXISTS (SELECT * FROM syslogins WHERE name = fnCurrentLogin() AND sysadmin = 1);
END$$

-- The person linked to the current login (Employee.SID).
CREATE OR REPLACE FUNCTION fnCurrentPersonID() RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT e.EmployeeID FROM Employee e JOIN syslogins l ON l.sid = e.SID WHERE l.name = fnCurrentLogin() LIMIT 1);
END$$

-- Whether @manager_id manages @person_id directly or through other managers.
CREATE OR REPLACE FUNCTION fnIsSuperior(p_manager_id INT, p_person_id INT) RETURNS BOOL READS SQL DATA
BEGIN
  DECLARE v_id INT DEFAULT p_person_id;
  DECLARE v_hops INT DEFAULT 0;
  IF p_manager_id IS NULL THEN RETURN 0; END IF;
  WHILE v_id IS NOT NULL AND v_hops < 100 DO
    SET v_id = (SELECT ManagerID FROM Employee WHERE EmployeeID = v_id);
    IF v_id = p_manager_id THEN RETURN 1; END IF;
    SET v_hops = v_hops + 1;
  END WHILE;
  RETURN 0;
END$$

-- What the current user may do on a list of things: all it is possible for the owner, else the
-- allowed bits of the user and its roles less the denied ones.
CREATE OR REPLACE FUNCTION fnPermissionOnObject(p_object_id INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE v_uid INT DEFAULT fnCurrentUID();
  DECLARE v_allow INT DEFAULT 0;
  DECLARE v_deny INT DEFAULT 0;
  IF fnIsDBOwner() THEN
    RETURN COALESCE((SELECT `Permission Possible Mask` FROM PermissionObject WHERE ObjectID = p_object_id), 15);
  END IF;
  SELECT COALESCE(BIT_OR(`Permission Mask`), 0), COALESCE(BIT_OR(`Deny Mask`), 0) INTO v_allow, v_deny
    FROM PermissionObjectUser
   WHERE ObjectID = p_object_id AND (uid = v_uid OR uid = 0 OR uid IN (SELECT groupuid FROM sysmembers WHERE memberuid = v_uid));
  RETURN v_allow & ~v_deny;
END$$

-- What the current user may do on an attribute of a person: scope 1 is the user's own record,
-- 2 the people the user manages directly or indirectly, 3 everyone.
CREATE OR REPLACE FUNCTION fnPermissionOnPerson(p_person_id INT, p_attribute_id INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE v_uid INT DEFAULT fnCurrentUID();
  DECLARE v_me INT DEFAULT fnCurrentPersonID();
  DECLARE v_allow INT DEFAULT 0;
  DECLARE v_deny INT DEFAULT 0;
  IF fnIsDBOwner() THEN
    RETURN COALESCE((SELECT `Permission Possible Mask` FROM PermissionAttribute WHERE AttributeID = p_attribute_id), 15);
  END IF;
  SELECT COALESCE(BIT_OR(`Permission Mask`), 0), COALESCE(BIT_OR(`Deny Mask`), 0) INTO v_allow, v_deny
    FROM PermissionAttributeUser
   WHERE AttributeID = p_attribute_id
     AND (uid = v_uid OR uid = 0 OR uid IN (SELECT groupuid FROM sysmembers WHERE memberuid = v_uid))
     AND (ScopeID = 3 OR (ScopeID = 1 AND p_person_id = v_me) OR (ScopeID = 2 AND fnIsSuperior(v_me, p_person_id)));
  RETURN v_allow & ~v_deny;
END$$

CREATE OR REPLACE PROCEDURE spPermissionGetOnObjectForCurrentUser(IN p_object_id INT, OUT p_permission_mask INT)
BEGIN
  SET p_permission_mask = fnPermissionOnObject(p_object_id);
END$$

CREATE OR REPLACE PROCEDURE spPermissionGetOnPersonForCurrentUser(IN p_person_id INT, IN p_attribute_id INT, OUT p_permission INT)
BEGIN
  SET p_permission = fnPermissionOnPerson(p_person_id, p_attribute_id);
END$$

CREATE OR REPLACE PROCEDURE spPermissionGetCurrentUserPersonID(OUT p_person_id INT)
BEGIN
  SET p_person_id = fnCurrentPersonID();
END$$

-- CommonPermissionEnum bits for the current user, and the employee linked to it.
CREATE OR REPLACE PROCEDURE spPermissionSummarizeCommon(OUT p_flags INT, OUT p_employee_id INT)
BEGIN
  DECLARE v_owner BOOL DEFAULT fnIsDBOwner();
  DECLARE v_employees INT DEFAULT fnPermissionOnObject(22);
  SET p_employee_id = fnCurrentPersonID();
  SET p_flags = IF(v_owner, 1 | 32768 | 32 | 64 | 1024 | 4096, 0)
    | IF(v_employees & 4, 2, 0) | IF(v_employees & 8, 4, 0)
    | IF(p_employee_id IS NOT NULL, 128, 0)
    | IF(EXISTS (SELECT * FROM syslogins WHERE name = fnCurrentLogin() AND sysadmin = 1), 16384, 0);
  IF p_employee_id IS NOT NULL THEN
    IF EXISTS (SELECT * FROM Employee WHERE ManagerID = p_employee_id) THEN
      SET p_flags = p_flags | 8 | 256 | 512 | 32 | 64 | 1024;
      IF EXISTS (SELECT * FROM Employee s JOIN Employee m ON m.EmployeeID = s.ManagerID WHERE m.ManagerID = p_employee_id) THEN
        SET p_flags = p_flags | 16;
      END IF;
    END IF;
    IF EXISTS (SELECT * FROM Employee WHERE EmployeeID = p_employee_id AND ManagerID IS NOT NULL) THEN
      SET p_flags = p_flags | 2048;
    END IF;
  END IF;
END$$

-- Removes from the batch the people on whom the current user lacks @permission_required on
-- @attribute_id; @hidden tells whether any were removed.
CREATE OR REPLACE PROCEDURE spPermissionInsureForCurrentUserOnPeople(IN p_batch_id INT, IN p_attribute_id INT, IN p_permission_required INT, OUT p_hidden BOOL)
BEGIN
  DELETE FROM TempX WHERE BatchID = p_batch_id
     AND (fnPermissionOnPerson(X, p_attribute_id) & p_permission_required) <> p_permission_required;
  SET p_hidden = ROW_COUNT() > 0;
END$$

CREATE OR REPLACE PROCEDURE spPermissionGetUID(IN p_loginame VARCHAR(128), OUT p_uid INT)
BEGIN
  SELECT u.uid INTO p_uid FROM sysusers u LEFT JOIN syslogins l ON l.sid = u.sid
   WHERE l.name = p_loginame OR u.name = p_loginame ORDER BY l.name = p_loginame DESC LIMIT 1;
END$$

CREATE OR REPLACE PROCEDURE spPermissionGetUserComment(IN p_uid INT, OUT p_permissions VARCHAR(4000))
BEGIN
  SET p_permissions = COALESCE((SELECT Permissions FROM PermissionComment WHERE uid = p_uid), '');
END$$

CREATE OR REPLACE PROCEDURE spPermissionUpdateUserComment(IN p_uid INT, IN p_permissions VARCHAR(4000))
BEGIN
  INSERT INTO PermissionComment (uid, Permissions) VALUES (p_uid, COALESCE(p_permissions, ''))
    ON DUPLICATE KEY UPDATE Permissions = COALESCE(p_permissions, '');
END$$

CREATE OR REPLACE PROCEDURE spPermissionAddRoleMember(IN p_role_uid INT, IN p_member VARCHAR(128))
BEGIN
  INSERT IGNORE INTO sysmembers (memberuid, groupuid) SELECT uid, p_role_uid FROM sysusers WHERE name = p_member;
END$$

CREATE OR REPLACE PROCEDURE spPermissionAddRoleMember2(IN p_role_uid INT, IN p_member_uid INT)
BEGIN
  INSERT IGNORE INTO sysmembers (memberuid, groupuid) VALUES (p_member_uid, p_role_uid);
END$$

CREATE OR REPLACE PROCEDURE spPermissionDropRoleMember(IN p_role_uid INT, IN p_member VARCHAR(128))
BEGIN
  DELETE FROM sysmembers WHERE groupuid = p_role_uid AND memberuid IN (SELECT uid FROM sysusers WHERE name = p_member);
END$$

CREATE OR REPLACE PROCEDURE spPermissionDropRoleMember2(IN p_role_uid INT, IN p_member_uid INT)
BEGIN
  DELETE FROM sysmembers WHERE groupuid = p_role_uid AND memberuid = p_member_uid;
END$$

-- Whether db_owner holds users besides dbo, which gives them every right.
CREATE OR REPLACE PROCEDURE spPermissionDoesDBOwnerContainUsers(OUT p_insecure BOOL)
BEGIN
  SET p_insecure = EXISTS (SELECT * FROM sysmembers WHERE groupuid = 16384 AND memberuid <> 1);
END$$

CREATE OR REPLACE PROCEDURE spPermissionRemoveUsersFromDBOwner()
BEGIN
  DELETE FROM sysmembers WHERE groupuid = 16384 AND memberuid <> 1;
END$$

CREATE OR REPLACE PROCEDURE spPermissionListScopes()
BEGIN
  SELECT Scope, ScopeID FROM PermissionScope ORDER BY ScopeID;
END$$

-- @flags 1 (ListFolderAttributes): only the attributes folders can be tied to.
CREATE OR REPLACE PROCEDURE spPermissionListAttributes(IN p_flags INT)
BEGIN
  SELECT Attribute, AttributeID FROM PermissionAttribute WHERE COALESCE(p_flags, 0) <> 1 OR Folder = 1 ORDER BY Attribute;
END$$

CREATE OR REPLACE PROCEDURE spPermissionListForUIDOnStoredProcs(IN p_uid INT)
BEGIN
  SELECT o.ObjectID, o.Object, COALESCE(p.`Permission Mask`, 0) AS `Permission Mask`, o.`Permission Possible Mask`,
         COALESCE(p.`Deny Mask`, 0) AS `Deny Mask`
    FROM PermissionObject o LEFT JOIN PermissionObjectUser p ON p.ObjectID = o.ObjectID AND p.uid = p_uid
   ORDER BY o.Object;
END$$

CREATE OR REPLACE PROCEDURE spPermissionListOnAttributesForUserScope(IN p_uid INT, IN p_scope_id INT)
BEGIN
  SELECT a.AttributeID AS ObjectID, a.Attribute AS Object, COALESCE(p.`Permission Mask`, 0) AS `Permission Mask`,
         a.`Permission Possible Mask`, COALESCE(p.`Deny Mask`, 0) AS `Deny Mask`
    FROM PermissionAttribute a
    LEFT JOIN PermissionAttributeUser p ON p.AttributeID = a.AttributeID AND p.uid = p_uid AND p.ScopeID = p_scope_id
   ORDER BY a.Attribute;
END$$

-- The users and groups given rights on an attribute, in every scope.
CREATE OR REPLACE PROCEDURE spPermissionListWindowsGroupsForAttribute(IN p_attribute_id INT)
BEGIN
  SELECT p.uid AS UID, p.`Permission Mask`, p.`Deny Mask`, p.ScopeID, u.name AS Name, p.AttributeID
    FROM PermissionAttributeUser p JOIN sysusers u ON u.uid = p.uid
   WHERE p.AttributeID = p_attribute_id ORDER BY u.name, p.ScopeID;
END$$

CREATE OR REPLACE PROCEDURE spPermissionUpdateForUserScopeOnAttribute(IN p_scope_id INT, IN p_attribute_id INT, IN p_uid INT,
  IN p_permission_mask INT, IN p_deny_mask INT)
BEGIN
  IF COALESCE(p_permission_mask, 0) = 0 AND COALESCE(p_deny_mask, 0) = 0 THEN
    DELETE FROM PermissionAttributeUser WHERE ScopeID = p_scope_id AND AttributeID = p_attribute_id AND uid = p_uid;
  ELSE
    INSERT INTO PermissionAttributeUser (ScopeID, AttributeID, uid, `Permission Mask`, `Deny Mask`)
    VALUES (p_scope_id, p_attribute_id, p_uid, COALESCE(p_permission_mask, 0), COALESCE(p_deny_mask, 0))
      ON DUPLICATE KEY UPDATE `Permission Mask` = COALESCE(p_permission_mask, 0), `Deny Mask` = COALESCE(p_deny_mask, 0);
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spPermissionUpdateObjectStoredProcsForUID(IN p_object_id INT, IN p_uid INT, IN p_permission_mask INT, IN p_deny_mask INT)
BEGIN
  IF COALESCE(p_permission_mask, 0) = 0 AND COALESCE(p_deny_mask, 0) = 0 THEN
    DELETE FROM PermissionObjectUser WHERE ObjectID = p_object_id AND uid = p_uid;
  ELSE
    INSERT INTO PermissionObjectUser (ObjectID, uid, `Permission Mask`, `Deny Mask`)
    VALUES (p_object_id, p_uid, COALESCE(p_permission_mask, 0), COALESCE(p_deny_mask, 0))
      ON DUPLICATE KEY UPDATE `Permission Mask` = COALESCE(p_permission_mask, 0), `Deny Mask` = COALESCE(p_deny_mask, 0);
  END IF;
END$$

-- Accounts: login name, kind, and whether it is the server administrator.
CREATE OR REPLACE PROCEDURE spPermissionListRoles()
BEGIN
  SELECT fnInt(u.uid) AS UID, u.name AS Name, u.issqlrole AS IsSQLRole, '' AS `Master Name`, u.issqluser AS IsSQLUser,
         u.isntgroup AS IsNTGroup, u.isntuser AS IsNTUser, fnBool(0) AS IsSA
    FROM sysusers u WHERE u.issqlrole = 1 AND u.uid <> 0 ORDER BY u.name;
END$$

CREATE OR REPLACE PROCEDURE spPermissionListEnrolledRoles(IN p_uid INT)
BEGIN
  SELECT fnInt(u.uid) AS UID, u.name AS Name, u.issqlrole AS IsSQLRole, '' AS `Master Name`, u.issqluser AS IsSQLUser,
         u.isntgroup AS IsNTGroup, u.isntuser AS IsNTUser, fnBool(0) AS IsSA,
         fnBool(EXISTS (SELECT * FROM sysmembers m WHERE m.groupuid = u.uid AND m.memberuid = p_uid)) AS IsMember
    FROM sysusers u WHERE u.issqlrole = 1 AND u.uid <> 0 ORDER BY u.name;
END$$

CREATE OR REPLACE PROCEDURE spPermissionListRoleMembers(IN p_uid INT)
BEGIN
  SELECT fnInt(u.uid) AS UID, u.name AS Name, u.issqlrole AS IsSQLRole, COALESCE(l.name, '') AS `Master Name`, u.issqluser AS IsSQLUser,
         u.isntgroup AS IsNTGroup, u.isntuser AS IsNTUser, fnBool(COALESCE(l.sysadmin, 0)) AS IsSA,
         fnBool(EXISTS (SELECT * FROM sysmembers m WHERE m.groupuid = p_uid AND m.memberuid = u.uid)) AS IsMember
    FROM sysusers u LEFT JOIN syslogins l ON l.sid = u.sid
   WHERE u.issqlrole = 0 AND u.hasdbaccess = 1 AND u.uid <> p_uid ORDER BY u.name;
END$$

-- Users and groups with access to this database, with their permission comment and the roles
-- they are in (for a role, its members).
CREATE OR REPLACE PROCEDURE spPermissionListUsersWithDBAccess(IN p_exclude_system_groups BOOL)
BEGIN
  SELECT fnInt(u.uid) AS UID, u.name AS Name, u.issqlrole AS IsSQLRole, COALESCE(l.name, '') AS `Master Name`, u.issqluser AS IsSQLUser,
         u.isntgroup AS IsNTGroup, u.isntuser AS IsNTUser, fnBool(COALESCE(l.sysadmin, 0)) AS IsSA,
         COALESCE((SELECT Permissions FROM PermissionComment c WHERE c.uid = u.uid), '') AS Permissions,
         COALESCE(IF(u.issqlrole,
           (SELECT GROUP_CONCAT(x.name ORDER BY x.name SEPARATOR ', ') FROM sysmembers m JOIN sysusers x ON x.uid = m.memberuid WHERE m.groupuid = u.uid),
           (SELECT GROUP_CONCAT(x.name ORDER BY x.name SEPARATOR ', ') FROM sysmembers m JOIN sysusers x ON x.uid = m.groupuid WHERE m.memberuid = u.uid)), '') AS Members
    FROM sysusers u LEFT JOIN syslogins l ON l.sid = u.sid
   WHERE (u.hasdbaccess = 1 OR u.issqlrole = 1)
     AND NOT (COALESCE(p_exclude_system_groups, 0) = 1 AND (u.uid = 0 OR u.uid >= 16384))
   ORDER BY u.name;
END$$

CREATE OR REPLACE PROCEDURE spPermissionListUsersWithoutDBAccess()
BEGIN
  SELECT l.name AS `Master Name`, fnBool(NOT l.isntname) AS IsSQLUser, l.isntgroup AS IsNTGroup, l.isntuser AS IsNTUser, l.sysadmin AS IsSA
    FROM syslogins l WHERE NOT EXISTS (SELECT * FROM sysusers u WHERE u.sid = l.sid AND u.hasdbaccess = 1)
   ORDER BY l.name;
END$$

-- Audit

CREATE OR REPLACE PROCEDURE spAuditSettingList()
BEGIN
  SELECT ObjectID, Object, `Audit Event Mask`, `Permission Possible Mask` AS `Possible Event Mask` FROM PermissionObject ORDER BY Object;
END$$

CREATE OR REPLACE PROCEDURE spAuditSettingUpdate(IN p_object_id INT, IN p_audit_event_mask INT)
BEGIN
  UPDATE PermissionObject SET `Audit Event Mask` = COALESCE(p_audit_event_mask, 0) WHERE ObjectID = p_object_id;
  CALL spAuditWrite(67, 2, 'Audit setting changed', NULL,
    (SELECT CONCAT(Object, ': ', COALESCE(p_audit_event_mask, 0)) FROM PermissionObject WHERE ObjectID = p_object_id));
END$$

-- The procedures of an audited object call this with the action done (ReadWriteCreateDeleteEnum: 1 read,
-- 2 write, 4 create, 8 delete); the event is kept when the object's `Audit Event Mask` holds that action.
-- Events older than the company's `Audit Purge Days` (0: kept for ever) go at the same time.
CREATE OR REPLACE PROCEDURE spAuditWrite(IN p_object_id INT, IN p_event_mask INT, IN p_event VARCHAR(50),
  IN p_regarding_person_id INT, IN p_description VARCHAR(4000))
BEGIN
  INSERT INTO AuditTrail (`User`, ObjectID, EventMask, Event, RegardingPersonID, Description)
    SELECT SUBSTRING_INDEX(USER(), '@', 1), ObjectID, p_event_mask, p_event, p_regarding_person_id, COALESCE(p_description, '')
      FROM PermissionObject WHERE ObjectID = p_object_id AND (`Audit Event Mask` & p_event_mask) <> 0;
  DELETE a FROM AuditTrail a JOIN Constant c ON c.`Audit Purge Days` > 0
   WHERE a.Occurred < NOW() - INTERVAL c.`Audit Purge Days` DAY;
END$$

CREATE OR REPLACE PROCEDURE spAuditTrailList(IN p_user VARCHAR(128), IN p_regarding_person_id INT, IN p_person_batch_id INT,
  IN p_object_id INT, IN p_object_batch_id INT, IN p_event_mask INT, IN p_event VARCHAR(50), IN p_start_day INT, IN p_stop_day INT)
BEGIN
  SELECT CASE WHEN a.EventMask & 8 THEN 'Delete' WHEN a.EventMask & 4 THEN 'Create' WHEN a.EventMask & 2 THEN 'Write' ELSE 'Read' END AS Action,
         a.Occurred AS Created, a.`User`, COALESCE(o.Object, '') AS Object, a.Event, fnPersonListAs(a.RegardingPersonID) AS Regarding, a.Description
    FROM AuditTrail a LEFT JOIN PermissionObject o ON o.ObjectID = a.ObjectID
   WHERE (COALESCE(p_user, '') = '' OR a.`User` LIKE p_user)
     AND (p_regarding_person_id IS NULL OR a.RegardingPersonID = p_regarding_person_id)
     AND (p_person_batch_id IS NULL OR a.RegardingPersonID IN (SELECT X FROM TempX WHERE BatchID = p_person_batch_id))
     AND (p_object_id IS NULL OR a.ObjectID = p_object_id)
     AND (p_object_batch_id IS NULL OR a.ObjectID IN (SELECT X FROM TempX WHERE BatchID = p_object_batch_id))
     AND (p_event_mask IS NULL OR (a.EventMask & p_event_mask) <> 0)
     AND (COALESCE(p_event, '') = '' OR a.Event LIKE CONCAT('%', p_event, '%') OR a.Description LIKE CONCAT('%', p_event, '%'))
     AND (p_start_day IS NULL OR a.Occurred >= fnDayToDate(p_start_day))
     AND (p_stop_day IS NULL OR p_stop_day >= 2147483647 OR a.Occurred < DATE_ADD(fnDayToDate(p_stop_day), INTERVAL 1 DAY))
   ORDER BY a.Occurred;
  CALL spAuditWrite(49, 1, 'Audit log read', NULL, '');
END$$

-- Licence: the key the program calculates is kept on the constant row, where spLicense returns
-- it as @y; a key saved by spLicenseKeyUpdate can never be saved again.
CREATE OR REPLACE PROCEDURE spLicenseKeyUpdate(IN p_key BIGINT)
BEGIN
  INSERT INTO LicenseKey (`Key`) VALUES (p_key);
  UPDATE Constant SET LicenseY = p_key;
END$$

-- Saves a key recalculated from the current one (another product), which needs no new key.
CREATE OR REPLACE PROCEDURE spLicenseKeyUpdate2(IN p_key BIGINT)
BEGIN
  UPDATE Constant SET LicenseY = p_key;
END$$

DELIMITER ;
