/*
 * Builds and previews an expense and liability summary per employee for the chosen period,
 * optionally narrowed to one expense account. ShowDialog prepares the account picker before the
 * inherited filter dialog runs, and OpenReport builds period-dependent columns, fills them over
 * one connection, then closes this form and opens the matrix report in a viewer.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using TorvaTor;

namespace ZenlaBex {
	public class frmFilterAdvancedFilterExpenses : frmFilterAdvancedPeriod {
		private ctlSelectExpenseAccount ctlAccountID;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedFilterExpenses() {
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Hides rather than overrides the base ShowDialog, so a call through a base-class
		/// reference skips the picker setup; the picker is filled first so OpenReport can read its
		/// selection.
		/// </summary>
		public new void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, SelectedPeriod selectedPeriod) {
			ctlAccountID.Init(global);
			ctlAccountID.Requery("<All>");
			base.ShowDialog(owner, global, criteria, selectedPeriod);
		}

		protected override void OpenReport() {
			DateTime start, stop;
			GetPeriod(out start, out stop);

			// Create table
			DataTable dt = new DataTable("Table");
			DataColumnCollection dtc = dt.Columns;
			dtc.Add("Employee", typeof(string));
			// Start-of-period columns exist only when the period has a lower bound, and their
			// captions name the day before start.
			if (start != DateTime.MinValue) {
				dtc.Add("Balance Previous", typeof(decimal)).Caption = "Balance " + start.AddDays(-1).ToShortDateString();
			}
			dtc.Add("Credits", typeof(decimal));
			dtc.Add("Debits", typeof(decimal));
			DataColumn dc = dtc.Add("Balance", typeof(decimal));
			// An open-ended period keeps the plain "Balance" caption; a bounded one names the stop
			// day.
			if (stop != DateTime.MaxValue) {
				dc.Caption = "Balance " + stop.ToShortDateString();
			}
			if (start != DateTime.MinValue) {
				dtc.Add("Reimbursed Previous", typeof(decimal)).Caption = "Reimbursed " + start.AddDays(-1).ToShortDateString();
			}
			dtc.Add("Reimbursed Period", typeof(decimal)).Caption = "Reimbursed";
			if (stop != DateTime.MaxValue) {
				dtc.Add("Reimbursed", typeof(decimal)).Caption = "Reimbursed " + stop.ToShortDateString();
			}
			if (start != DateTime.MinValue) {
				dtc.Add("Unreimbursed Previous", typeof(decimal)).Caption = "Unreimbursed " + start.AddDays(-1).ToShortDateString();
			}
			dtc.Add("Unreimbursed Period", typeof(decimal)).Caption = "Unreimbursed";
			if (stop != DateTime.MaxValue) {
				dtc.Add("Unreimbursed", typeof(decimal)).Caption = "Unreimbursed " + stop.ToShortDateString();
			}

			// Prepare subtitle
			string title2 = ctlPeriod.GetPeriodText(true);

			// Fill table
			bool showAll = false;
			using (SqlConnection conn = m_oGlobal.OpenConnection()) {
				int batchID = m_oCriteria.Batch(conn);
				// Fills the prepared table, so its columns must exist by now; showAll comes back
				// false when some employee entries could not be read.
				Expenses.SummarizeAsTable(conn, dt, batchID, ctlAccountID.SelectedID, start, stop, out showAll);
				if (!ctlAccountID.SelectedID.IsNull) {
					if (title2.Length > 0) {
						title2 += "; ";
					}
					// A period subtitle "X" with an account chosen becomes "X; Account=" plus the
					// account text; with no period text the separator is skipped.
					title2 += "Account=" + ctlAccountID.SelectedText;
				}
			}

			WelleFen.Data.RemoveEmptyColumns(dt);

			// An empty table is reported as no match when showAll is true, otherwise as a
			// permission problem, and no report opens.
			if (dt.Rows.Count == 0) {
				StandardMsgs.Inform(this, showAll ? "No entries matched your criteria." : "You lack read permission on employee leave summaries.", "Empty Report");
				return;
			}

			string title = "Expenses and Liabilities Summary";
			if (!showAll) {
				StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employee entries.", "Incomplete Report");
			}

			// Preview
			rptMatrix report = new rptMatrix();
			report.Run(dt.DefaultView, title, title2);
			Close();
			Form parent = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer form = new frmReportViewer();
			form.Show(parent, m_oGlobal, report);
		}

		#region Dispose

		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.ctlAccountID = new SelriVel.ctlSelectExpenseAccount();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "Include entries for all dates";
            this.ctlPeriod.LabelPayroll = "Include entries for payroll including";
            this.ctlPeriod.LabelPeriod = "Include entries for";
            this.ctlPeriod.LabelRange = "Include entries between";
            this.ctlPeriod.Location = new System.Drawing.Point(8, 72);
            this.ctlPeriod.Title = "Include entries between...";
            this.ctlPeriod.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(304, 208);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 208);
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
            // ctlAccountID
            // 
            this.ctlAccountID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlAccountID.Location = new System.Drawing.Point(56, 40);
            this.ctlAccountID.MaxDropDownItems = 8;
            this.ctlAccountID.Name = "ctlAccountID";
            this.ctlAccountID.Size = new System.Drawing.Size(178, 21);
            this.ctlAccountID.TabIndex = 111;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 21);
            this.label1.TabIndex = 112;
            this.label1.Text = "Account";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmFilterAdvancedFilterExpenses
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 240);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInclude0,
            this.ctlFilter1,
            this.btnPreview,
            this.btnCancel,
            this.ctlPeriod,
            this.label1,
            this.ctlAccountID});
            this.Name = "frmFilterAdvancedFilterExpenses";
            this.Text = "Expense and Liability Summary";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
