/*
 * Saves and reads dated events, such as a completion, recorded against an employee's course
 * record. An event carries cost, completion date, location, comment, flags and a status, and is
 * saved through the insert and update procedures. EmployeeCourseEventFilter sends its criteria to
 * the list procedure. It then fills one EmployeeCourseEventSelect per row, using column positions
 * cached once per reader. EmployeeCourseEvents wraps the filter for lookups and also handles
 * deletes and the status choice list.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeCourseEvent
	{
		public EmployeeCourseEventStatusEnum	Status;
		public decimal		Cost;
		public DateTime		Completed;
		public string		Location;
		public string		Comment;
		public int			Flags;

		public bool			Verified
		{
			get
			{
				// Bit 0 of Flags, cleared by ANDing with 0x7FFFFFFE the same way as
				// EmployeeCourse.Required.
				return (Flags & 1) == 1;
			}
			set
			{
				if (value)
				{
					Flags |= 1;
				}
				else
				{
					Flags &= Int32.MaxValue - 1;
				}
			}
		}


		public int Insert(SqlConnection openConnection, int employeeCourseID)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeCourseEventInsert", openConnection), employeeCourseID);
		}

		public int Insert(SqlTransaction transaction, int employeeCourseID)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeCourseEventInsert", transaction), employeeCourseID);
		}

		private int MyInsert(SqlCommand command, int employeeCourseID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_course_id", SqlDbType.Int).Value = employeeCourseID;

			MyFillParameters(parameters);

			SqlParameter itemIDParameter = parameters.Add("@item_id", SqlDbType.Int);
			itemIDParameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (int) itemIDParameter.Value;
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseEventUpdate", openConnection), itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseEventUpdate", transaction), itemID);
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
			parameters.Add("@cost", SqlDbType.SmallMoney).Value = Cost;

			// Completed is sent as an integer day count, the same form the list filter uses for
			// its date range.
			parameters.Add("@completed_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Completed);
			parameters.Add("@location", SqlDbType.NVarChar, 50).Value = Location;
			parameters.Add("@comment", SqlDbType.NVarChar, 50).Value = Comment;
			parameters.Add("@flags", SqlDbType.Int, 50).Value = Flags;
			// Status is sent as its integer value, and FillObjectFromReader casts StatusID back to
			// the enum, so the enum values must equal the stored IDs.
			parameters.Add("@status_id", SqlDbType.Int, 50).Value = (int) Status;
		}
	}

	public class EmployeeCourseEventX : EmployeeCourseEvent
	{
		public int		ItemID;

		public void Update(SqlConnection openConnection)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseEventUpdate", openConnection), ItemID);
		}

		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseEventUpdate", transaction), ItemID);
		}
	}

	public class EmployeeCourseEventSelect : EmployeeCourseEventX, IListItem
	{
		public string Employee;
		public string Course;
		public string AbbreviatedName;
		public string Type;
		/// <summary>
		/// A NullableDate, because this column may be empty; Completed, by contrast, is a plain
		/// DateTime.
		/// </summary>
		public NullableDate Expires;

		public int		EmployeeCourseID;
		public int		TypeID;
		public int		CourseID;
		public int		EmployeeID;
		public int		EmployeeCourseFlags;

		int		IListItem.Key { get { return ItemID; } }
		/// <summary>
		/// List controls key on the event's row ID and show the full course name; setting Text
		/// overwrites Course.
		/// </summary>
		string	IListItem.Text { get { return Course; } set{ Course = value; } }
	}

	/// <summary>
	/// Caches column positions once per reader so that rows are read by index. The names must match
	/// the list procedure's result, or GetOrdinal throws.
	/// </summary>
	internal class EmployeeCourseEventSelectOrdinals
	{
		int m_iItemIDOrdinal;
		int m_iCourseIDOrdinal;
		int m_iEmployeeIDOrdinal;
		int m_iEmployeeOrdinal;
		int m_iCourseOrdinal;
		int m_iAbbreviatedNameOrdinal;
		int m_iTypeOrdinal;
		int m_iFlagsOrdinal;
		int m_iEmployeeCourseFlagsOrdinal;
		int m_iExpiresOrdinal;
		int m_iCompletedOrdinal;
		int m_iCostOrdinal;
		int m_iLocationOrdinal;
		int m_iCommentOrdinal;

		int m_iTypeIDOrdinal;
		int m_iEmployeeCourseIDOrdinal;
		int m_iStatusIDOrdinal;

		public EmployeeCourseEventSelectOrdinals(System.Data.IDataReader reader)
		{
			m_iCostOrdinal = reader.GetOrdinal("Cost");
			m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			m_iCourseIDOrdinal = reader.GetOrdinal("CourseID");
			m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
			m_iCourseOrdinal = reader.GetOrdinal("Course");
			m_iAbbreviatedNameOrdinal = reader.GetOrdinal("Abbreviated Name");
			m_iTypeOrdinal = reader.GetOrdinal("Type");
			m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
			m_iFlagsOrdinal = reader.GetOrdinal("Flags");
			m_iEmployeeCourseFlagsOrdinal = reader.GetOrdinal("Employee Course Flags");
			m_iExpiresOrdinal = reader.GetOrdinal("Expires");
			m_iCompletedOrdinal = reader.GetOrdinal("Completed");
			m_iLocationOrdinal = reader.GetOrdinal("Location");
			m_iCommentOrdinal = reader.GetOrdinal("Comment");

			m_iEmployeeCourseIDOrdinal = reader.GetOrdinal("EmployeeCourseID");
			m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
		}

		public void FillObjectFromReader(EmployeeCourseEventSelect ecs, IDataReader reader)
		{
			ecs.Cost = reader.GetDecimal(m_iCostOrdinal);
			ecs.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			ecs.CourseID = reader.GetInt32(m_iCourseIDOrdinal);
			ecs.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			ecs.Employee = reader.GetString(m_iEmployeeOrdinal);
			ecs.Course = reader.GetString(m_iCourseOrdinal);
			ecs.AbbreviatedName = reader.GetString(m_iAbbreviatedNameOrdinal);
			ecs.Type = reader.GetString(m_iTypeOrdinal);
			ecs.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
			ecs.Flags = reader.GetInt32(m_iFlagsOrdinal);
			ecs.EmployeeCourseFlags = reader.GetInt32(m_iEmployeeCourseFlagsOrdinal);
			// Expires is the only column read through NullableDate.Read instead of a typed getter.
			// Every other column must be non-null, or its getter throws.
			ecs.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
			ecs.Completed = reader.GetDateTime(m_iCompletedOrdinal);
			ecs.Location = reader.GetString(m_iLocationOrdinal);
			ecs.Comment = reader.GetString(m_iCommentOrdinal);

			ecs.EmployeeCourseID = reader.GetInt32(m_iEmployeeCourseIDOrdinal); 
			ecs.Status = (EmployeeCourseEventStatusEnum) reader.GetInt32(m_iStatusIDOrdinal); 
		}
	}

	public class EmployeeCourseEventFilter
	{
		public NullableInt ItemID = NullableInt.Null;
		public NullableInt EmployeeCourseID = NullableInt.Null;
		public NullableInt EmployeeID = NullableInt.Null;
		public NullableInt CourseID = NullableInt.Null;
		public NullableInt TypeID = NullableInt.Null;
		/// <summary>
		/// The defaults send the widest DateTime range and a status mask of 0x7FFFFFFF, with every
		/// bit set except the sign bit.
		/// </summary>
		public DateTime		CompletedStart = DateTime.MinValue;
		public DateTime		CompletedStop = DateTime.MaxValue;
		public EmployeeCourseEventStatusEnum StatusMask = (EmployeeCourseEventStatusEnum) Int32.MaxValue;
		public TriState		Verified = TriState.Null;

		/// <summary>
		/// Reads rows into an ArrayList and returns them as a typed array. The reader is closed by
		/// the using block, and an empty result gives an empty array.
		/// </summary>
		public EmployeeCourseEventSelect[] List(SqlConnection openConnection)
		{
			ArrayList objectList = new ArrayList();

			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				EmployeeCourseEventSelectOrdinals ordinals = new EmployeeCourseEventSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeCourseEventSelect newItem = new EmployeeCourseEventSelect();
					ordinals.FillObjectFromReader(newItem, reader);

					objectList.Add(newItem);
				}
			}

 			return (EmployeeCourseEventSelect[]) objectList.ToArray(typeof(EmployeeCourseEventSelect));
		}

		public IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCourseEventList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			// StatusMask is sent as its raw integer, so several enum values can be ORed together
			// into one filter.
			parameters.Add("@status_mask", SqlDbType.Int).Value = (int) StatusMask;
			parameters.Add("@item_id", SqlDbType.Int).Value = ItemID.Value;
			parameters.Add("@employee_course_id", SqlDbType.Int).Value = EmployeeCourseID.Value;
			parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID.Value;
			parameters.Add("@course_id", SqlDbType.Int).Value = CourseID.Value;
			parameters.Add("@type_id", SqlDbType.Int).Value = TypeID.Value;
			// Both date bounds are converted to the same integer day form used for @completed_day.
			parameters.Add("@completed_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CompletedStart);
			parameters.Add("@completed_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CompletedStop);
			parameters.Add("@verified", SqlDbType.Bit).Value = Verified.Value;

			return command.ExecuteReader();
		}
	}

	public class EmployeeCourseEvents
	{
		/// <summary>
		/// Returns the first event with this ID, or null when none matches.
		/// </summary>
		public static EmployeeCourseEventSelect Select(SqlConnection openConnection, int itemID)
		{
			EmployeeCourseEventFilter filter = new EmployeeCourseEventFilter();
			filter.ItemID.Value = itemID;
			EmployeeCourseEventSelect[] list = filter.List(openConnection);
			if (list.Length == 0) return null;
			return list[0];
		}

 		public static EmployeeCourseEventSelect[] ListForEmployeeCourse(SqlConnection openConnection, int employeeCourseID)
		{
			EmployeeCourseEventFilter filter = new EmployeeCourseEventFilter();
			filter.EmployeeCourseID.ID = employeeCourseID;
			return filter.List(openConnection);
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeCourseEventDelete", openConnection), itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeCourseEventDelete", transaction), itemID);
		}

		private static void MyDelete(SqlCommand command, int itemID)
		{
			command.Parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();	
		}

		/// <summary>
		/// Passes the status list procedure and the Status and StatusID column names to
		/// ListItems.List.
		/// </summary>
		public static ListItem[] ListStatusItems(SqlConnection openConnection)
		{
			return ListItems.List(openConnection, "Status", "StatusID", "spEmployeeCourseEventStatusList");
		}
	}
}
