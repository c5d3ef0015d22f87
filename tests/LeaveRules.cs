/*
 * Checks leave rules by calling the shared types directly. Days built by Day are fed to a
 * UsedLeaveItemBlockCollection, and the blocks, span and first change it reports are asserted. A
 * LeaveTypesLabel is asked to name bit masks. A ctlTimeMode is hosted on a shown form, one radio
 * button is checked through Mode, and the filters it returns are compared field by field.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PrivaFen;
using WellaRia;
using ZaldeZo;
using Xunit;

namespace InstantHR.Tests
{
    // Rules the leave jobs rest on: how the days of a leave group into the blocks the leave
    // window shows and saves, how the leave-type mask is named, and which entries the batch
    // screen (Enter Timecards or Leave for Many Employees) edits for each choice of its first step.
    public class LeaveRules
    {
        /// <summary>
        /// Builds one leave day from whole hours, stored as seconds, so 8 hours becomes 28800.
        /// </summary>
        private static UsedLeaveItem Day(DateTime date, int hours, int typeID)
        {
            UsedLeaveItem item = new UsedLeaveItem();
            item.Date = date;
            item.Seconds = hours * 3600;
            item.TypeID = typeID;
            return item;
        }

        [Fact]
        public void DaysOfOneTypeAndLengthJoinIntoABlockThatSkipsTheWeekend()
        {
            // The start is a Monday, so offsets 5 and 6 fall on the weekend and offset 7 is the
            // next Monday.
            DateTime monday = new DateTime(2026, 3, 2);
            UsedLeaveItemBlockCollection blocks = new UsedLeaveItemBlockCollection();
            // Offsets 0 to 4 and 7 are 8 hours of type 1, offset 8 is 4 hours of type 1, and
            // offset 9 is 8 hours of type 2. Only the first six share both type and length, so a
            // change of length starts the second block and a change of type starts the third.
            blocks.Add(new UsedLeaveItem[] {
                Day(monday, 8, 1), Day(monday.AddDays(1), 8, 1), Day(monday.AddDays(2), 8, 1),
                Day(monday.AddDays(3), 8, 1), Day(monday.AddDays(4), 8, 1), Day(monday.AddDays(7), 8, 1),
                Day(monday.AddDays(8), 4, 1), Day(monday.AddDays(9), 8, 2) });

            UsedLeaveItemBlock[] items = blocks.Items();
            Assert.Equal(3, items.Length);
            Assert.Equal(monday, items[0].Date);
            Assert.Equal(monday.AddDays(7), items[0].Stop);
            // Monday to the next Monday counts six days, because the Saturday and Sunday between
            // are neither counted nor a break, so TotalSeconds is 6 × 28800 = 172800.
            Assert.Equal(6, items[0].Days);
            Assert.Equal(6 * 8 * 3600, items[0].TotalSeconds);
            Assert.Equal(4 * 3600, items[1].Seconds);
            Assert.Equal(2, items[2].TypeID);

            DateTime start, stop;
            // GetStartStop returns true here and spans the first day of the first block to the
            // last day of the last block, offsets 0 to 9.
            Assert.True(blocks.GetStartStop(out start, out stop));
            Assert.Equal(monday, start);
            Assert.Equal(monday.AddDays(9), stop);
            Assert.Equal(monday, blocks.FirstChange);
        }

        [Fact]
        public void TwoEntriesForTheSameDaysAddUp()
        {
            DateTime day = new DateTime(2026, 3, 2);
            UsedLeaveItemBlockCollection blocks = new UsedLeaveItemBlockCollection();
            blocks.Add(new UsedLeaveItem[] { Day(day, 4, 1), Day(day.AddDays(1), 4, 1) });
            // A hand-built block covering the same two days with 2 more hours; CopyTo gives it the
            // day's date, length and type, and Stop sets its last day.
            UsedLeaveItemBlock more = new UsedLeaveItemBlock();
            Day(day, 2, 1).CopyTo(more);
            more.Stop = day.AddDays(1);
            blocks.Add(more);

            UsedLeaveItemBlock[] items = blocks.Items();
            // The overlap merges into one block of 4 + 2 = 6 hours a day, 12 hours over its two
            // days.
            Assert.Single(items);
            Assert.Equal(6 * 3600, items[0].Seconds);
            Assert.Equal(2 * 6 * 3600, items[0].TotalSeconds);

            // Two entries that share only their middle days add up there alone.
            blocks = new UsedLeaveItemBlockCollection();
            blocks.Add(new UsedLeaveItem[] { Day(day, 4, 1), Day(day.AddDays(1), 4, 1), Day(day.AddDays(1), 2, 1),
                Day(day.AddDays(2), 4, 1), Day(day.AddDays(2), 2, 1), Day(day.AddDays(3), 2, 1) });
            // The entries cover days 2 to 5 of the month. Day 2 has 4 hours alone, days 3 and 4
            // have 4 + 2 = 6 hours each for 12 in all, and day 5 has the 2-hour entry alone, so
            // three blocks result.
            Assert.Equal(new[] { "2 2 4 4", "3 4 6 12", "5 5 2 2" },
                blocks.Items().Select(b => b.Date.Day + " " + b.Stop.Day + " " + b.Seconds / 3600 + " " + b.TotalSeconds / 3600));
        }

        [Fact]
        public void TypeMaskIsNamedInListOrder()
        {
            LeaveTypeSelect vacation = new LeaveTypeSelect();
            vacation.TypeID = 1;
            vacation.Type = "Vacation";
            LeaveTypeSelect sick = new LeaveTypeSelect();
            sick.TypeID = 2;
            sick.Type = "Sick";
            LeaveTypeSelect jury = new LeaveTypeSelect();
            jury.TypeID = 4;
            jury.Type = "Jury Duty";
            // The type IDs 1, 2 and 4 are single bits of a mask.
            LeaveTypesLabel label = new LeaveTypesLabel(new LeaveTypeSelect[] { vacation, sick, jury });

            // Mask 5 is 1 + 4, so Vacation and Jury Duty are named, joined by a comma in list
            // order. Mask 8 matches no listed type and gives "".
            Assert.Equal("Vacation, Jury Duty", label.GetLabel(5));
            Assert.Equal("Sick", label.GetLabel(2));
            Assert.Equal("", label.GetLabel(8));
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by Name and takes the first match; a missing name throws
            // instead of returning null.
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static ctlTimeMode Mode(string radio)
        {
            // The control sits on a shown form, so its window handles exist before a radio button
            // is checked, as they would on a live screen.
            Form form = new Form();
            ctlTimeMode mode = new ctlTimeMode();
            form.Controls.Add(mode);
            form.Show();
            Find<RadioButton>(mode, radio).Checked = true;
            return mode;
        }

        [Fact]
        public void AddingNewEntriesEditsNothing()
        {
            // With New chosen, nothing saved is edited, so no time or leave filter is built; the
            // second leave filter still comes back, with a status mask of zero.
            ctlTimeMode mode = Mode("radNew");
            Assert.True(mode.IsNewSelected());
            Assert.Null(mode.GetTimeFilter());
            Assert.Null(mode.GetLeaveFilter());
            Assert.Equal((LOAStatusEnum)0, mode.GetLeaveFilter2().StatusOrMask);
        }

        [Fact]
        public void ReviewingPendingEntriesSelectsThemByStatusOnly()
        {
            ctlTimeMode mode = Mode("radPending");
            // Pending selects by status while InStart stays at MinValue. The employees are the
            // very criteria object the control returns.
            EmployeeTimeFilter time = mode.GetTimeFilter();
            Assert.Equal(EmployeeTimeStatusEnum.Pending, time.StatusAndMask);
            Assert.Equal(DateTime.MinValue, time.InStart);
            Assert.Same(mode.GetCriteria(), time.Employees);

            // Earned and used leave are split over two filters, each with its own pair of flags,
            // and both ask for Pending status.
            LeaveFilter earned = mode.GetLeaveFilter();
            Assert.Equal(LOAStatusEnum.Pending, earned.StatusOrMask);
            Assert.Equal(LeaveListFlagEnum.Earned_ELEarned_Positive_Manual | LeaveListFlagEnum.Used_ELEarned_Negative_Manual, earned.Flags);
            LeaveFilter used = mode.GetLeaveFilter2();
            Assert.Equal(LOAStatusEnum.Pending, used.StatusOrMask);
            Assert.Equal(LeaveListFlagEnum.Earned_UsedItem_Negative | LeaveListFlagEnum.Used_UsedItem_Positive, used.Flags);
        }

        [Fact]
        public void ARangeFiltersTheChosenDateOfTimeAndLeave()
        {
            ctlTimeMode mode = Mode("radRange");
            // Index 1 ranges over when entries were created, from six days back through today
            // (seven days in all), while InStart and Start stay at MinValue.
            Find<ComboBox>(mode, "cboOperationRange").SelectedIndex = 1;
            DateTime today = DateTime.Today;

            EmployeeTimeFilter time = mode.GetTimeFilter();
            Assert.Equal(today.AddDays(-6), time.CreatedStart);
            Assert.Equal(today, time.CreatedStop);
            Assert.Equal(DateTime.MinValue, time.InStart);
            LeaveFilter used = mode.GetLeaveFilter2();
            Assert.Equal(today.AddDays(-6), used.CreatedStart);
            Assert.Equal(today, used.CreatedStop);
            Assert.Equal(DateTime.MinValue, used.Start);

            // Index 2 moves the same seven days onto PPEStart and PPEStop of the time and leave
            // filters.
            Find<ComboBox>(mode, "cboOperationRange").SelectedIndex = 2;
            Assert.Equal(today, mode.GetTimeFilter().PPEStop);
            Assert.Equal(today.AddDays(-6), mode.GetLeaveFilter().PPEStart);
        }
    }
}
