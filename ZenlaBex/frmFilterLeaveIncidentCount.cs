/*
 * A filter dialog takes a year, a set of leave categories and the base form's employee criteria,
 * counts leave incidents per month, and shows the result either as a report or as two Excel
 * charts. ShowDialog must run first: it stores the Global object that OpenReport uses for the
 * connection and user settings, loads the saved category mask and chart choice, and opens the base
 * dialog with all employees selected. OpenReport queries the counts into a DataTable, branches on
 * the chart checkbox, closes the form and saves the mask and chart choice back to user settings.
 */
namespace ZenlaBex
{
	using System;
	using System.Data.SqlClient;
	using System.Data;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using WelleFen;
	using PrisaTia;
	using QuaroTo;
	using WellaRia;
	using SelriVel;
	using Excel;

	//********************************************************************
	public class frmFilterLeaveIncidentCount : frmFilterAdvanced
	{
		protected System.Windows.Forms.Label label2;
		/// <summary>
		/// Yields the integer category mask that OpenReport passes to the query and saves as
		/// AnalysisTypeMask.
		/// </summary>
		protected SelriVel.ctlLeaveCategoryMask2 ctlTypeMask;
		private PrisaTia.ctlSelectYear ctlYear;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkChart;
		private System.ComponentModel.Container components = null;


		//=========================
		// Constructor.
		//=========================
		public frmFilterLeaveIncidentCount()
		{
			InitializeComponent();

			// Replaces the fixed year set in InitializeComponent with the current year.
			ctlYear.Year = DateTime.Today.Year;

		} //frmFilterLeaveIncidentCount


		//=========================
		// Show
		//=========================
		public virtual void ShowDialog( IWin32Window owner, Global global)
		// Description:
		//		Show the form.
		//===================================================================
		{
			m_oGlobal = global;

			// Init must precede Requery, which checks the categories saved in the user's last
			// AnalysisTypeMask.
			ctlTypeMask.Init( m_oGlobal, TriState.Null );
			ctlTypeMask.Requery( m_oGlobal.UserSettings.AnalysisTypeMask );

			chkChart.Checked = m_oGlobal.UserSettings.IncidentsChart;

			// "FilterCriteriaEmployees.All" = Display all employees by default.
			base.ShowDialog(owner, global, FilterCriteriaEmployees.All);

		} //ShowDialog


		//=====================
		// OpenReport
		//=====================
		protected override void OpenReport()
		{
			int nYear = ctlYear.Year;
			DataTable data;

			// Get the leaves.
			int nCategoriesMask = ctlTypeMask.GetMask();
			// The batch number from the criteria is passed to the query on this same connection,
			// so both calls stay inside one using block.
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				// Batch the criteria employees.
				int nBatch = m_oCriteria.Batch(oConnection);

				using (IDataReader oReader = EmployeeLeaves.CountIncidentsPerMonthAsReader(
					oConnection, nYear, nCategoriesMask, nBatch))
				{
					// Copying to a DataTable lets the reader and connection close before the
					// slower Excel or report work starts.
					data = Data.ConvertDataReaderToDataTable(oReader);
				}
			}
			
			System.Windows.Forms.Application.DoEvents();

