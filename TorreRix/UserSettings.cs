/*
 * Holds user and window preferences as public fields and writes them to the registry. Save opens
 * or creates a fixed key path under HKEY_LOCAL_MACHINE and sets one value per field, and each of
 * the 42 fields is written. Most booleans become 1 or 0 and enums become their int values, while
 * dates, nullable IDs and strings are written as text. Because the values live in the machine-wide
 * hive, every user of the computer shares them.
 */
using System;
using Microsoft.Win32;
using WelleFen;

namespace TorreRix
{
	/// <summary>
	/// Deprecated - don't add any new items here
	/// </summary>
	public class UserSettings
	{
		public bool ShowAdvancedLinksOnPeopleForm; 
		public bool ShowAdvancedOptionsOnFindPersonForm; 
		public bool ViewPeopleExplorer; 
		public PeopleViewEnum PeopleView; 	
		public int ShowPersonID; 	
		public bool ShowPerson; 	
		public bool PersonWindowPosition; 	
		public bool PersonWindowMaximize; 	
		public int PersonWindowWidth; 	
		public int PersonWindowHeight;
		public int LastKey;
		public int LeaveTypeIDLastAdded; 
		/// <summary>
		/// Written via its ToString text; FilterManagerIDNone is kept as a separate 1/0 flag.
		/// </summary>
		public NullableID FilterManagerID; 	
		public bool FilterManagerIDNone; 	
		public NullableID FilterDepartmentID; 	
		public NullableID FilterDivisionID; 	
		public NullableID FilterShiftID; 
		public NullableID FilterLocationID; 
		public int FilterTypesOfLeave; 
		/// <summary>
		/// Save also records separately whether the date part of this field is today.
		/// </summary>
		public DateTime FilterStart; 	
		public DateTime FilterStop; 
		/// <summary>
		/// Flags value saved as int; for example, ThisWeek alone writes 8.
		/// </summary>
		public PeriodOptionEnum LeaveHistoryFilterPeriod; 
		public int LeaveHistoryFilterTypeOfLeave; 
		public bool LeaveHistoryFilterShowEarned; 
		/// <summary>
		/// HoursOfAbsence combined with CostOfAbsence gives 1 | 4 = 5, which Save writes as the int
		/// 5.
		/// </summary>
		public AbsenceInformationEnum FilterAbsenceInformationMask; 
		public bool TrySALogonOnStartUp; 
		public string LogonServer; 
		public string LogonUser; 
		public bool LogonSQL; 
		public bool ReportEquipmentShowPurchaseHistory; 
		public EquipmentAvailabilityEnum FilterEquipmentAvailability;
		public bool MainWindowMaximize; 	
		public int MainWindowHeight; 	
		public int MainWindowWidth; 	
		public bool TipFolderClipboard; 
		public PeriodOptionEnum ReminderFilterStatus; 
		public bool ToolbarVisible; 
		public bool ShowTodos;
		public bool ShowInsecureWarning;
		public bool ShowTipIfNoAccrual;
		public bool ShowPeopleGrid;
		public TaskFilterStatusEnum TaskFilterStatus;

		/// <summary>
		/// Returns the same fixed string on every access; Save does not write it.
		/// </summary>
		public static string DefaultServer
		{
			get
			{
				return ".\\IHR";
			}
		}

