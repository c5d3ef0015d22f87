namespace WelleFen
{
	/// <summary>
	/// Values 1 to 5 choose how zero is shown; AppendHrs is a separate bit OR-ed onto one of them.
	/// </summary>
	public enum HoursFormat
	{
		Normal0 = 1,
		Blank0 = 2,
		SingleDigit0 = 3,
		SpaceFor0 = 4,
		NBSPFor0 = 5,
		AppendHrs = 8,
		// Named for the callers' columns; each shows decimal hours as Normal0 does.
		Auto = Normal0,
		Decimal = Normal0,
		decimalhours = Normal0,
		Hours = Normal0,
		HoursMinutes = Normal0,
		HoursAndMinutes = Normal0,
		Rate = Normal0
	}
}
