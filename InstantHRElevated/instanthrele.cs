/*
 * Applies a self-extracting update to the folder this program runs from, either directly or by
 * relaunching itself elevated and reading the outcome back from a result file. Main only does work
 * when given -x: it builds a SelfExtractingZIP with elevation disabled, calls ApplyUpdate, and
 * records an empty string or the exception text through WriteResults. A caller that asks
 * ApplyUpdate to elevate instead starts InstantHRElevated.exe with runas and -x, waits for it, and
 * turns GetResults into success or an exception. The update itself fetches updateSE2.exe into
 * UpdatesTemp, runs it there, backs up and then replaces the .exe and .dll files, and moves the
 * rest over.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.IO;

namespace InstantHRBootStrap
{
    class MainClass
    {
        [STAThread]
        static void Main(string[] args)
        {
            #region InitializeArgumentsVariables
            String tNetworkSEPath = "";
            bool fVerbose = false;

            bool fCalledToBeElevatedProcess = false;
         
            // Flags are matched case-insensitively, and the path is only taken once -x has been
            // seen, so an argument before -x is ignored and only the first one after it counts.
            foreach (string s in args)
            {
                String sLC = s.ToLower();
                if (sLC == "/v" || sLC == "\\v" || sLC =="-v")
                    fVerbose = true;
                else if (sLC == "-x")
                    fCalledToBeElevatedProcess = true;
                else if (fCalledToBeElevatedProcess && tNetworkSEPath == "")
                    tNetworkSEPath = s;    // If this is the elevated process (-x passed) then the first remaining parameter is the network path to use for updateSE2.exe

            }
            #endregion InitializeArgumentsVariables

            if (fVerbose)
                Console.OpenStandardOutput();

            // Without -x the process exits without doing anything.
            if (fCalledToBeElevatedProcess)
            {
                WriteMessage(fVerbose, "MainClass: Limited execution. Calling SelfExtractingZIP.");

                #region ApplyUpdateAlreadyElevated
                try
                {
                    // Passing false for forceProcessElevation and to ApplyUpdate keeps this
                    // already elevated process from spawning another copy of itself, so it runs
                    // the update in place.
                    SelfExtractingZIP SE = new SelfExtractingZIP(fVerbose, false, tNetworkSEPath);
                    SE.ApplyUpdate(false);
                    // The empty line written here is the success marker; GetResults in the
                    // launching process sees fewer than three characters and returns an empty
                    // string.
                    SelfExtractingZIP.WriteResults("");
                    WriteMessage(fVerbose, "MainClass: Finished executing SelfExtractingZIP successfully");
                }
                catch (Exception ex)
                {
                    WriteMessage(fVerbose, ex.ToString());
                    // This text becomes the message of the ApplicationException that the launching
                    // process throws.
                    SelfExtractingZIP.WriteResults(ex.ToString());
                    WriteMessage(fVerbose, "Saved results to file");
                }
                #endregion ApplyUpdateAlreadyElevated

                WriteMessage(fVerbose, "MainClass: Returned from launching SelfExtractingZIP. Stopping.");
            }

        }

        public static void WriteMessage(bool verbose, String message)
        {
            if (verbose)
            {
                try
                {
                    // Any failure while writing the event log entry is swallowed so the console
                    // line is still written.
                    EventLog.WriteEntry(Application.ProductName, message, EventLogEntryType.SuccessAudit);
                }
                catch { }
                Console.WriteLine(message);
            }
        }
    }


    public class SelfExtractingZIP
    {
        public const String UpdateSEFileName = "updateSE2.exe";
        public const String UpdateEXEURL = "https://updates.example/updates/" + UpdateSEFileName;
        private String m_tNetworkSEPath = "";
        private String m_tAppFolder;
        private bool m_fVerbose;
        /// <summary>
        /// When true, ApplyUpdate(true) relaunches elevated whatever the OS version is.
        /// </summary>
        private bool m_fForceProcessElevation;

        public SelfExtractingZIP(bool verbose, bool forceProcessElevation, String networkSEPath)
        {
            m_fForceProcessElevation = forceProcessElevation;
            m_fVerbose = verbose;
            m_tNetworkSEPath = networkSEPath;
            m_tAppFolder = Application.StartupPath;
        }

        public String ApplicationFolder
        {
            get { return m_tAppFolder; }
        }
        public String UpdatesFolder
        {
            get { return m_tAppFolder + "\\UpdatesTemp"; }
        }
        public String BackupCopyOfOriginalsFolder
        {
            get { return m_tAppFolder + "\\UpdatesTemp\\Backup"; }
        }
        public String PathSE
        {
            get { return m_tAppFolder + "\\UpdatesTemp\\" + UpdateSEFileName; }
        }

        /// <summary>
        /// Replaces any earlier result file with one holding the given text plus a line break; the
        /// folder is created first so the StreamWriter has somewhere to write.
        /// </summary>
        public static void WriteResults(String results)
        {
            String tPathResultFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Sample Vendor\\010result.txt";
            if (File.Exists(tPathResultFile))
                File.Delete(tPathResultFile);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Sample Vendor");

            using (StreamWriter outfile = new StreamWriter(tPathResultFile))
            {
                outfile.WriteLine(results);
            }
        }

        /// <summary>
        /// Reads and then deletes the result file left by the elevated process, so each result is
        /// used only once; null means no file was written.
        /// </summary>
        public static String GetResults()
        {
            String results;
            String tPathResultFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Sample Vendor\\010result.txt";
            if (!File.Exists(tPathResultFile))
                return null;

            using (StreamReader outfile = new StreamReader(tPathResultFile))
            {
                results = outfile.ReadToEnd();
            }

            File.Delete(tPathResultFile);

            // WriteResults("") leaves just a line break, two characters on Windows, so anything
            // under three characters counts as success and comes back as an empty string.
            if (results.Length < 3)
                return "";

            return results;
        }

        public void ApplyUpdate(bool elevateProcessIfVista)
        {
            MainClass.WriteMessage(m_fVerbose, "SelfExtractingZIP.ApplyUpdate m_tNetworkSEPath=" + m_tNetworkSEPath);

            try
            {
                OperatingSystem os = Environment.OSVersion;

                if (elevateProcessIfVista)
                {
                    // && binds tighter than ||, so this reads as forced OR (NT and major version 6
                    // or higher); a 6.1 version elevates, while a 5.1 one only does when forced.
                    if (m_fForceProcessElevation || os.Platform >= PlatformID.Win32NT && os.Version.Major >= 6)
                    {
                        // Create a new process, but set the "Verb" to "RunAs" which will tell Vista to prompt the user and then execute the process elevated
                        Process p = new Process();
                        ProcessStartInfo psi = p.StartInfo;
                        // The runas verb only takes effect through the shell, which is why
                        // UseShellExecute is set to true.
                        psi.Verb = "runas";
                        psi.FileName = m_tAppFolder + "\\InstantHRElevated.exe";
                        // Quoting keeps a path with spaces as one argument; an empty path is
                        // passed as "", which the child parses as empty and therefore downloads
                        // instead.
                        psi.Arguments = (m_fVerbose ? "-v " : "") + "-x \"" + m_tNetworkSEPath + "\"";
                        psi.UseShellExecute = true;
                        psi.WindowStyle = ProcessWindowStyle.Minimized;

                        MainClass.WriteMessage(m_fVerbose, "SelfExtractingZIP spawning elevated process.");
                        p.Start();
                        p.WaitForExit();
                        try { p.Kill(); }
                        catch { }
                        MainClass.WriteMessage(m_fVerbose, "SelfExtractingZIP returned from spawning process.");

                        // The result is read only after the child has exited; no file (null) and
                        // non-empty text both become exceptions, and empty text means success.
                        String tResult = GetResults();

                        if (tResult == null)
                            throw new ApplicationException("An elevated spawned process could not complete. Please run the application as an administrator.");
                        if (tResult != "")
                            throw new ApplicationException(tResult);
                        return;
                    }
                }

                #region ApplyUpdateNotCatchingError
                // Clears read-only on the files directly in the application folder so that the
                // later deletes and overwrites there do not fail; subfolders are not touched.
                MyTurnOffReadOnlyAttributes();

                // Starting with an empty UpdatesTemp keeps leftovers from an earlier run from
                // being moved into the application, and lets the CopyTo below succeed without
                // overwrite.
                if (Directory.Exists(UpdatesFolder))
                    Directory.Delete(UpdatesFolder, true);
                Directory.CreateDirectory(UpdatesFolder);
                Directory.CreateDirectory(BackupCopyOfOriginalsFolder);

                if (m_tNetworkSEPath == "")
                    MyDownloadSE(UpdateEXEURL, PathSE);
                else
                {
                    FileInfo fi = new FileInfo(m_tNetworkSEPath);
                    fi.CopyTo(PathSE);
                }

                MainClass.WriteMessage(m_fVerbose, "SelfExtractingZIP executing sfx.");
                MyExecuteSE();
                MainClass.WriteMessage(m_fVerbose, "SelfExtractingZIP returned from executing sfx.");

                // The backup must come before the replacement so the catch below has originals to
                // restore.
                MyBackUpOriginalExecutables();
                MainClass.WriteMessage(m_fVerbose, "Backed up original files.");

                try
                {
                    MyMoveExecutablesFromUpdateOverOriginals();
                }
                catch
                {
                    MainClass.WriteMessage(m_fVerbose, "Error occured when moving extracted file from temp folder over original files.");

                    // Restores the originals and rethrows, and the outer catch then removes
                    // UpdatesTemp.
                    MyRestoreOrginalExecutables();

                    throw;
                }

                MainClass.WriteMessage(m_fVerbose, "SelfExtractingZIP deleting copy.");
                // The backup folder and the sfx are removed before the final move, because
                // MyMoveFolderTree carries everything still in UpdatesTemp into the application
                // folder.
                MyDeleteCopyOfOriginals();
                File.Delete(PathSE);
                MyMoveRemainingFiles();
                #endregion ApplyUpdateNotCatchingError
            }
            catch
            {
                // Cleanup failures are ignored so the rethrow below reports the original error
                // with its stack intact.
                try 
                {
                    if (Directory.Exists(UpdatesFolder))
                        Directory.Delete(UpdatesFolder, true); }
                catch {}

                throw;
            }
        }

        /// <summary>
        /// Streams the response to disk in 1024-byte chunks until Read returns 0, using the current
        /// user's default credentials.
        /// </summary>
        private void MyDownloadSE(String url, String path)
        {
            int bytesRead;
            byte[] buffer = new byte[1024];

            WebRequest request = HttpWebRequest.Create(url);
            request.Credentials = CredentialCache.DefaultCredentials;
            // The timeout is 1000 ms × 60 × 15 = 900000 ms, which is 15 minutes.
            request.Timeout = 1000 * 60 * 15;
            WebResponse response = request.GetResponse();

            Stream responseStream = response.GetResponseStream();

            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            bytesRead = responseStream.Read(buffer, 0, 1024);

            while (bytesRead > 0)
            {
                fs.Write(buffer, 0, bytesRead);
                bytesRead = responseStream.Read(buffer, 0, 1024);
            }

            responseStream.Close();
            fs.Close();
        }

        /// <summary>
        /// Runs the sfx with UpdatesTemp as its working directory and blocks until it exits; the
        /// later steps read what it left in that folder. A failure to start or wait is rethrown
        /// with the exe path added.
        /// </summary>
        private void MyExecuteSE()
        {
            try
            {
                Process p = new Process();

                p.StartInfo.WorkingDirectory = UpdatesFolder;
                p.StartInfo.FileName = PathSE;
                p.Start();
                p.WaitForExit();
                try { p.Kill(); }
                catch { }
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message + " (FileName=" + PathSE + ")", e);
            }
        }

        /// <summary>
        /// Only .exe and .dll files found in UpdatesTemp are backed up, and only when the
        /// application folder already has one of that name; other extracted files get no backup.
        /// </summary>
        private void MyBackUpOriginalExecutables()
        {
            DirectoryInfo di = new DirectoryInfo(UpdatesFolder);
            FileInfo[] files = di.GetFiles("*.exe");
            foreach (FileInfo fi in files)
                MyBackupOriginal(fi);
            files = di.GetFiles("*.dll");
            foreach (FileInfo fi in files)
                MyBackupOriginal(fi);
        }

        /// <summary>
        /// A failure on one file leaves the earlier ones already replaced, which is why ApplyUpdate
        /// restores the backups.
        /// </summary>
        private void MyMoveExecutablesFromUpdateOverOriginals()
        {
            DirectoryInfo di = new DirectoryInfo(UpdatesFolder);
            FileInfo[] files = di.GetFiles("*.exe");
            foreach (FileInfo fi in files)
                MyUpdateFile(fi);
            files = di.GetFiles("*.dll");
            foreach (FileInfo fi in files)
                MyUpdateFile(fi);
        }

        private void MyDeleteCopyOfOriginals()
        {
            Directory.Delete(BackupCopyOfOriginalsFolder, true);
        }

        /// <summary>
        /// Copies every backup back over the application folder with overwrite; a failure on one
        /// file is ignored so the others are still restored.
        /// </summary>
        private void MyRestoreOrginalExecutables()
        {
            {
                DirectoryInfo di = new DirectoryInfo(BackupCopyOfOriginalsFolder);
                FileInfo[] files = di.GetFiles();
                foreach (FileInfo fi in files)
                {
                    String tTargetPath = ApplicationFolder + "\\" + fi.Name;
                    try
                    {
                        fi.CopyTo(tTargetPath, true);
                    }
                    catch { }
                }
            }
        }

        private void MyTurnOffReadOnlyAttributes()
        {
            DirectoryInfo di = new DirectoryInfo(ApplicationFolder);
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo fi in files)
            {
                if ((fi.Attributes & FileAttributes.ReadOnly) != 0)
                    fi.Attributes ^= FileAttributes.ReadOnly;
            }
        }


        private void MyMoveRemainingFiles()
        {
            MyMoveFolderTree(UpdatesFolder, ApplicationFolder);
        }

        #region Moving Files From Updates Folder to ApplicationFolder

        /// <summary>
        /// Recursively moves files and then subfolders into the target, replacing files of the same
        /// name, and finally deletes each emptied source folder non-recursively, which throws if
        /// anything is left behind. Failures are wrapped with the path involved.
        /// </summary>
        private void MyMoveFolderTree(String sourceFolder, String targetFolder)
        {
            DirectoryInfo di = new DirectoryInfo(sourceFolder);
            if (!Directory.Exists(targetFolder))
                Directory.CreateDirectory(targetFolder);

            FileInfo[] files = di.GetFiles();
            foreach (FileInfo fi in files)
            {
                try
                {
                    FileInfo pathTarget = new FileInfo(targetFolder + "\\" + fi.Name);
                    if (pathTarget.Exists)
                        pathTarget.Delete();
                    fi.MoveTo(pathTarget.FullName);
                }
                catch (Exception e)
                {
                    throw new ApplicationException(e.Message + " (SourceFile=" + fi.FullName + ")", e);
                }
            }

            // Subfolders are moved after the files, so each recursive call empties its folder
            // before the delete below.
            DirectoryInfo[] folders = di.GetDirectories();
            foreach (DirectoryInfo folder in folders)
            {
                MyMoveFolderTree(sourceFolder + "\\" + folder.Name, targetFolder + "\\" + folder.Name);
            }

            try
            {
                di.Delete(false);
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message + " (Folder=" + di.FullName + ")", e);
            }
        }

        private void MyBackupOriginal(FileInfo file)
        {
            try
            {
                // The sfx is skipped here and in MyUpdateFile; ApplyUpdate deletes it separately.
                if (file.Name == UpdateSEFileName)
                    return;

                FileInfo pathTarget = new FileInfo(ApplicationFolder + "\\" + file.Name);
                // CopyTo without overwrite would fail on an existing backup of the same name, but
                // ApplyUpdate recreates the folder empty on each run.
                if (pathTarget.Exists)
                    pathTarget.CopyTo(BackupCopyOfOriginalsFolder + "\\" + file.Name);
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message + " (File=" + file.FullName + ")", e);
            }
        }

        private void MyUpdateFile(FileInfo file)
        {
            try
            {
                if (file.Name == UpdateSEFileName)
                    return;

                FileInfo pathTarget = new FileInfo(ApplicationFolder + "\\" + file.Name);
                // The application's copy is deleted first because MoveTo does not overwrite an
                // existing file.
                if (pathTarget.Exists)
                    pathTarget.Delete();
                file.MoveTo(pathTarget.FullName);
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message + " (File=" + file.FullName + ")", e);
            }
        }

        #endregion Moving Files From Updates Folder to ApplicationFolder

    }

}
