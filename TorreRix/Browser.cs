/*
 * Opens product web pages, creating a new Internet Explorer instance on each call. Every public
 * method builds a URL and passes it to OpenUrl. OpenUrl navigates, retries once with a fresh
 * browser if navigation throws, makes the window visible and passes the caller's handle with the
 * browser's to WindowUtilities.BringWindowToFront. The key and purchase URLs append a source value
 * read from a file beside the executable.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SHDocVw;
using WelleFen; 

namespace TorreRix
{ 
	public class Browser
	{
		public static void OpenInstantHRUrl( IntPtr hFgWindow )
		{
			OpenUrl( "http://www.hr-product.example", hFgWindow );
		}

		/// <summary>
		/// Only the first line of referral.txt is used; a missing file yields an empty string, so
		/// src is then empty.
		/// </summary>
		private static string GetSource()
		{
			FileInfo oFileInfo = new FileInfo( Application.ExecutablePath );

			string sFile = oFileInfo.DirectoryName + "\\referral.txt";

			string sSource;

			if ( File.Exists( sFile ) )
			{
				StreamReader oReader = new StreamReader( sFile );

				sSource = oReader.ReadLine();

				oReader.Close();
			}
			else
			{
				sSource = "";
			}

			return sSource;
		}
		
		public static void OpenKeyUrl( IntPtr hFgWindow )
		{
			OpenUrl( "http://www.hr-product.example/key.aspx?src=" + GetSource(), hFgWindow );
		}

		/// <summary>
		/// queryString is appended as-is, so any leading separator must come from the caller.
		/// </summary>
		public static void OpenSupportUrl( string queryString, IntPtr hFgWindow )
		{
			OpenUrl( "http://www.hr-product.example/support.aspx" + queryString, hFgWindow );
		}

		public static void OpenSupportUrl( IntPtr hFgWindow )
		{
			OpenUrl( "http://www.hr-product.example/support.aspx", hFgWindow );
		}

		public static void OpenSalesUrl( int key, IntPtr hFgWindow )
		{
			OpenUrl( "http://www.hr-product.example/sales.aspx?Key=" + key.ToString(), hFgWindow );
		}

		public static void OpenPurchaseUrl( int key, IntPtr hFgWindow )
		{
			OpenUrl( "http://www.hr-product.example/pricing2.aspx?Key=" + key.ToString() + "&src=" + GetSource(), hFgWindow );
		}

		private static void OpenUrl( string url, IntPtr hFgWindow )
		{
			object oNull = null; 
			
			InternetExplorer oIE = new InternetExplorer();

			try
			{
				oIE.Navigate( url, ref oNull, ref oNull, ref oNull, ref oNull );
			}
			catch
			{
				oIE = new InternetExplorer();

				oIE.Navigate( url, ref oNull, ref oNull, ref oNull, ref oNull );
			}
			
			oIE.Visible = true;

			WindowUtilities.BringWindowToFront( hFgWindow, ( IntPtr )( oIE.HWND ) );
		}
	}
}
