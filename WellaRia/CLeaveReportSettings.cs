/*
 * Report settings for the ConsolidatedSummaryForOneTypeOfLeave basis, shown under LeaveSummaries.
 * It extends the employee-and-period template with two positional Settings entries: a leave type
 * number at index 2 (TypeID) and LeaveSummaryOptionEnum flags at index 3 (FlagsLeave). Reset
 * appends both entries. IsValid checks the first entry and appends the second when it is absent.
 * GetReportColumnCollection asks the server for columns on version 111 and later, and builds a
 * fixed list otherwise.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class CLeaveReportSettings : ReportTemplate4EmployeesPeriod
	{
		public CLeaveReportSettings()
		{
		}

		public CLeaveReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.LeaveSummaries;
		}

		public override bool IsValid()
		{
			// Only index 2 is type-checked, and it must unbox as int. A list of exactly three
			// entries gets option value 0 appended so that FlagsLeave can read index 3, which
			// means calling IsValid can change Settings.
			bool valid = this.Settings.Count>2 && Settings[2]!=null && this.Settings[2] is int;
			if(valid && Settings.Count==3) Settings.Add((LeaveSummaryOptionEnum) 0);
			valid = valid && base.IsValid();
			return valid;
		}


		public int TypeID
		{
			// This unboxes index 2 and throws if that entry is not an int.
			get{return (int) Settings[2];}
			set{Settings[2] = value;}
		}
		
		public LeaveSummaryOptionEnum FlagsLeave
		{
			get{return (LeaveSummaryOptionEnum) Settings[3];}
			set{Settings[3] = value;}
		}

		public override void Reset()
		{
			base.Reset();
			SelectedColumns=DefaultColumns;
			BasisID=CustomReportBasisEnum.ConsolidatedSummaryForOneTypeOfLeave;
			Filter=FilterCriteriaEmployees.Active2;
			Period=new SelectedPeriodStandard(PeriodOptionEnum.Today);
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
			// These land at indices 2 and 3 only if base.Reset leaves two entries. TypeID starts
			// at 1 and the flags start at 0.
			this.Settings.Add(1);
			this.Settings.Add((LeaveSummaryOptionEnum) 0);
			this.SortColumns = new string[]{"Employee"};
		}

		public static CLeaveReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new CLeaveReportSettings(basis);
		}

		public static CLeaveReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.ConsolidatedSummaryForOneTypeOfLeave);
			return new CLeaveReportSettings(basis);
		}

		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			if(Company.GetServerVersion(openConnection)>=111)
			{
				collection.Requery(openConnection, "spLeaveSummaryListReportColumns");
			}
			else
			{
				// This fixed list is for servers below 111. The year captions are computed from
				// today's date, so with current year Y the captions read "Used Y" and "Used Y-1".
				int year = System.DateTime.Today.Year;
				string thisYear = year.ToString();
				string lastYear = (year-1).ToString();
				collection.Add("Employee","Employee","Name","Doe, John");
				collection.Add("Accumulated","Available Hrs","Leave","100.00");
				collection.Add("Annualized Hrs","Annualized Accrual","Leave","80.00");
				collection.Add("Available Hrs","Accumulated Hrs","Leave","100.00");
				collection.Add("Recent","Recent","Leave","May 5, Feb 4, Jan 3");
				collection.Add("Scheduled Hrs","Scheduled Hrs","Leave","100.00");
				collection.Add("Used Last Year Hrs","Used "+	lastYear,"Leave","100.00");
				collection.Add("Used Rolling Year Hrs","Used Rolling Year","Leave","100.00");
				collection.Add("Used This Year Hrs","Used "+thisYear,"Leave","100.00");
			}
			return collection;
		}
		
		/// <summary>
		/// These are the columns applied by Reset. The field is public, static and not readonly, so
		/// any change to it alters the defaults that later Reset calls apply.
		/// </summary>
		public static string[] DefaultColumns=new string[]{"Employee", "Annualized Hrs", "Used Hrs", "Accumulated Hrs", "Scheduled Hrs", "Recent"};
	}
}
