/*
 * Edits which leave accrual plans an employee is on, using either a single plan and period panel
 * or a grid of several dated rows. ShowDialog opens the shared connection only long enough to
 * check permission and load rows, then picks the view from the row count and shows the form
 * modally. The Advanced button copies data between the two views. Save hands one insert, update,
 * delete or grid save to a SaveAsync job on a worker thread and rethrows any error it caught.
 * After the dialog closes, any save or plan change requeries the leave sync.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using System.Data.SqlClient;
using System.Threading;

namespace PrivaFen
{
	/// <summary>
	/// Edit dialog for multiple accruals per employee, complete with advanced
	/// controls allowing the user to work with the dates directly.
	/// </summary>
	public class frmLeaveMultiple : Form
	{
		private System.Windows.Forms.Panel pnlSimple;
		private PrisaTia.ctlAxPeriod ctlPeriod;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
        private ctlMultiplePlanGrid ctlMultiple;
		/// <summary>
		/// Employee whose rows are loaded and saved; it is used for inserts from the single view.
		/// </summary>
		private int m_iEmployeeID;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnAdvanced;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnPlans;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Row shown in the single view. When it is null, no row exists yet, so Save inserts
		/// instead of updating.
		/// </summary>
		private NullableID m_oItemID = new NullableID();
		private SelriVel.ctlSelectLeavePlan ctlPlanID;
		/// <summary>
		/// Kept closed between operations; every user of it, including the worker thread, opens it
		/// and then closes it.
		/// </summary>
		private System.Data.SqlClient.SqlConnection m_oConnection;
		private QuaroTo.Global m_oGlobal;
		private bool m_fRefreshAllEmployees;
		private bool m_fRefreshEmployee;

		/// <summary>
		/// Constructs this form.
		/// </summary>
        public frmLeaveMultiple() 
		{
			InitializeComponent();
		}

        /// <summary>
        /// Shows the edit dialog for the specified leave accrual plans for this employee.
        /// </summary>
        /// <param name="owner">The form that will own this dialog.</param>
        /// <param name="global">The program's connection string and settings.</param>
        /// <param name="employeeID">The unique ID of the employee we're looking at.</param>
        public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int employeeID)
        {
            // The connection is opened only for the two lookups and closed again before the other
            // overload opens it once more.
            SqlConnection closedConnection = new SqlConnection(global.ConnectionString);
            m_oConnection = closedConnection;
            m_oConnection.Open();
            string fullName;
            DateTime seniorityStart;
            try
            {
                // Both lookups share one open connection, and the finally block closes it even if
                // a lookup throws.
                fullName = WellaRia.People.GetFullNameFromPersonID(closedConnection, employeeID);
                seniorityStart = WellaRia.Employees.GetSeniority(closedConnection, employeeID);
            }
            finally
            {
                m_oConnection.Close();
            }
            ShowDialog(owner, global, employeeID, seniorityStart, fullName);

        }


		/// <summary>
		/// Shows the edit dialog for the specified leave accrual plans for this employee.
		/// </summary>
		/// <param name="owner">The form that will own this dialog.</param>
        /// <param name="global">The program's connection string and settings.</param>
        /// <param name="employeeID">The unique ID of the employee we're looking at.</param>
        /// <param name="seniorityStart">The date this employee first started working with the company.</param>
        /// <param name="fullName">The first name and last name of this employee.</param>
        public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int employeeID, DateTime seniorityStart, string fullName) 
		{
			// The flags are reset on every show, so RefreshEmployee and RefreshAllEmployees
			// describe only this session.
			this.m_fRefreshAllEmployees = false;
			this.m_fRefreshEmployee = false;
			this.m_oGlobal = global;
			SqlConnection closedConnection = new SqlConnection(global.ConnectionString);
			this.m_oConnection = closedConnection;
			this.m_iEmployeeID = employeeID;

			int cRows = 0;
			ReadWriteEnum iPermission;
			EmployeeLeavePlanSelect oItem = null;
			EmployeeLeavePlanSelect[] aItems = null;

			m_oConnection.Open();
			try
			{
                // Permission is checked first; if it is Denied, nothing else is loaded and the
                // method returns before showing the form.
                iPermission = (ReadWriteEnum)Permissions.GetPermissionOnAttributeForCurrentUser(
					closedConnection, (int)PermissionAttributeRWEnum.EmployeeLeaveAccrual, employeeID);

				if (iPermission != ReadWriteEnum.Denied)
				{
					// SelectLast returns the last row and gives the total count in cRows. The full
					// list is fetched only when there are more rows than the simple view can hold.
					oItem = EmployeeLeavePlans.SelectLast(m_oConnection, employeeID, out cRows);
					if (cRows > 1) //no rows or 1 row is fine for the simple view
					{
						aItems = EmployeeLeavePlans.List(m_oConnection, employeeID);
					}

					// The grid and plan combo are loaded whatever the row count, so switching
					// views later already has the plan lists.
					this.ctlMultiple.InitWithOpenConnection(employeeID, m_oConnection);
					this.ctlPlanID.Requery(m_oConnection, "<None>");
				}
			}
			finally
			{
				m_oConnection.Close();
			}


			if (iPermission == ReadWriteEnum.Denied)
			{
				StandardMsgs.Inform(owner, 
					"You lack read permission on this employee's leave accrual.",
					"Permission Denied");
				return;
			}
			// The permission is tested as bit flags; without Create, both views and the view
			// toggle become read-only.
			if ((iPermission & ReadWriteEnum.Create) == 0) //if no create permission
			{
				pnlSimple.Enabled = false;
				ctlMultiple.SetPermission(ReadWriteCreateDeleteEnum.ReadOnly);
				btnAdvanced.Enabled = false;
			}


			// The row count picks the view. With 0 rows the single view is empty, starting at the
			// seniority date with no stop. With 1 row it is filled from that row and keeps its ID
			// for an update. With 2 or more rows the grid is used.
			switch(cRows) 
			{
				case 0:
					m_oItemID.IsNull = true;
					ctlPeriod.Start = new NullableDate(seniorityStart);
					ctlPeriod.Stop = new NullableDate();
					ChangeToSingle();
					break;
				case 1:
					m_oItemID.ID = ((EmployeeLeavePlanX)oItem).ItemID;
                    ctlPlanID.SelectedInt = oItem.PlanID;
					ctlPeriod.Start = new NullableDate(oItem.Start);
					ctlPeriod.Stop = oItem.Stop;
					ChangeToSingle();
					break;
				default:
					ctlMultiple.Requery(aItems);
					ChangeToMulti();
					break;
			}
		
			this.Text = "Leave Accrual for " + fullName;
			// The call is modal, so the requery below runs only after the form has closed.
			base.ShowDialog(owner);
			if (RefreshEmployee)
				global.Syncs.LeaveSync2.Requery(QuaroTo.RequeryLeaveReasonEnum.EmployeeLeavePlanChanged | QuaroTo.RequeryLeaveReasonEnum.OtherPeriodsEarnedChange);
		}

		/// <summary>
		/// True if the user changed only one employee.
		/// </summary>
		public bool RefreshEmployee
		{
			// A plan change also counts as an employee change, so the requery in ShowDialog runs
			// for either flag.
			get {return m_fRefreshEmployee || m_fRefreshAllEmployees;}
		}

		/// <summary>
		/// True if the user changed the plan to effect all employees.
		/// </summary>
		public bool RefreshAllEmployees
		{
			get {return m_fRefreshAllEmployees;}
		}

		/// <summary>
		/// Wired to the plan combo, the period and the grid's dirty event. btnSave.Enabled also
		/// serves as the unsaved-changes flag that the Closing handler reads.
		/// </summary>
		private void EnableSave(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Save clears btnSave.Enabled before Close raises Closing, so the prompt is passed
			// false; if Save throws, Close is not reached.
			Save();
			Close();
		}

		private void frmLeaveMultiple_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save writes the changes and lets the close go on, Cancel keeps the dialog open, and
			// any other result closes without saving.
			SaveChangesResult iResult = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			switch(iResult) 
			{
				case SaveChangesResult.Save:
					Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		private void ctlLeaveMultiple1_DirtyRaised(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void btnAdvanced_Click(object sender, System.EventArgs e)
		{
			// The button's text records which view is showing.
			if (btnAdvanced.Text == "Advanced >>") 
			{
				ChangeToMultiAndCopySingle();
				return;
			} 

			// Zero or one grid row fits in the single view without losing data, so only larger
			// counts are refused.
			switch(ctlMultiple.RowCount) 
			{
				case 0:
					ChangeToSingleAndCopyMulti();
					break;
				case 1:
					ChangeToSingleAndCopyMulti();
					break;
				default:
					StandardMsgs.Warn(this, 
						"Switching to a single plan would drop information. You cannot change this view if you have more than one plan.", 
						"Cannot Change View");
					break;
			} 
		}

		private void ChangeToMultiAndCopySingle() 
		{
			// With no plan selected, the grid starts empty. Otherwise one row is built from the
			// combo and period and linked to m_oItemID.
			if (this.ctlPlanID.SelectedID.IsNull)
			{
				ctlMultiple.Reset();
			}
			else
			{
                EmployeeLeavePlan oItem = new EmployeeLeavePlan(
                    this.ctlPlanID.SelectedInt, 
					ctlPeriod.Start.Date, ctlPeriod.Stop);
                ctlMultiple.Requery(oItem, m_oItemID);
			}
			ChangeToMulti();
		}

		private void ChangeToMulti() 
		{
			//reverse the visibility
			pnlSimple.Visible = false;
			ctlMultiple.Visible = true; 

			//change the text of the button
			btnAdvanced.Text = "<< Single";

            //make sure the plan button is available
            btnPlans.Visible = true;
            // The Plans button sits below the grid's delete area and is brought to the front
            // because it shares the form's surface with the other controls.
            btnPlans.Top = ctlMultiple.DeleteBottom + 16;
            btnPlans.Left = ctlMultiple.DeleteLeft + 8;
            btnPlans.BringToFront();

			//resize
			ResizeForm(ctlMultiple.Right, ctlMultiple.Bottom);
		}

		private void ChangeToSingleAndCopyMulti() 
		{
			// Commits any pending cell edit so RowCount and the first row include it.
			ctlMultiple.EndCurrentEdit();

			if (ctlMultiple.RowCount == 0) 
			{
				m_oItemID.IsNull = true;
				this.ctlPlanID.SelectedID = new NullableID(); //leave it up to the use to pick a new plan
			} 
			else 
			{
				EmployeeLeavePlan oData = ctlMultiple.GetItemFromFirstRow(m_oItemID);
				this.ctlPlanID.SelectedInt = oData.PlanID;
				ctlPeriod.Start = new NullableDate(oData.Start);
				ctlPeriod.Stop = oData.Stop;
			}
			ChangeToSingle();
		}

		private void ChangeToSingle() 
		{
			//reverse the visibility
			ctlMultiple.Visible = false;
			pnlSimple.Visible = true; 

			//change the text of the button
			btnAdvanced.Text = "Advanced >>";

            //turn off the plan button
            btnPlans.Visible = false;
            btnPlans.BringToFront();

			//resize
			ResizeForm(pnlSimple.Right, pnlSimple.Bottom);
		}

		/// <summary>
		/// Puts the button panel 8 pixels below the content and sizes the form around it. For
		/// example, the simple panel (right 328, bottom 64) gives Top 72, Width 328 and ClientSize
		/// 340 by 104.
		/// </summary>
		private void ResizeForm(int x, int y) 
		{
            pnlButtons.Width = x;
			pnlButtons.Top = y + 8;
			ClientSize = new Size(x + 12, pnlButtons.Bottom);
		}

		/// <summary>
		/// Only one action is chosen. If the grid is visible, the grid is saved. If a plan is
		/// selected, the row is inserted when m_oItemID is null and updated otherwise. If no plan
		/// is selected but a row exists, it is deleted. Otherwise nothing runs.
		/// </summary>
		private void Save() 
		{
			SaveAsync oSaveAsync = new SaveAsync(this.m_oConnection);
			ThreadStart oThreadMethod = null;
			if (this.ctlMultiple.Visible) 
			{
				oSaveAsync.fnSaveMultiple = new SqlTransactionDelegate(this.ctlMultiple.Save);
				oThreadMethod = new ThreadStart(oSaveAsync.SaveMultiple);

			} 
			else if (!ctlPlanID.SelectedID.IsNull) 
			{
				if (m_oItemID.IsNull) 
				{
					oSaveAsync.EmployeeID = this.m_iEmployeeID;
					oSaveAsync.Plan = new EmployeeLeavePlan();
                    oSaveAsync.Plan.PlanID = ctlPlanID.SelectedInt;
					// The start checkbox is hidden in the designer, so Start is expected to hold a
					// value here.
					oSaveAsync.Plan.Start = Convert.ToDateTime(ctlPeriod.Start.Value);
					oSaveAsync.Plan.Stop = ctlPeriod.Stop;
					oThreadMethod = new ThreadStart(oSaveAsync.Insert);
				} 
				else 
				{
                    oSaveAsync.ItemID = m_oItemID.ID;
					oSaveAsync.Plan = new EmployeeLeavePlan();
                    oSaveAsync.Plan.PlanID = ctlPlanID.SelectedInt;
					oSaveAsync.Plan.Start = Convert.ToDateTime(ctlPeriod.Start.Value);
					oSaveAsync.Plan.Stop = ctlPeriod.Stop;
					oThreadMethod = new ThreadStart(oSaveAsync.Update);
				}
			} 
			else if (!m_oItemID.IsNull) 
			{
                oSaveAsync.ItemID = m_oItemID.ID;
				oThreadMethod = new ThreadStart(oSaveAsync.Delete);
			}  
			



			if (oThreadMethod != null) 
			{
				Thread oThread = new Thread(oThreadMethod);
				oThread.Start();

				// Waits 750 ms first, so a quick save shows no busy dialog; a slower one gets a
				// busy dialog with no time limit while the thread runs.
				bool bFinished = oThread.Join(
					TimeSpan.FromMilliseconds(
						(double)(500 + 250)));

				if (!bFinished) 
				{
					PrisaTia.frmBusyMessage oBusy = new PrisaTia.frmBusyMessage();
					oBusy.ShowDialog(this, oThread, "Recalculating earned leave...", TimeSpan.MaxValue);
				}
				// Closes the shared connection if the worker left it in any state other than
				// closed.
				if (m_oConnection.State != ConnectionState.Closed)
					m_oConnection.Close();
				// An error caught on the worker is rethrown here on the UI thread, which skips
				// setting the refresh flag and disabling Save.
				if (oSaveAsync.e != null)
					throw oSaveAsync.e;
				m_fRefreshEmployee = true;
			}
			// Also runs when there was nothing to save, which clears the dirty state.
			btnSave.Enabled = false;
		}


		private void btnPlans_Click(object sender, System.EventArgs e)
		{
			frmLeavePlans dlg = new frmLeavePlans();
			dlg.ShowDialog(this, this.m_oGlobal);
			// Plan definitions can affect every employee, so a change reloads both plan lists and
			// flags the all-employee refresh.
			if (dlg.Added || dlg.Updated || dlg.Deleted) 
			{
				m_oConnection.Open();
				try 
				{
					ctlPlanID.Requery(m_oConnection, "<None>");
					ctlMultiple.RequeryPlans(m_oConnection);
				}
				finally 
				{
					m_oConnection.Close();
				}
				this.m_fRefreshAllEmployees = true;
			}
		}

		/// <summary>
		/// Make sure everything has been disposed.  Override to dispose of anything extra.
		/// </summary>
		/// <param name="disposing">True if disposing of
		/// all managed and unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Designer Generated Code
		/// <summary>
		/// This method is required for Windows Forms designer support -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlSimple = new System.Windows.Forms.Panel();
            this.ctlPlanID = new SelriVel.ctlSelectLeavePlan();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlPeriod = new PrisaTia.ctlAxPeriod();
            this.ctlMultiple = new PrivaFen.ctlMultiplePlanGrid();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPlans = new System.Windows.Forms.Button();
            this.pnlSimple.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSimple
            // 
            this.pnlSimple.Controls.Add(this.ctlPlanID);
            this.pnlSimple.Controls.Add(this.label2);
            this.pnlSimple.Controls.Add(this.label1);
            this.pnlSimple.Controls.Add(this.ctlPeriod);
            this.pnlSimple.Location = new System.Drawing.Point(8, 8);
            this.pnlSimple.Name = "pnlSimple";
            this.pnlSimple.Size = new System.Drawing.Size(320, 56);
            this.pnlSimple.TabIndex = 5;
            // 
            // ctlPlanID
            // 
            this.ctlPlanID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlPlanID.Location = new System.Drawing.Point(80, 0);
            this.ctlPlanID.Name = "ctlPlanID";
            this.ctlPlanID.SelectedIndex = -1;
            this.ctlPlanID.SelectedInt = 0;
            this.ctlPlanID.SelectedValue = null;
            this.ctlPlanID.Size = new System.Drawing.Size(240, 21);
            this.ctlPlanID.TabIndex = 11;
            this.ctlPlanID.SelectionChangeCommitted += new System.EventHandler(this.EnableSave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 21);
            this.label2.TabIndex = 10;
            this.label2.Text = "Effective";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 21);
            this.label1.TabIndex = 9;
            this.label1.Text = "Accrual Plan";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new System.Drawing.Point(80, 32);
            this.ctlPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.ShowCheckBoxStart = false;
            this.ctlPeriod.ShowCheckBoxStop = true;
            this.ctlPeriod.Size = new System.Drawing.Size(240, 24);
            this.ctlPeriod.TabIndex = 8;
            this.ctlPeriod.ToText = "to";
            this.ctlPeriod.ValueChanged += new System.EventHandler(this.EnableSave);
            // 
            // ctlMultiple
            // 
            this.ctlMultiple.AllowDelete = true;
            this.ctlMultiple.AllowNew = true;
            this.ctlMultiple.AllowSorting = false;
            this.ctlMultiple.AlternatingBackColor = System.Drawing.Color.Azure;
            this.ctlMultiple.Caption = "";
            this.ctlMultiple.ColumnHeadersVisible = true;
            this.ctlMultiple.CurrentRow = null;
            this.ctlMultiple.CurrentRowIndex = -1;
            this.ctlMultiple.InterceptDeleteKey = null;
            this.ctlMultiple.Location = new System.Drawing.Point(8, 8);
            this.ctlMultiple.Name = "ctlMultiple";
            this.ctlMultiple.PermissionDenied = false;
            this.ctlMultiple.ReadOnly = false;
            this.ctlMultiple.RowHeaderBase = -1;
            this.ctlMultiple.RowHeaderColumnIndex = -1;
            this.ctlMultiple.RowHeaderRightAlign = false;
            this.ctlMultiple.RowHeadersVisible = true;
            this.ctlMultiple.RowHeaderWidth = 35;
            this.ctlMultiple.Size = new System.Drawing.Size(536, 120);
            this.ctlMultiple.TabIndex = 7;
            this.ctlMultiple.DirtyRaised += new System.EventHandler(this.EnableSave);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnAdvanced);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Location = new System.Drawing.Point(0, 136);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(536, 32);
            this.pnlButtons.TabIndex = 8;
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Location = new System.Drawing.Point(8, 0);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Size = new System.Drawing.Size(96, 24);
            this.btnAdvanced.TabIndex = 9;
            this.btnAdvanced.Text = "Advanced >>";
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(336, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(440, 0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnPlans
            // 
            this.btnPlans.Location = new System.Drawing.Point(384, 192);
            this.btnPlans.Name = "btnPlans";
            this.btnPlans.Size = new System.Drawing.Size(96, 24);
            this.btnPlans.TabIndex = 12;
            this.btnPlans.Text = "Plans...";
            this.btnPlans.Click += new System.EventHandler(this.btnPlans_Click);
            // 
            // frmLeaveMultiple
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(554, 287);
            this.Controls.Add(this.btnPlans);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlSimple);
            this.Controls.Add(this.ctlMultiple);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLeaveMultiple";
            this.ShowInTaskbar = false;
            this.Text = "Leave Accrual Plans for x";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveMultiple_Closing);
            this.pnlSimple.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Holds the inputs for one save and any exception it caught. Each method opens and closes
		/// the connection itself and stores failures in e rather than throwing, since an exception
		/// on the worker thread would not reach Save.
		/// </summary>
		private class SaveAsync 
		{
			public SqlConnection m_oConnection;
			public Exception e;
			public int EmployeeID;
			public int ItemID;
			public EmployeeLeavePlan Plan;
			public SqlTransactionDelegate fnSaveMultiple;

			public SaveAsync(SqlConnection closedConnection) 
			{
				m_oConnection = closedConnection;
				e = null;
			}
			public void Delete() 
			{
				m_oConnection.Open();
				try 
				{
					// Uses ItemID only; EmployeeID and Plan are not needed for a delete.
					EmployeeLeavePlans.Delete(m_oConnection, (int)ItemID);
				}
				catch (Exception ex) 
				{
					e = ex;
				}
				finally
				{
					m_oConnection.Close();
				}
			}
			public void Insert() 
			{
				m_oConnection.Open();
				try 
				{
					// Uses Plan and EmployeeID; Save sets both before choosing this method.
					Plan.Insert(m_oConnection, this.EmployeeID);
				}
				catch (Exception ex) 
				{
					e = ex;
				}
				finally 
				{
					m_oConnection.Close();
				}
			}
			public void Update() 
			{
				m_oConnection.Open();
				try 
				{
					// Uses Plan and ItemID, which Save sets from m_oItemID.
					Plan.Update(m_oConnection, (int)ItemID);
				}
				catch (Exception ex) 
				{
					e = ex;
				}
				finally 
				{
					m_oConnection.Close();
				}
			}
			public void SaveMultiple() 
			{
				m_oConnection.Open();
				try 
				{
					// The grid save runs inside one transaction. It commits on success; on failure
					// a rollback is tried, any rollback error is ignored, and the original error
					// is rethrown to the outer catch, which stores it in e.
					SqlTransaction oTrans = m_oConnection.BeginTransaction(); 
					// Execute.
                    try
                    {
                        this.fnSaveMultiple(oTrans);
                        oTrans.Commit(); 
                    }
                    catch
                    {
                        try
                        {
                            // Attempt to roll back the transaction.
                            oTrans.Rollback();
                        }
                        catch
                        {
                            // Do nothing here; transaction is not active.
                        }
                        throw;
                    }
				}
				catch (Exception ex) 
				{
					e = ex;
				}
				finally 
				{
					m_oConnection.Close();
				}
			}
		} //end class
    } //end class
} //end namespace
