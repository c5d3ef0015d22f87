/*
 * Edits a date range with two ctlAxDateTimePicker controls on either side of a "to" label. A
 * change in either picker is passed on as this control's ValueChanged. Start and Stop read and
 * write the pickers' NullableDate values directly, and nothing is checked as they are set.
 * ValidatePeriod is the only place that tests the order of the two dates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// A start and a stop date. Either can be left open when its checkbox is shown; a closed
	/// period is valid only when the start is on or before the stop.
	/// </summary>
	public class ctlAxPeriod : System.Windows.Forms.UserControl
	{
		private PrisaTia.ctlAxDateTimePicker dtpStart;
		private PrisaTia.ctlAxDateTimePicker dtpStop;
		private System.Windows.Forms.Label lblTo;

		public event EventHandler ValueChanged;

		public ctlAxPeriod()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hidden keeps the designer from writing this value into InitializeComponent; the value is
		/// set at run time.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NullableDate Start
		{
			get { return dtpStart.Value; }
			set { dtpStart.Value = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NullableDate Stop
		{
			get { return dtpStop.Value; }
			set { dtpStop.Value = value; }
		}

		public void SetPeriod(DateTime start, DateTime stop)
		{
			dtpStart.Value = new NullableDate(start);
			dtpStop.Value = new NullableDate(stop);
		}

		/// <summary>
		/// Tells the user and returns false when the start falls after the stop.
		/// </summary>
		public bool ValidatePeriod()
		{
			NullableDate start = Start;
			NullableDate stop = Stop;
			// An open end skips the test. Comparing .Date drops the time of day, so a start at
			// 17:00 and a stop at 09:00 on the same day pass.
			if (!start.IsNull && !stop.IsNull && start.Date.Date > stop.Date.Date)
			{
				StandardMsgs.Warn(this, "The start date must be on or before the stop date.", "Invalid Period");
				return false;
			}
			return true;
		}

		public bool ShowCheckBoxStart
		{
			get { return dtpStart.ShowCheckbox; }
			set { dtpStart.ShowCheckbox = value; }
		}

		public bool ShowCheckBoxStop
		{
			get { return dtpStop.ShowCheckbox; }
			set { dtpStop.ShowCheckbox = value; }
		}

		public string ToText
		{
			get { return lblTo.Text; }
			set { lblTo.Text = value; }
		}

		public DateTime MinDate
		{
			// The getter reads only the start picker and the setter writes both. After StartMin or
			// StopMin gives the two pickers different limits, this reports the start picker's
			// limit.
			get { return dtpStart.MinDate; }
			set
			{
				dtpStart.MinDate = value;
				dtpStop.MinDate = value;
			}
		}

		public DateTime MaxDate
		{
			// Mirrors MinDate: the getter reads the stop picker only.
			get { return dtpStop.MaxDate; }
			set
			{
				dtpStart.MaxDate = value;
				dtpStop.MaxDate = value;
			}
		}

		/// <summary>
		/// These four set one picker alone, so they override MinDate or MaxDate for one end when
		/// set after them.
		/// </summary>
		public DateTime StartMin
		{
			get { return dtpStart.MinDate; }
			set { dtpStart.MinDate = value; }
		}

		public DateTime StartMax
		{
			get { return dtpStart.MaxDate; }
			set { dtpStart.MaxDate = value; }
		}

		public DateTime StopMin
		{
			get { return dtpStop.MinDate; }
			set { dtpStop.MinDate = value; }
		}

		public DateTime StopMax
		{
			get { return dtpStop.MaxDate; }
			set { dtpStop.MaxDate = value; }
		}

		/// <summary>
		/// Both pickers feed this handler, so subscribers always see this control as the sender and
		/// EventArgs.Empty, never the inner picker.
		/// </summary>
		private void RaiseChange(object sender, EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.dtpStart = new PrisaTia.ctlAxDateTimePicker();
			this.dtpStop = new PrisaTia.ctlAxDateTimePicker();
			this.lblTo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// dtpStart
			// 
			this.dtpStart.Location = new System.Drawing.Point(0, 0);
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.Size = new System.Drawing.Size(104, 20);
			this.dtpStart.TabIndex = 0;
			this.dtpStart.ValueChanged += new System.EventHandler(this.RaiseChange);
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(108, 2);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(24, 16);
			this.lblTo.Text = "to";
			this.lblTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dtpStop
			// 
			this.dtpStop.Location = new System.Drawing.Point(136, 0);
			this.dtpStop.Name = "dtpStop";
			this.dtpStop.Size = new System.Drawing.Size(104, 20);
			this.dtpStop.TabIndex = 1;
			this.dtpStop.ValueChanged += new System.EventHandler(this.RaiseChange);
			// 
			// ctlAxPeriod
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dtpStart,
																		  this.lblTo,
																		  this.dtpStop});
			this.Name = "ctlAxPeriod";
			this.Size = new System.Drawing.Size(240, 20);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
