using System;

namespace SelriVel
{
	#region public enum AdvancedCriteriaOptionEnum
	///<summary>
	///		Select how the Advanced Select button should behave
	///</summary>
	public enum AdvancedCriteriaOptionEnum
	{
		///<summary>
		///		Show all the settings from the dialog box (i.e. normal)
		///</summary>
		ShowAdvancedOption,

		///<summary>
		///		Force the Advanced criteria into showing
		///</summary>
		///<remarks>
		///		Be careful when using this option that the zalmefenDataCaptures are attached to the correct controls because the internal text boxes are not available to you. The controls you need to attach data captures to can be refered to by the following method calls:
		///		<br />
		///		drpOrgFindOptionForceAdvanced.RecordSelectionControl.cboRecordLocationSelection , drpOrgFindOptionForceAdvanced.DateRangeControl.txtFromDate and drpOrgFindOptionForceAdvanced.DateRangeControl.txtToDate
		///</remarks>
		ForceAdvancedOption,

		///<summary>
		///		Force the Advanced criteria off
		///</summary>
		///<remarks>
		///		The will be made available if the user has the required permissions.
		///</remarks>
		DisableAdvancedOption,
	}
	#endregion

	#region public enum FilterFieldValueControlEnum
	///<summary>
	///		the different types of field value controls supported
	///</summary>
	public enum FilterFieldValueControlEnum
	{
		///<summary>
		///		datatype combo
		///</summary>
		Combo,

		///<summary>
		///		datatype text
		///</summary>
		Text,

		///<summary>
		///		datatype datetime
		///</summary>
		DateTime,

		///<summary>
		///		datatype person
		///</summary>
		Person,

		///<summary>
		///		datatype benefit enrollment
		///</summary>
		BenefitEnrollment,

		///<summary>
		///		datatype numeric: integer
		///</summary>
		Integer,

		///<summary>
		///		datatype numeric: decimal(9,4)
		///</summary>
		Decimal,
	}
	#endregion

	#region public enum OrgFilterOptionEnum
	///<summary>
	///		Available organisation record selections.
	///</summary>
	///<remarks>
	///		This enum can be combined with the "|" symbol.
	///		<code>
	///			drpOrgFindOption
	///				.AddValidFilterOption(OrgFilterOptionEnum.Active | OrgFilterOptionEnum.Departments)
	///				.AddValidFilterOption(OrgFilterOptionEnum.Inactive | OrgFilterOptionEnum.Departments)
	///				.AddValidFilterOption(OrgFilterOptionEnum.All | OrgFilterOptionEnum.Departments)
	///			;
	///		</code>
	///</remarks>
	[System.FlagsAttribute]
	public enum OrgFilterOptionEnum
	{
		///<summary>
		///		select the current values for a given field of the selected record.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Active = 1,

		///<summary>
		///		select the historical values for a given field of the selected record.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Inactive = 2,

		///<summary>
		///		select the active, inactive or historical values for a given field of the selected record.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		All = 4,

		///<summary>
		///		Selected Department.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Departments = 8,

		///<summary>
		///		Selected Division.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Divisions = 16,

		///<summary>
		///		Selected Location.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Locations = 32,

		///<summary>
		///		Selected Manager value.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Managers = 64,

		///<summary>
		///		Selected Shift.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Shifts = 128,

		///<summary>
		///		Selected Employee value.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		Employees = 256,

		///<summary>
		///		All Departments in organisation.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		DepartmentsAll = 1024,

		///<summary>
		///		All Divisions in organisation.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		DivisionsAll = 2048,

		///<summary>
		///		All Locations in organisation.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		LocationsAll = 4096,

		///<summary>
		///		All Managers in organisation.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		ManagersAll = 8192,

		///<summary>
		///		All Shifts in organisation.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		ShiftsAll = 16384,

		///<summary>
		///		All Employees in organisation.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		EmployeesAll = 32768,

		///<summary>
		///		Employment statuses.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		EmploymentStatuses = 65536,

		///<summary>
		///		All employment statuses.
		///</summary>
		///<remarks>
		///		Used with OrgRecordPartSelectControl.FilterRecordPart.
		///</remarks>
		EmploymentStatusesAll = 131072,

		///<summary>
		///		Names the organisation filters use for Divisions, Departments, Locations and Active.
		///</summary>
		Division = Divisions,
		Dept = Departments,
		Area = Locations,
		ActiveEmployeesOnly = Active,
	}
	#endregion

	#region public enum SelectLeaveTypeOptionEnum
	///<summary>
	///		Options for the selection control when displaying an accrued leave summary.
	///</summary>
	///<remarks>
	///		Can be combined with the "|" symbol.
	///		<code>
	///			drpAcc.SetValidRecordSelectionOptions( SelectLeaveTypeOptionEnum.None | SelectLeaveTypeOptionEnum.Advanced | SelectLeaveTypeOptionEnum.Accrued);
	///		</code>
	///</remarks>
	public enum SelectLeaveTypeOptionEnum
	{
		///<summary>
		///		None
		///</summary>
		None = 1,

		///<summary>
		///		Any
		///</summary>
		Any = 2,

		///<summary>
		///		All
		///</summary>
		All = 4,

		///<summary>
		///		Basic
		///</summary>
		Basic = 16,

		///<summary>
		///		Advanced
		///</summary>
		Advanced = 32,

		///<summary>
		///		Exclude on ID
		///</summary>
		ExcludeTypeID = 64,

		///<summary>
		///		Accrued
		///</summary>
		Accrued = 256,

		///<summary>
		///		A type must be chosen: no placeholder entry
		///</summary>
		RequireSelection = 8,

		///<summary>
		///		Points are not asked of the chosen type; all types are listed
		///</summary>
		DontRequirePoints = 128,

		///<summary>
		///		Comp time types only
		///</summary>
		Comp = 512,

		///<summary>
		///		Banked types only
		///</summary>
		BankingOnly = 1024,

		///<summary>
		///		Targets of a personal account limit; all types are listed
		///</summary>
		PersonalAccount = 2048,

		///<summary>
		///		Targets of a self-funding limit; all types are listed
		///</summary>
		SelfFunding = 4096,

		///<summary>
		///		Carryover targets; all types are listed
		///</summary>
		CarryoverShowUsedLeaveAccounts = 8192,

		///<summary>
		///		An entry for all leave
		///</summary>
		LeaveAll = 16384,

		///<summary>
		///		An entry for all tardiness
		///</summary>
		TardinessAll = 32768,

		///<summary>
		///		An entry for all leave and tardiness, the types, then an FMLA entry
		///</summary>
		LeaveAndOptionalFMLA = 65536,

		///<summary>
		///		An entry for all leave, the person's default view
		///</summary>
		IncludePersonDefault = 131072,
	}
	#endregion
}
