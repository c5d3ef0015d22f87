/*
 * Wraps the training stored procedures. List passes the column names Training and TrainingID to
 * the shared ListItems helper. The other calls hand an ID or a name to the Data helpers, with
 * Insert returning an int and the two lookups returning a string.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Trainings
	{
		public static IListItem[] List(SqlConnection openConnection)
		{
			return ListItems.List(openConnection, "Training", "TrainingID", "spTrainingList");
		}

		public static void Update(SqlConnection openConnection, int trainingID, string training)
		{
			Data.ExecuteCommand(openConnection, "spTrainingUpdate", "@training_id", trainingID, "@training", training);
		}

		/// <summary>
		/// The transaction overloads let a rename or insert join a larger unit of work.
		/// </summary>
		public static void Update(SqlTransaction transaction, int trainingID, string training)
		{
			Data.ExecuteCommand(transaction, "spTrainingUpdate", "@training_id", trainingID, "@training", training);
		}

		public static void Delete(SqlConnection openConnection, int trainingID)
		{
            Data.ExecuteCommand(openConnection, "spTrainingDelete", "@training_id", trainingID);
		}

		public static string GetTrainingFromTrainingID(SqlConnection openConnection, int trainingID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spTrainingGetTrainingFromTrainingID", "@training_id", trainingID, "@training");
		}

		public static int Insert(SqlConnection openConnection, string training)
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spTrainingInsert", "@training", training, "@training_id");
		}

		public static int Insert(SqlTransaction transaction, string training)
		{
			return Data.ExecuteCommandReturnInt(transaction, "spTrainingInsert", "@training", training, "@training_id");
		}

		public static string Select(SqlConnection openConnection, int trainingID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spTrainingSelect", "@training_id", trainingID, "@training");
		}
	}
}
