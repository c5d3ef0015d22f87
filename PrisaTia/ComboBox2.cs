using System;
using System.Windows.Forms;


namespace PrisaTia
{
	/// <summary>
	/// This is a ComboBox that supports TabEnable.  When TabEnable is false, the abilitly to tab inside of the combo box is disabled.
	/// This is the only purpose of this control.
	/// </summary>
	public class ComboBox2 : ComboBox
	{
		private const int WM_KEYUP = 0x0101;
		private const int VK_TAB = 0x09;

		public bool TabEnable;
		public bool IgnorePreProcessMessageCmdKeyForTab = false;
		public ComboBox2()
		{
			TabEnable = true;
		}

		public ComboBox2(bool tabEnable)
		{
			TabEnable = tabEnable;
		}
		
		protected override void WndProc(ref Message m) {
			// When TabEnable is false, every key-up message is swallowed, not only Tab.
			if (TabEnable || m.Msg != WM_KEYUP)
				base.WndProc(ref m);
		}
		public override bool PreProcessMessage(ref Message msg) 
		{
			if(IgnorePreProcessMessageCmdKeyForTab)
			{
				// The low 16 bits of WParam hold the virtual-key code. The message is marked as
				// handled so that Tab key-up goes no further.
				if(msg.Msg == WM_KEYUP && ((int)msg.WParam & 0xffff) == VK_TAB)
				{
					msg.WParam = (IntPtr)0;
					return true;
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		// Mono's combo box raises SelectionChangeCommitted only for a click in its dropped list, where the
		// framework's raises it also for a key that changes the selection (Up, Down, a letter): a choice made
		// by keys in a grid's drop-down cell was lost.
		protected override bool ProcessKeyEventArgs(ref Message m)
		{
			int selectedIndex = SelectedIndex;
			bool processed = base.ProcessKeyEventArgs(ref m);
			if (SelectedIndex != selectedIndex)
			{
				OnSelectionChangeCommitted(EventArgs.Empty);
				// Mono's dropped list takes the click that closes it, so a click on the next cell (Hours, after a
				// course picked by keys in the list) reached nothing and left the keys here: the choice closes it.
				DroppedDown = false;
			}
			return processed;
		}
	}
}
