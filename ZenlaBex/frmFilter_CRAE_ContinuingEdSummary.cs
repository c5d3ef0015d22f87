/*
 * Shows a filter dialog for a continuing-education credit summary report. ShowDialog loads the
 * report's saved credit limits into the limit controls before the dialog opens, and
 * UpdateReportSettings writes them back. OpenReport copies the limits, the limit label, the period
 * dates and the period text into a nested query object. Its WorkSafe method opens one connection,
 * resolves the person batch, summarizes credits into a table and lays the table out with a matrix
 * report.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ZenlaBex
{
	public class frmFilter_CRAE_ContinuingEdSummary : frmFilter_CRAE_EducationBasis
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// WorkSafe reads the public fields, so OpenReport must set all of them before calling Run;
		/// PeriodTitle and LimitLabel are read through Length, so neither may be null.
		/// </summary>
		private class AsyncQueryContinuingEdSummary : AsyncQueryAndRunReport
		{
			public string PeriodTitle;
			public DateTime Start;
			public DateTime Stop;
			public decimal Min;
			public decimal Max;
			public string LimitLabel;
			public AsyncQueryContinuingEdSummary(Form owner, QuaroTo.Global global, WellaRia.ContinuingEdReportSettings report, WellaRia.ReportColumnCollection reportColumns, WellaRia.ReportColumnSelections selections) : 
				base(owner, global, report, reportColumns, selections)
			{ }
			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				DataTable table;
				string title = m_oReport.Name;
				WellaRia.ContinuingEdReportSettings report = (WellaRia.ContinuingEdReportSettings)(m_oReport);
				using (System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection())
				{
					int batch = report.Filter.Batch(conn);
					table = WellaRia.PersonXEducationContinuings.SummarizeAsTable(conn, batch, Start, Stop, Min, Max, true, out m_fAuthorized);
				}

				// The comma goes in only when both parts are present. For example, name "Summary",
				// period "P" and label "X" give "Summary P, CreditsX"; with no period the result
				// is "Summary CreditsX".
				bool addCommaSpace = false;
				if (PeriodTitle.Length > 0)
				{
					title += " " + PeriodTitle;
					addCommaSpace = true;
				}
				if (LimitLabel.Length > 0)
				{
					if (addCommaSpace)
						title += ",";
					title += " Credits" + LimitLabel;
				}

				// An empty result returns null before the column selections change or any report
				// is built.
				if (table.Rows.Count == 0)
					return null;
				m_oSelections.InsureSelection("Person", m_oReportColumns, "Full Name", "First Name", "Last Name");

				TorvaTor.rptMatrix rpt = new TorvaTor.rptMatrix();
				rpt.Run(table.DefaultView, title, "", 
					WellaRia.LayoutColumnCollectionFlagEnum.None | 
					WellaRia.LayoutColumnCollectionFlagEnum.AllowResizeOfReport | 
					WellaRia.LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals  , 
					m_oReportColumns, m_oSelections);

				return rpt;
			}
		}
		public frmFilter_CRAE_ContinuingEdSummary()
		{
			InitializeComponent();
		}
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, WellaRia.ContinuingEdReportSettings report)
		{
			// The limits are loaded before OurShowDialog so that the controls show the saved
			// values when the dialog opens.
			SetLimits(report.CreditsMin, report.CreditsMax);
			OurShowDialog(owner, global, report);
		}
		#region Window/Web Form Designer generated code
		#endregion
		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections)
		{
			WellaRia.ContinuingEdReportSettings report = (WellaRia.ContinuingEdReportSettings)(m_oReport);
			string unused;
			decimal min, max;
			// Only the numeric bounds are saved; the label from GetLimits is discarded.
			GetLimits(out min, out max, out unused);
			report.CreditsMin = min;
			report.CreditsMax = max;
			base.UpdateReportSettings(out reportColumns, out columnSelections);
		}
		protected override void OpenReport()
		{
			AsyncQueryContinuingEdSummary airbag = new AsyncQueryContinuingEdSummary(this, m_oGlobal, (WellaRia.ContinuingEdReportSettings)m_oReport, 
				m_oReportColumns, m_oColumnSelections);
			// The out arguments write straight into the query object's public fields.
			GetLimits(out airbag.Min, out airbag.Max, out airbag.LimitLabel);
			ctlPeriod.GetPeriod(out airbag.Start, out airbag.Stop);
			airbag.PeriodTitle = ctlPeriod.GetPeriodText(true);
			// The form closes only when Run returns true; otherwise it stays open.
			if (airbag.Run()) 
				Close();
		
		}
		#region Dispose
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
		#region InitializeComponent
		/// <summary>
		/// Only repositions, resizes, relabels and shows controls inherited from the base form; no
		/// new controls are created here.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Size = new System.Drawing.Size(408, 128);
			this.groupBox1.Text = "Include people with total credits...";
			this.groupBox1.Visible = true;
			// 
			// ctlHi
			// 
			this.ctlHi.Location = new System.Drawing.Point(224, 96);
			this.ctlHi.Visible = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(200, 96);
			this.label1.Visible = true;
			// 
			// ctlLo
			// 
			this.ctlLo.Location = new System.Drawing.Point(136, 96);
			this.ctlLo.Visible = true;
			// 
			// ctlLess
			// 
			this.ctlLess.Location = new System.Drawing.Point(104, 72);
			this.ctlLess.Visible = true;
			// 
			// ctlGreater
			// 
			this.ctlGreater.Location = new System.Drawing.Point(104, 48);
			this.ctlGreater.Visible = true;
			// 
			// radLimitBetween
			// 
			this.radLimitBetween.Size = new System.Drawing.Size(128, 24);
			this.radLimitBetween.Text = "Total credits between";
			this.radLimitBetween.Visible = true;
			// 
			// radLimitLess
			// 
			this.radLimitLess.Size = new System.Drawing.Size(96, 24);
			this.radLimitLess.Text = "Total credits <";
			this.radLimitLess.Visible = true;
			// 
			// radLimitGreater
			// 
			this.radLimitGreater.Size = new System.Drawing.Size(96, 24);
			this.radLimitGreater.Text = "Total credits >=";
			this.radLimitGreater.Visible = true;
			// 
			// radLimitAll
			// 
			this.radLimitAll.Text = "Include all selected people regardless of total credits";
			this.radLimitAll.Visible = true;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include continuing education for all dates";
			this.ctlPeriod.LabelPayroll = "Include education for payroll including";
			this.ctlPeriod.LabelPeriod = "Include education for";
			this.ctlPeriod.LabelRange = "Include education between";
			this.ctlPeriod.Size = new System.Drawing.Size(408, 128);
			this.ctlPeriod.Title = "Include continuing education between...";
			this.ctlPeriod.Visible = true;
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
			this.btnCancel.Location = new System.Drawing.Point(320, 488);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(216, 488);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 488);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 320);
			this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(408, 72);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 400);
			this.ctlReportOutput1.Size = new System.Drawing.Size(408, 80);
			this.ctlReportOutput1.Visible = true;
			// 
			// frmFilter_CRAE_ContinuingEdSummary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(426, 520);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRAE_ContinuingEdSummary";
			this.Text = "frmFilter_CRAE_ContinuingEdSummary";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
