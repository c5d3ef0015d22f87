#region USING DIRECTIVES

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using WelleFen;
using PrisaTia;
using TorreRix;
using SelriVel;

#endregion

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlLeaveEmployee.
	/// </summary>
	public class ctlLeaveEmployee : System.Windows.Forms.UserControl
	{
		private int m_iEmployeeID;
		public bool Dirty;
		private PrivaFen.ctlLeaveEmployeeDetail ctlLeave;
		private System.DateTime m_dtSeniorityStart;
		private PrivaFen.ctlEmployeeLeaveTotals ctlTotals;
		private ctlSelectDateRange ctlPeriod;
		private ctlSelectLeaveType ctlType;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.CheckBox chkShowEarned;
		private System.Windows.Forms.Button btnAccrual;
		private ReturnDateTimeDelegate m_fnGetSeniority;
		private ReturnBoolDelegate m_fnCleanSeniority;
		private System.Windows.Forms.Label lblFMLA;
		private PrivaFen.ctlFMLAListForEmployee ctlFMLA;
		private System.Windows.Forms.Label lblShow;
		private WelleFen.ReturnStringDelegate m_fnGetFullName;
		private WelleFen.ReadWriteCreateDeleteEnum m_iPermissionDetail;
		private Global m_oGlobal;

		public NullableID EmployeeID
		{
			get{return m_oEmployeeID;}
		}

		public event System.EventHandler DirtyRaised;

		protected virtual void OnDirtyRaised()
		{
			if(DirtyRaised != null)
				DirtyRaised(this, new System.EventArgs());
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private NullableID m_oEmployeeID = new NullableID();

		public ctlLeaveEmployee()
		{
			InitializeComponent();
		}

		public void SetPermission(WelleFen.ReadWriteCreateDeleteEnum detailPermission, bool summaryRead)
		{
			bool	fEnable = detailPermission != ReadWriteCreateDeleteEnum.Disallowed;

			// Save the security setting
			m_iPermissionDetail = detailPermission;

			// Enable/disable our seacrh boxes
			lblShow.Enabled = fEnable;
			this.ctlType.Enabled = fEnable;
			this.ctlPeriod.Enabled = fEnable;
			this.chkShowEarned.Enabled = fEnable;

			ctlLeave.SetPermission(detailPermission);
			this.ctlFMLA.SetPermission(detailPermission);

			// Summary read access allows viewing the totals read-only; otherwise the totals
			// are denied outright.
			this.ctlTotals.SetPermission(summaryRead ? ReadWriteCreateDeleteEnum.ReadOnly : ReadWriteCreateDeleteEnum.Disallowed);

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
		public void InitWithOpenConnection(Global global, ReturnDateTimeDelegate fnGetSeniority, ReturnBoolDelegate fnCleanSeniority, ReturnStringDelegate fnGetFullName)
		{
			m_fnGetFullName = fnGetFullName;
			m_fnGetSeniority = fnGetSeniority;
			m_fnCleanSeniority = fnCleanSeniority;

			m_oGlobal = global;

			// Init our search boxes
			this.ctlType.Requery(m_oGlobal.Connection, SelectLeaveTypeOptionEnum.LeaveAndOptionalFMLA);
			this.ctlPeriod.FillOptionsForLeave(m_oGlobal.Connection, m_oGlobal.UserSettings.LeaveHistoryFilterPeriod);
			// Goes through the property so restoring the saved setting does not fire a requery
			// before the employee is known.
			this.ShowEarned = m_oGlobal.UserSettings.LeaveHistoryFilterShowEarned;

			this.ctlFMLA.Init(m_oGlobal);
			this.ctlLeave.Init(m_oGlobal);

			ctlTotals.Init(m_oGlobal.Connection, m_oGlobal.Syncs.LeaveSync);

			// Square up our disabled state
			EnableDisableCheckbox();

		}
		public bool IsFMLASelected()
		{
			return ctlType.IsFMLASelected();
		}
		public LeaveTypeX SelectedType
		{
			get {return ctlType.SelectedType;}
		}
		
		public void Unsubscribe()
		{
			m_oGlobal.Syncs.LeaveSync.Unsubscribe((IRequeryLeave)ctlLeave);

			m_oGlobal.Syncs.LeaveSync.Unsubscribe((IRequeryLeave)this.ctlTotals);

			m_oGlobal.Syncs.FMLASync.Unsubscribe(this.ctlFMLA);

		}

		public PeriodOption LeaveFilterPeriod
		{
			get{return this.ctlPeriod.SelectedPeriod;}
		}
		/// <summary>
		/// Enable/disable Show Earned Leave based on whether user
		/// has selected All or paid Leave
		/// </summary>
		private void EnableDisableCheckbox()
		{
			LeaveTypeX	oType = this.ctlType.SelectedType;

			// The int.MaxValue type stands for all leave and tardiness; any other non-FMLA type is cast to
			// LeaveType, so only paid types enable the earned-leave box.
			chkShowEarned.Enabled = oType != null
									&& !this.ctlType.IsFMLASelected()
									&& (oType.TypeID == int.MaxValue	// Leave / Tardiness
									|| ((LeaveType)oType).Paid);

		}


		/// <summary>
		/// Requery the display based on user input
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Requery(object sender, System.EventArgs e)
		{
			// Refresh the checkbox first, in case the user has changed the leave
			//	type filter
			EnableDisableCheckbox();

			// Requery the user's interface
			m_oGlobal.Connection.Open();
			try
			{
				RequeryDetail(m_oGlobal.Connection, m_oEmployeeID.ID, m_dtSeniorityStart);
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}

			// Save the user's selections
			if(ctlType.SelectedType != null)	// Don't save default value.
			{
				m_oGlobal.UserSettings.LeaveHistoryFilterPeriod = ctlPeriod.SelectedPeriod.Option;
				m_oGlobal.UserSettings.LeaveHistoryFilterTypeOfLeave = ctlType.SelectedType.TypeID;
				m_oGlobal.UserSettings.LeaveHistoryFilterShowEarned = chkShowEarned.Checked;
			}

		}
		/// <summary>
		/// Allow an assuming object to set the ShowEarned check box
		/// without firing events
		/// </summary>
		public bool ShowEarned
		{
			get{return chkShowEarned.Checked;}
			set
			{
				// Detaching the handler while setting the value keeps the assignment from
				// triggering a requery.
				chkShowEarned.CheckedChanged -= new System.EventHandler(this.Requery);
				chkShowEarned.Checked = value;
				chkShowEarned.CheckedChanged += new System.EventHandler(this.Requery);
			}
		}
		public void Requery()
		{
			Requery(m_oEmployeeID.ID, m_dtSeniorityStart);
		}

		public void Requery(int employeeID, System.DateTime seniorityStart)
		{
			m_oGlobal.Connection.Open();
			try
			{
				RequeryDetail(m_oGlobal.Connection, employeeID, seniorityStart);

				// Isn't perfect but better than nothing...
				ctlTotals.Requery(m_oGlobal.Connection, employeeID, DateTime.Today);
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
		}
		private void RequeryDetail(SqlConnection openConnection, int employeeID, DateTime seniorityStart)
		{
			// Save the encapsulated values
			m_oEmployeeID.ID = employeeID;
			m_dtSeniorityStart = seniorityStart;

			// We can ALWAYS show FMLA history unless the user is
			//	totally denied readwrite access, and we can always
			//	show all seach options. But make sure to show it depending
			//	on the user's selection in ctlLeaveType
			if((m_iPermissionDetail & ReadWriteCreateDeleteEnum.ReadOnly) != 0)
			{
				// Snag the date info from the date range control
				PeriodOption oPeriodOption = ctlPeriod.SelectedPeriod;

				// Snag the type of leave
				if(ctlType.IsFMLASelected())
				{
					string viewTitle = "FMLA, Requested " + ctlPeriod.SelectedPeriod.Text;

					// Set the title
					lblTitle.Text = viewTitle;

					// DETAIL
					ctlLeave.Visible = false;

					this.ctlFMLA.Requery(employeeID, openConnection);
					
					this.ctlFMLA.Visible = true;

				}
				else
				{
					LeaveTypeX	oType = ctlType.SelectedType;

					string	sViewTitle;
					string	sType;
					// If the user wants to see all leave, which is an artifical static type,
					//	change the title accordingly
					if(oType.TypeID == int.MaxValue)
					{
						sViewTitle = "Leave and Tardiness"; 
						sType = "Leave";
					}
					else
					{
						sViewTitle = ((LeaveType)oType).Type; 
						sType = ((LeaveType)oType).Type; 
					}

					// Snag the display value and combine with the type for our title
					string	sTitle = sViewTitle + " History, " + ctlPeriod.SelectedPeriod.Text;
					// Enabled should only be true for all leave or paid leave selection
					if(this.chkShowEarned.Enabled && !chkShowEarned.Checked)
					{
						sTitle = sTitle + " (Earned " + sType + " Hidden)";
					}
					lblTitle.Text = sTitle;

					// Show the leave, hide the FMLA
					this.ctlFMLA.Visible = false;

					// DETAIL
					ctlLeave.Requery(
						openConnection
						,employeeID
						,this.ctlType.TypeID		// Chosen in search box
						,oPeriodOption.Start		// Chosen in search box
						,oPeriodOption.Stop			// Chosen in search box
						,this.chkShowEarned.Checked	// Chosen by user
						);
					ctlLeave.Visible = true;

				}

			}
		}

		public void GotoEmployee(int employeeID)
		{
			SuspendLayout();
			
			try
			{
				// Only the private field is set here; the ID used for queries is updated by
				// Requery.
				m_iEmployeeID = employeeID;

				Dirty = false;
			}
			finally
			{
				ResumeLayout();
			}
		}

		private void btnAccrual_Click(object sender, System.EventArgs e)
		{
			ShowAccrualPlans();
		}

		public void ShowAccrualPlans()
		{
			// The accrual dialog opens only when the seniority callback reports success.
			if(m_fnCleanSeniority())
			{
				frmLeaveMultiple	dialog = new frmLeaveMultiple();

				dialog.ShowDialog(this, m_oGlobal.Connection, m_oEmployeeID.ID, m_fnGetSeniority(), m_fnGetFullName());

				// A plan change affecting all employees refreshes every subscribed view; otherwise
				// just this employee's list and totals are refreshed.
				if(dialog.RefreshAllEmployees)
				{
					m_oGlobal.Syncs.LeaveSync.Requery();
					m_oGlobal.Syncs.LeavePlanSync.Requery();
				}
				else if(dialog.RefreshEmployee)
				{
					ctlLeave.Requery();
					ctlTotals.Requery();
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLeave = new PrivaFen.ctlLeaveEmployeeDetail();
			this.btnAccrual = new System.Windows.Forms.Button();
			this.ctlTotals = new PrivaFen.ctlEmployeeLeaveTotals();
			this.ctlPeriod = new SelriVel.ctlSelectDateRange();
			this.ctlType = new SelriVel.ctlSelectLeaveType();
			this.lblShow = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.chkShowEarned = new System.Windows.Forms.CheckBox();
			this.lblFMLA = new System.Windows.Forms.Label();
			this.ctlFMLA = new PrivaFen.ctlFMLAListForEmployee();
			this.SuspendLayout();
			// 
			// ctlLeave
			// 
			this.ctlLeave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlLeave.Location = new System.Drawing.Point(0, 48);
			this.ctlLeave.Name = "ctlLeave";
			this.ctlLeave.SelectedIndex = -1;
			this.ctlLeave.Size = new System.Drawing.Size(648, 280);
			this.ctlLeave.TabIndex = 53;
			// 
			// btnAccrual
			// 
			this.btnAccrual.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnAccrual.Location = new System.Drawing.Point(552, 352);
			this.btnAccrual.Name = "btnAccrual";
			this.btnAccrual.Size = new System.Drawing.Size(104, 24);
			this.btnAccrual.TabIndex = 60;
			this.btnAccrual.Text = "Change Accrual...";
			this.btnAccrual.Click += new System.EventHandler(this.btnAccrual_Click);
			// 
			// ctlTotals
			// 
			this.ctlTotals.AllowDelete = false;
			this.ctlTotals.AllowNew = false;
			this.ctlTotals.AllowSorting = false;
			this.ctlTotals.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlTotals.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlTotals.Caption = "Unused Leave and Accrual as of Today";
			this.ctlTotals.ColumnHeadersVisible = true;
			this.ctlTotals.CurrentRow = null;
			this.ctlTotals.CurrentRowIndex = -1;
			this.ctlTotals.InterceptDeleteKey = null;
			this.ctlTotals.Location = new System.Drawing.Point(0, 336);
			this.ctlTotals.Name = "ctlTotals";
			this.ctlTotals.PermissionDenied = false;
			this.ctlTotals.ReadOnly = false;
			this.ctlTotals.RowHeaderBase = -1;
			this.ctlTotals.RowHeaderColumnIndex = 0;
			this.ctlTotals.RowHeaderRightAlign = false;
			this.ctlTotals.RowHeadersVisible = true;
			this.ctlTotals.RowHeaderWidth = 120;
			this.ctlTotals.Size = new System.Drawing.Size(544, 104);
			this.ctlTotals.TabIndex = 59;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(240, 0);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(178, 21);
			this.ctlPeriod.TabIndex = 61;
			this.ctlPeriod.SelectionChangeCommitted += new System.EventHandler(this.Requery);
			// 
			// ctlType
			// 
			this.ctlType.Location = new System.Drawing.Point(56, 0);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(176, 21);
			this.ctlType.TabIndex = 62;
			this.ctlType.TypeID = 0;
			this.ctlType.SelectionChangeCommitted += new System.EventHandler(this.Requery);
			// 
			// lblShow
			// 
			this.lblShow.Location = new System.Drawing.Point(8, 0);
			this.lblShow.Name = "lblShow";
			this.lblShow.Size = new System.Drawing.Size(48, 21);
			this.lblShow.TabIndex = 63;
			this.lblShow.Text = "Show";
			this.lblShow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lblTitle.Location = new System.Drawing.Point(0, 32);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(552, 16);
			this.lblTitle.TabIndex = 64;
			this.lblTitle.Text = "label2";
			// 
			// chkShowEarned
			// 
			this.chkShowEarned.Location = new System.Drawing.Point(424, 0);
			this.chkShowEarned.Name = "chkShowEarned";
			this.chkShowEarned.Size = new System.Drawing.Size(144, 21);
			this.chkShowEarned.TabIndex = 65;
			this.chkShowEarned.Text = "Show Earned Leave";
			// 
			// lblFMLA
			// 
			this.lblFMLA.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblFMLA.Location = new System.Drawing.Point(0, 440);
			this.lblFMLA.Name = "lblFMLA";
			this.lblFMLA.Size = new System.Drawing.Size(544, 16);
			this.lblFMLA.TabIndex = 66;
			this.lblFMLA.Text = "* This employee may be ineligible for FMLA because of company size or duration of " +
				"employment.";
			// 
			// ctlFMLA
			// 
			this.ctlFMLA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlFMLA.Location = new System.Drawing.Point(0, 48);
			this.ctlFMLA.Name = "ctlFMLA";
			this.ctlFMLA.SelectedIndex = -1;
			this.ctlFMLA.Size = new System.Drawing.Size(648, 280);
			this.ctlFMLA.TabIndex = 67;
			this.ctlFMLA.Visible = false;
			// 
			// ctlLeaveEmployee
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblFMLA,
																		  this.chkShowEarned,
																		  this.lblTitle,
																		  this.lblShow,
																		  this.ctlType,
																		  this.ctlPeriod,
																		  this.btnAccrual,
																		  this.ctlTotals,
																		  this.ctlLeave,
																		  this.ctlFMLA});
			this.Name = "ctlLeaveEmployee";
			this.Size = new System.Drawing.Size(656, 456);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
