/*
 * Shows a modal dialog that records a new tardiness entry or edits an existing one for an
 * employee. ShowDialogForAdd and ShowDialogForUpdate each open the caller's closed connection to
 * check permissions and fill the employee list, close it again, load the fields and then show the
 * dialog. Save reopens the same connection for each insert or update. After the dialog returns,
 * any saved change is passed to the RequeryLeaveSync so the caller can refresh its list.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;
using SelriVel;

namespace PrivaFen
{
	/// <summary>
	/// Dialog for recording and updating employee tardiness.
	/// </summary>
	public class frmTardy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null means the next Save inserts; once it holds an ID, Save updates that record.
		/// </summary>
		private WelleFen.NullableID m_oTardyID = new NullableID();
		protected SelriVel.ctlSelectEmployee ctlEmployeeID;
		protected System.Windows.Forms.DateTimePicker dtpDeparting;
		protected System.Windows.Forms.Label lblDeparting;
		protected System.Windows.Forms.Label lblEmployee;
		protected System.Windows.Forms.CheckBox chkExcused;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.TextBox txtNote;
		/// <summary>
		/// Kept closed between steps and opened only around each database call.
		/// </summary>
		private SqlConnection m_oConnection;
		private System.Windows.Forms.CheckBox chkAnother;
		/// <summary>
		/// Holds one requery argument per insert, because "record another" can save several entries
		/// before the dialog closes.
		/// </summary>
		private ArrayList m_oNewArgs = new ArrayList();
		private EventHandler m_oHandler;
		public bool Saved;

		/// <summary>
		/// True once "&lt;Unspecified&gt;" is item 0 of the employee list, so btnSave_Click adds it
		/// at most once.
		/// </summary>
		private bool m_fInsertedNullEmployee = false;
		/// <summary>
		/// Gates EnableSave. ShowDialogForUpdate sets it from the user's Update permission, so a
		/// read-only user's edits never enable Save.
		/// </summary>
		private bool m_fCanUpdate = true;

		public frmTardy()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_oHandler = new EventHandler(EnableSave);
		}

		/// <summary>
		/// Shared change handler for the date, checkbox and note controls, through m_oHandler.
		/// </summary>
		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = m_fCanUpdate;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Accessors

		public int EmployeeID
		{
			get {return ctlEmployeeID.SelectedInt;}
		}

		public DateTime Departing
		{
			get {return dtpDeparting.Value;}
			// The handler is detached while the value is written, so loading a value does not
			// enable Save. Re-adding it afterwards is also what first attaches it, because the
			// constructor only creates the handler.
			set {dtpDeparting.ValueChanged -= m_oHandler; dtpDeparting.Value = value; dtpDeparting.ValueChanged += m_oHandler;}
		}

		public bool Excused
		{
			get {return chkExcused.Checked;}
			set {chkExcused.CheckedChanged -= m_oHandler; chkExcused.Checked = value; chkExcused.CheckedChanged += m_oHandler;}
		}

		public string Note
		{
			get {return txtNote.Text;}
			set {txtNote.TextChanged -= m_oHandler; txtNote.Text = value; txtNote.TextChanged += m_oHandler;}
		}

		/// <summary>
		/// Reads the current employee selection. Update mode calls it before and after the dialog,
		/// so the caller sees both the old and the new employee.
		/// </summary>
		public RequeryLeaveArgs GetRequeryLeaveArgs()
		{
			RequeryLeaveArgs oArgs;

			oArgs = new RequeryLeaveArgs();
			oArgs.EmployeeID = EmployeeID;
			oArgs.TypeMask = LeaveTypes.TypeIDForTardiness;
			
			return oArgs;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the dialog for recording new tardiness.
		/// </summary>
		public void ShowDialogForAdd(IWin32Window owner, SqlConnection closedConnection, RequeryLeaveSync leaveSync, NullableID employeeID)
		{
			string strName = "";
			bool fDoInsert = true;
			ReadWriteCreateDeleteEnum iAccess;

			m_oConnection = closedConnection;
			m_oConnection.Open();

			try
			{
				// Check permission based on parameter.
				if (!employeeID.IsNull)
				{
					iAccess = Permissions.GetPermissionOnAttributeForCurrentUser(m_oConnection,
						PermissionAttributeRWCDEnum.PersonalInformation, employeeID.ID);
					// The CreateOwn bit is tested alone. Any access value with that bit set
					// permits the insert, whatever its other bits are.
					fDoInsert = ((int) iAccess & (int)ReadWriteCreateDeleteEnum.CreateOwn) != 0;
					if (!fDoInsert)
					{
						// Clearing the ID makes the list fall back to "<Unspecified>", so the user
						// must choose an employee they may record for.
						employeeID.IsNull = true;

						// Get name of person so we can display a message.
						strName = People.GetFullNameFromPersonID(m_oConnection, employeeID.ID);
					}
				}

				// Wipe out and requery panel.
				if (employeeID.IsNull)
					ctlEmployeeID.Requery(m_oConnection, "<Unspecified>");
				else
					ctlEmployeeID.Requery(m_oConnection, employeeID);
			}
			finally
			{
				m_oConnection.Close();
			}
				
			// The list starts with "<Unspecified>" only when no employee was preselected.
			m_fInsertedNullEmployee = employeeID.IsNull;
			ResetForm();

			Saved = false;
			chkAnother.Visible = true;
			// Shrinks the note box to leave room for the visible checkbox. With the designer
			// layout this is 192 - 72 - 8 = 112.
			txtNote.Height = chkAnother.Top - txtNote.Top - 8;
			Text = "Record Tardiness";
			m_oNewArgs.Clear();

			if (!fDoInsert)
				StandardMsgs.Warn(owner, "You do not have permission to record tardiness for " + strName + ".", "Warning");

			ShowDialog(owner);

			// Now requery bc list on the caller's form.
			if (Saved)
				leaveSync.RequeryBCEntryAdded((TorreRix.RequeryLeaveArgs[]) m_oNewArgs.ToArray(typeof(RequeryLeaveArgs)));
		}

		private void ResetForm()
		{
			m_oTardyID.IsNull = true;
			Excused = false;
			Departing = DateTime.Today;
			Note = string.Empty;
			btnSave.Enabled = false;
		}

		/// <summary>
		/// Shows the dialog for updating existing tardiness.
		/// </summary>
		public void ShowDialogForUpdate(IWin32Window owner, SqlConnection closedConnection, RequeryLeaveSync leaveSync, int tardyID)
		{
			EmployeeTardySelect oSelect;
			string strName = "";
			bool fDoUpdate = true;
			ReadWriteCreateDeleteEnum iAccess;
			RequeryLeaveArgs oOldArgs;

			m_oConnection = closedConnection;
			m_oTardyID.ID = tardyID;
			m_oConnection.Open();

			try
			{
				// The existing record supplies the employee, the date, the excused flag and the
				// note.
				oSelect = EmployeeTardies.Select(m_oConnection, tardyID);
				ctlEmployeeID.Requery(m_oConnection, oSelect.EmployeeID);

				// Check permission.
				iAccess = Permissions.GetPermissionOnAttributeForCurrentUser(m_oConnection,
					PermissionAttributeRWCDEnum.PersonalInformation, oSelect.EmployeeID);
				fDoUpdate = ((int) iAccess & (int)ReadWriteCreateDeleteEnum.Update) != 0;
				if (!fDoUpdate)
				{
					// Get name of person so we can display a message.
					strName = People.GetFullNameFromPersonID(m_oConnection, oSelect.EmployeeID);
				}
			}
			finally
			{
				m_oConnection.Close();
			}

			Text = "Update Tardiness";
			Excused = oSelect.Excused;
			Departing = oSelect.Date;
			Note = oSelect.Note;
			btnSave.Enabled = false;
			chkAnother.Visible = false;
			// The hidden checkbox's space goes to the note box: 208 - 72 = 136.
			txtNote.Height = chkAnother.Bottom - txtNote.Top;
			Saved = false;
			oOldArgs = GetRequeryLeaveArgs();
			// Set after the setters have run, since the change handler is reattached during them.
			m_fCanUpdate = fDoUpdate;

			if (!fDoUpdate)
				StandardMsgs.Warn(owner, "You do not have permission to update tardiness for " + strName + ".", "Warning");

			ShowDialog(owner);

			// Now requery bc info on the caller's form.
			if (Saved)
				leaveSync.RequeryBCEntryChanged(GetRequeryLeaveArgs(), oOldArgs);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (Save())
			{
				// With "record another" checked, the form resets for a fresh entry instead of
				// closing.
				if (chkAnother.Checked)
				{
					if (!m_fInsertedNullEmployee)
					{
						ctlEmployeeID.Items.Insert(0, "<Unspecified>");
						m_fInsertedNullEmployee = true;
					}

					// Selecting "<Unspecified>" forces the user to choose the next employee again.
					ctlEmployeeID.SelectedIndex = 0;
					ResetForm();
				}
				else
					Hide();
			}		
		}

		private bool Save()
		{
			bool fRet = false;
			EmployeeTardy oEmpTardy;

			// Save refuses to write while no employee is chosen. It returns false, which keeps the
			// dialog open.
			if (ctlEmployeeID.SelectedID.IsNull)
				StandardMsgs.Err(this, "An employee must be selected.", "Select an Employee");
			else
			{
				oEmpTardy = new EmployeeTardy();
				oEmpTardy.Date = Departing;
				oEmpTardy.Excused = Excused;
				oEmpTardy.Note = Note;
				oEmpTardy.EmployeeID = EmployeeID;

				m_oConnection.Open();

				try
				{
					// A reset form always inserts; only a loaded tardy ID leads to an update.
					if(m_oTardyID.IsNull)
					{
						oEmpTardy.Insert(m_oConnection);
						m_oNewArgs.Add(GetRequeryLeaveArgs());
					}
					else
						oEmpTardy.Update(m_oConnection, m_oTardyID.ID);
				}
				finally
				{
					m_oConnection.Close();
				}

				// Disabling Save clears the dirty state, so the Closing prompt will not ask about
				// changes that are already saved.
				btnSave.Enabled = false;
				Saved = true;
				fRet = true;
			}

			return fRet;
		}

		private void ctlLeave1_DirtyRaised(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void frmTardy_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveChangesResult sqlSaveResult;
			
			// Save's enabled state is used as the unsaved-changes flag. Yes saves and cancels the
			// close if Save fails, and Cancel keeps the dialog open. Any other answer lets the
			// dialog close without saving.
			sqlSaveResult = StandardMsgs.SaveChanges(this, btnSave.Enabled);

			switch (sqlSaveResult)
			{
				case SaveChangesResult.Yes:
				{
					e.Cancel = !Save();
					break;
				}
				case SaveChangesResult.Cancel:
				{
					e.Cancel = true;
					break;
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.ctlEmployeeID = new SelriVel.ctlSelectEmployee();
			this.dtpDeparting = new System.Windows.Forms.DateTimePicker();
			this.lblDeparting = new System.Windows.Forms.Label();
			this.lblEmployee = new System.Windows.Forms.Label();
			this.chkExcused = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.chkAnother = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(184, 216);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 39;
			this.btnClose.Text = "&Cancel";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(80, 216);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 38;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlEmployeeID.Location = new System.Drawing.Point(104, 8);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.SelectedIndex = -1;
			this.ctlEmployeeID.SelectedInt = 0;
			this.ctlEmployeeID.SelectedValue = null;
			this.ctlEmployeeID.Size = new System.Drawing.Size(176, 21);
			this.ctlEmployeeID.TabIndex = 95;
			// 
			// dtpDeparting
			// 
			this.dtpDeparting.CustomFormat = "M/d/yy";
			this.dtpDeparting.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDeparting.Location = new System.Drawing.Point(104, 32);
			this.dtpDeparting.Name = "dtpDeparting";
			this.dtpDeparting.Size = new System.Drawing.Size(104, 20);
			this.dtpDeparting.TabIndex = 97;
			this.dtpDeparting.Value = new System.DateTime(2003, 12, 9, 0, 0, 0, 0);
			// 
			// lblDeparting
			// 
			this.lblDeparting.Location = new System.Drawing.Point(32, 32);
			this.lblDeparting.Name = "lblDeparting";
			this.lblDeparting.Size = new System.Drawing.Size(72, 21);
			this.lblDeparting.TabIndex = 96;
			this.lblDeparting.Text = "Date";
			this.lblDeparting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblEmployee
			// 
			this.lblEmployee.Location = new System.Drawing.Point(8, 8);
			this.lblEmployee.Name = "lblEmployee";
			this.lblEmployee.Size = new System.Drawing.Size(96, 21);
			this.lblEmployee.TabIndex = 94;
			this.lblEmployee.Text = "Tardy Employee";
			this.lblEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkExcused
			// 
			this.chkExcused.Location = new System.Drawing.Point(216, 32);
			this.chkExcused.Name = "chkExcused";
			this.chkExcused.Size = new System.Drawing.Size(72, 21);
			this.chkExcused.TabIndex = 98;
			this.chkExcused.Text = "Excused";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(124, 16);
			this.label2.TabIndex = 100;
			this.label2.Text = "Note";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(8, 72);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(272, 112);
			this.txtNote.TabIndex = 99;
			this.txtNote.Text = "";
			// 
			// chkAnother
			// 
			this.chkAnother.Location = new System.Drawing.Point(8, 192);
			this.chkAnother.Name = "chkAnother";
			this.chkAnother.Size = new System.Drawing.Size(272, 16);
			this.chkAnother.TabIndex = 101;
			this.chkAnother.Text = "Record another tardiness after saving this one";
			// 
			// frmTardy
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(290, 247);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkAnother,
																		  this.label2,
																		  this.txtNote,
																		  this.chkExcused,
																		  this.ctlEmployeeID,
																		  this.dtpDeparting,
																		  this.lblDeparting,
																		  this.lblEmployee,
																		  this.btnClose,
																		  this.btnSave});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTardy";
			this.ShowInTaskbar = false;
			this.Text = "Tardiness";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTardy_Closing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
