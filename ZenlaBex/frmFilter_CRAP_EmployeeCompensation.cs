/*
 * Runs the employee compensation report, either for one chosen employee or for a filtered group of
 * employees. ShowDialog loads the employee picker, reads the server version to decide whether
 * group mode is offered, can switch into it, and then opens the dialog. ToggleMany switches
 * between the single-employee panel and the people selector. OpenReport checks that an employee is
 * chosen, reads the period, and passes a snapshot of these values to AsyncQueryAndRunEC. Its
 * WorkSafe method queries either the batch or the one employee and builds a matrix report; the
 * dialog closes only when Run returns true.
 */
namespace ZenlaBex {
	using WelleFen;

	public class frmFilter_CRAP_EmployeeCompensation : ZenlaBex.frmFilter_CRAP {
		protected SelriVel.ctlSelectPerson ctlEmployeeID;
		protected System.Windows.Forms.Label label3;
		private System.Windows.Forms.LinkLabel lnkReportMany;
		private System.Windows.Forms.Panel pnlSelectEmployee;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// False means single-employee mode, which matches the designer layout: the employee panel
		/// is shown and the people selector is hidden.
		/// </summary>
		private bool m_fMany = false;

		#region Constructor/Destructor/Private

		public frmFilter_CRAP_EmployeeCompensation() : base() {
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
			this.lnkReportMany = new System.Windows.Forms.LinkLabel();
			this.pnlSelectEmployee = new System.Windows.Forms.Panel();
			this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlSelectEmployee.SuspendLayout();
			this.SuspendLayout();
			this.ctlPeriod.Location = new System.Drawing.Point(8, 72);
			this.ctlPeriod.Visible = true;
			this.ctlPeople.Size = new System.Drawing.Size(256, 24);
			this.ctlPeople.Visible = false;
			this.lblSelectPeople.Visible = false;
			this.btnCancel.Location = new System.Drawing.Point(304, 376);
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new System.Drawing.Point(200, 376);
			this.btnPreview.Visible = true;
			this.btnSave.Location = new System.Drawing.Point(8, 376);
			this.btnSave.Visible = true;
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 208);
			this.ctlReportColumnsSelected1.Visible = true;
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 288);
			this.ctlReportOutput1.Size = new System.Drawing.Size(392, 80);
			this.ctlReportOutput1.Visible = true;
			// 
			// lnkReportMany
			// 
			this.lnkReportMany.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
			this.lnkReportMany.Name = "lnkReportMany";
			this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
			this.lnkReportMany.TabIndex = 15;
			this.lnkReportMany.TabStop = true;
			this.lnkReportMany.Text = "Click here to run this report for many employees.";
			this.lnkReportMany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkReportMany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
			// 
			// pnlSelectEmployee
			// 
			this.pnlSelectEmployee.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.label3,
																							this.ctlEmployeeID});
			this.pnlSelectEmployee.Location = new System.Drawing.Point(8, 8);
			this.pnlSelectEmployee.Name = "pnlSelectEmployee";
			this.pnlSelectEmployee.Size = new System.Drawing.Size(392, 24);
			this.pnlSelectEmployee.TabIndex = 13;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Location = new System.Drawing.Point(64, 0);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.Size = new System.Drawing.Size(200, 22);
			this.ctlEmployeeID.TabIndex = 132;
			// 
			// label3
			// 
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 22);
			this.label3.TabIndex = 131;
			this.label3.Text = "Employee";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilter_CRAP_EmployeeCompensation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.lnkReportMany,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.pnlSelectEmployee,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRAP_EmployeeCompensation";
			this.Text = "frmFilter_CRAP_EmployeeCompensation";
			this.pnlSelectEmployee.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#endregion Constructor/Destructor/Private

		public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, WellaRia.EmployeeCompensationReportSettings report, bool manyEmployees) {
			System.Data.SqlClient.SqlConnection conn;
			ctlEmployeeID.Init(global, true);
			// The picker starts on the employee ID already stored in the report's filter.
			ctlEmployeeID.Requery(report.Filter.EmployeeID, WellaRia.SelectPersonOptionEnum.ShowAll);
			int version;
			// The connection is used only to read the server version and is disposed at the end of
			// the using block.
			using(conn = global.OpenConnection()) {
				version = WellaRia.Company.GetServerVersion(conn);
			}
			// Group mode is offered only when the server version is 109 or higher; a version of
			// 108 disables the link.
			this.lnkReportMany.Enabled = (version >= 109);
			// A request for many employees is ignored when the link is disabled, so the dialog
			// stays in single-employee mode.
			if(manyEmployees && this.lnkReportMany.Enabled) {
				ToggleMany();
			}
			// The base override throws ApplicationException unless report is a
			// ReportTemplate4EmployeesPeriod.
			this.OurShowDialog(owner, global, report);
		}

		#region Event Handlers

		private void lnkReportMany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			ToggleMany();
		}

		#endregion	Event Handlers

		/// <summary>
		/// Each call inverts the mode, so two calls return the dialog to its previous state.
		/// </summary>
		private void ToggleMany() {
			m_fMany = !m_fMany;
			this.pnlSelectEmployee.Visible = !m_fMany;
			this.ctlPeople.Visible = m_fMany;
			this.lblSelectPeople.Visible = m_fMany;
			// For example, after switching to many the link reads "Click here to run this report
			// for one employee.", which offers the way back.
			this.lnkReportMany.Text = "Click here to run this report for " + (m_fMany ? "one employee." : "many employees.");
		}

		#region OpenReport

		/// <summary>
		/// Captures the mode, date range, employee ID and period text when constructed, so WorkSafe
		/// works from those values and not from the dialog's controls.
		/// </summary>
		private class AsyncQueryAndRunEC : ZenlaBex.AsyncQueryAndRunReport {
			private bool m_fMany;
			private System.DateTime m_dtStart;
			private System.DateTime m_dtStop;
			private int m_iEmployeeID;
			private string m_tPeriodTitle;
			public AsyncQueryAndRunEC(System.Windows.Forms.Form owner, QuaroTo.Global global, WellaRia.EmployeeCompensationReportSettings report, WellaRia.ReportColumnCollection reportColumns, WellaRia.ReportColumnSelections selections, bool many, System.DateTime start, System.DateTime stop, int employeeID, string periodTitle) : base(owner, global, report, reportColumns, selections) {
				m_fMany = many;
				m_dtStart = start;
				m_dtStop = stop;
				m_iEmployeeID = employeeID;
				m_tPeriodTitle = periodTitle;
			}
			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe() {
				//fill the background data table second
				System.Data.DataTable oData;
				string tTitle = ((WellaRia.ReportTemplate3)m_oReport).Name;
				WellaRia.EmployeeCompensationReportSettings rpt_USE = (WellaRia.EmployeeCompensationReportSettings)m_oReport;

				//build the Data Table
				using(System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection()) {
					// Group mode turns the people filter into a batch number on this connection
					// and lists compensation for that batch within the date range.
					if(m_fMany) {
						int iBatch = rpt_USE.Filter.Batch(conn);
						using(System.Data.IDataReader reader = WellaRia.EmployeeCompensations.ListAsDataReader2 (conn, iBatch, m_dtStart, m_dtStop)) {
							oData = WelleFen.Data.ConvertDataReaderToDataTable(reader);
						}
					} else {
						// For name N, person P and period text T, the title becomes "N, P,T"; with
						// empty T it is "N, P". In group mode it is simply "NT".
						string tPerson = WellaRia.People.GetFullNameFromPersonID(conn, m_iEmployeeID);
						tTitle = tTitle + ", " + tPerson;
						if(m_tPeriodTitle.Length > 0) {
							tTitle = tTitle + ',';
						}
						using(System.Data.IDataReader reader = WellaRia.EmployeeCompensations.ListAsDataReader(conn, m_iEmployeeID, m_dtStart, m_dtStop)) {
							oData = WelleFen.Data.ConvertDataReaderToDataTable(reader);
						}
					}
				}
				tTitle = tTitle + m_tPeriodTitle;

				// With no rows, no report is built and null is returned.
				if(oData.Rows.Count == 0) {
					return null;
				}

				//build the report
				m_oSelections.InsureSelection("List As", m_oReportColumns, "Initials", "Last Name", "Full Name");
				TorvaTor.rptMatrix oRpt = new TorvaTor.rptMatrix();
				// The subtitle is empty because the period text is already part of the title.
				oRpt.Run(oData.DefaultView, tTitle, "", WellaRia.LayoutColumnsFlagEnum.Default, m_oReportColumns, m_oSelections, 0f);
				return oRpt;
			}
		} //end of AsyncQueryAndRunEC
		protected override void OpenReport() {
			// In single-employee mode an empty choice shows a message and returns, which leaves
			// the dialog open.
			if(!m_fMany && this.ctlEmployeeID.SelectedID.IsNull) {
				PrisaTia.StandardMsgs.Inform(this, "Select a person and try again.", "Select a Person");
				return;
			}
			//extract the extra settings from the dialog
			System.DateTime dtStart;
			System.DateTime dtStop;
			ctlPeriod.GetPeriod(out dtStart, out dtStop);
			string tPeriodTitle = ctlPeriod.GetPeriodText(true);
			// SelectedInt is passed even in group mode, but WorkSafe reads it only on the
			// single-employee path.
			AsyncQueryAndRunEC oQRun = new AsyncQueryAndRunEC(this, m_oGlobal, (WellaRia.EmployeeCompensationReportSettings)m_oReport, m_oReportColumns, m_oColumnSelections,
				m_fMany, dtStart, dtStop, ctlEmployeeID.SelectedInt, tPeriodTitle);
			//use oQRun to do all the work
			if(oQRun.Run()) {
				//switch focus to the report, and close the dialog
				this.Close();
			}
		}
		#endregion OpenReport
	}
}
