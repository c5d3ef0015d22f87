/*
 * Holds an invoice's employee, template and due date, and hands saving to Invoices through
 * connection or transaction overloads. InvoiceX carries the InvoiceID, so its Update needs no id
 * argument. FillParameters supplies the shared stored procedure parameters.
 */
using System.Data.SqlClient;
using WelleFen;
using System.Data;

namespace WellaRia
{
	/// <summary>
	/// This  class represents an Invoice.
	/// </summary>
	public class Invoice
	{
		public int				EmployeeID;		// Key
		public int				TemplateID;		// Key
		public System.DateTime	Due;			// Date Time
	
		internal void FillParameters(SqlParameterCollection parameters)
		{
			SqlParameter iEmployeeID = parameters.Add(
				"@employee_id", 
				System.Data.SqlDbType.Int);
			SqlParameter iTemplateID = parameters.Add(
				"@template_id", 
				System.Data.SqlDbType.Int);
			SqlParameter iDue = parameters.Add(
				"@due", 
				System.Data.SqlDbType.Int);

			iEmployeeID.Value = EmployeeID;
			iTemplateID.Value = TemplateID;
			iDue.Value = NullableDate.ConvertDateTimeToDaysPast1900(Due);
		}

		/// <summary>
		/// The id is passed explicitly because a plain Invoice has no InvoiceID field.
		/// </summary>
		public void Update(SqlConnection openConnection, int invoiceID)
		{
			Invoices.Update(openConnection, this, invoiceID);
		}

		// This subroutine updates an Invoice which has an InvoiceID.
		public void Update(SqlTransaction transaction, int invoiceID)
		{
			Invoices.Update(transaction, this, invoiceID);
		}

		public int Insert(SqlConnection openConnection)
		{
			return Invoices.Insert(openConnection, this);
		}

		public int Insert(SqlTransaction transaction)
		{
			return Invoices.Insert(transaction, this);
		}

	}

	/// <summary>
	/// This class represents an invoice with an InvoiceID.
	/// </summary>
	public class InvoiceX : Invoice
	{
		public int InvoiceID;

		public void Update(SqlConnection openConnection)
		{
			Invoices.Update(openConnection, this, InvoiceID);
		}

		public void Update(SqlTransaction transaction)
		{
			Invoices.Update(transaction, this, InvoiceID);
		}
	}
}
