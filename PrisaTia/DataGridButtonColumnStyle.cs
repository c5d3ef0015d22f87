/*
 * Draws a read-only text column whose cells end in a "..." button, and turns a mouse release on
 * that button into callbacks. The first grid handed to SetDataGridInColumn is kept and its MouseUp
 * is hooked. grid_MouseUp hit-tests the point, checks that it lies in this column's button strip,
 * records the button's rectangle and calls ClickButton. ClickButton reads the row through the
 * grid's own CurrencyManager, then calls IntDelegate and then DataRowDelegate. Paint and the hit
 * test both use GetButtonRectangle, so the drawn button and the clickable area always match.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// A read-only text column with a small "..." button at the right of each cell. A click on
	/// the button calls IntDelegate with the cell's RowID (or the cell's int value), and raises
	/// DataRowDelegate with the row.
	/// </summary>
	public class DataGridButtonColumnStyle : DataGridColumnStyle
	{
		/// <summary>
		/// Pixel width of the button at the right edge of every cell; GetButtonRectangle narrows it
		/// to the cell width when the cell is narrower.
		/// </summary>
		private const int ButtonWidth = 18;

		public ArrayList AddToListOnChange = null;
		public IntDelegate IntDelegate = null;
		public event DataRowDelegate DataRowDelegate;

		/// <summary>
		/// Button height in pixels; every row-height query adds 4 to it, so the default gives rows
		/// 20 pixels high.
		/// </summary>
		private int m_iButtonPreferredHeight = 16;
		/// <summary>
		/// Set only by EnableCells; while true, Paint treats every cell value as a
		/// PossibleReadOnlyCell.
		/// </summary>
		private bool m_fExpectPossibleReadOnlyCells = false;
		private ArrayList m_oLocksOnGrid;
		private ArrayList m_oLocksOnForm;
		private string m_tMessageOnLock;
		/// <summary>
		/// The grid whose MouseUp this column listens to; it is set once, by the first non-null
		/// grid passed to SetDataGridInColumn.
		/// </summary>
		private DataGrid m_oGrid = null;
		/// <summary>
		/// The last clicked button, in the grid's client coordinates; it stays Rectangle.Empty
		/// until the first click.
		/// </summary>
		private Rectangle m_oLastButton = Rectangle.Empty;

		public DataGridButtonColumnStyle(string mappingNameAndHeaderText)
			: this(mappingNameAndHeaderText, mappingNameAndHeaderText)
		{
		}

		public DataGridButtonColumnStyle(string mappingName, string headerText)
		{
			this.MappingName = mappingName;
			this.HeaderText = headerText;
			// Default width is 160 pixels scaled by the ratio from WindowUtilities.GetDPIRatioX,
			// so a ratio of 1.5 gives 240.
			this.Width = (int)(160f * WindowUtilities.GetDPIRatioX());
			this.NullText = "";
			// Read-only, so the grid never opens an editor in this column; Edit, Commit and Abort
			// do nothing.
			this.ReadOnly = true;
		}

		/// <summary>
		/// Turns on cell mode: every value is a PossibleReadOnlyCell, and the lock lists are kept
		/// by reference.
		/// </summary>
		public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock)
		{
			m_fExpectPossibleReadOnlyCells = true;
			m_oLocksOnGrid = locksOnGrid;
			m_oLocksOnForm = locksOnForm;
			m_tMessageOnLock = messageOnLock;
		}

		public int ButtonPreferredHeight
		{
			get { return m_iButtonPreferredHeight; }
			set { m_iButtonPreferredHeight = value; }
		}

		/// <summary>
		/// The screen position of the bottom left corner of the last button clicked, where a form
		/// it opens can be placed.
		/// </summary>
		public void GetButtonCorner(out int left, out int top)
		{
			// Gives (0, 0) when no grid is attached; before any click it converts the grid's
			// client origin, since Rectangle.Empty has left and bottom 0.
			Point p = m_oGrid == null ? Point.Empty : m_oGrid.PointToScreen(new Point(m_oLastButton.Left, m_oLastButton.Bottom));
			left = p.X;
			top = p.Y;
		}

		private static Rectangle GetButtonRectangle(Rectangle bounds)
		{
			// Example: a cell at X 100 with width 160 gives a button from X 242 to 260; a cell
			// only 10 pixels wide is all button.
			int width = Math.Min(ButtonWidth, bounds.Width);
			return new Rectangle(bounds.Right - width, bounds.Y, width, bounds.Height);
		}

		protected override void Abort(int rowNum)
		{
		}

		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(this.Width, m_iButtonPreferredHeight + 4);
		}

		protected override int GetMinimumHeight()
		{
			return m_iButtonPreferredHeight + 4;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_iButtonPreferredHeight + 4;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			object value = GetColumnValueAtRow(source, rowNum);
			string text;
			if (m_fExpectPossibleReadOnlyCells)
			{
				// In cell mode the cast throws InvalidCastException if the column's value is of
				// any other type.
				PossibleReadOnlyCell cell = (PossibleReadOnlyCell)value;
				if (cell.Value == null || DBNull.Value.Equals(cell.Value))
				{
					// The cell's own NullText wins; the column's NullText is used only when the
					// cell has none.
					text = cell.NullText == null ? NullText : cell.NullText;
				}
				else
				{
					text = cell.Value.ToString();
				}
			}
			else
			{
				text = value == null || DBNull.Value.Equals(value) ? NullText : value.ToString();
			}

			g.FillRectangle(backBrush, bounds);
			Rectangle button = GetButtonRectangle(bounds);
			// The text area stops where the button starts and sits 2 pixels down; with NoWrap,
			// long text is cut off at the button.
			Rectangle textBounds = new Rectangle(bounds.X, bounds.Y + 2, bounds.Width - button.Width, bounds.Height - 2);
			StringFormat format = new StringFormat();
			format.FormatFlags = StringFormatFlags.NoWrap;
			g.DrawString(text, this.DataGridTableStyle.DataGrid.Font, foreBrush, textBounds, format);
			ControlPaint.DrawButton(g, button, ButtonState.Normal);
			StringFormat center = new StringFormat();
			center.Alignment = StringAlignment.Center;
			center.LineAlignment = StringAlignment.Center;
			// The dots use the control text brush rather than foreBrush, so they match the button
			// face instead of the row colors.
			g.DrawString("...", this.DataGridTableStyle.DataGrid.Font, SystemBrushes.ControlText, button, center);
		}

		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);
			// Only the first grid is hooked; a later call with another grid or with null leaves
			// m_oGrid unchanged, so the handler is never added twice.
			if (m_oGrid == null && grid != null)
			{
				m_oGrid = grid;
				m_oGrid.MouseUp += new MouseEventHandler(grid_MouseUp);
			}
		}

		private void grid_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.DataGridTableStyle == null || m_oGrid.DataSource == null)
			{
				return;
			}
			DataGrid.HitTestInfo hit = m_oGrid.HitTest(e.X, e.Y);
			// The hit must be a data cell in this column; IndexOf returns -1 when this style is
			// not in the table style's column list, and then no click counts.
			if (hit.Type != DataGrid.HitTestType.Cell || hit.Column != this.DataGridTableStyle.GridColumnStyles.IndexOf(this))
			{
				return;
			}
			Rectangle button = GetButtonRectangle(m_oGrid.GetCellBounds(hit.Row, hit.Column));
			// A release elsewhere in the cell, such as on the text, does nothing.
			if (!button.Contains(e.X, e.Y))
			{
				return;
			}
			// Stored before the callbacks run, so a form they open can use GetButtonCorner.
			m_oLastButton = button;
			ClickButton(hit.Row);
		}

		/// <summary>
		/// Runs the button's work for a row, as a click on its button does.
		/// </summary>
		private void ClickButton(int rowNum)
		{
			// Uses the same DataSource and DataMember as the grid, so rowNum indexes the same list
			// the grid shows.
			CurrencyManager cm = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource, m_oGrid.DataMember];
			object value = GetColumnValueAtRow(cm, rowNum);
			if (IntDelegate != null)
			{
				// A PossibleReadOnlyCell passes its RowID and a boxed int passes itself; any other
				// value, DBNull included, skips IntDelegate.
				PossibleReadOnlyCell cell = value as PossibleReadOnlyCell;
				if (cell != null)
				{
					IntDelegate(cell.RowID);
				}
				else if (value is int)
				{
					IntDelegate((int)value);
				}
			}
			if (DataRowDelegate != null)
			{
				// DataRowDelegate fires only when the bound list holds DataRowViews, and always
				// after IntDelegate has run.
				DataRowView view = cm.List[rowNum] as DataRowView;
				if (view != null)
				{
					DataRowDelegate(view.Row);
				}
			}
		}
	}
}
