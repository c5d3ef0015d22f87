/*
 * Runs a modal dialog that adds or edits one leave-earned entry: credit hours, effective date,
 * leave type, note and employee. ShowDialogForInsert and ShowDialogForUpdate load the pick lists
 * and check permissions on the shared connection, fill the fields through property setters, and
 * then block in ShowDialog. Any user edit runs EnableSave, which enables the Save button. Save()
 * checks permission again, inserts or updates the entry, and then disables Save and sets Saved.
 * After the dialog closes, each entry point reads Saved and reports the change through a sync
 * object, so the connection must be closed before either entry point is called.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using SelriVel;
using PrisaTia;
using TorreRix;

namespace PrivaFen
{
    /// <summary>
    /// Dialog for adding or editing a leave-earned entry. The Save button's enabled state is the
    /// unsaved-changes flag that the Closing handler checks.
    /// </summary>
    public class frmLeaveEarned : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Every method that uses this connection opens it and closes it again in a finally block,
        /// so it is closed whenever no call is running.
        /// </summary>
        private SqlConnection m_oConnection;
        /// <summary>
        /// Save() branches on this value: null inserts a new entry, otherwise the entry with this
        /// ID is updated.
        /// </summary>
        private NullableID m_oLeaveID = new NullableID();
        protected System.Windows.Forms.Label lblDeparting;
        protected SelriVel.ctlSelectEmployee ctlEmployeeID;
        protected System.Windows.Forms.Label lblEmployee;
        protected SelriVel.ctlSelectLeaveType ctlTypeID;
        protected System.Windows.Forms.DateTimePicker dtpDeparting;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudCredit;
        /// <summary>
        /// The one delegate that each property setter detaches and reattaches around a programmatic
        /// change; the constructor creates it.
        /// </summary>
        private System.EventHandler m_oHandler;
        private System.Windows.Forms.CheckBox chkAnother;
        /// <summary>
        /// Set by each successful Save() and read after ShowDialog returns to decide whether other
        /// views are refreshed.
        /// </summary>
        public bool Saved;
        /// <summary>
        /// Holds one RequeryLeaveArgs for each insert made while the dialog was open.
        /// </summary>
        private ArrayList m_oNewArgs = new ArrayList();
        /// <summary>
        /// True once index 0 of the employee list is the "&lt;Unspecified&gt;" placeholder.
        /// </summary>
        private bool m_fInsertedNullEmployee;
        /// <summary>
        /// Only ShowDialogForUpdate changes this, so in insert mode it stays true and does not
        /// affect Save().
        /// </summary>
        private bool m_fLoadedEntryUpdatable = true;

        /// <summary>
        /// Opens the dialog for new entries for the given employee, or for no employee when the ID
        /// is null. The connection stays closed except while loading and saving.
        /// </summary>
        public void ShowDialogForInsert(IWin32Window owner, Global global, NullableID employeeID) 
        {
            // Stays empty unless the permission check fails; it is used only in the warning text.
            string empName = "";
            bool hasPermission = true;
            
            m_oConnection = global.Connection;
            // SqlConnection.Open throws if the connection is already open, so global.Connection
            // must be closed on entry.
            m_oConnection.Open();
            try 
            {
                if (!employeeID.IsNull) 
                {
                    ReadWriteCreateDeleteEnum permissions;
                    permissions = Permissions.GetPermissionOnAttributeForCurrentUser(m_oConnection,
                        PermissionAttributeRWCDEnum.LeaveListing, employeeID.ID);
                    // The permissions are a flag set, so Create is tested by masking its bit.
                    hasPermission = ((permissions & ReadWriteCreateDeleteEnum.Create) != 0);
                    if (!hasPermission) 
                    {
                        // Without Create permission the preset employee is dropped, and the list
                        // opens at "<Unspecified>" so the user must choose someone else.
                        employeeID.IsNull = true;
                        empName = People.GetFullNameFromPersonID(m_oConnection, employeeID.ID);
                    }
                }   
                // The type list preselects the type saved most recently, which is stored in the
                // user settings.
                ctlTypeID.Requery(m_oConnection, global.UserSettings.LeaveTypeIDLastAdded);
                if (employeeID.IsNull)
                {
                    ctlEmployeeID.Requery(m_oConnection, "<Unspecified>");
                }
                else
                {
                    ctlEmployeeID.Requery(m_oConnection, employeeID);
                }
            } 
            finally 
            {
                m_oConnection.Close();
            }
            // Records whether the "<Unspecified>" item is already in the employee list, so
            // btnSave_Click inserts it at most once.
            m_fInsertedNullEmployee = employeeID.IsNull;
            // ResetForm runs after the lists are loaded; it sets the entry to new, fills the
            // default values and disables Save.
            ResetForm();
            this.Saved = false;
            // The "Record another" option is offered only when inserting.
            chkAnother.Visible = true;
            // With the checkbox shown, the note box stops 8 pixels above it. In update mode the
            // box takes the checkbox's space instead.
            txtNote.Height = chkAnother.Top - txtNote.Top - 8;
            if (!hasPermission) 
            {
                // The warning only informs the user: the form still opens, and Save() refuses
                // later through its own check.
                StandardMsgs.Warn(owner, "You do not have permission to record leave for " +
                    empName + ".", "Warning");
            }
            // Blocks until the form is hidden or closed; the fields are still readable afterwards.
            this.ShowDialog(owner);
            if (this.Saved) 
            {
                // The last saved type becomes the default type for the next new entry.
                global.UserSettings.LeaveTypeIDLastAdded = ctlTypeID.SelectedID.ID;
                global.Syncs.LeaveSync.RequeryBCEntryAdded(
                    (RequeryLeaveArgs[]) m_oNewArgs.ToArray(typeof(RequeryLeaveArgs)));
            }
        }

        /// <summary>
        /// Returns the form to a blank new entry. A null leave ID makes Save() insert rather than
        /// update.
        /// </summary>
        private void ResetForm()
        {
            m_oLeaveID.IsNull = true;
            // Default credit for a new entry is 8 hours.
            this.Credit = 8.0M;
            // Setting the value through the property keeps the ValueChanged handler from enabling
            // Save.
            this.Departing = DateTime.Today;
            this.Note = "";
            this.btnSave.Enabled = false;
        }

        /// <summary>
        /// Opens the dialog on an existing entry. The connection must be closed on entry and is
        /// left closed.
        /// </summary>
        public void ShowDialogForUpdate(IWin32Window owner, SqlConnection closedConnection, 
            int leaveID, RequeryLeaveSync leaveSync) 
        {
            string empName = "";
            bool hasPermission = true;
            
            // The connection is opened here, so it must be closed when this method is called.
            this.m_oConnection = closedConnection;
            this.m_oLeaveID.ID = leaveID;
            m_oConnection.Open();

            EmployeeLeaveEarnedSelect leaveEarned;
            ReadWriteCreateDeleteEnum permissions;

            try
            {
                // The entry is read inside the try block, so the finally block closes the
                // connection even if the read or the permission lookup throws.
                leaveEarned = EmployeeLeaves.SelectLeaveEarned
                    (m_oConnection, leaveID);
                ctlTypeID.Requery(m_oConnection, leaveEarned.TypeID);
                ctlEmployeeID.Requery(m_oConnection, leaveEarned.EmployeeID);
                permissions = Permissions.GetPermissionOnAttributeForCurrentUser(m_oConnection,
                    PermissionAttributeRWCDEnum.LeaveListing, leaveEarned.EmployeeID);
                // Editing needs the Update bit, while inserting needs Create.
                hasPermission = ((permissions & ReadWriteCreateDeleteEnum.Update) != 0);
                // Remembered so Save() refuses an update without querying again.
                m_fLoadedEntryUpdatable = hasPermission;
                if (!hasPermission) 
                {
                    empName = People.GetFullNameFromPersonID(m_oConnection,
                        leaveEarned.EmployeeID);
                }
            }
            finally
            {
                m_oConnection.Close();
            }
            // The entry stores seconds but the form shows hours; the Credit setter clamps a value
            // that is out of range instead of throwing.
            this.Credit = DateUtilities.ConvertSecondsToHours(
                leaveEarned.CreditSeconds);
            this.Departing = leaveEarned.Effective;
            this.Note = leaveEarned.Note;
            this.btnSave.Enabled = false;
            // Cancel stays the result unless something sets another.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Saved = false;
            chkAnother.Visible = false;
            // Without the checkbox, the note box extends to where the checkbox's bottom edge would
            // be.
            txtNote.Height = chkAnother.Bottom - txtNote.Top;

            // Captured before editing so the refresh covers both the old and the new employee,
            // type and date.
            RequeryLeaveArgs originalArgs = GetRequeryLeaveArgs();
            if (!hasPermission) 
            {
                StandardMsgs.Warn(owner, "You do not have permission to update leave for " +
                    empName + ".", "Warning");
            }
            this.ShowDialog(owner);
            if (this.Saved) 
            {
                // The new values come first, then the values captured before editing.
                leaveSync.RequeryBCEntryChanged(GetRequeryLeaveArgs(), originalArgs);
            }
        }

        private RequeryLeaveArgs GetRequeryLeaveArgs() 
        {
            RequeryLeaveArgs requeryLeaveArgs = new RequeryLeaveArgs();
            
            requeryLeaveArgs.EmployeeID = this.EmployeeID;
            // The mask is filled with the single selected type ID.
            requeryLeaveArgs.TypeMask = this.TypeID;
            requeryLeaveArgs.Start = this.Departing;
            
            return requeryLeaveArgs;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Save() shows its own error message, so nothing is done here when it fails.
            if (Save()) 
            {
                if (chkAnother.Checked) 
                {
                    if (!m_fInsertedNullEmployee) 
                    {
                        // Index 0 holds the placeholder from here on, so selecting it makes
                        // SelectedID null and Save() will demand an employee.
                        ctlEmployeeID.Items.Insert(0, "<Unspecified>");
                        m_fInsertedNullEmployee = true;
                    }
                    ctlEmployeeID.SelectedIndex = 0;
                    // ResetForm does not touch the leave type, so consecutive entries keep the
                    // last chosen type.
                    ResetForm();
                } 
                else
                {
                    // Save has just been disabled, so leaving the dialog here raises no
                    // unsaved-changes prompt.
                    Hide();
                }
            }
        }

        private bool Save() 
        {
            bool result = false;
            
            // This check runs before the connection is opened, so a missing employee never touches
            // the database.
            if (ctlEmployeeID.SelectedID.IsNull) 
            {
                StandardMsgs.Err(this, "An employee must be selected.", "Select an Employee");
            }
            else 
            {
                EmployeeLeaveEarned leaveEarned = new EmployeeLeaveEarned();
                
                // The credit in hours is converted back to the stored seconds; it may be negative.
                leaveEarned.CreditSeconds = DateUtilities.ConvertHoursToSeconds(Credit);
                leaveEarned.Effective = Departing;
                leaveEarned.TypeID = TypeID;
                leaveEarned.Note = Note;
                // The employee comes from the selection at save time, not from the value loaded,
                // so a changed employee is saved.
                leaveEarned.EmployeeID = EmployeeID;

                // New entries are always checked for Create. An entry that failed the Update check
                // on load is refused here without another lookup. Otherwise the check is repeated
                // against the employee selected now, which may differ from the one loaded.
                bool permitted = m_oLeaveID.IsNull || m_fLoadedEntryUpdatable;
                ReadWriteCreateDeleteEnum required = m_oLeaveID.IsNull
                    ? ReadWriteCreateDeleteEnum.Create : ReadWriteCreateDeleteEnum.Update;

                // The connection is opened for both the permission lookup and the write, and the
                // finally block closes it.
                m_oConnection.Open();
                try 
                {
                    if (permitted)
                    {
                        ReadWriteCreateDeleteEnum permissions;
                        permissions = Permissions.GetPermissionOnAttributeForCurrentUser(m_oConnection,
                            PermissionAttributeRWCDEnum.LeaveListing, EmployeeID);
                        // The check is against the employee selected now, and it needs the bit
                        // chosen above.
                        permitted = ((permissions & required) != 0);
                    }
                    if (permitted)
                    {
                        if (m_oLeaveID.IsNull) 
                        {
                            leaveEarned.Insert(m_oConnection);
                            // Each insert adds its own refresh arguments, so entries made with
                            // "Record another" are all announced in one call after the dialog
                            // closes.
                            m_oNewArgs.Add(GetRequeryLeaveArgs());
                        }
                        else 
                        {
                            leaveEarned.Update(m_oConnection, m_oLeaveID.ID);
                        }
                    }
                } 
                finally 
                {
                    m_oConnection.Close();
                }
                if (permitted)
                {
                    // Disabling Save marks the form as clean, so Closing will not prompt; a later
                    // edit enables it again.
                    this.btnSave.Enabled = false;
                    this.Saved = true;
                    result = true;
                }
                else
                {
                    // A refusal leaves Saved, the Save button and the fields unchanged, so the
                    // user can pick another employee and try again.
                    StandardMsgs.Err(this, "You do not have permission to record leave for the selected employee.",
                        "Permission Denied");
                }
            }

            return result;
        }
        
        private void frmLeaveEarned_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // btnSave.Enabled is the dirty flag. Save() clears it, so a form closed after a
            // successful save gives no prompt.
            SaveChangesResult saveChanges = StandardMsgs.SaveChanges(this, btnSave.Enabled);
            if (saveChanges == SaveChangesResult.Save) 
            {
                // A failed save (no employee, or no permission) cancels the close, so the user's
                // edits stay on screen.
                e.Cancel = !Save();
                return;
            }
            // Cancel keeps the dialog open; any other result lets it close without saving.
            if (saveChanges == SaveChangesResult.Cancel) 
            {
                e.Cancel = true;
            }
        }
        
        public int TypeID 
        {
            get 
            {
                // Reads and writes go straight to the type selector, so the form keeps no copy of
                // the value.
                return ctlTypeID.TypeID;
            }
            set 
            {
                ctlTypeID.TypeID = value;
            }
        }

        /// <summary>
        /// This property has no setter; the selection is set through Requery, or by choosing index
        /// 0 in btnSave_Click.
        /// </summary>
        public int EmployeeID
        {
            get
            {
                return ctlEmployeeID.SelectedInt;
            }
        }

        public DateTime Departing 
        {
            get 
            {
                return dtpDeparting.Value;
            }
            set 
            {
                // Every programmatic setter detaches the handler first, so loading or resetting
                // values does not enable Save. Delegates compare by target and method, so removing
                // m_oHandler also removes the designer's EnableSave subscription.
                dtpDeparting.ValueChanged -= m_oHandler;
                dtpDeparting.Value = value;
                dtpDeparting.ValueChanged += m_oHandler;
            }
        }

        public decimal Credit
        {
            get
            {
                return nudCredit.Value;
            }
            set
            {
                // The designer wires EnableSave to both ValueChanged and TextChanged, so both must
                // be detached while the value is set here.
                nudCredit.ValueChanged -= m_oHandler;
                nudCredit.TextChanged -= m_oHandler;
                
                // NumericUpDown.Value throws outside Minimum..Maximum, so out-of-range values are
                // clamped instead.
                if (value < nudCredit.Minimum) 
                {
                    nudCredit.Value = nudCredit.Minimum;
                }
                else if (value > nudCredit.Maximum) 
                {
                    nudCredit.Value = nudCredit.Maximum;
                }
                else 
                {
                    nudCredit.Value = value;
                }

                nudCredit.ValueChanged += m_oHandler;
                nudCredit.TextChanged += m_oHandler;
            }
        }

        public string Note
        {
            get
            {
                return txtNote.Text;
            }
            set
            {
                // Without detaching the handler, assigning text here would raise TextChanged and
                // enable Save.
                txtNote.TextChanged -= m_oHandler;
                txtNote.Text = value;
                txtNote.TextChanged += m_oHandler;
            }
        }

        public frmLeaveEarned()
        {
            // InitializeComponent hooks EnableSave directly; the setters can remove those
            // subscriptions later because m_oHandler compares equal to them.
            InitializeComponent();
            // The range is symmetric, so negative credits can be entered to reduce accumulated
            // leave.
            nudCredit.Maximum = DateUtilities.MaxHours;
            // MaxHours is applied in both directions, so the range is -MaxHours to +MaxHours.
            nudCredit.Minimum = - DateUtilities.MaxHours;
            m_oHandler = new EventHandler(EnableSave);
        }
        
        /// <summary>
        /// Shared sink for every edit event; it only enables Save, while ResetForm, loading and a
        /// successful Save() disable it.
        /// </summary>
        private void EnableSave(object sender, System.EventArgs e)
        {
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container is null unless the designer added components to it, hence
            // the check.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblDeparting = new System.Windows.Forms.Label();
            this.ctlEmployeeID = new SelriVel.ctlSelectEmployee();
            this.lblEmployee = new System.Windows.Forms.Label();
            this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
            this.dtpDeparting = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudCredit = new System.Windows.Forms.NumericUpDown();
            this.chkAnother = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudCredit)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(192, 264);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 41;
            this.btnClose.Text = "&Cancel";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(88, 264);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 40;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblDeparting
            // 
            this.lblDeparting.Location = new System.Drawing.Point(40, 56);
            this.lblDeparting.Name = "lblDeparting";
            this.lblDeparting.Size = new System.Drawing.Size(72, 21);
            this.lblDeparting.TabIndex = 98;
            this.lblDeparting.Text = "Effective";
            this.lblDeparting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlEmployeeID.Location = new System.Drawing.Point(112, 8);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.SelectedIndex = -1;
            this.ctlEmployeeID.SelectedInt = 0;
            this.ctlEmployeeID.SelectedValue = null;
            this.ctlEmployeeID.Size = new System.Drawing.Size(176, 21);
            this.ctlEmployeeID.TabIndex = 97;
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.EnableSave);
            // 
            // lblEmployee
            // 
            this.lblEmployee.Location = new System.Drawing.Point(24, 8);
            this.lblEmployee.Name = "lblEmployee";
            this.lblEmployee.Size = new System.Drawing.Size(88, 21);
            this.lblEmployee.TabIndex = 96;
            this.lblEmployee.Text = "Employee";
            this.lblEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlTypeID
            // 
            this.ctlTypeID.Location = new System.Drawing.Point(112, 32);
            this.ctlTypeID.Name = "ctlTypeID";
            this.ctlTypeID.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID.TabIndex = 95;
            this.ctlTypeID.TypeID = 0;
            this.ctlTypeID.SelectionChangeCommitted += new System.EventHandler(this.EnableSave);
            // 
            // dtpDeparting
            // 
            this.dtpDeparting.CustomFormat = "M/d/yy";
            this.dtpDeparting.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDeparting.Location = new System.Drawing.Point(112, 56);
            this.dtpDeparting.Name = "dtpDeparting";
            this.dtpDeparting.Size = new System.Drawing.Size(104, 20);
            this.dtpDeparting.TabIndex = 99;
            this.dtpDeparting.Value = new System.DateTime(2003, 12, 9, 0, 0, 0, 0);
            this.dtpDeparting.ValueChanged += new System.EventHandler(this.EnableSave);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 21);
            this.label1.TabIndex = 94;
            this.label1.Text = "Type of Leave";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 16);
            this.label2.TabIndex = 102;
            this.label2.Text = "Note";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(8, 120);
            this.txtNote.MaxLength = 4000;
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNote.Size = new System.Drawing.Size(280, 112);
            this.txtNote.TabIndex = 101;
            this.txtNote.Text = "";
            this.txtNote.TextChanged += new System.EventHandler(this.EnableSave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(40, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 20);
            this.label3.TabIndex = 103;
            this.label3.Text = "Credit (Hrs)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudCredit
            // 
            this.nudCredit.DecimalPlaces = 2;
            this.nudCredit.Location = new System.Drawing.Point(112, 80);
            this.nudCredit.Name = "nudCredit";
            this.nudCredit.Size = new System.Drawing.Size(88, 20);
            this.nudCredit.TabIndex = 104;
            this.nudCredit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCredit.TextChanged += new System.EventHandler(this.EnableSave);
            this.nudCredit.ValueChanged += new System.EventHandler(this.EnableSave);
            // 
            // chkAnother
            // 
            this.chkAnother.Location = new System.Drawing.Point(8, 240);
            this.chkAnother.Name = "chkAnother";
            this.chkAnother.Size = new System.Drawing.Size(272, 16);
            this.chkAnother.TabIndex = 105;
            this.chkAnother.Text = "Record another entry after saving this one";
            // 
            // frmLeaveEarned
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(298, 295);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.chkAnother,
                                                                           this.nudCredit,
                                                                           this.label3,
                                                                           this.label2,
                                                                           this.txtNote,
                                                                           this.lblDeparting,
                                                                           this.ctlEmployeeID,
                                                                           this.lblEmployee,
                                                                           this.ctlTypeID,
                                                                           this.dtpDeparting,
                                                                           this.label1,
                                                                           this.btnClose,
                                                                           this.btnSave});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLeaveEarned";
            this.ShowInTaskbar = false;
            this.Text = "Adjust Accumulated Leave";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveEarned_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.nudCredit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
