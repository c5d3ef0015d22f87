using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of performance reviews, laid out from its data: one column per field of the rows.
	/// </summary>
	public class rptEmployeeReview : rptMatrix
	{
		public rptEmployeeReview()
		{
			LayoutOnStart("Performance Reviews");
		}
	}
}
