/*
 * A modal note dialog. The three-argument ShowDialog fills the box, and for read-only use it locks
 * the box and hides OK. It then blocks until the dialog closes and compares the text with the note
 * that was passed in.
 */
using System.Windows.Forms;

namespace ZaldeZo
{
	/// <summary>
	/// Shows a note for editing, or read only. Dirty is set only when OK closes an edited note.
	/// </summary>
	public class frmLeaveNoteSimple : System.Windows.Forms.Form
	{
		public bool Dirty = false;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveNoteSimple()
		{
			InitializeComponent();
		}

		public string Note
		{
			get { return txtNote.Text; }
		}

		public void ShowDialog(IWin32Window owner, string note, bool readOnly)
		{
			txtNote.Text = note;
			txtNote.ReadOnly = readOnly;
			btnOK.Visible = !readOnly;
			ShowDialog(owner);
			// This is recomputed on every call, so a reused form drops an earlier true. OK after
			// editing the text back to the original also leaves it false.
			Dirty = !readOnly && DialogResult == DialogResult.OK && txtNote.Text != note;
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
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.Location = new System.Drawing.Point(8, 8);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(400, 200);
			this.txtNote.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(208, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveNoteSimple
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.txtNote});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveNoteSimple";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Note";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
