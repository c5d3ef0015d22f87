/*
 * Shows ctlPreferences in a dialog, running its Init and then Requery before opening, and on OK
 * saves it only if it reports changes. Cancel closes without saving.
 */
using System.Windows.Forms;
using QuaroTo;

namespace PelreTia
{
	/// <summary>
	/// Company > User Preferences: hosts ctlPreferences and saves it on OK.
	/// </summary>
	public class frmPreferences : System.Windows.Forms.Form
	{
		private ctlPreferences ctlPreferences1;
		private Button btnOK;
		private Button btnCancel;

		public frmPreferences()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlPreferences1.Init(global);
			ctlPreferences1.Requery();
			base.ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// An unchanged control is not saved, but OK still closes the dialog.
			if (ctlPreferences1.Dirty)
				ctlPreferences1.Save();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.ctlPreferences1 = new ctlPreferences();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.ctlPreferences1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlPreferences1.Location = new System.Drawing.Point(8, 8);
			this.ctlPreferences1.Name = "ctlPreferences1";
			this.ctlPreferences1.Size = new System.Drawing.Size(400, 280);
			this.ctlPreferences1.TabIndex = 0;
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(208, 296);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(312, 296);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 328);
			this.Controls.AddRange(new Control[] {this.ctlPreferences1, this.btnOK, this.btnCancel});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPreferences";
			this.ShowInTaskbar = false;
			this.Text = "User Preferences";
			this.ResumeLayout(false);
		}
	}
}
