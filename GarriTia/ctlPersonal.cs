/*
 * Shows and edits a person's personal details in a group box, with ethnicity and marital status as
 * lookup combos filled from the database. Init must run first to fill those lists and to decide
 * whether the family and health rows show; it opens and closes its own connection from global.
 * Setters raise m_fLoading around each write so HandleDirty ignores the events they cause.
 * PreferredHeight tells the host how tall the block must be for the rows in use.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Personal block of the personal information panel: birth date, SSN, EEO ethnicity, marital
	/// status, and (with the extended personnel fields) spouse, children and dependants, smoker
	/// and disabled. Values set from code do not mark it dirty; the first edit raises DirtyRaised.
	/// </summary>
	public class ctlPersonal : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox gbPersonal;
		private System.Windows.Forms.Label lblDOB;
		private PrisaTia.ctlAxDateTimePicker dtDOB;
		private System.Windows.Forms.Label lblSSN;
		private System.Windows.Forms.TextBox txtSSN;
		private System.Windows.Forms.Label lblRace;
		private PrisaTia.ctlAxCombo ctlRace;
		private System.Windows.Forms.Label lblMarital;
		private PrisaTia.ctlAxCombo ctlMarital;
		private System.Windows.Forms.Label lblSpouse;
		private System.Windows.Forms.TextBox txtSpouse;
		private System.Windows.Forms.Label lblChildren;
		private System.Windows.Forms.TextBox txtChildren;
		private System.Windows.Forms.Label lblDependants;
		private System.Windows.Forms.NumericUpDown nudDependants;
		private System.Windows.Forms.CheckBox chkSmoker;
		private System.Windows.Forms.CheckBox chkDisabled;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;
		private bool m_fLoading;
		/// <summary>
		/// Starts true, so the extended rows show until Init says otherwise; SetPermission reads it
		/// to hide them again after a Read grant.
		/// </summary>
		private bool m_fExtended = true;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlPersonal()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the ethnicity and marital status choices. The family and health rows show only with
		/// the extended personnel fields.
		/// </summary>
		public void Init(QuaroTo.Global global, bool extended)
		{
			// The flag also covers filling the combos, so no change event raised by the refill is
			// taken as an edit.
			m_fLoading = true;
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlRace.Clear();
				ctlRace.AddItems(Races.List(connection));
				ctlMarital.Clear();
				ctlMarital.AddItems(MaritalStatuses.List(connection));
			}
			m_fLoading = false;
			m_fExtended = extended;
			SetExtendedVisible(extended);
		}

		public int PreferredHeight
		{
			// When extended, chkDisabled ends at 184 + 20 = 204, and adding 12 gives 216, the
			// control's designed height. Otherwise the block ends 12 below the marital status row.
			get { return (m_fExtended ? chkDisabled.Bottom : ctlMarital.Bottom) + 12; }
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			bool read = (permission & ReadWriteEnum.Read) != 0;
			foreach (Control control in gbPersonal.Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			// The loop above shows every control on a Read grant, so the extended rows are hidden
			// again here when they are turned off.
			if (read)
				SetExtendedVisible(m_fExtended);
			gbPersonal.Enabled = (permission & ReadWriteEnum.Write) != 0;
		}

		private void SetExtendedVisible(bool visible)
		{
			foreach (Control control in new Control[] { lblSpouse, txtSpouse, lblChildren, txtChildren, lblDependants, nudDependants, chkSmoker, chkDisabled })
				control.Visible = visible;
		}

		public bool DOBIsNull
		{
			get { return dtDOB.Value.IsNull; }
			// True unchecks the picker's box so no date is held; false checks it.
			set { m_fLoading = true; dtDOB.Checked = !value; m_fLoading = false; }
		}

		public DateTime DOB
		{
			get { return dtDOB.Date; }
			set { m_fLoading = true; dtDOB.Date = value; m_fLoading = false; }
		}

		public string SSN
		{
			get { return txtSSN.Text; }
			set { m_fLoading = true; txtSSN.Text = value; m_fLoading = false; }
		}

		public int RaceID
		{
			get { return ctlRace.SelectedInt; }
			set { m_fLoading = true; ctlRace.SelectedInt = value; m_fLoading = false; }
		}

		public int MaritalStatusID
		{
			get { return ctlMarital.SelectedInt; }
			set { m_fLoading = true; ctlMarital.SelectedInt = value; m_fLoading = false; }
		}

		public string Spouse
		{
			get { return txtSpouse.Text; }
			set { m_fLoading = true; txtSpouse.Text = value; m_fLoading = false; }
		}

		public string Children
		{
			get { return txtChildren.Text; }
			set { m_fLoading = true; txtChildren.Text = value; m_fLoading = false; }
		}

		public int Dependants
		{
			get { return (int)PrisaTia.ctlAxNUD.ValueShown(nudDependants); }
			// Accepts 0 to 99: the box's default minimum and the Maximum set in
			// InitializeComponent.
			set { m_fLoading = true; nudDependants.Value = value; m_fLoading = false; }
		}

		public bool Smoker
		{
			get { return chkSmoker.Checked; }
			set { m_fLoading = true; chkSmoker.Checked = value; m_fLoading = false; }
		}

		public bool Disabled
		{
			get { return chkDisabled.Checked; }
			set { m_fLoading = true; chkDisabled.Checked = value; m_fLoading = false; }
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
		/// Lays out one label-and-field row at the given top: the label at x 8 and 96 wide, the
		/// field at x 104 and 176 wide, both 20 high.
		/// </summary>
		private void Row(Label label, string text, Control field, int top, int tabIndex)
		{
			label.Location = new System.Drawing.Point(8, top);
			label.Size = new System.Drawing.Size(96, 20);
			label.Text = text;
			field.Location = new System.Drawing.Point(104, top);
			field.Size = new System.Drawing.Size(176, 20);
			field.TabIndex = tabIndex;
		}

		/// <summary>
		/// Rows step down 24 from 16. A size set after a Row call, such as the dependants box's
		/// width of 48, overrides what Row gave. The combos hook SelectionChangeCommitted, which
		/// fires only when the user picks an item. The dependants box hooks both ValueChanged and
		/// TextChanged, so typing a number counts as an edit before the value is committed.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbPersonal = new System.Windows.Forms.GroupBox();
			this.lblDOB = new System.Windows.Forms.Label();
			this.dtDOB = new PrisaTia.ctlAxDateTimePicker();
			this.lblSSN = new System.Windows.Forms.Label();
			this.txtSSN = new System.Windows.Forms.TextBox();
			this.lblRace = new System.Windows.Forms.Label();
			this.ctlRace = new PrisaTia.ctlAxCombo();
			this.lblMarital = new System.Windows.Forms.Label();
			this.ctlMarital = new PrisaTia.ctlAxCombo();
			this.lblSpouse = new System.Windows.Forms.Label();
			this.txtSpouse = new System.Windows.Forms.TextBox();
			this.lblChildren = new System.Windows.Forms.Label();
			this.txtChildren = new System.Windows.Forms.TextBox();
			this.lblDependants = new System.Windows.Forms.Label();
			this.nudDependants = new System.Windows.Forms.NumericUpDown();
			this.chkSmoker = new System.Windows.Forms.CheckBox();
			this.chkDisabled = new System.Windows.Forms.CheckBox();
			this.lblDenied = new System.Windows.Forms.Label();
			this.gbPersonal.SuspendLayout();
			this.SuspendLayout();
			Row(this.lblDOB, "Birth Date", this.dtDOB, 16, 0);
			Row(this.lblSSN, "SSN", this.txtSSN, 40, 1);
			Row(this.lblRace, "EEO Ethnicity", this.ctlRace, 64, 2);
			Row(this.lblMarital, "Marital Status", this.ctlMarital, 88, 3);
			Row(this.lblSpouse, "Spouse", this.txtSpouse, 112, 4);
			Row(this.lblChildren, "Children", this.txtChildren, 136, 5);
			Row(this.lblDependants, "Dependants", this.nudDependants, 160, 6);
			this.dtDOB.ShowCheckbox = true;
			this.dtDOB.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.txtSSN.MaxLength = 11;
			this.txtSSN.TextChanged += new System.EventHandler(this.HandleDirty);
			this.ctlRace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlRace.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			this.ctlMarital.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlMarital.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			this.txtSpouse.MaxLength = 50;
			this.txtSpouse.TextChanged += new System.EventHandler(this.HandleDirty);
			this.txtChildren.MaxLength = 50;
			this.txtChildren.TextChanged += new System.EventHandler(this.HandleDirty);
			this.nudDependants.Maximum = 99;
			this.nudDependants.Size = new System.Drawing.Size(48, 20);
			this.nudDependants.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.nudDependants.TextChanged += new System.EventHandler(this.HandleDirty);
			this.chkSmoker.Location = new System.Drawing.Point(104, 184);
			this.chkSmoker.Size = new System.Drawing.Size(80, 20);
			this.chkSmoker.TabIndex = 7;
			this.chkSmoker.Text = "Smoker";
			this.chkSmoker.CheckedChanged += new System.EventHandler(this.HandleDirty);
			this.chkDisabled.Location = new System.Drawing.Point(192, 184);
			this.chkDisabled.Size = new System.Drawing.Size(88, 20);
			this.chkDisabled.TabIndex = 8;
			this.chkDisabled.Text = "Disabled";
			this.chkDisabled.CheckedChanged += new System.EventHandler(this.HandleDirty);
			this.lblDenied.Location = new System.Drawing.Point(8, 16);
			this.lblDenied.Size = new System.Drawing.Size(272, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// gbPersonal
			// 
			this.gbPersonal.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblDOB, this.dtDOB, this.lblSSN, this.txtSSN, this.lblRace, this.ctlRace,
				this.lblMarital, this.ctlMarital, this.lblSpouse, this.txtSpouse, this.lblChildren, this.txtChildren,
				this.lblDependants, this.nudDependants, this.chkSmoker, this.chkDisabled, this.lblDenied});
			this.gbPersonal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbPersonal.Name = "gbPersonal";
			this.gbPersonal.Text = "Personal";
			// 
			// ctlPersonal
			// 
			this.Controls.Add(this.gbPersonal);
			this.Name = "ctlPersonal";
			this.Size = new System.Drawing.Size(288, 216);
			this.gbPersonal.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
