/*
 * Asks for a server, database and SQL login or Windows authentication, and tests the connection
 * before accepting it. The start-up overload may skip the prompt when a direct sa attempt works.
 * The reconnect overload passes the tested connection string to the global object. The OK handler
 * sets ConnectionString and, on success, writes the entered values back to the UserSettings2 that
 * ShowDialog stored.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// Logs on to the HR database: server, database, SQL login and password, or Windows authentication.
	/// The values are kept in UserSettings2. Used at start-up and by Company > Reconnect to Database.
	/// </summary>
	public class frmLogon : Form
	{
		private TextBox txtServer = new TextBox();
		private TextBox txtDatabase = new TextBox();
		private TextBox txtUser = new TextBox();
		private TextBox txtPassword = new TextBox();
		private CheckBox chkSSPI = new CheckBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();
		private UserSettings2 m_oSettings2;

		public string ConnectionString = "";

		public frmLogon()
		{
			Text = "Log On";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(330, 190);
			string[] labels = { "Server:", "Database:", "Login:", "Password:" };
			TextBox[] boxes = { txtServer, txtDatabase, txtUser, txtPassword };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				// Each label sits three pixels below its box's top. For i = 2 (Login), the label
				// is at 69 and the box at 66.
				label.SetBounds(10, 13 + i * 28, 80, 20);
				boxes[i].SetBounds(95, 10 + i * 28, 225, 20);
				Controls.Add(label);
				Controls.Add(boxes[i]);
			}
			txtPassword.PasswordChar = '*';
			chkSSPI.Text = "Use Windows authentication";
			chkSSPI.SetBounds(95, 122, 225, 20);
			chkSSPI.CheckedChanged += new EventHandler(chkSSPI_CheckedChanged);
			btnOK.Text = "OK";
			btnOK.SetBounds(160, 155, 75, 25);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(245, 155, 75, 25);
			Controls.AddRange(new Control[] { chkSSPI, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public bool SSPI
		{
			get { return chkSSPI.Checked; }
		}

		public string Password
		{
			// Returns an empty string under Windows authentication, whatever the box holds.
			get { return chkSSPI.Checked ? "" : txtPassword.Text; }
		}

		/// <summary>
		/// Start-up: tries sa with the default password first where the settings say so, else asks.
		/// </summary>
		public bool ShowDialog(UserSettings2 settings2)
		{
			m_oSettings2 = settings2;
			// If the sa test succeeds, its connection string is kept and the password box is
			// filled so Password returns it, and no window is shown. Any exception falls through
			// to the prompt below.
			if (settings2.TrySALogonOnStartUp)
			{
				try
				{
					ConnectionString = Data.TestConnection(new SqlConnection(), 15, settings2.Database, settings2.LogonServer,
						"sa", AsyncSecurityCheck.DefaultSAPassword);
					txtPassword.Text = AsyncSecurityCheck.DefaultSAPassword;
					return true;
				}
				catch (Exception)
				{
				}
			}
			txtServer.Text = settings2.LogonServer;
			txtDatabase.Text = settings2.Database;
			txtUser.Text = settings2.LogonUser;
			// Setting Checked to true raises CheckedChanged, which disables the login and password
			// boxes. A value left false keeps them enabled.
			chkSSPI.Checked = !settings2.LogonSQL;
			return ShowDialog() == DialogResult.OK;
		}

		/// <summary>
		/// Reconnect: on success the global's connection string is the new logon's.
		/// </summary>
		public bool ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oSettings2 = global.UserSettings2;
			txtServer.Text = m_oSettings2.LogonServer;
			txtDatabase.Text = m_oSettings2.Database;
			txtUser.Text = m_oSettings2.LogonUser;
			chkSSPI.Checked = !m_oSettings2.LogonSQL;
			if (ShowDialog(owner) != DialogResult.OK)
				return false;
			// Reached only after OK, so ConnectionString holds a connection that tested
			// successfully.
			global.SetConnectionString(ConnectionString, "");
			return true;
		}

		private void chkSSPI_CheckedChanged(object sender, EventArgs e)
		{
			txtUser.Enabled = txtPassword.Enabled = !chkSSPI.Checked;
		}

		/// <summary>
		/// btnOK has no DialogResult of its own, so Enter and clicks both run this handler. The
		/// dialog closes only when DialogResult is set at the end. A failed test shows the error
		/// and leaves the dialog open.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				if (chkSSPI.Checked)
					ConnectionString = Data.TestConnection(new SqlConnection(), 15, txtDatabase.Text, txtServer.Text);
				else
					ConnectionString = Data.TestConnection(new SqlConnection(), 15, txtDatabase.Text, txtServer.Text, txtUser.Text, txtPassword.Text);
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				PrisaTia.StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(ex), "Log On");
				return;
			}
			Cursor = Cursors.Default;
			m_oSettings2.LogonServer = txtServer.Text;
			m_oSettings2.Database = txtDatabase.Text;
			m_oSettings2.LogonUser = txtUser.Text;
			m_oSettings2.LogonSQL = !chkSSPI.Checked;
			try
			{
				// If the settings fail to save with a FriendlyException, the logon still succeeds.
				m_oSettings2.Save();
			}
			catch (FriendlyException)
			{
			}
			DialogResult = DialogResult.OK;
		}
	}
}
