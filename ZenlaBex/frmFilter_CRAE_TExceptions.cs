/*
 * Dialog for filtering a timecard exceptions report. ShowDialog loads the exception checklist from
 * the saved mask, then hands off to OurShowDialog. UpdateReportSettings writes the checklist's
 * mask back into the settings object before the base class fills in the column collections.
 * OpenReport reads the period from ctlPeriod and passes it, with those collections, to the nested
 * runner. The form closes when Run returns true. The runner's WorkSafe queries the exceptions and
 * builds a matrix report, or returns null when no rows match.
 */
namespace ZenlaBex
{
	using System;
	using System.Data;
	using System.Data.Sql;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;

	using WelleFen;
	using QuaroTo;
	using WellaRia;
	using TorvaTor;
	using SelriVel;
	using DataDynamics.ActiveReports;

	/// <summary>
	/// Report Filter form.
	/// </summary>
	public class frmFilter_CRAE_TExceptions : frmFilter_CRAE
	{
		private SelriVel.ctlListExceptions ctlListExceptions1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Defaults.
        /// </summary>
        public frmFilter_CRAE_TExceptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show this form as a modal dialog box.
        /// </summary>
        public void ShowDialog(
			System.Windows.Forms.IWin32Window owner,
			QuaroTo.Global global,
			TExceptionsReportSettings report)
        {
			// The control is given the global object first; Requery then lists the exceptions
			// checked against the mask stored in the settings.
			ctlListExceptions1.Init(global);
			ctlListExceptions1.Requery(report.ExceptionMaskFilter);

            OurShowDialog(owner, global, report);
        }

		/// <summary>
		/// Update fields in our derived report settings object
		/// that are displayed in this form.
		/// Inheritors should call this method then update any
		/// fields in the derived report class.
		/// </summary>
		protected override void UpdateReportSettings(
				out ReportColumnCollection reportColumns,
				out ReportColumnSelections columnSelections)
		{
			// The cast throws InvalidCastException if m_oReport holds any other settings type.
			TExceptionsReportSettings report = (TExceptionsReportSettings)m_oReport;

			// The mask is stored before the base call, so the settings object already reflects the
			// checklist when the base class runs.
			report.ExceptionMaskFilter = ctlListExceptions1.GetMask();

			base.UpdateReportSettings(
				out reportColumns,
				out columnSelections);
		}

		/// <summary>
		/// Override this method to open the
		/// derived report selected.
		/// </summary>
		protected override void OpenReport()
		{
			// Get the time period.
			DateTime dtStart;
			DateTime dtStop;
			// Both dates come back through out parameters. The text from GetPeriodText(true) is
			// appended to the report name in WorkSafe.
			ctlPeriod.GetPeriod(out dtStart, out dtStop);

			string tPeriodTitle = ctlPeriod.GetPeriodText(true);

			// Start an AsyncQuery to do all of the SQL work.
			AsyncQueryAndRunExceptions runner =
				new AsyncQueryAndRunExceptions(
					this,
					m_oGlobal,
					(TExceptionsReportSettings)m_oReport,
					m_oReportColumns,
					m_oColumnSelections,
					dtStart, dtStop,
					tPeriodTitle);

			// Close this window if we successfully started it.
			if (runner.Run())
			{
				// When Run returns false the form stays open, so the user can change the filter
				// and try again.
				this.Close();
			}
		}

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#endregion clean up

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.ctlListExceptions1 = new SelriVel.ctlListExceptions();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// frmFilter_CRAE
			ctlPeriod.LabelAll = "Include time for all dates";
			ctlPeriod.LabelPayroll = "Include time for payroll including";
			ctlPeriod.LabelPeriod = "Include time for";
			ctlPeriod.LabelRange = "Include time between";
			ctlPeriod.Location = new System.Drawing.Point(320, 40);
			ctlPeriod.Title = "Include time between...";
			ctlPeriod.Visible = true;
			ctlPeople.Location = new System.Drawing.Point(456, 8);
			ctlPeople.Size = new System.Drawing.Size(256, 24);
			ctlPeople.Visible = true;
			lblSelectPeople.Location = new System.Drawing.Point(320, 8);
			lblSelectPeople.Visible = true;
			btnCancel.Location = new System.Drawing.Point(616, 344);
			btnCancel.Visible = true;
			btnPreview.Location = new System.Drawing.Point(512, 344);
			btnPreview.Visible = true;
			btnSave.Location = new System.Drawing.Point(320, 344);
			btnSave.Visible = true;
			ctlReportColumnsSelected1.Location = new System.Drawing.Point(320, 176);
			ctlReportColumnsSelected1.Visible = true;
			ctlReportOutput1.Location = new System.Drawing.Point(320, 256);
			ctlReportOutput1.Visible = true;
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
			// frmFilter_CRAE_TExceptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(722, 376);
			this.Controls.Add(this.ctlReportOutput1);
			this.Controls.Add(this.ctlPeriod);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.ctlReportColumnsSelected1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.ctlPeople);
			this.Controls.Add(this.lblSelectPeople);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ctlListExceptions1);
			this.Name = "frmFilter_CRAE_TExceptions";
			this.Text = "Timecard Exceptions";
			this.ResumeLayout(false);

		}
		#endregion InitializeComponent
    
		#region AsyncQueryAndRun...

		private class AsyncQueryAndRunExceptions : AsyncQueryAndRunReport
		{
			private string m_tPeriodTitle;
			private DateTime m_dtStart;
			private DateTime m_dtStop;

			public AsyncQueryAndRunExceptions(
				System.Windows.Forms.Form owner,
				Global global,
				TExceptionsReportSettings report,
				ReportColumnCollection reportColumns,
				ReportColumnSelections selections,
				DateTime start, DateTime stop,
				string periodTitle)
				: base(owner, global, report, reportColumns, selections)
			{
				m_oReport = report;
				m_dtStart = start;
				m_dtStop = stop;
				m_tPeriodTitle = periodTitle;
			}

			/// <summary>
			/// Runs the query and the report layout; the name suggests it runs off the form's
			/// thread, but nothing here shows that.
			/// </summary>
			protected override ActiveReport WorkSafe()
			{
				string tReportName = m_oReport.Name;

				TExceptionsReportSettings report =
					(TExceptionsReportSettings)m_oReport;

				DataTable dt;
				
				// The connection lives only for the batch lookup and the query. The DataTable is
				// used after the using block disposes the connection.
				using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					// The batch number is produced from the report's filter on this same
					// connection and then limits the exceptions query.
					int nBatch = report.Filter.Batch(oConnection);

					dt = WellaRia.EmployeeTimes.
						ListExceptionsAsTable(oConnection, nBatch,
						                      m_dtStart, m_dtStop,
						                      report.ExceptionMaskFilter);
				}

				// The separator is always added; for example, name "Exceptions" with period "Week
				// 3" gives "Exceptions Week 3".
				tReportName += " " + m_tPeriodTitle;

				if (dt.Rows.Count == 0)
				{
					return null; // caller checks
				}
					
				TorvaTor.rptMatrix rpt = new TorvaTor.rptMatrix();
			
				// The "List As" selection is given the "Exceptions" column before Run reads
				// m_oSelections.
				m_oSelections.InsureSelection("List As",
					m_oReportColumns, "Exceptions");
					
				// No description and no layout flags are passed.
				rpt.Run(dt.DefaultView, tReportName, "",
					LayoutColumnCollectionFlagEnum.None,
					m_oReportColumns,
					m_oSelections,
					0);

				return rpt;
			}
		}
		
		#endregion AysncQueryAndRun...
	}
}
