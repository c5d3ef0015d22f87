/*
 * Status panel for an employee that shows a status text and turns button clicks into hire, fire
 * and promote events for the host to handle. Requery sets the text and which actions apply, and
 * SetPermission decides whether the panel can be used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace ObveMex {
	public class ctlEmploymentStatus : System.Windows.Forms.UserControl {
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnTerminate;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnPromote;

		private bool m_fHired = false;
		public event EventHandler ClickedHire;
		public event EventHandler ClickedFire;

		/// <summary>
		/// Forwards straight to the button's Click event, so handlers receive the button as sender.
		/// </summary>
		public event EventHandler ClickedPromote {
			add { btnPromote.Click += value; }
			remove { btnPromote.Click -= value; }
		}

		System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Starts with all bits set, so Requery works before SetPermission is first called.
		/// </summary>
		ReadWriteEnum m_iPermission = (ReadWriteEnum)Int32.MaxValue;

		public ctlEmploymentStatus() {
			InitializeComponent();
		}

		public void SetPermission(ReadWriteEnum permission) {
			if (permission == ReadWriteEnum.None) {
				lblStatus.Text = "Permission Denied";
			}
			// Without the Write bit the whole control is disabled.
			Enabled = ((permission & ReadWriteEnum.Write) != ReadWriteEnum.None);
			m_iPermission = permission;
		}

		/// <summary>
		/// Does nothing without the Read bit. When hired is true it shows Terminate plus Promote,
		/// otherwise Hire.
		/// </summary>
		public void Requery(string status, bool hired) {
			if ((m_iPermission & ReadWriteEnum.Read) != 0) {
				btnTerminate.Text = hired ? "Terminate..." : "Hire...";
				btnPromote.Visible = hired;
				lblStatus.Text = status;
				m_fHired = hired;
			}
		}

		/// <summary>
		/// One button serves both actions, and the state from the last Requery picks which event
		/// fires.
		/// </summary>
		private void btnTerminate_Click(object sender, System.EventArgs e) {
			if (m_fHired) {
				if (ClickedFire != null) ClickedFire(this, new EventArgs());
			} else {
				if (ClickedHire != null) ClickedHire(this, new EventArgs());
			}
		}

		#region Component Designer generated code
		
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.label5 = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btnTerminate = new System.Windows.Forms.Button();
			this.btnPromote = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(0, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(240, 16);
			this.label5.TabIndex = 66;
			this.label5.Text = "To change status or position, click the career tab.";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblStatus.Location = new System.Drawing.Point(40, 0);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(200, 16);
			this.lblStatus.TabIndex = 65;
			this.lblStatus.Text = "label6";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 64;
			this.label4.Text = "Status:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnTerminate
			// 
			this.btnTerminate.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnTerminate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnTerminate.Location = new System.Drawing.Point(248, 0);
			this.btnTerminate.Name = "btnTerminate";
			this.btnTerminate.Size = new System.Drawing.Size(96, 24);
			this.btnTerminate.TabIndex = 67;
			this.btnTerminate.Text = "&Terminate...";
			this.btnTerminate.Click += new System.EventHandler(this.btnTerminate_Click);
			// 
			// btnPromote
			// 
			this.btnPromote.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnPromote.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnPromote.Location = new System.Drawing.Point(248, 32);
			this.btnPromote.Name = "btnPromote";
			this.btnPromote.Size = new System.Drawing.Size(96, 24);
			this.btnPromote.TabIndex = 68;
			this.btnPromote.Text = "&De/Promote...";
			this.btnPromote.Visible = false;
			// 
			// ctlEmploymentStatus
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnPromote,
																		  this.btnTerminate,
																		  this.label5,
																		  this.lblStatus,
																		  this.label4});
			this.Name = "ctlEmploymentStatus";
			this.Size = new System.Drawing.Size(344, 56);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
