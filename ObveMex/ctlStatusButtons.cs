/*
 * Shows the Hire or the Terminate button from one employed flag and turns each click into an event
 * for the person window. Requery picks the visible button and SetPermission enables both from the
 * Write flag alone, so the two calls can come in any order.
 */
using System;
using System.Windows.Forms;
using WelleFen;

namespace ObveMex
{
	/// <summary>
	/// The person window's employment buttons: Hire for a person who is not employed, Terminate
	/// for an employee. Requery shows the one that fits; SetPermission allows them only with
	/// write rights on the organisation fields.
	/// </summary>
	public class ctlStatusButtons : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.Button btnHire;
		protected System.Windows.Forms.Button btnTerminate;
		private System.ComponentModel.Container components = null;

		public event System.EventHandler ClickedHire;
		/// <summary>
		/// Raised by the Terminate button.
		/// </summary>
		public event System.EventHandler ClickedFire;

		public ctlStatusButtons()
		{
			InitializeComponent();
		}

		public void Requery(bool employed)
		{
			// Exactly one of the two buttons is visible after each call.
			btnHire.Visible = !employed;
			btnTerminate.Visible = employed;
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			// Read rights are not tested here, so without Write both buttons stay visible but
			// disabled.
			bool write = (permission & ReadWriteEnum.Write) != 0;
			btnHire.Enabled = write;
			btnTerminate.Enabled = write;
		}

		private void btnHire_Click(object sender, EventArgs e)
		{
			// Nothing happens when no one has subscribed.
			if (ClickedHire != null)
				ClickedHire(this, EventArgs.Empty);
		}

		private void btnTerminate_Click(object sender, EventArgs e)
		{
			if (ClickedFire != null)
				ClickedFire(this, EventArgs.Empty);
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
			this.btnHire = new System.Windows.Forms.Button();
			this.btnTerminate = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnHire
			// 
			this.btnHire.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnHire.Location = new System.Drawing.Point(0, 0);
			this.btnHire.Name = "btnHire";
			this.btnHire.Size = new System.Drawing.Size(96, 24);
			this.btnHire.TabIndex = 0;
			this.btnHire.Text = "&Hire...";
			this.btnHire.Click += new System.EventHandler(this.btnHire_Click);
			// 
			// btnTerminate
			// 
			this.btnTerminate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTerminate.Location = new System.Drawing.Point(104, 0);
			this.btnTerminate.Name = "btnTerminate";
			this.btnTerminate.Size = new System.Drawing.Size(96, 24);
			this.btnTerminate.TabIndex = 1;
			this.btnTerminate.Text = "&Terminate...";
			this.btnTerminate.Click += new System.EventHandler(this.btnTerminate_Click);
			// 
			// ctlStatusButtons
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnHire,
				this.btnTerminate});
			this.Name = "ctlStatusButtons";
			this.Size = new System.Drawing.Size(200, 24);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
