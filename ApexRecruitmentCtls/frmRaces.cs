/*
 * Shows the EEOC ethnicity list in a modal dialog and saves it whenever the dialog closes, whether
 * through OK, the close box or any other way. ShowDialog initializes and loads the control before
 * showing it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// EEOC ethnicity choices: hosts ctlRaces and saves it when the dialog closes.
	/// </summary>
	public class frmRaces : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private ApexRecruitmentCtls.ctlRaces ctlRaces1;
		private System.ComponentModel.Container components = null;

		public frmRaces()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlRaces1.Init(global);
			ctlRaces1.Requery();
			// This call goes to the Form overload. Its result is not used, since the Closing
			// handler saves on every close.
			this.ShowDialog(owner);
		}

		/// <summary>
		/// Saves on any close; after a failed save Yes retries and Cancel keeps the dialog open.
		/// </summary>
		private void frmRaces_Closing(object sender, CancelEventArgs e)
		{
			if (ctlRaces1.EncounteredErrorDuringSave)
			{
				// Any answer other than Yes or Cancelled lets the dialog close without saving
				// again.
				switch (StandardMsgs.SaveChanges(this, true))
				{
					case SaveChangesResult.Yes:
						ctlRaces1.Save();
						break;
					case SaveChangesResult.Cancelled:
						e.Cancel = true;
						break;
				}
			}
			else
				ctlRaces1.Save();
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
			this.ctlRaces1 = new ApexRecruitmentCtls.ctlRaces();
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
			// ctlRaces1
			// 
			this.ctlRaces1.Location = new System.Drawing.Point(8, 8);
			this.ctlRaces1.Name = "ctlRaces1";
			this.ctlRaces1.Size = new System.Drawing.Size(448, 264);
			this.ctlRaces1.TabIndex = 0;
			// 
			// frmRaces
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlRaces1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRaces";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "EEOC Ethnicity Choices";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmRaces_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
