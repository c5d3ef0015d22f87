/*
 * Shows one pay table's rates in a modal dialog and saves them on OK. The static ShowDialog builds
 * the form, points the schedule control at the table, loads it, and disposes the form once it
 * closes. Cancel closes without saving.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// The pay rates of one pay table, grade by step (ctlPaySchedule). OK saves them.
	/// </summary>
	public class frmPaySchedule : System.Windows.Forms.Form
	{
		private ApexRecruitmentCtls.ctlPaySchedule ctlPaySchedule1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmPaySchedule()
		{
			InitializeComponent();
		}

		public static void ShowDialog(IWin32Window owner, QuaroTo.Global global, int tableID)
		{
			using (frmPaySchedule frm = new frmPaySchedule())
			{
				// Init gives the control the global settings and the table ID before Requery loads
				// it.
				frm.ctlPaySchedule1.Init(global, tableID);
				frm.ctlPaySchedule1.Requery();
				frm.ShowDialog(owner);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				ctlPaySchedule1.Save();
			}
			catch (SqlException ex)
			{
				// A database error leaves the dialog open so the user can try OK again or cancel;
				// other exceptions are not caught here.
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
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
			this.ctlPaySchedule1 = new ApexRecruitmentCtls.ctlPaySchedule();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlPaySchedule1
			// 
			this.ctlPaySchedule1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlPaySchedule1.Location = new System.Drawing.Point(8, 8);
			this.ctlPaySchedule1.Name = "ctlPaySchedule1";
			this.ctlPaySchedule1.Size = new System.Drawing.Size(616, 296);
			this.ctlPaySchedule1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(424, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(528, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmPaySchedule
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(632, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.ctlPaySchedule1});
			this.Name = "frmPaySchedule";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pay Schedule";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
