/*
 * Each ShowDialogFor method loads or creates the EmployeeCourse, sets the item key when editing,
 * fills the controls through Init, and blocks in Run until the dialog closes. OK writes the
 * record, its events and its credits in one transaction and then re-reads the saved row. Delete
 * removes the record directly. The outcome travels back in m_iResult rather than in DialogResult.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexCourseCtls
{
	/// <summary>
	/// One employee's record for one course: required flag, expiry, completion events and
	/// credits. OK saves it all in one transaction; Delete removes the record. The result says
	/// which happened, and the saved record is handed back.
	/// </summary>
	internal class frmEmployeeCourse : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCourse;
		private System.Windows.Forms.CheckBox chkRequired;
		private System.Windows.Forms.Label lblExpires;
		private PrisaTia.ctlAxDateTimePicker dtpExpires;
		private ApexCourseCtls.ctlEmployeeCourseEvents ctlEvents;
		private ApexCourseCtls.ctlEmployeeCourseCredits ctlCredits;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private EmployeeCourse m_oCourse;
		private int m_iEmployeeID;
		private int m_iCourseID;
		/// <summary>
		/// Null for a new record. OK fills it with the inserted key, and the events and credits are
		/// then saved under that key.
		/// </summary>
		private NullableInt m_iItemID = NullableInt.Null;
		/// <summary>
		/// Stays NoChange if the dialog is cancelled or closed, since only OK and Delete set it.
		/// </summary>
		private EmployeeCourseResultEnum m_iResult = EmployeeCourseResultEnum.NoChange;
		/// <summary>
		/// Stays null unless OK saves, so callers get null after a cancel or a delete.
		/// </summary>
		private EmployeeCourseSelect m_oSaved;

		public frmEmployeeCourse()
		{
			InitializeComponent();
		}

		public EmployeeCourseResultEnum ShowDialogForInsert(Control owner, QuaroTo.Global global, int employeeID, int courseID, out EmployeeCourseSelect saved)
		{
			m_oCourse = new EmployeeCourse();
			Init(global, employeeID, courseID);
			ctlEvents.Requery(0);
			// A new record has no item key yet, so its credits are loaded by course ID.
			ctlCredits.RequeryDefaults(courseID);
			return Run(owner, out saved);
		}

		public EmployeeCourseResultEnum ShowDialogForUpdate(Control owner, QuaroTo.Global global, EmployeeCourse2 item, int employeeID, int courseID, int itemID, out EmployeeCourseSelect saved)
		{
			m_oCourse = item;
			// Set before Init, which enables Delete only when this key is present.
			m_iItemID.ID = itemID;
			Init(global, employeeID, courseID);
			ctlEvents.Requery(itemID);
			ctlCredits.Requery(itemID);
			return Run(owner, out saved);
		}

		private void Init(QuaroTo.Global global, int employeeID, int courseID)
		{
			m_oGlobal = global;
			m_iEmployeeID = employeeID;
			m_iCourseID = courseID;
			using (SqlConnection conn = global.OpenConnection())
				lblCourse.Text = Courses.GetCourseNameFromCourseID(conn, courseID);
			ctlEvents.Init(global);
			ctlCredits.Init(global);
			chkRequired.Checked = m_oCourse.Required;
			dtpExpires.Value = m_oCourse.Expires;
			btnDelete.Enabled = !m_iItemID.IsNull;
		}

		/// <summary>
		/// ShowDialog blocks until the form closes, so the saved row and the result are read after
		/// OK, Delete or Cancel has run.
		/// </summary>
		private EmployeeCourseResultEnum Run(Control owner, out EmployeeCourseSelect saved)
		{
			ShowDialog(owner);
			saved = m_oSaved;
			return m_iResult;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_oCourse.Required = chkRequired.Checked;
			m_oCourse.Expires = dtpExpires.Value;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = conn.BeginTransaction();
				try
				{
					if (m_iItemID.IsNull)
						m_iItemID.ID = m_oCourse.Insert(transaction, m_iEmployeeID, m_iCourseID);
					else
						m_oCourse.Update(transaction, m_iItemID.ID);
					ctlEvents.Save(transaction, m_iItemID.ID);
					ctlCredits.Save(transaction, m_iItemID.ID);
					transaction.Commit();
				}
				catch
				{
					try { transaction.Rollback(); }
					catch { }
					throw;
				}
				// Read after Commit on the same connection, so the caller gets the stored row
				// rather than the edited object.
				m_oSaved = EmployeeCourses.Select(conn, m_iItemID.ID);
			}
			ctlEvents.AcceptChanges();
			ctlCredits.AcceptChanges();
			m_iResult = EmployeeCourseResultEnum.InsertedOrUpdated;
			this.Close();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Deletes by item key on its own connection, with no transaction. Delete is only
			// enabled once a key exists.
			if (!StandardMsgs.ConfirmDelete(this))
				return;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
				EmployeeCourses.Delete(conn, m_iItemID.ID);
			m_iResult = EmployeeCourseResultEnum.Deleted;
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
			this.chkRequired = new System.Windows.Forms.CheckBox();
			this.lblExpires = new System.Windows.Forms.Label();
			this.dtpExpires = new PrisaTia.ctlAxDateTimePicker();
			this.ctlEvents = new ApexCourseCtls.ctlEmployeeCourseEvents();
			this.ctlCredits = new ApexCourseCtls.ctlEmployeeCourseCredits();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblCourse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblCourse.Location = new System.Drawing.Point(8, 8);
			this.lblCourse.Name = "lblCourse";
			this.lblCourse.Size = new System.Drawing.Size(456, 16);
			this.chkRequired.Location = new System.Drawing.Point(8, 32);
			this.chkRequired.Name = "chkRequired";
			this.chkRequired.Size = new System.Drawing.Size(96, 16);
			this.chkRequired.TabIndex = 0;
			this.chkRequired.Text = "Required";
			this.lblExpires.Location = new System.Drawing.Point(120, 32);
			this.lblExpires.Size = new System.Drawing.Size(56, 16);
			this.lblExpires.Text = "Expires:";
			this.dtpExpires.Location = new System.Drawing.Point(176, 30);
			this.dtpExpires.Name = "dtpExpires";
			this.dtpExpires.ShowCheckbox = true;
			this.dtpExpires.Size = new System.Drawing.Size(128, 20);
			this.dtpExpires.TabIndex = 1;
			this.ctlEvents.Location = new System.Drawing.Point(8, 56);
			this.ctlEvents.Name = "ctlEvents";
			this.ctlEvents.Size = new System.Drawing.Size(456, 160);
			this.ctlEvents.TabIndex = 2;
			this.ctlCredits.Location = new System.Drawing.Point(8, 224);
			this.ctlCredits.Name = "ctlCredits";
			this.ctlCredits.Size = new System.Drawing.Size(456, 120);
			this.ctlCredits.TabIndex = 3;
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDelete.Location = new System.Drawing.Point(8, 352);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 6;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(264, 352);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(368, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.btnDelete, this.ctlCredits, this.ctlEvents, this.dtpExpires, this.lblExpires, this.chkRequired, this.lblCourse});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeCourse";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Employee Course";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
