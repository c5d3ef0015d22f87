/*
 * Adds a Cancel button docked below the message. allowCancel shows or hides the button before the
 * thread wait begins.
 */
using System;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// frmBusyMessage for a thread the user may stop: Cancel sets the Cancel flag, and the wait
	/// then aborts the thread.
	/// </summary>
	public class frmBusyMessageCancel : frmBusyMessage
	{
		private System.Windows.Forms.Button btnCancel;

		public frmBusyMessageCancel()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, System.Threading.Thread thread, string message, TimeSpan timeout, bool allowCancel)
		{
			btnCancel.Visible = allowCancel;
			ShowDialog(owner, thread, message, timeout);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// The button is disabled after one press, so the flag is set only once and the user
			// can see the request was taken.
			this.Cancel = true;
			btnCancel.Enabled = false;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(280, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// frmBusyMessageCancel
			// 
			this.ClientSize = new System.Drawing.Size(280, 104);
			this.Controls.Add(this.btnCancel);
			this.Name = "frmBusyMessageCancel";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
