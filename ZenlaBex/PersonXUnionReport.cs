using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of union membership, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXUnionReport : rptMatrix
	{
		public PersonXUnionReport()
		{
			LayoutOnStart("Union Membership");
		}
	}
}
