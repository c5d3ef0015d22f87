/*
 * Drives Word through COM to start a mail merge against a SQL Server table. A running Word
 * instance is found or a new one started, a new or user-chosen document is opened, a temporary
 * data-source file is written and attached to it, and the Word window is brought to the front. For
 * Word 2000 and older the data source is a tab-delimited text file built from a query; for later
 * versions it is an Office data connection file pointing at the table. Temporary files are deleted
 * from the temp folder once the data source is opened. Separately, the MailMerge table can be
 * emptied and refilled from a DataTable.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace QuaroTo
{
	/// <summary>
	/// All members are static; the two Create methods are the entry points, and both hand the
	/// data-source step to CreateBlankDataSourceAndMerge.
	/// </summary>
	public class MailMerge
	{
		/// <summary>
		/// Starts the Word.Application, opens a document and performs a Mail Merge.
		/// </summary>
		public static void CreateMailMergeDocument(IntPtr Handle, String ConnectionString)
		{
			Word.Application oWord;

			// Attaching to a running Word is tried first, and any failure there falls through to
			// starting a new instance; only a COMException from that start becomes the friendly
			// message.
			try
			{
				oWord = (Word.Application) System.Runtime.InteropServices.Marshal.GetActiveObject("Word.Application");
			}
			catch
			{
				try
				{
					oWord = new Word.Application();
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new WelleFen.FriendlyException("Mail Merge requires that you install Microsoft Word version 2000 or better.");
				}
			}
			oWord.Visible = true;

			// Missing.Value fills the optional COM arguments of Documents.Add, so the new document
			// is built from Word's defaults.
			object m = System.Reflection.Missing.Value;
			Word.Document oDoc = oWord.Documents.Add(ref m, ref m, ref m, ref m);
			oDoc.Select();
			Word.MailMerge m_MailMerge = oDoc.MailMerge;

			// Word.Version is a string such as "9.0" or "11.0", and its major number chooses the
			// data-source format.
			CreateBlankDataSourceAndMerge(oDoc, ConnectionString, ParseMajorVersion(oWord.Version));

			// send the window to the front
            string caption = oWord.ActiveWindow.Caption + " - Microsoft Word";
            // The window is located by a caption built from the active window's caption plus the "
            // - Microsoft Word" suffix, together with the caller's Handle.
            WelleFen.WindowUtilities.BringWindowToFront(Handle, caption);
		}

		/// <summary>
		/// Takes the text before the first dot, so "11.0.5604" gives 11; a non-numeric first part
		/// makes int.Parse throw a FormatException.
		/// </summary>
		public static int ParseMajorVersion(string version)
		{
			return int.Parse(version.Split('.')[0]);
		}

		/// <summary>
		/// Starts the Word.Application, opens a document and performs a Mail Merge.
		/// </summary>
		public static void CreateMailMergeDocumentFromExisting(IntPtr Handle, String ConnectionString, string folder)
		{
			Word.Application oWord;

			// Unlike CreateMailMergeDocument, this always starts a new Word instance and opens a
			// document the user picks; the folder is created first so the dialog can start in it.
			OpenFileDialog s = new OpenFileDialog();
            WelleFen.WindowUtilities.CreateFolderIfItDoesNotExist(folder, false);
			s.InitialDirectory = folder;
			s.Filter = "MS Word Documents (*.doc)|*.doc| MS Word Templates (*.dot)|*.dot";
			s.FileName = "";
			s.CheckFileExists = true;
			s.CheckPathExists = true;
			string fileName = "";
			DialogResult r = s.ShowDialog();
			// On Cancel nothing happens. The extension check ignores case and accepts .doc or
			// .dot; if it fails, the user is informed and the method returns before Word is
			// started.
			if(r == DialogResult.OK)
			{
				string z = s.FileName;
				if( (! z.ToLower().EndsWith(".doc")) && (! z.ToLower().EndsWith(".dot")))
				{
					PrisaTia.StandardMsgs.Inform("The file must have a *.doc or *.DOC extension. Templates created only in Word can be used.", "Invalid File Format");
					return;
				}
				if(! System.IO.File.Exists(z))
				{
					PrisaTia.StandardMsgs.Inform("The file " + z + " could not be opened.", "File Not Found");
					return;
				}
				fileName = z;
				fileName = z.Replace("\\", "\\\\");

				try
				{
					oWord = new Word.Application();
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new WelleFen.FriendlyException("Mail Merge requires that you install Microsoft Word version 2000 or better.");
				}
				oWord.Visible = true;

				object m = System.Reflection.Missing.Value;
				Word.Document oDoc;
				// Any failure while opening, not only a COMException, is reported as a friendly
				// message naming the chosen path z.
				try
				{
					oDoc = MailMerge.OpenDocument(oWord.Documents, fileName);
				}
				catch
				{
					throw new WelleFen.FriendlyException("Word could not open " + z + ".");
				}
				oDoc.Select();
				Word.Selection m_Selection = oWord.Selection; //needed to keep Word from crashing
				Word.MailMerge m_MailMerge = oDoc.MailMerge;

				CreateBlankDataSourceAndMerge(oDoc, ConnectionString, ParseMajorVersion(oWord.Version));

				// send the window to the front
                string caption = oDoc.ActiveWindow.Caption + " - Microsoft Word";
                WelleFen.WindowUtilities.BringWindowToFront(Handle, caption);
			}
		}

		/// <summary>
		/// Opens a blank datasource and performs the Word Mail Merge.
		/// </summary>
		private static void CreateBlankDataSourceAndMerge(Word.Document wrdDoc, string connectionString, int wordVersion)
		{
			object m = System.Reflection.Missing.Value;

			string folder = null;

			// Every failure inside, whether from SQL, file I/O or COM, is replaced by one
			// ApplicationException with a fixed message; the finally block still clears the temp
			// files whenever a path was generated.
			try
			{				
				// open a blank datasource
				string datasource;
				if (wordVersion <= 9) // this is a workaround due to Word 2000's requirement that hte first record contain actual data
				{

					datasource = GetConnectionFilePath("txt", out folder);

					// The MailMergeEmpty query supplies the column layout. Its result is converted
					// to a DataTable and written twice with a tab delimiter, separated by
					// WriteLine(NewLine), which emits two line breaks.
					using (SqlConnection cn = WelleFen.Data.OpenConnection(connectionString))
					{
						SqlCommand c = new SqlCommand("SELECT * FROM MailMergeEmpty", cn);

						DataTable data;
						using (IDataReader rd = c.ExecuteReader())
						{
							data = WelleFen.Data.ConvertDataReaderToDataTable(rd);
						}

                        StringWriter writer = new StringWriter();
						WelleFen.Data.SaveDataTableToCSV(data, writer, "\t");
						writer.WriteLine(writer.NewLine);
						WelleFen.Data.SaveDataTableToCSV(data, writer, "\t");
                        writer.Close();

                        // The buffered text is written to the generated .txt path in a single
                        // write.
                        StreamWriter w = new StreamWriter(datasource);
                        w.Write(writer.ToString());
                        w.Close();
					}
				}
				else
				{
					// For newer Word an .odc file describing the MailMergeEmpty table is written
					// instead; CreateConnectionFile builds it.
					datasource = GetConnectionFilePath("odc", out folder);
					MailMerge.CreateConnectionFile(datasource, connectionString, "MailMergeEmpty");
				}

				// A protected document is unprotected without a password (Missing) before the data
				// source is attached.
				if(wrdDoc.ProtectionType != Word.WdProtectionType.wdNoProtection)
				{
					wrdDoc.Unprotect(ref m);
				}

				Word.MailMerge wrdMail = wrdDoc.MailMerge;
				OpenDataSource(wrdMail, datasource);
			}
			catch
			{
				throw new System.ApplicationException("Mail merge did not succeed. Mail merge requires Microsoft Word version 2000 or better.");
			}
			finally
			{
				// folder is set by GetConnectionFilePath before any file is written, so it is null
				// only if that call never ran.
				if (folder != null)
				{
					MailMerge.ClearConnectionFiles(folder);
				}
			}
		}

		/// <summary>
		/// Calls MailMerge.OpenDataSource through reflection. It builds one argument per declared
		/// parameter: the path for the parameter named Name and Missing.Value for every other one,
		/// so the call fits however many optional parameters the referenced Word type declares. If
		/// no parameter is named Name, the path is not passed at all.
		/// </summary>
		public static void OpenDataSource(Word.MailMerge oMailMerge, string tName)
		{
			System.Reflection.MethodInfo m = typeof(Word.MailMerge).GetMethod("OpenDataSource");
			ArrayList ltObJParams = new System.Collections.ArrayList();
			System.Reflection.ParameterInfo[] methodParams = m.GetParameters();
			foreach (ParameterInfo li in methodParams)
			{
				if (li.Name == "Name")// really the file name
				{
					ltObJParams.Add(tName);					
				}
				else
				{ 
					ltObJParams.Add(System.Reflection.Missing.Value);
				}
			}
			m.Invoke(oMailMerge, ltObJParams.ToArray());
		}

		/// <summary>
		/// Applies the same reflection pattern to Documents.Open, passing the path only as
		/// FileName, and casts the result to Word.Document.
		/// </summary>
		public static Word.Document OpenDocument(Word.Documents documents, string name)
		{
			System.Reflection.MethodInfo m = typeof(Word.Documents).GetMethod("Open");
			ArrayList ltObJParams = new System.Collections.ArrayList();
			System.Reflection.ParameterInfo[] methodParams = m.GetParameters();
			foreach (ParameterInfo li in methodParams)
			{
				if (li.Name == "FileName")// really the file name
				{
					ltObJParams.Add(name);					
				}
				else
				{ 
					ltObJParams.Add(System.Reflection.Missing.Value);
				}
			}
			return((Word.Document)m.Invoke(documents, ltObJParams.ToArray()));
		}

		/// <summary>
		/// Returns a path of the form &lt;temp folder&gt;\ds&lt;n&gt;.&lt;suffix&gt;, with n a
		/// non-negative int from Random.Next (for example ds12345.odc), and reports the folder
		/// through the out parameter so it can be cleaned up later.
		/// </summary>
		public static string GetConnectionFilePath(string suffix, out string folder)
		{
			folder = WelleFen.WindowUtilities.GetUserAppDataTempPath();

			// generate a random filename
			Random g = new Random();
			int n = g.Next();
			return folder + "\\ds" + n.ToString() + "." + suffix;
		}

		/// <summary>
		/// Deletes every .odc, .txt and .csv file directly in the folder, not only the one just
		/// created; a file that cannot be deleted, for example one still held open, is skipped
		/// silently.
		/// </summary>
		public static void ClearConnectionFiles(string folder)
		{
			string[] files = Directory.GetFiles(folder, "*.odc");
			foreach (String file in files)
			{				
				try
				{
					System.IO.File.Delete(file);
				}
				catch {}
			}
			files = Directory.GetFiles(folder, "*.txt");
			foreach (String file in files)
			{				
				try
				{
					System.IO.File.Delete(file);
				}
				catch {}
			}
			files = Directory.GetFiles(folder, "*.csv");
			foreach (String file in files)
			{				
				try
				{
					System.IO.File.Delete(file);
				}
				catch {}
			}
		}

		/// <summary>
		/// Writes an Office Data Connection file: an HTML page whose meta tags and embedded odc XML
		/// name the catalog, the dbo schema and the table, plus a small page script that displays
		/// the name.
		/// </summary>
		public static void CreateConnectionFile(string pathOfFile, string connectionString, string tableName)
		{
			FileStream fs = new FileStream(pathOfFile, FileMode.Create);
			StreamWriter w = new StreamWriter(fs);

			// The text after "Initial Catalog=" (16 characters) up to the next ';' is taken as the
			// database name. With "Data Source=x;Initial Catalog=Db" this gives "Db". If the key
			// is missing the name is left empty.
			int i = connectionString.IndexOf("Initial Catalog=");
			string dbName = "";
			if (i >= 0)
			{
				i += 16;
				int end = connectionString.IndexOf(';', i);
				if (end < 0) end = connectionString.Length;
				dbName = connectionString.Substring(i, end-i);
			}

			// The SQL connection string is embedded after "Provider=SQLOLEDB.1;", and the command
			// text is the quoted three-part name, e.g. "Db"."dbo"."MailMergeEmpty" with &quot;
			// standing for each quote.
			string contents = "<html>\r\n" + 
				"<head>\r\n" + 
				"<meta http-equiv=Content-Type content=\"text/x-ms-odc; charset=utf-8\">\r\n" + 
				"<meta name=ProgId content=ODC.Table>\r\n" + 
				"<meta name=SourceType content=OLEDB>\r\n" + 
				"<meta name=Catalog content=" + dbName + ">\r\n" + 
				"<meta name=Schema content=dbo>\r\n" + 
				"<meta name=Table content=" + tableName + ">\r\n" + 
				"<xml id=docprops></xml><xml id=msodc><odc:OfficeDataConnection\r\n" + 
				"xmlns:odc=\"urn:schemas-microsoft-com:office:odc\"\r\n" + 
				"xmlns=\"http://www.w3.org/TR/REC-html40\">\r\n" + 
				"<odc:Connection odc:Type=\"OLEDB\">\r\n" + 
				"<odc:ConnectionString>Provider=SQLOLEDB.1;" + connectionString + "</odc:ConnectionString>\r\n" + 
				"<odc:CommandType>Table</odc:CommandType>\r\n" + 
				"<odc:CommandText>&quot;" + dbName + "&quot;.&quot;dbo&quot;.&quot;" + tableName + "&quot;</odc:CommandText>\r\n" + 
				"</odc:Connection>\r\n" + 
				"</odc:OfficeDataConnection>\r\n" + 
				"</xml>\r\n" + 
				"<style>\r\n" + 
				"<!--\r\n" + 
				".ODCDataSource\r\n" + 
				"{\r\n" + 
				"behavior: url(dataconn.htc);\r\n" + 
				"}\r\n" + 
				"-->\r\n" + 
				"</style>\r\n" + 
				"\r\n" + 
				"</head>\r\n" + 
				"\r\n" + 
				"<body onload='init()' scroll=no leftmargin=0 topmargin=0 rightmargin=0 style='border: 0px'>\r\n" + 
				"<table style='border: solid 1px threedface; height: 100%; width: 100%' cellpadding=0 cellspacing=0 width='100%'> \r\n" +
				"<tr> \r\n" + 
				"<td id=tdName style='font-family:arial; font-size:medium; padding: 3px; background-color: threedface'> \r\n" + 
				"&nbsp; \r\n" + 
				"</td> \r\n" + 
				"<td id=tdTableDropdown style='padding: 3px; background-color: threedface; vertical-align: top; padding-bottom: 3px'>\r\n" + 
				"\r\n" + 
				"&nbsp; \r\n" + 
				"</td> \r\n" + 
				"</tr> \r\n" + 
				"<tr> \r\n" + 
				"<td id=tdDesc colspan='2' style='border-bottom: 1px threedshadow solid; font-family: Arial; font-size: 1pt; padding: 2px; background-color: threedface'>\r\n" + 
				"\r\n" + 
				"&nbsp; \r\n" + 
				"</td> \r\n" + 
				"</tr> \r\n" + 
				"<tr> \r\n" + 
				"<td colspan='2' style='height: 100%; padding-bottom: 4px; border-top: 1px threedhighlight solid;'> \r\n" + 
				"<div id='pt' style='height: 100%' class='ODCDataSource'></div> \r\n" + 
				"</td> \r\n" + 
				"</tr> \r\n" + 
				"</table> \r\n" + 
				"\r\n" + 
				"\r\n" + 
				"<script language='javascript'> \r\n" + 
				"\r\n" + 
				"function init() { \r\n" + 
				"var sName, sDescription; \r\n" + 
				"var i, j; \r\n" + 
				"\r\n" + 
				"try { \r\n" + 
				"sName = unescape(location.href) \r\n" + 
				"\r\n" + 
				"i = sName.lastIndexOf(\".\") \r\n" + 
				"if (i>=0) { sName = sName.substring(1, i); } \r\n" + 
				"\r\n" + 
				"i = sName.lastIndexOf(\"/\") \r\n" + 
				"if (i>=0) { sName = sName.substring(i+1, sName.length); } \r\n" + 
				"\r\n" + 
				"document.title = sName; \r\n" + 
				"document.getElementById(\"tdName\").innerText = sName; \r\n" + 
				"\r\n" + 
				"sDescription = document.getElementById(\"docprops\").innerHTML; \r\n" + 
				"\r\n" + 
				"i = sDescription.indexOf(\"escription>\") \r\n" + 
				"if (i>=0) { j = sDescription.indexOf(\"escription>\", i + 11); } \r\n" + 
				"\r\n" + 
				"if (i>=0 && j >= 0) { \r\n" + 
				"j = sDescription.lastIndexOf(\"</\", j); \r\n" + 
				"\r\n" + 
				"if (j>=0) { \r\n" + 
				"\tsDescription = sDescription.substring(i+11, j); \r\n" + 
				"\tif (sDescription != \") { \r\n" + 
				"\t\tdocument.getElementById(\"tdDesc\").style.fontSize=\"x-small\"; \r\n" + 
				"\tdocument.getElementById(\"tdDesc\").innerHTML = sDescription; \r\n" + 
				"\t} \r\n" + 
				"\t} \r\n" + 
				"} \r\n" + 
				"} \r\n" + 
				"catch(e) { \r\n" + 
				"\r\n" + 
				"} \r\n" + 
				"} \r\n" + 
				"</script> \r\n" + 
				"\r\n" + 
				"</body> \r\n" + 
				"\r\n" + 
				"</html>";
			// A StreamWriter on a stream defaults to UTF-8, which matches the charset declared in
			// the meta tag.
			w.Write(contents);
			w.Close();
			fs.Close();
		}

		/// <summary>
		/// Deletes every row of the MailMerge table on the given open connection; FillV11 calls it
		/// first so the table afterwards holds only the new rows.
		/// </summary>
		public static void Clear(SqlConnection openConnection)
		{
			SqlCommand cm = openConnection.CreateCommand();
			cm.CommandType = CommandType.Text;
			cm.CommandText = "DELETE FROM MailMerge";
			cm.ExecuteNonQuery();
		}

		/// <summary>
		/// Copies the rows of table into MailMerge, using the columns returned by spMailMergeEmpty
		/// as the list of columns to fill; source columns not in that list are ignored.
		/// </summary>
		public static void FillV11(SqlConnection openConnection, DataTable table)
		{
			SqlConnection cn = openConnection;
			Clear(cn);
			DataTable emptyTable;

			using (IDataReader r = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spMailMergeEmpty"))
			{
				// note that this procedure returns no rows
				emptyTable = WelleFen.Data.ConvertDataReaderToDataTable(r);
			}
			DataColumnCollection colls = table.Columns;

			SqlDbType sqlType = new SqlDbType();
			StringBuilder columns = new StringBuilder();
			StringBuilder parameters = new StringBuilder();
			SqlCommand cm = cn.CreateCommand();
			cm.CommandType = CommandType.Text;
			SqlParameterCollection ps = cm.Parameters;
			int parameterOrdinal = 0;

			Type t;
			// The column list and the parameter list are built in the same column order, so @a0
			// pairs with the first matching column. For example, source columns A, B, C with only
			// A and C known give INSERT MailMerge([A],[C]) VALUES (@a0,@a1).
			foreach (DataColumn col in colls)
			{				
				if (emptyTable.Columns.Contains(col.ColumnName))
				{
					if (columns.Length > 0) columns.Append(",");
					columns.Append("[");
					columns.Append(col.ToString());
					columns.Append("]");
					if (parameters.Length > 0) parameters.Append(",");
					parameters.Append("@a" + parameterOrdinal.ToString());

					// Maps String to NVarChar, Boolean to Bit, DateTime to DateTime and Decimal to
					// Decimal; every other type, integers included, becomes Real.
					t = col.DataType;
					if(t == typeof(System.String))
					{
						sqlType = SqlDbType.NVarChar;
					}
					else if(t == typeof(System.Boolean))
					{
						sqlType = SqlDbType.Bit;
					}
					else if(t == typeof(System.DateTime))
					{
						sqlType = SqlDbType.DateTime;
					}
					else if(t == typeof(System.Decimal))
					{
						sqlType = SqlDbType.Decimal;
					}
					else	
					{
						sqlType = SqlDbType.Real;
					}
					ps.Add("@a" + parameterOrdinal.ToString(), sqlType);
					parameterOrdinal++;					
				}
			}

			cm.CommandText = "INSERT MailMerge(" + columns.ToString() + ") VALUES (" + parameters.ToString() + ")";
			
			// For each row the same filter walks the columns again, so parameter positions line up
			// with those set up above; one INSERT runs per row on the reused command.
			foreach (DataRow row in table.Rows)
			{
				parameterOrdinal = 0;
				foreach (DataColumn col in colls)
				{
					if (emptyTable.Columns.Contains(col.ColumnName))
					{
						ps[parameterOrdinal].Value = row[col.Ordinal];
						parameterOrdinal++;
					}
				}
				cm.ExecuteNonQuery();
			}
		}
	}
}
