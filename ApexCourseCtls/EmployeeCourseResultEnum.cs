namespace ApexCourseCtls
{
	/// <summary>
	/// What frmEmployeeCourse did to the employee's course record.
	/// </summary>
	public enum EmployeeCourseResultEnum
	{
		NoChange = 0,
		InsertedOrUpdated = 1,
		Deleted = 2,
	}
}
