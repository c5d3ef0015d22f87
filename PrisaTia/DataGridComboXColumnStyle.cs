/*
 * Grid column whose cells each hold a ComboXCell: the cell's x picks which registered item list
 * the shared combo shows, and its Key is the chosen item. Lists are registered per x with
 * AddItems, and every item key also goes into one key table used for painting. Edit loads the list
 * for the cell's x and selects its key, and the first committed selection starts the edit. Commit
 * then stores the chosen key back into the same ComboXCell object.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	public class ComboXCell
	{
		public int x;
		public int Key;
		
		public ComboXCell()
		{
			
		}
		
		public ComboXCell(int x, int key)
		{
			this.x = x;
			this.Key = key;
		}
	}
		
	public class DataGridComboXColumnStyle : DataGridColumnStyle
	{
		private ComboBox2 m_oControl = new ComboBox2(false);
		private bool m_fEditing = false;
		/// <summary>
		/// Maps each x value to its ListItem array; Add throws on a repeated x.
		/// </summary>
		private Hashtable m_oHashXToList = new Hashtable();
		/// <summary>
		/// Maps every item key across all lists to its item, so keys must be unique over all lists,
		/// not just within one.
		/// </summary>
		private Hashtable m_oHashKeyToListItem = new Hashtable();
		private EventHandler m_oControlChanged;
		private EventHandler m_oLostFocusHandler;
		/// <summary>
		/// The x whose list the combo now shows; it is null after Clear, which forces a reload on
		/// the next Edit.
		/// </summary>
		private NullableInt m_oCurrentlyDisplayedItemsX = new NullableInt();
		private ComboXCell m_oCell;
		private DataGrid m_oGrid;
		
		public event EventHandler BeganEdit;

		public DataGridComboXColumnStyle(string mappingNameAndHeaderText)
		{
			base.MappingName = mappingNameAndHeaderText;
			base.HeaderText = mappingNameAndHeaderText;
			float fDPIRatioX = WindowUtilities.GetDPIRatioX();
			Width = (int)(160 * fDPIRatioX);
			NullText = "(null)";
			InitComboBox();
		}

		private void InitComboBox()
		{
			m_oControlChanged = new System.EventHandler(ComboBoxTextChanged);
			m_oLostFocusHandler = new System.EventHandler(LeftControl);
			m_oControl.Visible = false;
			m_oControl.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void Clear()
		{
			m_oHashXToList.Clear();
			m_oHashKeyToListItem.Clear();
			// The combo itself is not emptied here; resetting the shown x makes the next Edit
			// replace its items.
			m_oCurrentlyDisplayedItemsX.IsNull = true;
		}

		public void AddItems(int x, ListItem[] items)
		{
			m_oHashXToList.Add(x, items);
			foreach (ListItem item in items)
			{
				m_oHashKeyToListItem.Add(item.Key, item);
			}
		}

		/// <summary>
		/// Abort throws, so the grid cannot cancel an edit on this column.
		/// </summary>
		protected override void Abort(int rowNum)
		{
			throw new ArgumentException("Abort not supported.");
		}

		private void LeftControl(object sender, System.EventArgs e)
		{
			m_oControl.Visible = false;
		}

		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			if (m_fEditing)
			{
				// Writes the key into the cell object read in Edit and stores that object back,
				// then ends the current edit so the row change is pushed to the source.
				m_oCell.Key = GetKeyFromControlSelection();
				m_fEditing = false;
				SetColumnValueAtRow(source, rowNum, m_oCell);
				source.EndCurrentEdit();
			}
			m_oControl.Visible = false;
			Invalidate();
			return true;
		}
		
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			bool cellIsToBeShown = true;
			m_oCell = (ComboXCell)GetColumnValueAtRow(source, rowNum);
			if (! m_fEditing)
			{
				// The handlers are removed while the list is refilled, so the selection made here
				// is not taken as a user change; LostFocus is attached again once focus has been
				// set.
				m_oControl.SelectionChangeCommitted -= m_oControlChanged;
				m_oControl.LostFocus -= m_oLostFocusHandler;
				cellIsToBeShown = RefreshItemsInComboBoxAndSelectKey(m_oCell.x, m_oCell.Key);
				m_oControl.SelectionChangeCommitted += m_oControlChanged;
			}
			if (cellIsVisible && cellIsToBeShown)
			{
				m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2
					, bounds.Width - 3, bounds.Height - 4);
				m_oControl.Visible = true;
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
			m_oControl.LostFocus += m_oLostFocusHandler;
		}
		
		private int GetKeyFromControlSelection()
		{
			object selectedItem = m_oControl.SelectedItem;
			ListItem item = (ListItem)m_oControl.SelectedItem;
			return item.Key;
		}

		/// <summary>
		/// Refills the combo only when x differs from the list already shown. With one item or none
		/// there is nothing to choose, so it returns false and Edit leaves the combo hidden; a list
		/// of two items selects the key's item and returns true.
		/// </summary>
		private bool RefreshItemsInComboBoxAndSelectKey(int x, int key)
		{
			if (! m_oCurrentlyDisplayedItemsX.Equals(x))
			{
				ListItem[] items = (ListItem[])m_oHashXToList[x];
				m_oControl.Items.Clear();
				m_oControl.Items.AddRange(items);
				m_oCurrentlyDisplayedItemsX.ID = x;
			}
			if (m_oControl.Items.Count > 1)
			{
				// A key missing from the table gives null here, which leaves no item selected.
				m_oControl.SelectedItem = m_oHashKeyToListItem[key];
				return true;
			}
			else
			{
				return false;
			}
		}
	
		protected override Size GetPreferredSize(Graphics g, object value)
		{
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
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			try
			{
				ComboXCell cell = (ComboXCell)GetColumnValueAtRow(source, rowNum);
				string value;
				// Keys that are not in the table are shown as "<Refresh>".
				if (m_oHashKeyToListItem.Contains(cell.Key))
				{
					value = ((ListItem)m_oHashKeyToListItem[cell.Key]).Text;
				}
				else
				{
					value = "<Refresh>";
				}
				Rectangle rect = bounds;			
				// All painting is done in code here, rather than by calling base.Paint(), so
				// that it's easy to change the value displayed, eg. in case of locked cells.
				g.FillRectangle (backBrush, rect);
				StringFormat oStringFormat = new StringFormat();
				oStringFormat.Alignment = StringAlignment.Near;
				oStringFormat.FormatFlags = StringFormatFlags.NoWrap;
				int xSpace;
				xSpace = 2;
				rect.Offset(xSpace, 2);
				rect.Height = rect.Height + 2;
				g.DrawString(value, DataGridTableStyle.DataGrid.Font, foreBrush, rect, oStringFormat);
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
		/// Only the first grid is kept and receives the combo; later calls only update the base
		/// class.
		/// </summary>
		protected override void SetDataGridInColumn(DataGrid oGrid)
		{
			base.SetDataGridInColumn (oGrid);
			if (m_oGrid == null && oGrid != null)
			{
				m_oGrid = oGrid;
				m_oGrid.Controls.Add(m_oControl);
			}
		}
		
		/// <summary>
		/// Attached to SelectionChangeCommitted through m_oControlChanged, it detaches itself on
		/// the first change. It then warns if the grid or column is read-only, or otherwise starts
		/// the edit and raises BeganEdit.
		/// </summary>
		private void ComboBoxTextChanged(object sender, System.EventArgs e)
		{
			m_oControl.SelectionChangeCommitted -= m_oControlChanged;
			if (m_oGrid.ReadOnly || ReadOnly)
			{
				m_oControl.Visible = false;
				StandardMsgs.Warn("Permission Denied", "Read Only");
			}
			else
			{
				m_fEditing = true;
				ctlOverridenDataGrid.StartedEditing(this, m_oControl);
				if (BeganEdit != null)
				{
					BeganEdit(this, new EventArgs());
				}
			}	
		}
	}
}
