/*
 * Looks up employee pay and billing rates through stored procedures. Select fetches the rate for
 * an employee, project and time type on a date, on either a connection or a transaction, and both
 * overloads go through MySelect. Hash loads the current rates of active employees into a table
 * keyed by employee id and retries on deadlock. A private ordinals class maps result columns to
 * EmployeeRate fields and skips the fixed pay and billing columns on servers before version 47.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A serializable record of one employee's rates. FixedPay and FixedBilling stay zero when the
	/// server predates those columns.
	/// </summary>
	[Serializable]
	public class EmployeeRate
	{
		public int EmployeeID;
		public decimal PayRate;
		public decimal FixedPay;
		public decimal BillingRate;
		public decimal FixedBilling;
		public int DefaultTimeTypeID;
	}

	public class EmployeeRates
	{
		public static EmployeeRate Select (SqlConnection openConnection, NullableInt employeeID, NullableInt projectID, NullableInt timeTypeID, DateTime asof)
		{
			int version = Company.GetServerVersion( openConnection );
			SqlCommand command = Data.CreateSqlCommand( "spEmployeeRateSelect", openConnection );
			return MySelect( command, version, employeeID, projectID, timeTypeID, asof );
		}

		public static EmployeeRate Select (SqlTransaction transaction, NullableInt employeeID, NullableInt projectID, NullableInt timeTypeID, DateTime asof)
		{
			int version = Company.GetServerVersion( transaction );
			SqlCommand command = Data.CreateSqlCommand( "spEmployeeRateSelect", transaction );
			return MySelect( command, version, employeeID, projectID, timeTypeID, asof );
		}

		/// <summary>
		/// Adds the lookup parameters to a command that has already been created and reads at most
		/// one row, returning null when there is none. The reader is closed in finally whether or
		/// not filling succeeds.
		/// </summary>
		private static EmployeeRate MySelect (SqlCommand command, int version, NullableInt employeeID, NullableInt projectID, NullableInt timeTypeID, DateTime asof)
		{
			EmployeeRate ret;
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@employee_id", SqlDbType.Int ).Value = employeeID.Value;
			parameters.Add( "@project_id", SqlDbType.Int ).Value = projectID.Value;
			parameters.Add( "@time_type_id", SqlDbType.Int ).Value = timeTypeID.Value;
			parameters.Add( "@day", SqlDbType.Int ).Value = NullableDate.ConvertDateTimeToDaysPast1900( asof );
			IDataReader reader = command.ExecuteReader();
			try {
				if (reader.Read()) {
					ret = new EmployeeRate();
					EmployeeRateOrdinals ordinals = new EmployeeRateOrdinals( reader, version );
					ordinals.FillObjectFromReader( ret, reader );
				} else {
					ret = null;
				}
			} finally {
				reader.Close();
			}
			return ret;
		}

		/// <summary>
		/// Hash a tables pay rates, actives only, and only the most recent record
		/// </summary>
		public static Hashtable Hash (SqlConnection openConnection, NullableInt employeeID)
		{
			int version = Company.GetServerVersion( openConnection );
			Hashtable ret = new Hashtable();
			int errCount = 0;
			// The first deadlock retries at once, the second waits 500 ms and retries, and a third
			// is rethrown, so at most three attempts run. Any other SQL error is rethrown on its
			// first occurrence.
			while (true) {
				try {
					// The table is cleared on each attempt so that rows read before a failed
					// attempt don't carry into the next one.
					ret.Clear();
					// get actives only, the one with the max start date
					IDataReader reader = Data.ExecuteCommandReturnReader( openConnection, "spEmployeeRateList", "@day", NullableDate.ConvertDateTimeToDaysPast1900(DateTime.Today), "@employee_id", employeeID );
					try {
						EmployeeRateOrdinals ordinals = new EmployeeRateOrdinals( reader, version );
						while (reader.Read()) {
							EmployeeRate item = new EmployeeRate();
							ordinals.FillObjectFromReader( item, reader );
							// If two rows share an employee id, the later row replaces the earlier
							// one.
							ret[ item.EmployeeID ] = item;
						}
					} finally {
						reader.Close();
					}
				} catch (System.Data.SqlClient.SqlException ex) {
					// maybe this was a deadlock.  If so retry.  Oh, 1205 is the deadlock error code
					if (ex.Number != 1205) throw;
					errCount++;
					if (errCount == 1) continue;
					if (errCount == 2) {
						Thread.Sleep( 500 );
						continue;
					}
					throw;
				}
				// Reached only after a full read that threw no exception.
				break;
			}
			return ret;
		}

		public void UpdateBillingRate (System.Data.SqlClient.SqlTransaction transaction, int employeeID, decimal billingRate)
		{
			SqlCommand command = Data.CreateSqlCommand( "spEmployeeBillingRateUpdate", transaction );
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@employee_id", SqlDbType.Int ).Value = employeeID;
			parameters.Add( "@billing_rate", SqlDbType.Decimal ).Value = billingRate;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Runs a procedure that returns no result set and takes the billing rate from its output
		/// parameter.
		/// </summary>
		public decimal GetBillingRate( System.Data.SqlClient.SqlTransaction transaction, int employeeID)
		{
			SqlCommand command = Data.CreateSqlCommand( "spEmployeeBillingRateGet", transaction );
			SqlParameterCollection parameters = command.Parameters;
			SqlParameter billingRateParam = parameters.Add( "@billing_rate", SqlDbType.Decimal );
			billingRateParam.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (decimal)billingRateParam.Value;
		}

		/// <summary>
		/// Follows the same pattern as the project ordinals: positions are taken once per result
		/// set, and -1 marks columns missing on older server versions.
		/// </summary>
		private class EmployeeRateOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iPayRateOrdinal;
			private int m_iFixedPayOrdinal;
			private int m_iBillingRateOrdinal;
			private int m_iFixedBillingOrdinal;
			private int m_iDefaultTimeTypeIDOrdinal;

			public EmployeeRateOrdinals (IDataReader reader, int serverVersion)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal( "EmployeeID" );
				m_iPayRateOrdinal = reader.GetOrdinal( "Pay Rate" );
				m_iBillingRateOrdinal = reader.GetOrdinal( "Billing Rate" );
				m_iDefaultTimeTypeIDOrdinal = reader.GetOrdinal( "DefaultTimeTypeID" );
				if (serverVersion >= 47) {
					m_iFixedPayOrdinal = reader.GetOrdinal( "Fixed Pay" );
					m_iFixedBillingOrdinal = reader.GetOrdinal( "Fixed Billing" );
				} else {
					m_iFixedPayOrdinal = -1;
					m_iFixedBillingOrdinal = -1;
				}
			}

			public void FillObjectFromReader (EmployeeRate item, IDataReader reader)
			{
				item.EmployeeID = reader.GetInt32( this.m_iEmployeeIDOrdinal );
				item.PayRate = reader.GetDecimal( this.m_iPayRateOrdinal );
				item.BillingRate = reader.GetDecimal( this.m_iBillingRateOrdinal );
				item.DefaultTimeTypeID = reader.GetInt32( this.m_iDefaultTimeTypeIDOrdinal );
				// Both fixed positions are always set together, so checking one covers both.
				if (this.m_iFixedPayOrdinal >= 0) {
					item.FixedPay = reader.GetDecimal( this.m_iFixedPayOrdinal );
					item.FixedBilling = reader.GetDecimal( this.m_iFixedBillingOrdinal );
				}
			}
		}
	}
}
