/*
 * Shows in/out statuses in a list and lets the user add, edit, delete and reorder them. Every
 * action first changes the stored data and then reloads or adjusts the list. Init must supply the
 * Global before anything opens a connection. Requery rebuilds the list rows from
 * InOutStatuses.List. The move handlers call MoveUp or MoveDown on the selected ID, reload, and
 * then select the row that followed the move. The public Changed flag records that stored statuses
 * were altered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;
using WellaRia;
using PrisaTia;

namespace RalveVelCtls
{
	public class ctlInOutStatuses : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.MenuItem mnuMoveDown;
		private System.Windows.Forms.MenuItem mnuMoveUp;
		
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Set to true by every successful add, edit, delete or move, and never cleared here, so it
		/// reports any change made since the control was created.
		/// </summary>
		public bool Changed=false;
		
		public ctlInOutStatuses()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Must run before Requery or any action, because each one opens its connection through
		/// m_oGlobal.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal=global;
		}
		public void Requery()
		{
			InOutStatus[] rStatuses;
			// The connection is disposed as soon as the array is read, so the list is filled
			// without an open connection.
			using(SqlConnection oConn=m_oGlobal.OpenConnection())
			{
				rStatuses=InOutStatuses.List(oConn);
			}
			lvItems.Items.Clear();
			
			InOutStatusX oInOutStatus;
			ListViewItem lvItem;
			foreach(InOutStatus rStatus in rStatuses)
			{
				oInOutStatus=(InOutStatusX)rStatus;
				lvItem=lvItems.Items.Add(oInOutStatus.Status);
				// The row keeps the status ID in its Tag, and the list text keeps only display
				// values.
				lvItem.Tag=oInOutStatus.StatusID;
				lvItem.SubItems.Add(oInOutStatus.In?"In":"Out");
				// X6 writes the color as uppercase hex padded to six digits, so 255 appears as
				// 0000FF.
				lvItem.SubItems.Add(oInOutStatus.Color.ToString("X6"));
			}
			
			EnableDisableButtons();
		}
		
		
		
		
		protected override void EnableDisableButtons()
		{
			// The move buttons need at least one row and bit value 2 of the permission mask.
			// Either condition being false disables them.
			btnMoveUp.Enabled=(!IsEmpty && (((int)m_iPermission & 2)>0));
			btnMoveDown.Enabled=(!IsEmpty && (((int)m_iPermission & 2)>0));
			base.EnableDisableButtons ();
		}

		protected override void EnableDisableMenuItems()
		{
			ListViewItem lvItem=SelectedItem;
			mnuMoveUp.Visible=lvItem!=null && (((int)m_iPermission & 2)>0);
			mnuMoveDown.Visible=lvItem!=null && (((int)m_iPermission & 2)>0);
			base.EnableDisableMenuItems ();
		}










		#region UI methods***************************************************
		protected override void AddObject()
		{
			bool bSaved;
			
			// The dialog is disposed before Requery runs, and the list is reloaded only when the
			// dialog reports Saved.
			using(frmInOutStatus dlg=new frmInOutStatus())
			{
				dlg.ShowDialogForInsert(this,m_oGlobal);
				bSaved=dlg.Saved;
			}
			if(bSaved)
			{
				Changed=true;
				Requery();
			}
		}
		protected override void EditObject()
		{
			bool bSaved;
			using(frmInOutStatus dlg=new frmInOutStatus())
			{
				dlg.ShowDialogForUpdate(this,m_oGlobal,SelectedInt);
				bSaved=dlg.Saved;
			}
			if(bSaved)
			{
				Changed=true;
				Requery();
			}
		}
		protected override void DeleteObject()
		{
			if(StandardMsgs.ConfirmDelete(this))
			{
				using(SqlConnection oConn=m_oGlobal.OpenConnection())
				{
					InOutStatuses.Delete(oConn, SelectedInt);
				}
				
				// After a delete the list is updated in place rather than reloaded, so the
				// neighbouring row is selected without a database round trip.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
				Changed=true;
			}
		}
		#endregion





		#region Dispose***********************************************
		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}
		#endregion




		#region Windows UI code******************************************************
		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.mnuMoveDown = new System.Windows.Forms.MenuItem();
			this.mnuMoveUp = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2,
																					  this.columnHeader3});
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuMoveDown,
																					 this.mnuMoveUp});
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Status";
			this.columnHeader1.Width = 144;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "In/Out";
			this.columnHeader2.Width = 56;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Color Code";
			this.columnHeader3.Width = 104;
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveDown.Location = new System.Drawing.Point(352, 128);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(96, 23);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.Text = "Move &Down";
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveUp.Location = new System.Drawing.Point(352, 96);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(96, 23);
			this.btnMoveUp.TabIndex = 4;
			this.btnMoveUp.Text = "Move &Up";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Index = 3;
			this.mnuMoveDown.Text = "Move Up&...";
			this.mnuMoveDown.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Index = 4;
			this.mnuMoveUp.Text = "Move &Down...";
			this.mnuMoveUp.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// ctlInOutStatuses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnMoveUp,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1,
																		  this.btnMoveDown});
			this.Name = "ctlInOutStatuses";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			using(SqlConnection oConn=m_oGlobal.OpenConnection())
			{
				InOutStatuses.MoveUp(oConn, SelectedInt);
			}
			
			// The target index is taken before Requery because Requery clears the list and its
			// selection. Selecting row 0 and moving up keeps the index at 0.
			int iNextSelected=SelectedIndex-1;
			if(iNextSelected<0)
				iNextSelected=0;
			Requery();
			Changed=true;
			if(lvItems.Items.Count>0)
				lvItems.Items[iNextSelected].Selected=true;
		}
		private void btnMoveDown_Click(object sender, System.EventArgs e)
		{
			using(SqlConnection oConn=m_oGlobal.OpenConnection())
			{
				InOutStatuses.MoveDown(oConn, SelectedInt);
			}
			
			// The index is clamped to the last row. With 5 rows and row 4 selected, 5 becomes 4.
			int iNextSelected=SelectedIndex+1;
			if(iNextSelected>=lvItems.Items.Count)
				iNextSelected=lvItems.Items.Count-1;
			Requery();
			Changed=true;
			if(iNextSelected<lvItems.Items.Count)
				lvItems.Items[iNextSelected].Selected=true;
		}
	}
}
