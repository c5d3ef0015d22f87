/*
 * Runs a modal filter dialog for one employee's profile report, then shows that report in a
 * viewer. ShowDialog wires in the shared Global, loads the employee picker and the period list,
 * and may restore the user's saved mask and dates. It fills both checklists from one flags enum
 * and then blocks while the form is open. Preview ORs the checked items into a mask, derives the
 * dates from the chosen radio button and, when saving is on, writes them back to the user
 * settings. It runs the report behind a busy dialog through AsyncRun, then closes the form and
 * opens the viewer in the MDI parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Report filter for one employee. Profile sections and history kinds are both flags of one
	/// enum and are OR-ed into a single mask.
	/// </summary>
	public class frmFilterEmployeeProfile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private PrisaTia.ctlAxPeriod ctlRange;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private SelriVel.ctlSelectPerson ctlEmployeeID;
		private SelriVel.ctlSelectDateRange ctlPeriod;
		private System.Windows.Forms.CheckedListBox clbFields;
		private System.Windows.Forms.CheckedListBox clbHistory;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.RadioButton radioDateRange;
		private System.Windows.Forms.RadioButton radioDatePeriod;
		private System.Windows.Forms.RadioButton radioDateAll;
		private System.Windows.Forms.Button btnUncheckAll;
		private System.Windows.Forms.Button btnCheckAll;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Assigned only in ShowDialog. btnPreview_Click reads it for the settings, the run and the
		/// viewer, so the form has to be opened through that overload.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Copied from the save argument. When true, ShowDialog reads the user's ProfileFilter and
		/// btnPreview_Click writes it.
		/// </summary>
		private bool m_fSave;

		private System.ComponentModel.Container components = null;

		public frmFilterEmployeeProfile()
		{
			InitializeComponent();
		}

		/// <summary>
		/// All setup runs before the base ShowDialog(owner) call blocks. A failure anywhere in
		/// setup is rethrown with the last step number reached; for example, a failing Requery
		/// reports step 5.
		/// </summary>
		public void ShowDialog
		(
			IWin32Window owner
			, Form mdiParent
			, Global global
			, bool save
			, EmployeeProfileReportSectionEnum sectionMask
			, NullableInt employeeID
		)
		{
			// Records the last setup step reached, so the wrapped exception reports where setup
			// failed.
			int iLine = 1;

			try
			{
				iLine = 2;
				m_oGlobal = global;
				iLine = 3;
				m_fSave = save;

				iLine = 4;
				ctlEmployeeID.Init(global);
				iLine = 5;
				ctlEmployeeID.Requery(employeeID, SelectPersonOptionEnum.Default);
				iLine = 6;
				ctlPeriod.FillOptionsAll(m_oGlobal, PeriodOptionEnum.Everything);
				iLine = 7;
				clbFields.Items.Clear();
				iLine = 8;
				clbHistory.Items.Clear();

				iLine = 9;
				// When save is false, the date mode stays at the designer default of all dates,
				// and the sectionMask argument decides the checks.
				if (save)
				{
					iLine = 10;
					ProfileFilter filter = m_oGlobal.UserSettings.ProfileFilter;

					iLine = 11;
					// With saving on, the stored mask replaces the sectionMask argument.
					sectionMask = filter.SectionMask;

					iLine = 12;
					// MinValue and MaxValue are the stored form of "all dates". Any other stored
					// bounds, including those of a named period, are restored as a custom range.
					if (filter.Start != DateTime.MinValue &&
						filter.Stop != DateTime.MaxValue)
					{
						iLine = 13;
						// Setting Checked from code does not raise Click, so the handler is called
						// directly to enable ctlRange and disable ctlPeriod.
						radioDateRange.Checked = true;
						RadioButtonClicked(radioDateRange, EventArgs.Empty);

						iLine = 14;
						ctlRange.SetPeriod(filter.Start, filter.Stop);
					}
				}

				iLine = 15;
				foreach (EmployeeProfileReportSectionEnum section in Enum.GetValues(typeof(EmployeeProfileReportSectionEnum)))
				{
					iLine = 16;
					string name = StringUtilities.FormatObjectName(section.ToString());

					iLine = 17;
					// A section starts checked when its flag shares any bit with the mask.
					bool check = (section & sectionMask) != 0;

					iLine = 18;
					// The key is the raw flag value. btnPreview_Click casts it back to the enum.
					// Example: with mask 5, a flag of 4 gives 4 & 5 = 4 and starts checked, and a
					// flag of 2 gives 0 and starts unchecked.
					LongListItem item = new LongListItem(name, (long)section);

					iLine = 19;
					// The split depends on enum order. Values up to Notes are profile sections and
					// every later value is a history kind.
					if (section <= EmployeeProfileReportSectionEnum.Notes)
					{
						iLine = 20;
						clbFields.Items.Add(item, check);
					}
					else
					{
						iLine = 21;
						clbHistory.Items.Add(item, check);
					}
				}

				iLine = 22;
				// Set after filling, so a single click on an item toggles its check.
				clbHistory.CheckOnClick = true;
				iLine = 23;
				clbFields.CheckOnClick = true;

				iLine = 24;
				ShowDialog(owner);
			}
			catch (Exception e)
			{
				throw new ApplicationException(e.Message + ". (line=" + iLine, e);
			}
		}

		/// <summary>
		/// Wired only to the radio buttons' Click events. Exactly one date control is enabled for
		/// the picked mode, or none for all dates.
		/// </summary>
		private void RadioButtonClicked(object sender, System.EventArgs e)
		{
			// The sender is ignored and the state is read from the three buttons, which lets
			// ShowDialog call this with any sender.
			if (radioDateAll.Checked)
			{
				ctlPeriod.Enabled = false;
				ctlRange.Enabled = false;
			}
			else if (radioDatePeriod.Checked)
			{
				ctlPeriod.Enabled = true;
				ctlRange.Enabled = false;
			}
			else if (radioDateRange.Checked)
			{
				ctlPeriod.Enabled = false;
				ctlRange.Enabled = true;
			}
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

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// Returns before any settings are written or any report is run.
			if (ctlEmployeeID.IsUnspecified)
			{
				StandardMsgs.Inform(this, "Type an employee and try again.", "Unspecified Employee");
				return;
			}

			// Starts empty. With nothing checked, the report runs with mask 0.
			EmployeeProfileReportSectionEnum section = 0;

			foreach (LongListItem item in clbFields.CheckedItems)
			{
				// OR-ing makes the order of items irrelevant. Checking flags 1 and 4 gives 5, and
				// a flag that appears in both lists is counted only once.
				EmployeeProfileReportSectionEnum mask = (EmployeeProfileReportSectionEnum)item.Key;
				section |= mask;
			}

			foreach (LongListItem item in clbHistory.CheckedItems)
			{
				section |= (EmployeeProfileReportSectionEnum)item.Key;
			}

			// These bounds mean no date limit and stay in place when "all dates" is selected.
			DateTime start = DateTime.MinValue;
			DateTime stop = DateTime.MaxValue;

			// If neither branch runs, the dates stay at MinValue and MaxValue. ShowDialog reads
			// those back as all dates on the next open.
			if (radioDatePeriod.Checked)
			{
				// The period's bounds are used as they are, while the custom range below is cut to
				// whole days.
				PeriodOption option = ctlPeriod.SelectedPeriod;
				start = option.Start;
				stop = option.Stop;
			}
			else if (radioDateRange.Checked)
			{
				// Drops the time of day from both ends of the custom range.
				start = ctlRange.Start.Date;
				stop = ctlRange.Stop.Date;
			}

			// The filter is stored before the report runs, so it is kept even when the report
			// fails or comes back empty.
			if (m_fSave)
			{
				// ShowDialog restores a custom range only when both bounds differ from their open
				// values. A period with one open end therefore reopens as all dates.
				ProfileFilter filter = m_oGlobal.UserSettings.ProfileFilter;
				filter.SectionMask = section;
				filter.Start = start;
				filter.Stop = stop;
			}

			EmployeeProfileReport report = new EmployeeProfileReport();

			// Report is shared with run, so the viewer below shows the exact object that Work
			// filled.
			AsyncRun run = new AsyncRun();
			run.Global = m_oGlobal;
			run.SectionMask = section;
			run.Start = start;
			run.Stop = stop;
			run.EmployeeID = ctlEmployeeID.SelectedID.ID;
			run.Report = report;

			// Blocks until Work finishes. Any failure is caught inside run and rethrown below on
			// this thread.
			using (frmBusyMessage message = new frmBusyMessage())
			{
				message.ShowDialog(this, new VoidDelegate(run.Work), "Creating report...");
			}

			// Read through the locked property after the busy dialog has returned.
			Exception exception = run.Exception;
			if (exception != null)
			{
				// Rethrown on the UI thread. The form stays open because Close has not run yet.
				throw exception;
			}
			else if (run.IsEmpty)
			{
				StandardMsgs.Inform("Please change your filter and try again.", "Empty Report");
				return;
			}

			// Taken before Close so the viewer can still be shown in the MDI parent.
			Form parent = WindowUtilities.GetMDIParent(this);
			// The viewer is created and shown only after this form closes.
			Close();

			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(parent, m_oGlobal, report);
		}

		/// <summary>
		/// Carries the inputs into Work and brings the empty flag and any exception back to the
		/// dialog.
		/// </summary>
		private class AsyncRun
		{
            /// <summary>
            /// These are plain fields. They are written before Work runs and read after the busy
            /// dialog returns, and only Exception is guarded by a lock.
            /// </summary>
            public Global Global;
			public int EmployeeID;
			public DateTime Start;
			public DateTime Stop;
			public EmployeeProfileReportSectionEnum SectionMask;
			public EmployeeProfileReport Report;
			public bool IsEmpty;

			private Exception m_oException = null;

			public Exception Exception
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
			/// Runs as the VoidDelegate handed to frmBusyMessage.
			/// </summary>
			public void Work()
			{
				try
				{
					// Run's return value is treated as "no data".
					this.IsEmpty = Report.Run(Global, EmployeeID, Start, Stop, SectionMask);
				}
				catch (Exception e)
				{
					// Stored instead of thrown so the caller sees it after the busy dialog closes.
					Exception = e;
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.clbFields = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.ctlPeriod = new SelriVel.ctlSelectDateRange();
			this.radioDateRange = new System.Windows.Forms.RadioButton();
			this.radioDatePeriod = new System.Windows.Forms.RadioButton();
			this.radioDateAll = new System.Windows.Forms.RadioButton();
			this.ctlRange = new PrisaTia.ctlAxPeriod();
			this.clbHistory = new System.Windows.Forms.CheckedListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
			this.btnUncheckAll = new System.Windows.Forms.Button();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// clbFields
			// 
			this.clbFields.IntegralHeight = false;
			this.clbFields.Location = new System.Drawing.Point(6, 64);
			this.clbFields.Name = "clbFields";
			this.clbFields.Size = new System.Drawing.Size(242, 320);
			this.clbFields.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(163, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Show the information below...";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.button1,
																					this.button2,
																					this.ctlPeriod,
																					this.radioDateRange,
																					this.radioDatePeriod,
																					this.radioDateAll,
																					this.ctlRange,
																					this.clbHistory,
																					this.label2});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(368, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(394, 336);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Only show the history for the dates below...";
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(216, 152);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 24);
			this.button1.TabIndex = 16;
			this.button1.Text = "U&ncheck All";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(216, 120);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(96, 24);
			this.button2.TabIndex = 15;
			this.button2.Text = "C&heck All";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Enabled = false;
			this.ctlPeriod.Location = new System.Drawing.Point(147, 49);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(155, 21);
			this.ctlPeriod.TabIndex = 10;
			// 
			// radioDateRange
			// 
			this.radioDateRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioDateRange.Location = new System.Drawing.Point(11, 73);
			this.radioDateRange.Name = "radioDateRange";
			this.radioDateRange.Size = new System.Drawing.Size(136, 22);
			this.radioDateRange.TabIndex = 11;
			this.radioDateRange.Text = "Show history between";
			this.radioDateRange.Click += new System.EventHandler(this.RadioButtonClicked);
			// 
			// radioDatePeriod
			// 
			this.radioDatePeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioDatePeriod.Location = new System.Drawing.Point(11, 49);
			this.radioDatePeriod.Name = "radioDatePeriod";
			this.radioDatePeriod.Size = new System.Drawing.Size(136, 21);
			this.radioDatePeriod.TabIndex = 9;
			this.radioDatePeriod.Text = "Show history for";
			this.radioDatePeriod.Click += new System.EventHandler(this.RadioButtonClicked);
			// 
			// radioDateAll
			// 
			this.radioDateAll.Checked = true;
			this.radioDateAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioDateAll.Location = new System.Drawing.Point(11, 24);
			this.radioDateAll.Name = "radioDateAll";
			this.radioDateAll.Size = new System.Drawing.Size(203, 22);
			this.radioDateAll.TabIndex = 8;
			this.radioDateAll.TabStop = true;
			this.radioDateAll.Text = "Show history for all dates";
			this.radioDateAll.Click += new System.EventHandler(this.RadioButtonClicked);
			// 
			// ctlRange
			// 
			this.ctlRange.Enabled = false;
			this.ctlRange.Location = new System.Drawing.Point(147, 73);
			this.ctlRange.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlRange.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlRange.Name = "ctlRange";
			this.ctlRange.ShowCheckBoxStart = false;
			this.ctlRange.ShowCheckBoxStop = false;
			this.ctlRange.Size = new System.Drawing.Size(245, 22);
			this.ctlRange.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlRange.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlRange.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlRange.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlRange.TabIndex = 12;
			this.ctlRange.ToText = "and";
			// 
			// clbHistory
			// 
			this.clbHistory.IntegralHeight = false;
			this.clbHistory.Location = new System.Drawing.Point(8, 120);
			this.clbHistory.Name = "clbHistory";
			this.clbHistory.Size = new System.Drawing.Size(200, 208);
			this.clbHistory.TabIndex = 14;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(158, 16);
			this.label2.TabIndex = 13;
			this.label2.Text = "Show the history below...";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(664, 360);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 18;
			this.btnClose.Text = "Cancel";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(560, 360);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 17;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(84, 22);
			this.label3.TabIndex = 0;
			this.label3.Text = "Show profile for";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Location = new System.Drawing.Point(90, 6);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.Size = new System.Drawing.Size(158, 22);
			this.ctlEmployeeID.TabIndex = 1;
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point(256, 96);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAll.TabIndex = 6;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(256, 64);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAll.TabIndex = 5;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// frmFilterEmployeeProfile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(770, 392);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.btnUncheckAll,
																		   this.btnCheckAll,
																		   this.ctlEmployeeID,
																		   this.label3,
																		   this.btnClose,
																		   this.btnPreview,
																		   this.groupBox1,
																		   this.label1,
																		   this.clbFields});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterEmployeeProfile";
			this.ShowInTaskbar = false;
			this.Text = "Employee Profile Report";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			SetChecks(clbFields, true);
		}

		private void btnUncheckAll_Click(object sender, System.EventArgs e)
		{
			SetChecks(clbFields, false);
		}

		/// <summary>
		/// button2 is the Check All button for the history list, and button1 is its Uncheck All
		/// button.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			SetChecks(clbHistory, true);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			SetChecks(clbHistory, false);
		}

		/// <summary>
		/// Sets every item, by index, to the same checked state.
		/// </summary>
		private void SetChecks(CheckedListBox ctl, bool check)
		{
			// Works by index over the current items, so an empty list is left unchanged.
			for (int i = 0; i < ctl.Items.Count; i++)
			{
				ctl.SetItemChecked(i, check);
			}
		}
	}
}
