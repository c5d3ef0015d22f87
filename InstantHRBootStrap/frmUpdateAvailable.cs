/*
 * Asks whether to install a newer version now, and shows the installed version number in the
 * message. Install returns Yes and Later returns No, and Enter and Esc map to those buttons.
 */
using System;
using System.Windows.Forms;

namespace InstantHRBootStrap
{
	/// <summary>
	/// Tells that a newer version is available and asks whether to install it now (Yes) or not (No).
	/// </summary>
	public class frmUpdateAvailable : Form
	{
		public frmUpdateAvailable()
		{
			Text = "Update available";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(320, 100);
			Button yes = new Button();
			yes.Text = "Install";
			yes.DialogResult = DialogResult.Yes;
			yes.SetBounds(140, 65, 80, 25);
			Button no = new Button();
			no.Text = "Later";
			no.DialogResult = DialogResult.No;
			no.SetBounds(230, 65, 80, 25);
			Label label = new Label();
			// The label is kept only as a local, so this name is how ShowDialog finds it again.
			label.Name = "lblMessage";
			label.SetBounds(10, 10, 300, 45);
			Controls.AddRange(new Control[] { label, yes, no });
			AcceptButton = yes;
			CancelButton = no;
		}

		public DialogResult ShowDialog(int currentVersion)
		{
			// Looks the label up by the Name set in the constructor. Renaming it there makes this
			// lookup return null.
			Controls["lblMessage"].Text = "A newer version than the one installed (" + currentVersion.ToString() + ") is available. Install it now?";
			return ShowDialog();
		}
	}
}
