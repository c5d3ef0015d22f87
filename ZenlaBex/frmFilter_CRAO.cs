/*
 * Variant of frmFilter_CRA that adds an "As of" date picker under the people filter. To make room,
 * the inherited columns, output and button controls move down 16 pixels (for example, the buttons
 * go from y 208 to 224), and the form grows by the same amount. Beyond layout, this class adds no
 * behavior.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilter_CRAO : ZenlaBex.frmFilter_CRA
	{
		protected System.Windows.Forms.Label label1;
		/// <summary>
		/// No value is set here, so the picker starts at the DateTimePicker default, the current
		/// date and time.
		/// </summary>
		protected System.Windows.Forms.DateTimePicker dtEffective;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public frmFilter_CRAO()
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
				if(components != null)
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
            this.label1 = new System.Windows.Forms.Label();
            this.dtEffective = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // ctlPeople
            // 
            this.ctlPeople.Visible = true;
            // 
            // lblSelectPeople
            // 
            this.lblSelectPeople.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(336, 224);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(232, 224);
            this.btnPreview.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 224);
            this.btnSave.Visible = true;
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 56);
            this.ctlReportColumnsSelected1.Visible = true;
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 136);
            this.ctlReportOutput1.Visible = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 21);
            this.label1.TabIndex = 131;
            this.label1.Text = "As of";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtEffective
            // 
            this.dtEffective.Location = new System.Drawing.Point(136, 32);
            this.dtEffective.Name = "dtEffective";
            this.dtEffective.TabIndex = 132;
            // 
            // frmFilter_CRAO
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 256);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label1,
                                                                          this.dtEffective,
                                                                          this.ctlReportOutput1,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.ctlPeople,
                                                                          this.lblSelectPeople});
            this.Name = "frmFilter_CRAO";
            this.Text = "frm_CRAEO";
            this.ResumeLayout(false);

        }
		#endregion

	}
}
