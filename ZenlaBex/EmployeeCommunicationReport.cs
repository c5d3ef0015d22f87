/*
 * Loads a report layout from an embedded resource, binds the section and control fields to the
 * objects that layout creates, and shortens the date text in each detail row before the row is
 * printed.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	public class EmployeeCommunicationReport : ActiveReport
	{
		/// <summary>
		/// Builds the layout immediately, so the fields are bound as soon as the report object
		/// exists.
		/// </summary>
		public EmployeeCommunicationReport()
		{
			//
			// Required for designer support
			//
			InitializeReport();
		}
		#region ActiveReports Designer generated code
        private GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Label lblTitle = null;
        private Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtDate = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private DataDynamics.ActiveReports.TextBox TextBox3 = null;
        private DataDynamics.ActiveReports.TextBox Category = null;
        private GroupFooter GroupFooter1 = null;
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
				
			// Empty text is skipped because DateTime.Parse throws on it. Any other text must parse
			// as a date, and it is rewritten with the current culture's short date pattern, which
			// drops any time part.
			if(txtDate.Text != "")
				txtDate.Text = DateTime.Parse(txtDate.Text).ToShortDateString();
		}

		public void InitializeReport()
		{
			// The layout has to load first because the lookups below read the sections and
			// controls it creates.
			this.LoadLayout(this.GetType(), "ZenlaBex.EmployeeCommunicationReport.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			// Controls are taken by position, so these casts rely on the control order in the
			// layout resource. Reordering the controls there breaks a cast or binds the wrong box.
			this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.Category = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
		#endregion
	}
}
