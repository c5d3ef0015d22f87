/*
 * Grid control for editing I9 status rows, each holding status text and a Natural flag. Deletes
 * are kept pending rather than sent at once: Save(transaction) deletes removed rows, updates
 * changed ones and inserts new ones, all in one transaction. The keys returned by inserts are held
 * back until AcceptChanges writes them into their rows, so AcceptChanges belongs after a
 * successful commit. Init must run before Requery or Save.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexRecruitmentCtls
{
	public class ctlI9Statuses : ctlAxGridX
	{
        public bool Dirty;
        public bool EncounteredErrorDuringSave;

        /// <summary>
        /// Maps each key returned by the last Save's inserts to its added row. Save fills it and
        /// AcceptChanges empties it.
        /// </summary>
        private Hashtable m_oKeysForNewlySavedRows;

		private Global m_oGlobal;

		public ctlI9Statuses()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            m_oKeysForNewlySavedRows = new Hashtable();

            // Column positions: 0 StatusID, 1 Status, 2 Natural.
            Columns.Add("StatusID", typeof(int));

            DataColumn col;

            EventHandler eh = new EventHandler(this.MaybeRaiseDirty);
            DataGridTextBoxColumnStyle std;
            std = new DataGridTextBoxColumnStyle("Status");
            col = AddColumnAndStyle(std, typeof(string), false, "");
            col.MaxLength = 50;
            std.BeganEdit += eh;

            DataGridCheckBoxColumnStyle stb;
            stb = new DataGridCheckBoxColumnStyle("Natural");
            AddColumnAndStyle(stb, typeof(bool), false, false);
            stb.BeganEdit += eh;

            // Deleted rows only mark the grid dirty here; the database delete happens in Save.
            Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);

		}

		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		}

		public event EventHandler DirtyRaised;

		/// <summary>
		/// Raises DirtyRaised only when the grid goes from clean to dirty.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!Dirty)
			{
				if (DirtyRaised != null)
					DirtyRaised(this, new System.EventArgs());
				Dirty = true;
			}
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
            WriteCreateDeleteEnum permission;
            using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                permission = Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.I9Status);
            }
            SetPermission(permission);
		}

        public void Requery()
        {
            using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                Requery(openConnection);
            }
        }

        /// <summary>
        /// Uses the caller's open connection and resets both flags after loading.
        /// </summary>
        public void Requery(System.Data.SqlClient.SqlConnection openConnection)
        {

            BoolListItem[] items = I9Statuses.List(openConnection);

            Unbind();

            foreach (BoolListItem item in items)
            {
                object[] vals = new object[3];
                vals[0] = item.Key; // ID
                vals[1] = item.Text; // description
                vals[2] = item.X; // Natural

                Table.Rows.Add(vals);
            }
            Bind();
            this.Dirty = false;
            this.EncounteredErrorDuringSave = false;

        }

		public void Save()
		{

			using (System.Data.SqlClient.SqlConnection thisConnection = m_oGlobal.OpenConnection())
			{
				System.Data.SqlClient.SqlTransaction transaction = thisConnection.BeginTransaction();
				try
				{
					Save(transaction);
					transaction.Commit();
				}
				catch
				{
					try
					{
						transaction.Rollback();
					}
					catch
					{
					}
					throw;
				}
			}
		}

		/// <summary>
		/// Unlike the other grids, this runs even when Dirty is false. It handles deletes first,
		/// then updates, then inserts.
		/// </summary>
		public void Save(System.Data.SqlClient.SqlTransaction transaction)
		{
			EndCurrentEdit();  // to ensure that the last row gets updated
			try
			{
				System.Data.DataRow[] rows;

                rows = this.Table.Select("", "", System.Data.DataViewRowState.Deleted);
                foreach (System.Data.DataRow row in rows)
                {
                    // A deleted row's current values cannot be read, so the key comes from the
                    // Original version.
                    int key = (int)row[0, System.Data.DataRowVersion.Original];
                    I9Statuses.Delete(transaction, key);
                }

                rows = this.Table.Select("", "", System.Data.DataViewRowState.ModifiedCurrent);
                foreach (System.Data.DataRow row in rows)
                {

                    BoolListItem item = new BoolListItem();
                    item.Key = (int)row[0];
                    item.Text = (string)row[1];
                    item.X = (bool)row[2];
                    I9Statuses.Update(transaction, item.Key, item.Text, item.X);

                }

                // Cleared first because Hashtable.Add throws on a duplicate key, which would
                // happen if a save is retried after a rollback.
                this.m_oKeysForNewlySavedRows.Clear();
                rows = this.Table.Select("", "", System.Data.DataViewRowState.Added);
                foreach (System.Data.DataRow row in rows)
                {
                    int key = I9Statuses.Insert(transaction, (string)row[1], (bool)row[2]);
                    // The row itself is left untouched here, so a rolled-back transaction leaves
                    // no stale key in the grid.
                    this.m_oKeysForNewlySavedRows.Add(key, row);
                }

			}
			catch
			{
				// Only flags the failure; the transaction owner rolls back.
				EncounteredErrorDuringSave = true;
				throw;
			}
		}

		/// <summary>
		/// For example, if Insert returned 42 for a new row, column 0 becomes 42 before the base
		/// call marks the row Unchanged.
		/// </summary>
		public void AcceptChanges()
		{
            // update row version of key column so that the next AcceptChanges won't do an insert
            DataRow row;
            foreach (int key in this.m_oKeysForNewlySavedRows.Keys)
            {
                row = (DataRow)this.m_oKeysForNewlySavedRows[key];
                row[0] = key;
            }

            this.Dirty = false;
            this.m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container before the base control.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            // 
            // ctlI9Statuses
            // 
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
