/*
 * Lets the user add or edit one leave note, then sends the saved note to listeners through the
 * leave note sync. ShowDialogForUpdate reads the note, fills both boxes and records its ID in
 * m_oNoteID, while ShowDialogForInsert leaves that ID null. btnOK_Click requires a jurisdiction,
 * builds a note from the boxes, inserts or updates according to m_oNoteID, and then requeries with
 * Add or Edit.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Adds or edits one leave note (a jurisdiction and its note). A save tells the leave note
	/// lists through the leave note sync.
	/// </summary>
	public class frmLeaveNote : System.Windows.Forms.Form
	{
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Null means the dialog inserts. A value means it updates the note with that ID.
		/// </summary>
		private NullableInt m_oNoteID = NullableInt.Null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtJurisdiction;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveNote()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			Text = "Add Leave Note";
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int noteID)
		{
			m_oGlobal = global;
			LeaveNoteX note;
			using (SqlConnection openConnection = global.OpenConnection())
				note = LeaveNotes.Select(openConnection, noteID);
			m_oNoteID = NullableInt.Int(noteID);
			txtJurisdiction.Text = note.Jurisdiction;
			txtNote.Text = note.Note;
			Text = "Edit Leave Note";
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (txtJurisdiction.Text.Trim().Length == 0)
			{
				StandardMsgs.Inform(this, "Enter the jurisdiction the note applies to.", "Jurisdiction Required");
				txtJurisdiction.Focus();
				return;
			}
			LeaveNoteX note = new LeaveNoteX();
			note.Jurisdiction = txtJurisdiction.Text.Trim();
			// The note text is kept as typed, unlike the trimmed jurisdiction, and it may be
			// empty.
			note.Note = txtNote.Text;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				// On insert, the ID returned by Insert is stored on the note so the sync receives
				// it.
				if (m_oNoteID.IsNull)
					note.NoteID = note.Insert(openConnection);
				else
				{
					note.NoteID = m_oNoteID.ID;
					note.Update(openConnection);
				}
			}
			// The insert does not change m_oNoteID, so IsNull still tells whether this was an Add
			// or an Edit.
			m_oGlobal.Syncs.LeaveNoteSync.Requery(this, m_oNoteID.IsNull ? RequeryReasonEnum.Add : RequeryReasonEnum.Edit, note);
			DialogResult = DialogResult.OK;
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtJurisdiction = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.Text = "&Jurisdiction";
			// 
			// txtJurisdiction
			// 
			this.txtJurisdiction.Location = new System.Drawing.Point(96, 8);
			this.txtJurisdiction.MaxLength = 50;
			this.txtJurisdiction.Name = "txtJurisdiction";
			this.txtJurisdiction.Size = new System.Drawing.Size(312, 20);
			this.txtJurisdiction.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.Text = "&Note";
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.Location = new System.Drawing.Point(96, 36);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(312, 160);
			this.txtNote.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(208, 208);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 208);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveNote
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 240);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.txtNote,
																		  this.label2,
																		  this.txtJurisdiction,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveNote";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Leave Note";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
