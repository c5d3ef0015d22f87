/*
 * Reads course credit rows from the spCourseCreditList stored procedure into typed objects.
 * CourseCreditFilter holds optional criteria, and ListAsDataReader turns them into procedure
 * parameters. List then walks the resulting reader. For each reader, CourseCreditSelectOrdinals
 * looks up every column position once, then copies each row into a new CourseCreditSelect by those
 * positions.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Caches column positions so that each row is read by index rather than by name; an instance
	/// belongs to the reader it was built from.
	/// </summary>
	internal class CourseCreditSelectOrdinals
	{
		private int m_iItemIDOrdinal;
		private int m_iCreditsOrdinal;
		private int m_iAbbreviatedCreditTypeOrdinal;
		private int m_iCreditTypeOrdinal;
		private int m_iCourseOrdinal;
		private int m_iAbbreviatedCourseOrdinal;
		private int m_iCourseIDOrdinal;
		private int m_iCreditTypeIDOrdinal;
		private int m_iCourseFlagsOrdinal;
		private int m_iFlagsOrdinal;

		/// <summary>
		/// GetOrdinal throws if any of these ten column names is missing from the result set, so
		/// the procedure must return all of them.
		/// </summary>
		public CourseCreditSelectOrdinals(IDataReader reader)
		{
			m_iCreditsOrdinal = reader.GetOrdinal ("Credits");
			m_iItemIDOrdinal = reader.GetOrdinal ("ItemID");
			m_iCourseOrdinal = reader.GetOrdinal ("Course");
			m_iCreditTypeOrdinal = reader.GetOrdinal ("Credit Type");
			m_iAbbreviatedCreditTypeOrdinal = reader.GetOrdinal ("Abbreviated Credit Type");
			m_iCourseIDOrdinal = reader.GetOrdinal ("CourseID");
			m_iCreditTypeIDOrdinal = reader.GetOrdinal ("CreditTypeID");
			m_iCourseFlagsOrdinal = reader.GetOrdinal ("Course Flags");
			m_iAbbreviatedCourseOrdinal = reader.GetOrdinal ("Abbreviated Name");
			m_iFlagsOrdinal = reader.GetOrdinal ("Flags");
		}

		/// <summary>
		/// The typed getters expect a non-null value in every column; Flags is read as an int and
		/// cast to the enum unchanged.
		/// </summary>
		public void FillObjectFromReader (CourseCreditSelect ccs, IDataReader reader)
		{
			ccs.Credits = reader.GetDecimal (m_iCreditsOrdinal);
			ccs.ItemID = reader.GetInt32 (m_iItemIDOrdinal);
			ccs.Course = reader.GetString (m_iCourseOrdinal);
			ccs.CreditType = reader.GetString (m_iCreditTypeOrdinal);
			ccs.AbbreviatedCreditType = reader.GetString (m_iAbbreviatedCreditTypeOrdinal);
			ccs.CourseID = reader.GetInt32 (m_iCourseIDOrdinal);
			ccs.AbbreviatedCourse = reader.GetString (m_iAbbreviatedCourseOrdinal);
			ccs.CreditTypeID = reader.GetInt32 (m_iCreditTypeIDOrdinal);
			ccs.CourseFlags = reader.GetInt32 (m_iCourseFlagsOrdinal);
			ccs.Flags = (CourseCreditFlagEnum)reader.GetInt32 (m_iFlagsOrdinal);
		}
	}

	/// <summary>
	/// Fields left at their Null defaults are still sent as their Value, so every criterion always
	/// becomes a parameter.
	/// </summary>
	public class CourseCreditFilter
	{
		public NullableInt ItemID = NullableInt.Null;
		public NullableInt CourseID = NullableInt.Null;
		public NullableInt CreditTypeID = NullableInt.Null;
		public TriState ActiveCourse = TriState.Null;
		public CourseCreditFilterEnum OptionMask;

		public CourseCreditSelect[] List(SqlConnection openConnection)
		{
			ArrayList list;
			CourseCreditSelect apCourseCreditSelect;
			CourseCreditSelectOrdinals ordinals;

			list = new ArrayList();
			// The using block disposes the reader when the loop ends or throws; the array is built
			// only after that.
			using (IDataReader reader = this.ListAsDataReader (openConnection))
			{
				ordinals = new CourseCreditSelectOrdinals(reader);

				while (reader.Read())
				{
					apCourseCreditSelect = new CourseCreditSelect();
					ordinals.FillObjectFromReader (apCourseCreditSelect, reader);
					list.Add (apCourseCreditSelect);
				}
			}

			return (CourseCreditSelect[])list.ToArray(typeof(CourseCreditSelect));
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it; List does this for itself.
		/// </summary>
		public IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand ("spCourseCreditList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add ("@item_id", SqlDbType.Int).Value = this.ItemID.Value;
			parameters.Add ("@type_id", SqlDbType.Int).Value = this.CreditTypeID.Value;
			parameters.Add("@course_id", SqlDbType.Int).Value = this.CourseID.Value;
			parameters.Add ("@active", SqlDbType.Int).Value = this.ActiveCourse.Value;
			// OptionMask is sent as its raw int, so several option bits combine into one
			// parameter.
			parameters.Add ("@flags", SqlDbType.Int).Value = (int)this.OptionMask;

			return command.ExecuteReader();
		}

	}
}
