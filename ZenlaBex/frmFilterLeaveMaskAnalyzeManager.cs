/*
 * Builds a leave-analysis report grouped by manager, limited to the one manager picked in a
 * drop-down. ShowDialog fills that drop-down with a "<None>" entry and then shows the base filter
 * dialog. OpenReport reads the leave-type mask and the ongoing-condition box, then fetches the
 * grouped table on a connection that is closed before any report work starts. It either opens the
 * report viewer and saves the mask, or explains why no report appeared.
 */
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using DataDynamics.ActiveReports;
using Label = System.Windows.Forms.Label;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
namespace ZenlaBex
{
	public class frmFilterLeaveMaskAnalyzeManager : frmFilterLeaveMask
	{
		private Label label1;
		private ctlSelectManager ctlManager;
		public frmFilterLeaveMaskAnalyzeManager()
		{
			this.InitializeComponent();
		}
		public override void ShowDialog(IWin32Window owner, Global global)
		{
			// Init runs before Requery, and both run before the base dialog is shown, so the list
			// is already filled when the form appears.
			this.ctlManager.Init(global);
			this.ctlManager.Requery("<None>", "");
			base.ShowDialog(owner, global);
		}
		protected override void OpenReport()
		{
			int typeMask = this.ctlTypeMask.GetMask();
			bool authorized;
			DataTable dataTable;
			using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
			{
				// The sort order is fixed to Name here, and the selected manager's ID narrows the
				// analysis.
				dataTable = EmployeeLeaves.AnalyzeGroupByManagerAsTable(sqlConnection, LeaveAnalysisSortBy.Name, TriState.RaiseIfTrueS(this.chkOngoing.Checked), typeMask, this.ctlManager.SelectedID, out authorized);
			}
			Application.DoEvents();
			// More than one row is needed to show a report, so a table with exactly one row takes
			// the empty-report branch below.
			if (dataTable.Rows.Count > 1)
			{
				string typeDescr;
				if (this.ctlTypeMask.IsAllSelected)
				{
					typeDescr = "All Leave";
				}
				else
				{
					typeDescr = this.ctlTypeMask.SelectedTypes;
				}
				if (this.chkOngoing.Checked)
				{
					typeDescr += ", Employees with an Ongoing Condition";
				}
				rptLeaveAnalysis rptLeaveAnalysis = new rptLeaveAnalysis();
				rptLeaveAnalysis.Run(dataTable, typeDescr, "Manager", "Manager");
				Form parentForm = WindowUtilities.GetMDIParent(base.Owner);
				frmReportViewer frmReportViewer = new frmReportViewer();
				frmReportViewer.Show(parentForm, this.m_oGlobal, rptLeaveAnalysis);
				// The dialog closes after the viewer has been shown, and the mask is saved to user
				// settings only on this successful path.
				base.Close();
				this.m_oGlobal.UserSettings.AnalysisTypeMask = typeMask;
				// A false authorized flag means some leave was withheld for lack of permission. The report
				// still shows, but the user is told it is incomplete.
				if (!authorized)
				{
					StandardMsgs.Inform(parentForm, "This report is incomplete because you lack read permission on some employee leave.", "Incomplete Report");
					return;
				}
			}
			else
			{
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
			this.label1 = new Label();
			this.ctlManager = new ctlSelectManager();
			base.SuspendLayout();
			this.btnCancel.Location = new Point(264, 208);
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new Point(160, 208);
			this.btnPreview.Visible = true;
			this.ctlTypeMask.Location = new Point(8, 88);
			this.ctlTypeMask.Size = new Size(352, 112);
			this.ctlTypeMask.Visible = true;
			this.label2.Location = new Point(8, 72);
			this.label2.Visible = true;
			this.chkOngoing.Location = new Point(8, 40);
			this.chkOngoing.Visible = true;
			this.label1.Location = new Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(72, 21);
			this.label1.TabIndex = 102;
			this.label1.Text = "Manager";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.ctlManager.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ctlManager.Location = new Point(80, 8);
			this.ctlManager.Name = "ctlManager";
			this.ctlManager.Size = new Size(178, 21);
			this.ctlManager.TabIndex = 103;
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(368, 238);
			base.Controls.AddRange(new Control[]
			{
				this.chkOngoing,
				this.label2,
				this.ctlTypeMask,
				this.btnCancel,
				this.btnPreview,
				this.ctlManager,
				this.label1
			});
			base.Name = "frmFilterLeaveMaskAnalyzeManager";
			base.ResumeLayout(false);
		}
	}
}
