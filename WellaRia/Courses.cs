/*
 * Stores and reads courses through stored procedures. Course carries the editable columns and
 * writes them on insert or update; both paths fill the same five parameters in MyFillParameters.
 * CourseX adds the database key and list-item behavior, and CourseSelect adds the type name read
 * back from queries. CourseFilter turns optional criteria into spCourseList parameters and uses
 * CourseSelectOrdinals to build a CourseSelect from each row. Courses offers static shortcuts that
 * configure a CourseFilter for common lists, and it also wraps delete and name lookup.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class Course
	{
		public int TypeID;
		public string CourseText;
		public string AbbreviatedName;
		/// <summary>
		/// A bit set; the Active property reads and writes one bit of it and leaves the other bits
		/// as they are.
		/// </summary>
		public int Flags;
		public NullableDate Next = NullableDate.Null;

		public bool Active
		{
			// Tests that the Active bit itself is set, not merely that Flags is nonzero.
			get{return (Flags & ((int)CourseFlagEnum.Active)) == (int)CourseFlagEnum.Active;}
			set
			{
				if (value) {
					Flags |= ((int)CourseFlagEnum.Active);
				} else {
					// The extra mask with int.MaxValue also clears the sign bit, so the result is
					// never negative; for example, Flags = -1 becomes int.MaxValue without the
					// Active bit.
					Flags &= ~((int)CourseFlagEnum.Active) & int.MaxValue;
				}
			}
		}

		public override string ToString()
		{
			return this.CourseText;
		}

		public int Insert(SqlConnection openConnection)
		{
		    SqlCommand command = Data.CreateSqlCommand("spCourseInsert", openConnection);

			return MyInsert (command);
		}

		public int Insert(SqlTransaction transaction)
		{
		    SqlCommand command = Data.CreateSqlCommand("spCourseInsert", transaction);

			return MyInsert (command);
		}

		/// <summary>
		/// MyFillParameters runs first, then an output parameter is added; after ExecuteNonQuery
		/// that parameter holds the new course id, which is cast directly to int.
		/// </summary>
		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;

		    MyFillParameters (parameters);

			SqlParameter parameter = parameters.Add ("@course_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;

		    command.ExecuteNonQuery();

			return (int)parameter.Value;
		}

		public void Update(SqlConnection openConnection, int courseID)
		{
		    SqlCommand command = Data.CreateSqlCommand("spCourseUpdate", openConnection);

			MyUpdate (command, courseID);
		}

		public void Update(SqlTransaction transaction, int courseID)
		{
		    SqlCommand command = Data.CreateSqlCommand("spCourseUpdate", transaction);

			MyUpdate (command, courseID);
		}

		/// <summary>
		/// Protected so that CourseX can reuse it with its own CourseID; it sends the same five
		/// fields plus the id that selects the row.
		/// </summary>
		protected void MyUpdate(SqlCommand command, int courseID)
		{
			SqlParameterCollection parameters = command.Parameters;

			MyFillParameters (parameters);

			parameters.Add ("@course_id", SqlDbType.Int).Value = courseID;
			
		    command.ExecuteNonQuery();
		}

		private void MyFillParameters(SqlParameterCollection parameters)
		{
			parameters.Add ("@flags", SqlDbType.Int).Value = Flags;
			parameters.Add ("@type_id", SqlDbType.Int).Value = TypeID;
			parameters.Add ("@course", SqlDbType.VarChar, 50).Value = CourseText;
			parameters.Add ("@abbreviated_name", SqlDbType.VarChar, 12).Value = AbbreviatedName;	
			// Next is sent as an int day count from ToDaysPast1900 rather than as a date.
			parameters.Add ("@next", SqlDbType.Int).Value = Next.ToDaysPast1900();
		}
	}

	/// <summary>
	/// Exposes CourseID as the list key and CourseText as the list text through explicit IListItem
	/// members, so they are reached only through the interface.
	/// </summary>
	public class CourseX : Course, IListItem
	{
		public int CourseID;
		#region IListItem Members

		int IListItem.Key
		{
			get
			{
				return CourseID;
			}
		}

		string IListItem.Text
		{
			get
			{
				return CourseText;
			}
			set
			{
				CourseText = value;
			}
		}

		#endregion

		/// <summary>
		/// Updates the row named by this object's own CourseID.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			MyUpdate (Data.CreateSqlCommand ("spCourseUpdate", openConnection), CourseID);
		}
		public void Update(SqlTransaction transaction)
		{
			MyUpdate (Data.CreateSqlCommand ("spCourseUpdate", transaction), CourseID);
		}
	}

	public class CourseSelect : CourseX
	{
		public string Type;
	}

	/// <summary>
	/// Uses the same column-position caching as the course credit reader, with one optional column.
	/// </summary>
	internal class CourseSelectOrdinals
	{
		private int m_iFlagsOrdinal;
		private int m_iTypeIDOrdinal;
		private int m_iCourseOrdinal;
		private int m_iAbbreviatedNameOrdinal;
		private int m_iCourseIDOrdinal;
		private int m_iTypeOrdinal;
		/// <summary>
		/// A value of -1 marks that the Next column was not found; FillObjectFromReader checks it
		/// before reading.
		/// </summary>
		private int m_iNextOrdinal = -1;

		public CourseSelectOrdinals(IDataReader reader)
		{
			m_iFlagsOrdinal = reader.GetOrdinal ("Flags");
			m_iTypeIDOrdinal = reader.GetOrdinal ("TypeID");
			m_iCourseOrdinal = reader.GetOrdinal ("Course");
			m_iAbbreviatedNameOrdinal = reader.GetOrdinal ("Abbreviated Name");
			m_iCourseIDOrdinal = reader.GetOrdinal ("CourseID");
			m_iTypeOrdinal = reader.GetOrdinal ("Type");
			// Any exception from looking up Next is swallowed, so result sets both with and
			// without that column can be loaded.
			try
			{
				m_iNextOrdinal = reader.GetOrdinal ("Next");
			}
			catch
			{
				// the Next column is optional
			}
		}

		public void FillObjectFromReader (CourseSelect course, IDataReader reader)
		{
			course.Flags = reader.GetInt32 (m_iFlagsOrdinal);
			course.TypeID = reader.GetInt32 (m_iTypeIDOrdinal);
			course.CourseText = reader.GetString (m_iCourseOrdinal);
			course.AbbreviatedName = reader.GetString (m_iAbbreviatedNameOrdinal);
			course.CourseID = reader.GetInt32 (m_iCourseIDOrdinal);
			course.Type = reader.GetString (m_iTypeOrdinal);
			// When the column is absent, Next keeps its initial NullableDate.Null.
			if (m_iNextOrdinal >= 0) {
				course.Next = NullableDate.Read (reader, m_iNextOrdinal);
			}
		}
	}

	#region CourseFilter

	public class CourseFilter
	{
		public NullableInt CourseID = NullableInt.Null;
		public TriState Active = TriState.Null;
		public NullableInt TypeID = NullableInt.Null;
		public NullableInt IncludeCourseID = NullableInt.Null;
		public NullableInt TypeBatchID = NullableInt.Null;
		public NullableInt CoursesBatchID = NullableInt.Null;
		public CourseFilterFlagEnum Flags = CourseFilterFlagEnum.None;

		#region List
		public CourseSelect[] List(SqlConnection openConnection)
		{
			ArrayList list;
			CourseSelect apCourseSelect;
			CourseSelectOrdinals ordinals;

			list = new ArrayList();
			// The reader is disposed before the array is built, even when a row fails to load.
			using (IDataReader reader = this.ListAsDataReader (openConnection))
			{
				ordinals = new CourseSelectOrdinals(reader);

				while (reader.Read())
				{
					apCourseSelect = new CourseSelect();
					ordinals.FillObjectFromReader (apCourseSelect, reader);
					list.Add (apCourseSelect);
				}
			}

			return (CourseSelect[])list.ToArray(typeof(CourseSelect));
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it.
		/// </summary>
		public IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand ("spCourseList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add ("@course_id", SqlDbType.Int).Value = this.CourseID.Value;
			parameters.Add ("@or_course_id", SqlDbType.Int).Value = this.IncludeCourseID.Value;
			parameters.Add ("@type_id", SqlDbType.Int).Value = this.TypeID.Value;
			parameters.Add ("@type_batch_id", SqlDbType.Int).Value = this.TypeBatchID.Value;
			parameters.Add ("@course_batch_id", SqlDbType.Int).Value = this.CoursesBatchID.Value;
			parameters.Add ("@flags", SqlDbType.Int).Value = (int)this.Flags;
			parameters.Add ("@active", SqlDbType.Int).Value = this.Active.Value;

			return command.ExecuteReader();
		}

		#endregion
	}

	#endregion

	#region Courses

	public class Courses
	{
		/// <summary>
		/// Returns the first matching course, or null when none match.
		/// </summary>
		public static CourseSelect Select(SqlConnection openConnection, int courseID)
		{
			CourseFilter filter = new CourseFilter();
			filter.CourseID.Value = courseID;

			CourseSelect[] items = filter.List (openConnection);
			if (items.Length == 0) 
				return null;

			return items[0];
		}

		/// <summary>
		/// The caller's type and active criteria reach the filter through CopyTo; the other
		/// criteria stay at their defaults.
		/// </summary>
		public static CourseSelect[] ListWithType(SqlConnection openConnection, NullableInt typeID, TriState active)
		{
			CourseFilter filter = new CourseFilter();
			active.CopyTo (filter.Active);
			typeID.CopyTo (filter.TypeID);
			
			return filter.List (openConnection);
		}

		public static CourseSelect[] ListAll(SqlConnection openConnection)
		{
			CourseFilter filter = new CourseFilter();

			return filter.List (openConnection);
		}

		/// <summary>
		/// When clearBatch is false the DontClearBatch flag is sent; when it is true, Flags stays
		/// None.
		/// </summary>
		public static CourseSelect[] ListActiveWithType(SqlConnection openConnection, int typeBatchID, bool clearBatch)
		{
		    CourseFilter filter = new CourseFilter();
			filter.Active.Raise();
			filter.TypeBatchID.ID = typeBatchID;
			if (!clearBatch) {
				filter.Flags = CourseFilterFlagEnum.DontClearBatch;
			}

			return filter.List (openConnection);
		}

		public static CourseSelect[] ListActive(SqlConnection openConnection, NullableInt includeCourseID)
		{
		    CourseFilter filter = new CourseFilter();
			filter.Active.Raise();
            includeCourseID.CopyTo (filter.IncludeCourseID);

			return filter.List (openConnection);
		}

		public static CourseSelect[] ListActive(SqlConnection openConnection)
		{
		    CourseFilter filter = new CourseFilter();
			filter.Active.Raise();

			return filter.List (openConnection);
		}

		public static void Delete(SqlConnection openConnection, int courseID)
		{
			SqlCommand command = Data.CreateSqlCommand ("spCourseDelete", openConnection);

			MyDelete (command, courseID);
		}

		public static void Delete(SqlTransaction transaction, int courseID)
		{
			SqlCommand command = Data.CreateSqlCommand ("spCourseDelete", transaction);

			MyDelete (command, courseID);
		}

		private static void MyDelete(SqlCommand command, int courseID)
		{
			command.Parameters.Add ("@course_id", SqlDbType.Int).Value = courseID;
			
			command.ExecuteNonQuery();
		}

		public static string GetCourseNameFromCourseID(SqlTransaction transaction, int courseID)
		{
			return MyGetCourseNameFromCourseID (Data.CreateSqlCommand 
				("spCourseGetName", transaction), courseID);
		}

		public static string GetCourseNameFromCourseID(SqlConnection openConnection, int courseID)
		{
			return MyGetCourseNameFromCourseID (Data.CreateSqlCommand 
				("spCourseGetName", openConnection), courseID);
		}

		/// <summary>
		/// Reads the name from a 50-character output parameter; a null or DBNull result is returned
		/// as an empty string.
		/// </summary>
		private static string MyGetCourseNameFromCourseID(SqlCommand command, int courseID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add ("@course_id", SqlDbType.Int).Value = courseID;
			SqlParameter parameter = parameters.Add ("@course", SqlDbType.VarChar, 50);
			parameter.Direction = ParameterDirection.Output;
 
			command.ExecuteNonQuery();

			object value = parameter.Value;
			if (value == null || value == System.DBNull.Value) {
				return "";
			} else {
				return (string)value;
			}
		}

	}

	#endregion




}
