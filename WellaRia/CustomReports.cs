/*
 * Reads custom report definitions from the database into CustomReportX objects. List asks Company
 * for the server version first and, below version 78, returns an empty array without running any
 * query; otherwise it runs spReportCustomList and fills one object per row. Select runs
 * spReportCustomSelect for one report ID and returns null when no row comes back. Both paths hand
 * rows to the private ordinals helper, which looks up column positions once per reader and then
 * copies the eight columns into an object.
 */
using System.Collections;
using System.Data;
using WelleFen;
using System.Data.SqlClient;
using System.Text;

namespace WellaRia
{
    public class CustomReports
    {
        public static CustomReportX[] List(SqlConnection openConnection)
        {
            int version = Company.GetServerVersion(openConnection);
			if (version < 78)
			{
				return new CustomReportX[0];
			}
			else
			{
				// Rows are gathered untyped and converted to a typed array at the end, so a result
				// with no rows gives an empty array, not null.
				ArrayList arr = new ArrayList();
				using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spReportCustomList"))
				{
					// Column positions are resolved once, before the loop, so each row is read by
					// index; a missing column name throws here, before any row is read.
					CustomReportXOrdinals ordinals = new CustomReportXOrdinals(reader);
					while (reader.Read())
					{
						CustomReportX arf = new CustomReportX();
						ordinals.FillObjectFromReader(arf, reader);
						arr.Add(arf);
					}
				}
				return (CustomReportX[]) arr.ToArray(typeof (CustomReportX));
			}
        }
        public static CustomReportX Select(SqlConnection openConnection, int reportID)
        {
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spReportCustomSelect", "@report_id",reportID))
            {
                // Only the first row is used; any further rows from the procedure are ignored.
                if (reader.Read())
                {
                    CustomReportXOrdinals ordinals = new CustomReportXOrdinals(reader);
                    CustomReportX thisReport = new CustomReportX();
                    ordinals.FillObjectFromReader(thisReport, reader);
                    return thisReport;
                }
                else
                	return null;
            }
        }
		private class CustomReportXOrdinals
		{
			private int m_iReportOrdinal;
			private int m_iOrderOrdinal;
            private int m_iFilterFormMaskOrdinal;
			private int m_iRPTRelativePathOrdinal;
			private int m_iStoredProcOrdinal;
			private int m_iOtherParametersOrdinal;
			private int m_iInstructionsOrdinal;
			private int m_iReportIDOrdinal;

			public CustomReportXOrdinals(IDataReader reader)
			{
				m_iReportOrdinal													= reader.GetOrdinal("Report");
				m_iReportIDOrdinal													= reader.GetOrdinal("ReportID");
				m_iInstructionsOrdinal												= reader.GetOrdinal("Instructions");
				m_iOrderOrdinal														= reader.GetOrdinal("Order");
				m_iFilterFormMaskOrdinal											= reader.GetOrdinal("Filter Form Mask");
				m_iRPTRelativePathOrdinal											= reader.GetOrdinal("RPT Relative Path");
				m_iStoredProcOrdinal											    = reader.GetOrdinal("Stored Proc");
				m_iOtherParametersOrdinal											= reader.GetOrdinal("Other Parameters");
			}

			public void FillObjectFromReader(CustomReportX item, IDataReader reader)
			{
                item.Report = reader.GetString(m_iReportOrdinal);
                item.ReportID = reader.GetInt32(m_iReportIDOrdinal);
                item.Instructions = reader.GetString(m_iInstructionsOrdinal);
				item.Order = reader.GetInt32(m_iOrderOrdinal);
                item.FilterFormMask = (FilterFormMaskEnum)reader.GetInt32(m_iFilterFormMaskOrdinal);
                item.RPTRelativePath = reader.GetString(m_iRPTRelativePathOrdinal);
				item.StoredProc = reader.GetString(m_iStoredProcOrdinal);
                item.OtherParameters = reader.GetString(m_iOtherParametersOrdinal);
			}
		}
    }
}
