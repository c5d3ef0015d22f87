/*
 * Moves records of cached document files between SQL Server stored procedures and objects, and
 * builds such records by listing a folder's files. DocumentCache carries one record and inserts
 * it, DocumentCacheX adds the database id and an IListItem view, and DocumentsCache holds static
 * methods that delete, list and scan. Scan returns unsaved records, each of which Insert can then
 * store, and List reads stored rows back through a nested helper that resolves column positions
 * once per reader.
 */
#region Using Directives

using System;
using System.Data.SqlClient;

using WelleFen;

#endregion

namespace WellaRia
{
	#region Structure
	public class DocumentCache
	{
		#region Fields
		/// <summary>
		/// Document holds a bare file name, PartialPath the base folder and Subfolder the optional
		/// folder beneath it; Scan keeps them apart as it receives them rather than joining them.
		/// </summary>
		public System.String Document = "";
		public System.String Subfolder = "";
		public System.String PartialPath = "";
		public WelleFen.NullableInt EmployeeID = WelleFen.NullableInt.Null;
		#endregion

		public override string ToString()
		{
			return Document;
		}

		//---------------------------------------------------------------------

		#region Parameters

		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Adds the four input parameters that spDocumentCacheInsert receives; MyInsert calls
			// this before it adds its own output parameter.
			parameters.Add("@document", System.Data.SqlDbType.NVarChar, 50).Value = Document;
			parameters.Add("@subfolder", System.Data.SqlDbType.NVarChar, 50).Value = Subfolder;
			parameters.Add("@path", System.Data.SqlDbType.NVarChar, 50).Value = PartialPath;
			parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = EmployeeID.Value;
		}
		#endregion

		public int Insert(SqlConnection openConnection)
		{
			return MyInsert(Data.CreateSqlCommand("spDocumentCacheInsert", openConnection));
		}

		public int Insert(SqlTransaction transaction)
		{
			return MyInsert(Data.CreateSqlCommand("spDocumentCacheInsert", transaction));
		}

		/// <summary>
		/// Both Insert overloads end here and differ only in whether the command is bound to an
		/// open connection or to the caller's transaction.
		/// </summary>
		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;

			FillParameters(parameters);
			SqlParameter p_iDocumentIDParam = parameters.Add("@document_id", System.Data.SqlDbType.Int);
			p_iDocumentIDParam.Direction = System.Data.ParameterDirection.Output;

