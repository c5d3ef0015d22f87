/*
 * Hosts one hidden ComboBox2 inside a DataGrid and moves it over whichever cell of this column is
 * being edited, turning a stored key into shown text and the chosen item back into a key. Edit
 * places the combo and selects the cell's value. The first committed selection or text change runs
 * MyStartEdit, which checks read-only cells and locks before setting the editing flag. Commit or
 * an immediate selection writes the value through MyCommit. Active items are kept both in the
 * combo and in a key-to-item table, while inactive items wait in a second table until a row needs
 * them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using WelleFen;
using System.ComponentModel;

namespace PrisaTia
{
	public class DataGridComboColumnStyle : DataGridColumnStyle
	{
		/// <summary>
		/// The single editing control shared by every row; SetDataGridInColumn adds it to the
		/// grid's Controls, and it is shown only while a cell is edited.
		/// </summary>
		private ComboBox2 m_oControl = new ComboBox2(false);
		/// <summary>
		/// Set by MyStartEdit on the first user change and cleared by MyCommit; while it is set,
		/// Edit does not reload the control and Commit writes the value back.
		/// </summary>
		private bool m_fEditing=false;
		/// <summary>
		/// Set by EnableCells; from then on every cell value is read as a PossibleReadOnlyCell, and
		/// Paint throws if a cell holds anything else.
		/// </summary>
		private bool m_fExpectPossibleReadOnlyCells=false;
		/// <summary>
		/// Row IDs that block editing; MyStartEdit warns with m_tMessageOnLock when the edited
		/// cell's row is in this list.
		/// </summary>
		private System.Collections.ArrayList m_oLocksOnGrid = null;
		/// <summary>
		/// Row IDs to which MyStartEdit adds the edited cell's row once an edit is allowed.
		/// </summary>
		private System.Collections.ArrayList m_oLocksOnForm = null;
		private string m_tMessageOnLock = null;
		/// <summary>
		/// Each PossibleReadOnlyCell committed in MyCommit is added here once; a cell already in
		/// the list is not added again.
		/// </summary>
		public ArrayList AddToListOnChange = null;
		/// <summary>
		/// The cell being edited, taken in Edit and again in MyCommit; it stays null when cells
		/// hold plain values.
		/// </summary>
		public WelleFen.PossibleReadOnlyCell m_oCell = null;
		/// <summary>
		/// Row recorded by Edit, used when a committed selection is written straight away.
		/// </summary>
		private int m_iRow;
		private DataGrid m_oGrid = null;
		/// <summary>
		/// Maps each active item's key to its item, for turning stored keys into a selection and
		/// into text; Hashtable.Add throws on a repeated key.
		/// </summary>
		private Hashtable m_oHash = new Hashtable();
		/// <summary>
		/// Items kept out of the drop-down until a row holds their key; ActivateItem then inserts
		/// them into the list and m_oHash.
		/// </summary>
		private Hashtable m_oInactiveIListItemsKeyedByInt = new Hashtable();

		/// <summary>
		/// This constructor sets the size calculated from looking at the
		/// string passed, and the width of the grid.
		/// </summary>
		public DataGridComboColumnStyle(string mappingName, string headerText, DataGridColumnStyleSizeEnum size, DataGrid grid)
		{
			Debug.AssertIfNull(grid, "grid");
			this.m_oGrid = grid;
			Init(mappingName, headerText, size);
		}
	
		/// <summary>
		/// This constructor sets the size to the default. You can change the
		/// size by setting the Width property.
		/// </summary>
		public DataGridComboColumnStyle(string mappingName, string headerText)
		{
			Init(mappingName, headerText, DataGridColumnStyleSizeEnum.Default);
		}
		
		/// <summary>
		/// This constructor uses the same string for both the mapping name
		/// and the header text, and it sets the size to the default.
		/// </summary>
		public DataGridComboColumnStyle(string mappingNameAndHeaderText)
		{
			Init(mappingNameAndHeaderText, mappingNameAndHeaderText, DataGridColumnStyleSizeEnum.Default);
		}
		
		/// <summary>
		/// Widths scale by the horizontal DPI ratio: at a ratio of 1.5, Long gives
		/// (int)(240*1.5)=360 and Short gives 120. TextLength measures the header in the grid's
		/// font plus 8 pixels and needs the grid, so only the constructor that takes a grid can use
		/// it.
		/// </summary>
		private void Init(string mappingName, string headerText, DataGridColumnStyleSizeEnum size)
		{
			this.MappingName = mappingName;
			this.HeaderText = headerText;
			float fDPIRatioX = WindowUtilities.GetDPIRatioX();
			switch (size)
			{
				case DataGridColumnStyleSizeEnum.Long:
					this.Width = (int)(240 * fDPIRatioX);
					break;
				case DataGridColumnStyleSizeEnum.Short:
					this.Width = (int)(80 * fDPIRatioX);
					break;
				case DataGridColumnStyleSizeEnum.TextLength:
					Debug.AssertIfNull(m_oGrid, "m_oGrid");
					// The Graphics is disposed in finally, so it is released even when measuring
					// throws.
					Graphics oGraphics = m_oGrid.CreateGraphics();
					try
					{
						this.Width = oGraphics.MeasureString(HeaderText, m_oGrid.Font).ToSize().Width + 8;
					}
					finally
					{
						if (oGraphics != null)
						{
							oGraphics.Dispose();
						}
					}
					break;
				default:
					this.Width = (int)(160 * fDPIRatioX);
					break;
			}
			this.NullText = "(null)";
			InitComboBox();
		}
	
		public Hashtable Hash
		{
			get
			{
				return m_oHash;
			}
		}

		public bool Editing
		{
			get
			{
				return m_fEditing;
			}
		}
		
		public event EventHandler BeganEdit;
		public event EventHandler SelectionChangeCommitted
		{
			add 
			{ 
				this.m_oControl.SelectionChangeCommitted += value; 
			}
			remove
			{ 
				this.m_oControl.SelectionChangeCommitted -= value; 
			}
		}
		
		/// <summary>
		/// Keeps the grid given to the constructor if there was one, otherwise takes the grid the
		/// column is attached to. The Contains check stops the combo being added twice when the
		/// column is attached again.
		/// </summary>
		protected override void SetDataGridInColumn(DataGrid oGrid)
		{
			base.SetDataGridInColumn (oGrid);
			
			if (this.m_oGrid == null && oGrid != null)
			{
				this.m_oGrid = oGrid;
			}
			
			if (! m_oGrid.Controls.Contains(m_oControl))
			{
				m_oGrid.Controls.Add(m_oControl);
			}
		}
		
		/// <summary>
		/// Switches the column into PossibleReadOnlyCell mode; call it before cells are edited or
		/// painted, since Edit and Paint both read the flag.
		/// </summary>
		public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock)
		{
			m_fExpectPossibleReadOnlyCells = true;
			this.m_oLocksOnGrid = locksOnGrid;
			this.m_oLocksOnForm = locksOnForm;
			this.m_tMessageOnLock = messageOnLock;
		}
		
		/// <summary>
		/// Also sets the list of changed cells and adds a BeganEdit handler; each call adds the
		/// handler again.
		/// </summary>
		public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock, ArrayList addToListOnChange, EventHandler beganEditEventHandler)
		{
			EnableCells(locksOnGrid, locksOnForm, messageOnLock);
			this.AddToListOnChange = addToListOnChange;
			this.BeganEdit += beganEditEventHandler;
		}

		private VoidDelegate m_fnRequery;
		private Type m_oItemType;
		/// <summary>
		/// fnRequery runs after Requery reports that the items changed; itemType is passed on to
		/// ctlAxCombo.Requery.
		/// </summary>
		public void EnableRequery(VoidDelegate fnRequery, Type itemType)
		{
			m_oItemType = itemType;
			m_fnRequery = fnRequery;
		}

		/// <summary>
		/// Hands the reason and item to ctlAxCombo.Requery together with the key table and the
		/// combo items. The callback runs only when that call reports a change and a callback was
		/// set.
		/// </summary>
		public void Requery(object sender/*isn't used*/, RequeryReasonEnum reason, WelleFen.IListItem item)
		{
			bool fChanged = ctlAxCombo.Requery(reason, item, m_oItemType, Hash, m_oControl.Items);
			if (fChanged)
			{
				if (m_fnRequery != null)
				{
					m_fnRequery();
				}
			}
		}

		private void InitComboBox()
		{
			m_oControl.Visible = false;
			// In DropDownList style, values are item keys; in the other styles, they are the typed
			// text.
			m_oControl.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public ComboBoxStyle DropDownStyle
		{
			get 
			{
				return m_oControl.DropDownStyle;
			}
			set
			{
				m_oControl.DropDownStyle = value;
			}
		}
		
		/// <summary>
		/// Empties the combo, the key table and the inactive items together, so the three stay in
		/// step.
		/// </summary>
		public void Clear()
		{
			m_oControl.Items.Clear();
			m_oHash.Clear();
			m_oInactiveIListItemsKeyedByInt.Clear();
		}
		
		/// <summary>
		/// The item goes into the combo before the key table, so a repeated key throws from
		/// Hashtable.Add with the item already listed.
		/// </summary>
		public void AddItem(string text, int key)
		{
			WelleFen.ListItem oListItem = new ListItem(text, key);
			m_oControl.Items.Add(oListItem);
			m_oHash.Add(key, oListItem);
		}
		
		public void AddItem(WelleFen.IListItem item)
		{
			m_oControl.Items.Add(item);
			m_oHash.Add(item.Key, item);
		}
		
		public void AddItems(WelleFen.IListItem[] items)
		{
			foreach (WelleFen.IListItem listItem in items)
			{
				AddItem(listItem);
			}
		}

		public void AddInactiveItems(WelleFen.IListItem[] items)
		{
			foreach (WelleFen.IListItem listItem in items)
			{
				AddInactiveItem(listItem);
			}
		}

		/// <summary>
		/// Skipped when the combo already lists the item; otherwise it is stored by key, and a
		/// later item with the same key replaces the earlier one.
		/// </summary>
		public void AddInactiveItem(WelleFen.IListItem item)
		{
			if (m_oControl != null && m_oControl.Items.Contains(item))
			{
				return;
			}
			m_oInactiveIListItemsKeyedByInt[item.Key] = item;
		}

		public void AddItems(string[] items)
		{
			foreach (string item in items)
			{
				AddItem(item);
			}
		}

		/// <summary>
		/// Plain text items get no key; in DropDownList style, selecting one yields DBNull from
		/// GetValueFromControlSelection.
		/// </summary>
		public void AddItem(string text)
		{
			m_oControl.Items.Add(text);
		}
		
		/// <summary>
		/// Adds NullText as an entry; in a text style, choosing it stores DBNull.
		/// </summary>
		public void AddNone()
		{
			m_oControl.Items.Add(base.NullText);
		}
		
		protected override void Abort(int rowNum)
		{
		}
		
		private void LeftControl(object sender, EventArgs e)
		{
			m_oControl.Visible = false;
		}

		/// <summary>
		/// In DropDownList style the result is the selected IListItem's key, or DBNull for any
		/// other selection. In other styles it is the typed text, with NullText mapped to DBNull,
		/// so the text "(null)" gives DBNull.
		/// </summary>
		private object GetValueFromControlSelection()
		{
			object val;
			if (m_oControl.DropDownStyle != ComboBoxStyle.DropDownList)
			{
				string t = m_oControl.Text;
				if (t == base.NullText)
				{
					val = DBNull.Value;
				}
				else
				{
					val = m_oControl.Text;
				}
			}
			else
			{
				{
					if (m_oControl.SelectedItem is IListItem)
					{
						WelleFen.IListItem listItem = (WelleFen.IListItem)m_oControl.SelectedItem;
						val = listItem.Key;
					}
					else
					{
						val = DBNull.Value;
					}
				}
			}
			return val;
		}
		
		/// <summary>
		/// Clears the editing flag and writes the value. In cell mode it sets Value on the row's
		/// PossibleReadOnlyCell object and records that cell; otherwise it stores the value in the
		/// column.
		/// </summary>
		private void MyCommit(CurrencyManager source, int rowNum)
		{
			object val = GetValueFromControlSelection();
			m_fEditing = false;
			if (m_fExpectPossibleReadOnlyCells)
			{
				// The row's cell object is read again here, so the value goes into the cell of
				// rowNum.
				this.m_oCell = (WelleFen.PossibleReadOnlyCell)GetColumnValueAtRow(source, rowNum);
				this.m_oCell.Value = val;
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
				SetColumnValueAtRow(source, rowNum, val);
			}
		}

		/// <summary>
		/// WARNING: This method may be called repeatedly.
		/// Do not have any expensive operations in here.
		/// </summary>
		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			// Values are written only when an edit actually began, so merely moving through cells
			// changes nothing; it always hides the combo and reports success.
			if (m_fEditing)
			{
				MyCommit(source, rowNum);
			}
			m_oControl.Visible = false;
			Invalidate();
			return true;
		}
		
		public object SelectedItem
		{
			get 
			{
				return m_oControl.SelectedItem;
			}
		}
		
		/// <summary>
		/// Removing the handlers before a value is set keeps SelectValueInControl from starting an
		/// edit. New delegates over the same method and target compare equal, so these removals
		/// match the ones added in AttachEvents.
		/// </summary>
		private void DetachEvents()
		{
			this.m_oControl.TextChanged -= new EventHandler(ComboBoxTextChanged);
			this.m_oControl.SelectionChangeCommitted -= new EventHandler(ComboBoxSelectionChangeCommitted);
		}

		/// <summary>
		/// Only one handler is attached: committed selection for DropDownList, and text change for
		/// the editable styles.
		/// </summary>
		private void AttachEvents()
		{
			if (m_oControl.DropDownStyle == ComboBoxStyle.DropDownList)
			{
				this.m_oControl.SelectionChangeCommitted += new EventHandler(ComboBoxSelectionChangeCommitted);
			}
			else
			{
				this.m_oControl.TextChanged += new EventHandler(ComboBoxTextChanged);
			}
		}

		/// <summary>
		/// The cell's value is loaded into the combo only when no edit is in progress, so repeated
		/// Edit calls during an edit keep the user's choice. Read-only cells are not loaded, and
		/// the combo stays hidden for them.
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) 
		{
			// Mono's grid edits its add-new row before adding it to the list, and reads that row as
			// null: it shows blank, as it is drawn.
			object value = rowNum < source.Count ? GetColumnValueAtRow(source, rowNum) : "";
			// m_oCell stays null outside cell mode, which MyStartEdit treats as the plain
			// permission case.
			m_oCell = m_fExpectPossibleReadOnlyCells ? (WelleFen.PossibleReadOnlyCell)value : null;
			
			bool fEditable = m_oCell == null || m_oCell.Behavior != CellBehaviorEnum.ReadOnly;

			if (! m_fEditing)
			{
				if (fEditable)
				{
					this.DetachEvents();
					m_iRow = rowNum;
					if (m_fExpectPossibleReadOnlyCells)
					{
						SelectValueInControl(m_oCell.Value);
					}
					else
					{
						SelectValueInControl(value);
					}
					AttachEvents();
				}
			}
			
			if (cellIsVisible && fEditable)
			{
				// The combo is inset within the cell: a 100x20 cell at (10,40) gives bounds
				// (12,42) of size 97x16.
				m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width -3, bounds.Height -4);
				m_oControl.Visible = true;
				// Focus is set through Invoke, which runs SetFocusToControl on the control's
				// thread.
				m_oControl.Invoke(new VoidDelegate(SetFocusToControl));
			}
			else
			{
				m_oControl.Visible = false;
			}
		}
		
		private void SetFocusToControl()
		{
			m_oControl.Focus();
		}
		
		/// <summary>
		/// Hides the combo when the grid takes focus back; writing the value is left to Commit.
		/// </summary>
		protected override void ConcedeFocus()
		{
			m_oControl.Visible = false;
		}

		/// <summary>
		/// In text styles it shows the value's string, or NullText for null or DBNull. In
		/// DropDownList style it selects the item for the key from m_oHash, activating an inactive
		/// item first. An unknown or null key falls back to the first item, and an empty list
		/// leaves the selection as it was.
		/// </summary>
		private void SelectValueInControl(object val)
		{
			if (m_oControl.DropDownStyle != ComboBoxStyle.DropDownList)
			{
				if (val == null || val.Equals(DBNull.Value))
				{
					m_oControl.Text = NullText;
				}
				else
				{
					m_oControl.Text = val.ToString();
				}
			}
			else
			{
				if (val != null && m_oHash.ContainsKey(val))
				{
					m_oControl.SelectedItem = m_oHash[val];
				}
				else if (val != null && m_oInactiveIListItemsKeyedByInt.ContainsKey(val))
				{
					// Inactive keys are unboxed to int here, so the stored value must be a boxed
					// int.
					WelleFen.IListItem item = ActivateItem((int)val);
					m_oControl.SelectedItem = item;
				}
				else if (m_oControl.Items.Count > 0)
				{
					m_oControl.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Gives the stored item to ctlAxCombo.Insert along with the combo items and key table; the
		/// item also stays in the inactive table.
		/// </summary>
		private WelleFen.IListItem ActivateItem(int key)
		{
			WelleFen.IListItem item = (WelleFen.IListItem)m_oInactiveIListItemsKeyedByInt[key];
			ctlAxCombo.Insert(item, m_oControl.Items, m_oHash);
			return item;
		}

		/// <summary>
		/// Null or DBNull gives NullText. In DropDownList style a key gives its item's text,
		/// activating an inactive item if needed, and an unknown key gives "&lt;Refresh&gt;"; other
		/// styles show ToString(). Any failure is rethrown with the column names and the value
		/// added for context.
		/// </summary>
		private string GetTextFromValue(object val)
		{
			try
			{
				string s;

				if (val != null && ! val.Equals(DBNull.Value))
				{
					if (this.m_oControl.DropDownStyle == ComboBoxStyle.DropDownList)
					{
						if (m_oHash.ContainsKey(val))
						{
							s = ((WelleFen.IListItem)m_oHash[val]).Text;
						}
						else if (m_oInactiveIListItemsKeyedByInt.ContainsKey(val))
						{
							WelleFen.IListItem item = ActivateItem((int)val);
							s = item.Text;
						}
						else
						{
							s = "<Refresh>";
						}
					}
					else
					{
						s = val.ToString();
					}
				}
				else
				{
					s = this.NullText;
				}
				return s;
			}
			catch (Exception ex)
			{
				string tError = "Error occured in DataGridComboColumnStyle.GetTextFromValue. ";
				if (MappingName != null) 
				{ tError += "MappingName=" + MappingName + ". "; }
				if (HeaderText != null) 
				{ tError += "HeaderText=" + HeaderText + ". "; }
				if (val == null) 
				{ tError += "Value=null. "; }
				else { tError += "Value=" + val.ToString() + ". "; }
				throw new ApplicationException(tError, ex);
			}
		}
		
		/// <summary>
		/// WARNING: This method may be called repeatedly.
		/// Do not have any expensive operations in here.
		/// </summary>
		protected override Size GetPreferredSize(Graphics g, object value)
		{
			// The height is the combo's preferred height plus 4, which matches the 4 pixels Edit
			// takes off the cell height.
			return new Size(90, m_oControl.PreferredHeight+4);
		}
		
		protected override int GetMinimumHeight()
		{
			return m_oControl.PreferredHeight + 4;
		}
		
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_oControl.PreferredHeight + 4;
		}
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}
		
		/// <summary>
		/// When no brushes are passed, painting uses a red background brush and a blue text brush.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}

		/// <summary>
		/// Text comes from the cell's value. When that value is null or DBNull, it comes from the
		/// cell's own NullText, or from the column's NullText when the cell's is also null.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			try
			{
				object value = GetColumnValueAtRow(source, rowNum);
				string text;
				if (this.m_fExpectPossibleReadOnlyCells)
				{
					if (!(value is WelleFen.PossibleReadOnlyCell))
					{
						throw new ApplicationException("Expected a PossibleReadOnlyCell, but cell contained another type of object.");
					}
					WelleFen.PossibleReadOnlyCell cell = (WelleFen.PossibleReadOnlyCell)value;
					if (cell.Value != null && ! cell.Value.Equals(DBNull.Value))
					{
						text = GetTextFromValue(cell.Value);
					}
					else if (cell.NullText == null)
					{
						text = base.NullText;
					}
					else
					{
						text = cell.NullText;
					}
				}
				else
				{
					text = GetTextFromValue(value);
				}
				Rectangle rect = bounds;
				// All painting is done in code here, rather than by calling base.Paint(), so
				// that it's easy to change the value displayed, eg. in case of locked cells.
				g.FillRectangle (backBrush, rect);
				StringFormat oStringFormat = new StringFormat();
				oStringFormat.Alignment = StringAlignment.Near;
				oStringFormat.FormatFlags = StringFormatFlags.NoWrap;
				int xSpace;
				// Right alignment places the text from its measured width, with a minimum of 2
				// pixels: a 100-pixel cell and 40-pixel text give 100-40-2=58, and text wider than
				// 96 pixels starts at 2.
				if (this.Alignment == HorizontalAlignment.Right)
				{
					int width = g.MeasureString(text, this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
					xSpace = rect.Width - width - 2;
					if (xSpace < 2)
					{
						xSpace = 2;
					}
				}
				else
				{
					xSpace = 2;
				}
				// The text rectangle moves 2 pixels right and down and grows by 2 pixels in
				// height; NoWrap keeps long text on one line.
				rect.Offset(xSpace, 2);
				rect.Height = rect.Height + 2;
				g.DrawString(text, this.DataGridTableStyle.DataGrid.Font, foreBrush, rect, oStringFormat);
			}
			catch (Exception ex)
			{
				string tError = "A problem occured while painting a control.";
				if (HeaderText != null) { tError += " HeaderText=" + HeaderText + "."; }
				if (MappingName != null) { tError +=" MappingName=" + MappingName + "."; }
				throw new ApplicationException(tError, ex);
			}
		}
		
		/// <summary>
		/// Text-style edits begin on the first change; once MyStartEdit allows the edit, this
		/// handler removes itself until AttachEvents runs again.
		/// </summary>
		private void ComboBoxTextChanged(object sender, System.EventArgs e)
		{
			if (MyStartEdit())
			{
				((ComboBox2)sender).TextChanged -= new System.EventHandler(ComboBoxTextChanged);
			}
		}

		/// <summary>
		/// A committed choice in DropDownList style is written at once to the row saved by Edit,
		/// through the grid's CurrencyManager for its DataSource.
		/// </summary>
		private void ComboBoxSelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (MyStartEdit())
			{
				CurrencyManager oCurrencyManager = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource];
				MyCommit(oCurrencyManager, m_iRow);
			}
		}

		/// <summary>
		/// Checks in order: a ReadOnlyWarning cell, a row locked on the grid, and a read-only grid
		/// or column for plain values; each of these hides the combo and warns. Otherwise it
		/// records the row on the form's lock list, sets the editing flag, tells
		/// ctlOverridenDataGrid and raises BeganEdit. It returns whether the edit may go on.
		/// </summary>
		private bool MyStartEdit()
		{
			bool fContinueEditing = false;
			if (m_oCell != null && m_oCell.Behavior == CellBehaviorEnum.ReadOnlyWarning)
			{
				m_oControl.Visible = false;
				StandardMsgs.Warn(m_oCell.MessageOnWriteAttempt, "Read Only");
			}
			else if (m_oCell != null && m_oLocksOnGrid.Contains(m_oCell.RowID))
			{
				m_oControl.Visible = false;
				StandardMsgs.Warn(this.m_tMessageOnLock, "Read Only");
			}
			else if (m_oCell == null && (m_oGrid.ReadOnly || ReadOnly))
			{
				m_oControl.Visible = false;
				StandardMsgs.Warn("Permission Denied", "Read Only");
			}
			else
			{
				if (m_oLocksOnForm != null && ! m_oLocksOnForm.Contains(m_oCell.RowID))
				{
					m_oLocksOnForm.Add(m_oCell.RowID);
				}
				m_fEditing = true;
				fContinueEditing = true;
				ctlOverridenDataGrid.StartedEditing(this, m_oControl);
				if (BeganEdit != null)
				{
					BeganEdit(this, new EventArgs());
				}
			}
			return fContinueEditing;
		}
	}
}
