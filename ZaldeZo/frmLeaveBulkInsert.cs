/*
 * A modal dialog for inserting leave for many employees at once, in one of two modes picked by
 * radio buttons. ShowDialog(owner, global, filter) loads saved options into the controls, sizes
 * the snow-day panel and then blocks. On Insert, the hourly mode computes per-employee credits for
 * a chosen period and saves its options back to user settings. The snow-day mode instead builds an
 * employee batch from the filter. Either mode that finds results sets its flag and closes; an
 * empty result keeps the dialog open so the user can adjust the inputs.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using SelriVel;
using PrisaTia;
using QuaroTo;
using WelleFen;

namespace ZaldeZo
{
	/// <summary>
	/// Summary description for frmLeaveBulkInsert.
	/// </summary>
	public class frmLeaveBulkInsert : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private PrivaFen.ctlLeaveEarned ctlLeaveEarned1;
		private SelriVel.ctlFilter ctlFilter1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel pnlSnowDay;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel pnlTime;
		private ZenlaBex.ctlFilterList ctlPeriod;
		private System.Windows.Forms.RadioButton radHourly;
		private System.Windows.Forms.RadioButton radSnow;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radMaxHours;
		private System.Windows.Forms.CheckBox chkIncludePaid;
		private System.Windows.Forms.CheckBox chkIncludeHolidays;
		private PrisaTia.ctlAxNUD ctlMaxHoursWorked;
		private PrisaTia.ctlAxNUD ctlMaxCredit;
		private System.Windows.Forms.RadioButton radCreditedMax;

		/// <summary>
		/// Set only by ShowDialog(owner, global, filter), and read by the Credit property and
		/// btnInsert_Click, so neither works before that call.
		/// </summary>
		private Global m_oGlobal;
		/// <summary>
		/// ctlFilter1 edits this object, and the snow-day batch is built from it, so the caller's
		/// own filter is never passed to the controls.
		/// </summary>
		private WellaRia.FilterCriteriaEmployees m_oFilter;
		/// <summary>
		/// Result flags: at most one becomes true, and only on a successful Insert.
		/// </summary>
		public bool Hourly;
		public bool SnowDay;
		/// <summary>
		/// Filled only in hourly mode, while Employees is filled only in snow-day mode.
		/// </summary>
		public WellaRia.EmployeeLeaveEarned[] Credits;
		public IntInt[] Employees;

		private System.ComponentModel.Container components = null;

		public frmLeaveBulkInsert()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Blocks until the dialog closes. The caller then reads Hourly with Credits, or SnowDay
		/// with Employees and the Effective, Credit, TypeID, Note and PPE properties.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, WellaRia.FilterCriteriaEmployees filter)
		{
			WelleFen.Debug.AssertIfNull(global, "global");
			WelleFen.Debug.AssertIfNull(filter, "filter");

			m_oGlobal = global;
			m_oFilter = filter.Clone();
			ctlFilter1.Init(global, m_oFilter);

			// A saved cap of int.MaxValue means no limit. It is above Maximum * 3600, so the "no
			// limit" radio stays checked.
			if (global.UserSettings.HourlyLeaveCreditCapSeconds <= ctlMaxHoursWorked.Maximum * 3600)
			{
				radMaxHours.Checked = true;
				ctlMaxHoursWorked.Value = NullableDecimal.FromDecimal(NullableDate.ConvertSecondsToHours(global.UserSettings.HourlyLeaveCreditCapSeconds));
			}

			// Checking this radio unchecks radMaxHours in the same group box. If both saved caps
			// are in range, the credit cap wins.
			if (global.UserSettings.HourlyLeaveCreditCapSeconds2 <= ctlMaxCredit.Maximum * 3600)
			{
				radCreditedMax.Checked = true;
				ctlMaxCredit.Value = NullableDecimal.FromDecimal(NullableDate.ConvertSecondsToHours(global.UserSettings.HourlyLeaveCreditCapSeconds2));
			}

			chkIncludeHolidays.Checked = global.UserSettings.HourlyLeaveCreditIncludeHolidays;
			chkIncludePaid.Checked = global.UserSettings.HourlyLeaveCreditIncludePaidLeave;
			
			ctlLeaveEarned1.Init(m_oGlobal, NullableInt.Null, true);

			// The connection is open only while the period list initialises.
			using (m_oGlobal.OpenConnection())
			{
				// The period list starts on the current month each time the dialog opens.
				ctlPeriod.Init(m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.ThisMonth));
			}

			// The credit must be set before PreferredHeight is read. The panel then shrinks to end
			// at the control's bottom.
			ctlLeaveEarned1.Credit = -8;
			ctlLeaveEarned1.Height = ctlLeaveEarned1.PreferredHeight;
			pnlSnowDay.Height = ctlLeaveEarned1.Bottom;

			ShowDialog();
		}

		private void btnInsert_Click(object sender, System.EventArgs e)
		{
			// radHourly and radSnow share groupBox1, so when radHourly is unchecked the snow-day
			// path runs.
			if (radHourly.Checked)
			{
				// leave hourly credit

				int nWorkedCapS = int.MaxValue;
				// Only the chosen cap gets a real value, and the other keeps int.MaxValue. Both
				// are saved afterwards, so the unused cap reopens as "no limit". The controls'
				// Maximum of 596523 hours equals 2,147,482,800 seconds, the largest whole number
				// of hours below int.MaxValue.
				int nCreditCapS = int.MaxValue;
				if (radMaxHours.Checked)
				{
					// Uses the same hours-to-seconds conversion, and the same Gateway flag test,
					// as the Credit property.
					nWorkedCapS = NullableDate.ConvertHoursToSeconds(ctlMaxHoursWorked.Value.Decimal, (m_oGlobal.Flags & WellaRia.CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes)==0);
				}
				else if (radCreditedMax.Checked)
				{
					nCreditCapS = NullableDate.ConvertHoursToSeconds(ctlMaxCredit.Value.Decimal, (m_oGlobal.Flags & WellaRia.CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes)==0);
				}

				DateTime dtBegin, dtEnd;
				// Fills the begin and end dates from whatever option the user chose in the period
				// list.
				ctlPeriod.GetPeriod(out dtBegin, out dtEnd);
				using (SqlConnection conn = m_oGlobal.OpenConnection())
				{
					// Both caps are passed every time, one of them normally int.MaxValue, along
					// with the two checkbox choices.
					Credits = WellaRia.EmployeeLeaves.CalcHourlyCredit(conn, dtBegin, dtEnd, chkIncludePaid.Checked, chkIncludeHolidays.Checked, nWorkedCapS, nCreditCapS);
				}

				// Settings are saved even when nothing is credited, so a retry reopens with the
				// same options.
				m_oGlobal.UserSettings.HourlyLeaveCreditCapSeconds = nWorkedCapS;
				m_oGlobal.UserSettings.HourlyLeaveCreditCapSeconds2 = nCreditCapS;
				m_oGlobal.UserSettings.HourlyLeaveCreditIncludeHolidays = chkIncludeHolidays.Checked;
				m_oGlobal.UserSettings.HourlyLeaveCreditIncludePaidLeave = chkIncludePaid.Checked;

				// Returning keeps the dialog open with Hourly still false, so the user can change
				// the period.
				if (Credits.Length == 0)
				{
					StandardMsgs.Inform(this, "Either no employees logged time during the specified period or the leave accrual plans are not set to credit leave based on time worked. Check your date range. Close this window and verify that your leave accrual plans are set to \"Hourly\" by clicking Leave > Setup. Verify that time is entered by running a timecard summary, Reports > Timecards.", "Nothing to Credit");
					return;
				}

				this.Hourly = true;
				// Close on a modal form leaves DialogResult as Cancel, so callers must test Hourly
				// or SnowDay instead.
				Close();
				return;
			}
			else
			{
				// insert snow day credit

				using (SqlConnection conn = m_oGlobal.OpenConnection())
				{
					// Creates a batch for the employees that match the filter and returns its id,
					// which the next two calls use.
					int nBatch = m_oFilter.Batch(conn);

					// Must run before ListAsIntInt so that the listed employees reflect the
					// deduplicated batch.
					WellaRia.EmployeeLeaves.DedupBatchCredits(conn, nBatch, this.TypeID, this.Effective, this.Credit);

					this.Employees = WellaRia.Batches.ListAsIntInt(conn, nBatch, true);
				}

				// In this case SnowDay stays false and the dialog remains open.
				if (this.Employees.Length == 0)
				{
					StandardMsgs.Inform(this, "Either no employees matched your criteria or the leave has already been credited.", "Nothing to Credit");
					return;
				}

				this.SnowDay = true;
				Close();
				return;
			}
		}

		/// <summary>
		/// These properties read the leave-earned control's current values each time they are
		/// called, so the caller sees what was on screen when Insert was clicked.
		/// </summary>
		public DateTime Effective { get { return ctlLeaveEarned1.Departing; } }
		public DateTime PPE { get { return ctlLeaveEarned1.PPE; } }
		/// <summary>
		/// Converts the hours entered to seconds and passes true when the company's
		/// DontRoundThirdsOfHoursToTensOfMinutes flag is clear. It throws if read before ShowDialog
		/// has set m_oGlobal.
		/// </summary>
		public int Credit { get { return NullableDate.ConvertHoursToSeconds(ctlLeaveEarned1.Credit, (m_oGlobal.Flags & WellaRia.CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes)==0); } }
		public string Note { get { return ctlLeaveEarned1.Note; } }
		public int TypeID { get { return ctlLeaveEarned1.TypeID; } }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The components container is null unless the designer adds components that need
				// it; base.Dispose handles the form's child controls.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLeaveBulkInsert));
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radHourly = new System.Windows.Forms.RadioButton();
			this.radSnow = new System.Windows.Forms.RadioButton();
			this.ctlLeaveEarned1 = new PrivaFen.ctlLeaveEarned();
			this.ctlFilter1 = new SelriVel.ctlFilter();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlSnowDay = new System.Windows.Forms.Panel();
			this.pnlTime = new System.Windows.Forms.Panel();
			this.chkIncludeHolidays = new System.Windows.Forms.CheckBox();
			this.chkIncludePaid = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radCreditedMax = new System.Windows.Forms.RadioButton();
			this.ctlMaxCredit = new PrisaTia.ctlAxNUD();
			this.radMaxHours = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.ctlMaxHoursWorked = new PrisaTia.ctlAxNUD();
			this.ctlPeriod = new ZenlaBex.ctlFilterList();
			this.label3 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnInsert = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.pnlSnowDay.SuspendLayout();
			this.pnlTime.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(368, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "Use this window to insert leave for a group of employees.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radHourly,
																					this.radSnow});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 80);
			this.groupBox1.TabIndex = 20;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Do you need to record a snow day or hourly credit?";
			// 
			// radHourly
			// 
			this.radHourly.Checked = true;
			this.radHourly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radHourly.Location = new System.Drawing.Point(8, 48);
			this.radHourly.Name = "radHourly";
			this.radHourly.Size = new System.Drawing.Size(312, 24);
			this.radHourly.TabIndex = 40;
			this.radHourly.TabStop = true;
			this.radHourly.Text = "Hourly Credit. Credit leave based on hours worked.";
			this.radHourly.CheckedChanged += new System.EventHandler(this.radHourly_CheckedChanged);
			// 
			// radSnow
			// 
			this.radSnow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radSnow.Location = new System.Drawing.Point(8, 24);
			this.radSnow.Name = "radSnow";
			this.radSnow.Size = new System.Drawing.Size(376, 24);
			this.radSnow.TabIndex = 30;
			this.radSnow.Text = "Snow Day. Enter the same amount of leave for a group of employees.";
			// 
			// ctlLeaveEarned1
			// 
			this.ctlLeaveEarned1.Location = new System.Drawing.Point(0, 32);
			this.ctlLeaveEarned1.Name = "ctlLeaveEarned1";
			this.ctlLeaveEarned1.Size = new System.Drawing.Size(400, 280);
			this.ctlLeaveEarned1.TabIndex = 80;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Location = new System.Drawing.Point(128, 0);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(272, 24);
			this.ctlFilter1.TabIndex = 70;
			// 
			// label2
			// 
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 23);
			this.label2.TabIndex = 60;
			this.label2.Text = "Credit employees where";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlSnowDay
			// 
			this.pnlSnowDay.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.label2,
																					 this.ctlFilter1,
																					 this.ctlLeaveEarned1});
			this.pnlSnowDay.Location = new System.Drawing.Point(8, 136);
			this.pnlSnowDay.Name = "pnlSnowDay";
			this.pnlSnowDay.Size = new System.Drawing.Size(400, 312);
			this.pnlSnowDay.TabIndex = 50;
			this.pnlSnowDay.Visible = false;
			// 
			// pnlTime
			// 
			this.pnlTime.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.chkIncludeHolidays,
																				  this.chkIncludePaid,
																				  this.groupBox2,
																				  this.ctlPeriod,
																				  this.label3});
			this.pnlTime.Location = new System.Drawing.Point(8, 136);
			this.pnlTime.Name = "pnlTime";
			this.pnlTime.Size = new System.Drawing.Size(400, 336);
			this.pnlTime.TabIndex = 100;
			// 
			// chkIncludeHolidays
			// 
			this.chkIncludeHolidays.Checked = true;
			this.chkIncludeHolidays.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIncludeHolidays.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkIncludeHolidays.Location = new System.Drawing.Point(144, 192);
			this.chkIncludeHolidays.Name = "chkIncludeHolidays";
			this.chkIncludeHolidays.Size = new System.Drawing.Size(112, 24);
			this.chkIncludeHolidays.TabIndex = 122;
			this.chkIncludeHolidays.Text = "Count holidays";
			// 
			// chkIncludePaid
			// 
			this.chkIncludePaid.Checked = true;
			this.chkIncludePaid.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIncludePaid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkIncludePaid.Location = new System.Drawing.Point(8, 192);
			this.chkIncludePaid.Name = "chkIncludePaid";
			this.chkIncludePaid.Size = new System.Drawing.Size(112, 24);
			this.chkIncludePaid.TabIndex = 121;
			this.chkIncludePaid.Text = "Count paid leave";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radCreditedMax,
																					this.ctlMaxCredit,
																					this.radMaxHours,
																					this.radioButton1,
																					this.ctlMaxHoursWorked});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox2.Location = new System.Drawing.Point(0, 232);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(392, 104);
			this.groupBox2.TabIndex = 123;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Limit credit";
			// 
			// radCreditedMax
			// 
			this.radCreditedMax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radCreditedMax.Location = new System.Drawing.Point(8, 72);
			this.radCreditedMax.Name = "radCreditedMax";
			this.radCreditedMax.Size = new System.Drawing.Size(208, 24);
			this.radCreditedMax.TabIndex = 127;
			this.radCreditedMax.Text = "Limit hours of credited leave to";
			this.radCreditedMax.CheckedChanged += new System.EventHandler(this.radCreditedMax_CheckedChanged);
			// 
			// ctlMaxCredit
			// 
			this.ctlMaxCredit.Checked = true;
			this.ctlMaxCredit.DecimalPlaces = 0;
			this.ctlMaxCredit.Enabled = false;
			this.ctlMaxCredit.FreeForm = true;
			this.ctlMaxCredit.Increment = new decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.ctlMaxCredit.Location = new System.Drawing.Point(216, 72);
			this.ctlMaxCredit.Maximum = new decimal(new int[] {
																  596523,
																  0,
																  0,
																  0});
			this.ctlMaxCredit.Minimum = new decimal(new int[] {
																  0,
																  0,
																  0,
																  0});
			this.ctlMaxCredit.Name = "ctlMaxCredit";
			this.ctlMaxCredit.ShowCheckBox = false;
			this.ctlMaxCredit.Size = new System.Drawing.Size(56, 20);
			this.ctlMaxCredit.TabEnable = true;
			this.ctlMaxCredit.TabIndex = 128;
			// 
			// radMaxHours
			// 
			this.radMaxHours.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radMaxHours.Location = new System.Drawing.Point(8, 48);
			this.radMaxHours.Name = "radMaxHours";
			this.radMaxHours.Size = new System.Drawing.Size(208, 24);
			this.radMaxHours.TabIndex = 125;
			this.radMaxHours.Text = "Disregard hours worked in excess of";
			this.radMaxHours.CheckedChanged += new System.EventHandler(this.radMaxHours_CheckedChanged);
			// 
			// radioButton1
			// 
			this.radioButton1.Checked = true;
			this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton1.Location = new System.Drawing.Point(8, 24);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(272, 24);
			this.radioButton1.TabIndex = 124;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Do not limit leave credit. Count all hours worked.";
			// 
			// ctlMaxHoursWorked
			// 
			this.ctlMaxHoursWorked.Checked = true;
			this.ctlMaxHoursWorked.DecimalPlaces = 0;
			this.ctlMaxHoursWorked.Enabled = false;
			this.ctlMaxHoursWorked.FreeForm = true;
			this.ctlMaxHoursWorked.Increment = new decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 0});
			this.ctlMaxHoursWorked.Location = new System.Drawing.Point(216, 48);
			this.ctlMaxHoursWorked.Maximum = new decimal(new int[] {
																	   596523,
																	   0,
																	   0,
																	   0});
			this.ctlMaxHoursWorked.Minimum = new decimal(new int[] {
																	   0,
																	   0,
																	   0,
																	   0});
			this.ctlMaxHoursWorked.Name = "ctlMaxHoursWorked";
			this.ctlMaxHoursWorked.ShowCheckBox = false;
			this.ctlMaxHoursWorked.Size = new System.Drawing.Size(56, 20);
			this.ctlMaxHoursWorked.TabEnable = true;
			this.ctlMaxHoursWorked.TabIndex = 126;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Count time for all dates";
			this.ctlPeriod.LabelPayroll = "Count time for payroll including";
			this.ctlPeriod.LabelPeriod = "Count time for";
			this.ctlPeriod.LabelRange = "Count time between";
			this.ctlPeriod.Location = new System.Drawing.Point(0, 64);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
			this.ctlPeriod.TabIndex = 120;
			this.ctlPeriod.Title = "Count time between";
			// 
			// label3
			// 
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(400, 56);
			this.label3.TabIndex = 110;
			this.label3.Text = @"Select a period below. You must be confident that the timecards entered during that period are correct because this credit cannot be rolled back. Click INSERT to credit leave for everyone who (1) is enrolled in an hourly leave accrual plan and (2) worked during the period.";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(312, 480);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 210;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnInsert
			// 
			this.btnInsert.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnInsert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnInsert.Location = new System.Drawing.Point(208, 480);
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.Size = new System.Drawing.Size(96, 24);
			this.btnInsert.TabIndex = 200;
			this.btnInsert.Text = "&Insert";
			this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
			// 
			// frmLeaveBulkInsert
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 512);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlTime,
																		  this.btnCancel,
																		  this.btnInsert,
																		  this.groupBox1,
																		  this.label1,
																		  this.pnlSnowDay});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveBulkInsert";
			this.ShowInTaskbar = false;
			this.Text = "Bulk Insert Leave";
			this.groupBox1.ResumeLayout(false);
			this.pnlSnowDay.ResumeLayout(false);
			this.pnlTime.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both panels sit at the same location, so only one is ever visible.
		/// </summary>
		private void radHourly_CheckedChanged(object sender, System.EventArgs e)
		{
			// This handler is wired only to radHourly, but it still runs when radSnow is picked,
			// because that unchecks radHourly. The designer's start state, with radHourly checked
			// and pnlSnowDay hidden, already matches this handler.
			bool bHourly = this.radHourly.Checked;
			this.pnlTime.Visible = bHourly;
			this.pnlSnowDay.Visible = !bHourly;
		}

		private void radMaxHours_CheckedChanged(object sender, System.EventArgs e)
		{
			// The designer starts both hour boxes disabled. When ShowDialog checks a radio from
			// saved settings, this handler runs and enables the matching box, and checking another
			// radio disables it again.
			this.ctlMaxHoursWorked.Enabled = this.radMaxHours.Checked;
		}

		private void radCreditedMax_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ctlMaxCredit.Enabled = this.radCreditedMax.Checked;
		}
	}
}
