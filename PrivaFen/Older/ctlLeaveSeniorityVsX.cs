/*
 * Shows and edits a plan's leave accrual rates as a grid: each row is a seniority step and each
 * column is a leave type, and the grid is saved back as month ranges. Init prepares the shared
 * rate-entry form. Requery(planID, connection) stores the connection and must run before the
 * one-argument Requery, which picks a view from the stored rates and calls RefreshGrid.
 * RefreshGrid rebuilds every row from the database and links the cells of each column through
 * Previous and Next. Save collapses each column into runs of equal cells, while the radios, the
 * dirty flag and the last accepted view are shared state guarded by SeniorityViewChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using PrisaTia;
using WelleFen;
using WellaRia;
using System.Data.SqlClient;

namespace PrivaFen {
	public class ctlLeaveSeniorityVsX : System.Windows.Forms.UserControl {
		/// <summary>
		/// Held closed between calls; Requery, RefreshGrid and Init open and close it around their
		/// own queries.
		/// </summary>
		private SqlConnection m_oConnection;
		/// <summary>
		/// Set by Requery and used by Save and RefreshGrid to address the plan's rates.
		/// </summary>
		private int m_iPlanID;

		/// <summary>
		/// Fixed shows one row, Years shows rows 0 to 50 (one per 12 months) and Months shows rows
		/// 0 to 611 (one per month); GetRowIndexFromMonth and GetMonthFromRowIndex convert between
		/// rows and months.
		/// </summary>
		private enum SeniorityViewEnum {
			Fixed = 1,
			Years = 2,
			Months = 3,
		} //enum

		#region event Dirty Raised
		/// <summary>
		/// Listen to the Delegate if this event is raised.
		/// </summary>
		/// <example>
		///		void personWentHome( object sender, EventArgs e ) {}
		///	</example>
		public event System.EventHandler DirtyRaised;
		#endregion

		#region Raise Events
		/// <summary>
		/// EventHandler-shaped adapter, so each column style's BeganEdit can be wired straight to
		/// the dirty logic.
		/// </summary>
		private void RaiseDirty(object sender, EventArgs e) {
			RaiseDirty();
		} //func

		/// <summary>
		/// Raises DirtyRaised only on the change from clean to dirty, so many edits raise it once
		/// until Save, Requery or RefreshGrid clears the flag.
		/// </summary>
		private void RaiseDirty() {
			if (!m_fDirty) {
				m_fDirty = true;
				if (null != DirtyRaised) {
					DirtyRaised( this, new EventArgs() );
				}
			}
		} //func    
		#endregion
	
		#region Designer-generated code
		private PrisaTia.ctlAxGrid ctlGrid;
		private System.Windows.Forms.GroupBox fmChange;
		private System.Windows.Forms.RadioButton radYears;
		private System.Windows.Forms.RadioButton radFixed;
		private System.Windows.Forms.RadioButton radMonths;
		/// <summary>
		/// The last view the user accepted; SeniorityViewChanged compares against it to detect a
		/// real change and restores it when a change is refused.
		/// </summary>
		SeniorityViewEnum m_iLastView;
		private System.Windows.Forms.Label lblTip;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.Container components = null;
		#endregion

		public ctlLeaveSeniorityVsX() {
			InitializeComponent();
			// Reads the designer default, where radMonths starts checked, so the first radio event
			// has a view to compare with.
			m_iLastView = this.SeniorityView;
			// Rows are fixed by the view, because each row index maps to a month.
			this.ctlGrid.AllowNew = false;
			this.ctlGrid.AllowDelete = false;
		} //func

		private bool m_fDirty = false;
		/// <summary>
		/// One form is shared by every leave column style built in RefreshGrid and is disposed with
		/// this control.
		/// </summary>
		private frmLeaveRateWhen m_oRateForm = new frmLeaveRateWhen();

        public bool Dirty
        {
            get { return m_fDirty; }
            set { m_fDirty = value; }
        }

        /// <summary>
        /// Expects a closed connection, opens it only while the rate form loads, and closes it even
        /// if that load throws.
        /// </summary>
        public void Init(SqlConnection closedConnection)
        {
            closedConnection.Open();
            try
            {
                m_oRateForm.Init(closedConnection, false);
            }
            finally { closedConnection.Close(); } //try
        }

        public void Requery(int planID, SqlConnection closedConnection)
        {
            // Stored so that later Requery, RefreshGrid and view changes can reuse it without a
            // connection argument.
            m_oConnection = closedConnection;
            Requery(planID);
        } //func

        public void Requery(int planID)
        {
            int iMaxMonth = -1;
            this.m_iPlanID = planID;
            // Cleared first, because the grid is about to be rebuilt from the database.
            this.m_fDirty = false;
            m_oConnection.Open();
            bool fMonthView;
            try
            {
                iMaxMonth = LeaveRates.GetMaxStartMonth(m_oConnection, m_iPlanID);
                fMonthView = LeaveRates.RequiresMonthView(m_oConnection, m_iPlanID);
            }
            finally { m_oConnection.Close(); }
            // A max start month of 0 or less means no rate starts after month 0, so one Fixed row
            // is enough; otherwise RequiresMonthView chooses Months over Years.
            if (iMaxMonth <= 0)
            {
                this.SeniorityView = SeniorityViewEnum.Fixed;
            }
            else
            {
                if (fMonthView)
                {
                    this.SeniorityView = SeniorityViewEnum.Months;
                }
                else
                {
                    this.SeniorityView = SeniorityViewEnum.Years;
                }//if
            } //if
            // RefreshGrid reads the view back from the radios that the setter above just checked.
            RefreshGrid();
        } //func

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The shared rate form is owned here, so it is disposed with the control.
                if (m_oRateForm != null)
                {
                    m_oRateForm.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            try
            {
                base.Dispose(disposing);
            }
            catch { }
        }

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
            this.ctlGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ctlGrid.Caption = "label1";
            this.ctlGrid.ColumnHeadersVisible = true;
            this.ctlGrid.CurrentRow = null;
            this.ctlGrid.CurrentRowIndex = -1;
            this.ctlGrid.InterceptDeleteKey = null;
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
            this.fmChange.Name = "fmChange";
            this.fmChange.Size = new System.Drawing.Size(488, 104);
            this.fmChange.TabIndex = 7;
            this.fmChange.TabStop = false;
            this.fmChange.Text = "For this plan, should accrual rates increase with seniority?";
            // 
            // radMonths
            // 
            this.radMonths.Checked = true;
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
            this.radYears.Location = new System.Drawing.Point(8, 48);
            this.radYears.Name = "radYears";
            this.radYears.Size = new System.Drawing.Size(464, 21);
            this.radYears.TabIndex = 0;
            this.radYears.Text = "Yes. Increase rates with seniority. Show rates for each year of seniority.";
            this.radYears.CheckedChanged += new System.EventHandler(this.SeniorityViewChanged);
            // 
            // radFixed
            // 
            this.radFixed.Location = new System.Drawing.Point(8, 72);
            this.radFixed.Name = "radFixed";
            this.radFixed.Size = new System.Drawing.Size(464, 21);
            this.radFixed.TabIndex = 2;
            this.radFixed.Text = "No. Do not increase rates with seniority.";
            this.radFixed.CheckedChanged += new System.EventHandler(this.SeniorityViewChanged);
            // 
            // lblTip
            // 
            this.lblTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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

		/// <summary>
		/// Save the grid to the database.
		/// </summary>
		/// <remarks>
		///		This method is public so its transaction can be shared with things
		///		outside this control.
		/// </remarks>
		public void Save( SqlTransaction transaction ) {
			// Does nothing when clean; otherwise it clears the plan's rates inside the caller's
			// transaction and rebuilds them.
			if (m_fDirty) {
				LeaveRates.Clear( transaction, this.m_iPlanID );
				// One random stamp is passed to every InsertPrepare call of this save and then to
				// the final Insert call.
				System.Random r = new Random();
				int iStampID = r.Next( int.MinValue, int.MaxValue );
				bool fDefining;
				// Leave columns start at index 3, after the Row#, Row Label and Month columns
				// added in RefreshGrid.
				for (int iColIndex=3; iColIndex<ctlGrid.Columns.Count; iColIndex++) {
					int iDefiningFromMonth=0;
					// Starting at -1 makes the first row always open a run.
					int iLastSeconds=-1;
					int iLastPeriodID=-1;
					fDefining = false;
					SecondsPeriodID spi = null;
					for (int iRowIndex=0; iRowIndex<ctlGrid.Rows.Count; iRowIndex++) {
						spi = (SecondsPeriodID)ctlGrid.Rows[iRowIndex][iColIndex];
						// && binds tighter than ||, so a run ends when Seconds changes, or when
						// PeriodID changes while Seconds is nonzero; zero-second rows with
						// different periods stay in one run.
						if (spi.Seconds!=iLastSeconds || (spi.Seconds|iLastSeconds)!=0 && spi.PeriodID!=iLastPeriodID) {
							if (fDefining) {
								// The run ends one month before this row; for example, in Years
								// view with a change at row 3, the run covers months 0 to 35.
								int iDefiningToMonth=this.GetMonthFromRowIndex(iRowIndex)-1;
								// Runs with zero seconds are not written, so they leave a gap in
								// the stored ranges.
								if (iLastSeconds>0) {
									LeaveRates.InsertPrepare( transaction, iStampID, this.m_iPlanID,
										spi.TypeID, iDefiningFromMonth, iDefiningToMonth, iLastSeconds, iLastPeriodID );
								} //if
							} //if
							fDefining = true;
							iLastSeconds = spi.Seconds;
							iLastPeriodID = spi.PeriodID;
							iDefiningFromMonth = this.GetMonthFromRowIndex(iRowIndex);
						} //if
					} //for
					// The last run is open-ended and stops at Int32.MaxValue, which
					// GetRowIndexFromMonth maps back to the end of the grid.
					if (fDefining && iLastSeconds>0) {
						LeaveRates.InsertPrepare( transaction, iStampID, this.m_iPlanID,
							spi.TypeID, iDefiningFromMonth, System.Int32.MaxValue, iLastSeconds, iLastPeriodID );
					} //if
				} //for
				LeaveRates.Insert( transaction, iStampID );
				m_fDirty = false;
			} //if
		} //func
		
		/// <summary>
		///		Bind the data to the grid.
		/// </summary>
		private void RefreshGrid() {
			string sName;
			int iRows;
			// Chooses the row count and label word; an enum value outside the three raises
			// ApplicationException.
			switch (this.SeniorityView) {
				case SeniorityViewEnum.Fixed:
					this.ctlGrid.RowHeadersVisible = false;
					sName = "";
					iRows = 1;
					break;
				case SeniorityViewEnum.Months:
					this.ctlGrid.RowHeadersVisible = true;
					sName = "Month";
					iRows = 612;
					break;
				case SeniorityViewEnum.Years:
					this.ctlGrid.RowHeadersVisible = true;
					sName = "Year";
					iRows = 51;
					break;
				default:
					throw new ApplicationException("Invalid SeniorityView " + this.SeniorityView.ToString());
			} //switch
			// For example, Years gives "Accrual Rates, Years of Seniority Versus Type of Leave",
			// while Fixed gives just "Accrual Rates".
			ctlGrid.Caption = "Accrual Rates"
				+ (sName.Length==0?"":", " + sName + "s of Seniority Versus Type of Leave");
			
			this.SuspendLayout();
			this.m_oConnection.Open();
			WellaRia.LeaveTypeX[] oLeaveTypes;
			LeaveRate[][] aaLeaveRates;
			try {
				oLeaveTypes = LeaveTypes.List( m_oConnection, true );
				// One rate array per leave type, in the same order as the grid's leave columns.
				aaLeaveRates = new LeaveRate[oLeaveTypes.Length][];
				int iLeaveIndex=0;
				foreach (LeaveTypeX ol in oLeaveTypes) {
					aaLeaveRates[iLeaveIndex] = LeaveRates.List( m_oConnection, m_iPlanID, ol.TypeID );
					iLeaveIndex++;
				} //foreach
			}
			finally { this.m_oConnection.Close(); } //try

            using (System.Drawing.Graphics g = ctlGrid.DataGrid.CreateGraphics())
            {
                try
                {
                    this.ctlGrid.Clear();
                    this.ctlGrid.Columns.Add("Row#", typeof(int));
                    this.ctlGrid.Columns.Add("Row Label", typeof(string));
                    this.ctlGrid.Columns.Add("Month", typeof(int));
                    this.ctlGrid.RowHeaderColumnIndex = 1;
                    // Header width is measured from a sample label in the grid font, plus 2
                    // pixels.
                    this.ctlGrid.RowHeaderWidth = (int)g.MeasureString("123 ( Year 123 )", this.ctlGrid.DataGrid.Font).Width + 2;
                    foreach (LeaveTypeX lt in oLeaveTypes)
                    {
                        int iWidth = 240;
                        DataGridSecondsPeriodIDColumnStyle cs = new DataGridSecondsPeriodIDColumnStyle(lt.Type, iWidth);
                        cs.Init(m_oRateForm);
                        // Editing a cell is what marks the control dirty.
                        cs.BeganEdit += new System.EventHandler(RaiseDirty);
                        this.ctlGrid.AddColumnAndStyle(cs, typeof(SecondsPeriodID), false);
                    } //foreach
                    SecondsPeriodID[] aoNew = new SecondsPeriodID[oLeaveTypes.Length];
                    // Keeps the previous row's cell for each column, so each new cell can be
                    // linked into its column's chain.
                    SecondsPeriodID[] aoPrevious = new SecondsPeriodID[oLeaveTypes.Length];
                    object[] aoRow = new object[oLeaveTypes.Length + 3];
                    for (int iRowLoop = 0; iRowLoop < iRows; iRowLoop++)
                    {
                        string sLabel = iRowLoop.ToString();
                        if (this.SeniorityView == SeniorityViewEnum.Years)
                        {
                            if (iRowLoop == 1)
                            {
                                sLabel = "Year " + sLabel;
                            }
                        }
                        else
                        {
                            if (iRowLoop == 1)
                            {
                                sLabel = "Month " + sLabel;
                            }
                            else if (iRowLoop > 1 && iRowLoop % 12 == 0)
                            {
                                // Every twelfth month row also names its year, for example row 24
                                // becomes "(Year 2) 24".
                                sLabel = "(Year " + (iRowLoop / 12).ToString() + ") " + sLabel;
                            } //if
                        } //if
                        aoRow[0] = iRowLoop;
                        if (iRowLoop == 0)
                        {
                            if (this.SeniorityView != SeniorityViewEnum.Fixed)
                            {
                                aoRow[1] = "Start";
                            }
                            else
                            {
                                aoRow[1] = "All";
                            } //if
                        }
                        else
                        {
                            aoRow[1] = sLabel;
                        } //if
                        // The Month column stores the month each row stands for, for example 36 on
                        // row 3 in Years view.
                        aoRow[2] = GetMonthFromRowIndex(iRowLoop);
                        for (int iLeaveIndex = 0; iLeaveIndex < oLeaveTypes.Length; iLeaveIndex++)
                        {
                            aoNew[iLeaveIndex] = new SecondsPeriodID();
                            // Each cell starts at zero seconds, so any row that no rate covers
                            // saves as nothing.
                            aoNew[iLeaveIndex].Seconds = 0;
                            aoNew[iLeaveIndex].PeriodID = 257;
                            aoNew[iLeaveIndex].TypeID = oLeaveTypes[iLeaveIndex].TypeID;
                            aoRow[iLeaveIndex + 3] = aoNew[iLeaveIndex];
                            // The Previous and Next links let DoesDataNeedMonthView walk a column
                            // without indexing rows.
                            aoNew[iLeaveIndex].Previous = aoPrevious[iLeaveIndex];
                            if (aoPrevious[iLeaveIndex] != null)
                            {
                                aoPrevious[iLeaveIndex].Next = aoNew[iLeaveIndex];
                            }
                            aoPrevious[iLeaveIndex] = aoNew[iLeaveIndex];
                        } //for
                        ctlGrid.Rows.Add(aoRow);
                    } //for
                    for (int iLeaveIndex = 0; iLeaveIndex < oLeaveTypes.Length; iLeaveIndex++)
                    {
                        LeaveRate[] aoLeaveRate = aaLeaveRates[iLeaveIndex];
                        if (aoLeaveRate.Length > 0)
                        {
                            // In Fixed view, only the first rate is kept, and only when it starts
                            // at row 0; otherwise the single row stays at zero.
                            if (this.SeniorityView == SeniorityViewEnum.Fixed)
                            {
                                if (GetRowIndexFromMonth(aoLeaveRate[0].StartMonth) == 0)
                                {
                                    aoLeaveRate = new LeaveRate[1];
                                    aoLeaveRate[0] = aaLeaveRates[iLeaveIndex][0];
                                }
                                else
                                {
                                    aoLeaveRate = new LeaveRate[0];
                                } //if
                            } //if
                            foreach (LeaveRate lr in aoLeaveRate)
                            {
                                // In Years view, rates that start mid-year are skipped, because no
                                // row matches them.
                                if (SeniorityView != SeniorityViewEnum.Years || (lr.StartMonth % 12) == 0)
                                {
                                    // For example, in Years view a rate from month 24 to month 59
                                    // fills rows 2, 3 and 4, since 59 / 12 truncates to 4.
                                    int iRowIndex = GetRowIndexFromMonth(lr.StartMonth);
                                    if (iRowIndex < ctlGrid.Rows.Count)
                                    {
                                        SecondsPeriodID spi = (SecondsPeriodID)ctlGrid.Rows[iRowIndex][iLeaveIndex + 3];
                                        spi.Seconds = lr.Seconds;
                                        spi.PeriodID = lr.PeriodID;
                                        iRowIndex++;
                                    } //if
                                    int iEnd = GetRowIndexFromMonth(lr.StopMonth);
                                    while (iRowIndex <= iEnd && iRowIndex < ctlGrid.Rows.Count)
                                    {
                                        SecondsPeriodID spi = (SecondsPeriodID)ctlGrid.Rows[iRowIndex][iLeaveIndex + 3];
                                        spi.Seconds = lr.Seconds;
                                        spi.PeriodID = lr.PeriodID;
                                        iRowIndex++;
                                    } //while
                                } //if
                            } //foreach
                        } //if
                    } //for
                    this.ctlGrid.Bind();
                }
                finally
                {
                    g.Dispose();
                    this.ResumeLayout();
                } //try
                // The rebuilt grid matches the database, so it starts clean.
                this.m_fDirty = false;
            } //using
		} //func

		private int GetRowIndexFromMonth(int month) {
			// Int32.MaxValue marks an open-ended stop month and is passed through unchanged, so
			// fill loops run to the last row.
			if (month == Int32.MaxValue) {
				return Int32.MaxValue;
			}
			if (this.SeniorityView == SeniorityViewEnum.Years) {
				// Integer division truncates, for example month 35 gives row 2.
				return month / 12;
			} else {
				return month;
			} //if
		} //func

		/// <summary>
		/// In Fixed and Months views, the row index and the month are the same.
		/// </summary>
		private int GetMonthFromRowIndex(int rowIndex) {
			if (this.SeniorityView == SeniorityViewEnum.Years) {
				return rowIndex * 12;
			} else {
				return rowIndex;
			} //if
		} //func

		private SeniorityViewEnum SeniorityView {
			// If neither Years nor Months is checked, the view is treated as Fixed.
			get {
				if (this.radYears.Checked) {
					return SeniorityViewEnum.Years;
				} else if (this.radMonths.Checked) {
					return SeniorityViewEnum.Months;
				} else {
					return SeniorityViewEnum.Fixed;
				} //if
			}
			set {
				// Handlers are detached while the radios are set, so a change made in code does
				// not prompt the user or rebuild the grid.
				EventHandler evHandler = new EventHandler(SeniorityViewChanged);
				this.radFixed.CheckedChanged -= evHandler;
				this.radMonths.CheckedChanged -= evHandler;
				this.radYears.CheckedChanged -= evHandler;
				this.radFixed.Checked = (value == SeniorityViewEnum.Fixed);
				this.radMonths.Checked = (value == SeniorityViewEnum.Months);
				this.radYears.Checked = (value == SeniorityViewEnum.Years);
				this.radFixed.CheckedChanged += evHandler;
				this.radMonths.CheckedChanged += evHandler;
				this.radYears.CheckedChanged += evHandler;
				this.m_iLastView = value;
				// The tip label is shown only in Fixed view.
				this.lblTip.Visible = this.radFixed.Checked;
			}
		} //prop

		/// <summary>
		/// Returns true when any leave column holds a cell that differs, by SecondsPeriodID.Equals,
		/// from that column's first row.
		/// </summary>
		private bool IsDataNotFixed() {
			//determine if it's really fixed or not
			bool fIsFixed = true;
			for (int iColIndex=3; fIsFixed && iColIndex<ctlGrid.Columns.Count; iColIndex++) {
				SecondsPeriodID spiMaster = null;
				foreach (DataRow dr in ctlGrid.Rows) {
					if (spiMaster==null) {
						spiMaster = (SecondsPeriodID)dr[iColIndex];
					} else {
						SecondsPeriodID spiTest = (SecondsPeriodID)dr[iColIndex];
						fIsFixed = spiTest.Equals( spiMaster );
						if (!fIsFixed) {
							break;
						} //if
					} //if
				} //foreach
			} //for
			return !fIsFixed;
		} //func

		/// <summary>
		/// Walks each column's Next chain from row 0 and returns true when a value changes on a row
		/// whose index is not a multiple of 12; in Months view, a change at row 18 gives 18 % 12 =
		/// 6 and so returns true.
		/// </summary>
		private bool DoesDataNeedMonthView() {
			bool fNeedsMonths = false;
			for (int iColIndex=3; !fNeedsMonths && iColIndex<ctlGrid.Columns.Count; iColIndex++) {
				SecondsPeriodID spiMaster = (SecondsPeriodID)ctlGrid.Rows[0][iColIndex];
				int iRowIndex=1;
				spiMaster = spiMaster.Next;
				while (spiMaster!=null && !fNeedsMonths) {
					if (!spiMaster.Equals( spiMaster.Previous )) {
						fNeedsMonths = (iRowIndex%12) != 0;
					} //if
					iRowIndex++;
					spiMaster = spiMaster.Next;
				} //while
			} //for
			return fNeedsMonths;
		} //func

		private void SeniorityViewChanged(object sender, EventArgs e) {
			// Acts only when the checked radio differs from the last accepted view, so repeated
			// CheckedChanged events for one switch do nothing more.
			if (this.SeniorityView != m_iLastView) {
				bool fRaiseDirty = false;
				DialogResult drChange = DialogResult.Yes;
				// Unsaved edits block any view change, because RefreshGrid would reload the grid
				// from the database and drop them.
				if (this.Dirty) {
					MessageBox.Show(this,"You cannot change the view until you save your changes.",
						"Cannot Change View",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					drChange = DialogResult.No;
				} else if (this.SeniorityView == SeniorityViewEnum.Fixed && IsDataNotFixed()) {
					drChange = MessageBox.Show(this,"Are you sure that you do not want to increase rates with seniority?",
						"Use Fixed Accrual Rates?",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					// Once confirmed, the reduced grid differs from what is stored, so it is
					// marked dirty to be saved.
					fRaiseDirty = drChange == DialogResult.Yes;
				} else if (this.SeniorityView == SeniorityViewEnum.Years && DoesDataNeedMonthView()) {
					drChange = MessageBox.Show(this,"Switching to a year view will drop mid-year rate increases. Are you sure that you want to switch to a year view?",
						"Lose Mid-Year Rate Increases?",MessageBoxButtons.YesNo,MessageBoxIcon.Warning);
					fRaiseDirty = drChange == DialogResult.Yes;
				}
				if (drChange == DialogResult.Yes) {
					m_iLastView = this.SeniorityView;
					// RaiseDirty must follow RefreshGrid, because RefreshGrid clears the dirty
					// flag.
					this.RefreshGrid();
					if (fRaiseDirty) {
						this.RaiseDirty();
					} //if
				} else {
					// The setter restores the old radio without firing this handler again.
					this.SeniorityView = m_iLastView;
				} //if
				this.lblTip.Visible = this.radFixed.Checked;
			} //if
		} //func
	} //class
}
