/*
 * Shows the custom-field editor in a modal dialog. ShowDialog initializes and fills the hosted
 * control before the dialog opens, then reads its Changed flag once the dialog closes, and only
 * then requeries CustomFieldsSync.
 */
namespace ApexCustomFieldCtls
{
	using System.Windows.Forms;

	using QuaroTo;

	/// <summary>
	/// Employees > Custom Fields: hosts ctlCustomFields. When the definitions changed, every
	/// person's custom-field panel is rebuilt through CustomFieldsSync.
	/// </summary>
	public class frmCustomFields : System.Windows.Forms.Form
	{
		private ctlCustomFields ctlCustomFields1;
		private Button btnClose;

		public frmCustomFields()
		{
			InitializeComponent();
		}

		public bool Changed
		{
			get { return ctlCustomFields1.Changed; }
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlCustomFields1.Init(global);
			ctlCustomFields1.Requery();
			base.ShowDialog(owner);
			// Changed is read only after the modal loop returns, so the sync requeries once per
			// dialog however many edits were made.
			if (Changed)
			{
				global.Syncs.CustomFieldsSync.Requery();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlCustomFields1 = new ctlCustomFields();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.ctlCustomFields1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlCustomFields1.Location = new System.Drawing.Point(8, 8);
			this.ctlCustomFields1.Name = "ctlCustomFields1";
			this.ctlCustomFields1.Size = new System.Drawing.Size(440, 296);
			this.ctlCustomFields1.TabIndex = 0;
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(352, 312);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(456, 344);
			this.Controls.AddRange(new Control[] {this.btnClose, this.ctlCustomFields1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomFields";
			this.ShowInTaskbar = false;
			this.Text = "Custom Fields";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
