/*
 * Adds a benefit selector to the shared period filter dialog. The protected ShowDialog fills the
 * selector first, passing the starting benefit ID and "<All>" to Requery. It then opens the base
 * dialog with the given criteria and period.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.Win32;
using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;
using TorvaTor;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodBenefit : frmFilterAdvancedPeriod
	{
		protected SelriVel.ctlSelectBenefit ctlBenefitID;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;


		public frmFilterAdvancedPeriodBenefit()
		{
			InitializeComponent();
		}

		protected void ShowDialog(System.Windows.Forms.IWin32Window owner,
			Global global, FilterCriteriaEmployees criteria,
			SelectedPeriod selectedPeriod, WelleFen.NullableInt benefitID)
		{
			// additional init
			ctlBenefitID.Init(global);
			// Requery runs after Init and before the base dialog opens, so the list is filled when
			// the form appears.
			ctlBenefitID.Requery(benefitID, "<All>");

			// show dialog
			this.ShowDialog(owner, global, criteria, selectedPeriod);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlBenefitID = new SelriVel.ctlSelectBenefit();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "List enrolled for all dates";
			this.ctlPeriod.LabelPayroll = "List enrolled for payroll including";
			this.ctlPeriod.LabelPeriod = "List enrolled for";
			this.ctlPeriod.LabelRange = "List enrolled between";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 80);
			this.ctlPeriod.Title = "List enrolled between...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 216);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 216);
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
			// ctlBenefitID
			// 
			this.ctlBenefitID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlBenefitID.Location = new System.Drawing.Point(56, 40);
			this.ctlBenefitID.MaxDropDownItems = 8;
			this.ctlBenefitID.Name = "ctlBenefitID";
			this.ctlBenefitID.Size = new System.Drawing.Size(176, 21);
			this.ctlBenefitID.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "Benefit";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilterAdvancedPeriodBenefit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeriod,
																		  this.label1,
																		  this.ctlBenefitID});
			this.Name = "frmFilterAdvancedPeriodBenefit";
			this.Text = "frmFilterAdvancedPeriodBenefit";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
