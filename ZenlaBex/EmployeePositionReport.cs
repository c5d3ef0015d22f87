/*
 * Loads a report layout from an embedded resource and binds its three sections and their controls
 * by position. Its detail Format handler trims the start and stop date texts of each row to short
 * dates before the row prints. The six group header controls are bound in the same way, but only
 * the detail text boxes are changed at run time.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for EmployeePositionReport.
	/// </summary>
	public class EmployeePositionReport : ActiveReport
	{
		public EmployeePositionReport()
		{
			//
			// Required for designer support
			//
			InitializeReport();
		}

		#region ActiveReports Designer generated code
        private GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Label Label1 = null;
        private DataDynamics.ActiveReports.Label Label2 = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Label Label8 = null;
        private DataDynamics.ActiveReports.Label lblTitle = null;
        private Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtStartDate = null;
        private DataDynamics.ActiveReports.TextBox txtStopDate = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private DataDynamics.ActiveReports.TextBox TextBox6 = null;
        private GroupFooter GroupFooter1 = null;
		/// <summary>
		/// Runs for every detail row, after the row's bound values are in the text boxes and before
		/// they are laid out.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// The two dates are checked separately, so a row with an empty stop date keeps it
			// empty while its start date is still reformatted. Non-empty text that is not a date
			// makes DateTime.Parse throw.
			if(this.txtStartDate.Text != "")
				this.txtStartDate.Text = DateTime.Parse(this.txtStartDate.Text).ToShortDateString();

			if(this.txtStopDate.Text != "")
				this.txtStopDate.Text = DateTime.Parse(this.txtStopDate.Text).ToShortDateString();
				
		}

		public void InitializeReport()
		{
			// This must come before the lookups, which index into the sections and controls the
			// layout defines.
			this.LoadLayout(this.GetType(), "ZenlaBex.EmployeePositionReport.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			// The header indexes 0 to 5 and the detail indexes 0 to 3 follow the control order in
			// the layout resource. Changing that order there makes these casts fail or bind the
			// wrong control.
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[3]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.txtStartDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtStopDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

		#endregion
	}
}
