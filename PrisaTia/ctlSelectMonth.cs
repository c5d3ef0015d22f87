using System;
using System.Globalization;

namespace PrisaTia
{
	/// <summary>
	/// Picks a month; SelectedInt is the month number, 1 to 12.
	/// </summary>
	public class ctlSelectMonth : ctlAxCombo
	{
		public ctlSelectMonth()
		{
			string[] names = DateTimeFormatInfo.CurrentInfo.MonthNames;
			for (int month = 1; month <= 12; month++)
			{
				AddItem(names[month - 1], month);
			}
			SelectedInt = DateTime.Today.Month;
		}
	}
}
