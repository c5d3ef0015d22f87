using System;

namespace WellaRia {
	/// <summary>
	/// There is so far a direct 1:1 mapping between the values of this enumeration and the
	/// [Employee Security Access].[Object LID]s as defined in the Apex Enterprise database.
	/// If any of these guys gets changed, then make the appropriate change in the database.
	/// </summary>
	[Flags]
	public enum PermissionObjectEnum {
		Employees = 827970126,
		Skills = 1481772336,
		ExitChecklist = 319340202,
		Benefits = 1801161562,
		Equipment = 881490269,
		Departments = 306868210,
		Locations = 1980638199,
		Divisions = 898818264,
		Races = 1223063493,
		TrainingCourses = 411864534,
		Tests = 219863850,
		Unions = 50867298,
		Shifts = 78623323,
		JobCategories = 1367064006,
		MaritalStatus = 1514488474,
		Holidays = 1657877073,
		Positions = 155915677,
		ReviewRatings = 1762821342,
		ReviewTypes = 1794821456,
		SuccessorStages = 1341299888,
		I9Status = 986486593,
		Certifications = 162867697,
	}
}
