namespace ApexCustomFieldCtls
{
	/// <summary>
	/// The field kinds in frmCustomField's type list. The values are consecutive in the list's
	/// order, so a kind's list index is its value minus CheckBoxSingle.
	/// </summary>
	public enum CustomListBoxItem
	{
		CheckBoxSingle = 1,
		CheckBoxGroup,
		Date,
		Decimal,
		Integer,
		RadioButtonGroup,
		SelectboxCustom,
		SelectboxDepartment,
		SelectboxDivision,
		SelectboxEmployee,
		SelectboxLocation,
		TextLong,
		TextShort
	}
}
