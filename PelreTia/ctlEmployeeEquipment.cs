/*
 * Lists one employee's checked-out equipment in the base detail list, one row per item with its
 * EquipmentID in the row's Tag. Init subscribes Requery to EquipmentSync, so every equipment
 * change reloads the list, and Dispose unsubscribes it. The Add button is hidden each time the
 * buttons are updated.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The equipment checked out to one employee (the person's equipment tab): Edit opens the item,
	/// Check In returns it. The list follows EquipmentSync.
	/// </summary>
	public class ctlEmployeeEquipment : PrisaTia.ctlAxDetail
	{
		private Global m_oGlobal;
		private ColumnHeader colType;
		private ColumnHeader colDescription;
		private ColumnHeader colCheckedOut;
		private ColumnHeader colDue;

		/// <summary>The employee listed; null until Requery.</summary>
		public NullableInt EmployeeID = new NullableInt();

		public ctlEmployeeEquipment()
		{
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
			// Until Requery(int) sets an employee, a Requery called by the sync returns at once.
			global.Syncs.EquipmentSync.Subscribe(new VoidDelegate(Requery));
		}

		public void Requery(int employeeID)
		{
			EmployeeID.ID = employeeID;
			Requery();
		}

		public override void Requery()
		{
			// With no employee, the list is left as it is rather than cleared.
			if (EmployeeID.IsNull)
				return;
			EquipmentSelect[] items;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
				items = Equipments.ListForEmployee(cn, EmployeeID.ID);
			lvItems.Items.Clear();
			foreach (EquipmentSelect item in items)
			{
				ListViewItem row = lvItems.Items.Add(item.Type);
				row.Tag = item.EquipmentID;
				row.SubItems.Add(item.Description);
				// A null date shows as an empty cell.
				row.SubItems.Add(item.CheckedOutDate.IsNull ? "" : item.CheckedOutDate.Date.ToShortDateString());
				row.SubItems.Add(item.DueDate.IsNull ? "" : item.DueDate.Date.ToShortDateString());
			}
			EnableDisableButtons();
		}

		protected override void EditObject()
		{
			using (frmEquipment frm = new frmEquipment())
				frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
		}

		/// <summary>Check In: the item is opened with its employee and dates cleared.</summary>
		protected override void DeleteObject()
		{
			using (frmEquipment frm = new frmEquipment())
				frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt, true);
		}

		protected override void EnableDisableButtons()
		{
			base.EnableDisableButtons();
			btnAdd.Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			// m_oGlobal is null only if Init never ran, in which case nothing was subscribed.
			if (disposing && m_oGlobal != null)
				m_oGlobal.Syncs.EquipmentSync.Unsubscribe(new VoidDelegate(Requery));
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.colType = new ColumnHeader();
			this.colDescription = new ColumnHeader();
			this.colCheckedOut = new ColumnHeader();
			this.colDue = new ColumnHeader();
			this.SuspendLayout();
			this.colType.Text = "Type";
			this.colType.Width = 120;
			this.colDescription.Text = "Description";
			this.colDescription.Width = 200;
			this.colCheckedOut.Text = "Checked Out";
			this.colCheckedOut.Width = 90;
			this.colDue.Text = "Due";
			this.colDue.Width = 90;
			this.lvItems.Columns.AddRange(new ColumnHeader[] {this.colType, this.colDescription, this.colCheckedOut, this.colDue});
			this.btnDelete.Text = "Check &In...";
			this.Name = "ctlEmployeeEquipment";
			this.ResumeLayout(false);
		}
	}
}
