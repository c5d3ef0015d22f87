/*
 * Gathers, for one person and the current user, each per-attribute permission and then the detail
 * objects those permissions allow. The constructor does all the work on an already open
 * connection: it first asks Permissions for each access level, then loads a section only when its
 * permission is not None or zero, so the matching field stays null otherwise. Callers read the
 * public fields afterwards and must check each object for null before use. EmployeeListItem
 * extends ListItem with an Active flag.
 */
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Security.Principal;
using WelleFen;

namespace WellaRia
{
	public class EmployeeObjects
	{
		/// <summary>
		/// These detail objects are filled only by the constructor and stay null when the current
		/// user has no permission on that section.
		/// </summary>
		public EmployeeOrgSelect Org = null;
		public EmployeeAccount Account = null;
		public EmployeeCOBRA COBRA = null;
		public EmployeeReviewInfo Review = null;
		public EmployeePayStepSelect Pay = null;
		public EmployeeBPMT BenefitPayments = null;
		public EmployeeBINV BenefitInvoices = null;
		public EmployeeDelegatedManagerSelect DelegatedManager = null;
		public TerminalEmployeeSelect TerminalSync = null;
		/// <summary>
		/// Access levels of the current user, set once in the constructor; those fetched with a
		/// personID are per person, the object-level ones are not.
		/// </summary>
		public ReadWriteEnum DelegatedManagerPermission;
		public ReadWriteEnum OrgPermission;
		public ReadWriteEnum PayPermission;
		public ReadWriteEnum AccountPermission;
		public ReadWriteEnum ReviewPermission;
		public ReadWriteCreateDeleteEnum CompensationPermission;
		public ReadWriteCreateDeleteEnum TimecardPermission;
		public ReadWriteCreateDeleteEnum CommunicationPermission;
		public ReadWriteCreateDeleteEnum ReviewsPermission;
		public ReadWriteCreateDeleteEnum EmployeeLeaveDetailPendingPermission;
		public bool EmployeeLeaveSummaryPermission;
		public ReadWriteCreateDeleteEnum EquipmentPermission;
		public ReadWriteEnum EmployeeBenefitsPermission;
		public ReadWriteEnum TerminalSyncPermission;
		public ReadWriteEnum EmployeeLeaveAccrualPlanPermission;
		public ReadWriteCreateDeleteEnum EmployeeBPMTPermission;
		public ReadWriteCreateDeleteEnum EmployeeBINVPermission;
		public WriteCreateDeleteEnum BenefitsPermission;
		public WriteCreateDeleteEnum EmployeeLeaveDetailApprovedPermission;
		public bool Terminated;

		/// <summary>
		/// openConnection must be open; every permission lookup and select runs on it in sequence.
		/// The permissions have to be read before the load steps below, because each load is
		/// guarded by one of them.
		/// </summary>
		public EmployeeObjects(SqlConnection openConnection, int personID) {
			// Retrieve permissions on item 
			TerminalSyncPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.TerminalSyncSettings, personID);
			DelegatedManagerPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.DelegatedManager, personID);
			EmployeeBINVPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.BenefitInvoices, personID);
			EmployeeBPMTPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.BenefitPayments, personID);
			EmployeeBenefitsPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.EmployeeBenefits, personID);
			// Benefits and Equipment are checked on the object as a whole, with no personID, so
			// they do not vary by person.
			BenefitsPermission = Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.Benefits);
			// The leave, reviews, compensation, timecard and notes permissions are only recorded
			// here; this constructor loads no data for them.
			EmployeeLeaveDetailPendingPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.EmployeeLeaveDetailPending, personID);
			EmployeeLeaveDetailApprovedPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeWCDEnum.EmployeeLeaveDetailApproved, personID);
			EmployeeLeaveAccrualPlanPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.EmployeeLeaveAccrual, personID);
			EmployeeLeaveSummaryPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeREnum.EmployeeLeaveSummary, personID);
			OrgPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.Organizational, personID);
			PayPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.PayStep, personID);
			AccountPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.SecurityAccount, personID);
			ReviewPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.NextReview, personID);
			EquipmentPermission = Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectRWCDEnum.Equipment);
			ReviewsPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.Reviews, personID);
			CompensationPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.CompensationHistory, personID);
			TimecardPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.TimecardPending, personID);
			CommunicationPermission = Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWCDEnum.Notes, personID);

			// Load data
			if(TerminalSyncPermission != ReadWriteEnum.None) {
				TerminalSync = TerminalEmployees.Select(openConnection, personID);
			}
			if(DelegatedManagerPermission != ReadWriteEnum.None) {
				DelegatedManager = Employees.SelectDelegatedManager(openConnection, personID, 0, 0);
			}
			// This guard and the PayPermission one compare the numeric value with zero rather than
			// a named member, so any nonzero level triggers the load.
			if(EmployeeBINVPermission != 0) {
				BenefitInvoices = Employees.SelectBINV(openConnection, personID);
			}
			if(EmployeeBPMTPermission != 0) {
				BenefitPayments = Employees.SelectBPMT(openConnection, personID);
			}
			if(OrgPermission != ReadWriteEnum.None) {
				Org = Employees.SelectOrg(openConnection, personID);
			}
			if(AccountPermission != ReadWriteEnum.None) {
				Account = Employees.SelectAccount(openConnection, personID);
			}
			if(ReviewPermission != ReadWriteEnum.None) {
				Review = Employees.SelectReview(openConnection, personID);
			}
			if(PayPermission != 0) {
				Pay = Employees.SelectPayStep(openConnection, personID);
			}
			if(EmployeeBenefitsPermission != ReadWriteEnum.None) {
				COBRA = EmployeeCOBRAs.Select(openConnection, personID);
			}
			// Termination status is read for every person, whatever the permissions.
			Terminated = Employees.IsTerminated(openConnection, personID);
		}
	}

	/// <summary>
	/// A ListItem with an added Active flag.
	/// </summary>
	public class EmployeeListItem : ListItem
	{
		public bool Active;
	}
}
