/*
 * Reads rows from a data reader into text-and-Guid pairs, looking up the two column ordinals once
 * before the loop and closing the reader in a finally block, even when a lookup or read throws.
 * The stored-procedure overload obtains the reader and hands it to the reader overload.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;

namespace WelleFen
{
	public class ListGuid
	{
		public string Text;
		public Guid Key;

		public ListGuid() {}
	}

	public class ListGuids
	{
		public static ListGuid[] List(SqlConnection openConnection, string textColumn, string keyColumn,
			string storedProc)
		{
            return List(Data.ExecuteCommandReturnReader(openConnection, storedProc), textColumn, keyColumn);
		}

		public static ListGuid[] List(IDataReader reader, 
			string textColumn, string keyColumn)
		{
			ArrayList oList = new ArrayList();
			try
			{
				ListGuidOrdinals oOrdinals = new ListGuidOrdinals(reader, textColumn, keyColumn); 
				while (reader.Read())
				{
					ListGuid oItem = new ListGuid();
					oOrdinals.FillObjectFromReader(oItem, reader);
					oList.Add(oItem);
				}
			}
			finally
			{
				reader.Close();
			}
			return (ListGuid[])oList.ToArray(typeof(ListGuid));
		}

		private class ListGuidOrdinals
		{
			private int m_iTextOrdinal;
			private int m_iKeyOrdinal;

			public ListGuidOrdinals(IDataReader reader,
				string textColumn, string keyColumn)
			{
				m_iTextOrdinal = reader.GetOrdinal(textColumn);
				m_iKeyOrdinal = reader.GetOrdinal(keyColumn);
			}

			/// <summary>
			/// A database NULL in either column makes the typed getter throw, which ends the whole
			/// list.
			/// </summary>
			public void FillObjectFromReader(ListGuid Guid, IDataReader reader)
			{
				Guid.Text = reader.GetString(m_iTextOrdinal);
				Guid.Key = reader.GetGuid(m_iKeyOrdinal);
			}
		}
	}
}
