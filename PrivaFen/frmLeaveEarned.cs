/*
 * Runs a modal dialog that records one leave adjustment for an employee, either as a new row or as
 * an edit of an existing one. Callers open it through ShowDialogForInsert or ShowDialogForUpdate.
 * Each of these loads the employee picker and the leave control, checks the current user's
 * permission on that employee, and then shows the form. Any edit enables Save, and Save inserts
 * when m_oLeaveID is null or updates that row otherwise. Once the dialog returns, the caller
 * method uses the Saved flag to decide whether to requery the leave sync.
 */
namespace PrivaFen
{
	using System;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using System.Drawing;
	using WelleFen;
	using QuaroTo;
	using SelriVel;
	using WellaRia;
	using PrisaTia;

	public class frmLeaveEarned : Form
	{
		/// <summary>
		/// A null value means insert mode; in update mode it holds the ID of the row being edited.
		/// ResetForm sets it back to null, so every later save inserts.
		/// </summary>
		private WelleFen.NullableInt	m_oLeaveID			= new NullableInt();
		private Button			btnClose;
		private Button			btnSave;
		private Global			m_oGlobal;
		protected ctlSelectPerson ctlEmployeeID;
		protected Label lblEmployee;
		private CheckBox	chkAnother;
		private ctlLeaveEarned ctlLeaveEarned1;
		private System.Windows.Forms.Panel pnlEmployee;
		private System.Windows.Forms.Panel pnlLeave;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Panel pnlAnother;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Cleared at the start of each ShowDialogFor call, set by Save, and read after ShowDialog
		/// returns.
		/// </summary>
		public bool		Saved;

		public frmLeaveEarned()
		{
			InitializeComponent();
		}

		public void	ShowDialogForInsert(IWin32Window owner, Global global, NullableInt employeeID, NullableInt type)
		{
			string		name			= "";
			bool		employeeWritable= true;

			m_oGlobal	= global;
			// For new rows we want to select the last leave type that the user used or one that's relevant
			NullableInt	nullableTypeID	= NullableInt.Null;
			// An explicit type wins. Otherwise the last type added is used if it is nonzero, and
			// failing that the type stays null.
			if (type.IsNull == false)
				nullableTypeID.ID = type.ID;
			else if (global.UserSettings.LeaveTypeIDLastAdded != 0)
				nullableTypeID.ID = global.UserSettings.LeaveTypeIDLastAdded;
			
			ctlLeaveEarned1.Init(global, nullableTypeID, true);
			ctlEmployeeID.Init(global);
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// If an employee ID is passed then check whether we have permissions to set this employee's leave
				if (employeeID.IsNull == false)
				{
					// Inserting requires the Create bit on this attribute, while
					// ShowDialogForUpdate checks the Write bit instead.
					WriteCreateDeleteEnum	permissions = Permissions.GetPermissionOnAttributeForCurrentUser(cn, PermissionAttributeWCDEnum.EmployeeLeaveDetailApproved, employeeID.ID);
					employeeWritable				 = (permissions & WriteCreateDeleteEnum.Create) != 0 ? true : false;
					if (!employeeWritable)
					{
						// Clearing the ID makes the Requery below preselect no employee.
						employeeID.IsNull = true;
						name = People.GetFullNameFromPersonID(cn, employeeID.ID);
					}
				}

				ctlEmployeeID.Requery(employeeID, SelectPersonOptionEnum.NoDepartment | SelectPersonOptionEnum.NoOutsideOrg);
			}
			// Runs after the Init calls so the defaults replace whatever the controls loaded, and
			// it leaves Save disabled.
			ResetForm();
			ResizeForm(true);

