/*
 * Checks the HR folder code against the real file system. Each test points the company root at a
 * fresh temporary directory named with a GUID, runs a CompanyFolder method, inspects what appeared
 * on disk, and removes the directory. The first test changes the root stored in the database and
 * writes the previous value back in finally. The second sets RootPath only on the object it
 * loaded, and puts a shell script named xdg-open first on PATH in place of the desktop opener.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Opening a person's HR folder first makes the folder and a shortcut to it in the HR root.
    public class InteropShortcut
    {
        [Fact]
        public void PersonFolderGetsAShortcutFileToIt()
        {
            // The root ends with a forward slash because the expected paths below are built by
            // plain concatenation, such as root + "Store/42/".
            string root = Path.Combine(Path.GetTempPath(), "ihr-lnk-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(root);
            using (SqlConnection cn = Data.OpenConnection(TestDatabase.ConnectionString))
            {
                string oldPath = CompanyFolder.Select(cn).RootPath;
                using (SqlTransaction t = cn.BeginTransaction()) { CompanyFolder.Update(t, root); t.Commit(); }
                try
                {
                    CompanyFolder folder = CompanyFolder.Select(cn);
                    // A single list item with key 42: its text should become the shortcut's file
                    // name, and its key the folder under Store.
                    folder.Recreate(new IListItem[] { new ListItem("Miller Anna", 42) });
                }
                finally
                {
                    using (SqlTransaction t = cn.BeginTransaction()) { CompanyFolder.Update(t, oldPath); t.Commit(); }
                }
            }

            string[] links = Directory.GetFiles(root, "*.lnk");
            Assert.Single(links);
            Assert.Equal("Miller Anna.lnk", Path.GetFileName(links[0]));
            byte[] link = File.ReadAllBytes(links[0]);
            // The first four bytes, read as a little-endian Int32, must be 0x4C, the header size
            // that the Windows shell link format begins with.
            Assert.Equal(0x4C, BitConverter.ToInt32(link, 0));
            // The target is found by decoding the whole file as text and searching it for the
            // person's folder path.
            Assert.Contains(root + "Store/42/", Encoding.Default.GetString(link));
            Directory.Delete(root, true);
        }

        // Employees > Open HR Folder...: the person's folder, with this system's separators, goes to the desktop's opener.
        [Fact]
        public void PersonFolderIsHandedToTheDesktopOpener()
        {
            string root = Path.Combine(Path.GetTempPath(), "ihr-open-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(root);
            // The script writes its first argument to a .tmp file and then renames it to .arg. The
            // .arg file therefore appears only when it is complete, and the polling loop never
            // reads half of it.
            File.WriteAllText(root + "xdg-open", "#!/bin/sh\nprintf %s \"$1\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.arg\"\n");
            // chmod must finish before the opener is looked up, hence WaitForExit.
            Process.Start("chmod", "+x " + root + "xdg-open").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The temporary directory goes first on PATH, with the Unix separator, so the script
            // is found before any installed xdg-open.
            Environment.SetEnvironmentVariable("PATH", root + ":" + path);
            try
            {
                using (SqlConnection cn = Data.OpenConnection(TestDatabase.ConnectionString))
                {
                    CompanyFolder folder = CompanyFolder.Select(cn);
                    // The root is changed only on the loaded object; nothing is written back to
                    // the database.
                    folder.RootPath = root;
                    folder.OpenFolderPerson(42, "", false);
                }
                // Polls up to 50 times at 100 ms, about five seconds, because the opener runs as a
                // separate process.
                for (int i = 0; i < 50 && !File.Exists(root + "xdg-open.arg"); i++)
                    Thread.Sleep(100);
                Assert.Equal(root + "Store/42/", File.ReadAllText(root + "xdg-open.arg"));
            }
            finally
            {
                // PATH is restored even when the assert fails, so later tests start any process
                // with the usual search path.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(root, true);
            }
        }
    }
}
