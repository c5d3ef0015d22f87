/*
 * Builds the same by-manager leave analysis across all managers, with a user-chosen sort order.
 * ShowDialog sets the sort control from user settings before showing the base dialog. OpenReport
 * queries with no manager ID and either opens the report viewer or shows a message. The sort and
 * type mask are written back to settings only when a report opens.
 */
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using DataDynamics.ActiveReports;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
namespace ZenlaBex
{
	public class frmFilterLeaveMaskAnalyzeManagers : frmFilterLeaveMask
	{
		private ctlLeaveAnalysisSort ctlSort;
		public frmFilterLeaveMaskAnalyzeManagers()
		{
			this.InitializeComponent();
		}
		public override void ShowDialog(IWin32Window owner, Global global)
		{
			// The sort is set before the base dialog shows, so the last-used order appears
			// preselected.
			this.ctlSort.Value = global.UserSettings.AnalysisSort;
			base.ShowDialog(owner, global);
		}
		protected override void OpenReport()
		{
			int typeMask = this.ctlTypeMask.GetMask();
			LeaveAnalysisSortBy orderBy = this.ctlSort.Value;
			bool authorized;
			DataTable dataTable;
			using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
			{
				// NullableInt.Null is passed where the single-manager form passes a selected ID,
				// so no manager narrows the query.
				dataTable = EmployeeLeaves.AnalyzeGroupByManagerAsTable(sqlConnection, orderBy, TriState.RaiseIfTrueS(this.chkOngoing.Checked), typeMask, NullableInt.Null, out authorized);
			}
			Application.DoEvents();
			// As in the single-manager form, a one-row table is treated as empty.
			if (dataTable.Rows.Count > 1)
			{
				string text;
				if (this.ctlTypeMask.IsAllSelected)
				{
					text = "All Leave";
				}
				else
				{
					text = this.ctlTypeMask.SelectedTypes;
				}
				if (this.chkOngoing.Checked)
				{
					// The report heading states that the ongoing-condition filter was applied.
					text += ", Employees with an Ongoing Condition";
				}
				rptLeaveAnalysis rptLeaveAnalysis = new rptLeaveAnalysis();
				rptLeaveAnalysis.Run(dataTable, text, "Manager", "Manager");
				Form parentForm = WindowUtilities.GetMDIParent(base.Owner);
				frmReportViewer frmReportViewer = new frmReportViewer();
				frmReportViewer.Show(parentForm, this.m_oGlobal, rptLeaveAnalysis);
				base.Close();
				// Both settings are saved only after a report has opened, so a cancelled or empty
				// run keeps the previous choices.
				this.m_oGlobal.UserSettings.AnalysisSort = orderBy;
				this.m_oGlobal.UserSettings.AnalysisTypeMask = typeMask;
				if (!authorized)
				{
					StandardMsgs.Inform(parentForm, "This report is incomplete because you lack read permission on some employee leave.", "Incomplete Report");
					return;
				}
			}
			else
			{
				// With no rows, the authorized flag tells "nothing matched" apart from "no read permission".
				if (authorized)
				{
					StandardMsgs.Inform(this, "No leave matched your criteria.", "Empty Report");
					return;
				}
				StandardMsgs.Inform(this, "You lack read permission on employee leave.", "Empty Report");
			}
		}
		private void InitializeComponent()
		{
			this.ctlSort = new ctlLeaveAnalysisSort();
			base.SuspendLayout();
			this.btnCancel.Location = new Point(432, 192);
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new Point(328, 192);
			this.btnPreview.Visible = true;
			this.ctlTypeMask.Size = new Size(368, 120);
			this.ctlTypeMask.Visible = true;
			this.label2.Visible = true;
			this.chkOngoing.Visible = true;
			this.ctlSort.BradfordLabel = "Max Bradford Factor";
			this.ctlSort.IncidentsLabel = "Incidients per Person";
			this.ctlSort.Location = new Point(384, 56);
			this.ctlSort.Name = "ctlSort";
			this.ctlSort.NameLabel = "Manager";
			this.ctlSort.Size = new Size(144, 128);
			this.ctlSort.TabIndex = 20;
			this.ctlSort.Value = LeaveAnalysisSortBy.Name;
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(536, 222);
			base.Controls.AddRange(new Control[]
			{
				this.chkOngoing,
				this.label2,
				this.ctlTypeMask,
				this.btnCancel,
				this.btnPreview,
				this.ctlSort
			});
			base.Name = "frmFilterLeaveMaskAnalyzeManagers";
			base.ResumeLayout(false);
		}
	}
}
