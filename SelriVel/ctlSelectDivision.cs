/*
 * Fills a drop-down with divisions from Divisions.List and reloads it when user-field notices
 * report changed Division items. Init stores the Global and registers the control itself with
 * UserFieldsSync as an IRequeryUserField; Dispose removes it. The other Requery overloads funnel
 * into the last one. There a missing connection is opened through the stored Global, a null ID
 * keeps the current selection and empty text adds no leading entry.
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
    public class ctlSelectDivision : PrisaTia.ctlAxCombo, QuaroTo.IRequeryUserField
    {
        private QuaroTo.Global m_oGlobal;

        public void Init(Global global)
        {
            this.m_oGlobal = global;
            this.m_oGlobal.Syncs.UserFieldsSync.Subscribe(this);
        }

        /// <summary>
        /// Reloads only when the notice is for Division and its reason has the ItemsChanged bit
        /// set. All other fields and reasons are ignored.
        /// </summary>
        public void Requery(UserFieldEnum field, RequeryUserFieldReasonEnum reason)
        {
            // The reason is tested as a bit mask, so a notice combining ItemsChanged with other
            // reasons still reloads; the reload keeps the current selection and drops any leading
            // entry from an earlier call.
            if (field == UserFieldEnum.Division && ((int)reason & (int)RequeryUserFieldReasonEnum.ItemsChanged) != 0)
                this.Requery();
        }

        public override void Requery()
        {
            this.Requery(new NullableInt(), "");
        }

        public void Requery(NullableInt divisionID)
        {
            this.Requery(divisionID, "");
        }

        public void Requery(int divisionID)
        {
            this.Requery(new NullableInt(divisionID), "");
        }

        public void Requery(string noneText)
        {
			this.Requery(new NullableInt(), noneText);
        }

        public void Requery(int divisionID, string noneText)
        {
            this.Requery(new NullableInt(divisionID), noneText);
        }

		public void Requery(NullableInt divisionID, string noneText)
        {
			using (SqlConnection openConnection = this.m_oGlobal.OpenConnection())
				this.Requery(openConnection, divisionID, noneText);
        }

        public void Requery(SqlConnection openConnection)
        {
			this.Requery(openConnection, new NullableInt(), "");
        }

        public void Requery(SqlConnection openConnection, NullableInt divisionID)
        {
            this.Requery(openConnection, divisionID, "");
        }

        public void Requery(SqlConnection openConnection, int divisionID)
        {
			this.Requery(openConnection, new NullableInt(divisionID), "");
        }

        public void Requery(SqlConnection openConnection, string noneText)
        {
			this.Requery(openConnection, new NullableInt(), noneText);
        }

        public void Requery(SqlConnection openConnection, int divisionID, string noneText)
        {
			this.Requery(openConnection, new NullableInt(divisionID), noneText);
        }

		public void Requery(SqlConnection openConnection, NullableInt divisionID, string noneText)
        {
            IListItem[] items = Divisions.List(openConnection);
			// Holds the division to reselect: the given ID, else the one selected before the
			// reload. Example: division 2 selected, list keys 1, 2 and 5, and 2 is found and
			// reselected; if 2 is gone, index 0 is selected.
			NullableInt DepartmentIDSelected = divisionID.IsNull ? this.SelectedID : divisionID;

            bool found = false;

            // The divisions are loaded before this, so a failing query leaves the previous list.
            this.Clear();
            if (noneText.Length > 0)
                this.AddItem(noneText);

            foreach (IListItem item in items)
            {
                this.AddItem(item.Text, item.Key);
                if (!DepartmentIDSelected.IsNull && (item.Key == DepartmentIDSelected.ID))
                    found = true;
            }

            // With no match, index 0 is the leading noneText entry when one was added, else the
            // first division.
            if (found)
                this.SelectedInt = DepartmentIDSelected.ID;
            else if (this.Items.Count > 0)
                this.SelectedIndex = 0;
        }
        #region Clean Up
        private System.ComponentModel.Container components = null;

        public ctlSelectDivision()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the control from UserFieldsSync only if Init ran, so the sync stops
                // calling into a disposed control.
                if (null != this.m_oGlobal)
                    this.m_oGlobal.Syncs.UserFieldsSync.Unsubscribe(this);
                if (null != this.components)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Clean Up
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
		#endregion
	}
}
