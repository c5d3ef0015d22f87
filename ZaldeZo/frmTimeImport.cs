/*
 * Loads a comma-separated file, lets the user map its columns to employee, in, out or hours, and
 * comment fields, and runs a two-pass time import on worker threads. The ShowDialog overload that
 * takes a Global must be used, because it sets m_oGlobal, which nearly every handler reads.
 * Browsing parses the file into m_tTokens, fills the column combo boxes from its first row, then
 * reapplies saved column choices. GetSettings and ApplySettings convert between the controls and a
 * TimeImportSettings3 kept in user settings, and Save and Load persist that object with
 * BinaryFormatter. Import passes the tokens and settings to TimeImportAsync.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using SelriVel;
using WellaRia;

namespace ZaldeZo
{
	public class frmTimeImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox chkSkipFirst;
		private System.Windows.Forms.ComboBox cboColEmployee;
		private System.Windows.Forms.GroupBox gbID;
		private System.Windows.Forms.RadioButton radEmployeeID;
		private System.Windows.Forms.RadioButton radNumber;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox gbContent;
		private System.Windows.Forms.RadioButton radImportRolling;
		private System.Windows.Forms.RadioButton radImportYTD;
		private System.Windows.Forms.RadioButton radImportEntry;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.RadioButton radDateHours;
		private System.Windows.Forms.DateTimePicker dtIn;
		private System.Windows.Forms.NumericUpDown nudHours;
		private System.Windows.Forms.GroupBox gbHours;
		private System.Windows.Forms.GroupBox gbOut;
		private System.Windows.Forms.RadioButton radInNo;
		private System.Windows.Forms.ComboBox cboColIn;
		private System.Windows.Forms.RadioButton radInYes;
		private System.Windows.Forms.RadioButton radHoursNo;
		private System.Windows.Forms.ComboBox cboColHours;
		private System.Windows.Forms.RadioButton radHoursYes;
		private System.Windows.Forms.DateTimePicker dtOut;
		private System.Windows.Forms.RadioButton radOutNo;
		private System.Windows.Forms.ComboBox cboColOut;
		private System.Windows.Forms.RadioButton radOutYes;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.RadioButton radInNow;
		/// <summary>
		/// Set only by the ShowDialog overload that takes a Global; it is null until then.
		/// </summary>
		private Global m_oGlobal;
		/// <summary>
		/// Parsed rows of the import file, one string array per line. Row 0 supplies the combo
		/// captions, and the whole array is handed to TimeImportAsync.
		/// </summary>
		private string[][] m_tTokens;
		private System.Windows.Forms.RadioButton radInOut;
		private System.Windows.Forms.Label Type;
		private System.Windows.Forms.ComboBox cboColComment;
		private System.Windows.Forms.Label label1;
		private ctlSelectTimeType ctlTypeID;
		private System.Windows.Forms.CheckBox chkIgnoreMissingEmployee;
		private System.Windows.Forms.CheckBox chkUseTransaction;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmTimeImport()
		{
			InitializeComponent();
		    
			// Setting Maximum first lets ApplySettings clamp saved hours to NullableDate.MaxHours.
			// ShowHideHours then syncs the groups with the designer default, In/Out, so Out is
			// shown and Hours is hidden.
			nudHours.Maximum = NullableDate.MaxHours;
			ShowHideHours();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
		    // The type list is queried before ApplySettings so that assigning SelectedInt can find
		    // the saved type.
		    ctlTypeID.Init( global );
		    ctlTypeID.Requery();

			// Only non-column settings are applied, because the column combos stay empty until a
			// file is loaded.
			ApplySettings( true, false );
			
			this.ShowDialog( owner );
		}

		private TimeImportSettings3 GetSettings()
		{
			TimeImportSettings3 s = new TimeImportSettings3();
			s.SkipFirst = chkSkipFirst.Checked;
			s.IgnoreMissingEmployees = chkIgnoreMissingEmployee.Checked;
			s.UseTransaction = chkUseTransaction.Checked;
			
			s.KeyByEmployeeID = radEmployeeID.Checked;
			s.ColumnEmployee = cboColEmployee.SelectedIndex;

			s.ImportDateHours = radDateHours.Checked;

			if( radInYes.Checked )
			{
				s.ColumnIn.ID = cboColIn.SelectedIndex;
			}
			else if( radInNo.Checked )
			{
				// When "today" (radInNow) is chosen, neither branch runs and In stays null;
				// ApplySettings reads a null In back as radInNow.
				s.In.Date = dtIn.Value;
			}

			// In date/hours mode the hours column index is stored in ColumnOut, so one slot serves
			// both the Out column and the Hours column.
			if( s.ImportDateHours )
			{
				if( radHoursYes.Checked )
				{
					s.ColumnOut.ID = cboColHours.SelectedIndex;
				}
				else
				{
					// The rounding argument is true only when the company's
					// DontRoundThirdsOfHoursToTensOfMinutes flag is clear.
					s.Seconds = NullableDate.ConvertHoursToSeconds( ctlAxNUD.ValueShown(nudHours), ( m_oGlobal.Flags & CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes ) == 0 );
				}
			}
			else
			{
				if( radOutYes.Checked )
				{
					s.ColumnOut.ID = cboColOut.SelectedIndex;
				}
				else
				{
					s.Out = dtOut.Value;
				}
			}

			// Any state other than Entry or Rolling maps to YearToDate, which matches the default
			// branch in ApplySettings.
			if( radImportEntry.Checked )
			{
				s.Content = LeaveImportContentEnum.Individual;
			}
			else if( radImportRolling.Checked )
			{
				s.Content = LeaveImportContentEnum.Rolling12Months;
			}
			else
			{
				s.Content = LeaveImportContentEnum.YearToDate;
			}

            s.TimeTypeID = ctlTypeID.SelectedInt;

            // Index 0 is the "<None>" item added by LoadFile, so file column n sits at combo index
            // n. For example, "3: Note" at index 3 stores ID 2. An index of -1, meaning nothing is
            // selected, is also treated as no comment.
            if (cboColComment.SelectedIndex <= 0)
            {
                s.ColumnComment.IsNull = true;
            }
            else
            {
                s.ColumnComment.ID = cboColComment.SelectedIndex - 1;
            }

			return s;
		}

		/// <summary>
		/// Column choices only make sense once the combos hold a file's columns. ShowDialog applies
		/// only non-column settings, Browse applies only columns, and Load Settings applies both.
		/// Settings are always read from m_oGlobal.UserSettings.
		/// </summary>
		private void ApplySettings(bool applyNonColumns, bool applyColumns)
		{
			TimeImportSettings3 s = m_oGlobal.UserSettings.TimeImportSettings;

			if( applyNonColumns )
			{
				chkSkipFirst.Checked = s.SkipFirst;
				chkIgnoreMissingEmployee.Checked = s.IgnoreMissingEmployees;
				chkUseTransaction.Checked = s.UseTransaction;

				switch( s.Content )
				{
					case LeaveImportContentEnum.Individual:
						radImportEntry.Checked = true;
						break;
					case LeaveImportContentEnum.Rolling12Months:
						radImportRolling.Checked = true;
						break;
					default:
						radImportYTD.Checked = true;
						break;
				}

				radEmployeeID.Checked = s.KeyByEmployeeID;

				// A non-null ColumnIn means In comes from a column. Otherwise a null In means
				// today's date, and any other value is a fixed In time.
				if( !s.ColumnIn.IsNull )
				{
					radInYes.Checked = true;
				}
				else if( s.In.IsNull )
				{
					radInNow.Checked = true;
					dtIn.Value = System.DateTime.Today;
				}
				else
				{
					radInNo.Checked = true;
					dtIn.Value = s.In.Date;
				}

				radDateHours.Checked = s.ImportDateHours;
				radInOut.Checked = !s.ImportDateHours;

				// Today and 8 hours are set as defaults first, so the alternative that is not
				// saved still has a value. Only the active mode's fixed value is restored below.
				dtOut.Value = System.DateTime.Today;
				nudHours.Value = 8;
			
				// A null ColumnOut means a fixed value is used. Both "No" radios are set from it,
				// because Out and Hours share the ColumnOut slot.
				bool bNull = s.ColumnOut.IsNull;
				radOutNo.Checked = bNull;
				radHoursNo.Checked = bNull;
		
				ctlTypeID.SelectedInt = s.TimeTypeID;

				if( bNull )
				{
					if( s.ImportDateHours )
					{
						// Saved seconds are converted back to hours and clamped into the control's
						// range, because assigning an out-of-range Value to a NumericUpDown
						// throws.
						nudHours.Value = MathUtilities.Bound( nudHours.Minimum,
							NullableDate.ConvertSecondsToHours( s.Seconds ),
							nudHours.Maximum );
					}
					else
					{
						dtOut.Value = s.Out;
					}
				}
			}

			if( applyColumns )
			{
				// SelectIndex skips saved indexes past the file's column count. Those combos keep
				// the index 0 that LoadFile selected.
				SelectIndex( cboColEmployee,	s.ColumnEmployee );

				if( !s.ColumnIn.IsNull )
				{
					SelectIndex( cboColIn,		s.ColumnIn.ID	);
				}

				if( !s.ColumnOut.IsNull )
				{
					SelectIndex( cboColOut,		s.ColumnOut.ID		);
					// The same ID goes to both combos because ColumnOut holds either the Out
					// column or the Hours column.
					SelectIndex( cboColHours,	s.ColumnOut.ID		);
				}

				if( s.ColumnComment.IsNull )
				{
					SelectIndex( cboColComment,	0 );
				}
				else
				{
					// Adding 1 skips the "<None>" item at index 0.
					SelectIndex( cboColComment, s.ColumnComment.ID + 1 );
				}
			}
		}

		private void LoadFile(string path)
		{
			ArrayList l = new ArrayList();

			TextReader reader;

			try
			{
				reader = new StreamReader( path );
			}
			catch( Exception )
			{
				// Any open failure, not only a missing path, becomes this one user-facing message.
				throw new FriendlyException("The system could not open the import file. Make sure that the file's path is correct and that the file is not already open in Excel.");
			}

			try
			{
				string s = reader.ReadLine();
				while( s != null )
				{
					l.Add( s );
					s = reader.ReadLine();
				}

				m_tTokens = Parser.ParseCSV( (string[])l.ToArray( typeof( string) ), ',' );
			}
			catch( ParseException ex )
			{
				throw new FriendlyException( ex.Message );
			}
			finally
			{
				// Runs even when parsing throws, so the file is always closed. A ParseException
				// leaves m_tTokens unchanged.
				reader.Close();
			}

			// An empty file is rejected here before the combos are cleared, so the previous
			// columns stay listed.
			if( m_tTokens.Length == 0 )
			{
				throw new FriendlyException("The import file is not valid. You must select a file that contains one row for each adjustment, with a column for employee identification.");
			}

			// Captions are numbered from 1, so the first header shows as "1: header".
			int iCol = 1;

			// Populate the combo boxes
			foreach( ComboBox cbo in new ComboBox[] { cboColEmployee, cboColIn, cboColOut, cboColHours, cboColComment } )
			{
				cbo.Items.Clear();
			}

			// Added before any column so that comment indexes are shifted by one; GetSettings and
			// ApplySettings undo that shift.
			cboColComment.Items.Add( "<None>" );

			// Only the first row supplies captions, so every combo lists as many columns as that
			// row has, and the comment combo has one extra entry. After the loop each combo sits
			// at index 0, which is "<None>" for comments.
			foreach( string s in m_tTokens[0] )
			{
				string sDisplay = iCol.ToString() + ": " + s;
				iCol++;

				foreach( ComboBox cbo in new ComboBox[] { cboColEmployee, cboColIn, cboColOut, cboColHours, cboColComment } )
				{
					cbo.Items.Add( sDisplay );
					SelectIndex( cbo, 0 );
				}
			}
		}

		/// <summary>
		/// Only the upper bound is checked; out-of-range indexes are ignored instead of throwing.
		/// </summary>
		private void SelectIndex(ComboBox ctl, int index)
		{
			if( index < ctl.Items.Count )
			{
				ctl.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTimeImport));
			this.txtFile = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.chkSkipFirst = new System.Windows.Forms.CheckBox();
			this.cboColEmployee = new System.Windows.Forms.ComboBox();
			this.gbID = new System.Windows.Forms.GroupBox();
			this.radEmployeeID = new System.Windows.Forms.RadioButton();
			this.radNumber = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radDateHours = new System.Windows.Forms.RadioButton();
			this.radInOut = new System.Windows.Forms.RadioButton();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.chkUseTransaction = new System.Windows.Forms.CheckBox();
			this.chkIgnoreMissingEmployee = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.cboColComment = new System.Windows.Forms.ComboBox();
			this.ctlTypeID = new SelriVel.ctlSelectTimeType();
			this.Type = new System.Windows.Forms.Label();
			this.gbContent = new System.Windows.Forms.GroupBox();
			this.radImportRolling = new System.Windows.Forms.RadioButton();
			this.radImportYTD = new System.Windows.Forms.RadioButton();
			this.radImportEntry = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.radInNow = new System.Windows.Forms.RadioButton();
			this.dtIn = new System.Windows.Forms.DateTimePicker();
			this.radInNo = new System.Windows.Forms.RadioButton();
			this.cboColIn = new System.Windows.Forms.ComboBox();
			this.radInYes = new System.Windows.Forms.RadioButton();
			this.gbHours = new System.Windows.Forms.GroupBox();
			this.nudHours = new System.Windows.Forms.NumericUpDown();
			this.radHoursNo = new System.Windows.Forms.RadioButton();
			this.cboColHours = new System.Windows.Forms.ComboBox();
			this.radHoursYes = new System.Windows.Forms.RadioButton();
			this.gbOut = new System.Windows.Forms.GroupBox();
			this.dtOut = new System.Windows.Forms.DateTimePicker();
			this.radOutNo = new System.Windows.Forms.RadioButton();
			this.cboColOut = new System.Windows.Forms.ComboBox();
			this.radOutYes = new System.Windows.Forms.RadioButton();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.gbID.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.gbContent.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.gbHours.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHours)).BeginInit();
			this.gbOut.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(72, 8);
			this.txtFile.Name = "txtFile";
			this.txtFile.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(176, 20);
			this.txtFile.TabIndex = 1;
			this.txtFile.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 21);
			this.label4.TabIndex = 0;
			this.label4.Text = "Import File";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnBrowse
			// 
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowse.Location = new System.Drawing.Point(256, 8);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(96, 24);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "&Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// chkSkipFirst
			// 
			this.chkSkipFirst.Checked = true;
			this.chkSkipFirst.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSkipFirst.Enabled = false;
			this.chkSkipFirst.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSkipFirst.Location = new System.Drawing.Point(360, 8);
			this.chkSkipFirst.Name = "chkSkipFirst";
			this.chkSkipFirst.Size = new System.Drawing.Size(200, 24);
			this.chkSkipFirst.TabIndex = 3;
			this.chkSkipFirst.Text = "Skip first row because it is a header";
			// 
			// cboColEmployee
			// 
			this.cboColEmployee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboColEmployee.Location = new System.Drawing.Point(128, 8);
			this.cboColEmployee.Name = "cboColEmployee";
			this.cboColEmployee.Size = new System.Drawing.Size(176, 21);
			this.cboColEmployee.TabIndex = 21;
			// 
			// gbID
			// 
			this.gbID.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   this.radEmployeeID,
																			   this.radNumber});
			this.gbID.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbID.Location = new System.Drawing.Point(8, 40);
			this.gbID.Name = "gbID";
			this.gbID.Size = new System.Drawing.Size(360, 56);
			this.gbID.TabIndex = 22;
			this.gbID.TabStop = false;
			this.gbID.Text = "Is the employee keyed by employee # or the database\'s  EmployeeID? ";
			// 
			// radEmployeeID
			// 
			this.radEmployeeID.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEmployeeID.Location = new System.Drawing.Point(120, 24);
			this.radEmployeeID.Name = "radEmployeeID";
			this.radEmployeeID.Size = new System.Drawing.Size(88, 24);
			this.radEmployeeID.TabIndex = 26;
			this.radEmployeeID.Text = "EmployeeID";
			// 
			// radNumber
			// 
			this.radNumber.Checked = true;
			this.radNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radNumber.Location = new System.Drawing.Point(8, 24);
			this.radNumber.Name = "radNumber";
			this.radNumber.Size = new System.Drawing.Size(88, 24);
			this.radNumber.TabIndex = 25;
			this.radNumber.TabStop = true;
			this.radNumber.Text = "Employee #";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 21);
			this.label6.TabIndex = 20;
			this.label6.Text = "Employee key column";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radDateHours,
																					this.radInOut});
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(344, 56);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Does the import file list in and out times or date and hours?";
			// 
			// radDateHours
			// 
			this.radDateHours.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radDateHours.Location = new System.Drawing.Point(112, 24);
			this.radDateHours.Name = "radDateHours";
			this.radDateHours.TabIndex = 14;
			this.radDateHours.Text = "Date/Hours";
			this.radDateHours.CheckedChanged += new System.EventHandler(this.radDateHours_CheckedChanged);
			// 
			// radInOut
			// 
			this.radInOut.Checked = true;
			this.radInOut.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInOut.Location = new System.Drawing.Point(8, 24);
			this.radInOut.Name = "radInOut";
			this.radInOut.TabIndex = 12;
			this.radInOut.TabStop = true;
			this.radInOut.Text = "In/Out Times";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabPage1,
																					  this.tabPage2});
			this.tabControl1.Enabled = false;
			this.tabControl1.Location = new System.Drawing.Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(608, 336);
			this.tabControl1.TabIndex = 10;
			this.tabControl1.Visible = false;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.chkUseTransaction,
																				   this.chkIgnoreMissingEmployee,
																				   this.gbID,
																				   this.cboColEmployee,
																				   this.label6});
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(600, 310);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Employee Identification";
			// 
			// chkUseTransaction
			// 
			this.chkUseTransaction.Checked = true;
			this.chkUseTransaction.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseTransaction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUseTransaction.Location = new System.Drawing.Point(8, 120);
			this.chkUseTransaction.Name = "chkUseTransaction";
			this.chkUseTransaction.Size = new System.Drawing.Size(328, 24);
			this.chkUseTransaction.TabIndex = 24;
			this.chkUseTransaction.Text = "Use transaction. Rollback import if any errors occur.";
			// 
			// chkIgnoreMissingEmployee
			// 
			this.chkIgnoreMissingEmployee.Checked = true;
			this.chkIgnoreMissingEmployee.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIgnoreMissingEmployee.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkIgnoreMissingEmployee.Location = new System.Drawing.Point(8, 144);
			this.chkIgnoreMissingEmployee.Name = "chkIgnoreMissingEmployee";
			this.chkIgnoreMissingEmployee.Size = new System.Drawing.Size(416, 24);
			this.chkIgnoreMissingEmployee.TabIndex = 25;
			this.chkIgnoreMissingEmployee.Text = "Ignore employees in the import file who cannot be found in this database";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.label1,
																				   this.cboColComment,
																				   this.ctlTypeID,
																				   this.Type,
																				   this.gbContent,
																				   this.groupBox3,
																				   this.groupBox2,
																				   this.gbHours,
																				   this.gbOut});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(600, 310);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Time";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 280);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 21);
			this.label1.TabIndex = 83;
			this.label1.Text = "Comment Column";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboColComment
			// 
			this.cboColComment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboColComment.Location = new System.Drawing.Point(120, 280);
			this.cboColComment.Name = "cboColComment";
			this.cboColComment.Size = new System.Drawing.Size(176, 21);
			this.cboColComment.TabIndex = 84;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(408, 120);
			this.ctlTypeID.MaxDropDownItems = 8;
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(178, 21);
			this.ctlTypeID.TabIndex = 32;
			// 
			// Type
			// 
			this.Type.Location = new System.Drawing.Point(360, 120);
			this.Type.Name = "Type";
			this.Type.Size = new System.Drawing.Size(48, 23);
			this.Type.TabIndex = 31;
			this.Type.Text = "Type";
			this.Type.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbContent
			// 
			this.gbContent.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radImportRolling,
																					this.radImportYTD,
																					this.radImportEntry});
			this.gbContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbContent.Location = new System.Drawing.Point(360, 8);
			this.gbContent.Name = "gbContent";
			this.gbContent.Size = new System.Drawing.Size(232, 104);
			this.gbContent.TabIndex = 20;
			this.gbContent.TabStop = false;
			this.gbContent.Text = "In the import file, each time entry contains...";
			// 
			// radImportRolling
			// 
			this.radImportRolling.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radImportRolling.Location = new System.Drawing.Point(8, 72);
			this.radImportRolling.Name = "radImportRolling";
			this.radImportRolling.Size = new System.Drawing.Size(144, 24);
			this.radImportRolling.TabIndex = 26;
			this.radImportRolling.Text = "Rolling 12 month total";
			// 
			// radImportYTD
			// 
			this.radImportYTD.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radImportYTD.Location = new System.Drawing.Point(8, 48);
			this.radImportYTD.Name = "radImportYTD";
			this.radImportYTD.Size = new System.Drawing.Size(144, 24);
			this.radImportYTD.TabIndex = 24;
			this.radImportYTD.Text = "Year to date total";
			// 
			// radImportEntry
			// 
			this.radImportEntry.Checked = true;
			this.radImportEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radImportEntry.Location = new System.Drawing.Point(8, 24);
			this.radImportEntry.Name = "radImportEntry";
			this.radImportEntry.Size = new System.Drawing.Size(200, 24);
			this.radImportEntry.TabIndex = 22;
			this.radImportEntry.TabStop = true;
			this.radImportEntry.Text = "Individual entry or payroll total";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radInNow,
																					this.dtIn,
																					this.radInNo,
																					this.cboColIn,
																					this.radInYes});
			this.groupBox3.Location = new System.Drawing.Point(8, 72);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(344, 104);
			this.groupBox3.TabIndex = 30;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Does the import file contain a column for \"In\"?";
			// 
			// radInNow
			// 
			this.radInNow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInNow.Location = new System.Drawing.Point(8, 72);
			this.radInNow.Name = "radInNow";
			this.radInNow.Size = new System.Drawing.Size(208, 24);
			this.radInNow.TabIndex = 41;
			this.radInNow.Text = "No. Use today\'s date for every row.";
			// 
			// dtIn
			// 
			this.dtIn.CustomFormat = "M/d/yy h:mm tt";
			this.dtIn.Enabled = false;
			this.dtIn.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtIn.Location = new System.Drawing.Point(216, 48);
			this.dtIn.Name = "dtIn";
			this.dtIn.Size = new System.Drawing.Size(120, 20);
			this.dtIn.TabIndex = 40;
			// 
			// radInNo
			// 
			this.radInNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInNo.Location = new System.Drawing.Point(8, 48);
			this.radInNo.Name = "radInNo";
			this.radInNo.Size = new System.Drawing.Size(208, 24);
			this.radInNo.TabIndex = 37;
			this.radInNo.Text = "No. Use the same time for every row";
			this.radInNo.CheckedChanged += new System.EventHandler(this.radInNo_CheckedChanged);
			// 
			// cboColIn
			// 
			this.cboColIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboColIn.Location = new System.Drawing.Point(112, 24);
			this.cboColIn.Name = "cboColIn";
			this.cboColIn.Size = new System.Drawing.Size(176, 21);
			this.cboColIn.TabIndex = 34;
			// 
			// radInYes
			// 
			this.radInYes.Checked = true;
			this.radInYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radInYes.Location = new System.Drawing.Point(8, 24);
			this.radInYes.Name = "radInYes";
			this.radInYes.Size = new System.Drawing.Size(112, 24);
			this.radInYes.TabIndex = 32;
			this.radInYes.TabStop = true;
			this.radInYes.Text = "Yes. Use column";
			this.radInYes.CheckedChanged += new System.EventHandler(this.radInYes_CheckedChanged);
			// 
			// gbHours
			// 
			this.gbHours.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.nudHours,
																				  this.radHoursNo,
																				  this.cboColHours,
																				  this.radHoursYes});
			this.gbHours.Location = new System.Drawing.Point(8, 184);
			this.gbHours.Name = "gbHours";
			this.gbHours.Size = new System.Drawing.Size(344, 80);
			this.gbHours.TabIndex = 82;
			this.gbHours.TabStop = false;
			this.gbHours.Text = "Does the import file contain a column for \"Hours\"?";
			this.gbHours.Visible = false;
			// 
			// nudHours
			// 
			this.nudHours.DecimalPlaces = 2;
			this.nudHours.Enabled = false;
			this.nudHours.Location = new System.Drawing.Point(216, 51);
			this.nudHours.Name = "nudHours";
			this.nudHours.Size = new System.Drawing.Size(72, 20);
			this.nudHours.TabIndex = 9;
			this.nudHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// radHoursNo
			// 
			this.radHoursNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radHoursNo.Location = new System.Drawing.Point(8, 48);
			this.radHoursNo.Name = "radHoursNo";
			this.radHoursNo.Size = new System.Drawing.Size(224, 24);
			this.radHoursNo.TabIndex = 8;
			this.radHoursNo.Text = "No. Use the same hours for every row";
			// 
			// cboColHours
			// 
			this.cboColHours.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboColHours.Location = new System.Drawing.Point(112, 24);
			this.cboColHours.Name = "cboColHours";
			this.cboColHours.Size = new System.Drawing.Size(176, 21);
			this.cboColHours.TabIndex = 7;
			// 
			// radHoursYes
			// 
			this.radHoursYes.Checked = true;
			this.radHoursYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radHoursYes.Location = new System.Drawing.Point(8, 24);
			this.radHoursYes.Name = "radHoursYes";
			this.radHoursYes.Size = new System.Drawing.Size(112, 24);
			this.radHoursYes.TabIndex = 6;
			this.radHoursYes.TabStop = true;
			this.radHoursYes.Text = "Yes. Use column";
			this.radHoursYes.CheckedChanged += new System.EventHandler(this.radHoursYes_CheckedChanged);
			// 
			// gbOut
			// 
			this.gbOut.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.dtOut,
																				this.radOutNo,
																				this.cboColOut,
																				this.radOutYes});
			this.gbOut.Location = new System.Drawing.Point(8, 184);
			this.gbOut.Name = "gbOut";
			this.gbOut.Size = new System.Drawing.Size(344, 80);
			this.gbOut.TabIndex = 50;
			this.gbOut.TabStop = false;
			this.gbOut.Text = "Does the import file contain a column for \"Out\"?";
			// 
			// dtOut
			// 
			this.dtOut.CustomFormat = "M/d/yy h:mm tt";
			this.dtOut.Enabled = false;
			this.dtOut.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtOut.Location = new System.Drawing.Point(216, 48);
			this.dtOut.Name = "dtOut";
			this.dtOut.Size = new System.Drawing.Size(120, 20);
			this.dtOut.TabIndex = 62;
			// 
			// radOutNo
			// 
			this.radOutNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutNo.Location = new System.Drawing.Point(8, 48);
			this.radOutNo.Name = "radOutNo";
			this.radOutNo.Size = new System.Drawing.Size(208, 24);
			this.radOutNo.TabIndex = 60;
			this.radOutNo.Text = "No. Use the same time for every row";
			// 
			// cboColOut
			// 
			this.cboColOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboColOut.Location = new System.Drawing.Point(112, 24);
			this.cboColOut.Name = "cboColOut";
			this.cboColOut.Size = new System.Drawing.Size(176, 21);
			this.cboColOut.TabIndex = 54;
			// 
			// radOutYes
			// 
			this.radOutYes.Checked = true;
			this.radOutYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOutYes.Location = new System.Drawing.Point(8, 24);
			this.radOutYes.Name = "radOutYes";
			this.radOutYes.Size = new System.Drawing.Size(112, 24);
			this.radOutYes.TabIndex = 52;
			this.radOutYes.TabStop = true;
			this.radOutYes.Text = "Yes. Use column";
			this.radOutYes.CheckedChanged += new System.EventHandler(this.radOutYes_CheckedChanged);
			// 
			// btnLoad
			// 
			this.btnLoad.Enabled = false;
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLoad.Location = new System.Drawing.Point(624, 96);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(96, 24);
			this.btnLoad.TabIndex = 102;
			this.btnLoad.Text = "&Load Settings...";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(624, 64);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 100;
			this.btnSave.Text = "&Save Settings...";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(624, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 106;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnImport
			// 
			this.btnImport.Enabled = false;
			this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnImport.Location = new System.Drawing.Point(624, 320);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(96, 24);
			this.btnImport.TabIndex = 104;
			this.btnImport.Text = "&Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// frmTimeImport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(730, 392);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnImport,
																		  this.btnLoad,
																		  this.btnSave,
																		  this.tabControl1,
																		  this.txtFile,
																		  this.label4,
																		  this.btnBrowse,
																		  this.chkSkipFirst});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTimeImport";
			this.ShowInTaskbar = false;
			this.Text = "Import Time";
			this.Load += new System.EventHandler(this.frmTimeImport_Load);
			this.gbID.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.gbContent.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.gbHours.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudHours)).EndInit();
			this.gbOut.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void radDateHours_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowHideHours();
		}

		/// <summary>
		/// Date/hours mode puts the Hours group in place of the Out group at the same location,
		/// enables the content choice, and drops the time part from the In picker's format.
		/// </summary>
		private void ShowHideHours()
		{
			bool bDateHours = this.radDateHours.Checked;
			gbHours.Visible = bDateHours;
			gbOut.Visible = !bDateHours;
			gbContent.Enabled = bDateHours;

			if( bDateHours )
			{
				dtIn.CustomFormat = NullableDate.GetShortDateYYFormatString();
			}
			else
			{
				dtIn.CustomFormat = NullableDate.GetShortDateYYFormatString() + " h:mm tt";
			}
		}

		/// <summary>
		/// Serializes the current control state from GetSettings, not the stored user settings.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();

			dlg.Title = "Save Settings";
			dlg.FileName = "importTime.dat";
			dlg.Filter = "DAT|*.dat";

			DialogResult dr = dlg.ShowDialog( this );
			
			if( dr == DialogResult.OK )
			{
				TimeImportSettings3 s = GetSettings();

				FileStream fos = new FileStream( dlg.FileName, FileMode.Create, FileAccess.Write );
				BinaryFormatter fmt = new BinaryFormatter();
				fmt.Serialize( fos, s );
				fos.Close();
			}
		}

		/// <summary>
		/// Deserializes through StoredObjectBinder and accepts three settings versions. Older
		/// versions are copied into a new TimeImportSettings3, and any other object is rejected
		/// with a FriendlyException.
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = "Load Mappings";
			dlg.FileName = "importTime.dat";
			dlg.Filter = "DAT|*.dat";
			dlg.FilterIndex = 1;

			DialogResult dr = dlg.ShowDialog( this );
			
			if( dr == DialogResult.OK )
			{
				TimeImportSettings3 s = new TimeImportSettings3();

				FileStream fis = new FileStream( dlg.FileName, FileMode.Open, FileAccess.Read );
				BinaryFormatter fmt = new BinaryFormatter();
				fmt.Binder = new StoredObjectBinder();
				object obj = fmt.Deserialize( fis );
				fis.Close();

				if( obj is TimeImportSettings3 )
				{
					s = (TimeImportSettings3)obj;
				}
				else if( obj is TimeImportSettings2 )
				{
					TimeImportSettings2 settings2 = (TimeImportSettings2)obj;
					settings2.CopyTo( s );
				}
				else if( obj is TimeImportSettings )
				{
					TimeImportSettings settings1 = (TimeImportSettings)obj;
					settings1.CopyTo( s );
					// Version-1 settings carry no rounding choice or time type, so rounding is
					// turned off and the first time type is read from the database.
					s.RoundThirdsOfHoursToTensOfMinutes = false;

					using( SqlConnection cn = m_oGlobal.OpenConnection() )
					{
						s.TimeTypeID = TimeTypes.GetFirstTypeIDV44( cn );
					}
				}
				else
				{
					throw new FriendlyException( "The file was not in the correct format. Choose a different file." );
				}

				// This must be stored first, because ApplySettings reads from UserSettings rather
				// than from s.
				m_oGlobal.UserSettings.TimeImportSettings = s;
				ApplySettings( true, true );
			}
		}

		private void radInYes_CheckedChanged(object sender, System.EventArgs e)
		{
			cboColIn.Enabled = radInYes.Checked;
		}

		private void radOutYes_CheckedChanged(object sender, System.EventArgs e)
		{
			bool bYes = radOutYes.Checked;
			cboColOut.Enabled = bYes;
			dtOut.Enabled = !bYes;
		}

		private void radHoursYes_CheckedChanged(object sender, System.EventArgs e)
		{
			bool bYes = radHoursYes.Checked;
			cboColHours.Enabled = bYes;
			nudHours.Enabled = !bYes;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Title = "Import CSV File";
			openFileDialog1.Filter = "CSV (*.csv)|*.csv|Text (*.txt)|*.txt|All (*.*)|*.*";

			// Reuses the stored LeaveImportPath as the initial file name.
			string s = m_oGlobal.UserSettings.LeaveImportPath;
			if( s.Length > 0 )
			{
				openFileDialog1.FileName = s;
			}          
		            
			DialogResult dr = openFileDialog1.ShowDialog( this );
			s = openFileDialog1.FileName;
			openFileDialog1.Dispose();

			if( dr == DialogResult.OK )
			{
				m_oGlobal.UserSettings.LeaveImportPath = s;
				// If LoadFile throws, the lines below do not run, and the controls keep their
				// previous enabled state and file name.
				LoadFile( s );
		
				// The combos now hold this file's columns, so the saved column choices can be
				// reapplied.
				ApplySettings(false, true);

				btnSave.Enabled = true;
				btnLoad.Enabled = true;
				chkSkipFirst.Enabled = true;
				tabControl1.Enabled = true;
				btnImport.Enabled = true;
				txtFile.Text = s;
			}
		}

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			TimeImportSettings3 settings = GetSettings();
			// Settings are stored before the import runs, so they persist even if the import fails
			// or is cancelled.
			m_oGlobal.UserSettings.TimeImportSettings = settings;

			TimeImportAsync import = new TimeImportAsync( m_oGlobal.ConnectionString, m_tTokens, settings );

			Thread thread = new Thread( new ThreadStart( import.ParseTokens ) );
			thread.Start();
			// A pass that finishes within 750 ms never shows the busy dialog. Otherwise frmBusy2
			// is shown with the running thread.
			thread.Join( new TimeSpan( 0, 0, 0, 0, 750 ) );

			if( thread.ThreadState != ThreadState.Stopped )
			{
				using( frmBusy2 dlg = new frmBusy2() )
				{
					dlg.ShowDialog( this, import, thread, "Importing Time...", "Pass 1 of 2: Parsing " );
				}
			}

			// The worker records its exception on the import object, and the exception is rethrown
			// here on the UI thread with the original as the inner exception.
			if( import.Exception != null )
			{
				throw new ApplicationException( import.Exception.Message, import.Exception );
			}

			// The import pass runs only if parsing was not cancelled.
			if( !import.Cancel )
			{
				thread = new Thread( new ThreadStart( import.Import ) );
				thread.Start();
				thread.Join( new TimeSpan( 0, 0, 0, 0, 750 ) );

				if( thread.ThreadState != ThreadState.Stopped )
				{
					using( frmBusy2 dlg = new frmBusy2() )
					{
						dlg.ShowDialog( this, import, thread, "Importing Time...", "Pass 2 of 2: Importing " );
					}
				}

				if( import.Exception != null )
				{
					throw new ApplicationException( import.Exception.Message, import.Exception );
				}
			}

			if( !import.Cancel )
			{
				// Setting DialogResult closes the modal form with Yes, and this happens only when
				// neither pass was cancelled.
				this.DialogResult = DialogResult.Yes;
			}
		}

		private void radInNo_CheckedChanged(object sender, System.EventArgs e)
		{
			// The picker is enabled only for a fixed In time; radInNow uses today's date instead.
			dtIn.Enabled = radInNo.Checked;
		}

		private void frmTimeImport_Load(object sender, System.EventArgs e)
		{
			// The designer hides the tab control, so it is shown here. It stays disabled until a
			// file has been loaded.
			tabControl1.Visible = true;
		}
	}
}
