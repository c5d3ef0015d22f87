/*
 * Shows a modal dialog where a leave request is marked Pending, Approved or Denied, with who
 * decided it, on what date, and for which approval type or denial reason. ShowDialog must be
 * called first: it stores the Global used by the other members, fills the pickers over one SQL
 * connection, picks a default approver from user settings, and after the dialog closes saves the
 * chosen approval type and approver kind back to those settings. The three radio buttons hold the
 * status, and the Status, EmployeeID, Authorized, ReasonID and ApprovalTypeID properties read only
 * the controls on the selected row. GetText turns the same state into a one-line summary.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;

namespace PrivaFen
{
	public class frmLeaveStatus : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private SelriVel.ctlSelectPerson ctlEmployeeID2;
		private System.Windows.Forms.DateTimePicker dtpDenied;
		private SelriVel.ctlSelectPerson ctlEmployeeID;
		private System.Windows.Forms.DateTimePicker dtpApproved;
		private SelriVel.ctlSelectDenialReason ctlReasonID;
		private System.Windows.Forms.Button btnReasons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.RadioButton radPending;
		private System.Windows.Forms.RadioButton radApproved;
		private System.Windows.Forms.RadioButton radDenied;
		private System.Windows.Forms.Label label4;
		private SelriVel.ctlSelectLeaveApprovalTypes ctlApprovalTypeID;
		private System.Windows.Forms.Button btnLeaveApprovalTypes;
		/// <summary>
		/// Set only in ShowDialog; GetText and both "..." button handlers depend on it, so using
		/// them earlier has no connection source.
		/// </summary>
		private Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLeaveStatus()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Builds the summary from the current controls and opens a connection only to look up the
		/// decider's full name. A Pending status returns without touching the database.
		/// </summary>
		public string GetText()
		{
			if (this.Status == LOAStatusEnum.Pending) return "Pending";
			else
			{
				using( SqlConnection oCn = m_oGlobal.OpenConnection() )
				{
					if (this.Status == LOAStatusEnum.Approved)
						return "Approved by " + People.GetFullNameFromPersonID(oCn, ctlEmployeeID.SelectedID.ID)+ " on " + dtpApproved.Value.ToShortDateString() + " for " + ctlApprovalTypeID.SelectedText;
					else
					{
						// The denial date uses the "MMM dd,yyyy" format, and the Replace turns a
						// leading-zero day such as " 05" into "  5", keeping the text the same
						// width.
						string sStatus = "Denied by " + People.GetFullNameFromPersonID(oCn, ctlEmployeeID2.SelectedID.ID) + " on " + dtpDenied.Value.ToString("MMM dd,yyyy").Replace(" 0", "  ");
						NullableInt oReasonID = ctlReasonID.SelectedID;
						// A null reason ID leaves out the "because" clause, so a denial with
						// "<Unspecified>" selected reads as just who and when.
						if (!oReasonID.IsNull)
							sStatus += " because " + ctlReasonID.SelectedText;
						return sStatus;
					}
				}
			}
		}

		/// <summary>
		/// Hides Form.ShowDialog with a version that loads the pickers, shows the form modally,
		/// then records the user's choices as defaults for the next call.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, LOAStatusEnum status, NullableInt authorizingEmployeeID, NullableInt departingEmployeeID, NullableDate authorized, NullableInt reasonID, NullableInt approvalTypeID)
		{
			Debug.AssertIfNull(authorizingEmployeeID, "authorizingEmployeeID");
			Debug.AssertIfNull(departingEmployeeID, "departingEmployeeID");
			Debug.AssertIfNull(authorized, "authorized");
			Debug.AssertIfNull(reasonID, "reasonID");
			Debug.AssertIfNull(approvalTypeID, "approvalTypeID");
			// Breadcrumb counter that is updated before each risky step so the wrapping exception
			// at the end can report how far the method got.
			int nCodeLocation = 1;
			try
			{
				nCodeLocation = 2;
				m_oGlobal = global;

				nCodeLocation = 3;
				ctlReasonID.Init(global);
				nCodeLocation = 4;
				ctlApprovalTypeID.Init(global);

				NullableInt oManagerID = NullableInt.Null;
				NullableInt oUserID;
				nCodeLocation = 5;

				nCodeLocation = 6;
				nCodeLocation = 7;
				ctlEmployeeID.Init(global);
				nCodeLocation = 8;
				ctlEmployeeID2.Init(global);

				nCodeLocation = 9;
				using( SqlConnection oCn = m_oGlobal.OpenConnection() )
				{
					nCodeLocation = 11;
					oUserID = Permissions.GetCurrentUserPersonID(oCn);
					nCodeLocation = 12;
					// With no departing employee the manager stays null, so the Manager default
					// below has nothing to fall back to.
					if (!departingEmployeeID.IsNull) oManagerID = Employees.GetManagerID(oCn, departingEmployeeID.ID);
					Debug.AssertIfNull(oUserID, "oUserID");
					Debug.AssertIfNull(oManagerID, "oManagerID");

					nCodeLocation = 13;
					// Chooses a default approver only when the caller gave none. The checks run in
					// order and later ones overwrite earlier ones: with the CurrentUser setting
					// but an unknown user, the ID stays null and the manager is copied in; the
					// HRContact setting always ends with the stored contact ID.
					if (authorizingEmployeeID.IsNull)
					{
						nCodeLocation = 14;
						if (!oUserID.IsNull && m_oGlobal.UserSettings.DefaultLeaveApprovalEmployee == LeaveApprovalEmployeeEnum.CurrentUser)
						{
							nCodeLocation = 15;
							oUserID.CopyTo(authorizingEmployeeID);
						}
						nCodeLocation = 16;
						if (authorizingEmployeeID.IsNull || 
							(!oManagerID.IsNull && m_oGlobal.UserSettings.DefaultLeaveApprovalEmployee == LeaveApprovalEmployeeEnum.Manager))
						{
							nCodeLocation = 19;
							oManagerID.CopyTo(authorizingEmployeeID);
						}
						nCodeLocation = 18;
						if (m_oGlobal.UserSettings.DefaultLeaveApprovalEmployee == LeaveApprovalEmployeeEnum.HRContact)
						{
							nCodeLocation = 19;
							m_oGlobal.UserSettings.DefaultLeaveApprovalEmployeeID.CopyTo(authorizingEmployeeID);
						}
					}
					nCodeLocation = 20;
					ctlEmployeeID.Requery(authorizingEmployeeID, SelectPersonOptionEnum.EmployeesWithManagers);
					nCodeLocation = 21;
					ctlEmployeeID2.Requery(authorizingEmployeeID, SelectPersonOptionEnum.EmployeesWithManagers);

					nCodeLocation = 22;
					ctlReasonID.Requery(oCn, reasonID, "<Unspecified>");
					nCodeLocation = 23;

					NullableInt oLeaveApprovalID = new NullableInt();
					nCodeLocation = 24;
					// Works on a new NullableInt so that filling in the remembered default type
					// does not write into the caller's approvalTypeID.
					approvalTypeID.CopyTo(oLeaveApprovalID);
					nCodeLocation = 25;
					if (oLeaveApprovalID.IsNull)
						oLeaveApprovalID.ID = m_oGlobal.UserSettings.LeaveApprovalTypeID;
					nCodeLocation = 26;
					ctlApprovalTypeID.Requery(oCn, oLeaveApprovalID);
				}

				nCodeLocation = 28;
				// Checked after the pickers are filled and before the form appears, so the user is
				// never shown an Approved option with no type to choose.
				if (ctlApprovalTypeID.Items.Count == 0)
					throw new FriendlyException("You must enter at least one type of approval. Click Leave > Choices > Types of Leave Approval.");

				nCodeLocation = 29;
				// Setting Status checks one radio button, and its CheckedChanged handler enables
				// only that row's controls.
				this.Status = status;
				nCodeLocation = 30;
				this.Authorized = authorized;
				nCodeLocation = 31;
				base.ShowDialog(owner);
				nCodeLocation = 32;
				// Reads the status from the radio buttons after the dialog closes. When Approved,
				// the chosen type and approver become the next defaults: the manager or current
				// user is remembered by kind, and anyone else is stored as the HR contact with
				// their ID.
				if (this.Status == LOAStatusEnum.Approved)
				{
					nCodeLocation = 33;
					m_oGlobal.UserSettings.LeaveApprovalTypeID = ctlApprovalTypeID.SelectedInt;
					nCodeLocation = 34;
					NullableInt oNewID = ctlEmployeeID.SelectedID;
					nCodeLocation = 35;
					if(!oNewID.IsNull)
					{
						nCodeLocation = 36;
						if (oManagerID.Equals(oNewID))
							m_oGlobal.UserSettings.DefaultLeaveApprovalEmployee = LeaveApprovalEmployeeEnum.Manager;
						else if (oUserID.Equals(oNewID))
							m_oGlobal.UserSettings.DefaultLeaveApprovalEmployee = LeaveApprovalEmployeeEnum.CurrentUser;
						else
						{
							nCodeLocation = 37;
							m_oGlobal.UserSettings.DefaultLeaveApprovalEmployee = LeaveApprovalEmployeeEnum.HRContact;
							nCodeLocation = 38;
							m_oGlobal.UserSettings.DefaultLeaveApprovalEmployeeID = oNewID;
						}
					}
				}
			}
			catch( Exception ex )
			{
				// Wraps any failure, including the FriendlyException above, with the breadcrumb
				// value appended to the message and the original kept as the inner exception.
				throw new ApplicationException(ex.Message + ". line=" + nCodeLocation.ToString() + ".", ex);
			}
		}

		public LOAStatusEnum Status
		{
			get
			{
				if (this.radApproved.Checked) return LOAStatusEnum.Approved;
				else if (this.radDenied.Checked) return LOAStatusEnum.Denied;
				else return LOAStatusEnum.Pending;
			}
			set
			{
				if (value == LOAStatusEnum.Approved) this.radApproved.Checked = true;
				else if (value == LOAStatusEnum.Denied) this.radDenied.Checked = true;
				else this.radPending.Checked = true;
			}
		}
		/// <summary>
		/// The approver picker for Approved and the denier picker for Denied; Pending gives a new,
		/// empty NullableInt.
		/// </summary>
		public NullableInt EmployeeID
		{
			get
			{
				if (this.radApproved.Checked) return	 ctlEmployeeID.SelectedID;
				else if (this.radDenied.Checked) return ctlEmployeeID2.SelectedID;
				else return new NullableInt();
			}
		}
		/// <summary>
		/// Null when Pending. The setter writes the same date to both pickers and uses today for a
		/// null value, so switching status keeps the date.
		/// </summary>
		public NullableDate Authorized
		{
			get
			{
				NullableDate oAuthorized = new NullableDate();
				if (this.radApproved.Checked) oAuthorized.Date = this.dtpApproved.Value;
				else if (this.radDenied.Checked) oAuthorized.Date = this.dtpDenied.Value;
				else oAuthorized.IsNull = true;
				return oAuthorized;
			}
			set
			{
				DateTime dt;
				if (value.IsNull) dt = DateTime.Today;
				else dt = value.Date;
				this.dtpApproved.Value = dt;
				this.dtpDenied.Value = dt;
			}
		}
		/// <summary>
		/// Reports a reason only when Denied, so a reason left selected while another status is
		/// chosen is not returned.
		/// </summary>
		public NullableInt ReasonID
		{
			get
			{
				if (radDenied.Checked) return ctlReasonID.SelectedID;
				return NullableInt.Null;
			}
		}

		public NullableInt ApprovalTypeID
		{
			get
			{
				if (this.radApproved.Checked) return ctlApprovalTypeID.SelectedID;
				else return NullableInt.Null;	// don't return a value, or else it gets saved, even if Pending on Denied
			}
		}

		/// <summary>
		/// Opens the denial reason editor and reloads the reason list only if it reports a change.
		/// </summary>
		private void btnReasons_Click(object sender, System.EventArgs e)
		{
			using (frmDenialReasons frm = new frmDenialReasons())
			{
				frm.ShowDialog(this, m_oGlobal);
				if (frm.Changed)
					ctlReasonID.Requery();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radPending = new System.Windows.Forms.RadioButton();
			this.radApproved = new System.Windows.Forms.RadioButton();
			this.radDenied = new System.Windows.Forms.RadioButton();
			this.ctlEmployeeID2 = new SelriVel.ctlSelectPerson();
			this.dtpDenied = new System.Windows.Forms.DateTimePicker();
			this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpApproved = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.ctlReasonID = new SelriVel.ctlSelectDenialReason();
			this.btnReasons = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnLeaveApprovalTypes = new System.Windows.Forms.Button();
			this.ctlApprovalTypeID = new SelriVel.ctlSelectLeaveApprovalTypes();
			this.label4 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// radPending
			// 
			this.radPending.Checked = true;
			this.radPending.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radPending.Location = new System.Drawing.Point(8, 24);
			this.radPending.Name = "radPending";
			this.radPending.Size = new System.Drawing.Size(88, 24);
			this.radPending.TabIndex = 20;
			this.radPending.TabStop = true;
			this.radPending.Text = "&Pending";
			this.radPending.CheckedChanged += new System.EventHandler(this.radPending_CheckedChanged);
			// 
			// radApproved
			// 
			this.radApproved.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radApproved.Location = new System.Drawing.Point(8, 48);
			this.radApproved.Name = "radApproved";
			this.radApproved.Size = new System.Drawing.Size(96, 24);
			this.radApproved.TabIndex = 25;
			this.radApproved.Text = "&Approved by";
			this.radApproved.CheckedChanged += new System.EventHandler(this.radPending_CheckedChanged);
			// 
			// radDenied
			// 
			this.radDenied.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radDenied.Location = new System.Drawing.Point(8, 72);
			this.radDenied.Name = "radDenied";
			this.radDenied.Size = new System.Drawing.Size(96, 24);
			this.radDenied.TabIndex = 40;
			this.radDenied.Text = "&Denied by";
			this.radDenied.CheckedChanged += new System.EventHandler(this.radPending_CheckedChanged);
			// 
			// ctlEmployeeID2
			// 
			this.ctlEmployeeID2.Enabled = false;
			this.ctlEmployeeID2.Location = new System.Drawing.Point(104, 72);
			this.ctlEmployeeID2.Name = "ctlEmployeeID2";
			this.ctlEmployeeID2.Size = new System.Drawing.Size(208, 21);
			this.ctlEmployeeID2.TabIndex = 41;
			// 
			// dtpDenied
			// 
			this.dtpDenied.Enabled = false;
			this.dtpDenied.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDenied.Location = new System.Drawing.Point(344, 72);
			this.dtpDenied.Name = "dtpDenied";
			this.dtpDenied.Size = new System.Drawing.Size(88, 20);
			this.dtpDenied.TabIndex = 43;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Enabled = false;
			this.ctlEmployeeID.Location = new System.Drawing.Point(104, 48);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.Size = new System.Drawing.Size(208, 21);
			this.ctlEmployeeID.TabIndex = 26;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(320, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 23);
			this.label1.TabIndex = 42;
			this.label1.Text = "on";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(320, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 23);
			this.label2.TabIndex = 27;
			this.label2.Text = "on";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpApproved
			// 
			this.dtpApproved.Enabled = false;
			this.dtpApproved.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpApproved.Location = new System.Drawing.Point(344, 48);
			this.dtpApproved.Name = "dtpApproved";
			this.dtpApproved.Size = new System.Drawing.Size(88, 20);
			this.dtpApproved.TabIndex = 28;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(440, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 23);
			this.label3.TabIndex = 44;
			this.label3.Text = "because";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlReasonID
			// 
			this.ctlReasonID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlReasonID.Enabled = false;
			this.ctlReasonID.Location = new System.Drawing.Point(488, 72);
			this.ctlReasonID.Name = "ctlReasonID";
			this.ctlReasonID.Size = new System.Drawing.Size(312, 21);
			this.ctlReasonID.TabIndex = 45;
			// 
			// btnReasons
			// 
			this.btnReasons.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnReasons.Location = new System.Drawing.Point(808, 72);
			this.btnReasons.Name = "btnReasons";
			this.btnReasons.Size = new System.Drawing.Size(24, 23);
			this.btnReasons.TabIndex = 46;
			this.btnReasons.Text = "...";
			this.btnReasons.Click += new System.EventHandler(this.btnReasons_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnLeaveApprovalTypes,
																					this.ctlApprovalTypeID,
																					this.label4,
																					this.dtpApproved,
																					this.label3,
																					this.label2,
																					this.label1,
																					this.radDenied,
																					this.dtpDenied,
																					this.btnReasons,
																					this.ctlReasonID,
																					this.ctlEmployeeID,
																					this.ctlEmployeeID2,
																					this.radPending,
																					this.radApproved});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(840, 104);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "&Select the status of this request for leave and click OK";
			// 
			// btnLeaveApprovalTypes
			// 
			this.btnLeaveApprovalTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLeaveApprovalTypes.Location = new System.Drawing.Point(672, 48);
			this.btnLeaveApprovalTypes.Name = "btnLeaveApprovalTypes";
			this.btnLeaveApprovalTypes.Size = new System.Drawing.Size(24, 23);
			this.btnLeaveApprovalTypes.TabIndex = 31;
			this.btnLeaveApprovalTypes.Text = "...";
			this.btnLeaveApprovalTypes.Click += new System.EventHandler(this.btnLeaveApprovalTypes_Click);
			// 
			// ctlApprovalTypeID
			// 
			this.ctlApprovalTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlApprovalTypeID.Enabled = false;
			this.ctlApprovalTypeID.Location = new System.Drawing.Point(488, 48);
			this.ctlApprovalTypeID.Name = "ctlApprovalTypeID";
			this.ctlApprovalTypeID.Size = new System.Drawing.Size(176, 21);
			this.ctlApprovalTypeID.TabIndex = 30;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(440, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 29;
			this.label4.Text = "for";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(752, 120);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 41;
			this.btnOK.Text = "&Cancel";
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(648, 120);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(96, 24);
			this.button2.TabIndex = 40;
			this.button2.Text = "&OK";
			// 
			// frmLeaveStatus
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(858, 150);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button2,
																		  this.btnOK,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveStatus";
			this.ShowInTaskbar = false;
			this.Text = "Status of Request";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared CheckedChanged handler for all three radio buttons, so each row's inputs are
		/// enabled only while its status is selected.
		/// </summary>
		private void radPending_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlEmployeeID.Enabled = radApproved.Checked;
			dtpApproved.Enabled = radApproved.Checked;
			ctlEmployeeID2.Enabled = radDenied.Checked;
			dtpDenied.Enabled = radDenied.Checked;
			ctlReasonID.Enabled = radDenied.Checked;
			ctlApprovalTypeID.Enabled = radApproved.Checked;
		}

		/// <summary>
		/// Opens the editor for leave approval types as a modal dialog owned by this form.
		/// </summary>
		private void btnLeaveApprovalTypes_Click(object sender, System.EventArgs e)
		{
			using( frmLeaveApprovalTypes frm = new frmLeaveApprovalTypes() )
				frm.ShowDialog(this, m_oGlobal);
			
		}
	}
}
