/*
 * A filter condition on a custom field identified by FieldID. SetDescription builds text from the
 * field's name, the operation and, when the value is an id, the field's text for that id.
 * BatchPeople sends the condition to the custom-field batch procedure chosen by And.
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
	public class FilterCriterionCustom : FilterCriterion {
        public int FieldID;

		public void SetDescription(SqlConnection connection) {
			string valueText = "";
			bool addValueText = Operation != FilterCriterionOperationEnum.IsFalse
				&& Operation != FilterCriterionOperationEnum.IsTrue;

			// Value may arrive as a NullableInt or as a plain int; both become a NullableInt, so
			// one null check covers them.
			NullableInt valueID = Value as NullableInt;
			if (valueID == null && (Value is int)) {
				valueID = NullableInt.Int((int) Value);
			}

			CustomFieldX field;
			bool closeConnection = (connection.State != ConnectionState.Open);
			if (closeConnection) {
				connection.Open();
			}
			try {
				field = CustomFields.Select(connection, FieldID);

				// Value text is looked up only for operations that take a value and only for a
				// non-null id. A closed connection is opened just around these lookups.
				if (addValueText && valueID != null && !valueID.IsNull) {
					valueText = " " + field.GetTextFromNormalizedValue(connection, valueID.ID);
				}
			} finally {
				if (closeConnection) {
					connection.Close();
				}
			}

			string operationText = " " + GetOperationText();
            if(addValueText) {
				// This is still empty only when no lookup ran, so the generic value text is used
				// instead.
				if (valueText.Length == 0) {
					valueText = " " + OurGetValueText();
				}
			}
            // The field must have been found, since its name starts the description.
            m_tDescription = string.Concat(field.Field, operationText, valueText);
 		}

		public override void BatchPeople(SqlConnection openConnection, int batchID) {
            string procedure;
            if (And) {
                procedure = "dbo.spPersonListPrepareBatchCAnd";
            } else {
                procedure = "dbo.spPersonListPrepareBatchCOr";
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
    }
}
