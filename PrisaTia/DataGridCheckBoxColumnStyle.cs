/*
 * CheckBox2 is a CheckBox that, unless TabEnable is set, handles key messages only on itself.
 * DataGridCheckBoxColumnStyle paints boolean cells as 13-by-13 checked or unchecked images loaded
 * from embedded resources. During Edit it places a single hidden CheckBox2 over the current cell.
 * Values are either plain bools or, after EnableCells, PossibleReadOnlyCell wrappers whose
 * Behavior and RowID, checked against two lock lists, decide whether a change is allowed. A change
 * starts either from the hosted checkbox, through CheckboxStateChanged, which sets m_fEditing so
 * Commit writes the state back, or from a click on a cell without the control, through
 * ToggleValue, which writes at once. Abort and ConcedeFocus hide the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Reflection;
using WelleFen;
namespace PrisaTia
	{
	class CheckBox2 : CheckBox
		{
		public bool TabEnable = false;

		/// <summary>
		/// When TabEnable is false, the key message goes straight to ProcessKeyEventArgs, skipping
		/// the parent key preview that the base method performs first.
		/// </summary>
		protected override bool ProcessKeyMessage(ref Message m)
			{
			if (TabEnable)
				{
				return base.ProcessKeyMessage(ref m);
				}
			else
				{
				return ProcessKeyEventArgs(ref m);
				}
			}
		}
	/// <summary>
	/// Create a DataGridTableColumnStyle that encapsulates
	/// a ensapsultaed CheckBox control. (checked and unchecked images)
	/// Automatically site the checkbox control within column on edit, and hide it on commit
	/// It is smart enough to disallow edits if the binding the column points to is not editable.
	/// It can accomodate read only cells.
	/// It can accomodate editable cells that cannot be edited if another form has an editable binding source that
	/// is the master to the primary binding source for this grid.
	///</summary>
	public class DataGridCheckBoxColumnStyle : DataGridColumnStyle
		{
		private Image m_oCheckedImage;
		private Image m_oUncheckedImage;
		private System.Collections.ArrayList m_oLocksOnGrid = null;
		private System.Collections.ArrayList m_oLocksOnForm = null;
		/// <summary>
		/// In wrapper mode Commit appends each changed cell here, once per cell instance.
		/// </summary>
		public System.Collections.ArrayList AddToListOnChange = null;
		private string m_tMessageOnLock = null;

		#region CheckBox column control properties
		private int m_iPreferredHeight;
		#endregion

		#region Support for Possible Read Only Cells
		private bool m_fExpectPossibleReadOnlyCells = false;
		#endregion

		#region Methods supporting possible read only cells
		/// <summary>
		/// Switches the column to wrapper mode: from now on every cell value must be a
		/// PossibleReadOnlyCell or Paint throws. RowIDs in locksOnGrid block changes, and RowIDs of
		/// changed rows are added to locksOnForm.
		/// </summary>
		public void EnableCells(System.Collections.ArrayList locksOnGrid, System.Collections.ArrayList locksOnForm, string messageOnLock)
			{
			m_fExpectPossibleReadOnlyCells = true;
			m_oLocksOnGrid = locksOnGrid;
			m_oLocksOnForm = locksOnForm;
			m_tMessageOnLock = messageOnLock;
			}
		#endregion
		public DataGridCheckBoxColumnStyle()
			{
			InitCheckBox();
			}

		#region Styles
		/// <summary>
		/// Create column as checkbox column
		/// </summary>
		public DataGridCheckBoxColumnStyle(string mappingNameAndHeaderText)
			{
			MappingName = mappingNameAndHeaderText;
			HeaderText = mappingNameAndHeaderText;
			Alignment = HorizontalAlignment.Center;
			Width = 64;
			InitCheckBox();
			}
		#endregion	

		#region Column property overrides
		protected override void Abort(int rowNum)
			{
			// Clearing m_fEditing discards the pending change, so a later Commit writes nothing.
			m_fEditing = false;
			m_oControl.Visible = false;
			Invalidate();
			}
		#endregion
	
		#region Editing events
		private System.EventHandler m_oBeganEdit;
		/// <summary>
		/// Event fires when session begins, useful if you need to invoke editing as well, for example.
		/// </summary>
		public event System.EventHandler BeganEdit
			{
			// Synchronized accessors lock on the instance while the delegate is combined or
			// removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
				{
				m_oBeganEdit += value;
				}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
				{
				m_oBeganEdit -= value;
				}
			}
		#endregion

		#region Initialize Checkbox Control
		private System.EventHandler m_oControlChanged;
		private bool m_fEditing;
		private void InitCheckBox()
			{
			Assembly thisExe;
			thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			// The overload taking a Type scopes the resource name by that type's namespace, so the
			// bitmaps must be embedded under the Images folder of that namespace.
			Stream file = thisExe.GetManifestResourceStream(this.GetType(), "Images.checked.bmp");
			m_oCheckedImage = Image.FromStream(file);
			file.Close();
			file = thisExe.GetManifestResourceStream(this.GetType(), "Images.unchecked.bmp");
			m_oUncheckedImage = Image.FromStream(file);
			file.Close();

			// One delegate instance is kept so Edit can detach and reattach exactly the same
			// handler.
			m_oControlChanged = new EventHandler(this.CheckboxStateChanged);
			m_oControl.ThreeState = false;
			m_oControl.Width = 19;
			m_oControl.Height = 19;
			m_oControl.Visible = false;
			m_oControl.CheckAlign = ContentAlignment.MiddleCenter;
			m_oControl.FlatStyle = FlatStyle.System;

			// 21 leaves a pixel above and below the 19-pixel control.
			m_iPreferredHeight = 21;
			}
		#endregion
		#region Events
		protected override void ConcedeFocus()
			{
			m_oControl.Visible = false;
			}

		protected override void SetDataGridInColumn(DataGrid grid)
			{
			// add the checkbox control
			if ((grid != null) && (m_oGrid == null))
				{
				m_oGrid = grid;
				// The checkbox becomes a child of the grid so it can be placed over a cell; base
				// setup runs on every call.
				grid.Controls.Add(m_oControl);
				grid.MouseDown += new MouseEventHandler(this.grid_MouseDown);
				grid.MouseUp += new MouseEventHandler(this.grid_MouseUp);
				}
			base.SetDataGridInColumn(grid);
			}
		protected override bool Commit(CurrencyManager source, int rowNum)
			{
			// Without m_fEditing, no state change happened since Edit, so nothing is written and
			// the control is only hidden.
			if (m_fEditing)
				{
				m_fEditing = false;
				object boxed = m_oControl.Checked;
				if ( m_fExpectPossibleReadOnlyCells )
					{
					// In wrapper mode the new state is stored in the wrapper object itself rather
					// than through SetColumnValueAtRow.
					m_oCell = (WelleFen.PossibleReadOnlyCell)GetColumnValueAtRow(source, rowNum);
					m_oCell.Value = boxed;
					if ( AddToListOnChange != null )
						{
						// Contains compares with Equals, so a cell already listed is not added
						// again.
						if ( AddToListOnChange.Contains( m_oCell ) == false)
							{
							AddToListOnChange.Add( m_oCell );
							}
						}
					}
				else
					{
					// Mono's grid edits its add-new row before adding it to the list: add it now.
					if (rowNum >= source.Count)
						{
						source.AddNew();
						}
					SetColumnValueAtRow(source, rowNum, boxed);
					}
				}
			m_oControl.Visible = false;
			Invalidate();
			return true;
			}

		protected override void Edit(CurrencyManager source, int rowNum,
			Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
			{
			// Mono's grid edits its add-new row before adding it to the list, and reads that row as
			// null: it shows unticked, as it is drawn.
			object val = rowNum < source.Count ? GetColumnValueAtRow(source, rowNum) : false;

			// Wrapper cells marked ChangeIfContainingRecordUnlocked keep the control hidden,
			// leaving clicks to ToggleValue.
			WelleFen.PossibleReadOnlyCell possibleReadOnlyCellVal = m_fExpectPossibleReadOnlyCells ? (WelleFen.PossibleReadOnlyCell)val : null;
			bool bVisible = possibleReadOnlyCellVal != null && possibleReadOnlyCellVal.Behavior == CellBehaviorEnum.ChangeIfContainingRecordUnlocked ? false : true;

			m_oControl.Visible = cellIsVisible ? bVisible : false;
			if (m_fEditing == false)
				{
				// The null check runs only when an edit is not already under way; in wrapper mode
				// val is the wrapper, so its inner Value is not checked here.
				if ((val == null) || System.DBNull.Value.Equals(val))
					{
					throw new System.ApplicationException("DataGridCheckBoxColumnStyle cannot handle nulls. Disallow nulls on the column and set the default value.");
					}
				if (bVisible)
					{
					// Detaching the handler while loading the stored value keeps that load from
					// counting as a user change.
					m_oControl.CheckStateChanged -= m_oControlChanged;
					if (m_fExpectPossibleReadOnlyCells)
						{
						m_oControl.Checked = (bool)possibleReadOnlyCellVal.Value;
						}
					else
						{
						m_oControl.Checked = (bool)val;
						}
					m_oControl.CheckStateChanged += m_oControlChanged;
					}
				}
			if (cellIsVisible)
				{
				if (bVisible)
					{
					SiteControl(bounds);
					m_oControl.Visible = true;
					m_oControl.Focus();
					}
				}
			// CheckboxStateChanged reads this to apply the wrapper's rules; it is null for plain
			// bool cells.
			m_oCell = possibleReadOnlyCellVal;
			}
		private void CheckboxStateChanged(object sender, EventArgs e)
			{
			m_oControl.CheckedChanged -= m_oControlChanged;

			// A warning-only cell hides the control and warns without setting m_fEditing, so
			// Commit discards the change.
			if (this.m_oCell != null && this.m_oCell.Behavior == CellBehaviorEnum.SoundWarningOnChange)
				{
				this.m_oControl.Visible = false;
				this.Invalidate();
				StandardMsgs.Warn(this.m_oCell.MessageOnWriteAttempt, "Read Only");
				return;
				}

			// A row whose RowID is in the grid lock list is refused the same way, with the message
			// given to EnableCells.
			if (this.m_oCell != null && this.m_oLocksOnGrid.Contains(this.m_oCell.RowID))
				{
				this.m_oControl.Visible = false;
				this.Invalidate();
				StandardMsgs.Warn(this.m_tMessageOnLock, "Read Only");
				return;
				}

			// The changed row's RowID is recorded in the form lock list, once.
			if (this.m_oLocksOnForm != null) 
				{
				if (!this.m_oLocksOnForm.Contains(this.m_oCell.RowID) )
					{
					this.m_oLocksOnForm.Add(this.m_oCell.RowID); 
					}
				}
			
			// Setting m_fEditing lets the next Commit write the checkbox state back.
			this.m_fEditing = true;
			ctlOverridenDataGrid.StartedEditing(this, this.m_oControl);
			if (m_oBeganEdit != null)
				{
				m_oBeganEdit(this, new EventArgs());
				}
			}
		private void SiteControl(Rectangle bounds)
			{
			// Centres the control: for bounds X=100, Width=64 and a 19-pixel control, left is
			// 100+32-9=123.
			int iControlLeft = bounds.X + (bounds.Width / 2) - (m_oControl.Width / 2);
			int iControlTop = bounds.Y + (bounds.Height / 2) - (m_oControl.Height / 2);
			m_oControl.Bounds = new Rectangle(iControlLeft, iControlTop, m_oControl.Width, m_oControl.Height);
			}
		#endregion
		#region Painting and sites
		protected override Size GetPreferredSize(Graphics g, object value)
			{
			// Preferred width is a fixed 90 whatever the value.
			int iWidth = 90;
			return (new Size(iWidth, m_iPreferredHeight));
			}

		protected override int GetMinimumHeight()
			{
			return m_iPreferredHeight;
			}
		protected override int GetPreferredHeight(Graphics g, object value)
			{
			return m_iPreferredHeight;
			}
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum)
			{
			Paint(g, bounds, source, rowNum, false);
			}
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum, bool alignToRight)
			{
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
			}
		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum,
			Brush backBrush, Brush foreBrush,
			bool alignToRight)
			{
			try
				{
				// Negative rows are left unpainted.
				if (rowNum < 0)
					{
					return;
					}
				object val = GetColumnValueAtRow(source, rowNum);
				string cellStr = null;
				bool cellContentsBool = false;
				g.FillRectangle(backBrush, bounds);
				if (m_fExpectPossibleReadOnlyCells)
					{
					if (!(val is WelleFen.PossibleReadOnlyCell))
						{
						throw new System.ApplicationException("Expected a PossibleReadOnlyCell, but cell contained another type of object.");
						}
					WelleFen.PossibleReadOnlyCell cell = (WelleFen.PossibleReadOnlyCell)val;
					if (cell.Value != null && !System.DBNull.Value.Equals(cell.Value))
						{
						cellContentsBool = (bool)cell.Value;
						}
					else if (cell.NullText == null)
						{
						cellStr = this.NullText;
						}
					else
						{
						cellStr = cell.NullText;
						}
					}
				else
					{
					if (val != null && !System.DBNull.Value.Equals(val))
						{
						cellContentsBool = (bool)val;
						}
					else
						{
						cellStr = this.NullText;
						}
					}
				if (cellStr == null)
					{
					// if it is 19 by 19, it will occupy the whole cell
					// chose 13 by 13 because one distributed has 12 by 12 checkbox footprint.
					int left = bounds.X + (bounds.Width / 2) - (13 / 2);
					int top = bounds.Y + (bounds.Height / 2) - (13 / 2);
					g.DrawImage(cellContentsBool ? m_oCheckedImage : m_oUncheckedImage, left, top, 13, 13);
					}
				else
					{
					Rectangle rect = bounds;
					int iPosLeft;
					if (this.Alignment == HorizontalAlignment.Right)
						{
						// Right-aligned null text is measured and placed 2 pixels from the right
						// edge, clamped to at least 2 from the left.
						int textWidth = g.MeasureString(cellStr, this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
						iPosLeft = rect.Width - textWidth - 2;
						if (iPosLeft < 2)
							{
							iPosLeft = 2;
							}
						}
					else
						{
						iPosLeft = 0;
						}
					rect.Offset(iPosLeft, 2);
					rect.Height -= 2;
					g.DrawString(cellStr, this.DataGridTableStyle.DataGrid.Font, foreBrush, rect);
					}
				}
			catch (System.Exception ex)
				{
				// Any painting failure is rethrown wrapped with the column's header and mapping
				// names, keeping the original as the inner exception.
				string message = "A problem occured while painting a control.";
				if (HeaderText != null)
					{
					message = message + " HeaderText=" + HeaderText + ".";
					}
				if (MappingName != null)
					{
					message = message + " MappingName=" + MappingName + ".";
					}
				throw new System.ApplicationException(message, ex);
				}
			}

		private System.Drawing.Rectangle GetRectFromMousePosition(
			System.Windows.Forms.MouseEventArgs e, out int row)
			{
			System.Windows.Forms.DataGrid.HitTestInfo info =
				m_oGrid.HitTest(new Point(
				e.X, e.Y));
			row = -1;
			Rectangle retVal = Rectangle.Empty;
			// Only hits in this column's own index and on data rows are accepted; out-of-range
			// bounds requests are swallowed and return Rectangle.Empty.
			if ( (info.Column == base.DataGridTableStyle.GridColumnStyles.IndexOf(this)) && (info.Column >= 0) && (info.Row >= 0))
				{
				try
					{
					retVal = m_oGrid.GetCellBounds(info.Row , info.Column );
					row = info.Row;
					}
				catch ( ArgumentOutOfRangeException )
					{
					}
				}
			return retVal;
			}
		/// <summary>
		/// The cell rectangle under the last mouse press in this column, or Empty when no press is
		/// pending.
		/// </summary>
		System.Drawing.Rectangle m_oMouseDownRectangle = System.Drawing.Rectangle.Empty;
		public DataGrid m_oGrid = null;
		/// <summary>
		/// One control serves every row; Edit moves it and Commit or Abort hide it.
		/// </summary>
		private CheckBox2 m_oControl = new CheckBox2();
		private WelleFen.PossibleReadOnlyCell m_oCell = null;
		private void grid_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
			{
			int dummy;
			Rectangle cellRect = GetRectFromMousePosition(e, out dummy);
			if (cellRect != Rectangle.Empty)
				{
				m_oMouseDownRectangle = cellRect;
				}
			}

		private void grid_MouseUp(object sender,
			System.Windows.Forms.MouseEventArgs e)
			{
			if (m_oMouseDownRectangle != Rectangle.Empty)
				{
				int row;
				// get rectangle, and row, of mouse position
				GetRectFromMousePosition(e, out row);
				if (row >= 0)
					{
					// A release counts as a click only when it lies within the rectangle of the
					// pressed cell.
					bool clicked = m_oMouseDownRectangle.Contains(new Rectangle(e.X, e.Y, 1, 1));
					m_oMouseDownRectangle = Rectangle.Empty;
					if (clicked)
						{
						// if editing, handle like a click
						if (m_oControl.Visible)
							{
							// checkbox has focus, just toggle it's state, to trick UI into it's unchecked
							// state change paradigm. Through CheckState: Mono's Checked raises no CheckStateChanged.
							m_oControl.CheckState = m_oControl.Checked ? CheckState.Unchecked : CheckState.Checked;
							}
						else
							{
							// get value of datasource at click location
							CurrencyManager cm = (CurrencyManager)
								m_oGrid.BindingContext[m_oGrid.DataSource];
							// The value is read through the grid's own binding context, as the
							// mouse event carries no CurrencyManager.
							object val = GetColumnValueAtRow(cm, row);
							ToggleValue(val, row);
							}
						}
					}
				}
			}

		private void ToggleValue(object val, int row)
			{
			// The as cast leaves null for plain bool cells, which selects the plain-value path
			// below.
			WelleFen.PossibleReadOnlyCell possibleReadOnlyCellVal = val as WelleFen.PossibleReadOnlyCell;
			if ( possibleReadOnlyCellVal != null && possibleReadOnlyCellVal.Behavior == CellBehaviorEnum.SoundWarningOnChange)
				{
				StandardMsgs.Warn(possibleReadOnlyCellVal.MessageOnWriteAttempt, "Read Only");
				return;
				}
			if (possibleReadOnlyCellVal != null && m_oLocksOnGrid.Contains(possibleReadOnlyCellVal.RowID))
				{
				StandardMsgs.Warn(m_tMessageOnLock, "Read Only");
				return;
				}

			if (possibleReadOnlyCellVal == null)
				{
				// Read-only grid or column flags are checked only for plain values; wrapper cells
				// rely on Behavior and the lock lists.
				if (m_oGrid.ReadOnly || this.ReadOnly)
					{
					StandardMsgs.Warn("Permission Denied", "Read Only");
					return;
					}
				}

			if ( m_oLocksOnForm != null ) {
				 if ( ! m_oLocksOnForm.Contains( possibleReadOnlyCellVal.RowID)) 
					 {
					 m_oLocksOnForm.Add(possibleReadOnlyCellVal.RowID);
					 }
				}

			

			if (possibleReadOnlyCellVal != null)
				{
				// Flips the wrapper's stored bool in place, which requires Value to hold a bool.
				possibleReadOnlyCellVal.Value = !(bool)possibleReadOnlyCellVal.Value;
				}
			else
				{
				// get datasource active for grid
					CurrencyManager cm = (CurrencyManager)
						m_oGrid.BindingContext[m_oGrid.DataSource];
					// The grid is told editing started, with a new TextBox passed as the editing
					// control, before the value is written.
					ctlOverridenDataGrid.StartedEditing(this, new TextBox());
					// Writes the negation of the current value: true becomes false and false
					// becomes true.
					SetColumnValueAtRow(cm, row, (bool)val == true ? false : true);
				}
			// Repaints so the new image shows, then raises BeganEdit for listeners.
			Invalidate();
			if (m_oBeganEdit != null)
				{
				m_oBeganEdit(this, new EventArgs());
				}
			}
		#endregion
		}
	}
