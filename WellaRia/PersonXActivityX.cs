namespace WellaRia
{
	using System.Data.SqlClient;

	/// <summary>
	/// Created by CreateXObject.pl, and modified by hand to add the fields that are because Update is separated from Insert.
	/// </summary>
	public class PersonXActivityX : PersonXActivity
	{
		public int ActivityID;

		public void Update(SqlConnection openConnection)
		{
			PersonXActivities.Update(openConnection, this);
		} // Update

		public void Update(SqlTransaction transaction)
		{
			PersonXActivities.Update(transaction, this);
		} // Update
	} // PersonXActivityX
} // WellaRia
