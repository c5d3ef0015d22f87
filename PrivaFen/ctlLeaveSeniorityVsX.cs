/*
 * A WinForms user control that shows one plan's leave accrual rates in a grid. Each leave type
 * gets a column, and each row is a seniority step: a single row, one row per month, or one row per
 * year, as chosen by three radio buttons. Init must run first to store the Global and prepare the
 * shared rate form. Requery then picks the view from stored data and calls RefreshGrid, which
 * loads rates and builds per-column linked cells. Cell edits raise DirtyRaised once; Save rewrites
 * each dirty column as runs of equal cells inside the caller's transaction, and AcceptChanges
 * clears the dirty flags afterwards.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using QuaroTo;
using WellaRia;
using PrisaTia;
using WelleFen;
using SelriVel;
using System.Data;


namespace PrivaFen
{
    /// <summary>
    /// Defines ctlLeaveSeniorityVsX user control [NO INHERITANCE]
    /// </summary>
    public class ctlLeaveSeniorityVsX : System.Windows.Forms.UserControl
    {
        // Data
        enum SeniorityViewEnum { Fixed = 1, Years, Months };
        /// <summary>
        /// Plan whose rates are shown and saved; Requery sets it, and RefreshGrid and Save read it.
        /// </summary>
        int m_iPlanID;
        private PrisaTia.ctlAxGrid ctlGrid;
        private GroupBox fmChange;
        private RadioButton radYears;
        private RadioButton radFixed;
        private RadioButton radMonths;
        /// <summary>
        /// View the grid was last built for. SeniorityViewChanged compares the radios with it to
        /// detect a real change, and restores it when a change is refused.
        /// </summary>
        SeniorityViewEnum m_iLastView;
        private System.Windows.Forms.Label lblTip;
        private Panel panel1;

        /// <summary>
        /// Raised by RaiseDirty only on the move from clean to dirty, so listeners get at most one
        /// call until the flag is cleared again.
        /// </summary>
        public event EventHandler DirtyRaised;
        Global m_oGlobal;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Cleared by Requery, RefreshGrid and AcceptChanges, and set by RaiseDirty; while it is
        /// true Save writes and view changes are refused.
        /// </summary>
        private bool m_fDirty = false;
        /// <summary>
        /// One form shared by every column style through col.Init; Init prepares it and Dispose
        /// releases it.
        /// </summary>
        private frmLeaveRateWhen m_oRateForm = new frmLeaveRateWhen();

        /// <summary>
        /// Constructor
        /// </summary>
        public ctlLeaveSeniorityVsX()
        {
            // The designer leaves radMonths checked, so the last view starts as Months until
            // Requery chooses the real one.
            InitializeComponent();
            m_iLastView = SeniorityView;
            ctlGrid.AllowNew = false;
            ctlGrid.AllowDelete = false;
        }

        // Raise Dirty
        private void RaiseDirty(object sender, System.EventArgs e)
        {
            // Adapter that lets the column styles' BeganEdit event reach RaiseDirty.
            RaiseDirty();
        }

        // Raise Dirty
        private void RaiseDirty()
        {
            // If not yet dirty
            if (!m_fDirty)
            {
                // Dirty
                m_fDirty = true;

                // If handled
                if (DirtyRaised != null)
                {
                    // Raise
                    DirtyRaised(this, new System.EventArgs());
                }
            }
        }

        // Dirty
        public bool Dirty
        {
            // Setting the flag directly, even to true, does not raise DirtyRaised.
            set
            {
                // Set
                m_fDirty = value;
            }
            get
            {
                // Get
                return m_fDirty;
            }
        }

        // Init
        public void Init(Global global)
        {
            // Validate
            Debug.AssertIfNull(global, "global");

            // Supporting
            m_oGlobal = global;
            // The connection is open only while the rate form initialises. Init must precede
            // Requery, because RefreshGrid opens its connections through m_oGlobal.
            using (SqlConnection cxn = m_oGlobal.OpenConnection())
            {
                m_oRateForm.Init(cxn, false);
            }
        }

        // Requery
        public void Requery(int planID)
        {
            // Supporting
            int iMaxMonth = -1;

            // Set plan
            m_iPlanID = planID;

            // Set Data
            m_fDirty = false;

            // Max start month 0 or less means nothing is stored beyond the starting rate, so Fixed
            // is chosen. Otherwise Months is chosen if the stored rates need month detail, and
            // Years if they do not.
            bool requiresMonthView = false;

            using (SqlConnection cxn = m_oGlobal.OpenConnection())
            {
                iMaxMonth = LeaveRates.GetMaxStartMonth(cxn, m_iPlanID);
                requiresMonthView = LeaveRates.RequiresMonthView(cxn, m_iPlanID);
            }

            // Setting SeniorityView detaches the radio handlers, so no confirmation runs here and
            // the grid is rebuilt by the explicit RefreshGrid below.
            if (iMaxMonth <= 0)
            {
                SeniorityView = SeniorityViewEnum.Fixed;
            }
            else if (requiresMonthView)
            {
                SeniorityView = SeniorityViewEnum.Months;
            }
            else
            {
                SeniorityView = SeniorityViewEnum.Years;
            }

            // Refresh
            RefreshGrid();
        }

        // Dispose
        protected override void Dispose(bool disposing)
        {
            // If disposing
            if (disposing)
            {
                // Supporting
                if (m_oRateForm != null)
                {
                    // Releases the rate form created with the field, which the column styles
                    // share.
                    m_oRateForm.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Call base
            try
            {
                // Any exception from the base disposal is caught and discarded.
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        // Initialize Component
        private void InitializeComponent()
        {
            this.ctlGrid = new PrisaTia.ctlAxGrid();
            this.fmChange = new System.Windows.Forms.GroupBox();
            this.radMonths = new System.Windows.Forms.RadioButton();
            this.radYears = new System.Windows.Forms.RadioButton();
            this.radFixed = new System.Windows.Forms.RadioButton();
            this.lblTip = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fmChange.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlGrid
            // 
            this.ctlGrid.AllowDelete = false;
            this.ctlGrid.AllowNew = false;
            this.ctlGrid.AllowSorting = false;
            this.ctlGrid.AlternatingBackColor = System.Drawing.Color.Honeydew;
            this.ctlGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlGrid.Caption = "label1";
            this.ctlGrid.ColumnHeadersVisible = true;
            this.ctlGrid.Location = new System.Drawing.Point(0, 112);
            this.ctlGrid.Name = "ctlGrid";
            this.ctlGrid.PermissionDenied = false;
            this.ctlGrid.ReadOnly = false;
            this.ctlGrid.RowHeaderBase = -1;
            this.ctlGrid.RowHeaderColumnIndex = 1;
            this.ctlGrid.RowHeaderRightAlign = true;
            this.ctlGrid.RowHeadersVisible = true;
            this.ctlGrid.RowHeaderWidth = 60;
            this.ctlGrid.Size = new System.Drawing.Size(816, 248);
            this.ctlGrid.TabIndex = 6;
            // 
            // fmChange
            // 
            this.fmChange.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.radMonths,
            this.radYears,
            this.radFixed});
            this.fmChange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.fmChange.Name = "fmChange";
            this.fmChange.Size = new System.Drawing.Size(488, 104);
            this.fmChange.TabIndex = 7;
            this.fmChange.TabStop = false;
            this.fmChange.Text = "For this plan, should accrual rates increase with seniority?";
            // 
            // radMonths
            // 
            this.radMonths.Checked = true;
            this.radMonths.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radMonths.Location = new System.Drawing.Point(8, 24);
            this.radMonths.Name = "radMonths";
            this.radMonths.Size = new System.Drawing.Size(464, 21);
            this.radMonths.TabIndex = 1;
            this.radMonths.TabStop = true;
            this.radMonths.Text = "Yes. Increase rates with seniority. Show rates for each month of seniority.";
            this.radMonths.CheckedChanged += new System.EventHandler(this.SeniorityViewChanged);
            // 
            // radYears
            // 
            this.radYears.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radYears.Location = new System.Drawing.Point(8, 48);
            this.radYears.Name = "radYears";
            this.radYears.Size = new System.Drawing.Size(464, 21);
            this.radYears.TabIndex = 0;
            this.radYears.Text = "Yes. Increase rates with seniority. Show rates for each year of seniority.";
            this.radYears.CheckedChanged += new System.EventHandler(this.SeniorityViewChanged);
            // 
            // radFixed
            // 
            this.radFixed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radFixed.Location = new System.Drawing.Point(8, 72);
            this.radFixed.Name = "radFixed";
            this.radFixed.Size = new System.Drawing.Size(464, 21);
            this.radFixed.TabIndex = 2;
            this.radFixed.Text = "No. Do not increase rates with seniority.";
            this.radFixed.CheckedChanged += new System.EventHandler(this.SeniorityViewChanged);
            // 
            // lblTip
            // 
            this.lblTip.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblTip.Location = new System.Drawing.Point(8, 320);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(222, 16);
            this.lblTip.TabIndex = 8;
            this.lblTip.Text = "To change accrual, click a cell above.";
            this.lblTip.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(496, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(8, 144);
            this.panel1.TabIndex = 9;
            // 
            // ctlLeaveSeniorityVsX
            // 
            this.AutoScroll = true;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblTip,
            this.fmChange,
            this.ctlGrid,
            this.panel1});
            this.Name = "ctlLeaveSeniorityVsX";
            this.Size = new System.Drawing.Size(816, 360);
            this.fmChange.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        // Save
        public void Save(SqlTransaction transaction)
        {
            // Supporting
            Int32 iMonth;
            // Set once a run has been opened in the current column, so the first row only opens a
            // run and writes nothing.
            bool fValuePresent;

            // If dirty
            if (m_fDirty)
            {
                // Each column
                for (int iColumn = 3; iColumn < ctlGrid.Columns.Count; iColumn++)
                {
                    // Get
                    DataGridSecondsPeriodIDColumnStyle col =
                        (DataGridSecondsPeriodIDColumnStyle)ctlGrid.ColumnStyles[
                            iColumn - 3];

                    // If dirty
                    if (col.Dirty)
                    {
                        // Supporting
                        iMonth = 0;
                        // Starting at -1 makes row 0 count as a change for any non-negative
                        // Seconds.
                        int iLastSeconds = -1;
                        int iLastPeriodID = -1;

                        // Limits carried by the run being built; they are written when that run
                        // closes.
                        WellaRia.LeavePeriodEnum leaveperiodLast = 0;
                        int iLimitDay = 1, iLimitMonth = 1, iLimitMaxSeconds = int.MaxValue;

                        // Each dirty column has its stored rates cleared and then re-inserted run
                        // by run.
                        fValuePresent = false;
                        SecondsPeriodID spID = null;
                        // Clear existing data
                        LeaveRates.Clear(transaction,
                            m_iPlanID, col.TypeID);

                        // Traverse all rows for the current column
                        for (int iRow = 0; iRow < ctlGrid.Rows.Count; iRow++)
                        {
                            // Get Value
                            spID = (SecondsPeriodID)ctlGrid.Rows[iRow][iColumn];

                            // If changed
                            if (spID.Seconds != iLastSeconds || 
                                (spID.Seconds | iLastSeconds) != 0 && spID.PeriodID != iLastPeriodID)
                            {
                                // If last value is not zero
                                if (fValuePresent)
                                {
                                    // Determine flags
                                    int nMonthsOfService = GetMonthFromRowIndex(iRow) - 1;
                                    // Worked example in the Years view: row 0 is 0, rows 1–4 are
                                    // A, rows 5–50 are B. At row 1 the zero run closes with no
                                    // insert and iMonth becomes 12. At row 5 the stop is 60 − 1 =
                                    // 59, and A is inserted for months 12–59. The flags and
                                    // IneligibleMonths come from spID, the first cell of the next
                                    // run, while seconds, period and limits come from the run
                                    // being closed.
                                    LeaveRateFlagEnum flags = 0;
                                    if (!spID.CommonSettings.ApplyFTE)
                                        flags |= LeaveRateFlagEnum.DontApplyFTE;
                                    if (spID.CommonSettings.ProrateFirst)
                                        flags |= LeaveRateFlagEnum.ProrateFirstPeriod;
                                    if (spID.CommonSettings.ProrateMiddle)
                                        flags |= LeaveRateFlagEnum.ProrateMiddlePeriods;
                                    if (spID.CommonSettings.ProrateLast)
                                        flags |= LeaveRateFlagEnum.ProrateLastPeriod;

                                    // INSERT
                                    if(iLastSeconds>0)
                                        LeaveRates.Insert(
                                            transaction,
                                            m_iPlanID,
                                            col.TypeID,
                                            iMonth,
                                            nMonthsOfService,
                                            iLastSeconds,
                                            iLastPeriodID,
                                            spID.CommonSettings.IneligibleMonths,
                                            flags,
                                            leaveperiodLast,
                                            iLimitMonth,
                                            iLimitDay,
                                            iLimitMaxSeconds);
                                }

                                // Opens a new run from this cell. A run changes only when Seconds
                                // differ, or when PeriodID differs while either Seconds is
                                // nonzero; other differences in limits do not split a run.
                                fValuePresent = true;
                                iLastSeconds = spID.Seconds;
                                iLastPeriodID = spID.PeriodID;
                                leaveperiodLast = spID.LimitPeriod;
                                iLimitMaxSeconds = spID.LimitMaxSeconds;
                                iLimitDay = spID.LimitDay;
                                iLimitMonth = spID.LimitMonth;

                                // Set Month
                                iMonth = GetMonthFromRowIndex(iRow);
                            }
                        }

                        // If last value is not zero
                        if (fValuePresent && iLastSeconds > 0)
                        {
                            // Determine flags
                            LeaveRateFlagEnum flags = 0;
                            // The last run is open-ended, so it is stored with stop month
                            // int.MaxValue, which GetRowIndexFromMonth passes through unchanged on
                            // load. Its flags come from the column's settings rather than from a
                            // cell.
                            if (!col.CommonSettings.ApplyFTE)
                                flags |= LeaveRateFlagEnum.DontApplyFTE;
                            if (col.CommonSettings.ProrateFirst)
                                flags |= LeaveRateFlagEnum.ProrateFirstPeriod;
                            if (col.CommonSettings.ProrateMiddle)
                                flags |= LeaveRateFlagEnum.ProrateMiddlePeriods;
                            if (col.CommonSettings.ProrateLast)
                                flags |= LeaveRateFlagEnum.ProrateLastPeriod;

                            // INSERT
                            LeaveRates.Insert(
                                transaction, m_iPlanID,
                                col.TypeID, iMonth, int.MaxValue, iLastSeconds, iLastPeriodID,
                                col.CommonSettings.IneligibleMonths,
                                flags, leaveperiodLast, iLimitMonth, iLimitDay, iLimitMaxSeconds);
                        }
                    }
                }
            }
        }

        // Accepst changes
        public void AcceptChanges()
        {
            // Each column
            foreach (DataGridColumnStyle c in ctlGrid.ColumnStyles)
            {
                // Set
                ((DataGridSecondsPeriodIDColumnStyle)c).Dirty = false;
            }

            // Set data
            m_fDirty = false;
        }

        // Type IDs; with allRated (the plan's FTE changed) also every type that has a rate
        public int[] GetTypeIDs(bool allRated)
        {
            // Supporting
            ArrayList arrIDs = new ArrayList();

            // Each column style
            foreach (DataGridColumnStyle col in ctlGrid.ColumnStyles)
            {
                // Cast
                DataGridSecondsPeriodIDColumnStyle typeCol =
                    (DataGridSecondsPeriodIDColumnStyle)col;

                // With allRated, a column also counts if any row holds Seconds above zero, found
                // by the style's MappingName; this scans every row of every column.
                bool fRated = false;
                if (allRated)
                    foreach (DataRow row in ctlGrid.Rows)
                        fRated |= ((SecondsPeriodID)row[typeCol.MappingName]).Seconds > 0;

                // If dirty or rated - notify revisions
                if (typeCol.Dirty || fRated)
                {
                    // Add
                    arrIDs.Add(typeCol.TypeID);
                }
            }

            // Done
            return (int[])arrIDs.ToArray(typeof(int));
        }

        // Refresh grid
        private void RefreshGrid()
        {
            // Based on plan type
            string strUnits;
            // Row counts per view: Fixed has 1 row, Months has 612 rows for months 0–611, and
            // Years has 51 rows for years 0–50.
            int rows;
            // The view is read from the radio buttons, not from m_iLastView.
            switch (SeniorityView)
            {
                case SeniorityViewEnum.Fixed:
                    ctlGrid.RowHeadersVisible = false;
                    strUnits = "";
                    rows = 1;
                    break;
                case SeniorityViewEnum.Months:
                    ctlGrid.RowHeadersVisible = true;
                    strUnits = "Month";
                    rows = 612;
                    break;
                case SeniorityViewEnum.Years:
                    ctlGrid.RowHeadersVisible = true;
                    strUnits = "Year";
                    rows = 51;
                    break;
                default:
                    // Throw
                    throw new System.ApplicationException(
                        "Invalid SeniorityView " + SeniorityView.ToString());
            }

            // Set caption
            ctlGrid.Caption = "Accrual Rates" +
                (strUnits.Length == 0 ? "" :
                    ", " + strUnits + "s of Seniority Versus Type of Leave");

            // Start layout
            SuspendLayout();
            // Layout stays suspended for the whole rebuild and resumes in the finally block even
            // if loading throws.
            try
            {
                // Supporting
                DataGridSecondsPeriodIDColumnStyle col;
                int iRow;

                LeaveTypeSelect[] arrTypes;
                LeaveRate[][] arrRates;
                // One connection loads the leave types and then each type's rates. arrRates[i]
                // matches arrTypes[i], which becomes grid column i + 3.
                using (SqlConnection cxn = m_oGlobal.OpenConnection())
                {
                    // Get types
                    arrTypes = LeaveTypes.List(cxn);

                    // Supporting
                    arrRates = new LeaveRate[arrTypes.Length][];
                    int i = 0;
                    foreach (LeaveTypeX type in arrTypes)
                    {
                        // Fill from database
                        arrRates[i] = LeaveRates.List(cxn, m_iPlanID, type.TypeID);
                        i++;
                    }
                }

                // Supporting
                IneligibleMonthsProrate[] arrYearOptions;
                // Used only to measure the row header width; it is disposed in the inner finally
                // block.
                Graphics gfx = ctlGrid.DataGrid.CreateGraphics();
                try
                {
                    // Clear current columns
                    ctlGrid.Clear();

                    // Add Columns
                    ctlGrid.Columns.Add("Row#", typeof(int)); // Handle
                    ctlGrid.Columns.Add("Row Label", typeof(string));
                    ctlGrid.Columns.Add("Month", typeof(int));

                    // Set row header label
                    ctlGrid.RowHeaderColumnIndex = 1;

                    // Measure 
                    ctlGrid.RowHeaderWidth =
                        (int)gfx.MeasureString("123 (Year 123)", ctlGrid.DataGrid.Font).Width + // Units
                        16; // Checkbox

                    // Add Dynamic Style
                    arrYearOptions = new IneligibleMonthsProrate[arrTypes.Length];
                    // One IneligibleMonthsProrate per type goes both to the column style and to
                    // every cell created for that column.
                    int n = 0;
                    foreach (LeaveTypeX type in arrTypes)
                    {
                        // Must be fixed
                        int iMinWidth = 240;

                        // Add
                        arrYearOptions[n] = new IneligibleMonthsProrate();
                        arrYearOptions[n].TypeID = type.TypeID;
                        col = new DataGridSecondsPeriodIDColumnStyle(((LeaveType)type).Type, iMinWidth, type.TypeID, arrYearOptions[n]);
                        col.Init(m_oRateForm, m_oGlobal);
                        // Editing any cell in this column marks the control dirty.
                        col.BeganEdit += new EventHandler(this.RaiseDirty);
                        ctlGrid.AddColumnAndStyle(col, typeof(SecondsPeriodID), false);
                        n++;
                    }

                    // Create values box
                    SecondsPeriodID[] arrValues = new SecondsPeriodID[arrTypes.Length];

                    // Create last values box - used for linked list
                    SecondsPeriodID[] arrLastValues = new SecondsPeriodID[arrTypes.Length];

                    // Create data array
                    object[] arrRow = new object[arrTypes.Length + 3];

                    // Each row
                    for (iRow = 0; iRow < rows; iRow++)
                    {
                        // String
                        string strRowDesc = iRow.ToString();

                        // If has multiplier
                        if (SeniorityView == SeniorityViewEnum.Years)
                        {
                            // Description
                            if (iRow == 1)
                            {
                                // Add prefix
                                strRowDesc = "Year " + strRowDesc;
                            }
                        }
                        else // Month
                        {
                            // Description
                            if (iRow == 1)
                            {
                                // Add prefix
                                strRowDesc = "Month " + strRowDesc;
                            }
                            else if (iRow > 1 && iRow % 12 == 0)
                            {
                                // Add contextual prefix
                                strRowDesc = "(Year " + (iRow / 12).ToString() + ") " + strRowDesc;
                            }
                        }

                        // Set data row values
                        arrRow[0] = iRow; // Handle
                        // Row 0 is labelled "Start", or "All" when the single Fixed row is shown.
                        // Other rows are numbered: row 1 is prefixed with "Year" or "Month", and
                        // in the month view every twelfth row adds its year, for example "(Year 2)
                        // 24".
                        if (iRow == 0)
                        {
                            // Depends on fixed
                            if (SeniorityView != SeniorityViewEnum.Fixed)
                            {
                                arrRow[1] = "Start";
                            }
                            else
                            {
                                arrRow[1] = "All";
                            }
                        }
                        else
                        {
                            arrRow[1] = strRowDesc;
                        }
                        // The Month column holds the seniority month of the row; for example, row
                        // 3 in the Years view holds 36.
                        arrRow[2] = GetMonthFromRowIndex(iRow);

                        // Each column
                        for (int iColumn = 0; iColumn < arrTypes.Length; iColumn++)
                        {
                            // Create default value
                            arrValues[iColumn] = new SecondsPeriodID(arrYearOptions[iColumn]);
                            // Every cell starts with zero seconds and the fixed default PeriodID;
                            // stored rates overwrite these below.
                            arrValues[iColumn].Seconds = 0;
                            arrValues[iColumn].PeriodID = 22530;

                            // Add to data array
                            arrRow[iColumn + 3] = arrValues[iColumn];

                            // If last value set
                            arrValues[iColumn].Previous = arrLastValues[iColumn];
                            // Cells in a column form a doubly linked list in row order.
                            // DoesDataNeedMonthView walks it, and the skipped-rate branch below
                            // reads Previous.
                            if (arrLastValues[iColumn] != null)
                                arrLastValues[iColumn].Next = arrValues[iColumn];

                            // Set last value box
                            arrLastValues[iColumn] = arrValues[iColumn];
                        }

                        // Add data
                        ctlGrid.Rows.Add(arrRow);
                    }

                    // Each type
                    for (int iColumn = 0; iColumn < arrTypes.Length; iColumn++)
                    {
                        // Copy
                        LeaveRate[] vals = arrRates[iColumn];

                        // Continue if data
                        if (vals.Length > 0)
                        {
                            // If fixed
                            if (SeniorityView == SeniorityViewEnum.Fixed)
                            {
                                // Fix
                                if (GetRowIndexFromMonth(vals[0].StartMonth) == 0)
                                {
                                    // The Fixed view shows only the first rate, and only if it
                                    // starts at month 0; otherwise the column stays at its
                                    // defaults.
                                    vals = new LeaveRate[1];
                                    vals[0] = arrRates[iColumn][0];
                                }
                                else
                                {
                                    // Lose
                                    vals = new LeaveRate[0];
                                }
                            }

                            // Each value
                            foreach (LeaveRate val in vals)
                            {
                                // The Years view places only rates that start on a whole year. For
                                // example, a rate with start 12 and stop 59 fills rows 1–4, while
                                // in the Months view it fills rows 12–59.
                                if (SeniorityView != SeniorityViewEnum.Years || val.StartMonth % 12 == 0)
                                {
                                    iRow = GetRowIndexFromMonth(val.StartMonth);
                                    // A start row beyond the grid is skipped; the fill loop below
                                    // then does not run either.
                                    if (iRow < ctlGrid.Rows.Count)
                                    {
                                        var value = (SecondsPeriodID)ctlGrid.Rows[iRow][iColumn + 3];
                                        value.Seconds = val.Seconds;
                                        value.PeriodID = val.PeriodID;
                                        value.LimitDay = val.LimitDay;
                                        value.LimitMaxSeconds = val.LimitMaxSeconds;
                                        value.LimitMonth = val.LimitMonth;
                                        value.LimitPeriod = val.LimitPeriod;
                                        value.CommonSettings.IneligibleMonths = val.IneligibleMonths;
                                        value.CommonSettings.ApplyFTE = (val.Flags & WellaRia.LeaveRateFlagEnum.DontApplyFTE) == 0;
                                        value.CommonSettings.ProrateFirst = (val.Flags & WellaRia.LeaveRateFlagEnum.ProrateFirstPeriod) != 0;
                                        value.CommonSettings.ProrateMiddle = (val.Flags & WellaRia.LeaveRateFlagEnum.ProrateMiddlePeriods) != 0;
                                        value.CommonSettings.ProrateLast = (val.Flags & WellaRia.LeaveRateFlagEnum.ProrateLastPeriod) != 0;

                                        // First
                                        iRow++;
                                    }

                                    // Get end
                                    int iEnd = GetRowIndexFromMonth(val.StopMonth);
                                    // A stop of int.MaxValue fills to the last row.
                                    for (; iRow <= iEnd && iRow < ctlGrid.Rows.Count; iRow++)
                                    {
                                        var value = (SecondsPeriodID)ctlGrid.Rows[iRow][iColumn + 3];
                                        value.Seconds = val.Seconds;
                                        value.PeriodID = val.PeriodID;
                                        value.LimitDay = val.LimitDay;
                                        value.LimitMaxSeconds = val.LimitMaxSeconds;
                                        value.LimitMonth = val.LimitMonth;
                                        value.LimitPeriod = val.LimitPeriod;
                                        value.CommonSettings.IneligibleMonths = val.IneligibleMonths;
                                        value.CommonSettings.ApplyFTE = (val.Flags & WellaRia.LeaveRateFlagEnum.DontApplyFTE) == 0;
                                        value.CommonSettings.ProrateFirst = (val.Flags & WellaRia.LeaveRateFlagEnum.ProrateFirstPeriod) != 0;
                                        value.CommonSettings.ProrateMiddle = (val.Flags & WellaRia.LeaveRateFlagEnum.ProrateMiddlePeriods) != 0;
                                        value.CommonSettings.ProrateLast = (val.Flags & WellaRia.LeaveRateFlagEnum.ProrateLastPeriod) != 0;
                                    }
                                }
                                else
                                {
                                    // Rows after the skipped rate's start row take the value of the row before
                                    for (iRow = GetRowIndexFromMonth(val.StartMonth) + 1; iRow <= GetRowIndexFromMonth(val.StopMonth) && iRow < ctlGrid.Rows.Count; iRow++)
                                    {
                                        // Example in the Years view: a rate with start 18 and stop
                                        // 29 gives rows 2 to 2, so row 2 copies row 1 and the
                                        // mid-year increase is dropped.
                                        var value = (SecondsPeriodID)ctlGrid.Rows[iRow][iColumn + 3];
                                        value.Previous.CopyTo(value);
                                    }
                                }
                            }
                        }
                    }

                    // Bind grid
                    ctlGrid.Bind();

                }
                finally
                {
                    // Released even if building the rows throws.
                    gfx.Dispose();
                }
            }
            finally
            {
                // End layout
                ResumeLayout();
            }

            // Set data
            m_fDirty = false;
        }

        // Rowindex
        private int GetRowIndexFromMonth(int month)
        {
            // int.MaxValue is the open-ended stop month and must not be divided. In the Years
            // view, months 12 to 23 all map to row 1.
            if (month == int.MaxValue)
                return month;
            return (SeniorityView == SeniorityViewEnum.Years ? month / 12 : month);
        }

        // Rowindex
        private int GetMonthFromRowIndex(int rowIndex)
        {
            // Inverse of GetRowIndexFromMonth; for example, row 4 in the Years view is month 48.
            return (SeniorityView == SeniorityViewEnum.Years ? rowIndex * 12 : rowIndex);
        }

        // Seniority View
        /// <summary>
        /// SeniorityView
        /// </summary>
        private SeniorityViewEnum SeniorityView
        {
            get
            {
                // The radios are the source of the view; if none is checked, the view reads as
                // Fixed.
                if (radYears.Checked)
                    return SeniorityViewEnum.Years;
                else if (radMonths.Checked)
                    return SeniorityViewEnum.Months;
                else
                    return SeniorityViewEnum.Fixed;
            }
            set
            {
                // Handlers are detached so that setting the view in code does not run
                // SeniorityViewChanged, with its prompts and rebuild. The setter does not rebuild
                // the grid itself.
                var handler = new EventHandler(this.SeniorityViewChanged);
                radFixed.CheckedChanged -= handler;
                radMonths.CheckedChanged -= handler;
                radYears.CheckedChanged -= handler;
                radFixed.Checked = value == SeniorityViewEnum.Fixed;
                radMonths.Checked = value == SeniorityViewEnum.Months;
                radYears.Checked = value == SeniorityViewEnum.Years;
                radFixed.CheckedChanged += handler;
                radMonths.CheckedChanged += handler;
                radYears.CheckedChanged += handler;
                // Keeps the comparison baseline in step with the radios, so the reattached
                // handlers see no change.
                m_iLastView = value;
                lblTip.Visible = radFixed.Checked;
            }
        }

        // Is fixed
        private bool IsDataNotFixed()
        {
            // Supporting
            bool fFixed = true;

            // Each column
            for (int iColumn = 3; fFixed && iColumn < ctlGrid.Columns.Count; iColumn++)
            {
                // Check values
                SecondsPeriodID last = null;
                // Returns true once any type column has a row that differs from its first row by
                // SecondsPeriodID.Equals; the single Fixed row always gives false.
                foreach (DataRow row in ctlGrid.Rows)
                {
                    // If last is null
                    if (last == null)
                    {
                        // Capture
                        last = (SecondsPeriodID)row[iColumn];
                    }
                    else
                    {
                        // Supporting
                        SecondsPeriodID value =
                            (SecondsPeriodID)row[iColumn];
                        // The first difference ends both loops.
                        fFixed = value.Equals(last);
                        if (!fFixed)
                            break;
                    }
                }
            }

            // Done
            return !fFixed;
        }

        // Needs month view
        private bool DoesDataNeedMonthView()
        {
            // Supporting
            bool fNeedMonthView = false;

            // Each column
            for (int iColumn = 3; !fNeedMonthView && iColumn < ctlGrid.Columns.Count; iColumn++)
            {
                // Get value
                var value = (SecondsPeriodID)ctlGrid.Rows[0][iColumn];

                // Each nodevalue
                var nv = value.Next;
                // index is the row of nv. The check runs before RefreshGrid, so the grid still
                // holds the previous view's rows; a Fixed grid has one row and never needs the
                // month view.
                int index = 1;
                if (nv != null)
                    for (; nv != null && !fNeedMonthView; nv = nv.Next)
                    {
                        // If not equals
                        if (!nv.Equals(nv.Previous))
                        {
                            // A change at a row that is not a multiple of 12 needs month detail: a
                            // change at row 18 gives true, and one at row 24 does not.
                            fNeedMonthView = index % 12 != 0;
                        }
                        index++;
                    }
            }

            // Done
            return fNeedMonthView;
        }

        // Seniority view changed
        private void SeniorityViewChanged(object sender, System.EventArgs e)
        {
            // Supporting
            bool fWhen = false;

            // If change
            if (SeniorityView != m_iLastView)
            {
                // Defaults to Yes, so switches that need no confirmation, such as any switch to
                // Months, go ahead.
                DialogResult res = DialogResult.Yes;

                // Check for error
                if (m_fDirty)
                {
                    // Alert
                    MessageBox.Show(this, "You cannot change the view until you save your changes.", "Cannot Change View", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Refused while edits are unsaved; the reset below puts the radios back.
                    res = DialogResult.No;
                }
                else if (SeniorityView == SeniorityViewEnum.Fixed)
                {
                    // Fixed
                    if (IsDataNotFixed())
                    {
                        // Ask
                        res = MessageBox.Show(this,
                            "Are you sure that you do not want to increase rates with seniority?",
                            "Use Fixed Accrual Rates?", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);
                        // A confirmed lossy switch also marks the control dirty, so the owner is
                        // told that the rebuilt grid differs from what was loaded.
                        fWhen = res == DialogResult.Yes;
                    }
                }
                else if (SeniorityView == SeniorityViewEnum.Years)
                {
                    // Years
                    if (DoesDataNeedMonthView())
                    {
                        // Ask
                        res = MessageBox.Show(this,
                            "Switching to a year view will drop mid-year rate increases. Are you sure that you want to switch to a year view?",
                                "Lose Mid-Year Rate Increases?", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning);
                        // Confirming here drops mid-year changes, because RefreshGrid keeps only
                        // whole-year start rows in the Years view.
                        fWhen = res == DialogResult.Yes;
                    }
                }

                // If yes
                if (res == DialogResult.Yes)
                {
                    // Change
                    m_iLastView = SeniorityView;
                    // RefreshGrid reloads from the database and clears m_fDirty. RaiseDirty must
                    // follow it, or the flag would be cleared again straight away.
                    RefreshGrid();

                    // If when
                    if (fWhen)
                    {
                        // Dirty
                        RaiseDirty();
                    }
                }
                else
                {
                    // Reset
                    SeniorityView = m_iLastView;
                }

                // Impact
                lblTip.Visible = radFixed.Checked;
            }
        }
    }
}
