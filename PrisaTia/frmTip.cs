/*
 * Shows the tip modally and reads the check box after the dialog closes, however it closes. OK is
 * both the accept and the cancel button, and the box starts checked, so a tip keeps showing unless
 * the user clears the box.
 */
using System;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// Shows a tip with a "Show this tip again" box. ShowDialog returns whether the tip should be
	/// shown next time.
	/// </summary>
	public class frmTip : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTip;
		private System.Windows.Forms.CheckBox chkShowAgain;
		private System.Windows.Forms.Button btnOK;

		public frmTip()
		{
			InitializeComponent();
		}

		public bool ShowDialog(IWin32Window owner, string tip)
		{
			lblTip.Text = tip;
			ShowDialog(owner);
			return chkShowAgain.Checked;
		}

		/// <summary>
		/// height is the height of the tip text, for tips longer than the default box.
		/// </summary>
		public bool ShowDialog(IWin32Window owner, string tip, int height)
		{
			// Grows or shrinks the form by the difference between the wanted height and the
			// label's current height. The label is anchored on all sides, so it resizes with the
			// form. For a 64-pixel label and height 100, the client height goes from 112 to 148.
			this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + height - lblTip.Height);
			return ShowDialog(owner, tip);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblTip = new System.Windows.Forms.Label();
			this.chkShowAgain = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTip
			// 
			this.lblTip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblTip.Location = new System.Drawing.Point(8, 8);
			this.lblTip.Name = "lblTip";
			this.lblTip.Size = new System.Drawing.Size(336, 64);
			// 
			// chkShowAgain
			// 
			this.chkShowAgain.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.chkShowAgain.Checked = true;
			this.chkShowAgain.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowAgain.Location = new System.Drawing.Point(8, 80);
			this.chkShowAgain.Name = "chkShowAgain";
			this.chkShowAgain.Size = new System.Drawing.Size(200, 24);
			this.chkShowAgain.TabIndex = 1;
			this.chkShowAgain.Text = "&Show this tip again";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point(248, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// frmTip
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(352, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblTip,
																		  this.chkShowAgain,
																		  this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTip";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tip";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
