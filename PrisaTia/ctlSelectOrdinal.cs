using System;

namespace PrisaTia
{
	/// <summary>
	/// Picks the occurrence of a weekday in a month: first, second, and so on. The fifth reads
	/// "last", as RecurringTask.GetNewTempDate treats it.
	/// </summary>
	public class ctlSelectOrdinal : ctlAxCombo
	{
		private static readonly string[] m_rgNames = { "first", "second", "third", "fourth", "last" };
		private int m_iOrdinals = 0;

		public ctlSelectOrdinal()
		{
			Ordinals = 5;
		}

		public int Ordinals
		{
			get { return m_iOrdinals; }
			set
			{
				m_iOrdinals = Math.Max(1, Math.Min(value, m_rgNames.Length));
				Clear();
				for (int i = 1; i <= m_iOrdinals; i++)
				{
					AddItem(m_rgNames[i - 1], i);
				}
				SelectedInt = 1;
			}
		}
	}
}
