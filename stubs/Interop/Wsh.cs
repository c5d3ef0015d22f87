// Stand-in for the Windows Script Host object library (IWshRuntimeLibrary), shortcut part only.
// Save() really writes the .lnk file: a minimal Shell Link binary (header, LinkInfo with the target as
// local base path) that Windows' shell reads.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	public interface IWshShortcut
	{
		string FullName { get; }
		string TargetPath { get; set; }
		void Save();
	}

	public class WshShell
	{
		/// <summary>Returns the shortcut kept at pathLink; nothing is written until Save.</summary>
		public object CreateShortcut(string PathLink)
		{
			return new WshShortcut(PathLink);
		}
	}

	public class WshShellClass : WshShell
	{
	}

	public class WshShortcut : IWshShortcut
	{
		private readonly string m_tFullName;

		public WshShortcut(string fullName)
		{
			m_tFullName = fullName;
			TargetPath = "";
		}

		public string FullName { get { return m_tFullName; } }
		public string TargetPath { get; set; }

		public void Save()
		{
			byte[] target = Encoding.Default.GetBytes(TargetPath + "\0");
			const int linkInfoHeaderSize = 0x1C, volumeIdSize = 0x11;
			int localBasePathOffset = linkInfoHeaderSize + volumeIdSize;
			int suffixOffset = localBasePathOffset + target.Length;
			int linkInfoSize = suffixOffset + 1;

			using (BinaryWriter w = new BinaryWriter(File.Create(m_tFullName)))
			{
				// ShellLinkHeader
				w.Write(0x4C);
				w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
				w.Write(0x02);								// LinkFlags: HasLinkInfo
				w.Write(Directory.Exists(TargetPath) ? 0x10 : 0x80);	// FileAttributes: directory or normal
				w.Write(new byte[24]);						// creation, access and write times
				w.Write(0);									// FileSize
				w.Write(0);									// IconIndex
				w.Write(1);									// ShowCommand: SW_SHOWNORMAL
				w.Write(new byte[12]);						// HotKey and reserved fields
				// LinkInfo
				w.Write(linkInfoSize);
				w.Write(linkInfoHeaderSize);
				w.Write(1);									// VolumeIDAndLocalBasePath
				w.Write(linkInfoHeaderSize);				// VolumeIDOffset
				w.Write(localBasePathOffset);
				w.Write(0);									// CommonNetworkRelativeLinkOffset
				w.Write(suffixOffset);
				// VolumeID: fixed drive, no serial number, empty label
				w.Write(volumeIdSize);
				w.Write(3);
				w.Write(0);
				w.Write(0x10);
				w.Write((byte)0);
				w.Write(target);							// LocalBasePath
				w.Write((byte)0);							// CommonPathSuffix
				w.Write(0);									// TerminalBlock
			}
		}
	}
}
