/*
 * Builds and shows a consolidated leave report, with two filter layouts chosen by the server
 * version. The older layout picks a single as-of date. The newer one offers a period picker and a
 * check box to exclude employees with no used leave. ShowDialog reads the server version and
 * payroll start dates on one connection, loads the saved settings into the controls, and then
 * shows the base dialog. OpenReport turns the controls into a date range and leave type for a
 * nested runner. UpdateReportSettings writes the same choices back into the settings. The runner
 * totals leave for the filtered batch and renders a matrix titled with the leave type's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Viewer;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using SelriVel;
using GalneTec;

namespace ZenlaBex
{
	public class frmFilter_CRA_ConsolidatedLeave : frmFilter_CRA
	{
		private System.Windows.Forms.Label label2;
		private SelriVel.ctlSelectLeaveType ctlTypeID;
		protected ctlFilterList ctlPeriod;
		private System.Windows.Forms.DateTimePicker dtAsOf;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel pnlOld;
		private System.Windows.Forms.Panel pnlNew;
		private System.Windows.Forms.CheckBox chkExcludeNoUsed;

		/// <summary>
		/// Payroll start dates around today; they map a period option to a date when the dialog
		/// opens and map a date back to an option when settings are saved.
		/// </summary>
		private System.DateTime[] m_oPayrollStartingDates;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilter_CRA_ConsolidatedLeave()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//--------
		/// <summary>The company and report are reinserted if
		/// the dialogs are called up within an endless loop.</summary>
		//--------
		public void ShowDialog(IWin32Window owner, Global global, WellaRia.CLeaveReportSettings report)
		{
			int version;
			using(SqlConnection oConn = global.OpenConnection())
			{
				version = Company.GetServerVersion(oConn);
				m_oPayrollStartingDates = Company.SelectPayrollRanges(oConn, DateTime.Today,
					1, 1).ToStartArray();
			}
			// Only one panel is visible, and both sit at the same spot. Later code reads
			// pnlOld.Visible to choose between the old and new paths.
			pnlOld.Visible = version <= 150;
			pnlNew.Visible = version > 150;

			// Settings without a standard period fall back to this month.
			SelectedPeriodStandard p = report.Period as SelectedPeriodStandard;
			if (p == null)
				p = new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth);
			
			// The as-of date starts as the first day of the saved period, not its end.
			dtAsOf.Value = Periods.GetPeriodFromOption(m_oPayrollStartingDates,
				p.SelectedStandardOption, global.CompanySettings.FirstWeekDay).Start;//V1
			// Tests one bit of the saved flags, so any other bits set there do not affect the
			// check box.
			chkExcludeNoUsed.Checked = (report.FlagsLeave & LeaveSummaryOptionEnum.ExcludeEmployeesWithNoUsedLeave) != 0;
			this.ctlPeriod.Init(global, p);
			ctlTypeID.Init(global.ConnectionString);
			// Requery follows Init because it needs the connection string set by Init.
			ctlTypeID.Requery();
			base.OurShowDialog(owner, global, report);

			return;
		}

		protected override void OpenReport()
		{
			WellaRia.CLeaveReportSettings pReport = (WellaRia.CLeaveReportSettings)m_oReport;
			LeaveSummaryOptionEnum flags = (chkExcludeNoUsed.Checked)
				? LeaveSummaryOptionEnum.ExcludeEmployeesWithNoUsedLeave
				: LeaveSummaryOptionEnum.None;//V1
			DateTime start, stop;
			if (this.pnlOld.Visible)
			{
				// With MinValue as the start, the old layout totals all leave up to the as-of
				// date.
				start = DateTime.MinValue;
				stop = dtAsOf.Value;
			}
			else
				this.ctlPeriod.GetPeriod(out start, out stop);

			// The selected leave type is used later for its TypeID and Type, so a type must be
			// selected before Preview runs.
			AsyncQueryAndRunConsolidatedLeave rep = new AsyncQueryAndRunConsolidatedLeave(
				this, this.m_oGlobal, pReport, this.m_oReportColumns, this.m_oColumnSelections,
				start, stop, this.ctlTypeID.SelectedType, flags);

			if (rep.Run() == true)
				Close();

			return;
		}

		protected override void UpdateReportSettings(out ReportColumnCollection reportColumns,
			out ReportColumnSelections columnSelections)
		{
			WellaRia.CLeaveReportSettings report = (WellaRia.CLeaveReportSettings)m_oReport;
			if (this.pnlOld.Visible)
			{
				// The as-of date is stored as a period option, defaulting to this month. The exact
				// date picked is not saved, only the option it falls in.
				PeriodOptionEnum options = Periods.GetPeriodOptionEnumFromDate(
					this.m_oPayrollStartingDates, this.dtAsOf.Value,
					m_oGlobal.CompanySettings.FirstWeekDay, PeriodOptionEnum.ThisMonth);//V1
				report.Period = new SelectedPeriodStandard(options);
			}
			else
				report.Period = this.ctlPeriod.SelectedPeriod;

			// Also reads SelectedType, so saving needs a selected leave type.
			report.TypeID = ctlTypeID.SelectedType.TypeID;
			report.FlagsLeave = (chkExcludeNoUsed.Checked)
				? LeaveSummaryOptionEnum.ExcludeEmployeesWithNoUsedLeave
				: LeaveSummaryOptionEnum.None;//V1

			// Runs after this form's fields are set, so the base update sees the new period, type
			// and flags.
			base.UpdateReportSettings(out reportColumns, out columnSelections);

			return;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		//--------
		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		//--------
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
			this.chkExcludeNoUsed = new System.Windows.Forms.CheckBox();
			this.ctlPeriod = new ctlFilterList();
			this.dtAsOf = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlOld = new System.Windows.Forms.Panel();
			this.pnlNew = new System.Windows.Forms.Panel();
			this.pnlOld.SuspendLayout();
			this.pnlNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeople
			// 
			this.ctlPeople.Visible = true;
			// 
			// lblSelectPeople
			// 
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(336, 400);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(232, 400);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 400);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 232);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 312);
			this.ctlReportOutput1.Visible = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 21);
			this.label2.TabIndex = 20;
			this.label2.Text = "Type of Leave";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.Location = new System.Drawing.Point(144, 40);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(192, 21);
			this.ctlTypeID.TabIndex = 21;
			// 
			// chkExcludeNoUsed
			// 
			this.chkExcludeNoUsed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludeNoUsed.Location = new System.Drawing.Point(0, 136);
			this.chkExcludeNoUsed.Name = "chkExcludeNoUsed";
			this.chkExcludeNoUsed.Size = new System.Drawing.Size(272, 24);
			this.chkExcludeNoUsed.TabIndex = 131;
			this.chkExcludeNoUsed.Text = "Exclude employees with no used leave";
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Total all used leave";
			this.ctlPeriod.LabelPayroll = "Total leave for payroll including";
			this.ctlPeriod.LabelPeriod = "Total leave for";
			this.ctlPeriod.LabelRange = "Total leave between";
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
			this.ctlPeriod.TabIndex = 132;
			this.ctlPeriod.Title = "Total leave used between...";
			// 
			// dtAsOf
			// 
			this.dtAsOf.CustomFormat = "";
			this.dtAsOf.Location = new System.Drawing.Point(136, 0);
			this.dtAsOf.Name = "dtAsOf";
			this.dtAsOf.Size = new System.Drawing.Size(192, 20);
			this.dtAsOf.TabIndex = 35;
			this.dtAsOf.Value = new System.DateTime(2010, 4, 14, 12, 33, 22, 812);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 21);
			this.label1.TabIndex = 30;
			this.label1.Text = "Summarize Leave as of";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlOld
			// 
			this.pnlOld.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.dtAsOf,
																				 this.label1});
			this.pnlOld.Location = new System.Drawing.Point(8, 64);
			this.pnlOld.Name = "pnlOld";
			this.pnlOld.Size = new System.Drawing.Size(424, 24);
			this.pnlOld.TabIndex = 30;
			// 
			// pnlNew
			// 
			this.pnlNew.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.chkExcludeNoUsed,
																				 this.ctlPeriod});
			this.pnlNew.Location = new System.Drawing.Point(8, 64);
			this.pnlNew.Name = "pnlNew";
			this.pnlNew.Size = new System.Drawing.Size(424, 160);
			this.pnlNew.TabIndex = 40;
			this.pnlNew.Visible = false;
			// 
			// frmFilter_CRA_ConsolidatedLeave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 432);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlOld,
																		  this.ctlReportOutput1,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople,
																		  this.label2,
																		  this.ctlTypeID,
																		  this.pnlNew});
			this.Name = "frmFilter_CRA_ConsolidatedLeave";
			this.Text = "frmFilter_CRA_ConsolidatedLeave";
			this.pnlOld.ResumeLayout(false);
			this.pnlNew.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>Ideally should only run the report; however, it currently
		/// handles selecting data, too.</summary>
		private class AsyncQueryAndRunConsolidatedLeave : AsyncQueryAndRunReport
		{
			/// <summary>
			/// Copies of the form's choices taken when the runner is built; WorkSafe reads these
			/// and never the controls.
			/// </summary>
			private DateTime m_dtStart;
			private DateTime m_dtStop;
			private WellaRia.LeaveTypeX m_oType;
			private LeaveSummaryOptionEnum m_iFlags;


			#region AsyncQueryAndRun Members
			//--------
			public AsyncQueryAndRunConsolidatedLeave(Form owner, Global global,
				WellaRia.CLeaveReportSettings report, WellaRia.ReportColumnCollection reportColumns,
				ReportColumnSelections selections, DateTime start, DateTime stop,
				WellaRia.LeaveTypeX type, LeaveSummaryOptionEnum flags)
				: base(owner, global, report, reportColumns, selections)
			{
				this.m_dtStart = start;
				this.m_dtStop = stop;
				this.m_oType = type;
				this.m_iFlags = flags;
				return;
			}

			protected override ActiveReport WorkSafe()
			{
				DataTable table = null;
				String chosenBy = "";
				WellaRia.CLeaveReportSettings report = (WellaRia.CLeaveReportSettings)m_oReport;

				bool overlap;
				using(SqlConnection oSql = this.m_oGlobal.OpenConnection())
				{
					//Do this because things can get a bit slow
					int batch = report.Filter.Batch(oSql);

					// Totals used leave of one type for the batch between the two dates; the
					// authorization output is never read here.
					table = WellaRia.EmployeeLeaves.SummarizeLeaveForBatchAsTableV29(oSql, batch,
						m_dtStart, m_dtStop, m_oType.TypeID, m_iFlags, out overlap);

					chosenBy = report.Filter.GetDescriptions(oSql, m_oGlobal.LabelHash,
						FilterCriteriaEmployeeDescriptionOptionEnum.None);
				}

				// With no rows, null is returned and the title and description are not built.
				if (table.Rows.Count == 0)
					return null;

				// Puts the type name in the title: a name "Summary of One Type of Leave" with type
				// "Sick" becomes "Summary of Sick". Names without that phrase stay as they are.
				string sName = report.Name.Replace("One Type of Leave", this.m_oType.Type);
				m_oSelections.InsureSelection("Employee", m_oReportColumns,
					"List As", "Initials", "Last Name", "Full Name");//V1

				// The semicolon goes in only when the filter already has a description. Otherwise
				// the text begins with "Date=".
				if (chosenBy.Length > 0)
					chosenBy += @";";
				// In the old layout the range starts at DateTime.MinValue, and that value is what
				// gets formatted here.
				chosenBy += @"Date=" + NullableDate.FormatDateRange(m_dtStart, m_dtStop, DateFormat.Numeric);
				chosenBy += @";Type=" + this.m_oType.Type;

				// The matrix gets the default view of the summary table and the title with the
				// type name in it.
				rptMatrix rpt = new rptMatrix();
				rpt.Run(table.DefaultView, sName, chosenBy,
					LayoutColumnCollectionFlagEnum.AllowResizeOfReport, this.m_oReportColumns,
					m_oSelections, 0); //V1

				return rpt;
			}

			#endregion
		}
	}
}
