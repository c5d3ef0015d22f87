/*
 * Stores links between equipment and accessories through stored procedures. EquipmentAccessory
 * writes one link, and its insert and update share MyFillParameters so both send the same
 * equipment and accessory pair. EquipmentAccessoryX adds the link's ItemID key, and
 * EquipmentAccessorySelect adds the accessory text and IListItem members so a row can serve as a
 * keyed list entry. EquipmentAccessoryFilter sends its two optional criteria to the list procedure
 * and builds one Select object per row. EquipmentAccessories deletes links by row ID or by pair,
 * and offers a List shortcut that filters by equipment.
 */
namespace WellaRia
{
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;


	/// <summary>
	/// Summary description for EquipmentAccessory.
	/// </summary>
	/// 
	public class EquipmentAccessory
	{
		public int EquipmentID;
		public int AccessoryID;

		private void MyFillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@equipment_id", System.Data.SqlDbType.Int).Value = EquipmentID;
			parameters.Add("@accessory_id", System.Data.SqlDbType.Int).Value = AccessoryID;
		}

		public NullableInt Insert(SqlTransaction transaction)
		{
			return(MyInsert(Data.CreateSqlCommand("spEquipmentAccessoryInsert", transaction)));
		}

		public NullableInt Insert(SqlConnection openConnection)
		{
			return(MyInsert(Data.CreateSqlCommand("spEquipmentAccessoryInsert", openConnection)));
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEquipmentAccessoryUpdate", transaction), itemID);
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEquipmentAccessoryUpdate", openConnection), itemID);
		}

		private NullableInt MyInsert(SqlCommand command)
		{
			SqlParameterCollection	parameters = command.Parameters;

			MyFillParameters(parameters);

			// This parameter returns the new accessory item ID.
			SqlParameter	itemIDParam = parameters.Add("@item_id", System.Data.SqlDbType.Int);
			itemIDParam.Direction = ParameterDirection.Output;

			// Perform the operation.
			command.ExecuteNonQuery();

			// Return the result.
			return(new NullableInt(itemIDParam.Value));
		}

		private void MyUpdate(SqlCommand command, int itemID)
		{
			SqlParameterCollection	parameters = command.Parameters;

			MyFillParameters(parameters);
			parameters.Add("@item_id", System.Data.SqlDbType.Int).Value = itemID;

			// Perform the operation.
			command.ExecuteNonQuery();
		}


	}

	public class EquipmentAccessoryX:EquipmentAccessory
	{
		public int ItemID;
	}

	/// <summary>
	/// The list key is ItemID, the link row, not AccessoryID; Text reads and writes Accessory, and
	/// ToString returns the same text.
	/// </summary>
	public class EquipmentAccessorySelect:EquipmentAccessoryX, IListItem
	{
		public string Accessory;

		#region IListItem Members

		int IListItem.Key
		{
			get { return this.ItemID; }
		}

		string IListItem.Text
		{
			get
			{
				return this.Accessory;
			}
			set
			{
				this.Accessory = value;
			}
		}

		#endregion

		public override string ToString()
		{
			return (this.Accessory);
		}
	}


	/// <summary>
	/// Both criteria start as NullableInt.Null, and List sends whatever each one's Value is.
	/// </summary>
	public class EquipmentAccessoryFilter
	{
		public NullableInt	EquipmentID = NullableInt.Null;
		public NullableInt	ItemID = NullableInt.Null;

		public EquipmentAccessorySelect[] List(SqlConnection openConnection)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = ListAsReader(openConnection))
			{
				EquipmentAccessorySelectOrdinals cols =
					new EquipmentAccessorySelectOrdinals(reader);

				while(reader.Read())
				{
					EquipmentAccessorySelect item =
						new EquipmentAccessorySelect();

					cols.FillObjectFromReader(item, reader);

					list.Add(item);
				}
			}

			return ((EquipmentAccessorySelect[])list.ToArray(typeof(EquipmentAccessorySelect)));
		}

		public IDataReader ListAsReader(SqlConnection openConnection)
		{			
			// Both criteria are always sent; an unset criterion goes out as the Value of a null
			// NullableInt, and the procedure decides how to treat it.
			SqlCommand command = Data.CreateSqlCommand("spEquipmentAccessoryList", openConnection);
			SqlParameterCollection	parameters = command.Parameters;
			parameters.Add("@item_id", System.Data.SqlDbType.Int).Value = this.ItemID.Value;
			parameters.Add("@equipment_id", System.Data.SqlDbType.Int).Value = this.EquipmentID.Value;
			
			// The reader is returned open and the caller must dispose it, as List does with its
			// using block.
			return(command.ExecuteReader());
		}

		/// <summary>
		/// Simple class to get the indexes for the columns returned #by the select statement.
		/// </summary>
		private class EquipmentAccessorySelectOrdinals
		{
			private int	m_iEquipmentIDOrdinal;
			private int	m_iItemIDOrdinal;
			private int	m_iAccessoryOrdinal;
			private int	m_iAccessoryIDOrdinal;


			/// <summary>
			/// Looks up the four column positions once per reader; a missing column throws here.
			/// </summary>
			public EquipmentAccessorySelectOrdinals(IDataReader reader)
			{
				m_iEquipmentIDOrdinal = reader.GetOrdinal("EquipmentID");
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
				m_iAccessoryOrdinal = reader.GetOrdinal("Accessory");
				m_iAccessoryIDOrdinal = reader.GetOrdinal("AccessoryID");
			}

			/// <summary>
			/// GetString and GetInt32 throw on a database NULL, so a NULL accessory name or ID
			/// stops the list.
			/// </summary>
			public void FillObjectFromReader(EquipmentAccessorySelect item, IDataReader reader)
			{ 
								item.Accessory = reader.GetString(m_iAccessoryOrdinal);
								item.AccessoryID = reader.GetInt32(m_iAccessoryIDOrdinal);
								item.ItemID = reader.GetInt32(m_iItemIDOrdinal);
								item.EquipmentID = reader.GetInt32(m_iEquipmentIDOrdinal);


			}

		}
	}
	/// <summary>
	/// Summary description for EquipmentAccessories.
	/// </summary>
	/// 
	public class EquipmentAccessories
	{
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spEquipmentAccessoryDelete",
				"@item_id", itemID);
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spEquipmentAccessoryDelete",
				"@item_id", itemID);
		}

		/// <summary>
		/// Deletes by the equipment and accessory pair, through spEquipmentAccessoryDelete2,
		/// instead of by link row ID.
		/// </summary>
		public static void Delete(SqlTransaction transaction, int equipmentID, int accessoryID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spEquipmentAccessoryDelete2",
				"@equipment_id", equipmentID, "@accessory_id", accessoryID);
		}

		public static void Delete(SqlConnection openConnection, int equipmentID, int accessoryID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spEquipmentAccessoryDelete2",
				"@equipment_id", equipmentID, "@accessory_id", accessoryID);
		}

		/// <summary>
		/// Sets only the equipment ID, so ItemID stays Null in the filter that is sent.
		/// </summary>
		public static EquipmentAccessorySelect[] List(SqlConnection openConnection, int equipmentID)
		{
			EquipmentAccessoryFilter filter = new EquipmentAccessoryFilter();
			filter.EquipmentID.ID = equipmentID;
			return filter.List(openConnection);
		}

	}
}
