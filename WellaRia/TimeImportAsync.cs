/*
 * Turns rows of already-split text tokens into approved time entries for employees, in two phases
 * that another thread can watch through IAsyncProgress. ParseTokens must run first. It checks each
 * row's employee against the database, works out the start and the length from the settings, and
 * keeps the resulting rows in m_oParsedRows. Import then inserts those rows, optionally inside one
 * transaction. The progress count, status text, total, cancel flag and caught exception are shared
 * with a polling caller and read or written under a lock on the instance. Neither phase lets an
 * exception escape: each one stores it in Exception for the caller to inspect.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimeImportAsync : WelleFen.IAsyncProgress {
        /// <summary>
        /// Count of rows handled in the current phase. Each phase resets it to 0 before it starts.
        /// </summary>
        private int m_iProgress=0;
        /// <summary>
        /// Starts as the number of token rows and is replaced by the number of parsed rows after a
        /// parse that was not cancelled, so Import's progress runs against the rows it will
        /// actually insert.
        /// </summary>
        private int m_iTotal;
        /// <summary>
        /// Read before every row in both phases. Another thread sets it through Cancel to stop the
        /// work between rows.
        /// </summary>
        private bool m_fCancel = false;
        /// <summary>
        /// Holds the failure from either phase. It stays null while nothing has failed.
        /// </summary>
        private Exception m_oException = null;
        private TimeImportSettings3 m_oSettings;
        private string m_tConnectionString;
        /// <summary>
        /// One string array per input row. Cells are picked by the column indexes held in the
        /// settings.
        /// </summary>
        private string[][] m_oTokens;
        /// <summary>
        /// Stays null until ParseTokens finishes without being cancelled. Import loops over it, so
        /// the parse has to complete first.
        /// </summary>
        private ImportRow[] m_oParsedRows;
        private string m_tCurrentText = "";

        /// <summary>
        /// Reads the count and the text under a single lock, so the pair always comes from the same
        /// progress step.
        /// </summary>
        public void GetCurrent(out string text, out int progress) {
            lock (this) {
                progress = m_iProgress;
                text = m_tCurrentText;
            }
        }

        public int Total {
            get {
                lock (this) {
                    return m_iTotal;
                }
            }
            set {
                lock (this) {
                    m_iTotal = value;
                }
            }
        }

        public bool Cancel {
            get {
                lock (this) {
                    return m_fCancel;
                }
            }
            set {
                lock (this) {
                    m_fCancel =  value;
                }
            }
        }

        public Exception Exception {
            get {
                lock (this) {
                    return m_oException;
                }
            }
            set {
                lock (this) {
                    m_oException = value;
                }
            }
        }
        
        /// <summary>
        /// Total counts every token row, including a first row that SkipFirst leaves out. With
        /// SkipFirst, parse progress therefore ends one short of Total.
        /// </summary>
        public TimeImportAsync (string connectionString, string[][] tokens, TimeImportSettings3 settings) {
            m_tConnectionString = connectionString;
            m_oSettings = settings;
            m_oTokens = tokens;
            Total = m_oTokens.Length;
        }

        /// <summary>
        /// Builds an ImportRow for each token row on one open connection. Each row gets its
        /// employee, start, seconds and comment, and the seconds are optionally reduced by time
        /// already approved. Rows with zero seconds, and rows of missing employees when those are
        /// ignored, are left out. The first row that fails stops the whole parse.
        /// </summary>
        public void ParseTokens() {
            // Starts at -1 so the catch can tell a failure before any row, such as opening the
            // connection, from a failure on a row. Row failures are wrapped with i+1 as the row
            // number.
            int i=-1;
            try {
                lock (this) {
                    m_iProgress = 0;
                    m_tCurrentText = "";
                }
                ArrayList rows = new ArrayList();
                using (SqlConnection connection = Data.OpenConnection(m_tConnectionString)) {
                    // With SkipFirst the loop starts at index 1, so the first token row is never
                    // parsed.
                    for (i = (m_oSettings.SkipFirst ? 1 : 0); i < m_oTokens.Length; i++) {
                        // Breaking here discards the rows parsed so far, because m_oParsedRows is
                        // only assigned when no cancel was seen.
                        if (this.Cancel) break;
                        string[] tokens = m_oTokens[i];
                        ImportRow row = new ImportRow();
                        // Employee ID/Number
                        string sEmployee = tokens[m_oSettings.ColumnEmployee];
                        // Decides whether the rest of the row is parsed at all. When
                        // IgnoreMissingEmployees lets a missing employee through, the row is
                        // skipped.
                        bool fEmployeeExists;
                        // KeyByEmployeeID treats the cell as a numeric employee ID and then checks
                        // that it exists. Otherwise the cell is treated as an employee number and
                        // looked up to get the ID.
                        if (m_oSettings.KeyByEmployeeID) {
                            try {
                                row.EmployeeID = int.Parse(sEmployee);
                            } catch { // Cannot convert the Employee ID to an integer.
                                throw BuildParseError("EmployeeID cannot be parsed from",i,m_oSettings.ColumnEmployee);
                            }
                            fEmployeeExists = Employees.DoesEmployeeExist(connection,row.EmployeeID);
                            // A missing employee aborts the whole parse unless
                            // IgnoreMissingEmployees is set. In that case the row is only skipped,
                            // but it still counts toward progress.
                            if (!fEmployeeExists && !m_oSettings.IgnoreMissingEmployees) {
                                throw BuildParseError("No employee has EmployeeID, " + sEmployee + ", at",i,m_oSettings.ColumnEmployee);
                            }
                        } else {
                            NullableInt nEmployeeID = Employees.GetEmployeeIDFromEmployeeNumber(connection,sEmployee);
                            fEmployeeExists = !nEmployeeID.IsNull;
                            if (fEmployeeExists) {
                                row.EmployeeID = nEmployeeID.ID;
                            } else if (!m_oSettings.IgnoreMissingEmployees) {
                                throw BuildParseError("No employee has employee number, "+sEmployee+", at",i,m_oSettings.ColumnEmployee);
                            }
                        }
                        // Rows without a known employee produce no ImportRow, yet they still
                        // advance progress below.
                        if (fEmployeeExists) {
                            // The start comes from its column when one is configured. Otherwise it
                            // is the fixed In setting, or today's date when that setting is null.
                            if (!m_oSettings.ColumnIn.IsNull) {
                                try {
                                    row.In = NullableDate.Parse(tokens[m_oSettings.ColumnIn.ID]);
                                } catch {
                                    throw BuildParseError("In time/date cannot be parsed from",i,m_oSettings.ColumnIn.ID);
                                }
                            } else {
                                if (m_oSettings.In.IsNull) row.In = DateTime.Today;
                                else row.In = m_oSettings.In.Date;
                            }
                            // With ImportDateHours the out column holds a decimal hour count
                            // instead of an out time. With no out column, the fixed Seconds
                            // setting is used for every row.
                            if (m_oSettings.ImportDateHours) {
                                if (m_oSettings.ColumnOut.IsNull) {
                                    row.Seconds = m_oSettings.Seconds;
                                } else {
                                    // Declared outside the try so that the error message can quote
                                    // the text that failed to parse.
                                    string hours = "";
                                    try {
                                        hours = tokens[m_oSettings.ColumnOut.ID];
                                        // A blank or whitespace-only cell means 0 seconds rather
                                        // than a parse error.
                                        if (hours.Trim().Length == 0)
                                            row.Seconds = 0;
                                        else
                                            row.Seconds = NullableDate.ConvertHoursToSeconds(decimal.Parse(hours),m_oSettings.RoundThirdsOfHoursToTensOfMinutes);
                                    } catch {
                                        throw BuildParseError("Hours cannot be parsed from '" + hours + "' at ",i,m_oSettings.ColumnOut.ID);
                                    }
                                }
                            } else {
                                // Seconds is the out time minus the start. For example, a start of
                                // 08:00 and an out of 16:30 give 8.5 hours, which is 30600
                                // seconds. An out time earlier than the start gives a negative
                                // value.
                                NullableDate nOut = NullableDate.Null;
                                if (m_oSettings.ColumnOut.IsNull) {
                                    nOut.Date = m_oSettings.Out;
                                } else {
                                    try {
                                        nOut = NullableDate.Parse2(tokens[m_oSettings.ColumnOut.ID]);
                                    } catch {
                                        throw BuildParseError("Out time cannot be parsed from",i,m_oSettings.ColumnOut.ID);
                                    }
                                }
                                // When the out time is null, Seconds stays at 0.
                                if (!nOut.IsNull) {
                                    row.Seconds = (int)(nOut.Date - row.In).TotalSeconds;
                                }
                            }
                            if (!m_oSettings.ColumnComment.IsNull) row.Comment = tokens[m_oSettings.ColumnComment.ID];
                            // Content picks a window that ends today: twelve months back from the
                            // start's date, or the first of January of the start's year. Time
                            // already approved in that window is subtracted, so the file's figure
                            // is treated as a running total. For example, 40 hours in the file
                            // with 30 hours already approved imports 10 hours, or 36000 seconds.
                            // DateTime.MaxValue marks the case with no window.
                            DateTime rollFromDate = row.In;
                            switch (m_oSettings.Content) {
                                case LeaveImportContentEnum.Rolling12Months: rollFromDate = rollFromDate.Date.AddYears(-1); break;
                                case LeaveImportContentEnum.YearToDate: rollFromDate = new DateTime(rollFromDate.Year,1,1); break;
                                default: rollFromDate = DateTime.MaxValue; break;
                            }
                            if (rollFromDate != DateTime.MaxValue) {
                                int previousSeconds = EmployeeTimes.TotalApprovedSeconds(connection,row.EmployeeID,rollFromDate,DateTime.Today);
                                row.Seconds -= previousSeconds;
                            }
                            // Rows whose final seconds are zero are dropped. Negative results are
                            // kept.
                            if (row.Seconds!=0) rows.Add(row);
                        }
                        // Counts every processed row, whether or not it was kept.
                        lock (this) {
                            m_iProgress++;
                            m_tCurrentText = "Row " + m_iProgress.ToString();
                        }
                    }
                }
                // After a cancel, both m_oParsedRows and Total keep their earlier values.
                if (!Cancel) {
                    m_oParsedRows = (ImportRow[])rows.ToArray(typeof(ImportRow));
                    Total = m_oParsedRows.Length;
                }
            } catch (System.Exception error) {
                // A failure on a row is wrapped so that its message names the row. A failure
                // before the loop is stored as it is.
                if (i<0) Exception = error;
                else Exception = new ApplicationException("Error occured while importing time on row "+(i+1).ToString()+".",error);
            }
        }

        /// <summary>
        /// Inserts every parsed row as an Approved time entry of the configured TimeTypeID. It
        /// stops between rows if Cancel is set, and stores any failure in Exception.
        /// </summary>
        public void Import() {
            try {
                lock (this) {
                    m_iProgress = 0;
                    m_tCurrentText = "";
                }
                using (SqlConnection connection = Data.OpenConnection(m_tConnectionString)) {
                    // One EmployeeTime is reused for all rows. Type and status are set once here,
                    // and the four row fields are overwritten before each insert.
                    EmployeeTime et = new EmployeeTime();
                    et.TypeID = m_oSettings.TimeTypeID;
                    et.StatusID = EmployeeTimeStatusEnum.Approved;
                    SqlTransaction transaction = null;
                    // With UseTransaction, all inserts commit or roll back together. Without it,
                    // each insert stands on its own, so rows inserted before a cancel or a failure
                    // remain.
                    if (m_oSettings.UseTransaction) transaction = connection.BeginTransaction();
                    try {
                        foreach (ImportRow row in m_oParsedRows) {
                            if (this.Cancel) break;
                            et.In = row.In;
                            et.Seconds = row.Seconds;
                            et.EmployeeID = row.EmployeeID;
                            et.EmployeeComment = row.Comment;
                            if (transaction==null) et.Insert(connection);
                            else et.Insert(transaction);
                            lock (this) {
                                m_iProgress++;
                                m_tCurrentText = "Importing EmployeeID " + row.EmployeeID.ToString();
                            }
                        }
                        if (transaction!=null) {
                            // A cancel inside a transaction rolls back every row inserted so far.
                            if (this.Cancel) transaction.Rollback();
                            else transaction.Commit();
                        }
                    } catch {
                        // Any error from the rollback itself is swallowed, so that the original
                        // exception is the one rethrown and stored.
                        if (transaction != null) try {
                            transaction.Rollback();
                        } catch {}
                        throw;
                    }
                }
            } catch (Exception error) {
                Exception = error;
            }
        }

        /// <summary>
        /// Appends the row and column indexes exactly as passed to the given text. For example,
        /// "EmployeeID cannot be parsed from" with 3 and 0 gives "EmployeeID cannot be parsed from
        /// row 3, column 0."
        /// </summary>
        private WelleFen.FriendlyException BuildParseError(string text, int row, int column) {
            return new WelleFen.FriendlyException(text+" row "+row.ToString()+", column "+column.ToString()+".");
        }

        /// <summary>
        /// One parsed row, held between ParseTokens and Import. Comment defaults to empty, so rows
        /// parsed without a comment column are inserted with empty text.
        /// </summary>
        private class ImportRow {
            public int EmployeeID;
            public int Seconds;
            public DateTime In;
            public string Comment="";
        }
    }
}
