/*
 * Windows Forms MDI child for editing timecard entries together with leave adjustments and leave
 * detail, in three modes: a single-employee date range, a one in/out mode with its own filter bar,
 * and a wizard mode that opens on an intro panel. The static Show and ShowInOut methods reuse a
 * matching form among the MDI children or create one, offer to save pending edits, then call
 * Requery or Init. Requery loads time rows on a worker thread while the UI waits briefly, binds
 * the leave grids and the time grid, and sizes the splitters. Save writes the leave grid and the
 * active time grid in one SQL transaction. The close and save-request prompts use btnSave.Enabled
 * as their dirty flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Threading;
using PrisaTia;
using WelleFen;
using QuaroTo;
using WellaRia;
namespace ZaldeZo {
	public class frmLeaveBatch : PrisaTia.FormDPI {
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel pnlInfo;
		private System.Windows.Forms.Panel pnlTime;
		private System.Windows.Forms.Panel pnlLeave;
		private System.Windows.Forms.Panel pnlIntro;
		private System.Windows.Forms.Button btnNext;
		private ctlTimeMode ctlIntro;
		/// <summary>
		/// Set by InitControls; Requery checks it so the grids' Init calls run only once per form.
		/// </summary>
		private bool m_fInitialized = false;
		private System.Windows.Forms.Button btnCancel2;
		/// <summary>
		/// Stays false until Requery or the filter bar's requery runs, so a form closed from the
		/// intro panel neither prompts to save nor stores splitter positions.
		/// </summary>
		private bool m_fSaveForm;
		private QuaroTo.Global m_oGlobal;
		private ctlTimeMultiple ctlTime;
		/// <summary>
		/// Set only by ShowInOut; both Show overloads skip forms with this flag and ShowInOut
		/// reuses only forms with it, so each kind is reused separately.
		/// </summary>
		private bool m_fInOutMode = false;
		/// <summary>
		/// Kept by Init so timer1_Tick knows which grid's BulkInsert to run.
		/// </summary>
		private LeaveBatchFormInitEnum m_iInitOption;
		private ctlLeaveBatch ctlLeave;
		private System.Windows.Forms.Panel pnlXLeave;
		private ctlLeaveDetail ctlDetail;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Timer timer1;
		private ctlTimeInOut ctlTimeInOut1;
		private ctlLeaveBatchFilter ctlLeaveBatchFilter1;
		/// <summary>
		/// Counter used by ctlLeaveBatchFilter1_Requery to drop all but the latest of rapidly
		/// repeated requery events.
		/// </summary>
		private int m_iRequeryInterval = 0;
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		public frmLeaveBatch() {
			InitializeComponent();
		}

		#region General Use
		/// <summary>
		/// Reuses the first open form that is not in in/out mode. If the user cancels the save
		/// prompt it returns without requerying. The time filter and both leave filters share the
		/// same start and stop, and Requery is told to leave 32 pixels at the top.
		/// </summary>
		public static void Show(Form mdiParent, QuaroTo.Global global, int employeeID, DateTime start, DateTime stop) {
			frmLeaveBatch f = null;
			foreach(Form f2 in mdiParent.MdiChildren) {
				if(f2 is frmLeaveBatch) {
					if(((frmLeaveBatch) f2).m_fInOutMode)
						continue;
					f = (frmLeaveBatch) f2;
					f.BringToFront();
					f.Focus();
					break;
				}
			}
			
			if(f == null) {
				f = new frmLeaveBatch();
				f.MdiParent = mdiParent;
				f.m_oGlobal = global;
			}
			else {
				// Only a reused form can be dirty, so a newly created form skips the prompt.
				if(f.Dirty) {
					WelleFen.SaveChangesResult res = StandardMsgs.SaveChanges(mdiParent, f.Dirty, "The time entry window contains changes. Do you want to save these changes before editing an employee's time? If you click NO then your changes will be lost.", "Save Changes?");
					if(res == WelleFen.SaveChangesResult.Cancel)
						return;
					if(res == WelleFen.SaveChangesResult.Yes)
						f.Save();
				}
			}

			EmployeeTimeFilter oFilter = new EmployeeTimeFilter(start, stop);
			oFilter.Employees = FilterCriteriaEmployees.Employee(employeeID);

			LeaveFilter leaveFilter = LeaveFilter.GetELEarnedManual();
			leaveFilter.Start = start;
			leaveFilter.Stop = stop;

			LeaveFilter leaveFilter2 = LeaveFilter.GetUsedLeave(false);
			leaveFilter2.Start = start;
			leaveFilter2.Stop = stop;

			f.SuspendLayout();
			try {
				if(!f.Visible)
					f.Show();
				// Restored to Normal first so the size applied by Requery and the Top set next
				// take visible effect.
				if(f.WindowState == FormWindowState.Maximized)
					f.WindowState = FormWindowState.Normal;
				f.Requery(oFilter, leaveFilter, leaveFilter2, 32);
				f.Top = 32;
			}
			finally {
				f.ResumeLayout();
			}
			ScrollbarHack(f);
		}

		/// <summary>
		/// Grows the client area by one pixel and shrinks it back, refreshing after each step, so
		/// the scroll bars are recalculated; any exception is swallowed so this never stops the
		/// caller.
		/// </summary>
		private static void ScrollbarHack(System.Windows.Forms.Form form) {
			try {
				// This should not be necessary if the scrollbars work properly. Whatever.
				form.ClientSize = new Size(form.ClientSize.Width + 1, form.ClientSize.Height + 1);
				form.Refresh();
				form.ClientSize = new Size(form.ClientSize.Width - 1, form.ClientSize.Height - 1);
				form.Refresh();
			} catch {
				// Do nothing. Just trying to resize the scrollbars again, because they were in a hung state.
			}
		}
		#endregion

		#region One In/Out mode
		public bool ShowingInOut {
			get {
				return m_fInOutMode;
			}
		}

		/// <summary>
		/// A new form is configured for in/out entry: ctlTimeInOut1 and the filter bar replace
		/// ctlTime, the intro panel is skipped, and the leave grids stay disabled until the filter
		/// bar raises Requery. Requery itself is not called here, so m_fSaveForm stays false until
		/// then.
		/// </summary>
		public static frmLeaveBatch ShowInOut(Form mdiParent, QuaroTo.Global global) {
			frmLeaveBatch f = null;
			foreach(Form f2 in mdiParent.MdiChildren) {
				if(f2 is frmLeaveBatch) {
					frmLeaveBatch f3 = (frmLeaveBatch)f2;
					if(!f3.m_fInOutMode)
						continue;
					f = f3;
					f.BringToFront();
					f.Focus();
					break;
				}
			}
			
			if(f == null) {
				f = new frmLeaveBatch();
				f.MdiParent = mdiParent;
				f.m_oGlobal = global;

				f.m_fInOutMode = true;
				f.ctlTime.Visible = false;
				f.ctlTimeInOut1.Visible = true;
				f.ctlTimeInOut1.Init(global);
				f.ctlLeaveBatchFilter1.Visible = true;
				f.ctlLeaveBatchFilter1.Init(global);
				f.pnlIntro.Visible = false;
				f.InitControls();
				f.ctlDetail.Enabled = false;
				f.ctlLeave.Enabled = false;
				// When ctlLeave refreshes, the detail grid and the in/out time grid are requeried
				// for the same employee and dates.
				f.ctlLeave.RefreshedList += new EventHandler(f.RefreshLeaveAndTime);
			}

			f.SuspendLayout();
			try {
				// Position and size are set only the first time the form is shown; a reused
				// visible form keeps its layout.
				if(!f.Visible) {
					f.Top = 0;
					f.WindowState = FormWindowState.Normal;
					f.Show();
					WelleFen.WindowUtilities.FillMDIParent(f, 0, 0);
					f.MinimumSize = new Size(600, 360);
				}
			}
			finally {
				f.ResumeLayout();
			}
			ScrollbarHack(f);
			return f;
		}
		#endregion
		
		#region New mode
		/// <summary>
		/// Unlike the employee overload, the global object is assigned inside Init, so a reused
		/// form also gets it.
		/// </summary>
		public static void Show(Form mdiParent, QuaroTo.Global global, LeaveBatchFormInitEnum initOption) {
			frmLeaveBatch f = null;
			foreach(Form f2 in mdiParent.MdiChildren) {
				if(f2 is frmLeaveBatch) {
					frmLeaveBatch f3 = (frmLeaveBatch)f2;
					if(f3.m_fInOutMode)
						continue;
					f = f3;
					f.BringToFront();
					f.Focus();
					break;
				}
			}
			
			if(f == null) {
				f = new frmLeaveBatch();
				f.MdiParent = mdiParent;
			}
			else if(f.Dirty) {
				WelleFen.SaveChangesResult res = StandardMsgs.SaveChanges(mdiParent, f.Dirty, "The time entry window contains changes. Do you want to save these changes? If you click NO then your changes will be lost.", "Save Changes?");
				if(res == WelleFen.SaveChangesResult.Cancel)
					return;
				if(res == WelleFen.SaveChangesResult.Yes)
					f.Save();
			}

			f.SuspendLayout();
			try {
				if(!f.Visible)
					f.Show();
				if(f.WindowState == FormWindowState.Maximized)
					f.WindowState = FormWindowState.Normal;
				f.Init(global, initOption);
			}
			finally {
				f.ResumeLayout();
			}
			ScrollbarHack(f);
		}

		/// <summary>
		/// CreditEarnedLeave and CreditHoliday go past the intro at once and start timer1, whose
		/// tick runs the bulk insert. All other options shrink the form to the intro panel and
		/// disable maximize; EditToday and EditYesterday also preset the date in ctlIntro.
		/// </summary>
		internal void Init(QuaroTo.Global global, LeaveBatchFormInitEnum initOption) {
			pnlIntro.Visible = true;
			m_oGlobal = global;
			ctlIntro.Init(global);
			m_iInitOption = initOption;

			switch(initOption) {
				case LeaveBatchFormInitEnum.CreditEarnedLeave:
					ClickedNext();
					timer1.Enabled = true;
					break;
				case LeaveBatchFormInitEnum.CreditHoliday:
					ClickedNext();
					timer1.Enabled = true;
					break;
				case LeaveBatchFormInitEnum.EditToday:
					MaximizeBox = false;
					ClientSize = new Size(this.pnlIntro.Width, this.pnlIntro.Height);
					ctlIntro.EditEntriesDated(System.DateTime.Today);
					break;
				case LeaveBatchFormInitEnum.EditYesterday:
					MaximizeBox = false;
					ClientSize = new Size(this.pnlIntro.Width, this.pnlIntro.Height);
					ctlIntro.EditEntriesDated(System.DateTime.Today.AddDays(-1));
					break;

				default:
					MaximizeBox = false;
					ClientSize = new Size(pnlIntro.Width, pnlIntro.Height);
					break;
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e) {
			// Disabled first so the tick runs only once per Init call.
			timer1.Enabled = false;
			ClickedNext();
			switch(m_iInitOption) {
				case LeaveBatchFormInitEnum.CreditHoliday:
					ctlTime.BulkInsert();
					break;
				case LeaveBatchFormInitEnum.CreditEarnedLeave:
					ctlLeave.BulkInsert();
					break;
			}
		}
		#endregion

		#region Handling old style Time entry
		private void ctlDetail_RefreshedList(object sender, System.EventArgs e) {
			// This is necessary because the first time we refresh, it is filtered by the employees that we show in ctlLeave.
			// But it is possible that, in the course of editing, we might have created a leave that is for an employee
			// that would otherwise not show up in ctlLeave's default query.

			// This second query ensures that we DO show all cash outs that may have been made in the course of saving the data
			// plus showing the exact same set of employees that we did in the beginning
			using(SqlConnection cn = m_oGlobal.OpenConnection()) {
				ctlDetail.EmployeesFilter = FilterCriteriaEmployees.All;
				ctlDetail.LeaveFilter.AllUsedAfterLeaveID = UsedLeaves.GetLastUsedLeaveID(cn);
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e) {
			ClickedNext();
		}

		/// <summary>
		/// Builds all three filters from the intro control and requeries with no top offset.
		/// Requery only requeries ctlLeave when the earned-leave filter is non-null, so
		/// ctlLeave.Bind is called here when it is null.
		/// </summary>
		private void ClickedNext() {
			WellaRia.EmployeeTimeFilter oFilter;
			LeaveFilter leaveFilter;
			LeaveFilter leaveFilter2;
			oFilter = ctlIntro.GetTimeFilter();
			leaveFilter = ctlIntro.GetLeaveFilter();
			leaveFilter2 = ctlIntro.GetLeaveFilter2();
			Requery(oFilter, leaveFilter, leaveFilter2, 0);

			if(leaveFilter == null) {
				ctlLeave.Bind();
			}
		}

		private void InitControls() {
			// The same options go to ctlLeave and ctlTime; the department column is added only
			// when the form is not modal.
			SelectPersonOptionEnum options = SelectPersonOptionEnum.All | SelectPersonOptionEnum.ShowCostCenter;
			if(!this.Modal)
				options |= SelectPersonOptionEnum.ShowDepartment;
			ctlLeave.Init(m_oGlobal, options);

			ctlDetail.Init(m_oGlobal, true);

			ctlTime.Init(m_oGlobal, options, NullableInt.Null);
			m_fInitialized = true;
		}

		/// <summary>
		/// The three null checks throw before any work is done. The line variable records progress,
		/// so any failure is rethrown with it appended, for example a failure in ctlTime.SetSchema
		/// ends with "(line=30)."
		/// </summary>
		private void Requery(EmployeeTimeFilter oTimeFilter, LeaveFilter oLeaveFilter, LeaveFilter oLeaveFilter2, int yOffset) {
			if(m_oGlobal == null)
				throw new System.ApplicationException("m_oGlobal is null");
			if(m_oGlobal.UserSettings == null)
				throw new System.ApplicationException("m_oGlobal.UserSettings is null");
			if(m_oGlobal.UserSettings.DefaultTimeSchemaID == null)
				throw new System.ApplicationException("m_oGlobal.UserSettings.DefaultTimeSchemaID is null");

			int line = 0;
			try {
				if(!m_fInitialized)
					InitControls();
				
				line = 1;
				int iSchemaID;

				line = 4;
				EmployeeTimeSelect[] rows = new EmployeeTimeSelect[0];
				line = 6;
				line = 7;
				using(SqlConnection cn = m_oGlobal.OpenConnection()) {
					// Schema choice: the employee's own timecard schema when the filter names one
					// employee; otherwise the database default if the user has no default schema,
					// or else the user's default after validation.
					if(oTimeFilter != null && !oTimeFilter.Employees.EmployeeID.IsNull) {
						line = 9;
						iSchemaID = Employees.GetTimecardSchemaID(cn, oTimeFilter.Employees.EmployeeID.ID);
					}
					else if(m_oGlobal.UserSettings.DefaultTimeSchemaID.IsNull) {
						line = 100;
						iSchemaID = TimeSchemas.GetDefault(cn);
					}
					else {
						line = 101;
						iSchemaID = TimeSchemas.ValidateSchemaID(cn, m_oGlobal.UserSettings.DefaultTimeSchemaID.ID);
					}
					
					line = 10;
					EmployeeTimes.ListStatusItems(cn);	// Loads values into static cache so there's no data contention in the following MT operation
				}

				line = 12;
				if(oTimeFilter != null || oLeaveFilter != null || oLeaveFilter2 != null) {
					line = 13;
					
					// The worker gets only a connection string and opens its own connection, since
					// a SqlConnection should not be shared across threads.
					AsyncList async = new AsyncList(oTimeFilter);
					line = 14;
					async.ConnectionString = m_oGlobal.ConnectionString;
					
					line = 17;
					Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(async.Work));
					line = 18;
					t.Start();
					line = 19;
					// Waits up to 750 ms; if the worker is still running, a modal busy dialog on
					// the MDI parent waits for the thread with no time limit.
					bool fFinished = t.Join(TimeSpan.FromMilliseconds(750));
					if(!fFinished) {
						using(frmBusyMessage f = new frmBusyMessage()) {
							line = 20;
							f.ShowDialog(WindowUtilities.GetMDIParent(this.ParentForm), t, "Building Grid...", TimeSpan.MaxValue);
						}
					}
					
					line = 100;
					// Worker exceptions are captured by AsyncList.Work and rethrown here on the UI
					// thread, wrapped with the original as inner exception.
					Exception x = async.Exception;
					line = 21;
					if(x != null) {
						line = 22;
						throw new ApplicationException("An error occurred while asynchronously loading time and leave data.", x);
					}
					line = 23;

					rows = async.TimeRows;

					FilterCriteriaEmployees employeeFilter;
					// Both leave grids use the time filter's employees, or all employees when
					// there is no time filter.
					if(oTimeFilter != null)
						employeeFilter = oTimeFilter.Employees;
					else
						employeeFilter = FilterCriteriaEmployees.All;

					if(oLeaveFilter != null) {
						line = 32;
						ctlLeave.Requery(employeeFilter, oLeaveFilter);
					}
					if(oLeaveFilter2 != null) {
						line = 3205;
						ctlDetail.Requery(employeeFilter, oLeaveFilter2, null);						
					}
				}

				this.MaximizeBox = true;

				m_fSaveForm = true;
				line = 25;
				FormBorderStyle = FormBorderStyle.Sizable;

				line = 30;
				ctlTime.SetSchema(iSchemaID);
				line = 31;
				ctlTime.Requery(rows);
				pnlIntro.Visible = false;
				line = 33;
				WindowUtilities.FillMDIParent(this, 0, yOffset);

				line = 34;
				MinimumSize = new Size(600, 360);
				line = 35;
				// A stored value of 0 means none was saved: with a 440-pixel client area splitter1
				// becomes 220 and splitter2 110. Values under 24 are ignored, matching the
				// splitters' MinSize.
				int h = m_oGlobal.UserSettings.LeaveBatchWindowSplitter;
				line = 36;
				if(h == 0)
					h = ClientSize.Height / 2;
				line = 37;
				if(h >= 24)
					splitter1.SplitPosition = h;

				int h2 = m_oGlobal.UserSettings.LeaveBatchWindowSplitter2;
				if(h2 == 0)
					h2 = ClientSize.Height / 4;
				if(h2 >= 24)
					splitter2.SplitPosition = h2;
			}
			catch(Exception x) {
				throw new ApplicationException(x.Message + "(line=" + line.ToString() + ").", x);
			}
		}

		public bool Dirty {
			get {
				// Covers ctlTime and ctlLeave only, not the in/out grid; the non-short-circuit |
				// evaluates both properties.
				return ctlTime.Dirty | ctlLeave.Dirty;
			}
		}
		#endregion

		#region Save and Protect
		/// <summary>
		/// If Save throws, the user setting, the leave sync requery and the success message are all
		/// skipped.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e) {
			Save();
			m_oGlobal.UserSettings.LeaveBatchEarned = ctlLeave.Earned;
			m_oGlobal.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.EverythingChanged);	// Since we could have added date-adjustments and a cashout
			StandardMsgs.Inform(this, "All of the entries were successfully saved.", "Saved");
		}

		private void ctlTime_ClickedBulkInsert(object sender, System.ComponentModel.CancelEventArgs e) {
			// Starts as Yes, so the bulk insert proceeds when there are no unsaved changes; only a
			// No answer cancels it.
			DialogResult result = DialogResult.Yes;
			if(btnSave.Enabled) {
				result = StandardMsgs.Ask(this, "You must save your changes before proceeding. Do you want to save your changes now?", "Save Changes?");
				if(result == DialogResult.Yes)
					Save();
			}
			e.Cancel = (result == DialogResult.No);
		}

		/// <summary>
		/// Grids accept their changes only after the commit succeeds, so a failed save leaves them
		/// dirty and btnSave enabled. A rollback failure is ignored so the original exception is
		/// the one rethrown.
		/// </summary>
		private void Save() {
			using(SqlConnection cn = m_oGlobal.OpenConnection()) {
				SqlTransaction trans = cn.BeginTransaction();
				try {
					ctlLeave.Save(trans);
					if(m_fInOutMode)
						ctlTimeInOut1.Save(trans);
					else
						ctlTime.Save(trans);
					trans.Commit();
				}
				catch {
					try {
						trans.Rollback();
					}
					catch {
					}
					throw;
				}
			}
			if(m_fInOutMode) {
				// In in/out mode the grid is requeried after accepting changes.
				ctlTimeInOut1.AcceptChanges();
				ctlTimeInOut1.Requery();
			}
			else
				ctlTime.AcceptChanges();
			ctlLeave.AcceptChanges();
			this.btnSave.Enabled = false;	// We could have just called ButtonChanged here, but this button can't be pressed when it is initially disabled.
		}

		private void frmLeaveBatch_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if(m_fSaveForm) {
				WelleFen.SaveChangesResult result = StandardMsgs.SaveChanges(this, btnSave.Enabled);
				if(result == WelleFen.SaveChangesResult.Yes) {
					Save();
				}
				else if(result == WelleFen.SaveChangesResult.Cancel) {
					e.Cancel = true;
				}
			}
		}

		private void frmLeaveBatch_Closed(object sender, System.EventArgs e) {
			if(m_fSaveForm && m_oGlobal != null) {
				// Stored so the next Requery restores these splitter positions.
				m_oGlobal.UserSettings.LeaveBatchWindowSplitter = splitter1.SplitPosition;
				m_oGlobal.UserSettings.LeaveBatchWindowSplitter2 = splitter2.SplitPosition;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			Close();
		}

		/// <summary>
		/// Only in Normal state, clamps both splitters to the client height minus 32: with a
		/// 300-pixel client area any position above 268 becomes 268.
		/// </summary>
		private void frmLeaveBatch_Resize(object sender, System.EventArgs e) {
			if(this.WindowState == FormWindowState.Normal) {
				int h = this.ClientSize.Height - 32;
				if(splitter1.SplitPosition > h)
					splitter1.SplitPosition = h;
				if(splitter2.SplitPosition > h)
					splitter2.SplitPosition = h;
			}
		}

		/// <summary>
		/// Shared handler for the grids' change events; an enabled Save button is what the close
		/// and save-request prompts treat as unsaved changes.
		/// </summary>
		private void EnableSave(object sender, System.EventArgs e) {
			btnSave.Enabled = true;
		}

		private void splitter1_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			int yPos = e.ClipRectangle.Y + 3;
			e.Graphics.DrawLine(System.Drawing.Pens.Black, e.ClipRectangle.X, yPos, e.ClipRectangle.X + e.ClipRectangle.Width, yPos);
			int xPos = e.ClipRectangle.X + 31;
			for(int i = 1; i <= 2; i++) {
				e.Graphics.DrawLine(Pens.Black, xPos + i, yPos - i, xPos + 6 - i, yPos - i);
				e.Graphics.DrawLine(Pens.Black, xPos + 5 + i, yPos + i, xPos + 11 - i, yPos + i);
			}
		}

		private void btnCancel2_Click(object sender, System.EventArgs e) {
			Close();
		}

		/// <summary>
		/// Shared by the time grid, the leave grid and the filter bar; any answer other than Yes
		/// cancels the requesting action.
		/// </summary>
		private void SaveRequested(object sender, System.ComponentModel.CancelEventArgs e) {
			if(!btnSave.Enabled)
				return;		// Not dirty, go ahead!
			DialogResult res = StandardMsgs.Ask(this, "You must save your changes first. Save changes now?", "Save Changes?");
			if(res == DialogResult.Yes) {
				Save();
			} else {
				e.Cancel = true;
			}
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLeaveBatch));
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.pnlLeave = new System.Windows.Forms.Panel();
			this.ctlLeave = new ZaldeZo.ctlLeaveBatch();
			this.pnlTime = new System.Windows.Forms.Panel();
			this.ctlTimeInOut1 = new ZaldeZo.ctlTimeInOut();
			this.ctlTime = new ZaldeZo.ctlTimeMultiple();
			this.ctlLeaveBatchFilter1 = new ZaldeZo.ctlLeaveBatchFilter();
			this.pnlIntro = new System.Windows.Forms.Panel();
			this.btnCancel2 = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.ctlIntro = new ZaldeZo.ctlTimeMode();
			this.pnlXLeave = new System.Windows.Forms.Panel();
			this.ctlDetail = new ZaldeZo.ctlLeaveDetail();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.pnlInfo.SuspendLayout();
			this.pnlLeave.SuspendLayout();
			this.pnlTime.SuspendLayout();
			this.pnlIntro.SuspendLayout();
			this.pnlXLeave.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(608, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "&Apply";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(712, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Close";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pnlInfo
			// 
			this.pnlInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.btnCancel,
																				  this.btnSave});
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlInfo.Location = new System.Drawing.Point(0, 400);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(816, 40);
			this.pnlInfo.TabIndex = 6;
			// 
			// pnlLeave
			// 
			this.pnlLeave.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlLeave});
			this.pnlLeave.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlLeave.DockPadding.Left = 4;
			this.pnlLeave.DockPadding.Right = 4;
			this.pnlLeave.Location = new System.Drawing.Point(0, 184);
			this.pnlLeave.Name = "pnlLeave";
			this.pnlLeave.Size = new System.Drawing.Size(816, 112);
			this.pnlLeave.TabIndex = 1;
			// 
			// ctlLeave
			// 
			this.ctlLeave.AlternatingBackColor = System.Drawing.Color.WhiteSmoke;
			this.ctlLeave.Caption = "Leave Adjustments";
			this.ctlLeave.ColumnHeadersVisible = true;
			this.ctlLeave.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLeave.Location = new System.Drawing.Point(4, 0);
			this.ctlLeave.Name = "ctlLeave";
			this.ctlLeave.PermissionDenied = false;
			this.ctlLeave.ReadOnly = false;
			this.ctlLeave.RowHeaderWidth = 35;
			this.ctlLeave.Size = new System.Drawing.Size(804, 108);
			this.ctlLeave.TabIndex = 0;
			this.ctlLeave.SaveRequested += new System.ComponentModel.CancelEventHandler(this.SaveRequested);
			this.ctlLeave.ValueChanged += new System.EventHandler(this.EnableSave);
			// 
			// pnlTime
			// 
			this.pnlTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlTime.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlTimeInOut1,
																				  this.ctlTime,
																				  this.ctlLeaveBatchFilter1});
			this.pnlTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTime.DockPadding.Left = 4;
			this.pnlTime.DockPadding.Right = 4;
			this.pnlTime.DockPadding.Top = 8;
			this.pnlTime.Name = "pnlTime";
			this.pnlTime.Size = new System.Drawing.Size(816, 176);
			this.pnlTime.TabIndex = 3;
			// 
			// ctlTimeInOut1
			// 
			this.ctlTimeInOut1.AlternatingBackColor = System.Drawing.Color.LemonChiffon;
			this.ctlTimeInOut1.Caption = "";
			this.ctlTimeInOut1.ColumnHeadersVisible = true;
			this.ctlTimeInOut1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTimeInOut1.Location = new System.Drawing.Point(4, 36);
			this.ctlTimeInOut1.Name = "ctlTimeInOut1";
			this.ctlTimeInOut1.PermissionDenied = false;
			this.ctlTimeInOut1.ReadOnly = false;
			this.ctlTimeInOut1.RowHeaderWidth = 35;
			this.ctlTimeInOut1.Size = new System.Drawing.Size(804, 136);
			this.ctlTimeInOut1.TabIndex = 1;
			this.ctlTimeInOut1.Visible = false;
			this.ctlTimeInOut1.DirtyRaised += new System.EventHandler(this.EnableSave);
			// 
			// ctlTime
			// 
			this.ctlTime.AlternatingBackColor = System.Drawing.Color.LemonChiffon;
			this.ctlTime.Caption = "";
			this.ctlTime.ColumnHeadersVisible = true;
			this.ctlTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTime.DockPadding.Top = 8;
			this.ctlTime.Location = new System.Drawing.Point(4, 36);
			this.ctlTime.Name = "ctlTime";
			this.ctlTime.PermissionDenied = false;
			this.ctlTime.ReadOnly = false;
			this.ctlTime.RowHeaderWidth = 35;
			this.ctlTime.Size = new System.Drawing.Size(804, 136);
			this.ctlTime.TabIndex = 0;
			this.ctlTime.DirtyRaised += new System.EventHandler(this.EnableSave);
			this.ctlTime.SaveRequested += new System.ComponentModel.CancelEventHandler(this.SaveRequested);
			// 
			// ctlLeaveBatchFilter1
			// 
			this.ctlLeaveBatchFilter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlLeaveBatchFilter1.Location = new System.Drawing.Point(4, 8);
			this.ctlLeaveBatchFilter1.Name = "ctlLeaveBatchFilter1";
			this.ctlLeaveBatchFilter1.Size = new System.Drawing.Size(804, 28);
			this.ctlLeaveBatchFilter1.TabIndex = 2;
			this.ctlLeaveBatchFilter1.Visible = false;
			this.ctlLeaveBatchFilter1.Requery += new System.EventHandler(this.ctlLeaveBatchFilter1_Requery);
			this.ctlLeaveBatchFilter1.SaveRequested += new System.ComponentModel.CancelEventHandler(this.SaveRequested);
			// 
			// pnlIntro
			// 
			this.pnlIntro.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.btnCancel2,
																				   this.btnNext,
																				   this.ctlIntro});
			this.pnlIntro.Name = "pnlIntro";
			this.pnlIntro.Size = new System.Drawing.Size(528, 200);
			this.pnlIntro.TabIndex = 8;
			// 
			// btnCancel2
			// 
			this.btnCancel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel2.Location = new System.Drawing.Point(424, 168);
			this.btnCancel2.Name = "btnCancel2";
			this.btnCancel2.Size = new System.Drawing.Size(96, 24);
			this.btnCancel2.TabIndex = 1;
			this.btnCancel2.Text = "&Cancel";
			this.btnCancel2.Click += new System.EventHandler(this.btnCancel2_Click);
			// 
			// btnNext
			// 
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNext.Location = new System.Drawing.Point(320, 168);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 0;
			this.btnNext.Text = "&Next >>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// ctlIntro
			// 
			this.ctlIntro.Location = new System.Drawing.Point(8, 8);
			this.ctlIntro.Name = "ctlIntro";
			this.ctlIntro.Size = new System.Drawing.Size(512, 160);
			this.ctlIntro.TabIndex = 2;
			// 
			// pnlXLeave
			// 
			this.pnlXLeave.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlXLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlDetail});
			this.pnlXLeave.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlXLeave.DockPadding.Left = 4;
			this.pnlXLeave.DockPadding.Right = 4;
			this.pnlXLeave.DockPadding.Top = 4;
			this.pnlXLeave.Location = new System.Drawing.Point(0, 304);
			this.pnlXLeave.Name = "pnlXLeave";
			this.pnlXLeave.Size = new System.Drawing.Size(816, 96);
			this.pnlXLeave.TabIndex = 12;
			// 
			// ctlDetail
			// 
			this.ctlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlDetail.EmployeesFilter = null;
			this.ctlDetail.Location = new System.Drawing.Point(4, 4);
			this.ctlDetail.Name = "ctlDetail";
			this.ctlDetail.SelectedIndex = -1;
			this.ctlDetail.Size = new System.Drawing.Size(804, 88);
			this.ctlDetail.TabIndex = 2;
			this.ctlDetail.RefreshedList += new System.EventHandler(this.ctlDetail_RefreshedList);
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter2.Location = new System.Drawing.Point(0, 296);
			this.splitter2.MinExtra = 24;
			this.splitter2.MinSize = 24;
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(816, 8);
			this.splitter2.TabIndex = 13;
			this.splitter2.TabStop = false;
			this.splitter2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter1_Paint);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 176);
			this.splitter1.MinExtra = 24;
			this.splitter1.MinSize = 24;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(816, 8);
			this.splitter1.TabIndex = 14;
			this.splitter1.TabStop = false;
			this.splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter1_Paint);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmLeaveBatch
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(816, 440);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlTime,
																		  this.pnlIntro,
																		  this.splitter1,
																		  this.pnlLeave,
																		  this.splitter2,
																		  this.pnlXLeave,
																		  this.pnlInfo});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "frmLeaveBatch";
			this.ShowInTaskbar = false;
			this.Text = "Timecard Entries and Leave Adjustments";
			this.Resize += new System.EventHandler(this.frmLeaveBatch_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveBatch_Closing);
			this.Closed += new System.EventHandler(this.frmLeaveBatch_Closed);
			this.pnlInfo.ResumeLayout(false);
			this.pnlLeave.ResumeLayout(false);
			this.pnlTime.ResumeLayout(false);
			this.pnlIntro.ResumeLayout(false);
			this.pnlXLeave.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void ctlLeaveBatchFilter1_Requery(object sender, System.EventArgs e) {
			// DoEvents lets queued messages run; if another requery event arrives meanwhile, the
			// counter changes and this call returns, leaving the newest call to do the work.
			m_iRequeryInterval++;
			int iFoo = m_iRequeryInterval;
			System.Windows.Forms.Application.DoEvents();
			if(iFoo != m_iRequeryInterval)
				return;
			m_fSaveForm = true;
			ctlTimeInOut1.Enabled = true;
			ctlDetail.Enabled = true;
			ctlLeave.Enabled = true;
			int iID = ctlLeaveBatchFilter1.EmployeeID;
			DateTime start = ctlLeaveBatchFilter1.Start;
			DateTime stop = ctlLeaveBatchFilter1.Stop;
			LeaveFilter oLeaveFilter = LeaveFilter.GetELEarnedManual();
			oLeaveFilter.Start = start;
			oLeaveFilter.Stop = stop;
			// Only ctlLeave is requeried here; the detail and in/out grids follow through
			// RefreshLeaveAndTime when ctlLeave raises RefreshedList.
			ctlLeave.Requery(FilterCriteriaEmployees.Employee(iID), oLeaveFilter);
		}

		/// <summary>
		/// Reads the same employee and dates as the filter bar, and shows every leave between those
		/// dates in the detail grid.
		/// </summary>
		private void RefreshLeaveAndTime(object sender, System.EventArgs e) {
			int iID = ctlLeaveBatchFilter1.EmployeeID;
			DateTime start = ctlLeaveBatchFilter1.Start;
			DateTime stop = ctlLeaveBatchFilter1.Stop;
			ctlDetail.Requery(FilterCriteriaEmployees.Employee(iID), LeaveFilter.EverythingBetween(start, stop));
			ctlTimeInOut1.Requery(iID, start, stop);
		}

		/// <summary>
		/// State passed to the worker thread in Requery; the UI thread reads TimeRows and Exception
		/// only after the thread has finished. Exception is guarded by a lock on the instance.
		/// </summary>
		private class AsyncList {
			public string ConnectionString;
			private EmployeeTimeFilter m_oTimeFilter;
			public EmployeeTimeSelect[] TimeRows = null;
			private Exception m_oException = null;

			public AsyncList(EmployeeTimeFilter timeFilter) {
				this.m_oTimeFilter = timeFilter;
			}
			public Exception Exception {
				get {
					lock(this) {
						return m_oException;
					}
				}
				set {
					lock(this) {
						m_oException = value;
					}
				}
			}
			
			/// <summary>
			/// Catches every exception so none escapes the worker thread; Requery rethrows the
			/// stored one.
			/// </summary>
			public void Work() {
				try {
					WorkUnsafe();
				}
				catch(System.Exception x) {
					this.Exception = x;
				}
			}

			/// <summary>
			/// A connection is opened even with no time filter, and TimeRows then stays null.
			/// </summary>
			public void WorkUnsafe() {
				using(SqlConnection cn = Data.OpenConnection(ConnectionString)) {
					if(m_oTimeFilter != null) {
						TimeRows = EmployeeTimes.List(cn, m_oTimeFilter);
					}
				}
			}
		}
	}
}
