/*
 * Shows and edits a driver's licence record in a group box, with one public property per field for
 * the host to load and read back. Each setter raises m_fLoading around its write, so the change
 * event that write triggers reaches HandleDirty and is ignored. Only user edits set Dirty and
 * raise DirtyRaised, once per change from clean to dirty. SetPermission either swaps the fields
 * for a denial label or locks them.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;

namespace GarriTia
{
	/// <summary>
	/// Driver's licence block of the personal information panel: number, state, class, expiry,
	/// insurance expiry and whether it is a commercial licence. Values set from code do not mark
	/// it dirty; the first edit raises DirtyRaised.
	/// </summary>
	public class ctlLicense : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox gbLicense;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label lblState;
		private System.Windows.Forms.TextBox txtState;
		private System.Windows.Forms.Label lblClass;
		private System.Windows.Forms.TextBox txtClass;
		private System.Windows.Forms.Label lblExpires;
		private PrisaTia.ctlAxDateTimePicker dtExpires;
		private System.Windows.Forms.Label lblInsurance;
		private PrisaTia.ctlAxDateTimePicker dtInsurance;
		private System.Windows.Forms.CheckBox chkCDL;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only while a property setter writes a control; HandleDirty ignores every change
		/// event raised during that window.
		/// </summary>
		private bool m_fLoading;

		/// <summary>
		/// Nothing in this class sets it back to false; once the host does, the next edit raises
		/// DirtyRaised again.
		/// </summary>
		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlLicense()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The licence fields are free text, so nothing is read; the connection is the caller's.
		/// </summary>
		public void InitWithOpenConnection(SqlConnection openConnection)
		{
		}

		/// <summary>
		/// With Read, every control in the group except lblDenied shows; without Read, only
		/// lblDenied shows, in the first row's place. Write alone decides whether the group is
		/// enabled, so Read without Write shows values that cannot be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			bool read = (permission & ReadWriteEnum.Read) != 0;
			foreach (Control control in gbLicense.Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			gbLicense.Enabled = (permission & ReadWriteEnum.Write) != 0;
		}

		public string LicenseNumber
		{
			get { return txtNumber.Text; }
			set { Load(txtNumber, value); }
		}

		public string State
		{
			get { return txtState.Text; }
			set { Load(txtState, value); }
		}

		public string Class
		{
			get { return txtClass.Text; }
			set { Load(txtClass, value); }
		}

		public NullableDate LicenseExpires
		{
			get { return dtExpires.Value; }
			set { m_fLoading = true; dtExpires.Value = value; m_fLoading = false; }
		}

		public NullableDate InsuranceExpires
		{
			get { return dtInsurance.Value; }
			set { m_fLoading = true; dtInsurance.Value = value; m_fLoading = false; }
		}

		public bool CDL
		{
			get { return chkCDL.Checked; }
			set { m_fLoading = true; chkCDL.Checked = value; m_fLoading = false; }
		}

		/// <summary>
		/// The three text setters share this helper; the box's TextChanged fires while the flag is
		/// set, so a loaded value never marks the control dirty.
		/// </summary>
		private void Load(TextBox box, string value)
		{
			m_fLoading = true;
			box.Text = value;
			m_fLoading = false;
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
		/// Every input is wired to HandleDirty through its change event: TextChanged, ValueChanged
		/// or CheckedChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbLicense = new System.Windows.Forms.GroupBox();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.lblState = new System.Windows.Forms.Label();
			this.txtState = new System.Windows.Forms.TextBox();
			this.lblClass = new System.Windows.Forms.Label();
			this.txtClass = new System.Windows.Forms.TextBox();
			this.lblExpires = new System.Windows.Forms.Label();
			this.dtExpires = new PrisaTia.ctlAxDateTimePicker();
			this.lblInsurance = new System.Windows.Forms.Label();
			this.dtInsurance = new PrisaTia.ctlAxDateTimePicker();
			this.chkCDL = new System.Windows.Forms.CheckBox();
			this.lblDenied = new System.Windows.Forms.Label();
			this.gbLicense.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbLicense
			// 
			this.gbLicense.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblNumber, this.txtNumber, this.lblState, this.txtState, this.lblClass, this.txtClass,
				this.lblExpires, this.dtExpires, this.lblInsurance, this.dtInsurance, this.chkCDL, this.lblDenied});
			this.gbLicense.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbLicense.Name = "gbLicense";
			this.gbLicense.Text = "Driver's License";
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 16);
			this.lblNumber.Size = new System.Drawing.Size(112, 20);
			this.lblNumber.Text = "License Number";
			this.txtNumber.Location = new System.Drawing.Point(120, 16);
			this.txtNumber.MaxLength = 50;
			this.txtNumber.Size = new System.Drawing.Size(160, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblState
			// 
			this.lblState.Location = new System.Drawing.Point(8, 40);
			this.lblState.Size = new System.Drawing.Size(112, 20);
			this.lblState.Text = "State";
			this.txtState.Location = new System.Drawing.Point(120, 40);
			this.txtState.MaxLength = 50;
			this.txtState.Size = new System.Drawing.Size(48, 20);
			this.txtState.TabIndex = 1;
			this.txtState.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblClass
			// 
			this.lblClass.Location = new System.Drawing.Point(176, 40);
			this.lblClass.Size = new System.Drawing.Size(40, 20);
			this.lblClass.Text = "Class";
			this.txtClass.Location = new System.Drawing.Point(216, 40);
			this.txtClass.MaxLength = 50;
			this.txtClass.Size = new System.Drawing.Size(64, 20);
			this.txtClass.TabIndex = 2;
			this.txtClass.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblExpires
			// 
			this.lblExpires.Location = new System.Drawing.Point(8, 64);
			this.lblExpires.Size = new System.Drawing.Size(112, 20);
			this.lblExpires.Text = "Expires";
			this.dtExpires.Location = new System.Drawing.Point(120, 64);
			this.dtExpires.ShowCheckbox = true;
			this.dtExpires.Size = new System.Drawing.Size(160, 20);
			this.dtExpires.TabIndex = 3;
			this.dtExpires.ValueChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblInsurance
			// 
			this.lblInsurance.Location = new System.Drawing.Point(8, 88);
			this.lblInsurance.Size = new System.Drawing.Size(112, 20);
			this.lblInsurance.Text = "Insurance Expires";
			this.dtInsurance.Location = new System.Drawing.Point(120, 88);
			this.dtInsurance.ShowCheckbox = true;
			this.dtInsurance.Size = new System.Drawing.Size(160, 20);
			this.dtInsurance.TabIndex = 4;
			this.dtInsurance.ValueChanged += new System.EventHandler(this.HandleDirty);
			// 
			// chkCDL
			// 
			this.chkCDL.Location = new System.Drawing.Point(120, 112);
			this.chkCDL.Size = new System.Drawing.Size(160, 20);
			this.chkCDL.TabIndex = 5;
			this.chkCDL.Text = "Commercial License";
			this.chkCDL.CheckedChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(8, 16);
			this.lblDenied.Size = new System.Drawing.Size(272, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlLicense
			// 
			this.Controls.Add(this.gbLicense);
			this.Name = "ctlLicense";
			this.Size = new System.Drawing.Size(288, 144);
			this.gbLicense.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
