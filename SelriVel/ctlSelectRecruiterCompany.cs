using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectRecruiterCompany.
	/// </summary>
	public class ctlSelectRecruiterCompany : System.Windows.Forms.ComboBox
	{
		private SqlConnection m_oConnection;

		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		/// <summary>
		/// Unlike the other boxes, this never opens the connection from Init. It must already be
		/// open.
		/// </summary>
		public void Requery()
		{
			Requery(m_oConnection, "");
		}
		public void Requery(string company)
		{
			Requery(m_oConnection, company);
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, "");
		}
		/// <summary>
		/// Free-text box: the company is set as text, so a name not in the list is still shown and
		/// can be typed.
		/// </summary>
		public void Requery(SqlConnection openConnection, 
			string company)
		{
			string[] companies = Recruiters.ListCompanies(openConnection);
			// Plain ComboBox items hold only strings, with no keys, so callers read the choice
			// from Text.
			this.Items.Clear();
			foreach (string item in companies)
			{
				this.Items.Add(item);
			}
			this.Text = company;
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSelectRecruiterCompany()
		{
			InitializeComponent();
			// DropDown rather than DropDownList, so users can type a company that is not yet
			// listed.
			this.DropDownStyle = ComboBoxStyle.DropDown;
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
	}
}
