/*
 * Hosts a benefits list control under an instruction label and a "Benefits" caption, and loads
 * nothing until the host calls Init. Init hands the connection, help object and currency string to
 * the child control, has it requery, and then sets Initialized so the host can tell the page has
 * been loaded.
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
	/// Wizard page for reviewing benefits. Init must run before the page shows; Initialized lets
	/// the host skip a second Init on revisits.
	/// </summary>
	public class ctlCWiz5 : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private CalviNo.ctlBenefits ctlBenefits1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public bool Initialized = false;

		public ctlCWiz5() 
		{
			InitializeComponent();
		}

		public void Init(System.Data.SqlClient.SqlConnection closedConnection, 
			TorreRix.ApexHelp help, string currency)
		{			
  			// Init comes before Requery so the child control has its connection and currency
  			// before loading.
  			ctlBenefits1.Init(closedConnection, help, currency);
			ctlBenefits1.Requery();
			// This is set only after the child's Requery returns, so a load that throws leaves
			// Initialized false.
			Initialized = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.ctlBenefits1 = new CalviNo.ctlBenefits();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlBenefits1
			// 
			this.ctlBenefits1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlBenefits1.Location = new System.Drawing.Point(0, 120);
			this.ctlBenefits1.Name = "ctlBenefits1";
			this.ctlBenefits1.SelectedIndex = -1;
			this.ctlBenefits1.Size = new System.Drawing.Size(440, 288);
			this.ctlBenefits1.TabIndex = 0;

			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 88);
			this.label1.TabIndex = 1;
			this.label1.Text = "Which of the following benefits does your company offer? Delete or rename any inapplicable benefits. Open each benefit and verify its name, coverage options, group policy number and premiums. Add any unlisted benefits." + "\r\n" + "\r\n" + "This software supports two types of benefits, standard and Tax Deferred Retirement Plans (TDRPs). Standard benefits include health and dental. TDRPs include 401(k)s and 403(b)s.";

			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Benefits";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.Controls.AddRange(new System.Windows.Forms.Control[] {							this.label2, 							 this.label1, 
			this.ctlBenefits1});
			this.Name = "ctlCWiz5";
			this.Size = new System.Drawing.Size(440, 408);
			this.ResumeLayout(false);

		}
	}
}
