/*
 * Holds requisition data as plain fields, with separate IsNull flags for the manager, the filled
 * employee and the filled date. RequisitionX adds the row ID, and RequisitionSelect adds display
 * names so it can serve as a list item keyed by that ID, with ListAs as its text.
 */
namespace WellaRia
{
	using System;
	using System.Data.SqlClient;
	using WelleFen;

	public class Requisition
	{
		public int DivisionID = 0;
		public int DepartmentID = 0;
		public int PositionID = 0;
		public int LocationID = 0;
		public int ManagerEmployeeID = 0;
		/// <summary>
		/// An IsNull flag beside a value field marks that value as absent, since int and DateTime
		/// cannot hold null.
		/// </summary>
		public bool ManagerEmployeeIDIsNull;
		public int ShiftID = 0;
		public int RecruiterID = 0;
		public int FilledEmployeeID = 0;
		public bool FilledEmployeeIDIsNull;
		public DateTime NeedBy;
		public DateTime Filled;
		public bool FilledIsNull;
		public string Territory;
		public string WhyOpen;
	}

	public class RequisitionX : Requisition
	{
		public int RequisitionID = 0;
	}

	public class RequisitionSelect : RequisitionX, IListItem
	{
		public DateTime Created;
		public string Position;
		public string Location;
		public string Manager;
		public string Shift;
		public string Recruiter;
		public string Employee;
		public string Division;
		public string Department;
		public string ListAs;

		#region IListItem Members

		int IListItem.Key
		{
			get {return RequisitionID; }
		}

		string IListItem.Text
		{
			get {return ListAs; }
			set {ListAs = value; }
		}

		public override string ToString()
		{
			return ListAs;
		}

		#endregion
	}
}
