/*
 * Turns a flat list of dated entries (a month, a day and an optional year per row) into a
 * month-by-month calendar and prints it one month per group. CalendarData walks every month
 * between the start and stop dates and writes one row per calendar cell, Sunday first. It pads
 * each month with the last days of the month before and the first days of the month after, so
 * every month fills whole weeks. Each cell's Notes collect the text of all source rows that fall
 * on that date. The public Run methods build that table, bind it and render it; while rendering,
 * GroupHeader1_Format asks CalendarData how many cells a month has to choose a header layout, and
 * Detail_Format shades the padding cells.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WellaRia;

namespace ZenlaBex
{
	public class rptCalendar : ActiveReport
	{
		public rptCalendar()
		{
			InitializeReport();
			// Runs after InitializeReport so that lblDatebot is already assigned when it is passed
			// on.
			TorvaTor.rptMatrix.InitReportHeaders(this, lblDatebot, true);
		}

		#region class CalendarData
		/// <summary>
		/// Counts the rows written for each calendar month, keyed first by year and then by month
		/// in a nested Hashtable.
		/// </summary>
		private class DaysPerMonthHash
		{
			/// <summary>
			/// Creates the year and month entries on first use and then adds one; it is called once
			/// for every row written to the calendar table.
			/// </summary>
			protected void IncrementDays(int month, int year)
			{
				if (!m_oMonthsInYear.Contains(year))
					m_oMonthsInYear[year] = new Hashtable();
				Hashtable days = (Hashtable)m_oMonthsInYear[year];
				if (!days.Contains(month))
					days[month] = 0;
				days[month] = 1 + (int)days[month];
			}

			/// <summary>
			/// Returns 0 for any year or month never incremented, so an unknown month reads as
			/// empty instead of throwing.
			/// </summary>
			public int CountDays(int month, int year)
			{
				if (!m_oMonthsInYear.Contains(year))
					return 0;
				Hashtable days = (Hashtable)m_oMonthsInYear[year];
				if (!days.Contains(month))
					return 0;
				return (int)days[month];
			}

			private Hashtable m_oMonthsInYear = new Hashtable();
		}

		/// <summary>
		/// All the work happens in the constructor: when it returns, CalendarTable holds every cell
		/// and the inherited counts give the number of cells in each month.
		/// </summary>
		private class CalendarData : DaysPerMonthHash
		{
			public CalendarData(string title, System.Data.DataTable source
				, LeaveCalendarOptionEnum optionMask, DateTime start, DateTime stop, LeaveTypeX[] leaveTypes)
			{
				Title = title;
				m_oSource = source;

				// Each flag in the mask turns on one optional part of a note. A flag that is not
				// set leaves its column null, so AddRowForDay skips that part.
				bool showCovering = (optionMask & LeaveCalendarOptionEnum.Covering) != 0;
				bool showInitials = (optionMask & LeaveCalendarOptionEnum.Initials) != 0;
				bool showTypes = (optionMask & LeaveCalendarOptionEnum.Type) != 0;
				bool showReason = (optionMask & LeaveCalendarOptionEnum.Reason) != 0;
				bool showHours = (optionMask & LeaveCalendarOptionEnum.Hours) != 0;

				m_oMonthSourceColumn = source.Columns["Month"];
				m_oDaySourceColumn = source.Columns["Day"];
				// With IgnoreYear the year column stays null, so source rows match on month and
				// day alone, in any year.
				if ((optionMask & LeaveCalendarOptionEnum.IgnoreYear) != 0)
					m_oYearSourceColumn = null;
				else
					m_oYearSourceColumn = source.Columns["Year"];
				m_oCoveringSourceColumn = null;
				m_oReasonSourceColumn = null;
				m_oTypeSourceColumn = null;
				m_oHrsSourceColumn = null;
				m_oNameSourceColumn = null;

				m_iOptionMask = optionMask;

				if (showCovering)
					m_oCoveringSourceColumn = source.Columns["Covering"];
				if (showReason)
					m_oReasonSourceColumn = source.Columns["Reason"];
				if (showTypes)
				{
					m_oTypeSourceColumn = source.Columns["Type Mask"];
					m_oLeaveTypes = leaveTypes;
				}
				if (showHours)
					m_oHrsSourceColumn = source.Columns["Hours"];
				// A name is always shown: initials when that flag is set, otherwise the Person
				// column.
				if (showInitials)
					m_oNameSourceColumn = source.Columns["Initials"];
				else
					m_oNameSourceColumn = source.Columns["Person"];

				// Entries on one day are separated by line breaks. Only when the mask is exactly
				// Initials, with no other flag, are they separated by two spaces and kept on one
				// line.
				m_tSeperator = "\n";
				if (optionMask == LeaveCalendarOptionEnum.Initials)
					m_tSeperator = "  ";


				//create a new table to hold the monthly calendar data
				CalendarTable = new System.Data.DataTable();
				// Columns are added as Month, Day, Notes, Year, which is the same order as the
				// value arrays passed to LoadDataRow.
				m_oNewMonthColumn = CalendarTable.Columns.Add("Month", typeof(int));
				m_oNewDayColumn = CalendarTable.Columns.Add("Day", typeof(int));
				m_oNewNotesColumn = CalendarTable.Columns.Add("Notes", typeof(string));
				m_oNewYearColumn = CalendarTable.Columns.Add("Year", typeof(int));

				// for each year
				for (int y = start.Year; y <= stop.Year; y++)
				{
					// Months are clipped to the range only in the first and last year. For a start
					// in November and a stop in February of the next year, the first year covers
					// months 11 to 12 and the second covers 1 to 2; any year in between covers all
					// twelve.
					int endMonth;
					int startMonth;
					// get the stop and start months
					if (start.Year != stop.Year)
					{
						if (y == start.Year)
						{
							endMonth = 12;
							startMonth = start.Month;
						}
						else if (y == stop.Year)
						{
							endMonth = stop.Month;
							startMonth = 1;
						}
						else
						{
							endMonth = 12;
							startMonth = 1;
						}
					}
					else
					{
						endMonth = stop.Month;
						startMonth = start.Month;
					}

					//for each month
					for (int m = startMonth; m <= endMonth; m++)
					{
						//get the first of the month
						DateTime monthstart = new DateTime(y, m, 1);

						StringBuilder notes;
						int backMonth;
						DateTime sunday;

						//create padding at the start of the month
						// if first of month is not Sunday
						if (monthstart.DayOfWeek != DayOfWeek.Sunday)
						{
							//now backup to the first day before the first of the month that is a sunday
							backMonth = monthstart.AddMonths(-1).Month;
							// For January the previous month is December of the year before, so y
							// is lowered just long enough to build that year's last day and is
							// then raised back, leaving the outer loop's year intact.
							if (backMonth == 12)
								--y;
							sunday = new DateTime(y, backMonth, DateTime.DaysInMonth(y, backMonth));
							if (backMonth == 12)
								++y;
							// Walks back from the last day of the previous month to its last
							// Sunday; the loop below then emits one padding cell per day up to the
							// weekday of the first. If the first is a Wednesday, that gives
							// Sunday, Monday and Tuesday: three cells.
							while (sunday.DayOfWeek != DayOfWeek.Sunday)
								sunday = sunday.AddDays(-1);

							//for date between sunday and monthstart
							for (; sunday.DayOfWeek != monthstart.DayOfWeek; sunday = sunday.AddDays(1))
							{
								//create a row for each of these dates that are prior to the monthstart
								notes = new StringBuilder(" ");
								// Padding notes begin with a space, which Detail_Format reads as
								// the mark of a cell outside the month; entries that fall on these
								// dates are still appended.
								AddRowForDay(notes, sunday, m, y);
							}
						}

						//populate the calendar with each day

						// for each day in month
						DateTime day = monthstart;
						// Real days start with empty notes. The day variable advances together
						// with d2, so it is always the date of cell d2.
						for (int d2 = 1; d2 <= DateTime.DaysInMonth(y, m); d2++)
						{
							notes = new StringBuilder("");

							// note: funciton iterates /all/ source rows, even years before or after
							AddRowForDay(notes, day, m, y);
							day = day.AddDays(1);
						}

						//create padding at the end of the month
						//go to the next month
						int nextMonth = m + 1;
						// Past December, y is raised to build the first of January and lowered
						// again right after, which restores the loop's year.
						if (nextMonth == 13)
						{
							++y;
							nextMonth = 1;
						}
						day = new DateTime(y, nextMonth, 1);
						if (nextMonth == 1)
							--y;

						// for days until end of week
						for (; day.DayOfWeek != DayOfWeek.Sunday; day = day.AddDays(1))
						{
							//create a row with " " for each of these dates
							notes = new StringBuilder(" ");
							// Fills from the first of the next month up to the next Sunday, so no
							// padding is added when that first day is a Sunday. With the leading
							// padding, each month gets 28, 35 or 42 cells, all whole weeks.
							// Padding cells carry the current month and year, not their own.
							AddRowForDay(notes, day, m, y);
						}
					}
				}
			}
			/// <summary>
			/// Scans every source row for entries dated d and appends each match's text in a fixed
			/// order: name, reason, type names, covering, hours, separator. It then writes one
			/// calendar row. That row stores the month and year of the month being drawn, passed in
			/// by the caller, so padding cells group with that month while Day keeps d's own day
			/// number. Each call reads every source row, so the total work is cells times source
			/// rows.
			/// </summary>
			private void AddRowForDay(StringBuilder notes, DateTime d, int month, int year)
			{
				for (int s = 0; s < m_oSource.Rows.Count; s++)
				{
					System.Data.DataRow row = m_oSource.Rows[s];

					// if table has year column and row value equals day value
					// or source has no year column
					if (m_oYearSourceColumn == null
					|| Convert.ToInt32(m_oSource.Rows[s][m_oYearSourceColumn]) == d.Year
					)
					{
						// if row date equals d
						if (
						Convert.ToInt32(m_oSource.Rows[s][m_oMonthSourceColumn]) == d.Month
						&& Convert.ToInt32(row[m_oDaySourceColumn]) == d.Day
						)
						{
							//add text for each row representing this day to the output
							notes.Append(m_oSource.Rows[s][m_oNameSourceColumn].ToString());
							AppendNote(notes, row, m_oReasonSourceColumn);
							if (m_oTypeSourceColumn != null)
							{
								//produce the name for this leave type
								StringBuilder name = new StringBuilder();
								// The type column is unboxed straight to int, so it must hold
								// Int32 values; any other numeric type throws
								// InvalidCastException.
								int typemask = (int)row[m_oTypeSourceColumn];
								// Names are cached per mask value, so each distinct mask is
								// expanded only once per CalendarData.
								if (m_oTypeNames.Contains(typemask))
								{
									name.Append((string)m_oTypeNames[typemask]);
								}
								else
								{
									// Each leave type whose TypeID shares a bit with the mask adds
									// its abbreviation, comma-joined in array order. With TypeIDs
									// 1, 2 and 4, mask 5 lists the types with IDs 1 and 4. A mask
									// that shares no bits gives an empty name, so only a space is
									// appended.
									foreach (LeaveTypeX type in m_oLeaveTypes)
									{
										if ((typemask & type.TypeID) > 0)
										{
											if (name.Length > 0)
												name.Append(",");
											name.Append(type.Abbreviation);
										}
									}
									m_oTypeNames[typemask] = name.ToString();
								}
								notes.Append(" ");
								notes.Append(name.ToString());
							}
							AppendNote(notes, row, m_oCoveringSourceColumn);
							if (m_oHrsSourceColumn != null)
							{
								// The hours column must hold decimal values for this unbox to
								// work. Zero hours are left out; a value of 7.5 is written as "
								// 7.5hrs".
								decimal hrs = (decimal)row[m_oHrsSourceColumn];
								if (hrs != 0)
								{
									notes.Append(" ");
									notes.Append(hrs.ToString("0.0"));
									notes.Append("hrs");
								}
							}
							// The separator follows every entry, including the last one, so any
							// day with entries ends in a line break or two spaces.
							notes.Append(m_tSeperator);
						}
					}
				}

				//then create an output line for either the start or end of the month
				int monthstart = month;

				// With acceptChanges set to true, LoadDataRow appends the row in the unchanged
				// state. The table has no primary key, so nothing is overwritten and every call
				// adds a row.
				CalendarTable.LoadDataRow(new object [] {monthstart, d.Day, notes.ToString(), year}, true);
				IncrementDays(monthstart, year);
			}

			/// <summary>
			/// Appends a space and the column's text when that part is enabled; a null column means
			/// the option is off, and nothing is written.
			/// </summary>
			private bool AppendNote(StringBuilder notes, System.Data.DataRow row,
				System.Data.DataColumn column)
			{
				if (column == null)
					return false;
				notes.Append(" ");
				notes.Append(row[column].ToString());
				return true;
			}

			/// <summary>
			/// Bound as the report's DataSource by both Run methods.
			/// </summary>
			public System.Data.DataTable CalendarTable;
			public string Title;
			private string m_tSeperator;
			private System.Data.DataTable m_oSource;
			private LeaveCalendarOptionEnum m_iOptionMask;
			private System.Data.DataColumn m_oMonthSourceColumn;
			private System.Data.DataColumn m_oDaySourceColumn;
			private System.Data.DataColumn m_oYearSourceColumn;
			private System.Data.DataColumn m_oCoveringSourceColumn;
			private System.Data.DataColumn m_oReasonSourceColumn;
			private System.Data.DataColumn m_oTypeSourceColumn;
			private System.Data.DataColumn m_oHrsSourceColumn;
			private System.Data.DataColumn m_oNameSourceColumn;
			private System.Data.DataColumn m_oNewMonthColumn;
			private System.Data.DataColumn m_oNewDayColumn;
			private System.Data.DataColumn m_oNewNotesColumn;
			private System.Data.DataColumn m_oNewYearColumn;
			private LeaveTypeX[] m_oLeaveTypes;
            /// <summary>
            /// Maps each type mask to the name string built for it; filled on demand by
            /// AddRowForDay.
            /// </summary>
            private Hashtable m_oTypeNames = new Hashtable();

		}
		#endregion class CalendarData

		/// <summary>
		/// The CalendarData must be stored in m_oData before Run, because GroupHeader1_Format reads
		/// its Title and its month counts during rendering.
		/// </summary>
		public void RunReviewLeave(System.Data.DataTable oDataTable, DateTime start, DateTime stop, LeaveCalendarOptionEnum optionMask, string title, LeaveTypeX[] leaveTypes)
		{
			//cache this information so that we can dynamically generate a calendar layout
			m_oData = new CalendarData(title, oDataTable, optionMask, start, stop, leaveTypes);

			// generate a calendar
			this.DataSource = m_oData.CalendarTable;

			Run();
		}

		/// <summary>
		/// Shows one month, from its first day to its last. IgnoreYear lets rows from any year land
		/// on their month and day, and the month format drops the year to match. Initials is always
		/// combined with IgnoreYear, so the mask is never exactly Initials and entries stay on
		/// separate lines. Null leave types are safe here because the Type flag is never set.
		/// </summary>
		public void RunBirthday(System.Data.DataTable oDataTable, int month, int year, bool initials, string title)
		{
			m_tMonthFormat = "MMMM";
			DateTime start = new DateTime(year, month, 1);
			LeaveCalendarOptionEnum optionMask = LeaveCalendarOptionEnum.IgnoreYear;
			if (initials)
				optionMask = optionMask | LeaveCalendarOptionEnum.Initials;
			m_oData = new CalendarData(title, oDataTable, optionMask, start, start.AddMonths(1).AddDays(-1), null);
			this.DataSource = m_oData.CalendarTable;

			Run();
		}

		/// <summary>
		/// Runs once per month group, taking the month and year from txtM and txtY unboxed to int.
		/// A month with more than 35 cells needs six week rows, so the month name joins the title
		/// and the month label is hidden to shorten the header. Otherwise the title is bold and the
		/// month name appears on its own line.
		/// </summary>
		private void GroupHeader1_Format(object sender, System.EventArgs eArgs)
		{
			int m = (int)txtM.Value;
			int y = (int)txtY.Value;
			DateTime month = new DateTime(y, m, 1);
			string monthname = month.ToString(m_tMonthFormat);
			if (m_oData.CountDays(m, y) > 35)
			{
				lblReportHeader.Font = new System.Drawing.Font(lblReportHeader.Font.FontFamily, 15.75f);
				lblReportHeader.Text = m_oData.Title + " -- " + monthname;
				lblMonth.Visible = false;
				GroupHeader1.Height = lblReportHeader.Height + lblSun.Height + 0.2f;
			}
			else
			{
				lblReportHeader.Font = new System.Drawing.Font(lblReportHeader.Font.FontFamily, 15.75f, FontStyle.Bold);
				lblReportHeader.Text = m_oData.Title;
				lblMonth.Visible = true;
				lblMonth.Text = monthname;
				GroupHeader1.Height = lblReportHeader.Height + lblMonth.Height + lblSun.Height + 0.25f;
			}
			// The weekday labels are pinned to the bottom of the resized header so they sit
			// directly above the first row of cells.
			Label[] days = {lblSun, lblMon, lblTues, lblWed, lblThurs, lblFri, lblSat};
			foreach (Label day in days)
			{
				day.Top = GroupHeader1.Height - day.Height;
			}
		}

		/// <summary>
		/// Colors are reset for every cell first, because the same shape is reused for each detail
		/// band. Padding cells, whose notes begin with a space, are then turned light gray.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			Shape1.BackColor = Color.WhiteSmoke;
			Shape1.LineColor = Color.Black;
			// The shape is made visible only when the day text is not empty; this handler never
			// hides it.
			if (this.txtDay.Text != "")
			{
				Shape1.Visible = true;
			}
			if (this.txtNote.Text.StartsWith(" "))
			{
				Shape1.BackColor = Color.LightGray;
				Shape1.LineColor = Color.LightGray;
			}
		}

		/// <summary>
		/// Controls are bound by index within their sections, so these indexes must match the order
		/// in the .rpx resource. The handlers are attached only after all fields are assigned.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptCalendar.rpx");
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.lblSun = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.lblMon = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.lblTues = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.lblWed = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.lblThurs = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.lblFri = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.lblSat = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[7]));
			this.lblMonth = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[8]));
			this.txtD = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[9]));
			this.txtM = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[10]));
			this.txtY = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[11]));
			this.Shape1 = ((DataDynamics.ActiveReports.Shape)(this.Detail.Controls[0]));
			this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader1_Format);
		}

		#region ActiveReports Designer generated code
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblSun = null;
		private DataDynamics.ActiveReports.Label lblMon = null;
		private DataDynamics.ActiveReports.Label lblTues = null;
		private DataDynamics.ActiveReports.Label lblWed = null;
		private DataDynamics.ActiveReports.Label lblThurs = null;
		private DataDynamics.ActiveReports.Label lblFri = null;
		private DataDynamics.ActiveReports.Label lblSat = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.Label lblMonth = null;
		private DataDynamics.ActiveReports.TextBox txtD = null;
		private DataDynamics.ActiveReports.TextBox txtM = null;
		private DataDynamics.ActiveReports.TextBox txtY = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.Shape Shape1 = null;
		private DataDynamics.ActiveReports.TextBox txtNote = null;
		private DataDynamics.ActiveReports.TextBox txtDay = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		#endregion
		/// <summary>
		/// Set by the Run methods before rendering and read by GroupHeader1_Format.
		/// </summary>
		private CalendarData m_oData;
		/// <summary>
		/// The default shows the month name followed by the four-digit year; RunBirthday switches
		/// it to the name alone.
		/// </summary>
		private string m_tMonthFormat = "MMMM  yyyy";
	}
}
