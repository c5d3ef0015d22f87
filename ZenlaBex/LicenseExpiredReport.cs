using System;
using System.Data;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// People and their licences, laid out from the data: one column per field of the rows.
	/// </summary>
	public class LicenseExpiredReport : rptMatrix
	{
		public LicenseExpiredReport()
		{
			LayoutOnStart("Expired Licenses");
		}

		/// <summary>
		/// Rows are sorted by sortColumn, such as the person's "List As" name.
		/// </summary>
		public void Run(DataTable table, string sortColumn, string title)
		{
			DataView view = table.DefaultView;
			view.Sort = "[" + sortColumn + "]";
			Run(view, title, "");
		}
	}
}
