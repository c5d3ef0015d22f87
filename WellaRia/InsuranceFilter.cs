using System;
using WelleFen;
namespace WellaRia
{
	/// <summary>
	/// Defines a filter for healt insurance information. It is case
	/// insensitive and missing values are wildcards. All defined parameters
	/// are ANDed together. (presently there is no way to OR two parameters)
	/// </summary>
	[Serializable]
	public class InsuranceFilter
	{
		/// <summary>
		/// Limits the search to only insurance for the specified employee.
		/// </summary>
		public NullableInt EmployeeID = NullableInt.Null;
		/// <summary>
		/// Limits the search to only the person identified by the specified InsuranceID.
		/// If not null, all other selections are ignored.
		/// </summary>
		public NullableInt InsuranceID = NullableInt.Null;
		/// <summary>
		/// Limits the search to only insurance with the specified plan.
		/// </summary>
		public string Plan = "";
		/// <summary>
		/// Limits the search to only insurance with the specified provider.
		/// </summary>
		public string Provider = "";
		/// <summary>
		/// Limits the search to only insurance with the specified coverage type.
		/// </summary>
		public string Coverage = "";
		/// <summary>
		/// Limits the search to only insurance with the specified ZIP.
		/// </summary>
		public string ZIP = "";
		/// <summary>
		/// Limits the search to only insurance with a DOB after the "since" date.
		/// </summary>
		public DateTime DOBMin = DateTime.MinValue;
		/// <summary>
		/// Limits the search to only insurance with a DOB prior to the "until" date.
		/// </summary>
		public DateTime DOBMax = DateTime.MaxValue;
		/// <summary>
		/// Puts every field back to its wildcard value, so IsAllSelected is true afterwards.
		/// </summary>
		public void Reset()
		{
			EmployeeID = NullableInt.Null;
			InsuranceID = NullableInt.Null;
			Plan = "";
			Provider = "";
			Coverage = "";
			ZIP = "";
			DOBMin = DateTime.MinValue;
			DOBMax = DateTime.MaxValue;
		}
		public bool IsAllSelected()
		{
			return EmployeeID.IsNull
				&& InsuranceID.IsNull
				&& (Plan.Length==0)
				&& (Provider.Length==0)
				&& (Coverage.Length==0)
				&& (ZIP.Length==0)
				&& (DOBMin==DateTime.MinValue)
				&& (DOBMax==DateTime.MaxValue);
		}
		/// <summary>
		/// An employee takes precedence: when EmployeeID is set, the title names only that person
		/// and the other criteria are left out.
		/// </summary>
		public string GetTitle(System.Data.SqlClient.SqlConnection openConnection)
		{
			string title = "";
			if(!EmployeeID.IsNull)
			{
				title = "Enrollment for " + People.GetFullNameFromPersonID(openConnection,EmployeeID.ID);
			}
			else
			{
				if(!InsuranceID.IsNull)
				{
					AppendToTitle(ref title,"Benefit",InsuranceBenefits.GetInsuranceFromInsuranceID(openConnection,InsuranceID.ID));
				}
				if(Provider.Length>0)
				{
					AppendToTitle(ref title,"Provider",Provider);
				}
				if(Plan.Length>0)
				{
					AppendToTitle(ref title,"Plan",Plan);
				}
				if(Coverage.Length>0)
				{
					AppendToTitle(ref title,"Coverage",Coverage);
				}
				if(ZIP.Length>0)
				{
					AppendToTitle(ref title,"ZIP",ZIP);
				}
				// Either bound alone is enough to show the range, so an open side shows as the
				// DateTime extreme.
				if(DOBMin!=DateTime.MinValue || DOBMax!=DateTime.MaxValue)
				{
					if(title.Length>0) title += ", ";
					title += "DOB between " + DOBMin.ToShortDateString() + " and " + DOBMax.ToShortDateString();
				}
				// The prefix is added only once something was appended; nothing at all falls back
				// to the all-enrollment title.
				if(title.Length>0) title = "Enrollment where " + title;
			}
			if(title.Length==0) title = "All Insurance Enrollment";
			return title;
		}
		/// <summary>
		/// Appends "field=value", putting values that contain a space in double quotes, e.g.
		/// Plan="Gold PPO".
		/// </summary>
		private void AppendToTitle(ref string title, string field, string val)
		{
			if(title.Length>0) title += ", ";
			title += field + "=";
			if(val.IndexOf(" ")>=0)
				title += "\""+ val + "\"";
			else
				title += val;
		}
	}
}
