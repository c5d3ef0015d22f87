/*
 * Data holders and loaders for people rows, SQL users, permissions and pay periods, most of them
 * filled from stored procedures over an already open SqlConnection. Each loader resolves column
 * ordinals once per result set in a small private helper, then walks the reader and copies each
 * row into a new object. Period lookups branch on the server version from
 * Company.GetServerVersion: version 95 or later reads FTE columns from the database, and older
 * versions get values computed in code. Period options are built from payroll starting dates,
 * either passed in or fetched for today.
 */
using System;

namespace WellaRia
{
	/// <summary>
	/// One person's row, with its data sections, the texts of its custom fields and a permission
	/// mask per section.
	/// </summary>
	public class PersonRow
	{
		public string[]						CustomFieldTextArray;
		public PersonSelect					Work;
		public PersonHome					Home;
		public EmployeePayStep				PayStep;			
		public EmployeeOrgSelect			Org;
		public EmployeeDelegatedManagerSelect DelegatedManager;
		public EmployeeReviewInfoSelect		Review;
		public EmployeeAccount				SecurityAccount;
		public PersonExtendedSelect			PersonalExt;
		public EmployeeTerminationSelect	Termination;
		public EmployeeLastCompensationRO	Compensation;
		public EmployeeInOutStatus2			InOut;
		public PersonExtendedLanguagesSelect	Languages;
		public TerminalEmployeeSelect		Terminal;

		public WelleFen.NullableString	SuccessorNames = null;
		public WelleFen.NullableString	SuccessorInitials = null;
		public WelleFen.NullableString	SucceedsNames = null;
		public WelleFen.NullableString	SucceedsInitials = null;

		/// <summary>
		/// Every mask starts at 0, the enum default, including DelegatedManagerMask, which has no
		/// explicit initializer.
		/// </summary>
		public WelleFen.ReadWriteEnum		CustomFieldsPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum WorkPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum HomePermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum ReviewPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum PayStepPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum OrgPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum PersonalPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum AccountPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum TerminationPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum CompensationPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum SuccessorPermissionMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum SucceedsPermissionMask = 0;
		public WelleFen.ReadWriteEnum		InOutPermissionMask = 0;
		public WelleFen.ReadWriteEnum		DelegatedManagerMask;
		public WelleFen.ReadWriteCreateDeleteEnum LanguagePermissionMask = 0;
		public WelleFen.ReadWriteEnum		TerminalPermissionMask = 0;

		public PersonRoleEnum			RoleMask;
		public string 				ListAs;
		public int					PersonID;
		public bool					Terminated;
	}
	
	/// <summary>
	/// Loads the secondary person columns and values. Each list is built in an ArrayList and
	/// returned as a typed array, which is empty when the procedure returns no rows.
	/// </summary>
	public class PeopleRows
	{
		/// <summary>
		/// Caches the column positions of the spPersonListSecondaryFields result so each row is
		/// read by index, not by name.
		/// </summary>
		private class SecondaryPersonColumnOrdinals
		{
			private int m_iColumnNameOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iFieldIDOrdinal;
			
			/// <summary>
			/// GetOrdinal throws if a named column is missing, so the procedure's result must
			/// contain all three.
			/// </summary>
			public SecondaryPersonColumnOrdinals(System.Data.IDataReader reader)
			{
				m_iColumnNameOrdinal = reader.GetOrdinal("Column Name");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iFieldIDOrdinal = reader.GetOrdinal("FieldID");
			}
			/// <summary>
			/// Expects the reader to be positioned on a row. TypeID and FieldID are read as Int32,
			/// so a DBNull there throws instead of giving a default.
			/// </summary>
			public void FillObjectFromReader(SecondaryPersonColumn column, System.Data.IDataReader reader)
			{
				column.ColumnName = reader.GetString(m_iColumnNameOrdinal);
				column.TypeID = (ReportTemplateFieldTypeEnum) reader.GetInt32(m_iTypeIDOrdinal);
				column.FieldID = reader.GetInt32(m_iFieldIDOrdinal);
			}
		}
		/// <summary>
		/// Fetches the ordinals once before the loop and reuses them for every row; the reader is
		/// disposed when the using block ends, even if a row fails.
		/// </summary>
		public static SecondaryPersonColumn[] ListSecondaryColumns(System.Data.SqlClient.SqlConnection openConnection)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using(System.Data.IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spPersonListSecondaryFields"))
			{
				SecondaryPersonColumnOrdinals ordinals = new SecondaryPersonColumnOrdinals(reader);
				
				while(reader.Read())
				{
					SecondaryPersonColumn column = new SecondaryPersonColumn();
					ordinals.FillObjectFromReader(column, reader);
					list.Add(column);
				}
			}
			return (SecondaryPersonColumn[]) list.ToArray(typeof(SecondaryPersonColumn));		
		}

