/*
 * Builds an employee table report whose columns are picked at run time. Run opens the connection,
 * batches the chosen people, loads them into a DataTable and gets maps from field ID to column
 * name and label. It then sizes each column from its widest text and keeps fields until the
 * running width passes 9.5. The kept widths and field IDs go into two parallel lists. The
 * ReportStart handler reads those lists to add header labels and detail text boxes, and
 * Detail_Format shades rows and turns raw values into readable text.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using DataDynamics.ActiveReports.Document;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	// =============================================================================
	// Class:		CustomTabularReport
	// Purpose:		Custom tabular report on employees.
	// =============================================================================

	/// <summary>
	/// Summary description for CustomTabularReport.
	/// </summary>
	public class CustomTabularReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Filled by Run; also bound as the report's DataSource.
		/// </summary>
		private DataTable m_oDataSource = null;
		/// <summary>
		/// Running left offset for the next column, advanced in ReportStart.
		/// </summary>
		private float	m_fCurrentX = 0;
		/// <summary>
		/// Parallel to m_oFieldIDs: entry i of each describes the same column, and ReportStart
		/// depends on that.
		/// </summary>
		private ArrayList m_oColumnWidths = new ArrayList();
		private ArrayList m_oFieldIDs = new ArrayList();
		/// <summary>
		/// Both hashtables are keyed by PeopleFieldEnum and filled from the database in Run.
		/// </summary>
		private Hashtable m_oColumnNamesHash = new Hashtable();
		private Hashtable m_oLabelsHash = new Hashtable();
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;

		public CustomTabularReport()
		{
			//
			// Required for ActiveReports Designer support
			//
			InitializeReport();
            // Set after the layout is loaded, so these margins replace whatever the layout file
            // holds.
            this.PageSettings.Margins.Left = 0.75f;
            this.PageSettings.Margins.Right = 0.75f;
            this.PageSettings.Margins.Top = 0.5f;
            this.PageSettings.Margins.Bottom = 0.5f;

		}

		/// <summary>
		/// The connection must arrive closed, since Open is called on it. Returns true when the
		/// batch has no rows, and the report is not run; otherwise the report is laid out and
		/// generated, and false is returned.
		/// </summary>
		public bool Run(System.Data.SqlClient.SqlConnection closedConnection, WellaRia.ReportTemplate template)
		{
			bool foundEmps = false;

			System.Data.SqlClient.SqlConnection openConnection = closedConnection;
			openConnection.Open();
			try
			{
				int batchNo;

				// Advanced templates select people by an explicit ID list; other templates select
				// by manager, department, division, shift and location criteria.
				if (template is ReportTemplateAdvanced)
				{
					batchNo = WellaRia.TALLETRAUtilities.Batch(openConnection,
						((ReportTemplateAdvanced)template).PersonIDs); 
				}
				else
				{
					batchNo = WellaRia.TALLETRAUtilities.Batch(openConnection,
						template.ManagerID, template.NoManager, new NullableID(),
						template.DepartmentID, template.DivisionID, template.ShiftID,
						template.LocationID, new TriState(true));
				}

				// The reader is copied into a DataTable inside the try, so the rows are in memory
				// before the finally closes the connection.
				IDataReader reader = WellaRia.People.ListAsReader(openConnection, batchNo);
				this.m_oDataSource = WelleFen.Data.ConvertDataReaderToDataTable(reader);

				WellaRia.People.GetMapsOfFieldIDsToColumnNamesAndLabels(openConnection,
					m_oColumnNamesHash, m_oLabelsHash);
			}
			finally
			{
				openConnection.Close();
			}

			if (this.m_oDataSource.Rows.Count == 0)
			{
				foundEmps = true;
			}
			else
			{
				this.Label1.Text = template.Template;
				this.DataSource = m_oDataSource;

				float totalColWidth = 0;
				DataDynamics.ActiveReports.Document.Page page = new DataDynamics.ActiveReports.Document.Page();
				page.Font = new Font("Arial", 10);

				// Each column's width is the larger of its label and its widest value. For
				// example, a 0.8 label with a longest value of 1.3 gives 1.3.
				foreach (WellaRia.PeopleFieldEnum e in template.FieldIDs)
				{
					string columnName = (string)m_oColumnNamesHash[e];
					string label = (string)m_oLabelsHash[e];
					float width = page.MeasureText(label).Width; // Want to sneak the search for the max value in with this

					for (int x = 0; x < this.m_oDataSource.Rows.Count; x++)
					{
						float tempWidth = page.MeasureText(m_oDataSource.Rows[x][columnName].ToString()).Width;
						if (tempWidth > width)
							width = tempWidth;
					}

					totalColWidth += width;

					// The field that pushes the total past 9.5 is dropped, along with every later
					// field. Widths 4, 3 and 3 give totals 4, 7 and 10, so only the first two are
					// kept and the warning names the third label. The report still runs with the
					// kept fields.
					if (totalColWidth > 9.5F) // Prevent columns from overflowing into empty pages
					{
						StandardMsgs.Warn("Please select fewer fields. Because of the limited page width, " + 
							"fields starting from \"" + label + 
							"\" cannot be shown.");
						break;
					}

					m_oColumnWidths.Add(width);
					m_oFieldIDs.Add(e);
				}

				if (!foundEmps)
				{
					// The parameterless base Run generates the report, which raises ReportStart
					// and then Detail_Format for each row.
					Run();
				}
			}
			return foundEmps;
		}


		/// <summary>
		/// Runs once before rendering and builds the columns from the lists filled by Run.
		/// </summary>
		private void CustomTabularReport_ReportStart(object sender, System.EventArgs eArgs)
		{
			this.Detail.Height = .2F;

			// Insert the group header
			this.Sections.InsertGroupHF();

			// Allow for multiline fields in the detail section to grow the group header.
			this.Sections["GroupHeader1"].CanGrow = true;
			this.Sections["GroupHeader1"].CanShrink = true;
            // Hide the group footer by setting its height to zero.
            this.Sections["GroupFooter1"].Height = 0;

			// Index into m_oColumnWidths, kept in step with the m_oFieldIDs loop.
			int i = 0;

			// Initialize selected columns
			foreach (PeopleFieldEnum e in m_oFieldIDs)
			{
				DataDynamics.ActiveReports.Label LabelN = new DataDynamics.ActiveReports.Label();
				string label = (string)m_oLabelsHash[e];
				string colName = (string)m_oColumnNamesHash[e];
				float width = (float)m_oColumnWidths[i];
				LabelN.Text = label;
				LabelN.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
				LabelN.Style = "font-weight: bold; font-size: 8pt;";
				LabelN.Width = width;
				LabelN.Location = new PointF(m_fCurrentX,0);
				this.Sections["GroupHeader1"].Controls.Add(LabelN);

				// The line part
				DataDynamics.ActiveReports.Line line1 = new DataDynamics.ActiveReports.Line();
				// Each pass adds a full-width rule at the same spot just under the labels.
				line1.Width = 11;
				line1.LineWeight = (float)2;
				line1.Location = new PointF((float)0,(float).15);
				this.Sections["GroupHeader1"].Controls.Add(line1);
				
				// Convert data description -> just letters and numbers
				DataDynamics.ActiveReports.TextBox txtInsert = new DataDynamics.ActiveReports.TextBox();
                txtInsert.DataField = colName;
				// The control name keeps only letters and digits, so "Hire Date" becomes
				// "HireDate". Detail_Format finds the Sex and MilitaryServiceMask boxes by these
				// names.
				StringBuilder name = new StringBuilder("");
				foreach (char c in colName.ToCharArray())
				{
					if (char.IsLetterOrDigit(c))
						name.Append(c);
				}
                txtInsert.Name = name.ToString();
				// normal weight for data fields (vs. headings)
				txtInsert.Style = "font-size: 8pt; font-weight: normal";
                txtInsert.Location = new PointF(m_fCurrentX,0);
				txtInsert.CanShrink = true;
				txtInsert.MultiLine = false;
				// Only these two fields may wrap onto several lines; every other field stays on
				// one line.
				if ((e == PeopleFieldEnum.Note) || (e == PeopleFieldEnum.ExtendedWorkAddress))
				{
					txtInsert.MultiLine = true;
				}
				txtInsert.Width = width;
				this.Detail.Controls.Add(txtInsert);

				if (LabelN.Width > width)
					m_fCurrentX += LabelN.Width;
				else
					m_fCurrentX += width;
				// Moves the x position past this column, so the next label and text box start to
				// its right.
				i++;
			}

			// A layout 7 or more wide switches to landscape. For example, columns adding up to 7.2
			// get a print width of 9.5.
			if (m_fCurrentX >= 7)
			{
				this.PageSettings.Orientation = DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
				this.PrintWidth = 9.5F;
			}
		}

		// Also check to mask non-user friendly fields
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// Flips between white and light gray on each row. Any color other than White becomes
			// White.
			if (this.Detail.BackColor == Color.White) 
			{
				this.Detail.BackColor = Color.LightGray;
			}
			else 
			{
				this.Detail.BackColor = Color.White;
			}

			// Check each control, formatting as needed
			foreach (DataDynamics.ActiveReports.ARControl c in this.Detail.Controls)
			{
				// Only text boxes are rewritten; other controls are left as they are.
				if (c is DataDynamics.ActiveReports.TextBox)
				{
					DataDynamics.ActiveReports.TextBox txt = (DataDynamics.ActiveReports.TextBox)c;

					// Checked before the general True/False mapping, so the sex field shows
					// Male/Female instead of Yes/No.
					if (txt.Name == "Sex")
					{
						if (txt.Text == "True")
							txt.Text = "Male";
						else if (txt.Text == "False")
							txt.Text = "Female";
					}

					// The text must be an integer, or Int32.Parse throws. Later branches shorten
					// values ending in midnight to a short date and show other booleans as Yes/No.
					if (txt.Name == "MilitaryServiceMask")
					{
						MilitaryServiceEnum e = (MilitaryServiceEnum)(Int32.Parse(txt.Text));
						txt.Text = StringUtilities.FormatObjectName(e.ToString());
					}
					else if (txt.Text.EndsWith(" 12:00:00 AM"))
						txt.Text = DateTime.Parse(txt.Text).ToShortDateString();
					else if (txt.Text == "True")
						txt.Text = "Yes";
					else if (txt.Text == "False")
						txt.Text = "No";
				}

			}

		}

		/// <summary>
		/// Loads the embedded layout and binds sections by name, with Label1 as the first
		/// page-header control. It then wires both event handlers.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.CustomTabularReport.rpx");
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.ReportStart += new System.EventHandler(this.CustomTabularReport_ReportStart);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
	}
}
