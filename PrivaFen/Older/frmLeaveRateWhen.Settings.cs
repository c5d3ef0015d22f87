/*
 * Builds the rate-settings group in code on the first ShowDialog and adds it below the form's
 * period list, moving btnSave and btnClose down. The long ShowDialog loads the given settings into
 * the controls, clamped to their ranges, and then runs the two-argument ShowDialog. If the dialog
 * was accepted, it compares the controls with the values it was given and updates Changed.
 * m_fAccepted records acceptance: the save button or a double-click in lvPeriodID sets it. The
 * read-back properties and GetLimitSettings return whatever the controls hold, whether or not the
 * dialog was accepted.
 */
using System;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
    /// <summary>
    /// The rest of frmLeaveRateWhen: besides the accrual period, the rate's proration, FTE,
    /// eligibility wait and the limit on what it accrues per period, for ctlSecondsPeriodID.
    /// Changed is also set when OK closes the dialog with other settings than it opened with.
    /// </summary>
    public partial class frmLeaveRateWhen
    {
        private GroupBox grpSettings;
        private CheckBox chkProrateFirst;
        private CheckBox chkProrateMiddle;
        private CheckBox chkProrateLast;
        private CheckBox chkApplyFTE;
        private NumericUpDown nudIneligibleMonths;
        private CheckBox chkLimit;
        private ComboBox cboLimitPeriod;
        private NumericUpDown nudLimitMonth;
        private NumericUpDown nudLimitDay;
        private NumericUpDown nudLimitHours;
        /// <summary>
        /// Reset before each showing and set only by Accepted, so it describes the latest showing
        /// alone.
        /// </summary>
        private bool m_fAccepted;

        public bool ProrateFirst { get { return chkProrateFirst.Checked; } }
        public bool ProrateMiddle { get { return chkProrateMiddle.Checked; } }
        public bool ProrateLast { get { return chkProrateLast.Checked; } }
        public bool ApplyFTE { get { return chkApplyFTE.Checked; } }
        /// <summary>
        /// These read the controls live, so they are meaningful only once the settings controls
        /// exist, after the first ShowDialog.
        /// </summary>
        public int IneligibleMonths { get { return (int)PrisaTia.ctlAxNUD.ValueShown(nudIneligibleMonths); } }

        /// <summary>
        /// No limit is int.MaxValue seconds.
        /// </summary>
        public void GetLimitSettings(out LeavePeriodEnum limitPeriod, out int limitMonth, out int limitDay, out int limitMaxSeconds)
        {
            // The list holds boxed LeavePeriodEnum values added in AddSettingControls, so the
            // selected item unboxes directly.
            limitPeriod = (LeavePeriodEnum)cboLimitPeriod.SelectedItem;
            limitMonth = (int)PrisaTia.ctlAxNUD.ValueShown(nudLimitMonth);
            limitDay = (int)PrisaTia.ctlAxNUD.ValueShown(nudLimitDay);
            // int.MaxValue stands for "no limit" here; only a checked box converts the shown hours
            // into seconds.
            limitMaxSeconds = chkLimit.Checked ? NullableDate.ConvertHoursToSeconds(PrisaTia.ctlAxNUD.ValueShown(nudLimitHours), true) : int.MaxValue;
        }

        public void ShowDialog(IWin32Window owner, int periodID, bool prorateFirst, bool prorateMiddle, bool prorateLast,
            bool applyFTE, int ineligibleMonths, LeavePeriodEnum limitPeriod, int limitMonth, int limitDay, int limitMaxSeconds)
        {
            // grpSettings stays null until the first call, so the controls are built, and the
            // buttons moved, only once per form.
            if (grpSettings == null)
                AddSettingControls();
            chkProrateFirst.Checked = prorateFirst;
            chkProrateMiddle.Checked = prorateMiddle;
            chkProrateLast.Checked = prorateLast;
            chkApplyFTE.Checked = applyFTE;
            // NumericUpDown throws ArgumentOutOfRangeException when Value is outside its range, so
            // the input is clamped first. For example, -3 becomes 0 and 200 becomes 120.
            nudIneligibleMonths.Value = Math.Max(0, Math.Min(nudIneligibleMonths.Maximum, ineligibleMonths));
            cboLimitPeriod.SelectedItem = limitPeriod;
            // This applies only when limitPeriod matches no item in the list; the first period is
            // then chosen.
            if (cboLimitPeriod.SelectedIndex < 0 && cboLimitPeriod.Items.Count > 0)
                cboLimitPeriod.SelectedIndex = 0;
            // A clamped value differs from the one passed in. For example, limitDay 0 is shown as
            // 1, and accepting then counts as a change.
            nudLimitMonth.Value = Math.Max(1, Math.Min(12, limitMonth));
            nudLimitDay.Value = Math.Max(1, Math.Min(31, limitDay));
            chkLimit.Checked = limitMaxSeconds != int.MaxValue;
            // An unchecked limit shows 0 hours. A checked limit is capped at the 9999-hour Maximum
            // so that setting Value cannot throw.
            nudLimitHours.Value = chkLimit.Checked ? Math.Min(nudLimitHours.Maximum, NullableDate.ConvertSecondsToHours(limitMaxSeconds)) : 0;
            m_fAccepted = false;
            // Blocks until the period dialog closes; m_fAccepted is set during that time if the
            // user accepts.
            ShowDialog(owner, periodID);
            if (m_fAccepted)
            {
                LeavePeriodEnum newPeriod;
                int newMonth, newDay, newMax;
                GetLimitSettings(out newPeriod, out newMonth, out newDay, out newMax);
                // ORing with Changed keeps a change already recorded by the period part of the
                // dialog. Every setting is compared with the value it was opened with.
                Changed = Changed || ProrateFirst != prorateFirst || ProrateMiddle != prorateMiddle
                    || ProrateLast != prorateLast || ApplyFTE != applyFTE || IneligibleMonths != ineligibleMonths
                    || newPeriod != limitPeriod || newMonth != limitMonth || newDay != limitDay || newMax != limitMaxSeconds;
            }
        }

        private void Accepted(object sender, EventArgs e)
        {
            m_fAccepted = true;
        }

        /// <summary>
        /// Adds the box to grpSettings, so grpSettings must already exist. All boxes share a 176 by
        /// 20 size.
        /// </summary>
        private CheckBox NewCheckBox(string text, int x, int y)
        {
            CheckBox box = new CheckBox();
            box.Location = new System.Drawing.Point(x, y);
            box.Size = new System.Drawing.Size(176, 20);
            box.Text = text;
            grpSettings.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Like NewCheckBox, this needs grpSettings to exist and adds the control to it.
        /// </summary>
        private NumericUpDown NewNumber(int x, int y, int width, decimal min, decimal max, int decimals)
        {
            NumericUpDown nud = new NumericUpDown();
            nud.Location = new System.Drawing.Point(x, y);
            nud.Size = new System.Drawing.Size(width, 20);
            nud.Minimum = min;
            nud.Maximum = max;
            nud.DecimalPlaces = decimals;
            grpSettings.Controls.Add(nud);
            return nud;
        }

        /// <summary>
        /// The settings sit below the period list; the form grows to hold them.
        /// </summary>
        private void AddSettingControls()
        {
            // Layout is suspended while about a dozen controls are added and the form is resized,
            // then resumed once at the end.
            SuspendLayout();
            grpSettings = new GroupBox();
            // The group starts at y 220, below the period list, and is 104 pixels high. Moving the
            // buttons and the form by 108 leaves a 4-pixel gap under it.
            grpSettings.Location = new System.Drawing.Point(8, 220);
            grpSettings.Size = new System.Drawing.Size(576, 104);
            grpSettings.Text = "Rate settings";
            chkProrateFirst = NewCheckBox("Prorate the &first period", 8, 16);
            chkProrateMiddle = NewCheckBox("Prorate &middle periods", 8, 40);
            chkProrateLast = NewCheckBox("Prorate the &last period", 8, 64);
            chkApplyFTE = NewCheckBox("Multiply by &FTE", 192, 16);
            Label lblMonths = new Label();
            lblMonths.Location = new System.Drawing.Point(192, 42);
            lblMonths.Size = new System.Drawing.Size(128, 16);
            lblMonths.Text = "Months before &eligible";
            grpSettings.Controls.Add(lblMonths);
            nudIneligibleMonths = NewNumber(320, 40, 56, 0, 120, 0);
            chkLimit = NewCheckBox("Accrue at most (&hours)", 384, 16);
            nudLimitHours = NewNumber(384, 40, 72, 0, 9999, 2);
            cboLimitPeriod = new ComboBox();
            cboLimitPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLimitPeriod.Location = new System.Drawing.Point(384, 64);
            cboLimitPeriod.Size = new System.Drawing.Size(96, 21);
            // Every defined LeavePeriodEnum value is listed, so any defined period passed to
            // ShowDialog can be selected.
            foreach (LeavePeriodEnum value in Enum.GetValues(typeof(LeavePeriodEnum)))
                cboLimitPeriod.Items.Add(value);
            grpSettings.Controls.Add(cboLimitPeriod);
            nudLimitMonth = NewNumber(488, 64, 40, 1, 12, 0);
            nudLimitDay = NewNumber(528, 64, 40, 1, 31, 0);
            Controls.Add(grpSettings);
            btnSave.Top += 108;
            btnClose.Top += 108;
            ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + 108);
            // Both handlers are attached once here, with the controls. A second ShowDialog
            // therefore does not attach them twice.
            btnSave.Click += new EventHandler(Accepted);
            lvPeriodID.DoubleClick += new EventHandler(Accepted);
            ResumeLayout(false);
        }
    }
}
