/*
 * A filter condition on a person field such as department, location, manager or status.
 * SetDescription builds readable text from a field label, the operation and the value, turning
 * stored ids into names through the matching lookup classes. BatchPeople sends the condition to
 * the person batch procedure chosen by And and wraps any failure with the command's details.
 */
using System;
using System.Collections;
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
	public class FilterCriterionPerson : FilterCriterion {
		public PeopleFieldEnum FieldID;

		/// <summary>
		/// The COBRA and Life enrollment fields are described as EmploymentStatus and
		/// PositionStatus; FieldID is restored once the text is built.
		/// </summary>
		public void SetDescription(SqlConnection connection, Hashtable labelHash) {
			// The original is saved before the swap so the finally below restores it even when a
			// lookup throws, leaving the criterion unchanged for BatchPeople.
			PeopleFieldEnum originalFieldID = FieldID;
			try {
			if (FieldID == PeopleFieldEnum.COBRAEligibilityAndEnrollment) {
				FieldID = PeopleFieldEnum.EmploymentStatus;
			} else if (FieldID == PeopleFieldEnum.LifeEligibilityAndEnrollment) {
				FieldID = PeopleFieldEnum.PositionStatus;
			}
			string fieldText = GetFieldIDText(labelHash);

			string operationText = " " + GetOperationText();

			string valueText = "";

			if (Operation != FilterCriterionOperationEnum.IsFalse
				&& Operation != FilterCriterionOperationEnum.IsTrue) {
				valueText = " " + GetValueText(connection);
			}
			m_tDescription = fieldText + operationText + valueText;
			} finally {
				FieldID = originalFieldID;
			}
		}

		public string GetFieldIDText(Hashtable labelHash) {
			return GetFieldIDText(FieldID, labelHash);
		}

		public static string GetFieldIDText(PeopleFieldEnum fieldID, Hashtable labelHash) {
			// A label in labelHash takes priority; without one, PersonID reads "Employee" and
			// other fields use the formatted enum name.
			if (labelHash != null && labelHash.Contains(fieldID)) {
				return (string)labelHash[fieldID];
            } else if (fieldID == PeopleFieldEnum.PersonID) {
                return "Employee";
            }

            return StringUtilities.FormatObjectName(fieldID.ToString());
		}

		public string GetValueText(SqlConnection connection) {

            // Ids are looked up only when Value is null, DBNull or an int and the operation is Is
            // or IsNot. Other values and operations fall back to the generic text.
            bool addValueText = Value == null || Value is int;
            if (!addValueText) {
                addValueText = System.DBNull.Value.Equals(Value);
            }
			if (addValueText) {
				// if it's boolean then we don't end up here, see OurGetValueText

				if (Operation == FilterCriterionOperationEnum.Is
					|| Operation == FilterCriterionOperationEnum.IsNot) {
					string valueText;

					// A closed connection is opened for the lookups and closed in finally, while
					// one that was already open stays open.
					bool closeConnection = (connection.State != ConnectionState.Open);
					if (closeConnection) {
						connection.Open();
					}
					try {
						// These three fields allow an empty value, shown as <None>. The other
						// fields cast Value to int, so a null or DBNull value there throws.
						if (FieldID == PeopleFieldEnum.PersonID || FieldID == PeopleFieldEnum.Manager || FieldID == PeopleFieldEnum.Superior) {
							NullableInt value = new NullableInt(Value);
							if (value.IsNull) {
								valueText = "<None>";
							} else {
								valueText = People.GetListAsFromPersonID(connection, value.ID);
							}

						} else {
							int valueID = (int) Value;

							switch (FieldID) {
								case PeopleFieldEnum.Department:
									valueText = Departments.GetDepartmentFromDepartmentID(connection, valueID);
									break;
								case PeopleFieldEnum.Location:
									valueText = Locations.GetListAsFromLocationID(connection, valueID);
									break;
								case PeopleFieldEnum.Division:
									valueText = Divisions.GetDivisionFromDivisionID(connection, valueID);
									break;
								case PeopleFieldEnum.Race:
									valueText = Races.GetRaceFromRaceID(connection, valueID);
									break;
                                case PeopleFieldEnum.Shift:
									valueText = Shifts.GetShiftFromShiftID(connection, valueID);
									break;
                                case PeopleFieldEnum.CurrentPosition:
									valueText = Positions.GetPositionForPositionIDv30(connection, valueID);
									break;
                                case PeopleFieldEnum.TrainingBegan:
                                    valueText = Trainings.GetTrainingFromTrainingID(connection, valueID);
                                    break;
								case PeopleFieldEnum.PositionStatus:
									valueText = PositionStatuses.GetStatusFromStatusID(connection, valueID);
									break;
								case PeopleFieldEnum.EmploymentStatus:
									valueText = EmploymentStatuses.GetStatusFromStatusID(connection, valueID);
									break;
								case PeopleFieldEnum.PayGrade:
									valueText = PayGrades.GetPayGradeFromPayGradeID(connection, valueID);
									break;
								// This case is reached only through a direct GetValueText call,
								// because SetDescription swaps this field for EmploymentStatus
								// first.
								case PeopleFieldEnum.COBRAEligibilityAndEnrollment:
									BenefitEnrollmentEnum val = (BenefitEnrollmentEnum) (valueID);
									if (val == BenefitEnrollmentEnum.Declined) {
										valueText = "Declined/Discontinued";
									} else {
										valueText = StringUtilities.FormatObjectName(val.ToString());
									}
									break;
								default:
									// A field with no lookup here throws, and the message gives
									// its numeric value.
									throw new ApplicationException("Unsupported field " + ((int) FieldID).ToString());
							}

						}
					} finally {
						if (closeConnection) {
							connection.Close();
						}
					}
					// A null result from any lookup is shown as <Deleted>.
					if (valueText==null) {
						valueText="<Deleted>";
					}

					return valueText;
				}
			}
			return OurGetValueText();

		}

		public override void BatchPeople(SqlConnection openConnection, int batchID) {
            string procedure;
            if (And) {
                procedure = "dbo.spPersonListPrepareBatchPAnd";
            } else {
                procedure = "dbo.spPersonListPrepareBatchPOr";
            }

			object val = Value;
			object limit = Limit;

			// Only DateTime values pass through NullableDate.BoundForSQLServer; other values,
			// including DBNull, are sent as they are.
			if (val is DateTime) {
				val = NullableDate.BoundForSQLServer((DateTime)val);
			}
			if (limit is DateTime) {
				limit = NullableDate.BoundForSQLServer((DateTime)limit);
			}

			SqlCommand command = null;
			try {
				command = Data.CreateSqlCommand(procedure, openConnection);
				SqlParameterCollection parameters = command.Parameters;

				parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
				// The enums are cast to int explicitly to match the Int parameters.
				parameters.Add("@field_id", SqlDbType.Int).Value = (int) FieldID;
				parameters.Add("@operation", SqlDbType.Int).Value = (int) Operation;
				parameters.Add("@value", SqlDbType.Variant).Value = val;
				parameters.Add("@limit", SqlDbType.Variant).Value = limit;

				command.ExecuteNonQuery();
			} catch (Exception e) {
				string s = Debug.AddDescriptionToException(command, e);
				throw new ApplicationException(s, e);
			}
		}
	}
}