		/// <summary>
		/// Ordinals for spPersonListSecondaryText. ValueOrdinal is public because the caller reads
		/// Value itself.
		/// </summary>
		private class SecondaryPersonValueOrdinals
		{
			public int ValueOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iFieldIDOrdinal;
			private int m_iPermissionOrdinal;
			
			public SecondaryPersonValueOrdinals(System.Data.IDataReader reader)
			{
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iFieldIDOrdinal = reader.GetOrdinal("FieldID");
				m_iPermissionOrdinal = reader.GetOrdinal("Permission");
				ValueOrdinal = reader.GetOrdinal("Value");
			}
			/// <summary>
			/// Fills only TypeID, FieldID and Permission; Value is set by ListSecondaryValues right
			/// after this call.
			/// </summary>
			public void FillObjectFromReader(SecondaryPersonValue val, System.Data.IDataReader reader)
			{
				val.TypeID = (ReportTemplateFieldTypeEnum) reader.GetInt32(m_iTypeIDOrdinal);
				val.FieldID = reader.GetInt32(m_iFieldIDOrdinal);
				val.Permission = (WelleFen.ReadWriteCreateDeleteEnum) reader.GetInt32(m_iPermissionOrdinal);
			}
		}
		/// <summary>
		/// Runs spPersonListSecondaryText with no parameters and returns one SecondaryPersonValue
		/// per row in reader order.
		/// </summary>
		public static SecondaryPersonValue[] ListSecondaryValues(System.Data.SqlClient.SqlConnection openConnection, int batchID)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using(System.Data.IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spPersonListSecondaryText"))
			{
				SecondaryPersonValueOrdinals ordinals = new SecondaryPersonValueOrdinals(reader);
				
				while(reader.Read())
				{
					SecondaryPersonValue val = new SecondaryPersonValue();
					ordinals.FillObjectFromReader(val, reader);
					// GetString throws on DBNull, so every row must carry a non-null Value.
					val.Value = reader.GetString(ordinals.ValueOrdinal);
					list.Add(val);
				}
			}
			return (SecondaryPersonValue[]) list.ToArray(typeof(SecondaryPersonValue));		
		}
	}
	
	/// <summary>
	/// One pay period: its length in seconds, its display text and its two FTE figures.
	/// </summary>
	public class Period
	{
		public PeriodEnum PeriodID;
		public int Seconds;
		public string PeriodText;
		public int FTEM;
		public int FTEB;

		/// <summary>
		/// Sets every field in one call, as Periods.Select does for its table of periods.
		/// </summary>
		public Period(PeriodEnum periodID, string periodText, int seconds, int fteM, int fteB)
		{
			this.PeriodID = periodID;
			this.PeriodText = periodText;
			this.Seconds = seconds;
			this.FTEM = fteM;
			this.FTEB = fteB;
		}

		public Period()
		{
		}
	}
	
	public partial class Periods
	{
		/// <summary>
		/// Maps spPeriodList and spPeriodSelect columns. The FTE ordinals stay at -1 when the
		/// server is older than version 95, which tells FillObjectFromReader to compute those
		/// values.
		/// </summary>
		private class PeriodOrdinals
		{
			private int m_iPeriodIDOrdinal;
			private int m_iSecondsOrdinal;
			private int m_iPeriodOrdinal;
			private int m_iFTEMOrdinal = -1;
			private int m_iFTEBOrdinal = -1;
			
