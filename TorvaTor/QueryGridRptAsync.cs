/*
 * Builds the data table behind a grid timecard report on a worker thread while other threads poll
 * progress, request cancellation and read any captured exception. Load opens one connection. On
 * newer servers it fetches every row for the batch in a single call; otherwise it walks the
 * employee list through AddEmployee, which checks each person's permission and appends their day
 * rows. Progress text, counts, the cancel flag and the exception are shared across threads and
 * guarded by locking this instance. The table goes to the report through Init only when Load
 * finishes without cancellation, and failures are stored, not thrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WellaRia;
using WelleFen;
using DataDynamics.ActiveReports;

namespace TorvaTor
{
	/// <summary>
	/// Summary description for QueryGridRptAsync.
	/// </summary>
	public class QueryGridRptAsync : IAsyncProgressTRpt
	{
		private string m_tConnectionString	 = null;
		private bool m_fCancel = false; // User clicked Stop button
		private bool m_fPageBreak;
		private rptTimecard_Grid m_oReportG;
		private System.DateTime m_dtStart;
		private System.DateTime m_dtStop;
		private System.Collections.ArrayList m_oEmployees;
		private bool m_fSignature;
		private string m_tProjectLabel;
		private LayoutColumnCollectionFlagEnum m_iLayoutColumnsFlag;
		private bool m_fHideBlank;
		private TimecardFormatEnum m_iFormat;


		/// <summary>
		/// Report and Report2 return the same grid report object, typed two ways.
		/// </summary>
		public WelleFen.IAsyncProgress Report
		{
			get
			{
				return m_oReportG;
			}
		}

		public ActiveReport Report2
		{
			get
			{
				return m_oReportG;
			}
		}

		/// <summary>
		/// On newer servers this is set directly by the batch query. In the per-employee path it
		/// turns false once any employee fails the permission check and then stays false.
		/// </summary>
		public bool Authorized
		{
			get { return m_fAuthorized; }
		}
		private string m_tCurrentText = ""; 
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private int m_iBatchID = System.Int32.MinValue;
		private DataTable m_oTableG = null;
		private Exception m_oException = null;
		private bool m_fAuthorized = true;
	
	

		public QueryGridRptAsync(string connectionString, rptTimecard_Grid rptG, DateTime start, DateTime stop, ArrayList employees, 
			bool signature, string projectLabel, 
			TimecardFormatEnum format, LayoutColumnCollectionFlagEnum layoutColumnsFlag, bool hideBlank, bool pageBreak, int batchID) 
		{
			m_tConnectionString = connectionString;
			m_oReportG = rptG;
			m_dtStart = start;
			m_dtStop = stop;
			m_oEmployees = employees;
			m_fSignature = signature;
			m_tProjectLabel = projectLabel;
			m_iLayoutColumnsFlag = layoutColumnsFlag;
			m_fHideBlank = hideBlank;
			m_fPageBreak = pageBreak;
			m_iFormat = format;
			m_iBatchID = batchID;
			// The progress total is the employee count, one step per AddEmployee call.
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

		/// <summary>
		/// Counts the employees that contributed at least one row, and is passed to Init.
		/// </summary>
		public int m_iNonEmptyEmployeeTotal;
		public void Load()
		{
			

			// Any exception is caught below and stored in Exception, so the worker ends without
			// throwing and the caller reads the error afterwards.
			try
			{
				using (SqlConnection openConnection = Data.OpenConnection(m_tConnectionString))
				{
					// Version 23.1 and higher
					if (Company.GetServerVersion(openConnection) >= 231)
					{
						// Blank-row exclusion is the only flag chosen here. The single call
						// returns rows for the whole batch together with the authorization flag
						// and the non-empty count.
						EmployeeTimeDayPerRowFlagEnum flags = EmployeeTimeDayPerRowFlagEnum.None;
						if (m_fHideBlank)
							flags |= EmployeeTimeDayPerRowFlagEnum.ExcludeBlankRows;

						m_oTableG = EmployeeTimes.ListAsTable_DayPerRow(openConnection,
							m_iBatchID, m_dtStart, m_dtStop, flags, out m_fAuthorized, out m_iNonEmptyEmployeeTotal);
					}
					else 
					{
						string name;
						foreach (int employeeID in m_oEmployees)
						{
							// Record the employee's full name in the first row of the fields table
							// Act first in case exception is raised
							if (!AddEmployee(openConnection, employeeID, out name))
								m_fAuthorized = false;

							// Cancel is checked only after an employee is finished, so a stop
							// request takes effect between employees.
							if (this.Cancel)
								break;
						}
					}

				}
				// A cancelled load returns before Init and leaves the report unfilled; the
				// connection is already closed by this point.
				if (this.Cancel)
					return;

				// The format enum reduces to one flag, which is true only for OneDayPerLineHMM.
				m_oReportG.Init(m_oTableG, m_dtStart, m_dtStop, (m_iFormat == TimecardFormatEnum.OneDayPerLineHMM),
					m_fSignature, m_fPageBreak, m_iNonEmptyEmployeeTotal);
			}
			catch( Exception exc)
			{
				this.Exception = exc;
			}
		}

		/// <summary>
		/// Returns whether the current user may read this employee's timecards and, when allowed,
		/// adds their day rows to the shared table.
		/// </summary>
		bool AddEmployee(SqlConnection openConnection, int employeeID, out string fullName)
		{
			bool fPermission;
			// Record the employee's full name in the first row of the fields table
			// Act first in case exception is raised
			fullName = People.GetFullNameFromPersonID(openConnection, employeeID);
			ReadWriteCreateDeleteEnum permission = Permissions.GetPermissionOnAttributeForCurrentUser( openConnection, 
				PermissionAttributeRWCDEnum.TimecardPending, employeeID);
			// Only the ReadOnly bit is tested, so any permission value containing it allows
			// reading.
			fPermission = ((permission & ReadWriteCreateDeleteEnum.ReadOnly) != 0);
			// Progress advances before any rows are fetched, so employees without permission still
			// count toward Total.
			lock(this)
			{
				m_iProgress++;
				m_tCurrentText = fullName;
			}
			if (fPermission)
			{
				SqlParameter parameter;
				using(IDataReader reader = EmployeeTimes.ListAsDataReader_DayPerRow(openConnection, employeeID, m_dtStart, m_dtStop,
					(m_fHideBlank ? EmployeeTimeDayPerRowFlagEnum.ExcludeBlankRows : EmployeeTimeDayPerRowFlagEnum.None), out parameter))
				{
					// Override the employee ID with the selected one, because ListAsDataReader_DayPerRow does not record the employee ID or employee name in the result set
					Hashtable optionalConstants = new Hashtable();
					// These constants become extra column values on every row copied from the
					// reader, tagging each row with its employee.
					optionalConstants["EmployeeID"] = employeeID; 
					optionalConstants["Employee"] = fullName;
					// The first permitted employee creates the table from its reader, and later
					// ones append to it. The counter rises only when rows were added: employees 5
					// (3 rows) then 9 (0 rows) give a 3-row table and a count of 1.
					if (m_oTableG == null)
					{
						m_oTableG = Data.ConvertDataReaderToDataTable(reader, false, optionalConstants);
						if (m_oTableG.Rows.Count > 0)
							m_iNonEmptyEmployeeTotal++;
					}
					else
					{
						if (Data.AppendReaderToTable(reader, m_oTableG, optionalConstants) > 0)
							m_iNonEmptyEmployeeTotal++;
					}
				}
				// The output parameter is read after the reader is disposed, because SqlClient
				// fills output parameters only when the reader closes. When present, its boolean
				// value replaces the earlier permission result.
				if (parameter != null)
					fPermission = (bool)parameter.Value;
			}
			return fPermission;
		}
	}
}
