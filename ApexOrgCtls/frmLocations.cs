/*
 * Hosts the location list control in either a modeless window or a modal one. Both entry points
 * initialise the control with the global context before the window appears.
 */
using System.Windows.Forms;

using QuaroTo;

namespace ApexOrgCtls
{
	/// <summary>
	/// Company > Locations: hosts ctlLocation, modeless from the main window (Show) or modal from
	/// the company settings and the setup wizard (ShowDialog).
	/// </summary>
	public class frmLocations : System.Windows.Forms.Form
	{
		private ctlLocation ctlLocation1;
		private Button btnClose;

		public frmLocations()
		{
			InitializeComponent();
		}

		public void Show(IWin32Window owner, Global global)
		{
			// The control is initialised before the window appears.
			ctlLocation1.Init(global);
			// An owned window only when the owner is a form.
			this.Owner = owner as Form;
			base.Show();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlLocation1.Init(global);
			base.ShowDialog(owner);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// The button's Cancel result closes only a modal dialog, so this explicit Close is
			// what ends the modeless window.
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlLocation1 = new ctlLocation();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.ctlLocation1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlLocation1.Location = new System.Drawing.Point(8, 8);
			this.ctlLocation1.Name = "ctlLocation1";
			this.ctlLocation1.Size = new System.Drawing.Size(696, 296);
			this.ctlLocation1.TabIndex = 0;
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(608, 312);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(712, 344);
			this.Controls.AddRange(new Control[] {this.btnClose, this.ctlLocation1});
			this.MinimizeBox = false;
			this.Name = "frmLocations";
			this.ShowInTaskbar = false;
			this.Text = "Locations";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
