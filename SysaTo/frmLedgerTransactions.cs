/*
 * Lays out a resizable GL transactions window: a filter control inside a "Filter" group box above
 * an anchored transactions list, with an OK button that closes the dialog with a Cancel result
 * when it is shown modally.
 */
namespace SysaTo {
	public class frmLedgerTransactions : System.Windows.Forms.Form {
		ctlLedgerTransactions ctlLedgerTransactions1;
		System.Windows.Forms.GroupBox groupBox1;
		ctlLedgerTransactionsFilter ctlLedgerTransactionsFilter1;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmLedgerTransactions() {

			InitializeComponent();

		}

		protected override void Dispose( bool disposing ) {

			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );

		}

		void InitializeComponent() {
			this.ctlLedgerTransactions1 = new ctlLedgerTransactions();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ctlLedgerTransactionsFilter1 = new ctlLedgerTransactionsFilter();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlLedgerTransactions1
			// 
			this.ctlLedgerTransactions1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.ctlLedgerTransactions1.Location = new System.Drawing.Point(8, 136);
			this.ctlLedgerTransactions1.Name = "ctlLedgerTransactions1";
			this.ctlLedgerTransactions1.SelectedIndex = -1;
			this.ctlLedgerTransactions1.Size = new System.Drawing.Size(784, 208);
			this.ctlLedgerTransactions1.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																																						this.ctlLedgerTransactionsFilter1});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(624, 96);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Filter";
			// 
			// ctlLedgerTransactionsFilter1
			// 
			this.ctlLedgerTransactionsFilter1.Location = new System.Drawing.Point(16, 24);
			this.ctlLedgerTransactionsFilter1.Name = "ctlLedgerTransactionsFilter1";
			this.ctlLedgerTransactionsFilter1.Size = new System.Drawing.Size(600, 64);
			this.ctlLedgerTransactionsFilter1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = "Filtered Transactions";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnOK.Location = new System.Drawing.Point(672, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(120, 36);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "&OK";
			// 
			// frmLedgerTransactions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(800, 353);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																this.btnOK,
																																this.label1,
																																this.groupBox1,
																																this.ctlLedgerTransactions1});
			this.Name = "frmLedgerTransactions";
			this.Text = "GL Transactions";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
