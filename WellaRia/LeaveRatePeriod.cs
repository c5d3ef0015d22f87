/*
 * Loads the leave rate periods for a group and a payroll setting into LeaveRatePeriod objects and
 * looks up a period's group id, with the same resolve-ordinals-then-fill pattern the rate list
 * uses.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class LeaveRatePeriod
	{
		public int PeriodID;
		public int GroupID;
		public string Period;
		public string Example;
	}

	public class LeaveRatePeriods
	{
		public static int GetGroupIDForPeriodID(SqlConnection openConnection, int periodID)
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spLeaveRatePeriodGetGroupID",
				"@period_id", periodID, "@group_id");
		}

		public static LeaveRatePeriod[] List(SqlConnection openConnection, int groupID, TriState payroll)
		{
			ArrayList arrayList = new ArrayList();
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveRatePeriodList",
				"@group_id", groupID, "@payroll", payroll);
			try
			{
				LeaveRatePeriodOrdinals ordinals = new LeaveRatePeriodOrdinals(reader);
				while (reader.Read())
				{
					LeaveRatePeriod period = new LeaveRatePeriod();
					ordinals.FillObjectFromReader(period, reader);
					arrayList.Add(period);
				}
			}
			catch (Exception e)
			{
				// Any failure while resolving columns or reading rows is rethrown with the
				// original as the inner exception and a message such as "GroupID=3.Payroll="
				// followed by the TriState text.
				throw new ApplicationException("GroupID=" + groupID.ToString() + ".Payroll=" + payroll.ToString() + ".", e);
			}
			finally
			{
				// Closes the reader on the normal path and after the wrapped rethrow alike.
				reader.Close();
			}
			return (LeaveRatePeriod[])arrayList.ToArray(typeof(LeaveRatePeriod));
		}

		private class LeaveRatePeriodOrdinals
		{
			private int m_iPeriodIDOrdinal;
			private int m_iGroupIDOrdinal;
			private int m_iPeriodOrdinal;
			private int m_iExampleOrdinal;

			/// <summary>
			/// All four columns are required here; unlike the rate ordinals, nothing is gated by
			/// server version.
			/// </summary>
			public LeaveRatePeriodOrdinals(IDataReader reader)
			{
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
				m_iGroupIDOrdinal = reader.GetOrdinal("GroupID");
				m_iPeriodOrdinal = reader.GetOrdinal("Period");
				m_iExampleOrdinal = reader.GetOrdinal("Example");
			}

			public void FillObjectFromReader(LeaveRatePeriod Period, IDataReader reader)
			{
				Period.Period = reader.GetString(m_iPeriodOrdinal);
				Period.GroupID = reader.GetInt32(m_iGroupIDOrdinal);
				Period.PeriodID = reader.GetInt32(m_iPeriodIDOrdinal);
				Period.Example = reader.GetString(m_iExampleOrdinal);
			}
		}
	}
}
