/*
 * Shows a modal dialog that collects an employee, a leave type and a departing/last-day-off date
 * range, then passes them to frmLeaveUsedAdd as either a single span or a recurring schedule
 * chosen in frmRecurring. OurShowDialog opens the shared connection only long enough to fill the
 * two pickers, sets the dates without firing the save-enable handler, and then shows the form. On
 * OK or Recurring the form hides itself and Save opens the entry dialog. If that dialog asks for
 * another entry, this form reappears; otherwise the collected requery arguments go to the leave
 * sync and the form closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;

namespace PrivaFen
{
	public class frmLeavePreAdd : System.Windows.Forms.Form
	{
		#region Controls
		protected SelriVel.ctlSelectLeaveType ctlTypeID;
		protected System.Windows.Forms.Label label1;
		protected SelriVel.ctlSelectEmployee ctlEmployeeID;
		protected System.Windows.Forms.Label lblEmployee;
		protected System.Windows.Forms.GroupBox Dates;
		protected System.Windows.Forms.DateTimePicker dtpReturning;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.DateTimePicker dtpDeparting;
		protected System.Windows.Forms.Label lblDeparting;
		protected System.Windows.Forms.Button btnRecurring;
		protected System.Windows.Forms.Button btnClose;
		protected System.Windows.Forms.Button btnSave;
		#endregion

		/// <summary>
		/// Enables Save when a date picker changes; the Departing and Returning setters detach it
		/// so that setting dates in code does not count as an edit.
		/// </summary>
		protected EventHandler m_oHandler;

		/// <summary>
		/// Set once any entry dialog reports a save, and kept across repeated entries; reset per
		/// showing, it decides whether the sync requery runs when the form closes.
		/// </summary>
		bool m_fSaved;

		protected System.Windows.Forms.Button btnAvailable;
		WellaRia.Global m_oGlobal;
		#region Constructor, Dispose
		void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// The same list is handed to every frmLeaveUsedAdd in this session, and on close it is
		/// converted to RequeryLeaveArgs[] for the leave sync.
		/// </summary>
		ArrayList m_oNewArgs = new ArrayList();

		public frmLeavePreAdd()
		{
			InitializeComponent();

			// A stop date passed to OurShowDialog that is later than three years from today makes
			// the Returning setter throw, because DateTimePicker rejects values above MaxDate.
			dtpReturning.MaxDate = DateTime.Today.AddYears(3);

			m_oHandler = new EventHandler(EnableSave);
		}

		#region Properties
		public void ShowDialog(IWin32Window owner, WellaRia.Global global, NullableID employeeID, DateTime start, DateTime stop)
		{
			// Zero is passed as the leave-type option mask, so no option flags are set.
			OurShowDialog(owner, global, employeeID, start, stop, 0);
		}
		protected void OurShowDialog(IWin32Window owner, WellaRia.Global global, NullableID employeeID, DateTime start,
			DateTime stop, SelriVel.SelectLeaveTypeOptionEnum optionMask)
		{
			m_oGlobal = global;
			m_fSaved = false;

			// The finally block closes the connection even when a Requery throws, so it is open
			// only while the pickers load.
			m_oGlobal.Connection.Open();

			try
			{
				ctlTypeID.Requery(
					m_oGlobal.Connection,
					m_oGlobal.UserSettings.LeaveTypeIDLastAdded,
					optionMask);

				if (employeeID.IsNull)
				{
					ctlEmployeeID.Requery(m_oGlobal.Connection, "<Unspecified>");
				}
				else
				{
					ctlEmployeeID.Requery(m_oGlobal.Connection, employeeID);
				}
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}

			Departing = start;
			Returning = stop;

			base.ShowDialog(owner);
		}
		public int TypeID
		{
			get { return ctlTypeID.TypeID; }
			set { ctlTypeID.TypeID = value; }
		}
		public int EmployeeID
		{
			get { return ctlEmployeeID.SelectedInt; }
		}
		public DateTime Departing
		{
			get { return dtpDeparting.Value; }
			set
			{
				dtpDeparting.ValueChanged -= m_oHandler;
				dtpDeparting.Value = value;
				dtpDeparting.ValueChanged += m_oHandler;
			}
		}
		public DateTime Returning
		{
			get { return dtpReturning.Value; }
			set
			{
				dtpReturning.ValueChanged -= m_oHandler;
				dtpReturning.Value = value;
				dtpReturning.ValueChanged += m_oHandler;
			}
		}
		#endregion
		#region Dispose, InitializeComponent
		protected override void Dispose( bool disposing )
		{
			if (disposing)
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
			this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlEmployeeID = new SelriVel.ctlSelectEmployee();
			this.lblEmployee = new System.Windows.Forms.Label();
			this.Dates = new System.Windows.Forms.GroupBox();
			this.dtpReturning = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.dtpDeparting = new System.Windows.Forms.DateTimePicker();
			this.lblDeparting = new System.Windows.Forms.Label();
			this.btnRecurring = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnAvailable = new System.Windows.Forms.Button();
			this.Dates.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.Location = new System.Drawing.Point(120, 32);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(176, 21);
			this.ctlTypeID.TabIndex = 3;
			this.ctlTypeID.TypeID = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "Type of Leave";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlEmployeeID.Location = new System.Drawing.Point(120, 8);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.SelectedIndex = -1;
			this.ctlEmployeeID.SelectedInt = 0;
			this.ctlEmployeeID.SelectedValue = null;
			this.ctlEmployeeID.Size = new System.Drawing.Size(176, 21);
			this.ctlEmployeeID.TabIndex = 1;
			// 
			// lblEmployee
			// 
			this.lblEmployee.Location = new System.Drawing.Point(8, 8);
			this.lblEmployee.Name = "lblEmployee";
			this.lblEmployee.Size = new System.Drawing.Size(112, 21);
			this.lblEmployee.TabIndex = 0;
			this.lblEmployee.Text = "Departing Employee";
			this.lblEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Dates
			// 
			this.Dates.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.dtpReturning,
						this.label4,
						this.dtpDeparting,
						this.lblDeparting});
			this.Dates.Location = new System.Drawing.Point(8, 64);
			this.Dates.Name = "Dates";
			this.Dates.Size = new System.Drawing.Size(216, 80);
			this.Dates.TabIndex = 4;
			this.Dates.TabStop = false;
			this.Dates.Text = "Time Off";
			// 
			// dtpReturning
			// 
			this.dtpReturning.CustomFormat = "M/d/yy";
			this.dtpReturning.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpReturning.Location = new System.Drawing.Point(104, 48);
			this.dtpReturning.Name = "dtpReturning";
			this.dtpReturning.Size = new System.Drawing.Size(104, 20);
			this.dtpReturning.TabIndex = 8;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 21);
			this.label4.TabIndex = 7;
			this.label4.Text = "&Last Day Off";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpDeparting
			// 
			this.dtpDeparting.CustomFormat = "M/d/yy";
			this.dtpDeparting.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDeparting.Location = new System.Drawing.Point(104, 24);
			this.dtpDeparting.Name = "dtpDeparting";
			this.dtpDeparting.Size = new System.Drawing.Size(104, 20);
			this.dtpDeparting.TabIndex = 6;
			this.dtpDeparting.Value = new System.DateTime(2003, 12, 9, 0, 0, 0, 0);
			// 
			// lblDeparting
			// 
			this.lblDeparting.Location = new System.Drawing.Point(32, 24);
			this.lblDeparting.Name = "lblDeparting";
			this.lblDeparting.Size = new System.Drawing.Size(72, 21);
			this.lblDeparting.TabIndex = 5;
			this.lblDeparting.Text = "&Departing";
			this.lblDeparting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRecurring
			// 
			this.btnRecurring.Location = new System.Drawing.Point(232, 112);
			this.btnRecurring.Name = "btnRecurring";
			this.btnRecurring.Size = new System.Drawing.Size(96, 24);
			this.btnRecurring.TabIndex = 11;
			this.btnRecurring.Text = "&Recurring...";
			this.btnRecurring.Click += new System.EventHandler(this.btnRecurring_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(128, 152);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 12;
			this.btnClose.Text = "&Cancel";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(232, 152);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 13;
			this.btnSave.Text = "&OK";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnAvailable
			// 
			this.btnAvailable.Location = new System.Drawing.Point(232, 80);
			this.btnAvailable.Name = "btnAvailable";
			this.btnAvailable.Size = new System.Drawing.Size(96, 24);
			this.btnAvailable.TabIndex = 10;
			this.btnAvailable.Text = "&Available...";
			this.btnAvailable.Click += new System.EventHandler(this.btnAvailable_Click);
			// 
			// frmLeavePreAdd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 181);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.btnAvailable,
						this.btnClose,
						this.btnSave,
						this.btnRecurring,
						this.Dates,
						this.ctlEmployeeID,
						this.lblEmployee,
						this.ctlTypeID,
						this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeavePreAdd";
			this.ShowInTaskbar = false;
			this.Text = "Schedule Leave";
			this.Dates.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Process
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (ctlEmployeeID.SelectedID.IsNull)
			{
				StandardMsgs.Err(this, "An employee must be selected.", "Select an Employee");
				return;
			}
			// Equal dates pass this check, so a one-day leave has Departing equal to Last Day Off.
			if (dtpReturning.Value < dtpDeparting.Value)
			{
				StandardMsgs.Err(this, "Employees cannot return before they depart.", "Invalid Dates");
				return;
			}

			// The form hides while the entry dialog runs, and Save either shows it again or closes
			// it.
			Hide();
			Save(null);
		}

		private void btnRecurring_Click(object sender, System.EventArgs e)
		{
			if (ctlEmployeeID.SelectedID.IsNull)
			{
				StandardMsgs.Err(this, "An employee must be selected.", "Select an Employee");
				return;
			}

			frmRecurring frm = new frmRecurring();

			frm.ShowDialog(this, "Recurring Leave", dtpDeparting.Value, dtpReturning.Value);
			// Cancelling the recurring dialog leaves this form open with its inputs unchanged.
			if (frm.DialogResult != DialogResult.OK)
			{
				return;
			}

			Hide();
			Save(frm.GetSelected());
		}
		private void btnAvailable_Click(object sender, System.EventArgs e)
		{
			if (ctlEmployeeID.SelectedID.IsNull)
			{
				StandardMsgs.Err(this, "An employee must be selected.", "Select an Employee");
				return;
			}
			frmLeavePaidAvailable frm = new frmLeavePaidAvailable();
			frm.ShowDialog(this, m_oGlobal.Connection, EmployeeID, TypeID,Departing);
		}

		void Save(RecurringTask recurring)
		{
			// The type is stored before the entry dialog opens, and stored again from the picker's
			// SelectedID on close if anything was saved.
			m_oGlobal.UserSettings.LeaveTypeIDLastAdded = TypeID;

			frmLeaveUsedAdd frm = new frmLeaveUsedAdd();
			if (recurring == null)
			{
				frm.ShowDialog(
					this,
					m_oGlobal.Connection,
					m_oGlobal.CompanySettings,
					EmployeeID,
					TypeID,
					Departing,
					Returning,
					m_oGlobal.Syncs.LeaveSync,
					m_oNewArgs);
			}
			else
			{
				frm.ShowDialog(this,
					m_oGlobal.Connection,
					m_oGlobal.CompanySettings,
					EmployeeID,
					TypeID,
					recurring,
					m_oNewArgs);
			}

			if (frm.Saved)
			{
				m_fSaved = true;
			}

			// Another keeps the session open, so m_oNewArgs and m_fSaved carry over into the next
			// entry.
			if (frm.Another)
			{
				Show();
			}
			else
			{
				// The leave sync is requeried only if at least one entry in this session was
				// saved.
				if (m_fSaved)
				{
					m_oGlobal.UserSettings.LeaveTypeIDLastAdded = ctlTypeID.SelectedID.ID;
					m_oGlobal.Syncs.LeaveSync.RequeryBCEntryAdded(
						(TorreRix.RequeryLeaveArgs[])m_oNewArgs.ToArray(typeof(TorreRix.RequeryLeaveArgs)));
				}
				Close();
			}
		}
		#endregion
	}
}
