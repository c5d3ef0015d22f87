/*
 * Launches InstantHRMain.exe from the startup folder, first checking for an update. Settings come
 * from HKCU\Software\Apex\HR through UserSettings3. If a local update folder is set, the first
 * field of its versions.csv is compared with the main program's revision, and a copied
 * updateSE2.exe is run when it is newer. Otherwise, when an automatic check is due, a chain of
 * forms checks, asks and downloads. Any failure goes to HandleException, whose answer resets the
 * check date, which is then saved. The main program starts in every case except a failed settings
 * load, with /u after a download.
 */
using System;
using System.Windows.Forms;

using System.Reflection;
using Microsoft.Win32;
using Diag = System.Diagnostics;
using System.IO;


namespace InstantHRBootStrap
{
	public class MainClass
	{
		public const string m_UPDATE_EXE_URL = "https://updates.example/updates/updateSE2.exe";


		[STAThread]
		static void Main(string[] args)
		{
			// Check for /V switch (verbose).
			bool checkingVerbose = false;
			// The switch may sit anywhere among the arguments and is matched case-insensitively.
			foreach (string s in args) 
			{
				if (s.ToLower() == @"/v")
				{
					checkingVerbose = true;
					break;
				}
			}
			
			UserSettings3 par;
			bool bUpdateDone = false;
			
			try
			{
				par = new UserSettings3();
			}
			catch(Exception err)
			{
				HandleException(err, false, "");
				return;
			}
			
			int currentVersion = -1;
			string path = "";
			try
			{
				// Get current version
				AssemblyName an = AssemblyName.GetAssemblyName(PathToEXE);
				currentVersion = an.Version.Revision;
				
				if (par.IsLocalUpdateFolderSpecified())
				{
					path = par.LocalUpdateFolderVersions;				

					if (checkingVerbose)
						Diag.EventLog.WriteEntry(Application.ProductName, "Checking versions at "+path, Diag.EventLogEntryType.Information);
					int updatedVersion;
					using (StreamReader r = new StreamReader(path) ) 
					{
						// For a file starting "47,..." the new version is 47; a malformed value
						// throws, and path is passed on to the error form.
						updatedVersion = int.Parse(r.ReadToEnd().Split(',')[0]);
					}

					if (checkingVerbose)
						Diag.EventLog.WriteEntry(Application.ProductName, "Current version is "+currentVersion.ToString()+". New version is "+updatedVersion.ToString(), Diag.EventLogEntryType.Information);
					if (updatedVersion > currentVersion)
					{
						path = par.LocalUpdateFolderSE;
						// The updater is copied next to this program, overwriting any earlier
						// copy, and runs from there; failing to delete it afterwards is ignored.
						string newName = Application.StartupPath +@"\"+"updateSE2.exe";
						File.Copy(path, newName, true);
						frmDownloading.ExecuteSE(newName, Application.StartupPath);
						try
						{
							File.Delete(newName);
						}
						catch (Exception) {}
					}
				}
				else if (par.AutoUpdate)
				{
					// Skip if other apps are running.
					if (Diag.Process.GetProcessesByName("InstantHRMain").Length > 0)
					{
						if (checkingVerbose)
							Diag.EventLog.WriteEntry(Application.ProductName, "The check for update was aborted because InstantHRMain.EXE is already running.", Diag.EventLogEntryType.Information);
					}
					else if (Diag.Process.GetProcessesByName("InstantHR").Length != 1)
					{
						if (checkingVerbose)
							Diag.EventLog.WriteEntry(Application.ProductName, "The check for update was aborted because InstantHR.EXE is already running.", Diag.EventLogEntryType.Information);
					}
					else 
					{
						// Check for update and show status window.
						using (frmChecking f = new frmChecking())
						{		
							DialogResult d = f.ShowDialog(currentVersion, checkingVerbose);
							// Errors caught inside the form are rethrown so the outer handler logs
							// and reports them.
							if (f.Exception != null)
								throw new ApplicationException(f.Exception.Message, f.Exception);
							if (d == DialogResult.Yes)
							{
								// Show new version notice.
								using (frmUpdateAvailable u = new frmUpdateAvailable())
								{
									u.ShowDialog(currentVersion);
									d = u.DialogResult;
								}

								// Do update.
								if (d == DialogResult.Yes)
								{
									// This is set before downloading, so the main program still
									// gets /u if the download throws.
									bUpdateDone = true;
									using (frmDownloading fd = new frmDownloading())
									{
										fd.ShowDialog();
							
										if (fd.Exception != null)
											throw fd.Exception;
									}
								}
							}
						}
					} 
				}
			}
			catch (Exception err)
			{
				// True stores the 1900 date so the next run checks again; false stores today,
				// postponing checks for 60 days.
				par.AutoUpdate = HandleException(err, true, path);
				par.Save();

			}


			// This runs after the update path whether or not it failed.
			try
			{
				if (bUpdateDone)
					Diag.Process.Start(PathToEXE, "/u");
				else
					Diag.Process.Start(PathToEXE);
			}
			catch(Exception err1)
			{
				HandleException(err1, false, "");
				return;
			}

		}

