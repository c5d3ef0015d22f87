/*
 * Maps position records between the database and Position, PositionSelect and PositionListItem
 * objects through stored procedures, and turns a per-period pay rate into yearly pay. Writes build
 * a command on either an open connection or a transaction, ask Company for the server version on
 * that same connection, and let Position.FillParameters add the fields that version takes before
 * the position ID is added. Reads go through the nested ordinal classes, which look up column
 * positions once per reader and then fill one object per row, substituting defaults for columns
 * older server versions lack. Several members return early, empty or null when the server version
 * is below the one they need.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class Positions
	{
		/// <summary>
		/// A pay rate per period given as a payroll period ID (PeriodEnum) turned into pay per
		/// year, with the year of 52 weeks of 40 hours that Periods.Select assumes: 26 biweekly
		/// periods, 260 days, 2080 hours.
		/// </summary>
		public static decimal AnnualizePay(decimal pay, int periodID)
		{
			// The payroll period ID is mapped to a PeriodEnum first; for example a monthly pay of
			// 3000 returns 36000, an hourly rate of 20 returns 41600, and a biannual amount is
			// halved. A period without a case throws ApplicationException naming the ID.
			switch (Periods.GetPeriodEnumFromPayrollPeriodID(periodID))
			{
				case PeriodEnum.Biannually: return pay / 2;
				case PeriodEnum.Annually: return pay;
				case PeriodEnum.Semiannually: return pay * 2;
				case PeriodEnum.Quarterly: return pay * 4;
				case PeriodEnum.Bimonthly: return pay * 6;
				case PeriodEnum.Monthly: return pay * 12;
				case PeriodEnum.Semimonthly: return pay * 24;
				case PeriodEnum.Biweekly: return pay * 26;
				case PeriodEnum.Weekly: return pay * 52;
				case PeriodEnum.Daily: return pay * 260;
				case PeriodEnum.Hourly: return pay * 2080;
				default: throw new ApplicationException("Case not handled " + periodID.ToString());
			}
		}

		#region "Update()"

		public static void Update(SqlConnection openConnection, PositionX position)
		{
			// PositionX is passed on as a Position, with its own PositionID choosing the row to
			// update.
			Update(openConnection, position, position.PositionID);
		}

		public static void Update(SqlConnection openConnection, Position position, int positionID)
		{
			int version;

			version = Company.GetServerVersion(openConnection);
			Update(version, Data.CreateSqlCommand("spPositionUpdate", openConnection), position, positionID);
		}

		public static void Update(SqlTransaction transaction, PositionX position)
		{
			Update(transaction, position, position.PositionID);
		}

		public static void Update(SqlTransaction transaction, Position position, int positionID)
		{
			int version;

			version = Company.GetServerVersion(transaction);
			Update(version, Data.CreateSqlCommand("spPositionUpdate", transaction), position, positionID);
		}

		private static void Update(int serverVersion, SqlCommand command, Position position, int positionID)
		{
			SqlParameterCollection parameters;

			parameters = command.Parameters;
			position.FillParameters(serverVersion, parameters);
			parameters.Add("@position_id", SqlDbType.Int).Value = positionID;
			command.ExecuteNonQuery();
		}

		#endregion

		#region "Insert()"

		public static int Insert(SqlConnection openConnection, Position position)
			// insert the position & return the newly added position_id
		{
			int version;

			version = Company.GetServerVersion(openConnection);
			return(Insert(version, Data.CreateSqlCommand("spPositionInsert", openConnection), position));
		}

		public static int Insert(SqlTransaction transaction, Position position)
			// insert the position & return the newly added position_id
		{
			int version;

			version = Company.GetServerVersion(transaction);
			return(Insert(version, Data.CreateSqlCommand("spPositionInsert", transaction), position));
		}

		private static int Insert(int serverVersion, SqlCommand command, Position position)
			// insert the position & return the newly added position_id
		{
			SqlParameterCollection parameters;
			SqlParameter parameter;

			parameters = command.Parameters;
			position.FillParameters(serverVersion, parameters);
			// The new ID comes back through this output parameter; the cast to int throws
			// InvalidCastException if the procedure leaves it as DBNull.
			parameter = parameters.Add("@position_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return((int)parameter.Value);
		}

		#endregion

		#region "Delete()"

		public static string DeleteTest(SqlConnection openConnection, int positionID)
		{
			return (TALLETRAUtilities.DeleteTest(openConnection, DeleteObjectEnum.Position, positionID));
		}

		public static void Delete(SqlConnection openConnection, int positionID, NullableInt assignOrphansToPositionID)
		{
			MyDelete(Data.CreateSqlCommand("spPositionDelete", openConnection), Company.GetServerVersion(openConnection), positionID, assignOrphansToPositionID);
		}

		public static void Delete(SqlTransaction transaction, int positionID, NullableInt assignOrphansToPositionID)
		{
			MyDelete(Data.CreateSqlCommand("spPositionDelete", transaction), Company.GetServerVersion(transaction), positionID, assignOrphansToPositionID);
		}

		private static void MyDelete(SqlCommand command, int version, int positionID, NullableInt assignOrphansToPositionID)
		{
			SqlParameterCollection parameters;

			parameters = command.Parameters;
			parameters.Add("@position_id", SqlDbType.Int).Value = positionID;
			// Only servers above version 140 receive @assign_orphans_to_position_id; on 140 or
			// lower assignOrphansToPositionID is ignored and only the position ID is sent.
			if (version > 140)
				parameters.Add("@assign_orphans_to_position_id", SqlDbType.Int).Value = assignOrphansToPositionID.Value;
			command.ExecuteNonQuery();
		}

		public static void DeleteAll(SqlConnection openConnection)
		{
			// Runs spPositionDeleteAll with no parameters and no version check.
			Data.ExecuteCommand(openConnection, "spPositionDeleteAll");
		}

		#endregion

		public static string GetPositionForPositionIDv30(SqlConnection openConnection, int positionID)
		{
			int version;

			version = Company.GetServerVersion(openConnection);
			// Servers below version 30 get no query and an empty string comes back, which looks
			// the same as an empty position name.
			if (version < 30)
				return("");
			return(Data.ExecuteCommandReturnString(openConnection, "spPositionGetPositionFromPositionID", "@position_id", positionID, "@position"));
		}								

		#region "Select()"

		public static PositionSelect Select(SqlConnection openConnection, int positionID)
		{
			int version;
			PositionSelect position;

			version = Company.GetServerVersion(openConnection);
			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPositionSelect", "@position_id", positionID))
			{
				// Only the first row is used; ordinals are resolved after Read succeeds, and when
				// no row exists the method returns null instead of throwing. The reader is
				// disposed on leaving the using block.
				if (reader.Read())
				{
					position = new PositionSelect();
					PositionSelectOrdinals ordinals = new PositionSelectOrdinals(reader, version);
					ordinals.FillObjectFromReader(position, reader);
				}
				else
					position = null;
			}
			return(position);
		}

		/// <summary>
		/// Caches column ordinals so each row is read by index instead of by name; one instance is
		/// built per reader with the server version, and an ordinal of -1 marks a column that
		/// version does not return.
		/// </summary>
		private class PositionSelectOrdinals
		{
			/// <summary>
			/// Only m_iSecondsPerWeekOrdinal and m_iPositionNumberOrdinal start at -1; the FLSA
			/// ordinals are set to -1 explicitly in the constructor, and every other ordinal is
			/// always assigned from the reader.
			/// </summary>
			private int m_iCategoryIDOrdinal, m_iStatusIDOrdinal, m_iPayGradeIDOrdinal, m_iFTEOrdinal, m_iJobTitleOrdinal,
				m_iNoteOrdinal, m_iOtherCompensationOrdinal, m_iActiveOrdinal, m_iWorkersCompCodeOrdinal, m_iJobDescriptionOrdinal,
				m_iFLSAIDOrdinal, m_iFLSAExemptOrdinal, m_iPositionIDOrdinal, m_iStatusOrdinal, m_iCategoryOrdinal, m_iAnnualizedPayRangeOrdinal,
				m_iPayGradeOrdinal, m_iFLSAStatusOrdinal, m_iSecondsPerWeekOrdinal = -1, m_iPositionNumberOrdinal = -1,
				m_iPayRangeMinimumOrdinal, m_iPayRangeMaximumOrdinal, m_iPayRangePeriodIDOrdinal;
			
			public PositionSelectOrdinals(IDataReader reader, int version)
			{
				// GetOrdinal throws IndexOutOfRangeException when a column is absent, so each of
				// these names must come back from spPositionSelect and spPositionList on every
				// server version.
				m_iCategoryIDOrdinal = reader.GetOrdinal("CategoryID");
				m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
				m_iPayGradeIDOrdinal = reader.GetOrdinal("PayGradeID");
				m_iFTEOrdinal = reader.GetOrdinal("FTE");
				m_iJobTitleOrdinal = reader.GetOrdinal("Job Title");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iOtherCompensationOrdinal = reader.GetOrdinal("Other Compensation");
				m_iActiveOrdinal = reader.GetOrdinal("Active");
				m_iWorkersCompCodeOrdinal = reader.GetOrdinal("Workers Comp Code");
				m_iJobDescriptionOrdinal = reader.GetOrdinal("Job Description");
				m_iFLSAExemptOrdinal = reader.GetOrdinal("FLSA Exempt");
				m_iPayGradeOrdinal = reader.GetOrdinal("Pay Grade");
				m_iStatusOrdinal = reader.GetOrdinal("Status");
				m_iCategoryOrdinal = reader.GetOrdinal("Category");
				m_iAnnualizedPayRangeOrdinal = reader.GetOrdinal("Annualized Pay Range");
				m_iPositionIDOrdinal = reader.GetOrdinal("PositionID");
				m_iPayRangeMinimumOrdinal = reader.GetOrdinal("Pay Range Minimum");
				m_iPayRangeMaximumOrdinal = reader.GetOrdinal("Pay Range Maximum");
				m_iPayRangePeriodIDOrdinal = reader.GetOrdinal("PayRangePeriodID");
				// Columns that appear from later server versions are looked up only once the
				// version reaches 67, 95 and 109 respectively; below that the -1 marker makes
				// FillObjectFromReader use a default.
				if (version >= 67)
				{
					m_iFLSAIDOrdinal = reader.GetOrdinal("FLSAID");
					m_iFLSAStatusOrdinal = reader.GetOrdinal("FLSA Status");
				}
				else
				{
					m_iFLSAIDOrdinal = -1;
					m_iFLSAStatusOrdinal = -1;
				}
				if (version >= 95)
					m_iSecondsPerWeekOrdinal = reader.GetOrdinal("Seconds per Week");
				if (version >= 109)
					m_iPositionNumberOrdinal = reader.GetOrdinal("Position Number");
			}

			public void FillObjectFromReader(PositionSelect position, IDataReader reader)
			{
				// Columns are read with typed getters, so a NULL in any of them other than the pay
				// range bounds raises an exception.
				position.CategoryID = reader.GetInt32(m_iCategoryIDOrdinal);
				position.StatusID = reader.GetInt32(m_iStatusIDOrdinal);
				position.PayGradeID = reader.GetInt32(m_iPayGradeIDOrdinal);
				position.FTE = reader.GetDecimal(m_iFTEOrdinal);
				position.JobTitle = reader.GetString(m_iJobTitleOrdinal);
				position.Note = reader.GetString(m_iNoteOrdinal);
				position.OtherCompensation = reader.GetString(m_iOtherCompensationOrdinal);
				position.Active = reader.GetBoolean(m_iActiveOrdinal);
				position.WorkersCompCode = reader.GetString(m_iWorkersCompCodeOrdinal);
				position.JobDescription = reader.GetString(m_iJobDescriptionOrdinal);
				position.FLSAExempt = reader.GetBoolean(m_iFLSAExemptOrdinal);
				position.PayGrade = reader.GetString(m_iPayGradeOrdinal);
				position.Status = reader.GetString(m_iStatusOrdinal);
				position.Category = reader.GetString(m_iCategoryOrdinal);
				position.AnnualizedPayRange = reader.GetString(m_iAnnualizedPayRangeOrdinal);
				position.PositionID = reader.GetInt32(m_iPositionIDOrdinal);
				// Whether a pay range exists is judged from the minimum column alone; when it is
				// NULL both bounds become 0, and when it is not the maximum is read as a non-null
				// decimal too.
				position.PayRange = !reader.IsDBNull(m_iPayRangeMinimumOrdinal);
				position.PayRangeMinimum = position.PayRange ? reader.GetDecimal(m_iPayRangeMinimumOrdinal) : 0M;
				position.PayRangeMaximum = position.PayRange ? reader.GetDecimal(m_iPayRangeMaximumOrdinal) : 0M;
				position.PayRangePeriodID = reader.GetInt32(m_iPayRangePeriodIDOrdinal);
				// Defaults for older servers: FLSAID 1, an empty FLSA status, 40*3600 = 144000
				// seconds for a 40-hour week, and an empty position number.
				if (m_iFLSAIDOrdinal >= 0)
					position.FLSAID = reader.GetInt32(m_iFLSAIDOrdinal);
				else
					position.FLSAID = 1;
				if (m_iFLSAStatusOrdinal >= 0)
					position.FLSAStatus = reader.GetString(m_iFLSAStatusOrdinal);
				else
					position.FLSAStatus = "";
				if (m_iSecondsPerWeekOrdinal >= 0)
					position.SecondsPerWeek = reader.GetInt32(m_iSecondsPerWeekOrdinal);
				else
					position.SecondsPerWeek = 40*3600;
				if (m_iPositionNumberOrdinal >= 0)
					position.PositionNumber = reader.GetString(m_iPositionNumberOrdinal);
				else
					position.PositionNumber = "";
			}
		}

		#endregion

		#region "GetHourlyPay()"

		public static decimal GetHourlyPay(SqlConnection openConnection, int positionID, int stepID)
		{
			SqlCommand command;
			SqlParameterCollection parameters;
			SqlParameter parameter;

			command = Data.CreateSqlCommand("spPositionGetPay", openConnection);
			parameters = command.Parameters;
			parameters.Add("@position_id", SqlDbType.Int).Value = positionID;
			parameters.Add("@step_id", SqlDbType.Int).Value = stepID;
			// @pay is an output parameter of SQL money type returned as decimal; the cast throws
			// if the procedure leaves it NULL.
			parameter = parameters.Add("@pay", SqlDbType.Money);
			parameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return((decimal)parameter.Value);
		}

		#endregion

		#region "Inactivate()"

		public static SqlConnectionIntDelegate GetInactivateDelegate(SqlConnection openConnection)
		{
			// Returns null on servers below version 146 so callers can tell inactivation is
			// unavailable; otherwise the delegate wraps Inactivate below.
			if (Company.GetServerVersion(openConnection) < 146)
				return(null);
			return(new SqlConnectionIntDelegate(Inactivate));
		}

		public static void Inactivate(SqlConnection openConnection, int positionID)
		{
			// The same version check makes a direct call on an older server a silent no-op.
			if (Company.GetServerVersion(openConnection) < 146)
				return;
			Data.ExecuteCommand(openConnection, "spPositionInactivate", "@position_id", positionID);
		}

		#endregion

		#region "ListAsItems()"

		public static PositionListItem[] ListAsItems(SqlConnection openConnection, TriState active)
		{
			int version;
			SqlCommand command;

			version = Company.GetServerVersion(openConnection);
			// Lists by the given active filter with no position ID.
			command = CreateListAsItemsCommand(openConnection, active, NullableInt.Null);
			return(MyListAsItems(version, command));
		}

		public static PositionListItem[] ListAsItems(SqlConnection openConnection, NullableInt positionID)
		{
			int version;
			SqlCommand command;

			version = Company.GetServerVersion(openConnection);
			// This overload always asks for active positions, narrowed by the given position ID.
			command = CreateListAsItemsCommand(openConnection, TriState.True, positionID);
			return(MyListAsItems(version, command));
		}

		private static SqlCommand CreateListAsItemsCommand(SqlConnection openConnection, TriState active, NullableInt positionID)
		{
			SqlCommand command;
			SqlParameterCollection parameters;

			command = Data.CreateSqlCommand("spPositionListAsItems", openConnection);
			parameters = command.Parameters;
			// Both parameters are always added, so the procedure receives a value for each even
			// when the caller wants no filter.
			parameters.Add("@active", SqlDbType.Bit).Value = active.Value;
			parameters.Add("@position_id", SqlDbType.Int).Value = positionID.Value;
			return(command);
		}

		private static PositionListItem[] MyListAsItems(int serverVersion, SqlCommand command)
		{
			ArrayList items;

			items = new ArrayList();
			using(IDataReader reader = command.ExecuteReader())
			{
				// Ordinals come from the reader's schema before the first Read, so they are looked
				// up once, even when no rows come back.
				PositionListItemOrdinals ordinals = new PositionListItemOrdinals(serverVersion, reader);
				while(reader.Read())
				{
					PositionListItem item = new PositionListItem();
					ordinals.FillObjectFromReader(item, reader);
					items.Add(item);
				}
			}
			// The ArrayList is copied into a typed array; an empty result gives a zero-length
			// array, never null.
			return((PositionListItem[])items.ToArray(typeof(PositionListItem)));
		}

		private class PositionListItemOrdinals : ListItemOrdinals
		{
			private int m_iPayGradeOrdinal, m_iFTEOrdinal, m_iPayTableIDOrdinal, m_iPayGradeIDOrdinal,
				m_iSecondsPerWeekOrdinal = -1;

			/// <summary>
			/// The base constructor is given the Job Title and PositionID column names; the extra
			/// columns are resolved here, with Seconds per Week only from server version 95.
			/// </summary>
			public PositionListItemOrdinals(int serverVersion, IDataReader reader)
				: base(reader, "Job Title", "PositionID")
			{
				m_iPayGradeOrdinal = reader.GetOrdinal("Pay Grade");
				m_iFTEOrdinal = reader.GetOrdinal("FTE");
				m_iPayGradeIDOrdinal = reader.GetOrdinal("PayGradeID");
				m_iPayTableIDOrdinal = reader.GetOrdinal("PayTableID");
				if (serverVersion >= 95)
					m_iSecondsPerWeekOrdinal = reader.GetOrdinal("Seconds per Week");
			}

			public void FillObjectFromReader(PositionListItem item, IDataReader reader)
			{
				// The base class fills its fields first, then the position columns; without a
				// Seconds per Week column the item gets 144000 seconds, a 40-hour week.
				base.FillObjectFromReader(item, reader);
				item.PayGrade = reader.GetString(m_iPayGradeOrdinal);
				item.FTE = reader.GetDecimal(m_iFTEOrdinal);
				item.PayGradeID = reader.GetInt32(m_iPayGradeIDOrdinal);
				item.PayTableID = reader.GetInt32(m_iPayTableIDOrdinal);
				if (m_iSecondsPerWeekOrdinal < 0)
					item.SecondsPerWeek = 40*3600;
				else
					item.SecondsPerWeek = reader.GetInt32(m_iSecondsPerWeekOrdinal);
			}
		}

		#endregion

		public static IDataReader ListFillingEmployeesAsReader(SqlConnection openConnection, int batchID)
		{
			// The reader is returned open and the caller must dispose it; while it stays open the
			// connection cannot run another command unless multiple active result sets are
			// enabled.
			return(Data.ExecuteCommandReturnReader(openConnection, "spPositionListFillingEmployees", "@batch_id", batchID));
		}

		#region "List()"

		public static IDataReader ListAsDataReader(SqlConnection openConnection, NullableInt statusID)
		{
			// Filters by status and sends true for @active, with no position ID.
			return(MyListAsDataReader(openConnection, statusID, true, NullableInt.Null));
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt statusID, object active, NullableInt positionID)
		{
			SqlCommand command;
			SqlParameterCollection parameters;

			command = Data.CreateSqlCommand("spPositionList", openConnection);
			parameters = command.Parameters;
			parameters.Add("@active", SqlDbType.Bit).Value = active;
			parameters.Add("@position_id", SqlDbType.Int).Value = positionID.Value;
			parameters.Add("@status_id", SqlDbType.Int).Value = statusID.Value;
			return(command.ExecuteReader());
		}

		public static PositionSelect[] List(SqlConnection openConnection)
		{
			// DBNull.Value is sent for @active here, unlike ListAsDataReader, which sends true.
			return(MyList(openConnection, DBNull.Value, NullableInt.Null));
		}

		public static PositionSelect[] List(SqlConnection openConnection, bool active)
		{
			return(MyList(openConnection, active, NullableInt.Null));
		}

		public static PositionSelect[] List(SqlConnection openConnection, NullableInt positionID)
		{
			return(MyList(openConnection, DBNull.Value, positionID));
		}

		public static PositionSelect[] List(SqlConnection openConnection, int positionID)
		{
			// Wraps the plain ID in NullableInt.Int so it takes the same path as the NullableInt
			// overload.
			return(MyList(openConnection, DBNull.Value, NullableInt.Int(positionID)));
		}

		private static PositionSelect[] MyList(SqlConnection openConnection, object active, NullableInt positionID)
		{
			int version;
			ArrayList items;

			version = Company.GetServerVersion(openConnection);
			items = new ArrayList();
			// No status filter is passed; rows are mapped with the same ordinal class as Select,
			// so each list entry carries every PositionSelect field.
			using(IDataReader reader = MyListAsDataReader(openConnection, NullableInt.Null, active, positionID))
			{
				PositionSelectOrdinals ordinals = new PositionSelectOrdinals(reader, version);
				while(reader.Read())
				{
					PositionSelect item = new PositionSelect();
					ordinals.FillObjectFromReader(item, reader);
					items.Add(item);
				}
			}
			return((PositionSelect[])items.ToArray(typeof(PositionSelect)));
		}

		#endregion


	}
}
