/*
 * Fills a drop-down with dental coverages from EmployeeCOBRAs.ListDentalCoverages. The list is
 * always headed by an "<Unspecified>" entry, and the prior selection is kept when it still exists.
 * The public Requery opens a connection through the Global saved by Init.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
    public class ctlSelectDentalCoverage : PrisaTia.ctlAxCombo
    {
        private QuaroTo.Global m_oGlobal;

        public ctlSelectDentalCoverage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public void Init(Global global)
        {
            this.m_oGlobal = global;
        }

        public override void Requery()
        {
            using (SqlConnection connection = this.m_oGlobal.OpenConnection())
                this.Requery(connection);
        }

        private void Requery(SqlConnection openConnection)
        {
            // Tracks the index of the item just added; it starts at 0 because "<Unspecified>"
            // holds index 0. Example: if the old selection is the third coverage, pointer is 3
            // when it matches and index 3 is selected; with no match "<Unspecified>" stays
            // selected.
            int pointer = 0;
            NullableInt oldSelection = this.SelectedID;

            IListItem[] dependents = EmployeeCOBRAs.ListDentalCoverages(openConnection);

            this.Clear();
            this.AddItem("<Unspecified>");
            this.SelectedIndex = 0;

            foreach (IListItem dependent in dependents)
            {
                this.AddItem(dependent.Text, dependent.Key);
                pointer++;

                if (!oldSelection.IsNull && (oldSelection.ID == dependent.Key))
                    this.SelectedIndex = pointer;
            }
        }

		private System.ComponentModel.Container components = null;

		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
