/*
 * Presents one person's languages for editing in a modal window. The person's name and the user's
 * PersonLanguages rights are read over one connection. That connection is closed before the
 * control receives the rights, Global and person ID and the window is shown. Edits are written by
 * the Closing handler, which the OK button also triggers.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// One person's languages in a ctlPersonXLanguage, with the user's rights on them for that person. Closing
	/// saves the edits; a failed save keeps the dialog open.
	/// </summary>
	public class frmPersonXLanguages : System.Windows.Forms.Form
	{
		private GarriTia.ctlPersonXLanguage ctlPersonXLanguage1;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmPersonXLanguages()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			// Declared outside the using block so the connection is already closed before any
			// control work starts.
			ReadWriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Languages for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.PersonLanguages, personID);
			}
			ctlPersonXLanguage1.SetPermission(permission);
			ctlPersonXLanguage1.Init(global);
			ctlPersonXLanguage1.Requery(personID);
			ShowDialog(owner);
		}

		private void frmPersonXLanguages_Closing(object sender, CancelEventArgs e)
		{
			if (!ctlPersonXLanguage1.Dirty)
				return;
			try
			{
				ctlPersonXLanguage1.Save();
			}
			catch (Exception ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				// Setting Cancel stops the close, so a failed save never throws away the user's
				// changes.
				e.Cancel = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlPersonXLanguage1 = new GarriTia.ctlPersonXLanguage();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlPersonXLanguage1
			// 
			this.ctlPersonXLanguage1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlPersonXLanguage1.Location = new System.Drawing.Point(8, 8);
			this.ctlPersonXLanguage1.Name = "ctlPersonXLanguage1";
			this.ctlPersonXLanguage1.Size = new System.Drawing.Size(544, 264);
			this.ctlPersonXLanguage1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(456, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmPersonXLanguages
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlPersonXLanguage1, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmPersonXLanguages";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Languages";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPersonXLanguages_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
