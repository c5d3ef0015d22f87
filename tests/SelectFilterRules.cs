/*
 * Drives the report filter dialog and the filter pickers through their own controls and methods
 * against the database named by IHR_TEST_CONN. Each test builds a fresh Global, inserts the rows
 * it needs under names made unique with a GUID suffix, acts on the control, and deletes those rows
 * in a finally block so the shared database is left as it was found. Dialog tests go through Run,
 * which acts on the dialog from its Shown event while ShowDialog blocks. Find matches a direct
 * child by its exact Text, mnemonic ampersand included.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using QuaroTo;
using Global = QuaroTo.Global;
using SelriVel;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Company > Filters... and the criteria dialog every report filter opens (ctlFilter,
    // ctlFilters, frmFilterCriteria2), and the pickers whose choice a report or list filters by,
    // against the SQL Server stand-in and db/.
    public class SelectFilterRules
    {
        // A Global filled the way frmMain.Init fills it.
        static Global NewGlobal()
        {
            Global global = new Global();
            // The connection string comes from the same environment variable TestDatabase reads;
            // the second argument is passed empty.
            global.SetConnectionString(Environment.GetEnvironmentVariable("IHR_TEST_CONN"), "");
            using (SqlConnection connection = global.OpenConnection())
            {
                // Reconnect runs on the open connection before the label map is built, and the map
                // reads global.CompanySettings.DivisionLabel while that same connection is still
                // open.
                global.Reconnect(connection);
                global.LabelHash = People.GetMapsOfFieldIDsToLabels(connection, global.CompanySettings.DivisionLabel);
            }
            // UserSettings is assigned first because RequerySyncs is built from it on the next
            // line.
            global.UserSettings = new UserSettings();
            global.Syncs = new RequerySyncs(global.UserSettings);
            return global;
        }

        // Shows the criteria dialog and, once it is up, lets act pick and press buttons.
        static bool Run(frmFilterCriteria2 dialog, Global global, FilterCriteriaEmployees criteria,
            AdvancedCriteriaOptionEnum option, Action<frmFilterCriteria2> act)
        {
            // The handler is attached before ShowDialog because ShowDialog blocks until the dialog
            // closes, so act has to run inside the modal loop. If act never presses a button that
            // closes the dialog, the test hangs.
            dialog.Shown += delegate { act(dialog); };
            // The tests expect true after Save or OK and false after Cancel.
            return dialog.ShowDialog(null, global, criteria, option, null);
        }

        static T Find<T>(Control parent, string text) where T : Control
        {
            // Only direct children are searched, unlike TestDatabase.Find. Single throws if no
            // control, or more than one, carries that text, so "&Save" must be written with its
            // ampersand.
            return parent.Controls.OfType<T>().Single(c => c.Text == text);
        }

        /// <summary>
        /// The and flag is kept as given; the dialog decides what the first criterion's flag
        /// becomes.
        /// </summary>
        static FilterCriterionPerson Criterion(PeopleFieldEnum field, FilterCriterionOperationEnum operation, bool and)
        {
            FilterCriterionPerson criterion = new FilterCriterionPerson();
            criterion.FieldID = field;
            criterion.Operation = operation;
            criterion.And = and;
            return criterion;
        }

        [Fact]
        public void AFilterSavedInTheDialogIsListedUnderCompanyFilters()
        {
            Global global = NewGlobal();
            FilterCriteriaEmployees criteria = new FilterCriteriaEmployees();
            // The eight hex characters cut from the GUID keep repeated runs from listing two
            // filters with the same name.
            string name = "Active " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (frmFilterCriteria2 dialog = new frmFilterCriteria2())
            {
                // The dialog has a single TextBox, which takes the filter name before Save stores
                // it with Active set.
                Assert.True(Run(dialog, global, criteria, AdvancedCriteriaOptionEnum.ForceAdvancedOption, d =>
                {
                    d.Controls.OfType<TextBox>().Single().Text = name;
                    Find<RadioButton>(d, "A&ctive employees").Checked = true;
                    Find<Button>(d, "&Save").PerformClick();
                }));
                // Saved is checked after the dialog closes, once the handler has run.
                Assert.True(dialog.Saved);
            }
            try
            {
                using (ctlFilters filters = new ctlFilters())
                {
                    filters.Init(global);
                    ListView list = filters.Controls.OfType<ListView>().Single();
                    ListViewItem row = list.Items.Cast<ListViewItem>().Single(r => r.Text == name);
                    // Row.Tag holds the filter ID. The test relies on the save writing the new ID
                    // back into criteria.FilterID.
                    Assert.Equal(criteria.FilterID.ID, (int)row.Tag);
                }
                using (SqlConnection connection = global.OpenConnection())
                    Assert.True(FilterCriteriaEmployees.Select(connection, criteria.FilterID.ID).Active.IsTrue());
            }
            finally
            {
                // The saved filter is deleted by ID even when an assertion above failed.
                using (SqlConnection connection = global.OpenConnection())
                    FilterCriteria.Delete(connection, criteria.FilterID.ID);
            }
        }

        [Fact]
        public void OKWritesStatusAndCriteriaInOrderAndCancelLeavesThem()
        {
            Global global = NewGlobal();
            FilterCriteriaEmployees criteria = new FilterCriteriaEmployees();
            // A null Active starts the criteria with no employee status chosen, so the Cancel case
            // can show that nothing was written.
            criteria.Active.SetToNull();
            // Two criteria on the same field with opposite operations make their order visible in
            // the assertions below.
            criteria.Items = new FilterCriterion[] {
                Criterion(PeopleFieldEnum.Salaried, FilterCriterionOperationEnum.IsTrue, true),
                Criterion(PeopleFieldEnum.Salaried, FilterCriterionOperationEnum.IsFalse, false) };

            using (frmFilterCriteria2 dialog = new frmFilterCriteria2())
                Assert.False(Run(dialog, global, criteria, AdvancedCriteriaOptionEnum.ShowAdvancedOption, d =>
                {
                    Find<RadioButton>(d, "&Inactive employees").Checked = true;
                    // Cancel has to leave criteria exactly as it was passed in, even though a
                    // radio button was changed.
                    Find<Button>(d, "Cancel").PerformClick();
                }));
            Assert.True(criteria.Active.IsNull());

            using (frmFilterCriteria2 dialog = new frmFilterCriteria2())
            {
                // The same criteria object is reused, so this run starts from the state Cancel
                // left.
                Assert.True(Run(dialog, global, criteria, AdvancedCriteriaOptionEnum.ShowAdvancedOption, d =>
                {
                    Find<RadioButton>(d, "&Inactive employees").Checked = true;
                    ((Button)d.AcceptButton).PerformClick();
                }));
                // OK writes back into criteria but does not store a named filter, so Saved stays
                // false.
                Assert.False(dialog.Saved);
            }
            // The "Inactive employees" choice shows up as Active set to false.
            Assert.True(criteria.Active.IsFalse());
            // FilterID stays null because nothing was saved under a name.
            Assert.True(criteria.FilterID.IsNull);
            Assert.All(criteria.Items, c => Assert.Equal(PeopleFieldEnum.Salaried, ((FilterCriterionPerson)c).FieldID));
            // The criteria keep their field, their operations and their IsTrue, IsFalse order
            // after the round trip through the dialog.
            Assert.Equal(new[] { FilterCriterionOperationEnum.IsTrue, FilterCriterionOperationEnum.IsFalse },
                criteria.Items.Select(c => c.Operation).ToArray());
            // The first criterion starts the chain; the second keeps its "or".
            Assert.Equal(new[] { false, false }, criteria.Items.Select(c => c.And).ToArray());
        }

        [Fact]
        public void LeaveTypeOptionsDecideTheAllAndFMLAEntriesAndTheList()
        {
            Global global = NewGlobal();
            // Only this type carries the Bank flag, so the BankingOnly list should show it and
            // leave the plain one out.
            LeaveType banked = new LeaveType { Type = "Bank " + Guid.NewGuid().ToString("N").Substring(0, 6), Abbreviation = "BK", Flags = LeaveTypeFlagEnum.Bank };
            LeaveType plain = new LeaveType { Type = "Plain " + Guid.NewGuid().ToString("N").Substring(0, 6), Abbreviation = "PL" };
            using (SqlConnection connection = global.OpenConnection())
            using (ctlSelectLeaveType picker = new ctlSelectLeaveType())
            {
                int bankedID = banked.Insert(connection);
                int plainID = plain.Insert(connection);
                try
                {
                    // With no type preselected, BankingOnly is expected to start on the "all"
                    // entry.
                    picker.Requery(connection, NullableInt.Null, SelectLeaveTypeOptionEnum.BankingOnly);
                    Assert.True(picker.IsAllSelected());
                    // TypeID reports int.MaxValue for the "all" entry rather than a real type ID.
                    Assert.Equal(int.MaxValue, picker.TypeID);
                    string[] listed = picker.Items.OfType<LeaveTypeX>().Select(t => t.Type).ToArray();
                    Assert.Contains(banked.Type, listed);
                    Assert.DoesNotContain(plain.Type, listed);

                    // Passing plainID preselects that type in the leave-plus-FMLA list.
                    picker.Requery(connection, plainID, SelectLeaveTypeOptionEnum.LeaveAndOptionalFMLA);
                    Assert.Equal(plainID, picker.SelectedType.TypeID);
                    Assert.False(picker.IsFMLASelected());
                    // The last entry in this list is expected to be the FMLA choice, and picking
                    // it must not count as "all".
                    picker.SelectedIndex = picker.Items.Count - 1;
                    Assert.True(picker.IsFMLASelected());
                    Assert.False(picker.IsAllSelected());
                }
                finally
                {
                    // Both inserted leave types are removed even when an assertion failed.
                    LeaveTypes.Delete(connection, bankedID, NullableInt.Null);
                    LeaveTypes.Delete(connection, plainID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void AnOrganisationChoiceBecomesAnActiveEmployeeOrgFilter()
        {
            Global global = NewGlobal();
            Department department = new Department { DepartmentText = "Org " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            int departmentID;
            using (SqlConnection connection = global.OpenConnection())
                departmentID = department.Insert(connection);
            try
            {
                using (ctlSelectOrgFilter picker = new ctlSelectOrgFilter())
                {
                    // The department ID passed here becomes the picker's current choice.
                    picker.Init(global, OrgFilterOptionEnum.Dept, OrgFilterOptionEnum.Departments, departmentID);
                    EmployeeOrgFilter filter = picker.GetEmployeeOrgFilter();
                    Assert.Equal(departmentID, filter.DepartmentID.ID);
                    // Only the department part of the filter is set; the manager and division IDs
                    // stay null.
                    Assert.True(filter.ManagerID.IsNull && filter.DivisionID.IsNull);
                    // Choosing an organisation unit limits the filter to active employees.
                    Assert.True(filter.Active.IsTrue());
                    // With these options the picker is expected to offer no Shifts entry.
                    Assert.DoesNotContain(picker.Items.Cast<SelectedOrgFilter>(), f => f.Filter == OrgFilterOptionEnum.Shifts);

                    // Entry 0 yields a filter with no status set, so Active reads as null.
                    picker.SelectedIndex = 0;
                    Assert.True(picker.GetEmployeeOrgFilter().Active.IsNull());
                }
            }
            finally
            {
                using (SqlConnection connection = global.OpenConnection())
                    Departments.Delete(connection, departmentID, NullableInt.Null);
            }
        }

        // A decimal custom field is offered the number comparisons with a number editor, and a text field the text editor.
        [Fact]
        public void ACustomFieldIsComparedByItsOwnType()
        {
            Global global = NewGlobal();
            int decimalID, textID;
            using (SqlConnection connection = global.OpenConnection())
            {
                // Both fields are employee fields so the picker lists them; only their types
                // differ.
                decimalID = CustomFields.Insert(connection, new CustomField { Field = TestDatabase.Unique("Rate"), RoleMask = PersonRoleEnum.Employee, TypeID = CustomFieldType.Decimal });
                textID = CustomFields.Insert(connection, new CustomField { Field = TestDatabase.Unique("Shirt"), RoleMask = PersonRoleEnum.Employee, TypeID = CustomFieldType.Text });
            }
            try
            {
                using (ctlSelectFilterField picker = new ctlSelectFilterField())
                {
                    // GetSelectedOperationMask reads whatever field is selected at the time it is
                    // called, so each SelectCustomField call comes first.
                    picker.Init(global, false);
                    FilterCriterionOperationEnum mask;
                    FilterFieldValueControlEnum valueControl;
                    SqlConnectionReturnIListItemsDelegate fill;
                    picker.SelectCustomField(decimalID);
                    // The fill delegate is required by the out parameters but is not checked here.
                    picker.GetSelectedOperationMask(out mask, out valueControl, out fill);
                    Assert.Equal(FilterFieldValueControlEnum.Decimal, valueControl);
                    // Masking with GreaterThan and comparing to GreaterThan checks that this one
                    // operation bit is among those allowed for the decimal field.
                    Assert.Equal(FilterCriterionOperationEnum.GreaterThan, mask & FilterCriterionOperationEnum.GreaterThan);
                    picker.SelectCustomField(textID);
                    picker.GetSelectedOperationMask(out mask, out valueControl, out fill);
                    Assert.Equal(FilterFieldValueControlEnum.Text, valueControl);
                }
            }
            finally
            {
                using (SqlConnection connection = global.OpenConnection())
                {
                    CustomFields.Delete(connection, decimalID);
                    CustomFields.Delete(connection, textID);
                }
            }
        }

        // The insurance enrollment format picker lists the saved formats after the stored default too.
        [Fact]
        public void TheBenefitReportFormatPickerListsTheFormatsAfterTheDefault()
        {
            Global global = NewGlobal();
            using (SqlConnection connection = global.OpenConnection())
            using (TalriRex.ctlSelectBenefitReportFormat picker = new TalriRex.ctlSelectBenefitReportFormat())
            {
                // Only the first template has the Default flag, and the "A" and "B" prefixes set
                // the names' sort order.
                int usualID = new ReportTemplate4 { Name = TestDatabase.Unique("A Usual"), BasisID = CustomReportBasisEnum.InsuranceEnrollment, Flags = CustomReportFlagEnum.Default }.Insert(connection);
                int laterID = new ReportTemplate4 { Name = TestDatabase.Unique("B Later"), BasisID = CustomReportBasisEnum.InsuranceEnrollment }.Insert(connection);
                try
                {
                    picker.Init(global);
                    picker.Requery();
                    // Matching by Key checks that the template without the flag is still listed as
                    // well.
                    Assert.Contains(laterID, picker.Items.OfType<IListItem>().Select(i => i.Key));
                }
                finally
                {
                    // Both templates are deleted in the finally block even when the assertion
                    // failed.
                    ReportTemplates3.Delete(connection, usualID);
                    ReportTemplates3.Delete(connection, laterID);
                }
            }
        }

        [Fact]
        public void APaymentFilterIsShownAsItsStandardChoiceOrAsAll()
        {
            // This test uses no database: the picker maps a PaymentFilter to one of its fixed
            // entries and builds one back from the chosen entry.
            using (ctlSelectPaymentFilter picker = new ctlSelectPaymentFilter())
            {
                picker.Selection = PaymentFilter.CreatePartiallyRefunded();
                Assert.Equal("Partially refunded", picker.Items[picker.SelectedIndex]);
                PaymentFilter chosen = picker.Selection;
                // Reading Selection back gives the partially refunded pattern: refunded and
                // unrefunded both true, applied left null.
                Assert.True(chosen.Refunded.IsTrue() && chosen.Unrefunded.IsTrue() && chosen.Applied.IsNull());

                picker.Selection = PaymentFilter.CreatedLast30();
                // The "created in the last 30 days" filter is expected to map to entry 1.
                Assert.Equal(1, picker.SelectedIndex);

                // A filter for a single employee matches no standard entry, so the picker falls
                // back to entry 0, and reading it back drops the employee ID.
                picker.Selection = PaymentFilter.CreateAllForEmployee(7);
                Assert.Equal(0, picker.SelectedIndex);
                Assert.True(picker.Selection.EmployeeID.IsNull);
            }
        }
    }
}
