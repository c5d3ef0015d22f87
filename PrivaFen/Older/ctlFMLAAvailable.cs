/*
 * Shows an employee's FMLA eligibility on three tabs: a qualification summary with help text, that
 * employee's FMLA requests, and the company-wide FMLA list. Requery fills all three from an open
 * connection for a given employee and request date. When no employee is given, it resets the
 * summary and restores generic tab titles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using WellaRia;

namespace PrivaFen
{
	public class ctlFMLAAvailable : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabPage tpQualification;
		private ctlFMLASummary ctlFMLASummary1;
		private System.Windows.Forms.TabPage tpFMLA;
		private ctlFMLAListForEmployeeRO ctlFMLA;
		private System.Windows.Forms.TabPage tpCompany;
		private PrivaFen.ctlFMLAListForCompanyRO ctlFMLACompany;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TextBox textBox1;

		private System.ComponentModel.Container components = null;

		public ctlFMLAAvailable()
		{
			InitializeComponent();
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
			this.tpQualification = new System.Windows.Forms.TabPage();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.ctlFMLASummary1 = new PrivaFen.ctlFMLASummary();
			this.tpFMLA = new System.Windows.Forms.TabPage();
			this.ctlFMLA = new PrivaFen.ctlFMLAListForEmployeeRO();
			this.tpCompany = new System.Windows.Forms.TabPage();
			this.ctlFMLACompany = new PrivaFen.ctlFMLAListForCompanyRO();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpQualification.SuspendLayout();
			this.tpFMLA.SuspendLayout();
			this.tpCompany.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpQualification
			// 
			this.tpQualification.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.textBox1,
						this.ctlFMLASummary1});
			this.tpQualification.Location = new System.Drawing.Point(4, 22);
			this.tpQualification.Name = "tpQualification";
			this.tpQualification.Size = new System.Drawing.Size(600, 286);
			this.tpQualification.TabIndex = 3;
			this.tpQualification.Text = "Fred\'s Qualification";
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BackColor = System.Drawing.SystemColors.Control;
			this.textBox1.Location = new System.Drawing.Point(8, 96);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(584, 184);
			this.textBox1.TabIndex = 53;
			this.textBox1.Text = "For an employee to be eligible for FMLA, you should see only green indicators above.\r\n\r\n" +
				"If your company meets the 50 employee test, record the FMLA request regardless of employee eligiblility. The test result is determined by the position entries in the employee's career tab. Your company qualifies for FMLA if it employed 50 employees for 20 or more weeks during either this year or last year.\r\n\r\n" +
				"\"Size of Employee's Location\" is calculated from the date that FMLA was requested.\r\n\r\n" +
				"\"Accumulated Duration of Employment\" is calculated by employee status entries.\r\n\r\n" +
				"\"Hours Worked during Last Year\" is shown for both timecards and employee status\\leave. Insure that you consider the correct statistic. If all of the timecards for this employee have been entered then use the second statistic. Otherwise, use the first statistic.\r\n\r\n" +
				"For this employee to be eligible for FMLA she must prove a qualifying event and meet three conditions at the time of the request:\r\n\r\n" +
				"1. Employed at least 12 months; the months do not have to be consecutive\r\n" +
				"2. Employed at least 1,250 hours during the last year\r\n" +
				"3. Works within 75 miles of a site that employs at least 50 employees";
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // ctlFMLASummary1
            // 
            this.ctlFMLASummary1.Location = new System.Drawing.Point(8, 8);
            this.ctlFMLASummary1.Name = "ctlFMLASummary1";
            this.ctlFMLASummary1.Size = new System.Drawing.Size(584, 88);
            this.ctlFMLASummary1.TabIndex = 51;
            // 
            // tpFMLA
            // 
            this.tpFMLA.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.ctlFMLA});
            this.tpFMLA.Location = new System.Drawing.Point(4, 22);
            this.tpFMLA.Name = "tpFMLA";
            this.tpFMLA.Size = new System.Drawing.Size(600, 286);
            this.tpFMLA.TabIndex = 0;
            this.tpFMLA.Text = "Fred\'s FMLA";
            this.tpFMLA.Visible = false;
            // 
            // ctlFMLA
            // 
            this.ctlFMLA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
            this.ctlFMLA.Location = new System.Drawing.Point(8, 8);
            this.ctlFMLA.Name = "ctlFMLA";
            this.ctlFMLA.Size = new System.Drawing.Size(584, 272);
            this.ctlFMLA.TabIndex = 0;
            // 
            // tpCompany
            // 
            this.tpCompany.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.ctlFMLACompany});
            this.tpCompany.Location = new System.Drawing.Point(4, 22);
            this.tpCompany.Name = "tpCompany";
            this.tpCompany.Size = new System.Drawing.Size(600, 286);
            this.tpCompany.TabIndex = 2;
            this.tpCompany.Text = "Company FMLA";
            this.tpCompany.Visible = false;
            // 
            // ctlFMLACompany
            // 
            this.ctlFMLACompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
            this.ctlFMLACompany.Location = new System.Drawing.Point(8, 8);
            this.ctlFMLACompany.Name = "ctlFMLACompany";
            this.ctlFMLACompany.Size = new System.Drawing.Size(584, 272);
            this.ctlFMLACompany.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.tpQualification,
						this.tpFMLA,
						this.tpCompany});
            this.tabControl1.ItemSize = new System.Drawing.Size(101, 18);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(608, 312);
            this.tabControl1.TabIndex = 49;
            // 
            // ctlFMLAAvailable
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1});
            this.Name = "ctlFMLAAvailable";
            this.Size = new System.Drawing.Size(608, 312);
            this.tpQualification.ResumeLayout(false);
            this.tpFMLA.ResumeLayout(false);
            this.tpCompany.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		///<summary>
		///Pass null to employeeID to set the page to no employee
		///</summary>
		public void Requery( System.Data.SqlClient.SqlConnection openConnection, NullableID employeeID, DateTime requestedDate )
		{
			// Tab titles take the person's full name, e.g. a name N gives "N's Qualification" and
			// "N's FMLA".
			if( !employeeID.IsNull )
			{
				string sName = WellaRia.People.GetFullNameFromPersonID( openConnection, employeeID.ID );
				tpQualification.Text = sName + "'s Qualification";
				tpFMLA.Text = sName + "'s FMLA";
				// The double cast unboxes Value and throws InvalidCastException unless it holds a
				// boxed int.
				int iEmployeeID = (int)(object)employeeID.Value;
				ctlFMLASummary1.Refresh( openConnection, iEmployeeID, requestedDate );
				ctlFMLA.Requery( openConnection, iEmployeeID );
				// The company list gets a newly constructed EmployeeOrgFilter.
				ctlFMLACompany.Requery( openConnection, new EmployeeOrgFilter() );
			}
			else
			{
				ctlFMLASummary1.Reset();
				if( employeeID.IsNull )
				{
					tpQualification.Text = "Qualification";
					tpFMLA.Text = "FMLA";
				}
			}
		}

		/// <summary>
		/// Every key-down on the help text box is marked handled; its text is set only in
		/// InitializeComponent.
		/// </summary>
		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			e.Handled = true;
		}
	}
}
