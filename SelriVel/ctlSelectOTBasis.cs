/*
 * A fixed drop-down of overtime bases, filled in the constructor with each entry's OTBasisEnum
 * value as its key. OTBasis reads and writes the selection by casting to and from SelectedInt. The
 * list order is independent of the enum values.
 */
using System;
using System.Windows.Forms;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Overtime basis picker; the key of each entry is its OTBasisEnum value.
	/// </summary>
	public class ctlSelectOTBasis : PrisaTia.ctlAxCombo
	{
		public ctlSelectOTBasis()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.AddItem("None", (int)OTBasisEnum.None);
			this.AddItem("Over 40 hours weekly", (int)OTBasisEnum.FortyHrsWeekly);
			this.AddItem("Over 8 hours daily", (int)OTBasisEnum.EightHrsDaily);
			this.AddItem("Over the tour of duty", (int)OTBasisEnum.TourOfDuty);
			this.AddItem("Over 10 hours daily", (int)OTBasisEnum.TenHrsDaily);
			this.AddItem("Over 8 hours daily or 40 weekly", (int)OTBasisEnum.EightHrs2);
			this.AddItem("Over 9 hours daily", (int)OTBasisEnum.NineHrsDaily);
			this.AddItem("Over 54 hours weekly", (int)OTBasisEnum.FiftyFourWeekly);
			this.AddItem("Over 80 hours biweekly", (int)OTBasisEnum.EightyHrsBiweekly);
			// Selecting the first item means a new picker reads None before the user chooses
			// anything.
			this.SelectedIndex = 0;
		}

		public OTBasisEnum OTBasis
		{
			get { return (OTBasisEnum)this.SelectedInt; }
			set { this.SelectedInt = (int)value; }
		}
	}
}
