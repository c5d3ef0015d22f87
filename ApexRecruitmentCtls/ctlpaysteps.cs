/*
 * Edits the ordered list of pay steps for one pay table in a grid with the columns StepID, Order,
 * Step and an optional Months of Seniority. Init stores the connection source and table ID and
 * applies the current user's permission. Requery loads the rows and sets the Order default for new
 * rows. Move Up and Move Down swap Order values between neighbouring rows, and Save writes
 * deletions, updates and inserts in one transaction. Editing a cell, deleting a row or moving a
 * row sets Dirty, and DirtyRaised fires only on the change from clean to dirty. Keys returned by
 * inserts are held until AcceptChanges writes them into their rows.
 */
#region Using Directives
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;
using ApexOrgCtls;
using SelriVel;
#endregion

namespace ApexRecruitmentCtls
{
    /// <summary>
    /// Summary description for ctlPaySteps.
    /// </summary>
	public class ctlPaySteps : ctlAxGridX
	{
        #region Fields
        /// <summary>
        /// Set by the first edit, deletion or move, and cleared by Requery and AcceptChanges;
        /// Save(SqlTransaction) does nothing while it is false.
        /// </summary>
        public bool Dirty = false;

        /// <summary>
        /// Raised only when Dirty goes from false to true, and raised before Dirty is set, so a
        /// handler still reads Dirty as false.
        /// </summary>
        public event EventHandler DirtyRaised;

		/// <summary>
		/// Set when Save(SqlTransaction) throws, and reset only by Requery.
		/// </summary>
		public bool EncounteredErrorDuringSave = false;
		/// <summary>
		/// Holds the Order value that the next added row will receive, one past the highest Order
		/// loaded or added so far.
		/// </summary>
		public int MaxOrder = 0;		// keep track for Order, since Tag DataTable won't know about later-changed rows
        /// <summary>
        /// Maps each key returned by PaySteps.Insert to the added row it came from;
        /// Save(SqlTransaction) fills it and AcceptChanges empties it.
        /// </summary>
        private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
        private Global m_oGlobal;
		private Button btnUp;
		private Button btnDown;
        /// <summary>
        /// ID of the pay table whose steps are listed and into which new steps are inserted.
        /// </summary>
        private int m_iTableID;
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructor, Destructor

		/// <summary>
		/// Builds the columns in index order StepID, Order, Step, Months of Seniority; the other
		/// methods read them by index 0 to 3, so that order must be kept.
		/// </summary>
		public ctlPaySteps()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.Columns.Add("StepID", typeof(int));
			this.Columns.Add("Order",	typeof(int));

			// One handler instance is shared by every event that can make the grid dirty.
			System.EventHandler MarkAsDirty = new System.EventHandler(MaybeRaiseDirty);
            DataGridTextBoxColumnStyle style;

			style = new DataGridTextBoxColumnStyle("Step");
			this.AddColumnAndStyle(style, typeof(string), false, "");
			style.MaxLength = 15;
			style.BeganEdit += MarkAsDirty;

            DataGridNUDColumnStyle nud;

            // Months of Seniority is optional. The column stores NullableDecimal, starts as Null,
            // shows empty text for Null and has a check box. It accepts whole numbers from 0 to
            // Int32.MaxValue, which fit the int the value is turned into when saved.
            nud = new DataGridNUDColumnStyle("Months of Seniority");
            nud.NullText = "";
            nud.ExpectNullableDecimals = true;
            nud.Minimum = 0;
            nud.Maximum = Int32.MaxValue;
			nud.SetDecimalPlacesAndFormat(0, "0;-0;0");
            nud.ShowCheckBox = true;
            this.AddColumnAndStyle(nud, typeof(NullableDecimal), false, NullableDecimal.Null);
			nud.BeganEdit += MarkAsDirty;

			// Deleting a row changes no cell, so the table's RowDeleted event marks the grid dirty
			// separately.
			this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}

		#endregion

        #region Eventerals

