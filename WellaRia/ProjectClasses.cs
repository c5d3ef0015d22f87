/*
 * Static wrappers that run the project-class stored procedures through the shared Data and
 * ListItems helpers, treating each class as one text value keyed by an integer ID. Insert returns
 * the key that the helper reads from the @class_id parameter. Select and List map the "Class" and
 * "ClassID" columns into list items.
 */
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	/// <summary>
	/// Summary description for Classes.
	/// </summary>
	public class ProjectClasses
	{
		#region Inserting
		#region Insert overloads
		static public int Insert(SqlConnection connection, string text)
		{
			return Data.ExecuteCommandReturnInt(connection, "spProjectClassInsert", "@class",
				text, "@class_id");
		}
		static public int Insert(SqlTransaction transaction, string text)
		{
			return Data.ExecuteCommandReturnInt(transaction, "spProjectClassInsert","@class",
				text, "@class_id");
		}
		#endregion
		#endregion

		#region Updating
		#region Update overloads
		static public void Update(SqlConnection connection, int classID, string text)
		{
			Data.ExecuteCommand(connection, "spProjectClassUpdate", "@class_id", classID, 
				"@class", text);
		}
		static public void Update(SqlTransaction transaction, int classID, string text)
		{
			Data.ExecuteCommand(transaction, "spProjectClassUpdate", "@class_id", classID, 
				"@class", text);
		}
		#endregion
		#endregion

		#region Deleting
		#region Delete overloads
		/// <summary>
		/// Delete has only a connection overload, so it cannot run inside a caller's transaction.
		/// </summary>
		public static void Delete(SqlConnection connection, int classID)
		{
			Data.ExecuteCommand(connection, "spProjectClassDelete", "@class_id", classID);
		}
		#endregion
		#endregion

		#region Selecting
		static public ListItem Select(SqlConnection connection, int classID)
		{
			return ListItems.Select(connection, "Class", "ClassID",
				"spProjectClassSelect", "@class_id", classID);
		}
		#endregion

		#region Enumerating selections
		static public IListItem[] List(SqlConnection openConnection)
		{
			return ListItems.List(openConnection, "Class", "ClassID",
				"spProjectClassList");
		}
		#endregion

	}
}
