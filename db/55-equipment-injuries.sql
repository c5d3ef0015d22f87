-- Equipment and injuries (MariaDB dialect, database IHR): equipment and its check-out, equipment types
-- and their accessories, the accessories each item has, employees' injuries with their types and
-- results (OSHA's), medical facilities and physicians. db/12 creates Equipment and EquipmentType
-- (the equipment filter lists them, with spEquipmentList and spEquipmentSelect); this file adds
-- their constraints and the rest. Loaded after db/50 (Shift).

ALTER TABLE Equipment ADD CONSTRAINT IF NOT EXISTS CK_Equipment_Empty_Description CHECK (Description <> '');
ALTER TABLE EquipmentType ADD CONSTRAINT IF NOT EXISTS CK_EquipmentType_TypeNotBlank CHECK (Type <> '');
INSERT INTO EquipmentType (Type, `Column Mask`) SELECT 'General', 2147483647 FROM DUAL WHERE NOT EXISTS (SELECT * FROM EquipmentType);

CREATE TABLE IF NOT EXISTS EquipmentTypeAccessory (
  AccessoryID INT AUTO_INCREMENT PRIMARY KEY,
  TypeID INT NOT NULL,
  Accessory VARCHAR(50) NOT NULL,
  CONSTRAINT CK_EquipmentTypeAccessory_AccessoryNotBlank CHECK (Accessory <> ''),
  CONSTRAINT FK_EquipmentTypeAccessory_EquipmentType FOREIGN KEY (TypeID) REFERENCES EquipmentType (TypeID) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS EquipmentAccessory (
  ItemID INT AUTO_INCREMENT PRIMARY KEY,
  EquipmentID INT NOT NULL,
  AccessoryID INT NOT NULL,
  CONSTRAINT IX_EquipmentAccessory_EquipmentAccessory UNIQUE (EquipmentID, AccessoryID),
  CONSTRAINT FK_EquipmentAccessory_Equipment FOREIGN KEY (EquipmentID) REFERENCES Equipment (EquipmentID) ON DELETE CASCADE,
  CONSTRAINT FK_EquipmentAccessory_EquipmentTypeAccessory FOREIGN KEY (AccessoryID) REFERENCES EquipmentTypeAccessory (AccessoryID) ON DELETE CASCADE
);

-- OSHA 300 columns: types (M1 injury ... M6 other illness) and results (G death ... J other recordable case).
CREATE TABLE IF NOT EXISTS InjuryType (
  TypeID INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(50) NOT NULL,
  OSHATypeID INT NOT NULL DEFAULT 1,
  CONSTRAINT IX_InjuryType_Type UNIQUE (Type),
  CONSTRAINT CK_InjuryType_TypeNotBlank CHECK (Type <> '')
);
INSERT IGNORE INTO InjuryType (TypeID, Type, OSHATypeID) VALUES
  (1, 'Injury', 1), (2, 'Skin disorder', 2), (3, 'Respiratory condition', 3), (4, 'Poisoning', 4), (5, 'Hearing loss', 5), (6, 'Other illness', 6);

CREATE TABLE IF NOT EXISTS InjuryResult (
  ResultID INT AUTO_INCREMENT PRIMARY KEY,
  Result VARCHAR(50) NOT NULL,
  OSHAResultID INT NOT NULL DEFAULT 4,
  CONSTRAINT IX_InjuryResult_Result UNIQUE (Result),
  CONSTRAINT CK_InjuryResult_ResultNotBlank CHECK (Result <> '')
);
INSERT IGNORE INTO InjuryResult (ResultID, Result, OSHAResultID) VALUES
  (1, 'Death', 1), (2, 'Days away from work', 2), (3, 'Job transfer or restriction', 3), (4, 'Other recordable case', 4);

-- Flags: MedicalFacilityFlagEnum (1 active).
CREATE TABLE IF NOT EXISTS MedicalFacility (
  FacilityID INT AUTO_INCREMENT PRIMARY KEY,
  Facility VARCHAR(50) NOT NULL DEFAULT '',
  Address VARCHAR(50) NOT NULL DEFAULT '',
  `Address (cont.)` VARCHAR(50) NOT NULL DEFAULT '',
  City VARCHAR(50) NOT NULL DEFAULT '',
  State VARCHAR(50) NOT NULL DEFAULT '',
  ZIP VARCHAR(50) NOT NULL DEFAULT '',
  Phone VARCHAR(50) NOT NULL DEFAULT '',
  Hours VARCHAR(50) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 1
);

-- A physician is a person (PersonRoleEnum 8).
CREATE TABLE IF NOT EXISTS Physician (
  PersonID INT NOT NULL PRIMARY KEY,
  Active BOOL NOT NULL DEFAULT 1,
  CONSTRAINT FK_Physician_Person FOREIGN KEY (PersonID) REFERENCES Person (PersonID) ON DELETE CASCADE
);

-- An injury (Flags: InjuryFlagEnum 1 emergency room, 2 hospitalized overnight), with the injured
-- employee's organisation as it was, and who wrote it up.
CREATE TABLE IF NOT EXISTS EmployeeInjury (
  InjuryID INT AUTO_INCREMENT PRIMARY KEY,
  InjuredEmployeeID INT NOT NULL,
  CreatorEmployeeID INT NOT NULL,
  PositionID INT NULL,
  CreatorPositionID INT NULL,
  TypeID INT NOT NULL,
  ResultID INT NULL,
  MedicalFacilityID INT NULL,
  ManagerID INT NULL,
  LocationID INT NULL,
  DepartmentID INT NULL,
  DivisionID INT NULL,
  ShiftID INT NULL,
  DOI DATETIME NOT NULL,
  Completed DATETIME NOT NULL,
  `Employee Began Work` DATETIME NULL,
  `Modified Duty RTW` DATETIME NULL,
  `Target Modified Duty RTW` DATETIME NULL,
  `Target Full Duty RTW` DATETIME NULL,
  `Full Duty RTW` DATETIME NULL,
  DOD DATETIME NULL,
  HealthCareProvider VARCHAR(50) NOT NULL DEFAULT '',
  `Place Of Injury` VARCHAR(50) NOT NULL DEFAULT '',
  `Harmful Object` VARCHAR(50) NOT NULL DEFAULT '',
  `Description Of Injury` VARCHAR(50) NOT NULL DEFAULT '',
  `Preinjury Activity` VARCHAR(50) NOT NULL DEFAULT '',
  `Place Of Injury Narrative` VARCHAR(400) NOT NULL DEFAULT '',
  `Harmful Object Narrative` VARCHAR(400) NOT NULL DEFAULT '',
  `Description Of Injury Narrative` VARCHAR(400) NOT NULL DEFAULT '',
  `Preinjury Activity Narrative` VARCHAR(400) NOT NULL DEFAULT '',
  Flags INT NOT NULL DEFAULT 0,
  `Days Off Work` INT NOT NULL DEFAULT 0,
  `Days Modified Duty` INT NOT NULL DEFAULT 0,
  `TTD per Week` DECIMAL(19,4) NOT NULL DEFAULT 0,
  Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `Last Updated` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  LastUpdatedBy VARCHAR(128) NOT NULL DEFAULT '',
  CONSTRAINT FK_EmployeeInjury_InjuredEmployeeID FOREIGN KEY (InjuredEmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeInjury_CreatorEmployeeID FOREIGN KEY (CreatorEmployeeID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeInjury_InjuryType FOREIGN KEY (TypeID) REFERENCES InjuryType (TypeID),
  CONSTRAINT FK_EmployeeInjury_InjuryResult FOREIGN KEY (ResultID) REFERENCES InjuryResult (ResultID),
  CONSTRAINT FK_EmployeeInjury_MedicalFacilityID FOREIGN KEY (MedicalFacilityID) REFERENCES MedicalFacility (FacilityID),
  CONSTRAINT FK_EmployeeInjury_ManagerID FOREIGN KEY (ManagerID) REFERENCES Employee (EmployeeID),
  CONSTRAINT FK_EmployeeInjury_LocationID FOREIGN KEY (LocationID) REFERENCES Location (LocationID),
  CONSTRAINT FK_EmployeeInjury_DepartmentID FOREIGN KEY (DepartmentID) REFERENCES Department (DepartmentID),
  CONSTRAINT FK_EmployeeInjury_DivisionID FOREIGN KEY (DivisionID) REFERENCES Division (DivisionID),
  CONSTRAINT FK_EmployeeInjury_ShiftID FOREIGN KEY (ShiftID) REFERENCES Shift (ShiftID)
);

DELIMITER $$

-- Equipment

-- A day number the program sends for a date: NULL for no date.
CREATE OR REPLACE PROCEDURE spEquipmentSave(IN p_equipment_id INT, IN p_description VARCHAR(50), IN p_manufacturer VARCHAR(50),
  IN p_serial_number VARCHAR(50), IN p_model VARCHAR(50), IN p_make VARCHAR(50), IN p_service_tag VARCHAR(50), IN p_last_serviced_day_past_1900 INT,
  IN p_note VARCHAR(4000), IN p_purchase_day_past_1900 INT, IN p_purchase_price DECIMAL(19,4), IN p_employee_id INT, IN p_checked_out_day_past_1900 INT,
  IN p_due_day_past_1900 INT, IN p_checked_out_by_employee_id INT, IN p_returned_by_employee_id INT, IN p_returned_day_past_1900 INT,
  IN p_last_price_day_past_1900 INT, IN p_last_price DECIMAL(19,4), IN p_type_id INT, IN p_service_start INT, IN p_expiration INT,
  IN p_service VARCHAR(50), IN p_simm VARCHAR(50), IN p_imei VARCHAR(50), IN p_pin VARCHAR(50), IN p_issuer VARCHAR(50), IN p_name_on_card VARCHAR(50),
  IN p_number VARCHAR(50), IN p_cvv VARCHAR(50), IN p_billing_address VARCHAR(50), IN p_billing_address2 VARCHAR(50), IN p_billing_city VARCHAR(50),
  IN p_billing_state VARCHAR(50), IN p_billing_zip VARCHAR(50), IN p_purchase_limit DECIMAL(19,4), IN p_daily_limit DECIMAL(19,4),
  IN p_total_limit DECIMAL(19,4), IN p_vin VARCHAR(50), IN p_year INT, IN p_ip VARCHAR(50), IN p_os VARCHAR(50), IN p_cpu VARCHAR(50),
  IN p_ram VARCHAR(50), IN p_hd VARCHAR(50), IN p_hd2 VARCHAR(50), IN p_role VARCHAR(50), IN p_service_pack VARCHAR(50), IN p_location VARCHAR(50),
  IN p_serial_number_2 VARCHAR(50), IN p_uicc VARCHAR(50), IN p_provider VARCHAR(50), IN p_product_key VARCHAR(50), IN p_user1 VARCHAR(50),
  IN p_user2 VARCHAR(50), IN p_user3 VARCHAR(50), IN p_user4 VARCHAR(50), IN p_user5 VARCHAR(50), IN p_user6 VARCHAR(50), IN p_user7 VARCHAR(50),
  IN p_user8 VARCHAR(50), IN p_user9 VARCHAR(50), OUT p_new_id INT)
BEGIN
  IF p_equipment_id IS NULL THEN
    INSERT INTO Equipment (Description, TypeID) VALUES (TRIM(COALESCE(p_description, '')),
      COALESCE(p_type_id, (SELECT MIN(TypeID) FROM EquipmentType)));
    SET p_equipment_id = LAST_INSERT_ID();
  END IF;
  UPDATE Equipment SET Description = TRIM(COALESCE(p_description, '')), Manufacturer = COALESCE(p_manufacturer, ''),
         `Serial Number` = COALESCE(p_serial_number, ''), Model = COALESCE(p_model, ''), Make = COALESCE(p_make, ''),
         `Service Tag` = COALESCE(p_service_tag, ''), `Last Serviced Date` = fnPeopleDay(p_last_serviced_day_past_1900), Note = COALESCE(p_note, ''),
         `Purchase Date` = fnPeopleDay(p_purchase_day_past_1900), `Purchase Price` = p_purchase_price, EmployeeID = p_employee_id,
         `Checked Out Date` = fnPeopleDay(p_checked_out_day_past_1900), `Due Date` = fnPeopleDay(p_due_day_past_1900),
         CheckedOutByEmployeeID = p_checked_out_by_employee_id, ReturnedByEmployeeID = p_returned_by_employee_id,
         `Returned Date` = fnPeopleDay(p_returned_day_past_1900), `Last Price Date` = fnPeopleDay(p_last_price_day_past_1900), `Last Price` = p_last_price,
         TypeID = COALESCE(p_type_id, TypeID), `Service Start` = fnPeopleDay(p_service_start), Expiration = fnPeopleDay(p_expiration),
         Service = COALESCE(p_service, ''), SIMM = COALESCE(p_simm, ''), IMEI = COALESCE(p_imei, ''), Pin = COALESCE(p_pin, ''),
         Issuer = COALESCE(p_issuer, ''), `Name on Card` = COALESCE(p_name_on_card, ''), Number = COALESCE(p_number, ''), CVV = COALESCE(p_cvv, ''),
         `Billing Address` = COALESCE(p_billing_address, ''), `Billing Address (cont.)` = COALESCE(p_billing_address2, ''),
         `Billing City` = COALESCE(p_billing_city, ''), `Billing State / Region` = COALESCE(p_billing_state, ''),
         `Billing ZIP / Postal Code` = COALESCE(p_billing_zip, ''), `Purchase Limit` = p_purchase_limit, `Daily Limit` = p_daily_limit,
         `Total Limit` = p_total_limit, VIN = COALESCE(p_vin, ''), Year = p_year, IP = COALESCE(p_ip, ''), OS = COALESCE(p_os, ''),
         CPU = COALESCE(p_cpu, ''), RAM = COALESCE(p_ram, ''), HD = COALESCE(p_hd, ''), HD2 = COALESCE(p_hd2, ''), Role = COALESCE(p_role, ''),
         `Service Pack` = COALESCE(p_service_pack, ''), Location = COALESCE(p_location, ''), `Serial Number (2)` = COALESCE(p_serial_number_2, ''),
         UICC = COALESCE(p_uicc, ''), Provider = COALESCE(p_provider, ''), `Product Key` = COALESCE(p_product_key, ''),
         User1 = COALESCE(p_user1, ''), User2 = COALESCE(p_user2, ''), User3 = COALESCE(p_user3, ''), User4 = COALESCE(p_user4, ''),
         User5 = COALESCE(p_user5, ''), User6 = COALESCE(p_user6, ''), User7 = COALESCE(p_user7, ''), User8 = COALESCE(p_user8, ''),
         User9 = COALESCE(p_user9, '')
   WHERE EquipmentID = p_equipment_id;
  SET p_new_id = p_equipment_id;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentInsert(IN p_description VARCHAR(50), IN p_manufacturer VARCHAR(50),
  IN p_serial_number VARCHAR(50), IN p_model VARCHAR(50), IN p_make VARCHAR(50), IN p_service_tag VARCHAR(50), IN p_last_serviced_day_past_1900 INT,
  IN p_note VARCHAR(4000), IN p_purchase_day_past_1900 INT, IN p_purchase_price DECIMAL(19,4), IN p_employee_id INT, IN p_checked_out_day_past_1900 INT,
  IN p_due_day_past_1900 INT, IN p_checked_out_by_employee_id INT, IN p_returned_by_employee_id INT, IN p_returned_day_past_1900 INT,
  IN p_last_price_day_past_1900 INT, IN p_last_price DECIMAL(19,4), IN p_type_id INT, IN p_service_start INT, IN p_expiration INT,
  IN p_service VARCHAR(50), IN p_simm VARCHAR(50), IN p_imei VARCHAR(50), IN p_pin VARCHAR(50), IN p_issuer VARCHAR(50), IN p_name_on_card VARCHAR(50),
  IN p_number VARCHAR(50), IN p_cvv VARCHAR(50), IN p_billing_address VARCHAR(50), IN p_billing_address2 VARCHAR(50), IN p_billing_city VARCHAR(50),
  IN p_billing_state VARCHAR(50), IN p_billing_zip VARCHAR(50), IN p_purchase_limit DECIMAL(19,4), IN p_daily_limit DECIMAL(19,4),
  IN p_total_limit DECIMAL(19,4), IN p_vin VARCHAR(50), IN p_year INT, IN p_ip VARCHAR(50), IN p_os VARCHAR(50), IN p_cpu VARCHAR(50),
  IN p_ram VARCHAR(50), IN p_hd VARCHAR(50), IN p_hd2 VARCHAR(50), IN p_role VARCHAR(50), IN p_service_pack VARCHAR(50), IN p_location VARCHAR(50),
  IN p_serial_number_2 VARCHAR(50), IN p_uicc VARCHAR(50), IN p_provider VARCHAR(50), IN p_product_key VARCHAR(50), IN p_user1 VARCHAR(50),
  IN p_user2 VARCHAR(50), IN p_user3 VARCHAR(50), IN p_user4 VARCHAR(50), IN p_user5 VARCHAR(50), IN p_user6 VARCHAR(50), IN p_user7 VARCHAR(50),
  IN p_user8 VARCHAR(50), IN p_user9 VARCHAR(50), OUT p_equipment_id INT)
BEGIN
  CALL spEquipmentSave(NULL, p_description, p_manufacturer, p_serial_number, p_model, p_make, p_service_tag, p_last_serviced_day_past_1900, p_note,
    p_purchase_day_past_1900, p_purchase_price, p_employee_id, p_checked_out_day_past_1900, p_due_day_past_1900, p_checked_out_by_employee_id,
    p_returned_by_employee_id, p_returned_day_past_1900, p_last_price_day_past_1900, p_last_price, p_type_id, p_service_start, p_expiration,
    p_service, p_simm, p_imei, p_pin, p_issuer, p_name_on_card, p_number, p_cvv, p_billing_address, p_billing_address2, p_billing_city,
    p_billing_state, p_billing_zip, p_purchase_limit, p_daily_limit, p_total_limit, p_vin, p_year, p_ip, p_os, p_cpu, p_ram, p_hd, p_hd2, p_role,
    p_service_pack, p_location, p_serial_number_2, p_uicc, p_provider, p_product_key, p_user1, p_user2, p_user3, p_user4, p_user5, p_user6,
    p_user7, p_user8, p_user9, p_equipment_id);
  CALL spAuditWrite(25, 4, 'Equipment added', NULL, p_description);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentUpdate(IN p_equipment_id INT, IN p_description VARCHAR(50), IN p_manufacturer VARCHAR(50),
  IN p_serial_number VARCHAR(50), IN p_model VARCHAR(50), IN p_make VARCHAR(50), IN p_service_tag VARCHAR(50), IN p_last_serviced_day_past_1900 INT,
  IN p_note VARCHAR(4000), IN p_purchase_day_past_1900 INT, IN p_purchase_price DECIMAL(19,4), IN p_employee_id INT, IN p_checked_out_day_past_1900 INT,
  IN p_due_day_past_1900 INT, IN p_checked_out_by_employee_id INT, IN p_returned_by_employee_id INT, IN p_returned_day_past_1900 INT,
  IN p_last_price_day_past_1900 INT, IN p_last_price DECIMAL(19,4), IN p_type_id INT, IN p_service_start INT, IN p_expiration INT,
  IN p_service VARCHAR(50), IN p_simm VARCHAR(50), IN p_imei VARCHAR(50), IN p_pin VARCHAR(50), IN p_issuer VARCHAR(50), IN p_name_on_card VARCHAR(50),
  IN p_number VARCHAR(50), IN p_cvv VARCHAR(50), IN p_billing_address VARCHAR(50), IN p_billing_address2 VARCHAR(50), IN p_billing_city VARCHAR(50),
  IN p_billing_state VARCHAR(50), IN p_billing_zip VARCHAR(50), IN p_purchase_limit DECIMAL(19,4), IN p_daily_limit DECIMAL(19,4),
  IN p_total_limit DECIMAL(19,4), IN p_vin VARCHAR(50), IN p_year INT, IN p_ip VARCHAR(50), IN p_os VARCHAR(50), IN p_cpu VARCHAR(50),
  IN p_ram VARCHAR(50), IN p_hd VARCHAR(50), IN p_hd2 VARCHAR(50), IN p_role VARCHAR(50), IN p_service_pack VARCHAR(50), IN p_location VARCHAR(50),
  IN p_serial_number_2 VARCHAR(50), IN p_uicc VARCHAR(50), IN p_provider VARCHAR(50), IN p_product_key VARCHAR(50), IN p_user1 VARCHAR(50),
  IN p_user2 VARCHAR(50), IN p_user3 VARCHAR(50), IN p_user4 VARCHAR(50), IN p_user5 VARCHAR(50), IN p_user6 VARCHAR(50), IN p_user7 VARCHAR(50),
  IN p_user8 VARCHAR(50), IN p_user9 VARCHAR(50))
BEGIN
  DECLARE v_id INT;
  CALL spEquipmentSave(COALESCE(p_equipment_id, 0), p_description, p_manufacturer, p_serial_number, p_model, p_make, p_service_tag,
    p_last_serviced_day_past_1900, p_note, p_purchase_day_past_1900, p_purchase_price, p_employee_id, p_checked_out_day_past_1900, p_due_day_past_1900,
    p_checked_out_by_employee_id, p_returned_by_employee_id, p_returned_day_past_1900, p_last_price_day_past_1900, p_last_price, p_type_id,
    p_service_start, p_expiration, p_service, p_simm, p_imei, p_pin, p_issuer, p_name_on_card, p_number, p_cvv, p_billing_address, p_billing_address2,
    p_billing_city, p_billing_state, p_billing_zip, p_purchase_limit, p_daily_limit, p_total_limit, p_vin, p_year, p_ip, p_os, p_cpu, p_ram, p_hd,
    p_hd2, p_role, p_service_pack, p_location, p_serial_number_2, p_uicc, p_provider, p_product_key, p_user1, p_user2, p_user3, p_user4, p_user5,
    p_user6, p_user7, p_user8, p_user9, v_id);
  CALL spAuditWrite(25, 2, 'Equipment changed', NULL, p_description);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentDelete(IN p_equipment_id INT)
BEGIN
  SET @audit_text = (SELECT Description FROM Equipment WHERE EquipmentID = p_equipment_id);
  DELETE FROM Equipment WHERE EquipmentID = p_equipment_id;
  CALL spAuditWrite(25, 8, 'Equipment deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentDeleteAll()
BEGIN
  DELETE FROM Equipment;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentListDistinctIssuers(IN p_type_id INT)
BEGIN
  SELECT DISTINCT Issuer FROM Equipment WHERE Issuer <> '' AND (p_type_id IS NULL OR TypeID = p_type_id) ORDER BY Issuer;
END$$

-- The item's Accessories text: the names of the accessories it has.
CREATE OR REPLACE PROCEDURE spEquipmentRecalc(IN p_equipment_id INT)
BEGIN
  UPDATE Equipment SET Accessories = COALESCE((SELECT GROUP_CONCAT(t.Accessory ORDER BY t.Accessory SEPARATOR ', ')
    FROM EquipmentAccessory a JOIN EquipmentTypeAccessory t ON t.AccessoryID = a.AccessoryID WHERE a.EquipmentID = p_equipment_id), '')
   WHERE EquipmentID = p_equipment_id;
END$$

-- Equipment types

CREATE OR REPLACE PROCEDURE spEquipmentTypeList(IN p_type_id INT)
BEGIN
  SELECT Type, `Column Mask`, Flags, TypeID FROM EquipmentType WHERE p_type_id IS NULL OR TypeID = p_type_id ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeInsert(IN p_type VARCHAR(50), IN p_column_mask INT, IN p_flags INT, OUT p_type_id INT)
BEGIN
  INSERT INTO EquipmentType (Type, `Column Mask`, Flags) VALUES (TRIM(COALESCE(p_type, '')), COALESCE(p_column_mask, 0), COALESCE(p_flags, 0));
  SET p_type_id = LAST_INSERT_ID();
  CALL spAuditWrite(64, 4, 'Equipment type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeUpdate(IN p_type_id INT, IN p_type VARCHAR(50), IN p_column_mask INT, IN p_flags INT)
BEGIN
  UPDATE EquipmentType SET Type = TRIM(COALESCE(p_type, '')), `Column Mask` = COALESCE(p_column_mask, 0), Flags = COALESCE(p_flags, 0)
   WHERE TypeID = p_type_id;
  CALL spAuditWrite(64, 2, 'Equipment type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeDelete(IN p_type_id INT)
BEGIN
  SET @audit_text = (SELECT `Type` FROM `EquipmentType` WHERE `TypeID` = p_type_id);
  DELETE FROM EquipmentType WHERE TypeID = p_type_id;
  CALL spAuditWrite(64, 8, 'Equipment type deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeGetName(IN p_type_id INT, OUT p_type VARCHAR(50))
BEGIN
  SET p_type = COALESCE((SELECT Type FROM EquipmentType WHERE TypeID = p_type_id), '');
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeGetColumnMask(IN p_type_id INT, OUT p_column_mask INT)
BEGIN
  SET p_column_mask = (SELECT `Column Mask` FROM EquipmentType WHERE TypeID = p_type_id);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeGetFirstTypeID(OUT p_type_id INT)
BEGIN
  SET p_type_id = (SELECT TypeID FROM EquipmentType ORDER BY Type LIMIT 1);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeAccessoryList(IN p_type_id INT, IN p_accessory_id INT)
BEGIN
  SELECT AccessoryID, TypeID, Accessory FROM EquipmentTypeAccessory
   WHERE (p_type_id IS NULL OR TypeID = p_type_id) AND (p_accessory_id IS NULL OR AccessoryID = p_accessory_id) ORDER BY Accessory;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeAccessoryInsert(IN p_type_id INT, IN p_accessory VARCHAR(50), OUT p_accessory_id INT)
BEGIN
  INSERT INTO EquipmentTypeAccessory (TypeID, Accessory) VALUES (p_type_id, TRIM(COALESCE(p_accessory, '')));
  SET p_accessory_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeAccessoryUpdate(IN p_accessory_id INT, IN p_type_id INT, IN p_accessory VARCHAR(50))
BEGIN
  UPDATE EquipmentTypeAccessory SET TypeID = p_type_id, Accessory = TRIM(COALESCE(p_accessory, '')) WHERE AccessoryID = p_accessory_id;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentTypeAccessoryDelete(IN p_accessory_id INT)
BEGIN
  DELETE FROM EquipmentTypeAccessory WHERE AccessoryID = p_accessory_id;
END$$

-- The accessories an item has

CREATE OR REPLACE PROCEDURE spEquipmentAccessoryList(IN p_item_id INT, IN p_equipment_id INT)
BEGIN
  SELECT a.ItemID, a.EquipmentID, a.AccessoryID, t.Accessory FROM EquipmentAccessory a JOIN EquipmentTypeAccessory t ON t.AccessoryID = a.AccessoryID
   WHERE (p_item_id IS NULL OR a.ItemID = p_item_id) AND (p_equipment_id IS NULL OR a.EquipmentID = p_equipment_id) ORDER BY t.Accessory;
END$$

CREATE OR REPLACE PROCEDURE spEquipmentAccessoryInsert(IN p_equipment_id INT, IN p_accessory_id INT, OUT p_item_id INT)
BEGIN
  INSERT INTO EquipmentAccessory (EquipmentID, AccessoryID) VALUES (p_equipment_id, p_accessory_id);
  SET p_item_id = LAST_INSERT_ID();
  CALL spEquipmentRecalc(p_equipment_id);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentAccessoryUpdate(IN p_item_id INT, IN p_equipment_id INT, IN p_accessory_id INT)
BEGIN
  UPDATE EquipmentAccessory SET EquipmentID = p_equipment_id, AccessoryID = p_accessory_id WHERE ItemID = p_item_id;
  CALL spEquipmentRecalc(p_equipment_id);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentAccessoryDelete(IN p_item_id INT)
BEGIN
  DECLARE v_equipment INT DEFAULT (SELECT EquipmentID FROM EquipmentAccessory WHERE ItemID = p_item_id);
  DELETE FROM EquipmentAccessory WHERE ItemID = p_item_id;
  CALL spEquipmentRecalc(v_equipment);
END$$

CREATE OR REPLACE PROCEDURE spEquipmentAccessoryDelete2(IN p_equipment_id INT, IN p_accessory_id INT)
BEGIN
  DELETE FROM EquipmentAccessory WHERE EquipmentID = p_equipment_id AND AccessoryID = p_accessory_id;
  CALL spEquipmentRecalc(p_equipment_id);
END$$

-- Injury types and results (list items: text, key and the OSHA column)

CREATE OR REPLACE PROCEDURE spInjuryTypeList()
BEGIN
  SELECT Type, TypeID, OSHATypeID FROM InjuryType ORDER BY Type;
END$$

CREATE OR REPLACE PROCEDURE spInjuryTypeSelect(IN p_type_id INT)
BEGIN
  SELECT Type, TypeID, OSHATypeID FROM InjuryType WHERE TypeID = p_type_id;
END$$

CREATE OR REPLACE PROCEDURE spInjuryTypeInsert(IN p_type VARCHAR(50), IN p_osha_type_id INT, OUT p_type_id INT)
BEGIN
  INSERT INTO InjuryType (Type, OSHATypeID) VALUES (TRIM(COALESCE(p_type, '')), COALESCE(p_osha_type_id, 1));
  SET p_type_id = LAST_INSERT_ID();
  CALL spAuditWrite(61, 4, 'Injury type added', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spInjuryTypeUpdate(IN p_type VARCHAR(50), IN p_osha_type_id INT, IN p_type_id INT)
BEGIN
  UPDATE InjuryType SET Type = TRIM(COALESCE(p_type, '')), OSHATypeID = COALESCE(p_osha_type_id, OSHATypeID) WHERE TypeID = p_type_id;
  CALL spAuditWrite(61, 2, 'Injury type changed', NULL, p_type);
END$$

CREATE OR REPLACE PROCEDURE spInjuryTypeDelete(IN p_type_id INT)
BEGIN
  SET @audit_text = (SELECT `Type` FROM `InjuryType` WHERE `TypeID` = p_type_id);
  DELETE FROM InjuryType WHERE TypeID = p_type_id;
  CALL spAuditWrite(61, 8, 'Injury type deleted', NULL, @audit_text);
END$$

CREATE OR REPLACE PROCEDURE spInjuryResultList()
BEGIN
  SELECT Result, ResultID, OSHAResultID FROM InjuryResult ORDER BY Result;
END$$

CREATE OR REPLACE PROCEDURE spInjuryResultInsert(IN p_result VARCHAR(50), IN p_osha_result_id INT, OUT p_result_id INT)
BEGIN
  INSERT INTO InjuryResult (Result, OSHAResultID) VALUES (TRIM(COALESCE(p_result, '')), COALESCE(p_osha_result_id, 4));
  SET p_result_id = LAST_INSERT_ID();
END$$

CREATE OR REPLACE PROCEDURE spInjuryResultUpdate(IN p_result VARCHAR(50), IN p_osha_result_id INT, IN p_result_id INT)
BEGIN
  UPDATE InjuryResult SET Result = TRIM(COALESCE(p_result, '')), OSHAResultID = COALESCE(p_osha_result_id, OSHAResultID) WHERE ResultID = p_result_id;
END$$

CREATE OR REPLACE PROCEDURE spInjuryResultDelete(IN p_result_id INT)
BEGIN
  DELETE FROM InjuryResult WHERE ResultID = p_result_id;
END$$

-- Medical facilities and physicians

CREATE OR REPLACE PROCEDURE spMedicalFacilitySelect(IN p_facility_id INT)
BEGIN
  SELECT FacilityID, Flags, Facility, Address, `Address (cont.)`, City, State, ZIP, Phone, Hours FROM MedicalFacility WHERE FacilityID = p_facility_id;
END$$

CREATE OR REPLACE PROCEDURE spMedicalFacilityInsert(IN p_facility_id INT, IN p_flags INT)
BEGIN
  INSERT INTO MedicalFacility (Flags) VALUES (COALESCE(p_flags, 1));
END$$

CREATE OR REPLACE PROCEDURE spMedicalFacilityUpdate(IN p_facility_id INT, IN p_flags INT)
BEGIN
  UPDATE MedicalFacility SET Flags = COALESCE(p_flags, Flags) WHERE FacilityID = p_facility_id;
END$$

CREATE OR REPLACE PROCEDURE spMedicalFacilityDelete(IN p_facility_id INT)
BEGIN
  DELETE FROM MedicalFacility WHERE FacilityID = p_facility_id;
END$$

CREATE OR REPLACE PROCEDURE spPhysicianInsert(IN p_title VARCHAR(50), IN p_first_name VARCHAR(50), IN p_middle_name VARCHAR(50), IN p_last_name VARCHAR(50),
  IN p_suffix VARCHAR(50), OUT p_person_id INT)
BEGIN
  CALL spPeopleInsertPerson(p_title, p_first_name, p_middle_name, p_last_name, p_suffix, '', 8, p_person_id);
  INSERT INTO Physician (PersonID) VALUES (p_person_id);
END$$

-- An existing person becomes a physician too.
CREATE OR REPLACE PROCEDURE spPhysicianTurn(IN p_person_id INT)
BEGIN
  UPDATE Person SET `Role Mask` = `Role Mask` | 8 WHERE PersonID = p_person_id;
  INSERT IGNORE INTO Physician (PersonID) VALUES (p_person_id);
END$$

CREATE OR REPLACE PROCEDURE spPhysicianSelect(IN p_physician_id INT)
BEGIN
  SELECT p.`List As`, p.PersonID, h.Active FROM Physician h JOIN Person p ON p.PersonID = h.PersonID WHERE h.PersonID = p_physician_id;
END$$

CREATE OR REPLACE PROCEDURE spPhysicianUpdate(IN p_active BOOL, IN p_physician_id INT)
BEGIN
  UPDATE Physician SET Active = COALESCE(p_active, 1) WHERE PersonID = p_physician_id;
END$$

-- The person stops being a physician, and goes when that was all the person was.
CREATE OR REPLACE PROCEDURE spPhysicianDelete(IN p_physician_id INT)
BEGIN
  DELETE FROM Physician WHERE PersonID = p_physician_id;
  UPDATE Person SET `Role Mask` = `Role Mask` & ~8 WHERE PersonID = p_physician_id;
  DELETE FROM Person WHERE PersonID = p_physician_id AND `Role Mask` = 0;
END$$

-- Injuries

CREATE OR REPLACE FUNCTION fnInjuryJobTitle(p_position_id INT, p_employee_id INT) RETURNS VARCHAR(100) READS SQL DATA
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION RETURN COALESCE(fnPeopleCompensationText(p_employee_id, 'Job Title'), '');
  RETURN COALESCE((SELECT `Job Title` FROM Position WHERE PositionID = p_position_id), fnPeopleCompensationText(p_employee_id, 'Job Title'), '');
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjurySave(IN p_injury_id INT, IN p_completed DATETIME, IN p_position_id INT, IN p_creator_position_id INT,
  IN p_creator_employee_id INT, IN p_modified_duty_rtw_day_past_1900 INT, IN p_target_modified_duty_rtw_day_past_1900 INT,
  IN p_target_full_duty_rtw_day_past_1900 INT, IN p_full_duty_rtw_day_past_1900 INT, IN p_healthcare_provider VARCHAR(50), IN p_dod_day_past_1900 INT,
  IN p_place_of_injury VARCHAR(50), IN p_harmful_object VARCHAR(50), IN p_description_of_injury VARCHAR(50), IN p_preinjury_activity VARCHAR(50),
  IN p_place_of_injury_narrative VARCHAR(400), IN p_harmful_object_narrative VARCHAR(400), IN p_description_of_injury_narrative VARCHAR(400),
  IN p_preinjury_activity_narrative VARCHAR(400), IN p_employee_began_work DATETIME, IN p_doi DATETIME, IN p_result_id INT, IN p_type_id INT,
  IN p_injured_employee_id INT, IN p_medical_facility_id INT, IN p_flags INT, IN p_days_off INT, IN p_days_modified INT, IN p_ttd DECIMAL(19,4),
  IN p_department_id INT, IN p_division_id INT, IN p_shift_id INT, IN p_location_id INT, IN p_manager_id INT, OUT p_new_id INT)
BEGIN
  IF p_injury_id IS NULL THEN
    INSERT INTO EmployeeInjury (InjuredEmployeeID, CreatorEmployeeID, TypeID, DOI, Completed)
    VALUES (p_injured_employee_id, p_creator_employee_id, p_type_id, COALESCE(p_doi, CURDATE()), COALESCE(p_completed, NOW()));
    SET p_injury_id = LAST_INSERT_ID();
  END IF;
  UPDATE EmployeeInjury SET Completed = COALESCE(p_completed, Completed), PositionID = p_position_id, CreatorPositionID = p_creator_position_id,
         CreatorEmployeeID = p_creator_employee_id, `Modified Duty RTW` = fnPeopleDay(p_modified_duty_rtw_day_past_1900),
         `Target Modified Duty RTW` = fnPeopleDay(p_target_modified_duty_rtw_day_past_1900),
         `Target Full Duty RTW` = fnPeopleDay(p_target_full_duty_rtw_day_past_1900), `Full Duty RTW` = fnPeopleDay(p_full_duty_rtw_day_past_1900),
         HealthCareProvider = COALESCE(p_healthcare_provider, ''), DOD = fnPeopleDay(p_dod_day_past_1900),
         `Place Of Injury` = COALESCE(p_place_of_injury, ''), `Harmful Object` = COALESCE(p_harmful_object, ''),
         `Description Of Injury` = COALESCE(p_description_of_injury, ''), `Preinjury Activity` = COALESCE(p_preinjury_activity, ''),
         `Place Of Injury Narrative` = COALESCE(p_place_of_injury_narrative, ''), `Harmful Object Narrative` = COALESCE(p_harmful_object_narrative, ''),
         `Description Of Injury Narrative` = COALESCE(p_description_of_injury_narrative, ''),
         `Preinjury Activity Narrative` = COALESCE(p_preinjury_activity_narrative, ''), `Employee Began Work` = p_employee_began_work,
         DOI = COALESCE(p_doi, DOI), ResultID = p_result_id, TypeID = p_type_id, InjuredEmployeeID = p_injured_employee_id,
         MedicalFacilityID = p_medical_facility_id, Flags = COALESCE(p_flags, 0), `Days Off Work` = COALESCE(p_days_off, 0),
         `Days Modified Duty` = COALESCE(p_days_modified, 0), `TTD per Week` = COALESCE(p_ttd, 0), DepartmentID = p_department_id,
         DivisionID = p_division_id, ShiftID = p_shift_id, LocationID = p_location_id, ManagerID = p_manager_id,
         `Last Updated` = NOW(), LastUpdatedBy = fnCurrentLogin()
   WHERE InjuryID = p_injury_id;
  SET p_new_id = p_injury_id;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryInsert(IN p_completed DATETIME, IN p_position_id INT, IN p_creator_position_id INT,
  IN p_creator_employee_id INT, IN p_modified_duty_rtw_day_past_1900 INT, IN p_target_modified_duty_rtw_day_past_1900 INT,
  IN p_target_full_duty_rtw_day_past_1900 INT, IN p_full_duty_rtw_day_past_1900 INT, IN p_healthcare_provider VARCHAR(50), IN p_dod_day_past_1900 INT,
  IN p_place_of_injury VARCHAR(50), IN p_harmful_object VARCHAR(50), IN p_description_of_injury VARCHAR(50), IN p_preinjury_activity VARCHAR(50),
  IN p_place_of_injury_narrative VARCHAR(400), IN p_harmful_object_narrative VARCHAR(400), IN p_description_of_injury_narrative VARCHAR(400),
  IN p_preinjury_activity_narrative VARCHAR(400), IN p_employee_began_work DATETIME, IN p_doi DATETIME, IN p_result_id INT, IN p_type_id INT,
  IN p_injured_employee_id INT, IN p_medical_facility_id INT, IN p_flags INT, IN p_days_off INT, IN p_days_modified INT, IN p_ttd DECIMAL(19,4),
  IN p_department_id INT, IN p_division_id INT, IN p_shift_id INT, IN p_location_id INT, IN p_manager_id INT, OUT p_injury_id INT)
BEGIN
  CALL spEmployeeInjurySave(NULL, p_completed, p_position_id, p_creator_position_id, p_creator_employee_id, p_modified_duty_rtw_day_past_1900,
    p_target_modified_duty_rtw_day_past_1900, p_target_full_duty_rtw_day_past_1900, p_full_duty_rtw_day_past_1900, p_healthcare_provider,
    p_dod_day_past_1900, p_place_of_injury, p_harmful_object, p_description_of_injury, p_preinjury_activity, p_place_of_injury_narrative,
    p_harmful_object_narrative, p_description_of_injury_narrative, p_preinjury_activity_narrative, p_employee_began_work, p_doi, p_result_id,
    p_type_id, p_injured_employee_id, p_medical_facility_id, p_flags, p_days_off, p_days_modified, p_ttd, p_department_id, p_division_id,
    p_shift_id, p_location_id, p_manager_id, p_injury_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryUpdate(IN p_injury_id INT, IN p_completed DATETIME, IN p_position_id INT, IN p_creator_position_id INT,
  IN p_creator_employee_id INT, IN p_modified_duty_rtw_day_past_1900 INT, IN p_target_modified_duty_rtw_day_past_1900 INT,
  IN p_target_full_duty_rtw_day_past_1900 INT, IN p_full_duty_rtw_day_past_1900 INT, IN p_healthcare_provider VARCHAR(50), IN p_dod_day_past_1900 INT,
  IN p_place_of_injury VARCHAR(50), IN p_harmful_object VARCHAR(50), IN p_description_of_injury VARCHAR(50), IN p_preinjury_activity VARCHAR(50),
  IN p_place_of_injury_narrative VARCHAR(400), IN p_harmful_object_narrative VARCHAR(400), IN p_description_of_injury_narrative VARCHAR(400),
  IN p_preinjury_activity_narrative VARCHAR(400), IN p_employee_began_work DATETIME, IN p_doi DATETIME, IN p_result_id INT, IN p_type_id INT,
  IN p_injured_employee_id INT, IN p_medical_facility_id INT, IN p_flags INT, IN p_days_off INT, IN p_days_modified INT, IN p_ttd DECIMAL(19,4),
  IN p_department_id INT, IN p_division_id INT, IN p_shift_id INT, IN p_location_id INT, IN p_manager_id INT)
BEGIN
  DECLARE v_id INT;
  CALL spEmployeeInjurySave(COALESCE(p_injury_id, 0), p_completed, p_position_id, p_creator_position_id, p_creator_employee_id,
    p_modified_duty_rtw_day_past_1900, p_target_modified_duty_rtw_day_past_1900, p_target_full_duty_rtw_day_past_1900, p_full_duty_rtw_day_past_1900,
    p_healthcare_provider, p_dod_day_past_1900, p_place_of_injury, p_harmful_object, p_description_of_injury, p_preinjury_activity,
    p_place_of_injury_narrative, p_harmful_object_narrative, p_description_of_injury_narrative, p_preinjury_activity_narrative, p_employee_began_work,
    p_doi, p_result_id, p_type_id, p_injured_employee_id, p_medical_facility_id, p_flags, p_days_off, p_days_modified, p_ttd, p_department_id,
    p_division_id, p_shift_id, p_location_id, p_manager_id, v_id);
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryDelete(IN p_injury_id INT)
BEGIN
  DELETE FROM EmployeeInjury WHERE InjuryID = p_injury_id;
END$$

-- Injuries (one, a batch's injured employees', or all) from the first to the last day of injury, that
-- the user may read the injured employee's work record of; @authorized tells whether none was left out.
-- The batch is used up unless InjuryFilterFlagEnum 2 (do not clear the batch) is set.
CREATE OR REPLACE PROCEDURE spEmployeeInjuryList(IN p_injury_id INT, IN p_flags INT, IN p_batch_id INT, IN p_doi_start INT, IN p_doi_stop INT,
  OUT p_authorized BOOL)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmpInjury AS
  SELECT InjuryID, InjuredEmployeeID FROM EmployeeInjury
   WHERE (p_injury_id IS NULL OR InjuryID = p_injury_id)
     AND (p_batch_id IS NULL OR InjuredEmployeeID IN (SELECT X FROM TempX WHERE BatchID = p_batch_id))
     AND DOI >= fnDayToDate(p_doi_start) AND DOI < fnTimeDayEnd(p_doi_stop);
  SET p_authorized = NOT EXISTS (SELECT * FROM tmpInjury WHERE NOT fnPeopleCanRead(InjuredEmployeeID, 2));
  SELECT j.InjuryID, j.InjuredEmployeeID, j.CreatorEmployeeID, j.PositionID, j.CreatorPositionID, j.TypeID, j.ResultID, j.MedicalFacilityID,
         j.ManagerID, j.LocationID, j.DepartmentID, j.DivisionID, j.ShiftID, j.DOI, j.Completed, j.`Employee Began Work`, j.`Modified Duty RTW`,
         j.`Target Modified Duty RTW`, j.`Target Full Duty RTW`, j.`Full Duty RTW`, j.DOD, j.HealthCareProvider, j.`Place Of Injury`, j.`Harmful Object`,
         j.`Description Of Injury`, j.`Preinjury Activity`, j.`Place Of Injury Narrative`, j.`Harmful Object Narrative`,
         j.`Description Of Injury Narrative`, j.`Preinjury Activity Narrative`, j.Flags, j.`Days Off Work`, j.`Days Modified Duty`, j.`TTD per Week`,
         j.Created, j.`Last Updated`, j.LastUpdatedBy,
         p.`List As` AS `Injured Employee`, t.Type, COALESCE(r.Result, '') AS Result,
         CAST(fnInjuryJobTitle(j.PositionID, j.InjuredEmployeeID) AS CHAR(100)) AS `Job Title`,
         CAST(fnInjuryJobTitle(j.CreatorPositionID, j.CreatorEmployeeID) AS CHAR(100)) AS `Creator Job Title`,
         CONCAT(LEFT(c.`First Name`, 1), LEFT(c.`Middle Name`, 1), LEFT(c.`Last Name`, 1)) AS `Creator Initials`,
         CONCAT(c.`Work Phone`, IF(c.Extension = '', '', CONCAT(' x', c.Extension))) AS `Creator Extended Work Phone`,
         COALESCE(e.`Seniority Begins`, e.DOH, j.DOI) AS `Seniority Begins`,
         COALESCE(s.Shift, '') AS Shift, fnPersonListAs(j.ManagerID) AS Manager, COALESCE(l.`List As`, '') AS Location,
         COALESCE(dv.Division, '') AS Division, COALESCE(dp.Department, '') AS Department,
         COALESCE(f.Facility, '') AS `Medical Facility`, COALESCE(f.Address, '') AS MedicalFacilityAddress, COALESCE(f.`Address (cont.)`, '') AS MedicalFacilityAddress2,
         COALESCE(f.City, '') AS MedicalFacilityCity, COALESCE(f.State, '') AS MedicalFacilityState, COALESCE(f.ZIP, '') AS MedicalFacilityZIP,
         COALESCE(f.Hours, '') AS MedicalFacilityHours, COALESCE(f.Phone, '') AS MedicalFacilityPhone,
         p.`Home Address` AS InjuredEmployeeAddress, p.`Home Address (cont.)` AS InjuredEmployeeAddress2, p.`Home City` AS InjuredEmployeeAddressCity,
         p.`Home State` AS InjuredEmployeeAddressState, p.`Home ZIP` AS InjuredEmployeeAddressZIP
    FROM tmpInjury x JOIN EmployeeInjury j ON j.InjuryID = x.InjuryID JOIN Person p ON p.PersonID = j.InjuredEmployeeID
    JOIN Employee e ON e.EmployeeID = j.InjuredEmployeeID JOIN Person c ON c.PersonID = j.CreatorEmployeeID JOIN InjuryType t ON t.TypeID = j.TypeID
    LEFT JOIN InjuryResult r ON r.ResultID = j.ResultID LEFT JOIN MedicalFacility f ON f.FacilityID = j.MedicalFacilityID
    LEFT JOIN Shift s ON s.ShiftID = j.ShiftID LEFT JOIN Location l ON l.LocationID = j.LocationID
    LEFT JOIN Division dv ON dv.DivisionID = j.DivisionID LEFT JOIN Department dp ON dp.DepartmentID = j.DepartmentID
   WHERE fnPeopleCanRead(j.InjuredEmployeeID, 2)
   ORDER BY j.DOI DESC, p.`List As`;
  DROP TEMPORARY TABLE tmpInjury;
  IF (COALESCE(p_flags, 0) & 2) = 0 THEN
    DELETE FROM TempX WHERE BatchID = p_batch_id;
  END IF;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryListYears()
BEGIN
  SELECT DISTINCT fnInt(YEAR(DOI)) AS Year FROM EmployeeInjury ORDER BY Year DESC;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryListDistinctPlaceOfInjury()
BEGIN
  SELECT DISTINCT `Place Of Injury` FROM EmployeeInjury WHERE `Place Of Injury` <> '' ORDER BY 1;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryListDistinctHarmfulObject()
BEGIN
  SELECT DISTINCT `Harmful Object` FROM EmployeeInjury WHERE `Harmful Object` <> '' ORDER BY 1;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryListDistinctDescriptionOfInjury()
BEGIN
  SELECT DISTINCT `Description Of Injury` FROM EmployeeInjury WHERE `Description Of Injury` <> '' ORDER BY 1;
END$$

CREATE OR REPLACE PROCEDURE spEmployeeInjuryListDistinctPreinjuryActivity()
BEGIN
  SELECT DISTINCT `Preinjury Activity` FROM EmployeeInjury WHERE `Preinjury Activity` <> '' ORDER BY 1;
END$$

DELIMITER ;
