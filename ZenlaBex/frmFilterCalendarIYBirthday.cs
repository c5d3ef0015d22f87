/*
 * Builds a birthday calendar for the selected month and year from the filter's batch, and shows a
 * message instead of a report when nothing is found.
 */
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;

namespace ZenlaBex
{
	public class frmFilterCalendarIYBirthday : frmFilterCalendarIY
	{
		public frmFilterCalendarIYBirthday()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // frmFilterCalendarIYBirthday
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(412, 105);
            this.Name = "frmFilterCalendarIYBirthday";
            this.Text = "Filter Birthday Calendar";
            this.ResumeLayout(false);

        }

		protected override bool OpenReport()
		{
			DataTable		dt;

			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				int	nBatchID	= m_oFilter.Batch(oConn);

				// Month is passed for both month arguments.
				using (IDataReader reader = WellaRia.PeopleExtended.ListBirthdaysAsDataReader(oConn, nBatchID, Month, Month))
				{
					// The rows are copied into a DataTable so the reader and connection can close
					// before the report is built.
					dt	= Data.ConvertDataReaderToDataTable(reader);
				}
			}

			Application.DoEvents();

			if (dt.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No birthdays occur for the dates and people that you selected.", "Empty Calendar");
				return (false);
			}
			Form frmMDIParent	= WindowUtilities.GetMDIParent(this);
			rptCalendar	oRpt	= new rptCalendar();
			oRpt.RunBirthday(dt, Month, Year, Initials, "Birthday Calendar");

			frmReportViewer frmViewer = new frmReportViewer();
			frmViewer.Show(frmMDIParent, m_oGlobal, oRpt);
			
			return (true);
		}
	}
}
