/*
 * Report settings for the PaymentSummary basis under Receivables, built on the period template.
 * Its extra PaymentFilter sits at index 1 of Settings. Reset appends it after base.Reset, and the
 * Filter property casts that slot. IsValid requires the slot to be present, non-null, of that type
 * and itself valid before running the base check.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class PaymentsReportSettings :ReportTemplate4Period
	{
		public PaymentsReportSettings()
		{}

		public PaymentsReportSettings(ReportTemplate4 basis) : base(basis)
		{}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Receivables;
		}

		public override bool IsValid()
		{
			// The count is checked first, so a list shorter than two entries fails instead of
			// throwing on index 1.
			bool valid = Settings.Count > 1 && Settings[1]!=null && Settings[1] is PaymentFilter && ((PaymentFilter) Settings[1]).IsValid();
			valid = valid && base.IsValid();
			return valid;
		}

		public PaymentFilter Filter
		{
			// The cast throws when index 1 is not a PaymentFilter, a case a passing IsValid rules
			// out.
			get{return (PaymentFilter) Settings[1];}
			set{Settings[1] = value;}
		}
		public override void Reset()
		{
			base.Reset();
			SelectedColumns=new string[]{"List As","Received","Type","Transaction Number","Invoices","Total","Refund","Applied","Unapplied"};
			BasisID=CustomReportBasisEnum.PaymentSummary;
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
			// This must end up at index 1 for Filter and IsValid, so base.Reset has to leave
			// exactly one entry before it.
			Settings.Add( new PaymentFilter());
			this.SortColumns = new string[]{"Received"};
		}

		public static PaymentsReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new PaymentsReportSettings(basis);
		}

		public static PaymentsReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.PaymentSummary);
			return new PaymentsReportSettings(basis);
		}

		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			collection.Requery(openConnection, "spPaymentListReportColumns");
			return collection;
		}
	}
}
