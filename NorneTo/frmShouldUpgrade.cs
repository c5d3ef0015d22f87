/*
 * Explains why the chosen features need another product, and offers a Purchase button for that
 * product. ShowDialog stores the global object, the current product and the target product for the
 * button handler. It then sets the caption, the reason and the button text, and shows the form. OK
 * and Esc both just close it.
 */
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace NorneTo
{
	/// <summary>
	/// Tells the user that the features chosen need another product than the licensed one, with a
	/// link to its purchase page. The choice of features is not changed here.
	/// </summary>
	public class frmShouldUpgrade : System.Windows.Forms.Form
	{
		private Label lblReason;
		private Button btnPurchase;
		private Button btnOK;
		private Global m_oGlobal;
		private ProductEnum m_eProduct;
		private ProductEnum m_eUpgradeTo;

		public frmShouldUpgrade()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, string caption, string reason, ProductEnum product, ProductEnum upgradeTo)
		{
			m_oGlobal = global;
			m_eProduct = product;
			m_eUpgradeTo = upgradeTo;
			this.Text = caption;
			lblReason.Text = reason;
			btnPurchase.Text = "Purchase " + Products.GetName(upgradeTo) + "...";
			base.ShowDialog(owner);
		}

		private void btnPurchase_Click(object sender, System.EventArgs e)
		{
			// Uses the values stored by ShowDialog, so the button works only after that call. The
			// license key and the form's window handle are passed along.
			Browser.OpenPurchaseUrl(m_oGlobal.License.Key, m_eProduct, m_eUpgradeTo, this.Handle);
		}

		private void InitializeComponent()
		{
			this.lblReason = new Label();
			this.btnPurchase = new Button();
			this.btnOK = new Button();
			this.SuspendLayout();
			this.lblReason.Location = new System.Drawing.Point(8, 8);
			this.lblReason.Name = "lblReason";
			this.lblReason.Size = new System.Drawing.Size(400, 200);
			this.btnPurchase.Location = new System.Drawing.Point(8, 216);
			this.btnPurchase.Name = "btnPurchase";
			this.btnPurchase.Size = new System.Drawing.Size(192, 24);
			this.btnPurchase.TabIndex = 1;
			this.btnPurchase.Click += new System.EventHandler(this.btnPurchase_Click);
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(312, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(416, 248);
			this.Controls.AddRange(new Control[] {this.lblReason, this.btnPurchase, this.btnOK});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmShouldUpgrade";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
