/*
 * Imports employee rows from an array of text tokens into the database, matching each row to an
 * existing person or creating one, then writing every mapped field. Import opens one connection,
 * loads lookup tables for unions, leave plans, holiday plans and positions, and then walks the
 * rows. Each row is parsed by the nested NewPersonInfo, which is reused from row to row. Manager
 * links are gathered during the walk and written by SetManagers at the end. Progress, cancel and
 * the last exception are shared with another thread through members that lock on the instance. A
 * failure is stored in Exception and can be followed by Resume.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Tokens must be set before Import runs, since the row loop reads the array directly. Total
	/// and the progress counter are kept on the same row scale, so a caller polling GetCurrent can
	/// show progress against Total.
	/// </summary>
	public class ImportEmployeesAsync : IAsyncProgress
	{
		/// <summary>
		/// Row counter of the row being imported, as reported to the progress reader; written under
		/// the instance lock inside the row loop.
		/// </summary>
		private int m_iProgress;
		private int m_iTotal;
		/// <summary>
		/// Display name of the person on the current row, read together with the progress counter
		/// by GetCurrent.
		/// </summary>
		private string m_tCurrentText = "";
		/// <summary>
		/// Rows of cells, with the header row at index 0 when SkipFirstRow is set.
		/// </summary>
		private string[][] m_oTokens;
		/// <summary>
		/// Checked after each row finishes, so a cancel takes effect between rows and never in the
		/// middle of one.
		/// </summary>
		private bool m_fCancel;

		public string ConnectionString;
		/// <summary>
		/// Maps each field key to a column index and field type; both the row loop and
		/// NewPersonInfo read cells through these indexes.
		/// </summary>
		public PeopleFieldCollection Mappings;
		public bool SkipFirstRow;
		/// <summary>
		/// Applies only to newly created people whose row gives no Active value.
		/// </summary>
		public bool InactivateNewEmployees;
		/// <summary>
		/// When true, all rows share one transaction that is committed or rolled back at the end.
		/// When false, each row gets its own transaction and is committed as soon as it finishes.
		/// </summary>
		public bool UseTransaction;
		public bool DeleteEmployees;
		/// <summary>
		/// Runs the whole import inside the group transaction and rolls it back at the end. SQL
		/// failures on a field are collected in Messages instead of stopping the import.
		/// </summary>
		public bool TestImport;
		public bool RoundThirdsOfHoursToTensOfMinutes = true;
		/// <summary>
		/// When set, the rows from the failed row to the end are written to this path as quoted CSV
		/// after a failure.
		/// </summary>
		public string SaveFailedRecordsTo;
		/// <summary>
		/// Counter of the last row reached. Resume starts just past it, so the row that failed is
		/// not tried again.
		/// </summary>
		public int LastRowProcessed;

		/// <summary>
		/// Collects warnings and test-mode errors, one per line, across the whole run.
		/// </summary>
		public StringBuilder Messages = new StringBuilder();

		private Exception m_oException = null;

		public ImportEmployeesAsync()
		{ }

		/// <summary>
		/// Returns the name and row counter together under one lock, so the reader never sees a
		/// name from one row paired with the counter of another.
		/// </summary>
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
			get { lock (this) { return m_iTotal; } }
			set { lock (this) {	m_iTotal = value; } }
		}

		public bool Cancel
		{
			get { lock(this) { return m_fCancel; } }
			set { lock(this) { m_fCancel = value; } }
		}

		public Exception Exception
		{
			get { lock(this) { return m_oException; } }
			set { lock(this) { m_oException = value; } }
		}

		/// <summary>
		/// Setting the rows also sets Total to the row count, header included.
		/// </summary>
		public string[][] Tokens
		{
			get { return m_oTokens; }
			set	
			{
				m_oTokens = value;
				m_iTotal = m_oTokens.Length;
			}
		}

		/// <summary>
		/// Restarts past LastRowProcessed. For example, a failure on the row counted 5 gives
		/// firstRow 6, and rows counted below 6 are skipped.
		/// </summary>
		public void	Resume()
		{
			Import(LastRowProcessed + 1);
		}

		public void	Import()
		{
			Import(0);
		}

		/// <summary>
		/// Failures inside the body are not rethrown. They are stored in Exception, and the caller
		/// must check it. Only the TestImport without UseTransaction check throws directly to the
		/// caller, and so does a failure to save the failed rows when not testing.
		/// </summary>
		public void	Import(int firstRow)
		{
			// Starts at 1 and is not advanced by the header row. It is advanced once for each
			// skipped, blank or imported row, and before parsing, so parse messages quote the
			// advanced value.
			int iRow = 1;
			Exception = null;
			if (TestImport && !UseTransaction)
			{
				throw new ApplicationException("UseTransaction must be set to true when TestImport is set to true.");
			}
			try
			{
			// One instance serves every row; FillFromLineTokens resets each of its fields per row.
			NewPersonInfo oNewPerson = new NewPersonInfo(Mappings);
			using (SqlConnection oConn = new SqlConnection(ConnectionString))
			{
				oConn.Open();
				Company.GetServerVersion(oConn);
				NormalizedImportFields oNorm = new NormalizedImportFields(oConn);
				ListItemCollection oLeavePlans = new ListItemCollection(LeavePlans.List(oConn));
				ListItemCollection oHolidayPlans = new ListItemCollection(HolidayPlans.List(oConn));
				UnionX[] oUnions = Unions.List(oConn);
				// Each union is reachable by its ID text, its upper-cased name or its upper-cased
				// BU. A cell matching any of these finds the union.
				Hashtable tableUnions = new Hashtable();
				foreach (UnionX union in oUnions)
				{
					// Name -OR- Union ClassificationID --> ID
					tableUnions[union.UnionID.ToString()] = union.UnionID;
					tableUnions[union.Text.ToUpper()] = union.UnionID;
					tableUnions[union.BU.ToUpper()] = union.UnionID;
				}
				// Only the first plan listed for each FTE is kept, so a lookup by FTE always gets
				// that first plan.
				Hashtable tableFteLeavePlansByFte = new Hashtable();
				foreach (LeavePlanX leavePlan in oLeavePlans)
				{
					if (!tableFteLeavePlansByFte.Contains(leavePlan.FTE))
						tableFteLeavePlansByFte[leavePlan.FTE] = leavePlan;
				}

				NullableInt iPayStepID = NullableInt.Null;
				NullableInt iPayGradeID = NullableInt.Null;
				NullableInt iPositionStatusID = NullableInt.Null;
				NullableInt iJobCategoryID = NullableInt.Null;
				NullableInt iEmploymentStatusID = NullableInt.Null;
				int iFlsaStatusID = 1;	// Default when no FLSA status exists.
				PositionSelect[] positions = new PositionSelect[0];
				Hashtable tablePositions = new Hashtable();
				// Only one pay column may be mapped, and pay needs the position column too,
				// because pay is stored on the compensation record created or updated with the
				// position.
				bool fCurrentPositionImported = Mappings.Contains(PeopleFieldEnum.CurrentPosition);
				bool fHourlyPayImported = Mappings.Contains(PeopleFieldEnum.HourlyPay);
				bool fDailyPayImported = Mappings.Contains(PeopleFieldEnum.DailyPay);
				bool fAnnualPayImported = Mappings.Contains(PeopleFieldEnum.AnnualizedPay);
				int modifiedPayCount = 0;
				if (fHourlyPayImported) modifiedPayCount++;
				if (fDailyPayImported) modifiedPayCount++;
				if (fAnnualPayImported) modifiedPayCount++;
				if (modifiedPayCount > 1) throw new FriendlyException("You can only import hourly, annualized, or daily pay. Select one and try again.");
				if (modifiedPayCount > 0 && !fCurrentPositionImported) throw new FriendlyException("If you import pay then you must also import the current position/job title.");
				// Compensation start event used on inserted compensation records; it stays 1
				// unless the lookup fills it in.
				int iEmployeeCompensationStartEventID = 1;  // Hire
				if (fCurrentPositionImported)
				{
					// StartEventID
					NullableInt iStartEventID = NullableInt.Null;
					EmployeeCompensationEventStarts.List(oConn, EmployeeCompensationEventStartFlagEnum.None, EmployeeCompensationEventStartFlagEnum.Hire, 1, iStartEventID);
					if (!iStartEventID.IsNull) iEmployeeCompensationStartEventID = iStartEventID.ID;
					// PositionStatusID
					iPositionStatusID = PositionStatuses.GetFirstStatusIDv25(oConn);
					// PayGradeID
					iPayGradeID = PayGrades.GetFirstPayGradeIDv25(oConn);
					// PayStepID
					iPayStepID = PaySteps.GetFirstPayStepIDv26(oConn);
					// JobCategoryID
					iJobCategoryID = JobCategories.GetFirstCategoryIDv25(oConn);
					// EmploymentStatusID
					iEmploymentStatusID = EmploymentStatuses.GetFullTimeV25(oConn);	// Full-Time
					// FLSAStatusID
					NullableInt iFlsaStatusID2 = FLSAStatuses.GetFirstFLSAStatusID(oConn, TriState.Null);
					if (iFlsaStatusID2.IsNull) iFlsaStatusID = 1; else iFlsaStatusID = iFlsaStatusID2.ID;

					positions = Positions.List(oConn);	// Empty if no Positions Exist
					// Each listed position overwrites the pay grade, status and category defaults,
					// so new positions take these values from the last position in the list.
					foreach (PositionSelect position in positions)
					{
						// Keys are trimmed and upper-cased job titles. The same form is used at
						// lookup, so "  clerk " and "CLERK" find the same position.
						tablePositions.Add(position.JobTitle.ToUpper().Trim(), position.PositionID);
						iPayGradeID.ID = position.PayGradeID;
						iPositionStatusID.ID = position.StatusID;
						iJobCategoryID.ID = position.CategoryID;
					}
				}
				if (Mappings.Contains(PeopleFieldEnum.CurrentPosition) && iPayStepID.IsNull)
				{
					throw new FriendlyException("You must to set up at least one pay step before you can import position/job title. Either do not import current position or close this window and click \"Position Control > Pay Steps > Add\".");
				}

				// In the per-row mode this is replaced by a fresh transaction on each row. After
				// the loop it holds the last row's transaction.
				SqlTransaction oTran = null;
				ArrayList managers = new ArrayList();
				bool fSetManagers = false;
				if (UseTransaction) oTran = oConn.BeginTransaction();
				try
				{
					// Existing employees are deleted in the group transaction, so its rollback
					// brings them back and DeleteEmployees stays set until the group commits.
					// Without one the delete stands at once, and a resumed import does not delete again.
					if (DeleteEmployees)
					{
						if (UseTransaction) Employees.Clear(oTran); else { Employees.Clear(oConn); DeleteEmployees = false; }
					}
					// Consumed by the first row only; the header is dropped without touching the
					// row counter.
					bool skipContinue = SkipFirstRow;
					int commitTransactionCount = 0;
					foreach (string[] tokensOnLine in m_oTokens)
					{
						try
						{
							if (skipContinue)
							{
								// Skip this row.
								skipContinue = false;
								continue;
							}
							else if (iRow < firstRow)
							{
								// Skip this row because we want to resume after this row.
								iRow++;
								continue;
							}
							// Records progress before the blank-row test, so blank rows also count
							// as processed for Resume.
							LastRowProcessed = iRow;
							// A row whose cells are all empty or whitespace is skipped but still
							// advances the counter.
							bool skipRow = true;
							foreach (string tkn in tokensOnLine)
							{
								if (tkn.Trim().Length > 0) {skipRow = false; break;}
							}
							if (skipRow)
							{
								iRow++;
								continue;
							}
							// Per-row mode: every 100 rows the connection is closed and reopened
							// before the next row's transaction begins.
							if (!UseTransaction) 
							{
								commitTransactionCount++;
								if (commitTransactionCount > 100)
								{
									oConn.Close(); oConn.Open(); commitTransactionCount = 0;
								}
								oTran = oConn.BeginTransaction();
							}
							iRow++;
							// Throws a FriendlyException on a bad date, boolean, integer or pay
							// cell, which ends the import for that row and all later ones.
							oNewPerson.FillFromLineTokens(iRow, tokensOnLine);

							// <Progress>
							lock(this)
							{
								m_tCurrentText = oNewPerson.GetListAs();
								m_iProgress = iRow;
							}
							// </Progress>

							int iNewPersonID = 0;
							bool fPersonIsNew = true;
							// A given PersonID counts only if that person already exists.
							// Otherwise the row is treated as new and the other keys are tried.
							if (!oNewPerson.PersonID.IsNull)
							{
								iNewPersonID = oNewPerson.PersonID.ID;
								fPersonIsNew = !People.DoesPersonExist(oTran, iNewPersonID);
							}
							// Because of the else-if, SSN is searched only when the employee
							// number cell is empty. A non-empty number that matches nobody does
							// not fall back to SSN.
							if (fPersonIsNew && oNewPerson.EmployeeNumber.Length > 0)
							{
								// Find by employee number.
								NullableInt employeeID	= Employees.GetEmployeeIDFromEmployeeNumber(oTran, oNewPerson.EmployeeNumber);
								if (!employeeID.IsNull)
								{
									iNewPersonID = employeeID.ID;
									fPersonIsNew = false;
								}
							}
							else if (fPersonIsNew && oNewPerson.SSN.Length > 0)
							{
								// Find by SSN.
								NullableInt personID	= PeopleExtended.GetPersonIDFromSSN(oTran, oNewPerson.SSN);
								if (!personID.IsNull)
								{
									iNewPersonID = personID.ID;
									fPersonIsNew = false;
								}
							}
							// For an existing person a blank seniority date keeps the stored one.
							// When no Terminated column is mapped, the stored termination is kept
							// and flows into any new compensation record.
							if (!fPersonIsNew)
							{
								if (oNewPerson.SeniorityBegins.IsNull)
								{
									oNewPerson.SeniorityBegins.Date = Employees.SelectOrg(oTran, iNewPersonID).SeniorityBegins;
								}

								if (!oNewPerson.SetTerminated)
								{
									oNewPerson.Terminated = Employees.SelectTermination(oTran, iNewPersonID).Terminated;
								}
							}

							// Anyone still without a seniority date starts today. Compensation
							// records and new leave plans then start on that date.
							if (oNewPerson.SeniorityBegins.IsNull)
							{
								oNewPerson.SeniorityBegins.Date = DateTime.Today;
							}

							// New people are inserted with the name and credential fields only.
							// Other fields follow in the mapped-field loop.
							if (fPersonIsNew)
							{
								try
								{
									iNewPersonID = Employees.Insert(oTran, 
										oNewPerson.Title, 
										oNewPerson.First, 
										oNewPerson.Middle, 
										oNewPerson.Last, 
										oNewPerson.Suffix,
										oNewPerson.Credentials);
								}
								catch(SqlException ex)
								{
									string msg = TALLETRAUtilities.GetFriendlySqlMessage(ex) + " Import failed on row " + iRow.ToString() + " in the name or credentials fields.";
									if (TestImport)
									{
										Messages.Append(msg); Messages.Append(Environment.NewLine);
										// Skips the rest of this row and goes on to the next row.
										// TestImport always runs with the group transaction, so no
										// per-row commit is missed.
										continue;
									}
									else
									{
										throw new FriendlyException(msg);
									}
								}
							}
							// An explicit false always deactivates. An explicit true is written
							// only for existing people. No value deactivates only new people, and
							// only when InactivateNewEmployees is set.
							if (!oNewPerson.Active.IsNull() && oNewPerson.Active.IsFalse())
							{
								Employees.SetActive(oTran, iNewPersonID, false);
							}
							else if (!oNewPerson.Active.IsNull() && !fPersonIsNew)
							{
								Employees.SetActive(oTran, iNewPersonID, true);
							}
							else if (oNewPerson.Active.IsNull())
							{
								if (fPersonIsNew && InactivateNewEmployees)
								{
									Employees.SetActive(oTran, iNewPersonID, false);
								}
							}
					
							// Import fields except name, credentials, active.
							DateTime recalcLookback = DateTime.MaxValue;
							foreach (long lngField in Mappings.Keys)
							{
								PeopleField oField = Mappings[lngField];
								// A row with fewer cells than a mapped column index throws here
								// and ends the import.
								string tToken = tokensOnLine[oField.Index];
								if (oField.Type == FieldTypeEnum.CustomPerson) 
								{
									PersonCustomField fld = new PersonCustomField();
									fld.FieldID = oField.FieldID;
									fld.PersonID = iNewPersonID;
									fld.Value = tToken;
									try
									{
										fld.Update(oTran);
									}
									catch(SqlException ex)
									{
										string msg = TALLETRAUtilities.GetFriendlySqlMessage(ex) + " Import failed on row " + iRow.ToString() + " in custom field " + fld.FieldID.ToString() + " (value=\"" + tToken + "\").";
										if (TestImport)
										{
											Messages.Append(msg); Messages.Append(Environment.NewLine);
											// In test mode a failed custom field is logged and the
											// loop moves on to the next mapped field of the same
											// row.
											continue;
										}
										else
										{
											throw new FriendlyException(msg);
										}
									}
								}
								else if (oField.Type == FieldTypeEnum.FixedPerson) 
								{
									PeopleFieldEnum tFieldID = oField.ToPeopleFieldEnum();
									// These values were already parsed by NewPersonInfo. Pay is
									// written only through the compensation record in the
									// CurrentPosition branch.
									if (
										tFieldID == PeopleFieldEnum.PersonID ||
										tFieldID == PeopleFieldEnum.AnnualizedPay ||
										tFieldID == PeopleFieldEnum.HourlyPay ||
										tFieldID == PeopleFieldEnum.DailyPay
										) 
									{
										// Must be parsed out for later.
										continue;
									}
									else
									{
										// Process the field.

											if (!fPersonIsNew || oNewPerson.NameDoesntContain(tFieldID))
										{
											string tValue = tToken;
											if (tFieldID == PeopleFieldEnum.HolidayPlan) 
											{
												// The cell is replaced by the matched plan's key. No
												// match ends the import with a friendly message.
												IListItem oMatch = oHolidayPlans.PartialMatch(tToken);
												if (oMatch == null) 
												{
													throw new FriendlyException("Holiday plan does not exist, " + tToken + ".");
												}
												else 
												{
													tValue = oMatch.Key.ToString();
												}
											}
											else if (tFieldID == PeopleFieldEnum.Department)
											{
												// Department, location, marital status and division
												// text is replaced by an ID, inserting a new entry
												// when the text is unknown. Race is only looked up.
												tValue = oNorm.SelectOrInsertDepartment(oTran, tToken).ToString();
											}
											else if (tFieldID == PeopleFieldEnum.Race) 
											{
												tValue = oNorm.SelectRace(tToken).ToString();
											}
											else if (tFieldID == PeopleFieldEnum.Location) 
											{
												tValue = oNorm.SelectOrInsertLocation(oTran, tToken).ToString();
											}
											else if (tFieldID == PeopleFieldEnum.MaritalStatus) 
											{
												tValue = oNorm.SelectOrInsertMaritalStatus(oTran, tToken).ToString();
											}
											else if (tFieldID == PeopleFieldEnum.Division) 
											{
												tValue = oNorm.SelectOrInsertDivision(oTran, tToken).ToString();
											}
											else if (tFieldID == PeopleFieldEnum.Union)
											{
												// A blank union cell leaves the person's union as it
												// is.
												if (tToken.Trim().Length == 0) continue;
												int iUnionID;
												// An unknown name is inserted as a new union under
												// all three keys, so later rows with the same text
												// reuse it instead of inserting again.
												if (tableUnions.Contains(tToken.ToUpper()))
												{
													// Found by code or description.
													iUnionID = (int)tableUnions[tToken.ToUpper()];
												} 
												else 
												{
													// Not found! Insert new.
													Union uniNew = new Union();
													uniNew.BU = tToken;
													uniNew.Text = tToken;
													iUnionID = uniNew.Insert(oTran);
													tableUnions[uniNew.BU.ToUpper()] = iUnionID;
													tableUnions[uniNew.Text.ToUpper()] = iUnionID;
													tableUnions[iUnionID.ToString()] = iUnionID;
												}
												Unions.InsertOrUpdate(oTran, iNewPersonID, iUnionID);
												continue;
											}
											else if (tFieldID == PeopleFieldEnum.LastLeaveAccrualPlan)
											{
												decimal FTE = -1;
												LeavePlanX plan;
												// A cell that parses as a number is treated as an
												// FTE, such as "0.75". Any other text is matched
												// against plan names.
												try {FTE = decimal.Parse(tToken);} catch {}
												if (FTE != -1)
												{
													plan = (LeavePlanX)tableFteLeavePlansByFte[FTE];
													if (plan == null) throw new System.ApplicationException("No leave accrual plan matches FTE=" + tToken + ". Try a different FTE or specify a plan name.");
												}
												else
												{
													plan = (LeavePlanX)oLeavePlans.PartialMatch(tToken);
													if (plan == null) throw new System.ApplicationException("No leave accrual plan matches '" + tToken + "'. Try a different plan name or specify an FTE.");
												}
												int seniorityCount;
												// The person's latest leave-plan record is updated
												// in place. If there is none, a record starting on
												// the seniority date is inserted.
												EmployeeLeavePlanX oELP = EmployeeLeavePlans.SelectLast(oTran, iNewPersonID, out seniorityCount);
												if (oELP == null)
												{
													oELP = new EmployeeLeavePlanX();
													if (oNewPerson.SeniorityBegins.IsNull) oELP.Start = DateTime.Today;
													else oELP.Start = oNewPerson.SeniorityBegins.Date;
													oELP.PlanID = plan.PlanID;
													oELP.Insert(oTran, iNewPersonID);
												} 
												else
												{
													oELP.PlanID = plan.PlanID;
													oELP.Update(oTran);
												}
												// Leave is recalculated from the start of that plan
												// record.
												recalcLookback = oELP.Start;
												continue;
											}
											else if (tFieldID == PeopleFieldEnum.CurrentPosition) 
											{
												// An empty position cell is skipped when the row has
												// no pay. With pay, the placeholder title "_" is
												// used so the pay still has a position to attach to.
												if (tValue == "")
												{
													if (oNewPerson.AnnualizedPay.IsNull && oNewPerson.HourlyPay.IsNull && oNewPerson.DailyPay.IsNull)
													{
														continue;
													}
													else
													{
														tToken = "_";
														tValue = tToken;
													}
												}

												int iPositionID;
												if (tablePositions.Contains(tValue.ToUpper().Trim())) 
												{
													iPositionID = ((int)tablePositions[tValue.ToUpper().Trim()]);
												}
												else
												{
													// New positions need the pay grade, status and
													// category defaults, so a missing one ends the
													// import with setup instructions.
													if (iPayGradeID.IsNull)
													{
														throw new FriendlyException("You must to set up at least one pay grade before you can import position/job title. Close this window and click \"Position Control > Pay Grades > Add\". Import failed on row " + iRow + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\").");
													}
													if (iPositionStatusID.IsNull)
													{
														throw new FriendlyException("You must to set up at least one position status before you can import position/job title. Close this window and click \"Position Control > Positions > Positions Status Choices\". Import failed on row " + iRow + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\").");
													}
													if (iJobCategoryID.IsNull)
													{
														throw new FriendlyException("You must to set up at least one job category before you can import position/job title. Close this window and click \"Company > Choices > Job Categories\". Import failed on row " + iRow + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\").");
													}
													Position oPosition = new Position();
													oPosition.FLSAID = iFlsaStatusID;
													oPosition.JobTitle = tValue;
													oPosition.PayGradeID = iPayGradeID.ID;
													oPosition.StatusID = iPositionStatusID.ID;
													oPosition.CategoryID = iJobCategoryID.ID;
													oPosition.FTE = 1;
													iPositionID = oPosition.Insert(oTran);
													tablePositions.Add(tValue.ToUpper().Trim(), iPositionID);
												}
												// Only the person's latest compensation record is
												// changed. A person with none gets a new record
												// spanning seniority start to termination.
												NullableInt oCompensationID = EmployeeCompensations.GetLastCompensationID(oTran, iNewPersonID, TriState.Null);
												if (oCompensationID.IsNull)
												{
													// Insert Compensation Record
													if (iEmploymentStatusID.IsNull)
													{
														throw new FriendlyException("You must to set up at least one employment status before you can import position/job title. Close this window and click Company > Choices > Employment Status Choices. Import failed on row " + iRow + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\").");
													}
													EmployeeCompensation oEmployeeCompensation = new EmployeeCompensation();
													oEmployeeCompensation.PayStepID = iPayStepID.ID;
													oEmployeeCompensation.PositionID = iPositionID;
													oEmployeeCompensation.EmploymentStatusID = iEmploymentStatusID.ID;
													oEmployeeCompensation.Start = oNewPerson.SeniorityBegins.Date;
													oEmployeeCompensation.Stop = oNewPerson.Terminated;
													oEmployeeCompensation.BasePay = 0;
													oEmployeeCompensation.PeriodID = 2;
													oEmployeeCompensation.StartEventID = iEmployeeCompensationStartEventID;
													// The pay cell that is set decides BasePay and
													// PeriodID: 2 for annualized, 256 for daily, 512 for
													// hourly. With no pay, BasePay stays 0 with period
													// 2.
													if (!oNewPerson.AnnualizedPay.IsNull) {oEmployeeCompensation.BasePay = oNewPerson.AnnualizedPay.Decimal; oEmployeeCompensation.PeriodID = 2;}
													else if (!oNewPerson.DailyPay.IsNull) {oEmployeeCompensation.BasePay = oNewPerson.DailyPay.Decimal; oEmployeeCompensation.PeriodID = 256;}
													else if (!oNewPerson.HourlyPay.IsNull) {oEmployeeCompensation.BasePay = oNewPerson.HourlyPay.Decimal; oEmployeeCompensation.PeriodID = 512;}
													try
													{
														EmployeeCompensations.Insert(oTran, oEmployeeCompensation, iNewPersonID);
														// The compensation write replaces the generic field
														// update, so the loop moves on to the next field.
														continue;
													}
													catch (System.Data.SqlClient.SqlException ex)
													{
														string msg = TALLETRAUtilities.GetFriendlySqlMessage(ex) + " Import failed on row " + iRow.ToString() + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\", EmployeeCompensations.Insert).";
														if (TestImport)
														{
															Messages.Append(msg); Messages.Append(Environment.NewLine);
															continue;
														}
														else
														{
															throw new FriendlyException(msg);
														}
													}
												}
												else
												{
													// Update Existing Compensation Record
													EmployeeCompensationX oEmployeeCompensation = EmployeeCompensations.Select(oTran, oCompensationID.ID);
													oEmployeeCompensation.PositionID = iPositionID;
													// An update changes only position, pay and period.
													// Pay step, status, dates and start event of the
													// existing record are kept.
													if (!oNewPerson.AnnualizedPay.IsNull) {oEmployeeCompensation.BasePay = oNewPerson.AnnualizedPay.Decimal; oEmployeeCompensation.PeriodID = 2;}
													else if (!oNewPerson.DailyPay.IsNull) {oEmployeeCompensation.BasePay = oNewPerson.DailyPay.Decimal; oEmployeeCompensation.PeriodID = 256;}
													else if (!oNewPerson.HourlyPay.IsNull) {oEmployeeCompensation.BasePay = oNewPerson.HourlyPay.Decimal; oEmployeeCompensation.PeriodID = 512;}
													try
													{
														EmployeeCompensations.Update(oTran, oEmployeeCompensation);
														continue;
													}
													catch (System.Data.SqlClient.SqlException ex)
													{
														string msg = TALLETRAUtilities.GetFriendlySqlMessage(ex) + " Update failed on row " + iRow.ToString() + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\", EmployeeCompensations.Update).";
														if (TestImport)
														{
															Messages.Append(msg); Messages.Append(Environment.NewLine);
															continue;
														}
														else
														{
															throw new FriendlyException(msg);
														}
													}
												}
											}
											else if (tFieldID == PeopleFieldEnum.Sex) 
											{
												// Only "m", "male", "true" or "1" in any case give
												// 1. Every other value, empty included, gives 0.
												string low = tToken.ToLower();
												if ( low == "m" || low == "male" || low == "true" || low == "1")
													tValue = "1";
												else
													tValue = "0";
											}
											else if (tFieldID == PeopleFieldEnum.SSN) 
											{
												// Uses the parsed SSN, which has dashes added when
												// the cell held exactly 9 characters.
												tValue = oNewPerson.SSN;
											}
											else if (
												tFieldID == PeopleFieldEnum.WorkEmail || 
												tFieldID == PeopleFieldEnum.HomeEmail
												) 
											{
												// All spaces are removed from e-mail addresses.
												tValue = tToken.Replace(" ", "");
											}
											else if (tFieldID == PeopleFieldEnum.SecondsPerDayOverride)
											{
												tValue = NullableDate.ConvertHoursToSeconds(decimal.Parse(tToken), RoundThirdsOfHoursToTensOfMinutes).ToString();
											}
											else if (tFieldID == PeopleFieldEnum.SecondsPerDayOverrideFTE)
											{
												// The cell is an FTE turned into hours on an 8-hour
												// day, so 0.5 becomes 4 hours. It is then stored
												// under the same field as the plain hours column.
												tValue = NullableDate.ConvertHoursToSeconds(decimal.Parse(tToken) * 8, RoundThirdsOfHoursToTensOfMinutes).ToString();
												tFieldID = PeopleFieldEnum.SecondsPerDayOverride;
											}
											else if (tFieldID == PeopleFieldEnum.LeaveAccrualMultiplier)
											{
												// A changed multiplier forces leave recalculation
												// from the earliest date.
												recalcLookback = DateTime.MinValue;
											}
											else if (tFieldID == PeopleFieldEnum.Manager)
											{
												// The manager is stored later by SetManagers, keyed
												// by this person's ID, with the row counter kept for
												// messages. Deferring it lets a manager whose own
												// row comes later in the file be found.
												IntListItem item = new IntListItem();
												item.X = iRow;
												item.Key = iNewPersonID;
												item.Text = tValue;
												managers.Add(item);
												continue;
											}
											try
											{
												People.PersonUpdateField(oTran, iNewPersonID, tFieldID, tValue);
											}
											catch(SqlException ex)
											{
												string msg = TALLETRAUtilities.GetFriendlySqlMessage(ex) + " Import failed on row " + iRow.ToString() + " in the " + tFieldID.ToString() + " field (value=\"" + tToken + "\", People.PersonUpdateField).";
												if (TestImport)
												{
													Messages.Append(msg); Messages.Append(Environment.NewLine);
													continue;
												}
												else
												{
													throw new FriendlyException(msg);
												}
											}
										}
									}
								}
								// This runs inside the field loop. Once a lookback is set, each
								// later field that reaches this point triggers another
								// recalculation; fields that leave by continue do not.
								if (recalcLookback < DateTime.MaxValue)
									EmployeeLeaves.Recalc(oTran, iNewPersonID, recalcLookback);
							}

							// <Commit/>
							if (!UseTransaction)
								oTran.Commit();
						}
						catch(Exception)
						{
							// <Rollback/>
							if (!UseTransaction) 
							{
								// Only the per-row transaction is rolled back here. The group
								// transaction is handled by the outer catch.
								try {oTran.Rollback();} catch {}
							}
							throw;
						}
						if (Cancel) break;
					}
					// Marked before the call, so the outer catch never runs SetManagers a second
					// time after this attempt.
					fSetManagers = true;
					if (!m_fCancel) SetManagers(oConn, oTran, managers);

					// Commit GROUP
					if (UseTransaction)
						if (m_fCancel || TestImport) oTran.Rollback(); else { oTran.Commit(); DeleteEmployees = false; }

					// Warnings collected during a real run surface as an exception after the data
					// has already been committed.
					if (!TestImport && Messages.Length > 0)
						throw new ApplicationException("Secondary warnings. The import completed and was saved but some problems were encountered. " + Messages.ToString());
				}
				catch (Exception ex)
				{
					// With the group transaction everything is rolled back, so no partial manager
					// links are written.
					if (UseTransaction) 
					{
						try {oTran.Rollback();} catch{}
						throw;
					}
					// Per-row mode: the rows before the failure are committed, so their managers
					// are still set through the connection before the original error is rethrown.
					if (!m_fCancel && !fSetManagers && managers != null && managers.Count > 0) 
					{
						try 
						{
							SetManagers(oConn, oTran, managers);
						}
						catch
						{
							string msg = ex.Message + ". A secondary error occurred. Because the import file was not processed completely, the manager field for some emloyees was not set. You may need to import the entire file successfully for the manager field to be set correctly for all imported employees.";
							if (TestImport)
							{
								Messages.Append(msg); Messages.Append(Environment.NewLine);
							}
							else
							{
								throw new ApplicationException(msg);
							}
						}
						throw;
					}
					throw;
				}
			}
			}
			catch (Exception ex)
			{
				// The outer catch stores the failure for the caller instead of rethrowing it.
				Exception = ex;
				if (SaveFailedRecordsTo != null && SaveFailedRecordsTo.Length > 0)
				{
					try
					{
						StreamWriter oWriter = new StreamWriter(SaveFailedRecordsTo);
						// iRow was already advanced past the failing row before it was parsed, and
						// tokens include the header when there is one. Stepping back one, and one
						// more without a header, points into m_oTokens at the failed row, and from
						// there every remaining line is written out.
						if (!SkipFirstRow && iRow > 1) iRow--;
						// Example with a header: the failing row was counted 2 before parsing and
						// then advanced to 3. Stepping back once gives index 2, the row after the
						// header-offset failing row position in the token array.
						iRow--;
						for (; iRow < m_oTokens.Length; iRow++)
						{
							for (int iColumn = 0; iColumn < m_oTokens[iRow].Length; iColumn++)
							{
								if (iColumn != 0) oWriter.Write(",");
								string tCell = m_oTokens[iRow][iColumn];
								oWriter.Write("\"");
								oWriter.Write(tCell.Replace("\"", "\"\""));
								oWriter.Write("\"");
							}
							oWriter.WriteLine();
						}
						oWriter.Close();
					}
					catch (Exception exSave)
					{
						string msg = "Lines that failed to import could not be copied to " + SaveFailedRecordsTo + ". " + exSave.Message;
						if (TestImport)
						{
							Messages.Append(msg); Messages.Append(Environment.NewLine);
						}
						else
						{
							throw new ApplicationException(msg, ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the " Import failed on row N in the manager field" suffix using the row counter
		/// kept in X.
		/// </summary>
		private string GetImportManagerErrorMessage(IntListItem managerSetting)
		{
			return " Import failed on row " + managerSetting.X.ToString() + " in the manager field (value=\"" + managerSetting.Text + "\").";
		}

		/// <summary>
		/// Writes each deferred manager link by looking the manager up by employee number. An empty
		/// cell writes a null manager, which clears it.
		/// </summary>
		private void SetManagers(SqlConnection openConnection, SqlTransaction transaction, ArrayList managers)
		{
			int managersNotFoundCount = 0;
			StringBuilder msg = new StringBuilder();
			foreach (IntListItem item in managers)
			{
				try
				{
					// Set the manager for the person.
					NullableInt managerNullable = NullableInt.Null;
					// No transaction, or one already committed or rolled back, which no longer has
					// a connection, means writing directly on the connection. Failures there are
					// only gathered as messages.
					if (transaction == null || transaction.Connection == null)
					{
						if (item.Text.Length > 0)
						{
							managerNullable = Employees.GetEmployeeIDFromEmployeeNumber(openConnection, item.Text);
							if (managerNullable.IsNull)
							{
								// No match found.
								managersNotFoundCount++;
								// Missing managers are reported compactly. The first gets a full
								// sentence with its row, the second starts a list, and the list
								// stops growing after the 49th.
								if (managersNotFoundCount == 1) Messages.Append("Manager employee # " + item.Text + " does not exist. " + GetImportManagerErrorMessage(item));
								else if (managersNotFoundCount == 2) Messages.Append("Manager employee # not found: " + item.Text);
								else if (managersNotFoundCount < 50) Messages.Append(" " + item.Text);
								continue;
							}
						}
						try
						{
							People.PersonUpdateField(openConnection, item.Key, PeopleFieldEnum.Manager, managerNullable);
						}
						catch(Exception ex)
						{
							msg.Append(TALLETRAUtilities.GetErrorMessage(ex));
							msg.Append(Environment.NewLine);
						}
					}
					else
					{
						// With a live transaction, an unknown manager ends the import unless
						// testing.
						if (item.Text.Length > 0)
						{
							managerNullable = Employees.GetEmployeeIDFromEmployeeNumber(transaction, item.Text);
							if (managerNullable.IsNull)
							{
								string message = "Manager employee # " + item.Text + " does not exist. " + GetImportManagerErrorMessage(item);
								if (TestImport)
								{
									Messages.Append(message); Messages.Append(Environment.NewLine);
									continue;
								}
								else
								{
									throw new ApplicationException(message);
								}
							}
						}
						People.PersonUpdateField(transaction, item.Key, PeopleFieldEnum.Manager, managerNullable);
					}
				}
				catch(SqlException ex)
				{
					string message = TALLETRAUtilities.GetFriendlySqlMessage(ex) + GetImportManagerErrorMessage(item);
					if (TestImport)
					{
						Messages.Append(message); Messages.Append(Environment.NewLine);
					}
					else
					{
						throw new FriendlyException(message);
					}
				}
			}
			// Ends the list of missing managers with a line break; a single miss ends without one.
			if (managersNotFoundCount >= 2) Messages.Append(Environment.NewLine);
			if (msg.Length > 0) {Messages.Append(msg.ToString());}
		}

		/// <summary>
		/// Holds one row's identifying fields, dates, active flag and pay, parsed from the cells.
		/// The import loop reads these before writing the remaining fields itself.
		/// </summary>
		private class NewPersonInfo
		{
			public string Title;
			public string First;
			public string Middle;
			public string Last;
			public string Suffix;
			public string Credentials;
			public NullableInt PersonID;
			public string EmployeeNumber;
			public string SSN;
			public bool SetTerminated = false;
			public NullableDate Terminated;
			public NullableDate SeniorityBegins;
			public NullableDecimal AnnualizedPay = NullableDecimal.Null;
			public NullableDecimal HourlyPay = NullableDecimal.Null;
			public NullableDecimal DailyPay = NullableDecimal.Null;
			public TriState Active = TriState.Null;
			private PeopleFieldCollection m_oMappings;
			/// <summary>
			/// Fields written by the insert of a new person, which the import loop skips for new
			/// people.
			/// </summary>
			private ArrayList m_oNameFields = new ArrayList(new PeopleFieldEnum[] { PeopleFieldEnum.Title, PeopleFieldEnum.FirstName, PeopleFieldEnum.MiddleName, PeopleFieldEnum.LastName, PeopleFieldEnum.Suffix, PeopleFieldEnum.Credentials });

			public NewPersonInfo(PeopleFieldCollection mappings)
			{
				this.m_oMappings = mappings;
			}

			public string GetListAs()
			{
				return People.GetListAs(
					First,
					Middle,
					Last,
					Suffix);
			}

			/// <summary>
			/// Resets every field before reading, because the same instance is reused for each row.
			/// A field whose column is not mapped becomes empty or null. Any parse failure throws a
			/// FriendlyException quoting the given row counter.
			/// </summary>
			public void	FillFromLineTokens(int row, string[] tokensOnLine)
			{
				SeniorityBegins = NullableDate.Null;
				if  (m_oMappings.Contains(PeopleFieldEnum.SeniorityBegins)) 
				{
					string dateStr = tokensOnLine[m_oMappings[PeopleFieldEnum.SeniorityBegins].Index];
					// An empty seniority cell stays null and is filled later from stored data or
					// today's date.
					if (dateStr.Length > 0)
					{
						try
						{
							SeniorityBegins.Date = NullableDate.Parse(dateStr);
						}
						catch
						{
							throw new FriendlyException("Could not convert Seniority Begins value to a date. Import failed on row " + row.ToString() + " in the Seniority Begins date field (value=\"" + dateStr + "\").");
						}
					}
				}
				Terminated = NullableDate.Null;
				SetTerminated = false;
				if  (m_oMappings.Contains(PeopleFieldEnum.Terminated)) 
				{
					string dateStr = tokensOnLine[m_oMappings[PeopleFieldEnum.Terminated].Index];
					try
					{
						// Any value that parses, empty included as Parse2 allows, marks
						// termination as explicitly given. That replaces the stored termination
						// for existing people.
						Terminated = NullableDate.Parse2(dateStr);
						SetTerminated = true;
					}
					catch
					{
						throw new FriendlyException("Could not convert Terminated value to a date. Import failed on row " + row.ToString() + " in the Terminated date field (value=\"" + dateStr + "\").");
					}
				}
				Active.SetToNull();
				if (m_oMappings.Contains(PeopleFieldEnum.Active))
				{
					string termStr = tokensOnLine[m_oMappings[PeopleFieldEnum.Active].Index].ToLower().Trim();
					// Only these words are accepted, compared trimmed and lower-cased. "x" leaves
					// Active unset, and any other value ends the import.
					if (termStr == "t" || termStr == "1" || termStr == "true" || termStr == "a" || termStr == "active") 
					{
						Active.Raise();
					}
					else if (termStr == "f" || termStr == "0" || termStr == "false" || termStr == "i" || termStr == "inactive")
					{
						Active.Lower();
					}
					else if (termStr != "x")
					{
						throw new FriendlyException("Could not convert Active value to a boolean. Import failed on row " + row.ToString() + " in the Active field (value=\"" + termStr + "\").");
					}
				}
				else if (SetTerminated)
				{
					if (Terminated.IsNull) Active.Raise(); else Active.Lower();
				}
				PersonID = NullableInt.Null;
				if (m_oMappings.Contains(PeopleFieldEnum.PersonID))
				{
					string intStr = tokensOnLine[m_oMappings[PeopleFieldEnum.PersonID].Index];
					try 
					{
						PersonID.ID = int.Parse(intStr);
					}
					catch 
					{
						throw new FriendlyException("Could not convert PersonID value to an integer. Import failed on row " + row.ToString() + " in the PersonID integer field (value=\"" + intStr + "\").");
					}
				}
				if (m_oMappings.Contains(PeopleFieldEnum.SSN)) 
				{
					SSN = tokensOnLine[m_oMappings[PeopleFieldEnum.SSN].Index];
					// Nine characters get dashes in 3-2-4 form, so "123456789" becomes
					// "123-45-6789". Other lengths are kept as they are.
					if (SSN.Length == 9)
						SSN = SSN.Substring(0,3) + "-" + SSN.Substring(3,2) + "-" + SSN.Substring(5,4);
				}
				else 
				{
					SSN = "";
				}
				if (m_oMappings.Contains(PeopleFieldEnum.EmployeeNumber)) 
				{
					EmployeeNumber = tokensOnLine[m_oMappings[PeopleFieldEnum.EmployeeNumber].Index];
				}
				else 
				{
					EmployeeNumber = "";
				}
				if (m_oMappings.Contains(PeopleFieldEnum.Title)) 
				{
					Title = tokensOnLine[m_oMappings[PeopleFieldEnum.Title].Index];
				}
				else 
				{
					Title = "";
				}
				// When first and last name point to the same column, the cell is split here.
				if (m_oMappings.Contains(PeopleFieldEnum.LastName) && m_oMappings.Contains(PeopleFieldEnum.FirstName) && m_oMappings[PeopleFieldEnum.FirstName].Index == m_oMappings[PeopleFieldEnum.LastName].Index)
				{
					// First/Last imported as one!
					First = "";
					Middle = "";
					// Splits "Last, First Middle" with the middle name after the last space. "Doe,
					// Mary Ann Lee" gives Last "Doe", First "Mary Ann" and Middle "Lee".
					Regex regexFirstLast = new Regex("^[ ]*([^,]*)[ ]*,[ ]*(.*)[ ]([^ ]*)[ ]*$");
					string tFirstLast = tokensOnLine[m_oMappings[PeopleFieldEnum.FirstName].Index];
					Match mFirstLast = regexFirstLast.Match(tFirstLast);
					if (mFirstLast.Success) 
					{
						// Last, First Middle
						Last = mFirstLast.Groups[1].Value;
						First = mFirstLast.Groups[2].Value;
						Middle = mFirstLast.Groups[3].Value;
					}
					else 
					{
						// Last, First
						regexFirstLast = new Regex("^[ ]*([^,]*)[ ]*,[ ]*(.*)[ ]*$");
						mFirstLast = regexFirstLast.Match(tFirstLast);
						if (mFirstLast.Success) 
						{
							Last = mFirstLast.Groups[1].Value;
							First = mFirstLast.Groups[2].Value;
						}
					}
					// A cell without a comma becomes the last name as a whole.
					if (!mFirstLast.Success) 
					{
						// Last
						Last = tFirstLast;
					}
				} 
				else
				{
					if (m_oMappings.Contains(PeopleFieldEnum.FirstName)) 
					{
						First = tokensOnLine[m_oMappings[PeopleFieldEnum.FirstName].Index];
					}
					else 
					{
						First = "";
					}
					if (m_oMappings.Contains(PeopleFieldEnum.MiddleName)) 
					{
						Middle = tokensOnLine[m_oMappings[PeopleFieldEnum.MiddleName].Index];
					}
					else 
					{
						Middle = "";
					}
					if (m_oMappings.Contains(PeopleFieldEnum.LastName)) 
					{
						Last = tokensOnLine[m_oMappings[PeopleFieldEnum.LastName].Index];
					}
					else 
					{
						Last = "";
					}
				}
				
				if (m_oMappings.Contains(PeopleFieldEnum.Suffix)) 
				{
					Suffix = tokensOnLine[m_oMappings[PeopleFieldEnum.Suffix].Index];
				}
				else 
				{
					Suffix = "";
				}
				if (m_oMappings.Contains(PeopleFieldEnum.Credentials)) 
				{
					Credentials = tokensOnLine[m_oMappings[PeopleFieldEnum.Credentials].Index];
				}
				else 
				{
					Credentials = "";
				}

				// Each pay value is reset to null. An empty cell keeps it null, and unparseable
				// text ends the import with a friendly message.
				HourlyPay.IsNull = true;
				if (m_oMappings.Contains(PeopleFieldEnum.HourlyPay)) 
				{
					string tToken = tokensOnLine[m_oMappings[PeopleFieldEnum.HourlyPay].Index];
					if (tToken.Length > 0)
					{
						try
						{
							HourlyPay.Decimal = decimal.Parse(tToken);
						}
						catch
						{
							throw new FriendlyException("Could not convert Hourly Pay to a decimal. Import failed on row " + row.ToString() + " in the Hourly Pay decimal field (value=\"" + tToken + "\").");
						}
					}
				}
				AnnualizedPay.IsNull = true;
				if (m_oMappings.Contains(PeopleFieldEnum.AnnualizedPay)) 
				{
					string tToken = tokensOnLine[m_oMappings[PeopleFieldEnum.AnnualizedPay].Index];
					if (tToken.Length > 0)
					{
						try
						{
							AnnualizedPay.Decimal = decimal.Parse(tToken);
						}
						catch
						{
							throw new FriendlyException("Could not convert Annualized Pay to a decimal. Import failed on row " + row.ToString() + " in the Annualized Pay decimal field (value=\"" + tToken + "\").");
						}
					}
				}
				DailyPay.IsNull = true;
				if (m_oMappings.Contains(PeopleFieldEnum.DailyPay)) 
				{
					string tToken = tokensOnLine[m_oMappings[PeopleFieldEnum.DailyPay].Index];
					if (tToken.Length > 0)
					{
						try
						{
							DailyPay.Decimal = decimal.Parse(tToken);
						}
						catch
						{
							throw new FriendlyException("Could not convert Daily Pay to a decimal. Import failed on row " + row.ToString() + " in the Daily Pay decimal field (value=\"" + tToken + "\").");
						}
					}
				}
			}
			/// <summary>
			/// True for fields outside the six name and credential fields.
			/// </summary>
			public bool NameDoesntContain(PeopleFieldEnum field)
			{
				return !this.m_oNameFields.Contains(field);
			}
		}

	}

}
