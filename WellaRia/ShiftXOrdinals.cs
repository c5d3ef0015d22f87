/*
 * Shift rows become list items, or are copied column by column from a data reader into ShiftX
 * objects using ordinals cached in ShiftXOrdinals, skipping optional columns the result set lacks.
 */
using System;
using WelleFen;
namespace WellaRia {
	public partial class Shifts {
		/// <summary>
		/// The shifts as list items: text "Shift", key "ShiftID" from spShiftList.
		/// </summary>
		public static ListItem[] ListAsItems(System.Data.SqlClient.SqlConnection openConnection) {
			return ListItems.List(openConnection, "Shift", "ShiftID", "spShiftList");
		}
		private partial class ShiftXOrdinals {
			/// <summary>
			/// Columns the server version did not return (ordinal -1) keep the object's defaults.
			/// </summary>
			public void FillObjectFromReader(ShiftX shift, System.Data.IDataReader r) {
				// Required columns are read without an ordinal check, so each must be present and
				// non-null, or the reader's getter throws.
				shift.ShiftText = r.GetString(m_iShiftOrdinal);
				shift.Seconds = r.GetInt32(m_iSecondsOrdinal);
				if (m_iStartOrdinal >= 0)
					shift.Start = r.GetDateTime(m_iStartOrdinal);
				shift.DaysOn = r.GetInt32(m_iDaysOnOrdinal);
				shift.DaysOff = r.GetInt32(m_iDaysOffOrdinal);
				shift.ShiftID = r.GetInt32(m_iShiftIDOrdinal);
				if (m_iStartSecondsOrdinal >= 0)
					shift.StartSeconds = r.GetInt32(m_iStartSecondsOrdinal);
				if (m_iDaysOn2Ordinal >= 0)
					shift.DaysOn2 = r.GetInt32(m_iDaysOn2Ordinal);
				if (m_iDaysOff2Ordinal >= 0)
					shift.DaysOff2 = r.GetInt32(m_iDaysOff2Ordinal);
				// One Flags check gates the whole group: the grace, lunch and stop columns are
				// assumed to arrive with Flags.
				if (m_iFlagsOrdinal >= 0) {
					shift.Flags = (ShiftFlagEnum) r.GetInt32(m_iFlagsOrdinal);
					shift.GraceSeconds = r.GetInt32(m_iGraceSecondsOrdinal);
					shift.LunchStart = r.GetInt32(m_iLunchStartOrdinal);
					shift.LunchSeconds = r.GetInt32(m_iLunchSecondsOrdinal);
					shift.StopSeconds = NullableInt.Reader(r, m_iStopSecondsOrdinal);
				}
			}
		}
	}
}
