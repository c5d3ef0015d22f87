/*
 * Shows and edits a multiline note that fills the control, with Text standing for the note itself.
 * The Text setter unhooks HandleDirty around its write so a loaded note stays clean. SetPermission
 * swaps the box for a denial label or makes it read-only.
 */
using System;
using System.Windows.Forms;
using WelleFen;

namespace GarriTia
{
	/// <summary>
	/// The person's free-text note on the person window. Text is the note; a note set from code
	/// does not mark it dirty, the first typed change raises DirtyRaised.
	/// </summary>
	public class ctlNote : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlNote()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Overrides the control's own Text, so callers using Text get the note box's contents
		/// instead of the UserControl's text.
		/// </summary>
		public override string Text
		{
			get { return txtNote.Text; }
			set
			{
				txtNote.TextChanged -= new EventHandler(HandleDirty);
				txtNote.Text = value;
				txtNote.TextChanged += new EventHandler(HandleDirty);
			}
		}

		/// <summary>
		/// Read shows the note, Write lets it be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			// lblDenied sits where the note box starts, so one or the other shows in the same
			// place.
			bool read = (permission & ReadWriteEnum.Read) != 0;
			txtNote.Visible = read;
			lblDenied.Visible = !read;
			txtNote.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
			Dirty = true;
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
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
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(0, 0);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(88, 20);
			this.lblNote.Text = "Note";
			// 
			// txtNote
			// 
			this.txtNote.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtNote.Location = new System.Drawing.Point(0, 20);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(352, 76);
			this.txtNote.TabIndex = 0;
			this.txtNote.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 20);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(352, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlNote
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblNote,
				this.txtNote,
				this.lblDenied});
			this.Name = "ctlNote";
			this.Size = new System.Drawing.Size(352, 96);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
