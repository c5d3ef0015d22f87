/*
 * Detail list of all custom fields; each row shows the field name and keeps its FieldID in Tag.
 * Init must be called before Requery or any action, because every database step opens its
 * connection through the stored Global. Add and edit open frmCustomField as a modal dialog and
 * requery only when it reports a save. Delete asks for confirmation, deletes in the database and
 * removes the row locally. Move up and down reorder in the database and then requery. Each of
 * these changes sets Changed, and the move buttons and menu items depend on Write permission.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using WelleFen;
using QuaroTo;
using PrisaTia;

namespace ApexCustomFieldCtls
{
	public class ctlCustomFields : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		
		/// <summary>
		/// Set true after an add, edit, delete or move reaches the database; nothing in this class
		/// resets it.
		/// </summary>
		public bool Changed = false;

		private Global m_oGlobal;
		private System.Windows.Forms.Button btnMoveDn;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.MenuItem mnuMoveUp;
		private System.Windows.Forms.MenuItem mnuMoveDown;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCustomFields()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public override void Requery()
		{
			CustomFieldSelect [] items;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				items = CustomFields.List (openConnection);

			// Remembers the selected index so the same position is reselected after the reload.
			// For example, with row 5 selected and 3 rows returned, the index clamps to 2. An
			// empty list gives -1, so nothing is selected.
			int update = 0;
			if (this.lvItems.SelectedIndices.Count > 0)
				update = lvItems.SelectedIndices[0];
			lvItems.Items.Clear();

			foreach (CustomFieldSelect item in items)
			{
				ListViewItem lvi = lvItems.Items.Add(item.Field);
				lvi.Tag = item.FieldID;
			}

			if (update >= lvItems.Items.Count)
				update = lvItems.Items.Count - 1;
			if (update >= 0)
				lvItems.Items[update].Selected = true;

			// Runs after the selection is restored, so the button states match the reloaded list.
			this.EnableDisableButtons();
		}

		protected override void AddObject()
		{
			bool saved;
			using (frmCustomField form = new frmCustomField())
			{
				// The dialog is disposed before any requery; only its Saved flag is carried out of
				// the using block.
				form.ShowDialogForInsert (this, m_oGlobal);
				saved = form.Saved;
			}
			if (saved)
			{	
				Requery();
				this.Changed = true;
			}
		}

		protected override void EditObject()
		{
			bool saved;
			using (frmCustomField form = new frmCustomField())
			{
				// SelectedInt identifies the field of the selected row to edit.
				form.ShowDialogForUpdate (this, m_oGlobal, SelectedInt);
				saved = form.Saved;
			}

			if (saved)
			{
				Requery();
				this.Changed = true;
			}
		}

		protected override void DeleteObject()
		{
			if (StandardMsgs.ConfirmDelete(this))
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection())
					CustomFields.Delete (openConnection, this.SelectedInt);
				// Removes the row locally instead of reloading the whole list.
				this.RemoveSelectedItemAndSelectNextItem();
				this.EnableDisableButtons();
				this.Changed = true;
			}
		}

		protected override void EnableDisableButtons()
		{
			base.EnableDisableButtons ();
			// The move buttons require a non-empty list and Write permission; the click handlers
			// check the selection separately.
			btnMoveUp.Enabled = !IsEmpty && (m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0;
			btnMoveDn.Enabled = !IsEmpty && (m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0;
		}

		protected override void EnableDisableMenuItems()
		{
			base.EnableDisableMenuItems();
			ListViewItem lvi = SelectedItem;
			// When nothing is selected or Write is missing, the menu items are hidden rather than
			// disabled.
			mnuMoveUp.Visible = lvi != null && (m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0;
			mnuMoveDown.Visible = lvi != null && (m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0;
		}

		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			// The buttons can be enabled with no selection, so the handler checks for one here.
			if (lvItems.SelectedItems.Count == 0)
			{
				StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
				return;
			}

			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				CustomFields.MoveUp (openConnection, this.SelectedInt);
			this.Changed = true;
			Requery();
		}

		private void btnMoveDn_Click(object sender, System.EventArgs e)
		{
			if (lvItems.SelectedItems.Count == 0)
			{
				StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
				return;
			}

			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				CustomFields.MoveDown (openConnection, this.SelectedInt);
			this.Changed = true;
			Requery();
		}

		/// <summary> 
		/// Clean up any resources being used.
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
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.btnMoveDn = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.mnuMoveUp = new System.Windows.Forms.MenuItem();
			this.mnuMoveDown = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuMoveUp,
																					 this.mnuMoveDown});
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Field";
			this.columnHeader1.Width = 240;
			// 
			// btnMoveDn
			// 
			this.btnMoveDn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnMoveDn.Enabled = false;
			this.btnMoveDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveDn.Location = new System.Drawing.Point(352, 128);
			this.btnMoveDn.Name = "btnMoveDn";
			this.btnMoveDn.Size = new System.Drawing.Size(96, 24);
			this.btnMoveDn.TabIndex = 6;
			this.btnMoveDn.Text = "Move &Down...";
			this.btnMoveDn.Click += new System.EventHandler(this.btnMoveDn_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnMoveUp.Enabled = false;
			this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveUp.Location = new System.Drawing.Point(352, 96);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(96, 24);
			this.btnMoveUp.TabIndex = 5;
			this.btnMoveUp.Text = "Move &Up...";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Index = 3;
			this.mnuMoveUp.Text = "Move &Up..";
			this.mnuMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Index = 4;
			this.mnuMoveDown.Text = "Move &Down...";
			this.mnuMoveDown.Click += new System.EventHandler(this.btnMoveDn_Click);
			// 
			// ctlCustomFields
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnMoveDn,
																		  this.btnMoveUp,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlCustomFields";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
