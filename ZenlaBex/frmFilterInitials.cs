/*
 * Collects choices for a succession summary: an organisation filter, and whether names are listed
 * in full or as initials. The dialog runs no report itself. Preview raises ClickPreview, and the
 * handler reads ShowInitials and GetEmployeeOrgFilter. The dialog stays open after a preview.
 * Cancel closes it through its DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using SelriVel;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterInitials : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RadioButton rdoFull;
		private System.Windows.Forms.RadioButton rdoInitials;
		private ctlSelectOrgFilter ctlOrg;
		private System.Windows.Forms.Label label1;
	
		/// <summary>
		/// Subscribers run the report. This form only forwards the Preview click.
		/// </summary>
		public event EventHandler ClickPreview;
		/// <summary>
		/// Nothing happens when no handler is attached.
		/// </summary>
		public void OnClickPreview(EventArgs e)
		{
			if (ClickPreview != null)
				ClickPreview(this, e);
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterInitials()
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
			this.rdoFull = new System.Windows.Forms.RadioButton();
			this.rdoInitials = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.ctlOrg = new SelriVel.ctlSelectOrgFilter();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdoFull
			// 
			this.rdoFull.Checked = true;
			this.rdoFull.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoFull.Location = new System.Drawing.Point(8, 24);
			this.rdoFull.Name = "rdoFull";
			this.rdoFull.Size = new System.Drawing.Size(80, 16);
			this.rdoFull.TabIndex = 4;
			this.rdoFull.TabStop = true;
			this.rdoFull.Text = "Full names";
			// 
			// rdoInitials
			// 
			this.rdoInitials.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoInitials.Location = new System.Drawing.Point(8, 48);
			this.rdoInitials.Name = "rdoInitials";
			this.rdoInitials.Size = new System.Drawing.Size(72, 16);
			this.rdoInitials.TabIndex = 5;
			this.rdoInitials.Text = "Initials";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdoFull,
																					this.rdoInitials});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(104, 72);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "List names as...";
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(208, 56);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 7;
			this.btnPreview.Text = "&Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(208, 88);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "&Cancel";
			// 
			// ctlOrg
			// 
			this.ctlOrg.Location = new System.Drawing.Point(136, 8);
			this.ctlOrg.Name = "ctlOrg";
			this.ctlOrg.Size = new System.Drawing.Size(168, 24);
			this.ctlOrg.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Show employees where";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilterInitials
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(310, 120);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlOrg,
																		  this.btnCancel,
																		  this.btnPreview,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterInitials";
			this.ShowInTaskbar = false;
			this.Text = "Succession Summary";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// When the name choice is hidden, rdoFull keeps its designer default of Checked, so
		/// ShowInitials returns false.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, string caption, bool showInitials)
		{
			this.groupBox1.Visible = showInitials;
			this.Text = caption;
			// The organisation control is set up with the global context before the form is shown.
			// GetEmployeeOrgFilter relies on it.
			this.ctlOrg.Init(global);
			this.ShowDialog(owner);
		}
		/// <summary>
		/// True only when the Initials button is selected.
		/// </summary>
		public bool ShowInitials
		{
			get {return rdoInitials.Checked;}
		}

		/// <summary>
		/// Passes the organisation filter straight through from the control.
		/// </summary>
		public WellaRia.EmployeeOrgFilter GetEmployeeOrgFilter()
		{
			return ctlOrg.GetEmployeeOrgFilter();
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			this.OnClickPreview(e);
		}
	}
}
