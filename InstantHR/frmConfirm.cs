/*
 * A modal Yes/No question whose caption and message are set on each call. After ShowDialog
 * returns, the caller reads DontAskAnymore to decide whether to ask again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace InstantHR
{
	/// <summary>
	/// Asks Yes or No, with a box to stop asking; ShowDialog tells whether the answer was Yes.
	/// </summary>
	public class frmConfirm : Form
	{
		private Label lblMessage = new Label();
		private CheckBox chkDontAsk = new CheckBox();
		private Button btnYes = new Button();
		private Button btnNo = new Button();

		public frmConfirm()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 120);
			lblMessage.SetBounds(10, 10, 340, 45);
			chkDontAsk.Text = "Don't ask me again";
			chkDontAsk.SetBounds(10, 60, 200, 20);
			btnYes.Text = "&Yes";
			btnYes.DialogResult = DialogResult.Yes;
			btnYes.SetBounds(190, 88, 75, 25);
			btnNo.Text = "&No";
			btnNo.DialogResult = DialogResult.No;
			btnNo.SetBounds(275, 88, 75, 25);
			Controls.AddRange(new Control[] { lblMessage, chkDontAsk, btnYes, btnNo });
			AcceptButton = btnYes;
			// Enter answers Yes and Esc answers No. Closing from the title bar gives Cancel, which
			// ShowDialog also reports as false.
			CancelButton = btnNo;
		}

		public bool DontAskAnymore
		{
			// Reflects the box whichever button was used, so it is read together with the
			// ShowDialog result.
			get { return chkDontAsk.Checked; }
		}

		public bool ShowDialog(IWin32Window owner, string caption, string message)
		{
			Text = caption;
			lblMessage.Text = message;
			return ShowDialog(owner) == DialogResult.Yes;
		}
	}
}
