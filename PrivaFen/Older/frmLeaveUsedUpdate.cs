/*
 * Edits an existing leave record through an embedded leave control. ShowDialog briefly opens the
 * supplied closed connection to check whether the current user may write the employee's leave,
 * warns if not, then shows the form modally. Once the form closes, if the control reports a save,
 * the sync object is notified with the new and old requery arguments. Saving runs the control's
 * save on a worker thread and rethrows any error it caught.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;

namespace PrivaFen
{
	public class frmLeaveUsedUpdate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private ctlLeaveUsedExisting ctlLeave;

		public SqlConnection m_oConnection;

		private bool m_bCanWrite = true;

		/// <summary>
		/// Wraps the save delegate so that an exception thrown on the worker thread is stored in e
		/// rather than lost; the caller reads e after the thread ends.
		/// </summary>
		private class SaveAsync
		{
			public Exception e;
			private VoidDelegate m_fnSave;
			public SaveAsync(VoidDelegate fnSave)
			{
				m_fnSave = fnSave;
				e = null;
			}
			public void Save()
			{
				try
				{
					m_fnSave.Invoke();
				}
				catch(Exception ex)
				{
					e = ex;
				}
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLeaveUsedUpdate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, int leaveID, RequeryLeaveSync leaveSync)
		{
			string sInactiveEmployee = "";
			bool bCanView = true;

			this.Text = "Leave of Absence";

			m_oConnection = closedConnection;
			RequeryLeaveArgs oArgs = ctlLeave.Init(m_oConnection, leaveID);

			m_oConnection.Open();
			try
			{
				ReadWriteCreateDeleteEnum oPerm = Permissions.GetPermissionOnAttributeForCurrentUser(m_oConnection, PermissionAttributeRWCDEnum.Leave, oArgs.EmployeeID);
				// Despite its name, bCanView is true only when the permission includes Write, so
				// it gates editing rather than viewing.
				bCanView = !((oPerm & ReadWriteCreateDeleteEnum.Write) == 0);

				if (!bCanView)
					sInactiveEmployee = People.GetFullNameFromPersonID(m_oConnection, oArgs.EmployeeID);
			}
			finally
			{
				m_oConnection.Close();
			}

			m_bCanWrite = bCanView;
			// Save starts disabled and is enabled later by HandleDirty after the first edit.
			this.btnSave.Enabled = false;

			if (!bCanView)
				PrisaTia.StandardMsgs.Warn(owner, "You do not have permission to update leave for " + sInactiveEmployee + ".", "Warning");

			base.ShowDialog(owner);

			if (ctlLeave.Saved)
			{
				RequeryLeaveArgs oArgsNew = ctlLeave.GetRequeryLeaveArgs();
				leaveSync.RequeryBCEntryChanged(oArgsNew, oArgs);
			}
		}

		public bool Saved
		{
			get{return ctlLeave.Saved;}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (Save())
				this.Hide();
		}

		private bool Save()
		{
			bool bOk = ctlLeave.Verify();
			if (bOk)
			{
				SaveAsync saver = new SaveAsync(new VoidDelegate(ctlLeave.Save));
				Thread threadSave = new Thread(new ThreadStart(saver.Save));
				threadSave.Start();

				const long nMaxConnectTime = 750;
				// Waits up to 750 ms; if the thread is still running, the busy dialog stays up
				// with no time limit until the thread ends.
				bool bSuccess = threadSave.Join(TimeSpan.FromMilliseconds(nMaxConnectTime));
				if (!bSuccess)
				{
					frmBusyMessage frmBusy = new frmBusyMessage();
					frmBusy.ShowDialog(this, threadSave, "Saving...", TimeSpan.MaxValue);
				}

				// Closes the connection if the save left it open, before any error is rethrown.
				if (m_oConnection.State != ConnectionState.Closed)
					m_oConnection.Close();

				// Rethrows the worker's exception on the UI thread, so the Save button stays
				// enabled.
				if (saver.e != null)
					throw saver.e;

				this.btnSave.Enabled = false;
			}
			return bOk;
		}

		private void frmLeaveUsedUpdate_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// btnSave.Enabled doubles as the unsaved-changes flag; choosing Save keeps the form
			// open when verification fails.
			SaveChangesResult result = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			if (result == SaveChangesResult.Save)
				e.Cancel = !Save();
			else if (result == SaveChangesResult.Cancel)
				e.Cancel = true;
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Edits never enable saving when the write check failed.
			this.btnSave.Enabled = m_bCanWrite;
		}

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

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.ctlLeave = new PrivaFen.ctlLeaveUsedExisting();
			this.SuspendLayout();

			// btnClose
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(560, 464);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 30;
			this.btnClose.Text = "&Close";

			// btnSave
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(456, 464);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 29;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

			// ctlLeave
			this.ctlLeave.Confirmed = false;
			this.ctlLeave.DepartingEmployeeID = 0;
			this.ctlLeave.Location = new System.Drawing.Point(8, 8);
			this.ctlLeave.Name = "ctlLeave";
			this.ctlLeave.Note = "";
			this.ctlLeave.Size = new System.Drawing.Size(648, 448);
			this.ctlLeave.TabIndex = 71;
			this.ctlLeave.DirtyRaised += new EventHandler(this.HandleDirty);

			// frmLeaveUsedUpdate
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(666, 494);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.ctlLeave,
																		  this.btnSave,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveUsedUpdate";
			this.ShowInTaskbar = false;
			this.Text = "Leave of Absence";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveUsedUpdate_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
