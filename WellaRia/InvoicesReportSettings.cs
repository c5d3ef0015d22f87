/*
 * Report settings for the InvoiceSummary basis under Receivables. Beyond the inherited employee
 * filter and period, it keeps three positional Settings entries: a creation period at index 2, and
 * Paid and Credit tri-state values at indices 3 and 4. Reset appends them in that order,
 * defaulting to last month and Null. IsValid requires all three, with the right types, before
 * running the base check.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class InvoicesReportSettings :ReportTemplate4EmployeesPeriod
	{
		public InvoicesReportSettings()
		{
		}

		public InvoicesReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Receivables;
		}

		public override void Reset()
		{
			base.Reset();
			// This widens the inherited employee filter to All.
			this.Filter=FilterCriteriaEmployees.All;
			this.SelectedColumns=new string[]{"InvoiceID", "Created", "Due", "Employee", "Payment Transactions", "Total", "Balance"};
			BasisID=CustomReportBasisEnum.InvoiceSummary;
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
			// These are appended in index order 2, 3 and 4, matching Created, Paid and Credit.
			// That order holds only if base.Reset leaves two entries.
			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.LastMonth));
			this.Settings.Add(TriState.Null);
			this.Settings.Add(TriState.Null);
			this.SortColumns = new string[]{"Due", "Created"};
		}

		public override bool IsValid()
		{
            // A count above 4 makes indices 2 to 4 safe to read. The typed properties below cast
            // without checking, so they rely on this check passing.
            bool valid = Settings.Count > 4 &&
                Settings[2] != null && Settings[2] is SelectedPeriod &&
                Settings[3] != null && Settings[3] is TriState &&
                Settings[4] != null && Settings[4] is TriState;
			valid = valid && base.IsValid();
			return valid;
		}
		
		public SelectedPeriod Created
		{
			get{return (SelectedPeriod) Settings[2];}
			set{Settings[2] = value;}
		}
		
		public TriState Paid
		{
			get{return (TriState) Settings[3];}
			set{Settings[3] = value;}
		}
		
		public TriState Credit
		{
			get{return (TriState) Settings[4];}
			set{Settings[4] = value;}
		}

		public static InvoicesReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new InvoicesReportSettings(basis);
		}

		public static InvoicesReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.InvoiceSummary);
			return new InvoicesReportSettings(basis);
		}

		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			collection.Requery(openConnection, "spInvoiceListReportColumns");
			return collection;
		}
	}
}
