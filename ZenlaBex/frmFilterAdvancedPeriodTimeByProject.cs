/*
 * Builds an "hours per project" matrix report from a filter dialog. ShowDialog ticks the Billing,
 * Pay and Detail boxes from the user's saved column flags, sets the caption from the company's
 * project label, then calls the base dialog. OpenReport, an override of a base-class hook, reads
 * the period and criteria from base-class state (m_oGlobal, m_oCriteria, ctlPeriod). It queries
 * one table over a single connection and saves the box choices back to user settings. It then
 * trims columns, runs rptMatrix and opens the result in a report viewer after closing itself.
 */
namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodTimeByProject : frmFilterAdvancedPeriod
	{
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkBilling;
        private System.Windows.Forms.CheckBox chkPay;
        private System.Windows.Forms.CheckBox chkDetail;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodTimeByProject()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Sets the checkboxes and caption before calling the base overload, so they are already in
        /// place when it runs.
        /// </summary>
        public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, WellaRia.FilterCriteriaEmployees criteria, WellaRia.SelectedPeriod selectedPeriod)
        {
            WellaRia.TimeByProjectColumnEnum columns = global.UserSettings.TimeByProjectColumn;

            // Each box is ticked only when its bit is set; for example, saved flags of
            // Billing|Detail tick Billing and Detail and leave Pay clear.
            this.chkBilling.Checked = (columns & WellaRia.TimeByProjectColumnEnum.Billing) != 0;
            this.chkPay.Checked = (columns & WellaRia.TimeByProjectColumnEnum.Pay) != 0;
            this.chkDetail.Checked = (columns & WellaRia.TimeByProjectColumnEnum.Detail) != 0;

            this.Text = "Hours per " + global.CompanySettings.ProjectLabel;

            base.ShowDialog(owner, global, criteria, selectedPeriod);
        }

		protected override void OpenReport()
        {
            // Filled by ListByProjectAsTable. On an empty table it picks which message to show; on
            // a non-empty table, a false value adds a warning before the report runs.
            bool allowed = false;
            System.Data.DataTable present;
		    System.DateTime startPeriod, endPeriod;
            this.GetPeriod(out startPeriod, out endPeriod);

            string projectLabel = this.m_oGlobal.CompanySettings.ProjectLabel;
            // Becomes the period text plus a space, followed by criteria descriptions only when
            // the criteria hold items, so it can stay empty.
            string header = "";

            string text = this.ctlPeriod.GetPeriodText(true);
            if (text.Length > 0)
            {
                header += text + " ";
            }

            using (System.Data.SqlClient.SqlConnection cn = this.m_oGlobal.OpenConnection())
            {
                // The batch, the listing and the descriptions all need the connection, so they
                // stay inside this using block.
                int batch = this.m_oCriteria.Batch(cn);

                present = WellaRia.EmployeeTimes.ListByProjectAsTable(cn, batch, startPeriod, endPeriod, this.chkDetail.Checked, out allowed);
                if (((WellaRia.FilterCriteria)this.m_oCriteria).Items.Length > 0)
                {
                    header += this.m_oCriteria.GetDescriptions(cn, m_oGlobal.LabelHash, WellaRia.FilterCriteriaEmployeeDescriptionOptionEnum.None);
                }
            }

            // Saved before the empty-result check, so the choices persist even when no report is
            // produced.
            WellaRia.TimeByProjectColumnEnum columns = WellaRia.TimeByProjectColumnEnum.None;
            if (this.chkBilling.Checked) columns |= WellaRia.TimeByProjectColumnEnum.Billing;
            if (this.chkPay.Checked) columns |= WellaRia.TimeByProjectColumnEnum.Pay;
            if (this.chkDetail.Checked) columns |= WellaRia.TimeByProjectColumnEnum.Detail;
            this.m_oGlobal.UserSettings.TimeByProjectColumn = columns;

            if (present.Rows.Count == 0)
            {
                if (allowed)
                {
                    PrisaTia.StandardMsgs.Inform(this, "No time matched your criteria.", "Empty Report");
                }
                else
                {
                    PrisaTia.StandardMsgs.Inform(this, "You lack read permission on employee leave summaries.", "Empty Report");
                }
                return;
            }

            string title = "Hours per " + projectLabel;

            // DataColumnCollection.Remove throws if the name is absent, so the queried table has
            // to carry Billing, Pay, RowID and RowText.
            if (!this.chkBilling.Checked) present.Columns.Remove("Billing");
            if (!this.chkPay.Checked) present.Columns.Remove("Pay");

            if (!allowed)
            {
                PrisaTia.StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employee time entries.", "Incomplete Report");
            }

            TorvaTor.rptMatrix report = new TorvaTor.rptMatrix();

            // RowID is dropped so it does not print, and RowText is headed with the company's
            // project label.
            present.Columns.Remove("RowID");
            present.Columns["RowText"].Caption = projectLabel;

            // In detail mode rows are grouped under each RowText value and column widths are not
            // compressed; the last Run argument is 0.125 here and 0 otherwise.
            if (this.chkDetail.Checked)
            {
                report.AddGroupHeader("RowText", "RowText");
                report.Run(present.DefaultView, title, header, WellaRia.LayoutColumnCollectionFlagEnum.DontCompressColumnWidths | WellaRia.LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals, null, 0.125f);
            }
            else
            {
                report.Run(present.DefaultView, title, header, WellaRia.LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals, null, 0);
            }

            // The filter form closes first; the viewer is then shown under the MDI parent found
            // from this form's Owner.
            this.Close();
            System.Windows.Forms.Form parent = WelleFen.WindowUtilities.GetMDIParent(this.Owner);

            frmReportViewer viewer = new frmReportViewer();
            viewer.Show(parent, this.m_oGlobal, report);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose, not from a finalizer
			// pass.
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
            this.chkPay = new System.Windows.Forms.CheckBox();
            this.chkBilling = new System.Windows.Forms.CheckBox();
            this.chkDetail = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "Total time for all dates";
            this.ctlPeriod.LabelPayroll = "Total time for payroll including";
            this.ctlPeriod.LabelPeriod = "Total time for";
            this.ctlPeriod.LabelRange = "Total time between";
            this.ctlPeriod.Size = new System.Drawing.Size(368, 128);
            this.ctlPeriod.Title = "Total time between...";
            this.ctlPeriod.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(280, 248);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(176, 248);
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Size = new System.Drawing.Size(232, 24);
            this.ctlFilter1.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkPay,
            this.chkBilling,
            this.chkDetail});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 176);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 56);
            this.groupBox1.TabIndex = 50;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Include...";
            // 
            // chkPay
            // 
            this.chkPay.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkPay.Location = new System.Drawing.Point(88, 24);
            this.chkPay.Name = "chkPay";
            this.chkPay.Size = new System.Drawing.Size(64, 24);
            this.chkPay.TabIndex = 52;
            this.chkPay.Text = "Pay";
            // 
            // chkBilling
            // 
            this.chkBilling.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkBilling.Location = new System.Drawing.Point(8, 24);
            this.chkBilling.Name = "chkBilling";
            this.chkBilling.Size = new System.Drawing.Size(64, 24);
            this.chkBilling.TabIndex = 51;
            this.chkBilling.Text = "Billing";
            // 
            // chkDetail
            // 
            this.chkDetail.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDetail.Location = new System.Drawing.Point(168, 24);
            this.chkDetail.Name = "chkDetail";
            this.chkDetail.Size = new System.Drawing.Size(72, 24);
            this.chkDetail.TabIndex = 111;
            this.chkDetail.Text = "Detail";
            // 
            // frmFilterAdvancedPeriodTimeByProject
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(386, 280);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInclude0,
            this.ctlFilter1,
            this.btnPreview,
            this.btnCancel,
            this.ctlPeriod,
            this.groupBox1});
            this.Name = "frmFilterAdvancedPeriodTimeByProject";
            this.Text = "Hours per Project";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
