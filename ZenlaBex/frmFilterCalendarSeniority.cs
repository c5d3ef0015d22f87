/*
 * Builds a calendar of seniority anniversaries for the month in the inherited Month property and
 * the people chosen in the inherited filter, then shows it in a report viewer. The rows come from
 * Employees.ListSeniorityAnniversariesAsReader and are drawn through RunBirthday with an
 * anniversary title. OpenReport returns false with a notice when nothing matches, and true once
 * the report is shown.
 */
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
	/// Summary description for frmFilterCalendarSeniority.
	/// </summary>
	public class frmFilterCalendarSeniority : frmFilterCalendar
	{
		public frmFilterCalendarSeniority()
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
			// frmFilterCalendarSeniority
			// 
			this.Text = "Filter Calendar of Seniority Anniversaries";
			this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The filter becomes a batch number on the open connection. Month is passed as both start
        /// and end, so the range covers one month.
        /// </summary>
        protected override bool OpenReport()
        {
            DataTable oEmployees;
            WellaRia.EmployeeOrgFilter oFilter = GetFilter();

            // run the query
            m_oConnection.Open();
            int nFilter;
            IDataReader oReader;
            try
            {
                nFilter = oFilter.Batch(m_oConnection);
                oReader = Employees.ListSeniorityAnniversariesAsReader(m_oConnection, nFilter,
                    this.Month, this.Month);
                oEmployees = Data.ConvertDataReaderToDataTable(oReader);
            }
            finally
            {
                // Closes even if the batch or the query throws, so the connection is not left
                // open.
                m_oConnection.Close();
            }
            if (oEmployees.Rows.Count == 0)
            {
                StandardMsgs.Inform(this,
                    "No anniversaries occur for the dates and people that you selected.",
                    "Empty Calendar");
                return false;
            }

            // The MDI parent is looked up from this form itself, before it closes.
            Form oParent = WindowUtilities.GetMDIParent((Form) this);

            // show the form
            this.Close();
            CalendarReport oReport = new CalendarReport();
            // The anniversary rows go through the same RunBirthday layout as birthdays, with only
            // the title text changed.
            oReport.RunBirthday(oEmployees, this.Month, this.Month, Initials,
                "Seniority Anniversary Calendar");
            frmReportViewer oForm = new frmReportViewer();
            oForm.Show(oParent, oReport);
            return true;
        }
    }
}
