/*
 * Stores accessory names per equipment type and lists them back. EquipmentTypeAccessory builds the
 * insert and update stored procedure calls from its two fields, and EquipmentTypeAccessoryX adds
 * the database id so it can update itself and act as an IListItem. EquipmentTypeAccessoryFilter
 * reads rows into EquipmentTypeAccessoryX objects, and EquipmentTypeAccessories wraps listing by
 * type and deletion.
 */
namespace WellaRia
{
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class EquipmentTypeAccessory
	{
		public int TypeID;
		public string Accessory;

		public override string ToString()
		{
			return Accessory;
		}

		private void FillParameters (SqlParameterCollection parameters)
		{
			parameters.Add("@type_id", SqlDbType.Int).Value=TypeID;
			parameters.Add("@accessory", SqlDbType.VarChar, 50).Value=Accessory;
		}

		public int Insert(SqlConnection openConnection)
		{
			return MyInsert(Data.CreateSqlCommand("spEquipmentTypeAccessoryInsert", openConnection));
		}
		public int Insert(SqlTransaction transaction)
		{
			return MyInsert(Data.CreateSqlCommand("spEquipmentTypeAccessoryInsert", transaction));
		}
		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters=command.Parameters;
			FillParameters (parameters);
			SqlParameter pAccessoryID=parameters.Add("@accessory_id", SqlDbType.Int);
			pAccessoryID.Direction=ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)pAccessoryID.Value;
		}

		public void Update(SqlConnection openConnection, int accessoryID)
		{
			MyUpdate(Data.CreateSqlCommand("spEquipmentTypeAccessoryUpdate", openConnection), accessoryID);
		}
		public void Update(SqlTransaction transaction, int accessoryID)
		{
			MyUpdate(Data.CreateSqlCommand("spEquipmentTypeAccessoryUpdate", transaction), accessoryID);
		}
		/// <summary>
		/// Protected so EquipmentTypeAccessoryX can update with its own AccessoryID, while the base
		/// class Update takes the id as an argument.
		/// </summary>
		protected void MyUpdate(SqlCommand command, int accessoryID)
		{
			SqlParameterCollection parameters=command.Parameters;
			FillParameters (parameters);
			parameters.Add("@accessory_id", SqlDbType.Int).Value=accessoryID;
			command.ExecuteNonQuery();
		}
	}

	public class EquipmentTypeAccessoryX : EquipmentTypeAccessory, IListItem
	{
		public int AccessoryID;

		#region IListItem Members

		/// <summary>
		/// Explicit interface members: list code sees AccessoryID as the key and edits the
		/// Accessory name through Text, while the class's own public surface keeps the field names.
		/// </summary>
		int IListItem.Key
		{
			get
			{
				return AccessoryID;
			}
		}
		string IListItem.Text
		{
			get
			{
				return Accessory;
			}
			set
			{
				Accessory=value;
			}
		}
		#endregion

		public void Update(SqlConnection openConnection)
		{
			MyUpdate(Data.CreateSqlCommand("spEquipmentTypeAccessoryUpdate", openConnection), AccessoryID);
		}
		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spEquipmentTypeAccessoryUpdate", transaction), AccessoryID);
		}
	}

	public class EquipmentTypeAccessoryFilter
	{
		/// <summary>
		/// Returns an empty array without querying when the server version is 173 or lower.
		/// Otherwise each row becomes one EquipmentTypeAccessoryX, and the reader is disposed in
		/// finally even when a read or conversion throws.
		/// </summary>
		public EquipmentTypeAccessoryX[] List (SqlConnection openConnection)
		{
			int serverVersion=Company.GetServerVersion(openConnection);
			if (serverVersion<=173) return new EquipmentTypeAccessoryX[0];
			ArrayList myArray=new ArrayList();
			IDataReader reader=ListAsReader(openConnection);
			try
			{
				// Column positions are looked up by name once per reader and reused for every row,
				// so the result must have columns AccessoryID, TypeID and Accessory or GetOrdinal
				// throws before any row is read.
				EquipmentTypeAccessoryXOrdinals ordinals=new EquipmentTypeAccessoryXOrdinals(reader);
				while (reader.Read())
				{
					EquipmentTypeAccessoryX item=new EquipmentTypeAccessoryX();
					ordinals.FillObjectFromReader(item, reader);
					myArray.Add(item);
				}
			}
			finally
			{
				if (reader!=null) reader.Dispose();
			}
			return (EquipmentTypeAccessoryX[])(myArray.ToArray(typeof(EquipmentTypeAccessoryX)));
		}

		/// <summary>
		/// Passes both filter fields as parameters to the list procedure; the caller owns the
		/// returned reader and must dispose it.
		/// </summary>
		public IDataReader ListAsReader(SqlConnection openConnection)
		{
			SqlCommand command=Data.CreateSqlCommand("spEquipmentTypeAccessoryList", openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@type_id", SqlDbType.Int).Value=TypeID.Value;
			parameters.Add("@accessory_id", SqlDbType.Int).Value=AccessoryID.Value;
			return command.ExecuteReader();
		}
		private class EquipmentTypeAccessoryXOrdinals
		{
			private int m_iAccessoryIDOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iAccessoryOrdinal;
			public EquipmentTypeAccessoryXOrdinals(IDataReader reader)
			{
				m_iAccessoryIDOrdinal=reader.GetOrdinal("AccessoryID");
				m_iTypeIDOrdinal=reader.GetOrdinal("TypeID");
				m_iAccessoryOrdinal=reader.GetOrdinal("Accessory");
			}
			public void FillObjectFromReader(EquipmentTypeAccessoryX item, IDataReader reader)
			{
				item.AccessoryID=reader.GetInt32(m_iAccessoryIDOrdinal);
				item.TypeID=reader.GetInt32(m_iTypeIDOrdinal);
				item.Accessory=reader.GetString(m_iAccessoryOrdinal);
			}
		}

		/// <summary>
		/// Both filter values start at Null; EquipmentTypeAccessories.List sets only TypeID and
		/// leaves AccessoryID Null.
		/// </summary>
		public NullableInt TypeID=NullableInt.Null;
		public NullableInt AccessoryID=NullableInt.Null;
	}

	public class EquipmentTypeAccessories
	{
		public static EquipmentTypeAccessoryX[] List(SqlConnection openConnection, int typeID)
		{
			EquipmentTypeAccessoryFilter equipmentTypeAccessoryFilter=new EquipmentTypeAccessoryFilter();
			equipmentTypeAccessoryFilter.TypeID.ID=typeID;
			return equipmentTypeAccessoryFilter.List(openConnection);
		}

		public static void Delete(SqlConnection openConnection, int accessoryID)
		{
			Data.ExecuteCommand(openConnection, "spEquipmentTypeAccessoryDelete", "@accessory_id", accessoryID);
		}
		public static void Delete(SqlTransaction transaction, int accessoryID)
		{
			Data.ExecuteCommand(transaction, "spEquipmentTypeAccessoryDelete", "@accessory_id", accessoryID);
		}
	}
}
