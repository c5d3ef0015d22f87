/*
 * Loads timecard data for a list of employees on a worker thread and feeds it into a timecard
 * report one employee at a time. Load walks the list on one shared connection. For each employee,
 * AddEmployee checks the current user's permission, looks up the column mask from the employee's
 * timecard schema, reads their rows and passes non-empty tables to the report. Progress,
 * cancellation and the captured exception are shared with polling threads under a lock on this
 * instance. SetWidth runs once after the loop, including after a cancel.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WellaRia;
using DataDynamics.ActiveReports;
using WelleFen;

namespace TorvaTor
{
	/// <summary>
	/// Summary description for QueryTimeRptAsync.
	/// </summary>
	public class QueryTimeRptAsync : IAsyncProgressTRpt
	{
		private string m_tConnectionString	 = null;
		private bool m_fCancel = false; // User clicked Stop button
		private rptTimecard m_oReport;
		private System.DateTime m_dtStart;
		private System.DateTime m_dtStop;
		private System.Collections.ArrayList m_oEmployees;
		private bool m_fSignature;
		private string m_tProjectLabel;
		private LayoutColumnCollectionFlagEnum m_iLayoutColumnsFlag;
		private bool m_fHideBlank;
		private bool m_fPageBreak;


		public WelleFen.IAsyncProgress Report
		{
			get
			{
				return m_oReport;
			}
		}

		public ActiveReport Report2
		{
			get
			{
				return m_oReport;
			}
		}

		public bool Authorized
		{
			get{ return m_fAuthorized;}

		}
		private string m_tCurrentText = ""; 
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private Exception m_oException = null;
		private bool m_fAuthorized = true;
	
	

		public QueryTimeRptAsync(string connectionString, rptTimecard rpt, DateTime start, DateTime stop, ArrayList employees, 
			bool signature, string projectLabel, 
			LayoutColumnCollectionFlagEnum layoutColumnsFlag, bool hideBlank, bool pageBreak) 
		{
			m_tConnectionString = connectionString;
			m_oReport = rpt;
			m_dtStart = start;
			m_dtStop = stop;
			m_oEmployees = employees;
			m_fSignature = signature;
			m_tProjectLabel = projectLabel;
			m_iLayoutColumnsFlag = layoutColumnsFlag;
			m_fHideBlank = hideBlank;
			// With zero or one employee the page break is forced on and the argument is ignored;
			// otherwise the caller's choice is kept.
			if (m_oEmployees.Count <= 1)
				m_fPageBreak = true;
			else
				m_fPageBreak = pageBreak;
			this.Total = m_oEmployees.Count;
		}
		public Exception Exception
		{
			get
			{
				lock(this)
				{
					return m_oException;
				}
			}
			set
			{
				lock(this)
				{
					m_oException = value;
				}
			}
		}
		public void GetCurrent(out string text, out int progress)
		{
			lock(this)
			{
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}
		public int Total
		{
			get
			{
				lock(this)
				{
					return m_iTotal;
				}
			}
			set
			{
				lock(this)
				{
					m_iTotal = value;
				}
			}
		}
		public bool Cancel 
		{
			get 
			{
				lock(this)
				{
					return m_fCancel;
				}
			}
			set 
			{
				lock(this)
				{
					m_fCancel = value;
				}
			}
		}

		public void Load()
		{
			

			// Exceptions are stored in Exception rather than thrown, so SetWidth is skipped when
			// any step fails.
			try
			{
				using (SqlConnection openConnection = Data.OpenConnection(m_tConnectionString))
				{
					string name;
					foreach (int employeeID in m_oEmployees)
					{
						// Record the employee's full name in the first row of the fields table
						// Act first in case exception is raised
						if (!AddEmployee(openConnection, employeeID, out name))
							m_fAuthorized = false;

						// This is checked after each employee, so the one in progress is finished
						// before stopping.
						if (this.Cancel)
							break;
					}
				}
				// Called after the connection closes, whether the loop completed or was cancelled.
				m_oReport.SetWidth();
			}
			catch( Exception exc)
			{
				this.Exception = exc;
			}
		}

		bool AddEmployee(SqlConnection openConnection, int employeeID, out string fullName)
		{
			bool fPermission;
			TimecardColumnEnum timecardColumns;
			// Record the employee's full name in the first row of the fields table
			// Act first in case exception is raised
			timecardColumns	= (TimecardColumnEnum)0;
			fullName = People.GetFullNameFromPersonID(openConnection, employeeID);
			ReadWriteCreateDeleteEnum permission = Permissions.GetPermissionOnAttributeForCurrentUser( openConnection, 
				PermissionAttributeRWCDEnum.TimecardPending, employeeID);
			// Only the ReadOnly bit decides access. This flag is the return value, and Load turns
			// Authorized false when it is clear.
			fPermission = ((permission & ReadWriteCreateDeleteEnum.ReadOnly) != 0);
			// Progress counts every employee, permitted or not, so it reaches Total when the loop
			// completes.
			lock(this)
			{
				m_iProgress++;
				m_tCurrentText = fullName;
			}
			if (fPermission)
			{
				// The employee's schema ID selects the schema whose ColumnMask is passed on to
				// AddEmployeeList.
				int scheduleID = WellaRia.Employees.GetTimecardSchemaID(openConnection, employeeID);
				TimeSchemaX timecardSchema = WellaRia.TimeSchemas.Select( openConnection, scheduleID);
				timecardColumns = timecardSchema.ColumnMask;

				DataTable table;
				using (IDataReader reader = WellaRia.EmployeeTimes.ListAsDataReader(openConnection, employeeID, 
					m_dtStart, m_dtStop, true, true))
				{
					// The reader is disposed right after conversion; only the detached table is
					// kept.
					table = Data.ConvertDataReaderToDataTable(reader );
				}
				// Employees with no rows in the date range add nothing to the report.
				if (table.Rows.Count > 0)
				{
					// m_fPageBreak is passed for two separate parameters.
					m_oReport.AddEmployeeList( table, fullName, 
						m_dtStart, m_dtStop, m_tProjectLabel, 
						timecardColumns, m_iLayoutColumnsFlag, 
						m_fPageBreak, m_fPageBreak);
				}
			}
			return fPermission;
		}
	}
}
