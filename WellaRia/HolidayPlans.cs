/*
 * Wraps the holiday plan stored procedures, and on servers below version 158, which have no plans,
 * acts as if a single plan named "Holidays" with ID 1 exists. On those servers writes do nothing,
 * Insert returns -1, and Select, List and GetPlanFromPlanID return that single plan. Each call
 * reads the server version before running any procedure.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class HolidayPlans
    {
        static public int Insert(SqlConnection connection, string plan)
        {
            if (Company.GetServerVersion(connection) < 158) return -1;
            return Data.ExecuteCommandReturnInt(
                connection, "spHolidayPlanInsert",
                "@plan", plan,
                "@plan_id");
        }
        static public int Insert(SqlTransaction transaction, string plan)
        {
            if (Company.GetServerVersion(transaction) < 158) return -1;
            return Data.ExecuteCommandReturnInt(
                transaction, "spHolidayPlanInsert",
                "@plan", plan,
                "@plan_id");
        }
        static public void Update(SqlConnection connection, int planID, string plan)
        {
            if (Company.GetServerVersion(connection) < 158) return;
            Data.ExecuteCommand(
                connection, "spHolidayPlanUpdate",
                "@plan_id", planID,
                "@plan", plan);
        }
        static public void Update(SqlTransaction transaction, int planID, string plan)
        {
            if (Company.GetServerVersion(transaction) < 158) return;
            Data.ExecuteCommand(
                transaction, "spHolidayPlanUpdate",
                "@plan_id", planID,
                "@plan", plan);
        }
        static public void Delete(SqlConnection connection, int planID)
        {
            if (Company.GetServerVersion(connection) < 158) return;
            Data.ExecuteCommand(
                connection, "spHolidayPlanDelete",
                "@plan_id", planID);
        }
        static public void Delete(SqlTransaction transaction, int planID)
        {
            if (Company.GetServerVersion(transaction) < 158) return;
            Data.ExecuteCommand(
                transaction, "spHolidayPlanDelete",
                "@plan_id", planID);
        }
        /// <summary>
        /// Select maps the HolidayPlan and HolidayPlanID columns into the item, while List below
        /// maps Plan and PlanID from its own procedure.
        /// </summary>
        static public ListItem Select(SqlConnection connection, int planID)
        {
            if (Company.GetServerVersion(connection) < 158)
                return new ListItem("Holidays", 1);
            return ListItems.Select(
                connection, "HolidayPlan", "HolidayPlanID",
                "spHolidayPlanSelect",
                "@plan_id", planID);
        }
        static public IListItem[] List(SqlConnection connection)
        {
            if (Company.GetServerVersion(connection) < 158)
                return new IListItem[] { new ListItem("Holidays", 1) };
            return ListItems.List(connection, "Plan", "PlanID", "spHolidayPlanList");
        }
        static public string GetPlanFromPlanID(SqlConnection openConnection, int planID)
        {
            if (Company.GetServerVersion(openConnection) < 158) return "Holidays";
            return Data.ExecuteCommandReturnString(openConnection,
                "spHolidayPlanGetPlanFromPlanID",
                "@plan_id", planID,
                "@plan");
        }
    }
}
