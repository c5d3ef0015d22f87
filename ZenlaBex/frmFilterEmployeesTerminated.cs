/*
 * Lists terminated employees within a chosen date period, limited by employee filter criteria, and
 * opens the result in a report viewer. ShowDialog restores the grouping checkboxes from saved
 * flags, creates the criteria with Active set to null, and seeds the date control. OpenReport then
 * reads the period, builds a criteria batch and runs the terminations query on one open
 * connection. If rows come back, it saves the grouping flags and runs the report under a header
 * built from the period text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	public class frmFilterEmployeesTerminated : frmFilterEmployees
	{
		private System.ComponentModel.Container components = null;
		private ctlFilterList ctlDate;
		private System.Windows.Forms.CheckBox chkGroupByRehire;
		private System.Windows.Forms.CheckBox chkGroupByReasonID;
		private System.Windows.Forms.GroupBox groupBox1;

		public frmFilterEmployeesTerminated()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Grouping checkboxes are restored from the saved user option flags, so each box maps to
		/// one bit.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
		{
			// The global is kept here because OpenReport later uses it for the connection and the
			// user settings.
			m_oGlobal = global;
			XEmployeesReportOptionEnum option = m_oGlobal.UserSettings.XEmployeesReportOption;
			// Each box is checked when its bit is set in the saved flags; a saved value with only
			// GroupByRehire set checks just the rehire box.
			this.chkGroupByReasonID.Checked = (option & XEmployeesReportOptionEnum.GroupByReasonID) != 0;
			this.chkGroupByRehire.Checked = (option & XEmployeesReportOptionEnum.GroupByRehire) != 0;

			FilterCriteriaEmployees = new FilterCriteriaEmployees();
			// Active is set to null before the filter control is initialised with these criteria.
			FilterCriteriaEmployees.Active.SetToNull();
			this.ctlFilter1.Init(global, FilterCriteriaEmployees);

			this.ctlDate.Init(global, selectedPeriod);
			this.ShowDialog(owner);
		}

		public void GetPeriod(out DateTime start, out DateTime stop)
		{
			ctlDate.GetPeriod(out start, out stop);
		}

		protected override void OpenReport()
		{
			DateTime	start, stop;
			GetPeriod(out start, out stop);

			System.Data.DataTable	dt;
			using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// The batch is built on the same open connection and then passed, with the period,
				// to the terminations query.
				int batch = FilterCriteriaEmployees.Batch(cn);
				using (System.Data.IDataReader r = Employees.ListTerminatedAsDataReader(cn, batch, start, stop))
				{
					dt = Data.ConvertDataReaderToDataTable(r);
				}
			}
			Application.DoEvents();

			if (dt.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No employees matched your criteria.", "Empty Report");
				return;
			}

			// The grouping choice is saved to user settings only after rows are found; an empty
			// result keeps the earlier setting.
			XEmployeesReportOptionEnum	option = XEmployeesReportOptionEnum.None;
			// Flags are rebuilt from None, so an unchecked box clears its bit; checking only the
			// reason box saves GroupByReasonID alone.
			if (this.chkGroupByReasonID.Checked) option |= XEmployeesReportOptionEnum.GroupByReasonID;
			if (this.chkGroupByRehire.Checked) option |= XEmployeesReportOptionEnum.GroupByRehire;
			m_oGlobal.UserSettings.XEmployeesReportOption = option;

			string	header = "Terminated Employees";
			string	period = this.ctlDate.GetPeriodText(true);
			// An empty period text leaves the header as the bare title, with no trailing comma.
			if (period.Length > 0)
				header = header + ", " + period;

			rptXEmployeesReport	report = new rptXEmployeesReport();
			// The flags saved just above are the ones passed to the report, so the stored grouping
			// matches what is shown.
			report.Run(dt, header, option);
			frmReportViewer	frm = new frmReportViewer();
			// The MDI parent is read before Close, and the viewer is then shown under it.
			Form parent = WindowUtilities.GetMDIParent(Owner);
			this.Close();
			frm.Show(parent, m_oGlobal, report);
		}

		#region Windows Form Designer generated code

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

		private void InitializeComponent()
		{
			this.ctlDate = new ctlFilterList();
			this.chkGroupByRehire = new System.Windows.Forms.CheckBox();
			this.chkGroupByReasonID = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(320, 264);
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(216, 264);
			this.btnPreview.Visible = true;
			// 
			// ctlDate
			// 
			this.ctlDate.LabelAll = "List terminations regardless of termination date";
			this.ctlDate.LabelPayroll = "List terminations during payroll including";
			this.ctlDate.LabelPeriod = "List terninations during";
			this.ctlDate.LabelRange = "List terminations between";
			this.ctlDate.Location = new System.Drawing.Point(8, 40);
			this.ctlDate.Name = "ctlDate";
			this.ctlDate.Size = new System.Drawing.Size(408, 128);
			this.ctlDate.TabIndex = 0;
			this.ctlDate.Title = "List terminations between...";
			// 
			// chkGroupByRehire
			// 
			this.chkGroupByRehire.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkGroupByRehire.Location = new System.Drawing.Point(8, 24);
			this.chkGroupByRehire.Name = "chkGroupByRehire";
			this.chkGroupByRehire.Size = new System.Drawing.Size(368, 24);
			this.chkGroupByRehire.TabIndex = 10;
			this.chkGroupByRehire.Text = "Group and count employees by rehire eligibility";
			// 
			// chkGroupByReasonID
			// 
			this.chkGroupByReasonID.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkGroupByReasonID.Location = new System.Drawing.Point(8, 48);
			this.chkGroupByReasonID.Name = "chkGroupByReasonID";
			this.chkGroupByReasonID.Size = new System.Drawing.Size(368, 24);
			this.chkGroupByReasonID.TabIndex = 20;
			this.chkGroupByReasonID.Text = "Group and count employees by reason category";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkGroupByReasonID,
																					this.chkGroupByRehire});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 176);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(408, 80);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Group and Count Employees";
			// 
			// frmFilterEmployeesTerminated
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(426, 296);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter1,
																		  this.label1,
																		  this.btnClose,
																		  this.btnPreview,
																		  this.groupBox1,
																		  this.ctlDate});
			this.Name = "frmFilterEmployeesTerminated";
			this.Text = "Filter Terminated Employees";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
