using System;
using WellaRia;
using System.Collections;
using System.Data.SqlClient;

namespace PrivaFen
{
	/// <summary>
	/// UsedLeaveItemBlock erbt von UsedLeaveItem, hat aber zusätzlich die Fähigkeit
	/// Anfangs- und Endedatum zu haben. Außerdem kennt sie noch einzelne
	/// Tage die übersprungen werden.
	/// </summary>
	public class UsedLeaveItemBlock : UsedLeaveItem
	{
		#region elements

		public DateTime Stop;

		internal ArrayList m_oSkippedDays = new ArrayList();

		#endregion //elements

		#region methods
		/// <summary>
		/// Skipped days at either edge are trimmed off by moving Date forward or Stop back, so the
		/// block never starts or ends on a skipped day.
		/// </summary>
		public void AddSkippedDay(DateTime day)
		{
			if ( ! m_oSkippedDays.Contains(day))
			{
				m_oSkippedDays.Add(day);
			}

			while (m_oSkippedDays.Contains(Date))
			{
				m_oSkippedDays.Remove(Date);
				Date = Date.AddDays(1);				
			}

			while (m_oSkippedDays.Contains(Stop))
			{
				m_oSkippedDays.Remove(Stop);
				Stop = Stop.AddDays(-1);
			}
		}

		public void AddSkippedDays(ArrayList skippedDays)
		{
			foreach (DateTime d in skippedDays)
			{
				AddSkippedDay(d);
			}
		}

		public int Days 
		{
			get 
			{
				// Inclusive count: Date 1st to Stop 5th gives 5 days, minus 2 skipped gives 3.
				int days = 1 + (int)this.Stop.Subtract(this.Date).TotalDays;
				days -= m_oSkippedDays.Count;
				return days;
			}
		}

		public int TotalSeconds 
		{
			get
			{
				// Seconds is per day, so 3 days at 28800 gives 86400.
				return Days * Seconds;
			}
		}

		#endregion //methods

	}
}
