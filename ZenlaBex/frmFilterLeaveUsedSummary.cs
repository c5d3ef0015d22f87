/*
 * Builds a table of used leave, with employees against time periods. The group-by control provides
 * the date, grouping and work-week values. The criteria object turns the filter into a batch
 * number on the open connection, and the leave query uses that batch. An empty result shows a
 * message; otherwise the summary report runs, the dialog closes and the viewer opens.
 */
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
namespace ZenlaBex
{
	public class frmFilterLeaveUsedSummary : frmFilterAdvancedGroupBy
	{
		public frmFilterLeaveUsedSummary()
		{
			this.InitializeComponent();
		}
		protected override void OpenReport()
		{
			GroupByPeriodSelection selection = this.ctlGroup.GetSelection();
			DataTable dataTable;
			using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
			{
				// The batch is created on the same connection that the leave query then reads
				// with.
				int batch = this.m_oCriteria.Batch(sqlConnection);
				using (IDataReader dataReader = EmployeeLeaves.ListEmployeeLeaveUsedFiltered(sqlConnection, batch, selection.Date, selection.GroupBy2, selection.WorkWeek, selection.WorkWeekYear))
				{
					// The reader is copied into a DataTable while the connection is still open, so
					// the rows remain usable after both are disposed.
					dataTable = Data.ConvertDataReaderToDataTable(dataReader);
				}
			}
			Application.DoEvents();
			if (dataTable.Rows.Count == 0)
			{
				StandardMsgs.Inform("No leave matched your criteria.", "Empty Report");
				return;
			}
			TimecardSummaryFiltered timecardSummaryFiltered = new TimecardSummaryFiltered();
			frmReportViewer frmReportViewer = new frmReportViewer();
			// The report gets the same period values as the query, so its columns match the
			// grouped data.
			timecardSummaryFiltered.Run(this.m_oGlobal, true, "Used Leave Table, Employee Vs Time", dataTable, selection.Date, selection.GroupBy2, selection.WorkWeek, selection.WorkWeekYear);
			Form parentForm = WindowUtilities.GetMDIParent(base.Owner);
			base.Close();
			frmReportViewer.Show(parentForm, this.m_oGlobal, timecardSummaryFiltered);
		}
		private void InitializeComponent()
		{
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.groupBox1.Visible = true;
			this.ctlGroup.Visible = true;
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Visible = true;
			this.btnPreview.TabIndex = 20;
			this.btnPreview.Visible = true;
			this.ctlFilter1.Visible = true;
			this.labelInclude0.Visible = true;
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(442, 232);
			base.Controls.AddRange(new Control[]
			{
				this.ctlFilter1,
				this.labelInclude0,
				this.btnPreview,
				this.btnCancel,
				this.groupBox1
			});
			base.Name = "frmFilterLeaveUsedSummary";
			this.Text = "Used Leave Table, Employee Vs Time";
			this.groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
