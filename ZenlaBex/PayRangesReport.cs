using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Pay ranges of the positions, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PayRangesReport : rptMatrix
	{
		public PayRangesReport()
		{
			LayoutOnStart("Pay Ranges");
		}
	}
}
