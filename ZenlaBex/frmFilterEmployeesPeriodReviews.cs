/*
 * Lists scheduled performance reviews whose dates fall in a chosen period, for the employees
 * picked in the inherited filter. OpenReport reads the period and the employee batch, reads the
 * matching reviews into a DataTable and disposes the connection. It then either shows an
 * empty-report message or runs a review calendar report and opens it in a viewer under the owner's
 * MDI parent.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeesPeriodReviews.
	/// </summary>
	public class frmFilterEmployeesPeriodReviews : frmFilterEmployeesPeriod
	{
		#region Constructor & Destructor

		public frmFilterEmployeesPeriodReviews()
		{
			// do the designer bit
			InitializeComponent();
		}

		#endregion

		#region Show Dialog

		new public void ShowDialog (IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
		{
			base.ShowDialog(owner, global, selectedPeriod);
		}

		#endregion
		#region OpenReport

		protected override void OpenReport ()
		{
			this.GetPeriod (out DateTime fromDate, out DateTime toDate);
			
		
			DataTable tbl;
			using (SqlConnection conn = m_oGlobal.OpenConnection ())
			{
				int selectBatch = FilterCriteriaEmployees.Batch (conn);

				// The reader is converted and disposed before the connection's using block ends.
				using (IDataReader reader = Employees.ListNextPerformanceReviewsAsReader (conn, 
										      selectBatch, 
												fromDate, 
												toDate))
					tbl = Data.ConvertDataReaderToDataTable (reader);
			}

			// let the combo box close nicely
			Application.DoEvents ();


			// When nothing matches, the user is told and the dialog remains open for another try.
			if (tbl.Rows.Count == 0)
			{
				StandardMsgs.Inform (this, "No reviews matched your criteria.", "Empty Report");
			}
			else
			{
				rptCalendarListReview rpt = new rptCalendarListReview();
				rpt.Run (tbl, "Scheduled Reviews");

				Form mdiParent = WindowUtilities.GetMDIParent(this.Owner);
				frmReportViewer viewer = new frmReportViewer ();
				// The dialog closes before the viewer opens.
				this.Close ();
				viewer.Show	(mdiParent, m_oGlobal, rpt);	
					
			}
		}

		#endregion

		#region InitializeComponent
		/// <summary>
		/// Only relabels the period control and sets the form's size and title; all the controls
		/// come from the base form.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "List reviews regardless of date reviewed";
			this.ctlPeriod.LabelPayroll = "List reviews for payroll including";
			this.ctlPeriod.LabelPeriod = "List reviews for";
			this.ctlPeriod.LabelRange = "List reviews between";
			this.ctlPeriod.Title = "List reviews between...";
			this.ctlPeriod.Visible = true;
			this.label1.Visible = true;
			this.ctlFilter1.Visible = true;
			this.btnClose.Visible = true;
			this.btnPreview.Visible = true;
			// 
			// frmFilterEmployeesPeriodReviews
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 210);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter1,
																		  this.label1,
																		  this.btnClose,
																		  this.btnPreview,
																		  this.ctlPeriod});
			this.Name = "frmFilterEmployeesPeriodReviews";
			this.Text = "List of Scheduled Reviews";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
