/*
 * Binds a report layout, loaded from a resource, to typed fields: seven page-header labels and
 * seven detail text boxes named Sun to Sat. The constructor runs InitializeReport, so every field
 * is set as soon as an instance exists. This class adds no data, events or formatting of its own.
 */
#region DataDynamics.ActiveReports.Rpx Converter auto-generated code (1/12/2010 10:29:29 AM)
#endregion

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for ActiveReport1.
	/// </summary>
	public class ActiveReport1 : DataDynamics.ActiveReports.ActiveReport 
	{
		#region DataDynamics.ActiveReports.Rpx Converter auto-generated code (1/12/2010 10:29:29 AM)
		/// <summary>
		/// The PageHeader section of the report.
		/// </summary>
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		/// <summary>
		/// Label1 to Label7 are the first seven PageHeader controls, in that order. Only their
		/// position in the layout decides which label each field holds.
		/// </summary>
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		/// <summary>
		/// The weekday names come from the field names only. Sun is Detail control 0 and Sat is
		/// control 6, so the layout's control order decides which box each field refers to.
		/// </summary>
		private DataDynamics.ActiveReports.TextBox Sun = null;
		private DataDynamics.ActiveReports.TextBox Mon = null;
		private DataDynamics.ActiveReports.TextBox Tue = null;
		private DataDynamics.ActiveReports.TextBox Wed = null;
		private DataDynamics.ActiveReports.TextBox Thur = null;
		private DataDynamics.ActiveReports.TextBox Fri = null;
		private DataDynamics.ActiveReports.TextBox Sat = null;
		/// <summary>
		/// The PageFooter section of the report.
		/// </summary>
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;

		/// <summary>
		/// The layout is loaded during construction, so callers can use the fields right away.
		/// </summary>
		public ActiveReport1()
		{
			this.InitializeReport();
		}
		/// <summary>
		/// Initialize the report.
		/// </summary>
		public void InitializeReport()
		{
			// The layout must load first, because each line below reads sections and controls that
			// exist only after it. The resource name differs from the class name, so renaming the
			// layout file means changing this string as well.
			this.LoadLayout(this.GetType(), "ZenlaBex.LeaveCalendarMonth.rpx");
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			// Controls are taken by index. Reordering controls in the layout shifts which field
			// gets which control, and a control of another type at one of these indexes makes the
			// cast throw.
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Sun = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.Mon = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.Tue = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.Wed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.Thur = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.Fri = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.Sat = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
		}
		#endregion
	}
}
