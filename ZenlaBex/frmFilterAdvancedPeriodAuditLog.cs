/*
 * Builds an audit-log filter dialog on top of the shared period filter form. The static ShowDialog
 * checks two permissions over one connection, then creates the form and runs MyShowDialog.
 * MyShowDialog fills the employee selector and the object list and checks every list item before
 * the base dialog opens. Radio buttons enable their matching inputs. When the base form calls
 * OpenReport, the choices become an action bit mask, a stored batch of object IDs, an optional
 * employee batch or ID, and a period, which feed AuditLog.ListAsTable and then the report viewer.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;
using TorvaTor;
using ZenlaBex;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodAuditLog : frmFilterAdvancedPeriod
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label label1;
		protected SelriVel.ctlSelectPerson ctlEmployeeID;
		private System.Windows.Forms.CheckedListBox lstObjects;
		/// <summary>
		/// Its four items, in the order set in InitializeComponent, give the bit positions used for
		/// the action mask in OpenReport.
		/// </summary>
		private System.Windows.Forms.CheckedListBox lstActions;
		private System.Windows.Forms.RadioButton radAllUsers;
		private System.Windows.Forms.RadioButton radEmployees;
		private System.Windows.Forms.RadioButton radEmployee;
		private System.Windows.Forms.RadioButton radAllEmployees;
		private System.Windows.Forms.RadioButton radUser;
		private System.Windows.Forms.Button btnCheckAllObjects;
		private System.Windows.Forms.Button btnUncheckAllObjects;
		private System.Windows.Forms.Button btnUncheckAllActions;
		private System.Windows.Forms.Button btnCheckAllActions;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton radAllKeywords;
		private System.Windows.Forms.TextBox txtKeyword;
		private System.Windows.Forms.RadioButton radKeyword;
		private System.Windows.Forms.Label label2;
		

		/// <summary>
		/// Both permission flags start false, so the form is created only after both checks pass,
		/// and it is disposed once the modal dialog returns.
		/// </summary>
		public static void ShowDialog(IWin32Window owner, Global global, WelleFen.NullableInt employeeID)
		{
			bool bPermissionRead = false;
			bool bPermissionWrite = false;
			using (SqlConnection connection = global.OpenConnection())
			{
				bPermissionRead =
					Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectREnum.AuditLog);
				// Only the lowest bit of the settings permission value counts; for example, a
				// value of 2 gives false and 3 gives true.
				bPermissionWrite =
					0 != ((int)Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectRWEnum.AuditSettings)
					& 1);
			}

			// Read is checked first, so missing read permission returns with one of two messages,
			// and the write check below runs only when read is granted.
			if (!bPermissionRead)
			{
				if (!bPermissionWrite)
					StandardMsgs.Warn(
						owner,
						"You lack read permission on the audit log and the audit settings.",
						"Permission Denied");
				else
					StandardMsgs.Warn(owner, "You lack read permission on the audit log.", "Permission Denied");
				return;
			}
			if (!bPermissionWrite)
			{
				StandardMsgs.Warn(owner, "You lack read permission on the audit settings.", "Permission Denied");
				return;
			}

			using (frmFilterAdvancedPeriodAuditLog frm = new frmFilterAdvancedPeriodAuditLog())
			{
				frm.MyShowDialog(owner, global, employeeID);
			}
		}
		
		/// <summary>
		/// Order matters here: the employee selector is initialized before Requery, and the object
		/// list is filled before SetAllItems, or the new items would stay unchecked.
		/// </summary>
		private void MyShowDialog(IWin32Window owner, Global global, WelleFen.NullableInt employeeID)
		{
			// custom initialization:
			//
			// populate employee controls
			//
			ctlEmployeeID.Init(global);
			ctlEmployeeID.Requery(employeeID, SelectPersonOptionEnum.Employees | SelectPersonOptionEnum.Applicants);
			// Checking radEmployee fires radEmployee_CheckedChanged, which enables the employee
			// selector showing the preselected ID.
			if (!employeeID.IsNull)
				radEmployee.Checked = true;

			// populate audit setting listbox
			AuditSettingSelect[] aAuditSettings;
			using (SqlConnection connection = global.OpenConnection())
			{
				aAuditSettings = AuditSettings.List(connection);
			}
			lstObjects.Items.AddRange(aAuditSettings);

			//
			// check everything by default
			//
			SetAllItems(lstObjects, true);
			SetAllItems(lstActions, true);

			//
			// now rock and roll...
			//
			ShowDialog(owner, global, FilterCriteriaEmployees.All,
				new SelectedPeriod(PeriodRadioEnum.All));
		}

		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodAuditLog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.radUser = new System.Windows.Forms.RadioButton();
			this.radAllUsers = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
			this.radEmployees = new System.Windows.Forms.RadioButton();
			this.radEmployee = new System.Windows.Forms.RadioButton();
			this.radAllEmployees = new System.Windows.Forms.RadioButton();
			this.lstObjects = new System.Windows.Forms.CheckedListBox();
			this.lstActions = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCheckAllObjects = new System.Windows.Forms.Button();
			this.btnUncheckAllObjects = new System.Windows.Forms.Button();
			this.btnUncheckAllActions = new System.Windows.Forms.Button();
			this.btnCheckAllActions = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtKeyword = new System.Windows.Forms.TextBox();
			this.radKeyword = new System.Windows.Forms.RadioButton();
			this.radAllKeywords = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include events for all dates";
			this.ctlPeriod.LabelPayroll = "Include events for payroll including";
			this.ctlPeriod.LabelPeriod = "Include events for";
			this.ctlPeriod.LabelRange = "Include events between";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 120);
			this.ctlPeriod.TabIndex = 20;
			this.ctlPeriod.Title = "Include events between...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(592, 456);
			this.btnCancel.TabIndex = 62;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(488, 456);
			this.btnPreview.TabIndex = 60;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Enabled = false;
			this.ctlFilter1.Location = new System.Drawing.Point(128, 80);
			this.ctlFilter1.TabIndex = 16;
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Location = new System.Drawing.Point(408, 8);
			this.labelInclude0.Size = new System.Drawing.Size(280, 16);
			this.labelInclude0.TabIndex = 40;
			this.labelInclude0.Text = "Events Involving Actions (any of the checked actions)";
			this.labelInclude0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelInclude0.Visible = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.txtUser,
																					this.radUser,
																					this.radAllUsers});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 256);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(392, 80);
			this.groupBox1.TabIndex = 30;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Events &Performed by User";
			// 
			// txtUser
			// 
			this.txtUser.Enabled = false;
			this.txtUser.Location = new System.Drawing.Point(136, 48);
			this.txtUser.MaxLength = 126;
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(248, 20);
			this.txtUser.TabIndex = 36;
			this.txtUser.Text = "";
			// 
			// radUser
			// 
			this.radUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radUser.Location = new System.Drawing.Point(8, 48);
			this.radUser.Name = "radUser";
			this.radUser.Size = new System.Drawing.Size(128, 24);
			this.radUser.TabIndex = 34;
			this.radUser.Text = "User account(s) like";
			this.radUser.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// radAllUsers
			// 
			this.radAllUsers.Checked = true;
			this.radAllUsers.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAllUsers.Location = new System.Drawing.Point(8, 24);
			this.radAllUsers.Name = "radAllUsers";
			this.radAllUsers.TabIndex = 32;
			this.radAllUsers.TabStop = true;
			this.radAllUsers.Text = "All users";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlEmployeeID,
																					this.radEmployees,
																					this.radEmployee,
																					this.radAllEmployees});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(392, 104);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Events &Regarding Employee(s)";
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Enabled = false;
			this.ctlEmployeeID.Location = new System.Drawing.Point(120, 48);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.Size = new System.Drawing.Size(200, 22);
			this.ctlEmployeeID.TabIndex = 14;
			// 
			// radEmployees
			// 
			this.radEmployees.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEmployees.Location = new System.Drawing.Point(8, 72);
			this.radEmployees.Name = "radEmployees";
			this.radEmployees.Size = new System.Drawing.Size(112, 24);
			this.radEmployees.TabIndex = 15;
			this.radEmployees.Text = "Employees where";
			this.radEmployees.CheckedChanged += new System.EventHandler(this.radEmployees_CheckedChanged);
			// 
			// radEmployee
			// 
			this.radEmployee.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEmployee.Location = new System.Drawing.Point(8, 48);
			this.radEmployee.Name = "radEmployee";
			this.radEmployee.Size = new System.Drawing.Size(88, 24);
			this.radEmployee.TabIndex = 13;
			this.radEmployee.Text = "Employee";
			this.radEmployee.CheckedChanged += new System.EventHandler(this.radEmployee_CheckedChanged);
			// 
			// radAllEmployees
			// 
			this.radAllEmployees.Checked = true;
			this.radAllEmployees.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAllEmployees.Location = new System.Drawing.Point(8, 24);
			this.radAllEmployees.Name = "radAllEmployees";
			this.radAllEmployees.TabIndex = 12;
			this.radAllEmployees.TabStop = true;
			this.radAllEmployees.Text = "All employees";
			// 
			// lstObjects
			// 
			this.lstObjects.CheckOnClick = true;
			this.lstObjects.Location = new System.Drawing.Point(408, 120);
			this.lstObjects.Name = "lstObjects";
			this.lstObjects.Size = new System.Drawing.Size(280, 304);
			this.lstObjects.TabIndex = 52;
			// 
			// lstActions
			// 
			this.lstActions.CheckOnClick = true;
			this.lstActions.Items.AddRange(new object[] {
															"Read",
															"Write",
															"Create",
															"Delete"});
			this.lstActions.Location = new System.Drawing.Point(408, 24);
			this.lstActions.Name = "lstActions";
			this.lstActions.Size = new System.Drawing.Size(280, 64);
			this.lstActions.TabIndex = 45;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(408, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(280, 16);
			this.label1.TabIndex = 50;
			this.label1.Text = "Events Involving Objects (any of the checked objects)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCheckAllObjects
			// 
			this.btnCheckAllObjects.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAllObjects.Location = new System.Drawing.Point(696, 24);
			this.btnCheckAllObjects.Name = "btnCheckAllObjects";
			this.btnCheckAllObjects.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAllObjects.TabIndex = 70;
			this.btnCheckAllObjects.Text = "C&heck All";
			this.btnCheckAllObjects.Click += new System.EventHandler(this.btnCheckAllObjects_Click);
			// 
			// btnUncheckAllObjects
			// 
			this.btnUncheckAllObjects.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAllObjects.Location = new System.Drawing.Point(696, 152);
			this.btnUncheckAllObjects.Name = "btnUncheckAllObjects";
			this.btnUncheckAllObjects.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAllObjects.TabIndex = 82;
			this.btnUncheckAllObjects.Text = "U&ncheck All";
			this.btnUncheckAllObjects.Click += new System.EventHandler(this.btnUncheckAllObjects_Click);
			// 
			// btnUncheckAllActions
			// 
			this.btnUncheckAllActions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAllActions.Location = new System.Drawing.Point(696, 56);
			this.btnUncheckAllActions.Name = "btnUncheckAllActions";
			this.btnUncheckAllActions.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAllActions.TabIndex = 72;
			this.btnUncheckAllActions.Text = "&Uncheck All";
			this.btnUncheckAllActions.Click += new System.EventHandler(this.btnUncheckAllActions_Click);
			// 
			// btnCheckAllActions
			// 
			this.btnCheckAllActions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAllActions.Location = new System.Drawing.Point(696, 120);
			this.btnCheckAllActions.Name = "btnCheckAllActions";
			this.btnCheckAllActions.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAllActions.TabIndex = 80;
			this.btnCheckAllActions.Text = "&Check All";
			this.btnCheckAllActions.Click += new System.EventHandler(this.btnCheckAllActions_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.txtKeyword,
																					this.radKeyword,
																					this.radAllKeywords});
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(8, 344);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(392, 80);
			this.groupBox3.TabIndex = 35;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Events Containing &Keyword";
			// 
			// txtKeyword
			// 
			this.txtKeyword.Enabled = false;
			this.txtKeyword.Location = new System.Drawing.Point(176, 48);
			this.txtKeyword.MaxLength = 50;
			this.txtKeyword.Name = "txtKeyword";
			this.txtKeyword.Size = new System.Drawing.Size(208, 20);
			this.txtKeyword.TabIndex = 38;
			this.txtKeyword.Text = "";
			// 
			// radKeyword
			// 
			this.radKeyword.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radKeyword.Location = new System.Drawing.Point(8, 48);
			this.radKeyword.Name = "radKeyword";
			this.radKeyword.Size = new System.Drawing.Size(168, 24);
			this.radKeyword.TabIndex = 37;
			this.radKeyword.Text = "Matching event must contain";
			this.radKeyword.CheckedChanged += new System.EventHandler(this.radKeyword_CheckedChanged);
			// 
			// radAllKeywords
			// 
			this.radAllKeywords.Checked = true;
			this.radAllKeywords.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAllKeywords.Location = new System.Drawing.Point(8, 24);
			this.radAllKeywords.Name = "radAllKeywords";
			this.radAllKeywords.Size = new System.Drawing.Size(256, 24);
			this.radAllKeywords.TabIndex = 36;
			this.radAllKeywords.TabStop = true;
			this.radAllKeywords.Text = "Do not filter by keyword";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 432);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(680, 23);
			this.label2.TabIndex = 59;
			this.label2.Text = "Note: Auditing must be turned on in \"Company > Company Settings\" before the system" +
				" will record any audit events.";
			// 
			// frmFilterAdvancedPeriodAuditLog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(802, 488);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeriod,
																		  this.label2,
																		  this.groupBox3,
																		  this.btnUncheckAllActions,
																		  this.btnCheckAllActions,
																		  this.btnUncheckAllObjects,
																		  this.btnCheckAllObjects,
																		  this.label1,
																		  this.groupBox2,
																		  this.groupBox1,
																		  this.lstActions,
																		  this.lstObjects});
			this.Name = "frmFilterAdvancedPeriodAuditLog";
			this.Text = "Filter Audit Log";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			txtUser.Enabled = radUser.Checked;
		}

		private void radEmployee_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlEmployeeID.Enabled = radEmployee.Checked;
		}

		private void radEmployees_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlFilter1.Enabled = radEmployees.Checked;
		}

		private void btnCheckAllActions_Click(object sender, System.EventArgs e)
		{
			SetAllItems(lstObjects, true);		
		}

		private void btnUncheckAllObjects_Click(object sender, System.EventArgs e)
		{
			SetAllItems(lstObjects, false);
		}

		private void btnUncheckAllActions_Click(object sender, System.EventArgs e)
		{
			SetAllItems(lstActions, false);
		}

		private void btnCheckAllObjects_Click(object sender, System.EventArgs e)
		{
			SetAllItems(lstActions, true);
		}

		private void radKeyword_CheckedChanged(object sender, System.EventArgs e)
		{
			txtKeyword.Enabled = radKeyword.Checked;
		}


		/// <summary>
		/// Sets the check state of each item by index; an empty list leaves nothing to do.
		/// </summary>
		private void SetAllItems(CheckedListBox ctl, bool setting)
		{
			for (int i = 0; i < ctl.Items.Count; ++i)
			{
				ctl.SetItemChecked(i, setting);
			}
		}



		/// <summary>
		/// The base form calls this to build and show the report; each text box counts only when
		/// its radio button is chosen, so leftover text in a disabled box adds no filter.
		/// </summary>
		protected override void OpenReport()
		{
			//
			// gather user-entered data
			//
			string strUserMask = "";
			if (radUser.Checked)
				strUserMask = txtUser.Text;

			string strKeyword = "";
			if (radKeyword.Checked)
				strKeyword = txtKeyword.Text;

			// date range is in ctlPeriod

			// now calculate parms to the report proc.
			DateTime startDate;
			DateTime endDate;
			ctlPeriod.GetPeriod(out startDate, out endDate);

			// Each action row gets the next power of two: Read 1, Write 2, Create 4, Delete 8.
			// Checking Read and Delete gives 1 | 8 = 9, and checking nothing gives 0.
			int iActionMask = 0;
			// really ugly way of calculating the action mask
			int bitValue = 1;
			for (int i=0; i<lstActions.Items.Count; i++)
			{
				if (lstActions.GetItemChecked(i))
					iActionMask |= bitValue;
				bitValue += bitValue;
			}

			DataTable tbl;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// create batch in batch table containing the object ids
				int[] aObjectsToInclude = new int[lstObjects.CheckedItems.Count];
				int iIndex = 0;
				foreach (AuditSettingSelect aSetting in lstObjects.CheckedItems)
				{
					aObjectsToInclude[iIndex++] = aSetting.ObjectID;
				}
				// The checked AuditSettingSelect object IDs are stored as a batch, and only the
				// returned batch ID reaches the query as the object filter.
				int iObjectBatch = Batches.Prepare(connection, aObjectsToInclude);

				// obtain a batch ID for the employees to include
				WelleFen.NullableInt employeeBatchID = WelleFen.NullableInt.Null;
				// The employee batch and the single employee ID stay null unless their own radio
				// button is checked; with radEmployee checked but nobody selected, no employee
				// filter is applied.
				if (radEmployees.Checked)
				{
					// publish to batch
					employeeBatchID.ID = m_oCriteria.Batch(connection);
				}

				WelleFen.NullableInt filterEmployeeID = WelleFen.NullableInt.Null;
				if (radEmployee.Checked && !ctlEmployeeID.IsNoneSelected)
				{
					filterEmployeeID.ID = ctlEmployeeID.SelectedInt;
				}

				tbl = AuditLog.ListAsTable(
					connection,
					iActionMask,
					strUserMask,	// usermask
					strKeyword,
					// period
					startDate,
					endDate,
					filterEmployeeID,		// employeeID
					employeeBatchID,			// for targeting individual employees
					WelleFen.NullableInt.Null,		// obj id
					WelleFen.NullableInt.Int(iObjectBatch));		// for targetting events assoc. w/ an obj type
			}

			// With no rows the dialog stays open, so the criteria can be changed and tried again.
			if (tbl.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "Nothing matched your criteria.", "Empty Report");
				return;
			}
			
			// format report
			rptAuditLog report = new rptAuditLog();
			report.Run(tbl);

			// close all dialogs
			this.Close();

			// By this point the dialog has been closed, so the viewer is parented to the MDI
			// parent found from this dialog's Owner.
			Form formParent = WindowUtilities.GetMDIParent(Owner);
			frmReportViewer viewerForm = new frmReportViewer();
			viewerForm.Show(formParent, m_oGlobal, report);
		}
		
	}
}
