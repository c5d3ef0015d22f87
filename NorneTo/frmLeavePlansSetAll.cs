/*
 * Asks for a leave plan, a start date, and whether to record unused leave, then puts every
 * employee on that plan from that date. The static ShowDialog creates the form, loads the plan
 * list before showing it, and writes only when OK was pressed and a plan is selected. After the
 * write it requeries the leave sync.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace NorneTo
{
	/// <summary>
	/// Puts every employee on one leave plan from a start date: existing leave is cleared and all
	/// leave the plan grants is recreated (the enrollment page's "set everyone's accrual" link).
	/// </summary>
	public class frmLeavePlansSetAll : System.Windows.Forms.Form
	{
		private Label label1;
		private SelriVel.ctlSelectLeavePlan ctlPlan;
		private Label label2;
		private DateTimePicker dtpStart;
		private CheckBox chkRecordUnused;
		private Button btnOK;
		private Button btnCancel;

		public frmLeavePlansSetAll()
		{
			InitializeComponent();
		}

		public static void ShowDialog(IWin32Window owner, Global global)
		{
			using (frmLeavePlansSetAll frm = new frmLeavePlansSetAll())
			{
				frm.ctlPlan.Init(global);
				frm.ctlPlan.Requery();
				// Cancel, or OK with no plan selected, returns without touching the database.
				if (frm.ShowDialog(owner) != DialogResult.OK || frm.ctlPlan.SelectedID.IsNull)
					return;
				using (SqlConnection cn = global.OpenConnection())
				{
					// Only the date part of the start is used, and the check box decides whether
					// unused leave is recorded.
					EmployeeLeavePlans.ClearAndSetAll(cn, frm.ctlPlan.SelectedID, frm.dtpStart.Value.Date, frm.chkRecordUnused.Checked);
					global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.EmployeeLeavePlanChanged | RequeryLeaveReasonEnum.OtherPeriodsEarnedChange);
				}
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.ctlPlan = new SelriVel.ctlSelectLeavePlan();
			this.label2 = new Label();
			this.dtpStart = new DateTimePicker();
			this.chkRecordUnused = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.Text = "Leave plan:";
			this.ctlPlan.Location = new System.Drawing.Point(104, 8);
			this.ctlPlan.Size = new System.Drawing.Size(232, 21);
			this.ctlPlan.TabIndex = 0;
			this.label2.Location = new System.Drawing.Point(8, 43);
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.Text = "Starting:";
			this.dtpStart.Format = DateTimePickerFormat.Short;
			this.dtpStart.Location = new System.Drawing.Point(104, 40);
			this.dtpStart.Size = new System.Drawing.Size(112, 20);
			this.dtpStart.TabIndex = 1;
			this.chkRecordUnused.Location = new System.Drawing.Point(104, 68);
			this.chkRecordUnused.Size = new System.Drawing.Size(232, 24);
			this.chkRecordUnused.TabIndex = 2;
			this.chkRecordUnused.Text = "Record unused leave";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(136, 104);
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(240, 104);
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(344, 136);
			this.Controls.AddRange(new Control[] {this.label1, this.ctlPlan, this.label2, this.dtpStart,
				this.chkRecordUnused, this.btnOK, this.btnCancel});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeavePlansSetAll";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Set Everyone's Accrual";
			this.ResumeLayout(false);
		}
	}
}
