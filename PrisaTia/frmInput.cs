/*
 * Fills in the caption, label, button text and starting value, then shows itself modally. The two
 * buttons close the form through their DialogResult, and Enter and Escape act as them.
 */
using System;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// Asks for one line of text. Value holds what was typed when the dialog closes with OK.
	/// </summary>
	public class frmInput : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.TextBox text1;
		protected System.Windows.Forms.Button btnSave;
		protected System.Windows.Forms.Button btnClose;

		public frmInput()
		{
			InitializeComponent();
		}

		public string Value
		{
			// Returns the text whatever the outcome, including after Cancel, so callers must check
			// DialogResult. MaxLength caps the text at 50 characters.
			get { return text1.Text; }
		}

		public void ShowDialog(IWin32Window owner, string caption, string label, string buttonText, string value)
		{
			this.Text = caption;
			label1.Text = label;
			btnSave.Text = buttonText;
			text1.Text = value;
			// Selecting the starting value means that typing replaces it.
			text1.SelectAll();
			ShowDialog(owner);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.text1 = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 20);
			this.label1.TabIndex = 0;
			// 
			// text1
			// 
			this.text1.Location = new System.Drawing.Point(48, 8);
			this.text1.MaxLength = 50;
			this.text1.Name = "text1";
			this.text1.Size = new System.Drawing.Size(200, 20);
			this.text1.TabIndex = 1;
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point(48, 32);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "OK";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.Location = new System.Drawing.Point(152, 32);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Cancel";
			// 
			// frmInput
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(258, 64);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.text1,
																		  this.btnSave,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInput";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
