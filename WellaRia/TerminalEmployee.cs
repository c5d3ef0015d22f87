/*
 * Holds an employee's terminal settings and writes them to one stored procedure: a password, a
 * card number, two flag sets and an enrolled terminals mask. Each flag property tests bits of
 * Flags or Flags2. Update skips the write entirely on servers below version 118. TerminalEmployeeX
 * carries the employee key, so it can update without a separate argument.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Data.SqlClient;

	public class TerminalEmployee
	{
		public bool FlagSynchUser
		{
			get { return (Flags & TerminalUserSyncFlagEnum.SynchUser) != 0; }
		}
		public bool FlagEnableUserOnEnrolledTerminals
		{
			get {
				return (Flags & TerminalUserSyncFlagEnum.EnableUserOnEnrolledTerminals) != 0; }
		}
		public bool FlagEnrollUserOnAllTerminals
		{
			get { return (Flags & TerminalUserSyncFlagEnum.EnrollUserOnAllTerminals) != 0; }
		}
		public bool FlagRemoveUserFromAllTerminals
		{
			get { return (Flags & TerminalUserSyncFlagEnum.RemoveUserFromAllTerminals) != 0; }
		}
		public bool FlagEnrollUserOnAllTerminalsWhenReactivated
		{
			get { return (Flags & TerminalUserSyncFlagEnum.EnrollUserOnAllTerminalsWhenReactivated) != 0; }
		}
		public bool FlagAdmin
		{
			get { return (Flags2 & TerminalUserSyncFlag2Enum.Admin) != 0; }
		}
		/// <summary>
		/// True only when neither the enroll on all terminals bit nor the remove from all terminals
		/// bit is set. For example, Flags = 0 gives true, and setting either of those bits gives
		/// false.
		/// </summary>
		public bool FlagEnrollUserOnSelectedTerminals
		{
			get { return (Flags & (TerminalUserSyncFlagEnum.EnrollUserOnAllTerminals |
				TerminalUserSyncFlagEnum.RemoveUserFromAllTerminals)) == 0; }
		}
		/// <summary>
		/// Both an empty string and "0" count as no card.
		/// </summary>
		public bool IsCardNumberDefined()
		{
			return PIDCardNumber != "" && PIDCardNumber != "0";
		}
		public string Password = "";
		public string PIDCardNumber = "";
		/// <summary>
		/// A new record starts with the admin bit set in Flags2 and no bits set in Flags.
		/// </summary>
		public TerminalUserSyncFlag2Enum Flags2 = TerminalUserSyncFlag2Enum.Admin;
		public TerminalUserSyncFlagEnum Flags = 0;
		public int EnrolledTerminalsMask = 0;
		public void Update(SqlConnection openConnection, int employeeID)
		{
            // On servers below version 118 the call returns without writing or raising an error,
            // so the caller gets no sign that nothing was saved.
            if (Company.GetServerVersion(openConnection) < 118)
            {
                return;
            }
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTerminalUpdate",
				openConnection);
			MyUpdate(command, employeeID);
		}
		public void Update(SqlTransaction transaction, int employeeID)
		{
			if (Company.GetServerVersion(transaction)
                < 118)
			{
				return;
			}
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTerminalUpdate",
				transaction);
			MyUpdate(command, employeeID);
		}
		/// <summary>
		/// Sends the employee key and every setting; the two flag enums go out as Int parameters.
		/// </summary>
		private void MyUpdate(SqlCommand command, int employeeID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@password", SqlDbType.VarChar, 50).Value = Password;
			parameters.Add("@pid_card_number", SqlDbType.VarChar, 50).Value = PIDCardNumber;
			parameters.Add("@flags", SqlDbType.Int).Value = Flags;
			parameters.Add("@flags2", SqlDbType.Int).Value = Flags2;
			parameters.Add("@enrolled_terminals_mask", SqlDbType.Int).Value = EnrolledTerminalsMask;
			command.ExecuteNonQuery();
		}
	}

	public class TerminalEmployeeX : TerminalEmployee
	{
		public int EmployeeID = 0;
		public void Update(SqlConnection openConnection)
		{
			Update(openConnection, EmployeeID);
		}
		public void Update(SqlTransaction transaction)
		{
			Update(transaction, EmployeeID);
		}
	}
}
