/*
 * Provides a DataGrid column that paints date values as text and, when a cell is edited, lays a
 * date picker (editable cells) or a text box (read-only cells) over the cell. Edit loads the cell
 * value into the picker with the change handlers detached, then reattaches them. The first user
 * change then runs DateTimePickerTextChanged, which checks read-only and lock rules, marks the
 * column as editing and raises BeganEdit. Commit later writes the picker's value back, either into
 * the row or into a PossibleReadOnlyCell once EnableCells has been called. Paint and Edit share
 * the same empty-value tests and format string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using WelleFen;
using System.Collections;
using System.Data;


namespace PrisaTia
{
	/// <summary>
	/// This class enables the data grid to display an editing control similar to a date time picker
	/// </summary>
	public class DataGridDateTimeColumnStyle : DataGridColumnStyle 
	{  
		public event EventHandler BeganEdit;
		/// <summary>
		/// Single delegate instance for DateTimePickerTextChanged, so HandleControlChanged detaches
		/// exactly what it attached.
		/// </summary>
		private EventHandler m_oControlChanged;
		/// <summary>
		/// Grid the two editors were added to; set once by SetDataGridInColumn.
		/// </summary>
		private System.Windows.Forms.DataGrid m_oGrid;
		
		/// <summary>
		/// Display-only editor for read-only cells and locked rows.
		/// </summary>
		private TextBox2 m_oTextBox = new TextBox2();
		private DateTimePicker2 m_oControl = new DateTimePicker2();
		/// <summary>
		/// True from the first user change until Commit; Commit writes a value back only while this
		/// is set.
		/// </summary>
		private bool m_fEditing = false;

		/// <summary>
		/// Once EnableCells sets this, every value in the column must be a PossibleReadOnlyCell
		/// wrapping the date; Paint throws otherwise.
		/// </summary>
		private bool m_fExpectPossibleReadOnlyCells = false;
		private ArrayList m_oLocksOnGrid;
		private ArrayList m_oLocksOnForm;
		private string m_tMessageOnLock;
		/// <summary>
		/// When not null, Commit adds each edited PossibleReadOnlyCell to this list once.
		/// </summary>
		public ArrayList AddToListOnChange = null;
		/// <summary>
		/// When true, the time of day is dropped on load and on save, so a value at 14:30 is stored
		/// as midnight of the same day.
		/// </summary>
		public bool ClipTime = true;

		/// <summary>
		/// Switches the column into PossibleReadOnlyCell mode; rows whose ID is in locksOnGrid are
		/// shown read-only with messageOnLock, and locksOnForm receives the row ID of each row the
		/// user starts editing.
		/// </summary>
		public void EnableCells(ArrayList locksOnGrid,ArrayList locksOnForm,string messageOnLock)
		{
			m_fExpectPossibleReadOnlyCells = true;
			m_oLocksOnGrid = locksOnGrid;
			m_oLocksOnForm = locksOnForm;
			m_tMessageOnLock = messageOnLock;
			
		}

		/// <summary>
		/// Cell being edited, set by Edit and reused by Commit and by the key and change handlers;
		/// it stays null outside PossibleReadOnlyCell mode.
		/// </summary>
		public PossibleReadOnlyCell m_oCell = null;
		
		/// <summary>
		/// The picker's checkbox lets a date be left empty; the column widens to fit it.
		/// </summary>
		public bool ShowCheckBox
		{
			get { return m_oControl.ShowCheckBox; }
			set
			{
				m_oControl.ShowCheckBox = value;
				// Base widths are 116 with the checkbox and 92 without, scaled by the DPI ratio;
				// at a ratio of 1.5 that gives 174 or 138.
				Width = (int)((value ? 116 : 92) * WindowUtilities.GetDPIRatioX());
			}
		}

		public DataGridDateTimeColumnStyle(string mappingNameAndHeaderText, bool showCheckBox = false)
		{

			m_oControl.ShowCheckBox = showCheckBox;
			// Sets the base alignment; Paint positions its text by the Alignment property below
			// instead.
			base.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			MappingName = mappingNameAndHeaderText;
			HeaderText = mappingNameAndHeaderText;
			float screenRatioX = WindowUtilities.GetDPIRatioX();
			Width = (int)((showCheckBox ? 116: 92)*screenRatioX); 
			InitDateTimePicker();
		}
        //This allows the owner of this column to enter it as right aligned.  Defaults to right aligned.
		private System.Windows.Forms.HorizontalAlignment m_iAlignment = System.Windows.Forms.HorizontalAlignment.Right;
		/// <summary>
		/// Hides the base Alignment; only Paint reads it, to decide between right-aligned and
		/// left-aligned text.
		/// </summary>
		public System.Windows.Forms.HorizontalAlignment Alignment
		{
			get
			{
				return m_iAlignment;
			}
			set
			{
				m_iAlignment = value;
			}
		}
		/// <summary>
		/// Fixed widths are scaled by the DPI ratio as well, so 136 at a ratio of 1.25 becomes 170.
		/// </summary>
		public void SetMediumWidth()
		{
			float screenRatioX = WindowUtilities.GetDPIRatioX();
            Width = (int)(116 * screenRatioX);
		}
		public void SetLongWidth()
		{
			float screenRatioX = WindowUtilities.GetDPIRatioX();
			Width = (int)(136*screenRatioX);
		}
		public void SetXLongWidth()
		{
			Width = (int)(160 * WelleFen.WindowUtilities.GetDPIRatioX());
		}
		public void SetXXLongWidth()
		{
			float screenRatioX = WindowUtilities.GetDPIRatioX();
			Width = (int)(172*screenRatioX);
		}

		/// <summary>
		/// Both editors start hidden and Edit shows one of them; leaving the picker repaints the
		/// column.
		/// </summary>
		private void InitDateTimePicker() 
		{
			m_oControlChanged = new System.EventHandler(DateTimePickerTextChanged);
			m_oControl.Visible = false;

			m_oTextBox.Visible = false;
			m_oControl.Format = DateTimePickerFormat.Short;
			m_oTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(CheckReadOnlyOnKeyPress);
			m_oControl.LostFocus += new System.EventHandler(LeftControl);
			m_oControl.Leave += new System.EventHandler(LeftControl);
		}
		/// <summary>
		/// Gets or sets the format the date is displayed in.
		/// </summary>
		public DateTimePickerFormat Format 
		{
			get {return m_oControl.Format;}
			set {m_oControl.Format = value;}
		}

		private void LeftControl(System.Object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Gets or sets the custom datetime format
		/// </summary>
		public string CustomFormat 
		{
			get {return m_oControl.CustomFormat;}
			set {m_oControl.CustomFormat = value;}
		}

		/// <summary>
		/// Nothing to undo here, since edits stay in the picker and reach the data only through
		/// Commit.
		/// </summary>
		protected override void Abort(int rowNum) 
		{

		}

		/// <summary>
		/// Called by the grid to end an edit; it writes the picker's value back only if
		/// DateTimePickerTextChanged set m_fEditing.
		/// </summary>
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum) 
		{
		
			if (m_fEditing) 
			{
				// Detaches the change handlers so picker changes after this point don't start a
				// new edit until Edit reattaches them.
				HandleControlChanged(false);
				m_fEditing = false;

				if (m_fExpectPossibleReadOnlyCells)
				{
					// In this mode the new date is stored on the existing cell object instead of
					// being written to the row.
					m_oCell = (PossibleReadOnlyCell)GetColumnValueAtRow(source, rowNum);  
					// Without a checkbox a plain DateTime is stored; with one, a NullableDate that
					// is empty when the box is unchecked.
					if (!m_oControl.ShowCheckBox)
					{ 
						DateTime theDate = m_oControl.Value;
						if(ClipTime)
							theDate = new DateTime(theDate.Year,theDate.Month,theDate.Day);
						m_oCell.Value = theDate;
					}
					else
					{
						if (m_oControl.Checked)
						{	
							DateTime theDate = m_oControl.Value;
							if(ClipTime)
								theDate = new DateTime(theDate.Year,theDate.Month,theDate.Day);
							m_oCell.Value = new NullableDate(theDate);
						}
						else
						{
							m_oCell.Value = new NullableDate();
						}
					}
					if (AddToListOnChange != null && !AddToListOnChange.Contains(m_oCell))
					{
						AddToListOnChange.Add(m_oCell);
					}
				}
				else  // !m_fExpectPossibleReadOnlyCells
				{
					// Same value rules as above, written to the row through SetColumnValueAtRow.
					if (!m_oControl.ShowCheckBox)
					{
						DateTime theDate = m_oControl.Value;
						if (ClipTime)
							theDate = new DateTime(theDate.Year,theDate.Month,theDate.Day);
						SetColumnValueAtRow(source,rowNum,theDate);
					}
					else
					{
						if (m_oControl.Checked)
						{	
							DateTime theDate = m_oControl.Value;
							if(ClipTime)
								theDate = new DateTime(theDate.Year,theDate.Month,theDate.Day);
							SetColumnValueAtRow(source,rowNum,new NullableDate(theDate));
						}
						else
						{
							SetColumnValueAtRow(source,rowNum, new NullableDate());
						}
					}
				} // if (m_fExpectPossibleReadOnlyCells) else
			} // if (m_fEditing)

			// Both editors are hidden and true is returned whether or not an edit took place.
			m_oTextBox.Visible = false;
			m_oControl.Visible = false;
			Invalidate();
			return true;
		}

		/// <summary>
		/// Hides the editors when the grid moves focus away, without writing a value.
		/// </summary>
		protected override void ConcedeFocus() 
		{
			m_oTextBox.Visible = false;
			m_oControl.Visible = false;
		}
		/// <summary>
		/// The text box appears only for cells that can't be edited, so every key press is
		/// swallowed; the warning comes from the cell, then the lock message, then a generic
		/// denial, in that order.
		/// </summary>
		private void CheckReadOnlyOnKeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{

			if (m_oCell != null && m_oCell.Behavior == CellBehaviorEnum.ReadOnly)
			{
				StandardMsgs.Warn(m_oCell.MessageOnWriteAttempt,"Read Only");
				e.Handled = true;
			}
			else if (m_oCell != null && m_oLocksOnGrid != null && m_oLocksOnGrid.Contains(m_oCell.RowID))
			{
				StandardMsgs.Warn(m_tMessageOnLock,"Read Only");
				e.Handled = true;
			}
			else
			{
				StandardMsgs.Warn("Permission Denied","Read Only");
				e.Handled = true;
			}
		}
		/// <summary>
		/// Called by the grid when a cell becomes current: it loads the value, chooses which editor
		/// to show and places it over the cell bounds inset by 2 pixels.
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{

			Object oValue = GetColumnValueAtRow(source, rowNum);

			// In PossibleReadOnlyCell mode this cast throws if the value is another type.
			m_oCell = m_fExpectPossibleReadOnlyCells ? (PossibleReadOnlyCell)oValue : null;

			// Cells marked NotApplicable get no editor; both editors are hidden further down.
			bool fActive = m_oCell == null || m_oCell.Behavior != CellBehaviorEnum.NotApplicable;

			#region if (!m_fEditing)
			// The value is loaded only when no edit is pending, so a repeated Edit call keeps the
			// user's unsaved change.
			if (!m_fEditing)
			{
				if (fActive)
				{
					string tNullText = this.NullText;
					// Handlers stay detached while the picker is loaded, otherwise setting Value
					// would count as a user edit.
					HandleControlChanged(false);
					if (m_fExpectPossibleReadOnlyCells)
					{
					
						if (m_oCell.NullText != null)
							tNullText = m_oCell.NullText;						

						oValue = m_oCell.Value;
					}
					// Null, DBNull and an empty NullableDate all count as empty: the picker shows
					// today unchecked and the text box shows the null text.
					if (oValue == null || 
						oValue.Equals(System.DBNull.Value) ||
						(oValue is NullableDate && ((NullableDate) oValue).IsNull))
					{
						m_oControl.Value = DateTime.Today;
						m_oControl.Checked = false;
						m_oControl.Checked = true;  //these two lines will guarantee an event & not throw an exception
						m_oControl.Checked = false;
						m_oTextBox.Text = tNullText;						
					}
					else 
					{
						DateTime theDate;
						if (oValue is NullableDate)
							theDate = ((NullableDate)oValue).Date;
						else
							theDate = (DateTime)oValue;

						if(ClipTime)
							theDate = new DateTime(theDate.Year,theDate.Month,theDate.Day);

						m_oControl.Value = theDate;

						m_oControl.Checked = true;

						// The text box uses the same pattern as the picker, taken from
						// GetDateTimeFormatString.
						string tLongDatePattern = this.GetDateTimeFormatString();

						m_oTextBox.Text = theDate.ToString(tLongDatePattern);
					}

					// Mono's grid edits its add-new row before adding it to the list.
					DataRowView orv = rowNum < source.Count ? (DataRowView)source.Current : null;
					// For a row still in the Added state, or one not yet in the list, the picker
					// hides itself on leave unless the user changes it; DateTimePickerTextChanged
					// removes this handler.
					if(orv == null || orv.Row.RowState == DataRowState.Added)
					{
						m_oControl.Leave += new EventHandler(HideControlOnLeave);
					}
					// Reattached last so only later user changes reach DateTimePickerTextChanged.
					HandleControlChanged(true);
				}
			}
			#endregion
			if (cellIsVisible && fActive)
			{
				// A read-only grid, column or cell, or a locked row, gets the text box; otherwise
				// the picker is shown and focused.
				if (m_oGrid.ReadOnly || this.ReadOnly || (m_oCell != null && (m_oCell.Behavior == CellBehaviorEnum.ReadOnly || 
					(m_oLocksOnGrid != null && m_oLocksOnGrid.Contains(m_oCell.RowID)))))
				{
					m_oTextBox.Bounds = new Rectangle(bounds.X+2, bounds.Y+2, bounds.Width-3, bounds.Height-4);
					m_oTextBox.Visible = true;
				}
				else
				{
					m_oControl.Bounds = new Rectangle(bounds.X+2, bounds.Y+2, bounds.Width-3, bounds.Height-4);						
					m_oControl.Visible = true;
					// Invoke runs the focus call synchronously on the thread that owns the picker.
					m_oControl.Invoke(new WelleFen.VoidDelegate(SetFocusToControl),null);
				}
			}
			else
			{
				m_oControl.Visible = false;
				m_oTextBox.Visible = false;
			}
		}

		/// <summary>
		/// Detaches itself so it runs at most once per registration.
		/// </summary>
		private void HideControlOnLeave(System.Object sender, EventArgs e)
		{
			m_oControl.Leave -= new EventHandler(HideControlOnLeave);	
			m_oControl.Hide();
		}

		private void SetFocusToControl()
		{
			m_oControl.Focus();
		}

		/// <summary>
		/// Rows are the picker's preferred height plus 4 pixels, matching the 2-pixel inset on each
		/// side used in Edit.
		/// </summary>
		protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, Object value) 
		{
			return new Size(90,m_oControl.PreferredHeight+4);
		}
		protected override int GetMinimumHeight() 
		{
			return this.m_oControl.PreferredHeight+4;
		}
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return this.m_oControl.PreferredHeight+4;
		}
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum) 
		{
			Paint(g, bounds, source, rowNum, false);
		}
		/// <summary>
		/// Calls without brushes paint with a red background and blue text.
		/// </summary>
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight) 
		{
			Paint(g, bounds, source, rowNum, System.Drawing.Brushes.Red, System.Drawing.Brushes.Blue, alignToRight);
		}

		/// <summary>
		/// Maps the picker's Format to a pattern from the current culture, or to CustomFormat for
		/// Custom; any other value throws.
		/// </summary>
		private string GetDateTimeFormatString() 
		{
			string tLongDatePattern = null;
			System.Globalization.DateTimeFormatInfo dinfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			switch (m_oControl.Format) 
			{
				case DateTimePickerFormat.Long:
					tLongDatePattern = dinfo.LongDatePattern;
					break;

				case DateTimePickerFormat.Short:
					tLongDatePattern = dinfo.ShortDatePattern;
					break;

				case DateTimePickerFormat.Time:
					tLongDatePattern = dinfo.ShortTimePattern;
					break;

				case DateTimePickerFormat.Custom:
					tLongDatePattern = m_oControl.CustomFormat;
					break;

				default:
					throw new System.ApplicationException(string.Concat("Invalid datetime format: ", m_oControl.Format.ToString()));
					
			}
			return tLongDatePattern;
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight) 
		{
			try
			{
				object oValue = GetColumnValueAtRow(source, rowNum);
				string tText;
				
				string tLongDatePattern = this.GetDateTimeFormatString();

				string tNullText = this.NullText;

				if (m_fExpectPossibleReadOnlyCells)
				{
					// Each value in this mode must be a PossibleReadOnlyCell; its NullText, when
					// set, overrides the column's.
					if  (!(oValue is PossibleReadOnlyCell))
						throw new System.ApplicationException("Expected a PossibleReadOnlyCell, but cell contained another type of object.");
					PossibleReadOnlyCell oCell = (PossibleReadOnlyCell)oValue;
					if (oCell.NullText != null)
						tNullText = oCell.NullText;						
					oValue = oCell.Value;
				}

				if (oValue == null
					|| oValue.Equals(System.DBNull.Value)
					|| (oValue is NullableDate && ((NullableDate) oValue).IsNull))
                {                        
				
					tText = tNullText;
				}
				else
				{
					DateTime theDate;
					if (oValue is NullableDate)
						theDate = ((NullableDate)oValue).Date;
					else
						theDate = (DateTime)oValue;

					tText = theDate.ToString(tLongDatePattern);
				}

				Rectangle r = bounds;
				g.FillRectangle(backBrush, r);
				int xPos;

				// With a cell 100 pixels wide and text 60 wide, xPos is 100 - 60 - 2 = 38; text
				// wider than 96 pixels clamps xPos to 2.
				if(this.m_iAlignment == System.Windows.Forms.HorizontalAlignment.Right)
				{
					// right side of column.
					int width = g.MeasureString(tText,this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
					xPos = r.Width - width - 2;
					if(xPos < 2) 
						xPos = 2;
                }
				else
				{
					//upper left of cell
					xPos = 2;
				}

				// Shifts the cell rectangle right by xPos and down 2 pixels, then shortens it by 2
				// so the text stays inside the cell.
				r.Offset(xPos, 2);
				r.Height -= 2;
				g.DrawString(tText, this.DataGridTableStyle.DataGrid.Font, foreBrush, r);
			}
			catch(System.Exception e)
			{
				// Appends this column's mapping name to the exception's Source before rethrowing,
				// so the failing column can be identified.
				e.Source = string.Concat(e.Source, " (MappingName=", base.MappingName, ")");
				throw e;
			}
		}
  
		/// <summary>
		/// Adds both editors to the first non-null grid only; later calls leave them on that grid.
		/// </summary>
		protected override void SetDataGridInColumn(DataGrid oGrid) 
		{
			base.SetDataGridInColumn(oGrid);
			if (m_oGrid == null && oGrid != null)
			{
				
				m_oGrid = oGrid;
				m_oGrid.Controls.Add(m_oControl);
				m_oGrid.Controls.Add(m_oTextBox);
			}
		}
		private void DateTimePickerTextChanged(object sender, EventArgs e) 
		{	 
			// After a real change the picker no longer hides on leave, since the new-row hide
			// handler is removed.
			m_oControl.Leave -= new EventHandler(HideControlOnLeave);
			// Detached here and reattached only by the next Edit, so this handler runs once per
			// edit session.
			HandleControlChanged(false);
			if (m_oCell != null && m_oCell.Behavior == CellBehaviorEnum.ReadOnly)
			{
				m_oControl.Visible = false;
				StandardMsgs.Warn(m_oCell.MessageOnWriteAttempt,"Read Only");
			}
			else if (m_oCell != null && m_oLocksOnGrid != null && m_oLocksOnGrid.Contains(m_oCell.RowID))
			{
				m_oControl.Visible = false;
				StandardMsgs.Warn(m_tMessageOnLock,"Read Only");
			}
			else
			{
				// Outside PossibleReadOnlyCell mode only the grid's and the column's ReadOnly
				// flags are checked.
				if (m_oCell == null)
				{
					if (m_oGrid.ReadOnly || this.ReadOnly)
					{
						m_oControl.Visible = false;
						StandardMsgs.Warn("Permission Denied","Read Only");
						return;
					}
				}
				// Records the row ID in the form-level lock list once.
				if (m_oLocksOnForm != null && !m_oLocksOnForm.Contains(m_oCell.RowID))
				{
					m_oLocksOnForm.Add(m_oCell.RowID);
				}
				m_fEditing = true;
				// Tells the grid that editing started in this column with the picker as the
				// editor.
				ctlOverridenDataGrid.StartedEditing(this, m_oControl);
				if (BeganEdit != null)
				{
					BeganEdit(this,new EventArgs());
				}
			}
		}
	
		/// <summary>
		/// Both events share one delegate; Edit detaches before attaching, so the handler is never
		/// subscribed twice.
		/// </summary>
		private void HandleControlChanged(bool fHandle)
		{
			if (fHandle)
			{

				m_oControl.TextChanged += m_oControlChanged;
				m_oControl.ValueChanged+= m_oControlChanged;
			}
			else
			{
				m_oControl.TextChanged -= m_oControlChanged;
				m_oControl.ValueChanged -= m_oControlChanged;

			}
		}
	}
}
