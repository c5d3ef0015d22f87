/*
 * Moves leave records between objects and SQL Server stored procedures, matching each call to the
 * columns and parameters the server's schema version supports. UsedLeave holds the writable fields
 * and turns them into procedure parameters. UsedLeaveX adds the record id, and UsedLeaveSelect
 * adds display columns that only reads fill. UsedLeaves gets the version from
 * Company.GetServerVersion before each command. For reads it resolves column ordinals once per
 * reader and then fills one object per row, while columns too new for the server get ordinal -1
 * and their fields keep their defaults. Inserts and updates both go through FillParameters and
 * then Data.ExecuteNonQueryRetryDeadlock.
 */
using System;
using System.Data;
using System.Collections;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{
	/// <summary>
	/// The writable part of a leave record; Null or empty defaults mark optional values that are
	/// unset, and newer fields are sent only to servers whose version accepts them.
	/// </summary>
	[Serializable()]
	public class UsedLeave 
	{
		public int DepartingEmployeeID;
		public NullableInt ReasonID = NullableInt.Null;
		public NullableInt DenialReasonID = NullableInt.Null;
		/// <summary>
		/// Written as an int but read back with GetByte, so values stored through this class must
		/// fit in a byte to round-trip.
		/// </summary>
		public LOAStatusEnum Status;
		public NullableInt CoveringEmployeeID = NullableInt.Null;
		public DateTime Requested;
		public string Note = "";
		public NullableInt AuthorizingEmployeeID = NullableInt.Null;
		public NullableInt ApprovalTypeID = NullableInt.Null;
		/// <summary>
		/// Dates that may be absent are NullableDate and cross the wire as day counts from
		/// ToDaysPast1900, not as SQL dates.
		/// </summary>
		public NullableDate Authorized = NullableDate.Null;
		public NullableDate ExpectedDeparture = NullableDate.Null;
		public NullableDate ExpectedReturn = NullableDate.Null;
		public NullableDate LastMDNote = NullableDate.Null;
		public NullableDate PayBegan = NullableDate.Null;
		public NullableDate PayEnded = NullableDate.Null;
		public NullableDate Reconciled = NullableDate.Null;
		public NullableDate Recertify = NullableDate.Null;
		public NullableDate FirstCertified = NullableDate.Null;
		public NullableDate AuthorizationExpires = NullableDate.Null;
		public string CalendarComment = "";
		public NullableInt PendingDeleteLeaveID = NullableInt.Null;
		public string PendingDeleteLeaveText = "";
		public UsedLeaveFlagEnum Flags;
		public NullableDate RTW = NullableDate.Null;
		/// <summary>
		/// Sent and read only on servers at version 208 or later; older servers leave it 0.
		/// </summary>
		public int RTWMask = 0;

		internal void FillParameters(int serverVersion, SqlParameterCollection parameters)
		{
			parameters.Add("@employee_id", SqlDbType.Int).Value = DepartingEmployeeID;
			parameters.Add("@reason_id", SqlDbType.Int).Value = ReasonID.Value;
			parameters.Add("@denial_reason_id", SqlDbType.Int).Value = DenialReasonID.Value;
			parameters.Add("@approval_type_id", SqlDbType.Int).Value = ApprovalTypeID.Value;
			parameters.Add("@status", SqlDbType.Int).Value = (int) Status;
			parameters.Add("@covering_employee_id", SqlDbType.Int).Value = CoveringEmployeeID.Value;
			// Requested is a plain DateTime with no null state, so it goes through the static
			// converter instead of ToDaysPast1900.
			parameters.Add("@requested", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Requested);
			// The size given here is the declared length of the varchar parameter.
			parameters.Add("@note", SqlDbType.VarChar, 4000).Value = Note;
			parameters.Add("@authorizing_employee_id", SqlDbType.Int).Value = AuthorizingEmployeeID.Value;
			parameters.Add("@authorized_day_past_1900", SqlDbType.Int).Value = Authorized.ToDaysPast1900();
			// The version thresholds match the ones UsedLeaveOrdinals uses for reading, apart from
			// the 207 band, which has no read counterpart.
			if (serverVersion >= 67)
			{
				parameters.Add("@expected_departure_day_past_1900", SqlDbType.Int).Value = ExpectedDeparture.ToDaysPast1900();
				parameters.Add("@expected_return_day_past_1900", SqlDbType.Int).Value = ExpectedReturn.ToDaysPast1900();
				parameters.Add("@last_md_note_day_past_1900", SqlDbType.Int).Value = LastMDNote.ToDaysPast1900();
				parameters.Add("@pay_began_day_past_1900", SqlDbType.Int).Value = PayBegan.ToDaysPast1900();
				parameters.Add("@pay_ended_day_past_1900", SqlDbType.Int).Value = PayEnded.ToDaysPast1900();
				parameters.Add("@reconciled_day_past_1900", SqlDbType.Int).Value = Reconciled.ToDaysPast1900();
			}
			if (serverVersion >= 94)
			{
				parameters.Add("@recertify_day_past_1900", SqlDbType.Int).Value = Recertify.ToDaysPast1900();
				parameters.Add("@first_certified_day_past_1900", SqlDbType.Int).Value = FirstCertified.ToDaysPast1900();
				parameters.Add("@authorization_expires_day_past_1900", SqlDbType.Int).Value = AuthorizationExpires.ToDaysPast1900();
			}
			if (serverVersion >= 156)
			{
				parameters.Add("@calendar_comment", SqlDbType.VarChar, 50).Value = CalendarComment;
			}
			// PendingDeleteLeaveID, PendingDeleteLeaveText and Flags are written here but never
			// read back by the ordinal classes, so objects loaded from the database keep their
			// defaults for these three.
			if (serverVersion >= 207)
			{
				parameters.Add("@pending_delete_leave_id", SqlDbType.Int).Value = PendingDeleteLeaveID.Value;
				parameters.Add("@pending_delete_leave_text", SqlDbType.VarChar, 50).Value = PendingDeleteLeaveText;
				parameters.Add("@flags", SqlDbType.Int).Value = (int) Flags;
			}
			if (serverVersion >= 208)
			{
				parameters.Add("@rtw_day_past_1900", SqlDbType.Int).Value = RTW.ToDaysPast1900();
				parameters.Add("@rtw_mask", SqlDbType.Int).Value = RTWMask;
			}
		}

		/// <summary>
		/// Returns the id the insert procedure hands back through its output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return UsedLeaves.Insert(openConnection, this);
		}
		public int Insert(SqlTransaction transaction)
		{
			return UsedLeaves.Insert(transaction, this);
		}
		/// <summary>
		/// A plain UsedLeave has no id of its own, so the record to update must be named by the
		/// caller.
		/// </summary>
		public void Update(SqlConnection openConnection, int leaveID)
		{
			UsedLeaves.Update(openConnection, this, leaveID);
		}
		public void Update(SqlTransaction transaction, int leaveID)
		{
			UsedLeaves.Update(transaction, this, leaveID);
		}
	}

	/// <summary>
	/// Carries LeaveID, so its Update overloads can forward it instead of taking a separate id.
	/// </summary>
	public class UsedLeaveX : UsedLeave
	{
		public int LeaveID;
		public void Update(SqlConnection openConnection)
		{
			UsedLeaves.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction)
		{
			UsedLeaves.Update(transaction, this);
		}
	}

	/// <summary>
	/// Adds read-only display columns filled by UsedLeaveSelectOrdinals; FillParameters is defined
	/// on UsedLeave and never sends them.
	/// </summary>
	public class UsedLeaveSelect : UsedLeaveX
	{
		public string StatusText;
		public DateTime Start;
		public DateTime Stop;
		public string Reason;
		public string DepartingEmployee;
		public int TypeMask;
		public int AdvancedTypeMask;
		/// <summary>
		/// Stays 0 when the result set has no "LOA Seconds" column.
		/// </summary>
		public int Seconds;

		/// <summary>
		/// Lists in array order each type whose TypeID shares a bit with either mask, joined by
		/// commas with no spaces. Example: TypeMask 1 and AdvancedTypeMask 4, with types whose ids
		/// are 1, 2 and 4, yield the first and third names. Returns an empty string when none match
		/// or the array is empty.
		/// </summary>
		public string GetTypes(LeaveTypeSelect[] types)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("");
			foreach (LeaveTypeSelect each in types)
			{
				if ((each.TypeID & (TypeMask | AdvancedTypeMask)) != 0)
				{
					if (sb.Length > 0) sb.Append(",");
					sb.Append(each.Type);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Any one of the five certification-related dates being set is enough for true. When all
		/// five are null, the span from Start to Stop decides: exactly 14.0 days gives false, and
		/// 14 days plus any fraction gives true.
		/// </summary>
		public bool IsProbablyFamilyMedical()
		{
			if (this.FirstCertified.IsNull
				&& this.LastMDNote.IsNull
				&& this.Recertify.IsNull
				&& this.ExpectedReturn.IsNull
				&& this.ExpectedDeparture.IsNull)
			{
				return (this.Stop.Subtract(this.Start).TotalDays > 14.0);
			}
			return true;
		}
	}


	public class UsedLeaves
	{
		#region GetLastUsedLeaveID
		/// <summary>
		/// Servers below version 106 are not queried and get int.MaxValue instead.
		/// </summary>
		public static int GetLastUsedLeaveID(SqlConnection openConnection)
		{
			if (Company.GetServerVersion(openConnection) < 106)
				return int.MaxValue;
			return Data.ExecuteCommandReturnInt(openConnection, "spEmployeeLeaveUsedGetLastLeaveID", "@leave_id");
		}
		#endregion
		#region MySelect
		/// <summary>
		/// Looks up column positions by name once per reader so each row can be read by index.
		/// Columns that the given version does not return are set to -1, and FillObjectFromReader
		/// skips those. GetOrdinal throws on a name the result set lacks, so the version passed in
		/// must match the columns the procedure actually returns.
		/// </summary>
		private class UsedLeaveOrdinals
		{
			private int
				m_iDepartingEmployeeIDOrdinal,
				m_iReasonIDOrdinal,
				m_iDenialReasonIDOrdinal,
				m_iStatusOrdinal,
				m_iCoveringEmployeeIDOrdinal,
				m_iRequestedOrdinal,
				m_iNoteOrdinal,
				m_iAuthorizingEmployeeIDOrdinal,
				m_iAuthorizedOrdinal,
				m_iApprovalTypeIDOrdinal,
				m_iExpectedDepartureOrdinal,
				m_iExpectedReturnOrdinal,
				m_iLastMDNoteOrdinal,
				m_iPayBeganOrdinal,
				m_iPayEndedOrdinal,
				m_iReconciledOrdinal,
				m_iRecertifyOrdinal,
				m_iFirstCertifiedOrdinal,
				m_iAuthorizationExpiresOrdinal,
				m_iCalendarCommentOrdinal,
				m_iRTWOrdinal,
				m_iRTWMaskOrdinal;

			/// <summary>
			/// Runs before the first Read, because ordinals come from the result-set schema and not
			/// from a row.
			/// </summary>
			public UsedLeaveOrdinals(IDataReader reader, int version)
			{
				this.m_iDepartingEmployeeIDOrdinal =		reader.GetOrdinal("LOAEmployeeID");
				this.m_iReasonIDOrdinal =					reader.GetOrdinal("LOAReasonID");
				this.m_iDenialReasonIDOrdinal =				reader.GetOrdinal("LOADenialReasonID");
				this.m_iStatusOrdinal =						reader.GetOrdinal("LOA Status");
				this.m_iCoveringEmployeeIDOrdinal =			reader.GetOrdinal("LOACoveringEmployeeID");
				this.m_iRequestedOrdinal =					reader.GetOrdinal("LOA Requested");
				this.m_iNoteOrdinal =						reader.GetOrdinal("LOA Note");
				this.m_iAuthorizingEmployeeIDOrdinal =		reader.GetOrdinal("LOAAuthorizingEmployeeID");
				this.m_iAuthorizedOrdinal =					reader.GetOrdinal("LOA Authorized");
				this.m_iApprovalTypeIDOrdinal =				reader.GetOrdinal("LOAApprovalTypeID");
				if (version >= 67)
				{
					this.m_iExpectedDepartureOrdinal =		reader.GetOrdinal("LOA Expected Departure");
					this.m_iExpectedReturnOrdinal =			reader.GetOrdinal("LOA Expected Return");
					this.m_iLastMDNoteOrdinal =				reader.GetOrdinal("LOA Last MD Note");
					this.m_iPayBeganOrdinal =				reader.GetOrdinal("LOA Pay Began");
					this.m_iPayEndedOrdinal =				reader.GetOrdinal("LOA Pay Ended");
					this.m_iReconciledOrdinal =				reader.GetOrdinal("LOA Reconciled");
				}
				else
				{
					this.m_iExpectedDepartureOrdinal = -1;
					this.m_iExpectedReturnOrdinal = -1;
					this.m_iLastMDNoteOrdinal = -1;
					this.m_iPayBeganOrdinal = -1;
					this.m_iPayEndedOrdinal = -1;
					this.m_iReconciledOrdinal = -1;
				}
				if (version >= 94)
				{
					this.m_iRecertifyOrdinal = reader.GetOrdinal("LOA Recertify");
					this.m_iFirstCertifiedOrdinal = reader.GetOrdinal("LOA First Certified");
					this.m_iAuthorizationExpiresOrdinal = reader.GetOrdinal("LOA Authorization Expires");
				}
				else
				{
					this.m_iRecertifyOrdinal = -1;
					this.m_iFirstCertifiedOrdinal = -1;
					this.m_iAuthorizationExpiresOrdinal = -1;
				}
				if (version >= 156)
				{
					this.m_iCalendarCommentOrdinal				= reader.GetOrdinal("Calendar Comment");
				}
				else
				{
					this.m_iCalendarCommentOrdinal = -1;
				}
				if (version >= 208)
				{
					this.m_iRTWOrdinal = reader.GetOrdinal("LOA RTW");
					this.m_iRTWMaskOrdinal = reader.GetOrdinal("LOA RTW Mask");
				}
				else
				{
					this.m_iRTWOrdinal = -1;
					this.m_iRTWMaskOrdinal = -1;
				}
			}

			/// <summary>
			/// Required columns are read unconditionally; each optional column is read only when
			/// its ordinal is 0 or more, so a field for a column the server lacks keeps its
			/// declared default.
			/// </summary>
			public void FillObjectFromReader(UsedLeave leave, IDataReader reader)
			{
				leave.DepartingEmployeeID			= reader.GetInt32(this.m_iDepartingEmployeeIDOrdinal);
				leave.ReasonID						= new NullableInt(reader, this.m_iReasonIDOrdinal);
				leave.DenialReasonID				= new NullableInt(reader, this.m_iDenialReasonIDOrdinal);
				// The status column is read as a byte, which limits LOAStatusEnum values loaded
				// this way to 0 through 255.
				leave.Status						= (LOAStatusEnum)reader.GetByte(this.m_iStatusOrdinal);
				leave.CoveringEmployeeID			= new NullableInt(reader, this.m_iCoveringEmployeeIDOrdinal);
				leave.Requested						= reader.GetDateTime(this.m_iRequestedOrdinal);
				leave.Note							= reader.GetString(this.m_iNoteOrdinal);
				leave.AuthorizingEmployeeID			= new NullableInt(reader, this.m_iAuthorizingEmployeeIDOrdinal);
				leave.Authorized					= NullableDate.Read(reader, this.m_iAuthorizedOrdinal);
				leave.ApprovalTypeID				= new NullableInt(reader, this.m_iApprovalTypeIDOrdinal);
				if (this.m_iExpectedDepartureOrdinal >= 0)
				{
					leave.ExpectedDeparture				= NullableDate.Read(reader, this.m_iExpectedDepartureOrdinal);
				}
				if (this.m_iExpectedReturnOrdinal >= 0)
				{
					leave.ExpectedReturn				= NullableDate.Read(reader, this.m_iExpectedReturnOrdinal);
				}
				if (this.m_iLastMDNoteOrdinal >= 0)
				{
					leave.LastMDNote					= NullableDate.Read(reader, this.m_iLastMDNoteOrdinal);
				}
				if (this.m_iPayBeganOrdinal >= 0)
				{
					leave.PayBegan						= NullableDate.Read(reader, this.m_iPayBeganOrdinal);
				}
				if (this.m_iPayEndedOrdinal >= 0)
				{
					leave.PayEnded						= NullableDate.Read(reader, this.m_iPayEndedOrdinal);
				}
				if (this.m_iReconciledOrdinal >= 0)
				{
					leave.Reconciled					= NullableDate.Read(reader, this.m_iReconciledOrdinal);
				}
				if (this.m_iRecertifyOrdinal >= 0)
				{
					leave.Recertify						= NullableDate.Read(reader, this.m_iRecertifyOrdinal);
				}
				if (this.m_iFirstCertifiedOrdinal >= 0)
				{
					leave.FirstCertified				= NullableDate.Read(reader, this.m_iFirstCertifiedOrdinal);
				}
				if (this.m_iAuthorizationExpiresOrdinal >= 0)
				{
					leave.AuthorizationExpires			= NullableDate.Read(reader, this.m_iAuthorizationExpiresOrdinal);
				}
				if (this.m_iCalendarCommentOrdinal >= 0)
				{
					leave.CalendarComment				= reader.GetString(this.m_iCalendarCommentOrdinal);
				}
				if (this.m_iRTWOrdinal >= 0)
				{
					leave.RTW							= NullableDate.Read(reader, this.m_iRTWOrdinal);
				}
				if (this.m_iRTWMaskOrdinal >= 0)
				{
					leave.RTWMask						= reader.GetInt32(this.m_iRTWMaskOrdinal);
				}
			}
		}
		/// <summary>
		/// Adds LOALeaveID, which is required on every version, on top of the base columns.
		/// </summary>
		private class UsedLeaveXOrdinals : UsedLeaveOrdinals
		{
			private int m_iLeaveIDOrdinal;

			public UsedLeaveXOrdinals(IDataReader reader, int version) : base(reader, version)
			{
				this.m_iLeaveIDOrdinal				= reader.GetOrdinal("LOALeaveID");
			}

			/// <summary>
			/// Sets LeaveID and then delegates the shared columns to the base class.
			/// </summary>
			public void FillObjectFromReader(UsedLeaveX leave, IDataReader reader)
			{
				leave.LeaveID = reader.GetInt32(this.m_iLeaveIDOrdinal);
				base.FillObjectFromReader(leave, reader);
			}
		}
		/// <summary>
		/// Reads the display-only columns; every one of them except "LOA Seconds" must be present
		/// whatever the version.
		/// </summary>
		private class UsedLeaveSelectOrdinals : UsedLeaveXOrdinals
		{
			private int
				m_iStatusTextOrdinal,
				m_iStartOrdinal,
				m_iStopOrdinal,
				m_iReasonOrdinal,
				m_iDepartingEmployeeOrdinal,
				m_iTypeMaskOrdinal,
				m_iAdvancedTypeMaskOrdinal,
				m_iSecondsOrdinal;
			
			/// <summary>
			/// The select columns are looked up after the base constructor has resolved all the
			/// shared ones.
			/// </summary>
			public UsedLeaveSelectOrdinals(IDataReader reader, int version)
				: base(reader, version)
			{
				m_iAdvancedTypeMaskOrdinal = reader.GetOrdinal("LOA Advanced Type Mask");
				this.m_iStatusTextOrdinal			= reader.GetOrdinal("LOA Status Text");
				this.m_iStartOrdinal				= reader.GetOrdinal("LOA Start");
				this.m_iStopOrdinal					= reader.GetOrdinal("LOA Stop");
				this.m_iReasonOrdinal				= reader.GetOrdinal("LOA Reason");
				this.m_iTypeMaskOrdinal				= reader.GetOrdinal("LOA Type Mask");
				this.m_iDepartingEmployeeOrdinal	= reader.GetOrdinal("LOA Departing Employee");
				// Instead of using a version check, an optional "LOA Seconds" column is detected
				// by catching the lookup failure; any exception here leaves the ordinal at -1.
				try
				{
					this.m_iSecondsOrdinal			= reader.GetOrdinal("LOA Seconds");
				}
				catch
				{
					this.m_iSecondsOrdinal			= -1;
				}
			}

			/// <summary>
			/// The base call passes a UsedLeaveSelect but binds to UsedLeaveXOrdinals' overload,
			/// because its own declaration takes precedence over the inherited one. That makes the
			/// chain select columns, then LeaveID, then the shared fields.
			/// </summary>
			public void FillObjectFromReader(UsedLeaveSelect leave, IDataReader reader)
			{
				leave.StatusText = reader.GetString(this.m_iStatusTextOrdinal);
				leave.Start = reader.GetDateTime(this.m_iStartOrdinal);
				leave.Stop = reader.GetDateTime(this.m_iStopOrdinal);
				leave.Reason = reader.GetString(this.m_iReasonOrdinal);
				leave.TypeMask = reader.GetInt32(this.m_iTypeMaskOrdinal);
				leave.DepartingEmployee = reader.GetString(this.m_iDepartingEmployeeOrdinal);
				leave.AdvancedTypeMask = reader.GetInt32(this.m_iAdvancedTypeMaskOrdinal);
				if (this.m_iSecondsOrdinal >= 0)
				{
					leave.Seconds = reader.GetInt32(this.m_iSecondsOrdinal);
				}
				base.FillObjectFromReader(leave, reader);
			}
		}
		/// <summary>
		/// Reads at most the first row and returns null when there is none. The finally closes the
		/// reader even when ordinal lookup or a typed getter throws.
		/// </summary>
		private static UsedLeaveSelect MySelect(IDataReader reader, int version)
		{
			UsedLeaveSelect leave;
			try
			{
				UsedLeaveSelectOrdinals ord = new UsedLeaveSelectOrdinals(reader, version);
				if (reader.Read())
				{
					leave = new UsedLeaveSelect();
					ord.FillObjectFromReader(leave, reader);
				}
				else leave = null;
			}
			finally
			{
				reader.Close();
			}
			return leave;
		}
		/// <summary>
		/// Same ordinal setup as MySelect, but collects every row into an array.
		/// </summary>
		internal static UsedLeaveSelect[] List(IDataReader reader, int version)
		{
			// Returns zero-length list if !reader.Read()

			ArrayList list = new ArrayList();
			try
			{
				UsedLeaveSelectOrdinals ord = new UsedLeaveSelectOrdinals(reader, version);
				while (reader.Read())
				{
					UsedLeaveSelect leave = new UsedLeaveSelect();
					ord.FillObjectFromReader(leave, reader);
					list.Add(leave);
				}
			}
			finally
			{
				reader.Close();
			}
			return (UsedLeaveSelect[]) list.ToArray(typeof(UsedLeaveSelect));
		}
		#endregion MySelect

		/// <summary>
		/// Servers below version 133 get an empty array and no query is made. Unlike List, the
		/// reader here is closed by the using block.
		/// </summary>
		public static UsedLeaveSelect[] ListAuthorized(SqlConnection openConnection, int employeeID, DateTime asof)
		{
			int version = Company.GetServerVersion(openConnection);
			if (version < 133)
				return new UsedLeaveSelect[]{};
			SqlCommand command = Data.CreateSqlCommand("spLeaveListAuthorized", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			// The as-of date goes to the procedure as a day count, the same encoding the write
			// parameters use.
			parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(asof);
			ArrayList listTemp = new ArrayList();
			using (IDataReader reader = command.ExecuteReader())
			{
				UsedLeaveSelectOrdinals ord = new UsedLeaveSelectOrdinals(reader, version);
				while (reader.Read())
				{
					UsedLeaveSelect leave = new UsedLeaveSelect();
					ord.FillObjectFromReader(leave, reader);
					listTemp.Add(leave);
				}
			}
			return (UsedLeaveSelect[]) listTemp.ToArray(typeof(UsedLeaveSelect));
		}

		#region Select
		/// <summary>
		/// Returns null when no row matches; the reader is closed by MySelect and then disposed by
		/// the using.
		/// </summary>
		public static UsedLeaveSelect Select(SqlConnection openConnection, int leaveID)
		{
			int version = Company.GetServerVersion(openConnection);
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLeaveUsedSelect", "@leave_id", leaveID))
				return UsedLeaves.MySelect(reader, version);
		}
		#endregion Select
		#region Delete
		/// <summary>
		/// Deletes by id in one procedure call, with no read of the record first.
		/// </summary>
		public static void Delete(SqlTransaction transaction, int leaveID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLeaveUsedDelete", "@leave_id", leaveID);
		}
		public static void Delete(SqlConnection openConnection, int leaveID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeLeaveUsedDelete", "@leave_id", leaveID);
		}
		#endregion Delete
		#region SelectForAdoption
		/// <summary>
		/// Finds a single leave for the employee near the reference day within the plus/minus
		/// window, or null. The overload below does the same inside a transaction, taking both the
		/// version and the command from it.
		/// </summary>
		public static UsedLeaveSelect SelectForAdoption(SqlConnection openConnection, int employeeID, int advancedTypeMask, DateTime reference, int plusMinusDays, int entryTypeID, int entryAdvancedTypeMask)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedSelectForAdoption", openConnection);
			return MySelect(command, version, employeeID, advancedTypeMask, reference, plusMinusDays, entryTypeID, entryAdvancedTypeMask);
		}
		public static UsedLeaveSelect SelectForAdoption(SqlTransaction trans, int employeeID, int advancedTypeMask, DateTime reference, int plusMinus, int entryTypeID, int entryAdvancedTypeMask)
		{
			int version = Company.GetServerVersion(trans);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedSelectForAdoption", trans);
			return MySelect(command, version, employeeID, advancedTypeMask, reference, plusMinus, entryTypeID, entryAdvancedTypeMask);
		}
		/// <summary>
		/// Shared body for both SelectForAdoption overloads; the version decides whether the entry
		/// parameters are sent.
		/// </summary>
		private static UsedLeaveSelect MySelect(SqlCommand command, int version, int employeeID, int advancedTypeMask, DateTime reference, int plusMinus, int entryTypeID, int entryAdvancedTypeMask)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@advanced_type_mask", SqlDbType.Int).Value = advancedTypeMask;
			parameters.Add("@reference_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(reference);
			parameters.Add("@plus_minus", SqlDbType.Int).Value = plusMinus;
			// The test is strictly greater, so a version-215 server gets neither entry parameter
			// and the entry arguments are ignored.
			if (version > 215)
			{
				parameters.Add("@entry_type_id", SqlDbType.Int).Value = entryTypeID;
				parameters.Add("@entry_advanced_type_mask", SqlDbType.Int).Value = entryAdvancedTypeMask;
			}
			// Reader handling and the single-row, null-when-empty result both come from the reader
			// MySelect.
			using (IDataReader reader = command.ExecuteReader())
				return MySelect(reader, version);
		}
		#endregion SelectForAdoption
		#region Update
		/// <summary>
		/// These overloads take the id from leave.LeaveID; the ones that follow accept a plain
		/// UsedLeave with the id passed separately.
		/// </summary>
		public static void Update(SqlTransaction transaction, UsedLeaveX leave)
		{
			Update(transaction, leave, leave.LeaveID);
		}
		public static void Update(SqlConnection openConnection, UsedLeaveX leave)
		{
			Update(openConnection, leave, leave.LeaveID);
		}
		public static void Update(SqlTransaction transaction, UsedLeave leave, int leaveID)
		{
			int version = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedUpdate", transaction);
			Update(version, command, leave, leaveID);
		}
		public static void Update(SqlConnection openConnection, UsedLeave leave, int leaveID)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedUpdate", openConnection);
			Update(version, command, leave, leaveID);
		}
		/// <summary>
		/// Available only within a transaction; it sends nothing but the id to the recalc
		/// procedure.
		/// </summary>
		public static void Recalc(SqlTransaction transaction, int leaveID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLeaveUsedRecalc", "@leave_id", leaveID);
		}
		private static void Update(int serverVersion, SqlCommand command, UsedLeave leave, int leaveID)
		{
			SqlParameterCollection parameters = command.Parameters;
			leave.FillParameters(serverVersion, parameters);
			parameters.Add("@leave_id", SqlDbType.Int).Value = leaveID;
			Data.ExecuteNonQueryRetryDeadlock(command);
		}
		#endregion
		#region Insert
		public static int Insert(SqlTransaction transaction, UsedLeave leave)
		{
			int version = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedInsert", transaction);
			return Insert(version, command, leave);
		}
		public static int Insert(SqlConnection openConnection, UsedLeave leave)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedInsert", openConnection);
			return Insert(version, command, leave);
		}

		private static int Insert(int serverVersion, SqlCommand command, UsedLeave leave)
		{
			SqlParameterCollection parameters = command.Parameters;
			leave.FillParameters(serverVersion, parameters);
			SqlParameter pLeaveID = parameters.Add("@leave_id", SqlDbType.Int);
			pLeaveID.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(command);
			// The cast works only if the procedure assigned an int to @leave_id; a value left as
			// DBNull makes it throw.
			return (int)pLeaveID.Value;
		}
		#endregion
	}
}
