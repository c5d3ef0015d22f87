/*
 * Modal dialog that records a promotion or demotion for one employee. It loads the employee's last
 * open position, leave accrual plans, compensation history and security account. On Save it writes
 * a new position row, any changed leave plans and the account in one SQL transaction. The
 * connection arrives closed and is opened only around each batch of database work, then closed
 * again in a finally block. After the dialog closes, callers read Effective, Account and the
 * Updated properties to learn what was saved.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WellaRia;
using ApexSecurity;
using ZenlaBex;
using PrisaTia;
using SelriVel;
using WelleFen;
using GarriTia;
using TorreRix;
using ApexRecruitmentCtls;

namespace ObveMex
{
	public class frmPromote : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Held closed between uses; ShowDialog and btnSave_Click each open it and close it in a
		/// finally block.
		/// </summary>
		private System.Data.SqlClient.SqlConnection m_oConnection;
		private int m_iEmployeeID;
		private string m_tCurrencySymbol;
		private ApexSecurity.ctlSecurityAccount ctlSecurityAccount1;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.GroupBox groupBox3;
		private SelriVel.ctlSelectPosition ctlPosition;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblPosition;
		private PrivaFen.ctlMultiplePlanGrid ctlPlans;
		private ctlEmployeeCompensations ctlCompensation;
		private System.Windows.Forms.Label label4;
		private PrisaTia.ctlAxDateTimePicker dtpEffective;
		private System.Windows.Forms.Button btnSave;
		private TorreRix.ApexHelp m_oHelp;
		/// <summary>
		/// Position ID of the last open position at load time, or null when there was none; Save
		/// compares the selection against it.
		/// </summary>
		private NullableID m_oCurrentPosition = new NullableID();
		/// <summary>
		/// Reset on each ShowDialog and set only after a successful commit.
		/// </summary>
		private bool m_fPositionUpdated;
		private bool m_fLeavePlansUpdated;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPromote()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens the connection just long enough to look up the name and account, then closes it so
		/// the other overload receives it closed.
		/// </summary>
		public new void ShowDialog(
			IWin32Window owner,
			SqlConnection closedConnection,
			string currencySymbol,
			int employeeID,
			RequeryLeaveSync leaveSync,
			RequerySync leavePlanSync,
			ApexHelp help,
			UserSettings userSettings)
		{
			SqlConnection oConnection = closedConnection;
			oConnection.Open();
			string fullName;
			string account;

			try
			{
				fullName = People.GetFullNameFromPersonID(oConnection, employeeID);
				account	 = WellaRia.Employees.SelectAccount(oConnection, employeeID).Account;
			}
			finally
			{
				oConnection.Close();
			}

			ShowDialog(
				owner,
				closedConnection,
				fullName,
				currencySymbol,
				account,
				employeeID,
				leaveSync,
				leavePlanSync,
				help,
				userSettings);
		}

		public new void ShowDialog(
			IWin32Window owner,
			SqlConnection closedConnection,
			string fullName,
			string currencySymbol,
			string account,
			int employeeID,
			RequeryLeaveSync leaveSync,
			RequerySync leavePlanSync,
			ApexHelp help,
			UserSettings userSettings)
		{
			m_oHelp = help;

			m_oConnection = closedConnection;
			ctlCompensation.Init(m_oConnection, currencySymbol);
			m_oConnection.Open();

			EmployeePositionSelect			oPosSelect;
			EmployeeLeavePlanSelect[]		employeeLeavePlans;

			try
			{
				oPosSelect = EmployeePositions.GetLastOpenPosition(
					m_oConnection,
					employeeID);

				ctlPosition.Requery(m_oConnection);
				// The effective date defaults to today.
				dtpEffective.Value = new NullableDate(DateTime.Now);

				// With no open position, the picker keeps its designer default selection.
				if (oPosSelect == null)
					m_oCurrentPosition.IsNull = true;
				else
				{
					ctlPosition.SelectedInt = oPosSelect.PositionID;
					m_oCurrentPosition.ID = oPosSelect.PositionID;
				}

				ctlPlans.InitWithOpenConnection(employeeID, m_oConnection);

				employeeLeavePlans = EmployeeLeavePlans.List(m_oConnection,employeeID);

				ctlCompensation.Requery(employeeID, m_oConnection);
			}
			finally
			{
				m_oConnection.Close();
			}

			// Fills the grid from the list read above, after the connection is closed again.
			ctlPlans.Requery(employeeLeavePlans);

			if (oPosSelect == null)
				lblPosition.Text = "No Current Position";
			else
				lblPosition.Text = "Current Position: " +
					oPosSelect.JobTitle + " (" +
					DateUtilities.FormatDateRange(
					oPosSelect.Start,
					oPosSelect.Stop,
					DateFormat.MedDate) + ")";

			ctlSecurityAccount1.Init(m_oConnection, m_oHelp, userSettings);
			ctlSecurityAccount1.Account = account;

			this.Text = "Promote / Demote " + fullName;

			m_iEmployeeID = employeeID;
			m_tCurrencySymbol = currencySymbol;
			m_fPositionUpdated = false;
			m_fLeavePlansUpdated = false;

			// Blocks until the form closes; all fields are set before this call.
			base.ShowDialog(owner);
		}

		/// <summary>
		/// Only the date part of the picker value; the time is dropped.
		/// </summary>
		public DateTime Effective
		{
			get
			{
				return dtpEffective.Value.Date;
			}
		}

		public string Account
		{
			get
			{
				return ctlSecurityAccount1.Account;
			}
		}

		public bool CompensationUpdated
		{
			get
			{
				return ctlCompensation.Updated;
			}
		}

		public bool LeavePlansUpdated
		{
			get
			{
				return m_fLeavePlansUpdated;
			}
		}

		public bool PositionUpdated
		{
			get
			{
				return m_fPositionUpdated;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Works on local copies so a failed save leaves the public flags unchanged; they are
			// copied back only after Commit.
			bool fPositionUpdated = m_fPositionUpdated;
			bool fLeavePlansUpdated = m_fLeavePlansUpdated;

			m_oConnection.Open();

			try 
			{
				SqlTransaction	oTrans;
			
				oTrans = m_oConnection.BeginTransaction();

				try
				{
					//update position
					if (m_oCurrentPosition.IsNull || 
						m_oCurrentPosition.ID != (int) ctlPosition.SelectedInt)
					{
						// Inserted when there was no current position or the selection differs.
						// For example, current 12 with selection 12 writes nothing, while
						// selection 15 inserts position 15 starting on the effective date with an
						// open Stop.
						EmployeePosition	oNewPosition = new EmployeePosition();

						oNewPosition.PositionID		= (int) ctlPosition.SelectedInt;
						oNewPosition.Start			= dtpEffective.Value.Date;
						oNewPosition.Stop			= new NullableDate();

						oNewPosition.Insert(oTrans, m_iEmployeeID);
						fPositionUpdated = true;
					}
	
					if (ctlPlans.Dirty)
					{
						ctlPlans.Save(oTrans);
						fLeavePlansUpdated = true;
					}

					// The account is saved on every Save, changed or not.
					ctlSecurityAccount1.Save(oTrans, m_iEmployeeID);

					oTrans.Commit();
				}
				catch
				{
					// A failing rollback is ignored so that throw rethrows the original exception
					// with its stack trace.
					try
					{
						oTrans.Rollback();
					}
					catch
					{}

					throw;
				}
			}
			finally
			{
				m_oConnection.Close();
			}

			m_fPositionUpdated = fPositionUpdated;
			m_fLeavePlansUpdated = fLeavePlansUpdated;

			// Reached only when the commit succeeded.
			this.Close();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			m_oHelp.ShowHelp(HelpTopicEnum.PromoteAndDemoteDialog);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.ctlSecurityAccount1 = new ApexSecurity.ctlSecurityAccount();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.dtpEffective = new PrisaTia.ctlAxDateTimePicker();
			this.ctlPosition = new SelriVel.ctlSelectPosition();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblPosition = new System.Windows.Forms.Label();
			this.ctlPlans = new PrivaFen.ctlMultiplePlanGrid();
			this.ctlCompensation = new ctlEmployeeCompensations();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(696, 336);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 41;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(800, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 42;
			this.btnCancel.Text = "Ca&ncel";
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(592, 336);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(96, 24);
			this.btnHelp.TabIndex = 40;
			this.btnHelp.Text = "&Help...";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// ctlSecurityAccount1
			// 
			this.ctlSecurityAccount1.Account = "";
			this.ctlSecurityAccount1.Location = new System.Drawing.Point(-8, 128);
			this.ctlSecurityAccount1.Name = "ctlSecurityAccount1";
			this.ctlSecurityAccount1.Size = new System.Drawing.Size(384, 24);
			this.ctlSecurityAccount1.TabIndex = 20;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.dtpEffective,
																					this.ctlPosition,
																					this.label2,
																					this.label1,
																					this.lblPosition});
			this.groupBox3.Location = new System.Drawing.Point(8, 16);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(368, 104);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Position";
			// 
			// dtpEffective
			// 
			this.dtpEffective.Checked = true;
			this.dtpEffective.Date = new System.DateTime(2004, 7, 21, 12, 18, 8, 782);
			this.dtpEffective.Location = new System.Drawing.Point(88, 80);
			this.dtpEffective.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpEffective.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpEffective.Name = "dtpEffective";
			this.dtpEffective.ShowCheckbox = false;
			this.dtpEffective.Size = new System.Drawing.Size(104, 20);
			this.dtpEffective.TabIndex = 38;
			// 
			// ctlPosition
			// 
			this.ctlPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPosition.Location = new System.Drawing.Point(88, 48);
			this.ctlPosition.Name = "ctlPosition";
			this.ctlPosition.SelectedIndex = -1;
			this.ctlPosition.SelectedInt = 0;
			this.ctlPosition.SelectedValue = null;
			this.ctlPosition.Size = new System.Drawing.Size(178, 21);
			this.ctlPosition.TabIndex = 37;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.TabIndex = 36;
			this.label2.Text = "Effective";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 35;
			this.label1.Text = "New Position";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPosition
			// 
			this.lblPosition.Location = new System.Drawing.Point(8, 24);
			this.lblPosition.Name = "lblPosition";
			this.lblPosition.Size = new System.Drawing.Size(352, 16);
			this.lblPosition.TabIndex = 2;
			this.lblPosition.Text = "Current Position:";
			// 
			// ctlPlans
			// 
			this.ctlPlans.AllowDelete = true;
			this.ctlPlans.AllowNew = true;
			this.ctlPlans.AllowSorting = false;
			this.ctlPlans.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlPlans.Caption = "Leave Accrual Plans";
			this.ctlPlans.ColumnHeadersVisible = true;
			this.ctlPlans.CurrentRow = null;
			this.ctlPlans.CurrentRowIndex = -1;
			this.ctlPlans.InterceptDeleteKey = null;
			this.ctlPlans.Location = new System.Drawing.Point(384, 8);
			this.ctlPlans.Name = "ctlPlans";
			this.ctlPlans.PermissionDenied = false;
			this.ctlPlans.ReadOnly = false;
			this.ctlPlans.RowHeaderBase = -1;
			this.ctlPlans.RowHeaderColumnIndex = -1;
			this.ctlPlans.RowHeaderRightAlign = false;
			this.ctlPlans.RowHeadersVisible = true;
			this.ctlPlans.RowHeaderWidth = 35;
			this.ctlPlans.Size = new System.Drawing.Size(512, 136);
			this.ctlPlans.TabIndex = 10;
			// 
			// ctlCompensation
			// 
			this.ctlCompensation.Location = new System.Drawing.Point(8, 184);
			this.ctlCompensation.Name = "ctlCompensation";
			this.ctlCompensation.SelectedIndex = -1;
			this.ctlCompensation.Size = new System.Drawing.Size(888, 144);
			this.ctlCompensation.TabIndex = 31;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 160);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(216, 24);
			this.label4.TabIndex = 30;
			this.label4.Text = "Compensation History";
			this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// frmPromote
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(906, 367);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label4,
																		  this.ctlCompensation,
																		  this.groupBox3,
																		  this.ctlSecurityAccount1,
																		  this.btnHelp,
																		  this.btnCancel,
																		  this.btnSave,
																		  this.ctlPlans});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPromote";
			this.ShowInTaskbar = false;
			this.Text = "Promote / Demote Employee";
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
