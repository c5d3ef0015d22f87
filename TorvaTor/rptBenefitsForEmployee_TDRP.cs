/*
 * Lays out TDRP rows as a subreport, with a header row of labels in GroupHeader1 and five text
 * boxes in Detail that repeat for each row. It has no Init method. The benefits report assigns the
 * table to DataSource directly after adding it as a subreport, so this class only loads and binds
 * its layout.
 */
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	[Description("")]
	public class rptBenefitsForEmployee_TDRP : ActiveReport
	{
		public rptBenefitsForEmployee_TDRP()
		{
			InitializeReport();
			// This uses the same shared header setup as the other benefit subreports, with no
			// footer date label to pass.
			rptMatrix.InitReportHeaders(this, null, true);
		}
		#region ActiveReports Designer generated code
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
			private DataDynamics.ActiveReports.Label lblTitle = null;
			/// <summary>
			/// lblPremium is bound, but unlike in the insurance subreport, no code here changes its
			/// text, so it shows whatever the layout holds.
			/// </summary>
			private DataDynamics.ActiveReports.Label lblPremium = null;
			private DataDynamics.ActiveReports.Line Line1 = null;
			private DataDynamics.ActiveReports.Label Eligible4 = null;
			private DataDynamics.ActiveReports.Label Eligible9 = null;
			private DataDynamics.ActiveReports.Label Eligible10 = null;
			private DataDynamics.ActiveReports.Label Label6 = null;
			private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
			private DataDynamics.ActiveReports.TextBox txtTDRP = null;
			private DataDynamics.ActiveReports.TextBox txtEnrollment = null;
			private DataDynamics.ActiveReports.TextBox txtEmployeeContribution = null;
			private DataDynamics.ActiveReports.TextBox txtEmployerContribution = null;
			private DataDynamics.ActiveReports.TextBox txtNote = null;
			private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;


		/// <summary>
		/// Controls are taken by index, 0 to 7 from GroupHeader1 and 0 to 4 from Detail.
		/// GroupFooter1 is read, but none of its controls are bound.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "TorvaTor.rptBenefitsForEmployee_TDRP.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.lblPremium = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[2]));
			this.Eligible4 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.Eligible9 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.Eligible10 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[7]));
			this.txtTDRP = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtEnrollment = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtEmployeeContribution = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtEmployerContribution = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
		}

		#endregion ActiveReports Designer generated code
	}
}
