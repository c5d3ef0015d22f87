/*
 * Collects a group of employees, an effective date, a percent, an amount, stop and start events
 * and a rounding choice, then hands them all to EmployeeCompensations.Raise in one call.
 * ShowDialog stores the Global, loads both event lists and preselects defaults. btnOK_Click checks
 * the selections, registers the employee IDs as a batch with Batches.Prepare, and passes the batch
 * ID rather than the ID array to Raise on the same connection. On success it calls the people
 * sync's RaiseDirtyIfClean and closes with OK; a FriendlyException or SqlException is shown and
 * the dialog stays open.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Records one pay change for a group of employees: from the effective date each chosen
	/// employee's current compensation is stopped with the stop event and a new one started with
	/// the start event, raised by the percent and then by the amount, rounded (or cut) to the
	/// chosen number of decimals.
	/// </summary>
	public class frmGroupRaise : System.Windows.Forms.Form
	{
		private SelriVel.ctlEmployeesList ctlEmployees;
		private System.Windows.Forms.Label lblEffective;
		private System.Windows.Forms.DateTimePicker dtEffective;
		private System.Windows.Forms.Label lblPercent;
		private System.Windows.Forms.NumericUpDown nudPercent;
		private System.Windows.Forms.Label lblAmount;
		private System.Windows.Forms.NumericUpDown nudAmount;
		private System.Windows.Forms.Label lblStop;
		private SelriVel.ctlSelectECStopEvent ctlStopEvent;
		private System.Windows.Forms.Label lblStart;
		private SelriVel.ctlSelectECStartEvent ctlStartEvent;
		private System.Windows.Forms.Label lblPrecision;
		private System.Windows.Forms.NumericUpDown nudPrecision;
		private System.Windows.Forms.CheckBox chkTruncate;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public frmGroupRaise()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlEmployees.Init(global);
			ctlStopEvent.Init(global);
			ctlStopEvent.Requery();
			ctlStartEvent.Init(global);
			// Items are scanned only after Requery has filled them. If every item carries the
			// flag, the selection stays as Requery left it, and btnOK_Click's IsNull check stops
			// an empty choice.
			ctlStartEvent.Requery();
			// A pay change opens on the first events that are not a termination or a hire (flag 1).
			foreach (EmployeeCompensationEventStopSelect item in ctlStopEvent.Items)
				if ((item.Flags & EmployeeCompensationEventStopFlagEnum.Terminated) == 0) { ctlStopEvent.SelectedInt = item.EventID; break; }
			foreach (EmployeeCompensationEventStartSelect item in ctlStartEvent.Items)
				if ((item.Flags & EmployeeCompensationEventStartFlagEnum.Hire) == 0) { ctlStartEvent.SelectedInt = item.EventID; break; }
			dtEffective.Value = DateTime.Today;
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			int[] employeeIDs = ctlEmployees.GetEmployeeIDs();
			if (employeeIDs.Length == 0)
			{
				StandardMsgs.Warn(this, "Choose the employees whose pay changes.", "No Employees");
				return;
			}
			if (ctlStopEvent.SelectedID.IsNull || ctlStartEvent.SelectedID.IsNull)
			{
				StandardMsgs.Warn(this, "Choose the events that stop the old pay and start the new pay.", "No Events");
				return;
			}
			try
			{
				using (SqlConnection connection = m_oGlobal.OpenConnection())
				{
					int batchID = Batches.Prepare(connection, employeeIDs);
					// Date drops the picker's time of day. The precision box allows 0 to 4 with no
					// decimal places, so the int cast loses nothing.
					EmployeeCompensations.Raise(connection, dtEffective.Value.Date, batchID, ctlAxNUD.ValueShown(nudPercent), ctlAxNUD.ValueShown(nudAmount),
						ctlStopEvent.SelectedInt, ctlStartEvent.SelectedInt, (int)ctlAxNUD.ValueShown(nudPrecision), chkTruncate.Checked);
				}
			}
			catch (FriendlyException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Pay Change Failed");
				return;
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Pay Change Failed");
				return;
			}
			// Reached only when Prepare and Raise both returned without throwing.
			m_oGlobal.Syncs.PeopleSync.RaiseDirtyIfClean();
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
		/// Places a caption at x 8 and its field at x 128 on the same row, both anchored
		/// bottom-left, so the rows move with the buttons while the list above stretches.
		/// </summary>
		private void Row(Label label, string text, Control field, int top, int tabIndex)
		{
			label.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			label.Location = new System.Drawing.Point(8, top);
			label.Size = new System.Drawing.Size(120, 21);
			label.Text = text;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			field.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			field.Location = new System.Drawing.Point(128, top);
			// Callers that need another width must set Size after calling Row, as nudPrecision
			// does.
			field.Size = new System.Drawing.Size(200, 21);
			field.TabIndex = tabIndex;
		}

		private void InitializeComponent()
		{
			this.ctlEmployees = new SelriVel.ctlEmployeesList();
			this.lblEffective = new System.Windows.Forms.Label();
			this.dtEffective = new System.Windows.Forms.DateTimePicker();
			this.lblPercent = new System.Windows.Forms.Label();
			this.nudPercent = new System.Windows.Forms.NumericUpDown();
			this.lblAmount = new System.Windows.Forms.Label();
			this.nudAmount = new System.Windows.Forms.NumericUpDown();
			this.lblStop = new System.Windows.Forms.Label();
			this.ctlStopEvent = new SelriVel.ctlSelectECStopEvent();
			this.lblStart = new System.Windows.Forms.Label();
			this.ctlStartEvent = new SelriVel.ctlSelectECStartEvent();
			this.lblPrecision = new System.Windows.Forms.Label();
			this.nudPrecision = new System.Windows.Forms.NumericUpDown();
			this.chkTruncate = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEmployees
			// 
			this.ctlEmployees.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmployees.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployees.Name = "ctlEmployees";
			this.ctlEmployees.Size = new System.Drawing.Size(560, 264);
			this.ctlEmployees.TabIndex = 0;
			Row(this.lblEffective, "Effective", this.dtEffective, 280, 1);
			Row(this.lblPercent, "Raise by Percent", this.nudPercent, 304, 2);
			Row(this.lblAmount, "Then by Amount", this.nudAmount, 328, 3);
			Row(this.lblStop, "Old Pay Stop Event", this.ctlStopEvent, 352, 4);
			Row(this.lblStart, "New Pay Start Event", this.ctlStartEvent, 376, 5);
			Row(this.lblPrecision, "Decimal Places", this.nudPrecision, 400, 6);
			this.dtEffective.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.nudPercent.DecimalPlaces = 4;
			this.nudPercent.Minimum = -100;
			this.nudPercent.Maximum = 99999;
			this.nudAmount.DecimalPlaces = 2;
			this.nudAmount.Minimum = -1000000;
			this.nudAmount.Maximum = 1000000;
			this.ctlStopEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlStartEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.nudPrecision.Maximum = 4;
			this.nudPrecision.Value = 2;
			this.nudPrecision.Size = new System.Drawing.Size(48, 21);
			// 
			// chkTruncate
			// 
			this.chkTruncate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.chkTruncate.Location = new System.Drawing.Point(184, 400);
			this.chkTruncate.Name = "chkTruncate";
			this.chkTruncate.Size = new System.Drawing.Size(144, 21);
			this.chkTruncate.TabIndex = 7;
			this.chkTruncate.Text = "Cut off, don't round";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(368, 432);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(472, 432);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// frmGroupRaise
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 464);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEmployees, this.lblEffective, this.dtEffective, this.lblPercent, this.nudPercent,
				this.lblAmount, this.nudAmount, this.lblStop, this.ctlStopEvent, this.lblStart, this.ctlStartEvent,
				this.lblPrecision, this.nudPrecision, this.chkTruncate, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmGroupRaise";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Record Group Pay Change";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
