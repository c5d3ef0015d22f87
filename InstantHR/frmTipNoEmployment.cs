/*
 * A modal tip that asks whether to add an employment entry for a named employee. ShowDialog(owner,
 * name) fills the label and shows the form, and the Yes or No result comes back to the caller,
 * with Enter and Esc mapped to those buttons. ShowTipIfNoEmployment is read afterwards to learn
 * whether the tip stays on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace InstantHR
{
	/// <summary>
	/// The tip shown when an employee has no employment (compensation) entry: Yes adds one.
	/// </summary>
	public class frmTipNoEmployment : Form
	{
		private Label lblTip = new Label();
		private CheckBox chkShowTip = new CheckBox();
		private Button btnYes = new Button();
		private Button btnNo = new Button();

		public frmTipNoEmployment()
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
			// Checked on each new instance, so the user's choice exists only until this form is
			// discarded.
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

		public bool ShowTipIfNoEmployment
		{
			get { return chkShowTip.Checked; }
		}

		public DialogResult ShowDialog(IWin32Window owner, string name)
		{
			lblTip.Text = name + " has no employment entry with a position and pay. Do you want to add one now?";
			return ShowDialog(owner);
		}
	}
}
