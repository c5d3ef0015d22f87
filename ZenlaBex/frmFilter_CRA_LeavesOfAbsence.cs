/*
 * Builds a leaves-of-absence report dialog on top of the shared filter form by adding a leave
 * filter control above the inherited people, column and output controls. ShowDialog loads that
 * control from the report settings before handing off to the inherited dialog. The OpenReport
 * override takes the control's current filter and passes it to a nested query object. Its WorkSafe
 * opens one connection, turns the report's employee filter into a batch id, lists leaves for that
 * batch and fills a matrix report. UpdateReportSettings writes the leave filter into the settings
 * before the base class gathers columns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
#region "ActiveReports"
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer;
#endregion //ActiveReports
using WelleFen;
using QuaroTo;
using SelriVel;
using TorvaTor;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilter_CRA_LeavesOfAbsence : ZenlaBex.frmFilter_CRA
	{
		#region Controls
		ctlLeaveFilter ctlFilter;
		#endregion //Controls

		private System.ComponentModel.Container components = null;

		#region "Windows Form Designer generated code"

		private void InitializeComponent()
		{
			this.ctlFilter = new ZenlaBex.ctlLeaveFilter();
			this.SuspendLayout();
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
			this.btnCancel.Location = new System.Drawing.Point(488, 408);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(384, 408);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 408);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 240);
			this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(576, 72);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 320);
			this.ctlReportOutput1.Size = new System.Drawing.Size(576, 80);
			this.ctlReportOutput1.Visible = true;
			// 
			// ctlFilter
			// 
			this.ctlFilter.Location = new System.Drawing.Point(8, 32);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(576, 192);
			this.ctlFilter.TabIndex = 131;
			// 
			// frmFilter_CRA_LeavesOfAbsence
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(594, 440);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter,
																		  this.ctlReportOutput1,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRA_LeavesOfAbsence";
			this.Text = "Leaves of Absence";
			this.ResumeLayout(false);

		}
		#endregion

		#region "Windows Form Designer generated code"

		#region Constructors and Destructor
		public frmFilter_CRA_LeavesOfAbsence()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion //Constructors and Destructor
		#endregion //Windows Form Designer generated code

		public void ShowDialog(IWin32Window owner, Global global, LeavesOfAbsenceReportSettings report)
		{
			// Init2 must run before OurShowDialog so the leave filter control is filled from these
			// settings before the dialog is shown.
			ctlFilter.Init2(global, report);
			OurShowDialog(owner, global, report);
		}

		private class AsyncQueryAndRunLeavesOfAbsence : AsyncQueryAndRunReport
		{
			/// <summary>
			/// Filter taken from the control when the report is opened; WorkSafe adds a flag to
			/// this same object.
			/// </summary>
			LeaveFilter m_oFilter;
		
			public AsyncQueryAndRunLeavesOfAbsence(Form owner, Global global, LeavesOfAbsenceReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections, LeaveFilter filter)
				: base(owner, global, report, reportColumns, selections)
			{
				m_oFilter = filter;
			}

			protected override ActiveReport WorkSafe()
			{
				DataTable dtbl;
				LeavesOfAbsenceReportSettings report = (LeavesOfAbsenceReportSettings) m_oReport;
				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					// The batch id links the employee selection to the leave query, so both calls
					// share the open connection.
					int iBatchId = report.Filter.Batch(cn);

					// OR keeps whatever flags the user's filter already carries and adds report
					// fields on top.
					m_oFilter.Flags |= LeaveListFlagEnum.IncludeReportFields;

					dtbl = EmployeeLeaves.ListAsTable(cn, iBatchId, m_oFilter, out m_fAuthorized);
				}

				// With no leaves found, no report is built and null is returned instead.
				if (dtbl.Rows.Count == 0)
				{
					return null;
				}

				{
					string sFilterDescription = "Leaves of Absence";

					m_oSelections.InsureSelection("List As", m_oReportColumns);

					rptMatrix rpt = new rptMatrix();

					rpt.Run(dtbl.DefaultView, sFilterDescription, "", LayoutColumnCollectionFlagEnum.None | LayoutColumnCollectionFlagEnum.None, m_oReportColumns, m_oSelections, 0.0F);

					return rpt;
				}
			}
		}

		protected override void OpenReport()
		{
			LeavesOfAbsenceReportSettings report = (LeavesOfAbsenceReportSettings) m_oReport;

			LeaveFilter filter = ctlFilter.GetFilter();

			AsyncQueryAndRunLeavesOfAbsence query = new AsyncQueryAndRunLeavesOfAbsence(this, m_oGlobal, report , m_oReportColumns, m_oColumnSelections, filter);
			// The form closes only when Run returns true; otherwise it stays open with its current
			// choices.
			if (query.Run())
			{
				this.Close();
			}
		}

		protected override void UpdateReportSettings(out ReportColumnCollection reportColumns, out ReportColumnSelections columnSelections)
		{
			LeavesOfAbsenceReportSettings report = (LeavesOfAbsenceReportSettings) m_oReport;
			
			// The leave filter is stored first, so the settings are complete when the base class
			// collects the column selections.
			ctlFilter.SaveSettings(report);

			base.UpdateReportSettings(out reportColumns, out columnSelections);
		}
	}
}
