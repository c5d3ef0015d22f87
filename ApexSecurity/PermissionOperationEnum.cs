using System;

namespace ApexSecurity
{
	/// <summary>
	/// What the security window may do with the selected account, as bits, and which kind of
	/// account the add dialog chose.
	/// </summary>
	[Flags]
	public enum PermissionOperationEnum
	{
		Zero = 0,
		EditProperties = 0x0001,
		EditPermissions = 0x0002,
		ChangePermissions = 0x0004,
		DeleteAccount = 0x0008,
		EditMembers = 0x0010,
		EditMembership = 0x0020,
		ChangePassword = 0x0040,
		GrantDatabaseAccess = 0x0080,
		RevokeDatabaseAccess = 0x0100,
		AddRole = 0x0200,
		AddSQLUser = 0x0400,
		AddWindowsAccount = 0x0800
	}
}
