/*
 * Passes payment-type create, rename, delete and read requests to stored procedures through the
 * shared Data and ListItems helpers. Insert and update each have a connection and a transaction
 * overload.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class PaymentTypes
	{
        public static int Insert(SqlConnection connection, string text)
        {
			// Returns the new type's ID, read through the @type_id parameter name.
			return Data.ExecuteCommandReturnInt(connection, "spPaymentTypeInsert", "@type", text, "@type_id");
		}

		public static int Insert(SqlTransaction transaction, string text)
		{
			return Data.ExecuteCommandReturnInt(transaction, "spPaymentTypeInsert", "@type", text, "@type_id");
		}

        public static void Update(SqlConnection connection, int typeID, string text)
        {
			Data.ExecuteCommand(connection, "spPaymentTypeUpdate", "@type_id", typeID, "@type", text);
        }

		public static void Update(SqlTransaction transaction, int typeID, string text)
		{
			Data.ExecuteCommand(transaction, "spPaymentTypeUpdate", "@type_id", typeID, "@type", text);
		}

        public static void Delete(SqlConnection connection, int typeID)
        {
			Data.ExecuteCommand(connection, "spPaymentTypeDelete", "@type_id", typeID);
        }

		public static ListItem Select(SqlConnection connection, int typeID)
		{
			// Select and List pass the same column names, Type and TypeID, to ListItems.
			return ListItems.Select(connection, "Type", "TypeID", "spPaymentTypeSelect", "@type_id", typeID);
        }

        public static IListItem[] List(SqlConnection openConnection)
        {
            return ListItems.List(openConnection, "Type", "TypeID", "spPaymentTypeList");
        }
	}
}
