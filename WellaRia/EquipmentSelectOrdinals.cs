/*
 * Looks up the positions of an equipment query's columns once, then copies each row into an
 * EquipmentSelect by position rather than by name. The constructor calls GetOrdinal for each
 * column name, gated by a schema version number, so columns added at versions 58, 173 and 184 are
 * only looked up when the version says they exist. FillObjectFromReader then checks sentinel
 * fields left at -1 to decide which groups to copy. It must get a reader with the same columns as
 * the one given to the constructor, positioned on a row.
 */
using System;
using System.Web;
using System.Data;
using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// Holds one column position per EquipmentSelect property, so an instance is tied to the column
    /// layout of the reader it was built from.
    /// </summary>
    class EquipmentSelectOrdinals
    {
        /// <summary>
        /// Base columns are looked up for every version, so after construction these always hold a
        /// real position.
        /// </summary>
        private int m_iDescriptionOrdinal;
        private int m_iManufacturerOrdinal;
        private int m_iSerialNumberOrdinal;
        private int m_iModelOrdinal;
        private int m_iMakeOrdinal;
        private int m_iServiceTagOrdinal;
        private int m_iLastServicedDateOrdinal;
        private int m_iNoteOrdinal;
        private int m_iPurchaseDateOrdinal;
        private int m_iPurchasePriceOrdinal;
        private int m_iEmployeeIDOrdinal;
        private int m_iCheckedOutDateOrdinal;
        private int m_iDueDateOrdinal;
        private int m_iEquipmentIDOrdinal;
        private int m_iEmployeeOrdinal;
        /// <summary>
        /// Starts at -1 and is set only when version is at least 58. FillObjectFromReader tests
        /// this field alone to decide whether to read the whole checked-out/returned group,
        /// including the fields below that default to 0.
        /// </summary>
        private int m_iCheckedOutByEmployeeIDOrdinal = -1;
        /// <summary>
        /// The rest of this group default to 0, which is a valid position, but they are only read
        /// once the group's -1 sentinel has been replaced.
        /// </summary>
        private int m_iCheckedOutByOrdinal;
        private int m_iReturnedDateOrdinal;
        private int m_iReturnedByEmployeeIDOrdinal;
        private int m_iReturnedByOrdinal;
        private int m_iLastPriceOrdinal;
        private int m_iLastPriceDateOrdinal;

        /// <summary>
        /// Sentinel for the version 173 group, Pin through ColumnMask; the other fields of that
        /// group are only read when this one is no longer -1.
        /// </summary>
        private int m_iPinOrdinal = -1;
        private int m_iSIMMOrdinal;
        private int m_iIMEIOrdinal;
        private int m_iServiceOrdinal;
        private int m_iAccessoriesOrdinal;
        private int m_iServiceStartOrdinal;
        private int m_iExpirationOrdinal;
        private int m_iTypeIDOrdinal;
        private int m_iTypeOrdinal;
        private int m_iIssuerOrdinal;
        private int m_iNameOnCardOrdinal;
        private int m_iNumberOrdinal;
        private int m_iCVVOrdinal;
        private int m_iPurchaseLimitOrdinal;
        private int m_iDailyLimitOrdinal;
        private int m_iTotalLimitOrdinal;
        private int m_iBillingAddressOrdinal;
        private int m_iBillingAddress2Ordinal;
        private int m_iBillingCityOrdinal;
        private int m_iBillingStateOrdinal;
        private int m_iBillingZIPOrdinal;
        private int m_iTypeFlagsOrdinal;
        private int m_iColumnMaskOrdinal;
        /// <summary>
        /// VIN and Year have their own sentinels because their lookup can fail and be undone even
        /// when the rest of the version 173 group was found.
        /// </summary>
        private int m_iVINOrdinal = -1;
        private int m_iYearOrdinal = -1;

        /// <summary>
        /// Sentinel for the version 184 group, which runs from IP through User9.
        /// </summary>
        private int m_iIPOrdinal = -1;
        private int m_iOSOrdinal;
        private int m_iCPUOrdinal;
        private int m_iRAMOrdinal;
        private int m_iHDOrdinal;
        private int m_iHD2Ordinal;
        private int m_iRoleOrdinal;
        private int m_iServicePackOrdinal;
        private int m_iLocationOrdinal;
        private int m_iSerialNumber2Ordinal;
        private int m_iUICCOrdinal;
        private int m_iProviderOrdinal;
        private int m_iProductKeyOrdinal;
        private int m_iUser1Ordinal;
        private int m_iUser2Ordinal;
        private int m_iUser3Ordinal;
        private int m_iUser4Ordinal;
        private int m_iUser5Ordinal;
        private int m_iUser6Ordinal;
        private int m_iUser7Ordinal;
        private int m_iUser8Ordinal;
        private int m_iUser9Ordinal;

        /// <summary>
        /// version is the schema version that decides which columns to expect. A failed GetOrdinal
        /// anywhere outside the VIN/Year try block is not caught, so it ends construction with an
        /// exception.
        /// </summary>
        public EquipmentSelectOrdinals(int version, IDataReader reader)
        {
            // Names must match the result set's column names exactly, spaces and punctuation
            // included.
            m_iDescriptionOrdinal = reader.GetOrdinal("Description");
            m_iManufacturerOrdinal = reader.GetOrdinal("Manufacturer");
            m_iSerialNumberOrdinal = reader.GetOrdinal("Serial Number");
            m_iModelOrdinal = reader.GetOrdinal("Model");
            m_iMakeOrdinal = reader.GetOrdinal("Make");
            m_iServiceTagOrdinal = reader.GetOrdinal("Service Tag");
            m_iLastServicedDateOrdinal = reader.GetOrdinal("Last Serviced Date");
            m_iNoteOrdinal = reader.GetOrdinal("Note");
            m_iPurchaseDateOrdinal = reader.GetOrdinal("Purchase Date");
            m_iPurchasePriceOrdinal = reader.GetOrdinal("Purchase Price");
            m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
            m_iCheckedOutDateOrdinal = reader.GetOrdinal("Checked Out Date");
            m_iDueDateOrdinal = reader.GetOrdinal("Due Date");
            m_iEquipmentIDOrdinal = reader.GetOrdinal("EquipmentID");
            m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
            // The thresholds are checked independently. For example, version 184 looks up all
            // three groups, while version 100 looks up only this one and leaves the Pin and IP
            // sentinels at -1.
            if (version >= 58)
            {
                m_iCheckedOutByEmployeeIDOrdinal = reader.GetOrdinal("CheckedOutByEmployeeID");
                m_iCheckedOutByOrdinal = reader.GetOrdinal("Checked Out By");
                m_iReturnedDateOrdinal = reader.GetOrdinal("Returned Date");
                m_iReturnedByEmployeeIDOrdinal = reader.GetOrdinal("ReturnedByEmployeeID");
                m_iReturnedByOrdinal = reader.GetOrdinal("Returned By");
                m_iLastPriceOrdinal = reader.GetOrdinal("Last Price");
                m_iLastPriceDateOrdinal = reader.GetOrdinal("Last Price Date");
            }

            if (version >= 173)
            {
                m_iPinOrdinal = reader.GetOrdinal("Pin");
                m_iSIMMOrdinal = reader.GetOrdinal("SIMM");
                m_iIMEIOrdinal = reader.GetOrdinal("IMEI");
                m_iServiceOrdinal = reader.GetOrdinal("Service");
                m_iAccessoriesOrdinal = reader.GetOrdinal("Accessories");
                m_iServiceStartOrdinal = reader.GetOrdinal("Service Start");
                m_iExpirationOrdinal = reader.GetOrdinal("Expiration");
                m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
                m_iTypeOrdinal = reader.GetOrdinal("Type");
                m_iIssuerOrdinal = reader.GetOrdinal("Issuer");
                m_iNameOnCardOrdinal = reader.GetOrdinal("Name on Card");
                m_iNumberOrdinal = reader.GetOrdinal("Number");
                m_iCVVOrdinal = reader.GetOrdinal("CVV");
                m_iPurchaseLimitOrdinal = reader.GetOrdinal("Purchase Limit");
                m_iDailyLimitOrdinal = reader.GetOrdinal("Daily Limit");
                m_iTotalLimitOrdinal = reader.GetOrdinal("Total Limit");
                m_iBillingAddressOrdinal = reader.GetOrdinal("Billing Address");
                m_iBillingAddress2Ordinal = reader.GetOrdinal("Billing Address (cont.)");
                m_iBillingCityOrdinal = reader.GetOrdinal("Billing City");
                m_iBillingStateOrdinal = reader.GetOrdinal("Billing State / Region");
                m_iBillingZIPOrdinal = reader.GetOrdinal("Billing ZIP / Postal Code");
                m_iTypeFlagsOrdinal = reader.GetOrdinal("Type Flags");
                m_iColumnMaskOrdinal = reader.GetOrdinal("Column Mask");

                // In case we missrolled a beta some place...
                try
                {
                    // If either lookup throws, both are set back to -1, so a reader that has VIN
                    // but no Year ends up with neither being read.
                    m_iVINOrdinal = reader.GetOrdinal("VIN");
                    m_iYearOrdinal = reader.GetOrdinal("Year");
                }
                catch
                {
                    m_iVINOrdinal = -1;
                    m_iYearOrdinal = -1;
                }
            }

            // Version 184 also passes the 58 and 173 checks above, so this group is added on top
            // of theirs.
            if (version >= 184)
            {
                m_iIPOrdinal = reader.GetOrdinal("IP");
                m_iOSOrdinal = reader.GetOrdinal("OS");
                m_iCPUOrdinal = reader.GetOrdinal("CPU");
                m_iRAMOrdinal = reader.GetOrdinal("RAM");
                m_iHDOrdinal = reader.GetOrdinal("HD");
                m_iHD2Ordinal = reader.GetOrdinal("HD2");
                m_iRoleOrdinal = reader.GetOrdinal("Role");
                m_iServicePackOrdinal = reader.GetOrdinal("Service Pack");
                m_iLocationOrdinal = reader.GetOrdinal("Location");
                m_iSerialNumber2Ordinal = reader.GetOrdinal("Serial Number (2)");
                m_iUICCOrdinal = reader.GetOrdinal("UICC");
                m_iProviderOrdinal = reader.GetOrdinal("Provider");
                m_iProductKeyOrdinal = reader.GetOrdinal("Product Key");
                m_iUser1Ordinal = reader.GetOrdinal("User1");
                m_iUser2Ordinal = reader.GetOrdinal("User2");
                m_iUser3Ordinal = reader.GetOrdinal("User3");
                m_iUser4Ordinal = reader.GetOrdinal("User4");
                m_iUser5Ordinal = reader.GetOrdinal("User5");
                m_iUser6Ordinal = reader.GetOrdinal("User6");
                m_iUser7Ordinal = reader.GetOrdinal("User7");
                m_iUser8Ordinal = reader.GetOrdinal("User8");
                m_iUser9Ordinal = reader.GetOrdinal("User9");
            }
        }

        /// <summary>
        /// Reads the reader's current row into item. Only groups whose sentinel ordinal was set by
        /// the constructor are touched, so properties of skipped groups keep whatever value item
        /// already had.
        /// </summary>
        public void FillObjectFromReader(EquipmentSelect item, IDataReader reader)
        {
            // Text and integer columns use GetString and GetInt32 directly, and standard readers
            // throw on a database null there. Date, decimal and optional integer columns go
            // through NullableDate, NullableDecimal and NullableInt instead.
            item.Description = reader.GetString(m_iDescriptionOrdinal);
            item.Manufacturer = reader.GetString(m_iManufacturerOrdinal);
            item.SerialNumber = reader.GetString(m_iSerialNumberOrdinal);
            item.Model = reader.GetString(m_iModelOrdinal);
            item.Make = reader.GetString(m_iMakeOrdinal);
            item.ServiceTag = reader.GetString(m_iServiceTagOrdinal);
            item.LastServicedDate = NullableDate.Read(reader, m_iLastServicedDateOrdinal);
            item.Note = reader.GetString(m_iNoteOrdinal);
            item.PurchaseDate = NullableDate.Read(reader, m_iPurchaseDateOrdinal);
            item.PurchasePrice = new NullableDecimal(reader, m_iPurchasePriceOrdinal);
            item.EmployeeID = new NullableInt(reader, m_iEmployeeIDOrdinal);
            item.CheckedOutDate = NullableDate.Read(reader, m_iCheckedOutDateOrdinal);
            item.DueDate = NullableDate.Read(reader, m_iDueDateOrdinal);
            item.EquipmentID = reader.GetInt32(m_iEquipmentIDOrdinal);
            item.Employee = reader.GetString(m_iEmployeeOrdinal);
            // Tests the sentinel rather than the version, so what is read follows what the
            // constructor actually found.
            if (m_iCheckedOutByEmployeeIDOrdinal >= 0)
            {
                item.CheckedOutByEmployeeID = NullableInt.Reader(reader, m_iCheckedOutByEmployeeIDOrdinal);
                item.CheckedOutBy = reader.GetString(m_iCheckedOutByOrdinal);
                item.ReturnedDate = NullableDate.Read(reader, m_iReturnedDateOrdinal);
                item.ReturnedByEmployeeID = NullableInt.Reader(reader, m_iReturnedByEmployeeIDOrdinal);
                item.ReturnedBy = reader.GetString(m_iReturnedByOrdinal);
                item.LastPrice = NullableDecimal.Reader(reader, m_iLastPriceOrdinal);
                item.LastPriceDate = NullableDate.Read(reader, m_iLastPriceDateOrdinal);
            }

            if (m_iPinOrdinal >= 0)
            {
                item.Pin = reader.GetString(m_iPinOrdinal);
                item.SIMM = reader.GetString(m_iSIMMOrdinal);
                item.IMEI = reader.GetString(m_iIMEIOrdinal);
                item.Service = reader.GetString(m_iServiceOrdinal);
                item.Accessories = reader.GetString(m_iAccessoriesOrdinal);
                item.ServiceStart = NullableDate.Read(reader, m_iServiceStartOrdinal);
                item.Expiration = NullableDate.Read(reader, m_iExpirationOrdinal);
                item.Type = reader.GetString(m_iTypeOrdinal);
                // TypeID is read as a plain Int32, unlike the optional integers elsewhere in the
                // row.
                item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
                item.Issuer = reader.GetString(m_iIssuerOrdinal);
                item.NameOnCard = reader.GetString(m_iNameOnCardOrdinal);
                item.Number = reader.GetString(m_iNumberOrdinal);
                item.CVV = reader.GetString(m_iCVVOrdinal);
                item.BillingAddress = reader.GetString(m_iBillingAddressOrdinal);
                item.BillingAddress2 = reader.GetString(m_iBillingAddress2Ordinal);
                item.BillingCity = reader.GetString(m_iBillingCityOrdinal);
                item.BillingState = reader.GetString(m_iBillingStateOrdinal);
                item.BillingZIP = reader.GetString(m_iBillingZIPOrdinal);
                item.PurchaseLimit = NullableDecimal.Reader(reader, m_iPurchaseLimitOrdinal);
                item.DailyLimit = NullableDecimal.Reader(reader, m_iDailyLimitOrdinal);
                item.TotalLimit = NullableDecimal.Reader(reader, m_iTotalLimitOrdinal);
                // A C# cast to an enum keeps any integer value, including bits the enum does not
                // name, so the stored flags and mask pass through unchanged.
                item.TypeFlags = (EquipmentTypeFlagEnum)reader.GetInt32(m_iTypeFlagsOrdinal);
                item.ColumnMask = (EquipmentPropertyEnum)reader.GetInt32(m_iColumnMaskOrdinal);
            }

            // VIN and Year are checked apart from Pin, since the constructor can reset them to -1
            // even when the version 173 group was found.
            if (m_iVINOrdinal >= 0)
            {
                item.VIN = reader.GetString(m_iVINOrdinal);
            }

            if (m_iYearOrdinal >= 0)
            {
                item.Year = NullableInt.Reader(reader, m_iYearOrdinal);
            }

            // Filled only when the constructor ran the version 184 lookups.
            if (m_iIPOrdinal >= 0)
            {
                item.IP = reader.GetString(m_iIPOrdinal);
                item.OS = reader.GetString(m_iOSOrdinal);
                item.CPU = reader.GetString(m_iCPUOrdinal);
                item.RAM = reader.GetString(m_iRAMOrdinal);
                item.HD = reader.GetString(m_iHDOrdinal);
                item.HD2 = reader.GetString(m_iHD2Ordinal);
                item.Role = reader.GetString(m_iRoleOrdinal);
                item.ServicePack = reader.GetString(m_iServicePackOrdinal);
                item.Location = reader.GetString(m_iLocationOrdinal);
                item.SerialNumber2 = reader.GetString(m_iSerialNumber2Ordinal);
                item.UICC = reader.GetString(m_iUICCOrdinal);
                item.Provider = reader.GetString(m_iProviderOrdinal);
                item.ProductKey = reader.GetString(m_iProductKeyOrdinal);
                item.User1 = reader.GetString(m_iUser1Ordinal);
                item.User2 = reader.GetString(m_iUser2Ordinal);
                item.User3 = reader.GetString(m_iUser3Ordinal);
                item.User4 = reader.GetString(m_iUser4Ordinal);
                item.User5 = reader.GetString(m_iUser5Ordinal);
                item.User6 = reader.GetString(m_iUser6Ordinal);
                item.User7 = reader.GetString(m_iUser7Ordinal);
                item.User8 = reader.GetString(m_iUser8Ordinal);
                item.User9 = reader.GetString(m_iUser9Ordinal);
            }
        }
    }
}
