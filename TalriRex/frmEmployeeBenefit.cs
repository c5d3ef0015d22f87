/*
 * Edits one employee's enrollment in one benefit. Insert and update both go through MyShowDialog,
 * which loads rights, title, combo lists and premium rows over one connection, copies the
 * enrollment into the controls and only then wires change handlers. The Save button's Enabled
 * state is the dirty flag. Save copies the controls back into the enrollment, writes it with
 * Update, clears the flag and requeries the shared benefits sync. The Closing handler asks about
 * unsaved changes using that flag.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// One employee's enrollment in one insurance benefit: provider, plan, coverage, premiums,
	/// policy numbers, the enrollment dates and a note. An enrollment row exists for every
	/// employee and benefit, so adding and editing both save through Update. Saved tells the
	/// caller whether a change was written.
	/// </summary>
	public class frmEmployeeBenefit : Form
	{
		public bool Saved = false;
		private Global m_oGlobal;
		/// <summary>
		/// The enrollment being edited; Save writes the controls back into this object before
		/// Update.
		/// </summary>
		private EmployeeBenefit m_oItem;
		/// <summary>
		/// Premium rows for this benefit, loaded once per dialog and searched by FillPremiums
		/// whenever provider, plan or coverage text changes.
		/// </summary>
		private BenefitPremiumX[] m_oPremiums;

		private ctlEnrollment3 ctlEnrollment1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private SelriVel.ctlComboProvider cboProvider;
		private SelriVel.ctlComboPlan cboPlan;
		private SelriVel.ctlComboCoverage cboCoverage;
		private ctlAxNUD nudEmployeePremium;
		private ctlAxNUD nudEmployerPremium;
		private System.Windows.Forms.TextBox txtIndividualPolicyNumber;
		private System.Windows.Forms.TextBox txtGroupPolicyNumber;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmEmployeeBenefit()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, Global global, int employeeID, int benefitID, string benefit, NullableDate seniority)
		{
			// Insert builds a blank enrollment in memory; nothing is written until Save.
			MyShowDialog(owner, global, NewEnrollment(employeeID, benefitID), benefit, seniority);
		}

		/// <summary>
		/// An enrollment not yet stored: no dates, premiums or text.
		/// </summary>
		internal static EmployeeBenefit NewEnrollment(int employeeID, int benefitID)
		{
			EmployeeBenefit item = new EmployeeBenefit();
			item.EmployeeID = employeeID;
			item.BenefitID = benefitID;
			item.Eligible = NullableDate.Null;
			item.Notified = NullableDate.Null;
			item.Expires = NullableDate.Null;
			item.FirstEnrolled = NullableDate.Null;
			item.LastEnrolled = NullableDate.Null;
			item.Declined = NullableDate.Null;
			item.Provider = item.Plan = item.Coverage = "";
			item.IndividualPolicyNumber = item.GroupPolicyNumber = item.Note = "";
			return item;
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int employeeID, int benefitID, NullableDate seniority)
		{
			EmployeeBenefitSelect item;
			using (SqlConnection connection = global.OpenConnection())
				item = EmployeeBenefits.Select(connection, employeeID, benefitID);
			MyShowDialog(owner, global, item, item.Benefit, seniority);
		}

		private void MyShowDialog(IWin32Window owner, Global global, EmployeeBenefit item, string benefit, NullableDate seniority)
		{
			m_oGlobal = global;
			m_oItem = item;
			ReadWriteEnum rights;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// Rights are looked up for this employee, so the same user may edit one employee's
				// benefits and only view another's.
				rights = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWEnum.EmployeeBenefits, item.EmployeeID);
				Text = People.GetFullNameFromPersonID(connection, item.EmployeeID) + " - " + benefit;
				cboProvider.Requery(connection);
				cboPlan.Requery(connection);
				// Only the coverage list is filtered by benefit; provider and plan lists load
				// unfiltered.
				cboCoverage.Requery(connection, new NullableInt(item.BenefitID));
				m_oPremiums = BenefitPremiums.List(connection, item.BenefitID);
			}

			ctlEnrollment1.Init(seniority.ToDateTime(DateTime.Today), global);
			ctlEnrollment1.Eligible = item.Eligible;
			ctlEnrollment1.Notified = item.Notified;
			ctlEnrollment1.Expires = item.Expires;
			ctlEnrollment1.FirstEnrolled = item.FirstEnrolled;
			ctlEnrollment1.LastEnrolled = item.LastEnrolled;
			ctlEnrollment1.Declined = item.Declined;
			ctlEnrollment1.SetPermission(rights);
			// Values are set before any change handler is attached below, so filling the form
			// neither enables Save nor lets FillPremiums overwrite the stored premiums.
			cboProvider.Text = item.Provider;
			cboPlan.Text = item.Plan;
			cboCoverage.Text = item.Coverage;
			nudEmployeePremium.Value = new NullableDecimal(item.EmployeePremium);
			nudEmployerPremium.Value = new NullableDecimal(item.EmployerPremium);
			txtIndividualPolicyNumber.Text = item.IndividualPolicyNumber;
			txtGroupPolicyNumber.Text = item.GroupPolicyNumber;
			txtNote.Text = item.Note;

			// Without Write, the eight fields below are disabled, while the enrollment dates
			// follow SetPermission.
			bool write = (rights & ReadWriteEnum.Write) != 0;
			EventHandler enable = new EventHandler(EnableSave);
			ctlEnrollment1.ValueChanged += enable;
			foreach (Control c in new Control[] { cboProvider, cboPlan, cboCoverage, nudEmployeePremium, nudEmployerPremium, txtIndividualPolicyNumber, txtGroupPolicyNumber, txtNote })
			{
				c.Enabled = write;
				// Any text change enables Save, which marks the form as holding unsaved edits.
				c.TextChanged += enable;
			}
			foreach (Control c in new Control[] { cboProvider, cboPlan, cboCoverage })
				c.TextChanged += new EventHandler(FillPremiums);
			// Save starts disabled; only a change after this point enables it.
			btnSave.Enabled = false;
			ShowDialog(owner);
		}

		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		/// <summary>The premiums of the chosen provider, plan and coverage, where the benefit lists them.</summary>
		private void FillPremiums(object sender, EventArgs e)
		{
			// Every row is checked without stopping, so when several rows match, the last one
			// wins. When none match, both premium boxes keep their current values.
			foreach (BenefitPremiumX premium in m_oPremiums)
			{
				if (premium.Provider == cboProvider.Text && premium.Plan == cboPlan.Text && premium.Coverage == cboCoverage.Text)
				{
					nudEmployeePremium.Value = new NullableDecimal(premium.EmployeePremium);
					nudEmployerPremium.Value = new NullableDecimal(premium.EmployerPremium);
				}
			}
		}

		private void Save()
		{
			m_oItem.Eligible = ctlEnrollment1.Eligible;
			m_oItem.Notified = ctlEnrollment1.Notified;
			m_oItem.Expires = ctlEnrollment1.Expires;
			m_oItem.FirstEnrolled = ctlEnrollment1.FirstEnrolled;
			m_oItem.LastEnrolled = ctlEnrollment1.LastEnrolled;
			m_oItem.Declined = ctlEnrollment1.Declined;
			m_oItem.Provider = cboProvider.Text;
			m_oItem.Plan = cboPlan.Text;
			m_oItem.Coverage = cboCoverage.Text;
			// An empty premium box is stored as 0.
			m_oItem.EmployeePremium = nudEmployeePremium.Value.IsNull ? 0 : nudEmployeePremium.Value.Decimal;
			m_oItem.EmployerPremium = nudEmployerPremium.Value.IsNull ? 0 : nudEmployerPremium.Value.Decimal;
			m_oItem.IndividualPolicyNumber = txtIndividualPolicyNumber.Text;
			m_oItem.GroupPolicyNumber = txtGroupPolicyNumber.Text;
			m_oItem.Note = txtNote.Text;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				m_oItem.Update(connection);
			// Clearing the flag here means a later close does not ask about changes that are
			// already written.
			btnSave.Enabled = false;
			Saved = true;
			m_oGlobal.Syncs.BenefitsSync2.Requery();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Save();
			// Save has just disabled btnSave, so the Closing handler that Close raises passes
			// false to SaveChanges.
			Close();
		}

		private void frmEmployeeBenefit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A Save answer writes and closes, and Cancel keeps the form open. Any other answer
			// closes without writing.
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
			this.ctlEnrollment1 = new ctlEnrollment3();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.cboProvider = new SelriVel.ctlComboProvider();
			this.cboPlan = new SelriVel.ctlComboPlan();
			this.cboCoverage = new SelriVel.ctlComboCoverage();
			this.nudEmployeePremium = new ctlAxNUD();
			this.nudEmployerPremium = new ctlAxNUD();
			this.txtIndividualPolicyNumber = new System.Windows.Forms.TextBox();
			this.txtGroupPolicyNumber = new System.Windows.Forms.TextBox();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEnrollment1
			// 
			this.ctlEnrollment1.Location = new System.Drawing.Point(8, 8);
			this.ctlEnrollment1.Name = "ctlEnrollment1";
			this.ctlEnrollment1.TabIndex = 0;
			// 
			// fields
			// 
			Row(this.label1, "Provider:", this.cboProvider, 8, 120, 1);
			Row(this.label2, "Plan:", this.cboPlan, 208, 120, 2);
			Row(this.label3, "Coverage:", this.cboCoverage, 8, 144, 3);
			Row(this.label4, "Employee premium:", this.nudEmployeePremium, 8, 168, 4);
			Row(this.label5, "Employer premium:", this.nudEmployerPremium, 208, 168, 5);
			Row(this.label6, "Individual policy #:", this.txtIndividualPolicyNumber, 8, 192, 6);
			Row(this.label7, "Group policy #:", this.txtGroupPolicyNumber, 208, 192, 7);
			this.nudEmployeePremium.DecimalPlaces = 2;
			this.nudEmployeePremium.Maximum = 1000000;
			this.nudEmployerPremium.DecimalPlaces = 2;
			this.nudEmployerPremium.Maximum = 1000000;
			this.txtIndividualPolicyNumber.MaxLength = 50;
			this.txtGroupPolicyNumber.MaxLength = 50;
			this.label8.Location = new System.Drawing.Point(8, 219);
			this.label8.Size = new System.Drawing.Size(48, 16);
			this.label8.Text = "Note:";
			this.txtNote.Location = new System.Drawing.Point(8, 236);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Size = new System.Drawing.Size(400, 56);
			this.txtNote.TabIndex = 8;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(224, 300);
			this.btnSave.Size = new System.Drawing.Size(88, 24);
			this.btnSave.TabIndex = 9;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(320, 300);
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 10;
			this.btnClose.Text = "Close";
			// 
			// frmEmployeeBenefit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(416, 332);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEnrollment1, this.label1, this.cboProvider, this.label2, this.cboPlan, this.label3, this.cboCoverage,
				this.label4, this.nudEmployeePremium, this.label5, this.nudEmployerPremium,
				this.label6, this.txtIndividualPolicyNumber, this.label7, this.txtGroupPolicyNumber,
				this.label8, this.txtNote, this.btnSave, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeBenefit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEmployeeBenefit_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Places one label and field pair. The label is 3 pixels lower than the field, and the
		/// field starts 104 pixels to the right. Example: left 208 and top 120 put the label at
		/// (208, 123) and the field at (312, 120).
		/// </summary>
		private static void Row(Label label, string text, Control field, int left, int top, int tabIndex)
		{
			label.Location = new System.Drawing.Point(left, top + 3);
			label.Size = new System.Drawing.Size(104, 16);
			label.Text = text;
			field.Location = new System.Drawing.Point(left + 104, top);
			field.Size = new System.Drawing.Size(96, 20);
			field.TabIndex = tabIndex;
		}
		#endregion
	}
}
