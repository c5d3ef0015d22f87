/*
 * Builds a printable COBRA notice report whose layout, sections and controls come from the
 * embedded resource ZenlaBex.COBRA.rpx rather than from code. The constructor first runs
 * InitializeReport, which loads that layout, binds each field to a control by its position, and
 * hooks the Format events. It then sets landscape pages with fixed margins. While the report
 * renders, Detail_Format rewrites every date-named text box in each detail row as a short date.
 * PageFooter_Format stamps the print date on each page.
 */
namespace ZenlaBex
{
	/// <summary>
	/// Summary description for COBRA.
	/// </summary>
	public class COBRA : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Every field stays null until InitializeReport assigns it from the loaded layout, so none
		/// can be used before the constructor has run.
		/// </summary>
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtNotifiedDate = null;
		private DataDynamics.ActiveReports.TextBox txtExpiresDate = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.TextBox txtFirstDate = null;
		private DataDynamics.ActiveReports.TextBox txtNextPaymentDate = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.TextBox txtHEnrolledDate = null;
		private DataDynamics.ActiveReports.TextBox txtHDeclinedDate = null;
		private DataDynamics.ActiveReports.TextBox txtHCoverage = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Label Label10 = null;
		private DataDynamics.ActiveReports.Label Label11 = null;
		private DataDynamics.ActiveReports.TextBox txtDEnrolledDate = null;
		private DataDynamics.ActiveReports.TextBox txtDDeclinedDate = null;
		private DataDynamics.ActiveReports.TextBox txtDentalCoverage = null;
		private DataDynamics.ActiveReports.TextBox txtNote = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label12 = null;
		private DataDynamics.ActiveReports.Label Label13 = null;
		private DataDynamics.ActiveReports.TextBox TextBox6 = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;

		public COBRA()
		{
			// Must run first: it loads the layout and sets the Detail and lblDatebot fields that
			// the Format handlers read.
			InitializeReport();

			// Applied after the layout has loaded; ActiveReports margins are in inches.
			this.PageSettings.Orientation = DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
			this.PageSettings.Margins.Bottom = .5f;
			this.PageSettings.Margins.Top = .5f;
			this.PageSettings.Margins.Left = .75f;
			this.PageSettings.Margins.Right = .75f;
			// Mirroring swaps left and right margins on facing pages, but with both at .75 the
			// printed result is the same on every page.
			this.PageSettings.MirrorMargins = true;
		}

		
		/// <summary>
		/// Raised each time the page footer is formatted, so every page shows the current local
		/// date in the culture's short date format, taken at the moment that page is laid out.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}
		
		
		/// <summary>
		/// Runs once per detail row after field values are filled in. It normalises the date text
		/// boxes so that a value such as a full date-time string prints as only the date.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			DataDynamics.ActiveReports.TextBox t;
			// All controls in the section are scanned, and labels and lines are skipped by the
			// type test, so a date box added to the layout is covered without a code change.
			foreach (DataDynamics.ActiveReports.ARControl c in Detail.Controls)
			{
				if (c is DataDynamics.ActiveReports.TextBox)
				{
					t = (DataDynamics.ActiveReports.TextBox) c;
					// The match uses the Name from the layout and is case-sensitive; "Date" must
					// appear after the first character, so a name such as "txtFirstDate" matches
					// (index 8) while one starting with "Date" does not. Empty text is left alone,
					// which keeps null dates blank.
					if (t != null && t.Name.IndexOf("Date") > 0 && t.Text.Length > 0)
					{
						// DateTime.Parse uses the current culture and throws FormatException if
						// the text is not a date, which stops the report run.
						t.Text = System.DateTime.Parse(t.Text).ToShortDateString();
					}
				}
			}
		}

		/// <summary>
		/// Public and called from the constructor. LoadLayout reads the .rpx from the assembly that
		/// holds this type, and sections are then looked up by name.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.COBRA.rpx");
			this.PageHeader = (DataDynamics.ActiveReports.PageHeader) this.Sections["PageHeader"];
			this.Detail = (DataDynamics.ActiveReports.Detail) this.Sections["Detail"];
			this.PageFooter = (DataDynamics.ActiveReports.PageFooter) this.Sections["PageFooter"];
			// Controls are bound by index, so the order in the .rpx must match exactly: the Detail
			// section holds 25 controls (0 to 24) and the footer holds 5. Reordering them throws
			// InvalidCastException or silently swaps two same-typed controls.
			this.lblReportHeader = (DataDynamics.ActiveReports.Label) this.PageHeader.Controls[0];
			this.txtEmployee = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[0];
			this.txtNotifiedDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[1];
			this.txtExpiresDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[2];
			this.Label1 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[3];
			this.Label2 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[4];
			this.Label3 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[5];
			this.txtFirstDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[6];
			this.txtNextPaymentDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[7];
			this.Label4 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[8];
			this.Label5 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[9];
			this.Label6 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[10];
			this.Label7 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[11];
			this.Label8 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[12];
			this.txtHEnrolledDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[13];
			this.txtHDeclinedDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[14];
			this.txtHCoverage = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[15];
			this.Label9 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[16];
			this.Label10 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[17];
			this.Label11 = (DataDynamics.ActiveReports.Label) this.Detail.Controls[18];
			this.txtDEnrolledDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[19];
			this.txtDDeclinedDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[20];
			this.txtDentalCoverage = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[21];
			this.txtNote = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[22];
			this.Line1 = (DataDynamics.ActiveReports.Line) this.Detail.Controls[23];
			this.Line2 = (DataDynamics.ActiveReports.Line) this.Detail.Controls[24];
			this.txtPageNumber = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[0];
			this.Label12 = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[1];
			this.Label13 = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[2];
			this.TextBox6 = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[3];
			this.lblDatebot = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[4];
			// Handlers are attached only after the section and control fields are assigned,
			// because both handlers use those fields.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
	}
}
