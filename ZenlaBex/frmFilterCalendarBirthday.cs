/*
 * Builds a birthday calendar for the month in the inherited Month property and the people chosen
 * in the inherited filter, then shows it in a report viewer. OpenReport returns false with a
 * notice when nothing matches, and true once the report is shown. The connection is open only
 * around the filter batch and the query.
 */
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
	/// Summary description for frmFilterCalendarBirthday.
	/// </summary>
	public class frmFilterCalendarBirthday : frmFilterCalendar
	{
		public frmFilterCalendarBirthday()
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
			// frmFilterCalendarBirthday
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(412, 105);
			this.Name = "frmFilterCalendarBirthday";
			this.Text = "Filter Birthday Calendar";
			this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The filter becomes a batch number on the open connection. The same Month is passed as
        /// both start and end, so the range covers a single month.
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
                oReader = PeopleExtended.ListBirthdaysAsDataReader(m_oConnection, nFilter,
                    this.Month, this.Month);
                oEmployees = Data.ConvertDataReaderToDataTable(oReader);
            }
            finally
            {
                // Closes even if the batch or the query throws.
                m_oConnection.Close();
            }
            if (oEmployees.Rows.Count == 0)
            {
                StandardMsgs.Inform(this,
                    "No birthdays occur for the dates and people that you selected.",
                    "Empty Calendar");
                return false;
            }

            // The MDI parent is looked up from this form itself, before it closes.
            Form oParent = WindowUtilities.GetMDIParent((Form) this);

            // show the form
            this.Close();
			CalendarReport oReport = new CalendarReport();
			// Initials and the title go to the calendar along with the same single-month range
			// used in the query.
			oReport.RunBirthday(oEmployees, this.Month, this.Month, Initials, "Birthday Calendar");
            frmReportViewer oForm = new frmReportViewer();
            oForm.Show(oParent, oReport);
            return true;
        }
    }
}
