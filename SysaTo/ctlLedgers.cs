/*
 * Edits the ledger lines of one transaction in a grid and writes the changes back in one database
 * transaction. Requery records whether Amount means a credit or a debit, loads the rows and
 * remembers the transaction ID. Save then deletes, updates and inserts rows against that ID, and
 * new rows receive their database IDs through AcceptChanges only after commit. Init must supply
 * the connection before either call.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace SysaTo
{
	public class ctlLedgers : PrisaTia.ctlAxGridX
	{
		public bool Dirty;
		public bool Changed;
		public bool EncounteredErrorDuringSave;

		private SqlConnection m_oConnection;

		public event EventHandler DirtyRaised;
		private bool m_iType;

		private System.ComponentModel.IContainer components = null;

		public ctlLedgers()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AlternatingBackColor = Color.LavenderBlush;

			// Added first, so the key is index 0. The styled columns follow as 1 Account, 2 Amount
			// and 3 Description, and the row[n] reads below rely on that order.
			Columns.Add("ItemID",typeof(int));

			EventHandler oEventHandler = new EventHandler(MaybeRaiseDirty);
			DataGridTextBoxColumnStyle oAccountStyle = new DataGridTextBoxColumnStyle("Account");
			AddColumnAndStyle(oAccountStyle, typeof(int), false);
			oAccountStyle.BeganEdit += oEventHandler;

			DataGridNUDColumnStyle oCreditStyle = new DataGridNUDColumnStyle("Amount");
			oCreditStyle.Minimum = 0;
			AddColumnAndStyle(oCreditStyle, typeof(decimal), false, 0);
			oCreditStyle.BeganEdit += oEventHandler;

			DataGridTextBoxColumnStyle oDescriptionStyle = new DataGridTextBoxColumnStyle("Description");; 
			AddColumnAndStyle(oDescriptionStyle,typeof(string),false);
			oDescriptionStyle.BeganEdit += oEventHandler;

			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
		}

		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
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
		/// The event fires before Dirty is set and only on the change from clean to dirty. Editing
		/// Amount and then Description after a load therefore raises DirtyRaised once.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if(!Dirty)
			{
				if(DirtyRaised != null)
					DirtyRaised(this,new EventArgs());

				Dirty = true;
			}

		}

		Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		NullableID m_oTransactionID = new NullableID();

		public void Requery(int transactionID, bool type)
		{
			m_iType = type;
			m_oConnection.Open();
			LedgerSelect[] oDatabaseTableObjects;

			try 
			{
				oDatabaseTableObjects = Ledgers.List(m_oConnection, transactionID); 
			} 
			finally 
			{
				m_oConnection.Close();
			}

			Unbind();
			foreach(LedgerX oDatabaseTableObject in oDatabaseTableObjects) 
			{
				Table.Rows.Add(GetColumnValuesFromObject(oDatabaseTableObject));
			}

			Bind();

			m_oTransactionID.IsNull = false;
			m_oTransactionID.ID = transactionID;

			EncounteredErrorDuringSave = false;
			Dirty = false;
		}

		public NullableID TransactionID
		{
			get{return m_oTransactionID;}
		}

		private object[] GetColumnValuesFromObject(LedgerX item) 
		{
			if(m_iType)
			{
				return new object[]{
									   item.itemID,
									   item.AccountID,
									   item.Credit,
									   item.Description
								   };
			}
			else
			{
				return new object[]{
									   item.itemID,
									   item.AccountID,
									   item.Debit,
									   item.Description
								   };
			}
			
		}
 
		/// <summary>
		/// Only the side chosen by m_iType is set here. The key in row[0] is passed separately to
		/// Update.
		/// </summary>
		private Ledger GetObjectFromColumnValuesForUpdate(DataRow row) 
		{
			Ledger oDatabaseTableObject = new LedgerX();
			oDatabaseTableObject.AccountID = (int) row[1];
			
			if(m_iType)	oDatabaseTableObject.Credit = (decimal)row[2];
			else oDatabaseTableObject.Debit = (decimal)row[2];

			oDatabaseTableObject.Description = (string) row[3];
			return oDatabaseTableObject;
		}

		/// <summary>
		/// Unlike the update path, this sets the unused side to 0 explicitly. Account, Amount and
		/// Description must hold values, because a DBNull fails the casts.
		/// </summary>
		private Ledger GetObjectFromColumnValuesForAdd(DataRow row) 
		{
			Ledger oDatabaseTableObject = new LedgerX();
			oDatabaseTableObject.AccountID = (int) row[1];
			if(m_iType){
				oDatabaseTableObject.Credit = (decimal) row[2];
				oDatabaseTableObject.Debit = 0;
			}
			else {
				oDatabaseTableObject.Debit = (decimal) row[2] ;
				oDatabaseTableObject.Credit = 0;
			}
			oDatabaseTableObject.Description = (string) row[3];

			return oDatabaseTableObject;
		}

		/// <summary>
		/// Runs Save(transaction) in a new SqlTransaction. On failure it rolls back, ignoring any
		/// rollback error so the original exception is rethrown, and sets
		/// EncounteredErrorDuringSave, so the method either returns true or throws. AcceptChanges
		/// runs only after Commit, so a failed save leaves the row states in place.
		/// </summary>
		public bool Save()
		{
			bool bSaved = false;
			m_oConnection.Open();

			try 
			{
				try 
				{
					SqlTransaction transaction = m_oConnection.BeginTransaction();
					try 
					{
						Save(transaction);
					} 
					catch 
					{
						try 
						{
							transaction.Rollback();
						} 
						catch {}
						throw;
					}

					transaction.Commit();
					AcceptChanges();
					bSaved = true;
				} 
				catch
				{
					EncounteredErrorDuringSave = true;
					throw;
				}
			} 
			finally 
			{
				m_oConnection.Close();
			}

			return bSaved;
		}

		/// <summary>
		/// A caller that passes its own transaction must call AcceptChanges after committing.
		/// EndCurrentEdit comes first so an edit still open in the grid counts in the row states.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			EndCurrentEdit();

			DataRow[] oRows;

			//deletions
			oRows = Table.Select("","",DataViewRowState.Deleted);
			if (oRows!= null)
			{
				foreach (DataRow oRow in oRows)
				{
					// A deleted row's current values cannot be read, so the key comes from the
					// Original version.
					int iID = (int) oRow[0,DataRowVersion.Original];
					Ledgers.Delete(transaction, iID);
				}
			}

			//updated
			oRows = Table.Select("","",DataViewRowState.ModifiedCurrent);
			if (oRows!=null)
			{
				foreach (DataRow oRow in oRows)
				{
					Ledger oDatabaseTableObject = GetObjectFromColumnValuesForUpdate(oRow);
					oDatabaseTableObject.Update(transaction,(int) oRow[0]);
				}
			}

			// The map pairs each ID returned by Insert with its row. It is cleared first so IDs
			// from an earlier failed attempt are not applied, and Hashtable.Add throws if Insert
			// returns an ID already recorded.
			m_oKeysForNewlySavedRows.Clear();
			//inserted
			oRows = Table.Select("","",DataViewRowState.Added);
			if (oRows != null)
			{
				foreach (DataRow oRow in oRows)
				{
					Ledger oDatabaseTableObject = GetObjectFromColumnValuesForAdd(oRow);
					int iNewID = oDatabaseTableObject.Insert(transaction, m_oTransactionID.ID);
					m_oKeysForNewlySavedRows.Add(iNewID,oRow);
				}
			}
		}

		/// <summary>
		/// Example: an added row whose Insert returned 57 gets 57 written into ItemID here, before
		/// base.AcceptChanges runs and Dirty is cleared.
		/// </summary>
		public void AcceptChanges()
		{
			foreach(object key in m_oKeysForNewlySavedRows.Keys)
			{
				DataRow oRow = (DataRow) m_oKeysForNewlySavedRows[key];
				oRow[0] = key;
			}

			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();
			Dirty = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		// - Component Designer generated code ---------------------------------------
		/// <summary> 
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() 
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(408, 64);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(408, 24);
			// 
			// dataGrid1
			// 
			this.dataGrid1.AlternatingBackColor = System.Drawing.Color.LavenderBlush;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Size = new System.Drawing.Size(400, 312);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(524, 24);
			// 
			// ctlLedgers
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.btnDelete,
																		  this.btnAdd});
			this.Name = "ctlLedgers";
			this.Size = new System.Drawing.Size(528, 336);	
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
