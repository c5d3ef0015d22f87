/*
 * Builds a "most absent employees" report for a chosen period. It lists up to TopRows employees
 * from the current filter batch who had the most leave. The rows are copied into a DataTable while
 * the connection is open. An empty table shows a message and keeps the dialog open. Otherwise the
 * dialog closes and rptMostAbsent opens in a viewer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	public class frmFilterEmployeesPeriodTopAbsent : frmFilterEmployeesPeriodTop
	{
		private System.ComponentModel.Container components = null;

		public frmFilterEmployeesPeriodTopAbsent()
		{
			InitializeComponent();
		}

		protected override void OpenReport()
		{
			DateTime	start, stop;
			GetPeriod(out start, out stop);

			System.Data.DataTable	dt;
			// The reader is turned into a DataTable inside the using block, so dt still holds the
			// rows after the connection is closed.
			using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// The batch is read on the same connection and limits the query to the employees
				// already selected by the filter criteria.
				int batch = FilterCriteriaEmployees.Batch(cn);
				using (System.Data.IDataReader r = EmployeeLeaves.ListEmployeeMostAbsent(cn, TopRows, start, stop, batch))
				{
					dt = Data.ConvertDataReaderToDataTable(r);
				}
			}
			Application.DoEvents();

			// Zero rows ends the action with a message and leaves the dialog open, so the user can
			// try another period.
			if (dt.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No employees matched your filter.", "Empty Report");
				return;
			}

			Form parent = WindowUtilities.GetMDIParent(Owner);
			this.Close();
			rptMostAbsent	report = new rptMostAbsent();
			report.Run(dt);
			frmReportViewer	frm = new frmReportViewer();
			frm.Show(parent, m_oGlobal, report);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Frees the designer container when it exists, then lets the base form clean up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.TabIndex = 20;
			this.groupBox1.Visible = true;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Visible = true;
			// 
			// label1
			// 
			this.label1.Visible = true;
			// 
			// btnClose
			// 
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Visible = true;
			// 
			// frmFilterEmployeesPeriodTopAbsent
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 210);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.btnClose,
																		  this.btnPreview,
																		  this.ctlPeriod,
																		  this.groupBox1});
			this.Name = "frmFilterEmployeesPeriodTopAbsent";
			this.Text = "Most Absent Employees";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
