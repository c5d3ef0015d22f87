/*
 * Builds a timecard summary matrix report from a filter dialog. ShowDialog fills the column check
 * boxes from saved flags (each box carries its flag value in Tag), the sort list, and a checked
 * list of time types, leave types and two pending entries read from the database, then calls the
 * base dialog. OpenReport reverses this: it turns unchecked entries into exclude masks and flags,
 * builds a subtitle, validates, saves the settings, and runs AsyncWork on its own thread while a
 * cancellable busy dialog waits. AsyncWork queries and sorts the summary table and lays out
 * columns chosen by the flags; OpenReport then runs the report, shows it and reports errors, empty
 * results or permission gaps.
 */
namespace ZenlaBex
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	using WelleFen;
	using PrisaTia;
	using WellaRia;
	using QuaroTo;
	using TorvaTor;
	using DataDynamics.ActiveReports;
	using CheckBox = System.Windows.Forms.CheckBox;
	using Label = System.Windows.Forms.Label;

	/// <summary>
	/// Extends the period filter dialog with column choices, a sort order, a type filter and a
	/// page-per-employee option.
	/// </summary>
	public class frmFilterAdvancedTCSummary3 : frmFilterAdvancedPeriod
	{
		private CheckBox chkPosition;
		private CheckBox chkPay;
		private CheckBox chkEarnedLeave;
		private CheckBox chkUsedLeave;
		private CheckBox chkSSN;
		private CheckBox cbkEmployeeNumber;
		private CheckBox chkEmployeeID;
		private ComboBox cboSort;
		private Label label2;
		private CheckBox chkDepartment;
		private CheckBox checkBox1;
		private CheckBox chkTotalPaidLeave;
		private CheckBox checkBox2;
		/// <summary>
		/// Holds TimeTypeX items, then the "Pending Time" string, then LeaveTypeX items, then the
		/// "Pending Paid Leave" string; OpenReport tells them apart by type and text, not by
		/// position.
		/// </summary>
		protected CheckedListBox clbCategories;
		private TabControl tabControl1;
		private TabPage tpColumns;
		private TabPage tpTypeFilter;
		private Label label1;
		private Button btnUncheckAll;
		private Button btnCheckAll;
		private CheckBox chkOneEmployeePerPage;
		private CheckBox checkBox3;

		public frmFilterAdvancedTCSummary3()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Use this overload to open the form, since it loads the controls from global.UserSettings
		/// before calling the base ShowDialog.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			this.cboSort.SelectedIndex = global.UserSettings.TimecardSummarySort;
			TimecardSummaryFlagEnum flags = global.UserSettings.TimecardSummaryFlags;
			TimecardSummaryFlagEnum flag;
			// Every control on tpColumns is cast to CheckBox and its Tag parsed as an int, so only
			// check boxes with numeric Tags may go on that page.
			foreach (CheckBox check in this.tpColumns.Controls)
			{
				// For example, a Tag of "16" gives flag value 16, and the box is checked when that
				// bit is set in the saved flags.
				flag = (TimecardSummaryFlagEnum)int.Parse(check.Tag.ToString());
				check.Checked = ((flags & flag) != 0);
			}
			LeaveTypeSelect[] leaveTypes;
			TimeTypeX[] timeTypes;
			using (SqlConnection cn = global.OpenConnection())
			{
				leaveTypes = LeaveTypes.List(cn, TriState.Null);
				timeTypes = TimeTypes.List(cn);
			}
			TimeSummaryPayrollFilterSettings settings = global.UserSettings.TimeSummaryPayrollFilterSettings;
			this.clbCategories.Items.Clear();
			foreach (TimeTypeX timeType in timeTypes)
			{
				// An entry is checked unless its TypeID bit is set in the saved mask; TypeID 4
				// with mask 6 gives 4 & 6 = 4, so it starts unchecked.
				this.clbCategories.Items.Add(timeType, (settings.TimeTypeExcludeMask & timeType.TypeID) == 0);
			}
			// Pending entries are plain strings whose state lives in flags, not in the type masks.
			this.clbCategories.Items.Add("Pending Time", (flags & TimecardSummaryFlagEnum.ExcludePendingTime) == 0);
			foreach (LeaveTypeX leaveType in leaveTypes)
			{
				this.clbCategories.Items.Add(leaveType, (settings.LeaveTypeExcludeMask & leaveType.TypeID) == 0);
			}
			this.clbCategories.Items.Add("Pending Paid Leave", (flags & TimecardSummaryFlagEnum.ExcludePendingPaidLeave) == 0);
			// If anything is unchecked, the filter tab is shown first so the user sees that
			// filtering is active.
			if (this.clbCategories.CheckedItems.Count != this.clbCategories.Items.Count)
			{
				// Some types are filtered. Jump to the tab with the detail
				this.tabControl1.SelectedTab = this.tpTypeFilter;
			}
			this.ShowDialog(owner, global, global.UserSettings.TimecardSummaryFilter, global.UserSettings.TimecardSummaryFilterPeriod);
		}

		protected override void OpenReport()
		{
			const LayoutColumnCollectionFlagEnum layoutFlags = LayoutColumnCollectionFlagEnum.None | LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals;
			TimeSummaryPayrollFilterSettings settings = this.m_oGlobal.UserSettings.TimeSummaryPayrollFilterSettings;
			TimecardSummaryFlagEnum flags = 0;
			string subtitle = "";
			string excludedTypes = "";
			bool includeTime = false;
			bool includeLeave = false;
			// Both masks are rebuilt from scratch from the unchecked entries below.
			settings.LeaveTypeExcludeMask = 0;
			settings.TimeTypeExcludeMask = 0;
			for (int i = 0; i < this.clbCategories.Items.Count; i++)
			{
				object item = this.clbCategories.Items[i];
				LeaveTypeX leavel = item as LeaveTypeX;
				TimeTypeX timel = item as TimeTypeX;
				string label = item as string;
				if (this.clbCategories.GetItemChecked(i))
				{
					if (leavel != null)
					{
						includeLeave = true;
					}
					else if (timel != null)
					{
						includeTime = true;
					}
					else if (label != null && label == "Pending Time")
					{
						includeTime = true;
					}
					else if (label != null) // Pending Paid Leave
					{
						includeLeave = true;
					}
					// Each name gets a leading comma that Substring(1) strips later.
					subtitle += ',' + item.ToString();
				}
				else
				{
					if (leavel != null)
					{
						settings.LeaveTypeExcludeMask |= leavel.TypeID;
					}
					if (timel != null)
					{
						settings.TimeTypeExcludeMask |= timel.TypeID;
					}
					if (label != null && label == "Pending Time")
					{
						flags |= TimecardSummaryFlagEnum.ExcludePendingTime;
					}
					else if (label != null) // Pending Paid Leave
					{
						flags |= TimecardSummaryFlagEnum.ExcludePendingPaidLeave;
					}
					excludedTypes += ',' + item.ToString();
				}
			}
			// With 10 entries and 3 checked as A, B, C the subtitle is "A,B,C"; with 8 checked and
			// X, Y unchecked it is "Excluding X,Y"; otherwise a category summary is used. The
			// exception can be reached only when no entry is checked.
			if (this.clbCategories.CheckedItems.Count == this.clbCategories.Items.Count)
			{
				subtitle = "";
			}
			else if (this.clbCategories.CheckedItems.Count < 5 && subtitle.Length > 0)
			{
				subtitle = subtitle.Substring(1);
			}
			else if (this.clbCategories.Items.Count - this.clbCategories.CheckedItems.Count < 5 && excludedTypes.Length > 0)
			{
				subtitle = "Excluding " + excludedTypes.Substring(1);
			}
			else if (includeTime && includeLeave)
			{
				subtitle = "Time and Leave";
			}
			else if (includeTime)
			{
				subtitle = "Time";
			}
			else if (includeLeave)
			{
				subtitle = "Leave";
			}
			else
			{
				throw new FriendlyException("You must select at least one time of time or leave.");
			}
			TimecardSummaryFlagEnum flag;
			// Column flags are OR'ed onto the pending-exclusion flags set above.
			foreach (CheckBox check in this.tpColumns.Controls)
			{
				flag = (TimecardSummaryFlagEnum)int.Parse(check.Tag.ToString());
				if (check.Checked)
				{
					flags |= flag;
				}
			}
			// Total Pay, whether calculated for all or for hourly employees, requires the HourlyRate bit. This check runs
			// before any settings are saved, so a rejected choice is never stored.
			if ((flags & TimecardSummaryFlagEnum.HourlyRate) == 0
				&& (flags & (TimecardSummaryFlagEnum.TotalPayCalcAll | TimecardSummaryFlagEnum.TotalPayCalcHourly)) != 0)
			{
				throw new ApplicationException("Total pay cannot be selected unless hourly rates are selected too. Select hourly rates and try again.");
			}
			// Settings are saved only after both checks above pass.
			this.m_oGlobal.UserSettings.TimecardSummarySort = this.cboSort.SelectedIndex;
			this.m_oGlobal.UserSettings.TimecardSummaryFlags = flags;
			this.m_oGlobal.UserSettings.TimecardSummaryFilter = this.m_oCriteria;
			this.m_oGlobal.UserSettings.TimecardSummaryLayoutFlags = layoutFlags;
			this.m_oGlobal.UserSettings.TimecardSummaryFilterPeriod = this.ctlPeriod.SelectedPeriod;
			// Builds a DataView sort expression from the combo text; "Employee Number" becomes
			// "EmployeeNumberNumeric, [Employee Number], Employee". Index 0 already sorts by
			// Employee, so it gets no tie-breaker.
			string sort = "[" + this.cboSort.SelectedItem.ToString() + "]";
			if (sort == "[Employee Number]")
			{
				sort = "EmployeeNumberNumeric, " + sort;
			}
			if (0 != this.cboSort.SelectedIndex)
			{
				sort = sort + ", Employee";
			}
			bool includesFrontPay = false;
			DateTime minimum;
			DateTime maximum;
			this.GetPeriod(out minimum, out maximum);
			// For hourly total pay, the report range is compared with the payroll period that
			// contains its start; any difference triggers a warning after the report is shown.
			if ((flags & TimecardSummaryFlagEnum.TotalPayCalcHourly) != 0)
			{
				DateTime payrollStart;
				DateTime payrollStop;
				using (SqlConnection cn = this.m_oGlobal.OpenConnection())
				{
					Company.GetPayrollPeriod(cn, minimum, out payrollStart, out payrollStop);
				}
				includesFrontPay = minimum != payrollStart || maximum != payrollStop;
			}
			// Exclude masks become include masks by XOR with int.MaxValue, which clears the
			// excluded bits; mask 6 gives 0x7FFFFFF9. The hours minimum is 0, so no row filter is
			// applied.
			AsyncWork async = new AsyncWork(this.m_oGlobal, this.m_oCriteria, flags, layoutFlags, minimum, maximum, sort, int.MaxValue ^ settings.TimeTypeExcludeMask, int.MaxValue ^ settings.LeaveTypeExcludeMask, subtitle, 0, chkOneEmployeePerPage.Checked);
			// The thread must start before the busy dialog opens, because that dialog is given the
			// thread to watch.
			Thread thread = new Thread(new ThreadStart(async.Work));
			thread.Start();
			bool cancel = false;
			using (frmBusyMessageCancel busy = new frmBusyMessageCancel())
			{
				busy.ShowDialog(this, thread, "Adding timecards...", TimeSpan.MaxValue, true);
				cancel = busy.Cancel;
			} // using
			// A worker exception is checked before cancel, so it is reported even when the user
			// cancelled.
			if (async.Exception != null)
			{
				throw new ApplicationException(async.Exception.Message, async.Exception);
			}
			else if (cancel)
			{
				return;
			}
			else if (async.Report == null)
			{
				if (async.Authorized)
				{
					StandardMsgs.Inform(this, "Nothing matched your criteria.", "Empty Report");
				}
				else
				{
					StandardMsgs.Inform(this, "You lack read permission on employees' timecards.", "Permission Denied");
				}
				return;
			}
			// The layout was built on the worker thread; the report is run here on the UI thread.
			async.Report.Run();
			Form f = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer viewer = new frmReportViewer();
			// The form is hidden before the warning so the message appears over the MDI parent,
			// and closed last.
			this.DialogResult = DialogResult.OK;
			viewer.Show(f, this.m_oGlobal, async.Report);
			string warning = "";
			if (!async.Authorized)
			{
				warning += "The report is incomplete because you lack read permissions on some employees' timecards. ";
			}
			if (includesFrontPay)
			{
				warning += "'Total Pay' displays salary for one payroll period even though the reporting period is not one payroll period. ";
			}
			this.Hide();
			if (warning.Length > 0)
			{
				StandardMsgs.Inform(f, warning, "Warning");
			}
			this.Close();
		}

		private void InitializeComponent()
		{
			this.checkBox2 = new CheckBox();
			this.chkTotalPaidLeave = new CheckBox();
			this.checkBox1 = new CheckBox();
			this.chkDepartment = new CheckBox();
			this.chkEmployeeID = new CheckBox();
			this.cbkEmployeeNumber = new CheckBox();
			this.chkSSN = new CheckBox();
			this.chkUsedLeave = new CheckBox();
			this.chkEarnedLeave = new CheckBox();
			this.chkPay = new CheckBox();
			this.chkPosition = new CheckBox();
			this.cboSort = new System.Windows.Forms.ComboBox();
			this.label2 = new Label();
			this.chkOneEmployeePerPage = new CheckBox();
			this.clbCategories = new CheckedListBox();
			this.tabControl1 = new TabControl();
			this.tpColumns = new System.Windows.Forms.TabPage();
			this.checkBox3 = new CheckBox();
			this.tpTypeFilter = new TabPage();
			this.btnUncheckAll = new Button();
			this.btnCheckAll = new Button();
			this.label1 = new Label();
			this.tabControl1.SuspendLayout();
			this.tpColumns.SuspendLayout();
			this.tpTypeFilter.SuspendLayout();
			this.SuspendLayout();
			this.ctlPeriod.LabelAll = "Include time for all dates";
			this.ctlPeriod.LabelPayroll = "Include time for payroll including";
			this.ctlPeriod.LabelPeriod = "Include time for";
			this.ctlPeriod.LabelRange = "Include time between";
			this.ctlPeriod.TabIndex = 3;
			this.ctlPeriod.Title = "Include time between...";
			this.ctlPeriod.Visible = true;
			this.btnCancel.Location = new System.Drawing.Point(448, 384);
			this.btnCancel.TabIndex = 90;
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new System.Drawing.Point(448, 352);
			this.btnPreview.TabIndex = 80;
			this.btnPreview.Visible = true;
			this.ctlFilter1.Size = new System.Drawing.Size(312, 24);
			this.ctlFilter1.Visible = true;
			this.labelInclude0.Visible = true;

			// 
			// checkBox2
			// 
			this.checkBox2.FlatStyle = FlatStyle.Flat;
			this.checkBox2.Location = new System.Drawing.Point(384, 64);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.TabIndex = 15;
			this.checkBox2.Tag = "2048";
			this.checkBox2.Text = "Total hours";
			// 
			// chkTotalPaidLeave
			// 
			this.chkTotalPaidLeave.FlatStyle = FlatStyle.Flat;
			this.chkTotalPaidLeave.Location = new System.Drawing.Point(384, 16);
			this.chkTotalPaidLeave.Name = "chkTotalPaidLeave";
			this.chkTotalPaidLeave.TabIndex = 14;
			this.chkTotalPaidLeave.Tag = "1024";
			this.chkTotalPaidLeave.Text = "Total paid hours";
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = FlatStyle.Flat;
			this.checkBox1.Location = new System.Drawing.Point(136, 64);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(96, 24);
			this.checkBox1.TabIndex = 9;
			this.checkBox1.Tag = "512";
			this.checkBox1.Text = "Salaried (Y/N)";
			// 
			// chkDepartment
			// 
			this.chkDepartment.FlatStyle = FlatStyle.Flat;
			this.chkDepartment.Location = new System.Drawing.Point(136, 40);
			this.chkDepartment.Name = "chkDepartment";
			this.chkDepartment.Size = new System.Drawing.Size(96, 24);
			this.chkDepartment.TabIndex = 8;
			this.chkDepartment.Tag = "256";
			this.chkDepartment.Text = "Department";
			// 
			// chkEmployeeID
			// 
			this.chkEmployeeID.FlatStyle = FlatStyle.Flat;
			this.chkEmployeeID.Location = new System.Drawing.Point(8, 64);
			this.chkEmployeeID.Name = "chkEmployeeID";
			this.chkEmployeeID.Size = new System.Drawing.Size(112, 24);
			this.chkEmployeeID.TabIndex = 3;
			this.chkEmployeeID.Tag = "4";
			this.chkEmployeeID.Text = "EmployeeID";
			// 
			// cbkEmployeeNumber
			// 
			this.cbkEmployeeNumber.FlatStyle = FlatStyle.Flat;
			this.cbkEmployeeNumber.Location = new System.Drawing.Point(8, 40);
			this.cbkEmployeeNumber.Name = "cbkEmployeeNumber";
			this.cbkEmployeeNumber.Size = new System.Drawing.Size(112, 24);
			this.cbkEmployeeNumber.TabIndex = 2;
			this.cbkEmployeeNumber.Tag = "2";
			this.cbkEmployeeNumber.Text = "Employee Number";
			// 
			// chkSSN
			// 
			this.chkSSN.FlatStyle = FlatStyle.Flat;
			this.chkSSN.Location = new System.Drawing.Point(8, 16);
			this.chkSSN.Name = "chkSSN";
			this.chkSSN.TabIndex = 1;
			this.chkSSN.Tag = "1";
			this.chkSSN.Text = "SSN";
			// 
			// chkUsedLeave
			// 
			this.chkUsedLeave.FlatStyle = FlatStyle.Flat;
			this.chkUsedLeave.Location = new System.Drawing.Point(256, 40);
			this.chkUsedLeave.Name = "chkUsedLeave";
			this.chkUsedLeave.TabIndex = 12;
			this.chkUsedLeave.Tag = "64";
			this.chkUsedLeave.Text = "Used Leave";
			// 
			// chkEarnedLeave
			// 
			this.chkEarnedLeave.FlatStyle = FlatStyle.Flat;
			this.chkEarnedLeave.Location = new System.Drawing.Point(256, 16);
			this.chkEarnedLeave.Name = "chkEarnedLeave";
			this.chkEarnedLeave.TabIndex = 11;
			this.chkEarnedLeave.Tag = "32";
			this.chkEarnedLeave.Text = "Earned Leave";
			// 
			// chkPay
			// 
			this.chkPay.FlatStyle = FlatStyle.Flat;
			this.chkPay.Location = new System.Drawing.Point(256, 64);
			this.chkPay.Name = "chkPay";
			this.chkPay.TabIndex = 13;
			this.chkPay.Tag = "16";
			this.chkPay.Text = "Hourly pay rates";
			// 
			// chkPosition
			// 
			this.chkPosition.FlatStyle = FlatStyle.Flat;
			this.chkPosition.Location = new System.Drawing.Point(136, 16);
			this.chkPosition.Name = "chkPosition";
			this.chkPosition.Size = new System.Drawing.Size(96, 24);
			this.chkPosition.TabIndex = 4;
			this.chkPosition.Tag = "8";
			this.chkPosition.Text = "Position";
			// 
			// cboSort
			// 
			this.cboSort.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboSort.Items.AddRange(new object[] {
				"Employee",
				"Department",
				"EmployeeID",
				"Employee Number",
				"Position",
				"SSN",
				"Total Hrs"});
			this.cboSort.Location = new System.Drawing.Point(56, 384);
			this.cboSort.Name = "cboSort";
			this.cboSort.Size = new System.Drawing.Size(121, 21);
			this.cboSort.TabIndex = 32;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 384);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 21);
			this.label2.TabIndex = 30;
			this.label2.Text = "Sort by";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkOneEmployeePerPage
			// 
			this.chkOneEmployeePerPage.FlatStyle = FlatStyle.Flat;
			this.chkOneEmployeePerPage.Location = new System.Drawing.Point(184, 384);
			this.chkOneEmployeePerPage.Name = "chkOneEmployeePerPage";
			this.chkOneEmployeePerPage.Size = new System.Drawing.Size(184, 24);
			this.chkOneEmployeePerPage.TabIndex = 33;
			this.chkOneEmployeePerPage.Text = "One employee per page";
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.ColumnWidth = 210;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Location = new System.Drawing.Point(8, 24);
			this.clbCategories.MultiColumn = true;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(424, 112);
			this.clbCategories.TabIndex = 91;
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tpColumns,
				this.tpTypeFilter});
			this.tabControl1.Location = new System.Drawing.Point(8, 176);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(544, 168);
			this.tabControl1.TabIndex = 93;
			this.tpColumns.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.checkBox3,
				this.chkPosition,
				this.chkTotalPaidLeave,
				this.cbkEmployeeNumber,
				this.chkUsedLeave,
				this.chkSSN,
				this.checkBox1,
				this.chkEarnedLeave,
				this.chkEmployeeID,
				this.checkBox2,
				this.chkPay,
				this.chkDepartment});
			this.tpColumns.Location = new System.Drawing.Point(4, 22);
			this.tpColumns.Name = "tpColumns";
			this.tpColumns.Size = new System.Drawing.Size(536, 142);
			this.tpColumns.TabIndex = 1;
			this.tpColumns.Text = "Columns";
			// 
			// checkBox3
			// 
			this.checkBox3.FlatStyle = FlatStyle.Flat;
			this.checkBox3.Location = new System.Drawing.Point(384, 40);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.TabIndex = 16;
			this.checkBox3.Tag = "4096";
			this.checkBox3.Text = "Total time";
			this.tpTypeFilter.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnUncheckAll,
				this.btnCheckAll,
				this.label1,
				this.clbCategories});
			this.tpTypeFilter.Location = new System.Drawing.Point(4, 22);
			this.tpTypeFilter.Name = "tpTypeFilter";
			this.tpTypeFilter.Size = new System.Drawing.Size(536, 142);
			this.tpTypeFilter.TabIndex = 3;
			this.tpTypeFilter.Text = "Types Filter";
			this.btnUncheckAll.FlatStyle = FlatStyle.Flat;
			this.btnUncheckAll.Location = new System.Drawing.Point(440, 56);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(88, 24);
			this.btnUncheckAll.TabIndex = 94;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			this.btnCheckAll.FlatStyle = FlatStyle.Flat;
			this.btnCheckAll.Location = new System.Drawing.Point(440, 24);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(88, 24);
			this.btnCheckAll.TabIndex = 93;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 92;
			this.label1.Text = "Sum time and leave for the types below...";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(562, 416);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelInclude0,
				this.ctlFilter1,
				this.btnPreview,
				this.btnCancel,
				this.ctlPeriod,
				this.tabControl1,
				this.chkOneEmployeePerPage,
				this.label2,
				this.cboSort});
			this.Name = "frmFilterAdvancedTCSummary3";
			this.Text = "Hours per Day";
			this.tabControl1.ResumeLayout(false);
			this.tpColumns.ResumeLayout(false);
			this.tpTypeFilter.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			this.SetAll(true);
		}

		private void btnUncheckAll_Click(object sender, System.EventArgs e)
		{
			this.SetAll(false);
		}

		/// <summary>
		/// Checks or unchecks every type entry; OpenReport reads the result.
		/// </summary>
		private void SetAll(bool val)
		{
			for (int i = 0; i < this.clbCategories.Items.Count; i++)
			{
				this.clbCategories.SetItemChecked(i, val);
			}
		}

		/// <summary>
		/// Carries the report inputs to the worker thread. OpenReport reads Authorized, Exception
		/// and Report only after the thread ends. The three column lists are filled by the summary
		/// query and read by MyLayoutColumns during layout.
		/// </summary>
		class AsyncWork
		{
			private Global m_oGlobal;
			ArrayList m_oTimeColumns = new ArrayList();
			ArrayList m_oEarnedLeaveColumns = new ArrayList();
			ArrayList m_oUsedLeaveColumns = new ArrayList();
			private LayoutColumnCollectionFlagEnum m_iLayout;
			private TimecardSummaryFlagEnum m_iOptions;
			private DateTime m_dtStart;
			private DateTime m_dtStop;
			private String m_tSort;
			private String m_tSubtitle;
			private WellaRia.FilterCriteriaEmployees m_oCriteria;
			private int m_iTimeTypeMask;
			private int m_iLeaveTypeMask;
			private decimal m_cHoursMin;
			public bool Authorized;
			public Exception Exception = null;
			public rptMatrix Report;
			private bool m_fOnePagePerEmployee;

			public AsyncWork(Global global, WellaRia.FilterCriteriaEmployees criteria, TimecardSummaryFlagEnum options, LayoutColumnCollectionFlagEnum layout, DateTime start, DateTime stop, String sort, int timeTypeMask, int leaveTypeMask, String subtitle, decimal hoursMin, bool onePagePerEmployee)
			{
				this.m_cHoursMin = hoursMin;
				this.m_iOptions = options;
				this.m_oCriteria = criteria;
				this.m_oGlobal = global;
				this.m_iLayout = layout;
				this.m_dtStart = start;
				this.m_dtStop = stop;
				this.m_tSort = sort;
				this.m_iTimeTypeMask = timeTypeMask;
				this.m_iLeaveTypeMask = leaveTypeMask;
				this.m_tSubtitle = subtitle;
				this.m_fOnePagePerEmployee = onePagePerEmployee;
			}

			/// <summary>
			/// Catches every exception into Exception, since one escaping a thread's start method
			/// would end the process instead of reaching OpenReport.
			/// </summary>
			public void Work()
			{
				try
				{
					DataTable dtReport;
					using (SqlConnection cn = this.m_oGlobal.OpenConnection())
					{
						// The employee criteria are turned into a batch on the same connection
						// used by the summary query.
						int batch = m_oCriteria.Batch(cn);
						dtReport = EmployeeTimes.SummarizeAsDataTable3(cn
							, batch
							, m_dtStart
							, m_dtStop
							, (TimeTotalOptionEnum)m_iOptions
							, NullableInt.Null
							, TriState.Null
							, m_oTimeColumns
							, m_oUsedLeaveColumns
							, m_oEarnedLeaveColumns
							, out Authorized
							, this.m_iTimeTypeMask
							, this.m_iLeaveTypeMask
							, (int)(this.m_iOptions & TimecardSummaryFlagEnum.ExcludePendingPaidLeave) == 0
							, (int)(this.m_iOptions & TimecardSummaryFlagEnum.ExcludePendingTime) == 0);
					}
					// A null Report tells OpenReport that nothing matched or that read permission
					// was lacking, depending on Authorized.
					if (dtReport.Rows.Count == 0)
					{
						Report = null;
						return;
					}
					Report = new rptMatrix();
					DataView dv = new DataView(dtReport);
					dv.Sort = this.m_tSort;
					// OpenReport passes 0, so this filter is not applied from there.
					if (m_cHoursMin > 0)
					{
						dv.RowFilter = "[Total Hrs] > "+m_cHoursMin.ToString("0.00");
					}
					String title = "Timecard Summary";
					// The date range goes into the title only when the period is bounded on at
					// least one side.
					if (m_dtStart != DateTime.MinValue || m_dtStop != DateTime.MaxValue)
					{
						title = title + ", " + NullableDate.FormatDateRange(m_dtStart, m_dtStop, DateFormat.DisplayDateTime);
					}
					// Rows are grouped by EmployeeID with an Employee header. For one employee per
					// page, each group footer forces a page break and the report header controls
					// move to the page header so they repeat.
					TorvaTor.NewGroupHF newGroup = Report.AddGroupHeader("EmployeeID", "Employee");
					Report.Layout(dv, title, m_tSubtitle, LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals | LayoutColumnCollectionFlagEnum.None, new LayoutMatrixDelegate(this.MyLayoutColumns), 0f);
					if (m_fOnePagePerEmployee)
					{
						newGroup.Footer.NewPage = NewPage.After;
						Report.MoveReportHeaderControlsToPageHeader();
					}
				}
				catch (Exception x)
				{
					this.Exception = x;
				}
			}

			/// <summary>
			/// Called by Report.Layout to pick columns. Date always comes first; identity columns
			/// follow by flag; time columns always appear; leave columns, totals, Salaried and
			/// Total Pay follow by flag. Total columns are summed in the report footer.
			/// </summary>
			private void MyLayoutColumns(ReportColumns engine, DataColumnCollection columns)
			{
				DataColumn column = columns["Employee"];
				column = columns["Date"];
				engine.Add(column, LayoutColumnFlagEnum.None);

				if ((this.m_iOptions & TimecardSummaryFlagEnum.EmployeeID) != 0)
				{
					column = columns["EmployeeID"];
					engine.Add(column, LayoutColumnFlagEnum.None);
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.EmployeeNumber) != 0)
				{
					column = columns["Employee Number"];
					engine.Add(column, LayoutColumnFlagEnum.None);
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.SSN) != 0)
				{
					column = columns["SSN"];
					engine.Add(column);
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.Position) != 0)
				{
					column = columns["Position"];
					engine.Add(column);
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.Department) != 0)
				{
					// Department and Salaried are checked with Contains because the table may lack
					// them.
					if (columns.Contains("Department"))
					{
						column = columns["Department"];
						engine.Add(column);
					}
				}
				foreach (DataColumn c in this.m_oTimeColumns)
				{
					engine.Add(c, LayoutColumnFlagEnum.Total);
				}
				if (this.m_oUsedLeaveColumns != null && (this.m_iOptions & TimecardSummaryFlagEnum.UsedLeave) != 0)
				{
					foreach (DataColumn c in this.m_oUsedLeaveColumns)
					{
						engine.Add(c, LayoutColumnFlagEnum.Total);
					}
				}
				if (this.m_oEarnedLeaveColumns != null && (this.m_iOptions & TimecardSummaryFlagEnum.EarnedLeave) != 0)
				{
					foreach (DataColumn c in this.m_oEarnedLeaveColumns)
					{
						engine.Add(c, LayoutColumnFlagEnum.Total);
					}
				}
				// The name indexer returns null for a missing column, so Mileage is added only
				// when present.
				column = columns["Mileage"];
				if (column != null)
				{
					engine.Add(column, LayoutColumnFlagEnum.Total);
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.TotalPaid) != 0)
				{
					column = columns["Total Unpaid Hrs"];
					if (column != null)
					{
						engine.Add(column, LayoutColumnFlagEnum.Total);
					}
					column = columns["Total Paid Hrs"];
					if (column != null)
					{
						engine.Add(column, LayoutColumnFlagEnum.Total);
					}
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.TotalTime) != 0)
				{
					column = columns["Time Worked Hrs"];
					if (column != null)
					{
						engine.Add(column, LayoutColumnFlagEnum.Total);
					}
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.Total) != 0)
				{
					column = columns["Total Hrs"];
					if (column != null)
					{
						engine.Add(column, LayoutColumnFlagEnum.Total);
					}
				}
				if ((this.m_iOptions & TimecardSummaryFlagEnum.Salaried) != 0)
				{
					if (columns.Contains("Salaried"))
					{
						column = columns["Salaried"];
						engine.Add(column, LayoutColumnFlagEnum.None);
					}
				}
				// OpenReport rejects either pay flag without HourlyRate, so Total Pay reaches this
				// point only with hourly rates also selected.
				if ((this.m_iOptions & (TimecardSummaryFlagEnum.TotalPayCalcAll | TimecardSummaryFlagEnum.TotalPayCalcHourly)) != 0)
				{
					column = columns["Total Pay"];
					engine.Add(column, LayoutColumnFlagEnum.Total);
				}
			}
		}
	}
}
