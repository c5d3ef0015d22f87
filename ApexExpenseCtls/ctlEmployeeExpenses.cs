/*
 * A user control that lists one employee's expenses, filtered by expense account and date period.
 * Init loads the account and period selectors, fills one filter with the employee ID, the chosen
 * period's start and stop and the selected account, then passes that filter to the expenses list.
 * The two selection handlers change fields of the same filter and requery the list, so Init must
 * run before either fires.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ApexExpenseCtls
{
	public class ctlEmployeeExpenses : System.Windows.Forms.UserControl
	{
		private SelriVel.ctlSelectExpenseAccount ctlSelectExpenseAccount1;
		private System.Windows.Forms.Label label1;
        private SelriVel.ctlSelectDateRange ctlPeriod;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set true only at the end of Init; nothing in this control reads it.
		/// </summary>
		public bool Initialized = false;
        /// <summary>
        /// Created once per control; Init and both handlers change this one instance rather than
        /// replacing it.
        /// </summary>
        private WellaRia.ExpenseFilter m_oFilter = new WellaRia.ExpenseFilter();
		private ctlExpenses ctlExpenses1;

		public ctlEmployeeExpenses()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global oGlobal, int iEmployeeID)
		{
			this.ctlSelectExpenseAccount1.Init(oGlobal);
			// Requery runs before SelectedID is read below, so the filter takes the account
			// selected after loading.
			this.ctlSelectExpenseAccount1.Requery();

			m_oFilter.Employees = WellaRia.FilterCriteriaEmployees.Employee(iEmployeeID);

			this.ctlPeriod.FillOptionsForHSA(oGlobal);
            WellaRia.PeriodOption oPeriod = this.ctlPeriod.SelectedPeriod;
			m_oFilter.DateMin = oPeriod.Start;
			m_oFilter.DateMax = oPeriod.Stop;

			m_oFilter.AccountID = this.ctlSelectExpenseAccount1.SelectedID;

			this.ctlExpenses1.Init(oGlobal, m_oFilter);
			this.Initialized = true;
		}

		public void Requery()
		{
			this.ctlExpenses1.Requery();
		}

		private void ctlSelectExpenseAccount1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			m_oFilter.AccountID = this.ctlSelectExpenseAccount1.SelectedID;
			// An account change also calls RequeryColumns, unlike a period change, which only
			// calls Requery.
			this.ctlExpenses1.RequeryColumns();
			this.ctlExpenses1.Requery();
		}

        private void ctlPeriod_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            WellaRia.PeriodOption oPeriod = this.ctlPeriod.SelectedPeriod;
            m_oFilter.DateMin = oPeriod.Start;
            m_oFilter.DateMax = oPeriod.Stop;
            this.ctlExpenses1.Requery();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctlSelectExpenseAccount1 = new SelriVel.ctlSelectExpenseAccount();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlPeriod = new SelriVel.ctlSelectDateRange();
            this.ctlExpenses1 = new ApexExpenseCtls.ctlExpenses();
            this.SuspendLayout();
            // 
            // ctlSelectExpenseAccount1
            // 
            this.ctlSelectExpenseAccount1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSelectExpenseAccount1.Location = new System.Drawing.Point(40, 0);
            this.ctlSelectExpenseAccount1.MaxDropDownItems = 8;
            this.ctlSelectExpenseAccount1.Name = "ctlSelectExpenseAccount1";
            this.ctlSelectExpenseAccount1.Size = new System.Drawing.Size(178, 21);
            this.ctlSelectExpenseAccount1.TabIndex = 20;
            this.ctlSelectExpenseAccount1.SelectionChangeCommitted += new System.EventHandler(this.ctlSelectExpenseAccount1_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 21);
            this.label1.TabIndex = 10;
            this.label1.Text = "Show";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new System.Drawing.Point(224, 0);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(178, 21);
            this.ctlPeriod.TabIndex = 30;
            this.ctlPeriod.SelectionChangeCommitted += new System.EventHandler(this.ctlPeriod_SelectionChangeCommitted);
            // 
            // ctlExpenses1
            // 
            this.ctlExpenses1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlExpenses1.Location = new System.Drawing.Point(0, 32);
            this.ctlExpenses1.Name = "ctlExpenses1";
            this.ctlExpenses1.SelectedIndex = -1;
            this.ctlExpenses1.Size = new System.Drawing.Size(504, 232);
            this.ctlExpenses1.TabIndex = 40;
            // 
            // ctlEmployeeExpenses
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlSelectExpenseAccount1,
            this.label1,
            this.ctlPeriod,
            this.ctlExpenses1});
            this.Name = "ctlEmployeeExpenses";
            this.Size = new System.Drawing.Size(504, 264);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
