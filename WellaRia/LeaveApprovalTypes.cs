/*
 * Reads and writes leave approval types through stored procedures, adapting the parameters and
 * columns to the database server version from Company.GetServerVersion. LeaveApprovalType carries
 * the editable fields and the insert and update logic. LeaveApprovalTypeX adds the key and
 * list-item view, and LeaveApprovalTypeSelect adds the leave-type text the select procedures
 * return. From version 95 the leave type mask is sent and read; below that, the field defaults
 * stand. Before version 52 no type table is queried, and type 1 is assumed first.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using System.Collections;

namespace WellaRia
{
	[Serializable]
	public class LeaveApprovalType
	{
		public string Type;
		/// <summary>
		/// Defaults to int.MaxValue, every bit but the sign bit set; this stays when the server is
		/// below version 95 and the column is neither sent nor read.
		/// </summary>
		public int LeaveTypeMask = int.MaxValue;

		public int Insert(SqlConnection openConnection) {
			int serverVersion = Company.GetServerVersion(openConnection);
			return MyInsert(serverVersion, Data.CreateSqlCommand("spLeaveApprovalTypeInsert", openConnection));
		}

		public int Insert(SqlTransaction transaction) {
			int serverVersion = Company.GetServerVersion(transaction);
			return MyInsert(serverVersion, Data.CreateSqlCommand("spLeaveApprovalTypeInsert", transaction));
		}

		private int MyInsert(int serverVersion, SqlCommand command) 
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(serverVersion, parameters);
			// The procedure returns the new key through this output parameter, which is cast to
			// int after execution.
			SqlParameter paramTypeID = parameters.Add("@type_id", System.Data.SqlDbType.Int);
			paramTypeID.Direction = System.Data.ParameterDirection.Output;

			command.ExecuteNonQuery();
			
			return (int) paramTypeID.Value;
		}

		public void Update(SqlConnection openConnection, int typeID) {
			int serverVersion = Company.GetServerVersion(openConnection);
			MyUpdate(serverVersion, Data.CreateSqlCommand("spLeaveApprovalTypeUpdate", openConnection), typeID);
		}

		public void Update(SqlTransaction transaction, int typeID) {
			int serverVersion = Company.GetServerVersion(transaction);
			MyUpdate(serverVersion, Data.CreateSqlCommand("spLeaveApprovalTypeUpdate", transaction), typeID);
		}

		private void FillParameters(int serverVersion, SqlParameterCollection parameters) 
		{
			parameters.Add("@type", System.Data.SqlDbType.VarChar, 50).Value = this.Type;
			// Older servers get only @type, since the mask parameter is added from version 95.
			if (serverVersion >= 95) {
				parameters.Add("@leave_type_mask", System.Data.SqlDbType.Int).Value = this.LeaveTypeMask; 
			}
		}

		protected void MyUpdate(int serverVersion, SqlCommand command, int typeID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(serverVersion, parameters);
			// @type_id is added after the shared parameters and tells the procedure which row to
			// change.
			parameters.Add("@type_id", System.Data.SqlDbType.Int).Value = typeID;
			command.ExecuteNonQuery();
		}

		public override string ToString() {
			return this.Type;
		}
	}


	[Serializable]
	public class LeaveApprovalTypeX: LeaveApprovalType, IListItem 
	{
		public int TypeID;

		#region IListItem Members

		int IListItem.Key {
			get {
				return this.TypeID;
			}
		}

		string IListItem.Text {
			get {
				return Type;
			}
			set {
				Type = value;
			}
		}

		#endregion


		public void Update(SqlConnection openConnection) {
			// Updates the row whose key is this object's TypeID.
			Update(openConnection, this.TypeID);
		}
		public void Update(SqlTransaction transaction) {
			Update(transaction, this.TypeID);
		}			
	}

	[Serializable]
	public class LeaveApprovalTypeSelect: LeaveApprovalTypeX {
		/// <summary>
		/// Holds "All" unless a version 95 or later server supplies the "Leave Types" column.
		/// </summary>
		public string LeaveTypes = "All";		
	}

	public class LeaveApprovalTypes
	{
		public static void Delete(SqlConnection connection, int typeID) {
			Data.ExecuteCommand(connection, "spLeaveApprovalTypeDelete", "@type_id", typeID);
		}
		public static void Delete(SqlTransaction transaction, int typeID) {
			Data.ExecuteCommand(transaction, "spLeaveApprovalTypeDelete", "@type_id", typeID);
		}

		/// <summary>
		/// Returns the row from spLeaveApprovalTypeSelect whose TypeID matches typeID, or null when
		/// none does. typeID is not sent to the procedure.
		/// </summary>
		public static LeaveApprovalTypeSelect Select(SqlConnection openConnection, int typeID) {
			int serverVersion = Company.GetServerVersion(openConnection);
			LeaveApprovalTypeSelect empPermission = null;
			// The whole result set is scanned on the client, stopping at the first matching
			// TypeID.
			using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveApprovalTypeSelect")) {				
				LeaveApprovalTypeSelectOrdinals ordinals = new LeaveApprovalTypeSelectOrdinals(serverVersion, reader);
				while (reader.Read()) {
					LeaveApprovalTypeSelect item = new LeaveApprovalTypeSelect();
					ordinals.FillObjectFromReader(item, reader);
					if (item.TypeID == typeID) {
						empPermission = item;
						break;
					}
				}
			}

			if (empPermission == null) {
				return null;
			} else {
				return empPermission;
			}
		}

		

		public static LeaveApprovalTypeSelect[] List(SqlConnection openConnection) {
			int serverVersion = Company.GetServerVersion(openConnection);
			ArrayList myList = new ArrayList();
			using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveApprovalTypeList")) {				
				LeaveApprovalTypeSelectOrdinals ordinals = new LeaveApprovalTypeSelectOrdinals(serverVersion, reader);
				while (reader.Read()) {					
					LeaveApprovalTypeSelect empPermission = new LeaveApprovalTypeSelect();
					ordinals.FillObjectFromReader(empPermission, reader);
					myList.Add(empPermission);
				}
			}
			// Rows come back in the procedure's order; an empty result gives an empty array, not
			// null.
			return (LeaveApprovalTypeSelect[]) myList.ToArray(typeof(LeaveApprovalTypeSelect));
		}

		
		public static NullableInt SelectFirst(SqlConnection connection) {
			int serverVersion = Company.GetServerVersion(connection);
			// Servers before version 52 are not queried and always report type 1.
			if (serverVersion < 52) {
				return NullableInt.Int(1);
			} else {
				return Data.ExecuteCommandReturnNullableInt(connection, "spLeaveApprovalTypeSelectFirst", "@type_id");
			}
		}

		public static NullableInt SelectFirst(SqlTransaction transaction) {
			int serverVersion = Company.GetServerVersion(transaction);
			if (serverVersion < 52) {
				return NullableInt.Int(1);
			} else {
				return Data.ExecuteCommandReturnNullableInt(transaction, "spLeaveApprovalTypeSelectFirst", "@type_id");
			}
		}

		private class LeaveApprovalTypeSelectOrdinals {
			private int m_iTypeOrdinal;
			private int m_iTypeIDOrdinal;
			/// <summary>
			/// -1 marks a column the server version does not return, and FillObjectFromReader skips
			/// that field.
			/// </summary>
			private int m_iLeaveTypesOrdinal = -1;
			private int m_iLeaveTypeMaskOrdinal = -1;

		
			/// <summary>
			/// Ordinals are resolved once per reader and reused for every row. GetOrdinal throws if
			/// an expected column is absent.
			/// </summary>
			public LeaveApprovalTypeSelectOrdinals(int serverVersion, System.Data.IDataReader reader) {
				if (serverVersion >= 95) {
					m_iLeaveTypesOrdinal = reader.GetOrdinal("Leave Types");
					m_iLeaveTypeMaskOrdinal = reader.GetOrdinal("Leave Type Mask");
				}
				m_iTypeOrdinal = reader.GetOrdinal("Type");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
			}
			/// <summary>
			/// Type and TypeID are always read. The mask and leave types are read only when their
			/// ordinals were found.
			/// </summary>
			public void FillObjectFromReader(LeaveApprovalTypeSelect item, System.Data.IDataReader reader) {
				item.TypeID = reader.GetInt32(m_iTypeIDOrdinal); 
				item.Type = reader.GetString(m_iTypeOrdinal);
				if (m_iLeaveTypeMaskOrdinal >= 0) {
					item.LeaveTypeMask = reader.GetInt32(m_iLeaveTypeMaskOrdinal);
				}
				if (m_iLeaveTypesOrdinal >= 0) {
					item.LeaveTypes = reader.GetString(m_iLeaveTypesOrdinal);
				}
			}
		}
	}
}
