/*
 * Wraps the RTW item stored procedures: listing and single select go through IntListItems with the
 * table, key and order column names, while insert, update, delete and reordering call the
 * procedures directly through Data. Insert and Update each take either a connection or a
 * transaction, so they can join work the caller already has open.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class RTWItems {
		 
		public static IntListItem[] List(SqlConnection openConnection) {
			// Servers below version 208 get an empty array, and no procedure is called.
			if (Company.GetServerVersion(openConnection) < 208) {
				return new IntListItem[] { };
			}
			return IntListItems.List(openConnection, "Item", "ItemID", "Order", "spRTWItemList");
		}
		 
		public static IntListItem Select(SqlConnection openConnection, int itemID) {
			return IntListItems.Select(openConnection, "Item", "ItemID", "Order", "spRTWItemList", "@item_id", itemID);
		}
		 
		public static int Insert(SqlConnection openConnection, string item) {
			// The new key comes back through the "@item_id" output parameter and is returned as an
			// int.
			return Data.ExecuteCommandReturnInt(openConnection, "spRTWItemInsert", "@item", item, "@item_id");
		}
		 
		public static int Insert(SqlTransaction transaction, string item) {
			return Data.ExecuteCommandReturnInt(transaction, "spRTWItemInsert", "@item", item, "@item_id");
		}
		 
		public static void Update(SqlConnection openConnection, int itemID, string item) {
			Data.ExecuteCommand(openConnection, "spRTWItemUpdate", "@item_id", itemID, "@item", item);
		}
		 
		public static void Update(SqlTransaction transaction, int itemID, string item) {
			Data.ExecuteCommand(transaction, "spRTWItemUpdate", "@item_id", itemID, "@item", item);
		}
		 
		public static void Delete(SqlConnection openConnection, int itemID) {
			Data.ExecuteCommand(openConnection, "spRTWItemDelete", "@item_id", itemID);
		}
		 
		public static void MoveDown(SqlConnection openConnection, int itemID) {
			Data.ExecuteCommand(openConnection, "spRTWItemMoveDown", "@item_id", itemID);
		}
		 
		public static void MoveUp(SqlConnection openConnection, int itemID) {
			Data.ExecuteCommand(openConnection, "spRTWItemMoveUp", "@item_id", itemID);
		}
	}
}
