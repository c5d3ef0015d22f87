/*
 * Wizard step in which the user picks one leave plan template for entry-level employees, one for
 * high-level managers, and how often leave accrues. Init opens the connection it is given, fills
 * both template lists and caches the payroll period key, then closes it again. PeriodID turns the
 * checked frequency button into a period ID, and FrequencyChecked shows the custom period picker
 * only for "Other". Save commits the entry plan, and the manager plan only if it is a different
 * template, in one transaction, then records the outcome in CreatedExecutivePlan. Init must run
 * before Save so the template lists and payroll key are loaded.
 */
namespace NorneTo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using PelreTia;
	using WellaRia;
	using PrivaFen;

	/// <summary>
	/// Summary description for ctlCWiz3.
	/// </summary>
	public class ctlCWiz3 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private PelreTia.ctlPeriodLink ctlPeriodLink1;
		private System.Windows.Forms.Label label1;
		private PrivaFen.ctlLeavePlanTemplates ctlEntryTemplates;
		private PrivaFen.ctlLeavePlanTemplates ctlExecutiveTemplates;
		private System.Windows.Forms.RadioButton radMonth28;
		private System.Windows.Forms.RadioButton radMonthS;
		private System.Windows.Forms.RadioButton radYearS;
		private System.Windows.Forms.RadioButton rad6MonthS;
		private System.Windows.Forms.RadioButton radOther;
		private System.Windows.Forms.RadioButton radMonthLast;
		private System.Windows.Forms.RadioButton radDec31;
		private System.Windows.Forms.RadioButton radJan1;
		private System.Windows.Forms.RadioButton radMonth1;
		private System.Windows.Forms.RadioButton radPayroll;
		/// <summary>
		/// Filled by Init. Until then it holds the int default 0, which "Every Payroll" would
		/// return if PeriodID were read before Init.
		/// </summary>
		private int m_iPayrollPeriodID;
		/// <summary>
		/// Holds the result of the last successful Save and stays false until one succeeds.
		/// </summary>
		private bool m_fCreatedExecutivePlan;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Set only as the last step of Init, so an exception while loading the templates leaves it
		/// false.
		/// </summary>
		public bool Initialized = false;

		public ctlCWiz3()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Lets the caller know whether the last successful Save also committed a separate manager
		/// plan.
		/// </summary>
		public bool CreatedExecutivePlan
		{
			get
			{
				return m_fCreatedExecutivePlan;
			}
		}

		/// <summary>
		/// Opens the closed connection only for the template and payroll queries and always closes
		/// it again.
		/// </summary>
		public void Init(SqlConnection closedConnection)
		{
			SqlConnection oConnection = closedConnection;

			// The custom period picker starts at the same period that radJan1 returns.
			ctlPeriodLink1.Init(oConnection, 257, "Every January 1", false);
			
			// The period picker receives the connection before it is opened here.
			oConnection.Open();

			try
			{
				ctlEntryTemplates.Requery(oConnection);
				ctlExecutiveTemplates.Requery(oConnection);

				// The payroll period is read once here; "Every Payroll" uses this cached key, not
				// a fresh lookup at save time.
				m_iPayrollPeriodID = Company.SelectPayrollPeriod(oConnection).Key;
			}
			finally
			{
				oConnection.Close();
			}

			Initialized = true;
		}

		/// <summary>
		/// Shared by every frequency button; the custom period picker is shown only while "Other"
		/// is selected.
		/// </summary>
		private void FrequencyChecked(object sender, System.EventArgs e)
		{
			// The handler fires both for the button being unchecked and the one being checked.
			// Reading radOther.Checked each time gives the right visibility either way.
			ctlPeriodLink1.Visible = radOther.Checked;
		}

		/// <summary>
		/// Maps the selected frequency button to a period ID. Throws when none is checked, though
		/// radPayroll starts checked.
		/// </summary>
		public int PeriodID
		{
			get
			{
				if (radPayroll.Checked)
				{
					return m_iPayrollPeriodID;
				}
				else if (radJan1.Checked)
				{
					return 257;
				}
				else if (radDec31.Checked)
				{
					return 513;
				}
				else if (radOther.Checked)
				{
					return ctlPeriodLink1.PeriodID;
				}
				else if (radMonth1.Checked)
				{
					return 7688;
				}
				else if (radMonthLast.Checked)
				{
					return 7944;
				}
				else if (radMonth28.Checked)
				{
					return 8200;
				}
				else if (radMonthS.Checked)
				{
					return 9224;
				}
				else if (rad6MonthS.Checked)
				{
					return 3842;
				}
				else if (radYearS.Checked)
				{
					return 2049;
				}
				else
				{
					// Reached only when none of the ten frequency buttons is checked.
					throw new ApplicationException("No frequency was selected.");
				}
			}
		}

		/// <summary>
		/// Opens and closes the connection itself, and wraps both commits in one transaction, so
		/// either both plans are stored or neither is.
		/// </summary>
		public void Save(SqlConnection closedConnection)
		{
			// A second plan is committed only when the manager template differs from the entry
			// template; choosing the same template for both creates one plan.
			bool fCreatedExecutivePlan = 
				ctlEntryTemplates.SelectedTemplate.Plan != ctlExecutiveTemplates.SelectedTemplate.Plan;

			SqlConnection oConnection = closedConnection;

			oConnection.Open();

			try
			{
				SqlTransaction oTransaction = oConnection.BeginTransaction();

				try
				{
					// PeriodID is read inside the transaction and throws if no frequency is
					// selected, which rolls back the whole save.
					ctlEntryTemplates.Commit(oTransaction, PeriodID);

					// Example: if both lists select the same plan, the flag is false and only one
					// Commit runs.
					if (fCreatedExecutivePlan)
					{
						ctlExecutiveTemplates.Commit(oTransaction, PeriodID);
					}
			
					oTransaction.Commit();
				}
				catch
				{
					try
					{
						oTransaction.Rollback();
					}
					catch {}

					// The original exception is rethrown after the rollback attempt, so the caller
					// sees the real cause.
					throw;
				}
			}
			finally
			{
				// Runs on success and on failure, so the connection is always returned closed,
				// matching the state callers pass in.
				oConnection.Close();
			}

			// Recorded only after a successful commit; if the save throws, the previous value is
			// kept.
			m_fCreatedExecutivePlan = fCreatedExecutivePlan;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ctlPeriodLink1 = new PelreTia.ctlPeriodLink();
			this.radMonth28 = new System.Windows.Forms.RadioButton();
			this.radMonthS = new System.Windows.Forms.RadioButton();
			this.radYearS = new System.Windows.Forms.RadioButton();
			this.rad6MonthS = new System.Windows.Forms.RadioButton();
			this.radOther = new System.Windows.Forms.RadioButton();
			this.radMonthLast = new System.Windows.Forms.RadioButton();
			this.radDec31 = new System.Windows.Forms.RadioButton();
			this.radJan1 = new System.Windows.Forms.RadioButton();
			this.radMonth1 = new System.Windows.Forms.RadioButton();
			this.radPayroll = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlEntryTemplates = new PrivaFen.ctlLeavePlanTemplates();
			this.ctlExecutiveTemplates = new PrivaFen.ctlLeavePlanTemplates();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(456, 32);
			this.label3.TabIndex = 12;
			this.label3.Text = "Click the plan that most closely matches how entry-level employees accrue paid le" +
				"ave. You will be able to modify the plan during the next step.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 288);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(296, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "How often do employees accrue leave?";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlPeriodLink1,
																					this.radMonth28,
																					this.radMonthS,
																					this.radYearS,
																					this.rad6MonthS,
																					this.radOther,
																					this.radMonthLast,
																					this.radDec31,
																					this.radJan1,
																					this.radMonth1,
																					this.radPayroll});
			this.groupBox2.Location = new System.Drawing.Point(0, 312);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(448, 128);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Frequency";
			// 
			// ctlPeriodLink1
			// 
			this.ctlPeriodLink1.Location = new System.Drawing.Point(72, 96);
			this.ctlPeriodLink1.Name = "ctlPeriodLink1";
			this.ctlPeriodLink1.Size = new System.Drawing.Size(248, 24);
			this.ctlPeriodLink1.TabIndex = 12;
			this.ctlPeriodLink1.Visible = false;
			// 
			// radMonth28
			// 
			this.radMonth28.Location = new System.Drawing.Point(144, 72);
			this.radMonth28.Name = "radMonth28";
			this.radMonth28.Size = new System.Drawing.Size(128, 24);
			this.radMonth28.TabIndex = 11;
			this.radMonth28.Text = "28th of Each Month";
			this.radMonth28.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radMonthS
			// 
			this.radMonthS.Location = new System.Drawing.Point(280, 24);
			this.radMonthS.Name = "radMonthS";
			this.radMonthS.Size = new System.Drawing.Size(160, 24);
			this.radMonthS.TabIndex = 10;
			this.radMonthS.Text = "Every Month of Seniority";
			this.radMonthS.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radYearS
			// 
			this.radYearS.Location = new System.Drawing.Point(280, 72);
			this.radYearS.Name = "radYearS";
			this.radYearS.Size = new System.Drawing.Size(160, 24);
			this.radYearS.TabIndex = 9;
			this.radYearS.Text = "Every Year of Seniority";
			this.radYearS.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// rad6MonthS
			// 
			this.rad6MonthS.Location = new System.Drawing.Point(280, 48);
			this.rad6MonthS.Name = "rad6MonthS";
			this.rad6MonthS.Size = new System.Drawing.Size(160, 24);
			this.rad6MonthS.TabIndex = 8;
			this.rad6MonthS.Text = "Every 6 Months of Seniority";
			this.rad6MonthS.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radOther
			// 
			this.radOther.Location = new System.Drawing.Point(8, 96);
			this.radOther.Name = "radOther";
			this.radOther.Size = new System.Drawing.Size(64, 24);
			this.radOther.TabIndex = 7;
			this.radOther.Text = "Other";
			this.radOther.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radMonthLast
			// 
			this.radMonthLast.Location = new System.Drawing.Point(144, 48);
			this.radMonthLast.Name = "radMonthLast";
			this.radMonthLast.Size = new System.Drawing.Size(128, 24);
			this.radMonthLast.TabIndex = 6;
			this.radMonthLast.Text = "Last of Each Month";
			this.radMonthLast.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radDec31
			// 
			this.radDec31.Location = new System.Drawing.Point(8, 72);
			this.radDec31.Name = "radDec31";
			this.radDec31.Size = new System.Drawing.Size(128, 24);
			this.radDec31.TabIndex = 5;
			this.radDec31.Text = "Every Dec 31";
			this.radDec31.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radJan1
			// 
			this.radJan1.Location = new System.Drawing.Point(8, 48);
			this.radJan1.Name = "radJan1";
			this.radJan1.Size = new System.Drawing.Size(128, 24);
			this.radJan1.TabIndex = 2;
			this.radJan1.Text = "Every Jan 1";
			this.radJan1.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radMonth1
			// 
			this.radMonth1.Location = new System.Drawing.Point(144, 24);
			this.radMonth1.Name = "radMonth1";
			this.radMonth1.Size = new System.Drawing.Size(128, 24);
			this.radMonth1.TabIndex = 1;
			this.radMonth1.Text = "First of Each Month";
			this.radMonth1.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// radPayroll
			// 
			this.radPayroll.Checked = true;
			this.radPayroll.Location = new System.Drawing.Point(8, 24);
			this.radPayroll.Name = "radPayroll";
			this.radPayroll.Size = new System.Drawing.Size(128, 24);
			this.radPayroll.TabIndex = 0;
			this.radPayroll.TabStop = true;
			this.radPayroll.Text = "Every Payroll";
			this.radPayroll.CheckedChanged += new System.EventHandler(this.FrequencyChecked);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 152);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(456, 16);
			this.label1.TabIndex = 13;
			this.label1.Text = "Click the plan that most closely matches how high-level managers accrue paid leav" +
				"e.";
			// 
			// ctlEntryTemplates
			// 
			this.ctlEntryTemplates.Location = new System.Drawing.Point(0, 32);
			this.ctlEntryTemplates.Name = "ctlEntryTemplates";
			this.ctlEntryTemplates.Size = new System.Drawing.Size(448, 112);
			this.ctlEntryTemplates.TabIndex = 14;
			// 
			// ctlExecutiveTemplates
			// 
			this.ctlExecutiveTemplates.Location = new System.Drawing.Point(0, 168);
			this.ctlExecutiveTemplates.Name = "ctlExecutiveTemplates";
			this.ctlExecutiveTemplates.Size = new System.Drawing.Size(448, 112);
			this.ctlExecutiveTemplates.TabIndex = 15;
			// 
			// ctlCWiz3
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlExecutiveTemplates,
																		  this.ctlEntryTemplates,
																		  this.label1,
																		  this.label3,
																		  this.label2,
																		  this.groupBox2});
			this.Name = "ctlCWiz3";
			this.Size = new System.Drawing.Size(448, 440);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
