/*
 * Shows a person's union entries in an editable grid, with a union combo column and an optional
 * join date, and writes edits back to the database. Init must run first: it stores the Global that
 * opens connections and subscribes the combo to union-list changes. Requery loads one person's
 * rows and clears the dirty state. The first edit, delete or validated row change raises
 * DirtyRaised once. Save applies deletes, updates and inserts in one transaction, then
 * AcceptChanges copies the new database keys into the added rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace GarriTia
{
	public class ctlPersonUnion : ctlAxGridX
	{
		#region Fields
		public bool Changed = false;
		public bool EncounteredErrorDuringSave = false;
		private DataGridComboColumnStyle m_oUnionIDColumnStyle;
		private System.Windows.Forms.Button btnUnions;
		
		public bool Dirty = false;
		public event EventHandler DirtyRaised;
		
		public NullableInt PersonID
		{
			get{return m_oPersonID;}
		}

		private System.ComponentModel.IContainer components = null;
		#endregion Fields

		public ctlPersonUnion()
		{
			// required for winform Designer support
			InitializeComponent();

			// initialise member variables
			m_oPersonID = new NullableInt();
			m_oKeysForNewlySavedRows = new Hashtable();
			this.AlternatingBackColor = System.Drawing.Color.BlanchedAlmond;
			// Column order matters. Index 0 is the item key, 1 the union ID and 2 the join date,
			// and the row indexing in ValidateRow, GetObjectFromColumnValues, Save and
			// AcceptChanges relies on it.
			this.Columns.Add("ItemID", typeof(int));

			m_oUnionIDColumnStyle = new DataGridComboColumnStyle("Union");
			m_oUnionIDColumnStyle.NullText = "<Not Specified>";
			AddColumnAndStyle(m_oUnionIDColumnStyle, typeof(int), true);
			m_oUnionIDColumnStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			DataGridDateTimeColumnStyle dteJoined = new DataGridDateTimeColumnStyle("Joined", true);
			dteJoined.NullText = "<Not Specified>";
			// The join date column is typed object and defaults to DBNull, so a row with no date
			// stores DBNull rather than a date.
			AddColumnAndStyle(dteJoined, typeof(object), true, System.DBNull.Value);
			dteJoined.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
			// Deleting a row starts no cell edit, so deletions need their own hook to mark the
			// grid dirty.
			this.Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}

		#region Fields
		private NullableInt m_oPersonID;
		private Hashtable m_oKeysForNewlySavedRows;
		private Global m_oGlobal;
		#endregion Fields

		#region Methods

		private void ValidateRow(Object sender, DataRowChangeEventArgs e)
		{
			// An added or changed row whose proposed union is DBNull is rejected by throwing out
			// of RowChanging; any other change only marks the grid dirty.
			if(e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{

				if(System.DBNull.Value.Equals(e.Row[1, DataRowVersion.Proposed]))
				{
					throw new FriendlyException("You must select an union.");
				}
			}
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
		
		private void MaybeRaiseDirty()
		{
			// Listeners are notified only on the change from clean to dirty, so they get one event
			// until Requery or AcceptChanges resets Dirty.
			if(!Dirty)
			{
				if(DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global; // store for later reference
			// Dispose unsubscribes with a new delegate for the same method, which matches this one
			// because delegates compare by target and method.
			m_oGlobal.Syncs.UnionSync.Subscribe(new VoidDelegate(RequeryCombo));
		}

		private void RequeryCombo()
		{
			using(SqlConnection connection = m_oGlobal.OpenConnection())
			{
				RequeryCombo(connection);
			}
		}

		private void RequeryCombo(SqlConnection openConnection)
		{
			IListItem[] abListItem = Unions.List(openConnection);
			// This cast assumes the union combo is the first column style, as the constructor adds
			// it.
			DataGridComboColumnStyle oUnionIDColumnStyle = (DataGridComboColumnStyle)this.ColumnStyles[0];
			oUnionIDColumnStyle.Clear();
			oUnionIDColumnStyle.AddItem("<Unspecified>");
			foreach(IListItem oListItem in abListItem)
			{
				oUnionIDColumnStyle.AddItem(oListItem);
			}
		}
		
		public void Requery(int personID)
		{
			using(SqlConnection connection = m_oGlobal.OpenConnection())
			{
				Requery(connection, personID);
			}
		}

		public void Requery(SqlConnection openConnection, int personID)
		{
			// Without the Read permission bit the grid is not reloaded, but the person ID and
			// flags below are still reset.
			if((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Read) != 0)
			{
				RequeryCombo(openConnection);
				// populate grid
				PersonXUnionSelect[] ar = PersonXUnions.List(openConnection, personID);
				// The validator is detached while stored rows are added, so loading neither
				// validates nor marks the grid dirty.
				Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
				
				this.Unbind();
				foreach(PersonXUnionSelect bn in ar)
				{
					this.Table.Rows.Add(GetColumnValuesFromObject(bn));
				}
				this.Bind();

				Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
			}
			EncounteredErrorDuringSave = false;
			this.m_oPersonID.ID = personID;
			Dirty = false;
		}


		private object[] GetColumnValuesFromObject(PersonXUnionX item)
		{
			object[] aobjColumnValues = new object[3];
			aobjColumnValues[0] = item.ItemID;
			aobjColumnValues[1] = item.UnionID;
			aobjColumnValues[2] = item.Joined.Value;
			return aobjColumnValues;
		}

		
		/// <summary>
		/// ItemID is left unset here; Update gets the key separately and Insert returns a new one.
		/// </summary>
		private PersonXUnion GetObjectFromColumnValues(DataRow row)
		{
			PersonXUnion oUnion = new PersonXUnion();
			
			oUnion.UnionID = (int)row[1];
			oUnion.Joined = new NullableDate(row[2]);
			return oUnion;
		}


		public bool Save()
		{
			bool bSaved = false;
			// wrap in a transaction
			try
			{
				using(SqlConnection connection = m_oGlobal.OpenConnection())
				{
					// If any step fails, rollback is attempted and its own errors are swallowed,
					// so the original exception is what is rethrown.
					SqlTransaction transaction = connection.BeginTransaction();
					try
					{
						this.Save(transaction);
						transaction.Commit();
					}
					catch
					{
						try{transaction.Rollback();}
						catch{}
						throw;
					}
				}
			}
			catch
			{
				// A failed save skips AcceptChanges, so the pending row states stay in place for
				// another attempt.
				EncounteredErrorDuringSave = true;
				throw;
			}
			AcceptChanges();
			bSaved = true;
			return bSaved;
		}

		public void Save(SqlTransaction transaction)
		{
			// This commits any cell still being edited, so its change shows up in the row states
			// selected below.
			this.EndCurrentEdit(); // this saves the data in the control to the table
			
			// retrieve deleted rows and delete them
			DataRow[] ar = this.Table.Select("", "", DataViewRowState.Deleted);
			if(ar != null)
			{
				foreach(DataRow oRow in ar)
				{
					// A deleted row's current values cannot be read, so its key comes from the
					// Original version.
					int intItemID = (int)oRow[0, DataRowVersion.Original];
					
					PersonXUnions.Delete(transaction, intItemID);
				}
			}

			// retrieve changed rows and update them
			ar = this.Table.Select("", "", DataViewRowState.ModifiedCurrent);
			if(ar != null)
			{
				foreach(DataRow row in ar)
				{
					PersonXUnion obj = GetObjectFromColumnValues(row);
					obj.Update(transaction, (int)row[0]);
				}
			}

			// The map is cleared first, so it holds only keys from this save, as new ID to row.
			m_oKeysForNewlySavedRows.Clear();
			// retrieve added rows and insert them
			ar = this.Table.Select("", "", DataViewRowState.Added);
			if(ar != null)
			{
				foreach(DataRow row in ar)
				{
					PersonXUnion obj = GetObjectFromColumnValues(row);					
					int intNewID = obj.Insert(transaction, m_oPersonID.ID);
					m_oKeysForNewlySavedRows.Add(intNewID, row);
				}
			}
		}
		
		public void AcceptChanges()
		{
			// update newly added IDs
			foreach(int intNewID in m_oKeysForNewlySavedRows.Keys)
			{
				// For example, an added row whose insert returned 57 gets 57 in column 0. Once
				// accepted, a later edit or delete of that row then uses key 57.
				DataRow row = (DataRow)m_oKeysForNewlySavedRows[intNewID];
				row[0] = intNewID;
			}
			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();
			this.Dirty = false;
		}
		#endregion Methods

		#region EventHandlers

		private void btnUnions_Click(object sender, System.EventArgs e)
		{
			using(frmUnions frm = new frmUnions())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}
		#endregion EventHandlers

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				// Only unsubscribes if Init has run and stored the Global.
				if(m_oGlobal!=null)
				{
					m_oGlobal.Syncs.UnionSync.Unsubscribe(new VoidDelegate(RequeryCombo));
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.btnUnions = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// btnUnions
			// 
			this.btnUnions.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnUnions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUnions.Location = new System.Drawing.Point(352, 272);
			this.btnUnions.Name = "btnUnions";
			this.btnUnions.Size = new System.Drawing.Size(96, 24);
			this.btnUnions.TabIndex = 12;
			this.btnUnions.Text = "&Unions...";
			this.btnUnions.Click += new System.EventHandler(this.btnUnions_Click);
			// 
			// ctlPersonUnion
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost,
																		  this.btnUnions});
			this.Name = "ctlPersonUnion";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
