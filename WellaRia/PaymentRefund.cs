/*
 * Stores refunds against a payment, each with a comment, an amount and a date, through stored
 * procedures. PaymentRefund sends its fields by insert or update, over an open connection or
 * inside a transaction, and PaymentRefundX adds the refund key and exposes it through IListItem.
 * PaymentRefunds deletes by refund id, selects one refund (null when nothing matches), and lists
 * every refund for a payment id. A nested ordinals class finds column positions once per reader
 * and copies each row.
 */
using System;
using WelleFen;
using System.Data;
using System.Data.SqlClient;


namespace WellaRia
{
	public class PaymentRefund
	{
		public string Comment;
		public decimal Amount;
		public DateTime Date;

		/// <summary>
		/// The date is sent as an Int day count from NullableDate, and the comment as VarChar(50);
		/// SqlClient cuts longer comments to that size.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@comment", SqlDbType.VarChar, 50).Value = Comment;
			parameters.Add("@amount", SqlDbType.Money).Value = Amount;
			parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Date);
		}

		public int Insert(SqlConnection openConnection, int paymentID)
		{
			return MyInsert(Data.CreateSqlCommand("spPaymentRefundInsert", openConnection), paymentID);
		}

		public int Insert(SqlTransaction transaction, int paymentID)
		{
			return MyInsert(Data.CreateSqlCommand("spPaymentRefundInsert", transaction), paymentID);
		}

		private int MyInsert(SqlCommand command, int paymentID)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@payment_id", SqlDbType.Int).Value = paymentID;
			SqlParameter refundID = parameters.Add("@refund_id", SqlDbType.Int);
			refundID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)refundID.Value;
		}

		public void Update(SqlConnection openConnection, int refundID)
		{
			MyUpdate(Data.CreateSqlCommand("spPaymentRefundUpdate", openConnection), refundID);
		}

		public void Update(SqlTransaction transaction, int refundID)
		{
			MyUpdate(Data.CreateSqlCommand("spPaymentRefundUpdate", transaction), refundID);
		}

		private void MyUpdate(SqlCommand command, int refundID)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@refund_id", SqlDbType.Int).Value = refundID;
			command.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Key returns RefundID and Text reads or writes Comment, both only through the IListItem
	/// interface.
	/// </summary>
	public class PaymentRefundX : PaymentRefund, IListItem
	{
		public int RefundID;

		int IListItem.Key
		{
			get { return RefundID; }
		}
		string IListItem.Text
		{
			get { return Comment; }
			set { Comment = value; }
		}

		public void Update(SqlConnection openConnection)
		{
			Update(openConnection, RefundID);
		}

		public void Update(SqlTransaction transaction)
		{
			Update(transaction, RefundID);
		}
	}

	public class PaymentRefundSelect : PaymentRefundX
	{
		public int PaymentID;
	}

	public class PaymentRefunds
	{
		public static void Delete(SqlConnection openConnection, int RefundID)
		{
			Data.ExecuteCommand(openConnection, "spPaymentRefundDelete", "@refund_id", RefundID);
		}

		public static void Delete(SqlTransaction transaction, int RefundID)
		{
			Data.ExecuteCommand(transaction, "spPaymentRefundDelete", "@refund_id", RefundID);
		}

		public static PaymentRefundSelect Select(SqlConnection openConnection, int RefundID)
		{
			return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spPaymentRefundSelect", "@refund_id", RefundID));
		}

		public static PaymentRefundSelect Select(SqlTransaction transaction, int RefundID)
		{
			return MySelect(Data.ExecuteCommandReturnReader(transaction, "spPaymentRefundSelect", "@refund_id", RefundID));
		}

		/// <summary>
		/// Reads the first row only, returns null when there is none, and closes the reader in
		/// finally.
		/// </summary>
		private static PaymentRefundSelect MySelect(IDataReader reader)
		{
			PaymentRefundSelect item;

			try
			{
				if ( reader.Read() ) 
				{
					item = new PaymentRefundSelect();
					PaymentRefundSelectOrdinals ordinals = new PaymentRefundSelectOrdinals(reader);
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

		/// <summary>
		/// The caller must dispose the returned reader; List wraps it in using.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, int PaymentID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPaymentRefundList", openConnection);
			command.Parameters.Add("@payment_id", PaymentID);
			return command.ExecuteReader();
		}

		/// <summary>
		/// Ordinals are resolved once before the loop, so each row is filled by index; no rows
		/// gives an empty array.
		/// </summary>
		public static PaymentRefundSelect[] List(SqlConnection openConnection, int PaymentID)
		{
			System.Collections.ArrayList results = new System.Collections.ArrayList();

			using (IDataReader RefundReader = ListAsReader(openConnection, PaymentID))
			{ 
				PaymentRefundSelectOrdinals ordinals = new PaymentRefundSelectOrdinals(RefundReader);

				while (RefundReader.Read()) 
				{
					PaymentRefundSelect Refund = new PaymentRefundSelect();
					ordinals.FillObjectFromReader(Refund, RefundReader);
					results.Add(Refund);
				}
			}

			return (PaymentRefundSelect[])results.ToArray(typeof(PaymentRefundSelect));
		}

		private class PaymentRefundSelectOrdinals
		{
			private int m_iRefundIDOrdinal;
			private int m_iCommentOrdinal;
			private int m_iAmountOrdinal;
			private int m_iPaymentIDOrdinal;
			private int m_iDateOrdinal;

			public PaymentRefundSelectOrdinals(IDataReader reader)
			{
				m_iRefundIDOrdinal = reader.GetOrdinal("RefundID");
				m_iCommentOrdinal = reader.GetOrdinal("Comment");
				m_iAmountOrdinal = reader.GetOrdinal("Amount");
				m_iPaymentIDOrdinal = reader.GetOrdinal("PaymentID");
				m_iDateOrdinal = reader.GetOrdinal("Date");
			}

			/// <summary>
			/// None of the columns is checked for NULL before its typed read, so each must hold a
			/// value in every row.
			/// </summary>
			public void FillObjectFromReader(PaymentRefundSelect Refund, IDataReader reader)
			{
				Refund.RefundID = reader.GetInt32(m_iRefundIDOrdinal);
				Refund.Comment = reader.GetString(m_iCommentOrdinal);
				Refund.Amount = reader.GetDecimal(m_iAmountOrdinal);
				Refund.PaymentID = reader.GetInt32(m_iPaymentIDOrdinal);
				Refund.Date = reader.GetDateTime(m_iDateOrdinal);
			}
		}
	}
}
