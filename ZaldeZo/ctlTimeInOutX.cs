/*
 * A time in/out control that adds a filter bar for choosing a period type (week or payroll), an
 * ending date and an employee, and reloads the inherited view from them. Every filter change goes
 * through MyRequery. MyRequery first raises SaveRequested, which can cancel the reload. It then
 * moves the ending date to the end of its period using a database lookup, calls the base Requery
 * with the employee and the date range, and enables the disabled controls. Init must run before
 * any reload because reloads open connections through m_oGlobal.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;

namespace ZaldeZo
{
	/// <summary>
	/// Subclass of ctlTimeInOut
	/// </summary>
	public class ctlTimeInOutX : ctlTimeInOut
	{
		private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnEmployeePrev;
        private System.Windows.Forms.Button btnEmployeeNext;
        private System.Windows.Forms.ComboBox cboPeriod;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDateNext;
        private System.Windows.Forms.Panel pnlFilter;
        private SelriVel.ctlSelectPerson ctlEmployeeID;
        private System.Windows.Forms.DateTimePicker dtpEnding;
        private System.Windows.Forms.Button btnPeriodDown;
        private System.Windows.Forms.Button btnPeriodLeft;


		private System.ComponentModel.Container components = null;

        // avoids data access while the period selection is set up during Init
        private EventHandler m_oRequeryHandler;

        public ctlTimeInOutX()
		{
			InitializeComponent();
            // The handler is kept in a field so Init can detach and reattach this same delegate
            // around its setup.
            m_oRequeryHandler = new EventHandler(MyRequery);
        }

		public override void Init(QuaroTo.Global global)
		{
			base.Init(global);
            // Detaching first means setting the index below starts no data access. It also keeps a
            // second Init call from subscribing the handler twice.
            cboPeriod.SelectedIndexChanged -= m_oRequeryHandler;
            cboPeriod.SelectedIndex = 0;
            cboPeriod.SelectedIndexChanged += m_oRequeryHandler;
            ctlEmployeeID.Init(global);
            // The ReadsAndMe option is offered only until the first reload, when MyRequery removes
            // it.
            ctlEmployeeID.Requery(NullableInt.Null, WellaRia.SelectPersonOptionEnum.ReadsAndMe);
		}

        private void btnPeriodLeft_Click(object sender, System.EventArgs e)
        {
            // Index 0 is the "Week" item and index 1 is "Payroll".
            if (cboPeriod.SelectedIndex == 0) // week
            {
                dtpEnding.Value = dtpEnding.Value.AddDays(-7);
            }
            else // payroll 
            {
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    DateTime dt1, dt2;
                    // The first lookup finds the period holding the ending date. The day before
                    // that period's start then falls in the previous period, whose end becomes the
                    // new ending date. For example, with a period from the 16th to the 31st, the
                    // lookup for the 15th returns the period ending on the 15th.
                    WellaRia.Company.GetPayrollPeriod(cn, dtpEnding.Value, out dt1, out dt2);
                    WellaRia.Company.GetPayrollPeriod(cn, dt1.AddDays(-1), out dt1, out dt2);
                    dtpEnding.Value = dt2;
                }
            }
            MyRequery();
        }

        private void btnPeriodDown_Click(object sender, System.EventArgs e)
        {
            if (cboPeriod.SelectedIndex == 0) // week
            {
                dtpEnding.Value = dtpEnding.Value.AddDays(7);
            }
            else // payroll 
            {
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    DateTime dt1, dt2;
                    WellaRia.Company.GetPayrollPeriod(cn, dtpEnding.Value, out dt1, out dt2);
                    // The day after the current period's end lies in the next period.
                    WellaRia.Company.GetPayrollPeriod(cn, dt2.AddDays(1), out dt1, out dt2);
                    dtpEnding.Value = dt2;
                }
            }
            MyRequery();
        }

        private void btnEmployeePrev_Click(object sender, System.EventArgs e)
        {
            ctlEmployeeID.SelectPreviousActiveEmployee();
            MyRequery();
        }

        private void btnEmployeeNext_Click(object sender, System.EventArgs e)
        {
            ctlEmployeeID.SelectNextActiveEmployee();
            MyRequery();
        }

        /// <summary>
        /// Handlers can set Cancel to stop the reload; any date change already made by the period
        /// buttons stays in place.
        /// </summary>
        public event CancelEventHandler SaveRequested;

		private void MyRequery(object sender, EventArgs e)
		{
			MyRequery();
		}

		private void MyRequery()
		{
			if (SaveRequested != null)
			{
				CancelEventArgs e = new CancelEventArgs();
				SaveRequested(this, e);
                if (e.Cancel) return;
            }

            // Both branches assign dt1 and dt2, so they are definitely assigned when Requery is
            // called.
            DateTime dt1, dt2;
            using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				if(cboPeriod.SelectedIndex == 0) // week
				{
					// The chosen date is replaced by the last day of its week, so any date picked
					// lands on a week end.
					WellaRia.Company.GetWeekContaining(cn, dtpEnding.Value, out dt1, out dt2);
					dtpEnding.Value = dt2;
				}
				else // payroll 
				{
					WellaRia.Company.GetPayrollPeriod(cn, dtpEnding.Value, out dt1, out dt2);
					dtpEnding.Value = dt2;
				}
            }

            Requery(ctlEmployeeID.SelectedInt, dt1, dt2);
            // Once data has loaded, the selector drops its first-load option and the filter and
            // host controls become usable.
            ctlEmployeeID.RemoveOption(WellaRia.SelectPersonOptionEnum.ReadsAndMe);
            pnlHost.Enabled = true; // after requery first time
            foreach (Control ctl in pnlFilter.Controls)
            {
                ctl.Enabled = true;
            }

            // Requeried is raised only when SaveRequested did not cancel the reload.
            if (Requeried != null)
            {
                Requeried(this, new EventArgs());
            }
        }

        public event EventHandler Requeried;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// The "Refresh" button and the employee selector's SelectionChangeCommitted both call
		/// MyRequery directly.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.btnPeriodDown = new System.Windows.Forms.Button();
            this.btnPeriodLeft = new System.Windows.Forms.Button();
            this.btnDateNext = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpEnding = new System.Windows.Forms.DateTimePicker();
            this.cboPeriod = new System.Windows.Forms.ComboBox();
            this.btnEmployeeNext = new System.Windows.Forms.Button();
            this.btnEmployeePrev = new System.Windows.Forms.Button();
            this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
            this.pnlHost.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTotals
            // 
            this.lblTotals.Size = new System.Drawing.Size(864, 12);
            // 
            // pnlHost
            // 
            this.pnlHost.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel1});
            this.pnlHost.Enabled = false;
            this.pnlHost.Location = new System.Drawing.Point(0, 32);
            this.pnlHost.Size = new System.Drawing.Size(864, 232);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(480, 8);
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 2;
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnPeriodDown,
            this.btnPeriodLeft,
            this.btnDateNext,
            this.label2,
            this.dtpEnding,
            this.cboPeriod,
            this.btnEmployeeNext,
            this.btnEmployeePrev,
            this.ctlEmployeeID});
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(864, 32);
            this.pnlFilter.TabIndex = 3;
            // 
            // btnPeriodDown
            // 
            this.btnPeriodDown.Enabled = false;
            this.btnPeriodDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPeriodDown.Location = new System.Drawing.Point(288, 0);
            this.btnPeriodDown.Name = "btnPeriodDown";
            this.btnPeriodDown.Size = new System.Drawing.Size(16, 23);
            this.btnPeriodDown.TabIndex = 47;
            this.btnPeriodDown.Text = ">";
            this.btnPeriodDown.Click += new System.EventHandler(this.btnPeriodDown_Click);
            // 
            // btnPeriodLeft
            // 
            this.btnPeriodLeft.Enabled = false;
            this.btnPeriodLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPeriodLeft.Location = new System.Drawing.Point(184, 0);
            this.btnPeriodLeft.Name = "btnPeriodLeft";
            this.btnPeriodLeft.Size = new System.Drawing.Size(16, 23);
            this.btnPeriodLeft.TabIndex = 46;
            this.btnPeriodLeft.Text = "<";
            this.btnPeriodLeft.Click += new System.EventHandler(this.btnPeriodLeft_Click);
            // 
            // btnDateNext
            // 
            this.btnDateNext.Enabled = false;
            this.btnDateNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDateNext.Location = new System.Drawing.Point(312, 0);
            this.btnDateNext.Name = "btnDateNext";
            this.btnDateNext.Size = new System.Drawing.Size(96, 24);
            this.btnDateNext.TabIndex = 30;
            this.btnDateNext.Text = "Refresh";
            this.btnDateNext.Click += new System.EventHandler(this.MyRequery);
            // 
            // label2
            // 
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(128, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 23);
            this.label2.TabIndex = 15;
            this.label2.Text = "ending";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpEnding
            // 
            this.dtpEnding.Enabled = false;
            this.dtpEnding.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEnding.Location = new System.Drawing.Point(200, 0);
            this.dtpEnding.Name = "dtpEnding";
            this.dtpEnding.Size = new System.Drawing.Size(88, 20);
            this.dtpEnding.TabIndex = 25;
            // 
            // cboPeriod
            // 
            this.cboPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPeriod.Enabled = false;
            this.cboPeriod.Items.AddRange(new object[] {
            "Week",
            "Payroll"});
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Size = new System.Drawing.Size(121, 21);
            this.cboPeriod.TabIndex = 10;
            // 
            // btnEmployeeNext
            // 
            this.btnEmployeeNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnEmployeeNext.Location = new System.Drawing.Point(680, 0);
            this.btnEmployeeNext.Name = "btnEmployeeNext";
            this.btnEmployeeNext.Size = new System.Drawing.Size(16, 23);
            this.btnEmployeeNext.TabIndex = 45;
            this.btnEmployeeNext.Text = ">";
            this.btnEmployeeNext.Click += new System.EventHandler(this.btnEmployeeNext_Click);
            // 
            // btnEmployeePrev
            // 
            this.btnEmployeePrev.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnEmployeePrev.Location = new System.Drawing.Point(432, 0);
            this.btnEmployeePrev.Name = "btnEmployeePrev";
            this.btnEmployeePrev.Size = new System.Drawing.Size(16, 23);
            this.btnEmployeePrev.TabIndex = 35;
            this.btnEmployeePrev.Text = "<";
            this.btnEmployeePrev.Click += new System.EventHandler(this.btnEmployeePrev_Click);
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Location = new System.Drawing.Point(448, 0);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.Size = new System.Drawing.Size(232, 21);
            this.ctlEmployeeID.TabIndex = 40;
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.MyRequery);
            // 
            // ctlTimeInOutX
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblTotals,
            this.pnlHost,
            this.pnlFilter});
            this.Name = "ctlTimeInOutX";
            this.Size = new System.Drawing.Size(864, 280);
            this.pnlHost.ResumeLayout(false);
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
