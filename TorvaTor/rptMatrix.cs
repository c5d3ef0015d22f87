/*
 * Builds a tabular ActiveReports report whose columns are laid out at run time from a DataView.
 * The constructor loads the saved layout, binds the section and label fields, and sets page size,
 * margins and the print date. A caller picks columns in one of three ways: selected report
 * columns, a caller-supplied layout delegate, or every table column. MyLayout hands those columns
 * to a ReportColumns helper, which places them in the page header and detail, and then makes the
 * view the data source. Run overloads lay out and render, while Layout overloads only lay out.
 * AddGroupHeader must come before either, since MyLayout passes the stored group sections to the
 * helper.
 */
using System;
using System.Data;
using WelleFen;
using WellaRia;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	public class rptMatrix : DataDynamics.ActiveReports.ActiveReport, IReportVisibleColumns
	{
		/// <summary>
		/// Columns actually placed by the last layout; null until MyLayout runs, which the
		/// VisibleColumns getter asserts against.
		/// </summary>
		private DataColumn[]			m_oVisibleColumns;
		/// <summary>
		/// Set by AddGroupHeader and handed to ReportColumns in MyLayout; while null, no group
		/// sections reach the layout.
		/// </summary>
		private GroupHeader				m_oGroupHeader = null;
		private GroupFooter				m_oGroupFooter = null;
		/// <summary>
		/// Copied to the ReportColumns helper on each layout, so it must be set before Run or
		/// Layout is called.
		/// </summary>
		public float					SectionTopMarginInches = 0.0f;
		#region ActiveReports Designer generated code
        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.Label lblSubtitle = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPages = null;
        private DataDynamics.ActiveReports.Label lblPage = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

        /// <summary>
        /// The layout must load first, because it binds lblDatebot, which InitReportHeaders then
        /// fills with today's date; page setup here is portrait.
        /// </summary>
        public rptMatrix()
		{
			InitializeReport();
            InitReportHeaders(this, lblDatebot, false);
		}

        public static void InitReportHeaders(DataDynamics.ActiveReports.ActiveReport report)
        {
            InitReportHeaders(report, null, false);
        }
        public static void InitReportHeaders(DataDynamics.ActiveReports.ActiveReport report, DataDynamics.ActiveReports.Label dateLabel)
        {
            InitReportHeaders(report, dateLabel, false);
        }
        public static void InitReportHeaders(DataDynamics.ActiveReports.ActiveReport report, DataDynamics.ActiveReports.Label dateLabel, bool landscape)
        {
            // Each step updates pos before it runs, so the wrapped exception reports the last step
            // reached.
            int pos = 1;
            try
            {
                pos = 2;
                float paperHeight = report.PageSettings.PaperHeight;
                pos = 3;
                float paperWidth = report.PageSettings.PaperWidth;
                // Failures while reading printer settings are swallowed, so margins and print
                // width are still set from the sizes already read.
                try
                {
                    pos = 4;
                    DataDynamics.ActiveReports.Document.Printer printer = report.Document.Printer;
                    if (printer != null)
                    {
                        // The report is set to 8.5 by 11 inches here, but the local paperWidth and
                        // paperHeight keep the values read above.
                        if (printer.PaperHeight < 11.0f)
                        {		// need to pick printer.
                            pos = 5;
                            printer.PrinterName = "";
                            pos = 6;
                            report.PageSettings.PaperWidth = 8.5f;
                            pos = 7;
                            report.PageSettings.PaperHeight = 11.0f;
                        }
                        else if ((printer.PrinterName != "") && (printer.DefaultPageSettings != null) && (printer.DefaultPageSettings.PaperSize != null))
                        {
                            pos = 8;
                            // PaperSize is in hundredths of an inch, so 850 by 1100 becomes 8.5 by
                            // 11.0 inches.
                            paperHeight = printer.DefaultPageSettings.PaperSize.Height * 0.01f;
                            pos = 9;
                            paperWidth = printer.DefaultPageSettings.PaperSize.Width * 0.01f;
                        }
                    }
                }
                catch (Exception)
                {
                }
                pos = 10;
                report.PageSettings.Margins.Bottom = 0.5f;
                pos = 11;
                report.PageSettings.Margins.Top = 0.5f;
                float hMargins;
                if (landscape)
                {
                    pos = 12;
                    hMargins = 0.75f;
                    pos = 13;
                    report.PageSettings.Margins.Left = hMargins;
                    pos = 14;
                    report.PageSettings.Margins.Right = hMargins;
                    pos = 15;
                    // In landscape the paper's height runs across the page: 11-inch paper minus
                    // two 0.75-inch margins gives a 9.5-inch print width.
                    report.PrintWidth = paperHeight - (hMargins * 2.0f);
                    pos = 16;
                    report.PageSettings.Orientation = PageOrientation.Landscape;
                }
                else
                {
                    pos = 17;
                    // Centers a 7-inch print width, so 8.5-inch paper gets 0.75-inch margins.
                    // Paper narrower than 7.5 inches is clamped to 0.25-inch margins; 7.0-inch
                    // paper then prints 6.5 inches wide.
                    hMargins = (paperWidth - 7.0f) / 2.0f;
                    pos = 18;
                    if (hMargins < 0.25f)
                    {
                        hMargins = 0.25f;
                    }
                    pos = 19;
                    report.PageSettings.Margins.Left = hMargins;
                    pos = 20;
                    report.PageSettings.Margins.Right = hMargins;
                    pos = 21;
                    report.PrintWidth = paperWidth - (hMargins * 2.0f);
                    pos = 22;
                    report.PageSettings.Orientation = PageOrientation.Portrait;
                }
                if (dateLabel != null)
                {
                    dateLabel.Text = System.DateTime.Now.ToShortDateString();
                }
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception, and its text is also in
                // the message.
                throw new ApplicationException("Error occured in rptMatrix.InitReportHeaders on line " + pos + ". " + e.ToString(), e);
            }
        }


        /// <summary>
        /// Runs on each page footer format, so the label carries the current page number.
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            lblPage.Text = "Page " + this.PageNumber + " of ";
        }

        /// <summary>
        /// Explicit interface member; it asserts that a layout has run.
        /// </summary>
        DataColumn[]	IReportVisibleColumns.VisibleColumns
		{	
			get
			{	Debug.AssertIfNull(m_oVisibleColumns, "m_oVisibleColumns");
				return m_oVisibleColumns;
			}
		}

        /// <summary>
        /// Each call names its sections Group1Header and Group1Footer and replaces the stored group
        /// fields, so only the newest pair reaches MyLayout. The footer is hidden, and the header
        /// is as tall as its 0.175-inch text box.
        /// </summary>
        public NewGroupHF AddGroupHeader(string dataFieldID, string dataField)
        {
            NewGroupHF ngHF = new NewGroupHF();
            // The new header and footer are then read from section indexes 2 and 4.
            this.Sections.InsertGroupHF();

            ngHF.Header = (GroupHeader)this.Sections[2];
            ngHF.Header.Name = "Group1Header";
            ngHF.Footer = (GroupFooter)this.Sections[4];
            ngHF.Footer.Name = "Group1Footer";
            ngHF.TextBox = new DataDynamics.ActiveReports.TextBox();
            ngHF.Header.Controls.Add(ngHF.TextBox);

            ngHF.TextBox.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            ngHF.TextBox.Location = new System.Drawing.PointF(0F, 0F);
            ngHF.TextBox.DataField = dataField;
            ngHF.TextBox.Size = new System.Drawing.SizeF(4F, 0.175F);
            ngHF.Footer.Visible = false;
            ngHF.Header.Height = ngHF.TextBox.Height;
            ngHF.Header.Controls.Add(ngHF.TextBox);
            // A group header's DataField sets when a new group starts, so rows group by the ID
            // field while the text box shows dataField.
            ngHF.Header.DataField = dataFieldID;
            m_oGroupFooter = ngHF.Footer;
            m_oGroupHeader = ngHF.Header;
            return ngHF;
        }

        /// <summary>
        /// For reports that are given only a DataSource table, as subreports are: every column of
        /// the table is laid out when the run starts.
        /// </summary>
        protected void LayoutOnStart(string title)
        {
            // The handler reads DataSource only when the run starts; a source that isn't a
            // DataTable gets no layout.
            this.ReportStart += delegate
            {
                DataTable table = this.DataSource as DataTable;
                if (table != null)
                {
                    // The rows' keys (…ID) are left out: they mean nothing to a reader.
                    MyLayout(table.DefaultView, title, "", LayoutColumnCollectionFlagEnum.None, delegate(ReportColumns engine, DataColumnCollection columns)
                    {
                        foreach (DataColumn column in columns)
                            if (!column.ColumnName.EndsWith("ID")) engine.Add(column, LayoutColumnFlagEnum.WordWrapLabel);
                    }, null, null, 0.0f);
                    // A subreport prints no page header, so the column headings go under the title.
                    foreach (ARControl control in new System.Collections.ArrayList(PageHeader.Controls))
                    {
                        control.Top += ReportHeader.Height;
                        ReportHeader.Controls.Add(control);
                    }
                    // The report header grows by the emptied page header's height so the moved
                    // headings still fit.
                    ReportHeader.Height += PageHeader.Height;
                    PageHeader.Controls.Clear();
                }
            };
        }

        /// <summary>
        /// The subtitle must not be null, because MyLayout reads its Length.
        /// </summary>
        public void Run(DataView view, string title, string subtitle)
		{
			// Default overload: every table column is laid out, and the report may resize to fit them.
			MyLayout(view, title, subtitle, LayoutColumnCollectionFlagEnum.AllowResizeOfReport, (LayoutMatrixDelegate)null, null, null, 0.0f);
			base.Run();
		}
		public void Run(DataView view, string title, string subtitle, LayoutColumnCollectionFlagEnum options, LayoutMatrixDelegate fnMatrixLayout)
		{
			Run(view, title, subtitle, options, fnMatrixLayout, 0f);
		}
		public void Run(DataView view, string title, string subtitle, LayoutColumnCollectionFlagEnum options, ReportColumnCollection reportColumns, ReportColumnSelections selections)
		{
			Run(view, title, subtitle, options, reportColumns, selections, 0f);
		}
		public void Run(DataView view, string title, string subtitle, LayoutColumnCollectionFlagEnum options, LayoutMatrixDelegate fnMatrixLayout, float leftMargin)
		{
			MyLayout(view, title, subtitle, options, fnMatrixLayout, null, null, leftMargin);	
			base.Run();
		}

		public void Run(DataView view, string title, string subtitle, 
			LayoutColumnCollectionFlagEnum options, ReportColumnCollection reportColumns, 
			ReportColumnSelections selections, float leftMargin)
		{
			// Both reportColumns and selections are needed, since MyLayout walks the selections
			// and looks each one up in reportColumns.
			Debug.AssertIfNull(reportColumns, "reportColumns");
			Debug.AssertIfNull(selections, "selections");
			MyLayout(view, title, subtitle, options, null, reportColumns, selections, leftMargin);	
			base.Run();
		}

		/// <summary>
		/// Lays out without running, so the caller can adjust the report first, for example with
		/// MoveReportHeaderControlsToPageHeader.
		/// </summary>
		public void Layout(DataView view, string title, string subtitle, 
			LayoutColumnCollectionFlagEnum options, LayoutMatrixDelegate fnMatrixLayout, float leftMargin)
		{
			MyLayout(view, title, subtitle, options, fnMatrixLayout, null, null, leftMargin);	
		}

		public void Layout(DataView view, string title, string subtitle,
			LayoutColumnCollectionFlagEnum options, ReportColumnCollection reportColumns, 
			ReportColumnSelections selections, float leftMargin)
		{
			Debug.AssertIfNull(reportColumns, "reportColumns");
			Debug.AssertIfNull(selections, "selections");
			MyLayout(view, title, subtitle, options, null, reportColumns, selections, leftMargin);	
		}

		/// <summary>
		/// Column sources are tried in order: reportColumns with selections, then fnMatrixLayout,
		/// then every column of view.Table. When reportColumns is given, the sort also comes from
		/// the selections.
		/// </summary>
		private void MyLayout(DataView view, string title, string subtitle,
			LayoutColumnCollectionFlagEnum options, LayoutMatrixDelegate fnMatrixLayout, 
			ReportColumnCollection reportColumns, ReportColumnSelections selections, float leftMargin)
		{
			lblReportHeader.Text = title;
			lblSubtitle.Text = subtitle;

			// An empty title or subtitle shrinks the report header by that label's height;
			// LayoutOnStart passes an empty subtitle, so its header always shrinks.
			if (subtitle.Length == 0) {
				ReportHeader.Height = ReportHeader.Height - lblSubtitle.Height;
			}
			if (title.Length == 0) {
				ReportHeader.Height = ReportHeader.Height - lblReportHeader.Height;
			}

			this.Detail.KeepTogether = true;

			// 0.25 inch is the helper's own left margin; leftMargin is only applied later, in
			// LayoutColumns.
			using (ReportColumns oReportColumns = new ReportColumns(this, PageHeader, 0.25f/*leftmargin*/, Detail)) {
				oReportColumns.GroupFooter = m_oGroupFooter;
				oReportColumns.GroupHeader = m_oGroupHeader;
				oReportColumns.SectionTopMarginInches = this.SectionTopMarginInches;
				// WordWrapLabel is always set; Totals and the subtotal flags are copied from the
				// matching collection options.
				LayoutColumnFlagEnum colOptions = LayoutColumnFlagEnum.WordWrapLabel;
				if ((options & LayoutColumnCollectionFlagEnum.Totals) != 0) {
					colOptions |= LayoutColumnFlagEnum.Totals;
				}
				if ((options & LayoutColumnCollectionFlagEnum.SubtotalInGroupFooter) != 0) {
					colOptions |= LayoutColumnFlagEnum.SubtotalInGroupFooter;
				}
				if ((options & LayoutColumnCollectionFlagEnum.SubtotalInGroupHeader) != 0) {
					colOptions |= LayoutColumnFlagEnum.SubtotalInGroupHeader;
				}

				if (reportColumns != null) {
					WellaRia.ReportColumn reportColumn;
					string wildCard;
					// Columns come out in selection order, and IDs not found in reportColumns are
					// skipped.
					foreach (int rptColumnID in selections.SelectedColumnIDs) {
						reportColumn = reportColumns[rptColumnID];
						if (reportColumn != null) {
                            // A trailing asterisk is a prefix match: "Qty*" adds every table
                            // column starting with "Qty", including "Qty" itself, in table order.
                            if (reportColumn.Column.EndsWith("*"))
                            {
                                wildCard = reportColumn.Column.Substring(0, reportColumn.Column.Length - 1);
                                foreach (DataColumn dataColumn in view.Table.Columns)
                                {
                                    if ((dataColumn.ColumnName.Length >= wildCard.Length)
                                        && (dataColumn.ColumnName.Substring(0, wildCard.Length) == wildCard)
                                        )
                                    {
                                        oReportColumns.Add(dataColumn, colOptions, 0.0f);
                                    }
                                }
                            }
                            else
                            {
                                // The DataColumnCollection name indexer returns null for an
                                // unknown name, so such columns are skipped.
                                DataColumn dataColumn = view.Table.Columns[reportColumn.Column];
                                if (dataColumn != null)
                                {
                                    // A differing caption is written onto the DataColumn itself,
                                    // so it stays on the table after this report.
                                    if (reportColumn.Caption != reportColumn.Column)
                                    {
                                        dataColumn.Caption = reportColumn.Caption;
                                    }
                                    oReportColumns.Add(dataColumn, colOptions, 0.0f);
                                }
                            }
						}
					}
				} else if (fnMatrixLayout == null) {
					oReportColumns.Add(view.Table.Columns, colOptions);
				} else {
					fnMatrixLayout(oReportColumns, view.Table.Columns);
				}
				// Positions the added columns; leftMargin and options such as AllowResizeOfReport
				// take effect here.
				oReportColumns.LayoutColumns(view.Table, options, leftMargin);
				m_oVisibleColumns = oReportColumns.VisibleColumns;
			}
            // Page text is right-aligned, and title widths are set, only after layout, because
            // PrintWidth may have changed.
            this.txtPages.Left = this.PrintWidth - this.txtPages.Width;
            this.lblPage.Left = this.txtPages.Left - this.lblPage.Width;
            this.lblReportHeader.Width = PrintWidth;
            this.lblSubtitle.Width = PrintWidth;

            if (reportColumns != null) {
				// The sort string is built from the selections, so it follows the chosen report
				// columns.
				view.Sort = selections.GetSortString(reportColumns);
			}
			this.DataSource = view;
		}

		/// <summary>
		/// Moves title and subtitle into the page header so they print on every page. With a
		/// 0.3-inch title and a 0.2-inch subtitle, the existing controls shift down by 0.1 + 0.3 +
		/// 0.2 = 0.6 inch; an empty subtitle adds nothing.
		/// </summary>
		public void MoveReportHeaderControlsToPageHeader() {
			ReportHeader.Controls.Remove(lblReportHeader);
			ReportHeader.Controls.Remove(lblSubtitle);
			float verticalMove = 0.1f + lblReportHeader.Height + (lblSubtitle.Text == "" ? 0 : lblSubtitle.Height);
			PageHeader.Height += verticalMove;
			foreach (DataDynamics.ActiveReports.ARControl control in PageHeader.Controls) {
				// Lines are moved by their endpoints, while other controls move by Top.
				if (control is DataDynamics.ActiveReports.Line) {
					((DataDynamics.ActiveReports.Line)control).Y1 += verticalMove;
					((DataDynamics.ActiveReports.Line)control).Y2 += verticalMove;
				} else {
					control.Top += verticalMove;
				}
			}
			PageHeader.Controls.Add(lblReportHeader);
			PageHeader.Controls.Add(lblSubtitle);
			ReportHeader.Height = 0;
		}

		/// <summary>
		/// Gives callers access to the private PageHeader section field.
		/// </summary>
		public DataDynamics.ActiveReports.PageHeader PageHeader2 {
			get {
				return this.PageHeader;
			}
		}
		/// <summary>
		/// Controls are bound by their position in each section, so reordering controls in the
		/// layout resource changes which field each one lands in.
		/// </summary>
		public void InitializeReport() {
            this.LoadLayout(this.GetType(), "TorvaTor.rptMatrix.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblSubtitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }
        #endregion
    }
    /// <summary>
    /// Returned by AddGroupHeader so the caller can reach the new group sections and their text
    /// box.
    /// </summary>
    public class NewGroupHF
    {
        public DataDynamics.ActiveReports.GroupHeader Header;
        public DataDynamics.ActiveReports.GroupFooter Footer;
        public DataDynamics.ActiveReports.TextBox TextBox;
    }
}
