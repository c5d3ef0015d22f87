/*
 * Prints a timecard grid report per employee using ActiveReports, and reports its own progress and
 * accepts cancellation through IAsyncProgress. A constructor loads the .rpx layout, either from a
 * file under a given root or from the embedded resource. MyInit then binds every section and
 * control field by name and index, and hooks up the Format handlers. Init must be called next: it
 * hides or shows sections according to the period length, the signature option and the
 * one-employee-per-page option, and binds the DataTable. While the report runs, each Format
 * handler can rewrite decimal hours as h:mm and arrange the payroll totals, and the employee
 * header advances the progress counter and checks Cancel.
 */
using System;
using WelleFen;
using System.Data;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace TorvaTor
{
	/// <summary>
	/// Summary description for rptTimecard_Grid.
	/// </summary>
	public class rptTimecard_Grid
		: DataDynamics.ActiveReports.ActiveReport, WelleFen.IAsyncProgress
	{
        #region IAsyncProgress Implementation

        /// <summary>
        /// Progress text returned by GetCurrent; EmployeeHeader_Format sets it to the current
        /// employee's name.
        /// </summary>
        private string m_tCurrentText = "";
        /// <summary>
        /// Counts the employee headers formatted so far. It can pass m_iTotal, so GetCurrent clamps
        /// it.
        /// </summary>
        private int m_iCurrent = 0;
        private int m_iTotal = 0;
        /// <summary>
        /// When true, the report stops at the next employee header that is formatted.
        /// </summary>
        private bool m_fCancel = false;
        /// <summary>
        /// Holds whatever the Exception setter stores; nothing else in this class assigns it.
        /// </summary>
        private System.Exception m_oException = null;

		public System.Exception Exception
		{
			get
			{
                // The property accessors and GetCurrent all lock on the report instance, so a
                // caller polling from another thread reads whole values.
                lock(this)
                {
				    return m_oException;
                }
			}
			set
			{
                lock (this)
                {
				    m_oException = value;
                }
			}
		}

		/// <summary>
		/// Read by EmployeeHeader_Format once per employee, so a cancel takes effect only when the
		/// next employee header is formatted.
		/// </summary>
		public bool Cancel
		{
			get
			{
                lock (this)
                {
				    return m_fCancel;
                }
			}
			set
			{
                lock (this)
                {
				    m_fCancel = value;
                }
			}
		}

		/// <summary>
		/// Returns the progress clamped to Total. For example, with a current count of 12 and a
		/// total of 10, progress comes back as 10, so a progress bar never overflows.
		/// </summary>
		public void GetCurrent(out string text,out int progress)
		{
            lock (this)
            {
			    if(m_iCurrent < m_iTotal)
				    progress = m_iCurrent;
			    else
				    progress = m_iTotal;
			    text = m_tCurrentText;
            }
		}

		/// <summary>
		/// Expected number of employee headers; Init sets the backing field straight from its total
		/// argument.
		/// </summary>
		public int Total
		{
			get
			{
                lock (this)
                {
				    return m_iTotal;
			    }
			}
			set
			{
                lock (this)
                {
    		        m_iTotal = value;
                }
			}
		}

		/// <summary>
		/// Because this method hides the base overload, the this.LoadLayout call in
		/// InitializeReport binds here and does nothing. The layout the constructor loaded through
		/// base.LoadLayout, possibly from disk, therefore stays in effect.
		/// </summary>
		public void LoadLayout(Type type, string name)
		{
		}
		#endregion

		/// <summary>
		/// When true, MungeHours rewrites numeric hour text boxes as hours and minutes; set from
		/// Init's hhmmHoursFormat.
		/// </summary>
		private bool m_fOldHHMMHoursFormat = false;
		private bool m_fOneEmployeePerPage = false;

		/// <summary>
		/// Date range text starting with ", ", so that it can be appended directly after the
		/// employee name in the header. It stays null until Init runs, and concatenating null adds
		/// nothing.
		/// </summary>
		string m_tPeriod;

		/// <summary>
		/// Set by InitializeReport from the loaded layout's sections and their control indexes.
		/// </summary>
		private DataDynamics.ActiveReports.PageHeader PageHeader=null;
		private DataDynamics.ActiveReports.GroupHeader EmployeeHeader=null;
		private DataDynamics.ActiveReports.Label lblReportHeader=null;
		private DataDynamics.ActiveReports.TextBox EmployeeName=null;
		private DataDynamics.ActiveReports.GroupHeader SignatureHeader=null;
		private DataDynamics.ActiveReports.GroupHeader PayrollGroupHeader=null;
		private DataDynamics.ActiveReports.Label lblPayroll=null;
		private DataDynamics.ActiveReports.TextBox txtPayrollStart=null;
		private DataDynamics.ActiveReports.GroupHeader PayrollGroupHeader2=null;
		private DataDynamics.ActiveReports.GroupHeader WeekGroupHeader=null;
		private DataDynamics.ActiveReports.Label Label1=null;
		private DataDynamics.ActiveReports.Label Label2=null;
		private DataDynamics.ActiveReports.Label Label3=null;
		private DataDynamics.ActiveReports.Label Label4=null;
		private DataDynamics.ActiveReports.Label Label5=null;
		private DataDynamics.ActiveReports.Label Hours11=null;
		private DataDynamics.ActiveReports.Label Label7=null;
		private DataDynamics.ActiveReports.Label Label9=null;
		private DataDynamics.ActiveReports.Label Hours12=null;
		private DataDynamics.ActiveReports.Label lblWeekOf=null;
		private DataDynamics.ActiveReports.TextBox txtWeekStart=null;
		private DataDynamics.ActiveReports.Label Label12=null;
		private DataDynamics.ActiveReports.Label Label13=null;
		private DataDynamics.ActiveReports.Label Label20=null;
		private DataDynamics.ActiveReports.Label Label21=null;
		private DataDynamics.ActiveReports.Label Label22=null;
		private DataDynamics.ActiveReports.Label Label23=null;
		private DataDynamics.ActiveReports.Label Label24=null;
		private DataDynamics.ActiveReports.Label Label25=null;
		private DataDynamics.ActiveReports.Label Label26=null;
		private DataDynamics.ActiveReports.Label Label=null;
		private DataDynamics.ActiveReports.Label Label8=null;
		private DataDynamics.ActiveReports.Label Label6=null;
		private DataDynamics.ActiveReports.Label Label10=null;
		private DataDynamics.ActiveReports.Line Line1=null;
		private DataDynamics.ActiveReports.Detail Detail=null;
		private DataDynamics.ActiveReports.TextBox txtDay=null;
		private DataDynamics.ActiveReports.TextBox txtDate=null;
		private DataDynamics.ActiveReports.TextBox IN1=null;
		private DataDynamics.ActiveReports.Line Line2=null;
		private DataDynamics.ActiveReports.TextBox OUT1=null;
		private DataDynamics.ActiveReports.TextBox HOURS1=null;
		private DataDynamics.ActiveReports.TextBox IN2=null;
		private DataDynamics.ActiveReports.TextBox OUT2=null;
		private DataDynamics.ActiveReports.TextBox HOURS2=null;
		private DataDynamics.ActiveReports.TextBox IN3=null;
		private DataDynamics.ActiveReports.TextBox OUT3=null;
		private DataDynamics.ActiveReports.TextBox HOURS3=null;
		private DataDynamics.ActiveReports.TextBox PaidLeaveHours=null;
		private DataDynamics.ActiveReports.TextBox HolidayHours=null;
		private DataDynamics.ActiveReports.TextBox TotalHours=null;
		private DataDynamics.ActiveReports.TextBox TextBox2=null;
		private DataDynamics.ActiveReports.TextBox TextBox3=null;
		private DataDynamics.ActiveReports.TextBox TextBox4=null;
		private DataDynamics.ActiveReports.TextBox TextBox5=null;
		private DataDynamics.ActiveReports.TextBox TextBox6=null;
		private DataDynamics.ActiveReports.TextBox TextBox=null;
		private DataDynamics.ActiveReports.GroupFooter WeekGroupFooter=null;
		private DataDynamics.ActiveReports.TextBox txtWeeklyTotal=null;
		private DataDynamics.ActiveReports.Line lnWeeklyTotal=null;
		private DataDynamics.ActiveReports.GroupFooter PayrollGroupFooter2=null;
		private DataDynamics.ActiveReports.Label lblTOT2PaidLeave=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2PaidLeave=null;
		private DataDynamics.ActiveReports.Label lblTOT2Regular=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2Regular=null;
		private DataDynamics.ActiveReports.Label lblTOT2OT=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2OT=null;
		private DataDynamics.ActiveReports.Label lblTOT2Holiday=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2Holiday=null;
		private DataDynamics.ActiveReports.Label lblTOT2=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2=null;
		private DataDynamics.ActiveReports.Label lblTOT2PendingLeave=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2PendingLeave=null;
		private DataDynamics.ActiveReports.Label lblTOT2PendingTime=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2PendingTime=null;
		private DataDynamics.ActiveReports.Label lblTOT2X2=null;
		private DataDynamics.ActiveReports.TextBox txtTOT2X2=null;
		private DataDynamics.ActiveReports.GroupFooter PayrollGroupFooter=null;
		private DataDynamics.ActiveReports.Label lblPayrollTotal=null;
		private DataDynamics.ActiveReports.Label lblPayrollHours=null;
		private DataDynamics.ActiveReports.TextBox txtTOTPaidLeave=null;
		private DataDynamics.ActiveReports.Label lblTOTPaidLeave=null;
		private DataDynamics.ActiveReports.Label lblTOTPendingTime=null;
		private DataDynamics.ActiveReports.Label lblTOTOT=null;
		private DataDynamics.ActiveReports.TextBox txtTOTPendingTime=null;
		private DataDynamics.ActiveReports.TextBox txtTOTOT=null;
		private DataDynamics.ActiveReports.TextBox txtTOT=null;
		private DataDynamics.ActiveReports.Label lblTOTRegular=null;
		private DataDynamics.ActiveReports.TextBox txtTOTRegular=null;
		private DataDynamics.ActiveReports.Label lblTOTPendingLeave=null;
		private DataDynamics.ActiveReports.TextBox txtTOTPendingLeave=null;
		private DataDynamics.ActiveReports.Label lblTOTHoliday=null;
		private DataDynamics.ActiveReports.TextBox txtTOTHoliday=null;
		private DataDynamics.ActiveReports.Label lblTOT=null;
		private DataDynamics.ActiveReports.Line lineTOT=null;
		private DataDynamics.ActiveReports.Label lblTOTX2=null;
		private DataDynamics.ActiveReports.TextBox txtTOTX2=null;
		private DataDynamics.ActiveReports.GroupFooter SignatureFooter=null;
		private DataDynamics.ActiveReports.Label lblReportFooterNotes2=null;
		private DataDynamics.ActiveReports.Label lblReportFooterText=null;
		private DataDynamics.ActiveReports.Label lblReportFooterText10=null;
		private DataDynamics.ActiveReports.Line lblReportFooter13=null;
		private DataDynamics.ActiveReports.Line lblReportFooterLine18=null;
		private DataDynamics.ActiveReports.Label lblReportFooterText2=null;
		private DataDynamics.ActiveReports.Label lblReportFooterText11=null;
		private DataDynamics.ActiveReports.Line lblReportFooterLine14=null;
		private DataDynamics.ActiveReports.Line lblReportFooterLine20=null;
		private DataDynamics.ActiveReports.Line lblReportFooterLine10=null;
		private DataDynamics.ActiveReports.Line lblReportFooter11=null;
		private DataDynamics.ActiveReports.GroupFooter EmployeeFooter=null;
		private DataDynamics.ActiveReports.PageFooter PageFooter=null;
		private DataDynamics.ActiveReports.Label lblDatebot=null;
		private DataDynamics.ActiveReports.TextBox txtPages=null;
		private DataDynamics.ActiveReports.Label lblPage=null;

		/// <summary>
		/// Always uses the layout embedded as a resource in this assembly.
		/// </summary>
		public rptTimecard_Grid()
		{
			base.LoadLayout(this.GetType(), "TorvaTor.rptTimecard_Grid.rpx");
			MyInit();
		}

		public rptTimecard_Grid(string root)
		{
			// The root is joined by plain concatenation, so it has to end with a directory
			// separator for the file to be found.
			string l_tPath = root + "rptTimecard_Grid.rpx";

			// An empty root, or a root where the file is missing, falls back to the embedded
			// layout, so the report always gets a layout.
			if(root != "" && System.IO.File.Exists(l_tPath) == true)
			{
				base.LoadLayout(l_tPath);
			}
			else
			{
				base.LoadLayout(this.GetType(), "TorvaTor.rptTimecard_Grid.rpx");
			}

			// Runs only after a layout is loaded, because MyInit looks up sections and controls in
			// it.
			MyInit();
		}

		void MyInit()
		{
			// Must come first: the text boxes used below are null until InitializeReport binds
			// them.
			this.InitializeReport ();
			string format = NullableDate.GetShortDateYYFormatString();
		
			// Casting to object makes this a plain reference test, so any comparison operators the
			// control type defines are bypassed.
			if((object)txtWeekStart != null)
				txtWeekStart.OutputFormat = format;
			if((object)txtPayrollStart != null)
				txtPayrollStart.OutputFormat = format;

			rptMatrix.InitReportHeaders(
				this,this.lblDatebot,true);

		}

		/// <summary>
		/// Initialize the report with the specified values.
		/// </summary>
		public void Init(DataTable table,
			DateTime start,DateTime stop,bool hhmmHoursFormat,
			bool signature,bool oneEmployeePerPage,int total)
		{
			// Call this after construction and before running the report. The period text set here
			// is read by EmployeeHeader_Format for every employee.
			m_tPeriod = ", " + NullableDate.FormatDateRange(start,stop,DateFormat.ddMMMyyyy);
			m_fOneEmployeePerPage = oneEmployeePerPage;

			// A period of at most seven days is printed as one week. For example, a stop six days
			// after the start gives 6 <= 7, so the payroll header, the per-week total and the
			// "week of" fields are hidden, and the payroll total is relabelled as the weekly
			// total.
			if(stop.Subtract(start).TotalDays <= 7)
			{
				this.lblPayrollTotal.Text = "Weekly Total";
				this.PayrollGroupHeader.Visible = false;
				this.lnWeeklyTotal.Visible = false;
				this.txtWeeklyTotal.Visible = false;
				this.WeekGroupFooter.Height = (float)(0.15);
				this.lblWeekOf.Visible = false;
				this.txtWeekStart.Visible = false;
				// The hidden payroll header is still resized to the height of the employee header
				// label.
				this.PayrollGroupHeader.Height = this.lblReportHeader.Height;
			}

			// Stored for MungeHours, which every Format handler except EmployeeHeader_Format and
			// PageFooter_Format calls.
			m_fOldHHMMHoursFormat = hhmmHoursFormat;
			SignatureFooter.Visible = signature;

			// Exactly one payroll footer stays visible. One employee per page keeps
			// PayrollGroupFooter, which is stacked vertically, and hides PayrollGroupFooter2.
			// Otherwise PayrollGroupFooter2, laid out side by side, is kept.
			if(oneEmployeePerPage == true)
			{
				PayrollGroupFooter2.Visible = false;

				if(signature == true)
				{
					// With signatures, the signature block is pushed to the bottom of the page and
					// the page break comes after it. Without signatures, the break follows the
					// employee footer instead.
					SignatureFooter.PrintAtBottom = true;
					SignatureFooter.NewPage = DataDynamics.ActiveReports.NewPage.After;
				}
				else
				{
					EmployeeFooter.NewPage = DataDynamics.ActiveReports.NewPage.After;
				}
		
			}
			else
			{
				PayrollGroupFooter.Visible = false;
			}
			// Assigns the field directly rather than through the locked Total setter; it is done
			// before the data is bound.
			m_iTotal = total;
			// Bound last, after all section visibility and sizes are settled, so that the run sees
			// the final layout.
			this.DataSource = table;
		}
		private void EmployeeHeader_Format(object sender, System.EventArgs eArgs)
		{
			// A null employee name prints as the literal "Null" rather than throwing.
			object o = this.EmployeeName.Value;
			string t = (o == null ? "Null" : o.ToString());
			lblReportHeader.Text = "Timecards and Paid Leave for " + t + m_tPeriod;
			m_tCurrentText = t;
			// Advances by one for each employee header formatted; GetCurrent keeps the value
			// within Total.
			m_iCurrent++;
			// Pumps pending window messages so that the UI can react, for example to a cancel
			// request, while formatting runs on this thread.
			Application.DoEvents();
			// Stop ends the run at this employee header, so the report's output stops there.
			if(this.Cancel == true)
				this.Stop();
		}

		/// <summary>
		/// Converts the hour text boxes of each detail row when the h:mm option is on.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			MungeHours(Detail.Controls);
		}

		/// <summary>
		/// Applies the same h:mm conversion to the weekly total text boxes.
		/// </summary>
		private void WeekGroupFooter_Format(object sender, System.EventArgs eArgs)
		{
			MungeHours(WeekGroupFooter.Controls);
		}

		/// <summary>
		/// Side-by-side totals: each label sits at the top of the footer with its value directly
		/// below it, and horizontal placement comes from the layout.
		/// </summary>
		private void PayrollGroupFooter2_Format(object sender, System.EventArgs eArgs)
		{
			MungeHours(PayrollGroupFooter2.Controls);

			TotalGroup[] tgroups = new TotalGroup[]
			{
				new TotalGroup(lblTOT2PaidLeave,txtTOT2PaidLeave),
				new TotalGroup(lblTOT2PendingLeave,txtTOT2PendingLeave),
				new TotalGroup(lblTOT2Regular,txtTOT2Regular),
				new TotalGroup(lblTOT2OT,txtTOT2OT),
				new TotalGroup(lblTOT2X2,txtTOT2X2),
				new TotalGroup(lblTOT2Holiday,txtTOT2Holiday),
				new TotalGroup(lblTOT2PendingTime,txtTOT2PendingTime),
				new TotalGroup(lblTOT2,txtTOT2)
			};

			// Makes every pair visible again on each format, so that pairs hidden for an earlier
			// employee show once more.
			foreach(TotalGroup tgroup in tgroups)
			{
				tgroup.Label.Visible = true;
				tgroup.Label.Top = 0;
				tgroup.Text.Visible = true;
				tgroup.Text.Top = tgroup.Label.Height;
			}				

			// The pending labels are hidden only when both pending values are boxed doubles equal
			// to zero, so null or DBNull values keep them visible. Their text boxes stay visible
			// in every case.
			if(txtTOT2PendingTime.Value is double && 
				txtTOT2PendingLeave.Value is double &&
				(double)txtTOT2PendingLeave.Value == 0 && 
				(double)txtTOT2PendingTime.Value == 0)
			{
				lblTOT2PendingLeave.Visible = false;
				lblTOT2PendingTime.Visible = false;
			}
		}



		/// <summary>
		/// Vertical totals list: each non-zero total gets its own row, zero totals are removed
		/// without leaving a gap, and the grand total goes below them with a rule line.
		/// </summary>
		private void PayrollGroupFooter_Format(object sender, System.EventArgs eArgs)
		{
			MungeHours(PayrollGroupFooter.Controls);

			TotalGroup[] tgroups = new TotalGroup[]
			{
				new TotalGroup(lblTOTPaidLeave,txtTOTPaidLeave),
				new TotalGroup(lblTOTPendingLeave,txtTOTPendingLeave),
				new TotalGroup(lblTOTRegular,txtTOTRegular),
				new TotalGroup(lblTOTOT,txtTOTOT),
				new TotalGroup(lblTOTX2,txtTOTX2),
				new TotalGroup(lblTOTHoliday,txtTOTHoliday),
				new TotalGroup(lblTOTPendingTime,txtTOTPendingTime),
				new TotalGroup(lblTOT,txtTOT)
			};

			// Rows start just below the payroll total label. For example, a label Top of 0.1 and
			// Height of 0.2 puts the first row at 0.3.
			float top = (float)(lblPayrollTotal.Top + lblPayrollTotal.Height);

			foreach(TotalGroup tgroup in tgroups)
			{
				// Every pair except the grand total is shown or hidden by its value; the grand
				// total is always positioned.
				if(tgroup.Label != lblTOT)
				{
					// Check the stuff for visibility.

					object zero = tgroup.Text.Value;
					double value;
					try
					{
						// The unboxing cast works only when the value is a boxed double. Any other
						// type ends up in the catch block.
						value = (double)zero;
					}
					catch(System.Exception e)
					{
						System.Text.StringBuilder tMessage = 
							new System.Text.StringBuilder();

						tMessage.Append("Conversion error when converting textbox value to double. (Textbox=");
						tMessage.Append(tgroup.Text.Name);
						tMessage.Append(", datafield=");
						tMessage.Append(tgroup.Text.DataField);
						tMessage.Append(", value=");
						tMessage.Append(zero.ToString());
						tMessage.Append(", valueType=");
						tMessage.Append(zero.GetType().ToString());
						tMessage.Append("). ");
						tMessage.Append(e.ToString());

						// Rethrows with the text box name, its data field, the value and the
						// value's runtime type, plus the original exception, so a layout or data
						// mismatch can be traced.
						throw new System.ApplicationException(tMessage.ToString());
					}
					// A zero row is hidden, and continue skips the top increment below, so the
					// next row moves up into its place. For example, paid leave 8, pending leave 0
					// and regular 32 with 0.2-high rows place paid leave at 0.3 and regular at
					// 0.5.
					if(value == 0)
					{
						tgroup.Text.Visible = false;
						tgroup.Label.Visible = false;
						continue;
					}
					tgroup.Text.Visible = true;
					tgroup.Text.Top = top;
					tgroup.Label.Visible = true;
					tgroup.Label.Top = top;
				}
				else  
				{
					// The line runs horizontally at the top edge of the grand total row, from the
					// label's left edge to the text box's right edge. It is brought to the front
					// so that the row's controls do not cover it.
					lineTOT.Y1 = top;
					lineTOT.Y2 = top;
					lineTOT.X1 = lblTOT.Left;
					lineTOT.X2 = txtTOT.Left + txtTOT.Width;
					lblTOT.Top = top;
                    txtTOT.Top = top;
					lineTOT.BringToFront();
				}
				// Uses the text box height as the row pitch for every visible row, including the
				// grand total.
				top += tgroup.Text.Height;
			}				


		}

		/// <summary>
		/// Pairs a total's caption label with its value text box, so that both footers can show,
		/// hide and move them together.
		/// </summary>
		class TotalGroup
		{
			public TotalGroup(DataDynamics.ActiveReports.Label label, DataDynamics.ActiveReports.TextBox text)
			{
				Label = label;
				Text = text;
			}
			public DataDynamics.ActiveReports.Label Label;
			public DataDynamics.ActiveReports.TextBox Text;
		}

		/// <summary>
		/// Rewrites the text of decimal hour values as h:mm, and only when the h:mm option is on. A
		/// text box qualifies when its value is neither null nor DBNull and its OutputFormat starts
		/// with "0". OutputFormat must be non-empty, because Substring(0,1) is taken.
		/// </summary>
		void MungeHours(DataDynamics.ActiveReports.ControlCollection controls)
		{
			if(m_fOldHHMMHoursFormat == false)
				return;

			foreach(DataDynamics.ActiveReports.ARControl control in controls)
			{
				if(control is DataDynamics.ActiveReports.TextBox)
				{
					DataDynamics.ActiveReports.TextBox textbox = 
						(DataDynamics.ActiveReports.TextBox)control;
					if(textbox.Value != null && 
						textbox.OutputFormat.Substring(0,1) == "0" &&
						!System.DBNull.Value.Equals(textbox.Value))
					{
						decimal hours;
						// Values are expected to be boxed double or decimal. Any other boxed type
						// makes the decimal unboxing cast throw InvalidCastException.
						if(textbox.Value is double)
						{
							double value = (double)textbox.Value;
							hours = (decimal)(double)value;
						}
						else
							hours = (decimal)textbox.Value;
						// Zero keeps the meaning of the format's zero section: a format ending in
						// "" prints nothing, one ending in ;0 prints "0", and any other format
						// prints "0:00".
						if(hours == (decimal)0 && textbox.OutputFormat.EndsWith("\"\""))
						{
							textbox.Text = "";
						}
						else if(hours == (decimal)0 && textbox.OutputFormat.EndsWith(";0"))
						{
							textbox.Text = "0";
						}
						else
						{
							// Whole hours come from truncation and minutes from the rounded
							// fractional part times 60. For example, 7.75 gives hh 7 and 0.75 * 60
							// = 45, which prints "7:45". decimal.Round uses banker's rounding at
							// exact halves.
							int hh = (int)decimal.Truncate(hours);
							int mm = (int)decimal.Round(decimal.Remainder(hours,1) * 60,0);
							// Rounding can produce 60 minutes. For example, 7.999 gives 0.999 * 60
							// = 59.94, which rounds to 60, so it carries into the hour and prints
							// "8:00".
							if(mm == 60)
							{
								mm = 0;
								hh = hh + 1;
							}
							string tText = hh.ToString() + ":";

							// Pads single-digit minutes, so 7.1 prints "7:06" rather than "7:6".
							if(mm < 10)
								tText = tText + "0";
							tText = tText + mm.ToString();
							textbox.Text = tText;
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes the page number followed by "of "; the page count is not added here.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}
		/// <summary>
		/// Called once from MyInit on each constructor path. A second call would attach every
		/// Format handler again, so each would run twice.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "TorvaTor.rptTimecard_Grid.rpx");
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.EmployeeHeader = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["EmployeeHeader"]));
			this.SignatureHeader = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["SignatureHeader"]));
			this.PayrollGroupHeader = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["PayrollGroupHeader"]));
			this.PayrollGroupHeader2 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["PayrollGroupHeader2"]));
			this.WeekGroupHeader = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["WeekGroupHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.WeekGroupFooter = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["WeekGroupFooter"]));
			this.PayrollGroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["PayrollGroupFooter2"]));
			this.PayrollGroupFooter = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["PayrollGroupFooter"]));
			this.SignatureFooter = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["SignatureFooter"]));
			this.EmployeeFooter = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["EmployeeFooter"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			// Controls are fetched by position within their section, so the control order in the
			// .rpx must match these indexes exactly. Otherwise a cast fails, or a field ends up
			// pointing at a different control.
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.EmployeeHeader.Controls[0]));
			this.EmployeeName = ((DataDynamics.ActiveReports.TextBox)(this.EmployeeHeader.Controls[1]));
			this.lblPayroll = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupHeader.Controls[0]));
			this.txtPayrollStart = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupHeader.Controls[1]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[0]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[3]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[4]));
			this.Hours11 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[5]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[6]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[7]));
			this.Hours12 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[8]));
			this.lblWeekOf = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[9]));
			this.txtWeekStart = ((DataDynamics.ActiveReports.TextBox)(this.WeekGroupHeader.Controls[10]));
			this.Label12 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[11]));
			this.Label13 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[12]));
			this.Label20 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[13]));
			this.Label21 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[14]));
			this.Label22 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[15]));
			this.Label23 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[16]));
			this.Label24 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[17]));
			this.Label25 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[18]));
			this.Label26 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[19]));
			this.Label = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[20]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[21]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[22]));
			this.Label10 = ((DataDynamics.ActiveReports.Label)(this.WeekGroupHeader.Controls[23]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.WeekGroupHeader.Controls[24]));
			this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.IN1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.Detail.Controls[3]));
			this.OUT1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.HOURS1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.IN2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.OUT2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.HOURS2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
			this.IN3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
			this.OUT3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[10]));
			this.HOURS3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[11]));
			this.PaidLeaveHours = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[12]));
			this.HolidayHours = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[13]));
			this.TotalHours = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[14]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[15]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[16]));
			this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[17]));
			this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[18]));
			this.TextBox6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[19]));
			this.TextBox = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[20]));
			this.txtWeeklyTotal = ((DataDynamics.ActiveReports.TextBox)(this.WeekGroupFooter.Controls[0]));
			this.lnWeeklyTotal = ((DataDynamics.ActiveReports.Line)(this.WeekGroupFooter.Controls[1]));
			this.lblTOT2PaidLeave = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[0]));
			this.txtTOT2PaidLeave = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[1]));
			this.lblTOT2Regular = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[2]));
			this.txtTOT2Regular = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[3]));
			this.lblTOT2OT = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[4]));
			this.txtTOT2OT = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[5]));
			this.lblTOT2Holiday = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[6]));
			this.txtTOT2Holiday = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[7]));
			this.lblTOT2 = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[8]));
			this.txtTOT2 = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[9]));
			this.lblTOT2PendingLeave = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[10]));
			this.txtTOT2PendingLeave = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[11]));
			this.lblTOT2PendingTime = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[12]));
			this.txtTOT2PendingTime = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[13]));
			this.lblTOT2X2 = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter2.Controls[14]));
			this.txtTOT2X2 = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter2.Controls[15]));
			this.lblPayrollTotal = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[0]));
			this.lblPayrollHours = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[1]));
			this.txtTOTPaidLeave = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[2]));
			this.lblTOTPaidLeave = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[3]));
			this.lblTOTPendingTime = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[4]));
			this.lblTOTOT = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[5]));
			this.txtTOTPendingTime = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[6]));
			this.txtTOTOT = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[7]));
			this.txtTOT = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[8]));
			this.lblTOTRegular = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[9]));
			this.txtTOTRegular = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[10]));
			this.lblTOTPendingLeave = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[11]));
			this.txtTOTPendingLeave = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[12]));
			this.lblTOTHoliday = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[13]));
			this.txtTOTHoliday = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[14]));
			this.lblTOT = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[15]));
			this.lineTOT = ((DataDynamics.ActiveReports.Line)(this.PayrollGroupFooter.Controls[16]));
			this.lblTOTX2 = ((DataDynamics.ActiveReports.Label)(this.PayrollGroupFooter.Controls[17]));
			this.txtTOTX2 = ((DataDynamics.ActiveReports.TextBox)(this.PayrollGroupFooter.Controls[18]));
			this.lblReportFooterNotes2 = ((DataDynamics.ActiveReports.Label)(this.SignatureFooter.Controls[0]));
			this.lblReportFooterText = ((DataDynamics.ActiveReports.Label)(this.SignatureFooter.Controls[1]));
			this.lblReportFooterText10 = ((DataDynamics.ActiveReports.Label)(this.SignatureFooter.Controls[2]));
			this.lblReportFooter13 = ((DataDynamics.ActiveReports.Line)(this.SignatureFooter.Controls[3]));
			this.lblReportFooterLine18 = ((DataDynamics.ActiveReports.Line)(this.SignatureFooter.Controls[4]));
			this.lblReportFooterText2 = ((DataDynamics.ActiveReports.Label)(this.SignatureFooter.Controls[5]));
			this.lblReportFooterText11 = ((DataDynamics.ActiveReports.Label)(this.SignatureFooter.Controls[6]));
			this.lblReportFooterLine14 = ((DataDynamics.ActiveReports.Line)(this.SignatureFooter.Controls[7]));
			this.lblReportFooterLine20 = ((DataDynamics.ActiveReports.Line)(this.SignatureFooter.Controls[8]));
			this.lblReportFooterLine10 = ((DataDynamics.ActiveReports.Line)(this.SignatureFooter.Controls[9]));
			this.lblReportFooter11 = ((DataDynamics.ActiveReports.Line)(this.SignatureFooter.Controls[10]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            // Handlers are attached after all fields are bound, because each handler uses those
            // fields when the report formats.
            this.PayrollGroupFooter.Format += new System.EventHandler(this.PayrollGroupFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.WeekGroupFooter.Format += new System.EventHandler(this.WeekGroupFooter_Format);
            this.EmployeeHeader.Format += new System.EventHandler(this.EmployeeHeader_Format);
            this.PayrollGroupFooter2.Format += new System.EventHandler(this.PayrollGroupFooter2_Format);
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
	}
}
