/*
 * Runs the invoice detail stored procedures: update, delete, select of one detail, and list by
 * invoice. Each public method has a connection and a transaction overload that builds the command
 * and shares a private worker, so each parameter set is defined in one place. Reads go through
 * InvoiceDetailSelectOrdinals, which resolves column positions once per result set and then maps
 * each row into an InvoiceDetailSelect. Readers are closed in finally blocks, except the one that
 * ListAsReader returns to its caller.
 */
using System.Data.SqlClient;
using WelleFen;
using System.Data;
using System.Collections;

namespace WellaRia
{
	public class InvoiceDetails
	{
		//================================
		// Update
		//================================

		// This subroutine updates an InvoiceDetail which has an InvoiceDetailID.
		public static void Update(SqlConnection openConnection, InvoiceDetailX invoiceDetail)
		{
			// The id comes from the object's DetailID, so these two overloads need an
			// InvoiceDetailX.
			SqlCommand command = Data.CreateSqlCommand("spInvoiceDetailUpdate", openConnection);
			MyUpdate(command, invoiceDetail, invoiceDetail.DetailID);
		}

		public static void Update(SqlTransaction transaction, InvoiceDetailX invoiceDetail)
		{
			SqlCommand command = Data.CreateSqlCommand("spInvoiceDetailUpdate", transaction);
			MyUpdate(command, invoiceDetail, invoiceDetail.DetailID);
		}

		public static void Update(SqlConnection openConnection, InvoiceDetail invoiceDetail, int detailID)
		{
			SqlCommand command = Data.CreateSqlCommand("spInvoiceDetailUpdate", openConnection);
			MyUpdate(command, invoiceDetail, detailID);
		}

		public static void Update(SqlTransaction transaction, InvoiceDetail invoiceDetail, int detailID)
		{
			SqlCommand command = Data.CreateSqlCommand("spInvoiceDetailUpdate", transaction);
			MyUpdate(command, invoiceDetail, detailID);
		}

		private static void MyUpdate(SqlCommand command, InvoiceDetail invoiceDetail, int detailID)
		{
			SqlParameterCollection parameters = command.Parameters;
			invoiceDetail.FillParameters(parameters);
			parameters.Add(
				"@detail_id", 
				System.Data.SqlDbType.Int).Value = detailID;

			command.ExecuteNonQuery();
		}

		//================================
		// Delete
		//================================

		/// <summary>This soubroutine deletes an invoice detail.</summary>
		public static void Delete(SqlConnection openConnection, int detailID)
		{
			// A single-parameter helper sends @detail_id to spInvoiceDetailDelete. The two
			// overloads differ only in whether a connection or a transaction runs it.
			Data.ExecuteCommand(openConnection, "spInvoiceDetailDelete", "@detail_id", detailID);
		}

		/// <summary>This soubroutine deletes an invoice detail.</summary>
		public static void Delete(SqlTransaction transaction, int detailID)
		{
			Data.ExecuteCommand(transaction, "spInvoiceDetailDelete", "@detail_id", detailID);
		}

		//================================
		// Select
		//================================

		/// <summary>This function retrieves a detail.</summary>
		public static InvoiceDetailSelect Select(SqlConnection openConnection, int detailID)
		{
			return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spInvoiceDetailSelect", "@detail_id", detailID));
		}

		/// <summary>This function retrieves a detail.</summary>
		public static InvoiceDetailSelect Select(SqlTransaction transaction, int detailID)
		{
			return MySelect(Data.ExecuteCommandReturnReader(transaction, "spInvoiceDetailSelect", "@detail_id", detailID));
		}

		/// <summary>
		/// Only the first row is read, and no row yields null. The ordinals are looked up only once
		/// a row exists, and the finally block closes the reader even when a column read throws.
		/// </summary>
		private static InvoiceDetailSelect MySelect(System.Data.IDataReader reader)
		{
			InvoiceDetailSelect	invoiceDetail;
			try
			{
				if (reader.Read())
				{
					invoiceDetail = new InvoiceDetailSelect();
					InvoiceDetailSelectOrdinals ordinals = new InvoiceDetailSelectOrdinals(reader);
					ordinals.FillObjectFromReader(invoiceDetail, reader);
				}
				else
				{
					invoiceDetail = null;
				}
			}
			finally
			{
				reader.Close();
			}
			return invoiceDetail;
		}

