/*
 * Edits the user's saved benefit filter and runs the insurance enrollment report from it.
 * ShowDialog loads the filter control from global.UserSettings.BenefitFilter. Preview writes the
 * edits back into that same object before running the report. As a result, the choices stay in
 * UserSettings even when the run fails. The dialog closes only when the report run returns true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using PrisaTia;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterInsuranceEnrollment.
	/// </summary>
	public class frmFilterInsuranceEnrollment : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnCancel;
		private ctlInsuranceFilter ctlFilter;

		/// <summary>
		/// Set only in ShowDialog. btnPrint_Click needs it, so the form must be opened through that
		/// overload.
		/// </summary>
		private Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterInsuranceEnrollment()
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

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlFilter.Init(global, global.UserSettings.BenefitFilter);
			this.ShowDialog(owner);
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// The filter in UserSettings is updated first, so the report runs with what is now on
			// screen.
			ctlFilter.SetFilter(m_oGlobal.UserSettings.BenefitFilter);
			if (Reports.RunInsuranceEnrollment(this, m_oGlobal, m_oGlobal.UserSettings.BenefitFilter))
				this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlFilter = new ctlInsuranceFilter();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlFilter
			// 
			this.ctlFilter.Location = new System.Drawing.Point(8, 8);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(496, 240);
			this.ctlFilter.TabIndex = 0;
			// 
			// btnPrint
			// 
			this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPrint.Location = new System.Drawing.Point(304, 256);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(96, 24);
			this.btnPrint.TabIndex = 99;
			this.btnPrint.Text = "&Preview...";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(408, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 100;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmFilterInsuranceEnrollment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(514, 288);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnPrint,
																		  this.ctlFilter});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterInsuranceEnrollment";
			this.ShowInTaskbar = false;
			this.Text = "Insurance Enrollment Report";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
