using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WellaRia
{
	// Business Object - An object which holds information related to real world entity(s).
	// TDRPEmployeeBenefit - Used for select, insert and update operations.
	public class EmployeeBenefitTDRP : EmployeeBenefit
	{
		public decimal EmployeeContribution;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			base.FillParameters(parameters);
			// The contribution is sent as Decimal with size 5; a value that does not fit fails at
			// the server.
			parameters.Add("@employee_contribution", SqlDbType.Decimal, 5).Value = EmployeeContribution;
		}

		public void Update(SqlConnection openConnection, int employeeID)
		{
			EmployeeBenefitsTDRP.Update(openConnection, this, employeeID);
		}

		public void Update(SqlTransaction transaction, int employeeID)
		{
			EmployeeBenefitsTDRP.Update(transaction, this, employeeID);
		}
	}

	// Business Object Extended From the Base Business Object
	// TDRPEmployeeBenefitSelect - Usually adds a nested business object's key, and any selection criteria fields.
	public class EmployeeBenefitTDRPSelect : EmployeeBenefitTDRP
	{
		public int EmployeeID;
		public string EmployeeName;
		public WelleFen.NullableID EmployeeBenefitID;
		public string Benefit;
		public bool WritePermission;

		public override string ToString()
		{
			return Benefit;
		}
	}

	// Inserts,Updates, Deletes and Selects TDRPEmployeeBenefit objects in the database.
	public class EmployeeBenefitsTDRP : EmployeeBenefits
	{
		public static void Update(SqlConnection openConnection, EmployeeBenefitTDRP item, int employeeID)
		{
			// TDRP enrolments use their own update procedure, keyed on @employee_id like the
			// standard ones.
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeBenefitTDRPUpdate", openConnection), item, employeeID);
		}

		public static void Update(SqlTransaction transaction, EmployeeBenefitTDRP item, int employeeID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeBenefitTDRPUpdate", transaction), item, employeeID);
		}

		private static void Update(SqlCommand command, EmployeeBenefitTDRP item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@employee_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return MyListAsDataReader(openConnection, new WelleFen.NullableID());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID)
		{
			return MyListAsDataReader(openConnection, new WelleFen.NullableID(employeeID));
		}

		public static IDataReader MyListAsDataReader(SqlConnection openConnection, WelleFen.NullableID employeeID)
		{
			// As with standard benefits, the NullableID is passed as a whole; an empty one lists
			// every employee.
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spEmployeeBenefitTDRPList", "@employee_id", employeeID);
		}

		public static EmployeeBenefitTDRPSelect[] List(SqlConnection openConnection, int employeeID)
		{
			return MyList(openConnection, new WelleFen.NullableID(employeeID));
		}

		private static EmployeeBenefitTDRPSelect[] MyList(SqlConnection openConnection, WelleFen.NullableID employeeID)
		{
			IDataReader reader = MyListAsDataReader(openConnection, employeeID);
			ArrayList arrayList = new ArrayList();
			try
			{
				EmployeeBenefitTDRPSelectOrdinals ordinals = new EmployeeBenefitTDRPSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeBenefitTDRPSelect employeeBenefitTDRPSelect = new EmployeeBenefitTDRPSelect();
					ordinals.FillObjectFromReader(employeeBenefitTDRPSelect, reader);
					arrayList.Add(employeeBenefitTDRPSelect);
				}
			}
			finally
			{
				reader.Close();
			}

			return (EmployeeBenefitTDRPSelect[])arrayList.ToArray(typeof(EmployeeBenefitTDRPSelect));
		}

		public static EmployeeBenefitTDRPSelect[] ListForBenefit(SqlConnection openConnection, int benefitID, WelleFen.TriState active)
		{
			IDataReader reader = ListForBenefitAsDataReader(openConnection, benefitID, active);
			return MyListForBenefit(reader);
		}

		/// <summary>
		/// Takes ownership of the reader and always closes it, even if filling a row throws.
		/// </summary>
		private static EmployeeBenefitTDRPSelect[] MyListForBenefit(IDataReader reader)
		{
			ArrayList arrayList = new ArrayList();
			try
			{
				EmployeeBenefitTDRPSelectOrdinals ordinals = new EmployeeBenefitTDRPSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeBenefitTDRPSelect employeeBenefitTDRPSelect = new EmployeeBenefitTDRPSelect();
					ordinals.FillObjectFromReader(employeeBenefitTDRPSelect, reader);
					arrayList.Add(employeeBenefitTDRPSelect);
				}
			}
			finally
			{
				reader.Close();
			}

			return (EmployeeBenefitTDRPSelect[])arrayList.ToArray(typeof(EmployeeBenefitTDRPSelect));
		}

		// kludge: added benefitID to allow for enforcement of a unique constraint
		public static IDataReader ListForBenefitAsDataReader(SqlConnection openConnection, int benefitID, WelleFen.TriState active)
		{
			// Uses spEmployeeBenefitTDRPList2, not the per-employee list procedure, but must
			// return the same columns the ordinals expect.
			return WelleFen.Data.ExecuteCommandBoolReturnReader(openConnection, "spEmployeeBenefitTDRPList2", "@benefit_id", benefitID, "@active", active.Value);
		}

		// A data logic helper class.
		// The columns returned from spEmployeeBenefitList are defined here.
		// Public methods are defined to read from the database and set values in the set of columns defined in this private class.
		// If the select procedure is not changed once, and the columns that should be returned,
		// you should not have to worry about maintaining this private class.
		// Since we don't want to create a new TDRPEmployeeBenefit every time we execute a select procedure,
		// we use an ordinals class to set values in the already instantiated TDRPEmployeeBenefit object.
		public class EmployeeBenefitTDRPOrdinals : EmployeeBenefits.EmployeeBenefitOrdinals
		{
			private int m_iEmployeeContributionOrdinal;

			public EmployeeBenefitTDRPOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iEmployeeContributionOrdinal = reader.GetOrdinal("Employee Contribution");
			}

			public void FillObjectFromReader(EmployeeBenefitTDRP benefit, IDataReader reader)
			{
				base.FillObjectFromReader(benefit, reader);
				// GetDecimal throws on NULL, so the contribution column must always hold a value.
				benefit.EmployeeContribution = reader.GetDecimal(m_iEmployeeContributionOrdinal);
			}
		}

		public class EmployeeBenefitTDRPSelectOrdinals : EmployeeBenefitTDRPOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iEmployeeNameOrdinal;
			private int m_iEmployeeBenefitIDOrdinal;
			private int m_iBenefitOrdinal;
			private int m_iWritePermissionOrdinal;

			public EmployeeBenefitTDRPSelectOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iEmployeeNameOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeBenefitIDOrdinal = reader.GetOrdinal("EmployeeBenefitID");
				m_iBenefitOrdinal = reader.GetOrdinal("Benefit");
				m_iWritePermissionOrdinal = reader.GetOrdinal("Write Permission");
			}

			// This method sets values in a given object instance.
			public void FillObjectFromReader(EmployeeBenefitTDRPSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				item.EmployeeName = reader.GetString(m_iEmployeeNameOrdinal);
				// EmployeeBenefitID may be NULL for a benefit the employee is not enrolled in.
				item.EmployeeBenefitID = new WelleFen.NullableID(reader, m_iEmployeeBenefitIDOrdinal);
				item.Benefit = reader.GetString(m_iBenefitOrdinal);
				item.WritePermission = reader.GetBoolean(m_iWritePermissionOrdinal);
			}
		}
	}
}
