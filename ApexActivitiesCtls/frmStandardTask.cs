/*
 * Edits one standard-task record in a modal dialog that returns true only when OK saved it. Both
 * entry points load a StandardTask into the controls through Init. Update also remembers the
 * record's ID, and btnOK_Click inserts when no ID is held and updates otherwise. After saving it
 * calls StandardTasksSync.Requery so open lists reload.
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
	/// Adds or edits one standard task: its text, urgency, owner, and due date as an offset in
	/// days from a leave date. Saving tells StandardTasksSync.
	/// </summary>
	public class frmStandardTask : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.TextBox txtTask;
		private System.Windows.Forms.CheckBox chkUrgent;
		private System.Windows.Forms.Label lblOwner;
		private System.Windows.Forms.ComboBox cboOwner;
		private SelriVel.ctlSelectPerson ctlOwnerEmployee;
		private System.Windows.Forms.Label lblDue;
		private System.Windows.Forms.NumericUpDown nudOffset;
		private System.Windows.Forms.Label lblDaysFrom;
		private System.Windows.Forms.ComboBox cboDue;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Null for an insert; ShowDialogForUpdate sets it, and btnOK_Click picks Insert or Update
		/// by it.
		/// </summary>
		private NullableInt m_iTaskID = NullableInt.Null;

		public frmStandardTask()
		{
			InitializeComponent();
		}

		public bool ShowDialogForInsert(Control owner, QuaroTo.Global global)
		{
			Init(global, new StandardTask());
			this.Text = "Add Standard Task";
			return ShowDialog(owner) == DialogResult.OK;
		}

		public bool ShowDialogForUpdate(Control owner, QuaroTo.Global global, int taskID)
		{
			StandardTaskSelect task;
			using (SqlConnection conn = global.OpenConnection())
				task = StandardTasks.Select(conn, taskID);
			m_iTaskID.ID = taskID;
			Init(global, task);
			return ShowDialog(owner) == DialogResult.OK;
		}

		private void Init(QuaroTo.Global global, StandardTask task)
		{
			m_oGlobal = global;
			ctlOwnerEmployee.Init(global);
			// OwnerEmployeeID may be a null reference, as on a new StandardTask, so it is replaced
			// with NullableInt.Null before the picker sees it.
			ctlOwnerEmployee.Requery(task.OwnerEmployeeID == null ? NullableInt.Null : task.OwnerEmployeeID, SelectPersonOptionEnum.Employees);
			txtTask.Text = task.Task;
			chkUrgent.Checked = task.Urgent;
			// The combo item order must match the enum values, since the index is cast to and from
			// StandardTaskOwnerEnum; the same holds for cboDue and StandardTaskDueEnum. Changing
			// the index here fires cboOwner_SelectedIndexChanged, which sets whether the employee
			// picker is enabled.
			cboOwner.SelectedIndex = (int)task.Owner;
			cboDue.SelectedIndex = (int)task.Due;
			nudOffset.Value = task.Offset;
		}

		private void cboOwner_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ctlOwnerEmployee.Enabled = cboOwner.SelectedIndex == (int)StandardTaskOwnerEnum.SeeOwnerEmployeeID;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			StandardTask task = new StandardTask();
			task.Task = txtTask.Text;
			task.Urgent = chkUrgent.Checked;
			task.Owner = (StandardTaskOwnerEnum)cboOwner.SelectedIndex;
			// An employee chosen earlier is dropped unless the owner option is the
			// specific-employee one, so no stale ID is saved.
			task.OwnerEmployeeID = task.Owner == StandardTaskOwnerEnum.SeeOwnerEmployeeID ? ctlOwnerEmployee.SelectedID : NullableInt.Null;
			if (task.Task.Trim().Length == 0 || (task.Owner == StandardTaskOwnerEnum.SeeOwnerEmployeeID && task.OwnerEmployeeID.IsNull))
			{
				StandardMsgs.Inform(this, "Enter the task and its owner.", "Standard Task");
				return;
			}
			task.Due = (StandardTaskDueEnum)cboDue.SelectedIndex;
			// The offset is stored as whole days relative to the chosen due option.
			task.Offset = (int)ctlAxNUD.ValueShown(nudOffset);
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				if (m_iTaskID.IsNull)
					m_iTaskID.ID = StandardTasks.Insert(conn, task);
				else
					StandardTasks.Update(conn, task, m_iTaskID.ID);
			}
			m_oGlobal.Syncs.StandardTasksSync.Requery();
			this.DialogResult = DialogResult.OK;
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
			this.chkUrgent = new System.Windows.Forms.CheckBox();
			this.lblOwner = new System.Windows.Forms.Label();
			this.cboOwner = new System.Windows.Forms.ComboBox();
			this.ctlOwnerEmployee = new SelriVel.ctlSelectPerson();
			this.lblDue = new System.Windows.Forms.Label();
			this.nudOffset = new System.Windows.Forms.NumericUpDown();
			this.lblDaysFrom = new System.Windows.Forms.Label();
			this.cboDue = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
			this.SuspendLayout();
			this.lblTask.Location = new System.Drawing.Point(8, 8);
			this.lblTask.Size = new System.Drawing.Size(80, 16);
			this.lblTask.Text = "Task:";
			this.txtTask.Location = new System.Drawing.Point(96, 8);
			this.txtTask.MaxLength = 4000;
			this.txtTask.Multiline = true;
			this.txtTask.Name = "txtTask";
			this.txtTask.Size = new System.Drawing.Size(368, 64);
			this.txtTask.TabIndex = 0;
			this.chkUrgent.Location = new System.Drawing.Point(96, 80);
			this.chkUrgent.Name = "chkUrgent";
			this.chkUrgent.Size = new System.Drawing.Size(120, 16);
			this.chkUrgent.TabIndex = 1;
			this.chkUrgent.Text = "Urgent";
			this.lblOwner.Location = new System.Drawing.Point(8, 107);
			this.lblOwner.Size = new System.Drawing.Size(80, 16);
			this.lblOwner.Text = "Owner:";
			this.cboOwner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOwner.Items.AddRange(new object[] {"Current user", "Departing employee", "Departing employee's manager", "This employee:"});
			this.cboOwner.Location = new System.Drawing.Point(96, 104);
			this.cboOwner.Name = "cboOwner";
			this.cboOwner.Size = new System.Drawing.Size(176, 21);
			this.cboOwner.TabIndex = 2;
			this.cboOwner.SelectedIndexChanged += new System.EventHandler(this.cboOwner_SelectedIndexChanged);
			this.ctlOwnerEmployee.Location = new System.Drawing.Point(280, 104);
			this.ctlOwnerEmployee.Name = "ctlOwnerEmployee";
			this.ctlOwnerEmployee.Size = new System.Drawing.Size(184, 21);
			this.ctlOwnerEmployee.TabIndex = 3;
			this.lblDue.Location = new System.Drawing.Point(8, 139);
			this.lblDue.Size = new System.Drawing.Size(80, 16);
			this.lblDue.Text = "Due:";
			this.nudOffset.Location = new System.Drawing.Point(96, 136);
			this.nudOffset.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.nudOffset.Minimum = new decimal(new int[] {999, 0, 0, -2147483648});
			this.nudOffset.Name = "nudOffset";
			this.nudOffset.Size = new System.Drawing.Size(56, 20);
			this.nudOffset.TabIndex = 4;
			this.lblDaysFrom.Location = new System.Drawing.Point(160, 139);
			this.lblDaysFrom.Size = new System.Drawing.Size(64, 16);
			this.lblDaysFrom.Text = "days from";
			this.cboDue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDue.Items.AddRange(new object[] {"Leave requested", "First day off", "First day back"});
			this.cboDue.Location = new System.Drawing.Point(232, 136);
			this.cboDue.Name = "cboDue";
			this.cboDue.Size = new System.Drawing.Size(152, 21);
			this.cboDue.TabIndex = 5;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(264, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(368, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.cboDue, this.lblDaysFrom, this.nudOffset, this.lblDue,
				this.ctlOwnerEmployee, this.cboOwner, this.lblOwner, this.chkUrgent, this.txtTask, this.lblTask});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmStandardTask";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Standard Task";
			((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
