/*
 * Reads and writes performance reviews through stored procedures. Each write builds a command on a
 * connection or a transaction, lets EmployeeReview add its own fields, then adds the review or
 * employee ID and executes. Reads go through a three-level chain of ordinal classes: the base maps
 * the review fields, the next adds ReviewID, and the last adds the employee ID, employee name,
 * type and rating text. The list methods either return the open reader to the caller, build an
 * array from it, or copy it into a DataTable.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class EmployeeReviews {
		/// <summary>
		/// Resolves column positions once per result set so each row is read by index; a missing
		/// column makes the constructor throw.
		/// </summary>
		private class EmployeeReviewOrdinals
		{
			private int m_iDayPast1900Ordinal;			
			private int m_iTypeIDOrdinal;			
			private int m_iRatingIDOrdinal;			
			private int m_iReviewedByEmployeeIDOrdinal;			
			private int m_iChangedSalaryOrdinal;
			private int m_iCommentOrdinal;
			
			public EmployeeReviewOrdinals(IDataReader reader) {
				m_iDayPast1900Ordinal = reader.GetOrdinal("Day past 1900");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iRatingIDOrdinal = reader.GetOrdinal("RatingID");
				m_iReviewedByEmployeeIDOrdinal = reader.GetOrdinal("ReviewedByEmployeeID");
				m_iChangedSalaryOrdinal = reader.GetOrdinal("Changed Salary");
				m_iCommentOrdinal = reader.GetOrdinal("Comment");
			}

			public void FillObjectFromReader(EmployeeReview review, IDataReader reader) {
				// The "Day past 1900" column is read as a DateTime, so it has to come back as a
				// date type.
				review.DayPast1900 = reader.GetDateTime(m_iDayPast1900Ordinal);
				review.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
				review.RatingID = reader.GetInt32(m_iRatingIDOrdinal);
				review.ReviewedByEmployeeID = reader.GetInt32(m_iReviewedByEmployeeIDOrdinal);
				review.ChangedSalary = reader.GetBoolean(m_iChangedSalaryOrdinal);
				// GetString throws on a null comment, so the procedure needs to return a non-null
				// value.
				review.Comment = reader.GetString(m_iCommentOrdinal);
			}
		}
		private static void Update(SqlCommand command, EmployeeReview review, int reviewID) {
			SqlParameterCollection parameters = command.Parameters;
			review.FillParameters(parameters);
			parameters.Add("@review_id", SqlDbType.Int).Value = reviewID;
			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Uses the ID stored on the review itself as the row to update.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeReviewX review) {
			Update(openConnection, review, review.ReviewID);
		}
		public static void Update(SqlConnection openConnection, EmployeeReview review, int reviewID) {
			Update(Data.CreateSqlCommand("spEmployeeReviewUpdate", openConnection), review, reviewID);
		}
		public static void Update(SqlTransaction transaction, EmployeeReviewX review) {
			Update(transaction, review, review.ReviewID);
		}
		public static void Update(SqlTransaction transaction, EmployeeReview review, int reviewID) {
			Update(Data.CreateSqlCommand("spEmployeeReviewUpdate", transaction), review, reviewID);
		}

		private static int Insert(SqlCommand command, EmployeeReview review, int employeeID) {
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			review.FillParameters(parameters);
			SqlParameter reviewIDParameter = parameters.Add("@review_id", SqlDbType.Int);
			reviewIDParameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return(int) reviewIDParameter.Value;
		}
		public static int Insert(SqlConnection openConnection, EmployeeReview review, int employeeID) {
			return Insert(Data.CreateSqlCommand("spEmployeeReviewInsert", openConnection), review, employeeID);
		}
		public static int Insert(SqlTransaction transaction, EmployeeReview review, int employeeID) {
			return Insert(Data.CreateSqlCommand("spEmployeeReviewInsert", transaction), review, employeeID);
		}
		public static void Delete(SqlConnection openConnection, int reviewID) {
			Data.ExecuteCommand(openConnection, "spEmployeeReviewDelete", "@review_id", reviewID);
		}
		public static void Delete(SqlTransaction transaction, int reviewID) {
			Data.ExecuteCommand(transaction, "spEmployeeReviewDelete", "@review_id", reviewID);
		}

		/// <summary>
		/// Only the first row is used; an empty result returns null, and the finally block closes
		/// the reader on both paths.
		/// </summary>
		public static EmployeeReviewSelect Select(SqlConnection openConnection, int reviewID) {
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeReviewSelect", "@review_id", reviewID);
			try {
				if(reader.Read()) {
					EmployeeReviewSelect review = new EmployeeReviewSelect();
					// Column positions are looked up after Read, against the row just read.
					EmployeeReviewSelectOrdinals ordinals = new EmployeeReviewSelectOrdinals(reader);
					ordinals.FillObjectFromReader(review, reader);
					return review;
				}
				return null;
			} finally {
				reader.Close();
			}
		}
		/// <summary>
		/// The reader is returned open and the caller must close it; this overload passes an empty
		/// NullableInt in place of an employee ID.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection, DateTime startDate, DateTime stopDate) {
			return MyListAsDataReader(openConnection, new NullableInt(), startDate, stopDate);
		}
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID, DateTime startDate, DateTime stopDate) {
			return MyListAsDataReader(openConnection, new NullableInt(employeeID), startDate, stopDate);
		}
		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt employeeID, DateTime startDate, DateTime stopDate) {
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeReviewList", "@employee_id", employeeID.ID, "@start_date", startDate, "@stop_date", stopDate);
		}
		public static EmployeeReviewSelect[] List(SqlConnection openConnection) {
			return MyList(openConnection, new NullableInt());
		}
		public static EmployeeReviewSelect[] List(SqlConnection openConnection, int employeeID) {
			return MyList(openConnection, new NullableInt(employeeID));
		}
		/// <summary>
		/// Each derived constructor runs its base first, so the lookups go from the shared review
		/// columns up to the added ones.
		/// </summary>
		private class EmployeeReviewXOrdinals : EmployeeReviewOrdinals {
			private int m_iReviewIDOrdinal;
			public EmployeeReviewXOrdinals(IDataReader reader) : base(reader) {
				m_iReviewIDOrdinal = reader.GetOrdinal("ReviewID");
			}
			/// <summary>
			/// An overload, not an override: the call picks the version whose parameter type is
			/// most specific, and each version fills its base part before its own fields.
			/// </summary>
			public void FillObjectFromReader(EmployeeReviewX reviewX, IDataReader reader) {
				base.FillObjectFromReader(reviewX, reader);
				reviewX.ReviewID = reader.GetInt32(m_iReviewIDOrdinal);
			}
		}
		
		private class EmployeeReviewSelectOrdinals : EmployeeReviewXOrdinals {
			private int m_iEmployeeIDOrdinal;
			private int m_iEmployeeListAsOrdinal;
			private int m_iTypeOrdinal;
			private int m_iRatingOrdinal;
			
			public EmployeeReviewSelectOrdinals(IDataReader reader) : base(reader) {
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iEmployeeListAsOrdinal = reader.GetOrdinal("Employee Name");
				m_iTypeOrdinal = reader.GetOrdinal("Type");
				m_iRatingOrdinal = reader.GetOrdinal("Rating");
			}

			public void FillObjectFromReader(EmployeeReviewSelect reviewSelect, IDataReader reader) {
				base.FillObjectFromReader(reviewSelect, reader);
				reviewSelect.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				reviewSelect.EmployeeListAs = reader.GetString(m_iEmployeeListAsOrdinal);
				reviewSelect.Type = reader.GetString(m_iTypeOrdinal);
				reviewSelect.Rating = reader.GetString(m_iRatingOrdinal);
			}
		}
		/// <summary>
		/// DateTime.MinValue and MaxValue are passed as the range so no date is excluded.
		/// </summary>
		private static EmployeeReviewSelect[] MyList(SqlConnection openConnection, NullableInt employeeID) {
			IDataReader reader = MyListAsDataReader(openConnection, employeeID, DateTime.MinValue, DateTime.MaxValue);
			ArrayList a = new ArrayList();
			try {
				// Positions are read from the schema before the first Read and reused for every
				// row.
				EmployeeReviewSelectOrdinals ordinals = new EmployeeReviewSelectOrdinals(reader);
				while(reader.Read()) {
					EmployeeReviewSelect reviewSelect = new EmployeeReviewSelect();
					ordinals.FillObjectFromReader(reviewSelect, reader);
					a.Add(reviewSelect);
				}
				// The ArrayList becomes a typed array; with no rows the result is an empty array.
				return(EmployeeReviewSelect[]) a.ToArray(typeof(EmployeeReviewSelect));
			} finally {
				reader.Close();
			}
		}
		public static DataTable ListAsTable(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, EmployeeReviewListFlagEnum flags, out bool authorized) {
			SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeReviewList2", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			parameters.Add("@flags", SqlDbType.Int).Value = (int) flags;
			SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParameter.Direction = ParameterDirection.Output;
			DataTable table;
			// The reader is disposed before @authorized is read, because SqlClient fills output
			// parameters only once the reader is closed.
			using(IDataReader reader = command.ExecuteReader()) {
				table = Data.ConvertDataReaderToDataTable(reader);
			}
			// The cast expects the procedure to set @authorized; a DBNull there would throw.
			authorized = (bool) authorizedParameter.Value;
			return table;
		}
	}
}
