/*
 * Adds or edits a graduated payroll tax together with the brackets of one filing status at a time.
 * MyInit stores the closed connection, hands it to the brackets control and fills the account and
 * status combos. In edit mode the tax is then loaded and the brackets of the preselected status
 * are queried. A status change is refused while brackets are unsaved, and OK writes the tax and
 * the shown status's brackets in one transaction.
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
	/// Adds or edits a payroll tax with graduated brackets, one table of brackets for each filing
	/// status. The dialog closes with OK once the tax is saved.
	/// </summary>
	public class frmGraduatedTax : Form
	{
		private SqlConnection m_oConnection;
		private NullableInt m_iTaxID = NullableInt.Null;
		/// <summary>
		/// Index of the status whose brackets are shown, kept so a refused change can be undone; it
		/// is -1 until MyInit sets it.
		/// </summary>
		private int m_iStatusIndex = -1;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtTax;
		private ctlAxNUD nudAnnualMaximum;
		private ctlAxNUD nudLifetimeMaximum;
		private ctlAxNUD nudFederalExemptionRate;
		private ctlAxCombo cboEmployeeCredit;
		private ctlAxCombo cboStatus;
		private ctlTaxGraduatedRate ctlRates;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmGraduatedTax()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection)
		{
			MyInit(closedConnection);
			Text = "Add Graduated Tax";
			ShowDialog(owner);
		}

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, int taxID)
		{
			m_iTaxID = new NullableInt(taxID);
			MyInit(closedConnection);
			m_oConnection.Open();
			try
			{
				TaxGraduated tax = TaxesGraduated.Select(m_oConnection, taxID);
				txtTax.Text = tax.TaxName;
				nudAnnualMaximum.Value = tax.AnnualMaximum;
				nudLifetimeMaximum.Value = tax.LifetimeMaximum;
				nudFederalExemptionRate.Value = new NullableDecimal(tax.FederalExemptionRate);
				cboEmployeeCredit.SelectedInt = tax.EmployeeCreditAccountID;
			}
			finally
			{
				m_oConnection.Close();
			}
			// Runs after the connection is closed and after MyInit has filled cboStatus, so the
			// brackets belong to the preselected status; with no statuses, no brackets are
			// queried.
			if (!cboStatus.SelectedID.IsNull)
				ctlRates.Requery(taxID, cboStatus.SelectedInt);
			Text = "Edit Graduated Tax";
			ShowDialog(owner);
		}

		private void MyInit(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
			ctlRates.Init(closedConnection);
			ctlRates.Requery();
			m_oConnection.Open();
			try
			{
				cboEmployeeCredit.Clear();
				foreach (LedgerAccountSelect account in LedgerAccounts.List(m_oConnection, LedgerAccountTypeEnum.Liability))
					cboEmployeeCredit.AddItem(account.ListAs, account.AccountID);
				cboStatus.Clear();
				cboStatus.AddItems(FilingStatuses.List(m_oConnection));
			}
			finally
			{
				m_oConnection.Close();
			}
			if (cboEmployeeCredit.Items.Count > 0) cboEmployeeCredit.SelectedIndex = 0;
			if (cboStatus.Items.Count > 0) cboStatus.SelectedIndex = 0;
			// Records the starting status so that the first refused change has an index to return
			// to.
			m_iStatusIndex = cboStatus.SelectedIndex;
		}

		/// <summary>
		/// The brackets of one status are edited at a time; unsaved brackets keep the status from
		/// changing until OK saves them.
		/// </summary>
		private void cboStatus_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// SelectionChangeCommitted fires only on user changes, so setting SelectedIndex back
			// here does not re-enter this handler.
			if (ctlRates.Dirty)
			{
				StandardMsgs.Inform(this, "Click OK to save the brackets of this filing status first.", "Unsaved Brackets");
				cboStatus.SelectedIndex = m_iStatusIndex;
				return;
			}
			m_iStatusIndex = cboStatus.SelectedIndex;
			// A new tax has no saved brackets, so the parameterless Requery is used until OK gives
			// the tax an ID.
			if (m_iTaxID.IsNull)
				ctlRates.Requery();
			else
				ctlRates.Requery(m_iTaxID.ID, cboStatus.SelectedInt);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (txtTax.Text.Trim().Length == 0 || cboEmployeeCredit.SelectedID.IsNull || cboStatus.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Type the tax's name and choose its account and filing status, then try again.", "Incomplete Tax");
				return;
			}
			TaxGraduated tax = new TaxGraduated();
			tax.TaxName = txtTax.Text.Trim();
			tax.AnnualMaximum = nudAnnualMaximum.Value;
			tax.LifetimeMaximum = nudLifetimeMaximum.Value;
			// An empty exemption rate is saved as 0, while the maximums above keep their nullable
			// value.
			tax.FederalExemptionRate = nudFederalExemptionRate.Value.IsNull ? 0 : nudFederalExemptionRate.Value.Decimal;
			tax.EmployeeCreditAccountID = cboEmployeeCredit.SelectedInt;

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
					// Runs after Insert so the new tax's ID is available. Because it shares the
					// transaction, a failure in either step rolls both back. Only the brackets of
					// the selected status are written.
					ctlRates.Save(transaction, m_iTaxID.ID, cboStatus.SelectedInt);
					transaction.Commit();
				}
				catch
				{
					// The inner catch keeps a failed rollback from replacing the original error,
					// which throw then rethrows.
					try { transaction.Rollback(); } catch {}
					throw;
				}
			}
			finally
			{
				m_oConnection.Close();
			}
			// Set only after the commit; this closes the modal dialog.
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
			this.txtTax = new System.Windows.Forms.TextBox();
			this.nudAnnualMaximum = new ctlAxNUD();
			this.nudLifetimeMaximum = new ctlAxNUD();
			this.nudFederalExemptionRate = new ctlAxNUD();
			this.cboEmployeeCredit = new ctlAxCombo();
			this.cboStatus = new ctlAxCombo();
			this.ctlRates = new ctlTaxGraduatedRate();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fields
			// 
			Row(this.label1, "Tax:", this.txtTax, 8, 0);
			Row(this.label2, "Annual maximum:", this.nudAnnualMaximum, 32, 1);
			Row(this.label3, "Lifetime maximum:", this.nudLifetimeMaximum, 56, 2);
			Row(this.label4, "Federal exemption rate:", this.nudFederalExemptionRate, 80, 3);
			Row(this.label5, "Employee credit account:", this.cboEmployeeCredit, 104, 4);
			Row(this.label6, "Filing status:", this.cboStatus, 128, 5);
			this.txtTax.MaxLength = 50;
			foreach (ctlAxNUD nud in new ctlAxNUD[] { this.nudAnnualMaximum, this.nudLifetimeMaximum, this.nudFederalExemptionRate })
			{
				nud.DecimalPlaces = 2;
				nud.Maximum = 100000000;
			}
			this.nudAnnualMaximum.ShowCheckBox = true;
			this.nudLifetimeMaximum.ShowCheckBox = true;
			this.cboEmployeeCredit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStatus.SelectionChangeCommitted += new System.EventHandler(this.cboStatus_SelectionChangeCommitted);
			// 
			// ctlRates
			// 
			this.ctlRates.Location = new System.Drawing.Point(8, 160);
			this.ctlRates.Name = "ctlRates";
			this.ctlRates.Size = new System.Drawing.Size(344, 200);
			this.ctlRates.TabIndex = 6;
			// 
			// btnOK, btnCancel
			// 
			this.btnOK.Location = new System.Drawing.Point(168, 368);
			this.btnOK.Size = new System.Drawing.Size(88, 24);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(264, 368);
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			// 
			// frmGraduatedTax
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.txtTax, this.label2, this.nudAnnualMaximum, this.label3, this.nudLifetimeMaximum,
				this.label4, this.nudFederalExemptionRate, this.label5, this.cboEmployeeCredit, this.label6, this.cboStatus,
				this.ctlRates, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGraduatedTax";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private static void Row(Label label, string text, Control field, int top, int tabIndex)
		{
			// Each label sits 3 pixels below its field's top. For example, top 128 puts the status
			// combo at y 128 and its label at y 131, and ctlRates follows at y 160.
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
