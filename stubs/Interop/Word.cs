// Stand-in for Microsoft Word's automation library (namespace Word). Word can't run here: the stand-in
// keeps the documents it is given (their file, text, form fields and protection) and does the mail merge.
// A document is a plain text file whose merge fields stand as Word shows their codes, { MERGEFIELD Last_Name };
// a merge reads the data source (the .odc connection file's table, or a tab-separated .txt), fills one copy
// of the main document per row, page breaks between, and SaveAs writes a document's text to its file.
// Documents.Open, MailMerge.OpenDataSource and Document.SaveAs are found by reflection and keep those names.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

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

		/// <summary>Reads the file's text and its merge fields.</summary>
		public Document Open(object FileName)
		{
			string path = ((string)FileName).Replace("\\\\", "\\");
			if (!File.Exists(path)) {throw new COMException("The file could not be found. (" + path + ")");}
			Document doc = Show(new Document(m_oApp, Path.GetFileName(path), File.ReadAllText(path)));
			doc.FullName = path;
			foreach (Match field in MailMerge.FieldCode.Matches(doc.Text))
			{
				MailMergeField f = new MailMergeField();
				f.Code.Document = doc;
				f.Code.Start = field.Index;
				f.Code.Length = field.Length;
				f.Code.Text = field.Groups[1].Value.Trim();
				doc.MailMerge.Fields.Add(f);
			}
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

		/// <summary>Writes the document's text to the file.</summary>
		public void SaveAs(object FileName)
		{
			FullName = (string)FileName;
			Name = Path.GetFileName(FullName);
			File.WriteAllText(FullName, Text);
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
		/// <summary>A merge field as Word shows its code: { MERGEFIELD First_Name \@ "MMM d,yyyy" }.</summary>
		internal static readonly Regex FieldCode = new Regex(@"\{\s*(MERGEFIELD[^}]*)\}");

		internal MailMerge(Document doc) { m_oDoc = doc; }

		public void OpenDataSource(object Name)
		{
			DataSourceName = (string)Name;
			DataSource = File.ReadAllText(DataSourceName);
		}

		/// <summary>Merging to a new document fills a copy of the main document for each row of the data
		/// source, page breaks between, and opens it as the active document.</summary>
		public void Execute(ref object Pause)
		{
			if (DataSource == null) {throw new COMException("This document is not a mail merge main document with a data source.");}
			DataTable rows = ReadDataSource();
			StringBuilder merged = new StringBuilder();
			foreach (DataRow row in rows.Rows)
			{
				if (merged.Length > 0) {merged.Append('\f');}
				int field = 0;
				merged.Append(FieldCode.Replace(m_oDoc.Text, delegate(Match m) { return FieldValue(row, Fields[field++].Code.Text); }));
			}
			Application app = m_oDoc.Application;
			Result = app.Documents.Show(new Document(app, "Form Letters" + (app.Documents.Count + 1), merged.ToString()));
		}

		/// <summary>An .odc file names a connection and a table; any other source is tab-separated text with a header line.</summary>
		private DataTable ReadDataSource()
		{
			DataTable table = new DataTable();
			Match odc = Regex.Match(DataSource, "<odc:ConnectionString>Provider=[^;]*;(.*?)</odc:ConnectionString>[\\s\\S]*<odc:CommandText>(.*?)</odc:CommandText>");
			if (odc.Success)
			{
				string[] names = WebUtility.HtmlDecode(odc.Groups[2].Value).Split('.');
				using (SqlConnection connection = new SqlConnection(odc.Groups[1].Value))
				using (SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM [" + names[names.Length - 1].Trim('"') + "]", connection))
				{
					adapter.Fill(table);
				}
				return table;
			}
			string[] lines = DataSource.Replace("\r", "").Split('\n');
			foreach (string name in lines[0].Split('\t')) {table.Columns.Add(name);}
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length > 0) {table.Rows.Add(lines[i].Split('\t'));}
			}
			return table;
		}

		/// <summary>The column a field names (spaces written as _), in the date picture a \@ switch gives.</summary>
		private static string FieldValue(DataRow row, string code)
		{
			string[] words = code.Split(' ');
			string name = words.Length > 1 ? words[1].Replace("_", " ") : "";
			if (!row.Table.Columns.Contains(name)) {return "";}
			object value = row[name];
			Match picture = Regex.Match(code, "\\\\@ \"([^\"]*)\"");
			if (picture.Success && value is DateTime) {return ((DateTime)value).ToString(picture.Groups[1].Value);}
			return Convert.ToString(value);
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
