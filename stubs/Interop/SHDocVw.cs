// Stand-in for Internet Explorer's automation library (SHDocVw). Navigate keeps the address and hands it to
// the desktop's opener (xdg-open), which shows it in the user's browser; a file path goes as the file: URL a
// browser makes of it. Where there is no opener, nothing shows.
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace SHDocVw
{
	public class InternetExplorer
	{
		public bool Visible { get; set; }

		/// <summary>No window of this process belongs to the browser, so there is no handle to raise.</summary>
		public int HWND { get { return 0; } }

		/// <summary>The address of the last Navigate.</summary>
		public string LocationURL { get; private set; }

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			LocationURL = URL;
			try
			{
				using (Process.Start(new ProcessStartInfo("xdg-open", "\"" + (URL.StartsWith("/") ? "file://" + URL : URL) + "\"") { UseShellExecute = false })) {}
			}
			catch (Win32Exception)
			{
				// No desktop opener on this system.
			}
		}
	}

	public class InternetExplorerClass : InternetExplorer
	{
	}
}
