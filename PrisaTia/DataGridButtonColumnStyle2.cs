/*
 * Shows an image button in each cell of an int-key column and turns a press and release on the
 * same row into a call to OnClick. The first grid attached has its MouseDown and MouseUp hooked.
 * MouseDown records the pressed row in m_iClickRow and repaints, so that row shows the down image.
 * MouseUp clears the row, repaints, and calls ClickButton only if the release lands on the same
 * row of this column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// An image button in each cell of a column that holds an int key; a click calls OnClick
	/// with the key of the row.
	/// </summary>
	public class DataGridButtonColumnStyle2 : DataGridColumnStyle
	{
		public IntDelegate OnClick = null;

		private Image m_oUpImage;
		private Image m_oDnImage;
		private DataGrid m_oGrid = null;
		/// <summary>
		/// The row currently pressed, or -1 when none is; Paint shows the down image only for this
		/// row.
		/// </summary>
		private int m_iClickRow = -1;

		public DataGridButtonColumnStyle2(string mappingName, Image upImage, Image dnImage)
		{
			this.MappingName = mappingName;
			this.HeaderText = "";
			this.ReadOnly = true;
			m_oUpImage = upImage;
			m_oDnImage = dnImage;
			// The column is 4 pixels wider than the up image, or 20 pixels when there is none;
			// GetMinimumHeight adds the same 4 to the height.
			this.Width = (upImage == null ? 16 : upImage.Width) + 4;
		}

		public DataGridButtonColumnStyle2(string mappingName, Image upImage, Image dnImage, IntDelegate onClick)
			: this(mappingName, upImage, dnImage)
		{
			OnClick = onClick;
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
			return new Size(this.Width, GetMinimumHeight());
		}

		protected override int GetMinimumHeight()
		{
			return (m_oUpImage == null ? 16 : m_oUpImage.Height) + 4;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return GetMinimumHeight();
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
			g.FillRectangle(backBrush, bounds);
			// When the image for the current state is null, the cell stays blank.
			Image image = rowNum == m_iClickRow ? m_oDnImage : m_oUpImage;
			if (image != null)
			{
				Rectangle r = bounds;
				// Example: a 20 by 20 cell at (0, 0) draws the image into (2, 2, 17, 17), scaled
				// to fit.
				r.Offset(2, 2);
				r.Width -= 3;
				r.Height -= 3;
				g.DrawImage(image, r);
			}
		}

		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);
			if (m_oGrid == null && grid != null)
			{
				m_oGrid = grid;
				m_oGrid.MouseDown += new MouseEventHandler(grid_MouseDown);
				m_oGrid.MouseUp += new MouseEventHandler(grid_MouseUp);
			}
		}

		private int HitRow(MouseEventArgs e)
		{
			// -1 means the point is not a cell of this column; it is the same value m_iClickRow
			// uses for no press.
			if (this.DataGridTableStyle == null || m_oGrid.DataSource == null)
			{
				return -1;
			}
			DataGrid.HitTestInfo hit = m_oGrid.HitTest(e.X, e.Y);
			if (hit.Type != DataGrid.HitTestType.Cell || hit.Column != this.DataGridTableStyle.GridColumnStyles.IndexOf(this))
			{
				return -1;
			}
			return hit.Row;
		}

		private void grid_MouseDown(object sender, MouseEventArgs e)
		{
			// A press outside this column stores -1 and does not repaint.
			m_iClickRow = HitRow(e);
			if (m_iClickRow >= 0)
			{
				Invalidate();
			}
		}

		private void grid_MouseUp(object sender, MouseEventArgs e)
		{
			int pressed = m_iClickRow;
			// Cleared before the row check, so a release anywhere ends the pressed look.
			m_iClickRow = -1;
			if (pressed < 0)
			{
				return;
			}
			Invalidate();
			// A click counts only when the button is released over the row it was pressed on.
			if (HitRow(e) == pressed)
			{
				ClickButton(pressed);
			}
		}

		/// <summary>
		/// Calls OnClick with the key in the row, as a click on its button does.
		/// </summary>
		private void ClickButton(int rowNum)
		{
			CurrencyManager cm = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource, m_oGrid.DataMember];
			object value = GetColumnValueAtRow(cm, rowNum);
			// Null and DBNull keys are skipped; Convert.ToInt32 accepts any numeric or
			// numeric-string key and throws on values it cannot convert.
			if (OnClick != null && value != null && !DBNull.Value.Equals(value))
			{
				OnClick(Convert.ToInt32(value));
			}
		}
	}
}
