/*
 * Filter dialog for a per-employee compensation report. ShowDialog stores the Global object in
 * m_oGlobal, fills the period list and checkboxes from the user settings, then hands control to
 * the base dialog's ShowDialog with the criteria. OpenReport writes the choices back to those
 * settings and queries compensation rows for a batch taken from m_oCriteria. When a bonus box is
 * ticked, it also queries adjustment rows. It then closes this dialog and shows the report in a
 * viewer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using PrisaTia;
using WelleFen;

using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterAdvancedCompensation : ZenlaBex.frmFilterAdvanced
	{
		public frmFilterAdvancedCompensation()
		{
			InitializeComponent();
			// The effective date starts at today on every new instance; it is not restored from
			// user settings.
			this.dtEffective.Value = System.DateTime.Today;
		}
		public void ShowDialog(System.Windows.Forms.IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
		{
			// Assigned before the version check because OpenReport and the period requery both
			// reach the database through m_oGlobal.
			m_oGlobal = global;

			// The dialog is never shown if the server version check fails.
			if (global.InsureServerVersionShowMessage(owner, 26) == false)
				return;

			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				// Loads the period choices with the saved period selected; the connection is
				// disposed once the list is filled.
				ctlPeriodID.Requery(oConn, (int)global.UserSettings.CompReportPeriodID, "");
			}

			// Each checkbox reflects one bit of the saved flags; OpenReport writes them back in
			// the same way.
			chkBonuses.Checked = (global.UserSettings.CompReportFlags & CompReportFlagsEnum.IncludeRecurringBonusesAndAdjustments) > 0;
			chkOneTime.Checked = (global.UserSettings.CompReportFlags & CompReportFlagsEnum.IncludeOneTimeBonusesAndAdjustments) > 0;
			chkPremiums.Checked = (global.UserSettings.CompReportFlags & CompReportFlagsEnum.IncludeEmployerPremiums) > 0;
			chkRound.Checked = (global.UserSettings.CompReportFlags & CompReportFlagsEnum.Round) > 0;
			// Text is appended on each call, so this must run once per dialog instance.
			chkRound.Text += " (" + global.CompanySettings.Currency + ")";
			
			base.ShowDialog(owner, global, criteria);
		}
		
		protected override void OpenReport()
		{
			DataTable tblCompensation;
			// Stays null when neither bonus box is ticked, and is passed to the report as null in
			// that case.
			DataTable tblAdjustments = null;

			PeriodEnum iPeriodID = (PeriodEnum)ctlPeriodID.SelectedInt;
			// The choices are saved before querying, so they persist even when nothing matches.
			m_oGlobal.UserSettings.CompReportPeriodID = iPeriodID;
			
			// Starting from None means any unticked box clears its bit. For example, ticking only
			// recurring bonuses and rounding saves IncludeRecurringBonusesAndAdjustments | Round.
			CompReportFlagsEnum iFlags = CompReportFlagsEnum.None;

			if (chkBonuses.Checked) iFlags |= CompReportFlagsEnum.IncludeRecurringBonusesAndAdjustments;
			if (chkOneTime.Checked) iFlags |= CompReportFlagsEnum.IncludeOneTimeBonusesAndAdjustments;
			if (chkPremiums.Checked) iFlags |= CompReportFlagsEnum.IncludeEmployerPremiums;
			if (chkRound.Checked) iFlags |= CompReportFlagsEnum.Round;

			m_oGlobal.UserSettings.CompReportFlags = iFlags;
			
			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				// The criteria turn into a batch number on this connection, and both queries
				// filter by that batch.
				int iBatch = m_oCriteria.Batch(oConn);

				using (IDataReader reader = EmployeeCompensations.CompensationSummary(oConn, 
					iBatch, dtEffective.Value, iPeriodID))
						tblCompensation = Data.ConvertDataReaderToDataTable(reader);

				if (chkBonuses.Checked || chkOneTime.Checked)
				{
					// Null when both boxes are ticked, lowered when only recurring bonuses are
					// wanted, raised when only one-time ones are wanted.
					TriState iOneTime = TriState.Null;

					if (chkOneTime.Checked == false)
						iOneTime.Lower();
					else if (chkBonuses.Checked == false)
						iOneTime.Raise();

					// A second batch is requested from the same criteria for the adjustments
					// query.
					iBatch = m_oCriteria.Batch(oConn);

					using (IDataReader reader = EmployeeCompensationAdjustments.
						ListAsReader(oConn, iBatch, dtEffective.Value, iPeriodID, iOneTime))
					{
						tblAdjustments = Data.ConvertDataReaderToDataTable(reader);
					}
				}
			}

			// Lets pending window messages run after the queries and before the message box or
			// report.
			Application.DoEvents();

			// Only the base compensation rows decide whether the report is empty; adjustments
			// alone never produce a report.
			if (tblCompensation.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No compensation matched your criteria.", "Empty Report");
				return;
			}
			
			rptCompensationPerEmployee report = new rptCompensationPerEmployee();
			// Premium and rounding choices reach the report as plain booleans read from the
			// checkboxes, not through the saved flags.
			report.Run(tblCompensation, tblAdjustments, chkPremiums.Checked, chkRound.Checked, iPeriodID,
				m_oGlobal.CompanySettings.Currency, dtEffective.Value);
            
			// The MDI parent is taken from the owner before this dialog closes, so the viewer can
			// be parented to it afterwards.
			Form oForm = WindowUtilities.GetMDIParent(this.Owner);
			this.Close();

			frmReportViewer frm = new frmReportViewer();
			frm.Show(oForm, m_oGlobal, report);
		}

		#region Initialize Window

		private System.Windows.Forms.DateTimePicker dtEffective;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkBonuses;
		private System.Windows.Forms.CheckBox chkPremiums;
		private SelriVel.ctlSelectPeriod ctlPeriodID;
		private System.Windows.Forms.CheckBox chkOneTime;
		private System.Windows.Forms.CheckBox chkRound;
		private System.Windows.Forms.Label label1;
		
		/// <summary>
		/// Positions the inherited buttons and filter controls alongside this form's own controls;
		/// tab indexes run from 10 to 80 in layout order.
		/// </summary>
		private void InitializeComponent()
		{
			this.dtEffective = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkOneTime = new System.Windows.Forms.CheckBox();
			this.chkPremiums = new System.Windows.Forms.CheckBox();
			this.chkBonuses = new System.Windows.Forms.CheckBox();
			this.ctlPeriodID = new SelriVel.ctlSelectPeriod();
			this.label2 = new System.Windows.Forms.Label();
			this.chkRound = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			base.btnCancel.Location = new System.Drawing.Point(336, 208);
			base.btnCancel.TabIndex = 80;
			base.btnCancel.Visible = true;
			base.btnPreview.Location = new System.Drawing.Point(232, 208);
			base.btnPreview.TabIndex = 70;
			base.btnPreview.Visible = true;
			base.ctlFilter1.Visible = true;
			base.labelInclude0.Visible = true;
			// 
			// dtEffective
			// 
			this.dtEffective.Location = new System.Drawing.Point(136, 40);
			this.dtEffective.Name = "dtEffective";
			this.dtEffective.TabIndex = 20;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 21);
			this.label1.TabIndex = 10;
			this.label1.Text = "List compensation as of";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkOneTime);
			this.groupBox1.Controls.Add(this.chkPremiums);
			this.groupBox1.Controls.Add(this.chkBonuses);
			this.groupBox1.Location = new System.Drawing.Point(8, 120);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(424, 80);
			this.groupBox1.TabIndex = 50;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Include the following...";
			// 
			// chkOneTime
			// 
			this.chkOneTime.Location = new System.Drawing.Point(8, 48);
			this.chkOneTime.Name = "chkOneTime";
			this.chkOneTime.Size = new System.Drawing.Size(208, 24);
			this.chkOneTime.TabIndex = 57;
			this.chkOneTime.Text = "One-time bonuses and adjustments";
			// 
			// chkPremiums
			// 
			this.chkPremiums.Location = new System.Drawing.Point(224, 24);
			this.chkPremiums.Name = "chkPremiums";
			this.chkPremiums.Size = new System.Drawing.Size(128, 24);
			this.chkPremiums.TabIndex = 60;
			this.chkPremiums.Text = "Employer premiums";
			// 
			// chkBonuses
			// 
			this.chkBonuses.Location = new System.Drawing.Point(8, 24);
			this.chkBonuses.Name = "chkBonuses";
			this.chkBonuses.Size = new System.Drawing.Size(208, 24);
			this.chkBonuses.TabIndex = 55;
			this.chkBonuses.Text = "Recurring bonuses and adjustments";
			// 
			// ctlPeriodID
			// 
			this.ctlPeriodID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPeriodID.Location = new System.Drawing.Point(136, 64);
			this.ctlPeriodID.MaxDropDownItems = 8;
			this.ctlPeriodID.Name = "ctlPeriodID";
			this.ctlPeriodID.Size = new System.Drawing.Size(200, 21);
			this.ctlPeriodID.TabIndex = 40;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(56, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 21);
			this.label2.TabIndex = 30;
			this.label2.Text = "Show period";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkRound
			// 
			this.chkRound.Location = new System.Drawing.Point(136, 88);
			this.chkRound.Name = "chkRound";
			this.chkRound.Size = new System.Drawing.Size(160, 24);
			this.chkRound.TabIndex = 45;
			this.chkRound.Text = "Round to nearest ";
			// 
			// frmFilterAdvancedCompensation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 240);
			this.Controls.Add(this.ctlFilter1);
			this.Controls.Add(this.labelInclude0);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.chkRound);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.ctlPeriodID);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.dtEffective);
			this.Name = "frmFilterAdvancedCompensation";
			this.Text = "Filter Compensation Report";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
