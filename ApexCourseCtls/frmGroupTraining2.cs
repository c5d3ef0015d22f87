/*
 * ShowDialog fills the course box and the employee list from one connection. OK builds one
 * approved completion event and finds each checked employee's existing record for the course. It
 * then inserts, inside one transaction, a blank record where none exists and the event under each
 * record's key.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexCourseCtls
{
	/// <summary>
	/// Records one completed course for several employees at once: each checked employee gets
	/// an approved completion event, and a course record first where they have none.
	/// </summary>
	public class frmGroupTraining2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCourse;
		private SelriVel.ctlSelectCourse ctlCourse;
		private System.Windows.Forms.Label lblCompleted;
		private System.Windows.Forms.DateTimePicker dtpCompleted;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.TextBox txtLocation;
		private System.Windows.Forms.CheckedListBox lstEmployees;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;

		public frmGroupTraining2()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlCourse.Init(global);
			using (SqlConnection conn = global.OpenConnection())
			{
				ctlCourse.Requery(conn, NullableInt.Null, "");
				// Only the list items are kept. OK reads each checked item's Key as the employee
				// ID.
				lstEmployees.Items.AddRange(Employees.List(conn, TriState.True));
			}
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ctlCourse.SelectedID.IsNull || lstEmployees.CheckedItems.Count == 0)
			{
				StandardMsgs.Inform(this, "Select the course and the employees who completed it.", "Group Training");
				return;
			}
			int courseID = ctlCourse.SelectedInt;
			EmployeeCourseEvent ev = new EmployeeCourseEvent();
			ev.Status = EmployeeCourseEventStatusEnum.Approved;
			// The time of day is dropped, so the same completed date is stored for every employee.
			ev.Completed = dtpCompleted.Value.Date;
			ev.Location = txtLocation.Text;
			ev.Comment = "";
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				// Existing course records are read before the transaction starts.
				EmployeeCourseSelect[] existing = new EmployeeCourseSelect[lstEmployees.CheckedItems.Count];
				for (int i = 0; i < existing.Length; i++)
					existing[i] = EmployeeCourses.Select(conn, ((IListItem)lstEmployees.CheckedItems[i]).Key, courseID);
				SqlTransaction transaction = conn.BeginTransaction();
				try
				{
					for (int i = 0; i < existing.Length; i++)
					{
						int employeeID = ((IListItem)lstEmployees.CheckedItems[i]).Key;
						// Example: three employees are checked and one already holds the course.
						// That gives two record inserts and three event inserts, and any failure
						// rolls back all of them.
						int itemID = existing[i] == null ? new EmployeeCourse().Insert(transaction, employeeID, courseID) : existing[i].ItemID;
						// The same event object is inserted once per record key.
						ev.Insert(transaction, itemID);
					}
					transaction.Commit();
				}
				catch
				{
					try { transaction.Rollback(); }
					catch { }
					throw;
				}
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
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
			this.lblCourse = new System.Windows.Forms.Label();
			this.ctlCourse = new SelriVel.ctlSelectCourse();
			this.lblCompleted = new System.Windows.Forms.Label();
			this.dtpCompleted = new System.Windows.Forms.DateTimePicker();
			this.lblLocation = new System.Windows.Forms.Label();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.lstEmployees = new System.Windows.Forms.CheckedListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblCourse.Location = new System.Drawing.Point(8, 11);
			this.lblCourse.Size = new System.Drawing.Size(80, 16);
			this.lblCourse.Text = "Course:";
			this.ctlCourse.Location = new System.Drawing.Point(88, 8);
			this.ctlCourse.Name = "ctlCourse";
			this.ctlCourse.Size = new System.Drawing.Size(280, 21);
			this.ctlCourse.TabIndex = 0;
			this.lblCompleted.Location = new System.Drawing.Point(8, 39);
			this.lblCompleted.Size = new System.Drawing.Size(80, 16);
			this.lblCompleted.Text = "Completed:";
			this.dtpCompleted.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpCompleted.Location = new System.Drawing.Point(88, 36);
			this.dtpCompleted.Name = "dtpCompleted";
			this.dtpCompleted.Size = new System.Drawing.Size(104, 20);
			this.dtpCompleted.TabIndex = 1;
			this.lblLocation.Location = new System.Drawing.Point(8, 67);
			this.lblLocation.Size = new System.Drawing.Size(80, 16);
			this.lblLocation.Text = "Location:";
			this.txtLocation.Location = new System.Drawing.Point(88, 64);
			this.txtLocation.MaxLength = 50;
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Size = new System.Drawing.Size(280, 20);
			this.txtLocation.TabIndex = 2;
			this.lstEmployees.CheckOnClick = true;
			this.lstEmployees.Location = new System.Drawing.Point(8, 96);
			this.lstEmployees.Name = "lstEmployees";
			this.lstEmployees.Size = new System.Drawing.Size(360, 244);
			this.lstEmployees.TabIndex = 3;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(168, 352);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "Record";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(272, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.lstEmployees, this.txtLocation, this.lblLocation, this.dtpCompleted, this.lblCompleted, this.ctlCourse, this.lblCourse});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGroupTraining2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Record Group Training";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
