/*
 * Reads and writes payment records through stored procedures on SQL Server. Payment holds the
 * writable columns, and FillParameters sends them on both insert and update; each public overload
 * takes either a bare open connection or a transaction, and both lead into one private method.
 * PaymentX carries the stored key so it can update itself, and PaymentSelect adds the read-only
 * columns that come back from a select. PaymentSelectOrdinals finds each column position once per
 * reader and then copies rows into PaymentSelect objects, while Payments offers static delete,
 * calc and single-row select by id. The Invoices column is read only when the server version is
 * 115 or later.
 */
using System;
using WelleFen;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class Payment
	{
		public int EmployeeID;
		public int TypeID;
		public string TransactionNumber;
		public DateTime Received;
		public decimal Total;

		/// <summary>
		/// Shared by MyInsert and MyUpdate, so both procedures get the same five parameter names; a
		/// column added here must be accepted by both spPaymentInsert and spPaymentUpdate.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID;
			parameters.Add("@type_id", SqlDbType.Int).Value = TypeID;
			parameters.Add("@transaction_number", SqlDbType.VarChar).Value = TransactionNumber;
			// The date goes as an integer day count from NullableDate, not as a DateTime, which is
			// why the parameter type is Int.
			parameters.Add("@received_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Received);
			parameters.Add("@total", SqlDbType.Money).Value = Total;
		}

		/// <summary>
		/// The connection and transaction overloads differ only in how Data.CreateSqlCommand binds
		/// the command; the work is done in MyUpdate.
		/// </summary>
		public void Update(SqlConnection openConnection, int paymentID)
		{
			MyUpdate(Data.CreateSqlCommand("spPaymentUpdate", openConnection), paymentID);
		}

		public void Update(SqlTransaction transaction, int paymentID)
		{
			MyUpdate(Data.CreateSqlCommand("spPaymentUpdate", transaction), paymentID);
		}

		private void MyUpdate(SqlCommand command, int paymentID)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@payment_id", SqlDbType.Int).Value = paymentID;
			command.ExecuteNonQuery();
		}

		public int Insert(SqlConnection openConnection)
		{
			return MyInsert(Data.CreateSqlCommand("spPaymentInsert", openConnection));
		}

		public int Insert(SqlTransaction transaction)
		{
			return MyInsert(Data.CreateSqlCommand("spPaymentInsert", transaction));
		}

		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			SqlParameter paymentID = parameters.Add("@payment_id", SqlDbType.Int);
			paymentID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)paymentID.Value;
		}
	}

	/// <summary>
	/// Holds the key of an existing payment so Update can forward it to the base overloads and
	/// callers need not pass it again.
	/// </summary>
	public class PaymentX : Payment
	{
		public int PaymentID;

		public void Update(SqlConnection openConnection)
		{
			Update(openConnection, PaymentID);
		}

		public void Update(SqlTransaction transaction)
		{
			Update(transaction, PaymentID);
		}
	}

	/// <summary>
	/// Read model filled by PaymentSelectOrdinals. CreatedBy, LastUpdatedBy and Invoices start as
	/// empty strings; Invoices keeps that value when the server is older than 115 and the column is
	/// not read.
	/// </summary>
	public class PaymentSelect : PaymentX
	{
		public DateTime Created;
		public DateTime LastUpdated;
		public bool Split;
		public decimal Refund;
		public decimal Applied;
		public string Type;
		public string Status;
		public string Employee;
		public string CreatedBy = "";
		public string LastUpdatedBy = "";
		public string Invoices = "";
		public decimal Unapplied;
		public bool NSF;
	}

	/// <summary>
	/// Built once per reader. The positions are only valid for readers with the same column layout
	/// as the one passed to the constructor.
	/// </summary>
	internal class PaymentSelectOrdinals
	{
		private int m_iPaymentIDOrdinal;
		private int m_iEmployeeIDOrdinal;
		private int m_iTypeIDOrdinal;
		private int m_iReceivedOrdinal;
		private int m_iTransactionNumberOrdinal;
		private int m_iUnappliedOrdinal;
		private int m_iNSFOrdinal;
		private int m_iEmployeeOrdinal;
		private int m_iTypeOrdinal;
		private int m_iStatusOrdinal;
		private int m_iCreatedOrdinal;
		private int m_iCreatedByOrdinal;
		private int m_iLastUpdatedOrdinal;
		private int m_iLastUpdatedByOrdinal;
		private int m_iSplitOrdinal;
		private int m_iRefundOrdinal;
		private int m_iAppliedOrdinal;
		private int m_iTotalOrdinal;
		/// <summary>
		/// A value of -1 marks Invoices as absent; FillObjectFromReader checks it before reading.
		/// </summary>
		private int m_iInvoicesOrdinal = -1;

		/// <summary>
		/// GetOrdinal throws if a named column is missing, so the result set must contain every
		/// column listed here. The version decides whether Invoices is looked up; for example,
		/// version 114 leaves the ordinal at -1.
		/// </summary>
		public PaymentSelectOrdinals(IDataReader reader, int version)
		{
			m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
			m_iPaymentIDOrdinal = reader.GetOrdinal("PaymentID");
			m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
			m_iTypeOrdinal = reader.GetOrdinal("Type");
			m_iStatusOrdinal = reader.GetOrdinal("Status");
			m_iReceivedOrdinal = reader.GetOrdinal("Received");
			m_iTransactionNumberOrdinal = reader.GetOrdinal("Transaction Number");
			m_iCreatedOrdinal = reader.GetOrdinal("Created");
			m_iCreatedByOrdinal = reader.GetOrdinal("Created By");
			m_iLastUpdatedOrdinal = reader.GetOrdinal("Last Updated");
			m_iLastUpdatedByOrdinal = reader.GetOrdinal("Last Updated By");
			m_iSplitOrdinal = reader.GetOrdinal("Split");
			m_iRefundOrdinal = reader.GetOrdinal("Refund");
			m_iAppliedOrdinal = reader.GetOrdinal("Applied");
			m_iTotalOrdinal = reader.GetOrdinal("Total");
			m_iUnappliedOrdinal = reader.GetOrdinal("Unapplied");
			m_iNSFOrdinal = reader.GetOrdinal("NSF");
			if (version >= 115)
			{
				m_iInvoicesOrdinal = reader.GetOrdinal("Invoices");
			}
		}

		/// <summary>
		/// No column is checked with IsDBNull, so every value read here must be non-null in the row
		/// for the typed getters to succeed.
		/// </summary>
		public void FillObjectFromReader(PaymentSelect payment, IDataReader reader)
		{
			payment.Employee = reader.GetString(m_iEmployeeOrdinal);
			payment.PaymentID = reader.GetInt32(m_iPaymentIDOrdinal);
			payment.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			payment.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
			payment.Type = reader.GetString(m_iTypeOrdinal);
			payment.Status = reader.GetString(m_iStatusOrdinal);
			payment.Received = reader.GetDateTime(m_iReceivedOrdinal);
			payment.TransactionNumber = reader.GetString(m_iTransactionNumberOrdinal);
			payment.Created = reader.GetDateTime(m_iCreatedOrdinal);
			payment.CreatedBy = reader.GetString(m_iCreatedByOrdinal);
			payment.LastUpdated = reader.GetDateTime(m_iLastUpdatedOrdinal);
			payment.LastUpdatedBy = reader.GetString(m_iLastUpdatedByOrdinal);
			payment.Split = reader.GetBoolean(m_iSplitOrdinal);
			payment.Refund = reader.GetDecimal(m_iRefundOrdinal);
			payment.Applied = reader.GetDecimal(m_iAppliedOrdinal);
			payment.Total = reader.GetDecimal(m_iTotalOrdinal);
			payment.Unapplied = reader.GetDecimal(m_iUnappliedOrdinal);
			payment.NSF = reader.GetBoolean(m_iNSFOrdinal);
			if (m_iInvoicesOrdinal >= 0)
			{
				payment.Invoices = reader.GetString(m_iInvoicesOrdinal);
			}
		}
	}

	public class Payments
	{
		public static void Delete(SqlConnection openConnection, int paymentID)
		{
			Data.ExecuteCommand(openConnection, "spPaymentDelete", "@payment_id", paymentID);
		}

		public static void Delete(SqlTransaction transaction, int paymentID)
		{
			Data.ExecuteCommand(transaction, "spPaymentDelete", "@payment_id", paymentID);
		}

		/// <summary>
		/// Only a transaction overload exists, so spPaymentCalc always runs inside the caller's
		/// transaction.
		/// </summary>
		public static void Calc(SqlTransaction transaction, int paymentID)
		{
			Data.ExecuteCommand(transaction, "spPaymentCalc", "@payment_id", paymentID);
		}

		/// <summary>
		/// Reads the server version before opening the reader, so MySelect knows whether to map
		/// Invoices.
		/// </summary>
		public static PaymentSelect Select(SqlConnection openConnection, int PaymentID)
		{
			int version = Company.GetServerVersion(openConnection);
			return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spPaymentSelect", "@Payment_id", PaymentID), version);
		}

		public static PaymentSelect Select(SqlTransaction transaction, int PaymentID)
		{
			int version = Company.GetServerVersion(transaction);
			return MySelect(Data.ExecuteCommandReturnReader(transaction, "spPaymentSelect", "@Payment_id", PaymentID), version);
		}

		/// <summary>
		/// The using block disposes the reader after the rows are copied, so the returned DataTable
		/// no longer depends on the connection.
		/// </summary>
		public static DataTable ListAllColumns(SqlConnection openConnection, int batchID)
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPaymentList3", "@batch_id", batchID))
			{
				DataTable table = Data.ConvertDataReaderToDataTable(reader);
				return table;
			}
		}

		/// <summary>
		/// Only the first row is read, and null is returned when there are no rows. The finally
		/// block closes the reader on success and on exception, so no reader is left open on the
		/// connection.
		/// </summary>
		private static PaymentSelect MySelect(IDataReader reader, int version)
		{
			PaymentSelect item;

			try
			{
				if ( reader.Read() )
				{
					item = new PaymentSelect();
					PaymentSelectOrdinals ordinals = new PaymentSelectOrdinals(reader, version);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{
					item = null;
				}
			}
			finally
			{
				reader.Close();
			}

			return item;
		}
	}
}