			command.ExecuteNonQuery();
			// The output value is set only by ExecuteNonQuery; if the procedure leaves it unset it
			// is DBNull, and the int cast throws.
			return (int)p_iDocumentIDParam.Value;
		}
	}
	#endregion

	//-------------------------------------------------------------------------

	#region List
	public class DocumentCacheX : DocumentCache, IListItem
	{
		#region Fields
		/// <summary>
		/// Filled only from database rows in List; records built by Scan leave it at the int
		/// default of 0.
		/// </summary>
		public System.Int32 DocumentID;
		#endregion

		#region IListItem Members

		/// <summary>
		/// Key and Text are explicit implementations, so they can be reached only through an
		/// IListItem reference; Text reads and writes Document.
		/// </summary>
		int IListItem.Key
		{
			get { return DocumentID; }
		}

		string IListItem.Text
		{
			get { return Document; }
			set { Document = value; }
		}

		#endregion
	}
	#endregion

	//-------------------------------------------------------------------------

	#region Collection
	public class DocumentsCache
	{
		#region Delete
		/// <summary>
		/// Remove all defined documents for this employee from the cache.
		/// </summary>
		public static void Delete(SqlConnection openConnection, NullableInt employeeID)
		{
			MyDelete(Data.CreateSqlCommand("spDocumentCacheDelete", openConnection), employeeID);
		}

		public static void Delete(SqlTransaction transaction, NullableInt employeeID)
		{
			MyDelete(Data.CreateSqlCommand("spDocumentCacheDelete", transaction), employeeID);
		}

		private static void MyDelete(SqlCommand command, NullableInt employeeID)
		{
			command.Parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = employeeID.Value;
			command.ExecuteNonQuery();
		}
		#endregion

		#region List

		/// <summary>
		/// List all cached documents for a given employee
		/// </summary>
		public static System.Data.IDataReader ListAsDataReader(SqlConnection openConnection, NullableInt employeeID)
		{
			return Data.ExecuteCommandIntReturnReader(openConnection, "spDocumentCacheList", "@employee_id", employeeID.Value);
		}

		public static DocumentCacheX[] List(SqlConnection openConnection, NullableInt employeeID)
		{
			System.Collections.ArrayList items = new System.Collections.ArrayList();

			// The finally block closes the reader even when ordinal lookup or a row fill throws;
			// an empty result gives an empty array.
			System.Data.IDataReader reader = ListAsDataReader(openConnection, employeeID);
			try
			{
				// Column positions are resolved once, before the first Read, and reused for every
				// row.
				DocumentXOrdinals ordinals = new DocumentXOrdinals(reader);

				while (reader.Read())
				{
					DocumentCacheX item = new DocumentCacheX();
					ordinals.FillObjectFromReader(item, reader);

					items.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}

			return (DocumentCacheX[])items.ToArray(typeof(DocumentCacheX));
		}
		#endregion

		#region DocumentXOrdinals
		class DocumentXOrdinals
		{
			private int m_iDocumentIDOrdinal;
			private int m_iDocumentOrdinal;
			private int m_iPathOrdinal;
			private int m_iSubfolderOrdinal;
			private int m_iEmployeeIDOrdinal;

			public DocumentXOrdinals(System.Data.IDataReader reader)
			{
				m_iDocumentIDOrdinal = reader.GetOrdinal("DocumentID");
				m_iDocumentOrdinal = reader.GetOrdinal("Document");
				m_iPathOrdinal = reader.GetOrdinal("Path");
				m_iSubfolderOrdinal = reader.GetOrdinal("Subfolder");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			}

			/// <summary>
			/// The text columns and DocumentID are read with plain typed getters, while EmployeeID
			/// alone goes through NullableInt.Reader.
			/// </summary>
			public void FillObjectFromReader(DocumentCacheX item, System.Data.IDataReader reader)
			{
				item.Document = reader.GetString(m_iDocumentOrdinal);
				item.DocumentID = reader.GetInt32(m_iDocumentIDOrdinal);
				item.PartialPath = reader.GetString(m_iPathOrdinal);
				item.Subfolder = reader.GetString(m_iSubfolderOrdinal);
				item.EmployeeID = NullableInt.Reader(reader, m_iEmployeeIDOrdinal);
			}
		}
		#endregion

		#region Scan

		/// <summary>
		/// List all files in the specified folder
		/// </summary>
		/// <param name="partialPath">Path of folder to scan.  May not be null or empty.</param>
		/// <param name="subfolder">Optional subfolder to append to path</param>
		public static DocumentCache[] Scan(string partialPath, string subfolder, NullableInt employeeID)
		{
			Debug.AssertIfNull(employeeID, "employeeID");

			System.Collections.ArrayList items = new System.Collections.ArrayList();

			// fullPath is used only to find the folder, and each record keeps partialPath and
			// subfolder exactly as they were passed. subfolder must not be null because its Length
			// is read, and an empty subfolder scans partialPath itself.
			string fullPath = StringUtilities.InsureLastChar(partialPath, '\\');
			if (subfolder.Length > 0)
			{
				fullPath += StringUtilities.InsureLastChar(subfolder, '\\');
			}

			System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(fullPath);
			// GetFiles lists files only, not subfolders, and throws if the folder does not exist.
			System.IO.FileInfo[] files = info.GetFiles();
			foreach (System.IO.FileInfo file in files)
			{
				DocumentCacheX item = new DocumentCacheX();
				item.PartialPath = partialPath;
				item.Subfolder = subfolder;
				item.Document = file.Name;
				item.EmployeeID = employeeID;

				items.Add(item);
			}

			// The items are DocumentCacheX objects, which fit the base-typed array because they
			// derive from DocumentCache.
			return (DocumentCache[])items.ToArray(typeof(DocumentCache));
		}
		#endregion
	}
	#endregion
}
