using System;

namespace InstantHR
{
	/// <summary>
	/// What a person window tells the people explorer: a person's name or organisation changed,
	/// or the person was deleted.
	/// </summary>
	public interface IPeopleExplorer
	{
		void Update(int ipersonID, string listAs, int departmentID, int locationID, int divisionID);
		bool DeleteAndRefresh(int personID);
	}
}
