/*
 * Lets the user choose a benefit and a reporting period, then builds an estimate of paid benefit
 * premiums as a matrix report. The ShowDialog overload here loads the benefit list before handing
 * off to the base period dialog. OpenReport reads the chosen period and benefit and queries the
 * estimate table on a short-lived connection. It then either reports an empty result or runs the
 * report, closes this form and opens the viewer under the owner's MDI parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using GalneTec;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterPeriodBenefit : ZenlaBex.frmFilterPeriod
	{
		private SelriVel.ctlSelectBenefit ctlBenefitID;
		private System.Windows.Forms.Label label1;

		// Designer
		private System.ComponentModel.Container components = null;

		public frmFilterPeriodBenefit() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Init must come before Requery so the control can load its list. The null ID paired with
		/// '&lt;All Benefits&gt;' matches the no-filter case that OpenReport checks with IsNull.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
		{
			ctlBenefitID.Init(global);
			ctlBenefitID.Requery(NullableInt.Null, "<All Benefits>");
			base.ShowDialog(owner, global, selectedPeriod);
		}

		protected override void OpenReport()
		{
			DateTime dtStart;
			DateTime dtEnd;
			GetPeriod(out dtStart, out dtEnd);
            NullableInt iBenefitGroupId = ctlBenefitID.SelectedID;

			// The subtitle always carries the period text and gains the benefit name only when one
			// is chosen. For example, a benefit named Dental gives "Dental " followed by the
			// period text.
			string subtitle = ctlPeriod.GetPeriodText(true);
			if (!iBenefitGroupId.IsNull)
				subtitle = ctlBenefitID.SelectedText + " " + subtitle;

		    bool authorized;
			DataTable table;
		    // The connection is disposed as soon as the query returns, because the returned
		    // DataTable holds its rows without it.
		    using (SqlConnection cn = m_oGlobal.OpenConnection())
		    {
		        table = EmployeeBenefits.ListEstimateAsTable(cn, dtStart, dtEnd, iBenefitGroupId, out authorized);
		    }
			// An empty result returns without Close, so this dialog stays open and the user can
			// change the filter.
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No entries matched your criteria.", "Empty Report");
				return;
			}
			string title = "Estimate of Paid Benefit Premiums";
			rptMatrix report = new rptMatrix();
			report.Run(table.DefaultView, title, subtitle);

			// The viewer's parent comes from Owner's MDI parent rather than from this form, which
			// is closed by then.
			Close();
			Form frmMDI = WindowUtilities.GetMDIParent(Owner);
			frmReportViewer frm = new frmReportViewer();
			frm.Show(frmMDI, m_oGlobal, report);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) if (components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ctlBenefitID = new SelriVel.ctlSelectBenefit();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
			this.ctlPeriod.Visible = true;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(304, 176);
			this.button2.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 176);
			this.btnPreview.Visible = true;
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlBenefitID.Location = new System.Drawing.Point(56, 8);
			this.ctlBenefitID.MaxDropDownItems = 8;
			this.ctlBenefitID.Name = "ctlBenefitID";
			this.ctlBenefitID.Size = new System.Drawing.Size(176, 21);
			this.ctlBenefitID.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Benefit";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmFilterPeriodBenefit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			 this.button2,
			 this.btnPreview,
			 this.ctlPeriod,
			 this.label1,
			 this.ctlBenefitID});
			this.Name = "frmFilterPeriodBenefit";
			this.Text = "Estimate of Paid Benefit Premiums";
			this.ResumeLayout(false);
		}
	}
}
