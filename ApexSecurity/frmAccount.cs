/*
 * A modal dialog that loads and edits one user's note, role membership and permissions, and saves
 * whatever changed. ShowDialog stores the user id and global object, loads the note and membership
 * through Requery, and initializes the permission control before showing the form. Each part keeps
 * its own dirty state: the note sets m_fDirtyNote, and the two child controls raise DirtyRaised.
 * Any of these enables Save. Save writes the note and permissions in one transaction, then
 * membership through SaveConnection, and sets the public Updated flags.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using QuaroTo;
using WelleFen;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// Summary description for frmAccount.
	/// </summary>
	public class frmAccount : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.TabControl tabControl1;
		protected System.Windows.Forms.TabPage tpSummary;
		protected System.Windows.Forms.TabPage tpPermissions;
		protected System.Windows.Forms.Button btnHelp;
		protected System.Windows.Forms.Button btnSave;
		protected System.Windows.Forms.Button btnClose;
		protected ApexSecurity.ctlPermission ctlPermission1;
		protected System.Windows.Forms.TextBox txtNote;

		protected int m_iUID;
		protected string m_tUserText;
		protected System.Windows.Forms.TabPage tpMembership;
		public ApexSecurity.ctlMembership ctlMembership1;
		/// <summary>
		/// Set by note edits, and cleared on each ShowDialog call and after a successful save. It
		/// decides whether UpdateUserComment runs.
		/// </summary>
		private bool m_fDirtyNote;
		/// <summary>
		/// Set once the transaction commits or membership is saved. UpdatedMembership and
		/// UpdatedNote tell which of those parts was written.
		/// </summary>
		public bool Updated;
		public bool UpdatedMembership, UpdatedNote;
		private System.Windows.Forms.Label label1;
		QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAccount()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Returns the current text box contents, whether or not they have been saved.
		/// </summary>
		public string Note
		{
			get { return this.txtNote.Text; }
		}

		/// <summary>
		/// Loads the data before showing the dialog. The update flags are reset on each call.
		/// </summary>
		public virtual void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, int uid, string userText)
		{
			//Initialize fields.
			m_fDirtyNote = false;
			m_iUID = uid;
			m_oGlobal = global;
			this.Text = userText;
			m_tUserText = userText;
			// The handler is detached while Requery fills the note, so loading does not mark it
			// dirty or enable Save.
			txtNote.TextChanged -= new System.EventHandler(txtNote_TextChanged);
			using (SqlConnection openConnection = global.OpenConnection())
				Requery(openConnection);
				
			ctlPermission1.Init(global, uid, userText);
			this.txtNote.TextChanged += new System.EventHandler(txtNote_TextChanged);
			Updated = false;
			this.UpdatedMembership = false;
			this.UpdatedNote = false;

			ShowDialog(owner);
		}

		/// <summary>
		/// Runs on the connection opened in ShowDialog while TextChanged is detached. An override
		/// can load more data on that same connection.
		/// </summary>
		protected virtual void Requery(SqlConnection openConnection)
		{
			this.txtNote.Text = Permissions.GetUserComment(openConnection, m_iUID);
			ctlMembership1.Requery(openConnection, m_iUID);
		}

		private void txtNote_TextChanged(object sender, System.EventArgs e)
		{
			m_fDirtyNote = true;
			HandleDirty(sender, e);
		}
		/// <summary>
		/// Shared by the note box and both child controls' DirtyRaised events. It only enables
		/// Save; each part's own dirty state decides what Save writes.
		/// </summary>
		protected void HandleDirty(object sender, System.EventArgs e)
		{
			this.btnSave.Enabled = true;
		}

		
		/// <summary>
		/// Save disables btnSave before Close, so the Closing handler passes false to the save
		/// prompt. If Save throws, Close is not reached.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
			Close();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			m_oGlobal.Help.ShowHelp(HelpTopicEnum.SecurityWindowsAccount);
		}
		
		private void Save()
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				// The note and the permissions are saved in one transaction. If the rollback
				// fails, that error is dropped and the original exception is rethrown, which also
				// skips the membership save.
				if (this.ctlPermission1.Dirty || m_fDirtyNote)
				{
					// The note update and the permission save both receive this transaction, so
					// they commit or roll back together.
					SqlTransaction oTrans = openConnection.BeginTransaction();
					try
					{
						if (m_fDirtyNote)
							Permissions.UpdateUserComment(oTrans, m_iUID, this.txtNote.Text);

						if (ctlPermission1.Dirty)
							ctlPermission1.Save(oTrans);
						oTrans.Commit();
						Updated = true;
					}
					catch
					{
						try
						{
							oTrans.Rollback();
						}
						catch
						{
						}
						throw;
					}
				}
				//Do this outside of the transaction, because we don't want to lose the changes
				//if our SaveConnection functions work but the transaction in the Save functions
				//rolled back.  The user can also press Save again.
				if (m_fDirtyNote)
				{
					// Reached with a dirty note only after the commit succeeded, because any
					// failure rethrows above.
					this.UpdatedNote = true;
					m_fDirtyNote = false;
				}
				SaveConnection(openConnection);
			}
			// Reached only if every save succeeded. After an exception the Save button stays
			// enabled.
			this.ctlPermission1.Dirty = false;
			this.btnSave.Enabled = false;
		}
		/// <summary>
		/// Runs on the same connection, outside the transaction. Updated is set here only when
		/// membership had changes.
		/// </summary>
		protected virtual void SaveConnection(SqlConnection openConnection)
		{
			if (ctlMembership1.Dirty)
			{
				ctlMembership1.Save(openConnection, m_tUserText);
				Updated = true;
				this.UpdatedMembership = true;
			}
		}

		private void frmAccountMembers_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//Prompt to save unsaved changes when closing
			SaveChangesResult oResult = StandardMsgs.SaveChanges(this, this.btnSave.Enabled);
			// Save runs here only when the prompt returns Save. Other results close the dialog
			// without writing, unless the result is Cancel.
			if (oResult == SaveChangesResult.Save)
			{
				Save();
			}
			// Cancel keeps the dialog open. If Save throws, the exception leaves this handler.
			e.Cancel = (oResult == SaveChangesResult.Cancel); 
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpSummary = new System.Windows.Forms.TabPage();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.tpMembership = new System.Windows.Forms.TabPage();
			this.ctlMembership1 = new ApexSecurity.ctlMembership();
			this.tpPermissions = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlPermission1 = new ApexSecurity.ctlPermission();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tpSummary.SuspendLayout();
			this.tpMembership.SuspendLayout();
			this.tpPermissions.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpSummary);
			this.tabControl1.Controls.Add(this.tpMembership);
			this.tabControl1.Controls.Add(this.tpPermissions);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(408, 488);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.Visible = false;
			// 
			// tpSummary
			// 
			this.tpSummary.Controls.Add(this.txtNote);
			this.tpSummary.Location = new System.Drawing.Point(4, 22);
			this.tpSummary.Name = "tpSummary";
			this.tpSummary.Size = new System.Drawing.Size(400, 462);
			this.tpSummary.TabIndex = 0;
			this.tpSummary.Text = "Summary";
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.AcceptsTab = true;
			this.txtNote.Location = new System.Drawing.Point(8, 8);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(384, 448);
			this.txtNote.TabIndex = 2;
			this.txtNote.Text = "textBox1";
			// 
			// tpMembership
			// 
			this.tpMembership.Controls.Add(this.ctlMembership1);
			this.tpMembership.Location = new System.Drawing.Point(4, 22);
			this.tpMembership.Name = "tpMembership";
			this.tpMembership.Size = new System.Drawing.Size(400, 462);
			this.tpMembership.TabIndex = 1;
			this.tpMembership.Text = "Membership";
			// 
			// ctlMembership1
			// 
			this.ctlMembership1.Caption = "Check the roles to which this user  belongs.";
			this.ctlMembership1.Location = new System.Drawing.Point(8, 8);
			this.ctlMembership1.Name = "ctlMembership1";
			this.ctlMembership1.Size = new System.Drawing.Size(384, 448);
			this.ctlMembership1.TabIndex = 0;
			this.ctlMembership1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// tpPermissions
			// 
			this.tpPermissions.Controls.Add(this.label1);
			this.tpPermissions.Controls.Add(this.ctlPermission1);
			this.tpPermissions.Location = new System.Drawing.Point(4, 22);
			this.tpPermissions.Name = "tpPermissions";
			this.tpPermissions.Size = new System.Drawing.Size(400, 462);
			this.tpPermissions.TabIndex = 2;
			this.tpPermissions.Text = "Permissions";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 424);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Tip: Typically you only need to set \"Allow\" permissions. Setting \"Deny\" permission" +
				"s is usually unnecessary and complicates maintenance.";
			// 
			// ctlPermission1
			// 
			this.ctlPermission1.Location = new System.Drawing.Point(8, 8);
			this.ctlPermission1.Name = "ctlPermission1";
			this.ctlPermission1.Size = new System.Drawing.Size(384, 408);
			this.ctlPermission1.TabIndex = 0;
			this.ctlPermission1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// btnHelp
			// 
			this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnHelp.Location = new System.Drawing.Point(112, 504);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(96, 24);
			this.btnHelp.TabIndex = 9;
			this.btnHelp.Text = "&Help...";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(216, 504);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 10;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(320, 504);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 11;
			this.btnClose.Text = "&Close";
			// 
			// frmAccount
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 536);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAccount";
			this.ShowInTaskbar = false;
			this.Text = "frmAccount";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAccountMembers_Closing);
			this.Load += new System.EventHandler(this.frmAccount_Load);
			this.tabControl1.ResumeLayout(false);
			this.tpSummary.ResumeLayout(false);
			this.tpMembership.ResumeLayout(false);
			this.tpPermissions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The tab control is hidden in the designer and shown on Load, which runs inside
		/// ShowDialog after the data has been loaded.
		/// </summary>
		private void frmAccount_Load(object sender, System.EventArgs e)
		{
			this.tabControl1.Visible = true;
		}
	}
}
