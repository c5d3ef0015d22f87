/*
 * Collects filters for a training report, either for one chosen employee or for many employees
 * matched by the base dialog's criteria. ShowDialog loads the saved TrainingReportSettings into
 * the controls and then opens the base dialog. OpenReport turns the controls into a
 * TrainingFilterV95, a column list, a title and a criteria line, saves the choices back to the
 * settings, runs the query and hands the table to rptMatrix. The report calls MyLayout, which
 * reads the m_oColumns list that OpenReport filled just before. m_fReportMany carries the current
 * mode between ToggleMany, ShowDialog and OpenReport.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using GalneTec;
using TorvaTor;
using SelriVel;

namespace ZenlaBex
{
    /// <summary>
    /// Adds training, start-date, completion and expiry choices to the base filter dialog, and a
    /// link that switches between one employee and many.
    /// </summary>
    public class frmFilterAdvancedTrainingV95 : frmFilterAdvanced
    {
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ctlSelectTraining ctlTrainings;
        private Label label2;
        private RadioButton radBeganBetween;
        private RadioButton radBeganAll;
        private RadioButton radCompletedBetween;
        private RadioButton radCompleted;
        private RadioButton radCompletedNever;
        private RadioButton radCompletedAll;
        private ctlAxPeriod ctlBegan;
        private ctlAxPeriod ctlCompleted;
        private LinkLabel lnkReportMany;
        /// <summary>
        /// False means one-employee mode. Only ToggleMany changes it, and each call flips the
        /// visible controls to match.
        /// </summary>
        private bool m_fReportMany = false;
        private Panel panel3;
        private ctlSelectPerson ctlSelectPerson1;
        private Label label1;
        protected DateTimePicker dtpExcludeExpired;
        private GroupBox groupBox3;
        private RadioButton radExpiresAll;
        private RadioButton radIncludeExpires;
        private RadioButton radExcludeExpires;
        protected DateTimePicker dtpIncludeExpired;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Column names in report order. OpenReport rebuilds this list on each run, and MyLayout
        /// reads it while the report is laid out.
        /// </summary>
        private ArrayList m_oColumns = new ArrayList();

        public frmFilterAdvancedTrainingV95()
        {
            InitializeComponent();
        }

        private void lnkReportMany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ToggleMany();
        }

        /// <summary>
        /// The visibility lines read the flag before it flips, so each call shows the controls for
        /// the mode being left. Going from one employee to many hides the employee picker (panel3)
        /// and shows the criteria filter. Swapping this order would invert the layout.
        /// </summary>
        private void ToggleMany()
        {
            panel3.Visible = m_fReportMany;
            labelInclude0.Visible = !m_fReportMany;
            ctlFilter1.Visible = !m_fReportMany;

            // toggle
            m_fReportMany = !m_fReportMany;

            string s = "Click here to run this report for ";

            if (m_fReportMany) s += "one employee.";
            else s += "many employees.";
            lnkReportMany.Text = s;
        }

        /// <summary>
        /// Each saved choice is mapped back to its radio button, and setting Checked fires the
        /// handlers that enable the matching date pickers.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global, bool many, NullableInt employeeID)
        {
            // The flag starts false, so one toggle puts the dialog in many-employee mode. Callers
            // must not toggle again.
            if (many) ToggleMany();
            // Opens for one employee: the people filter of the many-employees mode stays hidden until the link is clicked.
            else labelInclude0.Visible = ctlFilter1.Visible = false;

            TrainingReportSettings s = global.UserSettings.TrainingReportSettings;

            using (SqlConnection cn = global.OpenConnection())
            {
                // The connection stays open only for the training list query.
                this.ctlTrainings.Requery(cn, s.TrainingID, "<All>");
            }

            this.ctlSelectPerson1.Init(global);
            this.ctlSelectPerson1.Requery(employeeID, SelectPersonOptionEnum.AllEmployees);

            // If both saved flags are false, radExpiresAll keeps its designer default. If both are
            // true, the second assignment wins, because checking a radio button clears the others
            // in the same group box.
            this.radExcludeExpires.Checked   = s.ExcludeExpired;
            // Only the expiry choice is remembered. Both expiry dates reset to today on every
            // open.
            this.dtpExcludeExpired.Value     = DateTime.Today;
            this.radIncludeExpires.Checked   = s.IncludeExpired;
            this.dtpIncludeExpired.Value     = DateTime.Today;

            // Completed has three states. Null means any training, false means never completed,
            // and true with MinValue to MaxValue bounds means completed at any date. Any other
            // bounds restore the "between" choice.
            if(s.Completed.IsNull())
            {
                this.radCompletedAll.Checked = true;
            }
            else if(s.Completed.IsFalse())
            {
                this.radCompletedNever.Checked = true;
            }
            else if(s.CompletedMin == DateTime.MinValue && s.CompletedMax == DateTime.MaxValue)
            {
                this.radCompleted.Checked = true;
            }
            else
            {
                // Checking this radio fires radCompletedBetween_CheckedChanged, which enables
                // ctlCompleted before SetPeriod fills it.
                this.radCompletedBetween.Checked = true;
                this.ctlCompleted.SetPeriod(s.CompletedMin, s.CompletedMax);
            }

            if (s.BeganMin == DateTime.MinValue && s.BeganMax == DateTime.MaxValue)
            {
                this.radBeganAll.Checked = true;
            }
            else
            {
                this.radBeganBetween.Checked = true;
                this.ctlBegan.SetPeriod(s.BeganMin, s.BeganMax);
            }

            // The saved employee criteria go to the base dialog, so they come back in the next
            // session.
            base.ShowDialog(owner, global, s.Criteria);
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, so choosing any other completion option
        /// disables the picker again.
        /// </summary>
        private void radCompletedBetween_CheckedChanged(object sender, EventArgs e)
        {
            this.ctlCompleted.Enabled = this.radCompletedBetween.Checked;
        }

        private void radBeganBetween_CheckedChanged(object sender, EventArgs e)
        {
            this.ctlBegan.Enabled = this.radBeganBetween.Checked;
        }

        /// <summary>
        /// Reads every control into a filter and a column list, saves the choices, queries with one
        /// connection, and then shows either the report or a message explaining why it is empty.
        /// </summary>
        protected override void OpenReport()
        {
            // One-employee mode needs a chosen person to build its batch. Many mode uses the
            // criteria instead.
            if(!m_fReportMany && this.ctlSelectPerson1.IsNoneSelected)
            {
                throw new FriendlyException("Select an employee and try again.");
            }

            // This list fixes the report's column order. MyLayout adds only the names present in
            // the returned table, in this order.
            m_oColumns.Clear();
            
            m_oColumns.Add("Person");

            TrainingFilterV95 filter = new TrainingFilterV95();

            // The IsNull test below treats a null ID as "all training types".
            filter.TrainingID = this.ctlTrainings.SelectedID;

            // The expiry radios share one group box, so at most one of these limits is set. With
            // "regardless" checked, neither is set.
            if(this.radExcludeExpires.Checked) filter.ExcludeExpires = new NullableDate(this.dtpExcludeExpired.Value);
            if(this.radIncludeExpires.Checked) filter.ExpiresBefore  = new NullableDate(this.dtpIncludeExpired.Value);

            bool fSecurity = false;

            string reportTitle;

            string reportCriteria = "";

            // A Training column is needed only when all training types are listed.
            if(filter.TrainingID.IsNull) m_oColumns.Add("Training");
            
            m_oColumns.Add("Hours");
            m_oColumns.Add("Began");

            // This mirrors the mapping in ShowDialog: all gives null, never gives false, and both
            // completed options give true.
            if(this.radCompletedAll.Checked)
            {
                filter.Completed.SetToNull();
            }
            else if(this.radCompletedNever.Checked)
            {
                reportCriteria = "Never Completed";
                filter.Completed.Lower();
            }
            else
            {
                
                // The plain "completed" option leaves CompletedMin and CompletedMax as they are on
                // the new filter. Only the "between" option sets them.
                filter.Completed.Raise();

                if(this.radCompletedBetween.Checked)
                {
                    // Dropping the time part keeps the range on whole days.
                    filter.CompletedMin = this.ctlCompleted.Start.Date;
                    filter.CompletedMax = this.ctlCompleted.Stop.Date;
                    reportCriteria += "Completed " + NullableDate.FormatDateRange(filter.CompletedMin, filter.CompletedMax, DateFormat.MonthDayYear);
                }
            }

            // A Completed column would always be empty when only never-completed training is
            // listed.
            if(!filter.Completed.IsFalse()) m_oColumns.Add("Completed");
            
            m_oColumns.Add("Expires");

            if(this.radBeganBetween.Checked)
            {
                filter.BeganMin = this.ctlBegan.Start.Date;
                filter.BeganMax = this.ctlBegan.Stop.Date;

                // Criteria parts are joined with ";" and no spaces, e.g. "Never Completed;Started
                // …".
                if(reportCriteria.Length > 0) reportCriteria += ";";

                reportCriteria += "Started " + NullableDate.FormatDateRange(filter.BeganMin, filter.BeganMax, DateFormat.MonthDayYear);
            }            

            m_oColumns.Add("Comments");

            string criteriaDescriptions;

            ///////////////////////////////////////////////////////////////////
            // Remember this filter
            ///////////////////////////////////////////////////////////////////

            TrainingReportSettings settings = m_oGlobal.UserSettings.TrainingReportSettings;

            // Settings are saved before the query runs, so the choices are kept even when the
            // report comes back empty.
            settings.Criteria      = m_oCriteria;
            settings.BeganMax      = filter.BeganMax;
            settings.BeganMin      = filter.BeganMin;
            settings.Completed     = filter.Completed;
            settings.CompletedMax  = filter.CompletedMax;
            settings.CompletedMin  = filter.CompletedMin;
            settings.TrainingID    = filter.TrainingID;
            // Both flags are stored so ShowDialog can restore whichever expiry radio was checked.
            settings.ExcludeExpired= this.radExcludeExpires.Checked;
            settings.IncludeExpired= this.radIncludeExpires.Checked;
            
            DataTable dt;

            using(SqlConnection cn = m_oGlobal.OpenConnection())
            {
                ///////////////////////////////////////////////////////////////
                // Collect the necessary data for the report
                ///////////////////////////////////////////////////////////////

                if(m_fReportMany)
                {
                    // Many mode batches the people matched by the criteria. One-employee mode
                    // batches just the selected person.
                    filter.BatchID.ID  = m_oCriteria.Batch(cn);
                    // The title is built by appending. For one employee with completed training of
                    // every type it reads "<full name> Completed Training". In many mode the name
                    // part is empty.
                    reportTitle     = "";
                }
                else
                {
                    filter.BatchID.ID  = Batches.Prepare(cn, this.ctlSelectPerson1.SelectedInt);
                    reportTitle     = People.GetFullNameFromPersonID(cn , this.ctlSelectPerson1.SelectedInt) + " ";
                }

                if(filter.Completed.IsTrue()) reportTitle += "Completed ";

                if(filter.TrainingID.IsNull)
                {
                    reportTitle += "Training";
                }
                else
                {
                    reportTitle += this.ctlTrainings.SelectedText;
                }

                // fSecurity comes back false when some rows were withheld for lack of read
                // permission.
                dt = filter.ListAsTable(cn, out fSecurity);
                // Descriptions need the open connection, so they are fetched inside the using
                // block and appended after the date criteria.
                criteriaDescriptions = m_oCriteria.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
            }

            if(criteriaDescriptions.Length > 0)
            {
                // For example, "Never Completed" followed by the descriptions becomes "Never
                // Completed;<descriptions>".
                if(reportCriteria.Length > 0) reportCriteria += ";";

                reportCriteria += criteriaDescriptions;
            }

            if(dt.Rows.Count > 0)
            {
                // m_oColumns must be complete before Run, because the MyLayout delegate passed
                // here reads it.
                rptMatrix tmpMatrix = new rptMatrix();

                tmpMatrix.Run(dt.DefaultView, 
                    reportTitle,
                    reportCriteria,
                    LayoutColumnCollectionFlagEnum.None,
                    new LayoutMatrixDelegate(this.MyLayout),
                    0);

                // The viewer is shown under the MDI parent of this dialog's owner, so it stays
                // open after this dialog closes.
                Form parent = WindowUtilities.GetMDIParent(this.Owner);
            
                frmReportViewer f = new frmReportViewer();

                f.Show(parent, m_oGlobal, tmpMatrix);

                // The dialog closes before the permission notice, so that notice is parented to
                // the MDI parent rather than to this form.
                this.Close();

                if(!fSecurity)
                {
                    // With rows present, a false fSecurity means the report is only partial, so
                    // the report is shown and the user is told it is incomplete.
                    StandardMsgs.Inform(parent, "You lack read permission on some employee training.", "Incomplete Report");
                }
            }
            else
            {
                // With no rows, a false fSecurity means permissions hid everything. Otherwise the
                // filters simply matched nothing.
                if(!fSecurity)
                {
                    StandardMsgs.Inform(this, "You lack read permission on employee training.", "Empty Report");
                }
                else
                {
                    StandardMsgs.Inform(this, "No employee training matched your criteria.", "Empty Report");
                }
            }
        }

        /// <summary>
        /// Columns named in m_oColumns but absent from the table are skipped, so a missing column
        /// is never an error.
        /// </summary>
        private void MyLayout(ReportColumns engine, DataColumnCollection columns)
        {
            foreach(string s in m_oColumns)
            {
                // Columns are added in m_oColumns order, not in the table's order.
                if(columns.Contains(s)) engine.Add(columns[s], LayoutColumnFlagEnum.None, 0);
            }
        }

        private void radIncludeExpires_CheckedChanged(object sender, System.EventArgs e)
        {
            // The "regardless" radio has no handler. Checking it unchecks this radio, and this
            // handler then disables the picker.
            dtpIncludeExpired.Enabled = radIncludeExpires.Checked;
        }

        private void radExcludeExpires_CheckedChanged(object sender, System.EventArgs e)
        {
            // This handler mirrors radIncludeExpires_CheckedChanged for the exclude picker.
            dtpExcludeExpired.Enabled = radExcludeExpires.Checked;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null) components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The designer defaults check every "regardless"/"all" radio and disable every picker,
        /// which matches the handlers. The link area of 10 characters covers "Click here", the
        /// prefix ToggleMany keeps in both texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.ctlBegan = new ctlAxPeriod();
            this.radBeganBetween = new RadioButton();
            this.radBeganAll = new RadioButton();
            this.groupBox2 = new GroupBox();
            this.ctlCompleted = new ctlAxPeriod();
            this.radCompletedBetween = new RadioButton();
            this.radCompleted = new RadioButton();
            this.radCompletedNever = new RadioButton();
            this.radCompletedAll = new RadioButton();
            this.ctlTrainings = new ctlSelectTraining();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpExcludeExpired = new System.Windows.Forms.DateTimePicker();
            this.lnkReportMany = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ctlSelectPerson1 = new SelriVel.ctlSelectPerson();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radExpiresAll = new System.Windows.Forms.RadioButton();
            this.radIncludeExpires = new System.Windows.Forms.RadioButton();
            this.radExcludeExpires = new System.Windows.Forms.RadioButton();
            this.dtpIncludeExpired = new System.Windows.Forms.DateTimePicker();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            this.btnCancel.Location = new System.Drawing.Point(392, 464);
            this.btnCancel.TabIndex = 102;
            this.btnCancel.Visible = true;
            this.btnPreview.Location = new System.Drawing.Point(288, 464);
            this.btnPreview.TabIndex = 100;
            this.btnPreview.Visible = true;
            this.ctlFilter1.Size = new System.Drawing.Size(344, 24);
            this.ctlFilter1.Visible = true;
            this.labelInclude0.Visible = true;
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.ctlBegan,
                                                                                    this.radBeganBetween,
                                                                                    this.radBeganAll});
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 104);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 80);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Training Began";
            this.ctlBegan.Enabled = false;
            this.ctlBegan.Location = new System.Drawing.Point(232, 48);
            this.ctlBegan.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlBegan.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlBegan.Name = "ctlBegan";
            this.ctlBegan.ShowCheckBoxStart = false;
            this.ctlBegan.ShowCheckBoxStop = false;
            this.ctlBegan.Size = new System.Drawing.Size(240, 24);
            this.ctlBegan.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlBegan.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlBegan.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlBegan.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlBegan.TabIndex = 26;
            this.ctlBegan.ToText = "to";
            this.radBeganBetween.FlatStyle = FlatStyle.System;
            this.radBeganBetween.Location = new System.Drawing.Point(8, 48);
            this.radBeganBetween.Name = "radBeganBetween";
            this.radBeganBetween.Size = new System.Drawing.Size(200, 24);
            this.radBeganBetween.TabIndex = 24;
            this.radBeganBetween.Text = "Only list training that began between";
            this.radBeganBetween.CheckedChanged += new System.EventHandler(this.radBeganBetween_CheckedChanged);
            this.radBeganAll.Checked = true;
            this.radBeganAll.FlatStyle = FlatStyle.System;
            this.radBeganAll.Location = new System.Drawing.Point(8, 24);
            this.radBeganAll.Name = "radBeganAll";
            this.radBeganAll.Size = new System.Drawing.Size(272, 24);
            this.radBeganAll.TabIndex = 22;
            this.radBeganAll.TabStop = true;
            this.radBeganAll.Text = "List training regardless of when it began";
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.ctlCompleted,
                                                                                    this.radCompletedBetween,
                                                                                    this.radCompleted,
                                                                                    this.radCompletedNever,
                                                                                    this.radCompletedAll});
            this.groupBox2.FlatStyle = FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(8, 200);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(480, 128);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Training Completed";
            this.ctlCompleted.Enabled = false;
            this.ctlCompleted.Location = new System.Drawing.Point(232, 96);
            this.ctlCompleted.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlCompleted.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlCompleted.Name = "ctlCompleted";
            this.ctlCompleted.ShowCheckBoxStart = false;
            this.ctlCompleted.ShowCheckBoxStop = false;
            this.ctlCompleted.Size = new System.Drawing.Size(240, 24);
            this.ctlCompleted.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlCompleted.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlCompleted.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlCompleted.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlCompleted.TabIndex = 40;
            this.ctlCompleted.ToText = "to";
            this.radCompletedBetween.FlatStyle = FlatStyle.System;
            this.radCompletedBetween.Location = new System.Drawing.Point(8, 96);
            this.radCompletedBetween.Name = "radCompletedBetween";
            this.radCompletedBetween.Size = new System.Drawing.Size(224, 24);
            this.radCompletedBetween.TabIndex = 38;
            this.radCompletedBetween.Text = "Only list training that completed between";
            this.radCompletedBetween.CheckedChanged += new System.EventHandler(this.radCompletedBetween_CheckedChanged);
            this.radCompleted.FlatStyle = FlatStyle.System;
            this.radCompleted.Location = new System.Drawing.Point(8, 72);
            this.radCompleted.Name = "radCompleted";
            this.radCompleted.Size = new System.Drawing.Size(272, 24);
            this.radCompleted.TabIndex = 36;
            this.radCompleted.Text = "Only list training that completed";
            this.radCompletedNever.FlatStyle = FlatStyle.System;
            this.radCompletedNever.Location = new System.Drawing.Point(8, 48);
            this.radCompletedNever.Name = "radCompletedNever";
            this.radCompletedNever.Size = new System.Drawing.Size(272, 24);
            this.radCompletedNever.TabIndex = 34;
            this.radCompletedNever.Text = "Only list training that never completed";
            this.radCompletedAll.Checked = true;
            this.radCompletedAll.FlatStyle = FlatStyle.System;
            this.radCompletedAll.Location = new System.Drawing.Point(8, 24);
            this.radCompletedAll.Name = "radCompletedAll";
            this.radCompletedAll.Size = new System.Drawing.Size(272, 24);
            this.radCompletedAll.TabIndex = 32;
            this.radCompletedAll.TabStop = true;
            this.radCompletedAll.Text = "List training regardless of when it completed";
            this.ctlTrainings.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ctlTrainings.Location = new System.Drawing.Point(112, 72);
            this.ctlTrainings.MaxDropDownItems = 8;
            this.ctlTrainings.Name = "ctlTrainings";
            this.ctlTrainings.Size = new System.Drawing.Size(200, 21);
            this.ctlTrainings.TabIndex = 12;
            this.label2.Location = new System.Drawing.Point(8, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 21);
            this.label2.TabIndex = 10;
            this.label2.Text = "Type of Training";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.dtpExcludeExpired.Enabled = false;
            this.dtpExcludeExpired.Location = new System.Drawing.Point(208, 72);
            this.dtpExcludeExpired.Name = "dtpExcludeExpired";
            this.dtpExcludeExpired.TabIndex = 45;
            this.lnkReportMany.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
            this.lnkReportMany.Name = "lnkReportMany";
            this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
            this.lnkReportMany.TabIndex = 103;
            this.lnkReportMany.TabStop = true;
            this.lnkReportMany.Text = "Click here to run this report for many employees.";
            this.lnkReportMany.TextAlign = ContentAlignment.MiddleLeft;
            this.lnkReportMany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
            this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.ctlSelectPerson1,
                                                                                 this.label1});
            this.panel3.Location = new System.Drawing.Point(8, 8);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(480, 24);
            this.panel3.TabIndex = 104;
            this.ctlSelectPerson1.Location = new System.Drawing.Point(56, 0);
            this.ctlSelectPerson1.Name = "ctlSelectPerson1";
            this.ctlSelectPerson1.Size = new System.Drawing.Size(208, 21);
            this.ctlSelectPerson1.TabIndex = 8;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 21);
            this.label1.TabIndex = 7;
            this.label1.Text = "Employee";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.dtpIncludeExpired,
                                                                                    this.radExcludeExpires,
                                                                                    this.radIncludeExpires,
                                                                                    this.radExpiresAll,
                                                                                    this.dtpExcludeExpired});
            this.groupBox3.FlatStyle = FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(8, 344);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(480, 104);
            this.groupBox3.TabIndex = 40;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Training Expires";
            this.radExpiresAll.Checked = true;
            this.radExpiresAll.FlatStyle = FlatStyle.System;
            this.radExpiresAll.Location = new System.Drawing.Point(8, 24);
            this.radExpiresAll.Name = "radExpiresAll";
            this.radExpiresAll.Size = new System.Drawing.Size(344, 24);
            this.radExpiresAll.TabIndex = 41;
            this.radExpiresAll.TabStop = true;
            this.radExpiresAll.Text = "List training regardless of when it expires";
            this.radIncludeExpires.FlatStyle = FlatStyle.System;
            this.radIncludeExpires.Location = new System.Drawing.Point(8, 48);
            this.radIncludeExpires.Name = "radIncludeExpires";
            this.radIncludeExpires.Size = new System.Drawing.Size(184, 24);
            this.radIncludeExpires.TabIndex = 42;
            this.radIncludeExpires.Text = "List training that expires before";
            this.radIncludeExpires.CheckedChanged += new System.EventHandler(this.radIncludeExpires_CheckedChanged);
            this.radExcludeExpires.FlatStyle = FlatStyle.System;
            this.radExcludeExpires.Location = new System.Drawing.Point(8, 72);
            this.radExcludeExpires.Name = "radExcludeExpires";
            this.radExcludeExpires.Size = new System.Drawing.Size(200, 24);
            this.radExcludeExpires.TabIndex = 44;
            this.radExcludeExpires.Text = "Exclude training that expires before";
            this.radExcludeExpires.CheckedChanged += new System.EventHandler(this.radExcludeExpires_CheckedChanged);
            this.dtpIncludeExpired.Enabled = false;
            this.dtpIncludeExpired.Location = new System.Drawing.Point(208, 48);
            this.dtpIncludeExpired.Name = "dtpIncludeExpired";
            this.dtpIncludeExpired.TabIndex = 43;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(498, 496);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.ctlFilter1,
                                                                          this.labelInclude0,
                                                                          this.groupBox3,
                                                                          this.lnkReportMany,
                                                                          this.ctlTrainings,
                                                                          this.label2,
                                                                          this.groupBox2,
                                                                          this.groupBox1,
                                                                          this.panel3});
            this.Name = "frmFilterAdvancedTrainingV95";
            this.Text = "Training";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }

}
