/*
 * Stores and loads leave plans, each a name, a description and an FTE value, through stored
 * procedures. LeavePlan holds the editable values and writes them as parameters; LeavePlanX adds
 * the key and a list-item view, and LeavePlanXCheck adds a per-employee check flag. LeavePlans
 * holds the static calls plus a creator that also takes limit settings. Reader results pass
 * through a chain of nested ordinal classes, each of which resolves its own columns and fills the
 * fields its type adds after the base fields.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class LeavePlan {
		public string Plan;
		public string Description;
		public decimal FTE;
		public int Insert(SqlTransaction transaction) {
			return LeavePlans.Insert(transaction, this);
		}
		public int Insert(SqlConnection openConnection) {
			return LeavePlans.Insert(openConnection, this);
		}
		internal void FillParameters(SqlParameterCollection parameters) {
			parameters.Add("@plan", SqlDbType.VarChar, 50).Value = Plan;
			parameters.Add("@description", SqlDbType.VarChar, 4000).Value = Description;
			parameters.Add("@fte", SqlDbType.Decimal, 5).Value = FTE;
		}
		public override string ToString() {
			return Plan;
		}
	}
	/// <summary>
	/// Through IListItem the key is read-only, while setting Text renames the plan.
	/// </summary>
	public class LeavePlanX : LeavePlan, IListItem {
		public int PlanID;
		public void Update(SqlTransaction transaction) {
			LeavePlans.Update(transaction, this);
		}
		int IListItem.Key {
			get {return PlanID;}
		}
		string IListItem.Text {
			get {return Plan;}
			set {Plan = value;}
		}
	}
	public class LeavePlanXCheck : LeavePlanX {
		public bool Check;
	}
	public class LeavePlans {
		public static int AutoCreateOne(
				SqlTransaction transaction,
				string plan, string description,
				bool requires3Months,
				int periodID,
				NullableInt primaryID, NullableInt primaryStartMonth, NullableInt primarySeconds,
				NullableInt bump1StartMonth, NullableInt bump1Seconds,
				NullableInt bump2StartMonth, NullableInt bump2Seconds,
				NullableInt secondaryID, NullableInt secondarySeconds,
				NullableInt tertiaryID, NullableInt tertiarySeconds,
				decimal fte) {
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("spLeavePlanAutoCreate", transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@plan", SqlDbType.VarChar, 50).Value = plan;
			parameters.Add("@description", SqlDbType.VarChar, 4000).Value = description;
			parameters.Add("@period_id", SqlDbType.Int).Value = periodID;
			// The server version reported by Company decides which parameter name the bit is sent
			// under; the value is the requires3Months argument either way.
			if (serverVersion < 64)
				parameters.Add("@requires_6_months", SqlDbType.Bit).Value = requires3Months;
			else
				parameters.Add("@requires_3_months", SqlDbType.Bit).Value = requires3Months;
			parameters.Add("@primary_id", SqlDbType.Int).Value = primaryID.Value;
			parameters.Add("@primary_start_month", SqlDbType.Int).Value = primaryStartMonth.Value;
			parameters.Add("@primary_seconds", SqlDbType.Int).Value = primarySeconds.Value;
			parameters.Add("@bump1_start_month", SqlDbType.Int).Value = bump1StartMonth.Value;
			parameters.Add("@bump1_seconds", SqlDbType.Int).Value = bump1Seconds.Value;
			parameters.Add("@bump2_start_month", SqlDbType.Int).Value = bump2StartMonth.Value;
			parameters.Add("@bump2_seconds", SqlDbType.Int).Value = bump2Seconds.Value;
			parameters.Add("@secondary_id", SqlDbType.Int).Value = secondaryID.Value;
			parameters.Add("@secondary_seconds", SqlDbType.Int).Value = secondarySeconds.Value;
			parameters.Add("@tertiary_id", SqlDbType.Int).Value = tertiaryID.Value;
			parameters.Add("@tertiary_seconds", SqlDbType.Int).Value = tertiarySeconds.Value;
			// Precision 9 with scale 4 leaves five digits before the decimal point, so the largest
			// accepted FTE is 99999.9999; a value such as 0.75 fits easily.
			SqlParameter parameter = parameters.Add("@fte", SqlDbType.Decimal, 5);
			parameter.Precision = (byte) 9;
			parameter.Scale = (byte) 4;
			parameter.Value = fte;
			SqlParameter id = parameters.Add("@plan_id", SqlDbType.Int);
			id.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) id.Value;
		}
		public static NullableInt GetFirstPlanID(SqlConnection openConnection) {
			return Data.ExecuteCommandReturnNullableInt(openConnection, "spLeavePlanGetFirstPlanID", "@plan_id");
		}
		public static int Insert(SqlConnection openConnection, LeavePlan plan) {
			return MyInsert(Data.CreateSqlCommand("spLeavePlanInsert", openConnection), plan);
		}
		public static int Insert(SqlTransaction transaction, LeavePlan plan) {
			return MyInsert(Data.CreateSqlCommand("spLeavePlanInsert", transaction), plan);
		}
		private static int MyInsert(SqlCommand command, LeavePlan plan) {
			SqlParameterCollection parameters = command.Parameters;
			plan.FillParameters(parameters);
			SqlParameter ret = parameters.Add("@plan_id", SqlDbType.Int);
			ret.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) ret.Value;
		}
		public static void Delete(SqlConnection openConnection, int planID) {
			SqlCommand command = Data.CreateSqlCommand("spLeavePlanDelete", openConnection);
			// Deleting allows up to 300 seconds, or five minutes, before the client times out.
			command.CommandTimeout = 300;
			command.Parameters.Add("@plan_id", SqlDbType.Int).Value = planID;
			command.ExecuteNonQuery();
		}
		public static void Update(SqlConnection openConnection, LeavePlanX plan) {
			MyUpdate(Data.CreateSqlCommand("spLeavePlanUpdate", openConnection), plan, plan.PlanID);
		}
		public static void Update(SqlTransaction transaction, LeavePlanX plan) {
			MyUpdate(Data.CreateSqlCommand("spLeavePlanUpdate", transaction), plan, plan.PlanID);
		}
		/// <summary>
		/// Update needs a LeavePlanX so that the existing key can identify the row; the other
		/// values come from the same FillParameters as insert.
		/// </summary>
		private static void MyUpdate(SqlCommand command, LeavePlan plan, int planID) {
			SqlParameterCollection parameters = command.Parameters;
			plan.FillParameters(parameters);
			parameters.Add("@plan_id", SqlDbType.Int).Value = planID;
			command.ExecuteNonQuery();
		}
		public static int Count(SqlConnection openConnection) {
			return Data.ExecuteCommandReturnInt(openConnection, "spLeavePlanCount", "@count");
		}
		/// <summary>
		/// The reader is handed to ListAsLeavePlanXCheck, which owns it from here and closes it
		/// whether or not the rows load.
		/// </summary>
		public static LeavePlanXCheck[] ListCheckPlansAssociatedWithEmployee(SqlConnection openConnection, int employeeID) {
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeavePlanListCheckPlansAssociatedWithEmployee", "@employee_id", employeeID);
			return ListAsLeavePlanXCheck(reader);
		}
		public static LeavePlanX[] List(SqlConnection openConnection) {
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeavePlanList");
			return List(reader);
		}
		/// <summary>
		/// The reader passed in is closed in all cases, including when a required column is missing
		/// and the ordinal lookup throws.
		/// </summary>
		private static LeavePlanX[] List(IDataReader reader) {
			ArrayList list = new ArrayList();
			try {
				LeavePlanXOrdinals ordinals = new LeavePlanXOrdinals(reader);
				while (reader.Read()) {
					LeavePlanX plan = new LeavePlanX();
					ordinals.FillObjectFromReader(plan, reader);
					list.Add(plan);
				}
			} finally {
				reader.Close();
			}
			return (LeavePlanX[]) list.ToArray(typeof(LeavePlanX));
		}
		public static LeavePlanX Select(SqlConnection openConnection, int planID) {
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeavePlanSelect", "@plan_id", planID);
			return MySelect(reader);
		}
		private static LeavePlanX MySelect(IDataReader reader) {
			LeavePlanX plan;
			try {
				if (reader.Read()) {
					plan = new LeavePlanX();
					LeavePlanXOrdinals ordinals = new LeavePlanXOrdinals(reader);
					ordinals.FillObjectFromReader(plan, reader);
				} else {
					plan = null;
				}
			} finally {
				reader.Close();
			}
			return plan;
		}
		/// <summary>
		/// Returns Employee names keyed by EmployeeID for one plan, within a transaction; both
		/// limit saves use this list to pick which employees to recalculate.
		/// </summary>
		public static IListItem[] ListAffectedEmployees(SqlTransaction transaction, int planID) {
			return ListItems.List(transaction, "Employee", "EmployeeID", "spLeavePlanListAffectedEmployees", "@plan_id", planID);
		}
		private static LeavePlanXCheck[] ListAsLeavePlanXCheck(IDataReader reader) {
			ArrayList list = new ArrayList();
			try {
				LeavePlanXCheckOrdinals ordinals = new LeavePlanXCheckOrdinals(reader);
				while (reader.Read()) {
					LeavePlanXCheck plan = new LeavePlanXCheck();
					ordinals.FillObjectFromReader(plan, reader);
					list.Add(plan);
				}
			} finally {
				reader.Close();
			}
			return (LeavePlanXCheck[]) list.ToArray(typeof(LeavePlanXCheck));
		}

		/// <summary>
		/// Each ordinal class looks up its columns once per result set. The derived classes call
		/// the base constructor first, and their fill methods call the base fill before adding
		/// their own fields.
		/// </summary>
		private class LeavePlanOrdinals {
			private int m_iPlanOrdinal;
			private int m_iDescriptionOrdinal;
			private int m_iFTEOrdinal;

			public LeavePlanOrdinals(IDataReader reader) {
				m_iPlanOrdinal = reader.GetOrdinal("Plan");
				m_iDescriptionOrdinal = reader.GetOrdinal("Description");
				m_iFTEOrdinal = reader.GetOrdinal("FTE");
			}
			public void FillObjectFromReader(LeavePlan plan, IDataReader reader) {
				plan.Plan = reader.GetString(m_iPlanOrdinal);
				plan.Description = reader.GetString(m_iDescriptionOrdinal);
				plan.FTE = reader.GetDecimal(m_iFTEOrdinal);
			}
		}
		private class LeavePlanXOrdinals : LeavePlanOrdinals {
			private int m_iPlanIDOrdinal;

			public LeavePlanXOrdinals(IDataReader reader) : base(reader) {
				m_iPlanIDOrdinal = reader.GetOrdinal("PlanID");
			}
			public void FillObjectFromReader(LeavePlanX plan, IDataReader reader) {
				base.FillObjectFromReader(plan, reader);
				plan.PlanID = reader.GetInt32(m_iPlanIDOrdinal);
			}
		}
		private class LeavePlanXCheckOrdinals : LeavePlanXOrdinals {
			private int m_iCheckOrdinal;

			public LeavePlanXCheckOrdinals(IDataReader reader) : base(reader) {
				m_iCheckOrdinal = reader.GetOrdinal("Check");
			}
			/// <summary>
			/// GetBoolean requires the Check column to hold a bit-compatible value on every row.
			/// </summary>
			public void FillObjectFromReader(LeavePlanXCheck plan, IDataReader reader) {
				base.FillObjectFromReader(plan, reader);
				plan.Check = reader.GetBoolean(m_iCheckOrdinal);
			}
		}
	}
}
