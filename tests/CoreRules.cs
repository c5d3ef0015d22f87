/*
 * Checks rules of the business objects and the shared requery state that need no database: how
 * person names are joined and sorted, how values become stored-procedure parameters, how grid
 * cells and custom fields type their values, how leave years, reporting periods and pay periods
 * are dated, how pay is annualized, which subscribers a requery reaches, and how the HTML grid
 * builds a row's open link. Each fact builds its inputs inline and compares exact results, so the
 * expected values double as worked examples of each rule.
 */
using System;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Rules the business objects (WellaRia) and the shared state (QuaroTo) hold without a database.
    public class CoreRules
    {
        /// <summary>
        /// GetFullName trims each part and joins those that are neither null nor empty with single
        /// spaces, so a padded first name comes out trimmed. GetListAs puts the last name and
        /// suffix ahead of a comma, and drops the comma when either side is empty, so a first name
        /// alone or a last name alone comes back unchanged.
        /// </summary>
        [Fact]
        public void PersonNamesLeaveOutEmptyPartsAndPutTheLastNameFirstForSorting()
        {
            Assert.Equal("John Q Public Jr.", People.GetFullName("John", "Q", "Public", "Jr."));
            Assert.Equal("Public Jr., John Q", People.GetListAs("John", "Q", "Public", "Jr."));
            Assert.Equal("Ann Lee", People.GetFullName(" Ann ", "", "Lee", null));
            Assert.Equal("Lee, Ann", People.GetListAs("Ann", null, "Lee", ""));
            Assert.Equal("Cher", People.GetListAs("Cher", "", "", ""));
            Assert.Equal("Lee", People.GetListAs("", "", "Lee", ""));
        }

        /// <summary>
        /// Null and NullableInt.Null both become DBNull.Value. A set NullableInt gives its int, an
        /// enum gives its numeric value (EmergencyContact is 16) rather than its name, and a string
        /// passes through unchanged.
        /// </summary>
        [Fact]
        public void FieldUpdatesSendNullsAsDBNullAndEnumsAsNumbers()
        {
            Assert.Equal(DBNull.Value, People.GetParameterValue(null));
            Assert.Equal(DBNull.Value, People.GetParameterValue(NullableInt.Null));
            Assert.Equal(12, People.GetParameterValue(NullableInt.Int(12)));
            Assert.Equal(16, People.GetParameterValue(PersonRoleEnum.EmergencyContact));
            Assert.Equal("x", People.GetParameterValue("x"));
        }

        // The people grid's yes/no cell (Sex) sends a boolean, whether it holds a boolean or nothing.
        [Fact]
        public void AYesNoGridCellGivesABooleanForABooleanOrAnEmptyValue()
        {
            Assert.Equal(true, new PossibleReadOnlyCell { Type = typeof(bool), Value = true }.CastedValue);
            // DBNull.Value in a bool cell is read as false, so an empty yes/no cell still sends a
            // boolean.
            Assert.Equal(false, new PossibleReadOnlyCell { Type = typeof(bool), Value = DBNull.Value }.CastedValue);
        }

        /// <summary>
        /// LookupFieldID falls back to the field's own FieldID (7) until CopyFieldID is given an
        /// ID; from then on it follows that ID (3).
        /// </summary>
        [Fact]
        public void ACustomFieldListsItsOwnItemsUnlessItCopiesAnotherFieldsList()
        {
            CustomFieldSelect field = new CustomFieldSelect();
            field.FieldID = 7;
            Assert.Equal(7, field.LookupFieldID.ID);
            field.CopyFieldID.ID = 3;
            Assert.Equal(3, field.LookupFieldID.ID);
        }

        /// <summary>
        /// Checkboxes turns an Integer field's report column into text and gives it an item list.
        /// The same attributes on a Date field leave the column DateTime with no item list, so the
        /// attributes count only for some types.
        /// </summary>
        [Fact]
        public void ReportColumnsOfListFieldsHoldTextAndOthersTheirOwnType()
        {
            CustomFieldSelect field = new CustomFieldSelect();
            field.TypeID = CustomFieldType.Integer;
            Assert.Equal(typeof(int), field.DataTypeDenormalized);
            Assert.False(CustomFields.HasItemList(field));
            field.Attributes = CustomFieldAttributeEnum.Checkboxes | CustomFieldAttributeEnum.Nullable;
            Assert.Equal(typeof(string), field.DataTypeDenormalized);
            Assert.True(CustomFields.HasItemList(field));
            field.TypeID = CustomFieldType.Date;
            Assert.Equal(typeof(DateTime), field.DataTypeDenormalized);
            Assert.False(CustomFields.HasItemList(field));
        }

        /// <summary>
        /// The leave year starts on the last given month/day on or before today and stops the day
        /// before the next start. 7/1 before 03/10/2026 is 07/01/2025, giving 07/01/2025 to
        /// 06/30/2026, with last year one year earlier. A 2/29 start in non-leap 2025 falls on
        /// 02/28/2025 and stops 02/27/2026, the day before 2026's start; last year, in leap 2024,
        /// starts on 02/29.
        /// </summary>
        [Fact]
        public void ALeaveYearIsTheOneContainingTodayAndStartsOnTheLastDayOfAShortMonth()
        {
            DateRange thisYear, lastYear;
            EmployeeLeaves.GetLeaveYear(new DateTime(2026, 3, 10), 7, 1, out thisYear, out lastYear);
            Assert.Equal(new DateTime(2025, 7, 1), thisYear.Start);
            Assert.Equal(new DateTime(2026, 6, 30), thisYear.Stop);
            Assert.Equal(new DateTime(2024, 7, 1), lastYear.Start);
            Assert.Equal(new DateTime(2025, 6, 30), lastYear.Stop);

            EmployeeLeaves.GetLeaveYear(new DateTime(2025, 3, 1), 2, 29, out thisYear, out lastYear);
            Assert.Equal(new DateTime(2025, 2, 28), thisYear.Start);
            Assert.Equal(new DateTime(2026, 2, 27), thisYear.Stop);
            Assert.Equal(new DateTime(2024, 2, 29), lastYear.Start);
        }

        [Fact]
        public void StandardPeriodsEndOnTheirLastDayAndPayPeriodsFollowThePayrollStarts()
        {
            DateTime today = DateTime.Today;
            // With the first week day set to today's weekday, ThisWeek begins today and ends six
            // days later.
            PeriodOption week = Periods.GetPeriodFromOption(new DateTime[0], PeriodOptionEnum.ThisWeek, today.DayOfWeek);
            Assert.Equal(today, week.Start);
            Assert.Equal(today.AddDays(6), week.Stop);

            // The starts lie 20 and 6 days back and 8 ahead. The current pay period runs from the
            // start on or before today to the day before the next: −6 to +7. Last2PayPeriod covers
            // the two periods before it, −34 to −7; −34 lies 14 days before −20, as far back as
            // the −20 period is long.
            DateTime[] starts = { today.AddDays(-20), today.AddDays(-6), today.AddDays(8) };
            PeriodOption pay = Periods.GetPeriodFromOption(starts, PeriodOptionEnum.ThisPayPeriod, DayOfWeek.Sunday);
            Assert.Equal(today.AddDays(-6), pay.Start);
            Assert.Equal(today.AddDays(7), pay.Stop);
            PeriodOption last2 = Periods.GetPeriodFromOption(starts, PeriodOptionEnum.Last2PayPeriod, DayOfWeek.Sunday);
            Assert.Equal(today.AddDays(-34), last2.Start);
            Assert.Equal(today.AddDays(-7), last2.Stop);

            DateTime start, stop;
            // Everything has no bounds: DateTime.MinValue to DateTime.MaxValue.
            new SelectedPeriodStandard(PeriodOptionEnum.Everything).GetPeriod(out start, out stop);
            Assert.Equal(DateTime.MinValue, start);
            Assert.Equal(DateTime.MaxValue, stop);
        }

        /// <summary>
        /// Annualizing uses 2080 hours a year, so 10 an hour gives 20800. Biweekly 1000 gives 26 ×
        /// 1000, and monthly 1000 gives 12 × 1000, also with 2048 added to the monthly code.
        /// </summary>
        [Fact]
        public void PayIsAnnualizedByThePeriodsOfAFortyHourYear()
        {
            Assert.Equal(20800m, Positions.AnnualizePay(10m, (int)PeriodEnum.Hourly));
            Assert.Equal(26000m, Positions.AnnualizePay(1000m, (int)PeriodEnum.Biweekly));
            Assert.Equal(12000m, Positions.AnnualizePay(1000m, 2048 + (int)PeriodEnum.Monthly));
        }

        /// <summary>
        /// Requery(fn) calls every subscriber except fn, Requery() calls all of them, and
        /// Unsubscribe stops further calls. The counts go 0/1, then 1/2, and second stays at 2
        /// after its removal.
        /// </summary>
        [Fact]
        public void ARequeryReachesEverySubscriberButTheOneThatMadeTheChange()
        {
            QuaroTo.RequerySync sync = new QuaroTo.RequerySync();
            int first = 0, second = 0;
            VoidDelegate fnFirst = delegate { first++; };
            VoidDelegate fnSecond = delegate { second++; };
            sync.Subscribe(fnFirst);
            sync.Subscribe(fnSecond);

            sync.Requery(fnFirst);
            Assert.Equal(0, first);
            Assert.Equal(1, second);

            sync.Requery();
            Assert.Equal(1, first);
            Assert.Equal(2, second);

            sync.Unsubscribe(fnSecond);
            sync.Requery();
            Assert.Equal(2, second);
        }

        [Fact]
        public void AnObjectRequeryHandsItsArgumentToTheOtherSubscribers()
        {
            QuaroTo.RequerySync2 sync = new QuaroTo.RequerySync2();
            object seen = null;
            int own = 0;
            ObjectDelegate fnOther = delegate(object o) { seen = o; };
            ObjectDelegate fnOwn = delegate(object o) { own++; };
            sync.Subscribe(fnOther);
            sync.Subscribe(fnOwn);

            // The argument reaches the other subscribers unchanged, and the subscriber named as
            // the source is not called.
            sync.Requery(fnOwn, 42);
            Assert.Equal(42, seen);
            Assert.Equal(0, own);
        }

        [Fact]
        public void AnHtmlTableOpensARowByItsIDTextAsAScriptString()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("ID", typeof(string));
            table.Rows.Add("Smith Co");
            DataGridHTML grid = new DataGridHTML(DataGridHTMLRenderFunctionEnum.EntireTable, table, "");
            grid.IDColumn = "ID";
            grid.FnOpen = "Open";
            // The href value is cut at the first space, so the space in the ID text must arrive
            // escaped. Unescaped, it is the ID text as a quoted string passed to the FnOpen
            // function.
            string href = grid.Render().Split(new string[] { "href=" }, StringSplitOptions.None)[1].Split(' ')[0];
            Assert.Equal("javascript:Open(\"Smith Co\")", Uri.UnescapeDataString(href));
        }
    }
}
