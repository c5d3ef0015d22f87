/*
 * Restores a saved employee review filter into a dialog with rating and type selectors and two
 * tabs of radio options, then turns the chosen options into a new filter and shows a review
 * summary report. ShowDialog reads global.UserSettings.EmployeeReviewFilter into the controls
 * before calling the base dialog. OpenReport, an override of the base form, reads the controls
 * back and queries with the base form's m_oCriteria and m_oGlobal. Each tab maps its radios onto a
 * flag: Raise for the "only reviewed" or "only scheduled" options, Lower for the "not" option, and
 * no change for "all". Between also sets the min and max dates.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;
using WellaRia;
using QuaroTo;
using SelriVel;
using PrisaTia;
using WelleFen;
using GalneTec;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterAdvancedReviewSummary : frmFilterAdvanced
	{
		#region Fields

		private SelriVel.ctlSelectReviewRating ctlRatingID;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tpLast;
		private System.Windows.Forms.TabPage tpNext;
		/// <summary>
		/// Despite its name, this is the TabControl holding both the Last Reviewed and Next Review
		/// tabs, not a period picker.
		/// </summary>
		private System.Windows.Forms.TabControl ctlNextReviewPeriod;
		private PrisaTia.ctlAxPeriod ctlLastReviewedPeriod;
		private System.Windows.Forms.RadioButton radLastAll;
		private System.Windows.Forms.RadioButton radLastBetween;
		private System.Windows.Forms.RadioButton radLast;
		private PrisaTia.ctlAxPeriod ctlNextPeriod;
		private System.Windows.Forms.RadioButton radNextAll;
		private System.Windows.Forms.RadioButton radNextNot;
		private System.Windows.Forms.RadioButton radNextBetween;
		private System.Windows.Forms.RadioButton radLastNot;
		private System.Windows.Forms.RadioButton radNext;
		private SelriVel.ctlSelectReviewType ctlTypeID;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// InitializeComponent leaves both "all" radios checked and both period pickers disabled
		/// until the saved filter is restored.
		/// </summary>
		public frmFilterAdvancedReviewSummary()
		{
			this.InitializeComponent();
		}

		#endregion  //Constructors and Destructors

		#region Methods

		/// <summary>
		/// Restores the saved review filter into the controls before the dialog opens. The
		/// "&lt;All&gt;" item has to be added by Requery before SelectedID is set, or a saved "all"
		/// choice would have no item to select.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
		{
			// The saved filter is only read here, since OpenReport builds a new filter instead of
			// changing this one.
			EmployeeReviewFilter filter = global.UserSettings.EmployeeReviewFilter;
			this.ctlTypeID.Init(global);
			this.ctlTypeID.Requery("<All>");
			this.ctlRatingID.Init(global);
			this.ctlRatingID.Requery("<All>");
			this.ctlTypeID.SelectedID = filter.TypeID;
			this.ctlRatingID.SelectedID = filter.RatingID;
			// When Reviewed is neither true nor false, no radio is set here, so the designer
			// default "List all" stays checked.
			if (filter.Reviewed.IsFalse())
				this.radLastNot.Checked = true;
			else if (filter.Reviewed.IsTrue())
			{
				// MinValue and MaxValue together mean "reviewed, any date". Any other pair is a
				// real range and restores the Between choice.
				if (filter.ReviewedMin == DateTime.MinValue
					&& filter.ReviewedMax == DateTime.MaxValue)
					this.radLast.Checked = true;
				else
				{
					// Checking this radio fires radLastBetween_CheckedChanged, which enables the
					// picker that SetPeriod then fills.
					this.radLastBetween.Checked = true;
					this.ctlLastReviewedPeriod.SetPeriod(filter.ReviewedMin, filter.ReviewedMax);
				}
			}
			// Follows the same rules as the Last Reviewed tab above.
			if (filter.NextReview.IsFalse())
				this.radNextNot.Checked = true;
			else if (filter.NextReview.IsTrue())
			{
				if (filter.NextReviewMin == DateTime.MinValue
					&& filter.NextReviewMax == DateTime.MaxValue)
					this.radNext.Checked = true;
				else
				{
					// Checking this radio enables ctlNextPeriod through
					// radNextBetween_CheckedChanged.
					this.radNextBetween.Checked = true;
					this.ctlNextPeriod.SetPeriod(filter.NextReviewMin, filter.NextReviewMax);
				}
			}
			// The base dialog opens last, so the restored values are already in place when it
			// appears.
			base.ShowDialog(owner, global, criteria);
		}

		/// <summary>
		/// Builds a fresh filter from the controls. If an "all" radio is checked, its flag is left
		/// as a new filter has it, so that condition is not applied.
		/// </summary>
		protected override void OpenReport()
		{
			EmployeeReviewFilter criteria = new EmployeeReviewFilter();
			criteria.TypeID = this.ctlTypeID.SelectedID;
			criteria.RatingID = this.ctlRatingID.SelectedID;
			// Attaching m_oCriteria limits the summary to the employees chosen in the base form's
			// filter.
			criteria.Employees = m_oCriteria;
			// One radio per tab is checked, so at most one branch runs. radLastAll matches none of
			// them.
			if (this.radLast.Checked)
				criteria.Reviewed.Raise();
			else if (this.radLastNot.Checked)
				criteria.Reviewed.Lower();
			else if (this.radLastBetween.Checked)
			{
				criteria.Reviewed.Raise();
				// Date drops the time of day, so the range runs from midnight to midnight.
				criteria.ReviewedMin = this.ctlLastReviewedPeriod.Start.Date;
				// For example, a start of 3 March at 14:30 and a stop of 5 March give ReviewedMin
				// 3 March 00:00 and ReviewedMax 5 March 00:00.
				criteria.ReviewedMax = this.ctlLastReviewedPeriod.Stop.Date;
			}
			if (this.radNext.Checked)
				criteria.NextReview.Raise();
			else if (this.radNextNot.Checked)
				criteria.NextReview.Lower();
			else if (this.radNextBetween.Checked)
			{
				criteria.NextReview.Raise();
				criteria.NextReviewMin = this.ctlNextPeriod.Start.Date;
				criteria.NextReviewMax = this.ctlNextPeriod.Stop.Date;
			}
			// SummarizeAsTable sets this through its out parameter, which replaces the initial
			// false.
			bool authorized = false;
			DataTable data;
			// The query fills a DataTable, so the connection can be closed before the report runs.
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// Batch runs on the same open connection and must finish before SummarizeAsTable,
				// which takes its result.
				int batch = m_oCriteria.Batch(connection);
				data = criteria.SummarizeAsTable(connection, batch, out authorized);
			}
			// Lets pending window messages run after the query and before the report is built.
			Application.DoEvents();
			if (data.Rows.Count > 0)
			{
				rptReviewSummary report = new rptReviewSummary();
				report.Run(data);
				// The viewer is parented to the MDI parent rather than this dialog, so it stays
				// open after Close.
				Form parent = WindowUtilities.GetMDIParent(this.Owner);
				frmReportViewer viewer = new frmReportViewer();
				viewer.Show(parent, m_oGlobal, report);
				// Close runs after the viewer is shown, so the permission notice below goes to the
				// MDI parent and not to the closed dialog.
				this.Close();
				if (!authorized)
					StandardMsgs.Inform(parent, "You lack read permission on some employee reviews.",
						"Incomplete Report");
			}
			else
			{
				// With no rows, authorized picks the message: true means nothing matched and false
				// means missing permission. The dialog stays open so the criteria can be changed.
				if (authorized)
					StandardMsgs.Inform(this, "No employee reviews matched your criteria.",
						"Empty Report");
				else
					StandardMsgs.Inform(this, "You lack read permission on employee reviews.",
						"Empty Report");
			}
		}

		/// <summary>
		/// The period picker is only enabled while its Between option is checked, which matches the
		/// designer's Enabled = false default.
		/// </summary>
		private void radLastBetween_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ctlLastReviewedPeriod.Enabled = this.radLastBetween.Checked;
		}

		/// <summary>
		/// Keeps ctlNextPeriod enabled only while radNextBetween is checked, the same way
		/// radLastBetween_CheckedChanged works for the Last Reviewed tab.
		/// </summary>
		private void radNextBetween_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ctlNextPeriod.Enabled = this.radNextBetween.Checked;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlRatingID = new SelriVel.ctlSelectReviewRating();
			this.ctlTypeID = new SelriVel.ctlSelectReviewType();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlNextReviewPeriod = new System.Windows.Forms.TabControl();
			this.tpLast = new System.Windows.Forms.TabPage();
			this.ctlLastReviewedPeriod = new PrisaTia.ctlAxPeriod();
			this.radLastAll = new System.Windows.Forms.RadioButton();
			this.radLastNot = new System.Windows.Forms.RadioButton();
			this.radLastBetween = new System.Windows.Forms.RadioButton();
			this.radLast = new System.Windows.Forms.RadioButton();
			this.tpNext = new System.Windows.Forms.TabPage();
			this.ctlNextPeriod = new PrisaTia.ctlAxPeriod();
			this.radNextAll = new System.Windows.Forms.RadioButton();
			this.radNextNot = new System.Windows.Forms.RadioButton();
			this.radNextBetween = new System.Windows.Forms.RadioButton();
			this.radNext = new System.Windows.Forms.RadioButton();
			this.ctlNextReviewPeriod.SuspendLayout();
			this.tpLast.SuspendLayout();
			this.tpNext.SuspendLayout();
			this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(432, 248);
			this.btnCancel.TabIndex = 110;
			this.btnCancel.Visible = true;
			//
			// btnPreview
			//
			this.btnPreview.Location = new System.Drawing.Point(328, 248);
			this.btnPreview.TabIndex = 100;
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
			// ctlRatingID
			//
			this.ctlRatingID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlRatingID.Location = new System.Drawing.Point(64, 40);
			this.ctlRatingID.MaxDropDownItems = 8;
			this.ctlRatingID.Name = "ctlRatingID";
			this.ctlRatingID.Size = new System.Drawing.Size(178, 21);
			this.ctlRatingID.TabIndex = 20;
			//
			// ctlTypeID
			//
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(64, 64);
			this.ctlTypeID.MaxDropDownItems = 8;
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(178, 21);
			this.ctlTypeID.TabIndex = 40;
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 21);
			this.label1.TabIndex = 10;
			this.label1.Text = "&Rating";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 21);
			this.label2.TabIndex = 30;
			this.label2.Text = "&Type";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// ctlNextReviewPeriod
			//
			this.ctlNextReviewPeriod.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.tpLast,
																							   this.tpNext});
			this.ctlNextReviewPeriod.Location = new System.Drawing.Point(8, 96);
			this.ctlNextReviewPeriod.Name = "ctlNextReviewPeriod";
			this.ctlNextReviewPeriod.SelectedIndex = 0;
			this.ctlNextReviewPeriod.Size = new System.Drawing.Size(520, 144);
			this.ctlNextReviewPeriod.TabIndex = 42;
			this.ctlNextReviewPeriod.Visible = false;
			//
			// tpLast
			//
			this.tpLast.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlLastReviewedPeriod,
																				 this.radLastAll,
																				 this.radLastNot,
																				 this.radLastBetween,
																				 this.radLast});
			this.tpLast.Location = new System.Drawing.Point(4, 22);
			this.tpLast.Name = "tpLast";
			this.tpLast.Size = new System.Drawing.Size(512, 118);
			this.tpLast.TabIndex = 0;
			this.tpLast.Text = "Last Reviewed";
			//
			// ctlLastReviewedPeriod
			//
			this.ctlLastReviewedPeriod.Enabled = false;
			this.ctlLastReviewedPeriod.Location = new System.Drawing.Point(256, 88);
			this.ctlLastReviewedPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlLastReviewedPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlLastReviewedPeriod.Name = "ctlLastReviewedPeriod";
			this.ctlLastReviewedPeriod.ShowCheckBoxStart = false;
			this.ctlLastReviewedPeriod.ShowCheckBoxStop = false;
			this.ctlLastReviewedPeriod.Size = new System.Drawing.Size(240, 24);
			this.ctlLastReviewedPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlLastReviewedPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlLastReviewedPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlLastReviewedPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlLastReviewedPeriod.TabIndex = 64;
			this.ctlLastReviewedPeriod.ToText = "to";
			//
			// radLastAll
			//
			this.radLastAll.Checked = true;
			this.radLastAll.Location = new System.Drawing.Point(8, 16);
			this.radLastAll.Name = "radLastAll";
			this.radLastAll.Size = new System.Drawing.Size(408, 24);
			this.radLastAll.TabIndex = 60;
			this.radLastAll.TabStop = true;
			this.radLastAll.Text = "List all matching employees including people who were never reviewed";
			//
			// radLastNot
			//
			this.radLastNot.Location = new System.Drawing.Point(8, 40);
			this.radLastNot.Name = "radLastNot";
			this.radLastNot.Size = new System.Drawing.Size(240, 24);
			this.radLastNot.TabIndex = 61;
			this.radLastNot.Text = "Only list people who were never reviewed";
			//
			// radLastBetween
			//
			this.radLastBetween.Location = new System.Drawing.Point(8, 88);
			this.radLastBetween.Name = "radLastBetween";
			this.radLastBetween.Size = new System.Drawing.Size(248, 24);
			this.radLastBetween.TabIndex = 63;
			this.radLastBetween.Text = "Only list people who were reviewed between";
			this.radLastBetween.CheckedChanged += new System.EventHandler(this.radLastBetween_CheckedChanged);
			//
			// radLast
			//
			this.radLast.Location = new System.Drawing.Point(8, 64);
			this.radLast.Name = "radLast";
			this.radLast.Size = new System.Drawing.Size(216, 24);
			this.radLast.TabIndex = 62;
			this.radLast.Text = "Only list people who were reviewed";
			//
			// tpNext
			//
			this.tpNext.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlNextPeriod,
																				 this.radNextAll,
																				 this.radNextNot,
																				 this.radNextBetween,
																				 this.radNext});
			this.tpNext.Location = new System.Drawing.Point(4, 22);
			this.tpNext.Name = "tpNext";
			this.tpNext.Size = new System.Drawing.Size(512, 118);
			this.tpNext.TabIndex = 1;
			this.tpNext.Text = "Next Review";
			//
			// ctlNextPeriod
			//
			this.ctlNextPeriod.Enabled = false;
			this.ctlNextPeriod.Location = new System.Drawing.Point(232, 88);
			this.ctlNextPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlNextPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlNextPeriod.Name = "ctlNextPeriod";
			this.ctlNextPeriod.ShowCheckBoxStart = false;
			this.ctlNextPeriod.ShowCheckBoxStop = false;
			this.ctlNextPeriod.Size = new System.Drawing.Size(240, 24);
			this.ctlNextPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlNextPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlNextPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlNextPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlNextPeriod.TabIndex = 74;
			this.ctlNextPeriod.ToText = "to";
			//
			// radNextAll
			//
			this.radNextAll.Checked = true;
			this.radNextAll.Location = new System.Drawing.Point(8, 16);
			this.radNextAll.Name = "radNextAll";
			this.radNextAll.Size = new System.Drawing.Size(472, 24);
			this.radNextAll.TabIndex = 70;
			this.radNextAll.TabStop = true;
			this.radNextAll.Text = "List all matching employees including people who are not scheduled to be reviewed";
			//
			// radNextNot
			//
			this.radNextNot.Location = new System.Drawing.Point(8, 40);
			this.radNextNot.Name = "radNextNot";
			this.radNextNot.Size = new System.Drawing.Size(296, 24);
			this.radNextNot.TabIndex = 71;
			this.radNextNot.Text = "Only list people who are not scheduled to be reviewed";
			//
			// radNextBetween
			//
			this.radNextBetween.Location = new System.Drawing.Point(8, 88);
			this.radNextBetween.Name = "radNextBetween";
			this.radNextBetween.Size = new System.Drawing.Size(224, 24);
			this.radNextBetween.TabIndex = 73;
			this.radNextBetween.Text = "Only list people to be reviewed between";
			this.radNextBetween.CheckedChanged += new System.EventHandler(this.radNextBetween_CheckedChanged);
			//
			// radNext
			//
			this.radNext.Location = new System.Drawing.Point(8, 64);
			this.radNext.Name = "radNext";
			this.radNext.Size = new System.Drawing.Size(320, 24);
			this.radNext.TabIndex = 72;
			this.radNext.Text = "Only list people who are scheduled to be reviewed";
			//
			// frmFilterAdvancedReviewSummary
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(538, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlNextReviewPeriod,
																		  this.label2,
																		  this.label1,
																		  this.ctlTypeID,
																		  this.ctlRatingID});
			this.Name = "frmFilterAdvancedReviewSummary";
			this.Text = "Performance Review Summary";
			this.Load += new System.EventHandler(this.frmFilterAdvancedReviewSummary_Load);
			this.ctlNextReviewPeriod.ResumeLayout(false);
			this.tpLast.ResumeLayout(false);
			this.tpNext.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The tab control is hidden in the designer and is only shown once the form loads.
		/// </summary>
		private void frmFilterAdvancedReviewSummary_Load(object sender, System.EventArgs e)
		{
			ctlNextReviewPeriod.Visible = true;
		}

		#endregion  //Methods
	}
}
