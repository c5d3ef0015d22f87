/*
 * Builds a leave-hours summary whose value columns are created at run time from a DataTable. Run
 * sizes and places one header label and one bound text box per table column, then binds the table
 * and renders. Column widths split the print width left beside the first column in proportion to
 * each column name's measured text width. The detail Format handler blanks zero values on each
 * row, and the page footer Format handler stamps the current date.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using ADONET= System.Data;
using WellaRia;

namespace ZenlaBex
{
	public class SummaryEmployeeVSLeaveType : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;

		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblCol0 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtCol0 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;

		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public SummaryEmployeeVSLeaveType()
		{
			// This call is required by the Designer.
			InitializeReport();
			// Margins are set after InitializeReport, so they replace whatever the loaded layout
			// specified.
			this.PageSettings.Margins.Bottom = .5F;
			this.PageSettings.Margins.Top = .5F;
			this.PageSettings.Margins.Left = .75F;
			this.PageSettings.Margins.Right = .75F;
			this.PageSettings.MirrorMargins = true;
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Set whenever a page footer is formatted, so each page shows the date at the time
			// that page was formatted.
			lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// oReportType's name titles the first header column and the subtitle, and tPeriod is
		/// appended to the report title. Each call adds another set of generated controls to the
		/// PageHeader and Detail sections of this instance.
		/// </summary>
		public void Run(ADONET.DataTable oTable, LeaveSummaryReportEnum oReportType,string tPeriod)
		{
			lblCol0.Text = oReportType.ToString();
			lblReportHeader.Text =  "Used Leave Summary, " + tPeriod;
			Label5.Text =  "Hours of Used Leave for Each "+ oReportType.ToString();
			//can get a dynamic no of labels
			float hdrsize = 0;
			float xpos = 0;
			// This is the width shared by the generated columns. For example, PrintWidth 6.5 with
			// txtCol0 at 1.5 leaves 5.0 to share.
			float repwidth = this.PrintWidth-this.txtCol0.Width;
			// A detached Page serves only as a measuring surface, using the same 9pt bold Arial
			// that the headers are styled with, so measured widths follow the header text.
			DataDynamics.ActiveReports.Document.Page pg =new DataDynamics.ActiveReports.Document.Page();
			pg.Font=new System.Drawing.Font(new System.Drawing.FontFamily("Arial"),9,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point);
			float totsize=0;
			int baseindex;
			string basename;
			// Column 0 is left out of this total, which is later spread over repwidth.
			for (baseindex=1;baseindex<oTable.Columns.Count;baseindex++)
			{
				basename = oTable.Columns[baseindex].ColumnName;
				// Names shorter than six characters are measured as six x's, which gives short
				// names a shared minimum width. The placement loop repeats the same rule, so the
				// ratio and the individual widths agree.
				if (basename.Length < 6)
				{ 
					basename = "xxxxxx";
				}
				totsize = totsize + pg.MeasureText(basename).Width;
			}
			// Scales measured widths to fill repwidth. With 5.0 to share and measured widths 1.0
			// and 1.5 (total 2.5), the ratio is 2, so the columns get 2.0 and 3.0.
			float ratio =repwidth/totsize;

			int index;
			string name;
			string nameformeasure;
			DataDynamics.ActiveReports.Label hdr;
			DataDynamics.ActiveReports.TextBox dtl;
			for(index=0;index<oTable.Columns.Count;index++)
			{
				name=oTable.Columns[index].ColumnName;
				// A column named Text gets no generated header or box. Every other column gets
				// one, column 0 included.
				if(name!="Text")
				{  
					// xpos advances by the previous column's width (0 before the first), so
					// columns sit side by side. Widths 2.0 and 3.0 give offsets 0 and 2.0.
					xpos = xpos+hdrsize;
					nameformeasure = oTable.Columns[index].ColumnName;
					if (nameformeasure.Length < 6)
					{ 
						nameformeasure = "xxxxxx";
					}
					hdrsize=pg.MeasureText(nameformeasure).Width*ratio;
					//create header
					hdr = new DataDynamics.ActiveReports.Label();
					hdr.Text=name;
					hdr.Width=hdrsize;
					hdr.Style = "font-weight: bold; font-size: 9pt;";
					// Headers are offset by lblCol0's width and detail boxes by txtCol0's width,
					// so header and value columns line up only while those two widths are equal.
					hdr.Location = new System.Drawing.PointF(this.lblCol0.Width+xpos,this.lblCol0.Top);
					hdr.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
					this.PageHeader.Controls.Add(hdr);
					//create detail field
					dtl = new DataDynamics.ActiveReports.TextBox();
					// DataField binds the box to the column of the same name, so each row of
					// oTable fills it. The output format gives two decimals with group separators,
					// so 1234.5 shows as 1,234.50.
					dtl.DataField=name;
					dtl.Width=hdrsize;
					dtl.Style = "font-size: 9pt;";
					dtl.MultiLine=false;
					dtl.CanGrow =false;
					dtl.OutputFormat = "#,##0.00";
					dtl.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
					dtl.Location = new System.Drawing.PointF(this.txtCol0.Width+xpos, this.txtCol0.Top);
					this.Detail.Controls.Add(dtl);
				} 
			}

			this.DataSource = oTable;
			this.Run();
		}

		/// <summary>
		/// Fires as each detail row is formatted and clears any text box whose formatted text is
		/// exactly 0.00, so zero hours print as empty cells. It checks every text box in the
		/// section, txtCol0 and the generated boxes alike.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			foreach(DataDynamics.ActiveReports.ARControl c in this.Detail.Controls)
			{
				if(c is DataDynamics.ActiveReports.TextBox)
				{
					DataDynamics.ActiveReports.TextBox txt=(DataDynamics.ActiveReports.TextBox)c;
					if (txt.Text == "0.00")
					{
						txt.Text="";
					}
				}
			}
		}

		public void InitializeReport()
		{
			// The PageHeader and Detail sections bound from this layout are the ones Run later
			// adds generated controls to.
			this.LoadLayout(this.GetType(), "ZenlaBex.SummaryEmployeeVSLeaveType.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
			this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[1]));
			this.txtCol0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			// Attach report events.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

	}
}
