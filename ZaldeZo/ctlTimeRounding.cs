/*
 * A WinForms user control that edits how timecard clock in/out times are rounded, and previews the
 * effect on a fixed sample day. SetValues loads a TimecardRoundingEnum flag set and an interval in
 * seconds into the radio buttons. GetValues reads the current selections back in the same form.
 * Every selection change goes through MaybeRaiseChanged, which raises ValueChanged and starts
 * timer1; the tick stops the timer and calls UpdateExample, which rounds two in/out pairs through
 * RoundInOut and writes a text table. The m_fEnableChanged flag gates all of this and stays false
 * until SetValues has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldeZo
{
	/// <summary>
	/// Lets the user choose how clock in/out times are rounded.
	/// </summary>
	public class ctlTimeRounding : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Custom interval in seconds, limited to 1 to 3600 by the designer settings. GetValues
		/// reads it only when radBNone, rad15 and rad30 are all unchecked.
		/// </summary>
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
		private System.Windows.Forms.Label lblSeconds;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtExample;
		/// <summary>
		/// Defers the preview refresh. No Interval is set in the designer, so it uses the WinForms
		/// default.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Gates ValueChanged and preview refreshes. A bool field starts false, so changes made
		/// before the first SetValues call raise nothing. SetValues clears it while loading, so its
		/// own radio changes are not reported.
		/// </summary>
		private bool m_fEnableChanged;


		public ctlTimeRounding()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Report rounding has no flag of its own: it is the absence of RoundClock together with an
		/// interval above 1 s. The in and out flags are filled in even when Do not round is
		/// checked, because the disabled groups keep their selections.
		/// </summary>
		public void GetValues(out WellaRia.TimecardRoundingEnum attributes, out int seconds)
		{
			attributes = WellaRia.TimecardRoundingEnum.None;

			// A result of one second means no rounding. Callers and UpdateExample treat intervals
			// of one or less as "off".
			if (radBNone.Checked)
				seconds = 1;
			else if (rad15.Checked)
				seconds = (int)(15 * WelleFen.DateUtilities.ksecMinute);
			else if (rad30.Checked)
				seconds = (int)(30 * WelleFen.DateUtilities.ksecMinute);
			else if (PrisaTia.ctlAxNUD.ValueShown(nudRound) <= 1)
				seconds = 1;
			else
				seconds = (int)PrisaTia.ctlAxNUD.ValueShown(nudRound);

			// Only the record-clock choice adds a behavior flag; radBReports and radBNone add
			// none.
			if (radBTime.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.RoundClock;

			// radInNone adds no in flag, so an in value of zero means no clock-in rounding.
			if (radInNearest.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.InNearest;
			else if (radInUp.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.InUp;
			else if (radInDown.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.InDown;
			
			// Out none maps to the explicit OutCurrent flag, while radOutShift adds no flag at
			// all. SetValues and RoundInOut read a zero out value as shift-length rounding.
			if (radOutNone.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.OutCurrent;
			else if (radOutUp.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.OutUp;
			else if (radOutDown.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.OutDown;
			else if (radOutNearest.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.OutNearest;
			else if (radOutNearestDay.Checked)
				attributes |= WellaRia.TimecardRoundingEnum.OutNearestDay;
		}


		/// <summary>
		/// Loads stored settings into the controls. It must run before the control can report
		/// changes or show a preview, because it is what sets m_fEnableChanged and starts timer1.
		/// </summary>
		public void SetValues (WellaRia.TimecardRoundingEnum attributes, int seconds)
		{
			m_fEnableChanged = false;

			// Intervals below 2 s are normalized to 1, matching what GetValues returns for "no
			// rounding".
			if (seconds < 2)
				seconds = 1;

			bool fRoundClock = (attributes & WellaRia.TimecardRoundingEnum.RoundClock) != 0;
			// GetValues has no flag for report rounding, so no rounding is recognised as a missing
			// RoundClock flag with a 1 s interval. Example: RoundClock absent with 900 s selects
			// report rounding with the 15 minute preset.
			if (!fRoundClock && seconds == 1)
			{
				radBNone.Checked	= true;		// No rounding at all
				rad15.Checked		= true;		// Reset "interval" back to the same thing for next time.
			}
			else
			{
				// Checking one behavior button clears the others in groupBox4, radBNone included,
				// because they share a container.
				radBReports.Checked	= !fRoundClock;
				radBTime.Checked	= fRoundClock;

				// 900 and 1800 are the 15 and 30 minute presets. Any other value goes to the
				// custom box, clamped to that box's range.
				if (seconds == 900)
					rad15.Checked = true;
				else if (seconds == 1800)
					rad30.Checked = true;
				else
				{
					radX.Checked		= true;
					nudRound.Value		= WelleFen.MathUtilities.Bound (nudRound.Minimum, (decimal) seconds, nudRound.Maximum);
				}
			}

			// There is no default case: a masked value that matches none of these leaves the in
			// buttons as they were.
			switch (attributes & WellaRia.TimecardRoundingEnum.InMask)
			{
				case WellaRia.TimecardRoundingEnum.InNearest:
					radInNearest.Checked = true;
					break;

				case WellaRia.TimecardRoundingEnum.InUp:
					radInUp.Checked = true;
					break;

				case WellaRia.TimecardRoundingEnum.InDown:
					radInDown.Checked = true;
					break;

				case 0:
					radInNone.Checked = true;
					break;
			}

			// As with the in switch, an unmatched out value leaves the current out selection
			// unchanged.
			switch (attributes & WellaRia.TimecardRoundingEnum.OutMask)
			{
				case WellaRia.TimecardRoundingEnum.OutNearest:
					radOutNearest.Checked = true;
					break;

				case WellaRia.TimecardRoundingEnum.OutCurrent:
					radOutNone.Checked = true;
					break;

				case WellaRia.TimecardRoundingEnum.OutUp:
					radOutUp.Checked = true;
					break;

				case WellaRia.TimecardRoundingEnum.OutDown:
					radOutDown.Checked = true;
					break;

				case WellaRia.TimecardRoundingEnum.OutNearestDay:
					radOutNearestDay.Checked = true;
					break;

				case 0:
					radOutShift.Checked = true;
					break;
			}
			m_fEnableChanged = true;
			// Refresh the sample on the next tick rather than straight away.
			timer1.Enabled = true;
		}

		/// <summary>
		/// Builds a three-row preview (actual, record, report) from a fixed day. All times are
		/// seconds since midnight, so 8:04 is 29040.
		/// </summary>
		private void UpdateExample()
		{
			// Setup: 8:04 to 11:52, 12:59 to 4:57
			int timeinActual		= (int) ((8 * WelleFen.DateUtilities.ksecHour) + (4 * WelleFen.DateUtilities.ksecMinute));
			int timeoutActual		= (int) ((11 * WelleFen.DateUtilities.ksecHour) + (52 * WelleFen.DateUtilities.ksecMinute));
			int timein2Actual		= (int) ((12 * WelleFen.DateUtilities.ksecHour) + (59 * WelleFen.DateUtilities.ksecMinute));
			int timeout2Actual		= (int) ((16 * WelleFen.DateUtilities.ksecHour) + (57 * WelleFen.DateUtilities.ksecMinute));

			// Figure out what the actual intervals will be
			int timein	, timeout;

			// Both rounded sets start from the actual times. When RoundClock is off, the record
			// row stays equal to the actual row.
			int timeinR		= timeinActual;
			int timeoutR	= timeoutActual;
			int timein2R	= timein2Actual;
			int timeout2R	= timeout2Actual;

			// Get the current selections
			WellaRia.TimecardRoundingEnum attributes;
			int intervalSeconds;
			// The preview runs on the live selections, so it shows unsaved choices.
			GetValues (out attributes, out intervalSeconds);

			// Round the records
			if (intervalSeconds > 1 && (attributes & WellaRia.TimecardRoundingEnum.RoundClock) != 0)
			{
				// The first pair passes no earlier total and is not the last entry, so the
				// day-based out modes leave its clock out alone.
				RoundInOut (intervalSeconds, attributes, 0,									false,	ref timeinR, ref timeoutR);
				// The second pair is the last entry of the day. previousSeconds is the first
				// pair's length, so day-based out rounding sees the whole day's total.
				RoundInOut (intervalSeconds, attributes, timeoutR - timeinR,				true,	ref timein2R, ref timeout2R);
			}

			// Round the reports
			timein = timeinR;
			timeout = timeoutR;
			int timein2 = timein2R;
			int timeout2 = timeout2R;
			// The report pass runs only when recorded times are left as actual. When clock times
			// are rounded, the report row equals the record row.
			if (intervalSeconds > 1 && (attributes & WellaRia.TimecardRoundingEnum.RoundClock) == 0)
			{
				RoundInOut (intervalSeconds, attributes, 0,									false,	ref timein, ref timeout);
				// Like the record pass, this uses the first pair's rounded length, because
				// reports are built from already rounded values.
				RoundInOut (intervalSeconds, attributes, timeout - timein,					true,	ref timein2, ref timeout2);
			}

			// Now stick 'em together
			System.Text.StringBuilder example = new System.Text.StringBuilder();
			AddColumn (example, "");
			AddColumn (example, "In");
			AddColumn (example, "Out");
			AddColumn (example, "In");
			AddColumn (example, "Out");
			AddColumn (example, "Hours");
			example.Append (System.Environment.NewLine);
			
			AddColumn (example, "Actual");
			AddColumn (example, GetTimeFromSeconds (timeinActual));
			AddColumn (example, GetTimeFromSeconds (timeoutActual));
			AddColumn (example, GetTimeFromSeconds (timein2Actual));
			AddColumn (example, GetTimeFromSeconds (timeout2Actual));
			// Hours are shown to two decimals. The actual sample day gives 27960 / 3600 = 7.77.
			AddColumn (example, (((decimal)(timeoutActual - timeinActual + timeout2Actual - timein2Actual))/3600m).ToString("0.00"));
			example.Append (System.Environment.NewLine);
			
			AddColumn (example, "Record");
			AddColumn (example, GetTimeFromSeconds (timeinR));
			AddColumn (example, GetTimeFromSeconds (timeoutR));
			AddColumn (example, GetTimeFromSeconds (timein2R));
			AddColumn (example, GetTimeFromSeconds (timeout2R));
			// The record row has no hours cell; only the actual and report rows carry totals.
			AddColumn (example, "");
			example.Append (System.Environment.NewLine);

			AddColumn (example, "Report");
			AddColumn (example, GetTimeFromSeconds (timein));
			AddColumn (example, GetTimeFromSeconds (timeout));
			AddColumn (example, GetTimeFromSeconds (timein2));
			AddColumn (example, GetTimeFromSeconds (timeout2));
			AddColumn (example, (((decimal)(timeout - timein + timeout2 - timein2))/3600m).ToString("0.00"));

			// Out to the textbox
			txtExample.Text = example.ToString();
		}

		private void AddColumn (System.Text.StringBuilder example, string t)
		{
			// Each cell is seven characters, right aligned, plus a space. The columns line up
			// because the example box uses a monospaced font.
			example.Append (WelleFen.StringUtilities.RightAlignText (t, 7));
			example.Append (" ");
		}

		/// <summary>
		/// Formats seconds since midnight as h:mm followed by am or pm. Example: 29040 is hour 8
		/// with 240 s left, and 240 is under ten minutes, so a zero is padded in to give 8:04am.
		/// </summary>
		private string GetTimeFromSeconds (int time)
		{
			string s;
			string ampm;
			// Times at or past noon are shown on a 12-hour clock. Seconds are dropped, so 61020
			// shows as 4:57pm.
			if (time >= WelleFen.DateUtilities.ksec12Hours)
			{
				time -= (int)WelleFen.DateUtilities.ksec12Hours;
				ampm = "pm";
			}
			else
				ampm = "am";
			s = (time / WelleFen.DateUtilities.ksecHour).ToString();
			time %= (int)WelleFen.DateUtilities.ksecHour;
			// Hour 0 is shown as 12, so midnight and noon read 12:xx.
			if (s == "0")
				s = "12";
			s += ":";
			if (time < 10 * WelleFen.DateUtilities.ksecMinute)
				s += "0";
			s += (time / WelleFen.DateUtilities.ksecMinute).ToString();
			s += ampm;
			return s;
		}

		/// <summary>
		/// Rounds one in/out pair in place to multiples of round seconds. The tests run in a fixed
		/// order and each compares a whole flag pattern, so the first pattern fully present wins.
		/// With 900 s on 8:04 (29040): truncation gives 28800 (8:00); nearest rounds 32.27 to 32,
		/// also 28800; up gives ((29039 / 900) + 1) * 900 = 29700 (8:15).
		/// </summary>
		private void RoundInOut (int round, WellaRia.TimecardRoundingEnum attributes, int previousSeconds, bool lastEntryOfDay, ref int timein, ref int timeout)
		{
			// First clock in
			if ((attributes & WellaRia.TimecardRoundingEnum.InMask) == WellaRia.TimecardRoundingEnum.InMask)
				timein = (timein / round) * round;
			else if ((attributes & WellaRia.TimecardRoundingEnum.InNearest) == WellaRia.TimecardRoundingEnum.InNearest)
				timein = (int) Math.Round ((decimal) timein / (decimal) round) * round;
			else if ((attributes & WellaRia.TimecardRoundingEnum.InUp) == WellaRia.TimecardRoundingEnum.InUp)
				timein = (((timein - 1) / round) + 1) * round;

			// Now clock out.
			// Can be tricky since we might want to round based on work shift length.
			if ((attributes & WellaRia.TimecardRoundingEnum.OutNearestDay) == WellaRia.TimecardRoundingEnum.OutNearestDay)
			{
				// Only the day's last pair is changed, so its clock out absorbs the whole day's
				// rounding. Example at 900 s: 13680 + 14280 = 27960 rounds to 27900, a delta of
				// -60, which moves 4:57pm to 4:56pm.
				if (lastEntryOfDay)
				{
					// Figure out the new time, but don't change the clock in -- just the clock out.
					int totalHoursToday = previousSeconds + (timeout - timein);
					// Math.Round on a decimal rounds halves to the even multiple. A total exactly
					// half an interval off can therefore go either way.
					int totalDay = (int) Math.Round ((decimal) totalHoursToday / (decimal) round) * round;
					int	delta = totalDay - totalHoursToday;
					timeout = timeout + delta;
				}
			}
			else if ((attributes & WellaRia.TimecardRoundingEnum.OutDown) == WellaRia.TimecardRoundingEnum.OutDown)
				timeout = (timeout / round) * round;
			else if ((attributes & WellaRia.TimecardRoundingEnum.OutNearest) == WellaRia.TimecardRoundingEnum.OutNearest)
				timeout = (int) Math.Round ((decimal) timeout / (decimal) round) * round;
			else if ((attributes & WellaRia.TimecardRoundingEnum.OutUp) == WellaRia.TimecardRoundingEnum.OutUp)
				timeout = (((timeout - 1) / round) + 1) * round;
			else if ((attributes & WellaRia.TimecardRoundingEnum.OutCurrent) == 0)
			{
				// Shift-length rounding, reached when the out bits hold no mode. Days over eight
				// hours round down and all others round up, in each case by moving the last clock
				// out. Example at 900 s: 27960 is under 28800, so it rounds up to 28800, a delta
				// of 840, and 4:57pm becomes 5:11pm for 8.00 hours.
				if (lastEntryOfDay)
				{
					// Figure out the new time, but don't change the clock in -- just the clock out.
					int totalHoursToday = previousSeconds + (timeout - timein);
					int totalOut;
					if (totalHoursToday > 8 * WelleFen.DateUtilities.ksecHour)
						totalOut = (totalHoursToday / round) * round;	// Down
					else
						totalOut = (((totalHoursToday - 1) / round) + 1) * round;	// Up
					int	delta = totalOut - totalHoursToday;
					timeout = timeout + delta;
				}
			}
		}

		/// <summary>
		/// Occurs when a selection changes.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Adapter with the EventHandler signature, so the designer can wire control events to the
		/// parameterless version.
		/// </summary>
		private void MaybeRaiseChanged (object sender, EventArgs e)
		{
			MaybeRaiseChanged();
		}

		/// <summary>
		/// Raises a ValueChanged event.
		/// </summary>
		private void MaybeRaiseChanged ()
		{
			if (m_fEnableChanged)
			{
				// The timer coalesces a burst of change events into one preview refresh.
				// timer1_Tick disables it again.
				timer1.Enabled = true;
				if (this.ValueChanged != null)
					ValueChanged (this, new EventArgs());
			}
		}

		/// <summary>
		/// radX is wired here rather than to MaybeRaiseChanged, so this handler must raise the
		/// change itself.
		/// </summary>
		private void radX_CheckedChanged(object sender, System.EventArgs e)
		{
			// The custom seconds box only applies while its radio button is checked.
			nudRound.Enabled = radX.Checked;
			lblSeconds.Enabled = radX.Checked;
			MaybeRaiseChanged();
		}

		private void radBNone_CheckedChanged(object sender, System.EventArgs e)
		{
			// With "Do not round" selected, the interval and the in/out choices are disabled but
			// keep their selections.
			bool fRound = !radBNone.Checked;
			gbInterval.Enabled = fRound;
			gbTimeIn.Enabled = fRound;
			gbTimeOut.Enabled = fRound;
			MaybeRaiseChanged();
		}

		/// <summary>
		/// components holds timer1, so disposing it also disposes the timer along with the control.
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

		#region Component Designer generated code
		/// <summary>
		/// Designer-built layout and event wiring. The interval and in/out groups and nudRound
		/// start disabled, to match the initially checked Do not round and 15 minute buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gbTimeIn = new System.Windows.Forms.GroupBox();
			this.radInNone = new System.Windows.Forms.RadioButton();
			this.radInNearest = new System.Windows.Forms.RadioButton();
			this.radInUp = new System.Windows.Forms.RadioButton();
			this.radInDown = new System.Windows.Forms.RadioButton();
			this.gbTimeOut = new System.Windows.Forms.GroupBox();
			this.radOutNearestDay = new System.Windows.Forms.RadioButton();
			this.radOutNearest = new System.Windows.Forms.RadioButton();
			this.radOutNone = new System.Windows.Forms.RadioButton();
			this.radOutShift = new System.Windows.Forms.RadioButton();
			this.radOutUp = new System.Windows.Forms.RadioButton();
			this.radOutDown = new System.Windows.Forms.RadioButton();
			this.gbInterval = new System.Windows.Forms.GroupBox();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.nudRound = new System.Windows.Forms.NumericUpDown();
			this.radX = new System.Windows.Forms.RadioButton();
			this.rad30 = new System.Windows.Forms.RadioButton();
			this.rad15 = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.radBNone = new System.Windows.Forms.RadioButton();
			this.radBTime = new System.Windows.Forms.RadioButton();
			this.radBReports = new System.Windows.Forms.RadioButton();
			this.txtExample = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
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
			this.gbTimeIn.Text = "\"Clock In\" Rounding";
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
			this.gbTimeOut.Text = "\"Clock Out\" Rounding";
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
																																							this.lblSeconds,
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
			this.gbInterval.Text = "Clock In/Out Rounding Interval";
			// 
			// lblSeconds
			// 
			this.lblSeconds.Location = new System.Drawing.Point(200, 72);
			this.lblSeconds.Name = "lblSeconds";
			this.lblSeconds.Size = new System.Drawing.Size(56, 23);
			this.lblSeconds.TabIndex = 240;
			this.lblSeconds.Text = "seconds";
			this.lblSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRound
			// 
			this.nudRound.Enabled = false;
			this.nudRound.Location = new System.Drawing.Point(136, 72);
			this.nudRound.Maximum = new decimal(new int[] {
																											  3600,
																											  0,
																											  0,
																											  0});
			this.nudRound.Minimum = new decimal(new int[] {
																											  1,
																											  0,
																											  0,
																											  0});
			this.nudRound.Name = "nudRound";
			this.nudRound.Size = new System.Drawing.Size(56, 20);
			this.nudRound.TabIndex = 235;
			this.nudRound.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudRound.Value = new decimal(new int[] {
																								1,
																								0,
																								0,
																								0});
			this.nudRound.ValueChanged += new System.EventHandler(this.MaybeRaiseChanged);
			this.nudRound.TextChanged += new System.EventHandler(this.MaybeRaiseChanged);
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
			this.groupBox4.Text = "Clock In/Out Rounding Behavior";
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
			// txtExample
			// 
			this.txtExample.BackColor = System.Drawing.SystemColors.Control;
			this.txtExample.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtExample.Location = new System.Drawing.Point(352, 120);
			this.txtExample.Multiline = true;
			this.txtExample.Name = "txtExample";
			this.txtExample.Size = new System.Drawing.Size(336, 96);
			this.txtExample.TabIndex = 401;
			this.txtExample.Text = "textBox1";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(352, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 402;
			this.label1.Text = "Example of rounding with current selections";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ctlTimeRounding
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.label1,
																																 this.txtExample,
																																 this.groupBox4,
																																 this.gbInterval,
																																 this.gbTimeOut,
																																 this.gbTimeIn});
			this.Name = "ctlTimeRounding";
			this.Size = new System.Drawing.Size(688, 352);
			this.gbTimeIn.ResumeLayout(false);
			this.gbTimeOut.ResumeLayout(false);
			this.gbInterval.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudRound)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stop the timer first so each change gives only one refresh.
			timer1.Enabled = false;
			// UpdateExample reads the controls through GetValues, so by the time of the tick all
			// pending changes are in place.
			UpdateExample();
		}
	}
}
