/*
 * Static data-access entry points for applicants, each wrapping a stored procedure. Select and the
 * List methods run on an open connection, while Update needs a transaction and takes its
 * parameters from the Applicant itself before appending the ID. The public List and
 * ListInRequisition overloads funnel into private overloads that take the active flag as object,
 * so that DBNull can stand for no filter. Insert creates the record from name parts alone and
 * returns the ID set by the procedure.
 */
using WelleFen;
using System;

namespace WellaRia
{
	public class Applicants
	{
		/// <summary>
		/// Returns null when the procedure yields no row; only the first row is read.
		/// </summary>
		public static ApplicantSelect Select( System.Data.SqlClient.SqlConnection openConnection, int applicantID )
		{
			ApplicantSelect applicant;
			
			System.Data.IDataReader reader = Data.ExecuteCommandReturnReader( openConnection, "spApplicantSelect", "@applicant_id", applicantID );
			try
			{
				if ( reader.Read() )
				{
					applicant = new ApplicantSelect();

					// Ordinals are resolved only after Read succeeds, so an empty result never
					// builds the mapping.
					ApplicantSelectOrdinals ordinals = new ApplicantSelectOrdinals( reader );

					ordinals.FillObjectFromReader( applicant, reader );
				}
				else
				{
					applicant = null;
				}
			}
			finally
			{
				// Closing in finally frees the connection for the next command even if mapping the
				// row throws.
				reader.Close();
			}

			return applicant;
		}

		public static void Delete( System.Data.SqlClient.SqlConnection openConnection, int applicantID )
		{
			Data.ExecuteCommand( openConnection, "spApplicantDelete", "@applicant_id", applicantID );
		}

		public static void Turn( System.Data.SqlClient.SqlConnection openConnection, int personID )
		{
			Data.ExecuteCommand( openConnection, "spApplicantTurn", "@person_id", personID );
		}

		public static ListItem[] List( System.Data.SqlClient.SqlConnection openConnection )
		{
			// DBNull for active requests every applicant, and a default-constructed NullableID
			// supplies the applicant ID parameter.
			return List( openConnection, System.DBNull.Value, new NullableID() );
		}

		public static ListItem[] List( System.Data.SqlClient.SqlConnection openConnection, bool active )
		{
			return List( openConnection, (object) active, new NullableID() );
		}

		public static ListItem[] List( System.Data.SqlClient.SqlConnection openConnection, bool active, NullableID applicantID )
		{
			// The cast to object selects the private overload. Without it, this call would bind to
			// itself and recurse without end.
			return List( openConnection, (object) active, applicantID );
		}

		static ListItem[] List( System.Data.SqlClient.SqlConnection openConnection, object active, NullableID applicantID )
		{
			System.Data.SqlClient.SqlCommand command = Data.CreateSqlCommand( "spApplicantList", openConnection );
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			// Both parameters are added on every call, so the procedure always receives them,
			// whatever they hold.
			parameters.Add( "@applicant_id", System.Data.SqlDbType.Int ).Value = applicantID.Value;
			parameters.Add("@active", System.Data.SqlDbType.Bit ).Value = active;
			return ListItems.List( command, "List As", "PersonID" );
		}

		// active = true will return only active persons
		// active = false will return only inactive persons
		// 'active' blank (DBNull.Value) will return all persons
		public static ListItem[] ListInRequisition( System.Data.SqlClient.SqlConnection openConnection, int requisitionID )
		{
			return ListInRequisition( openConnection, requisitionID, System.DBNull.Value, new NullableID() );
		}

		public static ListItem[] ListInRequisition( System.Data.SqlClient.SqlConnection openConnection, int requisitionID, bool active )
		{
			return ListInRequisition( openConnection, requisitionID, (object)active, new NullableID() );
		}

		public static ListItem[] ListInRequisition( System.Data.SqlClient.SqlConnection openConnection, int requisitionID, bool active, NullableID applicantID )
		{
			return ListInRequisition( openConnection, requisitionID, (object)active, applicantID );
		}

		static ListItem[] ListInRequisition( System.Data.SqlClient.SqlConnection openConnection, int requisitionID, object active, NullableID applicantID )
		{
			System.Data.SqlClient.SqlCommand command = Data.CreateSqlCommand( "spApplicantListInRequisition", openConnection );
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@requisition_id", System.Data.SqlDbType.Int ).Value = requisitionID;
			parameters.Add( "@applicant_id", System.Data.SqlDbType.Int ).Value = applicantID.Value;
			parameters.Add("@active", System.Data.SqlDbType.Bit ).Value = active;
			return ListItems.List( command, "List As", "PersonID" );
		}

		public static void Update( System.Data.SqlClient.SqlTransaction transaction, Applicant applicant, int applicantID )
		{
			System.Data.SqlClient.SqlCommand command = Data.CreateSqlCommand( "spApplicantUpdate", transaction );
			// The private overload does the work on an already-bound command, which keeps
			// parameter building separate from how the command is created.
			Update( command, applicant, applicantID );
		}

		private static void Update( System.Data.SqlClient.SqlCommand command, Applicant applicant, int applicantID )
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			// FillParameters adds every field except the ID, which is appended here.
			applicant.FillParameters( parameters );
			parameters.Add( "@applicant_id", System.Data.SqlDbType.Int ).Value = applicantID;
			command.ExecuteNonQuery();
		}

		public static int Insert( System.Data.SqlClient.SqlConnection openConnection, string title, string first, string middle, string last, string suffix )
		{
			System.Data.SqlClient.SqlCommand command = Data.CreateSqlCommand( "spApplicantInsert", openConnection );

			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@title", System.Data.SqlDbType.NVarChar, 50 ).Value = title;
			parameters.Add( "@first_name", System.Data.SqlDbType.NVarChar, 50 ).Value = first;
			parameters.Add( "@middle_name", System.Data.SqlDbType.NVarChar, 50 ).Value = middle;
			parameters.Add( "@last_name", System.Data.SqlDbType.NVarChar, 50 ).Value = last;
			parameters.Add( "@suffix", System.Data.SqlDbType.NVarChar, 50 ).Value = suffix;
			// An output parameter that the procedure sets to the new record's ID; it is read only
			// after ExecuteNonQuery returns.
			System.Data.SqlClient.SqlParameter newIDParameter = parameters.Add( "@person_id", System.Data.SqlDbType.Int );
			newIDParameter.Direction = System.Data.ParameterDirection.Output;

			command.ExecuteNonQuery();

			// Unboxing throws if the procedure leaves the output as DBNull.
			return (int) newIDParameter.Value;
		}
	}
}
