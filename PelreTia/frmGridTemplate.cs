namespace PelreTia
{
	using WellaRia;
	using WelleFen;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	/// <summary>
	/// Summary description for frmGridTemplate.
	/// </summary>
	public class frmGridTemplate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnClose;
		private ZenlaBex.ctlAxGridTemplate ctlAxGridTemplate2;
		private System.ComponentModel.Container components = null;

		public frmGridTemplate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Reports > Custom View Templates: the list opens a template's people grid through fnOpenGrid.
		/// </summary>
		public void ShowDialog(Form owner, QuaroTo.Global global, IntReturnBoolDelegate fnOpenGrid)
		{
			// Init
			this.ctlAxGridTemplate2.Init(global, fnOpenGrid);
			this.ctlAxGridTemplate2.Requery();

			// Show template form
			this.ShowDialog(owner);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmGridTemplate));
			this.btnClose = new System.Windows.Forms.Button();
			this.ctlAxGridTemplate2 = new ZenlaBex.ctlAxGridTemplate();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(344, 256);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			// 
			// ctlAxGridTemplate2
			// 
			this.ctlAxGridTemplate2.Location = new System.Drawing.Point(8, 8);
			this.ctlAxGridTemplate2.Name = "ctlAxGridTemplate2";
			this.ctlAxGridTemplate2.SelectedIndex = -1;
			this.ctlAxGridTemplate2.Size = new System.Drawing.Size(432, 272);
			this.ctlAxGridTemplate2.TabIndex = 0;
			// 
			// frmGridTemplate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 285);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.ctlAxGridTemplate2});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGridTemplate";
			this.ShowInTaskbar = false;
			this.Text = "Templates";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
