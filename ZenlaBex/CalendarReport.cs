/*
 * Builds month-grid calendars as flat tables of day cells and hands them to the ActiveReports
 * engine to print. RunReviewLeave and RunBirthday each turn a source DataTable of dated entries
 * into one row per calendar cell. Each row carries the month's name-and-year label, and padding
 * days borrowed from the neighbouring months make each month start and end on whole weeks; the
 * weekday of realStart sets where a week begins. A cell's note joins the person text of every
 * matching entry. InitializeReport runs first so the fields point at controls of the loaded
 * layout. Detail_Format then shades each cell whose note begins with a space.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using System.Data; 


namespace ZenlaBex
{
	/// <summary>
	/// Calendar report showing one month grid per group.
	/// </summary>
	public class CalendarReport : ActiveReport
	{
 
		/// <summary>
		/// Section and control fields start null and are assigned by InitializeReport from the
		/// loaded layout.
		/// </summary>
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.TextBox txtMonth = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		/// <summary>
		/// Background rectangle of a day cell; Detail_Format recolours it for each detail row.
		/// </summary>
		private DataDynamics.ActiveReports.Shape Shape1 = null;
		private DataDynamics.ActiveReports.TextBox txtNote = null;
		private DataDynamics.ActiveReports.TextBox txtDay = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;

		public CalendarReport()
		{
			InitializeReport();
			// Set after InitializeReport, so the layout is loaded first and these assignments are
			// the last ones made to page setup.
			this.PageSettings.Orientation = PageOrientation.Landscape;
			this.PageSettings.Margins.Bottom = 0.5f;	
			this.PageSettings.Margins.Top	= 0.5f;	
			this.PageSettings.Margins.Left	= 0.75f;	
			this.PageSettings.Margins.Right	= 0.75f;
			// Left and right margins are equal, so mirroring them on facing pages leaves the
			// printable area unchanged.
			this.PageSettings.MirrorMargins = true;

		}

		/// <summary>
		/// Fills the report with every month from start's month through stop's month inclusive,
		/// across years. oDataTable needs Year, Month and Day columns that convert to integers,
		/// plus Initials when initials is true, or Person and Covering otherwise. A DBNull in Year,
		/// Month or Day makes Convert.ToInt32 throw. title goes into the page header. If stop's
		/// year, or within one year stop's month, is earlier than start's, no month is produced and
		/// the report runs on an empty table.
		/// </summary>
		public void RunReviewLeave(DataTable	oDataTable,DateTime start,DateTime stop,bool	initials,string	title) 
		{

			lblReportHeader.Text = title;
			// With initials, each entry becomes its initials followed by a space, all on one line;
			// otherwise each entry is "person covering" followed by a newline, so names stack
			// inside the cell. An empty strCol turns the covering text off.
			string	strCol			=	initials?""	:	"Covering";			
			string	strPerson		=	initials?"Initials"	:	"Person";
			string	strReturn		=	initials?" "		:	"\n";

			// One row per grid cell, in display order; Year is the displayed month's year even for
			// padding days borrowed from a neighbouring month.
			DataTable	oResultTable	=	new	DataTable();
			oResultTable.Columns.Add("Month",typeof(string));
			oResultTable.Columns.Add("Day",typeof(int));
			oResultTable.Columns.Add("Notes",typeof(string));
			oResultTable.Columns.Add("Year",typeof(int));

			// The start year runs from start.Month to December, the stop year from January to
			// stop.Month, and years between are whole. Example: March of one year to February two
			// years later gives 10 + 12 + 2 = 24 months.
			for (int year = start.Year;year <= stop.Year; year++)
			{
				int start_month;
				int stop_month;

				if (start.Year != stop.Year)
				{
					if (year == start.Year)
					{
						stop_month = 12;
						start_month = start.Month;
					}
					else
					{
						if (year == stop.Year)
						{
							stop_month = stop.Month;
							start_month = 1;
						}
						else
						{
							stop_month = 12;
							start_month = 1;
						}
					}
				}
				else
				{
					// A single-year span uses start.Month through stop.Month.
					stop_month = stop.Month;
					start_month = start.Month;
				}

				for (int month = start_month; month <= stop_month;month++)
				{
					DateTime tempDateMonth = new DateTime(year,month,1);
					string	note = "";
					string strMonth = tempDateMonth.ToString("MMMM") + " " + year.ToString();
					// Only the weekday of this fixed date is used: it is the weekday of the first
					// column of every week in the grid.
					DateTime	realStart = new DateTime(2004,2,1);

					//Find month One
					int	prev = tempDateMonth.AddMonths(-1).Month;			
					// For January the previous month is December of the year before; year is
					// lowered only to build that date and raised again right after.
					if (prev == 12)
						year--;
			
					DateTime temp_date_time = new	DateTime(year,prev,DateTime.DaysInMonth(year,prev));

			
					if (prev == 12)
						year++;			

					// Steps back from the previous month's last day to the nearest week-start
					// weekday, the grid's top-left cell. Example: if the 1st falls three weekdays
					// after the week start, this lands three days before the 1st and the next loop
					// emits three padding rows. If the 1st is itself the week start, it lands
					// seven days back, but the next loop stops at once and emits none.
					while (temp_date_time.DayOfWeek !=	realStart.DayOfWeek)
					{
						temp_date_time = temp_date_time.AddDays(-1);
					}
		
					while (temp_date_time.DayOfWeek !=	tempDateMonth.DayOfWeek)
					{				
						// Leading padding notes start empty rather than with a space, so
						// Detail_Format leaves these cells unshaded in this method.
						note	=	"";
						// Every source row is scanned for each cell, so the cost grows with cells
						// times source rows; several entries on one day are joined in source-row
						// order.
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Year"]) == temp_date_time.Year)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
								{

									if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
									{						
										note = note + oDataTable.Rows[index][strPerson].ToString();							
										if (strCol.Length>0)
										{
											note	+=	" "	;	
											note	+=	oDataTable.Rows[index][strCol] .ToString();
										}
										note	+=	strReturn;
									}
								}
							}
						}
						// oResultTable has no primary key, so LoadDataRow appends a new row each
						// time.
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note,year},true);
						temp_date_time = temp_date_time.AddDays(1);
					}
			
					// In-month cells match on the displayed year and month, one row per day from 1
					// to the month's length.
					for (int	day_loop = 1;day_loop	<=	DateTime.DaysInMonth(year,month);day_loop++)
					{
						note	=	"";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Year"]) == year)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == tempDateMonth.Month)
								{

									if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == day_loop)
									{
										note	+=	oDataTable.Rows[index][strPerson]	.ToString()			;
										if (strCol.Length>0)
										{
											note	+=	" "	;	
											note	+=	oDataTable.Rows[index][strCol] .ToString();
										}
										note	+=	strReturn;
									}
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,day_loop ,note,year},true);
					}

					//Find month 2
					int	next = month + 1;
					// December rolls over to January of the next year; year is raised only to
					// build that date and lowered back right after, so the outer loops keep the
					// current year.
					if (next == 13)
					{
						year++;
						next = 1;
					}

					temp_date_time = new	DateTime(year,next,1);

					if (next == 1)
						year--;

					// Trailing padding runs from the next month's 1st up to the day before the
					// week-start weekday, completing the last week. When the next month begins on
					// the week start, no rows are added. These cells keep the current month's
					// label.
					while (temp_date_time.DayOfWeek != realStart.DayOfWeek)
					{
						// The leading space marks the cell for grey shading in Detail_Format.
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Year"]) == temp_date_time.Year)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
								{

									if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
									{
										note	+=	oDataTable.Rows[index][strPerson]	.ToString()			;
										if (strCol.Length>0)
										{
											note	+=	" "	;	
											note	+=	oDataTable.Rows[index][strCol] .ToString();
										}
										note	+=	strReturn;
									}
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note,year},true);
						temp_date_time = temp_date_time.AddDays(1);
					}				
				}
			}

			// The data source must be assigned before Run so the engine renders from this table.
			this.DataSource = oResultTable;
			this.Run();
		}
		/// <summary>
		/// Builds the same grid as RunReviewLeave, but entries match on Month and Day only, so an
		/// entry from any year appears every year. oDataTable needs Month, Day, and either Person
		/// or Initials. When start_month is smaller, months run from start_month to stop_month;
		/// otherwise they run from start_month to December, then January to stop_month of the next
		/// year. Example: 11 and 2 give four months, November to February; 5 and 5 give thirteen.
		/// </summary>
		public void RunBirthday(DataTable	oDataTable,int	start_month,int	stop_month,bool	initials,string	title) 
		{

			lblReportHeader.Text = title;			
			string	strPerson		=	initials?"Initials"	:	"Person";
			string	strReturn		=	initials?" "		:	"\n";

			DataTable	oResultTable	=	new	DataTable();
			oResultTable.Columns.Add("Month",typeof(string));
			oResultTable.Columns.Add("Day",typeof(int));
			oResultTable.Columns.Add("Notes",typeof(string));			


			// The calendar year comes from the system clock, not from an argument.
			int	year = DateTime.Now.Year;


			if (start_month < stop_month)
			{
				for (int month = start_month; month <= stop_month;month++)
				{
					DateTime tempDateMonth = new DateTime(year,month,1);
					string	note = "";
					string strMonth = tempDateMonth.ToString("MMMM") + " " + year.ToString();
					DateTime	realStart = new DateTime(2004,2,1);

					//Find month One
					int	prev = tempDateMonth.AddMonths(-1).Month;			
					if (prev == 12)
						year--;
			
					DateTime temp_date_time = new	DateTime(year,prev,DateTime.DaysInMonth(year,prev));

			
					if (prev == 12)
						year++;			

					while (temp_date_time.DayOfWeek !=	realStart.DayOfWeek)
					{
						temp_date_time = temp_date_time.AddDays(-1);
					}

					while (temp_date_time.DayOfWeek !=	tempDateMonth.DayOfWeek)
					{				
						// In this method every padding note starts with a space, so both leading
						// and trailing padding cells are shaded.
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
								{
									note = note + oDataTable.Rows[index][strPerson].ToString() + strReturn;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note},true);
						temp_date_time = temp_date_time.AddDays(1);
					}

					for (int	day_loop = 1;day_loop	<=	DateTime.DaysInMonth(year,month);day_loop++)
					{
						note	=	"";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == tempDateMonth.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == day_loop)
								{
									note	+=	oDataTable.Rows[index][strPerson]	.ToString()	+	strReturn	;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,day_loop ,note},true);
					}

					//Find month 2
					int	next = month + 1;
					if (next == 13)
					{
						year++;
						next = 1;
					}

					// year is not lowered again here. The raise only happens when month is 12,
					// which is always the last pass of its loop, and the wrapped branch reassigns
					// year afterwards.
					temp_date_time = new	DateTime(year,next,1);

					while (temp_date_time.DayOfWeek != realStart.DayOfWeek)
					{
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
								{
									note	+=	oDataTable.Rows[index][strPerson]	.ToString()	+	strReturn	;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note},true);
						temp_date_time = temp_date_time.AddDays(1);
					}				
				}
			}
			else
			{
				// Wrapped range, including start_month equal to stop_month: the first half runs to
				// December of the current year.
				for (int month = start_month; month <= 12;month++)
				{
					DateTime tempDateMonth = new DateTime(year,month,1);
					string	note = "";
					string strMonth = tempDateMonth.ToString("MMMM") + " " + year.ToString();
					DateTime	realStart = new DateTime(2004,2,1);

					//Find month One
					int	prev = tempDateMonth.AddMonths(-1).Month;			
					if (prev == 12)
						year--;
			
					DateTime temp_date_time = new	DateTime(year,prev,DateTime.DaysInMonth(year,prev));

			
					if (prev == 12)
						year++;			

					while (temp_date_time.DayOfWeek !=	realStart.DayOfWeek)
					{
						temp_date_time = temp_date_time.AddDays(-1);
					}

					while (temp_date_time.DayOfWeek !=	tempDateMonth.DayOfWeek)
					{				
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
								{
									note = note + oDataTable.Rows[index][strPerson].ToString() + strReturn;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note},true);
						temp_date_time = temp_date_time.AddDays(1);
					}

					for (int	day_loop = 1;day_loop	<=	DateTime.DaysInMonth(year,month);day_loop++)
					{
						note	=	"";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == tempDateMonth.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == day_loop)
								{
									note	+=	oDataTable.Rows[index][strPerson]	.ToString()	+	strReturn	;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,day_loop ,note},true);
					}

					//Find month 2
					int	next = month + 1;
					if (next == 13)
					{
						year++;
						next = 1;
					}

					temp_date_time = new	DateTime(year,next,1);

					while (temp_date_time.DayOfWeek != realStart.DayOfWeek)
					{
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
								{
									note	+=	oDataTable.Rows[index][strPerson]	.ToString()	+	strReturn	;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note},true);
						temp_date_time = temp_date_time.AddDays(1);
					}		
				}

				// The second half of a wrapped range uses January through stop_month of the next
				// year by the clock.
				year = DateTime.Now.AddYears(1).Year;
				
				for (int month = 1; month <= stop_month;month++)
				{
					DateTime tempDateMonth = new DateTime(year,month,1);
					string	note = "";
					string strMonth = tempDateMonth.ToString("MMMM") + " " + year.ToString();
					DateTime	realStart = new DateTime(2004,2,1);

					//Find month One
					int	prev = tempDateMonth.AddMonths(-1).Month;			
					if (prev == 12)
						year--;
			
					DateTime temp_date_time = new	DateTime(year,prev,DateTime.DaysInMonth(year,prev));

			
					if (prev == 12)
						year++;			

					while (temp_date_time.DayOfWeek !=	realStart.DayOfWeek)
					{
						temp_date_time = temp_date_time.AddDays(-1);
					}

					while (temp_date_time.DayOfWeek !=	tempDateMonth.DayOfWeek)
					{				
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
								{
									note = note + oDataTable.Rows[index][strPerson].ToString() + strReturn;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note},true);
						temp_date_time = temp_date_time.AddDays(1);
					}

					for (int	day_loop = 1;day_loop	<=	DateTime.DaysInMonth(year,month);day_loop++)
					{
						note	=	"";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == tempDateMonth.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == day_loop)
								{
									note	+=	oDataTable.Rows[index][strPerson]	.ToString()	+	strReturn	;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,day_loop ,note},true);
					}

					//Find month 2
					int	next = month + 1;
					if (next == 13)
					{
						year++;
						next = 1;
					}

					temp_date_time = new	DateTime(year,next,1);

					while (temp_date_time.DayOfWeek != realStart.DayOfWeek)
					{
						note	=	" ";
						for (int	index	=	0;index	<	oDataTable.Rows.Count; index++)
						{
							if (System.Convert.ToInt32(oDataTable.Rows[index]["Month"]) == temp_date_time.Month)
							{
								if (System.Convert.ToInt32(oDataTable.Rows[index]["Day"]) == temp_date_time.Day)
								{
									note	+=	oDataTable.Rows[index][strPerson]	.ToString()	+	strReturn	;
								}
							}
						}
						oResultTable.LoadDataRow(new object[] { strMonth,temp_date_time.Day,note},true);
						temp_date_time = temp_date_time.AddDays(1);
					}		

				}
			}
 
		
			this.DataSource = oResultTable;
			this.Run();
		}
		
		/// <summary>
		/// Runs once per detail row on the same Shape1, so colours are reset first; otherwise a
		/// grey cell's colours would carry over into the next one. A non-empty day number makes the
		/// rectangle visible, and a note starting with a space greys both the fill and the border.
		/// </summary>
		private void Detail_Format(	object sender, EventArgs eArgs)
		{
			Shape1.BackColor = System.Drawing.Color.WhiteSmoke;
			Shape1.LineColor = System.Drawing.Color.Black;
					
			if (this.txtDay.Text != "")
				this.Shape1.Visible = true;

			if (this.txtNote.Text.StartsWith(" ")) 
			{
				Shape1.BackColor = System.Drawing.Color.LightGray;
				Shape1.LineColor = System.Drawing.Color.LightGray;
			}
		}

		/// <summary>
		/// Stamps the print date on each page in the current culture's short date pattern.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.lblDatebot.Text = DateTime.Now.ToShortDateString();
		}
		#region ActiveReports Designer generated code




		/// <summary>
		/// Loads the layout embedded under the namespace-qualified resource name, then binds fields
		/// by section name and by control index. The control order in the layout must match these
		/// indexes; otherwise a cast throws or a field binds to the wrong control. The Format
		/// handlers are wired last, after the controls they use are bound.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.CalendarReport.rpx");

			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[0]));
			this.Shape1 = ((DataDynamics.ActiveReports.Shape)(this.Detail.Controls[0]));
			this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			
			this.Detail.Format += new EventHandler(Detail_Format);
			this.PageFooter.Format += new EventHandler(PageFooter_Format);
		}

		#endregion
	}
}
