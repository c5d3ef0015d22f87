/*
 * Holds one employee's terminal-sync record: display name, terminal employee number, fingerprint
 * templates, sync status text, last sync time and a bit mask of pending sync actions, on top of
 * what TerminalEmployeeX carries. Each SyncState property tests one bit of SyncStateMask.
 * FlagsDescription turns the set bits of the two flag enums and the state mask into one
 * comma-separated list of names.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Runtime.Serialization.Formatters.Binary;
using System.DirectoryServices;

using WelleFen;

namespace WellaRia{
	public class TerminalEmployeeSelect:TerminalEmployeeX
	{
		public string				SyncStatus;
		/// <summary>
		/// The constructor and FillObjectFromReader both leave an empty array here rather than
		/// null, so AreFingerprintsDefined can read Length without a null check.
		/// </summary>
		public string[]				Fingerprints;	
		/// <summary>
		/// Each SyncState property below tests one bit of this mask, so a zero mask makes every one
		/// of them return false.
		/// </summary>
		public TerminalUserSyncStateMaskEnum	SyncStateMask;
		public string				Name;
		public string				EmployeeNumberT;	//employee no. as defined in terminal->time->personnel->user->newemployee no
		public NullableDate			LastSync;		//when employee was last synched
		/// <summary>
		/// The constructor leaves this false. TerminalEmployeeSelectOrdinals sets it from the
		/// Active Employee column, or to true when the database version has no such column.
		/// </summary>
		public bool					Active;

		public bool AreFingerprintsDefined()
		{
			return Fingerprints.Length>0;
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbEmployeeNameToEnrolledTerminals)
		 */
		public bool	SyncStatePushDbEmployeeNameToEnrolledTerminals
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbEmployeeNameToEnrolledTerminals)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbCardNumberToEnrolledTerminals)
		 */
		public bool	SyncStatePushDbCardNumberToEnrolledTerminals
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbCardNumberToEnrolledTerminals)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbPasswordPrivilegeEnabledToEnrolledTerminals)
		 */
		public bool	SyncStatePushDbPasswordPrivilegeEnabledToEnrolledTerminals
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbPasswordPrivilegeEnabledToEnrolledTerminals)!=0;}
		}
		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.DropUserFromTerminal)
		 */
		public bool	SyncStateDropUserFromTerminal
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.DropUserFromTerminal)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.DbTerminalEnrollmentMaskChanged)
		 */
		public bool	SyncStateDbTerminalEnrollmentMaskChanged
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.DbTerminalEnrollmentMaskChanged)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PullMasterTerminalFingerprintsToDb)
		 */
		public bool	SyncStatePullMasterTerminalFingerprintsToDb
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PullMasterTerminalFingerprintsToDb)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PullMasterTerminalPasswordToDb)
		 */
		public bool	SyncStatePullMasterTerminalPasswordToDb
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PullMasterTerminalPasswordToDb)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PullMasterTerminalCardNumberToDb)
		 */
		public bool	SyncStatePullMasterTerminalCardNumberToDb
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PullMasterTerminalCardNumberToDb)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.UserExistsOnTerminal)
		 */
		public bool	SyncStateUserExistsOnTerminal
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.UserExistsOnTerminal)!=0;}
		}

		/**
		 * Return true if (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbFingerprintsToEnrolledTerminals)
		 */
		public bool	SyncStatePushDbFingerprintsToEnrolledTerminals
		{
			get{return (SyncStateMask & TerminalUserSyncStateMaskEnum.PushDbFingerprintsToEnrolledTerminals)!=0;}
		}

		/// <summary>
		/// Passes the inherited Flags and Flags2 with this object's SyncStateMask to the static
		/// overload.
		/// </summary>
		public string	FlagsDescription()
		{
			return FlagsDescription(Flags, Flags2, SyncStateMask);
		}

		/// <summary>
		/// A member matches when all of its bits are set in the argument. A zero-valued member
		/// therefore matches any input, and a combined member is listed along with its parts. Names
		/// come out grouped as flags, then flags2, then state, each group in Enum.GetValues order,
		/// which is ascending by value. Example: if state holds only UserExistsOnTerminal and
		/// DropUserFromTerminal and no flag member matches, the result is those two names joined by
		/// one comma.
		/// </summary>
		public static string	FlagsDescription(TerminalUserSyncFlagEnum flags, TerminalUserSyncFlag2Enum flags2, TerminalUserSyncStateMaskEnum state)
		{
			StringBuilder	sb=new StringBuilder();

			foreach (TerminalUserSyncFlagEnum flag in Enum.GetValues(typeof(TerminalUserSyncFlagEnum)))
				if ((flags&flag)==flag)
				{
					string	name=Enum.GetName(typeof(TerminalUserSyncFlagEnum), flag);
					// The length test keeps a comma off the front of the string, yet still puts
					// one between names taken from different enums.
					if (sb.Length>0)
						sb.Append(",");
					sb.Append(name);
				}
			foreach (TerminalUserSyncFlag2Enum flag in Enum.GetValues(typeof(TerminalUserSyncFlag2Enum)))
				if ((flags2&flag)==flag)
				{
					string	name=Enum.GetName(typeof(TerminalUserSyncFlag2Enum), flag);
					if (sb.Length>0)
						sb.Append(",");
					sb.Append(name);
				}					
			foreach (TerminalUserSyncStateMaskEnum flag in Enum.GetValues(typeof(TerminalUserSyncStateMaskEnum)))
				if ((state&flag)==flag)
				{
					string	name=Enum.GetName(typeof(TerminalUserSyncStateMaskEnum), flag);
					if (sb.Length>0)
						sb.Append(",");
					sb.Append(name);
				}

			return sb.ToString();
		}

		/// <summary>
		/// Gives every string and the fingerprint array an empty value, so callers can read them
		/// before any database fill without checking for null.
		/// </summary>
		public TerminalEmployeeSelect()
		{
			SyncStatus="";
			Fingerprints=new string[0];
			SyncStateMask=(TerminalUserSyncStateMaskEnum)0;
			Name="";
			EmployeeNumberT="";
			LastSync=NullableDate.Null;
		}
	}
}
