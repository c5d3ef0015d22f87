/*
 * Shows a person's home phone, home fax and home e-mail in three text boxes, or a single denial
 * label in their place when the Read bit is missing. Code loads values through the three
 * properties. Their setters unhook HandleDirty around the assignment, so only typed edits reach it
 * through TextChanged. HandleDirty then sets Dirty and raises DirtyRaised on the clean-to-dirty
 * step alone. Nothing here resets Dirty, so the host must set it false after saving to hear about
 * the next edit.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Home phone, fax and e-mail panel of the person window. Values set from code do not mark it dirty; the first typed
	/// change raises DirtyRaised, and the host clears Dirty once it has saved.
	/// </summary>
	public class ctlHomeContact : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtHomePhone;
		private System.Windows.Forms.Label lblHomePhone;
		private System.Windows.Forms.TextBox txtHomeFax;
		private System.Windows.Forms.Label lblHomeFax;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.Label lblEmail;
		/// <summary>
		/// Placed at (0, 0) over the first row; SetPermission makes it the only visible control
		/// when Read is absent.
		/// </summary>
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlHomeContact()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read shows the fields, Write lets them be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			bool read = (permission & ReadWriteEnum.Read) != 0;
			// With Read, every control except lblDenied is shown; without it only lblDenied is,
			// whatever the Write bit says.
			foreach (Control control in Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			txtHomePhone.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeFax.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtEmail.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		public string HomePhone
		{
			get { return txtHomePhone.Text; }
			set
			{
				// Setting Text raises TextChanged, so the handler is detached first to keep a load
				// from code from marking the panel dirty. A new delegate with the same target and
				// method removes the one the designer added.
				txtHomePhone.TextChanged -= new EventHandler(HandleDirty);
				txtHomePhone.Text = value;
				txtHomePhone.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeFax
		{
			get { return txtHomeFax.Text; }
			set
			{
				txtHomeFax.TextChanged -= new EventHandler(HandleDirty);
				txtHomeFax.Text = value;
				txtHomeFax.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Email
		{
			get { return txtEmail.Text; }
			set
			{
				txtEmail.TextChanged -= new EventHandler(HandleDirty);
				txtEmail.Text = value;
				txtEmail.TextChanged += new EventHandler(HandleDirty);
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
		private void InitializeComponent()
		{
			this.txtHomePhone = new System.Windows.Forms.TextBox();
			this.lblHomePhone = new System.Windows.Forms.Label();
			this.txtHomeFax = new System.Windows.Forms.TextBox();
			this.lblHomeFax = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblHomePhone
			// 
			this.lblHomePhone.Location = new System.Drawing.Point(0, 0);
			this.lblHomePhone.Name = "lblHomePhone";
			this.lblHomePhone.Size = new System.Drawing.Size(88, 20);
			this.lblHomePhone.Text = "Home Phone";
			this.lblHomePhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomePhone
			// 
			this.txtHomePhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomePhone.Location = new System.Drawing.Point(88, 0);
			this.txtHomePhone.MaxLength = 50;
			this.txtHomePhone.Name = "txtHomePhone";
			this.txtHomePhone.Size = new System.Drawing.Size(176, 20);
			this.txtHomePhone.TabIndex = 0;
			this.txtHomePhone.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblHomeFax
			// 
			this.lblHomeFax.Location = new System.Drawing.Point(0, 24);
			this.lblHomeFax.Name = "lblHomeFax";
			this.lblHomeFax.Size = new System.Drawing.Size(88, 20);
			this.lblHomeFax.Text = "Home Fax";
			this.lblHomeFax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeFax
			// 
			this.txtHomeFax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeFax.Location = new System.Drawing.Point(88, 24);
			this.txtHomeFax.MaxLength = 50;
			this.txtHomeFax.Name = "txtHomeFax";
			this.txtHomeFax.Size = new System.Drawing.Size(176, 20);
			this.txtHomeFax.TabIndex = 1;
			this.txtHomeFax.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(0, 48);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(88, 20);
			this.lblEmail.Text = "Home E-mail";
			this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtEmail
			// 
			this.txtEmail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtEmail.Location = new System.Drawing.Point(88, 48);
			this.txtEmail.MaxLength = 50;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(176, 20);
			this.txtEmail.TabIndex = 2;
			this.txtEmail.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 0);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(264, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlHomeContact
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblHomePhone,
				this.txtHomePhone,
				this.lblHomeFax,
				this.txtHomeFax,
				this.lblEmail,
				this.txtEmail,
				this.lblDenied});
			this.Name = "ctlHomeContact";
			this.Size = new System.Drawing.Size(264, 72);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
