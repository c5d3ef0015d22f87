using System;
using System.ComponentModel;
using System.Globalization;

namespace PrisaTia
{
	/// <summary>
	/// Picks a day of the week; SelectedInt uses System.DayOfWeek numbering (Sunday = 0).
	/// </summary>
	public class ctlSelectDay : ctlAxCombo
	{
		public ctlSelectDay()
		{
			string[] names = DateTimeFormatInfo.CurrentInfo.DayNames;
			for (int day = 0; day < 7; day++)
			{
				AddItem(names[day], day);
			}
			SelectedInt = (int)System.DayOfWeek.Sunday;
		}

		public System.DayOfWeek DayOfWeek
		{
			get { return (System.DayOfWeek)SelectedInt; }
			set { SelectedInt = (int)value; }
		}
	}
}
