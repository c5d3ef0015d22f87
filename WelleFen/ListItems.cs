/*
 * Turns rows returned by SQL stored procedures into list items, each a text and an integer key,
 * optionally with an extra integer or string column. It also keeps such items in a collection that
 * can be looked up by key and by name. The static List and Select helpers build an SqlCommand, add
 * Int or Bit parameters, run it and pass the reader to one List(IDataReader) per item type. That
 * method resolves the column ordinals once, fills one item per row and closes the reader.
 * ListItemCollection keeps two hash indexes and two array caches, which Add, Insert, Clear and
 * removal through CollectionBase all reset or rebuild.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WelleFen
{


	/// <summary>
	/// Also indexes items by key and by lower-cased text; a duplicate key or text replaces the
	/// earlier hash entry while both stay in the list.
	/// </summary>
	public class ListItemCollection : CollectionBase
	{
		/// <summary>
		/// Maps each Key to the last item stored under that key. Contains and the key indexer read
		/// it.
		/// </summary>
		private Hashtable m_oItemsHashedByKey = new Hashtable();
		/// <summary>
		/// Maps lower-cased Text to the last item stored with that text. PartialMatch checks it
		/// first, for an exact match.
		/// </summary>
		private Hashtable m_oItemsHashedByName = new Hashtable();
		/// <summary>
		/// Cached ToArray result in list order. Null means it must be rebuilt from the list.
		/// </summary>
		private IListItem[] m_oItems = null;
		/// <summary>
		/// Cached ToSortedArray result, kept apart from m_oItems because the two orders differ.
		/// </summary>
		private IListItem[] m_oSortedItems = null;

		public ListItemCollection()
		{
		}
		
		/// <summary>
		/// The caches are set only after the Adds, because each Add clears them; the caller's array
		/// becomes the cache and is shared.
		/// </summary>
		public ListItemCollection(IListItem[] items)
		{
			// Each item goes through Add so both hashes are filled. A null array throws at the
			// foreach.
			foreach (IListItem i in items)
				Add(i);
			m_oItems = items;
		}

		public ListItemCollection Clone()
		{
			// The new collection holds the same item objects, not copies. The constructor adopts
			// the passed array, so both collections share one ToArray cache until either one
			// changes and drops its cache.
			return new ListItemCollection(ToArray());
		}

		public void Add(IListItem item)
		{
			Debug.AssertIfNull(item, "Item");
			// Both array caches are dropped before the list changes, so the next ToArray or
			// ToSortedArray rebuilds and includes the new item.
			m_oItems = null;
			m_oSortedItems = null;
			// Lower-casing the text makes the name lookup case-insensitive; a null Text throws
			// here.
			m_oItemsHashedByName[item.Text.ToLower()] = item;
			m_oItemsHashedByKey[item.Key] = item;
			this.List.Add(item);
		}

		/// <summary>
		/// The bookkeeping is the same as in Add, and the inserted item always overwrites the hash
		/// entries. Example: inserting a key-5 item at index 0 while another key-5 item sits at
		/// index 1 makes the new one win now. After any later removal, the rebuild goes in list
		/// order and the one at index 1 wins.
		/// </summary>
		public void Insert(int index, IListItem item)
		{
			Debug.AssertIfNull(item, "Item");
			m_oItems = null;
			m_oSortedItems = null;
			m_oItemsHashedByName[item.Text.ToLower()] = item;
			m_oItemsHashedByKey[item.Key] = item;
			this.List.Insert(index, item);
		}

		/// <summary>
		/// CollectionBase calls this after Clear. OnRemoveComplete also calls it as a full reset
		/// before rebuilding.
		/// </summary>
		protected override void OnClearComplete()
		{
			m_oItems = null;
			m_oSortedItems = null;
			m_oItemsHashedByKey.Clear();
			m_oItemsHashedByName.Clear();
		}

		/// <summary>
		/// CollectionBase calls this after Remove or RemoveAt, once the item has left the list.
		/// Rebuilding from scratch drops the removed item's hash entries and brings back any
		/// duplicate it had shadowed.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// The hashes are rebuilt in list order, so a later duplicate still wins as in Add.
			OnClearComplete();
			foreach (IListItem x in List)
			{
				m_oItemsHashedByName[x.Text.ToLower()] = x;
				m_oItemsHashedByKey[x.Key] = x;
			}
		}

		/// <summary>
		/// Access by position, unlike the key indexer. The List indexer throws
		/// ArgumentOutOfRangeException outside 0 to Count-1.
		/// </summary>
		public IListItem ItemAt(int index)
		{
			return (IListItem)this.List[index];
		}

		/// <summary>
		/// Returns the cached array itself. Callers writing into it change later results, and the
		/// array may be one the constructor adopted from a caller.
		/// </summary>
		public IListItem[] ToArray()
		{
			if (m_oItems == null)
			{
				// Built from the list, not the hashes, so duplicates and list order are kept.
				m_oItems = new IListItem[List.Count];
				this.List.CopyTo(m_oItems, 0);
			}			
			return m_oItems;
		}
		/// <summary>
		/// Sorts by Text through ListItem's IComparable; items of other IListItem types must be
		/// comparable or the sort throws.
		/// </summary>
		public IListItem[] ToSortedArray()
		{
			if (m_oSortedItems == null)
			{
				// Copies into a new ArrayList so that sorting leaves the collection's own order
				// untouched.
				ArrayList l = new ArrayList(List);
				// ArrayList.Sort is not stable, so items with equal Text may come out in any order
				// relative to each other.
				l.Sort();
				m_oSortedItems = (IListItem[])l.ToArray(typeof( IListItem));
			}
			// Like ToArray, this returns the cached array itself rather than a copy.
			return m_oSortedItems;
		}

		public bool Contains(int key)
		{
			// The int is boxed for the lookup. Boxed ints compare by value, so this is true
			// exactly when an item with this Key is still in the collection.
			return m_oItemsHashedByKey.Contains(key);
		}

		/// <summary>
		/// Indexes by key, not by position, and returns null for a missing key; use ItemAt for
		/// position.
		/// </summary>
		public IListItem this[int key]
		{
			get
			{
				return (IListItem)m_oItemsHashedByKey[key];
			}
		}

		/// <summary>
		/// An exact text match wins first; otherwise returns the first item in list order where one
		/// text starts with the other, e.g. "ab" matches "abc" and "abcd" matches "ab".
		/// </summary>
		public IListItem PartialMatch(string partial)
		{
			// Throws on a null argument.
			partial = partial.ToLower();
			// A hash hit returns the last-stored item with that exact text. This can differ from
			// the first list match the loop below would give when two items share a text.
			if (m_oItemsHashedByName.Contains(partial))
				return (IListItem)m_oItemsHashedByName[partial];
			
			// With items Apple then Application, "app" returns Apple. "applesauce" also returns
			// Apple, because "apple" is its prefix.
			foreach (IListItem x in List)
			{
				string s = x.Text.ToString().ToLower();
				// Compares the shorter string with the same-length prefix of the longer one, so
				// Substring never runs past the end of either.
				if (partial.Length <= s.Length)
				{
					if (partial == s.Substring(0, partial.Length))
						return x;
				}
				else
				{
					if (partial.Substring(0, s.Length) == s)
						return x;
				}
			}
			// Null when no text equals, starts, or is started by the input. An empty collection
			// also gives null.
			return null;
		}


	}

	/// <summary>
	/// A text and integer key pair. Its CompareTo is what ToSortedArray sorts by.
	/// </summary>
	public class ListItem : IListItem, IComparable
	{
		/// <summary>
		/// Starts as an empty string, so a default item can be lower-cased and compared without
		/// throwing until Text is set to null.
		/// </summary>
		private string m_tText = "";
		public string Text
		{
			get { return m_tText; }
			set { m_tText = value; }
		}
		private int m_iKey;
		public int Key
		{
			get { return m_iKey; }
			set { m_iKey = value; }
		}
		public ListItem() {}

        public ListItem(string text, int key)
        {
            m_iKey = key;
            m_tText = text;
        }
		/// <summary>
		/// Any non-IListItem sorts before this one; comparison is culture-sensitive on Text.
		/// </summary>
		int IComparable.CompareTo(object a)
		{
			IListItem x = a as IListItem;
			if (x == null)
				return 1;
			// A null Text on this item throws here. A null Text on the other item makes that item
			// sort first, since any string compares greater than null.
			return m_tText.CompareTo(x.Text);
		}
		public override string ToString()
		{
			return m_tText;
		}
		/// <summary>
		/// Copies both fields onto an existing item. A null target throws.
		/// </summary>
		public void CopyTo(ListItem target)
		{
			target.Key = m_iKey;
			target.Text = m_tText;
		}
	}

	/// <summary>
	/// A text with a 64-bit key. It does not implement IListItem, so it cannot be added to
	/// ListItemCollection or sorted through ListItem's comparison.
	/// </summary>
	public class LongListItem
	{
		public string Text;
		public long Key;
		public LongListItem()
		{}
		public LongListItem(string text, long key)
		{
			Key = key;
			Text = text;
		}
		public override string ToString()
		{
			return Text;
		}
	}


	// Speeds up the conversion of a field name into an index for calls to
	// IDataRecord.GetString() etc.
	public class ListItemOrdinals
	{
		/// <summary>
		/// Column positions resolved once per result set and reused for every row, instead of a
		/// name lookup per field per row.
		/// </summary>
		private int m_iTextOrdinal;
		private int m_iKeyOrdinal;

		/// <summary>
		/// GetOrdinal fails when a column name is not in the result, so a wrong name throws here at
		/// construction rather than later, row by row.
		/// </summary>
		public ListItemOrdinals(IDataReader reader,
			string textColumn, string keyColumn)
		{
			m_iTextOrdinal = reader.GetOrdinal(textColumn);
			m_iKeyOrdinal = reader.GetOrdinal(keyColumn);
		}

		/// <summary>
		/// Throws if the text column is null or the key is not a 32-bit integer.
		/// </summary>
		public void FillObjectFromReader(ListItem item, IDataReader reader)
		{
			item.Text = reader.GetString(m_iTextOrdinal);
			item.Key = reader.GetInt32(m_iKeyOrdinal);
		}

	}

    /// <summary>
    /// Adds an integer X, which IntListItemOrdinals fills from a third column.
    /// </summary>
    public class IntListItem : ListItem, IListItem
    {
        public int X;
    }

    public class IntListItemOrdinals : ListItemOrdinals
    {
        private int m_iXOrdinal;

        public IntListItemOrdinals(IDataReader reader,
            string textColumn, string keyColumn, string xColumn)
            : base(reader, textColumn, keyColumn)
        {
            // The third ordinal is resolved after the base two, so a wrong name for any of the
            // three columns throws before any row is filled.
            m_iXOrdinal = reader.GetOrdinal(xColumn);
        }

        /// <summary>
        /// Hides rather than overrides the base method, so a call through a ListItemOrdinals
        /// reference fills only Text and Key.
        /// </summary>
        public void FillObjectFromReader(IntListItem item, IDataReader reader)
        {
            base.FillObjectFromReader(item, reader);
            // Text and Key are filled first, then X. A null X column throws, just as a null key
            // does.
            item.X = reader.GetInt32(m_iXOrdinal);
        }

    }

    /// <summary>
    /// Adds a string X, which StringListItemOrdinals fills. It stays empty when an item is built
    /// without a reader.
    /// </summary>
    public class StringListItem : ListItem
    {
        public string X = "";
    }


    // Speeds up the conversion of a field name into an index for calls to
    // IDataRecord.GetString() etc.
    public class StringListItemOrdinals : ListItemOrdinals
    {
        private int m_iXOrdinal;

        public StringListItemOrdinals(IDataReader reader,
            string textColumn, string keyColumn, string xColumn)
            : base(reader, textColumn, keyColumn)
        {
            m_iXOrdinal = reader.GetOrdinal(xColumn);
        }

        /// <summary>
        /// Hides the base method as well; the extra X column must be a non-null string.
        /// </summary>
        public void FillObjectFromReader(StringListItem item, IDataReader reader)
        {
            base.FillObjectFromReader(item, reader);
            item.X = reader.GetString(m_iXOrdinal);
        }
    }

	public class ListItems
	{
		/// <summary>
		/// Builds one item per enum value, in the order Enum.GetValues returns them, which is
		/// sorted by underlying value. Each name is passed through StringUtilities.FormatObjectName
		/// before it becomes Text.
		/// </summary>
		public static IListItem[] Enumerate(Type enumType)
		{
			ArrayList oItems = new ArrayList();
			foreach (object val in Enum.GetValues(enumType))
			{
				// Casting to int works only for enums whose underlying type converts to int; a
				// long-based enum throws here.
				oItems.Add(new ListItem(StringUtilities.FormatObjectName(val.ToString()), (int)val));
			}
			// Typed as IListItem[] so the result can be passed straight to the ListItemCollection
			// constructor.
			return (IListItem[])oItems.ToArray(typeof(IListItem));
		}


        /// <summary>
        /// Returns null rather than throwing when the key matches no row.
        /// </summary>
        public static ListItem Select(SqlConnection connection, string textColumn, string keyColumn,
            string storedProc, string keyParameter, int key)
        {
            // The using block closes the reader even when no row is found.
            using (IDataReader reader = Data.ExecuteCommandReturnReader(
                connection, storedProc, keyParameter, key))
            {
                // Only the first row is read; any further rows are ignored.
                if (reader.Read())
                {
                    ListItem item = new ListItem();
                    // Ordinals are looked up after Read, because the columns are only used when a
                    // row exists.
                    ListItemOrdinals oOrdinals = new ListItemOrdinals(reader, textColumn, keyColumn); 
                    oOrdinals.FillObjectFromReader(item, reader);
                    return item;
                }
                else
                    return null;
            }
        }

		/// <summary>
		/// Runs a procedure with no parameters. The connection is not opened here, so it must
		/// already be open when ExecuteReader runs.
		/// </summary>
		public static ListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn,
			string storedProc)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			return List (command, textColumn, keyColumn);
		}

		/// <summary>
		/// Same as the overload above, with one Int parameter. The 4 is the byte size of an Int.
		/// </summary>
		public static ListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn,
			string storedProc, string paramIn, NullableInt paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
            // Sends whatever NullableInt.Value returns as the Int parameter.
            command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue.Value;
			return List (command, textColumn, keyColumn);
		}

		/// <summary>
		/// Runs inside the given transaction instead of on a bare connection. Otherwise it matches
		/// the int overload that follows.
		/// </summary>
		public static ListItem[] List(SqlTransaction transaction, string textColumn, string keyColumn,
			string storedProc, string paramIn, int paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, transaction);
			command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue;
			return List (command, textColumn, keyColumn);
		}

		public static ListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn,
			string storedProc, string paramIn, int paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue;
			return List (command, textColumn, keyColumn);
		}

		/// <summary>
		/// A bool becomes a Bit parameter, which needs no size.
		/// </summary>
		public static ListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn,
			string storedProc, string paramIn, bool paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Bit).Value = paramValue;
			return List (command, textColumn, keyColumn);
		}

		public static ListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn,
			string storedProc, string paramIn, TriState paramValue)
		{
            SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			// A bit parameter filled from the tri-state value.
			command.Parameters.Add(paramIn, SqlDbType.Bit).Value = paramValue.Value;
			return List (command, textColumn, keyColumn);
		}

		public static ListItem[] List(SqlCommand command, string textColumn, string keyColumn)
		{
			// The command is not disposed here; the reader is closed by the overload below.
			return List( (IDataReader)command.ExecuteReader(), textColumn, keyColumn);
		}

		/// <summary>
		/// Always closes the reader, even if reading fails, so the open connection can run its next
		/// command.
		/// </summary>
		public static ListItem[] List(IDataReader reader, string textColumn, string keyColumn)
		{
			// An empty result gives a zero-length array, not null.
			ArrayList oList = new ArrayList(); 
			try
			{
				// Ordinals are resolved before the first Read, so a wrong column name throws even
				// when the result is empty, and the finally still closes the reader.
				ListItemOrdinals oOrdinals = new ListItemOrdinals(reader, textColumn, keyColumn); 
				while (reader.Read())
				{
					ListItem oItem = new ListItem();
					oOrdinals.FillObjectFromReader(oItem, reader);
					oList.Add(oItem);
				}
			}
			finally
			{
				reader.Close();
			}
			// Typed as ListItem[] so callers get the concrete type. ToArray makes a new array, so
			// nothing is shared with the working list.
			return (ListItem[])oList.ToArray(typeof(ListItem));
		}
	}

	/// <summary>
	/// Mirrors ListItems for StringListItem, adding a string X column to each Select and List
	/// overload. It also has overloads taking two or three Int parameters.
	/// </summary>
	public class StringListItems
	{
        public static StringListItem Select(SqlConnection connection, string textColumn,
            string keyColumn, string xColumn, string storedProc, string keyParameter, int key)
        {

            using (IDataReader reader = Data.ExecuteCommandReturnReader(
                connection, storedProc, keyParameter, key))
            {
                if (reader.Read())
                {
                    StringListItem item = new StringListItem();
                    StringListItemOrdinals oOrdinals = new StringListItemOrdinals(reader, textColumn, keyColumn, xColumn);
                    oOrdinals.FillObjectFromReader(item, reader);
                    return item;
                }
                else
                    return null;
            }
        }

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			return List (command, textColumn, keyColumn,xColumn);
		}

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, NullableInt paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
            command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue.Value;
			return List (command, textColumn, keyColumn,xColumn);
		}

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, int paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue;
			return List (command, textColumn, keyColumn,xColumn);
		}

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string param1In, int param1Value, string param2In, int param2Value)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(param1In, SqlDbType.Int, 4).Value = param1Value;
			// Parameters are added in the order given, each with its own name and an Int size of
			// 4.
			command.Parameters.Add(param2In, SqlDbType.Int, 4).Value = param2Value;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string param1In, int param1Value, string param2In, int param2Value, string param3In, int param3Value)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(param1In, SqlDbType.Int, 4).Value = param1Value;
			command.Parameters.Add(param2In, SqlDbType.Int, 4).Value = param2Value;
			command.Parameters.Add(param3In, SqlDbType.Int, 4).Value = param3Value;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, bool paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Bit).Value = paramValue;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static StringListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, TriState paramValue)
		{
            SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Bit).Value = paramValue.Value;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static StringListItem[] List(SqlCommand command, string textColumn, string keyColumn, string xColumn)
		{
			return List((IDataReader)command.ExecuteReader(), textColumn, keyColumn, xColumn);
		}

		/// <summary>
		/// Same read loop as ListItems.List(IDataReader). The reader is closed in every case, and
		/// an empty result gives an empty array.
		/// </summary>
		public static StringListItem[] List(IDataReader reader, string textColumn, string keyColumn, string xColumn)
		{
			ArrayList oList = new ArrayList(); 
			try
			{
				StringListItemOrdinals oOrdinals = new StringListItemOrdinals(reader, textColumn, keyColumn, xColumn); 
				while (reader.Read())
				{
					StringListItem oItem = new StringListItem();
					oOrdinals.FillObjectFromReader(oItem, reader);
					oList.Add(oItem);
				}
			}
			finally
			{
				reader.Close();
			}
			return (StringListItem[])oList.ToArray(typeof(StringListItem));
		}
	}

	/// <summary>
	/// Mirrors StringListItems for IntListItem and adds a Select bound to a transaction. Both
	/// Select overloads hand their reader to MySelect.
	/// </summary>
	public class IntListItems
	{
		public static IntListItem Select(SqlConnection connection, string textColumn,
			string keyColumn, string xColumn, string storedProc, string keyParameter, int key)
		{
            using (IDataReader reader = Data.ExecuteCommandReturnReader(
							connection, storedProc, keyParameter, key))
            {
                // Returns the first row only, or null when the procedure returns no rows.
                return MySelect(reader, textColumn, keyColumn, xColumn, keyParameter, key);
            }
		}

        /// <summary>
        /// Same as the connection overload, but the procedure runs in the given transaction.
        /// </summary>
        public static IntListItem Select(SqlTransaction transaction, string textColumn,
            string keyColumn, string xColumn, string storedProc, string keyParameter, int key)
        {
            using (IDataReader reader = Data.ExecuteCommandReturnReader(
                transaction, storedProc, keyParameter, key))
            {
                return MySelect(reader, textColumn, keyColumn, xColumn, keyParameter, key);
            }
        }

        /// <summary>
        /// Reads at most one row and leaves disposing the reader to the caller's using block.
        /// </summary>
        private static IntListItem MySelect(IDataReader reader, string textColumn,
            string keyColumn, string xColumn, string keyParameter, int key)
        {
            if (reader.Read())
            {
                IntListItem item = new IntListItem();
                IntListItemOrdinals oOrdinals = new IntListItemOrdinals(reader, textColumn, keyColumn, xColumn);
                oOrdinals.FillObjectFromReader(item, reader);
                return item;
            }
            else
                return null;
        }
		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			return List (command, textColumn, keyColumn,xColumn);
		}

		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, NullableInt paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
            command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue.Value;
			return List (command, textColumn, keyColumn,xColumn);
		}

		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, int paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Int, 4).Value = paramValue;
			return List (command, textColumn, keyColumn,xColumn);
		}

		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string param1In, int param1Value, string param2In, int param2Value)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(param1In, SqlDbType.Int, 4).Value = param1Value;
			command.Parameters.Add(param2In, SqlDbType.Int, 4).Value = param2Value;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string param1In, int param1Value, string param2In, int param2Value, string param3In, int param3Value)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(param1In, SqlDbType.Int, 4).Value = param1Value;
			command.Parameters.Add(param2In, SqlDbType.Int, 4).Value = param2Value;
			command.Parameters.Add(param3In, SqlDbType.Int, 4).Value = param3Value;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, bool paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Bit).Value = paramValue;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static IntListItem[] List(SqlConnection openConnection, string textColumn, string keyColumn, string xColumn,
			string storedProc, string paramIn, TriState paramValue)
		{
            SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);
			command.Parameters.Add(paramIn, SqlDbType.Bit).Value = paramValue.Value;
			return List (command, textColumn, keyColumn, xColumn);
		}

		public static IntListItem[] List(SqlCommand command, string textColumn, string keyColumn, string xColumn)
		{
			return List((IDataReader)command.ExecuteReader(), textColumn, keyColumn, xColumn);
		}

		/// <summary>
		/// X is read with GetInt32, so a null or non-integer X column throws partway through the
		/// rows. The finally still closes the reader.
		/// </summary>
		public static IntListItem[] List(IDataReader reader, string textColumn, string keyColumn, string xColumn)
		{
			ArrayList oList = new ArrayList(); 
			try
			{
				IntListItemOrdinals oOrdinals = new IntListItemOrdinals(reader, textColumn, keyColumn, xColumn); 
				while (reader.Read())
				{
					IntListItem oItem = new IntListItem();
					oOrdinals.FillObjectFromReader(oItem, reader);
					oList.Add(oItem);
				}
			}
			finally
			{
				reader.Close();
			}
			return (IntListItem[])oList.ToArray(typeof(IntListItem));
		}
	}

	/// <summary>
	/// A row made of two string labels and a fixed number of decimal values.
	/// </summary>
	public class StringStringDecimalArray
	{
		public string Major;
		public string Minor;
		public decimal[] Columns;
		/// <summary>
		/// The array length fixes the number of decimal columns; its values start at zero.
		/// </summary>
		public StringStringDecimalArray(int decimalColumns)
		{
			Columns = new decimal[decimalColumns];
		}
	}

	


}
