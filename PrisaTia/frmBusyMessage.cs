/*
 * Each overload puts its message in the label and then hands the work to the matching
 * frmBusy.ShowDialog, returning that call's result where there is one.
 */
using System;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// frmBusy with a line telling the user what the work is doing.
	/// </summary>
	public class frmBusyMessage : frmBusy
	{
		/// <summary>
		/// Protected so that subclasses can reach the message label.
		/// </summary>
		protected System.Windows.Forms.Label lblMessage;

		public frmBusyMessage()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, VoidDelegate fnWork, string message)
		{
			lblMessage.Text = message;
			ShowDialog(owner, fnWork);
		}

		public void ShowDialog(IWin32Window owner, ObjectDelegate fnWork, object arg, string message)
		{
			lblMessage.Text = message;
			ShowDialog(owner, fnWork, arg);
		}

		public object ShowDialog(IWin32Window owner, ObjectDelegateReturnObject fnWork, object arg, string message)
		{
			lblMessage.Text = message;
			return ShowDialog(owner, fnWork, arg);
		}

		public void ShowDialog(IWin32Window owner, System.Threading.Thread thread, string message)
		{
			// The overload without a timeout passes TimeSpan.MaxValue, so both thread overloads go
			// through the same timed base ShowDialog.
			ShowDialog(owner, thread, message, TimeSpan.MaxValue);
		}

		public void ShowDialog(IWin32Window owner, System.Threading.Thread thread, string message, TimeSpan timeout)
		{
			lblMessage.Text = message;
			ShowDialog(owner, thread, timeout);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmBusyMessage
			// 
			this.ClientSize = new System.Drawing.Size(280, 80);
			this.Controls.Add(this.lblMessage);
			this.Name = "frmBusyMessage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Please Wait";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
