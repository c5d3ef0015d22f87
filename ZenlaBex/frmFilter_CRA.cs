/*
 * Extends frmFilter_CR with a people filter and its label, placed above the inherited column and
 * output controls. The OurShowDialog override accepts only reports derived from
 * ReportTemplate4Employees. It binds the people filter to that report's Filter object and then
 * defers to the base to show the dialog.
 */
using System;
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
	public class frmFilter_CRA : ZenlaBex.frmFilter_CR
	{
		protected SelriVel.ctlFilter ctlPeople;
        protected System.Windows.Forms.Label lblSelectPeople;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public frmFilter_CRA()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        protected override void OurShowDialog(IWin32Window owner, Global global, ReportTemplate4 report)
		{
            Debug.AssertIfNull(global, "global");
            Debug.AssertIfNull(report, "report");

            // The as-cast gives null for any other report type, and the exception is thrown before
            // any control is bound.
            ReportTemplate4Employees reportEmp = report as ReportTemplate4Employees;
            if (reportEmp == null)
                throw new ApplicationException("report must be inherited from ReportTemplate4Employees");

			this.ctlPeople.Init(global, reportEmp.Filter);
            // The base call comes last, after the people filter already holds the report's filter.
            base.OurShowDialog(owner, global, report);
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
            this.ctlPeople = new SelriVel.ctlFilter();
            this.lblSelectPeople = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(336, 208);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(232, 208);
            this.btnPreview.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 208);
            this.btnSave.Visible = true;
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 40);
            this.ctlReportColumnsSelected1.Visible = true;
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 120);
            this.ctlReportOutput1.Visible = true;
            // 
            // ctlPeople
            // 
            this.ctlPeople.Location = new System.Drawing.Point(144, 8);
            this.ctlPeople.Name = "ctlPeople";
            this.ctlPeople.Size = new System.Drawing.Size(288, 24);
            this.ctlPeople.TabIndex = 11;
            // 
            // lblSelectPeople
            // 
            this.lblSelectPeople.Location = new System.Drawing.Point(8, 8);
            this.lblSelectPeople.Name = "lblSelectPeople";
            this.lblSelectPeople.Size = new System.Drawing.Size(136, 24);
            this.lblSelectPeople.TabIndex = 10;
            this.lblSelectPeople.Text = "Include employees where";
            this.lblSelectPeople.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmFilter_CRA
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 240);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlReportOutput1,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.ctlPeople,
                                                                          this.lblSelectPeople});
            this.Name = "frmFilter_CRA";
            this.Text = "frmFilter_CRA";
            this.ResumeLayout(false);

        }
		#endregion

	}
}
