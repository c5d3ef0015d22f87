/*
 * Holds one equipment record as public fields and moves it to and from the database and the
 * display layer. Callers set fields directly or by name through SetFieldValue, read them back in
 * labelled groups through GetValuesForPropertyGroup, and save with Insert or Update. Insert and
 * Update hand the object to Equipments, whose static methods get the server version and call
 * FillParameters, which adds one stored procedure parameter per field for each tier that version
 * reaches. Field names also serve as the names of EquipmentPropertyEnum members, so renaming
 * either side breaks the reflection lookups.
 */
namespace WellaRia
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.Reflection;
	using WelleFen;

	public class Equipment
	{
		/// <summary>
		/// Sets a public field by its exact name through reflection. The value's runtime type must
		/// equal the field's declared type exactly, with no conversion: passing a boxed int 5 for
		/// the NullableInt field EmployeeID throws, and so does a value whose type derives from the
		/// field type. An unknown name, including one spelled in the wrong case, throws
		/// ApplicationException before anything is changed.
		/// </summary>
		public void SetFieldValue(string field, object v)
		{
			Debug.AssertIfNull(v, "v");
			FieldInfo fieldInfo=typeof(Equipment).GetField(field);
			if (fieldInfo==null)
				throw new ApplicationException("Equipment does not support field "+field+".");
			// v.GetType() is called here, so a null v cannot get past this point.
			if (fieldInfo.FieldType!=v.GetType())
				throw new ApplicationException("Equipment field "+field+" is of type "+fieldInfo.FieldType.ToString()+" but was set to "+v.ToString()+".");

			fieldInfo.SetValue(this, v);
		}

		/// <summary>
		/// Returns label-and-value entries for one property group, in the order written below.
		/// BillingAddress, ComputerRelated, UserFields and SerialNumber2 expand to fixed lists of
		/// string fields with hand-written labels and pass null for items. Any other member is
		/// looked up as a field of the same name, labelled by StringUtilities.FormatObjectName and
		/// given items. With excludeEmptyProperties set, empty values are dropped: if only
		/// BillingCity is "" the billing group yields four entries instead of five, and if all are
		/// empty the result is an empty array.
		/// </summary>
		public TypeValueLabelMethod[] GetValuesForPropertyGroup(EquipmentPropertyEnum propertyGroup, bool excludeEmptyProperties, string[] items)
		{
			ArrayList tvls=new ArrayList();
			if (propertyGroup==EquipmentPropertyEnum.BillingAddress)
			{
				// String groups test emptiness by comparing with "", which matches the fields'
				// initial values; a null string would count as non-empty and be included.
				if (!excludeEmptyProperties || this.BillingAddress!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.BillingAddress, "Billing Address", "BillingAddress", null) );
				if (!excludeEmptyProperties || this.BillingAddress2!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.BillingAddress2, "Billing Address (cont.)", "BillingAddress2", null) );
				if (!excludeEmptyProperties || this.BillingCity!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.BillingCity, "Billing City", "BillingCity", null) );
				if (!excludeEmptyProperties || this.BillingState!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.BillingState, "Billing State / Region", "BillingState", null) );
				if (!excludeEmptyProperties || this.BillingZIP!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.BillingZIP, "ZIP / Postal Code", "BillingZIP", null) );
			}
			else if (propertyGroup==EquipmentPropertyEnum.ComputerRelated)
			{
				if (!excludeEmptyProperties || this.OS!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.OS, "OS", "OS", null) );
				if (!excludeEmptyProperties || this.CPU!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.CPU, "CPU", "CPU", null) );
				if (!excludeEmptyProperties || this.HD!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.HD, "HD", "HD", null) );
				if (!excludeEmptyProperties || this.HD2!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.HD2, "HD2", "HD2", null) );
				if (!excludeEmptyProperties || this.ServicePack!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.ServicePack, "Service Pack", "ServicePack", null) );
				if (!excludeEmptyProperties || this.ProductKey!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.ProductKey, "Product Key", "ProductKey", null) );
			}
			else if (propertyGroup==EquipmentPropertyEnum.UserFields)
			{
				if (!excludeEmptyProperties || this.User1!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User1, "User1", "User1", null) );
				if (!excludeEmptyProperties || this.User2!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User2, "User2", "User2", null) );
				if (!excludeEmptyProperties || this.User3!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User3, "User3", "User3", null) );
				if (!excludeEmptyProperties || this.User4!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User4, "User4", "User4", null) );
				if (!excludeEmptyProperties || this.User5!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User5, "User5", "User5", null) );
				if (!excludeEmptyProperties || this.User6!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User6, "User6", "User6", null) );
				if (!excludeEmptyProperties || this.User7!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User7, "User7", "User7", null) );
				if (!excludeEmptyProperties || this.User8!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User8, "User8", "User8", null) );
				if (!excludeEmptyProperties || this.User9!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.User9, "User9", "User9", null) );
			}
			else if (propertyGroup==EquipmentPropertyEnum.SerialNumber2)
			{
					if (!excludeEmptyProperties || this.SerialNumber2!="") tvls.Add( new TypeValueLabelMethod(typeof(string), this.SerialNumber2, "Serial Number (2)", "SerialNumber2", null) );
			}
			else
			{
				// Equipment has no field named Accessories, so this member is rejected here with
				// its own message rather than failing in the lookup below.
				if (propertyGroup==EquipmentPropertyEnum.Accessories)
					throw new ApplicationException("GetValuesForPropertyGroup Accessories not supported.");

				// Relies on the enum member's ToString equalling a public field name; a value that
				// is not a single named member gives a string that names no field, and the lookup
				// returns null.
				FieldInfo fieldInfo=typeof(Equipment).GetField(propertyGroup.ToString());
				if (fieldInfo==null)
					throw new ApplicationException("Equipment does not support field "+propertyGroup.ToString()+". Names in EquipmentPropertyEnum must match actual field names in class Equipment.");
				// Fields of any type reach this branch, so emptiness is tested through
				// Data.IsValueEmpty instead of the "" comparison used by the fixed groups.
				if (!excludeEmptyProperties || !Data.IsValueEmpty(fieldInfo.GetValue(this)))
				{
					tvls.Add( new TypeValueLabelMethod(fieldInfo.FieldType, fieldInfo.GetValue(this), StringUtilities.FormatObjectName(fieldInfo.Name), fieldInfo.Name, items) );
				}
			}
			// ToArray with the element type builds a typed array, which is what makes this cast
			// valid.
			return (TypeValueLabelMethod[])(tvls.ToArray(typeof(TypeValueLabelMethod)));
		}

		/// <summary>
		/// Every field is public and read by reflection, so its name is part of the contract with
		/// EquipmentPropertyEnum. Strings start as "", which the string groups treat as empty, and
		/// nullable wrappers start at their Null value.
		/// </summary>
		public string Description="";
		public string Manufacturer="";
		public string SerialNumber="";
		public string Model="";
		public string Make="";
		public string ServiceTag="";
		public NullableDate LastServicedDate=NullableDate.Null;
		public string Note="";
		public NullableDate PurchaseDate=NullableDate.Null;
		public NullableDecimal PurchasePrice=NullableDecimal.Null;
		public NullableInt EmployeeID=NullableInt.Null;
		public NullableDate CheckedOutDate=NullableDate.Null;
		public NullableDate DueDate=NullableDate.Null;
		public NullableInt CheckedOutByEmployeeID=NullableInt.Null;
		public NullableInt ReturnedByEmployeeID=NullableInt.Null;
		public NullableDate ReturnedDate=NullableDate.Null;
		public NullableDate LastPriceDate=NullableDate.Null;
		public NullableDecimal LastPrice=NullableDecimal.Null;
		public string Pin="";
		public string SIMM="";
		public string IMEI="";
		public string Service="";
		public NullableDate ServiceStart=NullableDate.Null;
		public NullableDate Expiration=NullableDate.Null;
		/// <summary>
		/// TypeID has no initializer and so starts at 0; it is sent only when the server version is
		/// at least 173.
		/// </summary>
		public int TypeID;
		public string BillingAddress="";
		public string BillingAddress2="";
		public string BillingCity="";
		public string BillingState="";
		public string BillingZIP="";
		public string VIN="";
		public string NameOnCard="";
		public string Issuer="";
		public string Number="";
		public string CVV="";
		public NullableDecimal PurchaseLimit=NullableDecimal.Null;
		public NullableDecimal DailyLimit=NullableDecimal.Null;
		public NullableDecimal TotalLimit=NullableDecimal.Null;
		public NullableInt Year=NullableInt.Null;
		public string IP="";
		public string OS="";
		public string CPU="";
		public string RAM="";
		public string HD="";
		public string HD2="";
		public string Role="";
		public string ServicePack="";
		public string Location="";
		public string SerialNumber2="";
		public string UICC="";
		public string Provider="";
		public string ProductKey="";
		public string User1="";
		public string User2="";
		public string User3="";
		public string User4="";
		public string User5="";
		public string User6="";
		public string User7="";
		public string User8="";
		public string User9="";

		internal void FillParameters(int version, SqlParameterCollection parameters)
		{
			parameters.Add("@description", SqlDbType.VarChar, 50).Value=Description;
			parameters.Add("@manufacturer", SqlDbType.VarChar, 50).Value=Manufacturer;
			parameters.Add("@serial_number", SqlDbType.VarChar, 50).Value=SerialNumber;
			parameters.Add("@model", SqlDbType.VarChar, 50).Value=Model;
			parameters.Add("@make", SqlDbType.VarChar, 50).Value=Make;
			parameters.Add("@service_tag", SqlDbType.VarChar, 50).Value=ServiceTag;
			// Dates travel as integer day counts from ToDaysPast1900 rather than as SQL dates;
			// every date field in the tiers below follows the same pattern.
			parameters.Add("@last_serviced_day_past_1900", SqlDbType.Int).Value=LastServicedDate.ToDaysPast1900();
			// Note is the only text parameter sized 4000; every other string parameter is declared
			// with size 50.
			parameters.Add("@note", SqlDbType.VarChar, 4000).Value=this.Note;
			parameters.Add("@purchase_day_past_1900", SqlDbType.Int).Value=PurchaseDate.ToDaysPast1900();
			// A null price is sent as DBNull by testing IsNull; the other nullable wrappers in
			// this method pass their Value directly.
			parameters.Add("@purchase_price", SqlDbType.Money).Value=(PurchasePrice.IsNull ? DBNull.Value : (object)PurchasePrice.Value);
			parameters.Add("@employee_id", SqlDbType.Int).Value=EmployeeID.Value;
			parameters.Add("@checked_out_day_past_1900", SqlDbType.Int).Value=CheckedOutDate.ToDaysPast1900();
			parameters.Add("@due_day_past_1900", SqlDbType.Int).Value=DueDate.ToDaysPast1900();
			if (version>=58)
			{
				parameters.Add("@checked_out_by_employee_id", SqlDbType.Int).Value=CheckedOutByEmployeeID.Value;
				parameters.Add("@returned_by_employee_id", SqlDbType.Int).Value=ReturnedByEmployeeID.Value;
				parameters.Add("@returned_day_past_1900", SqlDbType.Int).Value=ReturnedDate.ToDaysPast1900();
				parameters.Add("@last_price_day_past_1900", SqlDbType.Int).Value=LastPriceDate.ToDaysPast1900();
				parameters.Add("@last_price", SqlDbType.Money).Value=LastPrice.Value;
			}
			if (version>=173)
			{
				parameters.Add("@type_id", SqlDbType.Int).Value=TypeID;
				parameters.Add("@service_start", SqlDbType.Int).Value=ServiceStart.ToDaysPast1900();
				parameters.Add("@expiration", SqlDbType.Int).Value=Expiration.ToDaysPast1900();
				parameters.Add("@service", SqlDbType.VarChar, 50).Value=Service;
				parameters.Add("@simm", SqlDbType.VarChar, 50).Value=SIMM;
				parameters.Add("@imei", SqlDbType.VarChar, 50).Value=IMEI;
				parameters.Add("@pin", SqlDbType.VarChar, 50).Value=Pin;
				parameters.Add("@issuer", SqlDbType.VarChar, 50).Value=Issuer;
				parameters.Add("@name_on_card", SqlDbType.VarChar, 50).Value=NameOnCard;
				parameters.Add("@number", SqlDbType.VarChar, 50).Value=Number;
				parameters.Add("@cvv", SqlDbType.VarChar, 50).Value=CVV;
				parameters.Add("@billing_address", SqlDbType.VarChar, 50).Value=BillingAddress;
				parameters.Add("@billing_address2", SqlDbType.VarChar, 50).Value=BillingAddress2;
				parameters.Add("@billing_city", SqlDbType.VarChar, 50).Value=BillingCity;
				parameters.Add("@billing_state", SqlDbType.VarChar, 50).Value=BillingState;
				parameters.Add("@billing_zip", SqlDbType.VarChar, 50).Value=BillingZIP;
				parameters.Add("@purchase_limit", SqlDbType.Money).Value=PurchaseLimit.Value;
				parameters.Add("@daily_limit", SqlDbType.Money).Value=DailyLimit.Value;
				parameters.Add("@total_limit", SqlDbType.Money).Value=TotalLimit.Value;
			}
			if (version>=174)
			{
				parameters.Add("@vin", SqlDbType.VarChar, 50).Value=VIN;
				parameters.Add("@year", SqlDbType.Int).Value=Year.Value;
			}
			if (version>=184)
			{
				parameters.Add("@ip", SqlDbType.VarChar, 50).Value=IP;
				parameters.Add("@os", SqlDbType.VarChar, 50).Value=OS;
				parameters.Add("@cpu", SqlDbType.VarChar, 50).Value=CPU;
				parameters.Add("@ram", SqlDbType.VarChar, 50).Value=RAM;
				parameters.Add("@hd", SqlDbType.VarChar, 50).Value=HD;
				parameters.Add("@hd2", SqlDbType.VarChar, 50).Value=HD2;
				parameters.Add("@role", SqlDbType.VarChar, 50).Value=Role;
				parameters.Add("@service_pack", SqlDbType.VarChar, 50).Value=ServicePack;
				parameters.Add("@location", SqlDbType.VarChar, 50).Value=this.Location;
				parameters.Add("@serial_number_2", SqlDbType.VarChar, 50).Value=SerialNumber2;
				parameters.Add("@uicc", SqlDbType.VarChar, 50).Value=UICC;
				parameters.Add("@provider", SqlDbType.VarChar, 50).Value=Provider;
				parameters.Add("@product_key", SqlDbType.VarChar, 50).Value=ProductKey;
				parameters.Add("@user1", SqlDbType.VarChar, 50).Value=User1;
				parameters.Add("@user2", SqlDbType.VarChar, 50).Value=User2;
				parameters.Add("@user3", SqlDbType.VarChar, 50).Value=User3;
				parameters.Add("@user4", SqlDbType.VarChar, 50).Value=User4;
				parameters.Add("@user5", SqlDbType.VarChar, 50).Value=User5;
				parameters.Add("@user6", SqlDbType.VarChar, 50).Value=User6;
				parameters.Add("@user7", SqlDbType.VarChar, 50).Value=User7;
				parameters.Add("@user8", SqlDbType.VarChar, 50).Value=User8;
				parameters.Add("@user9", SqlDbType.VarChar, 50).Value=User9;
			}
		}

		/// <summary>
		/// Insert and Update only forward to Equipments, which reads the server version on the same
		/// connection or transaction before building the command. Insert returns the new row's id
		/// from the stored procedure's output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return Equipments.Insert(openConnection, this);
		}
		public int Insert(SqlTransaction transaction)
		{
			return Equipments.Insert(transaction, this);
		}

		public void Update(SqlConnection openConnection, int EquipmentID)
		{
			Equipments.Update(openConnection, this, EquipmentID);
		}
		public void Update(SqlTransaction transaction, int EquipmentID)
		{
			Equipments.Update(transaction, this, EquipmentID);
		}
	}
}
