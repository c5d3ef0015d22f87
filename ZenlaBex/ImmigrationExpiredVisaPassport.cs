/*
 * Defines a report that loads its layout from a resource, binds its sections and controls to
 * fields, and reformats two date columns in each detail row. The constructor calls
 * InitializeReport, which also subscribes Detail_Format to the Detail section's Format event. As
 * each detail row is formatted, the visa and passport text boxes have their text parsed as a date
 * and rewritten in the current culture's short date form. lblReportHeader is public so callers can
 * set the heading after construction.
 */
#region DataDynamics.ActiveReports.Rpx Converter auto-generated code (10/26/2009 12:17:43)
#endregion

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for ImmigrationExpiredVisaPassport.
	/// </summary>
	public class ImmigrationExpiredVisaPassport : DataDynamics.ActiveReports.ActiveReport 
	{
		#region DataDynamics.ActiveReports.Rpx Converter auto-generated code (10/26/2009 12:17:43)

		/// <summary>
		/// The ReportHeader section of the report.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		/// <summary>
		/// This is the only public field. It is bound from ReportHeader control 0 during
		/// construction, so callers can change its text before running the report.
		/// </summary>
		public DataDynamics.ActiveReports.Label lblReportHeader = null;

		/// <summary>
		/// The PageHeader section of the report.
		/// </summary>
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		/// <summary>
		/// GroupHeader1 carries a line and four labels. GroupFooter1 is bound as a section, but
		/// none of its controls are taken into fields.
		/// </summary>
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblEmployee = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtVisa = null;
		private DataDynamics.ActiveReports.TextBox txtPassport = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		/// <summary>
		/// The PageFooter section of the report.
		/// </summary>
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		/// <summary>
		/// The ReportFooter section of the report.
		/// </summary>
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public ImmigrationExpiredVisaPassport()
		{
			this.InitializeReport();
		}

		/// <summary>
		/// Runs for each detail row before it is rendered. It walks every Detail control and
		/// matches on the Name property rather than using the txtVisa and txtPassport fields, so
		/// the match depends on the control names set in the layout.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			foreach(DataDynamics.ActiveReports.ARControl c in this.Detail.Controls)
			{
				if(c is DataDynamics.ActiveReports.TextBox)
				{
					DataDynamics.ActiveReports.TextBox t = (DataDynamics.ActiveReports.TextBox)c;
					if(t != null)
					{
						// Only these two names are reformatted. txtEmployee and any other text box
						// keep their text unchanged.
						if(t.Name == "txtVisa" || t.Name == "txtPassport")
						{
							// An empty value is skipped, so a row with no date stays blank instead
							// of reaching DateTime.Parse.
							if(t.Text.Length > 0)
							{
								// Parse reads the text using the current culture, and
								// ToShortDateString drops any time part. A value holding a date
								// plus a time therefore shows just the date in the culture's short
								// pattern.
								string s = System.DateTime.Parse(t.Text).ToShortDateString();
								t.Text = s;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Initialize the report.
		/// </summary>
		public void InitializeReport()
		{
			// Every section and control lookup below depends on this layout having loaded.
			this.LoadLayout(this.GetType(), "ZenlaBex.ImmigrationExpiredVisaPassport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// Each field is taken by its index within its section. Reordering controls in the
			// layout changes which control each field refers to.
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblEmployee = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[1]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtVisa = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtPassport = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));

			// Without this subscription, Detail_Format never runs and the visa and passport
			// columns show their raw text.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

		#endregion
	}
}
