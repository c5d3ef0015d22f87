/*
 * Shows a single COBRA record as a subreport. The constructor loads the layout and applies a
 * short-date output format to both date boxes. Init then copies the two payment-due dates and the
 * enrollment value from an EmployeeCOBRASelect straight into group-header text boxes, instead of
 * binding a data source.
 */
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

using WelleFen;

namespace TorvaTor
{
	[Description("")]
	public class rptBenefitsForEmployee_COBRA : ActiveReport
	{
		#region Constructors
			public rptBenefitsForEmployee_COBRA()
			{
				InitializeReport();
				// Null is passed where the main reports pass their footer date label, since this
				// layout binds none.
				rptMatrix.InitReportHeaders(this, null, true);

                // The format is set once, after InitializeReport has bound the text boxes, and it
                // applies to every value assigned later.
                string format = NullableDate.GetShortDateYYFormatString();
                txtFirstPaymentDue.OutputFormat = format;
                txtNextPaymentDue.OutputFormat = format;
			}
		#endregion Constructors

		#region Methods
			/// <summary>
			/// cobra must not be null, because its members are read directly. The benefits report
			/// calls this only when it has a record.
			/// </summary>
			public void Init(WellaRia.EmployeeCOBRASelect cobra)
			{
				txtFirstPaymentDue.Value = cobra.FirstPaymentDue.Value;
				txtNextPaymentDue.Value = cobra.NextPaymentDue.Value;
				txtEnrollment.Value = cobra.Enrollment;
			}
		#endregion Methods
		#region ActiveReports Designer generated code
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblTitle = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.TextBox txtNextPaymentDue = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.TextBox txtEnrollment = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.TextBox txtFirstPaymentDue = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;


		/// <summary>
		/// Detail and GroupFooter1 are read from the layout, but no controls are taken from them.
		/// Every displayed control sits in GroupHeader1, at indexes 0 to 6.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "TorvaTor.rptBenefitsForEmployee_COBRA.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.txtNextPaymentDue = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[2]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.txtEnrollment = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[4]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.txtFirstPaymentDue = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[6]));
		}

		#endregion ActiveReports Designer generated code
	}
}
