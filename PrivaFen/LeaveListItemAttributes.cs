namespace PrivaFen
{
	/// <summary>
	/// Bits of LeaveListItem.Attributes that the department leave list tests, above the bits of
	/// WellaRia.EmployeeAbsenceAttributes and ZaldeZo's leave list bits.
	/// </summary>
	public enum LeaveListItemAttributes
	{
		/// <summary>The entry stands for one date, such as a balance on a snapshot day.</summary>
		SnapshotDate = 262144,
		/// <summary>Leave entered for a temporary absence.</summary>
		TemporaryLeave = 524288
	}
}
