/*
 * A Windows Forms control for entering one leave record. It holds a reason, the covering and
 * approving employees, the requested and approved dates, a note, a confirmed flag, and a grid of
 * hours per day. A derived control calls Init first, with an open connection and a delegate that
 * returns the employee ID; Init loads the lists and the grid. User edits pass through
 * MaybeRaiseDirty, which sets Dirty and raises DirtyRaised. The caller then runs Verify, then Save
 * inside its own transaction, and then AcceptChanges.
 */
using System; 
using System.Drawing; 
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using SelriVel;

namespace PrivaFen 
{ 
	//-------------------------------------------------------------------
	public class ctlLeaveUsed : System.Windows.Forms.UserControl 
	{
		//Fields
		protected NullableID m_oLeaveID = new NullableID();
		protected GroupBox groupBox1;
		protected ctlLeaveHoursPerDay ctlGrid;
		protected TextBox txtNote;
		protected Label label8;
		protected ctlAxDateTimePicker dtpRequested;
		protected ctlAxDateTimePicker dtpApproved;
		protected Button btnEditReasons;
		protected Label label7;
		protected Label label6;
		protected ctlSelectEmployee ctlApprovedByEmployeeID;
		protected Label label5;
		protected ctlSelectEmployee ctlCoveringEmployeeID;
		protected Label label4;
		protected ctlSelectReason ctlReasonID;
		protected Label label3;
		protected EventHandler m_oDirtyHandler;
		/// <summary>
		/// The connection is set by Init and also used by the reasons dialog. Dispose does not
		/// close it, so the caller keeps ownership.
		/// </summary>
		protected SqlConnection m_oConnection;
		protected CheckBox chkConfirmed;
        /// <summary>
        /// Set only by AcceptChanges. ClearFields does not reset it.
        /// </summary>
        public bool Saved;

        /// <summary>
        /// Whether the control (and the contents of all its bound child controls) needs saving.
        /// </summary>
        public bool Dirty;

		/// <summary>
		/// Init also passes this delegate to the grid. Save calls it to get the departing
		/// employee's ID.
		/// </summary>
		private VoidReturnIntDelegate m_fnGetEmployeeID;
		private System.ComponentModel.Container components = null;

		//Constructor
        public ctlLeaveUsed() 
		{
			InitializeComponent();
            // The handler is kept in a field so the same delegate instance can be removed and
            // re-added by the property setters.
            m_oDirtyHandler = new EventHandler(MaybeRaiseDirty);
		}

        //Events
        public event EventHandler DirtyRaised;

        //Handlers
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			// Forwards to the overload without parameters; the sender is ignored.
			MaybeRaiseDirty();
		}

        private void MaybeRaiseDirty()
        {
            // Raises DirtyRaised only on the change from clean to dirty. Later edits raise nothing
            // until ClearFields or AcceptChanges resets Dirty.
            if (!Dirty)
            {
                this.Dirty = true;
                if (DirtyRaised != null)
                {
                    // Subscribers run synchronously, and Dirty is already true when they run.
                    DirtyRaised(this, new EventArgs());
                }
            }
        }
        
        //Methods
		protected void Init(SqlConnection openConnection, VoidReturnIntDelegate fnGetEmployeeID, NullableID reasonID, NullableID coveringEmployeeID, NullableID approvedByEmployeeID, Boolean blockByPeriod)
		{
			// Init is protected, so only a derived control can supply the connection and delegate.
			this.m_fnGetEmployeeID = fnGetEmployeeID;
			this.m_oConnection = openConnection;
			ctlReasonID.Init(openConnection);
			// The grid gets the same employee-ID delegate, plus the blockByPeriod flag.
			ctlGrid.Init(openConnection, fnGetEmployeeID, blockByPeriod);
			// Each list is loaded with "<Unspecified>" as its empty choice. ClearFields relies on
			// index 0 to reset each list.
			ctlReasonID.Requery(openConnection, reasonID, "<Unspecified>"); ;
			// The ID arguments choose the initially selected entry in each list.
			ctlCoveringEmployeeID.Requery(openConnection, coveringEmployeeID, "<Unspecified>");
			ctlApprovedByEmployeeID.Requery(openConnection, approvedByEmployeeID, "<Unspecified>");  
		}

        public void ClearFields()
		{
			ctlCoveringEmployeeID.SelectedIndex = 0;
			ctlApprovedByEmployeeID.SelectedIndex = 0;
			this.Requested = new NullableDate();
			ctlReasonID.SelectedIndex = 0;
			this.Approved = new NullableDate();
            this.Note = "";
            // After the rows are cleared, Verify fails until the user adds a day.
            ctlGrid.Rows.Clear();
            this.Confirmed = false;
            // Dirty is reset last because the setters and date changes above can raise it through
            // the change handlers.
            this.Dirty = false;
        }

