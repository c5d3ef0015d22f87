/*
 * Holds a matching maximum and rate and passes itself to TDRPMatchings for insert or update,
 * either on an open connection or inside a caller's transaction. FillParameters writes the two
 * values as @maximum (money) and @rate (decimal). The X and Select subclasses only add integer
 * MatchingID and TDRPID fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class TDRPMatching
	{
		public decimal Maximum;
		public decimal Rate;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@maximum", SqlDbType.Money).Value = Maximum;
			parameters.Add("@rate", SqlDbType.Decimal).Value = Rate;
		}

		public int Insert(SqlConnection openConnection, int benefitID)
		{
			return TDRPMatchings.Insert(openConnection, this, benefitID);
		}

		public int Insert(SqlTransaction transaction, int benefitID)
		{
			return TDRPMatchings.Insert(transaction, this, benefitID);
		}

		public void Update(SqlConnection openConnection, int matchingID)
		{
			TDRPMatchings.Update(openConnection, this, matchingID);
		}

		public void Update(SqlTransaction transaction, int matchingID)
		{
			TDRPMatchings.Update(transaction, this, matchingID);
		}
	}

	public class TDRPMatchingX : TDRPMatching
	{
		public int MatchingID;
	}

	public class TDRPMatchingSelect : TDRPMatchingX
	{
		public int TDRPID;
	}
}
