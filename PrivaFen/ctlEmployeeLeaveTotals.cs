/*
 * Shows one employee's leave totals per leave type: available, accumulated, annualized accrual
 * with rate and period, used last year, this year and rolling, and scheduled. Init builds the
 * fixed columns once. Requery starts a worker thread that reads the summaries through its own
 * connection, and a Windows Forms timer polls that worker on the UI thread and fills the rows when
 * it finishes. Values are labelled in days or hours depending on a company flag, and the control
 * joins leave sync after its first fill and leaves it on dispose.
 */
namespace PrivaFen
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using System.Threading;
	using WelleFen;
	using PrisaTia;
	using WellaRia;
	using QuaroTo;

	public class ctlEmployeeLeaveTotals : ctlAxGrid, IRequeryLeave2
	{

		private System.ComponentModel.IContainer components;

		private int		m_iEmployeeID;
		private Global	m_oGlobal;
		private DateTime m_dtDate;
		private bool m_fSubscribed = false;
		private System.Windows.Forms.Timer timerRequery;
		private int m_iTypeMask;


		/// <summary>
		/// Holds one background request. Completed and Cancel are guarded by a lock on the instance
		/// because the worker and UI threads both touch them.
		/// </summary>
		private class AsyncRequery{

			private bool m_fCancel = false;
			public Exception Exception = null;
			public bool Completed{
				get{
					lock(this){
						return m_fCompleted;
					}
				}
			}
			public bool Cancel{
				set{
					lock(this){
						m_fCancel = value;
					}
				}
			}
			private bool m_fCompleted = false;
			
			private string m_tConnectionString;
			private int m_iEmployeeID;
			private DateTime m_dtDate;
			private bool m_fShowDays;

			public LeaveTypeSelectSummary[] Types;
			
			public AsyncRequery(string connectionString, int employeeID, DateTime date, bool showDays){
				m_iEmployeeID = employeeID;
				m_dtDate = date;
				m_tConnectionString = connectionString;
				m_fShowDays = showDays;
			}
			
			public void Work(){
				try{
					// Uses the connection string rather than the Global, so the thread opens its
					// own connection. An exception is kept for the UI thread, and completion is
					// flagged afterwards in every case.
					using(SqlConnection cN = Data.OpenConnection(m_tConnectionString)){
						DateRange rngRollingYear;
						DateRange rngLastYear;
						this.Types = EmployeeLeaves.SummarizeAccruedLeaveForEmployee(
							cN, m_iEmployeeID, m_dtDate, TriState.Null, int.MaxValue, m_fShowDays, LeaveSummaryYearEnum.Rolling, true,
							out rngRollingYear, out rngLastYear
							);
					}
				}catch(Exception ex){
					this.Exception = ex;
				}
				lock(this){
					m_fCompleted = true;
				}
			}
		}
		
		private AsyncRequery m_oActiveAsyncRequery = null;

		public ctlEmployeeLeaveTotals()
		{
			InitializeComponent();
		}

		public void Init(Global global){
			m_oGlobal = global;
			
			// Any set ShowLeaveSummariesInDays bit gives " Days" in the headers; otherwise they
			// say " Hrs".
			bool fShowDays = (m_oGlobal.Flags & CompanyFlagEnum.ShowLeaveSummariesInDays) > 0;
			string tHoursDays = fShowDays?" Days":" Hrs";

			this.AllowNew = false;
			this.AllowDelete = false;
			
			this.Columns.Add("Type of Leave", typeof(string));

			DataGridTextRO txtRO;
			Graphics g = this.CreateGraphics();

			txtRO = new DataGridTextRO();
			txtRO.ReadOnly = true;
			txtRO.HeaderText = "Available"+tHoursDays;
			txtRO.MappingName = "Available";
			txtRO.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			txtRO.Width = g.MeasureString(txtRO.HeaderText, DataGrid.Font).ToSize().Width+4;
			AddColumnAndStyle(txtRO, typeof(string));
			
			txtRO = new DataGridTextRO();
			txtRO.ReadOnly = true;
			txtRO.HeaderText = "Accumulated";
			txtRO.MappingName = "Accumulated";
			txtRO.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			txtRO.Width = g.MeasureString(txtRO.HeaderText, DataGrid.Font).ToSize().Width+4;
			AddColumnAndStyle(txtRO, typeof(string));
			
			{
				// The annualized column is split into two parts sized for the widest expected
				// text: the annualized value and a parenthesized rate with its period.
				int maxRate = g.MeasureString("0000.00", this.Font).ToSize().Width;
				DataGridMultiColumnStyle multiTxtRO = new DataGridMultiColumnStyle(
					new int[] {maxRate, g.MeasureString(" (9999.99 Semiannually)", this.Font).ToSize().Width},
					new bool[]{false,true}
					);
					
				multiTxtRO.ReadOnly = true;
				multiTxtRO.HeaderText = "Annualized Accrual" + tHoursDays;
				multiTxtRO.MappingName = "AnnualizedRate";
				multiTxtRO.Width = g.MeasureString("0000.00 (9999.99 Semiannually)", this.Font).ToSize().Width+4;
				AddColumnAndStyle(multiTxtRO, typeof(object));
			}
			
			{
				int maxHours = g.MeasureString(" 0000.00", this.Font).ToSize().Width;	
				DataGridMultiColumnStyle multiTxtRO = new DataGridMultiColumnStyle(
					new int[] {maxHours, maxHours, maxHours},
					new bool[]{false,false,false}
					);

				multiTxtRO.ReadOnly = true;
				// The header names the previous and current calendar years from today's date, not
				// the query date. Each of the three parts is one " 0000.00" width wide.
				multiTxtRO.HeaderText = "Used " + ((DateTime.Today.Year)-1).ToString() + "/" + DateTime.Today.Year.ToString() + "/Rolling";
				multiTxtRO.MappingName = "Used";
				multiTxtRO.Width = maxHours*3+4;
				AddColumnAndStyle(multiTxtRO, typeof(object));
			}

			txtRO = new DataGridTextRO();
			txtRO.ReadOnly = true;
			txtRO.HeaderText = "Scheduled";
			txtRO.MappingName = "Scheduled";
			txtRO.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			txtRO.Width = g.MeasureString(txtRO.HeaderText, DataGrid.Font).ToSize().Width+4;
			AddColumnAndStyle(txtRO, typeof(string));

			g.Dispose();
			
			// Column 0, the leave type name, serves as the row header.
			RowHeaderColumnIndex=0;
			RowHeaderWidth = 120;
		}

		public void Requery(RequeryLeaveReasonEnum reasonMask){
			Requery();
		}

		public void Requery(){
			this.Caption = "Refreshing...";
			// Any earlier request is flagged as cancelled and replaced, so the timer only picks up
			// the newest request.
			if(m_oActiveAsyncRequery != null)
				m_oActiveAsyncRequery.Cancel = true;
			bool fShowDays = (m_oGlobal.Flags & CompanyFlagEnum.ShowLeaveSummariesInDays) > 0;
			m_oActiveAsyncRequery = new AsyncRequery(m_oGlobal.ConnectionString, m_iEmployeeID, m_dtDate, fShowDays);
			Thread requeryThread = new Thread(new ThreadStart(m_oActiveAsyncRequery.Work));
			requeryThread.Start();
			// Polling starts at 100 ms, and the tick handler backs it off.
			this.timerRequery.Interval = 100;
			this.timerRequery.Enabled = true;
		}

		private void timerRequery_Tick(object sender, System.EventArgs ea)
		{
			// Stops polling once the control is disposing or the request has already been handled.
			if(this.Disposing || this.m_oActiveAsyncRequery == null){
				this.timerRequery.Enabled = false;
				return;
			}
			
			if(this.m_oActiveAsyncRequery.Completed){
				AsyncRequery asyncRequery = this.m_oActiveAsyncRequery;
				// The active request is cleared before the rethrow or fill, so later ticks stop
				// instead of handling it again.
				m_oActiveAsyncRequery = null;
				this.timerRequery.Enabled = false;
				if(asyncRequery.Exception != null)
					throw asyncRequery.Exception;
				this.Requery(asyncRequery.Types, this.m_iEmployeeID, this.m_dtDate);
			}else{
				// The interval doubles while it is under 500 ms, going 100, 200, 400 and then 800,
				// where it stays.
				if(this.timerRequery.Interval < 500)
					this.timerRequery.Interval *= 2;
			}
		}

		public void Requery(int employeeID, DateTime date){
			m_iEmployeeID = employeeID;
			m_dtDate = date;
			Requery();
		}

		/// <summary>
		/// Fills rows only when the permission includes Read, though the employee ID is stored
		/// either way. Each summary adds one row in the order returned.
		/// </summary>
		private void Requery(LeaveTypeSelectSummary[] types, int employeeID, DateTime date){
			
			m_iEmployeeID = employeeID;
			
			if((this.m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Read) != 0){
				m_dtDate = date;

				Caption = "Leave Summary as of " + date.ToShortDateString();
				
				m_iTypeMask = 0;
				
				Unbind();
				
				Graphics g = this.CreateGraphics();
				int iMinWidth = 60;
				try{
					DataRow row;
					
					foreach(LeaveTypeSelectSummary summary in types){
						row = Table.NewRow();
						
						// X summaries carry values already in units and are formatted to two
						// decimals, with zero shown as a single space by the third format section.
						// Plain summaries are converted from seconds to hours text.
						LeaveTypeSelectSummaryX x = summary as LeaveTypeSelectSummaryX;
						
						int wid = (int)g.MeasureString(summary.Type, DataGrid.Font).Width;
						if(wid > iMinWidth)
							iMinWidth = wid;
						
						row[0] = summary.Type;
						if(x != null){
							row[1] = x.AvailableUnits.ToString("0.00;-0.00; ");
							row[2] = x.AccumulatedAsOfTodayUnits.ToString("0.00;-0.00; ");
							// The rate part is empty when the rate is zero, so only the annualized
							// value shows.
							row[3] = new string[]{x.AnnualizedUnits.ToString("0.00;-0.00; "),x.RateUnits==0?"":" (" + x.RateUnits.ToString("0.00;-0.00; ") + ' ' + x.Period + ")"};
							row[4] = new string[]{x.UsedLastYearUnits.ToString("0.00;-0.00; "),x.UsedThisYearUnits.ToString("0.00;-0.00; "),x.UsedRollingYearUnits.ToString("0.00;-0.00; ")};
							row[5] = x.ScheduledUnits.ToString("0.00;-0.00; ");
						}else{
							row[1] = NullableDate.ConvertSecondsToHoursText(summary.Available, HoursDaysFormat.HrsMin);
							row[2] = NullableDate.ConvertSecondsToHoursText(summary.AccumulatedAsOfToday, HoursDaysFormat.HrsMin);
							row[3] = new string[]{NullableDate.ConvertSecondsToHoursText(summary.AnnualizedRate, HoursDaysFormat.HrsMin),summary.Rate==0?"":" (" + NullableDate.ConvertSecondsToHoursText(summary.Rate) + ' ' + summary.Period + ")"};
							row[4] = new string[]{NullableDate.ConvertSecondsToHoursText(summary.UsedLastCalendarYear, HoursDaysFormat.HrsMin),NullableDate.ConvertSecondsToHoursText(summary.UsedThisCalendarYear, HoursDaysFormat.HrsMin),NullableDate.ConvertSecondsToHoursText(summary.UsedRolling, HoursDaysFormat.HrsMin)};
							row[5] = NullableDate.ConvertSecondsToHoursText(summary.Scheduled, HoursDaysFormat.HrsMin);
						}

						Rows.Add(row);

						// TypeID values are ORed into m_iTypeMask, which was reset to 0 before
						// this loop.
						m_iTypeMask |= summary.TypeID;
					}
				
					// The row header fits the widest type name, with a minimum of 60 pixels, plus
					// 16.
					DataGrid.RowHeaderWidth = iMinWidth + 16;
				}finally{
					g.Dispose();
				}
				
				Bind();

				if(!m_fSubscribed){
					m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
					m_fSubscribed = true;
				}
			}
		}

		protected override void Dispose( bool disposing ){
			if(disposing){
				if(m_oGlobal != null && m_fSubscribed)
					m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerRequery = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerRequery
			// 
			this.timerRequery.Tick += new System.EventHandler(this.timerRequery_Tick);
			// 
			// ctlEmployeeLeaveTotals
			// 
			this.Caption = "Unused Leave, Scheduled Leave, and Accrual as of ";
			this.Name = "ctlEmployeeLeaveTotals";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
