/*
 * A modal dialog for EEOC job category choices. ShowDialog initialises and loads the control
 * before display. The Closing handler then saves on every close, whether through OK or the
 * window's close box, and asks the user what to do only after an earlier save has failed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// EEOC job category choices: hosts ctlJobCategories and saves it when the dialog closes.
	/// </summary>
	public class frmJobCategories : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private ApexRecruitmentCtls.ctlJobCategories ctlJobCategories1;
		private System.ComponentModel.Container components = null;

		public frmJobCategories()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlJobCategories1.Init(global);
			ctlJobCategories1.Requery();
			// This call resolves to Form's own ShowDialog rather than to this method.
			this.ShowDialog(owner);
		}

		/// <summary>
		/// Saves on any close; after a failed save Yes retries and Cancel keeps the dialog open.
		/// </summary>
		private void frmJobCategories_Closing(object sender, CancelEventArgs e)
		{
			// After a failed save, any answer other than Yes or Cancelled lets the window close
			// without saving again.
			if (ctlJobCategories1.EncounteredErrorDuringSave)
			{
				switch (StandardMsgs.SaveChanges(this, true))
				{
					case SaveChangesResult.Yes:
						ctlJobCategories1.Save();
						break;
					case SaveChangesResult.Cancelled:
						e.Cancel = true;
						break;
				}
			}
			else
				ctlJobCategories1.Save();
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
			this.ctlJobCategories1 = new ApexRecruitmentCtls.ctlJobCategories();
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
			// ctlJobCategories1
			// 
			this.ctlJobCategories1.Location = new System.Drawing.Point(8, 8);
			this.ctlJobCategories1.Name = "ctlJobCategories1";
			this.ctlJobCategories1.Size = new System.Drawing.Size(448, 264);
			this.ctlJobCategories1.TabIndex = 0;
			// 
			// frmJobCategories
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlJobCategories1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmJobCategories";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "EEOC Job Category Choices";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmJobCategories_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
