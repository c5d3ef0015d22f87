using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of test results, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXTestReport : rptMatrix
	{
		public PersonXTestReport()
		{
			LayoutOnStart("Test Results");
		}
	}
}
