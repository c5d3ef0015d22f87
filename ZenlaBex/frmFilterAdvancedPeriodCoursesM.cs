/*
 * Builds and shows the training matrix report. OpenReport fills an EmployeeCourseFilter from the
 * chosen period, the course selection and the employee criteria. It then hashes matching entries
 * by course and employee and pivots them into a DataTable. If any rows result, it runs rptMatrix
 * with the inherited OurLayoutMatrix layout and opens it in a viewer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodCoursesM : ZenlaBex.frmFilterAdvancedPeriodCourses
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodCoursesM()
		{
			InitializeComponent();
		}

		protected override void OpenReport()
		{
			bool complete=true;
			EmployeeCourseFilter filter=new EmployeeCourseFilter();
			filter.ActiveCourses.Raise(); // so no inactive courses show up in the report
			GetPeriod(out filter.CompletedStart, out filter.CompletedStop);

            Hashtable hashByCourseEmployee;
			CourseSelect[] courses;
			StringListItem[] positions;
			string title="Training Matrix";
			string description;
			// The course and employee batch IDs must be set on the filter before
			// HashByCourseEmployee runs, because that query reads them. All calls share this one
			// connection.
			using (SqlConnection openConnection=m_oGlobal.OpenConnection())
			{
				courses=SetCoursesFilterAndListCourses(openConnection, filter);
				filter.EmployeeBatchID.ID=m_oCriteria.Batch(openConnection);           // set up filter 
				positions=Employees.ListPositions(openConnection, filter.EmployeeBatchID.ID, false); // list matching employee job titles

				hashByCourseEmployee=filter.HashByCourseEmployee(openConnection);
				description=m_oCriteria.GetDescriptions(openConnection, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}

            DateTime asOf;
            // A null NotExpiredAsOf makes expirations judged as of today.
            if (filter.NotExpiredAsOf.IsNull)
                asOf = DateTime.Today;
            else
            {
                asOf = filter.NotExpiredAsOf.Date;
            }

            DataTable report;
            // With no single employee chosen, the courses are pivoted against the listed job
            // titles. Otherwise the pivot covers just that employee's ID.
            if (m_oCriteria.EmployeeID.IsNull) 
                report=EmployeeCourses.Pivot(courses, positions, hashByCourseEmployee, asOf, ECPivotOptionEnum.None);
            else
                report=EmployeeCourses.Pivot(courses, m_oCriteria.EmployeeID.ID, hashByCourseEmployee, asOf, false);
			// An empty result only informs the user and leaves the dialog open for new criteria.
			if (report.Rows.Count==0)
			{
				StandardMsgs.Inform(this, complete ? "No entries matched your criteria." : "You lack read permission on employee leave summaries.", "Empty Report");
			}
			else
			{
				if (!complete)
				{
					StandardMsgs.Warn(this,"This report is incomplete because you lack read permission on some employee entries.", "Incomplete Report");
				}
                    
				rptMatrix rpt=new rptMatrix();
				rpt.Run(report.DefaultView, title, description, LayoutColumnCollectionFlagEnum.Default|LayoutColumnCollectionFlagEnum.None, new LayoutMatrixDelegate(OurLayoutMatrix), 0);

				// The dialog closes before the viewer opens. The viewer is shown under the MDI
				// parent of this dialog's owner.
				Close();
				Form owner=WindowUtilities.GetMDIParent(Owner);
				frmReportViewer viewer=new frmReportViewer();
				viewer.Show(owner, m_oGlobal, rpt);
			}
		}
	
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlCourses.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkCourseTypes
            // 
            this.chkCourseTypes.Visible = true;
            // 
            // dtpExpired
            // 
            this.dtpExpired.Value = new System.DateTime(2010, 11, 24, 15, 19, 29, 0);
            this.dtpExpired.Visible = true;
            // 
            // cboInclude
            // 
            this.cboInclude.ItemHeight = 13;
            this.cboInclude.Visible = true;
            // 
            // pnlCourses
            // 
            this.pnlCourses.Visible = true;
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // frmFilterAdvancedPeriodCoursesM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 456);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pnlCourses,
            this.dtpExpired,
            this.labelInclude0,
            this.ctlFilter1,
            this.btnPreview,
            this.btnCancel,
            this.ctlPeriod});
            this.Name = "frmFilterAdvancedPeriodCoursesM";
            this.Text = "Training Matrix";
            this.pnlCourses.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
