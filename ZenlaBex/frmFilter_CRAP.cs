/*
 * Adds a period picker to the inherited report filter dialog and moves the inherited buttons and
 * column controls below it. OurShowDialog accepts only a ReportTemplate4EmployeesPeriod, loads
 * that report's period and people filter into the two controls, and then hands off to the base
 * implementation. UpdateReportSettings does the reverse: it writes the chosen period back to the
 * stored report before the base class gathers the column settings.
 */
namespace ZenlaBex {
	using WelleFen;

	public class frmFilter_CRAP : ZenlaBex.frmFilter_CRA {
		protected ZenlaBex.ctlFilterList ctlPeriod;
		private System.ComponentModel.Container components = null;

		#region Constructor/Destructor/Private

		/// <summary>
		/// InitializeComponent sets properties on inherited controls such as ctlPeople and btnSave,
		/// so those fields must already be set by the base constructor.
		/// </summary>
		public frmFilter_CRAP() : base() {
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
		this.ctlPeriod = new ZenlaBex.ctlFilterList();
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
		this.btnCancel.Location = new System.Drawing.Point(304, 344);
		this.btnCancel.Visible = true;
		// 
		// btnPreview
		// 
		this.btnPreview.Location = new System.Drawing.Point(200, 344);
		this.btnPreview.Visible = true;
		// 
		// btnSave
		// 
		this.btnSave.Location = new System.Drawing.Point(8, 344);
		this.btnSave.Visible = true;
		// 
		// ctlReportColumnsSelected1
		// 
		this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 176);
		this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(392, 72);
		this.ctlReportColumnsSelected1.Visible = true;
		// 
		// ctlReportOutput1
		// 
		this.ctlReportOutput1.Location = new System.Drawing.Point(8, 256);
		this.ctlReportOutput1.Size = new System.Drawing.Size(392, 80);
		this.ctlReportOutput1.Visible = true;
		// 
		// ctlPeriod
		// 
		this.ctlPeriod.LabelAll = "List history for all dates";
		this.ctlPeriod.LabelPayroll = "List history for payroll including";
		this.ctlPeriod.LabelPeriod = "List history for";
		this.ctlPeriod.LabelRange = "List history between";
		this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
		this.ctlPeriod.Name = "ctlPeriod";
		this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
		this.ctlPeriod.TabIndex = 20;
		this.ctlPeriod.Title = "List history between...";
		// 
		// frmFilter_CRAP
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(410, 376);
		this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	  this.ctlReportOutput1,
																	  this.ctlPeriod,
																	  this.btnSave,
																	  this.ctlReportColumnsSelected1,
																	  this.btnPreview,
																	  this.btnCancel,
																	  this.ctlPeople,
																	  this.lblSelectPeople});
		this.Name = "frmFilter_CRAP";
		this.Text = "frmFilter_CRAP";
		this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#endregion Constructor/Destructor/Private


		#region OurShowDialog, UpdateReportSettings, OpenReport

		protected override void OurShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, WellaRia.ReportTemplate4 report) {

			WelleFen.Debug.AssertIfNull(global, "global");
			WelleFen.Debug.AssertIfNull(report, "report");
			// The "as" cast yields null rather than throwing, so a report of any other type
			// reaches the ApplicationException below.
			WellaRia.ReportTemplate4EmployeesPeriod reportPeriod = report as WellaRia.ReportTemplate4EmployeesPeriod;
			if(reportPeriod == null) {
				throw new System.ApplicationException("report must be inherited from ReportTemplate4EmployeesPeriod");
			}

			// Both controls are loaded from the report before control passes to the base
			// implementation.
			ctlPeriod.Init(global, reportPeriod.Period);
			ctlPeople.Init(global, reportPeriod.Filter);

			base.OurShowDialog (owner, global, report);
		}

		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections) {

			// A direct cast, so a report of the wrong type throws InvalidCastException here.
			WellaRia.ReportTemplate4EmployeesPeriod rpt_USE = (WellaRia.ReportTemplate4EmployeesPeriod)m_oReport;

			// The period is written before the base call, so the report already holds it when the
			// base class updates the rest.
			rpt_USE.Period = ctlPeriod.SelectedPeriod;

			base.UpdateReportSettings (out reportColumns, out columnSelections);
		}

		#endregion OurShowDialog, UpdateReportSettings, OpenReport
	}
}
