/*
 * Two report filter dialogs share a flow, and this one runs a punch analysis report. ShowDialog
 * fills a checklist with the time types from the database, plus a final "Pending Time" entry,
 * ticking each entry the saved settings do not exclude. OpenReport rebuilds the exclusion settings
 * from the ticks, builds a subtitle and hands everything to a nested runner. The runner queries
 * daily time totals for the filtered batch and lays out a matrix report from the chosen columns,
 * adding the generated punch columns.
 */
namespace ZenlaBex
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;

	public class frmFilter_CRAP_PunchAnalysis : frmFilter_CRAP
	{
		private System.Windows.Forms.Button btnUncheckAll;
		private System.Windows.Forms.Button btnCheckAll;
		private System.Windows.Forms.Label label1;
		
		/// <summary>
		/// Holds one entry per time type, followed by the "Pending Time" string as the last entry;
		/// OpenReport relies on that string being the only entry that is not a TimeTypeSelect.
		/// </summary>
		protected System.Windows.Forms.CheckedListBox clbCategories;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilter_CRAP_PunchAnalysis()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, PunchAnalysisReportSettings report)
		{
			TimeTypeSelect[] types;

			using (SqlConnection cn = global.OpenConnection())
			{
				types = TimeTypes.List(cn);
			}
 
			clbCategories.Items.Clear();

			foreach (TimeTypeX temp in types )
			{
				// An entry starts ticked when its TypeID bit is absent from the exclude mask; with
				// mask 5 (binary 101), TypeID 4 gives 4 & 5 = 4, so that entry starts unticked.
				clbCategories.Items.Add(temp, (report.TimeTypeExcludeMask & temp.TypeID) == 0);
			}
			
			clbCategories.Items.Add("Pending Time", !report.ExcludePendingTime);
					
			OurShowDialog(owner, global, report);
		}

		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections)
		{
			PunchAnalysisReportSettings report = (PunchAnalysisReportSettings) m_oReport;

			base.UpdateReportSettings (out reportColumns, out columnSelections);
		}
		
		protected override void OpenReport()
		{
			DateTime start, stop;
			
			PunchAnalysisReportSettings report = (PunchAnalysisReportSettings) m_oReport;

			// Both exclusion settings are cleared first so that only the current ticks decide
			// them, and exclusions left from an earlier run do not carry over.
			report.ExcludePendingTime = false;
			report.TimeTypeExcludeMask = 0;

			string includeText = "";
			string excludeText = "";

			for (int i=0; i < clbCategories.Items.Count; i++)
			{
				object item = clbCategories.Items[i];

				TimeTypeSelect typeItem = item as TimeTypeSelect;
				
				if (clbCategories.GetItemChecked(i) == false)
				{
					// A null cast means the entry is the "Pending Time" string, which maps to its
					// own flag rather than to a mask bit.
					if (typeItem != null)
					{
						report.TimeTypeExcludeMask |= typeItem.TypeID;
					}
					else
					{
						report.ExcludePendingTime = true;
					}

					// Each name is prefixed with a comma, and the first one is stripped below with
					// Substring(1).
					excludeText += "," + item.ToString();
				}
				else
				{
					includeText += "," + item.ToString();
				}
			}

			// Chooses a short subtitle: blank when all entries are ticked, the included names when
			// fewer than 5 are ticked, "Excluding ..." when fewer than 5 are unticked, and
			// otherwise a generic phrase. For example, with 10 entries and 3 ticked, the names A,
			// B and C give "A,B,C". With 10 entries and 0 ticked, it falls through to "Some time
			// excluded".
			if (clbCategories.Items.Count == clbCategories.CheckedItems.Count)
			{
				includeText = "";
			}
			else if (clbCategories.CheckedItems.Count < 5 && includeText.Length > 0)
			{
				includeText = includeText.Substring(1);
			}
			else if (clbCategories.Items.Count - clbCategories.CheckedItems.Count < 5 && excludeText.Length > 0)
			{
				includeText = "Excluding " + excludeText.Substring(1);
			}
			else
			{
				includeText = "Some time excluded";
			}

			this.ctlPeriod.GetPeriod(out start, out stop);

			string pText = this.ctlPeriod.GetPeriodText(true);

			AsyncQueryAndRunPunchAnalysis runner = new AsyncQueryAndRunPunchAnalysis(this, m_oGlobal, report,  m_oReportColumns,  m_oColumnSelections, start, stop, pText, includeText);
			
			// The form closes only when Run returns true.
			if (runner.Run())
			{
				Close();
			}
		}


		/// <summary>
		/// Carries the period, subtitle and dates into the report work, and keeps the DataView so
		/// that the layout callback can set its sort.
		/// </summary>
		private class AsyncQueryAndRunPunchAnalysis : AsyncQueryAndRunReport
		{
			private string m_tSubtitle;
			private string m_tPeriod;
			private DateTime m_dtStart;
			private DateTime m_dtStop;
			private DataView m_oView;


			public AsyncQueryAndRunPunchAnalysis(Form owner, Global global, PunchAnalysisReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections, DateTime start, DateTime stop, string period, string subtitle) : base (owner, global, report, reportColumns, selections)
			{
				m_oReport = report;	
	
				m_dtStart = start;
				m_dtStop = stop;
				m_tSubtitle = subtitle;
				m_tPeriod = period;
			}

			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				PunchAnalysisReportSettings report = (PunchAnalysisReportSettings) m_oReport;

				DataTable table;
				
				//CURRENTLY cnnects to the database through this.global
				//continues work and return reports
				string title = m_oReport.Name;

				if (m_tPeriod.Length > 0)
				{
					title += ", " + m_tPeriod;
				}
				
				TimeTotalBatchOptionEnum opts = 0;

				if (report.ExcludePendingTime)
				{
					opts |= TimeTotalBatchOptionEnum.ExcludePendingTime;
				}

				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					int batch = report.Filter.Batch(cn);

					// XOR with int.MaxValue turns the exclude mask into an include mask that has
					// every non-sign bit set except the excluded ones; a mask of 4 clears only bit
					// 2.
					table = EmployeeTimes.TotalTimeByDayForBatch(cn, batch, m_dtStart, m_dtStop,  opts,  int.MaxValue ^ report.TimeTypeExcludeMask,  out m_fAuthorized);
				}

				// With no rows, no report is built and null is returned.
				if (table.Rows.Count == 0)
				{
					return null;
				}

				// Passes an empty default list for the "Row" selection before the layout reads the
				// selected column IDs.
				m_oSelections.InsureSelection("Row", m_oReportColumns,  new string[0]);

				TorvaTor.rptMatrix rpt = new TorvaTor.rptMatrix();

				// The view must be stored before rpt.Run, because MyLayoutColumns is invoked
				// through the delegate and sets m_oView.Sort.
				this.m_oView = table.DefaultView;

				rpt.Run(this.m_oView, title, m_tSubtitle, LayoutColumnsFlagEnum.AddReportFooterWithTotals,  new TorvaTor.LayoutMatrixDelegate(MyLayoutColumns), 0);
	         
				return rpt;
			}

			/// <summary>
			/// Adds the user's selected columns in their chosen order first, then appends the
			/// generated punch columns in table order for each family whose marker was selected,
			/// and finally sets the view's sort.
			/// </summary>
			private void MyLayoutColumns(TorvaTor.ReportColumns engine, DataColumnCollection columns)
			{
				LayoutColumnFlagEnum flags = LayoutColumnFlagEnum.ShowTotal;

				bool showIn = false;
				bool showOut = false;
				bool showBreak = false;
				
				bool showHours = false;
				bool showIn2 = false;
				bool showOut2 = false;
				
				//preserve current order
				foreach(int selection in m_oSelections.SelectedColumnIDs)
				{											
					// The negative IDs -1 to -6 are markers for families of generated punch
					// columns, not entries in m_oReportColumns, so they only set flags and skip
					// the lookup below.
					switch(selection)
					{
						case -1:
							showIn = true;
							continue;
						case -2:
							showOut = true;
							continue;
						case -3:
							showIn2 = true;
							continue;
						case -4:
							showOut2 = true;
							continue;

						case -5:
							showHours = true;
							continue;
						case -6:
							showBreak = true;
							continue;
					}
								
					ReportColumn column = m_oReportColumns[selection];
					
					if (column != null)
					{
						DataColumn dgColumn = columns[column.Column];
						
						if (dgColumn != null)
						{
							// The caption is overwritten only when it differs from the column
							// name, so columns without a custom caption keep the DataColumn's own
							// caption.
							if (column.Caption != column.Column)
							{
								dgColumn.Caption = column.Caption;
							}
							
							engine.Add(dgColumn,  flags, 0);
						}
					}
				}
				
				//auto add all the punches for this month
				foreach(DataColumn column in columns)
				{
					// Suffix tests are exact: a name ending in "_zIn2" does not end in "_zIn", so
					// each generated column matches one family at most. Only the In and Out
					// families are centred.
					if (showIn && column.ColumnName.EndsWith("_zIn"))
					{
						var display = engine.Add(column, flags, 0);
						display.TextBox.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
					}
					
					if (showIn2 && column.ColumnName.EndsWith("_zIn2"))
					{
						engine.Add(column, flags, 0);
					}
					
					if (showOut && column.ColumnName.EndsWith("_zOut"))
					{
						var display = engine.Add(column, flags, 0);
						display.TextBox.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
					}
					
					if (showOut2 && column.ColumnName.EndsWith("_zOut2"))
					{
						engine.Add(column,  flags, 0);
					}
					
					if (showHours && column.ColumnName.EndsWith("_zHours"))
					{
						engine.Add(column, flags, 0);
					}
					
					if (showBreak && column.ColumnName.EndsWith("_zBreak"))
					{
						engine.Add(column,  flags, 0);
					}
				}

				{ //build the requested sort
					string sort = m_oSelections.GetSortString(m_oReportColumns);
			
					if (sort.Length > 0)
					{
						sort = "," + sort;
					}

					// The view is always ordered by EmployeeIDIsNull first, followed by the user's
					// sort if there is one; "Name ASC" becomes "EmployeeIDIsNull,Name ASC".
					m_oView.Sort = "EmployeeIDIsNull" + sort;
				}
			}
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

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnUncheckAll = new System.Windows.Forms.Button();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.clbCategories = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include time for all dates";
			this.ctlPeriod.LabelPayroll = "Include time for payroll including";
			this.ctlPeriod.LabelPeriod = "Include time for";
			this.ctlPeriod.LabelRange = "Include time between";
			this.ctlPeriod.Title = "Include time between...";
			this.ctlPeriod.Visible = true;
			// 
			// ctlPeople
			// 
			this.ctlPeople.Size = new System.Drawing.Size(256, 24);
			this.ctlPeople.Visible = true;
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 504);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 504);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 504);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 336);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 416);
			this.ctlReportOutput1.Visible = true;
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point(304, 304);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAll.TabIndex = 24;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(200, 304);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAll.TabIndex = 23;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 176);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 21;
			this.label1.Text = "Include punches for the types of time below...";
			// 
			// clbCategories
			// 
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.ColumnWidth = 210;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Location = new System.Drawing.Point(8, 192);
			this.clbCategories.MultiColumn = true;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(392, 104);
			this.clbCategories.TabIndex = 22;
			// 
			// frmFilter_CRAP_PunchAnalysis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 536);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnUncheckAll,
				this.btnCheckAll,
				this.label1,
				this.clbCategories,
				this.ctlReportOutput1,
				this.ctlPeriod,
				this.btnSave,
				this.ctlReportColumnsSelected1,
				this.btnPreview,
				this.btnCancel,
				this.ctlPeople,
				this.lblSelectPeople});
			this.Name = "frmFilter_CRAP_PunchAnalysis";
			this.Text = "Punch Analysis";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			this.SetAll(true);
		}

		private void btnUncheckAll_Click(object sender, System.EventArgs e)
		{
			this.SetAll(false);
		}

		/// <summary>
		/// Ticks or unticks every entry, including "Pending Time".
		/// </summary>
		private void SetAll(bool val)
		{
			for(int i=0; i < this.clbCategories.Items.Count; i++)
			{
				this.clbCategories.SetItemChecked(i, val);
			}
		}
	}
}
