/*
 * Provides the list grid for successor stages by handing the stage list, delete, update and insert
 * routines to ctlAxGridXList.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObveMex
{
	//--------------------------------------------------------------------------------
	public class ctlEmployeeSuccessorStages : ctlAxGridXList
	{
		private System.ComponentModel.Container components = null;

		//--------------------------------------------------------------------------------
		public ctlEmployeeSuccessorStages()
		{
			InitializeComponent();
		}

		//--------------------------------------------------------------------------------
		public void Init(Global global)
		{
			// Passes the connection string, an empty string, the alternating colour and four
			// delegates for listing, deleting, updating and inserting stages.
			Init(global.ConnectionString, "", Color.LavenderBlush, new SqlConnectionReturnIListItemsDelegate(EmployeeSuccessorStages.List), new SqlConnectionIntDelegate(EmployeeSuccessorStages.Delete), new SqlTransactionIntStringDelegate(EmployeeSuccessorStages.Update), new SqlTransactionStringReturnIntDelegate(EmployeeSuccessorStages.Insert));
		}

		//--------------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Base disposal still runs after the owned components are released.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		//--------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlEmployeeSuccessorStages
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	btnDelete,
																																	btnAdd,
																																	this.pnlHost});
			this.Name = "ctlEmployeeSuccessorStages";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
