/*
 * Edits one leave record held in m_oLeave. ShowForInsert builds a new record and ShowForUpdate
 * loads one with its days; both then go through Open, which fills the controls and shows the
 * window without blocking. While Open runs, m_fLoading keeps change events from marking the form
 * dirty, and afterwards the enabled state of btnSave is the only dirty flag, read again by the
 * Closing handler. Save validates, and Write then copies the screen into m_oLeave and writes the
 * header, days and links before recalculating. The days control can call back through TempSave and
 * RequestSave from inside its own dialogs.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using PrivaFen;
using QuaroTo;
using WellaRia;
using WelleFen;

namespace ZaldeZo
{
	/// <summary>
	/// One leave of an employee, paid or family/medical: who leaves and when it was requested,
	/// the reason, the approval status, the days taken (ctlLeaveBlock) and the employees the leave
	/// is linked to. It opens as a window of the main form; Save writes the leave, its days and
	/// links in one transaction and tells the leave screens through the leave sync.
	/// </summary>
	public class frmLeaveUsed : System.Windows.Forms.Form
	{
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// The header being edited. Write copies the screen into it, and the status dialog's
		/// results are stored straight into its approval fields.
		/// </summary>
		private UsedLeave m_oLeave;
		/// <summary>
		/// 0 means the leave is not saved yet. Write then inserts, Delete stays disabled, and Save
		/// stores the new ID only after the commit.
		/// </summary>
		private int m_iLeaveID = 0;
		/// <summary>
		/// Set by Open. It limits the reason list to family/medical reasons and makes a reason
		/// required in Save.
		/// </summary>
		private bool m_fFML;
		/// <summary>
		/// True only while Open fills the controls, so their change events do not enable Save.
		/// </summary>
		private bool m_fLoading = false;
		private PrivaFen.ctlSelectPersonFirstDayOff ctlPerson;
		private System.Windows.Forms.Label lblReason;
		private System.Windows.Forms.ComboBox cboReason;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnStatus;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpDays;
		private System.Windows.Forms.TabPage tpLinks;
		private System.Windows.Forms.TabPage tpNote;
		private PrivaFen.ctlLeaveBlock ctlBlocks;
		private ctlLeaveLinks ctlLinks;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmLeaveUsed()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The ID of the leave shown; 0 until a new leave is saved.
		/// </summary>
		public int LeaveID
		{
			get { return m_iLeaveID; }
		}

		/// <summary>
		/// Starts a new leave, for employeeID when it is set. fml limits the reasons to family or
		/// medical ones, and one of them is then required.
		/// </summary>
		public void ShowForInsert(Form owner, QuaroTo.Global global, NullableInt employeeID, bool fml)
		{
			// Requested must be set before Open, which passes it to the person control.
			m_oLeave = new UsedLeave();
			m_oLeave.Status = LOAStatusEnum.Pending;
			m_oLeave.Requested = DateTime.Today;
			Open(owner, global, fml, employeeID, DateTime.Today, new UsedLeaveItem[0], NullableInt.Null);
			Text = fml ? "New Family / Medical Leave" : "New Leave";
		}

		public void ShowForUpdate(Form owner, QuaroTo.Global global, int leaveID)
		{
			UsedLeaveSelect leave;
			UsedLeaveItemX[] items;
			bool fml;
			// All reads share one connection. A deleted leave throws before any field of the form
			// is changed.
			using (SqlConnection openConnection = global.OpenConnection())
			{
				leave = UsedLeaves.Select(openConnection, leaveID);
				if (leave == null)
					throw new FriendlyException("The leave cannot be opened because it was deleted.");
				items = UsedLeaveItems.List(openConnection, leaveID, DateTime.MinValue, DateTime.MaxValue);
				// The mode follows the stored reason, so a leave with no reason or a non-FMLA
				// reason opens with the full reason list.
				fml = IsFML(openConnection, leave.ReasonID);
			}
			m_oLeave = leave;
			m_iLeaveID = leaveID;
			// The first day off is the expected departure when one is recorded, otherwise the
			// leave start.
			Open(owner, global, fml, NullableInt.Int(leave.DepartingEmployeeID),
				leave.ExpectedDeparture.IsNull ? leave.Start : leave.ExpectedDeparture.Date, items, leave.ReasonID);
			// Open has already loaded an empty link list; this replaces it with the leave's links.
			ctlLinks.Requery(leaveID);
			txtNote.Text = leave.Note;
			Text = "Leave - " + leave.DepartingEmployee;
			// Setting the note above fires TextChanged after loading has ended, which enables
			// Save. This turns it off again so an unchanged leave is not offered for saving.
			btnSave.Enabled = false;
		}

		/// <summary>
		/// A linear search of the reason list. A null or unknown reason ID counts as not
		/// family/medical.
		/// </summary>
		private static bool IsFML(SqlConnection openConnection, NullableInt reasonID)
		{
			if (reasonID.IsNull)
				return false;
			foreach (ReasonX reason in Reasons.List(openConnection))
			{
				if (reason.ReasonID == reasonID.ID)
					return reason.FMLA;
			}
			return false;
		}

		private void Open(Form owner, QuaroTo.Global global, bool fml, NullableInt employeeID, DateTime firstDayOff, UsedLeaveItem[] items, NullableInt reasonID)
		{
			m_oGlobal = global;
			m_fFML = fml;
			// Everything up to m_fLoading = false fills controls whose change events go to
			// HandleDirty.
			m_fLoading = true;
			ctlPerson.Init(global, employeeID, firstDayOff, m_oLeave.Requested);
			cboReason.Items.Clear();
			using (SqlConnection openConnection = global.OpenConnection())
			{
				foreach (ReasonX reason in Reasons.List(openConnection))
				{
					// In FML mode a stored non-FMLA reason is not listed. Nothing is then
					// selected, and Save will ask for a reason.
					if (reason.FMLA || !fml)
					{
						int index = cboReason.Items.Add(reason);
						if (!reasonID.IsNull && reason.ReasonID == reasonID.ID)
							cboReason.SelectedIndex = index;
					}
				}
			}
			lblReason.Text = fml ? "Family / medical &reason" : "&Reason";
			// The days control reads the current employee through GetEmployeeID. Through TempSave
			// it can write the on-screen leave into a transaction of its own.
			ctlBlocks.Init(global, new VoidReturnNullableIntDelegate(GetEmployeeID), new SqlTransactionDelegate(TempSave));
			ctlBlocks.Requery(items);
			ctlLinks.Init(global);
			ctlLinks.Requery();
			ShowStatus();
			btnDelete.Enabled = m_iLeaveID != 0;
			m_fLoading = false;
			// A new leave can be saved without edits; a loaded one waits for a change.
			btnSave.Enabled = m_iLeaveID == 0;
			// Inside an MDI main window the form becomes a child window. Otherwise it is an owned
			// top-level window, or unowned when owner is null.
			if (owner != null && owner.IsMdiContainer)
				MdiParent = owner;
			else
				Owner = owner;
			Show();
		}

		private NullableInt GetEmployeeID()
		{
			return ctlPerson.EmployeeID;
		}

		private void ShowStatus()
		{
			if (m_oLeave.Status == LOAStatusEnum.Approved)
				lblStatus.Text = "Approved" + (m_oLeave.Authorized.IsNull ? "" : " on " + m_oLeave.Authorized.Date.ToShortDateString());
			else if (m_oLeave.Status == LOAStatusEnum.Denied)
				lblStatus.Text = "Denied" + (m_oLeave.Authorized.IsNull ? "" : " on " + m_oLeave.Authorized.Date.ToShortDateString());
			else
				lblStatus.Text = "Pending";
		}

		private void btnStatus_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveStatus frm = new frmLeaveStatus())
			{
				try
				{
					// Only a FriendlyException wrapped in an ApplicationException is shown as a
					// message; any other error propagates.
					frm.ShowDialog(this, m_oGlobal, m_oLeave.Status, m_oLeave.AuthorizingEmployeeID, ctlPerson.EmployeeID,
						m_oLeave.Authorized, m_oLeave.DenialReasonID, m_oLeave.ApprovalTypeID);
				}
				catch (ApplicationException ex)
				{
					// frmLeaveStatus wraps its FriendlyException (no approval types) for the caller to show.
					if (!(ex.InnerException is FriendlyException))
						throw;
					StandardMsgs.Inform(this, ex.InnerException.Message, "Leave Status");
					return;
				}
				// Cancel leaves m_oLeave and the Save state unchanged.
				if (frm.DialogResult != DialogResult.OK)
					return;
				m_oLeave.Status = frm.Status;
				m_oLeave.AuthorizingEmployeeID = frm.EmployeeID;
				m_oLeave.Authorized = frm.Authorized;
				m_oLeave.DenialReasonID = frm.ReasonID;
				m_oLeave.ApprovalTypeID = frm.ApprovalTypeID;
				lblStatus.Text = frm.GetText();
			}
			// Called directly because nothing else marks the form dirty here. m_fLoading is false
			// by now, so Save gets enabled.
			HandleDirty(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shared by every input's change event. It only ever enables Save; Save or Delete turns it
		/// off.
		/// </summary>
		private void HandleDirty(object sender, System.EventArgs e)
		{
			if (!m_fLoading)
				btnSave.Enabled = true;
		}

		/// <summary>
		/// Writes the leave, its days and its links in the transaction and returns the leave ID.
		/// The header fields the form does not show keep the values they were loaded with.
		/// </summary>
		private int Write(SqlTransaction transaction)
		{
			// m_oLeave keeps these screen values after the call, even when the caller rolls the
			// transaction back.
			m_oLeave.DepartingEmployeeID = ctlPerson.EmployeeID.ID;
			m_oLeave.Requested = ctlPerson.Requested;
			m_oLeave.ExpectedDeparture = new NullableDate(ctlPerson.FirstDayOff);
			m_oLeave.ReasonID = cboReason.SelectedItem == null ? NullableInt.Null : NullableInt.Int(((ReasonX)cboReason.SelectedItem).ReasonID);
			m_oLeave.Note = StringUtilities.CleanNote(txtNote.Text);
			// On insert the new ID stays local. Only Save stores it in m_iLeaveID after commit, so
			// a rolled-back TempSave leaves the form treating the leave as new.
			int leaveID = m_iLeaveID;
			if (leaveID == 0)
				leaveID = m_oLeave.Insert(transaction);
			else
				m_oLeave.Update(transaction, leaveID);
			// Days and links are written before Recalc so the recalculation sees both.
			ctlBlocks.Save(transaction, leaveID);
			ctlLinks.Save(transaction, leaveID);
			UsedLeaves.Recalc(transaction, leaveID);
			return leaveID;
		}

		/// <summary>
		/// Called by the block dialog inside a transaction it rolls back, so that its projection
		/// sees this leave as it stands on the screen.
		/// </summary>
		private void TempSave(SqlTransaction transaction)
		{
			Write(transaction);
		}

		private bool Save()
		{
			// Validation runs before any connection opens. Returning false tells RequestSave and
			// the Closing handler to cancel.
			if (ctlPerson.EmployeeID.IsNull)
			{
				StandardMsgs.Inform(this, "Select the employee who is taking the leave.", "Employee Required");
				return false;
			}
			if (m_fFML && cboReason.SelectedItem == null)
			{
				StandardMsgs.Inform(this, "Select the family or medical reason for the leave.", "Reason Required");
				return false;
			}
			int leaveID;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = openConnection.BeginTransaction();
				try
				{
					leaveID = Write(transaction);
					transaction.Commit();
				}
				catch
				{
					// A failure during rollback is swallowed so that the original exception is the
					// one rethrown. m_iLeaveID and the controls' pending changes are left
					// untouched.
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
			// Reached only after commit, so pending days and links are accepted only once they are
			// written.
			m_iLeaveID = leaveID;
			ctlBlocks.AcceptChanges();
			ctlLinks.AcceptChanges();
			btnSave.Enabled = false;
			btnDelete.Enabled = true;
			// Other leave screens requery, flagged as an edit rather than a delete.
			m_oGlobal.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.LeaveEntryChanged | RequeryLeaveReasonEnum.OtherPeriodsEdit);
			return true;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		private void ctlBlocks_RequestSave(object sender, CancelEventArgs e)
		{
			// The days control cancels its action when the leave cannot be saved, for example when
			// no employee is selected.
			e.Cancel = !Save();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// An unsaved leave has nothing to delete.
			if (m_iLeaveID == 0 || !StandardMsgs.ConfirmDelete(this))
				return;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				UsedLeaves.Delete(openConnection, m_iLeaveID);
			m_oGlobal.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.LeaveEntryChanged | RequeryLeaveReasonEnum.OtherPeriodsDelete);
			// Clearing the dirty flag first keeps the Closing handler from offering to save the
			// deleted leave.
			btnSave.Enabled = false;
			Close();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Unsaved changes are offered for saving; Cancel keeps the window open.
		/// </summary>
		private void frmLeaveUsed_Closing(object sender, CancelEventArgs e)
		{
			// A disabled Save means nothing changed, so the window closes without asking.
			if (!btnSave.Enabled)
				return;
			// With Save, the window closes only if the save succeeds. No closes the window and
			// discards the changes.
			SaveChangesResult result = StandardMsgs.SaveChanges(this, true);
			if (result == SaveChangesResult.Save)
				e.Cancel = !Save();
			else if (result == SaveChangesResult.Cancel)
				e.Cancel = true;
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlPerson = new PrivaFen.ctlSelectPersonFirstDayOff();
			this.lblReason = new System.Windows.Forms.Label();
			this.cboReason = new System.Windows.Forms.ComboBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnStatus = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpDays = new System.Windows.Forms.TabPage();
			this.tpLinks = new System.Windows.Forms.TabPage();
			this.tpNote = new System.Windows.Forms.TabPage();
			this.ctlBlocks = new PrivaFen.ctlLeaveBlock();
			this.ctlLinks = new ctlLeaveLinks();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPerson
			// 
			this.ctlPerson.Location = new System.Drawing.Point(8, 8);
			this.ctlPerson.Name = "ctlPerson";
			this.ctlPerson.Size = new System.Drawing.Size(632, 56);
			this.ctlPerson.TabIndex = 0;
			this.ctlPerson.EmployeeChanged += new System.EventHandler(this.HandleDirty);
			this.ctlPerson.FirstDayOffChanged += new System.EventHandler(this.HandleDirty);
			this.ctlPerson.RequestedChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblReason
			// 
			this.lblReason.Location = new System.Drawing.Point(8, 76);
			this.lblReason.Name = "lblReason";
			this.lblReason.Size = new System.Drawing.Size(136, 16);
			this.lblReason.Text = "&Reason";
			// 
			// cboReason
			// 
			this.cboReason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboReason.DisplayMember = "TextX";
			this.cboReason.Location = new System.Drawing.Point(152, 72);
			this.cboReason.Name = "cboReason";
			this.cboReason.Size = new System.Drawing.Size(240, 21);
			this.cboReason.TabIndex = 1;
			this.cboReason.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			// 
			// lblStatus
			// 
			this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblStatus.Location = new System.Drawing.Point(8, 104);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(456, 24);
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnStatus
			// 
			this.btnStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStatus.Location = new System.Drawing.Point(472, 104);
			this.btnStatus.Name = "btnStatus";
			this.btnStatus.Size = new System.Drawing.Size(96, 24);
			this.btnStatus.TabIndex = 2;
			this.btnStatus.Text = "S&tatus...";
			this.btnStatus.Click += new System.EventHandler(this.btnStatus_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpDays,
																					  this.tpLinks,
																					  this.tpNote});
			this.tabControl1.Location = new System.Drawing.Point(8, 136);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(560, 264);
			this.tabControl1.TabIndex = 3;
			// 
			// tpDays
			// 
			this.tpDays.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlBlocks});
			this.tpDays.Name = "tpDays";
			this.tpDays.Text = "Days Off";
			// 
			// tpLinks
			// 
			this.tpLinks.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlLinks});
			this.tpLinks.Name = "tpLinks";
			this.tpLinks.Text = "Linked Employees";
			// 
			// tpNote
			// 
			this.tpNote.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.txtNote});
			this.tpNote.Name = "tpNote";
			this.tpNote.Text = "Note";
			// 
			// ctlBlocks
			// 
			this.ctlBlocks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlBlocks.Name = "ctlBlocks";
			this.ctlBlocks.TabIndex = 0;
			this.ctlBlocks.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlBlocks.RequestSave += new System.ComponentModel.CancelEventHandler(this.ctlBlocks_RequestSave);
			// 
			// ctlLinks
			// 
			this.ctlLinks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLinks.Name = "ctlLinks";
			this.ctlLinks.TabIndex = 0;
			this.ctlLinks.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.TabIndex = 0;
			this.txtNote.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDelete.Location = new System.Drawing.Point(8, 408);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnSave
			// 
			this.btnSave.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(368, 408);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(472, 408);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmLeaveUsed
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(648, 440);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.btnSave,
																		  this.btnDelete,
																		  this.tabControl1,
																		  this.btnStatus,
																		  this.lblStatus,
																		  this.cboReason,
																		  this.lblReason,
																		  this.ctlPerson});
			this.Name = "frmLeaveUsed";
			this.Text = "Leave";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveUsed_Closing);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
