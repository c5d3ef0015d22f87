/*
 * A user control for choosing where a report goes: the report viewer, a temp file in a format
 * picked from the combo, or a named file picked through a save dialog. Init loads a
 * ReportOutputSelections object into the radio buttons, combo and link label, and keeps a
 * reference to it. After that, radio changes, combo commits and accepted save dialogs each call
 * SaveSettings, which writes the current choice straight back into that same object. The link
 * label's text serves as the stored file path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using QuaroTo;
using WellaRia;
using WelleFen;
using TorvaTor;

namespace ZenlaBex
{
	public class ctlReportOutput : UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radFile;
		private System.Windows.Forms.RadioButton radReportViewer;
		private System.Windows.Forms.LinkLabel lnkFile;
		private System.Windows.Forms.RadioButton radTemp;
		private System.Windows.Forms.ComboBox cboFormat;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		private ReportOutputSelections m_oSelections;
		/// <summary>
		/// Format for the named-file choice, held apart from the combo (which only governs the
		/// temp-file choice) and set from the save dialog's filter index.
		/// </summary>
		private ReportExportFormatEnum m_iSaveAsFileExportFormat=ReportExportFormatEnum.CSV;

		///<summary> 
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;

		public ctlReportOutput()
		{
			InitializeComponent();
			cboFormat.SelectedIndex=0;
		}
		
		public void Init(Global global,ReportOutputSelections selections)
		{
			// Handlers are detached while the controls are loaded so that setting Checked does not
			// call SaveSettings with a half-loaded state; a new delegate to the same method
			// compares equal, so -= removes the existing one and repeated Init calls do not stack
			// handlers.
			EventHandler evFunc=new EventHandler(Radio_CheckedChanged);
			radTemp.CheckedChanged-=evFunc;
			radFile.CheckedChanged-=evFunc;
			radReportViewer.CheckedChanged-=evFunc;
			m_oSelections=selections;

			// SaveToFile false selects the viewer, an empty Path selects the temp file, and
			// anything else selects the named file; the first two fall back to report.csv in the
			// reports folder.
			if (selections.SaveToFile==false)
			{
				radReportViewer.Checked=true;
				Path=global.CompanyFolder.RootFolderReports+"report.csv";
			}
			else if (selections.Path=="")
			{
				radTemp.Checked=true;
				Path=global.CompanyFolder.RootFolderReports+"report.csv";
				// Casting the enum to an index relies on the enum order matching the combo's item
				// order.
				cboFormat.SelectedIndex=(int)selections.Format;
			}
			else
			{
				radFile.Checked=true;
				Path=selections.Path;
				cboFormat.SelectedIndex=(int)selections.Format;
				m_iSaveAsFileExportFormat=selections.Format;
			}
			SetVisibleControls();
			radTemp.CheckedChanged+=evFunc;
			radFile.CheckedChanged+=evFunc;
			radReportViewer.CheckedChanged+=evFunc;

			// Make sure the directory exists for saving to file.	
			WindowUtilities.CreateFolderIfItDoesNotExist(global.CompanyFolder.RootFolderReports,true);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		private string Path
		{
			get{return lnkFile.Text;}
			set 
			{
				lnkFile.Text=value;
				// The link spans the whole text so any part of the path is clickable.
				lnkFile.LinkArea=new LinkArea(0,value.Length);
			}
		}

		private void SaveSettings()
		{
			if (radReportViewer.Checked==true) 
				m_oSelections.SaveToFile=false;
			else
			{
				m_oSelections.SaveToFile=true;
				if (radTemp.Checked==true) 
				{
					m_oSelections.Path="";
					m_oSelections.Format=(ReportExportFormatEnum)cboFormat.SelectedIndex;
				}
				else
				{
					m_oSelections.Path=Path;
					// The named-file choice takes its format from the dialog, not from the combo.
					m_oSelections.Format=m_iSaveAsFileExportFormat;
				}
			}	
		}

		private void Radio_CheckedChanged(object sender, System.EventArgs e)
		{
			SetVisibleControls();
			SaveSettings();
		}

		private void SetVisibleControls()
		{
			cboFormat.Enabled=radTemp.Checked;
			lnkFile.Enabled=radFile.Checked;
		}

		private void cboFormat_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			SaveSettings();
		}

		private void lnkFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			FileInfo file=new FileInfo(Path);
			saveFileDialog1.Title="Export/Save Report";
			// Strips the extension, so "C:\r\report.csv" becomes "C:\r\report".
			saveFileDialog1.FileName=file.FullName.Substring(0,file.FullName.Length-file.Extension.Length);
			saveFileDialog1.AddExtension=true;
			saveFileDialog1.Filter="CSV|*.*|Excel|*.*|HTML|*.*|PDF|*.*|" +
				"RTF|*.*|Tab|*.*|Text|*.*|Tiff|*.*";
			// FilterIndex is 1-based, so CSV (0) maps to 1; the filter list is in the same order
			// as the combo items.
			saveFileDialog1.FilterIndex=1+(int)m_iSaveAsFileExportFormat;
			saveFileDialog1.ShowDialog(this);
		}

		private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string path=saveFileDialog1.FileName;
			if (path.Length>0)
			{
				// Reverses the 1-based mapping; CleanPath takes the path by ref so it may rewrite
				// it for the chosen format before it is shown and saved.
				m_iSaveAsFileExportFormat=(ReportExportFormatEnum)(saveFileDialog1.FilterIndex-1);
				ReportColumns.CleanPath(ref path,m_iSaveAsFileExportFormat);
				Path=path;
				SaveSettings();
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cboFormat = new System.Windows.Forms.ComboBox();
			this.radTemp = new System.Windows.Forms.RadioButton();
			this.radFile = new System.Windows.Forms.RadioButton();
			this.radReportViewer = new System.Windows.Forms.RadioButton();
			this.lnkFile = new System.Windows.Forms.LinkLabel();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.cboFormat);
			this.groupBox1.Controls.Add(this.radTemp);
			this.groupBox1.Controls.Add(this.radFile);
			this.groupBox1.Controls.Add(this.radReportViewer);
			this.groupBox1.Controls.Add(this.lnkFile);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(352, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Report Output";
			// 
			// cboFormat
			// 
			this.cboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFormat.Enabled = false;
			this.cboFormat.Items.AddRange(new object[] {
														   "CSV (*.csv)",
														   "Excel (*.xls)",
														   "HTML (*.html)",
														   "PDF (*.pdf)",
														   "RTF (*.rtf)",
														   "Tab (*.txt)",
														   "Text (*.txt)",
														   "Tiff (*.tif)"});
			this.cboFormat.Location = new System.Drawing.Point(216, 24);
			this.cboFormat.Name = "cboFormat";
			this.cboFormat.Size = new System.Drawing.Size(88, 21);
			this.cboFormat.TabIndex = 6;
			this.cboFormat.SelectionChangeCommitted += new System.EventHandler(this.cboFormat_SelectionChangeCommitted);
			// 
			// radTemp
			// 
			this.radTemp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radTemp.Location = new System.Drawing.Point(152, 24);
			this.radTemp.Name = "radTemp";
			this.radTemp.Size = new System.Drawing.Size(64, 24);
			this.radTemp.TabIndex = 5;
			this.radTemp.Text = "Temp file";
			// 
			// radFile
			// 
			this.radFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radFile.Location = new System.Drawing.Point(8, 48);
			this.radFile.Name = "radFile";
			this.radFile.Size = new System.Drawing.Size(40, 24);
			this.radFile.TabIndex = 20;
			this.radFile.Text = "File";
			// 
			// radReportViewer
			// 
			this.radReportViewer.Checked = true;
			this.radReportViewer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radReportViewer.Location = new System.Drawing.Point(8, 24);
			this.radReportViewer.Name = "radReportViewer";
			this.radReportViewer.Size = new System.Drawing.Size(128, 24);
			this.radReportViewer.TabIndex = 2;
			this.radReportViewer.TabStop = true;
			this.radReportViewer.Text = "Report viewer";
			// 
			// lnkFile
			// 
			this.lnkFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFile.Enabled = false;
			this.lnkFile.Location = new System.Drawing.Point(48, 52);
			this.lnkFile.Name = "lnkFile";
			this.lnkFile.Size = new System.Drawing.Size(296, 15);
			this.lnkFile.TabIndex = 35;
			this.lnkFile.TabStop = true;
			this.lnkFile.Text = "c:\\report.csv";
			this.lnkFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFile_LinkClicked);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.FileName = "doc1";
			this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
			// 
			// ctlReportOutput
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "ctlReportOutput";
			this.Size = new System.Drawing.Size(352, 80);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
