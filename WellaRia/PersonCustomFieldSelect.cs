namespace WellaRia
{
	using System;
	using WelleFen;

	public class PersonCustomField
	{
		public object Value;
		public int PersonID;

		private int m_iFieldID;
		public int FieldID
		{
			get
			{
				return this.m_iFieldID;
			}
			set
			{
				this.m_iFieldID = value;
			}
		} // FieldID

		internal void FillParameters(System.Data.SqlClient.SqlParameterCollection parameters)
		{
			System.Data.SqlClient.SqlParameter parameter;

			// Sent as sql_variant so one stored procedure can take any field type; wrapped base
			// types are unwrapped to their inner value first.
			parameter = parameters.Add("@value", System.Data.SqlDbType.Variant);
			if (this.Value is IApexBaseType)
				parameter.Value = ((IApexBaseType)this.Value).Value;
			else
				parameter.Value = this.Value;
			
			// Person and field together identify which stored value the update replaces.
			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = this.PersonID;
			parameters.Add("@field_id", System.Data.SqlDbType.Int).Value = this.FieldID;
		} // FillParameters

		public void Update(System.Data.SqlClient.SqlConnection openConnection)
		{
			this.MyUpdate(Data.CreateSqlCommand("spPersonCustomFieldUpdate", openConnection));
		} // Update

		public void Update(System.Data.SqlClient.SqlTransaction transaction)
		{
			this.MyUpdate(Data.CreateSqlCommand("spPersonCustomFieldUpdate", transaction));
		} // Update
		
		/// <summary>
		/// Both Update overloads share this so connection and transaction callers send identical
		/// parameters.
		/// </summary>
		private void MyUpdate(System.Data.SqlClient.SqlCommand command)
		{
			this.FillParameters(command.Parameters);
			
			command.ExecuteNonQuery();
		} // MyUpdate
	} // PersonCustomField

	/// <summary>
	/// Created by CreateXObject.pl.
	/// </summary>
	public class PersonCustomFieldSelect : PersonCustomField, ICustomFieldSelect
	{
		// if null, we're adding
		public NullableInt ItemID;
		public string PersonListAs;
		// text corresponding to Value if TypeID == Choose. Null if the value itself will suffice
		public string Text;
		public int Permission;

		private string m_tField;
		public string Field
		{
			get
			{
				return this.m_tField;
			}
			set
			{
				this.m_tField = value;
			}
		} // Field

		private PersonRoleEnum m_iRoleMask;
		public PersonRoleEnum RoleMask
		{
			get
			{
				return this.m_iRoleMask;
			}
			set
			{
				this.m_iRoleMask = value;
			}
		} // RoleMask

		private CustomFieldType m_iTypeID = CustomFieldType.Text;		
		public CustomFieldType TypeID
		{
			get
			{
				return this.m_iTypeID;
			}
			set
			{
				this.m_iTypeID = value;
			}
		} // TypeID

		private CustomFieldAttributeEnum m_iAttributes;
		public CustomFieldAttributeEnum Attributes
		{
			get
			{
				return this.m_iAttributes;
			}
			set
			{
				this.m_iAttributes = value;
			}
		} // Attributes
		
		private NullableInt m_oCopyFieldID = NullableInt.Null;
		/// <summary>
		/// If non-null, the field to copy if the copy button is clicked
		/// </summary>
		public NullableInt CopyFieldID
		{
			get
			{
				return this.m_oCopyFieldID;
			}
		} // CopyFieldID

		public NullableInt LookupFieldID
		{
			get
			{
				return CustomFields.LookupFieldID(this);
			}
		} // LookupFieldID

		/// <summary>
		/// Defaults to the attribute ID passed as PermissionAttributeID when not set by a caller.
		/// </summary>
		private int m_iPermissionAttributeID = 4194304;

		/// <summary>
		/// Attribute ID whose write permission (or read permission if no write) indicates whether this user can add/delete items. Normall PermissionAttributeRWEnum.Custom
		/// </summary>
		public int PermissionAttributeID
		{
			get
			{
				return this.m_iPermissionAttributeID;
			}
			set
			{
				this.m_iPermissionAttributeID = value;
			}
		} // PermissionAttributeID

		/// <summary>
		/// For the value shown to users: an employee combo stores an integer ID, so its Text wins;
		/// otherwise a wrapped value is unwrapped before Text is considered, and only then does
		/// Text or the raw Value apply.
		/// </summary>
		public object ValueDenormalized
		{
			get
			{
				// Integer fields are the only type that keep Text on load, so this check matters
				// only for them.
				if (this.m_iTypeID == CustomFieldType.Integer && (this.m_iAttributes & CustomFieldAttributeEnum.ComboEmployee) != 0 && this.Text != null)
					return this.Text;

				if (this.Value is IApexBaseType)
					return ((IApexBaseType)this.Value).Value;
				
				if (this.Text != null)
					return this.Text;

				return this.Value;
			}
		} // ValueDenormalized

		private int m_iOrder;
		public int Order
		{
			get
			{
				return this.m_iOrder;
			}
			set
			{
				this.m_iOrder = value;
			}
		} // Order
	} // PersonCustomFieldSelect
} // WellaRia
