/*
 * Serves as the abstract, serializable base for saved filters: filter text, an Active TriState, a
 * type, and an array of FilterCriterion items, stored through the spFilter procedures. Save
 * chooses between insert and update by whether FilterID is null, and MyInsert writes the new key
 * back into FilterID so that a second Save updates the same row. The criterion array is not stored
 * field by field. It is serialized with BinaryFormatter into one image parameter, and Select
 * reverses this through a StoredObjectBinder that refuses any type outside its allowed set.
 * Derived classes supply the type and call the protected Select with an instance of their own
 * class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using WelleFen;

namespace WellaRia
{

	/// <summary>
	///		FilterCriteria can be used to pass information about the criteria used for selecting a group of items.
	/// </summary>
	/// 
	/// <remarks>
	///		Simple propogation or cloning of the class.
	/// </remarks>
	///
	[Serializable]
	public abstract class FilterCriteria
	{
		/// <summary>
		/// Changed in place rather than replaced: MyInsert sets FilterID.ID, and CopyTo writes into
		/// the target's existing instance, so the property needs no setter.
		/// </summary>
		private NullableInt m_oFilterID;
		private string m_tFilter;
		private FilterCriterion[] m_oItems;
		/// <summary>
		/// Protected so that subclasses can expose it through their own Active property. Callers
		/// change it through TriState methods such as SetToNull instead of assigning a new one.
		/// </summary>
		protected TriState m_oActive;
		private FilterCriteriaEnum m_iTypeID;

		public NullableInt FilterID
		{
			get{return m_oFilterID;}
		}
		public TriState Active
		{
			get{return m_oActive;}
		}
		public FilterCriteriaEnum TypeID
		{
			get{return m_iTypeID;}
			set{m_iTypeID=value;}
		}

		/// <summary>
		/// Leaves TypeID at the enum's default value. Derived classes use the constructor that
		/// takes a typeID instead.
		/// </summary>
		public FilterCriteria()
		{
			Reset();
		}

		public virtual bool IsValid()
		{
			// Reset and the Filter and Items setters never store null into these fields.
			return (	m_oFilterID!=null &&
						m_tFilter!=null &&
						m_oItems!=null &&
						m_oActive!=null);
		}

		/// <summary>
		/// Defaults are: no key, so Save inserts; empty filter text; no criteria; and Active set to
		/// True. The method is virtual and runs from the base constructor, so a subclass override
		/// clears its own fields before that subclass's constructor body runs.
		/// </summary>
		protected virtual void Reset()
		{
			m_oFilterID=NullableInt.Null;
			m_tFilter="";
			m_oItems=new FilterCriterion[0];
			m_oActive=TriState.True;
		}
		
		public string Filter
		{
			get{return m_tFilter;}
			set{
				// A null value becomes an empty string, so Filter is never null after a set.
				if(value==null)	m_tFilter="";
				else			m_tFilter=value;
			}
		}
		public FilterCriterion[] Items
		{
			get{return m_oItems;}
			set{
				// A null value becomes an empty array. A non-null array is kept by reference, not
				// copied, so later edits to that array change this filter.
				if(value==null)	m_oItems=new FilterCriterion[0];
				else			m_oItems=value;
			}
		}

		internal FilterCriteria(FilterCriteriaEnum typeID)
		{
			Reset();
			m_iTypeID = typeID;
		}
		
		/// <summary>
		/// Writes into the target's existing FilterID and Active instances. Items is shared by
		/// reference, so the source and the copy point at the same criterion array.
		/// </summary>
		protected void CopyTo(FilterCriteria Criteria)
		{
			m_oFilterID.CopyTo(Criteria.FilterID);
			Criteria.Filter=m_tFilter;
			Criteria.Items=m_oItems;
			Criteria.Active.Value=m_oActive.Value;
		}

		private void FillParameters(SqlParameterCollection parameters)
		{
			// Handle filter
			SqlParameter sqlParameter = parameters.Add("@filter",SqlDbType.VarChar,50);
			sqlParameter.Value = m_tFilter;
			// Handle Active
			sqlParameter = parameters.Add("@active",SqlDbType.Bit);
			sqlParameter.Value = m_oActive.Value;
			// Handle Items
			System.IO.MemoryStream stream = new System.IO.MemoryStream(1024);
			BinaryFormatter Bf = new BinaryFormatter();
			// The whole criterion array, including each criterion's runtime type, becomes one byte
			// block. It is sent as an Image parameter sized to the exact byte count.
			Bf.Serialize(stream,m_oItems);
			byte[] toStore=stream.ToArray();
			stream.Close();
			sqlParameter = parameters.Add("@stream",SqlDbType.Image,toStore.Length);
			sqlParameter.Value = toStore;	
		}

		public static ListItem[] List(SqlConnection openConnection, FilterCriteriaEnum typeID)
		{
			return (ListItems.List(openConnection,"Filter","FilterID","spFilterList","@type_id",(int)typeID));
		}

		///<summary>Saves data to the database.  A new filter will be added if the filterID is not set.</summary>
		public void Save(SqlConnection openConnection)
		{
			// A null FilterID means the filter was never stored. Once Insert sets it, later calls
			// go to Update with the same key.
			if(FilterID.IsNull)	Insert(openConnection);
			else				Update(openConnection,FilterID.ID);
		}
		public void Save(SqlTransaction transaction)
		{
			if(FilterID.IsNull)	Insert(transaction);
			else				Update(transaction,FilterID.ID);
		}

		private int Insert(SqlConnection openConnection)
		{
			return MyInsert(Data.CreateSqlCommand("spFilterInsert",openConnection));
		}
		private int Insert(SqlTransaction transaction)
		{
			return MyInsert(Data.CreateSqlCommand("spFilterInsert",transaction));
		}
		private int MyInsert(SqlCommand command)
		{
			// Get the Command's parameters
			SqlParameterCollection parameters = command.Parameters;

			// Handle the new FilterID
			SqlParameter sqlFilterID = parameters.Add("@type_id",SqlDbType.Int);
			sqlFilterID.Value = TypeID;

			// Fill the remaining parameters
			FillParameters(parameters);

			// Handle the new FilterID
			sqlFilterID = parameters.Add("@filter_id",SqlDbType.Int);
			sqlFilterID.Direction = ParameterDirection.Output;

			// Execute the stored proc
			command.ExecuteNonQuery();

			// Store the new FilterID
			FilterID.ID = (int)sqlFilterID.Value;			
			return FilterID.ID;
		}	
		
		private void Update(SqlConnection openConnection,int filterID)
		{
			MyUpdate(Data.CreateSqlCommand("spFilterUpdate",openConnection),filterID);
		}
		private void Update(SqlTransaction transaction,int filterID)
		{
			MyUpdate(Data.CreateSqlCommand("spFilterUpdate",transaction),filterID);
		}
		/// <summary>
		/// Rewrites the text, the Active flag and the serialized criteria of the row matching
		/// filterID. The type is not sent, so an update cannot change it.
		/// </summary>
		private void MyUpdate(SqlCommand command,int filterID)
		{
			// Get the command's parameters
			SqlParameterCollection parameters = command.Parameters;		
			
			// Fill the parameters
			FillParameters(parameters);

			// Handle the FilterID
			SqlParameter sqlFilterID = parameters.Add("@filter_id",SqlDbType.Int);
			sqlFilterID.Value = filterID;

			// Execute the stored proc
			command.ExecuteNonQuery();						
		}
		
		///<summary>Deletes a filter from the database.</summary>
		public static void Delete(SqlConnection openConnection,int filterID)
		{
			Data.ExecuteCommand(openConnection,"spFilterDelete",
								"@filter_id",filterID);
		}		
		///<summary>Deletes a filter from the database.</summary>
		public static void Delete(SqlTransaction transaction,int filterID)
		{
			Data.ExecuteCommand(transaction,"spFilterDelete",
								"@filter_id",filterID);
		}						

		///<summary>Fills the passed in filter from the database, or sets it to null if the filter was not found.</summary>
		protected static void Select(SqlConnection openConnection, int filterID, ref FilterCriteria item)
		{
			// item must already be an instance of the derived class so that the fields filled here
			// land in the right object. When no row matches, the caller's reference is set to null
			// through ref.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,"spFilterSelect",
								"@filter_id",filterID);
			try
			{
				if(reader.Read())
				{
					FilterCriteriaOrdinals ordinals = new FilterCriteriaOrdinals(reader);
					ordinals.FillObjectFromReader(item,reader);
				}
				else
				{
					item = null;
				}
			}
			finally
			{
				reader.Close();
			}
		}
		
		// Internal Class to find ordinal positions within a reader
		private class FilterCriteriaOrdinals
		{
			// Private data
			private int m_iFilterOrdinal,m_iActiveEmployeesOrdinal,m_iStreamOrdinal,m_iFilterIDOrdinal;

			public FilterCriteriaOrdinals(IDataReader reader)
			{
				m_iFilterIDOrdinal = reader.GetOrdinal("FilterID");
				m_iFilterOrdinal = reader.GetOrdinal("Filter");
				m_iActiveEmployeesOrdinal = reader.GetOrdinal("Active");
				m_iStreamOrdinal = reader.GetOrdinal("Stream");
			}

			public void FillObjectFromReader(FilterCriteria filter,IDataReader reader)
			{
				// Now fill the filter class
				NullableInt.Reader(reader,m_iFilterIDOrdinal).CopyTo(filter.FilterID);
				filter.Filter = reader.GetString(m_iFilterOrdinal);
				TriState.Read(reader,m_iActiveEmployeesOrdinal).CopyTo(filter.Active);

				// Calling GetBytes with a null buffer returns the column's total length. That
				// length sizes the buffer before the second call copies the bytes.
				int size = (int)reader.GetBytes(m_iStreamOrdinal,0,null,0,0);
				byte []toStore = new byte[size];
				reader.GetBytes(m_iStreamOrdinal,0,toStore,0,size);
				System.IO.MemoryStream stream = new System.IO.MemoryStream(toStore);
				stream.Write(toStore,0,size);
				stream.Seek(0,System.IO.SeekOrigin.Begin);
				BinaryFormatter Bf = new BinaryFormatter();
				// The binder is asked to resolve each type named in the stored data. A name
				// outside its allowed set stops the read with a FriendlyException.
				Bf.Binder = new StoredObjectBinder();
				// Items is reset first, so if deserialization throws, the filter holds an empty
				// criterion list instead of what it held before.
				filter.Items = new FilterCriterion[0];
				try
				{
					filter.Items = (FilterCriterion[])Bf.Deserialize(stream);
				}
				finally
				{
					stream.Close();
				}
			}
		}

	}

	/// <summary>
	/// Limits the types that a stored filter or a saved settings file may build when it is read
	/// back: the program's own, simple values, their lists and arrays.
	/// </summary>
	public class StoredObjectBinder : SerializationBinder
	{
		/// <summary>
		/// The name is resolved with throwOnError set to false, so an unknown type and a type that
		/// is not allowed both end in the same FriendlyException.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if(type==null || !IsAllowed(type))
				throw new FriendlyException("The file was not in the correct format. Choose a different file.");
			return type;
		}

		private static bool IsAllowed(Type type)
		{
			// An array is judged by its element type, recursively. For example, int[][] passes
			// because int does.
			if(type.IsArray) return IsAllowed(type.GetElementType());
			// Any type from this program's assembly or from NullableInt's assembly is accepted,
			// including the criterion classes. Any other assembly apart from the core library is
			// refused on the next line.
			if(type.Assembly==typeof(FilterCriteria).Assembly || type.Assembly==typeof(NullableInt).Assembly) return true;
			if(type.Assembly!=typeof(object).Assembly) return false;
			// From the core library, only strings, primitives, enums, a few simple structs, the
			// two untyped collections and the serialization holder are allowed. A generic
			// List<int>, for example, is refused.
			return (	type==typeof(string) || type.IsPrimitive || type.IsEnum ||
						type==typeof(decimal) || type==typeof(DateTime) || type==typeof(TimeSpan) ||
						type==typeof(Guid) || type==typeof(System.Collections.ArrayList) ||
						type==typeof(System.Collections.Hashtable) ||
						// DBNull, the default Value and Limit of a filter, is stored through this holder
						type.FullName=="System.UnitySerializationHolder");
		}
	}
}
