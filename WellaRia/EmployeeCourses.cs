/*
 * Reads employee course records through the spEmployeeCourseList stored procedure and turns them
 * into objects, hash tables, data tables or pivoted grids. EmployeeCourseFilter holds the query
 * settings and passes them all as parameters in ListAsDataReader, which every list method calls.
 * EmployeeCourseSelectOrdinals resolves column positions once per reader, then fills one
 * EmployeeCourseSelect per row. EmployeeCourses wraps single-record lookups and deletes, and its
 * Pivot methods lay out a table produced by HashByCourseEmployee, one cell per course and employee
 * pair.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// One row from spEmployeeCourseList; the completion and expiry logic lives in EmployeeCourseX,
	/// and the GetCellText overloads here only supply LastCompleted to it.
	/// </summary>
	public class EmployeeCourseSelect : EmployeeCourseX, IListItem
	{
		public int EmployeeID;
		public int CourseFlags;
		public int CourseID;
		public string Employee;
		public string Course;
		public string AbbreviatedName;
		public string Type;
		public NullableDate LastCompleted;

		/// <summary>
		/// The list key is ItemID, which FillObjectFromReader loads from the EmployeeCourseID
		/// column, not CourseID or EmployeeID.
		/// </summary>
		int IListItem.Key
		{
			get
			{
				return ItemID;
			}
		}
		string IListItem.Text
		{
			get
			{
				return Course;
			}
			set
			{
				Course = value;
			}
		}

		public string GetCellText(DateTime expiredAsOf, out CourseCellStatusEnum status)
		{
			return GetCellText(expiredAsOf, LastCompleted, out status);
		}
		/// <summary>
		/// Same text as the overload above, with the status thrown away.
		/// </summary>
		public string GetCellText(DateTime expiredAsOf)
		{
			CourseCellStatusEnum status;
			return GetCellText(expiredAsOf, LastCompleted, out status);
		}
	}

	/// <summary>
	/// Column positions are looked up by name once per reader, so filling each row is indexed
	/// access only; one instance is valid only for a reader with the same column layout.
	/// </summary>
	internal class EmployeeCourseSelectOrdinals
	{
		int m_iItemIDOrdinal;
		int m_iCourseIDOrdinal;
		int m_iEmployeeIDOrdinal;
		int m_iEmployeeOrdinal;
		int m_iCourseOrdinal;
		int m_iAbbreviatedNameOrdinal;
		int m_iTypeOrdinal;
		int m_iFlagsOrdinal;
		int m_iExpiresOrdinal;
		int m_iLastCompletedOrdinal;
		int m_iCourseFlagsOrdinal;

		/// <summary>
		/// GetOrdinal throws if any named column is missing, so the procedure's result set must
		/// include all eleven, with the exact spaced names such as "Last Completed".
		/// </summary>
		public EmployeeCourseSelectOrdinals(IDataReader reader)
		{
			m_iItemIDOrdinal = reader.GetOrdinal("EmployeeCourseID");
			m_iCourseIDOrdinal = reader.GetOrdinal("CourseID");
			m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
			m_iCourseOrdinal = reader.GetOrdinal("Course");
			m_iAbbreviatedNameOrdinal = reader.GetOrdinal("Abbreviated Name");
			m_iTypeOrdinal = reader.GetOrdinal("Type");
			m_iFlagsOrdinal = reader.GetOrdinal("Flags");
			m_iExpiresOrdinal = reader.GetOrdinal("Expires");
			m_iLastCompletedOrdinal = reader.GetOrdinal("Last Completed");
			m_iCourseFlagsOrdinal = reader.GetOrdinal("Course Flags");
		}
		/// <summary>
		/// Strings and ints are read with GetString and GetInt32, so those columns must not be
		/// null; only the two dates go through NullableDate.Read.
		/// </summary>
		public void FillObjectFromReader(EmployeeCourseSelect ec, IDataReader reader)
		{
			ec.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			ec.AbbreviatedName = reader.GetString(m_iAbbreviatedNameOrdinal);
			ec.Course = reader.GetString(m_iCourseOrdinal);
			ec.CourseID = reader.GetInt32(m_iCourseIDOrdinal);
			ec.Employee = reader.GetString(m_iEmployeeOrdinal);
			ec.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			ec.Flags = reader.GetInt32(m_iFlagsOrdinal);
			ec.LastCompleted = NullableDate.Read(reader, m_iLastCompletedOrdinal);
			ec.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
			ec.CourseFlags = reader.GetInt32(m_iCourseFlagsOrdinal);
			ec.Type = reader.GetString(m_iTypeOrdinal);
		}
	}

	/// <summary>
	/// Query settings for spEmployeeCourseList; the constructor's defaults leave each criterion
	/// open, so callers set only the ones they need.
	/// </summary>
	public class EmployeeCourseFilter
	{
		// null if should not be used
		public NullableInt ItemID;
		public NullableInt CourseID;
		public NullableInt CourseBatchID;
		public NullableInt CourseTypeID;
		public NullableInt CourseTypeBatchID;
		public TriState ActiveCourses;
		public NullableInt EmployeeID;
		public NullableInt EmployeeBatchID;
		public TriState ActiveEmployees;
		public DateTime CompletedStart;
		public DateTime CompletedStop;
		public NullableDate ExpiredAsOf;
		public NullableDate NotExpiredAsOf;
		public TriState VerifiedEvents;
		public TriState Required;
		public EmployeeCourseEventStatusEnum StatusMask;
		public EmployeeCourseFilterFlagEnum Flags;
		public NullableInt CreditTypeID;
		/// <summary>
		/// Both credit bounds are sent as decimal(9,4) parameters, so they must stay within plus or
		/// minus 99999.9999.
		/// </summary>
		public decimal CreditsLessThanEqualTo;
		public decimal CreditsGreaterThanEqualTo;
		public DateTime ExpiredReference;

		/// <summary>
		/// Empty results give an empty array, not null.
		/// </summary>
		public EmployeeCourseSelect[] List(SqlConnection openConnection)
		{
			ArrayList arrayList = new ArrayList();
			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				EmployeeCourseSelectOrdinals ordinals = new EmployeeCourseSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeCourseSelect ec = new EmployeeCourseSelect();
					ordinals.FillObjectFromReader(ec, reader);
					arrayList.Add(ec);
				}
			}
			return (EmployeeCourseSelect[])arrayList.ToArray(typeof(EmployeeCourseSelect));
		}

		public Hashtable HashByCourseEmployee(SqlConnection openConnection)
		{
			ArrayList courses;
			return HashByCourseEmployee(openConnection, out courses);
		}
		/// <summary>
		/// The courses list holds each distinct CourseID once, in the order first read; Contains is
		/// a linear scan, so building it costs more as the number of courses grows.
		/// </summary>
		public Hashtable HashByCourseEmployee(SqlConnection openConnection, out ArrayList courses)
		{
			Hashtable h = new Hashtable();
			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				courses = new ArrayList();
				EmployeeCourseSelectOrdinals ordinals = new EmployeeCourseSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeCourseSelect ec = new EmployeeCourseSelect();
					ordinals.FillObjectFromReader(ec, reader);

					// there will only be one for each person course combination, so we don't have to use an array list
					// however, there could be more than one course!
					h[MathUtilities.ULong(ec.CourseID, ec.EmployeeID)] = ec;
					// CourseID is boxed here, and ArrayList.Contains compares with Equals, so
					// equal IDs match.
					if (!courses.Contains(ec.CourseID))
						courses.Add(ec.CourseID);
				}
				return h;
			}
		}
		/// <summary>
		/// Keyed by CourseID alone, so when several employees share a course the last row read
		/// replaces the earlier ones.
		/// </summary>
		public Hashtable HashByCourse(SqlConnection openConnection)
		{
			Hashtable h = new Hashtable();
			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				EmployeeCourseSelectOrdinals ordinals = new EmployeeCourseSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeCourseSelect ec = new EmployeeCourseSelect();
					ordinals.FillObjectFromReader(ec, reader);
					h[ec.CourseID] = ec;
				}
			}
			return h;
		}
		/// <summary>
		/// The result sets are read in a fixed order: main rows, then extended person columns if
		/// that flag is set, then credits if that flag is set. The checks below must keep this
		/// order to match what the procedure returns.
		/// </summary>
		public DataTable ListAsTable(SqlConnection openConnection)
		{
			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				// The table is indexed on EmployeeID and EmployeeCourseID, the two columns the
				// joins below match on.
				IndexedTable table = Data.ConvertDataReaderToIndexedTable(reader, new string[] { "EmployeeID", "EmployeeCourseID" });
				
				bool hasNextResult;
				DataTable creditsTable = null;
				// see if we asked for extended information
				if ((this.Flags & EmployeeCourseFilterFlagEnum.ListExtendedPersonColumnsInOtherRecordset) != 0)
				{
					hasNextResult = reader.NextResult();
					if (!hasNextResult)
						throw new ApplicationException("Expected spEmployeeCourseList to return multiple recordsets (extended).");
					// Extended columns are matched by the main table's EmployeeID against the
					// extra result set's EID column.
					table.LeftJoin(reader, "EmployeeID", "EID");
				}

				if ((this.Flags & EmployeeCourseFilterFlagEnum.ListCreditsInOtherRecordset) != 0)
				{
					hasNextResult = reader.NextResult();
					if (!hasNextResult)
						throw new ApplicationException("Expected spEmployeeCourseList to return multiple recordsets (credits).");
					// The credits set is copied into its own table first and joined afterwards on
					// EmployeeCourseID.
					creditsTable = Data.ConvertDataReaderToDataTable(reader, "__Credits_", "CreditTypeID", "Type", "EmployeeCourseID", "Credits");
				}

				if (creditsTable != null)
					table.LeftJoin(creditsTable, "EmployeeCourseID", 0);

				return table.ToDataTable();
			}
		}

		/// <summary>
		/// The connection must already be open; the caller owns the returned reader and must
		/// dispose it, as the list methods do with using.
		/// </summary>
		public IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCourseList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add("@item_id", SqlDbType.Int).Value = this.ItemID.Value;
			parameters.Add("@course_id", SqlDbType.Int).Value = this.CourseID.Value;
			parameters.Add("@course_type_id", SqlDbType.Int).Value = this.CourseTypeID.Value;
			parameters.Add("@course_batch_id", SqlDbType.Int).Value = this.CourseBatchID.Value;
			parameters.Add("@active_courses", SqlDbType.Bit).Value = this.ActiveCourses.Value;
			parameters.Add("@employee_id", SqlDbType.Int).Value = this.EmployeeID.Value;
			parameters.Add("@employee_batch_id", SqlDbType.Int).Value = this.EmployeeBatchID.Value;
			parameters.Add("@active_employees", SqlDbType.Bit).Value = this.ActiveEmployees.Value;
			// Dates are sent as day counts from 1900; the constructor's MinValue and MaxValue
			// defaults go through the same conversion.
			parameters.Add("@completed_start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.CompletedStart);
			parameters.Add("@completed_stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.CompletedStop);
			parameters.Add("@expired_as_of_day", SqlDbType.Int).Value = this.ExpiredAsOf.ToDaysPast1900();
			parameters.Add("@not_expired_as_of_day", SqlDbType.Int).Value = this.NotExpiredAsOf.ToDaysPast1900();
			parameters.Add("@expired_reference", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.ExpiredReference);
			parameters.Add("@status_mask", SqlDbType.Int).Value = (int)this.StatusMask;
			parameters.Add("@verified", SqlDbType.Bit).Value = this.VerifiedEvents.Value;
			parameters.Add("@flags", SqlDbType.Int).Value = (int)this.Flags;

			parameters.Add("@credit_type_id", SqlDbType.Int).Value = this.CreditTypeID.Value;
			
			
			// Precision 9 with scale 4 leaves five digits before the point, which is why the
			// default bounds are plus or minus 99999.9999.
			SqlParameter grp = parameters.Add("@credits_greater_than_equal_to", SqlDbType.Decimal, 5);
			grp.Precision = 9;
			grp.Scale = 4;
			grp.Value = this.CreditsGreaterThanEqualTo;

			SqlParameter lte = parameters.Add("@credits_less_than_equal_to", SqlDbType.Decimal, 5);
			lte.Precision = 9;
			lte.Scale = 4;
			lte.Value = this.CreditsLessThanEqualTo;

			return command.ExecuteReader();
		}

		/// <summary>
		/// Defaults: no ID filters, completion window from DateTime.MinValue to DateTime.MaxValue,
		/// all statuses, no flags, the widest credit range, and expiry measured against today.
		/// </summary>
		public EmployeeCourseFilter()
		{
			this.ItemID = NullableInt.Null;
			this.CourseID = NullableInt.Null;
			this.CourseBatchID = NullableInt.Null;
			this.CourseTypeID = NullableInt.Null;
			this.CourseTypeBatchID = NullableInt.Null;
			this.ActiveCourses = TriState.Null;
			this.EmployeeID = NullableInt.Null;
			this.EmployeeBatchID = NullableInt.Null;
			this.ActiveEmployees = TriState.Null;
			this.CompletedStart = DateTime.MinValue;
			this.CompletedStop = DateTime.MaxValue;
			this.ExpiredAsOf = NullableDate.Null;
			this.NotExpiredAsOf = NullableDate.Null;
			this.VerifiedEvents = TriState.Null;
			this.Required = TriState.Null;
			this.StatusMask = EmployeeCourseEventStatusEnum.All;
			this.Flags = EmployeeCourseFilterFlagEnum.None;
			this.CreditTypeID = NullableInt.Null;
			this.CreditsLessThanEqualTo = 99999.9999m;
			this.CreditsGreaterThanEqualTo = -99999.9999m;
			this.ExpiredReference = DateTime.Today;
		}
	}

	public class EmployeeCourses
	{
		/// <summary>
		/// Returns null when no record has that ItemID, otherwise the first row returned.
		/// </summary>
		public static EmployeeCourseSelect Select(SqlConnection openConnection, int itemID)
		{
			EmployeeCourseFilter ecf = new EmployeeCourseFilter();
			ecf.ItemID.ID = itemID;
			EmployeeCourseSelect[] ecs = ecf.List(openConnection);
			if (ecs.Length == 0)
				return null;
			return ecs[0];
		}
		/// <summary>
		/// Filters on both employee and course; only the first matching row is returned, or null if
		/// none.
		/// </summary>
		public static EmployeeCourseSelect Select(SqlConnection openConnection, int employeeID, int courseID)
		{
			EmployeeCourseFilter ecf = new EmployeeCourseFilter();
			ecf.EmployeeID.ID = employeeID;
			ecf.CourseID.ID = courseID;
			EmployeeCourseSelect[] ecs = ecf.List(openConnection);
			if (ecs.Length == 0)
				return null;
			return ecs[0];
		}
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeCourseDelete", openConnection), itemID);
		}
		/// <summary>
		/// Same delete as the overload above, run inside the caller's transaction.
		/// </summary>
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeCourseDelete", transaction), itemID);
		}

		static void MyDelete(SqlCommand command, int itemID)
		{
			command.Parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Builds a grid with one row per employee and one column per course. Course columns are
		/// named by CourseID and captioned with the abbreviated name. Each cell holds GetCellText
		/// for that employee's record, or an empty string when hashByCourseEmployee has no entry.
		/// </summary>
		public static DataTable Pivot(CourseSelect[] courses, StringListItem[] employees, Hashtable hashByCourseEmployee, DateTime expiredAsOf, ECPivotOptionEnum options)
		{
			DataTable dst = new DataTable("Table1");
			DataColumnCollection cols = dst.Columns;

			cols.Add("Employee", typeof(string));
			cols.Add("Job Title", typeof(string));
			foreach (CourseSelect course in courses)
			{
				DataColumn dtc = cols.Add(course.CourseID.ToString(), typeof(string));
				dtc.Caption = course.AbbreviatedName;
			}

			// Each title is compared with the first employee's title only; for titles "A", "A",
			// "B" sameTitle ends false. Employees whose rows are hidden still count.
			bool sameTitle = true;
			string lastTitle = null;
			foreach (StringListItem employee in employees)
			{
				ArrayList values = new ArrayList(courses.Length + 2);
				values.Add(employee.Text);
				values.Add(employee.X);
				// If the first employee's title is null, lastTitle stays null and the next
				// employee's title becomes the one compared against.
				if (lastTitle == null)
					lastTitle = employee.X;
				else if (lastTitle != employee.X)
					sameTitle = false;
				
				bool allNull = true;
				foreach (CourseSelect course in courses)
				{
					// Looks up the record with the same key that HashByCourseEmployee used, built
					// from course then employee.
					EmployeeCourseSelect ec = (EmployeeCourseSelect)hashByCourseEmployee[MathUtilities.ULong(course.CourseID, employee.Key)];
					if (ec == null)
					{
						values.Add("");
					}
					else
					{
						string text = ec.GetCellText(expiredAsOf);
						values.Add(text);
						allNull = false;
					}
				}
				// A row is dropped only when HideRowIfEmpty is set and not one course had a record
				// for that employee.
				if (!allNull || (options & ECPivotOptionEnum.HideRowIfEmpty) == 0)
					dst.Rows.Add(values.ToArray(typeof(object)));
			}

			// The Job Title column is removed when all titles match and the RemovePositionsIfSame
			// flag is set.
			if (sameTitle && (options & ECPivotOptionEnum.RemovePositionsIfSame) != 0)
				cols.Remove("Job Title");

			return dst;
		}
		/// <summary>
		/// Single-employee form: one row per course with its text and completion cell; with
		/// hideRowIfEmpty, courses that have no record for this employee are left out.
		/// </summary>
		public static DataTable Pivot(CourseSelect[] courses, int employeeID, Hashtable hashByCourseEmployee, DateTime expiredAsOf, bool hideRowIfEmpty)
		{
			DataTable dst = new DataTable("Table1");
			DataColumnCollection cols = dst.Columns;

			cols.Add("Course", typeof(string));
			cols.Add("Completion", typeof(string));

			foreach (CourseSelect course in courses)
			{
				ArrayList values = new ArrayList(2);
				values.Add(course.CourseText);
				EmployeeCourseSelect ec = (EmployeeCourseSelect)hashByCourseEmployee[MathUtilities.ULong(course.CourseID, employeeID)];
				if (ec == null)
				{
					values.Add("");
				}
				else
				{
					string text = ec.GetCellText(expiredAsOf);
					values.Add(text);
				}
				if (ec != null || !hideRowIfEmpty)
					dst.Rows.Add(values.ToArray(typeof(object)));
			}

			return dst;
		}
	}
}
