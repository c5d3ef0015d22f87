/*
 * Shows a filter dialog for an employee compensation report and runs it for either one employee or
 * many. ShowDialog reads the server version to decide which options are offered. SyncMany then
 * swaps the single-person picker for the inherited people picker and records the mode in m_fMany.
 * OpenReport reads that flag, the period and the checkbox and hands them to a nested
 * AsyncQueryAndRunEC, whose WorkSafe queries compensation rows on its own connection and lays them
 * out with rptMatrix. UpdateReportSettings writes the checkbox back into the settings before
 * calling the base class.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

using PrisaTia;
using QuaroTo;
using TorvaTor;
using WellaRia;
using WelleFen;
using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilter_CRAE_EmployeeCompensation.
	/// </summary>
	public class frmFilter_CRAE_EmployeeCompensation : frmFilter_CRAE
    {
        #region GUI Code

        public frmFilter_CRAE_EmployeeCompensation()
        {
            InitializeComponent();
        }


		private System.Windows.Forms.LinkLabel lnkReportMany;
        protected SelriVel.ctlSelectPerson ctlEmployeeID;
        protected System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlSelectEmployee;
		private System.Windows.Forms.CheckBox chkExcludeNonbudgeted;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True while the form is in many-employee mode; it is set only through SyncMany and read
		/// by OpenReport to choose the query path.
		/// </summary>
		private bool m_fMany = false;

        public void ShowDialog(
			IWin32Window owner, 
			Global global, 
			EmployeeCompensationReportSettings report,
			bool manyEmployees)
        {
            ctlEmployeeID.Init( global, true );
			ctlEmployeeID.Requery(report.Filter.EmployeeID, SelectPersonOptionEnum.None);
			int iServerVersion;
			using( SqlConnection connection = global.OpenConnection() )
				iServerVersion = Company.GetServerVersion(connection);

			// With a server version of 150, for example, the mode link is enabled but the checkbox
			// below stays hidden, since the checkbox needs 219 or more.
			this.lnkReportMany.Enabled = iServerVersion >= 109;
			// Forces single-employee mode when the link is disabled, so a server below 109 can
			// never start in many mode.
			manyEmployees = manyEmployees && this.lnkReportMany.Enabled;

			this.chkExcludeNonbudgeted.Visible = iServerVersion >= 219;
			this.chkExcludeNonbudgeted.Checked = report.ExcludeNonBudgeted;

			// Applies the mode before handing control to the base dialog, so the visible picker
			// matches m_fMany.
			this.SyncMany(manyEmployees);
			base.OurShowDialog( owner, global, report );
        }

		private void lnkReportMany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.SyncMany(!this.m_fMany);
		}

		/// <summary>
		/// Keeps m_fMany and the visible controls in step: the employee panel shows in single mode,
		/// the inherited people picker and its label show in many mode, and the link text offers
		/// the other mode.
		/// </summary>
		void SyncMany(bool many)
		{
			this.m_fMany = many;
			this.pnlSelectEmployee.Visible = !many;
			this.ctlPeople.Visible = many;
			this.lblSelectPeople.Visible = many;
			this.lnkReportMany.Text = "Click here to run this report for "+(many ? "one employee." : "many employees.");
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lnkReportMany = new System.Windows.Forms.LinkLabel();
			this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlSelectEmployee = new System.Windows.Forms.Panel();
			this.chkExcludeNonbudgeted = new System.Windows.Forms.CheckBox();
			this.pnlSelectEmployee.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(8, 72);
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Size = new System.Drawing.Size(256, 24);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 392);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 392);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 392);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 224);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 304);
			this.ctlReportOutput1.Visible = true;
			// 
			// lnkReportMany
			// 
			this.lnkReportMany.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
			this.lnkReportMany.Name = "lnkReportMany";
			this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
			this.lnkReportMany.TabIndex = 15;
			this.lnkReportMany.TabStop = true;
			this.lnkReportMany.Text = "Click here to run this report for many employees.";
			this.lnkReportMany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkReportMany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Location = new System.Drawing.Point(64, 0);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.Size = new System.Drawing.Size(200, 22);
			this.ctlEmployeeID.TabIndex = 132;
			// 
			// label3
			// 
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 22);
			this.label3.TabIndex = 131;
			this.label3.Text = "Employee";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlSelectEmployee
			// 
			this.pnlSelectEmployee.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.label3,
																							this.ctlEmployeeID});
			this.pnlSelectEmployee.Location = new System.Drawing.Point(8, 8);
			this.pnlSelectEmployee.Name = "pnlSelectEmployee";
			this.pnlSelectEmployee.Size = new System.Drawing.Size(392, 24);
			this.pnlSelectEmployee.TabIndex = 13;
			// 
			// chkExcludeNonbudgeted
			// 
			this.chkExcludeNonbudgeted.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludeNonbudgeted.Location = new System.Drawing.Point(8, 200);
			this.chkExcludeNonbudgeted.Name = "chkExcludeNonbudgeted";
			this.chkExcludeNonbudgeted.Size = new System.Drawing.Size(264, 24);
			this.chkExcludeNonbudgeted.TabIndex = 21;
			this.chkExcludeNonbudgeted.Text = "Only include budgeted entries";
			// 
			// frmFilter_CRAE_EmployeeCompensation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 424);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople,
																		  this.chkExcludeNonbudgeted,
																		  this.lnkReportMany,
																		  this.pnlSelectEmployee});
			this.Name = "frmFilter_CRAE_EmployeeCompensation";
			this.Text = "frmFilter_CRAE_EmployeeCompensation";
			this.pnlSelectEmployee.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		protected override void OpenReport()
		{
            // Only single-employee mode needs a chosen person; many mode goes straight on to the
            // query.
            if( !this.m_fMany && this.ctlEmployeeID.SelectedID.IsNull )
			{
				StandardMsgs.Inform( this, "Select a person and try again.", "Select a Person" );
			}
			else
			{
				DateTime dt1, dt2;
				ctlPeriod.GetPeriod(out dt1, out dt2);
				string tPeriod = this.ctlPeriod.GetPeriodText(true);

				// The selected person's ID is passed in both modes, but WorkSafe reads it only in
				// single mode. The form closes only when Run returns true.
				AsyncQueryAndRunEC asynch = new AsyncQueryAndRunEC(this, m_oGlobal, (EmployeeCompensationReportSettings)m_oReport, m_oReportColumns, m_oColumnSelections, this.m_fMany, dt1, dt2, this.chkExcludeNonbudgeted.Checked, this.ctlEmployeeID.SelectedInt, tPeriod);
				if( asynch.Run() )
				{
					this.Close();
				}
			}
		}

		private class AsyncQueryAndRunEC : AsyncQueryAndRunReport
		{
			bool m_fMany;
			bool m_fExcludeNonBudgeted;
			DateTime m_dtStart, m_dtStop;
			int m_iEmployeeID;
			string m_tPeriodTitle;

			public AsyncQueryAndRunEC(Form owner, Global global, EmployeeCompensationReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections, bool many, DateTime start, DateTime stop, bool excludeNonBudgeted, int employeeID, string periodTitle) : base(owner, global, report, reportColumns, selections)
			{
				this.m_fExcludeNonBudgeted=excludeNonBudgeted;
				this.m_fMany=many;
				this.m_dtStart=start;
				this.m_dtStop=stop;
				this.m_iEmployeeID=employeeID;
				this.m_tPeriodTitle=periodTitle;
			}

			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				DataTable dt;
				string tReportTitle = m_oReport.Name;

				EmployeeCompensationReportSettings r2 = (EmployeeCompensationReportSettings)m_oReport;

				using( SqlConnection connection = m_oGlobal.OpenConnection() )
				{
					if( m_fMany )
					{
						// Turns the saved employee filter into a batch number on this connection,
						// which the second list query takes instead of one employee ID.
						int iBatch = r2.Filter.Batch(connection);
						using( IDataReader reader = EmployeeCompensations.ListAsDataReader2(connection, iBatch, m_dtStart, m_dtStop, m_fExcludeNonBudgeted ) )
						{
							dt = Data.ConvertDataReaderToDataTable(reader);
						}
					}
					else
					{
						string tPerson = People.GetFullNameFromPersonID(connection, m_iEmployeeID);
						// Builds the title from the report name and the person, adding a comma
						// when a period follows: name Pay, person P and period T give "Pay, P,T",
						// and with an empty period the title is "Pay, P".
						tReportTitle = tReportTitle + ", " + tPerson;
						if( m_tPeriodTitle.Length > 0 )
						{
							tReportTitle = tReportTitle + ",";
						}
						using( IDataReader reader = EmployeeCompensations.ListAsDataReader(connection, m_iEmployeeID, m_dtStart, m_dtStop, m_fExcludeNonBudgeted ) )
						{
							dt = Data.ConvertDataReaderToDataTable(reader);
						}
					}
				}

				tReportTitle = tReportTitle + m_tPeriodTitle;


				// No rows yields null instead of a report.
				if( dt.Rows.Count == 0 )
					return null;

				this.m_oSelections.InsureSelection("List As", m_oReportColumns, "Initials", "Last Name", "Full Name" );

				rptMatrix report = new rptMatrix();
				// The period is already in the title, so the subtitle passed here is empty.
				report.Run(dt.DefaultView, tReportTitle, "", LayoutColumnCollectionFlagEnum.SubtotalInGroupFooter, m_oReportColumns, m_oSelections, 0);
				return (ActiveReport)report;
			}
		}

		/// <summary>
		/// Stores the checkbox state in the settings before the base call fills the out parameters.
		/// </summary>
		protected override void UpdateReportSettings(out ReportColumnCollection reportColumns, out ReportColumnSelections columnSelections)
		{
			EmployeeCompensationReportSettings r = (EmployeeCompensationReportSettings)m_oReport;
			r.ExcludeNonBudgeted = this.chkExcludeNonbudgeted.Checked;

			base.UpdateReportSettings (out reportColumns, out columnSelections);
		}
    }
}
