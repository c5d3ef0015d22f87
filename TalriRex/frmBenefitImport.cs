/*
 * Runs an enrollment import dialog. The constructor builds one label and column box per FieldNames
 * entry. ShowDialog(owner, global) stores the global and restores the saved options before showing
 * the form. Browse loads the file into m_tTokens and fills the boxes from its first row. Import
 * turns the boxes into a new settings object, saves it for the user, and runs the static Import on
 * an open connection. That method matches rows to employees and benefits and updates or creates
 * each enrollment.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// Benefits > Import Enrollment: reads a CSV file with one enrollment a row and writes each row
	/// into the employee's enrollment in the named benefit. The column of each field is chosen
	/// here and kept in the user's BenefitImportSettings; fields without a column keep the values
	/// the enrollment already has.
	/// </summary>
	public class frmBenefitImport : Form
	{
		/// <summary>
		/// Set only by the ShowDialog(owner, global) overload, and used by ShowColumns and
		/// btnImport_Click. The form must therefore be shown through that overload.
		/// </summary>
		private Global m_oGlobal;
		/// <summary>
		/// Holds the parsed rows and cells of the last loaded file. The first row supplies the
		/// column captions even when it is skipped during import.
		/// </summary>
		private string[][] m_tTokens = new string[0][];
		/// <summary>
		/// Indexed like FieldNames. For field i, the box's SelectedIndex minus 1 is the zero-based
		/// file column, and -1 means none.
		/// </summary>
		private ComboBox[] m_oColumnBoxes;

		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox chkSkipFirst;
		private System.Windows.Forms.GroupBox gbID;
		private System.Windows.Forms.RadioButton radSSN;
		private System.Windows.Forms.RadioButton radEmployeeID;
		private System.Windows.Forms.RadioButton radNumber;
		private System.Windows.Forms.CheckBox chkTotalMinusEmployer;
		private System.Windows.Forms.Panel pnlColumns;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The fields in the order of the column boxes; Employee and Benefit are required.
		/// </summary>
		private static readonly string[] FieldNames = {
			"Employee", "Benefit", "Volume", "Provider", "Plan", "Coverage", "Employee premium", "Employer premium",
			"Individual policy #", "Group policy #", "Eligible", "Notified", "Expires", "First enrolled",
			"Last enrolled", "Declined", "Note" };

		public frmBenefitImport()
		{
			InitializeComponent();
			m_oColumnBoxes = new ComboBox[FieldNames.Length];
			for (int i = 0; i < FieldNames.Length; i++)
			{
				Label label = new Label();
				// Rows are 24 pixels apart, and the label sits 3 pixels lower to line up with the
				// box text. For example, the last field (index 16) has its box at y 384, ending at
				// 405 inside the 408-high panel.
				label.Location = new System.Drawing.Point(0, i * 24 + 3);
				label.Size = new System.Drawing.Size(120, 16);
				label.Text = FieldNames[i] + ":";
				ComboBox box = new ComboBox();
				box.DropDownStyle = ComboBoxStyle.DropDownList;
				box.Location = new System.Drawing.Point(120, i * 24);
				box.Size = new System.Drawing.Size(200, 21);
				box.TabIndex = i;
				pnlColumns.Controls.Add(label);
				pnlColumns.Controls.Add(box);
				m_oColumnBoxes[i] = box;
			}
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			BenefitImportSettings settings = global.UserSettings.BenefitImportSettings;
			chkSkipFirst.Checked = settings.SkipFirst;
			chkTotalMinusEmployer.Checked = settings.EmployeePremiumEqualsTotalMinusEmployer;
			// If the saved value matches none of the three options, no radio button is checked,
			// and ReadSettings then falls back to EmployeeID.
			radSSN.Checked = settings.EmployeeIdentification == EmployeeIdentificationColumnEnum.SSN;
			radEmployeeID.Checked = settings.EmployeeIdentification == EmployeeIdentificationColumnEnum.EmployeeID;
			radNumber.Checked = settings.EmployeeIdentification == EmployeeIdentificationColumnEnum.EmployeeNumber;
			ShowDialog(owner);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Import CSV File";
				dialog.Filter = "CSV (*.csv)|*.csv|Text (*.txt)|*.txt|All (*.*)|*.*";
				// Cancelling leaves the previous file, column boxes and Import button as they
				// were.
				if (dialog.ShowDialog(this) != DialogResult.OK) return;
				// If LoadFile throws, the click ends here: txtFile, the column boxes and the
				// Import button are not updated.
				LoadFile(dialog.FileName);
				txtFile.Text = dialog.FileName;
			}
			ShowColumns();
			btnImport.Enabled = true;
		}

		private void LoadFile(string path)
		{
			ArrayList lines = new ArrayList();
			TextReader text;
			// Any failure to open the file becomes this one message; the original exception is not
			// kept.
			try { text = new StreamReader(path); }
			catch (Exception) { throw new FriendlyException("The system could not open the import file. Make sure that the file's path is correct and that the file is not already open in Excel."); }
			try
			{
				// The whole file is read into memory first and then parsed in one call.
				for (string line = text.ReadLine(); line != null; line = text.ReadLine())
					lines.Add(line);
				m_tTokens = Parser.ParseCSV((string[])lines.ToArray(typeof(string)), ',');
			}
			catch (ParseException exception)
			{
				throw new FriendlyException(exception.Message);
			}
			finally
			{
				// The reader is closed whether parsing succeeds or throws.
				text.Close();
			}
			// Only the first row is checked for at least two cells. Later rows may be shorter, and
			// Cell returns an empty string for any cell they lack.
			if (m_tTokens.Length == 0 || m_tTokens[0].Length < 2)
				throw new FriendlyException("The import file is not valid. You must select a file that contains one row for each enrollment, with a column for employee identification and a column for the benefit (separated by a comma).");
		}

		/// <summary>
		/// Each box lists "None" and then the file's columns, headed by the first row's text; the
		/// saved column numbers count from 0 and -1 means none.
		/// </summary>
		private void ShowColumns()
		{
			BenefitImportSettings settings = m_oGlobal.UserSettings.BenefitImportSettings;
			int[] saved = GetColumns(settings);
			for (int i = 0; i < m_oColumnBoxes.Length; i++)
			{
				ComboBox box = m_oColumnBoxes[i];
				box.Items.Clear();
				box.Items.Add("<None>");
				// Captions number columns from 1, while saved settings count from 0, so list item
				// c + 1 is column c. For a first row "SSN,Dental", the items are "<None>", "1:
				// SSN" and "2: Dental".
				for (int c = 0; c < m_tTokens[0].Length; c++)
					box.Items.Add((c + 1) + ": " + m_tTokens[0][c]);
				// A setting never saved here has no benefit column, and its other columns hold 0,
				// which is the first column: the optional ones start at none.
				int index = (i > 1 && settings.BenefitColumn.IsNull) ? 0 : saved[i] + 1;
				// A saved column outside this file falls back to none. For example, a saved 5 with
				// a three-column file gives index 6, but the list has only 4 items, so 0 is
				// chosen. With a never-saved setting, Employee gets 0 + 1, the first column, and
				// Benefit gets -1 + 1, none.
				box.SelectedIndex = (index >= 0 && index < box.Items.Count) ? index : 0;
			}
		}

		private static int[] GetColumns(BenefitImportSettings s)
		{
			// The order must match FieldNames and the indexes used in ReadSettings. A null
			// BenefitColumn becomes -1, meaning none.
			return new int[] {
				s.EmployeeColumn, s.BenefitColumn.IsNull ? -1 : s.BenefitColumn.ID, s.VolumeColumn, s.ProviderColumn,
				s.PlanColumn, s.CoverageColumn, s.EmployeePremiumColumn, s.EmployerPremiumColumn,
				s.IndividualPolicyNumberColumn, s.GroupPolicyNumberColumn, s.EligibleColumn, s.NotifiedColumn,
				s.ExpiresColumn, s.FirstEnrolledColumn, s.LastEnrolledColumn, s.DeclinedColumn, s.NoteColumn };
		}

		private BenefitImportSettings ReadSettings()
		{
			int[] c = new int[m_oColumnBoxes.Length];
			for (int i = 0; i < c.Length; i++)
				c[i] = m_oColumnBoxes[i].SelectedIndex - 1;
			// Only the employee and benefit columns are required; every other field may stay at
			// none.
			if (c[0] < 0 || c[1] < 0)
				throw new FriendlyException("Choose the columns that hold the employee and the benefit.");

			BenefitImportSettings s = new BenefitImportSettings();
			s.SkipFirst = chkSkipFirst.Checked;
			s.EmployeePremiumEqualsTotalMinusEmployer = chkTotalMinusEmployer.Checked;
			// When neither SSN nor number is checked, EmployeeID is used.
			s.EmployeeIdentification = radSSN.Checked ? EmployeeIdentificationColumnEnum.SSN :
				(radNumber.Checked ? EmployeeIdentificationColumnEnum.EmployeeNumber : EmployeeIdentificationColumnEnum.EmployeeID);
			s.EmployeeColumn = c[0];
			// c[1] is at least 0 here, so a saved BenefitColumn is never null. ShowColumns relies
			// on this to tell a saved setting from a fresh one.
			s.BenefitColumn = new NullableInt(c[1]);
			s.VolumeColumn = c[2];
			s.ProviderColumn = c[3];
			s.PlanColumn = c[4];
			s.CoverageColumn = c[5];
			s.EmployeePremiumColumn = c[6];
			s.EmployerPremiumColumn = c[7];
			s.IndividualPolicyNumberColumn = c[8];
			s.GroupPolicyNumberColumn = c[9];
			s.EligibleColumn = c[10];
			s.NotifiedColumn = c[11];
			s.ExpiresColumn = c[12];
			s.FirstEnrolledColumn = c[13];
			s.LastEnrolledColumn = c[14];
			s.DeclinedColumn = c[15];
			s.NoteColumn = c[16];
			return s;
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			BenefitImportSettings settings = ReadSettings();
			// The settings are stored before the import runs, so the column choices are kept even
			// if the import throws.
			m_oGlobal.UserSettings.BenefitImportSettings = settings;
			int imported, skipped;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				Import(connection, m_tTokens, settings, out imported, out skipped);
			// The benefits sync is refreshed once, after all rows, rather than once per row.
			m_oGlobal.Syncs.BenefitsSync2.Requery();
			StandardMsgs.Inform(this, imported + " enrollment(s) imported, " + skipped + " row(s) skipped because the employee or the benefit was not found.", "Import Complete");
		}

		/// <summary>
		/// Writes every row whose employee and benefit are found; the others are counted as
		/// skipped. The employee premium is the total less the employer premium when the setting
		/// says the file holds totals.
		/// </summary>
		public static void Import(SqlConnection openConnection, string[][] rows, BenefitImportSettings settings, out int imported, out int skipped)
		{
			// Benefit names are keyed trimmed and upper-cased, so matching ignores case and
			// surrounding spaces. If two benefits share a name, the one listed later wins.
			Hashtable benefits = new Hashtable();
			foreach (IListItem item in InsuranceBenefits.List(openConnection))
				benefits[item.Text.Trim().ToUpper()] = item.Key;

			imported = 0;
			skipped = 0;
			for (int r = settings.SkipFirst ? 1 : 0; r < rows.Length; r++)
			{
				string[] row = rows[r];
				NullableInt employeeID = Employees.GetEmployeeIDFromString(openConnection, settings.EmployeeIdentification, Cell(row, settings.EmployeeColumn).Trim());
				// A name missing from the table returns null, so the row is skipped.
				object benefitID = benefits[Cell(row, settings.BenefitColumn.ID).Trim().ToUpper()];
				if (employeeID.IsNull || benefitID == null)
				{
					skipped++;
					continue;
				}

				// An existing enrollment is updated; otherwise a new one is built. Both paths are
				// saved by the same Update call below.
				EmployeeBenefit item = EmployeeBenefits.Select(openConnection, employeeID.ID, (int)benefitID);
				if (item == null)
					item = frmEmployeeBenefit.NewEnrollment(employeeID.ID, (int)benefitID);
				// A column of -1 leaves that field untouched, so the enrollment keeps its current
				// value.
				if (settings.VolumeColumn >= 0) item.Volume = new NullableDecimal(Cell(row, settings.VolumeColumn));
				if (settings.ProviderColumn >= 0) item.Provider = Cell(row, settings.ProviderColumn);
				if (settings.PlanColumn >= 0) item.Plan = Cell(row, settings.PlanColumn);
				if (settings.CoverageColumn >= 0) item.Coverage = Cell(row, settings.CoverageColumn);
				// The employer premium is set first so the subtraction below uses this row's
				// value. For example, a total of "$1,200.00" and an employer premium of "800" give
				// an employee premium of 400. With no employer column, the enrollment's existing
				// employer premium is subtracted.
				if (settings.EmployerPremiumColumn >= 0) item.EmployerPremium = Money(Cell(row, settings.EmployerPremiumColumn));
				if (settings.EmployeePremiumColumn >= 0)
				{
					item.EmployeePremium = Money(Cell(row, settings.EmployeePremiumColumn));
					if (settings.EmployeePremiumEqualsTotalMinusEmployer)
						item.EmployeePremium -= item.EmployerPremium;
				}
				if (settings.IndividualPolicyNumberColumn >= 0) item.IndividualPolicyNumber = Cell(row, settings.IndividualPolicyNumberColumn);
				if (settings.GroupPolicyNumberColumn >= 0) item.GroupPolicyNumber = Cell(row, settings.GroupPolicyNumberColumn);
				if (settings.EligibleColumn >= 0) item.Eligible = new NullableDate(Cell(row, settings.EligibleColumn));
				if (settings.NotifiedColumn >= 0) item.Notified = new NullableDate(Cell(row, settings.NotifiedColumn));
				if (settings.ExpiresColumn >= 0) item.Expires = new NullableDate(Cell(row, settings.ExpiresColumn));
				if (settings.FirstEnrolledColumn >= 0) item.FirstEnrolled = new NullableDate(Cell(row, settings.FirstEnrolledColumn));
				if (settings.LastEnrolledColumn >= 0) item.LastEnrolled = new NullableDate(Cell(row, settings.LastEnrolledColumn));
				if (settings.DeclinedColumn >= 0) item.Declined = new NullableDate(Cell(row, settings.DeclinedColumn));
				if (settings.NoteColumn >= 0) item.Note = Cell(row, settings.NoteColumn);
				item.Update(openConnection);
				imported++;
			}
		}

		private static string Cell(string[] row, int column)
		{
			// A column past the end of a short row yields an empty string instead of an index
			// error. Cells are trimmed.
			return column < row.Length ? row[column].Trim() : "";
		}

		private static decimal Money(string text)
		{
			// Dollar signs and thousands separators are stripped first, so "$1,234.50" becomes
			// 1234.50. Text that still leaves the value null yields 0.
			NullableDecimal value = new NullableDecimal(text.Replace("$", "").Replace(",", ""));
			return value.IsNull ? 0 : value.Decimal;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Import starts disabled until a file loads. Close carries DialogResult.Cancel and is the
		/// CancelButton, so it closes the modal dialog without a handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblFile = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.chkSkipFirst = new System.Windows.Forms.CheckBox();
			this.gbID = new System.Windows.Forms.GroupBox();
			this.radSSN = new System.Windows.Forms.RadioButton();
			this.radEmployeeID = new System.Windows.Forms.RadioButton();
			this.radNumber = new System.Windows.Forms.RadioButton();
			this.chkTotalMinusEmployer = new System.Windows.Forms.CheckBox();
			this.pnlColumns = new System.Windows.Forms.Panel();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.gbID.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblFile, txtFile, btnBrowse
			// 
			this.lblFile.Location = new System.Drawing.Point(8, 11);
			this.lblFile.Size = new System.Drawing.Size(32, 16);
			this.lblFile.Text = "File:";
			this.txtFile.Location = new System.Drawing.Point(40, 8);
			this.txtFile.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(280, 20);
			this.txtFile.TabStop = false;
			this.btnBrowse.Location = new System.Drawing.Point(328, 6);
			this.btnBrowse.Size = new System.Drawing.Size(80, 24);
			this.btnBrowse.TabIndex = 0;
			this.btnBrowse.Text = "&Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// chkSkipFirst
			// 
			this.chkSkipFirst.Location = new System.Drawing.Point(8, 36);
			this.chkSkipFirst.Size = new System.Drawing.Size(200, 20);
			this.chkSkipFirst.TabIndex = 1;
			this.chkSkipFirst.Text = "Skip the first row (headings)";
			// 
			// gbID
			// 
			this.gbID.Controls.AddRange(new System.Windows.Forms.Control[] { this.radSSN, this.radEmployeeID, this.radNumber });
			this.gbID.Location = new System.Drawing.Point(8, 60);
			this.gbID.Size = new System.Drawing.Size(400, 44);
			this.gbID.TabIndex = 2;
			this.gbID.TabStop = false;
			this.gbID.Text = "Employees are identified by";
			this.radSSN.Location = new System.Drawing.Point(8, 16);
			this.radSSN.Size = new System.Drawing.Size(80, 20);
			this.radSSN.Text = "SSN";
			this.radEmployeeID.Location = new System.Drawing.Point(96, 16);
			this.radEmployeeID.Size = new System.Drawing.Size(120, 20);
			this.radEmployeeID.Text = "Employee ID";
			this.radNumber.Location = new System.Drawing.Point(224, 16);
			this.radNumber.Size = new System.Drawing.Size(140, 20);
			this.radNumber.Text = "Employee number";
			// 
			// chkTotalMinusEmployer
			// 
			this.chkTotalMinusEmployer.Location = new System.Drawing.Point(8, 108);
			this.chkTotalMinusEmployer.Size = new System.Drawing.Size(400, 20);
			this.chkTotalMinusEmployer.TabIndex = 3;
			this.chkTotalMinusEmployer.Text = "The employee premium column holds the total premium";
			// 
			// pnlColumns
			// 
			this.pnlColumns.Location = new System.Drawing.Point(8, 136);
			this.pnlColumns.Size = new System.Drawing.Size(400, 408);
			this.pnlColumns.TabIndex = 4;
			// 
			// btnImport
			// 
			this.btnImport.Enabled = false;
			this.btnImport.Location = new System.Drawing.Point(224, 552);
			this.btnImport.Size = new System.Drawing.Size(88, 24);
			this.btnImport.TabIndex = 5;
			this.btnImport.Text = "&Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(320, 552);
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			// 
			// frmBenefitImport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(416, 584);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblFile, this.txtFile, this.btnBrowse, this.chkSkipFirst, this.gbID,
				this.chkTotalMinusEmployer, this.pnlColumns, this.btnImport, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBenefitImport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Benefit Enrollment";
			this.gbID.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
