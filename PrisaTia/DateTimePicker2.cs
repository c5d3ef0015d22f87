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

		// Mono's picker raises no ValueChanged when a click or Space ticks its check box, as the
		// framework's does, so the grid column took no edit and the date was not saved.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			bool fChecked = Checked;
			base.OnMouseDown(e);
			if (fChecked != Checked)
			{
				OnValueChanged(System.EventArgs.Empty);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			bool fChecked = Checked;
			base.OnKeyPress(e);
			if (fChecked != Checked)
			{
				OnValueChanged(System.EventArgs.Empty);
			}
		}
	}
}
