/*
 * Reads and maintains time types through stored procedures on an open connection. List and Select
 * fetch the server version first because the returned columns depend on it. The nested ordinals
 * class resolves only the columns that version provides and fills a TimeTypeSelect from each row.
 * When no Flags column exists, it builds the flag set from older boolean columns. The other calls
 * are thin wrappers that run one procedure each, and version guards return fixed results on older
 * servers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
    public class TimeTypes
    {
        public static NullableInt GetTypeIDFromName(SqlConnection openConnection, string type)
        {
            // Before version 129 the lookup procedure is not called and the result is always Null.
            if (Company.GetServerVersion(openConnection) < 129)
            {
                return NullableInt.Null;
            }
            SqlCommand command = Data.CreateSqlCommand("spTimeTypeGetTypeID", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@type", SqlDbType.NVarChar).Value = type;

            SqlParameter output = parameters.Add("@type_id", SqlDbType.Int);
            output.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();

            return new NullableInt(output.Value);
        }

        public static TimeTypeSelect[] List(SqlConnection openConnection)
        {
            int iServerVersion = Company.GetServerVersion(openConnection);
            // The reader is not wrapped in a using block here; MyList takes ownership of it and
            // closes it.
            System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTimeTypeList");
            return MyList(reader, iServerVersion);
        }

        public static int GetFirstTypeIDV44(SqlConnection openConnection)
        {
            int version = Company.GetServerVersion(openConnection);
            // Servers before version 44 get 1 without a query; later ones read the ID from the
            // procedure's @type_id output.
            if (version < 44)
            {
                return 1;
            }
            return Data.ExecuteCommandReturnInt(openConnection, "spTimeTypeGetFirst", "@type_id");
        }

        /// <summary>
        /// The finally block closes the reader even when resolving a column or reading a row
        /// throws, so a failure leaves no open reader on the connection.
        /// </summary>
        private static TimeTypeSelect[] MyList(System.Data.IDataReader reader, int serverVersion)
        {
            ArrayList list = new ArrayList();
            try
            {
                // Ordinals are resolved once, before the first Read, and reused for every row.
                TimeTypeSelectOrdinals ordinals = new TimeTypeSelectOrdinals(reader, serverVersion);

                while (reader.Read())
                {
                    TimeTypeSelect item = new TimeTypeSelect();
                    ordinals.FillObjectFromReader(item, reader);
                    list.Add(item);
                }
            }

            finally
            {
                reader.Close();
            }
            return (TimeTypeSelect[])list.ToArray(typeof(TimeTypeSelect));
        }


        // SELECT - Select a single time type.
        public static TimeTypeSelect Select(SqlConnection openConnection, int typeID)
        {
            int iServerVersion = Company.GetServerVersion(openConnection);

            using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTimeTypeSelect",
                "@type_id", typeID))
            {
                if (reader.Read())
                {
                    // Here the ordinals are resolved only after Read succeeds; with no row the
                    // method returns null without resolving any column.
                    TimeTypeSelectOrdinals ordinals = new TimeTypeSelectOrdinals(reader, iServerVersion);
                    TimeTypeSelect item = new TimeTypeSelect();
                    ordinals.FillObjectFromReader(item, reader);
                    return item;
                }
                else
                {
                    return null;
                }
            }
        }

        // DELETE - delete a time type.
        public static void Delete(SqlConnection openConnection, int typeID)
        {
            Data.ExecuteCommand(openConnection, "spTimeTypeDelete", "@type_id", typeID);
        }

        // MOVE UP - move the type up in the display list.
        public static void MoveUp(SqlConnection openConnection, int typeID)
        {
            Data.ExecuteCommand(openConnection, "spTimeTypeMoveUp", "@type_id", typeID);
        }

        // MOVE DOWN - move the time type down in the display list.
        public static void MoveDown(SqlConnection openConnection, int typeID)
        {
            Data.ExecuteCommand(openConnection, "spTimeTypeMoveDown", "@type_id", typeID);
        }

        /// <summary>
        /// Holds column indexes for one result set; -1 marks a column the server version does not
        /// return, and FillObjectFromReader checks for that before reading.
        /// </summary>
        private class TimeTypeSelectOrdinals
        {
            int m_iTypeOrdinal;
            int m_iAbbreviationOrdinal;
            int m_iOTEligibleOrdinal;
            int m_iPayRateOrdinal;
            int m_iPayRateMOrdinal;
            int m_iPayRateBOrdinal;
            int m_iBillingRateOrdinal;
            int m_iBillingRateMOrdinal;
            int m_iBillingRateBOrdinal;
            int m_iCompLeaveTypeIDOrdinal;
            int m_iTypeIDOrdinal;
            int m_iCompLeaveTypeOrdinal;
            int m_iFixedBillingOrdinal;
            int m_iFixedPayOrdinal;
            int m_iRegularOrdinal;
            int m_iFlagsOrdinal = -1;
            int m_iCompRateOrdinal = -1;
            public TimeTypeSelectOrdinals(System.Data.IDataReader reader, int serverVersion)
            {
                m_iTypeOrdinal = reader.GetOrdinal("Type");
                m_iAbbreviationOrdinal = reader.GetOrdinal("Abbreviation");
                // OT Eligible is looked up on every version, though it is only read when there is
                // no Flags column.
                m_iOTEligibleOrdinal = reader.GetOrdinal("OT Eligible");

                m_iPayRateOrdinal = reader.GetOrdinal("Pay Rate");
                m_iPayRateMOrdinal = reader.GetOrdinal("PayRateM");
                m_iPayRateBOrdinal = reader.GetOrdinal("PayRateB");

                m_iBillingRateOrdinal = reader.GetOrdinal("Billing Rate");
                m_iBillingRateMOrdinal = reader.GetOrdinal("BillingRateM");
                m_iBillingRateBOrdinal = reader.GetOrdinal("BillingRateB");

                m_iCompLeaveTypeIDOrdinal = reader.GetOrdinal("CompLeaveTypeID");
                m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
                m_iCompLeaveTypeOrdinal = reader.GetOrdinal("Comp Leave Type");

                // Version thresholds are fixed amounts from 47, Regular from 108, Flags from 111
                // and Comp Rate from 198; below each one the ordinal is set to -1.
                if (serverVersion >= 47)
                {
                    m_iFixedBillingOrdinal = reader.GetOrdinal("Fixed Billing");
                    m_iFixedPayOrdinal = reader.GetOrdinal("Fixed Pay");
                }
                else
                {
                    m_iFixedBillingOrdinal = -1;
                    m_iFixedPayOrdinal = -1;
                }
                if (serverVersion >= 108)
                {
                    m_iRegularOrdinal = reader.GetOrdinal("Regular");
                }
                else
                {
                    m_iRegularOrdinal = -1;
                }
                if (serverVersion >= 111)
                {
                    m_iFlagsOrdinal = reader.GetOrdinal("Flags");
                }
                else
                {
                    m_iFlagsOrdinal = -1;
                }
                if (serverVersion >= 198)
                {
                    m_iCompRateOrdinal = reader.GetOrdinal("Comp Rate");
                }
                else
                {
                    m_iCompRateOrdinal = -1;
                }
            }

            public void FillObjectFromReader(TimeTypeSelect item, System.Data.IDataReader reader)
            {
                item.Type = reader.GetString(m_iTypeOrdinal);
                item.Abbreviation = reader.GetString(m_iAbbreviationOrdinal);

                // Nullable columns go through the Nullable readers; the rest are read directly and
                // so must not hold NULL.
                item.PayRate = NullableDecimal.Reader(reader, m_iPayRateOrdinal);
                item.PayRateM = reader.GetDecimal(m_iPayRateMOrdinal);
                item.PayRateB = reader.GetDecimal(m_iPayRateBOrdinal);

                item.BillingRate = NullableDecimal.Reader(reader, m_iBillingRateOrdinal);
                item.BillingRateM = reader.GetDecimal(m_iBillingRateMOrdinal);
                item.BillingRateB = reader.GetDecimal(m_iBillingRateBOrdinal);

                item.CompLeaveTypeID = NullableInt.Reader(reader, m_iCompLeaveTypeIDOrdinal);
                item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
                // Comp Leave Type is read with GetString, so the column must hold a non-null
                // string even when CompLeaveTypeID is Null.
                item.CompLeaveType = reader.GetString(m_iCompLeaveTypeOrdinal);

                // Both fixed columns share the version 47 threshold, so testing one ordinal covers
                // both; before 47 they keep their Null defaults.
                if (m_iFixedBillingOrdinal >= 0)
                {
                    item.FixedBilling = NullableDecimal.Reader(reader, m_iFixedBillingOrdinal);
                    item.FixedPay = NullableDecimal.Reader(reader, m_iFixedPayOrdinal);
                }

                if (m_iFlagsOrdinal >= 0)
                {
                    item.Flags = (TimeTypeFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
                }
                else
                {
                    // Older servers store flags as booleans, so the set is rebuilt from them. For
                    // example, on version 108 with OT Eligible true and Regular false, Flags
                    // becomes OTEligible alone; before 108 Regular is never read and stays false.
                    bool bOTEligible;
                    bool bRegular = false;
                    bOTEligible = reader.GetBoolean(m_iOTEligibleOrdinal);
                    if (m_iRegularOrdinal >= 0)
                    {
                        bRegular = reader.GetBoolean(m_iRegularOrdinal);
                    }
                        
                    item.Flags = (TimeTypeFlagEnum)0;
                    if (bOTEligible)
                    {
                        item.Flags |= TimeTypeFlagEnum.OTEligible;
                    }
                    if (bRegular)
                    {
                        item.Flags |= TimeTypeFlagEnum.Regular;
                    }
                }
                // Below version 198 CompRate keeps its default of 1.0.
                if (m_iCompRateOrdinal >= 0)
                {
                    item.CompRate = reader.GetDecimal(m_iCompRateOrdinal);
                }
            }
        }
    }
}
