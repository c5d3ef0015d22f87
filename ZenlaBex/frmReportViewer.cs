/*
 * Shows an ActiveReports document in an MDI child form and lets the user save it to a file or
 * attach it to an Outlook e-mail. ShowOrExport either opens a viewer through Show or writes the
 * report to a file, then opens that file with its associated program through ShowReportAsync. Show
 * stores the report and global settings that every later handler reads, and starts timer1 to show
 * a tip dialog whose answer is written back to the user settings. The menu handlers save through
 * the file dialog or build an e-mail inside a busy-message dialog, and report hyperlinks can open
 * further viewers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using TorvaTor;
using WelleFen;
using DataDynamics.ActiveReports;
using PrisaTia;
using System.IO;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Timers;
using Outlook = Microsoft.Office.Interop.Outlook;


namespace ZenlaBex
{
	public class frmReportViewer : FormDPI
	{
		private DataDynamics.ActiveReports.Viewer.Viewer ReportViewer;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem mnuReportSave;
		private System.Windows.Forms.MenuItem mnuReportEmail;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Assigned only by Show; the timer, save, e-mail and hyperlink handlers all read these, so
		/// Show must run before any of them fire.
		/// </summary>
		private DataDynamics.ActiveReports.ActiveReport m_oReport;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Collects the tip text; if it stays empty, Show never starts timer1 and no tip appears.
		/// </summary>
		private string m_tTip = "";

		/// <summary>
		/// One-shot timer that, 250 ms after Start, opens a saved file through the shell, brings
		/// that program's window in front of the given main window, and then disposes itself.
		/// </summary>
		class ShowReportAsync : System.Timers.Timer
		{
			private IntPtr m_hMain;
			private string m_tPath;
			public ShowReportAsync(IntPtr hMain, string path) : base(250) 
			{
				// Fire once only, so the file is not opened repeatedly.
				AutoReset = false;
				m_hMain = hMain;
				m_tPath = path;
				this.Elapsed += new ElapsedEventHandler(this.OpenSavedReport);
			}
			private void OpenSavedReport(object sender, ElapsedEventArgs e)
			{
				System.Diagnostics.Process proc;
				try
				{
					proc = System.Diagnostics.Process.Start(m_tPath);
				}
				catch (Exception ex)
				{
					// The message includes the path because the file was already saved even though
					// it could not be opened.
					throw new System.ApplicationException("An error occurred while opening the report. It was saved to " + m_tPath + ". " + ex.Message, ex);
				}
				WindowUtilities.BringWindowToFront(m_hMain, proc.MainWindowHandle);
				Dispose();
			}
		}

		public frmReportViewer()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmReportViewer));
			this.ReportViewer = new DataDynamics.ActiveReports.Viewer.Viewer();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuReportSave = new System.Windows.Forms.MenuItem();
			this.mnuReportEmail = new System.Windows.Forms.MenuItem();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// ReportViewer
			// 
			this.ReportViewer.BackColor = System.Drawing.SystemColors.Control;
			this.ReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ReportViewer.Name = "ReportViewer";
			this.ReportViewer.ReportViewer.CurrentPage = 0;
			this.ReportViewer.ReportViewer.MultiplePageCols = 3;
			this.ReportViewer.ReportViewer.MultiplePageRows = 2;
			this.ReportViewer.Size = new System.Drawing.Size(744, 473);
			this.ReportViewer.TabIndex = 0;
			this.ReportViewer.TableOfContents.Enabled = false;
			this.ReportViewer.TableOfContents.Text = "Contents";
			this.ReportViewer.TableOfContents.Width = 200;
			this.ReportViewer.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.ReportViewer.Toolbar.Wrappable = false;
			this.ReportViewer.HyperLink += new DataDynamics.ActiveReports.Viewer.HyperLinkEventHandler(this.ReportViewer_HyperLink);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuReportSave,
																					  this.mnuReportEmail});
			this.menuItem1.Text = "&Save/E-mail Report";
			// 
			// mnuReportSave
			// 
			this.mnuReportSave.Index = 0;
			this.mnuReportSave.Text = "&Save...";
			this.mnuReportSave.Click += new System.EventHandler(this.mnuReportSave_Click);
			// 
			// mnuReportEmail
			// 
			this.mnuReportEmail.Index = 1;
			this.mnuReportEmail.Text = "&E-mail...";
			this.mnuReportEmail.Click += new System.EventHandler(this.mnuReportEmail_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.FileName = "doc1";
			this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmReportViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(744, 473);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ReportViewer});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "frmReportViewer";
			this.Text = "Report";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Binds the report's document to the viewer, makes this form a child of owner sized to
		/// fill it, then builds the tip text that timer1 shows once the form is on screen.
		/// </summary>
		public void Show(Form owner, QuaroTo.Global global, DataDynamics.ActiveReports.ActiveReport report)
		{
			m_oGlobal = global;
			m_oReport = report;

			this.ReportViewer.Document = report.Document;
			Application.DoEvents();
			MdiParent = owner;
			Show();
			WindowUtilities.FillMDIParent(this);

			if (report is IReportHyperLinkHandler)
			{
				ReportEnum id = ((IReportHyperLinkHandler) report).ReportID;
				// The report ID is tested as a bit in the disable mask. For example, with ID 4 and
				// mask 5, 5 & 4 = 4, which is nonzero, so the hyperlink tip is skipped.
				bool hide = (m_oGlobal.UserSettings.ShowHyperlinkTipsForReports_DisableMask & id) != 0;

				if (!hide)
				{
					m_tTip = LocalizedStrings.GetString(id) + Environment.NewLine + Environment.NewLine;
				}
			}

			if (m_oGlobal.UserSettings.ShowTipSaveReport == true)
			{
				m_tTip += LocalizedStrings.GetTip_ReportViewer();
			}

			if (m_tTip.Length > 0)
			{
				timer1.Enabled = true;
			}
		}

		/// <summary>
		/// The timer is switched off first so the tip dialog appears only once per viewer. The
		/// dialog's bool result becomes ShowTipSaveReport. When it is false and the report handles
		/// hyperlinks, the report's ID is ORed into the mask, so that report's hyperlink tip is
		/// also hidden from then on.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			using (frmTip frm = new frmTip())
			{
				bool setting = frm.ShowDialog(MdiParent, m_tTip, 180);
				m_oGlobal.UserSettings.ShowTipSaveReport = setting;

				if (setting == false && m_oReport is IReportHyperLinkHandler)
				{
					m_oGlobal.UserSettings.ShowHyperlinkTipsForReports_DisableMask |= ((IReportHyperLinkHandler) m_oReport).ReportID;
				}
			}
		}

		/// <summary>
		/// Returns null when the report is displayed in a viewer, otherwise the path it was saved
		/// to. The permission notice says "were hidden" after the viewer opens but "will be hidden"
		/// before a save.
		/// </summary>
		public static string ShowOrExport(Form owner, QuaroTo.Global global, DataDynamics.ActiveReports.ActiveReport report, ReportOutputSelections output, bool showUnauthorizedMessage)
		{
			WelleFen.Debug.AssertIfNull(owner, "owner");
			WelleFen.Debug.AssertIfNull(global, "global");
			WelleFen.Debug.AssertIfNull(report, "report");
			WelleFen.Debug.AssertIfNull(output, "output");
			
			if (!output.SaveToFile)
			{
				frmReportViewer frm = new frmReportViewer();
				frm.Show(owner, global, report);
			
				if (showUnauthorizedMessage)
				{
					StandardMsgs.Inform(owner, "Some results were hidden because of lack of permissions.", "Incomplete Report");
				}

				return null;
			}

			if (showUnauthorizedMessage)
			{
				StandardMsgs.Inform(owner, "Some results will be hidden because of lack of permissions.", "Incomplete Report");
			}

			//EXPORT/SAVE
			string path;
			// An empty Path means no file was chosen. Old rpt*.* temp files are purged and a
			// random temp name is used.
			if (output.Path == "")
			{
				WindowUtilities.PurgeTempFiles("rpt*.*");
				path = GetRandomReportFileName(output.Format);
			}
			else
			{
				ReportColumns.CleanPath(ref output.Path, output.Format);
				path = output.Path;
			}
			
			//Just in case it exists and the PurgeTempFiles didn't work, make sure we can overwrite it.
			try
			{
				// A failed delete is ignored here; the Exists check below turns a file that is
				// still there into a FriendlyException.
				System.IO.File.Delete(path);
			}
			catch
			{
			}
			
			if (System.IO.File.Exists(path))
			{
				throw new FriendlyException("The file already exists and could not be replaced. Make sure that the file is not open in Excel or some other application. (Path=" + path + ")");
			}

			try
			{
				ReportColumns.SaveReport(report, path, output.Format);
			}
			catch (Exception x)
			{
				// Wraps any save failure so the message carries the target path.
				throw new System.ApplicationException("An error occurred while saving the report. (Path=" + path + ") " + x.Message, x);
			}

			//open the saved report with a delay
			Form mdiParent = WindowUtilities.GetMDIParent(owner);
			// Uses the MDI parent's handle so the opened program's window comes in front of the
			// main window.
			ShowReportAsync async = new ShowReportAsync(mdiParent.Handle, path);
			async.Start();

			return path;
		}

		/// <summary>
		/// Builds the user temp path plus "\rpt", a nonnegative random integer and the format's
		/// extension, e.g. "rpt123456" plus the extension. The rpt prefix is what
		/// PurgeTempFiles("rpt*.*") matches.
		/// </summary>
		private static string GetRandomReportFileName(WellaRia.ReportExportFormatEnum format)
		{
			string path = WindowUtilities.GetUserAppDataTempPath();
			System.Random rdGen = new System.Random();
			int i = rdGen.Next();
			return path + @"\rpt" + i.ToString() + ReportColumns.GetExtension(format);
		}

		private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
		{
			string path = saveFileDialog1.FileName;

			if (path.Length > 0)
			{
				// FilterIndex is 1-based, so the filter order must match the enum order. Picking
				// "PDF" (index 4) casts 3 to the format.
				WellaRia.ReportExportFormatEnum format = (WellaRia.ReportExportFormatEnum) (saveFileDialog1.FilterIndex - 1);
				ReportColumns.CleanPath(ref path, format);
				ReportColumns.SaveReport(m_oReport, path, format);

				//open the saved report with a delay
				Form mdiParent = WindowUtilities.GetMDIParent(this);
				ShowReportAsync async = new ShowReportAsync(mdiParent.Handle, path);
				async.Start();
			}
		}

		private void mnuReportSave_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.Title = "Export/Save Report";
			saveFileDialog1.FileName = "report";
			saveFileDialog1.AddExtension = true;
			// Every entry uses *.*, so the entry picks only the export format, and the path is
			// then passed through CleanPath with that format.
			saveFileDialog1.Filter = "CSV|*.*|Excel|*.*|HTML|*.*|PDF|*.*|RTF|*.*|Tab|*.*|Text|*.*|Tiff|*.*";
			// Index 4 preselects PDF.
			saveFileDialog1.FilterIndex = 4;
			saveFileDialog1.ShowDialog(this);
		}

		/// <summary>
		/// Asks for a format, then runs CreateEmail through a busy-message dialog with the chosen
		/// filter. An Exception result is reported through OnThreadException. A false result means
		/// Outlook could not be obtained.
		/// </summary>
		private void mnuReportEmail_Click(object sender, System.EventArgs e)
		{
			using (frmReportEmail frm = new frmReportEmail())
			{
				DialogResult rc = frm.ShowDialog(this);

				if (rc == DialogResult.OK)
				{
					frmBusyMessage bm = new frmBusyMessage();
					object rc2 = bm.ShowDialog(this, new ObjectDelegateReturnObject(this.CreateEmail), frm.SelectedFilter, "Creating e-mail...");

					if (rc2 is System.Exception)
					{
						Application.OnThreadException(new System.ApplicationException("The system tried to open Outlook and send your e-mail, but Outlook did not respond.", (Exception) rc2));
					}
					else
					{
						if (((bool) rc2) == false)
						{
							StandardMsgs.Inform(this, "E-mailing reports requires MS Outlook. Outlook would not open.", "Could not E-mail");
						}
					}
				}
			}
		}


		/// <summary>
		/// Attaches to a running Outlook, or else starts one and opens an Inbox explorer so it is
		/// visible. Returns false if no instance could be had. Otherwise it saves the report to a
		/// random temp file, adds it as a by-value attachment, shows the message without blocking,
		/// purges the temp files and returns true.
		/// </summary>
		private object CreateEmail(object arg)
		{
			bool bOpeningOutlook = false;
			Outlook.Application objOutlook = null;
			Outlook.MailItem objMessage = null;
			WellaRia.ReportExportFormatEnum format = ((WellaRia.ReportExportFormatEnum) arg);

			try
			{
				//Get Outlook running and store in the variable
				try
				{
					objOutlook = (Outlook.Application) Marshal.GetActiveObject("Outlook.Application");
				}
				catch
				{
					//Outlook wasn't open so start it.
					try
					{
						objOutlook = new Outlook.ApplicationClass();
						bOpeningOutlook = true;
					}
					catch
					{
						objOutlook = null;
					}

					//Open an explorer on the inbox
					if (objOutlook != null)
					{
						object folders = objOutlook.GetNamespace("MAPI").Folders;
						Outlook._NameSpace ns = objOutlook.GetNamespace("MAPI");
						Outlook.Explorer explorerInbox = objOutlook.Explorers.Add(ns.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox), Outlook.OlFolderDisplayMode.olFolderDisplayNormal); 

						explorerInbox.Activate();
					}
				}

				//Error if that didn't work.
				if (objOutlook == null)
				{
					return false;
				}

				string path = GetRandomReportFileName(format);
				ReportColumns.SaveReport(m_oReport, path, format);

				objMessage = (Outlook.MailItem) objOutlook.CreateItem(Outlook.OlItemType.olMailItem);
				objMessage.Subject = "Please review the attached report.";
				// olByValue copies the file into the item, so purging the temp files afterwards
				// leaves the attachment intact.
				objMessage.Attachments.Add(path, Outlook.OlAttachmentType.olByValue, System.Reflection.Missing.Value, "Report");
				objMessage.Display(false);
				WindowUtilities.PurgeTempFiles("rpt*.*");
				return true;
			}
			catch (System.Exception e)
			{
				// Cleanup happens only when this call started Outlook; an instance the user
				// already had open is left running. References are released until their count
				// reaches zero, and the exception is returned rather than thrown so the caller can
				// tell it apart from a bool.
				if (bOpeningOutlook && objOutlook != null)
				{
					try
					{
						objOutlook.Quit();
						if (objMessage != null)
						{
							while (System.Runtime.InteropServices.Marshal.ReleaseComObject(objMessage) > 0) {}
							objMessage = null;
						}
						while (System.Runtime.InteropServices.Marshal.ReleaseComObject(objOutlook) > 0) {}
						objOutlook = null;
						System.GC.Collect();
					}
					catch {}
				}

				return e;
			}
		}

		/// <summary>
		/// The report's handler decides what a click does. A non-null report opens in a new viewer
		/// under the same MDI parent with the same global settings.
		/// </summary>
		private void ReportViewer_HyperLink(object sender, DataDynamics.ActiveReports.Viewer.HyperLinkEventArgs e)
		{
			if (m_oReport is IReportHyperLinkHandler)
			{
				ActiveReport report = ((IReportHyperLinkHandler) m_oReport).OnHyperLink(e);

				if (report != null)
				{
					frmReportViewer reportViewer = new frmReportViewer();
					reportViewer.Show(MdiParent, m_oGlobal, report);
				}
			}
		}
	}
}
