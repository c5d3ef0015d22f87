/*
 * Reads requisitions through two list procedures and turns each row into a RequisitionSelect. The
 * bool, int and NullableInt overloads all lead to MyList, which passes DBNull.Value for any filter
 * left out so the procedure receives SQL NULL. The TriState overload uses a second procedure
 * through ListAsReader. Both paths build one ordinals map per reader and collect the rows in an
 * ArrayList before copying them into a typed array.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

 
namespace WellaRia {
	public partial class Requisitions {

		public static RequisitionSelect[] List(SqlConnection openConnection) {
			return MyList(openConnection, DBNull.Value, DBNull.Value);
		}

		public static RequisitionSelect[] List(SqlConnection openConnection, bool open) {
			return MyList(openConnection, open, DBNull.Value);
		}

		public static RequisitionSelect[] List(SqlConnection openConnection, bool open, int requisitionID) {
			return MyList(openConnection, open, requisitionID);
		}

		public static RequisitionSelect[] List(SqlConnection openConnection, bool open, NullableInt requisitionID) {
			return MyList(openConnection, open, requisitionID.Value);
		}

		private static RequisitionSelect[] MyList(SqlConnection openConnection, object open, object requisitionID) {
			ArrayList l = new ArrayList();
			using (IDataReader reader = Data.ExecuteCommandBoolIntReturnReader(openConnection, "spRequisitionList",
				"@open", open,
				"@requisition_id", requisitionID))
			{
				// The ordinals are resolved from the result schema before the first Read.
				RequisitionSelectOrdinals o = new RequisitionSelectOrdinals(reader);
				while (reader.Read()) {
					RequisitionSelect item = new RequisitionSelect();
					o.FillObjectFromReader(item, reader);
					l.Add(item);
				}
			}
			// When no rows match, the result is an empty array, never null.
			return (RequisitionSelect[])l.ToArray(typeof(RequisitionSelect));
		}

		 
		public static RequisitionSelect[] List(SqlConnection openConnection, TriState open, NullableInt requisitionID) {
			ArrayList l = new ArrayList();
			// The using block disposes the reader even if a row fails to map.
			using (IDataReader reader = ListAsReader(openConnection, open, requisitionID)) {
				RequisitionSelectOrdinals o = new RequisitionSelectOrdinals(reader);
				while (reader.Read()) {
					RequisitionSelect item = new RequisitionSelect();
					o.FillObjectFromReader(item, reader);
					l.Add(item);
				}
			}
			return (RequisitionSelect[])l.ToArray(typeof(RequisitionSelect));
		}
		private static IDataReader ListAsReader(SqlConnection openConnection, TriState open, NullableInt requisitionID) {
			return Data.ExecuteCommandBoolIntReturnReader(openConnection
					, "spRequisitionListAsRequisitionListItems",
				"@open", open.Value,
				"@requisition_id", requisitionID.Value);
		}
	}
}
