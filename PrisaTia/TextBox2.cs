/*
 * Passes each window message to TextBox except 0x0101, which it drops unless TabEnable is set.
 */
using System.Windows.Forms;

namespace PrisaTia {
	internal class TextBox2 : TextBox {
		public bool TabEnable;
		protected override void WndProc(ref Message m) {
			if ((TabEnable)||(m.Msg != 0x0101)) {
				base.WndProc(ref m);
			}
		}
	}
}
