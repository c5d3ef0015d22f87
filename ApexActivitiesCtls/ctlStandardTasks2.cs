using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PrisaTia;
using WellaRia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// A sibling of ctlStandardTasks.  That one was an editor of StandardTasks, with 4 buttons
	/// and standard edit/delete/insert capabilities.  This one has a radio check that applies to
	/// every item in the list, so you can quickly make a new task by checking "All" or "None",
	/// and then uncheck the special ones which don't go to every task.  It will have "Check All" and
	/// "Uncheck All" buttons.
	/// </summary>
	public class ctlStandardTasks2 : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.Button btnCheckAll;
		public System.Windows.Forms.Button btnUncheckAll;
		private System.Windows.Forms.ColumnHeader colTask;
		private System.Windows.Forms.ColumnHeader colOwner;
		private System.Windows.Forms.ColumnHeader colDue;
		private QuaroTo.Global m_oGlobal;
		private bool m_fSubscribed = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// While this is null, checking any task first asks the user to identify themselves.
		/// </summary>
		private WelleFen.NullableInt m_oUserID; // caches result of the current user person lookup
		private int m_iUncheckIndex;

		// Gets whether an item is checked -----------------------------------
		public bool IsItemChecked() {
			return (lvItems.CheckedItems.Count > 0);
		}

		public int UserID {
			get { return m_oUserID.ID; }
		}

		// Instance Initialization --------------------------------------------
		public ctlStandardTasks2()
		{

			InitializeComponent();
		}

		/// <summary>
		/// Call this before any check or requery, since both use m_oGlobal and m_oUserID. It may
		/// run each time the control is shown. The user lookup and the list refresh both happen
		/// every time, but the subscription is made only once.
		/// </summary>
		public void InitAndRequery(QuaroTo.Global global) {
			m_oGlobal = global;

			// This control might be made invisible and visible several times by the containing
			// control.  We just want to subscribe the one time.

			if (!m_fSubscribed) {
				m_oGlobal.Syncs.StandardTasksSync.Subscribe(new WelleFen.VoidDelegate(RequeryList));
				m_fSubscribed = true;
			}
			using (System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection()) {
				// The user lookup and the list load share one open connection.
				m_oUserID = Permissions.GetCurrentUserPersonID(conn);
				RequeryList(conn);
			}
		}

		public void RequeryList() {
			StandardTaskSelect[] tasks;
			using (System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection()) {
				tasks = StandardTasks.List(conn);
			}
			RequeryList(tasks);
		}

		public void RequeryList(System.Data.SqlClient.SqlConnection openConnection) {
			StandardTaskSelect[] tasks = StandardTasks.List(openConnection);
			RequeryList(tasks);
		}

		/// <summary>
		/// Unlike ctlStandardTasks, the Tag here holds the whole StandardTaskSelect, so
		/// GetCheckedItems can return the objects. Checks survive a requery by TaskID. For example,
		/// if tasks 3 and 7 are checked and both are still listed afterwards, they stay checked. A
		/// checked task that is no longer listed simply drops out.
		/// </summary>
		private void RequeryList(StandardTaskSelect[] tasks) {

			// Before we requery, we save our checkmarks as an ArrayList of taskIDs, sorted
			// so we can binary search it.

			ArrayList checkedTaskIDs = GetCheckedItemsAsArrayList();

			// Now we repopulate the list, requerying all the StandardTasks

			lvItems.Items.Clear();
			ListViewItem lvi;
			foreach (StandardTaskSelect task in tasks) {
				lvi = lvItems.Items.Add(task.Task);
				lvi.Tag = task;
				lvi.SubItems.Add(task.OwnerText);
				lvi.SubItems.Add(task.DueText);

				// And finally, we setting the checks for each again, using the binary search array:
				if (checkedTaskIDs.BinarySearch(task.TaskID) >= 0) {
					lvi.Checked = true;
				}
			}
		}

		// Set up an arraylist with all of the checked taskIDs.  It is sorted numerically, so we
		// can binarysearch it, which is useful for checking them off again after the list has been
		// requeried and recreated
		private ArrayList GetCheckedItemsAsArrayList() {
			ArrayList checkedTaskIDs = new ArrayList();
			StandardTaskSelect task;
			foreach (ListViewItem lvi in lvItems.CheckedItems) {
				task = (StandardTaskSelect)lvi.Tag;
				checkedTaskIDs.Add(task.TaskID);	// Boxing creates a value-type snapshot of taskID
			}
			// Without this sort, the BinarySearch in RequeryList would give meaningless results.
			checkedTaskIDs.Sort();
			return checkedTaskIDs;
		}

		public StandardTaskSelect[] GetCheckedItems() {
			ArrayList checkedTasks = new ArrayList();
			StandardTaskSelect task;
			foreach (ListViewItem lvi in lvItems.CheckedItems) {
				task = (StandardTaskSelect)lvi.Tag;
				checkedTasks.Add(task);
			}
			// Returns an empty array when nothing is checked.
			return (StandardTaskSelect[])checkedTasks.ToArray(typeof(StandardTaskSelect));
		}

		/// <summary>
		/// The second test is needed because the identify dialog may end without identifying the
		/// user. In that case nothing is checked.
		/// </summary>
		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			if (m_oUserID.IsNull) {
				SetUserID();
			}
			if (!m_oUserID.IsNull) {
				SetAll(true);
			}
		}

		private void btnUncheckAll_Click(object sender, System.EventArgs e)
		{
			SetAll(false);
		}
		
		/// <summary>
		/// Setting Checked raises ItemCheck for each item. Unchecking is never blocked, so Uncheck
		/// All needs no identification.
		/// </summary>
		private void SetAll(bool check) {
			foreach (ListViewItem li in lvItems.Items) {
				li.Checked = check;
			}
		}
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// Clean up any resources being used.
			if (disposing) {
				// Unsubscribe only if InitAndRequery actually subscribed.
				if (m_oGlobal != null && m_fSubscribed) {
					m_oGlobal.Syncs.StandardTasksSync.Unsubscribe(new WelleFen.VoidDelegate(RequeryList));
				}
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.lvItems = new System.Windows.Forms.ListView();
			this.colTask = new System.Windows.Forms.ColumnHeader();
			this.colOwner = new System.Windows.Forms.ColumnHeader();
			this.colDue = new System.Windows.Forms.ColumnHeader();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.btnUncheckAll = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.lvItems.CheckBoxes = true;
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colTask,
																					  this.colOwner,
																					  this.colDue});
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(360, 320);
			this.lvItems.TabIndex = 2;
			this.lvItems.View = System.Windows.Forms. View.Details;
			this.lvItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvItems_ItemCheck);
			// 
			// colTask
			// 
			this.colTask.Text = "Task";
			this.colTask.Width = 240;
			// 
			// colOwner
			// 
			this.colOwner.Text = "Owner";
			this.colOwner.Width = 180;
			// 
			// colDue
			// 
			this.colDue.Text = "Due";
			this.colDue.Width = 180;
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnCheckAll.FlatStyle = System.Windows.Forms. FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(368, 0);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAll.TabIndex = 3;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnUncheckAll.FlatStyle = System.Windows.Forms. FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point(368, 32);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAll.TabIndex = 4;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ctlStandardTasks2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnUncheckAll,
																		  this.btnCheckAll,
																		  this.lvItems});
			this.Name = "ctlStandardTasks2";
			this.Size = new System.Drawing.Size(464, 320);
			this.ResumeLayout(false);

		}
		#endregion
		#region Control event handlers

		private void ctlCategoryID_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			RequeryList();
		}
		#endregion Control event handlers

		private void SetUserID() {
			DialogResult dr = StandardMsgs.Ask(this.ParentForm, "The system could not match your current logon to your employee record. You cannot create tasks until you identify yourself. Would you like to identify yourself?", "System Could not Identify You");
			if (dr == DialogResult.Yes) {
				using (frmIDEmployee frm = new frmIDEmployee()) {
					frm.ShowDialog(this.ParentForm, m_oGlobal, m_oUserID);
				}
			}
		}

		/// <summary>
		/// Only a change to Checked is intercepted. Unchecking always passes through.
		/// </summary>
		private void lvItems_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (m_oUserID.IsNull) {
				if (e.NewValue == CheckState.Checked) {
					SetUserID();
					if (m_oUserID.IsNull) {
						m_iUncheckIndex = e.Index;

						// You are here because the item could not be checked because the user has not
						// identified him or herself.  When you enable the timer next line, the timer event
						// will be raised when the handler is done processing the ItemCheck event we are working on.
						// Since we cannot uncheck a lvitem for item-check, we have the timer do it after the 
						// item-check event has finished.
						timer1.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// The Tick runs after the ItemCheck handler has returned, so the uncheck is no longer
		/// rejected. Disabling the timer first makes it fire once. The uncheck raises ItemCheck
		/// again with NewValue Unchecked, which the handler ignores.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (this.lvItems.InvokeRequired) {
				throw new System.ApplicationException("Invoke required.");
			}
			timer1.Enabled = false;
			lvItems.Items[m_iUncheckIndex].Checked = false;
		}

	}
}
