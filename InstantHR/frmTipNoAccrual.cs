/*
 * A modal tip that asks whether to put a named person on a leave accrual plan. The caller passes
 * the name to ShowDialog(owner, name), which fills the label and shows the form. Yes or No comes
 * back as the dialog result, and Enter and Esc map to those two buttons. Afterwards
 * ShowTipIfNoAccrual tells whether the user left the tip switched on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace InstantHR
{
	/// <summary>
	/// The tip shown when a person has no leave accrual plan: Yes opens the accrual plans.
	/// </summary>
	public class frmTipNoAccrual : Form
	{
		private Label lblTip = new Label();
		private CheckBox chkShowTip = new CheckBox();
		private Button btnYes = new Button();
		private Button btnNo = new Button();

		public frmTipNoAccrual()
		{
			Text = "Tip";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 120);
			lblTip.SetBounds(10, 10, 340, 45);
			chkShowTip.Text = "Show this tip again";
			// Starts checked on every new instance, so a caller that keeps the choice must read
			// ShowTipIfNoAccrual after the dialog closes.
			chkShowTip.Checked = true;
			chkShowTip.SetBounds(10, 60, 200, 20);
			btnYes.Text = "&Yes";
			btnYes.DialogResult = DialogResult.Yes;
			btnYes.SetBounds(190, 88, 75, 25);
			btnNo.Text = "&No";
			btnNo.DialogResult = DialogResult.No;
			btnNo.SetBounds(275, 88, 75, 25);
			Controls.AddRange(new Control[] { lblTip, chkShowTip, btnYes, btnNo });
			AcceptButton = btnYes;
			CancelButton = btnNo;
		}

		public bool ShowTipIfNoAccrual
		{
			get { return chkShowTip.Checked; }
		}

		public DialogResult ShowDialog(IWin32Window owner, string name)
		{
			// The name appears twice in the message. C# string concatenation treats a null name as
			// empty text.
			lblTip.Text = name + " is not on a leave accrual plan, so no leave is earned. Do you want to put " + name + " on a plan now?";
			return ShowDialog(owner);
		}
	}
}
