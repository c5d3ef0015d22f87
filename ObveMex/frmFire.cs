/*
 * Builds a modal dialog that collects the options for terminating one employee and then performs
 * the termination through Employees.Terminate. A caller opens it with one of the ShowDialog
 * overloads. Those overloads adjust the checkboxes to the server version and licensed features,
 * fill the pickers, and remember the employee and Global. Clicking Terminate checks the choices,
 * sends them to the server in one call over a short-lived connection, and closes the dialog with
 * OK. Afterwards the caller can read the public properties for the values that were used.
 */
namespace ObveMex
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaroTo;
	using WelleFen;
	using PrisaTia;
	using SelriVel;
	using WellaRia;

	public partial class frmFire : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnTerminate;
		private System.Windows.Forms.CheckBox chkCompensation;
		private System.Windows.Forms.CheckBox chkCOBRA;
		private System.Windows.Forms.DateTimePicker dtpEffective;
		private System.Windows.Forms.Label label1;
		private ctlEmployeeCtls.ctlTerminated ctlTerminated1;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Stays null until the four-argument ShowDialog runs; the Terminate and
		/// termination-reasons buttons both rely on it.
		/// </summary>
		private Global m_oGlobal;
		private CheckBox chkInactivate;
		private CheckBox chkStopAccrual;
		private CheckBox chkReassign;
		private ctlSelectPerson ctlManager;
		private CheckBox chkTasks;
		private ctlSelectPerson ctlTaskOwner;
		private Button btnTerminationReasons;
		private Label label2;
		private ctlSelectTerminationReason ctlReasonID;
		/// <summary>
		/// The person being terminated; it is set just before the dialog becomes visible.
		/// </summary>
		private int m_iEmployeeID;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFire()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The effective date starts as today at construction, before any ShowDialog call, so
			// an unchanged picker terminates as of today.
			dtpEffective.Value = DateTime.Today;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Looks up the display name on its own connection, which closes before the modal dialog
		/// opens, then hands off to the overload that takes the name.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, int employeeID)
		{
			string sFullName;

			using (System.Data.SqlClient.SqlConnection cn = global.OpenConnection())
			{
				sFullName = People.GetFullNameFromPersonID(cn, employeeID);
			}
			this.ShowDialog(owner, global, employeeID, sFullName);
		}
		private void btnTerminationReasons_Click(object sender, EventArgs e)
		{
			using (frmTerminationReasons oDlg = new frmTerminationReasons())
			{
				oDlg.ShowDialog(this.ParentForm, m_oGlobal);
			}			
		}

		/// <summary>
		/// Every setup step happens before the modal ShowDialog(owner) call, because that call
		/// blocks until the dialog closes.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, int employeeID, string fullName)
		{
			int iServerVersion;

			using (System.Data.SqlClient.SqlConnection cn = global.OpenConnection())
			{
				iServerVersion = Company.GetServerVersion(cn);
			}

			// Reassigning subordinates is broken in some servers.
			if (iServerVersion < 82)
			{
				chkReassign.Enabled = false;
				chkReassign.Checked = false;
			}

			// Reassigning tasks doesn't make sense unless the server knows about tasks
			if (iServerVersion < 100)
			{
				chkTasks.Enabled = false;
				chkTasks.Checked = false;
			}

			// Each picker is initialised before it is requeried; the string is the text shown when
			// no reason is chosen.
			ctlReasonID.Init(global, "<Unspecified>");
			ctlReasonID.Requery();

			ctlManager.Init(global);
			ctlManager.Requery(NullableInt.Null, SelectPersonOptionEnum.Manager);
			ctlTaskOwner.Init(global);
			ctlTaskOwner.Requery(NullableInt.Null, SelectPersonOptionEnum.Employees);
			
			m_iEmployeeID = employeeID;
			m_oGlobal     = global;
			this.Text     = "Terminate " + fullName;

			// Each feature flag is tested with a bitwise AND against Global.Features. A missing
			// feature only disables its checkbox and, unlike the version checks above, leaves its
			// checked state alone.
			bool bCompensation = (global.Features & FeatureEnum.Payroll) != 0;
			bool bLeaveAccrual = (global.Features & FeatureEnum.Leave)   != 0;
			bool bCOBRA        = (global.Features & FeatureEnum.COBRA)   != 0;

			chkCompensation.Enabled = bCompensation;
			chkStopAccrual.Enabled  = bLeaveAccrual;
			chkCOBRA.Enabled        = bCOBRA;
			
			this.ShowDialog(owner);
		}
		public DateTime Effective
		{
			get { return dtpEffective.Value; }
		}
		public bool Compensation
		{
			get { return chkCompensation.Checked; }
		}
		public bool COBRA
		{
			get { return chkCOBRA.Checked; }
		}
		public bool Inactive
		{
			get { return chkInactivate.Checked; }
		}
		public bool LeaveAccrual
		{
			get { return chkStopAccrual.Checked; }
		}
		public bool ReassignManager
		{
			get { return chkReassign.Checked; }
		}
		public bool ReassignTasks
		{
			get { return chkTasks.Checked; }
		}
		public NullableInt ManagerID
		{
			get { return ctlManager.SelectedID; }
		}
		public NullableInt NewTaskOwner
		{
			get { return ctlTaskOwner.SelectedID; }
		}
		public TerminateActionEnum Actions
		{
			get 
			{
				// Starts from no flags and is rebuilt on every read, so it always reflects the
				// current checkboxes.
				TerminateActionEnum eAction = 0;

				// Each checked box adds its flag. For example, Compensation plus Inactive alone
				// yields Compensation | Inactivate.
				if (this.Compensation)   eAction |= TerminateActionEnum.Compensation;
				if (this.Inactive)       eAction |= TerminateActionEnum.Inactivate;
				if (this.LeaveAccrual)   eAction |= TerminateActionEnum.Leave; 
				if (this.ReassignManager)eAction |= TerminateActionEnum.ReassignManager; 
				if (this.ReassignTasks)  eAction |= TerminateActionEnum.ReassignTasks; 

				return eAction;
			}
		}
		public string Reason
		{
			get { return ctlTerminated1.Reason; }
		}
		public bool Rehire
		{
			get { return ctlTerminated1.Rehire; }
		}
		private void btnTerminate_Click(object sender, System.EventArgs e)
		{
			// An unchecked 'Reassign tasks' skips this check. Returning here leaves the dialog
			// open with nothing sent to the server.
			if (this.ReassignTasks && this.NewTaskOwner.IsNull)
			{
				StandardMsgs.Warn(this, "Select a new task owner or uncheck 'Reassign tasks to' and try again.", "Unspecified Task Owner");
				return;
			}

			using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
			{
				Employees.Terminate(cn, m_iEmployeeID, this.Effective, this.Reason, this.Rehire, this.Actions, this.ManagerID, this.NewTaskOwner.ID, ctlReasonID.SelectedID);
			}

			// OK is set only after Terminate returns; if the call throws, the dialog stays open
			// and no OK result is reported.
			this.DialogResult = DialogResult.OK;
		}

		private void chkReassign_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the manager picker usable only while reassignment is requested. This also runs
			// when the version check above unchecks the box.
			ctlManager.Enabled = chkReassign.Checked;
		}

		private void chkTasks_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlTaskOwner.Enabled = chkTasks.Checked;
		}
	}
}