		public static String PathToEXE
		{
			get
			{
				return Path.Combine(Application.StartupPath, "InstantHRMain.exe");
			}
		}


		/// <summary>
		/// Logs the error and ignores logging failures, then shows the detailed error form if
		/// advanced. It falls back to a message box if that form fails. Returns whether automatic
		/// updates stay on, true unless the form says otherwise.
		/// </summary>
		private static bool HandleException(Exception e, bool advanced, string localPath) 
		{
			bool b=true;	// continue auto update
			try
			{
				// try to write to event log
				Diag.EventLog.WriteEntry(Application.ProductName, e.ToString(), Diag.EventLogEntryType.Error);
			}
			catch{}
			if (advanced) 
			{
				// show advanced error message form
				try
				{
					using( frmError fErr = new frmError() ) 
					{
						fErr.ShowDialog(e, localPath);
						b = fErr.AutoUpdate;
					}
				}
				catch 
				{
					// show basic error message
					advanced = false;
				}
			}
			if (!advanced) 
			{
				// show basic error message
				MessageBox.Show(e.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return b;
		}

	}

	public class UserSettings3 
	{

		public bool AutoUpdate 
		{
			get 
			{
				// A last check 61 days ago makes a check due; at 60 days or fewer it is not.
				return ((DateTime.Today - this.m_dtAutoUpdateLast).TotalDays > 60);
			} 		
			set 
			{
				if (value)
					this.m_dtAutoUpdateLast = m_dt1900;
				else
					this.m_dtAutoUpdateLast = DateTime.Today;
			}
		}

		public bool IsLocalUpdateFolderSpecified() 
		{
			return m_tLocalUpdateFolder != "";
		}

		public string LocalUpdateFolderSE 
		{
			get 
			{
				return m_tLocalUpdateFolder + @"updateSE2.exe";
			}
		}

		public string LocalUpdateFolderVersions 
		{
			get 
			{
				return m_tLocalUpdateFolder + @"versions.csv";
			}
		}


		public UserSettings3() 
		{
			// get values
			int iAutoUpdateDays;

			try 
			{
				RegistryKey rootKey = Registry.CurrentUser;
				rootKey = rootKey.CreateSubKey("Software");
				rootKey = rootKey.CreateSubKey("Apex");
				rootKey = rootKey.CreateSubKey("HR");

				// Stored as whole days since 1 Jan 1900; a missing value gives 0, so a check is
				// due. A non-integer value throws into the catch.
				iAutoUpdateDays = (int)rootKey.GetValue("AutoUpdateLast", 0);
				m_dtAutoUpdateLast = m_dt1900.AddDays(iAutoUpdateDays);
				m_tLocalUpdateFolder = (string)rootKey.GetValue("AutoUpdateLocalFolder", "");
				m_tLocalUpdateFolder = m_tLocalUpdateFolder.Trim();
				// A trailing backslash is added so the file names below can be appended directly.
				if (m_tLocalUpdateFolder.Length > 0 && m_tLocalUpdateFolder[m_tLocalUpdateFolder.Length-1] != '\\')
					m_tLocalUpdateFolder += @"\";
			}
			catch(Exception) 
			{ 
				// On a registry failure, the date becomes today, so no check runs, and the local
				// folder is cleared.
				AutoUpdate = false;
				m_tLocalUpdateFolder = "";
			}
		}


		public void Save() 
		{
			try 
			{
				RegistryKey rootKey = Registry.CurrentUser;
				rootKey = rootKey.CreateSubKey("Software");
				rootKey = rootKey.CreateSubKey("Apex");
				rootKey = rootKey.CreateSubKey("HR");
				// Only the last-check date is written back, and any registry failure is ignored.
				rootKey.SetValue("AutoUpdateLast", (int)(this.m_dtAutoUpdateLast-m_dt1900).TotalDays);
			} 
			catch { }
		}

		private DateTime m_dtAutoUpdateLast;
		private DateTime m_dt1900 = new DateTime(1900,1,1); //used to save in registry as int days

		private string m_tLocalUpdateFolder;


	}

}