			/// <summary>
			/// On version 95 or later, FTEM and FTEB must be in the result set or GetOrdinal
			/// throws.
			/// </summary>
			public PeriodOrdinals(int serverVersion, System.Data.IDataReader reader	)
			{
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
				m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
				m_iPeriodOrdinal = reader.GetOrdinal("Period");
				if(serverVersion>=95)
				{
					m_iFTEMOrdinal = reader.GetOrdinal("FTEM");
					m_iFTEBOrdinal = reader.GetOrdinal("FTEB");
				}
			}
			/// <summary>
			/// When the FTE columns are absent, Daily and Hourly get FTEM 0 and FTEB 1, and every
			/// other period gets 1 and 0, the same pairs as the fallback table in Select.
			/// </summary>
			public void FillObjectFromReader(Period period, System.Data.IDataReader reader)
			{
				period.PeriodID = (PeriodEnum) reader.GetInt32(m_iPeriodIDOrdinal);
				period.Seconds = reader.GetInt32(m_iSecondsOrdinal);
				period.PeriodText = reader.GetString(m_iPeriodOrdinal);
				if(m_iFTEMOrdinal>=0)
				{
					period.FTEM = reader.GetInt32(m_iFTEMOrdinal);
				}
				else
				{
					period.FTEM = period.PeriodID == PeriodEnum.Daily || period.PeriodID == PeriodEnum.Hourly ? 0 : 1;
				}
				if(m_iFTEBOrdinal>=0)
				{
					period.FTEB = reader.GetInt32(m_iFTEBOrdinal);
				}
				else
				{
					period.FTEB = period.PeriodID == PeriodEnum.Daily || period.PeriodID == PeriodEnum.Hourly ? 1 : 0;
				}
			}
		}

		/// <summary>
		/// Reads the server version first because PeriodOrdinals needs it to decide which columns
		/// to map; this costs one extra round trip per call.
		/// </summary>
		public static Period[] List(System.Data.SqlClient.SqlConnection openConnection)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			int serverVersion = Company.GetServerVersion(openConnection);
			
			using(System.Data.IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spPeriodList"))
			{
				PeriodOrdinals ordinals = new PeriodOrdinals(serverVersion, reader);
				
				while(reader.Read())
				{
					Period period = new Period();
					ordinals.FillObjectFromReader(period, reader);
					list.Add(period);
				}
			}
			return (Period[]) list.ToArray(typeof(Period));
		}

		/// <summary>
		/// Builds list items through WelleFen.ListItems.List from spPeriodListAsListItems, passing
		/// "Period" and "PeriodID" as the column names.
		/// </summary>
		public static WelleFen.IListItem[] ListAsListItems(System.Data.SqlClient.SqlConnection connection)
		{
			return WelleFen.ListItems.List(connection, "Period", "PeriodID", "spPeriodListAsListItems");
		}

		/// <summary>
		/// Convenience overload for callers that don't need the basis date; the value is read and
		/// then dropped.
		/// </summary>
		public static int GetPayrollPeriodNumber(System.Data.SqlClient.SqlConnection openConnection, DateTime today)
		{
			DateTime	basis;
			return Periods.GetPayrollPeriodNumber(openConnection, today, out basis);
		}
		public static int GetPayrollPeriodNumber(System.Data.SqlClient.SqlConnection openConnection, DateTime today, out DateTime basis)
		{
			System.Data.SqlClient.SqlCommand cmd = WelleFen.Data.CreateSqlCommand("spPeriodGetPayrollPeriodNumber", openConnection);
			System.Data.SqlClient.SqlParameterCollection pcoll = cmd.Parameters;
			pcoll.Add("@start_date", System.Data.SqlDbType.DateTime).Value = today;
			System.Data.SqlClient.SqlParameter param = pcoll.Add("@payroll_period", System.Data.SqlDbType.Int);
			param.Direction = System.Data.ParameterDirection.Output;
			System.Data.SqlClient.SqlParameter param2 = pcoll.Add("@basis", System.Data.SqlDbType.DateTime);
			param2.Direction = System.Data.ParameterDirection.Output;
			cmd.ExecuteNonQuery();
			basis = (System.DateTime) param2.Value;
			return (int) param.Value;
		}

