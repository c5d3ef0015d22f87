/*
 * Tests the shared PrisaTia controls by hosting each one on a shown form and driving it through
 * its own buttons, properties and inner boxes. Each test then reads back what a screen would read
 * when it saves. For the grid that means row changes; for the detail list it means button states
 * and the selected tag. For the number, range and period controls it means values after they are
 * clamped, rounded or nulled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // The shared PrisaTia controls that the screens derive from or place on their forms: the rules
    // they keep for the rows, buttons and values the screens read back when they save.
    public class ControlsRules
    {
        /// <summary>
        /// Puts the control on a new form and shows that form, so the control runs inside a
        /// displayed window. It returns the same control so callers can chain.
        /// </summary>
        private static T Hosted<T>(T control) where T : Control
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            return control;
        }

        /// <summary>
        /// Builds an editable grid with an int ID column and a string Name column, and grants
        /// Write, Create and Delete. It loads the rows Dental (ID 1) and Vision (ID 2) between
        /// Unbind and Bind, so both start with no pending changes.
        /// </summary>
        private static ctlAxGridX Grid()
        {
            ctlAxGridX grid = Hosted(new ctlAxGridX());
            grid.Columns.Add("ID", typeof(int));
            grid.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Name"), typeof(string), false, "");
            grid.SetPermission(WriteCreateDeleteEnum.Write | WriteCreateDeleteEnum.Create | WriteCreateDeleteEnum.Delete);
            grid.Unbind();
            grid.Table.Rows.Add(new object[] { 1, "Dental" });
            grid.Table.Rows.Add(new object[] { 2, "Vision" });
            grid.Bind();
            return grid;
        }

        /// <summary>
        /// Looks up a direct child by name and casts it to Button.
        /// </summary>
        private static Button ButtonOf(Control control, string name)
        {
            return (Button)control.Controls[name];
        }

        [Fact]
        public void GridReportsOnlyWhatChangedSinceTheRowsWereLoaded()
        {
            ctlAxGridX grid = Grid();
            Assert.Empty(grid.GetChanges(DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted));

            // The edit is made on the table itself, so it counts as ModifiedCurrent without any
            // button.
            grid.Table.Rows[0][1] = "Dental Plus";
            ButtonOf(grid, "btnAdd").PerformClick();
            grid.EndCurrentEdit();
            // Row index 1 is Vision (ID 2), the row the delete check expects.
            grid.CurrentRowIndex = 1;
            ButtonOf(grid, "btnDelete").PerformClick();

            DataRow[] added = grid.GetChanges(DataViewRowState.Added);
            Assert.Single(added);
            // The added row carries an empty Name, matching the empty string passed when the Name
            // column was added.
            Assert.Equal("", added[0][1]);
            Assert.Equal("Dental Plus", grid.GetChanges(DataViewRowState.ModifiedCurrent)[0][1]);
            // A deleted row's values can only be read through its Original version, so the ID is
            // read as DataRowVersion.Original.
            Assert.Equal(2, grid.GetChanges(DataViewRowState.Deleted)[0][0, DataRowVersion.Original]);

            grid.AcceptChanges();
            Assert.Empty(grid.GetChanges(DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted));
            // After accepting, the deleted Vision row is gone; Dental and the added row remain.
            Assert.Equal(2, grid.Table.Rows.Count);

            // A requery starts again from the rows it loads.
            grid.Unbind();
            grid.Table.Rows.Add(new object[] { 3, "Life" });
            grid.Bind();
            // The two accepted rows are gone after the rebind, leaving only Life, and it is loaded
            // as Unchanged.
            Assert.Single(grid.Table.Rows);
            Assert.Equal(DataRowState.Unchanged, grid.Table.Rows[0].RowState);
        }

        [Fact]
        public void RowsBoundWithoutAcceptingStayToBeInserted()
        {
            ctlAxGridX grid = Grid();
            grid.Unbind();
            grid.Table.Rows.Add(new object[] { DBNull.Value, "New plan" });
            // Bind(false) keeps the row in the Added state, so a save would insert it.
            grid.Bind(false);
            Assert.Single(grid.GetChanges(DataViewRowState.Added));
        }

        [Fact]
        public void GridButtonsFollowThePermission()
        {
            ctlAxGridX grid = Grid();
            // With Write alone, both Add and Delete are disabled.
            grid.SetPermission(WriteCreateDeleteEnum.Write);
            Assert.False(ButtonOf(grid, "btnAdd").Enabled);
            Assert.False(ButtonOf(grid, "btnDelete").Enabled);

            // The Delete key goes through the same handler as the button.
            int intercepted = 0;
            grid.SetPermission(WriteCreateDeleteEnum.Write | WriteCreateDeleteEnum.Delete);
            // Once a handler is set, clicking Delete calls it once and removes no row; the count
            // stays 2.
            grid.InterceptDeleteKey = delegate { intercepted++; };
            ButtonOf(grid, "btnDelete").PerformClick();
            Assert.Equal(1, intercepted);
            Assert.Equal(2, grid.Table.Rows.Count);
        }

        /// <summary>
        /// Seeds one list item tagged 7 and counts AddObject calls, so a test can see whether Add
        /// reached the override.
        /// </summary>
        private class Details : ctlAxDetail
        {
            public int Added;
            public Details()
            {
                lvItems.Items.Add(new ListViewItem("Full time") { Tag = 7 });
            }
            protected override void AddObject()
            {
                Added++;
            }
        }

        [Fact]
        public void DetailButtonsNeedTheRightAndASelection()
        {
            Details detail = Hosted(new Details());
            // Read and Create enable Add. Edit stays off until an item is selected.
            detail.SetPermission(ReadWriteCreateDeleteEnum.Read | ReadWriteCreateDeleteEnum.Create);
            Assert.True(ButtonOf(detail, "btnAdd").Enabled);
            Assert.False(ButtonOf(detail, "btnEdit").Enabled);

            detail.SelectedIndex = 0;
            Assert.Equal(7, detail.SelectedInt);
            Assert.True(ButtonOf(detail, "btnEdit").Enabled);
            // Delete stays off because the Delete right was not granted.
            Assert.False(ButtonOf(detail, "btnDelete").Enabled);

            ButtonOf(detail, "btnAdd").PerformClick();
            Assert.Equal(1, detail.Added);
        }

        [Fact]
        public void NumberBoxKeepsItsValueInRangeOrEmpty()
        {
            ctlAxNUD nud = Hosted(new ctlAxNUD());
            nud.DecimalPlaces = 2;
            nud.Minimum = 0;
            nud.Maximum = 40;
            // 52.456 is above Maximum 40 and is clamped to 40.
            nud.Value = new NullableDecimal(52.456m);
            Assert.Equal(40m, nud.Value.Decimal);
            nud.Value = new NullableDecimal(7.456m);
            // 7.456 is rounded to the two decimal places, giving 7.46.
            Assert.Equal(7.46m, nud.Value.Decimal);

            nud.Value = NullableDecimal.Null;
            // Without FreeForm, a null value reads back as 0. Once FreeForm is set, the value
            // reads back as null.
            Assert.Equal(0m, nud.Value.Decimal);
            nud.FreeForm = true;
            Assert.True(nud.Value.IsNull);

            nud.ShowCheckBox = true;
            nud.Value = new NullableDecimal(3m);
            Assert.True(nud.Checked);
            nud.Checked = false;
            // Setting a value ticks the checkbox, and unticking it makes the value null.
            Assert.True(nud.Value.IsNull);
        }

        [Fact]
        public void AFreeFormNumberBoxShowsOnlyThePlacesItsNumberHas()
        {
            // As a floating-places custom field's box: up to 10 places, 12.5 stays 12.5, not 12.5000000000.
            ctlAxNUD nud = Hosted(new ctlAxNUD());
            nud.DecimalPlaces = 10;
            nud.FreeForm = true;
            nud.Value = new NullableDecimal(12.5m);
            // The inner NumericUpDown shows 12.5 rather than padding the number to ten places.
            Assert.Equal("12.5", TestDatabase.Find<NumericUpDown>(nud).Text);
            Assert.Equal("12.5", nud.Value.Decimal.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ANumberCustomFieldIsMarkedChangedByAnEditAndNotByItsLoad()
        {
            // The person window saves a custom field only once an edit has raised DirtyRaised.
            ApexCustomFieldCtls.ctlCustomField field = Hosted(new ApexCustomFieldCtls.ctlCustomField());
            field.Init(null, ReadWriteEnum.Read | ReadWriteEnum.Write);
            field.Requery(new WellaRia.PersonCustomFieldSelect { Field = "Rate", TypeID = WellaRia.CustomFieldType.Decimal }, new NullableDecimal(12.5m));
            int raised = 0;
            // The handler is attached after Requery, so the count of 1 comes from the text edit
            // alone.
            field.DirtyRaised += delegate { raised++; };
            TestDatabase.Find<NumericUpDown>(field).Text = "13";
            Assert.Equal(1, raised);
        }

        [Fact]
        public void NumberRangeStaysInOrder()
        {
            ctlAxNUDRange range = Hosted(new ctlAxNUDRange());
            // A maximum below the minimum is raised to it, so both ends become 5.
            range.SetRange(5, 2);
            Assert.Equal(5, range.MinInt);
            Assert.Equal(5, range.MaxInt);
            range.SetRange(1.5m, 9m);
            Assert.Equal(1.5m, range.Min);
            Assert.Equal(9m, range.Max);
        }

        [Fact]
        public void PeriodKeepsItsDatesWithinItsLimits()
        {
            ctlAxPeriod period = Hosted(new ctlAxPeriod());
            period.ShowCheckBoxStop = true;
            DateTime min = DateTime.Today.AddYears(-1), max = DateTime.Today.AddYears(1);
            period.MinDate = min;
            period.MaxDate = max;
            // Dates ten days outside the limits are pulled back to MinDate and MaxDate.
            period.SetPeriod(min.AddDays(-10), max.AddDays(10));
            Assert.Equal(min, period.Start.Date.Date);
            Assert.Equal(max, period.Stop.Date.Date);
            Assert.True(period.ValidatePeriod());

            // With ShowCheckBoxStop on, Stop may be null and the period still validates.
            period.Stop = NullableDate.Null;
            Assert.True(period.Stop.IsNull);
            Assert.True(period.ValidatePeriod());
        }
    }
}
