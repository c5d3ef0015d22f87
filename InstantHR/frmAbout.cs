/*
 * Shows program and connection details, and offers a log-on that replaces the database connection.
 * ShowDialog opens a connection only to read the server name, the database name and the database's
 * version, then closes it. It fills the label and shows the form modally. The return value is set
 * only by the Log On handler, which reconnects Global and closes the dialog.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using QuaroTo;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// Help > About: the program's version, the database it is connected to and its version.
	/// Log On... reconnects (as Company > Reconnect to Database does); ShowDialog tells whether it did.
	/// </summary>
	public class frmAbout : Form
	{
		private Label lblAbout = new Label();
		private Button btnLogon = new Button();
		private Button btnOK = new Button();
		private Global m_oGlobal;
		/// <summary>
		/// Set only after a successful log-on. It stays false when the user closes with OK or Esc.
		/// </summary>
		private bool m_fLoggedIn;

		public frmAbout()
		{
			Text = "About";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 170);
			lblAbout.SetBounds(10, 10, 340, 115);
			btnLogon.Text = "&Log On...";
			btnLogon.SetBounds(190, 135, 75, 25);
			btnLogon.Click += new EventHandler(btnLogon_Click);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(275, 135, 75, 25);
			Controls.AddRange(new Control[] { lblAbout, btnLogon, btnOK });
			AcceptButton = btnOK;
			// OK is both the accept and the cancel button, so Enter and Esc both close the dialog.
			CancelButton = btnOK;
		}

		public bool ShowDialog(IWin32Window owner, Global global, string version)
		{
			m_oGlobal = global;
			string server = "", database = "";
			int serverVersion;
			using (SqlConnection cnn = global.OpenConnection())
			{
				server = cnn.DataSource;
				database = cnn.Database;
				serverVersion = Company.GetServerVersion(cnn);
			}
			lblAbout.Text = Application.ProductName + Environment.NewLine
				+ "Version " + version + Environment.NewLine + Environment.NewLine
				+ "Server: " + server + Environment.NewLine
				+ "Database: " + database + " (version " + serverVersion.ToString() + ")" + Environment.NewLine
				+ "Company: " + global.CompanySettings.Company;
			ShowDialog(owner);
			return m_fLoggedIn;
		}

		private void btnLogon_Click(object sender, EventArgs e)
		{
			using (frmLogon frm = new frmLogon())
			{
				// On a false result the About dialog stays open and nothing is reconnected.
				if (frm.ShowDialog(this, m_oGlobal))
				{
					// The connection is opened through Global after the log-on, passed to
					// Reconnect, and closed by the using block.
					using (SqlConnection db = m_oGlobal.OpenConnection())
						m_oGlobal.Reconnect(db);
					m_fLoggedIn = true;
					// Closing ends the modal loop, so ShowDialog then returns true.
					Close();
				}
			}
		}
	}
}
