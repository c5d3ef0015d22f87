/*
 * Runs a filter dialog for the used-leave summary report, adding grouping choices and two display
 * options to the period and employee filter it inherits. ShowDialog loads the two options from
 * user settings and checks the radio button for the requested grouping. It then reads the server
 * version and hides options that version cannot serve, and only after that shows the form.
 * OpenReport reads the choices and saves any visible options back to user settings. It then builds
 * a flag set, summarizes used leave for the filtered employees and hands the table to the report
 * runner.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeesPeriodLeaveSummary.
	/// </summary>
	public class frmFilterEmployeesPeriodLeaveSummary : frmFilterEmployeesPeriod
	{
		#region Controls

		private System.Windows.Forms.RadioButton radEmployee;
		private System.Windows.Forms.RadioButton radDepartment;
		private System.Windows.Forms.RadioButton radManager;
		private System.Windows.Forms.RadioButton radLocation;
		private System.Windows.Forms.RadioButton radShift;
		private System.Windows.Forms.RadioButton radReason;
		private System.Windows.Forms.RadioButton radDivision;
		private System.Windows.Forms.RadioButton radWeekday;
		private System.Windows.Forms.CheckBox chkDays;
		private System.Windows.Forms.CheckBox chkAccumulated;
		private System.Windows.Forms.GroupBox groupBox1;

		#endregion

		#region Show Dialog

		/// <summary>
		/// Call order matters: settings and grouping are applied first, the server version checks
		/// may then override them, and base.ShowDialog runs last so the controls already hold their
		/// final state.
		/// </summary>
		public void ShowDialog (IWin32Window owner, Global global, SelectedPeriod selectedPeriod, LeaveSummaryReportEnum groupBy)
		{
			this.chkDays.Checked = global.UserSettings.LeaveShowDaysInsteadOfHours;
			this.chkAccumulated.Checked = global.UserSettings.LeaveUsedReportShowAccumulated;

			// Checking a radio button raises rad_CheckedChanged, so this also sets whether
			// chkAccumulated is enabled for the requested grouping.
			this.GroupBy = groupBy;

			// if server is out of date, don't show days check box (implementation not done)
			// or accumulated (not implemented for server)
			int serverVersion;
			using (SqlConnection conn = global.OpenConnection())
			{
				serverVersion = Company.GetServerVersion (conn);
			}

			// Example: version 104 hides the days box and forces it on, and since 104 < 201 also
			// hides and clears the accumulated box; version 150 keeps the days box from settings
			// but still hides and clears accumulated.
			if (serverVersion < 105) 
			{
				chkDays.Visible = false;
				chkDays.Checked = true;
			}

			if (serverVersion < 201)
			{
				this.chkAccumulated.Visible = false;
				this.chkAccumulated.Checked = false;
			}

			base.ShowDialog (owner, global, selectedPeriod);
		}

		#endregion

		#region Constructor & Destructor

		public frmFilterEmployeesPeriodLeaveSummary()
		{
			// do the designer bit
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Maps the eight radio buttons to the enum in a fixed order. The getter returns Division
		/// when none of the first seven is checked, and the setter checks radDivision for any value
		/// it does not name.
		/// </summary>
		private LeaveSummaryReportEnum GroupBy
		{
			get 
			{
				if (this.radEmployee.Checked)
					return LeaveSummaryReportEnum.Employee;
				
				if (this.radDepartment.Checked)
					return LeaveSummaryReportEnum.Department;

				if (this.radLocation.Checked)
					return LeaveSummaryReportEnum.Location;

				if (this.radManager.Checked)
					return LeaveSummaryReportEnum.Manager;

				if (this.radShift.Checked)
					return LeaveSummaryReportEnum.Shift;

				if (this.radWeekday.Checked)
					return LeaveSummaryReportEnum.Day;

				if (this.radReason.Checked)
					return LeaveSummaryReportEnum.Reason;

				return LeaveSummaryReportEnum.Division;
			}
			set
			{
				if (value == LeaveSummaryReportEnum.Employee)
					this.radEmployee.Checked = true;
				else if (value == LeaveSummaryReportEnum.Department)
					this.radDepartment.Checked = true;
				else if (value == LeaveSummaryReportEnum.Location)
					this.radLocation.Checked = true;
				else if (value == LeaveSummaryReportEnum.Manager)
					this.radManager.Checked = true;
				else if (value == LeaveSummaryReportEnum.Shift)
					this.radShift.Checked = true;
				else if (value == LeaveSummaryReportEnum.Day)
					this.radWeekday.Checked = true;
				else if (value == LeaveSummaryReportEnum.Reason)
					this.radReason.Checked = true;
				else
					this.radDivision.Checked = true;

			}
		}

		#region OpenReport

		protected override void OpenReport ()
		{
			// Use local variables so we don't mess up the current object.
			LeaveSummaryReportEnum groupBy = this.GroupBy;

			DateTime fromDate, toDate;
			this.GetPeriod (out fromDate, out toDate);

			// Only visible boxes are written back, so values forced above for an older server are
			// not saved into the user's settings.
			if (this.chkDays.Visible)
				m_oGlobal.UserSettings.LeaveShowDaysInsteadOfHours = this.chkDays.Checked;

			if (this.chkAccumulated.Visible)
				m_oGlobal.UserSettings.LeaveUsedReportShowAccumulated = this.chkAccumulated.Checked;

			// Example: with both boxes checked, flags becomes DisplayTimeInDays |
			// DisplayAccumulatedBalance.
			UsedLeaveReportFlagEnum flags = 0;

			if (chkDays.Checked)
				flags |= UsedLeaveReportFlagEnum.DisplayTimeInDays;

			// Checked is read whether or not rad_CheckedChanged has disabled the box.
			if (chkAccumulated.Checked)
				flags |= UsedLeaveReportFlagEnum.DisplayAccumulatedBalance;

			DataTable tbl;
			// Set by SummarizeUsed; false means some leave was withheld for lack of read
			// permission, and the report then warns that it is incomplete.
			bool authorized;
			using (SqlConnection conn = m_oGlobal.OpenConnection ())
			{
				// The int returned for this connection is passed to SummarizeUsed as the employee
				// selection, so both calls share the one open connection.
				int selectBatch = this.FilterCriteriaEmployees.Batch (conn);

				tbl = EmployeeLeaves.SummarizeUsed (
					conn, 
					fromDate, toDate, 
					selectBatch, 
					groupBy,
					flags,
					out authorized);
			}

			// let the combo box close nicely
			Application.DoEvents ();

			// run the report
			Form mdiParent = WindowUtilities.GetMDIParent (this.Owner);
			// The days argument is taken again from flags. The dialog closes only when the report
			// runner returns true and otherwise stays open with its choices intact.
			if (Reports.RunUsedLeaveSummary (
				mdiParent, 
				m_oGlobal, 
				tbl, 
				fromDate, toDate,
				groupBy,
				((int)flags & (int)UsedLeaveReportFlagEnum.DisplayTimeInDays) > 0,
				authorized
				))
				this.Close ();
		}

		#endregion

		#region InitializeComponent
		/// <summary>
		/// Places the inherited period control and buttons and adds the grouping box and the two
		/// option boxes. radEmployee starts checked, so grouping defaults to Employee, and every
		/// radio button shares one CheckedChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radWeekday = new System.Windows.Forms.RadioButton();
			this.radDivision = new System.Windows.Forms.RadioButton();
			this.radReason = new System.Windows.Forms.RadioButton();
			this.radShift = new System.Windows.Forms.RadioButton();
			this.radLocation = new System.Windows.Forms.RadioButton();
			this.radManager = new System.Windows.Forms.RadioButton();
			this.radDepartment = new System.Windows.Forms.RadioButton();
			this.radEmployee = new System.Windows.Forms.RadioButton();
			this.chkDays = new System.Windows.Forms.CheckBox();
			this.chkAccumulated = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include leave for all dates";
			this.ctlPeriod.LabelPayroll = "Include leave for payroll including";
			this.ctlPeriod.LabelPeriod = "Include leave for";
			this.ctlPeriod.LabelRange = "Include leave between";
			this.ctlPeriod.Location = new System.Drawing.Point(224, 40);
			this.ctlPeriod.TabIndex = 30;
			this.ctlPeriod.Title = "Include leave between...";
			this.ctlPeriod.Visible = true;
			this.label1.TabIndex = 1;
			this.label1.Visible = true;
			this.ctlFilter1.Visible = true;
			this.btnClose.Location = new System.Drawing.Point(520, 192);
			this.btnClose.TabIndex = 41;
			this.btnClose.Visible = true;
			this.btnPreview.Location = new System.Drawing.Point(416, 192);
			this.btnPreview.TabIndex = 40;
			this.btnPreview.Visible = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radWeekday,
																					this.radDivision,
																					this.radReason,
																					this.radShift,
																					this.radLocation,
																					this.radManager,
																					this.radDepartment,
																					this.radEmployee});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 128);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Group results by...";
			// 
			// radWeekday
			// 
			this.radWeekday.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radWeekday.Location = new System.Drawing.Point(104, 96);
			this.radWeekday.Name = "radWeekday";
			this.radWeekday.Size = new System.Drawing.Size(88, 24);
			this.radWeekday.TabIndex = 22;
			this.radWeekday.Text = "Day of Week";
			this.radWeekday.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radDivision
			// 
			this.radDivision.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radDivision.Location = new System.Drawing.Point(8, 96);
			this.radDivision.Name = "radDivision";
			this.radDivision.Size = new System.Drawing.Size(88, 24);
			this.radDivision.TabIndex = 21;
			this.radDivision.Text = "Division";
			this.radDivision.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radReason
			// 
			this.radReason.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radReason.Location = new System.Drawing.Point(104, 72);
			this.radReason.Name = "radReason";
			this.radReason.Size = new System.Drawing.Size(88, 24);
			this.radReason.TabIndex = 20;
			this.radReason.Text = "Reason";
			this.radReason.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radShift
			// 
			this.radShift.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radShift.Location = new System.Drawing.Point(104, 24);
			this.radShift.Name = "radShift";
			this.radShift.Size = new System.Drawing.Size(88, 24);
			this.radShift.TabIndex = 16;
			this.radShift.Text = "Shift";
			this.radShift.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radLocation
			// 
			this.radLocation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radLocation.Location = new System.Drawing.Point(104, 48);
			this.radLocation.Name = "radLocation";
			this.radLocation.Size = new System.Drawing.Size(88, 24);
			this.radLocation.TabIndex = 18;
			this.radLocation.Text = "Location";
			this.radLocation.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radManager
			// 
			this.radManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radManager.Location = new System.Drawing.Point(8, 48);
			this.radManager.Name = "radManager";
			this.radManager.Size = new System.Drawing.Size(88, 24);
			this.radManager.TabIndex = 17;
			this.radManager.Text = "Manager";
			this.radManager.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radDepartment
			// 
			this.radDepartment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radDepartment.Location = new System.Drawing.Point(8, 72);
			this.radDepartment.Name = "radDepartment";
			this.radDepartment.Size = new System.Drawing.Size(88, 24);
			this.radDepartment.TabIndex = 19;
			this.radDepartment.Text = "Department";
			this.radDepartment.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radEmployee
			// 
			this.radEmployee.Checked = true;
			this.radEmployee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radEmployee.Location = new System.Drawing.Point(8, 24);
			this.radEmployee.Name = "radEmployee";
			this.radEmployee.Size = new System.Drawing.Size(88, 24);
			this.radEmployee.TabIndex = 15;
			this.radEmployee.TabStop = true;
			this.radEmployee.Text = "Employee";
			this.radEmployee.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// chkDays
			// 
			this.chkDays.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDays.Location = new System.Drawing.Point(8, 176);
			this.chkDays.Name = "chkDays";
			this.chkDays.Size = new System.Drawing.Size(272, 24);
			this.chkDays.TabIndex = 31;
			this.chkDays.Text = "Show time in days instead of hours";
			// 
			// chkAccumulated
			// 
			this.chkAccumulated.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAccumulated.Location = new System.Drawing.Point(8, 200);
			this.chkAccumulated.Name = "chkAccumulated";
			this.chkAccumulated.Size = new System.Drawing.Size(272, 24);
			this.chkAccumulated.TabIndex = 32;
			this.chkAccumulated.Text = "Also show accumulated balances for banked leave";
			// 
			// frmFilterEmployeesPeriodLeaveSummary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(624, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkAccumulated,
																		  this.ctlFilter1,
																		  this.label1,
																		  this.btnClose,
																		  this.btnPreview,
																		  this.ctlPeriod,
																		  this.chkDays,
																		  this.groupBox1});
			this.Name = "frmFilterEmployeesPeriodLeaveSummary";
			this.Text = "Used Leave Summary";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Accumulated balances can be chosen only while grouping by employee.
		/// </summary>
		private void rad_CheckedChanged(object sender, System.EventArgs e)
		{
			this.chkAccumulated.Enabled = this.radEmployee.Checked;
		}
	}
}
