/*
 * Wraps a text box so that text set by code is not reported as an edit. The setter unhooks the
 * change handler around its assignment. Any other text change marks the control dirty.
 */
using System;
using System.Windows.Forms;

namespace ObveMex
{
	/// <summary>
	/// The employee number on the person window. A number set from code does not mark it dirty;
	/// the first change by the user raises DirtyRaised.
	/// </summary>
	public class ctlEmployeeNumber : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only ever set to true in this control. Clearing it is left to the owner.
		/// </summary>
		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlEmployeeNumber()
		{
			InitializeComponent();
		}

		public string EmployeeNumber
		{
			get { return txtNumber.Text; }
			set
			{
				// Removing and then adding keeps exactly one subscription, the one made in
				// InitializeComponent.
				txtNumber.TextChanged -= new EventHandler(HandleDirty);
				txtNumber.Text = value;
				txtNumber.TextChanged += new EventHandler(HandleDirty);
			}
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
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(0, 0);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(64, 20);
			this.lblNumber.Text = "Number";
			this.lblNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtNumber
			// 
			this.txtNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtNumber.Location = new System.Drawing.Point(64, 0);
			this.txtNumber.MaxLength = 50;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(112, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// ctlEmployeeNumber
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblNumber, this.txtNumber});
			this.Name = "ctlEmployeeNumber";
			this.Size = new System.Drawing.Size(176, 20);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
