/*
 * Cell value for one employee and course in the course matrix, pairing the two IDs with the last
 * completion date and a record ID that stays null when no record exists.
 */
using System;
using WelleFen;
using WellaRia;

namespace ApexCourseCtls
{
	internal class EmployeeCourse2 : EmployeeCourse
	{
		public int		UID;
		public int		EmployeeID;
		public int		CourseID;
		public NullableDate		LastCompleted = NullableDate.Null;
		public NullableInt		ItemID = NullableInt.Null;

		public EmployeeCourse2()
		{
		}
		
		public EmployeeCourse2(EmployeeCourseSelect original)
		{
			original.CopyTo(this);
			original.LastCompleted.CopyTo(this.LastCompleted);
			this.ItemID.ID = original.ItemID;
			this.EmployeeID = original.EmployeeID;
			this.CourseID = original.CourseID;
			Random r = new Random();
			// UID is drawn at random from 0 up to int.MaxValue - 1.
			UID = r.Next(int.MaxValue);
		}

		public EmployeeCourse2(int employeeID, int courseID)
		{
			this.EmployeeID = employeeID;
			this.CourseID = courseID;
			Random r = new Random();
			UID = r.Next(int.MaxValue);
		}

		public string GetCellText(DateTime expiredAsOf, out CourseCellStatusEnum status)
		{
			return GetCellText(expiredAsOf, LastCompleted, out status);
		}
	}
}
