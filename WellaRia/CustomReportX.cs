using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A report defined in the database (spReportCustomList): its name, the filter form it
	/// opens with, its layout path and the stored procedure that feeds it.
	/// </summary>
	public class CustomReportX : IListItem
	{
		public int ReportID;
		public string Report = "";
		public string Instructions = "";
		public int Order;
		public FilterFormMaskEnum FilterFormMask;
		public string RPTRelativePath = "";
		public string StoredProc = "";
		public string OtherParameters = "";

		int IListItem.Key
		{
			get { return ReportID; }
		}

		string IListItem.Text
		{
			get { return Report; }
			set { Report = value; }
		}

		public override string ToString()
		{
			return Report;
		}
	}
}
