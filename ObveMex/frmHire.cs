/*
 * Runs the hire dialog for an existing person: it records the hire date and security account and
 * lets the user open the compensation, leave accrual and terminal enrollment dialogs first.
 * ShowDialog loads the person's data, hides buttons for features that don't apply, then shows the
 * form modally. The compensation and terminal dialogs save their changes as soon as they close.
 * Leave accrual choices are held in a reused child form and written only by btnHire_Click, in one
 * transaction with the hire and the account. Callers read the public Dirty flags and Account once
 * the dialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using PrisaTia;
using WelleFen;
using WellaRia;
using ZenlaBex;
using QuaroTo;
using ApexSecurity;
using SolnoVio;

namespace ObveMex
{
	/// <summary>
	/// This form allows you to hire a new employee and call her compensation, assign a
	/// security account to her, etc. Call ShowDialog then get the Account property.
	/// </summary>
	public class frmHire : System.Windows.Forms.Form
	{
		#region Designer

		private System.Windows.Forms.Button btnHire;
		private System.Windows.Forms.Button btnCancel;
		private Global m_oGlobal;
		private int m_iEmployeeID;
		/// <summary>
		/// Null until the employee has a compensation record; set after the first saved add, so
		/// later clicks open that record for update.
		/// </summary>
		private NullableInt m_oCompensationID;
		public bool DirtyCompensation;
		public bool DirtyPositionLeaveStatusAccount;
		private ctlAxDateTimePicker dtpHire;
		private System.Windows.Forms.Button btnAccrue;
		/// <summary>
		/// Created with this form and kept for its lifetime, so accrual choices survive closing and
		/// reopening that dialog; disposed in Dispose.
		/// </summary>
		private frmHireLeave m_oAccrualForm = new frmHireLeave();
		private System.Windows.Forms.Button btnCompensation;
		private System.Windows.Forms.Label label2;
		private ctlSecurityAccount ctlSecurityAccount1;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.LinkLabel lnkTipSecurity;
		private System.Windows.Forms.Button btnTerminal;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		
		private NullableInt m_oEmployeePositionID = new NullableInt();
		public frmHire()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Looks up the full name and current security account, then hands them to the full
		/// overload.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, int employeeID)
		{
			this.m_oGlobal = global;

			string fullname;
			string account;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				fullname = People.GetFullNameFromPersonID(connection, employeeID);
				account = Employees.SelectAccount(connection, employeeID).Account;
			}

			this.ShowDialog(owner, global, employeeID, fullname, account);
		}
		public void ShowDialog(IWin32Window owner, Global global, int employeeID, string fullName, string account)
		{
			this.m_oGlobal = global;

			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// The accrual form is initialised on this same connection, before the dialog is
				// shown.
				m_oCompensationID = EmployeeCompensations.GetLastCompensationID(connection, employeeID, TriState.True);
				m_oAccrualForm.Init(connection, m_oGlobal, fullName);

				bool	bAccrue = (m_oGlobal.Features & FeatureEnum.PaidLeave) != 0;
				// The leave accrual button is offered only when the PaidLeave feature is on and
				// the employee has no leave plans yet.
				if (bAccrue)
				  bAccrue = EmployeeLeavePlans.Count(connection, employeeID) == 0;
				if (!bAccrue)
				{
				  btnAccrue.Visible = false;
				  // Moves the compensation button into the freed slot.
				  btnCompensation.Top = btnAccrue.Top;
				}
				bool	bComp = (m_oGlobal.Features & FeatureEnum.EmployeeCompensation) != 0;
				btnCompensation.Visible = bComp;

				// The form shrinks once, by one button height plus 8 (32 pixels with the 24-pixel
				// designer buttons), whether one or both buttons are hidden.
				if (!bAccrue || !bComp)
				    // Shrink the form by the height of one button
				  Height -= btnCompensation.Height + 8;
			}

			ctlSecurityAccount1.Init(m_oGlobal);
			ctlSecurityAccount1.Account = account;

			Text = "Hire " + fullName;
			m_iEmployeeID = employeeID;
			// Both flags are reset on every show, so they describe only this session.
			DirtyCompensation = false;
			DirtyPositionLeaveStatusAccount = false;

			this.ShowDialog(owner);
		}
		/// <summary>
		/// Only the date part of the picker is used; the time of day is dropped.
		/// </summary>
		public DateTime DateOfHire
		{
			get	{	return dtpHire.Value.Date;	}
		}
		public string Account
		{
			get {return ctlSecurityAccount1.Account;}
		}
		private void btnCompensation_Click(object sender, System.EventArgs e)
		{
			using (frmEmployeeCompensation compensationForm = new frmEmployeeCompensation())
			{
				if (m_oCompensationID.IsNull)
				{
					// A new record is dated on the hire date currently in the picker.
					compensationForm.ShowDialogForAdd(this, m_oGlobal, m_iEmployeeID, NullableDate.Date2(DateOfHire));
					if (compensationForm.Saved)
					  m_oCompensationID.ID = compensationForm.CompensationID;
				}
				else
				  compensationForm.ShowDialogForUpdate(this, m_oGlobal, m_oCompensationID.ID);

				// Set whether the record was added or updated; this happens even if Hire is never
				// clicked.
				if (compensationForm.Saved)
				  DirtyCompensation = true;
			}
		}
		private void btnAccrue_Click(object sender, System.EventArgs e)
		{
			// Passes the current hire date; the accrual form uses it only until its own OK has
			// been pressed once.
			m_oAccrualForm.ShowDialog(this, dtpHire.Value.Date);
		}
		private void btnHire_Click(object sender, System.EventArgs e)
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// Hire, account and leave plan writes either all commit or all roll back.
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					Employees.Hire(transaction, m_iEmployeeID, dtpHire.Value.Date);
					ctlSecurityAccount1.Save(transaction, m_iEmployeeID);
					if (m_oAccrualForm.Saved)
					  m_oAccrualForm.Commit(transaction, m_iEmployeeID);

					transaction.Commit();
				}
				catch
				{
					// A failed rollback is ignored so that the original exception is the one
					// rethrown.
					try {transaction.Rollback();}
					catch {}

					throw;
				}
			}

			// Reached only after a successful commit; on an exception the form stays open.
			DirtyPositionLeaveStatusAccount = true;
			Close();
		}
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			m_oGlobal.Help.ShowHelp(HelpTopicEnum.HireWizard);
		}
		private void lnkTipSecurity_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			string	sTip = "Security accounts are used to identify a user when he logs in to "
				+ "this software. If the new hire will never use this software then you can "
				+ "leave the security account blank.\r\n\r\n"
				+ "Otherwise, if you work in a Windows domain then enter the employee's "
				+ "domain\\logon (like hq\\jsmith). If you do not work in a Windows domain then "
				+ "enter the employee's SQL logon.\r\n\r\n"
				+ "If the security account is not set correctly then the employee will not "
				+ "be able to enter tasks. Also, when figuring his permissions, the "
				+ "system will not be able to identify his subordinates. To read more about "
				+ "security close this tip and click HELP.";
			StandardMsgs.Inform(this, sTip, "About Security Accounts");
		}
		#region Other methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposing the accrual form also removes its leave sync subscription.
				if (m_oAccrualForm != null && !m_oAccrualForm.Disposing)
				  m_oAccrualForm.Dispose();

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
            this.btnHire = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.dtpHire = new PrisaTia.ctlAxDateTimePicker();
            this.btnAccrue = new System.Windows.Forms.Button();
            this.btnCompensation = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlSecurityAccount1 = new ApexSecurity.ctlSecurityAccount();
            this.lnkTipSecurity = new System.Windows.Forms.LinkLabel();
            this.btnTerminal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnHire
            // 
            this.btnHire.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHire.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHire.Location = new System.Drawing.Point(192, 169);
            this.btnHire.Name = "btnHire";
            this.btnHire.Size = new System.Drawing.Size(96, 24);
            this.btnHire.TabIndex = 35;
            this.btnHire.Text = "Hi&re";
            this.btnHire.Click += new System.EventHandler(this.btnHire_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(296, 169);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 40;
            this.btnCancel.Text = "Ca&ncel";
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHelp.Location = new System.Drawing.Point(88, 169);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(96, 24);
            this.btnHelp.TabIndex = 30;
            this.btnHelp.Text = "&Help...";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // dtpHire
            // 
            this.dtpHire.Checked = true;
            this.dtpHire.Date = new System.DateTime(2004, 7, 21, 12, 18, 8, 782);
            this.dtpHire.Format = "";
            this.dtpHire.Location = new System.Drawing.Point(112, 8);
            this.dtpHire.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dtpHire.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtpHire.Name = "dtpHire";
            this.dtpHire.ShowCheckbox = false;
            this.dtpHire.Size = new System.Drawing.Size(104, 20);
            this.dtpHire.TabIndex = 5;
            // 
            // btnAccrue
            // 
            this.btnAccrue.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAccrue.Location = new System.Drawing.Point(224, 8);
            this.btnAccrue.Name = "btnAccrue";
            this.btnAccrue.Size = new System.Drawing.Size(168, 24);
            this.btnAccrue.TabIndex = 10;
            this.btnAccrue.Text = "&Leave Accrual...";
            this.btnAccrue.Click += new System.EventHandler(this.btnAccrue_Click);
            // 
            // btnCompensation
            // 
            this.btnCompensation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCompensation.Location = new System.Drawing.Point(224, 40);
            this.btnCompensation.Name = "btnCompensation";
            this.btnCompensation.Size = new System.Drawing.Size(168, 24);
            this.btnCompensation.TabIndex = 15;
            this.btnCompensation.Text = "Employment...";
            this.btnCompensation.Click += new System.EventHandler(this.btnCompensation_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Date of Hire";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlSecurityAccount1
            // 
            this.ctlSecurityAccount1.Account = "";
            this.ctlSecurityAccount1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlSecurityAccount1.Location = new System.Drawing.Point(8, 104);
            this.ctlSecurityAccount1.Name = "ctlSecurityAccount1";
            this.ctlSecurityAccount1.Size = new System.Drawing.Size(384, 24);
            this.ctlSecurityAccount1.TabIndex = 20;
            // 
            // lnkTipSecurity
            // 
            this.lnkTipSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkTipSecurity.Location = new System.Drawing.Point(112, 137);
            this.lnkTipSecurity.Name = "lnkTipSecurity";
            this.lnkTipSecurity.Size = new System.Drawing.Size(224, 24);
            this.lnkTipSecurity.TabIndex = 25;
            this.lnkTipSecurity.TabStop = true;
            this.lnkTipSecurity.Text = "What are \"Security Accounts\"?";
            this.lnkTipSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkTipSecurity.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTipSecurity_LinkClicked);
            // 
            // btnTerminal
            // 
            this.btnTerminal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTerminal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTerminal.Location = new System.Drawing.Point(224, 72);
            this.btnTerminal.Name = "btnTerminal";
            this.btnTerminal.Size = new System.Drawing.Size(168, 24);
            this.btnTerminal.TabIndex = 16;
            this.btnTerminal.Text = "&Terminal Enrollment...";
            this.btnTerminal.Click += new System.EventHandler(this.btnTerminal_Click);
            // 
            // frmHire
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 200);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnTerminal,
                                                                          this.lnkTipSecurity,
                                                                          this.ctlSecurityAccount1,
                                                                          this.dtpHire,
                                                                          this.btnAccrue,
                                                                          this.btnCompensation,
                                                                          this.label2,
                                                                          this.btnHelp,
                                                                          this.btnCancel,
                                                                          this.btnHire});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHire";
            this.ShowInTaskbar = false;
            this.Text = "Hire Employee";
            this.ResumeLayout(false);

        }
		#endregion
		#endregion

		private void btnTerminal_Click(object sender, System.EventArgs e)
		{
			TerminalEmployeeSelect terminalEmployee;
			ReadWriteEnum permission;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				terminalEmployee = TerminalEmployees.Select(connection, m_iEmployeeID);
				// The settings and the permission are read on one connection, which is closed
				// before any dialog is shown.
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(
							connection, PermissionAttributeRWEnum.TerminalSyncSettings, m_iEmployeeID);
			}
			// Without the Read bit nothing is shown; the Write bit decides whether the dialog
			// allows edits.
			if ((permission & ReadWriteEnum.Read) == 0)
			{
			  StandardMsgs.Warn(this, "Read permission denied on terminal sync settings", "Permission Denied");
			  return;
			}

			bool isDirty;
            using (frmTerminalEmployee terminalForm = new frmTerminalEmployee())
            {
				terminalForm.ShowDialog(this, m_oGlobal, terminalEmployee, 
							(permission & ReadWriteEnum.Write) != 0);
				isDirty = terminalForm.Dirty;
			}
			if (isDirty)
			{
			  using (SqlConnection connection = m_oGlobal.OpenConnection())
			  {
			    // Changes are saved at once on a new connection, outside any hire transaction.
			    terminalEmployee.Update(connection, m_iEmployeeID);
			  }
			}
		}
	}
}
