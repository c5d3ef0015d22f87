/*
 * Reads and writes company-wide settings kept in the database, mostly by passing a stored
 * procedure name and its single parameter to the Data helpers. The settings covered are features
 * and flags, the sample marker, carryover types, the server's schema version and update state, and
 * payroll and week date ranges. Every method is static and no state is shared; each runs on the
 * connection or transaction the caller passes. Most expect the connection to be open already, but
 * TestServerVersion opens and closes one itself when needed. Several methods read the server
 * version first and skip or short-circuit their call on older versions. The payroll methods reuse
 * one command, changing its @date and @rows values between executions, and walk the returned rows
 * to find period boundaries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// This class is any company is stored here.
    /// </summary>
    public class Company
    {
        public static bool IsSample(SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnBool(openConnection, "spCompanyGetSample", "@sample");
        }

        public static FeatureEnum GetFeatures(SqlConnection openConnection)
        {
            GetCustomValue(openConnection);
            // The stored integer is cast straight to FeatureEnum, so bits the enum does not name
            // are kept, not dropped.
            FeatureEnum features = (FeatureEnum)Data.ExecuteCommandReturnInt(openConnection, "spCompanyGetFeatures", "@features");
            return features;
        }
        public static bool TestDBOImpersonation(SqlConnection openConnection, bool throwError)
        {
            SqlCommand command = Data.CreateSqlCommand("spAdminTestDboImpersonation", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@actions_mask", SqlDbType.Int).Value = throwError ? 1 : 0;
            parameters.Add("@prefix", SqlDbType.VarChar, 4000).Value = ""; //required by SP
            SqlParameter resultParam = parameters.Add("@result", SqlDbType.Bit);
            resultParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            // The procedure must set @result: a NULL output arrives as DBNull and this cast
            // throws.
            return (bool)resultParam.Value;
        }
        /// <summary>
        /// dateFirst is passed by ref so the caller supplies the fallback; on servers below version
        /// 93 it comes back untouched.
        /// </summary>
        public static void GetFirstDayOfWeek(SqlConnection openConnection, ref DayOfWeek dateFirst)
        {
            int serverVersion = GetServerVersion(openConnection);

            if (serverVersion < 93)
            {
                return;
            }

            int qDateFirst = Data.ExecuteCommandReturnInt(openConnection, "spCompanyGetDateFirst", "@date_first");

            // Values of 7 or more fall back to Sunday; smaller values map directly, so 1 becomes
            // DayOfWeek.Monday.
            if (qDateFirst >= 7)
            {
                dateFirst = 0;// Default: Sunday
            }
            else
            {
                dateFirst = (DayOfWeek)qDateFirst;
            }
        }
        /// <summary>
        /// The two overloads differ only in whether the command runs on a plain connection or
        /// inside the caller's transaction; the enum is sent as its int value.
        /// </summary>
        public static void UpdateFeatures(SqlConnection openConnection, FeatureEnum features)
        {
            Data.ExecuteCommand(
                openConnection,
                "spCompanyUpdateFeatures",
                "@features",
                (int)features);
        }
        public static void UpdateFeatures(SqlTransaction transaction, FeatureEnum features)
        {
            Data.ExecuteCommand(
                transaction,
                "spCompanyUpdateFeatures",
                "@features",
                (int)features);
        }
        /// <summary>
        /// Flags follow the same pattern as features: an int read and written as CompanyFlagEnum,
        /// with a transaction overload for writes.
        /// </summary>
        public static CompanyFlagEnum GetFlags(SqlConnection openConnection)
        {
            return (CompanyFlagEnum)Data.ExecuteCommandReturnInt(openConnection, "spCompanyGetFlags", "@flags");
        }
        public static void UpdateFlags(SqlConnection openConnection, CompanyFlagEnum flags)
        {
            Data.ExecuteCommand(openConnection, "spCompanyUpdateFlags", "@flags", (int)flags);
        }
        public static void UpdateFlags(SqlTransaction transaction, CompanyFlagEnum flags)
        {
            Data.ExecuteCommand(transaction, "spCompanyUpdateFlags", "@flags", (int)flags);
        }
        /// <summary>
        /// Checks server version against 'requiredServerVersion' parameter. Opens and closes 'connection' if necessary.
        /// </summary>
        /// <param name="connection">A SqlConnection.</param>
        /// <param name="requiredServerVersion">Required server version.</param>
        /// <param name="message">Returns "" if server version matches. If not, it returns an error message explaining the mismatch.</param>
        /// <returns>False if not request version.</returns>
        public static bool TestServerVersion(SqlConnection connection, int requiredServerVersion, out string message)
        {
            // Passes -1 as the version, so the server version is always queried.
            return Company.TestServerVersion(connection, -1, requiredServerVersion, out message);
        }
        /// <summary>
        /// Checks server version against 'requiredServerVersion' parameter. Opens and closes 'connection' if necessary.
        /// </summary>
        /// <param name="connection">A SqlConnection.</param>
        /// <param name="version">For performance, you may pass -1 (derive it) or a previously derived version (to improve performance when you just need to know your required version and don't want to derive the server's version).</param>
        /// <param name="requiredServerVersion">Required server version.</param>
        /// <param name="message">Returns "" if server version matches. If not, it returns an error message explaining the mismatch.</param>
        /// <returns>False if not request version.</returns>
        public static bool TestServerVersion(SqlConnection connection, int version, int requiredServerVersion, out string message)
        {
            // Records whether this call opened the connection, so the finally block closes only
            // what it opened and leaves a caller's open connection open.
            bool isConnectionClosed = connection.State != ConnectionState.Open;

            if (isConnectionClosed)
            {
                connection.Open();
            }

            try
            {
                // Any negative version means derive it; a cached non-negative value skips the
                // extra round trip.
                if (version < 0)
                {
                    version = GetServerVersion(connection);
                }

                // The message is built in both outcomes, so only the returned bool says whether
                // the check passed. For example, server 45 against required 50 returns false, and
                // 50 against 50 returns true.
                bool isUserDbo = Permissions.IsCurrentUserDBOwner(connection);
                message = GetServerVersionMessage(version, requiredServerVersion, isUserDbo);
                return version >= requiredServerVersion;
            }
            finally
            {
                if (isConnectionClosed)
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// The text states both numbers, then adds one of two instructions: a database owner is
        /// told to update the database, anyone else to ask their system administrator.
        /// </summary>
        public static string GetServerVersionMessage(int serverVersion, int requiredVersion, bool dbo)
        {
            string message;

            message = "Your database needs to be updated. You are using version " + serverVersion.ToString() + ", but this client requires version " + requiredVersion.ToString() + ". ";

            if (dbo)
            {
                message += "Please update the Database by either opening the software and clicking YES to the auto update prompt or following the instructions at http://updates.example/updateHistory.aspx. Support can be reached at (555) 010-0199.";
            }
            else
            {
                message += "Please instruct your system administrator to update the Database by either opening the software and clicking YES to the auto update prompt or following the instructions at http://updates.example/updateHistory.aspx. Support can be reached at (555) 010-0199.";
            }

            return message;
        }
        /// <summary>
        /// Goes through the -1 overload, so a closed connection is also opened and closed here; a
        /// failed check becomes a FriendlyException carrying the built message.
        /// </summary>
        public static void InsureServerVersionThrowError(SqlConnection connection, int requiredServerVersion)
        {
            string message;

            bool ok = Company.TestServerVersion(connection, requiredServerVersion, out message);

            if (!ok)
            {
                throw new FriendlyException(message);
            }
        }
        public static int GetServerVersion(SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnInt(openConnection, "spCompanyGetServerVersion", "@version");
        }
        public static int GetServerVersion(SqlTransaction transaction)
        {
            return Data.ExecuteCommandReturnInt(transaction, "spCompanyGetServerVersion", "@version");
        }
        public static void SetSample(SqlConnection openConnection, bool sample)
        {
            try
            {
                Data.ExecuteCommand(openConnection, "spCompanySampleSet", "@sample", sample);
            }
            catch (SqlException exception)
            {
                // Only SQL error 2812 is swallowed; any other SqlException is rethrown by the bare
                // throw with its original stack.
                if (exception.Number == 2812)
                {
                    //safe to ignore. this means the sample procudure was not overridden for the client.
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Finds the payroll period before the current one in two passes over the same command. The
        /// first pass asks for one row dated today and steps one day back from that row's date,
        /// which lands in the previous period. The second pass asks for two rows from there, takes
        /// the first row's date as start and the day before the second row's date as stop. For
        /// instance, if the first row starts on the 15th, the second pass uses the 14th, and rows
        /// starting on the 1st and 15th give the 1st through the 14th.
        /// </summary>
        public static void GetLastPayrollPeriod(SqlConnection openConnection, out DateTime start, out DateTime stop)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeTimeCalculateFilterInverse", openConnection);

            // Get Dates
            SqlParameter parameterDate = command.Parameters.Add("@date", SqlDbType.DateTime);
            parameterDate.Value = DateTime.Today;

            SqlParameter parameterRows = command.Parameters.Add("@rows", SqlDbType.Int);
            parameterRows.Value = 1;

            IDataReader reader = command.ExecuteReader();

            reader.Read();

            DateTime reference;

            try
            {
                reference = reader.GetDateTime(0).AddDays(-1);
            }
            finally
            {
                reader.Close();
            }

            // The command object is reused and only its parameter values change. The first reader
            // has to be closed before this, because a connection allows one open reader unless
            // MARS is enabled.
            parameterDate.Value = reference;
            parameterRows.Value = 2;

            reader = command.ExecuteReader();

            reader.Read();

            try
            {
                start = reader.GetDateTime(0);

                reader.Read();

                stop = reader.GetDateTime(0).AddDays(-1);
            }
            finally
            {
                reader.Close();
            }
        }
        /// <summary>
        /// Computes the seven-day week containing reference. Stepping back by DayOfWeek lands on
        /// that week's Sunday; the optional FirstWeekDay setting shifts it forward, and if that
        /// overshoots reference the start moves back a week. For example, a Sunday reference with
        /// Monday as first day gives the following Monday, which is later, so start becomes the
        /// previous Monday and stop is that Sunday. The time of day in reference carries into start
        /// and stop.
        /// </summary>
        public static void GetWeekContaining(SqlConnection openConnection, DateTime reference, out DateTime start, out DateTime stop)
        {
            CompanySettings settings = CompanySettings.Select(openConnection);

            start = reference.AddDays(-(int)reference.DayOfWeek);

            if (!settings.FirstWeekDayIsNull)
            {
                start = start.AddDays((int)settings.FirstWeekDay);
            }

            if (start > reference)
            {
                start = start.AddDays(-7);
            }

            stop = start.AddDays(6);
        }
        /// <summary>
        /// Unlike GetLastPayrollPeriod, this reads start and stop from columns 0 and 1 of the
        /// single row returned for reference, with no day adjustment.
        /// </summary>
        public static void GetPayrollPeriod(SqlConnection openConnection, DateTime reference, out DateTime start, out DateTime stop)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeTimeCalculateFilterInverse", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            // Get Dates
            parameters.Add("@date", SqlDbType.DateTime).Value = reference;
            parameters.Add("@rows", SqlDbType.Int).Value = 1;

            IDataReader reader = command.ExecuteReader();

            reader.Read();

            try
            {
                start = reader.GetDateTime(0);

                stop = reader.GetDateTime(1);
            }
            finally
            {
                reader.Close();
            }
        }
        /// <summary>
        /// Packs the period's id and name from two output parameters into a ListItem; both casts
        /// need the procedure to set non-NULL values.
        /// </summary>
        public static ListItem SelectPayrollPeriod(SqlConnection openConnection)
        {
            ListItem item = new ListItem();

            SqlCommand command = Data.CreateSqlCommand("spCompanyGetPayrollPeriod", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            SqlParameter periodIDParam = parameters.Add("@period_id", SqlDbType.Int);
            periodIDParam.Direction = ParameterDirection.Output;

            SqlParameter periodParam = parameters.Add("@period", SqlDbType.VarChar, 50);
            periodParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            item.Key = (int)periodIDParam.Value;
            item.Text = (string)periodParam.Value;

            return item;
        }
        /// <summary>
        /// Any exception, not only a SQL error, yields 0, so a failed read looks the same as a
        /// stored 0.
        /// </summary>
        public static int GetCustomValue(SqlConnection openConnection)
        {
            try
            {
                return Data.ExecuteCommandReturnInt(openConnection, "spCompanyGetCustom", "@custom");
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Both overloads build the command on their own connection or transaction and share the
        /// parameter binding in MyUpdateCarryover, which sends each NullableInt's Value.
        /// </summary>
        public static void UpdateCarryover(SqlTransaction transaction, NullableInt sourceTypeID, NullableInt targetTypeID)
        {
            SqlCommand command = Data.CreateSqlCommand("spCompanyUpdateCarryover", transaction);
            MyUpdateCarryover(command, sourceTypeID, targetTypeID);
        }
        public static void UpdateCarryover(SqlConnection connection, NullableInt sourceTypeID, NullableInt targetTypeID)
        {
            SqlCommand command = Data.CreateSqlCommand("spCompanyUpdateCarryover", connection);
            MyUpdateCarryover(command, sourceTypeID, targetTypeID);
        }
        static private void MyUpdateCarryover(SqlCommand command, NullableInt sourceTypeID, NullableInt targetTypeID)
        {
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@source_type_id", SqlDbType.Int).Value = sourceTypeID.Value;
            parameters.Add("@target_type_id", SqlDbType.Int).Value = targetTypeID.Value;

            command.ExecuteNonQuery();                    
        }
        public static void GetCarryover(SqlConnection connection, out NullableInt sourceTypeID, out NullableInt targetTypeID)
        {
            SqlCommand command = Data.CreateSqlCommand("spCompanyGetCarryover", connection);
            SqlParameterCollection parameters = command.Parameters;

            SqlParameter sourceTypeIDParam = parameters.Add("@source_type_id", SqlDbType.Int);
            sourceTypeIDParam.Direction = ParameterDirection.Output;

            SqlParameter targetTypeIDParam = parameters.Add("@target_type_id", SqlDbType.Int);
            targetTypeIDParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            // The raw output objects, DBNull included, are handed to NullableInt unchanged.
            sourceTypeID = new NullableInt(sourceTypeIDParam.Value);
            targetTypeID = new NullableInt(targetTypeIDParam.Value);
        }
        /// <summary>
        /// Calls spConstantBeginServerUpdate
        /// </summary>
        public static void BeginServerUpdateV43(SqlConnection openConnection)
        {
            // Each of these three methods queries the server version first. Below version 43,
            // begin and end do nothing and IsServerUpdatingV43 reports false; its <= 42 test is
            // the same threshold.
            int serverVersion = Company.GetServerVersion(openConnection);

            if (serverVersion >= 43)
            {
                Data.ExecuteCommand(openConnection, "spConstantBeginServerUpdate");
            }
        }
        /// <summary>
        /// Calls spConstantEndServerUpdate
        /// </summary>
        public static void EndServerUpdateV43(SqlConnection openConnection)
        {
            int serverVersion = Company.GetServerVersion(openConnection);

            if (serverVersion >= 43)
            {
                Data.ExecuteCommand(openConnection, "spConstantEndServerUpdate");
            }
        }
        public static bool IsServerUpdatingV43(SqlConnection openConnection)
        {
            int serverVersion = Company.GetServerVersion(openConnection);

            if (serverVersion <= 42)
            {
                return false;
            }
            else
            {
                return Data.ExecuteCommandReturnBool(openConnection, "spConstantIsServerUpdating", "@updating");
            }
        }
        /// <summary>
        /// Returns consecutive payroll ranges around reference, in date order: previousPeriods
        /// ranges ending before it, the range that reaches it, and futurePeriods more. It queries
        /// from a point well before reference and pushes each earlier range on a stack. At the
        /// first range ending on or after reference, it pops the latest previousPeriods of them
        /// into the front of the result. If too few earlier or later ranges came back, the outer
        /// loop retries with a window twice as far back and four times as many rows.
        /// </summary>
        public static DateRangeCollection SelectPayrollRanges(SqlConnection openConnection, DateTime reference, int previousPeriods, int futurePeriods)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeTimeCalculateFilterInverse", openConnection);
            SqlParameter parameterDate = command.Parameters.Add("@date", SqlDbType.DateTime);
            SqlParameter parameterRows = command.Parameters.Add("@rows", SqlDbType.Int);

            DateRangeCollection collection;
            Stack queue;

            int parameterDate_Days = -7 * previousPeriods - 7;//subtract a pay period; they do not have to be full
            int parameterRows_Initial = (previousPeriods + futurePeriods) / 2 + 2; //a few extra to fast forward past old terminated employees that have no intrest in this feature.

            int actualPreviousPeriods;
            int actualFuturePeriods;

            do
            {
                // For example, previousPeriods 2 and futurePeriods 1 start at -21 days and 3 rows,
                // so the first query looks back 42 days for 12 rows. If enough rows arrive, it
                // returns 4 ranges.
                parameterDate_Days *= 2; //as don't return enough periods, calculate more prior
                parameterRows_Initial *= 4;

                actualPreviousPeriods = 0;
                actualFuturePeriods = 0;

                // The collection, stack and counters are rebuilt on every pass, so a retry starts
                // from scratch.
                collection = new DateRangeCollection();
                queue = new Stack();

                parameterRows.Value = parameterRows_Initial;
                parameterDate.Value = reference.AddDays(parameterDate_Days);

                IDataReader reader = command.ExecuteReader();

                try
                {
                    // Reading stops once futurePeriods + 1 ranges at or after reference are
                    // collected, counting the one that reaches reference.
                    while (reader.Read() && (actualFuturePeriods <= futurePeriods))
                    {
                        DateTime start = reader.GetDateTime(0); //column = start
                        // Stop is moved to 3 ms before the next midnight, the last instant a SQL
                        // Server datetime holds on that day, so a range covers its whole stop
                        // date.
                        DateTime stop = reader.GetDateTime(1).AddDays(1).AddMilliseconds(-3);//column = stop
                        
                        if (stop < reference) //is the range prior to 'reference'
                        {
                            queue.Push(new DateRange(start, stop));
                        }
                        else
                        {
                            // queue becomes null after the first range that reaches reference, so
                            // earlier ranges are moved into the result only once.
                            if (queue != null)
                            {
                                // Too few earlier ranges means the window did not reach back far
                                // enough; breaking leaves actualPreviousPeriods short, which
                                // forces another pass.
                                if (queue.Count < previousPeriods)
                                {
                                    break;
                                }

                                while ((queue.Count > 0) && (actualPreviousPeriods < previousPeriods))
                                {
                                    DateRange range = (DateRange)queue.Pop();

                                    collection.Insert(0, range); //insert at beginning to get in order
                                    actualPreviousPeriods++;
                                }

                                queue = null;
                            }

                            collection.Add(start, stop);
                            actualFuturePeriods++;
                        }
                    }
                }
                finally
                {
                    reader.Close();
                }

            } while ((actualPreviousPeriods < previousPeriods) || (actualFuturePeriods <= futurePeriods));

            return collection;
        }
    }
}
