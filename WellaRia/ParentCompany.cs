/*
 * Holds a parent company's name and address as public strings and copies them into command
 * parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	// Business Object - An object which holds information related to real world entity(s).
	public class ParentCompany
	{
		public string Name;
		public string Address;
		public string AddressCont;
		public string City;
		public string County;
		public string State;
		public string Zip;
		public string Country;

		/// <summary>
		/// Each field becomes a VarChar parameter of size 50 named after it; no null or length
		/// check is made here, so the receiving command gets the values exactly as set.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@name", SqlDbType.VarChar, 50).Value = Name;
			parameters.Add("@address", SqlDbType.VarChar, 50).Value = Address;
			parameters.Add("@address_cont", SqlDbType.VarChar, 50).Value = AddressCont;
			parameters.Add("@city", SqlDbType.VarChar, 50).Value = City;
			parameters.Add("@county", SqlDbType.VarChar, 50).Value = County;
			parameters.Add("@state", SqlDbType.VarChar, 50).Value = State;
			parameters.Add("@zip", SqlDbType.VarChar, 50).Value = Zip;
			parameters.Add("@country", SqlDbType.VarChar, 50).Value = Country;
		}
	}
}
