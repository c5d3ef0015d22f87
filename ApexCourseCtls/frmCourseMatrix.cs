/*
 * Builds the grid in RequeryMatrix. It reads the courses, the active employees and the existing
 * employee-course records over one connection, then adds one column per course and one row per
 * employee. Each cell is looked up by course and employee. A missing pair still gets an empty
 * EmployeeCourse2 so that it can be edited. Each committed change in the type box rebuilds the
 * whole grid.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexCourseCtls
{
	/// <summary>
	/// Training matrix: active employees down, active courses across, one EmployeeCourse2 per
	/// cell drawn and edited by CourseMatrixColumn. The course type box narrows the courses or
	/// hides the courses nobody has; a person's window shows that employee alone.
	/// </summary>
	public class frmCourseMatrix : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblType;
		private SelriVel.ctlSelectCourseType ctlType;
		private ApexCourseCtls.ctlCourseMatrix ctlCourseMatrix1;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Null shows every employee. A value limits both the rows and the records read to that one
		/// employee.
		/// </summary>
		private NullableInt m_iEmployeeID = NullableInt.Null;

		/// <summary>
		/// Both texts are passed to the type box as its extra all-types and hide-unused choices.
		/// </summary>
		private const string NoneText = "(All Course Types)";
		private const string HideUnusedText = "(All Courses in Use)";

		public frmCourseMatrix()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global)
		{
			Show(mdiParent, global, NullableInt.Null, global.UserSettings.HideUnusedCourses, NullableInt.Null);
		}

		/// <summary>
		/// The type box must be filled before RequeryMatrix, because RequeryMatrix reads its
		/// selection and its hide-unused state.
		/// </summary>
		public static void Show(Form mdiParent, QuaroTo.Global global, NullableInt courseTypeID, bool hideUnusedCourses, NullableInt employeeID)
		{
			frmCourseMatrix frm = new frmCourseMatrix();
			frm.m_oGlobal = global;
			frm.m_iEmployeeID = employeeID;
			frm.ctlCourseMatrix1.Init(global);
			frm.ctlType.Init(global);
			frm.ctlType.Requery(courseTypeID, hideUnusedCourses, NoneText, HideUnusedText);
			frm.RequeryMatrix();
			frm.MdiParent = mdiParent;
			frm.Show();
		}

		private void RequeryMatrix()
		{
			NullableInt typeID = ctlType.SelectedID;
			bool hideUnused = ctlType.IsHideUnusedCoursesSelected();
			CourseSelect[] courses;
			StringListItem[] employees;
			Hashtable hash;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				courses = Courses.ListWithType(conn, typeID, TriState.True);
				employees = Employees.ListPositionsForActiveEmployees(conn);
				EmployeeCourseFilter filter = new EmployeeCourseFilter();
				filter.CourseTypeID = typeID;
				filter.EmployeeID = m_iEmployeeID;
				hash = filter.HashByCourseEmployee(conn);
			}

			ctlCourseMatrix1.Clear();
			ctlCourseMatrix1.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Employee"), typeof(string));
			// Holds the courses that were given columns, so each row adds its cells in the same
			// order as the columns.
			ArrayList shown = new ArrayList();
			foreach (CourseSelect course in courses)
			{
				if (hideUnused && !IsCourseUsed(hash, course.CourseID))
					continue;
				shown.Add(course);
				ctlCourseMatrix1.AddColumnAndStyle(new CourseMatrixColumn(course.CourseID.ToString(), course.AbbreviatedName, "00/00/00 XX", ctlCourseMatrix1.DataGrid, m_oGlobal), typeof(object));
			}
			foreach (StringListItem employee in employees)
			{
				if (!m_iEmployeeID.IsNull && employee.Key != m_iEmployeeID.ID)
					continue;
				ArrayList values = new ArrayList();
				values.Add(employee.Text);
				foreach (CourseSelect course in shown)
				{
					// Looks up the record for this course and employee pair by their combined key.
					// Null means no record exists yet.
					EmployeeCourseSelect ec = (EmployeeCourseSelect)hash[MathUtilities.ULong(course.CourseID, employee.Key)];
					values.Add(ec == null ? new EmployeeCourse2(employee.Key, course.CourseID) : new EmployeeCourse2(ec));
				}
				ctlCourseMatrix1.Rows.Add(values.ToArray());
			}
			ctlCourseMatrix1.Bind();
		}

		/// <summary>
		/// Scans every record in the hash, so hiding unused courses costs the number of courses
		/// times the number of records. The hash is filtered by employee, so in one person's window
		/// a course counts as used only if that person has it.
		/// </summary>
		private static bool IsCourseUsed(Hashtable hash, int courseID)
		{
			foreach (EmployeeCourseSelect ec in hash.Values)
			{
				if (ec.CourseID == courseID)
					return true;
			}
			return false;
		}

		private void ctlType_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			RequeryMatrix();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblType = new System.Windows.Forms.Label();
			this.ctlType = new SelriVel.ctlSelectCourseType();
			this.ctlCourseMatrix1 = new ApexCourseCtls.ctlCourseMatrix();
			this.SuspendLayout();
			this.lblType.Location = new System.Drawing.Point(8, 11);
			this.lblType.Size = new System.Drawing.Size(80, 16);
			this.lblType.Text = "Course Type:";
			this.ctlType.Location = new System.Drawing.Point(88, 8);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(240, 21);
			this.ctlType.TabIndex = 0;
			this.ctlType.SelectionChangeCommitted += new System.EventHandler(this.ctlType_SelectionChangeCommitted);
			this.ctlCourseMatrix1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlCourseMatrix1.Location = new System.Drawing.Point(8, 40);
			this.ctlCourseMatrix1.Name = "ctlCourseMatrix1";
			this.ctlCourseMatrix1.Size = new System.Drawing.Size(744, 376);
			this.ctlCourseMatrix1.TabIndex = 1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 424);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.ctlCourseMatrix1, this.ctlType, this.lblType});
			this.Name = "frmCourseMatrix";
			this.Text = "Training Matrix";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
