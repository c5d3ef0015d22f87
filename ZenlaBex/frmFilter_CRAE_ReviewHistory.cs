/*
 * A review history report filter dialog runs either for one selected employee or for the batch
 * from the shared people filter. ToggleMany switches between these modes by swapping the
 * visibility of the person picker panel and the people filter, and it rewords the link. OpenReport
 * fills the public fields of a nested async helper with the period bounds, the period title and,
 * for a specific employee, a PersonID. The helper's WorkSafe prepares a batch for that person or
 * takes the filter's batch, lists the reviews as a table and runs a matrix report.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using WellaRia;


namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilter_CRAE_ReviewHistory.
	/// </summary>
	public class frmFilter_CRAE_ReviewHistory : frmFilter_CRAE
	{
		private LinkLabel lnkReportMany;
		private Panel panel3;
		private SelriVel.ctlSelectPerson ctlSelectPerson1;
		private Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// False means single-employee mode, which matches the initial link text offering "many
		/// employees".
		/// </summary>
		private bool m_fReportMany = false;

		public frmFilter_CRAE_ReviewHistory()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		private void lnkReportMany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ToggleMany();
		}

		private void ToggleMany()
		{
			// Visibility is set from the old flag before it flips. Starting from false, the panel
			// is hidden, the people filter is shown, the flag becomes true and the link offers
			// "one employee."
			panel3.Visible = m_fReportMany;
			lblSelectPeople.Visible = !m_fReportMany;
			ctlPeople.Visible = !m_fReportMany;
			m_fReportMany = !m_fReportMany;

			string t = "Click here to run this report for ";

			if( m_fReportMany )
				t += "one employee.";
			else
				t += "many employees.";

			lnkReportMany.Text = t;
		}

		public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, 
			WellaRia.ReviewHistoryReportSettings report, WelleFen.NullableInt personID)
		{
			// This check runs before the picker is initialised, so a rejected server leaves the
			// controls untouched.
			global.InsureServerVersionThrowError(183);

			// Init must come before Requery, which selects personID among all people.
			ctlSelectPerson1.Init(global);
			ctlSelectPerson1.Requery(personID, WellaRia.SelectPersonOptionEnum.AllPeople);
			// Opens for one employee: the people filter of the many-employees mode stays hidden until the link is clicked.
			lblSelectPeople.Visible = ctlPeople.Visible = false;

			base.OurShowDialog( owner, global, report);
		}

		protected override void OpenReport()
		{
			AsyncQueryReviewHistory oFetchAndRun = new AsyncQueryReviewHistory (
				this, m_oGlobal, (WellaRia.ReviewHistoryReportSettings)m_oReport, 
				m_oReportColumns, m_oColumnSelections);

			ctlPeriod.GetPeriod(out oFetchAndRun.Start, out oFetchAndRun.Stop); // this will throw an exception if bad
			oFetchAndRun.PeriodTitle = ctlPeriod.GetPeriodText( true );

			// In many-employee mode, or with <All> picked, PersonID stays Null, so WorkSafe takes the batch from the
			// people filter.
			if( !m_fReportMany && !ctlSelectPerson1.IsAnySelected )
			{
				// With no employee chosen, the FriendlyException stops the run before Close, so
				// the dialog stays open.
				if( ctlSelectPerson1.IsUnspecified )
					throw new FriendlyException("Select an employee and try again.");
				oFetchAndRun.PersonID.ID = ctlSelectPerson1.SelectedInt;
			}

			if( oFetchAndRun.Run() )
				Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lnkReportMany = new System.Windows.Forms.LinkLabel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.ctlSelectPerson1 = new SelriVel.ctlSelectPerson();
			this.label1 = new System.Windows.Forms.Label();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "List continuing education for all dates";
			this.ctlPeriod.LabelPayroll = "List continuing education for payroll including";
			this.ctlPeriod.LabelPeriod = "List continuing education for";
			this.ctlPeriod.LabelRange = "List continuing education between";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 64);
			this.ctlPeriod.Size = new System.Drawing.Size(440, 128);
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Size = new System.Drawing.Size(304, 24);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(352, 376);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(248, 376);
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
			this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(440, 72);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 288);
			this.ctlReportOutput1.Size = new System.Drawing.Size(440, 80);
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
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlSelectPerson1,
																				 this.label1});
			this.panel3.Location = new System.Drawing.Point(8, 8);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(440, 24);
			this.panel3.TabIndex = 13;
			// 
			// ctlSelectPerson1
			// 
			this.ctlSelectPerson1.Location = new System.Drawing.Point(56, 0);
			this.ctlSelectPerson1.Name = "ctlSelectPerson1";
			this.ctlSelectPerson1.Size = new System.Drawing.Size(208, 21);
			this.ctlSelectPerson1.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 21);
			this.label1.TabIndex = 7;
			this.label1.Text = "Employee";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilter_CRAE_ReviewHistory
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel3,
																		  this.lnkReportMany,
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.lblSelectPeople,
																		  this.ctlPeople});
			this.Name = "frmFilter_CRAE_ReviewHistory";
			this.Text = "frmFilter_CRAE_ReviewHistory";
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region async helpers
		/// <summary>
		/// Summary description for AsyncQueryReviewHistory.
		/// </summary>
		private class AsyncQueryReviewHistory : ZenlaBex.AsyncQueryAndRunReport
		{
			public string PeriodTitle;
			public DateTime Start;
			public DateTime Stop;
			/// <summary>
			/// Null means WorkSafe uses the people filter's batch instead of a single person.
			/// </summary>
			public NullableInt PersonID = NullableInt.Null;

			public AsyncQueryReviewHistory(System.Windows.Forms.Form owner,
				QuaroTo.Global global,
				WellaRia.ReviewHistoryReportSettings report, 
				WellaRia.ReportColumnCollection reportColumns, 
				WellaRia.ReportColumnSelections selections)
				: base(owner, global, report, reportColumns, selections)
			{
			}

			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				System.Data.DataTable tbl;

				string tTitle = m_oReport.Name;
				WellaRia.ReviewHistoryReportSettings rptSet = m_oReport as WellaRia.ReviewHistoryReportSettings;

				using( SqlConnection conn = m_oGlobal.OpenConnection() )
				{
					int iBatch;

					if( !PersonID.IsNull )
					{
						iBatch = WellaRia.Batches.Prepare(conn, PersonID.ID);
						// For a single person, the title is that person's full name followed by
						// the report name.
						tTitle = WellaRia.People.GetFullNameFromPersonID(conn, PersonID.ID) + " " + tTitle;
					}
					else
					{
						iBatch = rptSet.Filter.Batch(conn);
					}


					tbl = WellaRia.EmployeeReviews.ListAsTable(conn, iBatch, 
						Start, Stop,
						WellaRia.EmployeeReviewListFlagEnum.Extended,
						out m_fAuthorized);
				}

				// When there are no reviews in the period, null is returned instead of a report.
				if (tbl.Rows.Count == 0)
					return null;

				m_oSelections.InsureSelection("Person",
					m_oReportColumns,
					"Full Name",
					"First Name",
					"Last Name");

				TorvaTor.rptMatrix rMatrix = new TorvaTor.rptMatrix();
				// The period title is the subtitle; here the matrix receives the columns and
				// selections directly rather than through a layout callback.
				rMatrix.Run( tbl.DefaultView, tTitle, this.PeriodTitle,
					WellaRia.LayoutColumnCollectionFlagEnum.None,
					m_oReportColumns, m_oSelections, 0);
				
				return rMatrix;
			}
		}
		#endregion

	}
}
