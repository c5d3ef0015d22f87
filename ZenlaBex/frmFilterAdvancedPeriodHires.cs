/*
 * Collects an employee filter, a period and a grouping choice, then builds a turnover detail
 * report of either hires or separations. The public ShowDialog overload checks the database
 * version, records the mode, sets the title and default grouping, and hands over to the base
 * dialog with this year as the default period. OpenReport then queries the matching table, warns
 * on empty or partial results, runs the report with the chosen grouping, closes this form and
 * opens a viewer.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using WellaRia;
using QuaroTo;
using TorvaTor;
using WelleFen;
using PrisaTia;


namespace ZenlaBex {
		public class frmFilterAdvancedPeriodHires : ZenlaBex.frmFilterAdvancedPeriod {
			private System.Windows.Forms.ComboBox cboGroup;
			private System.Windows.Forms.Label lblGroup;
			/// <summary>
			/// Set by ShowDialog; OpenReport uses it to pick the hired or separated query.
			/// </summary>
			private bool m_fHires;

			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;

			public frmFilterAdvancedPeriodHires() {
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, bool hires) {
				using (SqlConnection cn = global.OpenConnection()) {
					Company.InsureServerVersionThrowError(cn, 86);
					int dbVersion = Company.GetServerVersion(cn);
					// Below server version 148 the grouping list is disabled, so the index stays
					// at 0 and reports group by year and month.
					if (dbVersion < 148) {
						this.cboGroup.Enabled = false;
					}
				}

				this.m_fHires = hires;
				if (hires) {
					this.Text = "Turnover Detail, Hires";
				} else {
					this.Text = "Turnover Detail, Separations";
				}
				// OpenReport indexes reportGroup with this value, so it must be set before the
				// dialog opens; an index of -1 would throw there.
				this.cboGroup.SelectedIndex = 0;
				this.ShowDialog(owner, global, criteria, new SelectedPeriodStandard(PeriodOptionEnum.ThisYear));
			}

			override protected void OpenReport() {
				bool hasFullPermission = false;
				string description = "";
				DateTime start;
				DateTime stop;
				DataTable dt;

				this.GetPeriod(out start, out stop);
				using (SqlConnection cn = this.m_oGlobal.OpenConnection()) {
					// The description is built only when the criteria are not simple or Active has
					// a value; otherwise it stays empty.
					if (!this.m_oCriteria.IsSimple() || !this.m_oCriteria.Active.IsNull()) {
						description = this.m_oCriteria.GetDescriptions(cn, this.m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.ReturnAllAsBlank);
					}

					int batch = this.m_oCriteria.Batch(cn);

					if (this.m_fHires) {
						dt = EmployeeCompensations.ListTurnoverDetailHiredAsTable(cn, batch, start, stop, out hasFullPermission);
					}	else {
						dt = EmployeeCompensations.ListTurnoverDetailSeparatedAsTable(cn, batch, start, stop, out hasFullPermission);
					}
				}

				string period = this.ctlPeriod.GetPeriodText(true);
				// The period is appended only to a non-empty description, so a plain filter gives
				// a report with no description at all.
				if (description.Length > 0) {
					description += ";" + period;
				}
				if (dt.Rows.Count == 0) {
					StandardMsgs.Inform(this, hasFullPermission ? "No entries matched your criteria." : "You lack read permission on employee leave summaries.", "Empty Report");
					return;
				}
				if (!hasFullPermission) {
					StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employee entries.", "Incomplete Report");
				}

				// Must stay in the same order as the cboGroup items, index 0 to 4; a new grouping
				// needs an entry in both.
				TurnoverDetailGroupByEnum[] reportGroup = {
					TurnoverDetailGroupByEnum.YearMonth,
					TurnoverDetailGroupByEnum.YearMonthLocation,
					TurnoverDetailGroupByEnum.Age,
					TurnoverDetailGroupByEnum.LastPostion,
					TurnoverDetailGroupByEnum.MonthsOfService};
				rptTurnoverDetail report = new rptTurnoverDetail();
				report.Run(dt, this.Text, description, reportGroup[this.cboGroup.SelectedIndex], new LayoutMatrixDelegate(this.LayoutColumns));
			
				//Close before open preview form as report begins running on open.
				this.Close();
				// This form is already closed, so the viewer is parented to the owner's MDI
				// parent.
				Form formParent = WindowUtilities.GetMDIParent(this.Owner);
				frmReportViewer oFormViewer = new frmReportViewer();
				oFormViewer.Show(formParent, this.m_oGlobal, report);
			}

			/// <summary>
			/// Layout delegate for the report: adds every column except YYYY and MMMM with no
			/// flags, so columns YYYY, MMMM and Name yield only Name.
			/// </summary>
			private void LayoutColumns(ReportColumns engine, DataColumnCollection columns) {
				foreach (DataColumn column in columns) {
					if (column.ColumnName != "YYYY" && column.ColumnName != "MMMM") {
						engine.Add(column, LayoutColumnFlagEnum.None);
					}
				}
			}
		

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing ) {
				// Designer components are disposed only on an explicit dispose, not from a
				// finalizer.
				if( disposing ) {
					if (components != null) {
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			#region Windows Form Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent() {
				this.cboGroup = new System.Windows.Forms.ComboBox();
				this.lblGroup = new System.Windows.Forms.Label();
				this.SuspendLayout();
				// 
				// ctlPeriod
				// 
				this.ctlPeriod.Size = new System.Drawing.Size(400, 128);
				this.ctlPeriod.Visible = true;
				// 
				// btnCancel
				// 
				this.btnCancel.Location = new System.Drawing.Point(312, 176);
				this.btnCancel.Visible = true;
				// 
				// btnPreview
				// 
				this.btnPreview.Location = new System.Drawing.Point(208, 176);
				this.btnPreview.Visible = true;
				// 
				// ctlFilter1
				// 
				this.ctlFilter1.Size = new System.Drawing.Size(264, 24);
				this.ctlFilter1.Visible = true;
				// 
				// labelInclude0
				// 
				this.labelInclude0.Visible = true;
				// 
				// cboGroup
				// 
				this.cboGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cboGroup.Items.AddRange(new object[] {
																									"Year, Month",
																									"Year, Month, Location",
																									"Age",
																									"Position",
																									"Months of Service"});
				this.cboGroup.Location = new System.Drawing.Point(64, 176);
				this.cboGroup.Name = "cboGroup";
				this.cboGroup.Size = new System.Drawing.Size(136, 21);
				this.cboGroup.TabIndex = 31;
				// 
				// lblGroup
				// 
				this.lblGroup.Location = new System.Drawing.Point(8, 176);
				this.lblGroup.Name = "lblGroup";
				this.lblGroup.Size = new System.Drawing.Size(56, 23);
				this.lblGroup.TabIndex = 30;
				this.lblGroup.Text = "Group by";
				this.lblGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// frmFilterAdvancedPeriodHires
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.ClientSize = new System.Drawing.Size(418, 208);
				this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																		this.labelInclude0,
																																		this.ctlFilter1,
																																		this.btnPreview,
																																		this.btnCancel,
																																		this.ctlPeriod,
																																		this.lblGroup,
																																		this.cboGroup});
				this.Name = "frmFilterAdvancedPeriodHires";
				this.Text = "frmFilterAdvancedPeriodHires";
				this.ResumeLayout(false);

			}
			#endregion
		}
}
