/*
 * Wraps the stored procedures that add, rename, delete, fetch and list the items of a user field.
 * Each public method first checks Company.GetServerVersion, and below 148 it does nothing and
 * returns a neutral value: 0, an empty ListItem, an empty array or an empty string. Most
 * operations have a connection overload and a transaction overload so that callers can enlist them
 * in their own transaction. Both Delete overloads only build the command and hand it to MyDelete,
 * which adds the parameters and runs it.
 */
using System.Data.SqlClient;
using WelleFen;
using System.Data;


namespace WellaRia
{
	public class UserFieldItems
	{
		public static int Insert(SqlConnection connection,UserFieldEnum field,string item)
		{
			// On servers below 148 this returns 0 without calling the procedure. The other branch
			// returns the int that the helper reads for "@item_id".
			if(Company.GetServerVersion(connection)<148)
				return 0;
			return Data.ExecuteCommandReturnInt(connection,"spUserFieldItemInsert","@field_id",(int)field,"@item",item,"@item_id");
		}
		public static int Insert(SqlTransaction transaction,UserFieldEnum field,string item)
		{
			if(Company.GetServerVersion(transaction)<148)
				return 0;
			return Data.ExecuteCommandReturnInt(transaction,"spUserFieldItemInsert","@field_id",(int)field,"@item",item,"@item_id");
		}
		public static void Update(SqlConnection connection,int itemID, string UserFieldItem)
		{
			if(Company.GetServerVersion(connection)<148)
				return;

			Data.ExecuteCommand(connection,"spUserFieldItemUpdate","@item_id",itemID,"@item",UserFieldItem);
		}
		public static void Update(SqlTransaction transaction,int itemID, string UserFieldItem)
		{
			if(Company.GetServerVersion(transaction)<148)
				return;
			Data.ExecuteCommand(transaction,"spUserFieldItemUpdate","@item_id",itemID,"@item",UserFieldItem);
		}

		/// <param name="assignOrphansToitemID">orphaned user Field Items.  Has an effect only on user fields with the "Other" flag set.</param>
		public static void Delete(SqlConnection openConnection,int itemID,NullableInt assignOrphansToitemID)
		{
			// On servers below 148 nothing is deleted and no error is raised.
			if(Company.GetServerVersion(openConnection)<148)
				return;
			MyDelete(Data.CreateSqlCommand("spUserFieldItemDelete",openConnection),itemID,assignOrphansToitemID);
		}
		public static void Delete(SqlTransaction transaction,int itemID,NullableInt assignOrphansToitemID)
		{
			if(Company.GetServerVersion(transaction)<148)
				return;
			MyDelete(Data.CreateSqlCommand("spUserFieldItemDelete",transaction),itemID,assignOrphansToitemID);
		}

		/// <summary>
		/// Adds both parameters as explicitly typed ints and executes the command without reading
		/// any result.
		/// </summary>
		private static void MyDelete(SqlCommand command,int itemID,NullableInt assignOrphansToitemID)
		{
			SqlParameterCollection paramCollection;
			paramCollection=command.Parameters;
			paramCollection.Add("@item_id",SqlDbType.Int).Value=itemID;
			paramCollection.Add("@assign_orphans_to_item_id",SqlDbType.Int).Value=assignOrphansToitemID.Value;
			command.ExecuteNonQuery();
		}
		public static ListItem Select(SqlConnection connection,int itemID)
		{
			// Below version 148 this returns an item with empty text and ID 0 instead of querying.
			if(Company.GetServerVersion(connection)<148)
				return new ListItem("",0);
			return ListItems.Select(connection,"Item","itemID","spUserFieldItemSelect","@item_id",itemID);
		}
		public static IListItem[] List(SqlConnection connection,UserFieldEnum fieldID)
		{
			// Below version 148 this returns an empty array so that callers can iterate without a
			// null check.
			if(Company.GetServerVersion(connection)<148)
				return new ListItem[0];
			SqlCommand command;
			SqlParameterCollection paramCollection;
			command=Data.CreateSqlCommand("dbo.spUserFieldItemList",connection);
			paramCollection=command.Parameters;
			paramCollection.Add("@field_id",SqlDbType.Int).Value=(int)fieldID;
			// Builds list items from the "Item" column for text and the "ItemID" column for the
			// identifier.
			return ListItems.List(command,"Item","ItemID");
		}
		public static string GetUserFieldItemFromitemID(SqlConnection openConnection,int itemID)
		{
			// Below version 148 this returns an empty string. Otherwise it returns the "@item"
			// value the helper reads back.
			if(Company.GetServerVersion(openConnection)<148)
				return "";
			return Data.ExecuteCommandReturnString(openConnection,"spUserFieldItemGetItemFromItemID","@item_id",itemID,"@item");
		}
	}
}
