/*
 * Builds a tabular ActiveReports layout from DataTable columns and exports finished reports to
 * files. A ReportColumns instance is given a header section, a detail section and the report; each
 * Add call creates a header label, a detail control and optional total or subtotal boxes for one
 * DataColumn, and records them in a list whose order is the left-to-right column order.
 * LayoutColumns must run after all Add calls: it widens columns to fit the table's values, pads or
 * compresses them to the print width, and only then sets every control's Left and Width. The
 * static members form a separate export path that writes CSV and tab files from the report's data
 * source and hands other formats to the ActiveReports exporters.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Drawing;
using WelleFen;
using WellaRia;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	/// <summary>
	/// Creates report controls during Add and positions them only in LayoutColumns, so GroupHeader
	/// and GroupFooter must be assigned before the Add calls that should get subtotals. The
	/// controls are added to the report's sections and belong to them, so Dispose has nothing to
	/// release.
	/// </summary>
	public class ReportColumns : IDisposable
	{
		#region class data

		/// <summary>
		/// Used only as a measuring surface by MeasureText; every measured width is then added to
		/// or compared with widths kept in inches.
		/// </summary>
		Page						m_oPage					= new Page();
		ActiveReport				m_oReport				= null;
		private ReportFooter		m_oReportFooter			= null;
		Section						m_oSection				= null;
		Detail						m_oDetail				= null;
		/// <summary>
		/// One ReportColumnControls per Add call, in call order; SumWidths, PadWidths,
		/// CompressWidths and the layout loop all walk it in this order.
		/// </summary>
		private ArrayList			m_oReportColumnControlss= new ArrayList();
		/// <summary>
		/// Parallel to the control list: each added DataColumn, in the same order, including bool
		/// columns.
		/// </summary>
		private ArrayList			m_oVisibleColumns		= new ArrayList();
		/// <summary>
		/// Height in inches given to each detail text box.
		/// </summary>
		public float				DetailHeight			= 0.188f;
		/// <summary>
		/// Gap in inches between the top of the header section and each header label; the label's
		/// height is the rest of the section.
		/// </summary>
		public float				SectionTopMarginInches	= 0.000f;

		/// <summary>
		/// Subtotal boxes go here only when this is non-null at the time of Add; LayoutColumns also
		/// makes it visible.
		/// </summary>
		public GroupFooter			GroupFooter				= null;
		public GroupHeader			GroupHeader				= null;

		#endregion // class data

		#region constructor/destructor

		public ReportColumns(ActiveReport report, 
			Section section, float sectionHeight, Detail detail)
		{
			m_oReport			= report;
			m_oDetail			= detail;
			m_oSection			= section;
			// Set before any Add, because Add sizes every header label from this height.
			m_oSection.Height	= sectionHeight;

			// Looked up by name; Add places grand-total boxes in it and LayoutColumns draws the
			// totals rule there.
			m_oReportFooter = (ReportFooter)report.Sections["ReportFooter"];
		}

		public void Dispose()
		{
		}

		#endregion // constructor/destructor

		#region public properties

		public DataColumn[] VisibleColumns
		{
			get
			{
				// Returns a new typed array each call, so callers cannot change the internal list
				// through it.
				return (DataColumn[])m_oVisibleColumns.ToArray(typeof(DataColumn));
			}
		}
		#endregion // public properties

		#region public methods

		/// <summary>
		/// Keeps columnNames ordered by ascending Key. It scans back from the end to the last item
		/// whose Key is below left and inserts just after it. Keys [10,30,50] with left 40 stop at
		/// index 1 and insert at 2; left 60 stops at the end and appends; left 5 runs to -1 and
		/// inserts at 0; with an equal key, left 30 in [10,30] lands before the existing 30.
		/// </summary>
		private void MyInsertColumnName(ArrayList columnNames, string columnName, float left)
		{
			int index = columnNames.Count - 1;

			for (; index >= 0; index--)
			{
				IListItem item = (IListItem)columnNames[index];
				if (item.Key < left)
				{
					break;
				}
			}

			// The position is truncated to an int, so positions 40.2 and 40.9 share the same key.
			IListItem newItem = new ListItem(columnName, (int)left);

			if (index == columnNames.Count - 1)
			{
				columnNames.Add(newItem);
				return;
			}

			columnNames.Insert(index + 1, newItem);
		}

		/// <summary>
		/// Appends the format's extension unless the lower-cased path already ends with it, so
		/// "Report.PDF" is kept and "report" becomes "report.pdf".
		/// </summary>
		public static void CleanPath(ref string path, ReportExportFormatEnum format)
		{
			string extension = GetExtension(format);

			if (false == path.ToLower().EndsWith(extension))
			{
				path += extension;
			}
		}

		/// <summary>
		/// Extensions are returned in lower case, which CleanPath's lower-cased comparison relies
		/// on; an unlisted format throws.
		/// </summary>
		public static string GetExtension(ReportExportFormatEnum format)
		{
			switch (format)
			{
				case ReportExportFormatEnum.XLS:
					return ".xls";

				case ReportExportFormatEnum.HTML:
					return ".html";

				case ReportExportFormatEnum.PDF:
					return ".pdf";

				case ReportExportFormatEnum.RTF:
					return ".rtf";

				// TAB and TXT share ".txt", so the extension alone cannot tell which of the two
				// wrote a file.
				case ReportExportFormatEnum.TAB:
					return ".txt";

				case ReportExportFormatEnum.TXT:
					return ".txt";

				case ReportExportFormatEnum.CSV:
					return ".csv";


				case ReportExportFormatEnum.TIF:
					return ".tif";

			
				default:
					throw new ApplicationException("Invalid filter index " + format.ToString());
			}

		}

		/// <summary>
		/// TAB and CSV are written by this class from the report's DataSource, row by row; every
		/// other format is passed to an ActiveReports exporter working on report.Document, so those
		/// outputs hold whatever the document contains at the time of the call.
		/// </summary>
		public static void SaveReport(ActiveReport report, string path, ReportExportFormatEnum format)
		{

			bool use8 = true;

			if (use8)
			{
				switch(format)
				{
					case ReportExportFormatEnum.TAB:
						ExportToTab(report, path);
						break;

					case ReportExportFormatEnum.CSV:
						ExportToCSV(report, path);
						break;

					case ReportExportFormatEnum.XLS:
						DataDynamics.ActiveReports.Export.Xls.XlsExport xls = new DataDynamics.ActiveReports.Export.Xls.XlsExport();
						xls.Export(report.Document, path);
						break;

					case ReportExportFormatEnum.HTML:
						DataDynamics.ActiveReports.Export.Html.HtmlExport html = new DataDynamics.ActiveReports.Export.Html.HtmlExport();
						html.Export(report.Document, path);
						break;

					case ReportExportFormatEnum.PDF:
						DataDynamics.ActiveReports.Export.Pdf.PdfExport pdf = new DataDynamics.ActiveReports.Export.Pdf.PdfExport();
						pdf.Export(report.Document, path);
						break;

					case ReportExportFormatEnum.RTF:
						DataDynamics.ActiveReports.Export.Rtf.RtfExport rtf = new DataDynamics.ActiveReports.Export.Rtf.RtfExport();
						rtf.Export(report.Document, path);
						break;

					case ReportExportFormatEnum.TXT:
						// Routes through ExportToText rather than a library exporter created
						// inline.
						ExportToText(report.Document, path);
						break;

					case ReportExportFormatEnum.TIF:
						DataDynamics.ActiveReports.Export.Tiff.TiffExport tiff = new DataDynamics.ActiveReports.Export.Tiff.TiffExport();
						tiff.Export(report.Document, path);
						break;

			
					default:
						throw new ApplicationException("Invalid filter index " + format.ToString());
				}
			}
		}

		static private void ExportToText(DataDynamics.ActiveReports.Document.Document document, string path)
		{
			DataDynamics.ActiveReports.Export.Text.TextExport export = new DataDynamics.ActiveReports.Export.Text.TextExport();
			export.Export(document, path);
		}

		/// <summary>
		/// Picks which data columns a CSV or tab export writes when the report supplies no list of
		/// its own: each detail control whose DataField names a column of the view's table. Columns
		/// come out in the order of detail.Controls, and a field bound by two controls is written
		/// twice.
		/// </summary>
		private static ArrayList GetColumnsInDetailSection(ActiveReport report, DataView view)
		{
			// The section named "Detail" is tried first; the loop below is the fallback.
			Detail detail = (Detail)report.Sections["Detail"];

			if (detail == null)
			{
				// Without a break, the last Detail section in the collection wins.
				foreach (Section section in report.Sections)
				{
					if (section is Detail)
					{
						detail = (Detail)section;
					}
				}
				if (detail == null)
				{
					throw new ApplicationException("Could not find detail section in report.");
				}
			}
			// FROM THIS POINT FORWARD, detail IS NOT NULL

			ArrayList sortedColumns = new ArrayList();

			foreach (ARControl arc in detail.Controls)
			{
				string field = arc.DataField;
				if (field != null && field != "")
				{
					// Controls bound to expressions or names not in the table are skipped, not
					// reported.
					if (view.Table.Columns.Contains((field)))
					{
						sortedColumns.Add(new ListItem(field, (int)arc.Left));
					}
				}
			}
			// Throws rather than writing a file with an empty header.
			if (sortedColumns.Count == 0)
			{
				throw new ApplicationException("The report contains no data-bound columns to export.");
			}

			// Maps each kept field name back to its DataColumn so callers get Caption and typed
			// values.
			ArrayList columns = new ArrayList();

			foreach (IListItem item in sortedColumns)
			{
				columns.Add(view.Table.Columns[item.Text]);
			}

			return columns;
		}
		
		/// <summary>
		/// Accepts a DataTable, through its DefaultView, or a DataView; any other data source
		/// throws before a file is opened.
		/// </summary>
		static private void ExportToCSV(ActiveReport report, string path)
		{
			object objDataSource = report.DataSource;
			DataView view;

			if (objDataSource is DataTable)
			{
				view = ((DataTable)objDataSource).DefaultView;
			}
			else if (objDataSource is DataView)
			{
				view = (DataView)objDataSource;
			}
			else
			{
				throw new ApplicationException("The report could not be exported as a CSV file because the underlying datasource is not a table or a view. Try exporting the report as a TXT or XLS file.");
			}

			// A report implementing IReportVisibleColumns chooses the exported columns itself, and
			// the detail controls are not inspected.
			if (report is IReportVisibleColumns)
			{
				ExportToCSV2(view, ref path,
					((IReportVisibleColumns)report).VisibleColumns);
				return;
			}

			// Both lookup paths can throw ApplicationException, so no file is created when no
			// columns are found.
			ArrayList columns = GetColumnsInDetailSection(report, view);

			ExportToCSV2(view, ref path, (DataColumn[])columns.ToArray(typeof(DataColumn)));
		}

		/// <summary>
		/// Same data-source and column resolution as ExportToCSV, ending in the tab writer.
		/// </summary>
		static private void ExportToTab(ActiveReport report, string path)
		{
			object objDataSource = report.DataSource;
			DataView view;

			if (objDataSource is DataTable)
			{
				view = ((DataTable)objDataSource).DefaultView;
			}
			else if (objDataSource is DataView)
			{
				view = (DataView)objDataSource;
			}
			else
			{
				throw new ApplicationException("The report could not be exported as a Tab file because the underlying datasource is not a table or a view. Try exporting the report as a TXT or XLS file.");
			}

			if (report is IReportVisibleColumns)
			{
				ExportToTab2(view, ref path,
					((IReportVisibleColumns)report).VisibleColumns);
				return;
			}

			ArrayList columns = GetColumnsInDetailSection(report, view);

			ExportToTab2(view, ref path, (DataColumn[])columns.ToArray(typeof(DataColumn)));
		}

		/// <summary>
		/// Writes a header of column captions and one line per view row; every field, header
		/// included, is quoted. The path is changed through ref only inside this call chain, and
		/// SaveReport's caller never sees the new name.
		/// </summary>
		static private void ExportToCSV2(DataView view, ref string path, DataColumn[] columns)
		{
			Debug.AssertIfNull(columns, "columns");

			// Swaps the last three characters, so "out.XLS" or "out.txt" becomes "out.csv"; other
			// extensions are left as given.
			if (path.ToLower().EndsWith(".xls"))
			{
				path = path.Substring(0, path.Length-3) + "csv";
			}
			if (path.ToLower().EndsWith(".txt"))
			{
				path = path.Substring(0, path.Length-3) + "csv";
			}

			// Creates or overwrites the file.
			System.IO.StreamWriter swReportFile	= new System.IO.StreamWriter(path);

			ArrayList	oFields			= new ArrayList();

			bool		bIsFirstField;

			const char	delimiter		= ',';

			//
			//	Write the header!
			//
			string field;
			bIsFirstField	= true;
			foreach (DataColumn column in columns)
			{
				field	= column.Caption;
				// The separator goes before every field except the first, so a line never ends
				// with a comma.
				if (bIsFirstField) {bIsFirstField = false;}
				else {swReportFile.Write(",");}

				ExportValue(swReportFile, field, delimiter, true);
			}

			swReportFile.WriteLine();
			//
			//	Write the body!
			//

			for (int i = 0;i < view.Count;i++)
			{
				// Rows come from the view, so its sort order and row filter decide which rows are
				// written and in what order.
				DataRow row		= view[i].Row;

				bIsFirstField	= true;
				foreach (DataColumn column in columns)
				{
					if (bIsFirstField)	{bIsFirstField = false;}
					else				{swReportFile.Write(",");}

					// A DBNull value is written as an empty quoted field.
					ExportValue(swReportFile, row[column], delimiter, true);
				}

				swReportFile.WriteLine();
			}

			//
			//	Write the file!
			//
			swReportFile.Close();
		}

		/// <summary>
		/// Writes one field. DateTime values keep only the short date, so the time of day is lost.
		/// Quotes are added when alwaysQuote is set or the text holds the delimiter or a double
		/// quote, and embedded quotes are doubled: He said "hi" becomes "He said ""hi""". Line
		/// breaks alone do not cause quoting.
		/// </summary>
		private static void ExportValue(System.IO.StreamWriter writer, object val, char delimiter, bool alwaysQuote)
		{
			string text;

			if (val is DateTime)
			{
				text = ((DateTime)val).ToShortDateString();
			}
			else
			{
				// A val of DBNull gives an empty string.
				text = val.ToString();
			}

			bool needsQuote = alwaysQuote || text.IndexOf(delimiter) >= 0 || text.IndexOf("\"") >= 0;

			if (needsQuote)
			{
				writer.Write("\"");
			}

			// Doubling only changes text that holds a quote, and such text has already been
			// wrapped in quotes above.
			text = text.Replace("\"", "\"\"");

			writer.Write(text);

			if (needsQuote)
			{
				writer.Write("\"");
			}

		
		}

		/// <summary>
		/// Same layout as the CSV writer, but tab-separated and quoting only fields that hold a tab
		/// or a double quote.
		/// </summary>
		static private void ExportToTab2(DataView view, ref string path, DataColumn[] columns)
		{
			Debug.AssertIfNull(columns, "columns");

			// Only ".xls" is renamed, to ".txt"; a path ending in ".csv" keeps that name.
			if (path.ToLower().EndsWith(".xls"))
			{
				path	= path.Substring(0, path.Length-3) + "txt";
			}
			
			System.IO.StreamWriter swReportFile	= new System.IO.StreamWriter(path);

			ArrayList	oFields			= new ArrayList();

			bool		bIsFirstField;
			//
			//	Write the header!
			//
			string field;
			bIsFirstField	= true;
			foreach (DataColumn column in columns)
			{
				field	= column.Caption;
				if (bIsFirstField) {bIsFirstField = false;}
				else {swReportFile.Write("\t");}
				ExportValue(swReportFile, field, '\t', false);
			}

			swReportFile.WriteLine();
			//
			//	Write the body!
			//

			for (int i = 0;i < view.Count;i++)
			{
				DataRow row		= view[i].Row;

				bIsFirstField	= true;
				foreach (DataColumn column in columns)
				{
					if (bIsFirstField)	{bIsFirstField = false;}
					else				{swReportFile.Write('\t');}

					ExportValue(swReportFile, row[column], '\t', false);
				}

				swReportFile.WriteLine();
			}

			//
			//	Write the file!
			//
			swReportFile.Close();
		}

		/// <summary>
		/// These overloads fill in word-wrapped captions and a minimum width of zero.
		/// </summary>
		public void Add(DataColumnCollection columns)
		{
			Add(columns, LayoutColumnFlagEnum.SHOW_COLUMN_CAPTION_WITH_WORD_WRAP);
		}

		public ReportColumnControls Add(DataColumn column)
		{
			return Add(column, LayoutColumnFlagEnum.SHOW_COLUMN_CAPTION_WITH_WORD_WRAP);
		}

		public void Add(DataColumnCollection columns, LayoutColumnFlagEnum options)
		{
			foreach (DataColumn column in columns)
			{
				Add(column, options, 0f);
			}
		}

		public ReportColumnControls Add(DataColumn column, LayoutColumnFlagEnum options)
		{
			return Add(column, options, 0f);
		}

		/// <summary>
		/// Sets the shared page's font before each measurement, so calls must not interleave.
		/// </summary>
		public SizeF MeasureText(string text, Font font)
		{
			m_oPage.Font = font;
			return m_oPage.MeasureText(text);
		}

		/// <summary>
		/// Adds one column: a bold Arial 8 header label in the header section and, in the detail
		/// section, a check box for bool columns or a text box for all others. Only text-box
		/// columns can get totals or subtotals. The width is taken from the caption here;
		/// LayoutColumns later widens it to fit the data.
		/// </summary>
		public ReportColumnControls Add(DataColumn column, LayoutColumnFlagEnum options, float minimumWidth)
		{
			Debug.AssertIfNull(column, "Column");

			// Tests the word-wrap bit in the flags; it controls both the label's wrapping and the
			// narrower width estimate further down.
			bool bWordWrap	= ((((int)options)&(int)LayoutColumnFlagEnum.SHOW_COLUMN_CAPTION_WITH_WORD_WRAP) != 0);

			// Recorded before any control is built, so VisibleColumns lists the column even if a
			// later step throws.
			m_oVisibleColumns.Add(column);

			string				strCaption	= column.Caption;

			ReportColumnControls control	= new ReportColumnControls();

			control.Options	= options;
			control.Column	= column;

			//
			//	Create the column header control...
			//
			control.Label					= new Label();
			control.Label.Font				= new Font("Arial", 8, FontStyle.Bold);
			control.Label.Top				= SectionTopMarginInches;
			control.Label.BackColor			= Color.Transparent;
			control.Label.VerticalAlignment	= VerticalTextAlignment.Bottom;
			control.Label.Height			= m_oSection.Height - SectionTopMarginInches;
			control.Label.WordWrap			= bWordWrap;
			control.Label.MultiLine			= bWordWrap;
			// Strings and booleans get left-aligned captions, every other type right-aligned.
			if (column.DataType == typeof(string) || column.DataType == typeof(bool))
			{
				control.Label.Alignment		= TextAlignment.Left;
			}
			else
			{
				control.Label.Alignment		= TextAlignment.Right;
			}
			control.Label.Text				= strCaption;

			m_oSection.Controls.Add(control.Label);

			//
			//	Create the text box...
			//

			if (column.DataType == typeof(bool))
			{
				control.CheckBox			= new CheckBox();
				control.CheckBox.DataField	= column.ColumnName;
				m_oDetail.Controls.Add(control.CheckBox);
			}
			else
			{
				// Dates, decimals and ints are right-aligned; decimals show two places with zero
				// shown as "0".
				control.TextBox				= new TextBox();
				control.TextBox.Font		= new Font("Arial", 8);
				control.TextBox.Top			= 0f;
				control.TextBox.Height		= DetailHeight;
				if (column.DataType == typeof(DateTime))
				{
					control.TextBox.Alignment= TextAlignment.Right;
					control.TextBox.OutputFormat	= NullableDate.GetShortDateYYFormatString();
				}
				else if (column.DataType == typeof(decimal))
				{
					control.TextBox.OutputFormat	= "0.00;-0.00;0";
					control.TextBox.Alignment	= TextAlignment.Right;
				}
				else if (column.DataType == typeof(int))
				{
					control.TextBox.Alignment= TextAlignment.Right;
				}
				else
				{
					control.Label.Alignment = TextAlignment.Left;
				}
				control.TextBox.MultiLine	= false;
				control.TextBox.WordWrap	= false;
				control.TextBox.DataField	= column.ColumnName;
				m_oDetail.Controls.Add(control.TextBox);

				bool isDecimal = column.DataType == typeof(decimal);
				// True only for the first column added to this instance, because this control is
				// appended to the list at the end of Add.
				bool isOnlyColumn = m_oReportColumnControlss.Count == 0;
				bool isBoolean = column.DataType == typeof(bool);
				// A grand total is possible for decimal columns, summed, and for the first column,
				// counted; decimal is tested first, so a decimal first column gets a sum.
				if (isDecimal || isOnlyColumn || isBoolean)
				{

					if (((int)options & (int)LayoutColumnFlagEnum.SHOW_COLUMN_TOTALS) != 0)
					{
						//
						//	Create the total box...
						//
						control.TextBoxTotal				= new TextBox();
						control.TextBoxTotal.Font			= new Font("Arial", 8, FontStyle.Bold);
						control.TextBoxTotal.Top			= 0f;
						control.TextBoxTotal.Height			= 0.150f;
						control.TextBoxTotal.MultiLine		= false;
						control.TextBoxTotal.WordWrap		= false;
						control.TextBoxTotal.DataField		= column.ColumnName;
						if (isBoolean)
						{
							control.TextBoxTotal.SummaryFunc		= SummaryFunc.Count;
							control.TextBoxTotal.SummaryType		= SummaryType.GrandTotal;
							control.TextBoxTotal.OutputFormat		= "0";
							control.TextBoxTotal.Alignment = TextAlignment.Left;
						}
						else if (isDecimal)
						{
							control.TextBoxTotal.SummaryFunc		= SummaryFunc.Sum;
							control.TextBoxTotal.SummaryType		= SummaryType.GrandTotal;
							control.TextBoxTotal.OutputFormat		= "0.00;-0.00;0";
							control.TextBoxTotal.Alignment = TextAlignment.Right;
						}
						else if (isOnlyColumn)
						{
							// The first column's total counts rows and shows them as "Count: 0",
							// with the 0 replaced by the count.
							control.TextBoxTotal.SummaryFunc		= SummaryFunc.Count;
							control.TextBoxTotal.SummaryType		= SummaryType.GrandTotal;

							control.TextBoxTotal.OutputFormat		= "Count: 0";
							control.TextBoxTotal.Alignment = TextAlignment.Left;
						}
						// Needs the "ReportFooter" section found in the constructor.
						m_oReportFooter.Controls.Add(control.TextBoxTotal);
					}
				}

				// Footer subtotals take priority; the header placement is tried only when this
				// flag is clear or GroupFooter is null. Either way only decimal columns get one,
				// summed per group of the group named "Group1Header".
				if (((int)options & (int)LayoutColumnFlagEnum.SHOW_SUBTOTAL_FOR_GROUP) != 0 &&
					GroupFooter != null)
				{
					if (isDecimal)
					{
						control.TextBoxSubTotal				= new TextBox();
						control.TextBoxSubTotal.Top			= 0f;
						control.TextBoxSubTotal.Height		= 0.150f;
						control.TextBoxSubTotal.MultiLine	= false;
						control.TextBoxSubTotal.WordWrap	= false;
						control.TextBoxSubTotal.DataField	= column.ColumnName;
						control.TextBoxSubTotal.SummaryGroup= "Group1Header";
						control.TextBoxSubTotal.SummaryRunning = SummaryRunning.None;
						control.TextBoxSubTotal.SummaryFunc		= SummaryFunc.Sum;
						control.TextBoxSubTotal.SummaryType		= SummaryType.SubTotal;
						control.TextBoxSubTotal.OutputFormat		= "0.00;-0.00;0";
						control.TextBoxSubTotal.Alignment = TextAlignment.Right;
						control.TextBoxSubTotal.Font		= new Font("Arial", 8, FontStyle.Italic);
						GroupFooter.Controls.Add(control.TextBoxSubTotal);
					}
				}
				else
				{
					if (((int)options & (int)LayoutColumnFlagEnum.SHOW_SUBTOTAL_FOR_GROUP_IN_GROUP_HEADER) != 0 &&
						GroupHeader != null)
					{
						if (isDecimal)
						{
							control.TextBoxSubTotal				= new TextBox();
							control.TextBoxSubTotal.Top			= 0f;
							control.TextBoxSubTotal.Height		= 0.150f;
							control.TextBoxSubTotal.MultiLine	= false;
							control.TextBoxSubTotal.WordWrap	= false;
							control.TextBoxSubTotal.DataField	= column.ColumnName;
							control.TextBoxSubTotal.SummaryGroup= "Group1Header";
							control.TextBoxSubTotal.SummaryRunning = SummaryRunning.None;
							control.TextBoxSubTotal.SummaryFunc		= SummaryFunc.Sum;
							control.TextBoxSubTotal.SummaryType		= SummaryType.SubTotal;

							control.TextBoxSubTotal.OutputFormat		= "0.00;-0.00;0";
							control.TextBoxSubTotal.Alignment = TextAlignment.Right;
							control.TextBoxSubTotal.Font		= new Font("Arial", 8, FontStyle.Italic);
							GroupHeader.Controls.Add(control.TextBoxSubTotal);
						}
					}
				}
			}

			// Starting width is the bold caption on one line plus 0.125 inch.
			control.Width	= MeasureText(strCaption, new Font("Arial", 8, FontStyle.Bold)).Width+0.125f;

			// With word wrap, the caption is split into the two lines whose character counts
			// differ least, and the column is sized for the longer line.
			if (true == bWordWrap)	// Special code for column names.
			{
				// One word leaves the full caption with a leading space as the only line; two
				// words give one line each.
				string[] captionWords = strCaption.Split(' ');
				string columnWidthText = " " + strCaption;
				string suggestedColumnWidthText = "";

				if (captionWords.Length == 2)
				{
					columnWidthText = " " + captionWords[0];
					suggestedColumnWidthText = " " + captionWords[1];
				}
				else if (captionWords.Length > 2)
				{
					// Tries each break point and keeps the first with the smallest length
					// difference. For "Total Amount Due", breaking after "Total" gives 6 and 11
					// characters, a difference of 5, against 13 and 4 after "Amount", so the lines
					// are "Total " and "Amount Due ".
					int minPlace = Int32.MaxValue;

					for (int i = 0; i < captionWords.Length-1; i++)
					{
						string candidateA = "";
						string candidateB = "";

						for (int j = 0; j <= i; j++)
						{
							candidateA += captionWords[j] + " ";
						}

						for (int j = i+1; j <= captionWords.Length-1; j++)
						{
							candidateB += captionWords[j] + " ";
						}

						int place = candidateB.Length - candidateA.Length;
						if (place < 0)
						{
							place = -place;
						}

						if (place < minPlace)
						{
							minPlace = place;
							columnWidthText = candidateA;
							suggestedColumnWidthText = candidateB;
						}
					}
				}

				// Keeps the longer of the two lines for measuring.
				if (suggestedColumnWidthText.Length > columnWidthText.Length)
				{
					columnWidthText = suggestedColumnWidthText;
				}

				string temp = "";

				// Replaces letters with 'X' and digits with '0', so the estimate does not depend
				// on which letters the caption holds; "Amount Due " is measured as "XXXXXX XXX ".
				for (int i = 0; i < columnWidthText.Length; i++)
				{
					if (columnWidthText[i] == ' ')
					{
						temp += ' ';
					}
					else if (Char.IsDigit(columnWidthText, i))
					{
						temp += '0';
					}
					else
					{
						temp += 'X';
					}
				}

				float suggestedWidth = MeasureText(temp, new Font("Arial", 8, FontStyle.Bold)).Width+0.125f;

				// An estimate below the one-line width divided by 1.9 is discarded and the
				// one-line width stays; otherwise the estimate becomes the width, even when it is
				// wider than one line.
				if (suggestedWidth < control.Width/1.9f)
				{
					//suggestedWidth is only useful as a qualifier to modify the width
					suggestedWidth = control.Width/1.9f;
				}
				else
				{
					control.Width = suggestedWidth;
				}
			}

			// The caller's minimum is applied last and overrides both estimates.
			if (control.Width < minimumWidth)
			{
				control.Width = minimumWidth;
			}

			m_oReportColumnControlss.Add(control);

			return control;
		}

		/// <summary>
		/// Sum of all widths plus 0.064 inch for each gap between neighbours: widths 1.0, 1.5 and
		/// 0.5 give 3.0 + 2 × 0.064 = 3.128. With no columns the result is -0.064.
		/// </summary>
		public float SumWidths()
		{
			float	totalWidth	= (m_oReportColumnControlss.Count-1)*0.064f;

			foreach (ReportColumnControls rcc in m_oReportColumnControlss)
			{
				totalWidth	+= rcc.Width;
			}

			return totalWidth;
		}

		/// <summary>
		/// Add inches to the report width.
		/// </summary>
		public void PadWidths(float pad)
		{
			// Splits the pad equally: 0.6 inch over three columns adds 0.2 to each; a negative pad
			// narrows them.
			float	adj	= pad / m_oReportColumnControlss.Count;

			foreach (ReportColumnControls rcc in m_oReportColumnControlss)
			{
				rcc.Width	+= adj;
			}
		}

		/// <summary>
		/// Compress the whole width or return silently.
		/// </summary>
		public void CompressWidths(float shrink)
		{
			// Requires at least one column, since the first entry is read directly. Each pass cuts
			// the widest column down to the width of the second widest, at least 0.125 and at most
			// what is left to shrink. Widths 2.0, 1.2 and 0.8 with shrink 1.0 go to 1.2, 1.2, 0.8;
			// then the tie costs 0.125 from the first; then 0.075 from the second, ending at
			// 1.075, 1.125, 0.8.
			ReportColumnControls maxRcc		= (ReportColumnControls)m_oReportColumnControlss[0];
			ReportColumnControls nextMaxRcc	= null;

			// The 0.001 tolerance ends the loop despite float rounding.
			while (shrink > 0.001)
			{
				foreach (ReportColumnControls rcc in m_oReportColumnControlss)
				{
					//	New high
					if (rcc.Width > maxRcc.Width)
					{
						nextMaxRcc	= maxRcc;
						maxRcc		= rcc;
					}
					//	Second highest
					else if (rcc != maxRcc)
					{
						if (nextMaxRcc == null || rcc.Width > nextMaxRcc.Width)
						{
							nextMaxRcc	= rcc;
						}
					}
				}

				// A single column has no second widest, so nothing is shrunk.
				if (nextMaxRcc == null)
				{
					break;
				}

				//	Should never happen.
				if (maxRcc == nextMaxRcc)
				{
					return;
				}

				if (null != nextMaxRcc && null != maxRcc)
				{
					float amount	= maxRcc.Width - nextMaxRcc.Width;
					// The 0.125 floor keeps each pass moving when the two widest are equal.
					if (amount < 0.125)	{amount = 0.125f;}
					if (amount > shrink)	{amount = shrink;}

					maxRcc.Width	-= amount;
					shrink			-= amount;
				}
			}
		}

		/// <summary>
		/// Uses a left margin of zero.
		/// </summary>
		public void LayoutColumns(DataTable table, LayoutColumnCollectionFlagEnum flags)
		{
			LayoutColumns(table, flags, 0f);
		}

		/// <summary>
		/// Call after every Add. Widths are grown to fit each row of table, then padded or
		/// compressed to the print width, and only then are left edges assigned. Two-column mode
		/// places the columns in the left half of the page and repeats the headers on the right
		/// half.
		/// </summary>
		public void LayoutColumns(DataTable table, LayoutColumnCollectionFlagEnum flags, float leftMargin)
		{
			// The footer is made at least 0.175 inch tall so the total boxes and rule have room.
			if (((int)flags & (int)LayoutColumnCollectionFlagEnum.SHOW_REPORT_TOTALS) != 0)
			{
				m_oReportFooter.Visible	= true;

				if (m_oReportFooter.Height < .175f)
				{
					m_oReportFooter.Height	= .175f;
				}
			}

			if (((int)flags & (int)LayoutColumnCollectionFlagEnum.SHOW_GROUP_TOTALS) != 0 &&
				GroupFooter != null)
			{
				GroupFooter.Visible			= true;

				if (GroupFooter.Height < .175f)
				{
					GroupFooter.Height	= .175f;
				}
			}

			//This code will only show the seconds and/or minutes if they are relevant

			string timeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			// An 'H' in the culture's short time pattern selects the 24-hour formats below.
			bool isMilitaryTime = (timeFormat.IndexOf("H") >= 0);

			string dsNotation = (timeFormat.IndexOf("t") >= 0) ? "tt" : "TT";

			// Per column name: 0 or absent means dates only so far, 1 means minutes are shown, 2
			// means seconds are shown. A value never steps down, so one row with seconds keeps
			// seconds for the whole column.
			Hashtable isSecondDetected = new Hashtable();

			foreach (DataRow row in table.Rows)
			{
				foreach (ReportColumnControls rcc in m_oReportColumnControlss)
				{
					// The LockWidth bit skips measuring for that column.
					if (((int)rcc.Options & (int)LayoutColumnFlagEnum.LockWidth) != 0)
					{
						// A locked column keeps its width; its values are not measured.
						continue;
					}

					// Check-box columns have no TextBox and keep their caption-based width.
					object obj		= row[rcc.Column];

					if (rcc.TextBox != null)
					{
						string text;

						if (DBNull.Value.Equals(obj))
						{
							text	= "";
						}
						else if (obj is DateTime)
						{
							DateTime dtobj = (DateTime)obj;

							//if we detect seconds we should include that in the format

							int isSecond = 0;
							if (isSecondDetected.ContainsKey(rcc.Column.ColumnName))
							{
								isSecond = (int)isSecondDetected[rcc.Column.ColumnName];
							}
							// The first non-zero second switches the format to include seconds;
							// later rows cannot change it back.
							if (dtobj.Second > 0 && isSecond < 2)
							{
								rcc.TextBox.OutputFormat = NullableDate.GetShortDateYYFormatString() + (isMilitaryTime ? " HH:mm:ss" : " hh:mm:ss " + dsNotation);
								isSecondDetected[rcc.Column.ColumnName] = 2;
							}
							else if (dtobj.Hour > 0 || dtobj.Minute > 0)
							{
								// A time of day without seconds adds hours and minutes only while
								// the column is still at level 0.
								if (isSecond == 0)
								{
									rcc.TextBox.OutputFormat = NullableDate.GetShortDateYYFormatString() + (isMilitaryTime ? " HH:mm" : " hh:mm " + dsNotation);
									isSecondDetected[rcc.Column.ColumnName] = 1;
								}
							}

							// Measured with the format just chosen for this row.
							text		= dtobj.ToString(rcc.TextBox.OutputFormat);
						}
						else if (obj is decimal)
						{
							decimal		num		= (decimal)obj;
							text				= num.ToString(rcc.TextBox.OutputFormat);

							if (rcc.TextBox != null || rcc.TextBoxSubTotal != null)
							{
								// Lengthens the measured sample with zeros by row count, 250 rows
								// adding "000"; a sum over N rows can need about as many extra
								// digits as N has.
								if (table.Rows.Count >= 100000) 
								{
									text += "000000";
								}
								else if (table.Rows.Count >= 10000)
								{
									text += "00000";
								}
								else if (table.Rows.Count >= 1000)
								{
									text += "0000";
								}
								else if (table.Rows.Count >= 100)
								{
									text += "000";
								}
								else if (table.Rows.Count >= 10)
								{
									text += "00";
								}
								else
								{
									text += "0";
								}
							}
						}
						else
						{
							text				= obj.ToString();
						}

						// Values are measured in regular Arial 8, the detail text box font.
						SizeF size	= MeasureText(text, new Font("Arial", 8, FontStyle.Regular));
						// 0.064 inch is added as breathing room; widths only grow here.
						float neededSize	= size.Width + 0.064f;
						if (rcc.Width < neededSize)
						{
							rcc.Width	= neededSize;
						}
					}
				}
			}

			Line lColumnRule			= null;

			// The left margin counts toward the width compared with the print width.
			float totalWidth			= SumWidths() + leftMargin;

			// Heavy rule along the bottom of the header section; its right end is set once the
			// layout mode is known.
			Line	line2	= new Line();
			line2.Y1		= m_oSection.Height-0.010f;
			line2.Y2		= line2.Y1;
			line2.X1		= 0;
			line2.LineWeight= 2;

			bool bPadWidths			= !(((int)flags& (int)LayoutColumnCollectionFlagEnum.PAD_WITH_WHITE_SPACE) == 0);
			bool bInterScreenRule	= !(((int)flags& (int)LayoutColumnCollectionFlagEnum.Allow2Columns) == 0);
			bool bGuarenteeColumns	= !(((int)flags& (int)LayoutColumnCollectionFlagEnum.AllowResizeOfReport) == 0);
			// AllowResizeOfReport passes true to rptMatrix.InitReportHeaders when two-column mode
			// is allowed and the total is between 3.4 and 4.65 inches, or whenever it exceeds 6.7
			// inches.
			if (bGuarenteeColumns)
			{
				if ((bInterScreenRule && totalWidth > 3.4f && totalWidth < 4.65) || totalWidth > 6.7f)
				{
					rptMatrix.InitReportHeaders(this.m_oReport, null, true);
				}
				else
				{
					rptMatrix.InitReportHeaders(this.m_oReport, null, false);
				}
			}

			// Two-column mode needs the columns to fit in half the print width less 0.1 inch: with
			// a 7.5 inch print width the limit is 3.65, so a 3.0 inch layout qualifies and may be
			// padded by 0.65.
			if (bInterScreenRule && totalWidth < m_oReport.PrintWidth/2f - .100)
			{
				float width		= m_oReport.PrintWidth/2f - 0.100f;
				line2.X2		= width;

				// Second rule under the repeated headers on the right half.
				lColumnRule			= new Line();
				lColumnRule.Y1		= line2.Y1;
				lColumnRule.Y2		= line2.Y2;
				lColumnRule.X1		= m_oReport.PrintWidth/2f;
				lColumnRule.X2		= m_oReport.PrintWidth;
				lColumnRule.LineWeight= 2;
				m_oSection.Controls.Add(lColumnRule);

				if (bPadWidths)
				{
					PadWidths(width-totalWidth);
				}
				
				// The detail section prints its rows in two columns with 0.1 inch between them.
				m_oDetail.ColumnCount	= 2;
				m_oDetail.ColumnSpacing	= .100f;
			}
			else
			{
				line2.X2		= m_oReport.PrintWidth;

				// Compression is asked for the overflow beyond the print width, so with
				// compression on the columns end up no wider than the page.
				if (totalWidth > m_oReport.PrintWidth)
				{
					if (((int)flags & (int)LayoutColumnCollectionFlagEnum.DO_NOT_COMPRESS) == 0)
					{
						CompressWidths(totalWidth - m_oReport.PrintWidth);
					}
				}
				else
				{
					if (bPadWidths)
					{
						PadWidths(m_oReport.PrintWidth - totalWidth);
					}
				}
			}

			// The rule is added after the layout choice, so its X2 is already final.
			m_oSection.Controls.Add(line2);

			float left	= leftMargin;

			// Assigns left edges in list order, advancing by each width plus the control's own
			// ColumnSpacer.
			foreach (ReportColumnControls rcc in m_oReportColumnControlss)
			{
				if (rcc.TextBoxTotal != null)
				{
					rcc.TextBoxTotal.Width	= rcc.Width;
					rcc.TextBoxTotal.Left	= left;
				}

				if (rcc.TextBoxSubTotal != null)
				{
					rcc.TextBoxSubTotal.Width	= rcc.Width;
					rcc.TextBoxSubTotal.Left	= left;
				}

				if (rcc.TextBox != null)
				{
					rcc.TextBox.Width	= rcc.Width;
					rcc.TextBox.Left	= left;
				}

				// Check boxes keep their own width; only their left edge moves.
				if (rcc.CheckBox != null)
				{
					rcc.CheckBox.Left	= left;
				}

				rcc.Label.Width			= rcc.Width;
				rcc.Label.Left			= left;

				left+= (rcc.Width + rcc.ColumnSpacer);
			}

			if (lColumnRule != null)
			{
				//	Column headers on rule red side!
				left	= m_oReport.PrintWidth/2f;
				// Copies every header label to the right half, starting at half the print width
				// and stepping by width plus 0.064; the left margin is not applied here.
				foreach (ReportColumnControls rcc in m_oReportColumnControlss)
				{
					Label lab			= new Label();
					// The font is cloned so the copy does not share a Font instance with the
					// original label.
					lab.Font			= (Font)rcc.Label.Font.Clone();
					lab.Top				= rcc.Label.Top ;
					lab.VerticalAlignment= rcc.Label.VerticalAlignment;
					lab.Height			= rcc.Label.Height;
					lab.WordWrap		= rcc.Label.WordWrap;
					lab.MultiLine		= rcc.Label.MultiLine;
					lab.Alignment		= rcc.Label.Alignment;
					lab.Text			= rcc.Label.Text;
					lab.BackColor		= rcc.Label.BackColor;
					lab.Width			= rcc.Label.Width;
					lab.Left			= left;

					m_oSection.Controls.Add(lab);

					left			+= (rcc.Width+.064f);
				}
			}

			// Brings the rules to the front so labels added earlier do not cover them.
			line2.BringToFront();
			if (lColumnRule != null)	lColumnRule.BringToFront();

			// Thin rule at the top of the report footer, spanning the same range as the header
			// rule.
			if (((int)flags & (int)LayoutColumnCollectionFlagEnum.SHOW_REPORT_TOTALS) != 0)
			{
				Line	line20	= new Line();
				line20.Y1		= 0;
				line20.Y2		= 0;
				line20.X1		= line2.X1;
				line20.X2		= line2.X2;
				line20.LineWeight= 1;
				m_oReportFooter.Controls.Add(line20);
				line20.BringToFront();

				// In two-column mode the footer rule is repeated over the right half.
				if (lColumnRule != null)
				{
					Line	line21	= new Line();
					line21.Y1		= 0;
					line21.Y2		= 0;
					line21.X1		= lColumnRule.X1;
					line21.X2		= lColumnRule.X2;
					line21.LineWeight= 1;
					m_oReportFooter.Controls.Add(line21);
					line21.BringToFront();
				}
			}
		}
		#endregion // public methods
	}
}
