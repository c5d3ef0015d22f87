using System;

namespace ZenlaBex
{
	/// <summary>
	/// The time authorization report: the timecard summary filter of frmFilterAdvancedTCSummary2
	/// under the name the Timecards menu opens.
	/// </summary>
	public class frmFilterTCSummary2 : frmFilterAdvancedTCSummary2
	{
		public frmFilterTCSummary2()
		{
			this.Name = "frmFilterTCSummary2";
			this.Text = "Time Authorization Report";
		}
	}
}
