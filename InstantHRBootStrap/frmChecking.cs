/*
 * Asks the update server for its newest version number while a small wait window is shown, and
 * reports the answer through the dialog result. The caller uses ShowDialog(currentVersion,
 * verbose). The check runs on the UI thread inside OnShown, sets Yes only when the server's number
 * is higher, and otherwise leaves No. Failures are not thrown but kept in Exception for the caller
 * to inspect.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Diag = System.Diagnostics;

namespace InstantHRBootStrap
{
	/// <summary>
	/// Shows that the update server is being asked for the newest version (versions.csv beside updateSE2.exe).
	/// Yes: a newer version is there; No: none; Exception holds what went wrong.
	/// </summary>
	public class frmChecking : Form
	{
		public Exception Exception;
		private int m_iCurrentVersion;
		private bool m_fVerbose;

		public frmChecking()
		{
			Text = "Checking for updates";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new System.Drawing.Size(300, 60);
			Label label = new Label();
			label.Text = "Checking for a newer version...";
			label.Dock = DockStyle.Fill;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Controls.Add(label);
		}

		public static string VersionsURL
		{
			// Replaces everything after the last slash of the update URL with versions.csv, so
			// a/b/updateSE2.exe gives a/b/versions.csv. With no slash, LastIndexOf returns -1, the
			// substring is empty, and the result is just versions.csv.
			get { return MainClass.m_UPDATE_EXE_URL.Substring(0, MainClass.m_UPDATE_EXE_URL.LastIndexOf('/') + 1) + "versions.csv"; }
		}

		public DialogResult ShowDialog(int currentVersion, bool verbose)
		{
			m_iCurrentVersion = currentVersion;
			m_fVerbose = verbose;
			return ShowDialog();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Lets the window paint its label before the blocking request starts.
			Application.DoEvents();
			// No is set before the request, so any failure below still ends the dialog with No.
			DialogResult = DialogResult.No;
			try
			{
				int updatedVersion;
				WebRequest request = WebRequest.Create(VersionsURL);
				// 30 seconds, given in milliseconds.
				request.Timeout = 1000 * 30;
				// Only the text before the first comma is parsed, so a body of "42,notes" gives
				// 42. Text that is not a number makes int.Parse throw, and the catch stores that
				// exception.
				using (WebResponse response = request.GetResponse())
				using (StreamReader r = new StreamReader(response.GetResponseStream()))
					updatedVersion = int.Parse(r.ReadToEnd().Split(',')[0]);
				if (m_fVerbose)
					Diag.EventLog.WriteEntry(Application.ProductName, "Current version is "+m_iCurrentVersion.ToString()+". New version is "+updatedVersion.ToString(), Diag.EventLogEntryType.Information);
				// An equal or lower server version leaves the result at No.
				if (updatedVersion > m_iCurrentVersion)
					DialogResult = DialogResult.Yes;
			}
			catch (Exception err)
			{
				Exception = err;
			}
		}
	}
}
