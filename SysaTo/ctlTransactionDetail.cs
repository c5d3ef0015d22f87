using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace SysaTo
{
	/// <summary>
	/// Summary description for ctlTransactionDetail.
	/// </summary>
	public class ctlTransactionDetail : ctlAxGridX
	{
		/// <summary>
		/// Grid of the debit and credit lines of one paycheck transaction: column 0 is a hidden
		/// ItemID, then AccountID, Credit, Debit and Description. Edits to the account combo and
		/// the description raise DirtyRaised once.
		/// </summary>
		SqlConnection m_oConnection;
		public bool EncounteredErrorDuringSave = false;
		public event EventHandler DirtyRaised;
		public bool Dirty = false;
		Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private WelleFen.NullableID m_oTransactionID = new WelleFen.NullableID();
		public WelleFen.NullableID TransactionID
		{
			get
			{
				return m_oTransactionID;
			}
		}
		private System.Windows.Forms.CheckBox chkShowAmounts;
		/// <summary>
		/// Holds the Credit of the last line loaded, which Requery(int) returns as the base pay. It
		/// stays at its earlier value when the transaction has no lines.
		/// </summary>
		public decimal m_oBasePay=0;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnOK;

		public ctlTransactionDetail()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			System.EventHandler OnDirtyEvent = new EventHandler(MaybeRaiseDirty);
			AlternatingBackColor = Color.LemonChiffon;
			Columns.Add("ItemID",typeof(int));
			PrisaTia.DataGridComboColumnStyle ComboStyle1 = new PrisaTia.DataGridComboColumnStyle("AccountID");
			ComboStyle1.BeganEdit += OnDirtyEvent;
			base.AddColumnAndStyle(ComboStyle1,typeof(object),false);
			PrisaTia.DataGridNUDColumnStyle NUDStyle1 = new PrisaTia.DataGridNUDColumnStyle("Credit");
			NUDStyle1.DecimalPlaces = 2;
			NUDStyle1.Minimum = 0;
			NUDStyle1.ShowCheckBox = false;
			base.AddColumnAndStyle(NUDStyle1,typeof(decimal),false,0.00M);
			PrisaTia.DataGridNUDColumnStyle NUDStyle2 = new PrisaTia.DataGridNUDColumnStyle("Debit");
			NUDStyle2.DecimalPlaces = 2;
			NUDStyle2.Minimum = 0;
			NUDStyle2.ShowCheckBox = false;
			base.AddColumnAndStyle(NUDStyle2,typeof(decimal),false,0.00M);
			// The text box also tracks dirtiness.
			PrisaTia.DataGridTextBoxColumnStyle TextStyle1 = new PrisaTia.DataGridTextBoxColumnStyle("Description");
			base.AddColumnAndStyle(TextStyle1,typeof(string),false,"");
			TextStyle1.BeganEdit += OnDirtyEvent;
		}
		#region Span Dispose

		public void Init( SqlConnection closedConnection )
		{
			m_oConnection = closedConnection;
		}
		#endregion
		#region Span Event Handlers
		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}
		/// <summary>
		/// DirtyRaised fires once, before Dirty is set. A handler therefore still sees Dirty as
		/// false.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!Dirty)
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}
		#region Span Requery


		/// <summary>
		/// Gets the Items from the SQL Database and populates the combo box
		/// returns the amount of Base Pay that the employee is making
		/// </summary>
		/// <param name="transactionID"></param>
		/// <returns></returns>
		public decimal Requery(int transactionID)
		{
			m_oConnection.Open();
			try
			{
				Requery( m_oConnection, transactionID );
			}
			finally
			{
				m_oConnection.Close();
			}
			return m_oBasePay;
		}
		public void RequeryCombo( SqlConnection openConnection )
		{
			// Accounts of every type are listed.
			LedgerAccountTypeEnum oType = LedgerAccountTypeEnum.ALL;
			LedgerAccountX[] oLedgers = LedgerAccounts.List( openConnection,oType  );

			// Column style 0 is the account combo, because the hidden ItemID column has no style.
			// The combo is filled before the rows are loaded, so each AccountID can find its
			// entry.
			PrisaTia.DataGridComboColumnStyle AcctStyle = (PrisaTia.DataGridComboColumnStyle)ColumnStyles[0];
			
			//Clear the Style
			AcctStyle.Clear();

			// Add items
			LedgerAccountSelect oSelectItem;
			foreach (LedgerAccountX oItem in oLedgers)
			{
				oSelectItem = (LedgerAccountSelect)oItem;
				AcctStyle.AddItem( oSelectItem.ListAs, oSelectItem.AccountID );
			}
		}
		public void Requery( SqlConnection openConnection, int transactionID  )
		{
			// TransactionID is set before loading because Save and GetObjectFromColumnValues stamp
			// this ID on every line.
			TransactionID.IsNull = false;
			TransactionID.ID = transactionID;
			RequeryCombo( openConnection );
			// Lists through the open connection that was passed in.
			PayCheckSelect[] oItems = PayChecks.List( openConnection, transactionID );
			// Detach from the grid
			Unbind();

			// Add items
			foreach( PayCheckSelect oItem in oItems )
			{
				Table.Rows.Add( GetColumnValuesFromObject( oItem ) );
				m_oBasePay = oItem.Credit;
			}

			// Reattach to the grid
			Bind();
			this.m_oTransactionID.IsNull = false;
			this.m_oTransactionID.ID = transactionID;
		}
		private object[] GetColumnValuesFromObject( PayCheckX item )
		{
			object[] oColumnValues = new object[5];
			oColumnValues[0] = item.itemID;
			oColumnValues[1] = item.AccountID;
			oColumnValues[2] = item.Credit;
			oColumnValues[3] = item.Debit;
			oColumnValues[4] = item.Description;
			return oColumnValues;
		}
		private PayCheck GetObjectFromColumnValues( DataRow row )
		{
			PayCheckSelect oItem = new PayCheckSelect();
			oItem.TransactionID = this.m_oTransactionID.ID;
			// The account column refuses nulls, so a line with no account chosen is refused when
			// Save ends its edit, before this cast; the combo holds only int account IDs.
			oItem.AccountID = (int)row[1];
			oItem.Credit = (decimal)row[2];
			oItem.Debit = (decimal)row[3];
			oItem.Description = (string)row[4];
			return oItem;
		}
		#endregion Span Requery
		#region Span Save


		/// <summary>
		/// Saves the current transaction detail rows
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			// Runs the row changes in one transaction. On any failure it attempts a rollback,
			// ignores an error from the rollback itself, sets EncounteredErrorDuringSave, and
			// rethrows the original exception, so false is never actually returned. AcceptChanges
			// runs only after the commit; otherwise the next save would find no changed rows.
			bool bSaveSuccess = false;
			this.m_oConnection.Open();
			try
			{
				SqlTransaction oTransaction = this.m_oConnection.BeginTransaction();
				try
				{
					Save( oTransaction );
				}
				catch
				{
					try
					{
						oTransaction.Rollback();
					}
					catch
					{}
					throw;
				}
				oTransaction.Commit();
				this.AcceptChanges();
				bSaveSuccess = true;
			}
			catch
			{
				this.EncounteredErrorDuringSave = true;
				throw;
			}
			finally
			{
				this.m_oConnection.Close();
			}
			return bSaveSuccess;
		}
		/// <summary>
		/// This overload only writes; the caller owns the commit. Inserts use m_oTransactionID, so
		/// Requery must have set it first.
		/// </summary>
		public void Save( SqlTransaction transaction )
		{
			// Commit any edits in progress
			this.EndCurrentEdit();

			// Delete any deleted rows
			System.Data.DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted );
			int itemID;
			if ( rows != null )
			{
				foreach( DataRow row in rows )
				{
					// When the row has been deleted, we must access the 
					// original key column (zero because of the hidden key
					// column) by specifying the DataRowVersion.Original.
					itemID = (int)row[ 0, DataRowVersion.Original];
					PayChecks.Delete( transaction, itemID );
				}
			}
			
			// Commit updates
			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent );
			if ( rows != null )
			{
				PayCheck oTransactionDetail;
				foreach( DataRow row in rows )
				{
					oTransactionDetail = GetObjectFromColumnValues( row );
					oTransactionDetail.Update( transaction, (int)row[ 0 ] );
				}
			}

			// Commit inserts
			m_oKeysForNewlySavedRows.Clear();
			rows = Table.Select("", "", DataViewRowState.Added );
			if ( rows != null )
			{
				PayCheck oTransactionDetail;

				int key;
				foreach( DataRow row in rows )
				{
					oTransactionDetail = GetObjectFromColumnValues( row );
					// The returned key is recorded against the grid row, but the row's ItemID is
					// not updated here.
					key = oTransactionDetail.Insert( transaction, m_oTransactionID.ID );
					m_oKeysForNewlySavedRows.Add( key, row );
				}
			}

		}
		#endregion Span Save
		#endregion Span Event Handlers
		#region Span Designer generated code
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
		#endregion
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkShowAmounts = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(528, 48);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(528, 16);
			// 
			// dataGrid1
			// 
			this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.dataGrid1.Size = new System.Drawing.Size(520, 296);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(520, 16);
			// 
			// chkShowAmounts
			// 
			this.chkShowAmounts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkShowAmounts.Location = new System.Drawing.Point(0, 336);
			this.chkShowAmounts.Name = "chkShowAmounts";
			this.chkShowAmounts.Size = new System.Drawing.Size(368, 24);
			this.chkShowAmounts.TabIndex = 4;
			this.chkShowAmounts.Text = "Show amounts instead of debits and credits";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(528, 296);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ctlTransactionDetail
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.btnOK,
																		  this.chkShowAmounts});
			this.Name = "ctlTransactionDetail";
			this.Size = new System.Drawing.Size(624, 320);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Save();
		}
	}
}
