using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectGLAccount.
	/// </summary>
	public class ctlSelectGLAccount : PrisaTia.ctlAxCombo
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSelectGLAccount()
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
		private SqlConnection m_oConnection = null;

		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		public void Requery()
		{
			Requery("", LedgerAccountTypeEnum.ALL);
		}
		public void Requery(LedgerAccountTypeEnum typeMask)
		{
			Requery("", typeMask);
		}
		public void Requery(string noneText)
		{
			Requery(noneText, LedgerAccountTypeEnum.ALL);
		}
		/// <summary>
		/// Opens and closes the connection from Init, which must not already be open.
		/// </summary>
		private void Requery(string noneText, LedgerAccountTypeEnum typeMask)
		{
			m_oConnection.Open();
			try
			{
				Requery(m_oConnection, noneText, typeMask);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, "", LedgerAccountTypeEnum.ALL);
		}
		public void Requery(SqlConnection openConnection, 
			LedgerAccountTypeEnum typeMask)
		{
			Requery(openConnection, "", typeMask);
		}
		public void Requery(SqlConnection openConnection, string noneText)
		{
			this.Requery(openConnection, noneText, LedgerAccountTypeEnum.ALL);
		}
		/// <summary>
		/// The current choice is not kept here; every reload resets to the first entry.
		/// </summary>
		private void Requery(SqlConnection openConnection, string noneText,
			LedgerAccountTypeEnum typeMask)
		{
			// get the list
			LedgerAccountX[] al = LedgerAccounts.List(openConnection, typeMask);
			
			// clear
			this.Clear();

			// add the none item
			if (noneText.Length > 0)
			{
				this.AddItem(noneText);
			}

			// add the items
			LedgerAccountSelect item;
			foreach (LedgerAccountX objItem in al)
			{
				// Each account returned is cast to LedgerAccountSelect, so a list holding any
				// other LedgerAccountX subtype throws InvalidCastException.
				item = (LedgerAccountSelect)objItem;
				this.AddItem(item.ListAs, item.AccountID);
			}

			// select the first, if any
			if (this.Items.Count > 0)
			{
				this.SelectedIndex = 0;
			}
		}
	}
}
