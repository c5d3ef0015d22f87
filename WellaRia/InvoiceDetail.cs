/*
 * Describes one invoice line and writes it to the database through stored procedures.
 * FillParameters adds the line's own values. Insert builds spInvoiceDetailInsert and adds
 * @invoice_id plus an output @detail_id, while updates go through InvoiceDetails. InvoiceDetailX
 * adds the DetailID and a list-item view, and InvoiceDetailSelect adds the fields that queries
 * read back.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class InvoiceDetail
	{
		public string			Text;
        /// <summary>
        /// Defaults to today, so a detail whose Date is never set is stored under the current day.
        /// </summary>
        public DateTime Date = DateTime.Today;
		public int 				Order;
		public decimal			UnitRate;
		public decimal			Units;
		public decimal			Fixed;
	
		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Size 50 caps the text that is sent at 50 characters.
			parameters.Add(
				"@text", 
				System.Data.SqlDbType.VarChar, 
				50).Value = Text;
            SqlParameter iDate = parameters.Add(
                "@day", 
                System.Data.SqlDbType.Int);
            iDate.Value = NullableDate.ConvertDateTimeToDaysPast1900(Date);

			SqlParameter iUR = parameters.Add(
				"@unit_rate", 
				System.Data.SqlDbType.Money);
			SqlParameter iUnits = parameters.Add(
				"@units", 
				System.Data.SqlDbType.Decimal);
			// Precision 9 with scale 2 allows seven whole digits and two decimals, for example
			// 1234567.89.
			iUnits.Precision = 9;
			iUnits.Scale = 2;
			SqlParameter iFx = parameters.Add(
				"@fixed", 
				System.Data.SqlDbType.Money);
			SqlParameter iOrder = parameters.Add(
				"@order", 
				System.Data.SqlDbType.Int);

			iUR.Value = UnitRate;
			iUnits.Value = Units;
			iFx.Value = Fixed;
			iOrder.Value = Order;
		}

		public void Update(SqlConnection openConnection, int detailID)
		{
			InvoiceDetails.Update(openConnection, this, detailID);
		}

		public void Update(SqlTransaction transaction, int detailID)
		{
			InvoiceDetails.Update(transaction, this, detailID);
		}

		public int Insert(SqlConnection openConnection, int invoiceID)
		{
			SqlCommand command = Data.CreateSqlCommand("spInvoiceDetailInsert", openConnection);
			return MyInsert(command, invoiceID);
		}

		public int Insert(SqlTransaction transaction, int invoiceID)
		{
			SqlCommand command = Data.CreateSqlCommand("spInvoiceDetailInsert", transaction);
			return MyInsert(command, invoiceID);
		}

		private int MyInsert(SqlCommand command, int invoiceID)
		{
			SqlParameterCollection parameters = command.Parameters;

			FillParameters(parameters);
			parameters.Add(
				"@invoice_id", 
				System.Data.SqlDbType.Int).Value = invoiceID;
			SqlParameter iDetailID = parameters.Add(
				"@detail_id", 
				System.Data.SqlDbType.Int);
			iDetailID.Direction = System.Data.ParameterDirection.Output;
			
			command.ExecuteNonQuery();
			return (int)iDetailID.Value;
		}
	}

	public class InvoiceDetailX : InvoiceDetail, IListItem
	{
		public int	DetailID;

		#region IListItem Members

		/// <summary>
		/// The list key is the DetailID, and the list text reads and writes the inherited Text
		/// field.
		/// </summary>
		int IListItem.Key
		{
			get
			{
				return DetailID;
			}
		}

		string IListItem.Text
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}

		#endregion
		/// <summary>
		/// Passes its own DetailID and so reaches the same spInvoiceDetailUpdate path as the
		/// overloads that take an id.
		/// </summary>
		public void Update(System.Data.SqlClient.SqlConnection openConnection)
		{
			InvoiceDetails.Update(openConnection, this, DetailID);
		}

		public void Update(System.Data.SqlClient.SqlTransaction transaction)
		{
			InvoiceDetails.Update(transaction, this, DetailID);
		}

	}

	public class InvoiceDetailSelect : InvoiceDetailX
	{
		public int		InvoiceID;
		public decimal	SplitAmount;
	}
}
