/*
 * Edits one employee's enrollment in one TDRP. ShowDialogForUpdate loads the stored row and the
 * user's benefits rights for that employee over one connection. It fills the enrollment dates, six
 * amounts and note, and only then wires change handlers. Enabling the Save button marks unsaved
 * edits. Save copies everything back, writes it with Update, clears that flag and requeries the
 * shared TDRP sync, while the Closing handler offers to save pending edits.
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
	/// One employee's enrollment in one TDRP: the contributions, the enrollment dates and a note.
	/// Saved tells the caller whether a change was written.
	/// </summary>
	public class frmEmployeeTDRP : Form
	{
		public bool Saved = false;
		private Global m_oGlobal;
		/// <summary>
		/// The enrollment being edited; Save writes the controls back into this object before
		/// Update.
		/// </summary>
		private EmployeeTDRP m_oItem;

		private ctlEnrollment3 ctlEnrollment1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private ctlAxNUD nudEmployeeContribution;
		private ctlAxNUD nudEmployerContribution;
		private ctlAxNUD nudEmployeeFixed;
		private ctlAxNUD nudEmployerFixed;
		private ctlAxNUD nudCatchUp;
		private ctlAxNUD nudLoanRepay;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmEmployeeTDRP()
		{
			InitializeComponent();
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int employeeID, int tdrpID, NullableDate seniority)
		{
			m_oGlobal = global;
			EmployeeTDRPSelect item;
			ReadWriteEnum rights;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// The stored row supplies the employee and plan names for the title, so no
				// separate name lookup is needed.
				item = EmployeeTDRPs.Select(connection, employeeID, tdrpID);
				rights = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWEnum.EmployeeBenefits, employeeID);
			}
			m_oItem = item;
			Text = item.Employee + " - " + item.TDRP;

			ctlEnrollment1.Init(seniority.ToDateTime(DateTime.Today), global);
			ctlEnrollment1.Eligible = item.Eligible;
			ctlEnrollment1.Notified = item.Notified;
			ctlEnrollment1.Expires = item.Expires;
			ctlEnrollment1.FirstEnrolled = item.FirstEnrolled;
			ctlEnrollment1.LastEnrolled = item.LastEnrolled;
			ctlEnrollment1.Declined = item.Declined;
			ctlEnrollment1.SetPermission(rights);
			// Values are loaded before the change handlers below are attached, so filling the form
			// does not enable Save.
			nudEmployeeContribution.Value = new NullableDecimal(item.EmployeeContribution);
			nudEmployerContribution.Value = new NullableDecimal(item.EmployerContribution);
			nudEmployeeFixed.Value = new NullableDecimal(item.EmployeeFixed);
			nudEmployerFixed.Value = new NullableDecimal(item.EmployerFixed);
			nudCatchUp.Value = new NullableDecimal(item.CatchUp);
			nudLoanRepay.Value = new NullableDecimal(item.LoanRepay);
			txtNote.Text = item.Note;

			// Write rights enable the six amount boxes and the note, while the enrollment dates
			// follow SetPermission.
			bool write = (rights & ReadWriteEnum.Write) != 0;
			EventHandler enable = new EventHandler(EnableSave);
			ctlEnrollment1.ValueChanged += enable;
			foreach (Control c in new Control[] { nudEmployeeContribution, nudEmployerContribution, nudEmployeeFixed, nudEmployerFixed, nudCatchUp, nudLoanRepay, txtNote })
			{
				c.Enabled = write;
				c.TextChanged += enable;
			}
			// Save starts disabled; only a change after wiring enables it.
			btnSave.Enabled = false;
			ShowDialog(owner);
		}

		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		/// <summary>
		/// An empty box counts as 0, so clearing an amount stores zero rather than null.
		/// </summary>
		private static decimal Amount(ctlAxNUD nud)
		{
			return nud.Value.IsNull ? 0 : nud.Value.Decimal;
		}

		private void Save()
		{
			m_oItem.Eligible = ctlEnrollment1.Eligible;
			m_oItem.Notified = ctlEnrollment1.Notified;
			m_oItem.Expires = ctlEnrollment1.Expires;
			m_oItem.FirstEnrolled = ctlEnrollment1.FirstEnrolled;
			m_oItem.LastEnrolled = ctlEnrollment1.LastEnrolled;
			m_oItem.Declined = ctlEnrollment1.Declined;
			m_oItem.EmployeeContribution = Amount(nudEmployeeContribution);
			m_oItem.EmployerContribution = Amount(nudEmployerContribution);
			m_oItem.EmployeeFixed = Amount(nudEmployeeFixed);
			m_oItem.EmployerFixed = Amount(nudEmployerFixed);
			m_oItem.CatchUp = Amount(nudCatchUp);
			m_oItem.LoanRepay = Amount(nudLoanRepay);
			m_oItem.Note = txtNote.Text;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				m_oItem.Update(connection);
			// Clearing the flag here means a later close does not ask about changes that are
			// already written.
			btnSave.Enabled = false;
			Saved = true;
			m_oGlobal.Syncs.TDRPsSync.Requery();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Save();
			// Save has already disabled btnSave, so the Closing handler that Close raises passes
			// false to SaveChanges.
			Close();
		}

		private void frmEmployeeTDRP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A Save answer writes and lets the form close, and Cancel keeps it open. Any other
			// answer closes without writing.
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
			this.nudEmployeeContribution = new ctlAxNUD();
			this.nudEmployerContribution = new ctlAxNUD();
			this.nudEmployeeFixed = new ctlAxNUD();
			this.nudEmployerFixed = new ctlAxNUD();
			this.nudCatchUp = new ctlAxNUD();
			this.nudLoanRepay = new ctlAxNUD();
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
			// amounts
			// 
			Row(this.label1, "Employee contribution (%):", this.nudEmployeeContribution, 8, 120, 1);
			Row(this.label2, "Employer contribution (%):", this.nudEmployerContribution, 208, 120, 2);
			Row(this.label3, "Employee fixed:", this.nudEmployeeFixed, 8, 144, 3);
			Row(this.label4, "Employer fixed:", this.nudEmployerFixed, 208, 144, 4);
			Row(this.label5, "Catch-up:", this.nudCatchUp, 8, 168, 5);
			Row(this.label6, "Loan repayment:", this.nudLoanRepay, 208, 168, 6);
			this.label7.Location = new System.Drawing.Point(8, 195);
			this.label7.Size = new System.Drawing.Size(48, 16);
			this.label7.Text = "Note:";
			this.txtNote.Location = new System.Drawing.Point(8, 212);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Size = new System.Drawing.Size(400, 56);
			this.txtNote.TabIndex = 7;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(224, 276);
			this.btnSave.Size = new System.Drawing.Size(88, 24);
			this.btnSave.TabIndex = 8;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(320, 276);
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 9;
			this.btnClose.Text = "Close";
			// 
			// frmEmployeeTDRP
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(416, 308);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEnrollment1, this.label1, this.nudEmployeeContribution, this.label2, this.nudEmployerContribution,
				this.label3, this.nudEmployeeFixed, this.label4, this.nudEmployerFixed, this.label5, this.nudCatchUp,
				this.label6, this.nudLoanRepay, this.label7, this.txtNote, this.btnSave, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeTDRP";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEmployeeTDRP_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lays out a label and amount box and fixes the box to two decimals with a ceiling of
		/// 1000000. The box sits 120 pixels right of the label, which is 3 pixels lower. Example:
		/// left 208 and top 144 put the label at (208, 147) and the box at (328, 144).
		/// </summary>
		private static void Row(Label label, string text, ctlAxNUD nud, int left, int top, int tabIndex)
		{
			label.Location = new System.Drawing.Point(left, top + 3);
			label.Size = new System.Drawing.Size(120, 16);
			label.Text = text;
			nud.Location = new System.Drawing.Point(left + 120, top);
			nud.Size = new System.Drawing.Size(72, 20);
			nud.DecimalPlaces = 2;
			nud.Maximum = 1000000;
			nud.TabIndex = tabIndex;
		}
		#endregion
	}
}
