/*
 * Report settings for employment history, serving both the EmploymentHistory basis and the
 * EmploymentHistoryForEmployee basis. Its only extra setting is the ExcludeNonBudgeted flag, kept
 * in SettingsHash under that key rather than in positional Settings. The default parent menu
 * depends on BasisID, so BasisID must be set before GetDefaultParentMenuID is called. Two of the
 * loaders also pass an employee ID into the inherited filter's EmployeeID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class EmployeeCompensationReportSettings :ReportTemplate4EmployeesPeriod
	{
		public EmployeeCompensationReportSettings()
		{
		}

		public EmployeeCompensationReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			// EmploymentHistory maps to Compensation. Any other basis, including
			// EmploymentHistoryForEmployee, maps to EmploymentDetail.
			return this.BasisID==CustomReportBasisEnum.EmploymentHistory
				?CustomReportMenuEnum.Compensation
				:CustomReportMenuEnum.EmploymentDetail;
		}

		public override bool IsValid()
		{
			// A null value under the key is replaced with false rather than failing validation, so
			// the bool cast in ExcludeNonBudgeted does not meet null after IsValid has run.
			if(SettingsHash["ExcludeNonBudgeted"] == null) SettingsHash["ExcludeNonBudgeted"]=false;
			bool valid = SettingsHash["ExcludeNonBudgeted"] is bool;
			valid = valid && base.IsValid();
			return valid;
		}

		public bool ExcludeNonBudgeted
		{
			// The getter throws if the stored value is not a bool, a case IsValid rules out.
			get {return (bool) SettingsHash["ExcludeNonBudgeted"];}
			set {SettingsHash["ExcludeNonBudgeted"] = value;}
		}

		public override void Reset()
		{
			base.Reset();
			SettingsHash["ExcludeNonBudgeted"] = false;
			// BasisID is assigned before the next line because GetDefaultParentMenuID reads it.
			// Swapping the two lines would take the menu from the basis that base.Reset left.
			BasisID=CustomReportBasisEnum.EmploymentHistory;
			this.ParentMenuID = GetDefaultParentMenuID();
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
			this.SelectedColumns=new string[]{"Start", "Stop", "Job Title", "Employment Status", "Status", "FLSA Exempt", "Annualized Pay", "Hourly Pay", "Receives Other Compensation", "Note"};
			this.SortColumns = new string[] {"Last Name", "Start"};
		}

		public static EmployeeCompensationReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			EmployeeCompensationReportSettings report = new EmployeeCompensationReportSettings(basis);
			return report;
		}
		
		public static EmployeeCompensationReportSettings Select(SqlConnection openConnection, int templateID, NullableInt employeeID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			EmployeeCompensationReportSettings report = new EmployeeCompensationReportSettings(basis);
			// CopyTo is called on the argument, moving its value into the filter's EmployeeID.
			employeeID.CopyTo(report.Filter.EmployeeID);
			return report;
		}
		
		public static EmployeeCompensationReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.EmploymentHistory);
			return new EmployeeCompensationReportSettings(basis);
		}
		
		public static EmployeeCompensationReportSettings SelectDefaultForEmployee(SqlConnection openConnection, NullableInt employeeID)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.EmploymentHistoryForEmployee);
			EmployeeCompensationReportSettings report = new EmployeeCompensationReportSettings(basis);
			// The menu and basis are forced here, so the result is tagged as the per-employee
			// variant whatever the loaded template holds. With this basis, GetDefaultParentMenuID
			// would also return EmploymentDetail.
			report.ParentMenuID=CustomReportMenuEnum.EmploymentDetail;
			report.BasisID=CustomReportBasisEnum.EmploymentHistoryForEmployee;
			employeeID.CopyTo(report.Filter.EmployeeID);
			return report;
		}
		
		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			// Servers at version 109 or later list their columns through a stored procedure.
			// Earlier servers get the fixed entries below.
			if(Company.GetServerVersion(openConnection)>=109)
			{
				collection.Requery(openConnection, "spEmployeeCompensationListReportColumns");
			}
			else
			{
				collection.Add("Employee","Employee","Name","Doe, John");
				collection.Add("Employee Full Name","Employee Full Name","Name","John Doe");
				collection.Add("Annualized Pay","Annualized Pay","Compensation","");
				collection.Add("Hourly Pay","Hourly Pay","Compensation","");
				collection.Add("Receives Other Compensation","Receives Other Compensation","Compensation","Yes");
				collection.Add("Employment Status","Employment Status","Employment","");
				collection.Add("FLSA Exempt","FLSA Exempt","Employment","Yes");
				collection.Add("Job Title","Job Title","Employment","");
				collection.Add("Note","Note","Employment","");
				collection.Add("Status","Position Status","Employment","");
				collection.Add("Start","Start Date","Employment","Jan 20 2000");
				collection.Add("Stop","Stop Date","Employment","Jan 14 2000");
			}
			return collection;
		}
	}
}