		/// <summary>
		/// Gives fixed texts for three periods; every other value falls back to the enum member's
		/// own name.
		/// </summary>
		public static string GetAdjective(PeriodEnum period)
		{
			switch(period)
			{
				case PeriodEnum.Biannually:
					return "Biannual";
				case PeriodEnum.Annually:
					return "Annual";
				case PeriodEnum.Semiannually:
					return "Semianuual";
				default:
					return period.ToString();
			}
		}

		/// <summary>
		/// On version 95 or later the period comes from the database, and a missing row throws
		/// ApplicationException. On older versions it comes from the table below.
		/// </summary>
		public static Period Select(System.Data.SqlClient.SqlConnection openConnection, PeriodEnum period)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			
			if(serverVersion>=95)
			{
				using(System.Data.IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spPeriodSelect", "@period_id", (int) period))
				{
					if(reader.Read())
					{
						// The ordinals are built only after Read succeeds; each call resolves them
						// again for a single row.
						PeriodOrdinals ordinals = new PeriodOrdinals(serverVersion, reader);
						Period period2 = new Period();
						ordinals.FillObjectFromReader(period2, reader);
						return period2;
					}
					else
					{
						throw new System.ApplicationException("Period not found in database, " + period.ToString());
					}
				}
			}
			// Seconds assume 40 hours a week over 52 weeks: Annually is 3600*40*52 = 7,488,000,
			// Monthly 7,488,000/12 = 624,000, Semimonthly 312,000, Quarterly 1,872,000 and Weekly
			// 144,000.
			switch(period)
			{
				case PeriodEnum.Biannually:
					return new Period(PeriodEnum.Biannually, "Biannually", 60*60*40*52*2, 1, 0);
				case PeriodEnum.Annually:
					return new Period(PeriodEnum.Annually, "Annually", 60*60*40*52, 1, 0);
				case PeriodEnum.Semiannually:
					return new Period(PeriodEnum.Semiannually, "Semiannually", 60*60*40*52/2, 1, 0);
				case PeriodEnum.Bimonthly:
					return new Period(PeriodEnum.Bimonthly, "Bimonthly", 60*60*40*52/12*2, 1, 0);
				case PeriodEnum.Monthly:
					return new Period(PeriodEnum.Monthly, "Monthly", 60*60*40*52/12, 1, 0);
				case PeriodEnum.Semimonthly:
					return new Period(PeriodEnum.Semimonthly, "Semimonthly", 60*60*40*52/12/2, 1, 0);
				case PeriodEnum.Biweekly:
					return new Period(PeriodEnum.Biweekly, "Biweekly", 60*60*40*2, 1, 0);
				case PeriodEnum.Weekly:
					return new Period(PeriodEnum.Weekly, "Weekly", 60*60*40, 1, 0);
				case PeriodEnum.Daily:
					// Daily counts an 8-hour day, 28,800 seconds, and Daily and Hourly are the
					// only entries with FTEM 0 and FTEB 1.
					return new Period(PeriodEnum.Daily, "Daily", 60*60*8, 0, 1);
				case PeriodEnum.Hourly:
					return new Period(PeriodEnum.Hourly, "Hourly", 60*60, 0, 1);
				case PeriodEnum.Quarterly:
					// Quarterly passes an FTEB of 0, like the other periods longer than a day here. Any code that
					// reads FTEB sees this value as it stands.
					return new Period(PeriodEnum.Quarterly, "Quarterly", 60*60*40*52/4, 1, 0);
				default:
					// Any PeriodEnum value without a case here throws on servers older than
					// version 95.
					throw new System.ApplicationException("Case not handeled " + period.ToString());
			}
		}

		/// <summary>
		/// Keeps only the low 11 bits of the id before casting, so 2049 gives 1, the same as an id
		/// of 1.
		/// </summary>
		public static PeriodEnum GetPeriodEnumFromPayrollPeriodID(int periodID)
		{
			return (PeriodEnum) (periodID & 2047);
		}

