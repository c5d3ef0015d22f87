/*
 * Holds one row of the invoice list with its home address and maps result rows into it.
 * InvoiceSelectOrdinals.List runs a command and resolves every column position once through its
 * constructor, with the base class handling the "home"-prefixed address columns. It then fills a
 * new InvoiceSelect for each row and returns them as an array. Because the object is an InvoiceX,
 * a listed invoice can be saved back with its own InvoiceID.
 */
using System.Data;
using System.Collections;
using System;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{
	public class InvoiceSelect : InvoiceX, IPersonAddress
	{
		/// <summary>
		/// Created and LastUpdated are read as DateTime values. The By fields become null when
		/// their columns are NULL.
		/// </summary>
		public DateTime		Created;				// Date Time
		public string		CreatedBy;				// Nullable String
		public DateTime		LastUpdated;			// Date Time
		public string		LastUpdatedBy;			// Nullable String
		public string		InvoiceTemplate;		// Nullable String
		public string		Status;					// Variable String
		public decimal		Total;					// Decimal
		public decimal		Balance;				// Decimal
		public decimal		Payment;				// Money
		public string		Employee;				// Variable String

		#region IPersonAddress Members

		/// <summary>
		/// The address fields start as empty strings, so an invoice not filled from a reader
		/// reports "" rather than null.
		/// </summary>
		string m_tAddress = "";
        public string Address
        {
            get { return m_tAddress; }
            set { m_tAddress = value; }
        }
		string m_tAddress2 = "";
        public string Address2
        {
            get { return m_tAddress2; }
            set { m_tAddress2 = value; }
        }
        string m_tCity = "";
        public string City
        {
            get { return m_tCity; }
            set { m_tCity = value; }
        }
        string m_tState = "";
        public string State
        {
            get { return m_tState; }
            set { m_tState = value; }
        }
        string m_tZip = "";
        public string Zip
        {
            get { return m_tZip; }
            set { m_tZip = value; }
        }
        string m_tCountry = "";
        public string Country
        {
            get { return m_tCountry; }
            set { m_tCountry = value; }
        }

		#endregion
	}

	internal class InvoiceSelectOrdinals : PersonAddressOrdinals
	{
		/// <summary>
		/// These hold the positions of the invoice columns; the address positions live in the base
		/// class.
		/// </summary>
		private int m_iEmployeeOrdinal;
		private int m_iEmployeeIDOrdinal;
		private int m_iCreatedOrdinal;
		private int m_iCreatedByOrdinal;
		private int m_iLastUpdatedOrdinal;
		private int m_iLastUpdatedByOrdinal;
		private int m_iInvoiceTemplateOrdinal;
		private int m_iTemplateIDOrdinal;
		private int m_iDueOrdinal;
		private int m_iInvoiceIDOrdinal;
		private int m_iStatus;
		private int m_iTotalOrdinal;
		private int m_iBalanceOrdinal;
		private int m_iPaymentOrdinal;

		/// <summary>
		/// The using block disposes the reader even if a row fails to map, and an empty result
		/// gives an empty array.
		/// </summary>
		public static InvoiceSelect[] List(SqlCommand command)
		{
			// Listup the invoices.
			ArrayList invoices = new ArrayList();
			using (IDataReader reader = command.ExecuteReader())
			{
				InvoiceSelectOrdinals ordinals = new InvoiceSelectOrdinals(reader);
				while (reader.Read())
				{
					InvoiceSelect invoice = new InvoiceSelect();
					ordinals.FillObjectFromReader(invoice, reader);
					invoices.Add(invoice);
				}
			}
			// ToArray with the element type builds a typed InvoiceSelect[] from the ArrayList.
			return (InvoiceSelect[])invoices.ToArray(typeof(InvoiceSelect));
		}

        /// <summary>
        /// The "home" prefix makes the base class look up "home Address" through "home Country".
        /// Every column named here must exist, or GetOrdinal throws.
        /// </summary>
        public InvoiceSelectOrdinals(IDataReader reader)
            : base(reader, "home")
        {
			m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
			m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			m_iCreatedOrdinal = reader.GetOrdinal("Created");
			m_iCreatedByOrdinal = reader.GetOrdinal("Created By");
			m_iLastUpdatedOrdinal = reader.GetOrdinal("Last Updated");
			m_iLastUpdatedByOrdinal = reader.GetOrdinal("Last Updated By");
			m_iInvoiceTemplateOrdinal = reader.GetOrdinal("Template");
			m_iInvoiceIDOrdinal = reader.GetOrdinal("InvoiceID");
			m_iTemplateIDOrdinal = reader.GetOrdinal("TemplateID");
			m_iDueOrdinal = reader.GetOrdinal("Due");
			m_iStatus = reader.GetOrdinal("Status");
			m_iTotalOrdinal = reader.GetOrdinal("Total");
			m_iBalanceOrdinal = reader.GetOrdinal("Balance");
			m_iPaymentOrdinal = reader.GetOrdinal("Payment");
        }
	
		/// <summary>
		/// This is a new method rather than an override, since it takes an InvoiceSelect. It first
		/// calls the base fill for the six address values, then reads the invoice columns.
		/// </summary>
		public void FillObjectFromReader(InvoiceSelect invoice, IDataReader reader)
		{
            base.FillObjectFromReader(invoice, reader);
			invoice.Employee	    = reader.GetString(m_iEmployeeOrdinal);
			invoice.Created		    = reader.GetDateTime(m_iCreatedOrdinal);
			invoice.CreatedBy	    = reader.IsDBNull(m_iCreatedByOrdinal) ? null : reader.GetString(m_iCreatedByOrdinal);
			invoice.LastUpdated	    = reader.GetDateTime(m_iLastUpdatedOrdinal);
			invoice.LastUpdatedBy	= reader.IsDBNull(m_iLastUpdatedByOrdinal) ? null : reader.GetString(m_iLastUpdatedByOrdinal);
			// The nullable text columns are read as null on NULL; the other text columns are read
			// without a null check, so NULL values in them make the read throw.
			invoice.InvoiceTemplate = reader.IsDBNull(m_iInvoiceTemplateOrdinal) ? null : reader.GetString(m_iInvoiceTemplateOrdinal);
			// InvoiceID, EmployeeID, TemplateID and Due fill the inherited fields that
			// InvoiceX.Update and Invoice.FillParameters use when the invoice is saved.
			invoice.InvoiceID		= reader.GetInt32(m_iInvoiceIDOrdinal);
			invoice.EmployeeID		= reader.GetInt32(m_iEmployeeIDOrdinal);
			invoice.TemplateID		= reader.GetInt32(m_iTemplateIDOrdinal);
			invoice.Due				= reader.GetDateTime(m_iDueOrdinal);
			invoice.Status			= reader.GetString(m_iStatus);
			invoice.Total			= reader.GetDecimal(m_iTotalOrdinal);
			invoice.Balance			= reader.GetDecimal(m_iBalanceOrdinal);
			invoice.Payment			= reader.GetDecimal(m_iPaymentOrdinal);
		}
	}
}
