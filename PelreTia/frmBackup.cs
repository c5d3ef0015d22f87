/*
 * Backs up a SQL Server database to a file, but only after confirming that the user is a sysadmin.
 * Start checks permission on the supplied closed connection, then picks how to get the target
 * path. If the data source starts with ".", a save dialog asks for a path on this machine;
 * otherwise the form itself asks for a path on the server. Either way, frmBusyMessage runs
 * MyBackup with that path, and a success message follows when a path results.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// Summary description for frmBackup.
	/// </summary>
	public class frmBackup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button btnBackUp;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by Start and kept closed between uses; it is opened only during the permission check
		/// and inside MyBackup, so Start must run before the backup button can work.
		/// </summary>
		private SqlConnection m_oConnection;
	
		public frmBackup()
		{
			InitializeComponent();
		}
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.btnBackUp = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Ba&ck Up Database  to File";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(144, 112);
			this.txtFile.MaxLength = 128;
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(200, 20);
			this.txtFile.TabIndex = 2;
			this.txtFile.Text = "";
			// 
			// lblInstructions
			// 
			this.lblInstructions.Location = new System.Drawing.Point(8, 8);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(336, 88);
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "The server will back up the database to the file that you enter below.  The file" +
				" is NOT relative to this computer, it is relative to the server, xxxxxxxx. For" +
				" example, typing C:\\backup.bak would back up to \\\\xxxxxxxx\\\\c$\\iHR.bak. You shoul" +
				"d probably use a network share and type something like \\\\hq\\backup\\iHR.bak.";
			// 
			// btnBackUp
			// 
			this.btnBackUp.Location = new System.Drawing.Point(144, 144);
			this.btnBackUp.Name = "btnBackUp";
			this.btnBackUp.Size = new System.Drawing.Size(96, 24);
			this.btnBackUp.TabIndex = 3;
			this.btnBackUp.Text = "&Back Up";
			this.btnBackUp.Click += new System.EventHandler(this.btnBackUp_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(248, 144);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(96, 24);
			this.button2.TabIndex = 4;
			this.button2.Text = "&Cancel";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.FileName = "doc1";
			// 
			// frmBackup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 175);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button2,
																		  this.btnBackUp,
																		  this.lblInstructions,
																		  this.txtFile,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAskFile";
			this.ShowInTaskbar = false;
			this.Text = "Back Up Database";
			this.ResumeLayout(false);

		}
		#region Event Handlers
		

		private void btnBackUp_Click(object sender, System.EventArgs e)
		{
			// An empty path closes the dialog as Cancel, so Start shows no success message.
			if (this.txtFile.Text.Length > 0)
			{
				frmBusyMessage frmBusy = new frmBusyMessage();
				// btnBackUp has no DialogResult of its own, so a false result leaves the form open
				// for another try or Cancel.
				bool blnIsDone = (bool)frmBusy.ShowDialog(
					this, 
					new ObjectDelegateReturnObject(this.MyBackup), 
					this.txtFile.Text, 
					"Backing Up Database...");

				if (blnIsDone)
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			else
			{
				this.DialogResult = DialogResult.Cancel; 
			}
		}
		#endregion

		/// <summary>
		/// Company > Back Up Database: the backup runs on a closed connection to the company
		/// database.
		/// </summary>
		public void Start(QuaroTo.Global global, IWin32Window owner)
		{
			Start(new SqlConnection(global.ConnectionString), owner);
		}

		public void Start(SqlConnection closedConnection, IWin32Window owner)
		{
			this.m_oConnection = closedConnection;

			// Verify user is a dbo
			bool blnIsOk;
			// The finally block leaves the connection closed even if the permission query throws.
			this.m_oConnection.Open();
			try
			{
				blnIsOk = Permissions.IsCurrentUserSysAdmin(this.m_oConnection);
			}
			finally
			{
				this.m_oConnection.Close();
			}

			if (blnIsOk)
			{
				string strFile = "";
				if (this.m_oConnection.DataSource.Substring(0, 1) == ".")
				{
					// Saving file on this machine
                    this.saveFileDialog1.Filter = "Backup File (*.bak)|*.bak";
					this.saveFileDialog1.Title = "Back Up Database to File";
					DialogResult eChoice = this.saveFileDialog1.ShowDialog(owner);
					if (eChoice == DialogResult.OK)
					{
						frmBusyMessage frmBusy = new frmBusyMessage();
						bool blnIsDone = (bool)frmBusy.ShowDialog(
							owner, 
							new ObjectDelegateReturnObject(this.MyBackup), 
							this.saveFileDialog1.FileName, 
							"Backing Up Database...");

						if (blnIsDone)
						{
							// strFile stays empty when the save dialog is cancelled or the backup
							// fails, which suppresses the success message.
							strFile = this.saveFileDialog1.FileName;
						}
					}
				}
				else
				{
					// Saving file on the server
					this.lblInstructions.Text = 
						this.lblInstructions.Text.Replace(
							"xxxxxxxx", 
							this.m_oConnection.DataSource.Split('\\')[0]);
					// The placeholder above is replaced by the data source up to its first
					// backslash, for example "srv\inst" gives "srv".
					this.ShowDialog(owner);
					if (this.DialogResult == DialogResult.OK)
					{
						strFile = this.txtFile.Text;
					}
				}

				if (strFile.Length > 0)
				{
					StandardMsgs.Inform(owner, "Backed up database to " + strFile + ". To restore the backup, use the osql command line tool as explained in the help document.", "Backed Up Database");
				}
			}
			else
			{
				StandardMsgs.Inform(owner, "You must be logged in as a database owner to backup the database.", "Permission Denied");
			}
		}

		/// <summary>
		/// The result goes back to frmBusyMessage as a boxed bool, and exceptions are passed to
		/// Application.OnThreadException rather than rethrown, so a failure returns false.
		/// </summary>
		private object MyBackup(object arg)
		{
			bool blnIsOk = true;
			string strFileName = (string)arg;

			this.m_oConnection.Open();
			try
			{
				TALLETRAUtilities.Backup(this.m_oConnection, strFileName);
			}
			catch (Exception ex)
			{
				Application.OnThreadException(ex);
				blnIsOk = false;
			}
			finally
			{
				this.m_oConnection.Close();
			}

			return blnIsOk;
		}



	}
}
