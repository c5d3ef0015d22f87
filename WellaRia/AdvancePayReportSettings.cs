/*
 * Report settings for the AdvancePayEmployees basis, filed under the Receivables menu by default.
 * It adds no settings of its own. Reset sets its default columns, basis and name, and Select and
 * SelectDefault wrap a template loaded by ReportTemplates3. GetReportColumnCollection picks the
 * column-list stored procedure according to the server version.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[System.Serializable]
	public class AdvancePayReportSettings :ReportTemplate4Employees
	{
		public AdvancePayReportSettings()
		{
		}

		public AdvancePayReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}
		
		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Receivables;
		}

		public override void Reset()
		{
			// The base defaults are applied first, so the columns, basis and name assigned below
			// replace whatever base.Reset set.
			base.Reset();
			this.SelectedColumns=new string[]{"Last Name","First Name","Department","Manager"};
			this.BasisID=CustomReportBasisEnum.AdvancePayEmployees;
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
		}

		public static AdvancePayReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new AdvancePayReportSettings(basis);
		}
		
		public static AdvancePayReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.AdvancePayEmployees);
			return new AdvancePayReportSettings(basis);
		}
		
		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			// Servers at version 115 or later have a column list for this basis. Older servers
			// fall back to the tabular list, so for example version 114 queries
			// spTabularListReportColumns.
			int version=Company.GetServerVersion(openConnection);
			ReportColumnCollection collection = new ReportColumnCollection();
			if(version>=115)
				collection.Requery(openConnection, "spAdvancePayListReportColumns");
			else
				collection.Requery(openConnection, "spTabularListReportColumns");
			return collection;
		}
	}
}
