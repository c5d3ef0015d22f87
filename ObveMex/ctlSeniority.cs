/*
 * Shows a label and a short-format date picker and hands out the picked date without its time of
 * day. The picker's ValueChanged runs HandleDirty, except inside the setter, which unhooks it for
 * its own assignment. SetPermission hides or locks the control from the read and write flags.
 */
using System;
using System.Windows.Forms;
using WelleFen;

namespace ObveMex
{
	/// <summary>
	/// The date an employee's seniority begins, on the person window. A date set from code does
	/// not mark it dirty; the first change by the user raises DirtyRaised.
	/// </summary>
	public class ctlSeniority : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblSeniority;
		private System.Windows.Forms.DateTimePicker dtSeniority;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Never cleared in this control, so a caller must set it back to false to hear about the
		/// next change.
		/// </summary>
		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlSeniority()
		{
			InitializeComponent();
		}

		public DateTime SeniorityBegins
		{
			// .Date drops the time, so a value set as 14:30 reads back as midnight of that day.
			get { return dtSeniority.Value.Date; }
			set
			{
				// Removing first and adding after keeps exactly one handler attached, since
				// InitializeComponent already added it once.
				dtSeniority.ValueChanged -= new EventHandler(HandleDirty);
				dtSeniority.Value = value;
				dtSeniority.ValueChanged += new EventHandler(HandleDirty);
			}
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			// The flags are tested apart: Read alone shows the date but locks it, and Write
			// without Read still hides it.
			Visible = (permission & ReadWriteEnum.Read) != 0;
			dtSeniority.Enabled = (permission & ReadWriteEnum.Write) != 0;
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
			Dirty = true;
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblSeniority = new System.Windows.Forms.Label();
			this.dtSeniority = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// lblSeniority
			// 
			this.lblSeniority.Location = new System.Drawing.Point(0, 0);
			this.lblSeniority.Name = "lblSeniority";
			this.lblSeniority.Size = new System.Drawing.Size(104, 20);
			this.lblSeniority.Text = "Seniority Begins";
			this.lblSeniority.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtSeniority
			// 
			this.dtSeniority.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtSeniority.Location = new System.Drawing.Point(104, 0);
			this.dtSeniority.Name = "dtSeniority";
			this.dtSeniority.Size = new System.Drawing.Size(104, 20);
			this.dtSeniority.TabIndex = 0;
			this.dtSeniority.ValueChanged += new System.EventHandler(this.HandleDirty);
			// 
			// ctlSeniority
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblSeniority, this.dtSeniority});
			this.Name = "ctlSeniority";
			this.Size = new System.Drawing.Size(208, 20);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
