/*
 * Filters people for a birthday calendar. OpenReport loads the birthdays for the chosen month into
 * a table, then shows them in a calendar report or tells the user nothing matched.
 */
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
  /// Summary description for frmFilterCalendarIBirthday.
  /// </summary>
  public class frmFilterCalendarIBirthday : frmFilterCalendarI
  {
    public frmFilterCalendarIBirthday()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
						this.SuspendLayout();
						// 
      // frmFilterCalendarIBirthday
						// 
						this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
						this.ClientSize = new System.Drawing.Size(412, 105);
						this.Name = "frmFilterCalendarIBirthday";
						this.Text = "Filter Birthday Calendar";
						this.ResumeLayout(false);

    }

    /// <summary>
    /// Returns true only when the report viewer was opened, and false when the table has no rows.
    /// </summary>
    protected override bool OpenReport()
    {
      System.Data.DataTable table;
      using (SqlConnection oConnection = m_oGlobal.OpenConnection())
      {
        int iBatch = m_oFilter.Batch(oConnection);
        // Month is passed as both the start and the end of the range, so only that one month is
        // listed.
        using (System.Data.IDataReader oReader = PeopleExtended.ListBirthdaysAsDataReader(
          oConnection, iBatch, Month, Month))
        {
          // The reader is copied into a DataTable inside both using blocks, while the connection
          // is still open.
          table = Data.ConvertDataReaderToDataTable(oReader);
        }
      }
      System.Windows.Forms.Application.DoEvents();
      if (table.Rows.Count == 0)
      {
        PrisaTia.StandardMsgs.Inform(this, "No birthdays occur for the dates and people that you selected.", "Empty Calendar");
        return false;
      }

      Form frmOwner = WelleFen.WindowUtilities.GetMDIParent(this);

      rptCalendar rpt = new rptCalendar();
      rpt.RunBirthday(table, Month, Initials, "Birthday Calendar");
      frmReportViewer frm = new frmReportViewer();
      frm.Show(frmOwner, m_oGlobal, rpt);
      return true;
    }
  }
}
