/*
 * Edits the shared union list rather than one person's. Rights come from an object-level
 * permission that has only write, create and delete flags. ShowDialog adds Read, loads the grid
 * and shows it modally. After it returns, the union sync in Global is refreshed if the grid
 * reports changes. Saving is left to the Closing handler.
 */
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Edits the union choices (name and bargaining unit) in a ctlUnions grid. OK and closing
	/// save the edits; a failed save keeps the dialog open.
	/// </summary>
	public class frmUnions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private GarriTia.ctlUnions ctlUnions1;
		private System.ComponentModel.Container components = null;

		public frmUnions()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The user's rights on unions are set on the grid before it opens. Other screens that
		/// list unions reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
			{
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.Unions);
			}
			// Read is always added, so the grid can show the unions even when the user may change
			// none of them.
			ctlUnions1.SetPermission(ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)permission);
			ctlUnions1.Init(global);
			ctlUnions1.Requery();

			ShowDialog(owner);

			// Checked only after the modal loop has ended, by which time the Closing handler has
			// already run.
			if (ctlUnions1.Changed)
				global.Syncs.UnionSync.Requery();
		}

		private void frmUnions_Closing(object sender, CancelEventArgs e)
		{
			if (!ctlUnions1.Dirty)
				return;
			try
			{
				ctlUnions1.Save();
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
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
			this.btnOK = new System.Windows.Forms.Button();
			this.ctlUnions1 = new GarriTia.ctlUnions();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// ctlUnions1
			// 
			this.ctlUnions1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlUnions1.Location = new System.Drawing.Point(8, 8);
			this.ctlUnions1.Name = "ctlUnions1";
			this.ctlUnions1.Size = new System.Drawing.Size(448, 264);
			this.ctlUnions1.TabIndex = 0;
			// 
			// frmUnions
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnOK,
				this.ctlUnions1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmUnions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Unions";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmUnions_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
