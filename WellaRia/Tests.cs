/*
 * Thin wrappers that list, insert, update, delete and select test entries through stored
 * procedures, with no version checks. Insert returns the id read back through @test_id, and Select
 * returns the text read back through @test. Where both exist, the connection and transaction
 * overloads use the same procedure.
 */
namespace WellaRia
{
	using System.Data.SqlClient;
	using WelleFen;

	public class Tests
	{
		public static IListItem[] List(SqlConnection openConnection)
		{
			// Maps the Test and TestID columns into list items.
			return ListItems.List(openConnection, "Test", "TestID", "spTestList");
		}

		public static void Update(SqlConnection openConnection, int testID, string test)
		{
			Data.ExecuteCommand(openConnection, "spTestUpdate",
				"@test_id", testID, "@test", test);
		}

		public static void Update(SqlTransaction transaction, int testID, string test)
		{
			Data.ExecuteCommand(transaction, "spTestUpdate",
				"@test_id", testID, "@test", test);
		}

		public static void Delete(SqlConnection openConnection, int testID)
		{
			Data.ExecuteCommand(openConnection, "spTestDelete", "@test_id", testID);
		}

		public static int Insert(SqlConnection openConnection, string test)
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spTestInsert", "@test", test, "@test_id");
		}

		public static int Insert(SqlTransaction transaction, string test)
		{
			return Data.ExecuteCommandReturnInt(transaction, "spTestInsert", "@test", test, "@test_id");
		}

		public static string Select(SqlConnection openConnection, int testID)
		{
			return
				Data.ExecuteCommandReturnString(openConnection, "spTestSelect",
				                                "@test_id", testID, "@test");
		}
	}
}
