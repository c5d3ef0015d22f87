/*
 * Wraps ctlExpenseAccounts in a modal window. ShowDialog hands the control the global context and
 * fills it before showing the form. Nothing here requeries a sync after the form closes.
 */
using System.Windows.Forms;
using QuaroTo;

namespace ApexExpenseCtls
{
	/// <summary>
	/// The expense accounts, opened from an expense entry; changes reach the open expense
	/// screens through the expense sync.
	/// </summary>
	public class frmExpenseAccounts : Form
	{
		private System.Windows.Forms.Button btnClose;
		private ctlExpenseAccounts ctlExpenseAccounts1;
		private System.ComponentModel.Container components = null;

		public frmExpenseAccounts()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlExpenseAccounts1.Init(global);
			ctlExpenseAccounts1.Requery();
			// The one-argument call resolves to Form.ShowDialog, not to this method, because the
			// parameter lists differ.
			ShowDialog(owner);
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
			this.btnClose = new System.Windows.Forms.Button();
			this.ctlExpenseAccounts1 = new ctlExpenseAccounts();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(496, 264);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// ctlExpenseAccounts1
			// 
			this.ctlExpenseAccounts1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlExpenseAccounts1.Location = new System.Drawing.Point(8, 8);
			this.ctlExpenseAccounts1.Name = "ctlExpenseAccounts1";
			this.ctlExpenseAccounts1.Size = new System.Drawing.Size(584, 248);
			this.ctlExpenseAccounts1.TabIndex = 0;
			// 
			// frmExpenseAccounts
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(600, 295);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnClose, this.ctlExpenseAccounts1 });
			this.MinimizeBox = false;
			this.Name = "frmExpenseAccounts";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Expense Accounts";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
