/*
 * Shows a closing message and two radio buttons asking whether employees will be entered by hand
 * or imported. The host reads the choice through the read-only Import property after the user
 * clicks FINISH.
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
	/// Final wizard page, where the user picks how employees will be entered.
	/// </summary>
	public class ctlCWizFinish : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// This option starts checked, so Import stays false until the user picks the import
		/// option.
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radImport;

		public ctlCWizFinish() 
		{
			InitializeComponent();
		}

		/// <summary>
		/// True only when the import option is chosen; the two radios share one group box, so false
		/// means one at a time, the default.
		/// </summary>
		public bool Import
		{
			get {return radImport.Checked;}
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
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radImport = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(416, 104);
			this.label1.TabIndex = 0;
			this.label1.Text = "Congratulations. You completed everything except for entering employees. To enter" +
				" employees you can either enter them one at a time or import them from another " +
				"program. " + "\r\n" + "\r\n" + "Before you import from another program you must first open the other program and " +
				"export all your employees into a csv file." + "\r\n" + "\r\n" + "Choose one of the options below and click FINISH.";

			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radImport,
																					this.radioButton1});
			this.groupBox1.Location = new System.Drawing.Point(0, 120);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(208, 80);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "How will you enter employees? ";
			// 
			// radImport
			// 
			this.radImport.Location = new System.Drawing.Point(8, 48);
			this.radImport.Name = "radImport";
			this.radImport.Size = new System.Drawing.Size(192, 24);
			this.radImport.TabIndex = 1;
			this.radImport.Text = "Import employees from a text file";
			// 
			// radioButton1
			// 
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new System.Drawing.Point(8, 24);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(192, 24);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Enter employees one at a time";

			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.label1});
			this.Name = "ctlCWizFinish";
			this.Size = new System.Drawing.Size(416, 208);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
