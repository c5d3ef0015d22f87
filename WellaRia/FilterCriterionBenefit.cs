/*
 * A filter condition on one insurance benefit, where BenefitID picks the benefit and FieldID picks
 * which of its fields is tested. SetDescription looks up the benefit name and joins it with the
 * field, operation and value text. BatchPeople sends the same values to the benefit batch
 * procedure.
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
	public class FilterCriterionBenefit : FilterCriterion {
        public int BenefitID;
        public InsuranceBenefitFieldEnum FieldID;

        public string GetFieldIDText(string benefit) {
            return GetFieldIDText(benefit, FieldID);
        }

        /// <summary>
        /// Expires and any field not listed use the formatted enum name after the benefit name,
        /// while Declined and EligibilityAndEnrollment get fixed wording.
        /// </summary>
        public static string GetFieldIDText(string benefit, InsuranceBenefitFieldEnum fieldID) {
            switch (fieldID) {
                case InsuranceBenefitFieldEnum.Expires:
                default:
                    return benefit + " " + StringUtilities.FormatObjectName(fieldID.ToString());
                case InsuranceBenefitFieldEnum.Declined:
                    return benefit + " Declined/Discontinued";
                case InsuranceBenefitFieldEnum.EligibilityAndEnrollment:
                    return benefit + " Status";
            }
        }

        public string GetValueText() {
            if(FieldID == InsuranceBenefitFieldEnum.EligibilityAndEnrollment) {
                // For the status field, Value must hold a BenefitEnrollmentEnum value, and
                // Declined gets the same combined wording as the field text.
                BenefitEnrollmentEnum val = (BenefitEnrollmentEnum) Value;
                if (val == BenefitEnrollmentEnum.Declined) {
                    return "Declined/Discontinued";
                }
                return StringUtilities.FormatObjectName(val.ToString());
            }
            return OurGetValueText();
        }

        public void SetDescription(SqlConnection connection) {
            string benefitName;
            // A closed connection is opened only for the name lookup and closed again in finally,
            // even if the lookup throws; a connection that was already open is left open.
            bool closeConnection = (connection.State != ConnectionState.Open);
            if (closeConnection) {
                connection.Open();
            }
            try {
                benefitName = InsuranceBenefits.GetBenefitFromBenefitIDv28(connection, BenefitID);
            } finally {
                if (closeConnection) {
                    connection.Close();
                }
            }

			string fieldText = GetFieldIDText(benefitName);
			string operationText = " " + GetOperationText();
			string valueText = "";

            // IsTrue and IsFalse already read fully from the operation text, so no value is
            // appended.
            if (Operation != FilterCriterionOperationEnum.IsFalse
                && Operation != FilterCriterionOperationEnum.IsTrue) {
				valueText = " " + GetValueText();
			}
			// For example, a benefit named Dental with EligibilityAndEnrollment, Is and Declined
			// gives "Dental Status = Declined/Discontinued".
			m_tDescription = fieldText + operationText + valueText;
		}

        public override void BatchPeople(SqlConnection openConnection, int batchID) {
            string procedure;
            // And chooses the And procedure and otherwise the Or one; both take the same
            // parameters.
            if (And) {
                procedure = "dbo.spPersonListPrepareBatchBAnd";
            } else {
                procedure = "dbo.spPersonListPrepareBatchBOr";
            }
            SqlCommand command = Data.CreateSqlCommand(procedure, openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@benefit_id", SqlDbType.Int).Value = BenefitID;
            // The enum fields go into Int parameters and Value and Limit into sql_variant
            // parameters, so DBNull is sent when they are unset.
            parameters.Add("@field_id", SqlDbType.Int).Value = FieldID;
            parameters.Add("@operation", SqlDbType.Int).Value = Operation;
            parameters.Add("@value", SqlDbType.Variant).Value = Value;
            parameters.Add("@limit", SqlDbType.Variant).Value = Limit;

            command.ExecuteNonQuery();
        }
    }
}
