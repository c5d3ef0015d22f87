using System;
using System.Drawing;
using System.Windows.Forms;

using QuaroTo;

namespace InstantHR
{
	/// <summary>
	/// The tip that stays beside Word while a mail merge document is made: how to insert merge
	/// fields. Closing it with its box cleared stops it for good.
	/// </summary>
	public class frmMailMergeTip : Form
	{
		private Label lblTip = new Label();
		private CheckBox chkShowAgain = new CheckBox();
		private Button btnOK = new Button();

		public frmMailMergeTip()
		{
			Text = "Mail Merge Tip";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			TopMost = true;
			ClientSize = new Size(350, 120);
			lblTip.Text = "In Word, choose Insert Merge Field on the Mail Merge toolbar to place an employee's fields in the document. Save the document in the HR folder's forms to merge it again later.";
			lblTip.SetBounds(8, 8, 336, 64);
			chkShowAgain.Text = "Show this tip again";
			chkShowAgain.Checked = true;
			chkShowAgain.SetBounds(8, 80, 200, 24);
			btnOK.Text = "OK";
			btnOK.SetBounds(266, 82, 75, 25);
			btnOK.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { lblTip, chkShowAgain, btnOK });
		}

		public void Show(Global global)
		{
			FormClosed += delegate { global.UserSettings.ShowTipMailMerge = chkShowAgain.Checked; };
			Show();
		}
	}
}
