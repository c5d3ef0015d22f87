/*
 * Two filter dialogs build FMLA leave reports. Each reads a period with GetPeriod, opens the
 * shared connection only long enough to query FMLAs and copy the reader into a DataTable, and
 * closes it in a finally block. An empty table ends with a message. Otherwise a FMLASummary report
 * runs on the data and is shown in a new viewer under the owner's MDI parent, after the dialog
 * closes. The first dialog also lets the user pick the grouping field; the second asks for a
 * number of top users.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using SelriVel;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Summarize FMLA leave per period, grouped by a chosen field
	/// </summary>
	public class frmFilterEmployeesPeriodFMLASummary : frmFilterEmployeesPeriod
	{
		private System.Windows.Forms.RadioButton radEmployee;
		private System.Windows.Forms.RadioButton radDepartment;
		private System.Windows.Forms.RadioButton radManager;
		private System.Windows.Forms.RadioButton radLocation;
		private System.Windows.Forms.RadioButton radShift;
		private System.Windows.Forms.RadioButton radDivision;
		private System.Windows.Forms.RadioButton radEvent;
		private System.Windows.Forms.GroupBox groupBox1;

		/// <summary>
		/// Sets the radio selection before showing, so the caller's grouping becomes the
		/// preselected choice.
		/// </summary>
		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, FMLASummaryGroupByEnum groupBy)
		{
			GroupBy = groupBy;
			base.ShowDialog(owner, closedConnection);
		}

		public frmFilterEmployeesPeriodFMLASummary() 
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Maps radio buttons to the enum in a fixed order; when none of the first six matches,
		/// Division is used in both directions.
		/// </summary>
		private FMLASummaryGroupByEnum GroupBy
		{
			get
			{
				if (radEmployee.Checked) return FMLASummaryGroupByEnum.ByEmployee;
				else if (radDepartment.Checked) return FMLASummaryGroupByEnum.ByDepartment;
				else if (radLocation.Checked) return FMLASummaryGroupByEnum.ByLocation;
				else if (radManager.Checked) return FMLASummaryGroupByEnum.ByManager;
				else if (radShift.Checked) return FMLASummaryGroupByEnum.ByShift;
				else if (radEvent.Checked) return FMLASummaryGroupByEnum.ByEvent;
				else return FMLASummaryGroupByEnum.ByDivision;
			}
			set
			{
				if (value == FMLASummaryGroupByEnum.ByEmployee)
					radEmployee.Checked = true;
				else if (value == FMLASummaryGroupByEnum.ByDepartment)
					radDepartment.Checked = true;
				else if (value == FMLASummaryGroupByEnum.ByLocation)
					radLocation.Checked = true;
				else if (value == FMLASummaryGroupByEnum.ByManager)
					radManager.Checked = true;
				else if (value == FMLASummaryGroupByEnum.ByShift)
					radShift.Checked = true;
				else if (value == FMLASummaryGroupByEnum.ByEvent)
					radEvent.Checked = true;
				else
					radDivision.Checked = true;
			}
		}

		protected override void OpenReport() 
		{
			// Read once, so the same grouping feeds both the query and the report title.
			FMLASummaryGroupByEnum groupBy = GroupBy;

			DataTable data;
			DateTime from;
			DateTime to;

			GetPeriod(out from, out to);

			m_oConnection.Open();

			try
			{
				IDataReader dr = FMLAs.SummarizeAsReader(m_oConnection, groupBy, from, to, ctlOrg.GetEmployeeOrgFilter());
				// Copying into a DataTable lets the connection close before the report uses the
				// rows.
				data = WelleFen.Data.ConvertDataReaderToDataTable(dr);
			}
			finally
			{
				m_oConnection.Close();
			}

			if (data.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No leave matched your criteria.", "Empty Report");
				return;
			}

			FMLASummary rpt = new FMLASummary();
			// The title comes from the enum name, such as ByManager, passed through
			// FormatObjectName; "Name" is passed alongside the data and title.
			rpt.Run(data, "Name", "Summary of FMLA by " + StringUtilities.FormatObjectName(groupBy.ToString()));

			frmReportViewer viewer = new frmReportViewer();

			// The MDI parent is looked up from Owner before Close, so the viewer still gets a
			// parent once this dialog is gone.
			Form mdi = WelleFen.WindowUtilities.GetMDIParent(base.Owner);
			Close();

			viewer.Show(mdi, rpt);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radDivision = new System.Windows.Forms.RadioButton();
			this.radEvent = new System.Windows.Forms.RadioButton();
			this.radShift = new System.Windows.Forms.RadioButton();
			this.radLocation = new System.Windows.Forms.RadioButton();
			this.radManager = new System.Windows.Forms.RadioButton();
			this.radDepartment = new System.Windows.Forms.RadioButton();
			this.radEmployee = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(224, 40);
			this.ctlPeriod.Noun = "leave";
			this.ctlPeriod.Verb = "Include";
			this.ctlPeriod.Visible = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(224, 8);
			this.label1.TabIndex = 1;
			this.label1.Visible = true;
			// 
			// ctlOrg
			// 
			this.ctlOrg.Location = new System.Drawing.Point(376, 8);
			this.ctlOrg.TabIndex = 2;
			this.ctlOrg.Visible = true;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(416, 152);
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(520, 152);
			this.btnPreview.Visible = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
					  this.radDivision,
					  this.radEvent,
					  this.radShift,
					  this.radLocation,
					  this.radManager,
					  this.radDepartment,
					  this.radEmployee});
			this.groupBox1.Location = new System.Drawing.Point(8, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 128);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Group results by...";
			// 
			// radDivision
			// 
			this.radDivision.Location = new System.Drawing.Point(8, 96);
			this.radDivision.Name = "radDivision";
			this.radDivision.Size = new System.Drawing.Size(88, 24);
			this.radDivision.TabIndex = 3;
			this.radDivision.Text = "Division";
			// 
			// radEvent
			// 
			this.radEvent.Location = new System.Drawing.Point(104, 72);
			this.radEvent.Name = "radEvent";
			this.radEvent.Size = new System.Drawing.Size(88, 24);
			this.radEvent.TabIndex = 6;
			this.radEvent.Text = "Event";
			// 
			// radShift
			// 
			this.radShift.Location = new System.Drawing.Point(104, 24);
			this.radShift.Name = "radShift";
			this.radShift.Size = new System.Drawing.Size(88, 24);
			this.radShift.TabIndex = 4;
			this.radShift.Text = "Shift";
			// 
			// radLocation
			// 
			this.radLocation.Location = new System.Drawing.Point(104, 48);
			this.radLocation.Name = "radLocation";
			this.radLocation.Size = new System.Drawing.Size(88, 24);
			this.radLocation.TabIndex = 5;
			this.radLocation.Text = "Location";
			// 
			// radManager
			// 
			this.radManager.Location = new System.Drawing.Point(8, 48);
			this.radManager.Name = "radManager";
			this.radManager.Size = new System.Drawing.Size(88, 24);
			this.radManager.TabIndex = 1;
			this.radManager.Text = "Manager";
			// 
			// radDepartment
			// 
			this.radDepartment.Location = new System.Drawing.Point(8, 72);
			this.radDepartment.Name = "radDepartment";
			this.radDepartment.Size = new System.Drawing.Size(88, 24);
			this.radDepartment.TabIndex = 2;
			this.radDepartment.Text = "Department";
			// 
			// radEmployee
			// 
			this.radEmployee.Checked = true;
			this.radEmployee.Location = new System.Drawing.Point(8, 24);
			this.radEmployee.Name = "radEmployee";
			this.radEmployee.Size = new System.Drawing.Size(88, 24);
			this.radEmployee.TabIndex = 0;
			this.radEmployee.TabStop = true;
			this.radEmployee.Text = "Employee";
			// 
			// frmFilterEmployeesPeriodFMLASummary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(624, 181);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
					  this.label1,
					  this.ctlOrg,
					  this.btnClose,
					  this.btnPreview,
					  this.ctlPeriod,
					  this.groupBox1});
			this.Name = "frmFilterEmployeesPeriodFMLASummary";
			this.Text = "Summary of FMLA";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}

	/// <summary>
	/// Display the top FMLA users
	/// </summary>
	public class frmFilterEmployeesPeriodTopFMLASummary : frmFilterEmployeesPeriodTop
	{
		public frmFilterEmployeesPeriodTopFMLASummary() 
		{
			InitializeComponent();
		}

		
		protected override void OpenReport() 
		{

			DateTime from;
			DateTime to;

			GetPeriod(out from, out to);

			m_oConnection.Open();

			DataTable data;

			try
			{
				// TopRows is passed to the query as the row limit, and the org filter comes from
				// GetEmployeeOrgFilter on this form rather than from ctlOrg.
				IDataReader dr = FMLAs.GetTopUsers(m_oConnection, TopRows, from, to, GetEmployeeOrgFilter());
				data = WelleFen.Data.ConvertDataReaderToDataTable(dr);
			}
			finally
			{
				m_oConnection.Close();
			}

			if (data.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No employees matched your filter.", "Empty Report");
				return;
			}

			Form mdi = WelleFen.WindowUtilities.GetMDIParent(base.Owner);
			Close();

			FMLASummary rpt = new FMLASummary();
			// "Employee" is passed where the grouped report passes "Name".
			rpt.Run(data, "Employee", "Top FMLA Users");

			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(mdi, rpt);
		}


		/// <summary>
		/// Makes the base controls visible and sets the period wording; no positions are set here.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Visible = true;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Noun = "leave";
			this.ctlPeriod.Verb = "Include";
			this.ctlPeriod.Visible = true;
			// 
			// label1
			// 
			this.label1.Visible = true;
			// 
			// ctlOrg
			// 
			this.ctlOrg.Visible = true;
			// 
			// btnClose
			// 
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Visible = true;
			// 
			// frmFilterEmployeesPeriodTopFMLASummary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 181);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
					  this.label1,
					  this.ctlOrg,
					  this.btnClose,
					  this.btnPreview,
					  this.ctlPeriod,
					  this.groupBox1});
			this.Name = "frmFilterEmployeesPeriodTopFMLASummary";
			this.Text = "Top FMLA Users Report";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
