/*
 * Adds to the period filter form a group of radio buttons and number boxes that bound people's
 * total training hours. GetLimits reads the checked option into a minimum, a maximum and a label
 * fragment, using -99999.9999 and 99999.9999 as open ends. SetLimits does the reverse, choosing
 * the radio button and loading the boxes from a stored minimum and maximum. The two round-trip:
 * the "less than" case stores the entered value minus 0.01, and SetLimits adds the 0.01 back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using TorvaTor;
using DataDynamics.ActiveReports;

namespace ZenlaBex
{
    public class frmFilter_CRAE_EducationBasis : frmFilter_CRAE
    {
        #region Protected Fields

        protected System.Windows.Forms.GroupBox groupBox1;
        protected ctlAxNUD ctlHi;
        protected System.Windows.Forms.Label label1;
        protected ctlAxNUD ctlLo;
        protected ctlAxNUD ctlLess;
        protected ctlAxNUD ctlGreater;
        protected System.Windows.Forms.RadioButton radLimitBetween;
        protected System.Windows.Forms.RadioButton radLimitLess;
        protected System.Windows.Forms.RadioButton radLimitGreater;
        protected System.Windows.Forms.RadioButton radLimitAll;

        #endregion Protected Fields

        private System.ComponentModel.Container components = null;

        #region Public Constructors

        public frmFilter_CRAE_EducationBasis()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// When Between is checked, reversed bounds are swapped. For example, Lo 40 and Hi 10 give
        /// min 10, max 40 and label " between 10 and 40".
        /// </summary>
        protected void GetLimits(out decimal min, out decimal max, out string label)
        {
            if (radLimitBetween.Checked)
            {
                min = ctlLo.Value.Decimal;
                max = ctlHi.Value.Decimal;
                if (max < min)
                {
                    decimal temp = min;
                    min = max;
                    max = temp;
                }
                label = " between " + min.ToString()
                    + " and " + max.ToString();
            }
            else
            {
                // These sentinels mark an open bound, and SetLimits treats a value at or beyond
                // them as no limit. Greater keeps the high sentinel as max, which is why SetLimits
                // later picks Greater rather than Between.
                min = -99999.9999m;
                max = 99999.9999m;

                if (radLimitGreater.Checked)
                {
                    min = ctlGreater.Value.Decimal;
                    label = " >= " + min.ToString();
                }
                else if (radLimitLess.Checked)
                {
                    // Less-than becomes an inclusive maximum 0.01 below the entry, matching the
                    // boxes' two decimal places. Entering 20 gives max 19.99 and label " < 20".
                    max = ctlLess.Value.Decimal - 0.01m;
                    label = " < " + ctlLess.Value.Decimal.ToString();
                }
                else
                {
                    // The All option leaves both sentinels in place with an empty label.
                    label = "";
                }
            }
        }

        /// <summary>
        /// A min above the low sentinel together with a max below the high sentinel selects
        /// Between; a min alone selects Greater; a max alone selects Less, with 0.01 added back so
        /// a stored 19.99 shows as 20; neither selects All.
        /// </summary>
        protected void SetLimits(decimal min, decimal max)
        {
            if (min > -99999.9999m)
            {
                if (max < 99999.9999m)
                {
                    radLimitBetween.Checked = true;
                    ctlLo.Value = new NullableDecimal(min);
                    ctlHi.Value = new NullableDecimal(max);
                }
                else
                {
                    radLimitGreater.Checked = true;
                    ctlGreater.Value = new NullableDecimal(min);
                }
            }
            else if (max < 99999.9999m)
            {
                radLimitLess.Checked = true;
                ctlLess.Value = new NullableDecimal(max + 0.01m);
            }
            else
            {
                radLimitAll.Checked = true;
            }
        }

        #endregion Protected Methods

        #region Windows Form Designer generated code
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ctlHi = new PrisaTia.ctlAxNUD();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlLo = new PrisaTia.ctlAxNUD();
            this.ctlLess = new PrisaTia.ctlAxNUD();
            this.ctlGreater = new PrisaTia.ctlAxNUD();
            this.radLimitBetween = new System.Windows.Forms.RadioButton();
            this.radLimitLess = new System.Windows.Forms.RadioButton();
            this.radLimitGreater = new System.Windows.Forms.RadioButton();
            this.radLimitAll = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Visible = true;
            // 
            // ctlPeople
            // 
            this.ctlPeople.Visible = true;
            // 
            // lblSelectPeople
            // 
            this.lblSelectPeople.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(304, 480);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 480);
            this.btnPreview.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 480);
            this.btnSave.Visible = true;
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 312);
            this.ctlReportColumnsSelected1.Visible = true;
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 392);
            this.ctlReportOutput1.Visible = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.ctlHi,
                                                                                    this.label1,
                                                                                    this.ctlLo,
                                                                                    this.ctlLess,
                                                                                    this.ctlGreater,
                                                                                    this.radLimitBetween,
                                                                                    this.radLimitLess,
                                                                                    this.radLimitGreater,
                                                                                    this.radLimitAll});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 176);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(392, 128);
            this.groupBox1.TabIndex = 131;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Include people with total training hours...";
            // 
            // ctlHi
            // 
            this.ctlHi.Checked = true;
            this.ctlHi.DecimalPlaces = 2;
            this.ctlHi.FreeForm = false;
            this.ctlHi.Increment = new System.Decimal(new int[] {
                                                                    1,
                                                                    0,
                                                                    0,
                                                                    0});
            this.ctlHi.Location = new System.Drawing.Point(216, 96);
            this.ctlHi.Maximum = new System.Decimal(new int[] {
                                                                  -1,
                                                                  -1,
                                                                  -1,
                                                                  0});
            this.ctlHi.Minimum = new System.Decimal(new int[] {
                                                                  -1,
                                                                  -1,
                                                                  -1,
                                                                  -2147483648});
            this.ctlHi.Name = "ctlHi";
            this.ctlHi.ShowCheckBox = false;
            this.ctlHi.Size = new System.Drawing.Size(56, 20);
            this.ctlHi.TabEnable = true;
            this.ctlHi.TabIndex = 90;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(192, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 23);
            this.label1.TabIndex = 7;
            this.label1.Text = "and";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlLo
            // 
            this.ctlLo.Checked = true;
            this.ctlLo.DecimalPlaces = 2;
            this.ctlLo.FreeForm = false;
            this.ctlLo.Increment = new System.Decimal(new int[] {
                                                                    1,
                                                                    0,
                                                                    0,
                                                                    0});
            this.ctlLo.Location = new System.Drawing.Point(128, 96);
            this.ctlLo.Maximum = new System.Decimal(new int[] {
                                                                  -1,
                                                                  -1,
                                                                  -1,
                                                                  0});
            this.ctlLo.Minimum = new System.Decimal(new int[] {
                                                                  -1,
                                                                  -1,
                                                                  -1,
                                                                  -2147483648});
            this.ctlLo.Name = "ctlLo";
            this.ctlLo.ShowCheckBox = false;
            this.ctlLo.Size = new System.Drawing.Size(56, 20);
            this.ctlLo.TabEnable = true;
            this.ctlLo.TabIndex = 85;
            // 
            // ctlLess
            // 
            this.ctlLess.Checked = true;
            this.ctlLess.DecimalPlaces = 2;
            this.ctlLess.FreeForm = false;
            this.ctlLess.Increment = new System.Decimal(new int[] {
                                                                      1,
                                                                      0,
                                                                      0,
                                                                      0});
            this.ctlLess.Location = new System.Drawing.Point(96, 72);
            this.ctlLess.Maximum = new System.Decimal(new int[] {
                                                                    -1,
                                                                    -1,
                                                                    -1,
                                                                    0});
            this.ctlLess.Minimum = new System.Decimal(new int[] {
                                                                    -1,
                                                                    -1,
                                                                    -1,
                                                                    -2147483648});
            this.ctlLess.Name = "ctlLess";
            this.ctlLess.ShowCheckBox = false;
            this.ctlLess.Size = new System.Drawing.Size(56, 20);
            this.ctlLess.TabEnable = true;
            this.ctlLess.TabIndex = 75;
            // 
            // ctlGreater
            // 
            this.ctlGreater.Checked = true;
            this.ctlGreater.DecimalPlaces = 2;
            this.ctlGreater.FreeForm = false;
            this.ctlGreater.Increment = new System.Decimal(new int[] {
                                                                         1,
                                                                         0,
                                                                         0,
                                                                         0});
            this.ctlGreater.Location = new System.Drawing.Point(96, 48);
            this.ctlGreater.Maximum = new System.Decimal(new int[] {
                                                                       -1,
                                                                       -1,
                                                                       -1,
                                                                       0});
            this.ctlGreater.Minimum = new System.Decimal(new int[] {
                                                                       -1,
                                                                       -1,
                                                                       -1,
                                                                       -2147483648});
            this.ctlGreater.Name = "ctlGreater";
            this.ctlGreater.ShowCheckBox = false;
            this.ctlGreater.Size = new System.Drawing.Size(56, 20);
            this.ctlGreater.TabEnable = true;
            this.ctlGreater.TabIndex = 65;
            // 
            // radLimitBetween
            // 
            this.radLimitBetween.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radLimitBetween.Location = new System.Drawing.Point(8, 96);
            this.radLimitBetween.Name = "radLimitBetween";
            this.radLimitBetween.Size = new System.Drawing.Size(120, 24);
            this.radLimitBetween.TabIndex = 80;
            this.radLimitBetween.Text = "Total hours between";
            // 
            // radLimitLess
            // 
            this.radLimitLess.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radLimitLess.Location = new System.Drawing.Point(8, 72);
            this.radLimitLess.Name = "radLimitLess";
            this.radLimitLess.Size = new System.Drawing.Size(88, 24);
            this.radLimitLess.TabIndex = 70;
            this.radLimitLess.Text = "Total hours <";
            // 
            // radLimitGreater
            // 
            this.radLimitGreater.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radLimitGreater.Location = new System.Drawing.Point(8, 48);
            this.radLimitGreater.Name = "radLimitGreater";
            this.radLimitGreater.Size = new System.Drawing.Size(88, 24);
            this.radLimitGreater.TabIndex = 60;
            this.radLimitGreater.Text = "Total hours >=";
            // 
            // radLimitAll
            // 
            this.radLimitAll.Checked = true;
            this.radLimitAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radLimitAll.Location = new System.Drawing.Point(8, 24);
            this.radLimitAll.Name = "radLimitAll";
            this.radLimitAll.Size = new System.Drawing.Size(320, 24);
            this.radLimitAll.TabIndex = 50;
            this.radLimitAll.TabStop = true;
            this.radLimitAll.Text = "Include all selected people regardless of total hours";
            // 
            // frmFilter_CRAE_EducationBasis
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 512);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlReportOutput1,
                                                                          this.ctlPeriod,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.ctlPeople,
                                                                          this.lblSelectPeople,
                                                                          this.groupBox1});
            this.Name = "frmFilter_CRAE_EducationBasis";
            this.Text = "frmFilter_CRAE_EducationBasis";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
