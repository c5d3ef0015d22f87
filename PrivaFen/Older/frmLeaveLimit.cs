/*
 * A modal dialog edits one plan's cap on unused leave of one type, when that cap is applied, and
 * which account receives carryover. The caller passes a closed connection with plan and type IDs
 * to the public ShowDialog. That method loads the stored limit or builds a default, and
 * MyShowDialog copies it into the controls before showing the form. Save turns the controls back
 * into a LeaveLimit (hours to seconds, chosen option to period, month and day) and writes it with
 * Update. The connection is opened only around each database call, and Changed tells the caller
 * whether a write happened.
 */
namespace PrivaFen
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;
	using WelleFen;
	using WellaRia;
	using SelriVel;

	public class frmLeaveLimit : Form
	{
		private GroupBox groupBox1;
		private ComboBox cboMonth;
		protected Label label1;
		private Label label2;
		protected Button btnClose;
		protected Button btnSave;
		private RadioButton radAnnually;
		private RadioButton radSeniorityEve;
		private RadioButton radSeniority;
		private RadioButton radFiscalStop;
		private RadioButton radFiscalStart;
		private RadioButton radDec31;
		private RadioButton radJan1;
		private RadioButton radConstantly;
		/// <summary>
		/// Kept closed between calls and opened only inside ShowDialog's load and Save's update.
		/// </summary>
		SqlConnection m_oConnection;
		private Label label3;
		private NumericUpDown numericUpDown1;
		private CheckBox checkBox1;
		/// <summary>
		/// Set by ShowDialog and used by Save as the keys of the record it writes.
		/// </summary>
		int m_iTypeID;
		int m_iPlanID;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ctlSelectLeaveType ctlTargetTypeID;
		private NumericUpDown nudDay;
		/// <summary>
		/// Reset to false each time the dialog is shown and set true only after Update returns, so
		/// the caller reads it once the modal call ends.
		/// </summary>
		public bool Changed;

		public frmLeaveLimit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Because the minimum is above zero, a checked limit can never be saved as zero hours.
			// The maximum matches the clamp applied in Save.
			numericUpDown1.Minimum = 0.00001M;
			numericUpDown1.Maximum = int.MaxValue;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new GroupBox();
			this.nudDay = new NumericUpDown();
			this.cboMonth = new ComboBox();
			this.radAnnually = new RadioButton();
			this.radSeniorityEve = new RadioButton();
			this.radSeniority = new RadioButton();
			this.radFiscalStop = new RadioButton();
			this.radFiscalStart = new RadioButton();
			this.radDec31 = new RadioButton();
			this.radJan1 = new RadioButton();
			this.radConstantly = new RadioButton();
			this.label1 = new Label();
			this.label2 = new Label();
			this.btnClose = new Button();
			this.btnSave = new Button();
			this.label3 = new Label();
			this.numericUpDown1 = new NumericUpDown();
			this.checkBox1 = new CheckBox();
			this.ctlTargetTypeID = new ctlSelectLeaveType();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new Control[] {
																												 this.nudDay,
																												 this.cboMonth,
																												 this.radAnnually,
																												 this.radSeniorityEve,
																												 this.radSeniority,
																												 this.radFiscalStop,
																												 this.radFiscalStart,
																												 this.radDec31,
																												 this.radJan1,
																												 this.radConstantly});
			this.groupBox1.Enabled = false;
			this.groupBox1.Location = new System.Drawing.Point(8, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(228, 220);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "When should the system apply this limit?";
			// 
			// nudDay
			// 
			this.nudDay.Location = new System.Drawing.Point(152, 192);
			this.nudDay.Maximum = new Decimal(31);
			this.nudDay.Minimum = new Decimal(1);
			this.nudDay.Name = "nudDay";
			this.nudDay.Size = new System.Drawing.Size(48, 20);
			this.nudDay.TabIndex = 13;
			this.nudDay.TextAlign = HorizontalAlignment.Right;
			this.nudDay.Value = new Decimal(1);
			// 
			// cboMonth
			// 
			this.cboMonth.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboMonth.Items.AddRange(new Object[] {
																								 "Jan",
																								 "Feb",
																								 "Mar",
																								 "Apr",
																								 "May",
																								 "Jun",
																								 "Jul",
																								 "Aug",
																								 "Sep",
																								 "Oct",
																								 "Nov",
																								 "Dec"});
			this.cboMonth.Location = new System.Drawing.Point(80, 192);
			this.cboMonth.Name = "cboMonth";
			this.cboMonth.Size = new System.Drawing.Size(68, 21);
			this.cboMonth.TabIndex = 12;
			// 
			// radAnnually
			// 
			this.radAnnually.Location = new System.Drawing.Point(8, 192);
			this.radAnnually.Name = "radAnnually";
			this.radAnnually.Size = new System.Drawing.Size(72, 20);
			this.radAnnually.TabIndex = 11;
			this.radAnnually.Text = "Annually";
			this.radAnnually.Click += new System.EventHandler(this.radAnnually_Click);
			// 
			// radSeniorityEve
			// 
			this.radSeniorityEve.Location = new System.Drawing.Point(8, 168);
			this.radSeniorityEve.Name = "radSeniorityEve";
			this.radSeniorityEve.Size = new System.Drawing.Size(216, 20);
			this.radSeniorityEve.TabIndex = 10;
			this.radSeniorityEve.Text = "Annually, Eve of Seniority Anniversary";
			this.radSeniorityEve.Click += new System.EventHandler(this.rad_Click);
			// 
			// radSeniority
			// 
			this.radSeniority.Location = new System.Drawing.Point(8, 144);
			this.radSeniority.Name = "radSeniority";
			this.radSeniority.Size = new System.Drawing.Size(216, 20);
			this.radSeniority.TabIndex = 9;
			this.radSeniority.Text = "Annually, Seniority Anniversary";
			this.radSeniority.Click += new System.EventHandler(this.rad_Click);
			// 
			// radFiscalStop
			// 
			this.radFiscalStop.Location = new System.Drawing.Point(8, 120);
			this.radFiscalStop.Name = "radFiscalStop";
			this.radFiscalStop.Size = new System.Drawing.Size(216, 20);
			this.radFiscalStop.TabIndex = 8;
			this.radFiscalStop.Text = "Annually, End of Fiscal Year";
			this.radFiscalStop.Click += new System.EventHandler(this.rad_Click);
			// 
			// radFiscalStart
			// 
			this.radFiscalStart.Location = new System.Drawing.Point(8, 96);
			this.radFiscalStart.Name = "radFiscalStart";
			this.radFiscalStart.Size = new System.Drawing.Size(216, 20);
			this.radFiscalStart.TabIndex = 7;
			this.radFiscalStart.Text = "Annually, Start of Fiscal Year";
			this.radFiscalStart.Click += new System.EventHandler(this.rad_Click);
			// 
			// radDec31
			// 
			this.radDec31.Location = new System.Drawing.Point(8, 72);
			this.radDec31.Name = "radDec31";
			this.radDec31.Size = new System.Drawing.Size(216, 20);
			this.radDec31.TabIndex = 6;
			this.radDec31.Text = "Annually, Dec 31";
			this.radDec31.Click += new System.EventHandler(this.rad_Click);
			// 
			// radJan1
			// 
			this.radJan1.Location = new System.Drawing.Point(8, 48);
			this.radJan1.Name = "radJan1";
			this.radJan1.Size = new System.Drawing.Size(216, 20);
			this.radJan1.TabIndex = 5;
			this.radJan1.Text = "Annually, Jan 1";
			this.radJan1.Click += new System.EventHandler(this.rad_Click);
			// 
			// radConstantly
			// 
			this.radConstantly.Location = new System.Drawing.Point(8, 28);
			this.radConstantly.Name = "radConstantly";
			this.radConstantly.Size = new System.Drawing.Size(216, 20);
			this.radConstantly.TabIndex = 4;
			this.radConstantly.Text = "Constantly";
			this.radConstantly.Click += new System.EventHandler(this.rad_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(248, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 21);
			this.label1.TabIndex = 14;
			this.label1.Text = "Carryover Account *";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(248, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(272, 144);
			this.label2.TabIndex = 16;
			this.label2.Text = "* Before the system applies this limit, it can move unused leave to a different account. This carryover is useful for turning unused sick leave into unused vacation. If a carryover account is not specified then the unused leave that exceeds the limit is simply lost.";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(424, 272);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 18;
			this.btnClose.Text = "&Cancel";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(320, 272);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 17;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.TabIndex = 1;
			this.label3.Text = "Limit (Hrs)";
			this.label3.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.DecimalPlaces = 2;
			this.numericUpDown1.Enabled = false;
			this.numericUpDown1.Location = new System.Drawing.Point(80, 48);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(72, 20);
			this.numericUpDown1.TabIndex = 2;
			this.numericUpDown1.TextAlign = HorizontalAlignment.Right;
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(8, 8);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(384, 24);
			this.checkBox1.TabIndex = 0;
			this.checkBox1.Text = "Limit Accumulation of Unused Hours";
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// ctlTargetTypeID
			// 
			this.ctlTargetTypeID.Enabled = false;
			this.ctlTargetTypeID.Location = new System.Drawing.Point(360, 88);
			this.ctlTargetTypeID.Name = "ctlTargetTypeID";
			this.ctlTargetTypeID.Size = new System.Drawing.Size(160, 21);
			this.ctlTargetTypeID.TabIndex = 15;
			this.ctlTargetTypeID.TypeID = 0;
			// 
			// frmLeaveLimit
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(530, 311);
			this.Controls.AddRange(new Control[] {
																					 this.ctlTargetTypeID,
																					 this.checkBox1,
																					 this.numericUpDown1,
																					 this.label3,
																					 this.btnClose,
																					 this.btnSave,
																					 this.label2,
																					 this.label1,
																					 this.groupBox1});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveLimit";
			this.ShowInTaskbar = false;
			this.Text = "Limit Accumulation of Unused Leave";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveLimit_Closing);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, int planID, int typeID)
		{
			m_iPlanID = planID;
			m_iTypeID = typeID;
			m_oConnection = closedConnection;
			// The connection arrives closed and is closed again in finally. Save reopens it the
			// same way.
			m_oConnection.Open();
			LeaveLimitSelect limit;
			try
			{
				limit = LeaveLimits.Select(m_oConnection, planID, typeID);

				// A null result means no limit is stored for this plan and type, so the title uses
				// the type's own name instead.
				this.Text = "Limit Accumulation of Unused " + 
					((limit == null) ? 
					LeaveTypes.GetNameFromTypeID(m_oConnection, typeID) : 
					limit.Type);

				ctlTargetTypeID.Requery(m_oConnection, SelectLeaveTypeOptionEnum.PersonalAccount | SelectLeaveTypeOptionEnum.SelfFunding);
			}
			finally
			{
				m_oConnection.Close();
			}
			// The checkbox caption copies the window title, so it names the leave type as well.
			this.checkBox1.Text = this.Text;
			// When no limit is stored, the dialog starts unchecked with an unlimited, constant,
			// Jan 1 default.
			if (limit == null)
			{
				limit = new LeaveLimitSelect();
				limit.Day = 1;
				limit.Description = "Unlimited";
				limit.MaxSeconds = new NullableID();
				limit.Month = 1;
				limit.PeriodID = LeavePeriodEnum.Constant;
				limit.PlanID = planID;
				limit.TypeID = typeID;
				limit.TargetTypeID = new NullableID();
			}
			else
			{
				// Checking the box raises CheckedChanged, which enables the limit controls.
				this.checkBox1.Checked = true;
				if (!limit.TargetTypeID.IsNull)
				{
					// The carryover selector is set only when a target is stored; otherwise it
					// keeps the designer value of 0, which Save treats as no carryover.
					ctlTargetTypeID.TypeID = limit.TargetTypeID.ID;
				}
			}
			MyShowDialog(owner, limit);
		}

		private void MyShowDialog(IWin32Window owner, LeaveLimitSelect limit)
		{
			Changed = false;
			nudDay.Value = limit.Day;
			// Stored months run 1-12 and list indexes run 0-11.
			cboMonth.SelectedIndex = limit.Month - 1;
			if (!limit.MaxSeconds.IsNull)
			{
				// Stored seconds are shown as hours, e.g. 27000 / 3600 = 7.5.
				numericUpDown1.Value = Convert.ToDecimal(limit.MaxSeconds.Value) / 3600;
			}
			switch (limit.PeriodID)
			{
				case LeavePeriodEnum.Constant:
					radConstantly.Checked = true;
					break;
				case LeavePeriodEnum.Annually:
					// A stored Annually limit on Jan 1 or Dec 31 maps back to its dedicated
					// button. Any other date shows as custom Annually.
					if (limit.Month == 1 && limit.Day == 1)
					{
						radJan1.Checked = true;
					}
					else if (limit.Month == 12 && limit.Day == 31)
					{
						radDec31.Checked = true;
					}
					else
					{
						radAnnually.Checked = true;
					}
					break;
				case LeavePeriodEnum.FiscalYearStart:
					radFiscalStart.Checked = true;
					break;
				case LeavePeriodEnum.FiscalYearEnd:
					radFiscalStop.Checked = true;
					break;
				case LeavePeriodEnum.SeniorityAnniversary:
					radSeniority.Checked = true;
					break;
				case LeavePeriodEnum.SeniorityAnnveEve:
					radSeniorityEve.Checked = true;
					break;
				default:
					// An unknown period throws before the dialog is shown.
					throw new ApplicationException("Invalid limit period " + limit.PeriodID.ToString());
			}
			// Calls the inherited Form.ShowDialog and blocks until Save hides the form or Cancel
			// closes it with DialogResult.Cancel, which writes nothing and leaves Changed false.
			ShowDialog(owner);

		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			if (Save())
			{
				// Hiding ends the modal loop but keeps the form alive, so the caller can still
				// read Changed.
				this.Hide();
			}
		}

		private bool Save()
		{
			// Only the custom Annually option takes a user-chosen month and day, so only it needs
			// the day check.
			if (!this.radAnnually.Checked || this.radAnnually.Checked && this.ValidateDay())
			{
				LeaveLimit limit = new LeaveLimit();
				limit.TypeID = m_iTypeID;
				limit.PlanID = m_iPlanID;
				// The limit is stored as whole seconds and clamped to int.MaxValue before the
				// cast, e.g. 7.5 h * 3600 = 27000. An unchecked box saves a null maximum, meaning
				// unlimited.
				limit.MaxSeconds = (this.checkBox1.Checked) ?
					new NullableID((int)Math.Min(Math.Ceiling(numericUpDown1.Value * 3600), int.MaxValue)) : 
					new NullableID();
				// Radio buttons are tested one by one; Dec 31 and custom Annually are the only
				// options that keep a month and day other than Jan 1.
				if (radDec31.Checked)
				{
					limit.PeriodID = LeavePeriodEnum.Annually;
					limit.Month = 12;
					limit.Day = 31;
				}
				else if (radAnnually.Checked)
				{
					limit.PeriodID = LeavePeriodEnum.Annually;
					limit.Month = (byte)(cboMonth.SelectedIndex + 1);
					// The day is cast to byte without conversion; nudDay's 1-31 range and
					// ValidateDay keep it within the chosen month.
					limit.Day = (byte)nudDay.Value;
				}
				else
				{
					// Every option other than Dec 31 and custom Annually stores Jan 1 as its month
					// and day.
					limit.Month = 1;
					limit.Day = 1;
					if (radJan1.Checked)
					{
						limit.PeriodID = limit.PeriodID = LeavePeriodEnum.Annually;
					}
					else if (radConstantly.Checked)
					{
						limit.PeriodID = LeavePeriodEnum.Constant;
					}
					else if (radFiscalStart.Checked)
					{
						limit.PeriodID = LeavePeriodEnum.FiscalYearStart;
					}
					else if (radFiscalStop.Checked)
					{
						limit.PeriodID = LeavePeriodEnum.FiscalYearEnd;
					}
					else if (radSeniority.Checked)
					{
						limit.PeriodID = LeavePeriodEnum.SeniorityAnniversary;
					}
					else 
					{
						limit.PeriodID = LeavePeriodEnum.SeniorityAnnveEve;
					}
				}
				// Re-syncs the month and day controls with the custom Annually option after the
				// values have been read.
				EnableMonthDay(radAnnually.Checked);
				limit.TargetTypeID = this.ctlTargetTypeID.SelectedID;
				// The selector reports 0 when no account is picked. It is saved as null, so excess
				// hours are lost rather than carried over.
				if (!limit.TargetTypeID.IsNull && Convert.ToInt32(limit.TargetTypeID.Value) == 0)
				{
					limit.TargetTypeID = new NullableID();
				}
				// Opened and closed just around Update, like the load. If Update throws, the
				// connection is still closed, the exception propagates, and Changed is not set.
				m_oConnection.Open();
				try
				{
					limit.Update(m_oConnection);
				}
				finally
				{
					m_oConnection.Close();
				}
				Changed = true;
				// Disabling Save blocks a second write of the same values while the form is still
				// visible.
				this.btnSave.Enabled = false;
			}
			// Returns false when the day check fails on a freshly shown dialog, so btnSave_Click
			// leaves the form open for correction.
			return Changed;
		}

		/// <summary>
		/// Only the upper bound is checked because nudDay already limits the day to 1-31. For
		/// example, Apr is index 3, so month 4, which falls to the default of 30, and day 31 is
		/// rejected with a message.
		/// </summary>
		private bool ValidateDay()
		{
			int monthDays;
			int day = (int)nudDay.Value;
			switch (cboMonth.SelectedIndex + 1)
			{
				case 1:
				case 3:
				case 5:
				case 7:
				case 8:
				case 10:
				case 12:
					monthDays = 31;
					break;
				case 2:
					// February is capped at 28, so Feb 29 is always rejected.
					monthDays = 28;
					break;
				default:
					monthDays = 30;
					break;
			}
			bool ret = day <= monthDays;
			if (!ret)
			{
				MessageBox.Show(this, "Please select a valid day and month.", "Invalid Day and Month",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

			}
			return ret;
		}

		/// <summary>
		/// Shared by every fixed-date option. It disables the month and day inputs, which only
		/// custom Annually uses.
		/// </summary>
		private void rad_Click(object sender, EventArgs e)
		{
			EnableMonthDay(false);
		}

		private void radAnnually_Click(object sender, EventArgs e)
		{
			EnableMonthDay(true);
		}

		private void EnableMonthDay(bool enable)
		{
			this.cboMonth.Enabled = enable;
			this.nudDay.Enabled = enable;
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if(this.checkBox1.Checked)EnableDisableControls(true);
			else EnableDisableControls(false);
		}

		/// <summary>
		/// Toggles the hour limit, the period group and the carryover selector together. All three
		/// start disabled in the designer, so they stay off until the box is checked.
		/// </summary>
		private void EnableDisableControls(bool myValue)
		{
			this.numericUpDown1.Enabled = myValue;
			this.groupBox1.Enabled = myValue;
			this.ctlTargetTypeID.Enabled = myValue;		
		}

		private void frmLeaveLimit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}
