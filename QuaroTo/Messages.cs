/*
 * Shows a tip after a path is copied, but only while the user setting allows it; the value the tip
 * dialog returns is stored back as that setting.
 */
using System.Data.SqlClient;

namespace QuaroTo
{
	public class Messages
	{
		public static void ShowCopiedPathMessage(WellaRia.UserSettings userSettings, System.Windows.Forms.IWin32Window owner, string path)
		{
			if (userSettings.ShowTipFolderClipboard)
			{
				string message = "Copied \"" + path + "\" to your clipboard. Open a save dialog and press CTRL-V to paste the path.";
                using (PrisaTia.frmTip t = new PrisaTia.frmTip())
                {
                    userSettings.ShowTipFolderClipboard = t.ShowDialog(owner, message);
                }
			}
		}


	}
}
