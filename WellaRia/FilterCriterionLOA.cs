/*
 * Holds one leave filter condition and sends it to the leave list batch procedures. BatchPeople
 * and BatchLeave both choose the And or Or procedure from the And flag, and both pass the field,
 * the operation, and Value and Limit as sql_variant. The date-range constructor turns a start and
 * stop date into one comparison. SetDescription builds the display text from GetFieldIDText, the
 * operation text and GetValueText.
 */
using System;
using System.DirectoryServices;

using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;

using WelleFen;

namespace WellaRia {
	/// <summary>
	/// Summary description for FilterCriteria
	/// </summary>
	[Serializable()]
	public class FilterCriterionLOA : FilterCriterion {
        public LeaveFieldEnum FieldID;

        public override void BatchPeople(SqlConnection openConnection, int batchID) {
            string procedure;
            if (And) {
                procedure = "dbo.spLeaveListPrepareBatchAnd";
            } else {
                procedure = "dbo.spLeaveListPrepareBatchOr";
            }
            SqlCommand command = Data.CreateSqlCommand(procedure, openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@field_id", SqlDbType.Int).Value = FieldID;
            parameters.Add("@operation", SqlDbType.Int).Value = Operation;
            parameters.Add("@value", SqlDbType.Variant).Value = Value;
            parameters.Add("@limit", SqlDbType.Variant).Value = Limit;

            command.ExecuteNonQuery();
        }

        public void BatchLeave(SqlConnection openConnection, int peopleBatchID, int usedBatchID, int earnedBatchID) {
            string procedure;
            if (And) {
                procedure = "dbo.spLeaveListPrepareBatchAnd";
            } else {
                procedure = "dbo.spLeaveListPrepareBatchOr";
            }
            SqlCommand command = Data.CreateSqlCommand(procedure, openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@people_batch_id", SqlDbType.Int).Value = peopleBatchID;
            parameters.Add("@used_batch_id", SqlDbType.Int).Value = usedBatchID;
            parameters.Add("@earned_batch_id", SqlDbType.Int).Value = earnedBatchID;
            parameters.Add("@field_id", SqlDbType.Int).Value = FieldID;
            parameters.Add("@operation", SqlDbType.Int).Value = Operation;
            parameters.Add("@value", SqlDbType.Variant).Value = Value;
            parameters.Add("@limit", SqlDbType.Variant).Value = Limit;

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Leaves And false, Value and Limit as DBNull, and FieldID and Operation at their enum
        /// defaults.
        /// </summary>
        public FilterCriterionLOA() {
        }

        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue mean no bound on that side. With both missing,
        /// or both given, it falls back to Between over the range as it was passed in.
        /// </summary>
        public FilterCriterionLOA(LeaveFieldEnum fieldID, DateTime start, DateTime stop) {
            FieldID = fieldID;
            // A range built here always joins the batch with And.
            And = true;

            bool bStart = (start != DateTime.MinValue);
            bool bStop = (stop != DateTime.MaxValue);

            // For example, start MinValue with stop 31 March gives LessThanOrEqualTo 31 March, and
            // start 1 March with stop MaxValue gives GreaterThanOrEqualTo 1 March.
            if (!bStart && bStop) {
                Operation = FilterCriterionOperationEnum.LessThanOrEqualTo;
                Value = stop;
            } else if (bStart && !bStop) {
                Operation = FilterCriterionOperationEnum.GreaterThanOrEqualTo;
                Value = start;
            } else {
                Operation = FilterCriterionOperationEnum.Between;
                Value = start;
                Limit = stop;
            }
        }

        public void SetDescription() {
            string fieldText = GetFieldIDText();
            string operationText = " " + GetOperationText();
            string valueText = "";
            // The value is left out for IsTrue and IsFalse. Otherwise, for any field but
            // UsedEarned, the text would read "is true is true", because both GetOperationText and
            // OurGetValueText return that phrase.
            if (Operation != FilterCriterionOperationEnum.IsFalse
                && Operation != FilterCriterionOperationEnum.IsTrue) {
                valueText = " " + GetValueText();
            }
            m_tDescription = fieldText + operationText + valueText;
        }

        public string GetFieldIDText() {
            // UsedEarned gets a fixed label, and every other field uses its enum name as formatted
            // by StringUtilities.
            if (FieldID == LeaveFieldEnum.UsedEarned) {
                return "Used/Earned";
            }
            return StringUtilities.FormatObjectName(FieldID.ToString());
        }

        /// <summary>
        /// For UsedEarned, an int 1 or a bool true means Earned; any other value means Used.
        /// </summary>
        public string GetValueText() {
            if (FieldID == LeaveFieldEnum.UsedEarned) {
                bool bEarned = false;
                // Both checks run on the same Value. Any other type, such as the string "1", int 0
                // or DBNull, reads as Used.
                if (Value is int && ((int)Value) == 1) {
                    bEarned = true;
                }
                if (Value is bool && ((bool)Value)) {
                    bEarned = true;
                }
                if (bEarned) {
                    return "Earned";
                } else {
                    return "Used";
                }
            }
            return OurGetValueText();
        }
    }
}
