/*
 * Maps the company's document folder, whose root path comes from the database, to the paths of its
 * Store, ReportTemplates, Reports and Forms areas and of per-person folders under Store keyed by
 * numeric ID. Select loads the root and the configured subfolder list together. BuildFolderPerson
 * relies on both and sits behind the open, image and clipboard helpers. It creates the person
 * folder, each configured subfolder in it, and a Windows shortcut named after the person in the
 * root. Folders are opened by launching xdg-open, and paths are put on the clipboard through
 * Windows Forms.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using IWshRuntimeLibrary;

using WelleFen;

namespace WellaRia
{
	public class CompanyFolder
	{
		/// <summary>
		/// The path always ends with the system's separator when it is set through RootPath. Select assigns
		/// the database value directly, without that check.
		/// </summary>
		internal string m_tRootPath;
		private SubfolderX[] m_oSubfolders;

		/// <summary>
		/// Plain concatenation, so this and the other concatenated paths rely on m_tRootPath ending
		/// with a separator; the Path.Combine members work either way.
		/// </summary>
		public string ReportTemplates { get { return m_tRootPath + "ReportTemplates" + Path.DirectorySeparatorChar; } }
		public SubfolderX[] Subfolders { get { return m_oSubfolders; } }

		/// <summary>
		/// Only stores the path in the database inside the transaction; any loaded instance keeps
		/// its RootPath.
		/// </summary>
		public static void Update(SqlTransaction transaction, string path)
		{
			Data.ExecuteCommand(transaction, "spCompanyUpdatePath", "@path", path);
		}
		public static CompanyFolder Select(SqlConnection openConnection)
		{
			CompanyFolder folder = new CompanyFolder();

			folder.m_tRootPath = Data.ExecuteCommandReturnString(openConnection, "spCompanyGetPath", "@path");
			folder.m_oSubfolders = WellaRia.Subfolders.List(openConnection, SubfolderOptionEnum.All);

			return folder;
		}
		/// <summary>
		/// Reloads the list so that person folders built later get the current set of subfolders.
		/// </summary>
		public void RequerySubfolders(SqlConnection openConnection)
		{
			m_oSubfolders = WellaRia.Subfolders.List(openConnection, SubfolderOptionEnum.All);
		}
		public string RootPath
		{ 
			get { return m_tRootPath; } 
			// Adds a trailing separator if needed, so the derived paths can simply append folder
			// names.
			set { m_tRootPath = StringUtilities.InsureLastChar(value, Path.DirectorySeparatorChar);	}
		}
		public string RootPathStore
		{ 
			get { return m_tRootPath + "Store" + Path.DirectorySeparatorChar; } 
		}
		public string RootPathInvoiceImage
		{ 
			get { return Path.Combine(m_tRootPath, "ReportTemplates", "invoiceLogo.png"); } 
		}
		public string RootPathStatementImage
		{ 
			get { return Path.Combine(m_tRootPath, "ReportTemplates", "statementLogo.png"); } 
		}
		/// <summary>
		/// Builds the path only and creates nothing; for person 12 and subfolder "Reviews" it is
		/// the root, then Store, 12 and Reviews.
		/// </summary>
		public string GetSubfolderPath(int personID, string subfolder)
		{
			return Path.Combine(m_tRootPath, "Store", personID.ToString(), subfolder);
		}
		/// <summary>
		/// Builds each employee's folder without the empty-folder cleanup; the first failure throws
		/// and stops the loop.
		/// </summary>
		public void Recreate(IListItem[] employees)
		{
			foreach (IListItem item in employees)
			{
				this.BuildFolderPerson(item.Key, item.Text, false);
			}
		}
		/// <summary>
		/// Returns the person's Store folder with a trailing separator, which
		/// BuildFolderPersonImage relies on when appending Image.
		/// </summary>
		private string BuildFolderPerson(int personID, string listAs, bool deleteBlankUnusedSubfolders)
		{
			string tPath = Path.Combine(m_tRootPath, "Store", personID.ToString()) + Path.DirectorySeparatorChar;
			ArrayList subfolders = new ArrayList();

			try
			{
				foreach (SubfolderX subfolder in m_oSubfolders)
				{
					// Names are lowercased so the cleanup below compares them case-insensitively.
					subfolders.Add(subfolder.Text.ToLower());

					string tPathSubfolder = tPath + subfolder.Text;

					WindowUtilities.CreateFolderIfItDoesNotExist(tPathSubfolder, false);
				}

				WindowUtilities.CreateFolderIfItDoesNotExist(tPath, false);
			}
			catch
			{
				// Any failure, whichever folder caused it, becomes a FriendlyException naming the
				// person folder; the original exception is not kept.
				throw new FriendlyException("The system could not create a folder for " + listAs + ". It tried to create " + tPath + ". Either check your network connection, check your Windows permission to create subfolders, or change the path to the HR folder by clicking Company > Settings.");
			}

			try
			{
				// Cleanup deletes only subfolders that are neither configured nor named image and
				// that hold no files or folders; a folder with content always stays.
				if (deleteBlankUnusedSubfolders)
				{
				      // legacy - deleting empty folders
					subfolders.Add("image");

					DirectoryInfo folder = new DirectoryInfo(tPath);

					foreach (DirectoryInfo subfolder in folder.GetDirectories())
					{
						if (!subfolders.Contains(subfolder.Name.ToLower()))
						{
							if (
							      (subfolder.GetFiles().Length == 0) 
							      && (subfolder.GetDirectories().Length == 0)
							      )
							{
								subfolder.Delete();
							}
						}
					}
				}
			}
			catch
			{
				throw new FriendlyException("The system could not create a folder for " + listAs + ". It tried to create " + tPath + ". Either check your network connection, check your Windows permission to create subfolders, or change the path to the HR folder by clicking Company > Settings.");
			}

			// The shortcut is made only for a non-empty listAs and never overwrites an existing
			// .lnk. Unlike folder errors, a shortcut error keeps its cause as the inner exception.
			if (listAs.Length > 0)
			{
				string shortcutPath = m_tRootPath + StringUtilities.CleanFileName(listAs) + ".lnk";

				if (!System.IO.File.Exists(shortcutPath))
				{
					try
					{
						WshShell shell = new WshShellClass();
						IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPath);

						shortcut.TargetPath = tPath;
						shortcut.Save();
					}
					catch (Exception e)
					{
						throw new ApplicationException("The system could not create a shortcut for " + listAs + ". It tried to create " + shortcutPath + ". Run this program as a local administrator and\\or check your Windows permission to create files in " + m_tRootPath + ".", e);
					}
				}
			}

			return tPath;
		}
		public void OpenFolderPerson(int personID, string listAs, bool deleteBlankUnusedSubfolders)
		{
			string tPath = BuildFolderPerson(personID, listAs, deleteBlankUnusedSubfolders);

			this.OpenFolder(tPath);
		}
		public void OpenFolder()
		{
			this.OpenFolder(m_tRootPath);
		}
		public void OpenFormsFolder()
		{
			this.OpenFolder(this.RootFolderForms);
		}
		public string RootFolderReports
		{
			get{ return m_tRootPath + "Reports" + Path.DirectorySeparatorChar; }
		}
		public string RootFolderForms
		{
			get{ return m_tRootPath + "Forms" + Path.DirectorySeparatorChar; }
		}
		public string BuildFolderPersonImage(int personID, string listAs)
		{
			string tPath = BuildFolderPerson(personID, listAs, false);

			return tPath + "Image" + Path.DirectorySeparatorChar;
		}
		/// <summary>
		/// Creates the folder if it is missing, then opens it with the desktop's opener. A Win32Exception from
		/// the launch becomes a FriendlyException; other exceptions are not caught.
		/// </summary>
		private void OpenFolder(string path)
		{
			try
			{
				WindowUtilities.CreateFolderIfItDoesNotExist(path, false);
			}
			catch
			{
				throw new FriendlyException("The system could not create the folder, \"" + path + "\". The path may be invalid or you may not have create permissions.");
			}

			try
			{
				// UseShellExecute is false, so xdg-open runs as a plain process. The quotes keep a
				// path with spaces as one argument, and disposing the Process only releases its
				// handle without waiting for the opener.
				using (System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false })) {}
			}
			catch (Win32Exception)
			{
				//no desktop opener on this system
				throw new FriendlyException("The system could not open the folder, \"" + path + "\". The path may be invalid, you may not have read permissions, or the application may not have permission to launch a new process.");
			}
		}
		public string CopyPathToClipboardNoMessage(UserSettings userSettings)
		{
			// Passing false means the clipboard data does not outlive the application.
			System.Windows.Forms.Clipboard.SetDataObject(m_tRootPath, false);

			return m_tRootPath;
		}
		public string CopyPathToClipboardNoMessage(UserSettings userSettings, int personID, string listAs)
		{
			string tPath = this.BuildFolderPerson(personID, listAs, false);

			System.Windows.Forms.Clipboard.SetDataObject(tPath, false);

			return tPath;
		}
	}
}