		/// <summary>
		/// Builds every period option from the database and returns the first whose Start equals d
		/// exactly, time of day included; noMatch comes back when none matches.
		/// </summary>
		public static PeriodOptionEnum GetPeriodOptionEnumFromDate(System.Data.SqlClient.SqlConnection openConnection, DateTime d, System.DayOfWeek firstWeekDay, PeriodOptionEnum noMatch)
		{
			PeriodOption[] periodOption = Periods.EnumeratePeriodOptions(openConnection, firstWeekDay);
			foreach(PeriodOption option in periodOption)
			{
				if(option.Start == d)
				{
					return option.Option;
				}
			}
			return noMatch;
			
		}
		/// <summary>
		/// Same as the connection overload, but uses the starting dates passed in and makes no
		/// database call.
		/// </summary>
		public static PeriodOptionEnum GetPeriodOptionEnumFromDate(DateTime[] payrollStartingDates, DateTime d, System.DayOfWeek firstWeekDay, PeriodOptionEnum noMatch)
		{
			PeriodOption[] periodOption = Periods.EnumeratePeriodOptions(payrollStartingDates, firstWeekDay);
			foreach(PeriodOption option in periodOption)
			{
				if(option.Start == d)
				{
					return option.Option;
				}
			}
			return noMatch;
			
		}
		/// <summary>
		/// Fetches payroll ranges around today with arguments 2 and 2 and hands their start dates
		/// to the array overload.
		/// </summary>
		public static PeriodOption[] EnumeratePeriodOptions(System.Data.SqlClient.SqlConnection openConnection, System.DayOfWeek firstWeekDay)
		{
			DateTime[] payrollStartingDates = Company.SelectPayrollRanges(openConnection, System.DateTime.Today, 2, 2).ToStartArray();

			return Periods.EnumeratePeriodOptions(payrollStartingDates, firstWeekDay);
		}

		/// <summary>
		/// Builds one option per PeriodOptionEnum member, in the order Enum.GetValues returns them,
		/// so the array length always equals the member count.
		/// </summary>
		public static PeriodOption[] EnumeratePeriodOptions(DateTime[] payrollStartingDates, System.DayOfWeek firstWeekDay)
		{
			Array array = Enum.GetValues(typeof(PeriodOptionEnum));
			PeriodOption[] options = new PeriodOption[array.Length];
			int iIndex = 0;
			foreach(PeriodOptionEnum enu in array)
			{
				options[iIndex++] = Periods.GetPeriodFromOption(payrollStartingDates, enu, firstWeekDay);
			}
			return options;
		}
		/// <summary>
		/// Fetches the payroll start dates for today, then delegates to the date-array overload of
		/// GetPeriodFromOption.
		/// </summary>
		public static PeriodOption GetPeriodFromOption(System.Data.SqlClient.SqlConnection openConnection, PeriodOptionEnum option, System.DayOfWeek firstWeekDay)
		{
			DateTime[] payrollStartingDates = Company.SelectPayrollRanges(openConnection, System.DateTime.Today, 2, 2).ToStartArray();

			return Periods.GetPeriodFromOption(payrollStartingDates, option, firstWeekDay);
		}
	}
	/// <summary>
	/// A named date range with its Start and Stop bounds; ToString returns Text so lists can show
	/// it directly.
	/// </summary>
	public class PeriodOption
	{
		public System.DateTime		Start, Stop;
		public string				Text;
		public PeriodOptionEnum		Option;
		public override string ToString()
		{
			return this.Text;
		}
		/// <summary>
		/// Adds the separator and Text to the title unless the option is Everything. For example,
		/// "Report", " - " and "This Month" give "Report - This Month".
		/// </summary>
		public string AppendPeriod2(string title, string separator)
		{
			if(this.Option != PeriodOptionEnum.Everything)
			{
				title += separator + this.Text;
			}
			return title;
		}
	}
	/// <summary>
	/// One permission entry with a UID, a scope and separate allow and deny bit masks as plain
	/// ints.
	/// </summary>
	public class PermissionScopeAttribute
	{
		public int UID;
		public int PermissionMask;
		public int DenyMask;
		public int ScopeID;
	}
	public class PermissionScopeAttributeX : PermissionScopeAttribute
	{
		public int 				AttributeID;
	}
	public class PermissionScopeAttributeSelect : PermissionScopeAttributeX
	{
		public 	string 			UIDName;
	}
	/// <summary>
	/// Holds the results of several server and login checks, which Requery fills from the open
	/// connection and its connection string.
	/// </summary>
	public class AsyncSecurityCheck
	{
		public bool 	IsCurrentUserMemberOfBuiltInAdministrators;
		public bool 	IsCurrentUserSA;
		public bool 	IsCurrentUserDBOwner;
		public 	bool 	DoesDBOwnerContainWindowsUsers;
		public bool     IsSAPasswordSetToDefault;
		public bool 	WasCurrentUserSQLAuthenticated;
		public static String DefaultSAPassword
		{
			get{ return "<default-sa-password>";}
		}

