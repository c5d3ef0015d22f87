using System;
using System.Data;
using TorvaTor;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Lost time analysis grouped by a manager, department or other group: a heading per group
	/// and the group's rows under it, with subtotals of the amounts.
	/// </summary>
	public class rptLeaveAnalysis : rptMatrix
	{
		/// <summary>
		/// The rows break on groupIDColumn and each group is headed by groupColumn.
		/// </summary>
		public void Run(DataTable table, string types, string groupIDColumn, string groupColumn)
		{
			DataView view = table.DefaultView;
			view.Sort = "[" + groupIDColumn + "]";
			AddGroupHeader(groupIDColumn, groupColumn);
			Run(view, "Lost Time Analysis by " + groupColumn, types,
				LayoutColumnCollectionFlagEnum.SubtotalInGroupFooter, (LayoutMatrixDelegate)null, 0f);
		}
	}
}
