/*
 * Imports employee rows from a CSV file into the database, but only when the current user passes
 * the sysadmin check. ShowDialog runs that check and counts existing employees on a briefly opened
 * connection. With fewer than five employees it goes straight to a file picker; otherwise it first
 * shows the intro control, whose Next event loads the file. The left list holds the tokenized file
 * lines, and the right list maps dropped file columns to database fields. Import passes that map
 * to MyImport through a busy-message dialog, and MyImport inserts every row in one transaction,
 * optionally after clearing existing employees.
 */
namespace PelreTia
{
	using PrisaTia;
	using WelleFen;
	using WellaRia;
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	/// <summary>
	/// Summary description for frmEmployeeImport.
	/// </summary>
	public class frmEmployeeImport : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stored only after the sysadmin check passes and otherwise kept closed; MyImport opens it
		/// for the import and closes it in its finally block.
		/// </summary>
		private SqlConnection m_oConnection;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnClearSelection;
		private ctlEmployeeImportListRight ctlEmployeeImportListRight1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkSkipFirstRow;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panel1;
		private PelreTia.ctlImportIntro ctlImportIntro1;
		private PelreTia.ctlEmployeeImportListLeft ctlEmployeeImportListLeft1;
		private System.ComponentModel.Container components = null;

		public frmEmployeeImport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Shows the Employee import dialog.
		/// </summary>
		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection)
		{
			// Assume cancel
			this.DialogResult = DialogResult.Cancel;

			// Only sysadmin
			bool bIsSysAdmin;
			int Count;
			// Both queries share this one open, and the finally block hands the connection back
			// closed even if a query throws.
			closedConnection.Open();
			try
			{
				bIsSysAdmin = Permissions.IsCurrentUserSysAdmin(closedConnection);
				Count = Employees.Count(closedConnection);
			}
			finally
			{
				closedConnection.Close();
			}
		
			// A non-admin only sees a warning; the form is never shown, so DialogResult stays
			// Cancel.
			if (bIsSysAdmin )
			{
				m_oConnection=closedConnection;

				// Below five employees the intro is skipped: panel1 stays visible and
				// ctlImportIntro1 hidden as the designer left them, so DeleteEmployees keeps its
				// designer value of false and the delete prompt in btnImport_Click never appears.
				if (Count < 5)
				{
					// Show simple file open dialog
					OpenFileDialog dlg = new OpenFileDialog();
					dlg.Title = "Import CSV File";
					dlg.ShowDialog(this);
					string FileName = dlg.FileName;
					dlg.Dispose();

					// Cancelling the file dialog leaves FileName empty, so the form is not shown
					// and the result stays Cancel.
					if (FileName.Length>0 && InitImport(FileName))
					{
						// Now requery server file
						this.ctlEmployeeImportListRight1.Requery(m_oConnection);

						// Show this form
						this.ShowDialog(owner);
					}
				}
				else
				{
					this.ctlImportIntro1.Init (m_oConnection);
					// Fits the client area to the intro plus an 8-pixel margin; with the designer
					// location (8,8) and size (424,280) that is 432+8 by 288+8, i.e. 440 by 296.
					this.ClientSize = new System.Drawing.Size(this.ctlImportIntro1.Right + 8, this.ctlImportIntro1.Bottom + 8);

					this.ctlImportIntro1.Visible= true;
					this.panel1.Visible = false;

					// Show this form
					this.ShowDialog(owner);
				}
			}
			else
			{
				StandardMsgs.Warn(owner, "You must be logged in as a system administrator or db_owner to import employees.", "Permission Denied");
			}
		}

		/// <summary>
		/// The intro's Next swaps it for the mapping panel only when the file exists; otherwise the
		/// intro stays up so another path can be entered.
		/// </summary>
		private void ctlImportIntro1_ClickedNext(object sender, System.EventArgs e)
		{
			if (this.InitImport(this.ctlImportIntro1.Path))
			{
				this.ctlEmployeeImportListRight1.Requery(m_oConnection);
				// With panel1 at (8,8) and 760 by 488, this resizes the client area to 776 by 504.
				this.ClientSize = new System.Drawing.Size(this.panel1.Right + 8, this.panel1.Bottom + 8);

				this.ctlImportIntro1.Visible= false;
				this.panel1.Visible = true;
			}
		}

		/// <summary>
		/// Returns false and tells the user when the path does not exist; otherwise fills the left
		/// list from the file before returning true.
		/// </summary>
		private bool InitImport(string path)
		{
			bool bOK=System.IO.File.Exists(path);
			if(bOK)
			{
				// Requery global var and fill left file list
				this.ctlEmployeeImportListLeft1.Requery(path);
			}
			else
			{
				StandardMsgs.Inform(this, "The csv file could not be found.", "File Not Found");
			}
			return bOK;
		}
		private void btnClearSelection_Click(object sender, System.EventArgs e)
		{
			this.ctlEmployeeImportListRight1.Clear();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.btnImport = new System.Windows.Forms.Button();
			this.btnClearSelection = new System.Windows.Forms.Button();
			this.ctlEmployeeImportListRight1 = new PelreTia.ctlEmployeeImportListRight();
			this.label1 = new System.Windows.Forms.Label();
			this.chkSkipFirstRow = new System.Windows.Forms.CheckBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ctlEmployeeImportListLeft1 = new PelreTia.ctlEmployeeImportListLeft();
			this.ctlImportIntro1 = new PelreTia.ctlImportIntro();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(560, 464);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(96, 24);
			this.btnImport.TabIndex = 5;
			this.btnImport.Text = "&Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnClearSelection
			// 
			this.btnClearSelection.Location = new System.Drawing.Point(448, 464);
			this.btnClearSelection.Name = "btnClearSelection";
			this.btnClearSelection.Size = new System.Drawing.Size(104, 24);
			this.btnClearSelection.TabIndex = 4;
			this.btnClearSelection.Text = "C&lear Selection";
			this.btnClearSelection.Click += new System.EventHandler(this.btnClearSelection_Click);
			// 
			// ctlEmployeeImportListRight1
			// 
			this.ctlEmployeeImportListRight1.AllowDrop = true;
			this.ctlEmployeeImportListRight1.Location = new System.Drawing.Point(296, 16);
			this.ctlEmployeeImportListRight1.Name = "ctlEmployeeImportListRight1";
			this.ctlEmployeeImportListRight1.Size = new System.Drawing.Size(464, 440);
			this.ctlEmployeeImportListRight1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(752, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Drag the left file columns and drop them on the right database columns. After you" +
				" finish, click IMPORT.";
			// 
			// chkSkipFirstRow
			// 
			this.chkSkipFirstRow.Checked = true;
			this.chkSkipFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipFirstRow.Location = new System.Drawing.Point(0, 464);
			this.chkSkipFirstRow.Name = "chkSkipFirstRow";
			this.chkSkipFirstRow.Size = new System.Drawing.Size(272, 24);
			this.chkSkipFirstRow.TabIndex = 3;
			this.chkSkipFirstRow.Text = "Do not import first row because it is a header";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(664, 464);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "&Close";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1,
																				 this.ctlEmployeeImportListRight1,
																				 this.chkSkipFirstRow,
																				 this.btnImport,
																				 this.btnClose,
																				 this.btnClearSelection,
																				 this.ctlEmployeeImportListLeft1});
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(760, 488);
			this.panel1.TabIndex = 7;
			// 
			// ctlEmployeeImportListLeft1
			// 
			this.ctlEmployeeImportListLeft1.Location = new System.Drawing.Point(0, 16);
			this.ctlEmployeeImportListLeft1.Name = "ctlEmployeeImportListLeft1";
			this.ctlEmployeeImportListLeft1.SelectedIndex = -1;
			this.ctlEmployeeImportListLeft1.Size = new System.Drawing.Size(288, 440);
			this.ctlEmployeeImportListLeft1.TabIndex = 8;
			// 
			// ctlImportIntro1
			// 
			this.ctlImportIntro1.DeleteEmployees = false;
			this.ctlImportIntro1.Location = new System.Drawing.Point(8, 8);
			this.ctlImportIntro1.Name = "ctlImportIntro1";
			this.ctlImportIntro1.Size = new System.Drawing.Size(424, 280);
			this.ctlImportIntro1.TabIndex = 8;
			this.ctlImportIntro1.Visible = false;
			this.ctlImportIntro1.ClickedNext += new System.EventHandler(this.ctlImportIntro1_ClickedNext);
			// 
			// frmEmployeeImport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(778, 503);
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
			// Check if we should delete existing employees
			DialogResult result;
			// The delete choice comes only from the intro; Yes deletes, No keeps existing
			// employees, and Cancel aborts this click.
			if (this.ctlImportIntro1.DeleteEmployees)
			{
				result = System.Windows.Forms.MessageBox.Show(this, "Are you sure that you want to delete all existing employees before importing?", "Delete Existing Employees?", 
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			}
			else
			{
				// No stands for keeping existing employees, since MyImport deletes only on Yes.
				result = DialogResult.No;
			}

			// Cancel leaves the dialog open with the column mapping untouched.
			if (result == DialogResult.Cancel)
			{
				// Do nothing, let the user change his choices
			}
			else
			{
				// Create columns map
				Hashtable oColumnNumberKeyedByFieldID = this.ctlEmployeeImportListRight1.GetColumnNumberKeyedByField();
				// With no columns dropped, only the hint is shown and no database work happens.
				if (oColumnNumberKeyedByFieldID.Count == 0)
				{
					StandardMsgs.Inform(this, "Drag the left file columns and drop them on the right database columns. After you finish, click IMPORT.", "Nothing Selected");
					return;
				}

				// Import
				frmBusyMessage dlg = new frmBusyMessage();
				// MyImport unpacks this array by position, so the DialogResult must stay first and
				// the column map second.
				object oResults = dlg.ShowDialog(this, new ObjectDelegateReturnObject(this.MyImport), new object[2]
					{result, oColumnNumberKeyedByFieldID}, "Importing...");
				
				// Show result
				if (oResults != null && oResults is bool)
				{
					// Setting DialogResult closes the modal form; this happens only when the busy
					// dialog hands back a bool, which MyImport returns after committing.
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		public object MyImport(object oArg)
		{
			// Get Args
			object[] Array = (object[])oArg;
			DialogResult Result = (DialogResult)Array[0];
			Hashtable oColumnNumberKeyedByFieldID = (Hashtable)Array[1];

			// One instance serves every line, because FillFromLineTokens overwrites all six name
			// fields each time.
			NewPersonInfo oNewPersonInfo = new NewPersonInfo(oColumnNumberKeyedByFieldID);
			
			m_oConnection.Open();
			try
			{
				SqlTransaction oTran = m_oConnection.BeginTransaction();
				// Delete existing employees
				if (this.ctlImportIntro1.DeleteEmployees && Result == DialogResult.Yes)
				{
					// This runs in the import's transaction, so a rollback of the import brings
					// these employees back.
					Employees.Clear(oTran);
				}

				// Import actual records
				try
				{
					// Import tokenized lines
					bool bSkip = this.chkSkipFirstRow.Checked;
					// Each element of Tokens is the token array of one file line.
					foreach (string[] TokensOnLine in this.ctlEmployeeImportListLeft1.Tokens )
					{
						if (bSkip)
						{
							// Clearing the flag after the first line means only the header row is
							// dropped.
							bSkip = false;
						}
						else
						{
							// Extract important fields
							oNewPersonInfo.FillFromLineTokens(TokensOnLine);

							// Insert new employee
							int nPersonID =Employees.Insert(oTran, oNewPersonInfo.Title, oNewPersonInfo.First, oNewPersonInfo.Middle, oNewPersonInfo.Last, oNewPersonInfo.Suffix, oNewPersonInfo.Credentials);

							// Additional fields
							foreach (object key in oColumnNumberKeyedByFieldID.Keys )
							{
								// Name fields were already passed to Employees.Insert, so only
								// other mapped fields get a separate update. For example, with
								// Last mapped to column 2 and one non-name field to column 5, each
								// row inserts with Last = tokens[2] and the other name parts
								// empty, then updates that field with tokens[5].
								PeopleFieldEnum FieldID = (PeopleFieldEnum)key;
								if (oNewPersonInfo.DoesntContain (FieldID))
								{
									// Get value
									string Value = TokensOnLine[(int)oColumnNumberKeyedByFieldID[key]];
									
									//Update value
									People.PersonUpdateField(oTran, nPersonID, FieldID, Value);
								}
							}
						}
					}
				}
				catch
				{
					// Try to rollback...
					try
					{
						// Any failure, including a line too short for a mapped column index, rolls
						// back every row inserted so far and any delete.
						oTran.Rollback();
					}
						// But don't worry too much about any rollback exception because the connection could be 
						// dead and we are already in an outerexception and trying to report that...
					catch
					{
					}

					// Rethrow outer exception...
					throw;
				}

				// Good to go
				oTran.Commit();
				// Reset once the delete stands, so a second Import click in the same dialog neither
				// asks again nor deletes the rows just imported.
				if (Result == DialogResult.Yes) this.ctlImportIntro1.DeleteEmployees = false;
			}
			finally
			{
				// Runs after a commit or an exception alike, so the connection always ends closed.
				m_oConnection.Close();
			}

			// Indicate OK
			return true;
		}

		/// <summary>
		/// Holds the six name values that one CSV line supplies to Employees.Insert, read through
		/// the shared column map.
		/// </summary>
		private class NewPersonInfo
		{
			public string Title;
			public string First;
			public string Middle;
			public string Last;
			public string Suffix;
			public string Credentials;
		
			public NewPersonInfo(Hashtable columnNumberKeyedByFieldID)
			{
				m_oColumnNumberKeyedByFieldID = columnNumberKeyedByFieldID;
			}
			/// <summary>
			/// Unmapped name fields become empty strings, not null.
			/// </summary>
			public void FillFromLineTokens(string[] tokensOnLine)
			{
				// Extract important fields
				if (m_oColumnNumberKeyedByFieldID.Contains(PeopleFieldEnum.Title))
				{
					// The map value is the zero-based token index; a line with fewer tokens throws
					// here, and MyImport's catch turns that into a rollback.
					Title = tokensOnLine[(int)m_oColumnNumberKeyedByFieldID[PeopleFieldEnum.Title]];
				}
				else
				{
					Title = "";
				}

				if (m_oColumnNumberKeyedByFieldID.Contains(PeopleFieldEnum.First))
				{
					First = tokensOnLine[(int)m_oColumnNumberKeyedByFieldID[PeopleFieldEnum.First]];
				}
				else
				{
					First = "";
				}

				if (m_oColumnNumberKeyedByFieldID.Contains(PeopleFieldEnum.Middle))
				{
					Middle = tokensOnLine[(int)m_oColumnNumberKeyedByFieldID[PeopleFieldEnum.Middle]];
				}
				else
				{
					Middle = "";
				}

				// Last
				if (m_oColumnNumberKeyedByFieldID.Contains(PeopleFieldEnum.Last))
				{
					Last = tokensOnLine[(int)m_oColumnNumberKeyedByFieldID[PeopleFieldEnum.Last]];
				}
				else
				{
					Last = "";
				}

				// Suffix
				if (m_oColumnNumberKeyedByFieldID.Contains(PeopleFieldEnum.Suffix))
				{
					Suffix = tokensOnLine[(int)m_oColumnNumberKeyedByFieldID[PeopleFieldEnum.Suffix]];
				}
				else
				{
					Suffix = "";
				}

				// Credentials
				if (m_oColumnNumberKeyedByFieldID.Contains(PeopleFieldEnum.Credentials))
				{
					Credentials = tokensOnLine[(int)m_oColumnNumberKeyedByFieldID[PeopleFieldEnum.Credentials]];
				}
				else
				{
					Credentials = "";
				}
			}
			/// <summary>
			/// True for any field outside the six name fields, which MyImport then writes with
			/// PersonUpdateField.
			/// </summary>
			public bool DoesntContain(PeopleFieldEnum field)
			{
				return !m_oNameFields.Contains(field);
			}
			private Hashtable m_oColumnNumberKeyedByFieldID;
			/// <summary>
			/// The fields already covered by Employees.Insert; DoesntContain tests against this
			/// list.
			/// </summary>
			private ArrayList m_oNameFields = new ArrayList(new PeopleFieldEnum[]{PeopleFieldEnum.Title, PeopleFieldEnum.First, PeopleFieldEnum.Middle, PeopleFieldEnum.Last, PeopleFieldEnum.Suffix, PeopleFieldEnum.Credentials}); 
		}

	}
}
