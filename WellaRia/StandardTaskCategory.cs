/*
 * Holds a standard task category's text fields and binds them to SQL parameters; inserts and
 * updates are handed to StandardTaskCategories together with the object itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia {

	public class StandardTaskCategory {
		public String Category;
		public String Note;
		internal void FillParameters(System.Data.SqlClient.SqlParameterCollection parameters) {
			// Category is sent as VarChar of size 50 and Note as Text.
			parameters.Add("@category", SqlDbType.VarChar, 50).Value = Category;
			parameters.Add("@note", SqlDbType.Text).Value = Note;
		}
		public int Insert(SqlConnection openConnection) {
			return StandardTaskCategories.Insert(openConnection, this);
		}
		public int Insert(SqlTransaction transaction) {
			return StandardTaskCategories.Insert(transaction, this);
		}
	}

	/// <summary>
	/// CategoryID adds the stored key to the base fields for the Update overloads.
	/// </summary>
	public class StandardTaskCategoryX : StandardTaskCategory {
		public int CategoryID;
		public void Update(SqlConnection openConnection, int taskID) {
			StandardTaskCategories.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction, int taskID) {
			StandardTaskCategories.Update(transaction, this);
		}
	}


}
