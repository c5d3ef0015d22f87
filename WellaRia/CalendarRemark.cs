/*
 * Represents a dated calendar remark. FillParameters converts the date to a day number counted
 * from 1900 and adds the text. Insert and Update delegate to CalendarRemarks, with overloads for a
 * connection or a transaction. CalendarRemarkX adds the RemarkID so it can update itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for CalendarRemark.
	/// </summary>
	public class CalendarRemark
	{
		public DateTime Date;
		public string Remark;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Only the day is sent, so any time of day in Date plays no part.
			parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.Date);
			parameters.Add("@remark", SqlDbType.NVarChar, 4000).Value = this.Remark;
		}

		public int Insert(SqlConnection openConnection)
		{
			return WellaRia.CalendarRemarks.Insert(openConnection, this);
		}

		public int Insert(SqlTransaction transaction)
		{
			return WellaRia.CalendarRemarks.Insert(transaction, this);
		}

		public void Update(SqlConnection openConnection, int remarkID)
		{
			WellaRia.CalendarRemarks.Update(openConnection, this, remarkID);
		}

		public void Update(SqlTransaction transaction, int remarkID)
		{
			WellaRia.CalendarRemarks.Update(transaction, this, remarkID);
		}
	}

	public class CalendarRemarkX : CalendarRemark
	{
		public int RemarkID;

		public void Update(SqlConnection openConnection)
		{
			WellaRia.CalendarRemarks.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			WellaRia.CalendarRemarks.Update(transaction, this);
		}
	}
}
