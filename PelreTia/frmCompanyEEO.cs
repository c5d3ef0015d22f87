/*
 * Collects the EEO-1 answers, a payroll period, two people and a save folder, then writes
 * fixed-width text reports to files and opens each one. ShowDialog(owner, global) stores the
 * Global and company IDs that every later step reads. The Report button then loads the selected
 * people and the locations with 50 or more employees, and alternates FillDataForReport with
 * GenerateSingleReport or GenerateMultiReport. The fill step places the location, the counts, the
 * padded parent-company strings and the answer flags in member fields, and the generate step reads
 * them. Each fill must therefore come before the report that prints it. WriteRows and WriteRow
 * format the shared employment grid for both layouts.
 */
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Data;
using System;
using WellaRia;
using PrisaTia;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelriVel;
using QuaroTo;
using WelleFen;

namespace PelreTia
{
	/// <summary>
	/// Dialog that writes the EEO-1 text reports. If more than one location has 50 or more
	/// employees, it writes a single-establishment report, a consolidated report, a headquarters
	/// page, one page per such location and a list of the smaller locations. Otherwise it writes
	/// only the single-establishment report.
	/// </summary>
	public class frmCompanyEEO : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private ctlSelectPerson ctlCertifyingOfficial;
		private ctlSelectPerson ctlContactPerson;
		private System.Windows.Forms.Button btnShowReport;
		private ctlAxPeriod ctlAxPeriod1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkFiledLastYear;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkReport2Check;
		private System.Windows.Forms.CheckBox chkReports1Check;
		private System.Windows.Forms.CheckBox chkApprentice;
		private System.Windows.Forms.CheckBox chkAffiliated;
		private System.Windows.Forms.CheckBox chkLongGov;
		private System.Windows.Forms.CheckBox chkSaveResult;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Set from the period control in btnOK_Click; used both as the range for the count query
		/// and as the printed payroll period.
		/// </summary>
		private DateTime m_Start;
		private DateTime m_Stop;
		private int m_Total = 0;
		/// <summary>
		/// Loaded from the picker selections in btnOK_Click; the reports read Title and the work
		/// address and phone fields from these.
		/// </summary>
		private PersonSelect m_CertifyingOfficial;
		private PersonSelect m_ContactPerson;
		/// <summary>
		/// The location being printed; each FillDataForReport call replaces it, so it always
		/// matches the most recent fill.
		/// </summary>
		private LocationX m_CompanyLocation;
		private ctlBrowseFileDialog ctlBrowseFileDialog1;
		/// <summary>
		/// Assigned only by the custom ShowDialog; the click handlers and every query dereference
		/// it.
		/// </summary>
		private Global m_oGlobal;
		/// <summary>
		/// Company identifiers read once per ShowDialog and printed in every report header:
		/// EEOCompany, NAICS, SIC, DUNS and EmployerID.
		/// </summary>
		private CompanyIDs m_oIDs;
		/// <summary>
		/// Count table for the current fill, replaced on every FillDataForReport call; WriteRows
		/// reads its rows by position and WriteRow reads its columns by name.
		/// </summary>
		private DataTable m_EmployeeCount;
		/// <summary>
		/// These four parent-company strings are stored already padded to report widths; single
		/// mode in GenerateSingleReport overwrites them until the next fill.
		/// </summary>
		private string m_CompanyParentName;
		private string m_CompanyParentAddress;
		private string m_CompanyParentCityCounty;
		private string m_CompanyParentStateZip;
		/// <summary>
		/// Must be loaded before the first FillDataForReport, whose save condition reads its row
		/// count.
		/// </summary>
		private DataTable m_LocationsGreaterThan50;
		/// <summary>
		/// Total page count printed as "of N" in the multi-establishment layout; set in btnOK_Click
		/// before any page that prints it.
		/// </summary>
		private int m_TotalPage;

		/// <summary>
		/// Yes/no answers print as 'Y' or 'N'. The two certification boxes print as 'X' or a blank
		/// inside brackets.
		/// </summary>
		private char m_checkEmployee100 = 'N';
		private char m_checkAffiliated = 'N';
		private char m_checkLongGov = 'N';
		private char m_checkedFiledLastYear = 'N';
		private char m_checkedApprentice = 'N';
		private char m_checkedReports1 = ' ';
		private char m_checkedReport2 = ' ';
		/// <summary>
		/// True selects the "PAGE 1" label and the own-company address block in
		/// GenerateSingleReport; false selects the consolidated layout.
		/// </summary>
		private bool m_Single = true;
		/// <summary>
		/// Folder taken from the browse control; every file name below starts with a backslash and
		/// is concatenated to it.
		/// </summary>
		private string m_SaveFolder;
		private System.Windows.Forms.Button btnParentCompany;

