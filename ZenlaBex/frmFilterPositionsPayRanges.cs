/*
 * Builds a pay-ranges-by-position report for the selected status and reports whether compensation
 * data was withheld. OpenReport runs the grouping query and copies the rows into a table. It reads
 * a permission flag from an output parameter, then shows either an empty-report message or the
 * report, adding a warning when the flag is false.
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
	public class frmFilterPositionsPayRanges : ZenlaBex.frmFilterPositions
	{
		protected override void OpenReport()
		{
            bool permitted;
		    DataTable dt;
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                SqlParameter oPerm;
                // The output parameter is read only after the reader is disposed. SqlClient fills
                // output parameter values only once the reader has been closed.
                using (IDataReader dr = EmployeeCompensations.GroupByPositionAsReader(cn, StatusID, out oPerm))
                {
                    dt = Data.ConvertDataReaderToDataTable(dr);
                }
                permitted = (bool)oPerm.Value;
            }
			Application.DoEvents();
			if (dt.Rows.Count == 0)
			{
				// When there are no rows and the flag is false, the message blames missing
				// permission rather than empty data.
				StandardMsgs.Inform((permitted ? "Nothing to report." : "You lack read permission on employee compensation history."), "Empty Report");
				return;
			}

		    // The MDI parent is found from this form itself, unlike the list report, which looks
		    // it up from Owner.
		    Form mdiParent = WindowUtilities.GetMDIParent(this);
			PayRangesReport report = new PayRangesReport();
			report.DataSource = dt;
			report.Run();
			frmReportViewer frm = new frmReportViewer();
			frm.Show(mdiParent, m_oGlobal, report);
            Close();
			// The warning is parented to mdiParent because this form is already closed. It appears
			// only after the viewer is shown, so the partial report is visible behind it.
			if (!permitted) StandardMsgs.Warn(mdiParent, "This report is incomplete because you lack read permission on some employee compensation history.", "Incomplete Report");
		}

		public frmFilterPositionsPayRanges() : base()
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
			// frmFilterPositionsPayRanges
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlStatusID});
			this.Name = "frmFilterPositionsPayRanges";
			this.Text = "List of Positions";
			this.ResumeLayout(false);

		}
	}
}
