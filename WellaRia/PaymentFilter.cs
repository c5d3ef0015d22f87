/*
 * Holds payment search criteria and runs them through a batch on the server. The NullableInt and
 * TriState fields start Null, and the dates span DateTime.MinValue to MaxValue; the static
 * factories change only the fields they need. Listing first calls Batch, which on servers at
 * version 115 or later runs spPaymentFilter to tag matches under a random batch id and otherwise
 * returns -1. The list procedures are then called with that id, and List turns the rows into
 * PaymentSelect objects using the shared ordinal mapper.
 */
using System;
using WelleFen;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	[Serializable]
	public class PaymentFilter
	{
		public NullableInt EmployeeID = NullableInt.Null;
		public NullableInt InvoiceID = NullableInt.Null;
		public TriState Unapplied = TriState.Null;
		public TriState Applied = TriState.Null;
		public TriState Refunded = TriState.Null;
		public TriState Unrefunded = TriState.Null;
		public TriState Split = TriState.Null;
		public DateTime CreatedStart = DateTime.MinValue;
		public DateTime CreatedStop = DateTime.MaxValue;
		public DateTime ReceivedStart = DateTime.MinValue;
		public DateTime ReceivedStop = DateTime.MaxValue;
		public NullableInt TypeID = NullableInt.Null;

		/// <summary>
		/// Checks only that no NullableInt or TriState field is null; the four DateTime fields are
		/// not checked.
		/// </summary>
		public bool IsValid()
		{
			return (EmployeeID != null && 
					InvoiceID != null && 
					Unapplied != null && 
					Applied != null && 
					Refunded != null &&
					Unrefunded != null &&
					Split != null &&
					TypeID != null);
		}

		/// <summary>
		/// Each NullableInt and TriState goes through its Value; the four dates become day counts,
		/// including the MinValue and MaxValue defaults.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID.Value;
			parameters.Add("@invoice_id", SqlDbType.Int).Value = InvoiceID.Value;
			parameters.Add("@unapplied", SqlDbType.Bit).Value = Unapplied.Value;
			parameters.Add("@applied", SqlDbType.Bit).Value = Applied.Value;
			parameters.Add("@refunded", SqlDbType.Bit).Value = Refunded.Value;
			parameters.Add("@unrefunded", SqlDbType.Bit).Value = Unrefunded.Value;
			parameters.Add("@split", SqlDbType.Bit).Value = Split.Value;
			parameters.Add("@created_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStart);
			parameters.Add("@created_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStop);
			parameters.Add("@received_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ReceivedStart);
			parameters.Add("@received_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ReceivedStop);
			parameters.Add("@type_id", SqlDbType.Int).Value = TypeID.Value;
		}

		public static PaymentFilter CreatedLast30()
		{
			PaymentFilter filter = new PaymentFilter();
			// Counts back 30 days from midnight today; CreatedStop stays at MaxValue, so the end
			// is left open.
			filter.CreatedStart = DateTime.Today.AddDays(-30);
			return filter;
		}

		public static PaymentFilter CreateAllForEmployee(int employeeID)
		{
			PaymentFilter filter = new PaymentFilter();
			filter.EmployeeID.ID = employeeID;
			return filter;
		}

		public static PaymentFilter CreateAllForInvoice(int invoiceID)
		{
			PaymentFilter filter = new PaymentFilter();
			filter.InvoiceID.ID = invoiceID;
			return filter;
		}

		public static PaymentFilter CreateAll()
		{
			PaymentFilter filter = new PaymentFilter();
			return filter;
		}

		/// <summary>
		/// Applied raised with Unapplied lowered; CreatePartiallyApplied differs only by raising
		/// Unapplied as well.
		/// </summary>
		public static PaymentFilter CreateFullyApplied()
		{
			PaymentFilter filter = new PaymentFilter();
			filter.Applied.Raise();
			filter.Unapplied.Lower();
			return filter;
		}

		public static PaymentFilter CreatePartiallyApplied()
		{
			PaymentFilter filter = new PaymentFilter();
			filter.Applied.Raise();
			filter.Unapplied.Raise();
			return filter;
		}

		public static PaymentFilter CreateUnapplied()
		{
			PaymentFilter filter = new PaymentFilter();
			filter.Unapplied.Raise();
			return filter;
		}

		public static PaymentFilter CreateRefunded()
		{
			PaymentFilter filter = new PaymentFilter();
			filter.Refunded.Raise();
			return filter;
		}

		public static PaymentFilter CreatePartiallyRefunded()
		{
			PaymentFilter filter = new PaymentFilter();
			filter.Refunded.Raise();
			filter.Unrefunded.Raise();
			return filter;
		}

		/// <summary>
		/// Below version 115 it returns -1 without running spPaymentFilter, and that -1 is passed
		/// on as the batch id. Otherwise it gets a random id from Batches, stores the filter's
		/// matches under it, and returns the same id for the list procedure.
		/// </summary>
		private int Batch(SqlConnection openConnection)
		{
			if (Company.GetServerVersion(openConnection) < 115)
			{
				return -1;
			}

			int batchID = Batches.GetRandomBatchID(openConnection);

			SqlCommand filter = Data.CreateSqlCommand("spPaymentFilter", openConnection);
			SqlParameterCollection parameters = filter.Parameters;
			FillParameters(parameters);
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			filter.ExecuteNonQuery();

			return batchID;
		}

		public DataTable ListAllColumns(SqlConnection openConnection)
		{
			int batchID = Batch(openConnection);

			DataTable table = WellaRia.Payments.ListAllColumns(openConnection, batchID);

			return table;
		}

		/// <summary>
		/// Batch must run before the list procedure so the batch id refers to the rows this filter
		/// tagged.
		/// </summary>
		public IDataReader ListAsReader(SqlConnection openConnection)
		{
			int batchID = Batch(openConnection);
			return Data.ExecuteCommandReturnReader(openConnection, "spPaymentList2", "@batch_id", batchID);
		}

		/// <summary>
		/// The version is read here for the ordinal mapper, and Batch reads it again inside
		/// ListAsReader. Both reads must agree, because the mapper expects an Invoices column only
		/// at version 115 or later.
		/// </summary>
		public PaymentSelect[] List(SqlConnection openConnection)
		{
			int version = Company.GetServerVersion(openConnection);

			System.Collections.ArrayList results = new System.Collections.ArrayList();

			using (IDataReader paymentReader = this.ListAsReader(openConnection))
			{ 
				PaymentSelectOrdinals ordinals = new PaymentSelectOrdinals(paymentReader, version);

				while (paymentReader.Read()) 
				{
					PaymentSelect payment = new PaymentSelect();
					ordinals.FillObjectFromReader(payment, paymentReader);
					results.Add(payment);
				}
			}

			return (PaymentSelect[])results.ToArray(typeof(PaymentSelect));
		}
	}
}
