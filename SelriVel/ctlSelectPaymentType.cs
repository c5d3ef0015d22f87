/*
 * Supplies the payment types that the ctlSelectListItems picker lists, read over the connection it
 * passes in.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Payment type picker.
	/// </summary>
	public class ctlSelectPaymentType : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return PaymentTypes.List(openConnection);
		}
	}
}
