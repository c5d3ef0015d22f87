/*
 * Reads in/out status rows into EmployeeInOutStatusSelect objects. The constructor resolves each
 * column position once. It looks up the source column only from server version 142, and the work
 * phone and extension columns only from 226. FillObjectFromReader uses those positions for each
 * row and fills the gated fields with fallbacks when their ordinals remain -1.
 */
using System.Data;
using WelleFen;

namespace WellaRia
{
  internal class EmployeeInOutStatusSelectOrdinals
  {
  	public EmployeeInOutStatusSelectOrdinals(IDataReader reader,int serverVersion)
  	{
      m_iStatusIDOrdinal=reader.GetOrdinal("InOutStatusID");
      m_iReturningOrdinal=reader.GetOrdinal("InOutReturn");
      m_iEmployeeOrdinal=reader.GetOrdinal("List As");
      m_iEmployeeIDOrdinal=reader.GetOrdinal("EmployeeID");
      m_iStatusOrdinal=reader.GetOrdinal("Status");
      m_iInOrdinal=reader.GetOrdinal("In");
			m_iColorOrdinal=reader.GetOrdinal("Color");
			m_iCommentOrdinal=reader.GetOrdinal("InOutComment");
			m_iLastUpdatedOrdinal=reader.GetOrdinal("InOutLastUpdated");
			m_iMobilePhoneOrdinal=reader.GetOrdinal("Mobile Phone");
			m_iExtendedWorkPhoneOrdinal=reader.GetOrdinal("Extended Work Phone");
			// The last source column is looked up only from version 142; earlier versions leave
			// its ordinal at -1.
			if(serverVersion >= 142)
			{
				m_iSourceOrdinal=reader.GetOrdinal("InOutLastSource");
			}
			if(serverVersion >= 226)
			{
				m_iWorkPhoneOrdinal=reader.GetOrdinal("Work Phone");
				m_iExtensionOrdinal=reader.GetOrdinal("Extension");
			}
		}
		public void FillObjectFromReader(EmployeeInOutStatusSelect item,IDataReader reader)
		{
			item.StatusID=reader.GetInt32(m_iStatusIDOrdinal);
			item.Returning=NullableDate.Read(reader,m_iReturningOrdinal);
			item.Employee=reader.GetString(m_iEmployeeOrdinal);
			item.EmployeeID=reader.GetInt32(m_iEmployeeIDOrdinal);
			item.Status=reader.GetString(m_iStatusOrdinal);
			item.In=reader.GetBoolean(m_iInOrdinal);
			item.Color=reader.GetInt32(m_iColorOrdinal);
			item.Comment=reader.GetString(m_iCommentOrdinal);
			item.LastUpdated=NullableDate.Read(reader,m_iLastUpdatedOrdinal);
			item.MobilePhone=reader.GetString(m_iMobilePhoneOrdinal);
			item.ExtendedWorkPhone=reader.GetString(m_iExtendedWorkPhoneOrdinal);
			// Without the column, Source is set to "" explicitly rather than left as it was.
			if(m_iSourceOrdinal >= 0)
			{
				item.Source=reader.GetString(m_iSourceOrdinal);
			}
			else
			{
				item.Source="";
			}
			// Below version 226, WorkPhone and Extension both fall back to ExtendedWorkPhone,
			// which is why that field is read earlier in this method. Moving that read later would
			// copy a stale value.
			if(m_iWorkPhoneOrdinal >= 0)
			{
				item.WorkPhone=reader.GetString(m_iWorkPhoneOrdinal);
			}
			else
			{
				item.WorkPhone=item.ExtendedWorkPhone;
			}
			if(m_iExtensionOrdinal >= 0)
			{
				item.Extension=reader.GetString(m_iExtensionOrdinal);
			}
			else
			{
				item.Extension=item.ExtendedWorkPhone;
			}
		}
		private int	m_iStatusIDOrdinal;
		private int	m_iReturningOrdinal;
		private int	m_iColorOrdinal;
		private int	m_iEmployeeOrdinal;
		private int	m_iEmployeeIDOrdinal;
		private int	m_iStatusOrdinal;
		private int	m_iInOrdinal;
		private int	m_iLastUpdatedOrdinal;
		private int	m_iCommentOrdinal;
		private int m_iMobilePhoneOrdinal;
		private int m_iExtendedWorkPhoneOrdinal;

		/// <summary>
		/// These start at -1 so the fill method can tell that a column was never looked up.
		/// </summary>
		private int m_iSourceOrdinal=-1;
		private int m_iWorkPhoneOrdinal=-1;
		private int m_iExtensionOrdinal=-1;
	}
}
