/*
 * Lets the user pick one of four radio-button modes (add new, review pending, edit on one date,
 * edit across a range) and turns that pick into filters for callers. Init must run first: it
 * restores the saved field choice into both operation combos and hands the employee criteria to
 * the filter control. GetTimeFilter builds a time-entry filter, while GetLeaveFilter and
 * GetLeaveFilter2 start from stock leave filters and narrow them through RestrictLeaveFilter,
 * which reads the same radio buttons, combos and date pickers. The CheckedChanged handlers keep
 * only the controls of the chosen mode enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WellaRia;
using WelleFen;
using QuaroTo;
using PrisaTia;
using SelriVel;

namespace ZaldeZo
{
    /// <summary>
    /// Chooses between adding new entries, reviewing pending entries, or editing entries on one
    /// date or across a range, and turns that choice into leave filter criteria.
    /// </summary>
    public class ctlTimeMode : UserControl
    {
        private RadioButton radNew;
        private RadioButton radPending;
        private Panel pnlWhere;
        private Label label3;
        private ctlFilter ctlFilter1;
        private GroupBox groupBox1;
        private Label label1;
        private ctlAxPeriod dtRange;
        private DateTimePicker dtTarget;
        private RadioButton radTarget;
        private RadioButton radRange;
        private ComboBox cboOperationRange;
        private ComboBox cboOperationTarget;
        private Global m_oGlobal;

        /// <summary>
        /// Values must match the item order of both operation combo boxes, since the selected index
        /// is cast straight to this enum.
        /// </summary>
        private enum MyFilterFieldEnum : int
        {
            dated = 0,
            created = 1,
            PPE = 2
        }

        /// <summary>
        /// The value handed to ctlFilter1 in Init, returned by GetCriteria and placed in every time
        /// filter; nothing in this class reassigns it.
        /// </summary>
        private WellaRia.FilterCriteriaEmployees m_oCriteria = WellaRia.FilterCriteriaEmployees.Active2;
        private System.ComponentModel.Container components = null;

        public ctlTimeMode()
        {
            InitializeComponent();
            // Defaults the range to the last seven days, today included.
            dtRange.SetPeriod(DateTime.Today.AddDays(-6), DateTime.Today);
            dtRange.SetPeriod(DateTime.Today.AddDays(-6), DateTime.Today);
            dtTarget.Value = DateTime.Today;
        }

        /// <summary>
        /// Must be called before the filter is used, since it sets the global reference and the
        /// filter control. A saved field index outside the list falls back to "dated".
        /// </summary>
        public void Init(QuaroTo.Global global)
        {
            // Both combos hold three items, so a saved index of 3 or more falls back to dated (0),
            // while a saved 2 selects PPE in both.
            if (global.UserSettings.TimeBatchFilterFieldIndex < cboOperationRange.Items.Count)
            {
                cboOperationRange.SelectedIndex = global.UserSettings.TimeBatchFilterFieldIndex;
            }
            else
            {
                cboOperationRange.SelectedIndex = (int)MyFilterFieldEnum.dated;
            }

            if (global.UserSettings.TimeBatchFilterFieldIndex < cboOperationTarget.Items.Count)
            {
                cboOperationTarget.SelectedIndex = global.UserSettings.TimeBatchFilterFieldIndex;
            }
            else
            {
                cboOperationTarget.SelectedIndex = (int)MyFilterFieldEnum.dated;
            }
            m_oGlobal = global;
            // Init hands m_oCriteria to the filter control, so GetCriteria returns the same value
            // the control was set up with.
            ctlFilter1.Init(global, m_oCriteria);
        }

        public WellaRia.FilterCriteriaEmployees GetCriteria()
        {
            return m_oCriteria;
        }

        public bool IsNewSelected()
        {
            return radNew.Checked;
        }

        /// <summary>
        /// Null when new entries are added; otherwise the chosen employees with the same mode
        /// choices as the leave filters, pending entries selected by status.
        /// </summary>
        public EmployeeTimeFilter GetTimeFilter()
        {
            if (radNew.Checked)
                return null;
            EmployeeTimeFilter filter = new EmployeeTimeFilter();
            filter.Employees = m_oCriteria;
            if (radPending.Checked)
            {
                filter.StatusAndMask = EmployeeTimeStatusEnum.Pending;
                return filter;
            }
            // Range dates are cut to midnight, but a target date keeps the picker's time of day.
            // For example, a range starting at 14:30 on the 3rd yields a start of 00:00 on the
            // 3rd, while a target picked at 14:30 keeps 14:30 as both start and stop.
            bool range = radRange.Checked;
            DateTime start = range ? dtRange.Start.Date : dtTarget.Value;
            DateTime stop = range ? dtRange.Stop.Date : dtTarget.Value;
            // Unlike RestrictLeaveFilter, any index other than created or PPE, including -1 when
            // nothing is selected, falls to the default branch and filters on the In dates, so
            // this switch never throws.
            switch ((MyFilterFieldEnum)(range ? cboOperationRange.SelectedIndex : cboOperationTarget.SelectedIndex))
            {
                case MyFilterFieldEnum.created:
                    filter.CreatedStart = start;
                    filter.CreatedStop = stop;
                    break;
                case MyFilterFieldEnum.PPE:
                    filter.PPEStart = start;
                    filter.PPEStop = stop;
                    break;
                default:
                    filter.InStart = start;
                    filter.InStop = stop;
                    break;
            }
            return filter;
        }

        /// <summary>
        /// Manual earned entries, for the earned leave grid; null when new entries are added.
        /// </summary>
        public WellaRia.LeaveFilter GetLeaveFilter()
        {
            if (radNew.Checked)
                return null;
            WellaRia.LeaveFilter filter = WellaRia.LeaveFilter.GetELEarnedManual();
            RestrictLeaveFilter(filter);
            return filter;
        }

        /// <summary>
        /// Used leave, for the leave detail list; when new entries are added, no status, so the
        /// list starts without old leave and shows the leave added once the window widens it.
        /// </summary>
        public WellaRia.LeaveFilter GetLeaveFilter2()
        {
            // RestrictLeaveFilter is not called on this path, because it throws when radNew is
            // checked; GetUsedLeave is given 0 as its second argument instead.
            if (radNew.Checked)
                return WellaRia.LeaveFilter.GetUsedLeave(false, 0);
            WellaRia.LeaveFilter filter = WellaRia.LeaveFilter.GetUsedLeave(false);
            RestrictLeaveFilter(filter);
            return filter;
        }

        /// <summary>
        /// Switches to single-date editing on the "dated" field; the range combo is reset too so
        /// both agree.
        /// </summary>
        public void EditEntriesDated(DateTime date)
        {
            // Checking radTarget unchecks the other radio buttons in groupBox1. That fires
            // radTarget_CheckedChanged, which enables the target picker and combo, and
            // radNew_CheckedChanged, which enables pnlWhere.
            radTarget.Checked = true;
            cboOperationTarget.SelectedIndex = (int)MyFilterFieldEnum.dated;
            cboOperationRange.SelectedIndex = (int)MyFilterFieldEnum.dated;
            dtTarget.Value = date;
        }

        /// <summary>
        /// Pending review ignores dates. A range is trimmed to whole days, while a single target
        /// date is passed with its time of day. When "new" is selected, no filter applies and an
        /// exception is thrown, so callers check IsNewSelected first.
        /// </summary>
        private void RestrictLeaveFilter(WellaRia.LeaveFilter filter)
        {
            // All four radio buttons share groupBox1, so only one is checked at a time, and the
            // final else is reached only when radNew is the checked one.
            if (radPending.Checked)
            {
                filter.StatusOrMask = WellaRia.LOAStatusEnum.Pending;
            }
            else if (radRange.Checked)
            {
                MyFilterFieldEnum myFilter = (MyFilterFieldEnum)cboOperationRange.SelectedIndex;
                switch (myFilter)
                {
                    case MyFilterFieldEnum.dated:
                        filter.Start = dtRange.Start.Date;
                        filter.Stop = dtRange.Stop.Date;
                        break;
                    case MyFilterFieldEnum.created:
                        filter.CreatedStart = dtRange.Start.Date;
                        filter.CreatedStop = dtRange.Stop.Date;
                        break;
                    case MyFilterFieldEnum.PPE:
                        filter.PPEStart = dtRange.Start.Date;
                        filter.PPEStop = dtRange.Stop.Date;
                        break;
                    default:
                        // Reached only if the combo index lies outside 0 to 2, such as -1 when
                        // nothing is selected.
                        throw new ApplicationException("Unhandeled case " + ((int)myFilter).ToString());
                }

            }
            else if (radTarget.Checked)
            {
                MyFilterFieldEnum myFilter = (MyFilterFieldEnum)cboOperationTarget.SelectedIndex;
                switch (myFilter)
                {
                    case MyFilterFieldEnum.dated:
                        filter.Start = dtTarget.Value;
                        filter.Stop = dtTarget.Value;
                        break;
                    case MyFilterFieldEnum.created:
                        filter.CreatedStart = dtTarget.Value;
                        filter.CreatedStop = dtTarget.Value;
                        break;
                    case MyFilterFieldEnum.PPE:
                        filter.PPEStart = dtTarget.Value;
                        filter.PPEStop = dtTarget.Value;
                        break;
                    default:
                        throw new ApplicationException("Unhandeled case " + ((int)myFilter).ToString());
                }
            }
            else
            {
                throw new ApplicationException("Unhandeled case: new, day or range was not selected.");
            }
        }

        #region Event Handling

        /// <summary>
        /// The employee condition only applies when editing or reviewing existing entries.
        /// </summary>
        private void radNew_CheckedChanged(object sender, System.EventArgs e)
        {
            pnlWhere.Enabled = !radNew.Checked;
        }

        private void radTarget_CheckedChanged(object sender, System.EventArgs e)
        {
            // Each of these handlers runs both when its button is checked and when it is
            // unchecked, so switching from range to target disables the range controls and enables
            // the target ones.
            dtTarget.Enabled = radTarget.Checked;
            cboOperationTarget.Enabled = radTarget.Checked;
        }

        private void radRange_CheckedChanged(object sender, System.EventArgs e)
        {
            dtRange.Enabled = radRange.Checked;
            cboOperationRange.Enabled = radRange.Checked;
        }
        #endregion

        #region C'tor, BTW generated code, Destructor

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// radNew is checked before its handler is attached, so the handler does not run here. For
        /// that reason pnlWhere, dtTarget, both operation combos and dtRange are disabled
        /// explicitly to match the starting mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.radNew = new System.Windows.Forms.RadioButton();
            this.radPending = new System.Windows.Forms.RadioButton();
            this.pnlWhere = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.ctlFilter1 = new SelriVel.ctlFilter();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dtTarget = new System.Windows.Forms.DateTimePicker();
            this.radTarget = new System.Windows.Forms.RadioButton();
            this.cboOperationTarget = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboOperationRange = new System.Windows.Forms.ComboBox();
            this.dtRange = new PrisaTia.ctlAxPeriod();
            this.radRange = new System.Windows.Forms.RadioButton();
            this.pnlWhere.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radNew
            // 
            this.radNew.Checked = true;
            this.radNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radNew.Location = new System.Drawing.Point(8, 24);
            this.radNew.Name = "radNew";
            this.radNew.Size = new System.Drawing.Size(400, 24);
            this.radNew.TabIndex = 10;
            this.radNew.TabStop = true;
            this.radNew.Text = "Add new timecards or leave adjustments including holidays and snow days";
            this.radNew.CheckedChanged += new System.EventHandler(this.radNew_CheckedChanged);
            // 
            // radPending
            // 
            this.radPending.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radPending.Location = new System.Drawing.Point(8, 48);
            this.radPending.Name = "radPending";
            this.radPending.Size = new System.Drawing.Size(176, 24);
            this.radPending.TabIndex = 20;
            this.radPending.Text = "Review pending entries";
            // 
            // pnlWhere
            // 
            this.pnlWhere.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label3,
            this.ctlFilter1});
            this.pnlWhere.Enabled = false;
            this.pnlWhere.Location = new System.Drawing.Point(0, 136);
            this.pnlWhere.Name = "pnlWhere";
            this.pnlWhere.Size = new System.Drawing.Size(512, 24);
            this.pnlWhere.TabIndex = 60;
            // 
            // label3
            // 
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 21);
            this.label3.TabIndex = 4;
            this.label3.Text = "Only include employees where";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlFilter1.Location = new System.Drawing.Point(160, 0);
            this.ctlFilter1.Name = "ctlFilter1";
            this.ctlFilter1.Size = new System.Drawing.Size(352, 21);
            this.ctlFilter1.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.radNew,
            this.radPending,
            this.dtTarget,
            this.radTarget,
            this.cboOperationTarget,
            this.label1,
            this.cboOperationRange,
            this.dtRange,
            this.radRange});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(512, 128);
            this.groupBox1.TabIndex = 57;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select whether to add new entries or edit existing entries and click NEXT";
            // 
            // dtTarget
            // 
            this.dtTarget.Enabled = false;
            this.dtTarget.Location = new System.Drawing.Point(264, 72);
            this.dtTarget.Name = "dtTarget";
            this.dtTarget.TabIndex = 45;
            // 
            // radTarget
            // 
            this.radTarget.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radTarget.Location = new System.Drawing.Point(8, 72);
            this.radTarget.Name = "radTarget";
            this.radTarget.Size = new System.Drawing.Size(80, 24);
            this.radTarget.TabIndex = 30;
            this.radTarget.Text = "Edit entries";
            this.radTarget.CheckedChanged += new System.EventHandler(this.radTarget_CheckedChanged);
            // 
            // cboOperationTarget
            // 
            this.cboOperationTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOperationTarget.Enabled = false;
            this.cboOperationTarget.Items.AddRange(new object[] {
            "dated",
            "created on",
            "PPE"});
            this.cboOperationTarget.Location = new System.Drawing.Point(88, 72);
            this.cboOperationTarget.Name = "cboOperationTarget";
            this.cboOperationTarget.Size = new System.Drawing.Size(121, 21);
            this.cboOperationTarget.TabIndex = 35;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(208, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 23);
            this.label1.TabIndex = 60;
            this.label1.Text = "between";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboOperationRange
            // 
            this.cboOperationRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOperationRange.Enabled = false;
            this.cboOperationRange.Items.AddRange(new object[] {
            "dated",
            "created",
            "PPE"});
            this.cboOperationRange.Location = new System.Drawing.Point(88, 96);
            this.cboOperationRange.Name = "cboOperationRange";
            this.cboOperationRange.Size = new System.Drawing.Size(121, 21);
            this.cboOperationRange.TabIndex = 55;
            // 
            // dtRange
            // 
            this.dtRange.Enabled = false;
            this.dtRange.Location = new System.Drawing.Point(264, 96);
            this.dtRange.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dtRange.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtRange.Name = "dtRange";
            this.dtRange.ShowCheckBoxStart = false;
            this.dtRange.ShowCheckBoxStop = false;
            this.dtRange.Size = new System.Drawing.Size(240, 24);
            this.dtRange.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dtRange.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtRange.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dtRange.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtRange.TabIndex = 65;
            this.dtRange.ToText = "and";
            // 
            // radRange
            // 
            this.radRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radRange.Location = new System.Drawing.Point(8, 96);
            this.radRange.Name = "radRange";
            this.radRange.Size = new System.Drawing.Size(80, 24);
            this.radRange.TabIndex = 50;
            this.radRange.Text = "Edit entries";
            this.radRange.CheckedChanged += new System.EventHandler(this.radRange_CheckedChanged);
            // 
            // ctlTimeMode
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox1,
            this.pnlWhere});
            this.Name = "ctlTimeMode";
            this.Size = new System.Drawing.Size(512, 160);
            this.pnlWhere.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
