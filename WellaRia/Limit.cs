/*
 * Loads and saves leave limits per plan and leave type, and runs two long saves that change a
 * limit and then recalculate leave for each affected employee. LeaveLimits maps reader rows to
 * LeaveLimitSelect through nested ordinal classes and sends updates using the limit's own
 * parameters. ClearLimitAsync and UpdateLimitAsync run Save on one thread while another thread
 * polls GetCurrent and Total and may set Cancel; every shared field is read and written under a
 * lock on the instance. Each Save does all its work in one transaction and records errors in
 * Exception instead of throwing them.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class LeaveLimits {
		public static LeaveLimitSelect[] List(SqlConnection openConnection, int planID) {
			ArrayList list = new ArrayList();
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveLimitList", "@plan_id", planID);
			try {
				LeaveLimitSelectOrdinals ordinals = new LeaveLimitSelectOrdinals(reader);
				while (reader.Read()) {
					LeaveLimitSelect limit = new LeaveLimitSelect();
					ordinals.FillObjectFromReader(limit, reader);
					list.Add(limit);
				}
			} finally {
				reader.Close();
			}
			return (LeaveLimitSelect[]) list.ToArray(typeof(LeaveLimitSelect));
		}
		/// <summary>
		/// A single limit is identified by both the plan and the type; when no row matches, the
		/// result is null.
		/// </summary>
		public static LeaveLimitSelect Select(SqlConnection openConnection, int planID, int typeID) {
			LeaveLimitSelect limit;
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveLimitSelect", "@plan_id", planID, "@type_id", typeID);
			try {
				if (reader.Read()) {
					LeaveLimitSelectOrdinals ordinals = new LeaveLimitSelectOrdinals(reader);
					limit = new LeaveLimitSelect();
					ordinals.FillObjectFromReader(limit, reader);
				} else {
					limit = null;
				}
			} finally {
				reader.Close();
			}
			return limit;
		}
		internal static void Update(SqlConnection openConnection, LeaveLimit limit) {
			SqlCommand command = Data.CreateSqlCommand("spLeaveLimitUpdate", openConnection);
			Update(command, limit);
		}
		internal static void Update(SqlTransaction transaction, LeaveLimit limit) {
			SqlCommand command = Data.CreateSqlCommand("spLeaveLimitUpdate", transaction);
			Update(command, limit);
		}
		/// <summary>
		/// CommandTimeout is in seconds, so the update may run for up to an hour before the client
		/// gives up, far beyond the ADO.NET default of 30 seconds.
		/// </summary>
		internal static void Update(SqlCommand command, LeaveLimit limit) {
			limit.FillParameters(command.Parameters);
			command.CommandTimeout = 3600;
			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Only a transaction overload exists, so this always runs as part of a larger unit of
		/// work, such as ClearLimitAsync.Save.
		/// </summary>
		internal static void Unlimit(SqlTransaction transaction, int planID, int typeID) {
			Data.ExecuteCommand(transaction, "spLeaveLimitUnlimit", "@plan_id", planID, "@type_id", typeID);
		}
		private class LeaveLimitOrdinals {
			private int m_iMaxSecondsOrdinal;
			private int m_iPeriodIDOrdinal;
			private int m_iDayOrdinal;
			private int m_iMonthOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iPlanIDOrdinal;

			public LeaveLimitOrdinals(IDataReader reader) {
				m_iMaxSecondsOrdinal = reader.GetOrdinal("Max Seconds");
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
				m_iDayOrdinal = reader.GetOrdinal("Day");
				m_iMonthOrdinal = reader.GetOrdinal("Month");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iPlanIDOrdinal = reader.GetOrdinal("PlanID");
			}
			/// <summary>
			/// GetByte requires the Day and Month columns to hold single-byte values. The period
			/// integer is cast to the enum without any check that it names a defined member.
			/// </summary>
			public void FillObjectFromReader(LeaveLimit item, IDataReader reader) {
				item.MaxSeconds = new NullableInt(reader, m_iMaxSecondsOrdinal);
				item.PeriodID = (LeavePeriodEnum) reader.GetInt32(m_iPeriodIDOrdinal);
				item.Day = reader.GetByte(m_iDayOrdinal);
				item.Month = reader.GetByte(m_iMonthOrdinal);
				item.PlanID = reader.GetInt32(m_iPlanIDOrdinal);
				item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
			}
		}
		private class LeaveLimitSelectOrdinals : LeaveLimitOrdinals {
			private int m_iTypeOrdinal;
			private int m_iDescriptionOrdinal;

			public LeaveLimitSelectOrdinals(IDataReader reader) : base (reader) {
				m_iTypeOrdinal = reader.GetOrdinal("Type");
				m_iDescriptionOrdinal = reader.GetOrdinal("Description");
			}

			/// <summary>
			/// This overloads the base fill for the richer type. The base call sets the shared
			/// limit fields first, and then the type name and description are added.
			/// </summary>
			public void FillObjectFromReader(LeaveLimitSelect item, IDataReader reader) {
				base.FillObjectFromReader(item, reader);
				item.Type = reader.GetString(m_iTypeOrdinal);
				item.Description = reader.GetString(m_iDescriptionOrdinal);
			}
		}
	}
	/// <summary>
	/// Removes the limit for one plan and leave type, then recalculates that type for every
	/// employee the plan affects, reporting progress as it goes.
	/// </summary>
	public class ClearLimitAsync : IAsyncProgress {
		private string m_tCurrentText = "";
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private System.Exception m_oException = null;
		private string m_tConnectionString;
		private int m_iTypeID;
		private int m_iPlanID;
		private bool m_fCancel;

		public ClearLimitAsync(string connectionString, int planID, int typeID) {
			m_iPlanID = planID;
			m_iTypeID = typeID;
			m_tConnectionString = connectionString;
		}
		public System.Exception Exception {
			get {
				System.Exception returnValue;
				lock (this) {
					returnValue = m_oException;
				}
				return returnValue;
			}
			set {
				lock (this) {
					m_oException = value;
				}
			}
		}
		public void GetCurrent(out string text, out int progress) {
			lock (this) {
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}
		public int Total {
			get {
				int returnValue;
				lock (this) {
					returnValue = m_iTotal;
				}
				return returnValue;
			}
			set {
				lock (this) {
					m_iTotal = value;
				}
			}
		}
		public bool Cancel {
			get {
				bool returnValue;
				lock (this) {
					returnValue = m_fCancel;
				}
				return returnValue;
			}
			set {
				lock (this) {
					m_fCancel = value;
				}
			}
		}
		public void Save() {
			// Errors from opening the connection happen outside the try and reach the caller;
			// every error after that is stored in Exception.
			using (SqlConnection openConnection = Data.OpenConnection(m_tConnectionString)) {
				try {
					bool cancelled = false;
					SqlTransaction transaction = openConnection.BeginTransaction();
					try {
						LeaveLimits.Unlimit(transaction, m_iPlanID, m_iTypeID);
						IListItem[] employees = LeavePlans.ListAffectedEmployees(transaction, m_iPlanID);
						Total = employees.Length;
						foreach (IListItem employee in employees) {
							// Progress counts the employee about to be processed before the cancel
							// check. Example: with 3 employees and Cancel set during the second
							// recalculation, the third pass sets progress to 3 and the text to
							// that employee, sees the flag and breaks. The rollback then also
							// undoes the Unlimit.
							lock (this) {
								m_tCurrentText = employee.Text;
								m_iProgress++;
							}
							cancelled = Cancel;
							if (cancelled)
								break;
							EmployeeLeaves.Recalc(transaction, employee.Key, m_iTypeID);
						}
						if (cancelled)
							transaction.Rollback();
						else
							transaction.Commit();
					} catch {
						// A failure on the normal path rolls back, ignoring any error from the
						// rollback itself, and rethrows so that the outer catch records the
						// original exception.
						if (!cancelled) {
							try {transaction.Rollback();} catch {}
							throw;
						}
					}
				} catch (System.Exception error) {
					Exception = error;
				}
			}
		}
	}
	/// <summary>
	/// Saves an edited limit, a change of carryover target, or both, then recalculates leave for
	/// each employee in one cancellable transaction.
	/// </summary>
	public class UpdateLimitAsync : IAsyncProgress {
		private string m_tCurrentText = "";
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private System.Exception m_oException = null;
		private string m_tConnectionString;
		private LeaveLimit m_oLimit;
		private bool m_fCancel;
		private NullableInt m_oOldTargetTypeID;
		private NullableInt m_oTargetTypeID;
		private bool m_fDirtyLimit;
		private bool m_fDirtyCarryover;

		public UpdateLimitAsync(string connectionString, bool dirtyLimit, LeaveLimit limit, bool dirtyCarryover, NullableInt oldTargetTypeID, NullableInt targetTypeID) {
			m_oLimit = limit;
			m_tConnectionString = connectionString;
			m_oOldTargetTypeID = oldTargetTypeID;
			m_oTargetTypeID = targetTypeID;
			m_fDirtyLimit = dirtyLimit;
			m_fDirtyCarryover = dirtyCarryover;
			// At least one of the two flags must be set; otherwise construction fails with an
			// ApplicationException.
			if (!dirtyLimit && !dirtyCarryover)
				throw new System.ApplicationException("Nothing to save.");
		}
		public System.Exception Exception {
			get {
				System.Exception returnValue;
				lock (this) {
					returnValue = m_oException;
				}
				return returnValue;
			}
			set {
				lock (this) {
					m_oException = value;
				}
			}
		}
		public void GetCurrent(out string text, out int progress) {
			lock (this) {
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}
		public int Total {
			get {
				int returnValue;
				lock (this) {
					returnValue = m_iTotal;
				}
				return returnValue;
			}
			set {
				lock (this) {
					m_iTotal = value;
				}
			}
		}
		public bool Cancel {
			get {
				bool returnValue;
				lock (this) {
					returnValue = m_fCancel;
				}
				return returnValue;
			}
			set {
				lock (this) {
					m_fCancel = value;
				}
			}
		}
		public void Save() {
			using (SqlConnection openConnection = Data.OpenConnection(m_tConnectionString)) {
				try {
					bool cancelled = false;
					SqlTransaction transaction = openConnection.BeginTransaction();
					try {
						IListItem[] employees;
						// A carryover change works through the list from Employees.List. A
						// limit-only change recalculates just the employees that LeavePlans
						// reports for the limit's plan. Either list is read before any update
						// runs.
						if (m_fDirtyCarryover)
							employees = Employees.List(transaction, TriState.Null);
						else
							employees = LeavePlans.ListAffectedEmployees(transaction, m_oLimit.PlanID);
						if (m_fDirtyLimit)
							m_oLimit.Update(transaction);
						if (m_fDirtyCarryover) {
							// When no new target is given, sourceTypeID is left as constructed.
							// When there is a target, the limit's own type becomes the source that
							// is passed with it.
							NullableInt sourceTypeID = new NullableInt();
							if (!m_oTargetTypeID.IsNull)
								sourceTypeID.ID = m_oLimit.TypeID;
							Company.UpdateCarryover(transaction, sourceTypeID, m_oTargetTypeID);
						}
						Total = employees.Length;
						foreach (IListItem employee in employees) {
							lock (this) {
								m_tCurrentText = employee.Text;
								m_iProgress++;
							}
							cancelled = Cancel;
							if (cancelled)
								break;
							// When the carryover target changed, the previously targeted type is
							// recalculated first. Cancel is checked again between the two
							// recalculations, so a cancel can stop partway through one employee,
							// and the rollback undoes that work.
							if (m_fDirtyCarryover && !m_oOldTargetTypeID.IsNull)
								EmployeeLeaves.Recalc(transaction, employee.Key, m_oOldTargetTypeID.ID);
							cancelled = Cancel;
							if (cancelled)
								break;
							EmployeeLeaves.Recalc(transaction, employee.Key, m_oLimit.TypeID);
						}
						if (cancelled)
							transaction.Rollback();
						else
							transaction.Commit();
					} catch {
						if (!cancelled) {
							try {transaction.Rollback();} catch {}
							throw;
						}
					}
				} catch (System.Exception error) {
					Exception = error;
				}
			}
		}
	}
}
