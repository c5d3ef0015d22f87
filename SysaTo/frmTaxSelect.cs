/*
 * A small tax-type picker dialog. The caller opens it through the connection-taking ShowDialog
 * overload, which stores the connection for later use. Each of the three type buttons hides this
 * dialog and opens the matching tax form modally. That form is owned by this dialog and receives
 * the same connection. Cancel closes the dialog with DialogResult.Cancel.
 */
namespace SysaTo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Data.SqlClient;

	/// <summary>
	/// Summary description for frmTaxSelect.
	/// </summary>
	public class frmTaxSelect : System.Windows.Forms.Form
	{
		private Label label1;
		private Button button4;
		private Button btnFixed;
		private Button btnMarginal;
		private Button btnGraduated;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		
        private IWin32Window m_iOwner;
        private SqlConnection m_oConnection;

		private System.ComponentModel.Container components = null;

		public frmTaxSelect()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        
        public void ShowDialog(System.Windows.Forms.IWin32Window owner, SqlConnection connection) 
        {
            // The fields are assigned before base.ShowDialog because it blocks until the dialog
            // closes, and the button handlers read m_oConnection while it is open.
            m_oConnection = connection;
            m_iOwner = owner;
            base.ShowDialog(owner);
        }
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in this class and stays null, so only the base disposal
			// runs.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnFixed = new Button();
			this.btnMarginal = new Button();
			this.btnGraduated = new Button();
			this.label1 = new Label();
			this.button4 = new Button();
			this.SuspendLayout();
			// 
			// btnFixed
			// 
			this.btnFixed.Location = new System.Drawing.Point(8, 32);
			this.btnFixed.Name = "btnFixed";
			this.btnFixed.Size = new System.Drawing.Size(144, 24);
			this.btnFixed.TabIndex = 0;
			this.btnFixed.Text = "Fixed";
			this.btnFixed.Click += new System.EventHandler(this.btnFixed_Click);
			// 
			// btnMarginal
			// 
			this.btnMarginal.Location = new System.Drawing.Point(8, 56);
			this.btnMarginal.Name = "btnMarginal";
			this.btnMarginal.Size = new System.Drawing.Size(144, 24);
			this.btnMarginal.TabIndex = 1;
			this.btnMarginal.Text = "Marginal";
			this.btnMarginal.Click += new System.EventHandler(this.btnMarginal_Click);
			// 
			// btnGraduated
			// 
			this.btnGraduated.Location = new System.Drawing.Point(8, 80);
			this.btnGraduated.Name = "btnGraduated";
			this.btnGraduated.Size = new System.Drawing.Size(144, 24);
			this.btnGraduated.TabIndex = 2;
			this.btnGraduated.Text = "Graduated";
			this.btnGraduated.Click += new System.EventHandler(this.btnGraduated_Click);
			label1.Location = new Point(0, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(120, 20);
			label1.TabIndex = 3;
			label1.Text = "Select Tax type ";
			button4.DialogResult = DialogResult.Cancel;
			button4.Location = new System.Drawing.Point(8, 120);
			button4.Name = "button4";
			button4.Size = new System.Drawing.Size(144, 24);
			button4.TabIndex = 4;
			button4.Text = "Cancel";
			// 
			// frmTaxSelect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(154, 152);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  button4,
																		  label1,
																		  this.btnGraduated,
																		  this.btnMarginal,
																		  this.btnFixed});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTaxSelect";
			this.Text = "Tax types";
			this.ResumeLayout(false);

		}
      
		/// <summary>
		/// The three click handlers follow the same order: hide this dialog, then show the chosen
		/// form modally with this as its owner.
		/// </summary>
		private void btnFixed_Click(object sender, System.EventArgs e)
		{
            this.Hide();
            frmFixedTax frm = new frmFixedTax();
            frm.ShowDialog(this,m_oConnection); 

		}
		private void btnMarginal_Click(object sender, System.EventArgs e)
		{
            this.Hide();
            frmMarginalTax frm = new frmMarginalTax();
            frm.ShowDialog(this,m_oConnection); 
		}

		private void btnGraduated_Click(object sender, System.EventArgs e)
		{
            this.Hide();
            frmGraduatedTax frm = new frmGraduatedTax();
            frm.ShowDialog(this,m_oConnection);		
		}
	}
}
