/*
 * A modal wizard that imports employees from a csv file. The static ShowDialog checks
 * prerequisites over one connection before the form opens, and MyShowDialog shows the intro page.
 * When the intro raises ClickedNext, its choices are copied into a working copy of the user's
 * import settings, InitImport checks and reads the file, and the form switches to the
 * column-mapping panel. The Import and Test buttons gather the mappings, store them back into the
 * user settings and call MyImport. MyImport runs the importer on a worker thread behind a busy
 * dialog and can resume after an exception.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObveMex
{
	public class frmEmployeeImport : System.Windows.Forms.Form
	{
		private QuaroTo.Global m_oGlobal;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnClearSelection;
		private System.Windows.Forms.Button btnLoad;
		private PelreTia.ctlEmployeeImportListRight ctlEmployeeImportListRight1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkSkipFirstRow;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panel1;
		private PelreTia.ctlImportIntro ctlImportIntro1;
		private PelreTia.ctlEmployeeImportListLeft ctlEmployeeImportListLeft1;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.CheckBox chkImportNewEmployeesInactive;
		private System.Windows.Forms.Button btnTest;
		/// <summary>
		/// Working copy of the user's import settings; it reaches m_oGlobal.UserSettings only
		/// through SaveUserSettings.
		/// </summary>
		private WellaRia.EmployeeImportSettings m_oSettings;
		/// <summary>
		/// False until the first Import or Test run; after that, each run first re-reads the csv
		/// through InitImport, whose return value is ignored there.
		/// </summary>
		private bool m_fRequeryFile;

		private System.ComponentModel.Container components = null;

		public frmEmployeeImport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns Abort without creating the form when the required objects are missing or the
		/// user is not db owner; the missing-objects warning wins if both fail. The connection is
		/// closed before the dialog opens.
		/// </summary>
		public static DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global)
		{
			bool isdbowner;
			bool exists;
			int employees;

			using (SqlConnection cn = global.OpenConnection())
			{
				isdbowner = Permissions.IsCurrentUserDBOwner(cn);
				exists = Employees.DoRequiredObjectsExist(cn);
				employees = Employees.Count(cn);
			}

			if (!exists)
			{
				StandardMsgs.Warn(owner, "You must enter at least one division, department, shift, and location. If your company does not use divisions then enter your company name or something else that applies to every employee.", "Cannot Import");
				return DialogResult.Abort;
			}

			if (!isdbowner)
			{
				StandardMsgs.Warn(owner, "You must be logged in as a system administrator or db_owner to import employees.", "Permission Denied");
				return DialogResult.Abort;
			}

			using (frmEmployeeImport dlg = new frmEmployeeImport())
			{
				dlg.MyShowDialog(owner, global, employees);
				return dlg.DialogResult;
			}
		}

		private void MyShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, int employees)
		{
			m_oGlobal = global;
			// Working on a copy means closing the dialog without importing or testing leaves the
			// stored settings untouched.
			m_oSettings = m_oGlobal.UserSettings.EmployeeImportSettings.Copy();

			chkImportNewEmployeesInactive.Checked = m_oSettings.ImportNewEmployeesInactive;
			chkSkipFirstRow.Checked = m_oSettings.SkipFirstRow;

			ctlImportIntro1.Init(m_oGlobal, m_oSettings);

			// The window is sized to whichever page is showing, plus an 8-pixel margin.
			this.ClientSize = new Size(ctlImportIntro1.Right + 8, ctlImportIntro1.Bottom + 8);
			ctlImportIntro1.Visible = true;
			panel1.Visible = false;

			// With one argument this binds to the inherited Form.ShowDialog instance method, which
			// blocks until the dialog closes.
			ShowDialog(owner); //Must be ShowDialog, not MyShowDialog!
		}

		private void ctlImportIntro1_ClickedNext(object sender, System.EventArgs e)
		{
			m_oSettings.ImportFilePath	= ctlImportIntro1.Path;
			m_oSettings.Transaction	= ctlImportIntro1.Transaction;
			m_oSettings.WriteFailedLinesToFilePath	= ctlImportIntro1.PathFailed;
			if (InitImport())
			{
				// Tokens[0] exists here because InitImport returns false when no tokens were read.
				// The right list is built from that first token row and the mappings held in the
				// user settings.
				ctlEmployeeImportListRight1.Requery(m_oGlobal, ctlEmployeeImportListLeft1.Tokens[0], m_oGlobal.UserSettings.EmployeeImportSettings.Mappings);
				this.ClientSize = new Size(panel1.Right + 8, panel1.Bottom + 8);
				ctlImportIntro1.Visible = false;
				panel1.Visible = true;
			}
		}


		private bool InitImport()
		{
			if (!File.Exists(m_oSettings.ImportFilePath))
			{
				StandardMsgs.Inform(this, "The csv file could not be found.", "File Not Found");
				return false;
			}

			// Creating and then deleting the failed-lines file proves the path is writable before
			// any import starts. Any file already at that path is overwritten and then removed.
			if (m_oSettings.WriteFailedLinesToFilePath.Length>0)
			{
				try
				{
					StreamWriter writer = File.CreateText(m_oSettings.WriteFailedLinesToFilePath);
					writer.Close();
					File.Delete(m_oSettings.WriteFailedLinesToFilePath);
				}
				catch(Exception ex)
				{
					throw new FriendlyException("The error file could not be created. " + m_oSettings.WriteFailedLinesToFilePath + ". " + ex.Message);
				}
			}

			// An empty Tokens array after requery is treated as an empty file.
			ctlEmployeeImportListLeft1.Requery(m_oSettings.ImportFilePath);
			if (ctlEmployeeImportListLeft1.Tokens.Length == 0)
			{
				StandardMsgs.Inform(this, "The csv file was empty.", "Empty File");
				return false;
			}
			return true;
		}

		private void btnClearSelection_Click(object sender, System.EventArgs e)
		{
			ctlEmployeeImportListRight1.Clear();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnImport = new System.Windows.Forms.Button();
			this.btnClearSelection = new System.Windows.Forms.Button();
			this.ctlEmployeeImportListRight1 = new PelreTia.ctlEmployeeImportListRight();
			this.label1 = new System.Windows.Forms.Label();
			this.chkSkipFirstRow = new System.Windows.Forms.CheckBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnTest = new System.Windows.Forms.Button();
			this.chkImportNewEmployeesInactive = new System.Windows.Forms.CheckBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.ctlEmployeeImportListLeft1 = new PelreTia.ctlEmployeeImportListLeft();
			this.ctlImportIntro1 = new PelreTia.ctlImportIntro();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnImport
			// 
			this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnImport.Location = new System.Drawing.Point(768, 408);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(96, 24);
			this.btnImport.TabIndex = 100;
			this.btnImport.Text = "&Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnClearSelection
			// 
			this.btnClearSelection.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClearSelection.Location = new System.Drawing.Point(768, 88);
			this.btnClearSelection.Name = "btnClearSelection";
			this.btnClearSelection.Size = new System.Drawing.Size(96, 24);
			this.btnClearSelection.TabIndex = 54;
			this.btnClearSelection.Text = "C&lear Mappings";
			this.btnClearSelection.Click += new System.EventHandler(this.btnClearSelection_Click);
			// 
			// ctlEmployeeImportListRight1
			// 
			this.ctlEmployeeImportListRight1.AllowDrop = true;
			this.ctlEmployeeImportListRight1.Location = new System.Drawing.Point(296, 24);
			this.ctlEmployeeImportListRight1.Name = "ctlEmployeeImportListRight1";
			this.ctlEmployeeImportListRight1.Size = new System.Drawing.Size(464, 440);
			this.ctlEmployeeImportListRight1.TabIndex = 6;
			// 
			// label1
			// 
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(376, 24);
			label1.TabIndex = 0;
			label1.Text = "Drag the left file columns and drop them on the right database columns.";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkSkipFirstRow
			// 
			this.chkSkipFirstRow.Checked = true;
			this.chkSkipFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipFirstRow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSkipFirstRow.Location = new System.Drawing.Point(296, 472);
			this.chkSkipFirstRow.Name = "chkSkipFirstRow";
			this.chkSkipFirstRow.Size = new System.Drawing.Size(272, 16);
			this.chkSkipFirstRow.TabIndex = 8;
			this.chkSkipFirstRow.Text = "Do not import first row because it is a header";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(768, 440);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 102;
			this.btnClose.Text = "&Close";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.btnTest,
			this.chkImportNewEmployeesInactive,
			this.btnSave,
			this.btnLoad,
			label1,
			this.ctlEmployeeImportListRight1,
			this.chkSkipFirstRow,
			this.btnImport,
			this.btnClose,
			this.btnClearSelection,
			this.ctlEmployeeImportListLeft1});
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(864, 488);
			this.panel1.TabIndex = 7;
			// 
			// btnTest
			// 
			this.btnTest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTest.Location = new System.Drawing.Point(768, 376);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(96, 24);
			this.btnTest.TabIndex = 99;
			this.btnTest.Text = "&Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// chkImportNewEmployeesInactive
			// 
			this.chkImportNewEmployeesInactive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkImportNewEmployeesInactive.Location = new System.Drawing.Point(560, 472);
			this.chkImportNewEmployeesInactive.Name = "chkImportNewEmployeesInactive";
			this.chkImportNewEmployeesInactive.Size = new System.Drawing.Size(232, 16);
			this.chkImportNewEmployeesInactive.TabIndex = 10;
			this.chkImportNewEmployeesInactive.Text = "Inactivate newly imported employees";
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(768, 24);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 50;
			this.btnSave.Text = "&Save Mappings...";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLoad.Location = new System.Drawing.Point(768, 56);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(96, 24);
			this.btnLoad.TabIndex = 52;
			this.btnLoad.Text = "&Load Mappings...";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// ctlEmployeeImportListLeft1
			// 
			this.ctlEmployeeImportListLeft1.Location = new System.Drawing.Point(0, 24);
			this.ctlEmployeeImportListLeft1.Name = "ctlEmployeeImportListLeft1";
			this.ctlEmployeeImportListLeft1.Size = new System.Drawing.Size(288, 440);
			this.ctlEmployeeImportListLeft1.TabIndex = 5;
			// 
			// ctlImportIntro1
			// 
			this.ctlImportIntro1.DeleteEmployees = false;
			this.ctlImportIntro1.Location = new System.Drawing.Point(8, 8);
			this.ctlImportIntro1.Name = "ctlImportIntro1";
			this.ctlImportIntro1.Size = new System.Drawing.Size(424, 440);
			this.ctlImportIntro1.TabIndex = 8;
			this.ctlImportIntro1.Visible = false;
			this.ctlImportIntro1.ClickedNext += new System.EventHandler(this.ctlImportIntro1_ClickedNext);
			// 
			// frmEmployeeImport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(882, 503);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.panel1,
			this.ctlImportIntro1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeImport";
			this.ShowInTaskbar = false;
			this.Text = "Import Employees";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			if (m_fRequeryFile) 
			{
				InitImport();
			}
			m_fRequeryFile = true;

			DialogResult result;
			// The confirmation appears only when deletion was requested on the intro page. No
			// means import without deleting, and Cancel stops here.
			if (ctlImportIntro1.DeleteEmployees) 
			{
				result = MessageBox.Show(this
					, "Are you sure that you want to delete all existing employees before importing?"
					, "Delete Existing Employees?"
					, MessageBoxButtons.YesNoCancel
					, MessageBoxIcon.Warning);
			}
			else 
			{
				result = DialogResult.No;
			}
			if (result != DialogResult.Cancel) 
			{
				PeopleFieldCollection mappings = ctlEmployeeImportListRight1.GetPeopleFieldCollection();
				if (mappings.Count == 0)
				{
					StandardMsgs.Inform(this, "Drag the left file columns and drop them on the right database columns. After you finish, click IMPORT.", "Nothing Selected");
					return;
				}
				// Mappings are saved to the user settings before importing, so they persist even
				// if the import fails.
				m_oSettings.Mappings = mappings;
				SaveUserSettings();

				if (MyImport(result, mappings, false, null))
				{
					// Setting DialogResult on a modal form closes it, so only a successful import
					// ends the dialog.
					DialogResult = DialogResult.OK;
				}
			}
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// Tests are refused when a failed-lines file is set, deletion is requested, or
			// transactions are off.
			if (m_oSettings.WriteFailedLinesToFilePath.Length>0 
				|| ctlImportIntro1.DeleteEmployees 
				|| !ctlImportIntro1.Transaction)
			{
				StandardMsgs.Inform(this, "A test can only be performed an import where DeleteEmployees=false and UseTransaction=true.", "Cannot Test Import with Current Settings");
				return;
			}

			if (m_fRequeryFile) 
			{
				InitImport();
			}
			m_fRequeryFile = true;

			PeopleFieldCollection mappings = ctlEmployeeImportListRight1.GetPeopleFieldCollection();
			if (mappings.Count == 0)
			{
				StandardMsgs.Inform(this, "Drag the left file columns and drop them on the right database columns. After you finish, click IMPORT.", "Nothing Selected");
				return;
			}
			m_oSettings.Mappings = mappings;
			SaveUserSettings();

			StringBuilder messages = new StringBuilder();
			// Passing Yes cannot trigger a delete here, because DeleteEmployees was checked false
			// above. An empty messages buffer counts as success.
			MyImport(DialogResult.Yes, mappings, true, messages);
			if (messages.Length == 0)
			{
				StandardMsgs.Inform(this, "Success", "Success");
			}
			else
			{
				frmMessage dlg = new frmMessage();
				dlg.ShowDialog(this, "Test Results", messages.ToString());
			}
		}


		private void SaveUserSettings()
		{
			// The check boxes are read at save time, so edits made after the dialog opened are
			// kept.
			m_oSettings.ImportNewEmployeesInactive	= chkImportNewEmployeesInactive.Checked;
			m_oSettings.SkipFirstRow	= chkSkipFirstRow.Checked;
			m_oGlobal.UserSettings.EmployeeImportSettings = m_oSettings;
		}


		/// <summary>
		/// Returns true only when the importer finished with no exception left unresolved and was
		/// not cancelled.
		/// </summary>
		private bool MyImport(DialogResult result, PeopleFieldCollection mappings, bool test, StringBuilder messages)
		{
			ImportEmployeesAsync importer = new ImportEmployeesAsync();
			// Deletion is handed to the importer only when it was both requested and confirmed
			// with Yes. The intro flag is cleared meanwhile and restored from the importer after
			// the run.
			if (ctlImportIntro1.DeleteEmployees	&& result == DialogResult.Yes)
			{
				importer.DeleteEmployees = true;
				ctlImportIntro1.DeleteEmployees = false;
			}

			importer.ConnectionString			= m_oGlobal.ConnectionString;
			importer.Mappings					= mappings;
			importer.Tokens						= ctlEmployeeImportListLeft1.Tokens;
			importer.SkipFirstRow				= chkSkipFirstRow.Checked;
			importer.InactivateNewEmployees		= chkImportNewEmployeesInactive.Checked;
			importer.UseTransaction				= m_oSettings.Transaction;
			importer.SaveFailedRecordsTo		= m_oSettings.WriteFailedLinesToFilePath;
			importer.RoundThirdsOfHoursToTensOfMinutes	= m_oSettings.RoundThirdsOfHoursToTensOfMinutes;
			importer.TestImport					= test;
			if (messages != null) importer.Messages = messages;


			// A Thread can be started only once, so a resume builds a new thread that the loop
			// then starts.
			Thread workerThread = new Thread(new ThreadStart(importer.Import));
			while (true)
			{
				workerThread.Start();
				// Waiting 750 ms first lets short imports finish without the busy dialog
				// appearing.
				workerThread.Join(TimeSpan.FromMilliseconds(750));
				if (workerThread.IsAlive)
				{
					using (frmBusy2 dlg = new frmBusy2())
					{
						dlg.ShowDialog(this, importer, workerThread, "Importing Employees...", "Importing ");
					}
				}
				// An import undone or only tested leaves the delete still to do.
				if (result == DialogResult.Yes) ctlImportIntro1.DeleteEmployees = importer.DeleteEmployees;
				if (importer.Exception != null)
				{
					StandardMsgs.Warn(this, importer.Exception.ToString(), "Import Exception");
					// Yes restarts the work through importer.Resume on a fresh thread; any other
					// answer ends the import and returns false.
					DialogResult resultX = StandardMsgs.Ask(this, "Do you want to ignore the exception and resume the import after the last bad row?", "Skip Bad Row?");
					if (resultX == DialogResult.Yes)
					{
						workerThread = new Thread(new ThreadStart(importer.Resume));
						continue;
					}
					return false;
				}
				return importer.Cancel == false;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title			= "Save Mappings";
			dlg.FileName		= "importMappings.dat";
			dlg.Filter			= "DAT|*.dat";
			DialogResult result = dlg.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				// The mappings currently on the right list are saved, whether or not an import has
				// run.
				PeopleFieldCollection mappings = ctlEmployeeImportListRight1.GetPeopleFieldCollection();
				
				FileStream stream = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write);
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, mappings);
				stream.Close();
			}
		}

		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title			= "Load Mappings";
			dlg.FileName		= "importMappings.dat";
			dlg.Filter			= "DAT|*.dat";
			dlg.FilterIndex		= 1;
			DialogResult result = dlg.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				FileStream stream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read);
				BinaryFormatter formatter = new BinaryFormatter();
				// The formatter uses StoredObjectBinder to resolve the types it reads.
				formatter.Binder = new StoredObjectBinder();
				Object obj = formatter.Deserialize(stream);
				stream.Close(); 

				PeopleFieldCollection mappings;
				// Mapping files may hold either a Hashtable, which is converted, or a
				// PeopleFieldCollection. Anything else raises a FriendlyException.
				if (obj is System.Collections.Hashtable)
				{
					mappings = new PeopleFieldCollection((Hashtable) obj);
				}
				else if (obj is PeopleFieldCollection)
				{
					mappings = (PeopleFieldCollection) obj;
				}
				else
				{
					throw new FriendlyException("The file was not in the correct format. Choose a different file.");
				}

				// The loaded mappings are applied against the first token row of the file already
				// read.
				ctlEmployeeImportListRight1.Requery(m_oGlobal, ctlEmployeeImportListLeft1.Tokens[0], mappings);
			}
		}
	}
}
