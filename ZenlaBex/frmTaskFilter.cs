/*
 * Collects task filter choices from a ctlTask control and previews the matching tasks. ShowDialog
 * keeps the Global and the MDI parent that the preview handler needs, and passes the regarding
 * person and flags to the filter control. Preview copies the control's choices into a TaskFilter
 * and reads the matching tasks into a table over a new connection. It reports an empty result;
 * otherwise it opens the report under the stored MDI parent and then closes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Filter for the tasks report: owner or regarding person, and completion. The report opens in
	/// the MDI parent handed to ShowDialog.
	/// </summary>
	public class frmTaskFilter : System.Windows.Forms.Form
	{
		private ctlTask ctlFilter;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;
		private Form m_oMdiParent;

		public frmTaskFilter()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Form mdiParent, Global global, NullableInt regardingID, bool regardingNone, bool lookupCurrentPersonID)
		{
			m_oGlobal = global;
			m_oMdiParent = mdiParent;
			ctlFilter.Init(global, regardingID, regardingNone, lookupCurrentPersonID);
			base.ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			TaskFilter taskFilter = new TaskFilter();
			taskFilter.Complete = ctlFilter.Completed;
			// The completed period is written through out parameters straight into the filter's
			// fields.
			ctlFilter.GetCompletedPeriod(out taskFilter.CompletedStart, out taskFilter.CompletedStop);
			// DueStart is always DateTime.MinValue, so only the upper due bound comes from the
			// user's choice.
			taskFilter.DueStart = DateTime.MinValue;
			taskFilter.DueStop = ctlFilter.DueStop;
			taskFilter.OwnerID = ctlFilter.OwnerID;
			taskFilter.RegardingID = ctlFilter.RegardingID;
			taskFilter.RegardingNone = ctlFilter.RegardingNone;

			DataTable table;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				using (IDataReader reader = Tasks.ListAsReader(connection, taskFilter))
				{
					table = Data.ConvertDataReaderToDataTable(reader);
				}
			}
			Application.DoEvents();
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No tasks matched your criteria.", "Empty Report");
				return;
			}
			rptTasks report = new rptTasks();
			// The report receives the table's default view rather than the table itself.
			report.Run(table.DefaultView, ctlFilter.GetTitle());
			frmReportViewer viewer = new frmReportViewer();
			// The viewer opens under the stored MDI parent rather than one looked up from this
			// form, so the mdiParent passed to ShowDialog decides where the report appears.
			viewer.Show(m_oMdiParent, m_oGlobal, report);
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlFilter = new ctlTask();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlFilter
			// 
			this.ctlFilter.Location = new System.Drawing.Point(8, 8);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(616, 128);
			this.ctlFilter.TabIndex = 0;
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(424, 144);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 1;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(528, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmTaskFilter
			// 
			this.AcceptButton = this.btnPreview;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 176);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter,
																		  this.btnPreview,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTaskFilter";
			this.ShowInTaskbar = false;
			this.Text = "Tasks Report";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
