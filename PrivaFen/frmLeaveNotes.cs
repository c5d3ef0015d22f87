/*
 * Shows the leave notes control in a dialog after giving it the Global and loading it. The control
 * does its own editing and saving.
 */
using System.Windows.Forms;
using QuaroTo;

namespace PrivaFen
{
	/// <summary>
	/// Leave notes per jurisdiction: hosts ctlLeaveNotes, which reads its own permission.
	/// </summary>
	public class frmLeaveNotes : System.Windows.Forms.Form
	{
		private PrivaFen.ctlLeaveNotes ctlNotes;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmLeaveNotes()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlNotes.Init(global);
			ctlNotes.Requery();
			base.ShowDialog(owner);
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
		/// <summary>
		/// btnOK is both the accept and the cancel button, with DialogResult OK, so Enter, Escape
		/// and the button all simply close the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlNotes = new PrivaFen.ctlLeaveNotes();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlNotes
			// 
			this.ctlNotes.Location = new System.Drawing.Point(8, 8);
			this.ctlNotes.Name = "ctlNotes";
			this.ctlNotes.Size = new System.Drawing.Size(448, 296);
			this.ctlNotes.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmLeaveNotes
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(464, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlNotes});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveNotes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Leave Notes per Jurisdiction";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
