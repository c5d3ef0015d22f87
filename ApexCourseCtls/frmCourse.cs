/*
 * Edits a Course object in memory and then writes it back. Each ShowDialogFor method loads or
 * creates the course, sets the key when editing, and calls Init to copy values into the controls.
 * OK copies the values back and saves the course and the credits grid in one transaction. The key
 * field decides between insert and update everywhere, so it must be set before Init runs.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexCourseCtls
{
	/// <summary>
	/// Adds or edits one course: its name, abbreviation, type, next date, active flag and its
	/// default credits. OK saves the course and credits in one transaction.
	/// </summary>
	public class frmCourse : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCourse;
		private System.Windows.Forms.TextBox txtCourse;
		private System.Windows.Forms.Label lblAbbreviation;
		private System.Windows.Forms.TextBox txtAbbreviation;
		private System.Windows.Forms.Label lblType;
		private SelriVel.ctlSelectCourseType ctlType;
		private System.Windows.Forms.Label lblNext;
		private PrisaTia.ctlAxDateTimePicker dtpNext;
		private System.Windows.Forms.CheckBox chkActive;
		private ApexCourseCtls.ctlCourseCredits ctlCredits;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private Course m_oCourse;
		/// <summary>
		/// Null while the course is new. OK fills it with the inserted key, and the credits are
		/// then saved against that key.
		/// </summary>
		private NullableInt m_iCourseID = NullableInt.Null;

		public frmCourse()
		{
			InitializeComponent();
		}

		public bool ShowDialogForInsert(Control owner, QuaroTo.Global global)
		{
			m_oCourse = new Course();
			m_oCourse.Active = true;
			Init(global);
			ctlCredits.Requery(0);
			this.Text = "Add Course";
			return ShowDialog(owner) == DialogResult.OK;
		}

		public bool ShowDialogForUpdate(Control owner, QuaroTo.Global global, int courseID)
		{
			using (SqlConnection conn = global.OpenConnection())
				m_oCourse = Courses.Select(conn, courseID);
			// Set before Init so that Init sees an existing course and preselects its type.
			m_iCourseID.ID = courseID;
			Init(global);
			ctlCredits.Requery(courseID);
			return ShowDialog(owner) == DialogResult.OK;
		}

		private void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlType.Init(global);
			// A new course starts with no type chosen; an existing one shows its stored TypeID.
			ctlType.Requery(m_iCourseID.IsNull ? NullableInt.Null : NullableInt.Int(m_oCourse.TypeID), false, "", "");
			ctlCredits.Init(global);
			txtCourse.Text = m_oCourse.CourseText;
			txtAbbreviation.Text = m_oCourse.AbbreviatedName;
			dtpNext.Value = m_oCourse.Next;
			chkActive.Checked = m_oCourse.Active;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A name of only spaces counts as empty. The abbreviation may be left blank.
			if (txtCourse.Text.Trim().Length == 0 || ctlType.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Enter the course and its type.", "Course");
				return;
			}
			m_oCourse.CourseText = txtCourse.Text;
			m_oCourse.AbbreviatedName = txtAbbreviation.Text;
			m_oCourse.TypeID = ctlType.SelectedInt;
			m_oCourse.Next = dtpNext.Value;
			m_oCourse.Active = chkActive.Checked;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = conn.BeginTransaction();
				try
				{
					if (m_iCourseID.IsNull)
						m_iCourseID.ID = m_oCourse.Insert(transaction);
					else
						m_oCourse.Update(transaction, m_iCourseID.ID);
					// The credits are written in the same transaction, so a failure here also
					// undoes the course insert or update.
					ctlCredits.Save(transaction, m_iCourseID.ID);
					transaction.Commit();
				}
				catch
				{
					// A failing rollback is ignored so that the original exception is the one
					// rethrown.
					try { transaction.Rollback(); }
					catch { }
					throw;
				}
			}
			// Runs only after Commit, so the credits grid keeps its pending changes if saving
			// threw.
			ctlCredits.AcceptChanges();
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
			this.txtCourse = new System.Windows.Forms.TextBox();
			this.lblAbbreviation = new System.Windows.Forms.Label();
			this.txtAbbreviation = new System.Windows.Forms.TextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.ctlType = new SelriVel.ctlSelectCourseType();
			this.lblNext = new System.Windows.Forms.Label();
			this.dtpNext = new PrisaTia.ctlAxDateTimePicker();
			this.chkActive = new System.Windows.Forms.CheckBox();
			this.ctlCredits = new ApexCourseCtls.ctlCourseCredits();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblCourse.Location = new System.Drawing.Point(8, 11);
			this.lblCourse.Size = new System.Drawing.Size(88, 16);
			this.lblCourse.Text = "Course:";
			this.txtCourse.Location = new System.Drawing.Point(96, 8);
			this.txtCourse.MaxLength = 100;
			this.txtCourse.Name = "txtCourse";
			this.txtCourse.Size = new System.Drawing.Size(368, 20);
			this.txtCourse.TabIndex = 0;
			this.lblAbbreviation.Location = new System.Drawing.Point(8, 39);
			this.lblAbbreviation.Size = new System.Drawing.Size(88, 16);
			this.lblAbbreviation.Text = "Abbreviation:";
			this.txtAbbreviation.Location = new System.Drawing.Point(96, 36);
			this.txtAbbreviation.MaxLength = 20;
			this.txtAbbreviation.Name = "txtAbbreviation";
			this.txtAbbreviation.Size = new System.Drawing.Size(128, 20);
			this.txtAbbreviation.TabIndex = 1;
			this.lblType.Location = new System.Drawing.Point(8, 67);
			this.lblType.Size = new System.Drawing.Size(88, 16);
			this.lblType.Text = "Type:";
			this.ctlType.Location = new System.Drawing.Point(96, 64);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(200, 21);
			this.ctlType.TabIndex = 2;
			this.lblNext.Location = new System.Drawing.Point(8, 95);
			this.lblNext.Size = new System.Drawing.Size(88, 16);
			this.lblNext.Text = "Next:";
			this.dtpNext.Location = new System.Drawing.Point(96, 92);
			this.dtpNext.Name = "dtpNext";
			this.dtpNext.ShowCheckbox = true;
			this.dtpNext.Size = new System.Drawing.Size(128, 20);
			this.dtpNext.TabIndex = 3;
			this.chkActive.Location = new System.Drawing.Point(240, 94);
			this.chkActive.Name = "chkActive";
			this.chkActive.Size = new System.Drawing.Size(96, 16);
			this.chkActive.TabIndex = 4;
			this.chkActive.Text = "Active";
			this.ctlCredits.Location = new System.Drawing.Point(8, 120);
			this.ctlCredits.Name = "ctlCredits";
			this.ctlCredits.Size = new System.Drawing.Size(456, 152);
			this.ctlCredits.TabIndex = 5;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(264, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(368, 280);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.ctlCredits, this.chkActive, this.dtpNext, this.lblNext, this.ctlType, this.lblType,
				this.txtAbbreviation, this.lblAbbreviation, this.txtCourse, this.lblCourse});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCourse";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Course";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
