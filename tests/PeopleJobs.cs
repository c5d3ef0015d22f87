/*
 * Exercises the certification list, the new-hire checklist and SQL Server roles and members
 * through their dialogs and controls. The list dialogs use the Shown pattern and read the saved
 * row back by a unique name. frmChecklistNewHire takes a connection string instead of a Global.
 * The security tests create a login and role with random names and drop them in finally, so server
 * principals do not pile up between runs.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Employees, the person window's dialogs and security accounts through the forms and controls
    // the main window and the person window open with their Global (ObveMex, GarriTia, ApexSecurity), against the
    // SQL Server stand-in and db/.
    public class PeopleJobs
    {
        /// <summary>
        /// Like the helper in MoneyJobs: an exact text match on the form's direct Button children,
        /// mnemonic included, failing on zero or duplicate matches.
        /// </summary>
        static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        [Fact]
        public void ACertificationAddedInTheChoicesDialogIsSavedAndOtherListsTold()
        {
            Global global = TestDatabase.NewGlobal();
            bool told = false;
            global.Syncs.CertificationSync.Subscribe(delegate { told = true; });
            string name = TestDatabase.Unique("First Aid");
            using (GarriTia.frmCertifications form = new GarriTia.frmCertifications())
            {
                form.Shown += delegate
                {
                    // The list grid is found anywhere inside the form. The new row leaves its key
                    // as DBNull and carries only the name.
                    TestDatabase.Find<PrisaTia.ctlAxGridXList>(form).Table.Rows.Add(new object[] { DBNull.Value, name });
                    Click(form, "OK");
                };
                form.ShowDialog(null, global);
            }
            Assert.True(told);
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The saved entry is found through ListAsListItem, and its Key is the value passed
                // to Delete.
                IListItem saved = Certifications.ListAsListItem(connection).Single(i => i.Text == name);
                Certifications.Delete(connection, saved.Key);
            }
        }

        [Fact]
        public void ACheckAddedToTheNewHireChecklistIsSavedOnClosing()
        {
            string check = TestDatabase.Unique("Issue a badge");
            using (ObveMex.frmChecklistNewHire form = new ObveMex.frmChecklistNewHire())
            {
                form.Shown += delegate
                {
                    TestDatabase.Find<ObveMex.ctlChecklistNewHire>(form).Table.Rows.Add(new object[] { DBNull.Value, check });
                    // This dialog's button is "&OK", with a mnemonic, unlike the certification
                    // dialog's "OK".
                    Click(form, "&OK");
                };
                form.ShowDialog(null, TestDatabase.ConnectionString);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                ChecklistItemX saved = ChecklistNewHires.List(connection).Single(i => i.Check == check);
                // ChecklistNewHires.Delete works only through a transaction, so one is opened and
                // committed just for cleanup.
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    ChecklistNewHires.Delete(transaction, saved.CheckID);
                    transaction.Commit();
                }
            }
        }

        [Fact]
        public void ARoleCreatedInTheSecurityWindowIsAddedWithTheMembersChecked()
        {
            // Format "N" gives 32 hex digits without hyphens. The first 8 make a short name that
            // is very unlikely to be in use already.
            string role = "role" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string user = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SqlConnection connection = TestDatabase.Open())
            {
                Permissions.AddSQLUser(connection, user, "Pw-" + user);
                try
                {
                    using (ApexSecurity.frmRole form = new ApexSecurity.frmRole())
                    {
                        form.Shown += delegate
                        {
                            ApexSecurity.ctlSQLRoleNew page = TestDatabase.Find<ApexSecurity.ctlSQLRoleNew>(form);
                            page.Controls.OfType<TextBox>().Single().Text = role;
                            CheckedListBox members = TestDatabase.Find<CheckedListBox>(page);
                            // Members are looked up by the user's name. A missing name gives index
                            // -1, and SetItemChecked then throws.
                            members.SetItemChecked(members.Items.IndexOf(user), true);
                            Click(form, "&Save");
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal());
                        Assert.True(form.Added);
                    }
                    SQLUserDB saved = Permissions.ListRoles(connection).Single(r => r.Name == role);
                    // Membership is read by the role's UID, and Single requires exactly one entry
                    // for the user.
                    Assert.True(Permissions.ListRoleMembers(connection, saved.UID).Single(m => m.Name == user).IsMember);
                }
                finally
                {
                    Permissions.DropSQLUser(connection, user, user);
                    // The role is dropped only if it exists, since the dialog may have failed
                    // before creating it.
                    if (Permissions.ListRoles(connection).Any(r => r.Name == role))
                        Permissions.DropSQLRole(connection, role);
                }
            }
        }

        // The membership tab writes only the roles whose check changed: a user joined to one
        // role and then taken out again ends where it began, and the other roles are untouched.
        [Fact]
        public void AUsersMembershipJoinsAndLeavesOnlyTheRolesWhoseCheckChanged()
        {
            string role = "role" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string user = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SqlConnection connection = TestDatabase.Open())
            {
                Permissions.AddSQLRole(connection, role);
                Permissions.AddSQLUser(connection, user, "Pw-" + user);
                try
                {
                    int uid = Permissions.GetUIDFromAccount(connection, user);
                    // The roles the new user already belongs to are captured first, so both
                    // comparisons below allow for them.
                    string[] before = Permissions.ListEnrolledRoles(connection, uid).Where(r => r.IsMember).Select(r => r.Name).ToArray();
                    using (ApexSecurity.ctlMembership membership = new ApexSecurity.ctlMembership())
                    {
                        CheckedListBox roles = TestDatabase.Find<CheckedListBox>(membership);
                        // The list box is found before Requery so the same instance can be checked
                        // and unchecked across both saves.
                        membership.Requery(connection, uid);
                        roles.SetItemChecked(roles.Items.IndexOf(role), true);
                        Assert.True(membership.Dirty);
                        membership.Save(connection, user);
                        // Both sides are sorted because the order of ListEnrolledRoles is not
                        // relied on. Only the one checked role may have been added.
                        Assert.Equal(before.Concat(new[] { role }).OrderBy(n => n),
                            Permissions.ListEnrolledRoles(connection, uid).Where(r => r.IsMember).Select(r => r.Name).OrderBy(n => n));

                        // Requerying right after the save must leave the control clean, which
                        // shows the checks now match the server.
                        membership.Requery(connection, uid);
                        Assert.False(membership.Dirty);
                        roles.SetItemChecked(roles.Items.IndexOf(role), false);
                        membership.Save(connection, user);
                        // Unchecking and saving must restore the starting set exactly, so no other
                        // role was joined or left.
                        Assert.Equal(before.OrderBy(n => n),
                            Permissions.ListEnrolledRoles(connection, uid).Where(r => r.IsMember).Select(r => r.Name).OrderBy(n => n));
                    }
                }
                finally
                {
                    // The user is dropped before the role it may still belong to.
                    Permissions.DropSQLUser(connection, user, user);
                    Permissions.DropSQLRole(connection, role);
                }
            }
        }
    }
}
