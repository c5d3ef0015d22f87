/*
 * Leave calendar filter dialog: when shown it sets its name and detail controls from the saved
 * option mask and two older user settings. On preview it reads the chosen month's leave entries
 * and the leave type list from the database, builds a mask from the controls, and passes both to a
 * calendar report shown in a viewer. OpenReport relies on m_oGlobal, which ShowDialog assigns
 * before calling the base dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace ZenlaBex
{
	public class frmFilterCalendarLeave : frmFilterCalendar
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radFull;
		private System.Windows.Forms.RadioButton radInitials;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkCovering;
		private System.Windows.Forms.CheckBox chkDuration;
		private System.Windows.Forms.CheckBox chkType;
		private System.Windows.Forms.CheckBox chkReason;
		private PrisaTia.ctlSelectYear ctlYear;

		public frmFilterCalendarLeave()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This replaces the fixed year set in InitializeComponent.
			ctlYear.Year = DateTime.Today.Year;

		}

		public override void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			//
			// Take values from settings
			//
			m_oGlobal = global;
			// Each flag in the saved mask drives one control, and an absent flag leaves that
			// control unchecked; a mask holding Initials and Type checks only radInitials and
			// chkType.
			WellaRia.LeaveCalendarOptionEnum mask2 = m_oGlobal.UserSettings.LeaveCalendarOptionMask;
			radInitials.Checked = ((mask2 & WellaRia.LeaveCalendarOptionEnum.Initials) != 0);
			chkCovering.Checked = ((mask2 & WellaRia.LeaveCalendarOptionEnum.Covering) != 0);
			chkType.Checked = ((mask2 & WellaRia.LeaveCalendarOptionEnum.Type) != 0);
			chkDuration.Checked = ((mask2 & WellaRia.LeaveCalendarOptionEnum.Hours) != 0);
			chkReason.Checked = ((mask2 & WellaRia.LeaveCalendarOptionEnum.Reason) != 0);
			
			//
			// Override with old settings
			//
			if (global.UserSettings.ShowInitialsOnCalendars)
			{
				// Initials and full names share one group box, so checking one radio button
				// unchecks the other. When neither old flag is set, the saved mask decides.
				radInitials.Checked = true;
			}
			else if (global.UserSettings.ShowCoveringEmployee)
			{
				// The covering option is applied only when the old initials flag is off.
				chkCovering.Checked = true;
			}
			else
			{
				// Full names are chosen exactly when the mask did not pick initials, so one button
				// of the pair always ends up checked.
				radFull.Checked = !radInitials.Checked;
			}

			base.ShowDialog(owner, global);
		}

		/// <summary>
		/// Read straight from the year selector, which the constructor sets to the current year.
		/// </summary>
		public int Year {
			get {return ctlYear.Year;}
		}

		protected override bool OpenReport() {
			// Month comes from the base form and the range spans that whole month; February 2024
			// gives 1 to 29 February.
			DateTime FirstDay = new DateTime(Year, Month, 1);
			// The first of next month minus one day gives the 28th, 29th, 30th or 31st, depending
			// on the month and leap year.
			DateTime LastDay = FirstDay.AddMonths(1).AddDays(-1);

			DataTable oTable;
			WellaRia.LeaveTypeX[] oTypes;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection()) {
				// The batch for the selected people is built on the same open connection that the
				// reader and the leave type list then use.
				int iBatch = m_oFilter.Batch(oConnection);
				// All columns are fetched every time; the checked options are applied later
				// through the mask passed to the report.
				using (IDataReader oReader = WellaRia.EmployeeLeaves.ListCalendarEntriesAsReader(oConnection, iBatch, FirstDay, LastDay, WellaRia.LeaveCalendarOptionMaskEnum.IncludePendingIfReadAllowed, int.MaxValue)) {
					oTable = Data.ConvertDataReaderToDataTable(oReader);
				}
				oTypes = WellaRia.LeaveTypes.List(oConnection, TriState.Null);
			}
			// Lets pending window messages run once the connection is closed, before the message
			// box or report appears.
			Application.DoEvents();
			
			//
			// Don't print if no records
			//
			if (oTable.Rows.Count == 0) {
				StandardMsgs.Inform(this, "No leave is scheduled for the dates and people that you selected.", "Empty Calendar");
				// Returning false opens no viewer.
				return false;
			}

			// Rebuilds the mask from the controls, the reverse of ShowDialog; choosing full names
			// leaves the Initials bit clear, so it needs no flag of its own.
			WellaRia.LeaveCalendarOptionEnum iMask = 0;
			if (radInitials.Checked) {
				iMask |= WellaRia.LeaveCalendarOptionEnum.Initials;
			}
			if (chkCovering.Checked) {
				iMask |= WellaRia.LeaveCalendarOptionEnum.Covering;
			}
			if (chkReason.Checked) {
				iMask |= WellaRia.LeaveCalendarOptionEnum.Reason;
			}
			if (chkDuration.Checked) {
				iMask |= WellaRia.LeaveCalendarOptionEnum.Hours;
			}
			if (chkType.Checked) {
				iMask |= WellaRia.LeaveCalendarOptionEnum.Type;
			}
			rptCalendar report = new rptCalendar();
			// The viewer is opened under the MDI parent form rather than under this dialog.
			Form oParentForm = WindowUtilities.GetMDIParent(this);
			report.RunReviewLeave(oTable, FirstDay, LastDay, iMask, "Leave Calendar", oTypes);
			frmReportViewer oForm = new frmReportViewer();
			oForm.Show(oParentForm, m_oGlobal, report);

			// The choices are saved only after a report is shown, so an empty month leaves the
			// remembered options unchanged.
			m_oGlobal.UserSettings.LeaveCalendarOptionMask = iMask;

			return true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterCalendarLeave));
			this.ctlYear = new PrisaTia.ctlSelectYear();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radFull = new System.Windows.Forms.RadioButton();
			this.radInitials = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkCovering = new System.Windows.Forms.CheckBox();
			this.chkDuration = new System.Windows.Forms.CheckBox();
			this.chkType = new System.Windows.Forms.CheckBox();
			this.chkReason = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Visible = true;
			// label2
			// 
			this.label2.Visible = true;
			// ctlMonth
			// 
			this.ctlMonth.Visible = true;
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(312, 192);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(312, 224);
			this.btnCancel.TabIndex = 105;
			this.btnCancel.Visible = true;
			// 
			// ctlYear
			// 
			this.ctlYear.Location = new System.Drawing.Point(248, 40);
			this.ctlYear.Name = "ctlYear";
			this.ctlYear.Size = new System.Drawing.Size(56, 20);
			this.ctlYear.TabIndex = 9;
			this.ctlYear.Year = 2004;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
			                                                                    	this.radFull,
			                                                                    	this.radInitials
			                                                                    });
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(296, 80);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "How should the calendar list names?";
			// 
			// radFull
			// 
			this.radFull.Checked = true;
			this.radFull.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radFull.Location = new System.Drawing.Point(8, 48);
			this.radFull.Name = "radFull";
			this.radFull.TabIndex = 12;
			this.radFull.TabStop = true;
			this.radFull.Text = "Full names";
			// 
			// radInitials
			// 
			this.radInitials.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInitials.Location = new System.Drawing.Point(8, 24);
			this.radInitials.Name = "radInitials";
			this.radInitials.TabIndex = 11;
			this.radInitials.Text = "Initials";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
			                                                                    	this.chkCovering,
			                                                                    	this.chkDuration,
			                                                                    	this.chkType,
			                                                                    	this.chkReason
			                                                                    });
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 168);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(296, 80);
			this.groupBox2.TabIndex = 20;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "What other information should be shown?";
			// 
			// chkCovering
			// 
			this.chkCovering.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkCovering.Location = new System.Drawing.Point(144, 48);
			this.chkCovering.Name = "chkCovering";
			this.chkCovering.Size = new System.Drawing.Size(128, 24);
			this.chkCovering.TabIndex = 28;
			this.chkCovering.Text = "Covering employee";
			// 
			// chkDuration
			// 
			this.chkDuration.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDuration.Location = new System.Drawing.Point(144, 24);
			this.chkDuration.Name = "chkDuration";
			this.chkDuration.Size = new System.Drawing.Size(128, 24);
			this.chkDuration.TabIndex = 24;
			this.chkDuration.Text = "Duration of leave";
			// 
			// chkType
			// 
			this.chkType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkType.Location = new System.Drawing.Point(8, 24);
			this.chkType.Name = "chkType";
			this.chkType.TabIndex = 22;
			this.chkType.Text = "Type of leave";
			// 
			// chkReason
			// 
			this.chkReason.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkReason.Location = new System.Drawing.Point(8, 48);
			this.chkReason.Name = "chkReason";
			this.chkReason.Size = new System.Drawing.Size(112, 24);
			this.chkReason.TabIndex = 26;
			this.chkReason.Text = "Reason for leave";
			// 
			// frmFilterCalendarLeave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(418, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			                                                          	this.ctlFilter1,
			                                                          	this.label2,
			                                                          	this.btnCancel,
			                                                          	this.btnPreview,
			                                                          	this.ctlMonth,
			                                                          	this.label1,
			                                                          	this.groupBox2,
			                                                          	this.groupBox1,
			                                                          	this.ctlYear
			                                                          });
			this.Name = "frmFilterCalendarLeave";
			this.Text = "Leave Calendar";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
