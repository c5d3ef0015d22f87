/*
 * Draws a cell holding a string array as side-by-side sub-columns. The i-th string goes in a box
 * m_iWidths[i] wide, left- or right-aligned per m_fLeftAlignments[i]. The column is display-only:
 * Edit, Commit and Abort do nothing, and Commit reports success. The two shorter Paint overloads
 * pass a red background brush and a blue text brush to the full one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PrisaTia {
	public class DataGridMultiColumnStyle: DataGridColumnStyle {
		/// <summary>
		/// Indexed by sub-string position, so both arrays must be at least as long as every cell's
		/// array; a shorter one makes Paint fail with the index error wrapped in
		/// ApplicationException.
		/// </summary>
		private int[] m_iWidths;
		private bool[] m_fLeftAlignments;

		public DataGridMultiColumnStyle(int[] widths, bool[] leftAlignments) {
			m_iWidths = widths;
			m_fLeftAlignments = leftAlignments;
		}

		
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum) {
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			int rowNum, bool alignToRight) {
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			int rowNum, Brush backBrush, Brush foreBrush,
			bool alignToRight) {
			try { 
				object valObj = GetColumnValueAtRow(source, rowNum);
				// The cell value must be a string array; any other type throws and is rewrapped
				// below.
				string[] subStrings = (string[]) valObj;
				g.FillRectangle(backBrush, bounds);
				// Starts at zero width so the first step places the first sub-column at Left + 2;
				// each later one starts at the previous Right.
				Rectangle subBounds = new Rectangle(bounds.Left + 2, bounds.Top + 2, 0, bounds.Height - 2);
				for (int i = 0; i < subStrings.Length; i++) {
					string s = subStrings[i];
					bool subAlignLeft = m_fLeftAlignments[i];
					int subWidth = m_iWidths[i];
					double subNumeric;
					// Negative numbers turn red and text that does not parse turns black;
					// non-negative numbers keep the brush in use, which may be one set for an
					// earlier sub-string.
					if (double.TryParse(s, System.Globalization.NumberStyles.Number, Application.CurrentCulture.NumberFormat, out subNumeric)) {
						if (subNumeric < 0) {
							foreBrush = Brushes.Red;
						}
					}
					else {
						foreBrush = Brushes.Black;
					}
					subBounds = new Rectangle(subBounds.Right, subBounds.Top, subWidth, subBounds.Height);
					StringFormat sf = new StringFormat();
					sf.FormatFlags = StringFormatFlags.NoWrap;
					sf.Alignment = StringAlignment.Near;
					// Right alignment moves X and shrinks Width by the same amount, keeping the
					// right edge: width 50 and text 20 wide give a shift of 29, and text wider
					// than the box gets no shift.
					int shiftRight = subAlignLeft ? 0 : subWidth - 1 - g.MeasureString(s, this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
					if (shiftRight < 0) shiftRight = 0;
					subBounds.X = subBounds.X + shiftRight;
					subBounds.Width = subBounds.Width - shiftRight;
					g.DrawString(s, this.DataGridTableStyle.DataGrid.Font, foreBrush, subBounds, sf);
				}
			}
			catch (System.Exception ex) {
				// Any painting error is rethrown with the column's header and mapping names
				// attached.
				string exceptionMessage = "A problem occured while painting a control.";
				if (HeaderText != null) exceptionMessage = exceptionMessage + " HeaderText=" + HeaderText + ".";
				if (MappingName != null) exceptionMessage = exceptionMessage + " MappingName=" + MappingName + ".";
				throw new System.ApplicationException(exceptionMessage, ex);
			}
		}

		protected override void Abort(int rowNum) {
		}

		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum) {
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum,
			Rectangle bounds, bool readOnly, string instantText,
			bool cellIsVisible) {
		}

		/// <summary>
		/// Sizes are fixed and do not depend on the content.
		/// </summary>
		protected override Size GetPreferredSize(Graphics g, object value) {
			return new Size(48, 20);
		}

		protected override int GetMinimumHeight() {
			return 20;
		}

		protected override int GetPreferredHeight(Graphics g, object value) {
			return 20;
		}
	}
}
