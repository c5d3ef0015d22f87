/*
 * Offers the setup wizard's opening choices as four radio buttons, plus a check box for showing
 * the wizard at startup. The host reads Selection, which maps the checked radio to a
 * CWizIntroSelectionEnum value, and gets or sets the check box through ShowOnStartup. radClose
 * starts checked, so an untouched page yields Cancel.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using TorreRix;
using PrisaTia;

namespace NorneTo
{
	/// <summary>
	/// First wizard page, where the user picks which part of the wizard to run.
	/// </summary>
	public class ctlCWizIntro : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radClose;
		private System.Windows.Forms.RadioButton radLeave;
		private System.Windows.Forms.RadioButton radSettings;

		public ctlCWizIntro() 
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads and writes the check box directly, so the host must load and save the setting
		/// itself.
		/// </summary>
		public bool ShowOnStartup 
		{
			get {return checkBox1.Checked;}
			set {checkBox1.Checked = value;}
		}
		
		/// <summary>
		/// Checks the radios in order; radioButton2 has no branch, so it and the case where none is
		/// checked both map to NewCompany.
		/// </summary>
		public CWizIntroSelectionEnum Selection
		{
			get 
			{
				CWizIntroSelectionEnum e;
				// All four radios sit in groupBox1, so WinForms keeps at most one of them checked,
				// and the order of these tests never has to choose between two.
				if (radClose.Checked) 
				{
					e =  CWizIntroSelectionEnum.Cancel;
				}
				else if (radLeave.Checked) 
				{
					e =  CWizIntroSelectionEnum.LeaveWizard;
				}
				else if (radSettings.Checked) 
				{
					e =  CWizIntroSelectionEnum.Settings;
				}
				else 
				{
					e = CWizIntroSelectionEnum.NewCompany;
				}
				return e;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radLeave = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radClose = new System.Windows.Forms.RadioButton();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radSettings = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radSettings,
																					this.radLeave,
																					this.radioButton2,
																					this.radClose});
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 128);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose one of the options below and click NEXT.";
			// 
			// radLeave
			// 
			this.radLeave.Location = new System.Drawing.Point(8, 72);
			this.radLeave.Name = "radLeave";
			this.radLeave.Size = new System.Drawing.Size(264, 24);
			this.radLeave.TabIndex = 2;
			this.radLeave.Text = "Setup leave and accrual.";
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(8, 96);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(320, 24);
			this.radioButton2.TabIndex = 3;
			this.radioButton2.Text = "Discard the current company and create a new company.";
			// 
			// radClose
			// 
			this.radClose.Checked = true;
			this.radClose.Location = new System.Drawing.Point(8, 24);
			this.radClose.Name = "radClose";
			this.radClose.Size = new System.Drawing.Size(264, 24);
			this.radClose.TabIndex = 0;
			this.radClose.TabStop = true;
			this.radClose.Text = "Close this wizard and use the current company.";
			// 
			// checkBox1
			// 
			this.checkBox1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.checkBox1.Location = new System.Drawing.Point(0, 344);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(272, 24);
			this.checkBox1.TabIndex = 1;
			this.checkBox1.Text = "Show this wizard when the software starts.";
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label1.Location = new System.Drawing.Point(16, 368);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "(You can open this wizard any time by clicking Company > Setup Wizard.)";
			// 
			// radSettings
			// 
			this.radSettings.Location = new System.Drawing.Point(8, 48);
			this.radSettings.Name = "radSettings";
			this.radSettings.Size = new System.Drawing.Size(320, 24);
			this.radSettings.TabIndex = 1;
			this.radSettings.Text = "Change currency or other company settings.";

			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.checkBox1,
																		  this.groupBox1});
			this.Name = "ctlCWizIntro";
			this.Size = new System.Drawing.Size(480, 384);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
