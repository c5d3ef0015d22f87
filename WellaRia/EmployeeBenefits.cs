/*
 * Runs the employee-benefit stored procedures: an update that writes an EmployeeBenefit, a
 * single-row select, a pivot report and a date-range estimate list. Each path builds a
 * stored-procedure command through WelleFen.Data on an open connection or transaction that the
 * caller supplies, and nothing here opens or closes connections. Several paths first ask Company
 * for the server version. They then pass it on to the item's parameter filler or to the column
 * map, or use it to skip the call altogether.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeBenefits
	{
		#region Update

		/// <summary>
		/// Looks up the server version on the open connection, then hands it to the shared private
		/// Update together with a command for spEmployeeBenefitUpdate on that connection.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeBenefit item)
		{
			//----------------------------------------------------------------
			// Always supported
			//----------------------------------------------------------------
			int serverVersion = Company.GetServerVersion(openConnection);
			Update(serverVersion,WelleFen.Data.CreateSqlCommand("spEmployeeBenefitUpdate",openConnection),item);
		}

		/// <summary>
		/// Same as the connection overload, except that the version lookup and the command both run
		/// inside the caller's transaction, so the write commits or rolls back with it.
		/// </summary>
		public static void Update(SqlTransaction transaction, EmployeeBenefit item)
		{
			//----------------------------------------------------------------
			// Always supported
			//----------------------------------------------------------------
			int serverVersion = Company.GetServerVersion(transaction);
			Update(serverVersion,WelleFen.Data.CreateSqlCommand("spEmployeeBenefitUpdate",transaction),item);
		}

		/// <summary>
		/// Shared tail of both public Update overloads. The item adds its own parameters for the
		/// given server version, then the procedure runs and no result is read back.
		/// </summary>
		private static void Update(int serverVersion,SqlCommand command,EmployeeBenefit item)
		{
			//----------------------------------------------------------------
			// Always supported
			//----------------------------------------------------------------
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(serverVersion,parameters);

			command.ExecuteNonQuery();
		}		

		#endregion

		#region Select

		/// <summary>
		/// Returns the first row of spEmployeeBenefitSelect for the employee and benefit pair as an
		/// EmployeeBenefitSelect, or null when the procedure returns no rows. Any further rows are
		/// ignored.
		/// </summary>
		public static EmployeeBenefitSelect Select(SqlConnection openConnection,int employeeID,int benefitID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection,"spEmployeeBenefitSelect"
				,"@employee_id",employeeID
				,"@benefit_id",benefitID
				);
			try
			{
				if (reader.Read())
				{
					EmployeeBenefitSelect item = new EmployeeBenefitSelect();
					// The column map is built only after a row is known to exist, and it receives
					// the server version along with the reader.
					EmployeeBenefitSelectOrdinals ordinals = new EmployeeBenefitSelectOrdinals(serverVersion,reader);
					ordinals.FillObjectFromReader(item,reader);
					return item;
				}
				else
				{
					return null;
				}
			}
			finally
			{
				// Runs on both return paths and on exceptions, so the reader never outlives this
				// call.
				reader.Close();
			}
		}

		#endregion

		#region Pivot

		/// <summary>
		/// Runs spEmployeeBenefitPivot with two grouping axes, a function and a data choice, and
		/// converts the rows to a DataTable by passing the names X, Y and XY to the helper.
		/// authorized returns the procedure's output flag.
		/// </summary>
		public static DataTable Pivot(SqlConnection openConnection,EmployeeBenefitReportAxisEnum x,EmployeeBenefitReportAxisEnum y,EmployeeBenefitFunctionEnum fn,EmployeeBenefitDataEnum d,DateTime asOf,int batchID,out bool authorized)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeBenefitPivot",openConnection);
			SqlParameterCollection parameters = command.Parameters;
			// The enums go over as plain Int values, so the procedure sees each member's number
			// and not its name.
			parameters.Add("@x_group",SqlDbType.Int).Value = x;
			parameters.Add("@y_group",SqlDbType.Int).Value = y;
			parameters.Add("@xy_function",SqlDbType.Int).Value = fn;
			parameters.Add("@xy_data",SqlDbType.Int).Value = d;
			// The as-of date is sent as a whole-day count past 1900 rather than as a datetime,
			// which matches the Int type of @as_of.
			parameters.Add("@as_of",SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(asOf);
			parameters.Add("@batch_id",SqlDbType.Int).Value = batchID;
			SqlParameter parameterAuthorized = parameters.Add("@authorized",SqlDbType.Bit);
			parameterAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = command.ExecuteReader())
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader,"X","Y","XY",(WelleFen.ObjectDelegateReturnObject)null);
			}

			// SQL Server fills output parameters only once the reader is closed, and the using
			// block above closes it before this read.
			authorized = (bool) parameterAuthorized.Value;
			return table;
		}

		#endregion

		#region ListEstimateAsTable

		/// <summary>
		/// Returns the spEmployeeBenefitEstimate rows for the start and stop days and the benefit
		/// as a DataTable, with authorized taken from the procedure's output flag.
		/// </summary>
		public static DataTable ListEstimateAsTable(SqlConnection openConnection,DateTime start,DateTime stop,WelleFen.NullableInt benefitID,out bool authorized)
		{
			//----------------------------------------------------------------
			// Does not exist for old data
			//----------------------------------------------------------------
			if (Company.GetServerVersion(openConnection) < 209)
			{
				// Below version 209 the query is skipped. For example, version 208 returns an
				// empty DataTable with authorized true, while version 209 runs the procedure.
				authorized = true;
				return new DataTable();
			}

			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeBenefitEstimate",openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@start_day",SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day",SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(stop);
			// benefitID is a nullable wrapper, and its Value is what the procedure receives.
			parameters.Add("@benefit_id",SqlDbType.Int).Value = benefitID.Value;
			SqlParameter parameterAuthorized = parameters.Add("@authorized",SqlDbType.Bit);
			parameterAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = command.ExecuteReader())
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			// Like Pivot, this reads the output flag only after the reader has been disposed.
			authorized = (bool) parameterAuthorized.Value;
			return table;
		}

		#endregion
	}
}
