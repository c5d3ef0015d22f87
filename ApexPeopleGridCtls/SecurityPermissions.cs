using WelleFen;
using WellaRia;

namespace ApexPeopleGridCtls
{
	/// <summary>
	/// The permission bits the people grid tests on a row's section masks.
	/// </summary>
	public sealed class SecurityPermissions
	{
		public const ReadWriteCreateDeleteEnum ReadPermission = ReadWriteCreateDeleteEnum.Read;
		public const ReadWriteCreateDeleteEnum WritePermission = ReadWriteCreateDeleteEnum.Write;

		private SecurityPermissions()
		{
		}
	}

	/// <summary>
	/// The role bits the people grid tests on a row's RoleMask: an employee, or the logged-on
	/// user's own record, whose personal fields apply whatever the other roles.
	/// </summary>
	public sealed class SecurityRoles
	{
		public const PersonRoleEnum Employee = PersonRoleEnum.Employee;
		public const PersonRoleEnum Self = (PersonRoleEnum)64;

		private SecurityRoles()
		{
		}
	}

	/// <summary>
	/// Which buttons the people grid's action cell shows: Hire for a terminated employee, the
	/// other actions (terminate) for a current one, none without organisational rights.
	/// </summary>
	public enum CellButtonsEnum
	{
		None,
		Hire,
		Other
	}
}
