/*
 * Downloads the update executable into the program's folder, hands it to the elevated helper to
 * apply, then deletes it. All of this runs from OnShown while a wait window is up. The form closes
 * itself when the work ends, whether or not it succeeded, so callers can tell a failure only by
 * Exception being non-null.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Diag = System.Diagnostics;

namespace InstantHRBootStrap
{
	/// <summary>
	/// Downloads updateSE2.exe into the program's folder and applies it through InstantHRElevated.exe.
	/// Exception holds what went wrong.
	/// </summary>
	public class frmDownloading : Form
	{
		public Exception Exception;

		public frmDownloading()
		{
			Text = "Downloading update";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(300, 60);
			Label label = new Label();
			label.Text = "Downloading and installing the update...";
			label.Dock = DockStyle.Fill;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Controls.Add(label);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Application.DoEvents();
			// The download always uses this fixed name. FileMode.Create below overwrites any copy
			// left from an earlier run.
			string newName = Application.StartupPath + @"\" + "updateSE2.exe";
			try
			{
				WebRequest request = WebRequest.Create(MainClass.m_UPDATE_EXE_URL);
				// 15 minutes, given in milliseconds.
				request.Timeout = 1000 * 60 * 15;
				using (WebResponse response = request.GetResponse())
				using (Stream responseStream = response.GetResponseStream())
				using (FileStream fs = new FileStream(newName, FileMode.Create, FileAccess.Write))
					responseStream.CopyTo(fs);
				// ExecuteSE returns when the helper exits or after one minute, whichever comes
				// first. The delete runs only after that.
				ExecuteSE(newName, Application.StartupPath);
				File.Delete(newName);
			}
			catch (Exception err)
			{
				Exception = err;
			}
			// Closing here ends ShowDialog for the caller on both the success path and the failure
			// path.
			Close();
		}

		/// <summary>
		/// Runs the elevated update applier on the self-extracting update and waits for it.
		/// </summary>
		public static void ExecuteSE(string pathSE, string appFolder)
		{
			Diag.Process p = new Diag.Process();
			p.StartInfo.FileName = appFolder + @"\InstantHRElevated.exe";
			// The path is quoted so that a folder name with spaces stays one argument.
			p.StartInfo.Arguments = "-x \"" + pathSE + "\"";
			p.StartInfo.WorkingDirectory = appFolder;
			p.Start();
			// WaitForExit gives up after 60 seconds without raising an error, and the helper's
			// exit code is not read.
			p.WaitForExit(1000 * 60);
		}
	}
}
