using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Location picker. Init with a closed connection and a sync lets the picker reload itself,
	/// opening that connection, whenever the locations change.
	/// </summary>
	public class ctlSelectLocation : ctlSelectListItems
	{
		private SqlConnection m_oConnection;
		private QuaroTo.RequerySync m_oLocationsSync;

		public void Init(SqlConnection closedConnection, QuaroTo.RequerySync locationsSync)
		{
			m_oConnection = closedConnection;
			m_oLocationsSync = locationsSync;
			m_oLocationsSync.Subscribe(new VoidDelegate(Requery));
		}

		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Locations.ListAsListItems(openConnection);
		}

		public override void Requery()
		{
			if (m_oGlobal != null || m_oConnection == null)
			{
				base.Requery();
				return;
			}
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

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_oLocationsSync != null)
				m_oLocationsSync.Unsubscribe(new VoidDelegate(Requery));
			base.Dispose(disposing);
		}
	}
}
