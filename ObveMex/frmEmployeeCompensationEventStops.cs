/*
 * Shows the stop event list in a resizable tool window. The owner and settings go in together:
 * Init, then Requery, then the modal show.
 */
using System.Windows.Forms;

namespace ObveMex
{
	/// <summary>
	/// The list of events that stop an employee's pay, in the order they are offered, in a
	/// PrivaFen.ctlEmployeeCompensationEventStops. Each change is written at once.
	/// </summary>
	public class frmEmployeeCompensationEventStops : System.Windows.Forms.Form
	{
		private PrivaFen.ctlEmployeeCompensationEventStops ctlEvents;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmEmployeeCompensationEventStops()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Init has to come before Requery, which reads with the settings Init received.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlEvents.Init(global);
			ctlEvents.Requery();
			ShowDialog(owner);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlEvents = new PrivaFen.ctlEmployeeCompensationEventStops();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEvents
			// 
			this.ctlEvents.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEvents.Location = new System.Drawing.Point(8, 8);
			this.ctlEvents.Name = "ctlEvents";
			this.ctlEvents.Size = new System.Drawing.Size(448, 264);
			this.ctlEvents.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(360, 280);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmEmployeeCompensationEventStops
			// 
			this.CancelButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEvents, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmEmployeeCompensationEventStops";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pay Stop Events";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
