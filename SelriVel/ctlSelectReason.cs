using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Leave reason picker. It keeps the connection given to Init and opens it for reloads that
	/// come without one, closing it again if it was closed.
	/// </summary>
	public class ctlSelectReason : ctlSelectListItems
	{
		private SqlConnection m_oConnection;

		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Reasons.List(openConnection);
		}

		public void Requery(SqlConnection openConnection, NullableID reasonID, string noneText)
		{
			Requery(openConnection, new NullableInt(reasonID.IsNull, reasonID.ID), noneText);
		}

		public new void Requery(string noneText)
		{
			bool wasClosed = m_oConnection.State == ConnectionState.Closed;
			if (wasClosed)
				m_oConnection.Open();
			try
			{
				Requery(m_oConnection, noneText);
			}
			finally
			{
				if (wasClosed)
					m_oConnection.Close();
			}
		}
	}
}
