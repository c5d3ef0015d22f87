/*
 * Loads all statuses as list items, each carrying a Terminated flag in addition to the text and
 * key handled by the shared list item ordinals.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Statuses
	{
	#region List functions
		
		public static StatusListItem[] ListAsListItems(SqlConnection openConnection)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spStatusList"))
			{
				StatusListItemOrdinals ordinals = new StatusListItemOrdinals(reader);
			
				// Column positions are found once before the loop. An empty result yields a
				// zero-length array.
				while(reader.Read())
				{
					StatusListItem item = new StatusListItem();
					ordinals.FillObjectFromReader(item, reader);
				
					list.Add(item);
				}
			}
			return (StatusListItem[])list.ToArray(typeof(StatusListItem));
		}
	#endregion List functions


		private class StatusListItemOrdinals : ListItemOrdinals
		{		
			int m_iTerminatedOrdinal;

			/// <summary>
			/// Passes the text and key column names, Status and StatusID, to the shared ordinals
			/// base, then looks up the Terminated column itself.
			/// </summary>
			public StatusListItemOrdinals(IDataReader reader) : base(reader, "Status", "StatusID")
			{
				m_iTerminatedOrdinal = reader.GetOrdinal("Terminated");
			}

			public void FillObjectFromReader(StatusListItem item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.Terminated = reader.GetBoolean(m_iTerminatedOrdinal);
			}
		}
	}
}
