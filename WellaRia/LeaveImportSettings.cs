/*
 * Holds the options for importing leave data as a chain of serializable classes, each numbered
 * subclass adding fields to the one it extends. Each level has its own CopyTo overload that copies
 * its new fields and then calls base.CopyTo. With target typed as the current level, that call
 * resolves to the next level down, so copying a level-7 object fills every field down to the root.
 */
using System;
using System.Xml.Serialization;
using WelleFen;

namespace WellaRia
{
	#region LeaveImportAdvancedSettings
	[Serializable]
	public class LeaveImportAdvancedSettings
	{
		public bool Transaction;
		public bool SkipFirst;
		public string ImportFile;
		public byte DedupDays;
		public bool KeyByEmployeeID;
		public int ColumnEmployee;
		public NullableInt ColumnNote;
		public NullableInt ColumnDate;
		public string Note;
		public IntInt[] ColumnHour;
		public LeaveImportOptionEnum ImportOption;
		public byte CreateNewLOAIfOlderThanDays;
		public LeaveImportContentEnum Content;
		public int AdvancedLeaveTypeMask ;
		public NullableDate Date;

		/// <summary>
		/// Value fields and strings are assigned directly. ColumnNote, ColumnDate and Date call
		/// their own CopyTo with the target's current instance, so the target must already hold
		/// them, as the constructor ensures. ColumnHour must not be null; it is shallow-cloned into
		/// a new array.
		/// </summary>
		public void CopyTo(LeaveImportAdvancedSettings target)
		{
			target.Transaction = this.Transaction;
			target.SkipFirst = this.SkipFirst;
			target.ImportFile = this.ImportFile;
			target.DedupDays = this.DedupDays;
			target.KeyByEmployeeID = this.KeyByEmployeeID;
			target.ColumnEmployee = this.ColumnEmployee;
			this.ColumnNote.CopyTo(target.ColumnNote);
			this.ColumnDate.CopyTo(target.ColumnDate);
			target.Note = this.Note;
			target.ColumnHour = (IntInt[])this.ColumnHour.Clone();
			target.ImportOption = this.ImportOption;
			target.CreateNewLOAIfOlderThanDays = this.CreateNewLOAIfOlderThanDays;
			target.Content = this.Content;
			target.AdvancedLeaveTypeMask = this.AdvancedLeaveTypeMask;
			this.Date.CopyTo(target.Date);
		}
		/// <summary>
		/// Defaults to a transaction, keying by employee ID, a 7-day dedup window and a new LOA for
		/// entries older than 14 days, importing earned content as an earned adjustment.
		/// </summary>
		public LeaveImportAdvancedSettings()
		{
			Transaction = true;
			SkipFirst = false;
			ImportFile = "";
			DedupDays = 7;
			KeyByEmployeeID = true;
			ColumnNote = NullableInt.Null;
			ColumnDate = NullableInt.Null;
			Note = "";
			ColumnHour = new IntInt[0];
			this.ImportOption = LeaveImportOptionEnum.EarnedAdjustment;
			this.CreateNewLOAIfOlderThanDays = 14;
			this.Content = LeaveImportContentEnum.Earned ;
			this.AdvancedLeaveTypeMask = 0;
			this.Date = NullableDate.Null;
		}

	}

	[Serializable]
	public class LeaveImportAdvancedSettings3 : LeaveImportAdvancedSettings
	{
		/// <summary>
		/// These are reference types, so CopyTo shares the same instances with the target instead
		/// of duplicating them.
		/// </summary>
		public IntInt HoursColumnTypeColumn = null;
		public IntInt CustomFields = null;

		public void CopyTo(LeaveImportAdvancedSettings3 target)
		{
			target.HoursColumnTypeColumn = this.HoursColumnTypeColumn;
			target.CustomFields = this.CustomFields;

			base.CopyTo(target);
		}
	}

	[Serializable]
	public class LeaveImportAdvancedSettings4 : LeaveImportAdvancedSettings3
	{
		public NullableInt ExceptionLeaveTypeID = NullableInt.Null;

		/// <summary>
		/// Resets the target to NullableInt.Null first, then copies into it only when the source
		/// field is set.
		/// </summary>
		public void CopyTo(LeaveImportAdvancedSettings4 target)
		{
			target.ExceptionLeaveTypeID = NullableInt.Null;
			if( (object)this.ExceptionLeaveTypeID != null )
			{
				this.ExceptionLeaveTypeID.CopyTo(target.ExceptionLeaveTypeID);
			}

			base.CopyTo(target);
		}
	}

	[Serializable]
	public class LeaveImportAdvancedSettings5 : LeaveImportAdvancedSettings4
	{
		public bool RoundThirdsOfHoursToTensOfMinutes = true;

		public void CopyTo(LeaveImportAdvancedSettings5 target)
		{
			target.RoundThirdsOfHoursToTensOfMinutes = this.RoundThirdsOfHoursToTensOfMinutes;

			base.CopyTo(target);
		}

	}

	[Serializable]
	public class LeaveImportAdvancedSettings6 : LeaveImportAdvancedSettings5
	{
		public decimal HoursDivisor;
		public IntInt[] ColumnHour_Time;
		public NullableInt ExceptionTimeTypeID;

		/// <summary>
		/// A null ColumnHour_Time copies as an empty array, not as null; otherwise the array is
		/// shallow-cloned.
		/// </summary>
		public void CopyTo(LeaveImportAdvancedSettings6 target)
		{
			target.HoursDivisor = this.HoursDivisor;
			target.ColumnHour_Time = new IntInt[0];
			if( this.ColumnHour_Time != null )
			{
				target.ColumnHour_Time = (IntInt[])this.ColumnHour_Time.Clone();
			}
			target.ExceptionTimeTypeID = NullableInt.Null;
			if( (object)this.ExceptionTimeTypeID != null )
			{
				this.ExceptionTimeTypeID.CopyTo(target.ExceptionTimeTypeID);
			}

			base.CopyTo(target);
		}

		/// <summary>
		/// These defaults match what CopyTo gives a target whose source lacks ColumnHour_Time or
		/// ExceptionTimeTypeID.
		/// </summary>
		public LeaveImportAdvancedSettings6()
		{
			this.HoursDivisor = 1;
			this.ColumnHour_Time = new IntInt[0];
			this.ExceptionTimeTypeID = NullableInt.Null;
		}
	}

	[Serializable]
	public class LeaveImportAdvancedSettings7 : LeaveImportAdvancedSettings6
	{
		public bool IgnoreMissingEmployees;

		/// <summary>
		/// Copies this level's flag, then hands the rest to the level-6 CopyTo.
		/// </summary>
		public void CopyTo(LeaveImportAdvancedSettings7 target)
		{
			target.IgnoreMissingEmployees = this.IgnoreMissingEmployees;

			base.CopyTo(target);
		}
	}
	#endregion
}
