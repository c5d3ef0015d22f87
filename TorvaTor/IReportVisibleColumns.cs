using System.Data;

namespace TorvaTor
{
	/// <summary>
	/// Summary description for IReportVisibleColumns.
	/// </summary>
	public interface IReportVisibleColumns
	{
		/// <summary>
		/// The report's columns that are shown to the user.
		/// </summary>
		DataColumn [] VisibleColumns
		{
			get;
		}
	}
}
