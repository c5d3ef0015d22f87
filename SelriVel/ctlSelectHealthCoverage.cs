using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectHealthCoverage.
	/// </summary>
	public class ctlSelectHealthCoverage : PrisaTia.ctlAxCombo
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSelectHealthCoverage()
		{
			InitializeComponent();
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
		private SqlConnection m_oConnection;

		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		/// <summary>
		/// Opens and closes the connection from Init, which must not already be open.
		/// </summary>
		public void Requery()
		{
			m_oConnection.Open();
			try
			{
				Requery(m_oConnection);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		private void Requery(SqlConnection openConnection)
		{
			int index = 0;
			// Read before Clear so the previous coverage stays selected after the reload.
			NullableID oID = this.SelectedID;
			IListItem[] coverages = EmployeeCOBRAs.ListHealthCoverages(openConnection);

			this.Clear();

			this.AddItem("<Unspecified>");
			// <Unspecified> is selected unless a matching coverage is found below.
			this.SelectedIndex = 0;

			foreach (IListItem coverage in coverages)
			{
				// Stays equal to the item's position because <Unspecified> takes index 0, so the
				// first coverage is at 1.
				index++;
				this.AddItem(coverage.Text, coverage.Key);
				if (!oID.IsNull && oID.ID == coverage.Key)
				{
					this.SelectedIndex = index;
				}
			}
		}
	}
}
