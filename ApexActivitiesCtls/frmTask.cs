/*
 * Edits a task and one of its occurrences in a non-modal MDI child window. InitForAdd or
 * InitForUpdate must run first: they load or create the TaskX and TaskOccurrenceX, then Init
 * copies them into the controls. btnOK_Click copies the controls back and writes the task and
 * occurrence in one transaction. It then calls TasksSync.Requery so subscribed lists such as
 * ctlTasksX reload.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// Adds or edits one task: its text, owner, the person it regards, due and completed dates
	/// and urgency. It opens as a child of the main window; saving tells TasksSync.
	/// </summary>
	public class frmTask : PrisaTia.FormDPI
	{
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.TextBox txtTask;
		private System.Windows.Forms.Label lblOwner;
		private SelriVel.ctlSelectPerson ctlOwner;
		private System.Windows.Forms.LinkLabel lnkRegarding;
		private SelriVel.ctlSelectPerson ctlRegarding;
		private System.Windows.Forms.Label lblDue;
		private PrisaTia.ctlAxDateTimePicker dtpDue;
		private System.Windows.Forms.Label lblCompleted;
		private PrisaTia.ctlAxDateTimePicker dtpCompleted;
		private System.Windows.Forms.CheckBox chkUrgent;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private IntDelegate m_fnOpenPerson;
		private TaskX m_oTask;
		private TaskOccurrenceX m_oOccurrence;

		public frmTask()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns false, and the form should be disposed, when the user cannot be matched to an
		/// employee record: a task needs its creator.
		/// </summary>
		public bool InitForAdd(Form mdiParent, QuaroTo.Global global, IntDelegate openPerson, NullableInt regardingID)
		{
			NullableInt userID;
			using (SqlConnection conn = global.OpenConnection())
				userID = Permissions.GetCurrentUserPersonID(conn);
			if (userID.IsNull)
			{
				if (StandardMsgs.Ask(mdiParent, "The system could not match your current logon to your employee record. You cannot create tasks until you identify yourself. Would you like to identify yourself?", "System Could not Identify You") == DialogResult.Yes)
				{
					using (frmIDEmployee frm = new frmIDEmployee())
						frm.ShowDialog(mdiParent, global, userID);
				}
				// Checked again because frmIDEmployee fills userID only when the user picks an
				// employee and presses OK; declining or cancelling returns false.
				if (userID.IsNull)
					return false;
			}
			m_oTask = new TaskX();
			m_oTask.OwnerID = userID.ID;
			m_oTask.CreatorID = userID.ID;
			m_oTask.CreatedDay = DateTime.Today;
			m_oTask.RegardingID = regardingID;
			m_oTask.Text = "";
			m_oOccurrence = new TaskOccurrenceX();
			m_oOccurrence.Due = DateTime.Today;
			Init(mdiParent, global, openPerson);
			this.Text = "Add Task";
			return true;
		}

		public bool InitForUpdate(Form mdiParent, QuaroTo.Global global, int taskID)
		{
			TaskOccurrenceX[] occurrences;
			using (SqlConnection conn = global.OpenConnection())
			{
				m_oTask = Tasks.Select(conn, taskID);
				occurrences = TaskOccurrences.List(conn, taskID);
			}
			if (m_oTask == null)
				return false;
			// Only the first listed occurrence is edited; when there is none, a fresh one with
			// ItemID 0 is used and btnOK_Click inserts it.
			m_oOccurrence = occurrences.Length > 0 ? occurrences[0] : new TaskOccurrenceX();
			// No openPerson delegate is passed on update, so the Regarding link does nothing then.
			Init(mdiParent, global, null);
			return true;
		}

		private void Init(Form mdiParent, QuaroTo.Global global, IntDelegate openPerson)
		{
			m_oGlobal = global;
			m_fnOpenPerson = openPerson;
			ctlOwner.Init(global);
			ctlOwner.Requery(NullableInt.Int(m_oTask.OwnerID), SelectPersonOptionEnum.Employees);
			ctlRegarding.Init(global);
			ctlRegarding.Requery(m_oTask.RegardingID, SelectPersonOptionEnum.None | SelectPersonOptionEnum.Employees);
			txtTask.Text = m_oTask.Text;
			chkUrgent.Checked = m_oTask.Urgent;
			dtpDue.Value = new NullableDate(m_oOccurrence.Due);
			dtpCompleted.Value = m_oOccurrence.Completed;
			// Setting MdiParent makes the form a child window, so callers use Show rather than
			// ShowDialog and the form closes itself on OK and Cancel.
			this.MdiParent = mdiParent;
		}

		private void lnkRegarding_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (m_fnOpenPerson != null && !ctlRegarding.SelectedID.IsNull)
				m_fnOpenPerson(ctlRegarding.SelectedInt);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The due date is required here, which is what makes dtpDue.Value.Date below valid;
			// the completed date may stay null.
			if (txtTask.Text.Trim().Length == 0 || ctlOwner.SelectedID.IsNull || dtpDue.Value.IsNull)
			{
				StandardMsgs.Inform(this, "Enter the task, its owner and its due date.", "Task");
				return;
			}
			m_oTask.Text = txtTask.Text;
			m_oTask.OwnerID = ctlOwner.SelectedInt;
			m_oTask.RegardingID = ctlRegarding.SelectedID;
			m_oTask.Urgent = chkUrgent.Checked;
			m_oOccurrence.Due = dtpDue.Value.Date;
			m_oOccurrence.Completed = dtpCompleted.Value;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = conn.BeginTransaction();
				try
				{
					// A TaskID of 0 marks a task not yet saved; its new ID must be stored before
					// the occurrence insert, which needs it.
					if (m_oTask.TaskID == 0)
					{
						m_oTask.TaskID = Tasks.Insert(transaction, m_oTask);
						m_oOccurrence.ItemID = m_oOccurrence.Insert(transaction, m_oTask.TaskID);
					}
					else
					{
						Tasks.Update(transaction, m_oTask);
						if (m_oOccurrence.ItemID == 0)
							m_oOccurrence.ItemID = m_oOccurrence.Insert(transaction, m_oTask.TaskID);
						else
							m_oOccurrence.Update(transaction, m_oOccurrence.ItemID);
					}
					transaction.Commit();
				}
				catch
				{
					// A failing rollback is ignored so the original exception is the one rethrown,
					// and the form stays open.
					try { transaction.Rollback(); }
					catch { }
					throw;
				}
			}
			// Runs only after the commit, so lists never reload for a rolled-back save.
			m_oGlobal.Syncs.TasksSync.Requery();
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblTask = new System.Windows.Forms.Label();
			this.txtTask = new System.Windows.Forms.TextBox();
			this.lblOwner = new System.Windows.Forms.Label();
			this.ctlOwner = new SelriVel.ctlSelectPerson();
			this.lnkRegarding = new System.Windows.Forms.LinkLabel();
			this.ctlRegarding = new SelriVel.ctlSelectPerson();
			this.lblDue = new System.Windows.Forms.Label();
			this.dtpDue = new PrisaTia.ctlAxDateTimePicker();
			this.lblCompleted = new System.Windows.Forms.Label();
			this.dtpCompleted = new PrisaTia.ctlAxDateTimePicker();
			this.chkUrgent = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblTask.Location = new System.Drawing.Point(8, 8);
			this.lblTask.Size = new System.Drawing.Size(80, 16);
			this.lblTask.Text = "Task:";
			this.txtTask.Location = new System.Drawing.Point(96, 8);
			this.txtTask.MaxLength = 4000;
			this.txtTask.Multiline = true;
			this.txtTask.Name = "txtTask";
			this.txtTask.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTask.Size = new System.Drawing.Size(360, 80);
			this.txtTask.TabIndex = 0;
			this.lblOwner.Location = new System.Drawing.Point(8, 99);
			this.lblOwner.Size = new System.Drawing.Size(80, 16);
			this.lblOwner.Text = "Owner:";
			this.ctlOwner.Location = new System.Drawing.Point(96, 96);
			this.ctlOwner.Name = "ctlOwner";
			this.ctlOwner.Size = new System.Drawing.Size(240, 21);
			this.ctlOwner.TabIndex = 1;
			this.lnkRegarding.Location = new System.Drawing.Point(8, 127);
			this.lnkRegarding.Name = "lnkRegarding";
			this.lnkRegarding.Size = new System.Drawing.Size(80, 16);
			this.lnkRegarding.Text = "Regarding:";
			this.lnkRegarding.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRegarding_LinkClicked);
			this.ctlRegarding.Location = new System.Drawing.Point(96, 124);
			this.ctlRegarding.Name = "ctlRegarding";
			this.ctlRegarding.Size = new System.Drawing.Size(240, 21);
			this.ctlRegarding.TabIndex = 2;
			this.lblDue.Location = new System.Drawing.Point(8, 155);
			this.lblDue.Size = new System.Drawing.Size(80, 16);
			this.lblDue.Text = "Due:";
			this.dtpDue.Location = new System.Drawing.Point(96, 152);
			this.dtpDue.Name = "dtpDue";
			this.dtpDue.Size = new System.Drawing.Size(128, 20);
			this.dtpDue.TabIndex = 3;
			this.lblCompleted.Location = new System.Drawing.Point(8, 183);
			this.lblCompleted.Size = new System.Drawing.Size(80, 16);
			this.lblCompleted.Text = "Completed:";
			this.dtpCompleted.Location = new System.Drawing.Point(96, 180);
			this.dtpCompleted.Name = "dtpCompleted";
			this.dtpCompleted.ShowCheckbox = true;
			this.dtpCompleted.Size = new System.Drawing.Size(128, 20);
			this.dtpCompleted.TabIndex = 4;
			this.chkUrgent.Location = new System.Drawing.Point(240, 154);
			this.chkUrgent.Name = "chkUrgent";
			this.chkUrgent.Size = new System.Drawing.Size(96, 16);
			this.chkUrgent.TabIndex = 5;
			this.chkUrgent.Text = "Urgent";
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(256, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(360, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.chkUrgent, this.dtpCompleted, this.lblCompleted, this.dtpDue, this.lblDue,
				this.ctlRegarding, this.lnkRegarding, this.ctlOwner, this.lblOwner, this.txtTask, this.lblTask});
			this.Name = "frmTask";
			this.Text = "Task";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
