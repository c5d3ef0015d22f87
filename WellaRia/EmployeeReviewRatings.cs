/*
 * Thin wrappers that create, change, delete, fetch and list review ratings by calling named stored
 * procedures through the Data and ListItems helpers. Insert and Update each come in a connection
 * overload and a transaction overload, while Delete takes only a connection.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeReviewRatings
	{
		/// <param name="employeeReviewRating">Talent, Drive, Both</param>
		/// <returns>the new employee_review_rating_id</returns>
		public static int Insert (SqlConnection connection, string employeeReviewRating)
		{
			// The trailing @rating_id argument names the parameter whose value is returned as the
			// new id.
			return Data.ExecuteCommandReturnInt (connection, "spEmployeeReviewRatingInsert", "@rating", employeeReviewRating, "@rating_id") ;
		}
		/// <param name="employeeReviewRating">Talent, Drive, Both</param>
		/// <returns>the new employee_review_rating_id</returns>
		public static int Insert (SqlTransaction transaction, string employeeReviewRating)
		{
			return Data.ExecuteCommandReturnInt (transaction, "spEmployeeReviewRatingInsert", "@rating", employeeReviewRating, "@rating_id") ;
		}
		public static void Update (SqlConnection connection, int employeeReviewRatingID, string employeeReviewRating)
		{
			Data.ExecuteCommand (connection, "spEmployeeReviewRatingUpdate", "@rating_id", employeeReviewRatingID, "@rating", employeeReviewRating);
		}
		public static void Update (SqlTransaction transaction, int employeeReviewRatingID, string employeeReviewRating)
		{
			Data.ExecuteCommand (transaction, "spEmployeeReviewRatingUpdate", "@rating_id", employeeReviewRatingID, "@rating", employeeReviewRating);
		}
		public static void Delete (SqlConnection connection, int employeeReviewRatingID)
		{
			Data.ExecuteCommand (connection, "spEmployeeReviewRatingDelete", "@rating_id", employeeReviewRatingID) ;
		}
		/// <summary>Talent, Drive, Both</summary>
		public static WelleFen.ListItem Select (SqlConnection connection, int employeeReviewRatingID)
		{
			// Passes the column names Rating and RatingID, together with the procedure name and
			// the id to look up.
			return WelleFen.ListItems.Select ( connection, "Rating", "RatingID", "spEmployeeReviewRatingSelect", "@rating_id", employeeReviewRatingID);
		}
		public static WelleFen.IListItem[] List ( SqlConnection connection)
		{
			// Lists every rating with the same column names as Select and no filter.
			return WelleFen.ListItems.List ( connection, "Rating", "RatingID", "spEmployeeReviewRatingList");
		}
	}
}
