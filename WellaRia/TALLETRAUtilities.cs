/*
 * Groups static helpers that share no state and can be called in any order. Two Batch overloads
 * hand person selections to Batches.Prepare and return its int. Three read-only properties return
 * T-SQL admin scripts as text for someone else to run. Backup and DeleteTest run stored procedures
 * on a connection the caller has already opened. GetErrorMessage sends a SqlException to
 * GetFriendlySqlMessage and any other exception to GetExceptionMessage. GetFriendlySqlMessage
 * starts from GetExceptionMessage's text, branches on the error number, and for duplicate-key,
 * foreign-key and check failures searches the server message for known constraint names to pick a
 * sentence.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using WelleFen;
using System.Windows.Forms;
using System.Web.Mail;

namespace WellaRia
{
	/// <summary>
	/// TALLETRA System-Wide Stuff
	/// </summary>
	public class TALLETRAUtilities
	{
		/// <summary>
		/// A new batch of the given person IDs (see Batches.Prepare).
		/// </summary>
		public static int Batch(SqlConnection openConnection, System.Collections.ArrayList personIDs)
		{
			// ToArray(typeof(int)) copies the list into a typed int[]. An element that is not a
			// boxed int, such as a boxed long or a string, makes it throw InvalidCastException
			// before Batches.Prepare is reached. An empty list becomes an empty array and is
			// passed on as it is. A null list throws NullReferenceException on this line. The list
			// itself is not changed, so the caller can keep using it afterwards.
			return Batches.Prepare(openConnection, (int[]) personIDs.ToArray(typeof(int)));
		}

		/// <summary>
		/// A new batch of the people the organization filters select (see Batches.Prepare); the
		/// employment status is not filtered.
		/// </summary>
		public static int Batch(SqlConnection openConnection, NullableInt managerID, bool noManager, NullableID employeeID, NullableInt departmentID, NullableInt divisionID, NullableInt shiftID, NullableInt locationID, TriState active)
		{
			// The caller's filters go through in the same order. A newly constructed NullableInt
			// fills the ninth argument, between locationID and active, and that slot is the one
			// the summary describes as the unfiltered employment status. Whatever Batches.Prepare
			// returns is handed back unchanged, so the meaning of the int comes only from that
			// method.
			return Batches.Prepare(openConnection, managerID, noManager, employeeID, departmentID, divisionID, shiftID, locationID, new NullableInt(), active);
		}

		#region TALLETRA System
		/// <summary>
		/// Returns a script that will create SQL logins and assign them to employees
		/// </summary>
		public static string ScriptToCreateSQLUsers
		{
			// Lines end in CRLF so the script keeps its layout and its "--" comments stay on one
			// line each when shown or run.
			get
			{
				// Admin script for SQL logins. Each login name is the lowercased first letter of
				// the first name plus the last name, so John Doe becomes jdoe. Two people with the
				// same derived name map to one login: the second sp_addlogin fails, and that
				// person's SID is set to the login that already exists.
				return
"-- Creates SQL Logins for each employee" + "\r\n" +
"-- Set @default_password below to everyone's default password and click EXECUTE" + "\r\n" +
"-- Associates each login with the correct Apex employee record: john doe --> jdoe" + "\r\n" +
"-- Disrupts all previous security account assignments" + "\r\n" +
"-- Password must meet your system password complexity requirements or the script will fail" + "\r\n" +
"-- After executing, click Employees > Spreadsheets > Accounts to confirm and correct automatic assignments" + "\r\n" +
"\r\n" +
"DECLARE @default_password varchar(50)" + "\r\n" +
"SET @default_password='!Password123'" + "\r\n" +
"\r\n" +
"-- Set the default password above and click EXECUTE" + "\r\n" +
"\r\n" +
"\r\n" +
"DECLARE @login varchar(50), @person_id int, @db sysname, @ssn varchar(50)" + "\r\n" +
"SELECT @db=db_name()" + "\r\n" +
"DECLARE p_cursor CURSOR FOR SELECT LOWER(SUBSTRING([First Name], 1, 1) + [Last Name]), P.PersonID, X.SSN FROM Person P" + "\r\n" +
"INNER JOIN PersonX X ON P.PersonID = X.PersonID" + "\r\n" +
"OPEN p_cursor" + "\r\n" +
"\r\n" +
"FETCH p_cursor INTO @login, @person_id, @ssn" + "\r\n" +
"WHILE @@FETCH_STATUS = 0" + "\r\n" +
"BEGIN" + "\r\n" +
"  -- Chane @default_password to @ssn to use ssn as everyone's default password" + "\r\n" +
"  EXEC sp_addlogin @loginame=@login, @passwd=@default_password, @defdb=@db" + "\r\n" +
"  EXEC sp_grantdbaccess @login" + "\r\n" +
"  UPDATE Employee SET [SID] = SUSER_SID(@login) WHERE EmployeeID = @person_id" + "\r\n" +
"  FETCH p_cursor INTO @login, @person_id, @ssn" + "\r\n" +
"END" + "\r\n" +
"\r\n" +
"CLOSE p_cursor" + "\r\n" +
"DEALLOCATE p_cursor";
			}
		}
		/// <summary>
		/// Returns a script that will associate Windows users to employee records
		/// </summary>
		public static string ScriptToAssignWindowsUsers
		{
			// The doubled backslash in the C# literal puts a single backslash into the SQL text.
			get
			{
				// Same name rule as the SQL login script, with the domain in front, for example
				// YOURDOMAIN\jdoe. SUSER_SID returns NULL for an account Windows does not know, so
				// that employee's SID is cleared rather than kept.
				return
 "-- Associates each Apex employee record with the correct Windows user" + "\r\n" +
 "-- Set @wdomain below to your windows domain and click EXECUTE" + "\r\n" +
 "-- john doe is assigned to YOURDOMAIN\\jdoe" + "\r\n" +
 "-- Disrupts all previous security account assignments" + "\r\n" +
 "-- After executing, click Employees > Spreadsheets > Accounts to confirm and correct automatic assignments" + "\r\n" +
 "\r\n" +
 "DECLARE @username varchar(50), @person_id int, @wdomain varchar(50)" + "\r\n" +
 "SET @wdomain='CHANGE_ME_TO_YOUR_WINDOWS_DOMAIN'" + "\r\n" +
 "\r\n" +
 "-- Set your windows domain above and click EXECUTE" + "\r\n" +
 "\r\n" +
 "\r\n" +
 "DECLARE p_cursor CURSOR FOR SELECT LOWER(SUBSTRING([First Name], 1, 1) + [Last Name]), PersonID FROM Person" + "\r\n" +
 "OPEN p_cursor" + "\r\n" +
 "\r\n" +
 "FETCH p_cursor INTO @username, @person_id" + "\r\n" +
 "WHILE @@FETCH_STATUS = 0" + "\r\n" +
 "BEGIN" + "\r\n" +
 "  UPDATE Employee SET [SID] = SUSER_SID(@wdomain + '\\' + @username) WHERE EmployeeID = @person_id" + "\r\n" +
 "  FETCH p_cursor INTO @username, @person_id" + "\r\n" +
 "END" + "\r\n" +
 "\r\n" +
 "CLOSE p_cursor" + "\r\n" +
 "DEALLOCATE p_cursor";

			}
		}
		/// <summary>
		/// Returns a script that will repair SQL login orphans
		/// </summary>
		public static string ScriptToFixOrphans
		{
			// The cursor repeats the #orphans filter rather than reading from #orphans. Both must
			// keep the same WHERE clause, or users get fixed without their employees being
			// relinked.
			get
			{
				// Admin script for orphaned SQL users. The orphans and their old SIDs are copied
				// to #orphans before Auto_Fix runs, because Auto_Fix recreates the logins with new
				// SIDs. The final update then matches employees by old SID and gives them the new
				// one. Running that update before the cursor loop would find no new logins to
				// link.
				return
"-- Fixes orphaned SQL logins and resets their password" + "\r\n" +
"-- Set @default_password below to the orphans' default password and click EXECUTE" + "\r\n" +
"-- SQL logins that are not orphaned will not be affected" + "\r\n" +
"-- Password must meet your system password complexity requirements or the script will fail" + "\r\n" +
"\r\n" +
"DECLARE @default_password sysname" + "\r\n" +
"SET @default_password = '!Password123'" + "\r\n" +
"\r\n" +
"-- Set the default password above and click EXECUTE" + "\r\n" +
"\r\n" +
"\r\n" +
"-- Finds orphans" + "\r\n" +
"SELECT [name],sid  into #orphans  from sysusers where islogin=1 and issqluser=1 " + "\r\n" +
"and sid is not null " + "\r\n" +
"and sid not in (0x00 ,0x01)" + "\r\n" +
"\r\n" +
"DECLARE @login sysname" + "\r\n" +
"DECLARE u_cursor CURSOR FOR SELECT [name]  from sysusers where islogin=1 and issqluser=1 " + "\r\n" +
"and sid is not null " + "\r\n" +
"and sid not in (0x00 ,0x01)" + "\r\n" +
"\r\n" +
"OPEN u_cursor" + "\r\n" +
"FETCH NEXT FROM u_cursor into @login" + "\r\n" +
"WHILE @@FETCH_STATUS=0" + "\r\n" +
"BEGIN" + "\r\n" +
"	-- For each orphan, recreates login with default password" + "\r\n" +
"	EXEC sp_change_users_login 'Auto_Fix', @login, NULL, @default_password" + "\r\n" +
"	FETCH NEXT FROM u_cursor into @login" + "\r\n" +
"END" + "\r\n" +
"CLOSE u_cursor" + "\r\n" +
"DEALLOCATE u_cursor" + "\r\n" +
"\r\n" +
"-- Associates SID for new login with affected employees" + "\r\n" +
"update employee set sid= SUSER_SID(#orphans.[name]) from employee" + "\r\n" +
"inner join #orphans on #orphans.sid = employee.sid";

			}
		}
		/// <summary>
		/// Backups up the database
		/// </summary>
		/// <param name="openConnection">An open SQL connection to this database</param>
		/// <param name="path">The path to backup this to</param>
		public static void Backup(SqlConnection openConnection, string path)
		{
			// The connection must already be open, because ExecuteNonQuery does not open it.
			// Errors such as a bad folder come back as SqlException, which GetFriendlySqlMessage
			// maps, for example number 3201.
			SqlCommand cmd = Data.CreateSqlCommand("spBackup", openConnection);
			// The path is evaluated by SQL Server on its own machine, not on this workstation.
			// Values longer than 128 characters are cut to the parameter size.
			cmd.Parameters.Add("@file", SqlDbType.NVarChar, 128).Value = path;
			// Runs synchronously, so the calling thread waits until the server has written the
			// whole backup. If the command times out, the SqlException carries number -2, which
			// GetFriendlySqlMessage turns into its timeout sentence. Nothing is returned, so
			// success shows only as the absence of an exception; callers that show a result to
			// users should catch SqlException around this call and pass it to GetErrorMessage.
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region Exceptions
		/// <summary>
		/// Returns a user-friendly version of the exception
		/// </summary>
		public static string GetErrorMessage(Exception e)
		{
			// SqlException gets number-based translation. Every other exception type only gets the
			// "Method not found" rewrite.
			if (e is SqlException)
				return GetFriendlySqlMessage((SqlException)e);
			// Everything that is not a SqlException ends here, including a null argument. The is
			// test is false for null, and GetExceptionMessage then meets the null inside its try
			// and returns "<MESSAGE NOT SET>" instead of throwing. For example, an
			// InvalidOperationException with message "Bad state" comes back as "Bad state" without
			// any prefix or number.
			return GetExceptionMessage(e);
		}
		/// <summary>
		/// This returns "" for a null message and otherwise the message itself, or a reinstall hint
		/// when the message starts with "Method not found:". Callers never receive null.
		/// </summary>
		private static string GetExceptionMessage(Exception e)
		{
			// Declared outside the try so the final return can read it. Every path that reaches
			// that return has passed the assignment from e.Message, which satisfies C#'s
			// definite-assignment rule without an initial value.
			string msg;
			// The try covers every read of e.Message, so a null e, or a Message getter that
			// throws, becomes a fixed placeholder instead of an exception escaping from an error
			// handler. That matters because these methods are themselves called while another
			// failure is being reported.
			try
			{
				// An empty string is returned for a null Message so that no caller ever gets null
				// back. GetFriendlySqlMessage depends on this: it runs IndexOf on the result many
				// times, and each call would throw on a null string.
				if (e.Message == null)
					return "";
				// Worked example of the prefix rule: "Method not found: Void X.Run()" has the
				// marker at index 0 and is wrapped in the reinstall sentence with the original
				// quoted at the end, while "Error: Method not found: ..." has it at index 7 and is
				// returned as it is.
				msg = e.Message;
				// IndexOf returning 0 means the message starts with this text. The same words
				// later in a message do not trigger the rewrite.
				if (msg.IndexOf("Method not found:") == 0)
					return "A software update partially failed. Please reinstall the software from http://downloads.example/ftp/apexsetup.msi . The original error message was '" + msg + "'.";
			}
			catch
			{
				// The bare catch takes every exception type, so this method never throws.
				// GetErrorMessage and GetFriendlySqlMessage call it without a try of their own and
				// rely on that.
				return "<MESSAGE NOT SET>";
			}
			// A message that is neither null nor starts with the marker comes back exactly as the
			// exception gave it, with no trimming and no prefix. Number-based rewording happens
			// later, in GetFriendlySqlMessage, not here.
			return msg;
		}
		/// <summary>
		/// Deletes a test object, but only on servers newer than version 1.4. Version 1.4 would
		/// not have the stored procedure
		/// </summary>
		/// <returns>Any orphans!</returns>
		public static string DeleteTest(SqlConnection openConnection, DeleteObjectEnum objectType, int id)
		{
			// The version check comes first because an older database has no spAdminDeleteTest. In
			// that case nothing is deleted and "" is returned, the same value as "no orphans".
			if (Company.GetServerVersion(openConnection) <= 140)
				return "";
			// Only servers whose GetServerVersion value is above 140 get here; for example, 140
			// returns "" at once while 141 runs the procedure. The command is built by
			// Data.CreateSqlCommand on the caller's open connection, and nothing in this method
			// closes that connection, so the caller still owns it afterwards.
			SqlCommand cmd = Data.CreateSqlCommand("spAdminDeleteTest", openConnection);
			// cPrms is only a shorter name for cmd.Parameters. Each parameter added through it
			// belongs to cmd and is sent with the call below.
			SqlParameterCollection cPrms = cmd.Parameters;
			// The enum's numeric value is what the procedure receives, so renumbering
			// DeleteObjectEnum changes which object type is deleted.
			cPrms.Add("@object_id", SqlDbType.Int).Value = (int)objectType;
            // The id is passed through unchanged. No check in this method ties it to objectType,
            // so whether the pair names an existing object is left to the procedure.
            cPrms.Add("@id", SqlDbType.Int).Value = id;
            // The orphan list is capped at 400 characters. Anything longer that the procedure
            // writes is cut off on the way back.
            SqlParameter parmOrphans = cPrms.Add("@orphans", SqlDbType.NVarChar, 400);
            // Marking @orphans as Output makes ADO.NET copy the procedure's value back into
            // parmOrphans.Value once execution finishes. No input value is set, so the procedure
            // starts without one from this side.
            parmOrphans.Direction = ParameterDirection.Output;
            // The output value only exists after this call returns; reading parmOrphans.Value
            // before it would not show the procedure's result. A failure inside the procedure
            // surfaces here as a SqlException, and then nothing is returned.
            cmd.ExecuteNonQuery();
			// The direct cast assumes the procedure assigns @orphans. If it leaves the value NULL,
			// ADO.NET returns DBNull and the cast throws.
			return (string)parmOrphans.Value;
		}
		/// <summary>
		/// Standard function that takes a sqlexception, and returns a message that non-geeks can understand
		/// </summary>
		public static string GetFriendlySqlMessage(SqlException e)
		{
			// text always starts as the plain exception message, never null. Each branch below
			// either replaces it, prefixes it, or returns early with a fixed sentence.
			string text = GetExceptionMessage(e);
			// The DELETE check runs on the raw message before any branch replaces text. In the 547
			// branch it picks between "you cannot delete this" wording and "was deleted, select
			// another" wording for the same foreign key. The match is case-sensitive, so only an
			// uppercase DELETE in the server text counts.
			bool blnDelete = text.IndexOf("DELETE") >= 0;
			// Only SqlException.Number is tested, which is the number of the first error the
			// exception carries. The chain runs top to bottom and the first match decides. Number
			// 0 is tested twice with different substrings: first the access violation text, then
			// "SSPI". A number-0 message that matches neither falls to the last else and becomes
			// "SQL Error 0: " followed by the server text. Some branches replace text entirely,
			// like 9002; others, like 8624, keep the server text after the advice.
			if (e.Number == 9002)
				text = "The log file for the database is full. Back up the the database to free up log space. Confirm the server's hard drive is not full.";
			else if (e.Number == 8624)
				text = "SQL Server reported an internal error. Please instruct your database administrator to install the latest SQL Server service pack from Microsoft. Google kb290817 for more information. " + text;
			else if (e.Number == 15517)
				text = "Attempt to impersonate dbo failed. Please contact your database administrator. The database owner is orphaned. Instruct your administrator to reassign an owner to the database. Usually an administrator can assign an owner by simply opening this software (while logged on as an admin). If this error persists then the administrator must use SQL Management Studio to assign an owner to the database (the owner is a database property), or execute the command sp_changedbowner 'sa' (Company > Execute SQL). If that command fails then the administrator may need to assign a Windows account as the owner. Google sp_changedbowner for more information about how to assign a database owner. The original error is 'Cannot execute as the database principal because the principal \"dbo\" does not exist.'";
			else if (e.Number == 4)
				text = "An error occurred while connecting to the SQL Server. If the SQL Server is local (installed on this workstation) then reconnect and try using a single . for the server name (like \".\" or \".\\BRADEZA\"). Google the original error message for more information, \"A transport-level error has occurred when sending the request to the server.\"";
			else if (e.Number == -2)
				text = "Timeout expired. The timeout period elapsed prior to completion of the operation or the server is not responding. If you are using SQL authentication then try reconnecting (Company > Reconnect to Database) to the server's IP address (like 192.168.0.3\\BRADEZA) rather than the server's NETBIOS name.";
			else if (e.Number == 0 && text.IndexOf("generated fatal exception c0000005 EXCEPTION_ACCESS_VIOLATION. SQL Server is terminating this process.") >= 0)
				text = "SQL Server reported an internal access violation. Please instruct your database administrator to install the latest SQL Server service pack from Microsoft. Google kb839523 for more information. " + text;
			else if (e.Number == 0 && text.IndexOf("SSPI") >= 0)
				text = "Cannot generate SSPI context. This is a Microsoft SQL Server issue that is usually caused by an inaccessible domain controller. You can work around it by clicking \"Company > Reconnect to Database\" and using SQL authentication instead of Windows Authentication. Google \"Cannot generate SSPI context\" for more information.";
			else if (e.Number == 11 || e.Number == 18456)
				text = "Your user name and password is no longer working. Please click \"Company > Reconnect to Database\" and log on again.";
			else if (e.Number == 229)
				text = "Permission denied. " + e.Message;
			else if (e.Number == 446)
				text = "The collation setting for the SQL server is different than the collation setting for the database. This is a critical database setup error that sometimes occurs on computers outside of the United States, and it will prevent this software from working correctly. Please detach the database, install a new instance of SQL Server with SQL_Latin1_General_CP1_CI_AS collation, and attach the database to that new instance. Please direct questions to support@vendor.example.";
			else if (e.Number == 3201)
				text = "SQL Server could not create the backup file. Make sure that the folder that you entered exists. If you entered a network folder and you are sure that it exists then enter a local folder instead; C:\\BRADEZA.bak should work. You can then move the backup file to the network folder. You can also try the Backup subfolder under \"C:\\Program Files\\Microsoft SQL Server\". (The user account that SQL Server is running under may not have permissions to Write to the folder that you specified.)";
			#region 2601 UNIQUE INDEX CONSTRAINTS
			else if (e.Number == 2601)
			{
				// Each flag is a plain substring test for an index name. A new unique index needs
				// both a flag and a return below, or its raw server message is shown instead.
				bool blnIXEmployeeCourseCredit_CreditTypeEmployeeCourse = (text.IndexOf("IX_EmployeeCourseCredit_CreditTypeEmployeeCourse") >= 0);
				// "IX_CourseCredit_CreditTypeCourse" does not occur inside the employee course
				// credit index name, because there "IX_" is followed by "Employee". A duplicate on
				// one course credit index therefore sets only its own flag and gets its own
				// sentence.
				bool blnIXCourseCredit_CreditTypeCourse = (text.IndexOf("IX_CourseCredit_CreditTypeCourse") >= 0);
				// A duplicate on this index is shown to users as an invalid manager choice, with
				// the cycle example in the sentence at its return below. The raw server text is
				// dropped in that case.
				bool blnmanager = (text.IndexOf("IX_EmployeeSuperior_EmployeeIDSuperiorID") >= 0);
				bool blncustomfield = (text.IndexOf("IX_EmployeeCustomField_EmployeeCustomField") >= 0);
				bool blnstatus = (text.IndexOf("IX_EmployeeStatus_Day") >= 0);
				// This blnleave belongs to the 2601 block and looks for a different index than the
				// blnleave declared under 2627. Each block declares its own locals, so the two
				// never affect each other.
				bool blnleave = (text.IndexOf("IX_EmployeeLeaveUsedItem_DuplicateDay") >= 0);
				bool blnremark = (text.IndexOf("IX_CalendarRemark_DuplicateDate") >= 0);
				bool blnholiday = (text.IndexOf("IX_Holiday_MDY") >= 0);
				// Duplicate terminal IP addresses are reported through this index name. The
				// sentence below asks users to correct the IP address rather than delete a
				// terminal.
				bool blnterminal = (text.IndexOf("IX_Terminal_IP") >= 0);
				bool blnempType = (text.IndexOf("IX_EmployeeLeaveUsedLink_LeaveID_EmployeeID_TypeID") >= 0);
                // The last flag declared is the first one tested below. Declaration order has no
                // effect on the result; only the order of the if statements decides which sentence
                // a message gets.
                bool blnEmployeeUserFieldItem_EmployeeIDItemID = (text.IndexOf("IX_EmployeeUserFieldItem_EmployeeIDItemID") >= 0);
				// When no flag matches, this branch falls through and the raw server text is
				// returned without the "SQL Error" prefix. The same holds for the 2627 and 547
				// branches.
				if (blnEmployeeUserFieldItem_EmployeeIDItemID)
					return "You entered the same org group for the same person. An org group should only be listed once per person.";
				// The doubled backslash in the literal prints a single one, so users read
				// type\employee in the sentence.
				if (blnempType)
					return "You linked a duplicate type\\employee to the same leave of absence.";
				// Tested before the default-credit flag. Neither course credit index name contains
				// the other, so this order matters only if a single message names both indexes.
				if (blnIXEmployeeCourseCredit_CreditTypeEmployeeCourse)
					return "You entered two credits for the same type. For any given course, you can only enter one credit for each type. Delete the duplicate and try again.";
				if (blnIXCourseCredit_CreditTypeCourse)
					return "You entered two default credits for the same type. For any given course, you can only enter one default credit for each type. Delete the duplicate and try again.";
				if (blnholiday)
					return "The holiday has already been entered. You cannot enter two holidays with the same month/day/year. Please delete the duplicate and try again.";
				if (blnremark)
					return "A remark for that day has already been entered. Two remarks cannot be entered on the same day. Edit the existing remark.";
				if (blnmanager)
					return "Invalid manager. An employee cannot manage himself, either directly or indirectly. For example, Joe would be indirectly managing himself if he managed Bob and Bob managed him.";
				if (blncustomfield)
					return "The employee already has an entry for this field. Please choose another field or update the account for changes.";
				if (blnstatus)
					return "The employee already has a status entry for the same day. Choose a different day and try again.";
				if (blnleave)
					return "You entered duplicate leave. You cannot enter the same type of leave for the same person on the same day. Please delete the duplicate and try again.";
				// Eleven index names are tested in this block, and each flag has exactly one
				// return. A 2601 message therefore gets at most one of these sentences.
				if (blnterminal)
					return "You entered two terminals with duplicate IP addresses. Correct the IP address and try again.";
			}
			#endregion
			#region 2627 UNIQUE CONSTRAINTS
			else if (e.Number == 2627)
			{
				// IX_EmployeeEmergencyContact has no suffix after the table part, so it matches
				// any index name that begins with it. None of the other names tested in this block
				// begins that way, so it does not collide with them.
				bool blnEmpEmgnc = (text.IndexOf("IX_EmployeeEmergencyContact") >= 0);
				bool blnMultiFields = (text.IndexOf("IX_Person_FirstNameMiddleLastSuffixMustBeUnique") >= 0);
				bool blnTemplate2 = (text.IndexOf("IX_ReportTemplate2_Template") >= 0);
				bool blnTemplate4 = (text.IndexOf("IX_ReportTemplate4_Template") >= 0);
				bool blnPayTableDuplicate = (text.IndexOf("IX_PayTable_Duplicate") >= 0);
				bool blnReasons = (text.IndexOf("IX_Reason_DuplicateReason") >= 0);
				bool blnLanguage = (text.IndexOf("IX_Language_Language") >= 0);
				bool blnCategory = (text.IndexOf("IX_JobCategory_Category") >= 0);
				bool blnUnion = (text.IndexOf("IX_Union_Union") >= 0);
				bool blnRating = (text.IndexOf("IX_EmployeeReviewRating_Rating") >= 0);
				bool blnEmployeeReviewType_Type = (text.IndexOf("IX_EmployeeReviewType_Type") >= 0);
				bool blnTest = (text.IndexOf("IX_Test_Test") >= 0);
				bool blnTraining = (text.IndexOf("IX_Training_Training") >= 0);
				bool blnCertification = (text.IndexOf("IX_Certification_Certification") >= 0);
				bool blnStage = (text.IndexOf("IX_EmployeeSuccessorStage_Stage") >= 0);
				bool blnPosition = (text.IndexOf("IX_Position_Category") >= 0);
				bool blnCustomField = (text.IndexOf("IX_CustomField_Field") >= 0);
				bool blnDivision = (text.IndexOf("IX_Division_Division") >= 0);
				bool blnI9Status = (text.IndexOf("IX_I9Status_Status") >= 0);
				bool blnMaritalStatus = (text.IndexOf("IX_MaritalStatus_Status") >= 0);
				bool blnInjuryType = (text.IndexOf("IX_InjuryType_Type") >= 0);
				bool blnInjuryResult = (text.IndexOf("IX_InjuryResult_Result") >= 0);
				bool blnSkiil = (text.IndexOf("IX_Skill_Skill") >= 0);
				bool blnRace = (text.IndexOf("IX_Race_Race") >= 0);
				bool blnDepartment = (text.IndexOf("IX_Department_Department") >= 0);
				bool blnJobTitle = (text.IndexOf("IX_Position_JobTitle") >= 0);
				bool blnSuccessor = (text.IndexOf("IX_EmployeeSuccessor_Employee_Successor") >= 0);
				bool blnLedgerNumber = (text.IndexOf("IX_LedgerAccount_Number") >= 0);
				// IX_CustomField_Field does not occur inside IX_CustomField_UniqueField, because
				// "Unique" sits between the underscore and "Field". Each of the two custom field
				// indexes therefore gets its own sentence.
				bool blnUniqueField = (text.IndexOf("IX_CustomField_UniqueField") >= 0);
				// The same index name is also checked under 2601. Which branch handles it depends
				// on the error number the server reports for the duplicate.
				bool blnstatus = (text.IndexOf("IX_EmployeeStatus_Day") >= 0);
				// Same variable name as in the 2601 block, but this one looks for the leave type
				// index. The sentence at its return below asks users to rename the new type.
				bool blnleave = (text.IndexOf("IX_LeaveType_DuplicateType") >= 0);
				bool blnEquipment = (text.IndexOf("IX_Equipment_Description") >= 0);
				bool blnBenefit = (text.IndexOf("IX_Benefit_Benefit") >= 0);
				bool blnTDRP = (text.IndexOf("IX_TDRP_TDRP") >= 0);
				bool blnPayGrade = (text.IndexOf("IX_PayGrade_NameNotUnique") >= 0);
				bool blnCompAdjust = (text.IndexOf("IX_CompensationAdjustment_Unique") >= 0);
				bool blnFilter = (text.IndexOf("IX_Filter_Name") >= 0);
				// The time type has two separate unique indexes, one on the type name and one on
				// the abbreviation. Neither name contains the other, so a duplicate sets only the
				// matching flag.
				bool blnTimeType = (text.IndexOf("IX_TimeType_DuplicateType") >= 0);
				bool blnTimeAbbr = (text.IndexOf("IX_TimeType_DuplicateAbbreviation") >= 0);
				bool blnFLSA = (text.IndexOf("IX_FLSA_Status") >= 0);
				bool blnOccAbbr = (text.IndexOf("IX_OccurrenceType_Abbreviation") >= 0);
				bool blnOccType = (text.IndexOf("IX_OccurrenceType_Type") >= 0);
				bool blnPersonLanguage = (text.IndexOf("IX_PersonXLanguage_PersonIDLanguageID") >= 0);
				// The if tests below run in an order unrelated to the declarations above. The
				// first set flag returns, and any later flag is ignored for that message.
				if (blnPersonLanguage)
					return "You entered the same language twice for the same person. A language should only be listed once per person.";
				if (blnOccAbbr)
					return "You entered the same abbreviations for different occurrence types. Each abbreviation must be unique.";
				if (blnOccType)
					return "You entered two occurrence types that are the same. Each type must be unique.";
				// The two report template indexes share one sentence, so an OR of both flags is
				// enough here.
				if (blnTemplate2 || blnTemplate4)
					return "You entered two template names that are the same. Each name must be unique.";
				if (blnFLSA)
					return "You entered two FSLA status choices that are the same. Each status must be unique.";
				if (blnLanguage)
					return "You entered two languages with the same name. Rename the language and try again.";
				// The abbreviation and type name duplicates come from different indexes and return
				// different sentences. Which one users see depends only on the index the server
				// names.
				if (blnTimeAbbr)
					return "You entered a duplicate abbreviation. Change the abbreviation and try again.";
				if (blnTimeType)
					return "You entered a duplicate type name. Rename the type and try again.";
				if (blnFilter)
					return "You entered a duplicate filter name. Rename the filter and try again.";
				if (blnCompAdjust)
					return "You entered two adjustments/bonuses with the same name. The names must be unique. Please rename the adjustment/bonus and try again.";
				if (blnPayTableDuplicate)
					return "You entered two pay tables with the same name. Pay tables must be unique. Please rename the table and try again.";
				if (blnPayGrade)
					return "You entered two pay grades with the same name. Pay grades must be unique. Please rename the pay grade and try again.";
				if (blnTDRP)
					return "You entered two TDRPs with the same name. Benefit names must be unique. Please rename the benefit and try again.";
				if (blnBenefit)
					return "You entered two benefits with the same name. Benefit names must be unique. Please rename the benefit and try again.";
				if (blnEquipment)
					return "Each piece of equipment must have a unique description. Change the description and try again.";
				if (blnleave)
					return "You entered a duplicate type of leave. Rename the new type and try again.";
				if (blnstatus)
					return "You entered two status entries for the same person on the same day. Change one of the entries and try again.";
				if (blnEmpEmgnc)
					return "You entered a duplicate emergency contact. You cannot list the same emergency contact twice for the same employee.";
				if (blnLedgerNumber)
					return "You entered a duplicate account number. Account numbers must be unique. Either change the account number or delete it.";
				// Users are told that the full name combination must be unique and given a way
				// out: changing the middle name, for example to an initial, lets a second person
				// with the same name be saved.
				if (blnMultiFields)
					return "You entered a duplicate person. First name, middle name, last name, and suffix must be unique. If you are sure that this person is not a duplicate then change the middle name, maybe to an initial, and try again.";
				if (blnReasons)
					return "You entered a duplicate reason. Reasons must be unique. Either rename the reason or delete it.";
				if (blnCategory)
					return "You entered a duplicate job category. Job categories must be unique.";
				if (blnUnion)
					return "You entered a duplicate union. Unions must be unique. Please choose another name for the union and try again.";
				if (blnRating)
					return "An employee's review rating must be unique. Please provide a unique review rating.";
				if (blnEmployeeReviewType_Type)
					return "A review of this type already exists for this employee.";
				if (blnTest)
					return "A test by this name already exists. Please choose another name and try again.";
				if (blnTraining)
					return "A training course by this name already exists. Please choose another name and try again.";
				if (blnCertification)
					return "You entered a certification name that already exists. Please choose another name and try again.";
				if (blnStage)
					return "You entered a duplicate successor stage for this employee. Please choose another name and try again.";
				if (blnCustomField)
					return "You entered a duplicate custom field. Please choose another field name and try again.";
				if (blnDivision)
					return "You entered a duplicate division name. Please choose another division and try again.";
				if (blnI9Status)
					return "You entered a duplicate status on the I9 form. Please choose another status name and try again.";
				if (blnMaritalStatus)
					return "You entered a duplicate marital status.";
				if (blnInjuryType)
					return "You entered a duplicate injury type. Please choose another type and try again.";
				if (blnInjuryResult)
					return "You entered a duplicate result for an injury. Please choose another result and try again.";
				if (blnSkiil)
					return "You entered a duplicate skill name. Please choose another skill and try again.";
				if (blnRace)
					return "You entered a duplicate race.";
				if (blnDepartment)
					return "You entered a duplicate department name.";
				if (blnJobTitle)
					return "You entered a duplicate job title. Please choose the job title from the drop down menu if it already exists.";
				if (blnSuccessor)
					return "You entered the same person twice as the successor of the current employee.";
				if (blnUniqueField)
					return "You entered a duplicate custom field. Fields must have unique names.";
			}
			#endregion
			#region 547 FOREIGN KEY CONSTRAINTS\CHECK CONSTRAINTS
			else if (e.Number == 547)
			{
				// Every 547 flag is computed before any of them is tested. All names are searched
				// for each 547 error even though at most one sentence is returned in the end.
				bool blnEmploymentHistory_StartEvent = (text.IndexOf("FK_EmployeeCompensation_StartEventID") >= 0);
				bool blnEmploymentHistory_StopEvent = (text.IndexOf("fFK_EmployeeCompensation_StopEventID") >= 0);
				bool blnInvoice = (text.IndexOf("FK_PaymentDetail_Invoice") >= 0);
				bool blnDeduction = (text.IndexOf("FK_EmployeeDeduction_Deduction") >= 0);
				bool blnPaymentExceedsTotal = (text.IndexOf("CK_Payment_AppliedPlusRefundMoreThanTotal") >= 0);
				bool blnEmploymentHistory_Status = (text.IndexOf("FK_EmployeeCompensation_EmploymentStatus") >= 0);
				bool blnTerminationBlankReason = (text.IndexOf("CK_TerminationReason_BlankReason") >= 0);
				// The home and work e-mail checks are separate constraints with separate flags, so
				// users are told which of the two addresses is invalid.
				bool blnPersonEmailHome = (text.IndexOf("CK_Person_HomeEmail") >= 0);
				bool blnPersonEmailWork = (text.IndexOf("CK_Person_WorkEmail") >= 0);
				bool blnOccurrenceBlanks = (text.IndexOf("CK_OccurrenceTypeBlank") >= 0);
				// Despite its flag name, this tracks the base pay range check. The sentence at its
				// return below states the allowed range to users.
				bool blnEmploymentHistory_InOut = (text.IndexOf("CK_EmployeeCompensation_BasePayOutOfRange") >= 0);
				bool blnEmploymentHistory_Position = (text.IndexOf("FK_EmployeeCompensation_Position") >= 0);
                // No other name tested here begins with FK_Employee_Employee, so only that key
                // sets this flag. It gets the manager sentences in both the DELETE and the
                // non-DELETE blocks below.
                bool blnEmployee_Employee = (text.IndexOf("FK_Employee_Employee") >= 0);
				bool blnPayStepLessThan1 = (text.IndexOf("CK_EmployeeCompensation_PayStepLessThan1") >= 0);
				bool blnCompensationCannotBeOTEligible = (text.IndexOf("CK_LeaveType_OTCompCannotBeOTEligible") >= 0);
				bool blnEmployeePosition_CannotPostDate = (text.IndexOf("CK_EmployeePosition_CannotPostDate") >= 0);
				bool blnPositionFTE = (text.IndexOf("CK_Position_FTE") >= 0);
				bool blnEmployeeCompensation_CannotPostDate = (text.IndexOf("CK_EmployeeCompensation_CannotPostDate") >= 0);
				// CK_Constant_FiscalDateInvalid and CK_FiscalDateInvalid are different names.
				// Neither contains the other, since the first has "Constant_" between "CK_" and
				// "Fiscal", so each keeps its own sentence.
				bool blnNoDate = (text.IndexOf("CK_Constant_FiscalDateInvalid") >= 0);
				bool blnNoDUNSNumber = (text.IndexOf("CK_Constant_DUNSNumberInvalid") >= 0);
				bool blnNoEEONumber = (text.IndexOf("CK_Constant_EEOCompanyNumberInvalid") >= 0);
				bool blnLedgerAmount = (text.IndexOf("CK_Ledger_Positive") >= 0);
				bool blnEmployee_Location = (text.IndexOf("FK_Employee_Location") >= 0);
				bool blnEmployee_Work = (text.IndexOf("FK_Employee_Shift") >= 0);
				bool blnEmployeeLeavePlan_LeavePlan = (text.IndexOf("FK_EmployeeLeavePlan_LeavePlan") >= 0);
				bool blnEmergencyPerson = (text.IndexOf("FK_EmployeeEmergencyContact_Employee") >= 0);
				bool blnReasononLOA = (text.IndexOf("FK_EmployeeLeaveUsed_Reason") >= 0);
				bool blnJobCategory = (text.IndexOf("FK_Position_JobCategory") >= 0);
				bool blnUnion = (text.IndexOf("FK_PersonXUnion_Union") >= 0);
				bool blnPositionSkills = (text.IndexOf("FK_PositionSkill_Position") >= 0);
				bool blnRequisition = (text.IndexOf("FK_Requisition_Position") >= 0);
				bool blnCustomField = (text.IndexOf("FK_EmployeeCustomField_CustomField") >= 0);
				bool blnI9 = (text.IndexOf("FK_PersonX_I9Status") >= 0);
				bool blnInjuryType = (text.IndexOf("FK_EmployeeInjury_InjuryType") >= 0);
				bool blnInjuryResult = (text.IndexOf("FK_EmployeeInjury_InjuryResult") >= 0);
				bool blnPersonSkill = (text.IndexOf("FK_PersonXSkill_Skill") >= 0);
				bool blnSkillPositions = (text.IndexOf("FK_PositionSkill_Skill") >= 0);
				bool blnRace = (text.IndexOf("FK_PersonX_Race") >= 0);
				bool blnRequisitionLocation = (text.IndexOf("FK_Requisition_Location") >= 0);
				bool blnRequisitionWork = (text.IndexOf("FK_Requisition_Shift") >= 0);
				bool blnHistoryTimes = (text.IndexOf("CK_EmployeeCompensation_StartStop") >= 0);
				bool blnPositionName = (text.IndexOf("CK_Position_BlankJobTitle") >= 0);
				bool blnSelfSuccessor = (text.IndexOf("CK_EmployeeSuccessor_EmpSucc_NotSame") >= 0);
				bool blnLeavePlanRequired = (text.IndexOf("CK_LeavePlan_Required") >= 0);
				bool blnEmployeePosition_Employee = (text.IndexOf("FK_EmployeePosition_Employee") >= 0);
				bool blnEmployeePosition_Position = (text.IndexOf("FK_EmployeePosition_Position") >= 0);
                bool blnEmployeeStatus_Employee = (text.IndexOf("FK_EmployeeStatus_Employee") >= 0);
				bool blnEmployeeStatus_Status = (text.IndexOf("FK_EmployeeStatus_Status") >= 0);
				bool blnNotValidPeriod = (text.IndexOf("FK_EmployeeCompensation_Period") >= 0);
				bool blnCompensationEmployee = (text.IndexOf("FK_EmployeeCompensation_Employee") >= 0);
				bool blnPersonTest_Test = (text.IndexOf("FK_PersonXTest_Test") >= 0);
				bool blnPersonTest_PersonTest = (text.IndexOf("FK_PersonXTest_PersonX") >= 0);
				bool blnPersonTraining_Training = (text.IndexOf("FK_PersonXTraining_Training") >= 0);
				bool blnPersonTraining_PersonTraining = (text.IndexOf("FK_PersonXTraining_PersonX") >= 0);
				bool blnPersonEducation_PersonEducation = (text.IndexOf("FK_PersonXEducation_PersonX") >= 0);
				bool blnEmployeeReviewIntegrity1 = (text.IndexOf("FK_EmployeeReview_Employee") >= 0);
				bool blnEmployeeReviewIntegrity2 = (text.IndexOf("FK_EmployeeReview_EmployeeReviewType") >= 0);
				bool blnPersonUnion_Union = (text.IndexOf("FK_PersonXUnion_Union") >= 0);
				bool blnPersonUnion_Person = (text.IndexOf("FK_PersonXUnion_PersonX") >= 0);
				bool blnPersonCertification_Person = (text.IndexOf("FK_PersonXCertification_PersonX") >= 0);
				bool blnPersonCertification_Certification = (text.IndexOf("FK_PersonXCertification_Certification") >= 0);
				bool blnCommNumber = (text.IndexOf("FK_EmployeeCommunication_Employee") >= 0);
				// FK_EmployeeTime_Employee is a prefix of FK_EmployeeTime_EmployeeTimeStatus. A
				// message about the status key sets this flag as well as the status flag, so the
				// status test must come first wherever both are tested.
				bool blnTimeCardEmployee = (text.IndexOf("FK_EmployeeTime_Employee") >= 0);
				bool blnSuccessorEmployee = (text.IndexOf("FK_EmployeeSuccessor_Successor") >= 0);
				bool blnSuccessorEmployee2 = (text.IndexOf("FK_EmployeeSuccessor_Employee") >= 0);
				bool blnSuccessorStage = (text.IndexOf("FK_EmployeeSuccessor_EmployeeSuccessorStage") >= 0);
				bool blnChecklistExit_InterviewEmployee = (text.IndexOf("FK_EmployeeChecklistExit_ChecklistExitInterview") >= 0);
				bool blnChecklistExit_Employee = (text.IndexOf("FK_EmployeeChecklistExit_Employee") >= 0);
				bool blnPersonCustomField_CustomField = (text.IndexOf("FK_PersonCustomField_CustomField") >= 0);
				bool blnPersonCustomField_Person = (text.IndexOf("FK_PersonCustomField_Person") >= 0);
				bool blnRatingOnReview = (text.IndexOf("FK_EmployeeReview_EmployeeReviewRating") >= 0);
				bool blnDepartmentNurse = (text.IndexOf("FK_Department_NurseEmployee") >= 0);
				bool blnDepartmentHRCoordinator = (text.IndexOf("FK_Department_HREmployee") >= 0);
				bool blnLocationCity = (text.IndexOf("CK_Location_CityStateZipCountryRequired") >= 0);
				bool blnEmployee_Department = (text.IndexOf("FK_Employee_Department") >= 0);
				bool blnEmployee_Division = (text.IndexOf("FK_Employee_Division") >= 0);
				bool blnDates = (text.IndexOf("CK_EmployeePosition_StopPreceedsStart") >= 0);
				bool blnSecondsPerDay = (text.IndexOf("CK_Shift_SecondsPerDay") >= 0);
				bool blnDaysOn = (text.IndexOf("CK_Shift_DaysOnGreaterThanZero") >= 0);
				bool blnDaysOff = (text.IndexOf("CK_Shift_DaysOffGreaterThanEqualToZero") >= 0);
				bool blnEmptyEquipment = (text.IndexOf("CK_Equipment_Empty_Description") >= 0);
				// This index name also appears under 2627. It is checked here as well, so the
				// equipment text is used when it shows up inside a 547 message.
				bool blnDuplicateEquipment = (text.IndexOf("IX_Equipment_Description") >= 0);
				bool blnLenofNote = (text.IndexOf("CK_EmployeeCommunication_LenOfNote") >= 0);
				bool blnInOutDate = (text.IndexOf("CK_EmployeeTime_InLessThanOut") >= 0);
				bool blnLedgerPositiveNeg = (text.IndexOf("CK_Ledger_CreditOrDebitMustBe0") >= 0);
				bool blnJobName = (text.IndexOf("CK_JobCategory_CategoryNotBlank") >= 0);
				bool blnLanguageName = (text.IndexOf("CK_Language_LanguageNotBlank") >= 0);
				bool blnUnionName = (text.IndexOf("CK_Union_UnionNotBlank") >= 0);
				bool blnRatingName = (text.IndexOf("CK_EmployeeReviewRating_RatingNotBlank") >= 0);
				bool blnReviewTypeName = (text.IndexOf("CK_EmployeeReviewType_TypeNotBlank") >= 0);
				bool blnTestName = (text.IndexOf("CK_Test_TestNotBlank") >= 0);
				bool blnTrainingName = (text.IndexOf("CK_Training_TrainingNotBlank") >= 0);
				bool blnCertificationName = (text.IndexOf("CK_Certification_CertificationNotBlank") >= 0);
				bool blnStageName = (text.IndexOf("CK_EmployeeSuccessorStage_StageNotBlank") >= 0);
				bool blnDivisionName = (text.IndexOf("CK_Division_DivisionNotBlank") >= 0);
				bool blnI9Name = (text.IndexOf("CK_I9Status_StatusNotBlank") >= 0);
				bool blnMaritalStatusName = (text.IndexOf("CK_MaritalStatus_StatusNotBlank") >= 0);
				bool blnRaceName = (text.IndexOf("CK_Race_RaceNotBlank") >= 0);
				bool blnInjuryResultName = (text.IndexOf("CK_InjuryResult_ResultNotBlank") >= 0);
				bool blnInjuryTypeName = (text.IndexOf("CK_InjuryType_TypeNotBlank") >= 0);
				bool blnSkillName = (text.IndexOf("CK_Skill_SkillNotBlank") >= 0);
				bool blnDepartmentName = (text.IndexOf("CK_Department_DepartmentNotBlank") >= 0);
				bool blnShiftName = (text.IndexOf("CK_Shift_ShiftNotBlank") >= 0);
				bool blnLeavePlanEmployees = (text.IndexOf("FK_EmployeeLeavePlan_LeavePlant") >= 0);
				bool blnCOBRAFirstPaymentDueRequired = (text.IndexOf("CK_Employee_COBRAFirstPaymentDueRequired") >= 0);
				bool blnCOBRAExpiresRequired = (text.IndexOf("CK_Employee_COBRAExpiresRequired") >= 0);
				bool blnActivityLength = (text.IndexOf("CK_PersonXActivity_ActivityLength") >= 0);
				bool blnHoliday = (text.IndexOf("CK_Holiday_HolidayNotBlank") >= 0);
				bool blnDayOfMonth = (text.IndexOf("CK_Holiday_DayOfMonth") >= 0);
				bool blnMonthNumber = (text.IndexOf("CK_Holiday_MonthNumber") >= 0);
				bool blnBenefitCOBRA = (text.IndexOf("CK_BenefitStandard_COBRA") >= 0);
				bool blnDependentNegative = (text.IndexOf("CK_PersonX_DependentsNegative") >= 0);
				bool blnCustomFieldsName = (text.IndexOf("CK_CustomField_EmptyName") >= 0);
				bool blnPersonEducation = (text.IndexOf("CK_PersonXEducationContinuing_Blank") >= 0);
				bool blnLeaveLimit2 = (text.IndexOf("CK_LeaveLimit_InvalidLimit") >= 0);
				bool blnConstantLocation = (text.IndexOf("FK_Constant_Location") >= 0);
				bool blnDenialReasonBlankName = (text.IndexOf("CK_Reason_Required") >= 0);
				bool blnTDRPName = (text.IndexOf("CK_TDRP_Blank_Name") >= 0);
				bool blnBenefitName = (text.IndexOf("CK_Benefit_Blank_Name") >= 0);
				bool blnTimeCardMaxOneDay = (text.IndexOf("CK_EmployeeTime_OutMinusInExceeds1Day") >= 0);
				bool blnPayGradeName = (text.IndexOf("CK_PayGrade_NameRequired") >= 0);
				bool blnLeaveLessThanOneDay = (text.IndexOf("CK_EmployeeLeaveUsedItem_SecondsExceedOneDay") >= 0);
				// The hyphens and zeros are literal characters of the constraint name, not a
				// pattern. IndexOf matches them exactly as written.
				bool blnSSN = (text.IndexOf("CK_PersonX_FormatSSNLike000-00-0000") >= 0);
				bool blnAdmin = (text.IndexOf("CK_AdministrativeDateInvalid") >= 0);
				bool blnOperation = (text.IndexOf("CK_OperationalDateInvalid") >= 0);
				bool blnFiscal = (text.IndexOf("CK_FiscalDateInvalid") >= 0);
				bool blnChecklistNewHire = (text.IndexOf("CK_ChecklistNewHire_Blank") >= 0);
				bool blnChecklistExitInterview = (text.IndexOf("CK_ChecklistExitInterview_Blank") >= 0);
				bool blnCalendarRemarkBlankRemark = (text.IndexOf("CK_CalendarRemark_BlankRemark") >= 0);
				bool blnPositionPayGrade = (text.IndexOf("FK_Position_PayGrade") >= 0);
				bool blnUnpaidLeaveCannotBeOTEligible = (text.IndexOf("CK_LeaveType_UnpaidCannotBeOTEligible") >= 0);
				bool blnInAndOutMustBeSameDay = (text.IndexOf("CK_EmployeeTime_InAndOutMustBeSameDay") >= 0);
				bool blnEmployeeNumberRequired = (text.IndexOf("CK_Employee_EmployeeNumberRequired") >= 0);
				bool blnInvalidCarryover = (text.IndexOf("CK_Constant_InvalidCarryover") >= 0);
				bool blnEmployeeLeave_LeaveType = (text.IndexOf("FK_EmployeeLeave_LeaveType") >= 0);
				bool blnEmployeeLeaveUsed_DenialReason = (text.IndexOf("FK_EmployeeLeaveUsed_DenialReason") >= 0);
				bool blnPersonXActivity_PersonXActivityType = (text.IndexOf("FK_PersonXActivity_PersonXActivityType") >= 0);
				bool blnRequisitionNumber = (text.IndexOf("CK_Requisition_NumberEmpty") >= 0);
				bool blnIncompleteFollowUp = (text.IndexOf("CK_Applicant_IncompleteFollowUp") >= 0);
				bool blnPayTable = (text.IndexOf("CK_PayTable_BlankPayTable") >= 0);
				bool blnPayStep = (text.IndexOf("CK_PayStep_BlankStep") >= 0);
				bool blnPersonXLicense_License = (text.IndexOf("FK_PersonXLicense_License") >= 0);
				bool blnEmployeeLeaveUsedItem_Positive = (text.IndexOf("CK_EmployeeLeaveUsedItem_NegativeSeconds") >= 0);
				bool blnCompAdjustName = (text.IndexOf("CK_CompensationAdjustment_Blank") >= 0);
				// The sentence for this constraint tells users how to enter a fixed bonus or
				// adjustment: set the minimum equal to the maximum.
				bool blnAdjMaxGreaterThanMin = (text.IndexOf("CK_EmployeeCompensationAdjustment_MaxLessThanMin") >= 0);
				bool blnPositionStatus = (text.IndexOf("FK_Position_PositionStatus") >= 0);
				bool blnEmploymentHistory_PayStep = (text.IndexOf("FK_EmployeeCompensation_PayStep") >= 0);
				bool blnEmployeeHasApprovedLOAs = (text.IndexOf("FK_EmployeeLeaveUsed_Employee") >= 0);
				bool blnSubfolderBackslashes = (text.IndexOf("CK_Subfolder_BadCharacters") >= 0);
				bool blnFilterName = (text.IndexOf("CK_Filter_NameRequired") >= 0);
				bool blnTimeSchema = (text.IndexOf("CK_TimeSchema_Required") >= 0);
				bool blnFKConstantTimeSchema = (text.IndexOf("FK_Constant_TimeSchemaID") >= 0);
				bool blnFKEmployeeTimeSchema = (text.IndexOf("FK_Employee_TimeSchemaID") >= 0);
				bool blnEmployeeProject = (text.IndexOf("FK_Project_Employee") >= 0);
				// FK_ProjectTask_Project is a prefix of FK_ProjectTask_ProjectTask on the next
				// line. A subtask key message therefore sets both flags, and the tests below must
				// check the subtask flag first.
				bool blnProjectTaskProject = (text.IndexOf("FK_ProjectTask_Project") >= 0);
				bool blnProjectProject = (text.IndexOf("FK_ProjectTask_ProjectTask") >= 0);
				bool blnTimecardProject = (text.IndexOf("FK_EmployeeTime_Project") >= 0);
				bool blnTimecardProjectTask = (text.IndexOf("FK_EmployeeTime_Task") >= 0);
				// The carryover target and carryover source keys differ in the middle of the name,
				// so a message sets at most one of the two flags.
				bool blncarryover = (text.IndexOf("FK_Constant_CarryoverTargetLeaveTypeID") >= 0);
				bool blnReminderEmployee = (text.IndexOf("FK_Reminder_Employee") >= 0);
				bool blnLOAApprovalType = (text.IndexOf("FK_EmployeeLeaveUsed_LeaveApprovalType") >= 0);
				bool blnProjectLocation = (text.IndexOf("FK_Project_Location") >= 0);
				bool blnProjectClass = (text.IndexOf("FK_Project_Class") >= 0);
				bool blnFKCategory = (text.IndexOf("FK_EmployeeTime_Type") >= 0);
				// CK_TimeType_Blank is a prefix of CK_TimeType_BlankAbbr on the next line. A blank
				// abbreviation therefore sets both flags, which is why the abbreviation test runs
				// first below.
				bool blnTimeTypeRequiredType = (text.IndexOf("CK_TimeType_Blank") >= 0);
				bool blnTimeTypeRequiredAbbr = (text.IndexOf("CK_TimeType_BlankAbbr") >= 0);
				bool blnEmployeeTimeStatus = (text.IndexOf("FK_EmployeeTime_EmployeeTimeStatus") >= 0);
				bool blnNoteClass = (text.IndexOf("FK_Note_Class") >= 0);
				bool blnCOBRAQE1 = (text.IndexOf("FK_Employee_COBRAQE1") >= 0);
				bool blnCOBRAQE2 = (text.IndexOf("FK_Employee_COBRAQE2") >= 0);
				bool blnInOutBoard = (text.IndexOf("FK_InOutStatus_Employee") >= 0);
				bool blnFSLA = (text.IndexOf("CK_FLSA_Blank") >= 0);
				bool blnValidateTemplate2 = (text.IndexOf("CK_ReportTemplate2_TemplateNotBlank") >= 0);
				bool blnValidateTemplate4 = (text.IndexOf("CK_ReportTemplate4_TemplateNotBlank") >= 0);
				bool blnExpenseAccount = (text.IndexOf("FK_EmployeeExpense_Account") >= 0);
				bool blnExpenseProject = (text.IndexOf("FK_EmployeeExpense_Project") >= 0);
				bool blnOccOccType = (text.IndexOf("FK_Occurrence_OccurrenceType") >= 0);
				bool blnPersonLanguage = (text.IndexOf("FK_PersonX_Language") >= 0);
				bool blnReviewer = (text.IndexOf("FK_EmployeeReview_ReviewedByEmployee") >= 0);
				bool blnAmtDue = (text.IndexOf("CK_Invoice_PaymentsPlusCreditsGreaterThanTotal") >= 0);
				// The two in/out keys use the same words in opposite order. They are different
				// constraints and set different flags with different sentences.
				bool blnStatusInOutBoard = (text.IndexOf("FK_Employee_InOutStatus") >= 0);
				bool blnInjuredEmployee = (text.IndexOf("FK_EmployeeInjury_InjuredEmployeeID") >= 0);
				bool blnInjuryLocation = (text.IndexOf("FK_EmployeeInjury_LocationID") >= 0);
				bool blnInjuryDepartment = (text.IndexOf("FK_EmployeeInjury_DepartmentID") >= 0);
				bool blnInjuryPosition = (text.IndexOf("FK_EmployeeInjury_PositionID") >= 0);
				bool blnInjuryCreatorPosition = (text.IndexOf("FK_EmployeeInjury_CreatorPositionID") >= 0);
				bool blnInjuryTypeID = (text.IndexOf("FK_EmployeeInjury_TypeID") >= 0);
				bool blnInjuryResultID = (text.IndexOf("FK_EmployeeInjury_ResultID") >= 0);
				bool blnInjuryEmployee = (text.IndexOf("FK_EmployeeInjury_CreatorEmployeeID") >= 0);
				bool blnInjuryFacility = (text.IndexOf("FK_EmployeeInjury_MedicalFacilityID") >= 0);
				bool blnInjuryManager = (text.IndexOf("FK_EmployeeInjury_ManagerID") >= 0);
				bool blnInjuryShift = (text.IndexOf("fFK_EmployeeInjury_ShiftID") >= 0);
				bool blnEmployeeInvoices = (text.IndexOf("FK_Invoice_Employee") >= 0);
				bool blnEmployeeLeaveUsed_Employee = (text.IndexOf("FK_EmployeeLeave_Employee") >= 0);
				bool blnCarryOverSource = (text.IndexOf("FK_Constant_CarryoverSourceLeaveTypeID") >= 0);
				bool blnExpenseReimbursementApproved = (text.IndexOf("CK_EmployeeExpense_ReimbursementApproved") >= 0);
				// The holiday plan key on holidays and the holiday plan key on employees get
				// distinct sentences in both foreign key blocks below. For example, a DELETE
				// blocked by employees asks users to change those employees' plan first.
				bool blnholidayPlan = (text.IndexOf("FK_Holiday_HolidayPlan") >= 0);
				bool blnemployeePlan = (text.IndexOf("FK_Employee_HolidayPlan") >= 0);
				// Every 547 flag is tested in a fixed order and the first hit wins. A message
				// naming two constraints gets the message of whichever flag is tested first, so
				// moving a test changes which text users see.
				if (blnExpenseReimbursementApproved)
					return "Reimbursed expenses must be approved. Clear the reimbursement date or change the status to approved.";
				// Invoice overpayment and payment overrun are separate check constraints. A
				// message naming only one sets only one flag, so this order matters only when both
				// names appear.
				if (blnAmtDue)
					return "Overpayment. The amount of money applied and/or credited against an invoice cannot exceed the invoice's balance. Decrease the applied payment/refund or increase the invoice total and try again.";
				if (blnPaymentExceedsTotal)
					return "The amount of money applied and/or refunded cannot exceed the total payment. Check the 'Applied' and 'Payment' amounts, and try again.";
				if (blnTerminationBlankReason)
					return "The reason cannot be left blank. Name the reason or delete it and try again.";
				if (blnPersonEmailHome)
					return "The home e-mail address is invalid. Clear it or enter a valid e-mail address.";
				if (blnPersonEmailWork)
					return "The work e-mail address is invalid. Clear it or enter a valid e-mail address.";
				if (blnOccurrenceBlanks)
					return "Occurrence types and abbreviations cannot be left blank.";
				if (blnFSLA)
					return "FLSA status name cannot be left blank.";
				if (blnValidateTemplate2 || blnValidateTemplate4)
					return "Template name cannot be left blank.";
				// The stated range is fixed text. If the database check changes its bounds, this
				// sentence has to change with it, because nothing here reads the limits from the
				// server.
				if (blnEmploymentHistory_InOut)
					return "Invalid base pay. Pay must be set between 0 and 10 billion.";
				if (blnLanguageName)
					return "The language name cannot be left blank. Delete the entry and try again.";
				// Must stay before the next test. A blank abbreviation sets both time type flags,
				// so this order gives the abbreviation sentence; swapped, users would be told the
				// type name is blank instead.
				if (blnTimeTypeRequiredAbbr)
					return "The abbreviation cannot be left blank. Name the abbreviation and try again.";
				if (blnTimeTypeRequiredType)
					return "The type cannot be left blank. Name the type and try again.";
				if (blnTimeSchema)
					return "The schema name cannot be left blank. Name the schema and try again.";
				if (blnFilterName)
					return "The filter name cannot be left blank. Name the filter and try again.";
				// The escapes make one backslash and one double quote appear, so users see the
				// list \/:*?"<>| as the forbidden characters.
				if (blnSubfolderBackslashes)
					return "Files and folders cannot contain \\/:*?\"<>|  Correct the folder name and try again.";
				if (blnAdjMaxGreaterThanMin)
					return "Maximum cannot be less than minimum. If the bonus/adjustment is constant then set minimum to the same value as maximum.";
				if (blnCompAdjustName)
					return "The adjustment/bonus cannot be left blank. Please enter a name for the adjustment/bonus.";
				if (blnEmployeeLeaveUsedItem_Positive)
					return "Used leave entries on LOAs cannot be negative. Correct the negative value and try again.";
				if (blnIncompleteFollowUp)
					return "Follow up information (Next Stage, Owner, Due) is incomplete.";
				if (blnRequisitionNumber)
					return "Requisition numbers cannot be left blank. Enter a requisition number.";
				if (blnEmployeeNumberRequired)
					return "Employee numbers cannot be left blank. Enter an employee number.";
				if (blnPayStepLessThan1)
					return "Pay step must be greater than 0.";
				if (blnInAndOutMustBeSameDay)
					return "In and out must be on the same day. For second shift employees, break the single entry into two entries.";
				if (blnUnpaidLeaveCannotBeOTEligible)
					return "Unpaid leave cannot be OT eligible.";
				if (blnCompensationCannotBeOTEligible)
					return "Leave cannot be OT compensation and OT eligible.";
				// Like the base pay range, the 0.01 to 2.00 FTE bounds are stated here as fixed
				// text and must track the check constraint by hand.
				if (blnPositionFTE)
					return "FTE must be between 0.01 and 2.00. FTE is usually either 1.00 for full time or 0.50 for half time. Change the FTE and try again.";
				if (blnEmployeeLeavePlan_LeavePlan)
					return "You cannot delete this leave plan because an employee is associated with it.";
				if (blnLeavePlanRequired)
					return "Leave plan name cannot be left blank.";
				if (blnCalendarRemarkBlankRemark)
					return "Remarks cannot be left blank.";
				// The exit interview and new hire checklist checks share the same sentence, so
				// users are not told which checklist held the blank item.
				if (blnChecklistExitInterview)
					return "A checklist item was left blank. Delete the item and try again.";
				if (blnChecklistNewHire)
					return "A checklist item was left blank. Delete the item and try again.";
				if (blnAdmin)
					return "The month and day for the administrative year is invalid. Change the month and day.";
				if (blnFiscal)
					return "The month and day for the fiscal year is invalid. Change the month and day.";
				if (blnOperation)
					return "The month and day for the operational year is invalid. Change the month and day.";
				if (blnSSN)
					return "SSNs must be in the format 000-00-0000. Please correct the SSN and try again.";
				// The sentence points users to a separate adjustment screen for amounts beyond one
				// day, because a single leave entry must be above zero and no longer than a day.
				if (blnLeaveLessThanOneDay)
					return "A leave entry cannot be zero and cannot exceed one day. If you want to enter a large adjustment then close this window and click Leave > Enter Adjustment.";
				if (blnPayGradeName)
					return "The name of a pay grade cannot be left blank. Please enter a name.";
				// For a timecard entry, "out" must be within one day of "in". Users are told to
				// split a longer span into two entries.
				if (blnTimeCardMaxOneDay)
					return "For a timecard entry, \"out\" must be within one day of \"in\". Correct the entry or break the single entry up into two different entries.";
				if (blnBenefitName)
					return "The name of the benefit cannot be left blank. Please enter a name.";
				if (blnTDRPName)
					return "The name of the TDRP cannot be left blank. Please enter a name.";
				if (blnDenialReasonBlankName)
					return "The reason field cannot be left blank. Please enter a reason.";
				if (blnLeaveLimit2)
					return "Limits that are continuously applied cannot be set to 0. Change or remove the limit.";
				if (blnPersonEducation)
					return "You must specify a course.";
				if (blnEmployeePosition_CannotPostDate)
					return "Position history cannot be post dated. Change the start date so that it is today or earlier and try again.";
				if (blnCustomFieldsName)
					return "The name of a custom field cannot be left blank. Fill in the blanks and try again.";
				if (blnDependentNegative)
					return "Dependents cannot be negative. Change dependents and try again.";
				if (blnBenefitCOBRA)
					return "A benefit cannot be marked as both COBRA health and COBRA dental. Uncheck one of the COBRA options and try again.";
				if (blnEmployeeCompensation_CannotPostDate)
					return "Compensation history cannot be post dated. Change the effective date so that it is today or earlier and try again.";
				if (blnCOBRAFirstPaymentDueRequired)
					return "When tracking COBRA, you must specify the date that the first COBRA payment is due.";
				if (blnCOBRAExpiresRequired)
					return "When tracking COBRA, you must specify the date that COBRA expires.";
				// This is the constant table's fiscal date check, separate from the blnFiscal test
				// above. Each gets its own sentence.
				if (blnNoDate)
					return "The fiscal year starting month\\day is not valid.";
				// The formats quoted to users, 00-000-0000 and 000000-0 on the next return, are
				// fixed text and must match the constraint definitions.
				if (blnNoDUNSNumber)
					return "The DUNS Number is invalid. It must be in the format 00-000-0000.";
				if (blnNoEEONumber)
					return "The EEO Company Number is invalid. It must be in the format 000000-0.";
				if (blnLocationCity)
					return "City, State\\Region, Zip\\Postal Code and Country are all required.";
				if (blnLedgerPositiveNeg)
					return "One ledger entry cannot contain both a credit and a debit.";
				if (blnLedgerAmount)
					return "All ledger entries must be nonnegative. Consider making your credit a debit or visa versa.";
				if (blnEmptyEquipment)
					return "The equipment could not be added because the description field was left blank. Please fill out the description field and try again.";
				if (blnDuplicateEquipment)
					return "The equipment could not be added because another equipment with the same description already exists in the database. Please rename the description and try again.";
				if (blnDates)
					return "An entry in the position history is invalid. Stop cannot preceed start. Check the start and stop dates and try again.";
				// The three shift checks give separate sentences: seconds per day and days on must
				// be above zero, and days off may be zero but not negative.
				if (blnSecondsPerDay)
					return "The number of seconds per day should be more than 0.";
				if (blnDaysOn)
					return "The number of days at work should be more than 0.";
				if (blnDaysOff)
					return "The number of days off work cannot be less than 0.";
				if (blnLenofNote)
					return "The note field cannot be left blank.";
				if (blnInOutDate)
					return "Time Out cannot be less than Time In.";
				if (blnJobName)
					return "The Job Category field cannot be left blank. Please enter a valid job category.";
				if (blnUnionName)
					return "The Union field cannot be left blank. Please enter a valid union.";
				if (blnRatingName)
					return "The Review Rating field cannot be left blank. Please enter a valid rating for the review.";
				if (blnReviewTypeName)
					return "The Review Type field cannot be left blank. Please enter a valid type for the review.";
				if (blnTestName)
					return "The Test field cannot be left blank. Please enter a valid test name.";
				if (blnTrainingName)
					return "The Training field cannot be left blank. Please enter a valid training name.";
				if (blnCertificationName)
					return "The Certification field cannot be left blank. Please enter a valid certification name.";
				if (blnStageName)
					return "The Successor's Stage field cannot be left blank. Please enter a valid stage.";
				if (blnDivisionName)
					return "The Division field cannot be left blank. Please enter a valid division.";
				if (blnI9Name)
					return "The I9 Status field cannot be left blank. Please enter a valid status.";
				if (blnMaritalStatusName)
					return "The Marital Status field cannot be left blank. Please enter a valid status.";
				if (blnRaceName)
					return "The Race field cannot be left blank. Please enter a valid race.";
				if (blnInjuryResultName)
					return "The Injury Result field cannot be left blank. Please enter a valid result for the injury.";
				if (blnInjuryTypeName)
					return "The Injury Type field cannot be left blank. Please enter a valid type for the injury.";
				if (blnSkillName)
					return "The Skill field cannot be left blank. Please enter a valid skill.";
				if (blnDepartmentName)
					return "The Department field cannot be left blank. Please enter a valid department.";
				if (blnShiftName)
					return "The Shift field cannot be left blank. Please enter a valid shift.";
				if (blnHistoryTimes)
					return "The stop day cannot be earlier in date than the start day.";
				if (blnPositionName)
					return "Please enter a job title for the employee.";
				if (blnSelfSuccessor)
					return "The current employee and his successor cannot be the same person.";
				if (blnActivityLength)
					return "The Activity field cannot be left blank.";
				if (blnHoliday)
					return "The holiday field cannot be left blank.";
				// The day-of-month and month-number holiday checks report separately, so users
				// learn whether the day or the month was out of range.
				if (blnDayOfMonth)
					return "The day number specified for a month exceeds the maximum number of days in that month.";
				if (blnMonthNumber)
					return "Invalid Month. Please select a month between January and December.";
				if (blnPayStep)
					return "The name of a pay step cannot be left blank. Please enter a name.";
				// Last check-constraint test. Past this point only foreign key flags remain, and
				// whether the wording is about deleting or about a missing row depends on
				// blnDelete.
				if (blnPayTable)
					return "The name of the pay table cannot be left blank. Please enter a name.";
				// Foreign key names reach this point only when no check-constraint flag above
				// matched. The same key is then explained by which statement failed: a DELETE
				// means the row is still referenced, anything else means the referenced row is
				// gone.
				if (blnDelete)
				{
					// Each key in this block has a counterpart in the block below, worded as "was
					// deleted" or "does not exist". A key added to one block needs the other too,
					// or its raw message shows for that kind of statement.
					if (blnemployeePlan)
						return "You cannot delete this plan because employees are associated with it. Change the plan for the affected employees and try again.";
					if (blnholidayPlan)
						return "You cannot delete this plan because holidays are associated with it. Delete the holidays first and try again.";
					if (blnCarryOverSource)
						return "You cannot delete this leave type because it is specified as a carryover account. Clear the carryover account on the limits and try again.";
					if (blnEmployeeInvoices)
						return "You cannot delete this employee because he/she is associated with an invoice.";
					if (blnInjuredEmployee)
						return "You cannot delete this employee because he/she is associated with at least one injury record (Injury.InjuredEmployeeID).";
					if (blnInjuryLocation)
						return "You cannot delete this location because it is associated with at least one injury record.";
					if (blnInjuryDepartment)
						return "You cannot delete this department because it is associated with at least one injury record.";
					if (blnInjuryPosition)
						return "You cannot delete this position because it is associated with at least one injury record (Injury.PositionID).";
					if (blnInjuryCreatorPosition)
						return "You cannot delete this position because it is associated with at least one injury record (Injury.CreatorPositionID).";
					if (blnInjuryTypeID)
						return "You cannot delete this type because it is associated with at least one injury record.";
					if (blnInjuryResultID)
						return "You cannot delete this result because it is associated with at least one injury record.";
					if (blnInjuryEmployee)
						return "You cannot delete this employee because he/she is associated with at least one injury record (Injury.CreatorEmployeeID).";
					if (blnInjuryFacility)
						return "You cannot delete this facility because it is associated with at least one injury record.";
					if (blnInjuryManager)
						return "You cannot delete this employee because he/she is associated with at least one injury record (Injury.ManagerID).";
					if (blnInjuryShift)
						return "You cannot delete this shift because it is associated with at least one injury record.";
					if (blnStatusInOutBoard)
						return "You cannot delete this status option because it is associated with at least one employee. Find the employee in the In/Out board, change his status, and try again.";
					// The start and stop event keys give identical DELETE sentences, since either
					// one keeps an event in use by employment history.
					if (blnEmploymentHistory_StartEvent)
						return "You cannot delete this event because employment history is associated with it. Reassign existing employment history and try again.";
					if (blnEmploymentHistory_StopEvent)
						return "You cannot delete this event because employment history is associated with it. Reassign existing employment history and try again.";
					if (blnInvoice)
						return "You cannot delete this invoice because payments have already been applied against it. Unapply the payments and try to delete the invoice again.";
					if (blnDeduction)
						return "You cannot delete this deduction because it has been assigned to employees. Delete the individual employee deductions and try again.";
					if (blnEmploymentHistory_Status)
						return "You cannot delete this status because it is a assigned to an entry in an employee's compensation tab.";
					if (blnReviewer)
						return "You cannot delete this person because he/she has been assigned to someone's review history. Inactivate him/her instead.";
					if (blnPersonLanguage)
						return "You cannot delete this language because it is selected as someone's primary language.";
					if (blnOccOccType)
						return "You cannot delete this type because occurrences are associated with it.";
					if (blnExpenseProject)
						return "You cannot delete this project because expenses are associated with it.";
					if (blnExpenseAccount)
						return "You cannot delete this account because expenses are associated with it.";
					if (blnInOutBoard)
						return "You cannot delete this status because an employee is associated with it.";
					// In this block both COBRA qualifying event keys share one sentence. The
					// non-DELETE block below tells them apart as the first and last qualifying
					// event.
					if (blnCOBRAQE1)
						return "You cannot delete this event because an employee is associated with it.";
					if (blnCOBRAQE2)
						return "You cannot delete this event because an employee is associated with it.";
					if (blnNoteClass)
						return "You cannot delete this category because notes are associated with it.";
					// Tested before the time card employee flag near the end of this block. A
					// status key message also sets that flag, so only this order gives the status
					// sentence; the block below keeps the same order.
					if (blnEmployeeTimeStatus)
						return "You cannot delete this status entry because time is associated with it.";
					if (blnFKCategory)
						return "You cannot delete this type because it is associated with at least one timecard entry.";
					if (blnProjectClass)
						return "You cannot delete this class because it is associated with at least one project. ";
					if (blnProjectLocation)
						return "You cannot delete this location because it is associated with at least one project.";
					if (blnLOAApprovalType)
						return "You cannot delete his leave approval type because leave is associated with it.";
					if (blnReminderEmployee)
						return "You cannot delete this employee because he/she is associated with automatically generated reminders. Please click Company > Settings, choose reminders, and unassign him.";
					if (blncarryover)
						return "You cannot delete this type of leave because it is specified as a carryover account. Clear the carryover accounts and try again.";
					if (blnTimecardProjectTask)
						return "You cannot delete this task because employee time is associated with it.";
					if (blnTimecardProject)
						return "You cannot delete this project because employee time is associated with it.";
					// The subtask key also sets the project task flag tested next. Checking the
					// subtask flag first keeps the subtask sentence, and the non-DELETE block
					// keeps the same order.
					if (blnProjectProject)
						return "You cannot delete this task because it contains  subtasks. Reassign the subtasks and try again.";
					if (blnProjectTaskProject)
						return "You cannot delete this project because it contains tasks. Delete the tasks and try again.";
					if (blnEmployeeProject)
						return "You cannot delete this employee because he/she is assigned as a project manager.";
					if (blnFKEmployeeTimeSchema)
						return "You cannot delete this schema because it is used for at least one employee.";
					if (blnFKConstantTimeSchema)
						return "You cannot delete this schema because it is selected as the company default. Change the company default and try again.";
					if (blnConstantLocation)
						return "You cannot delete this location because it is selected as the company headquarters. Edit this location to reflect your actual headquarters information.";
					if (blnEmployeeHasApprovedLOAs)
						return "The employee cannot be deleted because he approved or denied at least one leave request.";
					if (blnEmploymentHistory_PayStep)
						return "The pay step cannot be deleted because it is assigned to at least one entry in an employee's compensation history.";
					if (blnPositionStatus)
						return "The status cannot be deleted because it is assigned to at least one position.";
					if (blnPersonXLicense_License)
						return "You cannot delete this license because people are associated with it.";
					if (blnPersonXActivity_PersonXActivityType)
						return "You cannot delete this type because activities are associated with it.";
					if (blnEmploymentHistory_Position)
						return "You cannot delete this position because an employee is associated with it.";
					if (blnEmployeeLeaveUsed_DenialReason)
						return "You cannot delete this denial reason because used leave is associated with it. You would need to change the associated leave. Consider renaming the denial reason instead of deleting it.";
					if (blnEmployeeLeave_LeaveType)
						return "You cannot delete this type of leave because a used leave record is associated with it.";
					// A DELETE blocked by the self-referencing employee key means subordinates
					// still point to this employee. The sentence asks users to reassign each
					// subordinate before trying again.
					if (blnEmployee_Employee)
						return "A manager cannot be deleted. For each of his subordinates, change the manager and try again.";
					if (blnPositionPayGrade)
						return "You cannot delete this pay grade because a position is associated with it.";
					if (blnEmployee_Work)
						return "You cannot delete this shift because an employee is associated with it.";
					if (blnEmployee_Location)
						return "You cannot delete this location because an employee is associated with it.";
					if (blnEmergencyPerson)
						return "Emergency contacts are associated with this employee. Delete the emergency contacts and try again.";
					if (blnReasononLOA)
						return "Leaves of absence are associated with this reason. Find the leaves of absence that are associated with this reason, change their reason, and try again.";
					if (blnJobCategory)
						return "You cannot delete this job category because an employee exists in it.";
					if (blnUnion)
						return "You cannot delete this union because an employee exists in it.";
					if (blnPositionSkills)
						return "You cannot delete this position because there is a skill that is associated with it.";
					if (blnRequisition)
						return "You cannot delete this position because a requisition is associated with it.";
					if (blnCustomField)
						return "You cannot delete this custom field because there is an employee associated with it.";
					if (blnI9)
						return "You cannot delete this I9 Status because there is an employee associated with it.";
					if (blnInjuryType)
						return "You cannot delete this injury type because a current employee has an injury of this type.";
					if (blnInjuryResult)
						return "You cannot delete this injury result because an employee is associated with it.";
					if (blnPersonSkill)
						return "You cannot delete this skill because an employee is associated with it.";
					if (blnSkillPositions)
						return "You cannot delete this skill because a position is associated with it.";
					if (blnRace)
						return "You cannot delete this race because a person exists who belongs to this race.";
					if (blnRequisitionLocation)
						return "You cannot delete this location because a requisition is associated with it.";
					if (blnRequisitionWork)
						return "You cannot delete this shift because an employee has placed a request for the same.";
					if (blnEmployeePosition_Employee)
						return "You cannot delete the position because an employee is associated with it.";
					if (blnEmployeePosition_Position)
						return "You cannot delete the position because an employee was associated with it in the past.";
					if (blnEmployeeStatus_Employee)
						return "You cannot delete this status because an employee has the same.";
					if (blnEmployeeStatus_Status)
						return "You cannot delete this status because an employee had it in the past.";
					if (blnNotValidPeriod)
						return "You cannot delete this compensation because a pay period is associated with it.";
					if (blnCompensationEmployee)
						return "You cannot delete this compensation because an employee is associated with it.";
					if (blnPersonTest_Test)
						return "You cannot delete this test because a person took it in the past. He has a record associated with it.";
					if (blnPersonTest_PersonTest)
						return "You cannot delete this test because a person is associated with it.";
					if (blnPersonTraining_Training)
						return "You cannot delete this training type because a person is associated with it.";
					if (blnPersonTraining_PersonTraining)
						return "You cannot delete this training type because a person is associated with it.";
					if (blnPersonEducation_PersonEducation)
						return "You cannot delete this education information becuase a person is associated with it.";
					// The doubled backslash prints he\she in the sentence.
					if (blnEmployeeReviewIntegrity1)
						return "You cannot delete this employee because he\\she is recorded in another employee's review (in the REVIEWED BY field).";
					if (blnEmployeeReviewIntegrity2)
						return "You cannot delete this review type because an employee review exists with the same type.";
					if (blnPersonUnion_Union)
						return "You cannot delete this union because a person is associated with it.";
					if (blnPersonUnion_Person)
						return "You cannot delete this union because a person exists in it.";
					if (blnPersonCertification_Person)
						return "You cannot delete the certification because a person is associated with it.";
					if (blnPersonCertification_Certification)
						return "You cannot delete this certification because an employee had it in the past.";
					if (blnCommNumber)
						return "You cannot delete this employee communication because an employee is associated with it.";
					if (blnTimeCardEmployee)
						return "You cannot delete this employee because time entries are associated with him/her.";
					if (blnSuccessorEmployee)
						return "You cannot delete this successor because this employee succeeds another.";
					if (blnSuccessorEmployee2)
						return "You cannot delete this successor because he is associated with another employee.";
					if (blnSuccessorStage)
						return "You cannot delete this successor stage because a successor is associated with it.";
					if (blnChecklistExit_InterviewEmployee)
						return "You cannot delete this checklist because an exit interview is associated with it.";
					if (blnChecklistExit_Employee)
						return "You cannot delete this checklist becuase an employee is associated with it.";
					if (blnPersonCustomField_CustomField)
						return "You cannot delete this custom field because a person belonged to it in the past.";
					if (blnPersonCustomField_Person)
						return "You cannot delete this custom field because it is associated with a person.";
					if (blnRatingOnReview)
						return "You cannot delete this review rating because an employee review uses this rating.";
					if (blnDepartmentNurse)
						return "You cannot delete this nurse because he/she has a current employee as a patient.";
					if (blnDepartmentHRCoordinator)
						return "You cannot delete this HR Coordinator because he/she is the coordinator for other employees.";
					if (blnEmployee_Department)
						return "You cannot delete this department because there is an employee working in it.";
					if (blnEmployee_Division)
						return "You cannot delete this division because there is an employee associated with it.";
					if (blnLeavePlanEmployees)
						return "This plan cannot be deleted because employees are participating in it.";
					// Last DELETE test. A DELETE that matches none of these keys leaves text as
					// the raw server message.
					if (blnEmployeeLeaveUsed_Employee)
						return "The employee could not be deleted because he is associated with a leave adjustment.";
				}
				else
				{
					// Used for every 547 message without uppercase DELETE in it, such as an INSERT
					// or UPDATE whose value points at a row that no longer exists. The sentences
					// ask users to pick another value.
					if (blnemployeePlan)
						return "The holiday plan that you selected has been deleted. Select a different holiday plan and try again.";
					if (blnholidayPlan)
						return "The plan that you selected has been deleted. Select a different holiday plan and try again.";
					if (blnCarryOverSource)
						return "The type that you selected as a carryover account has been deleted. Select a different carryover type and try again.";
					if (blnEmployeeLeaveUsed_Employee)
						return "The employee was deleted. Select a different employee and try again.";
					if (blnEmployeeInvoices)
						return "The employee was deleted. Select a different employee and try again.";
					if (blnInjuredEmployee)
						return "The injured employee was deleted. Select a different employee and try again.";
					if (blnInjuryLocation)
						return "The location was deleted. Select a different location and try again.";
					if (blnInjuryDepartment)
						return "The department was deleted. Select a different department and try again.";
					if (blnInjuryPosition)
						return "The position was deleted. Select a different position and try again (Injury.PositionID).";
					if (blnInjuryCreatorPosition)
						return "The position was deleted. Select a different position and try again (Injury.CreatorPositionID).";
					if (blnInjuryTypeID)
						return "The injury type was deleted. Select a different type and try again.";
					if (blnInjuryResultID)
						return "The injury result was deleted. Select a different result and try again.";
					if (blnInjuryEmployee)
						return "The employee was deleted. Select a different employee and try again (Injury.CreatorEmployeeID).";
					if (blnInjuryFacility)
						return "The facility was deleted. Select a different facility and try again.";
					if (blnInjuryManager)
						return "The employee was deleted. Select a different employee and try again (Injury.ManagerID).";
					if (blnInjuryShift)
						return "The shift was deleted. Select a different shift and try again.";
					if (blnStatusInOutBoard)
						return "The status was deleted. Select a different status and try again.";
					if (blnInvoice)
						return "The invoice was deleted. Select a different invoice and try again.";
					if (blnDeduction)
						return "The deduction was deleted. Select a different deduction and try again.";
					if (blnEmploymentHistory_Status)
						return "The employment status was deleted. Select a different status and try again.";
					if (blnReviewer)
						return "The reviewing employee was deleted. Select a different employee and try again.";
					if (blnPersonLanguage)
						return "The language was deleted. Select a different language and try again.";
					if (blnOccOccType)
						return "The occurrence type was deleted. Select a different type and try again.";
					if (blnExpenseProject)
						return "The project was deleted. Select a different project and try again.";
					if (blnExpenseAccount)
						return "The expense account was deleted. Select a different account and try again.";
					if (blnInOutBoard)
						return "The status was deleted. Select a different status and try again.";
					// Here the two COBRA keys are told apart as the first and last qualifying
					// event, unlike the shared DELETE sentence above.
					if (blnCOBRAQE1)
						return "The event was deleted. Select a different COBRA first qualifying event and try again.";
					if (blnCOBRAQE2)
						return "The event was deleted. Select a different COBRA last qualifying event and try again.";
					if (blnNoteClass)
						return "The category was deleted. Select a different category and try again.";
					// Placed before the time card employee test further down for the same prefix
					// reason as in the DELETE block.
					if (blnEmployeeTimeStatus)
						return "The status was deleted. Select a different status and try again.";
					if (blnFKCategory)
						return "The type was deleted. Select a different type and try again.";
					if (blnProjectClass)
						return "The class was deleted. Select a different class and try again.";
					if (blnProjectLocation)
						return "The location was deleted. Select a different location and try again.";
					if (blnLOAApprovalType)
						return "The leave approval type was deleted. Select a different type and try again.";
					if (blnReminderEmployee)
						return "The employee was deleted. Select a different employee and try again.";
					if (blncarryover)
						return "The type of leave was deleted. Select a different type and try again.";
					if (blnTimecardProjectTask)
						return "The task was deleted. Select a different task and try again.";
					if (blnTimecardProject)
						return "The project was deleted. Select a different project and try again.";
					// Same order as in the DELETE block: the parent task key is tested before the
					// project key, whose name it contains.
					if (blnProjectProject)
						return "The parent task was deleted. Select a different parent and try again.";
					if (blnProjectTaskProject)
						return "The project was deleted. Select a different project and try again.";
					if (blnEmployeeProject)
						return "The employee was deleted. Select a different project manager and try again.";
					if (blnFKEmployeeTimeSchema)
						return "The schema was deleted. Select a different schema and try again.";
					if (blnFKConstantTimeSchema)
						return "The schema was deleted. Select a different schema and try again.";
					if (blnConstantLocation)
						return "The location was deleted. Select a different location and try again.";
					if (blnEmployeeHasApprovedLOAs)
						return "The employee was deleted. Change the authorizing employee and try again.";
					if (blnEmploymentHistory_PayStep)
						return "The pay step was deleted. Change the pay step and try again.";
					if (blnPositionStatus)
						return "The status was deleted. Change the status and try again.";
					if (blnPersonXLicense_License)
						return "The license has been deleted. Change the license and try again.";
					if (blnPersonXActivity_PersonXActivityType)
						return "The activity type has been deleted. Change the type and try again.";
					if (blnPositionPayGrade)
						return "The pay grade does not exist.";
					if (blnEmployeeLeaveUsed_DenialReason)
						return "The reason for denial has been deleted. Change the reason for denial and try again.";
					if (blnEmployeeLeave_LeaveType)
						return "One of the types of leave has been deleted. Check the types of leave and try again.";
					// The self-referencing employee key on insert or update means the chosen
					// manager row is missing, so users are asked to pick another manager.
					if (blnEmployee_Employee)
						return "The manager does not exist. Select a different manager and try again.";
					if (blnEmployee_Location)
						return "The location does not exist.";
					if (blnEmergencyPerson)
						return "The emergency contact could not be added because the employee does not exist. Cancel out of this emergency contact and refresh the list of employees.";
					if (blnReasononLOA)
						return "The leave of absence could not be added because the reason does not exist. Choose a different reason and try again.";
					if (blnJobCategory)
						return "The job category does not exist.";
					if (blnUnion)
						return "The union does not exist.";
					if (blnPositionSkills)
						return "The position does not exist.";
					if (blnRequisition)
						return "The position does not exist.";
					if (blnCustomField)
						return "The custom field does not exist.";
					if (blnI9)
						return "The I9 Status does not exist.";
					if (blnInjuryType)
						return "The injury type does not exist.";
					if (blnInjuryResult)
						return "The injury result does not exist.";
					if (blnPersonSkill)
						return "The skill does not exist.";
					if (blnSkillPositions)
						return "The skill does not exist.";
					if (blnRace)
						return "The race does not exist.";
					if (blnRequisitionLocation)
						return "The location does not exist.";
					if (blnRequisitionWork)
						return "The shift does not exist.";
					if (blnEmployeePosition_Employee)
						return "The employee does not exist.";
					if (blnEmployeePosition_Position)
						return "The position does not exist.";
					if (blnEmployeeStatus_Employee)
						return "The employee does not exist.";
					if (blnEmployeeStatus_Status)
						return "The employee status does not exist.";
					if (blnNotValidPeriod)
						return "The compensation period is not valid.";
					if (blnCompensationEmployee)
						return "The employee does not exist.";
					if (blnPersonTest_Test)
						return "The test does not exist. Please create one with this name or choose another that exists.";
					if (blnPersonTest_PersonTest)
						return "The person does not exist. Please refresh the list of persons and try again.";
					if (blnPersonTraining_Training)
						return "The training type does not exist. Please create one with this name or choose another that exists.";
					if (blnPersonTraining_PersonTraining)
						return "The person does not exist. Please refresh the list of persons and try again.";
					if (blnPersonEducation_PersonEducation)
						return "The person does not exist. Please refresh the list of persons and try again.";
					if (blnEmployeeReviewIntegrity1)
						return "The employee does not exist.";
					if (blnEmployeeReviewIntegrity2)
						return "The employee review type does not exist.";
					if (blnPersonUnion_Union)
						return "The union does not exist.";
					if (blnPersonUnion_Person)
						return "The person does not exist. Please refresh the list of persons and try again.";
					if (blnPersonCertification_Person)
						return "The person does not exist. Please refresh the list of persons and try again.";
					if (blnPersonCertification_Certification)
						return "The certification name does not exist.";
					if (blnCommNumber)
						return "The employee does not exist.";
					if (blnTimeCardEmployee)
						return "The employee does not exist. Select a different employee and try again.";
					if (blnSuccessorEmployee)
						return "The successor for the employee does not exist.";
					if (blnSuccessorEmployee2)
						return "The employee does not exist.";
					if (blnSuccessorStage)
						return "The successor stage does not exist.";
					if (blnChecklistExit_InterviewEmployee)
						return "The checklist for the exit interview does not exist.";
					if (blnChecklistExit_Employee)
						return "The employee does not exist.";
					if (blnPersonCustomField_CustomField)
						return "The custom field does not exist. Please create one with this name or choose another that already exists.";
					if (blnPersonCustomField_Person)
						return "The person does not exist. Please refresh the list of persons and try again.";
					if (blnRatingOnReview)
						return "The employee review does not exist.";
					if (blnDepartmentNurse)
						return "The nurse employee does not exist.";
					if (blnDepartmentHRCoordinator)
						return "The HR Coordinator does not exist.";
					if (blnEmployee_Department)
						return "The department does not exist.";
					if (blnEmployee_Division)
						return "The division does not exist.";
					// Last non-DELETE test. When no flag matches, control leaves the 547 branch
					// with text still holding the raw message.
					if (blnLeavePlanEmployees)
						return "The employee cannot participate in the plan because the plan was deleted.";
				}
			}
			#endregion
			else if (e.Number == 50000 || e.Number == 15144)
			{
				// These two numbers show the server text as it is, with no "SQL Error" prefix.
				// e.Message is read directly instead of text, so the "Method not found" rewrite is
				// skipped. 50000 is the number SQL Server gives a RAISERROR that passes message
				// text, so messages raised by procedures reach users word for word.
				text = e.Message;
			}
			else
			{
				// The number is prefixed so unmapped errors can still be told apart, for example
				// "SQL Error 1205: ...".
				text = "SQL Error " + e.Number.ToString() + ": " + text;
			}
			// The one exit for branches that only set text. Advice branches such as 8624 and 229
			// put their sentence before the server text, so the original error stays readable
			// after the advice. For example, a 1205 error comes back as "SQL Error 1205: "
			// followed by the server's message.
			return text;
		}
		#endregion
	}
}
