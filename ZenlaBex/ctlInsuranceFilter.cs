/*
 * A user control for editing a BenefitFilter. Init copies a filter's values into check boxes,
 * drop-down lists, period pickers and a working copy of the employee criteria. SetFilter later
 * writes the current screen state back into a filter. SetFilter depends on the working copy that
 * Init creates, so Init must run first. Each optional criterion has a check box: its
 * CheckedChanged handler enables the matching input, and SetFilter reads that input only while the
 * box is checked.
 */
namespace ZenlaBex
{
    using WelleFen;
    using PrisaTia;
    using WellaRia;
    using QuaroTo;
    using SelriVel;
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for ctlInsuranceFilter.
    /// </summary>
    public class ctlInsuranceFilter : UserControl
    {
        /// <summary>
        /// The six check boxes declared here each gate one optional criterion. When the filter
        /// passed to Init already holds a value for a criterion, Init checks its box.
        /// </summary>
        private CheckBox chkBenefit;
        private CheckBox chkProvider;
        private CheckBox chkPlan;
        private CheckBox chkCoverage;
        private CheckBox chkZIP;
        private CheckBox chkDOB;
        private ctlComboPlan ctlPlan;
        private ctlComboCoverage ctlCoverage;
        private ctlComboProvider ctlProvider;
        private TextBox txtZIP;
        private ctlAxPeriod ctlDOB;
        private ctlSelectInsurance ctlInsuranceID;
        private CheckBox chkExcludeInactive;
        protected Label label1;
        protected ctlFilter ctlFilter1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        protected ctlFilterList ctlEnrolled;
        private TabPage tabPage3;
        protected ctlFilterList ctlTerm;
        private TabPage tabPage4;
        private CheckBox chkAllAdvancePay;
        private CheckBox chkAllCOBRA;
        /// <summary>
        /// Working copy of the employee criteria, edited through ctlFilter1. It is null until Init
        /// assigns it, so SetFilter's CopyTo call on it requires Init to have run first.
        /// </summary>
        private FilterCriteriaEmployees m_oFilterEmployees;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Constructor and Dispose
        /// <summary>
        /// Constructor.
        /// </summary>
        public ctlInsuranceFilter()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null ) 
                    components.Dispose();
            }
            // Runs whether or not disposing is true, so the base control still releases its own
            // resources when called from the finalizer path.
            base.Dispose( disposing );
        }
        #endregion

        #region Methods
        /// <summary>
        /// Validate periods.
        /// </summary>
        public bool ValidateDOB()
        {
            // An unchecked birth-date box never blocks validation, whatever the period holds.
            if(chkDOB.Checked == false)
                return true;
            return ctlDOB.ValidatePeriod();
        }
        /// <summary>
        /// Set filter.
        /// </summary>
        public void SetFilter(BenefitFilter filter)
        {
            // Both the enrollment period and the termination period use these locals in turn. Each
            // pair is copied into the filter before the locals are overwritten.
            DateTime dtStart;
            DateTime dtStop;

            // Resets the filter before applying settings, so a criterion whose box is unchecked
            // keeps its reset value rather than a value left from earlier.
            filter.Reset();
            // Copies the working employee criteria into the filter's own object (a new one from
            // Reset), so later edits in ctlFilter1 do not reach the filter.
            m_oFilterEmployees.CopyTo(filter.FilterEmployees);

            if(this.chkExcludeInactive.Checked)
                filter.ExcludeInactive = true;

            // Sets the ID on the filter's existing BenefitID object instead of replacing that
            // object.
            if(this.chkBenefit.Checked)
                filter.BenefitID.ID = this.ctlInsuranceID.SelectedInt;

            if(this.chkProvider.Checked)
                filter.Provider = this.ctlProvider.Text;

            if(this.chkPlan.Checked)
                filter.Plan = this.ctlPlan.Text;

            if(this.chkCoverage.Checked)
                filter.Coverage = this.ctlCoverage.Text;

            if(this.chkZIP.Checked)
                filter.ZIP = this.txtZIP.Text;

            if(this.chkDOB.Checked)
            {
                // Only the date part is kept, so any time of day on the period bounds is dropped.
                filter.DOBStart = this.ctlDOB.Start.Date;
                filter.DOBStop = this.ctlDOB.Stop.Date;
            }

            // These two flags are always written, checked or not, unlike the optional criteria
            // above.
            filter.IncludeAllAdvancePay = this.chkAllAdvancePay.Checked;
            filter.IncludeAllCOBRA = this.chkAllCOBRA.Checked;

            // The two dates are tested as a pair below. For example, if the start is MinValue but
            // the stop is a real date, the test fails, so EnrolledNull is lowered and the stop
            // bound applies.
            this.ctlEnrolled.GetPeriod(out dtStart, out dtStop);
            filter.EnrolledStart = dtStart;
            filter.EnrolledStop = dtStop;

            // A period of MinValue to MaxValue means no enrollment limit, so the null flag is set
            // to match every employee; any narrower bound lowers the flag so the dates apply.
            if(filter.EnrolledStart == DateTime.MinValue &&
                filter.EnrolledStop == DateTime.MaxValue)
            {
                filter.EnrolledNull.SetToNull();
            }
            else
            {
                filter.EnrolledNull.Lower();
            }

            // Reusing the locals is harmless because the enrollment dates were already stored on
            // the filter.
            this.ctlTerm.GetPeriod(out dtStart, out dtStop);
            filter.TerminatedStart = dtStart;
            filter.TerminatedStop = dtStop;

            // Same rule as enrollment: an unbounded termination period sets the null flag, and any
            // bound lowers it.
            if(filter.TerminatedStart == DateTime.MinValue &&
                filter.TerminatedStop == DateTime.MaxValue)
            {
                filter.TerminatedNull.SetToNull();
            }
            else
            {
                filter.TerminatedNull.Lower();
            }
        }
        /// <summary>
        /// Initialize.
        /// </summary>
        public void Init(Global global, BenefitFilter filter)
        {
            // Both arguments are dereferenced right after these checks, so callers must pass
            // non-null values.
            Debug.AssertIfNull(global, "global");
            Debug.AssertIfNull(filter, "filter");
            // Works on a copy of the filter's employee criteria, so edits in ctlFilter1 do not
            // touch the caller's filter until SetFilter runs.
            m_oFilterEmployees = new FilterCriteriaEmployees();
            // CopyTo fills the fresh object from the filter's criteria, leaving the filter's own
            // criteria object untouched.
            filter.FilterEmployees.CopyTo(m_oFilterEmployees);
            ctlFilter1.Init(global, m_oFilterEmployees);
            // Each period list starts from the filter's stored dates. SetFilter reads them back
            // through GetPeriod, so a period left untouched round-trips unchanged.
            ctlTerm.Init(global, new SelectedPeriodCustom(filter.TerminatedStart, filter.TerminatedStop));
            ctlEnrolled.Init(global, new SelectedPeriodCustom(filter.EnrolledStart, filter.EnrolledStop));
            // All four lists are filled on one connection, which closes when the block ends; they
            // must be filled before the saved values below are selected in them.
            using(SqlConnection connection = global.OpenConnection())
            {
                ctlProvider.Requery(connection);
                ctlPlan.Requery(connection);
                // NullableInt.Null is passed so the coverage list is not limited by any value.
                ctlCoverage.Requery(connection, NullableInt.Null);
                ctlInsuranceID.Requery(connection);
            }

            // These three flags are assigned directly, so Init can set them off as well as on. The
            // optional criteria below are only ever switched on.
            this.chkAllAdvancePay.Checked = filter.IncludeAllAdvancePay;
            this.chkAllCOBRA.Checked = filter.IncludeAllCOBRA;
            this.chkExcludeInactive.Checked = filter.ExcludeInactive;

            // A stored criterion turns its check box on, and the CheckedChanged handler then
            // enables the matching input; an empty or null value leaves the box off.
            if(!filter.BenefitID.IsNull)
            {
                this.chkBenefit.Checked = true;
                this.ctlInsuranceID.SelectedInt = filter.BenefitID.ID;
            }

            // Provider, Plan, Coverage and ZIP are tested through Length, so the filter must hold
            // non-null strings for them. An empty string counts as unset.
            if(filter.Provider.Length > 0)
            {
                this.chkProvider.Checked = true;
                this.ctlProvider.Text = filter.Provider;
            }

            if(filter.Plan.Length > 0)
            {
                this.chkPlan.Checked = true;
                this.ctlPlan.Text = filter.Plan;
            }

            if(filter.Coverage.Length > 0)
            {
                this.chkCoverage.Checked = true;
                this.ctlCoverage.Text = filter.Coverage;
            }

            if(filter.ZIP.Length > 0)
            {
                this.chkZIP.Checked = true;
                this.txtZIP.Text = filter.ZIP;
            }

            // Birth date counts as set when either bound differs from MinValue/MaxValue, matching
            // the unbounded form SetFilter writes only when the box is checked.
            if(filter.DOBStart != DateTime.MinValue ||
                filter.DOBStop != DateTime.MaxValue)
            {
                this.chkDOB.Checked = true;
                this.ctlDOB.SetPeriod(filter.DOBStart, filter.DOBStop);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlInsuranceID = new SelriVel.ctlSelectInsurance();
            this.ctlDOB = new PrisaTia.ctlAxPeriod();
            this.txtZIP = new System.Windows.Forms.TextBox();
            this.ctlProvider = new SelriVel.ctlComboProvider();
            this.ctlCoverage = new SelriVel.ctlComboCoverage();
            this.ctlPlan = new SelriVel.ctlComboPlan();
            this.chkDOB = new System.Windows.Forms.CheckBox();
            this.chkZIP = new System.Windows.Forms.CheckBox();
            this.chkCoverage = new System.Windows.Forms.CheckBox();
            this.chkPlan = new System.Windows.Forms.CheckBox();
            this.chkProvider = new System.Windows.Forms.CheckBox();
            this.chkBenefit = new System.Windows.Forms.CheckBox();
            this.chkExcludeInactive = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlFilter1 = new SelriVel.ctlFilter();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ctlEnrolled = new ZenlaBex.ctlFilterList();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ctlTerm = new ZenlaBex.ctlFilterList();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.chkAllCOBRA = new System.Windows.Forms.CheckBox();
            this.chkAllAdvancePay = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlInsuranceID
            // 
            this.ctlInsuranceID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlInsuranceID.Enabled = false;
            this.ctlInsuranceID.Location = new System.Drawing.Point(80, 32);
            this.ctlInsuranceID.MaxDropDownItems = 8;
            this.ctlInsuranceID.Name = "ctlInsuranceID";
            this.ctlInsuranceID.Size = new System.Drawing.Size(176, 21);
            this.ctlInsuranceID.TabIndex = 45;
            // 
            // ctlDOB
            // 
            this.ctlDOB.Enabled = false;
            this.ctlDOB.Location = new System.Drawing.Point(120, 152);
            this.ctlDOB.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlDOB.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlDOB.Name = "ctlDOB";
            this.ctlDOB.ShowCheckBoxStart = false;
            this.ctlDOB.ShowCheckBoxStop = false;
            this.ctlDOB.Size = new System.Drawing.Size(240, 24);
            this.ctlDOB.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlDOB.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlDOB.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlDOB.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlDOB.TabIndex = 95;
            this.ctlDOB.ToText = "to";
            // 
            // txtZIP
            // 
            this.txtZIP.Enabled = false;
            this.txtZIP.Location = new System.Drawing.Point(120, 128);
            this.txtZIP.Name = "txtZIP";
            this.txtZIP.Size = new System.Drawing.Size(104, 20);
            this.txtZIP.TabIndex = 85;
            this.txtZIP.Text = "";
            // 
            // ctlProvider
            // 
            this.ctlProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlProvider.Enabled = false;
            this.ctlProvider.Location = new System.Drawing.Point(80, 56);
            this.ctlProvider.Name = "ctlProvider";
            this.ctlProvider.Size = new System.Drawing.Size(176, 21);
            this.ctlProvider.TabIndex = 55;
            // 
            // ctlCoverage
            // 
            this.ctlCoverage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlCoverage.Enabled = false;
            this.ctlCoverage.Location = new System.Drawing.Point(80, 104);
            this.ctlCoverage.Name = "ctlCoverage";
            this.ctlCoverage.Size = new System.Drawing.Size(176, 21);
            this.ctlCoverage.TabIndex = 75;
            // 
            // ctlPlan
            // 
            this.ctlPlan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlPlan.Enabled = false;
            this.ctlPlan.Location = new System.Drawing.Point(80, 80);
            this.ctlPlan.Name = "ctlPlan";
            this.ctlPlan.Size = new System.Drawing.Size(176, 21);
            this.ctlPlan.TabIndex = 65;
            // 
            // chkDOB
            // 
            this.chkDOB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDOB.Location = new System.Drawing.Point(8, 152);
            this.chkDOB.Name = "chkDOB";
            this.chkDOB.TabIndex = 90;
            this.chkDOB.Text = "Date of Birth";
            this.chkDOB.CheckedChanged += new System.EventHandler(this.chkDOB_CheckedChanged);
            // 
            // chkZIP
            // 
            this.chkZIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkZIP.Location = new System.Drawing.Point(8, 128);
            this.chkZIP.Name = "chkZIP";
            this.chkZIP.Size = new System.Drawing.Size(112, 24);
            this.chkZIP.TabIndex = 80;
            this.chkZIP.Text = "ZIP / Postal Code";
            this.chkZIP.CheckedChanged += new System.EventHandler(this.chkZIP_CheckedChanged);
            // 
            // chkCoverage
            // 
            this.chkCoverage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCoverage.Location = new System.Drawing.Point(8, 104);
            this.chkCoverage.Name = "chkCoverage";
            this.chkCoverage.Size = new System.Drawing.Size(72, 24);
            this.chkCoverage.TabIndex = 70;
            this.chkCoverage.Text = "Coverage";
            this.chkCoverage.CheckedChanged += new System.EventHandler(this.chkCoverage_CheckedChanged);
            // 
            // chkPlan
            // 
            this.chkPlan.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkPlan.Location = new System.Drawing.Point(8, 80);
            this.chkPlan.Name = "chkPlan";
            this.chkPlan.Size = new System.Drawing.Size(72, 24);
            this.chkPlan.TabIndex = 60;
            this.chkPlan.Text = "Plan";
            this.chkPlan.CheckedChanged += new System.EventHandler(this.chkPlan_CheckedChanged);
            // 
            // chkProvider
            // 
            this.chkProvider.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkProvider.Location = new System.Drawing.Point(8, 56);
            this.chkProvider.Name = "chkProvider";
            this.chkProvider.Size = new System.Drawing.Size(72, 24);
            this.chkProvider.TabIndex = 50;
            this.chkProvider.Text = "Provider";
            this.chkProvider.CheckedChanged += new System.EventHandler(this.chkProvider_CheckedChanged);
            // 
            // chkBenefit
            // 
            this.chkBenefit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkBenefit.Location = new System.Drawing.Point(8, 32);
            this.chkBenefit.Name = "chkBenefit";
            this.chkBenefit.Size = new System.Drawing.Size(72, 24);
            this.chkBenefit.TabIndex = 40;
            this.chkBenefit.Text = "Benefit";
            this.chkBenefit.CheckedChanged += new System.EventHandler(this.chkBenefit_CheckedChanged);
            // 
            // chkExcludeInactive
            // 
            this.chkExcludeInactive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkExcludeInactive.Location = new System.Drawing.Point(8, 8);
            this.chkExcludeInactive.Name = "chkExcludeInactive";
            this.chkExcludeInactive.Size = new System.Drawing.Size(264, 24);
            this.chkExcludeInactive.TabIndex = 35;
            this.chkExcludeInactive.Text = "Exclude people who are not actively enrolled";
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 21);
            this.label1.TabIndex = 31;
            this.label1.Text = "Include employees matching";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.ctlFilter1.Location = new System.Drawing.Point(152, 0);
            this.ctlFilter1.Name = "ctlFilter1";
            this.ctlFilter1.Size = new System.Drawing.Size(344, 24);
            this.ctlFilter1.TabIndex = 32;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.tabPage1,
                                                                                      this.tabPage2,
                                                                                      this.tabPage3,
                                                                                      this.tabPage4});
            this.tabControl1.Location = new System.Drawing.Point(0, 32);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(496, 208);
            this.tabControl1.TabIndex = 33;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.chkProvider,
                                                                                   this.ctlPlan,
                                                                                   this.ctlInsuranceID,
                                                                                   this.chkCoverage,
                                                                                   this.txtZIP,
                                                                                   this.ctlProvider,
                                                                                   this.ctlCoverage,
                                                                                   this.chkExcludeInactive,
                                                                                   this.chkBenefit,
                                                                                   this.ctlDOB,
                                                                                   this.chkZIP,
                                                                                   this.chkPlan,
                                                                                   this.chkDOB});
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(488, 182);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Insurance Filter";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.ctlEnrolled});
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(488, 182);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Enrollment Date";
            // 
            // ctlEnrolled
            // 
            this.ctlEnrolled.LabelAll = "Include employees regardless of date enrolled";
            this.ctlEnrolled.LabelPayroll = "Include employees enrolled during payroll";
            this.ctlEnrolled.LabelPeriod = "Include employees enrolled during";
            this.ctlEnrolled.LabelRange = "Include employees enrolled between";
            this.ctlEnrolled.Location = new System.Drawing.Point(8, 8);
            this.ctlEnrolled.Name = "ctlEnrolled";
            this.ctlEnrolled.Size = new System.Drawing.Size(456, 128);
            this.ctlEnrolled.TabIndex = 21;
            this.ctlEnrolled.Title = "Only include employees enrolled between...";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.ctlTerm});
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(488, 182);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Termination Date";
            // 
            // ctlTerm
            // 
            this.ctlTerm.LabelAll = "Include employees regardless of date discontinued";
            this.ctlTerm.LabelPayroll = "Include employees discontinued during payroll";
            this.ctlTerm.LabelPeriod = "Include employees discontinued during";
            this.ctlTerm.LabelRange = "Include employees discontinued between";
            this.ctlTerm.Location = new System.Drawing.Point(8, 8);
            this.ctlTerm.Name = "ctlTerm";
            this.ctlTerm.Size = new System.Drawing.Size(472, 128);
            this.ctlTerm.TabIndex = 22;
            this.ctlTerm.Title = "Only include employees who discontinued/declined/terminated benefit between...";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.chkAllCOBRA,
                                                                                   this.chkAllAdvancePay});
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(488, 182);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Audit";
            // 
            // chkAllCOBRA
            // 
            this.chkAllCOBRA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAllCOBRA.Location = new System.Drawing.Point(8, 32);
            this.chkAllCOBRA.Name = "chkAllCOBRA";
            this.chkAllCOBRA.Size = new System.Drawing.Size(392, 24);
            this.chkAllCOBRA.TabIndex = 92;
            this.chkAllCOBRA.Text = "Include employees enrolled in COBRA regardless of other filter settings";
            // 
            // chkAllAdvancePay
            // 
            this.chkAllAdvancePay.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAllAdvancePay.Location = new System.Drawing.Point(8, 8);
            this.chkAllAdvancePay.Name = "chkAllAdvancePay";
            this.chkAllAdvancePay.Size = new System.Drawing.Size(392, 24);
            this.chkAllAdvancePay.TabIndex = 91;
            this.chkAllAdvancePay.Text = "Include advanced pay employees regardless of other filter settings";
            // 
            // ctlInsuranceFilter
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.tabControl1,
                                                                          this.label1,
                                                                          this.ctlFilter1});
            this.Name = "ctlInsuranceFilter";
            this.Size = new System.Drawing.Size(496, 240);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Each check box enables only its own input, which the designer creates disabled;
        /// SetFilter reads an input only while its box is checked.
        /// </summary>
        private void chkBenefit_CheckedChanged(object sender, EventArgs e)
        {
            // Init checks boxes in code, which also raises this event, so restored criteria get
            // their inputs enabled without extra calls.
            ctlInsuranceID.Enabled = chkBenefit.Checked;
        }

        /// <summary>
        /// If the box is checked with no provider chosen, SetFilter stores the empty Text. Init
        /// then treats that empty string as no provider and leaves the box off. The plan and
        /// coverage handlers below behave the same way.
        /// </summary>
        private void chkProvider_CheckedChanged(object sender, EventArgs e)
        {
            ctlProvider.Enabled = chkProvider.Checked;        
        }

        private void chkPlan_CheckedChanged(object sender, EventArgs e)
        {
            ctlPlan.Enabled = chkPlan.Checked;        
        }

        private void chkCoverage_CheckedChanged(object sender, EventArgs e)
        {
            ctlCoverage.Enabled = chkCoverage.Checked;        

        }

        /// <summary>
        /// The ZIP text is copied unchanged by SetFilter, with no format check in this control. A
        /// checked but empty box therefore stores an empty string, which Init reads back as no ZIP
        /// criterion.
        /// </summary>
        private void chkZIP_CheckedChanged(object sender, EventArgs e)
        {
            txtZIP.Enabled = chkZIP.Checked;        
        }

        private void chkDOB_CheckedChanged(object sender, EventArgs e)
        {
            // When chkDOB is unchecked, the period picker is disabled and ValidateDOB skips it. A
            // period picker that is turned off therefore never blocks validation or reaches the
            // filter.
            ctlDOB.Enabled = chkDOB.Checked;
        }
    }
}
