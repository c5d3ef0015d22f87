/*
 * Shows ctlInvoiceTemplates in a modal dialog. ShowDialog reads the current user's permission on
 * invoice templates, initialises the control, applies the permission, and loads the list before
 * showing; the control must be initialised before the other two calls.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace ObteMex
{
	/// <summary>
	/// Receivables > List / Edit Invoice Templates: the invoice templates, shown modally.
	/// </summary>
	public class frmInvoiceTemplates : Form
	{
		private System.Windows.Forms.Button btnClose;
		private ctlInvoiceTemplates ctlInvoiceTemplates1;
		private System.ComponentModel.Container components = null;

		public frmInvoiceTemplates()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.InvoiceTemplates);
			ctlInvoiceTemplates1.Init(global);
			// The permission is converted through its integer value, so its flags carry over bit
			// for bit, and Read is always added so the list can be viewed with no other rights.
			ctlInvoiceTemplates1.SetPermission(ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)(int)permission);
			ctlInvoiceTemplates1.Requery();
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
			this.ctlInvoiceTemplates1 = new ctlInvoiceTemplates();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(352, 264);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// ctlInvoiceTemplates1
			// 
			this.ctlInvoiceTemplates1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlInvoiceTemplates1.Location = new System.Drawing.Point(8, 8);
			this.ctlInvoiceTemplates1.Name = "ctlInvoiceTemplates1";
			this.ctlInvoiceTemplates1.Size = new System.Drawing.Size(440, 248);
			this.ctlInvoiceTemplates1.TabIndex = 0;
			// 
			// frmInvoiceTemplates
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(456, 295);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnClose,
				this.ctlInvoiceTemplates1});
			this.MinimizeBox = false;
			this.Name = "frmInvoiceTemplates";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Invoice Templates";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