		/// <summary>
		/// Operator precedence groups this as IsSAPasswordSetToDefault OR ((administrator member OR
		/// SQL-authenticated) AND owner contains Windows users).
		/// </summary>
		public bool IsInsecure
		{
			get
			{
				return IsSAPasswordSetToDefault
					|| (IsCurrentUserMemberOfBuiltInAdministrators || WasCurrentUserSQLAuthenticated) && DoesDBOwnerContainWindowsUsers;
			}
		}

		/// <summary>
		/// Each flag is set from its own query in order, and an exception in any query before the
		/// last step stops Requery with the later flags left as they were.
		/// </summary>
		public void Requery(System.Data.SqlClient.SqlConnection openConnection, string connectionString)
		{
			DoesDBOwnerContainWindowsUsers = Permissions.DoesDBOwnerContainUsers(openConnection);
			IsCurrentUserMemberOfBuiltInAdministrators = Permissions.IsCurrentUserMemberOf(openConnection, @"BUILTIN\Administrators").IsTrue();
			IsCurrentUserDBOwner = Permissions.IsCurrentUserDBOwner(openConnection);
			IsCurrentUserSA = WelleFen.Data.IsCurrentSQLUser(connectionString, "sa");
			// Only a connection string that begins exactly with "User ID" counts as
			// SQL-authenticated; the check is case-sensitive and ignores the key anywhere else.
			WasCurrentUserSQLAuthenticated = connectionString.StartsWith("User ID");
			string database = openConnection.Database;
			string dataSource = openConnection.DataSource;
			// A fresh connection object is used so the test login never changes openConnection; it
			// is handed to TestConnection with the same database and server.
			System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection();
			try
			{
				// A non-null result from TestConnection sets the flag. If the call throws, the
				// exception is caught and the flag keeps its earlier value.
				IsSAPasswordSetToDefault = null != WelleFen.Data.TestConnection(con, 1, database, dataSource, "sa", DefaultSAPassword);
			}
			catch
			{
			}
		}
	}
	/// <summary>
	/// Flags that describe a server login, plus its NameMaster name.
	/// </summary>
	public class SQLUser
	{
		public bool			IsSQLUser;
		public bool			IsNTGroup = false;
		public bool			IsNTUser = false;
		public bool			IsGuest = false;
		public bool			IsSA = false;

		public string		NameMaster;

		/// <summary>
		/// Copies the five flags only; NameMaster on the target stays as it was.
		/// </summary>
		public void CopyTo(SQLUser target)
		{
			target.IsSQLUser = IsSQLUser;
			target.IsNTGroup = IsNTGroup;
			target.IsNTUser = IsNTUser;
			target.IsGuest = IsGuest;
			target.IsSA = IsSA;
		}

		/// <summary>
		/// Tests the flags in a fixed order, so a login with both IsSQLUser and IsNTUser set reads
		/// "SQL User". IsGuest and IsSA don't change the text.
		/// </summary>
		public string ObjectName
		{
			get
			{
				if(IsSQLUser)
				{
					return "SQL User";
				}
				else if(IsNTUser)
				{
					return "Windows User";
				}
				else if(IsNTGroup)
				{
					return "Windows Group";
				}
				else
				{
					return "Unknown";
				}
			}
		}
	}

