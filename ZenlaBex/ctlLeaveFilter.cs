/*
 * Shows a tabbed filter for leave of absence. It holds status checkboxes, a leave-type mask, an
 * approval-type mask, approval-timing radios, an Only list last option and five date-period
 * pickers. Init loads its choices from control defaults and resets every date tab. Init2 loads
 * from report settings, including the saved periods, and gives the child controls the global
 * context. SaveDefaults and SaveSettings write choices back to the matching object, while
 * GetFilter turns the live on-screen state into a leave filter. Toggling Approved enables or
 * disables the approval-timing group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaBex
{
	public class ctlLeaveFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.CheckBox chkApproved;
		private System.Windows.Forms.CheckBox chkDenied;
		private System.Windows.Forms.CheckBox chkPending;
		/// <summary>
		/// Leave-type picker on the Types tab. Init and Init2 give it the global context and a
		/// starting mask, and its GetMask result is both saved and put into the filter.
		/// </summary>
		private SelriVel.ctlLeaveCategoryMask2 ctlTypes;
		private ctlFilterList ctlCreated;
		private ctlFilterList ctlRequested;
		private ctlFilterList ctlAbsent;
		private System.Windows.Forms.GroupBox gbAuthorization;
		/// <summary>
		/// These three approval-timing radios are read only by GetFilter. No Init or save method
		/// sets or stores them, so each new instance starts at the designer's choice, Don't care.
		/// </summary>
		private System.Windows.Forms.RadioButton radDontCare;
		private System.Windows.Forms.RadioButton radBefore;
		private System.Windows.Forms.RadioButton radAfter;
		private System.Windows.Forms.TabPage tabPage6;
		/// <summary>
		/// Approval-type picker on the Types of Approval tab. Its mask is saved and restored like
		/// the leave-type mask, but GetFilter uses it only when Approved is checked.
		/// </summary>
		private SelriVel.ctlCheckLeaveApprovalTypes2 ctlApprovalMask;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.Label label1;
		private ctlFilterList ctlAuthorizedBegins;
		private System.Windows.Forms.TabPage tabPage8;
		private ctlFilterList ctlAuthorizedDuring;
		private System.Windows.Forms.CheckBox chkOnlyListLast;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds and lays out the child controls. Their data is loaded later by Init or
		/// Init2.
		/// </summary>
		public ctlLeaveFilter()
		{
			InitializeComponent();
		}		

		/// <summary>
		/// Clears StatusMask first so bits from an earlier save don't carry over. Then it ORs in
		/// one bit per checked box; for example, Approved plus Pending gives LOAApproved |
		/// LOARequest.
		/// </summary>
		public void SaveSettings(WellaRia.LeavesOfAbsenceReportSettings defaults)
		{
			defaults.StatusMask = 0;

			if (this.chkApproved.Checked)
			{
				defaults.StatusMask |= WellaRia.LOAStatusEnum.LOAApproved;
			}

			if (this.chkDenied.Checked)
			{
				defaults.StatusMask |= WellaRia.LOAStatusEnum.LOARejected;
			}

			if (this.chkPending.Checked)
			{
				defaults.StatusMask |= WellaRia.LOAStatusEnum.LOARequest ;
			}

			// The type masks go into TypeMask and ApprovalTypeMask here, not the LeaveTypesMask
			// and ApprovalTypesMask used by SaveDefaults. Init2 reads them back from these same
			// names.
			defaults.OnlyListLast = chkOnlyListLast.Checked;
			defaults.TypeMask = this.ctlTypes.GetMask();
			defaults.ApprovalTypeMask = this.ctlApprovalMask.GetMask();

			// Each picker's SelectedPeriod is stored under the setting that Init2 hands back to
			// that same picker, for example ctlAbsent to Absent.
			defaults.Created = this.ctlCreated.SelectedPeriod;
			defaults.Absent = this.ctlAbsent.SelectedPeriod;
			defaults.Requested = this.ctlRequested.SelectedPeriod;
			defaults.AuthorizedStart = this.ctlAuthorizedBegins.SelectedPeriod;
			defaults.AuthorizedDuring = this.ctlAuthorizedDuring.SelectedPeriod;		
		}

		/// <summary>
		/// Saves only status, the two type masks and Only list last. The date periods are not
		/// kept in control defaults.
		/// </summary>
		public void SaveDefaults(WellaRia.LeaveFilterControlDefaults defaults)
		{
			defaults.StatusMask = 0;

			if (this.chkApproved.Checked)
			{
				defaults.StatusMask |= WellaRia.LOAStatusEnum.LOAApproved;
			}

			if (this.chkDenied.Checked)
			{
				defaults.StatusMask |= WellaRia.LOAStatusEnum.LOARejected;
			}

			if (this.chkPending.Checked)
			{
				defaults.StatusMask |= WellaRia.LOAStatusEnum.LOARequest;
			}

			defaults.OnlyListLast = chkOnlyListLast.Checked;
			defaults.LeaveTypesMask = this.ctlTypes.GetMask();
			defaults.ApprovalTypesMask = this.ctlApprovalMask.GetMask();
		}	

		/// <summary>
		/// Loads from control defaults, which carry no date periods, so the date tabs are reset
		/// rather than restored. The approval-timing radios are left as they are.
		/// </summary>
		public void Init(QuaroTo.Global global, WellaRia.LeaveFilterControlDefaults defaults)
		{
			// Init must run before Requery so that Requery sees the global context when it applies
			// the saved mask.
			this.ctlTypes.Init(global, WelleFen.TriState.Null);
			this.ctlTypes.Requery(defaults.LeaveTypesMask);

			this.ctlApprovalMask.Init(global);
			this.ctlApprovalMask.Requery(defaults.ApprovalTypesMask);

			// Each checkbox is checked when its status bit is set in the mask. A mask of 0 leaves
			// all three unchecked.
			WellaRia.LOAStatusEnum mask = defaults.StatusMask;

			this.chkApproved.Checked = ((mask & WellaRia.LOAStatusEnum.LOAApproved) == 0) ? false : true;

			this.chkDenied.Checked = ((mask & WellaRia.LOAStatusEnum.LOARejected) == 0) ? false : true;

			this.chkPending.Checked = ((mask & WellaRia.LOAStatusEnum.LOARequest) == 0) ? false : true;

			// Settings defaults carry no date periods, so all five date tabs start at the payroll
			// period. One instance is shared by all five controls.
			WellaRia.SelectedPeriodStandard def = new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.ThisPayPeriod);

			this.ctlCreated.Init(global, def);
			this.ctlAbsent.Init(global, def);
			this.ctlRequested.Init(global, def);
			this.ctlAuthorizedBegins.Init(global, def);
			this.ctlAuthorizedDuring.Init(global, def);
			this.chkOnlyListLast.Checked = defaults.OnlyListLast;
		}

		
		/// <summary>
		/// Same as Init, but restores the saved date periods and the types mask from report
		/// settings. Keep it in step with SaveSettings so a save followed by a load gives back the
		/// same choices.
		/// </summary>
		public void Init2(QuaroTo.Global global, WellaRia.LeavesOfAbsenceReportSettings defaults)
		{
			this.ctlTypes.Init(global, WelleFen.TriState.Null);
			this.ctlTypes.Requery(defaults.TypeMask);

			this.ctlApprovalMask.Init(global);
			this.ctlApprovalMask.Requery(defaults.ApprovalTypeMask);

			WellaRia.LOAStatusEnum mask = defaults.StatusMask;

			this.chkApproved.Checked = ((mask & WellaRia.LOAStatusEnum.LOAApproved) == 0) ? false : true;

			this.chkDenied.Checked = ((mask & WellaRia.LOAStatusEnum.LOARejected) == 0) ? false : true;

			this.chkPending.Checked = ((mask & WellaRia.LOAStatusEnum.LOARequest) == 0) ? false : true;

			// Unlike Init, each picker receives its own saved period, so the five date tabs can
			// start on different choices.
			this.ctlCreated.Init(global, defaults.Created);
			this.ctlAbsent.Init(global, defaults.Absent);
			this.ctlRequested.Init(global, defaults.Requested);
			this.ctlAuthorizedBegins.Init(global, defaults.AuthorizedStart);
			this.ctlAuthorizedDuring.Init(global, defaults.AuthorizedDuring);
			this.chkOnlyListLast.Checked = defaults.OnlyListLast;
		}

		/// <summary>
		/// Builds the query from the live control state, not from saved settings. The
		/// approval-timing radios and the approval-type mask only take effect here; neither save
		/// method stores the radios.
		/// </summary>
		public WellaRia.LeaveFilter GetFilter()
		{
			// The filter starts from GetUsedLeave(true). The flags below are ORed in, so any flags
			// it already set are kept.
			WellaRia.LeaveFilter filter = WellaRia.LeaveFilter.GetUsedLeave(true);
			
			// Don't care adds no flag. After is tested before Before, so at most one timing flag
			// is set even if both were somehow checked.
			if (this.radAfter.Checked)
				filter.Flags |= WellaRia.LeaveListFlagEnum.AuthorizedPreceedsFirstDayOff;
			else if (this.radBefore.Checked)
				filter.Flags |= WellaRia.LeaveListFlagEnum.FirstDayOffPreceedsAuthorized;
			// Only list last does not depend on status or timing and adds its flag whenever it is
			// checked.
			if (this.chkOnlyListLast.Checked)
				filter.Flags |= WellaRia.LeaveListFlagEnum.OnlyListLast;

			// Reset before OR-ing the status bits. With no status box checked the mask stays 0.
			filter.StatusOrMask = 0;			

			if (this.chkApproved.Checked)
			{
				filter.StatusOrMask |= WellaRia.LOAStatusEnum.LOAApproved;
				// The approval-type mask goes into the filter only when Approved is checked. With
				// Approved unchecked, whatever is ticked on the Types of Approval tab is ignored.
				filter.TypesOfApprovalOrMask = this.ctlApprovalMask.GetMask();
			}

			if (this.chkDenied.Checked)
			{
				filter.StatusOrMask |= WellaRia.LOAStatusEnum.LOARejected;
			}
			if (this.chkPending.Checked)
			{
				filter.StatusOrMask |= WellaRia.LOAStatusEnum.LOARequest ;
			}

			// The leave-type mask is applied whatever status boxes are checked, unlike the
			// approval-type mask.
			filter.TypesOfLeaveOrMask = this.ctlTypes.GetMask();
			
			// Each picker writes a start and stop pair through out parameters. Field names don't
			// follow the tab names: Date Absent fills Start and Stop, Authorization Begins fills
			// FirstAuthorizedStart and FirstAuthorizedStop, and Authorized During fills
			// AuthorizedStart and AuthorizedStop.
			this.ctlCreated.GetPeriod(out filter.CreatedStart, out filter.CreatedStop);
			this.ctlAbsent.GetPeriod(out filter.Start, out filter.Stop);
			this.ctlRequested.GetPeriod(out filter.RequestedStart, out filter.RequestedStop);
			this.ctlAuthorizedBegins.GetPeriod(out filter.FirstAuthorizedStart, out filter.FirstAuthorizedStop);
			this.ctlAuthorizedDuring.GetPeriod(out filter.AuthorizedStart, out filter.AuthorizedStop);
		
			return filter;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here. Child controls in the Controls
			// collection are disposed by base.Dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkApproved = new System.Windows.Forms.CheckBox();
			this.chkDenied = new System.Windows.Forms.CheckBox();
			this.chkPending = new System.Windows.Forms.CheckBox();
			this.ctlTypes = new SelriVel.ctlLeaveCategoryMask2();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.gbAuthorization = new System.Windows.Forms.GroupBox();
			this.radDontCare = new System.Windows.Forms.RadioButton();
			this.radBefore = new System.Windows.Forms.RadioButton();
			this.radAfter = new System.Windows.Forms.RadioButton();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.ctlApprovalMask = new SelriVel.ctlCheckLeaveApprovalTypes2();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.ctlCreated = new ctlFilterList();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.ctlRequested = new ctlFilterList();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.ctlAbsent = new ctlFilterList();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.ctlAuthorizedDuring = new ctlFilterList();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlAuthorizedBegins = new ctlFilterList();
			this.chkOnlyListLast = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.gbAuthorization.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage8.SuspendLayout();
			this.tabPage7.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkApproved
			// 
			this.chkApproved.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkApproved.Location = new System.Drawing.Point(8, 8);
			this.chkApproved.Name = "chkApproved";
			this.chkApproved.Size = new System.Drawing.Size(80, 24);
			this.chkApproved.TabIndex = 0;
			this.chkApproved.Text = "Approved";
			this.chkApproved.CheckedChanged += new System.EventHandler(this.chkApproved_CheckedChanged);
			// 
			// chkDenied
			// 
			this.chkDenied.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDenied.Location = new System.Drawing.Point(8, 32);
			this.chkDenied.Name = "chkDenied";
			this.chkDenied.Size = new System.Drawing.Size(80, 24);
			this.chkDenied.TabIndex = 1;
			this.chkDenied.Text = "Denied";
			// 
			// chkPending
			// 
			this.chkPending.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPending.Location = new System.Drawing.Point(8, 56);
			this.chkPending.Name = "chkPending";
			this.chkPending.Size = new System.Drawing.Size(80, 24);
			this.chkPending.TabIndex = 2;
			this.chkPending.Text = "Pending";
			// 
			// ctlTypes
			// 
			this.ctlTypes.Location = new System.Drawing.Point(8, 8);
			this.ctlTypes.Name = "ctlTypes";
			this.ctlTypes.Size = new System.Drawing.Size(456, 128);
			this.ctlTypes.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage6);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage7);
			this.tabControl1.Controls.Add(this.tabPage8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(576, 192);
			this.tabControl1.TabIndex = 2;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.chkOnlyListLast);
			this.tabPage2.Controls.Add(this.gbAuthorization);
			this.tabPage2.Controls.Add(this.chkPending);
			this.tabPage2.Controls.Add(this.chkDenied);
			this.tabPage2.Controls.Add(this.chkApproved);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(568, 166);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Status";
			// 
			// gbAuthorization
			// 
			this.gbAuthorization.Controls.Add(this.radDontCare);
			this.gbAuthorization.Controls.Add(this.radBefore);
			this.gbAuthorization.Controls.Add(this.radAfter);
			this.gbAuthorization.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbAuthorization.Location = new System.Drawing.Point(104, 24);
			this.gbAuthorization.Name = "gbAuthorization";
			this.gbAuthorization.Size = new System.Drawing.Size(304, 100);
			this.gbAuthorization.TabIndex = 16;
			this.gbAuthorization.TabStop = false;
			this.gbAuthorization.Text = "Date of Approval";
			// 
			// radDontCare
			// 
			this.radDontCare.Checked = true;
			this.radDontCare.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radDontCare.Location = new System.Drawing.Point(8, 24);
			this.radDontCare.Name = "radDontCare";
			this.radDontCare.Size = new System.Drawing.Size(288, 24);
			this.radDontCare.TabIndex = 50;
			this.radDontCare.TabStop = true;
			this.radDontCare.Text = "List leave regardless of date approved";
			// 
			// radBefore
			// 
			this.radBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radBefore.Location = new System.Drawing.Point(8, 72);
			this.radBefore.Name = "radBefore";
			this.radBefore.Size = new System.Drawing.Size(288, 24);
			this.radBefore.TabIndex = 54;
			this.radBefore.Text = "List leave that was approved before the first day off";
			// 
			// radAfter
			// 
			this.radAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAfter.Location = new System.Drawing.Point(8, 48);
			this.radAfter.Name = "radAfter";
			this.radAfter.Size = new System.Drawing.Size(288, 24);
			this.radAfter.TabIndex = 52;
			this.radAfter.Text = "List leave that was approved after the first day off";
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.ctlTypes);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(568, 166);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Types";
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.ctlApprovalMask);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(568, 166);
			this.tabPage6.TabIndex = 5;
			this.tabPage6.Text = "Types of Approval";
			// 
			// ctlApprovalMask
			// 
			this.ctlApprovalMask.Location = new System.Drawing.Point(8, 8);
			this.ctlApprovalMask.Name = "ctlApprovalMask";
			this.ctlApprovalMask.Size = new System.Drawing.Size(456, 128);
			this.ctlApprovalMask.TabIndex = 0;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.ctlCreated);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(568, 166);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Created";
			// 
			// ctlCreated
			// 
			this.ctlCreated.LabelAll = "List leave regardless of date created\\submitted";
			this.ctlCreated.LabelPayroll = "List leave created during payroll";
			this.ctlCreated.LabelPeriod = "List leave created during";
			this.ctlCreated.LabelRange = "List leave created between";
			this.ctlCreated.Location = new System.Drawing.Point(8, 8);
			this.ctlCreated.Name = "ctlCreated";
			this.ctlCreated.Size = new System.Drawing.Size(416, 128);
			this.ctlCreated.TabIndex = 81;
			this.ctlCreated.Title = "List leave created\\entered between...";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.ctlRequested);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(568, 166);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Requested";
			// 
			// ctlRequested
			// 
			this.ctlRequested.LabelAll = "List leave regardless of date requested\\submitted";
			this.ctlRequested.LabelPayroll = "List leave requested during payroll";
			this.ctlRequested.LabelPeriod = "List leave requested during";
			this.ctlRequested.LabelRange = "List leave requested between";
			this.ctlRequested.Location = new System.Drawing.Point(8, 8);
			this.ctlRequested.Name = "ctlRequested";
			this.ctlRequested.Size = new System.Drawing.Size(416, 128);
			this.ctlRequested.TabIndex = 82;
			this.ctlRequested.Title = "List leave requested\\submitted between...";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.ctlAbsent);
			this.tabPage5.Location = new System.Drawing.Point(4, 22);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(568, 166);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "Date Absent";
			// 
			// ctlAbsent
			// 
			this.ctlAbsent.LabelAll = "List leave regardless of date absent";
			this.ctlAbsent.LabelPayroll = "List leave for payroll including";
			this.ctlAbsent.LabelPeriod = "List leave during";
			this.ctlAbsent.LabelRange = "List leave between";
			this.ctlAbsent.Location = new System.Drawing.Point(8, 8);
			this.ctlAbsent.Name = "ctlAbsent";
			this.ctlAbsent.Size = new System.Drawing.Size(368, 128);
			this.ctlAbsent.TabIndex = 83;
			this.ctlAbsent.Title = "List leave for people absent between...";
			// 
			// tabPage8
			// 
			this.tabPage8.Controls.Add(this.ctlAuthorizedDuring);
			this.tabPage8.Location = new System.Drawing.Point(4, 22);
			this.tabPage8.Name = "tabPage8";
			this.tabPage8.Size = new System.Drawing.Size(568, 166);
			this.tabPage8.TabIndex = 7;
			this.tabPage8.Text = "Authorized During";
			// 
			// ctlAuthorizedDuring
			// 
			this.ctlAuthorizedDuring.LabelAll = "List leave regardless of authorization";
			this.ctlAuthorizedDuring.LabelPayroll = "List leave authorized during payroll including";
			this.ctlAuthorizedDuring.LabelPeriod = "List leave authroized during";
			this.ctlAuthorizedDuring.LabelRange = "List leave authorized between";
			this.ctlAuthorizedDuring.Location = new System.Drawing.Point(8, 8);
			this.ctlAuthorizedDuring.Name = "ctlAuthorizedDuring";
			this.ctlAuthorizedDuring.Size = new System.Drawing.Size(432, 128);
			this.ctlAuthorizedDuring.TabIndex = 85;
			this.ctlAuthorizedDuring.Title = "List leave authorized during...";
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.label1);
			this.tabPage7.Controls.Add(this.ctlAuthorizedBegins);
			this.tabPage7.Location = new System.Drawing.Point(4, 22);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Size = new System.Drawing.Size(568, 166);
			this.tabPage7.TabIndex = 6;
			this.tabPage7.Text = "Authorization Begins";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(466, 13);
			this.label1.TabIndex = 85;
			this.label1.Text = "For leaves of absence with unspecified authorization periods, the system will use " +
				"first day off";
			// 
			// ctlAuthorizedBegins
			// 
			this.ctlAuthorizedBegins.LabelAll = "List leave regardless of initial date authorized";
			this.ctlAuthorizedBegins.LabelPayroll = "List leave authorized during payroll including";
			this.ctlAuthorizedBegins.LabelPeriod = "List leave authroized during";
			this.ctlAuthorizedBegins.LabelRange = "List leave authorized between";
			this.ctlAuthorizedBegins.Location = new System.Drawing.Point(8, 8);
			this.ctlAuthorizedBegins.Name = "ctlAuthorizedBegins";
			this.ctlAuthorizedBegins.Size = new System.Drawing.Size(432, 128);
			this.ctlAuthorizedBegins.TabIndex = 84;
			this.ctlAuthorizedBegins.Title = "List leave initially authorized between...";
			// 
			// chkOnlyListLast
			// 
			this.chkOnlyListLast.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkOnlyListLast.Location = new System.Drawing.Point(104, 128);
			this.chkOnlyListLast.Name = "chkOnlyListLast";
			this.chkOnlyListLast.Size = new System.Drawing.Size(360, 24);
			this.chkOnlyListLast.TabIndex = 17;
			this.chkOnlyListLast.Text = "Only list the last matching leave for each employee";
			// 
			// ctlLeaveFilter
			// 
			this.Controls.Add(this.tabControl1);
			this.Name = "ctlLeaveFilter";
			this.Size = new System.Drawing.Size(576, 192);
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.gbAuthorization.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage6.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage8.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The approval-timing choices only apply to approved leave, so the group is enabled only
		/// while Approved is checked. Setting Checked in code also raises this event and updates
		/// the group.
		/// </summary>
		private void chkApproved_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group keeps whichever radio is selected, and GetFilter reads radAfter
			// and radBefore without checking Enabled. Init and Init2 fire this handler through
			// chkApproved.Checked, but assigning the value the box already holds raises no event.
			// So when the first load leaves Approved unchecked, the group keeps its designer
			// state, enabled.
			this.gbAuthorization.Enabled = this.chkApproved.Checked;
		}
	}
}
