/*
 * A WinForms user control that edits a cap on accumulated unused leave and the schedule on which
 * it is applied. Init loads a saved period, month, day and seconds limit into the check box,
 * spinners, month list and radio buttons. It then attaches MaybeRaiseDirty to their change events,
 * so edits are tracked only after Init has run. GetSettings reads the controls back into the same
 * four values. The check box enables the limit and schedule inputs together, and each schedule
 * button enables only its own month or day inputs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;

namespace PrivaFen
{
	/// <summary>
	/// Edits the cap on unused leave hours and when it is applied, converting between hours shown
	/// and seconds stored.
	/// </summary>
	public class ctlLeaveLimit : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.NumericUpDown nudLimit;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudDay2;
		private System.Windows.Forms.RadioButton radMonthly;
		private System.Windows.Forms.NumericUpDown nudDay;
		private System.Windows.Forms.ComboBox cboMonth;
		private System.Windows.Forms.RadioButton radAnnually;
		private System.Windows.Forms.RadioButton radSeniorityEve;
		private System.Windows.Forms.RadioButton radSeniority;
		private System.Windows.Forms.RadioButton radDec31;
		private System.Windows.Forms.RadioButton radJan1;
		private System.Windows.Forms.RadioButton radConstantly;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set by MaybeRaiseDirty; because it is a public field, a host can set it back to false so
		/// that DirtyRaised fires again on the next change.
		/// </summary>
		public bool Dirty = false;

		public ctlLeaveLimit()
		{
			InitializeComponent();

			// The NumericUpDown default maximum is 100, so without this widening larger hour
			// limits would be clamped when Init loads them.
			nudLimit.Minimum = 0;
			nudLimit.Maximum = int.MaxValue;
		}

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
			this.nudLimit = new System.Windows.Forms.NumericUpDown();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.nudDay2 = new System.Windows.Forms.NumericUpDown();
			this.radMonthly = new System.Windows.Forms.RadioButton();
			this.nudDay = new System.Windows.Forms.NumericUpDown();
			this.cboMonth = new System.Windows.Forms.ComboBox();
			this.radAnnually = new System.Windows.Forms.RadioButton();
			this.radSeniorityEve = new System.Windows.Forms.RadioButton();
			this.radSeniority = new System.Windows.Forms.RadioButton();
			this.radDec31 = new System.Windows.Forms.RadioButton();
			this.radJan1 = new System.Windows.Forms.RadioButton();
			this.radConstantly = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.nudLimit)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDay2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).BeginInit();
			this.SuspendLayout();
			// 
			// nudLimit
			// 
			this.nudLimit.DecimalPlaces = 2;
			this.nudLimit.Enabled = false;
			this.nudLimit.Location = new System.Drawing.Point(72, 40);
			this.nudLimit.Name = "nudLimit";
			this.nudLimit.Size = new System.Drawing.Size(72, 20);
			this.nudLimit.TabIndex = 6;
			this.nudLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(224, 24);
			this.checkBox1.TabIndex = 4;
			this.checkBox1.Text = "Limit Accumulation of Unused Hours";
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.TabIndex = 5;
			this.label3.Text = "Limit (Hrs)";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label4,
																					this.nudDay2,
																					this.radMonthly,
																					this.nudDay,
																					this.cboMonth,
																					this.radAnnually,
																					this.radSeniorityEve,
																					this.radSeniority,
																					this.radDec31,
																					this.radJan1,
																					this.radConstantly});
			this.groupBox1.Enabled = false;
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(0, 72);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(228, 192);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "When should the system apply this limit?";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(128, 144);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 17;
			this.label4.Text = "of Each Month";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// nudDay2
			// 
			this.nudDay2.Enabled = false;
			this.nudDay2.Location = new System.Drawing.Point(80, 144);
			this.nudDay2.Maximum = new decimal(new int[] {
															 31,
															 0,
															 0,
															 0});
			this.nudDay2.Minimum = new decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
			this.nudDay2.Name = "nudDay2";
			this.nudDay2.Size = new System.Drawing.Size(48, 20);
			this.nudDay2.TabIndex = 16;
			this.nudDay2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudDay2.Value = new decimal(new int[] {
														   1,
														   0,
														   0,
														   0});
			// 
			// radMonthly
			// 
			this.radMonthly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radMonthly.Location = new System.Drawing.Point(8, 144);
			this.radMonthly.Name = "radMonthly";
			this.radMonthly.Size = new System.Drawing.Size(64, 20);
			this.radMonthly.TabIndex = 15;
			this.radMonthly.Text = "Monthly";
			this.radMonthly.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// nudDay
			// 
			this.nudDay.Enabled = false;
			this.nudDay.Location = new System.Drawing.Point(152, 120);
			this.nudDay.Maximum = new decimal(new int[] {
															31,
															0,
															0,
															0});
			this.nudDay.Minimum = new decimal(new int[] {
															1,
															0,
															0,
															0});
			this.nudDay.Name = "nudDay";
			this.nudDay.Size = new System.Drawing.Size(48, 20);
			this.nudDay.TabIndex = 13;
			this.nudDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudDay.Value = new decimal(new int[] {
														  1,
														  0,
														  0,
														  0});
			// 
			// cboMonth
			// 
			this.cboMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMonth.Enabled = false;
			this.cboMonth.Items.AddRange(new object[] {
														  "Jan",
														  "Feb",
														  "Mar",
														  "Apr",
														  "May",
														  "Jun",
														  "Jul",
														  "Aug",
														  "Sep",
														  "Oct",
														  "Nov",
														  "Dec"});
			this.cboMonth.Location = new System.Drawing.Point(80, 120);
			this.cboMonth.Name = "cboMonth";
			this.cboMonth.Size = new System.Drawing.Size(68, 21);
			this.cboMonth.TabIndex = 12;
			// 
			// radAnnually
			// 
			this.radAnnually.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radAnnually.Location = new System.Drawing.Point(8, 120);
			this.radAnnually.Name = "radAnnually";
			this.radAnnually.Size = new System.Drawing.Size(72, 20);
			this.radAnnually.TabIndex = 11;
			this.radAnnually.Text = "Annually";
			this.radAnnually.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// radSeniorityEve
			// 
			this.radSeniorityEve.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radSeniorityEve.Location = new System.Drawing.Point(8, 96);
			this.radSeniorityEve.Name = "radSeniorityEve";
			this.radSeniorityEve.Size = new System.Drawing.Size(216, 20);
			this.radSeniorityEve.TabIndex = 10;
			this.radSeniorityEve.Text = "Annually, Eve of Seniority Anniversary";
			this.radSeniorityEve.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// radSeniority
			// 
			this.radSeniority.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radSeniority.Location = new System.Drawing.Point(8, 72);
			this.radSeniority.Name = "radSeniority";
			this.radSeniority.Size = new System.Drawing.Size(216, 20);
			this.radSeniority.TabIndex = 9;
			this.radSeniority.Text = "Annually, Seniority Anniversary";
			this.radSeniority.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// radDec31
			// 
			this.radDec31.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radDec31.Location = new System.Drawing.Point(8, 24);
			this.radDec31.Name = "radDec31";
			this.radDec31.Size = new System.Drawing.Size(216, 20);
			this.radDec31.TabIndex = 2;
			this.radDec31.Text = "Annually, Dec 31";
			this.radDec31.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// radJan1
			// 
			this.radJan1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radJan1.Location = new System.Drawing.Point(8, 48);
			this.radJan1.Name = "radJan1";
			this.radJan1.Size = new System.Drawing.Size(216, 20);
			this.radJan1.TabIndex = 5;
			this.radJan1.Text = "Annually, Jan 1";
			this.radJan1.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// radConstantly
			// 
			this.radConstantly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radConstantly.Location = new System.Drawing.Point(8, 168);
			this.radConstantly.Name = "radConstantly";
			this.radConstantly.Size = new System.Drawing.Size(216, 20);
			this.radConstantly.TabIndex = 20;
			this.radConstantly.Text = "Constantly";
			this.radConstantly.CheckedChanged += new System.EventHandler(this.rad_Click);
			// 
			// ctlLeaveLimit
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.nudLimit,
																		  this.checkBox1,
																		  this.label3,
																		  this.groupBox1});
			this.Name = "ctlLeaveLimit";
			this.Size = new System.Drawing.Size(232, 264);
			((System.ComponentModel.ISupportInitialize)(this.nudLimit)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudDay2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both states go through EnableDisableControls, so the limit spinner and the schedule
		/// group always share one enabled state.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBox1.Checked)
				EnableDisableControls(true);
			else
				EnableDisableControls(false);
		}

		/// <summary>
		/// UnlimitedChanged is raised on every toggle in either direction, so listeners can call
		/// IsLimited to read the new state.
		/// </summary>
		private void EnableDisableControls(bool myValue)
		{
			nudLimit.Enabled = myValue;
			groupBox1.Enabled = myValue;
			if (UnlimitedChanged  != null)
				UnlimitedChanged (this, new EventArgs());
		}

		public bool IsLimited()
		{
			return checkBox1.Checked;
		}

		public event EventHandler UnlimitedChanged ;

		/// <summary>
		/// Wired to CheckedChanged rather than Click, so it runs both for the button being cleared
		/// and for the one being set.
		/// </summary>
		private void rad_Click(object sender, System.EventArgs e)
		{
			EnableMonthDay();
		}

		/// <summary>
		/// Only the inputs belonging to the checked option are enabled.
		/// </summary>
		private void EnableMonthDay()
		{
			cboMonth.Enabled = radAnnually.Checked;
			nudDay.Enabled = radAnnually.Checked;

			nudDay2.Enabled = radMonthly.Checked;
		}

		public bool IsMonthDayValid()
		{
			// Only the custom annual date is checked; every other choice is accepted as is.
			if (!radAnnually.Checked)
				return true;

			int daysInMonth;

			int day = (int)ctlAxNUD.ValueShown(nudDay);

			// With no month selected, SelectedIndex is -1, which gives month 0 and falls to the
			// 30-day default below.
			int month = cboMonth.SelectedIndex + 1;
			// February counts as 28 days, so Feb 29 is rejected; Apr, Jun, Sep and Nov fall to the
			// 30-day default.
			switch (month)
			{
				case 1:
					daysInMonth = 31;
					break;
				case 2:
					daysInMonth = 28;
					break;
				case 3:
					daysInMonth = 31;
					break;
				case 5:	
					daysInMonth = 31;
					break;
				case 7:	
					daysInMonth = 31;
					break;
				case 8:	
					daysInMonth = 31;
					break;
				case 10: 
					daysInMonth = 31;
					break;
				case 12:
					daysInMonth = 31;
					break;
				default:
					daysInMonth = 30;
					break;
			}
			// The day spinner already keeps the day between 1 and 31, so only the upper bound is
			// tested. For example, Feb 30 gives 30 <= 28, which is false, so the message is shown
			// and false is returned.
			bool ret = day <= daysInMonth;
			if (!ret)
				MessageBox.Show(this, "Please select a valid day and month.", "Invalid Day and Month", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return ret;
		}

		public void Init(LeavePeriodEnum period , int month , int day, int maxSeconds)
		{
			nudDay.Value = MathUtilities.Bound(nudDay.Minimum , day , nudDay.Maximum );
			// The single saved day feeds both the annual and the monthly spinner, held within 1 to
			// 31.
			nudDay2.Value = MathUtilities.Bound(nudDay2.Minimum , day , nudDay2.Maximum );
			// Month 1 to 12 maps to list index 0 to 11.
			cboMonth.SelectedIndex = month - 1;
			// int.MaxValue seconds means no limit; GetSettings writes the same value back when the
			// box is unchecked.
			if (maxSeconds == int.MaxValue)
			{
				checkBox1.Checked = false;
				// When there is no limit, the spinner is set to 0, so ticking the box starts from
				// zero hours.
				nudLimit.Value = 0;
			}
			else
			{
				checkBox1.Checked = true;
				// Seconds are shown as hours with two decimals, e.g. 27000 seconds gives 7.50
				// hours.
				nudLimit.Value = MathUtilities.Bound(nudLimit.Minimum ,
					Convert.ToDecimal(maxSeconds/(double)3600) , nudLimit.Maximum );
			}
			// Each stored period selects exactly one radio button, which also runs rad_Click and
			// enables that option's inputs.
			switch (period)
			{
				case LeavePeriodEnum.Constantly:
					radConstantly.Checked = true;
					break;
				case LeavePeriodEnum.Annually :
				{
					// Jan 1 and Dec 31 are stored as Annually with that date and mapped back to
					// their own shortcut buttons; any other annual date selects the custom month
					// and day.
					if (month == 1 && day == 1)
						radJan1.Checked = true;
					else if (month == 12 && day == 31)
						radDec31.Checked = true;
					else
						radAnnually.Checked = true;
				}
					break;
				case LeavePeriodEnum.SeniorityStart :
					radSeniority.Checked = true;
					break;
				case LeavePeriodEnum.SeniorityStop:
					radSeniorityEve.Checked = true;
					break;
				case LeavePeriodEnum.Monthly:
					radMonthly.Checked = true;
					break;
				default:
					// A period with no matching button throws rather than leaving no choice
					// selected.
					throw new ApplicationException("Invalid limit period " + period);
			}
			// Handlers are attached only after the values above are loaded, so loading saved
			// settings does not mark the control dirty.
			EventHandler handler = new EventHandler(MaybeRaiseDirty);
			// TextChanged is hooked alongside ValueChanged so that typing in a spinner marks the
			// control dirty before the typed value is committed.
			nudLimit.TextChanged += handler;
			nudLimit.ValueChanged += handler;
			nudDay.ValueChanged += handler;
			nudDay.TextChanged += handler;
			nudDay2.ValueChanged += handler;
			nudDay2.TextChanged += handler;
			// checkBox1 now has two handlers: the designer's toggle handler and this dirty
			// tracker.
			checkBox1.CheckedChanged += handler;
			radConstantly.CheckedChanged += handler;
			radJan1.CheckedChanged += handler;
			radDec31.CheckedChanged += handler;
			radSeniority.CheckedChanged += handler;
			radSeniorityEve.CheckedChanged += handler;
			radAnnually.CheckedChanged += handler;
			cboMonth.SelectedIndexChanged += handler;
		}

		/// <summary>
		/// Raised at most once each time Dirty goes from false to true.
		/// </summary>
		public event EventHandler DirtyRaised;

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			// DirtyRaised fires only on the first change; Dirty is never reset here.
			if (!Dirty)
			{
				Dirty = true;
				if (DirtyRaised != null)
					DirtyRaised(this, e);
			}
		}

		/// <summary>
		/// Reverses Init: the checked radio button decides the period, and unused month and day
		/// slots get fixed values.
		/// </summary>
		public void GetSettings(out LeavePeriodEnum period, out int month , out int day , out int maxSeconds)
		{
			if (checkBox1.Checked)
				maxSeconds = decimal.ToInt32(3600 * ctlAxNUD.ValueShown(nudLimit));
			else
				maxSeconds = int.MaxValue;
			// Dec 31 is stored as Annually with a fixed date, which Init maps back to this button.
			if (radDec31.Checked)
			{
				period = LeavePeriodEnum.Annually;
				month = 12;
				day = 31;
			}
			else if (radAnnually.Checked)
			{
				period = LeavePeriodEnum.Annually;
				month = cboMonth.SelectedIndex+1;
				day = (int)ctlAxNUD.ValueShown(nudDay);
			}
			else if (radMonthly.Checked)
			{
				period = LeavePeriodEnum.Monthly;
				// Monthly uses only the day; month 1 fills the slot.
				month = 1;
				day = (int) ctlAxNUD.ValueShown(nudDay2);
			}
			else
			{
				// Jan 1, Constantly and both seniority choices store month 1 and day 1.
				month = 1;
				day = 1;
				// Any state not matched by an earlier test, including no button checked at all,
				// ends in the SeniorityStop branch.
				if (radJan1.Checked)
					period = LeavePeriodEnum.Annually;
				else if (radConstantly.Checked)
					period = LeavePeriodEnum.Constantly;
				else if (radSeniority.Checked)
					period = LeavePeriodEnum.SeniorityStart;
				else
					period = LeavePeriodEnum.SeniorityStop;
			}
		}
	}
}
