/*
 * Builds an ActiveReports summary report from one main DataTable and three more tables, each shown
 * in its own sub-report in the group footer. The constructor loads the layout from an embedded
 * .rpx file and binds the fields to its sections and controls. The caller then calls Run with all
 * four tables. Run collapses any sub-report that has no rows and flags the report as empty when
 * nothing is left to show. Otherwise it adds one bold header label and one detail text box for
 * each column other than Location, then binds the main table and renders.
 */
namespace ZenlaBex
{using DataDynamics.ActiveReports.Document;
    /// <summary>
	/// Summary description for ImmigrationSummaryReport.
	/// </summary>
	public class ImmigrationSummaryReport : DataDynamics.ActiveReports.ActiveReport
	{
        /// <summary>
        /// When this is true, Run returns before the base Run is called, so nothing is rendered and
        /// the caller should check this flag.
        /// </summary>
        public bool IsEmptyReport = false;				//If the main query returns no records, set this flag to true in the Run method
		public ImmigrationSummaryReport()
		{
			//
			// Required for Visual Studio Server Explorer Designer support
			//
			InitializeReport();
			// Runs after InitializeReport so that the layout sections and controls already exist.
			TorvaTor.rptMatrix.InitReportHeaders(this, null, false);
		}

        #region ActiveReports Designer generated code
        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label lblCol0 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtCol0 = null;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
        private DataDynamics.ActiveReports.SubReport subReport1 = null;
        private DataDynamics.ActiveReports.SubReport subReport2 = null;
        private DataDynamics.ActiveReports.SubReport subReport3 = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Set on each page footer format, so every page shows the current date at render time.
			lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}
		
		/// <summary>
		/// All four tables are read through Rows without a null check, so each must be non-null.
		/// Each non-empty table sets lblReportHeader in turn. For example, if tables 1 and 3 have
		/// rows, the header ends as table 3's text.
		/// </summary>
		public void Run(System.Data.DataTable oTable, System.Data.DataTable table1, System.Data.DataTable table2, System.Data.DataTable table3)
        {
            if(table1.Rows.Count > 0)
            {
                subReport1.Report = new ImmigrationExpiredVisaPassport();
                subReport1.Report.DataSource = table1;
                 lblReportHeader.Text = "Expired Visas or Passports";          //ReportHeader is set in Run method so that labels can be dynamically set
            }
            else
            {
                // A zero height collapses the empty sub-report. These heights are also what the
                // empty-report check below reads.
                this.subReport1.Height = 0;
            }
            
            if(table2.Rows.Count > 0)
            {
                subReport2.Report = new ImmigrationExpiredVisaPassport();
                subReport2.Report.DataSource = table2;
                lblReportHeader.Text = lblReportHeader.Text +  "Visas or Passports Near Expiration";
            }
            else
            {
                this.subReport2.Height = 0;
            }

            if(table3.Rows.Count > 0)
            {
                subReport3.Report = new ImmigrationExpiredVisaPassport();
                subReport3.Report.DataSource = table3;
                lblReportHeader.Text = "Incomplete Visa or Passport Expiration Information";
            }
            else
            {
                this.subReport3.Height = 0;
            }


            //If the record set returned from the main query has no rows, then set the IsEmptyReport to true and no runtime layout onreports
            if ((oTable.Rows.Count == 0) && (subReport1.Height == 0) && (subReport2.Height == 0) && (subReport3.Height == 0))
            {
                // Reached only when the main table has no rows and all three sub-reports were
                // collapsed above.
                IsEmptyReport = true;
                return;
            }

			if (!oTable.Columns.Contains("Location"))
			{
				// With zero width, the dynamic columns below start at the left edge instead of
				// after the Location column.
				lblCol0.Width = 0;
				txtCol0.Width = 0;
			}

			// For example, PrintWidth 7.5 minus a Location width of 1 leaves 6.5 inches for the
			// other columns.
			float mw = base.PrintWidth - txtCol0.Width; //max width
			string col;
			float w=0, x= 0;
			int totalColNameLen = 0;
			
            //Count actual string length for resizing column widths
			for (int j=0; j<oTable.Columns.Count;j++) 
			    totalColNameLen += oTable.Columns[j].ColumnName.Length;
			// totalColNameLen also counts the Location name. For example, with columns Location,
			// Visa and Passport the total is 20. Visa then gets 4*6.5/20 = 1.3 and Passport gets
			// 8*6.5/20 = 2.6, which sum to less than 6.5.
			for (int j=0; j<oTable.Columns.Count;j++) 
			{
				col = oTable.Columns[j].ColumnName;  
				if (col !="Location")
				{
					// Adds the previous column's width before the new one is computed, so the
					// first column sits at offset 0 and each later column follows the last, even
					// if that width was clamped.
					x += w;

                    //makes it so the width is based on the relative length of the column name. I.E. short column names have small widths
                    w = col.Length * mw / totalColNameLen; //made it relative to the length of the column name

                    // Because of this clamp, many short names can make the total width exceed mw.
                    if (w < .45f) w = .45f;	//minimum column width of .45 inches

					DataDynamics.ActiveReports.Label lbl = new DataDynamics.ActiveReports.Label();
					lbl.Text = col;
					lbl.Width = w;
					lbl.Style = "font-weight: bold;";
					// Offset by lblCol0.Width so the headers line up after the Location header, or
					// at the left edge when it was zeroed.
					lbl.Location = new System.Drawing.PointF(lblCol0.Width + x,lblCol0.Top);
					PageHeader.Controls.Add(lbl);

					DataDynamics.ActiveReports.TextBox txt = new DataDynamics.ActiveReports.TextBox();
					// Binds the text box to the column by name. Its width is fixed at 0.3 whatever
					// the header width is, and the text is centred.
					txt.DataField = col;
					txt.Width = (float)0.3;
					txt.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
					txt.Location = new System.Drawing.PointF(txtCol0.Width +x ,txtCol0.Top);
					Detail.Controls.Add(txt);
				}
			}

			// The data source is set only after all dynamic controls are added. The parameterless
			// base Run then renders the report.
			this.DataSource = oTable;
			this.Run();
        }

        public void InitializeReport()
        {
            // The casts below depend on section names and on the order of controls in the .rpx
            // layout, so reordering the layout changes which control each field gets.
            this.LoadLayout(this.GetType(), "ZenlaBex.ImmigrationSummaryReport.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[1]));
            this.txtCol0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.subReport1 = ((DataDynamics.ActiveReports.SubReport)(this.GroupFooter1.Controls[0]));
            this.subReport2 = ((DataDynamics.ActiveReports.SubReport)(this.GroupFooter1.Controls[1]));
            this.subReport3 = ((DataDynamics.ActiveReports.SubReport)(this.GroupFooter1.Controls[2]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
            // Attaches the handler that writes the date into lblDatebot each time the page footer
            // is formatted.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

        #endregion
    }
}
