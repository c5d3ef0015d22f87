/*
 * Shows and edits one employee's positions, each a position picked from a drop-down with a start
 * date and an optional stop date, and saves the changes to the database. Init stores a closed
 * connection and subscribes to a RequerySync, whose IRequery.Requery call refreshes only the
 * position list. Save applies deletes, updates and inserts in one transaction, and AcceptChanges
 * writes the new keys into the rows afterwards. A button opens the positions form on the same
 * connection and sync.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;
using ApexRecruitmentCtls;


namespace ctlEmployeeCtls
{
	/// <summary>
	/// Summary description for ctlEmployeePositions.
	/// </summary>
	public class ctlEmployeePositions : PrisaTia.ctlAxGridX, TorreRix.IRequery
	{
		#region Access

		private System.Windows.Forms.Button btnPositions;
		#endregion

		public bool Changed = false;

		public event EventHandler DirtyRaised;
		public bool Dirty = false;
		public bool EncounteredErrorDuringSave = false;

		private SqlConnection m_oConnection;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds keys returned by Insert until AcceptChanges writes them into their rows after the
		/// commit.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private NullableID m_oEmployeeID = new NullableID();

#region Instance Members
		private	RequerySync	m_oPositionsSync;
		private string		m_currencyFormat;	
#endregion Instance Members

		public NullableID EmployeeID
		{
			get
			{ return m_oEmployeeID; }
		}

		#region Constructors
		public ctlEmployeePositions()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set color for alternating rows.
			//
			this.AlternatingBackColor = Color.LavenderBlush;

			// Create column styles and specify read-only or not, and columns are not
			// nullable.
			//
			Columns.Add("ItemID", typeof(int));

			EventHandler oEventHandler = new EventHandler(this.MaybeRaiseDirty);

			DataGridComboColumnStyle oPositionColumnStyle = new DataGridComboColumnStyle("Position");
			oPositionColumnStyle.NullText = "<Not Specified>";
			oPositionColumnStyle.BeganEdit += oEventHandler;
			// Declared as object, so a cell can hold DBNull for no position; ValidateRow rejects
			// that on add and change.
			AddColumnAndStyle(oPositionColumnStyle, typeof(object), true, DBNull.Value);

			DataGridDateTimeColumnStyle oStartDateColumnStyle = new DataGridDateTimeColumnStyle("Start");
			oStartDateColumnStyle.BeganEdit += oEventHandler;
			AddColumnAndStyle(oStartDateColumnStyle, typeof(DateTime), false, DateTime.Today);

			DataGridDateTimeColumnStyle oStopDateColumnStyle = new DataGridDateTimeColumnStyle("Stop");
			oStopDateColumnStyle.ShowCheckBox = true;
			oStopDateColumnStyle.NullText = "To Be Determined";
			oStopDateColumnStyle.BeganEdit += oEventHandler;
			AddColumnAndStyle(oStopDateColumnStyle, typeof(NullableDate), true, new NullableDate());

			// ValidateRow is not attached here; Requery attaches it only after the rows are
			// loaded.
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
		}
#endregion Construtors

		/// <summary>
		/// Rejects a change that has no position, or a stop date earlier than the start; a stop on
		/// the start date is allowed. For example, a start one day after the stop throws and the
		/// row keeps its previous values.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Change || e.Action == DataRowAction.Add)
			{
				object oPositionID = e.Row[1, DataRowVersion.Proposed];
				if (oPositionID is DBNull)
				{
					throw new FriendlyException("You must select a position.");
				}

				NullableDate oStop = (NullableDate)e.Row[3, DataRowVersion.Proposed];
				DateTime dtStart = (DateTime)e.Row[2, DataRowVersion.Proposed];
				if (!oStop.IsNull && dtStart > oStop.Date)
				{
					throw new FriendlyException("Stop preceeds start. You must change the start or stop date.");
				}
			}

			MaybeRaiseDirty();
		}

#region Instance Methods
		/// <summary>
		/// The control stays subscribed to positionsSync until Dispose unsubscribes it.
		/// </summary>
		public void Init(SqlConnection closedConnection, RequerySync positionsSync, string currencyFormat)
		{
			m_oConnection = closedConnection;

			m_oPositionsSync = positionsSync;
			m_oPositionsSync.Subscribe(this);
			m_currencyFormat = currencyFormat;
		}
#endregion Instance Members

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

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

#region Requery related items
		public void Requery()
		{
			Requery(m_oEmployeeID.ID);
		}

		public void Requery(int employeeID)
		{
			// Without the read right the grid is left as it was, but the employee ID and the Dirty
			// and error flags are still reset below.
			if ((m_iPermission &  (int)RIGHTS.RIGHT_READ) != 0)
			{
				m_oConnection.Open();
				EmployeePositionSelect[] aoPositions;
				ListItem[] aoListItems;
				// Both reads finish and the connection is closed before the grid is touched, so a
				// failed read leaves the grid unchanged.
				try
				{
					aoPositions = EmployeePositions.List(m_oConnection, employeeID);
					aoListItems = Positions.ListAsItems(m_oConnection, ListPositionsEvenWhenInactiveEnum.WithOrWithoutActive, employeeID);
				}
				finally
				{
					m_oConnection.Close();
				}

				// Validation is detached while loading, so stored rows are not rejected and do not
				// raise DirtyRaised. Removing a handler that is not attached, as on the first
				// call, does nothing.
				Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
				Unbind();
				RequeryPositions(aoListItems);
				foreach (EmployeePositionX oTax in aoPositions)
				{
					Table.Rows.Add(GetColumnValuesFromObject(oTax));
				}
				Bind();
				Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
			}
			m_oEmployeeID.ID = employeeID;
			EncounteredErrorDuringSave = false;
			Dirty = false;
		}

		private void RequeryPositions(ListItem[] positions)
		{
			DataGridComboColumnStyle oComboStyle = (DataGridComboColumnStyle)ColumnStyles[0];
			oComboStyle.Clear();
			oComboStyle.AddItem("<Not Specified>");
			foreach (ListItem item in positions)
			{
				oComboStyle.AddItem(item);
			}
		}

		/// <summary>
		/// Called through the sync to refresh only the drop-down items; the rows, Dirty and the
		/// employee ID are untouched.
		/// </summary>
		void IRequery.Requery()
		{
			m_oConnection.Open();
			ListItem[] aoListItems;
			try
			{
					aoListItems = Positions.ListAsItems(m_oConnection, ListPositionsEvenWhenInactiveEnum.WithOrWithoutActive, m_oEmployeeID.ID);
			}
			finally
			{
				m_oConnection.Close();
			}

			RequeryPositions(aoListItems);
		}
#endregion

		#region Helper functions
		private object[] GetColumnValuesFromObject(EmployeePositionX item)
		{
			object[] aoColumns = new object[4];
			aoColumns[0] = item.ItemID;
			aoColumns[1] = item.PositionID;
			aoColumns[2] = item.Start;
			aoColumns[3] = item.Stop;
			return aoColumns;
		}

		private EmployeePosition GetObjectFromColumnValues(DataRow row)
		{
			EmployeePosition oPosition = new EmployeePositionX();
			oPosition.PositionID = (int)row[1];
			oPosition.Start = (DateTime)row[2];
			oPosition.Stop = (NullableDate)row[3];
			return oPosition;
		}
		#endregion

		/// <summary>
		/// Returns true on success. Any failure, the commit included, sets
		/// EncounteredErrorDuringSave and is rethrown, so false is never returned.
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
						oSqlTransaction.Rollback();
					}
					catch{}
					throw;
				}
				oSqlTransaction.Commit();
				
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

			DataRow[] aoDeletedRows = Table.Select("","",DataViewRowState.Deleted);
			int nID;
			if (aoDeletedRows != null)
			{
				foreach (DataRow oRow in aoDeletedRows)
				{
					nID = (int)oRow[0, DataRowVersion.Original];
					EmployeePositions.Delete(transaction, nID);
				}
			}

			DataRow[] aoChangedRows = Table.Select("","",DataViewRowState.ModifiedCurrent);
			EmployeePosition oPosition;
			if (aoChangedRows != null)
			{
				foreach (DataRow oRow in aoChangedRows)
				{
					oPosition = GetObjectFromColumnValues(oRow);
					oPosition.Update(transaction, (int)oRow[0]);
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
					oPosition = GetObjectFromColumnValues(oRow);
					nNewID = oPosition.Insert(transaction, m_oEmployeeID.ID);
					// The key is not written into the row yet, so a rolled-back insert leaves the
					// row without a key; AcceptChanges does the writing. A repeated key would make
					// Add throw.
					m_oKeysForNewlySavedRows.Add(nNewID, oRow);
				}
			}
		}



		/// <summary>
		/// Writing the keys first and then calling the base accept leaves the rows unchanged, with
		/// their new keys as original values. Setting a key can fire RowChanging, which runs
		/// ValidateRow and sets Dirty, so Dirty is cleared last.
		/// </summary>
		public void AcceptChanges()
		{
			// Put new keys back into Table now that transaction is complete.
			//
			DataRow oRow;
			foreach (int nID in m_oKeysForNewlySavedRows.Keys)
			{
				oRow = (DataRow)m_oKeysForNewlySavedRows[nID];
				oRow[0] = nID;
			}
			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();
			Dirty = false;
		}


		/// <summary>
		/// Brings an already open positions form to the front, or otherwise opens a new one under
		/// the MDI parent.
		/// </summary>
		private void btnPositions_Click(object sender, System.EventArgs e)
		{
			if (!WindowUtilities.SetFocusToFormIfAlreadyOpen(this, typeof(frmPositions)))
			{
				frmPositions frmPositions = new frmPositions();
				Form m_oMDIParent = WindowUtilities.GetMDIParent(this);
				frmPositions.Show(m_oMDIParent, m_oConnection, m_oPositionsSync, m_currencyFormat);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_oPositionsSync != null)
				{
					m_oPositionsSync.Unsubscribe(this);
					m_oPositionsSync = null;
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.btnPositions = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnPositions
			// 
			this.btnPositions.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnPositions.Location = new System.Drawing.Point(352, 272);
			this.btnPositions.Name = "btnPositions";
			this.btnPositions.Size = new System.Drawing.Size(96, 23);
			this.btnPositions.TabIndex = 8;
			this.btnPositions.Text = "&Positions...";
			this.btnPositions.Click += new System.EventHandler(this.btnPositions_Click);
			// 
			// ctlEmployeePositions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.btnPositions});
			this.Name = "ctlEmployeePositions";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
