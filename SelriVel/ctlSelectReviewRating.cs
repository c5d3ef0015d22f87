/*
 * Supplies the employee review ratings that the ctlSelectListItems picker lists, read over the
 * connection it passes in.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Employee review rating picker.
	/// </summary>
	public class ctlSelectReviewRating : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return EmployeeReviewRatings.List(openConnection);
		}
	}
}
