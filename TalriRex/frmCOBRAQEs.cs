/*
 * Hosts the COBRA qualifying events control in a modal dialog that saves whenever it closes.
 * ShowDialog initializes the control, hooks the Closing handler and shows the form. After the form
 * closes it requeries the shared sync, but only if the control reports a change. Closing cancels
 * itself when the save returns false or throws.
 */
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using PrisaTia;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// Benefits > COBRA Qualifying Events: the dialog that hosts ctlCOBRAQEs, shown modally.
	/// </summary>
	public class frmCOBRAQEs : Form
	{
		private System.Windows.Forms.Button btnOK;
		private ctlCOBRAQEs ctlCOBRAQEs1;
		private System.ComponentModel.Container components = null;

		public frmCOBRAQEs()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlCOBRAQEs1.Init(global);
			// The handler is added on every call to this method.
			Closing += new System.ComponentModel.CancelEventHandler(ClosedForm);
			ShowDialog(owner);
			// The select boxes that list the events reload once the dialog has closed.
			if (ctlCOBRAQEs1.Changed)
				global.Syncs.COBRAQESync.Requery();
		}

		/// <summary>
		/// Closing saves. After a failed save the user is asked first: Yes retries and stays open
		/// if it fails again, Cancel stays open, No closes without saving.
		/// </summary>
		private void ClosedForm(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (ctlCOBRAQEs1.EncounteredErrorDuringSave)
			{
				SaveChangesResult result = StandardMsgs.SaveChanges(this, true);
				if (result == SaveChangesResult.Yes)
					e.Cancel = !TrySave();
				if (result == SaveChangesResult.Cancel)
					e.Cancel = true;
			}
			else
				e.Cancel = !TrySave();
		}

		private bool TrySave()
		{
			try
			{
				// Both a false result from Save and an exception make TrySave return false. For an
				// exception, its message is shown to the user first.
				return ctlCOBRAQEs1.Save();
			}
			catch (System.Exception err)
			{
				StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(err), "Save Failed");
				return false;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, so pressing OK saves through ClosedForm and may leave the
			// dialog open.
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.ctlCOBRAQEs1 = new ctlCOBRAQEs();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(440, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ctlCOBRAQEs1
			// 
			this.ctlCOBRAQEs1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlCOBRAQEs1.Location = new System.Drawing.Point(8, 8);
			this.ctlCOBRAQEs1.Name = "ctlCOBRAQEs1";
			this.ctlCOBRAQEs1.Size = new System.Drawing.Size(528, 240);
			this.ctlCOBRAQEs1.TabIndex = 0;
			// 
			// frmCOBRAQEs
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 287);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnOK,
				this.ctlCOBRAQEs1});
			this.MinimizeBox = false;
			this.Name = "frmCOBRAQEs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "COBRA Qualifying Events";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
