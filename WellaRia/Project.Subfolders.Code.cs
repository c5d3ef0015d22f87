/*
 * Deletes and reads subfolders. Reads check the server version first, because older servers return
 * fewer columns. SubfolderOrdinals records which optional columns exist and fills defaults for the
 * rest. List can filter by an options mask on newer servers, while Select finds one subfolder by
 * scanning the full list.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	#region Subfolders class
	public class Subfolders
	{
		
		#region Delete functions
		
		public static void Delete
			(SqlConnection connection
			,int subfolderID)
		{
			Data.ExecuteCommand(connection, "spSubfolderDelete", "@subfolder_id", subfolderID);
		}

		public static void Delete
			(SqlTransaction transaction
			,int	subfolderID)
		{
			Data.ExecuteCommand(transaction, "spSubfolderDelete", "@subfolder_id", subfolderID);
		}
		#endregion Delete functions
				
		/////////////////////////////////////////////////////////////////

		#region Other list functions
		public static SubfolderX[] List(SqlConnection openConnection, SubfolderOptionEnum optionsMask)
		{
			int version = Company.GetServerVersion(openConnection);
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			
			SqlCommand command = Data.CreateSqlCommand("spSubfolderList", openConnection);
			// The mask is sent only above version 76. On older servers the mask is ignored and no
			// filter parameter is passed.
			if (version > 76)
			{
				command.Parameters.Add("@options_mask", SqlDbType.Int).Value = (int)optionsMask;
			}
			
			
			using (IDataReader reader = command.ExecuteReader())
			{
				SubfolderOrdinals ordinals = new SubfolderOrdinals(reader, version);
			
				while(reader.Read())
				{
					SubfolderX subfolder = new SubfolderX();
					ordinals.FillObjectFromReader(subfolder, reader);
					list.Add(subfolder);
				}
			}

			return (SubfolderX[])list.ToArray(typeof(SubfolderX));
		}

		public static SubfolderX Select(SqlConnection openConnection, int SubfolderID)
		{
			int version = Company.GetServerVersion(openConnection);
			// Reads the whole list without a mask and compares each ID in turn, so the cost grows
			// with the number of subfolders. The using block still closes the reader on the early
			// return, and null comes back when no ID matches.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spSubfolderList"))
			{
				SubfolderOrdinals ordinals = new SubfolderOrdinals(reader, version);
				while (reader.Read())
				{
					SubfolderX subfolder = new SubfolderX();
					ordinals.FillObjectFromReader(subfolder, reader);
					if (subfolder.SubfolderID == SubfolderID)
					{
						return subfolder;
					}
				}
				return null;
			}
		}
		#endregion Other functions
		
		/////////////////////////////////////////////////////////////////

		private class SubfolderOrdinals
		{
			int m_iTextOrdinal;
			int m_iSubfolderIDOrdinal;
			
			/// <summary>
			/// -1 marks a column that this server version does not return. FillObjectFromReader
			/// tests for this value instead of asking the reader.
			/// </summary>
			int m_iOptionsOrdinal = -1;
			int m_iAttributeIDOrdinal = -1;
			
			public SubfolderOrdinals(IDataReader reader, int version)
			{
				m_iTextOrdinal			= reader.GetOrdinal("Subfolder");
				m_iSubfolderIDOrdinal	= reader.GetOrdinal("SubfolderID");
				if (version > 76)
				{
					m_iOptionsOrdinal		= reader.GetOrdinal("Options");
				}
				
				// AttributeID is looked up only above version 217. At version 200, for example,
				// the ordinal stays at -1 and each item gets NullableInt.Null.
				if (version > 217)
				{
					m_iAttributeIDOrdinal	= reader.GetOrdinal("AttributeID");
				}
			}
			
			public void FillObjectFromReader(SubfolderX item, IDataReader reader)
			{
				item.Text			= reader.GetString(m_iTextOrdinal);
				item.SubfolderID	= reader.GetInt32(m_iSubfolderIDOrdinal);
				if (m_iOptionsOrdinal >= 0)
				{
					item.Options		= reader.GetInt32(m_iOptionsOrdinal);
				}
				else
				{
					// Older servers have no Options column, so the options default to zero.
					item.Options = 0;
				}
				if (m_iAttributeIDOrdinal >= 0)
				{
					item.AttributeID.Read(reader, m_iAttributeIDOrdinal);
				}
				else
				{
					item.AttributeID = NullableInt.Null;
				}
			}
		}
	}
	#endregion Subfolders class
}
