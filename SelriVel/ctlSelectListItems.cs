using System;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Shared body of the plain pickers that list one business object's items: each subclass says
	/// only which list it shows. The none text given to Requery stays for later reloads.
	/// </summary>
	public class ctlSelectListItems : ctlAxCombo
	{
		protected Global m_oGlobal;
		protected string m_tNone = "";

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		protected virtual IListItem[] List(SqlConnection openConnection)
		{
			return new IListItem[0];
		}

		public override void Requery()
		{
			Requery(NullableInt.Null, m_tNone);
		}

		public void Requery(string noneText)
		{
			Requery(NullableInt.Null, noneText);
		}

		public void Requery(int id)
		{
			Requery(NullableInt.Int(id), m_tNone);
		}

		public void Requery(NullableInt id)
		{
			Requery(id, m_tNone);
		}

		public void Requery(NullableInt id, string noneText)
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				Requery(openConnection, id, noneText);
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, NullableInt.Null, m_tNone);
		}

		public void Requery(SqlConnection openConnection, string noneText)
		{
			Requery(openConnection, NullableInt.Null, noneText);
		}

		public void Requery(SqlConnection openConnection, int id, string noneText)
		{
			Requery(openConnection, NullableInt.Int(id), noneText);
		}

		/// <summary>
		/// Keeps the current choice when no ID is given; an ID no longer listed falls back to the
		/// first entry, which is the none text when one is given.
		/// </summary>
		public void Requery(SqlConnection openConnection, NullableInt id, string noneText)
		{
			m_tNone = noneText;
			IListItem[] items = List(openConnection);
			NullableInt selected = id.IsNull ? this.SelectedID : id;
			this.Clear();
			if (noneText.Length > 0)
				this.AddItem(noneText);
			this.AddItems(items);
			this.SelectedID = selected;
		}
	}
}
