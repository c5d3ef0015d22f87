/*
 * Draws a Hire or Terminate button in each cell of a column and, on a mouse release in a cell of
 * that column, calls the hire or fire delegate with the row's employee number. Cell values are
 * read by reflection through GetField, so any type with public Buttons and EmployeeID fields
 * works. GetButtonText chooses the caption for both Paint and ClickButton, so a cell with no
 * button drawn also ignores clicks.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// An action button in each row of the people grid. The cell value carries the employee in
	/// its EmployeeID field and which button to show in its Buttons field: Hire shows a Hire
	/// button, None shows nothing, and any other value shows a Terminate button.
	/// </summary>
	public class DataGridButtonColumnStyle4 : DataGridColumnStyle
	{
		private IntDelegate m_fnHire;
		private IntDelegate m_fnFire;
		private DataGrid m_oGrid = null;

		public DataGridButtonColumnStyle4(string mappingName, IntDelegate hire, IntDelegate fire)
		{
			this.MappingName = mappingName;
			this.HeaderText = "";
			this.ReadOnly = true;
			this.Width = (int)(72f * WindowUtilities.GetDPIRatioX());
			m_fnHire = hire;
			m_fnFire = fire;
		}

		/// <summary>
		/// Reads a public instance field by name; a null or DBNull cell, or a type without that
		/// field, gives null.
		/// </summary>
		private static object GetField(object cell, string name)
		{
			if (cell == null || DBNull.Value.Equals(cell))
			{
				return null;
			}
			FieldInfo field = cell.GetType().GetField(name);
			return field == null ? null : field.GetValue(cell);
		}

		private static string GetButtonText(object cell)
		{
			object buttons = GetField(cell, "Buttons");
			// Compared through ToString, so Buttons may be an enum or a string; a missing Buttons
			// field also means no button.
			if (buttons == null || buttons.ToString() == "None")
			{
				return null;
			}
			// Every value other than Hire and None shows Terminate.
			return buttons.ToString() == "Hire" ? "Hire" : "Terminate";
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
			return new Size(this.Width, 20);
		}

		protected override int GetMinimumHeight()
		{
			// Row height is a fixed 20 pixels, whatever the value.
			return 20;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return 20;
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
			string text = GetButtonText(GetColumnValueAtRow(source, rowNum));
			if (text != null)
			{
				// The button fills the cell, less a 1-pixel margin on each side.
				Rectangle r = Rectangle.Inflate(bounds, -1, -1);
				ControlPaint.DrawButton(g, r, ButtonState.Normal);
				StringFormat center = new StringFormat();
				center.Alignment = StringAlignment.Center;
				center.LineAlignment = StringAlignment.Center;
				g.DrawString(text, this.DataGridTableStyle.DataGrid.Font, SystemBrushes.ControlText, r, center);
			}
		}

		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);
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
			// The whole cell counts as the button, since the button fills it.
			if (hit.Type == DataGrid.HitTestType.Cell && hit.Column == this.DataGridTableStyle.GridColumnStyles.IndexOf(this))
			{
				ClickButton(hit.Row);
			}
		}

		/// <summary>
		/// Hires or terminates the employee of a row, as a click on its button does.
		/// </summary>
		private void ClickButton(int rowNum)
		{
			CurrencyManager cm = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource, m_oGrid.DataMember];
			object cell = GetColumnValueAtRow(cm, rowNum);
			string text = GetButtonText(cell);
			if (text == null)
			{
				return;
			}
			int employeeID = Convert.ToInt32(GetField(cell, "EmployeeID"));
			// The caption picks the delegate, so the action that runs matches the button drawn; a
			// null delegate makes the click do nothing.
			IntDelegate fn = text == "Hire" ? m_fnHire : m_fnFire;
			if (fn != null)
			{
				fn(employeeID);
			}
		}
	}
}
