using System;
using System.Data;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Licences and the employees who hold them, laid out from the data: one column per field.
	/// </summary>
	public class LicenseEmployeesReport : rptMatrix
	{
		public void Run(DataTable table, string title)
		{
			Run(table.DefaultView, title, "");
		}
	}
}
