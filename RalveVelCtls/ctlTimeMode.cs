/*
 * Lets the user choose between adding new entries and four ways of picking existing entries to
 * edit, and turns that choice into query filters. CheckedChanged handlers enable each date picker
 * only while its radio button is checked; both period pickers start at the last seven days ending
 * today. GetLeaveFilter and GetTimeFilter return null in new mode. Otherwise they test the options
 * in the same order: created on one day, created within a period, pending, and dated within a
 * period. The pending case differs between them: the leave filter sets CreatedStart to
 * DateTime.MaxValue, and the time filter sets a status mask.
 */
using System;
using WellaRia;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace RalveVelCtls
{
	/// <summary>
	/// Summary description for ctlTimeMode.
	/// </summary>
	public class ctlTimeMode : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.RadioButton radNew;
		private System.Windows.Forms.RadioButton radEditDated;
		private System.Windows.Forms.RadioButton radEditCreated;
		private System.Windows.Forms.DateTimePicker dtCreated;

		private PrisaTia.ctlAxPeriod ctlPeriodDate;
		private PrisaTia.ctlAxPeriod ctlPeriodCreated;
		private System.Windows.Forms.RadioButton radEditCreated2;
		private System.Windows.Forms.RadioButton radPending;

		private System.ComponentModel.Container components = null;

		public ctlTimeMode()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// AddDays(-6) through today covers seven days inclusive; for example, if today is the
			// 10th the period runs from the 4th to the 10th.
			ctlPeriodDate.SetPeriod( DateTime.Today.AddDays(-6), DateTime.Today );
			ctlPeriodCreated.SetPeriod( DateTime.Today.AddDays(-6), DateTime.Today );
			dtCreated.Value = DateTime.Today;
		}

		#region public methods
		/// <summary>
		/// True means the user wants to add entries, in which case both filter methods return null.
		/// </summary>
		public bool IsNewSelected() { return radNew.Checked; }
		public LeaveFilter2 GetLeaveFilter()
		{
			// Null stands for new mode, so callers must check for it before using the filter.
			if( radNew.Checked )
				return null;
			else
			{
				// Starts from Everything and narrows it; Earned is set to true in every edit mode.
				LeaveFilter2 oFilter = LeaveFilter2.Everything;
				oFilter.Earned = TriState.True;
				if( radEditCreated.Checked )
				{
					// Start and stop are the same picked value, so the filter covers the one
					// chosen creation date.
					oFilter.CreatedStart = dtCreated.Value;
					oFilter.CreatedStop = oFilter.CreatedStart;
				} 
				else if( radEditCreated2.Checked )
				{
					oFilter.CreatedStart = ctlPeriodCreated.Start.Date;
					oFilter.CreatedStop = ctlPeriodCreated.Stop.Date;
				} 
				else if( radPending.Checked )
				{
					// Pending mode sets only CreatedStart, to DateTime.MaxValue, and leaves the
					// other fields as in Everything with Earned true.
					oFilter.CreatedStart = DateTime.MaxValue;
				} // if
				else
				{
					// This fallback branch serves radEditDated, the only remaining option, and
					// uses entry dates rather than creation dates.
					oFilter.Start = ctlPeriodDate.Start.Date;
					oFilter.Stop = ctlPeriodDate.Stop.Date;
				} // if
				return oFilter;
			} // if
		} // GetLeaveFilter

		public EmployeeTimeFilter GetTimeFilter()
		{
			if( radNew.Checked )
				return null;
			else
			{
				// Unlike the leave filter, this one starts empty and has no Earned restriction.
				EmployeeTimeFilter oFilter = new EmployeeTimeFilter();
				if( radEditCreated.Checked )
				{
					oFilter.CreatedStart = dtCreated.Value;
					oFilter.CreatedStop = oFilter.CreatedStart;
				} 
				else if( radEditCreated2.Checked )
				{
					oFilter.CreatedStart = ctlPeriodCreated.Start.Date;
					oFilter.CreatedStop = ctlPeriodCreated.Stop.Date;
				} 
				else if( radPending.Checked )
				{
					// Pending is expressed here as a status mask rather than a creation date.
					oFilter.StatusAndMask = EmployeeTimeStatusEnum.PendingApproval;
				} // if
				else
				{
					oFilter.InStart = ctlPeriodDate.Start.Date;
					oFilter.InStop = ctlPeriodDate.Stop.Date;
				} // if
				return oFilter;
			} // if
		} // GetTimeFilter
		#endregion

		#region event handlers
		/// <summary>
		/// Each handler keeps its own date control usable only while its option is selected.
		/// </summary>
		private void radEditCreated_CheckedChanged(object sender, System.EventArgs e)
		{
			dtCreated.Enabled = radEditCreated.Checked;
		}

		private void radEditCreated2_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPeriodCreated.Enabled = radEditCreated2.Checked;
		}

		private void radEditDated_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPeriodDate.Enabled = radEditDated.Checked;
		}
		#endregion

		#region Required dispose and generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				} // if
			} // if
			base.Dispose(disposing);
		} // Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radNew = new System.Windows.Forms.RadioButton();
			this.radEditDated = new System.Windows.Forms.RadioButton();
			this.radEditCreated = new System.Windows.Forms.RadioButton();
			this.dtCreated = new System.Windows.Forms.DateTimePicker();
			this.ctlPeriodDate = new PrisaTia.ctlAxPeriod();
			this.ctlPeriodCreated = new PrisaTia.ctlAxPeriod();
			this.radEditCreated2 = new System.Windows.Forms.RadioButton();
			this.radPending = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// radNew
			// 
			this.radNew.Checked = true;
			this.radNew.Name = "radNew";
			this.radNew.Size = new System.Drawing.Size(400, 24);
			this.radNew.TabIndex = 10;
			this.radNew.TabStop = true;
			this.radNew.Text = "Add new timecards or leave adjustments including holidays and snow days";
			// 
			// radEditDated
			// 
			this.radEditDated.Location = new System.Drawing.Point(0, 96);
			this.radEditDated.Name = "radEditDated";
			this.radEditDated.Size = new System.Drawing.Size(168, 24);
			this.radEditDated.TabIndex = 40;
			this.radEditDated.Text = "Edit entries dated between";
			this.radEditDated.CheckedChanged += new System.EventHandler(this.radEditDated_CheckedChanged);
			// 
			// radEditCreated
			// 
			this.radEditCreated.Location = new System.Drawing.Point(0, 48);
			this.radEditCreated.Name = "radEditCreated";
			this.radEditCreated.Size = new System.Drawing.Size(176, 24);
			this.radEditCreated.TabIndex = 20;
			this.radEditCreated.Text = "Edit entries that were created";
			this.radEditCreated.CheckedChanged += new System.EventHandler(this.radEditCreated_CheckedChanged);
			// 
			// dtCreated
			// 
			this.dtCreated.Enabled = false;
			this.dtCreated.Location = new System.Drawing.Point(160, 48);
			this.dtCreated.Name = "dtCreated";
			this.dtCreated.TabIndex = 25;
			// 
			// ctlPeriodDate
			// 
			this.ctlPeriodDate.Enabled = false;
			this.ctlPeriodDate.Location = new System.Drawing.Point(160, 96);
			this.ctlPeriodDate.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriodDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriodDate.Name = "ctlPeriodDate";
			this.ctlPeriodDate.ShowCheckBoxStart = false;
			this.ctlPeriodDate.ShowCheckBoxStop = false;
			this.ctlPeriodDate.Size = new System.Drawing.Size(240, 24);
			this.ctlPeriodDate.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriodDate.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriodDate.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriodDate.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriodDate.TabIndex = 45;
			this.ctlPeriodDate.ToText = "and";
			// 
			// ctlPeriodCreated
			// 
			this.ctlPeriodCreated.Enabled = false;
			this.ctlPeriodCreated.Location = new System.Drawing.Point(160, 72);
			this.ctlPeriodCreated.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriodCreated.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriodCreated.Name = "ctlPeriodCreated";
			this.ctlPeriodCreated.ShowCheckBoxStart = false;
			this.ctlPeriodCreated.ShowCheckBoxStop = false;
			this.ctlPeriodCreated.Size = new System.Drawing.Size(240, 24);
			this.ctlPeriodCreated.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriodCreated.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriodCreated.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriodCreated.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriodCreated.TabIndex = 35;
			this.ctlPeriodCreated.ToText = "and";
			// 
			// radEditCreated2
			// 
			this.radEditCreated2.Location = new System.Drawing.Point(0, 72);
			this.radEditCreated2.Name = "radEditCreated2";
			this.radEditCreated2.Size = new System.Drawing.Size(168, 24);
			this.radEditCreated2.TabIndex = 30;
			this.radEditCreated2.Text = "Edit entries created between";
			this.radEditCreated2.CheckedChanged += new System.EventHandler(this.radEditCreated2_CheckedChanged);
			// 
			// radPending
			// 
			this.radPending.Location = new System.Drawing.Point(0, 24);
			this.radPending.Name = "radPending";
			this.radPending.Size = new System.Drawing.Size(176, 24);
			this.radPending.TabIndex = 15;
			this.radPending.Text = "Review pending entries";
			// 
			// ctlTimeMode
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.radPending,
																		  this.ctlPeriodCreated,
																		  this.radEditCreated2,
																		  this.ctlPeriodDate,
																		  this.dtCreated,
																		  this.radEditCreated,
																		  this.radEditDated,
																		  this.radNew});
			this.Name = "ctlTimeMode";
			this.Size = new System.Drawing.Size(400, 120);
			this.ResumeLayout(false);

		} // InitializeComponent
		#endregion
		#endregion

	} // class ctlTimeMode
} // namespace
