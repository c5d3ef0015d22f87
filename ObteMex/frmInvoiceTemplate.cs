/*
 * Edits one invoice template in a modal dialog, inserting it when m_iTemplateID is null and
 * updating it otherwise. Both Show methods set m_oGlobal, fill the fields through LoadFields, and
 * then show the form. btnSave.Enabled acts as the unsaved-changes flag: edits set it, Save clears
 * it, and the Closing handler reads it to decide whether to prompt. After the first insert the new
 * ID is kept, so any later save in the same dialog updates that row.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ObteMex
{
	/// <summary>
	/// Adds or edits an invoice template: its name, the sender and remit-to text printed on the
	/// invoice, and a note. Saved tells the caller whether a change was written.
	/// </summary>
	public class frmInvoiceTemplate : Form
	{
		/// <summary>
		/// Stays true once any write has happened, even if later edits are discarded on close.
		/// </summary>
		public bool Saved = false;
		private Global m_oGlobal;
		/// <summary>
		/// Null means the template is not yet in the database; Save fills it with the ID returned
		/// by the first insert.
		/// </summary>
		private NullableInt m_iTemplateID = new NullableInt();

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtTemplate;
		private System.Windows.Forms.TextBox txtSender;
		private System.Windows.Forms.TextBox txtRemit;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmInvoiceTemplate()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			m_iTemplateID.IsNull = true;
			Text = "Add Invoice Template";
			// A new InvoiceTemplate supplies the starting field values for an add.
			LoadFields(new InvoiceTemplate());
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int templateID)
		{
			m_oGlobal = global;
			m_iTemplateID.ID = templateID;
			InvoiceTemplateX template;
			// The connection is used only for the read and is disposed before the dialog opens.
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				template = InvoiceTemplates.Select(connection, templateID);
			Text = "Update Invoice Template";
			LoadFields(template);
			ShowDialog(owner);
		}

		/// <summary>
		/// The change handlers are attached after the fields are filled, so loading leaves Save
		/// disabled.
		/// </summary>
		private void LoadFields(InvoiceTemplate template)
		{
			txtTemplate.Text = template.Template;
			txtSender.Text = template.SenderText;
			txtRemit.Text = template.RemitText;
			txtNote.Text = template.Note;
			btnSave.Enabled = false;
			foreach (TextBox t in new TextBox[] { txtTemplate, txtSender, txtRemit, txtNote })
				t.TextChanged += new EventHandler(EnableSave);
		}

		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		/// <summary>
		/// The template is rebuilt entirely from the four text boxes, so every field is written on
		/// each save, not just the edited ones.
		/// </summary>
		private void Save()
		{
			InvoiceTemplate template = new InvoiceTemplate();
			template.Template = txtTemplate.Text;
			template.SenderText = txtSender.Text;
			template.RemitText = txtRemit.Text;
			template.Note = txtNote.Text;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				if (m_iTemplateID.IsNull)
					m_iTemplateID.ID = template.Insert(connection);
				else
					template.Update(connection, m_iTemplateID.ID);
			}
			// Clearing Enabled is what stops the Closing handler from prompting again after a
			// save.
			btnSave.Enabled = false;
			Saved = true;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Save();
			// Close raises Closing, but Save has just cleared btnSave.Enabled, so no unsaved
			// changes are reported.
			Close();
		}

		private void frmInvoiceTemplate_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// SaveChanges is told whether edits are pending. Save writes them and lets the close
			// go on, Cancel keeps the form open, and any other result closes without writing.
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				case SaveChangesResult.Save:
					Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtTemplate = new System.Windows.Forms.TextBox();
			this.txtSender = new System.Windows.Forms.TextBox();
			this.txtRemit = new System.Windows.Forms.TextBox();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fields
			// 
			Row(this.label1, "Template:", this.txtTemplate, 8, 20, 0);
			Row(this.label2, "Sender:", this.txtSender, 36, 64, 1);
			Row(this.label3, "Remit to:", this.txtRemit, 108, 64, 2);
			Row(this.label4, "Note:", this.txtNote, 180, 64, 3);
			this.txtTemplate.MaxLength = 50;
			this.txtTemplate.Multiline = false;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(224, 256);
			this.btnSave.Size = new System.Drawing.Size(88, 24);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(320, 256);
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "Close";
			// 
			// frmInvoiceTemplate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(416, 288);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.txtTemplate, this.label2, this.txtSender, this.label3, this.txtRemit,
				this.label4, this.txtNote, this.btnSave, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInvoiceTemplate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInvoiceTemplate_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Places a label at x 8 and its text box at x 80, with the label 3 pixels below the box's
		/// top. Each box is 328 wide, multiline and limited to 4000 characters. For example, the
		/// Note row at top 180 puts its label at y 183. The Template box is set back to single-line
		/// with a 50-character limit after its Row call.
		/// </summary>
		private static void Row(Label label, string text, TextBox field, int top, int height, int tabIndex)
		{
			label.Location = new System.Drawing.Point(8, top + 3);
			label.Size = new System.Drawing.Size(72, 16);
			label.Text = text;
			field.Location = new System.Drawing.Point(80, top);
			field.Size = new System.Drawing.Size(328, height);
			field.Multiline = true;
			field.MaxLength = 4000;
			field.TabIndex = tabIndex;
		}
		#endregion
	}
}
