/*
 * Supplies the employee review types that the ctlSelectListItems picker lists, read over the
 * connection it passes in.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Employee review type picker.
	/// </summary>
	public class ctlSelectReviewType : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return EmployeeReviewTypes.List(openConnection);
		}
	}
}
