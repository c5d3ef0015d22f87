using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Lists the birthdays of the chosen employees within the chosen months.
	/// </summary>
	public class frmFilterAdvancedMMBday : frmFilterAdvancedMM
	{
		public frmFilterAdvancedMMBday()
		{
			this.groupBox1.Text = "Include birthdays within...";
			this.Name = "frmFilterAdvancedMMBday";
			this.Text = "List Birthdays";
		}

		/// <summary>
		/// Runs the inherited employee criteria as a batch, lists birthdays between the start and
		/// stop periods from GetPeriod, and shows a non-empty result in a viewer under the MDI
		/// parent.
		/// </summary>
		protected override void OpenReport()
		{
			int start, stop;
			DataTable table;
			GetPeriod(out start, out stop);
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				int batchID = m_oCriteria.Batch(connection);
				// Unlike the anniversary listing, no year is passed; only the batch and the period
				// bound the rows.
				using (IDataReader reader = PeopleExtended.ListBirthdaysAsDataReader(connection, batchID, start, stop))
				{
					table = Data.ConvertDataReaderToDataTable(reader);
				}
			}
			Application.DoEvents();
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No birthdays occur for the dates and people that you selected.", "Empty Report");
				return;
			}
			rptCalendarListBDay report = new rptCalendarListBDay();
			report.Run(table, "Birthdays");
			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(WindowUtilities.GetMDIParent(this), m_oGlobal, report);
			// The form closes only after the viewer has been shown.
			this.Close();
		}
	}
}
