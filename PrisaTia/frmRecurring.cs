/*
 * Shows a modal dialog where the user picks a daily, weekly, monthly or annual repeat pattern and
 * a date range, then turns those choices into a RecurringTask. The period radio buttons bring one
 * group box into view, and each option radio enables only the inputs that belong to it. The OK
 * click checks the active option's fields, and only a passing check sets OK and closes the dialog.
 * The caller sets the range through ShowDialog, reads DialogResult when it returns, and then calls
 * GetSelected, which reads the controls again. ctlPeriod holds the date range, and Start and Stop
 * pass through it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia {
	/// <summary>
	/// Dialog that edits a task's repeat pattern and date range and returns it through GetSelected.
	/// </summary>
	public class frmRecurring : Form {
		
		/// <summary>
		/// Exposes the weekday picker used by the monthly "ordinal day of every X months" option.
		/// </summary>
		public ctlSelectDay GetDay {
			get {
				return ctlSelectDay2;
			}
		}
		
		public bool Dirty = false;
	    private System.ComponentModel.Container components = null;
		/// <summary>
		/// The designer defaults select Daily with "Every weekday", the monthly day-X option, the
		/// annual month option and Monday.
		/// </summary>
		public frmRecurring() {
			InitializeComponent();
		}
		/// <summary>
		/// Releases the designer's component container before the base form disposes its controls.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Overloads Form.ShowDialog and returns nothing. The dates are written into ctlPeriod
		/// before the form is shown, so the picker opens on them, and the call blocks until the
		/// dialog closes.
		/// </summary>
		public void ShowDialog(IWin32Window owner, string caption, DateTime start, DateTime stop) {
			Start = start;
			Stop = stop;
			Text = caption;
			// Preset Cancel so that closing by the window frame or Cancel reports Cancel. The
			// caller reads DialogResult afterwards, because this overload returns nothing.
			DialogResult = DialogResult.Cancel;
			base.ShowDialog(owner);
		}
		public DateTime Start {
			// Only the date part is kept, so any time of day passed in is dropped.
			get { return ctlPeriod.Start.Date; }
			set { ctlPeriod.Start = new NullableDate(value); }
		}
		public DateTime Stop {
			get { return ctlPeriod.Stop.Date; }
			set { ctlPeriod.Stop = new NullableDate(value); }
		}
		/// <summary>
		/// Packs the checked weekdays into a bit mask: Sunday is 1, Monday 2, up to Saturday 64.
		/// For example, Monday and Friday give 2 | 32 = 34. The result is 0 when no box is checked,
		/// which the weekly check rejects.
		/// </summary>
		private int CheckedDays() {
			int days = 0;
			if (chkSunday.Checked) 
				days |= 1;
			if (chkMonday.Checked)
				days |= 2;
			if (chkTuesday.Checked)
				days |= 4;
			if (chkWednesday.Checked)
				days |= 8;
			if (chkThursday.Checked)
				days |= 16;
			if (chkFriday.Checked)
				days |= 32;
			if (chkSaturday.Checked)
				days |= 64;
			return days;
		}
		/// <summary>
		/// Builds the recurrence for the selected period kind, or returns null when no kind is
		/// checked. It converts every text box of that kind, including disabled ones; a box that
		/// holds no number gives 0. Their designer default is "1".
		/// </summary>
		public RecurringTask GetSelected() {
			// The four period radios share groupBox1, so at most one is checked and the branches
			// are tried in order.
			if (radDaily.Checked) {
				var recurringTaskDaily = new RecurringTaskDaily();
				// Exactly one of these two flags is true because both radios sit in gbDaily. The
				// day count is still converted when "Every weekday" is chosen.
				recurringTaskDaily.EveryWeekDay = radEveryWeekday.Checked;
				recurringTaskDaily.EveryXDays = radEvery.Checked;
				recurringTaskDaily.EveryXValueDays = ToIntOrZero(txtEveryXDays.Text);
				recurringTaskDaily.RangeStart = Start;
				recurringTaskDaily.RangeStop = Stop;
				return recurringTaskDaily;
			}
			else if (radWeekly.Checked) {
				var recurringTaskWeekly = new RecurringTaskWeekly();
				// Convert.ToInt32 throws on text that is not a number. After a successful OK, this
				// text has passed the weeks check, which needs a number above 0.
				recurringTaskWeekly.EveryXWeeksValue = Convert.ToInt32(txtEveryXWeeks.Text);
				recurringTaskWeekly.Days = CheckedDays();
				// The same value the Start and Stop properties give, read straight from ctlPeriod.
				recurringTaskWeekly.RangeStart = ctlPeriod.Start.Date;
				recurringTaskWeekly.RangeStop = ctlPeriod.Stop.Date;
				return recurringTaskWeekly;
			}
			else if (radMonthly.Checked) {
				var recurringTaskMonthly = new RecurringTaskMonthly();
				// The values of all three monthly options are copied, and these flags tell which
				// one applies.
				recurringTaskMonthly.DayXOfEveryXMonths = radMonthly1.Checked;
				recurringTaskMonthly.DayXAndXOfEveryMonth = radMonthly2.Checked;
				recurringTaskMonthly.OrdinalDayOfEveryXMonths = radMonthly3.Checked;
				recurringTaskMonthly.DayXValueOfEveryXMonths = ToIntOrZero(txtDayX.Text);
				recurringTaskMonthly.DayXOfEveryXValueMonths = ToIntOrZero(txtEveryXMonths.Text);
				recurringTaskMonthly.DayXValueAndXOfEveryMonth = ToIntOrZero(txtDay1.Text);
				recurringTaskMonthly.DayXAndXValueOfEveryMonth = ToIntOrZero(txtDay2.Text);
				// Both values come from drop-down lists, so they need no conversion.
				recurringTaskMonthly.OrdinalValueDayOfEveryXMonths = ctlSelectOrdinal2.SelectedInt;
				recurringTaskMonthly.OrdinalDayValueOfEveryXMonths = ctlSelectDay2.SelectedInt;
				recurringTaskMonthly.OrdinalDayOfEveryXValueMonths = ToIntOrZero(txtEveryXMonths2.Text);
				recurringTaskMonthly.RangeStart = ctlPeriod.Start.Date;
				recurringTaskMonthly.RangeStop = ctlPeriod.Stop.Date;
				return recurringTaskMonthly;
			}
			else if (radAnnually.Checked) {
				var recurringTaskAnnually = new RecurringTaskAnnually();
				// The two annual flags come from radios in one group box, so only one is true.
				recurringTaskAnnually.EveryMonthX = radAnnually1.Checked;
				recurringTaskAnnually.EveryOrdinalDayOfEveryMonth = radAnnually2.Checked;
				recurringTaskAnnually.EveryMonthXValue = ctlSelectMonth1.SelectedInt;
				recurringTaskAnnually.EveryMonthValueX = ToIntOrZero(txtDay3.Text);
				recurringTaskAnnually.EveryOrdinalValueDayOfEveryMonth = ctlSelectOrdinal1.SelectedInt;
				recurringTaskAnnually.EveryOrdinalDayValueOfEveryMonth = ctlSelectDay1.SelectedInt;
				recurringTaskAnnually.EveryOrdinalDayOfEveryMonthValue = ctlSelectMonth2.SelectedInt;
				recurringTaskAnnually.RangeStart = ctlPeriod.Start.Date;
				recurringTaskAnnually.RangeStop = ctlPeriod.Stop.Date;
				return recurringTaskAnnually;
			}
			return null;
		}
		/// <summary>
		/// Swallows every key except the digits and backspace, because Handled = true discards the
		/// key press.
		/// </summary>
		private void IgnoreNonNumeric(object sender, KeyPressEventArgs e) {
			e.Handled = (e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b';
		}
		/// <summary>
		/// Returns 0 for text that is not a number, which the range checks in btnOk_Click reject.
		/// </summary>
		private int ToIntOrZero(string text) {
			int val;
			// TryParse fails on empty text and on values beyond int's range. For example, "12"
			// gives 12, while "" and "99999999999" both give 0.
			return int.TryParse(text, out val) ? val : 0;
		}
		/// <summary>
		/// Setting Checked to true here happens before the CheckedChanged handlers are attached, so
		/// no handler runs during setup. For that reason, the Enabled flags of the option inputs
		/// are set by hand to match the checked defaults. Only gbDaily starts visible, and the
		/// other boxes are placed below the 216-pixel client height.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbAnnually = new System.Windows.Forms.GroupBox();
			this.ctlSelectMonth2 = new PrisaTia.ctlSelectMonth();
			this.ctlSelectDay1 = new PrisaTia.ctlSelectDay();
			this.ctlSelectOrdinal1 = new PrisaTia.ctlSelectOrdinal();
			this.ctlSelectMonth1 = new PrisaTia.ctlSelectMonth();
			this.txtDay3 = new System.Windows.Forms.TextBox();
			this.radAnnually1 = new System.Windows.Forms.RadioButton();
			this.label7 = new System.Windows.Forms.Label();
			this.radAnnually2 = new System.Windows.Forms.RadioButton();
			this.gbMonthly = new System.Windows.Forms.GroupBox();
			this.ctlSelectOrdinal2 = new PrisaTia.ctlSelectOrdinal();
			this.ctlSelectDay2 = new PrisaTia.ctlSelectDay();
			this.label11 = new System.Windows.Forms.Label();
			this.txtDay1 = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.txtDay2 = new System.Windows.Forms.TextBox();
			this.radMonthly2 = new System.Windows.Forms.RadioButton();
			this.label9 = new System.Windows.Forms.Label();
			this.txtEveryXMonths2 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.radMonthly3 = new System.Windows.Forms.RadioButton();
			this.label5 = new System.Windows.Forms.Label();
			this.txtEveryXMonths = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtDayX = new System.Windows.Forms.TextBox();
			this.radMonthly1 = new System.Windows.Forms.RadioButton();
			this.gbWeekly = new System.Windows.Forms.GroupBox();
			this.chkSaturday = new System.Windows.Forms.CheckBox();
			this.chkFriday = new System.Windows.Forms.CheckBox();
			this.chkThursday = new System.Windows.Forms.CheckBox();
			this.chkWednesday = new System.Windows.Forms.CheckBox();
			this.chkTuesday = new System.Windows.Forms.CheckBox();
			this.chkMonday = new System.Windows.Forms.CheckBox();
			this.chkSunday = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtEveryXWeeks = new System.Windows.Forms.TextBox();
			this.gbDaily = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtEveryXDays = new System.Windows.Forms.TextBox();
			this.radEvery = new System.Windows.Forms.RadioButton();
			this.radEveryWeekday = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radMonthly = new System.Windows.Forms.RadioButton();
			this.radAnnually = new System.Windows.Forms.RadioButton();
			this.radWeekly = new System.Windows.Forms.RadioButton();
			this.radDaily = new System.Windows.Forms.RadioButton();
			this.ctlPeriod = new PrisaTia.ctlAxPeriod();
			this.label6 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.gbAnnually.SuspendLayout();
			this.gbMonthly.SuspendLayout();
			this.gbWeekly.SuspendLayout();
			this.gbDaily.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbAnnually
			// 
			this.gbAnnually.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.ctlSelectMonth2,
																					 this.ctlSelectDay1,
																					 this.ctlSelectOrdinal1,
																					 this.ctlSelectMonth1,
																					 this.txtDay3,
																					 this.radAnnually1,
																					 this.label7,
																					 this.radAnnually2});
			this.gbAnnually.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbAnnually.Location = new System.Drawing.Point(0, 612);
			this.gbAnnually.Name = "gbAnnually";
			this.gbAnnually.Size = new System.Drawing.Size(400, 128);
			this.gbAnnually.TabIndex = 60;
			this.gbAnnually.TabStop = false;
			this.gbAnnually.Text = "Annual Recurrence";
			this.gbAnnually.Visible = false;
			// 
			// ctlSelectMonth2
			// 
			this.ctlSelectMonth2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectMonth2.Enabled = false;
			this.ctlSelectMonth2.Location = new System.Drawing.Point(200, 56);
			this.ctlSelectMonth2.MaxDropDownItems = 8;
			this.ctlSelectMonth2.Name = "ctlSelectMonth2";
			this.ctlSelectMonth2.Size = new System.Drawing.Size(72, 28);
			this.ctlSelectMonth2.TabIndex = 69;
			// 
			// ctlSelectDay1
			// 
			this.ctlSelectDay1.DayOfWeek = System.DayOfWeek.Monday;
			this.ctlSelectDay1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectDay1.Enabled = false;
			this.ctlSelectDay1.Location = new System.Drawing.Point(80, 56);
			this.ctlSelectDay1.MaxDropDownItems = 8;
			this.ctlSelectDay1.Name = "ctlSelectDay1";
			this.ctlSelectDay1.Size = new System.Drawing.Size(72, 28);
			this.ctlSelectDay1.TabIndex = 67;
			// 
			// ctlSelectOrdinal1
			// 
			this.ctlSelectOrdinal1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectOrdinal1.Enabled = false;
			this.ctlSelectOrdinal1.Location = new System.Drawing.Point(24, 56);
			this.ctlSelectOrdinal1.MaxDropDownItems = 8;
			this.ctlSelectOrdinal1.Name = "ctlSelectOrdinal1";
			this.ctlSelectOrdinal1.Ordinals = 5;
			this.ctlSelectOrdinal1.Size = new System.Drawing.Size(60, 28);
			this.ctlSelectOrdinal1.TabIndex = 66;
			// 
			// ctlSelectMonth1
			// 
			this.ctlSelectMonth1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectMonth1.Location = new System.Drawing.Point(64, 24);
			this.ctlSelectMonth1.MaxDropDownItems = 8;
			this.ctlSelectMonth1.Name = "ctlSelectMonth1";
			this.ctlSelectMonth1.Size = new System.Drawing.Size(124, 24);
			this.ctlSelectMonth1.TabIndex = 62;
			// 
			// txtDay3
			// 
			this.txtDay3.Location = new System.Drawing.Point(192, 24);
			this.txtDay3.Name = "txtDay3";
			this.txtDay3.Size = new System.Drawing.Size(32, 20);
			this.txtDay3.TabIndex = 63;
			this.txtDay3.Text = "1";
			this.txtDay3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// radAnnually1
			// 
			this.radAnnually1.Checked = true;
			this.radAnnually1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAnnually1.Location = new System.Drawing.Point(8, 24);
			this.radAnnually1.Name = "radAnnually1";
			this.radAnnually1.Size = new System.Drawing.Size(56, 20);
			this.radAnnually1.TabIndex = 61;
			this.radAnnually1.TabStop = true;
			this.radAnnually1.Text = "Every ";
			this.radAnnually1.CheckedChanged += new System.EventHandler(this.radAnnually1_CheckedChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(152, 56);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(48, 20);
			this.label7.TabIndex = 68;
			this.label7.Text = "of every";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radAnnually2
			// 
			this.radAnnually2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAnnually2.Location = new System.Drawing.Point(8, 56);
			this.radAnnually2.Name = "radAnnually2";
			this.radAnnually2.Size = new System.Drawing.Size(16, 20);
			this.radAnnually2.TabIndex = 65;
			this.radAnnually2.CheckedChanged += new System.EventHandler(this.radAnnually2_CheckedChanged);
			// 
			// gbMonthly
			// 
			this.gbMonthly.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlSelectOrdinal2,
																					this.ctlSelectDay2,
																					this.label11,
																					this.txtDay1,
																					this.label12,
																					this.txtDay2,
																					this.radMonthly2,
																					this.label9,
																					this.txtEveryXMonths2,
																					this.label10,
																					this.radMonthly3,
																					this.label5,
																					this.txtEveryXMonths,
																					this.label4,
																					this.txtDayX,
																					this.radMonthly1});
			this.gbMonthly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbMonthly.Location = new System.Drawing.Point(0, 444);
			this.gbMonthly.Name = "gbMonthly";
			this.gbMonthly.Size = new System.Drawing.Size(400, 128);
			this.gbMonthly.TabIndex = 40;
			this.gbMonthly.TabStop = false;
			this.gbMonthly.Text = "Monthly Recurrence";
			this.gbMonthly.Visible = false;
			// 
			// ctlSelectOrdinal2
			// 
			this.ctlSelectOrdinal2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectOrdinal2.Enabled = false;
			this.ctlSelectOrdinal2.Location = new System.Drawing.Point(26, 88);
			this.ctlSelectOrdinal2.MaxDropDownItems = 8;
			this.ctlSelectOrdinal2.Name = "ctlSelectOrdinal2";
			this.ctlSelectOrdinal2.Ordinals = 5;
			this.ctlSelectOrdinal2.Size = new System.Drawing.Size(68, 28);
			this.ctlSelectOrdinal2.TabIndex = 52;
			// 
			// ctlSelectDay2
			// 
			this.ctlSelectDay2.DayOfWeek = System.DayOfWeek.Monday;
			this.ctlSelectDay2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectDay2.Enabled = false;
			this.ctlSelectDay2.Location = new System.Drawing.Point(96, 88);
			this.ctlSelectDay2.MaxDropDownItems = 8;
			this.ctlSelectDay2.Name = "ctlSelectDay2";
			this.ctlSelectDay2.Size = new System.Drawing.Size(100, 28);
			this.ctlSelectDay2.TabIndex = 53;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(88, 56);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(32, 20);
			this.label11.TabIndex = 48;
			this.label11.Text = "and";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtDay1
			// 
			this.txtDay1.Enabled = false;
			this.txtDay1.Location = new System.Drawing.Point(56, 56);
			this.txtDay1.Name = "txtDay1";
			this.txtDay1.Size = new System.Drawing.Size(32, 20);
			this.txtDay1.TabIndex = 47;
			this.txtDay1.Text = "1";
			this.txtDay1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(152, 56);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 20);
			this.label12.TabIndex = 50;
			this.label12.Text = "of every month";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDay2
			// 
			this.txtDay2.Enabled = false;
			this.txtDay2.Location = new System.Drawing.Point(120, 56);
			this.txtDay2.Name = "txtDay2";
			this.txtDay2.Size = new System.Drawing.Size(32, 20);
			this.txtDay2.TabIndex = 49;
			this.txtDay2.Text = "1";
			this.txtDay2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// radMonthly2
			// 
			this.radMonthly2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radMonthly2.Location = new System.Drawing.Point(8, 56);
			this.radMonthly2.Name = "radMonthly2";
			this.radMonthly2.Size = new System.Drawing.Size(48, 20);
			this.radMonthly2.TabIndex = 46;
			this.radMonthly2.Text = "Days";
			this.radMonthly2.CheckedChanged += new System.EventHandler(this.radMonthly2_CheckedChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(280, 88);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 20);
			this.label9.TabIndex = 56;
			this.label9.Text = "month(s)";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEveryXMonths2
			// 
			this.txtEveryXMonths2.Enabled = false;
			this.txtEveryXMonths2.Location = new System.Drawing.Point(248, 88);
			this.txtEveryXMonths2.Name = "txtEveryXMonths2";
			this.txtEveryXMonths2.Size = new System.Drawing.Size(32, 20);
			this.txtEveryXMonths2.TabIndex = 55;
			this.txtEveryXMonths2.Text = "1";
			this.txtEveryXMonths2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(200, 88);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(48, 20);
			this.label10.TabIndex = 54;
			this.label10.Text = "of every";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radMonthly3
			// 
			this.radMonthly3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radMonthly3.Location = new System.Drawing.Point(8, 88);
			this.radMonthly3.Name = "radMonthly3";
			this.radMonthly3.Size = new System.Drawing.Size(20, 20);
			this.radMonthly3.TabIndex = 51;
			this.radMonthly3.CheckedChanged += new System.EventHandler(this.radMonthly3_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(168, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(60, 20);
			this.label5.TabIndex = 45;
			this.label5.Text = "month(s)";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEveryXMonths
			// 
			this.txtEveryXMonths.Location = new System.Drawing.Point(136, 24);
			this.txtEveryXMonths.Name = "txtEveryXMonths";
			this.txtEveryXMonths.Size = new System.Drawing.Size(32, 20);
			this.txtEveryXMonths.TabIndex = 44;
			this.txtEveryXMonths.Text = "1";
			this.txtEveryXMonths.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(88, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 20);
			this.label4.TabIndex = 43;
			this.label4.Text = "of every";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDayX
			// 
			this.txtDayX.Location = new System.Drawing.Point(56, 24);
			this.txtDayX.Name = "txtDayX";
			this.txtDayX.Size = new System.Drawing.Size(32, 20);
			this.txtDayX.TabIndex = 42;
			this.txtDayX.Text = "1";
			this.txtDayX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// radMonthly1
			// 
			this.radMonthly1.Checked = true;
			this.radMonthly1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radMonthly1.Location = new System.Drawing.Point(8, 24);
			this.radMonthly1.Name = "radMonthly1";
			this.radMonthly1.Size = new System.Drawing.Size(48, 20);
			this.radMonthly1.TabIndex = 41;
			this.radMonthly1.TabStop = true;
			this.radMonthly1.Text = "Day";
			this.radMonthly1.CheckedChanged += new System.EventHandler(this.radMonthly1_CheckedChanged);
			// 
			// gbWeekly
			// 
			this.gbWeekly.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.chkSaturday,
																				   this.chkFriday,
																				   this.chkThursday,
																				   this.chkWednesday,
																				   this.chkTuesday,
																				   this.chkMonday,
																				   this.chkSunday,
																				   this.label3,
																				   this.label2,
																				   this.txtEveryXWeeks});
			this.gbWeekly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbWeekly.Location = new System.Drawing.Point(0, 256);
			this.gbWeekly.Name = "gbWeekly";
			this.gbWeekly.Size = new System.Drawing.Size(400, 128);
			this.gbWeekly.TabIndex = 20;
			this.gbWeekly.TabStop = false;
			this.gbWeekly.Text = "Weekly Recurrence";
			this.gbWeekly.Visible = false;
			// 
			// chkSaturday
			// 
			this.chkSaturday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSaturday.Location = new System.Drawing.Point(112, 88);
			this.chkSaturday.Name = "chkSaturday";
			this.chkSaturday.Size = new System.Drawing.Size(96, 24);
			this.chkSaturday.TabIndex = 29;
			this.chkSaturday.Text = "Saturday";
			// 
			// chkFriday
			// 
			this.chkFriday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkFriday.Location = new System.Drawing.Point(8, 88);
			this.chkFriday.Name = "chkFriday";
			this.chkFriday.Size = new System.Drawing.Size(96, 24);
			this.chkFriday.TabIndex = 28;
			this.chkFriday.Text = "Friday";
			// 
			// chkThursday
			// 
			this.chkThursday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkThursday.Location = new System.Drawing.Point(320, 64);
			this.chkThursday.Name = "chkThursday";
			this.chkThursday.Size = new System.Drawing.Size(72, 24);
			this.chkThursday.TabIndex = 27;
			this.chkThursday.Text = "Thursday";
			// 
			// chkWednesday
			// 
			this.chkWednesday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkWednesday.Location = new System.Drawing.Point(216, 64);
			this.chkWednesday.Name = "chkWednesday";
			this.chkWednesday.Size = new System.Drawing.Size(96, 24);
			this.chkWednesday.TabIndex = 26;
			this.chkWednesday.Text = "Wednesday";
			// 
			// chkTuesday
			// 
			this.chkTuesday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkTuesday.Location = new System.Drawing.Point(112, 64);
			this.chkTuesday.Name = "chkTuesday";
			this.chkTuesday.Size = new System.Drawing.Size(96, 24);
			this.chkTuesday.TabIndex = 25;
			this.chkTuesday.Text = "Tuesday";
			// 
			// chkMonday
			// 
			this.chkMonday.Checked = true;
			this.chkMonday.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMonday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkMonday.Location = new System.Drawing.Point(8, 64);
			this.chkMonday.Name = "chkMonday";
			this.chkMonday.Size = new System.Drawing.Size(96, 24);
			this.chkMonday.TabIndex = 24;
			this.chkMonday.Text = "Monday";
			// 
			// chkSunday
			// 
			this.chkSunday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSunday.Location = new System.Drawing.Point(216, 88);
			this.chkSunday.Name = "chkSunday";
			this.chkSunday.Size = new System.Drawing.Size(96, 24);
			this.chkSunday.TabIndex = 30;
			this.chkSunday.Text = "Sunday";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.TabIndex = 21;
			this.label3.Text = "Every";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(112, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 20);
			this.label2.TabIndex = 23;
			this.label2.Text = "week(s)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEveryXWeeks
			// 
			this.txtEveryXWeeks.Location = new System.Drawing.Point(80, 24);
			this.txtEveryXWeeks.Name = "txtEveryXWeeks";
			this.txtEveryXWeeks.Size = new System.Drawing.Size(32, 20);
			this.txtEveryXWeeks.TabIndex = 22;
			this.txtEveryXWeeks.Text = "1";
			this.txtEveryXWeeks.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// gbDaily
			// 
			this.gbDaily.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.label1,
																				  this.txtEveryXDays,
																				  this.radEvery,
																				  this.radEveryWeekday});
			this.gbDaily.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbDaily.Location = new System.Drawing.Point(104, 48);
			this.gbDaily.Name = "gbDaily";
			this.gbDaily.Size = new System.Drawing.Size(400, 128);
			this.gbDaily.TabIndex = 7;
			this.gbDaily.TabStop = false;
			this.gbDaily.Text = "Daily Recurrence";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(108, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 20);
			this.label1.TabIndex = 11;
			this.label1.Text = "day(s)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEveryXDays
			// 
			this.txtEveryXDays.Enabled = false;
			this.txtEveryXDays.Location = new System.Drawing.Point(76, 64);
			this.txtEveryXDays.Name = "txtEveryXDays";
			this.txtEveryXDays.Size = new System.Drawing.Size(32, 20);
			this.txtEveryXDays.TabIndex = 10;
			this.txtEveryXDays.Text = "1";
			this.txtEveryXDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IgnoreNonNumeric);
			// 
			// radEvery
			// 
			this.radEvery.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEvery.Location = new System.Drawing.Point(8, 64);
			this.radEvery.Name = "radEvery";
			this.radEvery.Size = new System.Drawing.Size(68, 20);
			this.radEvery.TabIndex = 9;
			this.radEvery.Text = "Every ";
			this.radEvery.CheckedChanged += new System.EventHandler(this.radEvery_CheckedChanged);
			// 
			// radEveryWeekday
			// 
			this.radEveryWeekday.Checked = true;
			this.radEveryWeekday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEveryWeekday.Location = new System.Drawing.Point(8, 32);
			this.radEveryWeekday.Name = "radEveryWeekday";
			this.radEveryWeekday.Size = new System.Drawing.Size(112, 24);
			this.radEveryWeekday.TabIndex = 8;
			this.radEveryWeekday.TabStop = true;
			this.radEveryWeekday.Text = "Every weekday";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radMonthly,
																					this.radAnnually,
																					this.radWeekly,
																					this.radDaily});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(88, 128);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Period";
			// 
			// radMonthly
			// 
			this.radMonthly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radMonthly.Location = new System.Drawing.Point(8, 72);
			this.radMonthly.Name = "radMonthly";
			this.radMonthly.Size = new System.Drawing.Size(72, 24);
			this.radMonthly.TabIndex = 5;
			this.radMonthly.Text = "Monthly";
			this.radMonthly.CheckedChanged += new System.EventHandler(this.radMonthly_CheckedChanged);
			// 
			// radAnnually
			// 
			this.radAnnually.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAnnually.Location = new System.Drawing.Point(8, 96);
			this.radAnnually.Name = "radAnnually";
			this.radAnnually.Size = new System.Drawing.Size(72, 24);
			this.radAnnually.TabIndex = 6;
			this.radAnnually.Text = "Annually";
			this.radAnnually.CheckedChanged += new System.EventHandler(this.radAnnually_CheckedChanged);
			// 
			// radWeekly
			// 
			this.radWeekly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radWeekly.Location = new System.Drawing.Point(8, 48);
			this.radWeekly.Name = "radWeekly";
			this.radWeekly.Size = new System.Drawing.Size(72, 24);
			this.radWeekly.TabIndex = 4;
			this.radWeekly.Text = "Weekly";
			this.radWeekly.CheckedChanged += new System.EventHandler(this.radWeekly_CheckedChanged);
			// 
			// radDaily
			// 
			this.radDaily.Checked = true;
			this.radDaily.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radDaily.Location = new System.Drawing.Point(8, 24);
			this.radDaily.Name = "radDaily";
			this.radDaily.Size = new System.Drawing.Size(72, 24);
			this.radDaily.TabIndex = 3;
			this.radDaily.TabStop = true;
			this.radDaily.Text = "Daily";
			this.radDaily.CheckedChanged += new System.EventHandler(this.radDaily_CheckedChanged);
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(176, 8);
			this.ctlPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.ShowCheckBoxStart = false;
			this.ctlPeriod.ShowCheckBoxStop = false;
			this.ctlPeriod.Size = new System.Drawing.Size(240, 24);
			this.ctlPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.TabIndex = 1;
			this.ctlPeriod.ToText = "to";
			this.ctlPeriod.ValueChanged += new System.EventHandler(this.RaiseValueChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(104, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 20);
			this.label6.TabIndex = 0;
			this.label6.Text = "Recur from";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(304, 184);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 200;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(408, 184);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(96, 24);
			this.btnOk.TabIndex = 201;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// frmRecurring
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(514, 216);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOk,
																		  this.label6,
																		  this.ctlPeriod,
																		  this.gbAnnually,
																		  this.gbMonthly,
																		  this.gbWeekly,
																		  this.groupBox1,
																		  this.gbDaily});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRecurring";
			this.ShowInTaskbar = false;
			this.gbAnnually.ResumeLayout(false);
			this.gbMonthly.ResumeLayout(false);
			this.gbWeekly.ResumeLayout(false);
			this.gbDaily.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// The controls built in InitializeComponent. They are protected, so derived forms can
		/// reach them.
		/// </summary>
		protected GroupBox gbAnnually;
		protected ctlSelectMonth ctlSelectMonth2;
		protected ctlSelectDay ctlSelectDay1;
		protected ctlSelectOrdinal ctlSelectOrdinal1;
		protected ctlSelectMonth ctlSelectMonth1;
		protected TextBox txtDay3;
		protected RadioButton radAnnually1;
		protected Label label7;
		protected RadioButton radAnnually2;
		protected ctlSelectDay ctlSelectDay2;
		protected Label label11;
		protected TextBox txtDay1;
		protected Label label12;
		protected TextBox txtDay2;
		protected RadioButton radMonthly2;
		protected Label label9;
		protected TextBox txtEveryXMonths2;
		protected Label label10;
		protected RadioButton radMonthly3;
		protected Label label5;
		protected TextBox txtEveryXMonths;
		protected Label label4;
		protected TextBox txtDayX;
		protected RadioButton radMonthly1;
		protected GroupBox gbWeekly;
		protected CheckBox chkSaturday;
		protected CheckBox chkFriday;
		protected CheckBox chkThursday;
		protected CheckBox chkWednesday;
		protected CheckBox chkTuesday;
		protected CheckBox chkMonday;
		protected CheckBox chkSunday;
		protected Label label3;
		protected Label label2;
		protected TextBox txtEveryXWeeks;
		protected GroupBox gbDaily;
		protected Label label1;
		protected TextBox txtEveryXDays;
		protected RadioButton radEvery;
		protected RadioButton radEveryWeekday;
		protected GroupBox groupBox1;
		protected RadioButton radMonthly;
		protected RadioButton radAnnually;
		protected RadioButton radWeekly;
		protected RadioButton radDaily;
		protected GroupBox gbMonthly;
		protected ctlSelectOrdinal ctlSelectOrdinal2;
		protected Label label6;
		protected ctlAxPeriod ctlPeriod;
		protected Button btnCancel;
		protected Button btnOk;

		/// <summary>
		/// Hides all four period boxes, so that after each period handler only one box is visible.
		/// </summary>
		private void SetAllInvisible() {
			gbDaily.Visible = false;
			gbWeekly.Visible = false;
			gbMonthly.Visible = false;
			gbAnnually.Visible = false;
		}
		/// <summary>
		/// CheckedChanged fires both on the radio that loses the check and on the one that gains
		/// it. The Checked guard lets only the newly checked period rearrange the boxes.
		/// </summary>
		private void radWeekly_CheckedChanged(object sender, EventArgs e) {
			if (radWeekly.Checked) {
				SetAllInvisible();
				gbWeekly.Visible = true;
				// The group boxes are laid out below the visible client area. Each one is moved to
				// the daily box's spot when it is shown.
				gbWeekly.Location = gbDaily.Location;
			}
		}
		/// <summary>
		/// gbDaily is not moved, because its location is the spot the other boxes copy.
		/// </summary>
		private void radDaily_CheckedChanged(object sender, EventArgs e) {
			if (radDaily.Checked) {
				SetAllInvisible();
				gbDaily.Visible = true;
			}
		}
		private void radMonthly_CheckedChanged(object sender, EventArgs e) {
			if (radMonthly.Checked) {
				SetAllInvisible();
				gbMonthly.Visible = true;
				gbMonthly.Location = gbDaily.Location;
			}
		}
		private void radAnnually_CheckedChanged(object sender, EventArgs e) {
			if (radAnnually.Checked) {
				SetAllInvisible();
				gbAnnually.Visible = true;
				gbAnnually.Location = gbDaily.Location;
			}
		}
		/// <summary>
		/// The day count box is usable only for "Every X days". Choosing "Every weekday" unchecks
		/// this radio and disables it again.
		/// </summary>
		private void radEvery_CheckedChanged(object sender, EventArgs e) {
			if (radEvery.Checked) {
				txtEveryXDays.Enabled = true;
			}
			else {
				txtEveryXDays.Enabled = false;
			}
		}
		/// <summary>
		/// Each option handler enables its own inputs when checked and disables them when
		/// unchecked. Because the radios in a group box uncheck one another, switching options
		/// updates both sets.
		/// </summary>
		private void radMonthly2_CheckedChanged(object sender, EventArgs e) {
			if (radMonthly2.Checked) {
				txtDay1.Enabled = true;
				txtDay2.Enabled = true;
			}
			else {
				txtDay1.Enabled = false;
				txtDay2.Enabled = false;
			}
		}
		private void radMonthly3_CheckedChanged(object sender, EventArgs e) {
			if (radMonthly3.Checked) {
				ctlSelectOrdinal2.Enabled = true;
				ctlSelectDay2.Enabled = true;
				txtEveryXMonths2.Enabled = true;
			}
			else {
				ctlSelectOrdinal2.Enabled = false;
				ctlSelectDay2.Enabled = false;
				txtEveryXMonths2.Enabled = false;
			}
		}
		private void radAnnually2_CheckedChanged(object sender, EventArgs e) {
			if (radAnnually2.Checked) {
				ctlSelectOrdinal1.Enabled = true;
				ctlSelectDay1.Enabled = true;
				ctlSelectMonth2.Enabled = true;
			}
			else {
				ctlSelectOrdinal1.Enabled = false;
				ctlSelectDay1.Enabled = false;
				ctlSelectMonth2.Enabled = false;
			}
		}
		private void radMonthly1_CheckedChanged(object sender, EventArgs e) {
			if (radMonthly1.Checked) {
				txtDayX.Enabled = true;
				txtEveryXMonths.Enabled = true;
			}
			else {
				txtDayX.Enabled = false;
				txtEveryXMonths.Enabled = false;
			}
		}
		private void radAnnually1_CheckedChanged(object sender, EventArgs e) {
			if (radAnnually1.Checked) {
				ctlSelectMonth1.Enabled = true;
				txtDay3.Enabled = true;
			}
			else {
				ctlSelectMonth1.Enabled = false;
				txtDay3.Enabled = false;
			}
		}
		/// <summary>
		/// Writes ctlPeriod's dates back through Start and Stop, so the picker holds date-only
		/// values whenever the user changes the range.
		/// </summary>
		private void RaiseValueChanged(object sender, EventArgs e) {
			Start = ctlPeriod.Start.Date;
			Stop = ctlPeriod.Stop.Date;
		}
		private void btnOk_Click(object sender, EventArgs e) {
			// Clear the OK button's own DialogResult first, so a failed check returns and leaves
			// the dialog open. Only HideParentForm sets OK and closes.
			DialogResult = DialogResult.None;
			if (radDaily.Checked) {
				// "Every weekday" has no count to check.
				if (radEveryWeekday.Checked) {
					HideParentForm();
				}
				else if (radEvery.Checked) {
					// A count that is not a number converts to 0, so it fails here just as a typed
					// 0 does.
					int val = ToIntOrZero(txtEveryXDays.Text);
					if (val < 1) {
						StandardMsgs.Warn(this, "The number of days must be greater than 0.", "Warning");
						return;
					}
					HideParentForm();
				}
			}
			else if (radWeekly.Checked) {
				// The weekly check needs a count of at least 1 and a non-empty day mask. For
				// example, a count of 2 with only Sunday checked passes, giving a mask of 1.
				int val = ToIntOrZero(txtEveryXWeeks.Text);
				if (val <= 0) {
					StandardMsgs.Warn(this, "The number of weeks must be greater than 0.", "Warning");
					return;
				}
				// A weekly pattern needs at least one day; an empty mask would never occur.
				if (CheckedDays() == 0) {
					StandardMsgs.Warn(this, "Atleast one day of the week must be checked.", "Warning");
					return;
				}
				HideParentForm();
			}
			else if (radMonthly.Checked) {
				if (radMonthly1.Checked) {
					// Only the day-X option's two boxes are checked here, because the inputs of
					// the other monthly options are disabled. For example, day 31 every 2 months
					// passes both range checks and then shows the short-month warning.
					int v1 = ToIntOrZero(txtDayX.Text);
					int v2 = ToIntOrZero(txtEveryXMonths.Text);
					if (v1 < 1 || v1 > 31) {
						StandardMsgs.Warn(this, "The day number must be between 1 and 31.", "Warning");
						return;
					}
					if (v2 < 1) {
						StandardMsgs.Warn(this, "The number of months must be greater than 0.", "Warning");
						return;
					}
					if (v1 == 29 || v1 == 30 || v1 == 31) {
						// Choosing Cancel leaves DialogResult at None, so the dialog stays open
						// for editing.
						DialogResult r = MessageBox.Show(this, "Some months have fewer than " + txtDayX.Text + " days. For these months, the occurrence will fall on the last day of the month.", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
						if (DialogResult.OK == r) {
							HideParentForm();
						}
					}
					else {
						HideParentForm();
					}
				}
				else if (radMonthly2.Checked) {
					// Both days must lie in 1 to 31 and be in increasing order.
					int v1 = ToIntOrZero(txtDay1.Text);
					int v2 = ToIntOrZero(txtDay2.Text);
					if (v1 < 1 || v2 < 1 || v1 > 31 || v2 > 31) {
						StandardMsgs.Warn(this, "The day number must be between 1 and 31.", "Warning");
						return;
					}
					// Equal or reversed days are rejected. For example, 15 and 15 fails here, and
					// so does 20 and 10.
					if (v1 >= v2) {
						StandardMsgs.Warn(this, "First day of recurrence should be smaller than second day", "Warning");
						return;
					}
					// Since v1 < v2 is already enforced, a first day of 29 or more means the
					// second is at least 30. Only one warning is shown: 29 and 31 warn about 29,
					// while 5 and 30 warn about 30.
					if (v1 == 29 || v1 == 30 || v1 == 31) {
						DialogResult r = MessageBox.Show(this, "Some months have fewer than " + txtDay1.Text + " days. For these months, the occurrence will fall on the last day of the month.", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
						if (DialogResult.OK == r) {
							HideParentForm();
						}
					}
					else if (v2 == 29 || v2 == 30 || v2 == 31) {
						DialogResult r = MessageBox.Show(this, "Some months have fewer than " + txtDay2.Text + " days. For these months, the occurrence will fall on the last day of the month.", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
						if (DialogResult.OK == r) {
							HideParentForm();
						}
					}
					else {
						HideParentForm();
					}
				}
				else if (radMonthly3.Checked) {
					// The ordinal and weekday come from drop-downs, so only the month count needs
					// checking.
					int val = ToIntOrZero(txtEveryXMonths2.Text);
					if (val < 1) {
						StandardMsgs.Warn(this, "The number of months must be greater than 0.", "Warning");
						return;
					}
					HideParentForm();
				}
			}
			else if (radAnnually.Checked) {
				if (radAnnually1.Checked) {
					// For example, day 31 with month 4 gives DaysInMonth 30 and is rejected, while
					// day 30 passes.
					int v1 = ToIntOrZero(txtDay3.Text);
					int v2 = ctlSelectMonth1.SelectedInt;
					// 1900 is not a leap year, so February counts 28 days here and day 29 of
					// February is rejected. SelectedInt must be 1 to 12, or DaysInMonth throws.
					int v3 = DateTime.DaysInMonth(1900, v2);
					if (v1 < 1 || v1 > 31) {
						StandardMsgs.Warn(this, "The day number must be between 1 and 31.", "Warning");
						return;
					}
					if (v1 > v3) {
						StandardMsgs.Warn(this, "The day number exceeds the maximum number of days in selected month.", "Warning");
						return;
					}
					HideParentForm();
				}
				else {
					// The ordinal-day-of-month option takes its values from drop-down lists, so no
					// range check is made here.
					HideParentForm();
				}
			}
		}
		/// <summary>
		/// Marks the result as OK and closes the dialog. Every successful check ends here.
		/// </summary>
		private void HideParentForm() {
			// The caller reads this OK after ShowDialog returns and then calls GetSelected.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
