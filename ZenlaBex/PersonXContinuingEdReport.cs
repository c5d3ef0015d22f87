using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of continuing education, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXContinuingEdReport : rptMatrix
	{
		public PersonXContinuingEdReport()
		{
			LayoutOnStart("Continuing Education");
		}
	}
}
