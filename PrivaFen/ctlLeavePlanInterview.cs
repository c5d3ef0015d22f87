/*
 * Collects a leave accrual plan from the user: a primary allowance with a starting amount and up
 * to two later "bump" amounts, an accrual period, a three-month wait rule, and optional secondary
 * and tertiary yearly allowances. The host calls Init first to set wording, payroll period values
 * and layout, then calls ValidateInput, then reads the properties. Day counts become seconds at 8
 * hours per day. The primary tiers are also scaled by GetMultiplier according to the cboPeriod
 * selection. The CheckedChanged handlers enable or disable the inputs beside their boxes, and an
 * unchecked tier comes back as a NullableInt flagged null.
 */
using System;
using WelleFen;
using PrisaTia;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaFen
{
	public class ctlLeavePlanInterview : System.Windows.Forms.UserControl
	{
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private CheckBox chkPrimary0;
		private Panel pnlTertiary;
		private Panel pnlSecondary;
		private CheckBox chkPrimary2;
		private CheckBox chkSecondary;
		private Label lblSecondary;
		private CheckBox chkTertiary;
		private Label lblTertiary;
		private LinkLabel lnkTip1;
		private LinkLabel lnkTip2;
		/// <summary>
		/// Set only by Init. PeriodID returns it for the "each pay period" choice and for no
		/// selection.
		/// </summary>
		private int m_iPayrollPeriodID;		
		/// <summary>
		/// Set only by Init and read by GetMultiplier in the pay-period case. A value of 0 there
		/// gives a multiplier of 0.
		/// </summary>
		private int m_iPayrollPeriodSeconds;
		private CheckBox chkPrimary1;
		private NumericUpDown nudAfter1;
		private NumericUpDown nudTarget1;
		private NumericUpDown nudTarget2;
		private NumericUpDown nudAfter2;
		private ComboBox cboPeriod1;
		private NumericUpDown nudTarget0;
		private NumericUpDown nudSecondary;
		private NumericUpDown nudTertiary;
		private ComboBox cboPeriod;
		private ComboBox cboPeriod2;
		private Panel pnlPrimary;
		private GroupBox gbPrimary;
		private Panel pnlWait3Months;
		private CheckBox chkWait3;
		/// <summary>
		/// Stays null unless something adds to it, which is why Dispose checks it first.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlLeavePlanInterview()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Checks run in order and only the first failing rule is reported, so the user fixes one
		/// problem per attempt. Returns true when no rule applies, including when every box is
		/// unchecked.
		/// </summary>
		public bool ValidateInput()
		{
			bool ok = true;
			
			bool bump1 = this.chkPrimary1.Checked;
			bool bump2 = this.chkPrimary2.Checked;
			bool any = this.chkPrimary0.Checked;
			bool wait3 = this.chkWait3.Checked;
			// ID holds the month count even for an unchecked tier, because the null flag is
			// ignored here. Each rule below tests the check boxes before it uses these numbers.
			int nMonth1 = this.Bump1StartMonth.ID;
			int nMonth2 = this.Bump2StartMonth.ID;

			// Both dates are in months (see Bump1StartMonth), so 1 year against 12 months counts
			// as equal and is rejected.
			if (bump1 && bump2 && nMonth1>=nMonth2)
			{
				ok = false;
				StandardMsgs.Inform(this, "Check your \"bump up\" settings. The date of the first \"bump\" must preceed the date of the second \"bump\".", "Cannot Create Plan");
			}
			else if (bump1 && wait3 && nMonth1<=3)
			{
				ok = false;
				StandardMsgs.Inform(this, "Check your \"bump up\" settings. The date of the first \"bump\" must be greater than 3 months when employees cannot even take leave for the first 3 months.", "Cannot Create Plan");
			}
			else if (wait3 && !any)
			{
				ok = false;
				StandardMsgs.Inform(this, "Either uncheck \"Employees must wait 3 months\" or check \"When an employee starts\".", "Cannot Create Plan");
			}

			return ok;
		}

		/// <summary>
		/// fte changes only the hours and FTE text. For example, 0.5 gives "20 hrs/wk 0.500 FTE",
		/// while the day count is shown as entered.
		/// </summary>
		public string GetTitle(string defaultTitle, decimal fte)
		{
			decimal days;
			// The earliest checked tier supplies the day count. When no tier is checked, the
			// caller's default title is returned unchanged.
			if (this.chkPrimary0.Checked)
				days = ctlAxNUD.ValueShown(this.nudTarget0);
			else if (this.chkPrimary1.Checked)
				days = ctlAxNUD.ValueShown(this.nudTarget1);
			else if (this.chkPrimary2.Checked)
				days = ctlAxNUD.ValueShown(this.nudTarget2);
			else
				return defaultTitle;

			// With fte 1 this gives "Starts with 5 days annually (40 hrs/wk 1.000 FTE)". Days are
			// rounded to whole numbers for display only.
			return "Starts with " + days.ToString("0") + " days annually (" + (40M*fte).ToString("0") + " hrs/wk " + fte.ToString("0.000") + " FTE)";
		}

		[ReadOnly(true)]public NullableInt StartSeconds
		{
			get
			{
				decimal mult = this.GetMultiplier();
				decimal days = ctlAxNUD.ValueShown(this.nudTarget0);
				// With 5 days credited each calendar month the multiplier is 0.08333333 * 28800,
				// so 5 * 2399.99904 = 11999.99952, which rounds to 12000 seconds per credit.
				decimal seconds = decimal.Round(days * mult, 0);
				// The value is flagged null whenever the box is unchecked, but the seconds are
				// still computed from the spin box.
				return new NullableInt(!this.chkPrimary0.Checked, decimal.ToInt32(seconds));
			}
		}

		/// <summary>
		/// No period multiplier applies here, so the cboPeriod choice does not affect this value.
		/// </summary>
		[ReadOnly(true)]public NullableInt SecondarySeconds
		{
			get
			{
				decimal nhours = ctlAxNUD.ValueShown(this.nudSecondary);
				// Each unit entered becomes 8 hours of seconds, so 2 gives 57600. decimal.ToInt32
				// throws OverflowException if the product exceeds the int range.
				decimal seconds = nhours * 60 * 60 * 8;
				return new NullableInt(!this.chkSecondary.Checked, decimal.ToInt32(seconds));
			}
		}

		/// <summary>
		/// Works like SecondarySeconds, so 2 entered gives 57600.
		/// </summary>
		[ReadOnly(true)]public NullableInt TertiarySeconds
		{
			get
			{
				decimal nhours = ctlAxNUD.ValueShown(this.nudTertiary);
				decimal seconds = nhours * 60 * 60 * 8;
				return new NullableInt(!this.chkTertiary.Checked, decimal.ToInt32(seconds));
			}
		}
	
		/// <summary>
		/// The literal IDs pair with the item order of cboPeriod, so inserting or moving an item
		/// shifts every case after it.
		/// </summary>
		[ReadOnly(true)]public int PeriodID
		{
			get
			{
				switch(this.cboPeriod.SelectedIndex)
				{
					case 0:					return 129040;
					case 1:					return 139280;
					case 3:					return 40962;
					case 4:					return 43010;
					case 5:					return 281088;
					// Index 2 ("each pay period") and an unselected list (-1) both fall through to
					// the payroll period ID passed to Init.
					default:				return this.m_iPayrollPeriodID;
				}
			}
		}

		/// <summary>
		/// Reads the same check box as Requires3Months, so the two always agree.
		/// </summary>
		[ReadOnly(true)]public bool Wait3Months
		{
			get
			{
				return this.chkWait3.Checked;
			}
		}

		/// <summary>
		/// Uses the same multiplier as StartSeconds, so all primary tiers share one accrual period.
		/// For example, 10 days each calendar month gives 23999.9904, which rounds to 24000.
		/// </summary>
		[ReadOnly(true)]public NullableInt Bump1Seconds
		{
			get
			{
				decimal mult = this.GetMultiplier();
				decimal days = ctlAxNUD.ValueShown(this.nudTarget1);
				decimal seconds = decimal.Round(days * mult, 0);
				return new NullableInt(!this.chkPrimary1.Checked, decimal.ToInt32(seconds));
			}
		}

		[ReadOnly(true)]public NullableInt Bump2Seconds
		{
			get
			{
				decimal mult = this.GetMultiplier();
				decimal days = ctlAxNUD.ValueShown(this.nudTarget2);
				decimal seconds = decimal.Round(days * mult, 0);
				return new NullableInt(!this.chkPrimary2.Checked, decimal.ToInt32(seconds));
			}
		}

		/// <summary>
		/// decimal.ToInt32 drops any fraction left in the product.
		/// </summary>
		[ReadOnly(true)]public NullableInt Bump1StartMonth
		{
			get
			{
				// Index 0 is "years", so 2 years becomes 24. Any other selection, including
				// "months", counts as 1 month per unit.
				int mult = this.cboPeriod1.SelectedIndex == 0 ? 12 : 1;
				decimal nperiods = ctlAxNUD.ValueShown(this.nudAfter1);
				return new NullableInt(!this.chkPrimary1.Checked, decimal.ToInt32(nperiods * mult));
			}
		}

		[ReadOnly(true)]public NullableInt Bump2StartMonth
		{
			get
			{
				int mult = this.cboPeriod2.SelectedIndex == 0 ? 12 : 1;
				decimal nperiods = ctlAxNUD.ValueShown(this.nudAfter2);
				return new NullableInt(!this.chkPrimary2.Checked, decimal.ToInt32(nperiods * mult));
			}
		}

        [ReadOnly(true)]
        public bool Requires3Months
        {
            get
            {
                return chkWait3.Checked;
            }
        }

		/// <summary>
		/// Returns the seconds credited per accrual event for each day of yearly entitlement. For
		/// the pay-period case, 288000 payroll seconds give 288000 / 7488000 * 28800 ≈ 1107.69, so
		/// 5 days give 5538 seconds.
		/// </summary>
		private decimal GetMultiplier()
		{
			decimal days;
			// The indexes must stay in step with the item order in cboPeriod and the cases in
			// PeriodID.
			int nperiod = this.cboPeriod.SelectedIndex;
			if (nperiod==0 || nperiod==1)	// calendar month, employment month
			{
				days = 0.08333333M;
			}
			else if (nperiod==2)	// pay period
			{
				days = (decimal)this.m_iPayrollPeriodSeconds / 7488000M;
			}
			else if (nperiod==5)	// actual time worked
			{
				days = 0.0004807692M;
			}
			else
				days = 1.0M;
			// This is 8 hours of 3600 seconds, so a factor of 1 day gives 28800.
			return days * (decimal)8 * 3600M;
		}

		/// <summary>
		/// Must run before the control is used, because it supplies the payroll values read by
		/// PeriodID and GetMultiplier. Returns the bottom of the last visible element so the host
		/// can size itself.
		/// </summary>
		public int Init(string anEmployee, string employees, bool showTips, string title, string primary, string secondary, string tertiary, int payrollPeriodID, int payrollPeriodSeconds, decimal days)
		{
			// These are stored before anything else because PeriodID and GetMultiplier depend on
			// them.
			this.m_iPayrollPeriodID = payrollPeriodID;
			this.m_iPayrollPeriodSeconds = payrollPeriodSeconds;

			this.gbPrimary.Text = title;
			this.chkWait3.Text = employees + " must work 3 months before they can take any " + primary + ".";
			this.chkSecondary.Text = employees + " receive";
			this.chkTertiary.Text = employees + " receive";
			this.chkPrimary0.Text = "When " + anEmployee + " starts, he earns";
			// An empty name hides the panel here, and the layout below then skips it, so its space
			// closes up.
			this.pnlSecondary.Visible = secondary.Length > 0;
			this.pnlTertiary.Visible = tertiary.Length > 0;
			this.lblSecondary.Text = "days of " + secondary + " each year.";
			this.lblTertiary.Text = "days of " + tertiary + " each year.";

			// Index 0 makes "each calendar month" and "years" the defaults. No
			// SelectedIndexChanged handler is wired, so these assignments have no side effects.
			this.cboPeriod.SelectedIndex = 0;
			this.cboPeriod1.SelectedIndex = 0;
			this.cboPeriod2.SelectedIndex = 0;

			this.lnkTip1.Visible = showTips;
			this.lnkTip2.Visible = showTips;

			// Without tips, the primary panel moves up into the space lnkTip1 would have taken.
			if (!showTips)
				this.pnlPrimary.Top = this.lnkTip1.Top;
			
			// adjust vertical locations....
			this.gbPrimary.Height = this.pnlPrimary.Bottom + 8;
			// Panels stack in a fixed order: wait rule, secondary, tertiary, then tip. Hidden
			// panels add no height.
			int bottom = this.gbPrimary.Bottom + 8;
			this.pnlWait3Months.Top = bottom;
			bottom = this.pnlWait3Months.Bottom;
			if (secondary.Length > 0)
			{
				this.pnlSecondary.Top = bottom;
				bottom = this.pnlSecondary.Bottom;
			}
			if (tertiary.Length > 0)
			{
				this.pnlTertiary.Top = bottom;
				bottom = this.pnlTertiary.Bottom;
			}
			if (showTips)
			{
				this.lnkTip2.Top = bottom;
				bottom = this.lnkTip2.Bottom;
			}

			// The bump defaults are the start days plus 5 and plus 10. NumericUpDown throws
			// ArgumentOutOfRangeException if any of these falls outside the spin box Minimum and
			// Maximum.
			this.nudTarget0.Value = days;
			this.nudTarget1.Value = days + 5;
			this.nudTarget2.Value = days + 10;

			// With every panel and tip shown, this is the bottom of lnkTip2. Otherwise it is the
			// bottom of the last panel placed.
			return bottom;
		}

		/// <summary>
		/// Releases the designer container only on an explicit dispose, then lets the base class
		/// free the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.chkPrimary0 = new System.Windows.Forms.CheckBox();
			this.nudTarget0 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.nudAfter1 = new System.Windows.Forms.NumericUpDown();
			this.chkPrimary1 = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.nudTarget1 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.nudTarget2 = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.chkPrimary2 = new System.Windows.Forms.CheckBox();
			this.nudAfter2 = new System.Windows.Forms.NumericUpDown();
			this.gbPrimary = new System.Windows.Forms.GroupBox();
			this.pnlPrimary = new System.Windows.Forms.Panel();
			this.cboPeriod2 = new System.Windows.Forms.ComboBox();
			this.cboPeriod1 = new System.Windows.Forms.ComboBox();
			this.lnkTip1 = new System.Windows.Forms.LinkLabel();
			this.cboPeriod = new System.Windows.Forms.ComboBox();
			this.nudSecondary = new System.Windows.Forms.NumericUpDown();
			this.chkSecondary = new System.Windows.Forms.CheckBox();
			this.lblSecondary = new System.Windows.Forms.Label();
			this.pnlSecondary = new System.Windows.Forms.Panel();
			this.lnkTip2 = new System.Windows.Forms.LinkLabel();
			this.pnlTertiary = new System.Windows.Forms.Panel();
			this.chkTertiary = new System.Windows.Forms.CheckBox();
			this.nudTertiary = new System.Windows.Forms.NumericUpDown();
			this.lblTertiary = new System.Windows.Forms.Label();
			this.pnlWait3Months = new System.Windows.Forms.Panel();
			this.chkWait3 = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.nudTarget0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAfter1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTarget1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTarget2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAfter2)).BeginInit();
			this.gbPrimary.SuspendLayout();
			this.pnlPrimary.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSecondary)).BeginInit();
			this.pnlSecondary.SuspendLayout();
			this.pnlTertiary.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTertiary)).BeginInit();
			this.pnlWait3Months.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkPrimary0
			// 
			this.chkPrimary0.Checked = true;
			this.chkPrimary0.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPrimary0.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPrimary0.Location = new System.Drawing.Point(8, 24);
			this.chkPrimary0.Name = "chkPrimary0";
			this.chkPrimary0.Size = new System.Drawing.Size(208, 20);
			this.chkPrimary0.TabIndex = 0;
			this.chkPrimary0.Text = "When an employee starts, he earns";
			this.chkPrimary0.CheckedChanged += new System.EventHandler(this.chkPrimary0_CheckedChanged);
			// 
			// nudTarget0
			// 
			this.nudTarget0.Location = new System.Drawing.Point(208, 24);
			this.nudTarget0.Name = "nudTarget0";
			this.nudTarget0.Size = new System.Drawing.Size(48, 20);
			this.nudTarget0.TabIndex = 1;
			this.nudTarget0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudTarget0.Value = new System.Decimal(new int[] {
																	 5,
																	 0,
																	 0,
																	 0});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(256, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "days each year, credited";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAfter1
			// 
			this.nudAfter1.Location = new System.Drawing.Point(48, 0);
			this.nudAfter1.Minimum = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.nudAfter1.Name = "nudAfter1";
			this.nudAfter1.Size = new System.Drawing.Size(48, 20);
			this.nudAfter1.TabIndex = 11;
			this.nudAfter1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudAfter1.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			// 
			// chkPrimary1
			// 
			this.chkPrimary1.Checked = true;
			this.chkPrimary1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPrimary1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPrimary1.Name = "chkPrimary1";
			this.chkPrimary1.Size = new System.Drawing.Size(48, 20);
			this.chkPrimary1.TabIndex = 10;
			this.chkPrimary1.Text = "After";
			this.chkPrimary1.CheckedChanged += new System.EventHandler(this.chkPrimary1_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(184, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.TabIndex = 13;
			this.label2.Text = "bump it up to";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudTarget1
			// 
			this.nudTarget1.Location = new System.Drawing.Point(256, 0);
			this.nudTarget1.Name = "nudTarget1";
			this.nudTarget1.Size = new System.Drawing.Size(48, 20);
			this.nudTarget1.TabIndex = 14;
			this.nudTarget1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudTarget1.Value = new System.Decimal(new int[] {
																	 10,
																	 0,
																	 0,
																	 0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(304, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 20);
			this.label3.TabIndex = 15;
			this.label3.Text = "days each year.";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(304, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 20);
			this.label4.TabIndex = 25;
			this.label4.Text = "days each year.";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudTarget2
			// 
			this.nudTarget2.Enabled = false;
			this.nudTarget2.Location = new System.Drawing.Point(256, 24);
			this.nudTarget2.Name = "nudTarget2";
			this.nudTarget2.Size = new System.Drawing.Size(48, 20);
			this.nudTarget2.TabIndex = 24;
			this.nudTarget2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudTarget2.Value = new System.Decimal(new int[] {
																	 15,
																	 0,
																	 0,
																	 0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(184, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 20);
			this.label5.TabIndex = 23;
			this.label5.Text = "bump it up to";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkPrimary2
			// 
			this.chkPrimary2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPrimary2.Location = new System.Drawing.Point(0, 24);
			this.chkPrimary2.Name = "chkPrimary2";
			this.chkPrimary2.Size = new System.Drawing.Size(48, 20);
			this.chkPrimary2.TabIndex = 20;
			this.chkPrimary2.Text = "After";
			this.chkPrimary2.CheckedChanged += new System.EventHandler(this.chkPrimary2_CheckedChanged);
			// 
			// nudAfter2
			// 
			this.nudAfter2.Enabled = false;
			this.nudAfter2.Location = new System.Drawing.Point(48, 24);
			this.nudAfter2.Minimum = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.nudAfter2.Name = "nudAfter2";
			this.nudAfter2.Size = new System.Drawing.Size(48, 20);
			this.nudAfter2.TabIndex = 21;
			this.nudAfter2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudAfter2.Value = new System.Decimal(new int[] {
																	5,
																	0,
																	0,
																	0});
			// 
			// gbPrimary
			// 
			this.gbPrimary.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.pnlPrimary,
																					this.lnkTip1,
																					this.nudTarget0,
																					this.label1,
																					this.chkPrimary0,
																					this.cboPeriod});
			this.gbPrimary.Name = "gbPrimary";
			this.gbPrimary.Size = new System.Drawing.Size(568, 128);
			this.gbPrimary.TabIndex = 0;
			this.gbPrimary.TabStop = false;
			this.gbPrimary.Text = "Vacation";
			// 
			// pnlPrimary
			// 
			this.pnlPrimary.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.chkPrimary1,
																					 this.nudAfter2,
																					 this.label5,
																					 this.nudAfter1,
																					 this.label3,
																					 this.label4,
																					 this.nudTarget1,
																					 this.chkPrimary2,
																					 this.nudTarget2,
																					 this.cboPeriod2,
																					 this.label2,
																					 this.cboPeriod1});
			this.pnlPrimary.Location = new System.Drawing.Point(8, 72);
			this.pnlPrimary.Name = "pnlPrimary";
			this.pnlPrimary.Size = new System.Drawing.Size(408, 48);
			this.pnlPrimary.TabIndex = 26;
			// 
			// cboPeriod2
			// 
			this.cboPeriod2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPeriod2.Enabled = false;
			this.cboPeriod2.Items.AddRange(new object[] {
															"years",
															"months"});
			this.cboPeriod2.Location = new System.Drawing.Point(96, 24);
			this.cboPeriod2.Name = "cboPeriod2";
			this.cboPeriod2.Size = new System.Drawing.Size(88, 21);
			this.cboPeriod2.TabIndex = 22;
			// 
			// cboPeriod1
			// 
			this.cboPeriod1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPeriod1.Items.AddRange(new object[] {
															"years",
															"months"});
			this.cboPeriod1.Location = new System.Drawing.Point(96, 0);
			this.cboPeriod1.Name = "cboPeriod1";
			this.cboPeriod1.Size = new System.Drawing.Size(88, 21);
			this.cboPeriod1.TabIndex = 12;
			// 
			// lnkTip1
			// 
			this.lnkTip1.Location = new System.Drawing.Point(280, 48);
			this.lnkTip1.Name = "lnkTip1";
			this.lnkTip1.Size = new System.Drawing.Size(280, 16);
			this.lnkTip1.TabIndex = 5;
			this.lnkTip1.TabStop = true;
			this.lnkTip1.Text = "What does \"credited each calendar month\" mean?";
			this.lnkTip1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lnkTip1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTip1_LinkClicked);
			// 
			// cboPeriod
			// 
			this.cboPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPeriod.Items.AddRange(new object[] {
														   "each calendar month",
														   "each month of employment",
														   "each pay period",
														   "beginning of operational year",
														   "beginning of administrative year",
														   "in proportion to time worked"});
			this.cboPeriod.Location = new System.Drawing.Point(384, 24);
			this.cboPeriod.Name = "cboPeriod";
			this.cboPeriod.Size = new System.Drawing.Size(176, 21);
			this.cboPeriod.TabIndex = 3;
			// 
			// nudSecondary
			// 
			this.nudSecondary.Location = new System.Drawing.Point(120, 0);
			this.nudSecondary.Name = "nudSecondary";
			this.nudSecondary.Size = new System.Drawing.Size(48, 20);
			this.nudSecondary.TabIndex = 10;
			this.nudSecondary.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudSecondary.Value = new System.Decimal(new int[] {
																	   2,
																	   0,
																	   0,
																	   0});
			// 
			// chkSecondary
			// 
			this.chkSecondary.Checked = true;
			this.chkSecondary.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSecondary.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSecondary.Name = "chkSecondary";
			this.chkSecondary.Size = new System.Drawing.Size(120, 20);
			this.chkSecondary.TabIndex = 5;
			this.chkSecondary.Text = "Employees receive";
			this.chkSecondary.CheckedChanged += new System.EventHandler(this.chkSecondary_CheckedChanged);
			// 
			// lblSecondary
			// 
			this.lblSecondary.Location = new System.Drawing.Point(168, 0);
			this.lblSecondary.Name = "lblSecondary";
			this.lblSecondary.Size = new System.Drawing.Size(344, 20);
			this.lblSecondary.TabIndex = 15;
			this.lblSecondary.Text = "days of sick leave each year.";
			this.lblSecondary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlSecondary
			// 
			this.pnlSecondary.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.chkSecondary,
																					   this.nudSecondary,
																					   this.lblSecondary});
			this.pnlSecondary.Location = new System.Drawing.Point(0, 168);
			this.pnlSecondary.Name = "pnlSecondary";
			this.pnlSecondary.Size = new System.Drawing.Size(512, 24);
			this.pnlSecondary.TabIndex = 10;
			// 
			// lnkTip2
			// 
			this.lnkTip2.Location = new System.Drawing.Point(88, 232);
			this.lnkTip2.Name = "lnkTip2";
			this.lnkTip2.Size = new System.Drawing.Size(424, 24);
			this.lnkTip2.TabIndex = 30;
			this.lnkTip2.TabStop = true;
			this.lnkTip2.Text = "What should I do if this does not accurately describe how we accrue leave? ";
			this.lnkTip2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lnkTip2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTip2_LinkClicked);
			// 
			// pnlTertiary
			// 
			this.pnlTertiary.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.chkTertiary,
																					  this.nudTertiary,
																					  this.lblTertiary});
			this.pnlTertiary.Location = new System.Drawing.Point(0, 200);
			this.pnlTertiary.Name = "pnlTertiary";
			this.pnlTertiary.Size = new System.Drawing.Size(512, 24);
			this.pnlTertiary.TabIndex = 20;
			// 
			// chkTertiary
			// 
			this.chkTertiary.Checked = true;
			this.chkTertiary.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkTertiary.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkTertiary.Name = "chkTertiary";
			this.chkTertiary.Size = new System.Drawing.Size(120, 20);
			this.chkTertiary.TabIndex = 5;
			this.chkTertiary.Text = "Employees receive";
			this.chkTertiary.CheckedChanged += new System.EventHandler(this.chkTertiary_CheckedChanged);
			// 
			// nudTertiary
			// 
			this.nudTertiary.Location = new System.Drawing.Point(120, 0);
			this.nudTertiary.Name = "nudTertiary";
			this.nudTertiary.Size = new System.Drawing.Size(48, 20);
			this.nudTertiary.TabIndex = 10;
			this.nudTertiary.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudTertiary.Value = new System.Decimal(new int[] {
																	  2,
																	  0,
																	  0,
																	  0});
			// 
			// lblTertiary
			// 
			this.lblTertiary.Location = new System.Drawing.Point(168, 0);
			this.lblTertiary.Name = "lblTertiary";
			this.lblTertiary.Size = new System.Drawing.Size(344, 20);
			this.lblTertiary.TabIndex = 15;
			this.lblTertiary.Text = "days of personal leave each year.";
			this.lblTertiary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlWait3Months
			// 
			this.pnlWait3Months.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.chkWait3});
			this.pnlWait3Months.Location = new System.Drawing.Point(0, 136);
			this.pnlWait3Months.Name = "pnlWait3Months";
			this.pnlWait3Months.Size = new System.Drawing.Size(512, 24);
			this.pnlWait3Months.TabIndex = 5;
			// 
			// chkWait3
			// 
			this.chkWait3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkWait3.Name = "chkWait3";
			this.chkWait3.Size = new System.Drawing.Size(480, 24);
			this.chkWait3.TabIndex = 0;
			this.chkWait3.Text = "Employees must work 3 months before they can take any vacation.";
			// 
			// ctlLeavePlanInterview
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlWait3Months,
																		  this.pnlTertiary,
																		  this.lnkTip2,
																		  this.pnlSecondary,
																		  this.gbPrimary});
			this.Name = "ctlLeavePlanInterview";
			this.Size = new System.Drawing.Size(640, 256);
			((System.ComponentModel.ISupportInitialize)(this.nudTarget0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAfter1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTarget1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTarget2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAfter2)).EndInit();
			this.gbPrimary.ResumeLayout(false);
			this.pnlPrimary.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSecondary)).EndInit();
			this.pnlSecondary.ResumeLayout(false);
			this.pnlTertiary.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTertiary)).EndInit();
			this.pnlWait3Months.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only the enabled state changes. The spin box value is kept and StartSeconds still reads
		/// it.
		/// </summary>
		private void chkPrimary0_CheckedChanged(object sender, System.EventArgs e)
		{
			this.nudTarget0.Enabled = this.chkPrimary0.Checked;
		}

		/// <summary>
		/// All three inputs of the first bump follow its box together.
		/// </summary>
		private void chkPrimary1_CheckedChanged(object sender, System.EventArgs e)
		{
			this.nudAfter1.Enabled = this.chkPrimary1.Checked;
			this.cboPeriod1.Enabled = this.chkPrimary1.Checked;
			this.nudTarget1.Enabled = this.chkPrimary1.Checked;
		}

		/// <summary>
		/// The designer starts chkPrimary2 unchecked with nudAfter2, cboPeriod2 and nudTarget2
		/// already disabled. This matches the state the handler would set, even though it has not
		/// fired yet.
		/// </summary>
		private void chkPrimary2_CheckedChanged(object sender, System.EventArgs e)
		{
			this.nudAfter2.Enabled = this.chkPrimary2.Checked;
			this.cboPeriod2.Enabled = this.chkPrimary2.Checked;
			this.nudTarget2.Enabled = this.chkPrimary2.Checked;
		}

		/// <summary>
		/// The value stays readable while disabled, and SecondarySeconds returns it flagged null.
		/// </summary>
		private void chkSecondary_CheckedChanged(object sender, System.EventArgs e)
		{
			this.nudSecondary.Enabled = this.chkSecondary.Checked;
		}

		private void chkTertiary_CheckedChanged(object sender, System.EventArgs e)
		{
			this.nudTertiary.Enabled = this.chkTertiary.Checked;
		}
	
		/// <summary>
		/// Only shows guidance and changes nothing on the control. Init hides the link when
		/// showTips is false.
		/// </summary>
		private void lnkTip2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			StandardMsgs.Inform(this, "Fill in the form and get as close as you can to your leave policy. You can tweak leave accrual during the next step.", "Get As Close As You Can");
		}

		/// <summary>
		/// The worked figure in this message assumes monthly crediting, while other cboPeriod
		/// choices credit differently.
		/// </summary>
		private void lnkTip1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			StandardMsgs.Inform(this, "A full time employee may earn 5 days of leave each year, but exactly when does he earn it? If you credit leave each calendar month then that employee would earn 3.33 hours (5 days x 8 hrs per day / 12 months per year) on Jan 31, Feb 28, Mar 31, ect.", "Crediting Leave Each Calendar Month");
		}
	}
}
