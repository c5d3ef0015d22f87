/*
 * Static helpers that open the vendor's web pages, some carrying a referral source read from disk
 * and product numbers. Each call opens a new Internet Explorer window and raises it above a given
 * window. OpenUrl reports failures to the user instead of letting them escape.
 */
using System;
using SHDocVw;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace QuaroTo
{
	public class Browser
	{
		public static void OpenInstantHRUrl(IntPtr hFgWindow)
		{
			OpenUrl("http://www.hrvendor.example", hFgWindow);
		}

		/// <summary>
		/// Reads the first line of referral.txt beside the executable, or returns an empty string
		/// if the file is absent. An empty file yields null, which the callers' string
		/// concatenation turns into nothing.
		/// </summary>
		private static string GetSource()
		{
			string fileName = new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).DirectoryName + @"\referral.txt";
			string source;
			if(System.IO.File.Exists(fileName))
			{
				System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
				source = sr.ReadLine();
				sr.Close();
			}
			else 
			{
				source = "";
			}
			return source;
		}

		public static void OpenKeyUrl(IntPtr hFgWindow, ProductEnum product)
		{
			OpenUrl("http://www.hrvendor.example/key.aspx?src=" + GetSource() + "&productid=" + ((int)product).ToString(), hFgWindow);
		}
		
		/// <summary>
		/// queryString is appended as is, so it must begin with its own separator.
		/// </summary>
		public static void OpenSupportUrl(string queryString, IntPtr hFgWindow)
		{
			OpenUrl("http://www.hrvendor.example/support.aspx" + queryString, hFgWindow);
		}
		
		public static void OpenSupportUrl(IntPtr hFgWindow)
		{
			OpenUrl("http://www.hrvendor.example/support.aspx", hFgWindow);
		}
		
		public static void OpenSalesUrl(long key, IntPtr hFgWindow)
		{
			OpenUrl("http://www.hrvendor.example/sales.aspx?Key=" + key.ToString(), hFgWindow);
		}

		public static void OpenPurchaseUrl(long key, ProductEnum product,
			ProductEnum upgradeProduct, IntPtr hFgWindow)
		{
			OpenUrl("http://www.hrvendor.example/pricing2.aspx?Key=" + key.ToString() + "&src=" + GetSource() + "&productid=" + ((int)product).ToString() + "&upgradeid=" + ((int)upgradeProduct).ToString(), hFgWindow);
		}

		/// <summary>
		/// Navigation gets one retry on a fresh browser. If only raising the window fails, the user
		/// is told to look for the minimized window. Any other failure shows the URL so the user
		/// can open it by hand.
		/// </summary>
		private static void OpenUrl(string url, IntPtr hFgWindow)
		{
			try 
			{
				object o = null;
				InternetExplorer oIE = new InternetExplorerClass();
				try {oIE.Navigate(url, ref o, ref o, ref o, ref o);} 
				catch {oIE=new InternetExplorerClass(); oIE.Navigate(url, ref o, ref o, ref o, ref o);}
				oIE.Visible = true;
				try {WindowUtilities.BringWindowToFront(hFgWindow, (IntPtr)oIE.HWND);}
				catch
				{
					StandardMsgs.Inform("The system opened Internet Explorer, but could not bring the Explorer window to the front. You may need to look at the bottom of your screen, find a highlighted, minimized Internet Explorer window and click it.", "Opened Internet Explorer");
				}
			} 
			catch 
			{
				StandardMsgs.Inform("The system tried to open Internet Explorer, but was unsuccessful. Please oen your browser and navigate to \"" + url + "\".", "Could Not Open Internet Explorer");
			}
		}
	}
}
