/*
 * Saves and reads credit amounts attached to an employee's course record. EmployeeCourseCredit
 * writes Credits, and on insert CreditTypeID, through the insert and update procedures.
 * EmployeeCourseCreditFilter runs the list procedure and caches column positions once per reader.
 * It then fills one EmployeeCourseCreditSelect per row. EmployeeCourseCredits wraps the filter for
 * single-row and per-course lookups and runs the delete procedure.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeCourseCredit
	{
		public decimal		Credits;
		public int			CreditTypeID;

		public int Insert(SqlConnection openConnection, int employeeCourseID)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeCourseCreditInsert", openConnection), employeeCourseID);
		}

		public int Insert(SqlTransaction transaction, int employeeCourseID)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeCourseCreditInsert", transaction), employeeCourseID);
		}

		private int MyInsert(SqlCommand command, int employeeCourseID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_course_id", SqlDbType.Int).Value = employeeCourseID;
			parameters.Add("@type_id", SqlDbType.Int).Value = CreditTypeID;

			MyFillParameters(parameters);

			SqlParameter itemIDParameter = parameters.Add("@item_id", SqlDbType.Int);
			itemIDParameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (int) itemIDParameter.Value;
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseCreditUpdate", openConnection), itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseCreditUpdate", transaction), itemID);
		}

		protected void MyUpdate(SqlCommand command, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			MyFillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}

		private void MyFillParameters(SqlParameterCollection parameters)
		{
			// Precision 9 with scale 4 allows five digits before the point and four after. So
			// Credits 2.5 goes out as 2.5000, and 99999.9999 is the largest value that fits.
			SqlParameter creditsParameter = parameters.Add("@credits", SqlDbType.Decimal, 5);
			creditsParameter.Precision = 9;
			creditsParameter.Scale = 4;
			creditsParameter.Value = Credits;
		}
	}

	public class EmployeeCourseCreditX : EmployeeCourseCredit, ICourseCreditX
	{
		public int ItemID;

		public void Update(SqlConnection openConnection)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseCreditUpdate", openConnection), ItemID);
		}

		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseCreditUpdate", transaction), ItemID);
		}

		/// <summary>
		/// These explicit implementations give read-only access to the public fields for code that
		/// only holds an ICourseCreditX.
		/// </summary>
		int ICourseCreditX.ItemID { get { return ItemID; } }

		int ICourseCreditX.CreditTypeID { get { return CreditTypeID; } }

		decimal ICourseCreditX.Credits { get { return Credits; } }
	}

	public class EmployeeCourseCreditSelect : EmployeeCourseCreditX, IListItem
	{
		public string	AbbreviatedCreditType;
		public string	CreditType;
		public string	Course;
		public string	Employee;
		public string	AbbreviatedCourse;

		public int		EmployeeCourseID;
		public int		CourseID;
		public int		EmployeeID;
		public int		EmployeeCourseFlags;
		public int		CourseFlags;

		/// <summary>
		/// List controls key the item on its row ID and show the abbreviated credit type; setting
		/// Text overwrites AbbreviatedCreditType.
		/// </summary>
		int IListItem.Key { get { return ItemID; } }
		string IListItem.Text { get { return AbbreviatedCreditType; } set{ AbbreviatedCreditType = value; } }

	}

	/// <summary>
	/// Looks up each column name once per reader, so that reading each row uses indexes instead of
	/// names. Every name, including those with spaces, must match the list procedure's result, or
	/// GetOrdinal throws.
	/// </summary>
	internal class EmployeeCourseCreditSelectOrdinals
	{
		int m_iItemIDOrdinal;
		int m_iCreditsOrdinal;
		int m_iAbbreviatedCreditTypeOrdinal;
		int m_iCreditTypeOrdinal;
		int m_iCourseOrdinal;
		int m_iEmployeeOrdinal;
		int m_iAbbreviatedCourseOrdinal;

		int m_iEmployeeCourseIDOrdinal;
		int m_iCreditTypeIDOrdinal;
		int m_iCourseIDOrdinal;
		int m_iEmployeeIDOrdinal;
		int m_iEmployeeCourseFlagsOrdinal;
		int m_iCourseFlagsOrdinal;


		public EmployeeCourseCreditSelectOrdinals(System.Data.IDataReader reader)
		{
			m_iCreditsOrdinal = reader.GetOrdinal("Credits");
			m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			m_iCourseOrdinal = reader.GetOrdinal("Course");
			m_iCreditTypeOrdinal = reader.GetOrdinal("Credit Type");
			m_iAbbreviatedCreditTypeOrdinal = reader.GetOrdinal("Abbreviated Credit Type");
			m_iEmployeeOrdinal = reader.GetOrdinal("Employee");

			m_iEmployeeCourseIDOrdinal = reader.GetOrdinal("EmployeeCourseID");
			m_iCreditTypeIDOrdinal = reader.GetOrdinal("CreditTypeID");
			m_iCourseIDOrdinal = reader.GetOrdinal("CourseID");
			m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			m_iEmployeeCourseFlagsOrdinal = reader.GetOrdinal("Employee Course Flags");
			m_iCourseFlagsOrdinal = reader.GetOrdinal("Course Flags");

			// AbbreviatedCourse is read from the column named "Abbreviated Name".
			m_iAbbreviatedCourseOrdinal = reader.GetOrdinal("Abbreviated Name");
		}

		/// <summary>
		/// Expects the reader to be on a row. Every column is read with a typed getter, so a NULL
		/// in any of them makes the read throw.
		/// </summary>
		public void FillObjectFromReader(EmployeeCourseCreditSelect ecs, IDataReader reader)
		{
			ecs.Credits = reader.GetDecimal(m_iCreditsOrdinal);
			ecs.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			ecs.Course = reader.GetString(m_iCourseOrdinal);
			ecs.CreditType = reader.GetString(m_iCreditTypeOrdinal);
			ecs.AbbreviatedCourse = reader.GetString(m_iAbbreviatedCourseOrdinal);
			ecs.AbbreviatedCreditType = reader.GetString(m_iAbbreviatedCreditTypeOrdinal);

			ecs.CourseID = reader.GetInt32(m_iCourseIDOrdinal);
			ecs.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			ecs.Employee = reader.GetString(m_iEmployeeOrdinal);
			ecs.EmployeeCourseID = reader.GetInt32(m_iEmployeeCourseIDOrdinal);
			ecs.CreditTypeID = reader.GetInt32(m_iCreditTypeIDOrdinal);
			ecs.CourseID = reader.GetInt32(m_iCourseIDOrdinal);
			ecs.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			ecs.EmployeeCourseFlags = reader.GetInt32(m_iEmployeeCourseFlagsOrdinal);
			ecs.CourseFlags = reader.GetInt32(m_iCourseFlagsOrdinal);
		}
	}

	public class EmployeeCourseCreditFilter
	{
		public NullableInt ItemID = NullableInt.Null;
		public NullableInt EmployeeCourseID = NullableInt.Null;
		public NullableInt CreditTypeID = NullableInt.Null;

		/// <summary>
		/// Collects the rows in an ArrayList and then copies them into a typed array. The using
		/// block closes the reader before the array is built, and a query with no rows gives an
		/// empty array.
		/// </summary>
		public EmployeeCourseCreditSelect[] List(SqlConnection openConnection)
		{
			ArrayList objectList = new ArrayList();

			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				EmployeeCourseCreditSelectOrdinals ordinals = new EmployeeCourseCreditSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeCourseCreditSelect newItem = new EmployeeCourseCreditSelect();
					ordinals.FillObjectFromReader(newItem, reader);

					objectList.Add(newItem);
				}
			}

 			return (EmployeeCourseCreditSelect[]) objectList.ToArray(typeof(EmployeeCourseCreditSelect));
		}

		/// <summary>
		/// Returns an open reader that the caller must dispose. The connection must already be
		/// open, and each filter field is sent as its NullableInt Value.
		/// </summary>
		public IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCourseCreditList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@item_id", SqlDbType.Int).Value = ItemID.Value;
			parameters.Add("@credit_type_id", SqlDbType.Int).Value = CreditTypeID.Value;
			parameters.Add("@employee_course_id", SqlDbType.Int).Value = EmployeeCourseID.Value;

			return command.ExecuteReader();
		}
	}


	public class EmployeeCourseCredits
	{
		/// <summary>
		/// Returns the first row that matches the ID, or null when none does.
		/// </summary>
		public static EmployeeCourseCreditSelect Select(SqlConnection openConnection, int itemID)
		{
			EmployeeCourseCreditFilter filter = new EmployeeCourseCreditFilter();
			filter.ItemID.Value = itemID;
			EmployeeCourseCreditSelect[] list = filter.List(openConnection);
			if (list.Length == 0) return null;
			return list[0];

		}

		/// <summary>
		/// Filters on both the course record and the credit type and returns only the first match,
		/// or null.
		/// </summary>
		public static EmployeeCourseCreditSelect Select(SqlConnection openConnection, int employeeCourseID, int creditTypeID)
		{
			EmployeeCourseCreditFilter filter = new EmployeeCourseCreditFilter();
			filter.EmployeeCourseID.Value = employeeCourseID;
			filter.CreditTypeID.Value = creditTypeID;
			EmployeeCourseCreditSelect[] list = filter.List(openConnection);
			if (list.Length == 0) return null;
			return list[0];

		}

		public static EmployeeCourseCreditSelect[] ListForEmployeeCourse(SqlConnection openConnection, int employeeCourseID)
		{
			EmployeeCourseCreditFilter filter = new EmployeeCourseCreditFilter();
			filter.EmployeeCourseID.ID = employeeCourseID;
			return filter.List(openConnection);
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeCourseCreditDelete", openConnection), itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeCourseCreditDelete", transaction), itemID);
		}

		/// <summary>
		/// Both Delete overloads use this; it sends only the row key.
		/// </summary>
		private static void MyDelete(SqlCommand command, int itemID)
		{
			command.Parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();	
		}
	}
}
