/*
 * Reads termination columns into EmployeeTerminationSelect. The constructor always resolves the
 * terminated date, reason text and rehire flag. It adds the termination reason name and ID from
 * server version 91, and the exit interview columns from 213. FillObjectFromReader reads the base
 * three columns on each row, and each gated field only when its ordinal was resolved.
 */
using System.Data;
using WelleFen;

namespace WellaRia
{
	internal class EmployeeTerminationSelectOrdinals
	{
		public EmployeeTerminationSelectOrdinals(IDataReader reader,int serverVersion)
		{
			m_iTerminatedOrdinal=reader.GetOrdinal("Terminated");
			m_iReasonOrdinal=reader.GetOrdinal("Reason for Termination");
			m_iRehireOrdinal=reader.GetOrdinal("Rehire");
			// The reason name and ID are looked up together from version 91; below that, both
			// ordinals stay -1.
			if(serverVersion >= 91)
			{
				m_iTerminationReasonOrdinal=reader.GetOrdinal("Reason");
				m_iTerminationReasonIDOrdinal=reader.GetOrdinal("TerminationReasonID");
			}
			// The three exit interview lookups share the 213 threshold. On version 212 none is
			// looked up, and all three fields keep their prior values.
			if(serverVersion >= 213)
			{
				m_iExitInterviewOrdinal=reader.GetOrdinal("Exit Interview");
			}
			if(serverVersion >= 213)
			{
				m_iExitInterviewByEmployeeOrdinal=reader.GetOrdinal("Exit Interview by");
			}
			if(serverVersion >= 213)
			{
				m_iExitInterviewByEmployeeIDOrdinal=reader.GetOrdinal(
															"ExitInterviewByEmployeeID");
			}
		}
		public void FillObjectFromReader(EmployeeTerminationSelect item,IDataReader reader)
		{
			item.Reason=reader.GetString(m_iReasonOrdinal);
			item.Rehire=reader.GetBoolean(m_iRehireOrdinal);
			item.Terminated=NullableDate.Read(reader,m_iTerminatedOrdinal);

			// Each gated field is assigned only when its ordinal was resolved; otherwise it is
			// left untouched rather than cleared.
			if(m_iTerminationReasonOrdinal >= 0)
			{
				item.TerminationReason=reader.GetString(m_iTerminationReasonOrdinal);
			}
			if(m_iTerminationReasonIDOrdinal >= 0)
			{
				item.TerminationReasonID=NullableInt.Reader(reader,
															m_iTerminationReasonIDOrdinal);
			}
			if(m_iExitInterviewOrdinal >= 0)
			{
				item.ExitInterview=NullableDate.Read(reader,m_iExitInterviewOrdinal);
			}
			if(m_iExitInterviewByEmployeeOrdinal >= 0)
			{
				item.ExitInterviewByEmployee=
										reader.GetString(m_iExitInterviewByEmployeeOrdinal);
			}
			if(m_iExitInterviewByEmployeeIDOrdinal >= 0)
			{
				item.ExitInterviewByEmployeeID=NullableInt.Reader(reader,
													m_iExitInterviewByEmployeeIDOrdinal);
			}

		}

		protected int m_iReasonOrdinal;
		protected int m_iRehireOrdinal;
		private int m_iTerminatedOrdinal;
		private int m_iTerminationReasonOrdinal=-1;
		private int m_iTerminationReasonIDOrdinal=-1;
		private int m_iExitInterviewOrdinal=-1;
		private int m_iExitInterviewByEmployeeOrdinal=-1;
		private int m_iExitInterviewByEmployeeIDOrdinal=-1;
	}
}
