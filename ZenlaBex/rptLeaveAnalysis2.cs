using System;
using System.Data;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Lost time analysis by employee, one row per employee and one column per field of the
	/// analysis.
	/// </summary>
	public class rptLeaveAnalysis2 : rptMatrix
	{
		public void Run(DataTable table, string title)
		{
			Run(table.DefaultView, title, "");
		}
	}
}
