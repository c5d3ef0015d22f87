/*
 * Thin wrappers that add, rename, delete, fetch and list review types through stored procedures.
 * Insert and Update come as connection and transaction overloads; Delete, Select and List only
 * take a connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeReviewTypes
	{
		public static int Insert(SqlConnection connection, string employeeReviewType) {
			return Data.ExecuteCommandReturnInt(connection, "spEmployeeReviewTypeInsert", "@type", employeeReviewType, "@type_id");
		}
		public static int Insert(SqlTransaction transaction, string employeeReviewType) {
			return Data.ExecuteCommandReturnInt(transaction, "spEmployeeReviewTypeInsert", "@type", employeeReviewType, "@type_id");
		}
		public static void Update(SqlConnection connection, int employeeReviewTypeID, string employeeReviewType) {
			Data.ExecuteCommand(connection, "spEmployeeReviewTypeUpdate", "@type_id", employeeReviewTypeID, "@type", employeeReviewType);
		}
		public static void Update(SqlTransaction transaction, int employeeReviewTypeID, string employeeReviewType) {
			Data.ExecuteCommand(transaction, "spEmployeeReviewTypeUpdate", "@type_id", employeeReviewTypeID, "@type", employeeReviewType);
		}
		public static void Delete(SqlConnection connection, int employeeReviewTypeID) {
			Data.ExecuteCommand(connection, "spEmployeeReviewTypeDelete", "@type_id", employeeReviewTypeID);
		}
		/// <summary>
		/// Passes the Type and TypeID column names so ListItems can build the item from the
		/// selected row.
		/// </summary>
		public static ListItem Select(SqlConnection connection, int employeeReviewTypeID) {
			return ListItems.Select(connection, "Type", "TypeID", "spEmployeeReviewTypeSelect", "@type_id", employeeReviewTypeID);
		}
		/// <summary>
		/// Uses the same column names as Select, over every row of spEmployeeReviewTypeList.
		/// </summary>
		public static IListItem[] List(SqlConnection connection) {
			return ListItems.List(connection, "Type", "TypeID", "spEmployeeReviewTypeList");
		}
	}
}
