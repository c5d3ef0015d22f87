/*
 * Shows a filter dialog for an occurrences detail report, where the user picks an occurrence type
 * and whether expired entries are included. ShowDialog loads those choices from the settings,
 * UpdateReportSettings writes them back, and OpenReport passes the period into a nested
 * AsyncQueryAndRunOccurrencesD. Its WorkSafe builds an OccurrenceFilter from the settings and
 * queries a table on its own connection. It then extends the subtitle with the type and employee
 * names and lays out the rows with rptMatrix.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using PrisaTia;
using QuaroTo;
using TorvaTor;
using WellaRia;
using WelleFen;

using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	///	<summary>
	/// Summary description for frmFilter_CRAE_OccurrenceD.
	///	</summary>
	public class frmFilter_CRAE_OccurrenceD : frmFilter_CRAE
	{
		/// <summary>
		/// Starts checked in the designer, but ShowDialog overwrites it from the saved settings.
		/// </summary>
		private System.Windows.Forms.CheckBox chkExpired;
		private System.Windows.Forms.Label label2;
		private SelriVel.ctlSelectOccurrenceType ctlTypeID;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region GUI Code

		public frmFilter_CRAE_OccurrenceD()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, OccurrencesReportSettings report)
		{
			this.ctlTypeID.Init( global );
			// Fills the list, including an <All> entry, before selecting the saved type ID.
			this.ctlTypeID.Requery( "<All>" );
			this.ctlTypeID.SelectedID = report.TypeID;
			this.chkExpired.Checked = report.IncludeExpired;

			base.OurShowDialog( owner, global, report );
		}

		protected override void UpdateReportSettings(out ReportColumnCollection reportColumns, out ReportColumnSelections columnSelections)
		{
			OccurrencesReportSettings r = (OccurrencesReportSettings)m_oReport;
			// Copies the selected type into the settings' TypeID through CopyTo.
			this.ctlTypeID.SelectedID.CopyTo(r.TypeID);
			r.IncludeExpired = this.chkExpired.Checked;

			base.UpdateReportSettings (out reportColumns, out columnSelections);
		}

		/// <summary>
		/// No person check here: the employee filter is held in the settings, and WorkSafe reads it
		/// from there.
		/// </summary>
		protected override void OpenReport()
		{
			DateTime dt1, dt2;
			this.ctlPeriod.GetPeriod(out dt1, out dt2);
			string tPeriod = this.ctlPeriod.GetPeriodText(true);

			AsyncQueryAndRunOccurrencesD asynch = new AsyncQueryAndRunOccurrencesD(this, m_oGlobal, (OccurrencesReportSettings)m_oReport, m_oReportColumns, m_oColumnSelections, dt1, dt2, tPeriod);
			if( asynch.Run() )
			{
				this.Close();
			}
		}

		#endregion

		private class AsyncQueryAndRunOccurrencesD : AsyncQueryAndRunReport
		{
			string m_tPeriodTitle;
			DateTime m_dtStart, m_dtStop;

			public AsyncQueryAndRunOccurrencesD(Form owner, Global global, OccurrencesReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections, DateTime start, DateTime stop, string periodTitle) : base(owner, global, report, reportColumns, selections)
			{
				this.m_oReport = report;

				this.m_dtStart = start;
				this.m_dtStop = stop;
				this.m_tPeriodTitle = periodTitle;
			}

			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				DataTable dt;

				string tReportTitle = m_oReport.Name;
				OccurrencesReportSettings r2 = (OccurrencesReportSettings)m_oReport;

				OccurrenceFilter f2 = new OccurrenceFilter();
				f2.Employees = r2.Filter;
				f2.DayMin = m_dtStart;
				f2.DayMax = m_dtStop;
				f2.TypeID = r2.TypeID;
				// Unless expired entries are wanted, the minimum expiry is set to midnight at the
				// start of tomorrow; Today.AddDays(1) on any day D gives D+1 at 00:00.
				if( !r2.IncludeExpired )
				{
					f2.ExpiresMin = System.DateTime.Today.AddDays(1);
				}

				string tPeriodTitle = m_tPeriodTitle;

				using( SqlConnection connection = m_oGlobal.OpenConnection() )
				{
					// The out parameter sets the inherited m_fAuthorized field.
					dt = f2.ListAsTableV129(connection, out this.m_fAuthorized);
					// Each name joins the subtitle after a semicolon when text precedes it: period
					// P, type T1 and employee E give "P;Type=T1;Employee=E", and with no period
					// the subtitle is "Type=T1;Employee=E".
					if( !f2.TypeID.IsNull )
					{
						if( tPeriodTitle != "" )
							tPeriodTitle = tPeriodTitle + ";";
						tPeriodTitle = tPeriodTitle + "Type=" + OccurrenceTypes.GetTypeFromTypeID(connection, f2.TypeID.ID);
					}
					if( !f2.Employees.EmployeeID.IsNull )
					{
						if( tPeriodTitle != "" )
							tPeriodTitle = tPeriodTitle + ";";
						tPeriodTitle = tPeriodTitle + "Employee=" + People.GetFullNameFromPersonID(connection, f2.Employees.EmployeeID.ID);
					}
				}

				if( dt.Rows.Count == 0 )
					return null;

				// Passes the List As selection and the Exceptions column to InsureSelection before
				// layout.
				this.m_oSelections.InsureSelection("List As", m_oReportColumns, "Exceptions" );

				rptMatrix report = new rptMatrix();
				// Unlike the title, the subtitle carries the period and filter names, and no
				// layout flag is set.
				report.Run(dt.DefaultView, tReportTitle, tPeriodTitle, LayoutColumnCollectionFlagEnum.None, m_oReportColumns, m_oSelections, 0);
				return (ActiveReport)report;
			}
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
			this.chkExpired = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectOccurrenceType();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include time for all dates";
			this.ctlPeriod.LabelPayroll = "Include time for payroll including";
			this.ctlPeriod.LabelPeriod = "Include time for";
			this.ctlPeriod.LabelRange = "Include time between";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 72);
			this.ctlPeriod.Title = "Include time between...";
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Size = new System.Drawing.Size(256, 24);
			this.ctlPeople.Visible = true;
			// 
			// lblSelectPeople
			// 
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 376);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 376);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 376);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 208);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 288);
			this.ctlReportOutput1.Visible = true;
			// 
			// chkExpired
			// 
			this.chkExpired.Checked = true;
			this.chkExpired.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExpired.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExpired.Location = new System.Drawing.Point(224, 40);
			this.chkExpired.Name = "chkExpired";
			this.chkExpired.Size = new System.Drawing.Size(176, 24);
			this.chkExpired.TabIndex = 14;
			this.chkExpired.Text = "Include expired occurrences";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 21);
			this.label2.TabIndex = 12;
			this.label2.Text = "Type";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(40, 40);
			this.ctlTypeID.MaxDropDownItems = 8;
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(178, 21);
			this.ctlTypeID.TabIndex = 13;
			// 
			// frmFilter_CRAE_OccurrenceD
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkExpired,
																		  this.label2,
																		  this.ctlTypeID,
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRAE_OccurrenceD";
			this.Text = "Occurrences Detail";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
