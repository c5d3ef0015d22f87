/*
 * Reuses all of ctlComp's fields and behaviour with a wider two-column layout. Its designer code
 * only moves the inherited controls and resizes the control to 704 by 96.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TorreRix;
using WelleFen;
using SelriVel;
using WellaRia;
using PrisaTia;
using GarriTia;

using System.Data.SqlClient;

namespace PelreTia
{
	/// <summary>
	/// Summary description for ctlComp2.
	/// </summary>
	public class ctlComp2 : ctlComp
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The base constructor has already created the controls, so this InitializeComponent only
		/// repositions them.
		/// </summary>
		public ctlComp2()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(320, 72);
            // 
            // ctlSelectLocation1
            // 
            this.ctlSelectLocation1.Location = new System.Drawing.Point(424, 0);
            // 
            // txtSIC
            // 
            this.txtSIC.Location = new System.Drawing.Point(112, 72);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(0, 72);
            // 
            // txtCompany
            // 
            this.txtCompany.Location = new System.Drawing.Point(112, 0);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 0);
            // 
            // txtEI
            // 
            this.txtEI.Location = new System.Drawing.Point(112, 24);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 24);
            // 
            // txtDUNS
            // 
            this.txtDUNS.Location = new System.Drawing.Point(424, 24);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(296, 24);
            // 
            // txtNAICS
            // 
            this.txtNAICS.Location = new System.Drawing.Point(112, 48);
            // 
            // txtEEOCompany
            // 
            this.txtEEOCompany.Location = new System.Drawing.Point(424, 48);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 48);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(296, 48);
            // 
            // btnLocations
            // 
            this.btnLocations.Location = new System.Drawing.Point(608, 0);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(296, 0);
            // 
            // ctlPayrollPeriod
            // 
            this.ctlPayrollPeriod.Location = new System.Drawing.Point(424, 72);
            // 
            // ctlComp2
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlPayrollPeriod,
                                                                          this.label7,
                                                                          this.ctlSelectLocation1,
                                                                          this.txtSIC,
                                                                          this.label8,
                                                                          this.txtCompany,
                                                                          this.label6,
                                                                          this.txtEI,
                                                                          this.label5,
                                                                          this.txtDUNS,
                                                                          this.label4,
                                                                          this.txtNAICS,
                                                                          this.txtEEOCompany,
                                                                          this.label3,
                                                                          this.label2,
                                                                          this.btnLocations,
                                                                          this.label1});
            this.Name = "ctlComp2";
            this.Size = new System.Drawing.Size(704, 96);
            this.ResumeLayout(false);

        }
		#endregion

	}
}
