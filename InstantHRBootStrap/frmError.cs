/*
 * Shows the full text of an update error, optionally headed by the update folder, and asks whether
 * automatic update checks should go on. The caller calls ShowDialog(e, localPath) and reads
 * AutoUpdate afterwards. The check box starts checked on every new form.
 */
using System;
using System.Windows.Forms;

namespace InstantHRBootStrap
{
	/// <summary>
	/// Shows an update error in full and lets the user keep or stop the automatic update check.
	/// </summary>
	public class frmError : Form
	{
		private CheckBox chkAutoUpdate = new CheckBox();
		private TextBox txtError = new TextBox();

		public frmError()
		{
			Text = "Update error";
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(420, 260);
			txtError.Multiline = true;
			txtError.ReadOnly = true;
			txtError.ScrollBars = ScrollBars.Both;
			txtError.SetBounds(10, 10, 400, 180);
			chkAutoUpdate.Text = "Keep checking for updates automatically";
			chkAutoUpdate.Checked = true;
			chkAutoUpdate.SetBounds(10, 195, 300, 24);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(330, 225, 80, 25);
			Controls.AddRange(new Control[] { txtError, chkAutoUpdate, ok });
			AcceptButton = ok;
		}

		public bool AutoUpdate
		{
			get { return chkAutoUpdate.Checked; }
		}

		public DialogResult ShowDialog(Exception e, string localPath)
		{
			// An empty localPath leaves out the folder line. e.ToString() gives the exception
			// type, message and stack trace.
			txtError.Text = (localPath != "" ? "Update folder: " + localPath + Environment.NewLine : "") + e.ToString();
			return ShowDialog();
		}
	}
}
