/*
 * Opens a reader over the period groups for a payroll setting and hands it to ListItems.List,
 * which takes "Group" as the text column and "GroupID" as the key.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class LeaveRatePeriodGroups
	{
		public static ListItem[] List(SqlConnection openConnection, TriState payroll)
		{
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveRatePeriodGroupList",
				"@payroll", payroll);
			return ListItems.List(reader, "Group", "GroupID");
		}
	}
}
