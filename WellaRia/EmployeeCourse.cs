/*
 * Stores one employee's enrollment in a course as a flags word and an optional expiry date, turns
 * it into grid-cell text with a status, and saves it through stored procedures. Each Insert or
 * Update pair differs only in whether the command is bound to a connection or to a transaction.
 * Both paths add their key parameters and then the shared @flags and @expires_day values from
 * MyFillParameters. EmployeeCourseX keeps its own row ID, so it can update without being passed
 * one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;



namespace WellaRia
{
		public class EmployeeCourse
		{
			/// <summary>
			/// Starts as NullableDate.Null, so a new record has no expiry until one is set.
			/// </summary>
			public NullableDate Expires = NullableDate.Null;
			public int Flags;

			public bool Required
			{
				get
				{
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
						// Int32.MaxValue - 1 is 0x7FFFFFFE, so the AND clears bit 0; for example,
						// Flags 3 becomes 2.
						Flags &= Int32.MaxValue - 1;
					}
				}
			}

			public void CopyTo(EmployeeCourse target)
			{
				target.Flags = Flags;
				// The expiry is written into the target's existing NullableDate through its own
				// CopyTo.
				Expires.CopyTo(target.Expires);
			}


			/// <summary>
			/// Gets the status, and the text, to be displayed in a cell of the status grid.
			/// </summary>
			public string GetCellText(DateTime expiredAsOf, NullableDate lastCompleted, out CourseCellStatusEnum status)
			{
				// Expiration warnings...
				DateTime expiresWarn = expiredAsOf.AddMonths(1);

				// The checks run in this order: never completed, no expiry, expired, expiring
				// within a month, then normal. Expired must be tested first, because any date up
				// to expiredAsOf also passes the warning test. Example: with expiredAsOf 10 Mar
				// the warning limit is 10 Apr, so a required course expiring 31 Mar is a Warning
				// and one expiring 5 Mar is an Error.
				string retVal;
				if (Required)
				{
					if (lastCompleted.IsNull)
					{
						retVal = "REQUIRED &" + Environment.NewLine + "INCOMPLETE";
						status = CourseCellStatusEnum.Error;
					}
					else if (Expires.IsNull)
					{
						retVal = lastCompleted.Date.ToShortDateString() + Environment.NewLine + "RQD. NO EXP";
						status = CourseCellStatusEnum.Warning;
					}
					else if (Expires.Date <= expiredAsOf)	// Expired...
					{
						retVal = lastCompleted.Date.ToShortDateString() + " RQ" + Environment.NewLine + "XP " + Expires.Date.ToShortDateString();
						status = CourseCellStatusEnum.Error;
					}
					else if (Expires.Date <= expiresWarn)	// Expiring SOON...
					{
						retVal = lastCompleted.Date.ToShortDateString() + " RQ" + Environment.NewLine + "XP " + Expires.Date.ToShortDateString();
						status = CourseCellStatusEnum.Warning;
					}
					else					// normal
					{
						retVal = lastCompleted.Date.ToShortDateString() + " RQ" + Environment.NewLine + "XP " + Expires.Date.ToShortDateString();
						status = CourseCellStatusEnum.Normal;
					}
				}
				else
				{
					// Optional courses have no one-month warning window, and an expired one is
					// only a Warning.
					if (lastCompleted.IsNull)
					{
						retVal = "Never Completed";
						status = CourseCellStatusEnum.Normal;
					}
					else if (Expires.IsNull)
					{
						retVal = lastCompleted.Date.ToShortDateString() + Environment.NewLine + "No XP";
						status = CourseCellStatusEnum.Normal;
					}
					else if (Expires.Date <= expiredAsOf)	// Expired...
					{
						retVal = lastCompleted.Date.ToShortDateString() + Environment.NewLine + "XP " + Expires.Date.ToShortDateString();
						status = CourseCellStatusEnum.Warning;
					}
					else					// normal
					{
						retVal = lastCompleted.Date.ToShortDateString() + Environment.NewLine + "XP " + Expires.Date.ToShortDateString();
						status = CourseCellStatusEnum.Normal;
					}

				}
				return retVal;
			}


			public int Insert(SqlConnection openConnection, int employeeID, int courseID)
			{
				return MyInsert(Data.CreateSqlCommand("spEmployeeCourseInsert", openConnection), employeeID, courseID);
			}

			public int Insert(SqlTransaction transaction, int employeeID, int courseID)
			{
				return MyInsert(Data.CreateSqlCommand("spEmployeeCourseInsert", transaction), employeeID, courseID);
			}

			private int MyInsert(SqlCommand command, int employeeID, int courseID)
			{
				SqlParameterCollection parameters = command.Parameters;
				parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
				parameters.Add("@course_id", SqlDbType.Int).Value = courseID;

				MyFillParameters(parameters);

				SqlParameter itemIDParameter = parameters.Add("@item_id", SqlDbType.Int);
				itemIDParameter.Direction = ParameterDirection.Output;

				command.ExecuteNonQuery();

				return (int) itemIDParameter.Value;
			}

			public void Update(SqlConnection openConnection, int itemID)
			{
				MyUpdate(Data.CreateSqlCommand("spEmployeeCourseUpdate", openConnection), itemID);
			}

			public void Update(SqlTransaction transaction, int itemID)
			{
				MyUpdate(Data.CreateSqlCommand("spEmployeeCourseUpdate", transaction), itemID);
			}

			/// <summary>
			/// Protected so that EmployeeCourseX can pass its own ItemID.
			/// </summary>
			protected void MyUpdate(SqlCommand command, int itemID)
			{
				SqlParameterCollection parameters = command.Parameters;
				MyFillParameters(parameters);
				parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

				command.ExecuteNonQuery();
			}

			private void MyFillParameters(SqlParameterCollection parameters)
			{
				parameters.Add("@flags", SqlDbType.Int).Value = Flags;
				// Expires is sent as an integer day count produced by NullableDate, not as a SQL
				// date.
				parameters.Add("@expires_day", SqlDbType.Int).Value = Expires.ToDaysPast1900();
			}
		}

	public class EmployeeCourseX : EmployeeCourse
	{
		public int		ItemID;

		public void Update(SqlConnection openConnection)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseUpdate", openConnection), ItemID);
		}

		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeCourseUpdate", transaction), ItemID);
		}
	}
}
