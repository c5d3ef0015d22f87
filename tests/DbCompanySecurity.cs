/*
 * Checks the security and backup features through the program's own Permissions and
 * TALLETRAUtilities classes, against a live test database opened by TestDatabase. Each test makes
 * its changes, asserts on what the same classes read back, and undoes the changes in a finally
 * block so that later tests start from the same state. The permission test checks allow and deny
 * masks on two objects and the db owner membership check. The backup test checks that a real
 * backup file holds the data and that a refused path yields the program's folder message.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Company > Security and Company > Backup through the program's own security and utility
    // classes, against the SQL Server stand-in and db/.
    public class DbCompanySecurity
    {
        /// <summary>
        /// Role IDs in the form Permissions takes them: PublicRole is the principal given the
        /// permissions and added as a member, and DBOwnerRole is the role it joins.
        /// </summary>
        const int PublicRole = 0, DBOwnerRole = 16384;

        [Fact]
        public void PermissionsOnListsAreKeptPerUserAndAMemberOfDBOwnerIsFoundAndRemoved()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Departments gets Write and Create allowed with nothing denied, and Locations
                // (next call) gets Write allowed and Delete denied, so the allow mask and the deny
                // mask are each checked on a different object.
                Permissions.SetPermissionsOnObjectForUser(connection, (int)PermissionObjectWCDEnum.Departments, PublicRole,
                    ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create, 0);
                Permissions.SetPermissionsOnObjectForUser(connection, (int)PermissionObjectWCDEnum.Locations, PublicRole,
                    ReadWriteCreateDeleteEnum.Write, ReadWriteCreateDeleteEnum.Delete);
                try
                {
                    // Single also proves that ListPermissions returns exactly one row per object
                    // for the role, not one per permission bit.
                    PermissionRow[] rows = Permissions.ListPermissions(connection, PublicRole);
                    PermissionRow departments = rows.Single(r => r.ObjectID == (int)PermissionObjectWCDEnum.Departments);
                    PermissionRow locations = rows.Single(r => r.ObjectID == (int)PermissionObjectWCDEnum.Locations);
                    Assert.Equal(ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create, departments.AllowMask);
                    Assert.Equal(ReadWriteCreateDeleteEnum.Delete, locations.DenyMask);

                    // Adding PublicRole to DBOwnerRole means the check has a member to find
                    // whatever the database held before. DropUsersFromDBOwner must then clear it
                    // for the false assertion to hold.
                    Permissions.AddRoleMember(connection, DBOwnerRole, PublicRole);
                    Assert.True(Permissions.DoesDBOwnerContainUsers(connection));
                    Permissions.DropUsersFromDBOwner(connection);
                    Assert.False(Permissions.DoesDBOwnerContainUsers(connection));
                }
                finally
                {
                    // Zero in both allow and deny puts both objects back to no explicit permission
                    // for the role. This runs even when an assertion above fails.
                    Permissions.SetPermissionsOnObjectForUser(connection, (int)PermissionObjectWCDEnum.Departments, PublicRole, 0, 0);
                    Permissions.SetPermissionsOnObjectForUser(connection, (int)PermissionObjectWCDEnum.Locations, PublicRole, 0, 0);
                }
            }
        }

        [Fact]
        public void BackupWritesTheDataAndAMissingFolderGetsTheFolderMessage()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two departments with distinct unique texts, so the backup must hold both rows
                // and not just one.
                Department first = new Department { DepartmentText = TestDatabase.Unique("Backed up") };
                Department second = new Department { DepartmentText = TestDatabase.Unique("Backed up") };
                int firstID = first.Insert(connection);
                int secondID = second.Insert(connection);
                // Spaces in the unique name become hyphens, so the file name in the temp folder
                // has none.
                string file = Path.Combine(Path.GetTempPath(), TestDatabase.Unique("ihr-backup").Replace(' ', '-') + ".bak");
                try
                {
                    TALLETRAUtilities.Backup(connection, file);
                    // The backup is read back as text, and it only needs to contain each
                    // department's text somewhere.
                    string text = File.ReadAllText(file);
                    Assert.Contains(first.DepartmentText, text);
                    Assert.Contains(second.DepartmentText, text);

                    // The folder's name comes from a new GUID and the folder is never created, so
                    // SQL Server cannot write the file. The refusal comes back as a SqlException,
                    // and only the start of the mapped message is compared.
                    string nowhere = Path.Combine(Path.GetTempPath(), "no-such-folder-" + Guid.NewGuid().ToString("N"), "ihr.bak");
                    SqlException refused = Assert.Throws<SqlException>(() => TALLETRAUtilities.Backup(connection, nowhere));
                    Assert.StartsWith("SQL Server could not create the backup file.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    // File.Delete does nothing when the file was never written, so cleanup still
                    // reaches the department deletes.
                    File.Delete(file);
                    Departments.Delete(connection, firstID, NullableInt.Null);
                    Departments.Delete(connection, secondID, NullableInt.Null);
                }
            }
        }
    }
}
