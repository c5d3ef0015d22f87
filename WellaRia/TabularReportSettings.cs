/*
 * Report settings for the TabularEmployeeReport basis, filed under the Modified menu by default.
 * It adds no settings beyond the employee template. Reset gives four default columns, Select and
 * SelectDefault wrap templates loaded by ReportTemplates3, and columns come from
 * spTabularListReportColumns on every server version.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class TabularReportSettings :ReportTemplate4Employees
	{
		public TabularReportSettings()
		{
		}

		public TabularReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}
		
		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Modified;
		}

		public override void Reset()
		{
			// base.Reset runs first so that the columns, basis and name set here replace whatever
			// it assigned.
			base.Reset();
			this.SelectedColumns=new string[]{"Last Name","First Name","Department","Manager"};
			this.BasisID=CustomReportBasisEnum.TabularEmployeeReport;
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
		}

		public static TabularReportSettings Select(SqlConnection openConnection, int templateID)
		{
			// ReportTemplates3.Select returns null below server version 111, for an unmatched ID,
			// or when the stored template fails validation. In those cases the constructor
			// receives null as basis.
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new TabularReportSettings(basis);
		}
		
		public static TabularReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.TabularEmployeeReport);
			return new TabularReportSettings(basis);
		}
		
		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			collection.Requery(openConnection, "spTabularListReportColumns");
			return collection;
		}
	}
}
