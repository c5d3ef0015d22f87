/*
 * Shows an employee's terminal sync status with a link that opens a modal settings dialog for that
 * employee. Init, SetPermission and SetValues must run before the link is clicked, since the
 * dialog receives the stored global, employee and write flag. A dialog reporting changes marks the
 * control dirty and raises DirtyRaised, and Save then writes the employee in the caller's
 * transaction.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;

using PrisaTia;
using QuaroTo;
using WellaRia;

namespace SolnoVio
{
	public class ctlTerminalEmployeeLink : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label		lblSyncStatus;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label		lblPermissionDenied;
		private System.Windows.Forms.Label		lblSync;
		private System.ComponentModel.IContainer components;

		public bool							Dirty;

		public event						System.EventHandler DirtyRaised;

		#region "Member Variables"
		private QuaroTo.Global			m_oGlobal;
		private WellaRia.TerminalEmployeeSelect m_oEmployee;
		private bool						m_fWritable = true;
		#endregion

		public ctlTerminalEmployeeLink()
		{
			InitializeComponent();
		}

		#region "Public Methods"
		public void Init(Global global)
		{
			this.m_oGlobal = global;
		}

		public void SetPermission(WelleFen.ReadWriteEnum permission)
		{
			bool	fVisible = permission != WelleFen.ReadWriteEnum.None;

			this.lblPermissionDenied.Visible = !fVisible;
			this.lblSyncStatus.Visible = fVisible;
			this.linkLabel1.Visible = fVisible;
			this.lblSync.Visible = fVisible;

			// Write access is a bit test, so any permission value containing the WRITE flag makes
			// the dialog editable.
			this.m_fWritable = (0!=((int)permission & (int)WelleFen.ReadWriteEnum.WRITE));
		}
		public void SetValues(WellaRia.TerminalEmployeeSelect employee)
		{
			this.m_oEmployee = employee;
			this.lblSyncStatus.Text = employee.SyncStatus;
		}
		#endregion

		#region "Event Handlers"
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The dialog opens on the timer's next tick, after this click handler has returned,
			// not from inside it.
			this.timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stopping the timer first keeps each click to one dialog.
			this.timer1.Enabled = false;
			bool					fDirty;

			using(frmTerminalEmployee	oForm = new frmTerminalEmployee())
			{
				oForm.ShowDialog(this, this.m_oGlobal, this.m_oEmployee, this.m_fWritable);
				fDirty = oForm.Dirty;
			}
			// DirtyRaised fires only on the first change, and Dirty is never cleared here, so
			// later edits raise nothing.
			if(!this.Dirty)
			{
				if(fDirty)
				{
					this.Dirty = true;
					if(this.DirtyRaised != null)
						this.DirtyRaised(this, new System.EventArgs());
				}
			}
		}

		public void Save(SqlTransaction transaction)
		{
			// Throws if SetValues was never called, because m_oEmployee is still null.
			this.m_oEmployee.Update(transaction, this.m_oEmployee.EmployeeID);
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
		#endregion Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.lblSyncStatus = new System.Windows.Forms.Label();
			this.lblSync = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.lblPermissionDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// linkLabel1
			// 
			this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(224, 16);
			this.linkLabel1.TabIndex = 0;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Click here to change terminal sync settings.";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// lblSyncStatus
			// 
			this.lblSyncStatus.AutoSize = true;
			this.lblSyncStatus.Location = new System.Drawing.Point(328, 0);
			this.lblSyncStatus.Name = "lblSyncStatus";
			this.lblSyncStatus.Size = new System.Drawing.Size(63, 13);
			this.lblSyncStatus.TabIndex = 17;
			this.lblSyncStatus.Text = "Out-of-sync";
			this.lblSyncStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSync
			// 
			this.lblSync.Location = new System.Drawing.Point(248, 0);
			this.lblSync.Name = "lblSync";
			this.lblSync.Size = new System.Drawing.Size(80, 16);
			this.lblSync.TabIndex = 16;
			this.lblSync.Text = "Sync Status:";
			this.lblSync.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// lblPermissionDenied
			// 
			this.lblPermissionDenied.Name = "lblPermissionDenied";
			this.lblPermissionDenied.Size = new System.Drawing.Size(112, 16);
			this.lblPermissionDenied.TabIndex = 18;
			this.lblPermissionDenied.Text = "Permission denied";
			this.lblPermissionDenied.Visible = false;
			// 
			// ctlTerminalEmployeeLink
			// 
			this.Controls.Add(this.lblPermissionDenied);
			this.Controls.Add(this.lblSyncStatus);
			this.Controls.Add(this.lblSync);
			this.Controls.Add(this.linkLabel1);
			this.Name = "ctlTerminalEmployeeLink";
			this.Size = new System.Drawing.Size(672, 16);
			this.ResumeLayout(false);

		}
	}
}
