/*
 * Department filter dialog that adds a department drop-down to the base leave-type filter.
 * OpenReport takes the type mask, the ongoing-condition checkbox and the chosen department, and
 * gets a table from EmployeeLeaves grouped by department and sorted by name. When data comes back,
 * it runs rptLeaveAnalysis, shows it in a report viewer under the MDI parent, closes itself and
 * saves the mask. The bAuthorized flag from the query decides which warning or empty-report
 * message the user sees.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WellaRia;
using PrisaTia;
using WelleFen;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterLeaveMaskAnalyzeDepartment : frmFilterLeaveMask
	{
		private System.Windows.Forms.Label label1;
		private ctlSelectDepartment ctlDepartment;

		public frmFilterLeaveMaskAnalyzeDepartment()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public override void ShowDialog(IWin32Window owner, Global global)
		{
			// The department list is loaded before base.ShowDialog, which blocks while the dialog
			// is open.
			ctlDepartment.Init(global);
			ctlDepartment.Requery();
			base.ShowDialog(owner, global);
		}


		protected override void OpenReport()
		{
			bool bAuthorized;
			DataTable oTable;
			string sSummary;
			// The mask is read once, so the query and the saved setting get the same value.
			int iTypeMask = ctlTypeMask.GetMask();

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				oTable = EmployeeLeaves.AnalyzeGroupByDepartmentAsTable(
					cn, LeaveAnalysisSortBy.Name, TriState.RaiseIfTrueS(chkOngoing.Checked),
					iTypeMask, ctlDepartment.SelectedID, out bAuthorized);
			}
			Application.DoEvents();
			// Only more than one row counts as a report; zero or one row falls to the empty-report
			// branch.
			if (oTable.Rows.Count > 1)
			{
				if (ctlTypeMask.IsAllSelected)
				{
					sSummary = "All Leave";
				}
				else
				{
					sSummary = ctlTypeMask.SelectedTypes;
				}
				if (chkOngoing.Checked)
				{
					sSummary += ", Employees with an Ongoing Condition";
				}

				rptLeaveAnalysis oReport = new rptLeaveAnalysis();
				oReport.Run(oTable, sSummary, "Department", "Department");

				// The viewer is owned by the MDI parent of this dialog's owner, so it stays open
				// after this dialog closes on the next line.
				Form oOwner = WindowUtilities.GetMDIParent(base.Owner);
				frmReportViewer oNewFrm = new frmReportViewer();
				oNewFrm.Show(oOwner, m_oGlobal, oReport);

				this.Close();

				// Saved only after a report is shown, so an empty result leaves the user's
				// previous mask in place.
				m_oGlobal.UserSettings.AnalysisTypeMask = iTypeMask;

				if (!bAuthorized)
				{
					StandardMsgs.Inform(oOwner, "This report is incomplete because you lack read permission on some employee leave.", "Incomplete Report");
				}
			}
			else
			{
				// An empty result with full permission means no match; without permission the
				// cause is access, not the criteria.
				if (bAuthorized)
				{
					StandardMsgs.Inform(this, "No leave matched your criteria.", "Empty Report");
				}
				else
				{
					StandardMsgs.Inform(this, "You lack read permission on employee leave.", "Empty Report");
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.ctlDepartment = new SelriVel.ctlSelectDepartment();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(264, 208);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(160, 208);
			this.btnPreview.Visible = true;
			// 
			// ctlTypeMask
			// 
			this.ctlTypeMask.Location = new System.Drawing.Point(8, 88);
			this.ctlTypeMask.Size = new System.Drawing.Size(352, 112);
			this.ctlTypeMask.Visible = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Visible = true;
			// 
			// chkOngoing
			// 
			this.chkOngoing.Location = new System.Drawing.Point(8, 40);
			this.chkOngoing.Visible = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 21);
			this.label1.TabIndex = 102;
			this.label1.Text = "Department";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlDepartment
			// 
			this.ctlDepartment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlDepartment.Location = new System.Drawing.Point(80, 8);
			this.ctlDepartment.Name = "ctlDepartment";
			this.ctlDepartment.Size = new System.Drawing.Size(178, 21);
			this.ctlDepartment.TabIndex = 103;
			// 
			// frmFilterLeaveMaskAnalyzeDepartment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(368, 238);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.chkOngoing,
				this.label2,
				this.ctlTypeMask,
				this.btnCancel,
				this.btnPreview,
				this.ctlDepartment,
				this.label1});
			this.Name = "frmFilterLeaveMaskAnalyzeDepartment";
			this.ResumeLayout(false);
			
		}
		#endregion
	}
}
