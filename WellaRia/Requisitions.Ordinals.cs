/*
 * Maps requisition result-set columns to object fields in three layers: RequisitionOrdinals reads
 * the base columns, RequisitionXOrdinals adds the requisition key, and RequisitionSelectOrdinals
 * adds the display text. Each constructor looks up the column positions once from the reader, so
 * one instance is built per reader and reused for every row through FillObjectFromReader. Each
 * derived fill runs the base fill first, so a RequisitionSelect receives the fields of all three
 * layers.
 */
using System;
using System.Data;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia {
	public partial class Requisitions {
		#region Requisition Data Object

		internal class RequisitionOrdinals {
			private int m_iPositionIDOrdinal;
			private int m_iLocationIDOrdinal;
			private int m_iManagerEmployeeIDOrdinal;
			private int m_iShiftIDOrdinal;
			private int m_iRecruiterIDOrdinal;
			private int m_iFilledEmployeeIDOrdinal;
			private int m_iNeedByOrdinal;
			private int m_iFilledOrdinal;
			private int m_iTerritoryOrdinal;
			private int m_iWhyOpenOrdinal;
			private int m_iDivisionIDOrdinal;
			private int m_iDepartmentIDOrdinal;

			/// <summary>
			/// Every named column must exist in the result set, because GetOrdinal throws if one is
			/// absent. A procedure that drops or renames a column therefore fails here, before any
			/// row is read.
			/// </summary>
			public RequisitionOrdinals(IDataReader reader) {
				m_iPositionIDOrdinal = reader.GetOrdinal("PositionID");
				m_iLocationIDOrdinal = reader.GetOrdinal("LocationID");
				m_iManagerEmployeeIDOrdinal = reader.GetOrdinal("ManagerEmployeeID");
				m_iShiftIDOrdinal = reader.GetOrdinal("ShiftID");
				m_iRecruiterIDOrdinal = reader.GetOrdinal("RecruiterID");
				m_iFilledEmployeeIDOrdinal = reader.GetOrdinal("FilledEmployeeID");
				// Both columns are read with GetDateTime, so the procedure must return them as
				// date values whatever their names suggest.
				m_iNeedByOrdinal = reader.GetOrdinal("Need by Day past 1900");
				m_iFilledOrdinal = reader.GetOrdinal("Filled Day past 1900");
				m_iTerritoryOrdinal = reader.GetOrdinal("Territory");
				m_iWhyOpenOrdinal = reader.GetOrdinal("Why Open");
				m_iDivisionIDOrdinal = reader.GetOrdinal("DivisionID");
				m_iDepartmentIDOrdinal = reader.GetOrdinal("DepartmentID");
			}

			public void FillObjectFromReader(Requisition requisition, IDataReader reader) {
				requisition.PositionID = reader.GetInt32(m_iPositionIDOrdinal);
				requisition.LocationID = reader.GetInt32(m_iLocationIDOrdinal);
				// Each nullable column sets its IsNull flag first and then stores 0, or
				// DateTime.MinValue for Filled, so consumers must test the flag rather than the
				// value. The other columns are read directly and throw on a database null.
				requisition.ManagerEmployeeIDIsNull = reader.IsDBNull(m_iManagerEmployeeIDOrdinal);
				requisition.ManagerEmployeeID = requisition.ManagerEmployeeIDIsNull ? 0 : reader.GetInt32(m_iManagerEmployeeIDOrdinal);
				requisition.ShiftID = reader.GetInt32(m_iShiftIDOrdinal);
				requisition.RecruiterID = reader.GetInt32(m_iRecruiterIDOrdinal);
				requisition.FilledEmployeeIDIsNull = reader.IsDBNull(m_iFilledEmployeeIDOrdinal);
				requisition.FilledEmployeeID = requisition.FilledEmployeeIDIsNull ? 0 : reader.GetInt32(m_iFilledEmployeeIDOrdinal);
				requisition.NeedBy = reader.GetDateTime(m_iNeedByOrdinal);
				requisition.FilledIsNull = reader.IsDBNull(m_iFilledOrdinal);
				requisition.Filled = requisition.FilledIsNull ? DateTime.MinValue : reader.GetDateTime(m_iFilledOrdinal);
				requisition.Territory = reader.GetString(m_iTerritoryOrdinal);
				requisition.WhyOpen = reader.GetString(m_iWhyOpenOrdinal);
				requisition.DepartmentID = reader.GetInt32(m_iDepartmentIDOrdinal);
				requisition.DivisionID = reader.GetInt32(m_iDivisionIDOrdinal);
			}
		}
		#endregion

		#region RequisitionX Data Object
		internal class RequisitionXOrdinals : RequisitionOrdinals {
			private int m_iRequisitionIDOrdinal;

			public RequisitionXOrdinals(IDataReader reader) : base(reader) {
				m_iRequisitionIDOrdinal = reader.GetOrdinal("RequisitionID");
			}

			/// <summary>
			/// This method hides the base method rather than overriding it, so the declared type of
			/// the ordinals reference decides which fill runs. Called through a RequisitionOrdinals
			/// reference, a RequisitionX gets only the base fields.
			/// </summary>
			public void FillObjectFromReader(RequisitionX requisition, IDataReader reader) {
				base.FillObjectFromReader(requisition, reader);
				requisition.RequisitionID = reader.GetInt32(m_iRequisitionIDOrdinal);
			}
		}
		#endregion
		#region RequisitionSelect Data Object
		internal class RequisitionSelectOrdinals : RequisitionXOrdinals {
			private int m_iCreatedOrdinal;
			private int m_iPositionOrdinal;
			private int m_iLocationOrdinal;
			private int m_iManagerOrdinal;
			private int m_iShiftOrdinal;
			private int m_iRecruiterOrdinal;
			private int m_iEmployeeOrdinal;
			private int m_iDivisionOrdinal;
			private int m_iDepartmentOrdinal;
			private int m_iListAsOrdinal;

			public RequisitionSelectOrdinals(IDataReader reader) : base(reader) {
				// The text columns below are read with GetString, which throws on a database null,
				// so the procedure must supply a string in every one of them.
				m_iCreatedOrdinal = reader.GetOrdinal("Created Day past 1900");
				m_iPositionOrdinal = reader.GetOrdinal("Position");
				m_iLocationOrdinal = reader.GetOrdinal("Location");
				m_iManagerOrdinal = reader.GetOrdinal("Manager");
				m_iShiftOrdinal = reader.GetOrdinal("Shift");
				m_iRecruiterOrdinal = reader.GetOrdinal("Recruiter");
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iDepartmentOrdinal = reader.GetOrdinal("Department");
				m_iDivisionOrdinal = reader.GetOrdinal("Division");
				m_iListAsOrdinal = reader.GetOrdinal("List As");
			}

			public void FillObjectFromReader(RequisitionSelect requisition, IDataReader reader) {
				base.FillObjectFromReader(requisition, reader);
				requisition.Created = reader.GetDateTime(m_iCreatedOrdinal);
				requisition.Position = reader.GetString(m_iPositionOrdinal);
				requisition.Location = reader.GetString(m_iLocationOrdinal);
				requisition.Manager = reader.GetString(m_iManagerOrdinal);
				requisition.Shift = reader.GetString(m_iShiftOrdinal);
				requisition.Recruiter = reader.GetString(m_iRecruiterOrdinal);
				requisition.Employee = reader.GetString(m_iEmployeeOrdinal);
				requisition.Department = reader.GetString(m_iDepartmentOrdinal);
				requisition.Division = reader.GetString(m_iDivisionOrdinal);
				requisition.ListAs = reader.GetString(m_iListAsOrdinal);
			}
		}
		#endregion
	}
}
