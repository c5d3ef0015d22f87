using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WellaRia
{
	// Business Object - An object which holds information related to real world entity(s).
	// StandardEmployeeBenefit - Used for select, insert and update operations.
	public class EmployeeBenefitStandard : EmployeeBenefit
	{
		public string IndividualPolicyNumber;
		public WelleFen.NullableID CoverageID;
		public string Coverage;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			base.FillParameters(parameters);
			parameters.Add("@individual_policy_number", SqlDbType.VarChar, 50).Value = IndividualPolicyNumber;
			// CoverageID is sent through its Value property, so an unset coverage reaches the
			// procedure as that value and not as a plain zero.
			parameters.Add("@coverage_id", SqlDbType.Int).Value = CoverageID.Value;
		}

		public void Update(SqlConnection openConnection, int employeeID)
		{
			// The employee ID is passed separately; the row is updated by @employee_id together
			// with the base benefit parameters.
			EmployeeBenefitsStandard.Update(openConnection, this, employeeID);
		}

		public void Update(SqlTransaction transaction, int employeeID)
		{
			EmployeeBenefitsStandard.Update(transaction, this, employeeID);
		}
	}

	// Business Object Extended From the Base Business Object
	// StandardEmployeeBenefitSelect - Usually adds a nested business object's key, and any selection criteria fields.
	public class EmployeeBenefitStandardSelect : EmployeeBenefitStandard
	{
		public string Benefit;
		public int EmployeeID;
		public string EmployeeName;
		/// <summary>
		/// EmployeeBenefitID is nullable because a listed row can describe a benefit the employee
		/// is not yet enrolled in.
		/// </summary>
		public WelleFen.NullableID EmployeeBenefitID;
		/// <summary>
		/// WritePermission comes from the list procedure per row and tells the caller whether that
		/// row may be edited.
		/// </summary>
		public bool WritePermission;

		public override string ToString()
		{
			return Benefit;
		}
	}

	// Inserts,Updates, Deletes and Selects StandardEmployeeBenefit objects in the database.
	public class EmployeeBenefitsStandard : EmployeeBenefits
	{
		public static void Update(SqlConnection openConnection, EmployeeBenefitStandard item, int employeeID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeBenefitUpdate", openConnection), item, employeeID);
		}

		public static void Update(SqlTransaction transaction, EmployeeBenefitStandard item, int employeeID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeBenefitUpdate", transaction), item, employeeID);
		}

		private static void Update(SqlCommand command, EmployeeBenefitStandard item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@employee_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			// An empty NullableID asks the procedure for rows across all employees.
			return MyListAsDataReader(openConnection, new WelleFen.NullableID());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID)
		{
			return MyListAsDataReader(openConnection, new WelleFen.NullableID(employeeID));
		}

		public static IDataReader MyListAsDataReader(SqlConnection openConnection, WelleFen.NullableID employeeID)
		{
			// The NullableID itself is passed here, unlike the matching list, which passes its ID
			// property.
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spEmployeeBenefitList", "@employee_id", employeeID);
		}

		public static EmployeeBenefitStandardSelect[] List(SqlConnection openConnection, int employeeID)
		{
			return MyList(openConnection, new WelleFen.NullableID(employeeID));
		}

		private static EmployeeBenefitStandardSelect[] MyList(SqlConnection openConnection, WelleFen.NullableID employeeID)
		{
			IDataReader reader = MyListAsDataReader(openConnection, employeeID);
			ArrayList arrayList = new ArrayList();
			try
			{
				EmployeeBenefitStandardSelectOrdinals ordinals = new EmployeeBenefitStandardSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeBenefitStandardSelect employeeBenefitStandardSelect = new EmployeeBenefitStandardSelect();
					ordinals.FillObjectFromReader(employeeBenefitStandardSelect, reader);
					arrayList.Add(employeeBenefitStandardSelect);
				}
			}
			finally
			{
				reader.Close();
			}

			return (EmployeeBenefitStandardSelect[])arrayList.ToArray(typeof(EmployeeBenefitStandardSelect));
		}

		/// <summary>
		/// Reads the rows from spEmployeeBenefitStandardList with the same ordinals as the
		/// per-employee list, so both procedures must return the same column names.
		/// </summary>
		public static EmployeeBenefitStandardSelect[] ListForBenefit(SqlConnection openConnection, int benefitID, WelleFen.TriState active)
		{
			IDataReader reader = ListForBenefitAsDataReader(openConnection, benefitID, active);
			ArrayList arrayList = new ArrayList();
			try
			{
				EmployeeBenefitStandardSelectOrdinals ordinals = new EmployeeBenefitStandardSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeBenefitStandardSelect employeeBenefitStandardSelect = new EmployeeBenefitStandardSelect();
					ordinals.FillObjectFromReader(employeeBenefitStandardSelect, reader);
					arrayList.Add(employeeBenefitStandardSelect);
				}
			}
			finally
			{
				reader.Close();
			}

			return (EmployeeBenefitStandardSelect[])arrayList.ToArray(typeof(EmployeeBenefitStandardSelect));
		}

		// kludge: added benefitID to allow for enforcement of a unique constraint
		public static IDataReader ListForBenefitAsDataReader(SqlConnection openConnection, int benefitID, WelleFen.TriState active)
		{
			// The TriState value filters on active status; benefitID narrows the rows to one
			// benefit.
			return WelleFen.Data.ExecuteCommandBoolReturnReader(openConnection, "spEmployeeBenefitStandardList", "@benefit_id", benefitID, "@active", active.Value);
		}

		// A data logic helper class.
		// The columns returned from spEmployeeBenefitList are defined here.
		// Public methods are defined to read from the database and set values in the set of columns defined in this private class.
		// If the select procedure is not changed once, and the columns that should be returned,
		// you should not have to worry about maintaining this private class.
		// Since we don't want to create a new StandardEmployeeBenefit every time we execute a select procedure,
		// we use an ordinals class to set values in the already instantiated StandardEmployeeBenefit object.
		public class EmployeeBenefitStandardOrdinals : EmployeeBenefits.EmployeeBenefitOrdinals
		{
			private int m_iIndividualPolicyNumberOrdinal;
			private int m_iCoverageIDOrdinal;

			public EmployeeBenefitStandardOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iIndividualPolicyNumberOrdinal = reader.GetOrdinal("Individual Policy Number");
				m_iCoverageIDOrdinal = reader.GetOrdinal("CoverageID");
			}

			public void FillObjectFromReader(EmployeeBenefitStandard benefit, IDataReader reader)
			{
				base.FillObjectFromReader(benefit, reader);
				// GetString throws on a database NULL, so the policy number column must never come
				// back NULL.
				benefit.IndividualPolicyNumber = reader.GetString(m_iIndividualPolicyNumberOrdinal);
				// CoverageID can be NULL in the row; NullableID carries that through instead of
				// throwing.
				benefit.CoverageID = new WelleFen.NullableID(reader, m_iCoverageIDOrdinal);
			}
		}

		public class EmployeeBenefitStandardSelectOrdinals : EmployeeBenefitStandardOrdinals
		{
			private int m_iBenefitOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iEmployeeNameOrdinal;
			private int m_iEmployeeBenefitIDOrdinal;
			private int m_iWritePermissionOrdinal;

			public EmployeeBenefitStandardSelectOrdinals(IDataReader reader)
				: base(reader)
			{
				// The employee name is read from the column named "Employee", not "EmployeeName".
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iEmployeeNameOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeBenefitIDOrdinal = reader.GetOrdinal("EmployeeBenefitID");
				m_iBenefitOrdinal = reader.GetOrdinal("Benefit");
				m_iWritePermissionOrdinal = reader.GetOrdinal("Write Permission");
			}

			// This method sets values in a given object instance.
			public void FillObjectFromReader(EmployeeBenefitStandardSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				// Name and benefit text are read with GetString and so must not be NULL in the
				// result.
				item.EmployeeName = reader.GetString(m_iEmployeeNameOrdinal);
				item.EmployeeBenefitID = new WelleFen.NullableID(reader, m_iEmployeeBenefitIDOrdinal);
				item.Benefit = reader.GetString(m_iBenefitOrdinal);
				item.WritePermission = reader.GetBoolean(m_iWritePermissionOrdinal);
			}
		}
	}
}
