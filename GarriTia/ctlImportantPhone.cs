/*
 * Shows a person's work fax, home office, pager, toll-free and mobile numbers in five text boxes,
 * or only a denial label when Read is missing. Without Write the boxes stay visible but read-only.
 * Each property setter unhooks HandleDirty from its box's TextChanged while it assigns, so loading
 * from code leaves Dirty alone. Typed edits go through TextChanged into HandleDirty, which sets
 * Dirty and raises DirtyRaised only when Dirty was false. The panel never clears Dirty itself, so
 * the host must reset it after saving, or later edits raise nothing.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Other phones panel of the person window: work fax, home office, pager, toll free and mobile. Values set from code do not mark it dirty; the first typed
	/// change raises DirtyRaised, and the host clears Dirty once it has saved.
	/// </summary>
	public class ctlImportantPhone : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtWorkFax;
		private System.Windows.Forms.Label lblWorkFax;
		private System.Windows.Forms.TextBox txtHomeOfficePhone;
		private System.Windows.Forms.Label lblHomeOfficePhone;
		private System.Windows.Forms.TextBox txtPager;
		private System.Windows.Forms.Label lblPager;
		private System.Windows.Forms.TextBox txtTollFreePhone;
		private System.Windows.Forms.Label lblTollFreePhone;
		private System.Windows.Forms.TextBox txtMobilePhone;
		private System.Windows.Forms.Label lblMobilePhone;
		/// <summary>
		/// Shares the first row's spot at (0, 0); SetPermission shows it instead of all other
		/// controls when Read is absent.
		/// </summary>
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set by HandleDirty and never cleared in this class.
		/// </summary>
		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlImportantPhone()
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
			// Read and Write are tested on their own, so Write alone gives editable boxes that
			// stay hidden behind lblDenied.
			txtWorkFax.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeOfficePhone.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtPager.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtTollFreePhone.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtMobilePhone.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		public string WorkFax
		{
			get { return txtWorkFax.Text; }
			set
			{
				// Without the detach, the TextChanged raised by this assignment would run
				// HandleDirty and report a load from code as a user edit.
				txtWorkFax.TextChanged -= new EventHandler(HandleDirty);
				txtWorkFax.Text = value;
				txtWorkFax.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeOfficePhone
		{
			get { return txtHomeOfficePhone.Text; }
			set
			{
				txtHomeOfficePhone.TextChanged -= new EventHandler(HandleDirty);
				txtHomeOfficePhone.Text = value;
				txtHomeOfficePhone.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Pager
		{
			get { return txtPager.Text; }
			set
			{
				txtPager.TextChanged -= new EventHandler(HandleDirty);
				txtPager.Text = value;
				txtPager.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string TollFreePhone
		{
			get { return txtTollFreePhone.Text; }
			set
			{
				txtTollFreePhone.TextChanged -= new EventHandler(HandleDirty);
				txtTollFreePhone.Text = value;
				txtTollFreePhone.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string MobilePhone
		{
			get { return txtMobilePhone.Text; }
			set
			{
				txtMobilePhone.TextChanged -= new EventHandler(HandleDirty);
				txtMobilePhone.Text = value;
				txtMobilePhone.TextChanged += new EventHandler(HandleDirty);
			}
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
			Dirty = true;
			// A repeat edit still sets Dirty but raises no event, because wasDirty is already
			// true.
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
		/// Five rows 24 px apart fill the 120-px height exactly: the last starts at 96 and ends at
		/// 116 for a 20-px box. Every box is limited to 50 characters.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtWorkFax = new System.Windows.Forms.TextBox();
			this.lblWorkFax = new System.Windows.Forms.Label();
			this.txtHomeOfficePhone = new System.Windows.Forms.TextBox();
			this.lblHomeOfficePhone = new System.Windows.Forms.Label();
			this.txtPager = new System.Windows.Forms.TextBox();
			this.lblPager = new System.Windows.Forms.Label();
			this.txtTollFreePhone = new System.Windows.Forms.TextBox();
			this.lblTollFreePhone = new System.Windows.Forms.Label();
			this.txtMobilePhone = new System.Windows.Forms.TextBox();
			this.lblMobilePhone = new System.Windows.Forms.Label();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblWorkFax
			// 
			this.lblWorkFax.Location = new System.Drawing.Point(0, 0);
			this.lblWorkFax.Name = "lblWorkFax";
			this.lblWorkFax.Size = new System.Drawing.Size(88, 20);
			this.lblWorkFax.Text = "Work Fax";
			this.lblWorkFax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkFax
			// 
			this.txtWorkFax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkFax.Location = new System.Drawing.Point(88, 0);
			this.txtWorkFax.MaxLength = 50;
			this.txtWorkFax.Name = "txtWorkFax";
			this.txtWorkFax.Size = new System.Drawing.Size(176, 20);
			this.txtWorkFax.TabIndex = 0;
			this.txtWorkFax.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblHomeOfficePhone
			// 
			this.lblHomeOfficePhone.Location = new System.Drawing.Point(0, 24);
			this.lblHomeOfficePhone.Name = "lblHomeOfficePhone";
			this.lblHomeOfficePhone.Size = new System.Drawing.Size(88, 20);
			this.lblHomeOfficePhone.Text = "Home Office";
			this.lblHomeOfficePhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeOfficePhone
			// 
			this.txtHomeOfficePhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeOfficePhone.Location = new System.Drawing.Point(88, 24);
			this.txtHomeOfficePhone.MaxLength = 50;
			this.txtHomeOfficePhone.Name = "txtHomeOfficePhone";
			this.txtHomeOfficePhone.Size = new System.Drawing.Size(176, 20);
			this.txtHomeOfficePhone.TabIndex = 1;
			this.txtHomeOfficePhone.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblPager
			// 
			this.lblPager.Location = new System.Drawing.Point(0, 48);
			this.lblPager.Name = "lblPager";
			this.lblPager.Size = new System.Drawing.Size(88, 20);
			this.lblPager.Text = "Pager";
			this.lblPager.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPager
			// 
			this.txtPager.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtPager.Location = new System.Drawing.Point(88, 48);
			this.txtPager.MaxLength = 50;
			this.txtPager.Name = "txtPager";
			this.txtPager.Size = new System.Drawing.Size(176, 20);
			this.txtPager.TabIndex = 2;
			this.txtPager.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblTollFreePhone
			// 
			this.lblTollFreePhone.Location = new System.Drawing.Point(0, 72);
			this.lblTollFreePhone.Name = "lblTollFreePhone";
			this.lblTollFreePhone.Size = new System.Drawing.Size(88, 20);
			this.lblTollFreePhone.Text = "Toll Free";
			this.lblTollFreePhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTollFreePhone
			// 
			this.txtTollFreePhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtTollFreePhone.Location = new System.Drawing.Point(88, 72);
			this.txtTollFreePhone.MaxLength = 50;
			this.txtTollFreePhone.Name = "txtTollFreePhone";
			this.txtTollFreePhone.Size = new System.Drawing.Size(176, 20);
			this.txtTollFreePhone.TabIndex = 3;
			this.txtTollFreePhone.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblMobilePhone
			// 
			this.lblMobilePhone.Location = new System.Drawing.Point(0, 96);
			this.lblMobilePhone.Name = "lblMobilePhone";
			this.lblMobilePhone.Size = new System.Drawing.Size(88, 20);
			this.lblMobilePhone.Text = "Mobile";
			this.lblMobilePhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMobilePhone
			// 
			this.txtMobilePhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtMobilePhone.Location = new System.Drawing.Point(88, 96);
			this.txtMobilePhone.MaxLength = 50;
			this.txtMobilePhone.Name = "txtMobilePhone";
			this.txtMobilePhone.Size = new System.Drawing.Size(176, 20);
			this.txtMobilePhone.TabIndex = 4;
			this.txtMobilePhone.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 0);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(264, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlImportantPhone
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblWorkFax,
				this.txtWorkFax,
				this.lblHomeOfficePhone,
				this.txtHomeOfficePhone,
				this.lblPager,
				this.txtPager,
				this.lblTollFreePhone,
				this.txtTollFreePhone,
				this.lblMobilePhone,
				this.txtMobilePhone,
				this.lblDenied});
			this.Name = "ctlImportantPhone";
			this.Size = new System.Drawing.Size(264, 120);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
