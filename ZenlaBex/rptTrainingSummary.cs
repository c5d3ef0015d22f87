using System;
using System.Data;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Training summary, laid out from the data: one column per field of the rows.
	/// </summary>
	public class rptTrainingSummary : rptMatrix
	{
		public void Run(DataTable table, string title)
		{
			Run(table.DefaultView, title, "");
		}
	}
}
