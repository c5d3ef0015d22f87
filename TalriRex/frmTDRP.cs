/*
 * Runs a modal dialog that adds or edits one tax-deferred retirement plan record. A caller uses
 * ShowDialogForInsert or ShowDialogForUpdate, which store the Global, fill the fields, apply the
 * Benefits write permission and only then show the form. Editing any field enables Save. Save
 * writes every field in one transaction, switches the dialog to update mode after an insert, and
 * requeries the shared TDRP list. When the form closes, the save-changes prompt is given the
 * current Save state.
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
	/// Adds or edits a tax-deferred retirement plan. Saved tells the caller whether a change was
	/// written.
	/// </summary>
	public class frmTDRP : Form
	{
		public bool Saved = false;
		/// <summary>
		/// Null while adding. Save stores the new key here after the insert, so any later save from
		/// the same dialog updates that record instead of inserting another.
		/// </summary>
		public NullableInt TDRPID = new NullableInt();
		/// <summary>
		/// Both ShowDialogFor methods set this, and SetPermission and Save open their connections
		/// through it, so the form has to be shown through those methods rather than through plain
		/// ShowDialog.
		/// </summary>
		private Global m_oGlobal;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtTDRP;
		private System.Windows.Forms.TextBox txtAccountNumber;
		private ctlAxNUD nudMaxContribution;
		private System.Windows.Forms.TextBox txtDeductionCode;
		private System.Windows.Forms.TextBox txtDeductionCodeLoanRepay;
		private System.Windows.Forms.TextBox txtDeductionCodeCatchUp;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmTDRP()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			TDRPID.IsNull = true;
			Text = "Add Tax-Deferred Retirement Plan";
			LoadFields(new TDRPX());
			SetPermission();
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int tdrpID)
		{
			m_oGlobal = global;
			TDRPID.ID = tdrpID;
			TDRPX tdrp;
			// The record is read and the connection is closed before the form appears, so no
			// connection stays open while the dialog waits for the user.
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				tdrp = TDRPs.Select(connection, tdrpID);
			Text = "Update Tax-Deferred Retirement Plan";
			LoadFields(tdrp);
			SetPermission();
			ShowDialog(owner);
		}

		/// <summary>
		/// The fields are filled before the change handlers are attached, so loading does not
		/// enable Save.
		/// </summary>
		private void LoadFields(TDRP tdrp)
		{
			txtTDRP.Text = tdrp.TDRPName;
			txtAccountNumber.Text = tdrp.AccountNumber;
			nudMaxContribution.Value = new NullableDecimal(tdrp.MaxEmployeeContributionPercent);
			txtDeductionCode.Text = tdrp.DeductionCode;
			txtDeductionCodeLoanRepay.Text = tdrp.DeductionCodeLoanRepay;
			txtDeductionCodeCatchUp.Text = tdrp.DeductionCodeCatchUp;
			txtNote.Text = tdrp.Note;
			btnSave.Enabled = false;
			EventHandler enable = new EventHandler(EnableSave);
			foreach (Control c in new Control[] { txtTDRP, txtAccountNumber, nudMaxContribution, txtDeductionCode, txtDeductionCodeLoanRepay, txtDeductionCodeCatchUp, txtNote })
				c.TextChanged += enable;
		}

		private void SetPermission()
		{
			bool write;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				write = (Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.Benefits) & WriteCreateDeleteEnum.Write) != 0;
			// Only the Write bit of the Benefits permission mask is tested. Disabled fields cannot
			// be edited, so typing can never enable Save for a user without that bit.
			foreach (Control c in new Control[] { txtTDRP, txtAccountNumber, nudMaxContribution, txtDeductionCode, txtDeductionCodeLoanRepay, txtDeductionCodeCatchUp, txtNote })
				c.Enabled = write;
		}

		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void Save()
		{
			TDRP tdrp = new TDRP();
			tdrp.TDRPName = txtTDRP.Text;
			tdrp.AccountNumber = txtAccountNumber.Text;
			// An empty contribution box is saved as 0.
			tdrp.MaxEmployeeContributionPercent = nudMaxContribution.Value.IsNull ? 0 : nudMaxContribution.Value.Decimal;
			tdrp.DeductionCode = txtDeductionCode.Text;
			tdrp.DeductionCodeLoanRepay = txtDeductionCodeLoanRepay.Text;
			tdrp.DeductionCodeCatchUp = txtDeductionCodeCatchUp.Text;
			tdrp.Note = txtNote.Text;

			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					if (TDRPID.IsNull)
						TDRPID.ID = tdrp.Insert(transaction);
					else
						tdrp.Update(transaction, TDRPID.ID);
					transaction.Commit();
				}
				catch
				{
					// A rollback that itself fails is swallowed so that the throw below rethrows
					// the original exception. The lines after the using block are then skipped,
					// which leaves Save enabled and Saved unchanged.
					try { transaction.Rollback(); } catch {}
					throw;
				}
			}
			// Save is disabled first so that, after btnSave_Click calls Close, the Closing handler
			// passes false to SaveChanges for the record that was just written.
			btnSave.Enabled = false;
			Saved = true;
			m_oGlobal.Syncs.TDRPsSync.Requery();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Save();
			Close();
		}

		private void frmTDRP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With Save the record is written and the form goes on closing. Any result other than
			// Save and Cancel lets the form close without writing. If Save throws, the exception
			// leaves this handler.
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
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.txtTDRP = new System.Windows.Forms.TextBox();
			this.txtAccountNumber = new System.Windows.Forms.TextBox();
			this.nudMaxContribution = new ctlAxNUD();
			this.txtDeductionCode = new System.Windows.Forms.TextBox();
			this.txtDeductionCodeLoanRepay = new System.Windows.Forms.TextBox();
			this.txtDeductionCodeCatchUp = new System.Windows.Forms.TextBox();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labels and fields, one row each
			// 
			Row(this.label1, "TDRP:", this.txtTDRP, 8, 0);
			Row(this.label2, "Account number:", this.txtAccountNumber, 32, 1);
			Row(this.label3, "Maximum employee contribution (%):", this.nudMaxContribution, 56, 2);
			Row(this.label4, "Deduction code:", this.txtDeductionCode, 80, 3);
			Row(this.label5, "Loan repayment deduction code:", this.txtDeductionCodeLoanRepay, 104, 4);
			Row(this.label6, "Catch-up deduction code:", this.txtDeductionCodeCatchUp, 128, 5);
			Row(this.label7, "Note:", this.txtNote, 152, 6);
			this.txtTDRP.MaxLength = 50;
			this.txtAccountNumber.MaxLength = 50;
			this.txtDeductionCode.MaxLength = 50;
			this.txtDeductionCodeLoanRepay.MaxLength = 50;
			this.txtDeductionCodeCatchUp.MaxLength = 50;
			this.nudMaxContribution.DecimalPlaces = 2;
			this.nudMaxContribution.Maximum = 100;
			this.txtNote.Multiline = true;
			this.txtNote.MaxLength = 4000;
			this.txtNote.Size = new System.Drawing.Size(200, 64);
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(224, 224);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(88, 24);
			this.btnSave.TabIndex = 7;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(320, 224);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "Close";
			// 
			// frmTDRP
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(416, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.txtTDRP, this.label2, this.txtAccountNumber, this.label3, this.nudMaxContribution,
				this.label4, this.txtDeductionCode, this.label5, this.txtDeductionCodeLoanRepay,
				this.label6, this.txtDeductionCodeCatchUp, this.label7, this.txtNote, this.btnSave, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTDRP";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TDRP";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTDRP_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Puts a label and its field on one row: the label at x 8, 3 pixels lower than the field,
		/// and the field at x 208, 200 wide. For top 56 the label lands at (8, 59) and the field at
		/// (208, 56). Rows sit 24 pixels apart and take tab indexes 0 to 6, ahead of Save (7) and
		/// Close (8).
		/// </summary>
		private static void Row(Label label, string text, Control field, int top, int tabIndex)
		{
			label.Location = new System.Drawing.Point(8, top + 3);
			label.Size = new System.Drawing.Size(192, 16);
			label.Text = text;
			field.Location = new System.Drawing.Point(208, top);
			field.Size = new System.Drawing.Size(200, 20);
			field.TabIndex = tabIndex;
		}
		#endregion
	}
}
