/*
 * Draws and edits the cells of one course column in the employee course matrix grid, where each
 * cell holds an EmployeeCourse2. Paint colours a cell by the status that GetCellText reports for
 * today. Edit opens an employee course dialog for an insert or an update, then stores the outcome
 * in the row. Edit only runs on a mouse click inside the cell: the grid's MouseMove handler
 * records the pointer, and Edit checks that point against the cell's bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexCourseCtls
{
	
	public class CourseMatrixColumn : DataGridColumnStyle
	{
		private HorizontalAlignment		m_iAlignment;
		private Global					m_oGlobal;
		private DataGrid				m_oGrid;

		public new HorizontalAlignment Alignment
		{
			get
			{
				return m_iAlignment;
			}

			set
			{
				base.Alignment = (m_iAlignment == HorizontalAlignment.Left) ? HorizontalAlignment.Left : HorizontalAlignment.Center;
				m_iAlignment = value;
			}
		}
		
		public CourseMatrixColumn()
		{
				// Standard falls to the default width branch. This constructor attaches no
				// MouseMove handler, so m_oLastMousePoint keeps its initial value.
				CommonInit(DataGridColumnStyleSizeEnum.Standard, "");
		}
		
		public CourseMatrixColumn(string mappingName, string headerText, string textLength, DataGrid grid, Global global)
		{
			Debug.AssertIfNull(global, "global");
			Debug.AssertIfNull(grid, "grid");

			m_oGlobal = global;
			m_oGrid = grid;
			MappingName = mappingName;
			HeaderText = headerText;
			// m_oGrid must be assigned before this call, because the FromLongestText branch
			// measures text with the grid's graphics and font.
			CommonInit(DataGridColumnStyleSizeEnum.FromLongestText, textLength);
			grid.MouseMove += HandleDataGridMouseMove;
		}

		Point m_oLastMousePoint = new Point();
		private void HandleDataGridMouseMove(object o, MouseEventArgs e)
		{
			m_oLastMousePoint.X = e.X;
			m_oLastMousePoint.Y = e.Y;
		}

		private void CommonInit(DataGridColumnStyleSizeEnum size, string textLength)
		{
			ReadOnly = true;
			float fRatio = WindowUtilities.GetDPIRatioX();

			switch(size)
			{
				case DataGridColumnStyleSizeEnum.StandardSmallScaled:
					Width = (int)(80 * fRatio);
					break;

				case DataGridColumnStyleSizeEnum.FromTitle:
					Width = (int)(240 * fRatio);
					break;

				// The width is the measured pixel width of textLength in the grid font plus 8,
				// with no DPI ratio applied: a 100-pixel sample gives 108.
				case DataGridColumnStyleSizeEnum.FromLongestText:
					Debug.AssertIfNull(m_oGrid,"m_oGrid");
					using (Graphics g = m_oGrid.CreateGraphics())
						Width = (g.MeasureString(textLength, m_oGrid.Font).ToSize().Width + 8);
					break;

				default:
					// Standard and any other value land here: at a ratio of 1.25 the width is
					// (int)(184 * 1.25) = 230.
					Width = (int)(184 * fRatio);
					break;
			}

			NullText = "";
		}

		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);

			if (m_oGrid == null && grid != null)
			{
				m_oGrid = grid;
			}
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}

		protected override void Abort(int rowNum)
		{
			Invalidate();
		}

		/// <summary>
		/// Nothing is written here, because the column is read-only and Edit stores its own changes
		/// with SetColumnValueAtRow.
		/// </summary>
		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			return true;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			EmployeeCourse2 item = (EmployeeCourse2)GetColumnValueAtRow(source, rowNum);
			string s;
			CourseCellStatusEnum status;
			// A null ItemID means there is no record for this employee and course. The cell is
			// painted grey and empty, and the incoming foreBrush is left unchanged.
			if (item.ItemID.IsNull)
			{
				backBrush = SystemBrushes.ControlLight;
				s = "";
			}
			else
			{
				s = item.GetCellText(DateTime.Today, out status);
				switch (status)
				{
					case CourseCellStatusEnum.Error:
						backBrush = Brushes.Red;
						foreBrush = Brushes.White;
						break;
					
					case CourseCellStatusEnum.Warning:
						backBrush = Brushes.Pink;
						foreBrush = Brushes.Black;
						break;
					
					default:
						backBrush = Brushes.White;
						foreBrush = Brushes.Black;
						break;
				}
			}

			Rectangle bounds2 = bounds;

			g.FillRectangle(backBrush, bounds2);

			int dx;
			// Right alignment leaves 2 pixels at the right edge and at least 2 at the left: a
			// 48-pixel cell with 30-pixel text gives dx = 48 - 30 - 2 = 16.
			if (m_iAlignment == HorizontalAlignment.Right)
			{
				int nStringWidth = g.MeasureString(s, DataGridTableStyle.DataGrid.Font).ToSize().Width;
				dx = bounds2.Width - nStringWidth - 2;
				if (dx < 2)
					dx = 2;
			}
			else
			{
				dx = 0;
			}

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.FormatFlags = StringFormatFlags.NoWrap;
		
			bounds2.Offset(dx, 2);
			bounds2.Height -= 2;

			g.DrawString(s, DataGridTableStyle.DataGrid.Font, foreBrush, bounds2, format);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			// Keyboard moves and programmatic selection, where the pointer is not inside this
			// cell, only repaint the cell.
			if (!cellIsVisible || !bounds.Contains(m_oLastMousePoint))
			{
				Abort(rowNum);
				return;
			}
			// Mono's grid asks three times for one click (scrolling to the cell, setting it, the click): it is answered once.
			m_oLastMousePoint = new Point(-1, -1);
			EmployeeCourse2 item = (EmployeeCourse2)GetColumnValueAtRow(source, rowNum);
			EmployeeCourseSelect ecs;
			EmployeeCourseResultEnum result;
			using (frmEmployeeCourse f = new frmEmployeeCourse())
			{
				if (item.ItemID.IsNull)
				{
					result = f.ShowDialogForInsert(m_oGrid.Parent, m_oGlobal, item.EmployeeID, item.CourseID, out ecs);
				}
				else
				{
					result = f.ShowDialogForUpdate(m_oGrid.Parent, m_oGlobal, item, item.EmployeeID, item.CourseID, item.ItemID.ID, out ecs);
				}
			}

			// A deletion clears ItemID on the existing item in place. An insert or update replaces
			// the row value with a new EmployeeCourse2 built from the dialog's selection, then
			// repaints the grid.
			switch (result)
			{
				case EmployeeCourseResultEnum.NoChange:
					Abort(rowNum);
					break;

				case EmployeeCourseResultEnum.Deleted:
					item.ItemID = new NullableInt();
					break;

				case EmployeeCourseResultEnum.InsertedOrUpdated:
				default:
					Debug.AssertIfNull(ecs, "ECS");
					item = new EmployeeCourse2(ecs);
					SetColumnValueAtRow(source, rowNum, item);
					m_oGrid.Refresh();
					break;
			}
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(48, 32);
		}

		protected override int GetMinimumHeight()
		{
			return 32;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return 32;
		}
	}
}
