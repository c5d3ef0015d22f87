/*
 * Shows the standard tasks in the inherited list view and lets the user add, edit and delete them.
 * Init must run first: it stores the global object that opens connections and subscribes
 * RequeryList to the standard-tasks sync. RequeryList reads every task over a short-lived
 * connection, rebuilds the rows and then refreshes the button states. Dispose removes the
 * subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PrisaTia;
using WellaRia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// Summary description for ctlStandardTasks.
	/// </summary>
	public class ctlStandardTasks : ctlAxDetail
	{
		// Instance Members -----------------------------------------------
		#region ctlStandardTasks InstMembers

		private QuaroTo.Global m_oGlobal;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		
		#endregion
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Instance Initialization ----------------------------------------
		#region ctlStandardTasks Inst Initialization

		public ctlStandardTasks()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Must be called before any method that uses m_oGlobal, because those calls would fail on
		/// a null field.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.StandardTasksSync.Subscribe(new WelleFen.VoidDelegate(RequeryList));
		}

		public void RequeryList() {
			StandardTaskSelect[] tasks;
			using (System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection()) {
				tasks = StandardTasks.List(conn);
			}
			// The connection is disposed before the view is rebuilt, so it is not held open during
			// UI work.
			RequeryList(tasks);
		}

		private void RequeryList(StandardTaskSelect[] tasks) {
			// Clear also drops the current selection, which is why the button states are
			// recomputed at the end.
			lvItems.Items.Clear();
			ListViewItem lvi;
			foreach (StandardTaskSelect task in tasks) {
				lvi = lvItems.Items.Add(task.Task);
				// Only the task's ID is kept on each row, in Tag, rather than in a visible column.
				lvi.Tag = task.TaskID;
				lvi.SubItems.Add(task.OwnerText);
				lvi.SubItems.Add(task.DueText);
			}
			EnableDisableButtons();
		}
		
		#endregion

		// Run-Time Behavior ----------------------------------------------
		#region ctlStandardTasks Run-Time Behavior

		protected override void AddObject() {
			using (frmStandardTask frm = new frmStandardTask()) {
				frm.ShowDialogForInsert(this.Parent, m_oGlobal);
			}
		}

		protected override void EditObject() {
			using (frmStandardTask frm = new frmStandardTask()) {
				frm.ShowDialogForUpdate(this.Parent, m_oGlobal, this.SelectedInt);
			}
		}

		protected override void DeleteObject() {
			if (StandardMsgs.ConfirmDelete(this)) {
				using (System.Data.SqlClient.SqlConnection conn = m_oGlobal.OpenConnection()) {
					StandardTasks.Delete(conn, this.SelectedInt);
				}
				// The row is removed locally first, so the list updates before the sync is told of
				// the change through this control's own refresh delegate.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
				m_oGlobal.Syncs.StandardTasksSync.Requery(new WelleFen.VoidDelegate(RequeryList));
			}
		}
		protected override void Dispose( bool disposing )
		{
			// Remove subscriptions:
			if (disposing) {
				// Init may never have run, so m_oGlobal can still be null here.
				if (m_oGlobal != null) {
					m_oGlobal.Syncs.StandardTasksSync.Unsubscribe(new WelleFen.VoidDelegate(RequeryList));
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2,
																					  this.columnHeader3});
			this.lvItems.Size = new System.Drawing.Size(368, 296);
			this.lvItems.TabIndex = 3;
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(376, 64);
			this.btnDelete.TabIndex = 6;
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(376, 32);
			this.btnEdit.TabIndex = 5;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(376, 0);
			this.btnAdd.TabIndex = 4;
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Size = new System.Drawing.Size(368, 264);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Task";
			this.columnHeader1.Width = 360;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Default Owner";
			this.columnHeader2.Width = 180;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Default Due Date";
			this.columnHeader3.Width = 180;
			// 
			// ctlStandardTasks
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlStandardTasks";
			this.Size = new System.Drawing.Size(472, 296);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Control event handlers

		private void ctlCategoryID_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			RequeryList();
		}
		#endregion Control event handlers

	}	// End of ctlStandardTasks
}
