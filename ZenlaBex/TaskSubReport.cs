/*
 * Renders the task list placed inside the combined task and reminder report. The constructor loads
 * an embedded layout, binds section and control fields by index, and sets landscape page settings.
 * The detail Format handler rewrites two date fields on every row. The parent report creates an
 * instance and assigns its DataSource, so this class has no Run method of its own.
 */
using System;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using ADONET = System.Data;

namespace ZenlaBex
{
	public class TaskSubReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;

		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox txtDue = null;
		private DataDynamics.ActiveReports.TextBox TextBox3 = null;
		private DataDynamics.ActiveReports.TextBox TextBox4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox5 = null;
		private DataDynamics.ActiveReports.TextBox TextBox6 = null;
		private DataDynamics.ActiveReports.TextBox txtCreated = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public TaskSubReport()
		{
			InitializeReport();
			// Page settings are applied after the layout loads, so they replace the layout's
			// values. They are the same margins and landscape orientation the parent report sets.
			this.PageSettings.Margins.Bottom = .5F;
			this.PageSettings.Margins.Top = .5F;
			this.PageSettings.Margins.Left = .75F;
			this.PageSettings.Margins.Right = .75F;
			this.PageSettings.MirrorMargins = true;
			this.PageSettings.Orientation=DataDynamics.ActiveReports.Document.PageOrientation.Landscape ;
		}
		/// <summary>
		/// Fires for each detail row before it is drawn. Controls are picked by the Name they carry
		/// from the layout, not through the txtDue and txtCreated fields, so renaming a control in
		/// the layout stops its reformatting.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			foreach(DataDynamics.ActiveReports.ARControl c in this.Detail.Controls)
			{
				if(c is DataDynamics.ActiveReports.TextBox)
				{
					DataDynamics.ActiveReports.TextBox txt=(DataDynamics.ActiveReports.TextBox)c;
					if(txt != null)
					{
						if(txt.Name=="txtDue"|| txt.Name=="txtCreated")
						{
							// Empty text is left as it is. Non-empty text is parsed by
							// DateTime.Parse under the current culture and rewritten as a short
							// date, which drops any time of day. Text that cannot be parsed makes
							// DateTime.Parse throw FormatException.
							if(txt.Text.Length>0)
							{
								txt.Text	 = System.DateTime.Parse(txt.Text).ToShortDateString();
							}
						}
					}
				}
			}
		}

		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.TaskSubReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// The column labels and rule line sit in the report header rather than the page
			// header, so they print once at the top of the subreport instead of on every page.
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[2]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[3]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[4]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[5]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[6]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[7]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.ReportHeader.Controls[8]));
			// Detail controls are taken by index, with txtDue second and txtCreated seventh in the
			// layout's order. Detail_Format finds these two by Name instead.
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtDue = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.TextBox6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.txtCreated = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			// Attach report events.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

	}
}
