/*
 * Display-only grid column that draws each row's value as text and never opens an editor. Paint
 * reads the row's value and shows NullText for null or DBNull. When RedNegatives is set, numeric
 * text is reformatted to two decimals and negatives are drawn in red. The cell is then filled and
 * the text drawn, either at the left edge or shifted right by its measured width. Width is set
 * once, at construction, by CommonInit, from a size choice or from measured sample text. The grid
 * used for that measuring comes from the constructor or, failing that, from SetDataGridInColumn.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
    /// <summary>
    /// Display-only column. Edit, Commit and Abort do nothing, and numeric text is reformatted with
    /// red negatives.
    /// </summary>
    public class DataGridTextRO : DataGridColumnStyle
    {
        /// <summary>
        /// Paint tests this field, not base.Alignment, so only Right shifts text; Center draws at
        /// the left like Left.
        /// </summary>
        private HorizontalAlignment m_iAlignment;
        private DataGrid m_oGrid;
        /// <summary>
        /// When false, numeric text is drawn exactly as ToString gives it, with no reformatting and
        /// no red.
        /// </summary>
        public bool RedNegatives = true;
        /// <summary>
        /// Transparent keeps the brush passed to Paint; any other color replaces it.
        /// </summary>
        public Color BackColor = Color.Transparent;

        public HorizontalAlignment Alignment
        {
            get
            {
                return m_iAlignment;
            }
            set
            {
                // The base gets Right for every value other than Left, so Center becomes Right for
                // the base while this column still draws it at the left.
                base.Alignment =
                    value == HorizontalAlignment.Left
                        ? HorizontalAlignment.Left
                        : HorizontalAlignment.Right;
                m_iAlignment = value;
            }
        } // Alignment

        public DataGridTextRO()
        {
            // Default size ignores the text argument and gives 160px scaled by DPI.
            CommonInit(DataGridColumnStyleSizeEnum.Default, "");
        }

        public DataGridTextRO(string mappingNameHeaderText)
        {
            base.MappingName = mappingNameHeaderText;
            this.HeaderText = mappingNameHeaderText;
            CommonInit(DataGridColumnStyleSizeEnum.Default, mappingNameHeaderText);
        }

        /// <summary>
        /// Needs the grid up front because TextLength sizing measures with the grid's font before
        /// the column is attached.
        /// </summary>
        public DataGridTextRO(string mappingName, string headerText, DataGridColumnStyleSizeEnum size, DataGrid grid)
        {
            Debug.AssertIfNull(grid, "grid");
            // Stored before CommonInit, which reads m_oGrid when sizing by text.
            m_oGrid = grid;
            MappingName = mappingName;
            HeaderText = headerText;
            CommonInit(size, headerText);
        } // DataGridTextRO

        /// <summary>
        /// This overload always sizes by text, so textLength is the string whose drawn width sets
        /// the column width.
        /// </summary>
        public DataGridTextRO(string mappingName, string headerText, string textLength, DataGrid grid)
        {
            Debug.AssertIfNull(grid, "grid");
            m_oGrid = grid;
            MappingName = mappingName;
            HeaderText = headerText;
            CommonInit(DataGridColumnStyleSizeEnum.TextLength, textLength);
        } // DataGridTextRO

        private void CommonInit(DataGridColumnStyleSizeEnum size, string textLength)
        {
            // Edit, Commit and Abort here are empty, so this flag only informs the grid and its
            // users.
            this.ReadOnly = true;
            // The cast truncates the scaled width: at a ratio of 1.25, Short gives 100 and Long
            // gives 300.
            float dpiRatio = WindowUtilities.GetDPIRatioX();

            switch (size)
            {
                case DataGridColumnStyleSizeEnum.Short:
                    this.Width = (int)(80f * dpiRatio);
                    break;
                case DataGridColumnStyleSizeEnum.Long:
                    this.Width = (int)(240f * dpiRatio);
                    break;
                // Width is the measured pixel width of a sample string plus 8px of padding, not
                // DPI-scaled. The textLength argument is sample text, not a count.
                case DataGridColumnStyleSizeEnum.TextLength:
                    Debug.AssertIfNull(m_oGrid, "m_oGrid");
                    // The Graphics object is disposed in the finally block even if MeasureString
                    // throws.
                    Graphics g = m_oGrid.CreateGraphics();
                    try
                    {
                        this.Width = g.MeasureString(textLength, m_oGrid.Font).ToSize().Width + 8;
                    }
                    finally
                    {
                        if (g != null)
                        {
                            g.Dispose();
                        }
                    }
                    break;
                default:
                    this.Width = (int)(160f * dpiRatio);
                    break;
            }
            // Null and DBNull cells therefore draw blank unless NullText is changed after
            // construction.
            this.NullText = "";
        } // CommonInit

        protected override void SetDataGridInColumn(DataGrid grid)
        {
            base.SetDataGridInColumn(grid);
            // A grid given to a constructor is kept; attaching to a grid only fills the field when
            // none was set.
            if (this.m_oGrid == null && grid != null)
            {
                this.m_oGrid = grid;
            }
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g,
                bounds,
                source,
                rowNum,
                false);
        } // Paint

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Overloads without brushes use the full Paint with fixed red back and blue fore
            // brushes.
            this.Paint(g,
                bounds,
                source,
                rowNum,
                Brushes.Red,
                Brushes.Blue,
                alignToRight);
        } // Paint

        protected override void Paint(
            Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            Brush backBrush,
            Brush foreBrush,
            bool alignToRight)
        {
            object oFullData = this.GetColumnValueAtRow(source, rowNum);
            string tData;
            if (oFullData != null && !DBNull.Value.Equals(oFullData))
            {
                // The format below has no group separator, so with comma grouping and period
                // decimals "1,234.5" is drawn as "1234.50".
                tData = oFullData.ToString();
                double fD;
                // Only strings that parse in the current culture are reformatted. Other text, such
                // as dates, is drawn as it is.
                if (this.RedNegatives && double.TryParse(tData,
                    NumberStyles.AllowDecimalPoint
                    | NumberStyles.AllowThousands
                    | NumberStyles.AllowLeadingWhite
                    | NumberStyles.AllowTrailingWhite
                    | NumberStyles.AllowTrailingSign
                    | NumberStyles.AllowLeadingSign,
                    Application.CurrentCulture.NumberFormat,
                    out fD))
                {
                    // Two decimals. The third section makes zero print as empty: 0 shows blank,
                    // -3.5 shows "-3.50".
                    tData = fD.ToString("0.00;-0.00;\"\"");
                    // Only the color depends on this test. The text has already been chosen by the
                    // format's sections.
                    if (fD < 0)
                    {
                        foreBrush = Brushes.Red;
                    }
                }
            }
            else
            {
                // This reads the NullText property, which CommonInit sets to empty.
                tData = NullText;
            }

            if (this.BackColor != Color.Transparent)
            {
                // A new brush is made on every paint when BackColor is set.
                backBrush = new SolidBrush(this.BackColor);
            }
            Rectangle rectangle = bounds;

            // The whole cell is filled before drawing, so no earlier text shows through.
            g.FillRectangle(backBrush, rectangle);
            int xAdjust;
            if (m_iAlignment == HorizontalAlignment.Right)
            {
                int width = g.MeasureString(tData, this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
                // Example: a 100px cell and 40px of text give xAdjust 58, leaving 2px on the
                // right.
                xAdjust = rectangle.Width - width - 2;
                if (xAdjust < 2)
                {
                    xAdjust = 2;
                }
            }
            else
            {
                xAdjust = 0;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.FormatFlags = StringFormatFlags.NoWrap;
            // The text is moved 2px down, and the height is cut by 2 so its bottom stays inside
            // the cell.
            rectangle.Offset(xAdjust, 2);
            rectangle.Height -= 2;

            g.DrawString(tData,
                this.DataGridTableStyle.DataGrid.Font,
                foreBrush,
                rectangle,
                format);
        } // Paint

        /// <summary>
        /// Nothing is ever written, so Abort has nothing to undo.
        /// </summary>
        protected override void Abort(int rowNum) { }

        /// <summary>
        /// Returning true lets the grid leave the cell as if the edit succeeded.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            return true;
        }

        protected override void Edit(
            CurrencyManager source,
            int rowNum,
            Rectangle bounds,
            bool readOnly,
            string instantText,
            bool cellIsVisible)
        {
        } // Edit

        protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object value)
        {
            // Fixed 20px rows here, unlike the editable column, which sizes its rows from its
            // TextBox.
            return new Size(48, 20);
        }

        /// <summary>
        /// This matches the preferred height, so rows stay at 20px whatever the value.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return 20;
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object value)
        {
            return 20;
        } // GetPreferredHeight
    } // DataGridTextRO
} // PrisaTia
