using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;	// Used to format names.
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodBenefitEligible : ZenlaBex.frmFilterAdvancedPeriodBenefit
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radEnrolledNo;
		private System.Windows.Forms.RadioButton radEnrolledYes;
		private System.Windows.Forms.RadioButton radEnrolledAll;
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodBenefitEligible()
		{
			InitializeComponent();
		}

		// It is imperative that the Global object be passed so that
		// the server version can be checked and error routines called.
		public void ShowDialog(IWin32Window owner, Global global)
		{
			PeriodBenefitReportSettings settings = global.UserSettings.EligiblePeriodBenefitReportSettings;

			if (settings.Tag >= 1)
				radEnrolledYes.Checked = true;
			else if (settings.Tag < 0)
				radEnrolledNo.Checked = true;
			else
				radEnrolledAll.Checked = true;
			

			this.ShowDialog(owner, global
					,settings.Criteria			// Starting employee selections.
					,settings.SelectedPeriod	// Pass missing period selection to form.
					,settings.BenefitID			// Valid BenefitID and ClosedOn.
				);
		}

		protected override void OpenReport()
		{
			int nBatch;					// Batch Id.

			// Get starting enrollment selections.
			BenefitFilter cFilter = new BenefitFilter(); // Automatically raises EligibleNull.
			cFilter.BenefitID = ctlBenefitID.SelectedID;
			GetPeriod(out cFilter.EligibleStart, out cFilter.EligibleStop);
			// Eligible dates were just filled from the period, so the null flag is lowered to make
			// them a real filter.
			cFilter.EligibleNull.Lower();
			if (radEnrolledYes.Checked)
			{
				GetPeriod(out cFilter.EnrolledStart, out cFilter.EnrolledStop);
				cFilter.EnrolledNull.Lower();
			}
			else if (radEnrolledNo.Checked)
			{
				// First of two passes for "not enrolled": the range runs from the earliest date to
				// the day before the eligible start. For a period of Jan 1 to Jan 31, this gives
				// MinValue to Dec 31.
				cFilter.EnrolledStart = DateTime.MinValue;
				cFilter.EnrolledStop = cFilter.EligibleStart.AddDays(-1);
				cFilter.EnrolledNull.Lower();
			}
			cFilter.FilterEmployees = m_oCriteria;

			// Create a filter on Enrolled selections.
			int iFilters = 0;
			int iNotEnrolMode = 0;
			using (SqlConnection cnTmp = m_oGlobal.OpenConnection())
			{
				// Returns the batch id used by the later list call. Each match is counted into
				// iFilters, which is checked for zero below.
				nBatch = cFilter.Batch(cnTmp, out iFilters);

				if (this.radEnrolledNo.Checked)
				{
					// EnrolledNull==false; EnrolledEnd>EligibleStop.
					cFilter.EnrolledStart = cFilter.EligibleStop.AddDays(1);
					// Second pass: the day after the eligible stop up to MaxValue. For Jan 1 to
					// Jan 31, this is Feb 1 onward.
					cFilter.EnrolledStop = DateTime.MaxValue;
					// Reuses nBatch so both passes land in the same batch; its count is added to
					// the total.
					cFilter.Batch(cnTmp, nBatch, out iNotEnrolMode);
					iFilters += iNotEnrolMode;
				}
			}

			// Confirm filter has at least one selection.
			if (iFilters==0)
			{
				StandardMsgs.Inform(this, "No benefit selections matched your criteria."
					, "Empty Report");
				return;
			}


			// Save global settings.
			bool bAuthorized = false;
			// Settings are saved only after a non-empty selection. The early return above leaves
			// the previous choices in place.
			PeriodBenefitReportSettings settings = m_oGlobal.UserSettings.EligiblePeriodBenefitReportSettings;
			settings.BenefitID = cFilter.BenefitID;
			settings.Criteria = m_oCriteria;

			// Save user's prior period nav button selection.
			settings.SelectedPeriod = SelectedPeriod;
			if (radEnrolledYes.Checked)
				settings.Tag = 1;
			else if (radEnrolledNo.Checked)
				settings.Tag = -1;
			else
				settings.Tag = 0;

			DataTable dtTable;
			string strCriteria;
			using (SqlConnection cnTmp = m_oGlobal.OpenConnection())
			{
				// bAuthorized is set here; it drives the warning below.
				dtTable = BenefitFilter.ListAsTable(cnTmp, nBatch, out bAuthorized);
				strCriteria = m_oCriteria.GetDescriptions(cnTmp, m_oGlobal.LabelHash
					,FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}
			string strPeriod = ctlPeriod.GetPeriodText(true);
			if (strPeriod.Length>0)
			{
				if (strCriteria.Length>0)
					strCriteria += "; ";

				strCriteria += strPeriod;
			}

			string benefitId;		// This value is NOT stored in the user settings.
			// A null BenefitID means no single benefit was chosen, so the title stays generic.
			if (cFilter.BenefitID.IsNull)
				benefitId = "Benefit Eligibility";
			else
				benefitId = ctlBenefitID.SelectedText + " Eligibility";

			if (!bAuthorized)
			{
				StandardMsgs.Warn(this
					, "This report is incomplete because you lack read permission on some employee selections."
					, "Incomplete Report");
			}

			// Set up the report

			// established access to database & opened connection
			rptMatrix report = new rptMatrix();
			// MyLayoutColumns picks and captions the columns shown.
			report.Run(dtTable.DefaultView, benefitId, strCriteria, LayoutColumnCollectionFlagEnum.None, MyLayoutColumns, 0 ); 

			// close the selection window
			this.Close();

			// show the report
			Form owner = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer frm = new frmReportViewer();
			frm.Show(owner, m_oGlobal, report);
		}

		private void MyLayoutColumns( ReportColumns engine, DataColumnCollection columns )
		{
				//Recommended column headings for spreadsheet or Windows app views:
				//   Employee, SSN, Benefit, Eligible, Home Address, Homoe Address, City, State, ZIP
				engine.Add(columns["Employee"], LayoutColumnFlagEnum.None);
				engine.Add(columns["SSN"], LayoutColumnFlagEnum.None);

				// The Benefit column appears only when no single benefit was chosen. Otherwise
				// every row would repeat the same value.
				if( this.ctlBenefitID.SelectedID.IsNull)
					engine.Add(columns["Benefit"], LayoutColumnFlagEnum.None);

				engine.Add(columns["Eligible"], LayoutColumnFlagEnum.None);

				// Address columns, sorted, labeled and resized appropriately.
				engine.Add(columns["Home Address"], LayoutColumnFlagEnum.None);
				// The caption is set on the table's own column, so the report shows "Address
				// (cont.)" rather than the source name.
				DataColumn col = columns["Home Address (cont.)"];
				col.Caption = "Address (cont.)";
				engine.Add(col, LayoutColumnFlagEnum.None);
				col = columns["Home City"];
				col.Caption = "City";
				engine.Add(col, LayoutColumnFlagEnum.None);
				col = columns["Home State"];
				col.Caption = "State";
				engine.Add(col, LayoutColumnFlagEnum.None);
				col = columns["Home ZIP"];
				col.Caption = "ZIP";
				engine.Add(col, LayoutColumnFlagEnum.None);


		}

		#region Dispose & InitializeComponent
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

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radEnrolledNo = new System.Windows.Forms.RadioButton();
			this.radEnrolledYes = new System.Windows.Forms.RadioButton();
			this.radEnrolledAll = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.Visible = true;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 336);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 336);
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
				this.radEnrolledNo,
				this.radEnrolledYes,
				this.radEnrolledAll});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 224);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(392, 104);
			this.groupBox1.TabIndex = 111;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Enrollment";
			// 
			// radEnrolledNo
			// 
			this.radEnrolledNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEnrolledNo.Location = new System.Drawing.Point(8, 72);
			this.radEnrolledNo.Name = "radEnrolledNo";
			this.radEnrolledNo.Size = new System.Drawing.Size(376, 24);
			this.radEnrolledNo.TabIndex = 35;
			this.radEnrolledNo.Text = "Only list employees who are not enrolled";
			// 
			// radEnrolledYes
			// 
			this.radEnrolledYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEnrolledYes.Location = new System.Drawing.Point(8, 48);
			this.radEnrolledYes.Name = "radEnrolledYes";
			this.radEnrolledYes.Size = new System.Drawing.Size(376, 24);
			this.radEnrolledYes.TabIndex = 34;
			this.radEnrolledYes.Text = "Only list enrolled employees";
			// 
			// radEnrolledAll
			// 
			this.radEnrolledAll.Checked = true;
			this.radEnrolledAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEnrolledAll.Location = new System.Drawing.Point(8, 24);
			this.radEnrolledAll.Name = "radEnrolledAll";
			this.radEnrolledAll.Size = new System.Drawing.Size(376, 24);
			this.radEnrolledAll.TabIndex = 32;
			this.radEnrolledAll.TabStop = true;
			this.radEnrolledAll.Text = "List all eligible employees regardless of enrollment";
			// 
			// frmFilterAdvancedPeriodBenefitEligible
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 368);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelInclude0,
				this.ctlFilter1,
				this.btnPreview,
				this.btnCancel,
				this.ctlPeriod,
				this.ctlBenefitID,
				this.groupBox1});
			this.Name = "frmFilterAdvancedPeriodBenefitEligible";
			this.Text = "List of Employees Eligible for Benefit";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
