/*
 * Runs the report when the inherited filter form asks for it. The employee criteria become a
 * batch, the anniversaries between the chosen start and stop periods of the current year are
 * fetched under the user's seniority mask, and a non-empty result is shown in a viewer under the
 * MDI parent.
 */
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
	/// Lists the seniority anniversaries of the chosen employees within the chosen months of this
	/// year, for the seniority ranges last chosen on the anniversary calendar.
	/// </summary>
	public class frmFilterAdvancedMMAnniversary : frmFilterAdvancedMM
	{
		public frmFilterAdvancedMMAnniversary()
		{
			this.Name = "frmFilterAdvancedMMAnniversary";
			this.Text = "List Seniority Anniversaries";
		}

		protected override void OpenReport()
		{
			int start, stop;
			DataTable table;
			GetPeriod(out start, out stop);
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// The criteria are stored as a batch on this connection and the listing selects by
				// its ID, so both calls use the same open connection.
				int batchID = m_oCriteria.Batch(connection);
				using (IDataReader reader = Employees.ListSeniorityAnniversariesAsReader(connection, batchID,
					m_oGlobal.UserSettings.SeniorityMask, start, stop, DateTime.Today.Year))
				{
					// Copying the reader into a table inside both using blocks lets the rows
					// outlive the connection.
					table = Data.ConvertDataReaderToDataTable(reader);
				}
			}
			Application.DoEvents();
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No anniversaries occur for the dates and people that you selected.", "Empty Report");
				return;
			}
			rptCalendarListSeniority report = new rptCalendarListSeniority();
			report.Run(table, "Seniority Anniversaries");
			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(WindowUtilities.GetMDIParent(this), m_oGlobal, report);
			this.Close();
		}
	}
}
