/*
 * Shows the time clock terminal settings in a modal dialog built by the static ShowDialog. That
 * method calls Init with the global context before Requery, so the control has its context before
 * it loads. OK calls Save on the control and closes the form only when no SqlException is raised;
 * Cancel closes through CancelButton without calling Save.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;

namespace SolnoVio
{
	/// <summary>
	/// Time clock terminals and their settings (ctlTerminalSettingsX). OK saves the settings;
	/// the terminal list saves each terminal as it is edited.
	/// </summary>
	public class frmTerminals : System.Windows.Forms.Form
	{
		private SolnoVio.ctlTerminalSettingsX ctlTerminalSettingsX1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmTerminals()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The using block disposes the form, and the settings control with it, as soon as the
		/// dialog returns.
		/// </summary>
		public static void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			using (frmTerminals frm = new frmTerminals())
			{
				frm.ctlTerminalSettingsX1.Init(global);
				frm.ctlTerminalSettingsX1.Requery();
				frm.ShowDialog(owner);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				ctlTerminalSettingsX1.Save();
			}
			catch (SqlException ex)
			{
				// On a SqlException the message is shown and the return keeps the dialog open with
				// the user's edits; other exception types are not caught here.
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
			this.ctlTerminalSettingsX1 = new SolnoVio.ctlTerminalSettingsX();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.ctlTerminalSettingsX1.Location = new System.Drawing.Point(8, 8);
			this.ctlTerminalSettingsX1.Name = "ctlTerminalSettingsX1";
			this.ctlTerminalSettingsX1.Size = new System.Drawing.Size(712, 288);
			this.ctlTerminalSettingsX1.TabIndex = 0;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(520, 304);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(624, 304);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(728, 336);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnCancel, this.btnOK, this.ctlTerminalSettingsX1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTerminals";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Time Clock Terminals";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
