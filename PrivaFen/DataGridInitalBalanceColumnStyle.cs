/*
 * Hosts an editing control inside a DataGrid column whose cells hold EmployeeLeaveInitialBalance
 * values. The grid calls Edit to load the row's value into one shared control and place it over
 * the cell. The control's ValueChanged then marks the column as being edited, and Commit asks the
 * control to save and hides it. Paint draws a read-only summary for cells that are not being
 * edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
    internal class DataGridInitalBalanceColumnStyle : DataGridColumnStyle
    {
        /// <summary>
        /// One control instance serves every row; SetDataGridInColumn parents it to the grid, and
        /// Edit moves it over whichever cell is active.
        /// </summary>
        private ctlHoursOnDate m_oControl = new ctlHoursOnDate();
        /// <summary>
        /// True from the first load in Edit or a value change until Commit; while it is set, Edit
        /// keeps the control's current contents instead of reloading them from the row.
        /// </summary>
        private bool m_fEditing = false;

        public DataGridInitalBalanceColumnStyle(Global global, string mappingName, string headerText, int preferredWidth)
        {
            Debug.AssertIfNull(global, "global");
            m_oControl.Init(global);
            MappingName = mappingName;
            HeaderText = headerText;
            InitComboBox();
            // The column is never narrower than the hosted control plus a 4-pixel margin; for
            // example, a 120-pixel control with a requested width of 100 gives a width of 124.
            if (preferredWidth < m_oControl.Width + 4)
            {
                preferredWidth = m_oControl.Width + 4;
            }
            Width = preferredWidth;
        }

        public event EventHandler BeganEdit;

        private void InitComboBox()
        {
            m_oControl.ValueChanged += new EventHandler(HostedControlValueChanged);
            m_oControl.Visible = false;
        }

        /// <summary>
        /// Nothing is undone here, so the control keeps its contents until the next Commit or Edit
        /// call.
        /// </summary>
        protected override void Abort(int rowNum)
        {
        }

        /// <summary>
        /// Always reports success; the control is hidden and the column repainted whether or not
        /// anything was saved.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if (m_fEditing)
            {
                m_oControl.Save();
                m_fEditing = false;
            }
            m_oControl.Visible = false;
            Invalidate();
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            EmployeeLeaveInitialBalance eIB = (EmployeeLeaveInitialBalance)GetColumnValueAtRow(source, rowNum);
            // Repeated Edit calls within one edit session, such as when the grid scrolls, only
            // move the control and leave pending changes alone.
            if (!m_fEditing)
            {
                m_oControl.InitialBalance = eIB;
                m_fEditing = true;
            }
            if (cellIsVisible)
            {
                // Insets the control 2 pixels from the cell's top-left corner so the grid's cell
                // border stays visible.
                m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 3, bounds.Height - 4);
                m_oControl.Visible = true;
            }
            else
            {
                m_oControl.Visible = false;
            }
        }

        protected override Size GetPreferredSize(Graphics g, Object value)
        {
            return new Size(90, 25);
        }

        protected override int GetMinimumHeight()
        {
            return 25;
        }

        protected override int GetPreferredHeight(Graphics g, Object value)
        {
            return 25;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            object oColumnValueAtRow = GetColumnValueAtRow(source, rowNum);
            EmployeeLeaveInitialBalance eIB = (EmployeeLeaveInitialBalance)oColumnValueAtRow;
            Rectangle rect = bounds;
            g.FillRectangle(backBrush, rect);
            // Cells with zero credited seconds show only the background fill.
            if (eIB.Item.CreditSeconds != 0)
            {
                string s = NullableDate.ConvertSecondsToHoursText(eIB.Item.CreditSeconds) + " hrs credited " +
                    eIB.Item.Effective.ToShortDateString();
                StringFormat sf = new StringFormat();
                sf.FormatFlags = StringFormatFlags.NoWrap;
                // The text is right-aligned on one line inside a rectangle shrunk by 2 pixels on
                // each side.
                sf.Alignment = StringAlignment.Far;
                rect.Offset(2, 2);
                rect.Width -= 4;
                rect.Height -= 4;
                g.DrawString(s, DataGridTableStyle.DataGrid.Font, foreBrush, rect, sf);
            }
        }

        protected override void SetDataGridInColumn(DataGrid grid)
        {
            // Moves the shared control off any previous grid before adding it to the new one; a
            // null grid only removes it.
            base.SetDataGridInColumn(grid);
            if (m_oControl.Parent != null)
            {
                m_oControl.Parent.Controls.Remove(m_oControl);
            }
            if (grid != null)
            {
                grid.Controls.Add(m_oControl);
            }
        }

        private void HostedControlValueChanged(object sender, EventArgs e)
        {
            m_fEditing = true;
            // ColumnStartedEditing tells the DataGrid that this column's cell has been changed, so
            // the grid treats the cell as modified.
            ColumnStartedEditing(m_oControl);
            if (BeganEdit != null)
            {
                BeganEdit(this, new EventArgs());
            }
        }
    }
}
