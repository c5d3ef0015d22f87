/*
 * Lets the user pick one date from a month calendar. ShowDialog sets both Date and the calendar
 * first, so a cancelled dialog leaves Date at the value that was passed in.
 */
using System;
using System.Windows.Forms;

namespace PrivaFen
{
	/// <summary>
	/// Picks a date. Date keeps the starting date unless OK closes the dialog.
	/// </summary>
	public class frmLeaveSelectDate : System.Windows.Forms.Form
	{
		public DateTime Date;
		private System.Windows.Forms.MonthCalendar calDate;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveSelectDate()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, DateTime date)
		{
			Date = date;
			calDate.SetDate(date);
			// SelectionStart.Date drops any time of day, so only the calendar day is returned.
			if (ShowDialog(owner) == DialogResult.OK)
				Date = calDate.SelectionStart.Date;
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
			this.calDate = new System.Windows.Forms.MonthCalendar();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// calDate
			// 
			this.calDate.Location = new System.Drawing.Point(8, 8);
			this.calDate.MaxSelectionCount = 1;
			this.calDate.Name = "calDate";
			this.calDate.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(8, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(104, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveSelectDate
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(200, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.calDate});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveSelectDate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Date";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
