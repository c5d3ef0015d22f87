/*
 * Builds injury queries from filter fields, runs them through stored procedures, and turns the
 * result rows into InjurySelect objects or a DataTable. It also wraps the insert, update, delete
 * and lookup procedures for injury results, injury types and in/out status codes. InjuryFilter's
 * public fields are set first and are read by ListAsReader when List or ListAsTable runs. Both of
 * those consume the reader and close it, and only then read the @authorized output flag.
 * InjuryResults and InjuryTypes offer connection and transaction overloads that share one private
 * body per operation, and the InOutStatus classes pass themselves to InOutStatuses for saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Holds the criteria for one injury list query. Callers set the public fields, then call List
	/// or ListAsTable with an open connection. The same instance can be run again after its fields
	/// are changed.
	/// </summary>
	public class InjuryFilter
	{
        public InjuryFilterFlagEnum Flags;
        public NullableInt InjuryID = NullableInt.Null;
        public NullableInt BatchID = NullableInt.Null;
        /// <summary>
        /// The defaults are the smallest and largest DateTime values, so a filter that never sets
        /// them asks for the widest date-of-injury window.
        /// </summary>
        public DateTime DOIStart = DateTime.MinValue;
        public DateTime DOIStop = DateTime.MaxValue;

        private SqlParameter oAuthorizedParam;

		/// <summary>
		/// Reads every row of the injury list into InjurySelect objects and returns through
		/// authorized the flag the procedure set. When no row matches, the result is an empty array
		/// rather than null.
		/// </summary>
		public InjurySelect[] List(SqlConnection openConnection, out bool authorized)
		{
			ArrayList list = new ArrayList();
			
			// The using block disposes the reader before the output flag is read below. SQL Server
			// output parameters are filled in only after the reader has been closed, so this order
			// must stay.
			using (IDataReader reader = ListAsReader(openConnection, out oAuthorizedParam))
			{
				// Column positions are looked up once from the reader's schema before the first
				// Read, then reused for every row.
				InjurySelectOrdinals ordinals = new InjurySelectOrdinals(reader);
				while (reader.Read())
				{
					// A new object is made for each row, so no two elements of the returned array
					// share an instance.
					InjurySelect injury = new InjurySelect();
					ordinals.FillObjectFromReader(injury, reader);
					list.Add(injury);
				}
			}

			// The unboxing cast needs the procedure to have set @authorized; a DBNull value here
			// would make the cast throw InvalidCastException.
			authorized = (bool) oAuthorizedParam.Value;
			
			// ToArray with the element type turns the untyped ArrayList into a typed InjurySelect
			// array, which is what makes this cast valid.
			return (InjurySelect[]) list.ToArray(typeof(InjurySelect));
		}

        /// <summary>
        /// Builds the spEmployeeInjuryList command from the filter fields and returns its open
        /// reader. The caller owns the reader and must close it before reading
        /// authorizedParam.Value.
        /// </summary>
        private IDataReader ListAsReader(SqlConnection openConnection, out SqlParameter authorizedParam)
        {
            // The parameter names added below must match the ones spEmployeeInjuryList declares.
            SqlCommand cmd = Data.CreateSqlCommand("spEmployeeInjuryList", openConnection);
            SqlParameterCollection parameters = cmd.Parameters;
			
            parameters.Add("@injury_id", SqlDbType.Int).Value = InjuryID.Value;
            parameters.Add("@flags", SqlDbType.Int).Value = (int) Flags;
            parameters.Add("@batch_id", SqlDbType.Int).Value = BatchID.Value;
            // The procedure takes dates as ints, so both DateTime bounds are first converted by
            // NullableDate.ConvertDateTimeToDaysPast1900 and then sent as SqlDbType.Int.
            parameters.Add("@doi_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DOIStart);
            parameters.Add("@doi_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DOIStop);
            // Added after the inputs and marked as Output. It holds no value until the reader
            // returned by ExecuteReader has been closed.
            authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParam.Direction = ParameterDirection.Output;

            return cmd.ExecuteReader();
        }

        /// <summary>
        /// Runs the same query as List, but Data.ConvertDataReaderToDataTable copies the rows into
        /// a DataTable, so callers see the procedure's own columns instead of InjurySelect fields.
        /// The output parameter lives in a local variable rather than in oAuthorizedParam.
        /// </summary>
        public DataTable ListAsTable(SqlConnection openConnection, out bool authorized)
        {
            DataTable table;
            SqlParameter authorizedParam;
            using (IDataReader reader = ListAsReader(openConnection, out authorizedParam))
            {
                table = Data.ConvertDataReaderToDataTable(reader);
            }
            // Read after the using block for the same reason as in List: the output value arrives
            // only once the reader is closed.
            authorized = (bool) authorizedParam.Value;

            return table;
        }

		/// <summary>
		/// Caches the position of each column that FillObjectFromReader reads, so one name lookup
		/// per column serves every row of the result set. Each instance is tied to the column
		/// layout of the reader it was built from.
		/// </summary>
		private class InjurySelectOrdinals
		{
            private int m_iInjuryIDOrdinal;
            private int m_iTTDDollarsPerWeekOrdinal;
            private int m_iTargetModifiedDutyRTWOrdinal;
            private int m_iModifiedDutyRTWOrdinal;
            private int m_iTargetFullDutyRTWOrdinal;
            private int m_iFullDutyRTWOrdinal;
            private int m_iHealthCareProviderOrdinal;
            private int m_iDODOrdinal;
            private int m_iPlaceOfInjuryOrdinal;
            private int m_iHarmfulObjectOrdinal;
            private int m_iDescriptionOfInjuryOrdinal;
            private int m_iPreinjuryActivityOrdinal;
            private int m_iPlaceOfInjuryNarrativeOrdinal;
            private int m_iHarmfulObjectNarrativeOrdinal;
            private int m_iDescriptionOfInjuryNarrativeOrdinal;
            private int m_iPreinjuryActivityNarrativeOrdinal;
            private int m_iEmployeeBeganWorkOrdinal;
            private int m_iDOIOrdinal;
            private int m_iFlagsOrdinal;
            private int m_iResultIDOrdinal;
            private int m_iTypeIDOrdinal;
            private int m_iInjuredEmployeeIDOrdinal;
            private int m_iMedicalFacilityIDOrdinal;
            private int m_iCreatorPositionIDOrdinal;
            private int m_iPositionIDOrdinal;
            private int m_iLastUpdatedByOrdinal;
            private int m_iLastUpdatedOrdinal;
            private int m_iCreatedOrdinal;
            private int m_iCreatorEmployeeIDOrdinal;
            private int m_iPositionOrdinal;
            private int m_iManagerOrdinal;
            private int m_iManagerIDOrdinal;
            private int m_iLocationOrdinal;
            private int m_iLocationIDOrdinal;
            private int m_iShiftIDOrdinal;
            private int m_iShiftOrdinal;
            private int m_iDepartmentOrdinal;
            private int m_iDepartmentIDOrdinal;
            private int m_iDivisionOrdinal;
            private int m_iDivisionIDOrdinal;
            private int m_iCreatorPositionOrdinal;
            private int m_iInjuredEmployeeOrdinal;
            private int m_iTypeOrdinal;
            private int m_iResultOrdinal;
            private int m_iMedicalFacilityAddressOrdinal;
            private int m_iMedicalFacilityAddress2Ordinal;
            private int m_iMedicalFacilityCityOrdinal;
            private int m_iMedicalFacilityStateOrdinal;
            private int m_iMedicalFacilityZIPOrdinal;
            private int m_iInjuredEmployeeAddressOrdinal;
            private int m_iInjuredEmployeeAddress2Ordinal;
            private int m_iInjuredEmployeeAddressCityOrdinal;
            private int m_iInjuredEmployeeAddressStateOrdinal;
            private int m_iInjuredEmployeeAddressZIPOrdinal;
            private int m_iCreatorInitialsOrdinal;
            private int m_iDaysOffWorkOrdinal;
            private int m_iDaysModifiedDutyOrdinal;
            private int m_iCompletedOrdinal;
            private int m_iTTDPerWeekOrdinal;
            private int m_iCreatorExtendedWorkPhoneOrdinal;
            private int m_iSeniorityBeginsOrdinal;
            private int m_iMedicalFacilityHoursOrdinal;
            private int m_iMedicalFacilityPhoneOrdinal;

			/// <summary>
			/// GetOrdinal throws IndexOutOfRangeException when a name is absent. Renaming or
			/// dropping any of these columns in the procedure therefore makes construction fail
			/// before any row is read. The names must match the result set exactly, spaces
			/// included.
			/// </summary>
			public InjurySelectOrdinals(IDataReader reader)
			{
                m_iCompletedOrdinal = reader.GetOrdinal("Completed");
                m_iInjuryIDOrdinal = reader.GetOrdinal("InjuryID");
                // This field and m_iTTDPerWeekOrdinal below both look up "TTD per Week", so they
                // hold the same position.
                m_iTTDDollarsPerWeekOrdinal = reader.GetOrdinal("TTD per Week");
                m_iTargetModifiedDutyRTWOrdinal = reader.GetOrdinal("Target Modified Duty RTW");
                m_iModifiedDutyRTWOrdinal = reader.GetOrdinal("Modified Duty RTW");
                m_iTargetFullDutyRTWOrdinal = reader.GetOrdinal("Target Full Duty RTW");
                m_iFullDutyRTWOrdinal = reader.GetOrdinal("Full Duty RTW");
                m_iHealthCareProviderOrdinal = reader.GetOrdinal("HealthCareProvider");
                m_iDODOrdinal = reader.GetOrdinal("DOD");
                m_iPlaceOfInjuryOrdinal = reader.GetOrdinal("Place Of Injury");
                m_iHarmfulObjectOrdinal = reader.GetOrdinal("Harmful Object");
                m_iDescriptionOfInjuryOrdinal = reader.GetOrdinal("Description Of Injury");
                m_iPreinjuryActivityOrdinal = reader.GetOrdinal("Preinjury Activity");
                m_iPlaceOfInjuryNarrativeOrdinal = reader.GetOrdinal("Place Of Injury Narrative");
                m_iHarmfulObjectNarrativeOrdinal = reader.GetOrdinal("Harmful Object Narrative");
                m_iDescriptionOfInjuryNarrativeOrdinal = reader.GetOrdinal("Description Of Injury Narrative");
                m_iPreinjuryActivityNarrativeOrdinal = reader.GetOrdinal("Preinjury Activity Narrative");
                m_iEmployeeBeganWorkOrdinal = reader.GetOrdinal("Employee Began Work");
                m_iDOIOrdinal = reader.GetOrdinal("DOI");
                m_iFlagsOrdinal = reader.GetOrdinal("Flags");
                m_iResultIDOrdinal = reader.GetOrdinal("ResultID");
                m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
                m_iInjuredEmployeeIDOrdinal = reader.GetOrdinal("InjuredEmployeeID");
                m_iMedicalFacilityIDOrdinal = reader.GetOrdinal("MedicalFacilityID");
                m_iCreatorPositionIDOrdinal = reader.GetOrdinal("CreatorPositionID");
                m_iPositionIDOrdinal = reader.GetOrdinal("PositionID");
                m_iLastUpdatedByOrdinal = reader.GetOrdinal("LastUpdatedBy");
                m_iLastUpdatedOrdinal = reader.GetOrdinal("Last Updated");
                m_iCreatedOrdinal = reader.GetOrdinal("Created");
                m_iCreatorEmployeeIDOrdinal = reader.GetOrdinal("CreatorEmployeeID");
                m_iPositionOrdinal = reader.GetOrdinal("Job Title");
                m_iCreatorPositionOrdinal = reader.GetOrdinal("Creator Job Title");
                m_iInjuredEmployeeOrdinal = reader.GetOrdinal("Injured Employee");
                m_iTypeOrdinal = reader.GetOrdinal("Type");
                m_iResultOrdinal = reader.GetOrdinal("Result");
                m_iMedicalFacilityAddressOrdinal = reader.GetOrdinal("MedicalFacilityAddress");
                m_iMedicalFacilityAddress2Ordinal = reader.GetOrdinal("MedicalFacilityAddress2");
                m_iMedicalFacilityCityOrdinal = reader.GetOrdinal("MedicalFacilityCity");
                m_iMedicalFacilityStateOrdinal = reader.GetOrdinal("MedicalFacilityState");
                m_iMedicalFacilityZIPOrdinal = reader.GetOrdinal("MedicalFacilityZIP");
                m_iMedicalFacilityHoursOrdinal = reader.GetOrdinal("MedicalFacilityHours");
                m_iMedicalFacilityPhoneOrdinal = reader.GetOrdinal("MedicalFacilityPhone");
                m_iInjuredEmployeeAddressOrdinal = reader.GetOrdinal("InjuredEmployeeAddress");
                m_iInjuredEmployeeAddress2Ordinal = reader.GetOrdinal("InjuredEmployeeAddress2");
                m_iInjuredEmployeeAddressCityOrdinal = reader.GetOrdinal("InjuredEmployeeAddressCity");
                m_iInjuredEmployeeAddressStateOrdinal = reader.GetOrdinal("InjuredEmployeeAddressState");
                m_iInjuredEmployeeAddressZIPOrdinal = reader.GetOrdinal("InjuredEmployeeAddressZIP");
                m_iCreatorInitialsOrdinal = reader.GetOrdinal("Creator Initials");
                m_iDaysOffWorkOrdinal = reader.GetOrdinal("Days Off Work");
                m_iDaysModifiedDutyOrdinal = reader.GetOrdinal("Days Modified Duty");
                m_iTTDPerWeekOrdinal = reader.GetOrdinal("TTD per Week");
                m_iCreatorExtendedWorkPhoneOrdinal = reader.GetOrdinal("Creator Extended Work Phone");
                m_iSeniorityBeginsOrdinal = reader.GetOrdinal("Seniority Begins");
                m_iDepartmentOrdinal = reader.GetOrdinal("Department");
                m_iDepartmentIDOrdinal = reader.GetOrdinal("DepartmentID");
                m_iDivisionOrdinal = reader.GetOrdinal("Division");
                m_iDivisionIDOrdinal = reader.GetOrdinal("DivisionID");
                m_iShiftOrdinal = reader.GetOrdinal("Shift");
                m_iShiftIDOrdinal = reader.GetOrdinal("ShiftID");
                m_iManagerOrdinal = reader.GetOrdinal("Manager");
                m_iManagerIDOrdinal = reader.GetOrdinal("ManagerID");
                m_iLocationOrdinal = reader.GetOrdinal("Location");
                m_iLocationIDOrdinal = reader.GetOrdinal("LocationID");
			}

            /// <summary>
            /// Copies one row into injury using the cached positions, and must be called after a
            /// successful Read on the same reader that built this instance. GetString, GetInt32,
            /// GetDecimal and GetDateTime throw on a DBNull value, so the columns read with them
            /// must never be null. The other columns are read through NullableDate.Read and
            /// NullableInt.Reader.
            /// </summary>
            public void FillObjectFromReader(InjurySelect injury, IDataReader reader)
            {
                injury.InjuryID = reader.GetInt32(m_iInjuryIDOrdinal);
                injury.TTDPerWeek = reader.GetDecimal(m_iTTDDollarsPerWeekOrdinal);
                injury.TargetModifiedDutyRTW = NullableDate.Read(reader, m_iTargetModifiedDutyRTWOrdinal);
                injury.ModifiedDutyRTW = NullableDate.Read(reader, m_iModifiedDutyRTWOrdinal);
                injury.TargetFullDutyRTW = NullableDate.Read(reader, m_iTargetFullDutyRTWOrdinal);
                injury.FullDutyRTW = NullableDate.Read(reader, m_iFullDutyRTWOrdinal);
                injury.HealthCareProvider = reader.GetString(m_iHealthCareProviderOrdinal);
                injury.DOD = NullableDate.Read(reader, m_iDODOrdinal);
                injury.PlaceOfInjury = reader.GetString(m_iPlaceOfInjuryOrdinal);
                injury.HarmfulObject = reader.GetString(m_iHarmfulObjectOrdinal);
                injury.DescriptionOfInjury = reader.GetString(m_iDescriptionOfInjuryOrdinal);
                injury.PreinjuryActivity = reader.GetString(m_iPreinjuryActivityOrdinal);
                injury.PlaceOfInjuryNarrative = reader.GetString(m_iPlaceOfInjuryNarrativeOrdinal);
                injury.HarmfulObjectNarrative = reader.GetString(m_iHarmfulObjectNarrativeOrdinal);
                injury.DescriptionOfInjuryNarrative = reader.GetString(m_iDescriptionOfInjuryNarrativeOrdinal);
                injury.PreinjuryActivityNarrative = reader.GetString(m_iPreinjuryActivityNarrativeOrdinal);
                injury.EmployeeBeganWork = NullableDate.Read(reader, m_iEmployeeBeganWorkOrdinal);
                injury.DOI = reader.GetDateTime(m_iDOIOrdinal);
                // The stored int is cast straight to InjuryFlagEnum, so bit values the enum does
                // not name pass through without error.
                injury.Flags = (InjuryFlagEnum) reader.GetInt32(m_iFlagsOrdinal);
                injury.ResultID = NullableInt.Reader(reader, m_iResultIDOrdinal);
                injury.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
                injury.InjuredEmployeeID = reader.GetInt32(m_iInjuredEmployeeIDOrdinal);
                injury.MedicalFacilityID = NullableInt.Reader(reader, m_iMedicalFacilityIDOrdinal);
                injury.CreatorPositionID = NullableInt.Reader(reader, m_iCreatorPositionIDOrdinal);
                injury.PositionID = NullableInt.Reader(reader, m_iPositionIDOrdinal);
                injury.LastUpdatedBy = reader.GetString(m_iLastUpdatedByOrdinal);
                injury.LastUpdated = reader.GetDateTime(m_iLastUpdatedOrdinal);
                injury.Created = reader.GetDateTime(m_iCreatedOrdinal);
                injury.CreatorEmployeeID = reader.GetInt32(m_iCreatorEmployeeIDOrdinal);
                injury.Position = reader.GetString(m_iPositionOrdinal);
                injury.Shift = reader.GetString(m_iShiftOrdinal);
                injury.ShiftID = NullableInt.Reader(reader, m_iShiftIDOrdinal);
                injury.Manager = reader.GetString(m_iManagerOrdinal);
                injury.ManagerID = NullableInt.Reader(reader, m_iManagerIDOrdinal);
                injury.Division = reader.GetString(m_iDivisionOrdinal);
                injury.DivisionID = NullableInt.Reader(reader, m_iDivisionIDOrdinal);
                injury.Location = reader.GetString(m_iLocationOrdinal);
                injury.LocationID = NullableInt.Reader(reader, m_iLocationIDOrdinal);
                injury.Department = reader.GetString(m_iDepartmentOrdinal);
                injury.DepartmentID = NullableInt.Reader(reader, m_iDepartmentIDOrdinal);
                injury.CreatorPosition = reader.GetString(m_iCreatorPositionOrdinal);
                injury.InjuredEmployee = reader.GetString(m_iInjuredEmployeeOrdinal);
                injury.Type = reader.GetString(m_iTypeOrdinal);
                injury.Result = reader.GetString(m_iResultOrdinal);
                injury.MedicalFacilityAddress = reader.GetString(m_iMedicalFacilityAddressOrdinal);
                injury.MedicalFacilityAddress2 = reader.GetString(m_iMedicalFacilityAddress2Ordinal);
                injury.MedicalFacilityCity = reader.GetString(m_iMedicalFacilityCityOrdinal);
                injury.MedicalFacilityState = reader.GetString(m_iMedicalFacilityStateOrdinal);
                injury.MedicalFacilityZIP = reader.GetString(m_iMedicalFacilityZIPOrdinal);
                injury.InjuredEmployeeAddress = reader.GetString(m_iInjuredEmployeeAddressOrdinal);
                injury.InjuredEmployeeAddress2 = reader.GetString(m_iInjuredEmployeeAddress2Ordinal);
                injury.InjuredEmployeeAddressCity = reader.GetString(m_iInjuredEmployeeAddressCityOrdinal);
                injury.InjuredEmployeeAddressState = reader.GetString(m_iInjuredEmployeeAddressStateOrdinal);
                injury.InjuredEmployeeAddressZIP = reader.GetString(m_iInjuredEmployeeAddressZIPOrdinal);
                injury.CreatorInitials = reader.GetString(m_iCreatorInitialsOrdinal);
                injury.DaysOffWork = reader.GetInt32(m_iDaysOffWorkOrdinal);
                injury.DaysModifiedDuty = reader.GetInt32(m_iDaysModifiedDutyOrdinal);
                injury.Completed = reader.GetDateTime(m_iCompletedOrdinal);
                // Assigns TTDPerWeek a second time from the same column as the first assignment,
                // so the value is unchanged.
                injury.TTDPerWeek = reader.GetDecimal(m_iTTDPerWeekOrdinal);
                injury.CreatorExtendedWorkPhone = reader.GetString(m_iCreatorExtendedWorkPhoneOrdinal);
                injury.SeniorityBegins = reader.GetDateTime(m_iSeniorityBeginsOrdinal);
                injury.MedicalFacilityHours = reader.GetString(m_iMedicalFacilityHoursOrdinal);
                injury.MedicalFacilityPhone = reader.GetString(m_iMedicalFacilityPhoneOrdinal);
            }
		}
	}

	/// <summary>
	/// Wraps the injury result stored procedures. Each operation has a SqlConnection overload and a
	/// SqlTransaction overload that differ only in how Data.CreateSqlCommand binds the command.
	/// Both overloads hand off to one private method, which adds the parameters and runs the
	/// command.
	/// </summary>
	public class InjuryResults
	{
		public static int Insert(SqlConnection connection, string result, int oshaResult)
		{
			return MyInsert(Data.CreateSqlCommand("spInjuryResultInsert", connection), result, oshaResult);
		}
		public static int Insert(SqlTransaction transaction, string result, int oshaResult)
		{
			return MyInsert(Data.CreateSqlCommand("spInjuryResultInsert", transaction), result, oshaResult);
		}

		private static int MyInsert(SqlCommand command, string result, int oshaResult)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@result", SqlDbType.NVarChar, 50).Value = result;
			parameters.Add("@osha_result_id", SqlDbType.Int).Value = oshaResult;
			SqlParameter outparam = parameters.Add("@result_id", SqlDbType.Int);
			outparam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
            return (int)outparam.Value;
		}

		public static void Update(SqlConnection connection, string result, int oshaResult, int resultID)
		{
			MyUpdate(Data.CreateSqlCommand("spInjuryResultUpdate", connection), result, oshaResult, resultID);
		}

		public static void Update(SqlTransaction transaction, string result, int oshaResult, int resultID)
		{
			MyUpdate(Data.CreateSqlCommand("spInjuryResultUpdate", transaction), result, oshaResult, resultID);
		}

		private static void MyUpdate(SqlCommand command, string result, int oshaResult, int resultID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@result", SqlDbType.NVarChar, 50).Value = result;
			parameters.Add("@osha_result_id", SqlDbType.Int).Value = oshaResult;
			parameters.Add("@result_id", SqlDbType.Int).Value = resultID;

			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection connection, int resultID)
		{
			Data.ExecuteCommand(connection, "spInjuryResultDelete","@result_id", resultID);
		}

		/// <summary>
		/// Unlike InjuryTypes.Select, there is no single-row procedure here: MySelect fetches the
		/// whole list and searches it in memory.
		/// </summary>
		public static IntListItem Select(SqlConnection connection, int resultID)
		{
			return MySelect(Data.CreateSqlCommand("spInjuryResultList", connection), resultID);
		}

		public static IntListItem Select(SqlTransaction transaction, int resultID)
		{
			return MySelect(Data.CreateSqlCommand("spInjuryResultList", transaction), resultID);
		}

		/// <summary>
		/// Runs the list procedure and returns the item whose key is resultID, or null when there is none.
		/// </summary>
		private static IntListItem MySelect(SqlCommand command, int resultID)
		{
			// Builds the items from the Result, ResultID and OSHAResultID columns of the list
			// procedure that the command runs.
			IntListItem[] results = IntListItems.List(command, "Result", "ResultID", "OSHAResultID");
			// Scans the list in order and returns the first item whose key equals resultID. For
			// resultID 7 in a list keyed 3, 7, 9, the loop stops at the second item; with
			// duplicate keys, later matches are never seen.
			foreach (IntListItem item in results)
			{
				if (((IListItem) item).Key == resultID)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Returns every result item through spInjuryResultList, reading the same three columns as
		/// MySelect.
		/// </summary>
		public static IntListItem[] List(SqlConnection openConnection)
		{
			return IntListItems.List(openConnection, "Result", "ResultID", "OSHAResultID", "spInjuryResultList");
		}
	}

	public class InjuryTypes
	{
		public static int Insert(SqlConnection connection, string type, int oshaType)
		{
			return MyInsert(Data.CreateSqlCommand("spInjuryTypeInsert", connection), type, oshaType);
		}
		public static int Insert(SqlTransaction transaction, string type, int oshaType)
		{
			return MyInsert(Data.CreateSqlCommand("spInjuryTypeInsert", transaction), type, oshaType);
		}

		private static int MyInsert(SqlCommand command, string type, int oshaType)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@type", SqlDbType.NVarChar, 50).Value = type;
			parameters.Add("@osha_type_id", SqlDbType.Int).Value = oshaType;
			SqlParameter outparam = parameters.Add("@type_id", SqlDbType.Int);
			outparam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
            return (int)outparam.Value;
		}

		public static void Update(SqlConnection connection, string type, int oshaType, int typeID)
		{
			MyUpdate(Data.CreateSqlCommand("spInjuryTypeUpdate", connection), type, oshaType, typeID);
		}

		public static void Update(SqlTransaction transaction, string type, int oshaType, int typeID)
		{
			MyUpdate(Data.CreateSqlCommand("spInjuryTypeUpdate", transaction), type, oshaType, typeID);
		}

		private static void MyUpdate(SqlCommand command, string type, int oshaType, int typeID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@type", SqlDbType.NVarChar, 50).Value = type;
			parameters.Add("@osha_type_id", SqlDbType.Int).Value = oshaType;
			parameters.Add("@type_id", SqlDbType.Int).Value = typeID;

			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection connection, int typeID)
		{
			Data.ExecuteCommand(connection, "spInjuryTypeDelete","@type_id", typeID);
		}

		public static IntListItem Select(SqlConnection connection, int typeID)
		{
			return IntListItems.Select(connection, "Type", "TypeID", "OSHATypeID", "spInjuryTypeSelect", "@type_id", typeID);
		}

		public static IntListItem Select(SqlTransaction transaction, int typeID)
		{
			return IntListItems.Select(transaction, "Type", "TypeID", "OSHATypeID", "spInjuryTypeSelect", "@type_id", typeID);
		}

		/// <summary>
		/// Returns every type item from spInjuryTypeList, built from the Type, TypeID and
		/// OSHATypeID columns.
		/// </summary>
		public static IntListItem[] List(SqlConnection openConnection)
		{
			return IntListItems.List(openConnection, "Type", "TypeID", "OSHATypeID", "spInjuryTypeList");
		}
	}

    /// <summary>
    /// Stores information about one status code.
    /// </summary>
    public class InOutStatus
    {
        /// <summary>
        /// The status text. ToString returns it, and InOutStatusX exposes it as IListItem.Text.
        /// </summary>
        public string Status;
        public bool In;
        public int Color;

        internal void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@status", SqlDbType.NVarChar, 50).Value = Status;
            parameters.Add("@in", SqlDbType.Bit).Value = In;
            parameters.Add("@color", SqlDbType.Int).Value = Color;
        }

        public override string ToString()
        {
            return Status;
        }

        /// <summary>
        /// Saves this status over the row identified by statusID through InOutStatuses. The id
        /// comes from the caller because this base class holds none.
        /// </summary>
        public void Update(SqlConnection openConnection, int statusID)
        {
            InOutStatuses.Update(openConnection, this, statusID);
        }

        public void Update(SqlTransaction transaction, int statusID)
        {
            InOutStatuses.Update(transaction, this, statusID);
        }

        /// <summary>
        /// Adds this status as a new row through InOutStatuses and returns the int that call gives
        /// back.
        /// </summary>
        public int Insert(SqlConnection openConnection)
        {
            return InOutStatuses.Insert(openConnection, this);
        }

        public int Insert(SqlTransaction transaction)
        {
            return InOutStatuses.Insert(transaction, this);
        }
    }

    /// <summary>
    /// Stores information about one status code with its ID.
    /// </summary>
    public class InOutStatusX : InOutStatus, IListItem
    {
        /// <summary>
        /// The row key. IListItem.Key returns it, and the Update overloads without an id argument
        /// pass it on, so it must be set before they are called.
        /// </summary>
        public int StatusID;

        /// <summary>
        /// These are explicit interface members, so Key and Text can only be reached through an
        /// IListItem reference.
        /// </summary>
        int IListItem.Key
        {
            get { return StatusID; }
        }

        string IListItem.Text
        {
            get { return Status; }
            // Setting Text writes Status, so an edit made through the list interface also changes
            // ToString and the @status value that FillParameters sends.
            set { Status = value; }
        }

        /// <summary>
        /// Adds Update overloads without the id argument that pass StatusID on, so callers holding
        /// an InOutStatusX need not repeat the id.
        /// </summary>
        public void Update(SqlConnection openConnection)
        {
            InOutStatuses.Update(openConnection, this, StatusID);
        }

        public void Update(SqlTransaction transaction)
        {
            InOutStatuses.Update(transaction, this, StatusID);
        }
    }

    public class InOutStatusSelect : InOutStatusX
    {
        public int Order;
    }
}