	/// <summary>
	/// A database-level user that adds a name, UID and role flags to the login flags.
	/// </summary>
	public class SQLUserDB : SQLUser
	{
		public string		Name;
		public int			UID;
		public bool			IsSQLRole;
		public bool			IsPublic;
		public bool			IsDBOwner;
		/// <summary>
		/// Calls the base copy first for the login flags, then copies the database fields.
		/// </summary>
		public void CopyTo(SQLUserDB target)
		{
			base.CopyTo(target);
			target.Name = Name;
			target.UID = UID;
			target.IsSQLRole = IsSQLRole;
			target.IsPublic = IsPublic;
			target.IsDBOwner = IsDBOwner;
		}
		/// <summary>
		/// Returns "SQL Role" when IsSQLRole is set, ahead of every base check; otherwise it uses
		/// the base text.
		/// </summary>
		public string ObjectName
		{
			get
			{
				if(IsSQLRole)
				{
					return "SQL Role";
				}
				return base.ObjectName;
			}
		}
	}

	public class SQLUserDBMember : SQLUserDB
	{
		public bool			IsMember;
	}

	public class SQLUserDBX : SQLUserDB
	{
		public string		Permissions;
		public string		Members;

	}

	/// <summary>
	/// One permission setting, where Value holds the current bits and Domain holds the bits that
	/// may be chosen for it.
	/// </summary>
	public class PermissionAttribute
	{
		public AttributeValueEnum			Domain;
		public int							PermissionID;
		public string						Text;
		public AttributeValueEnum			Value;

		public PermissionAttribute(int permissionID, string text, AttributeValueEnum val, AttributeValueEnum domain)
		{
			this.Domain = domain;
			this.Text = text;
			this.Value = val;
			this.PermissionID = permissionID;
		}
		/// <summary>
		/// Gives the domain ReadWrite and reinterprets the ReadWriteEnum bits as AttributeValueEnum
		/// through a cast, so the two enums must share bit values.
		/// </summary>
		public PermissionAttribute(int permissionID, string text, WelleFen.ReadWriteEnum val)
		{
			this.Domain = AttributeValueEnum.ReadWrite;
			this.Text = text;
			this.Value = (AttributeValueEnum) val;
			this.PermissionID = permissionID;
		}
		public PermissionAttribute(int permissionID, string text, WelleFen.ReadWriteCreateDeleteEnum val)
		{
			this.Domain = AttributeValueEnum.All;
			this.Text = text;
			this.Value = (AttributeValueEnum) val;
			this.PermissionID = permissionID;
		}

		/// <summary>
		/// A yes/no permission: true maps to Grant and false to Prohibit, and the domain is Grant
		/// only.
		/// </summary>
		public PermissionAttribute(int permissionID, string text, bool val)
		{
			this.Domain = AttributeValueEnum.Grant;
			this.Text = text;
			this.Value = val ? AttributeValueEnum.Grant : AttributeValueEnum.Prohibit;
			this.PermissionID = permissionID;
		}
		
		/// <summary>
		/// True when any bit of val is also set in Value, not only when all of them are.
		/// </summary>
		public bool ValuesContain(AttributeValueEnum val)
		{
			return (this.Value & val) > 0;
		}
		public bool DomainContains(AttributeValueEnum val)
		{
			return (this.Domain & val) > 0;
		}
		/// <summary>
		/// Iterates every AttributeValueEnum member and counts those that share at least one bit
		/// with val.
		/// </summary>
		public static int Count(AttributeValueEnum val)
		{	// Only useful for counting single bits
			int count = 0;

			foreach(AttributeValueEnum v in Enum.GetValues(typeof (AttributeValueEnum)))
			{
				if( (val & v) > 0)
				{
					count++;
				}
			}	
			return count;
		}
	}

	/// <summary>
	/// Allow, deny and possible masks for one named object; DenyMask starts at 0, so nothing is
	/// denied until it is set.
	/// </summary>
	public class PermissionRow
	{
		public int ObjectID;
		public string ObjectName;
		public WelleFen.ReadWriteCreateDeleteEnum AllowMask;
		public WelleFen.ReadWriteCreateDeleteEnum DenyMask = 0;
		public WelleFen.ReadWriteCreateDeleteEnum PermissionPossibleMask;
	}
	/// <summary>
	/// Pairs a scope id with its display text.
	/// </summary>
	public class ScopeForAttribute
	{
		public int		 					ScopeID;
		public string		 				Scope;
	}
}
