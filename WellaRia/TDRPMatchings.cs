/*
 * Stores and reads the matching rate rows that belong to a plan, through SQL Server stored
 * procedures. Public overloads pick a connection or a transaction and funnel into one private
 * Update or Insert, which builds the parameters from the record, adds the key and runs the
 * command. Reads copy each row into a TDRPMatchingSelect through a chain of ordinals helpers. Each
 * level caches its own column positions and fills its own fields after the level beneath it.
 */
namespace WellaRia
{
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;

	public class TDRPMatchings
	{
		/// <summary>
		/// Casts to the base type to reach the overload that takes an explicit key, and passes the
		/// record's own MatchingID.
		/// </summary>
		public static void Update(
			SqlConnection openConnection,
			TDRPMatchingX benefitRate)
		{
			Update(openConnection, (TDRPMatching) benefitRate,
				benefitRate.MatchingID);
		}
		public static void Update(
			SqlConnection openConnection,
			TDRPMatching benefitRate,
			int matchingID)
		{
			Update(WelleFen.Data.CreateSqlCommand(
				"spTDRPMatchingUpdate", openConnection), benefitRate, matchingID);
		}
		public static void Update(
			SqlTransaction transaction,
			TDRPMatchingX benefitRate)
		{
			Update(transaction, (TDRPMatching) benefitRate,
				benefitRate.MatchingID);
		}
		public static void Update(
			SqlTransaction transaction,
			TDRPMatching benefitRate,
			int matchingID)
		{
			Update(WelleFen.Data.CreateSqlCommand(
				"spTDRPMatchingUpdate", transaction), benefitRate, matchingID);
		}
		private static void Update(
			SqlCommand command,
			TDRPMatching benefitRate,
			int matchingID)
		{
			SqlParameterCollection parameters = command.Parameters;
			benefitRate.FillParameters(parameters);
			parameters.Add("@matching_id", SqlDbType.Int).Value = matchingID;
			command.ExecuteNonQuery();
		}
		public static int Insert(
			SqlConnection openConnection,
			TDRPMatching benefitRate,
			int benefitID)
		{
			return Insert(WelleFen.Data.CreateSqlCommand(
				"spTDRPMatchingInsert", openConnection), benefitRate, benefitID);
		}
		public static int Insert(
			SqlTransaction transaction,
			TDRPMatching benefitRate,
			int benefitID)
		{
			return Insert(WelleFen.Data.CreateSqlCommand(
				"spTDRPMatchingInsert", transaction), benefitRate, benefitID);
		}
		private static int Insert(
			SqlCommand command,
			TDRPMatching benefitRate,
			int tdrpID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@tdrp_id", SqlDbType.Int).Value = tdrpID;
			benefitRate.FillParameters(parameters);
			SqlParameter matchingIDParam = parameters.Add("@matching_id",
				SqlDbType.Int);
			matchingIDParam.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) matchingIDParam.Value;
		}
		public static void Delete(
			SqlConnection openConnection,
			int matchingID)
		{
			WelleFen.Data.ExecuteCommand(openConnection,
				"spTDRPMatchingDelete", "@matching_id", matchingID);
		}
		public static void Delete(
			SqlTransaction transaction,
			int matchingID)
		{
			WelleFen.Data.ExecuteCommand(transaction,
				"spTDRPMatchingDelete", "@matching_id", matchingID);
		}
		/// <summary>
		/// Builds a TDRPMatchingSelect even though the declared return type is TDRPMatching, and
		/// returns null when no row matches the key.
		/// </summary>
		public static TDRPMatching Select(
			SqlConnection openConnection,
			int matchingID)
		{
			TDRPMatchingSelect result;
			using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection,
				"spTDRPMatchingSelect", "@matching_id", matchingID))
			{
				if (reader.Read())
				{
					result = new TDRPMatchingSelect();
					TDRPMatchingSelectOrdinals ordinals =
						new TDRPMatchingSelectOrdinals(reader);
					ordinals.FillObjectFromReader(result, reader);
				}
				else
				{
					result = null;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns an open reader over the matching rows of one plan; the caller must dispose it,
		/// as List does.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int tdrpID)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection,
				"spTDRPMatchingList", "@tdrp_id", tdrpID);
		}
		public static TDRPMatchingSelect[] List(SqlConnection openConnection, int tdrpID)
		{
			ArrayList resultList = new ArrayList();
			using (IDataReader reader = ListAsDataReader(openConnection, tdrpID))
			{
				TDRPMatchingSelectOrdinals ordinals = new TDRPMatchingSelectOrdinals(reader);
				while (reader.Read())
				{
					TDRPMatchingSelect benefitRateSelect = new TDRPMatchingSelect();
					ordinals.FillObjectFromReader(benefitRateSelect, reader);
					resultList.Add(benefitRateSelect);
				}
			}
			return (TDRPMatchingSelect[]) resultList.ToArray(typeof(TDRPMatchingSelect));
		}
		/// <summary>
		/// Base level of the ordinals chain: reads Maximum and Rate as decimals.
		/// </summary>
		private class TDRPMatchingOrdinals
		{
			public TDRPMatchingOrdinals(IDataReader reader)
			{
				m_iMaximumOrdinal = reader.GetOrdinal("Maximum");
				m_iRateOrdinal = reader.GetOrdinal("Rate");
			}
			public void FillObjectFromReader(TDRPMatching benefitRate,
				IDataReader reader)
			{
				benefitRate.Maximum = reader.GetDecimal(m_iMaximumOrdinal);
				benefitRate.Rate = reader.GetDecimal(m_iRateOrdinal);
			}
			private int m_iMaximumOrdinal;
			private int m_iRateOrdinal;
		}
		private class TDRPMatchingXOrdinals : TDRPMatchingOrdinals
		{
			public TDRPMatchingXOrdinals(IDataReader reader) : base(reader)
			{
				m_iMatchingIDOrdinal = reader.GetOrdinal("MatchingID");
			}
			public void FillObjectFromReader(TDRPMatchingX benefitRateX,
				IDataReader reader)
			{
				base.FillObjectFromReader(benefitRateX, reader);
				benefitRateX.MatchingID = reader.GetInt32(m_iMatchingIDOrdinal);
			}
			private int m_iMatchingIDOrdinal;
		}
		/// <summary>
		/// Top level of the chain, adding the owning plan key. A row is filled in the order Maximum
		/// and Rate, then MatchingID, then TDRPID.
		/// </summary>
		private class TDRPMatchingSelectOrdinals : TDRPMatchingXOrdinals
		{
			public TDRPMatchingSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iTDRPIDOrdinal = reader.GetOrdinal("TDRPID");
			}
			public void FillObjectFromReader(TDRPMatchingSelect benefitRateSelect,
				IDataReader reader)
			{
				base.FillObjectFromReader(benefitRateSelect, reader);
				benefitRateSelect.TDRPID = reader.GetInt32(m_iTDRPIDOrdinal);
			}
			private int m_iTDRPIDOrdinal;
		}
	}
}
