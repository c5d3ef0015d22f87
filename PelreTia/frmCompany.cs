/*
 * Shows the company settings control as a modal dialog that opens only for system administrators.
 * ShowDialog opens the given connection just long enough to check permissions, closes it again,
 * and passes it to the control still closed. Edits raise DirtyRaised, which enables Apply, and
 * Apply saves and disables it again. Its Enabled state is therefore the unsaved-changes flag that
 * the Closing handler hands to the save prompt.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using TorreRix;
using WellaRia;

namespace PelreTia {
	public class frmCompany : Form {
		private ctlCompany ctlCompany1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSave;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmCompany() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, UserSettings userSettings, CompanySettings companySettings, RequerySync locationsSync, ApexHelp help, CompanySettingsTabEnum page) {
			bool isUserSysAdmin;
			// The finally closes the connection even if the permission query throws, so the
			// connection is back in its closed state either way.
			closedConnection.Open();
			try {
				isUserSysAdmin = Permissions.IsCurrentUserSysAdmin(closedConnection);
			}
			finally {
				closedConnection.Close();
			}
			if (isUserSysAdmin) {
				ctlCompany1.Init(closedConnection, userSettings, companySettings, locationsSync, help, page);
				ShowDialog(owner);
			}
			else {
				// Non-administrators get a message instead, and the form is never shown.
				StandardMsgs.Inform(owner, "Only system administrators and members of db_owner can open company settings.", 
          "Permission Denied");
			}
		}

		#region Events
		#region Event Handlers
		#region button
		private void btnOK_Click(object sender, System.EventArgs e) {
			this.Save();
		}
		#endregion
		#endregion

		/// <summary>
		/// Apply stays disabled until the control raises DirtyRaised again, so it cannot be used
		/// again until there is a further edit.
		/// </summary>
		private void Save() {
			// Save changes.
			this.ctlCompany1.Save();
			this.btnSave.Enabled = false;
			StandardMsgs.Inform("If other users have the software open then they may not see these changes until they close and reopen.", "Settings Saved");
		}

		/// <summary>
		/// Also runs for the Close button, whose DialogResult ends the modal dialog. Choosing save
		/// writes the changes and lets the form close. Ignoring them refreshes the control's
		/// subfolders before closing. Any other answer cancels the close.
		/// </summary>
		private void frmCompany_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			SaveChangesResult result = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			if (result == SaveChangesResult.SaveChanges) {
				this.Save();
			}
			else if (result == SaveChangesResult.Ignore) {
				this.ctlCompany1.RefreshSubfolders();
			}
			else {
				e.Cancel = true;
			}
		}

		private void ctlCompany1_DirtyRaised(object sender, System.EventArgs e) {
			btnSave.Enabled = true;
		}

		#endregion
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.ctlCompany1 = new PelreTia.ctlCompany();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctlCompany1
            // 
            this.ctlCompany1.Currency = "RP";
            this.ctlCompany1.Location = new System.Drawing.Point(8, 8);
            this.ctlCompany1.Name = "ctlCompany1";
            this.ctlCompany1.Size = new System.Drawing.Size(728, 480);
            this.ctlCompany1.TabIndex = 17;
            this.ctlCompany1.DirtyRaised += new System.EventHandler(this.ctlCompany1_DirtyRaised);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(640, 496);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "&Close";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(536, 496);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 24;
            this.btnSave.Text = "&Apply";
            this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmCompany
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(746, 527);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnCancel,
                                                                          this.btnSave,
                                                                          this.ctlCompany1});
            this.Text = "Company Settings";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCompany";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCompany_Closing);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
