/*
 * Wraps SQL Server security calls and the application's own permission stored procedures in static
 * helpers. These read the current user's rights as bit masks, list logins, roles and permission
 * rows, and grant, revoke or update access. Most public methods build a command with
 * Data.CreateSqlCommand or a Data.Execute* helper, bind parameters, then either read output
 * parameters or turn a reader into an array. Reader-based lists use nested ordinal classes that
 * look up column positions once per result set and then fill one object per row. Many methods
 * branch on Company.GetServerVersion so that older schemas get fewer parameters or fixed fallback
 * results.
 */
using System;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Data;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Holds only static methods and nested ordinal helpers, with no shared state, so every call
	/// depends only on its arguments and the database it reaches.
	/// </summary>
	public class Permissions {
		/// <summary>
		/// Builds a CommonPermissionEnum flag set for the connected user. On schema version 190 or
		/// later, one stored procedure returns the flags and the employee id through output
		/// parameters. On older schemas the flags are built from separate object, role, batch and
		/// attribute queries. The caller must pass a NullableInt instance because only the newer
		/// path writes into it.
		/// </summary>
		public static CommonPermissionEnum Summarize (SqlConnection openConnection, NullableInt employeeID)
		{
			CommonPermissionEnum summary = CommonPermissionEnum.None;
			// The version is read once and decides both the branch below and the version-209
			// adjustment inside it.
			int serverVersion = Company.GetServerVersion (openConnection);
			if (serverVersion >= 190)
			{
				SqlCommand c = Data.CreateSqlCommand ("spPermissionSummarizeCommon", openConnection);
				SqlParameterCollection ps = c.Parameters;
				SqlParameter spFlags = ps.Add("@flags", SqlDbType.Int);
				spFlags.Direction = ParameterDirection.Output;
				// @employee_id is declared as output only and is sent with no input value; the
				// procedure fills it.
				SqlParameter spEmployeeId = ps.Add("@employee_id", SqlDbType.Int);
				spEmployeeId.Direction = ParameterDirection.Output;
				c.ExecuteNonQuery ();
				// Copies the linked person id into the caller's object; the fallback branch never
				// touches employeeID.
				employeeID.Value = spEmployeeId.Value;
				summary = (CommonPermissionEnum) spFlags.Value;
				// Only for versions 190 through 209 does CanAddEmployee also grant
				// CanEditEmployee. For example, version 200 returning CanAddEmployee gets both
				// flags, while version 210 keeps the procedure's flags unchanged.
				if (serverVersion <= 209 && ((int) summary & (int) CommonPermissionEnum.CanAddEmployee) > 0)
				{
					summary |= CommonPermissionEnum.CanEditEmployee;
				}
			}
			else
			{
				// The object permission is already masked to its create and delete bits (result &
				// 12) by the CD overload.
				CreateDeleteEnum p = GetPermissionOnObjectForCurrentUser (openConnection, PermissionObjectCDEnum.Employees);
				if (((int) p & (int) CreateDeleteEnum.Create) > 0)
				{
					// Create rights add the raw value 0x8002 rather than a named member, so every
					// bit of that value is set together.
					summary |= (CommonPermissionEnum) 0x8002;
				}
				if (((int) p & (int) CreateDeleteEnum.Delete) > 0)
				{
					summary |= CommonPermissionEnum.CanDeleteEmployee;
				}

				// find out whether we have a user-employee link
				NullableInt personID = GetCurrentUserPersonID (openConnection);
				// A null person id means the login has no linked employee. The same null check
				// also gates the approval probes and the subordinate counts below.
				if (!personID.IsNull)
				{
					summary |= CommonPermissionEnum.IdentifiedUser;
				}

				// find out whether SQL Server user is SA
				if (IsCurrentUserSysAdmin (openConnection))
				{
					summary |= CommonPermissionEnum.IsSysAdmin;
				}

				// find out whether SQL Server user is in DB Owner role
				if (IsCurrentUserDBOwner (openConnection))
				{
					// Database owners receive the raw value 1121 here and skip the three
					// batch-based approval probes in the else branch.
					summary |= (CommonPermissionEnum) 1121;
				}
				else
				{
					// not db owner
					if (!personID.IsNull)
					{
						// see if current user can approve expenses
						int batchID;
						// Each approval probe prepares its own batch, removes entries the user
						// lacks Write permission on for one attribute id, and sets the flag if any
						// entry remains. It then deletes the batch, so the next probe starts from
						// a fresh batch.
						batchID = Batches.Prepare (openConnection, TriState.True);
						// The attribute id is passed as a raw number; the other two probes differ
						// only in this id and in the flag they set.
						Batches.DeleteWhereUserLacksPermission (openConnection, batchID, 10011, ReadWriteCreateDeleteEnum.Write);
						if (Batches.CountItems (openConnection, batchID) > 0)
						{
							summary |= CommonPermissionEnum.CanApproveExpenses;
						}
						Batches.Delete (openConnection, batchID);

						// see if current user can approve leave
						batchID = Batches.Prepare (openConnection, TriState.True);
						Batches.DeleteWhereUserLacksPermission (openConnection, batchID, 10013, ReadWriteCreateDeleteEnum.Write);
						if (Batches.CountItems (openConnection, batchID) > 0)
						{
							summary |= CommonPermissionEnum.CanApproveLeave;
						}
						Batches.Delete (openConnection, batchID);

						// see if current user can approve time
						batchID = Batches.Prepare (openConnection, TriState.True);
						Batches.DeleteWhereUserLacksPermission (openConnection, batchID, 262145, ReadWriteCreateDeleteEnum.Write);
						if (Batches.CountItems (openConnection, batchID) > 0)
						{
							summary |= CommonPermissionEnum.CanApproveTime;
						}
						Batches.Delete (openConnection, batchID);
					}
				}
				// Subordinate counting runs for any linked person, whether or not the
				// database-owner branch above was taken.
				if (!personID.IsNull)
				{
					// count subordinates (employee might not be user)
					int directCount;
					int indirectCount;
					int effectiveCount;
					// find out whether current user has direct subordinates
					int batchID = Batches.PrepareSubordinatesForCurrentUser (openConnection, TriState.True, BatchSubordinatesForCurrentUserOptionEnum.ExcludeIndirect);
					directCount = Batches.CountItems (openConnection, batchID);
					Batches.Delete (openConnection, batchID);

					// find out whether current user has indirect subordinates
					batchID = Batches.PrepareSubordinatesForCurrentUser (openConnection, TriState.True, BatchSubordinatesForCurrentUserOptionEnum.Zero);
					indirectCount = Batches.CountItems (openConnection, batchID);
					Batches.Delete (openConnection, batchID);

					// find out whether current user has effective subordinates
					batchID = Batches.PrepareSubordinatesForCurrentUser (openConnection, TriState.True, BatchSubordinatesForCurrentUserOptionEnum.IncludeDelegatedSubordinates);
					effectiveCount = Batches.CountItems (openConnection, batchID);
					Batches.Delete (openConnection, batchID);

					// The flags are nested comparisons. For example, direct 2, indirect 5 and
					// effective 5 set HasDirectSubordinates and HasIndirectSubordinates but not
					// HasEffectiveSubordinates, because 5 is not greater than 5.
					if (directCount > 0)
					{
						summary |= CommonPermissionEnum.HasDirectSubordinates;
					}
					if (indirectCount > directCount)
					{
						summary |= CommonPermissionEnum.HasIndirectSubordinates;
					}
					if (effectiveCount > indirectCount)
					{
						summary |= CommonPermissionEnum.HasEffectiveSubordinates;
					}

					// find out whether current user can add approved leave for self
					WriteCreateDeleteEnum s = GetPermissionOnAttributeForCurrentUser (openConnection, PermissionAttributeWCDEnum.EmployeeLeaveDetailApproved, personID.ID);
					// The user's own person id is the target, so this asks whether they may create
					// approved leave for themselves. The WCD overload has already cleared bit 0
					// with & 30.
					if (((int) s & (int) WriteCreateDeleteEnum.Create) > 0)
					{
						summary |= CommonPermissionEnum.CanAddApprovedLeaveForSelf;
					}

					// find out whether current user has a manager configured
					EmployeeOrg o = Employees.SelectOrg (openConnection, personID.ID);
					// No flag is set either when no org row comes back or when the row has a null
					// ManagerID.
					if (o != null && !o.ManagerID.IsNull)
					{
						summary |= CommonPermissionEnum.HasManager;
					}
				}
			}
			return (summary);
		}

		/// <summary>
		/// IS_MEMBER returns 1, 0 or NULL; the raw scalar, which may be DBNull, is passed unchanged
		/// to the TriState constructor.
		/// </summary>
		public static TriState IsCurrentUserMemberOf (SqlConnection openConnection, string role)
		{
			SqlCommand c = openConnection.CreateCommand ();
			c.CommandType = CommandType.Text;
			c.CommandText = "SELECT IS_MEMBER(@role)";
			c.Parameters.Add ("@role", SqlDbType.NVarChar, 128).Value = role;
			object result = c.ExecuteScalar ();
			return (new TriState (result));
		}

		/// <summary>
		/// Passes the column names "Scope" and "ScopeID" to ListItems.List, which builds one item
		/// per row of the procedure's result.
		/// </summary>
		public static IListItem[] ListScopes (SqlConnection openConnection)
		{
			return (ListItems.List (Data.CreateSqlCommand ("spPermissionListScopes", openConnection), "Scope", "ScopeID"));
		}

		/// <summary>
		/// Casts an Int32 column straight to the enum with no range check, so any integer the
		/// database holds passes through.
		/// </summary>
		private static ReadWriteEnum GetReadWrite (IDataReader reader, int fieldIndex)
		{
			return ((ReadWriteEnum) reader.GetInt32 (fieldIndex));
		}

		/// <summary>
		/// Same direct cast as GetReadWrite but to the four-right enum.
		/// </summary>
		private static ReadWriteCreateDeleteEnum GetRWCDEnum (IDataReader reader, int fieldIndex)
		{
			return ((ReadWriteCreateDeleteEnum) reader.GetInt32 (fieldIndex));
		}

		/// <summary>
		/// Lists permission rows for a uid on stored-procedure objects. The server version is
		/// passed on so the ordinal helper knows whether to expect a Deny Mask column.
		/// </summary>
		public static PermissionRow[] ListPermissions (SqlConnection openConnection, int uid)
		{
			int version = Company.GetServerVersion (openConnection);
			using (IDataReader dr = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListForUIDOnStoredProcs", "@uid", uid))
			{
				return (ListPermissions (dr, version));
			}
		}

		/// <summary>
		/// Lists attribute permission rows for a uid within a scope, sharing the row reader with
		/// the stored-procedure overload.
		/// </summary>
		public static PermissionRow[] ListPermissions (SqlConnection openConnection, int uid, int scopeID)
		{
			int version = Company.GetServerVersion (openConnection);
			using (IDataReader dr = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListOnAttributesForUserScope", "@uid", uid, "@scope_id", scopeID))
			{
				return (ListPermissions (dr, version));
			}
		}

		/// <summary>
		/// Shared loop for both public overloads. Column ordinals are resolved once before the
		/// first Read, and an empty result gives an empty array, not null.
		/// </summary>
		private static PermissionRow[] ListPermissions (IDataReader reader, int version)
		{
			ArrayList o = new ArrayList ();
			PermissionRowOrdinals ordinals = new PermissionRowOrdinals (reader, version);
			while (reader.Read ())
			{
				PermissionRow item = new PermissionRow ();
				ordinals.FillObjectFromReader (item, reader);
				o.Add (item);
			}
			return ((PermissionRow[]) o.ToArray (typeof (PermissionRow)));
		}

		/// <summary>
		/// Returns one PermissionScopeAttributeSelect per row for the given attribute. An error
		/// while reading a column comes back wrapped by the ordinal helper with a progress marker.
		/// </summary>
		public static PermissionScopeAttributeSelect[] ListWindowsGroupsForAttribute (SqlConnection openConnection, int attributeID)
		{
			ArrayList o = new ArrayList ();
			using (IDataReader reader = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListWindowsGroupsForAttribute", "@attribute_id", attributeID))
			{
				PermissionScopeAttributeSelectOrdinals ordinals = new PermissionScopeAttributeSelectOrdinals (reader);
				while (reader.Read ())
				{
					PermissionScopeAttributeSelect item = new PermissionScopeAttributeSelect ();
					ordinals.FillObjectFromReader (item, reader);
					o.Add (item);
				}
			}
			return ((PermissionScopeAttributeSelect[]) o.ToArray (typeof (PermissionScopeAttributeSelect)));
		}

		// roles in current database
		public static SQLUserDB[] ListRoles (SqlConnection openConnection)
		{
			// The MyList* helper closes the reader itself, and the using block disposes it again
			// afterwards.
			using (IDataReader reader = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListRoles"))
			{
				return (MyListSQLUserDBs (reader));
			}
		}

		public static SQLUserDBMember[] ListEnrolledRoles (SqlConnection openConnection, int uid)
		{
			// Same column layout as ListRoleMembers, including IsMember, but from a different
			// procedure.
			using (IDataReader reader = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListEnrolledRoles", "@uid", uid))
			{
				return (MyListSQLUserDBMembers (reader));
			}
		}

		// logins with DB priv in current database
		public static SQLUserDBX[] ListUsersWithDBAccess (SqlConnection openConnection, bool excludeSystemGroups)
		{
			// The bool flag is passed straight through as @exclude_system_groups; any filtering
			// happens inside the procedure.
			using (IDataReader reader = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListUsersWithDBAccess", "@exclude_system_groups", excludeSystemGroups))
			{
				return (MyListSQLUserDBXs (reader));
			}
		}

		// membership in current database
		public static SQLUserDBMember[] ListRoleMembers (SqlConnection openConnection, int uid)
		{
			// Returns database principals with an IsMember column for the given uid.
			using (IDataReader reader = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListRoleMembers", "@uid", uid))
			{
				return (MyListSQLUserDBMembers (reader));
			}
		}

		// logins with no DB priv in current database
		public static SQLUser[] ListUsersWithoutDBAccess (SqlConnection openConnection)
		{
			// Uses the base SQLUser columns only, since these logins have no database uid or name.
			using (IDataReader reader = Data.ExecuteCommandReturnReader (openConnection, "spPermissionListUsersWithoutDBAccess"))
			{
				return (MyListSQLUsers (reader));
			}
		}

		/// <summary>
		/// Fills one SQLUserDBX per row. The finally block closes the reader even when a fill or
		/// Read throws, so a partially read result never stays open.
		/// </summary>
		private static SQLUserDBX[] MyListSQLUserDBXs (IDataReader reader)
		{
			ArrayList o = new ArrayList ();
			try
			{
				SQLUserDBXOrdinals ordinals = new SQLUserDBXOrdinals (reader);
				while (reader.Read ())
				{
					SQLUserDBX item = new SQLUserDBX ();
					ordinals.FillObjectFromReader (item, reader);
					o.Add (item);
				}
			}
			finally
			{
				reader.Close ();
			}
			return ((SQLUserDBX[]) o.ToArray (typeof (SQLUserDBX)));
		}
	
		/// <summary>
		/// The options value is only sent when the procedure exists.
		/// </summary>
		public static IListItem[] ListAttributes (SqlConnection openConnection, ListAttributesOptionEnum options)
		{
			// SP is delivered version 2.20, so earlier schemas need something to work with
			int version = Company.GetServerVersion (openConnection);
			if (version < 220)
			{
				// Schemas before 220 get a fixed one-item list with text "Folder" and value 11,
				// and the options argument is ignored.
				ListItem[] results = new ListItem[] {new ListItem ("Folder", 11)};
				return (results);
			}
			else
			{
				// Here the column names come first and the procedure name third, the reverse of
				// the ListScopes call.
				return (ListItems.List (openConnection, "Attribute", "AttributeID", "spPermissionListAttributes", "@flags", (int) options));
			}
		}

		/// <summary>
		/// Same close-in-finally pattern as MyListSQLUserDBXs, using the SQLUserDB column set.
		/// </summary>
		private static SQLUserDB[] MyListSQLUserDBs (IDataReader reader)
		{
			ArrayList o = new ArrayList ();
			try
			{
				SQLUserDBOrdinals ordinals = new SQLUserDBOrdinals (reader);
				while (reader.Read ())
				{
					SQLUserDB item = new SQLUserDB ();
					ordinals.FillObjectFromReader (item, reader);
					o.Add (item);
				}
			}
			finally
			{
				reader.Close ();
			}
			return ((SQLUserDB[]) o.ToArray (typeof (SQLUserDB)));
		}

		/// <summary>
		/// Same pattern with the base SQLUser columns.
		/// </summary>
		private static SQLUser[] MyListSQLUsers (IDataReader reader)
		{
			ArrayList o = new ArrayList ();
			try
			{
				SQLUserOrdinals ordinals = new SQLUserOrdinals (reader);
				while (reader.Read ())
				{
					SQLUser item = new SQLUser ();
					ordinals.FillObjectFromReader (item, reader);
					o.Add (item);
				}
			}
			finally
			{
				reader.Close ();
			}
			return ((SQLUser[]) o.ToArray (typeof (SQLUser)));
		}

		/// <summary>
		/// Same pattern; the member ordinal helper reads the SQLUserDB columns plus IsMember.
		/// </summary>
		private static SQLUserDBMember[] MyListSQLUserDBMembers (IDataReader reader)
		{
			ArrayList o = new ArrayList ();
			try
			{
				SQLUserDBMemberOrdinals ordinals = new SQLUserDBMemberOrdinals (reader);
				while (reader.Read ())
				{
					SQLUserDBMember item = new SQLUserDBMember ();
					ordinals.FillObjectFromReader (item, reader);
					o.Add (item);
				}
			}
			finally
			{
				reader.Close ();
			}
			return ((SQLUserDBMember[]) o.ToArray (typeof (SQLUserDBMember)));
		}

		/// <summary>
		/// Transaction overload: both the command and the version lookup go through the
		/// transaction, so the update runs inside it.
		/// </summary>
		public static void UpdatePermissionForUserScopeOnAttribute (SqlTransaction transaction, int scopeID, int attributeID, int uid, ReadWriteCreateDeleteEnum permissionMask, ReadWriteCreateDeleteEnum denyMask)
		{
			SqlCommand c = Data.CreateSqlCommand ("spPermissionUpdateForUserScopeOnAttribute", transaction);
			MyUpdatePermissionForUserScopeOnAttribute (c, Company.GetServerVersion (transaction), scopeID, attributeID, uid, permissionMask, denyMask);
		}

		/// <summary>
		/// Connection overload of the same update; it differs from the transaction one only in how
		/// the command and version are obtained.
		/// </summary>
		public static void UpdatePermissionForUserScopeOnAttribute (SqlConnection openConnection, int scopeID, int attributeID, int uid, ReadWriteCreateDeleteEnum permissionMask, ReadWriteCreateDeleteEnum denyMask)
		{
			SqlCommand c = Data.CreateSqlCommand ("spPermissionUpdateForUserScopeOnAttribute", openConnection);
			MyUpdatePermissionForUserScopeOnAttribute (c, Company.GetServerVersion (openConnection), scopeID, attributeID, uid, permissionMask, denyMask);
		}

		private static void MyUpdatePermissionForUserScopeOnAttribute (SqlCommand command, int version, int scopeID, int attributeID, int uid, ReadWriteCreateDeleteEnum permissionMask, ReadWriteCreateDeleteEnum denyMask)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add ("@scope_id", SqlDbType.Int).Value = scopeID;
			ps.Add ("@attribute_id", SqlDbType.Int).Value = attributeID;
			ps.Add ("@uid", SqlDbType.Int).Value = uid;
			ps.Add ("@permission_mask", SqlDbType.Int).Value = (int) permissionMask;
			if (version > 90)
			{
				ps.Add ("@deny_mask", SqlDbType.Int).Value = (int) denyMask;
			}
			command.ExecuteNonQuery ();
		}

		public static void AddSQLUser (SqlConnection openConnection, string user, string password)
		{
			// sp_addlogin creates the server login first, because sp_grantdbaccess below needs an
			// existing login to map into the current database.
			SqlCommand c = Data.CreateSqlCommand ("sp_addlogin", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@loginame", SqlDbType.NVarChar, 128).Value = user;
			ps.Add ("@passwd", SqlDbType.NVarChar, 128).Value = password;
			c.ExecuteNonQuery ();
			// The database user gets the same name as the login.
			GrantDBAccess (openConnection, user);
		}

		public static int GetUIDFromAccount (SqlConnection openConnection, string user)
		{
            SqlCommand c = Data.CreateSqlCommand ("spPermissionGetUID", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@loginame", SqlDbType.NVarChar, 128).Value = user;
			SqlParameter p = ps.Add ("@uid", SqlDbType.Int);
			p.Direction = ParameterDirection.Output;
			c.ExecuteNonQuery ();
			return ((int) p.Value);
		}

		public static void GrantLogin (SqlConnection openConnection, string account)
		{
			// sp_grantlogin admits an existing Windows account to the server; it grants no
			// database access by itself.
			SqlCommand c = Data.CreateSqlCommand ("sp_grantlogin", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@loginame", SqlDbType.NVarChar, 128).Value = account;
			c.ExecuteNonQuery ();
		}

		public static void GrantDBAccess (SqlConnection openConnection, string user)
		{
			// The login and the in-database user name are both set to the same value.
			SqlCommand c = Data.CreateSqlCommand ("sp_grantdbaccess", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@loginame", SqlDbType.NVarChar, 128).Value = user;
			ps.Add ("@name_in_db", SqlDbType.NVarChar, 128).Value = user;
			c.ExecuteNonQuery ();
		}

		public static void RevokeDBAccess (SqlConnection openConnection, string user)
		{
			// Revokes by in-database user name; the server login is left alone.
			SqlCommand c = Data.CreateSqlCommand ("sp_revokedbaccess", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@name_in_db", SqlDbType.NVarChar, 128).Value = user;
			c.ExecuteNonQuery ();
		}

		/// <summary>
		/// name is the database user and nameMaster is the server login, and an empty string skips
		/// that step. Access is revoked before the login is dropped because a login still mapped to
		/// a database user cannot be dropped.
		/// </summary>
		public static void DropSQLUser (SqlConnection openConnection, string name, string nameMaster)
		{
			if (name.Length > 0)
			{
				Data.ExecuteCommand (openConnection, "sp_revokedbaccess", "@name_in_db", name);
			}
			if (nameMaster.Length > 0)
			{
				Data.ExecuteCommand (openConnection, "sp_droplogin", "@loginame", nameMaster);
			}
		}

		/// <summary>
		/// Same order as DropSQLUser, but sp_revokelogin removes a Windows login instead of
		/// dropping a SQL login.
		/// </summary>
		public static void DropWindowsAccount (SqlConnection openConnection, string name, string nameMaster)
		{
			if (name.Length > 0)
			{
				Data.ExecuteCommand (openConnection, "sp_revokedbaccess", "@name_in_db", name);
			}
			if (nameMaster.Length > 0)
			{
				Data.ExecuteCommand (openConnection, "sp_revokelogin", "@loginame", nameMaster);
			}
		}

		public static void DropSQLRole (SqlConnection openConnection, string role)
		{
			// Drops a database role by name with sp_droprole.
			SqlCommand c = Data.CreateSqlCommand ("sp_droprole", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@rolename", SqlDbType.NVarChar, 128).Value = role;
			c.ExecuteNonQuery ();
		}

		public static void AddSQLRole (SqlConnection openConnection, string role)
		{
			// Creates a database role by name with sp_addrole.
			SqlCommand c = Data.CreateSqlCommand ("sp_addrole", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@rolename", SqlDbType.NVarChar, 128).Value = role;
			c.ExecuteNonQuery ();
		}

		public static byte[] GetSIDforWindowsAccount (SqlConnection openConnection, string account)
		{
			// A null or empty account returns null without querying the server.
			if (account == null || account == "")
			{
				return (null);
			}
			SqlCommand c = new SqlCommand ("SELECT SUSER_SID(@a)", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@a", SqlDbType.NVarChar, 128).Value = 	account;
			object value = c.ExecuteScalar ();
			// SUSER_SID gives NULL for an unknown account, which comes back as DBNull and is
			// returned as null; any other value is cast to a byte array.
			if (DBNull.Value.Equals (value))
			{
				return (null);
			}
			return ((byte[]) value);
		}

		public static byte[] GetSIDforWindowsAccount (SqlTransaction transaction, string account)
		{
			if (account == null || account == "")
			{
				return (null);
			}
			// Same lookup as the connection overload, but the command is enlisted in the given
			// transaction so it can run while that transaction is open.
			SqlCommand c = new SqlCommand ("SELECT SUSER_SID(@a)", transaction.Connection, transaction);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@a", SqlDbType.NVarChar, 128).Value = account;
			object value = c.ExecuteScalar ();
			if (DBNull.Value.Equals (value))
			{
				return (null);
			}
			return ((byte[]) value);
		}

        // Add SQL role member (new)
		public static void AddRoleMember (SqlConnection openConnection, int roleUid, string member)
		{
			// Role given by uid, member given by name.
			Data.ExecuteCommand (openConnection, "spPermissionAddRoleMember", "@role_uid", roleUid, "@member", member);
		}

		/// <summary>
		/// Both role and member given by uid, through a separate procedure.
		/// </summary>
		public static void AddRoleMember (SqlConnection openConnection, int roleUid, int memberUid)
		{
			Data.ExecuteCommand (openConnection, "spPermissionAddRoleMember2", "@role_uid", roleUid, "@member_uid", memberUid);
		}

        // Add SQL role member (old)
		public static void AddRoleMember (SqlConnection openConnection, string role, string member)
		{
			// Both role and member given by name through the system procedure sp_addrolemember.
			Data.ExecuteCommand (openConnection, "sp_addrolemember", "@rolename", role, "@membername", member);
		}

        // Drop SQL role member (new)
		public static void DropRoleMember (SqlConnection openConnection, int roleUid, string member)
		{
			// Mirrors the uid-and-name AddRoleMember overload.
			Data.ExecuteCommand (openConnection, "spPermissionDropRoleMember", "@role_uid", roleUid, "@member", member);
		}

		public static void DropRoleMember (SqlConnection openConnection, int roleUid, int memberUid)
		{
			// Mirrors the uid-and-uid AddRoleMember overload.
			Data.ExecuteCommand (openConnection, "spPermissionDropRoleMember2", "@role_uid", roleUid, "@member_uid", memberUid);
		}

        // Drop SQL role member (old)
		public static void DropRoleMember (SqlConnection openConnection, string role, string member)
		{
			// Mirrors the name-based AddRoleMember overload, using sp_droprolemember.
			Data.ExecuteCommand (openConnection, "sp_droprolemember", "@rolename", role, "@membername", member);
		}

		public static bool DoesDBOwnerContainUsers (SqlConnection openConnection)
		{
			// Reads the output parameter @insecure as the boolean result.
			return (Data.ExecuteCommandReturnBool (openConnection, "spPermissionDoesDBOwnerContainUsers", "@insecure"));
		}

		public static void DropUsersFromDBOwner (SqlConnection openConnection)
		{
			// Runs the removal procedure with no parameters; what it removes is decided inside the
			// procedure.
			Data.ExecuteCommand (openConnection, "spPermissionRemoveUsersFromDBOwner");
		}

		public static void SetPermissionsOnObjectForUser (SqlConnection openConnection, int objectID, int uid, ReadWriteCreateDeleteEnum permissionMask, ReadWriteCreateDeleteEnum denyMask)
		{
			// Connection overload; the version decides whether the deny mask is sent.
			SqlCommand c = Data.CreateSqlCommand ("spPermissionUpdateObjectStoredProcsForUID", openConnection);
			MySetPermissionsOnObjectForUser (c, Company.GetServerVersion (openConnection), objectID, uid, permissionMask, denyMask);
		}

		public static void SetPermissionsOnObjectForUser (SqlTransaction transaction, int objectID, int uid, ReadWriteCreateDeleteEnum permissionMask, ReadWriteCreateDeleteEnum denyMask)
		{
			// Transaction overload of the same update; both the command and the version lookup use
			// the transaction.
			SqlCommand c = Data.CreateSqlCommand ("spPermissionUpdateObjectStoredProcsForUID", transaction);
			MySetPermissionsOnObjectForUser (c, Company.GetServerVersion (transaction), objectID, uid, permissionMask, denyMask);
		}

		// provides a way to determine whether the logged in user is a SA
		public static bool IsCurrentUserSysAdmin (SqlConnection openConnection)
		{
			// IS_SRVROLEMEMBER returns 1, 0 or NULL. NULL arrives as DBNull, whose string form is
			// empty, so only "1" gives true.
			SqlCommand c = openConnection.CreateCommand ();
			c.CommandText = "SELECT IS_SRVROLEMEMBER('sysadmin')";
			return (c.ExecuteScalar ().ToString () == "1");
		}

		// provides a way to determine whether the logged in user is a DB owner
		public static bool IsCurrentUserDBOwner (SqlConnection openConnection)
		{
			// Same text comparison as the sysadmin check, using IS_MEMBER on the current database.
			SqlCommand c = openConnection.CreateCommand ();
			c.CommandText = "SELECT IS_MEMBER('db_owner')";
			return (c.ExecuteScalar ().ToString () == "1");
		}

		// returns true if the user can select from server-defined data dictionary
		// this usually requires special permission assignments on SQL 2000 / server level
		// as the dictionary is defined on a per-database basis on SQL 2005 and is always
		// accessible but tables themselves are hidden to those without special access
		// so it's not even necessary to do the conversion
		public static bool CanCurrentUserSelect2005CompatibilityViews (SqlConnection openConnection)
		{
			// Both catalog reads must succeed. Any exception, from either statement, gives false;
			// ExecuteNonQuery is used only to see whether the SELECT is allowed.
			try
			{
				SqlCommand c = openConnection.CreateCommand ();
				c.CommandText = "SELECT TOP 1 * FROM syscolumns";
				c.ExecuteNonQuery ();
				c.CommandText = "SELECT TOP 1 * FROM sysusers";
				c.ExecuteNonQuery ();
			}
			catch
			{
				return (false);
			}
			return (true);
		}

		// returns true when database is SQL 2000 or false when 2005 or later
		public static bool IsSQLServer2000 (SqlConnection openConnection)
		{
			SqlCommand c = openConnection.CreateCommand ();
			c.CommandText = "SELECT SERVERPROPERTY('productversion')";
			object result = c.ExecuteScalar ();
			// The product version comes back as text, such as "8.00.2039" or "10.50.1600.1".
			string productVersion = result.ToString ();
			int dot = productVersion.IndexOf ('.');
			int major;
			// The text before the first dot is parsed as the major version. For example,
			// "8.00.2039" gives 8 and true, while "10.50.1600.1" gives 10 and false.
			if (int.TryParse (dot > 0 ? productVersion.Substring (0, dot) : productVersion, out major))
			{
				return (major < 9);
			}
			// If the leading part does not parse as an integer, only its first character is
			// compared with "9".
			return (String.Compare (productVersion.Substring (0, 1), "9") < 0);
		}

		public static void GrantSelectOn2005CompatibilityViews (SqlConnection openConnection)
		{
			// The database name is saved because GRANT VIEW ANY DEFINITION is a server-level grant
			// issued from master.
			string initialDB = openConnection.Database;
			openConnection.ChangeDatabase ("master");
			try
			{
				SqlCommand c = openConnection.CreateCommand ();
				c.CommandText = "GRANT VIEW ANY DEFINITION TO public";
				c.ExecuteNonQuery ();
			}
			finally
			{
				// Switches back in finally so the caller's connection returns to its original
				// database even when the grant fails.
				openConnection.ChangeDatabase (initialDB);
			}
		}

		public static void ChangeSQLUserPassword (SqlConnection openConnection, string user, string password)
		{
			// Sets a named login's password without giving the old one.
			Data.ExecuteCommand (openConnection, "sp_password", "@loginame", user, "@new", password);
		}

		public static void ChangeSQLUserPassword2 (SqlConnection openConnection, string old, string password)
		{
			// Sends no @loginame, so sp_password applies to the current login and checks the old
			// password.
			Data.ExecuteCommand (openConnection, "sp_password", "@old", old, "@new", password);
		}

		private static void MySetPermissionsOnObjectForUser (SqlCommand command, int version, int objectID, int uid, ReadWriteCreateDeleteEnum permissionMask, ReadWriteCreateDeleteEnum denyMask)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add ("@object_id", SqlDbType.Int).Value = objectID;
			ps.Add ("@uid", SqlDbType.Int).Value = uid;
			ps.Add ("@permission_mask", SqlDbType.Int).Value = (int) permissionMask;
			if (version > 90)
			{
				ps.Add ("@deny_mask", SqlDbType.Int).Value = (int) denyMask;
			}
			command.ExecuteNonQuery ();
		}

		/// <summary>
		/// The comment comes back as an NVarChar(4000) output parameter; a NULL value would make
		/// the string cast throw.
		/// </summary>
		public static string GetUserComment (SqlConnection openConnection, int uid)
		{
			SqlCommand c = Data.CreateSqlCommand ("spPermissionGetUserComment", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@uid", SqlDbType.Int).Value = uid;
			SqlParameter p = ps.Add ("@permissions", SqlDbType.NVarChar, 4000);
			p.Direction = ParameterDirection.Output;
			c.ExecuteNonQuery ();
			return ((string) p.Value);
		}

		public static void UpdateUserComment (SqlConnection openConnection, int uid, string permissionsComment)
		{
			// Connection overload; writes the permissions comment for a uid.
			SqlCommand c = Data.CreateSqlCommand ("spPermissionUpdateUserComment", openConnection);
			MyUpdateUserComment (c, uid, permissionsComment);
		}

		public static void UpdateUserComment (SqlTransaction transaction, int uid, string permissionsComment)
		{
			// Transaction overload; the command joins the caller's transaction.
			SqlCommand c = Data.CreateSqlCommand ("spPermissionUpdateUserComment", transaction);
			MyUpdateUserComment (c, uid, permissionsComment);
		}

		private static void MyUpdateUserComment (SqlCommand command, int uid, string permissionsComment)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add ("@uid", SqlDbType.Int).Value = uid;
			// The text is bound as NVarChar with size 4000.
			ps.Add ("@permissions", SqlDbType.NVarChar, 4000).Value = permissionsComment;
			command.ExecuteNonQuery ();
		}

		public static NullableInt GetCurrentUserPersonID (SqlConnection openConnection)
		{
			// Reads the @person_id output as a NullableInt; null means the current login has no
			// linked person.
			return (Data.ExecuteCommandReturnNullableInt (openConnection, "spPermissionGetCurrentUserPersonID", "@person_id"));
		}

		public static ReadWriteCreateDeleteEnum GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, PermissionAttributeRWCDEnum attribute, int personID)
		{
			// Keeps the low five bits (& 31); for example a raw 35 becomes 3.
			int result = GetPermissionOnAttributeForCurrentUser (openConnection, (int) attribute, personID);
			return ((ReadWriteCreateDeleteEnum) (result & 31));
		}

		public static WriteCreateDeleteEnum GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, PermissionAttributeWCDEnum attribute, int personID)
		{
			int result;
			int index;

			int version = Company.GetServerVersion (openConnection);
			// On schemas before 116 the approved-leave attribute is queried under the fixed id
			// 10001 instead of its enum value.
			if (version < 116 && attribute == PermissionAttributeWCDEnum.EmployeeLeaveDetailApproved)
			{
				index = 10001;
			}
			else
			{
				index = (int) attribute;
			}
			result = GetPermissionOnAttributeForCurrentUser (openConnection, index, personID);
			// & 30 keeps bits 1 to 4 and clears bit 0; for example a raw 31 becomes 30.
			return ((WriteCreateDeleteEnum) (result & 30));
		}

		public static ReadWriteEnum GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, PermissionAttributeRWEnum attribute, int personID)
		{
			int result = GetPermissionOnAttributeForCurrentUser (openConnection, (int) attribute, personID);
			// Keeps only the two lowest bits; for example a raw 7 becomes 3.
			return ((ReadWriteEnum) (result & 3));
		}

		public static bool GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, PermissionAttributeREnum attribute, int personID)
		{
			int result = GetPermissionOnAttributeForCurrentUser (openConnection, (int) attribute, personID);
			// Any non-zero result, including bits above the read bits, counts as granted.
			return (result != 0);
		}

		public static bool GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, PermissionAttributeWEnum attribute, int personID)
		{
			int result = GetPermissionOnAttributeForCurrentUser (openConnection, (int) attribute, personID);
			// True when any bit of ReadWriteEnum.Write is set in the raw result.
			return ((result & (int) ReadWriteEnum.Write) != 0);
		}

		public static bool GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, PermissionAttributeDEnum attribute, int personID)
		{
			int result = GetPermissionOnAttributeForCurrentUser (openConnection, (int) attribute, personID);
			// Only a positive result counts, so zero and negative values give false.
			return (result > 0);
		}

		public static ReadWriteCreateDeleteEnum GetPermissionOnObjectForCurrentUser (SqlConnection openConnection, PermissionObjectRWCDEnum objectID)
		{
			int result = GetPermissionOnObjectForCurrentUser (openConnection, (int) objectID);
			// Keeps the low four bits.
			return ((ReadWriteCreateDeleteEnum) (result & 15));
		}

		public static ReadWriteEnum GetPermissionOnObjectForCurrentUser (SqlConnection openConnection, PermissionObjectRWEnum objectID)
		{
			int result = GetPermissionOnObjectForCurrentUser (openConnection, (int) objectID);
			// Uses the same & 15 mask as the RWCD overload, only typed as ReadWriteEnum.
			return ((ReadWriteEnum) (result & 15));
		}

		public static WriteCreateDeleteEnum GetPermissionOnObjectForCurrentUser (SqlConnection openConnection, PermissionObjectWCDEnum objectID)
		{
			int result = GetPermissionOnObjectForCurrentUser (openConnection, (int) objectID);
			// & 14 clears bit 0 and keeps bits 1 to 3.
			return ((WriteCreateDeleteEnum) (result & 14));
		}

		public static CreateDeleteEnum GetPermissionOnObjectForCurrentUser (SqlConnection openConnection, PermissionObjectCDEnum objectID)
		{
			int result = GetPermissionOnObjectForCurrentUser (openConnection, (int) objectID);
			// & 12 keeps only bits 2 and 3.
			return ((CreateDeleteEnum) (result & 12));
		}

		public static CreateDeleteEnum GetPermissionOnObjectForCurrentUser (SqlTransaction transaction, PermissionObjectCDEnum objectID)
		{
			int result = GetPermissionOnObjectForCurrentUser (transaction, (int) objectID);
			// Same mask as the connection overload, but the query runs inside the transaction.
			return ((CreateDeleteEnum) (result & 12));
		}

		public static bool GetPermissionOnObjectForCurrentUser (SqlConnection openConnection, PermissionObjectREnum objectID)
		{
			int result = GetPermissionOnObjectForCurrentUser (openConnection, (int) objectID);
			// Every bit of Read must be present, not just one of them.
			return ((result & (int) ReadWriteEnum.Read) == (int) ReadWriteEnum.Read);
		}

		public static int GetPermissionOnObjectForCurrentUser (SqlConnection openConnection, int objectID)
		{
			// Untyped entry point: every typed object overload calls this one (or its transaction
			// twin) and then masks the raw value.
			SqlCommand c = Data.CreateSqlCommand ("spPermissionGetOnObjectForCurrentUser", openConnection);
			return (MyGetPermissionOnObjectForCurrentUser (c, objectID));
		}

		public static int GetPermissionOnObjectForCurrentUser (SqlTransaction transaction, int objectID)
		{
			SqlCommand c = Data.CreateSqlCommand ("spPermissionGetOnObjectForCurrentUser", transaction);
			return (MyGetPermissionOnObjectForCurrentUser (c, objectID));
		}

		private static int MyGetPermissionOnObjectForCurrentUser (SqlCommand c, int objectID)
		{
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@object_id", SqlDbType.Int).Value = objectID;
			SqlParameter p = ps.Add ("@permission_mask", SqlDbType.Int);
			p.Direction = ParameterDirection.Output;
			c.ExecuteNonQuery ();
			return ((int) p.Value);
		}

		/// <summary>
		/// Untyped attribute check that every typed attribute overload calls. It asks for the
		/// current user's permission on one attribute of a specific person and returns the raw
		/// integer.
		/// </summary>
		public static int GetPermissionOnAttributeForCurrentUser (SqlConnection openConnection, int attribute, int personID)
		{
			SqlCommand c = Data.CreateSqlCommand ("spPermissionGetOnPersonForCurrentUser", openConnection);
			SqlParameterCollection ps = c.Parameters;
			ps.Add ("@person_id", SqlDbType.Int).Value = personID;
			ps.Add ("@attribute_id", SqlDbType.Int).Value = attribute;
			SqlParameter p = ps.Add ("@permission", SqlDbType.Int);
			p.Direction = ParameterDirection.Output;
			c.ExecuteNonQuery ();
			return ((int) p.Value);
		}

		// ------------------------------------------------------------------
		// PermissionRowOrdinals - saved ordinals for
		// PermissionRow items for repeated FillObjectFromReader calls
		// ------------------------------------------------------------------
		public class PermissionRowOrdinals
		{
			// ----------------------------------------------------------
			// member variables
			// ----------------------------------------------------------
			// cached ordinals
			private int m_iObjectIDOrdinal;
			private int m_iObjectOrdinal;
			private int m_iPermissionMaskOrdinal;
			private int m_iPermissionPossibleMaskOrdinal;

			/// <summary>
			/// -1 marks that the Deny Mask column was not looked up; FillObjectFromReader checks
			/// for it.
			/// </summary>
			private int m_iDenyMaskOrdinal = -1;

			// ----------------------------------------------------------
			// PermissionRowOrdinals.PermissionRowOrdinals
			// ----------------------------------------------------------
			public PermissionRowOrdinals (IDataReader reader, int version)
			{
				// GetOrdinal fails if a named column is missing, so a result set without these
				// columns fails here, before any row is read.
				m_iObjectIDOrdinal = reader.GetOrdinal ("ObjectID");
				m_iObjectOrdinal = reader.GetOrdinal ("Object");
				m_iPermissionMaskOrdinal = reader.GetOrdinal ("Permission Mask");
				m_iPermissionPossibleMaskOrdinal = reader.GetOrdinal ("Permission Possible Mask");

				// Only on version above 90 is a Deny Mask column expected, matching the update
				// methods' rule for @deny_mask.
				if (version > 90)
				{
					m_iDenyMaskOrdinal = reader.GetOrdinal ("Deny Mask");
				}
			}

			// ----------------------------------------------------------
			// PermissionRowOrdinals.FillObjectFromReader
			// ----------------------------------------------------------
			public void FillObjectFromReader (PermissionRow item, IDataReader reader)
			{
				// Reads every column through the cached ordinals, so each row costs no name
				// lookups.
				item.ObjectID = reader.GetInt32 (m_iObjectIDOrdinal);
				item.ObjectName = reader.GetString (m_iObjectOrdinal);
				item.AllowMask = (ReadWriteCreateDeleteEnum) reader.GetInt32 (m_iPermissionMaskOrdinal);
				item.PermissionPossibleMask = (ReadWriteCreateDeleteEnum) reader.GetInt32 (m_iPermissionPossibleMaskOrdinal);

				// When the deny column was not looked up, DenyMask is left as it was on the new
				// PermissionRow.
				if (m_iDenyMaskOrdinal > -1)
				{
					item.DenyMask = (ReadWriteCreateDeleteEnum) reader.GetInt32 (m_iDenyMaskOrdinal);
				}
			}
		}

		/// <summary>
		/// Caches column positions for PermissionScopeAttributeSelect rows and wraps read errors
		/// with a progress marker.
		/// </summary>
		private class PermissionScopeAttributeSelectOrdinals
		{
			// ----------------------------------------------------------
			// member variables
			// ----------------------------------------------------------
			// cached ordinals
			private int m_iUIDOrdinal;
			private int m_iPermissionMaskOrdinal;
			private int m_iDenyMaskOrdinal;
			private int m_iScopeIDOrdinal;
			private int m_iUIDNameOrdinal;
			private int m_iAttributeIDOrdinal;

			// ----------------------------------------------------------
			// PermissionScopeAttributeSelectOrdinals.PermissionScopeAttributeSelectOrdinals
			// ----------------------------------------------------------
			public PermissionScopeAttributeSelectOrdinals (IDataReader reader)
			{
				// Looks up all six column positions once, in the constructor, so a missing column
				// fails before the first row.
				m_iUIDOrdinal = reader.GetOrdinal ("UID");
				m_iPermissionMaskOrdinal = reader.GetOrdinal ("Permission Mask");
				m_iDenyMaskOrdinal = reader.GetOrdinal ("Deny Mask");
				m_iScopeIDOrdinal = reader.GetOrdinal ("ScopeID");
				m_iUIDNameOrdinal = reader.GetOrdinal ("Name");
				m_iAttributeIDOrdinal = reader.GetOrdinal ("AttributeID");
			}

			// ----------------------------------------------------------
			// PermissionScopeAttributeSelectOrdinals.FillObjectFromReader
			// ----------------------------------------------------------
			public void FillObjectFromReader (PermissionScopeAttributeSelect p, IDataReader r)
			{
				// lineNumber records how far filling got, so the wrapped exception shows which
				// field failed.
				int lineNumber = 1;
				try
				{
					// UID is read as a 16-bit integer, so the column must be a smallint for
					// GetInt16 to succeed.
					p.UID = r.GetInt16 (m_iUIDOrdinal);
					lineNumber = 3;
					p.AttributeID = r.GetInt32 (m_iAttributeIDOrdinal);
					lineNumber = 4;
					p.DenyMask = r.GetInt32 (m_iDenyMaskOrdinal);
					lineNumber = 5;
					p.PermissionMask = r.GetInt32 (m_iPermissionMaskOrdinal);
					lineNumber = 6;
					p.ScopeID = r.GetInt32 (m_iScopeIDOrdinal);
					lineNumber = 7;
					p.UIDName = r.GetString (m_iUIDNameOrdinal);
				}
				catch (Exception ex)
				{
					// The original exception is kept as InnerException.
					throw (new ApplicationException ("Error on line " + lineNumber, ex));
				}
			}
		}

		/// <summary>
		/// Base ordinal helper for login-level columns, extended by the database-user helpers
		/// below.
		/// </summary>
		private class SQLUserOrdinals
		{
			// ----------------------------------------------------------
			// member variables
			// ----------------------------------------------------------
			// cached ordinals
			private int m_iNameMasterOrdinal;
			private int m_iIsSQLUserOrdinal;
			private int m_iIsNTGroupOrdinal;
			private int m_iIsNTUserOrdinal;
			private int m_iIsSAOrdinal;

			// ----------------------------------------------------------
			// SQLUserOrdinals.SQLUserOrdinals
			// ----------------------------------------------------------
			public SQLUserOrdinals (IDataReader reader)
			{
				// Five columns are required; the derived helpers add their own after this
				// constructor runs.
				m_iNameMasterOrdinal = reader.GetOrdinal ("Master Name");
				m_iIsSQLUserOrdinal = reader.GetOrdinal ("IsSQLUser");
				m_iIsNTGroupOrdinal = reader.GetOrdinal ("IsNTGroup");
				m_iIsNTUserOrdinal = reader.GetOrdinal ("IsNTUser");
				m_iIsSAOrdinal = reader.GetOrdinal ("IsSA");
			}

			// ----------------------------------------------------------
			// SQLUserOrdinals.FillObjectFromReader
			// ----------------------------------------------------------
			public void FillObjectFromReader (SQLUser account, IDataReader reader)
			{
				account.NameMaster = reader.GetString (m_iNameMasterOrdinal);
				account.IsNTGroup = reader.GetBoolean (m_iIsNTGroupOrdinal);
				account.IsNTUser = reader.GetBoolean (m_iIsNTUserOrdinal);
				account.IsSQLUser = reader.GetBoolean (m_iIsSQLUserOrdinal);
				account.IsSA = reader.GetBoolean (m_iIsSAOrdinal);
				// IsGuest is set here by master name; SQLUserDBOrdinals overwrites it by uid.
				account.IsGuest = (account.NameMaster == "guest");
			}
		}

		/// <summary>
		/// Adds database uid, name and role flag to the login columns. Its FillObjectFromReader is
		/// an overload taking SQLUserDB, not an override.
		/// </summary>
		private class SQLUserDBOrdinals : SQLUserOrdinals
		{
			// ----------------------------------------------------------
			// member variables
			// ----------------------------------------------------------
			// cached ordinals
			private int m_iUIDOrdinal;
			private int m_iNameOrdinal;
			private int m_iIsSQLRoleOrdinal;

			// ----------------------------------------------------------
			// SQLUserDBOrdinals.SQLUserDBOrdinals
			// ----------------------------------------------------------
			public SQLUserDBOrdinals (IDataReader reader) : base (reader)
			{
				m_iUIDOrdinal = reader.GetOrdinal ("UID");
				m_iNameOrdinal = reader.GetOrdinal ("Name");
				m_iIsSQLRoleOrdinal = reader.GetOrdinal ("IsSQLRole");
			}

			// ----------------------------------------------------------
			// SQLUserDBOrdinals.FillObjectFromReader
			// ----------------------------------------------------------
			public void FillObjectFromReader (SQLUserDB user, IDataReader reader)
			{
				// The base fill runs first so the login fields are set before the database fields.
				base.FillObjectFromReader (user, reader);
				user.UID = reader.GetInt32 (m_iUIDOrdinal);
				user.Name = reader.GetString (m_iNameOrdinal);
				user.IsSQLRole = reader.GetBoolean (m_iIsSQLRoleOrdinal);
				// Replaces the name-based IsGuest from the base fill; the code treats uid 2 as
				// guest, 0 as public and 16384 as the database owner.
				user.IsGuest = (user.UID == 2);
				user.IsPublic = (user.UID == 0);
				user.IsDBOwner = (user.UID == 16384);
			}
		}

		/// <summary>
		/// Adds the IsMember column to the database-user columns for role membership lists.
		/// </summary>
		private class SQLUserDBMemberOrdinals : SQLUserDBOrdinals
		{
			// ----------------------------------------------------------
			// member variables
			// ----------------------------------------------------------
			// cached ordinals
			private int m_iIsMemberOrdinal;

			// ----------------------------------------------------------
			// SQLUserDBMemberOrdinals.SQLUserDBMemberOrdinals
			// ----------------------------------------------------------
			public SQLUserDBMemberOrdinals (IDataReader reader) : base (reader)
			{
				// The base constructors have already looked up the other columns.
				m_iIsMemberOrdinal = reader.GetOrdinal ("IsMember");
			}

			// ----------------------------------------------------------
			// SQLUserDBMemberOrdinals.FillObjectFromReader
			// ----------------------------------------------------------
			public void FillObjectFromReader (SQLUserDBMember user, IDataReader reader)
			{
				// Fills all database-user fields, then IsMember.
				base.FillObjectFromReader (user, reader);
				user.IsMember = reader.GetBoolean (m_iIsMemberOrdinal);
			}
		}

		/// <summary>
		/// Adds two text columns, Permissions and Members, to the database-user columns.
		/// </summary>
		private class SQLUserDBXOrdinals : SQLUserDBOrdinals
		{
			// ----------------------------------------------------------
			// member variables
			// ----------------------------------------------------------
			// cached ordinals
			private int m_iPermissionsOrdinal;
			private int m_iMembersOrdinal;

			// ----------------------------------------------------------
			// SQLUserDBXOrdinals.SQLUserDBXOrdinals
			// ----------------------------------------------------------
			public SQLUserDBXOrdinals (IDataReader reader) : base (reader)
			{
				m_iPermissionsOrdinal = reader.GetOrdinal ("Permissions");
				m_iMembersOrdinal = reader.GetOrdinal ("Members");
			}

			// ----------------------------------------------------------
			// SQLUserDBXOrdinals.FillObjectFromReader
			// ----------------------------------------------------------
			public void FillObjectFromReader (SQLUserDBX user, IDataReader reader)
			{
				// The base fill runs first. Both added columns are read with GetString, so a NULL
				// in either would throw.
				base.FillObjectFromReader (user, reader);
				user.Permissions = reader.GetString (m_iPermissionsOrdinal);
				user.Members = reader.GetString (m_iMembersOrdinal);
			}
		}
	}
}
