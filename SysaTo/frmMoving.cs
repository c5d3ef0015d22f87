/*
 * Small always-on-top prompt asking the user to click the account's new parent. Closing it, by
 * Cancel or by the window's close box, runs DelegateOnClose and only hides the form, so the same
 * instance can be shown again.
 */
using WelleFen;
using System;
using System.Windows.Forms;

namespace SysaTo {
	
	internal class frmMoving : System.Windows.Forms.Form {
		System.Windows.Forms.Label label1;
		System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components = null;
		public VoidDelegate DelegateOnClose = null;

		public frmMoving() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "To move the account, click its new parent.";
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(208, 40);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(120, 36);
			this.button1.TabIndex = 1;
			this.button1.Text = "&Cancel";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// frmMoving
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(338, 86);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                        this.button1,
                                                                        this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMoving";
			this.Text = "Click New Parent Account";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMoving_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmMoving_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if(DelegateOnClose != null) { DelegateOnClose(); }
			// Cancelling the close keeps the form alive; without it the caller's instance would be
			// disposed after the first close.
			this.Hide(); e.Cancel = true ;
		}
		private void button1_Click(object sender, System.EventArgs e) {
			
			this.Close();
		}
	}
}
