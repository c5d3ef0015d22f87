using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
    /// <summary>
    /// A popup window the prompts the user for a LeaverateWhen option
    /// </summary>
    public partial class frmLeaveRateWhen : System.Windows.Forms.Form
    {
        #region Private Members

        /// <summary>
        /// Button to close the screen without saving
        /// </summary>
        protected System.Windows.Forms.Button btnClose;
        /// <summary>
        /// Button to allow the data to be saved and the screen closed
        /// </summary>
        protected System.Windows.Forms.Button btnSave;
        private PrisaTia.ctlAxCombo cboGroupID;
        private System.Windows.Forms.ListView lvPeriodID;
        private int m_iOldPeriodID;
        private Hashtable m_oPeriodHash = new Hashtable();
        private LeaveRatePeriod[][] m_oPeriods;
        /// <summary>
        /// Was the data changed by the user
        /// </summary>
        public bool Changed;
        /// <summary>
        /// Was this called for Leave or Payroll - database field
        /// </summary>
        public object m_oPayroll;
        /// <summary>
        /// A label to describe the screen
        /// </summary>
        protected System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public frmLeaveRateWhen()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Initialise with the valid periods
        /// </summary>
        /// <param name="openConnection"></param>
        /// <param name="payroll"></param>
        public void Init(SqlConnection openConnection, bool payroll)
        {
            // Leave passes DBNull rather than false to the list queries.
            m_oPayroll = payroll ? (object)true : System.DBNull.Value;
            int iGroup = 0;
            ListItem[] oGroups = LeaveRatePeriodGroups.List(openConnection, new TriState(m_oPayroll));
            m_oPeriods = new LeaveRatePeriod[oGroups.Length][];
            foreach (ListItem oG in oGroups)
            {
                cboGroupID.AddItem(oG);
                m_oPeriods[iGroup++] = LeaveRatePeriods.List(openConnection, oG.Key, new TriState(m_oPayroll));
            }

            m_oPeriodHash.Clear();
            for (int G = 0; G < m_oPeriods.Length; G++)
            {
                for (int P = 0; P < m_oPeriods[G].Length; P++)
                {
                    LeaveRatePeriod oP = m_oPeriods[G][P];
                    // Hashtable.Add throws on a repeated key, so PeriodID must be unique across
                    // all groups, not just within one.
                    m_oPeriodHash.Add(oP.PeriodID, oP);
                }
            }
        }

        /// <summary>
        /// Find the name of the given PeriodID
        /// </summary>
        /// <param name="periodID"></param>
        /// <returns></returns>
        public string Period(int periodID)
        {
            LeaveRatePeriod oPeriod = (LeaveRatePeriod)m_oPeriodHash[periodID];
            return oPeriod.Period;
        }

        /// <summary>
        /// Show a modal dialog to capture the given PeriodID
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="periodID"></param>
        public void ShowDialog(IWin32Window owner, int periodID)
        {
            Changed = false;
            m_iOldPeriodID = periodID;
            // periodID must be one loaded by Init. An unknown ID gives null here, and reading
            // GroupID then throws.
            LeaveRatePeriod oPeriod = (LeaveRatePeriod)m_oPeriodHash[periodID];
            cboGroupID.SelectedInt = oPeriod.GroupID;

            // The combo index doubles as the m_oPeriods row, which holds because Init adds each
            // combo item and its period row in the same loop.
            RefreshPeriods(m_oPeriods[cboGroupID.SelectedIndex], periodID);
            base.ShowDialog(owner);
        }

        private void RefreshPeriods(LeaveRatePeriod[] periods, int periodID)
        {
            lvPeriodID.Items.Clear();
            bool bFirst = !Array.Exists(periods, p => p.PeriodID == periodID);
            foreach (LeaveRatePeriod oP in periods)
            {
                ListViewItem Y = lvPeriodID.Items.Add(oP.Period);
                Y.Tag = oP;
                Y.SubItems.Add(oP.Example);
                // Only the row matching periodID is selected, so the previous option wins when it
                // is in this group; where no row matches, the first row is.
                if (bFirst || oP.PeriodID == periodID)
                {
                    Y.Selected = true;
                }
                bFirst = false;
            }
        }

        #endregion Public Methods

        #region Default Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboGroupID = new PrisaTia.ctlAxCombo();
            this.lvPeriodID = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboGroupID
            // 
            this.cboGroupID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroupID.Location = new System.Drawing.Point(56, 4);
            this.cboGroupID.Name = "cboGroupID";
            this.cboGroupID.SelectedIndex = -1;
            this.cboGroupID.SelectedInt = ((int)(0));
            this.cboGroupID.SelectedValue = null;
            this.cboGroupID.Size = new System.Drawing.Size(164, 21);
            this.cboGroupID.TabIndex = 0;
            this.cboGroupID.SelectionChangeCommitted += new System.EventHandler(this.cboGroupID_SelectionChangeCommitted);
            // 
            // lvPeriodID
            // 
            this.lvPeriodID.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                         this.columnHeader1,
                                                                                         this.columnHeader2});
            this.lvPeriodID.FullRowSelect = true;
            this.lvPeriodID.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvPeriodID.HideSelection = false;
            this.lvPeriodID.Location = new System.Drawing.Point(8, 32);
            this.lvPeriodID.MultiSelect = false;
            this.lvPeriodID.Name = "lvPeriodID";
            this.lvPeriodID.Size = new System.Drawing.Size(576, 184);
            this.lvPeriodID.TabIndex = 1;
            this.lvPeriodID.View = System.Windows.Forms.View.Details;
            this.lvPeriodID.DoubleClick += new System.EventHandler(this.btnSave_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Option";
            this.columnHeader1.Width = 164;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Example";
            this.columnHeader2.Width = 392;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(488, 224);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "&Cancel";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(384, 224);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "&OK";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 21);
            this.label1.TabIndex = 21;
            this.label1.Text = "Period";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmLeaveRateWhen
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(594, 255);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lvPeriodID);
            this.Controls.Add(this.cboGroupID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLeaveRateWhen";
            this.ShowInTaskbar = false;
            this.Text = "Leave Accrual Period";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveRateWhen_Closing);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        #endregion Default Code

        #region Private Methods

        private void cboGroupID_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Passing -1 lets the first option of the newly chosen group take the selection.
            RefreshPeriods(m_oPeriods[cboGroupID.SelectedIndex], -1);
        }

        /// <summary>
        /// Get the leaveperiod requested by the user
        /// </summary>
        public LeaveRatePeriod SelectedPeriod
        {
            get
            {
                // This relies on RefreshPeriods having selected a row. An empty group leaves none
                // selected.
                return (LeaveRatePeriod)lvPeriodID.SelectedItems[0].Tag;
            }
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Only OK or a double-click sets Changed, and ShowDialog resets it, so Cancel always
            // reports false.
            Changed = (SelectedPeriod.PeriodID != m_iOldPeriodID);
            DialogResult = DialogResult.OK;
        }

        private void frmLeaveRateWhen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A dialog is only hidden when it closes, so the instance and the periods loaded by Init
            // survive for the next ShowDialog call. Hiding a dialog instead (Mono) leaves its owner disabled.
            if (!Modal)
            {
                e.Cancel = true;
                Hide();
            }
        }

        #endregion Private Methods
    }
}
