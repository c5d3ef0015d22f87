/*
 * Runs a mail merge over the employees that match a set of filter criteria.
 */
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace QuaroTo
{
	public class AsyncMailMergeRoster : AsyncMailMerge
	{
		private FilterCriteriaEmployees m_oCriteria;

		public AsyncMailMergeRoster(string wordDocument,
			string connectionString,
			FilterCriteriaEmployees criteria)
		{
			m_oCriteria = criteria;
			m_tConnectionString = connectionString;
			WordDocument = wordDocument;
		}

		protected override DataTable PrepareTable()
		{
			DataTable tbl = new DataTable();
			using(SqlConnection aConn = new SqlConnection(m_tConnectionString))
			{
				aConn.Open();
				// The criteria are first stored on the server as a batch, and People.ListAsReader
				// then reads the rows by that batch ID.
				int iBatchID = m_oCriteria.Batch(aConn);
				using (IDataReader oRdr = People.ListAsReader(aConn, iBatchID, true))
				{
					tbl = Data.ConvertDataReaderToDataTable(oRdr);
				}

				// An employee is recorded for CopyPathToClipboard only when the criteria name a
				// single employee; otherwise that clipboard action does nothing.
				if(!m_oCriteria.EmployeeID.IsNull) 
				{
					m_oClipboardEmployeID.ID = m_oCriteria.EmployeeID.ID;
					m_tClipboardEmployeeListAs = People.GetListAsFromPersonID(aConn, m_oClipboardEmployeID.ID);
				}
			}

			return tbl;
		}
	}
}