		/// <summary>
		/// Attached to RowChanged after Requery; for an added row it advances MaxOrder and makes it
		/// the next default. Example: after Orders 1 to 4 are loaded the default is 5, a new row
		/// takes 5, and this call moves the default to 6.
		/// </summary>
		private void IncrementMaxOrder(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// keep track for Order, since Tag DataTable won't know about later-changed rows

			if (e.Action == System.Data.DataRowAction.Add)
				this.Columns[1].DefaultValue = ++MaxOrder;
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
		/// Only the first change after a clean state raises DirtyRaised; later calls do nothing
		/// until Dirty is cleared.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
                if (this.DirtyRaised != null) this.DirtyRaised(this, new EventArgs()); 
				this.Dirty = true;
			}
		}

		#endregion

        #region Methods (26)

        #region Public Methods (5) 

        /// <summary>
        /// Must run before Requery or Save, which use the stored Global and table ID. The
        /// permission is read for the PayGrades permission object, and the move buttons are enabled
        /// only when it includes the Write flag.
        /// </summary>
        public void Init(Global global, int tableID)
        {
            m_iTableID    = tableID;
            m_oGlobal     = global;
            ReadWriteCreateDeleteEnum myAccess;

            using (SqlConnection connection = global.OpenConnection())
            {
                myAccess = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectRWCDEnum.PayGrades);
            }

            this.SetPermission(myAccess);
            btnUp.Enabled = ((myAccess & ReadWriteCreateDeleteEnum.Write) > 0);
            btnDown.Enabled = ((myAccess & ReadWriteCreateDeleteEnum.Write) > 0);
        }

        /// <summary>
        /// Loads the table's steps into the grid. IncrementMaxOrder is detached while the loaded
        /// rows are added, so they do not advance MaxOrder. Detaching first also keeps the handler
        /// from being attached twice when Requery is called again.
        /// </summary>
        public void Requery()
        {
            PayStepX[] items;

            using (SqlConnection connection = m_oGlobal.OpenConnection())
                items = PaySteps.List(connection, this.m_iTableID);

            // need to do manually because starting with 0 couldn't be done in AddColumnAndStyle

            this.Table.RowChanged -= new System.Data.DataRowChangeEventHandler(this.IncrementMaxOrder);
            this.Unbind();
            foreach (PayStepX item in items)
            {
                this.Table.Rows.Add(GetColumnValuesFromObject(item));
                // Tracks the highest Order among the loaded steps.
                if (item.Order > this.MaxOrder) this.MaxOrder = item.Order;
            }

            // The next new row defaults to one past the highest Order; for example, loaded Orders
            // 1, 3 and 6 give 7.
            this.Columns[1].DefaultValue = MaxOrder = MaxOrder + 1;
            // Sorting by column 1 shows rows by Order, and the move buttons work on that order.
            this.Sort(1);
            this.Bind();
            this.Table.RowChanged += new System.Data.DataRowChangeEventHandler(this.IncrementMaxOrder);
            // A fresh load clears both the error flag and the dirty state.
            this.EncounteredErrorDuringSave = false;
            this.Dirty = false;
        }

        /// <summary>
        /// Runs Save(SqlTransaction) in its own transaction on a new connection, committing on
        /// success and rolling back on any exception before rethrowing it. A failure during
        /// rollback is swallowed so the original exception reaches the caller. AcceptChanges is not
        /// called here, so Dirty stays true and inserted keys stay unwritten until the caller calls
        /// it.
        /// </summary>
        public void Save()
        {
            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                SqlTransaction transaction = connection.BeginTransaction();
                try
                {
                    this.Save(transaction);
                    transaction.Commit();
                }
                catch
                {
                    try { transaction.Rollback(); }
                    catch { }
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes pending changes inside the caller's transaction: deleted rows first, then
        /// modified rows, then added rows. It does not commit, does not clear Dirty and leaves row
        /// states as they are.
        /// </summary>
        public void Save(SqlTransaction transaction)
        {
            if (this.Dirty)
            {
                try
                {
                    int key;
                    System.Data.DataRow[] rows;
                    this.EndCurrentEdit(); // call this for the dev, so they don't have to

                    rows = this.Table.Select("", "", System.Data.DataViewRowState.Deleted);

                    if (rows != null)
                        foreach (System.Data.DataRow row in rows)
                        {
                            // A deleted row can be read only through its Original version, so the
                            // key is taken from there.
                            key = (int)row[0, System.Data.DataRowVersion.Original];
                            PaySteps.Delete(transaction, key);
                        }

                    rows = this.Table.Select("", "", System.Data.DataViewRowState.ModifiedCurrent);

                    if (rows != null)
                        foreach (DataRow row in rows)
                        {
                            PayStep item = GetObjectFromColumnValues(row);
                            // The key is passed separately because GetObjectFromColumnValues does
                            // not copy StepID.
                            PaySteps.Update(transaction, item, (int)row[0]);
                        }

                    // Emptied before the inserts so that the map holds only keys from this call.
                    m_oKeysForNewlySavedRows.Clear();

                    rows = this.Table.Select("", "", System.Data.DataViewRowState.Added);
                    if (rows != null)
                        foreach (System.Data.DataRow row in rows)
                        {
                            PayStep item = GetObjectFromColumnValues(row);
                            key = PaySteps.Insert(transaction, item, m_iTableID);
                            // Hashtable.Add throws if two inserts return the same key, and that
                            // fails the save.
                            m_oKeysForNewlySavedRows.Add(key, row);
                        }
                }
                catch
                {
                    // Records the failure for the caller, then rethrows the exception unchanged.
                    this.EncounteredErrorDuringSave = true;
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies each inserted key into column 0 of its row before base.AcceptChanges, so the key
        /// change is accepted together with the insert and the row ends Unchanged rather than
        /// Modified.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (int id in m_oKeysForNewlySavedRows.Keys)
            {
                DataRow row = (DataRow)m_oKeysForNewlySavedRows[id];
                row[0] = id; // updata key, to keep a subsequent Save() from doing Update instead of Insert
            }
            this.Dirty = false;
            // Emptied so a later AcceptChanges cannot rewrite rows from an earlier save.
            m_oKeysForNewlySavedRows.Clear();
            base.AcceptChanges();
        }

        #endregion Public Methods 

        #region Private Methods (8) 

        #region GetColumnValuesFromObject/GetObjectFromColumnValues

        /// <summary>
        /// Turns the step's Months into the NullableDecimal that the grid column holds, leaving it
        /// Null when Months is null; the values follow the column indexes 0 to 3.
        /// </summary>
        private object[] GetColumnValuesFromObject(PayStepX item)
        {
            NullableDecimal months = NullableDecimal.Null;
            if (!item.Months.IsNull) months.Decimal = item.Months.ID;

            object[] values = new object[4];
            values[0] = item.StepID;
            values[1] = item.Order;
            values[2] = item.Step;
            values[3] = months;

            return values;
        }

        /// <summary>
        /// Reverses the conversion: Months starts as NullableInt.Null and takes the cell's value
        /// only when the cell is not Null. StepID is not copied, because Save passes existing keys
        /// separately and inserts receive new ones.
        /// </summary>
        private PayStep GetObjectFromColumnValues(DataRow row)
        {
            PayStep item = new PayStep();
            item.Order      = (int)  row[1];
            item.Step       = (string) row[2];

            NullableDecimal months = (NullableDecimal)row[3];
            item.Months = NullableInt.Null;
            if (!months.IsNull) item.Months.ID = months.Int;

            return item;
        }

        #endregion

        /// <summary>
        /// Moves the current row up by exchanging its Order value with the row above it in the
        /// bound view. Nothing happens at the first position or when no currency manager is bound.
        /// Example: if the rows at Orders 2 and 3 are selected on the second, they end with Orders
        /// 3 and 2.
        /// </summary>
        private void btnUp_Click(object sender, System.EventArgs e)
        {
            if (this.CurrencyManager != null)
            {
                // Commits any open cell edit before rows are read and changed.
                this.EndCurrentEdit();

                DataRow prevRow = null;
                DataRow currentRow = this.CurrentRow;
                DataView dv = (DataView)this.CurrencyManager.List;
                if (dv != null)
                {
                    if (this.CurrencyManager.Position > 0)
                    {
                        prevRow = dv[this.CurrencyManager.Position - 1].Row;
                        if ((currentRow != null) && (prevRow != null))
                        {
                            // swap Order column values

                            int Swap = (int)prevRow[1];
                            prevRow[1] = this.CurrentRow[1];
                            currentRow[1] = Swap;
                            // The moved row is made current again because its position in the
                            // sorted view has changed.
                            this.CurrentRow = currentRow;
                            // A move changes cells without a BeganEdit, so the grid is marked
                            // dirty here.
                            MaybeRaiseDirty();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors btnUp_Click: it swaps Order with the next row in the view and does nothing at
        /// the last position, where Position equals Count - 1.
        /// </summary>
        private void btnDown_Click(object sender, System.EventArgs e)
        {
            if (this.CurrencyManager != null)
            {
                this.EndCurrentEdit();

                DataRow nextRow = null;
                DataRow currentRow = this.CurrentRow; // DataRowView DataRow
                DataView dv = (DataView)this.CurrencyManager.List;
                if (dv != null)
                {
                    if (this.CurrencyManager.Position < (this.CurrencyManager.Count - 1))
                    {
                        nextRow = dv[this.CurrencyManager.Position + 1].Row;
                        if ((currentRow != null) && (nextRow != null))
                        {
                            // swap Order column values

                            int Swap = (int)nextRow[1];
                            nextRow[1] = CurrentRow[1];
                            currentRow[1] = Swap;
                            this.CurrentRow = currentRow;
                            MaybeRaiseDirty();
                        }
                    }
                }
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.pnlHost.SuspendLayout();
            this.pnlReadOnly.SuspendLayout();
            this.pnlGridROContainer.SuspendLayout();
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
            // dataGrid1
            // 
            this.dataGrid1.AccessibleName = "DataGrid";
            this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            this.dataGrid1.Size = new System.Drawing.Size(344, 296);
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "";
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            // 
            // pnlReadOnly
            // 
            this.pnlReadOnly.Size = new System.Drawing.Size(344, 296);
            // 
            // pnlGridROContainer
            // 
            this.pnlGridROContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlGridROContainer.Size = new System.Drawing.Size(344, 296);
            // 
            // btnUp
            // 
            this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDown.Location = new System.Drawing.Point(352, 96);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(96, 24);
            this.btnDown.TabIndex = 9;
            this.btnDown.Text = "Move &Down";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // ctlPaySteps
            // 
            this.Caption = "";
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pnlHost);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Name = "ctlPaySteps";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.pnlHost.ResumeLayout(false);
            this.pnlReadOnly.ResumeLayout(false);
            this.pnlGridROContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
		#endregion Private Methods 

        #endregion Methods 

    }
}
