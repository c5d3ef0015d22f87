/*
 * Edits a single type of leave in a modal dialog. Both entry points store the Global, call Fill to
 * load a LeaveType into the controls, and then show the form. btnOK_Click rebuilds a LeaveType
 * from the controls with GetLeaveType and inserts or updates it. m_iTypeID decides between insert
 * and update, and also which type Fill leaves out of the carryover target list.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Adds or edits one type of leave: its name and abbreviation, how it is paid and counted,
	/// and how an unused balance carries over into the next year. Whether a type is advanced is
	/// chosen only when it is added. DialogResult is OK once the type is saved.
	/// </summary>
	public class frmLeaveType : System.Windows.Forms.Form
	{
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Stays -1 for an insert; ShowDialogForUpdate sets it, and btnOK_Click tests for a value
		/// below 0 to choose Insert over Update.
		/// </summary>
		private int m_iTypeID = -1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtAbbreviation;
		private System.Windows.Forms.CheckBox chkPaid;
		private System.Windows.Forms.CheckBox chkAdvanced;
		private System.Windows.Forms.CheckBox chkOT;
		private System.Windows.Forms.CheckBox chkBank;
		private System.Windows.Forms.CheckBox chkHoliday;
		private System.Windows.Forms.CheckBox chkSuspend;
		private System.Windows.Forms.CheckBox chkComp;
		private System.Windows.Forms.GroupBox grpCarryover;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudMultiplier;
		private System.Windows.Forms.CheckBox chkLimit;
		private System.Windows.Forms.NumericUpDown nudLimit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudOffset;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cboTarget;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveType()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			// A new type starts as paid, with an empty name and abbreviation. Its carryover fields
			// keep whatever the LeaveType constructor gives them, and Fill clamps them into the
			// controls' ranges.
			LeaveType type = new LeaveType();
			type.Type = "";
			type.Abbreviation = "";
			type.Flags = LeaveTypeFlagEnum.Paid;
			Fill(type);
			Text = "Add Type of Leave";
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int typeID)
		{
			m_oGlobal = global;
			m_iTypeID = typeID;
			LeaveTypeSelect type;
			using (SqlConnection openConnection = global.OpenConnection())
				type = LeaveTypes.Select(openConnection, typeID);
			// A null result means no type has that ID, so the error is raised before the form is
			// shown.
			if (type == null)
				throw new FriendlyException("The type of leave cannot be opened because it was deleted.");
			Fill(type);
			// Advanced cannot change once a type exists; the checkbox still shows the stored flag.
			chkAdvanced.Enabled = false;
			Text = "Edit Type of Leave";
			ShowDialog(owner);
		}

		private void Fill(LeaveType type)
		{
			txtType.Text = type.Type;
			txtAbbreviation.Text = type.Abbreviation;
			chkPaid.Checked = (type.Flags & LeaveTypeFlagEnum.Paid) != 0;
			chkAdvanced.Checked = (type.Flags & LeaveTypeFlagEnum.Advanced) != 0;
			chkOT.Checked = (type.Flags & LeaveTypeFlagEnum.EligibleForOT) != 0;
			chkBank.Checked = (type.Flags & LeaveTypeFlagEnum.Bank) != 0;
			chkHoliday.Checked = (type.Flags & LeaveTypeFlagEnum.HolidayConcurrent) != 0;
			chkSuspend.Checked = (type.Flags & LeaveTypeFlagEnum.SuspendPaidLeave) != 0;
			chkComp.Checked = (type.Flags & LeaveTypeFlagEnum.CompEligible) != 0;
			// Stored values are clamped, because setting a NumericUpDown value outside its range
			// throws. The multiplier's Maximum is 9, so a stored 12 shows as 9 and is saved as 9
			// on OK.
			nudMultiplier.Value = Math.Max(nudMultiplier.Minimum, Math.Min(nudMultiplier.Maximum, type.CarryoverMultiplier));
			// int.MaxValue means no limit. Any other value ticks the checkbox and is shown in
			// hours, capped at 9999.
			chkLimit.Checked = type.CarryoverLimitSeconds != int.MaxValue;
			nudLimit.Value = chkLimit.Checked ? Math.Min(nudLimit.Maximum, NullableDate.ConvertSecondsToHours(type.CarryoverLimitSeconds)) : 0;
			nudLimit.Enabled = chkLimit.Checked;
			nudOffset.Value = Math.Max(nudOffset.Minimum, Math.Min(nudOffset.Maximum, type.CarryoverOffsetDays));
			// Entry 0 is the same-type choice and stays selected unless a stored target ID matches
			// another type. Because it is a string and not a LeaveTypeX, GetLeaveType saves it as
			// a null target.
			cboTarget.Items.Clear();
			cboTarget.Items.Add("<The same type>");
			cboTarget.SelectedIndex = 0;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				foreach (LeaveTypeSelect other in LeaveTypes.List(openConnection))
				{
					// A type cannot carry over into itself, so its own entry is left out; on
					// insert m_iTypeID is -1.
					if (other.TypeID == m_iTypeID)
						continue;
					int index = cboTarget.Items.Add(other);
					if (!type.CarryoverTargetLeaveTypeID.IsNull && type.CarryoverTargetLeaveTypeID.ID == other.TypeID)
						cboTarget.SelectedIndex = index;
				}
			}
		}

		private LeaveType GetLeaveType()
		{
			LeaveType type = new LeaveType();
			type.Type = txtType.Text.Trim();
			type.Abbreviation = txtAbbreviation.Text.Trim();
			LeaveTypeFlagEnum flags = 0;
			if (chkPaid.Checked) flags |= LeaveTypeFlagEnum.Paid;
			if (chkAdvanced.Checked) flags |= LeaveTypeFlagEnum.Advanced;
			if (chkOT.Checked) flags |= LeaveTypeFlagEnum.EligibleForOT;
			if (chkBank.Checked) flags |= LeaveTypeFlagEnum.Bank;
			if (chkHoliday.Checked) flags |= LeaveTypeFlagEnum.HolidayConcurrent;
			if (chkSuspend.Checked) flags |= LeaveTypeFlagEnum.SuspendPaidLeave;
			if (chkComp.Checked) flags |= LeaveTypeFlagEnum.CompEligible;
			type.Flags = flags;
			type.CarryoverMultiplier = ctlAxNUD.ValueShown(nudMultiplier);
			// Hours are turned back into seconds only when a limit is ticked; otherwise
			// int.MaxValue records no limit, matching the test in Fill.
			type.CarryoverLimitSeconds = chkLimit.Checked ? NullableDate.ConvertHoursToSeconds(ctlAxNUD.ValueShown(nudLimit), true) : int.MaxValue;
			type.CarryoverOffsetDays = (int)ctlAxNUD.ValueShown(nudOffset);
			LeaveTypeX target = cboTarget.SelectedItem as LeaveTypeX;
			type.CarryoverTargetLeaveTypeID = target == null ? NullableInt.Null : NullableInt.Int(target.TypeID);
			return type;
		}

		/// <summary>
		/// The insert procedure takes no carryover settings, so a new type that does not carry
		/// over in full is updated with them right after it is inserted.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (txtType.Text.Trim().Length == 0)
			{
				StandardMsgs.Inform(this, "Enter a name for the type of leave.", "Name Required");
				txtType.Focus();
				return;
			}
			LeaveType type = GetLeaveType();
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				if (m_iTypeID < 0)
				{
					int typeID = type.Insert(openConnection);
					// Update runs only when a setting differs from multiplier 1, no limit, offset
					// 0 and no target, or when SuspendPaidLeave or CompEligible is set. For
					// example, a multiplier of 0.5 causes an Insert followed by an Update with the
					// new ID.
					if (type.CarryoverMultiplier != 1 || type.CarryoverLimitSeconds != int.MaxValue
						|| type.CarryoverOffsetDays != 0 || !type.CarryoverTargetLeaveTypeID.IsNull
						|| (type.Flags & (LeaveTypeFlagEnum.SuspendPaidLeave | LeaveTypeFlagEnum.CompEligible)) != 0)
						type.Update(openConnection, typeID);
				}
				else
					type.Update(openConnection, m_iTypeID);
			}
			// Set only after the save returns without an exception.
			DialogResult = DialogResult.OK;
		}

		private void chkLimit_CheckedChanged(object sender, System.EventArgs e)
		{
			nudLimit.Enabled = chkLimit.Checked;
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
		/// <summary>
		/// Builds every flag checkbox at the same 200 by 20 size, so InitializeComponent passes
		/// only the name, text, position and tab index.
		/// </summary>
		private CheckBox NewCheckBox(string name, string text, int x, int y, int tabIndex)
		{
			CheckBox box = new CheckBox();
			box.Location = new System.Drawing.Point(x, y);
			box.Name = name;
			box.Size = new System.Drawing.Size(200, 20);
			box.TabIndex = tabIndex;
			box.Text = text;
			return box;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtType = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtAbbreviation = new System.Windows.Forms.TextBox();
			this.chkPaid = NewCheckBox("chkPaid", "&Paid", 8, 64, 2);
			this.chkAdvanced = NewCheckBox("chkAdvanced", "A&dvanced (used with another type)", 8, 88, 3);
			this.chkOT = NewCheckBox("chkOT", "Counts toward &overtime", 8, 112, 4);
			this.chkBank = NewCheckBox("chkBank", "&Bank (balance without accrual)", 8, 136, 5);
			this.chkHoliday = NewCheckBox("chkHoliday", "Taken with &holidays", 216, 64, 6);
			this.chkSuspend = NewCheckBox("chkSuspend", "&Suspends paid leave accrual", 216, 88, 7);
			this.chkComp = NewCheckBox("chkComp", "Earned as co&mp time", 216, 112, 8);
			this.grpCarryover = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.nudMultiplier = new System.Windows.Forms.NumericUpDown();
			this.chkLimit = new System.Windows.Forms.CheckBox();
			this.nudLimit = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudOffset = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.cboTarget = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplier)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
			this.grpCarryover.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.Text = "&Type of leave";
			// 
			// txtType
			// 
			this.txtType.Location = new System.Drawing.Point(104, 8);
			this.txtType.MaxLength = 50;
			this.txtType.Name = "txtType";
			this.txtType.Size = new System.Drawing.Size(312, 20);
			this.txtType.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.Text = "&Abbreviation";
			// 
			// txtAbbreviation
			// 
			this.txtAbbreviation.Location = new System.Drawing.Point(104, 36);
			this.txtAbbreviation.MaxLength = 4;
			this.txtAbbreviation.Name = "txtAbbreviation";
			this.txtAbbreviation.Size = new System.Drawing.Size(48, 20);
			this.txtAbbreviation.TabIndex = 1;
			// 
			// grpCarryover
			// 
			this.grpCarryover.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.cboTarget,
																					   this.label5,
																					   this.nudOffset,
																					   this.label4,
																					   this.nudLimit,
																					   this.chkLimit,
																					   this.nudMultiplier,
																					   this.label3});
			this.grpCarryover.Location = new System.Drawing.Point(8, 164);
			this.grpCarryover.Name = "grpCarryover";
			this.grpCarryover.Size = new System.Drawing.Size(408, 128);
			this.grpCarryover.TabIndex = 9;
			this.grpCarryover.TabStop = false;
			this.grpCarryover.Text = "Carryover of the unused balance at year end";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(192, 16);
			this.label3.Text = "&Multiply the balance by";
			// 
			// nudMultiplier
			// 
			this.nudMultiplier.DecimalPlaces = 4;
			this.nudMultiplier.Increment = new System.Decimal(new int[] {1, 0, 0, 65536});
			this.nudMultiplier.Location = new System.Drawing.Point(208, 20);
			this.nudMultiplier.Maximum = new System.Decimal(new int[] {9, 0, 0, 0});
			this.nudMultiplier.Name = "nudMultiplier";
			this.nudMultiplier.Size = new System.Drawing.Size(80, 20);
			this.nudMultiplier.TabIndex = 0;
			this.nudMultiplier.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			// 
			// chkLimit
			// 
			this.chkLimit.Location = new System.Drawing.Point(8, 48);
			this.chkLimit.Name = "chkLimit";
			this.chkLimit.Size = new System.Drawing.Size(192, 20);
			this.chkLimit.TabIndex = 1;
			this.chkLimit.Text = "&Carry over at most (hours)";
			this.chkLimit.CheckedChanged += new System.EventHandler(this.chkLimit_CheckedChanged);
			// 
			// nudLimit
			// 
			this.nudLimit.DecimalPlaces = 2;
			this.nudLimit.Location = new System.Drawing.Point(208, 48);
			this.nudLimit.Maximum = new System.Decimal(new int[] {9999, 0, 0, 0});
			this.nudLimit.Name = "nudLimit";
			this.nudLimit.Size = new System.Drawing.Size(80, 20);
			this.nudLimit.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(192, 16);
			this.label4.Text = "Days after year end it carries &over";
			// 
			// nudOffset
			// 
			this.nudOffset.Location = new System.Drawing.Point(208, 72);
			this.nudOffset.Maximum = new System.Decimal(new int[] {366, 0, 0, 0});
			this.nudOffset.Minimum = new System.Decimal(new int[] {366, 0, 0, -2147483648});
			this.nudOffset.Name = "nudOffset";
			this.nudOffset.Size = new System.Drawing.Size(80, 20);
			this.nudOffset.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 100);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(192, 16);
			this.label5.Text = "Carry over &into";
			// 
			// cboTarget
			// 
			this.cboTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTarget.Location = new System.Drawing.Point(208, 96);
			this.cboTarget.Name = "cboTarget";
			this.cboTarget.Size = new System.Drawing.Size(192, 21);
			this.cboTarget.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(216, 304);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(320, 304);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveType
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 336);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.grpCarryover,
																		  this.chkComp,
																		  this.chkSuspend,
																		  this.chkHoliday,
																		  this.chkBank,
																		  this.chkOT,
																		  this.chkAdvanced,
																		  this.chkPaid,
																		  this.txtAbbreviation,
																		  this.label2,
																		  this.txtType,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveType";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Type of Leave";
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplier)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
			this.grpCarryover.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
