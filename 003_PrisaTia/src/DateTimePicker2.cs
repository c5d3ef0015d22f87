using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Key-up messages never reach the base DateTimePicker.
	/// </summary>
	internal class DateTimePicker2 : DateTimePicker
	{
		protected override void WndProc(ref Message m)
		{
			// key-up messages are swallowed; all other messages are handled normally
			if (m.Msg != /*WM_KEYUP*/ 0x101)
			{
				base.WndProc (ref m);
			}
		}
	}
}
