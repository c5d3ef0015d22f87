/*
 * Supplies pay tables, from PayTables.ListV26, to the ctlSelectListItems picker. The two-argument
 * Init runs the base Init and only then stores noneText in m_tNone.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Pay table picker.
	/// </summary>
	public class ctlSelectPayTable : ctlSelectListItems
	{
		public void Init(QuaroTo.Global global, string noneText)
		{
			Init(global);
			m_tNone = noneText;
		}

		protected override IListItem[] List(SqlConnection openConnection)
		{
			return PayTables.ListV26(openConnection);
		}
	}
}