		public void Save()
		{
			// there are some old settings that are not getting writted out here anymore

			RegistryKey oRegHKLM = Registry.LocalMachine;

			// Each CreateSubKey opens the subkey, creating it if absent, and returns a writable
			// key; reassigning the variable walks down the path one level per call.
			oRegHKLM = oRegHKLM.CreateSubKey( "Software" );

			oRegHKLM = oRegHKLM.CreateSubKey( "Apex" );

			oRegHKLM = oRegHKLM.CreateSubKey( "HR" );

			// SetValue stores an Int32 as a DWORD, so booleans are converted to 1 or 0 first.
			oRegHKLM.SetValue( "ShowAdvancedOptionsOnFindPersonForm", ShowAdvancedOptionsOnFindPersonForm ? 1 : 0 );

			oRegHKLM.SetValue( "ShowAdvancedLinksOnPeopleForm", ShowAdvancedLinksOnPeopleForm ? 1 : 0 );
			
			oRegHKLM.SetValue( "ViewPeopleExplorer", ViewPeopleExplorer ? 1 : 0 );
			
			oRegHKLM.SetValue( "PeopleView", ( int )PeopleView );
			 
			oRegHKLM.SetValue( "TaskFilterStatus", ( int )TaskFilterStatus );

			oRegHKLM.SetValue( "FilterTypesOfLeave", FilterTypesOfLeave );

			// A DateTime is not an int, so SetValue stores its culture-dependent ToString text.
			oRegHKLM.SetValue( "FilterStart", FilterStart );

			oRegHKLM.SetValue( "FilterStop", FilterStop );
			
			oRegHKLM.SetValue( "FilterManagerID", FilterManagerID.ToString() );			

			oRegHKLM.SetValue( "FilterManagerIDNone", FilterManagerIDNone ? 1 : 0 );

			oRegHKLM.SetValue( "FilterDepartmentID", FilterDepartmentID.ToString() );			

			oRegHKLM.SetValue( "FilterDivisionID", FilterDivisionID.ToString() );			

			oRegHKLM.SetValue( "FilterShiftID", FilterShiftID.ToString() );			

			oRegHKLM.SetValue( "FilterLocationID", FilterLocationID.ToString() );			

			oRegHKLM.SetValue( "LastKey", LastKey );			

			// Only the date part is compared: a FilterStart of today at any hour writes 1, and
			// yesterday writes 0.
			oRegHKLM.SetValue( "FilterStartToday", FilterStart.Date == DateTime.Today ? 1 : 0 );
						
			oRegHKLM.SetValue( "FilterStopToday", FilterStop.Date == DateTime.Today ? 1 : 0 );

			oRegHKLM.SetValue( "FilterAbsenceInformationMask", ( int )FilterAbsenceInformationMask );

			oRegHKLM.SetValue( "TrySALogonOnStartUp", TrySALogonOnStartUp ? 1 : 0 );

			// LogonServer and LogonUser must be non-null here, because RegistryKey.SetValue
			// rejects null values.
			oRegHKLM.SetValue( "LogonServer", LogonServer );

			oRegHKLM.SetValue( "LogonUser", LogonUser );

			oRegHKLM.SetValue( "LogonSQL", LogonSQL ? 1 : 0 );			

			oRegHKLM.SetValue( "ReportEquipmentShowPurchaseHistory", ReportEquipmentShowPurchaseHistory ? 1 : 0 );

			oRegHKLM.SetValue( "FilterEquipmentAvailability", ( int )FilterEquipmentAvailability );

			oRegHKLM.SetValue( "LeaveHistoryFilterPeriod", ( int )LeaveHistoryFilterPeriod );
			oRegHKLM.SetValue( "LeaveHistoryFilterTypeOfLeave", ( int )LeaveHistoryFilterTypeOfLeave );
			oRegHKLM.SetValue( "LeaveHistoryFilterShowEarned", ( int )( LeaveHistoryFilterShowEarned ? 1 : 0 ) );

			
			oRegHKLM.SetValue( "MainWindowMaximize", ( int )( MainWindowMaximize ? 1 : 0 ) );
			oRegHKLM.SetValue( "MainWindowHeight", MainWindowHeight );
			oRegHKLM.SetValue( "MainWindowWidth", MainWindowWidth );			

			oRegHKLM.SetValue( "ShowPersonID", ShowPersonID );
			// ShowPerson is passed as a bool rather than 1 or 0, so SetValue stores its text form,
			// True or False.
			oRegHKLM.SetValue( "ShowPerson", ShowPerson );
			oRegHKLM.SetValue( "PersonWindowPosition", PersonWindowPosition ? 1 : 0 );
			oRegHKLM.SetValue( "PersonWindowMaximize", PersonWindowMaximize ? 1 : 0 );
			oRegHKLM.SetValue( "PersonWindowHeight", PersonWindowHeight );
			oRegHKLM.SetValue( "PersonWindowWidth", PersonWindowWidth );			

			oRegHKLM.SetValue( "TipFolderClipboard", TipFolderClipboard ? 1 : 0 );			
			
			oRegHKLM.SetValue( "ToolbarVisible", ToolbarVisible ? 1 : 0 );			

			// ReminderFilterStatus is a PeriodOptionEnum, so combined flags are saved as one int;
			// Today | Tomorrow writes 3.
			oRegHKLM.SetValue( "ReminderFilterStatus", ( int )ReminderFilterStatus );

			oRegHKLM.SetValue( "ShowTodos", ShowTodos ? 1 : 0 );			

			oRegHKLM.SetValue( "ShowPeopleGrid", ShowPeopleGrid ? 1 : 0 );			
			
			oRegHKLM.SetValue( "ShowInsecureWarning", ShowInsecureWarning ? 1 : 0 );
			oRegHKLM.SetValue( "ShowTipIfNoAccrual", ShowTipIfNoAccrual ? 1 : 0 );
			
			oRegHKLM.SetValue( "LeaveTypeIDLastAdded", LeaveTypeIDLastAdded );			
		}
	}
}
