/*
 * Shows a filter dialog for an employee-course report, split into "Simple" and "Advanced" tabs.
 * ShowDialog fills the course checklist and the expiration date from the saved settings, then
 * moves the inherited filter controls into the Simple tab at runtime before opening.
 * UpdateReportSettings writes the course choice and the expiration date back. OpenReport reads the
 * period and passes it through the constructor of a nested query object. That object's WorkSafe
 * method builds an EmployeeCourseFilter, resolves the employee and course batches on one
 * connection, lists the rows and lays them out with a matrix report.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ZenlaBex
{
	public class frmFilter_CRAE_ECourses : frmFilter_CRAE
	{
		/// <summary>
		/// The period and its title are fixed at construction and kept in private fields, so each
		/// instance serves one run.
		/// </summary>
		private class AsyncQueryAndRunECourses : AsyncQueryAndRunReport
		{
			private string m_tPeriodTitle;
			private DateTime m_dtStart;
			private DateTime m_dtStop;
			public AsyncQueryAndRunECourses(Form owner, QuaroTo.Global global, WellaRia.EmployeeCourseReportSettings report, WellaRia.ReportColumnCollection reportColumns, WellaRia.ReportColumnSelections selections, 
				DateTime start, DateTime stop, string periodTitle) 
				: base(owner, global, report, reportColumns, selections)
			{
				m_oReport = report;
				m_dtStart = start;
				m_dtStop = stop;
				m_tPeriodTitle = periodTitle;
			}
			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				DataTable dtResults;
				string title = m_oReport.Name;
				WellaRia.EmployeeCourseReportSettings report = (WellaRia.EmployeeCourseReportSettings)(m_oReport);
				WellaRia.EmployeeCourseFilter filter = new WellaRia.EmployeeCourseFilter();
				filter.CompletedStart = m_dtStart;
				filter.CompletedStop = m_dtStop;
				filter.ExpiredReference = report.ExpiresAsOf;
				filter.Flags = 
					WellaRia.EmployeeCourseFilterFlagEnum.ListExtendedPersonColumnsInOtherRecordset |
					WellaRia.EmployeeCourseFilterFlagEnum.None | 
					WellaRia.EmployeeCourseFilterFlagEnum.None;
				// The employee name is joined with ";" only when the period title is non-empty.
				// For example, "P" becomes "P;Employee=Name", and "" becomes "Employee=Name".
				string extraTitle = m_tPeriodTitle;
				using (System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection())
				{
					// Both batches are prepared inside the same using block, so they share the
					// connection that ListAsTable queries. The course batch is prepared only when
					// not all courses are chosen; otherwise CourseBatchID keeps its default.
					filter.EmployeeBatchID.ID = report.Filter.Batch(conn);
					if (!report.AllCourses)
						filter.CourseBatchID.ID = WellaRia.Batches.Prepare(conn, report.Courses);
					if (!report.Filter.EmployeeID.IsNull)
					{
						if (extraTitle != "")
							extraTitle += ";";
						extraTitle += "Employee=" + WellaRia.People.GetFullNameFromPersonID(conn, report.Filter.EmployeeID.ID);
					}
					dtResults = filter.ListAsTable(conn);

				}
				// With no rows, null is returned and no report is built.
				if (dtResults.Rows.Count == 0)
					return null;
				m_oSelections.InsureSelection("Employee", m_oReportColumns, new string[0] {});
				TorvaTor.rptMatrix rpt = new TorvaTor.rptMatrix();
				{
					WellaRia.LayoutColumnCollectionFlagEnum rptFlags = WellaRia.LayoutColumnCollectionFlagEnum.AllowResizeOfReport;
					// The totals footer is added only when there is more than one row. The
					// Employee group header also needs filter.EmployeeID to be non-null.
					if (dtResults.Rows.Count > 1)
					{
						rptFlags |= WellaRia.LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals;
						if (!filter.EmployeeID.IsNull)
						{
							rptFlags |= WellaRia.LayoutColumnCollectionFlagEnum.None;
							rpt.AddGroupHeader("EmployeeID", "Employee");
						}
					}
					rpt.Run(dtResults.DefaultView, title, extraTitle, rptFlags, 
						m_oReportColumns, m_oSelections);
					return rpt;
				}
			}
		}
		#region Designer Stuff
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label label1;
		protected SelriVel.ctlCheckCourses ctlCourses;
		protected System.Windows.Forms.DateTimePicker dtpExpired;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpSimple;
		private System.Windows.Forms.TabPage tabPage2;

		#region Constructors
		public frmFilter_CRAE_ECourses()
		{
			InitializeComponent();
		}
		#endregion
		#region Show
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, WellaRia.EmployeeCourseReportSettings report)
		{
			// Init runs before Requery. Requery takes no arguments when all courses are chosen and
			// the saved course list otherwise.
			ctlCourses.Init(global);
			if (report.AllCourses)
				ctlCourses.Requery();
			else
				ctlCourses.Requery(report.Courses);
			dtpExpired.Value = report.ExpiresAsOf;
			// The controls are copied into an ArrayList first, because the loop removes items from
			// this.Controls. Buttons and tabControl1 stay on the form, and every other non-null
			// control is moved into the Simple tab.
			ArrayList list = new ArrayList(this.Controls);
			list.AddRange(new Control[] { this.lblSelectPeople, this.ctlPeople, this.ctlPeriod });
			foreach (Control ctrl in list)
			{
				if (ctrl != null && !(ctrl is Button) && ctrl != tabControl1)
				{
					this.Controls.Remove(ctrl);
					this.tpSimple.Controls.Add(ctrl);
				}
			}
			OurShowDialog(owner, global, report);
		}
		#endregion
		/// <summary>
		/// The checklist state, the course IDs and the picker date are saved before the base class
		/// writes the column settings.
		/// </summary>
		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections)
		{
			WellaRia.EmployeeCourseReportSettings report = (WellaRia.EmployeeCourseReportSettings)(m_oReport);
			report.AllCourses = ctlCourses.AreAllCoursesSelected();
			report.Courses = ctlCourses.GetCourseIDs();
			report.ExpiresAsOf = dtpExpired.Value;
			base.UpdateReportSettings(out reportColumns, out columnSelections);
		}
		protected override void OpenReport()
		{
			DateTime start, stop;
			// The period is read when the report opens and is passed to the query object by value.
			ctlPeriod.GetPeriod(out start, out stop);
			string periodTitle = ctlPeriod.GetPeriodText(true);
			AsyncQueryAndRunECourses airbag = new AsyncQueryAndRunECourses(this, m_oGlobal, (WellaRia.EmployeeCourseReportSettings)m_oReport, 
				m_oReportColumns, m_oColumnSelections, start, stop, periodTitle);
			// The form closes only when Run returns true.
			if (airbag.Run()) 
				Close();
		}
		#region Designer Generated Code
		/// <summary>
		/// The Advanced tab holds the course checklist, the expiration picker and their labels. The
		/// inherited controls are placed here and then moved into the Simple tab when ShowDialog
		/// runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlCourses = new SelriVel.ctlCheckCourses();
			this.dtpExpired = new System.Windows.Forms.DateTimePicker();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpSimple = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(8, 56);
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Location = new System.Drawing.Point(144, 0);
			this.ctlPeople.Visible = true;
			// 
			// lblSelectPeople
			// 
			this.lblSelectPeople.Location = new System.Drawing.Point(8, 0);
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(432, 448);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPreview.Location = new System.Drawing.Point(328, 448);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSave.Location = new System.Drawing.Point(8, 448);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 192);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 272);
			this.ctlReportOutput1.Visible = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 20);
			this.label2.TabIndex = 134;
			this.label2.Text = "Show expirations as of";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 132;
			this.label1.Text = "Include Courses";
			// 
			// ctlCourses
			// 
			this.ctlCourses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlCourses.Location = new System.Drawing.Point(8, 56);
			this.ctlCourses.Name = "ctlCourses";
			this.ctlCourses.Size = new System.Drawing.Size(392, 280);
			this.ctlCourses.TabIndex = 133;
			// 
			// dtpExpired
			// 
			this.dtpExpired.Location = new System.Drawing.Point(128, 8);
			this.dtpExpired.Name = "dtpExpired";
			this.dtpExpired.TabIndex = 131;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.tpSimple,
																					   this.tabPage2});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(520, 432);
			this.tabControl1.TabIndex = 135;
			// 
			// tpSimple
			// 
			this.tpSimple.Location = new System.Drawing.Point(4, 22);
			this.tpSimple.Name = "tpSimple";
			this.tpSimple.Size = new System.Drawing.Size(512, 406);
			this.tpSimple.TabIndex = 0;
			this.tpSimple.Text = "Simple";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlCourses,
																				   this.dtpExpired,
																				   this.label2,
																				   this.label1});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(408, 342);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Advanced";
			// 
			// frmFilter_CRAE_ECourses
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(538, 480);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople,
																		  this.tabControl1});
			this.Name = "frmFilter_CRAE_ECourses";
			this.Text = "frmFilter_CRAE_ECourses";
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
