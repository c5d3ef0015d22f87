/*
 * Lists saved employee filter criteria in the inherited list and lets the user add, edit and
 * delete them. Init must run first: it keeps the Global that every later action uses, then loads
 * the list and the current user's permission over one connection. Add and edit open
 * frmFilterCriteria2 in forced advanced mode and change the list only when the dialog reports
 * Saved. Delete removes the database row before the list row.
 */
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using QuaroTo;
using WellaRia;


namespace SelriVel 
{
	public class ctlFilters : PrisaTia.ctlAxDetail
	{
		private ColumnHeader columnHeader1;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;

		public ctlFilters()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;

			SqlConnection oConnection;
			WelleFen.ListItem[] oList;
			WelleFen.WriteCreateDeleteEnum ePermission;

			// One connection serves both the list query and the permission query, and it is closed
			// before the list is filled.
			oConnection = m_oGlobal.OpenConnection();
			
			oList = FilterCriteriaEmployees.List(oConnection);
			
			ePermission = Permissions.GetPermissionOnObjectForCurrentUser(
				oConnection, PermissionObjectWCDEnum.Filters);
			
			oConnection.Close();

			base.SetPermission(ePermission);

			ListViewItem oItem;
			foreach (WelleFen.IListItem oFilter in oList)
			{
				oItem = Items.Add(oFilter.Text);
				// Tag keeps the filter's key with its row.
				oItem.Tag = oFilter.Key;
			}

			// Selecting the first row gives edit and delete a target. An empty list leaves nothing
			// selected.
			if (Items.Count > 0)
				Items[0].Selected = true;

			base.EnableDisableButtons();
		}

		protected override void AddObject()
		{
			bool b;

			FilterCriteriaEmployees oFilter = new FilterCriteriaEmployees();

			frmFilterCriteria2 frmDialog= new frmFilterCriteria2();
			frmDialog.ShowDialog(this, m_oGlobal, oFilter, 
				AdvancedCriteriaOptionEnum.ForceAdvancedOption, null);
			// The dialog fills oFilter in place, and Saved decides whether the new filter is
			// shown.
			b = frmDialog.Saved;
			frmDialog.Dispose();

			if (b)
			{
				ListViewItem oItem = new ListViewItem(oFilter.Filter);
				// The new row keeps the saved filter's ID in Tag, as Init does with each key.
				oItem.Tag = oFilter.FilterID.ID;
				Items.Add(oItem);
				base.EnableDisableButtons();
			}
		}

		protected override void EditObject()
		{
			ListViewItem oItem = SelectedItem;
			int iPosition = SelectedInt;

			WellaRia.FilterCriteriaEmployees oFilter;

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				// The filter is reloaded from the database by SelectedInt rather than taken from
				// the row.
				oFilter = WellaRia.FilterCriteriaEmployees.Select(oConnection, iPosition);
			}
			
			bool bSaved;
			using (frmFilterCriteria2 frmDialog = new frmFilterCriteria2())
			{
				frmDialog.ShowDialog(this, m_oGlobal, oFilter, 
					AdvancedCriteriaOptionEnum.ForceAdvancedOption, null);
				bSaved = frmDialog.Saved;
			}

			if (bSaved)
				oItem.Text = oFilter.Filter;
		}

		protected override void DeleteObject()
		{
			SqlConnection oConnection;

			oConnection = m_oGlobal.OpenConnection();
			// The database delete runs first, so the row leaves the list only after Delete
			// returns.
			WellaRia.FilterCriteria.Delete(oConnection, SelectedInt);
			oConnection.Close();
			SelectedItem.Remove();

			base.EnableDisableButtons();
		}

		protected override void Dispose(bool disposing )
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );		
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(
				new System.Windows.Forms.ColumnHeader[] {this.columnHeader1});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 320;
			// 
			// ctlFilters
			// 
			this.Controls.AddRange(
				new System.Windows.Forms.Control[] {this.btnDelete,
													   this.btnEdit,
													   this.btnAdd,
													   this.lvItems,
													   this.panel1});
			this.Name = "ctlFilters";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
