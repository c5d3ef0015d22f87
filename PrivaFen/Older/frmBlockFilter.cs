/*
 * Collects the settings for blocking out leave for one employee: a leave type, hours used per day,
 * and either a date range or a number of hours from a start date. ShowDialog briefly opens the
 * given connection to load leave types and the employee's shift length, presets the controls, then
 * shows the form modally. The two radio buttons share one handler that enables only the inputs for
 * the chosen mode. After the form closes, the caller reads the results through the properties and
 * GetPeriod; the OK result comes from the Add button.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using PrisaTia;
using SelriVel;
using WelleFen;

namespace PrivaFen
{
	public class frmBlockFilter : System.Windows.Forms.Form
	{
        public ctlAxPeriod ctlPeriod;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudHoursPerDay;
        private System.Windows.Forms.RadioButton radPeriod;
        private System.Windows.Forms.RadioButton radHrs;
        public System.Windows.Forms.NumericUpDown nudHoursBlock;
        private SelriVel.ctlSelectLeaveType ctlTypeID;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dtStart;

		private System.ComponentModel.Container components = null;
		public frmBlockFilter()
		{
			InitializeComponent();
			// Only a default; ShowDialog overwrites it with the caller's start date.
			dtStart.Value = DateTime.Today;
		}
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
		}

        /// <summary>
        /// The connection must be closed on entry; it is opened here and closed again in finally,
        /// even if a query throws.
        /// </summary>
        public void ShowDialog(IWin32Window owner, System.Data.SqlClient.SqlConnection closedConnection, int employeeID, DateTime start, bool blockPeriod)
        {
            int iShiftSecondsForEmployee;

            SqlConnection oConn = closedConnection;
            oConn.Open();
            try
            {
                ctlTypeID.Requery(oConn);
                iShiftSecondsForEmployee = Shifts.GetShiftSecondsForEmployee(oConn, employeeID);
            }
            finally
            {
                oConn.Close();
            }

            dtStart.Value = start;
            // The period starts as a single day, from start to start.
            ctlPeriod.SetPeriod(start, start);

            // The shift length from the query becomes the default hours per day, replacing the
            // designer value of 8.
            nudHoursPerDay.Value = DateUtilities.ConvertSecondsToHours(iShiftSecondsForEmployee);
            // Period mode is the designer default, so only hours mode needs switching; changing
            // the radios also runs radPeriod_CheckedChanged, which enables the matching inputs.
            if (blockPeriod == false)
            {
                radPeriod.Checked = false;
                radHrs.Checked = true;
            }
            base.ShowDialog(owner);
        }

        /// <summary>
        /// Handles both radios, so it runs on each change and reads the current state rather than
        /// the sender.
        /// </summary>
        private void radPeriod_CheckedChanged(object sender, System.EventArgs e)
        {
            ctlPeriod.Enabled = radPeriod.Checked;
            dtStart.Enabled = radHrs.Checked;
            nudHoursBlock.Enabled = radHrs.Checked;
        }

        public int TypeID
        {
            get
            {
                // Reads the leave type currently selected in the type control.
                return ctlTypeID.SelectedType.TypeID;
            }
        }
        public decimal HoursPerDay
        {
            get
            {
                return this.nudHoursPerDay.Value;
            }
        }
        /// <summary>
        /// Same value as HoursPerDay, converted to seconds by DateUtilities.
        /// </summary>
        public int SecondsPerDay
        {
            get
            {
                return DateUtilities.ConvertHoursToSeconds(this.nudHoursPerDay.Value);
            }
        }
        public decimal Hours
        {
            get
            {
                return this.nudHoursBlock.Value;
            }
        }
        public int Seconds
        {
            get
            {
                return DateUtilities.ConvertHoursToSeconds(this.nudHoursBlock.Value);
            }
        }
        public DateTime Start
        {
            get
            {
                return dtStart.Value;
            }
        }
        public bool BlockOutPeriod
        {
            get
            {
                return radPeriod.Checked;
            }
        }
        public void GetPeriod(out DateTime start, out DateTime stop)
        {
            // Drops the time of day, so callers get whole dates for both ends of the period.
            start = ctlPeriod.Start.Date;
            stop = ctlPeriod.Stop.Date;
        }

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctlPeriod = new PrisaTia.ctlAxPeriod();
            this.label13 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
            this.nudHoursPerDay = new System.Windows.Forms.NumericUpDown();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dtStart = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.nudHoursBlock = new System.Windows.Forms.NumericUpDown();
            this.radHrs = new System.Windows.Forms.RadioButton();
            this.radPeriod = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.nudHoursPerDay)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHoursBlock)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new System.Drawing.Point(64, 24);
            this.ctlPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.ShowCheckBoxStart = false;
            this.ctlPeriod.ShowCheckBoxStop = false;
            this.ctlPeriod.Size = new System.Drawing.Size(240, 24);
            this.ctlPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlPeriod.TabIndex = 1;
            this.ctlPeriod.ToText = "to";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(16, 8);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 20);
            this.label13.TabIndex = 0;
            this.label13.Text = "Type of Leave";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 32);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(112, 20);
            this.label8.TabIndex = 2;
            this.label8.Text = "Hours Used per Day";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlTypeID
            // 
            this.ctlTypeID.Location = new System.Drawing.Point(120, 8);
            this.ctlTypeID.Name = "ctlTypeID";
            this.ctlTypeID.Size = new System.Drawing.Size(240, 21);
            this.ctlTypeID.TabIndex = 1;
            this.ctlTypeID.TypeID = 0;
            // 
            // nudHoursPerDay
            // 
            this.nudHoursPerDay.DecimalPlaces = 2;
            this.nudHoursPerDay.Location = new System.Drawing.Point(120, 32);
            this.nudHoursPerDay.Name = "nudHoursPerDay";
            this.nudHoursPerDay.Size = new System.Drawing.Size(72, 20);
            this.nudHoursPerDay.TabIndex = 3;
            this.nudHoursPerDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudHoursPerDay.Value = new System.Decimal(new int[] {
                                                                         8,
                                                                         0,
                                                                         0,
                                                                         0});
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAdd.Location = new System.Drawing.Point(264, 153);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(96, 24);
            this.btnAdd.TabIndex = 11;
            this.btnAdd.Text = "Add...";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(160, 153);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.dtStart,
                                                                                    this.label1,
                                                                                    this.nudHoursBlock,
                                                                                    this.radHrs,
                                                                                    this.radPeriod,
                                                                                    this.ctlPeriod});
            this.groupBox1.Location = new System.Drawing.Point(8, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(352, 80);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Block out...";
            // 
            // dtStart
            // 
            this.dtStart.Enabled = false;
            this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            this.dtStart.Location = new System.Drawing.Point(200, 48);
            this.dtStart.Name = "dtStart";
            this.dtStart.Size = new System.Drawing.Size(104, 20);
            this.dtStart.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(144, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 23);
            this.label1.TabIndex = 12;
            this.label1.Text = "starting";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudHoursBlock
            // 
            this.nudHoursBlock.DecimalPlaces = 2;
            this.nudHoursBlock.Enabled = false;
            this.nudHoursBlock.Location = new System.Drawing.Point(64, 48);
            this.nudHoursBlock.Name = "nudHoursBlock";
            this.nudHoursBlock.Size = new System.Drawing.Size(72, 20);
            this.nudHoursBlock.TabIndex = 11;
            this.nudHoursBlock.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudHoursBlock.Value = new System.Decimal(new int[] {
                                                                        8,
                                                                        0,
                                                                        0,
                                                                        0});
            // 
            // radHrs
            // 
            this.radHrs.Location = new System.Drawing.Point(8, 48);
            this.radHrs.Name = "radHrs";
            this.radHrs.Size = new System.Drawing.Size(56, 24);
            this.radHrs.TabIndex = 10;
            this.radHrs.Text = "Hours";
            this.radHrs.CheckedChanged += new System.EventHandler(this.radPeriod_CheckedChanged);
            // 
            // radPeriod
            // 
            this.radPeriod.Checked = true;
            this.radPeriod.Location = new System.Drawing.Point(8, 24);
            this.radPeriod.Name = "radPeriod";
            this.radPeriod.Size = new System.Drawing.Size(56, 24);
            this.radPeriod.TabIndex = 0;
            this.radPeriod.TabStop = true;
            this.radPeriod.Text = "Period";
            this.radPeriod.CheckedChanged += new System.EventHandler(this.radPeriod_CheckedChanged);
            // 
            // frmBlockFilter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(370, 184);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupBox1,
                                                                          this.btnCancel,
                                                                          this.btnAdd,
                                                                          this.label13,
                                                                          this.label8,
                                                                          this.ctlTypeID,
                                                                          this.nudHoursPerDay});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBlockFilter";
            this.ShowInTaskbar = false;
            this.Text = "Block Out Leave";
            ((System.ComponentModel.ISupportInitialize)(this.nudHoursPerDay)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHoursBlock)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
