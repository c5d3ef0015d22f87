/*
 * A second filter dialog runs a timecard exceptions report. ShowDialog loads the exception list
 * control and ticks it from the saved mask. UpdateReportSettings writes the ticked mask back into
 * the settings before the base class reads the columns. OpenReport reads the chosen period and
 * passes the settings to a nested runner, which lists the exceptions for the filtered batch and
 * lays them out with the stored column selections.
 */
namespace ZenlaBex
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;

	public class frmFilter_CRAP_TExceptions : frmFilter_CRAP
	{
		private SelriVel.ctlListExceptions ctlListExceptions1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilter_CRAP_TExceptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, TExceptionsReportSettings report)
		{
			this.ctlListExceptions1.Init(global);
			
			// Pre-ticks the exceptions that the saved mask includes, so that reopening the dialog
			// shows the earlier choice.
			this.ctlListExceptions1.Requery(report.ExceptionMaskFilter);

			OurShowDialog(owner, global, report);
		}

		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections)
		{
			TExceptionsReportSettings report = (TExceptionsReportSettings) m_oReport;
			
			// The mask is read from the control on each update, so the settings reflect the ticks
			// at that moment.
			report.ExceptionMaskFilter = this.ctlListExceptions1.GetMask();

			base.UpdateReportSettings (out reportColumns, out columnSelections);
		}
		
		protected override void OpenReport()
		{
			DateTime start, stop;

			ctlPeriod.GetPeriod(out start, out stop);

			string pText = this.ctlPeriod.GetPeriodText(true);

			AsyncQueryAndRunExceptions runner = new AsyncQueryAndRunExceptions(this, m_oGlobal, (TExceptionsReportSettings)m_oReport, m_oReportColumns,  m_oColumnSelections, start, stop, pText);
			
			if (runner.Run())
			{
				Close();
			}
		}

		
		/// <summary>
		/// Keeps the period text and date range, which WorkSafe needs after the form hands over the
		/// work.
		/// </summary>
		private class AsyncQueryAndRunExceptions : AsyncQueryAndRunReport
		{
			private string m_tPeriodTitle;
			private DateTime m_dtStart;
			private DateTime m_dtStop;	

			public AsyncQueryAndRunExceptions(Form owner, Global global, TExceptionsReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections, DateTime start, DateTime stop, string periodTitle) : base (owner, global, report, reportColumns, selections)
			{
				m_oReport = report;	

				this.m_dtStart = start;
				this.m_dtStop = stop;
				m_tPeriodTitle = periodTitle;
			}
		
			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe() 
			{
				//CURRENTLY cnnects to the database through this.global
				//continues work and return reports
				string title = m_oReport.Name;
				
				TExceptionsReportSettings report = (TExceptionsReportSettings) m_oReport;

				DataTable table;

				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					int batch = report.Filter.Batch(cn);

					// The exception mask from the settings limits which exceptions are listed
					// within the batch and the dates.
					table = EmployeeTimes.ListExceptionsAsTable(cn, batch, m_dtStart, m_dtStop,  report.ExceptionMaskFilter);
				}

				// The period text is appended with no separator, so the title is the report name
				// followed directly by that text.
				title = title + m_tPeriodTitle;

				// With no rows, null is returned and no report is built.
				if (table.Rows.Count == 0)
				{
					return null;
				}

				// Supplies "Exceptions" as the default for the "List As" selection before the
				// matrix reads the selections.
				m_oSelections.InsureSelection("List As", m_oReportColumns,  new string[] {"Exceptions"});
				
				TorvaTor.rptMatrix rpt = new TorvaTor.rptMatrix();
				
				// Unlike the punch analysis report, the layout here comes from the column
				// collection and selections, not from a custom layout delegate.
				rpt.Run(table.DefaultView, title, "", LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals,  m_oReportColumns,  m_oSelections, 0);

				return rpt;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlListExceptions1 = new SelriVel.ctlListExceptions();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include time for all dates";
			this.ctlPeriod.LabelPayroll = "Include time for payroll including";
			this.ctlPeriod.LabelPeriod = "Include time for";
			this.ctlPeriod.LabelRange = "Include time between";
			this.ctlPeriod.Location = new System.Drawing.Point(320, 40);
			this.ctlPeriod.Title = "Include time between...";
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Location = new System.Drawing.Point(456, 8);
			this.ctlPeople.Size = new System.Drawing.Size(256, 24);
			this.ctlPeople.Visible = true;
			this.lblSelectPeople.Location = new System.Drawing.Point(320, 8);
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(616, 344);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(512, 344);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(320, 344);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(320, 176);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(320, 256);
			this.ctlReportOutput1.Visible = true;
			// 
			// ctlListExceptions1
			// 
			this.ctlListExceptions1.Location = new System.Drawing.Point(8, 24);
			this.ctlListExceptions1.Name = "ctlListExceptions1";
			this.ctlListExceptions1.Size = new System.Drawing.Size(296, 304);
			this.ctlListExceptions1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Check exceptions to include...";
			// 
			// frmFilter_CRAP_TExceptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(722, 376);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlReportOutput1,
				this.ctlPeriod,
				this.btnSave,
				this.ctlReportColumnsSelected1,
				this.btnPreview,
				this.btnCancel,
				this.ctlPeople,
				this.lblSelectPeople,
				this.label1,
				this.ctlListExceptions1});
			this.Name = "frmFilter_CRAP_TExceptions";
			this.Text = "Timecard Exceptions";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
