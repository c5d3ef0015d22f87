/*
 * Shows the tasks matched by a filter in a list view whose columns come from a flag mask, and
 * keeps that list current. Init must run first: it builds the column headers and subscribes
 * Requery to TasksSync, and Dispose removes that subscription. The host then passes a filter
 * through Requery(filter, title). Any later TasksSync.Requery, including the one this control
 * raises after a delete, reloads the list with the stored filter. Add and Edit open a non-modal
 * frmTask under the host's MDI parent.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// List of tasks (one row per task occurrence) for a TaskFilter, with the columns chosen by a
	/// TaskColumnEnum mask. Add and Edit open frmTask; Delete removes the task. The list follows
	/// TasksSync. OK raises ClickedOK for the host window.
	/// </summary>
	public class ctlTasksX : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		protected QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Flag mask of optional columns; Init and RequeryList both test it in the same order, Due
		/// through Created, so each row's values line up with the headers.
		/// </summary>
		private TaskColumnEnum m_iColumns;
		private TaskFilter m_oFilter;
		/// <summary>
		/// Kept so Dispose can unsubscribe the same delegate instance that Init subscribed; it
		/// stays null until Init runs.
		/// </summary>
		private VoidDelegate m_fnRequery;

		public event EventHandler ClickedOK;

		public ctlTasksX()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global, TaskColumnEnum columns)
		{
			m_oGlobal = global;
			m_iColumns = columns;
			lvItems.Columns.Clear();
			lvItems.Columns.Add("Task", 240, HorizontalAlignment.Left);
			// The header order here must match the order in which RequeryList adds values. For
			// example, Due | Owner gives the headers Task, Due, Owner and three values per row.
			foreach (TaskColumnEnum column in new TaskColumnEnum[] {TaskColumnEnum.Due, TaskColumnEnum.Completed, TaskColumnEnum.Owner, TaskColumnEnum.Regarding, TaskColumnEnum.EmployeeNumber, TaskColumnEnum.Creator, TaskColumnEnum.Created})
			{
				if ((columns & column) != 0)
					lvItems.Columns.Add(column == TaskColumnEnum.EmployeeNumber ? "Employee Number" : column.ToString(), 96, HorizontalAlignment.Left);
			}
			m_fnRequery = new VoidDelegate(Requery);
			m_oGlobal.Syncs.TasksSync.Subscribe(m_fnRequery);
		}

		public void Requery(TaskFilter filter, string title)
		{
			m_oFilter = filter;
			RequeryList();
		}

		public override void Requery()
		{
			RequeryList();
		}

		private void RequeryList()
		{
			// Nothing is loaded until the host supplies a filter, so sync notifications before
			// then leave the list as it is.
			if (m_oFilter == null)
				return;
			TaskMerge[] tasks;
			// The connection is closed as soon as the tasks are read, before any rows are built.
			using (SqlConnection conn = m_oGlobal.OpenConnection())
				tasks = Tasks.List(conn, m_oFilter);
			BeginRefreshingList(tasks.Length);
			foreach (TaskMerge task in tasks)
			{
				ArrayList values = new ArrayList();
				values.Add(task.GetTextRO());
				if ((m_iColumns & TaskColumnEnum.Due) != 0)
					values.Add(task.GetDue().ToShortDateString(""));
				if ((m_iColumns & TaskColumnEnum.Completed) != 0)
					values.Add(task.GetCompleted().ToShortDateString(""));
				if ((m_iColumns & TaskColumnEnum.Owner) != 0)
					values.Add(task.GetOwnerInitials());
				if ((m_iColumns & TaskColumnEnum.Regarding) != 0)
					values.Add(task.GetRegarding());
				if ((m_iColumns & TaskColumnEnum.EmployeeNumber) != 0)
					values.Add(task.GetEmployeeNumber());
				if ((m_iColumns & TaskColumnEnum.Creator) != 0)
					values.Add(task.GetCreator());
				if ((m_iColumns & TaskColumnEnum.Created) != 0)
					values.Add(task.GetCreated().ToShortDateString(""));
				// Only rows that carry a Task get its TaskID passed to AddItem.
				ListViewItem item = task.Task == null ? AddItem(task, values) : AddItem(task, values, task.Task.TaskID);
				// Urgent tasks stand out in red.
				item.ForeColor = task.GetUrgent() ? System.Drawing.Color.Red : lvItems.ForeColor;
			}
			EndRefreshingList();
		}

		protected override void AddObject()
		{
			frmTask frm = new frmTask();
			if (frm.InitForAdd(this.ParentForm.MdiParent, m_oGlobal, null, m_oFilter == null ? NullableInt.Null : m_oFilter.RegardingID))
				frm.Show();
			else
				frm.Dispose();
		}

		protected override void EditObject()
		{
			frmTask frm = new frmTask();
			if (frm.InitForUpdate(this.ParentForm.MdiParent, m_oGlobal, SelectedInt))
				frm.Show();
			else
				frm.Dispose();
		}

		protected override void DeleteObject()
		{
			if (StandardMsgs.ConfirmDelete(this))
			{
				using (SqlConnection conn = m_oGlobal.OpenConnection())
					Tasks.Delete(conn, SelectedInt);
				// Notifies every TasksSync subscriber, this control included, so the list reloads
				// through Requery rather than a direct RequeryList call.
				m_oGlobal.Syncs.TasksSync.Requery();
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ClickedOK != null)
				ClickedOK(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Init may never have run; the null check then skips the unsubscribe.
				if (m_fnRequery != null)
					m_oGlobal.Syncs.TasksSync.Unsubscribe(m_fnRequery);
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(352, 96);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ctlTasksX
			// 
			this.Controls.Add(this.btnOK);
			this.Name = "ctlTasksX";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
