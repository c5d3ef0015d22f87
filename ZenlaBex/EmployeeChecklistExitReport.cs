/*
 * An exit-checklist report whose layout comes from an embedded layout resource. Its controls are
 * bound by position within their sections. Its only logic is reducing the detail date to a short
 * date for each row.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for Employee_Checklist_Exit.
	/// </summary>
	public class EmployeeChecklistExitReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Assigned in InitializeReport by control index, so the order of controls in the layout
		/// must match these assignments.
		/// </summary>
		private GroupHeader GroupHeader1 = null;
		private Label Label2 = null;
		private Label Label3 = null;
		private Line Line1 = null;
		private Label lblTitle = null;
		private Detail Detail = null;
		private TextBox txtDate = null;
		private TextBox TextBox2 = null;
		private GroupFooter GroupFooter1 = null;
		public EmployeeChecklistExitReport()
		{
			//
			// Required for ActiveReports Designer support
			//
			InitializeReport();
		}
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// An empty date is left blank. Any other text must parse as a date, or DateTime.Parse
			// throws.
			if (this.txtDate.Text != "")
			{
				this.txtDate.Text = DateTime.Parse(this.txtDate.Text).ToShortDateString();
			}
		}

		public void InitializeReport()
		{
			// Runs from the constructor. The layout resource must hold the section names and
			// control order used below.
			this.LoadLayout(this.GetType(), "ZenlaBex.EmployeeChecklistExitReport.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[2]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
	}
}
