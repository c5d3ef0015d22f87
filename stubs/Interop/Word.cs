// Stand-in for Microsoft Word's automation library (namespace Word). Word can't run here: the stand-in
// keeps the documents it is given (their file, text, form fields and protection), the mail merge's data
// source and the documents a merge makes, so the caller's steps run through. Documents.Open,
// MailMerge.OpenDataSource and Document.SaveAs are found by reflection and keep those names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Word
{
	public enum WdProtectionType { wdNoProtection = -1, wdAllowOnlyFormFields = 2 }
	public enum WdFieldType { wdFieldFormTextInput = 70 }
	public enum WdFindWrap { wdFindContinue = 1 }
	public enum WdMailMergeDestination { wdSendToNewDocument = 0 }
	public enum WdUnits { wdStory = 6 }

	public class Application
	{
		public bool Visible { get; set; }
		/// <summary>Word 2003: a merge reads an .odc connection file.</summary>
		public string Version { get { return "11.0"; } }
		public readonly Documents Documents;
		public readonly Windows Windows = new Windows();
		public readonly Selection Selection;
		public Document ActiveDocument;

		public Application()
		{
			Documents = new Documents(this);
			Selection = new Selection(this);
		}

		public Window ActiveWindow { get { return ActiveDocument.ActiveWindow; } }
	}

	public class ApplicationClass : Application
	{
	}

	public class Documents : List<Document>
	{
		private readonly Application m_oApp;
		internal Documents(Application app) { m_oApp = app; }

		public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			return Show(new Document(m_oApp, "Document" + (Count + 1), ""));
		}

		/// <summary>Keeps the file; a .doc's contents are not read, so it starts with no text.</summary>
		public Document Open(object FileName)
		{
			string path = (string)FileName;
			if (!File.Exists(path)) {throw new COMException("The file could not be found. (" + path + ")");}
			Document doc = Show(new Document(m_oApp, Path.GetFileName(path), ""));
			doc.FullName = path;
			return doc;
		}

		internal Document Show(Document doc)
		{
			Add(doc);
			m_oApp.Windows.Add(doc.ActiveWindow);
			m_oApp.ActiveDocument = doc;
			return doc;
		}
	}

	public class Document
	{
		public readonly Application Application;
		public string Name;
		public string FullName;
		public string Text;
		public bool Saved;
		public WdProtectionType ProtectionType = WdProtectionType.wdNoProtection;
		public readonly FormFields FormFields;
		public readonly MailMerge MailMerge;
		public readonly Window ActiveWindow;

		internal Document(Application app, string name, string text)
		{
			Application = app;
			Name = name;
			Text = text;
			FormFields = new FormFields(this);
			MailMerge = new MailMerge(this);
			ActiveWindow = new Window(this);
		}

		public void Select()
		{
			Application.ActiveDocument = this;
			Application.Selection.Start = 0;
			Application.Selection.Length = Text.Length;
		}

		public void Protect(WdProtectionType Type, ref object NoReset, ref object Password) { ProtectionType = Type; }
		public void Unprotect(ref object Password) { ProtectionType = WdProtectionType.wdNoProtection; }

		/// <summary>Keeps the name it was saved under; there is no Word file format to write.</summary>
		public void SaveAs(object FileName)
		{
			FullName = (string)FileName;
			Name = Path.GetFileName(FullName);
			Saved = true;
		}

		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			Application.Documents.Remove(this);
			Application.Windows.Remove(ActiveWindow);
			if (Application.ActiveDocument == this)
			{
				Application.ActiveDocument = Application.Documents.Count > 0 ? Application.Documents[Application.Documents.Count - 1] : null;
			}
		}
	}

	public class Window
	{
		public readonly Document Document;
		internal Window(Document doc) { Document = doc; }
		public string Caption { get { return Document.Name; } }
		public void Activate() { Document.Application.ActiveDocument = Document; }
	}

	public class Windows : List<Window>
	{
		public Window Item(ref object Index)
		{
			string caption = Index.ToString();
			Window w = Find(x => x.Caption == caption);
			if (w == null) {throw new COMException("The requested member of the collection does not exist.");}
			return w;
		}
	}

	public class FormField
	{
		public WdFieldType Type = WdFieldType.wdFieldFormTextInput;
		public string Name = "";
		public string Result = "";
		internal Document Document;
		public void Select() { Document.Application.ActiveDocument = Document; }
	}

	public class FormFields : List<FormField>
	{
		private readonly Document m_oDoc;
		internal FormFields(Document doc) { m_oDoc = doc; }

		/// <summary>The field takes the place of the range's text.</summary>
		public FormField Add(Range Range, WdFieldType Type)
		{
			Range.Document.Text = Range.Document.Text.Remove(Range.Start, Range.Length);
			FormField f = new FormField();
			f.Type = Type;
			f.Document = Range.Document;
			Range.Document.FormFields.Add(f);
			return f;
		}
	}

	public class Range
	{
		public Document Document;
		public int Start;
		public int Length;
		public string Text = "";
	}

	public class MailMergeField
	{
		public readonly Range Code = new Range();
	}

	public class MailMerge
	{
		private readonly Document m_oDoc;
		public readonly List<MailMergeField> Fields = new List<MailMergeField>();
		public WdMailMergeDestination Destination;
		/// <summary>The data source's file and what it held when it was opened.</summary>
		public string DataSourceName;
		public string DataSource;
		public Document Result;

		internal MailMerge(Document doc) { m_oDoc = doc; }

		public void OpenDataSource(object Name)
		{
			DataSourceName = (string)Name;
			DataSource = File.ReadAllText(DataSourceName);
		}

		/// <summary>Merging to a new document opens it with the main document's text and makes it active.</summary>
		public void Execute(ref object Pause)
		{
			if (DataSource == null) {throw new COMException("This document is not a mail merge main document with a data source.");}
			Application app = m_oDoc.Application;
			Result = app.Documents.Show(new Document(app, "Form Letters" + (app.Documents.Count + 1), m_oDoc.Text));
		}
	}

	public class Selection
	{
		private readonly Application m_oApp;
		public int Start;
		public int Length;
		public readonly Find Find;

		internal Selection(Application app) { m_oApp = app; Find = new Find(this); }

		internal Document Document { get { return m_oApp.ActiveDocument; } }
		public FormFields FormFields { get { return Document.FormFields; } }
		public Range Range
		{
			get
			{
				Range r = new Range();
				r.Document = Document;
				r.Start = Start;
				r.Length = Length;
				r.Text = Document.Text.Substring(Start, Length);
				return r;
			}
		}

		public void HomeKey(ref object Unit, ref object Extend) { Start = 0; Length = 0; }

		public void TypeText(string Text)
		{
			Document.Text = Document.Text.Remove(Start, Length).Insert(Start, Text);
			Start += Text.Length;
			Length = 0;
		}
	}

	public class Find
	{
		private readonly Selection m_oSel;
		public bool Forward, Format, MatchCase, MatchWholeWord, MatchWildcards, MatchSoundsLike, MatchAllWordForms;
		public WdFindWrap Wrap;

		internal Find(Selection sel) { m_oSel = sel; }

		public void ClearFormatting() {}

		/// <summary>Selects the next occurrence after the selection, wrapping to the start.</summary>
		public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
			ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
			ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
			ref object MatchAlefHamza, ref object MatchControl)
		{
			string text = m_oSel.Document.Text, find = (string)FindText;
			StringComparison cmp = this.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			int i = text.IndexOf(find, Math.Min(m_oSel.Start + m_oSel.Length, text.Length), cmp);
			if (i < 0 && this.Wrap == WdFindWrap.wdFindContinue) {i = text.IndexOf(find, cmp);}
			if (i < 0) {return false;}
			m_oSel.Start = i;
			m_oSel.Length = find.Length;
			return true;
		}
	}
}
