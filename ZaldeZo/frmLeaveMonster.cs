/*
 * Shows a single MDI child window with four tabs of leave data: available leave, a used-leave
 * summary, a used-leave list and a leave analysis. All four tabs share one employee filter. Init
 * loads the selectors and grids and then marks every tab stale. Each tab's refresh method queries
 * only when its dirty flag is set and its grid is visible. A grid's VisibleChanged event queues
 * its refresh through timer1, so switching to a tab loads it after the UI updates. Print and Help
 * branch on the selected tab, and Closing saves the grid state and the ongoing checkbox to user
 * settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ZaldeZo {
    public class frmLeaveMonster: FormDPI {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.CheckBox chkShowEarned;
        private System.Windows.Forms.Label label2;
        private SelriVel.ctlSelectLeaveType ctlType;
        private SelriVel.ctlSelectDateRange ctlPeriod;
        private System.Windows.Forms.Label label3;
        private ZaldeZo.ctlLeaveDetail2 ctlDetail;
        private PrivaFen.ctlAccumulated ctlUnused;
        private System.ComponentModel.IContainer components;
        private Label lblUsedTitle;
        /// <summary>
        /// Each flag marks a tab whose data no longer matches the filter. It is cleared only after
        /// that tab has actually requeried.
        /// </summary>
        private bool m_fDirtyOngoing = false;
        private bool m_fDirtyLeave = false;
        private bool m_fDirtyUnused = false;
        private bool m_fDirtyUsed = false;
        private Button btnRefresh;
        private Panel panel1;
        private ctlAxPeriod ctlUsedPeriod;
        private Label label5;
        private PrivaFen.ctlUsedSummary ctlUsed;
        Button btnOK;
        /// <summary>
        /// Init sets this field, and every refresh, print and help path reads it, so Init must run
        /// before any handler fires.
        /// </summary>
        Global m_oGlobal;
        /// <summary>
        /// This one criteria object is given to ctlFilter1.Init and then to every grid requery and
        /// print path, so all tabs filter the same employees.
        /// </summary>
        FilterCriteriaEmployees m_oFilterCriteriaEmployees = new FilterCriteriaEmployees();
        private TabPage tpAvailable;
        private SelriVel.ctlFilter ctlFilter1;
        private Button btnRefreshUsed;
        private Button btnPrint;
        private TabPage tpUsed;
        private TabPage tpAnalysis;
        private PrivaFen.ctlLeaveAnalysis ctlAnalysis;
        protected CheckBox chkOngoing;
        private Button btnHelp;
        private Timer timer1;
        private TabPage tpUsedSummary;
        /// <summary>
        /// Holds only the most recently scheduled command. If two grids change visibility before
        /// the timer ticks, as on a tab switch, only the last one is run.
        /// </summary>
        private AsyncCommand m_iCommand;


        public frmLeaveMonster() {
            InitializeComponent();
        }

        /// <summary>
        /// Only one instance lives per MDI parent. A later call brings the existing form forward
        /// without running Init again, so its global and delegate arguments are ignored.
        /// </summary>
        public static frmLeaveMonster Show(Form mdiParent, Global global, IntDelegate fnOpenPersonLeave) {
            frmLeaveMonster frm = null;

            // See if the form is already instantiated
            foreach (Form ChildForm in mdiParent.MdiChildren) {
                if (ChildForm is frmLeaveMonster) {
                    frm = (frmLeaveMonster)ChildForm;
                    break;
                }
            }

            // Instantiate, register, initialize if not
            if (frm == null) {
                frm = new frmLeaveMonster();
                // Init runs before the form is shown, so every grid and selector is filled before
                // the first paint.
                frm.Init(new object[] { global, fnOpenPersonLeave });
                // MdiParent is set before Show, so the form opens inside the parent rather than as
                // a top-level window.
                frm.MdiParent = mdiParent;
                frm.Show();
                WindowUtilities.StayVisibleInMDIParent(frm);
            } else {
                frm.BringToFront();
            }

            return frm;
        }

        internal void Init(Object arg) {
            // The argument must be an object array with a Global at index 0 and an IntDelegate at
            // index 1; any other shape makes these casts or the indexing throw.
            object[] argarray = (object[])arg;
            Global global = (Global)argarray[0];
            IntDelegate fnOpenPersonLeave = (IntDelegate)argarray[1];

            m_oGlobal = global;
            // The handler is detached while the saved setting is restored. Otherwise setting
            // Checked would fire a requery before ctlAnalysis.Init and the filter are ready.
            chkOngoing.CheckedChanged -= new System.EventHandler(this.chkOngoing_Changed);
            chkOngoing.Checked = m_oGlobal.UserSettings.AnalysisOngoing;
            chkOngoing.CheckedChanged += new System.EventHandler(this.chkOngoing_Changed);
            // Each grid receives the same Global. All but ctlDetail also receive the delegate that
            // opens one person's leave.
            ctlAnalysis.Init(m_oGlobal, fnOpenPersonLeave);
            ctlDetail.Init(m_oGlobal, true);
            ctlUnused.Init(m_oGlobal, fnOpenPersonLeave);
            ctlUsed.Init(m_oGlobal, fnOpenPersonLeave);
            ctlType.Init(m_oGlobal.ConnectionString);
            // The used-list period selector starts on the last pay period option.
            ctlPeriod.FillOptionsForLeave(m_oGlobal, PeriodOptionEnum.LastPayPeriod);
            DateTime start, stop;
            // Start and stop come from the last payroll period, and the connection is closed
            // before they are used.
            using (SqlConnection cnn = m_oGlobal.OpenConnection()) {
                Company.GetLastPayrollPeriod(cnn, out start, out stop);
            }
            // The summary tab's range starts as the last payroll period, set before Requery so the
            // first summary load uses it.
            ctlUsedPeriod.SetPeriod(start, stop);
            // The selectors and the filter control are filled before Requery, because the refresh
            // methods read ctlType, ctlPeriod and the shared criteria.
            RequeryFilter();
            Requery();
        }

        /// <summary>
        /// Exposes the period chosen on the used-list tab; it is not the range used by the summary
        /// tab.
        /// </summary>
        public PeriodOption LeaveFilterPeriod {
            get {
                return ctlPeriod.SelectedPeriod;
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Close raises Closing, which saves the grid state and the ongoing setting.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            Close();
        }

        /// <summary>
        /// The filter was changed; so refresh the rows if it's dirty.  Otherwise, don't bother.
        /// </summary>
        private void Requery(object sender, System.EventArgs e) {
            // This handler is wired to ctlFilter1. It always marks all four tabs dirty and
            // refreshes only the visible ones.
            Requery();
        }

        private void btnRefresh_Click(object sender, System.EventArgs e) {
            // The selector lists are reloaded before the data, so the requery reads the refreshed
            // filter.
            RequeryFilter();
            Requery();
        }

        private void RequeryFilter() {
            // The type list is reloaded with the banking-only option, and the filter control is
            // re-initialised with the shared criteria object.
            ctlType.Requery(SelriVel.SelectLeaveTypeOptionEnum.BankingOnly);
            ctlFilter1.Init(m_oGlobal, m_oFilterCriteriaEmployees);
        }

        /// <summary>
        /// All four flags are set, but only the visible grids query now. The analysis grid, like
        /// the others, requeries at once when it is visible. Hidden tabs keep their
        /// flags and load when first shown.
        /// </summary>
        private void Requery() {
            m_fDirtyOngoing = true;
            m_fDirtyLeave = true;
            m_fDirtyUnused = true;
            m_fDirtyUsed = true;

            // The caption is set before the visible grids requery, so the title already shows the
            // current type and period.
            RefreshUsedCaption();
            RefreshLeaveIfDirtyAndVisible();

            RefreshUnusedIfDirtyAndVisible();
            RefreshUsedIfDirtyAndVisible();
            RefreshAnalysisIfDirtyAndVisible();
        }

        /// <summary>
        /// The observed value in the detail filter box has changed.
        /// </summary>
        private void DetailFilterChanged(object sender, System.EventArgs e) {
            // Type, period and the earned checkbox only affect the used-leave list, so the other
            // tabs stay clean.
            m_fDirtyLeave = true;
            RefreshUsedCaption();
            RefreshLeaveIfDirtyAndVisible();
        }

        /// <summary>
        /// Defer refreshing the current tab until the UI can display the new caption.
        /// </summary>
        private void ScheduleCommand(AsyncCommand command) {
            // The WinForms timer ticks on the UI thread. Its interval is not set here, so it keeps
            // the default of 100 ms, and the refresh runs about a tenth of a second after the
            // visibility change.
            m_iCommand = command;
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Execute the scheduled command.</summary>
        private void timer1_Tick(object sender, EventArgs e) {
            // The timer is disabled first so each scheduled command runs once. Every AsyncCommand
            // value needs a case here, or the tick throws.
            this.timer1.Enabled = false;
            // Each case calls the matching IfDirtyAndVisible method, so a tick for a tab that is
            // now hidden or already clean does nothing.
            switch(m_iCommand) {
                case AsyncCommand.RefreshAnalysis:
                    RefreshAnalysisIfDirtyAndVisible();
                    break;
                case AsyncCommand.RefreshDetail:
                    RefreshLeaveIfDirtyAndVisible();
                    break;
                case AsyncCommand.RefreshUnused:
                    RefreshUnusedIfDirtyAndVisible();
                    break;
                case AsyncCommand.RefreshUsed:
                    RefreshUsedIfDirtyAndVisible();
                    break;
                default:
                    throw new ApplicationException("Unhandled AsyncCommand case " + m_iCommand.ToString());
            }
        }

        /// <summary>
        /// VisibleChanged fires on hiding as well as showing. The refresh queued on hide finds the
        /// grid not visible and returns.
        /// </summary>
        private void ctlAnalysis_VisibleChanged(object sender, EventArgs e) {
            ScheduleCommand(AsyncCommand.RefreshAnalysis);
        }

        private void ctlDetail_VisibleChanged(object sender, EventArgs e) {
            ScheduleCommand(AsyncCommand.RefreshDetail);
        }

        private void ctlUnused_VisibleChanged(object sender, EventArgs e) {
            ScheduleCommand(AsyncCommand.RefreshUnused);
        }

        private void ctlUsed_VisibleChanged(object sender, EventArgs e) {
            ScheduleCommand(AsyncCommand.RefreshUsed);
        }

        private void RefreshUsedCaption() {
            // ctlType must already hold a selection here; Init and RequeryFilter load it before
            // the first call.
            LeaveTypeX leaveType = ctlType.SelectedType;
            // int.MaxValue is the only type id given the generic word "Leave". Any other selection
            // is titled by its type name.
            string sLeaveType = (leaveType.TypeID == int.MaxValue ? "Leave" : leaveType.Type);
            PeriodOption period = ctlPeriod.SelectedPeriod;
            // The caption begins "Used" plus the type word, e.g. "Used Sick", and AppendPeriod2
            // adds the period text with ", " as the separator.
            string sCaption = period.AppendPeriod2("Used " + sLeaveType, ", ");
            // The suffix appears only while the box is enabled and unchecked. For type "Sick" it
            // appends " (Earned Sick Hidden)".
            if(chkShowEarned.Enabled && !chkShowEarned.Checked) {
                sCaption += " (Earned " + sLeaveType + " Hidden)";
            }
            lblUsedTitle.Text = sCaption;
        }

        private void RefreshLeaveIfDirtyAndVisible() {
            // Both conditions must hold. A stale but hidden grid keeps its flag until its tab is
            // shown.
            if(m_fDirtyLeave && ctlDetail.Visible) {
                PeriodOption period = ctlPeriod.SelectedPeriod;
                // The show-earned value is passed in two argument positions, so the one checkbox
                // drives both settings.
                ctlDetail.Requery(m_oFilterCriteriaEmployees, LeaveFilter.LeaveBetween(period.Start, period.Stop, false, chkShowEarned.Checked, true, chkShowEarned.Checked, false, ctlType.SelectedType.TypeID));
                // The flag is cleared only after Requery returns, so if the query throws, the grid
                // is retried on its next refresh.
                m_fDirtyLeave = false;
            }
        }

        /// <summary>
        /// Only the analysis tab depends on this checkbox, so only its flag is set.
        /// </summary>
        private void chkOngoing_Changed(object sender, System.EventArgs e) {
            m_fDirtyOngoing = true;
            RefreshAnalysisIfDirtyAndVisible();
        }

        private void RefreshAnalysisIfDirtyAndVisible() {
            if(m_fDirtyOngoing && ctlAnalysis.Visible) {
                // The checkbox state goes through TriState.RaiseIfTrueS before reaching the
                // analysis grid, together with the shared criteria.
                ctlAnalysis.Requery(m_oFilterCriteriaEmployees, TriState.RaiseIfTrueS(chkOngoing.Checked));
                m_fDirtyOngoing = false;
            }
        }

        private void RefreshUnusedIfDirtyAndVisible() {
            if(m_fDirtyUnused && ctlUnused.Visible) {
                // Available leave is always computed as of the day the query runs, not for any
                // period control on the form.
                ctlUnused.Requery(DateTime.Today, m_oFilterCriteriaEmployees);
                m_fDirtyUnused = false;
            }
        }

        private void RefreshUsedIfDirtyAndVisible() {
            if(m_fDirtyUsed && ctlUsed.Visible) {
                // A connection is opened just for this query and disposed before the flag is
                // cleared. The .Date calls drop any time part, so the range covers whole days.
                using (SqlConnection cnn = m_oGlobal.OpenConnection()) {
                    ctlUsed.Requery(cnn, ctlUsedPeriod.Start.Date, ctlUsedPeriod.Stop.Date, m_oFilterCriteriaEmployees);
                }
                m_fDirtyUsed = false;
            }
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLeaveMonster));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpAvailable = new System.Windows.Forms.TabPage();
            this.ctlUnused = new PrivaFen.ctlAccumulated();
            this.tpUsedSummary = new System.Windows.Forms.TabPage();
            this.btnRefreshUsed = new System.Windows.Forms.Button();
            this.ctlUsed = new PrivaFen.ctlUsedSummary();
            this.label5 = new System.Windows.Forms.Label();
            this.ctlUsedPeriod = new PrisaTia.ctlAxPeriod();
            this.tpUsed = new System.Windows.Forms.TabPage();
            this.lblUsedTitle = new System.Windows.Forms.Label();
            this.chkShowEarned = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlType = new SelriVel.ctlSelectLeaveType();
            this.ctlPeriod = new SelriVel.ctlSelectDateRange();
            this.ctlDetail = new ZaldeZo.ctlLeaveDetail2();
            this.tpAnalysis = new System.Windows.Forms.TabPage();
            this.chkOngoing = new System.Windows.Forms.CheckBox();
            this.ctlAnalysis = new PrivaFen.ctlLeaveAnalysis();
            this.btnOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctlFilter1 = new SelriVel.ctlFilter();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tabControl1.SuspendLayout();
            this.tpAvailable.SuspendLayout();
            this.tpUsedSummary.SuspendLayout();
            this.tpUsed.SuspendLayout();
            this.tpAnalysis.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tpAvailable,
            this.tpUsedSummary,
            this.tpUsed,
            this.tpAnalysis});
            this.tabControl1.Location = new System.Drawing.Point(8, 40);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(696, 440);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.Visible = false;
            // 
            // tpAvailable
            // 
            this.tpAvailable.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlUnused});
            this.tpAvailable.Location = new System.Drawing.Point(4, 22);
            this.tpAvailable.Name = "tpAvailable";
            this.tpAvailable.Size = new System.Drawing.Size(688, 414);
            this.tpAvailable.TabIndex = 1;
            this.tpAvailable.Text = "Available Leave";
            // 
            // ctlUnused
            // 
            this.ctlUnused.AlternatingBackColor = System.Drawing.Color.Honeydew;
            this.ctlUnused.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ctlUnused.Caption = "Available Leave as of Today";
            this.ctlUnused.ColumnHeadersVisible = true;
            this.ctlUnused.Location = new System.Drawing.Point(8, 8);
            this.ctlUnused.Name = "ctlUnused";
            this.ctlUnused.PermissionDenied = false;
            this.ctlUnused.ReadOnly = false;
            this.ctlUnused.RowHeaderWidth = 180;
            this.ctlUnused.Size = new System.Drawing.Size(672, 400);
            this.ctlUnused.TabIndex = 0;
            this.ctlUnused.VisibleChanged += new System.EventHandler(this.ctlUnused_VisibleChanged);
            // 
            // tpUsedSummary
            // 
            this.tpUsedSummary.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnRefreshUsed,
            this.ctlUsed,
            this.label5,
            this.ctlUsedPeriod});
            this.tpUsedSummary.Location = new System.Drawing.Point(4, 22);
            this.tpUsedSummary.Name = "tpUsedSummary";
            this.tpUsedSummary.Size = new System.Drawing.Size(688, 414);
            this.tpUsedSummary.TabIndex = 5;
            this.tpUsedSummary.Text = "Summarize Used Leave";
            // 
            // btnRefreshUsed
            // 
            this.btnRefreshUsed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRefreshUsed.Location = new System.Drawing.Point(408, 8);
            this.btnRefreshUsed.Name = "btnRefreshUsed";
            this.btnRefreshUsed.Size = new System.Drawing.Size(96, 24);
            this.btnRefreshUsed.TabIndex = 72;
            this.btnRefreshUsed.Text = "&Refresh";
            this.btnRefreshUsed.Click += new System.EventHandler(this.btnRefreshUsed_Click);
            // 
            // ctlUsed
            // 
            this.ctlUsed.AlternatingBackColor = System.Drawing.Color.AliceBlue;
            this.ctlUsed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ctlUsed.Caption = "Caption";
            this.ctlUsed.ColumnHeadersVisible = true;
            this.ctlUsed.Location = new System.Drawing.Point(8, 40);
            this.ctlUsed.Name = "ctlUsed";
            this.ctlUsed.PermissionDenied = false;
            this.ctlUsed.ReadOnly = false;
            this.ctlUsed.RowHeaderWidth = 180;
            this.ctlUsed.Size = new System.Drawing.Size(672, 368);
            this.ctlUsed.TabIndex = 2;
            this.ctlUsed.VisibleChanged += new System.EventHandler(this.ctlUsed_VisibleChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(152, 21);
            this.label5.TabIndex = 1;
            this.label5.Text = "Summarize Used Leave from";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlUsedPeriod
            // 
            this.ctlUsedPeriod.Location = new System.Drawing.Point(160, 8);
            this.ctlUsedPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlUsedPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlUsedPeriod.Name = "ctlUsedPeriod";
            this.ctlUsedPeriod.ShowCheckBoxStart = false;
            this.ctlUsedPeriod.ShowCheckBoxStop = false;
            this.ctlUsedPeriod.Size = new System.Drawing.Size(240, 21);
            this.ctlUsedPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlUsedPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlUsedPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlUsedPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlUsedPeriod.TabIndex = 0;
            this.ctlUsedPeriod.ToText = "to";
            this.ctlUsedPeriod.ValueChanged += new System.EventHandler(this.ctlUsedPeriod_ValueChanged);
            // 
            // tpUsed
            // 
            this.tpUsed.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblUsedTitle,
            this.chkShowEarned,
            this.label2,
            this.ctlType,
            this.ctlPeriod,
            this.ctlDetail});
            this.tpUsed.Location = new System.Drawing.Point(4, 22);
            this.tpUsed.Name = "tpUsed";
            this.tpUsed.Size = new System.Drawing.Size(688, 414);
            this.tpUsed.TabIndex = 0;
            this.tpUsed.Text = "List Used Leave";
            // 
            // lblUsedTitle
            // 
            this.lblUsedTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUsedTitle.Location = new System.Drawing.Point(8, 40);
            this.lblUsedTitle.Name = "lblUsedTitle";
            this.lblUsedTitle.Size = new System.Drawing.Size(576, 16);
            this.lblUsedTitle.TabIndex = 70;
            this.lblUsedTitle.Text = "label2";
            // 
            // chkShowEarned
            // 
            this.chkShowEarned.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkShowEarned.Location = new System.Drawing.Point(424, 8);
            this.chkShowEarned.Name = "chkShowEarned";
            this.chkShowEarned.Size = new System.Drawing.Size(216, 21);
            this.chkShowEarned.TabIndex = 69;
            this.chkShowEarned.Text = "Show earned and denied leave";
            this.chkShowEarned.CheckedChanged += new System.EventHandler(this.DetailFilterChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 21);
            this.label2.TabIndex = 68;
            this.label2.Text = "Show";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlType
            // 
            this.ctlType.Location = new System.Drawing.Point(56, 8);
            this.ctlType.Name = "ctlType";
            this.ctlType.Size = new System.Drawing.Size(176, 21);
            this.ctlType.TabIndex = 67;
            this.ctlType.SelectionChangeCommitted += new System.EventHandler(this.DetailFilterChanged);
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new System.Drawing.Point(240, 8);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(178, 21);
            this.ctlPeriod.TabIndex = 66;
            this.ctlPeriod.SelectionChangeCommitted += new System.EventHandler(this.DetailFilterChanged);
            // 
            // ctlDetail
            // 
            this.ctlDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ctlDetail.Location = new System.Drawing.Point(8, 56);
            this.ctlDetail.Name = "ctlDetail";
            this.ctlDetail.SelectedIndex = -1;
            this.ctlDetail.Size = new System.Drawing.Size(672, 352);
            this.ctlDetail.TabIndex = 0;
            this.ctlDetail.VisibleChanged += new System.EventHandler(this.ctlDetail_VisibleChanged);
            // 
            // tpAnalysis
            // 
            this.tpAnalysis.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkOngoing,
            this.ctlAnalysis});
            this.tpAnalysis.Location = new System.Drawing.Point(4, 22);
            this.tpAnalysis.Name = "tpAnalysis";
            this.tpAnalysis.Size = new System.Drawing.Size(688, 414);
            this.tpAnalysis.TabIndex = 6;
            this.tpAnalysis.Text = "Leave Analysis";
            // 
            // chkOngoing
            // 
            this.chkOngoing.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkOngoing.Location = new System.Drawing.Point(8, 8);
            this.chkOngoing.Name = "chkOngoing";
            this.chkOngoing.Size = new System.Drawing.Size(312, 24);
            this.chkOngoing.TabIndex = 10;
            this.chkOngoing.Text = "Only include employees with an ongoing condition";
            // 
            // ctlAnalysis
            // 
            this.ctlAnalysis.AlternatingBackColor = System.Drawing.Color.SeaShell;
            this.ctlAnalysis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ctlAnalysis.Caption = "Caption";
            this.ctlAnalysis.ColumnHeadersVisible = true;
            this.ctlAnalysis.Location = new System.Drawing.Point(8, 40);
            this.ctlAnalysis.Name = "ctlAnalysis";
            this.ctlAnalysis.PermissionDenied = false;
            this.ctlAnalysis.ReadOnly = false;
            this.ctlAnalysis.RowHeaderWidth = 120;
            this.ctlAnalysis.Size = new System.Drawing.Size(672, 368);
            this.ctlAnalysis.TabIndex = 20;
            this.ctlAnalysis.VisibleChanged += new System.EventHandler(this.ctlAnalysis_VisibleChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(608, 488);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(96, 24);
            this.btnOK.TabIndex = 130;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 21);
            this.label3.TabIndex = 0;
            this.label3.Text = "Show employees where";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRefresh.Location = new System.Drawing.Point(504, 488);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(96, 24);
            this.btnRefresh.TabIndex = 120;
            this.btnRefresh.Text = "&Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(576, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(8, 272);
            this.panel1.TabIndex = 73;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Location = new System.Drawing.Point(136, 8);
            this.ctlFilter1.Name = "ctlFilter1";
            this.ctlFilter1.Size = new System.Drawing.Size(448, 21);
            this.ctlFilter1.TabIndex = 1;
            this.ctlFilter1.SelectionChangeCommitted += new System.EventHandler(this.Requery);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPrint.Location = new System.Drawing.Point(400, 488);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(96, 24);
            this.btnPrint.TabIndex = 110;
            this.btnPrint.Text = "&Print...";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHelp.Location = new System.Drawing.Point(296, 488);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(96, 24);
            this.btnHelp.TabIndex = 100;
            this.btnHelp.Text = "&Help...";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmLeaveMonster
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(712, 517);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnHelp,
            this.btnPrint,
            this.ctlFilter1,
            this.btnRefresh,
            this.label3,
            this.btnOK,
            this.tabControl1,
            this.panel1});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLeaveMonster";
            this.ShowInTaskbar = false;
            this.Text = "Leave Matrix";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveMonster_Closing);
            this.Load += new System.EventHandler(this.frmLeaveMonster_Load);
            this.tabControl1.ResumeLayout(false);
            this.tpAvailable.ResumeLayout(false);
            this.tpUsedSummary.ResumeLayout(false);
            this.tpUsed.ResumeLayout(false);
            this.tpAnalysis.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Changing the period only marks the summary stale. The grid reloads when the tab becomes
        /// visible or Refresh is pressed.
        /// </summary>
        private void ctlUsedPeriod_ValueChanged(object sender, System.EventArgs e) {
            // m_fDirtyUsed is set here even when the summary tab is already showing, so the
            // Refresh button on that tab then reloads it.
            m_fDirtyUsed = true;
        }

        /// <summary>
        /// This does nothing unless the period or filter changed since the last load.
        /// </summary>
        private void btnRefreshUsed_Click(object sender, System.EventArgs e) {
            RefreshUsedIfDirtyAndVisible();
        }

        private void btnPrint_Click(object sender, System.EventArgs e) {
            // Print output depends only on the selected tab. Each branch rebuilds its inputs from
            // the controls rather than from the grid contents.
            TabPage tab = tabControl1.SelectedTab;
            Form mdi = WindowUtilities.GetMDIParent(this);
            if(tab == tpAvailable) {
                // The available-leave report, like its grid, runs as of today with the shared
                // filter.
                ZenlaBex.Reports.RunAvailableLeaveSummary(m_oGlobal, mdi, DateTime.Today, m_oFilterCriteriaEmployees, false);
            } else if(tab == tpUsed) {
                // Only the period option, not its resolved dates, goes to the dialog, along with
                // the selected type id and the show-earned state.
                PeriodOptionEnum option = ctlPeriod.SelectedPeriod.Option;
                LeaveTypeX type = ctlType.SelectedType;
                using(ZenlaBex.frmFilterAdvancedLeaveForOne frm = new ZenlaBex.frmFilterAdvancedLeaveForOne()) {
                    frm.ShowDialog(this, m_oGlobal, new SelectedPeriodStandard(option), NullableInt.Null, NullableInt.Int(type.TypeID), chkShowEarned.Checked);
                }
            } else if(tab == tpAnalysis) {
                // The filter criteria are turned into a batch number while the connection is open.
                // The report receives only the number.
                int iElementBatch;
                using (SqlConnection cnn = m_oGlobal.OpenConnection()) {
                    iElementBatch = m_oFilterCriteriaEmployees.Batch(cnn);
                }
                // The report gets the literal title "All Leave" and type id int.MaxValue, the id
                // that RefreshUsedCaption treats as generic leave. Ongoing and sort order are read
                // from the analysis grid, not from chkOngoing.
                ZenlaBex.Reports.RunAnalyzeLeaveForEmployee(mdi, m_oGlobal, "All Leave", ctlAnalysis.Ongoing, int.MaxValue, ctlAnalysis.SortBy, iElementBatch);
            } else if (tab == tpUsedSummary) {
                // The summary is recomputed from the period control for printing, so the report
                // follows the current dates even if the grid is still marked dirty.
                DateTime start = ctlUsedPeriod.Start.Date;
                DateTime stop = ctlUsedPeriod.Stop.Date;
                DataTable oData;
                bool fAuthorized;
                using(SqlConnection cn = m_oGlobal.OpenConnection()) {
                    int iBatch = m_oFilterCriteriaEmployees.Batch(cn);
                    // The authorisation result comes back through the out parameter and is passed
                    // on to the report.
                    oData = EmployeeLeaves.SummarizeUsed(cn, start, stop, iBatch, LeaveSummaryReportEnum.Employee, UsedLeaveReportFlagEnum.None, out fAuthorized);
                }
                ZenlaBex.Reports.RunUsedLeaveSummary(mdi, m_oGlobal, oData, start, stop, LeaveSummaryReportEnum.Employee, false, fAuthorized);    
            } else {
                // Every tab needs a branch here and in the help handler, or the button throws.
                throw new System.ApplicationException("Print is not handeled for selected tab " + tabControl1.SelectedIndex + ".");
            }
        }

        /// <summary>
        /// The ongoing choice saved here is what Init restores the next time the form opens.
        /// </summary>
        private void frmLeaveMonster_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // The grid layout state is saved before the ongoing flag; both go into the user
            // settings object held by Global.
            m_oGlobal.UserSettings.LeaveGrid.SaveState(this);
            m_oGlobal.UserSettings.AnalysisOngoing = chkOngoing.Checked;
        }

        private void btnHelp_Click(object sender, System.EventArgs e) {
            // Help uses the same tab dispatch as Print, one topic per tab page.
            TabPage tp = tabControl1.SelectedTab;
            if(tp == tpAvailable) {
                m_oGlobal.Help.ShowHelp(HelpTopicEnum.LeaveAvailable);
            } else if(tp == tpUsed) {
                m_oGlobal.Help.ShowHelp(HelpTopicEnum.LeaveUsedVsEarned);
            } else if(tp == tpAnalysis) {
                m_oGlobal.Help.ShowHelp(HelpTopicEnum.LeaveAnalysis);
            } else if(tp == tpUsedSummary) {
                m_oGlobal.Help.ShowHelp(HelpTopicEnum.LeaveUsedSummary);

            } else {
                throw new System.ApplicationException("Help is not handeled for selected tab " + tabControl1.SelectedIndex + ".");
            }
        }

        /// <summary>
        /// The tab control starts hidden in the designer and is shown only once the form has
        /// loaded.
        /// </summary>
        private void frmLeaveMonster_Load(object sender, EventArgs e) {
            // Make the dialog visible after its initial position it loaded
            tabControl1.Visible = true;
        }

        /// <summary>
        /// These are the deferred refreshes that timer1_Tick dispatches, one per tab.
        /// </summary>
        private enum AsyncCommand {
            RefreshAnalysis,
            RefreshDetail,
            RefreshUnused,
            RefreshUsed,
        }
    }
}
