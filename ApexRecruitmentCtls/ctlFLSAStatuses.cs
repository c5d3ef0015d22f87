/*
 * Grid control for editing FLSA status rows: each row has a status text, an exempt flag and an
 * Order value. Requery loads the rows, tracks the largest Order so that a new row defaults to the
 * next value, and sorts by Order. Move Up and Move Down swap Order values between neighbouring
 * rows. Save updates changed rows and inserts new ones inside a transaction, while the Delete key
 * removes a saved row from the database at once. Init must run first, because every database call
 * uses the Global it stores.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexRecruitmentCtls
{
	public class ctlFLSAStatuses : ctlAxGridX
    {
        private Button btnUp;
        private Button btnDown;
		private Global m_oGlobal;
        /// <summary>
        /// Set on the first edit, row deletion or move since the last Requery or AcceptChanges;
        /// Save(transaction) writes nothing while it is false.
        /// </summary>
        public bool Dirty;
        /// <summary>
        /// Set once something has been written to the database, either by a delete or by a save;
        /// nothing in this class clears it.
        /// </summary>
        public bool Changed;
        public bool EncounteredErrorDuringSave;
        /// <summary>
        /// Highest Order seen so far; Requery never lowers it, so it only grows over the control's
        /// life.
        /// </summary>
        public int MaxOrder;

		public event EventHandler DirtyRaised;

		public ctlFLSAStatuses()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Row values are read by position: 0 FLSAID, 1 Order, 2 Status, 3 Exempt, matching the
            // array built by GetColumnValuesFromObject.
            Columns.Add("FLSAID", typeof(int));
            Columns.Add("Order", typeof(int));

            // Starting an edit in either visible column marks the grid dirty.
            EventHandler eh = new EventHandler(this.MaybeRaiseDirty);
            DataGridTextBoxColumnStyle std;
            std = new DataGridTextBoxColumnStyle("Status");
            AddColumnAndStyle(std, typeof(string), false, "");
            std.MaxLength = 50;
            std.BeganEdit += eh;

            DataGridCheckBoxColumnStyle stb;
            stb = new DataGridCheckBoxColumnStyle("Exempt");
            AddColumnAndStyle(stb, typeof(bool), false, false);
            stb.BeganEdit += eh;

            Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);

            // Routes the Delete key to InterceptDeleteKeyHandler, which writes deletes of saved
            // rows straight to the database.
            base.InterceptDeleteKey = new VoidDelegate(this.InterceptDeleteKeyHandler);

        }

        /// <summary>
        /// Runs on RowChanged once Requery has attached it. Each added row moves the default Order
        /// on by one: after a load whose highest Order is 3, the default is 4; a new row takes 4,
        /// then MaxOrder and the default become 5.
        /// </summary>
        private void IncrementMaxOrder(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == System.Data.DataRowAction.Add)
				Columns[1].DefaultValue = (MaxOrder = MaxOrder + 1);
		}
		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the clean-to-dirty transition, so listeners hear once per
		/// editing session.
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
			using (System.Data.SqlClient.SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				permission = Permissions.GetPermissionOnObjectForCurrentUser(oConn, PermissionObjectWCDEnum.FLSAOptions);
			}
			SetPermission(permission);
            // Move Up and Move Down are enabled only with the Write permission.
            btnUp.Enabled = (permission & WriteCreateDeleteEnum.Write) != 0;
            btnDown.Enabled = (permission & WriteCreateDeleteEnum.Write) != 0;
		}

		/// <summary>
		/// Detaches IncrementMaxOrder while loading so that the loaded rows do not bump MaxOrder,
		/// then reattaches it for rows the user adds.
		/// </summary>
		public void Requery()
		{
			FLSAStatusX[] items;
			using (System.Data.SqlClient.SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				items = FLSAStatuses.List(oConn, TriState.Null);
			}
			Table.RowChanged -= new System.Data.DataRowChangeEventHandler(IncrementMaxOrder);
			Unbind();
			foreach (FLSAStatusX item in items)
			{
				Table.Rows.Add(GetColumnValuesFromObject(item));
				if (item.Order > MaxOrder)
					MaxOrder = item.Order;
			}
			// For example, loaded Orders 1, 2 and 3 leave MaxOrder at 3, so the default and
			// MaxOrder both become 4.
			Columns[1].DefaultValue = (++MaxOrder);
			Sort(1);
			Bind();
			Table.RowChanged += new System.Data.DataRowChangeEventHandler(IncrementMaxOrder);
			EncounteredErrorDuringSave = false;
			Dirty = false;
		}

		private object[] GetColumnValuesFromObject(FLSAStatusX item)
		{
			object[] vals = new object[4];

			vals[0] = item.FLSAID;
			vals[1] = item.Order;
            vals[2] = item.Status;
            vals[3] = item.Exempt;

			return vals;
		}

		/// <summary>
		/// FLSAID is not copied: Update receives the key separately, and Insert returns the new
		/// key.
		/// </summary>
		private FLSAStatus GetObjectFromColumnValues(System.Data.DataRow row, System.Data.DataRowVersion version)
		{
			FLSAStatus item = new FLSAStatus();

			item.Order = (int)row[1, version];
			item.Status = (string)row[2, version];
			item.Exempt = (bool)row[3, version];

			return item;
		}

		/// <summary>
		/// Runs the save in its own transaction. A failed rollback is swallowed so that the
		/// original exception is the one rethrown.
		/// </summary>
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
		/// A row added since the last load only needs a local delete. A saved row is deleted in the
		/// database right away, outside any Save transaction.
		/// </summary>
		public void InterceptDeleteKeyHandler()
		{
			DataRow row = CurrentRow;
			if (row == null) return;

			if (row.RowState == DataRowState.Added)
			{
				row.Delete();
				return;
			}

			#region actual deletion

			try
			{
				using (System.Data.SqlClient.SqlConnection thisConnection = m_oGlobal.OpenConnection())
				{
					FLSAStatuses.Delete(thisConnection, (int)row[0]);
				}

				Changed = true;
				// AcceptChanges before Delete leaves the row in Deleted state, so Save, which
				// reads only modified and added rows, never revisits it. If the database delete
				// fails, the error is shown and the row stays.
				row.AcceptChanges();
				row.Delete(); // faster to delete than remove, because just sets RowState flag (no need to update views)
			}
			catch (Exception ex)
			{
				StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(ex), "Delete Failed");
			}
			#endregion

		}

		/// <summary>
		/// Writes modified rows first, then added rows, and stores each new key in column 0. Row
		/// states and Dirty stay as they are until AcceptChanges runs after the commit.
		/// </summary>
		public void Save(System.Data.SqlClient.SqlTransaction transaction)
		{
            if (Dirty)
            {
                // Holds the row being processed, so that a SqlException can name its status in the
                // friendly message; with an empty status, or any other exception, the original is
                // rethrown.
                FLSAStatus item = null;
                try
                {
                    EndCurrentEdit();  // to ensure that the last row gets updated

                    DataRow[] dr;
                    dr = GetChanges(System.Data.DataViewRowState.ModifiedCurrent);
                    foreach (DataRow row in dr)
                    {
                        item = this.GetObjectFromColumnValues(row, DataRowVersion.Current);
                        item.Update(transaction, (int)row[0]);
                    }

                    dr = GetChanges(System.Data.DataViewRowState.Added);
                    foreach (DataRow row in dr)
                    {
                        item = this.GetObjectFromColumnValues(row, DataRowVersion.Current);
                        row[0] = item.Insert(transaction);
                    }

                    Changed = true;
                }
                catch (Exception exc)
                {
                    EncounteredErrorDuringSave = true;
                    System.Data.SqlClient.SqlException sqlExc = exc as System.Data.SqlClient.SqlException;
                    if (item != null && sqlExc != null && item.Status.Length > 0)
                        throw new FriendlyException(TALLETRAUtilities.GetFriendlySqlMessage(sqlExc) + " (Status=" + item.Status + ")");
                    else
                        throw;
                }
            }
        }

		/// <summary>
		/// Clears Dirty before the base call accepts the row changes.
		/// </summary>
		public void AcceptChanges()
		{
            Dirty = false;
			base.AcceptChanges();
		}

        /// <summary>
        /// Swaps Order with the row above in the current view and keeps the moved row selected. For
        /// example, a row with Order 7 under a row with Order 5 takes 5, and that neighbour takes
        /// 7. The first row does nothing.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            if (CurrencyManager != null)
            {
                // Commits any pending cell edit before the Order values are read.
                EndCurrentEdit();
                DataRow rowUp = null;
                DataRow rowDown = CurrentRow;
                DataView dv = (DataView)CurrencyManager.List;
                if (dv != null && CurrencyManager.Position > 0)
                {
                    rowUp = dv[CurrencyManager.Position - 1].Row;
                    if (rowDown != null && rowUp != null)
                    {
                        int sort = (int)rowUp[1];
                        rowUp[1] = CurrentRow[1];
                        rowDown[1] = sort;
                        CurrentRow = rowDown;
                        // Order changes made in code start no cell edit, so the dirty flag is
                        // raised here directly.
                        MaybeRaiseDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of btnUp_Click: here rowUp is the row below the current one, and the last row
        /// does nothing.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (CurrencyManager != null)
            {
                EndCurrentEdit();
                DataRow rowUp = null;
                DataRow rowDown = CurrentRow;
                DataView dv = (DataView)CurrencyManager.List;
                if (dv != null && CurrencyManager.Position < CurrencyManager.Count - 1)
                {
                    rowUp = dv[CurrencyManager.Position + 1].Row;

                    if (rowDown != null && rowUp != null)
                    {
                        int sort = (int)rowUp[1];
                        rowUp[1] = CurrentRow[1];
                        rowDown[1] = sort;
                        CurrentRow = rowDown;
                        MaybeRaiseDirty();
                    }
                }
            }
        }

        #region Component Designer generated code
                
		/// <summary>
		/// Disposes the designer container before the base control.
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

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the Move Up and Move Down buttons and stacks them under the base Add and Delete
		/// buttons, anchored top-right.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(352, 32);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(352, 0);
            // 
            // btnUp
            // 
            this.btnUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUp.Location = new System.Drawing.Point(352, 64);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(96, 24);
            this.btnUp.TabIndex = 8;
            this.btnUp.Text = "Move &Up";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDown.Location = new System.Drawing.Point(352, 96);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(96, 24);
            this.btnDown.TabIndex = 9;
            this.btnDown.Text = "Move &Down";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // ctlFLSAStatuses
            // 
            this.Caption = "";
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnDown,
            this.btnUp});
            this.Name = "ctlFLSAStatuses";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
