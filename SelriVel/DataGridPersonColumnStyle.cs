/*
 * Shows a person-picking control inside a DataGrid column. Cells are painted as the person text
 * looked up from a stored ID. When a cell is edited, the same control is moved over it,
 * preselected with the cell's ID and focused. Init must run to create the control, which joins
 * whichever grid the column is attached to, before or after Init. A pick in the control goes
 * through MyStartEdit, which checks protection, lock lists and read-only flags, and MyCommit then
 * writes the ID either straight into the row or into a PossibleReadOnlyCell when EnableCells has
 * been called.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using QuaroTo;
using WellaRia;

namespace SelriVel
{
	public class DataGridPersonColumnStyle : System.Windows.Forms.DataGridColumnStyle
	{
		private ctlSelectPerson m_oControl;
		private bool m_fEditing = false;

		private System.Collections.Hashtable m_oHash = new System.Collections.Hashtable();

		/// <summary>
		/// Set only by EnableCells; when true every cell value must be a PossibleReadOnlyCell
		/// holding a NullableInt, otherwise the cell value is the NullableInt itself.
		/// </summary>
		private bool m_fExpectPossibleReadOnlyCells;

		private System.Collections.ArrayList m_oLocksOnGrid;
		private System.Collections.ArrayList m_oLocksOnForm;
		private string m_tMessageOnLock;

		/// <summary>
		/// When set, each PossibleReadOnlyCell changed by a commit is added to this list, at most
		/// once.
		/// </summary>
		public System.Collections.ArrayList AddToListOnChange = null;

		/// <summary>
		/// Switches the column to PossibleReadOnlyCell mode; both lock lists hold row IDs used by
		/// MyStartEdit, and messageOnLock is the warning shown when a row ID is in locksOnGrid.
		/// </summary>
		public void EnableCells(System.Collections.ArrayList locksOnGrid, System.Collections.ArrayList locksOnForm, string messageOnLock)
		{
			m_fExpectPossibleReadOnlyCells = true;
			m_oLocksOnGrid = locksOnGrid;
			m_oLocksOnForm = locksOnForm;
			m_tMessageOnLock = messageOnLock;
		}

		/// <summary>
		/// Cell being edited, set by Edit and read by MyStartEdit and MyCommit; it is null outside
		/// PossibleReadOnlyCell mode.
		/// </summary>
		public WelleFen.PossibleReadOnlyCell m_oCell = null;

		private System.Windows.Forms.DataGrid m_oGrid = null;

		/// <summary>
		/// Width scales with the horizontal DPI ratio: at a ratio of 1.5 the 160 pixel base gives
		/// 240.
		/// </summary>
		public DataGridPersonColumnStyle(string mappingName, string headerText) : base()
		{
			MappingName = mappingName;
			HeaderText = headerText;

			float fWidthMultiplier = WelleFen.WindowUtilities.GetDPIRatioX();

			this.Width = (int)(160 * fWidthMultiplier);
			NullText = "(null)";

		}

		/// <summary>
		/// Must run before the column is used, since nearly every other member reaches through
		/// m_oControl; optionMask goes to the control's Requery together with a null ID.
		/// </summary>
		public void Init(Global global, SelectPersonOptionEnum optionMask)
		{
			
			m_oControl = new ctlSelectPerson();
			m_oControl.Init(global, false);
			m_oControl.Visible = false;
			m_oControl.RequeriedEmployees += new EventHandler(MyRequeriedEmployees);
			// A grid that took the column before Init (ctlLeaveBatch) gets the control here.
			if (m_oGrid != null)
			{
				m_oGrid.Controls.Add(m_oControl);
			}

			m_oControl.Requery(WelleFen.NullableInt.Null, optionMask);
		}

		/// <summary>
		/// Repaints the grid after the control reloads, so painted cells show text looked up again
		/// through GetPersonFromPersonID.
		/// </summary>
		private void MyRequeriedEmployees (object sender, EventArgs e){
			if(m_oGrid != null){
				m_oGrid.Refresh();
			}
		}

		/// <summary>
		/// Same DPI scaling as the constructor, from an 80 pixel base: a ratio of 1.5 gives 120.
		/// </summary>
		public void SetShortWidth()
		{
			float fWidthMultiplier = WelleFen.WindowUtilities.GetDPIRatioX();

			this.Width = (int)(80 * fWidthMultiplier);
		}

		public bool Editing
		{
			get
			{
				return m_fEditing;
			}
		}
		
		/// <summary>
		/// Subscriptions go straight to the control, so handlers can only be added after Init has
		/// created it.
		/// </summary>
		public event EventHandler SelectionChangeCommitted
		{
			add
			{
				m_oControl.SelectionChangeCommitted += value;
			}
			remove
			{
				m_oControl.SelectionChangeCommitted -= value;
			}
		}

		private EventHandler m_oBeganEdit;

		/// <summary>
		/// Raised by MyStartEdit once an edit has been allowed and started.
		/// </summary>
		public event EventHandler BeganEdit
		{
			add
			{
				m_oBeganEdit = (EventHandler)System.Delegate.Combine(m_oBeganEdit, value);
			}
			remove
			{
				m_oBeganEdit = (EventHandler)System.Delegate.Remove(m_oBeganEdit, value);
			}
		}


		protected override void Abort(int rowNum)
		{
			
		}

		private void LeftControl(object sender, EventArgs e)
		{
			m_oControl.Visible = false;
		}

		public string GetPersonFromPersonID(WelleFen.NullableInt personID)
		{

			return m_oControl.GetPersonFromPersonID(personID);
		}

		/// <summary>
		/// Reads the control's selected ID and clears the editing state before storing it; in cell
		/// mode the ID goes into the existing cell object instead of replacing the row's value.
		/// </summary>
		private void MyCommit(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			object oValue = this.GetValueFromControlSelection();
			m_fEditing = false;

			if (m_fExpectPossibleReadOnlyCells)
			{
				m_oCell = (WelleFen.PossibleReadOnlyCell)GetColumnValueAtRow(source, rowNum);
				m_oCell.Value = oValue;
				if (AddToListOnChange != null && !AddToListOnChange.Contains(m_oCell))
				{
					AddToListOnChange.Add(m_oCell);
				}
			}
			else
			{
				// Mono's grid edits its add-new row before adding it to the list: add it now.
				if (rowNum >= source.Count)
				{
					source.AddNew();
				}
				SetColumnValueAtRow(source, rowNum, oValue);
			}
		}

		/// <summary>
		/// Called by the grid when leaving the cell; a value is written only if a pick started an
		/// edit, so opening and leaving a cell stores nothing. It reports success in every case.
		/// </summary>
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			if (m_fEditing)
			{
				MyCommit(source, rowNum);
			}
			m_oControl.Visible = false;
			this.Invalidate();
			return true;
		}

		/// <summary>
		/// Removing a newly built delegate works because delegates to the same method and target
		/// compare equal; Edit detaches before setting SelectedID, so the handler is attached once
		/// however often Edit runs.
		/// </summary>
		private void DetachEvents()
		{
			m_oControl.SelectionChangeCommitted -= new EventHandler(ComboBoxSelectionChangeCommitted);
		}

		/// <summary>
		/// Row the control was last prepared for; ComboBoxSelectionChangeCommitted commits only
		/// while the grid's current position still equals it.
		/// </summary>
		private int m_iRow;

		private void AttachEvents()
		{
			m_oControl.SelectionChangeCommitted += new EventHandler(ComboBoxSelectionChangeCommitted);
		}


		protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			// Mono's grid edits its add-new row before the row is in the list; it has no value yet.
			object oValue = rowNum < source.Count ? this.GetColumnValueAtRow(source, rowNum) : WelleFen.NullableInt.Null;

			//If m_fExpectPossibleReadOnlyCells, then oValue will hold a PossibleReadOnlyCell
			//     Otherwise, to a NullableInt
			m_oCell = m_fExpectPossibleReadOnlyCells ? (WelleFen.PossibleReadOnlyCell)oValue : null;
			
			// A cell is editable unless, in cell mode, its Behavior is Read; Protected cells still
			// get the control here and are refused later in MyStartEdit.
			bool b_CellIsEditable = (
				m_oCell == null ||
				m_oCell.Behavior != WelleFen.CellBehaviorEnum.Read
				);


			// During an edit the control keeps the user's pick; the stored value is loaded into it
			// only when no edit is in progress.
			if (!m_fEditing)
			{
				if ( b_CellIsEditable )
				{
					DetachEvents();
					m_iRow = rowNum;
					if( m_fExpectPossibleReadOnlyCells )
					{
						SelectValueInControl( (WelleFen.NullableInt)m_oCell.Value );
					}
					else
					{
						SelectValueInControl( (WelleFen.NullableInt)oValue );
					}
					AttachEvents();
				}
			}

			if (cellIsVisible)
			{
				if ( b_CellIsEditable )
				{
					// The control is inset in the cell: a cell at (10, 20) sized 160 by 24 gives
					// the control (12, 22) sized 157 by 20.
					m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 3, bounds.Height - 4);
					m_oControl.Visible = true;
					// Focus needs a window handle; without one, focus waits for HandleCreated, and
					// that handler then unsubscribes itself.
					if (m_oControl.Handle == IntPtr.Zero)
					{
						m_oControl.HandleCreated += new EventHandler(SetFocusToControl);
					}
					else
					{
						// Invoke runs the focus call on the thread that owns the control's handle.
						m_oControl.Invoke(new WelleFen.VoidDelegate(SetFocusToControl));
					}
				}
				else
				{
					m_oControl.Visible = false;
				}
			}
			else
			{
				m_oControl.Visible = false;
			}
		}

		private void SetFocusToControl(object sender, EventArgs e)
		{			
			if (m_oControl != null)
			{
				SetFocusToControl();
				m_oControl.HandleCreated -= new EventHandler(SetFocusToControl);
			}
		}

		private void SetFocusToControl()
		{
			if (m_oControl != null)
			{
				m_oControl.Focus();
			}
		}

		/// <summary>
		/// Hides the control when the grid takes focus away from this column.
		/// </summary>
		protected override void ConcedeFocus()
		{
			m_oControl.Visible = false;
		}

		private object GetValueFromControlSelection()
		{
			return m_oControl.SelectedID;
		}

		private void SelectValueInControl(WelleFen.NullableInt val)
		{
			m_oControl.SelectedID = val;
		}

		private string GetTextFromValue(WelleFen.NullableInt val)
		{
			return m_oControl.GetPersonFromPersonID(val);
		}

		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value)
		{
			// Height is the control's preferred height plus 4, the same 4 pixels Edit takes off
			// when sizing the control.
			return new Size(90, m_oControl.PreferredHeight + 4);
		}

		protected override int GetMinimumHeight()
		{
			return m_oControl.PreferredHeight + 4;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_oControl.PreferredHeight + 4;
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight)
		{
			// With no brushes given, a red background and blue text are used.
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			object oValue = this.GetColumnValueAtRow(source, rowNum);
			WelleFen.PossibleReadOnlyCell oCell;
			string displayText;

			// In cell mode any other value type throws ApplicationException; otherwise the value
			// is cast straight to NullableInt.
			if (m_fExpectPossibleReadOnlyCells)
			{
				if(!(oValue is WelleFen.PossibleReadOnlyCell))
				{
					throw new System.ApplicationException("Expected a PossibleReadOnlyCell, but cell contained another type of object.");
				}
				oCell = (WelleFen.PossibleReadOnlyCell)oValue;
				displayText = this.GetTextFromValue( (WelleFen.NullableInt)oCell.Value );

			}
			else
			{
				WelleFen.NullableInt nCell = (WelleFen.NullableInt)oValue;
				displayText=this.GetTextFromValue(nCell);
			}
	
			Rectangle rect = bounds;
			g.FillRectangle(backBrush, rect);
			int iOffset;
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.FormatFlags = StringFormatFlags.NoWrap;
			// Right alignment measures the text in the grid font and keeps a 2 pixel margin: text
			// 50 wide in a 160 cell starts at 108, and text wider than 156 starts at 2 and is
			// clipped.
			if (this.Alignment == HorizontalAlignment.Right)
			{
				int iWidth = g.MeasureString(displayText, this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
				iOffset = rect.Width - iWidth - 2;
				if (iOffset < 2)
				{
					iOffset = 2;
				}
			}
			else
			{
				iOffset = 2;
			}
			rect.Offset(iOffset, 2);
			rect.Height += 2;
			g.DrawString(displayText, this.DataGridTableStyle.DataGrid.Font, foreBrush, rect, format);
		}	


		/// <summary>
		/// Records the grid for refresh, commit and read-only checks, and adds the control to the
		/// grid's child controls unless it is already there.
		/// </summary>
		protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid oGrid)
		{
			base.SetDataGridInColumn(oGrid); 

			if( oGrid != null)
			{
				m_oGrid = oGrid;

				if (!m_oGrid.Controls.Contains(m_oControl))
				{
					m_oGrid.Controls.Add(m_oControl);
				}
			}
		}

		/// <summary>
		/// Runs on a user pick: if MyStartEdit allows the edit, the value is written at once, but
		/// only while the grid's current row is still m_iRow, so the pick cannot land in another
		/// row.
		/// </summary>
		private void ComboBoxSelectionChangeCommitted(object sender, EventArgs e)
		{
			if (MyStartEdit())
			{
				CurrencyManager oSource = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource];
				if (oSource.Position == m_iRow)
				{
					MyCommit(oSource, m_iRow);
				}
			}
		}

		/// <summary>
		/// Tries to start editing.
		/// If successful,
		///		sets m_fEditing,
		///		fires the BeganEdit event
		/// and returns true
		/// Otherwise,
		///		sends a message
		///		returns false
		/// </summary>
		/// <returns></returns>
		private bool MyStartEdit()
		{
			bool fSuccess = false;

			// The checks run in order and the first match wins: a Protected cell shows its own
			// message, a row ID in the grid lock list shows the lock message, and outside cell
			// mode a read-only grid or column is refused. Each refusal hides the control and
			// leaves m_fEditing unset.
			if ((m_oCell != null) && (m_oCell.Behavior == WelleFen.CellBehaviorEnum.Protected))
			{
				m_oControl.Visible = false;
				PrisaTia.StandardMsgs.Warn(m_oCell.MessageOnWriteAttempt, "Read Only");
			}
			else if ((m_oCell != null) && (m_oLocksOnGrid.Contains(m_oCell.RowID)))
			{
				m_oControl.Visible = false;
				PrisaTia.StandardMsgs.Warn(m_tMessageOnLock, "Read Only");
			}
			else if ((m_oCell == null) && ((m_oGrid.ReadOnly) || (this.ReadOnly)))
			{
				m_oControl.Visible = false;
				PrisaTia.StandardMsgs.Warn("Permission Denied", "Read Only");
			}
			else
			{
				// On success the row ID is recorded in the form lock list, once, when such a list
				// was given.
				if ((m_oLocksOnForm != null) && (!m_oLocksOnForm.Contains(m_oCell.RowID)))
				{
					m_oLocksOnForm.Add(m_oCell.RowID);
				}

				m_fEditing = true;
				fSuccess = true;

				// Tells the grid that editing began in this column, which leads it to call Commit
				// when the cell is left.
				base.ColumnStartedEditing(m_oControl);
				if (m_oBeganEdit != null)
				{
					m_oBeganEdit(this, new EventArgs());
				}
			}

			return( fSuccess );
		}



	}
}
