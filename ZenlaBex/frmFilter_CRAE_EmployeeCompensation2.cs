/*
 * Lays out a filter dialog with the inherited people picker, period, column and output controls at
 * fixed places, and adds a label and a date picker for an as-of date. It has no handlers or report
 * logic of its own; only the constructor, the designer setup and Dispose are defined here.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PrisaTia;
using QuaroTo;
using TorvaTor;
using WellaRia;
using WelleFen;
using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilter_CRAE_EmployeeCompensation2.
	/// </summary>
	public class frmFilter_CRAE_EmployeeCompensation2 : frmFilter_CRAE
    {
        #region GUI Code

        public frmFilter_CRAE_EmployeeCompensation2()
        {
            InitializeComponent();
        }


		protected System.Windows.Forms.Label label1;
		/// <summary>
		/// Declared protected like label1, so derived forms can reach both controls.
		/// </summary>
		protected System.Windows.Forms.DateTimePicker dtEffective;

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
			this.label1 = new System.Windows.Forms.Label();
			this.dtEffective = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(8, 120);
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Location = new System.Drawing.Point(152, 8);
			this.ctlPeople.Visible = true;
			// 
			// lblSelectPeople
			// 
			this.lblSelectPeople.Location = new System.Drawing.Point(16, 8);
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 424);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 424);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 424);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 256);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 336);
			this.ctlReportOutput1.Visible = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 21);
			this.label1.TabIndex = 133;
			this.label1.Text = "Show salary\\pay rate as of";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtEffective
			// 
			this.dtEffective.Location = new System.Drawing.Point(152, 32);
			this.dtEffective.Name = "dtEffective";
			this.dtEffective.TabIndex = 134;
			// 
			// frmFilter_CRAE_EmployeeCompensation2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(706, 472);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.dtEffective,
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRAE_EmployeeCompensation2";
			this.Text = "frmFilter_CRAE_EmployeeCompensation2";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
    }
}
