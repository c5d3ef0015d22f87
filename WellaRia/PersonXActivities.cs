/*
 * Maps person activity records to and from stored procedures. Public overloads take either an open
 * connection or a transaction, build the named procedure command, and pass it to one private
 * Update or Insert that adds the parameters and executes it. Delete sends only the id through
 * Data.ExecuteCommand. Select and List run a reader and copy each row into objects through nested
 * ordinal classes. Each ordinal class finds its column positions once per reader and extends its
 * parent's columns, so the select shape fills all the plain and keyed columns plus its own.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	public class PersonXActivities
	{
		/// <summary>
		/// Uses the record's own ActivityID as the key, while the PersonXActivity overloads take
		/// the key as a separate argument.
		/// </summary>
		public static void Update(SqlConnection openConnection, PersonXActivityX activity)
		{
			Update(openConnection, activity, activity.ActivityID);
		}
		public static void Update(SqlConnection openConnection, PersonXActivity activity, int activityID)
		{
			Update(Data.CreateSqlCommand("spPersonXActivityUpdate", openConnection), activity, activityID);
		}
		public static void Update(SqlTransaction transaction, PersonXActivityX activity)
		{
			Update(transaction, activity, activity.ActivityID);
		}
		public static void Update(SqlTransaction transaction, PersonXActivity activity, int activityID)
		{
			Update(Data.CreateSqlCommand("spPersonXActivityUpdate", transaction), activity, activityID);
		}
		static void Update(SqlCommand command, PersonXActivity activity, int activityID)
		{
			SqlParameterCollection parameters = command.Parameters;

			activity.FillParameters(parameters);

			parameters.Add("@activity_id", SqlDbType.Int).Value = activityID;

			command.ExecuteNonQuery();
		}
		
		public static int Insert(SqlConnection openConnection, PersonXActivity activity)
		{
			return Insert(Data.CreateSqlCommand("spPersonXActivityInsert", openConnection), activity);
		}
		public static int Insert(SqlTransaction transaction, PersonXActivity activity)
		{
			return Insert(Data.CreateSqlCommand("spPersonXActivityInsert", transaction), activity);
		}
		static int Insert(SqlCommand command, PersonXActivity activity)
		{
			SqlParameterCollection parameters = command.Parameters;

			activity.FillParameters(parameters);

			SqlParameter activityIDParameter = parameters.Add("@activity_id", SqlDbType.Int);
			activityIDParameter.Direction = ParameterDirection.Output;
		
			command.ExecuteNonQuery();
			
			return (int) activityIDParameter.Value;
		}
		
		public static void Delete(SqlConnection openConnection, int activityID)
		{
			Data.ExecuteCommand(openConnection, "spPersonXActivityDelete", "@activity_id", activityID);
		}
		public static void Delete(SqlTransaction transaction, int activityID)
		{
			Data.ExecuteCommand(transaction, "spPersonXActivityDelete", "@activity_id", activityID);
		}
		
		/// <summary>
		/// Reads only the first row and returns null when the procedure returns no rows. The object
		/// is filled through the plain ordinals, so the keyed and display columns are not read; the
		/// caller already holds the id.
		/// </summary>
		public static PersonXActivity Select(SqlConnection openConnection, int activityID)
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXActivitySelect", "@activity_id", activityID))
				if (reader.Read())
				{
					PersonXActivity activity = new PersonXActivity();					

					PersonXActivityOrdinals ordinals = new PersonXActivityOrdinals(reader);
					ordinals.FillObjectFromReader(activity, reader);

					return activity;
				}
				else
					return null;
		}
		
		static IDataReader MyListAsDataReader(SqlConnection openConnection, int regardingID)
		{
			return Data.ExecuteCommandReturnReader(
				openConnection, "spPersonXActivityList", "@regarding_id", 
				regardingID);
		}
		public static PersonXActivitySelect[] List(SqlConnection openConnection, int regardingID)
		{
			ArrayList vals = new ArrayList();
			using (IDataReader reader = MyListAsDataReader(openConnection, regardingID))
			{
				// Column positions are looked up once from the result schema before the loop, not
				// once per row; when there are no rows, the result is an empty array.
				PersonXActivitySelectOrdinals selectOrdinals = new PersonXActivitySelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXActivitySelect val = new PersonXActivitySelect();
					selectOrdinals.FillObjectFromReader(val, reader);
					vals.Add(val);
				}
			}
			return (PersonXActivitySelect[]) vals.ToArray(typeof(PersonXActivitySelect));
		}

		/// <summary>
		/// GetOrdinal fails in the constructor if a named column is missing, and the typed getters
		/// in FillObjectFromReader expect non-null values.
		/// </summary>
		class PersonXActivityOrdinals
		{
			int m_iRegardingIDOrdinal;
			int m_iActivityOrdinal;
			int m_iCreatedOrdinal;
			
			public PersonXActivityOrdinals(IDataReader reader)
			{
				m_iRegardingIDOrdinal = reader.GetOrdinal("RegardingPersonXID");
				m_iActivityOrdinal = reader.GetOrdinal("Activity");
				m_iCreatedOrdinal = reader.GetOrdinal("Created");
			}
			
			public void FillObjectFromReader(PersonXActivity activity, IDataReader reader)
			{
				activity.RegardingID = reader.GetInt32(m_iRegardingIDOrdinal);
				activity.Activity = reader.GetString(m_iActivityOrdinal);
				activity.Created = reader.GetDateTime(m_iCreatedOrdinal);
			}
		}
		class PersonXActivityXOrdinals : PersonXActivityOrdinals
		{
			int m_iActivityIDOrdinal;
		
			public PersonXActivityXOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iActivityIDOrdinal = reader.GetOrdinal("ActivityID");
			}
			
			/// <summary>
			/// This method hides the parent's method rather than overriding it, so which column set
			/// gets filled depends on the declared ordinals type the caller uses; the base call
			/// fills the shared columns first.
			/// </summary>
			public void FillObjectFromReader(PersonXActivityX activityX, IDataReader reader)
			{
				base.FillObjectFromReader(activityX, reader);
				activityX.ActivityID = reader.GetInt32(m_iActivityIDOrdinal);
			}
		}
		class PersonXActivitySelectOrdinals : PersonXActivityXOrdinals
		{
			int m_iCreatorOrdinal;
			int m_iRegardingOrdinal;
		
			public PersonXActivitySelectOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iCreatorOrdinal = reader.GetOrdinal("Creator");
				m_iRegardingOrdinal = reader.GetOrdinal("Regarding");
			}

			public void FillObjectFromReader(PersonXActivitySelect activitySelect, IDataReader reader)
			{
				base.FillObjectFromReader(activitySelect, reader);
				activitySelect.Creator = reader.GetString(m_iCreatorOrdinal);
				activitySelect.Regarding = reader.GetString(m_iRegardingOrdinal);
			}
		}
	}
}
