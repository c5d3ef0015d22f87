/*
 * Shows and edits an employee's termination details. The three-argument ShowDialog reads the
 * user's right, the stored termination and the name, then hands them to the second overload. That
 * overload fills the controls and enables them only with write rights, except Cancel. OK builds
 * the record from the controls and updates it for the person; a SqlException shows the message and
 * leaves the dialog open, while success closes it with OK.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// A terminated employee's termination information: the date, the reason chosen and the notes,
	/// whether the person may be rehired, and the exit interview date. With write rights OK saves
	/// it; clearing the date takes the termination back. Terminated is the date as saved.
	/// </summary>
	public class frmTerminated : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTerminated;
		private PrisaTia.ctlAxDateTimePicker dtTerminated;
		private System.Windows.Forms.Label lblReason;
		private SelriVel.ctlSelectTerminationReason ctlReason;
		private System.Windows.Forms.Label lblExitInterview;
		private PrisaTia.ctlAxDateTimePicker dtExitInterview;
		private ctlEmployeeCtls.ctlTerminated ctlTerminated1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private int m_iPersonID;
		/// <summary>
		/// The exit interviewer is neither shown nor edited here; it is held from loading so that
		/// OK writes back the same value.
		/// </summary>
		private NullableInt m_oExitInterviewBy;

		public frmTerminated()
		{
			InitializeComponent();
		}

		public NullableDate Terminated
		{
			get { return dtTerminated.Value; }
		}

		public void ShowDialog(Form owner, QuaroTo.Global global, int personID)
		{
			ReadWriteEnum permission;
			EmployeeTerminationSelect termination;
			string name;
			using (SqlConnection connection = global.OpenConnection())
			{
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWEnum.Termination, personID);
				// When nothing is stored, an empty record stands in, so the values passed below
				// come from its defaults.
				termination = Employees.SelectTermination(connection, personID) ?? new EmployeeTerminationSelect();
				name = People.GetFullNameFromPersonID(connection, personID);
			}
			ShowDialog(owner, global, permission, termination.Reason, termination.Rehire, termination.TerminationReasonID,
				termination.Terminated ?? NullableDate.Null, name, personID, termination.ExitInterview, termination.ExitInterviewByEmployeeID);
		}

		/// <summary>
		/// Takes every value as an argument, so nothing touches the database until OK is clicked.
		/// </summary>
		public void ShowDialog(Form owner, QuaroTo.Global global, ReadWriteEnum permission, string reason, bool rehire,
			NullableInt reasonID, NullableDate terminated, string name, int personID, NullableDate exitInterview, NullableInt exitInterviewBy)
		{
			m_oGlobal = global;
			m_iPersonID = personID;
			m_oExitInterviewBy = exitInterviewBy;
			Text = "Termination Information for " + name;
			// The reason list is queried before SelectedID is set, so the stored reason can be
			// found among the loaded items.
			ctlReason.Init(global, "<Unspecified>");
			ctlReason.Requery();
			ctlReason.SelectedID = reasonID;
			dtTerminated.Value = terminated;
			dtExitInterview.Value = exitInterview;
			ctlTerminated1.Reason = reason;
			ctlTerminated1.Rehire = rehire;
			bool write = (permission & ReadWriteEnum.Write) != 0;
			// Without write rights every direct child, OK included, is disabled and only Cancel
			// remains, so nothing can be saved; disabling ctlTerminated1 also disables the
			// controls it contains.
			foreach (Control control in Controls)
				control.Enabled = write || control == btnCancel;
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			EmployeeTermination2 termination = new EmployeeTermination2();
			termination.Terminated = dtTerminated.Value;
			termination.TerminationReasonID = ctlReason.SelectedID;
			termination.Reason = ctlTerminated1.Reason;
			termination.Rehire = ctlTerminated1.Rehire;
			termination.ExitInterview = dtExitInterview.Value;
			termination.ExitInterviewByEmployeeID = m_oExitInterviewBy;
			try
			{
				using (SqlConnection connection = m_oGlobal.OpenConnection())
				{
					Employees.Update(connection, termination, m_iPersonID);
				}
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
			// DialogResult becomes OK only after the update succeeds, so the caller sees OK only
			// when the record was written.
			DialogResult = DialogResult.OK;
			Close();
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
			this.lblTerminated = new System.Windows.Forms.Label();
			this.dtTerminated = new PrisaTia.ctlAxDateTimePicker();
			this.lblReason = new System.Windows.Forms.Label();
			this.ctlReason = new SelriVel.ctlSelectTerminationReason();
			this.lblExitInterview = new System.Windows.Forms.Label();
			this.dtExitInterview = new PrisaTia.ctlAxDateTimePicker();
			this.ctlTerminated1 = new ctlEmployeeCtls.ctlTerminated();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTerminated
			// 
			this.lblTerminated.Location = new System.Drawing.Point(8, 8);
			this.lblTerminated.Size = new System.Drawing.Size(104, 21);
			this.lblTerminated.Text = "Terminated";
			this.dtTerminated.Location = new System.Drawing.Point(112, 8);
			this.dtTerminated.Name = "dtTerminated";
			this.dtTerminated.ShowCheckbox = true;
			this.dtTerminated.Size = new System.Drawing.Size(120, 21);
			this.dtTerminated.TabIndex = 0;
			// 
			// lblReason
			// 
			this.lblReason.Location = new System.Drawing.Point(8, 32);
			this.lblReason.Size = new System.Drawing.Size(104, 21);
			this.lblReason.Text = "Reason";
			this.ctlReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlReason.Location = new System.Drawing.Point(112, 32);
			this.ctlReason.Name = "ctlReason";
			this.ctlReason.Size = new System.Drawing.Size(240, 21);
			this.ctlReason.TabIndex = 1;
			// 
			// lblExitInterview
			// 
			this.lblExitInterview.Location = new System.Drawing.Point(8, 56);
			this.lblExitInterview.Size = new System.Drawing.Size(104, 21);
			this.lblExitInterview.Text = "Exit Interview";
			this.dtExitInterview.Location = new System.Drawing.Point(112, 56);
			this.dtExitInterview.Name = "dtExitInterview";
			this.dtExitInterview.ShowCheckbox = true;
			this.dtExitInterview.Size = new System.Drawing.Size(120, 21);
			this.dtExitInterview.TabIndex = 2;
			// 
			// ctlTerminated1
			// 
			this.ctlTerminated1.Location = new System.Drawing.Point(8, 88);
			this.ctlTerminated1.Name = "ctlTerminated1";
			this.ctlTerminated1.Size = new System.Drawing.Size(552, 136);
			this.ctlTerminated1.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 232);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(464, 232);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// frmTerminated
			// 
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 264);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblTerminated, this.dtTerminated, this.lblReason, this.ctlReason, this.lblExitInterview,
				this.dtExitInterview, this.ctlTerminated1, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTerminated";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Termination Information";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
