/*
 * Maps skill rows to stored procedure calls through WelleFen helpers: list, insert, update, delete
 * and select by key. Update, Delete and Insert each come in a connection overload and a
 * transaction overload that send the same procedure and parameters, so several changes can share
 * one transaction. Insert returns the int named by @skill_id, and Select returns the text named by
 * @skill.
 */
namespace WellaRia{
	public class Skills {
		public static WelleFen.IListItem[] List(System.Data.SqlClient.SqlConnection openConnection) {
			// The list is built from the Skill and SkillID columns of spSkillList.
			return WelleFen.ListItems.List(openConnection, "Skill", "SkillID", "spSkillList");
		}
		public static void Update(System.Data.SqlClient.SqlConnection openConnection, int skillID, string skill) {
			WelleFen.Data.ExecuteCommand(openConnection, "spSkillUpdate", "@skill_id", skillID, "@skill", skill);
		}
		public static void Update(System.Data.SqlClient.SqlTransaction transaction, int skillID, string skill) {
			WelleFen.Data.ExecuteCommand(transaction, "spSkillUpdate", "@skill_id", skillID, "@skill", skill);
		}
		public static void Delete(System.Data.SqlClient.SqlConnection openConnection, int skillID) {
			WelleFen.Data.ExecuteCommand(openConnection, "spSkillDelete", "@skill_id", skillID);
		}
		public static void Delete(System.Data.SqlClient.SqlTransaction transaction, int skillID) {
			WelleFen.Data.ExecuteCommand(transaction, "spSkillDelete", "@skill_id", skillID);
		}
		public static int Insert(System.Data.SqlClient.SqlConnection openConnection, string skill) {
			return WelleFen.Data.ExecuteCommandReturnInt(openConnection, "spSkillInsert", "@skill", skill, "@skill_id");
		}
		public static int Insert(System.Data.SqlClient.SqlTransaction transaction, string skill) {
			return WelleFen.Data.ExecuteCommandReturnInt(transaction, "spSkillInsert", "@skill", skill, "@skill_id");
		}
		public static string Select(System.Data.SqlClient.SqlConnection openConnection, int skillID) {
			return WelleFen.Data.ExecuteCommandReturnString(openConnection, "spSkillSelect", "@skill_id", skillID, "@skill");
		}

	}

}