		public NullableID ReasonID
		{
			get 
			{
				return ctlReasonID.SelectedID;
			}
			set 
			{
				// The handler is detached while the value is set in code, so only user changes
				// mark the control dirty.
				ctlReasonID.SelectionChangeCommitted -= m_oDirtyHandler; 
				ctlReasonID.SelectedID = value;
				ctlReasonID.SelectionChangeCommitted += m_oDirtyHandler; 
			}
		}
		
		public NullableID CoveringEmployeeID
		{
			get 
			{
				return ctlCoveringEmployeeID.SelectedID;
			}
			set 
			{
				// Unlike the ReasonID setter, this setter leaves the SelectionChangeCommitted
				// handler attached.
				ctlCoveringEmployeeID.SelectedID = value;
			}
		}
		
		public NullableID ApprovedByEmployeeID
		{
			get 
			{
				return ctlApprovedByEmployeeID.SelectedID;
			}
			set 
			{
				ctlApprovedByEmployeeID.SelectedID = value;
			}
		}
		
		public NullableDate Requested
		{
			get 
			{
				return dtpRequested.Value;
			}
			set 
			{
				// No handler is detached here, so setting the date in code can reach
				// MaybeRaiseDirty through ValueChanged.
				dtpRequested.Value = value;
			}
		}
		
