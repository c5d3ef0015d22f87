/*
 * Builds a leave calendar for one calendar month taken from the inherited Year and Month, limited
 * to the people chosen in the inherited filter, and shows it in a report viewer. The
 * scheduled-leave query and the calendar both get the month's first and last day. OpenReport
 * returns false with a notice when nothing matches, and true once the report is shown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterCalendarYLeave.
	/// </summary>
	public class frmFilterCalendarYLeave : frmFilterCalendarY
	{
		public frmFilterCalendarYLeave()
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
			// frmFilterCalendarYLeave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(412, 105);
			this.Name = "frmFilterCalendarYLeave";
			this.Text = "Filter Leave Calendar";
			this.ResumeLayout(false);
		}
        #endregion

        protected override bool OpenReport()
        {
            // This is the month's first day, and the last day is dstart.AddMonths(1).AddDays(-1).
            // For example, month 4 ends on the 30th and month 2 of a leap year ends on the 29th.
            // An out-of-range Year or Month makes the DateTime constructor throw before the
            // connection is opened.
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
                oReader = Employees.ListScheduledLeaveAsReader(m_oConnection, nFilter,
                    dstart, dstart.AddMonths(1).AddDays(-1));
                oEmployees = Data.ConvertDataReaderToDataTable(oReader);
            }
            finally
            {
                // Closes even if the batch or the query throws.
                m_oConnection.Close();
            }
            // No leave in range: return false and keep the form open for new choices.
            if (oEmployees.Rows.Count == 0)
            {
                StandardMsgs.Inform(this,
                    "No leave is scheduled for the dates and people that you selected.",
                    "Empty Calendar");
                return false;
            }

            CalendarReport oReport = new CalendarReport();
            // The MDI parent is looked up from this form itself, before it closes.
            Form oParent = WindowUtilities.GetMDIParent((Form) this);

            // show the form
            this.Close();
            // The end date is recomputed with the same expression as in the query, so the calendar
            // spans exactly the queried days.
            oReport.RunReviewLeave(oEmployees, dstart, dstart.AddMonths(1).AddDays(-1), Initials, "Leave Calendar");
            frmReportViewer oForm = new frmReportViewer();
            oForm.Show(oParent, oReport);
            return true;
        }
    }
}
