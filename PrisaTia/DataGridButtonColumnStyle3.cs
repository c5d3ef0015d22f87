/*
 * Draws every cell of the column as an image button, taking a ButtonCell from each row for its up
 * image, down image, value and OnClick callback. SetDataGridInColumn hooks the grid's mouse events
 * once. MouseDown hit-tests the pointer, paints the down image straight onto the grid and records
 * the pressed rectangle and row. MouseMove swaps images as the pointer leaves or re-enters that
 * rectangle. MouseUp restores the up image and calls OnClick if the release lands inside it. Paint
 * reads m_iClickRow and m_fRaised, so a repaint during a press shows the current state; Edit and
 * Abort do nothing and Commit always succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// DataGridButtonColumnStyle3.  Draws a button image in each cell, with an up and a down state;
	/// size is adjustable.
	/// </summary>
	public class DataGridButtonColumnStyle3 : DataGridColumnStyle
		{
		private bool m_fRaised;
		private int m_iPreferredHeight;
		private int m_iWidth;
		public DataGrid m_oGrid = null;
		private Rectangle m_oMouseDownRectangle = Rectangle.Empty;
		private int m_iClickRow = -1;

		public DataGridButtonColumnStyle3(string mappingName, int width, int height)
			{
			MappingName = mappingName;
			// The 4 extra pixels pad the image: for width 16 the column is 20 wide, and Paint
			// insets the image by 2 and shrinks it by 3, leaving a 17-pixel-wide image.
			Width = width + 4;
			m_iWidth = width + 4;
			m_iPreferredHeight = height + 4;
			}
		protected override Size GetPreferredSize(Graphics g, object value)
			{
			return (new Size(m_iWidth, m_iPreferredHeight));
			}
		protected override int GetMinimumHeight()
			{
			return m_iPreferredHeight;
			}
		protected override int GetPreferredHeight(Graphics g, object value)
			{
			return m_iPreferredHeight;
			}
		protected override void Abort(int rowNum)
			{
			}
		protected override bool Commit(CurrencyManager source, int rowNum)
			{
			return true;
			}
		protected override void Edit(CurrencyManager source, int rowNum,
			Rectangle bounds, bool readOnly, string instantText,
			bool cellIsVisible)
			{
			}
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum)
			{
			Paint(g, bounds, source, rowNum, false);
			}
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum, bool alignToRight)
			{
			// The shorter overloads fall back to fixed red and blue brushes, so the background is
			// red unless the grid calls the full overload.
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
			}
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum,
			Brush backBrush, Brush foreBrush,
			bool alignToRight)
			{
			// The cell is read through m_oGrid's binding context rather than through source, so
			// Paint needs SetDataGridInColumn to have run first.
			ButtonCell bCell = GetCell(rowNum);
			// Clear the background.
			Rectangle workRectangle = bounds;
			g.FillRectangle(backBrush, workRectangle);

			// adjust work rectangle so that the button appears off set from the edges of the
			// cell
			workRectangle.Offset(2, 2);
			workRectangle.Width -= 3;
			workRectangle.Height -= 3;

			// select the image to paint
			Image bitMapToPaint;
			// Only the row being pressed can show the down image, and only while the pointer keeps
			// it lowered (m_fRaised false).
			if (rowNum == m_iClickRow)
				{	
				if (m_fRaised)
					{
					bitMapToPaint = bCell.UpImage;
					}
				else
					{
					bitMapToPaint = bCell.DnImage;
					}
				}
			else
				{
				bitMapToPaint = bCell.UpImage;
				}
			// paint it
			if (bitMapToPaint != null)
				{
				g.DrawImage(bitMapToPaint, workRectangle);
				}
			}
		private ButtonCell GetCell(int row)
			{
			// The row value is cast to ButtonCell, so any other value type makes this cast throw.
			CurrencyManager cm = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource];
			return (ButtonCell)GetColumnValueAtRow(cm, row);
			}

		protected override void SetDataGridInColumn(DataGrid grid)
			{
			// add handlers to the grid
			if ((grid != null) && (m_oGrid == null))
				{
				// Handlers are attached only for the first non-null grid; later calls, including
				// with null, change nothing.
				m_oGrid = grid;
				grid.MouseDown += new MouseEventHandler(this.grid_MouseDown);
				grid.MouseMove += new MouseEventHandler(this.grid_MouseMove);
				grid.MouseUp += new MouseEventHandler(this.grid_MouseUp);
				}
			}
		private Rectangle GetRectFromMousePosition(MouseEventArgs e)
			{
			Rectangle retVal;
			DataGrid.HitTestInfo hitTestInfo;
			hitTestInfo = m_oGrid.HitTest(new Point(e.X, e.Y));
			// State is reset before hit-testing, so a miss returns Rectangle.Empty with
			// m_iClickRow at -1.
			m_iClickRow = -1;
			retVal = Rectangle.Empty;
			// Accepts only this column's own index and data rows; header hits report a negative
			// row.
			if ((hitTestInfo.Column == base.DataGridTableStyle.GridColumnStyles.IndexOf(this)) && (hitTestInfo.Row >= 0))
				{
				try
					{
					retVal = m_oGrid.GetCellBounds(hitTestInfo.Row, hitTestInfo.Column);
					// The same 2,2 inset and 3-pixel shrink as Paint, so images drawn here line up
					// with the painted ones.
					retVal.Offset(2, 2);
					retVal.Width -= 3;
					retVal.Height -= 3;
					m_iClickRow = hitTestInfo.Row;
					}
				catch (ArgumentOutOfRangeException)
					{
					}
				}
			return retVal;
			}
		private void grid_MouseDown(object sender, MouseEventArgs e)
			{
			Rectangle cellRect = GetRectFromMousePosition(e);
			if (cellRect != Rectangle.Empty)
				{
				ButtonCell cell = GetCell(m_iClickRow);
				// With no down image the press is never recorded, so MouseUp does nothing and such
				// a cell's OnClick never fires.
				if (cell.DnImage != null)
					{
					// Drawing through CreateGraphics gives immediate feedback without waiting for
					// a repaint.
					Graphics g = m_oGrid.CreateGraphics();
					g.DrawImage(cell.DnImage, cellRect);
					g.Dispose();
					m_oMouseDownRectangle = cellRect;
					m_fRaised = false;
					}
				}
			}
		private void grid_MouseUp(object sender, MouseEventArgs e)
			{
			if (m_oMouseDownRectangle != Rectangle.Empty)
				{
				ButtonCell cell = GetCell(m_iClickRow);
				Rectangle cellRect = m_oMouseDownRectangle;
				if (cell.UpImage != null)
					{
					Graphics g = m_oGrid.CreateGraphics();
					g.DrawImage(cell.UpImage, cellRect);
					g.Dispose();
					}
				else
					{
					// Without an up image the cell is invalidated so Paint redraws it instead.
					m_oGrid.Invalidate(cellRect);
					}
				// The rectangle is the inset one, so a release on the cell's 2-pixel border does
				// not count as a click.
				bool clicked = m_oMouseDownRectangle.Contains(new Rectangle(e.X, e.Y, 1, 1));
				// Press state is cleared before OnClick runs, so the callback sees no press in
				// progress.
				m_oMouseDownRectangle = Rectangle.Empty;
				m_iClickRow = -1;
				// if it was successful click, and there is a handler, tell it to do it's stuff
				if (clicked && (cell.OnClick != null))
					{
					cell.OnClick(cell.Value);
					}
				}
			}
		private void grid_MouseMove(object sender, MouseEventArgs e)
			{
			// drag effect
			if (m_oMouseDownRectangle != Rectangle.Empty)
				{
				ButtonCell cell = GetCell(m_iClickRow);
				// The drag effect needs both images; otherwise the cell stays as drawn until
				// release.
				if ((cell.UpImage != null) && (cell.DnImage != null))
					{
					bool inRect = m_oMouseDownRectangle.Contains(new Rectangle(e.X, e.Y, 1, 1));
					if (inRect && m_fRaised)
						{
						// then lower it
						Graphics g = m_oGrid.CreateGraphics();
						g.DrawImage(cell.DnImage, m_oMouseDownRectangle);
						g.Dispose();
						m_fRaised = false;
						return;
						}
					if (!inRect && !m_fRaised)
						{
						// then raise it back up 
						Graphics g = m_oGrid.CreateGraphics();
						g.DrawImage(cell.UpImage, m_oMouseDownRectangle);
						g.Dispose();
						m_fRaised = true;
						return;
						}
					}
				}
			}
		}
	}
