/*
 * Builds a printable profile of one person with ActiveReports. Run stores the person, the date
 * range and the section mask, then opens one connection. Through it, Run loads the person's record
 * as the report's data source and one DataTable for each selected list section, all kept in
 * fields. It then calls the library's Run, which raises ReportStart.
 * EmployeeProfileReport_ReportStart reads that shared state to lay out caption and value pairs in
 * two columns of the Detail section and to stack a subreport for each non-empty table below them.
 * Detail_Format and PageFooter_Format adjust displayed text as sections render, so Run must be the
 * entry point.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

using WelleFen;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for EmployeeProfile.
	/// </summary>
	using TorvaTor;

	/// <summary>
	/// An ActiveReport whose fixed sections come from an embedded layout and whose Detail controls
	/// are created at run time from the section mask. One instance renders one person.
	/// </summary>
	public class EmployeeProfileReport : ActiveReport
	{
		/// <summary>
		/// Supplies connections and the company folder. It is null until Run sets it, so
		/// ReportStart and FillPortrait depend on Run being called first.
		/// </summary>
		private Global m_oGlobal = null;
		private int m_iPersonID;
		/// <summary>
		/// Flag set of the sections to show. Each test ANDs it with one member and compares with
		/// zero, so any combination of sections can be requested.
		/// </summary>
		private EmployeeProfileReportSectionEnum m_iSectionMask = (EmployeeProfileReportSectionEnum)0;
		private DateTime m_oStartDate;
		private DateTime m_oStopDate;

		/// <summary>
		/// Each table stays null unless its section bit is set when Run executes. ReportStart adds
		/// a subreport only for a table that is non-null and has at least one row.
		/// </summary>
		DataTable m_oEducationTable = null;
		DataTable m_oContinuingEducationTable = null;
		DataTable m_oCertificationsTable = null;
		DataTable m_oLicensesTable = null;
		DataTable m_oTestResultsTable = null;
		DataTable m_oUnionTable = null;
		DataTable m_oTrainingTable = null;
		DataTable m_oSkillsTable = null;
		DataTable m_oSuccessionTable = null;
		DataTable m_oExitChecklistTable = null;
		DataTable m_oNewHireChecklistTable = null;
		DataTable m_oCommunicationTable = null;
		DataTable m_oReviewTable = null;

		/// <summary>
		/// Height of one caption and value row and width of a value box, in the inches that
		/// ActiveReports layouts use.
		/// </summary>
		private float m_defaultHeight = 0.15F;
		private float m_defaultWidth = 1.8F;
		/// <summary>
		/// Running bottoms of the left column (Y1) and the right column (Y2). m_currentX is the
		/// left edge of the right column.
		/// </summary>
		private float m_currentY1 = 0F;
		private float m_currentY2 = 0F;
		private float m_currentX = 3.5F;

		/// <summary>
		/// True while field rows are placed in the right column. Only a section heading changes it.
		/// </summary>
		private bool column2 = false;

		/// <summary>
		/// Custom field definitions. They are loaded in Run only when CustomFields is selected, and
		/// ReportStart reads them under the same condition.
		/// </summary>
		CustomFieldSelect[] m_oCFields = null;

		/// <summary>
		/// Section and control references that InitializeReport fills from the loaded layout.
		/// </summary>
		private ReportHeader ReportHeader = null;
		private Label lblTitle = null;
		private PageHeader PageHeader = null;
		private TextBox txtName = null;
		private Detail Detail = null;
		private PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox TextBox1 = null;
		private Label lblPage = null;
		private ReportFooter ReportFooter = null;

		/// <summary>
		/// InitializeReport must come first, because it assigns lblDatebot from the layout before
		/// lblDatebot is passed on.
		/// </summary>
		public EmployeeProfileReport()
		{
			InitializeReport();

            rptMatrix.InitReportHeaders(this, lblDatebot, false);
        }

        /// <summary>
        /// Loads everything the layout handler needs, then renders. Returns true when nothing was
        /// found to show: no profile section was selected, Portrait was not selected and every
        /// selected list table came back empty. A selected profile section or Portrait counts as
        /// content even when its values or image turn out to be missing.
        /// </summary>
        public bool Run(Global global, int personID, DateTime startDate, DateTime stopDate, EmployeeProfileReportSectionEnum sectionMask)
        {
            m_iSectionMask = sectionMask;
            m_oGlobal = global;
            m_iPersonID = personID;

            m_oStartDate = startDate;
            m_oStopDate = stopDate;

            // Print date for the page footer, in the current culture's short date format.
            lblDatebot.Text = System.DateTime.Now.ToString("d");
            bool bHasContent = false;
            // One connection serves every query here and is closed when the block ends, before
            // Run() starts rendering. ReportStart therefore opens its own.
            using (SqlConnection oCon = m_oGlobal.OpenConnection())
            {
                // Loaded before the layout is built, because ReportStart turns each definition
                // into a caption and a bound value box.
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.CustomFields) > 0)
                {
                    m_oCFields = CustomFields.List(oCon);
                }
                // Any of these sections needs the person's full record as the detail data source.
                // Custom fields are included because their value boxes bind to columns of that
                // record.
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.WorkInfo) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.HomeInfo) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.PersonalInfoAndImmigration) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.OrganizationalInfo) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.SecurityInfo) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.Employment) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.CompensationAndPayroll) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.Termination) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.ScheduleReviews) != EmployeeProfileReportSectionEnum.None
                    || (m_iSectionMask & EmployeeProfileReportSectionEnum.CustomFields) != EmployeeProfileReportSectionEnum.None
                    )
                {
                    // The reader is disposed in finally even if the conversion throws. The same
                    // pattern repeats for each list section below.
                    IDataReader oReader = People.SelectAsReader(oCon, m_iPersonID);
                    DataTable dt;
                    try
                    {
                        dt = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    // When the record names its column Person List As and has no List As, the page
                    // header's name box is rebound to that column.
                    if (!dt.Columns.Contains("List As") && dt.Columns.Contains("Person List As"))
                    {
                        txtName.DataField = "Person List As";
                    }
                    // The person table drives the Detail section. ReportStart also reads its
                    // column types to choose number formats.
                    DataSource = dt;
                    bHasContent = true;
                    ReportHeader.Visible = true;
                }
                else
                {
                    // Without profile sections, a one-row table with only a List As column still
                    // supplies a single detail record and the person's name, and the report header
                    // is hidden.
                    string sListAs = People.GetListAsFromPersonID(oCon, m_iPersonID);
                    DataTable dt = new DataTable("Table");
                    dt.Columns.Add("List As");
                    dt.Rows.Add(new object[] { sListAs });
                    DataSource = dt;
                    ReportHeader.Visible = false;
                }

                // Portrait only counts as content here. The image itself is loaded later by
                // FillPortrait during layout.
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.Portrait) > 0)
                {
                    bHasContent = true;
                }

                // Each list section below follows the same steps: query by person ID, copy the
                // result into a table held in a field, and count it as content only if rows came
                // back.
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.EducationHistory) > 0)
                {
                    IDataReader oEduReader = PersonXEducations.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oEducationTable = Data.ConvertDataReaderToDataTable(oEduReader);
                    }
                    finally
                    {
                        if (oEduReader != null)
                        {
                            oEduReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oEducationTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.ContinuingEducation) > 0)
                {
                    bool bAuthorized;
                    // Only continuing education, communications and reviews are filtered by the
                    // start and stop dates. The bAuthorized output is not used.
                    m_oContinuingEducationTable = PersonXEducationContinuings.ListAsTable(oCon, m_iPersonID, false, m_oStartDate, m_oStopDate, out bAuthorized);
                    bHasContent = bHasContent || m_oContinuingEducationTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.Certifications) > 0)
                {
                    IDataReader oReader = PersonXCertifications.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oCertificationsTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oCertificationsTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.Licenses) > 0)
                {
                    IDataReader oReader = PersonXLicenses.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oLicensesTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oLicensesTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.TestResults) > 0)
                {
                    IDataReader oReader = PersonXTests.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oTestResultsTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oTestResultsTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.TrainingHistory) > 0)
                {
                    IDataReader oReader = PersonXTrainings.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oTrainingTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oTrainingTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.Unions) > 0)
                {
                    IDataReader oReader = PersonXUnions.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oUnionTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oUnionTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.Skills) > 0)
                {
                    IDataReader oReader = PersonXSkills.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oSkillsTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oSkillsTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.SuccessionPlanning) > 0)
                {
                    IDataReader oReader = EmployeeSuccessors.ListSuccessorsForEmployeeAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oSuccessionTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oSuccessionTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.ExitChecklist) > 0)
                {
                    IDataReader oReader = EmployeeChecklistExits.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oExitChecklistTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oExitChecklistTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.NewHireChecklist) > 0)
                {
                    IDataReader oReader = EmployeeChecklistNewHires.ListAsDataReader(oCon, m_iPersonID);
                    try
                    {
                        m_oNewHireChecklistTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oNewHireChecklistTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.Notes) > 0)
                {
                    // The Notes bit fills the communication table, which ReportStart renders as
                    // the Communications subreport.
                    IDataReader oReader = EmployeeCommunications.ListAsDataReader(oCon, m_iPersonID, m_oStartDate, m_oStopDate);
                    try
                    {
                        m_oCommunicationTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oCommunicationTable.Rows.Count > 0;
                }
                if ((m_iSectionMask & EmployeeProfileReportSectionEnum.PerformanceReviews) > 0)
                {
                    IDataReader oReader = EmployeeReviews.ListAsDataReader(oCon, m_iPersonID, m_oStartDate, m_oStopDate);
                    try
                    {
                        m_oReviewTable = Data.ConvertDataReaderToDataTable(oReader);
                    }
                    finally
                    {
                        if (oReader != null)
                        {
                            oReader.Dispose();
                        }
                    }
                    bHasContent = bHasContent || m_oReviewTable.Rows.Count > 0;
                }
            }
            // ActiveReport.Run raises ReportStart, which builds the layout from the fields set
            // above, and then formats the sections.
            Run();
            return !bHasContent;
        }

		/// <summary>
		/// Sets pic to the first file in the person's image folder whose name is not thumbs.db in
		/// any letter case. Only that one file is tried, because the loop breaks after it. Any
		/// failure, including a file that is not an image, lands in the empty catch and leaves pic
		/// without an image.
		/// </summary>
		private void FillPortrait(int iPerson, Picture pic)
		{
			try
			{
				string sFolder = m_oGlobal.CompanyFolder.BuildFolderPersonImage(iPerson,"");
				// A missing folder leaves the picture empty without raising an error.
				if (WindowUtilities.DoesFolderExist(sFolder))
				{
					string[] sPortraits = System.IO.Directory.GetFiles(sFolder);

					foreach (string sPortrait in sPortraits)
					{
						if(System.IO.Path.GetFileName(sPortrait).ToLower() != "thumbs.db")
						{
							using (System.IO.Stream stream = new FileStream(sPortrait, FileMode.Open))
							{
								using (System.Drawing.Image im = System.Drawing.Image.FromStream(stream))
								{
									// The clone is kept because an image read with
									// Image.FromStream depends on its stream, and that stream is
									// closed when the using blocks end.
									pic.Image = (System.Drawing.Image)im.Clone();
								}
								break;
							}
						}
					}
				}
			}
			catch{}
		}
		/// <summary>
		/// Runs when ActiveReport.Run starts. It builds a list of entries from the section mask and
		/// turns each entry into controls in a two-column layout. It then grows the Detail section
		/// to fit and places the subreports below. Any exception is passed to the WinForms thread
		/// exception handler instead of stopping the report, so the output can be partial.
		/// </summary>
		private void EmployeeProfileReport_ReportStart(object sender, System.EventArgs eArgs)
		{
			ArrayList oSubReports = new ArrayList();
			ArrayList oColumns = new ArrayList();
			using (SqlConnection oCon = m_oGlobal.OpenConnection())
			{
				try
				{
					// Entry format: a leading __ marks a section heading, and Title|Column shows
					// the caption Title for data column Column. A plain name serves as both
					// caption and column, and __Portrait becomes a picture. Entries appear on the
					// page in the order they are added here.
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.Portrait) > 0)
					{
						oColumns.AddRange(new String[] { "__Portrait" });
					}

					if((m_iSectionMask & EmployeeProfileReportSectionEnum.WorkInfo) != 0)
					{
						oColumns.AddRange(new String[] { "__Work Info", "Title", "First Name", "Middle Name", "Last Name"
													   , "Suffix", "Credentials", "Gender|Male", "Work E-mail", "Work Phone"
													   , "Extension", "Work Phone Note", "Work Fax", "Toll Free Phone", "Mobile Phone"
													   , "Home Office Phone", "Pager", "Note", "Work Address", "Work address (cont.)"
													   , "Work City", "Work State", "Work ZIP", "Work Country" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.HomeInfo) != 0)
					{
						oColumns.AddRange(new String[] { "__Home Info", "Home Phone", "Home Fax", "Home E-mail", "Home Address"
													   , "Home Address (cont.)", "Home City", "Home State", "Home Zip", "Home Country" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.PersonalInfoAndImmigration) != 0)
					{
						oColumns.AddRange(new String[] { "__Personal Info", "Race", "SSN", "DOB"
													   , "Driver License", "Driver License State", "Driver License Expires"
													   , "Driver Insurance Expires", "Commercial Driver License"
													   , "Dependents", "Disabled", "Smoker", "Military Service", "Spouse", "Children", "Marital Status"
													   , "__Immigration", "I9 Status", "Renew I9 Status"
													   , "Country of Citizenship", "Visa", "Visa Expires", "Passport", "Passport Expires" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.OrganizationalInfo) != 0)
					{
						oColumns.AddRange(new String[] { "__Organizational Info", "Shift", "Manager", "Division", "Location", "Department" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.SecurityInfo) != 0)
					{
						oColumns.AddRange(new String[] { "__Security Info", "Account" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.Employment) != 0)
					{
						oColumns.AddRange(new String[] { "__Employment", "Employee Number", "DOH", "Seniority Begins", "Job Title", "Position Status", "Employment Status" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.CompensationAndPayroll) != 0)
					{
						oColumns.AddRange(new String[] { "__Compensation and Payroll", "Annualized Pay", "Hourly Pay", "Salaried", "Filing Status"
													   , "Direct Deposit Account Number", "FIT Exemptions" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.Termination) != 0)
					{
						// Reason Code|Reason shows the caption Reason Code beside the value of the
						// Reason column.
						oColumns.AddRange(new String[] { "__Termination", "Terminated", "Reason for Termination", "Reason Code|Reason", "Rehire" });
					}
					if((m_iSectionMask & EmployeeProfileReportSectionEnum.ScheduleReviews) != 0)
					{
						oColumns.AddRange(new String[] { "__Scheduled Reviews", "Next Performance Review", "Last Performance Review" });
					}

					if((m_iSectionMask & EmployeeProfileReportSectionEnum.CustomFields) != 0)
					{
						oColumns.Add("__Other");
						foreach (CustomFieldSelect oField in this.m_oCFields)
						{
							// Underscores in the field name become hyphens and pipes become
							// underscores, so the caption cannot add an extra split. For a field
							// named A|B with ID 12, the entry is A_B|CF_12_XValue.
							oColumns.Add(oField.Field.Replace("_", "-").Replace("|", "_") + "|CF_" + oField.FieldID.ToString() + "_XValue");
						}
					}

					for (int i = 0; i < oColumns.Count; i++)
					{
						string s1 = oColumns[i].ToString();
						// Only the first two parts are used. sControl falls back to the caption
						// when the entry has no pipe.
						string[] split = s1.Split('|');
						string sTitle = split[0];
						string sControl = split.Length > 1 ? split[1] : sTitle;

						// The portrait is a 1.3 inch square at the top of the left column, zoomed
						// to fit. It pushes the left column down by its height plus 0.025 inch,
						// giving Y1 = 1.325 from a start of 0.
						if (s1 == "__Portrait")
						{
							Picture oPic = new Picture();
							oPic.Height = 1.3F;
							oPic.Width = 1.3F;
							oPic.Top = 0;
							oPic.Left = 0;
							oPic.PictureAlignment = PictureAlignment.TopLeft;
							oPic.SizeMode = SizeModes.Zoom;
							oPic.Border.Color = System.Drawing.Color.LightGray;
							oPic.Border.BottomStyle = BorderLineStyle.Solid;
							oPic.Border.TopStyle = BorderLineStyle.Solid;
							oPic.Border.LeftStyle = BorderLineStyle.Solid;
							oPic.Border.RightStyle = BorderLineStyle.Solid;
							FillPortrait(m_iPersonID, oPic);
							Detail.Controls.Add(oPic);
							m_currentY1 = m_currentY1 + oPic.Height + .025F;

							continue;
						}

						Label lblTmp = new Label();

						if (s1.StartsWith("__"))//subtitle
						{
							lblTmp.Text = sTitle.Substring(2);
							lblTmp.Style = "font-weight: bold; font-style: italic;font-size: 12pt;";
							lblTmp.Height = .25F;
							lblTmp.VerticalAlignment = VerticalTextAlignment.Bottom;
							lblTmp.Width = 3.20F;
							// A heading moves to whichever column is shorter, and a tie goes to
							// the left. Example: after the portrait, Y1 = 1.325 and Y2 = 0, so
							// Work Info starts the right column at 0. Its 23 fields end that
							// column at 0.275 + 23 × 0.15 = 3.725, so Home Info returns to the
							// left column at 1.325.
							if (column2 && this.m_currentY2 >= this.m_currentY1)
							{
								column2 = false;
							}
							else if (!column2 && this.m_currentY1 > this.m_currentY2)
							{
								column2 = true;
							}

							if (column2)//second column
							{
								lblTmp.Location = new PointF(m_currentX, m_currentY2);
								m_currentY2 = m_currentY2 + lblTmp.Height + .025F;
							}
							else//first column
							{
								lblTmp.Location = new PointF(0, m_currentY1);
								m_currentY1 = m_currentY1 + lblTmp.Height + .025F;

							}
						}
						else
						{
							// A field row puts a right-aligned caption ending in a colon beside a
							// single-line value box 1.42 inches to its right. The row advances its
							// column by m_defaultHeight.
							lblTmp.Text = sTitle + ":";
							lblTmp.Alignment = TextAlignment.Right;
							lblTmp.Style = "font-weight: bold; font-size: 8pt;";
							lblTmp.Width = 1.430f;
							lblTmp.Height = this.m_defaultHeight;

							TextBox txtValue = new TextBox();
							// The control name is the data column with non-alphanumeric characters
							// removed. Detail_Format relies on the name Male for the gender row.
							txtValue.Name = StringUtilities.RemoveNonAlphaNumericCharacters(sControl);
							txtValue.DataField = sControl;
							txtValue.CanGrow = false;
							txtValue.MultiLine = false;
							txtValue.Style = "font-size: 8pt; font-weight: normal";
							txtValue.Width = this.m_defaultWidth;
							txtValue.Height = this.m_defaultHeight;

							// Columns missing from the person table get no format. Decimal columns
							// show two places, so 1234.5 prints as 1234.50.
							DataTable dt = (DataTable)this.DataSource;
							DataColumnCollection cols = dt.Columns;
							if (cols.Contains(txtValue.DataField))
							{
								Type oDataType = cols[txtValue.DataField].DataType;
								if (oDataType == typeof(decimal))
								{
									txtValue.OutputFormat = "0.00";
								}
							}
							if (column2)//second column
							{
								lblTmp.Location = new PointF(m_currentX, this.m_currentY2);
								txtValue.Location = new PointF(m_currentX + 1.42f, this.m_currentY2);
								this.m_currentY2 = this.m_currentY2 + this.m_defaultHeight;

							}
							else//first column
							{
								lblTmp.Location = new PointF(0, this.m_currentY1);
								txtValue.Location = new PointF(1.42f, this.m_currentY1);
								this.m_currentY1 = this.m_currentY1 + this.m_defaultHeight;
							}
							Detail.Controls.Add(txtValue);
						}
						this.Detail.Controls.Add(lblTmp);
					}

					// The Detail height becomes the taller column plus 0.15 inch, and it only
					// grows beyond the height set in the layout.
					float fHeight = m_currentY1;
					if (m_currentY2 > fHeight) fHeight = this.m_currentY2;
					fHeight += .15f;
					if (fHeight > this.Detail.Height) Detail.Height = fHeight;

					// Subreports are added in this fixed order, which becomes their order on the
					// page. Unselected or empty tables add nothing.
					if (this.m_oEducationTable != null && m_oEducationTable.Rows.Count > 0)
					{
						this.AddSubReport("Education", oSubReports, this.m_oEducationTable, new PersonXEducationReport());
					}
					if (this.m_oContinuingEducationTable != null && m_oContinuingEducationTable.Rows.Count > 0)
					{
						this.AddSubReport("ContinuingEducation", oSubReports, this.m_oContinuingEducationTable, new PersonXContinuingEdReport());
					}
					if (this.m_oCertificationsTable != null && m_oCertificationsTable.Rows.Count > 0)
					{
						this.AddSubReport("Certification", oSubReports, this.m_oCertificationsTable, new PersonXCertificationReport());
					}
					if (this.m_oLicensesTable != null && m_oLicensesTable.Rows.Count > 0)
					{
						this.AddSubReport("License", oSubReports, this.m_oLicensesTable, new PersonXLicenseReport());
					}
					if (this.m_oTestResultsTable != null && m_oTestResultsTable.Rows.Count > 0)
					{
						this.AddSubReport("TestResults", oSubReports, this.m_oTestResultsTable, new PersonXTestReport());
					}
					if (this.m_oTrainingTable != null && m_oTrainingTable.Rows.Count > 0)
					{
						this.AddSubReport("Training", oSubReports, this.m_oTrainingTable, new PersonXTrainingReport());
					}
					if (this.m_oUnionTable != null && m_oUnionTable.Rows.Count > 0)
					{
						this.AddSubReport("UnionMembership", oSubReports, this.m_oUnionTable, new PersonXUnionReport());
					}
					if (this.m_oSkillsTable != null && m_oSkillsTable.Rows.Count > 0)
					{
						this.AddSubReport("Skills", oSubReports, this.m_oSkillsTable, new PersonXSkillReport());
					}
					if (this.m_oSuccessionTable != null && m_oSuccessionTable.Rows.Count > 0)
					{
						this.AddSubReport("Successors", oSubReports, this.m_oSuccessionTable, new EmployeeSuccessorReport());
					}
					if (this.m_oNewHireChecklistTable != null && m_oNewHireChecklistTable.Rows.Count > 0)
					{
						// Both checklists reuse one report type and are told apart by the title
						// passed to Init.
						rptEmployeeChecklist oReport = new rptEmployeeChecklist();
						oReport.Init("New Hire Checklist");
						this.AddSubReport("NewHire", oSubReports, this.m_oNewHireChecklistTable, oReport);
					}
					if (this.m_oExitChecklistTable != null && m_oExitChecklistTable.Rows.Count > 0)
					{
						rptEmployeeChecklist oReport = new rptEmployeeChecklist();
						oReport.Init("Exit Checklist");
						this.AddSubReport("Exit", oSubReports, this.m_oExitChecklistTable, oReport);
					}
					if (this.m_oReviewTable != null && m_oReviewTable.Rows.Count > 0)
					{
						rptEmployeeReview oReport = new rptEmployeeReview();
						this.AddSubReport("Reviews", oSubReports, this.m_oReviewTable, oReport);
					}
					if (this.m_oCommunicationTable != null && m_oCommunicationTable.Rows.Count > 0)
					{
						this.AddSubReport("Communications", oSubReports, this.m_oCommunicationTable, new EmployeeCommunicationReport());
					}
					// The first subreport goes below the taller column: 0.15 inch under the left
					// one when it is strictly taller, otherwise 0.1 inch under the right one. Each
					// later subreport sits 0.1 inch below the previous control's bottom, at x
					// 0.063. All are 6.5 inches wide.
					if (oSubReports.Count > 0)
					{
						//Move to their positions
						SubReport oSub = (SubReport)oSubReports[0];
						oSub.Width = 6.5F;
						if (this.m_currentY1 > this.m_currentY2)
						{
							oSub.Location = new PointF(0F, this.m_currentY1 + 0.15F);
						}
						else
						{
							oSub.Location = new PointF(0, this.m_currentY2 + .1F);
						}

						SubReport oPrior = oSub;
						for (int i = 1; i < oSubReports.Count; i++)
						{
							oSub = (SubReport)oSubReports[i];
							oSub.Width = 6.5F;
							oSub.Location = new PointF(.063f, oPrior.Location.Y + oPrior.Size.Height + .1F);
							oPrior = oSub;
						}
					}

					// Subreports join Detail only after they are positioned. The typed array
					// conversion requires every item in the list to be a SubReport.
					this.Detail.Controls.AddRange((SubReport[])oSubReports.ToArray(typeof(SubReport)));
				}
				catch (Exception ex)
				{
					System.Windows.Forms.Application.OnThreadException(ex);
				}
			}
		}

		/// <summary>
		/// Binds the table to the child report, wraps it in a SubReport control named after the
		/// section and appends it to the list. The caller sets position and width later.
		/// </summary>
		private void AddSubReport(string name, ArrayList subReports, DataTable dataSource, ActiveReport report)
		{
			report.DataSource = dataSource;
			SubReport subReport = new SubReport();
			subReport.Report = report;
			subReport.Name = name;
			subReports.Add(subReport);
		}
		/// <summary>
		/// Runs each time Detail is formatted. It right-aligns captions and rewrites the displayed
		/// text of value boxes according to the type of their bound value.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			foreach (ARControl oControl in this.Detail.Controls)
			{
				if (oControl is Label)
				{
					Label oLabel = (Label)oControl;
					if (oLabel.Text.EndsWith(":"))
					{
						oLabel.Alignment = TextAlignment.Right;
					}
				}
				else if (oControl.GetType().ToString() == "DataDynamics.ActiveReports.TextBox")
				{
					TextBox txt = (TextBox)oControl;
					// The gender box is checked before the general Boolean case, so it shows Male
					// or Female rather than Yes or No.
					if (txt.Name == "Male")
					{
						bool bValue = (bool)txt.Value;
						txt.Text = bValue ? "Male" : "Female";
					}
					else if (txt.Value is DateTime)
					{
						// Dates print without a time part, in the current culture's short date
						// format.
						txt.Text = ((DateTime)txt.Value).ToShortDateString();
					}
					else if (txt.Value is WelleFen.NullableDate)
					{
						txt.Text = ((NullableDate)txt.Value).ToShortDateString("");
					}
					else if (txt.Value is Boolean)
					{
						bool bValue = (bool)txt.Value;
						txt.Text = bValue ? "Yes" : "No";
					}
				}
			}
		}

		/// <summary>
		/// Writes the text "Page N of" with the current page number. The total page count is not
		/// added here.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
		}

		#region ActiveReports Designer generated code
		/// <summary>
		/// Loads the layout from the embedded resource ZenlaBex.EmployeeProfileReport.rpx and looks
		/// up sections by name but controls by index. Reordering controls in the layout file
		/// therefore changes which control each field receives. It then attaches the three event
		/// handlers.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.EmployeeProfileReport.rpx");
			this.ReportHeader = (ReportHeader)this.Sections["ReportHeader"];
			this.PageHeader = (PageHeader)this.Sections["PageHeader"];
			this.Detail = (Detail)this.Sections["Detail"];
			this.PageFooter = (PageFooter)this.Sections["PageFooter"];
			this.ReportFooter = (ReportFooter)this.Sections["ReportFooter"];
			this.lblTitle = (Label)this.ReportHeader.Controls[0];
			this.txtName = (TextBox)this.PageHeader.Controls[0];
			this.lblDatebot = (Label)this.PageFooter.Controls[0];
			this.TextBox1 = (TextBox)this.PageFooter.Controls[1];
			this.lblPage = (Label)this.PageFooter.Controls[2];
			this.ReportStart += new System.EventHandler(this.EmployeeProfileReport_ReportStart);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
		#endregion
	}
}
