using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A custom person field as it is saved: name, roles it applies to, type and attributes.
	/// </summary>
	public class CustomField : ICustomField
	{
		private string m_tField = "";
		public string Field
		{
			get { return m_tField; }
			set { m_tField = value; }
		}

		private PersonRoleEnum m_iRoleMask = PersonRoleEnum.Employee;
		public PersonRoleEnum RoleMask
		{
			get { return m_iRoleMask; }
			set { m_iRoleMask = value; }
		}

		private CustomFieldType m_iTypeID = CustomFieldType.Text;
		public CustomFieldType TypeID
		{
			get { return m_iTypeID; }
			set { m_iTypeID = value; }
		}

		private CustomFieldAttributeEnum m_iAttributes;
		public CustomFieldAttributeEnum Attributes
		{
			get { return m_iAttributes; }
			set { m_iAttributes = value; }
		}

		private NullableInt m_oCopyFieldID = NullableInt.Null;
		/// <summary>
		/// The field whose list of items this field shares; null when it has its own. Callers set
		/// it through its ID.
		/// </summary>
		public NullableInt CopyFieldID
		{
			get { return m_oCopyFieldID; }
		}

		private int m_iPermissionAttributeID = 4194304;
		public int PermissionAttributeID
		{
			get { return m_iPermissionAttributeID; }
			set { m_iPermissionAttributeID = value; }
		}

		/// <summary>
		/// A text field shown as a multi-line box (the Textarea attribute).
		/// </summary>
		public bool Textarea
		{
			get { return (m_iAttributes & CustomFieldAttributeEnum.Textarea) != 0; }
			set
			{
				if (value)
					m_iAttributes |= CustomFieldAttributeEnum.Textarea;
				else
					m_iAttributes &= ~CustomFieldAttributeEnum.Textarea;
			}
		}

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@field", SqlDbType.VarChar, 50).Value = m_tField;
			parameters.Add("@role_mask", SqlDbType.Int).Value = (int) m_iRoleMask;
			parameters.Add("@type_id", SqlDbType.Int).Value = (int) m_iTypeID;
			parameters.Add("@attributes", SqlDbType.Int).Value = (int) m_iAttributes;
			parameters.Add("@copy_field_id", SqlDbType.Int).Value = m_oCopyFieldID.Value;
		}

		internal void SetCopyFieldID(NullableInt copyFieldID)
		{
			m_oCopyFieldID = copyFieldID;
		}

		public int Insert(SqlConnection openConnection)
		{
			return CustomFields.Insert(openConnection, this);
		}

		public int Insert(SqlTransaction transaction)
		{
			return CustomFields.Insert(transaction, this);
		}

		public void Update(SqlConnection openConnection, int fieldID)
		{
			CustomFields.Update(openConnection, this, fieldID);
		}

		public void Update(SqlTransaction transaction, int fieldID)
		{
			CustomFields.Update(transaction, this, fieldID);
		}
	}

	/// <summary>
	/// Adds the stored key, so the field can update itself and look up the texts of its items.
	/// </summary>
	public class CustomFieldX : CustomField, ICustomFieldX
	{
		private int m_iFieldID;
		public int FieldID
		{
			get { return m_iFieldID; }
			set { m_iFieldID = value; }
		}

		public NullableInt LookupFieldID
		{
			get { return CustomFields.LookupFieldID(this); }
		}

		public void Update(SqlConnection openConnection)
		{
			CustomFields.Update(openConnection, this, m_iFieldID);
		}

		public void Update(SqlTransaction transaction)
		{
			CustomFields.Update(transaction, this, m_iFieldID);
		}

		/// <summary>
		/// The text a stored value stands for: for a list field the text of the item with that
		/// ID, otherwise the value itself.
		/// </summary>
		public string GetTextFromNormalizedValue(SqlConnection openConnection, int value)
		{
			if (!CustomFields.HasItemList(this))
				return value.ToString();
			foreach (IListItem item in CustomFieldItems.List(openConnection, LookupFieldID.ID))
			{
				if (item.Key == value)
					return item.Text;
			}
			return value.ToString();
		}
	}

	public class CustomFieldSelect : CustomFieldX, ICustomFieldSelect, IListItem
	{
		private int m_iOrder;
		public int Order
		{
			get { return m_iOrder; }
			set { m_iOrder = value; }
		}

		/// <summary>
		/// The column type a report uses for this field's values once list values are turned into
		/// their texts.
		/// </summary>
		public Type DataTypeDenormalized
		{
			get { return CustomFields.GetDenormalizedType(this); }
		}

		int IListItem.Key
		{
			get { return FieldID; }
		}

		string IListItem.Text
		{
			get { return Field; }
			set { Field = value; }
		}

		public override string ToString()
		{
			return Field;
		}
	}

	/// <summary>
	/// Reads a custom field definition. PersonCustomFields derives from it to read the person
	/// values that come with each field.
	/// </summary>
	internal class CustomFieldSelectOrdinals
	{
		private int m_iFieldIDOrdinal;
		private int m_iFieldOrdinal;
		private int m_iRoleMaskOrdinal;
		private int m_iTypeIDOrdinal;
		private int m_iAttributesOrdinal;
		private int m_iCopyFieldIDOrdinal;
		private int m_iOrderOrdinal;

		public CustomFieldSelectOrdinals(int version, IDataReader reader)
		{
			m_iFieldIDOrdinal = reader.GetOrdinal("FieldID");
			m_iFieldOrdinal = reader.GetOrdinal("Field");
			m_iRoleMaskOrdinal = reader.GetOrdinal("Role Mask");
			m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
			m_iAttributesOrdinal = reader.GetOrdinal("Attributes");
			m_iCopyFieldIDOrdinal = reader.GetOrdinal("CopyFieldID");
			m_iOrderOrdinal = reader.GetOrdinal("Order");
		}

		public void FillObjectFromReader(ICustomFieldSelect item, IDataReader reader)
		{
			item.FieldID = reader.GetInt32(m_iFieldIDOrdinal);
			item.Field = reader.GetString(m_iFieldOrdinal);
			item.RoleMask = (PersonRoleEnum) reader.GetInt32(m_iRoleMaskOrdinal);
			item.TypeID = (CustomFieldType) reader.GetInt32(m_iTypeIDOrdinal);
			item.Attributes = (CustomFieldAttributeEnum) reader.GetInt32(m_iAttributesOrdinal);
			item.Order = reader.GetInt32(m_iOrderOrdinal);
		}

		public void FillObjectFromReader(CustomFieldSelect item, IDataReader reader)
		{
			FillObjectFromReader((ICustomFieldSelect) item, reader);
			item.SetCopyFieldID(NullableInt.Reader(reader, m_iCopyFieldIDOrdinal));
		}
	}

	public class CustomFields
	{
		/// <summary>
		/// The custom fields in their order.
		/// </summary>
		public static CustomFieldSelect[] List(SqlConnection openConnection)
		{
			return MyList(Data.CreateSqlCommand("spCustomFieldList", openConnection), Company.GetServerVersion(openConnection));
		}

		/// <summary>
		/// Returns null when the field does not exist.
		/// </summary>
		public static CustomFieldSelect Select(SqlConnection openConnection, int fieldID)
		{
			SqlCommand command = Data.CreateSqlCommand("spCustomFieldSelect", openConnection);
			command.Parameters.Add("@field_id", SqlDbType.Int).Value = fieldID;
			CustomFieldSelect[] fields = MyList(command, Company.GetServerVersion(openConnection));
			return fields.Length == 0 ? null : fields[0];
		}

		private static CustomFieldSelect[] MyList(SqlCommand command, int version)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = command.ExecuteReader())
			{
				CustomFieldSelectOrdinals ordinals = new CustomFieldSelectOrdinals(version, reader);
				while (reader.Read())
				{
					CustomFieldSelect field = new CustomFieldSelect();
					ordinals.FillObjectFromReader(field, reader);
					list.Add(field);
				}
			}
			return (CustomFieldSelect[]) list.ToArray(typeof(CustomFieldSelect));
		}

		public static int Insert(SqlConnection openConnection, CustomField field)
		{
			return MyInsert(Data.CreateSqlCommand("spCustomFieldInsert", openConnection), field);
		}

		public static int Insert(SqlTransaction transaction, CustomField field)
		{
			return MyInsert(Data.CreateSqlCommand("spCustomFieldInsert", transaction), field);
		}

		private static int MyInsert(SqlCommand command, CustomField field)
		{
			field.FillParameters(command.Parameters);
			SqlParameter id = command.Parameters.Add("@field_id", SqlDbType.Int);
			id.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) id.Value;
		}

		public static void Update(SqlConnection openConnection, CustomField field, int fieldID)
		{
			MyUpdate(Data.CreateSqlCommand("spCustomFieldUpdate", openConnection), field, fieldID);
		}

		public static void Update(SqlTransaction transaction, CustomField field, int fieldID)
		{
			MyUpdate(Data.CreateSqlCommand("spCustomFieldUpdate", transaction), field, fieldID);
		}

		private static void MyUpdate(SqlCommand command, CustomField field, int fieldID)
		{
			field.FillParameters(command.Parameters);
			command.Parameters.Add("@field_id", SqlDbType.Int).Value = fieldID;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int fieldID)
		{
			Data.ExecuteCommand(openConnection, "spCustomFieldDelete", "@field_id", fieldID);
		}

		public static void Delete(SqlTransaction transaction, int fieldID)
		{
			Data.ExecuteCommand(transaction, "spCustomFieldDelete", "@field_id", fieldID);
		}

		/// <summary>
		/// Swaps the field with the one before it in the order; the first field stays.
		/// </summary>
		public static void MoveUp(SqlConnection openConnection, int fieldID)
		{
			Data.ExecuteCommand(openConnection, "spCustomFieldMoveUp", "@field_id", fieldID);
		}

		public static void MoveDown(SqlConnection openConnection, int fieldID)
		{
			Data.ExecuteCommand(openConnection, "spCustomFieldMoveDown", "@field_id", fieldID);
		}

		/// <summary>
		/// The field that holds the list of items this field shows: the copied field when one is
		/// set, otherwise the field itself.
		/// </summary>
		public static NullableInt LookupFieldID(ICustomFieldX field)
		{
			if (field.CopyFieldID != null && !field.CopyFieldID.IsNull)
				return field.CopyFieldID;
			return NullableInt.Int(field.FieldID);
		}

		/// <summary>
		/// Integer fields shown as radio buttons, check boxes or a custom select box store the IDs
		/// (or, for check boxes, the OR of the values) of their items.
		/// </summary>
		public static bool HasItemList(ICustomField field)
		{
			if (field.TypeID != CustomFieldType.Integer)
				return false;
			CustomFieldAttributeEnum kind = field.Attributes & CustomFieldAttributeEnum.IndexMask;
			return kind == CustomFieldAttributeEnum.Radio
				|| kind == CustomFieldAttributeEnum.Checkboxes
				|| kind == CustomFieldAttributeEnum.ComboCustom;
		}

		/// <summary>
		/// Values of list fields become their texts; the other types keep their own CLR type.
		/// </summary>
		public static Type GetDenormalizedType(ICustomField field)
		{
			switch (field.TypeID)
			{
				case CustomFieldType.Checkbox:
					return typeof(bool);
				case CustomFieldType.Date:
					return typeof(DateTime);
				case CustomFieldType.Decimal:
					return typeof(decimal);
				case CustomFieldType.Integer:
					if ((field.Attributes & CustomFieldAttributeEnum.IndexMask) == 0)
						return typeof(int);
					return typeof(string);
				default:
					return typeof(string);
			}
		}
	}

	/// <summary>
	/// One entry of a custom field's list.
	/// </summary>
	public class CustomFieldItem
	{
		public string Text = "";

		public int Insert(SqlTransaction transaction, int fieldID)
		{
			return CustomFieldItems.Insert(transaction, this, fieldID);
		}
	}

	public class CustomFieldItemX : CustomFieldItem
	{
		public int ItemID;

		public void Update(SqlTransaction transaction)
		{
			CustomFieldItems.Update(transaction, this);
		}
	}

	/// <summary>
	/// Value is the item's bit: check-box lists store the OR of the checked items' values.
	/// </summary>
	public class CustomFieldItemSelect : CustomFieldItemX, IListItem
	{
		public int Value;

		int IListItem.Key
		{
			get { return ItemID; }
		}

		string IListItem.Text
		{
			get { return Text; }
			set { Text = value; }
		}

		public override string ToString()
		{
			return Text;
		}
	}

	public class CustomFieldItems
	{
		/// <summary>
		/// The items of one field as CustomFieldItemSelect objects, in their order.
		/// </summary>
		public static IListItem[] List(SqlConnection openConnection, int fieldID)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spCustomFieldItemList", "@field_id", fieldID))
			{
				int itemIDOrdinal = reader.GetOrdinal("ItemID");
				int textOrdinal = reader.GetOrdinal("Text");
				int valueOrdinal = reader.GetOrdinal("Value");
				while (reader.Read())
				{
					CustomFieldItemSelect item = new CustomFieldItemSelect();
					item.ItemID = reader.GetInt32(itemIDOrdinal);
					item.Text = reader.GetString(textOrdinal);
					item.Value = reader.GetInt32(valueOrdinal);
					list.Add(item);
				}
			}
			return (IListItem[]) list.ToArray(typeof(IListItem));
		}

		public static int Insert(SqlTransaction transaction, CustomFieldItem item, int fieldID)
		{
			SqlCommand command = Data.CreateSqlCommand("spCustomFieldItemInsert", transaction);
			command.Parameters.Add("@field_id", SqlDbType.Int).Value = fieldID;
			command.Parameters.Add("@text", SqlDbType.VarChar, 50).Value = item.Text;
			SqlParameter id = command.Parameters.Add("@item_id", SqlDbType.Int);
			id.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) id.Value;
		}

		public static void Update(SqlTransaction transaction, CustomFieldItemX item)
		{
			SqlCommand command = Data.CreateSqlCommand("spCustomFieldItemUpdate", transaction);
			command.Parameters.Add("@item_id", SqlDbType.Int).Value = item.ItemID;
			command.Parameters.Add("@text", SqlDbType.VarChar, 50).Value = item.Text;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spCustomFieldItemDelete", "@item_id", itemID);
		}
	}
}
