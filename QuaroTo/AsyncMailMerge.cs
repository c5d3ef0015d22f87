/*
 * Runs a Word mail merge from a DataTable and leaves the merged document open in Word. A subclass
 * supplies the rows through PrepareTable and may record an employee for CopyPathToClipboard. Work
 * opens the template and hides its text form fields behind placeholders. It feeds the rows to Word
 * as a tab-separated file or through a database table, depending on Word's version, then merges
 * into a new document and puts the form fields back. Work does not throw: failures land in the
 * locked Exception property for another thread to read, and only a successful run sets m_oWordApp,
 * which SaveAs needs.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace QuaroTo
{
	public abstract class AsyncMailMerge
	{
		/// <summary>
		/// Both accessors take lock(this) because Work and SaveAs write this field while another
		/// thread may read it.
		/// </summary>
		private Exception m_oException = null;
		public Exception Exception
		{
			get{
				lock(this){return m_oException;}
			}
			set{
				lock(this){m_oException = value;}
			}
		}
		protected string WordDocument;
		protected NullableInt m_oClipboardEmployeID = NullableInt.Null;
		protected string m_tClipboardEmployeeListAs = "";
		protected string m_tConnectionString;
		public string Caption;

		private Word.Application m_oWordApp;

		/// <summary>
		/// Subclasses must override this. The base null makes tbl.Rows throw in Work, and that
		/// exception ends up in Exception.
		/// </summary>
		virtual protected DataTable PrepareTable() {return null;}

		/// <summary>
		/// Settles on a writable target before SaveAs. An existing file is deleted if the user
		/// agrees; otherwise a new name is picked through the dialog, which is also used when the
		/// folder is missing. saveAs is updated to the chosen name. Any exception, such as a failed
		/// delete, is reported as a permissions problem and returns false.
		/// </summary>
		public bool SaveAsClean(ref string saveAs)
		{
			bool bOkay = true;
			try 
			{
				if(File.Exists(saveAs))
				{
					DialogResult iDR = StandardMsgs.Ask(
						"The file " + saveAs + " already exists. Do you want to replace it?",
						"Replace File?");
					if(iDR == DialogResult.Yes) 
					{
						File.Delete(saveAs);
					} 
					else
					{
						bOkay = GetSaveAsFileName(ref saveAs, "Save As");
						if(!bOkay) {return false;}
					}
				}
				else if(!(new FileInfo(saveAs)).Directory.Exists)
				{
					bOkay = GetSaveAsFileName(ref saveAs, "Path was invalid. Pick a different path.");
					if(!bOkay) {return false;}
				}
				
			}
			catch	
			{
				bOkay = false;
				StandardMsgs.Inform("You lack permissions on " + saveAs + ". Ask your administrator to grant you file permissions.", "Could Not Save");
			}
			return bOkay;
		}

		public void SaveAs(string saveAs)
		{
			if(m_oWordApp != null)
			try
			{
				// The arguments are built from the method's own parameter list: the file name goes
				// where the parameter is named FileName, and Missing.Value fills every other slot.
				MethodInfo oMI = typeof(Word.Document).GetMethod("SaveAs");

				ArrayList oArgs = new ArrayList();
				foreach(ParameterInfo oPI in oMI.GetParameters())
				{
					if(oPI.Name == "FileName") {oArgs.Add(saveAs);}
					else {oArgs.Add(System.Reflection.Missing.Value);}
				}

				oMI.Invoke(m_oWordApp.ActiveDocument, oArgs.ToArray());
			}
			catch(Exception ex)
			{
				// Invoke wraps errors raised by Word in a TargetInvocationException, so the inner
				// exception is stored when there is one.
				this.Exception = ex.InnerException ?? ex;
			}
		}

		#region Dialogs

		private bool GetSaveAsFileName(ref string saveAs, string title)
		{
			using(SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.FileName = saveAs;
				dlg.Title = title;
				dlg.Filter = "Word Document (*.doc)|*.doc|Word Template (*.dot)|*.dot";
				if(dlg.ShowDialog() != DialogResult.OK) {return false;}
				if(dlg.FileName.Length > 0)
				{
					saveAs = dlg.FileName;
					if(File.Exists(saveAs)) {File.Delete(saveAs);}
				}
				return dlg.FileName.Length > 0;
			}
		}

		public void CopyPathToClipboard(UserSettings userSettings,	IWin32Window owner)
		{
			if(m_oClipboardEmployeID.IsNull) {return;}

			CompanyFolder oFolder;
			using(SqlConnection oConn = Data.OpenConnection(m_tConnectionString))
			{
				oFolder = CompanyFolder.Select(oConn);
			}
			string tFilePathYN = oFolder.CopyPathToClipboardNoMessage(userSettings,	m_oClipboardEmployeID.ID, m_tClipboardEmployeeListAs);
			Messages.ShowCopiedPathMessage(userSettings, owner, tFilePathYN);
		}
		#endregion

		public void Work()
		{
			// Cleared first so that a failed run leaves SaveAs with nothing to act on, rather than
			// a previous run's document.
			m_oWordApp = null;
			try
			{
				DataTable tbl = PrepareTable();
				if(tbl.Rows.Count == 0) {throw new FriendlyException("No records met your selected criteria.");}
				Word.MailMerge oMailMerge;
				Word.Application oWA;
				try       
				{     
					// Attaches to a running Word if there is one. Only when that fails is a new
					// instance started, and a COM failure there becomes a friendly message.
					oWA = (Word.Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Word.Application");
				}    
				catch     
				{
					try 
					{
						oWA = new Word.ApplicationClass();
					}
					catch(System.Runtime.InteropServices.COMException)
					{
						throw new FriendlyException("Mail Merge requires that you install Microsoft Word version 2000 or better.");
					}
				}    
				oWA.Visible = true;
				object m = System.Reflection.Missing.Value;
				object o_False = false;
				object o_True = true;

				Word.Document oWD = MailMerge.OpenDocument(oWA.Documents, WordDocument);

				oWD.Select();
				Word.Selection oSel = oWA.Selection;

				oMailMerge = oWD.MailMerge;

				oWA.Visible = true;

				bool bWasProtected = oWD.ProtectionType != Word.WdProtectionType.wdNoProtection;
				if(bWasProtected) {oWD.Unprotect(ref m);}

				ArrayList alFormFields = new ArrayList();
				int iForm = 0;

				ArrayList alTemplateFields = new ArrayList();
				// The fields are copied into a list first because replacing each one with
				// placeholder text changes the FormFields collection. Named text inputs become
				// <TXTFIELD0>, <TXTFIELD1> and so on, and alFormFields keeps each field's name and
				// current text in the same order.
				foreach(Word.FormField oField in oWD.FormFields) {alTemplateFields.Add(oField);}
				foreach(Word.FormField oForm in alTemplateFields)
				{
					if(oForm.Type == Word.WdFieldType.wdFieldFormTextInput && oForm.Name != "")
					{
						alFormFields.Add(new string[] { oForm.Name, oForm.Result});
						oForm.Select();
						oWD.Application.Selection.TypeText("<TXTFIELD" + iForm.ToString() + ">");
						iForm++;
					}
				}

				// A field code such as MERGEFIELD Hire_Date yields the column name "Hire Date". If
				// that column is a DateTime and the code has no \@ switch yet, a date picture
				// switch is appended so Word formats the value as MMM d,yyyy.
				foreach(Word.MailMergeField oMMF in oWD.MailMerge.Fields)
				{
					string tCode = oMMF.Code.Text.Trim();
					string[] tWords = tCode.Split(' ');
					if(tWords.Length >= 2 && tCode.IndexOf(@"\@") < 0)
					{
						string tName = tWords[1].Replace(@"_", " ");
						if(tbl.Columns.Contains(tName))
						{
							DataColumn oCol = tbl.Columns[tName];
							if(oCol.DataType == typeof(DateTime))
							{
								oMMF.Code.Text = tCode + " \\@ \"MMM d,yyyy\"";
							}
						}
					}
				}

				string tConnectionPath = null;
				object oCaption;
				try {
					int version = MailMerge.ParseMajorVersion(oWA.Version);
					string tFilePath;
				
					// Word major version 9 or lower gets the rows as a tab-separated text file.
					// Later versions get an .odc connection file, and the rows are written to the
					// database through FillV11.
					if(version <= 9)
					{
						tFilePath = MailMerge.GetConnectionFilePath("txt", out tConnectionPath);
						Data.SaveDataTableToCSV(tbl, tFilePath, "\t");
					}
					else
					{
						tFilePath = MailMerge.GetConnectionFilePath("odc", out tConnectionPath);
						MailMerge.CreateConnectionFile(tFilePath, m_tConnectionString, "MailMerge");
                        SqlConnection oConn = Data.OpenConnection(m_tConnectionString);
						try
						{
							MailMerge.FillV11(oConn, tbl);
						}
						finally
						{
							oConn?.Dispose();
						}
					}

					MailMerge.OpenDataSource(oWD.MailMerge, tFilePath);

                    oMailMerge.Destination = Word.WdMailMergeDestination.wdSendToNewDocument;
					oMailMerge.Execute(ref o_False);
					Word.Window oOpened = oWA.ActiveWindow;
					oCaption = oOpened.Caption;
					oWD.Saved = true;
					oWD.Close(ref o_False, ref m, ref m);
					oWA.Windows.Item(ref oCaption).Activate();
				}
				finally
				{
					// Runs on both success and failure, so the temporary connection files and the
					// merge data in the database are cleared in either case.
					if(tConnectionPath != null) {MailMerge.ClearConnectionFiles(tConnectionPath);}
					using(SqlConnection oConn = Data.OpenConnection(m_tConnectionString))
					{
						MailMerge.Clear(oConn);
					}
				}

				// Restore text formfields
				object wdFirst = Word.WdUnits.wdStory;
				oWA.Selection.HomeKey(ref wdFirst, ref m);
				
				// Search and replace text with form fields
				{
					Word.Find objFind = oWA.Selection.Find; 
					
					objFind.ClearFormatting();
					objFind.Forward = true; 
					objFind.Wrap = Word.WdFindWrap.wdFindContinue; 
					objFind.Format = false; 
					objFind.MatchCase = false; 
					objFind.MatchWholeWord = true; 
					objFind.MatchWildcards = false; 
					objFind.MatchSoundsLike = false; 
					objFind.MatchAllWordForms = false;

					iForm = 0;
					foreach(string[] tFormField in alFormFields)
					{
						object findText = "<TXTFIELD" + iForm.ToString() +">";
						// Each successful Find selects the next copy of the placeholder, which the
						// merge repeats once per record. Replacing the selection with a new form
						// field removes that copy, so the loop ends when Find no longer matches,
						// even though the search wraps.
						while(objFind.Execute(ref findText, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m) == true) 
						{
							Word.FormField oFF = oWA.Selection.FormFields.Add(oWA.Selection.Range, Word.WdFieldType.wdFieldFormTextInput);
							oFF.Name = tFormField[0];
							oFF.Result = tFormField[1];
						}
						iForm++;
					}
				}

				// Restore Text Formfields...
				oWA.Selection.HomeKey(ref wdFirst, ref m);

				if(bWasProtected
					&&	oWA.ActiveDocument.ProtectionType == Word.WdProtectionType.wdNoProtection)
				{
					oWA.ActiveDocument.Protect(Word.WdProtectionType.wdAllowOnlyFormFields, ref o_True, ref m);
				}

				oWA.Windows.Item(ref oCaption).Activate();
				Caption = oCaption.ToString() + " - Microsoft Word";
				m_oWordApp = oWA;
			}
			catch(Exception ex)
			{
				this.Exception = ex;
			}
		}
	}
}
