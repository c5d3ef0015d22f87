/*
 * Exposes the termination reason text and the rehire checkbox through the Reason and Rehire
 * properties, which read and write the controls directly.
 */
using System;
using System.Windows.Forms;

namespace ctlEmployeeCtls
{
	/// <summary>
	/// The termination notes of the terminate dialog: the reason, in free text, and whether the
	/// person may be hired again.
	/// </summary>
	public class ctlTerminated : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblReason;
		private System.Windows.Forms.TextBox txtReason;
		private System.Windows.Forms.CheckBox chkRehire;
		private System.ComponentModel.Container components = null;

		public ctlTerminated()
		{
			InitializeComponent();
		}

		public string Reason
		{
			// The box is multiline and accepts Return, so Reason may contain line breaks.
			get { return txtReason.Text; }
			set { txtReason.Text = value; }
		}

		public bool Rehire
		{
			// Starts as true because the checkbox is checked in InitializeComponent.
			get { return chkRehire.Checked; }
			set { chkRehire.Checked = value; }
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
			this.lblReason = new System.Windows.Forms.Label();
			this.txtReason = new System.Windows.Forms.TextBox();
			this.chkRehire = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblReason
			// 
			this.lblReason.Location = new System.Drawing.Point(0, 0);
			this.lblReason.Name = "lblReason";
			this.lblReason.Size = new System.Drawing.Size(240, 20);
			this.lblReason.Text = "Reason and notes";
			// 
			// txtReason
			// 
			this.txtReason.AcceptsReturn = true;
			this.txtReason.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtReason.Location = new System.Drawing.Point(0, 20);
			this.txtReason.Multiline = true;
			this.txtReason.Name = "txtReason";
			this.txtReason.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtReason.Size = new System.Drawing.Size(552, 92);
			this.txtReason.TabIndex = 0;
			// 
			// chkRehire
			// 
			this.chkRehire.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.chkRehire.Checked = true;
			this.chkRehire.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRehire.Location = new System.Drawing.Point(0, 116);
			this.chkRehire.Name = "chkRehire";
			this.chkRehire.Size = new System.Drawing.Size(240, 20);
			this.chkRehire.TabIndex = 1;
			this.chkRehire.Text = "Eligible for &rehire";
			// 
			// ctlTerminated
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblReason, this.txtReason, this.chkRehire});
			this.Name = "ctlTerminated";
			this.Size = new System.Drawing.Size(552, 136);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
