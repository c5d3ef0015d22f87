/*
 * A settings panel for what happens when an out punch is missed: a numeric box holds the hours
 * threshold and three radio buttons in groupBox1 pick the action. LoadSettings fills the controls
 * from a PunchBehaviorEnum and a seconds count via NullableDate's helpers, and GetSettings reads
 * them back the same way. Edits to the numeric box, or to the radio buttons once loaded, go
 * through MaybeRaiseDirty, which sets the public Dirty flag and raises DirtyRaised once until the
 * owner clears Dirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace NorneTo
{
	/// <summary>
	/// Summary description for ctlMissedPunchBehavior.
	/// </summary>
	public class ctlMissedPunchBehavior : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private PrisaTia.ctlAxNUD ctlAxNUD1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radNothing;
		private System.Windows.Forms.RadioButton radZero;
		private System.Windows.Forms.RadioButton radClockOut;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlMissedPunchBehavior()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void LoadSettings(PunchBehaviorEnum behavior, int missedPunchSeconds)
		{
			this.ctlAxNUD1.Value = NullableDecimal.FromDecimal(NullableDate.ConvertSecondsToHours(missedPunchSeconds));

			// Detaching the handler keeps the radio changes made while loading from marking the
			// control dirty.
			EventHandler DirtyHandler = new EventHandler (MaybeRaiseDirty);
			this.radZero.CheckedChanged -= DirtyHandler;
			this.radNothing.CheckedChanged -= DirtyHandler;
			this.radClockOut.CheckedChanged -= DirtyHandler;

			switch (behavior)
			{
				case PunchBehaviorEnum.ClockOutAtEndOfShift:
					this.radClockOut.Checked = true;
					break;
				case PunchBehaviorEnum.DoNothing:
					this.radNothing.Checked = true;
					break;

				case PunchBehaviorEnum.ZeroOutTime:
					this.radZero.Checked = true;
					break;

				// An unlisted value throws before the handlers are reattached.
				default:
					throw new ApplicationException("Unhandled case in LoadSettings " + ((int) behavior).ToString());					

			}
			// InitializeComponent wires only the numeric box, so the radio buttons mark the
			// control dirty only after the first successful LoadSettings. The removal above uses a
			// delegate that compares equal to this one, so repeated loads never stack duplicate
			// handlers.
			this.radZero.CheckedChanged += DirtyHandler;
			this.radNothing.CheckedChanged += DirtyHandler;
			this.radClockOut.CheckedChanged += DirtyHandler;
		}

		/// <summary>
		/// ClockOutAtEndOfShift is the fallback whenever neither of the other two buttons is checked.
		/// </summary>
		public void GetSettings(out WellaRia.PunchBehaviorEnum behavior, out int missedPunchSeconds)
		{
			// Radio buttons sharing groupBox1 uncheck each other, so at most one of these tests
			// can succeed.
			if (radNothing.Checked)
			{
				behavior = PunchBehaviorEnum.DoNothing;
			}
			else if (radZero.Checked)
			{
				behavior = PunchBehaviorEnum.ZeroOutTime;
			}
			else
			{
				behavior = PunchBehaviorEnum.ClockOutAtEndOfShift;
			}

			missedPunchSeconds = NullableDate.ConvertHoursToSeconds(this.ctlAxNUD1.Value.Decimal, true);
		}

		/// <summary>
		/// Backing delegate for DirtyRaised, null while nobody is subscribed, which MaybeRaiseDirty
		/// checks before invoking it.
		/// </summary>
		private System.EventHandler _DirtyEvent;
		public event System.EventHandler DirtyRaised
		{
			add {_DirtyEvent += value;}
			remove {_DirtyEvent -= value;}
		}
		/// <summary>
		/// The owner resets this public field to false to re-arm DirtyRaised.
		/// </summary>
		public bool Dirty;
		/// <summary>
		/// This is wired to the numeric box's TextChanged event and, outside of loading, to the
		/// radio buttons.
		/// </summary>
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// The event fires only on the first change. Unlike ctlHoursRounding, Dirty is set even
		/// when nobody is subscribed. It stays set until the caller resets the public field.
		/// </summary>
		private void MaybeRaiseDirty ()
		{
			// Dirty is set only after the event fires, so a DirtyRaised handler still reads Dirty
			// as false.
			if (!this.Dirty)
				if (_DirtyEvent != null)
					_DirtyEvent(this, new EventArgs());

			this.Dirty = true;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; base.Dispose releases the child
			// controls.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlAxNUD1 = new PrisaTia.ctlAxNUD();
			this.radNothing = new System.Windows.Forms.RadioButton();
			this.radZero = new System.Windows.Forms.RadioButton();
			this.radClockOut = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Out punch is considered missed if more than";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(288, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(168, 23);
			this.label2.TabIndex = 20;
			this.label2.Text = "hours passes between punches.";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlAxNUD1
			// 
			this.ctlAxNUD1.Checked = true;
			this.ctlAxNUD1.DecimalPlaces = 2;
			this.ctlAxNUD1.FreeForm = false;
			this.ctlAxNUD1.Increment = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.ctlAxNUD1.Location = new System.Drawing.Point(232, 0);
			this.ctlAxNUD1.Maximum = new System.Decimal(new int[] {
																	  -1,
																	  -1,
																	  -1,
																	  0});
			this.ctlAxNUD1.Minimum = new System.Decimal(new int[] {
																	  -1,
																	  -1,
																	  -1,
																	  -2147483648});
			this.ctlAxNUD1.Name = "ctlAxNUD1";
			this.ctlAxNUD1.ShowCheckBox = false;
			this.ctlAxNUD1.Size = new System.Drawing.Size(56, 20);
			this.ctlAxNUD1.TabEnable = true;
			this.ctlAxNUD1.TabIndex = 10;
			this.ctlAxNUD1.TextChanged += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// radNothing
			// 
			this.radNothing.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radNothing.Location = new System.Drawing.Point(8, 72);
			this.radNothing.Name = "radNothing";
			this.radNothing.Size = new System.Drawing.Size(344, 24);
			this.radNothing.TabIndex = 60;
			this.radNothing.Text = "Nothing. Clock out even if shift is longer than the time above.";
			// 
			// radZero
			// 
			this.radZero.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radZero.Location = new System.Drawing.Point(8, 24);
			this.radZero.Name = "radZero";
			this.radZero.Size = new System.Drawing.Size(432, 24);
			this.radZero.TabIndex = 40;
			this.radZero.Text = "Zero out last entry. Set last clock out=last clock in and then punch in now.";
			// 
			// radClockOut
			// 
			this.radClockOut.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radClockOut.Location = new System.Drawing.Point(8, 48);
			this.radClockOut.Name = "radClockOut";
			this.radClockOut.Size = new System.Drawing.Size(352, 24);
			this.radClockOut.TabIndex = 50;
			this.radClockOut.Text = "End of shift. Set last clock out to end of shift and then punch in now.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radNothing,
																					this.radZero,
																					this.radClockOut});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(0, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 104);
			this.groupBox1.TabIndex = 30;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "If an out punch is missed then...";
			// 
			// ctlMissedPunchBehavior
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.ctlAxNUD1,
																		  this.label2,
																		  this.label1});
			this.Name = "ctlMissedPunchBehavior";
			this.Size = new System.Drawing.Size(456, 136);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
