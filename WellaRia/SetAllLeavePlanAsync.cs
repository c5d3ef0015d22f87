/*
 * Recalculates leave for every employee after a plan is cleared and set, all in one transaction,
 * while another thread polls progress and may cancel. The progress members and Exception lock on
 * the instance, so values read by the polling thread stay consistent. With RecordUnused the list
 * is walked twice, around a second plan step. Cancelling rolls the work back; otherwise it
 * commits.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class SetAllLeavePlanAsync : IAsyncProgress {
		#region Save implementation
		private string m_tConnectionString;
		public int PlanID;
		public DateTime Start;
		public bool RecordUnused;
		private string m_tCurrentText = "";
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private bool m_fCancel;
		 
		public System.Exception Exception {
			get {
				lock (this)
					return m_oException;
			}
			set {
				lock (this)
					m_oException = value;
			}
		}
		 
		/// <summary>
		/// Text and progress are read under one lock, so both always describe the same employee.
		/// </summary>
		public void GetCurrent(out string text, out int progress) {
			lock (this) {
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}
		 
		public int Total {
			get {
				lock (this)
					return m_iTotal;
			}
			set {
				lock (this)
					m_iTotal = value;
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
					m_fCancel = value;
				}
			}
		}

		private Exception m_oException = null;

		public SetAllLeavePlanAsync(string connectionString, int planID, DateTime start, bool recordUnused) {
			m_tConnectionString = connectionString;
			PlanID = planID;
			RecordUnused = recordUnused;
			Start = start;
		}

		public void Save() {
			try {
				using (SqlConnection cnn = Data.OpenConnection(m_tConnectionString)) {
					int batchID = Batches.GetRandomBatchID(cnn);
					bool cancelled = false;
					SqlTransaction transaction = cnn.BeginTransaction();
					try {
						IListItem[] employees = EmployeeLeavePlans.ClearAndSetAllStep1(transaction, PlanID, Start, RecordUnused, batchID);
						// Example: 40 employees with RecordUnused give a Total of 80, and progress
						// runs from 1 to 40 in pass 1 and from 41 to 80 in pass 2.
						Total = employees.Length;
						if (RecordUnused) {
							Total *= 2;
						}
						string txt = RecordUnused ? "Pass 1 of 2: " : "";
						foreach (IListItem employee in employees) {
							lock (this) {
								m_tCurrentText = txt + employee.Text;
								m_iProgress += 1;
							}
							EmployeeLeaves.Recalc(transaction, employee.Key, DateTime.MinValue);
							// Cancel is checked only after each recalculation, so a request takes
							// effect between employees.
							cancelled = Cancel;
							if (cancelled) {
								break;
							}
						}
						if (RecordUnused && !cancelled) {
							EmployeeLeavePlans.ClearAndSetAllStep2(transaction, Start, batchID);
							cancelled = Cancel;
							if (!cancelled) {
								foreach (IListItem employee in employees) {
									lock (this) {
										m_tCurrentText = "Pass 2 of 2: " + employee.Text;
										m_iProgress += 1;
									}
									EmployeeLeaves.Recalc(transaction, employee.Key, DateTime.MinValue);
									cancelled = Cancel;
									if (cancelled) {
										break;
									}
								}
							}
						}
						if (cancelled) {
							transaction.Rollback();
						} else {
							transaction.Commit();
						}
					} catch {
						// After a cancellation the failure is not rethrown. Otherwise a rollback
						// is attempted, any error from it is ignored, and the original exception
						// is rethrown and stored.
						if (!cancelled) {
							try {
								transaction.Rollback();
							} catch {
							}
							throw;
						}
					}
				}
			} catch (Exception e) {
				Exception = e;
			}
		}
		#endregion
	}

}