		//================================
		// List
		//================================

		/// <summary>This function returns a reader listing the invoice details under the given batch.</summary>
		static public System.Data.IDataReader ListAsReader(SqlConnection openConnection, int batchID)
		{
			// The caller owns the returned open reader and must close it.
			SqlCommand	command = Data.CreateSqlCommand("spInvoiceDetailList", openConnection);
			// This Add call takes the value as an object, so the parameter type is inferred from
			// the int.
			command.Parameters.Add("@batch_id", batchID);
        
			return command.ExecuteReader();
		}
		/// <summary>This function returns an array listing the invoice details under the given invoice.</summary>
		static public InvoiceDetailSelect[] List(SqlConnection openConnection, int invoiceID)
		{
			// The procedure lists by batch, so Batches.Prepare first yields a batch id for the
			// invoice on this same connection.
			int batchID = Batches.Prepare(openConnection, invoiceID);

			System.Data.IDataReader reader = ListAsReader(
				openConnection, 
				batchID);
		
			ArrayList details = new ArrayList();
			try
			{
				// Listup the details.
				InvoiceDetailSelectOrdinals ordinals = new InvoiceDetailSelectOrdinals(reader);
				while (reader.Read())
				{
					InvoiceDetailSelect detail = new InvoiceDetailSelect();
					ordinals.FillObjectFromReader(detail, reader);
					details.Add(detail);
				}
			}
			finally
			{
				reader.Close();
			}
			// Rows keep the order the procedure returns them in. With no rows, the result is an
			// empty array, not null.
			return (InvoiceDetailSelect[])details.ToArray(typeof(InvoiceDetailSelect));
		}

		// This private class is instantiated in order to optimize the process of reading them from a reader.
		private class InvoiceDetailSelectOrdinals
		{
			private int m_iDetailIDOrdinal;
			private int m_iTextOrdinal;
			private int m_iSplitAmountOrdinal;
			private int m_iOrderOrdinal;
			private int m_iInvoiceIDOrdinal;
			private int m_iUnitsOrdinal;
			private int m_iUnitRateOrdinal;
			private int m_iFixedOrdinal;
            private int m_iDayOrdinal;

			/// <summary>
			/// Several names contain spaces, such as "Split Amount" and "Unit Rate", and the "Date"
			/// column feeds m_iDayOrdinal. GetOrdinal throws if any of the nine is missing.
			/// </summary>
			public InvoiceDetailSelectOrdinals(System.Data.IDataReader reader)
			{
				m_iDetailIDOrdinal = reader.GetOrdinal("DetailID");
				m_iTextOrdinal = reader.GetOrdinal("Text");
                m_iSplitAmountOrdinal = reader.GetOrdinal("Split Amount");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
				m_iInvoiceIDOrdinal = reader.GetOrdinal("InvoiceID");
                m_iUnitsOrdinal = reader.GetOrdinal("Units");
                m_iUnitRateOrdinal = reader.GetOrdinal("Unit Rate");
                m_iFixedOrdinal = reader.GetOrdinal("Fixed");
                m_iDayOrdinal = reader.GetOrdinal("Date");
			}
	
			/// <summary>
			/// Every column is read without a DBNull check, so the reader must be on a row where
			/// all nine values are non-NULL.
			/// </summary>
			public void FillObjectFromReader(InvoiceDetailSelect detail, System.Data.IDataReader reader)
			{
				detail.DetailID			= reader.GetInt32(m_iDetailIDOrdinal);
                detail.Text = reader.GetString(m_iTextOrdinal);
                detail.SplitAmount = reader.GetDecimal(m_iSplitAmountOrdinal);
                detail.Order = reader.GetInt32(m_iOrderOrdinal);
                detail.InvoiceID = reader.GetInt32(m_iInvoiceIDOrdinal);
                detail.Units = reader.GetDecimal(m_iUnitsOrdinal);
                detail.UnitRate = reader.GetDecimal(m_iUnitRateOrdinal);
                detail.Fixed = reader.GetDecimal(m_iFixedOrdinal);
                detail.Date = reader.GetDateTime(m_iDayOrdinal);
			}
		}
	}
}
