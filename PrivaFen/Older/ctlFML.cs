/*
 * A Windows Forms control for viewing and editing one FMLA record: its status, qualifying event,
 * authorizing employee and dates, certification dates, recertification period, note and denial
 * reason. Call InitFML first; it stores the connection, fills the event and employee lists, and
 * resets every field with no record ID. User edits reach MaybeRaiseDirty through the change
 * handlers. That method sets Dirty and raises DirtyRaised once, until Dirty is cleared again. Save
 * builds an FMLA object from the controls through GetFMLA, then inserts it or updates it in the
 * caller's transaction, depending on whether an ID is held.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
	public class ctlFML : System.Windows.Forms.UserControl
	{
		protected PrisaTia.ctlAxDateTimePicker dtpAnticipatedLastDayOff;
		protected System.Windows.Forms.Label label14;
		protected System.Windows.Forms.TabControl tabControl1;
		protected System.Windows.Forms.TabPage tpCertification;
		protected System.Windows.Forms.TabPage tpNote;
		protected System.Windows.Forms.CheckBox chkWaiveReCert;
		protected System.Windows.Forms.Label label12;
		protected PrisaTia.ctlAxDateTimePicker dtpEmployerLast;
		protected System.Windows.Forms.Label label9;
		protected PrisaTia.ctlAxDateTimePicker dtpEmployeeLast;
		protected System.Windows.Forms.Label label8;
		protected PrisaTia.ctlAxDateTimePicker dtpEmployeeFirst;
		protected System.Windows.Forms.Label label11;
		protected System.Windows.Forms.NumericUpDown nudRecertificationPeriod;
		protected System.Windows.Forms.CheckBox chkWaiveCert;
		protected System.Windows.Forms.Label label10;
		protected PrisaTia.ctlAxDateTimePicker dtpEmployerFirst;
		protected System.Windows.Forms.TextBox txtNote;
		protected System.Windows.Forms.Label lblNote;
		protected System.Windows.Forms.TextBox txtDenialReason;
		protected System.Windows.Forms.Label lblReasonForDenial;
		protected System.Windows.Forms.Button btnEvents;
		protected System.Windows.Forms.Label label1;
		protected SelriVel.ctlSelectQualifyingEvent ctlEvent;
		protected System.Windows.Forms.GroupBox grpStatus;
		protected System.Windows.Forms.RadioButton rdoPending;
		protected System.Windows.Forms.RadioButton rdoDenied;
		protected System.Windows.Forms.RadioButton rdoApproved;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label5;
		protected PrisaTia.ctlAxDateTimePicker dtpAuthorized;
		protected SelriVel.ctlSelectEmployee ctlAuthorizedEmployeeID;
		protected System.Data.SqlClient.SqlConnection m_oConnection;
		/// <summary>
		/// Stored as one delegate so the property setters can detach and reattach it around
		/// programmatic changes; after the first assignment it stays attached, so later user edits
		/// to those controls raise Dirty whether or not a record ID exists.
		/// </summary>
		private System.EventHandler m_oDirtyHandler;
		/// <summary>
		/// True only while the Status setter runs, so StatusChanged skips relabelling and dirty
		/// marking during that time.
		/// </summary>
		private bool m_fDisableStatusChanged = false;
		public bool Dirty = false;
		public bool Saved = false;

		/// <summary>
		/// Null for a record not yet saved; Save fills it with the ID that Insert returns. Its
		/// nullness decides insert versus update and whether RaiseDirtyIfNotNull reports edits.
		/// </summary>
		protected WelleFen.NullableID m_oFMLAID = new NullableID();

		private System.ComponentModel.Container components = null;

		public event System.EventHandler DirtyRaised;

		public ctlFML()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Wire up the default event handler.
			m_oDirtyHandler = new EventHandler(MaybeRaiseDirty);

			// NumericUpDown's default Maximum is 100, and assigning a larger Value would throw;
			// raising it lets RecertificationPeriod accept any non-negative int.
			nudRecertificationPeriod.Maximum = Int32.MaxValue;
		}

		/// <summary>
		/// Initializes the control.  
		/// The event and authorized combo boxes are filled.
		/// This routine sets all fields to their empty states.
		/// </summary>
		/// <param name="closedConnection"></param>
		public void InitFML(SqlConnection closedConnection)
		{
			// Kept for btnEvents_Click, which hands it to the events dialog.
			m_oConnection = closedConnection;
			// Opened only for the two requeries; the finally block closes it even if a requery
			// throws, and ctlEvent.Init afterwards receives it closed.
			closedConnection.Open();
			try
			{
				FillEventsAndAuthorizedEmployee(closedConnection);
			}
			finally
			{
				closedConnection.Close();
			}

			this.ctlEvent.Init(closedConnection);
			
			this.ClearFields();
			// Marks the record as new, so the next Save inserts rather than updates.
			m_oFMLAID.IsNull = true;
			Saved = false;
		}

		protected void FillEventsAndAuthorizedEmployee(SqlConnection openConnection)
		{
			this.ctlEvent.Requery(openConnection, "<None>");
			this.ctlAuthorizedEmployeeID.Requery(openConnection, "<None>");
		}

		public void ClearFields()
		{
			Authorized	  = new NullableDate();
			EmployerFirst = new NullableDate();
			EmployerLast  =	new NullableDate();
			EmployeeFirst =	new NullableDate();
			EmployeeLast  =	new NullableDate(); 
			QualifyingEventID =	new NullableID(); 

			AnticipatedLastDayOff = new NullableDate();

			this.Note = "";
			this.ReasonForDenial = "";
			this.EmployerWaivedCertificaiton = false;
			// Defaults to waived; because the setter leaves chkWaiveReCert_CheckedChanged wired,
			// that handler still runs and disables the spinner.
			this.EmployerWaivedRecertification = true;
			this.RecertificationPeriod = 0;
			this.Status = FMLAStatusEnum.Pending;

			// Reset last, because the assignments above can fire change handlers that set it.
			Dirty = false;
		}

		#region Properties

		public bool EmployerWaivedCertificaiton
		{
			get { return this.chkWaiveCert.Checked; }
			set 
			{ 
				// Only m_oDirtyHandler is detached; any designer-wired handlers on the control
				// still run during the set.
				this.chkWaiveCert.CheckedChanged -= m_oDirtyHandler;
				this.chkWaiveCert.Checked = value; 
				this.chkWaiveCert.CheckedChanged += m_oDirtyHandler;
			}
		} 


		public bool EmployerWaivedRecertification
		{
			get { return this.chkWaiveReCert.Checked; }
			set 
			{ 
				this.chkWaiveReCert.CheckedChanged -= m_oDirtyHandler;
				this.chkWaiveReCert.Checked = value; 
				this.chkWaiveReCert.CheckedChanged += m_oDirtyHandler;
			}
		}

		public string Note
		{
			get { return this.txtNote.Text; }
			set
			{ 
				this.txtNote.TextChanged -= m_oDirtyHandler;
				this.txtNote.Text = value; 
				this.txtNote.TextChanged += m_oDirtyHandler;
			}
		}

		public string ReasonForDenial
		{
			get { return this.txtDenialReason.Text; }
			set
			{ 
				this.txtDenialReason.TextChanged -= m_oDirtyHandler;
				this.txtDenialReason.Text = value; 
				this.txtDenialReason.TextChanged += m_oDirtyHandler;
			}
		}

		/// <summary>
		/// The date and event properties write straight to the controls with no detaching, so
		/// ValueChanged still reaches RaiseDirtyIfNotNull, which marks a saved record dirty.
		/// </summary>
		public NullableDate AnticipatedLastDayOff
		{
			get { return this.dtpAnticipatedLastDayOff.Value; }
			set { this.dtpAnticipatedLastDayOff.Value = value; }
		}

		public NullableDate Authorized
		{
			get { return this.dtpAuthorized.Value; }
			set { this.dtpAuthorized.Value = value; }
		}

		public NullableDate EmployerFirst 
		{
			get { return this.dtpEmployerFirst.Value; }
			set { this.dtpEmployerFirst.Value = value; }
		}

		public NullableDate EmployerLast 
		{
			get { return this.dtpEmployerLast.Value; }
			set { this.dtpEmployerLast.Value = value; }
		}

		public NullableDate EmployeeFirst 
		{
			get { return this.dtpEmployeeFirst.Value; }
			set { this.dtpEmployeeFirst.Value = value; }
		}

		public NullableDate EmployeeLast 
		{
			get { return this.dtpEmployeeLast.Value; }
			set { this.dtpEmployeeLast.Value = value; }
		}

		public NullableID QualifyingEventID 
		{
			get { return this.ctlEvent.SelectedID; }
			set { this.ctlEvent.SelectedID = value; }
		}

		public int RecertificationPeriod 
		{
			get 
			{  
				// The waiver overrides the spinner: a spinner value of 30 with the waiver checked
				// reads as 0.
				if (this.EmployerWaivedRecertification)
				{
					return 0;
				}
				else
				{
					return Convert.ToInt32(this.nudRecertificationPeriod.Value);
				} 
			}
			// Writes the spinner even when the waiver is checked; a negative value is below the
			// default Minimum of 0 and throws.
			set { this.nudRecertificationPeriod.Value = value; }
		}

		protected void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		protected void MaybeRaiseDirty()
		{
			// Raises only on the false-to-true change: three edits in a row raise DirtyRaised
			// once.
			if (!this.Dirty)
			{
				this.Dirty = true;
				
				if (this.DirtyRaised != null)
					this.DirtyRaised(this, new EventArgs());
			}
		}

		public WellaRia.FMLAStatusEnum Status
		{
			get 
			{ 
				if (rdoPending.Checked)
				{
					return FMLAStatusEnum.Pending;
				}
				else if (rdoApproved.Checked)
				{
					return FMLAStatusEnum.Approved;
				}
				// Any case other than Pending or Approved, including no button checked, reads as
				// Denied.
				return FMLAStatusEnum.Denied;
			}
			set
			{
				// An enum value outside the three leaves all buttons unchecked, which the getter
				// then reports as Denied.
				m_fDisableStatusChanged = true;
				rdoPending.Checked = value == FMLAStatusEnum.Pending;
				rdoApproved.Checked = value == FMLAStatusEnum.Approved;
				rdoDenied.Checked = value == FMLAStatusEnum.Denied;
				SetStatusLabels(this.Status);
				m_fDisableStatusChanged = false;
			}
		}

		/// <summary>
		/// Relabels the authorizer fields and lays out the Notes tab. For Pending and Approved the
		/// denial box is hidden and the note fills the tab with an 8-pixel margin, giving a height
		/// of 166 on a 182-high tab. For Denied the note starts below lblNote, whose bottom is 96 +
		/// 16 = 112, giving 182 − 112 − 8 = 62.
		/// </summary>
		public void SetStatusLabels(WellaRia.FMLAStatusEnum status)
		{
			switch (status)
			{
				case WellaRia.FMLAStatusEnum.Pending: 
					this.label3.Text = "Being Reviewed by";
					this.label5.Text = "Reviewed";

					this.lblReasonForDenial.Visible = false;
					this.txtDenialReason.Visible = false;
					this.lblNote.Visible = false;
					this.txtNote.Top = 8;
					this.txtNote.Height = this.tpNote.Height - 2 * 8;
					break;
				case WellaRia.FMLAStatusEnum.Approved:
					this.label3.Text = "Approved by";
					this.label5.Text = "Approved";

					this.lblReasonForDenial.Visible = false;
					this.txtDenialReason.Visible = false;
					this.lblNote.Visible = false;
					this.txtNote.Top = 8;
					this.txtNote.Height = this.tpNote.Height - 2 * 8;
					break;
				case WellaRia.FMLAStatusEnum.Denied:
					this.label3.Text = "Denied by";
					this.label5.Text = "Denied";

					this.lblReasonForDenial.Visible = true;
					this.txtDenialReason.Visible = true;
					this.lblNote.Visible = true;
					this.txtNote.Top = this.lblNote.Bottom;
					this.txtNote.Height = this.tpNote.Height - lblNote.Bottom - 8;
					break;
			}
		}

		#endregion

		/// <summary>
		/// Wired to each radio button's Click event.
		/// </summary>
		private void StatusChanged(object sender, System.EventArgs e)
		{
			if(m_fDisableStatusChanged == false)
			{
				SetStatusLabels(this.Status);
				this.MaybeRaiseDirty();
			}
		}


		private void btnEvents_Click(object sender, System.EventArgs e)
		{
			frmQualifyingEvents f = new frmQualifyingEvents();
			f.ShowDialog(this, this.m_oConnection);
			// Reloads the event list only when the dialog reports a change.
			if (f.Changed)
			{
				this.ctlEvent.Requery(); 
			}
		}

		public void Save(SqlTransaction transaction, NullableDate firstDayOff, DateTime requested, int employeeID)
		{
			// Built first, so a missing qualifying event throws before any database write and
			// before Saved is set.
			FMLA fmla = this.GetFMLA(firstDayOff, requested);

			if (m_oFMLAID.IsNull)
			{
				// we are saving to a new FMLAID
				m_oFMLAID.ID = fmla.Insert(transaction, employeeID);
			}
			else
			{
				// Updates the row whose ID is already held.
				fmla.Update(transaction, m_oFMLAID.ID);
			}

			// Reached only when neither Insert nor Update threw.
			Saved = true;
		}

		public WelleFen.NullableID FMLAID
		{
			get { return m_oFMLAID; }
		}

		protected FMLA GetFMLA(NullableDate firstDayOff, DateTime requested)
		{
			if (this.QualifyingEventID.IsNull)
			{
				// The event is the only value checked here; the authorizing employee and all dates
				// pass through even when null.
				throw new FriendlyException("A qualifying event must be selected.");
			}

			FMLA fmla = new FMLA();

			fmla.EventID = this.QualifyingEventID.ID;
			fmla.FirstDayOff = firstDayOff;
			fmla.Status = this.Status;
			fmla.AuthorizedByEmployeeID = this.ctlAuthorizedEmployeeID.SelectedID;
			fmla.Authorized = this.dtpAuthorized.Value;
			fmla.EmployerWaivedCertification = this.chkWaiveCert.Checked;
			fmla.EmployerFirstRequestedCertification = this.dtpEmployerFirst.Value;
			fmla.EmployerLastRequestedCertification = this.dtpEmployerLast.Value;
			// Same waiver rule as the RecertificationPeriod getter; the cast truncates the
			// decimal.
			fmla.RecertificationPeriod = this.chkWaiveReCert.Checked ? 0 : (int) this.nudRecertificationPeriod.Value;
			fmla.EmployeeFirstProvidedCertification = this.dtpEmployeeFirst.Value;
			fmla.EmployeeLastProvidedCertification = this.dtpEmployeeLast.Value;
			fmla.Note = txtNote.Text;
			fmla.ReasonForDenial = this.txtDenialReason.Text;
			fmla.RequestedDate = requested;
			fmla.AnticipatedLastDayOff = dtpAnticipatedLastDayOff.Value;

			return fmla;
		}

		private void chkWaiveReCert_CheckedChanged(object sender, System.EventArgs e)
		{
			nudRecertificationPeriod.Enabled = ! chkWaiveReCert.Checked;
			// Toggling the waiver marks only a saved record dirty through this path.
			if(m_oFMLAID.IsNull == false)
				this.MaybeRaiseDirty();
		}

		/// <summary>
		/// Edits to a record that has no ID yet do not mark it dirty through this handler.
		/// </summary>
		private void RaiseDirtyIfNotNull(object sender, EventArgs e)
		{
			if(m_oFMLAID.IsNull == false)
				this.MaybeRaiseDirty();
		}
		#region Component Designer generated code
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this wires the events. Most inputs go to RaiseDirtyIfNotNull. ctlEvent's
		/// SelectionChangeCommitted goes to MaybeRaiseDirty unconditionally, the radio buttons'
		/// Click to StatusChanged, and chkWaiveReCert to its own handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpCertification = new System.Windows.Forms.TabPage();
			this.chkWaiveReCert = new System.Windows.Forms.CheckBox();
			this.label12 = new System.Windows.Forms.Label();
			this.dtpEmployerLast = new PrisaTia.ctlAxDateTimePicker();
			this.label9 = new System.Windows.Forms.Label();
			this.dtpEmployeeLast = new PrisaTia.ctlAxDateTimePicker();
			this.label8 = new System.Windows.Forms.Label();
			this.dtpEmployeeFirst = new PrisaTia.ctlAxDateTimePicker();
			this.label11 = new System.Windows.Forms.Label();
			this.nudRecertificationPeriod = new System.Windows.Forms.NumericUpDown();
			this.chkWaiveCert = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.dtpEmployerFirst = new PrisaTia.ctlAxDateTimePicker();
			this.tpNote = new System.Windows.Forms.TabPage();
			this.lblNote = new System.Windows.Forms.Label();
			this.lblReasonForDenial = new System.Windows.Forms.Label();
			this.txtDenialReason = new System.Windows.Forms.TextBox();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnEvents = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlEvent = new SelriVel.ctlSelectQualifyingEvent();
			this.grpStatus = new System.Windows.Forms.GroupBox();
			this.rdoPending = new System.Windows.Forms.RadioButton();
			this.rdoDenied = new System.Windows.Forms.RadioButton();
			this.rdoApproved = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.dtpAuthorized = new PrisaTia.ctlAxDateTimePicker();
			this.ctlAuthorizedEmployeeID = new SelriVel.ctlSelectEmployee();
			this.dtpAnticipatedLastDayOff = new PrisaTia.ctlAxDateTimePicker();
			this.label14 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tpCertification.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRecertificationPeriod)).BeginInit();
			this.tpNote.SuspendLayout();
			this.grpStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpCertification,
																					  this.tpNote});
			this.tabControl1.Location = new System.Drawing.Point(0, 136);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(512, 208);
			this.tabControl1.TabIndex = 40;
			// 
			// tpCertification
			// 
			this.tpCertification.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.chkWaiveReCert,
																						   this.label12,
																						   this.dtpEmployerLast,
																						   this.label9,
																						   this.dtpEmployeeLast,
																						   this.label8,
																						   this.dtpEmployeeFirst,
																						   this.label11,
																						   this.nudRecertificationPeriod,
																						   this.chkWaiveCert,
																						   this.label10,
																						   this.dtpEmployerFirst});
			this.tpCertification.Location = new System.Drawing.Point(4, 22);
			this.tpCertification.Name = "tpCertification";
			this.tpCertification.Size = new System.Drawing.Size(504, 182);
			this.tpCertification.TabIndex = 0;
			this.tpCertification.Text = "Certification";
			// 
			// chkWaiveReCert
			// 
			this.chkWaiveReCert.Location = new System.Drawing.Point(280, 56);
			this.chkWaiveReCert.Name = "chkWaiveReCert";
			this.chkWaiveReCert.Size = new System.Drawing.Size(200, 20);
			this.chkWaiveReCert.TabIndex = 7;
			this.chkWaiveReCert.Text = "Employer Waived Recertification";
			this.chkWaiveReCert.CheckedChanged += new System.EventHandler(this.chkWaiveReCert_CheckedChanged);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(8, 32);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(200, 21);
			this.label12.TabIndex = 3;
			this.label12.Text = "Employer Last Requested Certification";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpEmployerLast
			// 
			this.dtpEmployerLast.Checked = true;
			this.dtpEmployerLast.Date = new System.DateTime(2004, 7, 22, 16, 58, 23, 169);
			this.dtpEmployerLast.Location = new System.Drawing.Point(208, 32);
			this.dtpEmployerLast.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpEmployerLast.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpEmployerLast.Name = "dtpEmployerLast";
			this.dtpEmployerLast.ShowCheckbox = true;
			this.dtpEmployerLast.Size = new System.Drawing.Size(104, 20);
			this.dtpEmployerLast.TabIndex = 4;
			this.dtpEmployerLast.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(16, 112);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(192, 21);
			this.label9.TabIndex = 10;
			this.label9.Text = "Employee Last Provided Certification";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpEmployeeLast
			// 
			this.dtpEmployeeLast.Checked = true;
			this.dtpEmployeeLast.Date = new System.DateTime(2004, 7, 22, 16, 58, 23, 169);
			this.dtpEmployeeLast.Location = new System.Drawing.Point(208, 112);
			this.dtpEmployeeLast.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpEmployeeLast.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpEmployeeLast.Name = "dtpEmployeeLast";
			this.dtpEmployeeLast.ShowCheckbox = true;
			this.dtpEmployeeLast.Size = new System.Drawing.Size(104, 20);
			this.dtpEmployeeLast.TabIndex = 11;
			this.dtpEmployeeLast.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(16, 88);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(192, 21);
			this.label8.TabIndex = 8;
			this.label8.Text = "Employee First Provided Certification";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpEmployeeFirst
			// 
			this.dtpEmployeeFirst.Checked = true;
			this.dtpEmployeeFirst.Date = new System.DateTime(2004, 7, 22, 16, 58, 23, 169);
			this.dtpEmployeeFirst.Location = new System.Drawing.Point(208, 88);
			this.dtpEmployeeFirst.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpEmployeeFirst.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpEmployeeFirst.Name = "dtpEmployeeFirst";
			this.dtpEmployeeFirst.ShowCheckbox = true;
			this.dtpEmployeeFirst.Size = new System.Drawing.Size(104, 20);
			this.dtpEmployeeFirst.TabIndex = 9;
			this.dtpEmployeeFirst.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(48, 56);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(160, 20);
			this.label11.TabIndex = 5;
			this.label11.Text = "Recertification Period (Days)";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudRecertificationPeriod
			// 
			this.nudRecertificationPeriod.Location = new System.Drawing.Point(208, 56);
			this.nudRecertificationPeriod.Name = "nudRecertificationPeriod";
			this.nudRecertificationPeriod.Size = new System.Drawing.Size(64, 20);
			this.nudRecertificationPeriod.TabIndex = 6;
			this.nudRecertificationPeriod.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudRecertificationPeriod.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// chkWaiveCert
			// 
			this.chkWaiveCert.Location = new System.Drawing.Point(320, 8);
			this.chkWaiveCert.Name = "chkWaiveCert";
			this.chkWaiveCert.Size = new System.Drawing.Size(176, 20);
			this.chkWaiveCert.TabIndex = 2;
			this.chkWaiveCert.Text = "Employer Waived Certification";
			this.chkWaiveCert.Click += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 8);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(200, 21);
			this.label10.TabIndex = 0;
			this.label10.Text = "Employer First Requested Certification";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpEmployerFirst
			// 
			this.dtpEmployerFirst.Checked = true;
			this.dtpEmployerFirst.Date = new System.DateTime(2004, 7, 22, 16, 58, 23, 169);
			this.dtpEmployerFirst.Location = new System.Drawing.Point(208, 8);
			this.dtpEmployerFirst.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpEmployerFirst.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpEmployerFirst.Name = "dtpEmployerFirst";
			this.dtpEmployerFirst.ShowCheckbox = true;
			this.dtpEmployerFirst.Size = new System.Drawing.Size(104, 20);
			this.dtpEmployerFirst.TabIndex = 1;
			this.dtpEmployerFirst.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// tpNote
			// 
			this.tpNote.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lblNote,
																				 this.lblReasonForDenial,
																				 this.txtDenialReason,
																				 this.txtNote});
			this.tpNote.Location = new System.Drawing.Point(4, 22);
			this.tpNote.Name = "tpNote";
			this.tpNote.Size = new System.Drawing.Size(504, 182);
			this.tpNote.TabIndex = 2;
			this.tpNote.Text = "Notes";
			this.tpNote.Visible = false;
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(8, 96);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(100, 16);
			this.lblNote.TabIndex = 14;
			this.lblNote.Text = "Note";
			this.lblNote.Visible = false;
			// 
			// lblReasonForDenial
			// 
			this.lblReasonForDenial.Location = new System.Drawing.Point(8, 8);
			this.lblReasonForDenial.Name = "lblReasonForDenial";
			this.lblReasonForDenial.Size = new System.Drawing.Size(100, 16);
			this.lblReasonForDenial.TabIndex = 12;
			this.lblReasonForDenial.Text = "Reason for Denial";
			this.lblReasonForDenial.Visible = false;
			// 
			// txtDenialReason
			// 
			this.txtDenialReason.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtDenialReason.Location = new System.Drawing.Point(8, 24);
			this.txtDenialReason.Multiline = true;
			this.txtDenialReason.Name = "txtDenialReason";
			this.txtDenialReason.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDenialReason.Size = new System.Drawing.Size(488, 64);
			this.txtDenialReason.TabIndex = 13;
			this.txtDenialReason.Text = "";
			this.txtDenialReason.Visible = false;
			this.txtDenialReason.TextChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// txtNote
			// 
			this.txtNote.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.txtNote.Location = new System.Drawing.Point(8, 112);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(488, 64);
			this.txtNote.TabIndex = 15;
			this.txtNote.Text = "";
			this.txtNote.TextChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// btnEvents
			// 
			this.btnEvents.Location = new System.Drawing.Point(392, 0);
			this.btnEvents.Name = "btnEvents";
			this.btnEvents.Size = new System.Drawing.Size(96, 24);
			this.btnEvents.TabIndex = 12;
			this.btnEvents.Text = "Events...";
			this.btnEvents.Click += new System.EventHandler(this.btnEvents_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(104, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 21);
			this.label1.TabIndex = 10;
			this.label1.Text = "Qualifying Event";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlEvent
			// 
			this.ctlEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlEvent.Location = new System.Drawing.Point(208, 0);
			this.ctlEvent.Name = "ctlEvent";
			this.ctlEvent.SelectedIndex = -1;
			this.ctlEvent.SelectedInt = 0;
			this.ctlEvent.SelectedValue = null;
			this.ctlEvent.Size = new System.Drawing.Size(178, 21);
			this.ctlEvent.TabIndex = 11;
			this.ctlEvent.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// grpStatus
			// 
			this.grpStatus.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdoPending,
																					this.rdoDenied,
																					this.rdoApproved});
			this.grpStatus.Location = new System.Drawing.Point(0, 48);
			this.grpStatus.Name = "grpStatus";
			this.grpStatus.Size = new System.Drawing.Size(96, 72);
			this.grpStatus.TabIndex = 22;
			this.grpStatus.TabStop = false;
			this.grpStatus.Text = "Status";
			// 
			// rdoPending
			// 
			this.rdoPending.Checked = true;
			this.rdoPending.Location = new System.Drawing.Point(16, 16);
			this.rdoPending.Name = "rdoPending";
			this.rdoPending.Size = new System.Drawing.Size(72, 20);
			this.rdoPending.TabIndex = 23;
			this.rdoPending.TabStop = true;
			this.rdoPending.Text = "Pending";
			this.rdoPending.Click += new System.EventHandler(this.StatusChanged);
			// 
			// rdoDenied
			// 
			this.rdoDenied.Location = new System.Drawing.Point(16, 48);
			this.rdoDenied.Name = "rdoDenied";
			this.rdoDenied.Size = new System.Drawing.Size(72, 20);
			this.rdoDenied.TabIndex = 25;
			this.rdoDenied.Text = "Denied";
			this.rdoDenied.Click += new System.EventHandler(this.StatusChanged);
			// 
			// rdoApproved
			// 
			this.rdoApproved.Location = new System.Drawing.Point(16, 32);
			this.rdoApproved.Name = "rdoApproved";
			this.rdoApproved.Size = new System.Drawing.Size(72, 20);
			this.rdoApproved.TabIndex = 24;
			this.rdoApproved.Text = "Approved";
			this.rdoApproved.Click += new System.EventHandler(this.StatusChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(104, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 21);
			this.label3.TabIndex = 30;
			this.label3.Text = "Being Reviewed by";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(120, 88);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 21);
			this.label5.TabIndex = 32;
			this.label5.Text = "Reviewed";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpAuthorized
			// 
			this.dtpAuthorized.Checked = true;
			this.dtpAuthorized.Date = new System.DateTime(2004, 7, 22, 16, 58, 23, 169);
			this.dtpAuthorized.Location = new System.Drawing.Point(208, 88);
			this.dtpAuthorized.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpAuthorized.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpAuthorized.Name = "dtpAuthorized";
			this.dtpAuthorized.ShowCheckbox = true;
			this.dtpAuthorized.Size = new System.Drawing.Size(104, 20);
			this.dtpAuthorized.TabIndex = 33;
			this.dtpAuthorized.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// ctlAuthorizedEmployeeID
			// 
			this.ctlAuthorizedEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlAuthorizedEmployeeID.Location = new System.Drawing.Point(208, 64);
			this.ctlAuthorizedEmployeeID.Name = "ctlAuthorizedEmployeeID";
			this.ctlAuthorizedEmployeeID.SelectedIndex = -1;
			this.ctlAuthorizedEmployeeID.SelectedInt = 0;
			this.ctlAuthorizedEmployeeID.SelectedValue = null;
			this.ctlAuthorizedEmployeeID.Size = new System.Drawing.Size(178, 21);
			this.ctlAuthorizedEmployeeID.TabIndex = 31;
			this.ctlAuthorizedEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// dtpAnticipatedLastDayOff
			// 
			this.dtpAnticipatedLastDayOff.Checked = true;
			this.dtpAnticipatedLastDayOff.Date = new System.DateTime(2004, 7, 22, 17, 44, 59, 16);
			this.dtpAnticipatedLastDayOff.Location = new System.Drawing.Point(208, 24);
			this.dtpAnticipatedLastDayOff.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpAnticipatedLastDayOff.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpAnticipatedLastDayOff.Name = "dtpAnticipatedLastDayOff";
			this.dtpAnticipatedLastDayOff.ShowCheckbox = true;
			this.dtpAnticipatedLastDayOff.Size = new System.Drawing.Size(104, 20);
			this.dtpAnticipatedLastDayOff.TabIndex = 21;
			this.dtpAnticipatedLastDayOff.ValueChanged += new System.EventHandler(this.RaiseDirtyIfNotNull);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(80, 24);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(128, 21);
			this.label14.TabIndex = 20;
			this.label14.Text = "Anticipated Last Day Off";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlFML
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dtpAnticipatedLastDayOff,
																		  this.label14,
																		  this.tabControl1,
																		  this.btnEvents,
																		  this.label1,
																		  this.ctlEvent,
																		  this.grpStatus,
																		  this.label3,
																		  this.label5,
																		  this.dtpAuthorized,
																		  this.ctlAuthorizedEmployeeID});
			this.Name = "ctlFML";
			this.Size = new System.Drawing.Size(512, 344);
			this.tabControl1.ResumeLayout(false);
			this.tpCertification.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudRecertificationPeriod)).EndInit();
			this.tpNote.ResumeLayout(false);
			this.grpStatus.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
	}
