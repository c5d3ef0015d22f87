/*
 * Two small employee settings records, the NSF flag and the invoice flags, each with an Update
 * that runs its stored procedure in the caller's transaction, plus ordinal helpers that map reader
 * rows onto them. The helpers look up column positions once in their constructor and then fill any
 * number of rows by position.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class EmployeeBPMT {
		public bool NSF;
		public void Update(SqlTransaction transaction, int employeeID) {
			// The command is bound to the transaction, so the change commits or rolls back with
			// it.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeBPMTUpdate", transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@nsf", SqlDbType.Bit).Value = NSF;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			command.ExecuteNonQuery();
		}
	}
	internal class EmployeeBPMTOrdinals {
		private int m_iNSFOrdinal;
		
		/// <summary>
		/// GetOrdinal throws if the reader has no NSF column, so the query must return it.
		/// </summary>
		public EmployeeBPMTOrdinals(IDataReader reader) {
			m_iNSFOrdinal = reader.GetOrdinal("NSF");
		}

		/// <summary>
		/// Reads by the cached position; a null NSF value makes GetBoolean throw.
		/// </summary>
		public void FillObjectFromReader(EmployeeBPMT employee, IDataReader reader) {
			employee.NSF = reader.GetBoolean(m_iNSFOrdinal);
		}
	}
	public class EmployeeBINV {
		public bool BatchCreateInvoice;
		public bool AdvancePay;
		public void Update(SqlTransaction transaction, int employeeID) {
			SqlCommand command = Data.CreateSqlCommand("spEmployeeBINVUpdate", transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_create_invoice", SqlDbType.Bit).Value = BatchCreateInvoice;
			parameters.Add("@advance_pay", SqlDbType.Bit).Value = AdvancePay;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			command.ExecuteNonQuery();
		}
	}
	internal class EmployeeBINVOrdinals {
		private int m_iBatchCreateInvoiceOrdinal;
		private int m_iAdvancePayOrdinal;
		
		public EmployeeBINVOrdinals(IDataReader reader) {
			m_iBatchCreateInvoiceOrdinal = reader.GetOrdinal("BatchCreateInvoice");
			// This column name contains a space and must match the result set exactly.
			m_iAdvancePayOrdinal = reader.GetOrdinal("Advance Pay");
		}

		public void FillObjectFromReader(EmployeeBINV employee, IDataReader reader) {
			employee.BatchCreateInvoice = reader.GetBoolean(m_iBatchCreateInvoiceOrdinal);
			employee.AdvancePay = reader.GetBoolean(m_iAdvancePayOrdinal);
		}
	}
}
