/*
 * Declares the callback delegate signatures shared across the program, and enums for permissions,
 * save prompts, date and hour formats, and grid cell behaviour. The delegates hold no logic; they
 * only fix parameter and return types, such as a SqlConnection or SqlTransaction passed to data
 * work. Most enum members are aliases equal to an earlier member, so any alias compares equal to
 * its base value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WelleFen
{
	/// [public delegates]
	public delegate void VoidDelegate();
	/// <summary>
	/// Shared callback signatures used across the application.
	/// </summary>
	public delegate void IntDelegate(int i);
	public delegate void StringDelegate(string t);
	public delegate void TotalChangedEventHandler(object sender, TotalChangedEventArgs args);
	public delegate void LogonEventHandler(
		object sender,
		LogonEventArgs e);
	public delegate void LogoffEventHandler(
		object sender,
		LogoffEventArgs e);
	public delegate void IntEventHandler(object sender, IntEventArgs e);
	public delegate void DateStringArrayEventHandler(object sender, DateStringArrayEventArgs e);
	public delegate void BoolEventHandler(object sender, BoolEventArgs e);
	public delegate void BoolDelegate(bool f);
	public delegate void ObjectDelegate(object o);
    public delegate bool ObjectDelegateReturnBool(object o);
	public delegate string StringReturnStringDelegate(string t);
	public delegate int VoidReturnIntDelegate();
	public delegate NullableInt VoidReturnNullableIntDelegate();
	public delegate bool IntReturnBoolDelegate(int i);
	public delegate NullableInt BoolReturnNullableIntDelegate(bool f);
	public delegate object ObjectDelegateReturnObject(object o);
	public delegate object VoidReturnObjectDelegate();
	public delegate string ReturnStringDelegate();
	public delegate void SqlTransactionDelegate(SqlTransaction t);
	public delegate void SqlTransactionIntDelegate(SqlTransaction transaction,int i);
	public delegate void SqlTransactionIntStringDelegate(SqlTransaction transaction,int i,string t);
	public delegate int SqlTransactionStringReturnIntDelegate(SqlTransaction transaction,string t);
	public delegate void SqlConnectionDelegate(SqlConnection openConnection);
	public delegate string SqlExceptionReturnStringDelegate(SqlException e);
	public delegate void SqlConnectionIntStringDelegate(SqlConnection openConnection,int i,string t);
	public delegate string SqlConnectionIntReturnStringDelegate(SqlConnection c,int i);
	public delegate void SqlConnectionIntNullableIntDelegate(SqlConnection c,int i,NullableInt j);
	public delegate int SqlConnectionStringReturnIntDelegate(SqlConnection openConnection,string t);
	public delegate void SqlConnectionIntDelegate(SqlConnection openConnection,int i);
	/// <summary>
	/// This and the next delegate have identical signatures but are distinct types: a method group
	/// converts to either, but an instance of one cannot be assigned to the other without wrapping
	/// it in a new delegate.
	/// </summary>
	public delegate IListItem[] SqlConnectionReturnIListItemsDelegate(SqlConnection openConnection);
	public delegate IListItem[] SqlConnectionDelegateReturnListItemsDelegate(SqlConnection openConnection);
	public delegate IListItem[] SqlConnectionIntDelegateReturnListItemsDelegate(SqlConnection openConnection,int i);
	public delegate DataTable ReturnDataTableDelegate();
	public delegate bool ReturnBoolDelegate();
	public delegate bool IListItemReturnBoolDelegate(IListItem item);
	public delegate DateTime ReturnDateTimeDelegate();
	public delegate decimal DecimalDelegate(decimal d);
	public delegate void DataRowDelegate(DataRow r);
	/// <summary>
	/// Internal, so this signature can be used only inside this assembly.
	/// </summary>
	internal delegate void CurrencyManagerIntDelegate(CurrencyManager dataSource,int rowNum);
	/// <summary>
	/// Flag values are shared across these enums, so Write is 2 and Create is 4 in each, and a
	/// value can be cast between them without remapping.
	/// </summary>
	[Flags]
	public enum ReadWriteEnum
	{
		/// <summary>
		/// Several names share each value, and which name Enum.ToString returns for a shared value
		/// is not defined, so compare values rather than names.
		/// </summary>
		Read = 0x00000001,
		Write = 0x00000002,
		/// <summary>
		/// HasFlag(None) is true for every value, so a missing permission is tested by comparing
		/// with None, not with HasFlag.
		/// </summary>
		None = 0,
		NoRead = None,
		NoPermission = None,
		Denied = None,
		DenyAllAccess = None,
		AllowRead = Read,
		ReadAllowed = Read,
		AllowWrite = Write,
		WriteAllowed = Write,
		WRITE = Write,
		Create = 0x00000004,
	}
	[Flags]
	public enum WriteCreateDeleteEnum
	{
		Write = 0x00000002,
		Create = 0x00000004,
		Delete = 0x00000008,
		Read = 0x00000001,
		None = 0,
		Neither = None,
		/// <summary>
		/// Both is 2 | 4 | 8 = 14, so it leaves out Read.
		/// </summary>
		Both = Write | Create | Delete
	}
	[Flags]
	public enum CreateDeleteEnum
	{
		Create = 0x00000004,
		Delete = 0x00000008,
		/// <summary>
		/// This enum has no zero member, so its default value is an unnamed 0.
		/// </summary>
		CanCreate = Create
	}
	[Flags]
	public enum ReadWriteCreateDeleteEnum
	{
		Read = 0x00000001,
		Write = 0x00000002,
		Create = 0x00000004,
		Delete = 0x00000008,
		Denied = 0,
		/// <summary>
		/// All is 1 | 2 | 4 | 8 = 15.
		/// </summary>
		All = Read | Write | Create | Delete,
		None = Denied,
		_None = Denied,
		NoPermission = Denied,
		Disallowed = Denied,
		_Read = Read,
		ReadOnly = Read,
		Update = Write,
		WriteAllowed = Write,
		/// <summary>
		/// ReadWrite is 1 | 2 = 3.
		/// </summary>
		ReadWrite = Read | Write,
		_Create = Create,
		CreateAllowed = Create,
		CreateOwn = Create,
		DeleteAllowed = Delete,
		/// <summary>
		/// CreateDelete is 4 | 8 = 12.
		/// </summary>
		CreateDelete = Create | Delete,
		/// <summary>
		/// NoDelete is 1 | 2 | 4 = 7, which is All without the Delete bit.
		/// </summary>
		NoDelete = Read | Write | Create
	}
	public enum SaveChangesResult
	{
		/// <summary>
		/// Drop is 0, so an unset SaveChangesResult reads as Drop and all its aliases, such as No.
		/// </summary>
		Drop,
		Save,
		Cancel,
		DontSave = Drop,
		No = Drop,
		Ignore = Drop,
		DoNotSaveChanges = Drop,
		Yes = Save,
		SaveChanges = Save,
		ChangesSaved = Save,
		SaveAndContinue = Save,
		Cancelled = Cancel,
		DoNotPerformWorkflowAction = Cancel
	}
	public enum DateFormat
	{
		/// <summary>
		/// List is 0 and is the default for an unset DateFormat.
		/// </summary>
		List,
		Short,
		SQL,
		MSSQL = SQL,
		YYYY_MM_DD = SQL,
		yyyy_mm_dd = SQL,
		// The formats below differ only in name: every format but SQL uses the culture's short date.
		DateNext = Short,
		AlwaysDate = Short,
		Australian = Short,
		BioDataGrid = Short,
		DisplayDateTime = Short,
		EN_GB_SHORT = Short,
		Formatted = Short,
		Long = Short,
		LongFormat = Short,
		LongString = Short,
		MedDate = Short,
		MonthDayYear = Short,
		Numeric = Short,
		ShortCommaWeekday = Short,
		Standard = Short,
		YearShortMonthDay = Short,
		ddMMMyyyy = Short,
		mmddyyyy = Short,
	}
	public enum HoursDaysFormat
	{
		/// <summary>
		/// Values start at 1; AppendLabel is 8, a separate bit from the 1 to 7 range.
		/// </summary>
		Normal0=1,
		Blank0=2,
		SingleDigit0=3,
		SpaceFor0=4,
		NBSPFor0=5,
		None0=6,
		Blank0CountPunc=7,
		/// <summary>
		/// The enum has no Flags attribute, so a combined value such as Blank0 | AppendLabel, which
		/// is 10, prints as the number.
		/// </summary>
		AppendLabel=8,
		// Named for the callers' columns; each shows hours as Normal0 does.
		Hours=Normal0,
		HoursFull=Normal0,
		HrsMin=Normal0,
		HrsMinToLeadingZeros=Normal0,
		Max2=Normal0,
		ShortBrief=Normal0,
		ShowDecimalHours=Normal0,
		TwoDecHours=Normal0,
	}
	public enum CellBehaviorEnum
	{
		/// <summary>
		/// ReadWrite is 0, so a cell behaviour left unset allows edits.
		/// </summary>
		ReadWrite,
		IgnoreEdit,
		ReadDenyWrite,
		// The grid column styles and the people grid name the same three behaviours after what
		// each does to an edit.
		AllowAll = ReadWrite,
		AllowNone = ReadDenyWrite,
		Read = IgnoreEdit,
		Protected = ReadDenyWrite,
		ChangeIfContainingRecordUnlocked = ReadWrite,
		ReadOnly = IgnoreEdit,
		NotApplicable = IgnoreEdit,
		DisplayOnly = IgnoreEdit,
		ReadOnlyWarning = ReadDenyWrite,
		ReadOnlyWithMessage = ReadDenyWrite,
		SoundWarningOnChange = ReadDenyWrite,
		IsReadOnly = ReadDenyWrite,
	}
	public enum DataGridHTMLRenderFunctionEnum
	{
		/// <summary>
		/// EntireTable is 0 and is the default render choice.
		/// </summary>
		EntireTable,
		BodyOnly,
		BareBonesEntireTable,
	}
	public enum MonthDayFormatEnum
	{
		MMminusdd=0,
		Mminusd=1,
		MMMd=2,
		MMMMd=3,
		MMdd=4,
		MMslashdd=5,
		Mslashd=6,
		/// <summary>
		/// Long equals MMMMd, 3, and MonthDayWithSpaceSeparator equals MMdd, 4, so each is only a
		/// second name for that format.
		/// </summary>
		Long=MMMMd,
		MonthDayWithSpaceSeparator=MMdd,
	}
}
