/*
 * Shows a person's work phone, extension, phone note and work e-mail in four text boxes, or a lone
 * denial label when Read is missing. Without Write the boxes turn read-only. Values loaded through
 * the properties bypass HandleDirty because each setter detaches it from TextChanged for the
 * assignment. Typing reaches HandleDirty, which sets Dirty and raises DirtyRaised only on the
 * first edit after Dirty was false. The host has to reset Dirty after saving, since nothing in
 * this class does.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Work phone, extension, phone note and work e-mail panel of the person window. Values set from code do not mark it dirty; the first typed
	/// change raises DirtyRaised, and the host clears Dirty once it has saved.
	/// </summary>
	public class ctlImportantContact : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtWorkPhone;
		private System.Windows.Forms.Label lblWorkPhone;
		private System.Windows.Forms.TextBox txtExtension;
		private System.Windows.Forms.Label lblExtension;
		private System.Windows.Forms.TextBox txtWorkPhoneNote;
		private System.Windows.Forms.Label lblWorkPhoneNote;
		private System.Windows.Forms.TextBox txtWorkEmail;
		private System.Windows.Forms.Label lblWorkEmail;
		/// <summary>
		/// Overlays the first row at (0, 0) and is visible only when SetPermission finds no Read
		/// bit.
		/// </summary>
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlImportantContact()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read shows the fields, Write lets them be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			bool read = (permission & ReadWriteEnum.Read) != 0;
			foreach (Control control in Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			// Read and Write are checked separately: Write without Read leaves editable boxes
			// hidden behind lblDenied.
			txtWorkPhone.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtExtension.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkPhoneNote.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkEmail.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		public string WorkPhone
		{
			get { return txtWorkPhone.Text; }
			set
			{
				// Assigning Text fires TextChanged, so the handler is removed first and put back
				// after; otherwise loading a record would mark it dirty.
				txtWorkPhone.TextChanged -= new EventHandler(HandleDirty);
				txtWorkPhone.Text = value;
				txtWorkPhone.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Extension
		{
			get { return txtExtension.Text; }
			set
			{
				txtExtension.TextChanged -= new EventHandler(HandleDirty);
				txtExtension.Text = value;
				txtExtension.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkPhoneNote
		{
			get { return txtWorkPhoneNote.Text; }
			set
			{
				txtWorkPhoneNote.TextChanged -= new EventHandler(HandleDirty);
				txtWorkPhoneNote.Text = value;
				txtWorkPhoneNote.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkEmail
		{
			get { return txtWorkEmail.Text; }
			set
			{
				txtWorkEmail.TextChanged -= new EventHandler(HandleDirty);
				txtWorkEmail.Text = value;
				txtWorkEmail.TextChanged += new EventHandler(HandleDirty);
			}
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
		/// <summary>
		/// Rows step down 24 px from 0, with labels 88 wide and boxes 176 wide anchored left and
		/// right so they stretch with the panel. The extension box takes at most 10 characters and
		/// the others 50.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtWorkPhone = new System.Windows.Forms.TextBox();
			this.lblWorkPhone = new System.Windows.Forms.Label();
			this.txtExtension = new System.Windows.Forms.TextBox();
			this.lblExtension = new System.Windows.Forms.Label();
			this.txtWorkPhoneNote = new System.Windows.Forms.TextBox();
			this.lblWorkPhoneNote = new System.Windows.Forms.Label();
			this.txtWorkEmail = new System.Windows.Forms.TextBox();
			this.lblWorkEmail = new System.Windows.Forms.Label();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblWorkPhone
			// 
			this.lblWorkPhone.Location = new System.Drawing.Point(0, 0);
			this.lblWorkPhone.Name = "lblWorkPhone";
			this.lblWorkPhone.Size = new System.Drawing.Size(88, 20);
			this.lblWorkPhone.Text = "Work Phone";
			this.lblWorkPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkPhone
			// 
			this.txtWorkPhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkPhone.Location = new System.Drawing.Point(88, 0);
			this.txtWorkPhone.MaxLength = 50;
			this.txtWorkPhone.Name = "txtWorkPhone";
			this.txtWorkPhone.Size = new System.Drawing.Size(176, 20);
			this.txtWorkPhone.TabIndex = 0;
			this.txtWorkPhone.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblExtension
			// 
			this.lblExtension.Location = new System.Drawing.Point(0, 24);
			this.lblExtension.Name = "lblExtension";
			this.lblExtension.Size = new System.Drawing.Size(88, 20);
			this.lblExtension.Text = "Extension";
			this.lblExtension.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtExtension
			// 
			this.txtExtension.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtExtension.Location = new System.Drawing.Point(88, 24);
			this.txtExtension.MaxLength = 10;
			this.txtExtension.Name = "txtExtension";
			this.txtExtension.Size = new System.Drawing.Size(176, 20);
			this.txtExtension.TabIndex = 1;
			this.txtExtension.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblWorkPhoneNote
			// 
			this.lblWorkPhoneNote.Location = new System.Drawing.Point(0, 48);
			this.lblWorkPhoneNote.Name = "lblWorkPhoneNote";
			this.lblWorkPhoneNote.Size = new System.Drawing.Size(88, 20);
			this.lblWorkPhoneNote.Text = "Phone Note";
			this.lblWorkPhoneNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkPhoneNote
			// 
			this.txtWorkPhoneNote.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkPhoneNote.Location = new System.Drawing.Point(88, 48);
			this.txtWorkPhoneNote.MaxLength = 50;
			this.txtWorkPhoneNote.Name = "txtWorkPhoneNote";
			this.txtWorkPhoneNote.Size = new System.Drawing.Size(176, 20);
			this.txtWorkPhoneNote.TabIndex = 2;
			this.txtWorkPhoneNote.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblWorkEmail
			// 
			this.lblWorkEmail.Location = new System.Drawing.Point(0, 72);
			this.lblWorkEmail.Name = "lblWorkEmail";
			this.lblWorkEmail.Size = new System.Drawing.Size(88, 20);
			this.lblWorkEmail.Text = "Work E-mail";
			this.lblWorkEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkEmail
			// 
			this.txtWorkEmail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkEmail.Location = new System.Drawing.Point(88, 72);
			this.txtWorkEmail.MaxLength = 50;
			this.txtWorkEmail.Name = "txtWorkEmail";
			this.txtWorkEmail.Size = new System.Drawing.Size(176, 20);
			this.txtWorkEmail.TabIndex = 3;
			this.txtWorkEmail.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 0);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(264, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlImportantContact
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblWorkPhone,
				this.txtWorkPhone,
				this.lblExtension,
				this.txtExtension,
				this.lblWorkPhoneNote,
				this.txtWorkPhoneNote,
				this.lblWorkEmail,
				this.txtWorkEmail,
				this.lblDenied});
			this.Name = "ctlImportantContact";
			this.Size = new System.Drawing.Size(264, 96);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
