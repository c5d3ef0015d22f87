/*
 * Stores benefit coverages through stored procedures and reads them back. Coverage holds a name
 * and two premiums and sends them through FillParameters. Its Insert and Update methods forward to
 * the static Coverages class, which binds each command to a connection or a transaction and
 * funnels both into one private method per operation. CoverageX adds the row id so it can update
 * itself, and CoverageSelect adds the owning benefit id. Reading uses a chain of ordinal classes,
 * where each level caches and fills only the columns it adds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Coverage
	{
		public string CoverageName;
		public decimal EmployeePremium;
		public decimal EmployerPremium;

		/// <summary>
		/// Shared by insert and update, so both send the same three value parameters.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add ("@coverage", SqlDbType.VarChar, 4000).Value = CoverageName;
			parameters.Add ("@employee_premium", SqlDbType.Decimal, 5).Value = EmployeePremium;
			parameters.Add ("@employer_premium", SqlDbType.Decimal, 5).Value = EmployerPremium;
		}

		public int Insert(SqlConnection openConnection, int benefitID)
		{
			return Coverages.Insert (openConnection, this, benefitID);
		}

		public int Insert(SqlTransaction transaction, int benefitID)
		{
			return Coverages.Insert (transaction, this, benefitID);
		}

		public void Update(SqlConnection openConnection, int coverageID)
		{
			Coverages.Update (openConnection, this, coverageID);
		}

		public void Update(SqlTransaction transaction, int coverageID)
		{
			Coverages.Update (transaction, this, coverageID);
		}
	}

	/// <summary>
	/// Carries the row's own id, so Update needs no separate id argument.
	/// </summary>
	public class CoverageX : Coverage 
	{
		public int coverageID;

		public void Update(SqlConnection openConnection)
		{
			Coverages.Update (openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			Coverages.Update (transaction, this);
		}
	}

	public class CoverageSelect : CoverageX
	{
		public int benefitID;
		public string Benefit;
	}

	public class Coverages
	{

		/// <summary>
		/// Uses the item's coverageID field to choose the row to update.
		/// </summary>
		public static void Update(SqlConnection openConnection, CoverageX item)
		{
			Update (openConnection, item, item.coverageID);
		}

		public static void Update(SqlConnection openConnection, Coverage item, int coverageID)
		{
			Update (Data.CreateSqlCommand ("spCoverageUpdate", openConnection), item, coverageID);
		}

		public static void Update(SqlTransaction transaction, CoverageX item)
		{
			Update (transaction, item, item.coverageID);
		}

		public static void Update(SqlTransaction transaction, Coverage item, int coverageID)
		{
			Update (Data.CreateSqlCommand ("spCoverageUpdate", transaction), item, coverageID);
		}

		private static void Update(SqlCommand command, Coverage item, int coverageID)
		{
			SqlParameterCollection parameters = command.Parameters;

			item.FillParameters (parameters);

			parameters.Add("@coverage_id", SqlDbType.Int).Value = coverageID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, Coverage item, int benefitID)
		{
			return Insert (Data.CreateSqlCommand ("spCoverageInsert", openConnection), item, benefitID);
		}

		public static int Insert(SqlTransaction transaction, Coverage item, int benefitID)
		{
			return Insert (Data.CreateSqlCommand ("spCoverageInsert", transaction), item, benefitID);
		}

		private static int Insert(SqlCommand command, Coverage item, int benefitID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add ("@benefit_id", SqlDbType.Int).Value = benefitID;

			item.FillParameters (parameters);

			SqlParameter parameter = parameters.Add ("@coverage_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (int)parameter.Value;
		}

		public static void Delete(SqlConnection openConnection, int coverageID)
		{
			Data.ExecuteCommand(openConnection, "spCoverageDelete"
				, "@coverage_id", coverageID
				);
		}

		public static void Delete(SqlTransaction transaction, int coverageID)
		{
			Data.ExecuteCommand(transaction, "spCoverageDelete"
				, "@coverage_id", coverageID
				);
		}

		/// <summary>
		/// Without a benefit id, a NullableInt built with no value is passed; the caller must
		/// dispose the returned reader.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return MyListAsDataReader (openConnection, new NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int benefitID)
		{
			return MyListAsDataReader (openConnection, new NullableInt(benefitID));
		}

		/// <summary>
		/// The benefit id is sent as benefitID.ID.
		/// </summary>
		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt benefitID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spCoverageList"
				, "@benefit_id", benefitID.ID
				);
		}

		/// <summary>
		/// Looks up the three shared columns once per reader; GetOrdinal throws if any of them is
		/// missing.
		/// </summary>
		private class CoverageOrdinals
		{
			private int m_iCoverageNameOrdinal;
			private int m_iEmployeePremiumOrdinal;
			private int m_iEmployerPremiumOrdinal;

			public CoverageOrdinals(IDataReader reader)
			{
				m_iCoverageNameOrdinal = reader.GetOrdinal ("Coverage");
				m_iEmployeePremiumOrdinal = reader.GetOrdinal ("Employee Premium");
				m_iEmployerPremiumOrdinal = reader.GetOrdinal ("Employer Premium");
			}

			public void FillObjectFromReader (Coverage item, IDataReader reader)
			{
				item.CoverageName = reader.GetString (m_iCoverageNameOrdinal);
				item.EmployeePremium = reader.GetDecimal (m_iEmployeePremiumOrdinal);
				item.EmployerPremium = reader.GetDecimal (m_iEmployerPremiumOrdinal);
			}
		}
		
		private class CoverageXOrdinals : CoverageOrdinals
		{
			private int m_iCoverageIDOrdinal;

			public CoverageXOrdinals(IDataReader reader) : base (reader)
			{
				m_iCoverageIDOrdinal = reader.GetOrdinal ("coverageID");
			}

			/// <summary>
			/// Hides rather than overrides the base method; the base call fills the shared columns,
			/// and then the id is added.
			/// </summary>
			public void FillObjectFromReader (CoverageX itemX, IDataReader reader)
			{
				base.FillObjectFromReader (itemX, reader);
				itemX.coverageID = reader.GetInt32 (m_iCoverageIDOrdinal);
			}
		}

		private class CoverageSelectOrdinals : CoverageXOrdinals
		{
			private int m_iBenefitIDOrdinal;

			public CoverageSelectOrdinals(IDataReader reader) : base (reader)
			{
				m_iBenefitIDOrdinal = reader.GetOrdinal ("BenefitID");
			}

			/// <summary>
			/// Overload resolution sends the base call to the CoverageX version, which in turn
			/// calls the Coverage version, so all five columns are filled.
			/// </summary>
			public void FillObjectFromReader (CoverageSelect itemSelect, IDataReader reader)
			{
				base.FillObjectFromReader (itemSelect, reader);
				itemSelect.benefitID = reader.GetInt32 (m_iBenefitIDOrdinal);
			}
		}

		public static CoverageSelect[] List(SqlConnection openConnection)
		{
			return MyList (openConnection, new NullableInt());
		}
		
		public static CoverageSelect[] List(SqlConnection openConnection, int benefitID)
		{
			return MyList (openConnection, new NullableInt(benefitID));
		}

		public static IListItem[] ListAsItems(SqlConnection openConnection, int benefitID)
		{
			return ListItems.List (openConnection, "Coverage", "CoverageID", "spCoverageListAsItems"
				, "@benefit_id", benefitID);
		}

		/// <summary>
		/// The reader is closed in the finally block, so it is released even when a row fails to
		/// load; the array is built after that.
		/// </summary>
		private static CoverageSelect[] MyList(SqlConnection openConnection, NullableInt benefitID)
		{
			IDataReader reader = MyListAsDataReader(openConnection, benefitID);

			System.Collections.ArrayList items = new System.Collections.ArrayList();
			
			try
			{
				CoverageSelectOrdinals ordinals = new CoverageSelectOrdinals(reader);

				while (reader.Read())
				{
					CoverageSelect itemSelect = new CoverageSelect();
					ordinals.FillObjectFromReader(itemSelect, reader);
					items.Add(itemSelect);
				}
			}
			finally
			{
				reader.Close();
			}

			return (CoverageSelect[])items.ToArray(typeof(CoverageSelect));
		}
	}
}
