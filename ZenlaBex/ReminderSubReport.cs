/*
 * Renders a reminder list from an embedded layout, with column labels in the report header and
 * four text boxes per detail row. The constructor binds the layout first and then runs the shared
 * header setup with no date label. As each detail row is formatted, its handler rewrites the
 * due-date text box as a short date string.
 */
namespace ZenlaBex {
	#region Using directives

using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

	#endregion

	public class ReminderSubReport : ActiveReport 	{
		private ReportHeader ReportHeader = null;
		private Label lblReportHeader = null;
		private Label Label4 = null;
		private Line Line1 = null;
		private Label Label3 = null;
		private Label Label2 = null;
		private Label Label1 = null;
		private PageHeader PageHeader = null;
		private Detail Detail = null;
		private TextBox TextBox1 = null;
		private TextBox TextBox3 = null;
		private TextBox txtDue = null;
		private TextBox TextBox4 = null;
		private PageFooter PageFooter = null;
		private ReportFooter ReportFooter = null;

		public ReminderSubReport() {
			this.InitializeReport();
			TorvaTor.rptMatrix.InitReportHeaders(this, null, true);
		}

		private void Detail_Format(object sender, System.EventArgs eArgs) {
			// Every control in the detail section is checked, and the due-date box is found by its
			// Name rather than through the txtDue field.
			foreach (DataDynamics.ActiveReports.ARControl control in this.Detail.Controls) 
				if (control is DataDynamics.ActiveReports.TextBox) {
					DataDynamics.ActiveReports.TextBox textBox = (DataDynamics.ActiveReports.TextBox)control;
					// Empty text is left unchanged. Non-empty text is parsed with DateTime.Parse
					// under the current culture, and text that cannot be parsed throws
					// FormatException during rendering.
					if (textBox != null && textBox.Name == "txtDue" && textBox.Text.Length > 0)
						textBox.Text = DateTime.Parse(textBox.Text).ToShortDateString();
				}
		}

		#region ActiveReports Designer generated code


		/// <summary>
		/// Fields are bound by control index within each section, so the order of controls in the
		/// layout must match these indexes.
		/// </summary>
		public void InitializeReport() {
			this.LoadLayout(this.GetType(), "ZenlaBex.ReminderSubReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((Label)(this.ReportHeader.Controls[0]));
			this.Label4 = ((Label)(this.ReportHeader.Controls[1]));
			this.Line1 = ((Line)(this.ReportHeader.Controls[2]));
			this.Label3 = ((Label)(this.ReportHeader.Controls[3]));
			this.Label2 = ((Label)(this.ReportHeader.Controls[4]));
			this.Label1 = ((Label)(this.ReportHeader.Controls[5]));
			this.TextBox1 = ((TextBox)(this.Detail.Controls[0]));
			this.TextBox3 = ((TextBox)(this.Detail.Controls[1]));
			this.txtDue = ((TextBox)(this.Detail.Controls[2]));
			this.TextBox4 = ((TextBox)(this.Detail.Controls[3]));
			// Hooking Format here makes the date rewrite run once for each detail row as it is
			// laid out.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
		#endregion
	}
}
