/*
 * Drop-down of the FMLA records of one employee, following the employee picker's pattern. Init
 * stores the connection and employee ID, and the Requery overloads without a connection open and
 * close the stored one. The three-argument Requery rebuilds the list with an optional leading none
 * row and keeps the requested or current record selected.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectFMLA.
	/// </summary>
	public class ctlSelectFMLA : PrisaTia.ctlAxCombo
	{
		private SqlConnection m_oConnection;

		private int m_employeeID;

		public void Init(SqlConnection connection, int employeeID)
		{
			m_oConnection = connection;
			// Sets whose records every later Requery loads; Init must run before any Requery.
			m_employeeID = employeeID;
		}

		public void Requery()
		{
			this.Requery(new NullableID(), "");
		}
		public void Requery(NullableID FMLAID)
		{
			this.Requery(FMLAID, "");
		}
		public void Requery(int FMLAID)
		{
			this.Requery(new NullableID(FMLAID), "");
		}
		public void Requery(string noneText)
		{
			this.Requery(new NullableID(), noneText);
		}
		public void Requery(int FMLAID, string noneText)
		{
			this.Requery(new NullableID(FMLAID), noneText);
		}
		public void Requery(NullableID FMLAID, string noneText)
		{
			m_oConnection.Open();
			try
			{
				Requery(m_oConnection, FMLAID, noneText);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, new NullableID(), "");
		}
		public void Requery(SqlConnection openConnection, NullableID FMLAID)
		{
			Requery(openConnection, FMLAID, "");
		}
		public void Requery(SqlConnection openConnection, int FMLAID)
		{
			Requery(openConnection, new NullableID(FMLAID), "");
		}
		public void Requery(SqlConnection openConnection, string noneText)
		{
			this.Requery(openConnection, new NullableID(), noneText);
		}
		public void Requery(SqlConnection openConnection, int FMLAID, string noneText)
		{
			this.Requery(openConnection, new NullableID(FMLAID), noneText);
		}
		public void Requery(SqlConnection openConnection, NullableID FMLAID, string noneText)
		{
			ListItem[] al = FMLAs.ListAsListItem(openConnection, m_employeeID);
			// Taken before Clear so that a rebuild with no requested ID keeps the current record.
			NullableID theFMLAID = FMLAID.IsNull ? (NullableID)this.SelectedID : FMLAID;
			bool bFound = false;
			
			this.Clear();
			if (noneText.Length > 0)
			{
				this.AddItem(noneText);
			}

			foreach (ListItem item in al)
			{
				this.AddItem(item.Text, item.Key);
				if (!theFMLAID.IsNull && item.Key == theFMLAID.ID)
				{
					bFound = true;
				}
			}
			// A record no longer listed falls back to index 0: the none row if noneText was given,
			// else the first record.
			if (bFound)
			{
				this.SelectedInt = theFMLAID.ID;
			}
			else if (this.Items.Count > 0)
			{
				this.SelectedIndex = 0;
			}
		}
	}
}
