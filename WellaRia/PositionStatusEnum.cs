namespace WellaRia {
	/// <summary>
	/// Enumeration that does not mirror any db one-col-one-row table.
	/// </summary>
	public enum PositionStatusEnum {
		/// <summary>
		/// Powers of two, so a schedule value can combine with a term value, for example FullTime |
		/// Permanent = 0x09.
		/// </summary>
		FullTime = 0x01,
		PartTime = 0x02,
		Internship = 0x04,
		Permanent = 0x08,
		Contract = 0x10,
	}
}
