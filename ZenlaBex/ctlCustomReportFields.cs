/*
 * Lets the user choose report columns and their left-to-right order by moving items between an
 * available list and a selected list, and pick a sort field. Init must be called first because
 * SelectColumns looks up every selected field by key among the columns given there. Each list
 * item's Tag holds its column object, and that same object is added to and removed from the sort
 * combo. Every move goes through SelectOne/UnselectOne or the Add/Remove helpers, which keep both
 * lists and the combo in step. User-visible changes raise SelectionsChanged.
 */
namespace ZenlaBex
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using PrisaTia;
	using WellaRia;
	using SelriVel;

	/// <summary>
	/// Summary description for ctlCustomReportFields.
	/// </summary>
	public class ctlCustomReportFields : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvAvailable;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView lvSelected;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnUnselect;
		private System.Windows.Forms.Button btnUnselectAll;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbSort;

		private EventHandler m_oSelectionsChanged = null;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Keeps the columns in the order Init received them; SelectColumns fills the available
		/// list in this order.
		/// </summary>
		private ArrayList m_oAvailableColumns = new ArrayList();
		/// <summary>
		/// Maps each column Key to its column; a later column with a duplicate Key replaces the
		/// earlier one here, while the list keeps both.
		/// </summary>
		private Hashtable m_oAvailableHash = new Hashtable();

		public ctlCustomReportFields()
		{
			InitializeComponent();
		}

		public void Init(ReportTemplateFieldX[] availableColumns)
		{
			m_oAvailableColumns.Clear();

			foreach (ReportTemplateFieldX oColumn in availableColumns)
			{
				m_oAvailableColumns.Add(oColumn);
				m_oAvailableHash[oColumn.Key] = oColumn;
			}
		}

		/// <summary>
		/// The combo always holds the default entry at index 0 after SelectColumns, so this is
		/// non-null once that has run.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		public ReportTemplateField SortBy
		{
			get { return (ReportTemplateField)cbSort.SelectedItem; }
		}

		/// <summary>
		/// Rebuilds both lists and the sort combo from scratch; every key in selectedColumns must
		/// have been passed to Init, since a missing key gives a null column and fails at
		/// oColumn.Key.
		/// </summary>
		public void SelectColumns(ReportTemplateField[] selectedColumns, ReportTemplateField sortBy)
		{
			ArrayList oSelectedKeys = new ArrayList();

			// Initialize lists.
			lvAvailable.Items.Clear();
			lvSelected.Items.Clear();
			cbSort.Items.Clear();

			// Add default "sort by Last Name" option.
			ReportTemplateFieldX oColumn = new ReportTemplateFieldX();
			oColumn.TypeID = ReportTemplateFieldTypeEnum.Base;
			oColumn.FieldID = 4;
			oColumn.Text = "Last Name";
			cbSort.Items.Add(oColumn);
			cbSort.SelectedIndex = 0;

			// Select columns.
			foreach (ReportTemplateField oSelected in selectedColumns)
			{
				// Uses the Init instance rather than the passed field, so Tags and combo entries
				// are the shared objects that later removals match on.
				oColumn = (ReportTemplateFieldX)m_oAvailableHash[oSelected.Key];
				oSelectedKeys.Add(oColumn.Key);

				ListViewItem oItem = new ListViewItem(oColumn.Text);
				oItem.Tag = oColumn;
				lvSelected.Items.Add(oItem);

				// Auto-add to sort by, unless duplicate of default option.
				if (oColumn.TypeID != ReportTemplateFieldTypeEnum.Base
					|| oColumn.FieldID != 4)
				{
					// If sortBy is not among the selected columns, or is the default pairing, the
					// selection stays at index 0.
					int iIndex = cbSort.Items.Add(oColumn);
					if (sortBy != null
						&& oColumn.Key == sortBy.Key)
					{
						cbSort.SelectedIndex = iIndex;
					}
				}
			}
			// BinarySearch below needs the keys sorted; for example, keys 7 and 2 become 2 and 7,
			// so a search for 2 finds it and a search for 5 returns a negative value.
			oSelectedKeys.Sort();

			// Add the columns that are not selected to the available list.
			foreach (ReportTemplateFieldX oAvailable in m_oAvailableColumns)
			{
				if (oSelectedKeys.BinarySearch(oAvailable.Key) < 0)
				{
					ListViewItem oAvailableItem = new ListViewItem(oAvailable.Text);
					oAvailableItem.Tag = oAvailable;
					lvAvailable.Items.Add(oAvailableItem);
				}
			}
		}

		/// <summary>
		/// Returns columns in the selected list's display order, which is the report's
		/// left-to-right order.
		/// </summary>
		public ReportTemplateFieldX[] GetSelectedColumns()
		{
			ArrayList oSelectedColumns = new ArrayList();

			// Collect the column of each selected item.
			foreach(ListViewItem oItem in lvSelected.Items)
			{
				ReportTemplateFieldX oColumn = (ReportTemplateFieldX)oItem.Tag;
				oSelectedColumns.Add(oColumn);
			}

			return (ReportTemplateFieldX[])oSelectedColumns.ToArray(typeof(ReportTemplateFieldX));
		}


		private void lvAvailable_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			lvAvailable.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void lvAvailable_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		private void lvSelected_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		private void lvSelected_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only handle ListViewItems.
			if (!e.Data.GetDataPresent(typeof(System.Windows.Forms.ListViewItem)))
			{
				return;
			}

			ListViewItem oItem = (ListViewItem)e.Data.GetData(typeof(System.Windows.Forms.ListViewItem));

			// If previously selected, remove from selected list and re-add in case new sort order.
			if (oItem.ListView == lvSelected)
			{
				lvAvailable.SelectedItems.Clear();
				this.RemoveItemFromSelected(oItem);
				this.AddItemToAvailable(oItem);
			}
			// Selects the item in the available list, so SelectOne picks it up together with any
			// other items already selected there.
			oItem.Selected = true;

			// The hit test runs after any removal above, so it reflects the shortened list;
			// dropping on empty space gives -1, which appends.
			Point oClientPoint = lvSelected.PointToClient(new Point(e.X, e.Y));
			ListViewItem oDropListViewItem = lvSelected.GetItemAt(oClientPoint.X, oClientPoint.Y);

			int iIndex;
			if (oDropListViewItem != null)
			{
				iIndex = oDropListViewItem.Index;
			}
			else
			{
				iIndex = -1;
			}

			// With several items and a fixed index, each one is inserted at the same position, so
			// their order reverses: A then B dropped at 1 ends as B, A.
			this.SelectOne(iIndex);
		}


		private void lvSelected_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			lvSelected.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void lvAvailable_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only handle ListViewItems.
			if (!e.Data.GetDataPresent(typeof(System.Windows.Forms.ListViewItem)))
			{
				return;
			}

			ListViewItem oItem = (ListViewItem)e.Data.GetData(typeof(System.Windows.Forms.ListViewItem));
			// Dropping an available item back on its own list does nothing.
			if (oItem.ListView == lvAvailable)
			{
				return;
			}

			// Marks the dragged item selected so UnselectOne moves it along with any other
			// selected items.
			oItem.Selected = true;
			this.UnselectOne();
		}

		private void btnSelectOne_Click(object sender, System.EventArgs e)
		{
			if (lvAvailable.SelectedItems.Count == 0)
			{
				StandardMsgs.Warn(this, "Click at least one column in the \"Available Columns\" " +
					"list and try again. You can also drag and drop columns. Hold down the CTRL " +
					"key to select multiple columns at once.", "Nothing Selected");
				return;
			}

			// -1 appends the moved columns at the end of the report.
			this.SelectOne(-1);
		}

		private void SelectOne(int iIndex)
		{
			// Create separate access array for iterations where columns are deleted from original array.
			ArrayList oSelectedItems = new ArrayList();
			foreach (ListViewItem oItem in lvAvailable.SelectedItems)
			{
				oSelectedItems.Add(oItem);
			}

			// Shift selected columns
			foreach (ListViewItem oItem in oSelectedItems)
			{
				RemoveItemFromAvailable(oItem);
				AddItemToSelected(oItem, iIndex);
			}

			MaybeRaiseDirty();
		}

		private void btnUnselectOne_Click(object sender, System.EventArgs e)
		{
			if (lvSelected.SelectedItems.Count == 0)
			{
				StandardMsgs.Warn(this, "Click at least one employee in the \"Report Columns\" " +
					"list and try again. You can also drag and drop employees.", "Nothing Selected");
				return;
			}

			this.UnselectOne();
		}

		private void RemoveItemFromAvailable(ListViewItem oItem)
		{
			lvAvailable.Items.Remove(oItem);
		}

		/// <summary>
		/// Clears the selection before removal so the item does not arrive selected in the other
		/// list.
		/// </summary>
		private void RemoveItemFromSelected(ListViewItem oItem)
		{
			oItem.Selected = false;
			lvSelected.Items.Remove(oItem);

			// Remove from sort box; don't delete default last name == sort by last name.
			ReportTemplateFieldX oColumn = (ReportTemplateFieldX)oItem.Tag;
			if (oColumn.TypeID != ReportTemplateFieldTypeEnum.Base
				|| oColumn.FieldID != 4)
			{
				// Removal matches the same column object that AddItemToSelected added; if it was
				// the chosen sort, the combo falls back to the default at index 0.
				cbSort.Items.Remove(oColumn);
				if (cbSort.SelectedIndex < 0)
				{
					cbSort.SelectedIndex = 0;
				}
			}
		}

		private void UnselectOne()
		{
			// Create separate access array for iterations where columns are deleted from original array.
			ArrayList oSelectedItems = new ArrayList();
			foreach (ListViewItem oItem in lvSelected.SelectedItems)
			{
				oSelectedItems.Add(oItem);
			}

			// Unshift selected columns
			foreach (ListViewItem oItem in oSelectedItems)
			{
				RemoveItemFromSelected(oItem);
				AddItemToAvailable(oItem);
			}

			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises SelectionsChanged even when the selected list was already empty.
		/// </summary>
		private void btnUnselectAll_Click(object sender, System.EventArgs e)
		{
			// Create separate access array for iterations where columns are deleted from original array.
			ArrayList oSelectedItems = new ArrayList();
			foreach (ListViewItem oItem in lvSelected.Items)
			{
				oSelectedItems.Add(oItem);
			}

			// Unshift selected columns
			foreach (ListViewItem oItem in oSelectedItems)
			{
				RemoveItemFromSelected(oItem);
			}

			foreach (ListViewItem oItem in oSelectedItems)
			{
				AddItemToAvailable(oItem);
			}

			MaybeRaiseDirty();
		}

		private void AddItemToAvailable(ListViewItem item)
		{
			ReportTemplateFieldX oInsert = (ReportTemplateFieldX)item.Tag;

			// Insert before first item which orders after new item.
			int iIndex = 0;
			foreach (ListViewItem oCheck in lvAvailable.Items)
			{
				ReportTemplateFieldX oCheckColumn = (ReportTemplateFieldX)oCheck.Tag;
				if (oCheckColumn.Order > oInsert.Order)
				{
					break;
				}
				iIndex++;
			}

			lvAvailable.Items.Insert(iIndex, item);
		}

		private void AddItemToSelected(ListViewItem oItem, int index)
		{
			// Insert column in place and select it.
			oItem.Selected = false;
			if (index < 0)
			{
				lvSelected.Items.Add(oItem);
			}
			else
			{
				lvSelected.Items.Insert(index, oItem);
			}

			// Add to sort by, unless duplicate of default option.
			ReportTemplateFieldX oColumn = (ReportTemplateFieldX)oItem.Tag;
			if (oColumn.TypeID != ReportTemplateFieldTypeEnum.Base
				|| oColumn.FieldID != 4)
			{
				// The combo entry is appended at the end, whatever position the item took in the
				// list.
				cbSort.Items.Add(oColumn);
			}
			if (cbSort.SelectedIndex < 0)
			{
				cbSort.SelectedIndex = 0;
			}
		}

		public event EventHandler SelectionsChanged
        {
			// Synchronized accessors lock on the instance while changing the delegate field.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_oSelectionsChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	        remove
	        {
				m_oSelectionsChanged -= value;
	        }
        }

		/// <summary>
		/// Adapter with an event-handler signature so the sort combo's SelectionChangeCommitted can
		/// raise SelectionsChanged. That event fires only on user choices, not on code setting
		/// SelectedIndex.
		/// </summary>
		private void MaybeRaiseDirty(Object sender, System.EventArgs args)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty()
		{
			// If anybody subscribed, raise event!
			if (m_oSelectionsChanged != null)
			{
				m_oSelectionsChanged(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// Moves only the first selected item one place left; it is re-selected so repeated clicks
		/// keep moving it.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lvSelected.SelectedItems.Count == 0)
			{
				StandardMsgs.Warn(this, "Click at least one column in the \"Report Columns\" " +
					"list and try again.", "Nothing Selected");
				return;
			}

			ListViewItem oItem = lvSelected.SelectedItems[0];
			if (oItem.Index > 0)
			{
				int iIndex = oItem.Index - 1;

				oItem.Selected = false;
				lvSelected.Items.Remove(oItem);
				lvSelected.Items.Insert(iIndex, oItem);
				oItem.Selected = true;

				MaybeRaiseDirty();
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (lvSelected.SelectedItems.Count == 0)
			{
				StandardMsgs.Warn(this, "Click at least one column in the \"Report Columns\" " +
					"list and try again.", "Nothing Selected");
				return;
			}

			ListViewItem oItem = lvSelected.SelectedItems[0];
			// Removing and then inserting at Index+1 puts the item after its former neighbour. For
			// A, B, C with B at 1, removal leaves A, C, and inserting at 2 gives A, C, B.
			if (oItem.Index < lvSelected.Items.Count-1)
			{
				int iIndex = oItem.Index + 1;

				oItem.Selected = false;
				lvSelected.Items.Remove(oItem);
				lvSelected.Items.Insert(iIndex, oItem);
				oItem.Selected = true;

				MaybeRaiseDirty();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnUnselect = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lvAvailable = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.lvSelected = new System.Windows.Forms.ListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.btnUnselectAll = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cbSort = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// btnSelect
			// 
			this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelect.Location = new System.Drawing.Point(208, 16);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(96, 24);
			this.btnSelect.TabIndex = 20;
			this.btnSelect.Text = "&Select >";
			this.btnSelect.Click += new System.EventHandler(this.btnSelectOne_Click);
			// 
			// btnUnselect
			// 
			this.btnUnselect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUnselect.Location = new System.Drawing.Point(208, 48);
			this.btnUnselect.Name = "btnUnselect";
			this.btnUnselect.Size = new System.Drawing.Size(96, 24);
			this.btnUnselect.TabIndex = 25;
			this.btnUnselect.Text = "< &Unselect";
			this.btnUnselect.Click += new System.EventHandler(this.btnUnselectOne_Click);
			// 
			// btnUp
			// 
			this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUp.Location = new System.Drawing.Point(520, 16);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(96, 24);
			this.btnUp.TabIndex = 40;
			this.btnUp.Text = "Move &Left";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDown.Location = new System.Drawing.Point(520, 48);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(96, 24);
			this.btnDown.TabIndex = 45;
			this.btnDown.Text = "Move &Right";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Available Columns";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(312, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 30;
			this.label2.Text = "Report Columns, Left to Right";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// lvAvailable
			// 
			this.lvAvailable.AllowDrop = true;
			this.lvAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lvAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader1});
			this.lvAvailable.FullRowSelect = true;
			this.lvAvailable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvAvailable.HideSelection = false;
			this.lvAvailable.Location = new System.Drawing.Point(0, 16);
			this.lvAvailable.Name = "lvAvailable";
			this.lvAvailable.Size = new System.Drawing.Size(200, 232);
			this.lvAvailable.TabIndex = 1;
			this.lvAvailable.View = System.Windows.Forms.View.Details;
			this.lvAvailable.DragOver += new System.Windows.Forms.DragEventHandler(this.lvAvailable_DragOver);
			this.lvAvailable.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvAvailable_DragDrop);
			this.lvAvailable.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvAvailable_ItemDrag);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 180;
			// 
			// lvSelected
			// 
			this.lvSelected.AllowDrop = true;
			this.lvSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lvSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeader5});
			this.lvSelected.FullRowSelect = true;
			this.lvSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvSelected.HideSelection = false;
			this.lvSelected.Location = new System.Drawing.Point(312, 16);
			this.lvSelected.Name = "lvSelected";
			this.lvSelected.Size = new System.Drawing.Size(200, 200);
			this.lvSelected.TabIndex = 32;
			this.lvSelected.View = System.Windows.Forms.View.Details;
			this.lvSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragDrop);
			this.lvSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragEnter);
			this.lvSelected.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvSelected_ItemDrag);
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "SSN";
			this.columnHeader5.Width = 180;
			// 
			// btnUnselectAll
			// 
			this.btnUnselectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUnselectAll.Location = new System.Drawing.Point(208, 104);
			this.btnUnselectAll.Name = "btnUnselectAll";
			this.btnUnselectAll.Size = new System.Drawing.Size(96, 24);
			this.btnUnselectAll.TabIndex = 27;
			this.btnUnselectAll.Text = "<< Unselect &All";
			this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.Location = new System.Drawing.Point(224, 224);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 46;
			this.label3.Text = "Sort By";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbSort
			// 
			this.cbSort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSort.Location = new System.Drawing.Point(312, 224);
			this.cbSort.Name = "cbSort";
			this.cbSort.Size = new System.Drawing.Size(200, 21);
			this.cbSort.TabIndex = 47;
			this.cbSort.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// ctlCustomReportFields
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbSort,
																		  this.label3,
																		  this.btnUnselectAll,
																		  this.lvSelected,
																		  this.lvAvailable,
																		  this.label2,
																		  this.label1,
																		  this.btnDown,
																		  this.btnUp,
																		  this.btnUnselect,
																		  this.btnSelect});
			this.Name = "ctlCustomReportFields";
			this.Size = new System.Drawing.Size(616, 248);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
