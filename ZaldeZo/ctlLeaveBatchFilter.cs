/*
 * Filter bar that picks an employee plus a week or payroll period, and raises Requery when they
 * change. Employee, period and refresh actions all go through MyRequery. It first raises
 * SaveRequested so a subscriber can cancel, then enables the filter controls. Next, RefreshDate
 * snaps the ending date to the end of the chosen period, and finally Requery is raised. Start and
 * Stop hold the period bounds from the last lookup, and m_fDirtyDate tells whether the ending date
 * still needs snapping. Init must run before any requery, because period lookups open connections
 * through the Global it stores.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using SelriVel;

namespace ZaldeZo
{
	public class ctlLeaveBatchFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel pnlFilter;
		private System.Windows.Forms.Button btnPeriodLeft;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpEnding;
		private System.Windows.Forms.ComboBox cboPeriod;
        private Button btnEmployeeNext;
        private Button btnEmployeePrev;
		private ctlSelectPerson ctlEmployeeID;
		private System.Windows.Forms.Button btnPeriodRight;
		private System.Windows.Forms.Button btnRefresh;

        #region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts true so the first RefreshDate snaps the ending date, and it is cleared only once
        /// a snap or lookup has set the date.
        /// </summary>
        private bool m_fDirtyDate = true;       // Set true after we change the Ending date...
       
        public ctlLeaveBatchFilter()
        {
            InitializeComponent();
            // The handler is kept in a field so Init can detach and reattach the same delegate
            // around its own change of the period selection.
            m_oRequeryHandler = new EventHandler(MyRequery);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.btnPeriodRight = new System.Windows.Forms.Button();
            this.btnPeriodLeft = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpEnding = new System.Windows.Forms.DateTimePicker();
            this.cboPeriod = new System.Windows.Forms.ComboBox();
            this.btnEmployeeNext = new System.Windows.Forms.Button();
            this.btnEmployeePrev = new System.Windows.Forms.Button();
            this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.btnPeriodRight);
            this.pnlFilter.Controls.Add(this.btnPeriodLeft);
            this.pnlFilter.Controls.Add(this.btnRefresh);
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Controls.Add(this.dtpEnding);
            this.pnlFilter.Controls.Add(this.cboPeriod);
            this.pnlFilter.Controls.Add(this.btnEmployeeNext);
            this.pnlFilter.Controls.Add(this.btnEmployeePrev);
            this.pnlFilter.Controls.Add(this.ctlEmployeeID);
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(704, 28);
            this.pnlFilter.TabIndex = 4;
            // 
            // btnPeriodRight
            // 
            this.btnPeriodRight.Enabled = false;
            this.btnPeriodRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPeriodRight.Location = new System.Drawing.Point(288, 0);
            this.btnPeriodRight.Name = "btnPeriodRight";
            this.btnPeriodRight.Size = new System.Drawing.Size(16, 23);
            this.btnPeriodRight.TabIndex = 47;
            this.btnPeriodRight.Text = ">";
            this.btnPeriodRight.Click += new System.EventHandler(this.btnPeriodRight_Click);
            // 
            // btnPeriodLeft
            // 
            this.btnPeriodLeft.Enabled = false;
            this.btnPeriodLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPeriodLeft.Location = new System.Drawing.Point(184, 0);
            this.btnPeriodLeft.Name = "btnPeriodLeft";
            this.btnPeriodLeft.Size = new System.Drawing.Size(16, 23);
            this.btnPeriodLeft.TabIndex = 46;
            this.btnPeriodLeft.Text = "<";
            this.btnPeriodLeft.Click += new System.EventHandler(this.btnPeriodLeft_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Enabled = false;
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Location = new System.Drawing.Point(312, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(96, 24);
            this.btnRefresh.TabIndex = 30;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.MyRequery);
            // 
            // label2
            // 
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(128, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 23);
            this.label2.TabIndex = 15;
            this.label2.Text = "ending";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtpEnding
            // 
            this.dtpEnding.Enabled = false;
            this.dtpEnding.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEnding.Location = new System.Drawing.Point(200, 0);
            this.dtpEnding.Name = "dtpEnding";
            this.dtpEnding.Size = new System.Drawing.Size(88, 20);
            this.dtpEnding.TabIndex = 25;
            this.dtpEnding.ValueChanged += new System.EventHandler(this.dtpEnding_ValueChanged);
            // 
            // cboPeriod
            // 
            this.cboPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPeriod.Enabled = false;
            this.cboPeriod.Items.AddRange(new object[] {
            "Week",
            "Payroll"});
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Size = new System.Drawing.Size(121, 21);
            this.cboPeriod.TabIndex = 10;
            // 
            // btnEmployeeNext
            // 
            this.btnEmployeeNext.Enabled = false;
            this.btnEmployeeNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEmployeeNext.Location = new System.Drawing.Point(680, 0);
            this.btnEmployeeNext.Name = "btnEmployeeNext";
            this.btnEmployeeNext.Size = new System.Drawing.Size(16, 23);
            this.btnEmployeeNext.TabIndex = 45;
            this.btnEmployeeNext.Text = ">";
            this.btnEmployeeNext.Click += new System.EventHandler(this.btnEmployeeNext_Click);
            // 
            // btnEmployeePrev
            // 
            this.btnEmployeePrev.Enabled = false;
            this.btnEmployeePrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEmployeePrev.Location = new System.Drawing.Point(432, 0);
            this.btnEmployeePrev.Name = "btnEmployeePrev";
            this.btnEmployeePrev.Size = new System.Drawing.Size(16, 23);
            this.btnEmployeePrev.TabIndex = 35;
            this.btnEmployeePrev.Text = "<";
            this.btnEmployeePrev.Click += new System.EventHandler(this.btnEmployeePrev_Click);
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Location = new System.Drawing.Point(448, 0);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.Size = new System.Drawing.Size(232, 21);
            this.ctlEmployeeID.TabIndex = 40;
            this.ctlEmployeeID.RequeriedFirstTime += new System.EventHandler(this.MyRequery);
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.MyRequery);
            // 
            // ctlLeaveBatchFilter
            // 
            this.Controls.Add(this.pnlFilter);
            this.Name = "ctlLeaveBatchFilter";
            this.Size = new System.Drawing.Size(704, 28);
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #endregion

        private void btnEmployeePrev_Click(object sender, EventArgs e)
        {
            if (SaveCancelled())
                return;
            ctlEmployeeID.SelectPreviousActiveEmployee();
            // Changing the employee leaves the date alone, so RefreshDate inside MyRequery only
            // snaps if the date was marked dirty.
            MyRequery();
        }

        private void btnEmployeeNext_Click(object sender, EventArgs e)
        {
            if (SaveCancelled())
                return;
            ctlEmployeeID.SelectNextActiveEmployee();
            MyRequery();
        }

        public event CancelEventHandler SaveRequested;

        private void MyRequery(object sender, EventArgs e)
        {
            // With no employee selected there is nothing to query, so the filter controls stay
            // disabled until the selector has a selection.
            if (ctlEmployeeID.SelectedID.IsNull)
                return;
            m_fDirtyDate = true;
            MyRequery();
        }

        private void MyRequery()
        {
            if (SaveCancelled())
                return;
            // Except for the employee selector, the designer creates every control here disabled,
            // so the first requery that is not cancelled is what enables them.
            foreach (Control c in pnlFilter.Controls)
                c.Enabled = true;    
            RefreshDate();
            if (Requery != null)
                Requery(this, new EventArgs());
        }

        /// <summary>
        /// The buttons that move the employee or the period ask first, so a cancel leaves them
        /// where they were.
        /// </summary>
        private bool SaveCancelled()
        {
            // With no subscriber there is nothing to save, so the action goes ahead.
            if (SaveRequested == null)
                return false;
            CancelEventArgs oCancelArg = new CancelEventArgs();
            SaveRequested(this, oCancelArg);
            return oCancelArg.Cancel;
        }

        public event EventHandler Requery;

		public int EmployeeID
		{
			get
			{
				return ctlEmployeeID.SelectedInt;
			}
		}
        Global m_oGlobal;

        EventHandler m_oRequeryHandler;
        public DateTime Start;
        public DateTime Stop;

		public void Init(Global global)
		{
            m_oGlobal = global;
            // Detaching the handler while the selection is set to Week keeps Init from triggering
            // a requery, and reattaching it lets later user choices requery.
            cboPeriod.SelectedIndexChanged -= m_oRequeryHandler;
		    cboPeriod.SelectedIndex = 0;
            cboPeriod.SelectedIndexChanged += m_oRequeryHandler;

            ctlEmployeeID.Init(global);
            ctlEmployeeID.Requery(NullableInt.Null, SelectPersonOptionEnum.None);
            dtpEnding.Value = DateTime.Today;
		}

        private void btnPeriodLeft_Click(object sender, System.EventArgs e)
        {
            if (SaveCancelled())
                return;
            if (cboPeriod.SelectedIndex == 0) // Weekly
            {
                dtpEnding.Value = dtpEnding.Value.AddDays(-7);
                m_fDirtyDate = true;
            }
            else
            {
                using (SqlConnection oConnection = m_oGlobal.OpenConnection())
                {
                    Company.GetPayrollPeriod(oConnection, dtpEnding.Value, out Start, out Stop);
                    // Stepping to the day before the current period's Start lands inside the
                    // previous period. For example, if the current period begins on the 16th, the
                    // lookup uses the 15th and returns the period ending there.
                    Company.GetPayrollPeriod(oConnection, Start.AddDays(-1), out Start, out Stop);
                }
                dtpEnding.Value = Stop;
                // This is cleared after the assignment because the assignment raises ValueChanged,
                // which marks the date dirty again. Clearing it keeps RefreshDate from replacing
                // the period just fetched.
                m_fDirtyDate = false;
             }
             
            MyRequery();
        }

        private void btnPeriodRight_Click(object sender, System.EventArgs e)
        {
            if (SaveCancelled())
                return;
            if (cboPeriod.SelectedIndex == 0) // Weekly
            {
                dtpEnding.Value = dtpEnding.Value.AddDays(7);
                m_fDirtyDate = true;
            }
            else // Payroll
            {
                RefreshDate();
                // After snapping to the current period's end, one more day falls in the next
                // period. Marking it dirty makes MyRequery's RefreshDate snap to that period's
                // end.
                dtpEnding.Value = dtpEnding.Value.AddDays(1);
                m_fDirtyDate = true;
            }
                
            MyRequery();
        }

        private void RefreshDate()
        {
            if (!m_fDirtyDate)
                return;

            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                if (cboPeriod.SelectedIndex == 0) // Weekly
                    Company.GetWeekContaining(oConnection, dtpEnding.Value, out Start, out Stop);
                else // Payroll
                    Company.GetPayrollPeriod(oConnection, dtpEnding.Value, out Start, out Stop);
                dtpEnding.Value = Stop;
            }
            // This must come after the assignment above, whose ValueChanged sets the flag back to
            // true.
            m_fDirtyDate = false;    
        }

        private void dtpEnding_ValueChanged(object sender, System.EventArgs e)
        {
            // Any edit, including the ones made in code, makes the next RefreshDate look up the
            // period again.
            m_fDirtyDate = true;        
        }
    }
}
