/*
 * Lets database owners edit the list of compensation adjustments in a modal grid dialog. The
 * static ShowDialog checks ownership on a connection that is disposed right after the check. Other
 * users get a message and nothing more; owners get the form, which is created, shown and disposed.
 * Closing saves through ClosedForm and cancels the close when Save returns false, so a failed save
 * keeps the dialog open. After the dialog returns, the shared compensation adjustments sync is
 * requeried only if the grid reports a save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObveMex
{
	/// <summary>
	/// Summary description for frmCompensationAdjustments.
	/// </summary>
	public class frmCompensationAdjustments : System.Windows.Forms.Form
	{
		private ObveMex.ctlCompensationAdjustments ctlCompensationAdjustments1;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmCompensationAdjustments()
		{
			InitializeComponent();
		}

		public static void ShowDialog(IWin32Window owner, Global @global)
		{
			bool		bIsCurrentUserDBOwner;
			// The using covers only the next statement, so the connection is closed before any
			// dialog appears.
			using (SqlConnection cnn = @global.OpenConnection())
			bIsCurrentUserDBOwner = Permissions.IsCurrentUserDBOwner(cnn);
			if (! bIsCurrentUserDBOwner)
			{
				StandardMsgs.Inform(owner, "Only system administrators and members of db_owner can change the list of available compensation adjustments.", "Permission Denied");
				return;
			}
			using (frmCompensationAdjustments form = new frmCompensationAdjustments())
			form.MyShowDialog(owner, @global);
		}

		private void MyShowDialog(IWin32Window owner, Global @global)
		{
			ctlCompensationAdjustments1.Init(@global);
			// Subscribed before ShowDialog, which blocks until the form closes.
			this.Closing += new CancelEventHandler(this.ClosedForm);
			this.ShowDialog(owner);
			if (ctlCompensationAdjustments1.Saved)
			@global.Syncs.CompensationAdjustmentsSync.Requery();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (! ctlCompensationAdjustments1.EncounteredErrorDuringSave)
			{
				Close();
				return;
			}

			// A clean grid closes without another save; a failed save leaves the form open with
			// ClosedForm still attached.
			if (! ctlCompensationAdjustments1.Dirty || ctlCompensationAdjustments1.Save())
			{
				this.Closing -= new CancelEventHandler(this.ClosedForm);
				Close();
			}
		}

		private void ClosedForm(object sender, CancelEventArgs e)
		{
			if (ctlCompensationAdjustments1.EncounteredErrorDuringSave)
			{
				switch (StandardMsgs.SaveChanges(this, true))
				{
					case SaveChangesResult.No:
						// Answering No retries the save and keeps the dialog open if it fails
						// again.
						e.Cancel = ! ctlCompensationAdjustments1.Save();
						break;
					case SaveChangesResult.Cancel:
						e.Cancel = true;
						break;
				}
			}
			else
			{
				e.Cancel = ! ctlCompensationAdjustments1.Save();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlCompensationAdjustments1 = new ObveMex.ctlCompensationAdjustments();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlCompensationAdjustments1
			// 
			this.ctlCompensationAdjustments1.AllowSorting = false;
			this.ctlCompensationAdjustments1.AlternatingBackColor = System.Drawing.Color.Azure;
			this.ctlCompensationAdjustments1.Caption = "";
			this.ctlCompensationAdjustments1.ColumnHeadersVisible = true;
			this.ctlCompensationAdjustments1.Location = new System.Drawing.Point(8, 8);
			this.ctlCompensationAdjustments1.Name = "ctlCompensationAdjustments1";
			this.ctlCompensationAdjustments1.PermissionDenied = false;
			this.ctlCompensationAdjustments1.ReadOnly = false;
			this.ctlCompensationAdjustments1.RowHeaderWidth = 35;
			this.ctlCompensationAdjustments1.Size = new System.Drawing.Size(496, 296);
			this.ctlCompensationAdjustments1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(408, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmCompensationAdjustments
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(514, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlCompensationAdjustments1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCompensationAdjustments";
			this.ShowInTaskbar = false;
			this.Text = "Adjustments";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
