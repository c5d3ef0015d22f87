/*
 * Collects invoice search criteria and turns them into parameters for spInvoiceList or
 * spInvoiceList3. The results come back as typed InvoiceSelect objects or as a DataTable. Each
 * list call first reads the server version, because FillParameters adds @batch_id and @credit only
 * for version 117 and above. GetDescription builds a readable summary of the same criteria.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using System.Data;

namespace WellaRia
{
	public class InvoiceFilter
	{
		public NullableInt EmployeeID = NullableInt.Null;	// Null means don't filter by employee ID.

		public TriState Credit = TriState.Null;		// Null means include credit invoices.
		public TriState Paid = TriState.Null;		// Null means include paid and unpaid invoices.

		/// <summary>
		/// MinValue and MaxValue mark an open end. GetDescription treats a range as set only when
		/// one of its ends differs from these.
		/// </summary>
		public DateTime DueStart = DateTime.MinValue;
		public DateTime DueStop = DateTime.MaxValue;
		public DateTime CreatedStart = DateTime.MinValue;
		public DateTime CreatedStop = DateTime.MaxValue;
		public NullableInt BatchID = NullableInt.Null;

		/// <summary>
		/// Dates travel as Int day counts, and the four nullable criteria send their Value
		/// properties directly.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters, int version)
		{
			SqlParameter iPaid = parameters.Add(
				"@paid", System.Data.SqlDbType.Bit);
			SqlParameter iDueStart = parameters.Add(
				"@due_start", System.Data.SqlDbType.Int);
			SqlParameter iDueStop = parameters.Add(
				"@due_stop", System.Data.SqlDbType.Int);
			SqlParameter iCreatedStart = parameters.Add(
				"@created_start", System.Data.SqlDbType.Int);
			SqlParameter iCreatedStop = parameters.Add(
				"@created_stop", System.Data.SqlDbType.Int);
			SqlParameter iEmployeeID = parameters.Add(
				"@employee_id", System.Data.SqlDbType.Int);

			iPaid.Value = Paid.Value;
			iDueStart.Value = NullableDate.ConvertDateTimeToDaysPast1900(DueStart);
			iDueStop.Value = NullableDate.ConvertDateTimeToDaysPast1900(DueStop);
			iCreatedStart.Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStart);
			iCreatedStop.Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStop);
			iEmployeeID.Value = EmployeeID.Value;

			// Below 117, the procedure receives only the first six parameters, so Credit and
			// BatchID have no effect on those servers.
			if (version >= 117)
			{
				SqlParameter iBatchID = parameters.Add(
					"@batch_id", System.Data.SqlDbType.Int);
				SqlParameter iCredit = parameters.Add(
					"@credit", System.Data.SqlDbType.Bit);

				iBatchID.Value = BatchID.Value;
				iCredit.Value = Credit.Value;
			}
		}

		/// <summary>
		/// Parts are joined with ";" and no space. Paid true with Credit false gives "Paid In
		/// Full;No Credits Applied", and an unset filter gives "". EmployeeID and BatchID never
		/// appear in the text.
		/// </summary>
		public string		GetDescription()
		{
			string title = "";
			if (Paid.IsTrue())
			{
				AddToTitle(ref title, "Paid In Full");
			}
			else if (Paid.IsFalse())
			{
				AddToTitle(ref title, "Balance Remaining");
			}

			if (Credit.IsTrue())
			{
				AddToTitle(ref title, "Credits Applied");
			}
			else if (Credit.IsFalse())
			{
				AddToTitle(ref title, "No Credits Applied");
			}
		
			// A one-sided range still counts, for example DueStart set while DueStop is left at
			// MaxValue.
			if (DueStart > DateTime.MinValue || DueStop < DateTime.MaxValue)
			{
				AddToTitle(ref title, NullableDate.FormatDateRange(DueStart, DueStop, DateFormat.AlwaysDate));
			}
			if (CreatedStart > DateTime.MinValue || CreatedStop < DateTime.MaxValue)
			{
				AddToTitle(ref title, NullableDate.FormatDateRange(CreatedStart, CreatedStop, DateFormat.AlwaysDate));
			}
			return title;
		}

		private void AddToTitle(ref string title, string element)
		{
			if (title.Length > 0) title += ";";
			title += element;
		}

		/// <summary>
		/// Only EmployeeID is set, and every other criterion keeps its unfiltered default.
		/// </summary>
		public static InvoiceFilter InvoicesForEmployee(int employeeID)
		{
			InvoiceFilter filter = new InvoiceFilter();
			filter.EmployeeID = NullableInt.Int(employeeID);
			return filter;
		}

		/// <summary>
		/// This method returns an array of invoices.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <returns></returns>
		public InvoiceSelect[] List(SqlConnection openConnection)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand(
				"spInvoiceList", openConnection);

			FillParameters(command.Parameters, version);
			
			// InvoiceSelectOrdinals.List executes the command and maps each row to an
			// InvoiceSelect.
			return InvoiceSelectOrdinals.List(command);

		}
		

		/// <summary>
		/// This method returns a DataTable  of invoices.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <returns></returns>
		public System.Data.DataTable ListAsTable(SqlConnection openConnection)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand(
				"spInvoiceList3", openConnection);

			FillParameters(command.Parameters, version);

			// The using block disposes the reader once its rows are copied into the table.
			using (IDataReader reader = command.ExecuteReader())
			{
				return Data.ConvertDataReaderToDataTable(reader);
			}
		}
	}
}
