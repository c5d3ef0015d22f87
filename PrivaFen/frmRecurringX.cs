/*
 * Extends a recurring-schedule form with a leave-type picker and an hours-per-day box, exposing
 * the picked type and hours through TypeID and Seconds. Init loads the picker's choices from the
 * database using the given connection string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for frmRecurring.
	/// </summary>
	public class frmRecurringX : PrisaTia.frmRecurring
	{
        private System.Windows.Forms.NumericUpDown nudHours;
        private SelriVel.ctlSelectLeaveType ctlSelectLeaveType1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label13;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public int TypeID { get { return (int)ctlSelectLeaveType1.SelectedID.Value; } }
        /// <summary>
        /// Hours are turned into seconds and the int cast drops any fraction; for example, 7.25
        /// hours gives 26100.
        /// </summary>
        public int Seconds { get { return (int)(nudHours.Value * 3600); } }


		public frmRecurringX()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Limits the period to between one year back and three years ahead, counted from the
			// day the form is built.
			ctlPeriod.MaxDate = DateTime.Today.AddYears(3);
			ctlPeriod.MinDate = DateTime.Today.AddYears(-1);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
		private void InitializeComponent() {
            this.nudHours = new System.Windows.Forms.NumericUpDown();
            this.ctlSelectLeaveType1 = new SelriVel.ctlSelectLeaveType();
            this.label8 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.gbAnnually.SuspendLayout();
            this.gbWeekly.SuspendLayout();
            this.gbDaily.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHours)).BeginInit();
            this.SuspendLayout();
            this.ctlSelectMonth2.Visible = true;
            this.ctlSelectDay1.Visible = true;
            this.ctlSelectOrdinal1.Visible = true;
            this.ctlSelectMonth1.Visible = true;
            this.txtDay3.Visible = true;
            this.radAnnually1.Visible = true;
            this.label7.Visible = true;
            this.radAnnually2.Visible = true;
            this.ctlSelectDay2.Visible = true;
            this.label11.Visible = true;
            this.txtDay1.Visible = true;
            this.label12.Visible = true;
            this.txtDay2.Visible = true;
            this.radMonthly2.Visible = true;
            this.label9.Visible = true;
            this.txtEveryXMonths2.Visible = true;
            this.label10.Visible = true;
            this.radMonthly3.Visible = true;
            this.label5.Visible = true;
            this.txtEveryXMonths.Visible = true;
            this.label4.Visible = true;
            this.txtDayX.Visible = true;
            this.radMonthly1.Visible = true;
            this.chkSaturday.Visible = true;
            this.chkFriday.Visible = true;
            this.chkThursday.Visible = true;
            this.chkWednesday.Visible = true;
            this.chkTuesday.Visible = true;
            this.chkMonday.Visible = true;
            this.chkSunday.Visible = true;
            this.label3.Visible = true;
            this.label2.Visible = true;
            this.txtEveryXWeeks.Visible = true;
            this.gbDaily.Location = new System.Drawing.Point(104, 88);
            this.gbDaily.Visible = true;
            this.label1.Visible = true;
            this.txtEveryXDays.Visible = true;
            this.radEvery.Visible = true;
            this.radEveryWeekday.Visible = true;
            this.groupBox1.Location = new System.Drawing.Point(8, 88);
            this.groupBox1.Visible = true;
            this.radMonthly.Visible = true;
            this.radAnnually.Visible = true;
            this.radWeekly.Visible = true;
            this.radDaily.Visible = true;
            this.ctlSelectOrdinal2.Visible = true;
            this.label6.Visible = true;
            this.ctlPeriod.Visible = true;
            this.btnCancel.Location = new System.Drawing.Point(304, 224);
            this.btnCancel.Visible = true;
            this.btnOk.Location = new System.Drawing.Point(408, 224);
            this.btnOk.Visible = true;
            // 
            // nudHours
            // 
            this.nudHours.DecimalPlaces = 2;
            this.nudHours.Location = new System.Drawing.Point(176, 56);
            this.nudHours.Name = "nudHours";
            this.nudHours.Size = new System.Drawing.Size(72, 20);
            this.nudHours.TabIndex = 98;
            this.nudHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudHours.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // ctlSelectLeaveType1
            // 
            this.ctlSelectLeaveType1.Location = new System.Drawing.Point(176, 32);
            this.ctlSelectLeaveType1.Name = "ctlSelectLeaveType1";
            this.ctlSelectLeaveType1.Size = new System.Drawing.Size(176, 21);
            this.ctlSelectLeaveType1.TabIndex = 99;
            this.ctlSelectLeaveType1.TypeID = ((Int16)(0));
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(48, 56);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(128, 20);
            this.label8.TabIndex = 100;
            this.label8.Text = "Hours Used per Day";
            this.label8.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(56, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(120, 20);
            this.label13.TabIndex = 101;
            this.label13.Text = "Type of Leave";
            this.label13.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // frmRecurringX
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(514, 254);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                    this.label6,
                                    this.ctlPeriod,
                                    this.gbAnnually,
                                    this.gbMonthly,
                                    this.gbWeekly,
                                    this.gbDaily,
                                    this.groupBox1,
                                    this.btnCancel,
                                    this.btnOk,
                                    this.label13,
                                    this.label8,
                                    this.ctlSelectLeaveType1,
                                    this.nudHours});
            this.Name = "frmRecurringX";
            this.gbAnnually.ResumeLayout(false);
            this.gbWeekly.ResumeLayout(false);
            this.gbDaily.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbMonthly.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHours)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        ////////////////////////////////////////////////////////////////////////
		public void Init(string connectionString)
		{
			// The connection lives only for the requery and is disposed when the block ends.
			using (SqlConnection conn = Data.OpenConnection(connectionString))
			{
                ctlSelectLeaveType1.Requery(conn);
			}
		}
    }
}
