/*
 * Reads, writes and reorders the start and stop events used by compensation records, each through
 * a named stored procedure run on an open connection or a transaction. The X classes add an
 * EventID that defaults to 1 and expose it and the Event text through IListItem. The Select
 * classes also expose Order, flags, ID and text through IEmployeeCompensationEvent. The static
 * Starts and Stops classes build Select objects from result rows with
 * EmployeeCompensationEventOrdinals, and version checks make the lists fall back to one default
 * event, or to null, on older servers.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;
	using WelleFen;

	/// <summary>
	/// EventID defaults to 1, so an object built without reading a row holds event ID 1, and the
	/// Update overloads pass this field as the key to the inherited MyUpdate.
	/// </summary>
	public class EmployeeCompensationEventStartX : EmployeeCompensationEventStart, IListItem
	{
		public int EventID = 1;

		int IListItem.Key
		{
			get
			{
				return ( EventID );
			}
		}

		string IListItem.Text
		{
			get
			{
				return ( Event );
			}

			set
			{
				Event = value;
			}
		}

		public void Update(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStartUpdate", openConnection);

			MyUpdate(command, EventID);
		}

		public void Update(SqlTransaction transaction)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStartUpdate", transaction);

			MyUpdate(command, EventID);
		}
	}

	/// <summary>
	/// The interface is implemented explicitly, so Order, Flags, EventID and Event are reached
	/// through it as plain int and string values; Flags reads and writes the inherited m_iFlags
	/// with no enum cast.
	/// </summary>
	public class EmployeeCompensationEventStartSelect : EmployeeCompensationEventStartX, IEmployeeCompensationEvent
	{
		public int Order = 0;

		int IEmployeeCompensationEvent.Order
		{
			get
			{
				return ( Order );
			}

			set
			{
				Order = value;
			}
		}

		int IEmployeeCompensationEvent.Flags
		{
			get
			{
				return ( m_iFlags );
			}

			set
			{
				m_iFlags = value;
			}
		}

		int IEmployeeCompensationEvent.EventID
		{
			get
			{
				return ( EventID );
			}

			set
			{
				EventID = value;
			}
		}

		string IEmployeeCompensationEvent.Event
		{
			get
			{
				return ( Event );
			}

			set
			{
				Event = value;
			}
		}
	}

	public class EmployeeCompensationEventStarts
	{
		/// <summary>
		/// Below server version 97 no query runs, and the result is a one-element array holding a
		/// new default item whose EventID is 1. Otherwise each row of
		/// spEmployeeCompensationEventStartList becomes one item, in the order the procedure
		/// returns them.
		/// </summary>
		public static EmployeeCompensationEventStartSelect[] List(SqlConnection openConnection)
		{
			if ( Company.GetServerVersion(openConnection) < 97 )
				return ( new EmployeeCompensationEventStartSelect[]
						{
							new EmployeeCompensationEventStartSelect()
						} );

			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStartList", openConnection);

			using ( IDataReader reader = command.ExecuteReader() )
				return ( MyConvertReaderToItems(reader) );
		}

		/// <summary>
		/// Filters by flag masks and a row limit and reports a default event by changing
		/// defaultEvent in place. Below server version 100 it sets defaultEvent.ID to 1 and returns
		/// null rather than an array, so a caller has to test for null before reading Length.
		/// </summary>
		public static EmployeeCompensationEventStartSelect[] List(SqlConnection openConnection, EmployeeCompensationEventStartFlagEnum andFlags, EmployeeCompensationEventStartFlagEnum orFlags, int top, NullableInt defaultEvent)
		{
			if ( Company.GetServerVersion(openConnection) < 100 )
			{
				defaultEvent.ID = 1;
				return ( null );
			}

			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStartList", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@or_flags", System.Data.SqlDbType.Int).Value = ( int )orFlags;
			parameters.Add("@and_flags", System.Data.SqlDbType.Int).Value = ( int )andFlags;
			parameters.Add("@top", System.Data.SqlDbType.Int).Value = top;
			// @default_id is filled by the procedure as output and is used only when no rows come
			// back.
			SqlParameter output_parameter = parameters.Add("@default_id", System.Data.SqlDbType.Int);
			output_parameter.Direction = ParameterDirection.Output;
			EmployeeCompensationEventStartSelect[] result;
			// The reader is disposed before output_parameter.Value is read, because SqlClient sets
			// output parameter values only after the reader is closed.
			using ( IDataReader reader = command.ExecuteReader() )
				result = MyConvertReaderToItems(reader);
			// With rows, the default is the first row's EventID; for example, rows with IDs 4 and
			// 7 give 4. With no rows, the procedure's @default_id value is assigned to
			// defaultEvent.Value as it is.
			if ( result.Length == 0 )
				defaultEvent.Value = output_parameter.Value;
			else
				defaultEvent.ID = result[0].EventID;

			return ( result );
		}

		/// <summary>
		/// Column ordinals are taken from the reader before the first Read. The first row becomes
		/// the item, and null is returned when eventID matches no row.
		/// </summary>
		public static EmployeeCompensationEventStartSelect Select(SqlConnection openConnection, int eventID)
		{
			using ( IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCompensationEventStartSelect", "@event_id", eventID) )
			{
				EmployeeCompensationEventOrdinals ordinals = new EmployeeCompensationEventOrdinals(reader);

				if ( reader.Read() )
				{
					EmployeeCompensationEventStartSelect item = new EmployeeCompensationEventStartSelect();

					ordinals.FillObjectFromReader(item, reader);

					return ( item );
				}
				else
					return ( null );
			}
		}

		/// <summary>
		/// Both List overloads use this helper. It looks up ordinals once per reader, fills a new
		/// item from each row and copies the ArrayList to a typed array, which is empty when no
		/// rows are read.
		/// </summary>
		static EmployeeCompensationEventStartSelect[] MyConvertReaderToItems(IDataReader reader)
		{
			ArrayList items = new ArrayList();
			EmployeeCompensationEventOrdinals ordinals = new EmployeeCompensationEventOrdinals(reader);

			while ( reader.Read() )
			{
				EmployeeCompensationEventStartSelect item = new EmployeeCompensationEventStartSelect();

				ordinals.FillObjectFromReader(item, reader);

				items.Add(item);
			}

			return ( ( EmployeeCompensationEventStartSelect[] )items.ToArray(typeof( EmployeeCompensationEventStartSelect )) );
		}

		public static void Delete(SqlConnection openConnection, int eventID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationEventStartDelete", "@event_id", eventID);
		}

		public static void Delete(SqlTransaction transaction, int eventID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationEventStartDelete", "@event_id", eventID);
		}

		public static void MoveUp(SqlConnection openConnection, int eventID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationEventStartMoveUp", "@event_id", eventID);
		}

		public static void MoveUp(SqlTransaction transaction, int eventID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationEventStartMoveUp", "@event_id", eventID);
		}

		public static void MoveDown(SqlConnection openConnection, int eventID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationEventStartMoveDown", "@event_id", eventID);
		}

		public static void MoveDown(SqlTransaction transaction, int eventID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationEventStartMoveDown", "@event_id", eventID);
		}
	}

	/// <summary>
	/// Flags casts between the inherited integer m_iFlags and
	/// EmployeeCompensationEventStopFlagEnum, so a combined enum value is stored as its bits
	/// unchanged.
	/// </summary>
	public class EmployeeCompensationEventStop : EmployeeCompensationEvent
	{
		public EmployeeCompensationEventStopFlagEnum Flags
		{
			get
			{
				return ( ( EmployeeCompensationEventStopFlagEnum )m_iFlags );
			}

			set
			{
				m_iFlags = ( int )value;
			}
		}

		/// <summary>
		/// Insert returns what the inherited MyInsert gives back for
		/// spEmployeeCompensationEventStopInsert. Update takes the event ID as an argument because
		/// this class has no EventID field of its own.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopInsert", openConnection);

			return ( MyInsert(command) );
		}

		public int Insert(SqlTransaction transaction)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopInsert", transaction);

			return ( MyInsert(command) );
		}

		public void Update(SqlConnection openConnection, int eventID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopUpdate", openConnection);

			MyUpdate(command, eventID);
		}

		public void Update(SqlTransaction transaction, int eventID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopUpdate", transaction);

			MyUpdate(command, eventID);
		}
	}

	/// <summary>
	/// Adds EventID, defaulting to 1, for IListItem and for the parameterless Update overloads,
	/// which use this field as the key instead of an argument.
	/// </summary>
	public class EmployeeCompensationEventStopX : EmployeeCompensationEventStop, IListItem
	{
		public int EventID = 1;

		int IListItem.Key
		{
			get
			{
				return ( EventID );
			}
		}

		string IListItem.Text
		{
			get
			{
				return ( Event );
			}

			set
			{
				Event = value;
			}
		}

		public void Update(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopUpdate", openConnection);

			MyUpdate(command, EventID);
		}

		public void Update(SqlTransaction transaction)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopUpdate", transaction);

			MyUpdate(command, EventID);
		}
	}

	/// <summary>
	/// Mirrors EmployeeCompensationEventStartSelect for stop events, forwarding the interface
	/// members to Order, m_iFlags, EventID and Event.
	/// </summary>
	public class EmployeeCompensationEventStopSelect : EmployeeCompensationEventStopX, IEmployeeCompensationEvent
	{
		public int Order = 0;

		int IEmployeeCompensationEvent.Order
		{
			get
			{
				return ( Order );
			}

			set
			{
				Order = value;
			}
		}

		int IEmployeeCompensationEvent.Flags
		{
			get
			{
				return ( m_iFlags );
			}

			set
			{
				m_iFlags = value;
			}
		}

		int IEmployeeCompensationEvent.EventID
		{
			get
			{
				return ( EventID );
			}

			set
			{
				EventID = value;
			}
		}

		string IEmployeeCompensationEvent.Event
		{
			get
			{
				return ( Event );
			}

			set
			{
				Event = value;
			}
		}
	}

	public class EmployeeCompensationEventStops
	{
		/// <summary>
		/// Returns null when eventID matches no row.
		/// </summary>
		public static EmployeeCompensationEventStopSelect Select(SqlConnection openConnection, int eventID)
		{
			using ( IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCompensationEventStopSelect", "@event_id", eventID) )
			{
				EmployeeCompensationEventOrdinals ordinals = new EmployeeCompensationEventOrdinals(reader);

				if ( reader.Read() )
				{
					EmployeeCompensationEventStopSelect item = new EmployeeCompensationEventStopSelect();

					ordinals.FillObjectFromReader(item, reader);

					return ( item );
				}
				else
					return ( null );
			}
		}

		/// <summary>
		/// Same fallback as the start list: below server version 97 it returns one default item
		/// with EventID 1. Otherwise rows are read inline rather than through a helper, with the
		/// ordinal lookup done once per reader.
		/// </summary>
		public static EmployeeCompensationEventStopSelect[] List(SqlConnection openConnection)
		{
			if ( Company.GetServerVersion(openConnection) < 97 )
				return ( new EmployeeCompensationEventStopSelect[]
						{
							new EmployeeCompensationEventStopSelect()
						} );

			ArrayList items = new ArrayList();
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationEventStopList", openConnection);

			using ( IDataReader reader = command.ExecuteReader() )
			{
				EmployeeCompensationEventOrdinals ordinals = new EmployeeCompensationEventOrdinals(reader);

				while ( reader.Read() )
				{
					EmployeeCompensationEventStopSelect item = new EmployeeCompensationEventStopSelect();

					ordinals.FillObjectFromReader(item, reader);

					items.Add(item);
				}
			}

			return ( ( EmployeeCompensationEventStopSelect[] )items.ToArray(typeof( EmployeeCompensationEventStopSelect )) );
		}

		public static void Delete(SqlConnection openConnection, int eventID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationEventStopDelete", "@event_id", eventID);
		}

		public static void Delete(SqlTransaction transaction, int eventID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationEventStopDelete", "@event_id", eventID);
		}

		public static void MoveUp(SqlConnection openConnection, int eventID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationEventStopMoveUp", "@event_id", eventID);
		}

		public static void MoveUp(SqlTransaction transaction, int eventID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationEventStopMoveUp", "@event_id", eventID);
		}

		public static void MoveDown(SqlConnection openConnection, int eventID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationEventStopMoveDown", "@event_id", eventID);
		}

		public static void MoveDown(SqlTransaction transaction, int eventID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationEventStopMoveDown", "@event_id", eventID);
		}
	}
}
