/*
 * Lays out payroll controls whose top-level controls all start hidden: a split-payment group with
 * a first-payment amount, tax and levy buttons, and a direct-deposit check box. No handlers or
 * logic are attached.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;

namespace ObveMex
{
	/// <summary>
	/// Summary description for EmployeePayroll.
	/// </summary>
	public class ctlEmployeePayroll9 : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.GroupBox gbSplit;
        public System.Windows.Forms.TextBox textBox5;
        /// <summary>
        /// Placed over nudFirstCheck at the same location and size, showing a permission notice in
        /// place of the amount.
        /// </summary>
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label lblFirst;
        /// <summary>
        /// Starts at 1 with two decimal places.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudFirstCheck;
        private System.Windows.Forms.CheckBox chkSplit;
        private System.Windows.Forms.Button btnLevies;
        private System.Windows.Forms.Button btnTaxes;
        private System.Windows.Forms.CheckBox chkDirectDeposit;

		/// <summary>
		/// This is a required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlEmployeePayroll9()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region Component Designer generated code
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

		private void InitializeComponent()
		{
            this.gbSplit = new System.Windows.Forms.GroupBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.lblFirst = new System.Windows.Forms.Label();
            this.nudFirstCheck = new System.Windows.Forms.NumericUpDown();
            this.chkSplit = new System.Windows.Forms.CheckBox();
            this.btnLevies = new System.Windows.Forms.Button();
            this.btnTaxes = new System.Windows.Forms.Button();
            this.chkDirectDeposit = new System.Windows.Forms.CheckBox();
            this.gbSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstCheck)).BeginInit();
            this.SuspendLayout();
            // 
            // gbSplit
            // 
            this.gbSplit.Controls.Add(this.textBox5);
            this.gbSplit.Controls.Add(this.textBox7);
            this.gbSplit.Controls.Add(this.lblFirst);
            this.gbSplit.Controls.Add(this.nudFirstCheck);
            this.gbSplit.Controls.Add(this.chkSplit);
            this.gbSplit.Location = new System.Drawing.Point(24, 192);
            this.gbSplit.Name = "gbSplit";
            this.gbSplit.Size = new System.Drawing.Size(288, 64);
            this.gbSplit.TabIndex = 18;
            this.gbSplit.TabStop = false;
            this.gbSplit.Visible = false;
            // 
            // textBox5
            // 
            this.textBox5.BackColor = System.Drawing.SystemColors.Control;
            this.textBox5.Enabled = false;
            this.textBox5.Location = new System.Drawing.Point(8, 0);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(16, 20);
            this.textBox5.TabIndex = 69;
            this.textBox5.Text = "?";
            this.textBox5.Visible = false;
            // 
            // textBox7
            // 
            this.textBox7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox7.BackColor = System.Drawing.SystemColors.Control;
            this.textBox7.Enabled = false;
            this.textBox7.Location = new System.Drawing.Point(184, 32);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(96, 20);
            this.textBox7.TabIndex = 69;
            this.textBox7.Text = "Permission Denied";
            this.textBox7.Visible = false;
            // 
            // lblFirst
            // 
            this.lblFirst.Location = new System.Drawing.Point(16, 32);
            this.lblFirst.Name = "lblFirst";
            this.lblFirst.Size = new System.Drawing.Size(168, 20);
            this.lblFirst.TabIndex = 16;
            this.lblFirst.Text = "Amount of First Payment (X$X)";
            this.lblFirst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudFirstCheck
            // 
            this.nudFirstCheck.DecimalPlaces = 2;
            this.nudFirstCheck.Location = new System.Drawing.Point(184, 32);
            this.nudFirstCheck.Name = "nudFirstCheck";
            this.nudFirstCheck.Size = new System.Drawing.Size(96, 20);
            this.nudFirstCheck.TabIndex = 15;
            this.nudFirstCheck.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudFirstCheck.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkSplit
            // 
            this.chkSplit.Location = new System.Drawing.Point(8, 0);
            this.chkSplit.Name = "chkSplit";
            this.chkSplit.Size = new System.Drawing.Size(184, 16);
            this.chkSplit.TabIndex = 16;
            this.chkSplit.Text = "Split Payroll into Two Payments";
            this.chkSplit.Visible = false;
            // 
            // btnLevies
            // 
            this.btnLevies.Location = new System.Drawing.Point(240, 80);
            this.btnLevies.Name = "btnLevies";
            this.btnLevies.Size = new System.Drawing.Size(120, 24);
            this.btnLevies.TabIndex = 17;
            this.btnLevies.Text = "&Levies...";
            this.btnLevies.Visible = false;
            // 
            // btnTaxes
            // 
            this.btnTaxes.Location = new System.Drawing.Point(240, 48);
            this.btnTaxes.Name = "btnTaxes";
            this.btnTaxes.Size = new System.Drawing.Size(120, 24);
            this.btnTaxes.TabIndex = 16;
            this.btnTaxes.Text = "&Taxes and Dues...";
            this.btnTaxes.Visible = false;
            // 
            // chkDirectDeposit
            // 
            this.chkDirectDeposit.Location = new System.Drawing.Point(232, 320);
            this.chkDirectDeposit.Name = "chkDirectDeposit";
            this.chkDirectDeposit.Size = new System.Drawing.Size(104, 20);
            this.chkDirectDeposit.TabIndex = 19;
            this.chkDirectDeposit.Text = "Direct Deposit";
            this.chkDirectDeposit.Visible = false;
            // 
            // ctlEmployeePayroll9
            // 
            this.Controls.Add(this.chkDirectDeposit);
            this.Controls.Add(this.gbSplit);
            this.Controls.Add(this.btnLevies);
            this.Controls.Add(this.btnTaxes);
            this.Name = "ctlEmployeePayroll9";
            this.Size = new System.Drawing.Size(496, 432);
            this.gbSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFirstCheck)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
