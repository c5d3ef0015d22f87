/*
 * Converts between a GroupByPeriodSelection and five radio groupings, each with its own input.
 * SetSelection writes the selection's date, or its week and year, into the matching input and
 * checks that radio. Checking a radio fires the shared CheckedChanged handler, which enables only
 * that radio's input. GetSelection always copies the week and year, takes Date from the checked
 * radio's picker, and maps the radio to a grouping value. The constructor must run first, because
 * it fills the week list that both methods index into.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaroTo;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// User control that picks how timecard report columns are grouped, with one input per grouping
	/// that is enabled only while its radio is checked.
	/// </summary>
	public class ctlGroupByPeriod : System.Windows.Forms.UserControl
	{
		#region controls
		private System.Windows.Forms.DateTimePicker dtpPayroll;
		private System.Windows.Forms.DateTimePicker dtpMonth;
		private System.Windows.Forms.ComboBox cmbWorkWeek;
        private System.Windows.Forms.DateTimePicker dtpDay;
        private PrisaTia.ctlSelectYear nudWorkWeekYear;
        private System.Windows.Forms.RadioButton rdoMonth;
        private System.Windows.Forms.RadioButton rdoPayroll;
        private System.Windows.Forms.RadioButton rdoWeek;
        private System.Windows.Forms.RadioButton rdoDay;
        private System.Windows.Forms.RadioButton rdoDay2;
        private System.Windows.Forms.DateTimePicker dtpDay2;
		#endregion

		#region init
		private System.ComponentModel.Container components = null;

		public ctlGroupByPeriod()
		{
			InitializeComponent();

			// dtpMonth's Format is Custom in the designer, so this culture-derived pattern is what
			// the month picker shows.
			this.dtpMonth.CustomFormat = NullableDate.GetStartMonthShortDateFromLocalCulture();

			String wwDescr;
			// Builds 54 work-week entries. Weeks under 10 get two padding spaces so the labels
			// line up, for example "WW   7" next to "WW 12".
			for (int j=1; j<54+1; j++)
			{
				wwDescr = "WW ";
				if (j < 10)
					wwDescr += "  ";
				wwDescr += j;

				cmbWorkWeek.Items.Add(wwDescr);
			}
			// Index 0 is work week 1; GetSelection adds 1 back.
			this.cmbWorkWeek.SelectedIndex = 0;
            // Replaces the fixed year that InitializeComponent sets, since that runs first.
            this.nudWorkWeekYear.Year = DateTime.Today.Year;
		}

        public void SetSelection(GroupByPeriodSelection selection)
        {
            // Any GroupBy without its own case lands in default and checks rdoDay. This includes
            // DayWeek, which GetSelection produces for rdoDay, so that round trip comes back to
            // the same radio.
            switch (selection.GroupBy)
            {
                case TimecardReportColumnRadioEnum.Month:
                    this.dtpMonth.Value = selection.Date;
                    this.rdoMonth.Checked = true;
                    break;

                case TimecardReportColumnRadioEnum.Payroll:
                    this.dtpPayroll.Value = selection.Date;
                    this.rdoPayroll.Checked = true;
                    break;

                case TimecardReportColumnRadioEnum.Week:
                    // Resetting to week 1 first stops an invalid WorkWeek from leaving the
                    // previous week selected.
                    this.cmbWorkWeek.SelectedIndex = 0;
                    // Out-of-range week numbers fall back to week 1; valid weeks run from 1 to 54.
                    if (selection.WorkWeek > 0 && selection.WorkWeek - 1 < this.cmbWorkWeek.Items.Count)
                        this.cmbWorkWeek.SelectedIndex = selection.WorkWeek - 1;
                    // With today in year Y, a WorkWeekYear of Y+6 gives delta 6 and is ignored,
                    // while Y-4 gives -4 and is applied.
                    int delta = selection.WorkWeekYear - DateTime.Today.Year;
                    // Only years within five of the current year are applied; otherwise the year
                    // picker keeps its current value.
                    if (delta >= -5 && delta <= 5)
                        this.nudWorkWeekYear.Year = selection.WorkWeekYear;
                    // The radio is checked after the values are set, so the handler enables the
                    // week combo and year picker with their new contents already in place.
                    this.rdoWeek.Checked = true;
                    break;

                case TimecardReportColumnRadioEnum.DayPayroll:
                    this.dtpDay2.Value = selection.Date;
                    this.rdoDay2.Checked = true;
                    break;

                default:
                    this.dtpDay.Value = selection.Date;
                    this.rdoDay.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Date and GroupBy come from two separate radio chains. rdoWeek and rdoMonth both take the
        /// month picker's date, but only rdoWeek yields Week.
        /// </summary>
        public GroupByPeriodSelection GetSelection()
        {
            GroupByPeriodSelection ret = new GroupByPeriodSelection();

            // maintain workweek but vary ww year and type of control for user convenience

            ret.WorkWeek = this.cmbWorkWeek.SelectedIndex + 1;
            // Week and year are filled even when another radio is checked, so a caller can keep
            // them between groupings.
            ret.WorkWeekYear = this.nudWorkWeekYear.Year;

            if (this.rdoDay.Checked)
            {
                ret.Date = dtpDay.Value;
            }
            else if (this.rdoDay2.Checked)
            {
                ret.Date=dtpDay2.Value;
            }
            else if (this.rdoPayroll.Checked)
            {
                ret.Date = dtpPayroll.Value;
            }
            else   
            {
                // The month picker is also the fallback when the week radio is checked, so Date is
                // never left unset.
                ret.Date = dtpMonth.Value;
            }

            // now "group by" radio

            if (this.rdoDay.Checked)
            {
                ret.GroupBy = TimecardReportColumnRadioEnum.DayWeek;
            }
            else if (this.rdoDay2.Checked)
            {
                ret.GroupBy = TimecardReportColumnRadioEnum.DayPayroll;
            }
            else if (this.rdoWeek.Checked)
            {
                ret.GroupBy = TimecardReportColumnRadioEnum.Week;
            }
            else if (this.rdoPayroll.Checked)
            {
                ret.GroupBy = TimecardReportColumnRadioEnum.Payroll;
            }
            else
            {
                ret.GroupBy = TimecardReportColumnRadioEnum.Month;
            }
            
            return ret;
        }

		#endregion

		#region events

        /// <summary>
        /// Shared CheckedChanged handler for every radio, so each input's enabled state tracks only
        /// its own radio.
        /// </summary>
        private void Options_CheckedChanged(object sender, System.EventArgs e)
        {
            // The week combo and the year picker share one radio, so they are always enabled
            // together.
            this.cmbWorkWeek.Enabled = this.rdoWeek.Checked;
            this.nudWorkWeekYear.Enabled = this.rdoWeek.Checked;

            this.dtpDay.Enabled = this.rdoDay.Checked;
            this.dtpDay2.Enabled = this.rdoDay2.Checked;
            this.dtpPayroll.Enabled = this.rdoPayroll.Checked;
            this.dtpMonth.Enabled = this.rdoMonth.Checked;
        }

		#endregion

		#region Dispose
		/// <summary>
		/// Only the designer's container is disposed here; the child controls are released by
		/// base.Dispose through the Controls collection.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer
		/// <summary>
		/// rdoDay starts checked and dtpDay is the only input not disabled, which matches what
		/// Options_CheckedChanged would set for that radio.
		/// </summary>
		private void InitializeComponent()
		{
			this.dtpPayroll = new System.Windows.Forms.DateTimePicker();
			this.dtpMonth = new System.Windows.Forms.DateTimePicker();
			this.cmbWorkWeek = new System.Windows.Forms.ComboBox();
			this.dtpDay = new System.Windows.Forms.DateTimePicker();
            this.nudWorkWeekYear = new PrisaTia.ctlSelectYear();
            this.rdoMonth = new System.Windows.Forms.RadioButton();
            this.rdoPayroll = new System.Windows.Forms.RadioButton();
            this.rdoWeek = new System.Windows.Forms.RadioButton();
            this.rdoDay = new System.Windows.Forms.RadioButton();
            this.dtpDay2 = new System.Windows.Forms.DateTimePicker();
            this.rdoDay2 = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // dtpPayroll
            // 
            this.dtpPayroll.Enabled = false;
            this.dtpPayroll.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpPayroll.Location = new System.Drawing.Point(200, 72);
            this.dtpPayroll.Name = "dtpPayroll";
            this.dtpPayroll.Size = new System.Drawing.Size(96, 20);
            this.dtpPayroll.TabIndex = 6;
            // 
            // dtpMonth
            // 
            this.dtpMonth.Enabled = false;
            this.dtpMonth.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpMonth.Location = new System.Drawing.Point(200, 96);
            this.dtpMonth.Name = "dtpMonth";
            this.dtpMonth.Size = new System.Drawing.Size(96, 20);
            this.dtpMonth.TabIndex = 8;
            // 
            // cmbWorkWeek
            // 
            this.cmbWorkWeek.Enabled = false;
            this.cmbWorkWeek.Location = new System.Drawing.Point(272, 48);
            this.cmbWorkWeek.Name = "cmbWorkWeek";
            this.cmbWorkWeek.Size = new System.Drawing.Size(121, 21);
            this.cmbWorkWeek.TabIndex = 4;
            // 
            // dtpDay
            // 
            this.dtpDay.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDay.Location = new System.Drawing.Point(200, 0);
            this.dtpDay.Name = "dtpDay";
            this.dtpDay.Size = new System.Drawing.Size(96, 20);
            this.dtpDay.TabIndex = 1;
            // 
            // nudWorkWeekYear
            // 
            this.nudWorkWeekYear.Enabled = false;
            this.nudWorkWeekYear.Location = new System.Drawing.Point(200, 48);
            this.nudWorkWeekYear.Name = "nudWorkWeekYear";
            this.nudWorkWeekYear.Size = new System.Drawing.Size(68, 24);
            this.nudWorkWeekYear.TabIndex = 3;
            this.nudWorkWeekYear.Year = 2004;
            // 
            // rdoMonth
            // 
            this.rdoMonth.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoMonth.Location = new System.Drawing.Point(0, 96);
            this.rdoMonth.Name = "rdoMonth";
            this.rdoMonth.Size = new System.Drawing.Size(200, 24);
            this.rdoMonth.TabIndex = 7;
            this.rdoMonth.Text = "Group by month, starting";
            this.rdoMonth.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            // 
            // rdoPayroll
            // 
            this.rdoPayroll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoPayroll.Location = new System.Drawing.Point(0, 72);
            this.rdoPayroll.Name = "rdoPayroll";
            this.rdoPayroll.Size = new System.Drawing.Size(200, 24);
            this.rdoPayroll.TabIndex = 5;
            this.rdoPayroll.Text = "Group by payroll period, including";
            this.rdoPayroll.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            // 
            // rdoWeek
            // 
            this.rdoWeek.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoWeek.Location = new System.Drawing.Point(0, 48);
            this.rdoWeek.Name = "rdoWeek";
            this.rdoWeek.Size = new System.Drawing.Size(200, 24);
            this.rdoWeek.TabIndex = 2;
            this.rdoWeek.Text = "Group by week, starting work week";
            this.rdoWeek.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            // 
            // rdoDay
            // 
            this.rdoDay.Checked = true;
            this.rdoDay.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoDay.Name = "rdoDay";
            this.rdoDay.Size = new System.Drawing.Size(200, 24);
            this.rdoDay.TabIndex = 0;
            this.rdoDay.TabStop = true;
            this.rdoDay.Text = "Group by day for one week, starting";
            this.rdoDay.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            // 
            // dtpDay2
            // 
            this.dtpDay2.Enabled = false;
            this.dtpDay2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDay2.Location = new System.Drawing.Point(200, 24);
            this.dtpDay2.Name = "dtpDay2";
            this.dtpDay2.Size = new System.Drawing.Size(96, 20);
            this.dtpDay2.TabIndex = 10;
            // 
            // rdoDay2
            // 
            this.rdoDay2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoDay2.Location = new System.Drawing.Point(0, 24);
            this.rdoDay2.Name = "rdoDay2";
            this.rdoDay2.Size = new System.Drawing.Size(200, 24);
            this.rdoDay2.TabIndex = 9;
            this.rdoDay2.Text = "Group by day for one payroll, starting";
            this.rdoDay2.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            // 
            // ctlGroupByPeriod
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.dtpDay2,
                                                                          this.rdoDay2,
                                                                          this.dtpPayroll,
                                                                          this.dtpMonth,
                                                                          this.cmbWorkWeek,
                                                                          this.dtpDay,
                                                                          this.nudWorkWeekYear,
                                                                          this.rdoMonth,
                                                                          this.rdoPayroll,
                                                                          this.rdoWeek,
                                                                          this.rdoDay});
            this.Name = "ctlGroupByPeriod";
            this.Size = new System.Drawing.Size(392, 120);
            this.ResumeLayout(false);

        }

		#endregion
	}
}
