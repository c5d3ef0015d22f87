namespace WellaRia
{
	using System.Data;
	using WelleFen;
	using System.Data.SqlClient;

	/// <summary>
	/// Data object used to filter by roles
	/// </summary>
	public class PersonFilterAlt
	{
		private NullableInt PersonID = NullableInt.Null;

		public PersonRoleEnum RoleOrMask;
		public PersonRoleEnum RoleAndMask;
		public PersonRoleEnum RoleNotMask;

		public PersonRoleEnum ActiveRoleOrMask;
		public PersonRoleEnum ActiveRoleAndMask;
		public PersonRoleEnum ActiveRoleNotMask;
		
		/// <summary>
		/// Returns PersonFilterAlt who matche the "or" role filter on the specified role mask
		/// </summary>
		/// <param name="roleOrMask"></param>
		/// <returns></returns>
		public static PersonFilterAlt AllInRole(PersonRoleEnum roleOrMask)
		{
			PersonFilterAlt oOut = new PersonFilterAlt();
			oOut.RoleOrMask = roleOrMask;
			return oOut;
		} // AllInRole

		private void FillParameters(SqlParameterCollection parameters) // made private because not validated, not quite presentable
		{
			// Without a set PersonID this sends the null value, so the filter runs across all
			// persons.
			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = this.PersonID.Value;

			parameters.Add("@role_or_mask", System.Data.SqlDbType.Int).Value = this.RoleOrMask;
			parameters.Add("@role_and_mask", System.Data.SqlDbType.Int).Value = this.RoleAndMask;
			parameters.Add("@role_not_mask", System.Data.SqlDbType.Int).Value = this.RoleNotMask;

			// These masks are sent as Int, so each mask arrives with all of its role bits.
			parameters.Add("@active_role_or_mask", System.Data.SqlDbType.Int).Value = this.ActiveRoleOrMask;
			parameters.Add("@active_role_and_mask", System.Data.SqlDbType.Int).Value = this.ActiveRoleAndMask;
			parameters.Add("@active_role_not_mask", System.Data.SqlDbType.Int).Value = this.ActiveRoleNotMask;
		} // FillParameters

		public PersonListItem[] List(SqlConnection openConnection)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			// Role filtering needs version 30 or later; older servers give an empty list.
			if (iVersion < 30)
				return new PersonListItem[0];
			

			SqlCommand command = Data.CreateSqlCommand("spPersonListAsListItems", openConnection);
			this.FillParameters(command.Parameters);
			
			using (IDataReader reader = command.ExecuteReader())
				return PersonListItemOrdinals.CreateArrayFromReader(reader, iVersion);
		} // List
	} // PersonFilterAlt
} // WellaRia
