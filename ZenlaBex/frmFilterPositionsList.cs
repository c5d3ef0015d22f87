/*
 * Builds a list-of-positions report filtered by the status chosen on the base positions form.
 * OpenReport copies the query reader into a DataTable and disposes the reader and the connection.
 * It then shows the report with the company currency in a viewer hosted by the owner's MDI parent.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using QuaroTo;
using TorvaTor;
using GalneTec;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterPositionsList : ZenlaBex.frmFilterPositions
	{
		protected override void OpenReport()
		{
            DataTable dt;
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // Both the reader and the connection are disposed once the rows have been copied
                // into dt.
                using (IDataReader dr = Positions.ListAsDataReader(cn, StatusID))
                {
                    dt = Data.ConvertDataReaderToDataTable(dr);
                }
            }
			// DoEvents processes pending window messages, letting the form repaint after the
			// query.
			Application.DoEvents();
			if (dt.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "Nothing to report.", "Empty Report");
				return;
			}

			PositionsReport report = new PositionsReport();
			report.Run(dt, m_oGlobal.CompanySettings.Currency);
			frmReportViewer frm = new frmReportViewer();
			// The MDI parent is looked up from Owner before Close, and the viewer is shown
			// afterwards.
			Form frmMDI = WindowUtilities.GetMDIParent(Owner);
			Close();
			frm.Show(frmMDI, m_oGlobal, report);
		}

		public frmFilterPositionsList() : base()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlStatusID
			// 
			this.ctlStatusID.Visible = true;
			// 
			// label1
			// 
			this.label1.Visible = true;
			// 
			// frmFilterPositionsList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlStatusID});
			this.Name = "frmFilterPositionsList";
			this.Text = "List of Positions";
			this.ResumeLayout(false);

		}
	}
}
