/*
 * Fills a drop-down with employment statuses from EmploymentStatuses.List and reloads it when
 * position notices carry the EmploymentStatusChanged reason. Init stores the Global and registers
 * the control with PositionsSync2 as an IRequeryPosition; Dispose removes it once Init has run.
 * Requery overloads without a connection open one through the stored Global, those without an ID
 * keep the current selection, and those without text add no leading entry. All of them reach the
 * last overload.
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
    public class ctlSelectEmploymentStatus : PrisaTia.ctlAxCombo, QuaroTo.IRequeryPosition
    {
        private QuaroTo.Global m_oGlobal;

        public void Init(Global global)
        {
            this.m_oGlobal = global;
			this.m_oGlobal.Syncs.PositionsSync2.Subscribe(this);
        }

		/// <summary>
		/// Reloads only when the EmploymentStatusChanged bit is set in the mask. Notices that carry
		/// only other reasons leave the list untouched.
		/// </summary>
		public void Requery(RequeryPositionReasonEnum reasonMask)
		{
			// Because the test is on one bit, a mask that also carries other reasons still
			// triggers the reload, which keeps the current selection and adds no leading entry.
			if (0 != (int)(reasonMask & RequeryPositionReasonEnum.EmploymentStatusChanged))
			{
				this.Requery();
			}
		}

        public override void Requery()
        {
            this.Requery(new NullableInt(), "");
        }

        public void Requery(NullableInt EmploymentStatusID)
        {
            this.Requery(EmploymentStatusID, "");
        }

        public void Requery(int EmploymentStatusID)
        {
            this.Requery(new NullableInt(EmploymentStatusID), "");
        }

        public void Requery(string noneText)
        {
			this.Requery(new NullableInt(), noneText);
        }

        public void Requery(int EmploymentStatusID, string noneText)
        {
            this.Requery(new NullableInt(EmploymentStatusID), noneText);
        }

		public void Requery(NullableInt EmploymentStatusID, string noneText)
        {
			using (SqlConnection openConnection = this.m_oGlobal.OpenConnection())
				this.Requery(openConnection, EmploymentStatusID, noneText);
        }

        public void Requery(SqlConnection openConnection)
        {
			this.Requery(openConnection, new NullableInt(), "");
        }

        public void Requery(SqlConnection openConnection, NullableInt EmploymentStatusID)
        {
            this.Requery(openConnection, EmploymentStatusID, "");
        }

        public void Requery(SqlConnection openConnection, int EmploymentStatusID)
        {
			this.Requery(openConnection, new NullableInt(EmploymentStatusID), "");
        }

        public void Requery(SqlConnection openConnection, string noneText)
        {
			this.Requery(openConnection, new NullableInt(), noneText);
        }

        public void Requery(SqlConnection openConnection, int EmploymentStatusID, string noneText)
        {
			this.Requery(openConnection, new NullableInt(EmploymentStatusID), noneText);
        }

		public void Requery(SqlConnection openConnection, NullableInt EmploymentStatusID, string noneText)
        {
			// Fetched before Clear, so a failing query leaves the previous items in place.
			IListItem[] items = EmploymentStatuses.List(openConnection, false);
			// The given ID wins; a null one falls back to the current selection, read here before
			// Clear empties it. Example: status 6 selected, reload with a null ID, list keys 2, 6
			// and 9, and 6 is reselected; without 6 in the list, index 0 is selected.
			NullableInt EmploymentStatusSelectedID = EmploymentStatusID.IsNull ? this.SelectedID : EmploymentStatusID;

            bool found = false;

            this.Clear();
            if (noneText.Length > 0)
            {
                this.AddItem(noneText);
            }

            foreach (IListItem item in items)
            {
                this.AddItem(item.Text, item.Key);
                if (!EmploymentStatusSelectedID.IsNull && (item.Key == EmploymentStatusSelectedID.ID))
                {
                    found = true;
                }
            }

            // SelectedInt is assigned only after the loop, when the matching item is in the combo;
            // an empty list with no noneText leaves nothing selected.
            if (found)
            {
                this.SelectedInt = EmploymentStatusSelectedID.ID;
            }
            else if (this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
        }
        #region Clean Up
        private System.ComponentModel.Container components = null;

        public ctlSelectEmploymentStatus()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				// Skipped when Init never ran, since there is then no subscription to remove.
				if (null != this.m_oGlobal)
				{
					this.m_oGlobal.Syncs.PositionsSync2.Unsubscribe(this);
				}
				if (null != this.components)
				{
					this.components.Dispose();
				}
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
