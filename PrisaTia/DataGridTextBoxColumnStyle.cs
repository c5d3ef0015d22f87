/*
 * A DataGrid column that edits cell text through a single hidden TextBox2 placed in the grid, and
 * paints its cells itself. Edit loads the row's value into the box, then positions, shows and
 * focuses it. The first text change marks the column as editing and notifies ctlOverridenDataGrid
 * and BeganEdit subscribers, and Commit later writes the box's text back. After EnableCells, every
 * row value must be a PossibleReadOnlyCell, and key presses are checked against its behaviour and
 * the row lock lists. Edit sets m_oCell, and the key-press check and Commit then read it.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
    public class DataGridTextBoxColumnStyle : DataGridColumnStyle
    {
        /// <summary>
        /// Kept in a field so the same delegate can be detached and reattached by Edit, the
        /// key-press check and TextBoxTextChanged.
        /// </summary>
        protected EventHandler m_oControlChanged;
		/// <summary>
		/// One box serves every cell of the column and is added to the grid's controls when the
		/// column is attached to a grid.
		/// </summary>
		private TextBox2 m_oControl = new TextBox2();
		/// <summary>
		/// True from the first text change after Edit until Commit or Abort; Commit writes back
		/// only while it is set.
		/// </summary>
		protected bool m_fEditing = false;
		private HorizontalAlignment m_iAlignment;		
		/// <summary>
		/// When set, Commit adds each committed cell to this list unless it is already there, so a
		/// cell edited twice appears once.
		/// </summary>
		public ArrayList AddToListOnChange = null;
		public PossibleReadOnlyCell m_oCell = null;
		/// <summary>
		/// Set only by EnableCells; afterwards Edit and Paint throw for any row value that is not a
		/// PossibleReadOnlyCell.
		/// </summary>
		bool m_fExpectPossibleReadOnlyCells = false;		
		public bool EliminateFloating = false;
        /// <summary>
        /// Row IDs whose key presses are refused with m_tMessageOnLock.
        /// </summary>
        ArrayList m_oLocksOnGrid;
        /// <summary>
        /// Row IDs recorded on the first accepted key press in that row.
        /// </summary>
        ArrayList m_oLocksOnForm;
        string m_tMessageOnLock;
        DataGrid m_oGrid;
        public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock)
        {
            m_fExpectPossibleReadOnlyCells = true;
            m_oLocksOnGrid = locksOnGrid;
            m_oLocksOnForm = locksOnForm;
            m_tMessageOnLock = messageOnLock;
        }
        /// <summary>
        /// Calling this twice subscribes the handler to BeganEdit twice.
        /// </summary>
        public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock,
            ArrayList addToListOnChange, EventHandler beganEditEventHandler)
        {
            this.EnableCells(locksOnGrid, locksOnForm, messageOnLock);
            this.AddToListOnChange = addToListOnChange;
            this.BeganEdit += beganEditEventHandler;
        }
        public DataGridTextBoxColumnStyle(string mappingNameAndHeaderText)
		{
			m_oControl.MaxLength = 50;
			this.MappingName = mappingNameAndHeaderText;
			this.HeaderText = mappingNameAndHeaderText;
			float dpiRatio = WindowUtilities.GetDPIRatioX(); 
			// The int cast truncates, e.g. a ratio of 1.25 gives 200.
			this.Width = (int)(160f * dpiRatio);
			this.NullText = "";

			InitTextBox();
		}

        public int MaxLength
        {
            get
            {
                return m_oControl.MaxLength;
            }
            set
            {
                m_oControl.MaxLength = value;
            }
        }

		/// <summary>
		/// For example, a ratio of 1.5 gives 120.
		/// </summary>
		public void SetShortWidth()
		{
			float dpiRatio = WindowUtilities.GetDPIRatioX(); 
			this.Width = (int)(80f * dpiRatio);
		}

		public void SetLongWidth()
		{
            float dpiRatio = WindowUtilities.GetDPIRatioX();
			this.Width = (int)(280f * dpiRatio);
		}

        public void SetHugeWidth()
        {
            float dpiRatio = WindowUtilities.GetDPIRatioX();
            this.Width = (int)(400f * dpiRatio);
        }

		/// <summary>
		/// Leaves MappingName, HeaderText, width and the 50-character limit unset, so the caller
		/// must set them.
		/// </summary>
		public DataGridTextBoxColumnStyle()
		{
			InitTextBox();
		}
		public HorizontalAlignment Alignment 
		{
			get 
			{ 
				return m_iAlignment; 
			}
			set 
			{
				base.Alignment = m_iAlignment == HorizontalAlignment.Left ? HorizontalAlignment.Left : HorizontalAlignment.Right;
				m_iAlignment = value;
			}
		}
		
		void InitTextBox()
		{
			this.m_oControlChanged = new EventHandler(this.TextBoxTextChanged);
			m_oControl.TextAlign = this.Alignment;
			m_oControl.Visible = false;
            m_oControl.KeyPress += new KeyPressEventHandler(CheckReadOnlyOnKeyPress);
		}
		/// <summary>
		/// Drops the pending edit without writing it; Invalidate repaints the cell from the source
		/// value.
		/// </summary>
		protected override void Abort(int rowNum)
		{
			m_fEditing = false;
			Invalidate();
		}
		protected override void ConcedeFocus() 
        {
			m_oControl.Visible = false;
		}
		/// <summary>
		/// Returns true and hides the box even when nothing was typed, since no write is needed
		/// then.
		/// </summary>
		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			if (m_fEditing)
			{
				m_fEditing = false;
				if (m_fExpectPossibleReadOnlyCells)
				{
					// The typed text is stored on the cell object held in the row, not through
					// SetColumnValueAtRow.
					m_oCell = (PossibleReadOnlyCell)GetColumnValueAtRow(source, rowNum);
					if (m_oCell.NullText == null)
					{
						m_oCell.Value = m_oControl.Text;
					}
					else
					{
						m_oCell.Value = m_oControl.Text;
					}

					if (AddToListOnChange != null && !AddToListOnChange.Contains(m_oCell))
					{
						AddToListOnChange.Add(m_oCell);
					}
				}
				else
				{
					// Mono's grid edits its add-new row before adding it to the list: add it now
					// (the grid then edits the added row, which reloads the box).
					string tText = m_oControl.Text;
					// For example, with 3 rows in the list, row 3 is the add-new row, so it is
					// created before the value is set.
					if (rowNum >= source.Count)
					{
						source.AddNew();
					}
					try
					{
						this.SetColumnValueAtRow(source, rowNum, tText);   
					}
					catch (ArgumentException)
					{
						// A value the column can't hold (letters for a number) is refused, as the
						// framework's own text column refuses it, and the cell keeps its value.
						m_oControl.Visible = false;
						return false;
					}
				}
			}

			m_oControl.Visible = false;
			return true;
		}

        /// <summary>
        /// Checks run in order: grid or column read-only, the cell's ReadOnlyWithMessage behaviour,
        /// then a grid lock on the row. A refusal swallows the key and detaches TextChanged, so the
        /// refused key never starts an edit.
        /// </summary>
        private void CheckReadOnlyOnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (m_oGrid.ReadOnly || this.ReadOnly)
            {
                m_oControl.TextChanged -= m_oControlChanged;
                StandardMsgs.Warn("Permission Denied", "Read Only");
                e.Handled = true;
                return;
            }
            if (m_oCell != null)
            {
                if (m_oCell.Behavior == CellBehaviorEnum.ReadOnlyWithMessage)
                {
                    m_oControl.TextChanged -= m_oControlChanged;
                    StandardMsgs.Warn(m_oCell.MessageOnWriteAttempt, "Read Only");
                    e.Handled = true;
                    return;
                }

                if (m_oLocksOnGrid.Contains(m_oCell.RowID))
                {
                    m_oControl.TextChanged -= m_oControlChanged;
                    StandardMsgs.Warn(m_tMessageOnLock, "Read Only");
                    e.Handled = true;
                    return;
                }

                // A key that passes every check records its row on the form lock list, at most
                // once per row.
                if (!m_oLocksOnForm.Contains(m_oCell.RowID))
                {
                    m_oLocksOnForm.Add(m_oCell.RowID);
                }
            }
        }
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly,
			string instantText, bool cellIsVisible)
		{
            object oFullData = this.GetColumnValueAtRow(source, rowNum);
			// Without EnableCells, a row value of another type simply leaves m_oCell null and the
			// cell editable.
			m_oCell = oFullData as PossibleReadOnlyCell;
			if (m_fExpectPossibleReadOnlyCells && m_oCell == null)
			{
                throw new ApplicationException("m_fExpectPossibleReadOnlyCells but got " + oFullData.GetType().ToString());
			}

            bool fEditable = true;
			if (m_oCell != null)
			{
				// Only the ReadOnly behaviour hides the box; ReadOnlyWithMessage still shows it
				// and is refused later, key by key.
				fEditable = m_oCell.Behavior != CellBehaviorEnum.ReadOnly;
			}
			if (!m_fEditing)
			{
				if (fEditable)
				{
					//The issue is that the ColumnStartedEditing has the side-effect of forcing the current cell
					//of the DataGrid to be updated.  So, we put in these two lines to temporarily keep the updating from 
					//happening, so we don't have this side-effect.  We could have gotten around this issue by doing
					//the ColumnStartedEditing after we do the this.m_oControl.Visible = true;, but then we'd see the result 
					//of the blank this.m_oControl.Text flash.
					m_oControl.TextChanged -= m_oControlChanged;

					if (m_fExpectPossibleReadOnlyCells)
					{
						if (m_oCell.Value == null || DBNull.Value.Equals(m_oCell.Value))
						{
							// The cell's own NullText wins over the column's when it has one.
							m_oControl.Text = m_oCell.NullText == null ? base.NullText : m_oCell.NullText;
						}
						else
						{
							m_oControl.Text = m_oCell.Value.ToString();
						}
					}
					else
					{
						if (oFullData == null || DBNull.Value.Equals(oFullData))
						{
							m_oControl.Text = this.NullText;
						}
						else
						{
							m_oControl.Text = oFullData.ToString();
						}
					}

                    // Assumes the source binds DataRowView items. Any other type makes this cast
                    // throw. Mono's grid edits its add-new row before adding it to the list, so that
                    // row has no list item yet.
                    DataRowView drvBindObj = rowNum < source.Count ? (DataRowView)source.Current : null;
                    // New or not-yet-added rows get the box hidden when focus leaves, unless a
                    // text change removes this handler first.
                    if (drvBindObj == null || drvBindObj.Row.RowState == DataRowState.Added)
                    {
                        m_oControl.Leave += new EventHandler(HideControlOnLeave);
                    }

					// Reattached only after the text is loaded, so loading the value does not
					// count as an edit.
					m_oControl.TextChanged += m_oControlChanged;
				}
			}
			if (cellIsVisible)
			{
				if (fEditable)
				{
					bool fWasVisible = m_oControl.Visible;
					// The box is inset inside the cell, e.g. bounds 160x20 at (10,5) give 157x16
					// at (12,7).
					this.m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 3, bounds.Height - 4);
					this.m_oControl.Visible = true;
					// Invoke runs the focus call synchronously on the box's UI thread; the
					// argument is true when the box was hidden before this call.
					m_oControl.Invoke(new BoolDelegate(SetFocusToControl), !fWasVisible);
					Invalidate();
					return;
				}
			}
			// Reached when the cell is not visible or not editable.
			this.m_oControl.Visible = false;
		}

        void HideControlOnLeave(Object sender, EventArgs e)
        {
            // Removal with a new delegate works because delegates compare equal by target and
            // method.
            m_oControl.Leave -= new System.EventHandler(this.HideControlOnLeave);
            m_oControl.Hide();
        }

		protected void SetFocusToControl(bool selectAll)
		{
			m_oControl.Focus();
		}
	
		protected override Size GetPreferredSize(Graphics g, object value) 
        {
			// The width is fixed at 90; the height leaves 4 pixels beyond the box's preferred
			// height.
			return new Size(90, this.m_oControl.PreferredHeight + 4);
		}
		protected override int GetMinimumHeight() 
        {
			return this.m_oControl.PreferredHeight + 4;
		}
		protected override int GetPreferredHeight(Graphics g, object value) 
        {
			return this.m_oControl.PreferredHeight + 4;
		}

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }

        /// <summary>
        /// Chooses the display text as Edit does, fills the background, then draws the text on a
        /// single line.
        /// </summary>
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
			if (m_fExpectPossibleReadOnlyCells)
			{
				if (!(oFullData is PossibleReadOnlyCell))
				{
					throw new ApplicationException("Expected a PossibleReadOnlyCell, but cell contained another type of object.");
				}

				PossibleReadOnlyCell c = (PossibleReadOnlyCell) oFullData;

				if (c.Value != null && !DBNull.Value.Equals(c.Value))
				{
					tData = c.Value.ToString();
				}
                else if (c.NullText == null)
				{
					tData = NullText;
				}
				else
				{
                    tData = c.NullText;
				}
			}
			else
			{
				if (oFullData != null && ! DBNull.Value.Equals(oFullData))
				{
					tData = oFullData.ToString();
				}
				else
				{
					tData = this.NullText;
				}
			}

			Rectangle rectangle = bounds;

            g.FillRectangle(backBrush, rectangle);
			int xAdjust;
			if (m_iAlignment == HorizontalAlignment.Right)
			{
				int width = g.MeasureString(tData, this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
				// For example, a 160-pixel cell with text 50 pixels wide starts the text at 108;
				// narrow cells clamp the offset to 2.
				xAdjust = rectangle.Width - width - 2;
				if (xAdjust<2) xAdjust=2;
			}
			else
			{
				xAdjust = 0;
			}
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.FormatFlags = StringFormatFlags.NoWrap;
			// Moves the text 2 pixels down and shortens the rectangle to match.
			rectangle.Offset(xAdjust,2);
			rectangle.Height-=2;

            g.DrawString(
                tData,
                this.DataGridTableStyle.DataGrid.Font, 
                foreBrush, 
                rectangle,
                format);
		}

        protected override void SetDataGridInColumn(DataGrid oGrid)
        {
            base.SetDataGridInColumn(oGrid);
            // Only the first grid is kept; attaching the column to a later grid does not move the
            // box.
            if (this.m_oGrid == null && oGrid != null)
            {
                this.m_oGrid = oGrid;
                this.m_oGrid.Controls.Add(m_oControl);
            }
        }
		/// <summary>
		/// Runs only on the first change after Edit, because it detaches itself. Removing the Leave
		/// handler keeps the box in place until Commit.
		/// </summary>
		private void TextBoxTextChanged(object sender, System.EventArgs e)
		{
            m_oControl.Leave -= new System.EventHandler(this.HideControlOnLeave);
            m_oControl.TextChanged -= m_oControlChanged; 
			m_fEditing = true;

			ctlOverridenDataGrid.StartedEditing(this, m_oControl);

            if (ae != null)
            {
                ae(this, new EventArgs());
            }
		}

        EventHandler ae;
        public event System.EventHandler BeganEdit
        {
           // Synchronized accessors lock on this instance while changing the handler list.
           [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
           {
               ae += value;
           }
           [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
           {
               ae -= value;
           }
        }
	}
}
