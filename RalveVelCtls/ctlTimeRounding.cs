/*
 * Edits a timecard rounding setting, stored as a TimecardRoundingEnum flag set plus an interval in
 * seconds. An interval of 1 second stands for no rounding. SetValues maps a stored pair onto the
 * radio buttons and the up-down, and GetValues reads them back, so a Default flag value
 * round-trips through the time-in none, time-out shift and reports options. m_fEnableChanged
 * starts false and is cleared while SetValues runs, so control events raise ValueChanged only
 * after the first SetValues has finished. Picking Do not round disables the interval, time-in and
 * time-out groups.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RalveVelCtls
{
	public class ctlTimeRounding : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudRound;
		private System.Windows.Forms.RadioButton radX;
		private System.Windows.Forms.RadioButton rad30;
		private System.Windows.Forms.RadioButton rad15;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.RadioButton radInNone;
		private System.Windows.Forms.RadioButton radInNearest;
		private System.Windows.Forms.RadioButton radInUp;
		private System.Windows.Forms.RadioButton radInDown;
		private System.Windows.Forms.RadioButton radOutNone;
		private System.Windows.Forms.RadioButton radOutShift;
		private System.Windows.Forms.RadioButton radOutUp;
		private System.Windows.Forms.RadioButton radOutDown;
		private System.Windows.Forms.RadioButton radBNone;
		private System.Windows.Forms.RadioButton radBReports;
		private System.Windows.Forms.GroupBox gbTimeIn;
		private System.Windows.Forms.GroupBox gbTimeOut;
		private System.Windows.Forms.GroupBox gbInterval;
		private System.Windows.Forms.RadioButton radBTime;
		private System.Windows.Forms.RadioButton radOutNearest;
		private System.Windows.Forms.RadioButton radOutNearestDay;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlTimeRounding()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Each group adds at most one flag, and the time-in none, time-out shift and reports
		/// choices add none. For example, nearest 30 minutes with Bump up on time in gives 1800 and
		/// TimeInUp.
		/// </summary>
		public void GetValues(out WellaRia.TimecardRoundingEnum attributes, out int seconds)
		{
			// Zero is the starting flag set, and it is returned unchanged when Do not round is
			// checked.
			attributes = 0;

			// The other controls are ignored here, so disabled groups may still hold earlier
			// selections.
			if (radBNone.Checked)
			{
				// no rounding
				seconds = 1;
				return;
			}
			
			// get the seconds
			if (rad15.Checked)
				seconds = 900;
			else if (rad30.Checked)
				seconds = 1800;
			else if (nudRound.Value <= 1)
				seconds = 1;
			else
				seconds = (int)nudRound.Value;

			// get the attributes

			// roundingSettings
			if (radBTime.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.RoundingSettings;
			
			// time in
			if (radInNearest.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeInNearest;
			else if (radInUp.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeInUp;
			else if (radInDown.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeInDown;

			// time out
			if (radOutNone.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeOutNone;
			else if (radOutUp.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeOutUp;
			else if (radOutDown.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeOutDown;
			else if (radOutNearest.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeOutNearest;
			else if (radOutNearestDay.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.TimeOutNearestDay;

		}

		/// <summary>
		/// Any seconds value below 2 is treated as no rounding. For example, 0 or -5 become 1, and
		/// the attributes become Default.
		/// </summary>
		public void SetValues(WellaRia.TimecardRoundingEnum attributes, int seconds)
		{
			// Stops the CheckedChanged handlers from raising ValueChanged while the controls are
			// set from code.
			m_fEnableChanged = false;

			// put the interval
			if (seconds < 2)
			{
				// no rounding
				attributes = WellaRia.TimecardRoundingEnum.Default;
				seconds = 1;
			}

			if (seconds == 1)
			{
				// no rounding
				this.radBNone.Checked = true;
			}
			else
			{
				// Only the RoundingSettings bit chooses between recording rounded times and
				// rounding on reports.
				switch (attributes & WellaRia.TimecardRoundingEnum.RoundingSettings)
				{
					case WellaRia.TimecardRoundingEnum.Default:
						this.radBReports.Checked = true;
						break;

					default:
						this.radBTime.Checked = true;
						break;
				}
			}


			// seconds
			if (seconds == 900)
				this.rad15.Checked = true;
			else if (seconds == 1800)
				this.rad30.Checked = true;
			else
			{
				// This branch also runs when seconds is 1, which puts 1 in the up-down. The
				// up-down range is 1 to 3600, so a larger value makes the Value setter throw.
				radX.Checked = true;
				this.nudRound.Value = seconds;
			}

			// in
			switch (attributes & WellaRia.TimecardRoundingEnum.TimeIn)
			{
				// The time-in bits are masked out first; a value that matches no case leaves the
				// current radio selection unchanged.
				case WellaRia.TimecardRoundingEnum.TimeInNearest:
					this.radInNearest.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.TimeInUp:
					this.radInUp.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.TimeInDown:
					this.radInDown.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.Default:
					this.radInNone.Checked = true;
					break;
			}
			
			// out
			switch (attributes & WellaRia.TimecardRoundingEnum.TimeOut)
			{
				// Default selects the shift-length option, because GetValues adds no time-out flag
				// for it.
				case WellaRia.TimecardRoundingEnum.TimeOutNearest:
					this.radOutNearest.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.TimeOutNone:
					this.radOutNone.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.TimeOutUp:
					this.radOutUp.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.TimeOutDown:
					this.radOutDown.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.TimeOutNearestDay:
					this.radOutNearestDay.Checked = true;
					break;
				case WellaRia.TimecardRoundingEnum.Default:
					this.radOutShift.Checked = true;
					break;
			}

			// No ValueChanged is raised for the values just set; only later user edits raise it.
			m_fEnableChanged = true;
		}

		#region value changed event

		/// <summary>
		/// Backing delegate for the custom add and remove accessors below.
		/// </summary>
		private EventHandler ValueChangedEvent;

		/// <summary>
		/// EventHandler-shaped overload, so the designer can wire CheckedChanged and ValueChanged
		/// events to it directly.
		/// </summary>
		void MaybeRaiseChanged(object sender, System.EventArgs e)
		{
			MaybeRaiseChanged();
		}

		public event EventHandler ValueChanged
		{
			add
			{
				ValueChangedEvent = (EventHandler)Delegate.Combine(this.ValueChangedEvent, value);
			}
			remove
			{
				ValueChangedEvent = (EventHandler)Delegate.Remove(ValueChangedEvent, value);
			}
		}

		private void MaybeRaiseChanged()
		{
			// False until the first SetValues completes, and false again during each SetValues
			// call.
			if (m_fEnableChanged)
			{
				if (this.ValueChangedEvent != null)
				{
					ValueChangedEvent(this, new EventArgs());
				}
			}
		}

		#endregion

		private bool m_fEnableChanged = false;

		/// <summary>
		/// The up-down is editable only while the custom interval is chosen.
		/// </summary>
		private void radX_CheckedChanged(object sender, System.EventArgs e)
		{
			nudRound.Enabled = this.radX.Checked;
			MaybeRaiseChanged();
		}

		/// <summary>
		/// Also fires when the option is unchecked, which re-enables the groups. The designer
		/// starts the groups disabled to match its initial checked state.
		/// </summary>
		private void radBNone_CheckedChanged(object sender, System.EventArgs e)
		{
			bool fvalue = this.radBNone.Checked == false;
			this.gbInterval.Enabled = fvalue;
			this.gbTimeIn.Enabled = fvalue;
			this.gbTimeOut.Enabled = fvalue;
			MaybeRaiseChanged();
		}




		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.gbTimeIn = new System.Windows.Forms.GroupBox();
			this.radInNone = new System.Windows.Forms.RadioButton();
			this.radInNearest = new System.Windows.Forms.RadioButton();
			this.radInUp = new System.Windows.Forms.RadioButton();
			this.radInDown = new System.Windows.Forms.RadioButton();
			this.gbTimeOut = new System.Windows.Forms.GroupBox();
			this.radOutNone = new System.Windows.Forms.RadioButton();
			this.radOutShift = new System.Windows.Forms.RadioButton();
			this.radOutUp = new System.Windows.Forms.RadioButton();
			this.radOutDown = new System.Windows.Forms.RadioButton();
			this.gbInterval = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.nudRound = new System.Windows.Forms.NumericUpDown();
			this.radX = new System.Windows.Forms.RadioButton();
			this.rad30 = new System.Windows.Forms.RadioButton();
			this.rad15 = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.radBNone = new System.Windows.Forms.RadioButton();
			this.radBTime = new System.Windows.Forms.RadioButton();
			this.radBReports = new System.Windows.Forms.RadioButton();
			this.radOutNearest = new System.Windows.Forms.RadioButton();
			this.radOutNearestDay = new System.Windows.Forms.RadioButton();
			this.gbTimeIn.SuspendLayout();
			this.gbTimeOut.SuspendLayout();
			this.gbInterval.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRound)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbTimeIn
			// 
			this.gbTimeIn.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.radInNone,
																				   this.radInNearest,
																				   this.radInUp,
																				   this.radInDown});
			this.gbTimeIn.Enabled = false;
			this.gbTimeIn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbTimeIn.Location = new System.Drawing.Point(0, 224);
			this.gbTimeIn.Name = "gbTimeIn";
			this.gbTimeIn.Size = new System.Drawing.Size(160, 128);
			this.gbTimeIn.TabIndex = 300;
			this.gbTimeIn.TabStop = false;
			this.gbTimeIn.Text = "\"Time In\" Rounding";
			// 
			// radInNone
			// 
			this.radInNone.Checked = true;
			this.radInNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInNone.Location = new System.Drawing.Point(8, 24);
			this.radInNone.Name = "radInNone";
			this.radInNone.Size = new System.Drawing.Size(144, 24);
			this.radInNone.TabIndex = 310;
			this.radInNone.TabStop = true;
			this.radInNone.Text = "Do not round \"time in\"";
			this.radInNone.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radInNearest
			// 
			this.radInNearest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInNearest.Location = new System.Drawing.Point(8, 72);
			this.radInNearest.Name = "radInNearest";
			this.radInNearest.Size = new System.Drawing.Size(144, 24);
			this.radInNearest.TabIndex = 330;
			this.radInNearest.Text = "Round to nearest";
			this.radInNearest.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radInUp
			// 
			this.radInUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInUp.Location = new System.Drawing.Point(8, 96);
			this.radInUp.Name = "radInUp";
			this.radInUp.Size = new System.Drawing.Size(144, 24);
			this.radInUp.TabIndex = 340;
			this.radInUp.Text = "Bump up";
			this.radInUp.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radInDown
			// 
			this.radInDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInDown.Location = new System.Drawing.Point(8, 48);
			this.radInDown.Name = "radInDown";
			this.radInDown.Size = new System.Drawing.Size(144, 24);
			this.radInDown.TabIndex = 320;
			this.radInDown.Text = "Round down / Truncate";
			this.radInDown.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// gbTimeOut
			// 
			this.gbTimeOut.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radOutNearestDay,
																					this.radOutNearest,
																					this.radOutNone,
																					this.radOutShift,
																					this.radOutUp,
																					this.radOutDown});
			this.gbTimeOut.Enabled = false;
			this.gbTimeOut.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbTimeOut.Location = new System.Drawing.Point(168, 224);
			this.gbTimeOut.Name = "gbTimeOut";
			this.gbTimeOut.Size = new System.Drawing.Size(320, 128);
			this.gbTimeOut.TabIndex = 400;
			this.gbTimeOut.TabStop = false;
			this.gbTimeOut.Text = "\"Time Out\" Rounding";
			// 
			// radOutNone
			// 
			this.radOutNone.Checked = true;
			this.radOutNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutNone.Location = new System.Drawing.Point(8, 24);
			this.radOutNone.Name = "radOutNone";
			this.radOutNone.Size = new System.Drawing.Size(144, 24);
			this.radOutNone.TabIndex = 410;
			this.radOutNone.TabStop = true;
			this.radOutNone.Text = "Do not round \"time out\"";
			this.radOutNone.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radOutShift
			// 
			this.radOutShift.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutShift.Location = new System.Drawing.Point(160, 24);
			this.radOutShift.Name = "radOutShift";
			this.radOutShift.Size = new System.Drawing.Size(152, 24);
			this.radOutShift.TabIndex = 450;
			this.radOutShift.Text = "Round toward shift length";
			this.radOutShift.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radOutUp
			// 
			this.radOutUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutUp.Location = new System.Drawing.Point(8, 96);
			this.radOutUp.Name = "radOutUp";
			this.radOutUp.Size = new System.Drawing.Size(144, 24);
			this.radOutUp.TabIndex = 440;
			this.radOutUp.Text = "Bump up";
			this.radOutUp.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radOutDown
			// 
			this.radOutDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutDown.Location = new System.Drawing.Point(8, 48);
			this.radOutDown.Name = "radOutDown";
			this.radOutDown.Size = new System.Drawing.Size(144, 24);
			this.radOutDown.TabIndex = 420;
			this.radOutDown.Text = "Round down / Truncate";
			this.radOutDown.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// gbInterval
			// 
			this.gbInterval.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.label1,
																					 this.nudRound,
																					 this.radX,
																					 this.rad30,
																					 this.rad15});
			this.gbInterval.Enabled = false;
			this.gbInterval.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbInterval.Location = new System.Drawing.Point(0, 112);
			this.gbInterval.Name = "gbInterval";
			this.gbInterval.Size = new System.Drawing.Size(336, 104);
			this.gbInterval.TabIndex = 200;
			this.gbInterval.TabStop = false;
			this.gbInterval.Text = "Rounding Interval";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(200, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 240;
			this.label1.Text = "seconds";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRound
			// 
			this.nudRound.Enabled = false;
			this.nudRound.Location = new System.Drawing.Point(136, 72);
			this.nudRound.Maximum = new System.Decimal(new int[] {
																	 3600,
																	 0,
																	 0,
																	 0});
			this.nudRound.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.nudRound.Name = "nudRound";
			this.nudRound.Size = new System.Drawing.Size(56, 20);
			this.nudRound.TabIndex = 235;
			this.nudRound.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudRound.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nudRound.ValueChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radX
			// 
			this.radX.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radX.Location = new System.Drawing.Point(8, 72);
			this.radX.Name = "radX";
			this.radX.Size = new System.Drawing.Size(128, 24);
			this.radX.TabIndex = 230;
			this.radX.Text = "Round to the nearest";
			this.radX.CheckedChanged += new System.EventHandler(this.radX_CheckedChanged);
			// 
			// rad30
			// 
			this.rad30.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad30.Location = new System.Drawing.Point(8, 48);
			this.rad30.Name = "rad30";
			this.rad30.Size = new System.Drawing.Size(256, 24);
			this.rad30.TabIndex = 220;
			this.rad30.Text = "Round time to the nearest 30 minutes";
			this.rad30.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// rad15
			// 
			this.rad15.Checked = true;
			this.rad15.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad15.Location = new System.Drawing.Point(8, 24);
			this.rad15.Name = "rad15";
			this.rad15.Size = new System.Drawing.Size(256, 24);
			this.rad15.TabIndex = 210;
			this.rad15.TabStop = true;
			this.rad15.Text = "Round time to the nearest 15 minutes";
			this.rad15.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radBNone,
																					this.radBTime,
																					this.radBReports});
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(336, 104);
			this.groupBox4.TabIndex = 100;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Rounding Behavior";
			// 
			// radBNone
			// 
			this.radBNone.Checked = true;
			this.radBNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radBNone.Location = new System.Drawing.Point(8, 24);
			this.radBNone.Name = "radBNone";
			this.radBNone.Size = new System.Drawing.Size(312, 24);
			this.radBNone.TabIndex = 110;
			this.radBNone.TabStop = true;
			this.radBNone.Text = "Do not round";
			this.radBNone.CheckedChanged += new System.EventHandler(this.radBNone_CheckedChanged);
			// 
			// radBTime
			// 
			this.radBTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radBTime.Location = new System.Drawing.Point(8, 72);
			this.radBTime.Name = "radBTime";
			this.radBTime.Size = new System.Drawing.Size(312, 24);
			this.radBTime.TabIndex = 130;
			this.radBTime.Text = "Record rounded clock in/out times";
			this.radBTime.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radBReports
			// 
			this.radBReports.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radBReports.Location = new System.Drawing.Point(8, 48);
			this.radBReports.Name = "radBReports";
			this.radBReports.Size = new System.Drawing.Size(312, 24);
			this.radBReports.TabIndex = 120;
			this.radBReports.Text = "Record actual clock in/out times but round time on reports";
			this.radBReports.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radOutNearest
			// 
			this.radOutNearest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutNearest.Location = new System.Drawing.Point(8, 72);
			this.radOutNearest.Name = "radOutNearest";
			this.radOutNearest.Size = new System.Drawing.Size(152, 24);
			this.radOutNearest.TabIndex = 430;
			this.radOutNearest.Text = "Round to nearest";
			this.radOutNearest.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// radOutNearestDay
			// 
			this.radOutNearestDay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutNearestDay.Location = new System.Drawing.Point(160, 48);
			this.radOutNearestDay.Name = "radOutNearestDay";
			this.radOutNearestDay.Size = new System.Drawing.Size(152, 24);
			this.radOutNearestDay.TabIndex = 460;
			this.radOutNearestDay.Text = "Round day to nearest";
			this.radOutNearestDay.CheckedChanged += new System.EventHandler(this.MaybeRaiseChanged);
			// 
			// ctlTimeRounding
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox4,
																		  this.gbInterval,
																		  this.gbTimeOut,
																		  this.gbTimeIn});
			this.Name = "ctlTimeRounding";
			this.Size = new System.Drawing.Size(488, 352);
			this.gbTimeIn.ResumeLayout(false);
			this.gbTimeOut.ResumeLayout(false);
			this.gbInterval.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudRound)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
