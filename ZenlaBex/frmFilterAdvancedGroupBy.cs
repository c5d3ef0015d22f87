/*
 * Extends the base filter dialog with a group-by-period panel for a timecard summary report.
 * ShowDialog loads the caller's period selection into ctlGroup before handing owner, global
 * settings and criteria to the base dialog, so the panel already shows that selection when the
 * dialog opens.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterAdvancedGroupBy : ZenlaBex.frmFilterAdvanced
	{
        protected System.Windows.Forms.GroupBox groupBox1;
		protected ctlGroupByPeriod ctlGroup;
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedGroupBy()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, FilterCriteriaEmployees criteria, GroupByPeriodSelection selection)
		{
			// The selection must be set before the base ShowDialog call, which opens the dialog.
			ctlGroup.SetSelection(selection);
			base.ShowDialog(owner, global, criteria);
		}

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ctlGroup = new ZenlaBex.ctlGroupByPeriod();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(336, 200);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(232, 200);
            this.btnPreview.TabIndex = 12;
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.ctlGroup});
            this.groupBox1.Location = new System.Drawing.Point(8, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(424, 152);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select how to group results and when to start report...";
            // 
            // ctlGroup
            // 
            this.ctlGroup.Location = new System.Drawing.Point(8, 24);
            this.ctlGroup.Name = "ctlGroup";
            this.ctlGroup.Size = new System.Drawing.Size(392, 120);
            this.ctlGroup.TabIndex = 11;
            // 
            // frmFilterAdvancedGroupBy
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 232);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlFilter1,
                                                                          this.labelInclude0,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.groupBox1});
            this.Name = "frmFilterAdvancedGroupBy";
            this.Text = "Timecard Summary Report";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
