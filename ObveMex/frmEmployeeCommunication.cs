/*
 * Modal editor for one employee communication entry with a subject, a date and a note, opened
 * either to add an entry for an employee or to edit an existing entry by its ID. Each opening
 * reloads the subject list and fills the fields through properties that do not count as edits. The
 * Save button's Enabled state is the unsaved-changes flag: user edits enable it, and Save writes
 * to the database and disables it again. On every close StandardMsgs.SaveChanges is consulted, and
 * its answer may save first or keep the form open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace ObveMex
{
	/// <summary>
	/// Summary description for frmEmployeeCommunication.
	/// </summary>
	public class frmEmployeeCommunication : System.Windows.Forms.Form
	{
		#region Members, Constructor(s) and Destructor
		public bool Dirty = false;
		public bool Saved;

		private string	m_tConnectionString;
		private int		m_iEmployeeID;
		/// <summary>
		/// Null means add mode, where Save inserts under m_iEmployeeID; otherwise it holds the ID
		/// of the entry that Save updates.
		/// </summary>
		private NullableInt m_iCommunicationID = new NullableInt();

		/// <summary>
		/// A single delegate that the property setters detach and reattach. Removal matches by
		/// target and method, so it also removes the HandleDirty handler the designer wires to the
		/// date picker.
		/// </summary>
		private EventHandler m_oDirtyHandler;

		private System.Windows.Forms.TextBox txtNote;
		private PrisaTia.ctlAxDateTimePicker ctlAxDateTimePicker1;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.ComboBox cboSubject;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;

		#region Constructor
		public frmEmployeeCommunication()
		{
			InitializeComponent();
			m_oDirtyHandler = new EventHandler(this.HandleDirty);
		}
		#endregion

		public void RequeryCombo(SqlConnection openConnection)
		{
			string[] tDescription = WellaRia.EmployeeCommunications.ListDistinctSubjects(openConnection);

			cboSubject.Items.Clear();

			foreach (string tDescriptionElement in tDescription)
			{
				cboSubject.Items.Add(tDescriptionElement);
			}
		}

		public void InitWithOpenConnection(SqlConnection openConnection)
		{
			RequeryCombo(openConnection);

			this.Dirty = false;
		}

		/// <summary>
		/// The employee ID is kept only for the insert that Save performs in add mode.
		/// </summary>
		public void ShowDialogForAdd
			(IWin32Window owner, string connectionString, int employeeID)
		{			
			DialogResult = DialogResult.Cancel;

			m_tConnectionString = connectionString;

			m_iCommunicationID.IsNull = true;
			m_iEmployeeID = employeeID;

			string tEmployeeFullName;
			using (SqlConnection oConnection = WelleFen.Data.OpenConnection(connectionString))
			{
				InitWithOpenConnection(oConnection);

				tEmployeeFullName = WellaRia.People.GetFullNameFromPersonID
					(oConnection, employeeID);

				this.RequeryCombo(oConnection);
			}
	
			this.Date = DateTime.Today;
			this.Text = "Add Communication Entry for " + tEmployeeFullName;
			this.Note = "";
			this.Subject = "";

			base.ShowDialog(owner);
		}

		/// <summary>
		/// Fields are filled through the properties after the connection closes, so Save stays
		/// disabled until the user changes something.
		/// </summary>
		public void ShowdialogForUpdate
			(IWin32Window owner, string connectionString, int CommunicationID)
		{			
			DialogResult = DialogResult.Cancel;

			m_iCommunicationID.IsNull = false;
			m_iCommunicationID.ID = CommunicationID;

			m_tConnectionString = connectionString;

			this.Saved = false;

			WellaRia.EmployeeCommunicationSelect oEmployeeCommunicationSelect;
			using (SqlConnection oConnection =
					 WelleFen.Data.OpenConnection(connectionString))
			{
				oEmployeeCommunicationSelect =
					WellaRia.EmployeeCommunications.Select(oConnection, m_iCommunicationID.ID);

				InitWithOpenConnection(oConnection);
			}
		
			this.Text = "Edit Communication Entry for " + oEmployeeCommunicationSelect.EmployeeFullName;
			this.Date = oEmployeeCommunicationSelect.DayPast1900;
			this.Note = oEmployeeCommunicationSelect.Note;
			this.Subject = oEmployeeCommunicationSelect.Subject;

			base.ShowDialog(owner);
		}
		#endregion
		
		#region Events
		#region Properties
		public DateTime Date
		{
			get {return ctlAxDateTimePicker1.Date;}
			set
			{
				// Same as Note: only a change by the user should enable Save.
				ctlAxDateTimePicker1.ValueChanged -= m_oDirtyHandler;
				ctlAxDateTimePicker1.Date = value;
				ctlAxDateTimePicker1.ValueChanged += m_oDirtyHandler;
			}
		}
		
		/// <summary>
		/// Detaching the handler during assignment keeps programmatic loads from enabling Save.
		/// txtNote and cboSubject have no designer-wired handler, so user edits to them enable Save
		/// only after this setter has run once, which both ShowDialog methods do.
		/// </summary>
		public string Note
		{
			get {return txtNote.Text;}
			set
			{
				txtNote.TextChanged -= m_oDirtyHandler;
				txtNote.Text = value;
				txtNote.TextChanged += m_oDirtyHandler;
			}
		}

		public string Subject
		{
			get {return cboSubject.Text;}
			set
			{
				cboSubject.TextChanged -= m_oDirtyHandler;
				cboSubject.Text = value;
				cboSubject.TextChanged += m_oDirtyHandler;
			}
		}
		#endregion
		
		private void HandleDirty(object sender, EventArgs e)
		{
			HandleDirty();
		}

		/// <summary>
		/// The designer starts Save disabled, and only this enables it.
		/// </summary>
		private void HandleDirty()
		{
			btnSave.Enabled = true;
		}

		private void Save()
		{
			using (SqlConnection oConnection = WelleFen.Data.OpenConnection(m_tConnectionString))
			{
				WellaRia.EmployeeCommunication oCommunication = new WellaRia.EmployeeCommunication();
				oCommunication.DayPast1900 = Date;
				oCommunication.Note = this.Note;
				oCommunication.Subject = this.Subject;

				if (m_iCommunicationID.IsNull)
				{
					// The ID returned by Insert is kept in m_iCommunicationID.
					m_iCommunicationID.ID = oCommunication.Insert(oConnection, m_iEmployeeID);
				}
				else
				{
					oCommunication.Update(oConnection, m_iCommunicationID.ID);
				}
			}

			// Disabling Save clears the unsaved state, so the Closing handler then passes false to
			// SaveChanges. Setting OK on the modal form ends ShowDialog with that result.
			btnSave.Enabled = false;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Runs on every close, including btnClose and the Close in btnSave_Click. A Save answer
		/// saves and lets the close go on, Cancel keeps the form open, and any other answer closes
		/// without saving.
		/// </summary>
		private void frmEmployeeCommunication_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			WelleFen.SaveChangesResult eSaveChangesResult = PrisaTia.StandardMsgs.SaveChanges
				(this, btnSave.Enabled);

			switch (eSaveChangesResult)
			{
				case SaveChangesResult.Save:
					Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
			Close();
		}
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lblNote = new System.Windows.Forms.Label();
			this.ctlAxDateTimePicker1 = new PrisaTia.ctlAxDateTimePicker();
			this.lblDate = new System.Windows.Forms.Label();
			this.cboSubject = new System.Windows.Forms.ComboBox();
			this.lblSubject = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.AcceptsTab = true;
			this.txtNote.Location = new System.Drawing.Point(6, 55);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(451, 202);
			this.txtNote.TabIndex = 5;
			this.txtNote.Text = "";
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(6, 37);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(112, 18);
			this.lblNote.TabIndex = 4;
			this.lblNote.Text = "Communication";
			this.lblNote.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ctlAxDateTimePicker1
			// 
			this.ctlAxDateTimePicker1.Checked = true;
			this.ctlAxDateTimePicker1.Date = new System.DateTime(2004, 6, 16, 9, 1, 30, 186);
			this.ctlAxDateTimePicker1.Location = new System.Drawing.Point(367, 6);
			this.ctlAxDateTimePicker1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlAxDateTimePicker1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlAxDateTimePicker1.Name = "ctlAxDateTimePicker1";
			this.ctlAxDateTimePicker1.ShowCheckbox = false;
			this.ctlAxDateTimePicker1.Size = new System.Drawing.Size(90, 25);
			this.ctlAxDateTimePicker1.TabIndex = 3;
			this.ctlAxDateTimePicker1.ValueChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(321, 6);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(46, 22);
			this.lblDate.TabIndex = 2;
			this.lblDate.Text = "Date";
			this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboSubject
			// 
			this.cboSubject.Location = new System.Drawing.Point(56, 6);
			this.cboSubject.Name = "cboSubject";
			this.cboSubject.Size = new System.Drawing.Size(249, 21);
			this.cboSubject.TabIndex = 1;
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(6, 6);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(50, 22);
			this.lblSubject.TabIndex = 0;
			this.lblSubject.Text = "Subject";
			this.lblSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(256, 263);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 6;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(360, 263);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Close";
			// 
			// frmEmployeeCommunication
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(463, 298);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnClose,
                                                                          this.btnSave,
                                                                          this.lblSubject,
                                                                          this.cboSubject,
                                                                          this.lblDate,
                                                                          this.ctlAxDateTimePicker1,
                                                                          this.lblNote,
                                                                          this.txtNote});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeCommunication";
			this.ShowInTaskbar = false;
			this.Text = "Employee Compensation";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEmployeeCommunication_Closing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
