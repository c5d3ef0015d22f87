/*
 * A report filter dialog extends the shared CRAE filter form with a list of time types to include,
 * a "Pending Time" entry and a rounding setting, then runs a punch analysis matrix report.
 * ShowDialog fills these controls from the database and the report settings before handing over to
 * the base dialog. OpenReport writes the checked state back into the settings as an exclusion bit
 * mask plus a pending-time flag, builds a subtitle, reads the period and passes everything to a
 * nested async helper. That helper queries daily time totals for the filter's batch and lays out
 * the matrix, adding punch columns chosen through negative column IDs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilter_CRAE_PunchAnalysis.
	/// </summary>
	public class frmFilter_CRAE_PunchAnalysis : frmFilter_CRAE
	{
		private Button btnUncheckAll;
		private Button btnCheckAll;
		private Label label1;
		protected CheckedListBox clbCategories;
		private NumericUpDown nudDecimals;
		private Label label2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilter_CRAE_PunchAnalysis()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global,
			WellaRia.PunchAnalysisReportSettings report)
		{
			WellaRia.TimeTypeSelect[] oList;
			using( System.Data.SqlClient.SqlConnection conn = global.OpenConnection() )
			{
				oList = WellaRia.TimeTypes.List(conn);
			}
			clbCategories.Items.Clear();
			// A time type starts checked when none of its TypeID bits are set in the exclude mask;
			// for example, with a mask of 6, a type with ID 2 gives 6 & 2 = 2, so it starts
			// unchecked.
			foreach( WellaRia.TimeTypeX o in oList )
				clbCategories.Items.Add( o, (report.TimeTypeExcludeMask & o.TypeID) == 0 );
			
			// Pending Time is a plain string item added last; OpenReport tells it apart from the
			// time types because its `as` cast yields null.
			clbCategories.Items.Add( "Pending Time", !report.ExcludePendingTime );

			nudDecimals.Value = Convert.ToDecimal(report.RoundingDecimals);

			// The list and the decimals must be filled before the base dialog is shown, since it
			// displays them.
			base.OurShowDialog( owner, global, report);
		}

		protected override void UpdateReportSettings(out WellaRia.ReportColumnCollection reportColumns, out WellaRia.ReportColumnSelections columnSelections)
		{
			WellaRia.PunchAnalysisReportSettings rpt = m_oReport as WellaRia.PunchAnalysisReportSettings;
			// Copies the rounding shown in nudDecimals into the settings before the base class
			// collects the column settings.
			rpt.RoundingDecimals = Decimal.ToInt32(PrisaTia.ctlAxNUD.ValueShown(nudDecimals));
		
			base.UpdateReportSettings (out reportColumns, out columnSelections);
		}

		protected override void OpenReport()
		{
			DateTime dtStart, dtStop;
			WellaRia.PunchAnalysisReportSettings rpt = m_oReport as WellaRia.PunchAnalysisReportSettings;

			// The flag and mask are reset here so that the loop below rebuilds them only from the
			// current check states, with no bits left over from earlier settings.
			rpt.ExcludePendingTime = false;
			rpt.RoundingDecimals = Decimal.ToInt32(PrisaTia.ctlAxNUD.ValueShown(nudDecimals));
			rpt.TimeTypeExcludeMask = 0;

			// categoryString becomes the subtitle. It is empty when all items are checked, lists
			// the checked names when fewer than 5 are checked, becomes "Excluding ..." when fewer
			// than 5 are unchecked, and otherwise becomes a generic phrase. With 8 items and only
			// A, B, C checked it is "A,B,C"; with D and E the only unchecked items it is
			// "Excluding D,E".
			string categoryString = "";
			string categoryExcludeString = "";
			
			for( int i = 0; i < clbCategories.Items.Count; i++ )
			{
				object item = clbCategories.Items[i];
				WellaRia.TimeTypeSelect oTimeType = item as WellaRia.TimeTypeSelect;

				// An unchecked time type ORs its TypeID into the mask, while the unchecked string
				// item sets ExcludePendingTime instead.
				if( !clbCategories.GetItemChecked(i) )
				{
					// skipping this guy
					if( oTimeType != null )
						rpt.TimeTypeExcludeMask |= oTimeType.TypeID;
					else
						rpt.ExcludePendingTime = true;

					// Each name is prefixed with a comma; the leading comma is stripped with
					// Substring(1) when the subtitle is chosen.
					categoryExcludeString += "," + item.ToString();
				}
				else
				{
					// including him
					categoryString += "," + item.ToString();
				}
			}
		

			// if all checked
			if( clbCategories.Items.Count == clbCategories.CheckedItems.Count )
				categoryString = "";
			else if( clbCategories.CheckedItems.Count < 5 && categoryString.Length > 0 )
				categoryString = categoryString.Substring(1);
			else if( ((clbCategories.Items.Count) - clbCategories.CheckedItems.Count) < 5 && categoryExcludeString.Length > 0 )
				categoryString = "Excluding " + categoryExcludeString.Substring(1);
			else
				categoryString = "Some time excluded";
		
			
			ctlPeriod.GetPeriod(out dtStart, out dtStop); // this will throw a FriendlyException if bad
			string sPeriodText = ctlPeriod.GetPeriodText(true);

			// The helper receives m_oReport after the loop above has updated its mask and pending
			// flag.
			AsyncQueryAndRunPunchAnalysis oFetchAndRun = new AsyncQueryAndRunPunchAnalysis(
				this, m_oGlobal, (WellaRia.PunchAnalysisReportSettings)m_oReport, 
				m_oReportColumns, m_oColumnSelections, 
				dtStart, dtStop,
				sPeriodText, categoryString );

			// The dialog closes only when Run returns true; otherwise it stays open with its
			// selections.
			if( oFetchAndRun.Run() )
				Close();
		}

		#region Windows Form Designer generated code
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
			this.nudDecimals = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudDecimals)).BeginInit();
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
			this.btnCancel.Location = new System.Drawing.Point(304, 544);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 544);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 544);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 376);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 456);
			this.ctlReportOutput1.Visible = true;
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point(304, 344);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAll.TabIndex = 28;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(200, 344);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAll.TabIndex = 27;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 216);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 25;
			this.label1.Text = "Include punches for the types of time below...";
			// 
			// clbCategories
			// 
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.ColumnWidth = 210;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Location = new System.Drawing.Point(8, 232);
			this.clbCategories.MultiColumn = true;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(392, 104);
			this.clbCategories.TabIndex = 26;
			// 
			// nudDecimals
			// 
			this.nudDecimals.Location = new System.Drawing.Point(172, 180);
			this.nudDecimals.Name = "nudDecimals";
			this.nudDecimals.Size = new System.Drawing.Size(48, 20);
			this.nudDecimals.TabIndex = 22;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 176);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 23);
			this.label2.TabIndex = 21;
			this.label2.Text = "Round hours to decimal places";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilter_CRAE_PunchAnalysis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 576);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople,
																		  this.label2,
																		  this.nudDecimals,
																		  this.btnUncheckAll,
																		  this.btnCheckAll,
																		  this.label1,
																		  this.clbCategories});
			this.Name = "frmFilter_CRAE_PunchAnalysis";
			this.Text = "Punch Analysis";
			((System.ComponentModel.ISupportInitialize)(this.nudDecimals)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region async helpers
		/// <summary>
		/// Summary description for AsyncQueryAndRunPunchAnalysis.
		/// </summary>
		private class AsyncQueryAndRunPunchAnalysis : ZenlaBex.AsyncQueryAndRunReport
		{
			/// <summary>
			/// The subtitle is the category text from OpenReport; the period text is appended to
			/// the report title in WorkSafe.
			/// </summary>
			private string m_tSubtitle;
			private string m_tPeriod;
			private DateTime m_dtStart;
			private DateTime m_dtStop;

			public AsyncQueryAndRunPunchAnalysis(
				System.Windows.Forms.Form owner,
				QuaroTo.Global global,
				WellaRia.PunchAnalysisReportSettings report, 
				WellaRia.ReportColumnCollection reportColumns, 
				WellaRia.ReportColumnSelections selections,
				DateTime start, DateTime stop,
				string period, string subtitle)
				: base(owner, global, report, reportColumns, selections)
			{
				m_oReport = report;
				m_dtStart = start;
				m_dtStop = stop;
				m_tSubtitle = subtitle;
				m_tPeriod = period;
			}

			/// <summary>
			/// Kept as a field so that MyLayoutColumns, which has no view parameter, can set the
			/// sort order of the view being reported.
			/// </summary>
			System.Data.DataView m_oView;

			protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
			{
				WellaRia.PunchAnalysisReportSettings rptSet = m_oReport as WellaRia.PunchAnalysisReportSettings;

				string tTitle = m_oReport.Name;

				// The title becomes "Name, period" only when there is period text.
				if( m_tPeriod.Length > 0 )
					tTitle += ", " + m_tPeriod;
				
				WellaRia.TimeTotalBatchOptionEnum fBatch = 0;
				if(rptSet.ExcludePendingTime)
					fBatch |= WellaRia.TimeTotalBatchOptionEnum.ExcludePendingTime;

				DataTable tbl;

				using( SqlConnection conn = m_oGlobal.OpenConnection() )
				{
					int iBatch = rptSet.Filter.Batch(conn);

					// ~TimeTypeExcludeMask turns the exclude mask into an include mask; a mask of
					// 6 passes every bit except 2 and 4.
					tbl = WellaRia.EmployeeTimes.TotalTimeByDayForBatch(conn,
						iBatch, m_dtStart, m_dtStop,
						fBatch,
						~rptSet.TimeTypeExcludeMask, 
						rptSet.RoundingDecimals, out m_fAuthorized)
						;
				}

				// When the query returns no rows, null is returned instead of a report.
				if( tbl.Rows.Count == 0 )
					return null;

				m_oSelections.InsureSelection("Row", m_oReportColumns);

				TorvaTor.rptMatrix rMatrix = new TorvaTor.rptMatrix();
				m_oView = tbl.DefaultView;

				// MyLayoutColumns is handed to the matrix as its layout callback.
				rMatrix.Run(m_oView, tTitle, m_tSubtitle, 
					WellaRia.LayoutColumnCollectionFlagEnum.None,
					new TorvaTor.LayoutMatrixDelegate(this.MyLayoutColumns),
					0);

				return rMatrix;
			}

			/// <summary>
			/// Selected IDs -1 to -6 only set flags. Other IDs are looked up in m_oReportColumns
			/// and added in selection order, with their caption applied when it differs from the
			/// column name. Data columns with the flagged name suffixes are then added in table
			/// order, and the view sort is set last.
			/// </summary>
			private void MyLayoutColumns(TorvaTor.ReportColumns engine, DataColumnCollection columns)
			{
				WellaRia.LayoutColumnFlagEnum fColumn = WellaRia.LayoutColumnFlagEnum.None;

				bool fIn = false;
				bool fOut = false;
				bool fWorked = false;
				bool fBreak = false;
				bool fIn2 = false;
				bool fOut2 = false;

				// `continue` inside the switch moves on to the next ID, so the negative IDs never
				// reach the report-column lookup.
				foreach( int iColumnID in m_oSelections.SelectedColumnIDs )
				{
					switch( iColumnID )
					{
						case -1: fIn = true; continue;
						case -2: fOut = true; continue;
						case -3: fIn2 = true; continue;
						case -4: fOut2 = true; continue;
						case -5: fWorked = true; continue;
						case -6: fBreak = true; continue;
					}

					WellaRia.ReportColumn reportColumn = m_oReportColumns[iColumnID];

					if( reportColumn != null )
					{
						DataColumn column = columns[reportColumn.Column];

						if( column != null )
						{
							if( reportColumn.Caption != reportColumn.Column )
								column.Caption = reportColumn.Caption;

							engine.Add( column, fColumn, 0f );
						}
					}
				}

				// Names ending "_zIn2" do not end with "_zIn", so each flag matches only its own
				// suffix; only the In and Out columns are centred.
				foreach( DataColumn column in columns )
				{
					if( fIn && column.ColumnName.EndsWith("_zIn") )
						engine.Add( column, fColumn, 0f ).TextBox.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;

					if( fIn2 && column.ColumnName.EndsWith("_zIn2") )
						engine.Add( column, fColumn, 0f );

					if( fOut && column.ColumnName.EndsWith("_zOut") )
						engine.Add( column, fColumn, 0f ).TextBox.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;

					if( fOut2 && column.ColumnName.EndsWith("_zOut2") )
						engine.Add( column, fColumn, 0f );

					if( fWorked && column.ColumnName.EndsWith("_zHours") )
						engine.Add( column, fColumn, 0f );

					if( fBreak && column.ColumnName.EndsWith("_zBreak") )
						engine.Add( column, fColumn, 0f );
				}

				string tSort = m_oSelections.GetSortString(m_oReportColumns);

				if( tSort.Length > 0 )
					tSort = "," + tSort;

				// Rows are always sorted on EmployeeIDIsNull first, with any user sort appended
				// after a comma.
				m_oView.Sort = "EmployeeIDIsNull" + tSort;
			}
		}

		#endregion

		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			SetAll(true);
		}

		private void btnUncheckAll_Click(object sender, System.EventArgs e)
		{
			SetAll(false);
		}

		private void SetAll(bool val)
		{
			// Also checks or unchecks the Pending Time item, because it sits in the same list.
			for( int i = 0; i < clbCategories.Items.Count; i++ )
				clbCategories.SetItemChecked(i, val);
		}
	}
}
