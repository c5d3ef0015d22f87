/*
 * A fixed-size modal dialog that shows a ctlTimeSchemas control and an OK button, which closes the
 * dialog with DialogResult.OK. Callers open it through the ShowDialog overload that takes a
 * Global, which prepares the control before the form appears.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using PrivaFen;

namespace ZaldeZo
{
	/// <summary>
	/// Summary description for frmTimeSchemas.
	/// </summary>
	public class frmTimeSchemas : System.Windows.Forms.Form
	{
		private ZaldeZo.ctlTimeSchemas ctlTime;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmTimeSchemas()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The control gets the Global through Init before Requery runs, and both finish before
		/// base.ShowDialog blocks, so the control is filled when first shown.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlTime.Init(global);
			ctlTime.Requery();
			base.ShowDialog(owner);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not during
			// finalization.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTimeSchemas));
			this.ctlTime = new ZaldeZo.ctlTimeSchemas();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlTime
			// 
			this.ctlTime.Location = new System.Drawing.Point(8, 8);
			this.ctlTime.Name = "ctlTime";
			this.ctlTime.SelectedIndex = -1;
			this.ctlTime.Size = new System.Drawing.Size(448, 296);
			this.ctlTime.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmTimeSchemas
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                    this.btnOK,
                                                                    this.ctlTime});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTimeSchemas";
			this.ShowInTaskbar = false;
			this.Text = "Timecard Schemas";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
