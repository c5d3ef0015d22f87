/*
 * Adds or edits a fixed-amount payroll tax. Both ShowDialog overloads keep the caller's closed
 * connection in m_oConnection and open and close it around each database step, so it stays closed
 * while the dialog waits for the user. The account combos are filled first, and in edit mode the
 * saved tax is then loaded into the fields. OK gathers the fields into a TaxFixed and inserts or
 * updates it inside one transaction.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace SysaTo
{
	/// <summary>
	/// Adds or edits a payroll tax of fixed amounts for the employee and the employer, with the
	/// ledger accounts it posts to. The dialog closes with OK once the tax is saved.
	/// </summary>
	public class frmFixedTax : Form
	{
		private SqlConnection m_oConnection;
		/// <summary>
		/// Null means a new tax; it holds the edited tax's ID, or the ID an insert returns, and it
		/// alone decides between Insert and Update.
		/// </summary>
		private NullableInt m_iTaxID = NullableInt.Null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtTax;
		private ctlAxNUD nudAnnualMaximum;
		private ctlAxNUD nudLifetimeMaximum;
		private ctlAxNUD nudEmployee;
		private ctlAxNUD nudEmployer;
		private ctlAxCombo cboEmployeeCredit;
		private ctlAxCombo cboEmployerCredit;
		private ctlAxCombo cboEmployerDebit;
		private System.Windows.Forms.CheckBox chkTaxReduction;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmFixedTax()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
			LoadAccounts();
			Text = "Add Fixed Tax";
			ShowDialog(owner);
		}

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, int taxID)
		{
			m_oConnection = closedConnection;
			m_iTaxID = new NullableInt(taxID);
			// Accounts are loaded before the saved tax so that SelectedInt can match the stored
			// account IDs against items already in the combos.
			LoadAccounts();
			// The connection must arrive closed, since SqlConnection.Open throws on an open
			// connection; the finally closes it even if the select fails.
			m_oConnection.Open();
			try
			{
				TaxFixed tax = TaxesFixed.Select(m_oConnection, taxID);
				txtTax.Text = tax.TaxName;
				nudAnnualMaximum.Value = tax.AnnualMaximum;
				nudLifetimeMaximum.Value = tax.LifetimeMaximum;
				nudEmployee.Value = new NullableDecimal(tax.EmployeeAmount);
				nudEmployer.Value = new NullableDecimal(tax.EmployerAmount);
				cboEmployeeCredit.SelectedInt = tax.EmployeeCreditAccountID;
				cboEmployerCredit.SelectedInt = tax.EmployerCreditAccountID;
				cboEmployerDebit.SelectedInt = tax.EmployerDebitAccountID;
				chkTaxReduction.Checked = tax.TaxReduction;
			}
			finally
			{
				m_oConnection.Close();
			}
			Text = "Edit Fixed Tax";
			ShowDialog(owner);
		}

		/// <summary>
		/// Credits go to liability accounts, the employer's cost to expense accounts.
		/// </summary>
		private void LoadAccounts()
		{
			m_oConnection.Open();
			try
			{
				Fill(cboEmployeeCredit, LedgerAccounts.List(m_oConnection, LedgerAccountTypeEnum.Liability));
				Fill(cboEmployerCredit, LedgerAccounts.List(m_oConnection, LedgerAccountTypeEnum.Liability));
				Fill(cboEmployerDebit, LedgerAccounts.List(m_oConnection, LedgerAccountTypeEnum.Expense));
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		private static void Fill(ctlAxCombo combo, LedgerAccountSelect[] accounts)
		{
			// Clearing first stops a second Fill from duplicating items. The first account is
			// preselected, and an empty list leaves nothing selected, which OK then rejects.
			combo.Clear();
			foreach (LedgerAccountSelect account in accounts)
				combo.AddItem(account.ListAs, account.AccountID);
			if (combo.Items.Count > 0)
				combo.SelectedIndex = 0;
		}

		private static decimal Amount(ctlAxNUD nud)
		{
			// A cleared amount counts as zero; for example, an empty employer box saves
			// EmployerAmount as 0.
			return nud.Value.IsNull ? 0 : nud.Value.Decimal;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The checks run before the connection is opened, so an incomplete tax never reaches
			// the database.
			if (txtTax.Text.Trim().Length == 0 || cboEmployeeCredit.SelectedID.IsNull || cboEmployerCredit.SelectedID.IsNull || cboEmployerDebit.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Type the tax's name and choose its accounts, then try again.", "Incomplete Tax");
				return;
			}
			TaxFixed tax = new TaxFixed();
			tax.TaxName = txtTax.Text.Trim();
			// The maximums are passed as nullable values, unlike the amounts, so an empty maximum
			// stays empty instead of becoming 0.
			tax.AnnualMaximum = nudAnnualMaximum.Value;
			tax.LifetimeMaximum = nudLifetimeMaximum.Value;
			tax.EmployeeAmount = Amount(nudEmployee);
			tax.EmployerAmount = Amount(nudEmployer);
			tax.EmployeeCreditAccountID = cboEmployeeCredit.SelectedInt;
			tax.EmployerCreditAccountID = cboEmployerCredit.SelectedInt;
			tax.EmployerDebitAccountID = cboEmployerDebit.SelectedInt;
			tax.TaxReduction = chkTaxReduction.Checked;

			m_oConnection.Open();
			try
			{
				SqlTransaction transaction = m_oConnection.BeginTransaction();
				try
				{
					if (m_iTaxID.IsNull)
						m_iTaxID = new NullableInt(tax.Insert(transaction));
					else
						tax.Update(transaction, m_iTaxID.ID);
					transaction.Commit();
				}
				catch
				{
					// A rollback that fails is swallowed so that throw rethrows the original
					// exception.
					try { transaction.Rollback(); } catch {}
					throw;
				}
			}
			finally
			{
				m_oConnection.Close();
			}
			// Reached only after the commit; setting DialogResult closes the modal dialog.
			DialogResult = DialogResult.OK;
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
			this.label8 = new System.Windows.Forms.Label();
			this.txtTax = new System.Windows.Forms.TextBox();
			this.nudAnnualMaximum = new ctlAxNUD();
			this.nudLifetimeMaximum = new ctlAxNUD();
			this.nudEmployee = new ctlAxNUD();
			this.nudEmployer = new ctlAxNUD();
			this.cboEmployeeCredit = new ctlAxCombo();
			this.cboEmployerCredit = new ctlAxCombo();
			this.cboEmployerDebit = new ctlAxCombo();
			this.chkTaxReduction = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fields
			// 
			Row(this.label1, "Tax:", this.txtTax, 8, 0);
			Row(this.label2, "Annual maximum:", this.nudAnnualMaximum, 32, 1);
			Row(this.label3, "Lifetime maximum:", this.nudLifetimeMaximum, 56, 2);
			Row(this.label4, "Employee amount:", this.nudEmployee, 80, 3);
			Row(this.label5, "Employer amount:", this.nudEmployer, 104, 4);
			Row(this.label6, "Employee credit account:", this.cboEmployeeCredit, 128, 5);
			Row(this.label7, "Employer credit account:", this.cboEmployerCredit, 152, 6);
			Row(this.label8, "Employer debit account:", this.cboEmployerDebit, 176, 7);
			this.txtTax.MaxLength = 50;
			foreach (ctlAxNUD nud in new ctlAxNUD[] { this.nudAnnualMaximum, this.nudLifetimeMaximum, this.nudEmployee, this.nudEmployer })
			{
				nud.DecimalPlaces = 2;
				nud.Maximum = 100000000;
			}
			this.nudAnnualMaximum.ShowCheckBox = true;
			this.nudLifetimeMaximum.ShowCheckBox = true;
			foreach (ctlAxCombo combo in new ctlAxCombo[] { this.cboEmployeeCredit, this.cboEmployerCredit, this.cboEmployerDebit })
				combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chkTaxReduction.Location = new System.Drawing.Point(152, 200);
			this.chkTaxReduction.Size = new System.Drawing.Size(200, 20);
			this.chkTaxReduction.TabIndex = 8;
			this.chkTaxReduction.Text = "Reduces taxable pay";
			// 
			// btnOK, btnCancel
			// 
			this.btnOK.Location = new System.Drawing.Point(168, 232);
			this.btnOK.Size = new System.Drawing.Size(88, 24);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(264, 232);
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			// 
			// frmFixedTax
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 264);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.txtTax, this.label2, this.nudAnnualMaximum, this.label3, this.nudLifetimeMaximum,
				this.label4, this.nudEmployee, this.label5, this.nudEmployer, this.label6, this.cboEmployeeCredit,
				this.label7, this.cboEmployerCredit, this.label8, this.cboEmployerDebit, this.chkTaxReduction,
				this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFixedTax";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private static void Row(Label label, string text, Control field, int top, int tabIndex)
		{
			// Labels sit 3 pixels below their field's top so the text lines up. For example, top
			// 32 puts the field at y 32 and its label at y 35, and the rows are 24 pixels apart.
			label.Location = new System.Drawing.Point(8, top + 3);
			label.Size = new System.Drawing.Size(144, 16);
			label.Text = text;
			field.Location = new System.Drawing.Point(152, top);
			field.Size = new System.Drawing.Size(200, 21);
			field.TabIndex = tabIndex;
		}
		#endregion
	}
}
