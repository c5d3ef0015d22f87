/*
 * Shows an employee's unused leave, accrual and leave itemization as of a chosen date. ShowDialog
 * loads the employee list and totals, then RefreshAvailable works out two date windows, requeries
 * the employee list and totals, and sets the labels. It loads the department and company lists
 * only while their tabs are visible. Those lists share the window in m_dtStart and m_dtStop and
 * the department in m_iDepartmentID, and dirty flags let the VisibleChanged handlers load each tab
 * on its first view after a refresh. Every query batch opens and closes the one stored connection,
 * so it must be closed between batches.
 */
namespace PrivaFen
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using WelleFen;
	using PrisaTia;
	using SelriVel;
	using WellaRia;

	/// <summary>
	/// m_oConnection is assigned only by the ShowDialog overload below, so the Refresh button and
	/// tab handlers need that overload to have run first.
	/// </summary>
	public class frmLeavePaidAvailable : System.Windows.Forms.Form
	{
		private Button btnSave;
		private GroupBox groupBox1;
		private Label label3;
		private ctlAxDateTimePicker dtpDeparting;
		private Label label1;
		private ctlSelectEmployee ctlEmployee;
		private System.Data.SqlClient.SqlConnection m_oConnection;
		private int m_iDepartmentID;
		private System.DateTime m_dtStart;
		private System.DateTime m_dtStop;
		private System.Windows.Forms.Label lblFMLA;
		private PrivaFen.ctlEmployeeLeaveTotals ctlTotal;
		private System.Windows.Forms.Label lblTab;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpFred;
		private PrivaFen.ctlLeaveEmployeeDetailRO ctlLeaveEmployee;
		private System.Windows.Forms.Label lblFred;
		private System.Windows.Forms.TabPage tpDepartment;
		private PrivaFen.ctlLeaveDepartmentRO ctlLeaveDepartment;
		private System.Windows.Forms.Label lblDepartment;
		private System.Windows.Forms.TabPage tpCompany;
		private PrivaFen.ctlLeaveDepartmentRO ctlLeaveCompany;
		private System.Windows.Forms.Label lblCompany;
		/// <summary>
		/// True while the department or company list still shows the previous window.
		/// RefreshAvailable sets both flags, and the matching Refresh method clears its flag after
		/// a successful load.
		/// </summary>
		private bool m_fDepartmentDirty;
		private bool m_fCompanyDirty;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components = null;

		public frmLeavePaidAvailable()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The connection stays in m_oConnection for every later refresh, so the caller must leave
		/// it closed and undisposed while the dialog is open.
		/// </summary>
		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, int employeeID, int typeID, DateTime departing)
		{
			// The connection must arrive closed, because Open throws on an open connection. It is
			// opened only around each batch of queries and always closed in finally.
			m_oConnection = closedConnection;
			m_oConnection.Open();
			try
			{
				this.ctlEmployee.Requery(m_oConnection, new NullableID(employeeID));
				this.ctlTotal.Requery(m_oConnection, employeeID, departing);
			}
			finally
			{
				m_oConnection.Close();
			}
			// Setting the date and refreshing before ShowDialog fills the labels and lists before
			// the form appears.
			this.dtpDeparting.Value = new NullableDate(departing);
			this.RefreshAvailable();
			this.ShowDialog(owner);
		}

		/// <summary>
		/// Wired only to the Refresh button's Click, so a new employee or date takes effect only
		/// when that button is pressed.
		/// </summary>
		private void FilterChanged(Object sender, EventArgs e)
		{
			this.RefreshAvailable();
		}

		private void RefreshAvailable()
		{
			ListItem item;
			string employeeName;
			// This ID drives every query and label below.
			int iEmployeeID = this.ctlEmployee.SelectedInt;
			DateTime dtSelected = this.dtpDeparting.Date;

			DateTime dtStart;
			DateTime dtStop;
			string UsedLabel;

			// The itemization window starts on the first of the month three months before today
			// and runs 16 whole months. For example, mid-May today gives Feb 1 through May 31 of
			// the next year.
			dtStart = DateTime.Today.AddMonths(-3);
			dtStart = dtStart.AddDays(1 - dtStart.Day);
			dtStop  = dtStart.AddMonths(16);
			dtStop  = dtStop.AddDays(-1);

			// The department and company window covers three whole months around the chosen date.
			// For example, Mar 20 gives Feb 1 through Apr 30.
			m_dtStart = dtSelected.AddMonths(-1);
			m_dtStart = m_dtStart.AddDays(1 - m_dtStart.Day);
			m_dtStop  = m_dtStart.AddMonths(3);
			m_dtStop  = m_dtStop.AddDays(-1);
			// Built once and shared by the department and company headings.
			UsedLabel = DateUtilities.FormatDateRange(m_dtStart, m_dtStop, DateFormat.Short);

			m_oConnection.Open();
			try
			{
				// item.Key is the department ID used for the department list, and item.Text is its
				// name in the heading.
				item   = Employees.SelectDepartment(m_oConnection, iEmployeeID);
				employeeName  = People.GetFullNameFromPersonID(m_oConnection, iEmployeeID);

				this.ctlLeaveEmployee.Requery(m_oConnection, iEmployeeID, dtStart, dtStop, false);
				this.ctlLeaveDepartment.Requery(m_oConnection, new NullableID(item.Key), m_dtStart, m_dtStop);
				// An empty NullableID in place of a department ID gives the company-wide list, as
				// in RefreshCompany.
				this.ctlLeaveCompany.Requery(m_oConnection, new NullableID(), m_dtStart, m_dtStop);

				this.ctlTotal.Requery(m_oConnection, iEmployeeID, dtSelected);
			}
			finally
			{
				m_oConnection.Close();
			}

			// This is stored for the lazy department requery. It is reached only if the queries
			// above did not throw.
			m_iDepartmentID = item.Key;
			this.ctlTotal.Text   = "Unused Leave and Accrual as of " + dtSelected.ToShortDateString();
			this.lblTab.Text     = "Leave Itemization for " + employeeName + ", the " + item.Text + " Department, and the entire Company";
			this.lblFred.Text    = "Leave, " + DateUtilities.FormatDateRange(dtStart, dtStop, DateFormat.Short);
			this.lblDepartment.Text = "Used \\ Scheduled Leave, " + UsedLabel;
			this.lblCompany.Text = "Used \\ Scheduled Leave, " + UsedLabel;
			this.tpFred.Text      = employeeName;

			// The department and company lists load lazily. They are requeried now only if their
			// tab is showing; otherwise it happens when they become visible.
			m_fDepartmentDirty = true;
			m_fCompanyDirty    = true;

			if(this.ctlLeaveDepartment.Visible)
				this.RefreshDepartment();

			if(this.ctlLeaveCompany.Visible)
				this.RefreshCompany();
		}

		/// <summary>
		/// Loads the list when it becomes visible after a refresh. Hiding it, or showing it again
		/// once the flag is cleared, does nothing.
		/// </summary>
		private void ctlLeaveDepartment_VisibleChanged(object sender, System.EventArgs e)
		{
			if(m_fDepartmentDirty && this.ctlLeaveDepartment.Visible)
				this.RefreshDepartment();
		}

		private void ctlLeaveCompany_VisibleChanged(object sender, System.EventArgs e)
		{
			if(m_fCompanyDirty && this.ctlLeaveCompany.Visible)
				this.RefreshCompany();
		}

		private void RefreshDepartment()
		{
			m_oConnection.Open();
			try
			{
				this.ctlLeaveDepartment.Requery(m_oConnection, new NullableID(m_iDepartmentID), m_dtStart, m_dtStop);
			}
			finally
			{
				m_oConnection.Close();
			}
			// The flag clears only after the requery succeeds, so a failed load retries the next
			// time the tab is shown.
			m_fDepartmentDirty = false;
		}

		/// <summary>
		/// Same steps as RefreshDepartment, but an empty NullableID makes the list cover the whole
		/// company.
		/// </summary>
		private void RefreshCompany()
		{
			m_oConnection.Open();
			try
			{
				this.ctlLeaveCompany.Requery(m_oConnection, new NullableID(), m_dtStart, m_dtStop);
			}
			finally
			{
				m_oConnection.Close();
			}
			m_fCompanyDirty = false;
		}
		/// <summary>
		/// Only the designer container is disposed here, not the stored connection.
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

		/// <summary>
		/// The OK button is also the CancelButton, so Escape closes the dialog with an OK result.
		/// The department and company tabs start hidden, so their lists first load through
		/// VisibleChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSave = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.ctlEmployee = new SelriVel.ctlSelectEmployee();
			this.dtpDeparting = new PrisaTia.ctlAxDateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.lblFMLA = new System.Windows.Forms.Label();
			this.ctlTotal = new PrivaFen.ctlEmployeeLeaveTotals();
			this.lblTab = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpFred = new System.Windows.Forms.TabPage();
			this.ctlLeaveEmployee = new PrivaFen.ctlLeaveEmployeeDetailRO();
			this.lblFred = new System.Windows.Forms.Label();
			this.tpDepartment = new System.Windows.Forms.TabPage();
			this.ctlLeaveDepartment = new PrivaFen.ctlLeaveDepartmentRO();
			this.lblDepartment = new System.Windows.Forms.Label();
			this.tpCompany = new System.Windows.Forms.TabPage();
			this.ctlLeaveCompany = new PrivaFen.ctlLeaveDepartmentRO();
			this.lblCompany = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpFred.SuspendLayout();
			this.tpDepartment.SuspendLayout();
			this.tpCompany.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point(568, 560);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 35;
			this.btnSave.Text = "&OK";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.button1,
																					this.label3,
																					this.ctlEmployee,
																					this.dtpDeparting,
																					this.label1});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(656, 80);
			this.groupBox1.TabIndex = 44;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Describe Requested Leave";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(232, 48);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 24);
			this.button1.TabIndex = 47;
			this.button1.Text = "Refresh...";
			this.button1.Click += new System.EventHandler(this.FilterChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 21);
			this.label3.TabIndex = 44;
			this.label3.Text = "Departing";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlEmployee
			// 
			this.ctlEmployee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlEmployee.Location = new System.Drawing.Point(120, 24);
			this.ctlEmployee.Name = "ctlEmployee";
			this.ctlEmployee.SelectedIndex = -1;
			this.ctlEmployee.SelectedInt = 0;
			this.ctlEmployee.SelectedValue = null;
			this.ctlEmployee.Size = new System.Drawing.Size(208, 21);
			this.ctlEmployee.TabIndex = 43;
			// 
			// dtpDeparting
			// 
			this.dtpDeparting.Checked = true;
			this.dtpDeparting.Date = new System.DateTime(2004, 7, 26, 10, 29, 51, 606);
			this.dtpDeparting.Location = new System.Drawing.Point(120, 48);
			this.dtpDeparting.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpDeparting.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpDeparting.Name = "dtpDeparting";
			this.dtpDeparting.ShowCheckbox = false;
			this.dtpDeparting.Size = new System.Drawing.Size(104, 20);
			this.dtpDeparting.TabIndex = 42;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 21);
			this.label1.TabIndex = 41;
			this.label1.Text = "Departing Employee";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFMLA
			// 
			this.lblFMLA.Location = new System.Drawing.Point(8, 240);
			this.lblFMLA.Name = "lblFMLA";
			this.lblFMLA.Size = new System.Drawing.Size(560, 16);
			this.lblFMLA.TabIndex = 71;
			this.lblFMLA.Text = "* This employee may be ineligible for FMLA because of company size or duration of " +
				"employment.";
			this.lblFMLA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTotal
			// 
			this.ctlTotal.AllowDelete = false;
			this.ctlTotal.AllowNew = false;
			this.ctlTotal.AllowSorting = true;
			this.ctlTotal.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlTotal.Caption = "Current Unused Leave and Current Leave Accrual";
			this.ctlTotal.ColumnHeadersVisible = true;
			this.ctlTotal.CurrentRow = null;
			this.ctlTotal.CurrentRowIndex = -1;
			this.ctlTotal.InterceptDeleteKey = null;
			this.ctlTotal.Location = new System.Drawing.Point(8, 112);
			this.ctlTotal.Name = "ctlTotal";
			this.ctlTotal.PermissionDenied = false;
			this.ctlTotal.ReadOnly = false;
			this.ctlTotal.RowHeaderBase = -1;
			this.ctlTotal.RowHeaderColumnIndex = 0;
			this.ctlTotal.RowHeaderRightAlign = false;
			this.ctlTotal.RowHeadersVisible = true;
			this.ctlTotal.RowHeaderWidth = 120;
			this.ctlTotal.Size = new System.Drawing.Size(656, 128);
			this.ctlTotal.TabIndex = 70;
			// 
			// lblTab
			// 
			this.lblTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTab.Location = new System.Drawing.Point(8, 272);
			this.lblTab.Name = "lblTab";
			this.lblTab.Size = new System.Drawing.Size(656, 24);
			this.lblTab.TabIndex = 69;
			this.lblTab.Text = "Leave Itemization for Fred, Department and Company";
			this.lblTab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpFred,
																					  this.tpDepartment,
																					  this.tpCompany});
			this.tabControl1.Location = new System.Drawing.Point(8, 296);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(656, 256);
			this.tabControl1.TabIndex = 68;
			// 
			// tpFred
			// 
			this.tpFred.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlLeaveEmployee,
																				 this.lblFred});
			this.tpFred.Location = new System.Drawing.Point(4, 22);
			this.tpFred.Name = "tpFred";
			this.tpFred.Size = new System.Drawing.Size(648, 230);
			this.tpFred.TabIndex = 0;
			this.tpFred.Text = "Fred";
			// 
			// ctlLeaveEmployee
			// 
			this.ctlLeaveEmployee.Location = new System.Drawing.Point(8, 24);
			this.ctlLeaveEmployee.Name = "ctlLeaveEmployee";
			this.ctlLeaveEmployee.Size = new System.Drawing.Size(632, 200);
			this.ctlLeaveEmployee.TabIndex = 43;
			// 
			// lblFred
			// 
			this.lblFred.Location = new System.Drawing.Point(8, 8);
			this.lblFred.Name = "lblFred";
			this.lblFred.Size = new System.Drawing.Size(608, 16);
			this.lblFred.TabIndex = 42;
			this.lblFred.Text = "Used \\ Scheduled Leave, x/x/x to x/x/x";
			// 
			// tpDepartment
			// 
			this.tpDepartment.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlLeaveDepartment,
																					   this.lblDepartment});
			this.tpDepartment.Location = new System.Drawing.Point(4, 22);
			this.tpDepartment.Name = "tpDepartment";
			this.tpDepartment.Size = new System.Drawing.Size(648, 230);
			this.tpDepartment.TabIndex = 1;
			this.tpDepartment.Text = "Department";
			this.tpDepartment.Visible = false;
			// 
			// ctlLeaveDepartment
			// 
			this.ctlLeaveDepartment.Location = new System.Drawing.Point(8, 24);
			this.ctlLeaveDepartment.Name = "ctlLeaveDepartment";
			this.ctlLeaveDepartment.Size = new System.Drawing.Size(632, 200);
			this.ctlLeaveDepartment.TabIndex = 43;
			this.ctlLeaveDepartment.VisibleChanged += new System.EventHandler(this.ctlLeaveDepartment_VisibleChanged);
			// 
			// lblDepartment
			// 
			this.lblDepartment.Location = new System.Drawing.Point(8, 8);
			this.lblDepartment.Name = "lblDepartment";
			this.lblDepartment.Size = new System.Drawing.Size(600, 16);
			this.lblDepartment.TabIndex = 42;
			this.lblDepartment.Text = "Used \\ Scheduled Leave, x/x/x to x/x/x";
			// 
			// tpCompany
			// 
			this.tpCompany.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlLeaveCompany,
																					this.lblCompany});
			this.tpCompany.Location = new System.Drawing.Point(4, 22);
			this.tpCompany.Name = "tpCompany";
			this.tpCompany.Size = new System.Drawing.Size(648, 230);
			this.tpCompany.TabIndex = 2;
			this.tpCompany.Text = "Company";
			this.tpCompany.Visible = false;
			// 
			// ctlLeaveCompany
			// 
			this.ctlLeaveCompany.Location = new System.Drawing.Point(8, 24);
			this.ctlLeaveCompany.Name = "ctlLeaveCompany";
			this.ctlLeaveCompany.Size = new System.Drawing.Size(632, 200);
			this.ctlLeaveCompany.TabIndex = 44;
			this.ctlLeaveCompany.VisibleChanged += new System.EventHandler(this.ctlLeaveCompany_VisibleChanged);
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new System.Drawing.Point(8, 8);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new System.Drawing.Size(608, 16);
			this.lblCompany.TabIndex = 42;
			this.lblCompany.Text = "Used \\ Scheduled Leave, x/x/x to x/x/x";
			// 
			// frmLeavePaidAvailable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnSave;
			this.ClientSize = new System.Drawing.Size(674, 592);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblFMLA,
																		  this.ctlTotal,
																		  this.lblTab,
																		  this.tabControl1,
																		  this.groupBox1,
																		  this.btnSave});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeavePaidAvailable";
			this.ShowInTaskbar = false;
			this.Text = "Available Leave";
			this.groupBox1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpFred.ResumeLayout(false);
			this.tpDepartment.ResumeLayout(false);
			this.tpCompany.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
