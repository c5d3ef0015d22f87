/*
 * Reads and deletes time-schema slant rows. Select and List run a stored procedure, resolve column
 * ordinals once through the nested ordinals class, then copy each row into a TimeSchemaSlantX.
 * Delete takes either an open connection or a transaction so it can join a larger unit of work.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class TimeSchemaSlants
	{
        public static void Delete(SqlConnection openConnection, int slantID)
        {
            Data.ExecuteCommand(openConnection, "spTimeSchemaSlantDelete", "@slant_id", slantID);
        }

        public static void Delete(SqlTransaction transaction, int slantID)
        {
            Data.ExecuteCommand(transaction, "spTimeSchemaSlantDelete", "@slant_id", slantID);
        }

        public static TimeSchemaSlantX Select(SqlConnection openConnection, int slantID)
        {
            // The using block disposes the reader on every path, including the early return of the
            // filled item.
            using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTimeSchemaSlantSelect", "@slant_id", slantID))
            {
                // Only the first row is read; when there is no row the method returns null.
                if (reader.Read())
                {
                    TimeSchemaSlantXOrdinals ordinals = new TimeSchemaSlantXOrdinals(reader);
                    TimeSchemaSlantX item = new TimeSchemaSlantX();
                    ordinals.FillObjectFromReader(item, reader);
                    return item;

                }
                else return null;
            }
        }

        public static TimeSchemaSlantX[] List(SqlConnection openConnection, int schemaID)
        {
            ArrayList list = new ArrayList();

            // Servers below version 133 are not queried at all, so for them the method returns an
            // empty array rather than null.
            if (Company.GetServerVersion(openConnection) >= 133)
            {
                using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTimeSchemaSlantList", "@schema_id", schemaID))
                {
                    // Ordinals are resolved before the first Read so every row reuses the same
                    // indexes instead of looking columns up by name.
                    TimeSchemaSlantXOrdinals ordinals = new TimeSchemaSlantXOrdinals(reader);

                    while (reader.Read())
                    {
                        TimeSchemaSlantX item = new TimeSchemaSlantX();
                        ordinals.FillObjectFromReader(item, reader);
                        list.Add(item);
                    }
                }
            }
            return (TimeSchemaSlantX[])list.ToArray(typeof(TimeSchemaSlantX));
        }

        /// <summary>
        /// Maps result-set column names to indexes; the constructor throws if any of the six
        /// columns is absent, and the fill reads each with GetInt32, so every one must hold a
        /// non-null integer.
        /// </summary>
        private class TimeSchemaSlantXOrdinals
        {
            int m_iSlantIDOrdinal;
            int m_iStartOrdinal;
            int m_iStopOrdinal;
            int m_iSlantToOrdinal;
            int m_iInOutMaskOrdinal;
            int m_iSchemaIDOrdinal;

            public TimeSchemaSlantXOrdinals(System.Data.IDataReader reader)
            {
                m_iStartOrdinal = reader.GetOrdinal("Range Start Seconds Past Midnight");
                m_iStopOrdinal = reader.GetOrdinal("Range Stop Seconds Past Midnight");
                m_iSlantToOrdinal = reader.GetOrdinal("Slant to Seconds Past Midnight");
                m_iInOutMaskOrdinal = reader.GetOrdinal("In Out Mask");
                m_iSchemaIDOrdinal = reader.GetOrdinal("TimeSchemaID");
                m_iSlantIDOrdinal = reader.GetOrdinal("SlantID");
            }

            public void FillObjectFromReader(TimeSchemaSlantX tsSlant, System.Data.IDataReader reader)
            {
                tsSlant.SlantID = reader.GetInt32(m_iSlantIDOrdinal);
                tsSlant.SchemaID = reader.GetInt32(m_iSchemaIDOrdinal);
                tsSlant.SlantSeconds = reader.GetInt32(m_iSlantToOrdinal);
                tsSlant.StartSeconds = reader.GetInt32(m_iStartOrdinal);
                tsSlant.StopSeconds = reader.GetInt32(m_iStopOrdinal);
                // The stored mask integer is cast straight to ClockInOutEnum with no range check.
                tsSlant.ClockInOut = (ClockInOutEnum)reader.GetInt32(m_iInOutMaskOrdinal);
            }
        }

	}

}
