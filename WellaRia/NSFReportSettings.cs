/*
 * Report settings for the EmployeesWithInsufficientFunds basis under Receivables. It uses the
 * employee template with the same four default columns as the tabular report and adds no settings
 * of its own. The Select methods wrap templates loaded by ReportTemplates3, and columns always
 * come from spTabularListReportColumns.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[System.Serializable]
	public class NSFReportSettings :ReportTemplate4Employees
	{
		public NSFReportSettings()
		{
		}

		public NSFReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}
		
		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Receivables;
		}

		public override void Reset()
		{
			base.Reset();
			this.SelectedColumns=new string[]{"Last Name","First Name","Department","Manager"};
			this.BasisID=CustomReportBasisEnum.EmployeesWithInsufficientFunds;
			// The name is formatted from the enum member's name, so renaming that member changes
			// the default report name.
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
		}

		public static NSFReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new NSFReportSettings(basis);
		}
		
		public static NSFReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.EmployeesWithInsufficientFunds);
			return new NSFReportSettings(basis);
		}
		
		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			collection.Requery(openConnection, "spTabularListReportColumns");
			return collection;
		}
	}
}
