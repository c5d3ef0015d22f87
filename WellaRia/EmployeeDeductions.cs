/*
 * Reads and updates employee deductions through stored procedures. Update writes one record,
 * through a plain connection or inside a transaction. The list methods first check
 * Company.GetServerVersion and return empty results on older servers. ListAsTable and ListAsMatrix
 * send the employee and deduction ID arrays as prepared batches and also report an authorization
 * flag.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeDeduction
	{
		public int EmployeeID;
		public int DeductionID;
		public decimal Amount;
		public string Comment;

		/// <summary>
		/// Both Update overloads build the same spEmployeeDeductionUpdate command; only how it is
		/// bound, to a connection or a transaction, differs.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeDeductionUpdate", openConnection));
		}
		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeDeductionUpdate", transaction));
		}

		private void MyUpdate(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID;
			parameters.Add("@deduction_id", SqlDbType.Int).Value = DeductionID;
			parameters.Add("@amount", SqlDbType.Money).Value = Amount;
			// A null Comment is sent as DBNull.
			parameters.Add("@comment", SqlDbType.VarChar, 50).Value = Comment == null ? (object)DBNull.Value : Comment;
		
			command.ExecuteNonQuery();
		}
	}
	/// <summary>
	/// Adds the employee's display name, deduction name and employee number, filled only when
	/// reading lists.
	/// </summary>
	public class EmployeeDeductionSelect : EmployeeDeduction
	{
		public string Employee;
		public string Deduction;
		public string EmployeeNumber;
	}

	public class EmployeeDeductions
	{
		private class EmployeeDeductionSelectOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iDeductionIDOrdinal;
			private int m_iAmountOrdinal;
			private int m_iCommentOrdinal;
			private int m_iEmployeeOrdinal;
			private int m_iDeductionOrdinal;
			private int m_iEmployeeeNumberOrdinal;

			public EmployeeDeductionSelectOrdinals(IDataReader reader)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iDeductionIDOrdinal = reader.GetOrdinal("DeductionID");
				m_iAmountOrdinal = reader.GetOrdinal("Amount");
				m_iCommentOrdinal = reader.GetOrdinal("Comment");
				// Employee is filled from the "List As" column.
				m_iEmployeeOrdinal = reader.GetOrdinal("List As");
				m_iDeductionOrdinal = reader.GetOrdinal("Deduction");
				m_iEmployeeeNumberOrdinal = reader.GetOrdinal("Employee Number");
			}
			public void FillObjectFromReader(EmployeeDeductionSelect deduction, IDataReader reader)
			{
				deduction.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				deduction.DeductionID = reader.GetInt32(m_iDeductionIDOrdinal);
				deduction.Amount = reader.GetDecimal(m_iAmountOrdinal);
				// Comment is read with GetString, so the list procedure must not return a null
				// comment.
				deduction.Comment = reader.GetString(m_iCommentOrdinal);
				deduction.Employee = reader.GetString(m_iEmployeeOrdinal);
				deduction.Deduction = reader.GetString(m_iDeductionOrdinal);
				deduction.EmployeeNumber = reader.GetString(m_iEmployeeeNumberOrdinal);
			}
		}

		/// <summary>
		/// Retrieves list of all possible ordered deductions for each employee in the list, whether or not they have been ordered. See List2 Flags=1.
		/// </summary>
		public static DataTable ListAsTable(SqlConnection openConnection, int[] employees, int[] deductions, bool extend, out bool authorized)
		{
			// Servers below version 209 get an empty table with authorized set to true, and the
			// procedure is not called.
			if (Company.GetServerVersion(openConnection) < 209)
			{
				authorized = true;
				return new DataTable();
			}
			DataTable table;
			SqlParameter aParam;
			using (IDataReader reader = MyList(openConnection, employees, deductions, extend, out aParam))
			{
				table = Data.ConvertDataReaderToDataTable(reader);
			}
			// Output parameter values are only filled once the reader is closed, so this read has
			// to come after the using block.
			authorized = (bool)aParam.Value;
			return table;
		}
		public static DataTable ListAsMatrix(SqlConnection openConnection, int[] employees, int[] deductions, out bool authorized)
		{
			if (Company.GetServerVersion(openConnection) < 209)
			{
				authorized = true;
				return new DataTable();
			}
			DataTable table;
			SqlParameter aParam;
			using (IDataReader reader = MyList(openConnection, employees, deductions, false, out aParam))
			{
				// Extend is always false here; the three column names are passed on to
				// ConvertDataReaderToDataTable.
				table = Data.ConvertDataReaderToDataTable(reader, "Deduction Code", "List As", "Amount");
			}
			authorized = (bool)aParam.Value;
			return table;
		}
		private static IDataReader MyList(SqlConnection openConnection, int[] employees, int[] deductions, bool extend, out SqlParameter authorizedParam)
		{
			// Each ID array is registered as a batch first, and the procedure receives only the
			// batch IDs.
			int employeeBatchID = Batches.Prepare(openConnection, employees);
			int deductionBatchID = Batches.Prepare(openConnection, deductions);
			
			using (SqlCommand cmd = Data.CreateSqlCommand("spEmployeeDeductionList2", openConnection))
			{
				cmd.Parameters.Add("@employee_batch_id", SqlDbType.Int).Value = employeeBatchID;
				cmd.Parameters.Add("@deduction_batch_id", SqlDbType.Int).Value = deductionBatchID;
				// Flag value 1 asks the procedure for the extended list.
				cmd.Parameters.Add("@flags", SqlDbType.Int).Value = extend ? 1 : 0;
				authorizedParam = cmd.Parameters.Add("@authorized", SqlDbType.Bit);
				authorizedParam.Direction = ParameterDirection.Output;

				return cmd.ExecuteReader();
			}
		}

		/// <summary>
		/// Servers below version 105 get an empty array without a database call.
		/// </summary>
		public static EmployeeDeductionSelect[] List(SqlConnection openConnection, int employeeID)
		{
			if (Company.GetServerVersion(openConnection) < 105)
				return new EmployeeDeductionSelect[0];

			ArrayList arrayList = new ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeDeductionList", "@employee_id", employeeID))
			{
				EmployeeDeductionSelectOrdinals ordinals = new EmployeeDeductionSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeDeductionSelect employeeDeduction = new EmployeeDeductionSelect();
					ordinals.FillObjectFromReader(employeeDeduction, reader);
					arrayList.Add(employeeDeduction);
				}
			}
			return (EmployeeDeductionSelect[])arrayList.ToArray(typeof(EmployeeDeductionSelect));
		}
	}
}
