namespace PelreTia
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using WelleFen;
	using PrisaTia;
	using QuaroTo;
	using WellaRia;

	public class frmInjuryResults : frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmInjuryResults()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands the base form the connection string and the InjuryResults list, delete, update and
		/// insert methods. The delegate types fix each method's signature, so a changed
		/// InjuryResults signature fails to compile here.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(InjuryResults.List),
				new SqlConnectionIntDelegate(InjuryResults.Delete),
				new SqlTransactionIntStringDelegate(InjuryResults.Update),
				new SqlTransactionStringReturnIntDelegate(InjuryResults.Insert),
				Color.LavenderBlush);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.btnOK.Location = new System.Drawing.Point(568, 320);
			this.btnOK.Visible = true;
			// 
			// ctlGrid
			// 
			this.ctlGrid.Caption = "";
			this.ctlGrid.Size = new System.Drawing.Size(656, 336);
			this.ctlGrid.Visible = true;
			// 
			// frmInjuryResults
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(674, 350);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.Name = "frmInjuryResults";
			this.Text = "OSHA Injury Results";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
