/*
 * Stores the detail lines of a payment, each with a comment, an applied amount and an invoice id,
 * through stored procedures. PaymentDetail sends its fields by insert or update, over an open
 * connection or inside a transaction, and PaymentDetailX adds the detail key and exposes it
 * through IListItem. PaymentDetails deletes by id, selects one row into a PaymentDetailSelect
 * (null when nothing matches), and lists every detail of a payment. The nested ordinals class
 * finds column positions once and then copies each row.
 */
using WelleFen;
using System.Data;
using System.Data.SqlClient;


namespace WellaRia
{
	public class PaymentDetail
	{
		public string Comment;
		public decimal Applied;
		public int InvoiceID;

		/// <summary>
		/// Comment is declared VarChar with size 50; SqlClient cuts longer strings to the declared
		/// size.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@comment", SqlDbType.VarChar, 50).Value = Comment;
			parameters.Add("@applied", SqlDbType.Money).Value = Applied;
			parameters.Add("@invoice_id", SqlDbType.Int).Value = InvoiceID;
		}

		public int Insert(SqlConnection openConnection, int PaymentID)
		{
			return MyInsert(Data.CreateSqlCommand("spPaymentDetailInsert", openConnection), PaymentID);
		}

		public int Insert(SqlTransaction transaction, int PaymentID)
		{
			return MyInsert(Data.CreateSqlCommand("spPaymentDetailInsert", transaction), PaymentID);
		}

		private int MyInsert(SqlCommand command, int paymentID)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@payment_id", SqlDbType.Int).Value = paymentID;
			SqlParameter detailID = parameters.Add("@detail_id", SqlDbType.Int);
			detailID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)detailID.Value;
		}

		public void Update(SqlConnection openConnection, int detailID)
		{
			MyUpdate(Data.CreateSqlCommand("spPaymentDetailUpdate", openConnection), detailID);
		}

		public void Update(SqlTransaction transaction, int detailID)
		{
			MyUpdate(Data.CreateSqlCommand("spPaymentDetailUpdate", transaction), detailID);
		}

		private void MyUpdate(SqlCommand command, int detailID)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@detail_id", SqlDbType.Int).Value = detailID;
			command.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// IListItem is implemented explicitly, so Key and Text are reachable only through the
	/// interface: Key is DetailID, and assigning Text overwrites Comment.
	/// </summary>
	public class PaymentDetailX : PaymentDetail, IListItem
	{
		public int DetailID;

		int IListItem.Key
		{
			get { return DetailID; }
		}
		string IListItem.Text
		{
			get { return Comment; }
			set { Comment = value; }
		}

		public void Update(SqlConnection openConnection)
		{
			Update(openConnection, DetailID);
		}

		public void Update(SqlTransaction transaction)
		{
			Update(transaction, DetailID);
		}
	}

	public class PaymentDetailSelect : PaymentDetailX
	{
		public int PaymentID;
	}

	public class PaymentDetails
	{
		public static void Delete(SqlConnection openConnection, int detailID)
		{
			Data.ExecuteCommand(openConnection, "spPaymentDetailDelete", "@detail_id", detailID);
		}

		public static void Delete(SqlTransaction transaction, int detailID)
		{
			Data.ExecuteCommand(transaction, "spPaymentDetailDelete", "@detail_id", detailID);
		}

		public static PaymentDetailSelect Select(SqlConnection openConnection, int detailID)
		{
			return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spPaymentDetailSelect", "@detail_id", detailID));
		}

		public static PaymentDetailSelect Select(SqlTransaction transaction, int detailID)
		{
			return MySelect(Data.ExecuteCommandReturnReader(transaction, "spPaymentDetailSelect", "@detail_id", detailID));
		}

		/// <summary>
		/// Reads at most one row, gives null on an empty result, and closes the reader in finally
		/// whether or not the fill throws.
		/// </summary>
		private static PaymentDetailSelect MySelect(IDataReader reader)
		{
			PaymentDetailSelect item;

			try
			{
				if ( reader.Read() ) 
				{
					item = new PaymentDetailSelect();
					PaymentDetailSelectOrdinals ordinals = new PaymentDetailSelectOrdinals(reader);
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
		/// The parameter type is inferred from the int value passed to Add. The caller owns the
		/// returned reader and must dispose it; List does this with a using block.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, int PaymentID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPaymentDetailList", openConnection);
			command.Parameters.Add("@payment_id", PaymentID);
			return command.ExecuteReader();
		}

		/// <summary>
		/// Ordinals are taken from the reader's schema before the first Read, so an empty result
		/// still works and gives a zero-length array.
		/// </summary>
		public static PaymentDetailSelect[] List(SqlConnection openConnection, int PaymentID)
		{
			System.Collections.ArrayList results = new System.Collections.ArrayList();

			using (IDataReader detailReader = ListAsReader(openConnection, PaymentID))
			{ 
				PaymentDetailSelectOrdinals ordinals = new PaymentDetailSelectOrdinals(detailReader);

				while (detailReader.Read()) 
				{
					PaymentDetailSelect detail = new PaymentDetailSelect();
					ordinals.FillObjectFromReader(detail, detailReader);
					results.Add(detail);
				}
			}

			return (PaymentDetailSelect[])results.ToArray(typeof(PaymentDetailSelect));
		}

		private class PaymentDetailSelectOrdinals
		{
			private int m_iDetailIDOrdinal;
			private int m_iCommentOrdinal;
			private int m_iAppliedOrdinal;
			private int m_iInvoiceIDOrdinal;
			private int m_iPaymentIDOrdinal;

			public PaymentDetailSelectOrdinals(IDataReader reader)
			{
				m_iDetailIDOrdinal = reader.GetOrdinal("DetailID");
				m_iCommentOrdinal = reader.GetOrdinal("Comment");
				m_iAppliedOrdinal = reader.GetOrdinal("Applied");
				m_iPaymentIDOrdinal = reader.GetOrdinal("PaymentID");
				m_iInvoiceIDOrdinal = reader.GetOrdinal("InvoiceID");
			}

			public void FillObjectFromReader(PaymentDetailSelect detail, IDataReader reader)
			{
				detail.DetailID = reader.GetInt32(m_iDetailIDOrdinal);
				detail.Comment = reader.GetString(m_iCommentOrdinal);
				detail.Applied = reader.GetDecimal(m_iAppliedOrdinal);
				detail.InvoiceID = reader.GetInt32(m_iInvoiceIDOrdinal);
				detail.PaymentID = reader.GetInt32(m_iPaymentIDOrdinal);
			}
		}
	}
}
