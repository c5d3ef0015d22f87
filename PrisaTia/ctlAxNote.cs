/*
 * Shows text in a docked, bordered label drawn in the system tooltip colours. Lines splits the
 * label text on Environment.NewLine and joins it the same way, so setting null clears the note.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// A boxed note of instructions shown above a page.
	/// </summary>
	public class ctlAxNote : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblNote;

		public ctlAxNote()
		{
			lblNote = new System.Windows.Forms.Label();
			lblNote.Dock = DockStyle.Fill;
			lblNote.BackColor = SystemColors.Info;
			lblNote.ForeColor = SystemColors.InfoText;
			lblNote.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(lblNote);
		}

		public string[] Lines
		{
			// An empty note still splits into one empty string: Text "" gives [""], not an empty
			// array.
			get { return lblNote.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None); }
			set { lblNote.Text = value == null ? "" : string.Join(Environment.NewLine, value); }
		}
	}
}
