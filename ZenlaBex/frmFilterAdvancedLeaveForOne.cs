/*
 * Builds a leave report for one chosen employee, or for many employees picked by the inherited
 * filter, then opens it in a report viewer. ShowDialog fills the controls from saved user settings
 * and shows the form modally. OpenReport checks the choices and collects employee IDs. It then
 * runs QueryLeaveAsync.Load on a worker thread to add each employee's history and summary to the
 * report, and afterwards runs the report's own Run on a second thread. Each worker gets one second
 * before a busy dialog is shown, and errors caught on a worker are rethrown on the UI thread.
 * QueryLeaveAsync shares its progress, cancel and error state under lock(this).
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterAdvancedLeaveForOne : frmFilterAdvanced
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel2;
		private SelriVel.ctlSelectLeaveType ctlType;
		private System.Windows.Forms.CheckBox chkShowEarned;
		private ZenlaBex.ctlFilterList ctlFilterList1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkIncludeHistory;
		private System.Windows.Forms.CheckBox chkIncludeSummary;
		private System.Windows.Forms.LinkLabel lnkReportMany;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.CheckBox chkDays;
		private System.Windows.Forms.CheckBox chkIncludeDetail;
		private SelriVel.ctlSelectPerson ctlSelectPerson1;
		/// <summary>
		/// False means one employee chosen in ctlSelectPerson1; true means the inherited ctlFilter1
		/// criteria choose the employees. Only the link click toggles it, and the value lasts
		/// across later ShowDialog calls on the same instance.
		/// </summary>
		private bool m_fReportMany = false;

		public frmFilterAdvancedLeaveForOne()
		{
			InitializeComponent();
		}
		
		private void lnkReportMany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			m_fReportMany = ! m_fReportMany;
			ShowHideMany();
		}

		/// <summary>
		/// The person panel and the inherited filter controls are never visible together. The link
		/// names the mode a click would switch to: in many-employee mode it reads "...for one
		/// employee."
		/// </summary>
		private void ShowHideMany()
		{
			panel3.Visible = ! m_fReportMany;
			labelInclude0.Visible = m_fReportMany;
			ctlFilter1.Visible = m_fReportMany;
			string text = "Click here to run this report for ";
			if (m_fReportMany)
				text += "one employee.";
			else
				text += "many employees.";
			lnkReportMany.Text = text;
		}

		/// <summary>
		/// Supplies the saved leave type and show-earned settings as defaults. OpenReport writes
		/// these back only after it produces a non-empty report.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod, NullableInt personID)
		{
			chkDays.Checked = global.UserSettings.LeaveShowDaysInsteadOfHours;
			this.ShowDialog(
				owner, 
				global, 
				selectedPeriod, 
				personID, 
				global.UserSettings.LeaveHistoryFilterTypeOfLeave,
				global.UserSettings.LeaveHistoryFilterShowEarned);
		}

		public void ShowDialog(
			IWin32Window owner, 
			Global global, 
			SelectedPeriod selectedPeriod,
			NullableInt personID, 
			NullableInt typeID, 
			bool showEarned)
		{
			// A new criteria object is created on every open; ctlFilter1 edits it, and OpenReport
			// turns it into a batch in many-employee mode.
			m_oCriteria = new FilterCriteriaEmployees();
			m_oGlobal = global;

			ctlSelectPerson1.Init(global);
			// The connection is opened just for control setup and is disposed before the modal
			// dialog is shown.
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
                ctlFilter1.Init(m_oGlobal, m_oCriteria);
				ctlFilterList1.Init(m_oGlobal, selectedPeriod);
				ctlSelectPerson1.Requery(personID, SelectPersonOptionEnum.Default);
				ctlType.Requery(openConnection, typeID, SelectLeaveTypeOptionEnum.IncludePersonDefault);
			}
            
			chkShowEarned.Checked = showEarned;
			// Runs after the type list is requeried, so the earned checkbox matches the initially
			// selected type. ShowHideMany then applies the current mode.
			this.EnableDisableCheckbox();
			ShowHideMany();
			base.ShowDialog(owner);
		}

		private void EnableDisableCheckbox()
		{
			LeaveTypeX type = ctlType.SelectedType;
			// Because && short-circuits, the cast to LeaveType runs only when a type exists and
			// its TypeID is not int.MaxValue. The checkbox is enabled for TypeID int.MaxValue or
			// for a paid type, and disabled when nothing is selected.
			chkShowEarned.Enabled = (type != null && (type.TypeID == int.MaxValue || ((LeaveType)type).Paid));
		}

		/// <summary>
		/// Wired to selection changes of both the person and the type control. It only re-evaluates
		/// the earned checkbox.
		/// </summary>
		private void Check_btnPreview(object sender, System.EventArgs e)
		{
			this.EnableDisableCheckbox();
		}

		private void chkIncludeHistory_CheckedChanged(object sender, System.EventArgs e)
		{
			// Itemized detail exists only inside history, so turning history off also clears
			// detail. chkIncludeDetail is not inside panel2, so it stays enabled.
			this.panel2.Enabled = chkIncludeHistory.Checked;
			if (!chkIncludeHistory.Checked)
			{
				chkIncludeDetail.Checked = false;
			}
		}

		protected override void OpenReport()
		{
			bool canceled = false;
			// At least one section must be chosen. An employee is required only in single-employee
			// mode.
			if (! chkIncludeSummary.Checked && ! chkIncludeHistory.Checked)
			{
				StandardMsgs.Inform(this, "Please check \"Include leave summary\" or \"Include leave history\".", "Empty Report");
				return;
			}
			if (! m_fReportMany && this.ctlSelectPerson1.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select a person and try again.", "Select a Person");
				return;
			}
			bool showDays = this.chkDays.Checked;

			DateTime start;
			DateTime stop;
			// The period is read even when panel2 is disabled, so the range still applies to the
			// summary's as-of date.
			this.ctlFilterList1.GetPeriod(out start, out stop);
			string period = this.ctlFilterList1.GetPeriodText(true);

			bool authorizedDetail = true;

			// The days preference is saved before anything runs, so it persists even if the report
			// is canceled or empty.
			m_oGlobal.UserSettings.LeaveShowDaysInsteadOfHours = showDays;

			WelleFen.IntInt[] items;
			rptLeaveForEmployee rpt = new rptLeaveForEmployee();
			rpt.ShowDays = showDays;
			
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				rpt.ServerVersion = Company.GetServerVersion(openConnection);

				if (m_fReportMany)
				{
					// The criteria become a server-side batch, which is listed and deleted on the
					// same connection. Only X of each pair is used later.
					int batch = m_oCriteria.Batch(openConnection);
					items = Batches.ListAsIntInt(openConnection, batch, true);
					Batches.Delete(openConnection, batch);
				}
				else
				{
					// A single pair whose X holds the selected person gives both modes the same
					// IntInt[] shape.
					items = new IntInt[1] {new IntInt()};
					items[0].X = this.ctlSelectPerson1.SelectedID.ID;
				}
			}

			System.Windows.Forms.Application.DoEvents();
			// The IDs are stored boxed; Load unboxes each one with an (int) cast.
			ArrayList ids = new ArrayList();
			foreach (IntInt item in items)
			{
				ids.Add(item.X);
			}

			// Process the leave.
			QueryLeaveAsync async = new QueryLeaveAsync(m_oGlobal.ConnectionString, rpt, chkIncludeDetail.Checked, chkIncludeHistory.Checked, chkIncludeSummary.Checked, start, stop, period, chkShowEarned.Enabled && chkShowEarned.Checked, ctlType.SelectedType, ids);
			{
				// Join waits at most one second. If the thread has not stopped by then, the busy
				// dialog is shown with the worker as its progress source.
				Thread thread = new Thread(new ThreadStart(async.Load));
				thread.Start();
				thread.Join(System.TimeSpan.FromMilliseconds(1000));
				if (thread.ThreadState != ThreadState.Stopped)
				{
					using (frmBusy2 busy = new frmBusy2())
						busy.ShowDialog(this, async, thread, "Calculating leave...", "Calculating leave for ");
				}

				// The worker's exception becomes the inner exception, and its message is kept.
				if (async.Exception != null)
				{
					throw new System.ApplicationException(async.Exception.Message, async.Exception);
				}

				if (async.Cancel)
				{
					canceled = true;
				}
			}
			
			// Render
			System.Windows.Forms.Application.DoEvents();
			// Rendering follows the same one-second pattern and is skipped if loading was
			// canceled.
			if (! canceled)
			{
				Thread thread = new Thread(new ThreadStart(rpt.Run));
				thread.Start();
				thread.Join(System.TimeSpan.FromMilliseconds(1000));
				if (thread.ThreadState != ThreadState.Stopped)
				{
					using (frmBusy2 busy = new frmBusy2())
						busy.ShowDialog(this, rpt, thread, "Rendering report...", "Rendering page ");
				}

				if (rpt.Exception != null)
				{
					throw new System.ApplicationException(rpt.Exception.Message, rpt.Exception);
				}

				canceled = rpt.Cancel;
			}

			// AuthorizedDetail is written only by the worker, which has finished by this point.
			authorizedDetail = async.AuthorizedDetail;
			if (canceled)
				return;
			if (! rpt.IsEmpty)
			{
				// The MDI parent is taken from Owner before Close, and the viewer is shown only
				// after this dialog is closed.
				Form form = WindowUtilities.GetMDIParent(this.Owner);
				frmReportViewer frm = new frmReportViewer();
				this.Close();
				frm.Show(form, m_oGlobal, rpt);
				if (! authorizedDetail)
					StandardMsgs.Warn("You lack read permission on some employee leave.", "Incomplete Report");
				// The earned preference is saved only when the checkbox was enabled. The type is
				// always saved, built from IsAllSelected and TypeID.
				if (chkShowEarned.Enabled)
				{
					m_oGlobal.UserSettings.LeaveHistoryFilterShowEarned = chkShowEarned.Checked;
				}
				m_oGlobal.UserSettings.LeaveHistoryFilterTypeOfLeave = new NullableInt(ctlType.IsAllSelected(), ctlType.TypeID);
			}
			else
			{
				// An empty result is reported differently when permission was missing for some
				// employee.
				if (authorizedDetail)
					StandardMsgs.Inform("Nothing met your criteria.", "Empty Report");
				else
					StandardMsgs.Inform("You lack read permission on employee leave.", "Empty Report");
			}
		}

		/// <summary>
		/// Also moves the inherited buttons and filter. The history and summary boxes are checked
		/// before the CheckedChanged handler is attached, so the handler does not run during setup.
		/// </summary>
		private void InitializeComponent()
		{
			this.lnkReportMany = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlSelectPerson1 = new SelriVel.ctlSelectPerson();
			this.panel2 = new System.Windows.Forms.Panel();
			this.ctlType = new SelriVel.ctlSelectLeaveType();
			this.chkShowEarned = new System.Windows.Forms.CheckBox();
			this.ctlFilterList1 = new ZenlaBex.ctlFilterList();
			this.label1 = new System.Windows.Forms.Label();
			this.chkIncludeHistory = new System.Windows.Forms.CheckBox();
			this.chkIncludeSummary = new System.Windows.Forms.CheckBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.chkDays = new System.Windows.Forms.CheckBox();
			this.chkIncludeDetail = new System.Windows.Forms.CheckBox();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(312, 320);
			this.btnCancel.TabIndex = 105;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(208, 320);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(264, 24);
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// lnkReportMany
			// 
			this.lnkReportMany.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
			this.lnkReportMany.Name = "lnkReportMany";
			this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
			this.lnkReportMany.TabIndex = 16;
			this.lnkReportMany.TabStop = true;
			this.lnkReportMany.Text = "Click here to run this report for many employees.";
			this.lnkReportMany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkReportMany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
			// 
			// label2
			// 
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 21);
			this.label2.TabIndex = 7;
			this.label2.Text = "Employee";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlSelectPerson1
			// 
			this.ctlSelectPerson1.Location = new System.Drawing.Point(56, 0);
			this.ctlSelectPerson1.Name = "ctlSelectPerson1";
			this.ctlSelectPerson1.Size = new System.Drawing.Size(208, 21);
			this.ctlSelectPerson1.TabIndex = 8;
			this.ctlSelectPerson1.SelectionChangeCommitted += new System.EventHandler(this.Check_btnPreview);
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlType,
																				 this.chkShowEarned,
																				 this.ctlFilterList1,
																				 this.label1});
			this.panel2.Location = new System.Drawing.Point(8, 144);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(400, 168);
			this.panel2.TabIndex = 15;
			// 
			// ctlType
			// 
			this.ctlType.Location = new System.Drawing.Point(56, 0);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(176, 21);
			this.ctlType.TabIndex = 60;
			this.ctlType.SelectionChangeCommitted += new System.EventHandler(this.Check_btnPreview);
			// 
			// chkShowEarned
			// 
			this.chkShowEarned.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkShowEarned.Location = new System.Drawing.Point(240, 0);
			this.chkShowEarned.Name = "chkShowEarned";
			this.chkShowEarned.Size = new System.Drawing.Size(160, 24);
			this.chkShowEarned.TabIndex = 70;
			this.chkShowEarned.Text = "List earned and denied leave";
			// 
			// ctlFilterList1
			// 
			this.ctlFilterList1.LabelAll = "List leave for all dates";
			this.ctlFilterList1.LabelPayroll = "List leave for payroll including";
			this.ctlFilterList1.LabelPeriod = "List leave for";
			this.ctlFilterList1.LabelRange = "List leave between";
			this.ctlFilterList1.Location = new System.Drawing.Point(0, 40);
			this.ctlFilterList1.Name = "ctlFilterList1";
			this.ctlFilterList1.Size = new System.Drawing.Size(400, 128);
			this.ctlFilterList1.TabIndex = 80;
			this.ctlFilterList1.Title = "List leave between...";
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 50;
			this.label1.Text = "List Type";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			chkIncludeHistory.Checked = true;
			chkIncludeHistory.CheckState = System.Windows.Forms.CheckState.Checked;
			// 
			// chkIncludeHistory
			// 
			this.chkIncludeHistory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkIncludeHistory.Location = new System.Drawing.Point(8, 88);
			this.chkIncludeHistory.Name = "chkIncludeHistory";
			this.chkIncludeHistory.Size = new System.Drawing.Size(248, 24);
			this.chkIncludeHistory.TabIndex = 40;
			this.chkIncludeHistory.Text = "Itemize leaves of absence";
			this.chkIncludeHistory.CheckedChanged += new System.EventHandler(this.chkIncludeHistory_CheckedChanged);
			chkIncludeSummary.Checked = true;
			chkIncludeSummary.CheckState = System.Windows.Forms.CheckState.Checked;
			// 
			// chkIncludeSummary
			// 
			this.chkIncludeSummary.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkIncludeSummary.Location = new System.Drawing.Point(8, 64);
			this.chkIncludeSummary.Name = "chkIncludeSummary";
			this.chkIncludeSummary.Size = new System.Drawing.Size(152, 24);
			this.chkIncludeSummary.TabIndex = 30;
			this.chkIncludeSummary.Text = "Include leave summary";
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlSelectPerson1,
																				 this.label2});
			this.panel3.Location = new System.Drawing.Point(8, 8);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(400, 24);
			this.panel3.TabIndex = 5;
			// 
			// chkDays
			// 
			this.chkDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDays.Location = new System.Drawing.Point(8, 320);
			this.chkDays.Name = "chkDays";
			this.chkDays.Size = new System.Drawing.Size(192, 24);
			this.chkDays.TabIndex = 99;
			this.chkDays.Text = "Show time in days instead of hours";
			// 
			// chkIncludeDetail
			// 
			this.chkIncludeDetail.Checked = true;
			this.chkIncludeDetail.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIncludeDetail.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkIncludeDetail.Location = new System.Drawing.Point(8, 112);
			this.chkIncludeDetail.Name = "chkIncludeDetail";
			this.chkIncludeDetail.Size = new System.Drawing.Size(248, 24);
			this.chkIncludeDetail.TabIndex = 41;
			this.chkIncludeDetail.Text = "Itemize detail in each leave of absence";
			// 
			// frmFilterAdvancedLeaveForOne
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(418, 352);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkIncludeDetail,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.chkDays,
																		  this.panel2,
																		  this.chkIncludeHistory,
																		  this.chkIncludeSummary,
																		  this.lnkReportMany,
																		  this.panel3});
			this.Name = "frmFilterAdvancedLeaveForOne";
			this.Text = "Leave Itemization and Summary";
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Loads leave data for each employee ID into the report on a worker thread. The busy
        /// dialog reads its progress and sets Cancel through WelleFen.IAsyncProgress.
        /// </summary>
        private class QueryLeaveAsync : WelleFen.IAsyncProgress
        {
            private string m_tConnectionString;
            private bool m_fCancel;
            private bool m_fIncludeDetail;
            private bool m_fIncludeHistory;
            private bool m_fIncludeSummary;
            private string m_tPeriod;
            private bool m_fShowEarned;
            private LeaveTypeX m_oType;
            private rptLeaveForEmployee m_oReport;
            private DateTime m_dtStart;
            private DateTime m_dtStop;
            private ArrayList m_oEmployees;

            /// <summary>
            /// Set by Load's catch block on the worker thread and read by OpenReport on the UI
            /// thread.
            /// </summary>
            public System.Exception Exception
            {
                get
                {
                    lock (this)
                    {
                        return m_oException;
                    }
                }
                set
                {
                    lock (this)
                    {
                        m_oException = value;
                    }
                }
            }

            private string m_tCurrentText = "";
            private int m_iProgress = 0;
            private int m_iTotal = 0;
            /// <summary>
            /// A plain field, not locked. Once any employee lacks authorization it stays false, and
            /// OpenReport reads it after the thread has finished.
            /// </summary>
            public bool AuthorizedDetail = true;
            private System.Exception m_oException = null;

            /// <summary>
            /// Both values are read under one lock, so the employee name always matches the count.
            /// </summary>
            public void GetCurrent(out string text, out int progress)
            {
                lock(this)
                {
                    progress = m_iProgress;
                    text = m_tCurrentText;
                }
            }

            public int Total
            {
                get
                {
                    lock(this)
                    {
                        return m_iTotal;
                    }
                }
                set 
                {
                    lock(this)
                    {
                        m_iTotal = value;
                    }
                }
            }

            public bool Cancel
            {
                get
                {
                    lock(this)
                    {
                        return m_fCancel;
                    }
                }
                set
                {
                    lock(this)
                    {
                        m_fCancel = value;
                    }
                }
            }

            public QueryLeaveAsync(
                string connectionString, 
                rptLeaveForEmployee rpt, 
                bool includeDetail,
                bool includeHistory,
                bool includeSummary,
                DateTime start, 
                DateTime stop, 
                string period, 
                bool showEarned, 
                LeaveTypeX type, 
                ArrayList employees)
            {
                m_tConnectionString = connectionString;
                m_oReport = rpt;
                m_dtStart = start;
                m_dtStop = stop;
                m_oEmployees = employees;
                m_oType = type;
                m_fShowEarned = showEarned;
                m_tPeriod = period;
                m_fIncludeHistory = includeHistory;
                m_fIncludeSummary = includeSummary;
                m_fIncludeDetail = includeDetail;

                // With three employees, Total is 3 and m_iProgress rises 1, 2, 3 as each employee
                // is added.
                Total = m_oEmployees.Count;
            }

            public void Load()
            {
                try
                {
                    using (System.Data.SqlClient.SqlConnection openConnection = WelleFen.Data.OpenConnection(m_tConnectionString))
                    {
                        // Maps TypeID to its abbreviation, filled only when detail is requested;
                        // otherwise an empty table is passed to the report. A duplicate TypeID
                        // would make Add throw, and that exception ends up in Exception.
                        Hashtable typesHash = new Hashtable();
                        if (m_fIncludeDetail)
                        {
                            LeaveTypeSelect[] typesArray = LeaveTypes.List(openConnection);
                            foreach (LeaveTypeX type in typesArray)
                            {
                                typesHash.Add(type.TypeID, ((LeaveType)type).Abbreviation);
                            }
                        }

                        // Cancel is checked only after an employee is fully added, so the current
                        // employee always finishes before the loop stops.
                        foreach (object o in m_oEmployees)
                        {
                            int employeeID = (int)o;
                            string fullName;
                            bool hasAuthorization = AddEmployee(openConnection, typesHash, employeeID, out fullName);
                            if (! hasAuthorization)
                                AuthorizedDetail = false;
                            if (Cancel)
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Exception = e;
                }
            }

            private bool AddEmployee(System.Data.SqlClient.SqlConnection openConnection, Hashtable typesHash, int employeeID, out string fullName)
            {
                // Only ListAsTable can clear this flag, so skipping history counts as authorized.
                bool hasAuthorization = true;
                DataTable detail = null;
                DataTable summary = null;

                Hashtable itemized = new Hashtable();
                if (m_fIncludeHistory)
                {              
                    // A single-employee batch is created, used for the listing, and deleted right
                    // after.
                    int batch = WellaRia.FilterCriteriaEmployees.Employee(employeeID).Batch(openConnection);
                    detail = EmployeeLeaves.ListAsTable(openConnection, batch, LeaveFilter.LeaveBetween(m_dtStart, m_dtStop, false, m_fShowEarned, true, m_fShowEarned, m_oReport.ShowDays, m_oType.TypeID), out hasAuthorization);
                    Batches.Delete(openConnection, batch);

                    if (m_fIncludeDetail)
                    {
                        DataColumn pkColumn = detail.Columns["ID"];
                        DataColumn attributesColumn = detail.Columns["Attributes"];
                        foreach (DataRow row in detail.Rows)
                        {
                            int id = (int)row[pkColumn];
                            EmployeeAbsenceAttributes attributes = (EmployeeAbsenceAttributes)row[attributesColumn];
                            // Only absences whose attributes include the UsedLeave flag get an
                            // item table, keyed by the absence row ID.
                            if ((EmployeeAbsenceAttributes.UsedLeave & attributes) > 0)
                            {
                                itemized[id] = UsedLeaveItems.ListAsTable(openConnection, id, m_dtStart, m_dtStop, true);
                            }
                        }
                    }
                }
                DateTime asOf;
                // An open-ended range uses today as the as-of date; otherwise the stop date is
                // used.
                if (m_dtStop < System.DateTime.MaxValue)
                    asOf = m_dtStop;
                else
                    asOf = System.DateTime.Today;
                if (m_fIncludeSummary)
                {
                    using (IDataReader reader = EmployeeLeaves.SummarizeAccruedLeaveForEmployeeAsReader(openConnection, employeeID, asOf, TriState.Null, int.MaxValue, m_oReport.ShowDays, false))
                    {
                        summary = WelleFen.Data.ConvertDataReaderToDataTable(reader);
                    }
                }

                fullName = People.GetFullNameFromPersonID(openConnection, employeeID);

                // Progress is updated after the data is fetched and before the report is changed.
                lock(this)
                {
                    m_iProgress++;
                    m_tCurrentText = fullName;
                }

                string caption = "";
                string csr = "";
                string totalCaption = "";
                string title = "Leave Summary for " + fullName + " as of " + asOf.ToString(WelleFen.NullableDate.GetShortDateYYFormatString());

                // Captions are set only when history rows exist; otherwise empty strings go to the
                // report.
                if (detail != null && detail.Rows.Count > 0)
                {
                    string type = m_oType.IsAllSelected() ? "Leave" : ((LeaveType)m_oType).Type;
                    caption = type + " History for " + fullName;

                    // A full date range gives a caption like "All Used Leave", or "All Leave" when
                    // earned leave is shown. A narrower range uses the period text instead, e.g.
                    // "Total used leave, " followed by that text.
                    if (m_dtStart == DateTime.MinValue && m_dtStop == DateTime.MaxValue)
                    {
                        if (! m_fShowEarned)
                            csr = "All Used " + type;
                        else
                            csr = "All " + type;
                        totalCaption = "Total used leave";
                    }
                    else
                    {
                        totalCaption = "Total used leave";
                        if (m_tPeriod.Length > 0)
                            totalCaption += ", " + m_tPeriod;
                        csr = m_tPeriod;
                    }
                }

                // Called from the worker thread. The report is not run until Load has finished.
                m_oReport.AddEmployee(detail, itemized, typesHash, caption, csr, totalCaption, summary, title, m_dtStart, m_dtStop);

                return hasAuthorization;
            }

        }
	}
}
