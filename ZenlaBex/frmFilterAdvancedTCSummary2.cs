/*
 * Shows a filter dialog for a timecard summary report and then builds and displays that report.
 * ShowDialog loads saved user settings into the column checkboxes, total-pay radios, sort box and
 * a checked list of time and leave types read from the database. OpenReport reads the same
 * controls back into flag bits, type exclude masks, layout flags and a subtitle, and saves them to
 * user settings. It then hands the work to AsyncWork on a separate thread while a busy dialog
 * waits, and shows the finished report in a viewer. Both directions depend on the control Tags
 * holding flag values, so the Tags and the enum must agree.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using WellaRia;
using PrisaTia;
using QuaroTo;
using WelleFen;
using TorvaTor;
using DataDynamics.ActiveReports;
using CheckBox = System.Windows.Forms.CheckBox;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// ctlPeriod, m_oGlobal, m_oCriteria, GetPeriod and the base ShowDialog overload are not
	/// declared in this class, so they come from frmFilterAdvancedPeriod.
	/// </summary>
	public class frmFilterAdvancedTCSummary2 : frmFilterAdvancedPeriod
	{
		private System.Windows.Forms.CheckBox chkPosition;
		private System.Windows.Forms.CheckBox chkPay;
		private System.Windows.Forms.CheckBox chkEarnedLeave;
		private System.Windows.Forms.CheckBox chkUsedLeave;
		private System.Windows.Forms.CheckBox chkSSN;
		private System.Windows.Forms.CheckBox cbkEmployeeNumber;
		private System.Windows.Forms.CheckBox chkEmployeeID;
		private System.Windows.Forms.ComboBox cboSort;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkTwoColumns;
		private System.Windows.Forms.CheckBox chkDepartment;
		/// <summary>
		/// Column box for "Salaried (Y/N)". Its Tag carries flag 512.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.RadioButton radTotalNone;
		private System.Windows.Forms.RadioButton radTotalCalcAll;
		private System.Windows.Forms.CheckBox chkTotalPaidLeave;
		/// <summary>
		/// Column box for "Total hours". Its Tag carries flag 2048.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox2;
		/// <summary>
		/// Holds TimeTypeX items, then the string "Pending Time", then LeaveTypeX items, then
		/// "Pending Paid Leave". OpenReport tells the entries apart by their runtime type and text.
		/// </summary>
		protected System.Windows.Forms.CheckedListBox clbCategories;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpColumns;
		private System.Windows.Forms.TabPage tpTotalPay;
		private System.Windows.Forms.TabPage tpTypeFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnUncheckAll;
		private System.Windows.Forms.Button btnCheckAll;
		/// <summary>
		/// Column box for "Total time". Its Tag carries flag 4096.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.TabPage tpHoursFilter;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Minimum total hours for listing an employee. Work applies it only when it is above zero.
		/// </summary>
		private ctlAxNUD ctlHrsFilter;
		private System.Windows.Forms.CheckBox chkTotalRow;
		private System.Windows.Forms.RadioButton radTotalCalcHourly;

		public frmFilterAdvancedTCSummary2()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			// ComboBox.SelectedIndex throws for a saved index outside 0 to 6, the seven sort
			// entries.
			this.cboSort.SelectedIndex = global.UserSettings.TimecardSummarySort;
		
			// layout
			TimecardSummaryFlagEnum flags = global.UserSettings.TimecardSummaryFlags;
			// The box is checked exactly when KeepOneCol is absent; OpenReport writes it back the
			// same way.
			this.chkTwoColumns.Checked = ((global.UserSettings.TimecardSummaryLayoutFlags & LayoutColumnCollectionFlagEnum.Allow2Columns) != LayoutColumnCollectionFlagEnum.None);

			// Every control on this page must be a CheckBox whose Tag holds its flag value as an
			// integer. Any other control breaks the cast or the int.Parse.
			foreach (CheckBox control in this.tpColumns.Controls)
			{
				// For example, chkSSN's Tag "1" gives flag 1, and chkPosition's Tag "8" gives flag
				// 8.
				TimecardSummaryFlagEnum flag = (TimecardSummaryFlagEnum) int.Parse(control.Tag.ToString());
				// The box is checked when any bit of its flag is set in the saved flags. Loading
				// chkPay here can fire chkPay_CheckedChanged, which is why the radios are loaded
				// afterwards.
				control.Checked = ! ((flags & flag) == TimecardSummaryFlagEnum.None);
			}
			// The radio Tags are 65536, 131072 and 262144. Checking one radio clears its siblings,
			// and a checked pay radio re-checks chkPay through UncheckOptions.
			foreach (RadioButton control in this.tpTotalPay.Controls)
			{
				TimecardSummaryFlagEnum flag = (TimecardSummaryFlagEnum) int.Parse(control.Tag.ToString());
				control.Checked = ! ((flags & flag) == TimecardSummaryFlagEnum.None);
			}		

			// time types			
			LeaveTypeSelect[] rsLeaveTypes;
			TimeTypeX[] rsTimeTypes;
			using (System.Data.SqlClient.SqlConnection cn = global.OpenConnection())
			{
				// Both lists are read before the connection is disposed at the end of the using
				// block.
				rsLeaveTypes = LeaveTypes.List(cn, TriState.Null);
				rsTimeTypes = TimeTypes.List(cn); 			
			}
			TimeSummaryPayrollFilterSettings fs = global.UserSettings.TimeSummaryPayrollFilterSettings;
			// Clearing first keeps a second call from adding every type twice.
			this.clbCategories.Items.Clear();
			// A time or leave type starts checked unless its TypeID bit is in the saved exclude
			// mask.
			foreach (TimeTypeX timeType in rsTimeTypes) this.clbCategories.Items.Add(timeType, ((fs.TimeTypeExcludeMask & timeType.TypeID) == 0));
			// A pending entry is checked when its flag bit is clear. This mirrors how OpenReport
			// sets the bit for an unchecked entry.
			this.clbCategories.Items.Add("Pending Time", ((flags & TimecardSummaryFlagEnum.ExcludePendingTime) == 0));
			// The exclude mask is tested bit by bit, so each TypeID acts as a bit. With a mask of
			// 6, TypeID 4 gives 6 & 4 = 4 and starts unchecked, while TypeID 1 gives 0 and starts
			// checked.
			foreach (LeaveTypeX leave in rsLeaveTypes) this.clbCategories.Items.Add(leave, ((fs.LeaveTypeExcludeMask & leave.TypeID) == 0));
			this.clbCategories.Items.Add("Pending Paid Leave", ((flags & TimecardSummaryFlagEnum.ExcludePendingPaidLeave) == 0));
			// Opening on the types tab shows the user at once that some types are filtered out.
			if (this.clbCategories.CheckedItems.Count != this.clbCategories.Items.Count) this.tabControl1.SelectedTab = this.tpTypeFilter;
			// All controls are loaded before the base overload runs with the saved employee filter
			// and period.
			ShowDialog(owner, global, global.UserSettings.TimecardSummaryFilter, global.UserSettings.TimecardSummaryFilterPeriod);
		}

		private void chkPay_CheckedChanged(object sender, System.EventArgs e)
		{
			// Clearing hourly rates forces total pay off. Checking radTotalNone clears the other
			// two radios, so UncheckOptions does not re-check chkPay.
			if (! chkPay.Checked) this.radTotalNone.Checked = true;
		}

		/// <summary>
		/// Wired to both pay-calc radios, it fires on unchecking as well as checking. It tests the
		/// current state, so only a newly checked option has any effect.
		/// </summary>
		private void UncheckOptions(object sender, System.EventArgs e)
		{
			// Either total pay option needs the hourly rates column.
			if (radTotalCalcAll.Checked || radTotalCalcHourly.Checked) this.chkPay.Checked = true;
		}

		/// <summary>
		/// Converts the dialog state into settings and a report. Settings are saved before the
		/// worker starts, so the choices persist even if the run fails or is cancelled. The
		/// validation throws happen before anything is saved.
		/// </summary>
		protected override void OpenReport()
		{
			// category filter
			TimeSummaryPayrollFilterSettings fs = m_oGlobal.UserSettings.TimeSummaryPayrollFilterSettings;
			// Collects the pending-exclude bits first, then the column and pay bits from the two
			// tab pages.
			TimecardSummaryFlagEnum flags = TimecardSummaryFlagEnum.None;
			// Each entry is added with a leading comma, for example ",Regular,Overtime".
			string kinds = "";
			string not = "";
			// These two flags only pick the general subtitle word in the fallback branches.
			bool timeChecked = false;
			bool leaveChecked = false;
			// Both masks are rebuilt from scratch, so types unchecked last time but checked now
			// are no longer excluded.
			fs.LeaveTypeExcludeMask = 0;
			fs.TimeTypeExcludeMask = 0;

			for (int i = 0; i < this.clbCategories.Items.Count; i++)
			{
				// Entries built by ShowDialog match exactly one of these three casts.
				object item = this.clbCategories.Items[i];
				LeaveTypeX leave = item as LeaveTypeX;
				TimeTypeX timeType = item as TimeTypeX;
				string pending = item as string;
				if (this.clbCategories.GetItemChecked(i))
				{
					if (leave != null) leaveChecked = true;
					else if (timeType != null) timeChecked = true;
					else if (pending != null && pending == "Pending Time") timeChecked = true;
					else if (pending != null) leaveChecked = true;
					kinds += ',' + item.ToString();
				}
				else
				{
					// Unchecked IDs are ORed into the mask. Unchecking TypeIDs 1 and 4 gives a
					// mask of 5.
					if (leave != null) fs.LeaveTypeExcludeMask = fs.LeaveTypeExcludeMask | leave.TypeID;
					if (timeType != null) fs.TimeTypeExcludeMask = fs.TimeTypeExcludeMask | timeType.TypeID;
					// An unchecked pending item sets its IncludePending flag. ShowDialog reads
					// that same bit back as "unchecked", and Work passes "bit clear" downstream,
					// so these three places must stay in step.
					if (pending != null && pending == "Pending Time") flags = flags | TimecardSummaryFlagEnum.ExcludePendingTime;
					else if (pending != null) flags = flags | TimecardSummaryFlagEnum.ExcludePendingPaidLeave;
					not += ',' + item.ToString();
				}
			}
			// The subtitle names the checked types when fewer than 5 are checked, or "Excluding …"
			// when fewer than 5 are unchecked. Otherwise it falls back to a general word. With all
			// items checked it is empty. Substring(1) drops the leading comma each entry was added
			// with.
			if (this.clbCategories.CheckedItems.Count == this.clbCategories.Items.Count) kinds = "";
			else if (this.clbCategories.CheckedItems.Count < 5 && kinds.Length > 0) kinds = kinds.Substring(1);
			else if (this.clbCategories.Items.Count - this.clbCategories.CheckedItems.Count < 5 && not.Length > 0) kinds = "Excluding " + not.Substring(1);
			else if (timeChecked && leaveChecked) kinds = "Time and Leave";
			else if (timeChecked) kinds = "Time";
			else if (leaveChecked) kinds = "Leave";
			else throw new FriendlyException("You must select at least one time of time or leave.");

			// The order of controls does not matter because the bits are only ORed.
			foreach (CheckBox control in this.tpColumns.Controls)
			{
				TimecardSummaryFlagEnum value = (TimecardSummaryFlagEnum) int.Parse(control.Tag.ToString());
				if (control.Checked) flags = flags | value;
			}
			foreach (RadioButton control in this.tpTotalPay.Controls)
			{
				TimecardSummaryFlagEnum value = (TimecardSummaryFlagEnum) int.Parse(control.Tag.ToString());
				if (control.Checked) flags = flags | value;
			}
			// Total pay relies on hourly rates. Any pay calculation bit without the
			// HourlyRate bit is rejected.
			if ((flags & TimecardSummaryFlagEnum.HourlyRate) ==  TimecardSummaryFlagEnum.None && (flags & (TimecardSummaryFlagEnum.TotalPayCalcHourly | TimecardSummaryFlagEnum.TotalPayCalcAll)) != TimecardSummaryFlagEnum.None)
			{
				throw new ApplicationException("Total pay cannot be selected unless hourly rates are selected too. Select hourly rates and try again.");
			}

			// Resize and padding are always on. Only the two-column choice and the total row vary.
			LayoutColumnCollectionFlagEnum layout =
				(this.chkTwoColumns.Checked ? LayoutColumnCollectionFlagEnum.Allow2Columns : LayoutColumnCollectionFlagEnum.None)
				| LayoutColumnCollectionFlagEnum.AllowResizeOfReport 
				| LayoutColumnCollectionFlagEnum.PadColumnsToFitPage;
			if (this.chkTotalRow.Checked) layout = layout | LayoutColumnCollectionFlagEnum.AddTotalRow;

			// Everything read back here is what ShowDialog loads next time.
			m_oGlobal.UserSettings.TimecardSummarySort = this.cboSort.SelectedIndex;
			m_oGlobal.UserSettings.TimecardSummaryFlags =  flags;
			m_oGlobal.UserSettings.TimecardSummaryFilter = m_oCriteria;
			m_oGlobal.UserSettings.TimecardSummaryLayoutFlags = layout;
			m_oGlobal.UserSettings.TimecardSummaryFilterPeriod = this.ctlPeriod.SelectedPeriod;

			// The brackets let the DataView sort on column names that contain spaces. Employee
			// Number sorts first on its numeric column so that 10 comes after 9. Any key other
			// than Employee adds Employee as a tie-break.
			string sort = "[" + this.cboSort.SelectedItem.ToString() + "]";
			// For example, "Employee Number" becomes "EmployeeNumberNumeric, [Employee Number],
			// Employee".
			if (sort == "[Employee Number]") sort = "EmployeeNumberNumeric, " + sort;
			// Index 0 is Employee itself, so it gets no second Employee key. "Total Hrs" becomes
			// "[Total Hrs], Employee".
			if (this.cboSort.SelectedIndex > 0) sort += ", Employee";

			bool payrollCalcChosen = false;
			DateTime start; DateTime stop;
			// The period comes from the base class's period control.
			GetPeriod(out start, out stop);
			// Only the hourly-staff option shows salary for salaried employees, so only it needs
			// the payroll period check.
			if (((flags & TimecardSummaryFlagEnum.TotalPayCalcHourly) != TimecardSummaryFlagEnum.None))
			{
				DateTime payrollStart; DateTime payrollStop;
				using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
				{
					WellaRia.Company.GetPayrollPeriod(cn, start, out payrollStart, out payrollStop);
				}
				// The warning is raised only when the chosen dates differ from the payroll period
				// that contains the start date.
				payrollCalcChosen = (start != payrollStart || stop != payrollStop);
			}
			

			// The include masks are the exclude masks flipped over bits 0 to 30. For example, an
			// exclude mask of 5 gives 0x7FFFFFFA, so every type except IDs 1 and 4 is summed.
			AsyncWork work = new AsyncWork(m_oGlobal, m_oCriteria, flags, layout, start, stop, sort, int.MaxValue ^ fs.TimeTypeExcludeMask, int.MaxValue ^ fs.LeaveTypeExcludeMask, kinds, this.ctlHrsFilter.Value.Decimal);
			// The worker fills work.Report, work.Authorized and work.Exception. Those fields are
			// read only after the busy dialog returns.
			System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(work.Work));
			thread.Start();
			bool cancelled = false;
			using (frmBusyMessageCancel dlg = new frmBusyMessageCancel())
			{
				// The dialog stays up until the worker thread ends or the user cancels.
				dlg.ShowDialog(this, thread, "Adding timecards...", TimeSpan.MaxValue, true);
				cancelled = dlg.Cancel;
			}
			// A worker failure is checked before cancellation, so the error is reported even when
			// the user also cancelled.
			if (work.Exception != null) throw new ApplicationException(work.Exception.Message, work.Exception);
			if (cancelled) return;
			// A null report means either no rows or no permission, and Authorized tells the two
			// apart.
			if (work.Report == null)
			{
				if (work.Authorized) StandardMsgs.Inform(this, "Nothing matched your criteria.", "Empty Report");
				else StandardMsgs.Inform(this, "You lack read permission on employees' timecards.", "Permission Denied");
				return;
			}

			// The report is run on the UI thread, after the worker has only laid it out.
			work.Report.Run();
			// The viewer and any warning are parented to the MDI parent of this dialog's owner.
			Form parent = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer viewer = new frmReportViewer();
			// DialogResult is set before the viewer opens. The filter dialog is hidden before the
			// warning appears, so the warning sits over the viewer's parent.
			this.DialogResult = DialogResult.OK;
			viewer.Show(parent, m_oGlobal, work.Report);

			string message = "";
			// A non-null report with Authorized false is a partial report, so the user is warned
			// instead of blocked.
			if (work.Authorized	== false) message += "The report is incomplete because you lack read permissions on some employees' timecards. ";
			if (payrollCalcChosen) message += "'Total Pay' displays salary for one payroll period even though the reporting period is not one payroll period. ";
			this.Hide();
			if (message.Length > 0) StandardMsgs.Inform(parent, message, "Warning");
			// Closing only after the warning keeps this form's OpenReport running until the user
			// has seen the message.
			this.Close();
		}

		/// <summary>
		/// The Tag strings are the flag values that ShowDialog and OpenReport parse. The column
		/// page uses 1, 2, 4, 8, 16, 32, 64, 256, 512, 1024, 2048 and 4096, and the pay page uses
		/// 65536, 131072 and 262144. Each page must contain only its own control kind.
		/// ctlHrsFilter's bounds are decimal's full range with a step of 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.chkTotalPaidLeave = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.chkDepartment = new System.Windows.Forms.CheckBox();
			this.chkEmployeeID = new System.Windows.Forms.CheckBox();
			this.cbkEmployeeNumber = new System.Windows.Forms.CheckBox();
			this.chkSSN = new System.Windows.Forms.CheckBox();
			this.chkUsedLeave = new System.Windows.Forms.CheckBox();
			this.chkEarnedLeave = new System.Windows.Forms.CheckBox();
			this.chkPay = new System.Windows.Forms.CheckBox();
			this.chkPosition = new System.Windows.Forms.CheckBox();
			this.cboSort = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.chkTwoColumns = new System.Windows.Forms.CheckBox();
			this.radTotalCalcHourly = new System.Windows.Forms.RadioButton();
			this.radTotalCalcAll = new System.Windows.Forms.RadioButton();
			this.radTotalNone = new System.Windows.Forms.RadioButton();
			this.clbCategories = new System.Windows.Forms.CheckedListBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpColumns = new System.Windows.Forms.TabPage();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.tpTypeFilter = new System.Windows.Forms.TabPage();
			this.btnUncheckAll = new System.Windows.Forms.Button();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tpTotalPay = new System.Windows.Forms.TabPage();
			this.tpHoursFilter = new System.Windows.Forms.TabPage();
			this.ctlHrsFilter = new PrisaTia.ctlAxNUD();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.chkTotalRow = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tpColumns.SuspendLayout();
			this.tpTypeFilter.SuspendLayout();
			this.tpTotalPay.SuspendLayout();
			this.tpHoursFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include time for all dates";
			this.ctlPeriod.LabelPayroll = "Include time for payroll including";
			this.ctlPeriod.LabelPeriod = "Include time for";
			this.ctlPeriod.LabelRange = "Include time between";
			this.ctlPeriod.TabIndex = 3;
			this.ctlPeriod.Title = "Include time between...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(448, 384);
			this.btnCancel.TabIndex = 90;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(448, 352);
			this.btnPreview.TabIndex = 80;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(312, 24);
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// checkBox2
			// 
			this.checkBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox2.Location = new System.Drawing.Point(384, 64);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.TabIndex = 15;
			this.checkBox2.Tag = "2048";
			this.checkBox2.Text = "Total hours";
			// 
			// chkTotalPaidLeave
			// 
			this.chkTotalPaidLeave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkTotalPaidLeave.Location = new System.Drawing.Point(384, 16);
			this.chkTotalPaidLeave.Name = "chkTotalPaidLeave";
			this.chkTotalPaidLeave.TabIndex = 14;
			this.chkTotalPaidLeave.Tag = "1024";
			this.chkTotalPaidLeave.Text = "Total paid hours";
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox1.Location = new System.Drawing.Point(136, 64);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(96, 24);
			this.checkBox1.TabIndex = 9;
			this.checkBox1.Tag = "512";
			this.checkBox1.Text = "Salaried (Y/N)";
			// 
			// chkDepartment
			// 
			this.chkDepartment.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDepartment.Location = new System.Drawing.Point(136, 40);
			this.chkDepartment.Name = "chkDepartment";
			this.chkDepartment.Size = new System.Drawing.Size(96, 24);
			this.chkDepartment.TabIndex = 8;
			this.chkDepartment.Tag = "256";
			this.chkDepartment.Text = "Department";
			// 
			// chkEmployeeID
			// 
			this.chkEmployeeID.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkEmployeeID.Location = new System.Drawing.Point(8, 64);
			this.chkEmployeeID.Name = "chkEmployeeID";
			this.chkEmployeeID.Size = new System.Drawing.Size(112, 24);
			this.chkEmployeeID.TabIndex = 3;
			this.chkEmployeeID.Tag = "4";
			this.chkEmployeeID.Text = "EmployeeID";
			// 
			// cbkEmployeeNumber
			// 
			this.cbkEmployeeNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbkEmployeeNumber.Location = new System.Drawing.Point(8, 40);
			this.cbkEmployeeNumber.Name = "cbkEmployeeNumber";
			this.cbkEmployeeNumber.Size = new System.Drawing.Size(112, 24);
			this.cbkEmployeeNumber.TabIndex = 2;
			this.cbkEmployeeNumber.Tag = "2";
			this.cbkEmployeeNumber.Text = "Employee Number";
			// 
			// chkSSN
			// 
			this.chkSSN.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSSN.Location = new System.Drawing.Point(8, 16);
			this.chkSSN.Name = "chkSSN";
			this.chkSSN.TabIndex = 1;
			this.chkSSN.Tag = "1";
			this.chkSSN.Text = "SSN";
			// 
			// chkUsedLeave
			// 
			this.chkUsedLeave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUsedLeave.Location = new System.Drawing.Point(256, 40);
			this.chkUsedLeave.Name = "chkUsedLeave";
			this.chkUsedLeave.TabIndex = 12;
			this.chkUsedLeave.Tag = "64";
			this.chkUsedLeave.Text = "Used Leave";
			// 
			// chkEarnedLeave
			// 
			this.chkEarnedLeave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkEarnedLeave.Location = new System.Drawing.Point(256, 16);
			this.chkEarnedLeave.Name = "chkEarnedLeave";
			this.chkEarnedLeave.TabIndex = 11;
			this.chkEarnedLeave.Tag = "32";
			this.chkEarnedLeave.Text = "Earned Leave";
			// 
			// chkPay
			// 
			this.chkPay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPay.Location = new System.Drawing.Point(256, 64);
			this.chkPay.Name = "chkPay";
			this.chkPay.TabIndex = 13;
			this.chkPay.Tag = "16";
			this.chkPay.Text = "Hourly pay rates";
			this.chkPay.CheckedChanged += new System.EventHandler(this.chkPay_CheckedChanged);
			// 
			// chkPosition
			// 
			this.chkPosition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPosition.Location = new System.Drawing.Point(136, 16);
			this.chkPosition.Name = "chkPosition";
			this.chkPosition.Size = new System.Drawing.Size(96, 24);
			this.chkPosition.TabIndex = 4;
			this.chkPosition.Tag = "8";
			this.chkPosition.Text = "Position";
			// 
			// cboSort
			// 
			this.cboSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			// chkTwoColumns
			// 
			this.chkTwoColumns.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkTwoColumns.Location = new System.Drawing.Point(184, 384);
			this.chkTwoColumns.Name = "chkTwoColumns";
			this.chkTwoColumns.Size = new System.Drawing.Size(120, 24);
			this.chkTwoColumns.TabIndex = 33;
			this.chkTwoColumns.Text = "Allow two columns";
			// 
			// radTotalCalcHourly
			// 
			this.radTotalCalcHourly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radTotalCalcHourly.Location = new System.Drawing.Point(8, 64);
			this.radTotalCalcHourly.Name = "radTotalCalcHourly";
			this.radTotalCalcHourly.Size = new System.Drawing.Size(368, 24);
			this.radTotalCalcHourly.TabIndex = 2;
			this.radTotalCalcHourly.Tag = "131072";
			this.radTotalCalcHourly.Text = "Show total = hrs x rate for hourly staff, show salary for salaried employees";
			this.radTotalCalcHourly.CheckedChanged += new System.EventHandler(this.UncheckOptions);
			// 
			// radTotalCalcAll
			// 
			this.radTotalCalcAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radTotalCalcAll.Location = new System.Drawing.Point(8, 40);
			this.radTotalCalcAll.Name = "radTotalCalcAll";
			this.radTotalCalcAll.Size = new System.Drawing.Size(224, 24);
			this.radTotalCalcAll.TabIndex = 1;
			this.radTotalCalcAll.Tag = "65536";
			this.radTotalCalcAll.Text = "Show total = hrs x rate for all employees";
			this.radTotalCalcAll.CheckedChanged += new System.EventHandler(this.UncheckOptions);
			// 
			// radTotalNone
			// 
			this.radTotalNone.Checked = true;
			this.radTotalNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radTotalNone.Location = new System.Drawing.Point(8, 16);
			this.radTotalNone.Name = "radTotalNone";
			this.radTotalNone.Size = new System.Drawing.Size(168, 24);
			this.radTotalNone.TabIndex = 0;
			this.radTotalNone.TabStop = true;
			this.radTotalNone.Tag = "262144";
			this.radTotalNone.Text = "Do not show total pay";
			// 
			// clbCategories
			// 
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.ColumnWidth = 210;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Location = new System.Drawing.Point(8, 24);
			this.clbCategories.MultiColumn = true;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(424, 112);
			this.clbCategories.TabIndex = 91;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpColumns,
																					  this.tpTypeFilter,
																					  this.tpTotalPay,
																					  this.tpHoursFilter});
			this.tabControl1.Location = new System.Drawing.Point(8, 176);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(544, 168);
			this.tabControl1.TabIndex = 93;
			// 
			// tpColumns
			// 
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
			this.checkBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox3.Location = new System.Drawing.Point(384, 40);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.TabIndex = 16;
			this.checkBox3.Tag = "4096";
			this.checkBox3.Text = "Total time";
			// 
			// tpTypeFilter
			// 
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
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point(440, 56);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(88, 24);
			this.btnUncheckAll.TabIndex = 94;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(440, 24);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(88, 24);
			this.btnCheckAll.TabIndex = 93;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 92;
			this.label1.Text = "Sum time and leave for the types below...";
			// 
			// tpTotalPay
			// 
			this.tpTotalPay.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.radTotalCalcHourly,
																					 this.radTotalNone,
																					 this.radTotalCalcAll});
			this.tpTotalPay.Location = new System.Drawing.Point(4, 22);
			this.tpTotalPay.Name = "tpTotalPay";
			this.tpTotalPay.Size = new System.Drawing.Size(536, 142);
			this.tpTotalPay.TabIndex = 2;
			this.tpTotalPay.Text = "Total Pay";
			// 
			// tpHoursFilter
			// 
			this.tpHoursFilter.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.ctlHrsFilter,
																						this.label4,
																						this.label3});
			this.tpHoursFilter.Location = new System.Drawing.Point(4, 22);
			this.tpHoursFilter.Name = "tpHoursFilter";
			this.tpHoursFilter.Size = new System.Drawing.Size(536, 142);
			this.tpHoursFilter.TabIndex = 4;
			this.tpHoursFilter.Text = "Hours Filter";
			// 
			// ctlHrsFilter
			// 
			this.ctlHrsFilter.Checked = true;
			this.ctlHrsFilter.DecimalPlaces = 2;
			this.ctlHrsFilter.FreeForm = false;
			this.ctlHrsFilter.Increment = new System.Decimal(new int[] {1, 0, 0, 0});
			this.ctlHrsFilter.Location = new System.Drawing.Point(192, 16);
			this.ctlHrsFilter.Maximum = new System.Decimal(new int[] {-1, -1, -1, 0});
			this.ctlHrsFilter.Minimum = new System.Decimal(new int[] {-1, -1, -1, -2147483648});
			this.ctlHrsFilter.Name = "ctlHrsFilter";
			this.ctlHrsFilter.ShowCheckBox = false;
			this.ctlHrsFilter.Size = new System.Drawing.Size(72, 20);
			this.ctlHrsFilter.TabEnable = true;
			this.ctlHrsFilter.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(264, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 23);
			this.label4.TabIndex = 1;
			this.label4.Text = "hrs";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 23);
			this.label3.TabIndex = 0;
			this.label3.Text = "Only list employees with more than";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkTotalRow
			// 
			this.chkTotalRow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkTotalRow.Location = new System.Drawing.Point(304, 384);
			this.chkTotalRow.Name = "chkTotalRow";
			this.chkTotalRow.Size = new System.Drawing.Size(136, 24);
			this.chkTotalRow.TabIndex = 34;
			this.chkTotalRow.Text = "Total time in bottom row";
			// 
			// frmFilterAdvancedTCSummary2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(562, 416);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkTotalRow,
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeriod,
																		  this.tabControl1,
																		  this.chkTwoColumns,
																		  this.label2,
																		  this.cboSort});
			this.Name = "frmFilterAdvancedTCSummary2";
			this.Text = "Filter Timecard Summary for Payroll";
			this.tabControl1.ResumeLayout(false);
			this.tpColumns.ResumeLayout(false);
			this.tpTypeFilter.ResumeLayout(false);
			this.tpTotalPay.ResumeLayout(false);
			this.tpHoursFilter.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			SetAll(true);
		}

		private void btnUncheckAll_Click(object sender, System.EventArgs e)
		{
			SetAll(false);
		}

		/// <summary>
		/// Also checks or unchecks the two pending entries, since they are ordinary list items.
		/// </summary>
		private void SetAll(bool val)
		{
			for (int i = 0 ; i < this.clbCategories.Items.Count; i++) this.clbCategories.SetItemChecked(i, val);
		}

		/// <summary>
		/// Builds the report on a background thread. Results and any exception are left in the
		/// public fields for the UI thread to read after the thread ends.
		/// </summary>
		private class AsyncWork
		{
			/// <summary>
			/// Set through the out parameter of SummarizeAsDataTable2. When Report is null,
			/// OpenReport uses it to choose between the empty-report and permission messages.
			/// </summary>
			public bool Authorized;
			/// <summary>
			/// Null when the summary returns no rows or when Work fails.
			/// </summary>
			public rptTimeSummary2 Report;
			/// <summary>
			/// Holds any exception from Work. OpenReport checks it before looking at cancellation.
			/// </summary>
			public System.Exception Exception = null;
		
			private Global m_oGlobal;
			private LayoutColumnCollectionFlagEnum m_iLayout;
			private TimecardSummaryFlagEnum m_iOptions;
			private DateTime m_dtStart;
			private DateTime m_dtStop;
			private string m_tSort;
			private string m_tSubtitle;
			private FilterCriteriaEmployees m_oCriteria;
			/// <summary>
			/// Include masks, which are the complements of the saved exclude masks.
			/// </summary>
			private int m_iTimeTypeMask;
			private int m_iLeaveTypeMask;
			/// <summary>
			/// The same list instances are passed to SummarizeAsDataTable2 and then to
			/// Report.Layout.
			/// </summary>
			private ArrayList m_oTimeColumns = new ArrayList();
			private ArrayList m_oEarnedLeaveColumns = new ArrayList();
			private ArrayList m_oUsedLeaveColumns = new ArrayList();
			private decimal m_cHoursMin;

			/// <summary>
			/// Only stores the arguments. All database and report work waits for Work.
			/// </summary>
			public AsyncWork(Global global, FilterCriteriaEmployees criteria, TimecardSummaryFlagEnum options, LayoutColumnCollectionFlagEnum layout, DateTime start, DateTime stop, string sort, int timeTypeMask, int leaveTypeMask, string subtitle, decimal hoursMin)
			{
				m_cHoursMin = hoursMin;
				m_iOptions = options;
				m_oCriteria = criteria;
				m_oGlobal = global;
				m_iLayout = layout;
				m_dtStart = start;
				m_dtStop = stop;
				m_tSort = sort;
				m_iTimeTypeMask = timeTypeMask;
				m_iLeaveTypeMask = leaveTypeMask;
				m_tSubtitle = subtitle;
			}
	
			public void Work()
			{
				try
				{	
					System.Data.DataTable tbl;
					using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
					{
						// The employee criteria are turned into a batch number that the summary
						// query takes.
						int batch = m_oCriteria.Batch(cn);
						// The options are cast straight to TimeTotalOptionEnum, so the two enums
						// must share bit values. Each pending flag is passed as true when its
						// exclude bit is clear.
						tbl = WellaRia.EmployeeTimes.SummarizeAsDataTable2(cn, batch, m_dtStart, m_dtStop, (TimeTotalOptionEnum)m_iOptions, 
							WelleFen.NullableInt.Null, WelleFen.TriState.Null, 
							m_oTimeColumns, m_oUsedLeaveColumns, m_oEarnedLeaveColumns, out Authorized, 
							m_iTimeTypeMask, m_iLeaveTypeMask, ((m_iOptions & TimecardSummaryFlagEnum.ExcludePendingPaidLeave) == 0), 
							((m_iOptions	 & TimecardSummaryFlagEnum.ExcludePendingTime) == 0), false);
					}
					// An empty table leaves Report null instead of laying out an empty report.
					if (tbl.Rows.Count == 0) this.Report = null;
					else
					{
						// The report is built from the company's report template folder.
						this.Report = new rptTimeSummary2(m_oGlobal.CompanyFolder.ReportTemplates);
						System.Data.DataView view = new System.Data.DataView(tbl);
						view.Sort = m_tSort;
						// The filter is applied only for a positive minimum, and it keeps only
						// rows strictly above it.
						if (m_cHoursMin > 0) view.RowFilter = "[Total Hrs] > " + m_cHoursMin.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
						string title = "Timecard Summary";
						// The date range goes into the title unless the period is open at both
						// ends.
						if (m_dtStart != DateTime.MinValue || m_dtStop != DateTime.MaxValue) 
							title += ", " + NullableDate.FormatDateRange(m_dtStart, m_dtStop, DateFormat.Short);
						// The delegate is bound to this AsyncWork instance, so clicks on the
						// report reuse its start and stop dates.
						this.Report.Layout(title, m_tSubtitle, this.m_iLayout, this.m_iOptions, view, m_oTimeColumns, m_oUsedLeaveColumns, m_oEarnedLeaveColumns, new IntDelegate(this.ClickedEmployee));
					}
				}
				catch(System.Exception ex)
				{
					// The exception is stored instead of thrown, because an unhandled exception on
					// this thread would end the process.
					Exception = ex;
				}
			}

			/// <summary>
			/// Opens an employee's time for the same date range the report covered.
			/// </summary>
			public void ClickedEmployee(int employeeID)
			{
				Debug.AssertIfNull(m_oGlobal.FnOpenTimeForEmployee, "m_oGlobal.FnOpenTimeForPerson");
				m_oGlobal.FnOpenTimeForEmployee(employeeID, m_dtStart, m_dtStop);
			}
		}
	}
}
