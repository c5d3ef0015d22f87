/*
 * Adds the database key to a standard task so it can save itself. It passes itself to
 * StandardTasks.Update, which takes the row ID from TaskID.
 */
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	public class StandardTaskX : StandardTask
	{
		public int TaskID;

		public void Update(SqlConnection openConnection)
		{
			StandardTasks.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			StandardTasks.Update(transaction, this);
		}		
	}
}
