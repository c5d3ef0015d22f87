/*
 * Fills a drop-down with denial reasons from DenialReasons.List, optionally headed by an entry
 * with caller text. Each Requery overload forwards to the last one. Those without a connection
 * open one through the Global saved by Init, so Init must come first. Those without an ID pass a
 * null NullableInt so the current selection is kept, and those without text pass an empty string
 * so no leading entry is added.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
    public class ctlSelectDenialReason : ctlAxCombo
    {
        private Global m_oGlobal;

        public ctlSelectDenialReason()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public void Init(Global global)
        {
            m_oGlobal = global;
        }

        public override void Requery()
        {
            this.Requery(new NullableInt(), "");
        }

        public void Requery(NullableInt DenialReasonID)
        {
            this.Requery(DenialReasonID, "");
        }

        public void Requery(int DenialReasonID)
        {
            this.Requery(new NullableInt(DenialReasonID), "");
        }

        public void Requery(string noneText)
        {
            this.Requery(new NullableInt(), noneText);
        }

        public void Requery(int DenialReasonID, string noneText)
        {
            this.Requery(new NullableInt(DenialReasonID), noneText);
        }

        public void Requery(NullableInt DenialReasonID, string noneText)
        {
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                this.Requery(openConnection, DenialReasonID, noneText);
            }
        }

        public void Requery(SqlConnection openConnection)
        {
            this.Requery(openConnection, new NullableInt(), "");
        }

        public void Requery(SqlConnection openConnection, NullableInt DenialReasonID)
        {
            this.Requery(openConnection, DenialReasonID, "");
        }

        public void Requery(SqlConnection openConnection, int DenialReasonID)
        {
            this.Requery(openConnection, new NullableInt(DenialReasonID), "");
        }

        public void Requery(SqlConnection openConnection, string noneText)
        {
            this.Requery(openConnection, new NullableInt(), noneText);
        }

        public void Requery(SqlConnection openConnection, int DenialReasonID, string noneText)
        {
            this.Requery(openConnection, new NullableInt(DenialReasonID), noneText);
        }

        public void Requery(SqlConnection openConnection, NullableInt DenialReasonID, string noneText)
        {
            IListItem[] items = DenialReasons.List(openConnection);
            // An explicit ID wins over the current selection; a null one falls back to what is
            // selected now, read before Clear empties the combo.
            NullableInt DenialReasonIDSelected = DenialReasonID.IsNull ? this.SelectedID : DenialReasonID;

            bool found = false;

            // The reasons are fetched before this, so a failing query leaves the previous items in
            // place. Example: noneText "(None)", reasons keyed 3 and 7, current selection 7: 7 is
            // reselected; if 7 no longer exists, the "(None)" entry at index 0 is selected.
            Clear();
            if (noneText.Length > 0)
            {
                this.AddItem(noneText);
            }

            foreach (IListItem item in items)
            {
                this.AddItem(item.Text, item.Key);
                if (!DenialReasonIDSelected.IsNull && (item.Key == DenialReasonIDSelected.ID))
                {
                    found = true;
                }
            }

            // Without a match, index 0 is chosen: the leading entry if one was added, else the
            // first reason; an empty list leaves nothing selected.
            if (found)
            {
                this.SelectedInt = DenialReasonIDSelected.ID;
            }
            else if (this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
        }

		private System.ComponentModel.Container components = null;

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
