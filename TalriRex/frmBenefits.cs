/*
 * Opens a modal list of benefits. ShowDialog reads the current user's permission on the benefits
 * object, then initializes and fills the hosted control over the same connection. It then hands
 * the control that permission, with Read always added, and shows the form.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// Benefits > List / Edit Benefits: the insurance benefits and TDRP plans, shown modally.
	/// </summary>
	public class frmBenefits : Form
	{
		private System.Windows.Forms.Button btnClose;
		private ctlBenefits ctlBenefits1;
		private System.ComponentModel.Container components = null;

		public frmBenefits()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
			{
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.Benefits);
				ctlBenefits1.Init(global);
				// Requery runs inside the using block, so it reuses the connection opened for the
				// permission check. That connection is disposed before the dialog appears.
				ctlBenefits1.Requery(connection);
			}
			// Anyone who can open the list may read it.
			ctlBenefits1.SetPermission(ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)(int)permission);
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
			this.ctlBenefits1 = new ctlBenefits();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(352, 312);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(104, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// ctlBenefits1
			// 
			this.ctlBenefits1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlBenefits1.Location = new System.Drawing.Point(8, 8);
			this.ctlBenefits1.Name = "ctlBenefits1";
			this.ctlBenefits1.Size = new System.Drawing.Size(448, 296);
			this.ctlBenefits1.TabIndex = 0;
			// 
			// frmBenefits
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(464, 343);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnClose,
				this.ctlBenefits1});
			this.MinimizeBox = false;
			this.Name = "frmBenefits";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Benefits";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
