/*
 * Fills a combo box with the employee view choices, each paired with a numeric value. The entry at
 * the stored division index can later be relabeled.
 */
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using PrisaTia;
using System.Data.SqlClient;
using WellaRia;
using ZenlaBex;

namespace InstantHR
{
	public class ctlSelectPersonView : PrisaTia.ctlAxCombo
	{
		int m_iDivisionIndex;

		private System.ComponentModel.Container components = null;

		public ctlSelectPersonView()
		{
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			AddItem("Active Employees",0);
			// The values are not in display order (0, 3, 1, 2, 5, 6, 4), so each view is
			// identified by its value and not by its position.
			AddItem("Employees by Manager",3);
			AddItem("Employees by Department", 1);
			AddItem("Employees by Location", 2);
			// The index is captured just before the Division entry is added, so it points at that
			// entry.
			m_iDivisionIndex = this.Items.Count;
			AddItem("Employees by Division",5);

			AddItem("Employees by Leave Status", 6);
			AddItem("Inactive Employees", 4);
		}


		public void SetDivisionLabel( string division )
		{
			// Replaces the whole entry while keeping value 5, so only the displayed text changes.
			this.Items[m_iDivisionIndex] = new WelleFen.ListItem( "Employees by "+division, 5);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
