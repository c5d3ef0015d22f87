/*
 * Dialog for filtering a training summary report. ShowDialog copies the two exclusion flags and
 * the hour limits from the settings into the controls. UpdateReportSettings copies them back
 * before the base class fills in the column collections. OpenReport writes the limits, period and
 * exclusions straight into the public fields of the nested async query, then closes the form if
 * Run succeeds. WorkSafe queries the summary, builds a title and a comma-joined description from
 * those fields, and runs a matrix report with footer totals.
 */
namespace ZenlaBex {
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
	public class frmFilter_CRAE_TrainingSummary : frmFilter_CRAE_EducationBasis
	{
		private System.Windows.Forms.CheckBox chkExclude;
		protected System.Windows.Forms.DateTimePicker dtpExpiredBefore22;
		protected System.Windows.Forms.CheckBox chkExcludeExpired22;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Defaults.
		/// </summary>
		public frmFilter_CRAE_TrainingSummary()
		{
			InitializeComponent();
		}	
			
		/// <summary>
		/// Show this form as a modal dialog box.
		/// </summary>
		public void ShowDialog(
			System.Windows.Forms.IWin32Window owner,
			QuaroTo.Global global,
			TrainingSummaryReportSettings report)
		{
			chkExclude.Checked = report.ExcludeIncomplete;
			// The designer sets Checked to true before attaching the CheckedChanged handler, so
			// the picker starts enabled. Loading false here fires the handler and disables the
			// picker.
			chkExcludeExpired22.Checked = report.ExcludeExpired;
			SetLimits(report.HoursMin, report.HoursMax);

			// The settings keep only the checkbox; the cutoff date itself resets to today each
			// time the dialog opens.
			dtpExpiredBefore22.Value = DateTime.Today;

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
			TrainingSummaryReportSettings report = (TrainingSummaryReportSettings)m_oReport;

			report.ExcludeIncomplete = chkExclude.Checked;
			report.ExcludeExpired = chkExcludeExpired22.Checked;

			string tLimitLabel;
			decimal nMin;
			decimal nMax;
			// The label returned by GetLimits is not stored in the settings; OpenReport fetches it
			// again for the report description.
			GetLimits(out nMin, out nMax, out tLimitLabel);

			report.HoursMin = nMin;
			report.HoursMax = nMax;


			base.UpdateReportSettings(
				out reportColumns,
				out columnSelections);
		}

        /// <summary>
		/// Open a report as filtered and formatted on this form.
		/// </summary>
		protected override void OpenReport()
		{
			// This class gets data, formats it, previews
			// a report. This thread only builds up the params.
            AsyncQueryTrainingSummary async =
                new AsyncQueryTrainingSummary(
                this, m_oGlobal,
                (TrainingSummaryReportSettings)m_oReport,
                m_oReportColumns, m_oColumnSelections);

			// The out arguments write directly into the async object's public fields.
			GetLimits(out async.Min, out async.Max, out async.LimitLabel);

			// Get the time period.
            ctlPeriod.GetPeriod(out async.Start, out async.Stop);
            async.PeriodTitle = ctlPeriod.GetPeriodText(true);

			async.ExcludeIncomplete = chkExclude.Checked;

			// When unchecked, ExcludeExpired keeps its NullableDate.Null initializer, which
			// WorkSafe reads as no expiry exclusion.
			if (chkExcludeExpired22.Checked == true)
			{
				async.ExcludeExpired = new NullableDate(dtpExpiredBefore22.Value);
			}

            // This thread opens connection, gets data, formats, runs it.
            if (async.Run())
            {
				// If Run returns false the form stays open.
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
			this.chkExclude = new System.Windows.Forms.CheckBox();
			this.dtpExpiredBefore22 = new System.Windows.Forms.DateTimePicker();
			this.chkExcludeExpired22 = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// frmFilter_CRAE_EducationBasis
			groupBox1.Location = new System.Drawing.Point(8, 232);
			groupBox1.Size = new System.Drawing.Size(400, 128);
			groupBox1.TabIndex = 90;
			groupBox1.Visible = true;
			// 
			radLimitAll.Visible = true;
			radLimitGreater.Visible = true;
			radLimitLess.Visible = true;
			radLimitBetween.Visible = true;
			ctlGreater.Visible = true;
			ctlLess.Visible = true;
			ctlLo.Visible = true;
			label1.Visible = true;
			ctlHi.Visible = true;

            ctlPeriod.Size = new System.Drawing.Size(400, 128);
            ctlPeriod.LabelAll = "Include training for all dates";
            ctlPeriod.LabelPayroll = "Include training for payroll including";
            ctlPeriod.LabelPeriod = "Include training for";
            ctlPeriod.LabelRange = "Include training between";
            ctlPeriod.Title = "Include training completed between...";
            ctlPeriod.Visible = true;

            ctlPeople.Visible = true;
            lblSelectPeople.Visible = true;
            btnCancel.Location = new System.Drawing.Point(312, 544);
            btnCancel.Visible = true;
            btnPreview.Location = new System.Drawing.Point(208, 544);
            btnPreview.Visible = true;
			btnSave.Location = new System.Drawing.Point(8, 544);
            btnSave.Visible = true;

            ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 376);
            ctlReportColumnsSelected1.Size = new System.Drawing.Size(400, 72);
			ctlReportColumnsSelected1.Visible = true;

            ctlReportOutput1.Location = new System.Drawing.Point(8, 456);
            ctlReportOutput1.Size = new System.Drawing.Size(400, 80);
            ctlReportOutput1.Visible = true;

			// 
			// chkExclude
			// 
			this.chkExclude.Checked = true;
			this.chkExclude.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExclude.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExclude.Location = new System.Drawing.Point(8, 176);
			this.chkExclude.Name = "chkExclude";
			this.chkExclude.Size = new System.Drawing.Size(184, 24);
			this.chkExclude.TabIndex = 25;
			this.chkExclude.Text = "Exclude incomplete training";
			// 
			// dtpExpiredBefore22
			// 
			this.dtpExpiredBefore22.Location = new System.Drawing.Point(200, 200);
			this.dtpExpiredBefore22.Name = "dtpExpiredBefore22";
			this.dtpExpiredBefore22.TabIndex = 135;
			// 
			// chkExcludeExpired22
			// 
			this.chkExcludeExpired22.Checked = true;
			this.chkExcludeExpired22.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExcludeExpired22.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludeExpired22.Location = new System.Drawing.Point(8, 200);
			this.chkExcludeExpired22.Name = "chkExcludeExpired22";
			this.chkExcludeExpired22.Size = new System.Drawing.Size(192, 24);
			this.chkExcludeExpired22.TabIndex = 134;
			this.chkExcludeExpired22.Text = "Exclude training that expired before";
			this.chkExcludeExpired22.CheckedChanged += new System.EventHandler(this.chkExcludeExpired22_CheckedChanged);
			// 
			// frmFilter_CRAE_TrainingSummary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(418, 576);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.ctlReportOutput1);
			this.Controls.Add(this.ctlPeriod);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.ctlReportColumnsSelected1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.ctlPeople);
			this.Controls.Add(this.lblSelectPeople);
			this.Controls.Add(this.dtpExpiredBefore22);
			this.Controls.Add(this.chkExcludeExpired22);
			this.Controls.Add(this.chkExclude);
			this.Name = "frmFilter_CRAE_TrainingSummary";
			this.Text = "frmFilter_CRAE_TrainingSummary";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion InitializeComponent

