/*
 * Lets the user pick a timecard rounding interval in seconds: no rounding (1), 15 minutes (900),
 * 30 minutes (1800), or a custom value from the numeric box. Seconds converts between the radio
 * buttons and that number. ValueChanged fires when the user changes the choice, but not when
 * Seconds is assigned in code.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldeZo
{
	public class ctlTimecardRounding : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.NumericUpDown nudRound;
		private System.Windows.Forms.RadioButton rad15;
		private System.Windows.Forms.RadioButton radNoRound;
		private System.Windows.Forms.RadioButton radX;
		private System.Windows.Forms.RadioButton rad30;
		private System.Windows.Forms.Label lblSeconds;

		private System.ComponentModel.Container components = null;

		public ctlTimecardRounding()
		{
			InitializeComponent();
		}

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

		public int Seconds
		{
			get
			{
				// The presets are checked in order and the numeric box is the fallback, so with
				// radX checked and 300 entered the result is 300.
				if     ( radNoRound.Checked ) return 1;
				else if( rad15     .Checked ) return 900;
				else if( rad30     .Checked ) return 1800;
				else                          return Decimal.ToInt32( nudRound.Value );
			}
			set
			{
				// A new delegate with the same target and method compares equal, so this detaches
				// the handler attached earlier and keeps the assignment below from raising
				// ValueChanged.
				EventHandler handler = new EventHandler( RaiseValueChanged );
				nudRound     .TextChanged   -= handler;
				nudRound     .ValueChanged  -= handler;
				radNoRound   .CheckedChanged-= handler;
				rad15        .CheckedChanged-= handler;
				rad30        .CheckedChanged-= handler;
				radX         .CheckedChanged-= handler;
				// The box is reset to its minimum so that choosing a preset leaves no stale custom
				// value.
				nudRound.Value = 1;
				if     ( value    == 1    ) radNoRound.Checked = true;
				else if( value    == 900  ) rad15     .Checked = true;
				else if( value    == 1800 ) rad30     .Checked = true;
				else
				{
					radX  .Checked = true;
					// NumericUpDown throws ArgumentOutOfRangeException outside its 1 to 3600
					// range, so 7200 fails here.
					nudRound    .Value = value;
				}
				nudRound .Enabled = radX.Checked;
				lblSeconds.Enabled = radX.Checked;
				nudRound     .TextChanged   += handler;
				nudRound     .ValueChanged  += handler;
				radNoRound   .CheckedChanged+= handler;
				rad15        .CheckedChanged+= handler;
				rad30        .CheckedChanged+= handler;
				radX         .CheckedChanged+= handler;
			}
		}

		private void radX_CheckedChanged( object sender, System.EventArgs e )
		{
			nudRound.Enabled = radX.Checked;
		}


		private EventHandler EventValueChanged;
		public event EventHandler ValueChanged
		{
			add
			{
				EventValueChanged += value;
			}
			remove
			{
				EventValueChanged -= value;
			}
		}

		private void RaiseValueChanged( object sender, EventArgs args )
		{
			// The sender is always this control, never the inner control that changed.
			if( EventValueChanged != null )
				EventValueChanged( this, new EventArgs() );
		}

		private void InitializeComponent()
		{
			this.lblSeconds = new System.Windows.Forms.Label();
			this.nudRound = new System.Windows.Forms.NumericUpDown();
			this.radX = new System.Windows.Forms.RadioButton();
			this.rad30 = new System.Windows.Forms.RadioButton();
			this.rad15 = new System.Windows.Forms.RadioButton();
			this.radNoRound = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.nudRound)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSeconds
			// 
			this.lblSeconds.Location = new System.Drawing.Point(192, 72);
			this.lblSeconds.Name = "lblSeconds";
			this.lblSeconds.Size = new System.Drawing.Size(56, 23);
			this.lblSeconds.TabIndex = 12;
			this.lblSeconds.Text = "seconds";
			this.lblSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRound
			// 
			this.nudRound.Enabled = false;
			this.nudRound.Location = new System.Drawing.Point(128, 72);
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
			this.nudRound.TabIndex = 11;
			this.nudRound.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudRound.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// radX
			// 
			this.radX.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radX.Location = new System.Drawing.Point(0, 72);
			this.radX.Name = "radX";
			this.radX.Size = new System.Drawing.Size(128, 24);
			this.radX.TabIndex = 10;
			this.radX.Text = "Round to the nearest";
			this.radX.CheckedChanged += new System.EventHandler(this.radX_CheckedChanged);
			// 
			// rad30
			// 
			this.rad30.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad30.Location = new System.Drawing.Point(0, 48);
			this.rad30.Name = "rad30";
			this.rad30.Size = new System.Drawing.Size(256, 24);
			this.rad30.TabIndex = 9;
			this.rad30.Text = "Round time worked to the nearest 30 minutes";
			// 
			// rad15
			// 
			this.rad15.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad15.Location = new System.Drawing.Point(0, 24);
			this.rad15.Name = "rad15";
			this.rad15.Size = new System.Drawing.Size(256, 24);
			this.rad15.TabIndex = 8;
			this.rad15.Text = "Round time worked to the nearest 15 minutes";
			// 
			// radNoRound
			// 
			this.radNoRound.Checked = true;
			this.radNoRound.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radNoRound.Name = "radNoRound";
			this.radNoRound.Size = new System.Drawing.Size(184, 24);
			this.radNoRound.TabIndex = 7;
			this.radNoRound.TabStop = true;
			this.radNoRound.Text = "Do not round";
			// 
			// ctlTimecardRounding
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblSeconds,
																		  this.nudRound,
																		  this.radX,
																		  this.rad30,
																		  this.rad15,
																		  this.radNoRound});
			this.Name = "ctlTimecardRounding";
			this.Size = new System.Drawing.Size(256, 96);
			((System.ComponentModel.ISupportInitialize)(this.nudRound)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
