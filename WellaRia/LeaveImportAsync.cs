/*
 * Imports leave and time hours from a grid of text cells into the database in two steps that must
 * run in order. ParseTokens turns each token row into an ImportRow. It resolves the employee and
 * the leave or time types and, depending on the content setting, converts file totals into amounts
 * to record; the kept rows are then sorted and stored. Import writes them as time entries, LOA
 * items or earned credits, then recalculates each touched employee's leave from the earliest date
 * written. Progress, total, the cancel flag and the caught exception are shared with a polling
 * caller under a lock on the instance.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using System.Security.Principal;
using Microsoft.Win32;
using WelleFen;
namespace WellaRia
{
	public class LeaveImportAsync: IAsyncProgress
	{
		/// <summary>
		/// Reads text and progress under one lock so the caller sees a pair the worker wrote
		/// together.
		/// </summary>
		public void GetCurrent(out string text, out int progress)
		{
			lock (this)
			{
				progress = this.m_iProgress;
				text = this.m_tCurrentText;
			}
		}
		private string m_tCurrentText = "";
		private int m_iProgress;

		public int Total
		{
			get
			{
				lock (this)
				{
					return this.m_iTotal;
				}
			}
			set
			{
				lock (this)
				{
					this.m_iTotal = value;
				}
			}
		}
		private int m_iTotal;

		public bool Cancel
		{
			get
			{
				lock (this)
				{
					return this.m_fCancel;
				}
			}
			set
			{
				lock (this)
				{
					this.m_fCancel = value;
				}
			}
		}
		private bool m_fCancel;

		public Exception Exception
		{
			get
			{
				lock (this)
				{
					return this.m_oException;
				}
			}
			set
			{
				lock (this)
				{
					this.m_oException = value;
				}
			}
		}
		private Exception m_oException;

		/// <summary>
		/// Filled only in per-row transaction mode, one entry per failed row; a fatal error goes to
		/// Exception instead.
		/// </summary>
		public Exception[] ExceptionsNonFatal
		{
			get
			{
				return (Exception[])this.m_oExceptions.ToArray(typeof(Exception));
			}
		}

		/// <summary>
		/// Set while parsing when a row's seconds are dropped because leave of that type is already
		/// recorded near its date; reset at the start of each parse.
		/// </summary>
		public bool Dedupped = false;

		private LeaveImportAdvancedSettings7 m_oSettings;
		private string m_tConnectionString;
		/// <summary>
		/// Token rows indexed by row, then column; which column holds what comes from the settings.
		/// </summary>
		private string[][] m_oTokens;
		private ImportRow[] m_oParsedRows;
		private ArrayList m_oExceptions = new ArrayList();

		public LeaveImportAsync(string connectionString, string[][] tokens, LeaveImportAdvancedSettings7 settings)
		{
			m_tConnectionString = connectionString;
			m_oSettings = settings;
			m_oTokens = tokens;

			// A starting estimate only; a completed parse replaces it with the number of rows
			// kept.
			Total = m_oTokens.Length * 4;
		}

		/// <summary>
		/// Row and column are zero-based token indexes, so "Date cannot be parsed from", 3, 2 gives
		/// "Date cannot be parsed from row 3, column 2."
		/// </summary>
		private FriendlyException BuildParseError(string text, int row, int column)
		{
			return new FriendlyException(
				text + " row " + row.ToString() + ", column " + column.ToString() + "."
				);
		}
		/// <summary>
		/// One parsed input row. UsedSeconds and TimeSeconds run parallel to the settings'
		/// ColumnHour and ColumnHour_Time arrays. SecondsType holds seconds in X and type ID in Y
		/// for the single type-plus-hours column, or stays null when that column isn't configured.
		/// Time sends the row to time entries.
		/// </summary>
		private class ImportRow: IComparable
		{
			public int AdvancedTypeMask;
			public int EmployeeID;
			public int[] UsedSeconds;
			public int[] TimeSeconds;
			public DateTime Date;
			public string Note;
			public bool Time;
			public IntInt SecondsType = null;

			/// <summary>
			/// Orders rows by EmployeeID, then by Date, so Import meets each employee's rows
			/// together in date order. An argument that isn't an ImportRow makes this row compare
			/// as smaller.
			/// </summary>
			public int CompareTo(object b)
			{
				ImportRow c = b as ImportRow;
				if (c == null)
				{
					return -1;
				}

				if (this.EmployeeID != c.EmployeeID)
				{
					if (this.EmployeeID > c.EmployeeID)
					{
						return 1;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return this.Date.CompareTo(c.Date);
				}
			}
		}

		/// <summary>
		/// Two-level table mapping employee ID to a table of type ID to seconds. One instance lives
		/// for a single parse and catches an employee and type appearing twice under total-style
		/// content.
		/// </summary>
		private class PastSecondsHashedByEmployeeIDTypeID
		{
			private Hashtable m_oTypeIDHashHashedByEmployeeID = new Hashtable();

			public static FriendlyException BuildParseError(string text, int row, int column)
			{
				return new FriendlyException(
					text + " row " + row.ToString() + ", column " + column.ToString() + "."
					);
			}
			/// <summary>
			/// Records each checked pair, so a later check of the same pair throws.
			/// </summary>
			public void MaybeThrowError(int employeeID, int typeID, int tokenRow, int tokenColumn)
			{
				if (this.Contains(employeeID, typeID))
				{
					throw PastSecondsHashedByEmployeeIDTypeID.BuildParseError(
						"When the import file contains total hours of leave, an employee can only appear once in the import file. A duplicate was found at "
						, tokenRow
						, tokenColumn
						);
				}
				// The stored zero only marks the pair as present; Contains checks presence, not
				// the value.
				this.SecondsSet(employeeID, typeID, 0);
			}
			public bool Contains(int employeeID, int typeID)
			{
				if (!this.m_oTypeIDHashHashedByEmployeeID.Contains(employeeID))
				{
					return false;
				}
				Hashtable oTypeIDHash = (Hashtable)this.m_oTypeIDHashHashedByEmployeeID[employeeID];
				return oTypeIDHash.Contains(typeID);
			}
			public int SecondsGet(int employeeID, int typeID)
			{
				// Precondition: Contains is true for the pair, otherwise the inner table is null
				// and the lookup throws.
				Hashtable oTypeIDHash = (Hashtable)this.m_oTypeIDHashHashedByEmployeeID[employeeID];
				return (int)oTypeIDHash[typeID];
			}
			public void SecondsSet(int employeeID, int typeID, int seconds)
			{
				Hashtable oTypeIDHash;

				// The inner table is created on an employee's first use and reused after that.
				if (m_oTypeIDHashHashedByEmployeeID.Contains(employeeID))
				{
					oTypeIDHash = (Hashtable)m_oTypeIDHashHashedByEmployeeID[employeeID];
				}
				else
				{
					oTypeIDHash = new Hashtable();
					m_oTypeIDHashHashedByEmployeeID[employeeID] = oTypeIDHash;
				}
				oTypeIDHash[typeID] = seconds;
			}
		}

		/// <summary>
		/// Stores any exception in Exception instead of throwing, so a caller on another thread can
		/// check it after the call ends.
		/// </summary>
		public void ParseTokens()
		{
			try
			{
				this.ParseTokensUnsafe();
			}
			catch (Exception ex)
			{
				this.Exception = ex;
			}
		}
		/// <summary>
		/// Throws on the first unparsable cell, unknown employee (unless ignored) or unmatched
		/// type. The row list and duplicate table are local, so each call starts fresh.
		/// </summary>
		public void ParseTokensUnsafe()
		{
			lock (this)
			{
				this.m_iProgress = 0;
				this.m_tCurrentText = "";
			}
			this.Dedupped = false;

			ArrayList oImportRows = new ArrayList();
			PastSecondsHashedByEmployeeIDTypeID pastSecondsHashedByEmployee = new PastSecondsHashedByEmployeeIDTypeID();


			Debug.AssertIfNull(m_tConnectionString, "m_tConnectionString");
			// One connection serves every lookup in the parse and is disposed at the end,
			// including when a parse error is thrown.
			using (SqlConnection openConnection = Data.OpenConnection(m_tConnectionString))
			{

				// SkipFirst starts at token row 1; error messages still report token indexes.
				for (int iRow = m_oSettings.SkipFirst ? 1 : 0; iRow < m_oTokens.Length; iRow++)
				{
					// Cancel is checked only between rows.
					if (this.Cancel)
					{
						break;
					}

					string[] importRows = m_oTokens[iRow];

					ImportRow oImportRow = new ImportRow();
					bool fEmployeeExists = false;
					string tEmployeeNumber = importRows[m_oSettings.ColumnEmployee];

					if (m_oSettings.KeyByEmployeeID)
					{
						try
						{
							// Any parse failure, including a null or blank cell, becomes a parse
							// error at the employee column.
							oImportRow.EmployeeID = int.Parse(tEmployeeNumber);
						}
						catch
						{
							throw BuildParseError(
								"EmployeeID cannot be parsed from",
								iRow,
								m_oSettings.ColumnEmployee
								);
						}
						fEmployeeExists = Employees.DoesEmployeeExist(openConnection, oImportRow.EmployeeID);
						// With IgnoreMissingEmployees set, an unknown employee doesn't throw; the
						// row is then skipped below and not counted in progress.
						if (!m_oSettings.IgnoreMissingEmployees && !fEmployeeExists)
						{
							throw BuildParseError(
								"No employee has EmployeeID, " + tEmployeeNumber + ", at",
								iRow,
								m_oSettings.ColumnEmployee
								);
						}
					}
					else
					{
						NullableInt iEmployeeID = Employees.GetEmployeeIDFromEmployeeNumber(openConnection, tEmployeeNumber);
						fEmployeeExists = !iEmployeeID.IsNull;
						if (!m_oSettings.IgnoreMissingEmployees && !fEmployeeExists)
						{
							throw BuildParseError(
								"No employee has employee number, " + tEmployeeNumber + ", at",
								iRow,
								m_oSettings.ColumnEmployee
								);
						}
						oImportRow.EmployeeID = iEmployeeID.ID;
					}

					if (fEmployeeExists)
					{
						if (!m_oSettings.ColumnNote.IsNull)
						{
							oImportRow.Note = importRows[m_oSettings.ColumnNote.ID];
						}
						else
						{
							oImportRow.Note = m_oSettings.Note;
						}

						// A date column takes priority, then the configured date, and today when
						// that is null as well.
						if (!m_oSettings.ColumnDate.IsNull)
						{
							try
							{
								oImportRow.Date = NullableDate.Parse(importRows[m_oSettings.ColumnDate.ID]);
							}
							catch
							{
								throw BuildParseError(
									"Date cannot be parsed from",
									iRow,
									m_oSettings.ColumnDate.ID
									);
							}
						}
						else
						{
							if (m_oSettings.Date.IsNull)
							{
								oImportRow.Date = DateTime.Today;
							}
							else
							{
								oImportRow.Date = m_oSettings.Date.Date;
							}
						}

						// A row is kept only if at least one hour cell still yields nonzero
						// seconds after conversion and adjustment.
						bool fAtLeastOneHourNonzero = false;

						//////////////////////////////
						// Simple Hours
						//

						if (m_oSettings.HoursColumnTypeColumn != null)
						{
							string tType;

							
							try
							{
								// X holds the hours column and Y the type column. A row shorter
								// than Y makes the index fail, which is reported as a parse error.
								tType = importRows[m_oSettings.HoursColumnTypeColumn.Y];
							}
							catch
							{
								throw BuildParseError(
									"Leave type cannot be parsed from",
									iRow,
									m_oSettings.HoursColumnTypeColumn.Y
									);
							}
							
							int iQual285Time;
							// Resolution order: leave type by name, which also fills
							// AdvancedTypeMask; else a positive time type ID from the last out
							// value; else time type by name; else the settings' fallback leave
							// type, then fallback time type; else an error. Every time match sets
							// Time, which keeps all of this row's hours out of GetUsedSeconds and
							// sends the row to EmployeeTime inserts.
							NullableInt iTypeID = LeaveTypes.GetTypeIDFromName(
								openConnection
								, tType
								, TriState.False
								, out oImportRow.AdvancedTypeMask
								, out iQual285Time
								);
							if (iTypeID.IsNull)
							{
								if (iQual285Time > 0)
								{
									// A time type was found in job qual
									oImportRow.Time = true;
									iTypeID.ID = iQual285Time;
								}
								else
								{
									iTypeID = TimeTypes.GetTypeIDFromName(openConnection, tType);
									if (iTypeID.IsNull)
									{
										if (!m_oSettings.ExceptionLeaveTypeID.IsNull)
										{
											iTypeID.ID = m_oSettings.ExceptionLeaveTypeID.ID;
										}
										else if (!m_oSettings.ExceptionTimeTypeID.IsNull)
										{
											iTypeID.ID = m_oSettings.ExceptionTimeTypeID.ID;
											oImportRow.Time = true;
										}
										else
										{
											throw BuildParseError(
												"Simple leave\\time type cannot be matched for '" + tType + "'",
												iRow,
												m_oSettings.HoursColumnTypeColumn.Y
												);
										}
									}
									else
									{
										oImportRow.Time = true;
									}
								}
							}


							int tokenColumn = m_oSettings.HoursColumnTypeColumn.X;
							decimal oHours = this.ParseHours(importRows, iRow, tokenColumn); 

							// A divisor of zero means the cell is already in hours; with divisor
							// 60, a cell of 90 gives 1.5 hours.
							if (m_oSettings.HoursDivisor != 0)
							{
								oHours = oHours / m_oSettings.HoursDivisor;
							}

							int iSeconds = NullableDate.ConvertHoursToSeconds(
								oHours
								, m_oSettings.RoundThirdsOfHoursToTensOfMinutes
								);
							// Leave seconds go through GetUsedSeconds, which may turn a total into
							// a difference, negate it, or zero it for dedup.
							if (!oImportRow.Time)
							{
								iSeconds = this.GetUsedSeconds(
									iRow
									, tokenColumn
									, iSeconds
									, iTypeID.ID
									, oImportRow.EmployeeID
									, oImportRow.Date
									, openConnection
									, m_oSettings.Content
									, m_oSettings.DedupDays
									, pastSecondsHashedByEmployee
									);
							}
							if (iSeconds != 0)
							{
								fAtLeastOneHourNonzero = true;
							}
							// Stored even when the seconds are zero.
							oImportRow.SecondsType = new IntInt(iSeconds, iTypeID.ID);
						}

						//////////////////////////////
						// LOA Hours
						//
						oImportRow.UsedSeconds = new int[m_oSettings.ColumnHour.Length];
						// For each LOA column, X is the leave type ID and Y the token column;
						// results land at the same index in UsedSeconds.
						for (int iX = 0; iX < m_oSettings.ColumnHour.Length; iX++)
						{
							IntInt oColumn = m_oSettings.ColumnHour[iX];
							int tokenColumn = oColumn.Y;
							decimal oHours = this.ParseHours(importRows, iRow, tokenColumn);

							if (m_oSettings.HoursDivisor != 0)
							{
								oHours = oHours / m_oSettings.HoursDivisor;
							}

							int iSeconds = NullableDate.ConvertHoursToSeconds(
								oHours
								, m_oSettings.RoundThirdsOfHoursToTensOfMinutes
								);
							if (!oImportRow.Time)
							{
								iSeconds = this.GetUsedSeconds(
									iRow
									, tokenColumn
									, iSeconds
									, oColumn.X
									, oImportRow.EmployeeID
									, oImportRow.Date
									, openConnection
									, m_oSettings.Content
									, m_oSettings.DedupDays
									, pastSecondsHashedByEmployee
									);
							}
							if (iSeconds != 0)
							{
								fAtLeastOneHourNonzero = true;
							}
							oImportRow.UsedSeconds[iX] = iSeconds;
						}

						//////////////////////////////
						// Time Hours
						//
						oImportRow.TimeSeconds = new int[m_oSettings.ColumnHour_Time.Length];
						// Time columns never pass through GetUsedSeconds, so content and dedup
						// rules don't apply to them.
						for (int iX = 0; iX < m_oSettings.ColumnHour_Time.Length; iX++)
						{
							IntInt oColumn = m_oSettings.ColumnHour_Time[iX];
							int tokenColumn = oColumn.Y;
							decimal oHours = this.ParseHours(importRows, iRow, tokenColumn);

							if (m_oSettings.HoursDivisor != 0)
							{
								oHours = oHours / m_oSettings.HoursDivisor;
							}

							int iSeconds = NullableDate.ConvertHoursToSeconds(
								oHours
								, m_oSettings.RoundThirdsOfHoursToTensOfMinutes
								);

							if (iSeconds != 0)
							{
								fAtLeastOneHourNonzero = true;
							}
							oImportRow.TimeSeconds[iX] = iSeconds;
						}

						if (fAtLeastOneHourNonzero)
						{
							oImportRows.Add(oImportRow);
						}
					

						// Counts every row whose employee exists, whether or not the row was kept.
						lock (this)
						{
							this.m_iProgress++;
							this.m_tCurrentText = "Row " + this.m_iProgress;
						}
					}
				}

				// After a cancel, m_oParsedRows and Total keep whatever values they had before
				// this call.
				if (!this.Cancel)
				{
					// Uses ImportRow.CompareTo: employee ID, then date.
					oImportRows.Sort();
					this.m_oParsedRows = (ImportRow[])oImportRows.ToArray(typeof(ImportRow));
					// Import adds one progress step per row and one per employee recalculated, so
					// progress can pass this total.
					this.Total = this.m_oParsedRows.Length;
				}
			}
		}

		/// <summary>
		/// Spaces are removed anywhere in the cell, so "1 234.5" becomes 1234.5, and a blank cell
		/// gives zero. Float style allows a sign, decimal point and exponent but no thousands
		/// separator, and parsing uses the current culture. Any failure, a missing column included,
		/// is reported with the cell text, which is still empty when the column didn't exist.
		/// </summary>
		private decimal ParseHours(
			string[] importRows, 
			int tokenRow,
			int tokenColumn
			)
		{
			string tHours = "";
			try
			{
				tHours = importRows[tokenColumn].Replace(" ", "");
				if (tHours.Length == 0)
				{
					return 0;
				}
				return decimal.Parse(tHours, NumberStyles.Float, null);
			}
			catch
			{
				throw BuildParseError(
					"Hours cannot be parsed from '" + tHours + "'",
					tokenRow,
					tokenColumn
					);
			}
		}

		/// <summary>
		/// Turns converted cell seconds into the seconds to record, according to what the file's
		/// hours mean under the content setting. Every handled case ends in Individual.
		/// </summary>
		private int GetUsedSeconds(
			int tokenRow,
			int tokenColumn,
			int seconds, 
			int typeID, 
			int employeeID, 
			DateTime date, 
			SqlConnection openConnection, 
			LeaveImportContentEnum content,
			byte dedupDays,
			PastSecondsHashedByEmployeeIDTypeID pastSecondsHashedByEmployee
			)
		{
			int iDeDupUsedSeconds = 0;

			switch (content)
			{
				// Earned amounts are negated here, and MyProcessRow's earned path negates again: S
				// converted seconds return -S and are credited as S.
				case LeaveImportContentEnum.Earned:
				{
					seconds = -seconds;
					goto case LeaveImportContentEnum.Individual;
				}
				// The window runs one year back plus one day up to the row date. Leave already
				// recorded in it is subtracted: a file total of 36000 seconds with 28800 recorded
				// yields 7200.
				case LeaveImportContentEnum.Rolling12Months:
				{
					DateTime dtStart = date.AddYears(-1).AddDays(1);
					// The first call records the employee and type; a second row for the same pair
					// in this parse throws.
					pastSecondsHashedByEmployee.MaybeThrowError(employeeID, typeID, tokenRow, tokenColumn);
					seconds = seconds - EmployeeLeaves.GetUsedLeave(
						openConnection,
						employeeID,
						typeID,
						dtStart,
						date
						);
					goto case LeaveImportContentEnum.Individual;
				}
				case LeaveImportContentEnum.YearToDate:
				{
					// Year to date runs from January 1 of the row's year up to the row date.
					DateTime dtStart = new DateTime(date.Year, 1, 1);
					pastSecondsHashedByEmployee.MaybeThrowError(employeeID, typeID, tokenRow, tokenColumn);
					seconds = seconds - EmployeeLeaves.GetUsedLeave(
						openConnection, 
						employeeID, 
						typeID, 
						dtStart, 
						date
						);
					goto case LeaveImportContentEnum.Individual;
				}
				case LeaveImportContentEnum.TotalUnused:
				{
					// The file holds the remaining balance, so the amount used is available minus
					// it: 36000 available and 7200 in the file gives 28800.
					pastSecondsHashedByEmployee.MaybeThrowError(employeeID, typeID, tokenRow, tokenColumn);
					seconds = EmployeeLeaves.GetAvailableLeave(
						openConnection, 
						employeeID, 
						typeID, 
						date
						)
						- seconds;
					goto case LeaveImportContentEnum.Individual;
				}
				default:
				{
					throw new ApplicationException("Unhandeled case "+content.ToString());
				}
				// Zero is returned at once. A dedupDays of 255 turns deduplication off. Otherwise,
				// any used leave of this type from DedupDays before to DedupDays after the row
				// date zeroes the seconds and sets Dedupped; with 2, that is two days either side.
				case LeaveImportContentEnum.Individual:
				{
					if (seconds == 0)
					{
						return 0;
					}
					if (dedupDays != 255)
					{
						iDeDupUsedSeconds = EmployeeLeaves.GetUsedLeave(
							openConnection,
							employeeID,
							typeID,
							date.AddDays(-m_oSettings.DedupDays),
							date.AddDays(m_oSettings.DedupDays)
							);
						if (iDeDupUsedSeconds != 0)
						{
							// Skip this row
							this.Dedupped = true;
							return 0;
						}
					}
					return seconds;
				}
			}
		}

		/// <summary>
		/// Runs the write step and stores any exception in Exception. ParseTokens must have
		/// completed first.
		/// </summary>
		public void Import()
		{
			try
			{
				this.ImportUnsafe();
			}
			catch (Exception ex)
			{
				this.Exception = ex;
			}
		}

		/// <summary>
		/// Writes one parsed row inside the given transaction as time entries, an LOA, or earned
		/// credits. It then lowers the employee's entry in earlyDateByEmployeeID to the earliest
		/// date written, and the later recalc starts from that date.
		/// </summary>
		void MyProcessRow(
			SqlTransaction transaction, 
			ImportRow parsedRow, 
			NullableInt approvalTypeID,
			Hashtable earlyDateByEmployeeID
			)
		{
			// A single EmployeeTime object is reused: TypeID and Seconds change between inserts.
			// UsedSeconds is not written for time rows.
			if (parsedRow.Time)
			{
				EmployeeTime oTime = new EmployeeTime();
				oTime.In = parsedRow.Date;
				oTime.EmployeeID = parsedRow.EmployeeID;
				oTime.EmployeeComment = parsedRow.Note;
				oTime.StatusID = EmployeeTimeStatusEnum.Approved;

				if (parsedRow.SecondsType != null)
				{
					oTime.Seconds = parsedRow.SecondsType.X;
					oTime.TypeID = parsedRow.SecondsType.Y;
					oTime.Insert(transaction);
				}

				int iX = 0;
				foreach (IntInt oColumn in m_oSettings.ColumnHour_Time)
				{
					int iSeconds = parsedRow.TimeSeconds[iX];

					if (iSeconds != 0)
					{
						oTime.TypeID = oColumn.X;
						oTime.Seconds = iSeconds;
						oTime.Insert(transaction);
					}
					iX++;
				}
			}
			else
			{
				bool fAtLeastOneRow;
				// The LOA path needs the LOA option plus an advanced mask from the row's type or
				// from the settings. Any other row falls through to the earned-credit block below.
				if (m_oSettings.ImportOption == LeaveImportOptionEnum.LOA)
				{
					if (parsedRow.AdvancedTypeMask != 0 || m_oSettings.AdvancedLeaveTypeMask != 0)
					{
						// The first LOA column's type ID, or 0 when there are none, is passed to
						// the adoption lookup.
						int iEarliestTypeID = 0;
						if (m_oSettings.ColumnHour.Length > 0)
						{
							iEarliestTypeID = m_oSettings.ColumnHour[0].X;
						}
						// Starting at today means the tracked date is never later than today;
						// earlier item dates lower it.
						DateTime dtAdoptedLOAs = DateTime.Today;

						// Import the whole thing to one LOA or adopt an existing LOA
						UsedLeaveSelect oLOA = UsedLeaves.SelectForAdoption(
							transaction,
							parsedRow.EmployeeID,
							m_oSettings.AdvancedLeaveTypeMask,
							parsedRow.Date,
							m_oSettings.CreateNewLOAIfOlderThanDays,
							iEarliestTypeID,
							parsedRow.AdvancedTypeMask
							);


						int iLeaveID;
						UsedLeave oDummyLOA;
						// With no LOA to adopt, a new approved one is inserted, authorized and
						// requested today, with the employee as both departing and authorizing
						// employee.
						if (oLOA == null)
						{
							// We did not find an existing record
							oDummyLOA = new UsedLeave();
							oDummyLOA.Authorized = NullableDate.Date2(DateTime.Today);
							oDummyLOA.AuthorizingEmployeeID = NullableInt.Int(parsedRow.EmployeeID);
							oDummyLOA.ApprovalTypeID = approvalTypeID;
							oDummyLOA.DepartingEmployeeID = parsedRow.EmployeeID;
							oDummyLOA.Note = parsedRow.Note;
							oDummyLOA.Requested = DateTime.Today;
							oDummyLOA.Status = LOAStatusEnum.Approved;

							iLeaveID = oDummyLOA.Insert(transaction);
						}
						else
						{
							iLeaveID = oLOA.LeaveID;
							oDummyLOA = oLOA;
						}

						fAtLeastOneRow = false;
						int iX2 = 0;
						foreach (IntInt oColumn in m_oSettings.ColumnHour)
						{
							int iSeconds = parsedRow.UsedSeconds[iX2];

							if (iSeconds != 0)
							{
								int iTypeID = oColumn.X;
								UsedLeaveItem item = new UsedLeaveItem();
								item.TypeID = iTypeID;
								item.Date = parsedRow.Date;
								item.Seconds = iSeconds;

								// A mask from the row's type lookup overrides the settings' mask.
								if (parsedRow.AdvancedTypeMask == 0)
								{
									item.AdvancedTypeMask = m_oSettings.AdvancedLeaveTypeMask;
								}
								else
								{
									item.AdvancedTypeMask = parsedRow.AdvancedTypeMask;
								}

								item.Insert(transaction, iLeaveID);

								if (item.Date < dtAdoptedLOAs)
								{
									dtAdoptedLOAs = item.Date;
								}
								fAtLeastOneRow = true;
							}
							iX2++;
						}

						if (parsedRow.SecondsType != null)
						{
							UsedLeaveItem item = new UsedLeaveItem();

							item.TypeID = parsedRow.SecondsType.Y;
							item.Date = parsedRow.Date;
							item.Seconds = parsedRow.SecondsType.X;
							if (parsedRow.AdvancedTypeMask == 0)
							{
								item.AdvancedTypeMask = m_oSettings.AdvancedLeaveTypeMask;
							}
							else
							{
								item.AdvancedTypeMask = parsedRow.AdvancedTypeMask;
							}
							item.Insert(transaction, iLeaveID);

							if (item.Date < dtAdoptedLOAs)
							{
								dtAdoptedLOAs = item.Date;
							}
							fAtLeastOneRow = true;
						}

						// When no item was inserted, the method returns without updating the LOA
						// or recording a recalc date.
						if (!fAtLeastOneRow)
						{
							return;
						}

						// The header is written back and the LOA's totals are recalculated before
						// the date is tracked.
						oDummyLOA.Update(transaction, iLeaveID);
						UsedLeaves.Recalc(transaction, iLeaveID);

						// EmployeeLeaves.Recalc() will be called later but we need to pass this in
						// so those nonexistent rows get built too.

						// Keep track of the earliest date for an import row for each employee
						object oHashDt = earlyDateByEmployeeID[parsedRow.EmployeeID];
						// Hashtable returns null for a missing key, so an employee's first row
						// sets the date directly.
						if (oHashDt == null)
						{
							earlyDateByEmployeeID[parsedRow.EmployeeID] = dtAdoptedLOAs;
						}
						else
						{
							DateTime dt = (DateTime)oHashDt;
							if (dtAdoptedLOAs < dt)
							{
								earlyDateByEmployeeID[parsedRow.EmployeeID] = dtAdoptedLOAs;
							}
						}
						return;
					}

				}
				{
					// One object is reused and CreditSeconds is the negated seconds. Used leave
					// therefore becomes a debit, while Earned content, already negated, becomes a
					// credit.
					EmployeeLeaveEarned oEarned = new EmployeeLeaveEarned();
					oEarned.Effective = parsedRow.Date;
					oEarned.EmployeeID = parsedRow.EmployeeID;
					oEarned.Note = parsedRow.Note;

					fAtLeastOneRow = false;
					// A zero SecondsType is skipped here, unlike in the other paths.
					if (parsedRow.SecondsType != null && parsedRow.SecondsType.X != 0)
					{
						oEarned.CreditSeconds = -parsedRow.SecondsType.X;
						oEarned.TypeID = parsedRow.SecondsType.Y;
						oEarned.Insert(transaction, false);
						fAtLeastOneRow = true;
					}

					int iX = 0;
					foreach (IntInt oColumn in m_oSettings.ColumnHour)
					{
						int iSeconds = -parsedRow.UsedSeconds[iX];

						if (iSeconds != 0)
						{
							oEarned.TypeID = oColumn.X;
							oEarned.CreditSeconds = iSeconds;
							oEarned.Insert(transaction, false);
							fAtLeastOneRow = true;
						}
						iX++;
					}
				
					// Keep track of the earliest date for an import row for each employee
					if (fAtLeastOneRow)
					{
						object oHashDt = earlyDateByEmployeeID[parsedRow.EmployeeID];
						if (oHashDt == null)
						{
							earlyDateByEmployeeID[parsedRow.EmployeeID] = parsedRow.Date;
						}
						else
						{
							DateTime dt = (DateTime)oHashDt;
							if (parsedRow.Date < dt)
							{
								earlyDateByEmployeeID[parsedRow.EmployeeID] = parsedRow.Date;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Requires m_oParsedRows from ParseTokens. With the Transaction setting, everything runs
		/// in one transaction and the first error aborts the import. Without it, each row and each
		/// employee recalc gets its own transaction, and row errors go to ExceptionsNonFatal.
		/// </summary>
		public void ImportUnsafe()
		{
			lock (this)
			{
				this.m_iProgress = 0;
				this.m_tCurrentText = "";
			}
			Debug.AssertIfNull(m_tConnectionString, "m_tConnectionString");
			Debug.AssertIfNull(m_oParsedRows, "m_oParsedRows");

			using (SqlConnection openConnection = Data.OpenConnection(m_tConnectionString))
			{
				// Check to see if LOA approval type is defined
				{
					// The first approval type is given to every LOA created in this import.
					NullableInt iApprovalTypeID = LeaveApprovalTypes.SelectFirst(openConnection);
					if (iApprovalTypeID.IsNull)
					{
						throw new FriendlyException("You cannot import LOAs until you enter at least one Leave Approval Type. Close this window and click Leave > Choices > Types of Approval.");
					}

					SqlTransaction transaction = null;
					// Counts sorted parsed rows from 1 for error messages; it isn't the token row
					// index.
					int iRow = 1;
					if (m_oSettings.Transaction)
					{
						transaction = openConnection.BeginTransaction();
					}
					try
					{
						// Shared by both loops, so the count of per-unit transactions since the
						// last reopen carries over from rows to recalcs.
						int iSinceCheckForNewSqlConnection = 0;

						Hashtable earlyDateByEmployeeID = new Hashtable();

						foreach (ImportRow parsedRow in m_oParsedRows)
						{
							if (this.Cancel)
							{
								break;
							}

							if (!m_oSettings.Transaction)
							{
								iSinceCheckForNewSqlConnection++;
								// Every 1000 per-unit transactions the connection is closed and
								// reopened. This happens only in per-row mode, at a point where no
								// transaction is open.
								if (iSinceCheckForNewSqlConnection > 1000)
								{
									// At one point, the connections were so old that the transactions could not be committed.
									openConnection.Close();
									openConnection.Open();

									iSinceCheckForNewSqlConnection = 0;
								}

								transaction = openConnection.BeginTransaction();
							}

							try
							{
								this.MyProcessRow(transaction, parsedRow, iApprovalTypeID, earlyDateByEmployeeID);
								if (!m_oSettings.Transaction)
								{
									transaction.Commit();
									transaction = null;
								}
							}
							catch (Exception ex)
							{
								// Per-row mode records the error with its row number, rolls back
								// only this row and moves on; a failing rollback is ignored so
								// disposal still runs.
								if (!m_oSettings.Transaction)
								{
									m_oExceptions.Add(new ApplicationException("An import error occurred on row "
										+ iRow.ToString() + ". ", ex)
										);
									try
									{
										transaction.Rollback();
									}
									catch
									{
									}
									transaction.Dispose();
									transaction = null;
								}
								else
								{
									// Whole-import mode rethrows to the outer handler, which rolls
									// back everything.
									throw;
								}
							}

							lock (this)
							{
								this.m_iProgress++;
								this.m_tCurrentText = "Importing leave for EmployeeID " + parsedRow.EmployeeID.ToString();
							}
							iRow++;
						}

						// Keys are copied to an array before iterating; each employee is
						// recalculated from the earliest date written for them.
						int[] intArray = new int[earlyDateByEmployeeID.Count];
						earlyDateByEmployeeID.Keys.CopyTo(intArray, 0);
						foreach (int iEmployeeID in intArray)
						{
							if (this.Cancel)
							{
								break;
							}
							DateTime dt = (DateTime)earlyDateByEmployeeID[iEmployeeID];

							if (!m_oSettings.Transaction)
							{
								iSinceCheckForNewSqlConnection++;
								if (iSinceCheckForNewSqlConnection > 1000)
								{
									// At one point, the connections were so old that the transactions could not be committed.
									openConnection.Close();
									openConnection.Open();
									iSinceCheckForNewSqlConnection = 0;
								}

								transaction = openConnection.BeginTransaction();
							}
							EmployeeLeaves.Recalc(transaction, iEmployeeID, dt);
							if (!m_oSettings.Transaction)
							{
								transaction.Commit();
								transaction = null;
							}

							lock (this)
							{
								this.m_iProgress++;
								this.m_tCurrentText = "Summing leave for EmployeeID " + iEmployeeID.ToString();
							}
						}


						// In per-row mode transaction is null here, so this only ends the single
						// whole-import transaction; rows committed one by one stay committed after
						// a cancel.
						if (this.Cancel)
						{
							if (transaction != null)
							{
								transaction.Rollback();
							}
						}
						else
						{
							if (transaction != null)
							{
								transaction.Commit();
							}
						}
					}
					catch (Exception ex)
					{
						if (transaction != null)
						{
							try
							{
								transaction.Rollback();
							}
							catch
							{
							}
						}

						// Any error reaching here, a recalc error included, is wrapped with the
						// current row counter; Import then stores it in Exception.
						throw new ApplicationException(
							"An import error occurred on row "
							+ iRow.ToString() + ". "
							, ex);
					}
				}
			}
		}
	}
}
