/*
 * Holds employee review data and the filter used to summarize reviews. EmployeeReviewFilter turns
 * its criteria into parameters for the summary procedure and returns the rows as a DataTable along
 * with an authorization flag. EmployeeReview and its subclasses carry one review's fields and hand
 * persistence to EmployeeReviews. EmployeeReviewX adds the review id, and EmployeeReviewSelect
 * adds display fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	[Serializable]
	public class EmployeeReviewFilter
	{
		/// <summary>
		/// The defaults leave every criterion open: ids and tri-states are null, and the date
		/// ranges run from DateTime.MinValue to DateTime.MaxValue.
		/// </summary>
		public FilterCriteriaEmployees	Employees = FilterCriteriaEmployees.Active2;
		public NullableInt				TypeID = NullableInt.Null;
		public NullableInt				RatingID = NullableInt.Null;
		public TriState					NextReview = TriState.Null;
		public TriState					Reviewed = TriState.Null;
		public DateTime					NextReviewMin = DateTime.MinValue;
		public DateTime					NextReviewMax = DateTime.MaxValue;
		public DateTime					ReviewedMin = DateTime.MinValue;
		public DateTime					ReviewedMax = DateTime.MaxValue;

		/// <returns>all records filtered by the filter argument</returns>
		/// <param name="batchID">timecards now asof</param>

		public DataTable SummarizeAsTable (SqlConnection openConnection, int batchID, out bool authorized)
		{
			int serverVersion = Company.GetServerVersion (openConnection);
			SqlCommand command = Data.CreateSqlCommand ("spEmployeeReviewSummary", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			// The value sent as @batch_id comes from the Employees criteria, evaluated on this
			// connection.
			int empBatchID = this.Employees.Batch (openConnection);
			this.MyFillParameters (parameters, serverVersion, empBatchID);
			SqlParameter authorizedParam = parameters.Add ("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;
			DataTable ret;
			using (IDataReader reader = command.ExecuteReader()) {
				ret = Data.ConvertDataReaderToDataTable (reader);
			}
			// Read after the using block closes the reader, because output parameters are set only
			// once the reader is closed.
			authorized = (bool) authorizedParam.Value;
			return ret;
		}
		/// <summary>
		/// Before server version 74 the procedure receives only the batch id. From version 74 on,
		/// every rating, type, next-review and reviewed criterion is sent as well, with dates
		/// converted to integer day counts.
		/// </summary>
		private void MyFillParameters (SqlParameterCollection parameters, int serverVersion, int batchID)
		{
			parameters.Add ("@batch_id", SqlDbType.Int).Value = batchID;
			if (serverVersion >= 74) {
				parameters.Add ("@rating_id", SqlDbType.Int).Value = this.RatingID.Value;
				parameters.Add ("@type_id", SqlDbType.Int).Value = this.TypeID.Value;
				parameters.Add ("@next_review", SqlDbType.Bit).Value = this.NextReview.Value;
				parameters.Add ("@next_review_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900 (this.NextReviewMin);
				parameters.Add ("@next_review_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900 (this.NextReviewMax);
				parameters.Add ("@reviewed", SqlDbType.Bit).Value = this.Reviewed.Value;
				parameters.Add ("@reviewed_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900 (this.ReviewedMin);
				parameters.Add ("@reviewed_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900 (this.ReviewedMax);
			}
		}
	}
	public class EmployeeReview
	{
		public DateTime			DayPast1900;
		public int				TypeID;
		public int				RatingID;
		public int				ReviewedByEmployeeID;
		public bool				ChangedSalary;
		public string			Comment;

		/// <summary>
		/// Adds the six review values as procedure parameters, sending the comment as a VarChar of
		/// length 400.
		/// </summary>
		internal void FillParameters( SqlParameterCollection parameters ) {
			parameters.Add( "@day_past_1900", SqlDbType.Int ).Value = NullableDate.ConvertDateTimeToDaysPast1900( this.DayPast1900 );
			parameters.Add( "@type_id", SqlDbType.Int ).Value = this.TypeID;
			parameters.Add( "@rating_id", SqlDbType.Int ).Value = this.RatingID;
			parameters.Add( "@reviewed_by_employee_id", SqlDbType.Int ).Value = this.ReviewedByEmployeeID;
			parameters.Add( "@changed_salary", SqlDbType.Bit ).Value = this.ChangedSalary;
			parameters.Add( "@comment", SqlDbType.VarChar, 400 ).Value = this.Comment;
		}
		/// <param name="employeeID">owner of the review</param>
		public int Insert (SqlConnection openConnection, int employeeID)
		{
			return EmployeeReviews.Insert (openConnection, this, employeeID);
		}
		/// <param name="employeeID">owner of the review</param>
		public int Insert (SqlTransaction transaction, int employeeID)
		{
			return EmployeeReviews.Insert (transaction, this, employeeID);
		}
		/// <summary>
		/// Updates the review identified by reviewID by passing this object to EmployeeReviews.
		/// </summary>
		public void Update (SqlConnection openConnection, int reviewID)
		{
			EmployeeReviews.Update (openConnection, this, reviewID);
		}
		public void Update (SqlTransaction transaction, int reviewID)
		{
			EmployeeReviews.Update (transaction, this, reviewID);
		}
	}
	/// <summary>
	/// Carries its own ReviewID, so its Update overloads need no id argument.
	/// </summary>
	public class EmployeeReviewX : EmployeeReview
	{
		public int				ReviewID;

		public void Update (SqlConnection openConnection)
		{
			EmployeeReviews.Update (openConnection, this);
		}
		public void Update (SqlTransaction transaction)
		{
			EmployeeReviews.Update (transaction, this);
		}
	}
	/// <summary>
	/// Adds the owning employee and the display text for type and rating, as read back by a select.
	/// </summary>
	public class EmployeeReviewSelect : EmployeeReviewX
	{
		public int				EmployeeID;
		public string			EmployeeListAs;
		public string			Type;
		public string			Rating;
	}
}
