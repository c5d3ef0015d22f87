/*
 * All-departments variant of the leave filter dialog. It adds a sort selector preloaded from the
 * user's saved sort. OpenReport queries EmployeeLeaves grouped by department with the chosen sort,
 * the type mask and the ongoing-condition flag, and passes NullableInt.Null in place of a
 * department ID. On success it shows rptLeaveAnalysis in a viewer under the MDI parent, closes,
 * and saves both the mask and the sort. Otherwise it explains the empty result according to the
 * permission flag.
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
	public class frmFilterLeaveMaskAnalyzeDepartments : frmFilterLeaveMask
	{
		private ctlLeaveAnalysisSort ctlSort;

		public frmFilterLeaveMaskAnalyzeDepartments()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public override void ShowDialog(IWin32Window owner, Global global)
		{
			// The saved sort is applied before base.ShowDialog blocks; the base overload then
			// loads the type mask.
			ctlSort.Value = global.UserSettings.AnalysisSort;
			base.ShowDialog(owner, global);
		}

		protected override void OpenReport()
		{
			bool bAuthorized;
			DataTable oTable;
			string sSummary;
			int iTypeMask = ctlTypeMask.GetMask();
			// The sort is captured once, so the query and the saved setting agree.
			LeaveAnalysisSortBy iSortBy = ctlSort.Value;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				oTable = EmployeeLeaves.AnalyzeGroupByDepartmentAsTable(
					cn, iSortBy, TriState.RaiseIfTrueS(chkOngoing.Checked),
					iTypeMask, NullableInt.Null, out bAuthorized);
			}
			Application.DoEvents();
			// The same threshold as the single-department dialog applies: only more than one row
			// opens the report.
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

				Form oOwner = WindowUtilities.GetMDIParent(base.Owner);
				frmReportViewer oNewFrm = new frmReportViewer();
				oNewFrm.Show(oOwner, m_oGlobal, oReport);

				this.Close();

				// The mask and the sort are both saved only when a report is shown; an empty
				// result keeps the user's earlier choices.
				m_oGlobal.UserSettings.AnalysisTypeMask = iTypeMask;
				m_oGlobal.UserSettings.AnalysisSort = iSortBy;

				// The report is still shown when permission is partial; the warning is owned by
				// the MDI parent because this dialog has already closed.
				if (!bAuthorized)
				{
					StandardMsgs.Inform(oOwner, "This report is incomplete because you lack read permission on some employee leave.", "Incomplete Report");
				}
			}
			else
			{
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
			this.ctlSort = new ZenlaBex.ctlLeaveAnalysisSort();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(440, 184);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(336, 184);
			this.btnPreview.Visible = true;
			// 
			// ctlTypeMask
			// 
			this.ctlTypeMask.Size = new System.Drawing.Size(368, 120);
			this.ctlTypeMask.Visible = true;
			// 
			// label2
			// 
			this.label2.Visible = true;
			// 
			// chkOngoing
			// 
			this.chkOngoing.Visible = true;
			// 
			// ctlSort
			// 
			this.ctlSort.BradfordLabel = "Max Bradford Factor";
			this.ctlSort.IncidentsLabel = "Incidients per Person";
			this.ctlSort.Location = new System.Drawing.Point(392, 48);
			this.ctlSort.Name = "ctlSort";
			this.ctlSort.NameLabel = "Department";
			this.ctlSort.Size = new System.Drawing.Size(144, 128);
			this.ctlSort.TabIndex = 20;
			this.ctlSort.Value = WellaRia.LeaveAnalysisSortBy.Name;
			// 
			// frmFilterLeaveMaskAnalyzeDepartments
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 214);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.chkOngoing,
				this.label2,
				this.ctlTypeMask,
				this.btnCancel,
				this.btnPreview,
				this.ctlSort});
			this.Name = "frmFilterLeaveMaskAnalyzeDepartments";
			this.ResumeLayout(false);
			
		}
		#endregion
	}

}
