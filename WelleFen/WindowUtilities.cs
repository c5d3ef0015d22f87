/*
 * Static helpers for Windows desktop code: raising another window through user32, impersonating a
 * user through advapi32 logon tokens, checking domain group membership, measuring font scaling,
 * and placing MDI child forms. The MDI placement helpers find the parent through GetMDIParent and
 * then search its controls for the MdiClient. Folder checks run on a worker thread through
 * AsyncCreateFolder, so a slow path such as an unreachable share is bounded by a two-second join.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.DirectoryServices;
using System.IO;
using System.Drawing;
using System.Threading;

namespace WelleFen
{
	public class WindowUtilities
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindow( IntPtr windowClass , string windowName );
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr GetWindowThreadProcessId( IntPtr hWnd , IntPtr hNull );
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool AttachThreadInput( IntPtr hForegroundThread , IntPtr hBackgroundThread , bool attach );
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool BringWindowToTop( IntPtr hWnd );
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool ShowWindow( IntPtr hWnd , int uFlags );

		/// PInvokes to support LogonUserA call
		public const int LOGON32_LOGON_INTERACTIVE = 2;
		public const int LOGON32_PROVIDER_DEFAULT = 0;

		[DllImport("advapi32.dll")]
		private static extern int LogonUserA(String lpszUserName, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);
		[DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern int DuplicateToken(IntPtr hToken,	int impersonationLevel,	ref IntPtr hNewToken );
		[DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern bool RevertToSelf();
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern bool CloseHandle(IntPtr handle);


		/// <summary>
		/// Finds the window by caption with no class filter; if none is found nothing happens,
		/// otherwise the handle-based overload does the work.
		/// </summary>
		public static void BringWindowToFront( IntPtr hFgWindow, string bgWindowCaption )
		{
			IntPtr hBgWindow;
			try
			{
				hBgWindow = WindowUtilities.FindWindow( IntPtr.Zero, bgWindowCaption );
			}
			catch( EntryPointNotFoundException )
			{
				// Mono on Linux has no user32 window lookup; the window stays where it is.
				return;
			}
			if ( !IntPtr.Zero.Equals( hBgWindow ) )
			{
				BringWindowToFront( hFgWindow, hBgWindow );
			}
		}

		/// <summary>
		/// Binds to the domain through the WinNT provider and asks the group entry whether the
		/// user's path is a member. Any failure, such as a missing user or group, yields false
		/// instead of an exception.
		/// </summary>
		public static bool IsUserInGroup( string pstrDomain, string pstrUser, string pstrGroup )
		{
			bool retVal = true;
			try
			{
				DirectoryEntry oRootEntry = new DirectoryEntry( "WinNT://" + pstrDomain + ",domain" );
				DirectoryEntry oChildEntry = oRootEntry.Children.Find( pstrUser, "user" );
				DirectoryEntry oChildEntryGroup = oRootEntry.Children.Find( pstrGroup, "group" );

				retVal = (bool) oChildEntryGroup.Invoke("IsMember", new object[] {oChildEntry.Path.ToString()});
			}
			catch( Exception )
			{
				retVal = false;
			}
			return retVal;
		}


		/// <summary>
		/// Perform an impersonation.
		/// </summary>
		/// <param name="userName">The user name representing the impersonation.</param>
		/// <param name="domain">The domain of the foreign user name.</param>
		/// <param name="password">The password of the foreign user name.</param>
		/// <returns>
		/// The identity representing the impersonation if the impersonation is successful.
		/// Null otherwise
		/// </returns>
		public static WindowsImpersonationContext LogonAsUser( string userName, string domain, string password )
		{
			WindowsIdentity newId = null;
			IntPtr logonToken = IntPtr.Zero;
			IntPtr logonTokenDuplicate = IntPtr.Zero;
      
			// Any current impersonation is dropped first; if that fails, null is returned without
			// a logon attempt.
			if(RevertToSelf()){
				if( LogonUserA( userName, domain, password, LOGON32_LOGON_INTERACTIVE, 
					LOGON32_PROVIDER_DEFAULT, ref logonToken ) != 0 ){

					// The duplicate token at level 2 backs the new identity; both raw handles are
					// closed once impersonation has started.
					if( DuplicateToken(logonToken, 2, ref logonTokenDuplicate) != 0 ) {
						newId = new WindowsIdentity(logonTokenDuplicate);
						WindowsImpersonationContext impersonatedUser = newId.Impersonate();
						if( impersonatedUser != null ) {
							CloseHandle( logonToken );
							CloseHandle( logonTokenDuplicate );
							return impersonatedUser;
						}
					}
				}
			}
			// A false result at any earlier step ends here, closing whichever handles were
			// obtained.
			if( logonToken != IntPtr.Zero )
				CloseHandle( logonToken );
			if( logonTokenDuplicate != IntPtr.Zero )
				CloseHandle( logonTokenDuplicate );
			return null;
		}
		/// <summary>
		/// If the owning thread of either window comes back as zero, nothing changes.
		/// </summary>
		public static void BringWindowToFront( IntPtr hFgWindow, IntPtr hBgWindow )
		{
			IntPtr bgThread, foreThread;
			try
			{
				bgThread = WindowUtilities.GetWindowThreadProcessId( hBgWindow, IntPtr.Zero );	
				foreThread = WindowUtilities.GetWindowThreadProcessId( hFgWindow, IntPtr.Zero );	
			}
			catch( EntryPointNotFoundException )
			{
				// Mono on Linux has no user32 window lookup; the window stays where it is.
				return;
			}
			if ( !IntPtr.Zero.Equals( foreThread ) && 
				!IntPtr.Zero.Equals( bgThread) )
			{
				// The two threads' input is joined only for the raise and show calls, then
				// detached again.
				WindowUtilities.AttachThreadInput( foreThread, bgThread, true );
				WindowUtilities.BringWindowToTop( hBgWindow);
				WindowUtilities.ShowWindow( hBgWindow, /*SW_SHOWMAXIMIZED*/3 );
				WindowUtilities.AttachThreadInput( foreThread, bgThread, false );
			}
		}
		/// <summary>
		/// Divides by the auto-scale width of 5.32, the same value AreBigFontsUsed treats as
		/// normal; a measured width of 6.65 gives 6.65 / 5.32 = 1.25.
		/// </summary>
		public static float GetDPIRatioX()
		{
			SizeF fs = Form.GetAutoScaleSize(new Font("Microsoft Sans Serif",8.25f) );
			return fs.Width/5.32f ;
		}
		public static float GetDPIRatioY()
		{
			SizeF fs = Form.GetAutoScaleSize(new Font("Microsoft Sans Serif",8.25f) );
			return fs.Height/13 ;
		}
		public static SizeF GetDPIRatio()
		{
			SizeF fs = Form.GetAutoScaleSize(new Font("Microsoft Sans Serif",8.25f) );
			return new SizeF( fs.Width/5.32f, fs.Height/13 );
		}
		/// <summary>
		/// Compares the size in truncated hundredths against 532 by 1300; a difference in either
		/// dimension counts as big fonts.
		/// </summary>
		public static bool AreBigFontsUsed()
		{
			SizeF fs = Form.GetAutoScaleSize(new Font("Microsoft Sans Serif",8.25f) );
			int fsWidth = (int)(fs.Width*100);
			int fsHeight = (int)(fs.Height*100);

			return ( fsWidth != 532L ||
				fsHeight != 1300L );
		}
		/// <summary>
		/// Plain controls step to Parent, forms without an MdiParent step to Owner, and MDI
		/// children step to MdiParent. The result is null if the chain ends before a form with
		/// IsMdiContainer set.
		/// </summary>
		public static Form GetMDIParent( Control control )
		{
			Form formRV = null;
			while ( control != null )
			{
				Form form = control as Form;
				if ( form == null )
					control = control.Parent;
				else if ( form.IsMdiContainer )
				{
					formRV = form;
					control = null;
				}
				else if ( form.MdiParent == null )
					control = form.Owner;
				else
					control = form.MdiParent;
			}
			return formRV;
		}
		/// <summary>
		/// Matches the exact runtime type, so subclasses are not found; returns null when no such
		/// child is open.
		/// </summary>
		public static Form SetFocusToFormIfAlreadyOpen( Form mdiForm, Type type )
		{
			Form formRV = null;
			foreach ( Form f in mdiForm.MdiChildren )
			{
				if ( type == f.GetType() )
				{
					f.BringToFront();
					f.Focus();
					formRV = f;
					break;
				}
			}
			return formRV;
		}

		/// <summary>
		/// Maximized children are set to Normal and then sized to fill the client area; the result
		/// tells whether any child changed.
		/// </summary>
		public static bool RestoreAllMaximizedMDIChildrenIfBigFontsAreUsed(Form mdiParent)
		{
			bool returnValue = false;
			if ( AreBigFontsUsed() && mdiParent != null )
			{
				foreach( Form f in mdiParent.MdiChildren )
				{
					if ( f.WindowState == FormWindowState.Maximized )
					{
						returnValue = true;
						f.WindowState = FormWindowState.Normal;
						FillMDIParent(f);
					}
				}
			}
			return returnValue;
		}
		public static void FillMDIParent(Form form)
		{
			FillMDIParent(form, 0, 0);
		}
		/// <summary>
		/// With offsets 10 and 20 and an 800 by 600 client area, the rectangle moves to (10, 20).
		/// It shrinks to 800 − scrollbar width − 10 by 600 − scrollbar height − 20, and is applied
		/// only if both stay positive.
		/// </summary>
		public static void FillMDIParent(Form form,int xOffset, int yOffset)
		{
			Form mdiParent = GetMDIParent(form);
			MdiClient mdiClient = null;
			//first find the MDIClient
			foreach ( Control control in mdiParent.Controls )
			{
				if ( control is MdiClient )
				{
					mdiClient = (MdiClient)control;
					break;
				}
			}
			Rectangle mdiClientBounds = mdiClient.ClientRectangle;
			mdiClientBounds.Offset (xOffset,yOffset);
			mdiClientBounds.Width -= SystemInformation.VerticalScrollBarWidth + xOffset;
			mdiClientBounds.Height -= SystemInformation.HorizontalScrollBarHeight + yOffset;
			if( mdiClientBounds.Width > 0 && mdiClientBounds.Height > 0 )
				form.Bounds = mdiClientBounds;
		}
		/// <summary>
		/// Keeps the size and moves the form to the top-left corner when its right or bottom edge
		/// plus a scrollbar's thickness passes the client area.
		/// </summary>
		public static void InsureMDIChildVisible(Form form)
		{
			Form mdiParent = GetMDIParent(form);
			MdiClient mdiClient = null;
			//first find the MDIClient
			foreach ( Control control in mdiParent.Controls )
			{
				if ( control is MdiClient )
				{
					mdiClient = (MdiClient)control;
					break;
				}
			}
			Rectangle mdiClientBounds = mdiClient.ClientRectangle;
			if ( form.Left + form.Width + SystemInformation.VerticalScrollBarWidth > mdiClientBounds.Width ||
				form.Top + form.Height + SystemInformation.HorizontalScrollBarHeight > mdiClientBounds.Height)
				form.Location = new Point(0,0);
		}
		/// <summary>
		/// For a client right edge of 800, a form at X 600 with width 300 moves to X 500. With
		/// width 1000, X would be −200, so it is pinned to 0, the width is cut to the client width,
		/// and the height grows by a scrollbar's height.
		/// </summary>
		public static void StayVisibleInMDIParent( Form form )
		{
			Form mdiParent = GetMDIParent(form);
			MdiClient mdiClient = null;
			//first find the MDIClient
			foreach ( Control control in mdiParent.Controls )
			{
				if ( control is MdiClient )
				{
					mdiClient = (MdiClient)control;
					break;
				}
			}
			Rectangle bounds = form.Bounds;
			Rectangle mdiClientBounds = mdiClient.ClientRectangle;
			if ( bounds.Right > mdiClientBounds.Right )
			{
				bounds.X += mdiClientBounds.Right - bounds.Right;
				if ( bounds.X < 0 )
				{
					bounds.X = 0;
					bounds.Width = mdiClientBounds.Width;
					bounds.Height += SystemInformation.HorizontalScrollBarHeight;
				}
			}
			if ( bounds.Bottom > mdiClientBounds.Bottom )
			{
				bounds.Y += mdiClientBounds.Bottom - bounds.Bottom;
				if ( bounds.Y < 0 )
				{
					bounds.Y = 0;
					bounds.Height = mdiClientBounds.Height;
				}
			}
			form.Bounds = bounds;
		}

		/// <summary>
		/// Returns the user's locally writable "Temp" directory.
		/// At this point the Temp directory is specific to a certain version of the application.
		/// </summary>
		/// <returns>the path</returns>
		public static string GetUserAppDataTempPath()
		{
			string path = Application.UserAppDataPath + "\\Temp";
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Deletes the temporary files that match the pattern.
		/// </summary>
		/// <param name="pattern">a directory wildcard pattern</param>
		public static void PurgeTempFiles(string pattern)
		{
			// Uses the same folder as GetUserAppDataTempPath but never creates it; nothing happens
			// when it is absent.
			string path = Application.UserAppDataPath + "\\Temp";
			if( !Directory.Exists(path) )
				return;
			foreach(string filename in Directory.GetFiles(path, pattern))
			{
				try
				{
					File.Delete(filename);
				}
				catch
				{
					// The file could be in use by another application
					// or otherwise cannot be deleted.
					// We ignore this problem as best we can.
				}
			}
		}

		/// <summary>
		/// Carries one folder check between the caller and the worker thread running Work; only
		/// Exception is guarded by a lock on the instance.
		/// </summary>
		private class AsyncCreateFolder
		{
			public string Folder = null;
			public bool Exists = false;
			public bool Create = false;

			public System.Exception Exception
			{
				get
				{
					lock(this)
						return m_oException;
				}

				set
				{
					lock(this)
						m_oException = value;
				}
			}
			private System.Exception m_oException = null;

			public void Work()
			{
				try
				{
					// Exists records the state before creation, so it stays false when the folder
					// is created here.
					Exists = System.IO.Directory.Exists(Folder);
					if(!Exists && Create)
					{
						System.IO.Directory.CreateDirectory(Folder);
					}
				}
				catch(System.Exception e)
				{
					Exception = e;
				}
			}
		}

		public static void CreateFolderIfItDoesNotExist(string path, bool lazy)
		{
			Debug.AssertIfNull( path, "path" );
			AsyncCreateFolder o = new AsyncCreateFolder();
			o.Folder = path;
			o.Create = true;
			System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(o.Work));
			t.Start();
			// In lazy mode the caller does not wait, so neither a timeout nor a worker error is
			// reported.
			if(lazy)
			{
				return;
			}
			// A thread still running after 2000 ms is aborted and reported as a missing folder.
			t.Join(2000);
			if(t.ThreadState != ThreadState.Stopped)
			{
				t.Abort();
				throw new DirectoryNotFoundException("The folder at " + path + " could not be created. The path may point to an invalid network share.");
			}
			if(o.Exception != null)
			{
				throw new ApplicationException(o.Exception.Message, o.Exception);
			}
		}

		/// <summary>
		/// Creates nothing and waits the same 2000 ms. A timeout does not throw here: the thread is
		/// aborted and Exists is returned as it stands, which is false if the check never
		/// completed.
		/// </summary>
		public static bool DoesFolderExist(string path)
		{
			AsyncCreateFolder o = new AsyncCreateFolder();
			o.Folder = path;
			System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(o.Work));
			t.Start();
			t.Join(2000);
			if(t.ThreadState != ThreadState.Stopped)
			{
				t.Abort();
			}
			if(o.Exception != null)
			{
				throw new ApplicationException(o.Exception.Message, o.Exception);
			}
			return o.Exists;
		}
	}
}