		private void chkExcludeExpired22_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the cutoff picker enabled only while expired training is being excluded.
			dtpExpiredBefore22.Enabled = chkExcludeExpired22.Checked;
		}

		#region AsyncQueryAndRun...

		private class AsyncQueryTrainingSummary : AsyncQueryAndRunReport
		{
			public string PeriodTitle;
			public DateTime Start;
			public DateTime Stop;
			public decimal Min;
			public decimal Max;
			public string LimitLabel;
			public bool ExcludeIncomplete;
			/// <summary>
			/// Null here means expired training is not excluded.
			/// </summary>
			public NullableDate ExcludeExpired = NullableDate.Null;

			public AsyncQueryTrainingSummary(
				System.Windows.Forms.Form owner,
				Global global,
				TrainingSummaryReportSettings report,
				ReportColumnCollection reportColumns,
				ReportColumnSelections selections)
				: base(owner, global, report, reportColumns, selections)
			{
			}

			protected override ActiveReport WorkSafe()
			{
				string tReportName = m_oReport.Name;
				string tReportDesc = "";

				TrainingSummaryReportSettings report = (TrainingSummaryReportSettings)m_oReport;

				DataTable dt;
				
				using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					int nBatch = report.Filter.Batch(oConnection);

					// The query also fills m_fAuthorized through its out parameter.
					dt = WellaRia.PersonXTrainings.SummarizeAsTable(oConnection, nBatch,
						Start, Stop, Min, Max, 
						ExcludeIncomplete, ExcludeExpired,
						true, out m_fAuthorized);
				}
	
				if (dt.Rows.Count == 0)
				{
					return null; // caller checks
				}
					
				// For example, name "Training" with period "May" gives "Training May". With an
				// empty name, the title is just the period text.
				if (PeriodTitle.Length > 0)
				{
					if (tReportName.Length > 0)
						tReportName += " ";
					tReportName += PeriodTitle;
				}

				// No space is inserted after "Hours", so the limit label supplies its own spacing.
				if (LimitLabel.Length > 0)
				{
					tReportDesc += ", Hours" + LimitLabel;
				}

				// Each piece is prefixed with ", ". For example, with no limit, incomplete
				// excluded and a cutoff date, this builds ", Excluding Incomplete and Expired as
				// of " followed by the date.
				if (ExcludeIncomplete || ! ExcludeExpired.IsNull)
				{
					tReportDesc += ", Excluding ";
					if (ExcludeIncomplete)
						tReportDesc += "Incomplete ";
					if (! ExcludeExpired.IsNull)
					{
						if (ExcludeIncomplete)
							tReportDesc += "and ";
						tReportDesc += "Expired as of " + 
							ExcludeExpired.ToShortDateString("");
					}
				}

				// Removes the leading ", " of the first piece. A description that was never
				// extended stays empty.
				if (tReportDesc.Length >= 2)
					tReportDesc = tReportDesc.Substring(2);


				TorvaTor.rptMatrix rpt = new TorvaTor.rptMatrix();
			
				// The "Person" selection is given the three name columns before Run reads
				// m_oSelections.
				m_oSelections.InsureSelection("Person",
					m_oReportColumns,
					"Full Name", "First Name", "Last Name");
					
				// OR-ing in None leaves only the footer-with-totals flag set.
				rpt.Run(dt.DefaultView, tReportName, tReportDesc,
					WellaRia.LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals |
					WellaRia.LayoutColumnCollectionFlagEnum.None,
					m_oReportColumns,
					m_oSelections,
					0);

				return rpt;
			}
		}

		#endregion AsyncQueryAndRun...

	}
}
