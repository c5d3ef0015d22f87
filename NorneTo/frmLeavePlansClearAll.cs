/*
 * Asks for a start date and then clears every employee's leave plan from that date. The static
 * ShowDialog runs the whole flow: it shows the form, stops on anything but OK, writes the change
 * and has the leave sync requery.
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
	/// Clears every employee's leave accrual from a start date (the enrollment page's "clear
	/// everyone's leave accrual" link): the employees are left on no plan.
	/// </summary>
	public class frmLeavePlansClearAll : System.Windows.Forms.Form
	{
		private Label label1;
		private DateTimePicker dtpStart;
		private Button btnOK;
		private Button btnCancel;

		public frmLeavePlansClearAll()
		{
			InitializeComponent();
		}

		public static void ShowDialog(IWin32Window owner, Global global)
		{
			using (frmLeavePlansClearAll frm = new frmLeavePlansClearAll())
			{
				if (frm.ShowDialog(owner) != DialogResult.OK)
					return;
				using (SqlConnection cn = global.OpenConnection())
				{
					// Passes a null plan ID and false for recording unused leave. Only the date
					// part of the picker's value is used.
					EmployeeLeavePlans.ClearAndSetAll(cn, NullableInt.Null, frm.dtpStart.Value.Date, false);
					// Runs after the write, so that LeaveSync2 reloads for both a plan change and
					// changed earned periods.
					global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.EmployeeLeavePlanChanged | RequeryLeaveReasonEnum.OtherPeriodsEarnedChange);
				}
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.dtpStart = new DateTimePicker();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.Text = "Clear everyone's accrual starting:";
			this.dtpStart.Format = DateTimePickerFormat.Short;
			this.dtpStart.Location = new System.Drawing.Point(208, 8);
			this.dtpStart.Size = new System.Drawing.Size(112, 20);
			this.dtpStart.TabIndex = 0;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(120, 40);
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(224, 40);
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(328, 72);
			this.Controls.AddRange(new Control[] {this.label1, this.dtpStart, this.btnOK, this.btnCancel});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeavePlansClearAll";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Clear Everyone's Accrual";
			this.ResumeLayout(false);
		}
	}
}
