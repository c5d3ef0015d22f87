using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of training history, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXTrainingReport : rptMatrix
	{
		public PersonXTrainingReport()
		{
			LayoutOnStart("Training");
		}
	}
}