		public NullableDate Approved
		{
			get 
			{
				return dtpApproved.Value;
			}
			set 
			{
				dtpApproved.Value = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Whether the leave in question was actually taken as scheduled.
        /// </summary>
        public Boolean Confirmed
        {
            get
            {
                return this.chkConfirmed.Checked;
            }
            set
            {
                // The designer never attaches CheckedChanged. The first call to this setter is
                // what starts dirty tracking for the box, and the removal beforehand keeps it to a
                // single subscription.
                chkConfirmed.CheckedChanged -= m_oDirtyHandler;
                this.chkConfirmed.Checked = value;
                chkConfirmed.CheckedChanged += m_oDirtyHandler;
            }
        }

        public String Note
        {
            get
            {
                return this.txtNote.Text;
            }
            set
            {
                // TextChanged works the same way. Note edits mark the control dirty only after
                // Note has been set once, for example by ClearFields.
                this.txtNote.TextChanged -= m_oDirtyHandler; 
                this.txtNote.Text = value;
                this.txtNote.TextChanged += m_oDirtyHandler;
            }
        }

		private void btnEditReasons_Click(object  sender, EventArgs e)
		{
			frmReasons oForm = new frmReasons();
			// The dialog is modal, so the Changed check below runs only after it closes.
			oForm.ShowDialog(this, m_oConnection);
			if (oForm.Changed)
			{
				// Reloads the reason list only when the dialog reports changes, so edited reasons
				// appear in the list.
				ctlReasonID.Requery("<Unspecified>");
			}
		}

        public Boolean Verify()
        {
            // The grid allows new rows, so it shows a blank row for appending; one real day
            // therefore gives a count of 2. The count is read before EndCurrentEdit commits any
            // pending edit.
            Boolean bVerified = this.ctlGrid.DataGrid.VisibleRowCount > 1;
            this.ctlGrid.EndCurrentEdit();
            if (!bVerified)
            {
                // The method returns false after warning, so the caller can skip Save.
                StandardMsgs.Warn(this, "A leave of absence must include at least one day. Add a day and save again.", "Add a Day");
            }
            return bVerified;
        }

		/// <summary>
		/// Save this leave and its hours per day.
		/// </summary>
		public void Save(SqlTransaction transaction, NullableID fmlaID)
		{
			// Commits any cell still being edited so the grid saves its current contents.
			this.ctlGrid.EndCurrentEdit();

			// A new business object is built on each save from the control's current values, not
			// from the stored record.
			WellaRia.UsedLeaveX oLeaveUsedBO = new WellaRia.UsedLeaveX();
			oLeaveUsedBO.Approved = this.Approved;
			oLeaveUsedBO.ApprovedByEmployeeID = this.ApprovedByEmployeeID;
			oLeaveUsedBO.Confirmed = this.Confirmed;
			oLeaveUsedBO.CoveringEmployeeID = this.CoveringEmployeeID; 
			// The delegate is set only by Init, so Init must run before Save.
			oLeaveUsedBO.DepartingEmployeeID = this.m_fnGetEmployeeID();
			oLeaveUsedBO.Note = this.Note; 
			oLeaveUsedBO.ReasonID = this.ReasonID;
			oLeaveUsedBO.Requested = this.Requested;
			// The caller supplies fmlaID, which is stored as given.
			oLeaveUsedBO.FMLAID = fmlaID;
			// A new leave is inserted first so its generated ID exists before the day rows, which
			// need it, are saved. The ID is kept, so a later Save on this control updates instead
			// of inserting again.
			if (m_oLeaveID.IsNull)
			{
				// Insert returns the generated ID, which is kept in m_oLeaveID for the day rows
				// and for later saves.
				m_oLeaveID.ID = oLeaveUsedBO.Insert(transaction);
				this.ctlGrid.Save(transaction, m_oLeaveID.ID);
			}
			else 
			{
				// The day rows are saved before the leave record is updated. Both run in the
				// caller's transaction, so a failure in either can be rolled back together.
				this.ctlGrid.Save(transaction, m_oLeaveID.ID);
				oLeaveUsedBO.LeaveID = m_oLeaveID.ID;
				// The update finds the record by the LeaveID assigned on the line above.
				oLeaveUsedBO.Update(transaction);
			}
		}

		/// <summary>
		/// Mark the current contents as saved.
		/// </summary>
		public void AcceptChanges()
		{
			// The grid accepts its row changes before the flags change. If it throws, Dirty stays
			// true.
			ctlGrid.AcceptChanges();
            // Saved stays true after the first save. Dirty is cleared only after the grid has
            // accepted its row changes.
            Saved = true;
            Dirty = false;
        }
		/// <summary>
		/// Designer layout. MaybeRaiseDirty is wired to the grid's DirtyRaised, to both date
		/// pickers' ValueChanged, and to the three lists' SelectionChangeCommitted. The note and
		/// checkbox are wired only by their property setters.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ctlGrid = new PrivaFen.ctlLeaveHoursPerDay();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.dtpRequested = new ctlAxDateTimePicker();
			this.dtpApproved = new ctlAxDateTimePicker();
			this.btnEditReasons = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.ctlApprovedByEmployeeID = new ctlSelectEmployee();
			this.label5 = new System.Windows.Forms.Label();
			this.ctlCoveringEmployeeID = new ctlSelectEmployee();
			this.label4 = new System.Windows.Forms.Label();
			this.ctlReasonID = new ctlSelectReason();
			this.label3 = new System.Windows.Forms.Label();
			this.chkConfirmed = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlGrid});
			this.groupBox1.Location = new System.Drawing.Point(0, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(648, 248);
			this.groupBox1.TabIndex = 89;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Hours Used Each Day";
			// 
			// ctlGrid
			// 
			this.ctlGrid.AllowDelete = true;
			this.ctlGrid.AllowNew = true;
			this.ctlGrid.AllowSorting = false;
			this.ctlGrid.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.ctlGrid.Caption = "";
			this.ctlGrid.ColumnHeadersVisible = true;
			this.ctlGrid.CurrentRow = null;
			this.ctlGrid.CurrentRowIndex = -1;
			this.ctlGrid.InterceptDeleteKey = null;
			this.ctlGrid.Location = new System.Drawing.Point(8, 24);
			this.ctlGrid.Name = "ctlGrid";
			this.ctlGrid.PermissionDenied = false;
			this.ctlGrid.ReadOnly = false;
			this.ctlGrid.RowHeaderBase = -1;
			this.ctlGrid.RowHeaderColumnIndex = -1;
			this.ctlGrid.RowHeaderRightAlign = false;
			this.ctlGrid.RowHeadersVisible = true;
			this.ctlGrid.RowHeaderWidth = 35;
			this.ctlGrid.Size = new System.Drawing.Size(632, 216);
			this.ctlGrid.TabIndex = 0;
			this.ctlGrid.DirtyRaised += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// txtNote
			// 
			this.txtNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)));
			this.txtNote.Location = new System.Drawing.Point(0, 360);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(648, 64);
			this.txtNote.TabIndex = 88;
			this.txtNote.Text = "";
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)));
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(0, 344);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(88, 16);
			this.label8.TabIndex = 87;
			this.label8.Text = "Note";
			// 
			// dtpRequested
			// 
			this.dtpRequested.Checked = true;
			this.dtpRequested.Date = new System.DateTime(2004, 7, 12, 0, 39, 24, 791);
			this.dtpRequested.Location = new System.Drawing.Point(360, 0);
			this.dtpRequested.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpRequested.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpRequested.Name = "dtpRequested";
			this.dtpRequested.ShowCheckbox = true;
			this.dtpRequested.Size = new System.Drawing.Size(104, 20);
			this.dtpRequested.TabIndex = 86;
			this.dtpRequested.ValueChanged += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// dtpApproved
			// 
			this.dtpApproved.Checked = true;
			this.dtpApproved.Date = new System.DateTime(2004, 7, 12, 0, 39, 24, 791);
			this.dtpApproved.Location = new System.Drawing.Point(360, 48);
			this.dtpApproved.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpApproved.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpApproved.Name = "dtpApproved";
			this.dtpApproved.ShowCheckbox = true;
			this.dtpApproved.Size = new System.Drawing.Size(104, 20);
			this.dtpApproved.TabIndex = 85;
			this.dtpApproved.ValueChanged += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// btnEditReasons
			// 
			this.btnEditReasons.Location = new System.Drawing.Point(544, 24);
			this.btnEditReasons.Name = "btnEditReasons";
			this.btnEditReasons.Size = new System.Drawing.Size(96, 24);
			this.btnEditReasons.TabIndex = 78;
			this.btnEditReasons.Text = "&Reasons...";
			this.btnEditReasons.Click += new System.EventHandler(this.btnEditReasons_Click);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(304, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(56, 20);
			this.label7.TabIndex = 83;
			this.label7.Text = "Approved";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(112, 21);
			this.label6.TabIndex = 81;
			this.label6.Text = "Approved by";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlApprovedByEmployeeID
			// 
			this.ctlApprovedByEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlApprovedByEmployeeID.Location = new System.Drawing.Point(112, 24);
			this.ctlApprovedByEmployeeID.Name = "ctlApprovedByEmployeeID";
			this.ctlApprovedByEmployeeID.SelectedIndex = -1;
			this.ctlApprovedByEmployeeID.SelectedInt = 0;
			this.ctlApprovedByEmployeeID.SelectedValue = null;
			this.ctlApprovedByEmployeeID.Size = new System.Drawing.Size(176, 21);
			this.ctlApprovedByEmployeeID.TabIndex = 82;
			this.ctlApprovedByEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// label5
			// 
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(112, 21);
			this.label5.TabIndex = 79;
			this.label5.Text = "Covering Employee";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlCoveringEmployeeID
			// 
			this.ctlCoveringEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCoveringEmployeeID.Location = new System.Drawing.Point(112, 0);
			this.ctlCoveringEmployeeID.Name = "ctlCoveringEmployeeID";
			this.ctlCoveringEmployeeID.SelectedIndex = -1;
			this.ctlCoveringEmployeeID.SelectedInt = 0;
			this.ctlCoveringEmployeeID.SelectedValue = null;
			this.ctlCoveringEmployeeID.Size = new System.Drawing.Size(176, 21);
			this.ctlCoveringEmployeeID.TabIndex = 80;
			this.ctlCoveringEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(304, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 21);
			this.label4.TabIndex = 76;
			this.label4.Text = "Reason";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlReasonID
			// 
			this.ctlReasonID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlReasonID.Location = new System.Drawing.Point(360, 24);
			this.ctlReasonID.Name = "ctlReasonID";
			this.ctlReasonID.SelectedIndex = -1;
			this.ctlReasonID.SelectedInt = 0;
			this.ctlReasonID.SelectedValue = null;
			this.ctlReasonID.Size = new System.Drawing.Size(176, 21);
			this.ctlReasonID.TabIndex = 77;
			this.ctlReasonID.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(296, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 20);
			this.label3.TabIndex = 75;
			this.label3.Text = "Requested";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkConfirmed
			// 
			this.chkConfirmed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)));
			this.chkConfirmed.Location = new System.Drawing.Point(456, 336);
			this.chkConfirmed.Name = "chkConfirmed";
			this.chkConfirmed.Size = new System.Drawing.Size(192, 20);
			this.chkConfirmed.TabIndex = 92;
			this.chkConfirmed.Text = "Confirmed returned as scheduled";
			// 
			// ctlLeaveUsed
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkConfirmed,
																		  this.groupBox1,
																		  this.txtNote,
																		  this.label8,
																		  this.dtpRequested,
																		  this.dtpApproved,
																		  this.btnEditReasons,
																		  this.label7,
																		  this.label6,
																		  this.ctlApprovedByEmployeeID,
																		  this.label5,
																		  this.ctlCoveringEmployeeID,
																		  this.label4,
																		  this.ctlReasonID,
																		  this.label3});
			this.Name = "ctlLeaveUsed";
			this.Size = new System.Drawing.Size(648, 424);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
