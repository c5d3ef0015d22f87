/*
 * Reads and updates an employee's TDRP rows through stored procedures, mapping result columns onto
 * EmployeeTDRP and EmployeeTDRPSelect objects. Each public call first gets the server version from
 * the connection or transaction, and that version decides which columns are read and which
 * parameters are sent. The ordinal classes look up column positions once per reader, and then fill
 * one object for each row the caller has advanced to. Select returns one item or null, the List
 * methods collect every row into a typed array, and Update lets the item add its own parameters
 * before the procedure runs.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class EmployeeTDRPs
	{
		#region MySelectOrdinals and MyOrdinals
		/// <summary>
		/// Holds column positions looked up once from a reader's schema, so that each row is then
		/// read by index. An instance is only valid for readers that return the same result shape.
		/// </summary>
		public class EmployeeTDRPOrdinals
		{
			int m_iEmployeeIDOrdinal;
			int m_iTDRPIDOrdinal;
			int m_iEmployeeContributionOrdinal;
			int m_iEmployerContributionOrdinal;
			int m_iEligibleOrdinal;
			int m_iExpiresOrdinal;
			int m_iNotifiedOrdinal;
			int m_iFirstEnrolledOrdinal;
			int m_iLastEnrolledOrdinal;
			int m_iDeclinedOrdinal;
			int m_iNoteOrdinal;
			int m_iEmployeeFixedOrdinal;
			int m_iEmployerFixedOrdinal;
			int m_iCatchUpOrdinal;
			int m_iLoanRepayOrdinal;
		
			public EmployeeTDRPOrdinals(IDataReader reader, int serverVersion)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iTDRPIDOrdinal = reader.GetOrdinal("TDRPID");
				m_iEmployeeContributionOrdinal = reader.GetOrdinal("Employee Contribution");
				m_iEmployerContributionOrdinal = reader.GetOrdinal("Employer Contribution");
				m_iEligibleOrdinal = reader.GetOrdinal("Eligible");
				m_iExpiresOrdinal = reader.GetOrdinal("Expires");
				m_iNotifiedOrdinal = reader.GetOrdinal("Notified");
				m_iFirstEnrolledOrdinal = reader.GetOrdinal("First Enrolled");
				m_iLastEnrolledOrdinal = reader.GetOrdinal("Last Enrolled");
				m_iDeclinedOrdinal = reader.GetOrdinal("Declined");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				// From server version 48 the result has four extra decimal columns. Older versions
				// store -1 as a marker, so for version 47 the fixed, catch-up and loan-repay
				// values keep whatever the EmployeeTDRP object already held.
				if (serverVersion >= 48)
				{
					m_iEmployeeFixedOrdinal = reader.GetOrdinal("Employee Fixed");
					m_iEmployerFixedOrdinal = reader.GetOrdinal("Employer Fixed");
					m_iCatchUpOrdinal = reader.GetOrdinal("Catch Up");
					m_iLoanRepayOrdinal = reader.GetOrdinal("Loan Repay");
				}
				else
				{
					m_iEmployeeFixedOrdinal = -1;
					m_iEmployerFixedOrdinal = -1;
					m_iCatchUpOrdinal = -1;
					m_iLoanRepayOrdinal = -1;
				}
			}
		
			/// <summary>
			/// Reads the row the reader is currently on, so the caller must call Read first. Only
			/// the date columns go through NullableDate.Read. The ints, decimals and Note are read
			/// without a null check.
			/// </summary>
			public void FillObjectFromReader(EmployeeTDRP tdrp, IDataReader reader)
			{
				tdrp.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				tdrp.TDRPID = reader.GetInt32(m_iTDRPIDOrdinal);
				tdrp.EmployerContribution = reader.GetDecimal(m_iEmployerContributionOrdinal);
				tdrp.EmployeeContribution = reader.GetDecimal(m_iEmployeeContributionOrdinal);
				tdrp.Eligible = NullableDate.Read(reader, m_iEligibleOrdinal);
				tdrp.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
				tdrp.Notified = NullableDate.Read(reader, m_iNotifiedOrdinal);
				tdrp.FirstEnrolled = NullableDate.Read(reader, m_iFirstEnrolledOrdinal);
				tdrp.LastEnrolled = NullableDate.Read(reader, m_iLastEnrolledOrdinal);
				tdrp.Declined = NullableDate.Read(reader, m_iDeclinedOrdinal);
				tdrp.Note = reader.GetString(m_iNoteOrdinal);
				// Only one ordinal is tested because the constructor always sets all four
				// together, either all real or all -1.
				if( m_iEmployeeFixedOrdinal >= 0 )
				{
					tdrp.EmployeeFixed = reader.GetDecimal(m_iEmployeeFixedOrdinal);
					tdrp.EmployerFixed = reader.GetDecimal(m_iEmployerFixedOrdinal);
					tdrp.CatchUp = reader.GetDecimal(m_iCatchUpOrdinal);
					tdrp.LoanRepay = reader.GetDecimal(m_iLoanRepayOrdinal);
				}
			}
		}

		/// <summary>
		/// Adds the display columns returned by the select and list procedures. The base
		/// constructor also runs, so every base column must be present as well, or GetOrdinal
		/// fails.
		/// </summary>
		public class EmployeeTDRPSelectOrdinals : EmployeeTDRPOrdinals
		{
			int m_iEmployeeOrdinal;
			int m_iTDRPOrdinal;
			int m_iWritePermissionOrdinal;
			int m_iEnrollmentOrdinal;
		
			public EmployeeTDRPSelectOrdinals(IDataReader reader, int serverVersion) : base(reader, serverVersion)
			{
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iTDRPOrdinal = reader.GetOrdinal("TDRP");
				m_iWritePermissionOrdinal = reader.GetOrdinal("Write Permission");
				m_iEnrollmentOrdinal = reader.GetOrdinal("Enrollment");
			}
		
			/// <summary>
			/// This is an overload taking the derived type. It fills the shared base columns first
			/// and then the four display fields.
			/// </summary>
			public void FillObjectFromReader(EmployeeTDRPSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.Employee = reader.GetString(m_iEmployeeOrdinal);
				item.TDRP = reader.GetString(m_iTDRPOrdinal);
				item.WritePermission = reader.GetBoolean(m_iWritePermissionOrdinal);
				item.Enrollment = reader.GetString(m_iEnrollmentOrdinal);
			}
		}
		#endregion // MySelectOrdinals and MyOrdinals

		#region Crud class
		/// <summary>
		/// Only the first row is used. When the procedure returns no rows the result is null, and
		/// the ordinals are built only after Read succeeds.
		/// </summary>
		public static EmployeeTDRPSelect Select(SqlConnection openConnection, int employeeID, int tdrpID)
		{
			int iServerVersion = Company.GetServerVersion(openConnection);
			using( IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTDRPSelect",
					"@employee_id", employeeID,
					"@tdrp_id", tdrpID) )
			{
				EmployeeTDRPSelect item;
				if (reader.Read())
				{
					item = new EmployeeTDRPSelect();
					WellaRia.EmployeeTDRPs.EmployeeTDRPSelectOrdinals ordinals = new WellaRia.EmployeeTDRPs.EmployeeTDRPSelectOrdinals(reader, iServerVersion);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{
					item = null;
				}
				return item;
			}
		}
		
		/// <summary>
		/// Both Update overloads look up the version through the same connection or transaction the
		/// command uses, so the parameter set matches that server.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeTDRP item)
		{
			int iServerVersion = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEmployeeTDRPUpdate", openConnection), item, iServerVersion);
		}

		public static void Update(SqlTransaction transaction, EmployeeTDRP item)
		{
			int iServerVersion = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEmployeeTDRPUpdate", transaction), item, iServerVersion);
		}

		/// <summary>
		/// FillParameters adds the item's values, choosing them by version, and the procedure then
		/// runs without reading any result.
		/// </summary>
		static void MyUpdate(SqlCommand command, EmployeeTDRP item, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters, serverVersion);
			command.ExecuteNonQuery();
		}
		
		#region List
		/// <summary>
		/// The caller owns the returned reader and must dispose of it.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTDRPList",
					"@employee_id", employeeID);
		}
		
		/// <summary>
		/// The ordinals come from the reader's schema before the first Read. An empty result
		/// therefore yields a zero-length array, not null.
		/// </summary>
		public static EmployeeTDRPSelect[] List(SqlConnection openConnection, int employeeID)
		{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			using( IDataReader reader = ListAsDataReader(openConnection, employeeID) )
			{
				System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
				try
				{
					WellaRia.EmployeeTDRPs.EmployeeTDRPSelectOrdinals ordinals = new WellaRia.EmployeeTDRPs.EmployeeTDRPSelectOrdinals(reader, serverVersion);
					while ( reader.Read() )
					{
						EmployeeTDRPSelect item = new EmployeeTDRPSelect();
						ordinals.FillObjectFromReader(item, reader);
						arrayList.Add(item);
					}
				}
				finally
				{
					reader.Close();
				}

				return (EmployeeTDRPSelect[])arrayList.ToArray(typeof(EmployeeTDRPSelect));
			}
		}
		
		/// <summary>
		/// Works the same way as List, but selects by TDRP, and excludeInactive is passed straight
		/// to the procedure. The row loop is delegated to MyListForTDRP.
		/// </summary>
		public static EmployeeTDRPSelect[] ListForTDRP(SqlConnection openConnection, int tdrpID, bool excludeInactive)
		{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			using( IDataReader reader = ListForTDRPAsDataReader(openConnection, tdrpID, excludeInactive) )
			{
				return MyListForTDRP(reader, serverVersion);
			}
		}
		
		/// <summary>
		/// Closes the reader it is given in a finally block, so the reader is closed even when
		/// filling a row throws. The rows are collected in an ArrayList and copied into a typed
		/// array at the end.
		/// </summary>
		static EmployeeTDRPSelect[] MyListForTDRP(IDataReader reader, int serverVersion)
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			try
			{
				WellaRia.EmployeeTDRPs.EmployeeTDRPSelectOrdinals ordinals = new WellaRia.EmployeeTDRPs.EmployeeTDRPSelectOrdinals(reader, serverVersion);
				while ( reader.Read() )
				{
					EmployeeTDRPSelect item = new EmployeeTDRPSelect();
					ordinals.FillObjectFromReader(item, reader);
					arrayList.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}

			return (EmployeeTDRPSelect[])arrayList.ToArray(typeof(EmployeeTDRPSelect));
		}
		
		public static IDataReader ListForTDRPAsDataReader(SqlConnection openConnection, int tdrpID, bool excludeInactive)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTDRPList2",
					"@tdrp_id", tdrpID, "@exclude_inactive", excludeInactive);
		}
		#endregion // List
		#endregion // Crud class
	}
}
