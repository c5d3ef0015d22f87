/*
 * Static wrappers over CourseCreditFilter and the course credit stored procedures. They cover
 * lookups by item or by course and credit type, listing for a course, deleting a credit and
 * pushing a course's credits.
 */
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class CourseCredits
	{
		/// <summary>
		/// Returns the first row the filter yields, or null when none match; any later rows are
		/// ignored.
		/// </summary>
		public static CourseCreditSelect Select(SqlConnection openConnection, int itemID)
		{
			CourseCreditFilter filter = new CourseCreditFilter();
			filter.ItemID.Value = itemID;

			CourseCreditSelect[] items = filter.List (openConnection);
			if (items.Length == 0) 
				return null;

			return items[0];
		}

		public static CourseCreditSelect Select(SqlConnection openConnection, int courseID, int creditTypeID)
		{
			CourseCreditFilter filter = new CourseCreditFilter();
			filter.CourseID.Value = courseID;
			filter.CreditTypeID.Value = creditTypeID;

			CourseCreditSelect[] items = filter.List (openConnection);
			if (items.Length == 0) 
				return null;

			return items[0];
		}

		public static CourseCreditSelect[] ListForCourse(SqlConnection openConnection, int CourseID)
		{
			CourseCreditFilter filter = new CourseCreditFilter();
			filter.CourseID.ID = CourseID;

			return filter.List (openConnection);
		}

	
		/// <summary>
		/// Both Delete overloads build the same command, bound to either a connection or a
		/// transaction, and share MyDelete.
		/// </summary>
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			SqlCommand command = Data.CreateSqlCommand ("spCourseCreditDelete", openConnection);

			MyDelete (command, itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			SqlCommand command = Data.CreateSqlCommand ("spCourseCreditDelete", transaction);

			MyDelete (command, itemID);
		}

		private static void MyDelete(SqlCommand command, int itemID)
		{
			command.Parameters.Add ("@item_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Only a transaction overload exists, so the push always runs inside the caller's
		/// transaction.
		/// </summary>
		public static void Push(SqlTransaction transaction
			, int courseID
			)
		{
			Data.ExecuteCommand (transaction, "spCourseCreditPush"
				, "@course_id", courseID
				);
		}
	}
}
