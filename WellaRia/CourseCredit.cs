/*
 * Saves one credit amount of a given credit type for a course through stored procedures. Insert
 * takes the course ID and returns the new item ID from an output parameter, while Update targets
 * an existing item ID. Both paths share MyFillParameters, so the type and amount are sent the same
 * way.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class CourseCredit
	{
		#region members
		public decimal Credits;
		public int CreditTypeID;
		#endregion

		public int Insert( System.Data.SqlClient.SqlConnection openConnection, int CourseID )
		{
			return MyInsert( Data.CreateSqlCommand( "spCourseCreditInsert", openConnection
				), CourseID );
		}
		public int Insert( System.Data.SqlClient.SqlTransaction transaction, int CourseID )
		{
			return MyInsert( Data.CreateSqlCommand( "spCourseCreditInsert", transaction
				), CourseID );
		}

		int MyInsert( SqlCommand command, int CourseID )
		{
			SqlParameterCollection appCDParameters = command.Parameters;
			appCDParameters.Add( "@course_id", SqlDbType.Int ).Value = CourseID;
			MyFillParameters(appCDParameters);
			SqlParameter appIDParameter = appCDParameters.Add( "@item_id", SqlDbType.Int );
			appIDParameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)appIDParameter.Value;
		}

		public void Update( SqlConnection openConnection, int itemID )
		{
			MyUpdate( Data.CreateSqlCommand( "spCourseCreditUpdate", openConnection), itemID );
		}
		public void Update( SqlTransaction transaction, int itemID )
		{
			MyUpdate( Data.CreateSqlCommand( "spCourseCreditUpdate", transaction), itemID );
		}
		/// <summary>
		/// Protected so CourseCreditX can update using its own stored ItemID.
		/// </summary>
		protected void MyUpdate( SqlCommand command, int itemID )
		{
			SqlParameterCollection parameters = command.Parameters;
			MyFillParameters( parameters );
			parameters.Add( "@item_id", SqlDbType.Int ).Value = itemID;
			command.ExecuteNonQuery();
		}

		private void MyFillParameters( SqlParameterCollection parameters )
		{
			parameters.Add( "@type_id", SqlDbType.Int ).Value = CreditTypeID;
			// Precision 9 and scale 4 allow values up to 99999.9999; for example, 2.5 credits
			// travel as 2.5000.
			SqlParameter daysParameter = parameters.Add( "@credits", SqlDbType.Decimal, 5 );
			daysParameter.Precision = 9;
			daysParameter.Scale = 4;
			daysParameter.Value = Credits;
		}

	}
}
