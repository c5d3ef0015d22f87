namespace ZenlaBex {
	using System;

	using WelleFen;
	using QuaroTo;
	using WellaRia;

	/// <summary>
	/// Report Filter form.
	/// </summary>
	public class frmFilter_CRP : frmFilter_CR
	{
		/// <summary>
		/// Our period selector
		/// </summary>
		protected ctlFilterList ctlPeriod;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Defaults.
		/// </summary>
		public frmFilter_CRP()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Override this method to insure that the
		/// controls are initialized from fields
		/// derived from the Report and Metrics classes.
		/// </summary>
		protected override void OurShowDialog(
			System.Windows.Forms.IWin32Window owner,
			Global global,
			WellaRia.ReportTemplate4 report)
		{
			Debug.AssertIfNull(global, "global");
			Debug.AssertIfNull(report, "report");

            // Only settings that derive from ReportTemplate4Period have a period to load, so any
            // other type fails at once with a clear message.
            ReportTemplate4Period period = report as ReportTemplate4Period;

            if (period == null)
                throw new System.ApplicationException("report must be inherited from ReportTemplate4Period");

			// The period selector is filled before the base dialog is shown, so it opens on the
			// saved period.
			ctlPeriod.Init(global, period.Period);
				
			base.OurShowDialog(owner, global, report);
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
            ReportTemplate4Period report = (ReportTemplate4Period)m_oReport;

            // The chosen period is written back before the base class updates the shared settings,
            // in the order the summary asks inheritors to follow.
            report.Period = ctlPeriod.SelectedPeriod;

			base.UpdateReportSettings(
				out reportColumns,
				out columnSelections);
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
		/// <summary>
		/// The inherited buttons and column panels are moved down to make room for the period
		/// selector at the top of the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlPeriod = new ctlFilterList();
			this.SuspendLayout();

			// frmFilter_CR
			btnCancel.Location = new System.Drawing.Point(304, 312);
			btnCancel.Visible = true;
			btnPreview.Location = new System.Drawing.Point(200, 312);
			btnPreview.Visible = true;
			btnSave.Location = new System.Drawing.Point(8, 312);
			btnSave.Visible = true;
			ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 144);
			ctlReportColumnsSelected1.Size = new System.Drawing.Size(392, 72);
			ctlReportColumnsSelected1.Visible = true;
			ctlReportOutput1.Location = new System.Drawing.Point(8, 224);
			ctlReportOutput1.Size = new System.Drawing.Size(392, 80);
			ctlReportOutput1.Visible = true;

			// ctlPeriod
			this.ctlPeriod.LabelAll = "List history for all dates";
			this.ctlPeriod.LabelPayroll = "List history for payroll including";
			this.ctlPeriod.LabelPeriod = "List history for";
			this.ctlPeriod.LabelRange = "List history between";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 8);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
			this.ctlPeriod.TabIndex = 5;
			this.ctlPeriod.Title = "List history between...";
			//
			// frmFilter_CRP
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 344);
			this.Controls.Add(this.ctlReportOutput1);
			this.Controls.Add(this.ctlPeriod);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.ctlReportColumnsSelected1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Name = "frmFilter_CRP";
			this.Text = "frmFilter_CRP";
			this.ResumeLayout(false);

		}
		#endregion InitializeComponent
	}
}
