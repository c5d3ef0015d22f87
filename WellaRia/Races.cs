/*
 * Stores race entries and lists them back. Race carries the editable text and report column and
 * writes itself through spRaceInsert or spRaceUpdate. RaceX adds the key for list use, and Races
 * holds the static lookup, delete and list operations. Both the write side and the read side check
 * the server version and handle the report column only from version 79.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;
namespace WellaRia
{
	/// <summary>
	/// Summary description for Race.
	/// </summary>
	public class Race
	{
		public string Text;
		public int ReportColumn;

		public override string ToString()
		{
			return this.Text;
		}

		private SqlParameter FillParameters(int version, SqlParameterCollection parameters)
		{
			parameters.Add("@race", System.Data.SqlDbType.VarChar, 50).Value = this.Text;
			if(version >= 79)
			{
				parameters.Add("@report_column", System.Data.SqlDbType.Int).Value 
					= this.ReportColumn;
			}
			return parameters.Add("@race_id", System.Data.SqlDbType.Int);
		}

		#region Inserting
		#region Insert overloads
		public int Insert(SqlConnection openConnection)
		{
			int version = Company.GetServerVersion(openConnection);
			return this.MyInsert(version, Data.CreateSqlCommand("spRaceInsert", openConnection));
		}

		public int Insert(SqlTransaction transaction)
		{
			int version = Company.GetServerVersion(transaction);
			return this.MyInsert(version, Data.CreateSqlCommand("spRaceInsert", transaction));
		}

		#endregion
		#endregion

		#region Updating
		#region Update overloads
		public void Update(SqlConnection openConnection, int raceID)
		{
			int version = Company.GetServerVersion(openConnection);
			this.MyUpdate(version, Data.CreateSqlCommand("spRaceUpdate", openConnection), raceID);
		}
		public void Update(SqlTransaction transaction, int raceID)
		{
			int version = Company.GetServerVersion(transaction);
			this.MyUpdate(version, Data.CreateSqlCommand("spRaceUpdate", transaction), raceID);
		}
		#endregion
		#endregion

		private int MyInsert(int version, SqlCommand command)
		{
			SqlParameter raceIDParam = this.FillParameters(version, command.Parameters);
			raceIDParam.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			// The value is available only after the command has run, and the cast yields the key
			// assigned by the procedure.
			return (int)raceIDParam.Value;
		}

		private void MyUpdate(int version, SqlCommand command, int raceID)
		{
			SqlParameter raceIDParam = this.FillParameters(version, command.Parameters);
			raceIDParam.Value = raceID;
			command.ExecuteNonQuery();
		}
	}

	public class RaceX : Race, IListItem
	{
		public int RaceID;
		#region IListItem Members
		int IListItem.Key
		{
			get
			{
				return this.RaceID; 
			}
		}

		string IListItem.Text
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}
		#endregion
	}

	public class Races
	{
		#region Selecting
		static public string GetRaceFromRaceID(SqlConnection openConnection, int raceID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spRaceGetRaceFromRaceID",
				"@race_id", raceID, "@race");		}
		#endregion

		#region Deleting
		static public void Delete(SqlConnection connection, int raceID)
		{
			Data.ExecuteCommand(connection,"spRaceDelete", "@race_id", raceID);
		}
		static public void Delete(SqlTransaction transaction, int raceID)
		{
			Data.ExecuteCommand(transaction, "spRaceDelete", "@race_id", raceID);
		}
		#endregion

		private class RaceXOrdinals
		{
			/// <summary>
			/// Column positions are found once per reader. A value of -1 for the report column
			/// means the server predates it, and ReportColumn then stays 0.
			/// </summary>
			int m_iRaceOrdinal;
			int m_iRaceIDOrdinal;
			int m_iReportColumnOrdinal = -1;

			public RaceXOrdinals(int version, IDataReader reader)
			{
				m_iRaceOrdinal = reader.GetOrdinal("Race");
				m_iRaceIDOrdinal = reader.GetOrdinal("RaceID");
				if(version >= 79)
				{
					m_iReportColumnOrdinal = reader.GetOrdinal("Report Column");
				}
			}
			public void FillObjectFromReader(RaceX race, IDataReader reader)
			{
				race.RaceID = reader.GetInt32(m_iRaceIDOrdinal);
				race.Text = reader.GetString(m_iRaceOrdinal);
				if(m_iReportColumnOrdinal >= 0)
				{
					race.ReportColumn = reader.GetInt32(m_iReportColumnOrdinal);
				}
			}
		}

		#region Enumerating selections
		/// <summary>
		/// The using block disposes the reader even if a row fails to fill. With no rows the result
		/// is an empty array.
		/// </summary>
		static public RaceX[] List(SqlConnection openConnection)
		{
			int version = Company.GetServerVersion(openConnection);
			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, 
					   "spRaceList"))
			{
				ArrayList results = new ArrayList();
				RaceXOrdinals ordinals = new RaceXOrdinals(version, reader);
				while(reader.Read())
				{
					RaceX race = new RaceX();
					ordinals.FillObjectFromReader(race, reader);
					results.Add(race);
				}
				return (RaceX[])results.ToArray(typeof(RaceX));
			}
		}
		#endregion

	}
}
