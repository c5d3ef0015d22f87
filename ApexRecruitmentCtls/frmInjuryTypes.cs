using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using QuaroTo;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Grid, OK button and editing come from frmListItems.
	/// </summary>
	public class frmInjuryTypes : PrisaTia.frmListItems
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmInjuryTypes()
		{
			// The designer code makes ctlGrid and btnOK visible, which the base class does not
			// show here.
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
				// The four delegates are handed to the base list dialog in list, delete, update,
				// insert order, matching its parameter types; every list, delete, update and
				// insert from this dialog goes to WellaRia.InjuryTypes on the global connection
				// string.
				base.ShowDialog(owner, global.ConnectionString, new SqlConnectionReturnIListItemsDelegate(WellaRia.InjuryTypes.List), new SqlConnectionIntDelegate(WellaRia.InjuryTypes.Delete), new SqlTransactionIntStringDelegate(Update), new SqlTransactionStringReturnIntDelegate(Insert), System.Drawing.Color.LavenderBlush);
		}

		/// <summary>
		/// The list edits only the text: an edited type keeps its OSHA type, a new one has none (0).
		/// </summary>
		private static void Update(System.Data.SqlClient.SqlTransaction transaction, int typeID, string type)
		{
			WellaRia.InjuryTypes.Update(transaction, type, WellaRia.InjuryTypes.Select(transaction, typeID).X, typeID);
		}

		private static int Insert(System.Data.SqlClient.SqlTransaction transaction, string type)
		{
			return WellaRia.InjuryTypes.Insert(transaction, type, 0);
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Visible = true;
			// 
			// ctlGrid
			// 
			this.ctlGrid.Caption = "";
			this.ctlGrid.Visible = true;
			// 
			// frmInjuryTypes
			// 
			this.ClientSize = new System.Drawing.Size(468, 313);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.Name = "frmInjuryTypes";
			this.Text = "OSHA Injury Types";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
