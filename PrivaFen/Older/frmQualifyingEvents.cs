using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
 
namespace PrivaFen
{
	/// <summary>
	/// Summary description for frmQualifyingEvents.
	/// </summary>
	public class frmQualifyingEvents : PrisaTia.frmListItems
	{
		/// <summary>
		/// Holds designer components so that Dispose can release them.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public frmQualifyingEvents()
		{
			InitializeComponent();
        }

        /// <summary>
        /// Hands the base list dialog the QualifyingEvents data calls. List and delete work on a
        /// connection, while update and insert work inside a transaction. Insert returns an int and
        /// update takes an int and a string. The connection is expected closed on entry.
        /// </summary>
        public void ShowDialog(IWin32Window owner, SqlConnection closedConnection)
        {
            base.ShowDialog(owner,
                            closedConnection,
                            new SqlConnectionReturnListItemsDelegate(QualifyingEvents.List),
                            new SqlConnectionIntDelegate(QualifyingEvents.Delete),
                            new SqlTransactionIntStringDelegate(QualifyingEvents.Update),
                            new SqlTransactionStringReturnIntDelegate(QualifyingEvents.Insert),
                            Color.Lavender);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Text = "Qualifying Events";
		}
		#endregion
	}
}
