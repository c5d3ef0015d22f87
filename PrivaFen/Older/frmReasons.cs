/*
 * Shows the reasons list in the grid dialog inherited from frmListItems. It hands the base
 * ShowDialog a connection string, the Reasons list, delete, update and insert methods as
 * delegates, and a light cyan back colour. Apart from that call, the class only sets up its
 * inherited controls and disposes its container.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
 
namespace PrivaFen
{
    public class frmReasons : PrisaTia.frmListItems
	{
        private System.ComponentModel.Container components = null;

        public frmReasons()
		{
			InitializeComponent();
        }

        /// <summary>
        /// The connection string goes to the base form unchanged, and this class opens no
        /// connection itself.
        /// </summary>
        public void ShowDialog(IWin32Window owner, string connectionString)
        {
            base.ShowDialog(owner,
                            connectionString,
                            new SqlConnectionReturnListItemsDelegate(Reasons.List),
                            new SqlConnectionIntDelegate(Reasons.Delete),
                            new SqlTransactionIntStringDelegate(Reasons.Update),
                            new SqlTransactionStringReturnIntDelegate(Reasons.Insert),
                            Color.LightCyan);
        }


        /// <summary>
        /// components stays null here because InitializeComponent never creates it, so the null
        /// check keeps disposal from failing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing ) 
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent() {
            base.SuspendLayout();
            this.btnOK.Visible = true;
            this.ctlGrid.Caption = "";
            this.ctlGrid.Visible = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(468, 313);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnOK,
                                                                          this.ctlGrid});
            this.Name = "frmReasons";
            this.Text = "Reasons";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
