/*
 * Extends the base sync-settings control with an employee's password, PID card number, admin flag,
 * fingerprint count and sync status. SetValues loads all of these from one TerminalEmployeeSelect
 * and keeps that object. Save later writes the edited fields, and the base control's flags and
 * terminal mask, back into that same object. InitializeComponent moves the inherited controls to
 * make room for the added rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PrisaTia;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace SolnoVio
{
	/// <summary>
	/// Adds password, ID card, admin right, fingerprint count and sync status to the base sync
	/// settings for one employee.
	/// </summary>
	public class ctlTerminalEmployee : SolnoVio.ctlTerminalSynchSettings
	{
		private System.Windows.Forms.Label		lblSyncStatus;
		private System.Windows.Forms.Label		label7;
		private System.Windows.Forms.Label		lblFPs;
		private System.Windows.Forms.CheckBox	chkAdmin;
		private System.Windows.Forms.TextBox	txtPassword;
		private System.Windows.Forms.Label		label6;
		private System.Windows.Forms.TextBox	txtPIDCard;
		private System.Windows.Forms.Label		label2;
		private System.Windows.Forms.Label		label4;
		/// <summary>
		/// Save writes into this same object rather than into a copy of it, so the caller sees the
		/// edits on the instance it passed in.
		/// </summary>
		private WellaRia.TerminalEmployeeSelect	m_oEmployee;

		private System.ComponentModel.Container components = null;

		public ctlTerminalEmployee()
		{
			InitializeComponent();
		}

		#region "Public Methods"
		/// <summary>
		/// Keeps a reference to the employee for Save. Unhooks this class's own handlers for the
		/// same reason the base SetValues does.
		/// </summary>
		public void SetValues(WellaRia.TerminalEmployeeSelect employee)
		{
			this.m_oEmployee = employee;
			// A new delegate still removes one added earlier, because delegate equality compares
			// target and method. On the first call none of these handlers are attached yet, so the
			// removals do nothing.
			System.EventHandler	oEventHandler = new System.EventHandler(this.RaiseDirty);

			this.txtPassword.TextChanged-=oEventHandler;
			this.txtPIDCard.TextChanged-=oEventHandler;
			this.chkAdmin.CheckedChanged-=oEventHandler;

			// This calls the base overload, which detaches and reattaches its own handlers and
			// requeries the terminal list.
			this.SetValues(employee.Flags, employee.EnrolledTerminalsMask);

			this.txtPassword.Text = employee.Password;
			this.txtPIDCard.Text = employee.PIDCardNumber;
			// Only the Admin bit of Flags2 is shown; the other Flags2 bits are not displayed.
			this.chkAdmin.Checked = (0!=(employee.Flags2 & WellaRia.TerminalUserSyncFlag2Enum.Admin));

			// Fingerprints must not be null, because its length is read directly.
			this.lblFPs.Text = employee.Fingerprints.Length.ToString();
			this.lblSyncStatus.Text = employee.SyncStatus;

			this.txtPassword.TextChanged+=oEventHandler;
			this.txtPIDCard.TextChanged+=oEventHandler;
			this.chkAdmin.CheckedChanged+=oEventHandler;
		}

		/// <summary>
		/// Writes the edits back into the employee passed to SetValues. It must not run before
		/// SetValues.
		/// </summary>
		public void Save()
		{
			this.m_oEmployee.Password = this.txtPassword.Text;
			this.m_oEmployee.PIDCardNumber = this.txtPIDCard.Text;
			// Changes only the AUTHORIZED bit and keeps the other Flags2 bits.
			this.m_oEmployee.Flags2 = (WellaRia.TerminalUserSyncFlag2Enum)MathUtilities.SetFlag((int)this.m_oEmployee.Flags2, (int)WellaRia.TerminalUserSyncFlag2Enum.Admin, this.chkAdmin.Checked);
			// Flags and EnrolledTerminalsMask are fields, which is why they can be passed directly
			// as out arguments and filled in place.
			this.GetValues(out this.m_oEmployee.Flags, out this.m_oEmployee.EnrolledTerminalsMask);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.lblSyncStatus = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lblFPs = new System.Windows.Forms.Label();
			this.chkAdmin = new System.Windows.Forms.CheckBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtPIDCard = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(264, 24);
			this.groupBox2.Size = new System.Drawing.Size(208, 184);
			this.groupBox2.TabIndex = 170;
			// 
			// chkSynch
			// 
			this.chkSynch.Location = new System.Drawing.Point(0, 24);
			this.chkSynch.TabIndex = 30;
			// 
			// radRemoveAll
			// 
			this.radRemoveAll.Location = new System.Drawing.Point(8, 16);
			// 
			// ctlTerminals
			// 
			this.ctlTerminals.Location = new System.Drawing.Point(24, 88);
			// 
			// radEnrollSelected
			// 
			this.radEnrollSelected.Location = new System.Drawing.Point(8, 64);
			// 
			// radEnrollAll
			// 
			this.radEnrollAll.Location = new System.Drawing.Point(8, 40);
			// 
			// chkEnableAll
			// 
			this.chkEnableAll.Location = new System.Drawing.Point(0, 48);
			this.chkEnableAll.TabIndex = 40;
			// 
			// chkInactivated
			// 
			this.chkInactivated.Location = new System.Drawing.Point(0, 72);
			this.chkInactivated.TabIndex = 50;
			// 
			// chkReactivated
			// 
			this.chkReactivated.Location = new System.Drawing.Point(0, 96);
			this.chkReactivated.TabIndex = 60;
			// 
			// lblSyncStatus
			// 
			this.lblSyncStatus.AutoSize = true;
			this.lblSyncStatus.Location = new System.Drawing.Point(72, 0);
			this.lblSyncStatus.Name = "lblSyncStatus";
			this.lblSyncStatus.Size = new System.Drawing.Size(63, 13);
			this.lblSyncStatus.TabIndex = 10;
			this.lblSyncStatus.Text = "Out-of-sync";
			this.lblSyncStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 20);
			this.label7.TabIndex = 0;
			this.label7.Text = "Sync Status:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFPs
			// 
			this.lblFPs.Location = new System.Drawing.Point(72, 184);
			this.lblFPs.Name = "lblFPs";
			this.lblFPs.Size = new System.Drawing.Size(72, 20);
			this.lblFPs.TabIndex = 160;
			this.lblFPs.Text = "0";
			this.lblFPs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkAdmin
			// 
			this.chkAdmin.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkAdmin.Location = new System.Drawing.Point(184, 136);
			this.chkAdmin.Name = "chkAdmin";
			this.chkAdmin.Size = new System.Drawing.Size(72, 24);
			this.chkAdmin.TabIndex = 120;
			this.chkAdmin.Text = "Admin user";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(72, 136);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(104, 20);
			this.txtPassword.TabIndex = 111;
			this.txtPassword.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 184);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 20);
			this.label6.TabIndex = 150;
			this.label6.Text = "Fingerprints:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtPIDCard
			// 
			this.txtPIDCard.Location = new System.Drawing.Point(72, 160);
			this.txtPIDCard.Name = "txtPIDCard";
			this.txtPIDCard.Size = new System.Drawing.Size(104, 20);
			this.txtPIDCard.TabIndex = 140;
			this.txtPIDCard.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 160);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.TabIndex = 130;
			this.label2.Text = "PID Card #";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 136);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 20);
			this.label4.TabIndex = 110;
			this.label4.Text = "Password";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTerminalEmployee
			// 
			this.Controls.Add(this.lblSyncStatus);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lblFPs);
			this.Controls.Add(this.chkAdmin);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtPIDCard);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.chkReactivated);
			this.Controls.Add(this.chkInactivated);
			this.Controls.Add(this.chkSynch);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.chkEnableAll);
			this.Name = "ctlTerminalEmployee";
			this.Size = new System.Drawing.Size(472, 208);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
