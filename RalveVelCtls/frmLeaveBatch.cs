/*
 * A two-step window for entering timecard entries and leave adjustments in batches. It opens
 * small, showing only the intro panel where the user picks filters. Next loads time and leave rows
 * on a worker thread and fills the two grids. It then switches to a resizable window that fills
 * the MDI parent. Save writes both grids in one SQL transaction, and closing offers to save any
 * pending edits.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace RalveVelCtls
{
	/// <summary>
	/// The form runs in one of two modes. It starts in intro mode, sized to pnlIntro, and switches
	/// to grid mode once btnNext_Click succeeds.
	/// </summary>
	public class frmLeaveBatch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pnlInfo;
		private System.Windows.Forms.Panel pnlBG;
		private System.Windows.Forms.Panel pnlTime;
		private System.Windows.Forms.Panel pnlLeave;
		private System.Windows.Forms.Panel pnlIntro;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel2;
		private System.Windows.Forms.GroupBox groupBox1;
		private ctlTimeMode ctlIntro;
		private ctlTimeMultiple ctlTime;
		private ctlLeaveBatch ctlLeave;

		/// <summary>
		/// Stays false until btnNext_Click finishes. It gates the save prompt on closing and
		/// whether the splitter position is stored.
		/// </summary>
		private bool m_fSaveForm;
		/// <summary>
		/// Set by Init. btnNext_Click throws if it is still null.
		/// </summary>
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Carries filters in and rows out for a single background load. The UI thread reads the
		/// results only after the thread has finished or the busy dialog has returned.
		/// </summary>
		private class AsyncList
		{
			public string ConnectionString;
			public EmployeeTimeFilter TimeFilter;
			public LeaveFilter2 LeaveFilter;

			/// <summary>
			/// Locked because the worker thread writes it and the UI thread reads it.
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

			/// <summary>
			/// Thread entry point. Any failure is caught and stored rather than left unhandled on
			/// the worker thread, and btnNext_Click rethrows it on the UI thread.
			/// </summary>
			public void Work()
			{
				try
				{
					WorkUnsafe();
				}
				catch (System.Exception ex)
				{
					Exception = ex;
				}
			}

			public EmployeeTimeSelect[] TimeRows = null;
			public EmployeeLeaveEarnedSelect[] LeaveRows = null;

			private System.Exception m_oException = null;

			/// <summary>
			/// Opens its own connection from the connection string, so no connection is shared with
			/// the UI thread. A filter left null skips that query, and its rows stay null.
			/// </summary>
			public void WorkUnsafe()
			{
				using (SqlConnection conn = Data.OpenConnection(ConnectionString))
				{
					if (TimeFilter != null)
					{
						TimeRows = EmployeeTimes.List(conn, TimeFilter);
					}

					if (LeaveFilter != null)
					{
						// Leave rows are listed against a batch built from all employees. That
						// batch ID is what gets passed to the leave query.
						int employeeBatchID = FilterCriteriaEmployees.All.Batch(conn);
						LeaveRows = EmployeeLeaves.ListAsLeaveEarned(conn, employeeBatchID, LeaveFilter);
					}
				}				
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmLeaveBatch()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Modal entry point. It returns true only when the dialog closes with DialogResult.OK.
		/// </summary>
		public static bool ShowDialog(IWin32Window owner, QuaroTo.Global global, bool creditHoliday)
		{
			using (frmLeaveBatch frm = new frmLeaveBatch())
			{
				frm.Init(global, creditHoliday);
				frm.ShowDialog(owner);
				return frm.DialogResult == DialogResult.OK;
			}
		}

		/// <summary>
		/// MDI entry point. If the parent already has a child of this type, that child is brought
		/// forward and no second form is created.
		/// </summary>
		public static void Show(Form mdiParent, QuaroTo.Global global, bool creditHoliday)
		{
			foreach (Form frm in mdiParent.MdiChildren)
			{
				if (frm is frmLeaveBatch)
				{
					frmLeaveBatch child = (frmLeaveBatch)frm;
					child.BringToFront();
					child.Focus();
					return;
				}
			}

			frmLeaveBatch child2 = new frmLeaveBatch();
			child2.MdiParent = mdiParent;
			child2.Init(global, creditHoliday);
			child2.SuspendLayout();
			try
			{
				child2.Show();
				//
				// make sure child form is restored if it is now maximized
				//
				if (child2.WindowState == FormWindowState.Maximized)
				{
					child2.WindowState = FormWindowState.Normal;
				}
			}
			finally
			{
				child2.ResumeLayout();
			}
		}

		/// <summary>
		/// Shrinks the client area to the intro panel, for example 440 by 200, and turns off
		/// Maximize until the grids are shown.
		/// </summary>
		internal void Init(QuaroTo.Global global, bool creditHoliday)
		{
			m_oGlobal = global;
			ClientSize = new Size(pnlIntro.Width, pnlIntro.Height);
			MaximizeBox = false;
		}

		/// <summary>
		/// Resolves the time schema, loads rows in the background, then switches the form to grid
		/// mode. Any failure is rethrown with the last progress marker reached appended to its
		/// message.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (m_oGlobal == null)
			{
				throw new ApplicationException("m_oGlobal is null");
			}

			if (m_oGlobal.UserSettings == null)
			{
				throw new ApplicationException("m_oGlobal.UserSettings is null");
			}

			if (m_oGlobal.UserSettings.DefaultTimeSchemaID == null)
			{
				throw new ApplicationException("m_oGlobal.UserSettings.DefaultTimeSchemaID is null");
			}

			// Progress marker. Each step sets it before running, so a wrapped exception shows how
			// far the method got.
			int line = 0;

			try
			{
				SuspendLayout();

				try
				{
					line = 1;

					line = 2;

					EmployeeTimeFilter oTimeFilter = ctlIntro.GetTimeFilter();

					line = 3;

					LeaveFilter2 oLeaveFilter = ctlIntro.GetLeaveFilter();

					line = 4;

					EmployeeTimeSelect[] timeRows = new EmployeeTimeSelect[0];

					line = 5;

					EmployeeLeaveEarnedX[] leaveRows = new EmployeeLeaveEarnedX[0];

					line = 6;

					int nTimeSchemaID;

					line = 7;

					using (SqlConnection conn = m_oGlobal.OpenConnection())
					{
						line = 9;

						// A null setting falls back to the database default schema. Otherwise the
						// stored ID is checked against the database.
						if (m_oGlobal.UserSettings.DefaultTimeSchemaID.IsNull)
						{
							line = 100;

							nTimeSchemaID = TimeSchemas.GetDefault(conn);
						}
						else
						{
							line = 101;

							nTimeSchemaID = TimeSchemas.ValidateSchemaID(conn, m_oGlobal.UserSettings.DefaultTimeSchemaID.ID);
						}

						line = 10;

						EmployeeTimes.ListStatusItems(conn);
					}

					line = 12;

					// If both filters are null, no thread is started and both grids are requeried
					// with empty arrays.
					if (oTimeFilter != null || oLeaveFilter != null)
					{
						line = 13;

						AsyncList req = new AsyncList();

						line = 14;

						req.ConnectionString = m_oGlobal.ConnectionString;

						line = 15;

						req.TimeFilter = oTimeFilter;

						line = 16;

						req.LeaveFilter = oLeaveFilter;

						line = 17;

						System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(req.Work));

						line = 18;

						t.Start();

						line = 19;

						// Waits up to 750 ms. Loads that finish quickly never show the busy
						// dialog.
						bool fDone = t.Join(TimeSpan.FromMilliseconds(750));

						if (!fDone)
						{
							using (frmBusyMessage frm = new frmBusyMessage())
							{
								line = 20;

								// Shown modally over the MDI parent and given the thread itself,
								// with no time limit, so the UI stays responsive while the load
								// runs.
								frm.ShowDialog(WindowUtilities.GetMDIParent(ParentForm), t, "Building Grid...", TimeSpan.MaxValue);
							}
						}

						line = 100;

						System.Exception ex = req.Exception;

						line = 21;

						if (ex != null)
						{
							line = 22;

							throw new ApplicationException("An error occurred while asynchronously loading time and leave data.", ex);
						}

						line = 23;

						timeRows = req.TimeRows;

						line = 24;

						leaveRows = req.LeaveRows;
					}
					MaximizeBox = true;

					m_fSaveForm = true;

					line = 25;

					FormBorderStyle = FormBorderStyle.Sizable;

					line = 26;

					SelectPersonOptionEnum options = SelectPersonOptionEnum.ShowInactivePeople;

					line = 27;

					// The unlocked-change option is added only when the form is not shown modally,
					// that is, only when it is an MDI child.
					if (!Modal)
					{
						options |= SelectPersonOptionEnum.SingleEmployeeAllowUnlockedChange;
					}

					line = 28;

					ctlLeave.Init(m_oGlobal, options);

					line = 29;

					ctlTime.Init(m_oGlobal, options, NullableInt.Null);

					line = 30;

					ctlTime.SetSchema(nTimeSchemaID);

					line = 31;

					ctlTime.Requery(timeRows);

					line = 32;

					ctlLeave.Requery(leaveRows);

					pnlIntro.Visible = false;

					line = 33;

					WindowUtilities.FillMDIParent((Form)this);

					line = 34;

					MinimumSize = new System.Drawing.Size(824, 360);
				}
				finally
				{
					ResumeLayout();
				}

				line = 35;

				// A stored value of 0 means no position was saved yet, so half the client height
				// is used instead. For example, a height of 600 gives 300.
				int nPos = m_oGlobal.UserSettings.LeaveBatchWindowSplitter;

				line = 36;

				if (nPos == 0)
				{
					nPos = ClientSize.Height / 2;
				}

				line = 37;

				// Values under 24 are ignored, which matches the splitter's MinSize of 24.
				if (nPos >= 24)
				{
					splitter1.SplitPosition = nPos;
				}
			}
			catch (System.Exception ex)
			{
				throw new ApplicationException(ex.Message + "(line=" + line.ToString() + ").", ex);
			}
		}

		/// <summary>
		/// If Save throws, the setting update, the leave requery and the success message are all
		/// skipped.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
			
			m_oGlobal.UserSettings.LeaveBatchEarned = ctlLeave.Earned;

			m_oGlobal.Syncs.LeaveSync2.Requery(QuaroTo.RequeryLeaveReasonEnum.LeaveAdjustmentAdd);

			StandardMsgs.Inform(this, "All of the entries were successfully saved.", "Saved");
		}

		/// <summary>
		/// With no pending edits, result stays Yes and the bulk insert proceeds. Only an explicit
		/// No cancels it, and Yes saves first.
		/// </summary>
		private void ctlTime_ClickedBulkInsert(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//
			// Clicked bulk insert
			//
			DialogResult result = DialogResult.Yes;

			if (btnSave.Enabled)
			{
				result = StandardMsgs.Ask(
					this,
					"You must save your changes before proceeding. Do you want to save your changes now?",
					"Save Changes?");

				if (result == DialogResult.Yes)
				{
					Save();
				}
			}

			e.Cancel = result == DialogResult.No;
		}

		/// <summary>
		/// Saves leave and then time in one transaction. A failure rolls back, swallowing rollback
		/// errors, and rethrows, so AcceptChanges is skipped and Apply stays enabled with the edits
		/// still pending.
		/// </summary>
		private void Save()
		{
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction trn = conn.BeginTransaction();

				try
				{
					ctlLeave.Save(trn);

					ctlTime.Save(trn);

					trn.Commit();
				}
				catch
				{
					try {trn.Rollback();} catch{}

					throw;
				}
			}

			// Runs only after a successful commit, so the grids treat their rows as unchanged from
			// here on.
			ctlLeave.AcceptChanges();

			ctlTime.AcceptChanges();

			btnSave.Enabled = false;
		}

		/// <summary>
		/// Prompts only in grid mode. Choosing Save saves, choosing Cancel keeps the form open, and
		/// any other choice closes without saving.
		/// </summary>
		private void frmLeaveBatch_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (m_fSaveForm)
			{
				SaveChangesResult result = StandardMsgs.SaveChanges(this, btnSave.Enabled);

				if (result == SaveChangesResult.Save)
				{
					Save();
				}
				else if (result == SaveChangesResult.Cancel)
				{
					e.Cancel = true;
				}
			}
		}

		private void frmLeaveBatch_Closed(object sender, System.EventArgs e)
		{
			// Stores the splitter position only if the grids were shown, so the intro-mode layout
			// is never persisted.
			if (m_fSaveForm && m_oGlobal != null)
			{
				m_oGlobal.UserSettings.LeaveBatchWindowSplitter = splitter1.SplitPosition;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void frmLeaveBatch_Resize(object sender, System.EventArgs e)
		{
			if (WindowState == FormWindowState.Normal)
			{
				// Keeps the splitter at least 32 pixels above the bottom of the client area. For
				// example, a client height of 374 caps it at 342.
				int nMaxPos = ClientSize.Height - 32;

				if (splitter1.SplitPosition > nMaxPos)
				{
					splitter1.SplitPosition = nMaxPos;
				}
			}
		}

		/// <summary>
		/// Wired to change events from both grids. Apply is therefore enabled exactly while unsaved
		/// edits exist.
		/// </summary>
		private void EnableSave(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void splitter1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws a black line across the splitter 3 pixels below the clip top, with two small
			// triangles starting 31 pixels in.
			int YMid = e.ClipRectangle.Y + 3;

			//
			// middle line
			//
			e.Graphics.DrawLine(System.Drawing.Pens.Black, e.ClipRectangle.X, YMid, e.ClipRectangle.X + e.ClipRectangle.Width, YMid);

			int XMid = e.ClipRectangle.X + 31;

			// For k equal to 1, the outer line runs from X+32 to X+36 at Y+2. For k equal to 2, it
			// runs from X+33 to X+35 at Y+1, forming an upward point. The inner lines mirror this
			// below the middle line: X+37 to X+41 at Y+4, then X+38 to X+40 at Y+5.
			for (int k = 1; k <= 2; k++)
			{
				//
				// outer pointy lines
				//
				e.Graphics.DrawLine(System.Drawing.Pens.Black, XMid + k, YMid - k, XMid + 6 - k, YMid - k);

				//
				// inner pointy lines
				//
				e.Graphics.DrawLine(System.Drawing.Pens.Black, XMid + 5 + k, YMid + k, XMid + 11 - k, YMid + k);
			}
		}

		private void btnCancel2_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Returns without cancelling when nothing is pending. Otherwise, any answer other than Yes
		/// cancels the action that asked for the save.
		/// </summary>
		private void SaveRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!btnSave.Enabled)
			{
				return;
			}

			DialogResult result = StandardMsgs.Ask(this, "You must save your changes first. Save changes now?", "Save Changes?");

			if (result == DialogResult.Yes)
			{
				Save();
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLeaveBatch));
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.pnlBG = new System.Windows.Forms.Panel();
			this.pnlLeave = new System.Windows.Forms.Panel();
			this.ctlLeave = new RalveVelCtls.ctlLeaveBatch();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlTime = new System.Windows.Forms.Panel();
			this.ctlTime = new RalveVelCtls.ctlTimeMultiple();
			this.pnlIntro = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ctlIntro = new RalveVelCtls.ctlTimeMode();
			this.btnCancel2 = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.pnlInfo.SuspendLayout();
			this.pnlBG.SuspendLayout();
			this.pnlLeave.SuspendLayout();
			this.pnlTime.SuspendLayout();
			this.pnlIntro.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.pnlInfo.Location = new System.Drawing.Point(0, 334);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(816, 40);
			this.pnlInfo.TabIndex = 6;
			// 
			// pnlBG
			// 
			this.pnlBG.Controls.AddRange(new System.Windows.Forms.Control[] {
																				pnlLeave,
																				this.splitter1,
																				this.pnlTime});
			this.pnlBG.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBG.Name = "pnlBG";
			this.pnlBG.Size = new System.Drawing.Size(816, 334);
			this.pnlBG.TabIndex = 7;
			// 
			// pnlLeave
			// 
			this.pnlLeave.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlLeave});
			this.pnlLeave.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlLeave.DockPadding.Left = 4;
			this.pnlLeave.DockPadding.Right = 4;
			this.pnlLeave.Location = new System.Drawing.Point(0, 192);
			this.pnlLeave.Name = "pnlLeave";
			this.pnlLeave.Size = new System.Drawing.Size(816, 142);
			this.pnlLeave.TabIndex = 1;
			// 
			// ctlLeave
			// 
			this.ctlLeave.AlternatingBackColor = System.Drawing.Color.Lavender;
			this.ctlLeave.Caption = "Leave";
			this.ctlLeave.ColumnHeadersVisible = true;
			this.ctlLeave.ControlsTop = 0;
			this.ctlLeave.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLeave.Location = new System.Drawing.Point(4, 0);
			this.ctlLeave.Name = "ctlLeave";
			this.ctlLeave.PermissionDenied = false;
			this.ctlLeave.ReadOnly = false;
			this.ctlLeave.RowHeaderWidth = 35;
			this.ctlLeave.Size = new System.Drawing.Size(804, 138);
			this.ctlLeave.TabIndex = 0;
			this.ctlLeave.SaveRequested += new System.ComponentModel.CancelEventHandler(this.SaveRequested);
			this.ctlLeave.ValueChanged += new System.EventHandler(this.EnableSave);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 184);
			this.splitter1.MinExtra = 24;
			this.splitter1.MinSize = 24;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(816, 8);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			this.splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter1_Paint);
			// 
			// pnlTime
			// 
			this.pnlTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlTime.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlTime});
			this.pnlTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTime.DockPadding.Left = 4;
			this.pnlTime.DockPadding.Right = 4;
			this.pnlTime.DockPadding.Top = 8;
			this.pnlTime.Name = "pnlTime";
			this.pnlTime.Size = new System.Drawing.Size(816, 184);
			this.pnlTime.TabIndex = 3;
			// 
			// ctlTime
			// 
			this.ctlTime.AlternatingBackColor = System.Drawing.Color.LemonChiffon;
			this.ctlTime.Caption = "Time Schema";
			this.ctlTime.ColumnHeadersVisible = true;
			this.ctlTime.ControlsTop = 32;
			this.ctlTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTime.DockPadding.Top = 8;
			this.ctlTime.Location = new System.Drawing.Point(4, 8);
			this.ctlTime.Name = "ctlTime";
			this.ctlTime.PermissionDenied = false;
			this.ctlTime.ReadOnly = false;
			this.ctlTime.RowHeaderWidth = 35;
			this.ctlTime.Size = new System.Drawing.Size(804, 172);
			this.ctlTime.TabIndex = 0;
			this.ctlTime.DirtyRaised += new System.EventHandler(this.EnableSave);
			this.ctlTime.SaveRequested += new System.ComponentModel.CancelEventHandler(this.SaveRequested);
			// 
			// pnlIntro
			// 
			this.pnlIntro.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.groupBox1,
																				   this.btnCancel2,
																				   this.btnNext});
			this.pnlIntro.Name = "pnlIntro";
			this.pnlIntro.Size = new System.Drawing.Size(440, 200);
			this.pnlIntro.TabIndex = 8;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlIntro});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(424, 152);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select whether to add new entries or edit existing entries and click NEXT";
			// 
			// ctlIntro
			// 
			this.ctlIntro.Location = new System.Drawing.Point(8, 24);
			this.ctlIntro.Name = "ctlIntro";
			this.ctlIntro.Size = new System.Drawing.Size(408, 120);
			this.ctlIntro.TabIndex = 2;
			// 
			// btnCancel2
			// 
			this.btnCancel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel2.Location = new System.Drawing.Point(336, 168);
			this.btnCancel2.Name = "btnCancel2";
			this.btnCancel2.Size = new System.Drawing.Size(96, 24);
			this.btnCancel2.TabIndex = 1;
			this.btnCancel2.Text = "&Cancel";
			this.btnCancel2.Click += new System.EventHandler(this.btnCancel2_Click);
			// 
			// btnNext
			// 
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNext.Location = new System.Drawing.Point(232, 168);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 0;
			this.btnNext.Text = "&Next >>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// frmLeaveBatch
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(816, 374);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlIntro,
																		  this.pnlBG,
																		  this.pnlInfo});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "frmLeaveBatch";
			this.ShowInTaskbar = false;
			this.Text = "Timecard Entries and Leave Adjustments";
			this.Resize += new System.EventHandler(this.frmLeaveBatch_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveBatch_Closing);
			this.Closed += new System.EventHandler(this.frmLeaveBatch_Closed);
			this.pnlInfo.ResumeLayout(false);
			this.pnlBG.ResumeLayout(false);
			this.pnlLeave.ResumeLayout(false);
			this.pnlTime.ResumeLayout(false);
			this.pnlIntro.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
