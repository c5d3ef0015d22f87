/*
 * Shows the leave limits of one plan in a list view and lets the user edit a limit in a dialog or
 * clear it on a worker thread, reloading the list after either change. Init must run before any
 * Requery, because Requery opens its connection through the stored Global. Requery(int) stores the
 * plan and reloads, and every later reload reuses that plan. A reload keeps the selected row by
 * its index. The public Changed flag is raised whenever an edit or removal happens, so the host
 * can tell that something was saved.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlTypes;
using QuaroTo;
using WellaRia;
using PrisaTia;
using System.Data.SqlClient;
using System.Threading;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for PrivaFen.
	/// </summary>
	public class ctlLeaveLimits: System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		/// <summary>
		/// Set by Init; supplies the connection and connection string for every database call here.
		/// </summary>
		private Global m_oGlobal;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnRemoveLimit;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Plan whose limits are listed; stays at zero until Requery(int) sets it.
		/// </summary>
		private int m_iPlanID;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Has anything changed in this control?
        /// 
        /// Is set to false and then becomes true whenever the control makes a change.
        /// </summary>
		public bool Changed =false;

		public ctlLeaveLimits()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Rebuilds the context menu's item visibility each time it opens, since the selection
			// may have changed since the last popup.
			contextMenu1.Popup+=new EventHandler(this.EnableDisableMenuItems);
		}

		public void Init(Global global)
		{
			m_oGlobal=global;
		}
		public void Requery(int planID)
		{
			m_iPlanID=planID;
			Requery();
		}
		public void Requery()
		{
			LeaveLimitSelect[] limits;
			using(SqlConnection conn=m_oGlobal.OpenConnection())
			{
				limits=LeaveLimits.List(conn,m_iPlanID);
			}

			// The index is captured before Clear, which drops the selection; with nothing selected
			// it is zero, so the first row gets selected.
			int offset;
			if(this.listView1.SelectedIndices.Count>0)
				offset=this.listView1.SelectedIndices[0];
			else
				offset=0;

			// One error has kept showing up on the ApexLeave error log lately.
			// ==========================================================================
			// System.InvalidOperationException: Cannot change ListViewItems in ListView if its owner is not in the same thread.
			// at System.Windows.Forms.Control.WaitForWaitHandle(WaitHandle waitHandle)
			// at System.Windows.Forms.Control.MarshaledInvoke(Control caller, Delegate method, Object[] args, Boolean synchronous)
			// at System.Windows.Forms.Control.Invoke(Delegate method, Object[] args)
			// at System.Windows.Forms.ListView.ItemsCollection.get_Count()
			// at System.Collections.CollectionBase.InnerList_CollectionChanged(Object sender,
			// CollectionChangeEventArgs e) +51
			// ==========================================================================
			// To diagnose the situation, let's throw an exception here
			// if we're accessing the ListView control on the wrong thread.
			if(this.listView1.InvokeRequired)
				throw new ApplicationException("Invoke required.");

			// To protect against extreme lagginess in updating this control,
			// suspend layout while we Clear and refill it.
			this.listView1.SuspendLayout();
			try
			{
				this.listView1.Items.Clear();
				// Counting offset down picks the row at the old index: with offset 2, rows 0 and 1
				// see 2 and 1, row 2 sees 0 and is selected, and later rows see negatives. If the
				// list shrank below the old index, no row is selected.
				for(int i=0;i<limits.Length;i++)
				{
					LeaveLimitSelect limit=limits[i];
					ListViewItem lvItem=this.listView1.Items.Add(limit.Type);
					// The whole LeaveLimitSelect is kept in Tag so SelectedLimit can read the type
					// and limit back without a query.
					lvItem.Tag=limit;
					lvItem.SubItems.Add(limit.Description);
					if(offset==0)
						lvItem.Selected=true;
					offset--;
				}
				EnableDisableMenuItems();
			}
			finally
			{
				// In finally so layout resumes even if filling the list throws.
				this.listView1.ResumeLayout();
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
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
			this.label1 = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnRemoveLimit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(488, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Limits on Accumulated Unused Leave";
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeader1,
																						 this.columnHeader2});
			this.listView1.ContextMenu = this.contextMenu1;
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(0, 16);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(488, 112);
			this.listView1.TabIndex = 2;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Type of Leave";
			this.columnHeader1.Width = 180;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Limit";
			this.columnHeader2.Width = 280;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1,
																						 this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "&Edit...";
			this.menuItem1.Click += new System.EventHandler(this.EditRow);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "&Remove Limit";
			this.menuItem2.Click += new System.EventHandler(this.RemoveLimitOnRow);
			// 
			// btnEdit
			// 
			this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnEdit.Location = new System.Drawing.Point(496, 16);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(96, 24);
			this.btnEdit.TabIndex = 4;
			this.btnEdit.Text = "&Edit...";
			this.btnEdit.Click += new System.EventHandler(this.EditRow);
			// 
			// btnRemoveLimit
			// 
			this.btnRemoveLimit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveLimit.Location = new System.Drawing.Point(496, 48);
			this.btnRemoveLimit.Name = "btnRemoveLimit";
			this.btnRemoveLimit.Size = new System.Drawing.Size(96, 24);
			this.btnRemoveLimit.TabIndex = 5;
			this.btnRemoveLimit.Text = "&Remove Limit";
			this.btnRemoveLimit.Click += new System.EventHandler(this.RemoveLimitOnRow);
			// 
			// ctlLeaveLimits
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnRemoveLimit,
																		  this.btnEdit,
																		  this.label1,
																		  this.listView1});
			this.Name = "ctlLeaveLimits";
			this.Size = new System.Drawing.Size(592, 128);
			this.ResumeLayout(false);

		}
		#endregion

		private void EditRow(object sender, System.EventArgs e)
		{
			if(this.listView1.SelectedItems.Count==0)
			{
				StandardMsgs.Inform(this,"Nothing is selected to edit. Select something and try again.","Nothing Selected");
				return;
			}
			// MultiSelect is off, so the first selected item is the only one.
			this.EditRow(this.SelectedLimit.TypeID);
		}

		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.listView1.SelectedItems.Count==0)
				return;
			this.EditRow(this.SelectedLimit.TypeID);
		}

		private void EditRow(int typeID)
		{
			using(frmLeaveLimit frm=new frmLeaveLimit())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPlanID,typeID);
				// Reloads and marks the control changed only when the dialog reports that the
				// limit or carryover was changed.
				if(frm.ChangedLimit || frm.ChangedCarryover)
				{
					this.Changed=true;
					this.Requery();
				}
			}
		}

		/// <summary>
		/// True when the list has no rows, whether or not one is selected.
		/// </summary>
		public bool IsEmpty
		{
			get{return this.listView1.Items.Count==0;}
		}

		private void RemoveLimitOnRow(object sender, System.EventArgs e)
		{
			if(this.listView1.SelectedItems.Count==0)
			{
				StandardMsgs.Inform(this,"Nothing is selected. Select something and try again.","Nothing Selected");
				return;
			}

			LeaveLimitSelect sel=this.SelectedLimit;
			// A null MaxSeconds means the type has no limit, so there is nothing to clear.
			if(sel.MaxSeconds.IsNull)
			{
				StandardMsgs.Inform(this,sel.Type+" is not currently limited.","Already Unlimited");
				return;
			}

			this.Changed=true;
			this.RemoveLimitOnRow(sel.TypeID);
		}

		/// <summary>
		/// Precondition: at least one row is selected, or indexing SelectedItems throws; every
		/// caller checks the count first.
		/// </summary>
		private LeaveLimitSelect SelectedLimit
		{
			get
			{
				return (LeaveLimitSelect) this.listView1.SelectedItems[0].Tag;
			}
		}

		private void RemoveLimitOnRow(int typeID)
		{
			// Clearing runs on its own thread with a separate connection built from the connection
			// string, so the UI thread only waits on it.
			ClearLimitAsync oAsync=new ClearLimitAsync(m_oGlobal.ConnectionString,m_iPlanID,typeID);
			ThreadStart oStart=new ThreadStart(oAsync.Save);
			Thread oThread=new Thread(oStart);
			oThread.Start();
			// Waits at most 750 milliseconds; quick saves finish without the busy dialog, and
			// longer ones hand the thread to it.
			oThread.Join(new TimeSpan(0, 0, 0, 0, 750));
			if(oThread.IsAlive)
			{
				using(frmBusy2 frm=new frmBusy2())
				{
					frm.ShowDialog(this,oAsync,oThread,"Recalculating leave...","Recalculating leave for ");
				}
			}

			// A failure on the worker is stored rather than thrown there, and is rethrown here on
			// the UI thread with the original as inner exception.
			if(oAsync.Exception!=null)
				throw new ApplicationException(oAsync.Exception.Message, oAsync.Exception);

			if(oAsync.Cancel)
				return;

			// Reloading happens here, on the UI thread, because Requery throws when the list view
			// needs Invoke.
			this.Changed=true;
			this.Requery();
		}

		protected virtual void EnableDisableButtons()
		{
			// Goes by whether the list has rows, while the selection handler below goes by whether
			// a row is selected.
			btnEdit.Enabled=!this.IsEmpty;
			btnRemoveLimit.Enabled=!this.IsEmpty;
		}

		private void EnableDisableMenuItems(object sender, System.EventArgs e)
		{
			this.EnableDisableMenuItems();
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.listView1.SelectedItems.Count==0)
			{
				this.btnEdit.Enabled=false;
				this.btnRemoveLimit.Enabled=false;
			}
			else
			{
				this.btnEdit.Enabled=true;
				this.btnRemoveLimit.Enabled=true;
			}
		}

		protected virtual void EnableDisableMenuItems()
		{
			bool bHasSelection=(this.listView1.SelectedItems.Count > 0);
			// Menu items are hidden rather than disabled when nothing is selected.
			this.menuItem1.Visible=bHasSelection;
			this.menuItem2.Visible=bHasSelection;
		}
	}
}
