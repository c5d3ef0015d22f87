/*
 * Wizard page that asks how employees accrue leave, then writes one leave plan for each chosen
 * work schedule. Init stores the connection string. Requery uses it to look up the primary,
 * secondary and tertiary leave types and to prime two interview controls, one for standard
 * employees and one for executives. ValidateInput checks both interview controls. Save then reads
 * the interview controls, the part-time check boxes and the leave type IDs kept by Requery, and
 * creates each plan through LeavePlans.AutoCreateOne inside the caller's transaction. The calls
 * must come in that order, and Save should only follow a Requery that returned true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using SelriVel;
using WelleFen;
using PrisaTia;

namespace NorneTo
{
    // ------------------------------------------------------------------------
    public class ctlCWiz5CommonLeavePlans : System.Windows.Forms.UserControl
    {
        System.Windows.Forms.Label label1;
        /// <summary>
        /// Interview control for standard staff; its answers feed the full-time plan and every
        /// part-time plan built by CreatePlan.
        /// </summary>
        PrivaFen.ctlLeavePlanInterview ctlPeons;
        /// <summary>
        /// Interview control for executives; Save reads it only when chkExecutives is checked.
        /// </summary>
        PrivaFen.ctlLeavePlanInterview ctlExecutives;
        /// <summary>
        /// Starts checked; when cleared, Save skips the executives plan and
        /// chkExecutives_CheckedChanged disables ctlExecutives.
        /// </summary>
        CheckBox chkExecutives;
        CheckBox chk500FTE;
        CheckBox chk750FTE;
        CheckBox chk875FTE;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Part-time check boxes on the second tab; each checked box adds one plan in Save, and of
        /// these only chk500FTE starts out checked.
        /// </summary>
        private System.Windows.Forms.CheckBox chk200FTE;
        private System.Windows.Forms.CheckBox chk400FTE;
        private System.Windows.Forms.CheckBox chk600FTE;
        /// <summary>
        /// Set by Init and read by Requery, so Init has to run first.
        /// </summary>
        private string m_tConnectionString;
        /// <summary>
        /// Leave type IDs found by Requery and passed into every plan Save creates; only the
        /// primary one is tested for null.
        /// </summary>
        NullableInt m_oPrimaryID;
        NullableInt m_oSecondaryID;
        NullableInt m_oTertiaryID;
        private System.ComponentModel.Container components = null;

        // --------------------------------------------------------------------
        public ctlCWiz5CommonLeavePlans()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        // --------------------------------------------------------------------
        public void Init
        (
            string connectionString
        )
        {
            m_tConnectionString = connectionString;
        }

        // --------------------------------------------------------------------
        public bool Requery
        (
            int payrollPeriodID,
            int payrollPeriodSeconds
        )
        {
            string tPrimaryCode;
            string tSecondaryCode;
            string tTertiaryCode;

            // The connection is only needed for the lookup, so it is closed before the interview
            // controls are set up.
            using (SqlConnection oConnection = Data.OpenConnection(m_tConnectionString))
            {
                // Fills the IDs kept on the instance for Save, and the codes used only for the
                // titles and arguments below.
                LeaveTypes.GuessPrimary(oConnection, out m_oPrimaryID,   out tPrimaryCode, 
                                                     out m_oSecondaryID, out tSecondaryCode,
                                                     out m_oTertiaryID,  out tTertiaryCode);
            }

            // Without a primary leave type no plan can be built, so the caller gets false and the
            // interview controls are left as they were.
            if (m_oPrimaryID.IsNull)
            {
                return false;
            }

            // The title joins the primary code to the group, so a code of "X" gives "X for
            // Standard Full Time Employees"; the third argument is true here and false for
            // executives, and the last value is 5.000M here against 10.000M for executives.
            ctlPeons.Init
            (
                "an employee",
                "Employees",
                true,
                tPrimaryCode + " for Standard Full Time Employees",
                tPrimaryCode,
                tSecondaryCode,
                tTertiaryCode,
                payrollPeriodID,
                payrollPeriodSeconds,
                5.000M
            );

            ctlExecutives.Init
            (
                "an executive",
                "Executives",
                false,
                tPrimaryCode + " for Executives",
                tPrimaryCode,
                tSecondaryCode,
                tTertiaryCode,
                payrollPeriodID,
                payrollPeriodSeconds,
                10.000M
            );


            return true;
        }

        // --------------------------------------------------------------------
        public bool ValidateInput()
        {
            // Stops at the first failing control, so ctlExecutives is checked only once ctlPeons
            // passes; it is checked whether or not chkExecutives is set.
            bool bReturn = ctlPeons.ValidateInput();
            
            if (bReturn)
            {
                bReturn = ctlExecutives.ValidateInput();
            }

            return bReturn;
        }


        // --------------------------------------------------------------------
        public void Save(SqlTransaction transaction)
        {
            // The full-time plan is always written; the part-time plans follow in ascending FTE
            // order, one per checked box.
            CreatePlan(transaction, 1.000M);

            if (chk200FTE.Checked)
            {
                CreatePlan(transaction, 0.200M);
            }

            if (chk400FTE.Checked)
            {
                CreatePlan(transaction, 0.400M);
            }

            if (chk500FTE.Checked)
            {
                CreatePlan(transaction, 0.500M);
            }

            if (chk600FTE.Checked)
            {
                CreatePlan(transaction, 0.600M);
            }

            if (chk750FTE.Checked)
            {
                CreatePlan(transaction, 0.750M);
            }

            if (chk875FTE.Checked)
            {
                CreatePlan(transaction, 0.875M);
            }

            // The executives plan always uses full-time FTE and passes "Executives" as both the
            // schedule label and the GetTitle argument.
            if (chkExecutives.Checked)
            {
                LeavePlans.AutoCreateOne
                (
                    transaction,
                    "Executives",
                    ctlExecutives.GetTitle("Executives", 1.000M),
                    ctlExecutives.Requires3Months,
                    ctlExecutives.PeriodID, 
                    m_oPrimaryID,
                    NullableInt.Int(0),
                    ctlExecutives.StartSeconds,
                    ctlExecutives.Bump1StartMonth,
                    ctlExecutives.Bump1Seconds,
                    ctlExecutives.Bump2StartMonth,
                    ctlExecutives.Bump2Seconds,
                    m_oSecondaryID,
                    ctlExecutives.SecondarySeconds, 
                    m_oTertiaryID,
                    ctlExecutives.TertiarySeconds, 
                    1.000M
                );

            }
        }

        // --------------------------------------------------------------------
        private void CreatePlan(SqlTransaction oTransaction, decimal fte)
        {
            string tFTE;

            // Decimal comparison, so 1.000M counts as full time and gets the plain label.
            if (fte == 1)
            {
                tFTE = "Standard Full Time";
            }
            else
            {
                // Hours come from a 40-hour week rounded to whole hours: 0.875 gives 35, so the
                // label reads "Part Time (35 hrs/wk 0.875 FTE)", and 0.2 gives "Part Time (8
                // hrs/wk 0.200 FTE)".
                tFTE = "Part Time (" + (40.0M * fte).ToString("0") + " hrs/wk " + fte.ToString("0.000") + " FTE)";
            }

            // Every standard plan takes its settings from ctlPeons; only the label, the FTE passed
            // to GetTitle and the final FTE argument change from call to call.
            LeavePlans.AutoCreateOne
            (
                oTransaction,
                tFTE,
                ctlPeons.GetTitle("", fte),
                ctlPeons.Requires3Months,
                ctlPeons.PeriodID, 
                m_oPrimaryID,
                NullableInt.Int(0),
                ctlPeons.StartSeconds,
                ctlPeons.Bump1StartMonth,
                ctlPeons.Bump1Seconds,
                ctlPeons.Bump2StartMonth,
                ctlPeons.Bump2Seconds,
                m_oSecondaryID,
                ctlPeons.SecondarySeconds, 
                m_oTertiaryID,
                ctlPeons.TertiarySeconds,
                fte
            );
        }

        // --------------------------------------------------------------------
        protected override void Dispose( bool disposing )
        {
            // Only a disposing call releases the designer container; the base class runs in both
            // cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        // --------------------------------------------------------------------
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlPeons = new PrivaFen.ctlLeavePlanInterview();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlExecutives = new PrivaFen.ctlLeavePlanInterview();
            this.chkExecutives = new System.Windows.Forms.CheckBox();
            this.chk500FTE = new System.Windows.Forms.CheckBox();
            this.chk750FTE = new System.Windows.Forms.CheckBox();
            this.chk875FTE = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.chk200FTE = new System.Windows.Forms.CheckBox();
            this.chk400FTE = new System.Windows.Forms.CheckBox();
            this.chk600FTE = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeons
            // 
            this.ctlPeons.Location = new System.Drawing.Point(8, 8);
            this.ctlPeons.Name = "ctlPeons";
            this.ctlPeons.Size = new System.Drawing.Size(568, 256);
            this.ctlPeons.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(512, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "How much  leave do employees accrue? Fill in the fields below and click NEXT.";
            // 
            // ctlExecutives
            // 
            this.ctlExecutives.Location = new System.Drawing.Point(8, 40);
            this.ctlExecutives.Name = "ctlExecutives";
            this.ctlExecutives.Size = new System.Drawing.Size(512, 216);
            this.ctlExecutives.TabIndex = 15;
            // 
            // chkExecutives
            // 
            this.chkExecutives.Checked = true;
            this.chkExecutives.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExecutives.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkExecutives.Location = new System.Drawing.Point(8, 8);
            this.chkExecutives.Name = "chkExecutives";
            this.chkExecutives.Size = new System.Drawing.Size(368, 24);
            this.chkExecutives.TabIndex = 10;
            this.chkExecutives.Text = "Executives accrue more leave than typical employees.";
            this.chkExecutives.CheckedChanged += new System.EventHandler(this.chkExecutives_CheckedChanged);
            // 
            // chk500FTE
            // 
            this.chk500FTE.Checked = true;
            this.chk500FTE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk500FTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chk500FTE.Location = new System.Drawing.Point(8, 80);
            this.chk500FTE.Name = "chk500FTE";
            this.chk500FTE.Size = new System.Drawing.Size(304, 24);
            this.chk500FTE.TabIndex = 30;
            this.chk500FTE.Text = "Some employees work part time (4 hrs/day 0.500 FTE)";
            // 
            // chk750FTE
            // 
            this.chk750FTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chk750FTE.Location = new System.Drawing.Point(8, 128);
            this.chk750FTE.Name = "chk750FTE";
            this.chk750FTE.Size = new System.Drawing.Size(304, 24);
            this.chk750FTE.TabIndex = 50;
            this.chk750FTE.Text = "Some employees work part time (6 hrs/day 0.750 FTE)";
            this.chk750FTE.CheckedChanged += new System.EventHandler(this.chk750FTE_CheckedChanged);
            // 
            // chk875FTE
            // 
            this.chk875FTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chk875FTE.Location = new System.Drawing.Point(8, 152);
            this.chk875FTE.Name = "chk875FTE";
            this.chk875FTE.Size = new System.Drawing.Size(304, 24);
            this.chk875FTE.TabIndex = 60;
            this.chk875FTE.Text = "Some employees work part time (35 hrs/wk 0.875 FTE)";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabPage1,
            this.tabPage2,
            this.tabPage3});
            this.tabControl1.Location = new System.Drawing.Point(8, 32);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(592, 296);
            this.tabControl1.TabIndex = 16;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlPeons});
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(584, 270);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Standard Full Time Employees";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chk600FTE,
            this.chk400FTE,
            this.chk200FTE,
            this.label2,
            this.chk750FTE,
            this.chk500FTE,
            this.chk875FTE});
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(584, 270);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Part Time Employees";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(296, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Do employees work part time? Check all that apply.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkExecutives,
            this.ctlExecutives});
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(584, 270);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Executives";
            // 
            // chk200FTE
            // 
            this.chk200FTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chk200FTE.Location = new System.Drawing.Point(8, 32);
            this.chk200FTE.Name = "chk200FTE";
            this.chk200FTE.Size = new System.Drawing.Size(304, 24);
            this.chk200FTE.TabIndex = 10;
            this.chk200FTE.Text = "Some employees work part time (1 day/wk 0.200 FTE)";
            // 
            // chk400FTE
            // 
            this.chk400FTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chk400FTE.Location = new System.Drawing.Point(8, 56);
            this.chk400FTE.Name = "chk400FTE";
            this.chk400FTE.Size = new System.Drawing.Size(304, 24);
            this.chk400FTE.TabIndex = 20;
            this.chk400FTE.Text = "Some employees work part time (2 days/wk 0.400 FTE)";
            // 
            // chk600FTE
            // 
            this.chk600FTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chk600FTE.Location = new System.Drawing.Point(8, 104);
            this.chk600FTE.Name = "chk600FTE";
            this.chk600FTE.Size = new System.Drawing.Size(304, 24);
            this.chk600FTE.TabIndex = 40;
            this.chk600FTE.Text = "Some employees work part time (3 days/wk 0.600 FTE)";
            this.chk600FTE.CheckedChanged += new System.EventHandler(this.chk600FTE_CheckedChanged);
            // 
            // ctlCWiz5CommonLeavePlans
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabControl1,
            this.label1});
            this.Name = "ctlCWiz5CommonLeavePlans";
            this.Size = new System.Drawing.Size(608, 328);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        // --------------------------------------------------------------------
        private void chkExecutives_CheckedChanged(object sender, System.EventArgs e)
        {
            // Keeps the executives interview usable only while the check box is set; the designer
            // leaves the box checked, so the control starts enabled.
            ctlExecutives.Enabled = chkExecutives.Checked;
        }

        private void chk750FTE_CheckedChanged(object sender, System.EventArgs e)
        {
        
        }

        private void chk600FTE_CheckedChanged(object sender, System.EventArgs e)
        {
        
        }
    }

}
