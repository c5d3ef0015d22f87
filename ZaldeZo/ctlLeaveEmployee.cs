/*
 * Shows one employee's leave: a filter bar (type, period, show earned) drives the detail list, a
 * totals grid shows current balances, and a bottom strip edits ongoing recertification, its date,
 * a note and the holiday plan. Init must run before any requery, because it stores the Global that
 * connections and user settings come from. User edits set Dirty and raise LeaveInfoChanged; Save
 * writes those values inside the caller's transaction, and Requery reloads them, both clearing
 * Dirty. The property setters that load values detach their change handlers first, so loading does
 * not count as an edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using WellaRia;
using ZaldeZo;

namespace ZaldeZo
{
	public class EditLeaveItemEventArgs:EventArgs
	{
		public bool Used;
		public int LeaveID;	
	}

	public class ctlLeaveEmployee : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Current employee, set by RequeryDetail; Save and the parameterless Requery both use it.
		/// </summary>
		private NullableInt m_oEmployeeID = new NullableInt();
		public NullableInt EmployeeID{get{return m_oEmployeeID;}}
		private int m_iEmployeeID;
		public bool Dirty;

		public WelleFen.ReadWriteEnum AccrualPermission
		{
			get{return ctlLeave.AccrualPermission;}
		}
		private ctlLeaveDetail3 ctlLeave;

		private System.DateTime m_dtSeniorityStart;
		private PrivaFen.ctlEmployeeLeaveTotals ctlTotals;
		private SelriVel.ctlSelectDateRange ctlPeriod;
		private SelriVel.ctlSelectLeaveType ctlType;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.CheckBox chkShowEarned;
		private System.Windows.Forms.Label lblShow;
		/// <summary>
		/// Pending-leave permission flags: the Read bit gates the list, and the Create/Delete bits
		/// gate editing the leave info.
		/// </summary>
		private ReadWriteCreateDeleteEnum m_iPermissionDetail;
		private bool m_fPermissionSummary;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox chkOngoing;
		private System.Windows.Forms.Button btnNote;
		private PrisaTia.ctlAxDateTimePicker dtRecertify;
		private System.Windows.Forms.Label lblNo;
		private System.Windows.Forms.Button btnHolidays;
		private System.Windows.Forms.Label lblHolidayPlan;
		private SelriVel.ctlSelectHolidayPlan ctlSelectHolidayPlan1;
		private System.Windows.Forms.Panel pnlHolidayPlan;
		private QuaroTo.Global m_oGlobal;
		public string Note;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlLeaveEmployee()
		{
			InitializeComponent();
		}

		public void SetPermission(ReadWriteCreateDeleteEnum pendingPermission,WriteCreateDeleteEnum approvedPermission
			,ReadWriteEnum accrualPlanPermission
			,bool summaryRead
			)
		{
			// True only when both Create and Delete bits are set; ReadWrite alone, for example,
			// gives false.
			bool fNotify = ((pendingPermission & ReadWriteCreateDeleteEnum.CreateDelete) == ReadWriteCreateDeleteEnum.CreateDelete);
			bool hasPendingPermission = (pendingPermission != ReadWriteCreateDeleteEnum.NoPermission);
			m_iPermissionDetail = pendingPermission;
			m_fPermissionSummary = summaryRead;
			this.lblShow.Enabled = hasPendingPermission;
			this.ctlType.Enabled = hasPendingPermission;
			this.ctlPeriod.Enabled = hasPendingPermission;
			this.chkShowEarned.Enabled = hasPendingPermission;
			chkOngoing.Visible = hasPendingPermission;
			dtRecertify.Visible = hasPendingPermission;
			this.pnlHolidayPlan.Visible = hasPendingPermission;
			this.lblNo.Visible = ! hasPendingPermission;
			chkOngoing.Enabled = fNotify;
			dtRecertify.Enabled = fNotify;
			btnNote.Enabled = hasPendingPermission;
			ctlLeave.SetPermission(pendingPermission,approvedPermission,accrualPlanPermission);
			// The totals grid gets full ReadWrite or nothing, depending only on summaryRead.
			ctlTotals.SetPermission(m_fPermissionSummary ? ReadWriteCreateDeleteEnum.ReadWrite : ReadWriteCreateDeleteEnum.NoPermission);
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

		public void Init(QuaroTo.Global global
			,WelleFen.ReturnDateTimeDelegate fnGetSeniority
			,WelleFen.ReturnBoolDelegate fnCleanSeniority
			,WelleFen.ReturnStringDelegate fnGetFullName)
		{
			// Only this delegate is asserted here, because ShowAccrualPlans calls it before the
			// other two.
			Debug.AssertIfNull(fnCleanSeniority,"fnCleanSeniority");
			this.ctlSelectHolidayPlan1.Init(global,"");
			ctlType.Init(global.ConnectionString);
			ctlLeave.fnGetFullName = fnGetFullName;
			ctlLeave.fnGetSeniority = fnGetSeniority;
			ctlLeave.fnCleanSeniority = fnCleanSeniority;
			// Stored before the lines below, which read its user settings.
			m_oGlobal = global;
			this.ctlSelectHolidayPlan1.Requery();
			this.ctlType.Requery(this.m_oGlobal.UserSettings.LeaveHistoryFilterTypeOfLeave,SelriVel.SelectLeaveTypeOptionEnum.All);
			this.ctlPeriod.FillOptionsForLeave(this.m_oGlobal,this.m_oGlobal.UserSettings.LeaveHistoryFilterPeriod);
			// Restores the saved flag through the property, so no requery fires here.
			this.ShowEarned = this.m_oGlobal.UserSettings.LeaveHistoryFilterShowEarned;
			ctlLeave.Init(this.m_oGlobal,false);
			ctlTotals.Init(this.m_oGlobal);
		}
		public void ShowAccrualPlans()
		{
			ctlLeave.ShowAccrualPlans();
		}

		public LeaveTypeX SelectedType
		{
			get{return ctlType.SelectedType;}
		}

		public void Unsubscribe()
		{
			// Guards against Unsubscribe being called before Init.
			if (m_oGlobal != null)
			{
				m_oGlobal.Syncs.LeaveSync2.Unsubscribe(ctlLeave);
				this.m_oGlobal.Syncs.LeaveSync2.Unsubscribe(ctlTotals);
			}
		}
		public PeriodOption LeaveFilterPeriod{get{return ctlPeriod.SelectedPeriod;}}
		/// <summary>
		/// Filter-change handler: refreshes only the list, not the totals or leave info, for the
		/// current employee. It then saves the filter choices only when a type is selected.
		/// </summary>
		private void Requery(object sender, System.EventArgs e)
		{
			RequeryDetail(m_oEmployeeID.ID,m_dtSeniorityStart);
			if (ctlType.SelectedType != null)
			{
				m_oGlobal.UserSettings.LeaveHistoryFilterPeriod = ctlPeriod.SelectedPeriod.Option;
				m_oGlobal.UserSettings.LeaveHistoryFilterTypeOfLeave = new NullableInt(ctlType.SelectedType.IsAllSelected(),ctlType.SelectedType.TypeID);
				m_oGlobal.UserSettings.LeaveHistoryFilterShowEarned = chkShowEarned.Checked;
			}
		}

		public bool ShowEarned
		{
			get	{return chkShowEarned.Checked;}
			set
			{
				chkShowEarned.CheckedChanged -= new System.EventHandler(this.Requery);
				chkShowEarned.Checked = value;
				chkShowEarned.CheckedChanged += new System.EventHandler(this.Requery);
			}
		}
		public void Requery()
		{
			Requery(this.m_oEmployeeID.ID
				,m_dtSeniorityStart);
		}
		/// <summary>
		/// The list and the leave info load only when pending permission is not NoPermission. The
		/// totals load only with summary permission. When info stays null, the bottom controls keep
		/// their previous values.
		/// </summary>
		public void Requery(int employeeID,System.DateTime seniorityStart)
		{
			EmployeeLeaveInfo info = null;
			if (m_iPermissionDetail != ReadWriteCreateDeleteEnum.NoPermission)
			{
				RequeryDetail(employeeID,seniorityStart);
				using (SqlConnection cnn = m_oGlobal.OpenConnection())
				{
					info = Employees.SelectLeaveInfo(cnn,employeeID);
				}
			}
			if (m_fPermissionSummary)
			{
				ctlTotals.Requery(employeeID,System.DateTime.Today);
			}
			
			if (info != null)
			{
				this.Ongoing = info.Ongoing;
				this.Recertify = info.Recertify;
				this.Note = info.Note;
				this.ctlSelectHolidayPlan1.SelectedInt = info.HolidayPlanID;
			}
			// Clears any Dirty flag that the loads above may have set through control events.
			Dirty = false;
		}

		private void btnHolidays_Click(object sender, System.EventArgs e)
		{
			using (ApexHolidayCtls.frmHolidays frm = new ApexHolidayCtls.frmHolidays())
			{
				frm.ShowDialog(this.ParentForm,m_oGlobal);
			}
		}

		private void btnNote_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveNoteSimple frm = new frmLeaveNoteSimple())
			{
				// The third argument is true when pending permission has neither the Create nor
				// the Delete bit.
				frm.ShowDialog(this
					,this.Note
					,(m_iPermissionDetail & ReadWriteCreateDeleteEnum.CreateDelete) == ReadWriteCreateDeleteEnum.NoPermission
					);
				// Only a change reported by the dialog updates Note and marks the control dirty.
				if (frm.Dirty)
				{
					Note = frm.Note;
					this.RaiseLeaveInfoChanged();
				}
			}
		}
		public event EventHandler LeaveInfoChanged;
		private void RaiseLeaveInfoChanged(object sender, System.EventArgs e)
		{
			RaiseLeaveInfoChanged();
		}
		private void RaiseLeaveInfoChanged()
		{
			// Set before raising, so handlers already see the control as dirty.
			Dirty = true;
			if (LeaveInfoChanged != null) LeaveInfoChanged(this, new System.EventArgs());
		}

		/// <summary>
		/// Writes the current control values for the employee from the last requery. The caller
		/// owns the transaction and commits or rolls it back.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			EmployeeLeaveInfo info = new EmployeeLeaveInfo();
			info.HolidayPlanID = this.ctlSelectHolidayPlan1.SelectedInt;
			info.Note = this.Note;
			info.Ongoing = Ongoing;
			info.Recertify = Recertify;
			info.Update(transaction,m_oEmployeeID.ID);
			Dirty = false;
		}

		private NullableDate Recertify
		{
			// When the ongoing box is clear, the date is returned as Null, so Save discards it.
			get{return Ongoing ? dtRecertify.Value : NullableDate.Null;}
			set{dtRecertify.Value = value;}
		}
		private bool Ongoing
		{
			get{return chkOngoing.Checked;}
			set
			{
				// Removing before adding keeps at most one RaiseLeaveInfoChanged subscription, and
				// the assignment itself raises no LeaveInfoChanged; chkOngoing_CheckedChanged
				// still runs.
				EventHandler fn = new EventHandler(RaiseLeaveInfoChanged);
				chkOngoing.CheckedChanged -= fn;
				chkOngoing.Checked = value;
				chkOngoing.CheckedChanged += fn;
			}
		}

		private void chkOngoing_CheckedChanged(object sender, System.EventArgs e)
		{
			// The date is editable only while the box is checked and the permission has at least
			// one of the Create or Delete bits.
			dtRecertify.Enabled = ((m_iPermissionDetail & ReadWriteCreateDeleteEnum.CreateDelete) != ReadWriteCreateDeleteEnum.NoPermission) && chkOngoing.Checked;
		}

		/// <summary>
		/// Stores the employee and seniority date even without Read permission, so a later
		/// Requery() reuses them.
		/// </summary>
		private void RequeryDetail(int employeeID,System.DateTime seniorityStart)
		{
			this.m_oEmployeeID.ID = employeeID;
			m_dtSeniorityStart = seniorityStart;
			if ((m_iPermissionDetail & ReadWriteCreateDeleteEnum.Read) != ReadWriteCreateDeleteEnum.NoPermission)
			{
				// The selected type must be read on the UI thread; any other thread gets an
				// exception.
				if (this.ctlType.InvokeRequired) {throw new System.ApplicationException("Invoke required.");}
				LeaveTypeX lt = ctlType.SelectedType;
				// With no type selected, the title and list keep their previous contents.
				if (lt == null) return;
				// A single type is titled by its name. An all-types selection is titled
				// " Leave".
				string sType = lt.IsAllSelected() ? " Leave" : lt.Type;
				PeriodOption po = ctlPeriod.SelectedPeriod;
				string sTitle = po.AppendPeriod2(sType,", ");
				// For example, type "Sick" with the box unchecked appends " (Earned Sick Hidden)";
				// a disabled box adds nothing.
				if (this.chkShowEarned.Enabled && ! chkShowEarned.Checked)
				{
					sTitle += " (Earned " +  sType + " Hidden)";
				}
				this.lblTitle.Text = sTitle;
				ctlLeave.Requery(FilterCriteriaEmployees.Employee(this.EmployeeID.ID)
					,LeaveFilter.LeaveBetween(po.Start,po.Stop,true,chkShowEarned.Checked,true,chkShowEarned.Checked,false,ctlType.TypeID));
				this.ctlLeave.Visible = true;
			}
		}

		/// <summary>
		/// Records the employee and clears Dirty without requerying; the list changes only on a
		/// later Requery.
		/// </summary>
		public void GotoEmployee(int employeeID)
		{
			base.SuspendLayout();
			try
			{
				this.m_iEmployeeID = employeeID;
				Dirty = false;
			}
			finally{base.ResumeLayout();}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLeave = new ctlLeaveDetail3();
			this.ctlTotals = new PrivaFen.ctlEmployeeLeaveTotals();
			this.ctlPeriod = new SelriVel.ctlSelectDateRange();
			this.ctlType = new SelriVel.ctlSelectLeaveType();
			this.lblShow = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.chkShowEarned = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkOngoing = new System.Windows.Forms.CheckBox();
			this.dtRecertify = new PrisaTia.ctlAxDateTimePicker();
			this.btnNote = new System.Windows.Forms.Button();
			this.lblNo = new System.Windows.Forms.Label();
			this.btnHolidays = new System.Windows.Forms.Button();
			this.lblHolidayPlan = new System.Windows.Forms.Label();
			this.ctlSelectHolidayPlan1 = new SelriVel.ctlSelectHolidayPlan();
			this.pnlHolidayPlan = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.pnlHolidayPlan.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlLeave
			// 
			this.ctlLeave.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLeave.EmployeesFilter = null;
			this.ctlLeave.Location = new System.Drawing.Point(8, 56);
			this.ctlLeave.Name = "ctlLeave";
			this.ctlLeave.SelectedIndex = -1;
			this.ctlLeave.Size = new System.Drawing.Size(768, 384);
			this.ctlLeave.TabIndex = 8;
			// 
			// ctlTotals
			// 
			this.ctlTotals.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlTotals.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlTotals.Caption = "Unused Leave and Accrual as of Today";
			this.ctlTotals.ColumnHeadersVisible = true;
			this.ctlTotals.Name = "ctlTotals";
			this.ctlTotals.PermissionDenied = false;
			this.ctlTotals.ReadOnly = false;
			this.ctlTotals.RowHeaderWidth = 120;
			this.ctlTotals.Size = new System.Drawing.Size(784, 120);
			this.ctlTotals.TabIndex = 0;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(240, 8);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(178, 21);
			this.ctlPeriod.TabIndex = 5;
			this.ctlPeriod.SelectionChangeCommitted += new System.EventHandler(this.Requery);
			// 
			// ctlType
			// 
			this.ctlType.Location = new System.Drawing.Point(56, 8);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(176, 21);
			this.ctlType.TabIndex = 4;
			this.ctlType.SelectionChangeCommitted += new System.EventHandler(this.Requery);
			// 
			// lblShow
			// 
			this.lblShow.Location = new System.Drawing.Point(8, 8);
			this.lblShow.Name = "lblShow";
			this.lblShow.Size = new System.Drawing.Size(48, 21);
			this.lblShow.TabIndex = 3;
			this.lblShow.Text = "Show";
			this.lblShow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.Location = new System.Drawing.Point(8, 40);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(728, 16);
			this.lblTitle.TabIndex = 7;
			// 
			// chkShowEarned
			// 
			this.chkShowEarned.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkShowEarned.Location = new System.Drawing.Point(424, 8);
			this.chkShowEarned.Name = "chkShowEarned";
			this.chkShowEarned.Size = new System.Drawing.Size(208, 21);
			this.chkShowEarned.TabIndex = 6;
			this.chkShowEarned.Text = "Show earned and denied leave";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.chkShowEarned,
																				 this.lblTitle,
																				 this.ctlPeriod,
																				 this.ctlType,
																				 this.ctlLeave,
																				 this.lblShow});
			this.panel1.Location = new System.Drawing.Point(0, 128);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(784, 448);
			this.panel1.TabIndex = 2;
			// 
			// chkOngoing
			// 
			this.chkOngoing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkOngoing.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkOngoing.Location = new System.Drawing.Point(0, 584);
			this.chkOngoing.Name = "chkOngoing";
			this.chkOngoing.Size = new System.Drawing.Size(152, 24);
			this.chkOngoing.TabIndex = 10;
			this.chkOngoing.Text = "Recertify ongoing condition";
			this.chkOngoing.CheckedChanged += new System.EventHandler(this.chkOngoing_CheckedChanged);
			// 
			// dtRecertify
			// 
			this.dtRecertify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dtRecertify.Checked = true;
			this.dtRecertify.Date = new System.DateTime(2010, 8, 12, 0, 0, 0, 0);
			this.dtRecertify.Enabled = false;
			this.dtRecertify.Format = "";
			this.dtRecertify.Location = new System.Drawing.Point(152, 584);
			this.dtRecertify.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtRecertify.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtRecertify.Name = "dtRecertify";
			this.dtRecertify.ShowCheckbox = true;
			this.dtRecertify.Size = new System.Drawing.Size(104, 20);
			this.dtRecertify.TabIndex = 12;
			this.dtRecertify.ValueChanged += new System.EventHandler(this.RaiseLeaveInfoChanged);
			// 
			// btnNote
			// 
			this.btnNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNote.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNote.Location = new System.Drawing.Point(684, 584);
			this.btnNote.Name = "btnNote";
			this.btnNote.Size = new System.Drawing.Size(96, 24);
			this.btnNote.TabIndex = 20;
			this.btnNote.Text = "&Note...";
			this.btnNote.Click += new System.EventHandler(this.btnNote_Click);
			// 
			// lblNo
			// 
			this.lblNo.Location = new System.Drawing.Point(0, 584);
			this.lblNo.Name = "lblNo";
			this.lblNo.Size = new System.Drawing.Size(168, 23);
			this.lblNo.TabIndex = 14;
			this.lblNo.Text = "Insufficient Permission";
			this.lblNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnHolidays
			// 
			this.btnHolidays.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnHolidays.Location = new System.Drawing.Point(264, 0);
			this.btnHolidays.Name = "btnHolidays";
			this.btnHolidays.Size = new System.Drawing.Size(24, 24);
			this.btnHolidays.TabIndex = 18;
			this.btnHolidays.Text = "...";
			this.btnHolidays.Click += new System.EventHandler(this.btnHolidays_Click);
			// 
			// lblHolidayPlan
			// 
			this.lblHolidayPlan.Location = new System.Drawing.Point(8, 0);
			this.lblHolidayPlan.Name = "lblHolidayPlan";
			this.lblHolidayPlan.Size = new System.Drawing.Size(72, 21);
			this.lblHolidayPlan.TabIndex = 16;
			this.lblHolidayPlan.Text = "&Holiday Plan";
			this.lblHolidayPlan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlSelectHolidayPlan1
			// 
			this.ctlSelectHolidayPlan1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectHolidayPlan1.Location = new System.Drawing.Point(80, 0);
			this.ctlSelectHolidayPlan1.MaxDropDownItems = 8;
			this.ctlSelectHolidayPlan1.Name = "ctlSelectHolidayPlan1";
			this.ctlSelectHolidayPlan1.Size = new System.Drawing.Size(178, 21);
			this.ctlSelectHolidayPlan1.TabIndex = 17;
			this.ctlSelectHolidayPlan1.SelectionChangeCommitted += new System.EventHandler(this.RaiseLeaveInfoChanged);
			// 
			// pnlHolidayPlan
			// 
			this.pnlHolidayPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlHolidayPlan.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.btnHolidays,
																						 this.ctlSelectHolidayPlan1,
																						 this.lblHolidayPlan});
			this.pnlHolidayPlan.Location = new System.Drawing.Point(280, 584);
			this.pnlHolidayPlan.Name = "pnlHolidayPlan";
			this.pnlHolidayPlan.Size = new System.Drawing.Size(296, 24);
			this.pnlHolidayPlan.TabIndex = 21;
			// 
			// ctlLeaveEmployee
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlHolidayPlan,
																		  this.lblNo,
																		  this.btnNote,
																		  this.dtRecertify,
																		  this.chkOngoing,
																		  this.panel1,
																		  this.ctlTotals});
			this.Name = "ctlLeaveEmployee";
			this.Size = new System.Drawing.Size(784, 608);
			this.panel1.ResumeLayout(false);
			this.pnlHolidayPlan.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
