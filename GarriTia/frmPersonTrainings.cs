/*
 * Loads one person's training history into an embedded editor and shows it modally. ShowDialog
 * uses one connection to read the person's name for the title and the current user's rights, and
 * that connection is closed before the window opens. It then gives the control its permission,
 * Global and the person before showing the window. Saving happens only in the Closing handler.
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
	/// One person's training in a ctlPersonTraining, with the user's rights on them for that person. Closing
	/// saves the edits; a failed save keeps the dialog open.
	/// </summary>
	public class frmPersonTrainings : System.Windows.Forms.Form
	{
		private GarriTia.ctlPersonTraining ctlPersonTraining1;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmPersonTrainings()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			ReadWriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Training for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.TrainingHistory, personID);
			}
			ctlPersonTraining1.SetPermission(permission);
			ctlPersonTraining1.Init(global);
			ctlPersonTraining1.Requery(personID);
			ShowDialog(owner);
		}

		private void frmPersonTrainings_Closing(object sender, CancelEventArgs e)
		{
			// Closing runs for OK, whose DialogResult closes the form, and for the title-bar
			// close. When nothing has changed, nothing is saved.
			if (!ctlPersonTraining1.Dirty)
				return;
			try
			{
				ctlPersonTraining1.Save();
			}
			catch (Exception ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				// Cancelling the close keeps the unsaved edits on screen so the user can try
				// again.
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
			this.ctlPersonTraining1 = new GarriTia.ctlPersonTraining();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlPersonTraining1
			// 
			this.ctlPersonTraining1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlPersonTraining1.Location = new System.Drawing.Point(8, 8);
			this.ctlPersonTraining1.Name = "ctlPersonTraining1";
			this.ctlPersonTraining1.Size = new System.Drawing.Size(544, 264);
			this.ctlPersonTraining1.TabIndex = 0;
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
			// frmPersonTrainings
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlPersonTraining1, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmPersonTrainings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Training";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPersonTrainings_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
