/*
 * Stores equipment type records through stored procedures and reads them back as EquipmentTypeX
 * objects. EquipmentType holds a name, a column bit mask and flag bits, and its insert and update
 * paths share FillParameters; each public overload only chooses whether the command runs on a
 * connection or inside a transaction. EquipmentTypes holds the static delete, select, list and
 * single-value lookups, and its private ordinals class maps reader columns onto objects. Every
 * database path first checks Company.GetServerVersion. Below 173 it skips the call, and where a
 * value is returned it gives a fixed fallback such as -1, an empty array, null or the text
 * "Unspecified".
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Collections;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class EquipmentType
	{
        /// <summary>
        /// Display name, also returned by ToString and exposed as IListItem.Text in the derived
        /// class.
        /// </summary>
        public string Type;
        /// <summary>
        /// Bit mask with one bit per EquipmentPropertyEnum value; stored and sent as a plain int.
        /// </summary>
        public EquipmentPropertyEnum ColumnMask;
        public EquipmentTypeFlagEnum Flags;

        /// <summary>
        /// Builds a comma-separated list of formatted field names, one for each field whose bit is
        /// set in ColumnMask, in the order ListEquipmentFields yields them.
        /// </summary>
        public string Columns
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (EquipmentPropertyEnum enm in Equipments.ListEquipmentFields(int.MaxValue))
                {
                    // Overlap test: with ColumnMask 5 and fields 1, 2 and 4, only fields 1 and 4
                    // pass, giving two names.
                    if (((int)ColumnMask & (int)enm) > 0)
                    {
                        // The comma goes only between names, so a mask with no matching bits
                        // yields an empty string.
                        if (sb.Length > 0)
                        { sb.Append(","); }
                        sb.Append(StringUtilities.FormatObjectName(enm.ToString()));
                    }
                }
                return sb.ToString();
            }
        }

        public bool Restricted
        {
            get { return (((int)Flags & (int)EquipmentTypeFlagEnum.Restricted) > 0); }
            // Setting or clearing touches only the Restricted bit and leaves the other flags as
            // they were.
            set
            {
                if (value)
                {
                    Flags |= EquipmentTypeFlagEnum.Restricted;
                }
                else
                {
                    // Clears the bit by masking with int.MaxValue minus the Restricted bit, which
                    // keeps every other bit below the sign bit.
                    Flags &= (EquipmentTypeFlagEnum)(int.MaxValue ^ (int)EquipmentTypeFlagEnum.Restricted);
                }
            }
        }

		public override string ToString()
		{
			return Type;
		}

		/// <summary>
		/// Shared by insert and update so both procedures receive the same three inputs: the name
		/// as varchar(50), and the mask and flags as ints.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@type", SqlDbType.VarChar, 50).Value = Type;
            parameters.Add("@column_mask", SqlDbType.Int).Value = (int)ColumnMask;
            parameters.Add("@flags", SqlDbType.Int).Value = (int)Flags;
		}

		public int Insert(SqlTransaction transaction)
		{
			SqlCommand command = Data.CreateSqlCommand("spEquipmentTypeInsert", transaction);

            // The server version is read through the same transaction, so the check and the insert
            // use one connection.
            return this.MyInsert(command, Company.GetServerVersion(transaction));
		}

		public int Insert(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEquipmentTypeInsert", openConnection);
			
            return this.MyInsert(command, Company.GetServerVersion(openConnection));
        }

        private int MyInsert(SqlCommand command, int version)
        {
            if (version < 173)
            {
                return -1;
            }

            SqlParameterCollection parameters = command.Parameters;

            FillParameters(parameters);
            SqlParameter parameter = parameters.Add("@type_id", SqlDbType.Int);
            parameter.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            return (int)parameter.Value;
        }

        public void Update(SqlTransaction transaction, int typeID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEquipmentTypeUpdate", transaction);

            this.MyUpdate(command, Company.GetServerVersion(transaction), typeID);
        }

        public void Update(SqlConnection openConnection, int typeID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEquipmentTypeUpdate", openConnection);

            this.MyUpdate(command, Company.GetServerVersion(openConnection), typeID);
        }

		/// <summary>
		/// Protected so EquipmentTypeX can reuse it with its own TypeID. On older servers it
		/// returns silently, so callers cannot tell the update was skipped.
		/// </summary>
		protected void MyUpdate(SqlCommand command, int version, int typeID)
		{
            if (version < 173)
            {
                return;
            }

			SqlParameterCollection parameters = command.Parameters;
			
			FillParameters(parameters);
            parameters.Add("@type_id", SqlDbType.Int).Value = typeID;
			
			command.ExecuteNonQuery();
        }
	}

    public class EquipmentTypeX : EquipmentType, IListItem
    {
        /// <summary>
        /// Database key; also IListItem.Key.
        /// </summary>
        public int TypeID;

        #region IListItem Members

        int IListItem.Key
        {
            get { return TypeID; }
        }

        String IListItem.Text
        {
            get { return Type; }
            // Writing Text renames the type, which reaches the database only on the next Update.
            set { this.Type = value; }
        }

        #endregion

        /// <summary>
        /// Updates using this object's own TypeID rather than a passed key.
        /// </summary>
        public void Update(SqlTransaction transaction)
        {
            SqlCommand command = Data.CreateSqlCommand("spEquipmentTypeUpdate", transaction);

            this.MyUpdate(command, Company.GetServerVersion(transaction), TypeID);
        }

        public void Update(SqlConnection openConnection)
        {
            SqlCommand command = Data.CreateSqlCommand("spEquipmentTypeUpdate", openConnection);

            this.MyUpdate(command, Company.GetServerVersion(openConnection), TypeID);
        }
    }

	public class EquipmentTypes
	{
        /// <summary>
        /// Does nothing on servers below 173.
        /// </summary>
        public static void Delete(SqlConnection connection, int typeID)
        {
            if (Company.GetServerVersion(connection) >= 173)
            {
                Data.ExecuteCommand(connection, "spEquipmentTypeDelete", "@type_id", typeID);
            }
        }
         
        public static EquipmentTypeX Select(SqlConnection openConnection, int typeID)
        {
            if (Company.GetServerVersion(openConnection) < 173)
            {
                // Placeholder for older servers: TypeID -1 and the name "Unspecified", matching
                // what GetFirstTypeID and GetTypeFromTypeID return there.
                EquipmentTypeX result = new EquipmentTypeX();
                result.TypeID = -1;
                result.Type = "Unspecified";
                // int.MaxValue sets every mask bit below the sign bit.
                result.ColumnMask = (EquipmentPropertyEnum)int.MaxValue;
                return result;
            }

            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEquipmentTypeList", "@type_id", typeID))
			{
				// Only the first row is read; an empty result returns null.
				if (reader.Read())
				{
                    EquipmentTypeXOrdinals ordinals = new EquipmentTypeXOrdinals(reader);
                    EquipmentTypeX result = new EquipmentTypeX();
                    ordinals.FillObjectFromReader(result, reader);
                    return result;
				}
                return null;
			}
        }

        /// <summary>
        /// Looks up column positions once per reader so each row is filled by index. GetOrdinal
        /// throws if a name such as "Column Mask", with its space, is missing from the result.
        /// </summary>
        private class EquipmentTypeXOrdinals
        {
            private int m_iTypeOrdinal;
            private int m_iColumnMaskOrdinal;
            private int m_iFlagsOrdinal;
            private int m_iTypeIDOrdinal;

            public EquipmentTypeXOrdinals(IDataReader reader)
            {
                m_iTypeOrdinal = reader.GetOrdinal("Type");
                m_iColumnMaskOrdinal = reader.GetOrdinal("Column Mask");
                m_iFlagsOrdinal = reader.GetOrdinal("Flags");
                m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
            }

            public void FillObjectFromReader(EquipmentTypeX item, IDataReader reader)
            {
                // GetString and GetInt32 throw on DBNull, so all four columns must be non-null.
                item.Type = reader.GetString(m_iTypeOrdinal);
                item.ColumnMask = (EquipmentPropertyEnum)reader.GetInt32(m_iColumnMaskOrdinal);
                item.Flags = (EquipmentTypeFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
                item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
            }
        }

        public static EquipmentTypeX[] List(SqlConnection openConnection)
        {
            if (Company.GetServerVersion(openConnection) < 173)
            {
                return new EquipmentTypeX[0];
            }

            ArrayList items = new ArrayList();
            // Not null here, because the version was already checked above.
            using (IDataReader reader = ListAsReader(openConnection))
            {
                EquipmentTypeXOrdinals ordinals = new EquipmentTypeXOrdinals(reader);

                while (reader.Read())
                {
                    EquipmentTypeX typeInfo = new EquipmentTypeX();
                    ordinals.FillObjectFromReader(typeInfo, reader);
                    items.Add(typeInfo);
                }
            }

            return (EquipmentTypeX[])items.ToArray(typeof(EquipmentTypeX));
        }

        /// <summary>
        /// The caller owns the returned reader and must dispose it. Returns null on servers below
        /// 173, so callers must check for it.
        /// </summary>
        public static IDataReader ListAsReader(SqlConnection openConnection)
        {
            if (Company.GetServerVersion(openConnection) < 173)
            {
                return null;
            }

            return Data.ExecuteCommandReturnReader(openConnection, "spEquipmentTypeList");
        }

        public static string GetTypeFromTypeID(SqlConnection connection, int typeID)
        {
            if (Company.GetServerVersion(connection) < 173)
            {
                return "Unspecified";
            }

            return Data.ExecuteCommandReturnString(connection, "spEquipmentTypeGetName", "@type_id", typeID, "@type");
        }

        /// <summary>
        /// Two fallbacks differ: older servers get a fixed mask of 255, while a null result from
        /// the procedure gives int.MaxValue.
        /// </summary>
        public static EquipmentPropertyEnum GetColumnMaskFromTypeID(SqlConnection connection, int typeID)
        {
            if (Company.GetServerVersion(connection) < 173)
            {
                return (EquipmentPropertyEnum)255;
            }

            NullableInt columnMask = Data.ExecuteCommandReturnNullableInt(connection, "spEquipmentTypeGetColumnMask", "@type_id", typeID, "@column_mask");
            if (columnMask.IsNull)
            {
                return (EquipmentPropertyEnum)int.MaxValue;
            }
            return (EquipmentPropertyEnum)(columnMask.ID);
        }

        /// <summary>
        /// Returns -1 both on older servers and when the procedure's output is null, the same key
        /// the Select placeholder carries.
        /// </summary>
        public static int GetFirstTypeID(SqlConnection connection)
        {
            if (Company.GetServerVersion(connection) < 173)
            {
                return -1;
            }
            
            NullableInt typeID = Data.ExecuteCommandReturnNullableInt(connection, "spEquipmentTypeGetFirstTypeID", "@type_id");
            if (typeID.IsNull)
            {
                return -1;
            }
            return typeID.ID;
        }
    }
}
