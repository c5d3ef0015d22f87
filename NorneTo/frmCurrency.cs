/*
 * A dialog that wraps a currency control. ShowDialog seeds the control with the current symbol and
 * shows it modally, and the caller reads Currency afterwards.
 */
using System.Windows.Forms;

namespace NorneTo
{
	/// <summary>
	/// Picks the currency symbol the program shows beside money amounts (the wizard's Currency
	/// button). Currency holds the choice when the dialog returns OK.
	/// </summary>
	public class frmCurrency : System.Windows.Forms.Form
	{
		private PelreTia.ctlCurrency ctlCurrency1;
		private Button btnOK;
		private Button btnCancel;

		public frmCurrency()
		{
			InitializeComponent();
		}

		public string Currency
		{
			get { return ctlCurrency1.Currency; }
		}

		public void ShowDialog(IWin32Window owner, string currency)
		{
			ctlCurrency1.Currency = currency;
			// The dialog result is not returned. A caller must check the form's DialogResult to
			// know whether OK was pressed.
			base.ShowDialog(owner);
		}

		private void InitializeComponent()
		{
			this.ctlCurrency1 = new PelreTia.ctlCurrency();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.ctlCurrency1.Location = new System.Drawing.Point(8, 8);
			this.ctlCurrency1.Name = "ctlCurrency1";
			this.ctlCurrency1.TabIndex = 0;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(96, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(200, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 104);
			this.Controls.AddRange(new Control[] {this.ctlCurrency1, this.btnOK, this.btnCancel});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCurrency";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Currency";
			this.ResumeLayout(false);
		}
	}
}
