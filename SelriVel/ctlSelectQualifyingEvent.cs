/*
 * Loads qualifying events from the database into a combo box and restores a selection. Init stores
 * a connection; the overloads without a connection open it, pass it to the open-connection form,
 * and close it even on failure. Every overload ends in the three-argument open-connection Requery,
 * which reloads the items, can put a keyless "none" entry first, and selects the wanted or
 * previous event, or else the first entry.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectQualifyingEvent.
	/// </summary>
	public class ctlSelectQualifyingEvent : PrisaTia.ctlAxCombo
	{
		/// <summary>
		/// Used by the Requery overloads that take no connection, so Init must be called before
		/// them.
		/// </summary>
		private SqlConnection m_oConnection;

		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		public void Requery()
		{
			this.Requery(new NullableID(), "");
		}
		public void Requery(NullableID eventID)
		{
			this.Requery(eventID, "");
		}
		public void Requery(int eventID)
		{
			this.Requery(new NullableID(eventID), "");
		}
		public void Requery(string noneText)
		{
			this.Requery(new NullableID(), noneText);
		}
		public void Requery(int eventID, string noneText)
		{
			this.Requery(new NullableID(eventID), noneText);
		}
		public void Requery(NullableID eventID, string noneText)
		{
			// The connection must be closed on entry; the finally block closes it again even if
			// loading throws.
			m_oConnection.Open();
			try
			{
				Requery(m_oConnection, eventID, noneText);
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
		public void Requery(SqlConnection openConnection, NullableID eventID)
		{
			Requery(openConnection, eventID, "");
		}
		public void Requery(SqlConnection openConnection, int eventID)
		{
			Requery(openConnection, new NullableID(eventID), "");
		}
		public void Requery(SqlConnection openConnection, string noneText)
		{
			this.Requery(openConnection, new NullableID(), noneText);
		}
		public void Requery(SqlConnection openConnection, int eventID, string noneText)
		{
			this.Requery(openConnection, new NullableID(eventID), noneText);
		}
		public void Requery(SqlConnection openConnection, NullableID eventID, string noneText)
		{
			IListItem[] al = QualifyingEvents.List(openConnection);
			// With no ID passed, the current choice is kept across the reload. It is read before
			// Clear.
			NullableID theEventID = eventID.IsNull ? (NullableID)this.SelectedID : eventID;
			bool bFound = false;
			
			this.Clear();
			// A "none" entry goes at index 0, so the fallback below selects it when the wanted
			// event is missing.
			if (noneText.Length > 0)
			{
				this.AddItem(noneText);
			}

			foreach (IListItem item in al)
			{
				this.AddItem(item.Text, item.Key);
				// For example, wanting event 7 from keys 3, 7 and 9 sets bFound, and the loop
				// still adds every item.
				if (!theEventID.IsNull && item.Key == theEventID.ID)
				{
					bFound = true;
				}
			}
			if (bFound)
			{
				// Selects by key, not position, so an extra "none" entry does not shift the
				// result.
				this.SelectedInt = theEventID.ID;
			}
			else if (this.Items.Count > 0)
			{
				// With no events and no none text, Items stays empty and nothing is selected.
				this.SelectedIndex = 0;
			}
		}
	}
}
