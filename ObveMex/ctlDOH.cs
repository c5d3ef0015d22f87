/*
 * A user control that shows a "Date of Hire:" caption beside a clickable date. When the caller's
 * permission lacks Read, a greyed text box with fixed "Permission Denied" text takes the date's
 * place. SetDate fills in the link text and SetPermission chooses which of the two is visible. A
 * click on the date is passed on as the control's own LinkClicked event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;

namespace ObveMex
{
	public class ctlDOH : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblDOH;
		private System.Windows.Forms.LinkLabel lnkDOH;

	#region Event Handling
		/// <summary>
		/// Raised with this control as sender and empty args, so subscribers never see the inner
		/// LinkLabel or its link data.
		/// </summary>
		public event EventHandler LinkClicked;

		private void lnkDOH_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// With no subscriber, clicking does nothing.
			if (this.LinkClicked != null)
				LinkClicked(this, new EventArgs());
		}
	#endregion

		private System.Windows.Forms.TextBox txtPermissionDenied;

		public ctlDOH()
		{
			InitializeComponent();

		}

		public void SetPermission(ReadWriteEnum permission)
		{
			// Any value carrying the Read flag shows the link, whatever other flags it has;
			// without it, the greyed box takes the same spot at 72,0.
			if ((permission & ReadWriteEnum.Read) > 0)
			{
				txtPermissionDenied.Visible=false;
				lnkDOH.Visible=true;
			}
			else
			{
				lnkDOH.Visible=false;
				txtPermissionDenied.Visible=true;
			}
		}

		public void SetDate(NullableDate doh)
		{
			lnkDOH.Text=doh.ToShortDateString("<Unspecified>");
			// The greyed box keeps "Permission Denied"; it never shows the date.
			txtPermissionDenied.Text="Permission Denied";
		}

	#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here and only the
				// base disposal of the child controls runs.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	#endregion

	#region Component Designer generated code
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.lblDOH = new System.Windows.Forms.Label();
			this.lnkDOH = new System.Windows.Forms.LinkLabel();
			this.txtPermissionDenied = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblDOH
			// 
			this.lblDOH.Name = "lblDOH";
			this.lblDOH.Size = new System.Drawing.Size(72, 20);
			this.lblDOH.TabIndex = 0;
			this.lblDOH.Text = "Date of Hire:";
			this.lblDOH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lnkDOH
			// 
			this.lnkDOH.Location = new System.Drawing.Point(72, 0);
			this.lnkDOH.Name = "lnkDOH";
			this.lnkDOH.Size = new System.Drawing.Size(80, 20);
			this.lnkDOH.TabIndex = 2;
			this.lnkDOH.TabStop = true;
			this.lnkDOH.Text = "<Unspecified>";
			this.lnkDOH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkDOH.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDOH_LinkClicked);
			// 
			// txtPermissionDenied
			// 
			this.txtPermissionDenied.BackColor = System.Drawing.SystemColors.Control;
			this.txtPermissionDenied.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.txtPermissionDenied.Location = new System.Drawing.Point(72, 0);
			this.txtPermissionDenied.Name = "txtPermissionDenied";
			this.txtPermissionDenied.Size = new System.Drawing.Size(120, 20);
			this.txtPermissionDenied.TabIndex = 3;
			this.txtPermissionDenied.Text = "Permission Denied";
			this.txtPermissionDenied.Visible = false;
			// 
			// ctlDOH
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
					  this.txtPermissionDenied,
					  this.lnkDOH,
					  this.lblDOH});
			this.Name = "ctlDOH";
			this.Size = new System.Drawing.Size(192, 24);
			this.ResumeLayout(false);

		}
	#endregion
	}
}
