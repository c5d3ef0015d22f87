using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// The list-filling part of ctlRequisitions: open requisitions, plus the given one, one row
	/// each with the requisition ID in its Tag; the given requisition is selected.
	/// </summary>
	public partial class ctlRequisitions
	{
		public void Requery(SqlConnection openConnection, NullableInt requisitionID)
		{
			RequisitionSelect[] requisitions = Requisitions.List(openConnection, true, requisitionID);
			lvItems.BeginUpdate();
			lvItems.Items.Clear();
			foreach (RequisitionSelect item in requisitions)
			{
				ListViewItem row = lvItems.Items.Add(item.Position);
				row.SubItems.Add(item.NeedBy.ToShortDateString());
				row.SubItems.Add(item.FilledIsNull ? "Open" : "Filled");
				row.SubItems.Add(item.Manager);
				row.SubItems.Add(item.Department);
				row.SubItems.Add(item.Division);
				row.SubItems.Add(item.Shift);
				row.SubItems.Add(item.Recruiter);
				row.SubItems.Add(item.Location);
				row.SubItems.Add(item.Territory);
				row.Tag = item.RequisitionID;
				row.Selected = !requisitionID.IsNull && item.RequisitionID == requisitionID.ID;
			}
			lvItems.EndUpdate();
		}
	}
}
