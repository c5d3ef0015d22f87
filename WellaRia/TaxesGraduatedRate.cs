/*
 * Keeps the rate bands of a graduated tax: each band has a maximum and a rate and belongs to a tax
 * ID and a status ID. TaxesGraduatedRate runs the insert, update, delete, select and list stored
 * procedures, each on an open connection or within a transaction, and both paths build a command
 * and hand it to one private helper. Reading is layered: three ordinals classes mirror
 * TaxGraduatedRate, its X subclass with ItemID and the Select subclass with TaxID and StatusID,
 * each adding its own columns.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class TaxGraduatedRate
	{
		public decimal Maximum;
		public decimal Rate;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@maximum", SqlDbType.Money).Value = Maximum;
			parameters.Add("@rate", SqlDbType.Decimal).Value = Rate;
		}

		/// <summary>
		/// Instance wrappers pass this band to the static methods; Insert returns the ItemID read
		/// from the output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection, int taxID, int statusID)
		{
			return TaxesGraduatedRate.Insert(openConnection, this, taxID, statusID);
		}

		public int Insert(SqlTransaction transaction, int taxID, int statusID)
		{
			return TaxesGraduatedRate.Insert(transaction, this, taxID, statusID);
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			TaxesGraduatedRate.Update(openConnection, this, itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			TaxesGraduatedRate.Update(transaction, this, itemID);
		}
	}

	public class TaxGraduatedRateX : TaxGraduatedRate
	{
		/// <summary>
		/// The band's own key, used by the X-typed Update overloads and set by the select and list
		/// readers.
		/// </summary>
		public int ItemID;
	}

	public class TaxGraduatedRateSelect : TaxGraduatedRateX
	{
		public int TaxID;
		public int StatusID;
	}

	public class TaxesGraduatedRate
	{
		private class TaxGraduatedRateOrdinals
		{
			int m_iMaximumOrdinal;
			int m_iRateOrdinal;

			public TaxGraduatedRateOrdinals(IDataReader reader)
			{
				m_iMaximumOrdinal = reader.GetOrdinal("Maximum");
				m_iRateOrdinal = reader.GetOrdinal("Rate");
			}

			/// <summary>
			/// Base of the ordinals chain: each derived class calls this first and then reads its
			/// extra columns by the indexes it looked up once in its constructor.
			/// </summary>
			public void FillObjectFromReader(TaxGraduatedRate taxRate, IDataReader reader)
			{
				taxRate.Maximum = reader.GetDecimal(m_iMaximumOrdinal);
				taxRate.Rate = reader.GetDecimal(m_iRateOrdinal);
			}
		}

		private class TaxGraduatedRateXOrdinals : TaxGraduatedRateOrdinals
		{
			int m_iItemIDOrdinal;

			public TaxGraduatedRateXOrdinals(IDataReader reader) : base(reader)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			public void FillObjectFromReader(TaxGraduatedRateX taxRateX, IDataReader reader)
			{
				base.FillObjectFromReader(taxRateX, reader);
				taxRateX.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			}
		}

		private class TaxGraduatedRateSelectOrdinals : TaxGraduatedRateXOrdinals
		{
			int m_iTaxIDOrdinal;
			int m_iStatusIDOrdinal;

			public TaxGraduatedRateSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iTaxIDOrdinal = reader.GetOrdinal("TaxID");
				m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
			}

			public void FillObjectFromReader(TaxGraduatedRateSelect taxRateSelect, IDataReader reader)
			{
				base.FillObjectFromReader(taxRateSelect, reader);
				taxRateSelect.TaxID = reader.GetInt32(m_iTaxIDOrdinal);
				taxRateSelect.StatusID = reader.GetInt32(m_iStatusIDOrdinal);
			}
		}

		public static void Update(SqlConnection openConnection, TaxGraduatedRateX taxRate)
		{
			// Takes the key from taxRate.ItemID, so ItemID must already hold the band's key.
			Update(openConnection, taxRate, taxRate.ItemID);
		}

		public static void Update(SqlConnection openConnection, TaxGraduatedRate taxRate, int itemID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spTaxGraduatedRateUpdate", openConnection), taxRate, itemID);
		}

		public static void Update(SqlTransaction transaction, TaxGraduatedRateX taxRate)
		{
			Update(transaction, taxRate, taxRate.ItemID);
		}

		public static void Update(SqlTransaction transaction, TaxGraduatedRate taxRate, int itemID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spTaxGraduatedRateUpdate", transaction), taxRate, itemID);
		}

		private static void Update(SqlCommand command, TaxGraduatedRate taxRate, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;

			taxRate.FillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, TaxGraduatedRate taxRate, int taxID, int statusID)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spTaxGraduatedRateInsert", openConnection), taxRate, taxID, statusID);
		}

		public static int Insert(SqlTransaction transaction, TaxGraduatedRate taxRate, int taxID, int statusID)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spTaxGraduatedRateInsert", transaction), taxRate, taxID, statusID);
		}

		private static int Insert(SqlCommand command, TaxGraduatedRate taxRate, int taxID, int statusID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;
			parameters.Add("@status_id", SqlDbType.Int).Value = statusID;
			taxRate.FillParameters(parameters);

			// The procedure must set @item_id; the (int) cast fails if it is left DBNull.
			SqlParameter pItemID = parameters.Add("@item_id", SqlDbType.Int);
			pItemID.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (int)pItemID.Value;
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spTaxGraduatedRateDelete", "@item_id", itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spTaxGraduatedRateDelete", "@item_id", itemID);
		}

		public static TaxGraduatedRateSelect Select(SqlConnection openConnection, int itemID)
		{
			TaxGraduatedRateSelect returnItem;

			using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTaxGraduatedRateSelect", "@item_id", itemID))
			{
				// Here ordinals are built only after a row is found, so an unknown ID returns null
				// without checking the columns.
				if (reader.Read())
				{
					returnItem = new TaxGraduatedRateSelect();
					TaxGraduatedRateSelectOrdinals ordinals = new TaxGraduatedRateSelectOrdinals(reader);
					ordinals.FillObjectFromReader(returnItem, reader);
				}
				else
				{
					returnItem = null;
				}
			}

			return returnItem;
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			// The overloads without IDs pass NullableInt values built with no ID; the others wrap
			// taxID and statusID. Both reach spTaxGraduatedRateList through MyListAsDataReader.
			return MyListAsDataReader(openConnection, new WelleFen.NullableInt(), new WelleFen.NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int taxID, int statusID)
		{
			return MyListAsDataReader(openConnection, new WelleFen.NullableInt(taxID), new WelleFen.NullableInt(statusID));
		}

		/// <summary>
		/// Returns an open reader that the caller must dispose; MyList does so with a using block.
		/// </summary>
		public static IDataReader MyListAsDataReader(SqlConnection openConnection, WelleFen.NullableInt taxID, WelleFen.NullableInt statusID)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTaxGraduatedRateList", "@tax_id", taxID.ID, "@status_id", statusID.ID);
		}

		public static TaxGraduatedRateSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new WelleFen.NullableInt(), new WelleFen.NullableInt());
		}

		public static TaxGraduatedRateSelect[] List(SqlConnection openConnection, int taxID, int statusID)
		{
			return MyList(openConnection, new WelleFen.NullableInt(taxID), new WelleFen.NullableInt(statusID));
		}

		private static TaxGraduatedRateSelect[] MyList(SqlConnection openConnection, WelleFen.NullableInt taxID, WelleFen.NullableInt statusID)
		{
			ArrayList arrList = new ArrayList();

			using (IDataReader reader = MyListAsDataReader(openConnection, taxID, statusID))
			{
				// Column indexes are resolved once, before the first Read, and reused for every
				// row.
				TaxGraduatedRateSelectOrdinals ordinals = new TaxGraduatedRateSelectOrdinals(reader);

				while (reader.Read())
				{
					TaxGraduatedRateSelect item = new TaxGraduatedRateSelect();
					ordinals.FillObjectFromReader(item, reader);
					arrList.Add(item);
				}
			}

			// An empty result gives an empty array, not null.
			return (TaxGraduatedRateSelect[])arrList.ToArray(typeof(TaxGraduatedRateSelect));
		}
	}
}
