/*
 * Lists performance reviews scheduled within the selected month for the filter's batch and shows
 * them through the same RunReviewLeave calendar report used for recertifications, or shows a
 * message when there are none.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterCalendarIYReview : frmFilterCalendarIY
	{
		public frmFilterCalendarIYReview()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // chkInitials
            // 
            this.chkInitials.Visible = true;
            // 
            // frmFilterCalendarIYReview
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(418, 105);
            this.Controls.Add(this.chkInitials);
            this.Name = "frmFilterCalendarIYReview";
            this.Text = "Calendar of Scheduled Performance Reviews";
            this.ResumeLayout(false);

        }

		protected override bool OpenReport()
		{
			DateTime	dt	= new DateTime(Year, this.Month, 1);
			DataTable	dtReview;

			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				int	nBatchID	= m_oFilter.Batch(oConn);

				using (IDataReader reader = Employees.ListNextPerformanceReviewsAsReader(oConn,
																						nBatchID,
																						dt,
																						dt.AddMonths(1).AddDays(-1)))
				{
					// Copying the rows lets the connection close before the report runs, and it
					// lets the empty check below work on a plain row count.
					dtReview	= Data.ConvertDataReaderToDataTable(reader);
				}
			}

			// Lets pending window messages be handled before the message box or viewer appears.
			Application.DoEvents();

			if (dtReview.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No reviews are scheduled for the dates and people that you selected.", "Empty Calendar");
				return (false);
			}
			LeaveCalendarOptionEnum	enOption	= (Initials ? LeaveCalendarOptionEnum.Initials : LeaveCalendarOptionEnum.None);

			rptCalendar	oRpt = new rptCalendar();
			Form frmMDIParent	= WindowUtilities.GetMDIParent(this);
			oRpt.RunReviewLeave(dtReview,
								dt,
								dt.AddMonths(1).AddDays(-1),
								enOption,
								"Scheduled Performance Reviews",
								null);

			frmReportViewer frmViewer = new frmReportViewer();
			// The viewer is shown under the MDI parent found from this dialog.
			frmViewer.Show(frmMDIParent, m_oGlobal, oRpt);
			
			return (true);
		}
	}
}