		/// <summary>
		/// Only builds the controls; the ShowDialog(owner, global) overload must be used to supply
		/// the Global before any button is pressed.
		/// </summary>
		public frmCompanyEEO()
		{
			InitializeComponent();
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

		/// <summary>
		/// Designer layout. It wires the Report button to btnOK_Click, the Parent Company button to
		/// its dialog and the two certification boxes to their exclusion handlers. Cancel closes
		/// the modal dialog through its DialogResult and needs no handler.
		/// </summary>
		private void InitializeComponent()
		{
      this.label7 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.btnShowReport = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.ctlCertifyingOfficial = new ctlSelectPerson();
      this.ctlContactPerson = new ctlSelectPerson();
      this.ctlAxPeriod1 = new ctlAxPeriod();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.chkFiledLastYear = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chkReport2Check = new System.Windows.Forms.CheckBox();
      this.chkReports1Check = new System.Windows.Forms.CheckBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.chkApprentice = new System.Windows.Forms.CheckBox();
      this.chkAffiliated = new System.Windows.Forms.CheckBox();
      this.chkLongGov = new System.Windows.Forms.CheckBox();
      this.chkSaveResult = new System.Windows.Forms.CheckBox();
      this.label4 = new System.Windows.Forms.Label();
      this.ctlBrowseFileDialog1 = new PrisaTia.ctlBrowseFileDialog();
      this.btnParentCompany = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(288, 6);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(88, 20);
      this.label7.TabIndex = 7;
      this.label7.Text = "Contact Person";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(0, 6);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(96, 20);
      this.label1.TabIndex = 18;
      this.label1.Text = "Certifying Official";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnShowReport
      // 
      this.btnShowReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnShowReport.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnShowReport.Location = new System.Drawing.Point(456, 404);
      this.btnShowReport.Name = "btnShowReport";
      this.btnShowReport.Size = new System.Drawing.Size(96, 24);
      this.btnShowReport.TabIndex = 11;
      this.btnShowReport.Text = "Report...";
      this.btnShowReport.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnCancel.Location = new System.Drawing.Point(352, 404);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(96, 24);
      this.btnCancel.TabIndex = 12;
      this.btnCancel.Text = "&Cancel";
      // 
      // ctlCertifyingOfficial
      // 
      this.ctlCertifyingOfficial.Location = new System.Drawing.Point(104, 6);
      this.ctlCertifyingOfficial.Name = "ctlCertifyingOfficial";
      this.ctlCertifyingOfficial.Size = new System.Drawing.Size(178, 26);
      this.ctlCertifyingOfficial.TabIndex = 1;
      // 
      // ctlContactPerson
      // 
      this.ctlContactPerson.Location = new System.Drawing.Point(376, 6);
      this.ctlContactPerson.Name = "ctlContactPerson";
      this.ctlContactPerson.Size = new System.Drawing.Size(178, 26);
      this.ctlContactPerson.TabIndex = 2;
      // 
      // ctlAxPeriod1
      // 
      this.ctlAxPeriod1.Location = new System.Drawing.Point(96, 16);
      this.ctlAxPeriod1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.ctlAxPeriod1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.ctlAxPeriod1.Name = "ctlAxPeriod1";
      this.ctlAxPeriod1.ShowCheckBoxStart = false;
      this.ctlAxPeriod1.ShowCheckBoxStop = false;
      this.ctlAxPeriod1.Size = new System.Drawing.Size(242, 21);
      this.ctlAxPeriod1.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.ctlAxPeriod1.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.ctlAxPeriod1.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.ctlAxPeriod1.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.ctlAxPeriod1.TabIndex = 3;
      this.ctlAxPeriod1.ToText = "to";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 16);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(80, 21);
      this.label2.TabIndex = 23;
      this.label2.Text = "Payroll period";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label3
      // 
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label3.Location = new System.Drawing.Point(6, 40);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(456, 30);
      this.label3.TabIndex = 24;
      this.label3.Text = "Government note: Employment data must be used from one (1) payroll period during " +
        "the third quarter (July, August or September) of the current survey year.";
      // 
      // chkFiledLastYear
      // 
      this.chkFiledLastYear.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
      this.chkFiledLastYear.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkFiledLastYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkFiledLastYear.Location = new System.Drawing.Point(8, 120);
      this.chkFiledLastYear.Name = "chkFiledLastYear";
      this.chkFiledLastYear.Size = new System.Drawing.Size(323, 18);
      this.chkFiledLastYear.TabIndex = 4;
      this.chkFiledLastYear.Text = "B) 2c. Was an EEO-1 Report filed for this establishment last year?";
      this.chkFiledLastYear.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkReport2Check,
            this.chkReports1Check});
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox1.Location = new System.Drawing.Point(8, 288);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(546, 61);
      this.groupBox1.TabIndex = 10;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Check one";
      // 
      // chkReport2Check
      // 
      this.chkReport2Check.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkReport2Check.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkReport2Check.Location = new System.Drawing.Point(8, 37);
      this.chkReport2Check.Name = "chkReport2Check";
      this.chkReport2Check.Size = new System.Drawing.Size(528, 18);
      this.chkReport2Check.TabIndex = 12;
      this.chkReport2Check.Text = "G) 2. This report is accurate and was prepared in accordance with the instruction";
      this.chkReport2Check.CheckedChanged += new System.EventHandler(this.chkReport2Check_CheckedChanged);
      // 
      // chkReports1Check
      // 
      this.chkReports1Check.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkReports1Check.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkReports1Check.Location = new System.Drawing.Point(8, 18);
      this.chkReports1Check.Name = "chkReports1Check";
      this.chkReports1Check.Size = new System.Drawing.Size(534, 19);
      this.chkReports1Check.TabIndex = 11;
      this.chkReports1Check.Text = "G) 1. All reports are accurate and were prepared in accordance with the instructi" +
        "on (check on Consolidated Report only)";
      this.chkReports1Check.CheckedChanged += new System.EventHandler(this.chkReports1Check_CheckedChanged);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlAxPeriod1,
            this.label3,
            this.label2});
      this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox2.Location = new System.Drawing.Point(8, 32);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(474, 72);
      this.groupBox2.TabIndex = 3;
      this.groupBox2.TabStop = false;
      // 
      // chkApprentice
      // 
      this.chkApprentice.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
      this.chkApprentice.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkApprentice.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkApprentice.Location = new System.Drawing.Point(8, 208);
      this.chkApprentice.Name = "chkApprentice";
      this.chkApprentice.Size = new System.Drawing.Size(323, 18);
      this.chkApprentice.TabIndex = 7;
      this.chkApprentice.Text = "D) 2. Does this establishment employ apprentices?";
      this.chkApprentice.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      // 
      // chkAffiliated
      // 
      this.chkAffiliated.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
      this.chkAffiliated.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkAffiliated.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkAffiliated.Location = new System.Drawing.Point(8, 136);
      this.chkAffiliated.Name = "chkAffiliated";
      this.chkAffiliated.Size = new System.Drawing.Size(544, 24);
      this.chkAffiliated.TabIndex = 5;
      this.chkAffiliated.Text = "C) 2. Is your company affiliated through common ownership and/or centralized mana" +
        "gement with other entities in an enterprise with a m_Total employment of 100 or m" +
        "ore?";
      this.chkAffiliated.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      // 
      // chkLongGov
      // 
      this.chkLongGov.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
      this.chkLongGov.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkLongGov.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkLongGov.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
      this.chkLongGov.Location = new System.Drawing.Point(8, 160);
      this.chkLongGov.Name = "chkLongGov";
      this.chkLongGov.Size = new System.Drawing.Size(544, 48);
      this.chkLongGov.TabIndex = 6;
      this.chkLongGov.Text = @"C) 3. Does the company or any of its establishments (a) have 50 or more employees AND (b) is not exempt as provided by 41 CFR 60-1.5, AND either (1) is a prime government contractor or first-tier subcontractor, and has a contract, subcontract, or purchase order amounting to $50,000 or more, or (2) serves as a depository of Government funds in any amount or is a financial Institution which is an issuing and paying agent for U.S. savings Bonds and Savings Notes?";
      this.chkLongGov.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      // 
      // chkSaveResult
      // 
      this.chkSaveResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.chkSaveResult.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkSaveResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.chkSaveResult.Location = new System.Drawing.Point(13, 404);
      this.chkSaveResult.Name = "chkSaveResult";
      this.chkSaveResult.Size = new System.Drawing.Size(235, 19);
      this.chkSaveResult.TabIndex = 10;
      this.chkSaveResult.Text = "Save result for next year\'s EEO-1 Report";
      // 
      // label4
      // 
      this.label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label4.Location = new System.Drawing.Point(0, 439);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(560, 18);
      this.label4.TabIndex = 32;
      this.label4.Text = "Note: Report will be opened in Notepad, so make sure the \"Word Wrap\" option under" +
        " Format in Notepad is checked off";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ctlBrowseFileDialog1
      // 
      this.ctlBrowseFileDialog1.Location = new System.Drawing.Point(8, 360);
      this.ctlBrowseFileDialog1.Name = "ctlBrowseFileDialog1";
      this.ctlBrowseFileDialog1.Path = "C:\\";
      this.ctlBrowseFileDialog1.Size = new System.Drawing.Size(544, 24);
      this.ctlBrowseFileDialog1.TabIndex = 33;
      // 
      // btnParentCompany
      // 
      this.btnParentCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnParentCompany.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnParentCompany.Location = new System.Drawing.Point(8, 232);
      this.btnParentCompany.Name = "btnParentCompany";
      this.btnParentCompany.Size = new System.Drawing.Size(144, 24);
      this.btnParentCompany.TabIndex = 8;
      this.btnParentCompany.Text = "&Parent Company...";
      this.btnParentCompany.Click += new System.EventHandler(this.btnParentCompany_Click);
      // 
      // frmCompanyEEO
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(558, 456);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.btnParentCompany,
                                                                  this.ctlBrowseFileDialog1,
                                                                  this.label4,
                                                                  this.chkSaveResult,
                                                                  this.chkLongGov,
                                                                  this.chkAffiliated,
                                                                  this.chkApprentice,
                                                                  this.groupBox2,
                                                                  this.groupBox1,
                                                                  this.chkFiledLastYear,
                                                                  this.ctlCertifyingOfficial,
                                                                  this.btnCancel,
                                                                  this.btnShowReport,
                                                                  this.label1,
                                                                  this.ctlContactPerson,
                                                                  this.label7});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmCompanyEEO";
      this.ShowInTaskbar = false;
      this.Text = "EEO Report Information";
      this.groupBox1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Must be used instead of the inherited ShowDialog. It sets m_oGlobal, which every later query
    /// needs, and loads both person pickers, including hidden and terminated people.
    /// </summary>
    public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			// Both pickers get the Global before the Requery calls below use them.
			this.ctlCertifyingOfficial.Init(global);
			this.ctlContactPerson.Init(global);
			using ( SqlConnection openConnection = m_oGlobal.OpenConnection() )
			{
        // Runs before any other query on this connection; if it throws, nothing below runs and the
        // dialog is never shown.
        Company.InsureServerVersionThrowError(openConnection, 79);
        ctlCertifyingOfficial.Requery(NullableInt.Null, SelectPersonOptionEnum.IncludeHidden |  SelectPersonOptionEnum.IncludeTerminated);
        ctlContactPerson.Requery(NullableInt.Null, SelectPersonOptionEnum.IncludeHidden | SelectPersonOptionEnum.IncludeTerminated);
        // Read once here and kept for every report produced while this dialog is open.
        m_oIDs = CompanyIDs.Select(openConnection);
			}
			{
        // Defaults the save folder to My Documents on every call, replacing the designer's C:\.
        DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
				this.ctlBrowseFileDialog1.Path = di.FullName;
				// Blocks until the dialog closes, through Close in btnOK_Click or through Cancel;
				// the result is not returned to the caller.
				base.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Validates input, then produces every file for the run over one connection. If more than
		/// one location has 50 or more employees, it writes the single-establishment, consolidated,
		/// headquarters, per-location and small-location files in that order. Otherwise it writes
		/// only the single-establishment file.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// SelectedID.ID below is only read after this guard.
			if (ctlCertifyingOfficial.IsUnspecified || this.ctlContactPerson.IsUnspecified)
			{
				StandardMsgs.Err("Please select both Certifying Official and Contact Person name before continuing", "No employee selected");
				// Returning here leaves the dialog open so the user can pick the missing person.
				return;
			}
			// Date drops the time part, so the printed period and the count query use whole days.
			m_Start = this.ctlAxPeriod1.Start.Date;
			m_Stop = this.ctlAxPeriod1.Stop.Date;

			// Only checks that both dates share a year and fall in July to September. It does not
			// compare against the current year, and the user may go on anyway.
			if ((m_Start.Year != m_Stop.Year)
				|| (!(m_Start.Month == 7 || m_Start.Month == 8 || m_Start.Month == 9) || !(m_Stop.Month == 7 || m_Stop.Month == 8 || m_Stop.Month == 9)))
			{
				// Any answer other than No continues. For example, a period from the last days of
				// June into July fails because the start month is 6, and choosing Yes still runs
				// the report.
				DialogResult dr = StandardMsgs.Ask("For the report to be official, the payroll period must be from the third quarter (July, August or September) of the current survey year. Do you want to run the report anyway?", "Invalid Payroll Period");
				if (dr == DialogResult.No)
					return;
			}
			// The path is not checked here. A bad folder only surfaces when the first file is
			// written.
			m_SaveFolder = this.ctlBrowseFileDialog1.Path;

			using ( SqlConnection openConnection = m_oGlobal.OpenConnection() )
			{
				// SelectedID.ID is safe to read because of the guard above; the work records
				// supply the title, address and phone lines printed in the certification section.
				m_CertifyingOfficial = People.SelectWork(openConnection, ctlCertifyingOfficial.SelectedID.ID);
				m_ContactPerson = People.SelectWork(openConnection, ctlContactPerson.SelectedID.ID);
				// The reader is copied into a table and closed before the next query, since a
				// SqlConnection without multiple active result sets allows only one open reader.
				using ( IDataReader dr = Locations.ListLocationsGreaterThan50AsReader(openConnection) )
				{
					m_LocationsGreaterThan50 = Data.ConvertDataReaderToDataTable(dr);
				}
				// A null location fills company-wide counts with the headquarters address, which
				// every branch below starts from.
				this.FillDataForReport(openConnection, new NullableInt());
				// Zero or one location with 50 or more employees takes the single-report branch.
				this.m_TotalPage = m_LocationsGreaterThan50.Rows.Count;
				if (m_TotalPage > 1)
				{
					// Only the multi branch below sets m_Single to false. An earlier click that
					// threw after that point would leave it false, so it is reset here to give the
					// first file the single-establishment layout.
					m_Single = true;
					// Prints the company-wide counts from the fill just above.
					this.GenerateSingleReport("SINGLE-ESTABLISHMENT EMPLOYER REPORT");
					// Page numbering: consolidated is page 1, headquarters page 2, and
					// establishment i is page i + 3. With 3 locations of 50 or more, the total is
					// 5 and the last establishment is page 5 of 5. The single report runs before
					// the +2 but prints no total, so it is unaffected.
					this.m_TotalPage += 2;  // Add Single Estab and Consolidated Report
					// False switches the page label to "PAGE 1 of N" and skips the own-company
					// overwrite in GenerateSingleReport.
					m_Single = false;
					// The second company-wide fill restores the parent-company strings that single
					// mode overwrote. Because the location is null and more than one large
					// location exists, this fill does not save results.
					this.FillDataForReport(openConnection, new NullableInt());
					this.GenerateSingleReport("       CONSOLIDATED REPORT");
					// FillDataForReport re-reads the parent company fields on every call. This
					// loads the headquarters location and its counts.
					this.FillDataForReport(openConnection, new NullableInt(m_oGlobal.CompanySettings.HeadquartersID));
					// Headquarters is page 2, matching the numbering described above; its counts
					// come from the fill on the previous line.
					this.GenerateMultiReport("HEADQUARTERS UNIT REPORT", 2);
					for (int i = 0; i < m_LocationsGreaterThan50.Rows.Count; i++)
					{
						// Each row's LocationID drives one fill and one establishment page, so
						// pages 3 onward follow the row order of the query result.
						this.FillDataForReport(openConnection, new NullableInt(m_LocationsGreaterThan50.Rows[i]["LocationID"]));
						this.GenerateMultiReport("INDIVIDUAL ESTABLISHMENT REPORT", i + 3);
					}
					// Written last and carries no page number, so it is not counted in
					// m_TotalPage.
					this.GenerateLessThan50(openConnection);
				}
				else
					this.GenerateSingleReport("SINGLE-ESTABLISHMENT EMPLOYER REPORT");
			}
			// Reached only if every file was written; an exception leaves the dialog open.
			Close();
		}
		/// <summary>
		/// Writes a plain list of the locations below 50 employees, one line per row with its List
		/// As name and EmployeeCount, to its own file, then opens it.
		/// </summary>
		private void GenerateLessThan50(SqlConnection openConnection)
		{
			DataTable table;
			// Same as above: the reader is closed before anything else runs on this connection.
			using ( IDataReader idr = Locations.ListLocationsLessThan50AsReader(openConnection) )
			{
				table = Data.ConvertDataReaderToDataTable(idr);
			}
			StringWriter text = new StringWriter();
			text.WriteLine("These locations employ less than 50 employees, therefore they are not included in the multi-establishment report.");
			text.WriteLine();
			text.WriteLine();
			text.WriteLine(StringUtilities.LeftAlignText("Location", 15) + StringUtilities.LeftAlignText("# of employees", 20));
			text.WriteLine(StringUtilities.LeftAlignText("========", 15) + StringUtilities.LeftAlignText("==============", 20));
			foreach (DataRow row in table.Rows)
			{
				text.WriteLine(StringUtilities.LeftAlignText(row["List As"].ToString(), 20) + StringUtilities.RightAlignText(row["EmployeeCount"].ToString(), 2));
			}
			// The name carries its own leading backslash and is appended to the folder as is.
			string fileName = @"\LocationsLessThan50Employees.txt";
			// This method has no try/catch like GenerateSingleReport, so a write failure reaches
			// btnOK_Click unwrapped and Close there is skipped.
			using ( StreamWriter sw = File.CreateText(m_SaveFolder + fileName) )
			{
				sw.Write(text.ToString());
				sw.Close();
				// Close has already flushed the file, so the viewer sees the full text.
				Process.Start(m_SaveFolder + fileName);
			}
		}
		/// <summary>
		/// Loads the location and its employee counts for the period. A null locationID counts
		/// company-wide and takes the headquarters address. It then refreshes the parent company
		/// fields and the answer flags.
		/// </summary>
		private void FillDataForReport(SqlConnection openConnection, NullableInt locationID)
		{
			// Both branches set the location and the count table together, so the two always
			// describe the same scope.
			if (locationID.IsNull)
			{
				m_CompanyLocation = Locations.Select(openConnection, m_oGlobal.CompanySettings.HeadquartersID);
				// Passing NullableInt.Null asks for counts across the whole company, while the
				// address still comes from the headquarters location.
				m_EmployeeCount = Employees.ListEmployeeCountEEO(openConnection, m_Start, m_Stop, NullableInt.Null);
			}
			else
			{
				m_CompanyLocation = Locations.Select(openConnection, locationID.ID);
				m_EmployeeCount = Employees.ListEmployeeCountEEO(openConnection, m_Start, m_Stop, locationID);
			}

			// Read on every call, so the parent strings are rebuilt each time and undo any
			// overwrite from single mode.
			CompanyParent parent = CompanyParent.Select(openConnection);

			// Fixed widths keep the report columns aligned: 35 for name and address, 15 + 5 spaces
			// + 15 = 35 for city and county, 9 for state and zip.
			m_CompanyParentName = StringUtilities.LeftAlignText(parent.Name, 35);
			m_CompanyParentAddress = StringUtilities.LeftAlignText(parent.Address + " " + parent.AddressCont, 35);
			m_CompanyParentCityCounty = StringUtilities.LeftAlignText(parent.City, 15) + "     " + StringUtilities.LeftAlignText(parent.County, 15);
			m_CompanyParentStateZip = StringUtilities.LeftAlignText(parent.State + "  " + parent.Zip, 9);

			// Save the result in the EEORace column if "Save Result at end of report" is checked; a
			// single-establishment company's company-wide result goes under its headquarters
			if (this.chkSaveResult.Checked && (!locationID.IsNull || m_LocationsGreaterThan50.Rows.Count <= 1))
			{
				// With the twelve rows WriteRows prints, Count - 2 is row 10, the TOTAL line, not
				// the PREVIOUS REPORTED TOTAL line after it. A table with fewer than two rows
				// throws here.
				int row = this.m_EmployeeCount.Rows.Count - 2;
				// Only this one row is saved; the other job-category rows are not written back.
				DataRow tableInfo = this.m_EmployeeCount.Rows[row];

				// Each counted column produces one update call. A run that saves several locations
				// therefore makes one batch of calls per location.
				foreach (DataColumn dc in m_EmployeeCount.Columns)
				{
					string column = dc.ColumnName;
					if (column != "T" && column != "RowID")
					{
						// A name that does not end in "M" is treated as female.
						bool isMale = column.EndsWith("M");
						// Column names are "<id>.M" or "<id>.F", so dropping the last two
						// characters leaves the id: "3.F" gives 3, female. Any other column
						// besides "T" and the pivot's "RowID" makes int.Parse throw, and each
						// cell must hold a boxed int for the cast below.
						int eeoID = int.Parse(column.Substring(0, column.Length - 2));
						// The company-wide result is stored under the headquarters ID, which the
						// condition above allows only when there is at most one large location.
						Locations.UpdateLocationRaceEEO(openConnection, locationID.IsNull ? m_oGlobal.CompanySettings.HeadquartersID : locationID.ID, eeoID, isMale, (int)tableInfo[dc]);
					}
				} // foreach
			} // If checked Save Result at end of report

			// These flags are only ever raised, never lowered, so once set they hold for every
			// later report in the same run.
			if (this.m_Total > 100)
				m_checkEmployee100 = 'Y';
			// Each flag is printed as-is by both report layouts, so it must be set before the
			// generate call that follows this fill.
			if (this.chkAffiliated.Checked)
				m_checkAffiliated = 'Y';
			if (this.chkLongGov.Checked)
				m_checkLongGov = 'Y';
			if (this.chkFiledLastYear.Checked)
				m_checkedFiledLastYear = 'Y';
			if (this.chkApprentice.Checked)
				m_checkedApprentice = 'Y';
			if (this.chkReports1Check.Checked)
				m_checkedReports1 = 'X';
			if (this.chkReport2Check.Checked)
				m_checkedReport2 = 'X';
		}

		/// <summary>
		/// Keeps the two certification boxes exclusive. Clearing the other box fires its handler
		/// again, but its condition is then false, so there is no loop.
		/// </summary>
		private void chkReports1Check_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkReports1Check.Checked && this.chkReport2Check.Checked)
				this.chkReport2Check.Checked = false;
		}

		/// <summary>
		/// Same exclusion rule as the handler above, applied from the other box.
		/// </summary>
		private void chkReport2Check_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkReport2Check.Checked && this.chkReports1Check.Checked)
				this.chkReports1Check.Checked = false;
		}

		/// <summary>
		/// Builds one full report in the single-establishment layout from the member fields set by
		/// the latest fill. It writes the header, sections B and C, section E with the wrapped
		/// description, the employment grid, the other questions, certification and contact. The
		/// title chooses the file name.
		/// </summary>
		private void GenerateSingleReport(string Title)
		{
			StringWriter text = new StringWriter();
			string page;
			// The single-establishment file prints no total because it is not part of the numbered
			// set.
			if (m_Single)
				page = "   PAGE   1";
			else
				page = "PAGE 1 of " + m_TotalPage.ToString();

			// Both the CO= and U= lines print the EEOCompany value, right-aligned to 8 characters.
			text.WriteLine("       CO=" + StringUtilities.RightAlignText(m_oIDs.EEOCompany, 8) + "                           EQUAL EMPLOYMENT OPPORTUNITY                                                " + page);
			// The year printed is the clock year at run time, not the year of the payroll period.
			text.WriteLine("        U=" + StringUtilities.RightAlignText(m_oIDs.EEOCompany, 8) + "                      " + DateTime.Now.Year + " EMPLOYER INFORMATION REPORT EEO-1");
			// NAICS is padded to 6 characters and SIC to 4, with the title on the same line.
			text.WriteLine("NAICS/SIC=" + StringUtilities.RightAlignText(m_oIDs.NAICS, 6) + "/" + StringUtilities.RightAlignText(m_oIDs.SIC, 4) + "                     " + Title);
			text.WriteLine("                                                                                         SECTION C - TEST FOR FILING REQUIREMENT");
			text.WriteLine("SECTION B - COMPANY IDENTIFICATION                                                                                              ");
			// The three section C answers print as their stored 'Y' or 'N' characters.
			text.WriteLine("                                                                                         1-" + m_checkEmployee100 + "  2-" + m_checkAffiliated + 
				"  3-" + m_checkLongGov + "  DUNS NO.: " + StringUtilities.RightAlignText(m_oIDs.DUNS, 11));
			// Single mode replaces the parent fields with the company's own name and headquarters
			// address. They stay replaced until the next FillDataForReport.
			if (this.m_Single)
			{
				m_CompanyParentName = StringUtilities.LeftAlignText(m_oGlobal.CompanySettings.Company, 35);
				m_CompanyParentAddress = StringUtilities.LeftAlignText(m_CompanyLocation.Address + " " + m_CompanyLocation.Address2, 35);
				m_CompanyParentCityCounty = StringUtilities.LeftAlignText(m_CompanyLocation.City + "    " + m_CompanyLocation.County, 35);
				m_CompanyParentStateZip = StringUtilities.LeftAlignText(m_CompanyLocation.State + "  " + m_CompanyLocation.Zip, 9);
			}
			// The left column is the parent (or own company, in single mode) and the right column,
			// 2.a, is always the company name from settings.
			text.WriteLine("1. " + m_CompanyParentName  + "     2.a. " + StringUtilities.LeftAlignText(m_oGlobal.CompanySettings.Company, 35));
			text.WriteLine("   " + m_CompanyParentAddress  + "          " + StringUtilities.LeftAlignText(m_CompanyLocation.Address + " " + m_CompanyLocation.Address2, 35) + "      SECTION E - ESTABLISHMENT INFORMATION    ");
			text.WriteLine("   " + m_CompanyParentCityCounty           + "          " + StringUtilities.LeftAlignText(m_CompanyLocation.City, 15) + "  "  + StringUtilities.LeftAlignText(m_CompanyLocation.County, 17));
			// Write without a newline: the line ends with "1-", and the first description slice
			// written next completes it.
			text.Write("   " + m_CompanyParentStateZip            + "                                    " + StringUtilities.LeftAlignText(m_CompanyLocation.State, 2) + "  " + StringUtilities.LeftAlignText(m_CompanyLocation.Zip, 5) + "        2.b. EI=" + StringUtilities.RightAlignText(m_oIDs.EmployerID, 9) + "       1-");
			// The description is cut into four 41-character slices at the right of the next four
			// lines, and anything past 164 characters is dropped. For 100 characters the slices
			// are 0–40, 41–81, 82–99, then blank. Description must not be null.
			if (m_CompanyLocation.Description.Length > 41)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(0, 41), 41));
			else
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description, 41));
			text.Write("                                                                                          ");
			if (m_CompanyLocation.Description.Length > 82)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(41, 41), 41));
			else if (m_CompanyLocation.Description.Length > 41)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(41, m_CompanyLocation.Description.Length - 41), 41));
			else
				text.WriteLine(StringUtilities.LeftAlignText("", 41));
			text.Write("                                           2.c.- " + m_checkedFiledLastYear + " (WAS AN EEO-1 REPORT FILED FOR          ");
			if (m_CompanyLocation.Description.Length > 123)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(82, 41), 41));
			else if (m_CompanyLocation.Description.Length > 82)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(82, m_CompanyLocation.Description.Length - 82), 41));
			else
				text.WriteLine(StringUtilities.LeftAlignText("", 41));
			text.Write("                                                    THIS ESTABLISHMENT LAST YEAR?)         ");
			if (m_CompanyLocation.Description.Length > 164)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(123, 41), 41));
			else if (m_CompanyLocation.Description.Length > 123)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(123, m_CompanyLocation.Description.Length - 123), 41));
			else
				text.WriteLine(StringUtilities.LeftAlignText("", 41));
			// Throws if the count table has fewer than 12 rows or lacks a column WriteRow reads.
			WriteRows(text, m_EmployeeCount);
			text.WriteLine();
			text.WriteLine();
			text.WriteLine("* OTHER QUESTIONS *");
			text.WriteLine();
			// Both dates print as MM/dd/yyyy.
			text.WriteLine("1 - " + m_Start.ToString("MM/dd/yyyy") + " THRU " + m_Stop.ToString("MM/dd/yyyy") + " (DATE(S) OF PAYROLL PERIOD USED)    2 - " + m_checkedApprentice + " (DOES THIS ESTABLISHMENT EMPLOY APPRENTICES?)");
			text.WriteLine();
			text.WriteLine();
			text.WriteLine("SECTION G - CERTIFICATION");
			text.WriteLine();
			// The certification marks print between the brackets as 'X' or a blank.
			text.WriteLine("CHECK    1 - [ " + m_checkedReports1 + "] ALL REPORTS ARE ACCURATE AND WERE PREPARED IN ACCORDANCE WITH THE INSTRUCTIONS (CHECK ON CONSOLIDATED REPORT ONLY)");
			text.WriteLine(" ONE     2 - [ " + m_checkedReport2 + "] THIS REPORT IS ACCURATE AND WAS PREPARED IN ACCORDANCE WITH INSTRUCTIONS");
			text.WriteLine();
			// The printed name is the picker's display text, while the title comes from the work
			// record loaded in btnOK_Click.
			text.WriteLine("CERTIFYING OFFICIAL: " + StringUtilities.LeftAlignText(ctlCertifyingOfficial.SelectedText, 26) + "  TITLE: " +
				StringUtilities.LeftAlignText(this.m_CertifyingOfficial.Title, 26) + "  SIGNATURE:                        DATE: " + System.DateTime.Now.ToShortDateString());
			text.WriteLine();
			// The contact's work address, city, state, zip, phone and extension are padded to
			// fixed widths so the columns line up.
			text.WriteLine("PERSON TO CONTACT REGARDING THIS REPORT: " + StringUtilities.LeftAlignText(ctlContactPerson.SelectedText, 34) +  
				"  STREET ADDRESS: " + StringUtilities.LeftAlignText(m_ContactPerson.WorkAddress + " " + m_ContactPerson.WorkAddress2, 39));
			text.WriteLine();
			text.WriteLine("TITLE: " + StringUtilities.LeftAlignText(this.m_ContactPerson.Title, 29) + "  CITY/ST: " + StringUtilities.LeftAlignText(this.m_ContactPerson.WorkCity, 13) +
				"  " + StringUtilities.LeftAlignText(m_ContactPerson.WorkState, 2) + "  ZIP:" + StringUtilities.LeftAlignText(m_ContactPerson.WorkZip,5) + 
				"  TELEPHONE/AREA CODE: " + StringUtilities.LeftAlignText(m_ContactPerson.WorkPhone, 12) + "  EXT:  " + StringUtilities.LeftAlignText(m_ContactPerson.Extension, 4)); 
			text.WriteLine();
			// Every title other than the consolidated one writes to this file, so a later single
			// report replaces an earlier one in the same folder.
			string fileName = @"\EEOreportSingle.txt";
			// Trim is needed because the consolidated title carries leading spaces. Without it the
			// consolidated report would be saved over EEOreportSingle.txt.
			if (Title.Trim().StartsWith("CONSOLIDATED"))
				fileName = @"\EEOreportConsolidated.txt";
			// Any write failure is rethrown as a FriendlyException naming the path. Process.Start
			// stays outside the try, so a failure to open the file is not wrapped.
			try
			{
				using ( StreamWriter sw = File.CreateText(m_SaveFolder + fileName) )
				{
					sw.Write(text.ToString());
					sw.Close();
				}
			}
			catch
			{
				throw new FriendlyException ( "The report could not be saved to \"" + m_SaveFolder + fileName + "\". Make sure that you entered a valid folder and that you have write permission on the folder.");
			}
			// Process.Start on a .txt opens it with the program associated with that extension;
			// the note in label4 assumes Notepad.
			System.Diagnostics.Process.Start(m_SaveFolder + fileName);
		}
		/// <summary>
		/// Writes the section D heading, then one labelled line per job category, each completed by
		/// WriteRow on the same line.
		/// </summary>
		private void WriteRows(StringWriter text, System.Data.DataTable table)
		{
			text.WriteLine();
			text.WriteLine("SECTION D - EMPLOYMENT DATA");
			text.WriteLine("                                                        ** Latino * ************* MALE **************** ************** FEMALE ************");
			text.WriteLine("      JOB CATEGORIES                                    Male Female White Black Pacfc Asian Indn  Two+  White Black Pacfc Asian Indn  Two+  Total");
			text.WriteLine("                                                        (A)   (B)   (C)   (D)   (E)   (F)   (G)   (H)   (I)   (J)   (K)   (L)   (M)   (N)   (O)");
			text.WriteLine();
			// Rows are read by position. The table must hold at least 12 rows in this job-category
			// order, with row 10 the total and row 11 the previous reported total.
			text.Write("EXECUTIVE/SENIOR LEVEL OFFICIALS AND MANAGERS ... ( 1) "); WriteRow(text, table.Rows[0]);
			text.Write("FIRST/MID-LEVEL OFFICIALS AND MANAGERS .......... ( 2) "); WriteRow(text, table.Rows[1]);
			text.Write("PROFESSIONALS ................................... ( 3) "); WriteRow(text, table.Rows[2]);
			text.Write("TECHNICIANS ..................................... ( 4) "); WriteRow(text, table.Rows[3]);
			text.Write("SALES WORKERS ................................... ( 5) "); WriteRow(text, table.Rows[4]);
			text.Write("ADMINISTRATIVE SUPPORT WORKERS .................. ( 6) "); WriteRow(text, table.Rows[5]);
			text.Write("CRAFT WORKERS ................................... ( 7) "); WriteRow(text, table.Rows[6]);
			text.Write("OPERATIVES ...................................... ( 8) "); WriteRow(text, table.Rows[7]);
			text.Write("LABORERS AND HELPERS ............................ ( 9) "); WriteRow(text, table.Rows[8]);
			text.Write("SERVICE WORKERS ................................. (10) "); WriteRow(text, table.Rows[9]);
			text.Write("TOTAL ........................................... (11) "); WriteRow(text, table.Rows[10]);
			text.Write("                          PREVIOUS REPORTED TOTAL (12) "); WriteRow(text, table.Rows[11]);
		}
		/// <summary>
		/// Appends one fixed-width cell per column to the line already started by the category
		/// label, then ends the line.
		/// </summary>
		private void WriteRow (StringWriter text, System.Data.DataRow row)
		{
			// Column order follows the A–O heading: Latino male and female (id 0), then ids 1–6
			// for males, ids 1–6 for females, then T.
			StringUtilities.RightAlignText(text, row["0.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["0.F"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["1.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["2.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["3.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["4.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["5.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["6.M"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["1.F"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["2.F"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["3.F"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["4.F"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["5.F"].ToString(), 5, " ");
			StringUtilities.RightAlignText(text, row["6.F"].ToString(), 5, " ");
			// The total column T is printed last with no extra pad argument.
			StringUtilities.RightAlignText(text, row["T"].ToString(), 5);
			text.WriteLine();
		}
		/// <summary>
		/// Builds the headquarters or individual establishment page for the location from the
		/// latest fill, numbered PageNo of m_TotalPage, and writes it to a file named after the
		/// page number.
		/// </summary>
		private void GenerateMultiReport(string Title, int PageNo)
		{
			StringWriter text = new StringWriter();

			text.WriteLine("       CO=" + StringUtilities.RightAlignText(m_oIDs.EEOCompany, 8) + 
				"                           EQUAL EMPLOYMENT OPPORTUNITY                                                PAGE " + 
				StringUtilities.RightAlignText(PageNo.ToString(), 1) + " of " + m_TotalPage);
			text.WriteLine("        U=" + StringUtilities.RightAlignText(m_oIDs.EEOCompany, 8) + "                      " + DateTime.Now.Year + " EMPLOYER INFORMATION REPORT EEO-1");
			text.WriteLine("NAICS/SIC=" + StringUtilities.RightAlignText(m_oIDs.NAICS, 6) + "/" + StringUtilities.RightAlignText(m_oIDs.SIC, 4));
			text.WriteLine("                                             " + Title);
			text.WriteLine();
			text.WriteLine();
			text.WriteLine();
			text.WriteLine("SECTION B - COMPANY IDENTIFICATION                                                      SECTION C - TEST FOR FILING REQUIREMENT");
			text.WriteLine();
			// Unlike the single layout, 2.a prints the location's ListAs, and the parent name is
			// never replaced by the company's own.
			text.WriteLine("1. " + StringUtilities.LeftAlignText(m_CompanyParentName, 35) + "     2.a. " + StringUtilities.LeftAlignText(m_CompanyLocation.ListAs, 35) + "     1-" + m_checkEmployee100 + "   2-" + m_checkAffiliated + "  3-" + m_checkLongGov + "  DUNS NO.: " + StringUtilities.RightAlignText(m_oIDs.DUNS, 11));
			text.WriteLine("   " + m_CompanyParentAddress  + "          " + StringUtilities.LeftAlignText(m_CompanyLocation.Address + " " + m_CompanyLocation.Address2, 35));
			text.WriteLine("   " + m_CompanyParentCityCounty           + "          " + StringUtilities.LeftAlignText(m_CompanyLocation.City, 15) + "  "  + StringUtilities.LeftAlignText(m_CompanyLocation.County, 17) + "      SECTION E - ESTABLISHMENT INFORMATION    ");
			text.WriteLine("   " + m_CompanyParentStateZip            + "                                    " + StringUtilities.LeftAlignText(m_CompanyLocation.State, 2) + "  " + StringUtilities.LeftAlignText(m_CompanyLocation.Zip, 5));
			text.Write("                                                                                        1-");
			// Same wrapping with 43-character slices over four lines, so characters past 172 are
			// dropped.
			if (m_CompanyLocation.Description.Length > 43)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(0, 43), 43));
			else
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description, 43));
			text.Write("                                             b. EI=" + StringUtilities.RightAlignText(m_oIDs.EmployerID, 9) + "                              ");
			if (m_CompanyLocation.Description.Length > 86)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(43, 43), 43));
			else if (m_CompanyLocation.Description.Length > 43)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(43, m_CompanyLocation.Description.Length - 43), 43));
			else
				text.WriteLine(StringUtilities.LeftAlignText("", 43));
			text.Write("                                                                                          ");
			if (m_CompanyLocation.Description.Length > 129)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(86, 43), 43));
			else if (m_CompanyLocation.Description.Length > 86)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(86, m_CompanyLocation.Description.Length - 86), 43));
			else
				text.WriteLine(StringUtilities.LeftAlignText("", 43));
			text.Write("                                             c. " + m_checkedFiledLastYear + " (WAS AN EEO-1 REPORT FILED FOR          ");
			if (m_CompanyLocation.Description.Length > 172)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(129, 43), 43));
			else if (m_CompanyLocation.Description.Length > 129)
				text.WriteLine(StringUtilities.LeftAlignText(m_CompanyLocation.Description.Substring(129, m_CompanyLocation.Description.Length - 129), 43));
			else
				text.WriteLine(StringUtilities.LeftAlignText("", 43));
			// Uses the same grid layout and the same row and column requirements as the single
			// report.
			WriteRows(text, m_EmployeeCount);
			text.WriteLine();
			text.WriteLine("* OTHER QUESTIONS *");
			text.WriteLine();
			text.WriteLine("1 - " + m_Start.ToString("MM/dd/yyyy") + " THRU " + m_Stop.ToString("MM/dd/yyyy") + " (DATE(S) OF PAYROLL PERIOD USED)");
			text.WriteLine();
			text.WriteLine("2 - " + m_checkedApprentice + " (DOES THIS ESTABLISHMENT EMPLOY APPRENTICES?)");
			text.WriteLine();
			// Page 3, for example, goes to EEOreportMultiPage3.txt. A write failure here is not
			// wrapped and propagates to btnOK_Click.
			StreamWriter sw = File.CreateText(m_SaveFolder + @"\EEOreportMultiPage" + PageNo.ToString() + ".txt");
			sw.Write(text.ToString());
			sw.Close();
			Process.Start(m_SaveFolder + @"\EEOreportMultiPage" + PageNo.ToString() + ".txt");
		}

		/// <summary>
		/// Opens the parent-company dialog with the same Global; it is disposed when ShowDialog
		/// returns.
		/// </summary>
		private void btnParentCompany_Click(object sender, System.EventArgs e)
		{
			using ( frmCompanyParent parentDialog = new frmCompanyParent() )
				parentDialog.ShowDialog(this, m_oGlobal);
		}
	}
}
