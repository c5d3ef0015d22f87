/*
 * Builds the required-training matrix for the filtered employees. It sets up an
 * EmployeeCourseFilter from the period and expiry picker, reads courses and employee entries on
 * one connection, looks up positions for the employees found on a second, and pivots everything
 * into a table shown by the matrix report.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using System.Data.SqlClient;

namespace ZenlaBex {
	public class frmFilterAdvancedPeriodCoursesR : frmFilterAdvancedPeriodCourses {
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodCoursesR() {
			InitializeComponent();
		}

		protected override void OpenReport() {
			const bool notNull = true;
			EmployeeCourseFilter filter = new EmployeeCourseFilter();
			filter.ActiveCourses.Raise();
			GetPeriod(out filter.CompletedStart, out filter.CompletedStop);
			filter.ExpiredReference = dtpExpired.Value;
			// One selected employee drops entries that already met requirements; a whole group
			// instead drops employees who met every requirement.
			if (!m_oCriteria.EmployeeID.IsNull) {
				filter.Flags |= EmployeeCourseFilterFlagEnum.ExcludeEntriesThatMetRequirements;
			} else {
				filter.Flags |= EmployeeCourseFilterFlagEnum.ExcludeEmployeesWhoMetAllRequirements;
			}

			// Prepare data
			Hashtable hashByCourseEmployee;
			CourseSelect[] courses;
			string title;
			StringListItem[] positions;
			using (SqlConnection conn = m_oGlobal.OpenConnection()) {
				filter.EmployeeBatchID.ID = m_oCriteria.Batch(conn);
				courses = SetCoursesFilterAndListCourses(conn, filter);
				hashByCourseEmployee = filter.HashByCourseEmployee(conn);
				// Prepare subtitle
				title = m_oCriteria.GetDescriptions(conn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}

			string title2;
			// Prepare positions
			{
				ArrayList arrayListEmployees = new ArrayList();
				foreach (EmployeeCourseSelect item in hashByCourseEmployee.Values) {
					// BinarySearch needs a sorted list, so the list is re-sorted after each Add,
					// and a negative result means the ID is new; entries for employees 7, 3, 7
					// yield the list 3, 7.
					if (arrayListEmployees.BinarySearch(item.EmployeeID) < 0) {
						arrayListEmployees.Add(item.EmployeeID);
						arrayListEmployees.Sort();
					}
				}
				using (SqlConnection conn2 = m_oGlobal.OpenConnection()) {
					// Only employees appearing in the course entries get positions looked up, not
					// the whole criteria batch.
					int batchID = Batches.Prepare(conn2, (int[])arrayListEmployees.ToArray(typeof(int)));
					positions = Employees.ListPositions(conn2, batchID, true);
				}

				// Expire on date
				DateTime au;
				// Expiry in the pivot is judged against NotExpiredAsOf when it is set, otherwise
				// against today.
				if (!filter.NotExpiredAsOf.IsNull) {
					au = filter.NotExpiredAsOf.Date;
				} else {
					au = DateTime.Today;
				}

				// Pivot
				DataTable dt;
				if (m_oCriteria.EmployeeID.IsNull) {
					title2 = "Employees without Required Training";
					dt = EmployeeCourses.Pivot(courses, positions, hashByCourseEmployee, au, ECPivotOptionEnum.RemovePositionsIfSame | ECPivotOptionEnum.HideRowIfEmpty);
				} else {
					title2 = "Required Training, Expired or Incomplete";
					// The single-employee pivot takes that employee's ID in place of a position
					// list.
					dt = EmployeeCourses.Pivot(courses, m_oCriteria.EmployeeID.ID, hashByCourseEmployee, au, false);
				}
				if (dt.Rows.Count == 0) {
					StandardMsgs.Inform(this, notNull ? "No entries matched your criteria." : "You lack read permission on employee leave summaries.", "Empty Report");
					return;
				}

				if (!notNull) {
					StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employee entries.", "Incomplete Report");
				}

				// Preview
				rptMatrix report = new rptMatrix();
				// Here title2 is passed as the heading and the criteria description as the
				// subtitle, with OurLayoutMatrix handed over as the layout callback.
				report.Run(dt.DefaultView, title2, title, LayoutColumnCollectionFlagEnum.None, new LayoutMatrixDelegate(this.OurLayoutMatrix), 0f);
				Close();
				Form parent = WindowUtilities.GetMDIParent(this.Owner);
				frmReportViewer form = new frmReportViewer();
				form.Show(parent, m_oGlobal, report);
			}
		}

		#region Dispose

		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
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
            // frmFilterAdvancedPeriodCoursesR
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 456);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.dtpExpired,
            this.labelInclude0,
            this.ctlFilter1,
            this.btnPreview,
            this.btnCancel,
            this.ctlPeriod});
            this.Name = "frmFilterAdvancedPeriodCoursesR";
            this.Text = "List Employees without Required Training";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
