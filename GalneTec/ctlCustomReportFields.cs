/*
 * A WinForms control for picking report columns: fields move from an "available" list view into an
 * ordered "selected" list view, and a combo box picks the sort field. Init stores every field in
 * order and indexes it by Key, and SelectColumns rebuilds both lists and the combo from that
 * store, so Init must run first. Buttons and drag-and-drop move the same ListViewItem objects
 * between the lists, each carrying its ReportTemplateFieldX in Tag. The available list is kept in
 * Order sequence, while the selected list keeps the user's order. The combo is kept in step with
 * the selected list, and changes raise SelectionsChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalneTec
{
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
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every field passed to Init, in the given order; SelectColumns refills the available list
		/// from it.
		/// </summary>
		private ArrayList m_oAvailableColumns = new ArrayList();
		/// <summary>
		/// Maps each field's Key to its field so SelectColumns can find the field for each selected
		/// column; with duplicate keys the last one wins.
		/// </summary>
		private Hashtable m_oAvailableHash = new Hashtable();

		public ctlCustomReportFields()
		{
			InitializeComponent();
		} // ctor

		/// <summary>
		/// Must be called before SelectColumns, whose lookups and refill depend on both stores
		/// filled here.
		/// </summary>
		public void Init(WellaRia.ReportTemplateFieldX[] availableColumns)
		{
			// Save the available columns, and hash by the FieldKey:
			m_oAvailableColumns.Clear();

			foreach(WellaRia.ReportTemplateFieldX oField in availableColumns)
			{
				// New in 5.5: we now copy all items in this list in order so we can easily
				// move items between selected and available lists and maintain the order:
				m_oAvailableColumns.Add(oField);
				m_oAvailableHash[oField.Key] = oField;
			}
		} // Init

		[
		ReadOnly(true),
		DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)
		]
		public WellaRia.ReportTemplateField SortBy
		{
			get
			{
				// Combo entries are ReportTemplateFieldX objects, so the cast holds; this is null
				// when the combo has no selection.
				return (WellaRia.ReportTemplateField) cbSort.SelectedItem;
			} // get
		} // SortBy
		
		/// <summary>
		/// Rebuilds the three controls from scratch; afterwards the combo's entry 0 is a synthetic
		/// CoreEntity/FieldID 4 field titled "Last Name", followed by one entry per other selected
		/// field in selected order.
		/// </summary>
		public void SelectColumns(WellaRia.ReportTemplateField[] selectedColumns, WellaRia.ReportTemplateField sortBy)
		{
			// EXPENSIVE: Clears and fills the lists again. 

			ArrayList oSelectedKeys = new ArrayList();

			// First clear the lists:
			this.lvAvailable.Items.Clear();
			this.lvSelected.Items.Clear();
			this.cbSort.Items.Clear();

			// Add last name at idx 0:
			WellaRia.ReportTemplateFieldX oSortLastName = new WellaRia.ReportTemplateFieldX();
			oSortLastName.TypeID = WellaRia.ReportTemplateFieldTypeEnum.CoreEntity;
			oSortLastName.FieldID = 4;
			oSortLastName.Text = "Last Name";

			this.cbSort.Items.Add(oSortLastName);
			// Entry 0 is the default sort and the fallback whenever the chosen sort entry goes
			// away.
			this.cbSort.SelectedIndex = 0;

			// For each selected column, lookup it's artifact:
			foreach(WellaRia.ReportTemplateField oField in selectedColumns)
			{
				// Each selected Key must have been passed to Init; otherwise the lookup returns
				// null and the next line fails.
				WellaRia.ReportTemplateFieldX oX = (WellaRia.ReportTemplateFieldX) this.m_oAvailableHash[oField.Key];

				oSelectedKeys.Add(oX.Key);

				ListViewItem oItem = new ListViewItem(oX.Text); // 5.5: Text is the translated field name For Display
				oItem.Tag = oX;
				this.lvSelected.Items.Add(oItem);

				// The CoreEntity/FieldID 4 field already sits at combo index 0, so it is not added
				// a second time.
				if( oX.TypeID != WellaRia.ReportTemplateFieldTypeEnum.CoreEntity ||
					oX.FieldID != 4)
				{
					int iIdx = this.cbSort.Items.Add(oX);

					// If sortBy is missing, not among the selected fields or the entry-0 field,
					// the selection stays at index 0.
					if(sortBy != null && oX.Key == sortBy.Key)
					{
						this.cbSort.SelectedIndex = iIdx;
					} // if
				} // if
			} // foreach
			
			// Sort the keys:
			oSelectedKeys.Sort();
			
			// Now just add whatever's left:
			foreach(WellaRia.ReportTemplateFieldX oField in this.m_oAvailableColumns)
			{
				// BinarySearch needs the key list sorted just above; a negative result means the
				// field is not selected, so it stays available in Init order.
				if(oSelectedKeys.BinarySearch(oField.Key) < 0)
				{
					ListViewItem oItem = new ListViewItem(oField.Text); // 5.5: Text is now the translated field name
					oItem.Tag = oField;
					this.lvAvailable.Items.Add(oItem);
				} // if
			} // foreach
		} // SelectColumns

		/// <summary>
		/// Returns the fields in the selected list's current top-to-bottom order, which the label
		/// presents as left-to-right report columns.
		/// </summary>
		public WellaRia.ReportTemplateFieldX[] GetSelectedColumns()
		{
			ArrayList oList = new ArrayList();

			foreach(ListViewItem oItem in this.lvSelected.Items)
			{
				WellaRia.ReportTemplateFieldX oField = (WellaRia.ReportTemplateFieldX) oItem.Tag;
				oList.Add(oField);
			} // foreach
			
			return (WellaRia.ReportTemplateFieldX[]) oList.ToArray(typeof(WellaRia.ReportTemplateFieldX));
		} // GetSelectedColumns
		
		private void lvAvailable_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The ListViewItem itself is the drag data, so drop handlers can check which list it
			// came from.
			this.lvAvailable.DoDragDrop(e.Item, DragDropEffects.Move);		
		} // lvAvailable_ItemDrag

		private void lvAvailable_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		} // lvAvailable_DragOver

		private void lvSelected_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		} // lvSelected_DragEnter

		/// <summary>
		/// Handles drops from either list: items from the selected list are reordered, and items
		/// from the available list are selected.
		/// </summary>
		private void lvSelected_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if( e.Data.GetDataPresent(typeof(System.Windows.Forms.ListViewItem)) == false )
				return;

			ListViewItem oItemIn = (ListViewItem) e.Data.GetData(typeof(System.Windows.Forms.ListViewItem));
			// Saved because moving items can remove the chosen field from the combo and reset it
			// to index 0; it is restored at the end if still present.
			object oSortItem = this.cbSort.SelectedItem;
			
			// A reorder inside this list is done by first returning the item to the available
			// list, then letting SelectOne put it back at the drop position.
			if(oItemIn.ListView == this.lvSelected) // Moving within the list
			{
				// Clears the available selection so that only the dragged item is moved back.
				this.lvAvailable.SelectedItems.Clear();

				// Move it:
				RemoveItemFromSelected(oItemIn);
				AddItemToAvailable(oItemIn);
			} // if
			
			// Now move back to selected:
			oItemIn.Selected = true;

			// If the user drops the item on an item in the list, then we insert
			// before that item.

			// Else, just append.
			
			Point oPoint = this.lvSelected.PointToClient(new Point(e.X, e.Y));
			// Found after any removal above, so the index reflects the shortened list; a drop on
			// empty space gives -1, which appends.
			ListViewItem oItemAt = this.lvSelected.GetItemAt(oPoint.X, oPoint.Y);

			int iMoveTo;

			if(oItemAt != null)
				iMoveTo = oItemAt.Index;
			else
				iMoveTo = -1;

			// Moves every selected available item, not just the dragged one. Each is inserted at
			// the same index, so several items land in reverse order: inserting A then B at index
			// 2 gives B at 2 and A at 3.
			SelectOne(iMoveTo);

			if(oSortItem != null && this.cbSort.Items.Contains(oSortItem))
				this.cbSort.SelectedItem = oSortItem;
		} // lvSelected_DragDrop
		
		private void lvSelected_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			this.lvSelected.DoDragDrop(e.Item, DragDropEffects.Move);		
		} // lvSelected_ItemDrag

		private void lvAvailable_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if( e.Data.GetDataPresent(typeof(System.Windows.Forms.ListViewItem)) == false )
				return;

			ListViewItem oItem = (ListViewItem) e.Data.GetData(typeof(System.Windows.Forms.ListViewItem));

			// Drops from the available list onto itself change nothing.
			if(oItem.ListView == this.lvAvailable) // Moving within the list
			{
				return;
			} // if

			// Marks the dragged item so UnselectOne moves it, together with any other selected
			// items.
			oItem.Selected = true;
			this.UnselectOne();
		} // lvAvailable_DragDrop

		private void btnSelectOne_Click(object sender, System.EventArgs e)
		{
			if(this.lvAvailable.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Warn(this,
					"Click at least one column in the \"Available Columns\" list and try again. " +
					"You can also drag and drop columns. Hold down the CTRL key to select multiple columns at once.",
					"Nothing Selected");
				return;
			} // if

			SelectOne(-1);
		} // btnSelectOne_Click

		/// <summary>
		/// An index below zero appends at the end; otherwise items are inserted at that index.
		/// </summary>
		private void SelectOne(int iIndex) // 5.5: Added support for inserting at index
		{
			// Copied first because moving items out of the list changes SelectedItems during the
			// loop.
			ArrayList oList = new ArrayList();
		
			foreach(ListViewItem oItem in this.lvAvailable.SelectedItems)
			{
				oList.Add(oItem);
			} // foreach
			
			foreach(ListViewItem oItem in oList)
			{
				RemoveItemFromAvailable(oItem);
				AddItemToSelected(oItem, iIndex);
			} // foreach
			
			MaybeRaiseDirty();
		} // SelectOne

		private void btnUnselectOne_Click(object sender, System.EventArgs e)
		{
			if(this.lvSelected.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Warn(this,
					"Click at least one employee in the \"Report Columns\" list and try again. " +
					"You can also drag and drop employees.",
					"Nothing Selected");
				return;
			} // if
			
			this.UnselectOne();
		} // btnUnselectOne_Click

		private void RemoveItemFromAvailable(ListViewItem oItem)
		{
			this.lvAvailable.Items.Remove(oItem);		
		} // RemoveItemFromAvailable
		
		/// <summary>
		/// Deselects first so the item does not arrive selected in the other list.
		/// </summary>
		private void RemoveItemFromSelected(ListViewItem oItem)
		{
			oItem.Selected = false;
			this.lvSelected.Items.Remove(oItem);		

			// And remove as a possible sort item:
			WellaRia.ReportTemplateFieldX oField = (WellaRia.ReportTemplateFieldX) oItem.Tag;

			// The CoreEntity/FieldID 4 field is never removed from the combo, so entry 0 stays in
			// place.
			if( oField.TypeID != WellaRia.ReportTemplateFieldTypeEnum.CoreEntity ||
				oField.FieldID != 4)
			{
				this.cbSort.Items.Remove(oField);

				// If the removed field was the chosen sort, the selection falls back to entry 0.
				if(this.cbSort.SelectedIndex < 0)
					this.cbSort.SelectedIndex = 0;
			} // if
		} // RemoveItemFromSelected

		private void UnselectOne()
		{
			ArrayList oList = new ArrayList();
			
			foreach(ListViewItem oItem in this.lvSelected.SelectedItems)
			{
				oList.Add(oItem);
			} // foreach
			
			foreach(ListViewItem oItem in oList)
			{
				RemoveItemFromSelected(oItem);
				AddItemToAvailable(oItem);
			} // foreach
			
			MaybeRaiseDirty();
		} // UnselectOne

		private void btnUnselectAll_Click(object sender, System.EventArgs e)
		{
			// All items are copied first because the loop below empties the list it reads.
			ArrayList oList = new ArrayList();
			
			foreach(ListViewItem oItem in this.lvSelected.Items)
			{
				oList.Add(oItem);
			} // foreach
			
			foreach(ListViewItem oItem in oList)
			{
				RemoveItemFromSelected(oItem);
			} // foreach

			foreach(ListViewItem oItem in oList)
			{
				AddItemToAvailable(oItem);
			} // foreach

			MaybeRaiseDirty();
		} // btnUnselectAll_Click

		/// <summary>
		/// Inserts before the first item with a larger Order; equal Orders go after. With Orders 1,
		/// 3, 5 and a new item of Order 4, the loop passes 1 and 3, stops at 5, and inserts at
		/// index 2.
		/// </summary>
		private void AddItemToAvailable(ListViewItem item)
		{
			WellaRia.ReportTemplateFieldX oItem = (WellaRia.ReportTemplateFieldX) item.Tag;

			// Insert it in the right order:
			
			int iIdx = 0;

			foreach(ListViewItem oX in this.lvAvailable.Items)
			{
				WellaRia.ReportTemplateFieldX oField = (WellaRia.ReportTemplateFieldX) oX.Tag;

				if(oField.Order > oItem.Order)
					break;
				else
					iIdx++;
			} // foreach

			this.lvAvailable.Items.Insert(iIdx, item);
		} // AddItemToAvailable

		/// <summary>
		/// The combo entry is always appended, whatever the list position.
		/// </summary>
		private void AddItemToSelected(ListViewItem oItem, int index) // 5.5: Added support for inserting at index
		{
			oItem.Selected = false;

			if(index < 0)
			{
				// Else just add at end:
				this.lvSelected.Items.Add(oItem);
			} // if
			else
			{
				this.lvSelected.Items.Insert(index, oItem);
			} // else

			WellaRia.ReportTemplateFieldX oField = (WellaRia.ReportTemplateFieldX) oItem.Tag;
			
			if( oField.TypeID != WellaRia.ReportTemplateFieldTypeEnum.CoreEntity ||
				oField.FieldID != 4)
			{
				this.cbSort.Items.Add(oField);
			} // if

			// Keeps a valid sort choice once the combo has entries.
			if(this.cbSort.SelectedIndex < 0)
				this.cbSort.SelectedIndex = 0;
		} // AddItemToSelected

		/// <summary>
		/// Raised after any move, reorder or sort change the user makes.
		/// </summary>
		public event System.EventHandler SelectionsChanged;
		
		/// <summary>
		/// Adapter with the EventHandler signature so the combo's SelectionChangeCommitted can
		/// raise the event.
		/// </summary>
		private void MaybeRaiseDirty(object sender, EventArgs args)
		{
			MaybeRaiseDirty();
		} // MaybeRaiseDirty

		private void MaybeRaiseDirty()
		{
			// The check skips the call when no handler is attached.
			if(this.SelectionsChanged != null)
				this.SelectionsChanged(this, new EventArgs());
		} // MaybeRaiseDirty

		/// <summary>
		/// Moves the first selected item one place up, which shifts that column one place left in
		/// the report.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(this.lvSelected.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Warn(this,
					"Click at least one column in the \"Report Columns\" list and try again.",
					"Nothing Selected");
				return;
			} // if
			
			// Actually performing an invasive move, so move only first selected item:
			ListViewItem oItem = this.lvSelected.SelectedItems[0];
			
			if(oItem.Index > 0)
			{
				// Move one up:
				int iIdx = oItem.Index - 1;

				// The item is deselected before removal and reselected after insertion, so it
				// stays highlighted for repeated clicks.
				oItem.Selected = false;
				this.lvSelected.Items.Remove(oItem);
				this.lvSelected.Items.Insert(iIdx, oItem);
				oItem.Selected = true;

				MaybeRaiseDirty();
			} // if
		} // btnUp_Click

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(this.lvSelected.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Warn(this,
					"Click at least one column in the \"Report Columns\" list and try again.",
					"Nothing Selected");
				return;
			} // if
			
			// Actually performing an invasive move, so move only first selected item:
			ListViewItem oItem = this.lvSelected.SelectedItems[0];
			
			// The last item cannot move down; at that position the click does nothing and no event
			// is raised.
			if(oItem.Index < (this.lvSelected.Items.Count - 1))
			{
				// Move one down:
				int iIdx = oItem.Index + 1;

				oItem.Selected = false;
				this.lvSelected.Items.Remove(oItem);
				this.lvSelected.Items.Insert(iIdx, oItem);
				oItem.Selected = true;

				MaybeRaiseDirty();
			} // if		
		} // btnDown_Click

		/// <summary>
		/// Disposes the designer's component container when disposing explicitly, then lets the
		/// base class release the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
			this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSelect.Location = new System.Drawing.Point(208, 16);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(96, 24);
			this.btnSelect.TabIndex = 20;
			this.btnSelect.Text = "&Select >";
			this.btnSelect.Click += new System.EventHandler(this.btnSelectOne_Click);
			// 
			// btnUnselect
			// 
			this.btnUnselect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUnselect.Location = new System.Drawing.Point(208, 48);
			this.btnUnselect.Name = "btnUnselect";
			this.btnUnselect.Size = new System.Drawing.Size(96, 24);
			this.btnUnselect.TabIndex = 25;
			this.btnUnselect.Text = "< &Unselect";
			this.btnUnselect.Click += new System.EventHandler(this.btnUnselectOne_Click);
			// 
			// btnUp
			// 
			this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUp.Location = new System.Drawing.Point(520, 16);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(96, 24);
			this.btnUp.TabIndex = 40;
			this.btnUp.Text = "Move &Left";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(312, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 30;
			this.label2.Text = "Report Columns, Left to Right";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			this.lvAvailable.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvAvailable_ItemDrag);
			this.lvAvailable.DragOver += new System.Windows.Forms.DragEventHandler(this.lvAvailable_DragOver);
			this.lvAvailable.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvAvailable_DragDrop);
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
			this.lvSelected.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvSelected_ItemDrag);
			this.lvSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragDrop);
			this.lvSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragEnter);
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "SSN";
			this.columnHeader5.Width = 180;
			// 
			// btnUnselectAll
			// 
			this.btnUnselectAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
			this.Controls.Add(this.cbSort);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnUnselectAll);
			this.Controls.Add(this.lvSelected);
			this.Controls.Add(this.lvAvailable);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnUnselect);
			this.Controls.Add(this.btnSelect);
			this.Name = "ctlCustomReportFields";
			this.Size = new System.Drawing.Size(616, 248);
			this.ResumeLayout(false);

		}
		#endregion
	} // ctlCustomReportFields
} // GalneTec
