// Stand-in for Internet Explorer's automation library (SHDocVw). Navigate hands the address to the
// shell (Process.Start; under Mono the desktop's opener, xdg-open), which shows it in the user's browser.
using System;
using System.Diagnostics;

namespace SHDocVw
{
	public class InternetExplorer
	{
		public bool Visible { get; set; }

		/// <summary>No window of this process belongs to the browser, so there is no handle to raise.</summary>
		public int HWND { get { return 0; } }

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			using (Process.Start(URL)) {}
		}
	}

	public class InternetExplorerClass : InternetExplorer
	{
	}
}
