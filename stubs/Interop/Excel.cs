// Stand-in for Microsoft Excel's automation library (namespace Excel). Excel can't run here: the
// stand-in keeps the workbooks, the cell values written to their sheets and the charts made from them,
// so the caller's steps run through.
using System;
using System.Collections.Generic;

namespace Excel
{
	public enum XlChartType { xl3DColumn = -4100, xl3DColumnStacked = 55 }
	public enum XlChartLocation { xlLocationAsNewSheet = 1, xlLocationAsObject = 2 }
	public enum XlRowCol { xlRows = 1 }

	public class Application
	{
		public bool Visible { get; set; }
		public bool UserControl { get; set; }
		public readonly Workbooks Workbooks;
		public Workbook ActiveWorkbook;

		public Application() { Workbooks = new Workbooks(this); }

		public Charts Charts { get { return ActiveWorkbook.Charts; } }
		public object ActiveChart { get { return ActiveWorkbook.Charts.Active; } }
		public Window ActiveWindow { get { return new Window(ActiveWorkbook.Name); } }
	}

	public class ApplicationClass : Application
	{
	}

	public class Workbooks : List<Workbook>
	{
		private readonly Application m_oApp;
		internal Workbooks(Application app) { m_oApp = app; }

		public Workbook Add(object Template)
		{
			Workbook book = new Workbook("Book" + (Count + 1));
			base.Add(book);
			m_oApp.ActiveWorkbook = book;
			return book;
		}
	}

	public class Workbook
	{
		public string Name;
		public readonly List<Worksheet> Worksheets = new List<Worksheet>();
		public readonly Charts Charts = new Charts();

		public Workbook(string name)
		{
			Name = name;
			Worksheets.Add(new Worksheet("Sheet1"));
		}

		/// <summary>
		/// This is always the first sheet here; Excel returns whichever sheet is active.
		/// </summary>
		public object ActiveSheet { get { return Worksheets[0]; } }
	}

	public class Worksheet
	{
		public string Name;
		internal readonly Dictionary<string, object> Cells = new Dictionary<string, object>();

		public Worksheet(string name) { Name = name; }

		public Range get_Range(object Cell1, object Cell2) { return new Range(this, (string)Cell1, (string)Cell2); }
	}

	/// <summary>A block of cells between two A1-style corners.</summary>
	public class Range
	{
		public readonly Worksheet Worksheet;
		private readonly int m_nRow, m_nCol, m_nRows, m_nCols;

		internal Range(Worksheet sheet, string cell1, string cell2)
		{
			Worksheet = sheet;
			int r2, c2;
			Parse(cell1, out m_nRow, out m_nCol);
			Parse(cell2, out r2, out c2);
			m_nRows = r2 - m_nRow + 1;
			m_nCols = c2 - m_nCol + 1;
		}

		private static void Parse(string cell, out int row, out int col)
		{
			int i = 0;
			col = 0;
			for (; i < cell.Length && char.IsLetter(cell[i]); i++) {col = col * 26 + char.ToUpper(cell[i]) - 'A' + 1;}
			row = int.Parse(cell.Substring(i));
		}

		private static string Key(int row, int col) { return row + "," + col; }

		/// <summary>Reads or writes the cells as an array of the range's size; a bigger array is cut to it.</summary>
		public object Value2
		{
			get
			{
				// The array is zero-based and two-dimensional even for one cell here; Excel
				// returns a one-based array, or a single value for one cell.
				object[,] values = new object[m_nRows, m_nCols];
				for (int r = 0; r < m_nRows; r++)
					for (int c = 0; c < m_nCols; c++)
					{
						object v;
						Worksheet.Cells.TryGetValue(Key(m_nRow + r, m_nCol + c), out v);
						values[r, c] = v;
					}
				return values;
			}
			set
			{
				// Only an array can be written here, and cells past its end keep their values;
				// Excel also takes one value for all cells and fills cells past a smaller array
				// with #N/A.
				object[,] values = (object[,])value;
				for (int r = 0; r < m_nRows && r < values.GetLength(0); r++)
					for (int c = 0; c < m_nCols && c < values.GetLength(1); c++)
					{
						Worksheet.Cells[Key(m_nRow + r, m_nCol + c)] = values[r, c];
					}
			}
		}
	}

	public class Charts : List<_Chart>
	{
		internal _Chart Active;

		public object Add(object Before, object After, object Count, object Type)
		{
			Active = new _Chart();
			Add(Active);
			return Active;
		}
	}

	public class _Chart
	{
		public XlChartType ChartType { get; set; }
		public bool HasTitle { get; set; }
		public readonly ChartTitle ChartTitle = new ChartTitle();
		/// <summary>The chart's data, copied from its source range.</summary>
		public object[,] Data;
		public XlRowCol PlotBy;
		public XlChartLocation Where;
		public string SheetName;

		public void SetSourceData(Range Source, object PlotBy)
		{
			Data = (object[,])Source.Value2;
			this.PlotBy = (XlRowCol)PlotBy;
		}

		public _Chart Location(XlChartLocation Where, object Name)
		{
			this.Where = Where;
			SheetName = (string)Name;
			return this;
		}
	}

	public class ChartTitle
	{
		public string Text { get; set; }
	}

	public class Window
	{
		public readonly string Caption;
		public Window(string caption) { Caption = caption; }
	}
}
