/*
 * Shows a leave-of-absence report for the employees chosen by the base criteria and narrowed by a
 * leave filter control. The columns come from checkboxes and the sort from a list. ShowDialog
 * loads the caller's defaults into the controls. OpenReport writes the choices back into that same
 * object before querying, so they persist even when the report is empty. The read-permission flag
 * returned by the query picks the empty-report message and whether an incomplete-report notice
 * follows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using GalneTec;
using SelriVel;

namespace ZenlaBex {
	/// <summary>
	/// Leave report filter dialog: criteria, a field mask built from the checkbox tags in gbFields,
	/// and a sort column, all saved back into the caller's defaults.
	/// </summary>
	public class frmFilterAdvancedPeriodLOAlletra : frmFilterAdvanced
	{
		private Label label1;
		private CheckBox checkBox1;
		private CheckBox checkBox2;
		private CheckBox checkBox3;
		private CheckBox checkBox4;
		private CheckBox checkBox5;
		private CheckBox checkBox6;
		private CheckBox checkBox7;
		private Label label2;
		private ctlLeaveFilter ctlFilter;
		private ComboBox cboSort;
		private CheckBox checkBox8;
		private CheckBox checkBox9;
		private CheckBox chkPreapproval;
		private CheckBox chkReason;
		private CheckBox chkDepartment;
		private CheckBox checkBox10;
		private CheckBox checkBox11;
		private CheckBox checkBox12;
		private CheckBox checkBox13;
		private CheckBox checkBox14;
		private CheckBox checkBox15;
		private CheckBox checkBox16;
		private GroupBox gbFields;
		/// <summary>
		/// The caller owns this object; ShowDialog stores it and OpenReport changes it, so
		/// ShowDialog must run before OpenReport.
		/// </summary>
		private WellaRia.LeaveFilterControlDefaults m_oDefaults;

		public frmFilterAdvancedPeriodLOAlletra()
		{
			this.InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, WellaRia.LeaveFilterControlDefaults defaults)
		{
			this.m_oDefaults = defaults;
			this.ctlFilter.Init(global, defaults);
			this.SetFieldMask(defaults.LeaveFieldMask);
			// SelectedItem matches by equality against the string items, so the saved text has to
			// match an entry exactly.
			this.cboSort.SelectedItem = defaults.SortField;
			// A saved sort field that is not in the list leaves no selection; fall back to the
			// first item.
			if (this.cboSort.SelectedIndex < 0) {
				this.cboSort.SelectedIndex = 0;
			}
			base.ShowDialog(owner, global, defaults.Criteria);
		}

		protected override void OpenReport()
		{
			LeaveFilter filter = this.ctlFilter.GetFilter();
			LeaveFieldEnum fieldMask = this.GetFieldMask();
			// The choices are stored before the query, so they are kept even if no leave matches.
			this.m_oDefaults.LeaveFieldMask = fieldMask;
			this.m_oDefaults.SortField = this.cboSort.SelectedItem.ToString();
			this.ctlFilter.SaveDefaults(this.m_oDefaults);
			DataTable listTable;
			bool readPermission;
			{
				using (SqlConnection connection = this.m_oGlobal.OpenConnection()) {
					int batchID = this.m_oCriteria.Batch(connection);
					listTable = WellaRia.EmployeeLeaves.ListAsTable(connection, batchID, filter, out readPermission);
				}
				Application.DoEvents();
			}
			// An empty table can mean no matches or no read permission at all; readPermission
			// tells the two apart.
			if (listTable.Rows.Count <= 0) {
				if (readPermission) {
					StandardMsgs.Inform(this, "No leave matched your criteria.", "Empty Report");
					return;
				} else {
					StandardMsgs.Inform(this, "You lack read permission on employee leave.", "Empty Report");
					return;
				}
			}
			DataView dataView = new DataView(listTable);
			// The combo items are used as DataView sort expressions, so each must name a column of
			// the returned table.
			dataView.Sort = this.cboSort.SelectedItem.ToString();
			rptLOAlletra rptLOAs = new rptLOAlletra();
			// The mask that was just saved is passed to the report, so its columns follow the
			// ticked boxes.
			rptLOAs.Run(dataView, fieldMask, "Leaves of Absence");
			Form mdiParent = WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer frmReportViewer = new frmReportViewer();
			frmReportViewer.Show(mdiParent, this.m_oGlobal, rptLOAs);
			// The incomplete-report notice goes to the MDI parent because this dialog is already
			// closed.
			base.Close();
			// A non-empty table can still be partial; in that case the report stays open and this
			// notice follows it.
			if (!readPermission) {
				StandardMsgs.Inform(mdiParent, "This report is incomplete because you lack read permission on some employee leave.", "Incomplete Report");
				return;
			}
		}

		/// <summary>
		/// Ticks each box whose Tag bit is set in mask and clears every other box. For example,
		/// mask 33 ticks only the boxes tagged 1 and 32.
		/// </summary>
		private void SetFieldMask(LeaveFieldEnum mask)
		{
			Control.ControlCollection controls = this.gbFields.Controls;
			foreach (Control control in controls) {
				// Every control in gbFields must be a CheckBox whose Tag holds a decimal
				// LeaveFieldEnum bit, or this parse and the cast throw.
				LeaveFieldEnum leaveFieldEnum = (LeaveFieldEnum)int.Parse(control.Tag.ToString());
				if ((leaveFieldEnum & mask) != (LeaveFieldEnum)0) {
					((CheckBox)control).Checked = true;
				} else {
					((CheckBox)control).Checked = false;
				}
			}
		}

		/// <summary>
		/// ORs together the Tag values of the ticked boxes. For example, ticking the boxes tagged
		/// 16 and 512 gives 528, and SetFieldMask(528) ticks those same two boxes again.
		/// </summary>
		private LeaveFieldEnum GetFieldMask()
		{
			// Starts empty, so with nothing ticked the mask is zero.
			LeaveFieldEnum leaveFieldEnum = (LeaveFieldEnum)0;
			Control.ControlCollection controls = this.gbFields.Controls;
			foreach (Control control in controls) {
				if (!((CheckBox)control).Checked) {
					continue;
				}
				leaveFieldEnum = (leaveFieldEnum | (LeaveFieldEnum)int.Parse(control.Tag.ToString()));
			}
			return leaveFieldEnum;
		}

		private void InitializeComponent()
		{
			this.ctlFilter = new ctlLeaveFilter();
			this.label1 = new Label();
			this.gbFields = new GroupBox();
			this.checkBox16 = new CheckBox();
			this.checkBox15 = new CheckBox();
			this.checkBox14 = new CheckBox();
			this.checkBox13 = new CheckBox();
			this.checkBox12 = new CheckBox();
			this.checkBox11 = new CheckBox();
			this.checkBox10 = new CheckBox();
			this.chkDepartment = new CheckBox();
			this.chkReason = new CheckBox();
			this.chkPreapproval = new CheckBox();
			this.checkBox9 = new CheckBox();
			this.checkBox8 = new CheckBox();
			this.checkBox7 = new CheckBox();
			this.checkBox6 = new CheckBox();
			this.checkBox5 = new CheckBox();
			this.checkBox4 = new CheckBox();
			this.checkBox3 = new CheckBox();
			this.checkBox2 = new CheckBox();
			this.checkBox1 = new CheckBox();
			this.cboSort = new ComboBox();
			this.label2 = new Label();
			this.gbFields.SuspendLayout();
			base.SuspendLayout();
			this.btnCancel.Location = new Point(488, 456);
			this.btnCancel.TabIndex = 302;
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new Point(384, 456);
			this.btnPreview.TabIndex = 300;
			this.btnPreview.Visible = true;
			this.ctlFilter1.Visible = true;
			this.labelInclude0.Visible = true;
			this.ctlFilter.Location = new Point(8, 64);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new Size(576, 192);
			this.ctlFilter.TabIndex = 20;
			this.label1.Location = new Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new Size(160, 23);
			this.label1.TabIndex = 10;
			this.label1.Text = "List leave matching...";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			this.gbFields.Controls.AddRange(new Control[] { this.checkBox16, this.checkBox15, this.checkBox14, this.checkBox13, this.checkBox12, this.checkBox11, this.checkBox10, this.chkDepartment, this.chkReason, this.chkPreapproval, this.checkBox9, this.checkBox8, this.checkBox7, this.checkBox6, this.checkBox5, this.checkBox4, this.checkBox3, this.checkBox2, this.checkBox1 });
			this.gbFields.FlatStyle = FlatStyle.System;
			this.gbFields.Location = new Point(8, 280);
			this.gbFields.Name = "gbFields";
			this.gbFields.Size = new Size(576, 152);
			this.gbFields.TabIndex = 30;
			this.gbFields.TabStop = false;
			this.gbFields.Text = "Fields on Report";
			this.checkBox16.FlatStyle = FlatStyle.System;
			this.checkBox16.Location = new Point(288, 120);
			this.checkBox16.Name = "checkBox16";
			this.checkBox16.Size = new Size(136, 24);
			this.checkBox16.TabIndex = 35;
			this.checkBox16.Tag = "33554432";
			this.checkBox16.Text = "Certification Ends";
			this.checkBox15.FlatStyle = FlatStyle.System;
			this.checkBox15.Location = new Point(288, 96);
			this.checkBox15.Name = "checkBox15";
			this.checkBox15.Size = new Size(136, 24);
			this.checkBox15.TabIndex = 34;
			this.checkBox15.Tag = "16777216";
			this.checkBox15.Text = "Last Certified";
			this.checkBox14.FlatStyle = FlatStyle.System;
			this.checkBox14.Location = new Point(288, 72);
			this.checkBox14.Name = "checkBox14";
			this.checkBox14.Size = new Size(136, 24);
			this.checkBox14.TabIndex = 33;
			this.checkBox14.Tag = "8388608";
			this.checkBox14.Text = "First Certified";
			this.checkBox13.FlatStyle = FlatStyle.System;
			this.checkBox13.Location = new Point(288, 48);
			this.checkBox13.Name = "checkBox13";
			this.checkBox13.Size = new Size(136, 24);
			this.checkBox13.TabIndex = 32;
			this.checkBox13.Tag = "134217728";
			this.checkBox13.Text = "Authorization Ends";
			this.checkBox12.FlatStyle = FlatStyle.System;
			this.checkBox12.Location = new Point(288, 24);
			this.checkBox12.Name = "checkBox12";
			this.checkBox12.Size = new Size(136, 24);
			this.checkBox12.TabIndex = 31;
			this.checkBox12.Tag = "67108864";
			this.checkBox12.Text = "Authorization Begins";
			this.checkBox11.FlatStyle = FlatStyle.System;
			this.checkBox11.Location = new Point(144, 120);
			this.checkBox11.Name = "checkBox11";
			this.checkBox11.Size = new Size(136, 24);
			this.checkBox11.TabIndex = 30;
			this.checkBox11.Tag = "4194304";
			this.checkBox11.Text = "Last Day Off";
			this.checkBox10.FlatStyle = FlatStyle.System;
			this.checkBox10.Location = new Point(144, 96);
			this.checkBox10.Name = "checkBox10";
			this.checkBox10.Size = new Size(136, 24);
			this.checkBox10.TabIndex = 20;
			this.checkBox10.Tag = "2097152";
			this.checkBox10.Text = "First Day Off";
			this.chkDepartment.FlatStyle = FlatStyle.System;
			this.chkDepartment.Location = new Point(8, 120);
			this.chkDepartment.Name = "chkDepartment";
			this.chkDepartment.Size = new Size(136, 24);
			this.chkDepartment.TabIndex = 11;
			this.chkDepartment.Tag = "131072";
			this.chkDepartment.Text = "Department";
			this.chkReason.FlatStyle = FlatStyle.System;
			this.chkReason.Location = new Point(432, 72);
			this.chkReason.Name = "chkReason";
			this.chkReason.Size = new Size(136, 24);
			this.chkReason.TabIndex = 60;
			this.chkReason.Tag = "4096";
			this.chkReason.Text = "Reason";
			this.chkReason.CheckedChanged += new EventHandler(this.chkReason_CheckedChanged);
			this.chkPreapproval.FlatStyle = FlatStyle.System;
			this.chkPreapproval.Location = new Point(432, 96);
			this.chkPreapproval.Name = "chkPreapproval";
			this.chkPreapproval.Size = new Size(136, 24);
			this.chkPreapproval.TabIndex = 70;
			this.chkPreapproval.Tag = "65536";
			this.chkPreapproval.Text = "First Approval";
			this.checkBox9.FlatStyle = FlatStyle.System;
			this.checkBox9.Location = new Point(8, 24);
			this.checkBox9.Name = "checkBox9";
			this.checkBox9.Size = new Size(136, 24);
			this.checkBox9.TabIndex = 0;
			this.checkBox9.Tag = "32768";
			this.checkBox9.Text = "Employee #";
			this.checkBox8.FlatStyle = FlatStyle.System;
			this.checkBox8.Location = new Point(144, 72);
			this.checkBox8.Name = "checkBox8";
			this.checkBox8.Size = new Size(136, 24);
			this.checkBox8.TabIndex = 20;
			this.checkBox8.Tag = "1";
			this.checkBox8.Text = "Period";
			this.checkBox7.FlatStyle = FlatStyle.System;
			this.checkBox7.Location = new Point(432, 48);
			this.checkBox7.Name = "checkBox7";
			this.checkBox7.Size = new Size(136, 24);
			this.checkBox7.TabIndex = 50;
			this.checkBox7.Tag = "1048576";
			this.checkBox7.Text = "Status";
			this.checkBox6.FlatStyle = FlatStyle.System;
			this.checkBox6.Location = new Point(432, 24);
			this.checkBox6.Name = "checkBox6";
			this.checkBox6.Size = new Size(136, 24);
			this.checkBox6.TabIndex = 40;
			this.checkBox6.Tag = "512";
			this.checkBox6.Text = "Used Hours";
			this.checkBox5.FlatStyle = FlatStyle.System;
			this.checkBox5.Location = new Point(144, 48);
			this.checkBox5.Name = "checkBox5";
			this.checkBox5.Size = new Size(136, 24);
			this.checkBox5.TabIndex = 14;
			this.checkBox5.Tag = "32";
			this.checkBox5.Text = "Types of Leave";
			this.checkBox4.FlatStyle = FlatStyle.System;
			this.checkBox4.Location = new Point(144, 24);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new Size(136, 24);
			this.checkBox4.TabIndex = 12;
			this.checkBox4.Tag = "16";
			this.checkBox4.Text = "Date Requested";
			this.checkBox3.FlatStyle = FlatStyle.System;
			this.checkBox3.Location = new Point(8, 96);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new Size(136, 24);
			this.checkBox3.TabIndex = 10;
			this.checkBox3.Tag = "16384";
			this.checkBox3.Text = "Location";
			this.checkBox2.FlatStyle = FlatStyle.System;
			this.checkBox2.Location = new Point(8, 72);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new Size(136, 24);
			this.checkBox2.TabIndex = 2;
			this.checkBox2.Tag = "8192";
			this.checkBox2.Text = "Manager";
			this.checkBox1.FlatStyle = FlatStyle.System;
			this.checkBox1.Location = new Point(8, 48);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(136, 24);
			this.checkBox1.TabIndex = 1;
			this.checkBox1.Tag = "262144";
			this.checkBox1.Text = "SSN";
			this.cboSort.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboSort.Items.AddRange(new object[] { "Department", "Employee", "Employee Number", "Manager", "Requested", "Reason", "SSN", "Status Text", "Start", "Types", "Used Hours" });
			this.cboSort.Location = new Point(48, 456);
			this.cboSort.Name = "cboSort";
			this.cboSort.Size = new Size(136, 21);
			this.cboSort.TabIndex = 202;
			this.label2.Location = new Point(8, 456);
			this.label2.Name = "label2";
			this.label2.Size = new Size(40, 20);
			this.label2.TabIndex = 200;
			this.label2.Text = "Sort by";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(594, 488);
			base.Controls.AddRange(new Control[] { this.labelInclude0, this.ctlFilter1, this.btnPreview, this.btnCancel, this.label2, this.cboSort, this.gbFields, this.label1, this.ctlFilter });
			base.Name = "frmFilterAdvancedPeriodLOAlletra";
			this.Text = "Filter Leaves of Absence";
			this.gbFields.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private void chkReason_CheckedChanged(object sender, EventArgs e)
		{
		}
	}
}
