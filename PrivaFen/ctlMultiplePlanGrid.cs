/*
 * Edits one employee's accrual plan assignments as grid rows, each holding an item ID, a plan, a
 * start date, an optional stop date and an FTE multiplier. Init stores the employee and connection
 * string and fills the plan combo. The Requery overloads then load rows, and Save writes the row
 * changes inside the caller's transaction. Edits, deletions and the Add and Delete buttons raise
 * DirtyRaised once, until a Requery or Reset clears Dirty. A RowChanging handler rejects rows
 * without a plan before they enter the table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
	public class ctlMultiplePlanGrid : ctlAxGridX
	{
        #region Eventsz, Dcls
        public event EventHandler DirtyRaised;

        /// <summary>
        /// These indexes must match the order of the columns added in the constructor: ItemID
        /// first, then the plan, start, stop and FTE columns.
        /// </summary>
        private const int COL_ID = 0;
        private const int COL_PLANID = 1;
        private const int COL_START = 2;
        private const int COL_STOP = 3;
        private const int COL_FTE = 4;

        public bool Dirty = false;
        private int m_iEmployeeID;
        private DataGridComboColumnStyle oPlanColumnStyle;
        private string m_tConnectionString;

        /// <summary>
        /// When set, Save recalculates the employee's leave even if no row was added, changed or
        /// deleted.
        /// </summary>
        public bool ForceRecalc = false;

        #endregion

        public ctlMultiplePlanGrid() : base()
        {
            //
            // Required designer variable.
            //
            components = null;

            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
            EventHandler DirtyRaiser = new EventHandler(MaybeRaiseDirty);

            // ItemID is added as a plain column with no style, so the plan combo is the first
            // column style added; RequeryPlans depends on this when it reads ColumnStyles[0].
            Columns.Add("ItemID", typeof(int));
            oPlanColumnStyle = new DataGridComboColumnStyle("Accrual Plan");
            oPlanColumnStyle.NullText = "<Unspecified>";
            AddColumnAndStyle(oPlanColumnStyle, typeof(object), true);
            oPlanColumnStyle.BeganEdit += DirtyRaiser;

            DataGridDateTimeColumnStyle oStartColumnStyle = new DataGridDateTimeColumnStyle("Start Date", false);
            oStartColumnStyle.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            oStartColumnStyle.BeganEdit += DirtyRaiser;
            // New rows start on today's date. The stop date defaults to an empty NullableDate,
            // shown as "To Be Determined". The FTE defaults to 1, within a range of 0 to 1 with
            // four decimals.
            AddColumnAndStyle(oStartColumnStyle, typeof(DateTime), false, DateTime.Today);

            DataGridDateTimeColumnStyle oStopColumnStyle = new DataGridDateTimeColumnStyle("Stop Date", true);
            oStopColumnStyle.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            oStopColumnStyle.NullText = "To Be Determined";
            oStopColumnStyle.BeganEdit += DirtyRaiser;
            AddColumnAndStyle(oStopColumnStyle, typeof(NullableDate), true, new NullableDate());

            DataGridNUDColumnStyle oFTEItem = new DataGridNUDColumnStyle("FTE", "FTE / Multiplier");
            oFTEItem.Minimum = 0;
            oFTEItem.Maximum = 1;
            oFTEItem.DecimalPlaces = 4;
            oFTEItem.BeganEdit += DirtyRaiser;
            AddColumnAndStyle(oFTEItem, typeof(decimal), false, 1);

            Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
            // RowChanging runs before a row is committed, so the exception thrown in CheckChange
            // stops the add or edit.
            Table.RowChanging += new DataRowChangeEventHandler(CheckChange);


        }

        #region Privs
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Counts the rows that are not deleted. For example, 3 original rows plus 1 added row
        /// minus 1 deleted row gives 3.
        /// </summary>
        public int RowCount
        {
            get
            {
                int iRows;
                iRows = GetChanges(DataViewRowState.OriginalRows).Length;
                iRows += GetChanges(DataViewRowState.Added).Length;
                iRows -= GetChanges(DataViewRowState.Deleted).Length;
                return iRows;
            }
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void CheckChange(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				// The proposed version is checked because the row's current values have not yet
				// been replaced when RowChanging fires.
				if (DBNull.Value.Equals(e.Row[COL_PLANID, DataRowVersion.Proposed]))
				{
					throw new FriendlyException("You must select a paid leave accrual plan.");
				}
			}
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
        /// The event fires only when Dirty changes from false to true. It fires before the flag is
        /// set, so handlers still see Dirty as false.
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
        #endregion
        #region Init Ctl

        /// <summary>
        /// Must run before the grid is used, because Save needs the employee ID and RequeryPlans
        /// needs the connection string.
        /// </summary>
        public void Init(int employeeID, string connectionString)
		{
			m_iEmployeeID = employeeID;
            m_tConnectionString = connectionString;
            RequeryPlans();
		}

		private void RequeryPlans()
		{
			using (SqlConnection oconn = Data.OpenConnection(m_tConnectionString))
			{
                RequeryPlans(oconn);
			}
		}
        /// <summary>
        /// The plan combo is rebuilt from scratch: "&lt;Unspecified&gt;" comes first, then each
        /// plan with its PlanID as the value.
        /// </summary>
        public void RequeryPlans(SqlConnection openConnection)
        {
            LeavePlanX[] oPlans = LeavePlans.List(openConnection);
            oPlanColumnStyle = (DataGridComboColumnStyle)ColumnStyles[0];
            oPlanColumnStyle.Clear();
            oPlanColumnStyle.AddItem("<Unspecified>");
            foreach (LeavePlanX oPlan in oPlans)
            {
                oPlanColumnStyle.AddItem(oPlan.Plan, oPlan.PlanID);
            }
        }
        /// <summary>
        /// Dirty is cleared after the rows are loaded, so loaded data does not count as an unsaved
        /// edit.
        /// </summary>
        public void Requery(EmployeeLeavePlanX[] plans)
		{
			Unbind();
			foreach (EmployeeLeavePlanX plan in plans)
			{
				Rows.Add(GetColumnValuesFromObject(plan));
			}
            Bind();
			Dirty = false;

        }
        public void Requery(EmployeeLeavePlanX oPlan)
        {
            Unbind();
            Rows.Add(GetColumnValuesFromObject(oPlan));
            Bind();
            Dirty = false;
        }
        public void Reset()
		{
			Unbind();
			Bind();
			Dirty = false;
		}

		private object[] GetColumnValuesFromObject(EmployeeLeavePlanX item)
		{
			object[] row = new object[5];
			row[COL_ID] = item.ItemID;
			row[COL_PLANID] = item.PlanID;
			row[COL_START] = item.Start;
			row[COL_STOP] = item.Stop;
			row[COL_FTE] = item.FTE;
			return row;
		}
		#endregion
		#region Save

		/// <summary>
		/// Each row change is applied inside the caller's transaction. iLine records the last step
		/// reached, so any failure is rethrown with "l=" and that number, wrapping the original
		/// exception. EndCurrentEdit runs first so a cell still being edited is included.
		/// Deletions, updates and inserts each set bNeedRecalc when they find rows.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			int iLine = 0;
			
			try
			{
				iLine = 1;
				iLine = 2;
				EndCurrentEdit();
				iLine = 3;
				DataRow[] rows;

				bool bNeedRecalc = false;
				iLine = 4;
				rows = Table.Select("", "", DataViewRowState.Deleted);
				iLine = 5;
				if (rows.Length > 0)
				{
					iLine = 6;
					bNeedRecalc = true;
					iLine = 7;
					foreach (DataRow row in rows)
					{
						iLine = 8;
						// A deleted row's current values can no longer be read, so the item ID
						// comes from the Original version.
						int iItemID = (int)row[COL_ID, DataRowVersion.Original];
						iLine = 9;
						EmployeeLeavePlans.Delete(transaction, iItemID);
					}
				}
				iLine = 10;
				// ModifiedCurrent covers only rows that existed before, so a row added and then
				// edited is handled once, by the insert loop.
				rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
				iLine = 11;
				if (rows.Length > 0)
				{
					iLine = 12;
					bNeedRecalc = true;
					iLine = 13;
					foreach (DataRow row in rows)
					{
						iLine = 14;
						EmployeeLeavePlan oItem = GetItemFromRow(row);
						iLine = 15;
						EmployeeLeavePlans.Update(transaction, oItem, (int)row[COL_ID]);
					}
				}
				iLine = 16;
				rows = Table.Select("", "", DataViewRowState.Added);
				iLine = 17;
				if (rows.Length > 0)
				{
					iLine = 18;
					bNeedRecalc = true;
					iLine = 19;
					foreach (DataRow row in rows)
					{
						iLine = 20;
						EmployeeLeavePlan oItem = GetItemFromRow(row);
						iLine = 21;
						// The new item ID returned by Insert is written back into the row, so
						// later reads of that row see a real ID.
						row[COL_ID] = oItem.Insert(transaction, m_iEmployeeID);
					}
				}
				iLine = 22;
				if (ForceRecalc || bNeedRecalc)
				{
					// DateTime.MinValue is passed as the start, so the recalculation is not
					// limited to recent dates.
					EmployeeLeaves.Recalc(transaction, m_iEmployeeID, DateTime.MinValue);
				}
			}
			catch (Exception e)
			{
				throw new ApplicationException("l=" + iLine.ToString(), e);
			}
		}
		/// <summary>
		/// The item ID is not copied into the item, so callers pass it separately. If any cast
		/// fails, the message lists the plan, start and stop cells, with "null" for empty ones, and
		/// wraps the original exception.
		/// </summary>
		private EmployeeLeavePlan GetItemFromRow(DataRow row)
		{
			EmployeeLeavePlan oItem;
            string tError;
            try
			{
				oItem = new EmployeeLeavePlan();
				oItem.PlanID = (int)row[COL_PLANID];
				oItem.Start = (DateTime)row[COL_START];
				oItem.Stop = (NullableDate)row[COL_STOP];
				oItem.FTE = (decimal)row[COL_FTE];
				return oItem;
			}
			catch (Exception ex)
			{
				tError = "row1=";
				if (row.IsNull(1))
				{
					tError += "null";
				}
				else
				{
					tError += row[1].ToString();
				}
                tError += ". row2=";
                if (row.IsNull(2))
                {
                    tError += "null";
                }
                else
                {
                    tError += row[2].ToString();
                }
                tError += ". row3=";
                if (row.IsNull(3))
                {
                    tError += "null";
                }
                else
                {
                    tError += row[3].ToString();
                }
				throw new ApplicationException(tError, ex);
			}
		}
		/// <summary>
		/// Uses the first row that is not deleted. The caller's itemID receives the row's ID if the
		/// ID cell holds an int, and is marked null otherwise, as for a row that has not been
		/// saved.
		/// </summary>
		public EmployeeLeavePlan GetItemFromFirstRow(NullableInt itemID)
		{
			DataRow row = null;
			foreach (DataRow oRow in Rows)
			{
				if (oRow.RowState != DataRowState.Deleted)
				{
					row = oRow;
					break;
				}
			}
			if (row[COL_ID] is int)
			{
				itemID.ID = (int)row[COL_ID];
			}
			else
			{
				itemID.IsNull = true;
			}
			return GetItemFromRow(row);
		}
		#endregion
		#region Delete Col Width

        /// <summary>
        /// Exposes the Delete button's position so a host can place its own controls next to it.
        /// </summary>
        public int DeleteBottom
        {
            get { return btnDelete.Bottom; }
        }

		public int DeleteLeft
		{
			get{return btnDelete.Left;}
		}

		#endregion

		/// <summary>
		/// The Add and Delete buttons also call MaybeRaiseDirty, so pressing either marks the grid
		/// dirty even before a row changes.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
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
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlMultiplePlanGrid
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlMultiplePlanGrid";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
