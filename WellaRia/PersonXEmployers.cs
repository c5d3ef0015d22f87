/*
 * Maps a person's employer records onto stored procedures for insert, update, delete, single-row
 * select and listing. Each public write overload takes an open connection or a transaction, builds
 * a command through Data.CreateSqlCommand, and hands it to one private worker, so both kinds of
 * caller share the same parameter logic. Reads go through a chain of nested ordinal classes that
 * look up column positions once per reader and then copy each row into a PersonXEmployerSelect.
 * The list methods either return the open reader to the caller or drain it into an array.
 */
namespace WellaRia
{
	using System.Data;
	using System.Data.SqlClient; 

	using WelleFen;

	public class PersonXEmployers
	{
		#region Public Interface

		// Insert/Update in Transaction
		public static void Update(SqlConnection openConnection, PersonXEmployerX employer)
		{
			// Forwards with the object's own EmployerID as the row key, so callers holding a
			// PersonXEmployerX need not pass the ID separately.
			PersonXEmployers.Update(openConnection, (PersonXEmployer)employer, employer.EmployerID);
		}

		public static void Update(SqlConnection openConnection, PersonXEmployer employer, int employerID)
		{
			PersonXEmployers.Update(Data.CreateSqlCommand("spPersonXEmployerUpdate", openConnection), employer, employerID);
		}

		public static void Update(SqlTransaction transaction, PersonXEmployerX employer)
		{
			PersonXEmployers.Update(transaction, (PersonXEmployer)employer, employer.EmployerID);
		}
		
		public static void Update(SqlTransaction transaction, PersonXEmployer employer, int employerID)
		{
			PersonXEmployers.Update(Data.CreateSqlCommand("spPersonXEmployerUpdate", transaction), employer, employerID);
		}

		private static void Update(SqlCommand command, PersonXEmployer employer, int employerID)
		{
			SqlParameterCollection parameters = command.Parameters;

			// The entity adds its own field parameters first; @employer_id is then added as the
			// key of the row to change, not as a value to store.
			employer.FillParameters(parameters);
			parameters.Add("@employer_id", System.Data.SqlDbType.Int).Value = employerID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, PersonXEmployer employer, int personID)
		{
			return PersonXEmployers.Insert(Data.CreateSqlCommand("spPersonXEmployerInsert", openConnection), employer, personID);
		}

		public static int Insert(SqlTransaction transaction, PersonXEmployer employer, int personID)
		{
			return PersonXEmployers.Insert(Data.CreateSqlCommand("spPersonXEmployerInsert", transaction), employer, personID);
		}

		private static int Insert(SqlCommand command, PersonXEmployer employer, int personID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = personID;
			employer.FillParameters(parameters);
			SqlParameter parameter = parameters.Add("@employer_id", System.Data.SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			
			command.ExecuteNonQuery();

			// Read only after ExecuteNonQuery has finished; the int cast throws unless the
			// procedure set the output to a non-null value.
			return (int)parameter.Value;
		}

		// Delete
		public static void Delete(SqlConnection openConnection, int employerID)
		{
			Data.ExecuteCommand(openConnection, "spPersonXEmployerDelete", "@employer_id", employerID);
		}

		public static void Delete(SqlTransaction transaction, int employerID)
		{
			Data.ExecuteCommand(transaction, "spPersonXEmployerDelete", "@employer_id", employerID);
		}
		
		// Select
		public static PersonXEmployerSelect Select(SqlConnection openConnection, int employerID)
		{
			PersonXEmployerSelect employer;

			using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXEmployerSelect", "@employer_id", employerID))
			{
				// Only the first row is mapped, and ordinals are looked up only once a row exists;
				// no row gives null, which callers must check for.
				if (reader.Read())
				{
					employer = new PersonXEmployerSelect();
					PersonXEmployerSelectOrdinals ordinals = new PersonXEmployerSelectOrdinals(reader);
					ordinals.FillObjectFromReader(employer, reader);
				}
				else
				{
					employer = null;
				}
			}
			
			return employer;
		}
		
		// ListAsDataReader
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			// This overload passes an empty NullableInt as @person_id, while the next one passes
			// one holding personID; both reach the same procedure.
			return MyListAsDataReader(openConnection, new NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int personID)
		{
			return MyListAsDataReader(openConnection, new NullableInt(personID));
		}
			
		/// <summary>
		/// Returns the reader still open, so the caller owns it and must dispose it.
		/// </summary>
		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt personID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXEmployerList", "@person_id", personID);
		}
		
