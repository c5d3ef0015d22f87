/*
 * Runs the pay-table stored procedures. Tables are added, renamed, deleted and read through the
 * shared Data and ListItems helpers. Pay rates are written one grade-and-step cell at a time
 * through MyUpdatePay. They are read back as a decimal array, a raw reader, or a DataTable whose
 * values can be scaled by a multiplier.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class PayTables
	{
        public static int Insert(SqlConnection connection, string table)
        {	
			// Returns the new table's ID, read through the @table_id parameter name.
			return Data.ExecuteCommandReturnInt(connection, "spPayTableInsert", "@table", table, "@table_id");
        }

		public static int Insert(SqlTransaction transaction, string table)
		{	
			return Data.ExecuteCommandReturnInt(transaction, "spPayTableInsert", "@table", table, "@table_id");
		}

		public static void Update(SqlConnection connection, int tableID, string table)
		{
			Data.ExecuteCommand(connection, "spPayTableUpdate", "@table_id", tableID, "@table", table);
		}

		public static void Update(SqlTransaction transaction, int tableID, string table)
		{
			Data.ExecuteCommand(transaction, "spPayTableUpdate", "@table_id", tableID, "@table", table);
		}

		public static void Delete(SqlConnection connection, int tableID)
		{
			Data.ExecuteCommand(connection, "spPayTableDelete", "@table_id", tableID);
		}

		public static ListItem Select(SqlConnection connection, int tableID)
		{
			return ListItems.Select(connection, "Pay Table", "PayTableID", "spPayTableSelect", "@table_id", tableID);
        }

		public static IListItem[] ListV26(SqlConnection connection)
		{
			return ListItems.List(connection, "Pay Table", "PayTableID", "spPayTableList");
		}

        /// <summary>
        /// Sets the rate for one grade and step pair. Both overloads build the command differently
        /// but share MyUpdatePay.
        /// </summary>
        public static void UpdatePay(SqlConnection openConnection, int gradeID, int stepID, decimal rate)
        {
			MyUpdatePay(Data.CreateSqlCommand("spPayUpdate", openConnection), gradeID, stepID, rate);
        }

		public static void UpdatePay(SqlTransaction transaction, int gradeID, int stepID, decimal rate)
		{
			MyUpdatePay(Data.CreateSqlCommand("spPayUpdate", transaction), gradeID, stepID, rate);
		}

        public static void MyUpdatePay(SqlCommand command, int gradeID, int stepID, decimal rate)
        {
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@grade_id", SqlDbType.Int).Value = gradeID;
			parameters.Add("@step_id", SqlDbType.Int).Value = stepID;
			parameters.Add("@ratE", SqlDbType.Decimal).Value = rate;
			command.ExecuteNonQuery();
        }

		public static decimal[] ListPay(SqlConnection openConnection, int tableID)
		{
			return Data.ExecuteCommandReturnDecimalArray(ListPayAsReader(openConnection, tableID));
		}

		/// <summary>
		/// The caller must dispose the returned reader; ListPayAsTable does this with a using
		/// block.
		/// </summary>
		public static IDataReader ListPayAsReader(SqlConnection openConnection, int tableID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPayList", "@table_id", tableID);
		}

		public static DataTable ListPayAsTable(SqlConnection openConnection, int tableID, decimal multiplier)
		{
			ObjectDelegateReturnObject convertColumn;

			// A multiplier of exactly 1 passes no converter, so values reach the table unchanged.
			// Any other value applies: with 1.5, a converted value of 20 becomes 30.
			if (multiplier == 1)
			{
				convertColumn = null;
			}
			else
			{
				ApplyMultiplier am = new ApplyMultiplier();
				am.Multiplier = multiplier;
				convertColumn = new ObjectDelegateReturnObject(am.Apply);
			}

			DataTable dt;

			using (IDataReader reader = ListPayAsReader(openConnection, tableID))
			{
				dt = Data.ConvertDataReaderToDataTable(reader, "PayGradeID", "Pay Grade", "Pay Step", "Hourly Rate", convertColumn);
			}

			return dt;
		}

		/// <summary>
		/// Holds the multiplier for the delegate. Apply unboxes its argument as decimal, so a value
		/// boxed as any other type, or DBNull, throws InvalidCastException.
		/// </summary>
		private class ApplyMultiplier
		{
			public decimal Multiplier;

			public object Apply(object val)
			{
				return Multiplier * (decimal)val;
			}
		}
	}
}
