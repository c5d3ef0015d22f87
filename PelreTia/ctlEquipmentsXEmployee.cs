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
	/// A list of equipment chosen by a filter. With an EmployeeID (the person's equipment tab) Edit
	/// checks the selected item out to that employee; without one (Company > Equipment) it edits
	/// the item, and Delete removes it. The list follows EquipmentSync.
	/// </summary>
	public class ctlEquipmentsXEmployee : PrisaTia.ctlAxDetail
	{
		private Global m_oGlobal;
		private EquipmentFilter m_oFilter = new EquipmentFilter();
		private ColumnHeader colType;
		private ColumnHeader colDescription;
		private ColumnHeader colEmployee;
		private ColumnHeader colDue;

		/// <summary>The employee Edit checks equipment out to; null lists and edits equipment.</summary>
		public NullableInt EmployeeID = new NullableInt();

		public ctlEquipmentsXEmployee()
		{
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
			global.Syncs.EquipmentSync.Subscribe(new VoidDelegate(Requery));
		}

		public void Requery(EquipmentFilter filter)
		{
			m_oFilter = filter;
			Requery();
		}

		public override void Requery()
		{
			EquipmentSelect[] items;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
				items = m_oFilter.List(cn);
			int index = SelectedIndex;
			lvItems.Items.Clear();
			foreach (EquipmentSelect item in items)
			{
				ListViewItem row = lvItems.Items.Add(item.Type);
				row.Tag = item.EquipmentID;
				row.SubItems.Add(item.Description);
				row.SubItems.Add(item.Employee == null ? "" : item.Employee);
				row.SubItems.Add(item.DueDate.IsNull ? "" : item.DueDate.Date.ToShortDateString());
			}
			SelectedIndex = index < lvItems.Items.Count ? index : lvItems.Items.Count - 1;
			EnableDisableButtons();
		}

		protected override void AddObject()
		{
			using (frmEquipment frm = new frmEquipment())
				frm.ShowDialogForInsert(this, m_oGlobal, m_oFilter.TypeID);
		}

		protected override void EditObject()
		{
			using (frmEquipment frm = new frmEquipment())
			{
				if (EmployeeID.IsNull)
					frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
				else
					frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt, EmployeeID.ID);
			}
		}

		protected override void DeleteObject()
		{
			if (!StandardMsgs.ConfirmDelete(this))
				return;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
				Equipments.Delete(cn, SelectedInt);
			RemoveSelectedItemAndSelectNextItem();
			m_oGlobal.Syncs.EquipmentSync.Requery();
		}

		protected override void EnableDisableButtons()
		{
			base.EnableDisableButtons();
			btnEdit.Text = EmployeeID.IsNull ? "&Edit..." : "&Check Out...";
			btnDelete.Visible = EmployeeID.IsNull;
		}

		// The person window sets EmployeeID once the list shows, after requerying it, so the buttons follow then.
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			EnableDisableButtons();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_oGlobal != null)
				m_oGlobal.Syncs.EquipmentSync.Unsubscribe(new VoidDelegate(Requery));
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.colType = new ColumnHeader();
			this.colDescription = new ColumnHeader();
			this.colEmployee = new ColumnHeader();
			this.colDue = new ColumnHeader();
			this.SuspendLayout();
			this.colType.Text = "Type";
			this.colType.Width = 120;
			this.colDescription.Text = "Description";
			this.colDescription.Width = 200;
			this.colEmployee.Text = "Checked Out To";
			this.colEmployee.Width = 160;
			this.colDue.Text = "Due";
			this.colDue.Width = 80;
			this.lvItems.Columns.AddRange(new ColumnHeader[] {this.colType, this.colDescription, this.colEmployee, this.colDue});
			this.Name = "ctlEquipmentsXEmployee";
			this.ResumeLayout(false);
		}
	}
}
