/*
 * Reassigns tasks from one employee to another in a modal dialog. Both pickers start empty; OK
 * checks the choice, calls Tasks.Reassign, then TasksSync.Requery so open task lists reload.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// Moves every task of one owner to another owner.
	/// </summary>
	public class frmTaskReassign : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblOld;
		private SelriVel.ctlSelectPerson ctlOldOwner;
		private System.Windows.Forms.Label lblNew;
		private SelriVel.ctlSelectPerson ctlNewOwner;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;

		public frmTaskReassign()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlOldOwner.Init(global);
			ctlOldOwner.Requery(NullableInt.Null, SelectPersonOptionEnum.AllEmployees);
			ctlNewOwner.Init(global);
			ctlNewOwner.Requery(NullableInt.Null, SelectPersonOptionEnum.AllEmployees);
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Both owners are required and must differ; for example, choosing the same employee
			// twice shows the message and keeps the dialog open with nothing changed.
			if (ctlOldOwner.SelectedID.IsNull || ctlNewOwner.SelectedID.IsNull || ctlOldOwner.SelectedInt == ctlNewOwner.SelectedInt)
			{
				StandardMsgs.Inform(this, "Select two different owners.", "Reassign Tasks");
				return;
			}
			using (SqlConnection conn = m_oGlobal.OpenConnection())
				Tasks.Reassign(conn, ctlOldOwner.SelectedInt, ctlNewOwner.SelectedInt);
			// Only reached after Reassign returns; an exception from it leaves the dialog open and
			// raises no sync.
			m_oGlobal.Syncs.TasksSync.Requery();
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
			this.lblOld = new System.Windows.Forms.Label();
			this.ctlOldOwner = new SelriVel.ctlSelectPerson();
			this.lblNew = new System.Windows.Forms.Label();
			this.ctlNewOwner = new SelriVel.ctlSelectPerson();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblOld.Location = new System.Drawing.Point(8, 11);
			this.lblOld.Size = new System.Drawing.Size(104, 16);
			this.lblOld.Text = "Current owner:";
			this.ctlOldOwner.Location = new System.Drawing.Point(112, 8);
			this.ctlOldOwner.Name = "ctlOldOwner";
			this.ctlOldOwner.Size = new System.Drawing.Size(232, 21);
			this.ctlOldOwner.TabIndex = 0;
			this.lblNew.Location = new System.Drawing.Point(8, 43);
			this.lblNew.Size = new System.Drawing.Size(104, 16);
			this.lblNew.Text = "New owner:";
			this.ctlNewOwner.Location = new System.Drawing.Point(112, 40);
			this.ctlNewOwner.Name = "ctlNewOwner";
			this.ctlNewOwner.Size = new System.Drawing.Size(232, 21);
			this.ctlNewOwner.TabIndex = 1;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(144, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Reassign";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(248, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 104);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnCancel, this.btnOK, this.ctlNewOwner, this.lblNew, this.ctlOldOwner, this.lblOld});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTaskReassign";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reassign Tasks to New Owner";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
