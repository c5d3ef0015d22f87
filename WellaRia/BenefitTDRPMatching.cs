/*
 * Stores an employer matching rule for a TDRP benefit, a Maximum and a Rate, and moves it to and
 * from the database through stored procedures. BenefitTDRPMatching carries the values,
 * BenefitTDRPMatchingX adds the row key and BenefitTDRPMatchingSelect adds the owning benefit key.
 * The instance Insert and Update methods forward to static BenefitsTDRPMatching methods, which
 * build a command on an open connection or a transaction and pass it to a private worker. Reads
 * use a chain of nested ordinals classes that look up column positions once per reader and then
 * copy each row into an object.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	// Business Object - An object which holds information related to real world entity(s).
	// MatchingRate - An employer matches an employee's contribution up to some percentage.
	public class BenefitTDRPMatching
	{
		public decimal Maximum;
		public decimal Rate;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@maximum", SqlDbType.Money).Value = Maximum;
			parameters.Add("@rate", SqlDbType.Decimal).Value = Rate;
		}

		/// <summary>
		/// The benefit key is passed in because this base object has no field for it; the return
		/// value is the new row's ID, read from the procedure's output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection, int benefitID)
		{
			return BenefitsTDRPMatching.Insert(openConnection, this, benefitID);
		}

		public int Insert(SqlTransaction transaction, int benefitID)
		{
			return BenefitsTDRPMatching.Insert(transaction, this, benefitID);
		}

		/// <summary>
		/// Writes to the row named by matchingID, not any MatchingID field, so an X instance can be
		/// saved under a different key through this overload.
		/// </summary>
		public void Update(SqlConnection openConnection, int matchingID)
		{
			BenefitsTDRPMatching.Update(openConnection, this, matchingID);
		}

		public void Update(SqlTransaction transaction, int matchingID)
		{
			BenefitsTDRPMatching.Update(transaction, this, matchingID);
		}
	}

	// Business Object Extended From the Base Business Object
	// BenefitRateX - Usually adds the primary key associated with the business object.
	public class BenefitTDRPMatchingX : BenefitTDRPMatching
	{
		public int MatchingID;
	}

	// Business Object Extended From the Base Business Object
	// BenefitRateSelect - Usually adds a nested business object's key, and any selection criteria fields.
	public class BenefitTDRPMatchingSelect : BenefitTDRPMatchingX
	{
		public int BenefitID;
	}

	public class BenefitsTDRPMatching
	{
		/// <summary>
		/// Takes the key from the object itself, so MatchingID must already be set, for example
		/// from a prior Select or List.
		/// </summary>
		public static void Update(SqlConnection openConnection, BenefitTDRPMatchingX benefitRate)
		{
			Update(openConnection, benefitRate, benefitRate.MatchingID);
		}

		public static void Update(SqlConnection openConnection, BenefitTDRPMatching benefitRate, int matchingID)
		{
			// This overload names the same procedure as the transaction overload,
			// spBenefitTDRPMatchingUpdate, so the two paths reach the same procedure.
			BenefitsTDRPMatching.Update(WelleFen.Data.CreateSqlCommand("spBenefitTDRPMatchingUpdate", openConnection), benefitRate, matchingID);
		}

		public static void Update(SqlTransaction transaction, BenefitTDRPMatchingX benefitRate)
		{
			Update(transaction, benefitRate, benefitRate.MatchingID);
		}

		public static void Update(SqlTransaction transaction, BenefitTDRPMatching benefitRate, int matchingID)
		{
			BenefitsTDRPMatching.Update(WelleFen.Data.CreateSqlCommand("spBenefitTDRPMatchingUpdate", transaction), benefitRate, matchingID);
		}

		/// <summary>
		/// Shared worker for both Update paths; the row count from ExecuteNonQuery is discarded, so
		/// this method does not itself report whether any row matched matchingID.
		/// </summary>
		private static void Update(SqlCommand command, BenefitTDRPMatching benefitRate, int matchingID)
		{
			SqlParameterCollection parameters = command.Parameters;
			benefitRate.FillParameters(parameters);
			parameters.Add("@matching_id", SqlDbType.Int).Value = matchingID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, BenefitTDRPMatching benefitRate, int benefitID)
		{
			return BenefitsTDRPMatching.Insert(WelleFen.Data.CreateSqlCommand("spBenefitTDRPMatchingInsert", openConnection), benefitRate, benefitID);
		}

		public static int Insert(SqlTransaction transaction, BenefitTDRPMatching benefitRate, int benefitID)
		{
			return BenefitsTDRPMatching.Insert(WelleFen.Data.CreateSqlCommand("spBenefitTDRPMatchingInsert", transaction), benefitRate, benefitID);
		}

		private static int Insert(SqlCommand command, BenefitTDRPMatching benefitRate, int benefitID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;
			benefitRate.FillParameters(parameters);
			SqlParameter p = parameters.Add("@matching_id", SqlDbType.Int);
			p.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();

			// The unboxing cast needs the procedure to set @matching_id to an int; a DBNull there
			// makes the cast throw InvalidCastException.
			return (int)p.Value;
		}

		public static void Delete(SqlConnection openConnection, int matchingID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spBenefitTDRPMatchingDelete", "@matching_id", matchingID);
		}

		public static void Delete(SqlTransaction transaction, int matchingID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spBenefitTDRPMatchingDelete", "@matching_id", matchingID);
		}

		/// <summary>
		/// Returns null when no row comes back; otherwise the object is really a
		/// BenefitTDRPMatchingSelect, so callers can cast it to reach MatchingID and BenefitID.
		/// </summary>
		public static BenefitTDRPMatching Select(SqlConnection openConnection, int matchingID)
		{
			BenefitTDRPMatching benefitRate;

			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spBenefitTDRPMatchingSelect", "@matching_id", matchingID);
			try
			{
				if (reader.Read())
				{
					benefitRate = new BenefitTDRPMatchingSelect();
					BenefitTDRPMatchingSelectOrdinals ordinals = new BenefitTDRPMatchingSelectOrdinals(reader);
					// The cast selects the most derived FillObjectFromReader overload; without it
					// only the base overload would match the variable's type, filling Maximum and
					// Rate alone.
					ordinals.FillObjectFromReader((BenefitTDRPMatchingSelect)benefitRate, reader);
				}
				else
				{
					benefitRate = null;
				}
			}
			finally
			{
				reader.Close();
			}

			return benefitRate;
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return MyListAsDataReader(openConnection, new WelleFen.NullableID());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int benefitID)
		{
			return MyListAsDataReader(openConnection, new WelleFen.NullableID(benefitID));
		}

		/// <summary>
		/// Returns the reader still open, so the caller must close it; List instead reads it fully
		/// and closes it itself.
		/// </summary>
		public static IDataReader MyListAsDataReader(SqlConnection openConnection, WelleFen.NullableID benefitID)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spBenefitTDRPMatchingList", "@benefit_id", benefitID.ID);
		}

		public static BenefitTDRPMatchingSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new WelleFen.NullableID());
		}

		public static BenefitTDRPMatchingSelect[] List(SqlConnection openConnection, int benefitID)
		{
			return MyList(openConnection, new WelleFen.NullableID(benefitID));
		}

		private static BenefitTDRPMatchingSelect[] MyList(SqlConnection openConnection, WelleFen.NullableID benefitID)
		{
			IDataReader reader = MyListAsDataReader(openConnection, benefitID);
			ArrayList arrayList = new ArrayList();
			try
			{
				// Column positions are looked up once, before the first Read, and reused for every
				// row; an empty result gives a zero-length array.
				BenefitTDRPMatchingSelectOrdinals ordinals = new BenefitTDRPMatchingSelectOrdinals(reader);
				while (reader.Read())
				{
					BenefitTDRPMatchingSelect benefitRateSelect = new BenefitTDRPMatchingSelect();
					ordinals.FillObjectFromReader(benefitRateSelect, reader);
					arrayList.Add(benefitRateSelect);
				}
			}
			finally
			{
				reader.Close();
			}

			return (BenefitTDRPMatchingSelect[])arrayList.ToArray(typeof(BenefitTDRPMatchingSelect));
		}

		// The following are private subclasses that inherit from the ordinals of the base class.
		private class BenefitTDRPMatchingOrdinals
		{
			private int m_iMaximumOrdinal;
			private int m_iRateOrdinal;

			public BenefitTDRPMatchingOrdinals(IDataReader reader)
			{
				m_iMaximumOrdinal = reader.GetOrdinal("Maximum");
				m_iRateOrdinal = reader.GetOrdinal("Rate");
			}

			public void FillObjectFromReader(BenefitTDRPMatching benefitRate, IDataReader reader)
			{
				// GetDecimal throws on a NULL column, so the procedures must return non-null
				// Maximum and Rate.
				benefitRate.Maximum = reader.GetDecimal(m_iMaximumOrdinal);
				benefitRate.Rate = reader.GetDecimal(m_iRateOrdinal);
			}
		}

		private class BenefitTDRPMatchingXOrdinals : BenefitTDRPMatchingOrdinals
		{
			private int m_iMatchingIDOrdinal;

			public BenefitTDRPMatchingXOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iMatchingIDOrdinal = reader.GetOrdinal("MatchingID");
			}

			/// <summary>
			/// An overload, not an override: it calls the base version for Maximum and Rate, then
			/// reads MatchingID.
			/// </summary>
			public void FillObjectFromReader(BenefitTDRPMatchingX benefitRateX, IDataReader reader)
			{
				base.FillObjectFromReader(benefitRateX, reader);
				benefitRateX.MatchingID = reader.GetInt32(m_iMatchingIDOrdinal);
			}
		}

		private class BenefitTDRPMatchingSelectOrdinals : BenefitTDRPMatchingXOrdinals
		{
			private int m_iBenefitIDOrdinal;

			public BenefitTDRPMatchingSelectOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iBenefitIDOrdinal = reader.GetOrdinal("BenefitID");
			}

			/// <summary>
			/// Fills all four fields through the chain: Maximum and Rate, then MatchingID, then
			/// BenefitID, each level reading only its own columns.
			/// </summary>
			public void FillObjectFromReader(BenefitTDRPMatchingSelect benefitRateSelect, IDataReader reader)
			{
				base.FillObjectFromReader(benefitRateSelect, reader);
				benefitRateSelect.BenefitID = reader.GetInt32(m_iBenefitIDOrdinal);
			}
		}
	}
}
