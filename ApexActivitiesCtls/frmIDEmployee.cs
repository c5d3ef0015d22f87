/*
 * Asks the user to pick their own employee record. On OK it links the current logon to that record
 * and writes the chosen ID into the userID object the caller passed in, so frmTask.InitForAdd can
 * read it back after the dialog closes.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// Lets the user say which employee record is theirs. OK links the current logon to that
	/// employee and hands the ID back through userID.
	/// </summary>
	public class frmIDEmployee : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEmployee;
		private SelriVel.ctlSelectPerson ctlEmployee;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private NullableInt m_oUserID;

		public frmIDEmployee()
		{
			InitializeComponent();
		}

		public void ShowDialog(Form owner, QuaroTo.Global global, NullableInt userID)
		{
			m_oGlobal = global;
			m_oUserID = userID;
			ctlEmployee.Init(global);
			ctlEmployee.Requery(userID, SelectPersonOptionEnum.Employees);
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// With no selection OK does nothing, leaving the dialog open and userID unchanged.
			if (ctlEmployee.SelectedID.IsNull)
				return;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
				Employees.SetSecurityAccountToCurrentUser(conn, ctlEmployee.SelectedInt);
			// The ID is written only after the database link succeeds; Cancel leaves userID null.
			m_oUserID.ID = ctlEmployee.SelectedInt;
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
			this.lblEmployee = new System.Windows.Forms.Label();
			this.ctlEmployee = new SelriVel.ctlSelectPerson();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblEmployee.Location = new System.Drawing.Point(8, 11);
			this.lblEmployee.Size = new System.Drawing.Size(72, 16);
			this.lblEmployee.Text = "I am:";
			this.ctlEmployee.Location = new System.Drawing.Point(80, 8);
			this.ctlEmployee.Name = "ctlEmployee";
			this.ctlEmployee.Size = new System.Drawing.Size(232, 21);
			this.ctlEmployee.TabIndex = 0;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(112, 40);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(216, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnCancel, this.btnOK, this.ctlEmployee, this.lblEmployee});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmIDEmployee";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Identify Yourself";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
