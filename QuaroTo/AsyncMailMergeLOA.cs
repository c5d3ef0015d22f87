/*
 * Runs a mail merge over the rows for one leave record. It also records the departing employee so
 * the path of that employee's folder can be copied.
 */
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace QuaroTo
{
	public class AsyncMailMergeLOA : AsyncMailMerge
	{
		private int m_iLeaveID;

		public AsyncMailMergeLOA(string wordDocument,
			string connectionString,
			int leaveID)
		{
			m_iLeaveID = leaveID;
			m_tConnectionString = connectionString;
			WordDocument = wordDocument;
		}

		protected override DataTable PrepareTable()
		{
			DataTable tbl;
			using(SqlConnection aConn = Data.OpenConnection(m_tConnectionString))
			{
				using (IDataReader oRdr = People.ListAsReaderLOA(aConn, m_iLeaveID))
				{
					tbl = Data.ConvertDataReaderToDataTable(oRdr);
				}
				// Read on the same open connection after the reader is disposed. It records the
				// departing employee for CopyPathToClipboard.
				UsedLeaveSelect oL = UsedLeaves.Select(aConn, m_iLeaveID);
				m_oClipboardEmployeID.ID = oL.DepartingEmployeeID;
				m_tClipboardEmployeeListAs = oL.DepartingEmployee;
			}
			return tbl;
		}
	}
}