			if (chkChart.Checked)
			{

				// Only the chart path drops Order, so it neither lands on the sheet nor inside the
				// charted ranges.
				if (data.Columns.Contains("Order"))
				{
					data.Columns.Remove("Order");
				}

				try
				{
					// Open Excel.
					Excel.Application oExcel =
						new Excel.ApplicationClass();
					oExcel.Visible = true;

					// Add a workbook.
					Workbook oWorkbook = oExcel.Workbooks.Add(Missing.Value);

					// Format the 'data' worksheet.
					Worksheet oWorksheetData = (Worksheet)oWorkbook.ActiveSheet;
					oWorksheetData.Name = "Data";

					// Build array to mimic the datatable.
					object[,] items = new object[data.Rows.Count + 2, data.Columns.Count];
					int i = 0, j = 0;
					foreach (DataRow row in data.Rows)
					{
						// Captions go before source row 0 and again when i reaches 4, so array
						// rows 1-4 are captions plus source rows 0-2 and rows 5-7 are captions
						// plus rows 3-4, the layout the fixed chart ranges A1:M4 and A5:M7 read;
						// with fewer than four source rows the second caption row is never
						// written.
						if (i== 0 || i == 4)
						{
							j = 0;
							// Iterate through the columns of the datatable.
							foreach (DataColumn col in data.Columns)
							{	
								items[i, j++] = col.Caption;
							}

							++i;
						}

						// Iterate through the columns of the datatable.
						j = 0;
						foreach (DataColumn col in data.Columns)
						{
							items[i, j++] = row[col];
						}

						++i;
					}

					char finalColLetter='A';
					// With 13 columns, 'A' + 12 gives 'M', matching the M in the chart ranges;
					// this letter arithmetic reaches only up to column Z.
					finalColLetter = (char)(finalColLetter + (data.Columns.Count - 1));

					// Copy the array to the 'Data' worksheet.
					string finalColRow = finalColLetter.ToString() + 
						(data.Rows.Count+ 2).ToString();
					// Assigning the whole array through Value2 fills the sheet in one call instead
					// of one call per cell.
					oWorksheetData.get_Range("A1", finalColRow).Value2= items;
			

					// Format the 1st chart.
					oExcel.Charts.Add(Missing.Value, Missing.Value, 
						Missing.Value, Missing.Value);
					((_Chart)oExcel.ActiveChart).ChartType=XlChartType.xl3DColumnStacked;
					((_Chart)oExcel.ActiveChart).SetSourceData(
						oWorksheetData.get_Range("A1", "M4"), 
						XlRowCol.xlRows);
					((_Chart)oExcel.ActiveChart).Location( XlChartLocation.xlLocationAsObject, "Data");
					((_Chart)oExcel.ActiveChart).Location( XlChartLocation.xlLocationAsNewSheet, "Requests");
					((_Chart)oExcel.ActiveChart).HasTitle=true;
					((_Chart)oExcel.ActiveChart).ChartTitle.Text = "Requests " + nYear.ToString();

					// Format the 2nd chart.
					oExcel.Charts.Add(Missing.Value, Missing.Value, 
						Missing.Value, Missing.Value);
					((_Chart)oExcel.ActiveChart).ChartType=XlChartType.xl3DColumn;
					((_Chart)oExcel.ActiveChart).SetSourceData(
						oWorksheetData.get_Range("A5", "M7"), 
						XlRowCol.xlRows);
					((_Chart)oExcel.ActiveChart).Location(XlChartLocation.xlLocationAsObject, "Data");
					((_Chart)oExcel.ActiveChart).Location(XlChartLocation.xlLocationAsNewSheet, "Departures and Arrivals");
					((_Chart)oExcel.ActiveChart).HasTitle=true;
					((_Chart)oExcel.ActiveChart).ChartTitle.Text = "Departures and Arrivals " + nYear.ToString();

					oExcel.Visible = true;
					// UserControl set to true hands the Excel instance over to the user rather
					// than leaving it tied to this program.
					oExcel.UserControl=true;

					// Use this window's handle to find Excel's window.
					string excelCaption="Microsoft Excel - " + oExcel.ActiveWindow.Caption;
					// The caption is rebuilt from the active workbook window so this form's handle
					// can be used to locate and raise Excel's window.
					WindowUtilities.BringWindowToFront(this.Handle, excelCaption);
				}
				catch (Exception oEx)
				{
					// Any failure while driving Excel is rethrown with the original exception kept
					// as inner exception.
					throw new ApplicationException("Error occurred while opening Excel.", oEx);
				}
			}
			else
			{
				rptLeaveCountIncidents oReport = new rptLeaveCountIncidents();
				oReport.Run(data, "Incidents of Leave per Month, " + nYear);

				// The viewer is owned by the MDI parent of this dialog's owner, so it outlives the
				// dialog closed below.
				Form owner = WindowUtilities.GetMDIParent(this.Owner);

				frmReportViewer f = new frmReportViewer();
				f.Show(owner, m_oGlobal, oReport);
			}

			// Settings are saved only after output succeeds; an exception above skips both
			// assignments.
			Close();

			// Remember last settings.
			m_oGlobal.UserSettings.AnalysisTypeMask = nCategoriesMask;
			m_oGlobal.UserSettings.IncidentsChart = chkChart.Checked;

		} //OpenReport


		//====================
		// Dipose
		//====================
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );

		} //Dispose


		//======================================
		// InitializeComponent
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		//======================================
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterLeaveIncidentCount));
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTypeMask = new SelriVel.ctlLeaveCategoryMask2();
			this.ctlYear = new PrisaTia.ctlSelectYear();
			this.label1 = new System.Windows.Forms.Label();
			this.chkChart = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(280, 208);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(176, 208);
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(232, 24);
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(248, 16);
			this.label2.TabIndex = 102;
			this.label2.Text = "Check the types of leave to count.";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTypeMask
			// 
			this.ctlTypeMask.Location = new System.Drawing.Point(8, 88);
			this.ctlTypeMask.Name = "ctlTypeMask";
			this.ctlTypeMask.Size = new System.Drawing.Size(368, 112);
			this.ctlTypeMask.TabIndex = 103;
			// 
			// ctlYear
			// 
			this.ctlYear.Location = new System.Drawing.Point(48, 40);
			this.ctlYear.Name = "ctlYear";
			this.ctlYear.Size = new System.Drawing.Size(56, 20);
			this.ctlYear.TabIndex = 11;
			this.ctlYear.Year = 2004;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 20);
			this.label1.TabIndex = 10;
			this.label1.Text = "Year";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkChart
			// 
			this.chkChart.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkChart.Location = new System.Drawing.Point(256, 40);
			this.chkChart.Name = "chkChart";
			this.chkChart.Size = new System.Drawing.Size(120, 24);
			this.chkChart.TabIndex = 12;
			this.chkChart.Text = "Open as Excel chart";
			// 
			// frmFilterLeaveIncidentCount
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 240);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.ctlFilter1,
																		  this.labelInclude0,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.chkChart,
																		  this.label1,
																		  this.ctlYear,
																		  this.label2,
																		  this.ctlTypeMask});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmFilterLeaveIncidentCount";
			this.Text = "Count of Incidents per Month";
			this.ResumeLayout(false);

		}

	} //frmFilterLeaveIncidentCount

} //namespace ZenlaBex
