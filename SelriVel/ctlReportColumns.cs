using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// List of the columns chosen for a report.
	/// </summary>
	public class ctlReportColumns : ctlAxDetailBase
	{
		private System.Windows.Forms.ColumnHeader colField;
		private System.Windows.Forms.ColumnHeader colExample;

		/// <summary>
		/// Aids in dragging and dropping.
		/// </summary>
		private bool m_fDragging;

		public ctlReportColumns()
		{
			InitializeComponent();
		}

		/// <summary>
		/// So the report manager can save the correct fields
		/// </summary>
		/// <returns></returns>
		public int[] GetColumnIDs()
		{
			// Relies on every item's Tag holding a boxed int field ID; the cast throws if any item
			// has a null Tag. The IDs come back in display order, so the saved report keeps the
			// user's column order.
			int[] aIDs = new int[lvItems.Items.Count];
			int i = 0;
			int nID;
			foreach (ListViewItem oItem in lvItems.Items)
			{
				nID = (int) oItem.Tag;
				aIDs[i++] = nID;
			}
			return aIDs;
		}

		/// <summary>
		/// Returns the IDs of the columns that are checked
		/// </summary>
		/// <returns></returns>
		public int[] GetCheckedColumnIDs()
		{
			// The array follows the order of CheckedItems, which is the display order; an empty
			// list gives an empty array.
			int[] aIDs = new int[lvItems.CheckedItems.Count];
			int i = 0;
			int nID;
			foreach (ListViewItem oItem in lvItems.CheckedItems)
			{
				nID = (int) oItem.Tag;
				aIDs[i++] = nID;
			}
			return aIDs;
		}

		/// <summary>
		/// So it can check the ones that are supposed to be checked.
		/// </summary>
		/// <param name="columnIDs"></param>
		public void CheckColumnIDs(int[] columnIDs)
		{
			// The IDs are sorted first because BinarySearch only works on a sorted list.
			// Duplicates in columnIDs do no harm, and an item whose ID is absent gets unchecked.
			ArrayList oList = new ArrayList(columnIDs);
			oList.Sort();
			foreach (ListViewItem oItem in lvItems.Items)
			{
				// The list holds boxed ints, so the Tag is cast to int to compare equal values
				// rather than references.
				oItem.Checked = oList.BinarySearch((int) oItem.Tag) >= 0;
			}
		}

		/// <summary>
		/// Removes the selected column and returns it. The caller is responsible for notifying
		/// the other column list.
		/// </summary>
		/// <returns></returns>
		public ReportColumn RemoveSelectedColumn()
		{
			if (lvItems.SelectedItems.Count == 0)
			{
				throw new ApplicationException("Nothing selected. Make sure something is selected before calling.");
			}
			// Only the first selected item is removed, even when several are selected.
			ListViewItem oItem = lvItems.SelectedItems[0];
			int iColumnID = (int) oItem.Tag;
			ReportColumn oColumn = (ReportColumn) m_oObjectsHashedByID[iColumnID];
			// The ID is dropped from the hash as well as the list, so ContainsColumnID turns false
			// and the column can be inserted again.
			m_oObjectsHashedByID.Remove(iColumnID);
			oItem.Remove();
			// Cleared is raised only when this removal empties the list, not on every removal.
			if (lvItems.Items.Count == 0)
			{
				if (Cleared != null)
				{
					Cleared(this, new EventArgs());
				}
			}
			return oColumn;
		}

		public bool IsColumnSelected()
		{
			return (lvItems.SelectedItems.Count > 0);
		}

		public void Requery(ReportColumnCollection reportColumns, int[] selectedColumnIDs)
		{
			// Each BeginRefreshingList is paired with the EndRefreshingList in the finally block,
			// even when AddItem throws or the loop ends early.
			base.BeginRefreshingList(reportColumns.Count);
			try
			{
				// The items follow the order of selectedColumnIDs, not the order of the
				// collection. IDs missing from the collection are skipped without notice.
				foreach (int iID in selectedColumnIDs)
				{
					// make sure this ID is in the collection.
					if (reportColumns.Contains(iID))
					{
						// When canceled, the items already added stay in the list.
						if (this.Canceled)
						{
							break;
						}
						ReportColumn oReportColumn = reportColumns[iID];
						ArrayList oList = new ArrayList(5);
						oList.Add(oReportColumn.Caption);
						oList.Add(oReportColumn.Example);
						base.AddItem(oReportColumn, oList, oReportColumn.FieldID);
					}
				}
			}
			finally
			{
				base.EndRefreshingList();
			}
		}

		/// <summary>
		/// Clear all items from the report.
		/// </summary>
		public void Clear()
		{
			// The hash is cleared together with the items so that ContainsColumnID agrees with
			// what is shown.
			m_oObjectsHashedByID.Clear();
			lvItems.Items.Clear();
			if (Cleared != null)
			{
				Cleared(this, new EventArgs());
			}
		}

		/// <summary>
		/// This handler is called when Drag/Delete was used to remove a column.
		/// The handler should respond by removing the selection from the other list.
		/// </summary>
		public event EventHandler RequestRemoveSelection;

		/// <summary>
		/// Here the edit action asks the owner to remove the selection instead of opening an
		/// editor.
		/// </summary>
		protected override void EditObject()
		{
			if (RequestRemoveSelection != null)
			{
				RequestRemoveSelection(this, new EventArgs());
			}
		}

		/// <summary>
		/// Move the selected item up.
		/// </summary>
		public void MoveSelectedItemUp()
		{
			// get selected item
			ListViewItem oSelectedItem = lvItems.SelectedItems[0];
			// Throws when nothing is selected, so callers check IsColumnSelected first. Index 0 is
			// left where it is.
			int index = oSelectedItem.Index;
			if (index > 0)
			{
				oSelectedItem.Remove();
				lvItems.Items.Insert(index - 1, oSelectedItem);
			}
		}

		/// <summary>
		/// Move the selected item down.
		/// </summary>
		public void MoveSelectedItemDown()
		{
			ListViewItem oSelectedItem = lvItems.SelectedItems[0];
			int index = oSelectedItem.Index;
			// The last item is left where it is. The item is removed and then inserted at index +
			// 1, which with the item gone lands it one place lower.
			if (index < (lvItems.Items.Count - 1))
			{
				oSelectedItem.Remove();
				lvItems.Items.Insert(index + 1, oSelectedItem);
			}
		}

		public bool ContainsColumnID(int columnID)
		{
			return m_oObjectsHashedByID.Contains(columnID);
		}

		/// <summary>
		/// So we can insert a column at a given index.
		/// </summary>
		/// <param name="iIndex"></param>
		/// <param name="column"></param>
		public void InsertColumn(int iIndex, ReportColumn column)
		{
			// A column whose FieldID is already present is ignored, so the same ID never appears
			// twice.
			if (!this.ContainsColumnID(column.FieldID))
			{
				MyInsertColumn(iIndex, column);
			}
		}

		private void MyInsertColumn(int index, ReportColumn column)
		{
			ListViewItem oItem;
			oItem = new ListViewItem(new System.String[] {column.Caption, column.Example});
			oItem.Tag = column.FieldID;

			// Any index at or past the end appends the item. The drop handler relies on this when
			// it passes int.MaxValue.
			if (index >= lvItems.Items.Count)
			{
				lvItems.Items.Add(oItem);
			}
			else
			{
				lvItems.Items.Insert(index, oItem);
			}
			// The hash maps FieldID to the ReportColumn; RemoveSelectedColumn and ItemDrag read
			// the column back from it.
			m_oObjectsHashedByID[column.FieldID] = column;
			if (InsertedColumn != null)
			{
				InsertedColumn(this, new EventArgs());
			}
		}

		private void lvItems_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The effect starts as None, so a drop of some other data type is refused.
			e.Effect = DragDropEffects.None;
			if (e.Data.GetDataPresent(typeof(ReportColumn)))
			{
				// it is a report column. Is it not already in the list?
				ReportColumn oColumn = (ReportColumn) e.Data.GetData(typeof(ReportColumn));
				// A column already in the list is only accepted when it is being dragged within
				// this control. That move reinserts it here, and ItemDrag then removes the old
				// item.
				if (!m_oObjectsHashedByID.Contains(oColumn.FieldID) || m_fDragging) // within the control, you use move, using move freely.
				{
					// find where the event occurred.
					Point oPoint = lvItems.PointToClient(new Point(e.X, e.Y));
					ListViewItem oItem = lvItems.GetItemAt(oPoint.X, oPoint.Y);
					// A drop on empty space appends. A drop on an item inserts in front of that
					// item.
					MyInsertColumn(oItem == null ? int.MaxValue : oItem.Index, oColumn);
					if (m_fDragging)
					{
						// Move tells ItemDrag to delete the original item; Copy leaves the source
						// list unchanged.
						e.Effect = DragDropEffects.Move;
					}
					else
					{
						e.Effect = DragDropEffects.Copy;
					}
				}
			}
		}

		/// <summary>
		/// Whether to show the check boxes.
		/// </summary>
		public bool CheckBoxes
		{
			get
			{
				return lvItems.CheckBoxes;
			}
			set
			{
				lvItems.CheckBoxes = value;
			}
		}

		/// <summary>
		/// This event is called when a column has been inserted.
		/// </summary>
		public event EventHandler InsertedColumn;

		/// <summary>
		/// This event is raised when all the items are removed.
		/// </summary>
		public event EventHandler Cleared;

		private void lvItems_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The effect shown follows the same rule as DragDrop: a move within this list, a copy
			// from anywhere else.
			e.Effect = m_fDragging ? DragDropEffects.Move : DragDropEffects.Copy;
		}

		private void lvItems_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// get attached object.
			ListViewItem oItem = (ListViewItem) e.Item;
			int nColumnID = (int) oItem.Tag;
			// The flag stays set for the whole of DoDragDrop, which blocks until the drop ends, so
			// the DragEnter and DragDrop handlers of this same control see it.
			ReportColumn oColumn = (ReportColumn) m_oObjectsHashedByID[nColumnID];
			m_fDragging = true;
			DragDropEffects effect = DoDragDrop(oColumn, DragDropEffects.Move | DragDropEffects.Copy);
			if (effect == DragDropEffects.Move)
			{
				// The ID is dropped from the hash only when no other item in this list still
				// shows it, as after a move within this control.
				bool fStillListed = false;
				foreach (ListViewItem oOther in lvItems.Items)
				{
					if (oOther != oItem && object.Equals(oOther.Tag, oColumn.FieldID))
					{
						fStillListed = true;
					}
				}
				if (!fStillListed)
				{
					// the checks are because if there are two identical items, dragging one of them will remove the other one.
					m_oObjectsHashedByID.Remove(oColumn.FieldID);
				}
				// if it was moved out, remove it. 
				// IF this is dragged to another listview control, it needs to be done by whoever is 
				// handling this one!!!!!
				oItem.Remove();

				// Raise Cleared when all columns are removed
				if (lvItems.Items.Count == 0)
				{
					if (Cleared != null)
					{
						Cleared(this, new EventArgs());
					}
				}	
			}
			// Cleared is raised only after a Move that emptied the list.
			m_fDragging = false;
		}
		private System.ComponentModel.Container components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.colField = new System.Windows.Forms.ColumnHeader();
			this.colExample = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.AllowDrop = true;
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colField,
																					  this.colExample});
			this.lvItems.Size = new System.Drawing.Size(304, 232);
			this.lvItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvItems_DragDrop);
			this.lvItems.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvItems_DragEnter);
			this.lvItems.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvItems_ItemDrag);
			this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.Size = new System.Drawing.Size(304, 232);
			// 
			// colField
			// 
			this.colField.Text = "Column";
			this.colField.Width = 150;
			// 
			// colExample
			// 
			this.colExample.Text = "Example";
			this.colExample.Width = 240;
			// 
			// ctlReportColumns
			// 
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.panel1);
			this.Name = "ctlReportColumns";
			this.Size = new System.Drawing.Size(304, 232);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This event fires when users select a column. The sender is this object.
		/// 
		/// If this list is selected, everything in the Available column is deselected.
		/// </summary>
		public event EventHandler SelectedColumn;

		/// <summary>
		/// This event fires when the user selects the empty header. The sender is this object.
		/// 
		/// The handler should only deselect the other list - no need to select this list.
		/// </summary>
		public event EventHandler SelectedNoColumn;

		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool fNoSelection = lvItems.SelectedItems.Count == 0;
			if (!fNoSelection)
			{
				// determine whether it is a real item or just the header.
				ListViewItem oItem = lvItems.SelectedItems[0];
				// A selected item with a null Tag counts as no column; it raises SelectedNoColumn,
				// not SelectedColumn.
				fNoSelection = oItem.Tag == null;
			}
			if (fNoSelection)
			{
				// Notify other list to de-select.
				if (this.SelectedNoColumn != null)
				{
					this.SelectedNoColumn(this, new EventArgs());
				}
			}
			else if (SelectedColumn != null)
			{
				// Notify the event handler this list selected a column.
				SelectedColumn(this, new EventArgs());
			}
		}
	}
}
