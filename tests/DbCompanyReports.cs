/*
 * Saves, lists, reads back and deletes saved employee filters, exports, people-grid spreadsheet
 * templates and custom report templates through their business objects on a live SQL Server
 * connection. Each fact gives its rows names made unique by TestDatabase.Unique and checks what
 * the list and select calls return. It then forces a duplicate name or a broken export query and
 * checks the SqlException, or the message GetErrorMessage makes of it. A finally block deletes the
 * created rows by the IDs their insert or save calls returned, so they do not outlive the fact.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Saved filters, exports, the people grid's saved spreadsheets and custom reports through the
    // business objects their screens save with, against the SQL Server stand-in and db/.
    public class DbCompanyReports
    {
        /// <summary>
        /// Builds an unsaved employee filter with the given name and one criterion, Department Is
        /// departmentID; Save later assigns its FilterID.
        /// </summary>
        static FilterCriteriaEmployees InDepartment(string name, int departmentID)
        {
            FilterCriterionPerson criterion = new FilterCriterionPerson();
            criterion.FieldID = PeopleFieldEnum.Department;
            criterion.Operation = FilterCriterionOperationEnum.Is;
            criterion.Value = departmentID;
            FilterCriteriaEmployees filter = new FilterCriteriaEmployees();
            filter.Filter = name;
            filter.Items = new FilterCriterion[] { criterion };
            return filter;
        }

        [Fact]
        public void FiltersAreSavedWithTheirCriteriaAndADuplicateNameIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                FilterCriteriaEmployees first = InDepartment(TestDatabase.Unique("Dept 3"), 3);
                FilterCriteriaEmployees second = InDepartment(TestDatabase.Unique("Dept 4"), 4);
                // Save fills FilterID, which the select and the cleanup below both rely on.
                first.Save(connection);
                second.Save(connection);
                try
                {
                    string[] listed = FilterCriteria.List(connection, FilterCriteriaEnum.Employees).Select(i => i.Text).ToArray();
                    Assert.Contains(first.Filter, listed);
                    Assert.Contains(second.Filter, listed);
                    // Reading by ID returns the one saved criterion as a FilterCriterionPerson
                    // holding its department value, 4.
                    FilterCriteriaEmployees read = FilterCriteriaEmployees.Select(connection, second.FilterID.ID);
                    FilterCriterionPerson criterion = Assert.IsType<FilterCriterionPerson>(Assert.Single(read.Items));
                    Assert.Equal(4, criterion.Value);

                    // A filter with the first one's name but another department is refused by the
                    // database with a SqlException. It is never saved, so the cleanup has nothing
                    // more to delete.
                    SqlException refused = Assert.Throws<SqlException>(() => InDepartment(first.Filter, 5).Save(connection));
                    Assert.Equal("You entered a duplicate filter name. Rename the filter and try again.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    FilterCriteria.Delete(connection, first.FilterID.ID);
                    FilterCriteria.Delete(connection, second.FilterID.ID);
                }
            }
        }

        // A filter on a custom field keeps the people whose value matches: a decimal field by number, a text field by text.
        [Fact]
        public void AFilterOnACustomFieldKeepsThePeopleWhoseValueMatches()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A decimal and a text custom field for employees, plus two new employees, give
                // each criterion one person who should match and one who should not.
                int rateID = CustomFields.Insert(connection, new CustomField { Field = TestDatabase.Unique("Rate"), RoleMask = PersonRoleEnum.Employee, TypeID = CustomFieldType.Decimal });
                int shirtID = CustomFields.Insert(connection, new CustomField { Field = TestDatabase.Unique("Shirt"), RoleMask = PersonRoleEnum.Employee, TypeID = CustomFieldType.Text });
                int high = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("High"), "", "");
                int low = Employees.Insert(connection, "", "Bob", "", TestDatabase.Unique("Low"), "", "");
                try
                {
                    // high gets 12.5 and Blue, low gets 3 and Red, so GreaterThan 10 and Is Blue
                    // each keep only high.
                    new PersonCustomField { PersonID = high, FieldID = rateID, Value = 12.5m }.Update(connection);
                    new PersonCustomField { PersonID = low, FieldID = rateID, Value = 3m }.Update(connection);
                    new PersonCustomField { PersonID = high, FieldID = shirtID, Value = "Blue" }.Update(connection);
                    new PersonCustomField { PersonID = low, FieldID = shirtID, Value = "Red" }.Update(connection);
                    foreach (FilterCriterionCustom criterion in new[] {
                        new FilterCriterionCustom { FieldID = rateID, Operation = FilterCriterionOperationEnum.GreaterThan, Value = 10m, And = true },
                        new FilterCriterionCustom { FieldID = shirtID, Operation = FilterCriterionOperationEnum.Is, Value = "Blue", And = true } })
                    {
                        // Employees limits the filter to the two new people, so no one already in
                        // the database can enter the batch. Batch writes the matches to a batch
                        // whose X values are person IDs and returns its ID, which is deleted on
                        // each pass.
                        FilterCriteriaEmployees filter = new FilterCriteriaEmployees { Employees = new[] { high, low }, Items = new FilterCriterion[] { criterion } };
                        int batchID = filter.Batch(connection);
                        Assert.Equal(new[] { high }, Batches.ListAsIntInt(connection, batchID, false).Select(i => i.X).ToArray());
                        Batches.Delete(connection, batchID);
                    }
                }
                finally
                {
                    Employees.Delete(connection, high);
                    Employees.Delete(connection, low);
                    CustomFields.Delete(connection, rateID);
                    CustomFields.Delete(connection, shirtID);
                }
            }
        }

        [Fact]
        public void ExportsRunTheirOwnSqlOverABatchAndAMistakeInTheSqlFails()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Seperator is stored per export, and the list below must give back the comma and
                // the tab.
                Export payroll = new Export { Interface = TestDatabase.Unique("Payroll"), Seperator = ',', PrintColumnHeaders = true };
                Export benefits = new Export { Interface = TestDatabase.Unique("Benefits"), Seperator = '\t' };
                // The stored SQL reads the batch through @batch_id and gets the period as
                // @x_start_day_0512 and @x_stop_day_0512. These arrive as numbers, so a 13-day
                // span yields Days 13.
                int payrollID = Exports.Insert(connection, payroll, "SELECT X AS [Person], @x_stop_day_0512 - @x_start_day_0512 AS [Days] FROM TempX WHERE BatchID = @batch_id ORDER BY X");
                int benefitsID = Exports.Insert(connection, benefits, "SELECT X FROM TempX WHERE BatchID = @batch_id");
                // The batch holds person IDs 11 and 12, which come back as the Person column in X
                // order.
                int batchID = Batches.Prepare(connection, new int[] { 11, 12 });
                try
                {
                    ExportSelect[] listed = Exports.List(connection);
                    Assert.Equal(',', listed.Single(e => e.ExportID == payrollID).Seperator);
                    Assert.Equal('\t', listed.Single(e => e.ExportID == benefitsID).Seperator);

                    DateTime start = new DateTime(2024, 1, 1);
                    using (IDataReader reader = Exports.ExecExportSP(connection, payrollID, batchID, start, start.AddDays(13)))
                    {
                        DataTable rows = Data.ConvertDataReaderToDataTable(reader);
                        Assert.Equal(new[] { "11", "12" }, rows.Rows.Cast<DataRow>().Select(r => r["Person"].ToString()).ToArray());
                        Assert.Equal("13", rows.Rows[0]["Days"].ToString());
                    }

                    // UpdateSQL stores a query with a misspelled table name. Storing succeeds and
                    // GetSQL returns the new text; only running the export throws. Dispose sits
                    // inside the lambda so that any reader that did come back is closed.
                    Exports.UpdateSQL(connection, benefitsID, "SELECT X FROM TempXTypo WHERE BatchID = @batch_id");
                    Assert.Contains("TempXTypo", Exports.GetSQL(connection, benefitsID));
                    Assert.ThrowsAny<SqlException>(() => Exports.ExecExportSP(connection, benefitsID, batchID, start, start).Dispose());
                }
                finally
                {
                    Batches.Delete(connection, batchID);
                    Exports.Delete(connection, payrollID);
                    Exports.Delete(connection, benefitsID);
                }
            }
        }

        [Fact]
        public void SpreadsheetsKeepTheirFieldsAndADuplicateNameIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Each template stores its fields in order; the read-back must give FirstName,
                // then LastName, as PeopleFieldEnum values.
                ReportTemplate2 names = new ReportTemplate2 { Template = TestDatabase.Unique("Names") };
                names.Fields = new[] { new ReportTemplateField(PeopleFieldEnum.FirstName), new ReportTemplateField(PeopleFieldEnum.LastName) };
                ReportTemplate2 places = new ReportTemplate2 { Template = TestDatabase.Unique("Places") };
                places.Fields = new[] { new ReportTemplateField(PeopleFieldEnum.Location) };
                int namesID = names.Insert(connection);
                int placesID = places.Insert(connection);
                try
                {
                    string[] listed = ReportTemplates2.List(connection).Select(i => i.Text).ToArray();
                    Assert.Contains(names.Template, listed);
                    Assert.Contains(places.Template, listed);
                    ReportTemplateX2 read = ReportTemplates2.Select(connection, namesID);
                    Assert.Equal(new[] { (int)PeopleFieldEnum.FirstName, (int)PeopleFieldEnum.LastName }, read.Fields.Select(f => f.FieldID).ToArray());

                    // A second template with the other's name is refused even with no fields, with
                    // the same message the custom reports use.
                    SqlException refused = Assert.Throws<SqlException>(() => new ReportTemplate2 { Template = places.Template }.Insert(connection));
                    Assert.Equal("You entered two template names that are the same. Each name must be unique.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    ReportTemplates2.Delete(connection, namesID);
                    ReportTemplates2.Delete(connection, placesID);
                }
            }
        }

        [Fact]
        public void CustomReportsAreListedByBasisAndADuplicateNameIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Both templates use the PaymentSummary basis, one with no flags and one marked
                // Default. Listing by that basis must show both, so the Default flag does not hide
                // the other.
                ReportTemplate4 plain = new ReportTemplate4 { Name = TestDatabase.Unique("Plain"), BasisID = CustomReportBasisEnum.PaymentSummary };
                ReportTemplate4 usual = new ReportTemplate4 { Name = TestDatabase.Unique("Usual"), BasisID = CustomReportBasisEnum.PaymentSummary, Flags = CustomReportFlagEnum.Default };
                int plainID = plain.Insert(connection);
                int usualID = usual.Insert(connection);
                try
                {
                    string[] listed = ReportTemplates3.List(connection, CustomReportBasisEnum.PaymentSummary).Select(i => i.Text).ToArray();
                    Assert.Contains(plain.Name, listed);
                    Assert.Contains(usual.Name, listed);

                    // Reusing a name within the same basis is refused with the spreadsheet
                    // templates' message.
                    SqlException refused = Assert.Throws<SqlException>(() => new ReportTemplate4 { Name = plain.Name, BasisID = CustomReportBasisEnum.PaymentSummary }.Insert(connection));
                    Assert.Equal("You entered two template names that are the same. Each name must be unique.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    // ReportTemplate4 rows are listed and deleted through ReportTemplates3.
                    ReportTemplates3.Delete(connection, plainID);
                    ReportTemplates3.Delete(connection, usualID);
                }
            }
        }
    }
}
