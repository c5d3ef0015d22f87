/*
 * Displays one pay cheque. Init fills the read-only cheque number and the heading from the values
 * it is given, and passes the still closed connection to the detail control. Requery then loads
 * that control with the lines of one ledger transaction. Init must run before Requery, because
 * only Init gives the detail control its connection.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SysaTo
{
	/// <summary>
	/// One employee's pay cheque in the payroll ledger: its number and the lines of its ledger
	/// transaction. The employer's side of the same payroll is shown by ctlEmployerContribution.
	/// </summary>
	public class ctlCheck : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblEmployeeName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtNumber;
		private SysaTo.ctlTransactionDetail ctlDetail;
		private System.ComponentModel.Container components = null;

		public ctlCheck()
		{
			InitializeComponent();
		}

		public void Init(SqlConnection closedConnection, string currentCheque, string employeeName)
		{
			txtNumber.Text = currentCheque;
			lblEmployeeName.Text = "Pay Cheque for " + employeeName;
			ctlDetail.Init(closedConnection);
		}

		/// <summary>
		/// Only forwards the transaction ID; the heading and cheque number keep what Init set.
		/// </summary>
		public void Requery(int transactionID)
		{
			ctlDetail.Requery(transactionID);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblEmployeeName = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.ctlDetail = new SysaTo.ctlTransactionDetail();
			this.SuspendLayout();
			// 
			// lblEmployeeName
			// 
			this.lblEmployeeName.Location = new System.Drawing.Point(8, 8);
			this.lblEmployeeName.Size = new System.Drawing.Size(400, 16);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 35);
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "Cheque #:";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(72, 32);
			this.txtNumber.ReadOnly = true;
			this.txtNumber.Size = new System.Drawing.Size(120, 20);
			this.txtNumber.TabIndex = 0;
			// 
			// ctlDetail
			// 
			this.ctlDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlDetail.Location = new System.Drawing.Point(8, 64);
			this.ctlDetail.Name = "ctlDetail";
			this.ctlDetail.Size = new System.Drawing.Size(624, 368);
			this.ctlDetail.TabIndex = 1;
			// 
			// ctlCheck
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblEmployeeName, this.label2, this.txtNumber, this.ctlDetail });
			this.Name = "ctlCheck";
			this.Size = new System.Drawing.Size(640, 440);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
