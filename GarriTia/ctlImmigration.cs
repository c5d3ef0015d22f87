/*
 * Edits a person's Form I-9 status and renewal, visa with its status and expiry, country of
 * citizenship, and passport with its expiry, all inside one group box. InitWithOpenConnection
 * fills both selector lists over the caller's open connection. It also stores in m_fExtended
 * whether the passport rows exist, which SetPermission and PreferredHeight both read. Setters
 * raise m_fLoading around each assignment, so the change events they trigger are ignored by
 * HandleDirty. User changes from the text boxes, date pickers and both selectors set Dirty and
 * raise DirtyRaised once, until the host clears Dirty.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;

namespace GarriTia
{
	/// <summary>
	/// Work-eligibility block of the personal information panel: Form I-9 status and its renewal,
	/// visa, visa status and expiry, country of citizenship, and passport with its expiry (the
	/// passport rows only where the company has the extended personnel fields). Values set from
	/// code do not mark it dirty; the first edit raises DirtyRaised.
	/// </summary>
	public class ctlImmigration : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox gbImmigration;
		private System.Windows.Forms.Label lblI9Status;
		private SelriVel.ctlSelectI9Status ctlI9Status;
		private System.Windows.Forms.Label lblRenew;
		private PrisaTia.ctlAxDateTimePicker dtRenew;
		private System.Windows.Forms.Label lblVisa;
		private System.Windows.Forms.TextBox txtVisa;
		private System.Windows.Forms.Label lblVisaStatus;
		private SelriVel.ctlSelectVisaStatus ctlVisaStatus;
		private System.Windows.Forms.Label lblVisaExpires;
		private PrisaTia.ctlAxDateTimePicker dtVisaExpires;
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.TextBox txtCountry;
		private System.Windows.Forms.Label lblPassport;
		private System.Windows.Forms.TextBox txtPassport;
		private System.Windows.Forms.Label lblPassportExpires;
		private PrisaTia.ctlAxDateTimePicker dtPassportExpires;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True only while a property setter runs; HandleDirty returns at once while it is set.
		/// </summary>
		private bool m_fLoading;
		/// <summary>
		/// Starts true, so until InitWithOpenConnection says otherwise all eight rows count as
		/// shown.
		/// </summary>
		private bool m_fExtended = true;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlImmigration()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the I-9 and visa status choices over the caller's connection. The passport rows
		/// show only with the extended personnel fields.
		/// </summary>
		public void InitWithOpenConnection(QuaroTo.Global global, SqlConnection openConnection, bool extended)
		{
			ctlI9Status.Init(global);
			ctlI9Status.Requery(openConnection);
			ctlVisaStatus.Init(global);
			ctlVisaStatus.Requery(openConnection, "<None>");
			m_fExtended = extended;
			lblPassport.Visible = txtPassport.Visible = extended;
			lblPassportExpires.Visible = dtPassportExpires.Visible = extended;
		}

		public int PreferredHeight
		{
			// Example with the 20-px rows that Row lays out: when extended, the passport expiry
			// row ends at 184 + 20 = 204, giving 216, the designer height. Otherwise the country
			// row ends at 156, giving 168.
			get { return (m_fExtended ? dtPassportExpires.Bottom : txtCountry.Bottom) + 12; }
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			bool read = (permission & ReadWriteEnum.Read) != 0;
			foreach (Control control in gbImmigration.Controls)
				control.Visible = read ? control != lblDenied && (m_fExtended || control.Top <= txtCountry.Top) : control == lblDenied;
			// Write is enforced by disabling the whole group box rather than by per-field
			// read-only flags, so the selectors and date pickers are covered too.
			gbImmigration.Enabled = (permission & ReadWriteEnum.Write) != 0;
		}

		public int I9StatusID
		{
			get { return ctlI9Status.SelectedInt; }
			set { m_fLoading = true; ctlI9Status.SelectedInt = value; m_fLoading = false; }
		}

		public NullableDate RenewI9Status
		{
			get { return dtRenew.Value; }
			set { m_fLoading = true; dtRenew.Value = value; m_fLoading = false; }
		}

		public string Visa
		{
			get { return txtVisa.Text; }
			set { m_fLoading = true; txtVisa.Text = value; m_fLoading = false; }
		}

		public NullableInt VisaStatusID
		{
			get { return ctlVisaStatus.SelectedID; }
			set { m_fLoading = true; ctlVisaStatus.SelectedID = value; m_fLoading = false; }
		}

		public NullableDate VisaExpires
		{
			get { return dtVisaExpires.Value; }
			set { m_fLoading = true; dtVisaExpires.Value = value; m_fLoading = false; }
		}

		public string Country
		{
			get { return txtCountry.Text; }
			set { m_fLoading = true; txtCountry.Text = value; m_fLoading = false; }
		}

		public string Passport
		{
			get { return txtPassport.Text; }
			set { m_fLoading = true; txtPassport.Text = value; m_fLoading = false; }
		}

		public NullableDate PassportExpires
		{
			get { return dtPassportExpires.Value; }
			set { m_fLoading = true; dtPassportExpires.Value = value; m_fLoading = false; }
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			if (m_fLoading)
				return;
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
		/// Lays out one row: the label at x 8 and 128 wide, the field at x 136 and 184 wide, both
		/// at the given top; only the field gets a tab index.
		/// </summary>
		private void Row(Label label, string text, Control field, int top, int tabIndex)
		{
			label.Location = new System.Drawing.Point(8, top);
			label.Size = new System.Drawing.Size(128, 20);
			label.Text = text;
			field.Location = new System.Drawing.Point(136, top);
			field.Size = new System.Drawing.Size(184, 20);
			field.TabIndex = tabIndex;
		}

		private void InitializeComponent()
		{
			this.gbImmigration = new System.Windows.Forms.GroupBox();
			this.lblI9Status = new System.Windows.Forms.Label();
			this.ctlI9Status = new SelriVel.ctlSelectI9Status();
			this.lblRenew = new System.Windows.Forms.Label();
			this.dtRenew = new PrisaTia.ctlAxDateTimePicker();
			this.lblVisa = new System.Windows.Forms.Label();
			this.txtVisa = new System.Windows.Forms.TextBox();
			this.lblVisaStatus = new System.Windows.Forms.Label();
			this.ctlVisaStatus = new SelriVel.ctlSelectVisaStatus();
			this.lblVisaExpires = new System.Windows.Forms.Label();
			this.dtVisaExpires = new PrisaTia.ctlAxDateTimePicker();
			this.lblCountry = new System.Windows.Forms.Label();
			this.txtCountry = new System.Windows.Forms.TextBox();
			this.lblPassport = new System.Windows.Forms.Label();
			this.txtPassport = new System.Windows.Forms.TextBox();
			this.lblPassportExpires = new System.Windows.Forms.Label();
			this.dtPassportExpires = new PrisaTia.ctlAxDateTimePicker();
			this.lblDenied = new System.Windows.Forms.Label();
			this.gbImmigration.SuspendLayout();
			this.SuspendLayout();
			Row(this.lblI9Status, "Form I-9 Status", this.ctlI9Status, 16, 0);
			Row(this.lblRenew, "Renew I-9 Status", this.dtRenew, 40, 1);
			Row(this.lblVisa, "Visa", this.txtVisa, 64, 2);
			Row(this.lblVisaStatus, "Visa Status", this.ctlVisaStatus, 88, 3);
			Row(this.lblVisaExpires, "Visa Expires", this.dtVisaExpires, 112, 4);
			Row(this.lblCountry, "Country of Citizenship", this.txtCountry, 136, 5);
			Row(this.lblPassport, "Passport", this.txtPassport, 160, 6);
			Row(this.lblPassportExpires, "Passport Expires", this.dtPassportExpires, 184, 7);
			this.ctlI9Status.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlI9Status.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			this.ctlVisaStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlVisaStatus.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			this.dtRenew.ShowCheckbox = true;
			this.dtVisaExpires.ShowCheckbox = true;
			this.dtPassportExpires.ShowCheckbox = true;
			this.dtRenew.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.dtVisaExpires.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.dtPassportExpires.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.txtVisa.MaxLength = 50;
			this.txtVisa.TextChanged += new System.EventHandler(this.HandleDirty);
			this.txtCountry.MaxLength = 50;
			this.txtCountry.TextChanged += new System.EventHandler(this.HandleDirty);
			this.txtPassport.MaxLength = 50;
			this.txtPassport.TextChanged += new System.EventHandler(this.HandleDirty);
			this.lblDenied.Location = new System.Drawing.Point(8, 16);
			this.lblDenied.Size = new System.Drawing.Size(312, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// gbImmigration
			// 
			this.gbImmigration.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblI9Status, this.ctlI9Status, this.lblRenew, this.dtRenew, this.lblVisa, this.txtVisa,
				this.lblVisaStatus, this.ctlVisaStatus, this.lblVisaExpires, this.dtVisaExpires,
				this.lblCountry, this.txtCountry, this.lblPassport, this.txtPassport,
				this.lblPassportExpires, this.dtPassportExpires, this.lblDenied});
			this.gbImmigration.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbImmigration.Name = "gbImmigration";
			this.gbImmigration.Text = "Immigration";
			// 
			// ctlImmigration
			// 
			this.Controls.Add(this.gbImmigration);
			this.Name = "ctlImmigration";
			this.Size = new System.Drawing.Size(336, 216);
			this.gbImmigration.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
