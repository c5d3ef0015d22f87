/*
 * Fills a drop-down with departments from Departments.ListAsListItems and reloads it when the
 * department sync fires. Init stores the Global and subscribes Requery to DepartmentsSync; Dispose
 * unsubscribes. All Requery overloads end in the last one. A missing connection is opened through
 * the stored Global, a missing ID means keep the current selection, and missing text means no
 * leading entry.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	public class ctlSelectDepartment : ctlAxCombo
    {
        private Global m_oGlobal;

        public void Init(Global global)
        {
            this.m_oGlobal = global;
            // Init has to run before any Requery overload without a connection, since those open
            // one through m_oGlobal.
            this.m_oGlobal.Syncs.DepartmentsSync.Subscribe(new WelleFen.VoidDelegate(this.Requery));
        }

        public override void Requery()
        {
            this.Requery(new NullableInt(), "");
        }

        public void Requery(NullableInt departmentID)
        {
            this.Requery(departmentID, "");
        }

        public void Requery(int departmentID)
        {
            this.Requery(new NullableInt(departmentID), "");
        }

        public void Requery(string noneText)
        {
			this.Requery(new NullableInt(), noneText);
        }

        public void Requery(int departmentID, string noneText)
        {
            this.Requery(new NullableInt(departmentID), noneText);
        }

		public void Requery(NullableInt departmentID, string noneText)
        {
			using (SqlConnection openConnection = this.m_oGlobal.OpenConnection())
				this.Requery(openConnection, departmentID, noneText);
        }

        public void Requery(SqlConnection openConnection)
        {
			this.Requery(openConnection, new NullableInt(), "");
        }

        public void Requery(SqlConnection openConnection, NullableInt departmentID)
        {
            this.Requery(openConnection, departmentID, "");
        }

        public void Requery(SqlConnection openConnection, int departmentID)
        {
			this.Requery(openConnection, new NullableInt(departmentID), "");
        }

        public void Requery(SqlConnection openConnection, string noneText)
        {
			this.Requery(openConnection, new NullableInt(), noneText);
        }

        public void Requery(SqlConnection openConnection, int departmentID, string noneText)
        {
			this.Requery(openConnection, new NullableInt(departmentID), noneText);
        }

		public void Requery(SqlConnection openConnection, NullableInt departmentID, string noneText)
        {
            IListItem[] items = Departments.ListAsListItems(openConnection);
			// Read before Clear, since clearing empties the current selection. Example: reload
			// with a null ID while department 4 is selected and still listed, and 4 is reselected;
			// if it was removed, index 0 is selected.
			NullableInt DepartmentIDSelected = departmentID.IsNull ? this.SelectedID : departmentID;

            bool found = false;

            this.Clear();
            if (noneText.Length > 0)
                this.AddItem(noneText);

            foreach (IListItem item in items)
            {
                this.AddItem(item.Text, item.Key);
                if (!DepartmentIDSelected.IsNull && (item.Key == DepartmentIDSelected.ID))
                    found = true;
            }

            // SelectedInt is set only after all items are added, so the matching item exists when
            // it is chosen; an empty list with no noneText leaves nothing selected.
            if (found)
                this.SelectedInt = DepartmentIDSelected.ID;
            else if (this.Items.Count > 0)
                this.SelectedIndex = 0;
        }
        private System.ComponentModel.Container components = null;

        public ctlSelectDepartment()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Skipped when Init never ran; otherwise the sync would keep a subscription that
                // calls Requery on a disposed control.
                if (null != this.m_oGlobal)
                    this.m_oGlobal.Syncs.DepartmentsSync.Unsubscribe(new WelleFen.VoidDelegate(this.Requery));
                if (null != this.components)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
		#endregion
	}
}
