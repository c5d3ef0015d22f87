using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ApexProjectCtls
{
	/// <summary>
	/// Assignment grid with the employee column shown. It adds no loading code, so rows are
	/// supplied through the protected Requery.
	/// </summary>
	public class ctlProjectAssignmentsMultiple : ctlProjectAssignmentsBase
	{
		//*******************************************************************************
		// Designer definitions
		public ctlProjectAssignmentsMultiple()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		//*******************************************************************************
		//Temporay component implementation
		private System.ComponentModel.Container components = null;

		//*******************************************************************************
		//Proper Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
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
			this.SuspendLayout();
			// 
			// btnProjects
			// 
			this.btnProjects.Location = new System.Drawing.Point(352, 64);
			// 
			// ctlProjectAssignmentsMultiple
			// 
			this.Caption = "";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
							this.btnProjects});
			this.Name = "ctlProjectAssignmentsMultiple";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
