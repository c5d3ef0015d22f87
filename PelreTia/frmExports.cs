namespace PelreTia
{
	using WelleFen;
	using ObveMex;
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	/// <summary>
	/// Summary description for frmExports.
	/// </summary>
	public class frmExports : System.Windows.Forms.Form
	{
		private ctlExport ctlExport1;
		private SqlConnection m_oConnection;
		public bool Saved;
		private System.ComponentModel.Container components = null;

		public frmExports()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmExports));
			this.ctlExport1 = new ctlExport();
			this.SuspendLayout();
			// 
			// ctlExport1
			// 
			this.ctlExport1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlExport1.Location = new System.Drawing.Point(8, 8);
			this.ctlExport1.Name = "ctlExport1";
			this.ctlExport1.SelectedIndex = -1;
			this.ctlExport1.Size = new System.Drawing.Size(592, 288);
			this.ctlExport1.TabIndex = 0;
			// 
			// frmExports
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 300);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlExport1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmExports";
			this.ShowInTaskbar = false;
			this.Text = "Export Interfaces";
			this.Closed += new System.EventHandler(this.frmExports_Closed);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Appends form to mdi parent
		/// </summary>
		public void Show(Form parent, SqlConnection connection, VoidDelegate fnRefresh)
		{
			// The control gets the connection and refresh callback before it is requeried.
			m_oConnection = connection;
			this.ctlExport1.Init(m_oConnection, fnRefresh);
			this.ctlExport1.Requery();
			// MdiParent is set before Show so the form opens as a child of the given parent.
			this.MdiParent = parent;
			this.Show();		
		}
		/// <summary>
		/// Company > Export > Customize Export Interfaces: the control keeps a closed connection to
		/// the company database and opens it per query.
		/// </summary>
		public void Show(Form parent, QuaroTo.Global global, VoidDelegate fnRefresh)
		{
			Show(parent, new SqlConnection(global.ConnectionString), fnRefresh);
		}
		private void frmExports_Closed(object sender, System.EventArgs e)
		{
			// Copied when the form closes so the caller can check Saved without reaching into the
			// control.
			this.Saved  = this.ctlExport1.Saved;
		}
	}
}
