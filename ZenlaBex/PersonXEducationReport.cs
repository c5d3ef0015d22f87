using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of education history, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXEducationReport : rptMatrix
	{
		public PersonXEducationReport()
		{
			LayoutOnStart("Education");
		}
	}
}
