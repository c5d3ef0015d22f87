/*
 * Shows and edits a column of whole seconds as hours, using the numeric control it inherits. Edit
 * loads seconds divided by 3600 into the control, and the inherited text-change handler marks the
 * edit as started. Commit then converts the hours back with NullableDate.ConvertHoursToSeconds
 * before storing them. Paint draws NullableDate.ConvertSecondsToHoursText right-aligned.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WelleFen;


namespace PrisaTia {
	public class DataGridHoursColumnStyle : DataGridNUDColumnStyle {
		/// <summary>
		/// Passed to ConvertHoursToSeconds on every commit; the constructor defaults it to false.
		/// </summary>
		private bool m_fRoundThirds;

		public DataGridHoursColumnStyle(string mappingNameAndHeaderText, bool roundThirds = false) : base(mappingNameAndHeaderText) {
			m_fRoundThirds = roundThirds;
		}

		/// <summary>
		/// Stores only when the inherited handler has set m_fEditing after a user change; otherwise
		/// it just hides the control and repaints.
		/// </summary>
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum) {
			if (m_fEditing) {
				m_fEditing = false;
				int iSeconds = NullableDate.ConvertHoursToSeconds(this.m_oControl.Value.Decimal, m_fRoundThirds);
				this.SetColumnValueAtRow(source, rowNum, iSeconds);
			}
			this.m_oControl.Visible = false;
			this.Invalidate();
            return true;
		}

		protected override void Edit(	System.Windows.Forms.CurrencyManager source,
										int rowNum,
										System.Drawing.Rectangle bounds,
										bool readOnly,
										string instantText,
										bool cellIsVisible) {
			if (!m_fEditing) {
				object valObj = GetColumnValueAtRow(source, rowNum);
				// A null or DBNull cell stops the edit with an exception, so the column needs a
				// non-null default.
				if ((valObj == null) || (DBNull.Value.Equals(valObj))) {
					throw new ApplicationException("DataGridNUDColumnStyle cannot handle nulls. Disallow nulls on the column and set the default value.");
				}
				int iSeconds = (int) valObj;
				// Detaching the handler while Value is set keeps this load from counting as a user
				// edit; for example, 5400 seconds loads as 1.5.
				this.m_oControl.TextChanged -= m_oControlChanged;
				this.m_oControl.Value = new NullableDecimal((decimal)iSeconds/(new decimal(3600)));
				this.m_oControl.TextChanged += m_oControlChanged;
			}

			if (cellIsVisible) {
				this.m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2,
					bounds.Width - 3, bounds.Height - 4);
				bool fSaveVisible = this.m_oControl.Visible;
				if (!fSaveVisible) {
					this.m_oControl.Visible = true;
					this.m_oControl.Focus();
				}
			}
			else {
				this.m_oControl.Visible = false;
			}
		}

		protected override void Paint(Graphics g, Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			int rowNum, Brush backBrush, Brush foreBrush,
			bool alignToRight) {

			object valObj = this.GetColumnValueAtRow(source, rowNum);
			string s;
			if ((valObj != null) && (!DBNull.Value.Equals(valObj))) {
				int iSeconds = (int)valObj;
				s = NullableDate.ConvertSecondsToHoursText(iSeconds);
			}
			else {
				s = this.NullText;
			}
			Rectangle textBounds = bounds;

			g.FillRectangle(backBrush, textBounds);
			SizeF fsText = g.MeasureString(s, this.DataGridTableStyle.DataGrid.Font);
			Size sizText = fsText.ToSize();
			int textWidth = sizText.Width;
			// Right-aligns with a 2-pixel margin: a 64-wide cell and 30-wide text give leftPos 32,
			// and text wider than the cell is clamped to start 2 pixels in.
			int leftPos = textBounds.Width - textWidth - 2;
			if (leftPos < 2) leftPos = 2;
			textBounds.Offset(leftPos, 2);
			textBounds.Height -= 2;
			g.DrawString(s, this.DataGridTableStyle.DataGrid.Font,
				foreBrush, textBounds);
		}
    }
}
