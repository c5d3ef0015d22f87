// Stand-in for Microsoft Outlook's automation library (Microsoft.Office.Interop.Outlook). Outlook can't
// run here: the stand-in keeps the draft mail items it creates, with their subject and a copy of each
// attached file, so the caller's steps run through.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlDefaultFolders { olFolderInbox = 6 }
	public enum OlFolderDisplayMode { olFolderDisplayNormal = 0 }
	public enum OlItemType { olMailItem = 0 }
	public enum OlAttachmentType { olByValue = 1 }

	public class Application
	{
		public readonly List<MailItem> Items = new List<MailItem>();
		private readonly _NameSpace m_oMapi = new _NameSpace();
		private readonly Explorers m_oExplorers = new Explorers();

		public _NameSpace GetNamespace(string Type) { return m_oMapi; }
		public Explorers Explorers { get { return m_oExplorers; } }

		public object CreateItem(OlItemType ItemType)
		{
			MailItem item = new MailItem();
			Items.Add(item);
			return item;
		}

		public void Quit() { Items.Clear(); }
	}

	public class ApplicationClass : Application
	{
	}

	public class _NameSpace
	{
		public readonly List<MAPIFolder> Folders = new List<MAPIFolder>();

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			MAPIFolder folder = Folders.Find(f => f.Type == FolderType);
			if (folder == null) {folder = new MAPIFolder(FolderType); Folders.Add(folder);}
			return folder;
		}
	}

	public class MAPIFolder
	{
		public readonly OlDefaultFolders Type;
		public MAPIFolder(OlDefaultFolders type) { Type = type; }
	}

	public class Explorers
	{
		public Explorer Add(object Folder, OlFolderDisplayMode DisplayMode)
		{
			return new Explorer((MAPIFolder)Folder);
		}
	}

	public class Explorer
	{
		public readonly MAPIFolder CurrentFolder;
		public bool Active;
		public Explorer(MAPIFolder folder) { CurrentFolder = folder; }
		public void Activate() { Active = true; }
	}

	public class MailItem
	{
		public string Subject = "";
		public readonly Attachments Attachments = new Attachments();
		public bool Displayed;

		public void Display(object Modal) { Displayed = true; }
	}

	public class Attachments : List<Attachment>
	{
		/// <summary>By value: the file's bytes are copied now, so the file may be deleted afterwards.</summary>
		public Attachment Add(object Source, object Type, object Position, object DisplayName)
		{
			string path = (string)Source;
			Attachment a = new Attachment();
			a.FileName = Path.GetFileName(path);
			a.DisplayName = DisplayName as string ?? a.FileName;
			a.Content = File.ReadAllBytes(path);
			Add(a);
			return a;
		}
	}

	public class Attachment
	{
		public string FileName;
		public string DisplayName;
		public byte[] Content;
	}
}
