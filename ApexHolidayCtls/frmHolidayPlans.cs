/*
 * Sets up the frmListItems dialog for holiday plans. ShowDialog passes the connection string, the
 * HolidayPlans list, delete, update and insert methods as delegates, and a background colour, and
 * the base dialog carries out the editing. If Changed is true after the dialog closes,
 * HolidayPlanSync is requeried.
 */
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ApexHolidayCtls
{
	/// <summary>
	/// The list of holiday plans (frmHolidays' Holiday Plans button). Saved changes requery the
	/// plan pickers through HolidayPlanSync.
	/// </summary>
	public class frmHolidayPlans : PrisaTia.frmListItems
	{
		public frmHolidayPlans()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(HolidayPlans.List),
				new SqlConnectionIntDelegate(HolidayPlans.Delete),
				new SqlTransactionIntStringDelegate(HolidayPlans.Update),
				new SqlTransactionStringReturnIntDelegate(HolidayPlans.Insert),
				Color.BlanchedAlmond);
			if (Changed)
			{
				global.Syncs.HolidayPlanSync.Requery();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Only places and shows the inherited OK button and grid; the controls themselves come
		/// from frmListItems.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.btnOK.Location = new System.Drawing.Point(248, 272);
			this.btnOK.Visible = true;
			this.ctlGrid.Caption = "Holiday plans";
			this.ctlGrid.Size = new System.Drawing.Size(336, 256);
			this.ctlGrid.Visible = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 304);
			this.Name = "frmHolidayPlans";
			this.Text = "Holiday Plans";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
