/*
 * Records or edits one injury in a modal dialog that works on a single Injury object from load to
 * save. Insert starts a new Injury and sets the creator from the current user's person ID when one
 * exists, while update reads the row and stores its ID. Init loads the pickers and boxes from that
 * object. OK checks the two required pickers, copies the controls back onto the same object,
 * inserts or updates it, requeries InjurySync and closes with OK. Because the loaded object is
 * reused, fields the form does not show are written back as they were read.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexInjuryCtls
{
	/// <summary>
	/// Records or edits one workplace injury: who was hurt and when, the OSHA type and result,
	/// days away and on modified duty, and the short descriptions the OSHA log shows. Fields
	/// not on the form keep the values read from the database. Saving tells InjurySync.
	/// </summary>
	public class frmInjury : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEmployee;
		private SelriVel.ctlSelectPerson ctlEmployee;
		private System.Windows.Forms.Label lblDOI;
		private System.Windows.Forms.DateTimePicker dtpDOI;
		private System.Windows.Forms.Label lblType;
		private SelriVel.ctlSelectInjuryType ctlType;
		private System.Windows.Forms.Label lblResult;
		private SelriVel.ctlSelectInjuryResult ctlResult;
		private System.Windows.Forms.Label lblDaysOff;
		private System.Windows.Forms.NumericUpDown nudDaysOff;
		private System.Windows.Forms.Label lblDaysModified;
		private System.Windows.Forms.NumericUpDown nudDaysModified;
		private System.Windows.Forms.Label lblPlace;
		private System.Windows.Forms.TextBox txtPlace;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label lblObject;
		private System.Windows.Forms.TextBox txtObject;
		private System.Windows.Forms.Label lblActivity;
		private System.Windows.Forms.TextBox txtActivity;
		private System.Windows.Forms.CheckBox chkEmergencyRoom;
		private System.Windows.Forms.CheckBox chkHospitalized;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// The same instance is used from load to save, so values that are not on the form are
		/// written back unchanged.
		/// </summary>
		private Injury m_oInjury;
		/// <summary>
		/// Null means insert; ShowDialogForUpdate sets it, and a first insert stores the new ID.
		/// </summary>
		private NullableInt m_iInjuryID = NullableInt.Null;

		public frmInjury()
		{
			InitializeComponent();
		}

		public bool ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			m_oInjury = new Injury();
			using (SqlConnection conn = global.OpenConnection())
			{
				// If the current user has no person ID, the creator stays unset and btnOK_Click
				// later falls back to the injured employee.
				NullableInt creatorID = Permissions.GetCurrentUserPersonID(conn);
				if (!creatorID.IsNull)
					m_oInjury.CreatorEmployeeID = creatorID.ID;
			}
			Init(global);
			this.Text = "Record Injury";
			return ShowDialog(owner) == DialogResult.OK;
		}

		public bool ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int injuryID)
		{
			using (SqlConnection conn = global.OpenConnection())
				m_oInjury = Injuries.Select(conn, injuryID);
			// Must be set before Init, which tests IsNull to decide whether to preselect the
			// stored employee and type.
			m_iInjuryID.ID = injuryID;
			Init(global);
			return ShowDialog(owner) == DialogResult.OK;
		}

		private void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlEmployee.Init(global);
			// On insert, the employee and type pickers get Null, so the IDs of a new Injury are
			// not shown as a selection; on update they show the stored IDs.
			ctlEmployee.Requery(m_iInjuryID.IsNull ? NullableInt.Null : NullableInt.Int(m_oInjury.InjuredEmployeeID), SelectPersonOptionEnum.Employees);
			ctlType.Init(global);
			ctlType.Requery(m_iInjuryID.IsNull ? NullableInt.Null : NullableInt.Int(m_oInjury.TypeID));
			ctlResult.Init(global);
			// The result takes the stored ID as is, with "(None)" as the empty choice, so it may
			// stay empty on insert and on update.
			ctlResult.Requery(m_oInjury.ResultID, "(None)");
			dtpDOI.Value = m_oInjury.DOI;
			nudDaysOff.Value = m_oInjury.DaysOffWork;
			nudDaysModified.Value = m_oInjury.DaysModifiedDuty;
			txtPlace.Text = m_oInjury.PlaceOfInjury;
			txtDescription.Text = m_oInjury.DescriptionOfInjury;
			txtObject.Text = m_oInjury.HarmfulObject;
			txtActivity.Text = m_oInjury.PreinjuryActivity;
			chkEmergencyRoom.Checked = m_oInjury.EmergencyRoom;
			chkHospitalized.Checked = m_oInjury.HospitalizedOvernight;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ctlEmployee.SelectedID.IsNull || ctlType.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select the injured employee and the type of injury.", "Injury");
				return;
			}
			m_oInjury.InjuredEmployeeID = ctlEmployee.SelectedInt;
			// Zero stands for no creator; when the insert path found no person for the current
			// user, the injured employee is recorded as the creator.
			if (m_oInjury.CreatorEmployeeID == 0)
				m_oInjury.CreatorEmployeeID = m_oInjury.InjuredEmployeeID;
			// .Date drops any time part the picker holds.
			m_oInjury.DOI = dtpDOI.Value.Date;
			m_oInjury.TypeID = ctlType.SelectedInt;
			m_oInjury.ResultID = ctlResult.SelectedID;
			// Both boxes keep the default of zero decimal places and a range of 0 to 999, so the
			// cast to int loses nothing.
			m_oInjury.DaysOffWork = (int)ctlAxNUD.ValueShown(nudDaysOff);
			m_oInjury.DaysModifiedDuty = (int)ctlAxNUD.ValueShown(nudDaysModified);
			m_oInjury.PlaceOfInjury = txtPlace.Text;
			m_oInjury.DescriptionOfInjury = txtDescription.Text;
			m_oInjury.HarmfulObject = txtObject.Text;
			m_oInjury.PreinjuryActivity = txtActivity.Text;
			m_oInjury.EmergencyRoom = chkEmergencyRoom.Checked;
			m_oInjury.HospitalizedOvernight = chkHospitalized.Checked;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				if (m_iInjuryID.IsNull)
					m_iInjuryID.ID = m_oInjury.Insert(conn);
				else
					m_oInjury.Update(conn, m_iInjuryID.ID);
			}
			// Reaches every list subscribed to InjurySync, including frmInjuries, so they reload
			// the saved row.
			m_oGlobal.Syncs.InjurySync.Requery();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out one row with the label 3 pixels lower than its control and adds both to the
		/// form, which is why the closing AddRange lists only the buttons and check boxes. The tab
		/// index comes from y, with rows 28 apart starting at 8: 8/28 gives 0, 36/28 gives 1, and
		/// 260/28 gives 9, leaving 11 and higher for the check boxes and buttons.
		/// </summary>
		private void AddRow(Label label, string text, Control control, int y, int width)
		{
			label.Location = new System.Drawing.Point(8, y + 3);
			label.Size = new System.Drawing.Size(136, 16);
			label.Text = text;
			control.Location = new System.Drawing.Point(144, y);
			control.Size = new System.Drawing.Size(width, 21);
			control.TabIndex = y / 28;
			this.Controls.Add(label);
			this.Controls.Add(control);
		}

		private void InitializeComponent()
		{
			this.lblEmployee = new System.Windows.Forms.Label();
			this.ctlEmployee = new SelriVel.ctlSelectPerson();
			this.lblDOI = new System.Windows.Forms.Label();
			this.dtpDOI = new System.Windows.Forms.DateTimePicker();
			this.lblType = new System.Windows.Forms.Label();
			this.ctlType = new SelriVel.ctlSelectInjuryType();
			this.lblResult = new System.Windows.Forms.Label();
			this.ctlResult = new SelriVel.ctlSelectInjuryResult();
			this.lblDaysOff = new System.Windows.Forms.Label();
			this.nudDaysOff = new System.Windows.Forms.NumericUpDown();
			this.lblDaysModified = new System.Windows.Forms.Label();
			this.nudDaysModified = new System.Windows.Forms.NumericUpDown();
			this.lblPlace = new System.Windows.Forms.Label();
			this.txtPlace = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblObject = new System.Windows.Forms.Label();
			this.txtObject = new System.Windows.Forms.TextBox();
			this.lblActivity = new System.Windows.Forms.Label();
			this.txtActivity = new System.Windows.Forms.TextBox();
			this.chkEmergencyRoom = new System.Windows.Forms.CheckBox();
			this.chkHospitalized = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.dtpDOI.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.nudDaysOff.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.nudDaysModified.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.txtPlace.MaxLength = 50;
			this.txtDescription.MaxLength = 50;
			this.txtObject.MaxLength = 50;
			this.txtActivity.MaxLength = 50;
			AddRow(this.lblEmployee, "Injured employee:", this.ctlEmployee, 8, 240);
			AddRow(this.lblDOI, "Date of injury:", this.dtpDOI, 36, 104);
			AddRow(this.lblType, "Type:", this.ctlType, 64, 240);
			AddRow(this.lblResult, "Result:", this.ctlResult, 92, 240);
			AddRow(this.lblDaysOff, "Days away from work:", this.nudDaysOff, 120, 64);
			AddRow(this.lblDaysModified, "Days on modified duty:", this.nudDaysModified, 148, 64);
			AddRow(this.lblPlace, "Where it happened:", this.txtPlace, 176, 240);
			AddRow(this.lblDescription, "Injury or illness:", this.txtDescription, 204, 240);
			AddRow(this.lblObject, "Object or substance:", this.txtObject, 232, 240);
			AddRow(this.lblActivity, "Activity before:", this.txtActivity, 260, 240);
			this.chkEmergencyRoom.Location = new System.Drawing.Point(144, 290);
			this.chkEmergencyRoom.Size = new System.Drawing.Size(240, 16);
			this.chkEmergencyRoom.TabIndex = 11;
			this.chkEmergencyRoom.Text = "Treated in an emergency room";
			this.chkHospitalized.Location = new System.Drawing.Point(144, 310);
			this.chkHospitalized.Size = new System.Drawing.Size(240, 16);
			this.chkHospitalized.TabIndex = 12;
			this.chkHospitalized.Text = "Hospitalized overnight";
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(184, 336);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(288, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 368);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnCancel, this.btnOK, this.chkHospitalized, this.chkEmergencyRoom});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInjury";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Injury";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
