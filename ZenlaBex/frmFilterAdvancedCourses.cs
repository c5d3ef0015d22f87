/*
 * Lets a user choose which training records to report on and runs a matrix report on them. The
 * choices are one course or all courses, a completion state and period, and an expiry cutoff, for
 * one employee or for a group chosen through the inherited criteria. ShowDialog loads the
 * last-used choices from the user's training report settings into the controls and then calls the
 * base dialog. OpenReport, an override, reads the controls into a training filter, writes the
 * choices back to those settings, queries on one connection and fills a column list. MyLayout is
 * passed to the report as a delegate and reads that list, so OpenReport fills it before the report
 * runs.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using GalneTec;
using ApexsSelectBoxes = SelriVel;
using System.Data.SqlClient;
using System.Data;

namespace ZenlaBex
{
	/// <summary>
	/// Training report filter dialog. Runs for one selected employee or, after toggling, for the
	/// employees matched by the inherited criteria, and saves the chosen filters back to the user's
	/// settings.
	/// </summary>
	public class frmFilterAdvancedCourses : frmFilterAdvanced
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private ApexsSelectBoxes.ctlSelectCourse ctlTrainings;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton radCompletedBetween;
		private System.Windows.Forms.RadioButton radCompleted;
		private System.Windows.Forms.RadioButton radCompletedNever;
		private System.Windows.Forms.RadioButton radCompletedAll;
		private ctlAxPeriod ctlCompleted;
		private System.Windows.Forms.LinkLabel lnkReportMany;
		private System.Windows.Forms.Panel panel3;
		private ApexsSelectBoxes.ctlSelectPerson ctlSelectPerson1;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.DateTimePicker dtpExcludeExpired;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton radExpiresAll;
		private System.Windows.Forms.RadioButton radIncludeExpires;
		private System.Windows.Forms.RadioButton radExcludeExpires;
		protected System.Windows.Forms.DateTimePicker dtpIncludeExpired;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// False means one-employee mode, which matches the designer's starting visibility. Only
		/// ToggleMany changes it, so the flag and the visible controls stay in step.
		/// </summary>
		private bool m_fReportMany = false;
		/// <summary>
		/// Ordered column names for the report, rebuilt on each OpenReport call and read later by
		/// MyLayout. Names listed here that the result table lacks are ignored there.
		/// </summary>
		private ArrayList m_oColumns = new ArrayList();

		public frmFilterAdvancedCourses()
		{
			InitializeComponent();
		}

		private void lnkReportMany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ToggleMany();
		}

		/// <summary>
		/// Flips between one-employee and many-employee mode. Visibility is set from the old flag
		/// before it is inverted, so the person picker shows only in one-employee mode and the
		/// criteria filter only in many mode.
		/// </summary>
		private void ToggleMany()
		{
			panel3.Visible = m_fReportMany;
			labelInclude0.Visible = !m_fReportMany;
			ctlFilter1.Visible = !m_fReportMany;
			m_fReportMany = !m_fReportMany;
			// The link text names the mode a click would switch to, not the current mode.
			string s = "Click here to run this report for ";
			if (m_fReportMany)
				s += "one employee.";
			else
				s += "many employees.";
			lnkReportMany.Text = s;
		}

		/// <summary>
		/// The saved settings are loaded into the controls before the base ShowDialog is called, so
		/// the dialog opens showing the last choices. The many flag sets the starting mode, and
		/// employeeID preselects the person picker in either mode.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, bool many, NullableInt employeeID)
		{
			// The form starts in one-employee mode, so a single toggle switches it to many mode.
			if(many) ToggleMany();

			TrainingReportSettings tTRS = global.UserSettings.TrainingReportSettings;

			using(SqlConnection conn = global.OpenConnection())
			{
				// The connection is used only for the course list query and is disposed before the
				// rest of the setup.
				this.ctlTrainings.Requery(conn, tTRS.TrainingID, "<All>");
			}

			this.ctlSelectPerson1.Init(global);
			this.ctlSelectPerson1.Requery(employeeID, SelectPersonOptionEnum.IncludeDecorators);

			// Setting a radio button's Checked to true unchecks its siblings in groupBox3 and
			// fires CheckedChanged, which enables the matching date picker. If both saved flags
			// are true, Include, which is set second, wins. If both are false, radExpiresAll stays
			// checked from the designer.
			this.radExcludeExpires.Checked = tTRS.ExcludeExpired;
			// The expiry dates are not saved, only which option was picked, so both pickers reset
			// to today.
			dtpExcludeExpired.Value = DateTime.Today;
			this.radIncludeExpires.Checked = tTRS.IncludeExpired;
			dtpIncludeExpired.Value = DateTime.Today;

			// Saved completion state maps back to a radio button. A null value means all, false
			// means never, and true with the full MinValue to MaxValue range means completed at
			// any time. Any narrower range restores the period control.
			if(tTRS.Completed.IsNull())
				radCompletedAll.Checked = true;
			else if (tTRS.Completed.IsFalse())
				radCompletedNever.Checked = true;
			else if (tTRS.CompletedMin == DateTime.MinValue && tTRS.CompletedMax == DateTime.MaxValue)
				radCompleted.Checked = true;
			else
			{
				radCompletedBetween.Checked = true;
				this.ctlCompleted.SetPeriod(tTRS.CompletedMin, tTRS.CompletedMax);
			}

			// The saved criteria go to the base dialog. OpenReport later stores m_oCriteria back
			// into the settings.
			base.ShowDialog(owner, global, tTRS.Criteria);
		}

		/// <summary>
		/// The designer starts the period control disabled, so it becomes usable only through this
		/// option.
		/// </summary>
		private void radCompletedBetween_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ctlCompleted.Enabled = this.radCompletedBetween.Checked;
		}

		/// <summary>
		/// Builds the filter and the column order, saves the settings, then runs the report. In
		/// one-employee mode it throws a friendly error if no person is selected.
		/// </summary>
		protected override void OpenReport() 
		{
			// This check runs first, so a missing person leaves the settings and the column list
			// untouched.
			if(!m_fReportMany && this.ctlSelectPerson1.IsNoneSelected)
				throw new FriendlyException("Select an employee and try again.");

			// Clearing first keeps an earlier run's columns out of this layout. Example: all
			// courses completed in a range gives Person, Training, Hours, Began, Completed,
			// Expires, Comments. One course never completed gives Person, Hours, Began, Expires,
			// Comments.
			this.m_oColumns.Clear();
			m_oColumns.Add("Person");

			TrainingFilterV95 tFilter = new TrainingFilterV95();
			tFilter.TrainingID = this.ctlTrainings.SelectedID;
			// Only one expiry radio button can be checked, so at most one of ExcludeExpires and
			// ExpiresBefore is set. The "regardless" option leaves both as constructed.
			if(radExcludeExpires.Checked)
				tFilter.ExcludeExpires = new NullableDate(dtpExcludeExpired.Value);
			if(radIncludeExpires.Checked)
				tFilter.ExpiresBefore = new NullableDate(dtpIncludeExpired.Value);

			// ListAsTable fills fAllReadable, and its value later picks which permission message
			// to show.
			bool fAllReadable = false;
			string strPeopleDescription;
			string strFiltersDescription = string.Empty;
			string strColumnsDescription = string.Empty;

			// The Training column is only useful when all courses are listed, since a single
			// course would repeat in every row.
			if(tFilter.TrainingID.IsNull == true)
				m_oColumns.Add("Training");
			m_oColumns.Add("Hours");
			m_oColumns.Add("Began");

			// The three branches map the radio buttons onto the tri-state Completed value,
			// mirroring how ShowDialog restores them. The completed-at-any-time case raises
			// Completed but leaves CompletedMin and CompletedMax as constructed.
			if(this.radCompletedAll.Checked)
			{
				tFilter.Completed.SetToNull();
			}
			else if(this.radCompletedNever.Checked)
			{
				strColumnsDescription		= "Never Completed";
				tFilter.Completed.Lower();
			}
			else
			{
				tFilter.Completed.Raise();
				if(this.radCompletedBetween.Checked)
				{
					// .Date drops any time part from the period control's start and stop.
					tFilter.CompletedMin	= ctlCompleted.Start.Date;
					tFilter.CompletedMax	= ctlCompleted.Stop.Date;
					strColumnsDescription  += "Completed " +
						NullableDate.FormatDateRange(tFilter.CompletedMin, tFilter.CompletedMax, DateFormat.EN_GB_SHORT);
				}
			}

			// Never-completed rows have no completion date, so the Completed column is shown only
			// when Completed is null or true.
			if(tFilter.Completed.IsFalse() == false)
				m_oColumns.Add("Completed");

			m_oColumns.Add("Expires");
			m_oColumns.Add("Comments");

			// Save new report settings.
			TrainingReportSettings tSettings = m_oGlobal.UserSettings.TrainingReportSettings;
			tSettings.Criteria = m_oCriteria;
			tSettings.BeganMax = tFilter.BeganMax;
			tSettings.BeganMin = tFilter.BeganMin;
			tSettings.Completed = tFilter.Completed;
			tSettings.CompletedMax = tFilter.CompletedMax;
			tSettings.CompletedMin = tFilter.CompletedMin;
			tSettings.TrainingID = tFilter.TrainingID;
			tSettings.ExcludeExpired = this.radExcludeExpires.Checked;
			tSettings.IncludeExpired= this.radIncludeExpires.Checked;

			DataTable tList;
			// One connection serves the batch, the name lookup, the list query and the criteria
			// description, and it is disposed when they finish.
			using(SqlConnection conn = m_oGlobal.OpenConnection())
			{
				if(m_fReportMany == true)
				{
					// In many mode the batch comes from the inherited criteria. Otherwise a batch
					// holding just the selected person is prepared.
					tFilter.BatchID.ID = m_oCriteria.Batch(conn);
					strPeopleDescription = "";
				}
				else
				{
					// The trailing space separates the name from the "Completed " or course text
					// that follows.
					strPeopleDescription = People.GetFullNameFromPersonID(conn, ctlSelectPerson1.SelectedInt) + " ";
					tFilter.BatchID.ID = WellaRia.Batches.Prepare(conn, ctlSelectPerson1.SelectedInt);
				}
				// A title prefix such as "Jane Smith Completed Training" is added only when
				// Completed is not true.
				if(tFilter.Completed.IsTrue() == false)
					strPeopleDescription += "Completed ";
				if(tFilter.TrainingID.IsNull == true)
					strPeopleDescription += "Training";
				else
					strPeopleDescription += this.ctlTrainings.SelectedText;

				// The batch ID set just above travels with the filter into this query. The out
				// flag reports whether every row could be read.
				tList = tFilter.ListAsTable(conn, out fAllReadable);

				// Descriptions come from the criteria even in one-employee mode, where the
				// criteria filter is hidden.
				strFiltersDescription = m_oCriteria.GetDescriptions(conn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}

			// Filter descriptions are joined to the completion text with ";", for example
			// "Completed <range>;<filters>".
			if(strFiltersDescription.Length > 0)
			{
				if(strColumnsDescription.Length > 0)
					strColumnsDescription += ";";
				strColumnsDescription += strFiltersDescription;
			}

			// Only a non-empty result opens the viewer. An empty result leaves the dialog open and
			// shows a notice.
			if(tList.Rows.Count > 0)
			{
				rptMatrix rpt = new rptMatrix();
				// MyLayout runs as the layout callback here, so m_oColumns is already complete
				// when the report is built.
				rpt.Run(tList.DefaultView, strPeopleDescription, strColumnsDescription, LayoutColumnCollectionFlagEnum.Default, new LayoutMatrixDelegate(this.MyLayout), 0f);

				// The viewer is given the MDI parent found from this dialog's owner, not the
				// dialog, which closes next.
				Form mdiParent = WindowUtilities.GetMDIParent(this.Owner);

				frmReportViewer frmPreview = new frmReportViewer();
				frmPreview.Show(mdiParent, m_oGlobal, rpt);

				// The dialog closes before the permission notice, so the notice is owned by the
				// MDI parent rather than by this form.
				this.Close();

				if(!fAllReadable)
					StandardMsgs.Inform(mdiParent, "You lack read permission on some employee training.", "Incomplete Report");
			}
			else
			{
				// An empty result can come from missing read permission, not only from unmatched
				// criteria.
				if(!fAllReadable)
					StandardMsgs.Inform(this, "You lack read permission on employee training.", "Empty Report");
				else
					StandardMsgs.Inform(this, "No employee training matched your criteria.", "Empty Report");
			}
		}

		/// <summary>
		/// Adds columns in the order of m_oColumns, skipping any name the result table does not
		/// contain.
		/// </summary>
		private void MyLayout(ReportColumns engine, DataColumnCollection columns)
		{
			// Column order follows m_oColumns, not the result table, and any table column not
			// listed is left out of the report.
			foreach(string s in this.m_oColumns)
				if(columns.Contains(s))
					engine.Add(columns[s], LayoutColumnFlagEnum.None, 0f);
		}

		/// <summary>
		/// Each expiry date picker is enabled only while its radio button is checked. Both pickers
		/// start disabled in the designer.
		/// </summary>
		private void radIncludeExpires_CheckedChanged(object sender, System.EventArgs e)
		{
			dtpIncludeExpired.Enabled = radIncludeExpires.Checked;
		}

		private void radExcludeExpires_CheckedChanged(object sender, System.EventArgs e)
		{
			dtpExcludeExpired.Enabled = radExcludeExpires.Checked;
		}

		/// <summary>
		/// Disposes the designer's component container when disposing, then lets the base form
		/// dispose its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Positions the inherited buttons and filter controls and builds the course, completion
		/// and expiry groups. radCompletedAll and radExpiresAll start checked, and ctlCompleted and
		/// both date pickers start disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ctlCompleted = new ctlAxPeriod();
			this.radCompletedBetween = new System.Windows.Forms.RadioButton();
			this.radCompleted = new System.Windows.Forms.RadioButton();
			this.radCompletedNever = new System.Windows.Forms.RadioButton();
			this.radCompletedAll = new System.Windows.Forms.RadioButton();
			this.ctlTrainings = new ApexsSelectBoxes.ctlSelectCourse();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpExcludeExpired = new System.Windows.Forms.DateTimePicker();
			this.lnkReportMany = new System.Windows.Forms.LinkLabel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.ctlSelectPerson1 = new ApexsSelectBoxes.ctlSelectPerson();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.dtpIncludeExpired = new System.Windows.Forms.DateTimePicker();
			this.radExcludeExpires = new System.Windows.Forms.RadioButton();
			this.radIncludeExpires = new System.Windows.Forms.RadioButton();
			this.radExpiresAll = new System.Windows.Forms.RadioButton();
			this.groupBox2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(392, 368);
			this.btnCancel.TabIndex = 102;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(288, 368);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(344, 24);
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlCompleted,
																					this.radCompletedBetween,
																					this.radCompleted,
																					this.radCompletedNever,
																					this.radCompletedAll});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 104);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(480, 128);
			this.groupBox2.TabIndex = 35;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Training Completed";
			// 
			// ctlCompleted
			// 
			this.ctlCompleted.Enabled = false;
			this.ctlCompleted.Location = new System.Drawing.Point(232, 96);
			this.ctlCompleted.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlCompleted.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlCompleted.Name = "ctlCompleted";
			this.ctlCompleted.ShowCheckBoxStart = false;
			this.ctlCompleted.ShowCheckBoxStop = false;
			this.ctlCompleted.Size = new System.Drawing.Size(240, 24);
			this.ctlCompleted.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlCompleted.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlCompleted.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlCompleted.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlCompleted.TabIndex = 40;
			this.ctlCompleted.ToText = "to";
			// 
			// radCompletedBetween
			// 
			this.radCompletedBetween.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radCompletedBetween.Location = new System.Drawing.Point(8, 96);
			this.radCompletedBetween.Name = "radCompletedBetween";
			this.radCompletedBetween.Size = new System.Drawing.Size(224, 24);
			this.radCompletedBetween.TabIndex = 38;
			this.radCompletedBetween.Text = "Only list training that completed between";
			this.radCompletedBetween.CheckedChanged += new System.EventHandler(this.radCompletedBetween_CheckedChanged);
			// 
			// radCompleted
			// 
			this.radCompleted.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radCompleted.Location = new System.Drawing.Point(8, 72);
			this.radCompleted.Name = "radCompleted";
			this.radCompleted.Size = new System.Drawing.Size(272, 24);
			this.radCompleted.TabIndex = 36;
			this.radCompleted.Text = "Only list training that completed";
			// 
			// radCompletedNever
			// 
			this.radCompletedNever.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radCompletedNever.Location = new System.Drawing.Point(8, 48);
			this.radCompletedNever.Name = "radCompletedNever";
			this.radCompletedNever.Size = new System.Drawing.Size(272, 24);
			this.radCompletedNever.TabIndex = 34;
			this.radCompletedNever.Text = "Only list training that never completed";
			// 
			// radCompletedAll
			// 
			this.radCompletedAll.Checked = true;
			this.radCompletedAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radCompletedAll.Location = new System.Drawing.Point(8, 24);
			this.radCompletedAll.Name = "radCompletedAll";
			this.radCompletedAll.Size = new System.Drawing.Size(272, 24);
			this.radCompletedAll.TabIndex = 32;
			this.radCompletedAll.TabStop = true;
			this.radCompletedAll.Text = "List training regardless of when it completed";
			// 
			// ctlTrainings
			// 
			this.ctlTrainings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTrainings.Location = new System.Drawing.Point(112, 72);
			this.ctlTrainings.MaxDropDownItems = 8;
			this.ctlTrainings.Name = "ctlTrainings";
			this.ctlTrainings.Size = new System.Drawing.Size(178, 21);
			this.ctlTrainings.TabIndex = 104;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 21);
			this.label2.TabIndex = 10;
			this.label2.Text = "Type of Training";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// dtpExcludeExpired
			// 
			this.dtpExcludeExpired.Enabled = false;
			this.dtpExcludeExpired.Location = new System.Drawing.Point(208, 72);
			this.dtpExcludeExpired.Name = "dtpExcludeExpired";
			this.dtpExcludeExpired.TabIndex = 45;
			// 
			// lnkReportMany
			// 
			this.lnkReportMany.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
			this.lnkReportMany.Name = "lnkReportMany";
			this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
			this.lnkReportMany.TabIndex = 103;
			this.lnkReportMany.TabStop = true;
			this.lnkReportMany.Text = "Click here to run this report for many employees.";
			this.lnkReportMany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkReportMany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlSelectPerson1,
																				 this.label1});
			this.panel3.Location = new System.Drawing.Point(8, 8);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(480, 24);
			this.panel3.TabIndex = 104;
			// 
			// ctlSelectPerson1
			// 
			this.ctlSelectPerson1.Location = new System.Drawing.Point(56, 0);
			this.ctlSelectPerson1.Name = "ctlSelectPerson1";
			this.ctlSelectPerson1.Size = new System.Drawing.Size(208, 21);
			this.ctlSelectPerson1.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 21);
			this.label1.TabIndex = 7;
			this.label1.Text = "Employee";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.dtpIncludeExpired,
																					this.radExcludeExpires,
																					this.radIncludeExpires,
																					this.radExpiresAll,
																					this.dtpExcludeExpired});
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(8, 248);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(480, 104);
			this.groupBox3.TabIndex = 40;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Training Expires";
			// 
			// dtpIncludeExpired
			// 
			this.dtpIncludeExpired.Enabled = false;
			this.dtpIncludeExpired.Location = new System.Drawing.Point(208, 48);
			this.dtpIncludeExpired.Name = "dtpIncludeExpired";
			this.dtpIncludeExpired.TabIndex = 43;
			// 
			// radExcludeExpires
			// 
			this.radExcludeExpires.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radExcludeExpires.Location = new System.Drawing.Point(8, 72);
			this.radExcludeExpires.Name = "radExcludeExpires";
			this.radExcludeExpires.Size = new System.Drawing.Size(200, 24);
			this.radExcludeExpires.TabIndex = 44;
			this.radExcludeExpires.Text = "Exclude training that expires before";
			this.radExcludeExpires.CheckedChanged += new System.EventHandler(this.radExcludeExpires_CheckedChanged);
			// 
			// radIncludeExpires
			// 
			this.radIncludeExpires.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radIncludeExpires.Location = new System.Drawing.Point(8, 48);
			this.radIncludeExpires.Name = "radIncludeExpires";
			this.radIncludeExpires.Size = new System.Drawing.Size(184, 24);
			this.radIncludeExpires.TabIndex = 42;
			this.radIncludeExpires.Text = "List training that expires before";
			this.radIncludeExpires.CheckedChanged += new System.EventHandler(this.radIncludeExpires_CheckedChanged);
			// 
			// radExpiresAll
			// 
			this.radExpiresAll.Checked = true;
			this.radExpiresAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radExpiresAll.Location = new System.Drawing.Point(8, 24);
			this.radExpiresAll.Name = "radExpiresAll";
			this.radExpiresAll.Size = new System.Drawing.Size(344, 24);
			this.radExpiresAll.TabIndex = 41;
			this.radExpiresAll.TabStop = true;
			this.radExpiresAll.Text = "List training regardless of when it expires";
			// 
			// frmFilterAdvancedCourses
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(498, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlFilter1,
																		  this.labelInclude0,
																		  this.groupBox3,
																		  this.lnkReportMany,
																		  this.ctlTrainings,
																		  this.label2,
																		  this.groupBox2,
																		  this.panel3});
			this.Name = "frmFilterAdvancedCourses";
			this.Text = "Training";
			this.groupBox2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
