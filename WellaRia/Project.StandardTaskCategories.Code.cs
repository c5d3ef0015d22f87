/*
 * Persists and reads standard task categories through stored procedures. Insert and Update each
 * come in a connection form and a transaction form, and each form builds a command and hands it to
 * one private worker. The worker lets the item add its own parameters and then adds the category
 * key. Reads go through nested ordinals classes, which find column positions once per reader and
 * then copy each row into a StandardTaskCategoryX. GetNote fetches a single value for one
 * category.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	#region StandardTaskCategories class
	 
	public class StandardTaskCategories
	{

		#region Insert functions

		public static int Insert
			(SqlConnection connection
			,StandardTaskCategory item
			)
		{

			return MyInsert(Data.CreateSqlCommand("spStandardTaskCategoryInsert", connection), item);
		}
	
		public static int Insert
			(SqlTransaction transaction
			,StandardTaskCategory item
			)
		{
			return MyInsert(Data.CreateSqlCommand("spStandardTaskCategoryInsert", transaction), item);
		}
		
		private static int MyInsert
			(SqlCommand command
			,StandardTaskCategory item
			)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);		
			SqlParameter parameter = parameters.Add("@category_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			int result;
			result = (int)parameter.Value;
			return result;
		}
		
		#endregion Insert functions
		
		/////////////////////////////////////////////////////////////////

		#region Update functions

		public static void Update
			(SqlConnection connection
			,StandardTaskCategoryX item)
		{
			// Takes the key from the object's CategoryID and passes the item upcast to the base
			// type, so only the base fields plus this ID reach the worker.
			Update(connection, (StandardTaskCategory)item, item.CategoryID);
		}

		public static void Update
			(SqlConnection connection
			,StandardTaskCategory item, int categoryID
			)
		{

			MyUpdate(Data.CreateSqlCommand("spStandardTaskCategoryInsert", connection), item, categoryID);
		}
		
		public static void Update
			(SqlTransaction transaction
			,StandardTaskCategoryX item)
		{
			Update(transaction, (StandardTaskCategory)item, item.CategoryID);
		}

		public static void Update
			(SqlTransaction transaction
			,StandardTaskCategory item, int categoryID
			)
		{
			MyUpdate(Data.CreateSqlCommand("spStandardTaskCategoryInsert", transaction), item, categoryID);
		}
		
		private static void MyUpdate
			(SqlCommand command
			,StandardTaskCategory item, int categoryID
			)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);		
			parameters.Add("@category_id", SqlDbType.Int).Value = categoryID;
			command.ExecuteNonQuery();
		}
		
		#endregion Update functions
		
		/////////////////////////////////////////////////////////////////

		#region Delete functions 

		public static void Delete
			(SqlConnection connection
			,int categoryID)
		{
			Data.ExecuteCommand(connection, "spStandardTaskCategoryDelete", "@category_id", categoryID);
		}
				
		#endregion Delete functions
				
		/////////////////////////////////////////////////////////////////

		#region Select functions

		public static StandardTaskCategoryX Select
			(SqlConnection openConnection
			,int categoryID
			)
		{
			StandardTaskCategoryX result;
			// Only the first row is copied. When the procedure returns no row the result is null.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spStandardTaskCategorySelect", "@categoryID", categoryID))
			{
				if (reader.Read())
				{
					result = new StandardTaskCategoryX();
					StandardTaskCategoryXOrdinals ordinals = new StandardTaskCategoryXOrdinals(reader);
					ordinals.FillObjectFromReader(result, reader);
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		public static StandardTaskCategoryX[] List
			(SqlConnection openConnection
			)
		{
			// Column positions are resolved once before the loop and reused for every row. An
			// empty result gives a zero-length array, not null.
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spStandardTaskCategoryList"))
			{
				StandardTaskCategoryXOrdinals ordinals = new StandardTaskCategoryXOrdinals(reader);
				
				while(reader.Read())
				{
					StandardTaskCategoryX item = new StandardTaskCategoryX();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
				
			}
			return (StandardTaskCategoryX[])list.ToArray(typeof(StandardTaskCategoryX));
		}
		
		#endregion Select functions
		
		/////////////////////////////////////////////////////////////////

		#region Other functions 
		
		public static string GetNote(SqlConnection openConnection, int categoryID)
		{
			// ExecuteScalar returns the first column of the first row. When there is no row it
			// returns null, which the string cast passes through.
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskCategoryGetNote", openConnection);
			command.Parameters.Add("@category_id", SqlDbType.Int).Value = categoryID;
			return (string)command.ExecuteScalar();
		}
		
		#endregion Other functions
		
		/// <summary>
		/// Caches the positions of the Category and Note columns so each row is copied by index.
		/// GetOrdinal throws if either column is missing, so the procedure's result must include
		/// both.
		/// </summary>
		private class StandardTaskCategoryOrdinals
		{
			int m_iCategoryOrdinal;
			int m_iNoteOrdinal;

			public StandardTaskCategoryOrdinals(IDataReader reader)
			{
				m_iCategoryOrdinal = reader.GetOrdinal("Category");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
			}
			
			public void FillObjectFromReader(StandardTaskCategory item, IDataReader reader)
			{
  				item.Category = reader.GetString(m_iCategoryOrdinal);
  				item.Note = reader.GetString(m_iNoteOrdinal);
			}
		}  
		

		
		/// <summary>
		/// Adds CategoryID on top of the base columns. Its FillObjectFromReader takes the more
		/// specific StandardTaskCategoryX, so a call on this class with an X item picks it over the
		/// base version, which it calls first.
		/// </summary>
		private class StandardTaskCategoryXOrdinals : StandardTaskCategoryOrdinals
		{
			int m_iCategoryIDOrdinal;
			
			public StandardTaskCategoryXOrdinals(IDataReader reader) : base(reader)
			{
				m_iCategoryIDOrdinal = reader.GetOrdinal("CategoryID");
			}
			
			public void FillObjectFromReader(StandardTaskCategoryX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.CategoryID = reader.GetInt32(m_iCategoryIDOrdinal);
			}	
		}
	}
	#endregion StandardTaskCategories class
}
