/*
 * Provides a modal dialog for picking report columns and output options for a ReportTemplate4. It
 * also lets the caller preview the report or save the settings. OurShowDialog has to be called
 * before the buttons are used: it stores the global object and report, initialises both child
 * controls and shows the form modally. Preview and Save both first run the virtual
 * UpdateReportSettings, which reads the column control and copies its selections into the stored
 * report, and then assert that both results are set. Preview hands off to the virtual OpenReport,
 * which is empty here. Save opens a save dialog on the same report and refreshes the form caption
 * afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using GalneTec;
using SelriVel;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilter_CR.
	/// </summary>
	public class frmFilter_CR : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnPreview;
		protected System.Windows.Forms.Button btnSave;
        protected ctlReportColumnsSelected ctlReportColumnsSelected1;
        protected ctlReportOutput ctlReportOutput1;
        /// <summary>
        /// Holds the context passed to OurShowDialog. It is handed on to the save dialog.
        /// </summary>
        protected Global m_oGlobal;
        /// <summary>
        /// Filled by UpdateReportSettings on each Preview or Save, so it reflects the column
        /// control's state at the last click.
        /// </summary>
        protected ReportColumnCollection m_oReportColumns;
        /// <summary>
        /// Filled from the column control on each Preview or Save; UpdateReportSettings applies it
        /// to m_oReport.
        /// </summary>
        protected ReportColumnSelections m_oColumnSelections;
        /// <summary>
        /// The report being configured. It is set in OurShowDialog, updated by UpdateReportSettings
        /// and passed to the save dialog.
        /// </summary>
        protected ReportTemplate4 m_oReport;
        private System.ComponentModel.IContainer components = null;

        public frmFilter_CR()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Settings are written back to the report before OpenReport runs, so an override of
        /// OpenReport sees the current selections.
        /// </summary>
        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            UpdateReportSettings(out this.m_oReportColumns, out this.m_oColumnSelections);
            // The message asks overrides of UpdateReportSettings to call the base version, since
            // that is where both out values get assigned here.
            Debug.AssertIfNull(this.m_oReportColumns, "m_oReportColumns. (Call base.UpdateReportSettings in overload)");
            Debug.AssertIfNull(this.m_oColumnSelections, "m_oColumnSelections. (Call base.UpdateReportSettings in overload)");

            this.OpenReport();
        }

        protected virtual void OpenReport()
        {
        }

        //*************************************************
        //      Replacement for Form.ShowDialog
        //*************************************************
        protected virtual void OurShowDialog(IWin32Window owner, Global global, ReportTemplate4 report)
        {
            // Both arguments are checked first because each is stored and dereferenced below.
            Debug.AssertIfNull(global, "global");
            Debug.AssertIfNull(report, "report");

            this.m_oGlobal = global;
            this.m_oReport = report;
            // The caption comes from the report's own string form. btnSave_Click sets it again
            // after saving, because saving may change that text.
            this.Text = report.ToString();

            // The column control is given the report's own GetReportColumnCollection method as a
            // delegate, so it can fetch the available columns itself.
            this.ctlReportColumnsSelected1.Init(global, m_oReport, new GetReportColumnCollectionDelegate(report.GetReportColumnCollection));
            this.ctlReportOutput1.Init(global, m_oReport.ReportOutputSelections);

            // Blocks until the dialog closes. Cancel closes it through the DialogResult set on
            // btnCancel.
            base.ShowDialog(owner);
        }

        private void ctlReportColumnsSelected1_FinishedInit(object sender, System.EventArgs e)
        {
            //this part is overkill because it's a dialog
            this.btnSave.Enabled = true;
            // Both buttons start disabled in InitializeComponent and are enabled only here, so
            // neither can be clicked before the column control raises FinishedInit.
            this.btnPreview.Enabled = true;
        }

        /// <summary>
        /// Reads the selected columns and choices from the column control and writes them into
        /// m_oReport. An override that skips the base call must assign both out values itself.
        /// </summary>
        protected virtual void UpdateReportSettings(out ReportColumnCollection reportColumns, out ReportColumnSelections columnSelections)
        {
            reportColumns = this.ctlReportColumnsSelected1.GetReportColumns();
            columnSelections = this.ctlReportColumnsSelected1.GetSelections();

            // Mutates the stored report, so Preview and Save always act on the latest selections.
            columnSelections.CopyTo(m_oReport, reportColumns);
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Saving uses the same update step as Preview, so the saved report carries the current
            // column choices.
            UpdateReportSettings(out this.m_oReportColumns, out this.m_oColumnSelections);
            Debug.AssertIfNull(this.m_oReportColumns, "m_oReportColumns. (Call base.UpdateReportSettings in overload)");
            Debug.AssertIfNull(this.m_oColumnSelections, "m_oColumnSelections. (Call base.UpdateReportSettings in overload)");
            
            // The save dialog is disposed when the block ends, even if showing it throws.
            using (frmCustomReportsSave dialog = new frmCustomReportsSave())
            {
                dialog.ShowDialog(this, m_oGlobal, m_oReport);
                // Refreshes the caption, because the save dialog may have changed what the
                // report's ToString returns.
                this.Text = m_oReport.ToString();
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The components container is created nowhere in this file, so it may still be
				// null here.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.ctlReportColumnsSelected1 = new SelriVel.ctlReportColumnsSelected();
            this.ctlReportOutput1 = new ZenlaBex.ctlReportOutput();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.Location = new System.Drawing.Point(336, 176);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 130;
            this.btnCancel.Text = "Cancel";
            // 
            // btnPreview
            // 
            this.btnPreview.Enabled = false;
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPreview.Location = new System.Drawing.Point(232, 176);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 120;
            this.btnPreview.Text = "Preview...";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSave.Location = new System.Drawing.Point(8, 176);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 110;
            this.btnSave.Text = "&Save Settings...";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 8);
            this.ctlReportColumnsSelected1.Name = "ctlReportColumnsSelected1";
            this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(424, 72);
            this.ctlReportColumnsSelected1.TabIndex = 100;
            this.ctlReportColumnsSelected1.FinishedInit += new System.EventHandler(this.ctlReportColumnsSelected1_FinishedInit);
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 88);
            this.ctlReportOutput1.Name = "ctlReportOutput1";
            this.ctlReportOutput1.Size = new System.Drawing.Size(424, 80);
            this.ctlReportOutput1.TabIndex = 105;
            // 
            // frmFilter_CR
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 208);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlReportOutput1,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilter_CR";
            this.ShowInTaskbar = false;
            this.Text = "frmFilter_CR";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
