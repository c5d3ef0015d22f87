/*
 * Runs the occurrences detail report, adding an occurrence-type dropdown and an include-expired
 * checkbox to the period dialog. ShowDialog fills the type list and loads both controls from the
 * OccurrencesReportSettings before opening the dialog. UpdateReportSettings writes them back and
 * then defers to the base class, which stores the period. OpenReport reads the period and passes
 * it to AsyncQueryAndRunOccurrencesD. Its WorkSafe method builds an OccurrenceFilter from the
 * stored settings, queries the rows, adds type and employee details to the subtitle, and renders a
 * matrix report with a footer.
 */
namespace ZenlaBex {
	using WelleFen;

	public class frmFilter_CRAP_OccurrenceD : ZenlaBex.frmFilter_CRAP {
		private System.Windows.Forms.CheckBox chkExpired;
		private System.Windows.Forms.Label label2;
		private SelriVel.ctlSelectOccurrenceType ctlTypeID;
		private System.ComponentModel.Container components = null;

		#region Constructor/Destructor/Private

		public frmFilter_CRAP_OccurrenceD() : base() {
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
			this.chkExpired = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectOccurrenceType();
			this.SuspendLayout();
			this.ctlPeriod.LabelAll = "Include time for all dates";
			this.ctlPeriod.LabelPayroll = "Include time for payroll including";
			this.ctlPeriod.LabelPeriod = "Include time for";
			this.ctlPeriod.LabelRange = "Include time between";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 72);
			this.ctlPeriod.Title = "Include time between...";
			this.ctlPeriod.Visible = true;
			this.ctlPeople.Size = new System.Drawing.Size(256, 24);
			this.ctlPeople.Visible = true;
			this.lblSelectPeople.Visible = true;
			this.btnCancel.Location = new System.Drawing.Point(304, 376);
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new System.Drawing.Point(200, 376);
			this.btnPreview.Visible = true;
			this.btnSave.Location = new System.Drawing.Point(8, 376);
			this.btnSave.Visible = true;
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 208);
			this.ctlReportColumnsSelected1.Visible = true;
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 288);
			this.ctlReportOutput1.Visible = true;
			this.chkExpired.Checked = true;
			this.chkExpired.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExpired.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExpired.Location = new System.Drawing.Point(224, 40);
			this.chkExpired.Name = "chkExpired";
			this.chkExpired.Size = new System.Drawing.Size(176, 24);
			this.chkExpired.TabIndex = 14;
			this.chkExpired.Text = "Include expired occurrences";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 21);
			this.label2.TabIndex = 12;
			this.label2.Text = "Type";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(40, 40);
			this.ctlTypeID.MaxDropDownItems = 8;
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(178, 21);
			this.ctlTypeID.TabIndex = 13;
			// 
			// frmFilter_CRAP_OccurrenceD
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkExpired,
																		  this.label2,
																		  this.ctlTypeID,
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRAP_OccurrenceD";
			this.Text = "Occurrences Detail";
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#endregion Constructor/Destructor/Private

		public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, WellaRia.OccurrencesReportSettings report) {
			ctlTypeID.Init(global);
			ctlTypeID.Requery("<All>");
			this.ctlTypeID.SelectedID = report.TypeID;
			this.chkExpired.Checked = report.IncludeExpired;
			// The base override throws ApplicationException unless report is a
			// ReportTemplate4EmployeesPeriod.
			this.OurShowDialog(owner, global, report);
		}

		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections) {
			WellaRia.OccurrencesReportSettings	rpt_USE	= (WellaRia.OccurrencesReportSettings)m_oReport;
			// CopyTo writes the selection into the report's existing TypeID object instead of
			// replacing that object.
			this.ctlTypeID.SelectedID.CopyTo(rpt_USE.TypeID);
			rpt_USE.IncludeExpired	= this.chkExpired.Checked;
			base.UpdateReportSettings(out reportColumns, out columnSelections);
		}

		#region OpenReport

		/// <summary>
		/// Holds the date range and period text captured when OpenReport ran; the type, expired
		/// flag and people filter come from the stored report settings.
		/// </summary>
		private class AsyncQueryAndRunOccurrencesD : ZenlaBex.AsyncQueryAndRunReport {
			string m_tPeriodTitle;
			System.DateTime m_dtStart;
			System.DateTime m_dtStop;
			public AsyncQueryAndRunOccurrencesD(System.Windows.Forms.Form owner, QuaroTo.Global global, WellaRia.OccurrencesReportSettings report, WellaRia.ReportColumnCollection reportColumns, WellaRia.ReportColumnSelections selections, System.DateTime start, System.DateTime stop, string periodTitle) : base(owner, global, report, reportColumns, selections) {
				m_oReport = report;
				m_dtStart = start;
				m_dtStop = stop;
				m_tPeriodTitle = periodTitle;
			}
			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe() {
				//fill the background data table second
				System.Data.DataTable oData;
				string tTitle = ((WellaRia.ReportTemplate3)m_oReport).Name;
				WellaRia.OccurrencesReportSettings rpt_USE = (WellaRia.OccurrencesReportSettings)m_oReport;

				WellaRia.OccurrenceFilter filter = new WellaRia.OccurrenceFilter();
				filter.Employees	= rpt_USE.Filter;
				filter.DayMin = m_dtStart;
				filter.DayMax = m_dtStop;
				filter.TypeID		= rpt_USE.TypeID;
				// When expired occurrences are excluded, ExpiresMin is set to the day after today;
				// when they are included, ExpiresMin is left unset.
				if(!rpt_USE.IncludeExpired) {
					filter.ExpiresMin = System.DateTime.Today.AddDays(1);
				}
				// A local copy is used, so appending type and employee text never changes the
				// field.
				string tPeriodTitle = m_tPeriodTitle;

				//build the Data Table
				using(System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection()) {
					// The query also reports, through m_fAuthorized, whether the user is
					// authorized.
					oData = filter.ListAsTableV129 (conn, out m_fAuthorized);
					// Parts are joined with ";". For example, period P, type T and employee E give
					// "P;Type=T;Employee=E", and an empty period gives "Type=T;Employee=E".
					if(!filter.TypeID.IsNull) {
						if(tPeriodTitle != "") {
							tPeriodTitle += ";";
						}
						tPeriodTitle += "Type=" + WellaRia.OccurrenceTypes.GetTypeFromTypeID (conn, filter.TypeID.ID);
					}
					// The employee part is added only when the people filter names one specific
					// employee ID.
					if(!filter.Employees.EmployeeID.IsNull) {
						if(tPeriodTitle != "") {
							tPeriodTitle += ";";
						}
						tPeriodTitle += "Employee=" + WellaRia.People.GetFullNameFromPersonID (conn, filter.Employees.EmployeeID.ID);
					}
				}
				// With no rows, no report is built and null is returned.
				if(oData.Rows.Count == 0) {
					return null;
				}

				//build the report
				m_oSelections.InsureSelection("List As", m_oReportColumns, "Exceptions");
				// Unlike the compensation report, which uses Default, this layout requests a
				// footer.
				WellaRia.LayoutColumnsFlagEnum flags = WellaRia.LayoutColumnsFlagEnum.Footer;
				TorvaTor.rptMatrix oRpt = new TorvaTor.rptMatrix();
				// The report name becomes the title and the assembled period, type and employee
				// text becomes the subtitle.
				oRpt.Run(oData.DefaultView, tTitle, tPeriodTitle, flags, m_oReportColumns, m_oSelections, 0f);
				return oRpt;
			}
		} //end of AsyncQueryAndRunOccurrencesD
		/// <summary>
		/// Unlike the compensation dialog, this runs without checking for a selected person, since
		/// the people filter defines who is included.
		/// </summary>
		protected override void OpenReport() {
			//extract the extra settings from the dialog
			System.DateTime dtStart;
			System.DateTime dtStop;
			ctlPeriod.GetPeriod(out dtStart, out dtStop);
			string tPeriodTitle = ctlPeriod.GetPeriodText(true);
			WellaRia.OccurrencesReportSettings report = (WellaRia.OccurrencesReportSettings)m_oReport;
			AsyncQueryAndRunOccurrencesD oQRun = new AsyncQueryAndRunOccurrencesD(this, m_oGlobal, report, m_oReportColumns, m_oColumnSelections, dtStart, dtStop, tPeriodTitle);
			//use oQRun to do all the work
			if(oQRun.Run()) {
				//switch focus to the report, and close the dialog
				this.Close();
			}
		}

		#endregion OpenReport
	}
}
