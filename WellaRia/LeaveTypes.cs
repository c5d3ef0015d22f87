/*
 * Static data-access helpers for leave types; most methods wrap one stored procedure and run over
 * an open SqlConnection or, in several overloads, a SqlTransaction. Reads go through two private
 * helpers: myList turns every row of a result set into a LeaveTypeSelect, and MySelect turns only
 * the first row into one or returns null. Many methods first ask Company.GetServerVersion and,
 * based on the number it returns, add or omit parameters or take a different path. This lets the
 * same code work with older and newer database schemas. Writes go through Data.ExecuteCommand or
 * through commands built by Data.CreateSqlCommand with explicitly typed parameters.
 */
namespace WellaRia
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using WelleFen;

	public class LeaveTypes
	{
        //  -------- LIST

		public static LeaveTypeSelect[] List(SqlConnection openConnection)
		{
			// The no-argument form forwards a default TriState and List(bool) wraps its bool; both
			// end in the TriState overload, which alone builds the command.
			return List(openConnection, new TriState());
		}

		public static LeaveTypeSelect[] List(SqlConnection openConnection, bool advanced)
		{
			return List(openConnection, new TriState (advanced));
		}

		public static LeaveTypeSelect[] List(SqlConnection openConnection, TriState advanced)
		{
			SqlCommand command = Data.CreateSqlCommand("spLeaveTypeList", openConnection);
			command.Parameters.Add("@advanced", SqlDbType.Bit).Value = advanced.Value;
            // The server version is passed on so that myList can build ordinals that match the
            // columns this version returns.
            return myList(command, Company.GetServerVersion(openConnection));
        }

        public static LeaveTypeSelect[] ListComp(SqlConnection openConnection)
        {
			SqlCommand command = Data.CreateSqlCommand("spLeaveTypeListComp", openConnection);
            return myList(command, Company.GetServerVersion(openConnection));
        }

        public static LeaveTypeSelect[] ListAccrued(SqlConnection openConnection,
            NullableInt employeeID)
        {
            int v = Company.GetServerVersion(openConnection);
            SqlCommand command = Data.CreateSqlCommand("spLeaveTypeListAccrued", openConnection);
            // employeeID is sent only to servers at version 54 or above. Example: at version 53
            // the procedure runs without @employee_id and employeeID is ignored.
            if (v >= 54)
            {
                command.Parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID.Value;
            }
            return myList(command, Company.GetServerVersion(openConnection));
        }

        /// <summary>
        /// Builds the ordinals once from the reader's schema before the first Read and reuses them
        /// for every row. An empty result set gives an empty array, not null, and the using block
        /// disposes the reader whether the loop ends or throws.
        /// </summary>
        private static LeaveTypeSelect[] myList(SqlCommand command, int v)
        {
			ArrayList list = new ArrayList();
			using(IDataReader reader = command.ExecuteReader())
			{
				LeaveTypeSelectOrdinals ord = new LeaveTypeSelectOrdinals(reader, v);
				while (reader.Read())
				{
					LeaveTypeSelect item = new LeaveTypeSelect();
					ord.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			// ArrayList.ToArray with an element type yields a typed array that can be cast to
			// LeaveTypeSelect[].
			return (LeaveTypeSelect[])list.ToArray(typeof(LeaveTypeSelect));
        }

        //  -------- MERGE

        public static void Merge(SqlTransaction transaction, int sourceID, int targetID)
        {
            // Both Merge overloads send the same two parameters; the transaction form lets the
            // merge commit or roll back together with the caller's other work.
            Data.ExecuteCommand(transaction, "spLeaveTypeMerge",
                "@source_id", sourceID, "@target_id", targetID);
        }

        public static void Merge(SqlConnection openConnection, int sourceID, int targetID)
        {
            Data.ExecuteCommand(openConnection, "spLeaveTypeMerge",
                "@source_id", sourceID, "@target_id", targetID);
        }

        //  -------- SELECT

        public static LeaveTypeSelect Select(SqlConnection openConnection, int typeID)
		{
            // Select, SelectPrimary and SelectPrimaryComp differ only in the procedure and its
            // arguments. Each hands its reader to MySelect, which closes it, and the using block
            // then disposes it.
            int v = Company.GetServerVersion(openConnection);
            using(IDataReader reader = 
                Data.ExecuteCommandReturnReader(openConnection, "spLeaveTypeSelect",
                    "@type_id", typeID))
            {
                return MySelect(reader, v);
            }
		}

        public static LeaveTypeSelect SelectPrimary(SqlConnection openConnection)
        {
            int v = Company.GetServerVersion(openConnection);
			using(IDataReader reader = 
				Data.ExecuteCommandReturnReader(openConnection, "spLeaveTypeSelectPrimary"))
            {
                return MySelect(reader, v);
            }
        }

        public static LeaveTypeSelect SelectPrimaryComp(SqlConnection openConnection)
        {
            int v = Company.GetServerVersion(openConnection);
			using(IDataReader reader = 
				Data.ExecuteCommandReturnReader(openConnection, "spLeaveTypeSelectPrimaryComp"))
            {
                return MySelect(reader, v);
            }
        }

		/// <summary>
		/// Only the first row is read; further rows are ignored, and null means the procedure
		/// returned no rows. Ordinals are built inside the Read branch, so an empty result never
		/// looks up column names, and the finally block closes the reader on every path, including
		/// a fill that throws.
		/// </summary>
		private static LeaveTypeSelect MySelect(IDataReader reader, int v)
        {
	        try
	        {
		        if (reader.Read())
		        {
                    LeaveTypeSelectOrdinals ord = new LeaveTypeSelectOrdinals(reader, v);
                    LeaveTypeSelect item = new LeaveTypeSelect();
			        ord.FillObjectFromReader(item, reader);
			        return item;
		        }
                else
			        return null;
	        }
	        finally
	        {
		        reader.Close();
            }
        }

        //  --------	LIST AFFECTED EMPLOYEES

        public static IListItem[] ListAffectedEmployees(SqlTransaction transaction, 
			int typeID)
		{
            int v = Company.GetServerVersion(transaction);
			// Example: a server at version 40 gets Employees.List with TriState.Null, which does
			// not use typeID; version 41 and later pass typeID to spLeaveTypeListAffected.
			if (v <= 40)
                return Employees.List(transaction, TriState.Null);
            else
			    return ListItems.List(transaction, "List As", "PersonID",
				    "spLeaveTypeListAffected", "@type_id", typeID);
		}

        //  -------- IS ADVANCED

        public static bool IsTypeAdvanced(SqlConnection openConnection, int typeID)
        {
            // The answer comes back through the @advanced name passed last.
            return Data.ExecuteCommandReturnBool(openConnection, "spLeaveTypeIsAdvanced",
                "@type_id", typeID, "@advanced");
        }

        //  --------    VALIDATE     --------

        public static ListItem ValidateTypeID(SqlConnection openConnection, int typeID)
        {
            // @type_id is InputOutput, so the returned ListItem carries the ID that the procedure
            // writes back, which need not equal the typeID passed in.
            SqlCommand command = Data.CreateSqlCommand("spLeaveTypeValidate", openConnection);
            SqlParameterCollection p = command.Parameters;
            SqlParameter typeIDParameter = p.Add("@type_id", SqlDbType.Int);
            typeIDParameter.Direction = ParameterDirection.InputOutput;
            typeIDParameter.Value = typeID;
            SqlParameter typeParameter = p.Add("@type", SqlDbType.VarChar, 50);
            typeParameter.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
			// If either output comes back as DBNull, the direct casts throw InvalidCastException.
			string type = (string)typeParameter.Value;
			int iTypeID = (int)typeIDParameter.Value;
            return new ListItem(type, iTypeID);
        }

        //  --------	INSERT

        public static void InsertStateFML(SqlTransaction transaction,
            int stateID)
        {
            // Both overloads build the same command and differ only in whether it is bound to a
            // transaction or a connection; MyInsertStateFML then adds @state_id and executes it.
            MyInsertStateFML(
                Data.CreateSqlCommand("spLeaveTypeAddStateFML", transaction), stateID);
        }

        public static void InsertStateFML(SqlConnection openConnection, int stateID)
        {
            MyInsertStateFML(
                Data.CreateSqlCommand("spLeaveTypeAddStateFML", openConnection), stateID);
        }

        public static void MyInsertStateFML(SqlCommand command, int stateID)
        {
            command.Parameters.Add("@state_id", SqlDbType.Int).Value = stateID;
			command.ExecuteNonQuery();
        }

		public static int Insert(SqlConnection openConnection, string type,
			string abbreviation, LeaveTypeFlagEnum flags,
			NullableInt initialPeriodID, NullableInt initialSeconds)
		{
            int v = Company.GetServerVersion(openConnection);
            // The version is read through the same connection or transaction that the insert uses,
            // and it decides which optional parameters MyInsert adds.
            return MyInsert(
                Data.CreateSqlCommand("spLeaveTypeInsert", openConnection),
                type, abbreviation, flags, initialPeriodID, initialSeconds, v);
		}

        public static int Insert(SqlTransaction transaction, string type,
            string abbreviation, LeaveTypeFlagEnum flags,
            NullableInt initialPeriodID, NullableInt initialSeconds)
		{
            int v = Company.GetServerVersion(transaction);
            return MyInsert(
                Data.CreateSqlCommand("spLeaveTypeInsert", transaction),
                    type, abbreviation, flags, initialPeriodID, initialSeconds, v);
		}

        private static int MyInsert(SqlCommand command, string type,
			string abbreviation, LeaveTypeFlagEnum flags,
			NullableInt initialPeriodID, NullableInt initialSeconds, int serverVersion)
        {
            SqlParameterCollection p = command.Parameters;
            p.Add("@abbreviation", SqlDbType.VarChar, 4).Value = abbreviation;
            p.Add("@type", SqlDbType.VarChar, 50).Value = type;
            // Each flag is tested with a bitwise AND, so any combination of LeaveTypeFlagEnum
            // values can be passed, and the resulting bool is sent even into the Int parameters.
            // Example: Paid|Bank sends @paid true, @advanced false and @ot_eligible false, plus
            // @bank true on servers at version 41 or above.
            p.Add("@paid", SqlDbType.Int).Value = 
                ((flags & LeaveTypeFlagEnum.Paid) > 0);
            p.Add("@advanced", SqlDbType.Int).Value =
                ((flags & LeaveTypeFlagEnum.Advanced) > 0);
            p.Add("@ot_eligible", SqlDbType.Int).Value =
                ((flags & LeaveTypeFlagEnum.EligibleForOT) > 0);
			p.Add("@initial_period_id", SqlDbType.Int).Value = initialPeriodID.Value;
			p.Add("@initial_seconds", SqlDbType.Int).Value = initialSeconds.Value;
            // Example: a version 100 server receives @bank but not @holiday_concurrent, version
            // 103 receives both, and version 40 receives neither.
            if (serverVersion >= 41)
            {
                p.Add("@bank", SqlDbType.Int).Value =
                    ((flags & LeaveTypeFlagEnum.Bank) > 0);
            }
            if (serverVersion >= 103)
            {
                p.Add("@holiday_concurrent", SqlDbType.Bit).Value =
                    ((flags & LeaveTypeFlagEnum.HolidayConcurrent) > 0);
            }
			return Data.ExecuteCommandReturnInt(command, "@type_id");
        }

        //  --------    NUKE

        public static void Nuke(SqlConnection openConnection)
        {
            Data.ExecuteCommand(openConnection, "spLeaveTypeNuke");
        }

        //  --------    COUNT

        public static int Count(SqlConnection openConnection, bool advanced)
        {
            return myCount(openConnection, advanced);
        }

        public static int Count(SqlConnection openConnection)
        {
            return myCount(openConnection, DBNull.Value);
        }

        private static int myCount(SqlConnection openConnection, object advanced)
        {
            return Data.ExecuteCommandBitReturnInt(openConnection,
                "spLeaveTypeCount", "@advanced", advanced, "@count");
        }

        //  --------	UPDATE

        public static void UpdateBasic(SqlConnection openConnection, int typeID, string type,
			bool paid)
		{
            Data.ExecuteCommand(openConnection, "spLeaveTypeUpdate",
                "@type_id", typeID, "@type", type, "@paid", paid);
        }

		public static void UpdateAdvanced(SqlConnection openConnection, int typeID, string type)
        {
            // Delegates with paid fixed to false, so this form always sends @paid false.
            UpdateBasic(openConnection, typeID, type, false);
        }

        //  --------    MOVE UP/DOWN

        public static void MoveUp(SqlConnection openConnection, int typeID)
        {
            // Each MoveUp and MoveDown pair sends only @type_id; the transaction overloads let a
            // reorder join the caller's transaction.
            Data.ExecuteCommand(openConnection, "spLeaveTypeMoveUp", "@type_id", typeID);
        }

        public static void MoveUp(SqlTransaction transaction, int typeID)
        {
            Data.ExecuteCommand(transaction, "spLeaveTypeMoveUp", "@type_id", typeID);
        }

        public static void MoveDown(SqlConnection openConnection, int typeID)
        {
            Data.ExecuteCommand(openConnection, "spLeaveTypeMoveDown", "@type_id", typeID);
        }

        public static void MoveDown(SqlTransaction transaction, int typeID)
        {
            Data.ExecuteCommand(transaction, "spLeaveTypeMoveDown", "@type_id", typeID);
        }

        //  --------    GET LEAVE TYPE ID FROM NAME     --------

        public static NullableInt GetTypeIDFromName(SqlConnection openConnection,
            string type, TriState advanced, out int advancedTypeMask, out int timeTypeID)
        {
            SqlCommand command = 
                Data.CreateSqlCommand("spLeaveTypeGetTypeID", openConnection);
            SqlParameterCollection p = command.Parameters;
            p.Add("@type", SqlDbType.VarChar).Value = type;
            p.Add("@advanced", SqlDbType.Bit).Value = advanced.Value;
            SqlParameter typeIDParameter = p.Add("@type_id", SqlDbType.Int);
            typeIDParameter.Direction = ParameterDirection.Output;
            SqlParameter advancedTypeMaskParameter = null;
            SqlParameter timeTypeIDParameter = null;
            // The test is strictly above 215. Example: a version 215 server gets neither extra
            // output, so advancedTypeMask and timeTypeID both come back 0, while version 216 adds
            // both outputs.
            if (Company.GetServerVersion(openConnection) > 215)
            {
                advancedTypeMaskParameter = p.Add("@advanced_type_mask", SqlDbType.Int);
                advancedTypeMaskParameter.Direction = ParameterDirection.Output;
                timeTypeIDParameter = p.Add("@time_type_id", SqlDbType.Int);
                timeTypeIDParameter.Direction = ParameterDirection.Output;
            }
            command.ExecuteNonQuery();
            // Both out parameters are assigned on every path, as C# requires; a null parameter
            // object means that output was never added.
            if (advancedTypeMaskParameter == null)
                advancedTypeMask = 0;
            else
                advancedTypeMask = (int)advancedTypeMaskParameter.Value;
            // A NULL @time_type_id arrives as DBNull, fails the int test and becomes 0.
            if (timeTypeIDParameter == null)
                timeTypeID = 0;
            else if (timeTypeIDParameter.Value is int)
                timeTypeID = (int)timeTypeIDParameter.Value;
            else   //  null
                timeTypeID = 0;
            // The raw output object, DBNull included, goes to NullableInt's object constructor
            // rather than being cast to int.
            return new NullableInt(typeIDParameter.Value);
        }

        //  --------    GET TYPE NAME FROM ID     --------

        public static string GetNameFromTypeID(SqlConnection openConnection, int typeID)
        {
            return Data.ExecuteCommandReturnString(openConnection,
                "spLeaveTypeGetName", "@type_id", typeID, "@type");
        }

        //  --------	DELETE

        public static void Delete(SqlConnection openConnection, int typeID,
            NullableInt newTypeID)
        {
            Data.ExecuteCommand(openConnection, "spLeaveTypeDelete",
                "@type_id", typeID, "@new_type_id", newTypeID);
        }

        //  --------    DELETE CHECK

        public static bool DeleteCheck(SqlConnection openConnection, int typeID)
        {
            return Data.ExecuteCommandReturnBool(openConnection,
                "spLeaveTypeDeleteCheck", "@type_id", typeID, "@exists");
        }

        //  --------    GUESS PRIMARY

        public static void GuessPrimary(SqlConnection connection,
            out NullableInt primaryID, out string primary,
            out NullableInt secondaryID, out string secondary,
            out NullableInt tertiaryID, out string tertiary)
        {
            // Six output-only parameters carry three ID and name pairs, and the procedure takes no
            // input. Each ID is wrapped in NullableInt from its raw value, and Convert.ToString
            // turns a DBNull name into an empty string.
            SqlCommand command = Data.CreateSqlCommand("spLeaveTypeGuessPrimary", connection);
            SqlParameterCollection p = command.Parameters;
            SqlParameter primaryIDParameter = p.Add("@primary_id", SqlDbType.Int);
            primaryIDParameter.Direction = ParameterDirection.Output;
            SqlParameter primaryParameter = p.Add("@primary", SqlDbType.VarChar, 50);
            primaryParameter.Direction = ParameterDirection.Output;
            SqlParameter secondaryIDParameter = p.Add("@secondary_id", SqlDbType.Int);
            secondaryIDParameter.Direction = ParameterDirection.Output;
            SqlParameter secondaryParameter = p.Add("@secondary", SqlDbType.VarChar, 50);
            secondaryParameter.Direction = ParameterDirection.Output;
            SqlParameter tertiaryIDParameter = p.Add("@tertiary_id", SqlDbType.Int);
            tertiaryIDParameter.Direction = ParameterDirection.Output;
            SqlParameter tertiaryParameter = p.Add("@tertiary", SqlDbType.VarChar, 50);
            tertiaryParameter.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            primaryID = new NullableInt(primaryIDParameter.Value);
            primary = Convert.ToString(primaryParameter.Value);
            secondaryID = new NullableInt(secondaryIDParameter.Value);
            secondary = Convert.ToString(secondaryParameter.Value);
            tertiaryID = new NullableInt(tertiaryIDParameter.Value);
            tertiary = Convert.ToString(tertiaryParameter.Value);
        }
	}
}
