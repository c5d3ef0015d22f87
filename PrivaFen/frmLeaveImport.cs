/*
 * Lets a user pick a CSV file of leave hours, map its columns to the employee key, hours, leave or
 * time types, date and note, and run a two-pass background import. ShowDialog(owner, global) must
 * be the entry point, because it stores the Global that every later step reads, initializes the
 * type pickers and applies the user's cached non-column options. Browsing parses the file into
 * m_tTokens, fills every column combo from the first row and reapplies the cached column choices.
 * Import validates the mapping, packs the controls into a LeaveImportAdvancedSettings7 through
 * GetSettings, caches it, and runs LeaveImportAsync.ParseTokens and then Import on worker threads.
 * Save and Load write and read that same settings object as a binary file, upgrading older
 * settings classes on load.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using WelleFen;
using PrisaTia;
using WellaRia;
using SelriVel;
using QuaroTo;

namespace PrivaFen
{
	/// <summary>
	/// Modal dialog whose state lives in its controls, m_oGlobal and m_tTokens; only GetSettings
	/// turns the controls into a settings object.
	/// </summary>
	public class frmLeaveImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtEffective;
		private System.Windows.Forms.ComboBox cboCol2;
		private System.Windows.Forms.ComboBox cboCol1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox chkSkipFirst;
		private System.Windows.Forms.GroupBox gbID;
		private System.Windows.Forms.RadioButton radEmployeeID;
		private System.Windows.Forms.RadioButton radNumber;
        private System.Windows.Forms.Label label8;
        private SelriVel.ctlSelectLeaveTimeType ctlTypeID6;
        private ComboBox cboCol6;
        private ctlSelectLeaveTimeType ctlTypeID5;
        private ComboBox cboCol5;
        private ctlSelectLeaveTimeType ctlTypeID4;
        private ComboBox cboCol4;
        private ctlSelectLeaveTimeType ctlTypeID3;
        private ComboBox cboCol3;
        private ctlSelectLeaveTimeType ctlTypeID2;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.RadioButton radEarnedAdjustments;
        private System.Windows.Forms.RadioButton radUsedLOA;
        private System.Windows.Forms.RadioButton radDateYes;
		private System.Windows.Forms.RadioButton radDateNo;
		private System.Windows.Forms.GroupBox gbNote;
		private System.Windows.Forms.RadioButton radNoteYes;
		private System.Windows.Forms.RadioButton radNoteNo;
		private System.Windows.Forms.RadioButton radNoteNo2;
		private System.Windows.Forms.ComboBox cboDateCol;
		private System.Windows.Forms.ComboBox cboNoteCol;
        private NumericUpDown nudOld;
        private ctlLeaveCategoryMask ctlAdvanced;
        private Label label2;
        /// <summary>
        /// Set only by ShowDialog(owner, global). ApplySettings, btnBrowse_Click, btnImport_Click
        /// and btnLoad_Click all read it, so it is still null if the form is opened through the
        /// plain ShowDialog.
        /// </summary>
        private Global m_oGlobal;
        /// <summary>
        /// Parsed CSV fields from LoadFile, one string array per file line. Row 0 supplies the
        /// column labels, and the whole array is handed to LeaveImportAsync.
        /// </summary>
        private string[][] m_tTokens;
        private TabControl tabControl1;
        private TabPage tpDateNote;
        private TabPage tpID;
        private TabPage tpLeave;
        private TabPage tpOptions;
        private Panel pnlLOA;
        private RadioButton radImportRolling;
        private RadioButton radImportYTD;
        private Button btnSave;
        private Button btnLoad;
        private GroupBox gbContent;
        private CheckBox chkDedup;
        private Label label3;
        private Label label9;
        private NumericUpDown nudDedup;
        private Panel pnlLOA2;
        private RadioButton radDateNow;
        private GroupBox groupBox1;
        private Label label10;
        private Label label11;
        private ComboBox cboHours;
        private ComboBox cboType;
        private RadioButton radHoursType;
        private RadioButton radHoursMany;
        private Panel pnlHourType;
        private GroupBox groupBox2;
        private RadioButton radXThrow;
        private RadioButton radXType;
        private ctlSelectLeaveTimeType ctlTypeIDX;
        private RadioButton radImportUnused;
        private RadioButton radImportUsed;
        private RadioButton radImportEarned;
        private Label label12;
        private ctlAxNUD ctlMultiplier;
        private ctlSelectLeaveTimeType ctlTypeID7;
        private ComboBox cboCol7;
        private ctlSelectLeaveTimeType ctlTypeID8;
        private ComboBox cboCol8;
        private ctlSelectLeaveTimeType ctlTypeID9;
        private ComboBox cboCol9;
        private Panel pnlHoursTypes;
        private CheckBox chkTransaction;
        private CheckBox chkIgnoreMissingEmployees;

        private System.ComponentModel.Container components = null;

		public frmLeaveImport()
		{
			InitializeComponent();

            DateTime dt = DateTime.Today;
			// Subtracting the day of the month lands on the last day of the previous month. For
			// example, on the 15th, going 15 days back reaches the last day of the month before.
			// ApplySettings may overwrite this when a fixed date or today's date is stored.
			dtEffective.Value = dt.AddDays(-dt.Day);
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
            // The eight per-row type pickers are initialized with '<None>' and ctlTypeIDX with an
            // empty string. All nine are requeried below, after the category mask control.
            ctlTypeID2.Init(m_oGlobal, "<None>");
            ctlTypeID3.Init(m_oGlobal, "<None>");
            ctlTypeID4.Init(m_oGlobal, "<None>");
            ctlTypeID5.Init(m_oGlobal, "<None>");
            ctlTypeID6.Init(m_oGlobal, "<None>");
            ctlTypeID7.Init(m_oGlobal, "<None>");
            ctlTypeID8.Init(m_oGlobal, "<None>");
            ctlTypeID9.Init(m_oGlobal, "<None>");
            ctlTypeIDX.Init(m_oGlobal, "");
            ctlAdvanced.Init(m_oGlobal, TriState.True);
            // The connection is opened only for ctlAdvanced.Requery and is disposed by the using
            // block straight after.
            using (SqlConnection cnn = global.OpenConnection())
                ctlAdvanced.Requery(cnn, int.MaxValue);
			ctlTypeID2.Requery();
			ctlTypeID3.Requery();
			ctlTypeID4.Requery();
			ctlTypeID5.Requery();
			ctlTypeID6.Requery();
			ctlTypeID7.Requery();
			ctlTypeID8.Requery();
			ctlTypeID9.Requery();
			ctlTypeIDX.Requery();
            // Only the non-column half is applied here, because the column combos stay empty until
            // a file is loaded; btnBrowse_Click applies the column half.
            ApplySettings(true, false);
			// Calls the base modal ShowDialog, so this method returns only when the dialog closes.
			ShowDialog(owner);
		}

        /// <summary>
        /// Copies cached settings into the controls in two independent halves. setNonColumns covers
        /// options that need no file. setColumns selects combo entries, so LoadFile must have
        /// filled the combos first. btnLoad_Click passes true for both.
        /// </summary>
        void ApplySettings(bool setNonColumns, bool setColumns)
        {
            LeaveImportAdvancedSettings7 settings = m_oGlobal.UserSettings.LeaveImportAdvancedSettings;
            // The transaction and missing-employee checkboxes are set on every call, whatever the
            // flags.
            chkTransaction.Checked = settings.Transaction;
            chkIgnoreMissingEmployees.Checked = settings.IgnoreMissingEmployees;
            if (setNonColumns)
            {
                // A zero divisor is replaced by 1 in the cached settings object itself before it
                // is shown, so the divisor control never starts at zero.
                if (settings.HoursDivisor == 0)
                    settings.HoursDivisor = 1;
                ctlMultiplier.Value = NullableDecimal.FromDecimal(settings.HoursDivisor);
                radEmployeeID.Checked = settings.KeyByEmployeeID;
                radNumber.Checked = !settings.KeyByEmployeeID;
                // When a note column is stored, the note radio buttons are left as they are and
                // only cboNoteCol is set, in the column half. Otherwise an empty note checks
                // 'clear the note' and a non-empty one checks the fixed-note option with its text.
                if (settings.ColumnNote.IsNull)
                {
                    if (settings.Note.Length == 0)
                        radNoteNo.Checked = true;
                    else
                    {
                        radNoteNo2.Checked = true;
                        txtNote.Text = settings.Note;
                    }
                }

                // 255 is the value GetSettings stores when deduplication is off. In that case the
                // spinner falls back to 7 days, its designer default.
                if (settings.DedupDays == 255)
                {
                    chkDedup.Checked = false;
                    nudDedup.Value = 7;
                }
                else
                {
                    chkDedup.Checked = true;
                    nudDedup.Value = settings.DedupDays;
                }
                nudOld.Value = settings.CreateNewLOAIfOlderThanDays;
                // Option values other than these two leave both radio buttons unchanged.
                if (settings.ImportOption == LeaveImportOptionEnum.EarnedAdjustment)
                    radEarnedAdjustments.Checked = true;
                else if (settings.ImportOption == LeaveImportOptionEnum.LOA)
                    radUsedLOA.Checked = true;
                // Individual content, and any value not listed, falls to the default branch, which
                // checks the 'used entry' radio.
                switch (settings.Content)
                {
                    case LeaveImportContentEnum.YearToDate:
                        radImportYTD.Checked = true;
                        break;
                    case LeaveImportContentEnum.Rolling12Months:
                        radImportRolling.Checked = true;
                        break;
                    case LeaveImportContentEnum.TotalUnused:
                        radImportUnused.Checked = true;
                        break;
                    case LeaveImportContentEnum.Earned:
                        radImportEarned.Checked = true;
                        break;
                    default:
                        radImportUsed.Checked = true;
                        break;
                }
                // The date source is chosen by precedence: a stored date column wins, then a null
                // Date means today's date, and otherwise the stored fixed date is used.
                if (!settings.ColumnDate.IsNull)
                    radDateYes.Checked = true;
                else if (settings.Date.IsNull)
                {
                    radDateNow.Checked = true;
                    dtEffective.Value = DateTime.Today;
                }
                else
                {
                    radDateNo.Checked = true;
                    dtEffective.Value = settings.Date.Date;
                }
                ctlAdvanced.SetMask(settings.AdvancedLeaveTypeMask);
                chkSkipFirst.Checked = settings.SkipFirst;
            }
            if (setColumns)
            {
                // Stored columns are zero-based file columns. cboCol1, cboDateCol, cboNoteCol,
                // cboHours and cboType hold only file columns, so the index is used as is, and
                // SelectIndex skips any index the current file is too narrow for.
                SelectIndex(cboCol1, settings.ColumnEmployee);
                if (!settings.ColumnDate.IsNull)
                    SelectIndex(cboDateCol, settings.ColumnDate.ID);
                if (!settings.ColumnNote.IsNull)
                    SelectIndex(cboNoteCol, settings.ColumnNote.ID);
                // A null HoursColumnTypeColumn means one hours column per type. Leave-type pairs
                // fill the rows first and time-type pairs continue after them, so rows saved in
                // mixed order come back with all leave types ahead of the time types.
                if (settings.HoursColumnTypeColumn == null)
                {
                    radHoursMany.Checked = true;
                    radHoursType.Checked = false;
                    ctlSelectLeaveTimeType[] types = GetTypeIDControls();
                    ComboBox[] columns = GetColumnControls();
                    int index = 0;
                    foreach (IntInt pair in settings.ColumnHour)
                    {
                        types[index].SelectLeaveType(pair.X);
                        // The per-row combos carry '<None>' at index 0, so a stored column Y is
                        // shown at Y + 1; for example, Y = 1 selects '2: ...'. An index the file
                        // is too narrow for is skipped, leaving the current selection.
                        if (pair.Y + 1 < columns[index].Items.Count)
                            columns[index].SelectedIndex = pair.Y + 1;
                        index++;
                    }
                    foreach (IntInt pair in settings.ColumnHour_Time)
                    {
                        types[index].SelectTimeType(pair.X);
                        if (pair.Y + 1 < columns[index].Items.Count)
                            columns[index].SelectedIndex = pair.Y + 1;
                        index++;
                    }
                }
                else
                {
                    radHoursMany.Checked = false;
                    radHoursType.Checked = true;
                    // X is the hours column and Y the type column, both zero-based.
                    SelectIndex(cboHours, settings.HoursColumnTypeColumn.X);
                    SelectIndex(cboType, settings.HoursColumnTypeColumn.Y);
                }
            }
        }

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
            openFileDialog1.Title = "Import CSV File";
            openFileDialog1.Filter = "CSV (*.csv)|*.csv|Text (*.txt)|*.txt|All (*.*)|*.*";
            // Starts the dialog at the last imported file when one is remembered.
            string path = m_oGlobal.UserSettings.LeaveImportPath;
            if (path.Length > 0)
                openFileDialog1.FileName = path;
            DialogResult result = openFileDialog1.ShowDialog(this);
            path = openFileDialog1.FileName;
            openFileDialog1.Dispose();
            if (result == DialogResult.OK)
            {
                // The path is remembered before LoadFile runs, so it is kept even if the file then
                // fails to parse. In that case the exception skips the enabling below, and on a
                // first load the tabs stay disabled.
                m_oGlobal.UserSettings.LeaveImportPath = path;
                LoadFile(path);
                // Remaps the cached column choices onto the new file's combos, which LoadFile has
                // just reset to their first entries.
                ApplySettings(false, true);
                btnSave.Enabled = true;
                btnLoad.Enabled = true;
                chkSkipFirst.Enabled = true;
                tabControl1.Enabled = true;
                btnImport.Enabled = true;
                txtFile.Text = path;
            }
		}

        /// <summary>
        /// Reads every line, splits the lines on commas into m_tTokens with Parser.ParseCSV, and
        /// rebuilds all thirteen column combos from the first row. An open failure and a
        /// ParseException both become FriendlyException messages, and the reader is closed in every
        /// case.
        /// </summary>
        void LoadFile(string path)
        {
            ArrayList lines = new ArrayList();
            TextReader text;
            try { text = new StreamReader(path); }
            catch (Exception) { throw new FriendlyException("The system could not open the import file. Make sure that the file's path is correct and that the file is not already open in Excel."); }

            try
            {
                string line = text.ReadLine();
                while (line != null)
                {
                    lines.Add(line);
                    line = text.ReadLine();
                }
                m_tTokens = Parser.ParseCSV((string[])lines.ToArray(typeof(string)), ',');
            }
            catch (ParseException exception)
            {
                throw new FriendlyException(exception.Message);
            }
            finally
            {
                text.Close();
            }

            // At least one row is required, and that row needs two fields, matching the minimum of
            // an employee column and one hours column. A file whose first row has a single field
            // is rejected even if later rows are wider.
            if (m_tTokens.Length == 0 || m_tTokens[0].Length < 2)
                throw new FriendlyException("The import file is not valid. You must select a file that contains one row for each adjustment, with a column for employee identification and a column for used hours (separated by a comma).");

            cboHours.Items.Clear();
            cboType.Items.Clear();
            cboCol1.Items.Clear();
            cboCol2.Items.Clear();
            cboCol3.Items.Clear();
            cboCol4.Items.Clear();
            cboCol5.Items.Clear();
            cboCol6.Items.Clear();
            cboCol7.Items.Clear();
            cboCol8.Items.Clear();
            cboCol9.Items.Clear();
            cboDateCol.Items.Clear();
            cboNoteCol.Items.Clear();
            // Only the eight per-row hours combos get a leading '<None>', which shifts their file
            // columns up by one. GetSettings subtracts that slot and ApplySettings adds it back.
            cboCol2.Items.Add("<None>");
            cboCol3.Items.Add("<None>");
            cboCol4.Items.Add("<None>");
            cboCol5.Items.Add("<None>");
            cboCol6.Items.Add("<None>");
            cboCol7.Items.Add("<None>");
            cboCol8.Items.Add("<None>");
            cboCol9.Items.Add("<None>");

            // Labels are 1-based and come from the first row whether or not it is a header. For
            // example, a first row 'Emp,VAC,SICK' yields '1: Emp', '2: VAC' and '3: SICK'.
            int column = 1;
            foreach (string token in m_tTokens[0])
            {
                string s = column + ": " + token;
                cboHours.Items.Add(s);
                cboType.Items.Add(s);
                cboCol1.Items.Add(s);
                cboCol2.Items.Add(s);
                cboCol3.Items.Add(s);
                cboCol4.Items.Add(s);
                cboCol5.Items.Add(s);
                cboCol6.Items.Add(s);
                cboCol7.Items.Add(s);
                cboCol8.Items.Add(s);
                cboCol9.Items.Add(s);
                cboDateCol.Items.Add(s);
                cboNoteCol.Items.Add(s);
                column++;
            }
            // Index 0 is the first file column in the plain combos but '<None>' in the per-row
            // ones, so every hours row starts empty.
            SelectIndex(cboHours, 0);
            SelectIndex(cboType, 0);
            SelectIndex(cboCol1, 0);
            SelectIndex(cboCol2, 0);
            SelectIndex(cboCol3, 0);
            SelectIndex(cboCol4, 0);
            SelectIndex(cboCol5, 0);
            SelectIndex(cboCol6, 0);
            SelectIndex(cboCol7, 0);
            SelectIndex(cboCol8, 0);
            SelectIndex(cboCol9, 0);
            SelectIndex(cboDateCol, 0);
            SelectIndex(cboNoteCol, 0);
        }

        /// <summary>
        /// Ignores an index at or past the item count, so a stored column the current file lacks
        /// does not throw. An index of -1 passes the check and clears the selection, under the
        /// normal ComboBox rules.
        /// </summary>
        void SelectIndex(System.Windows.Forms.ComboBox ctl, int index)
        {
            if (index < ctl.Items.Count)
                ctl.SelectedIndex = index;
        }

        /// <summary>
        /// Returns the hours-column combos in row order. Entry i pairs with entry i of
        /// GetTypeIDControls, and both arrays must keep the same length and order for validation
        /// and GetSettings to match the rows.
        /// </summary>
        public System.Windows.Forms.ComboBox[] GetColumnControls()
        {
            System.Windows.Forms.ComboBox[] list = new System.Windows.Forms.ComboBox[8];
            list[0] = cboCol2;
            list[1] = cboCol3;
            list[2] = cboCol4;
            list[3] = cboCol5;
            list[4] = cboCol6;
            list[5] = cboCol7;
            list[6] = cboCol8;
            list[7] = cboCol9;
            return list;
        }

        /// <summary>
        /// Returns the type pickers for the same eight rows, in the same order as
        /// GetColumnControls.
        /// </summary>
        public ctlSelectLeaveTimeType[] GetTypeIDControls()
        {
            ctlSelectLeaveTimeType[] list = new ctlSelectLeaveTimeType[8];
            list[0] = ctlTypeID2;
            list[1] = ctlTypeID3;
            list[2] = ctlTypeID4;
            list[3] = ctlTypeID5;
            list[4] = ctlTypeID6;
            list[5] = ctlTypeID7;
            list[6] = ctlTypeID8;
            list[7] = ctlTypeID9;
            return list;
        }

        /// <summary>
        /// Resolves one CSV cell to an EmployeeID. In ID mode it parses the value and confirms the
        /// employee exists; otherwise it looks up the employee number. On failure it throws a
        /// FriendlyException giving the 1-based position: row 0, col 2 is reported as 'row 1,
        /// column 3'.
        /// </summary>
        int ValidateEmployeeIDFromValue(SqlConnection openConnection, bool keyByEmployeeID, int row, int col, string val)
        {
            string what =  Employees.GetBatchIDMethodText((keyByEmployeeID ? EmployeeIdentificationColumnEnum.EmployeeID : EmployeeIdentificationColumnEnum.EmployeeNumber));
            NullableInt id;
            if (keyByEmployeeID)
            {
                id = NullableInt.Null;
                // A value that does not parse is swallowed here, and the existence check on id.ID
                // then decides the outcome.
                try { id.ID = int.Parse(val); }
                catch { }
                if (!Employees.DoesEmployeeExist(openConnection, id.ID))
                    id.IsNull = true;
            }
            else
                id = Employees.GetEmployeeIDFromEmployeeNumber(openConnection, val);
            if (id.IsNull)
                throw new FriendlyException("No " + what + " matches '"+ val +"' on row " + (row + 1).ToString() + ", column " + (col + 1).ToString() + ". Open the import file and correct the " + what + " or select different columns to import.");
            return id.ID;
        }

        /// <summary>
        /// Checks the many-columns mapping in three passes. It first moves empty rows to the
        /// bottom, then requires each row to be either fully set or fully None, then rejects a
        /// repeated column or type. Any failure selects the offending control and throws a
        /// FriendlyException.
        /// </summary>
        void ValidateTypeIDAndTimeControls()
        {
            System.Windows.Forms.ComboBox[] cols = GetColumnControls();
            ctlSelectLeaveTimeType[] controls = GetTypeIDControls();
            int i;
            // Walks up from the bottom, moving a row up whenever the row above has neither a
            // column nor a type. Because it runs upward, a row can climb several slots in one
            // pass; for example, rows A, empty, empty, B end as A, B. This matters because
            // GetSettings stops at the first None type, so a gap would hide the rows after it.
            for (i = cols.Length - 1; i > 1; i--)
            {
                if (cols[i - 1].SelectedIndex == 0 && controls[i - 1].IsNoneSelected())
                {
                    cols[i - 1].SelectedIndex = cols[i].SelectedIndex;
                    controls[i - 1].SelectedIndex = controls[i].SelectedIndex;
                    cols[i].SelectedIndex = 0;
                    controls[i].SelectedIndex = 0;
                }
            }

            int nonZero = 0;
            for (i = 0; i < cols.Length; i++)
            {
                // Bit 1 means no column and bit 2 means no type. A value of 3 is an empty row,
                // allowed everywhere except the first row; a value of 1 or 2 is a half-filled row
                // and fails.
                int err = 0;
                if (cols[i].SelectedIndex == 0) err = 1;
                else nonZero = i;
                if (controls[i].IsNoneSelected()) err |= 2;
                if (i == 0 && err == 3)
                {
                    cols[i].Select();
                    throw new FriendlyException("You must specify a column and a type of leave. Correct the field and try again.");
                }
                else if (err == 1) cols[i].Select();
                else if (err == 2) controls[i].Select();
                if (err == 1 || err == 2)
                    throw new FriendlyException("You must select a column and a type of leave, or you can select None for both the column and the type. Correct the fields and try again.");
            }

            // Compares every pair of rows up to nonZero by SelectedIndex, so two rows naming the
            // same file column or the same type are refused.
            for (i = 0; i <= nonZero; i++)
            {
                for (int j = 0; j <= nonZero; j++)
                {
                    if (i != j)
                    {
                        if (cols[i].SelectedIndex == cols[j].SelectedIndex)
                        {
                            cols[j].Select();
                            throw new FriendlyException("You can only select a column once. Select a different column, or select None for both the column and the type of leave.");
                        }
                        if (controls[i].SelectedIndex == controls[j].SelectedIndex)
                        {
                            controls[j].Select();
                            throw new FriendlyException("You can only select a type of leave once. Select a different type, or select None for both the column and the type.");
                        }
                    }
                }
            }
        }

        private void btnImport_Click(object sender, System.EventArgs e)
        {
            // Validation covers only the many-columns mode; the hours-and-type mode goes straight
            // to GetSettings.
            if (radHoursMany.Checked)
                ValidateTypeIDAndTimeControls();

            // Built after validation, which may have moved rows up. Once cached, these settings
            // are kept whether the import then succeeds, fails or is cancelled.
            LeaveImportAdvancedSettings7 settings = GetSettings();
            // cache settings
            m_oGlobal.UserSettings.LeaveImportAdvancedSettings = settings;
            // make the async object
            LeaveImportAsync async = new LeaveImportAsync(m_oGlobal.ConnectionString, m_tTokens, settings);
            // parse in a thread
            Thread thread = new Thread(new ThreadStart(async.ParseTokens));
            thread.Start();
            // Waiting up to 750 ms lets a short pass finish without the busy dialog; only a thread
            // still running after that gets frmBusy2.
            thread.Join(TimeSpan.FromMilliseconds(750));
            if (thread.ThreadState != ThreadState.Stopped)
            {
                using (frmBusy2 busy = new frmBusy2())
                    busy.ShowDialog(this, async, thread, "Importing Leave...", "Pass 1 of 2: Parsing ");
            }
            // An exception from the worker thread is stored on the async object and rethrown here
            // on the UI thread, wrapped in an ApplicationException with the original as its inner
            // exception.
            Exception ex = async.Exception;
            if (ex != null)
                throw new ApplicationException(ex.Message, ex);
            else if (!async.Cancel)
            {
                // run the second part
                thread = new Thread(new ThreadStart(async.Import));
                // Pass 2 runs on a new thread with the same async object. It starts only when pass
                // 1 raised no exception and was not cancelled.
                thread.Start();
                thread.Join(TimeSpan.FromMilliseconds(750));
                if (thread.ThreadState != ThreadState.Stopped)
                {
                    using (frmBusy2 busy = new frmBusy2())
                        busy.ShowDialog(this, async, thread, "Importing Leave...", "Pass 2 of 2: ");
                }
                ex = async.Exception;
                if (ex != null)
                    throw new ApplicationException(ex.Message, ex);
            }
            // report status
            if (!async.Cancel)
            {
                // A cancelled import shows no message and leaves the dialog open. Otherwise,
                // setting DialogResult closes the modal form.
                if (async.Dedupped)
                    StandardMsgs.Warn(this, "Some leave was not imported because the 'Deduplicate leave' option was checked in the import options.", "Some Leave Was Skipped");
                else
                    StandardMsgs.Inform(this, "Imported leave.", "Success");
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Reads every control into a new LeaveImportAdvancedSettings7. Both the import and the
        /// save use this method, and it is the only place where controls become settings.
        /// </summary>
        LeaveImportAdvancedSettings7 GetSettings()
        {
            LeaveImportAdvancedSettings7 settings = new LeaveImportAdvancedSettings7();
            settings.HoursDivisor = ctlMultiplier.Value.Decimal;
            settings.Transaction = chkTransaction.Checked;
            settings.IgnoreMissingEmployees = chkIgnoreMissingEmployees.Checked;
            // 255 marks deduplication as off; ApplySettings tests for the same value.
            if (!chkDedup.Checked)
                settings.DedupDays = 255;
            else
                settings.DedupDays = (byte)ctlAxNUD.ValueShown(nudDedup);
            settings.SkipFirst = chkSkipFirst.Checked;
            settings.KeyByEmployeeID = radEmployeeID.Checked;

            // cboCol1 has no '<None>' entry, so its index is already the zero-based file column.
            settings.ColumnEmployee = cboCol1.SelectedIndex;
            if (radUsedLOA.Checked)
                settings.ImportOption = LeaveImportOptionEnum.LOA;
            else
                settings.ImportOption = LeaveImportOptionEnum.EarnedAdjustment;
            if (radHoursMany.Checked)
            {
                settings.HoursColumnTypeColumn = null;
                ArrayList cols = new ArrayList();
                ArrayList cols_time = new ArrayList();
                System.Windows.Forms.ComboBox[] columnList = GetColumnControls();
                ctlSelectLeaveTimeType[] typeList = GetTypeIDControls();
                for (int i = 0; i < columnList.Length; i++)
                {
                    ctlSelectLeaveTimeType type = typeList[i];
                    System.Windows.Forms.ComboBox column = columnList[i];
                    // Stops at the first row whose type is None, so only the leading run of filled
                    // rows is saved. Each pair stores the type ID and the column index minus the
                    // '<None>' slot; for example, '3: SICK' at index 3 becomes column 2.
                    if (type.IsNoneSelected()) break;
                    else if (type.IsTimeTypeSelected())
                        cols_time.Add(new IntInt(type.SelectedTimeType.TypeID, column.SelectedIndex - 1));
                    else
                        cols.Add(new IntInt(type.SelectedLeaveType.TypeID, column.SelectedIndex - 1));
                }
                settings.ColumnHour = (IntInt[])cols.ToArray(typeof(IntInt));
                settings.ColumnHour_Time = (IntInt[])cols_time.ToArray(typeof(IntInt));
            }
            else
            {
                // X and Y come straight from combos without '<None>', so they are already
                // zero-based columns.
                settings.HoursColumnTypeColumn = new IntInt();
                settings.HoursColumnTypeColumn.X = cboHours.SelectedIndex;
                settings.HoursColumnTypeColumn.Y = cboType.SelectedIndex;
                // The fallback type for unmatched codes is stored only when 'Use the type' is
                // checked; otherwise ExceptionLeaveTypeID keeps the new object's value.
                if (radXType.Checked)
                {
                    if (ctlTypeIDX.IsTimeTypeSelected())
                        settings.ExceptionLeaveTypeID.ID = ctlTypeIDX.SelectedTimeType.TypeID;
                    else
                        settings.ExceptionLeaveTypeID.ID = ctlTypeIDX.SelectedLeaveType.TypeID;
                }
            }
            // Exactly one date source is written, matching the precedence that ApplySettings reads
            // back.
            if (radDateYes.Checked)
                settings.ColumnDate.ID = cboDateCol.SelectedIndex;
            else if (radDateNow.Checked)
                settings.Date.IsNull = true;
            else
                settings.Date.Date = dtEffective.Value;
            // When 'clear the note' is checked, neither ColumnNote nor Note is written.
            if (radNoteYes.Checked)
                settings.ColumnNote.ID = cboNoteCol.SelectedIndex;
            else if (radNoteNo2.Checked)
                settings.Note = txtNote.Text;
            if (radImportUsed.Checked)
                settings.Content = LeaveImportContentEnum.Individual;
            else if (radImportEarned.Checked)
                settings.Content = LeaveImportContentEnum.Earned;
            else if (radImportYTD.Checked)
                settings.Content = LeaveImportContentEnum.YearToDate;
            else if (radImportUnused.Checked)
                settings.Content = LeaveImportContentEnum.TotalUnused;
            else
                settings.Content = LeaveImportContentEnum.Rolling12Months;
            settings.CreateNewLOAIfOlderThanDays = Decimal.ToByte(ctlAxNUD.ValueShown(nudOld));
            // The category mask is kept only while the LOA panel is enabled, that is, while 'Used
            // LOAs' is checked; otherwise 0 is stored.
            if (pnlLOA.Enabled)
                settings.AdvancedLeaveTypeMask = ctlAdvanced.GetMask();
            else
                settings.AdvancedLeaveTypeMask = 0;
            return settings;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Designer components are released only on an explicit Dispose call, when
				// disposing is true.
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLeaveImport));
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlAdvanced = new SelriVel.ctlLeaveCategoryMask();
            this.ctlTypeID6 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol6 = new System.Windows.Forms.ComboBox();
            this.ctlTypeID5 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol5 = new System.Windows.Forms.ComboBox();
            this.ctlTypeID4 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol4 = new System.Windows.Forms.ComboBox();
            this.ctlTypeID3 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol3 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ctlTypeID2 = new SelriVel.ctlSelectLeaveTimeType();
            this.gbID = new System.Windows.Forms.GroupBox();
            this.radEmployeeID = new System.Windows.Forms.RadioButton();
            this.radNumber = new System.Windows.Forms.RadioButton();
            this.cboCol2 = new System.Windows.Forms.ComboBox();
            this.cboCol1 = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.pnlLOA2 = new System.Windows.Forms.Panel();
            this.nudOld = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.radUsedLOA = new System.Windows.Forms.RadioButton();
            this.radEarnedAdjustments = new System.Windows.Forms.RadioButton();
            this.pnlLOA = new System.Windows.Forms.Panel();
            this.nudDedup = new System.Windows.Forms.NumericUpDown();
            this.chkDedup = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.radDateNow = new System.Windows.Forms.RadioButton();
            this.dtEffective = new System.Windows.Forms.DateTimePicker();
            this.radDateNo = new System.Windows.Forms.RadioButton();
            this.cboDateCol = new System.Windows.Forms.ComboBox();
            this.radDateYes = new System.Windows.Forms.RadioButton();
            this.gbNote = new System.Windows.Forms.GroupBox();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.radNoteNo2 = new System.Windows.Forms.RadioButton();
            this.radNoteNo = new System.Windows.Forms.RadioButton();
            this.cboNoteCol = new System.Windows.Forms.ComboBox();
            this.radNoteYes = new System.Windows.Forms.RadioButton();
            this.chkSkipFirst = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.gbContent = new System.Windows.Forms.GroupBox();
            this.radImportEarned = new System.Windows.Forms.RadioButton();
            this.radImportUnused = new System.Windows.Forms.RadioButton();
            this.radImportRolling = new System.Windows.Forms.RadioButton();
            this.radImportYTD = new System.Windows.Forms.RadioButton();
            this.radImportUsed = new System.Windows.Forms.RadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpID = new System.Windows.Forms.TabPage();
            this.chkIgnoreMissingEmployees = new System.Windows.Forms.CheckBox();
            this.tpLeave = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlHourType = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ctlTypeIDX = new SelriVel.ctlSelectLeaveTimeType();
            this.radXType = new System.Windows.Forms.RadioButton();
            this.radXThrow = new System.Windows.Forms.RadioButton();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.cboHours = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.radHoursMany = new System.Windows.Forms.RadioButton();
            this.radHoursType = new System.Windows.Forms.RadioButton();
            this.pnlHoursTypes = new System.Windows.Forms.Panel();
            this.ctlTypeID9 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol9 = new System.Windows.Forms.ComboBox();
            this.ctlTypeID8 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol8 = new System.Windows.Forms.ComboBox();
            this.ctlTypeID7 = new SelriVel.ctlSelectLeaveTimeType();
            this.cboCol7 = new System.Windows.Forms.ComboBox();
            this.ctlMultiplier = new PrisaTia.ctlAxNUD();
            this.label12 = new System.Windows.Forms.Label();
            this.tpDateNote = new System.Windows.Forms.TabPage();
            this.tpOptions = new System.Windows.Forms.TabPage();
            this.chkTransaction = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.gbID.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.pnlLOA2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOld)).BeginInit();
            this.pnlLOA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDedup)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.gbNote.SuspendLayout();
            this.gbContent.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpID.SuspendLayout();
            this.tpLeave.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlHourType.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlHoursTypes.SuspendLayout();
            this.tpDateNote.SuspendLayout();
            this.tpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnImport
            // 
            this.btnImport.Enabled = false;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnImport.Location = new System.Drawing.Point(592, 488);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(96, 24);
            this.btnImport.TabIndex = 100;
            this.btnImport.Text = "&Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(592, 520);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 102;
            this.btnCancel.Text = "&Cancel";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(680, 32);
            this.label5.TabIndex = 0;
            this.label5.Text = "Click BROWSE and select an import file. The import file must contain at least two" +
                " columns: one column that identifies the employee by Employee # or EmployeeID an" +
                "d one or more columns that quantify the amount of leave in hours.";
            // 
            // label2
            // 
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(200, 16);
            this.label2.TabIndex = 50;
            this.label2.Text = "Categorize all imported leave as...";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlAdvanced
            // 
            this.ctlAdvanced.Location = new System.Drawing.Point(0, 16);
            this.ctlAdvanced.Name = "ctlAdvanced";
            this.ctlAdvanced.Size = new System.Drawing.Size(360, 72);
            this.ctlAdvanced.TabIndex = 55;
            // 
            // ctlTypeID6
            // 
            this.ctlTypeID6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID6.Location = new System.Drawing.Point(184, 120);
            this.ctlTypeID6.MaxDropDownItems = 8;
            this.ctlTypeID6.Name = "ctlTypeID6";
            this.ctlTypeID6.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID6.TabIndex = 230;
            // 
            // cboCol6
            // 
            this.cboCol6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol6.Location = new System.Drawing.Point(0, 120);
            this.cboCol6.Name = "cboCol6";
            this.cboCol6.Size = new System.Drawing.Size(176, 21);
            this.cboCol6.TabIndex = 220;
            // 
            // ctlTypeID5
            // 
            this.ctlTypeID5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID5.Location = new System.Drawing.Point(184, 96);
            this.ctlTypeID5.MaxDropDownItems = 8;
            this.ctlTypeID5.Name = "ctlTypeID5";
            this.ctlTypeID5.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID5.TabIndex = 210;
            // 
            // cboCol5
            // 
            this.cboCol5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol5.Location = new System.Drawing.Point(0, 96);
            this.cboCol5.Name = "cboCol5";
            this.cboCol5.Size = new System.Drawing.Size(176, 21);
            this.cboCol5.TabIndex = 200;
            // 
            // ctlTypeID4
            // 
            this.ctlTypeID4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID4.Location = new System.Drawing.Point(184, 72);
            this.ctlTypeID4.MaxDropDownItems = 8;
            this.ctlTypeID4.Name = "ctlTypeID4";
            this.ctlTypeID4.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID4.TabIndex = 190;
            // 
            // cboCol4
            // 
            this.cboCol4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol4.Location = new System.Drawing.Point(0, 72);
            this.cboCol4.Name = "cboCol4";
            this.cboCol4.Size = new System.Drawing.Size(176, 21);
            this.cboCol4.TabIndex = 180;
            // 
            // ctlTypeID3
            // 
            this.ctlTypeID3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID3.Location = new System.Drawing.Point(184, 48);
            this.ctlTypeID3.MaxDropDownItems = 8;
            this.ctlTypeID3.Name = "ctlTypeID3";
            this.ctlTypeID3.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID3.TabIndex = 170;
            // 
            // cboCol3
            // 
            this.cboCol3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol3.Location = new System.Drawing.Point(0, 48);
            this.cboCol3.Name = "cboCol3";
            this.cboCol3.Size = new System.Drawing.Size(176, 21);
            this.cboCol3.TabIndex = 160;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(184, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(120, 21);
            this.label8.TabIndex = 130;
            this.label8.Text = "Type(s)";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlTypeID2
            // 
            this.ctlTypeID2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID2.Location = new System.Drawing.Point(184, 24);
            this.ctlTypeID2.MaxDropDownItems = 8;
            this.ctlTypeID2.Name = "ctlTypeID2";
            this.ctlTypeID2.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID2.TabIndex = 150;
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
            this.gbID.TabIndex = 75;
            this.gbID.TabStop = false;
            this.gbID.Text = "Is the employee keyed by employee # or the database\'s  EmployeeID? ";
            // 
            // radEmployeeID
            // 
            this.radEmployeeID.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radEmployeeID.Location = new System.Drawing.Point(120, 24);
            this.radEmployeeID.Name = "radEmployeeID";
            this.radEmployeeID.Size = new System.Drawing.Size(88, 24);
            this.radEmployeeID.TabIndex = 2;
            this.radEmployeeID.Text = "EmployeeID";
            // 
            // radNumber
            // 
            this.radNumber.Checked = true;
            this.radNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radNumber.Location = new System.Drawing.Point(8, 24);
            this.radNumber.Name = "radNumber";
            this.radNumber.Size = new System.Drawing.Size(88, 24);
            this.radNumber.TabIndex = 1;
            this.radNumber.TabStop = true;
            this.radNumber.Text = "Employee #";
            // 
            // cboCol2
            // 
            this.cboCol2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol2.Location = new System.Drawing.Point(0, 24);
            this.cboCol2.Name = "cboCol2";
            this.cboCol2.Size = new System.Drawing.Size(176, 21);
            this.cboCol2.TabIndex = 140;
            // 
            // cboCol1
            // 
            this.cboCol1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol1.Location = new System.Drawing.Point(128, 8);
            this.cboCol1.Name = "cboCol1";
            this.cboCol1.Size = new System.Drawing.Size(176, 21);
            this.cboCol1.TabIndex = 70;
            // 
            // label7
            // 
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 21);
            this.label7.TabIndex = 120;
            this.label7.Text = "Hours column(s)";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 21);
            this.label6.TabIndex = 60;
            this.label6.Text = "Employee key column";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.pnlLOA2,
                                                                                    this.radUsedLOA,
                                                                                    this.radEarnedAdjustments,
                                                                                    this.pnlLOA});
            this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox4.Location = new System.Drawing.Point(8, 136);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(552, 192);
            this.groupBox4.TabIndex = 50;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "How should the system import the hours column(s) ?";
            // 
            // pnlLOA2
            // 
            this.pnlLOA2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.nudOld,
                                                                                  this.label1,
                                                                                  this.label3});
            this.pnlLOA2.Enabled = false;
            this.pnlLOA2.Location = new System.Drawing.Point(24, 72);
            this.pnlLOA2.Name = "pnlLOA2";
            this.pnlLOA2.Size = new System.Drawing.Size(520, 24);
            this.pnlLOA2.TabIndex = 15;
            // 
            // nudOld
            // 
            this.nudOld.Location = new System.Drawing.Point(232, 0);
            this.nudOld.Maximum = new System.Decimal(new int[] {
                                                                   256,
                                                                   0,
                                                                   0,
                                                                   0});
            this.nudOld.Name = "nudOld";
            this.nudOld.Size = new System.Drawing.Size(48, 20);
            this.nudOld.TabIndex = 4;
            this.nudOld.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOld.Value = new System.Decimal(new int[] {
                                                                 14,
                                                                 0,
                                                                 0,
                                                                 0});
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(248, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Create a new LOA if the last LOA is older than";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(280, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "days";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radUsedLOA
            // 
            this.radUsedLOA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radUsedLOA.Location = new System.Drawing.Point(8, 48);
            this.radUsedLOA.Name = "radUsedLOA";
            this.radUsedLOA.Size = new System.Drawing.Size(416, 24);
            this.radUsedLOA.TabIndex = 2;
            this.radUsedLOA.Text = "Used LOAs. Append each value to an LOA unless the LOA has been inactive.";
            this.radUsedLOA.CheckedChanged += new System.EventHandler(this.radUsedLOA_CheckedChanged);
            // 
            // radEarnedAdjustments
            // 
            this.radEarnedAdjustments.Checked = true;
            this.radEarnedAdjustments.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radEarnedAdjustments.Location = new System.Drawing.Point(8, 24);
            this.radEarnedAdjustments.Name = "radEarnedAdjustments";
            this.radEarnedAdjustments.Size = new System.Drawing.Size(392, 24);
            this.radEarnedAdjustments.TabIndex = 0;
            this.radEarnedAdjustments.TabStop = true;
            this.radEarnedAdjustments.Text = "Leave Adjustments. Import each value as one adjustment.";
            // 
            // pnlLOA
            // 
            this.pnlLOA.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.ctlAdvanced,
                                                                                 this.label2});
            this.pnlLOA.Enabled = false;
            this.pnlLOA.Location = new System.Drawing.Point(24, 96);
            this.pnlLOA.Name = "pnlLOA";
            this.pnlLOA.Size = new System.Drawing.Size(392, 88);
            this.pnlLOA.TabIndex = 56;
            // 
            // nudDedup
            // 
            this.nudDedup.Enabled = false;
            this.nudDedup.Location = new System.Drawing.Point(432, 336);
            this.nudDedup.Maximum = new System.Decimal(new int[] {
                                                                     256,
                                                                     0,
                                                                     0,
                                                                     0});
            this.nudDedup.Name = "nudDedup";
            this.nudDedup.Size = new System.Drawing.Size(48, 20);
            this.nudDedup.TabIndex = 210;
            this.nudDedup.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDedup.Value = new System.Decimal(new int[] {
                                                                   7,
                                                                   0,
                                                                   0,
                                                                   0});
            // 
            // chkDedup
            // 
            this.chkDedup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDedup.Location = new System.Drawing.Point(8, 336);
            this.chkDedup.Name = "chkDedup";
            this.chkDedup.Size = new System.Drawing.Size(440, 24);
            this.chkDedup.TabIndex = 200;
            this.chkDedup.Text = "Deduplicate leave. Do not import leave if the same type has been scheduled within" +
                "";
            this.chkDedup.CheckedChanged += new System.EventHandler(this.chkDedup_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(480, 336);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(40, 24);
            this.label9.TabIndex = 220;
            this.label9.Text = "days";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.radDateNow,
                                                                                    this.dtEffective,
                                                                                    this.radDateNo,
                                                                                    this.cboDateCol,
                                                                                    this.radDateYes});
            this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox5.Location = new System.Drawing.Point(8, 8);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(344, 104);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Does the import file contain a column for \"date\"?";
            // 
            // radDateNow
            // 
            this.radDateNow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radDateNow.Location = new System.Drawing.Point(8, 72);
            this.radDateNow.Name = "radDateNow";
            this.radDateNow.Size = new System.Drawing.Size(208, 24);
            this.radDateNow.TabIndex = 6;
            this.radDateNow.Text = "No. Use today\'s date for every row";
            // 
            // dtEffective
            // 
            this.dtEffective.Enabled = false;
            this.dtEffective.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtEffective.Location = new System.Drawing.Point(208, 48);
            this.dtEffective.Name = "dtEffective";
            this.dtEffective.Size = new System.Drawing.Size(96, 20);
            this.dtEffective.TabIndex = 5;
            // 
            // radDateNo
            // 
            this.radDateNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radDateNo.Location = new System.Drawing.Point(8, 48);
            this.radDateNo.Name = "radDateNo";
            this.radDateNo.Size = new System.Drawing.Size(208, 24);
            this.radDateNo.TabIndex = 4;
            this.radDateNo.Text = "No. Use the same date for every row";
            this.radDateNo.CheckedChanged += new System.EventHandler(this.radDateNo_CheckedChanged);
            // 
            // cboDateCol
            // 
            this.cboDateCol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDateCol.Location = new System.Drawing.Point(112, 24);
            this.cboDateCol.Name = "cboDateCol";
            this.cboDateCol.Size = new System.Drawing.Size(176, 21);
            this.cboDateCol.TabIndex = 2;
            // 
            // radDateYes
            // 
            this.radDateYes.Checked = true;
            this.radDateYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radDateYes.Location = new System.Drawing.Point(8, 24);
            this.radDateYes.Name = "radDateYes";
            this.radDateYes.Size = new System.Drawing.Size(112, 24);
            this.radDateYes.TabIndex = 0;
            this.radDateYes.TabStop = true;
            this.radDateYes.Text = "Yes. Use column";
            this.radDateYes.CheckedChanged += new System.EventHandler(this.radDateYes_CheckedChanged);
            // 
            // gbNote
            // 
            this.gbNote.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.txtNote,
                                                                                 this.radNoteNo2,
                                                                                 this.radNoteNo,
                                                                                 this.cboNoteCol,
                                                                                 this.radNoteYes});
            this.gbNote.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbNote.Location = new System.Drawing.Point(8, 128);
            this.gbNote.Name = "gbNote";
            this.gbNote.Size = new System.Drawing.Size(344, 192);
            this.gbNote.TabIndex = 50;
            this.gbNote.TabStop = false;
            this.gbNote.Text = "Does the import file contain a column for \"note\"?";
            // 
            // txtNote
            // 
            this.txtNote.Enabled = false;
            this.txtNote.Location = new System.Drawing.Point(8, 96);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(328, 88);
            this.txtNote.TabIndex = 115;
            this.txtNote.Text = "";
            // 
            // radNoteNo2
            // 
            this.radNoteNo2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radNoteNo2.Location = new System.Drawing.Point(8, 72);
            this.radNoteNo2.Name = "radNoteNo2";
            this.radNoteNo2.Size = new System.Drawing.Size(272, 16);
            this.radNoteNo2.TabIndex = 110;
            this.radNoteNo2.Text = "No. Use the note below for every new entry.";
            this.radNoteNo2.CheckedChanged += new System.EventHandler(this.radNoteNo2_CheckedChanged);
            // 
            // radNoteNo
            // 
            this.radNoteNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radNoteNo.Location = new System.Drawing.Point(8, 48);
            this.radNoteNo.Name = "radNoteNo";
            this.radNoteNo.Size = new System.Drawing.Size(272, 24);
            this.radNoteNo.TabIndex = 105;
            this.radNoteNo.Text = "No. Clear the \"note\" field for every new entry.";
            // 
            // cboNoteCol
            // 
            this.cboNoteCol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNoteCol.Location = new System.Drawing.Point(112, 24);
            this.cboNoteCol.Name = "cboNoteCol";
            this.cboNoteCol.Size = new System.Drawing.Size(176, 21);
            this.cboNoteCol.TabIndex = 102;
            // 
            // radNoteYes
            // 
            this.radNoteYes.Checked = true;
            this.radNoteYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radNoteYes.Location = new System.Drawing.Point(8, 24);
            this.radNoteYes.Name = "radNoteYes";
            this.radNoteYes.Size = new System.Drawing.Size(112, 24);
            this.radNoteYes.TabIndex = 100;
            this.radNoteYes.TabStop = true;
            this.radNoteYes.Text = "Yes. Use column";
            this.radNoteYes.CheckedChanged += new System.EventHandler(this.radNoteYes_CheckedChanged);
            // 
            // chkSkipFirst
            // 
            this.chkSkipFirst.Checked = true;
            this.chkSkipFirst.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSkipFirst.Enabled = false;
            this.chkSkipFirst.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkSkipFirst.Location = new System.Drawing.Point(360, 48);
            this.chkSkipFirst.Name = "chkSkipFirst";
            this.chkSkipFirst.Size = new System.Drawing.Size(200, 24);
            this.chkSkipFirst.TabIndex = 50;
            this.chkSkipFirst.Text = "Skip first row because it is a header";
            // 
            // btnBrowse
            // 
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBrowse.Location = new System.Drawing.Point(256, 48);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(96, 24);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "&Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(72, 48);
            this.txtFile.Name = "txtFile";
            this.txtFile.ReadOnly = true;
            this.txtFile.Size = new System.Drawing.Size(176, 20);
            this.txtFile.TabIndex = 1;
            this.txtFile.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 21);
            this.label4.TabIndex = 0;
            this.label4.Text = "Import File";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbContent
            // 
            this.gbContent.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.radImportEarned,
                                                                                    this.radImportUnused,
                                                                                    this.radImportRolling,
                                                                                    this.radImportYTD,
                                                                                    this.radImportUsed});
            this.gbContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbContent.Location = new System.Drawing.Point(8, 16);
            this.gbContent.Name = "gbContent";
            this.gbContent.Size = new System.Drawing.Size(552, 104);
            this.gbContent.TabIndex = 20;
            this.gbContent.TabStop = false;
            this.gbContent.Text = "In the import file, each leave entry contains...";
            // 
            // radImportEarned
            // 
            this.radImportEarned.Checked = true;
            this.radImportEarned.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radImportEarned.Location = new System.Drawing.Point(8, 24);
            this.radImportEarned.Name = "radImportEarned";
            this.radImportEarned.Size = new System.Drawing.Size(264, 24);
            this.radImportEarned.TabIndex = 1;
            this.radImportEarned.TabStop = true;
            this.radImportEarned.Text = "Individual earned entry or total for one payroll period";
            // 
            // radImportUnused
            // 
            this.radImportUnused.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radImportUnused.Location = new System.Drawing.Point(8, 72);
            this.radImportUnused.Name = "radImportUnused";
            this.radImportUnused.Size = new System.Drawing.Size(168, 24);
            this.radImportUnused.TabIndex = 3;
            this.radImportUnused.Text = "Accumulated unused leave";
            // 
            // radImportRolling
            // 
            this.radImportRolling.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radImportRolling.Location = new System.Drawing.Point(288, 48);
            this.radImportRolling.Name = "radImportRolling";
            this.radImportRolling.Size = new System.Drawing.Size(192, 24);
            this.radImportRolling.TabIndex = 5;
            this.radImportRolling.Text = "Rolling 12 month total used leave";
            // 
            // radImportYTD
            // 
            this.radImportYTD.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radImportYTD.Location = new System.Drawing.Point(288, 24);
            this.radImportYTD.Name = "radImportYTD";
            this.radImportYTD.Size = new System.Drawing.Size(168, 24);
            this.radImportYTD.TabIndex = 4;
            this.radImportYTD.Text = "Year to date total used leave";
            // 
            // radImportUsed
            // 
            this.radImportUsed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radImportUsed.Location = new System.Drawing.Point(8, 48);
            this.radImportUsed.Name = "radImportUsed";
            this.radImportUsed.Size = new System.Drawing.Size(264, 24);
            this.radImportUsed.TabIndex = 2;
            this.radImportUsed.Text = "Individual used entry or total for one payroll period";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.tpID,
                                                                                      this.tpLeave,
                                                                                      this.tpDateNote,
                                                                                      this.tpOptions});
            this.tabControl1.Enabled = false;
            this.tabControl1.Location = new System.Drawing.Point(8, 80);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(576, 464);
            this.tabControl1.TabIndex = 52;
            this.tabControl1.Visible = false;
            // 
            // tpID
            // 
            this.tpID.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                               this.chkIgnoreMissingEmployees,
                                                                               this.cboCol1,
                                                                               this.gbID,
                                                                               this.label6});
            this.tpID.Location = new System.Drawing.Point(4, 22);
            this.tpID.Name = "tpID";
            this.tpID.Size = new System.Drawing.Size(568, 438);
            this.tpID.TabIndex = 1;
            this.tpID.Text = "Employee Identification";
            // 
            // chkIgnoreMissingEmployees
            // 
            this.chkIgnoreMissingEmployees.Checked = true;
            this.chkIgnoreMissingEmployees.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIgnoreMissingEmployees.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkIgnoreMissingEmployees.Location = new System.Drawing.Point(8, 112);
            this.chkIgnoreMissingEmployees.Name = "chkIgnoreMissingEmployees";
            this.chkIgnoreMissingEmployees.Size = new System.Drawing.Size(352, 24);
            this.chkIgnoreMissingEmployees.TabIndex = 222;
            this.chkIgnoreMissingEmployees.Text = "Ignore missing employees";
            // 
            // tpLeave
            // 
            this.tpLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.groupBox1});
            this.tpLeave.Location = new System.Drawing.Point(4, 22);
            this.tpLeave.Name = "tpLeave";
            this.tpLeave.Size = new System.Drawing.Size(568, 438);
            this.tpLeave.TabIndex = 2;
            this.tpLeave.Text = "Columns";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.pnlHourType,
                                                                                    this.radHoursMany,
                                                                                    this.radHoursType,
                                                                                    this.pnlHoursTypes,
                                                                                    this.ctlMultiplier,
                                                                                    this.label12});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(520, 424);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Does the import file contain a column for hours of leave and a column for type of" +
                " leave?";
            // 
            // pnlHourType
            // 
            this.pnlHourType.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.groupBox2,
                                                                                      this.cboType,
                                                                                      this.cboHours,
                                                                                      this.label10,
                                                                                      this.label11});
            this.pnlHourType.Location = new System.Drawing.Point(8, 56);
            this.pnlHourType.Name = "pnlHourType";
            this.pnlHourType.Size = new System.Drawing.Size(496, 104);
            this.pnlHourType.TabIndex = 30;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.ctlTypeIDX,
                                                                                    this.radXType,
                                                                                    this.radXThrow});
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(0, 48);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(456, 56);
            this.groupBox2.TabIndex = 80;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "If a type/code in the import file cannot be matched to a leave/time type in this " +
                "system then...";
            // 
            // ctlTypeIDX
            // 
            this.ctlTypeIDX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeIDX.Enabled = false;
            this.ctlTypeIDX.Location = new System.Drawing.Point(192, 24);
            this.ctlTypeIDX.MaxDropDownItems = 8;
            this.ctlTypeIDX.Name = "ctlTypeIDX";
            this.ctlTypeIDX.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeIDX.TabIndex = 151;
            // 
            // radXType
            // 
            this.radXType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radXType.Location = new System.Drawing.Point(104, 24);
            this.radXType.Name = "radXType";
            this.radXType.Size = new System.Drawing.Size(96, 24);
            this.radXType.TabIndex = 90;
            this.radXType.Text = "Use the type";
            this.radXType.CheckedChanged += new System.EventHandler(this.radXType_CheckedChanged);
            // 
            // radXThrow
            // 
            this.radXThrow.Checked = true;
            this.radXThrow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radXThrow.Location = new System.Drawing.Point(8, 24);
            this.radXThrow.Name = "radXThrow";
            this.radXThrow.Size = new System.Drawing.Size(96, 24);
            this.radXThrow.TabIndex = 85;
            this.radXThrow.TabStop = true;
            this.radXThrow.Text = "Throw an error";
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.Location = new System.Drawing.Point(192, 24);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(176, 21);
            this.cboType.TabIndex = 70;
            // 
            // cboHours
            // 
            this.cboHours.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHours.Location = new System.Drawing.Point(0, 24);
            this.cboHours.Name = "cboHours";
            this.cboHours.Size = new System.Drawing.Size(176, 21);
            this.cboHours.TabIndex = 50;
            // 
            // label10
            // 
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(96, 21);
            this.label10.TabIndex = 40;
            this.label10.Text = "Hours column";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(192, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(120, 21);
            this.label11.TabIndex = 60;
            this.label11.Text = "Type column";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radHoursMany
            // 
            this.radHoursMany.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radHoursMany.Location = new System.Drawing.Point(8, 168);
            this.radHoursMany.Name = "radHoursMany";
            this.radHoursMany.Size = new System.Drawing.Size(336, 24);
            this.radHoursMany.TabIndex = 100;
            this.radHoursMany.Text = "No, one hours column for each type like { 4.5, 8.0, 2.0 }";
            // 
            // radHoursType
            // 
            this.radHoursType.Checked = true;
            this.radHoursType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radHoursType.Location = new System.Drawing.Point(8, 24);
            this.radHoursType.Name = "radHoursType";
            this.radHoursType.Size = new System.Drawing.Size(336, 24);
            this.radHoursType.TabIndex = 20;
            this.radHoursType.TabStop = true;
            this.radHoursType.Text = "Yes, an hours column and a type column like { 4.5, VAC }";
            this.radHoursType.CheckedChanged += new System.EventHandler(this.radHoursType_CheckedChanged);
            // 
            // pnlHoursTypes
            // 
            this.pnlHoursTypes.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                        this.ctlTypeID9,
                                                                                        this.cboCol9,
                                                                                        this.ctlTypeID8,
                                                                                        this.cboCol8,
                                                                                        this.ctlTypeID7,
                                                                                        this.cboCol7,
                                                                                        this.ctlTypeID2,
                                                                                        this.ctlTypeID6,
                                                                                        this.label7,
                                                                                        this.ctlTypeID3,
                                                                                        this.cboCol3,
                                                                                        this.ctlTypeID5,
                                                                                        this.label8,
                                                                                        this.cboCol6,
                                                                                        this.cboCol2,
                                                                                        this.cboCol4,
                                                                                        this.ctlTypeID4,
                                                                                        this.cboCol5});
            this.pnlHoursTypes.Enabled = false;
            this.pnlHoursTypes.Location = new System.Drawing.Point(8, 200);
            this.pnlHoursTypes.Name = "pnlHoursTypes";
            this.pnlHoursTypes.Size = new System.Drawing.Size(368, 216);
            this.pnlHoursTypes.TabIndex = 110;
            // 
            // ctlTypeID9
            // 
            this.ctlTypeID9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID9.Location = new System.Drawing.Point(184, 192);
            this.ctlTypeID9.MaxDropDownItems = 8;
            this.ctlTypeID9.Name = "ctlTypeID9";
            this.ctlTypeID9.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID9.TabIndex = 236;
            // 
            // cboCol9
            // 
            this.cboCol9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol9.Location = new System.Drawing.Point(0, 192);
            this.cboCol9.Name = "cboCol9";
            this.cboCol9.Size = new System.Drawing.Size(176, 21);
            this.cboCol9.TabIndex = 235;
            // 
            // ctlTypeID8
            // 
            this.ctlTypeID8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID8.Location = new System.Drawing.Point(184, 168);
            this.ctlTypeID8.MaxDropDownItems = 8;
            this.ctlTypeID8.Name = "ctlTypeID8";
            this.ctlTypeID8.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID8.TabIndex = 234;
            // 
            // cboCol8
            // 
            this.cboCol8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol8.Location = new System.Drawing.Point(0, 168);
            this.cboCol8.Name = "cboCol8";
            this.cboCol8.Size = new System.Drawing.Size(176, 21);
            this.cboCol8.TabIndex = 233;
            // 
            // ctlTypeID7
            // 
            this.ctlTypeID7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTypeID7.Location = new System.Drawing.Point(184, 144);
            this.ctlTypeID7.MaxDropDownItems = 8;
            this.ctlTypeID7.Name = "ctlTypeID7";
            this.ctlTypeID7.Size = new System.Drawing.Size(176, 21);
            this.ctlTypeID7.TabIndex = 232;
            // 
            // cboCol7
            // 
            this.cboCol7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCol7.Location = new System.Drawing.Point(0, 144);
            this.cboCol7.Name = "cboCol7";
            this.cboCol7.Size = new System.Drawing.Size(176, 21);
            this.cboCol7.TabIndex = 231;
            // 
            // ctlMultiplier
            // 
            this.ctlMultiplier.Checked = true;
            this.ctlMultiplier.DecimalPlaces = 0;
            this.ctlMultiplier.FreeForm = false;
            this.ctlMultiplier.Increment = new System.Decimal(new int[] {
                                                                            1,
                                                                            0,
                                                                            0,
                                                                            0});
            this.ctlMultiplier.Location = new System.Drawing.Point(416, 224);
            this.ctlMultiplier.Maximum = new System.Decimal(new int[] {
                                                                          -1,
                                                                          -1,
                                                                          -1,
                                                                          0});
            this.ctlMultiplier.Minimum = new System.Decimal(new int[] {
                                                                          -1,
                                                                          -1,
                                                                          -1,
                                                                          -2147483648});
            this.ctlMultiplier.Name = "ctlMultiplier";
            this.ctlMultiplier.ShowCheckBox = false;
            this.ctlMultiplier.Size = new System.Drawing.Size(88, 20);
            this.ctlMultiplier.TabEnable = true;
            this.ctlMultiplier.TabIndex = 72;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(416, 200);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(88, 21);
            this.label12.TabIndex = 71;
            this.label12.Text = "Hours Divisor";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpDateNote
            // 
            this.tpDateNote.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.groupBox5,
                                                                                     this.gbNote});
            this.tpDateNote.Location = new System.Drawing.Point(4, 22);
            this.tpDateNote.Name = "tpDateNote";
            this.tpDateNote.Size = new System.Drawing.Size(568, 438);
            this.tpDateNote.TabIndex = 0;
            this.tpDateNote.Text = "Date & Note Columns";
            // 
            // tpOptions
            // 
            this.tpOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.chkTransaction,
                                                                                    this.nudDedup,
                                                                                    this.label9,
                                                                                    this.groupBox4,
                                                                                    this.gbContent,
                                                                                    this.chkDedup});
            this.tpOptions.Location = new System.Drawing.Point(4, 22);
            this.tpOptions.Name = "tpOptions";
            this.tpOptions.Size = new System.Drawing.Size(568, 438);
            this.tpOptions.TabIndex = 3;
            this.tpOptions.Text = "Import Options";
            // 
            // chkTransaction
            // 
            this.chkTransaction.Checked = true;
            this.chkTransaction.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTransaction.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkTransaction.Location = new System.Drawing.Point(8, 408);
            this.chkTransaction.Name = "chkTransaction";
            this.chkTransaction.Size = new System.Drawing.Size(352, 24);
            this.chkTransaction.TabIndex = 221;
            this.chkTransaction.Text = "Use transaction. Rollback entire import if any row fails.";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(592, 104);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 70;
            this.btnSave.Text = "&Save Settings...";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Enabled = false;
            this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLoad.Location = new System.Drawing.Point(592, 136);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(96, 24);
            this.btnLoad.TabIndex = 80;
            this.btnLoad.Text = "&Load Settings...";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // frmLeaveImport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(698, 552);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnLoad,
                                                                          this.btnSave,
                                                                          this.tabControl1,
                                                                          this.label5,
                                                                          this.btnCancel,
                                                                          this.btnImport,
                                                                          this.txtFile,
                                                                          this.label4,
                                                                          this.btnBrowse,
                                                                          this.chkSkipFirst});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLeaveImport";
            this.ShowInTaskbar = false;
            this.Text = "Import Leave Adjustments from File";
            this.Load += new System.EventHandler(this.frmLeaveImport_Load);
            this.gbID.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.pnlLOA2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOld)).EndInit();
            this.pnlLOA.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudDedup)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.gbNote.ResumeLayout(false);
            this.gbContent.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpID.ResumeLayout(false);
            this.tpLeave.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.pnlHourType.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.pnlHoursTypes.ResumeLayout(false);
            this.tpDateNote.ResumeLayout(false);
            this.tpOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Each of these small handlers enables the control tied to one radio choice.
        /// CheckedChanged fires both when a radio is checked and when it loses its check to another
        /// radio in the same group.
        /// </summary>
        private void radDateYes_CheckedChanged(object sender, System.EventArgs e)
        {
            cboDateCol.Enabled = radDateYes.Checked;
        }

        private void radDateNo_CheckedChanged(object sender, System.EventArgs e)
        {
            dtEffective.Enabled = radDateNo.Checked;
        }

        private void radNoteYes_CheckedChanged(object sender, System.EventArgs e)
        {
            cboNoteCol.Enabled = radNoteYes.Checked;
        }

        private void radNoteNo2_CheckedChanged(object sender, System.EventArgs e)
        {
            txtNote.Enabled = radNoteNo2.Checked;
        }

        private void radUsedLOA_CheckedChanged(object sender, System.EventArgs e)
        {
            bool check = radUsedLOA.Checked;
            pnlLOA.Enabled = check;
            pnlLOA2.Enabled = check;
            // Leaving LOA mode clears the category mask, so an earlier mask is not shown again if
            // LOA is checked later. GetSettings also stores 0 while the panel is disabled.
            if (!check)
                ctlAdvanced.SetMask(0);
        }

        /// <summary>
        /// Serializes the current settings with BinaryFormatter. The variable is typed
        /// LeaveImportAdvancedSettings4, but the object is the LeaveImportAdvancedSettings7 from
        /// GetSettings, and BinaryFormatter records that runtime type, which btnLoad_Click tests
        /// first.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            save.Title = "Save Settings";
            save.FileName = "importLeave.dat";
            save.Filter = "DAT|*.dat";
            DialogResult result = save.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                LeaveImportAdvancedSettings4 v = GetSettings();
                FileStream fs = new FileStream(save.FileName,FileMode.Create,FileAccess.Write);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, v); 
                fs.Close();
            }
        }

        /// <summary>
        /// Reads a settings file back, accepting any of the settings classes tested below, and
        /// makes the result both the cached user settings and the current state of the form.
        /// </summary>
        private void btnLoad_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog load = new OpenFileDialog();
            load.Title = "Load Mappings";
            load.FileName = "importMappings.dat";
            load.Filter = "DAT|*.dat";
            load.FilterIndex = 1;
            DialogResult result = load.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                FileStream fs=new FileStream(load.FileName, FileMode.Open, FileAccess.Read); 
                BinaryFormatter bf=new BinaryFormatter(); 
                // StoredObjectBinder resolves the type names stored in the file while it is
                // deserialized.
                bf.Binder = new StoredObjectBinder();
                object val = bf.Deserialize(fs);
                fs.Close();
                LeaveImportAdvancedSettings7 settings = null;
                // The tests run from the newest class down. The casts below require
                // LeaveImportAdvancedSettings7 to derive from each older class, so an older test
                // would also match a newer object, and this order must stay. An older object is
                // copied through its own CopyTo into a new LeaveImportAdvancedSettings7, and
                // members the old class lacks keep their new-object values.
                if (val is LeaveImportAdvancedSettings7)
                    settings = (LeaveImportAdvancedSettings7)val;
                else if (val is LeaveImportAdvancedSettings6)
                {
                    settings = new LeaveImportAdvancedSettings7();
                    ((LeaveImportAdvancedSettings6)val).CopyTo((LeaveImportAdvancedSettings6)settings);
                }
                else if (val is LeaveImportAdvancedSettings5)
                {
                    settings = new LeaveImportAdvancedSettings7();
                    ((LeaveImportAdvancedSettings5)val).CopyTo((LeaveImportAdvancedSettings5)settings);
                }
                else if (val is LeaveImportAdvancedSettings4)
                {
                    settings = new LeaveImportAdvancedSettings7();
                    ((LeaveImportAdvancedSettings4)val).CopyTo((LeaveImportAdvancedSettings4)settings);
                }
                else if (val is LeaveImportAdvancedSettings3)
                {
                    settings = new LeaveImportAdvancedSettings7();
                    ((LeaveImportAdvancedSettings3)val).CopyTo((LeaveImportAdvancedSettings3)settings);
                }
                else if (val is LeaveImportAdvancedSettings)
                {
                    settings = new LeaveImportAdvancedSettings7();
                    ((LeaveImportAdvancedSettings)val).CopyTo((LeaveImportAdvancedSettings)settings);
                }
                // Any other object type is refused with this message.
                if (settings == null)
                    throw new FriendlyException("The file was not in the correct format. Choose a different file.");
                m_oGlobal.UserSettings.LeaveImportAdvancedSettings = settings;
                // Both halves are applied. The column half needs a loaded file, which holds
                // because btnLoad is enabled only after a successful browse.
                ApplySettings(true, true);
            }
        }

        private void chkDedup_CheckedChanged(object sender, System.EventArgs e)
        {
            nudDedup.Enabled = chkDedup.Checked;
        }

        /// <summary>
        /// radHoursMany has no handler of its own. It switches the two panels through this one,
        /// since checking it unchecks radHoursType.
        /// </summary>
        private void radHoursType_CheckedChanged(object sender, System.EventArgs e)
        {
            pnlHourType.Enabled = radHoursType.Checked;
            pnlHoursTypes.Enabled = !radHoursType.Checked;
        }

        private void radXType_CheckedChanged(object sender, System.EventArgs e)
        {
            ctlTypeIDX.Enabled = radXType.Checked;
        }

        /// <summary>
        /// The tab control is created hidden in InitializeComponent and made visible once the form
        /// loads. It stays disabled until btnBrowse_Click loads a file.
        /// </summary>
        private void frmLeaveImport_Load(object sender, System.EventArgs e)
        {
            tabControl1.Visible = true;
        }
	}
}
