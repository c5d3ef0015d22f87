/*
 * Loads one dialog either from the employee's latest entry, for an add, or from a stored entry,
 * for an update, and writes it back when OK is pressed. Both entry points set the employee, pay
 * step and CompensationID, then call Init, which fills the five pick lists and clears Saved.
 * CompensationID also sets the mode: zero makes btnOK_Click insert and keep the new ID, any other
 * value updates that row. A failed write leaves the dialog open with Saved still false.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// Adds or edits one entry of an employee's compensation history: the position and
	/// employment status held, the pay and its period, other compensation, the dates and the
	/// events that started and stopped it, whether it is budgeted, and a note. OK writes it;
	/// Saved and CompensationID tell the caller what was written.
	/// </summary>
	public class frmEmployeeCompensation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPosition;
		private SelriVel.ctlSelectPosition ctlPosition;
		private System.Windows.Forms.Label lblStatus;
		private SelriVel.ctlSelectEmploymentStatus ctlStatus;
		private System.Windows.Forms.Label lblPay;
		private PrisaTia.ctlAxNUD nudPay;
		private SelriVel.ctlSelectPeriod ctlPeriod;
		private System.Windows.Forms.Label lblOther;
		private System.Windows.Forms.TextBox txtOther;
		private System.Windows.Forms.Label lblStart;
		private PrisaTia.ctlAxDateTimePicker dtStart;
		private SelriVel.ctlSelectECStartEvent ctlStartEvent;
		private System.Windows.Forms.Label lblStop;
		private PrisaTia.ctlAxDateTimePicker dtStop;
		private SelriVel.ctlSelectECStopEvent ctlStopEvent;
		private System.Windows.Forms.CheckBox chkBudgeted;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept from Init so btnOK_Click can open its own connection.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		private int m_iEmployeeID;
		/// <summary>
		/// Set by either entry point and written unchanged on save, so an edit keeps the entry's
		/// stored pay step.
		/// </summary>
		private int m_iPayStepID;

		public bool Saved;
		public int CompensationID;

		public frmEmployeeCompensation()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A new entry for the employee, starting on start (today when null).
		/// </summary>
		public void ShowDialogForAdd(IWin32Window owner, QuaroTo.Global global, int employeeID, NullableDate start)
		{
			m_iEmployeeID = employeeID;
			// Zero is the add mode that btnOK_Click tests before choosing insert.
			CompensationID = 0;
			EmployeeCompensation item;
			// The dialog has no pay step choice: a new entry takes the first pay step, as imported employees do.
			// The rest starts from the employee's latest entry, if there is one.
			using (SqlConnection connection = global.OpenConnection())
			{
				m_iPayStepID = PaySteps.GetFirstPayStepIDv26(connection).ID;
				item = EmployeeCompensations.GetDefaults(connection, employeeID);
			}
			// With no earlier entry every list starts unselected and the pay keeps its designer
			// value.
			if (item == null)
				Init(global, NullableInt.Null, NullableInt.Null, NullableInt.Null, NullableInt.Null, NullableInt.Null);
			else
			{
				Init(global, NullableInt.Int(item.PositionID), NullableInt.Int(item.EmploymentStatusID), NullableInt.Int(item.PeriodID),
					NullableInt.Int(item.StartEventID), item.StopEventID);
				// Only the choices and the pay are carried over; other compensation, budgeted and
				// note start empty.
				nudPay.Value = new NullableDecimal(item.BasePay);
			}
			// A null start becomes today, and the stop always starts empty on an add.
			dtStart.Value = start.IsNull ? new NullableDate(DateTime.Today) : start;
			dtStop.Value = NullableDate.Null;
			Text = "Add Compensation";
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int compensationID)
		{
			EmployeeCompensationSelect item;
			using (SqlConnection connection = global.OpenConnection())
			{
				item = EmployeeCompensations.Select(connection, compensationID);
			}
			// A nonzero value here makes OK update this row rather than insert.
			CompensationID = compensationID;
			m_iEmployeeID = item.EmployeeID;
			m_iPayStepID = item.PayStepID;
			Init(global, NullableInt.Int(item.PositionID), NullableInt.Int(item.EmploymentStatusID), NullableInt.Int(item.PeriodID),
				NullableInt.Int(item.StartEventID), item.StopEventID);
			nudPay.Value = new NullableDecimal(item.BasePay);
			txtOther.Text = item.OtherCompensation;
			dtStart.Value = new NullableDate(item.Start);
			dtStop.Value = item.Stop;
			chkBudgeted.Checked = item.Budgeted;
			txtNote.Text = item.Note;
			Text = "Edit Compensation for " + item.EmployeeFullName;
			ShowDialog(owner);
		}

		/// <summary>
		/// Only position, status and period are requeried on the shared connection; the two event
		/// lists take none.
		/// </summary>
		private void Init(QuaroTo.Global global, NullableInt positionID, NullableInt statusID, NullableInt periodID, NullableInt startEventID, NullableInt stopEventID)
		{
			m_oGlobal = global;
			Saved = false;
			ctlPosition.Init(global);
			ctlStatus.Init(global);
			ctlPeriod.Init(global);
			ctlStartEvent.Init(global);
			ctlStopEvent.Init(global);
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlPosition.Requery(connection, positionID, "");
				ctlStatus.Requery(connection, statusID);
				ctlPeriod.Requery(connection, periodID, "");
			}
			ctlStartEvent.Requery(startEventID, "");
			// The stop list offers an empty choice labelled <None>, which is why its ID may be
			// null on save.
			ctlStopEvent.Requery(stopEventID, "<None>");
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The stop event, both dates and the pay are not checked here; only these four choices
			// are required.
			if (ctlPosition.SelectedID.IsNull || ctlStatus.SelectedID.IsNull || ctlPeriod.SelectedID.IsNull || ctlStartEvent.SelectedID.IsNull)
			{
				StandardMsgs.Warn(this, "Choose the position, employment status, pay period and start event.", "Missing Choice");
				return;
			}
			EmployeeCompensation item = new EmployeeCompensation();
			item.PositionID = ctlPosition.SelectedInt;
			item.EmploymentStatusID = ctlStatus.SelectedInt;
			item.PeriodID = ctlPeriod.SelectedInt;
			item.BasePay = nudPay.Value.Decimal;
			item.OtherCompensation = txtOther.Text;
			item.Start = dtStart.Value.Date;
			item.Stop = dtStop.Value;
			item.StartEventID = ctlStartEvent.SelectedInt;
			// Kept as a nullable ID, unlike the four required choices read with SelectedInt.
			item.StopEventID = ctlStopEvent.SelectedID;
			item.Budgeted = chkBudgeted.Checked;
			item.Note = txtNote.Text;
			item.PayStepID = m_iPayStepID;
			try
			{
				using (SqlConnection connection = m_oGlobal.OpenConnection())
				{
					// The ID returned by Insert lets the caller find the new row after the dialog
					// closes.
					if (CompensationID == 0)
						CompensationID = item.Insert(connection, m_iEmployeeID);
					else
						item.Update(connection, CompensationID);
				}
			}
			catch (SqlException ex)
			{
				// The dialog stays open with Saved false, and on a failed add CompensationID is
				// still zero.
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
			Saved = true;
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out one label-and-field row: the label at x 8, 112 wide, the field at x 120 in the
		/// given width. For example, top 56 and width 96 put Pay at (120, 56), leaving room for the
		/// period list placed by hand at x 224.
		/// </summary>
		private void Row(Label label, string text, Control field, int top, int width, int tabIndex)
		{
			label.Location = new System.Drawing.Point(8, top);
			label.Size = new System.Drawing.Size(112, 21);
			label.Text = text;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			field.Location = new System.Drawing.Point(120, top);
			field.Size = new System.Drawing.Size(width, 21);
			field.TabIndex = tabIndex;
		}

		private void InitializeComponent()
		{
			this.lblPosition = new System.Windows.Forms.Label();
			this.ctlPosition = new SelriVel.ctlSelectPosition();
			this.lblStatus = new System.Windows.Forms.Label();
			this.ctlStatus = new SelriVel.ctlSelectEmploymentStatus();
			this.lblPay = new System.Windows.Forms.Label();
			this.nudPay = new PrisaTia.ctlAxNUD();
			this.ctlPeriod = new SelriVel.ctlSelectPeriod();
			this.lblOther = new System.Windows.Forms.Label();
			this.txtOther = new System.Windows.Forms.TextBox();
			this.lblStart = new System.Windows.Forms.Label();
			this.dtStart = new PrisaTia.ctlAxDateTimePicker();
			this.ctlStartEvent = new SelriVel.ctlSelectECStartEvent();
			this.lblStop = new System.Windows.Forms.Label();
			this.dtStop = new PrisaTia.ctlAxDateTimePicker();
			this.ctlStopEvent = new SelriVel.ctlSelectECStopEvent();
			this.chkBudgeted = new System.Windows.Forms.CheckBox();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			Row(this.lblPosition, "Position", this.ctlPosition, 8, 288, 0);
			Row(this.lblStatus, "Employment Status", this.ctlStatus, 32, 288, 1);
			Row(this.lblPay, "Pay", this.nudPay, 56, 96, 2);
			Row(this.lblOther, "Other Compensation", this.txtOther, 80, 288, 4);
			Row(this.lblStart, "Start", this.dtStart, 104, 104, 5);
			Row(this.lblStop, "Stop", this.dtStop, 128, 104, 7);
			Row(this.lblNote, "Note", this.txtNote, 176, 288, 10);
			this.ctlPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.nudPay.DecimalPlaces = 2;
			this.nudPay.Maximum = 100000000;
			this.ctlPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPeriod.Location = new System.Drawing.Point(224, 56);
			this.ctlPeriod.Size = new System.Drawing.Size(184, 21);
			this.ctlPeriod.TabIndex = 3;
			this.txtOther.MaxLength = 4000;
			this.dtStop.ShowCheckbox = true;
			this.ctlStartEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlStartEvent.Location = new System.Drawing.Point(232, 104);
			this.ctlStartEvent.Size = new System.Drawing.Size(176, 21);
			this.ctlStartEvent.TabIndex = 6;
			this.ctlStopEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlStopEvent.Location = new System.Drawing.Point(232, 128);
			this.ctlStopEvent.Size = new System.Drawing.Size(176, 21);
			this.ctlStopEvent.TabIndex = 8;
			// 
			// chkBudgeted
			// 
			this.chkBudgeted.Location = new System.Drawing.Point(120, 152);
			this.chkBudgeted.Name = "chkBudgeted";
			this.chkBudgeted.Size = new System.Drawing.Size(160, 20);
			this.chkBudgeted.TabIndex = 9;
			this.chkBudgeted.Text = "&Budgeted";
			this.txtNote.Multiline = true;
			this.txtNote.MaxLength = 4000;
			this.txtNote.Size = new System.Drawing.Size(288, 64);
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(208, 248);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 248);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// frmEmployeeCompensation
			// 
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblPosition, this.ctlPosition, this.lblStatus, this.ctlStatus, this.lblPay, this.nudPay, this.ctlPeriod,
				this.lblOther, this.txtOther, this.lblStart, this.dtStart, this.ctlStartEvent, this.lblStop, this.dtStop,
				this.ctlStopEvent, this.chkBudgeted, this.lblNote, this.txtNote, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeCompensation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Compensation";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
