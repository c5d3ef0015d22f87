/*
 * Builds the specified-training matrix. For a group it reads the batch's employees, the chosen
 * courses and their employee entries, keeps only employees lacking a completed, unexpired entry
 * for some course, and pivots them with their positions into a matrix report. For one selected
 * employee it pivots that employee's entries, with NotExpiredAsOf taken from the expiry picker.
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
	public class frmFilterAdvancedPeriodCoursesS : frmFilterAdvancedPeriodCourses {
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodCoursesS() {
			InitializeComponent();
		}

		protected override void OpenReport() {
			const bool notNull = true;
			EmployeeCourseFilter filter = new EmployeeCourseFilter();
			filter.ActiveCourses.Raise();
			GetPeriod(out filter.CompletedStart, out filter.CompletedStop);
			filter.ExpiredReference = dtpExpired.Value;
			// A group run only adds a flag; for a single employee the filter's NotExpiredAsOf is
			// set from the picker, which also makes it the pivot's expiry date below.
			if (m_oCriteria.EmployeeID.IsNull) {
				filter.Flags |= EmployeeCourseFilterFlagEnum.ListCreditsInOtherRecordset;
			} else {
				filter.NotExpiredAsOf.Date = dtpExpired.Value;
			}

			// Prepare data
			Hashtable hashByCourseEmployee;
			CourseSelect[] courses;
			string title, title2;
			SortedList sl = new SortedList();
			using (SqlConnection conn = m_oGlobal.OpenConnection()) {
				filter.EmployeeBatchID.ID = m_oCriteria.Batch(conn);
				// Fill SortedList with all employee IDs in batch
				IntInt[] iis = Batches.ListAsIntInt(conn, filter.EmployeeBatchID.ID, false);
				// Every batch employee is seeded with a zero count, so someone with no course
				// entries at all still counts as missing training.
				foreach (IntInt ii in iis) {
					sl[ii.X] = 0;
				}
				// Customize filter
				courses = SetCoursesFilterAndListCourses(conn, filter);
				hashByCourseEmployee = filter.HashByCourseEmployee(conn);
				// Prepare subtitle
				title = m_oCriteria.GetDescriptions(conn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}

			// Expire on date
			DateTime au;
			if (!filter.NotExpiredAsOf.IsNull) {
				au = filter.NotExpiredAsOf.Date;
			} else {
				au = dtpExpired.Value;
			}

			// Pivot
			DataTable dt;
			if (m_oCriteria.EmployeeID.IsNull) {
				title2 = "Employees without Specified Training";

				// Using employee courses on hand, fill the SortedList only if it is not already filled
				// Count only completed and not expired courses
				foreach (EmployeeCourseSelect item in hashByCourseEmployee.Values) {
					// Employees found in entries but not in the batch get a zero count before
					// counting.
					if (!sl.ContainsKey(item.EmployeeID)) {
						sl[item.EmployeeID] = 0;
					}
					if (!item.LastCompleted.IsNull) {
						// An entry counts only if it was completed and has no expiry or expires
						// after the picker date; one expiring exactly on that date does not count.
						if (item.Expires.IsNull || item.Expires.Date > dtpExpired.Value) {
							sl[item.EmployeeID] = (int)sl[item.EmployeeID] + 1;
						}
					}
				}

				// Add to ArrayList employee IDs having less than length of courses complete
				ArrayList arrayListEmployees = new ArrayList();
				foreach (int empID in sl.Keys) {
					int count = (int)sl[empID];
					// With 3 courses listed, an employee with 2 counted entries is kept and one
					// with 3 is dropped; any count other than the course count keeps the employee.
					if (count != courses.Length) {
						arrayListEmployees.Add(empID);
					}
				}

				// Query for batch of employee positions to find each employee's position
				StringListItem[] positions;
				// Positions are looked up only for the kept employees, and that list is what the
				// group pivot receives.
				using (SqlConnection conn2 = m_oGlobal.OpenConnection()) {
					int batchID = Batches.Prepare(conn2, (int[])arrayListEmployees.ToArray(typeof(int)));
					positions = Employees.ListPositions(conn2, batchID, true);
				}
				dt = EmployeeCourses.Pivot(courses, positions, hashByCourseEmployee, au, ECPivotOptionEnum.HideRowIfEmpty);
			} else {
				title2 = "Incomplete or Expired Training";
				dt = EmployeeCourses.Pivot(courses, m_oCriteria.EmployeeID.ID, hashByCourseEmployee, au, true);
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
			// As in the required-training form, title2 is the heading and the criteria description
			// the subtitle.
			report.Run(dt.DefaultView, title2, title, LayoutColumnCollectionFlagEnum.None, new LayoutMatrixDelegate(this.OurLayoutMatrix), 0f);
			Close();
			Form parent = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer form = new frmReportViewer();
			form.Show(parent, m_oGlobal, report);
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
            // frmFilterAdvancedPeriodCoursesS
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
            this.Name = "frmFilterAdvancedPeriodCoursesS";
            this.Text = "List Employees without Specified Training";
            this.pnlCourses.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
