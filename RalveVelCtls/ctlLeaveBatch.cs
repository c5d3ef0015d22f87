/*
 * Edits a grid of employee leave credit entries with the columns leave ID, employee, type,
 * effective date, hours and note, and writes them to the database inside a caller's transaction.
 * The column order set up in the constructor matches the six-element arrays that
 * GetColumnValuesFromObject builds and the numeric index 0 used in Save. The Earned property
 * decides whether the hours column shows values with their stored sign or negated. FillItemFromRow
 * and GetColumnValuesFromObject reverse that negation, so saved values always carry the earned
 * sign. Column style BeganEdit events and row deletion set Dirty and raise ValueChanged.
 * ValidateRow is detached while rows are loaded in code, so loaded rows can skip the employee
 * check.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;
using ZenlaBex;
using SelriVel;

using System.Data.SqlClient;

namespace RalveVelCtls
{
    public class ctlLeaveBatch : PrisaTia.ctlAxGridX
    {
        private DataColumn m_oTypeColumn;
        private DataGridComboColumnStyle m_oTypeColumnStyle;
        private DataGridHoursColumnStyle m_oAdjustmentColumnStyle;
        private DataGridPersonColumnStyle m_oEmployeeColumnStyle;
        private DataColumn m_oEmployeeColumn;
        private DataColumn m_oDateColumn;

        private DataColumn m_oEarnedColumn;
        private DataColumn m_oNoteColumn;
        private LinkLabel lnkToggleEarnedUsed;
        protected Button btnBulk;
        /// <summary>
        /// Set true when an edit begins or rows are added or deleted. Cleared only by Requery and
        /// AcceptChanges.
        /// </summary>
        public bool Dirty = false;
        private EventHandler ValueChangedEvent;
        /// <summary>
        /// True when the hours column shows stored values unchanged. False when it shows them
        /// negated as used leave.
        /// </summary>
        private bool m_fEarned;

        private Global m_oGlobal;

        public ctlLeaveBatch()
        {
            // This call is required by the Windows.Forms Designer.
            components = null;
            InitializeComponent();

            // One handler instance serves every column style, so starting an edit in any cell
            // marks the grid dirty before any value actually changes.
            EventHandler MaybeRaiseDirtyHandler = new EventHandler(MaybeRaiseDirty);
            // Column 0 holds the leave ID. Save reads it by index, and rows that have not been
            // inserted yet hold null or 0 there.
            Columns.Add("LeaveID", typeof(int));
            m_oEmployeeColumnStyle = new DataGridPersonColumnStyle("Employee", "Employee");
            m_oEmployeeColumn = AddColumnAndStyle(m_oEmployeeColumnStyle, 
                typeof(NullableInt), false, NullableInt.Null);
            m_oEmployeeColumnStyle.BeganEdit += MaybeRaiseDirtyHandler;
            
            m_oTypeColumnStyle = new DataGridComboColumnStyle("Type");
            m_oTypeColumn = AddColumnAndStyle(m_oTypeColumnStyle, typeof(int), false);
            m_oTypeColumnStyle.BeganEdit += MaybeRaiseDirtyHandler;

            DataGridDateTimeColumnStyle oDateColumnStyle = new DataGridDateTimeColumnStyle("Effective", false);
            m_oDateColumn = AddColumnAndStyle(oDateColumnStyle, typeof(DateTime), false, DateTime.Today);
            oDateColumnStyle.BeganEdit += MaybeRaiseDirtyHandler;
            
            m_oAdjustmentColumnStyle = new DataGridHoursColumnStyle("Earned Hrs");
            m_oEarnedColumn = AddColumnAndStyle(m_oAdjustmentColumnStyle, typeof(int), false, 0);
            m_oAdjustmentColumnStyle.BeganEdit += MaybeRaiseDirtyHandler;

            m_fEarned = true;

            DataGridTextBoxColumnStyle oNoteColumnStyle = new DataGridTextBoxColumnStyle("Note");
            m_oNoteColumn = AddColumnAndStyle(oNoteColumnStyle, typeof(string), false, "");
            oNoteColumnStyle.MaxLength = Int32.MaxValue;
            oNoteColumnStyle.BeganEdit += MaybeRaiseDirtyHandler;

            //This use of handlers for keeping track of dirty state
            //is pretty much a hack, because I should use a grid in a
            //detail which would handle state
            Table.RowChanging += new DataRowChangeEventHandler(SetDefaults);
            // RowDeleted is routed to the dirty handler because a deletion never starts a cell
            // edit.
            Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
        }

        private System.ComponentModel.Container components;

        [ReadOnly(true), Browsable(false)]
        public bool Earned
        {
            set
            {
                if (value != m_fEarned)
                {
                    // Added, modified and unchanged rows are all negated. Deleted rows are left
                    // alone, since Save reads only their leave ID.
                    DataRow[] rows = Table.Select("", "", DataViewRowState.Added);
                    foreach (DataRow row in rows)
                    {
                        row[m_oEarnedColumn] = -(int)row[m_oEarnedColumn];
                    }
                    rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
                    foreach (DataRow row in rows)
                    {
                        row[m_oEarnedColumn] = -(int)row[m_oEarnedColumn];
                    }
                    rows = Table.Select("", "", DataViewRowState.Unchanged);
                    foreach (DataRow row in rows)
                    {
                        // Negating an unchanged row would mark it modified. AcceptChanges puts it
                        // back to unchanged, so Save does not update a row just because the view
                        // was switched. A value of 7200 becomes -7200 and the row stays unchanged.
                        row[m_oEarnedColumn] = -(int)row[m_oEarnedColumn];
                        row.AcceptChanges();
                    }
                    m_oAdjustmentColumnStyle.HeaderText = (value) ? "Earned Hrs" : "Used Hrs";
                    m_fEarned = value;
                    this.Refresh();
                    lnkToggleEarnedUsed.Text = @"Click here to switch to " +
                            ((m_fEarned) ? "used" : "earned") + @" leave.";
                }
            }
            get
            {
                return m_fEarned;
            }
        }

        /// <summary>
        /// Each new row's values become the column defaults, so the next new row starts as a copy
        /// of the last one entered.
        /// </summary>
        private void SetDefaults(object sender, DataRowChangeEventArgs e)
        {
            //Set the defaults to the row just editied if an add has
            //occured.  This will allow the user to add several 
            //leave entires.
            if (e.Action == DataRowAction.Add)
            {
                for (int i = 0; i < e.Row.ItemArray.Length; i++)
                {
                    Columns[i].DefaultValue = e.Row.ItemArray[i];
                }
            }
        }

        public event EventHandler ValueChanged
        {
            add
            {
                // Handlers are added and removed while holding a lock on the control itself.
                lock (this)
                {
                    ValueChangedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    ValueChangedEvent -= value;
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
        /// Dirty is set before handlers run, so they already see it as true.
        /// </summary>
        private void MaybeRaiseDirty()
        {
            Dirty = true;
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, new EventArgs());
            }
        }

        [ReadOnly(true), Browsable(false)]
        public int DefaultTypeID
        {
            // Only sets the type column's default for new rows. Nothing here reads it back.
            set { m_oTypeColumn.DefaultValue = value; }
        }

        /// <summary>
        /// Loads the leave types into the type combo and makes the first one the default. If no
        /// types exist, the default is left unset. Setting Earned last flips the signs of any
        /// existing rows whenever the user setting differs from the current mode.
        /// </summary>
        public void Init(Global global, SelectPersonOptionEnum employeeColumnOptionMask)
        {
            m_oGlobal = global;
            
            LeaveTypeX[] rLeaveTypes;
            using(SqlConnection oConn=m_oGlobal.OpenConnection())
            {
                rLeaveTypes=LeaveTypes.List(oConn);
            }
            m_oEmployeeColumnStyle.Init(m_oGlobal, employeeColumnOptionMask);
            
            foreach (LeaveTypeX oLeaveType in rLeaveTypes)
                m_oTypeColumnStyle.AddItem(oLeaveType.Type, oLeaveType.TypeID);

            if (rLeaveTypes.Length > 0)
                DefaultTypeID = rLeaveTypes[0].TypeID;

            Earned = m_oGlobal.UserSettings.LeaveBatchEarned;
        }

        /// <summary>
        /// secondsArray is indexed by type first and then by employee. The method adds one row per
        /// employee per type, grouped by employee. For 2 employees and 3 types it adds 6 rows, and
        /// the first employee's 3 rows come first.
        /// </summary>
        private void MyAddItems(string[] idArray, int[][] secondsArray, 
            int[] typeIDs, DateTime effective, string note)
        {
            // ValidateRow is removed during the loop and attached again afterwards, so these rows
            // are not checked for an employee.
            Table.RowChanging -= ValidateRow;
            for (int empCount = 0; empCount<idArray.Length; empCount++)
            {
                string id = idArray[empCount];
                for (int typeCount = 0; typeCount<typeIDs.Length; typeCount++)
                {
                    int seconds = secondsArray[typeCount][empCount];
                    int typeID = typeIDs[typeCount];
                    Rows.Add(new object[] { null, id, typeID,
                        effective, seconds, note }); 
                }
            }
            Table.RowChanging += ValidateRow;
        }

        /// <summary>
        /// An exception thrown from RowChanging aborts the add or change, so a row without an
        /// employee never reaches the table.
        /// </summary>
        private void ValidateRow(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
            {
                NullableInt oID = (NullableInt)e.Row[m_oEmployeeColumn,
                    DataRowVersion.Proposed];
                if (oID.IsNull)
                    throw new FriendlyException("An employee must be selected.");
            }
            if (e.Action == DataRowAction.Add)
                m_oDateColumn.DefaultValue = e.Row[m_oDateColumn];
        }

        private void lnkToggleEarnedUsed_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Earned = !Earned;
        }

        public void Save(SqlTransaction transaction)
        {
            // Commits any cell still being edited, so its value is included in the row states
            // selected below.
            EndCurrentEdit();
            EmployeeLeaveEarned oEmployeeLeaveEarned = new EmployeeLeaveEarned();

            DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
            foreach (DataRow row in rows)
            {
                // A deleted row's values are only reachable through the Original version, which is
                // why the leave ID is read that way.
                int iLeaveID = (int)row[0, DataRowVersion.Original];
                EmployeeLeaves.DeleteLeaveEarned(transaction, iLeaveID);
            }

            // Tracks the row being written when a failure happens so the error message can point
            // to it. Failures while deleting happen before this point and propagate unchanged.
            DataRow rowClosure = null;
            try
            {        
                //Modified.
                rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
                foreach (DataRow row in rows)
                {
                    rowClosure = row;
                    // A single item object is reused for every row. FillItemFromRow overwrites all
                    // five of its fields each time.
                    FillItemFromRow(oEmployeeLeaveEarned, row);
                    oEmployeeLeaveEarned.Update(transaction, (int)row[0]);
                }
                        
                //Added.
                rows=Table.Select("", "", DataViewRowState.Added);
                foreach (DataRow row in rows)
                {
                    rowClosure = row;
                    FillItemFromRow(oEmployeeLeaveEarned, row);
                    // Added rows with a zero credit are skipped. A saved row receives its new
                    // leave ID in column 0.
                    if(oEmployeeLeaveEarned.CreditSeconds!=0)
                        row[0]=oEmployeeLeaveEarned.Insert(transaction);
                }
            }
            catch (Exception e)
            {
                // SQL errors propagate as they are. Any other error is wrapped with the details
                // gathered below.
                if (e is SqlException)
                    throw e;

                string sMessage = "A problem occured while saving the leave entries.";
                if (rowClosure != null)
                {
                    // Each detail is added inside its own try block, so if one detail fails the
                    // message still keeps the others and the original exception stays the inner
                    // exception.
                    try 
                    {
                        CurrentRow = rowClosure;
                        sMessage+=" Update or delete the currently selected row and "
                            +"save again.";
                    }
                    catch{}

                    try
                    {
                        NullableInt employeeID = (NullableInt)rowClosure[m_oEmployeeColumn];
                        sMessage+=" Employee="
                        +m_oEmployeeColumnStyle.GetPersonFromPersonID(employeeID)
                        +".";
                    }
                    catch{}
                    
                    try
                    {
                        string values = "";
                        foreach (DataColumn c in Table.Columns)
                        {
                            object o = rowClosure[c];
                            if (values.Length > 0) values += ",";
                            if (o != null) values += o.ToString();
                        }
                        sMessage+=" Values="+values+".";
                    }
                    catch{}
                }

                throw new ApplicationException(sMessage, e);
            }
        }

        public override void AcceptChanges()
        {
            // Dirty is cleared only after the base has committed the row states.
            base.AcceptChanges ();
            Dirty = false;
        }

        public void FillItemFromRow(EmployeeLeaveEarned item, DataRow row)
        {
            item.EmployeeID=((NullableInt)row[m_oEmployeeColumn]).ID;
            item.TypeID=(int)row[m_oTypeColumn];
            item.Effective=(DateTime)row[m_oDateColumn];
            item.CreditSeconds=(int)row[m_oEarnedColumn];
            item.Note=(string)row[m_oNoteColumn];
            // In used mode the grid shows the negation of the stored value, so it is negated back
            // here. A grid value of 3600 is saved as -3600.
            if (!m_fEarned) item.CreditSeconds=-item.CreditSeconds;

        }

        /// <summary>
        /// Builds the reverse of FillItemFromRow, with the values in the same order as the table
        /// columns. The sign is flipped for used mode.
        /// </summary>
        public object[] GetColumnValuesFromObject(int leaveID, EmployeeLeaveEarned item)
        {
            object[] o=new object[6];
            o[0]=leaveID;
            o[1]=NullableInt.Int(item.EmployeeID);
            o[2]=item.TypeID;
            o[3]=item.Effective;
            o[4]=(m_fEarned)?item.CreditSeconds:-item.CreditSeconds;
            o[5]=item.Note;
            return o;
        }


        /// <summary>
        /// The rows are loaded while ValidateRow is detached and the grid is unbound. A null array
        /// adds no rows. Dirty is cleared at the end because loading is not a user edit.
        /// </summary>
        public void Requery(EmployeeLeaveEarnedX[] entries)
        {
            Table.RowChanging -= ValidateRow;
            Unbind();
            if (entries != null)
            {
                foreach (EmployeeLeaveEarnedX item in entries)
                {
                Table.Rows.Add(GetColumnValuesFromObject(item.LeaveID, item));
                }
            }
            Bind();

            Table.RowChanging += ValidateRow;
            Dirty = false;
        }







        #region Dispose***********************************************
        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing )
                if(components != null)
                    components.Dispose();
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
            this.lnkToggleEarnedUsed = new System.Windows.Forms.LinkLabel();
            this.btnBulk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Text = "Delete Leave";
            // 
            // btnAdd
            // 
            this.btnAdd.Text = "&Add Leave";
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(160, 16);
            // 
            // lnkToggleEarnedUsed
            // 
            this.lnkToggleEarnedUsed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkToggleEarnedUsed.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.lnkToggleEarnedUsed.Location = new System.Drawing.Point(152, 0);
            this.lnkToggleEarnedUsed.Name = "lnkToggleEarnedUsed";
            this.lnkToggleEarnedUsed.Size = new System.Drawing.Size(192, 16);
            this.lnkToggleEarnedUsed.TabIndex = 9;
            this.lnkToggleEarnedUsed.TabStop = true;
            this.lnkToggleEarnedUsed.Text = "Click here to switch to used leave.";
            this.lnkToggleEarnedUsed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lnkToggleEarnedUsed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkToggleEarnedUsed_LinkClicked);
            // 
            // btnBulk
            // 
            this.btnBulk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBulk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBulk.Location = new System.Drawing.Point(352, 80);
            this.btnBulk.Name = "btnBulk";
            this.btnBulk.Size = new System.Drawing.Size(96, 24);
            this.btnBulk.TabIndex = 311;
            this.btnBulk.Text = "&Bulk Insert...";
            this.btnBulk.Click += new System.EventHandler(this.btnBulk_Click);
            // 
            // ctlLeaveBatch
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnBulk,
                                                                          this.lnkToggleEarnedUsed,
                                                                          this.panel1,
                                                                          this.btnDelete,
                                                                          this.btnAdd,
                                                                          this.dataGrid1,
                                                                          this.lblTitle});
            this.Name = "ctlLeaveBatch";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region SaveRequested*************
        /// <summary>
        /// Raised by the bulk insert button before its dialog opens. A handler can stop the bulk
        /// insert by setting Cancel.
        /// </summary>
        private CancelEventHandler SaveRequestedEvent;
        public event CancelEventHandler SaveRequested
        {
            add
            {
                lock (this)
                {
                    SaveRequestedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    SaveRequestedEvent -= value;
                }
            }
        }
        #endregion

        private void btnBulk_Click(object sender, System.EventArgs e)
        {
            CancelEventArgs oArgs = new CancelEventArgs(false);
            if (SaveRequestedEvent != null)
            {
                SaveRequestedEvent(this, oArgs);
            }
            if (oArgs.Cancel) return;

            using (frmLeaveBulkInsert dlg = new frmLeaveBulkInsert())
            {
                dlg.ShowDialog(this, m_oGlobal);
                // For the snow day choice, one item is reused and only its employee ID changes for
                // each row. Leave ID 0 stays in place until Save inserts the row.
                if (dlg.SnowDay)
                {
                    EmployeeLeaveEarned item = new EmployeeLeaveEarnedX();
                    item.CreditSeconds = dlg.Credit;
                    item.Effective = dlg.Effective;
                    item.Note = dlg.Note;
                    item.TypeID = dlg.TypeID;

                    foreach (IntInt ii in dlg.Employees)
                    {
                        item.EmployeeID=ii.X;
                        object[] o=GetColumnValuesFromObject(0, item);
                        Table.Rows.Add(o);
                    }
                    // Rows added from code never start a cell edit, so the dirty flag is raised
                    // explicitly.
                    MaybeRaiseDirty();
                }
                else if (dlg.Hourly)
                {
                    // In hourly mode each credit from the dialog becomes its own row, with its
                    // sign adjusted for the current view.
                    foreach (EmployeeLeaveEarned item in dlg.Credits)
                    {
                        object[] o=GetColumnValuesFromObject(0, item);
                        Rows.Add(o);
                    }
                    MaybeRaiseDirty();
                }
            }
        }
    }
}