		// List
		public static PersonXEmployerSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableInt());
		}

		public static PersonXEmployerSelect[] List(SqlConnection openConnection, int personID)
		{
			return MyList(openConnection, new NullableInt(personID));
		}
			
		private static PersonXEmployerSelect[] MyList(SqlConnection openConnection, NullableInt personID)
		{
			System.Collections.ArrayList employers = new System.Collections.ArrayList();

			using (IDataReader reader = PersonXEmployers.MyListAsDataReader(openConnection, personID))
			{
				// Ordinals come from the result schema before the first Read, so an empty result
				// still needs every column present and yields an empty array.
				PersonXEmployerSelectOrdinals ordinals = new PersonXEmployerSelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXEmployerSelect employer = new PersonXEmployerSelect();
					ordinals.FillObjectFromReader(employer, reader);
					employers.Add(employer);
				}
			}

			// ToArray with the element type builds a typed PersonXEmployerSelect[] rather than
			// object[], which is what makes the cast succeed.
			return (PersonXEmployerSelect[])employers.ToArray(typeof(PersonXEmployerSelect));
		}
		
		#endregion

		#region Private Sql Helper Classes

		/// <summary>
		/// Struct to read column ordinals from a datareader containing PersonXEmployer fields
		/// </summary>
		private class PersonXEmployerOrdinals
		{
			/// <summary>
			/// Column positions are cached here by the constructor, so each row is read by index
			/// rather than by name.
			/// </summary>
			private int m_iEmployerOrdinal;
			private int m_iStartOrdinal;
			private int m_iStopOrdinal;
			private int m_iTitle;
			private int m_iPay;
			private int m_iPeriodID;
			private int m_iVerifiedOrdinal;
			private int m_iCommentOrdinal;
			private int m_iManagerOrdinal;
			private int m_iContactOrdinal;
			
			/// <summary>
			/// GetOrdinal throws if a named column is missing, so every result mapped by this class
			/// must carry all ten columns.
			/// </summary>
			public PersonXEmployerOrdinals(IDataReader reader)
			{
				m_iEmployerOrdinal = reader.GetOrdinal("Employer");
				m_iStartOrdinal = reader.GetOrdinal("Start");
				m_iStopOrdinal = reader.GetOrdinal("Stop");
				m_iTitle = reader.GetOrdinal("Title");
				m_iPay = reader.GetOrdinal("Pay");
				m_iPeriodID = reader.GetOrdinal("PayPeriodID");
				m_iVerifiedOrdinal = reader.GetOrdinal("Verified");
				m_iCommentOrdinal = reader.GetOrdinal("Comment");
				m_iManagerOrdinal = reader.GetOrdinal("Manager");
				m_iContactOrdinal = reader.GetOrdinal("Contact");
			}

			/// <summary>
			/// The text columns and Verified use GetString and GetBoolean, which fail on a database
			/// null; Start, Stop, Pay and PayPeriodID go through the Nullable wrappers instead.
			/// </summary>
			public void FillObjectFromReader(PersonXEmployer employer, IDataReader reader)
			{
				employer.Employer = reader.GetString(m_iEmployerOrdinal);
				employer.Start = NullableDate.Read(reader, m_iStartOrdinal);
				employer.Stop = NullableDate.Read(reader, m_iStopOrdinal);
				employer.Title = reader.GetString(m_iTitle);
				employer.Pay = new NullableDecimal(reader, m_iPay);
				employer.PeriodID = new NullableInt(reader, m_iPeriodID);
				employer.Verified = reader.GetBoolean(m_iVerifiedOrdinal);
				employer.Manager = reader.GetString(m_iManagerOrdinal);
				employer.Comment = reader.GetString(m_iCommentOrdinal);
				employer.Contact = reader.GetString(m_iContactOrdinal);
			}
		}

		/// <summary>
		/// Struct to read column ordinals from a datareader containing PersonXEmployerX fields
		/// </summary>
		private class PersonXEmployerXOrdinals : PersonXEmployerOrdinals
		{
			private int m_iEmployerIDOrdinal;
			
			/// <summary>
			/// Each layer adds its own columns to the base constructor's, so the Select layer needs
			/// the base ten plus EmployerID, PersonID and Person.
			/// </summary>
			public PersonXEmployerXOrdinals(IDataReader reader) : base(reader)
			{
				m_iEmployerIDOrdinal = reader.GetOrdinal("EmployerID");
			}
		
			/// <summary>
			/// Hides rather than overrides the base method that takes a PersonXEmployer; overload
			/// resolution prefers it because it is declared in the more derived class. It fills the
			/// shared fields through the base before setting EmployerID.
			/// </summary>
			public void FillObjectFromReader(PersonXEmployerX employerX, IDataReader reader)
			{
				base.FillObjectFromReader(employerX, reader);
				employerX.EmployerID = reader.GetInt32(m_iEmployerIDOrdinal);
			}
		}

		/// <summary>
		/// Struct to read column ordinals from a datareader containing PersonXEmployerSelect fields
		/// </summary>
		private class PersonXEmployerSelectOrdinals : PersonXEmployerXOrdinals
		{
			private int m_iPersonIDOrdinal;
			private int m_iPersonListAsOrdinal;

			public PersonXEmployerSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				m_iPersonListAsOrdinal = reader.GetOrdinal("Person");
			}

			public void FillObjectFromReader(PersonXEmployerSelect employerSelect, IDataReader reader)
			{
				base.FillObjectFromReader(employerSelect, reader);
				employerSelect.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
				employerSelect.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
			}
		}
		#endregion
	}
}
