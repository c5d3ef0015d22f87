/*
 * Modal dialog that loads ctlTimeRounding with a rounding attribute set and a number of seconds,
 * shows itself, and lets the caller read the control's values back afterwards.
 */
using System.Windows.Forms;

namespace ZaldeZo
{
	/// <summary>
	/// Timecard rounding for the company setup wizard: hosts ctlTimeRounding; OK keeps the values for GetValues.
	/// </summary>
	public class frmTimecardRounding : System.Windows.Forms.Form
	{
		private ZaldeZo.ctlTimeRounding ctlRound;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmTimecardRounding()
		{
			InitializeComponent();
		}
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// The control is filled before the blocking ShowDialog(owner); nothing is returned, so the
		/// caller checks the form's DialogResult (OK from btnOK, Cancel from btnCancel or Escape).
		/// </summary>
		public void ShowDialog(IWin32Window owner, WellaRia.TimecardRoundingEnum attributes, int seconds)
		{
			ctlRound.SetValues(attributes, seconds);
			ShowDialog(owner);
		}

		/// <summary>
		/// Reads whatever the control holds now, whatever way the dialog ended.
		/// </summary>
		public void GetValues(out WellaRia.TimecardRoundingEnum attributes, out int seconds)
		{
			ctlRound.GetValues(out attributes, out seconds);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlRound = new ZaldeZo.ctlTimeRounding();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlRound
			// 
			this.ctlRound.Location = new System.Drawing.Point(8, 8);
			this.ctlRound.Name = "ctlRound";
			this.ctlRound.Size = new System.Drawing.Size(696, 352);
			this.ctlRound.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(608, 368);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmTimecardRounding
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(712, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlRound});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTimecardRounding";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Timecard Rounding";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(504, 368);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.Controls.Add(this.btnCancel);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
