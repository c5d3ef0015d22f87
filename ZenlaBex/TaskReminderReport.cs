/*
 * Combines a task subreport and a reminder subreport in one landscape report. Run attaches a
 * subreport only for a table that has rows and collapses the other to zero height. When neither
 * table has rows it skips rendering altogether and signals this through IsEmptyReport. The page
 * footer's Format handler stamps the current date on each page.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using ADONET= System.Data;

namespace ZenlaBex
{
	public class TaskReminderReport : DataDynamics.ActiveReports.ActiveReport
	{
		public TaskReminderReport()
		{
			// This call is required by the Designer.
			InitializeReport();
			this.PageSettings.Margins.Bottom = .5F;
			this.PageSettings.Margins.Top = .5F;
			this.PageSettings.Margins.Left = .75F;
			this.PageSettings.Margins.Right = .75F;
			this.PageSettings.MirrorMargins = true;
			this.PageSettings.Orientation=DataDynamics.ActiveReports.Document.PageOrientation.Landscape ;
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}

		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.SubReport TaskSubReport = null;
		private DataDynamics.ActiveReports.SubReport ReminderSubReport = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;

		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		/// <summary>
		/// Set only by Run when both tables are empty. In that case Run returns without calling the
		/// engine, so callers read this flag afterwards to learn that nothing was rendered.
		/// </summary>
		public bool IsEmptyReport=false;
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.TaskReminderReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.TaskSubReport = ((DataDynamics.ActiveReports.SubReport)(this.Detail.Controls[0]));
			this.ReminderSubReport = ((DataDynamics.ActiveReports.SubReport)(this.Detail.Controls[1]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			// Attach report events.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		/// <summary>
		/// TaskTable's row count is read directly, so it must not be null. ReminderTable may be
		/// null, and is then treated as empty.
		/// </summary>
		public void Run(ADONET.DataTable TaskTable,ADONET.DataTable ReminderTable)
		{

			if(TaskTable.Rows.Count>0)
			{
				// A fresh TaskSubReport is created per call and given the table as its data
				// source. The layout's subreport control renders it inside the detail section.
				this.TaskSubReport.Report=new TaskSubReport();
				this.TaskSubReport.Report.DataSource=TaskTable;
			}
			else
			{
				// Zero height hides the empty task area. It is also the marker that the reminder
				// branch below checks.
				this.TaskSubReport.Height=0;

			}

			if(ReminderTable!=null  && ReminderTable.Rows.Count>0)
			{
				this.ReminderSubReport.Report=new ReminderSubReport();
				this.ReminderSubReport.Report.DataSource=ReminderTable;
			}
			else
			{
				// Reached when reminders are empty. If tasks were empty too, the report is flagged
				// and not run; otherwise only the reminder area is collapsed and rendering goes
				// ahead.
				if (this.TaskSubReport.Height == 0)
				{
					this.IsEmptyReport=true;
					return;
				}
				else 
				{
					this.ReminderSubReport.Height =0;
				}
			}

			this.Run();


		}

	}
}
