/*
 * Shows and edits one employee's levies as grid rows of account, amount and taxable flag, and
 * writes the changes back to the database. Init stores a closed connection, Requery fills the
 * account drop-down and loads the rows, and Save applies deletes, updates and inserts in one
 * transaction. Row edits are checked as they happen. The first change after a reset raises
 * DirtyRaised once.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// Summary description for ctlEmployeeLevy.
	/// </summary>
	public class ctlEmployeeLevy : PrisaTia.ctlAxGridX
	{
		/// <summary>
		/// Held closed between calls; Requery(int) and Save() each open it and close it again.
		/// </summary>
		public SqlConnection m_oConnection;
		public NullableID EmployeeID
		{
			get
			{ return m_oEmployeeID; }
		}
		public bool EncounteredErrorDuringSave = false;

		public event EventHandler DirtyRaised;
		public int SelectedIndex;
		public bool Dirty = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Maps each new key returned by Insert to the row that received it; cleared at the start
		/// of each transactional Save.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private NullableID m_oEmployeeID = new NullableID();
		private DataGridComboColumnStyle m_oAccountIDColumnStyle;
		

		public ctlEmployeeLevy()
		{
			InitializeComponent();

			// Set color for alternating rows.
			//
			this.AlternatingBackColor = Color.LavenderBlush;

			// ItemID is column 0 and gets no style, so the first style (ColumnStyles[0]) is the
			// account combo and the styled columns sit at table indexes 1 to 3.
			Columns.Add("ItemID", typeof(int));

			// Create column styles and specify read-only or not, and columns are not
			// nullable.
			//
			EventHandler oEventHandler = new EventHandler(this.MaybeRaiseDirty);

			m_oAccountIDColumnStyle = new DataGridComboColumnStyle("Account");
			m_oAccountIDColumnStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			m_oAccountIDColumnStyle.NullText = "<Unspecified>";

			AddColumnAndStyle(m_oAccountIDColumnStyle, typeof(int), true, DBNull.Value);
			m_oAccountIDColumnStyle.BeganEdit += oEventHandler;

			// Read-only columns must come before read-write columns.
			//
			DataGridNUDColumnStyle oNextRateColumnStyle = new DataGridNUDColumnStyle("Amount");
			oNextRateColumnStyle.BeganEdit += oEventHandler;
			oNextRateColumnStyle.Minimum = 0;
			AddColumnAndStyle(oNextRateColumnStyle, typeof(decimal), false, 0);

			DataGridCheckBoxColumnStyle oTaxableCheckBoxColumnStyle = new DataGridCheckBoxColumnStyle("Taxable");
			AddColumnAndStyle(oTaxableCheckBoxColumnStyle, typeof(bool), false, true);

			// Deleting a row raises no RowChanging, so this separate handler is what marks the
			// grid dirty on delete.
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);

			// Rows loaded by Requery also pass through this check, so a stored levy with no
			// account or a zero amount makes Requery throw.
			Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
		}

		/// <summary>
		/// Runs before a row change is applied; throwing here rejects the change, so an add or
		/// change needs column 1 (account) set and column 2 (amount) non-zero.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{

			if (e.Action == DataRowAction.Change || e.Action == DataRowAction.Add)
			{
				object oAccountID = e.Row[1, DataRowVersion.Proposed];
				if (oAccountID == null || oAccountID is DBNull)
				{
					throw new FriendlyException("Account must be specified.");
				}

				decimal nCurrentAmount = (decimal)e.Row[2, DataRowVersion.Proposed];
				if (nCurrentAmount == 0)
				{
					throw new FriendlyException("Amount must be greater than zero.");
				}
			}

			// Reached for every action RowChanging reports, not only add and change, so any such
			// row event marks the grid dirty.
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the first change after Dirty was reset; later calls do
		/// nothing until Dirty is set back to false.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if(!Dirty)
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
		}

		public void Requery(int employeeID)
		{
			m_oConnection.Open();
			try{
				Requery(m_oConnection, employeeID);
			}
			finally{
				m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection, int employeeID)
		{
			// This uses the openConnection argument, which must already be open when this
			// overload is called.
			RequeryCombo(openConnection);

			EmployeeID.IsNull = false;
			EmployeeID.ID = employeeID;

			// The account list was filled first, so the combo has its entries before these rows
			// are bound to the grid.
			EmployeeLevySelect[] aoLevys = EmployeeLevys.List(openConnection, employeeID);
			// Dirty is set first so that loading these rows does not raise DirtyRaised; it is
			// reset to false below.
			Dirty = true;
			Unbind();
			foreach (EmployeeLevySelect oTax in aoLevys)
			{
				Table.Rows.Add(GetColumnValuesFromObject(oTax));
			}
			Bind();

			EncounteredErrorDuringSave = false;
			m_oEmployeeID.IsNull = false;
			m_oEmployeeID.ID = employeeID;
			Dirty = false;
		}

		private void RequeryCombo(SqlConnection openConnection)
		{
			// Only liability accounts are offered; the first item has the same text as the
			// column's NullText and stands for no account.
			LedgerAccountTypeEnum eAccountType = LedgerAccountTypeEnum.Liability;
			LedgerAccountX[] aoLedgerAccounts = LedgerAccounts.List(openConnection, eAccountType);
			DataGridComboColumnStyle oComboStyle = (DataGridComboColumnStyle)ColumnStyles[0];
			oComboStyle.Clear();
			oComboStyle.AddItem("<Unspecified>");
			LedgerAccountSelect oLedgerAccountSelect;
			foreach (LedgerAccountX item in aoLedgerAccounts)
			{
				oLedgerAccountSelect = (LedgerAccountSelect)item;
				oComboStyle.AddItem(oLedgerAccountSelect.ListAs, oLedgerAccountSelect.AccountID);
			}
		}

		/// <summary>
		/// The order must match the table columns: ItemID, account, amount, taxable.
		/// </summary>
		private object[] GetColumnValuesFromObject(EmployeeLevyX item)
		{
			object[] aoColumns = new object[4];
			aoColumns[0] = item.ItemID;
			aoColumns[1] = item.AccountID;
			aoColumns[2] = item.Amount;
			aoColumns[3] = item.Taxable;

			return aoColumns;
		}

		/// <summary>
		/// Leaves out the ItemID, because Update and Insert in Save take the key separately. Column
		/// 1 must hold an int by now, which ValidateRow ensures for added and changed rows.
		/// </summary>
		private EmployeeLevy GetObjectFromColumnValues(DataRow row)
		{
			EmployeeLevy oLevy = new EmployeeLevyX();
			oLevy.AccountID = (int)row[1];
			oLevy.Amount = (decimal)row[2];
			oLevy.Taxable = (bool)row[3];
			return oLevy;
		}

		/// <summary>
		/// Returns true on success. Every failure, the commit included, sets
		/// EncounteredErrorDuringSave and is rethrown, so false is never returned. The connection
		/// is closed in every case.
		/// </summary>
		public bool Save()
		{
			bool bSuccess = false;

			m_oConnection.Open();
			try
			{
				SqlTransaction oSqlTransaction = m_oConnection.BeginTransaction();
				try
				{
					Save(oSqlTransaction);
				}
				catch
				{
					try
					{
						// Errors from Rollback are swallowed so that the original exception is the
						// one rethrown.
						oSqlTransaction.Rollback();
					}
					catch{}
					throw;
				}

				oSqlTransaction.Commit();
				// Row changes are accepted only after the commit, so a failed transaction leaves
				// the added, modified and deleted states pending for another try.
				AcceptChanges();
				bSuccess = true;
			}
			catch
			{
				EncounteredErrorDuringSave = true;
				throw;
			}
			finally
			{
				m_oConnection.Close();
			}
			return bSuccess;
		}

		public void Save(SqlTransaction transaction)
		{
			//Ensure that currently edited cell is updated in the DataTable
			EndCurrentEdit();

			// Deleted rows hold their key only in the Original version; reading the current
			// version would throw.
			DataRow[] aoDeletedRows = Table.Select("","",DataViewRowState.Deleted);
			int nID;
			if (aoDeletedRows != null)
			{
				foreach (DataRow oRow in aoDeletedRows)
				{
					nID = (int)oRow[0, DataRowVersion.Original];
					EmployeeLevys.Delete(transaction, nID);
				}
			}

			DataRow[] aoChangedRows = Table.Select("","",DataViewRowState.ModifiedCurrent);
			EmployeeLevy oLevy;
			if (aoChangedRows != null)
			{
				foreach (DataRow oRow in aoChangedRows)
				{
					oLevy = GetObjectFromColumnValues(oRow);
					oLevy.Update(transaction, (int)oRow[0]);
				}
			}

			// New
			//
			m_oKeysForNewlySavedRows.Clear();
			aoChangedRows = Table.Select("","",DataViewRowState.Added);
			if (aoChangedRows != null)
			{
				int nNewID;
				foreach (DataRow oRow in aoChangedRows)
				{
					oLevy = GetObjectFromColumnValues(oRow);
					nNewID = oLevy.Insert(transaction, m_oEmployeeID.ID);
					oRow[0] = nNewID;
					m_oKeysForNewlySavedRows.Add(nNewID, oRow);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(328, 48);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(328, 16);
			// 
			// dataGrid1
			// 
			this.dataGrid1.Size = new System.Drawing.Size(320, 224);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(320, 16);
			// 
			// ctlEmployeeLevy
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.dataGrid1,
																		  this.lblTitle});
			this.Name = "ctlEmployeeLevy";
			this.Size = new System.Drawing.Size(424, 240);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
