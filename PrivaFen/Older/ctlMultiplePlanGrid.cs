/*
 * Edits one employee's leave accrual plan assignments in a grid with four columns: a hidden item
 * ID, a plan combo, a start date and an optional stop date. RequeryPlans fills the combo choices,
 * and Requery loads rows from plan objects. Cell edits, row deletes and the Add and Delete buttons
 * all go through MaybeRaiseDirty, which signals the first change only. RowChanging validation
 * stops rows without a plan, and Save turns deleted, modified and added rows into delete, update
 * and insert calls inside the caller's transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlMultiplePlanGrid.
	/// </summary>
	public class ctlMultiplePlanGrid : ctlAxGridX
	{
        /// <summary>
        /// Raised at most once while Dirty is false; Dirty is cleared again by the single-plan
        /// Requery.
        /// </summary>
        public event EventHandler DirtyRaised;
        public bool Dirty = false;

        /// <summary>
        /// Owner used for every row inserted by Save; it is set only by InitWithOpenConnection.
        /// </summary>
        private int m_iEmployeeID;
        private DataGridComboColumnStyle oPlanColumnStyle;
        /// <summary>
        /// Kept so the parameterless RequeryPlans can open and close it on its own.
        /// </summary>
        private SqlConnection m_oConnection;

        /// <summary>
        /// Initializes a new instance of the ctlMultiplePlanGrid class.
        /// </summary>
        public ctlMultiplePlanGrid()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Column positions are fixed: 0 is ItemID, 1 the plan, 2 the start date and 3 the stop
            // date. GetColumnValuesFromObject, GetItemFromRow, CheckChange and Save all index rows
            // by these numbers.
            this.Columns.Add("ItemID", typeof(int));
            this.oPlanColumnStyle = new DataGridComboColumnStyle("Accrual Plan");
            this.oPlanColumnStyle.NullText = "<Unspecified>";
            this.AddColumnAndStyle(this.oPlanColumnStyle, typeof(object), true);

            // Starting to edit any cell is enough to mark the grid dirty, before any value is
            // committed.
            this.oPlanColumnStyle.BeganEdit += new EventHandler(MaybeRaiseDirty);

            DataGridDateTimeColumnStyle ctl2 = new DataGridDateTimeColumnStyle("Start Date");
            ctl2.Format = DateTimePickerFormat.Short;
            ctl2.BeganEdit += new EventHandler(MaybeRaiseDirty);
            this.AddColumnAndStyle(ctl2, typeof(System.DateTime), false, DateTime.Today);

            DataGridDateTimeColumnStyle ctl3 = new DataGridDateTimeColumnStyle("Stop Date");
            ctl3.Format = DateTimePickerFormat.Short;
            // The check box lets the stop date be left empty, which shows as "To Be Determined".
            ctl3.ShowCheckBox = true;
            ctl3.NullText = "To Be Determined";
            ctl3.BeganEdit += new EventHandler(MaybeRaiseDirty);
            this.AddColumnAndStyle(ctl3, typeof(NullableDate), true, new NullableDate());

            // Deleted rows count as a change just like edits.
            this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(MaybeRaiseDirty);

            // Validates proposed values before a row is added or changed.
            this.Table.RowChanging += new System.Data.DataRowChangeEventHandler(CheckChange);
        }
		
		#region Component Designer generated code
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

        #region Methods: Public Properties

        /// <summary>
        /// Returns the number of rows shown: added, modified and unchanged, not deleted.
        /// </summary>
        public int RowCount
        {
            get
            {
                return this.GetChanges(System.Data.DataViewRowState.CurrentRows).Length;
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

        #endregion

        #region Methods: Private

            /// <summary>
            /// Throwing from RowChanging cancels the add or change, so no row with a DBNull plan ID
            /// reaches GetItemFromRow, whose int cast on column 1 would fail.
            /// </summary>
            private void CheckChange(object sender, System.Data.DataRowChangeEventArgs e)
        {
            if ((e.Action == System.Data.DataRowAction.Add) ||
                (e.Action == System.Data.DataRowAction.Change))
            {

                if (e.Row[1, DataRowVersion.Proposed].Equals(System.DBNull.Value))
                {
                    throw new WelleFen.FriendlyException(
                        "You must select a paid leave accrual plan.");
                }
            }
        }

        private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
        {
            this.MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty(object sender, System.EventArgs e)
        {
            this.MaybeRaiseDirty();
        }


        /// <summary>
        /// The event fires before Dirty is set, so handlers still see Dirty as false. For example,
        /// the first BeganEdit raises DirtyRaised, and later edits or button clicks do nothing
        /// until Dirty is reset.
        /// </summary>
        private void MaybeRaiseDirty()
        {
            if (!Dirty)
            {
                if (DirtyRaised != null)
                {
                    DirtyRaised(this, new System.EventArgs());
                }
                Dirty = true;
            }
        }

        #endregion

        #region Methods: Public

        /// <summary>
        /// The connection must already be open; it is stored for later reloads and is not closed
        /// here.
        /// </summary>
        public void InitWithOpenConnection(int employeeID, System.Data.SqlClient.SqlConnection openConnection)
        {
            m_iEmployeeID = employeeID;
            m_oConnection = openConnection;

            this.RequeryPlans(openConnection);
        }

        /// <summary>
        /// Requires InitWithOpenConnection to have run and the stored connection to be closed,
        /// since SqlConnection.Open throws on an already open connection.
        /// </summary>
        private void RequeryPlans()
        {
            this.m_oConnection.Open();
            try
            {
                this.RequeryPlans(this.m_oConnection);
            }
            finally
            {
                this.m_oConnection.Close();
            }
        }

        /// <summary>
        /// Rebuilds the plan choices: "&lt;Unspecified&gt;" comes first, then one entry per plan,
        /// showing plan.Plan and keyed by PlanID. The style is re-read from ColumnStyles[0] because
        /// ItemID has no style, so the plan style is the first one.
        /// </summary>
        public void RequeryPlans(System.Data.SqlClient.SqlConnection openConnection)
        {
            LeavePlanX[] plans = LeavePlans.List(openConnection);
            this.oPlanColumnStyle = (DataGridComboColumnStyle)this.ColumnStyles[0];
            this.oPlanColumnStyle.Clear();
            this.oPlanColumnStyle.AddItem("<Unspecified>");
            foreach (LeavePlanX plan in plans)
            {
                this.oPlanColumnStyle.AddItem(plan.Plan, plan.PlanID);
            }
        }


        public void Requery(EmployeeLeavePlanSelect[] plans)
        {
            // Rows are added while the grid is unbound, and binding comes back afterwards.
            this.Unbind();
            foreach (EmployeeLeavePlanSelect plan in plans)
            {
                this.Rows.Add(GetColumnValuesFromObject(plan));
            }
            this.Bind();
        }

        /// <summary>
        /// Rebinds without adding any rows.
        /// </summary>
        public void Reset()
        {
            this.Unbind();
            this.Bind();
        }


        // SAVE for add, since that only one row
        public void Requery(EmployeeLeavePlan oPlan, NullableID itemID)
        {
            // This overload leaves ItemID null. When itemID is given, AcceptChanges marks the row
            // Unchanged, and writing the ID then makes it Modified, so Save updates it instead of
            // inserting. For example, itemID 42 leads Save to call Update(transaction, plan, 42);
            // with a null itemID the row stays Added and Save inserts it.
            this.Unbind();
            this.Rows.Add(GetColumnValuesFromObject(oPlan));
            this.Bind(false);
            // Necessary for the "accept changes" inside of delete
            if (!itemID.IsNull)
            {
                this.AcceptChanges();
                this.Rows[0][0] = itemID.ID;
            }
            // Loading is not a user edit, so any dirty state raised while adding the row is
            // cleared.
            this.Dirty = false;
        }


        private object[] GetColumnValuesFromObject(EmployeeLeavePlanSelect item)
        {
            object[] row = new object[4];
            row[0] = item.ItemID;
            row[1] = item.PlanID;
            row[2] = item.Start;
            row[3] = item.Stop;
            return row;
        }

        /// <summary>
        /// Column 0 stays null, marking a record that has not been stored yet.
        /// </summary>
        private object[] GetColumnValuesFromObject(EmployeeLeavePlan item)
        {
            object[] row = new object[4];
            row[1] = item.PlanID;
            row[2] = item.Start;
            row[3] = item.Stop;
            return row;
        }

        // Save must occur after EmployeeLeave
        public void Save(System.Data.SqlClient.SqlTransaction transaction)
        {
            base.EndCurrentEdit();

            int iItemID;
            // Deletes run first, then updates, then inserts. A deleted row's current values cannot
            // be read, so its ItemID comes from the Original version.
            foreach (System.Data.DataRow deleted in this.Table.Select(
                         "", "", System.Data.DataViewRowState.Deleted))
            {
                iItemID = (int)deleted[0, System.Data.DataRowVersion.Original];
                EmployeeLeavePlans.Delete(transaction, iItemID);
            }
            // ModifiedCurrent returns rows changed since the last AcceptChanges; column 0
            // identifies the stored record to update.
            foreach (System.Data.DataRow modified in this.Table.Select(
                "", "", System.Data.DataViewRowState.ModifiedCurrent))
            {
                EmployeeLeavePlan oPlan = this.GetItemFromRow(modified);
                EmployeeLeavePlans.Update(transaction, oPlan, (int)modified[0]);
            }
            // Added rows have no stored ItemID and are inserted under m_iEmployeeID.
            foreach (System.Data.DataRow modified in this.Table.Select(
                "", "", System.Data.DataViewRowState.Added))
            {
                EmployeeLeavePlan oPlan = this.GetItemFromRow(modified);
                oPlan.Insert(transaction, this.m_iEmployeeID);
            }
        }

        /// <summary>
        /// Relies on CheckChange having kept column 1 non-null; column 3 holds a NullableDate,
        /// which may be empty.
        /// </summary>
        private EmployeeLeavePlan GetItemFromRow(System.Data.DataRow row)
        {
            EmployeeLeavePlan emp = new EmployeeLeavePlan();
            emp.PlanID = (int)row[1];
            emp.Start = (DateTime)row[2];
            emp.Stop = (NullableDate)row[3];
            return emp;
        }

        /// <summary>
        /// Takes the first row that is not deleted, writes its ItemID into itemID (or marks itemID
        /// null) and returns its values as a plan.
        /// </summary>
        public EmployeeLeavePlan GetItemFromFirstRow(NullableID itemID)
        {
            System.Data.DataRow oRow = null;
            foreach (System.Data.DataRow oChildRow in this.Rows)
            {
                if (oChildRow.RowState != DataRowState.Deleted)
                {
                    oRow = oChildRow;
                    break;
                }
            }
            // A null or DBNull ID belongs to a row that has not been stored yet.
            if ((oRow[0] == null) || oRow[0].Equals(System.DBNull.Value))
            {
                itemID.IsNull = true;
            }
            else
            {
                itemID.ID = (int)oRow[0];
            }
            return this.GetItemFromRow(oRow);
        }

        /// <summary>
        /// Gives the Delete button's edge within this control.
        /// </summary>
        public int DeleteBottom
        {
            get
            {
                return this.btnDelete.Bottom;
            }
        }

        public int DeleteLeft
        {
            get
            {
                return this.btnDelete.Left;
            }
        }
        #endregion

        #region Designer Generated

        /// <summary>
        /// The Add and Delete button clicks are also wired to MaybeRaiseDirty here.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(352, 32);
            this.btnDelete.Click += new System.EventHandler(this.MaybeRaiseDirty);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(352, 0);
            this.btnAdd.Click += new System.EventHandler(this.MaybeRaiseDirty);
            // 
            // dataGrid1
            // 
            this.dataGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataGrid1.Size = new System.Drawing.Size(344, 296);
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "";
            this.Caption = "";
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnAdd,
                                                                          this.pnlHost});
            this.Name = "ctlMultiplePlanGrid";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
