/*
 * Copies leave-type summary rows from a data reader into objects. Each ordinals constructor looks
 * up column positions by name once, and FillObjectFromReader reuses them on every row, so an
 * instance should be built from a reader whose result set has the same columns as the rows it
 * later fills. The summary ordinals class fills the base leave-type columns first through its base
 * class, then the balance and usage columns. Four columns are looked up only when the version
 * passed in is 123 or higher; otherwise their fields are set to 0.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia{
	public class LeaveTypeXSummary:LeaveTypeX{
		public int AccumulatedAsOfToday;
		public int Scheduled;
		public int Available;
		public int AnnualizedRate;
		public int Rate;
		public string Period;
		public NullableInt PeriodID;

		public int UsedLastCalendarYear;
		public int UsedThisCalendarYear;
		public int UsedRolling;
		public int UsedCalendarYTD;
		public int EarnedThisYear;
		public int EarnedYTD;
		public int AccumulatedAsOfLastYear;
	}

	/// <summary>
	/// Values are distinct powers of two, so they can be combined bitwise; for example 9 means
	/// AllowResizeOfReport together with AddReportFooterWithTotals.
	/// </summary>
	public enum LayoutColumnsFlagEnum{
		Zero										 = 0,
		AllowResizeOfReport							 = 1,
		Allow2Columns								 = 2,
		PadColumnsToFitPage							 = 4,
		AddReportFooterWithTotals					 = 8,
	}//enum	

	internal class LeaveTypeXOrdinals{
		private int m_iAbbreviationOrdinal;
		private int m_iTypeIDOrdinal;
		private int m_iTypeOrdinal;
		private int m_iFlagsOrdinal;

		/// <summary>
		/// A column name absent from the reader makes GetOrdinal fail here, when the object is
		/// built rather than on each row.
		/// </summary>
		public LeaveTypeXOrdinals(System.Data.IDataReader reader){
			this.m_iAbbreviationOrdinal = reader.GetOrdinal("Abbreviation");
			this.m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
			this.m_iTypeOrdinal = reader.GetOrdinal("Type");
			this.m_iFlagsOrdinal = reader.GetOrdinal("Flags");
		}//ctor

		public void FillObjectFromReader(LeaveTypeX type, IDataReader reader){
			type.Abbreviation = reader.GetString(m_iAbbreviationOrdinal);
			type.TypeID = reader.GetInt32(this.m_iTypeIDOrdinal);
			type.Type = reader.GetString(this.m_iTypeOrdinal);
			// The stored integer is cast straight to LeaveTypeFlagEnum with no range check.
			type.Flags = (LeaveTypeFlagEnum)reader.GetInt32(this.m_iFlagsOrdinal);
		}
	}//class
	internal class LeaveTypeXSummaryOrdinals:LeaveTypeXOrdinals{
		private int m_iAccumulatedOrdinal;
		private int m_iScheduledOrdinal;
		private int m_iRateOrdinal;
		private int m_iPeriodOrdinal;
		private int m_iAnnualizedRateOrdinal;
		private int m_iAvailableOrdinal;
		private int m_iPeriodIDOrdinal;
		private int m_iUsedLastYearOrdinal;
		private int m_iUsedThisYearOrdinal;
		private int m_iUsedRollingOrdinal;
		/// <summary>
		/// The value -1 marks a column that was not looked up; FillObjectFromReader tests for a
		/// negative value before reading these four.
		/// </summary>
		private int m_iUsedYTDOrdinal = -1;
		private int m_iEarnedThisYearOrdinal = -1;
		private int m_iEarnedYTDOrdinal = -1;
		private int m_iAccumulatedLastYearOrdinal = -1;

		public LeaveTypeXSummaryOrdinals(IDataReader reader, int version):base(reader){
			this.m_iScheduledOrdinal = reader.GetOrdinal("Scheduled");
			this.m_iAccumulatedOrdinal = reader.GetOrdinal("Accumulated");
			this.m_iRateOrdinal = reader.GetOrdinal("Rate");
			this.m_iPeriodOrdinal = reader.GetOrdinal("Period");
			this.m_iAnnualizedRateOrdinal = reader.GetOrdinal("Annualized Rate");
			this.m_iAvailableOrdinal = reader.GetOrdinal("Available");
			this.m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
			this.m_iUsedLastYearOrdinal = reader.GetOrdinal("Used Last Year");
			this.m_iUsedThisYearOrdinal = reader.GetOrdinal("Used This Year");
			this.m_iUsedRollingOrdinal = reader.GetOrdinal("Used Rolling Year");
			// Below version 123 these four columns are never looked up, so a result set without
			// them still works.
			if(version >= 123){
				this.m_iUsedYTDOrdinal = reader.GetOrdinal("Used YTD");
				this.m_iEarnedYTDOrdinal = reader.GetOrdinal("Earned YTD");
				this.m_iEarnedThisYearOrdinal = reader.GetOrdinal("Earned This Year");
				this.m_iAccumulatedLastYearOrdinal = reader.GetOrdinal("Accumulated Last Year");
			}
		}

		/// <summary>
		/// Overloads the base method for the summary type, and fills the base fields first so that
		/// one call sets every field.
		/// </summary>
		public void FillObjectFromReader(LeaveTypeXSummary type, IDataReader reader){
			base.FillObjectFromReader(type, reader);
			type.Scheduled = reader.GetInt32(m_iScheduledOrdinal);
			// Some column names differ from the field names: "Accumulated" fills
			// AccumulatedAsOfToday and "Used Last Year" fills UsedLastCalendarYear.
			type.AccumulatedAsOfToday = reader.GetInt32(m_iAccumulatedOrdinal);
			type.Rate = reader.GetInt32(m_iRateOrdinal);
			type.Period = reader.GetString(m_iPeriodOrdinal);
			type.AnnualizedRate = reader.GetInt32(m_iAnnualizedRateOrdinal);
			type.Available = reader.GetInt32(m_iAvailableOrdinal);
			// Only PeriodID goes through NullableInt; the other columns use GetInt32 or GetString,
			// which throw on a database null.
			type.PeriodID = new NullableInt(reader, m_iPeriodIDOrdinal);
			type.UsedLastCalendarYear = reader.GetInt32(m_iUsedLastYearOrdinal);
			type.UsedThisCalendarYear = reader.GetInt32(m_iUsedThisYearOrdinal);
			type.UsedRolling = reader.GetInt32(m_iUsedRollingOrdinal);
			// For version 122 the ordinal stays -1, so UsedCalendarYTD becomes 0 instead of being
			// read.
			if(this.m_iUsedYTDOrdinal < 0){
				type.UsedCalendarYTD = 0;
			}else{
				type.UsedCalendarYTD = reader.GetInt32(m_iUsedYTDOrdinal);
			}
			if(this.m_iEarnedYTDOrdinal < 0){
				type.EarnedYTD = 0;
			}else{
				type.EarnedYTD = reader.GetInt32(m_iEarnedYTDOrdinal);
			}
			if(this.m_iEarnedThisYearOrdinal < 0){
				type.EarnedThisYear = 0;
			}else{
				type.EarnedThisYear = reader.GetInt32(m_iEarnedThisYearOrdinal);
			}
			if(this.m_iAccumulatedLastYearOrdinal < 0){
				type.AccumulatedAsOfLastYear = 0;
			}else{
				type.AccumulatedAsOfLastYear = reader.GetInt32(m_iAccumulatedLastYearOrdinal);
			}
		}//method FillObjectFromReader
	}//class LeaveTypeXSummaryOrdinals
}