			Saved				= false;
			if (employeeWritable == false)
				StandardMsgs.Warn(owner, "You do not have permission to record leave for " + name + ".", "Warning");
			ShowDialog(owner);
			if (Saved)
			{
				// The type is remembered only after a successful save, and it becomes the default
				// at the next insert.
				global.UserSettings.LeaveTypeIDLastAdded = ctlLeaveEarned1.TypeID;
				global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.LeaveAdjustment);
			}
		}

		private void	ResetForm()
		{
			m_oLeaveID.IsNull		= true;
			// Credit is in hours, since Save converts it with ConvertHoursToSeconds, so the
			// default is 8 hours.
			ctlLeaveEarned1.Credit	= 8;
			ctlLeaveEarned1.Departing = DateTime.Today;
			ctlLeaveEarned1.PPE		= DateTime.Today;
			ctlLeaveEarned1.Note	= "";

			// Save stays disabled until EnableSave fires on a change, so closing an untouched form
			// does not prompt to save.
			btnSave.Enabled			= false;
		}

		public void	ShowDialogForUpdate(IWin32Window owner, Global global, int leaveID)
		{
			string		name			= "";
			bool		employeeWritable= true;

			m_oGlobal	= global;
			m_oLeaveID.ID = leaveID;
			ctlEmployeeID.Init(global);

			EmployeeLeaveEarnedSelect	row;
			using (SqlConnection cn = global.OpenConnection())
			{
				row = EmployeeLeaves.SelectLeaveEarned(cn, leaveID);
				if (row == null)
					throw new FriendlyException("The leave adjustment could not be found. Try clicking REFRESH to refresh the list of leave.");
				ctlEmployeeID.Requery(NullableInt.Int(row.EmployeeID), SelectPersonOptionEnum.NoDepartment);
				WriteCreateDeleteEnum	permissions	 = Permissions.GetPermissionOnAttributeForCurrentUser(cn, PermissionAttributeWCDEnum.EmployeeLeaveDetailApproved, row.EmployeeID);
				employeeWritable	 = (permissions & WriteCreateDeleteEnum.Write) != 0 ? true : false;
				if (!employeeWritable)
					name =  People.GetFullNameFromPersonID(cn, row.EmployeeID);
			}
	
			// The selected row is cast to EmployeeLeaveEarned to read its stored fields, and
			// CreditSeconds is converted back to hours for display.
			ctlLeaveEarned1.Init(global, NullableInt.Int(((EmployeeLeaveEarned)row).TypeID), true);
			ctlLeaveEarned1.Credit	= NullableDate.ConvertSecondsToHours(((EmployeeLeaveEarned)row).CreditSeconds);
			ctlLeaveEarned1.Departing = ((EmployeeLeaveEarned)row).Effective;
			ctlLeaveEarned1.TypeID= ((EmployeeLeaveEarned)row).TypeID;
			ctlLeaveEarned1.PPE		= ((EmployeeLeaveEarned)row).PPE.ToDateTime( DateTime.Today);
			ctlLeaveEarned1.Note	= ((EmployeeLeaveEarned)row).Note;

			btnSave. Enabled			= false;
			DialogResult			= DialogResult.Cancel;

			Saved					= false;
			// The "record another" panel is hidden because in update mode every save goes to the
			// same row.
			ResizeForm(false);
			if (employeeWritable == false)
				StandardMsgs.Warn(owner, "You do not have permission to update leave for " + name + ".", "Warning");
			ShowDialog(owner);
			if (Saved)
				global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.LeaveAdjustment);
		}

		private void	ResizeForm(bool showAnother)
		{
			ctlLeaveEarned1.Height	= ctlLeaveEarned1.PreferredHeight;
			pnlLeave.Height			= ctlLeaveEarned1.PreferredHeight;
			pnlAnother.Visible		= showAnother;
			pnlLeave.Height			= ctlLeaveEarned1.Height;
			// All panels dock to the top, so hiding pnlAnother moves the buttons up, and sizing to
			// pnlButtons.Bottom removes the leftover gap.
			ClientSize				= new System.Drawing.Size(ClientSize.Width, pnlButtons.Bottom);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (Save())
			{
				// Clears the employee and resets the fields while keeping the dialog open;
				// m_oLeaveID is null again, so the next save inserts.
				if (chkAnother.Checked)
				{
					ctlEmployeeID.SelectedID = NullableInt.Null;
					ResetForm();
				}
				else
				{
					// Closed by its DialogResult: hiding a dialog instead (Mono) leaves its owner disabled.
					DialogResult = DialogResult.OK;
					// The tip appears only for a negative credit, which is a used-leave
					// adjustment. The result of frmTip.ShowDialog decides whether it keeps
					// appearing.
					if (m_oGlobal.UserSettings.ShowTipUsedLeaveAdjustment && ctlLeaveEarned1.Credit < 0)
					{
						string				msg			= "Used leave adjustments show up on payroll reports as used leave. If you " +
							"are trying to adjust a leave balance without affecting payroll reports then stop the automatic leave " +
							"accrual early and manually enter a prorated earned credit in place of the missing automatic credit.";	
						
						using (frmTip frm = new frmTip())
						{
							m_oGlobal.UserSettings.ShowTipUsedLeaveAdjustment = frm.ShowDialog(Owner, msg, 120);
						}
					}
				}
			}

		}

		private bool	Save()
		{
			bool		ok		= false;
			// Refusing the save here leaves the dialog open for correction. Returning false also
			// cancels a close in frmLeaveEarned_Closing.
			if (ctlEmployeeID.SelectedID.IsNull)
				StandardMsgs.Err(this, "An employee must be selected.", "Select an Employee");
			else
			{
				EmployeeLeaveEarned		fields		= new EmployeeLeaveEarned();

				// Rounding is applied unless the company flag turns it off.
				fields.CreditSeconds				= NullableDate.ConvertHoursToSeconds(ctlLeaveEarned1.Credit, (m_oGlobal.Flags & WellaRia.CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes) == 0);
				fields.Effective					= ctlLeaveEarned1.Departing;
				fields.TypeID						= ctlLeaveEarned1.TypeID;
				fields.Note							= ctlLeaveEarned1.Note;
				fields.EmployeeID					= EmployeeID;
				fields.PPE							= new NullableDate(ctlLeaveEarned1.PPE);

				using (SqlConnection cn	 = m_oGlobal.OpenConnection())
				{
					if (m_oLeaveID.IsNull)
						fields.Insert(cn, true);
					else
						fields.Update(cn, true, m_oLeaveID.ID);
				}
				// Disabling Save marks the form as clean, so a following close does not prompt
				// again.
				btnSave.Enabled		= false;
				Saved				= true;
				ok					= true;
			}
			return ok;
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
		private void frmLeaveEarned_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// btnSave.Enabled serves as the unsaved-changes flag. Answering Save closes the form
			// only if the save succeeds, Cancel keeps it open, and any other answer lets it close.
			SaveChangesResult	answer	= StandardMsgs.SaveChanges(this, btnSave.Enabled);
			switch (answer)
			{
				case SaveChangesResult.Save:
					e.Cancel		= !Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel		= true;
					break;
			}
		}

		public int EmployeeID
		{
			get
			{
				// This is only meaningful while the picker has a selection, which Save checks
				// before reading it.
				return ctlEmployeeID.SelectedID.ID;
			}
		}

		private void	EnableSave(object sender, System.EventArgs e)
		{
			// Wired to the picker's SelectionChangeCommitted and the leave control's ValueChanged
			// events.
			btnSave.Enabled					= true;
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
            this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
            this.lblEmployee = new System.Windows.Forms.Label();
            this.chkAnother = new System.Windows.Forms.CheckBox();
            this.ctlLeaveEarned1 = new PrivaFen.ctlLeaveEarned();
            this.pnlEmployee = new System.Windows.Forms.Panel();
            this.pnlLeave = new System.Windows.Forms.Panel();
            this.pnlAnother = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlEmployee.SuspendLayout();
            this.pnlLeave.SuspendLayout();
            this.pnlAnother.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(224, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 205;
            this.btnClose.Text = "&Cancel";
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Location = new System.Drawing.Point(120, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 200;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Location = new System.Drawing.Point(88, 8);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.Size = new System.Drawing.Size(208, 21);
            this.ctlEmployeeID.TabIndex = 97;
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.EnableSave);
            // 
            // lblEmployee
            // 
            this.lblEmployee.Location = new System.Drawing.Point(16, 8);
            this.lblEmployee.Name = "lblEmployee";
            this.lblEmployee.Size = new System.Drawing.Size(72, 21);
            this.lblEmployee.TabIndex = 96;
            this.lblEmployee.Text = "Employee";
            this.lblEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAnother
            // 
            this.chkAnother.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkAnother.Location = new System.Drawing.Point(8, 8);
            this.chkAnother.Name = "chkAnother";
            this.chkAnother.Size = new System.Drawing.Size(272, 16);
            this.chkAnother.TabIndex = 120;
            this.chkAnother.Text = "Record another entry after saving this one";
            // 
            // ctlLeaveEarned1
            // 
            this.ctlLeaveEarned1.Location = new System.Drawing.Point(8, 0);
            this.ctlLeaveEarned1.Name = "ctlLeaveEarned1";
            this.ctlLeaveEarned1.Size = new System.Drawing.Size(312, 216);
            this.ctlLeaveEarned1.TabIndex = 206;
            this.ctlLeaveEarned1.ValueChanged += new System.EventHandler(this.EnableSave);
            // 
            // pnlEmployee
            // 
            this.pnlEmployee.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblEmployee,
            this.ctlEmployeeID});
            this.pnlEmployee.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlEmployee.Name = "pnlEmployee";
            this.pnlEmployee.Size = new System.Drawing.Size(330, 32);
            this.pnlEmployee.TabIndex = 0;
            // 
            // pnlLeave
            // 
            this.pnlLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlLeaveEarned1});
            this.pnlLeave.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLeave.Location = new System.Drawing.Point(0, 32);
            this.pnlLeave.Name = "pnlLeave";
            this.pnlLeave.Size = new System.Drawing.Size(330, 216);
            this.pnlLeave.TabIndex = 20;
            // 
            // pnlAnother
            // 
            this.pnlAnother.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkAnother});
            this.pnlAnother.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAnother.Location = new System.Drawing.Point(0, 248);
            this.pnlAnother.Name = "pnlAnother";
            this.pnlAnother.Size = new System.Drawing.Size(330, 24);
            this.pnlAnother.TabIndex = 30;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnClose,
            this.btnSave});
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlButtons.Location = new System.Drawing.Point(0, 272);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(330, 40);
            this.pnlButtons.TabIndex = 31;
            // 
            // frmLeaveEarned
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(330, 312);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pnlButtons,
            this.pnlAnother,
            this.pnlLeave,
            this.pnlEmployee});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLeaveEarned";
            this.ShowInTaskbar = false;
            this.Text = "Adjust Accumulated Leave";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveEarned_Closing);
            this.pnlEmployee.ResumeLayout(false);
            this.pnlLeave.ResumeLayout(false);
            this.pnlAnother.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
