/*
 * Lets the user pick a rounding interval for time worked and exposes it as a number of seconds.
 * Seconds returns 1 for no rounding, 900 or 1800 for the 15- and 30-minute presets, or the custom
 * value from the numeric box. The setter selects the matching radio button while ValueChanged is
 * detached, so setting the value from code raises no event. The setter is also the only place
 * RaiseValueChanged is attached, so user changes raise ValueChanged only after Seconds has been
 * set once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalveVelCtls
{
	/// <summary>
	/// Summary description for ctlTimecardRounding.
	/// </summary>
	public class ctlTimecardRounding : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudRound;
		private System.Windows.Forms.RadioButton rad15;
		private System.Windows.Forms.RadioButton radNoRound;
		private System.Windows.Forms.RadioButton radX;
		private System.Windows.Forms.RadioButton rad30;

		private System.ComponentModel.Container components = null;

		public ctlTimecardRounding()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Dispose and global properties
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				} // if
			} // if
			base.Dispose(disposing);
		} // Dispose
		#endregion

		#region public stuff
		public int Seconds
		{
			get
			{
				// Options are tested in order; for example, rad15 gives 15 * 60 = 900, and radX
				// gives the box value, which stays between 1 and 3600.
				if( radNoRound.Checked )
					return 1;
				else if( rad15.Checked )
					return 15 * 60;
				else if( rad30.Checked )
					return 30 * 60;
				else
					return Decimal.ToInt32(nudRound.Value);
			}
			set
			{
				// here we are setting it from the outside, so we need to go through the motions without
				// raising the events
				EventHandler oHandler = new System.EventHandler(RaiseValueChanged);
				// A new delegate for the same method and target compares equal, so these lines
				// remove the existing subscriptions; removing one that is not attached does
				// nothing.
				nudRound.TextChanged -= oHandler;
				nudRound.ValueChanged-= oHandler;
				radNoRound.CheckedChanged -= oHandler;
				rad15.CheckedChanged -= oHandler;
				rad30.CheckedChanged -= oHandler;
				radX.CheckedChanged-= oHandler;

				// The box is reset to its minimum so that choosing a preset leaves no stale custom
				// value behind.
				nudRound.Value = 1;

				// A value of 1, 900 or 1800 maps to a preset; any other value selects the custom
				// option.
				if( value == 1 )
					radNoRound.Checked = true;
				else if( value == 15 * 60 )
					rad15.Checked = true;
				else if( value == 30 * 60 )
					rad30.Checked = true;
				else
				{
					radX.Checked = true;
					// NumericUpDown throws ArgumentOutOfRangeException for values outside 1 to
					// 3600, for example 7200.
					nudRound.Value = value;
				}

				// Set explicitly because radX_CheckedChanged does not fire when radX was already
				// checked.
				nudRound.Enabled = radX.Checked;
				nudRound.TextChanged += oHandler;
				nudRound.ValueChanged+= oHandler;
				radNoRound.CheckedChanged += oHandler;
				rad15.CheckedChanged += oHandler;
				rad30.CheckedChanged += oHandler;
				radX.CheckedChanged+= oHandler;

			} // set
		} // Seconds

		public event EventHandler ValueChanged;
		#endregion
		#region event handling
		private void radX_CheckedChanged(object sender, System.EventArgs e)
		{
			nudRound.Enabled = radX.Checked;
		}

		private void RaiseValueChanged(Object sender, EventArgs args)
		{
			// No event is raised when nothing has subscribed.
			if( ValueChanged != null )
				ValueChanged(this, new EventArgs() );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.nudRound = new System.Windows.Forms.NumericUpDown();
			this.radX = new System.Windows.Forms.RadioButton();
			this.rad30 = new System.Windows.Forms.RadioButton();
			this.rad15 = new System.Windows.Forms.RadioButton();
			this.radNoRound = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.nudRound)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(192, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 12;
			this.label1.Text = "seconds";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			this.radX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radX.Location = new System.Drawing.Point(0, 72);
			this.radX.Name = "radX";
			this.radX.Size = new System.Drawing.Size(128, 24);
			this.radX.TabIndex = 10;
			this.radX.Text = "Round to the nearest";
			this.radX.CheckedChanged += new System.EventHandler(this.radX_CheckedChanged);
			// 
			// rad30
			// 
			this.rad30.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rad30.Location = new System.Drawing.Point(0, 48);
			this.rad30.Name = "rad30";
			this.rad30.Size = new System.Drawing.Size(256, 24);
			this.rad30.TabIndex = 9;
			this.rad30.Text = "Round time worked to the nearest 30 minutes";
			// 
			// rad15
			// 
			this.rad15.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rad15.Location = new System.Drawing.Point(0, 24);
			this.rad15.Name = "rad15";
			this.rad15.Size = new System.Drawing.Size(256, 24);
			this.rad15.TabIndex = 8;
			this.rad15.Text = "Round time worked to the nearest 15 minutes";
			// 
			// radNoRound
			// 
			this.radNoRound.Checked = true;
			this.radNoRound.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radNoRound.Name = "radNoRound";
			this.radNoRound.Size = new System.Drawing.Size(184, 24);
			this.radNoRound.TabIndex = 7;
			this.radNoRound.TabStop = true;
			this.radNoRound.Text = "Do not round";
			// 
			// ctlTimecardRounding
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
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
		#endregion


	} // class ctlTimecardRounding
} // namespace
