/*
 * Lists military branches through BoolListItems, with Branch, BranchID and Reserves Apply as the
 * columns.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class MilitaryBranches
    {
        public static BoolListItem[] List( SqlConnection openConnection)
        {
            return BoolListItems.List(
                openConnection,
                "Branch",
                "BranchID",
                "Reserves Apply",
                "spMilitaryBranchList");
        }
    }
}
