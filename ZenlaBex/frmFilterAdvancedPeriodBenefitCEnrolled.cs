/*
 * Builds and shows a COBRA enrollment report for one selected benefit, or for every benefit when
 * none is selected, over a chosen period, optionally narrowed by eligibility. ShowDialog loads
 * saved user settings into the eligibility radio buttons and passes the rest to the five-argument
 * overload. OpenReport builds a BenefitFilter and runs it in one batch pass, or two for
 * ineligible. It then saves the choices back to the same settings object and reads the batch into
 * a table. Finally it lays that table out through MyLayoutColumns in a matrix report.
 */
using System;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodBenefitCEnrolled : frmFilterAdvancedPeriodBenefit
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radEligibleYes;
		private System.Windows.Forms.RadioButton radEligibleAll;
		private System.Windows.Forms.RadioButton radEligibleNo;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodBenefitCEnrolled()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			PeriodBenefitReportSettings prefs = global.UserSettings.COBRAEnrolledPeriodBenefitReportSettings;

			// The sign of Tag encodes the eligibility choice: positive means eligible only,
			// negative means ineligible only, and zero means all. OpenReport writes the same
			// encoding back.
			if (prefs.Tag > 0)
				radEligibleYes.Checked = true;
			else if (prefs.Tag < 0)
				radEligibleNo.Checked = true;
			else
				radEligibleAll.Checked = true;

			ShowDialog(owner, global, prefs.Criteria, prefs.SelectedPeriod, prefs.BenefitID);
		}

		protected override void OpenReport()
		{
			int batchIDEnrolled, batchIDEligible;

			BenefitFilter filter = new BenefitFilter();

			filter.BenefitID = ctlBenefitID.SelectedID;
			GetPeriod(out filter.EnrolledStart, out filter.EnrolledStop);
			filter.EnrolledNull.Lower();

			//use the enrolled period as the limits for employee employment records filter
			FilterCriteriaEmployees filterce = m_oCriteria.Clone();
			ArrayList oCriteria = new ArrayList();
			FilterCriterionPerson criterion = new FilterCriterionPerson();
			// The termination-date test becomes the leading item. The first cloned user criterion
			// is switched to And so it joins that test; with no user criteria the test stands
			// alone.
			criterion.And = false;
			criterion.FieldID = PeopleFieldEnum.TerminationDate;
			criterion.Operation = FilterCriterionOperationEnum.Between;
			criterion.Value = filter.EnrolledStart;
			criterion.Limit = filter.EnrolledStop;
			oCriteria.Add(criterion);
			if (filterce.Items.Length > 0)
				filterce.Items[0].And = true;

			oCriteria.AddRange(filterce.Items);
			filterce.Items = (FilterCriterion[])oCriteria.ToArray(typeof(FilterCriterion));

			// For "all", the eligibility fields keep their defaults and only the enrolled range
			// applies.
			if (radEligibleYes.Checked)
			{
				GetPeriod(out filter.EligibleStart, out filter.EligibleStop);
				filter.EligibleNull.Lower();
			}
			else if (radEligibleNo.Checked)
			{
				filter.EligibleStart = DateTime.MinValue;
				// First pass for "ineligible": eligibility that ended before the enrolled start.
				// The second pass below reuses this filter with the later range.
				filter.EligibleStop = filter.EnrolledStart.AddDays(-1);
				filter.EligibleNull.Lower();
			}
			

			filter.FilterEmployees = filterce;

			int rowCount;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				batchIDEnrolled = filter.Batch(cn, out rowCount);

				if (radEligibleNo.Checked)
				{
					// Second pass for "ineligible": eligibility ranges starting after the enrolled
					// stop, appended to the same batch as the first pass so one result set holds
					// both.
					filter.EligibleStart = filter.EnrolledStop.AddDays(1);
					// For example, if the enrolled period runs from day S to day E, pass one
					// covers up to S−1 and pass two covers E+1 onward; overlapping eligibility is
					// excluded.
					filter.EligibleStop = DateTime.MaxValue;

					int rowCountIne;
					filter.Batch(cn, batchIDEnrolled, out rowCountIne);

					// The combined count from both passes decides whether the report is empty.
					rowCount += rowCountIne;
				}
			}

			// Returning here leaves the dialog open and the preferences unsaved.
			if (rowCount == 0)
			{
				StandardMsgs.Inform(this, "No benefit selections matched your criteria.", "Empty Report");
				return;
			}

			//preserve the preferences

			PeriodBenefitReportSettings prefs = m_oGlobal.UserSettings.COBRAEnrolledPeriodBenefitReportSettings;
			prefs.BenefitID = filter.BenefitID;
			prefs.Criteria = m_oCriteria;
			prefs.SelectedPeriod = SelectedPeriod;

			if (radEligibleYes.Checked)
				prefs.Tag = 1;
			else if (radEligibleNo.Checked)
				prefs.Tag = -1;
			else
				prefs.Tag = 0;

			bool readPermissionOnAll;
			DataTable dt; //results set table
			string criteriaDescription; //textual descriptions of filters

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				dt = BenefitFilter.ListAsTable(cn, batchIDEnrolled, out readPermissionOnAll);

				// Built from filterce, so the description includes the added termination
				// criterion.
				criteriaDescription = filterce.GetDescriptions(cn,
					m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}

			string period = ctlPeriod.GetPeriodText(true);
			// The "; " separator is added only when both the criteria text and the period text are
			// non-empty.
			if (period.Length > 0)
			{
				if (criteriaDescription.Length > 0)
					criteriaDescription += "; ";

				criteriaDescription += period;
			}

			string benefitName;
			if (filter.BenefitID.IsNull)
				benefitName = "COBRA Enrollment";
			else
				benefitName = ctlBenefitID.SelectedText + " COBRA Enrollment";

			// The warning does not stop the report; it still runs with the rows that could be
			// read.
			if (!readPermissionOnAll)
				StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employee selections.", "Incomplete Report");

			rptMatrix rpt = new rptMatrix();

			rpt.Run(dt.DefaultView, benefitName, criteriaDescription, LayoutColumnCollectionFlagEnum.None,
				new LayoutMatrixDelegate(MyLayoutColumns));
			
			// The dialog closes before the viewer opens, and the viewer is parented to the owner's
			// MDI parent.
			Close();
			Form mdiParent = WindowUtilities.GetMDIParent(Owner);

			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(mdiParent, m_oGlobal, rpt);
		}

		/// <summary>
		/// Column names must match those in the table from ListAsTable. The Benefit column appears
		/// only when no benefit is selected, matching the generic title chosen above.
		/// </summary>
		void MyLayoutColumns(ReportColumns engine, System.Data.DataColumnCollection columns)
		{
			engine.Add(columns["Employee"]);
			engine.Add(columns["SSN"]);

			//if not specified benefit, show the benefit
			if (ctlBenefitID.SelectedID.IsNull)
				engine.Add(columns["Benefit"]);
			
			engine.Add(columns["First Enrolled"]);
			engine.Add(columns["Last Enrolled"]);
			engine.Add(columns["Dependents"]);
			engine.Add(columns["Home Address"]);
			engine.Add(columns["Home Address (cont.)"]);
			engine.Add(columns["Home City"]);
			engine.Add(columns["Home State"]);
			engine.Add(columns["Home ZIP"]);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.radEligibleNo = new System.Windows.Forms.RadioButton();
			this.radEligibleYes = new System.Windows.Forms.RadioButton();
			this.radEligibleAll = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.Visible = true;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "List enrolled for all dates";
			this.ctlPeriod.LabelPayroll = "List enrolled for payroll including";
			this.ctlPeriod.LabelPeriod = "List enrolled for";
			this.ctlPeriod.LabelRange = "List enrolled between";
			this.ctlPeriod.Size = new System.Drawing.Size(416, 128);
			this.ctlPeriod.Title = "List enrolled between...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(328, 368);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(224, 368);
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
																					this.radEligibleNo,
																					this.radEligibleYes,
																					this.radEligibleAll});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 256);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(416, 104);
			this.groupBox1.TabIndex = 30;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Eligibility";
			// 
			// radEligibleNo
			// 
			this.radEligibleNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEligibleNo.Location = new System.Drawing.Point(8, 72);
			this.radEligibleNo.Name = "radEligibleNo";
			this.radEligibleNo.Size = new System.Drawing.Size(376, 24);
			this.radEligibleNo.TabIndex = 35;
			this.radEligibleNo.Text = "Only list ineligible employees";
			// 
			// radEligibleYes
			// 
			this.radEligibleYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEligibleYes.Location = new System.Drawing.Point(8, 48);
			this.radEligibleYes.Name = "radEligibleYes";
			this.radEligibleYes.Size = new System.Drawing.Size(376, 24);
			this.radEligibleYes.TabIndex = 34;
			this.radEligibleYes.Text = "Only list eligible employees";
			// 
			// radEligibleAll
			// 
			this.radEligibleAll.Checked = true;
			this.radEligibleAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEligibleAll.Location = new System.Drawing.Point(8, 24);
			this.radEligibleAll.Name = "radEligibleAll";
			this.radEligibleAll.Size = new System.Drawing.Size(376, 24);
			this.radEligibleAll.TabIndex = 32;
			this.radEligibleAll.TabStop = true;
			this.radEligibleAll.Text = "List all enrolled employees regardless of eligibility";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 216);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(416, 23);
			this.label2.TabIndex = 111;
			this.label2.Text = "* Matching employees must be enrolled in both COBRA and the selected benefit.";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmFilterAdvancedPeriodBenefitCEnrolled
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(434, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeriod,
																		  this.ctlBenefitID,
																		  this.label2,
																		  this.groupBox1});
			this.Name = "frmFilterAdvancedPeriodBenefitCEnrolled";
			this.Text = "List of Employees Enrolled in COBRA Benefit";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
