/*
 * Carries the record's own CommunicationID, so Update needs no separate ID argument.
 */
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{	public class EmployeeCommunicationX : EmployeeCommunication
	{	public int			CommunicationID;
		public void Update(SqlConnection openConnection)
		{	EmployeeCommunications.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{	EmployeeCommunications.Update(transaction, this);
		}
	}
}
