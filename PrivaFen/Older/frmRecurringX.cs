/*
 * Extends the recurrence dialog with a leave-type picker and an hours-per-day spinner, which are
 * read back through TypeID and Seconds. The constructor limits the period control's date range.
 * Init loads the picker's leave types over a connection it opens and closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using SelriVel;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for frmRecurringX.
	/// </summary>
	public class frmRecurringX : PrisaTia.frmRecurring
	{
        private System.Windows.Forms.NumericUpDown nudHours;
        private SelriVel.ctlSelectLeaveType ctlSelectLeaveType1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label13;
        private System.ComponentModel.Container components = null;

        public int TypeID
        {
            get { return (int)ctlSelectLeaveType1.SelectedID.Value; }
        }

        public int Seconds
        {
            // Converts hours to whole seconds: the default of 8 gives 28800, and 7.25 gives 26100.
            get { return (int)(nudHours.Value * 3600); }
        }

		public frmRecurringX()
		{
			InitializeComponent();
            // Limits selectable dates to the range from one year before today to three years after
            // today.
            ctlPeriod.MaxDate = System.DateTime.Today.AddYears(3);
            ctlPeriod.MinDate = System.DateTime.Today.AddYears(-1);
        }		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		override protected void Dispose( bool disposing )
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
            // 
            // ctlSelectMonth2
            // 
            this.ctlSelectMonth2.Visible = true;
            // 
            // ctlSelectDay1
            // 
            this.ctlSelectDay1.Visible = true;
            // 
            // ctlSelectOrdinal1
            // 
            this.ctlSelectOrdinal1.Visible = true;
            // 
            // ctlSelectMonth1
            // 
            this.ctlSelectMonth1.Visible = true;
            // 
            // txtDay3
            // 
            this.txtDay3.Visible = true;
            // 
            // radAnnually1
            // 
            this.radAnnually1.Visible = true;
            // 
            // label7
            // 
            this.label7.Visible = true;
            // 
            // radAnnually2
            // 
            this.radAnnually2.Visible = true;
            // 
            // ctlSelectDay2
            // 
            this.ctlSelectDay2.Visible = true;
            // 
            // label11
            // 
            this.label11.Visible = true;
            // 
            // txtDay1
            // 
            this.txtDay1.Visible = true;
            // 
            // label12
            // 
            this.label12.Visible = true;
            // 
            // txtDay2
            // 
            this.txtDay2.Visible = true;
            // 
            // radMonthly2
            // 
            this.radMonthly2.Visible = true;
            // 
            // label9
            // 
            this.label9.Visible = true;
            // 
            // txtEveryXMonths2
            // 
            this.txtEveryXMonths2.Visible = true;
            // 
            // label10
            // 
            this.label10.Visible = true;
            // 
            // radMonthly3
            // 
            this.radMonthly3.Visible = true;
            // 
            // label5
            // 
            this.label5.Visible = true;
            // 
            // txtEveryXMonths
            // 
            this.txtEveryXMonths.Visible = true;
            // 
            // label4
            // 
            this.label4.Visible = true;
            // 
            // txtDayX
            // 
            this.txtDayX.Visible = true;
            // 
            // radMonthly1
            // 
            this.radMonthly1.Visible = true;
            // 
            // chkSaturday
            // 
            this.chkSaturday.Visible = true;
            // 
            // chkFriday
            // 
            this.chkFriday.Visible = true;
            // 
            // chkThursday
            // 
            this.chkThursday.Visible = true;
            // 
            // chkWednesday
            // 
            this.chkWednesday.Visible = true;
            // 
            // chkTuesday
            // 
            this.chkTuesday.Visible = true;
            // 
            // chkMonday
            // 
            this.chkMonday.Visible = true;
            // 
            // chkSunday
            // 
            this.chkSunday.Visible = true;
            // 
            // label3
            // 
            this.label3.Visible = true;
            // 
            // label2
            // 
            this.label2.Visible = true;
            // 
            // txtEveryXWeeks
            // 
            this.txtEveryXWeeks.Visible = true;
            // 
            // gbDaily
            // 
            this.gbDaily.Location = new System.Drawing.Point(104, 88);
            this.gbDaily.Visible = true;
            // 
            // label1
            // 
            this.label1.Visible = true;
            // 
            // txtEveryXDays
            // 
            this.txtEveryXDays.Visible = true;
            // 
            // radEvery
            // 
            this.radEvery.Visible = true;
            // 
            // radEveryWeekday
            // 
            this.radEveryWeekday.Visible = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(8, 88);
            this.groupBox1.Visible = true;
            // 
            // radMonthly
            // 
            this.radMonthly.Visible = true;
            // 
            // radAnnually
            // 
            this.radAnnually.Visible = true;
            // 
            // radWeekly
            // 
            this.radWeekly.Visible = true;
            // 
            // radDaily
            // 
            this.radDaily.Visible = true;
            // 
            // ctlSelectOrdinal2
            // 
            this.ctlSelectOrdinal2.Visible = true;
            // 
            // label6
            // 
            this.label6.Visible = true;
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(304, 224);
            this.btnCancel.Visible = true;
            // 
            // btnOk
            // 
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
            this.ctlSelectLeaveType1.TypeID = 0;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(48, 56);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(128, 20);
            this.label8.TabIndex = 100;
            this.label8.Text = "Hours Used per Day";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(56, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(120, 20);
            this.label13.TabIndex = 101;
            this.label13.Text = "Type of Leave";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
        public void Init(SqlConnection connection)
        {
            // The connection must arrive closed, because Open is called on it. The finally block
            // closes it again even if Requery throws.
            connection.Open();
            try
            {
                ctlSelectLeaveType1.Requery(connection);
            }
            finally
            {
                connection.Close();
            }
        }

	}
}
