/*
 * A yes/no choice, shown as two radio buttons, of whether entered hours are interpolated when
 * stored as seconds. Checked reads and writes the Yes button. A user change raises CheckedChanged
 * once and then sets Dirty, so later changes stay silent until a caller clears Dirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorneTo
{
	/// <summary>
	/// Summary description for ctlHoursRounding.
	/// </summary>
	public class ctlHoursRounding : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radNo;
		private System.Windows.Forms.RadioButton radYes;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Becomes true only when CheckedChanged is actually raised; if nothing has subscribed, it
		/// stays false and the next change tries again.
		/// </summary>
		public bool Dirty = false;

		public ctlHoursRounding()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public event System.EventHandler CheckedChanged;
		protected void OnCheckChanged(object sender, EventArgs e)
		{
			if (!this.Dirty)
			{
				if (CheckedChanged != null)
				{
					CheckedChanged(this, e);
					this.Dirty = true;
				}
			}
		}

		public bool Checked 
		{
			get {return this.radYes.Checked;}
			// The handler is detached while the buttons are set, so a change made in code raises
			// nothing. Removing a newly created delegate works because delegates for the same
			// method and target compare equal. InitializeComponent does not wire the radio
			// buttons, so user clicks raise nothing until this setter has run once.
			set 
			{
				EventHandler handler = new EventHandler (OnCheckChanged);
				this.radYes.CheckedChanged -= handler;
				this.radNo.CheckedChanged -= handler;

				this.radYes.Checked = value;
				this.radNo.Checked = !value;

				this.radYes.CheckedChanged += handler;
				this.radNo.CheckedChanged += handler;
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radYes = new System.Windows.Forms.RadioButton();
			this.radNo = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radYes,
																					this.radNo});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "\"Entered Hours\" to \"Recorded Seconds\" Interpolation";
			// 
			// radYes
			// 
			this.radYes.Checked = true;
			this.radYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radYes.Location = new System.Drawing.Point(8, 48);
			this.radYes.Name = "radYes";
			this.radYes.Size = new System.Drawing.Size(304, 24);
			this.radYes.TabIndex = 1;
			this.radYes.TabStop = true;
			this.radYes.Text = "Interpolate. Record 0.16 hrs as 600 seconds (10 minutes).";
			// 
			// radNo
			// 
			this.radNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radNo.Location = new System.Drawing.Point(8, 24);
			this.radNo.Name = "radNo";
			this.radNo.Size = new System.Drawing.Size(304, 24);
			this.radNo.TabIndex = 0;
			this.radNo.Text = "&No interpolation. Record 0.16 hrs as 576 seconds";
			// 
			// ctlHoursRounding
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "ctlHoursRounding";
			this.Size = new System.Drawing.Size(320, 80);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
