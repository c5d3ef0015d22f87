/*
 * Prints a pay table whose step columns are not fixed in the layout but built at run time from the
 * steps passed to Run. For each step, InitColumn adds a bold heading to the page header and a
 * detail box bound to the table column of the same name, with headings alternating light gray and
 * white. LayoutColumns then measures every heading, grade and value, places the columns left to
 * right and widens the print width when the table does not fit. Detail rows alternate their
 * background, and the footer shows the page number.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using System.Data;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace ZenlaBex
{
	public partial class rptSalaryTable : DataDynamics.ActiveReports.ActiveReport 
	{

		public rptSalaryTable()
		{
			InitializeReport();
            TorvaTor.rptMatrix.InitReportHeaders(this, lblDate, false);
		}

        /// <summary>
        /// Adds the widths plus 0.064 of padding between each pair of neighbours. For widths {1.0,
        /// 0.5, 0.5} it gives 2.0 + 2 × 0.064 = 2.128.
        /// </summary>
        private float SumWidths(float[] widths)
        {
            //add up the widths

            float totalWidth = ((widths.Length-1) * .064f) ;// for the padding
            foreach (float fw in widths)
            {
                float fWidth = fw;
                totalWidth += fWidth;
            }

            return totalWidth;
        }

		public void Run(System.Data.DataTable table,
			string tableName,
			string period,
            WellaRia.PayStepSelect[] steps,
            WellaRia.PayGradeSelect[] grades,
			bool roundFigures)
		{
			// roundFigures picks whole numbers ("0", so 1234.56 prints as 1235) or two decimals
			// ("0.00"). The same format is used for the detail boxes and for measuring widths, so
			// the measured text matches what prints.
			string currencyFormat = roundFigures ? "0" : "0.00";

			lblReportHeader.Text = period + " " + tableName;

			// The rule starts at the layout's print width, and LayoutColumns may widen both
			// afterwards.
			this.Line1.Width = this.PrintWidth;

			// go through the salary record, adding a label + textbox for each step in the table:
            System.Drawing.Color cellColor = Color.LightGray;
            // Each Step must name a column of table. It becomes the detail box's DataField and
            // indexes every row while measuring, and DataRow throws ArgumentException for an
            // unknown column name.
            foreach(WellaRia.PayStepSelect ss in steps)
            {
                InitColumn(currencyFormat, ss.Step, ref cellColor);
            }
            // This call must follow the InitColumn loop, because LayoutColumns finds the step
            // controls as the last ones in each section's Controls.
            LayoutColumns(currencyFormat, table, steps, grades);
            ((DataDynamics.ActiveReports.ARControl)txtPages).Left = this.PrintWidth - ((DataDynamics.ActiveReports.ARControl)txtPages).Width;
            ((DataDynamics.ActiveReports.ARControl)lblPage).Left = ((DataDynamics.ActiveReports.ARControl)txtPages).Left - ((DataDynamics.ActiveReports.ARControl)lblPage).Width;
            base.DataSource = table;
            base.Run();
		}

		/// <summary>
		/// Adds one step column: a heading label copying lblPosLabel's top, height and style, and a
		/// detail box at the top of the section. Neither gets a left or width here, since
		/// LayoutColumns sets both. cellColor is flipped after use, so successive headings
		/// alternate between light gray and white, starting from the caller's colour.
		/// </summary>
		private void InitColumn(string format,
            string step,
			ref System.Drawing.Color cellColor)
		{
			{
				Label lblStep = new Label();
				lblStep.Font = new Font("Arial", 10.0f, System.Drawing.FontStyle.Bold);
				lblStep.Top = lblPosLabel.Top;
				lblStep.Height = lblPosLabel.Height;
				lblStep.Style = lblPosLabel.Style;
				lblStep.Alignment = TextAlignment.Center;
				lblStep.Text = step.ToString();
				lblStep.BackColor = cellColor;

				this.PageHeader.Controls.Add(lblStep);
			}
			{
				TextBox txtAmount = new TextBox();
				txtAmount.OutputFormat = format;
				txtAmount.Font = new Font("Arial", 10.0f);
				txtAmount.Top = 0f;
				txtAmount.Height = lblPosLabel.Height;
				txtAmount.Alignment = TextAlignment.Right;
				txtAmount.MultiLine = false;
				txtAmount.WordWrap = false;
				// The box is bound to the table column named after the step, so each row shows
				// that step's amount.
				txtAmount.DataField = step;

				this.Detail.Controls.Add(txtAmount);
			}
			if(cellColor == System.Drawing.Color.White) 
			{
				cellColor = System.Drawing.Color.LightGray;
			} 
			else 
			{
				cellColor = System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// Sizes the grade column and each step column to its widest text, heading included, and
		/// places them left to right 0.064 in apart. A table wider than the page widens the print
		/// width.
		/// </summary>
		private void LayoutColumns(string format, System.Data.DataTable table,
			WellaRia.PayStepSelect[] steps, WellaRia.PayGradeSelect[] grades)
		{
			// A blank Page serves only as a measuring surface, set to the same bold Arial 10 as
			// the headings. Amounts print in regular weight, so measuring them in bold leaves a
			// little room to spare.
			DataDynamics.ActiveReports.Document.Page page = new DataDynamics.ActiveReports.Document.Page();
			page.Font = new Font("Arial", 10.0f, System.Drawing.FontStyle.Bold);
			float[] widths = new float[steps.Length + 1];
			// The grade column width is the widest of the position heading and each grade's text.
			widths[0] = page.MeasureText(lblPosLabel.Text).Width;
			foreach (WellaRia.PayGradeSelect grade in grades)
			{
				widths[0] = Math.Max(widths[0], page.MeasureText(grade.ToString()).Width);
			}
			for (int i = 0; i < steps.Length; i++)
			{
				widths[i + 1] = page.MeasureText(steps[i].Step).Width;
				foreach (System.Data.DataRow row in table.Rows)
				{
					object value = row[steps[i].Step];
					// Decimals are formatted exactly as they will print. Any other value uses
					// ToString, which gives an empty string for DBNull.
					string text = value is decimal ? ((decimal)value).ToString(format) : value.ToString();
					widths[i + 1] = Math.Max(widths[i + 1], page.MeasureText(text).Width);
				}
			}
			// The total runs from txtGrade.Left to the end of the last column. For example, a left
			// of 0.25 with widths {1.0, 0.5, 0.5} gives 0.25 + 2.128 = 2.378.
			float total = SumWidths(widths) + txtGrade.Left;
			// The print width only ever grows here; a narrower table keeps the layout's print
			// width.
			if (total > this.PrintWidth)
			{
				this.PrintWidth = total;
				this.Line1.Width = total;
			}

			// The step controls are the last ones InitColumn added to each section.
			int firstLabel = this.PageHeader.Controls.Count - steps.Length;
			int firstBox = this.Detail.Controls.Count - steps.Length;
			// Columns start at the grade box's left edge, and lblPosLabel is moved there so the
			// grade heading sits over the grade column.
			float left = txtGrade.Left;
			txtGrade.Width = widths[0];
			lblPosLabel.Left = left;
			lblPosLabel.Width = widths[0];
			for (int i = 0; i < steps.Length; i++)
			{
				// Each step starts after the previous column plus 0.064. With left 0.25 and widths
				// {1.0, 0.5, 0.5}, the steps start at 1.314 and 1.878.
				left += widths[i] + .064f;
				ARControl label = (ARControl)this.PageHeader.Controls[firstLabel + i];
				ARControl box = (ARControl)this.Detail.Controls[firstBox + i];
				// Heading and box share left and width so each heading lines up over its amounts.
				label.Left = box.Left = left;
				label.Width = box.Width = widths[i + 1];
			}
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " + this.PageNumber + " of";
		}

		/// <summary>
		/// Runs once per detail row and flips the section colour, so rows alternate between white
		/// and light gray. If the layout's Detail colour is white, the first row prints light gray.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			if (this.Detail.BackColor == Color.White)
			{
				this.Detail.BackColor = Color.LightGray;
			}
			else
			{
				this.Detail.BackColor = Color.White;
			}
		}

        #region ActiveReports Designer generated code

        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label lblPosLabel = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtGrade = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDate = null;
        private DataDynamics.ActiveReports.Label lblPage = null;
        private DataDynamics.ActiveReports.TextBox txtPages = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
        /// <summary>
        /// Fields are taken by index from each section's Controls, so the .rpx must keep this
        /// order. The step controls InitColumn adds later land after these, which LayoutColumns
        /// relies on.
        /// </summary>
        public void InitializeReport() 
        {
            this.LoadLayout(this.GetType(), "ZenlaBex.rptSalaryTable.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblPosLabel = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[1]));
            this.txtGrade = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

        #endregion
	}
}
