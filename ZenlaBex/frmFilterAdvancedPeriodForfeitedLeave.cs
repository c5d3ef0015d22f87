/*
 * Shows hours of forfeited leave per employee for the chosen period: OpenReport summarizes the
 * criteria batch into a table over one connection, tells the user about an empty or partly
 * unreadable result, relabels the table for display, closes this form and opens the matrix report
 * in a viewer.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using System.Data.SqlClient;

namespace ZenlaBex {
	public class frmFilterAdvancedPeriodForfeitedLeave : frmFilterAdvancedPeriod {
		public frmFilterAdvancedPeriodForfeitedLeave() {
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Only forwards to the base dialog; being declared new, it is not reached through a
		/// base-class reference.
		/// </summary>
		public new void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, SelectedPeriod selectedPeriod) {
			base.ShowDialog(owner, global, criteria, selectedPeriod);
		}

		protected override void OpenReport() {
			bool authorized = false;

			DateTime start, stop;
			DataTable dt;
			GetPeriod(out start, out stop);
			using (SqlConnection conn = m_oGlobal.OpenConnection()) {
				int batchID = m_oCriteria.Batch(conn);
				dt = EmployeeLeaves.SummarizeForfeitedAsTable(conn, batchID, start, stop, null, out authorized);
			}
			if (dt.Rows.Count == 0) {
				// An empty result with authorized false is reported as a lack of permission, not as
				// no data.
				StandardMsgs.Inform(this, authorized ? "No forfeited leave matched your criteria." : "You lack read permission on employee leave summaries.", "Empty Report");
				return;
			}

			// Prepare subtitles
			string title = "Hours of Forfeited Leave";
			string title2 = ctlPeriod.GetPeriodText(true);

			if (!authorized) {
				StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employee leave summaries.", "Incomplete Report");
			}

			// Preview
			rptMatrix report = new rptMatrix();
			// RowText becomes the visible Employee column, and RowID is removed so the report does
			// not show it as a column.
			dt.Columns["RowText"].Caption = "Employee";
			dt.Columns.Remove("RowID");
			report.Run(dt.DefaultView, title, title2);
			// The form closes before the viewer opens; Owner is still read afterward to find the
			// MDI parent.
			Close();
			Form parent = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer form = new frmReportViewer();
			form.Show(parent, m_oGlobal, report);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include leave for all dates";
			this.ctlPeriod.LabelPayroll = "Include leave for payroll including";
			this.ctlPeriod.LabelPeriod = "Include leave for";
			this.ctlPeriod.LabelRange = "Include leave between";
			this.ctlPeriod.Title = "Include leave between...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// frmFilterAdvancedPeriodForfeitedLeave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInclude0,
            this.ctlFilter1,
            this.btnPreview,
            this.btnCancel,
            this.ctlPeriod});
			this.Name = "frmFilterAdvancedPeriodForfeitedLeave";
			this.Text = "Filter Forfeited Leave";
			this.ResumeLayout(false);

		}
	}
}
