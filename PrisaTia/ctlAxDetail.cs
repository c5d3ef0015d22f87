/*
 * Hosts the list inherited from ctlAxDetailBase beside Add, Edit and Delete buttons and a context
 * menu whose items share the buttons' click handlers. Button states are recomputed from
 * m_iPermission and the list's selection whenever the permission, the selection or a delete
 * changes them. The menu copies those states each time it pops up. DeleteWithReplacement runs a
 * delete on one open connection: it asks deleteTest what still uses the item, then either confirms
 * a plain delete or shows frmReplace to move those records to another item or to inactivate it.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// A list with Add, Edit and Delete buttons and the same three on a context menu. Subclasses
	/// fill the list in Requery and do the work in AddObject, EditObject and DeleteObject; the
	/// buttons follow the permission and the selection.
	/// </summary>
	public class ctlAxDetail : ctlAxDetailBase
	{
		protected System.Windows.Forms.Button btnAdd;
		protected System.Windows.Forms.Button btnEdit;
		protected System.Windows.Forms.Button btnDelete;
		protected System.Windows.Forms.ContextMenu mnuItems;
		protected System.Windows.Forms.MenuItem mnuAdd;
		protected System.Windows.Forms.MenuItem mnuEdit;
		protected System.Windows.Forms.MenuItem mnuDelete;

		public ctlAxDetail()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Empty here; subclasses fill the list.
		/// </summary>
		public virtual void Requery()
		{
		}

		protected virtual void AddObject()
		{
			// Runs only when a subclass does not override it; it tells the user instead of adding
			// anything.
			StandardMsgs.Inform("Override AddObject in your inherited control to open a form that adds the new object.", "Not Implemented");
		}

		protected virtual void DeleteObject()
		{
			StandardMsgs.Inform("Override DeleteObject in your inherited control to delete the selected object.", "Not Implemented");
		}

		public override void SetPermission(ReadWriteCreateDeleteEnum permission)
		{
			base.SetPermission(permission);
			// Runs after the base stores the permission, so the buttons reflect the new flags.
			EnableDisableButtons();
		}

		/// <summary>
		/// Add needs the create right; Edit needs a selection; Delete needs both the delete right
		/// and a selection.
		/// </summary>
		protected override void EnableDisableButtons()
		{
			bool selected = this.SelectedItem != null;
			btnAdd.Enabled = (m_iPermission & ReadWriteCreateDeleteEnum.Create) != 0;
			// Edit also needs the read flag, not only a selection.
			btnEdit.Enabled = selected && (m_iPermission & ReadWriteCreateDeleteEnum.Read) != 0;
			btnDelete.Enabled = selected && (m_iPermission & ReadWriteCreateDeleteEnum.Delete) != 0;
		}

		protected virtual void EnableDisableMenuItems()
		{
			// Copies the buttons instead of recomputing, so the menu matches them as of the last
			// EnableDisableButtons call.
			mnuAdd.Enabled = btnAdd.Enabled;
			mnuEdit.Enabled = btnEdit.Enabled;
			mnuDelete.Enabled = btnDelete.Enabled;
		}

		/// <summary>
		/// Deletes the item after asking. When deleteTest reports records that still use it, the
		/// user picks another item to move them to, or inactivates the item where that is offered.
		/// Returns true when the item was deleted or inactivated.
		/// </summary>
		protected bool DeleteSelectedObject(string objectName, IListItem item, string connectionString,
			SqlConnectionIntReturnStringDelegate deleteTest, SqlConnectionIntNullableIntDelegate delete,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntDelegate inactivate)
		{
			bool done = DeleteWithReplacement(this, objectName, item, connectionString, deleteTest, delete, list, inactivate);
			if (done)
			{
				// Runs only on success: the item leaves the list, the next one is selected, and
				// the buttons follow that new selection.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
			}
			return done;
		}

		internal static bool DeleteWithReplacement(IWin32Window owner, string objectName, IListItem item, string connectionString,
			SqlConnectionIntReturnStringDelegate deleteTest, SqlConnectionIntNullableIntDelegate delete,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntDelegate inactivate)
		{
			// One connection serves the test, the list, and the delete or inactivate; it is closed
			// when the using block ends, including on the early returns.
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				// Without a deleteTest the string is empty, which takes the plain
				// confirm-and-delete path.
				string orphans = deleteTest == null ? "" : deleteTest(connection, item.Key);
				if (orphans == null || orphans.Length == 0)
				{
					if (!StandardMsgs.ConfirmDelete(owner, objectName + " \"" + item.Text + "\""))
					{
						return false;
					}
					// NullableInt.Null as the third argument means no records are moved.
					delete(connection, item.Key, NullableInt.Null);
					return true;
				}

				System.Collections.ArrayList others = new System.Collections.ArrayList();
				foreach (IListItem other in list(connection))
				{
					// The item being deleted is left out by Key, so it cannot be picked as its own
					// replacement.
					if (other.Key != item.Key)
					{
						others.Add(other);
					}
				}
				// Inactivate is offered only when an inactivate delegate was passed, so the Ignore
				// branch below is reached only then.
				using (frmReplace dlg = new frmReplace(objectName, item.Text, orphans, (IListItem[])others.ToArray(typeof(IListItem)), inactivate != null))
				{
					DialogResult result = dlg.ShowDialog(owner);
					if (result == DialogResult.Ignore)
					{
						inactivate(connection, item.Key);
						return true;
					}
					// Cancel, Escape or closing the window ends without any change.
					if (result != DialogResult.OK)
					{
						return false;
					}
					// Reached only through Move and Delete, which is enabled only once a
					// replacement is selected.
					delete(connection, item.Key, new NullableInt(dlg.Replacement.Key));
					return true;
				}
			}
		}

		/// <summary>
		/// Asks which item takes over the records that still use the one being deleted.
		/// </summary>
		private class frmReplace : Form
		{
			private ComboBox cboReplacement = new ComboBox();
			/// <summary>
			/// Kept in the same order as the combo box entries, so SelectedIndex indexes this
			/// array.
			/// </summary>
			private IListItem[] m_oItems;

			public frmReplace(string objectName, string text, string orphans, IListItem[] items, bool canInactivate)
			{
				m_oItems = items;
				this.Text = "Delete " + objectName;
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.ClientSize = new Size(360, 168);

				Label label = new Label();
				label.Location = new Point(8, 8);
				label.Size = new Size(344, 72);
				label.Text = "\"" + text + "\" is still used: " + orphans + "\r\nMove those records to:";

				cboReplacement.DropDownStyle = ComboBoxStyle.DropDownList;
				cboReplacement.Location = new Point(8, 88);
				cboReplacement.Size = new Size(344, 21);
				foreach (IListItem item in items)
				{
					cboReplacement.Items.Add(item.Text);
				}

				Button btnDelete = new Button();
				btnDelete.Text = "&Move and Delete";
				btnDelete.Location = new Point(8, 128);
				btnDelete.Size = new Size(112, 24);
				btnDelete.DialogResult = DialogResult.OK;
				btnDelete.Enabled = false;
				// Keeps Move and Delete disabled until an entry is chosen; when there are no other
				// items it stays disabled.
				cboReplacement.SelectedIndexChanged += delegate { btnDelete.Enabled = cboReplacement.SelectedIndex >= 0; };

				Button btnInactivate = new Button();
				btnInactivate.Text = "&Inactivate";
				btnInactivate.Location = new Point(128, 128);
				btnInactivate.Size = new Size(104, 24);
				btnInactivate.DialogResult = DialogResult.Ignore;
				btnInactivate.Visible = canInactivate;

				Button btnCancel = new Button();
				btnCancel.Text = "Cancel";
				btnCancel.Location = new Point(240, 128);
				btnCancel.Size = new Size(112, 24);
				btnCancel.DialogResult = DialogResult.Cancel;

				// Escape gives DialogResult.Cancel.
				this.CancelButton = btnCancel;
				this.Controls.AddRange(new Control[] { label, cboReplacement, btnDelete, btnInactivate, btnCancel });
			}

			public IListItem Replacement
			{
				// Valid only after a selection; DeleteWithReplacement reads it once the dialog
				// returns OK.
				get { return m_oItems[cboReplacement.SelectedIndex]; }
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			AddObject();
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			// The menu items reuse this handler, so a menu choice gets the same selection check.
			if (VerifySomethingIsSelected())
			{
				EditObject();
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (VerifySomethingIsSelected())
			{
				DeleteObject();
				// Refreshed after DeleteObject because a subclass may have changed the list or the
				// selection.
				EnableDisableButtons();
			}
		}

		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableDisableButtons();
		}

		private void mnuItems_Popup(object sender, System.EventArgs e)
		{
			EnableDisableMenuItems();
		}

		#region Component Designer generated code
		/// <summary>
		/// Wires the inherited lvItems to the context menu and to lvItems_SelectedIndexChanged, and
		/// points each menu item at the matching button's handler; Edit and Delete start disabled
		/// until EnableDisableButtons runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.mnuItems = new System.Windows.Forms.ContextMenu();
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.ContextMenu = this.mnuItems;
			this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAdd.Location = new System.Drawing.Point(352, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 24);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add...";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnEdit.Enabled = false;
			this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnEdit.Location = new System.Drawing.Point(352, 32);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(96, 24);
			this.btnEdit.TabIndex = 2;
			this.btnEdit.Text = "&Edit...";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnDelete.Enabled = false;
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelete.Location = new System.Drawing.Point(352, 64);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuAdd,
																					 this.mnuEdit,
																					 this.mnuDelete});
			this.mnuItems.Popup += new System.EventHandler(this.mnuItems_Popup);
			// 
			// mnuAdd
			// 
			this.mnuAdd.Index = 0;
			this.mnuAdd.Text = "&Add...";
			this.mnuAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.Text = "&Edit...";
			this.mnuEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 2;
			this.mnuDelete.Text = "&Delete";
			this.mnuDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// ctlAxDetail
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnAdd,
																		  this.btnEdit,
																		  this.btnDelete});
			this.Name = "ctlAxDetail";
			this.Size = new System.Drawing.Size(448, 296);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
