/*
 * Passes the caller's connection string, colour and list, delete, update and insert delegates to
 * the embedded grid, then shows itself modally. OK saves through the grid and closes only if no
 * SqlException occurs. Any other close asks about unsaved rows; a failed save or a Cancel answer
 * keeps the window open. Overloads that take a permission set it on the grid before Init.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Dialog that edits a code list in a ctlAxGridXList. OK saves the edits; closing otherwise
	/// asks first when there are unsaved edits. Changed tells the caller that the list was
	/// written, so other screens can reload it.
	/// </summary>
	public class frmListItems : System.Windows.Forms.Form
	{
		protected PrisaTia.ctlAxGridXList ctlGrid;
		protected System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmListItems()
		{
			InitializeComponent();
		}

		public bool Changed
		{
			get { return ctlGrid.Changed; }
		}

		public void ShowDialog(IWin32Window owner, string connectionString,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntDelegate delete,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert, Color color)
		{
			// SetPermission is not called here, so the grid keeps whatever permission it already
			// had. The caption is left empty.
			ctlGrid.Init(connectionString, "", color, list, delete, update, insert);
			ShowDialog(owner);
		}

		public void ShowDialog(IWin32Window owner, string connectionString,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntDelegate delete,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert, Color color,
			string caption, ReadWriteCreateDeleteEnum permission)
		{
			ctlGrid.SetPermission(permission);
			ctlGrid.Init(connectionString, caption, color, list, delete, update, insert);
			ShowDialog(owner);
		}

		public void ShowDialog(IWin32Window owner, string connectionString,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntDelegate delete,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert, Color color,
			string caption, WriteCreateDeleteEnum permission)
		{
			// The cast keeps the numeric value, so this depends on the two enums sharing bit
			// values for write, create and delete. Read is added on top.
			ShowDialog(owner, connectionString, list, delete, update, insert, color, caption, ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)permission);
		}

		/// <summary>
		/// This overload takes a nullable-id delete delegate and a deleteTest delegate. It passes
		/// the WriteCreateDeleteEnum straight to SetPermission without adding Read.
		/// </summary>
		public void ShowDialog(IWin32Window owner, string connectionString,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntNullableIntDelegate delete,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert,
			SqlConnectionIntReturnStringDelegate deleteTest, Color color, string caption, WriteCreateDeleteEnum permission)
		{
			ctlGrid.SetPermission(permission);
			ctlGrid.Init(connectionString, caption, color, list, delete, update, insert, deleteTest);
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				ctlGrid.Save();
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				// Returning here leaves the dialog open with the edits intact, so the user can
				// correct them and try again.
				return;
			}
			// Setting OK before Close makes the Closing handler skip its save prompt, because the
			// edits have just been saved.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void frmListItems_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				return;
			}
			// Committing the row being edited makes it count in GetChanges below.
			ctlGrid.EndCurrentEdit();
			// Only modified and added rows count toward the prompt; rows in the Deleted state are
			// not part of this set.
			bool dirty = ctlGrid.GetChanges(System.Data.DataViewRowState.ModifiedCurrent | System.Data.DataViewRowState.Added).Length > 0;
			// An answer other than Save or Cancel lets the close go on without saving.
			switch (StandardMsgs.SaveChanges(this, dirty))
			{
				case SaveChangesResult.Save:
					try
					{
						ctlGrid.Save();
					}
					catch (SqlException ex)
					{
						StandardMsgs.Err(this, ex.Message, "Save Failed");
						// Cancelling the close keeps the unsaved edits on screen.
						e.Cancel = true;
					}
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlGrid = new PrisaTia.ctlAxGridXList();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlGrid
			// 
			this.ctlGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlGrid.Location = new System.Drawing.Point(8, 8);
			this.ctlGrid.Name = "ctlGrid";
			this.ctlGrid.Size = new System.Drawing.Size(456, 296);
			this.ctlGrid.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(368, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmListItems
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmListItems";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "List Items";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmListItems_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
