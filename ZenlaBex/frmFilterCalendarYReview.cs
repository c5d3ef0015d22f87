/*
 * Builds a calendar of scheduled performance reviews for one calendar month taken from the
 * inherited Year and Month, limited to the people chosen in the inherited filter, and shows it in
 * a report viewer. The query and the calendar share the month's first and last day. OpenReport
 * returns false with a notice when nothing matches, and true once the report is shown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterCalendarYReview.
	/// </summary>
	public class frmFilterCalendarYReview : frmFilterCalendarY
	{
		public frmFilterCalendarYReview()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
            // 
			// frmFilterCalendarYReview
			// 
			this.Text = "Filter Calendar of Scheduled Performance Reviews";
			this.ResumeLayout(false);
        }
        #endregion

        protected override bool OpenReport()
        {
            // This is the month's first day, and the last day is dstart.AddMonths(1).AddDays(-1).
            // For example, month 12 gives the 31st and month 6 gives the 30th. An invalid Year or
            // Month throws here, before the connection opens.
            DateTime dstart = new DateTime(Year, Month, 1);
            DataTable oEmployees;
            WellaRia.EmployeeOrgFilter oFilter = GetFilter();

            // run the query
            m_oConnection.Open();
            int nFilter;
            IDataReader oReader;
            try
            {
                nFilter = oFilter.Batch(m_oConnection);
                oReader = Employees.ListNextPerformanceReviewsAsReader(m_oConnection, nFilter,
                    dstart, dstart.AddMonths(1).AddDays(-1));
                oEmployees = Data.ConvertDataReaderToDataTable(oReader);
            }
            finally
            {
                // Closes even if the batch or the query throws.
                m_oConnection.Close();
            }
            // No reviews in range: return false and leave the form open so the month or filter can
            // be changed.
            if (oEmployees.Rows.Count == 0)
            {
                StandardMsgs.Inform(this,
                    "No reviews are scheduled for the dates and people that you selected.",
                    "Empty Calendar");
                return false;
            }

            CalendarReport oReport = new CalendarReport();
            // The MDI parent is looked up from this form itself, before it closes.
            Form oParent = WindowUtilities.GetMDIParent((Form) this);

            // show the form
            this.Close();
            // The same first and last day are passed again so the calendar covers exactly the
            // queried range.
            oReport.RunReviewLeave(oEmployees, dstart, dstart.AddMonths(1).AddDays(-1), Initials, "Scheduled Performance Reviews" );
            frmReportViewer oForm = new frmReportViewer();
            oForm.Show(oParent, oReport);
            return true;
        }
    }
}
