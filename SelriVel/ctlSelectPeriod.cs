using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Pay period picker (weekly, monthly, ...); the key is the PeriodEnum value.
	/// </summary>
	public class ctlSelectPeriod : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Periods.ListAsListItems(openConnection);
		}
	}
}
