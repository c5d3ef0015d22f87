/*
 * A dialog that collects an employee filter and builds a turnover summary report with a rates
 * subreport. Callers use the ShowDialog overload taking a QuaroTo.Global. It stores the global,
 * checks the current user's permission over a short-lived connection, and only then initialises
 * ctlFilter1 and shows the form modally. Clicking Preview builds two 13-row tables from a reader
 * of counts per category, month and relative year, and turns them into percentage rates. It then
 * runs the report with the level table and its subreport with the rate table, closes the dialog
 * and passes the report to a viewer.
 */
using System;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmTurnoverSummaryFilter.
	/// </summary>
	public class frmTurnoverSummaryFilter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnPreview;
		private SelriVel.ctlFilter ctlFilter1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Set only by the ShowDialog overload below. TurnoverSummaryTable and the viewer both use
		/// it, so that overload must be the one that opens the form.
		/// </summary>
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts as All and is passed to ctlFilter1.Init. Later it is asked for a batch number on
		/// the report's connection.
		/// </summary>
		private WellaRia.FilterCriteriaEmployees m_oFilter = WellaRia.FilterCriteriaEmployees.All;
		public frmTurnoverSummaryFilter()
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
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// When permission is denied, a message is shown and the method returns, so ctlFilter1 is
		/// never initialised and the form is never shown.
		/// </summary>
		public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global )
		{
			this.m_oGlobal = global;
			bool m_fPermission;
			// The connection is disposed before the dialog opens, so no connection stays open
			// while the user picks a filter.
			using(System.Data.SqlClient.SqlConnection m_oConnection = m_oGlobal.OpenConnection())
			{
				m_fPermission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(m_oConnection, 
					WellaRia.PermissionObjectREnum.EmploymentSymmaryReports);
			}
			if( m_fPermission == false )
			{
				PrisaTia.StandardMsgs.Inform("You do not have permission to read employment summary reports. Ask your administrator to grant permission.", "Permission Denied" );
				return;
			}
			// The filter control must be initialised before the form becomes visible.
			this.ctlFilter1.Init(global, m_oFilter);
			this.ShowDialog(owner);
	
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.ctlFilter1 = new SelriVel.ctlFilter();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(160, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(264, 40);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 3;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Location = new System.Drawing.Point(160, 8);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(200, 21);
			this.ctlFilter1.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(152, 21);
			this.label1.TabIndex = 7;
			this.label1.Text = "Include employees matching";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmTurnoverSummaryFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(370, 71);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label1,
                                                                          this.ctlFilter1,
                                                                          this.btnCancel,
                                                                          this.btnPreview});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTurnoverSummaryFilter";
			this.ShowInTaskbar = false;
			this.Text = "Filter Turnover Summary Report";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Row index m holds month m + 1, for 13 rows. LevelTable holds counts for categories 0, 2
		/// and 3 in relative years -2, -1 and 0, stored in columns suffixed YM2, YM1 and YM0.
		/// RatesTable gives categories 2 and 3 as a percentage of category 0 for the same month and
		/// year.
		/// </summary>
		private void TurnoverSummaryTable(out System.Data.DataTable LevelTable, out System.Data.DataTable RatesTable)
		{
			// create fields for the table cat/year/mm
			// create tables
			LevelTable = new System.Data.DataTable();
			System.Data.DataColumn c1 = LevelTable.Columns.Add("MMM", typeof(string));
			System.Data.DataColumn c2 = LevelTable.Columns.Add("Cat0YM2", typeof(int));
			System.Data.DataColumn c3 = LevelTable.Columns.Add("Cat0YM1", typeof(int));
			System.Data.DataColumn c4 = LevelTable.Columns.Add("Cat0YM0", typeof(int));
			System.Data.DataColumn c5 = LevelTable.Columns.Add("Cat2YM2", typeof(int));
			System.Data.DataColumn c6 = LevelTable.Columns.Add("Cat2YM1", typeof(int));
			System.Data.DataColumn c7 = LevelTable.Columns.Add("Cat2YM0", typeof(int));
			System.Data.DataColumn c8 = LevelTable.Columns.Add("Cat3YM2", typeof(int));
			System.Data.DataColumn c9 = LevelTable.Columns.Add("Cat3YM1", typeof(int));
			System.Data.DataColumn c10 = LevelTable.Columns.Add("Cat3YM0", typeof(int));

			RatesTable = new System.Data.DataTable();
			System.Data.DataColumn d1 = RatesTable.Columns.Add("MMM", typeof(string));
			System.Data.DataColumn d2 = RatesTable.Columns.Add("Cat2YM2", typeof(Decimal));
			System.Data.DataColumn d3 = RatesTable.Columns.Add("Cat2YM1", typeof(Decimal));
			System.Data.DataColumn d4 = RatesTable.Columns.Add("Cat2YM0", typeof(Decimal));
			System.Data.DataColumn d5 = RatesTable.Columns.Add("Cat3YM2", typeof(Decimal));
			System.Data.DataColumn d6 = RatesTable.Columns.Add("Cat3YM1", typeof(Decimal));
			System.Data.DataColumn d7 = RatesTable.Columns.Add("Cat3YM0", typeof(Decimal));

			// Every row starts with an empty month name and zeros, so a cell with no reader row
			// stays 0 and can still be cast to int below. Using 0M keeps the rate cells decimal.
			object[] oVals = new object[] {"",0,0,0,0,0,0,0,0,0};
			object[] oValsRates = new object[] {"",0M,0M,0M,0M,0M,0M};
			// Rows are created before reading, so a Month value outside 1 to 13 would index past
			// the table.
			for(int m = 0; m < 13; m++)
			{
				LevelTable.Rows.Add(oVals);
				RatesTable.Rows.Add(oValsRates);
			}
			// open connection
			using(System.Data.SqlClient.SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				int Batch = m_oFilter.Batch(oConn);
				System.Data.IDataReader oReader = WellaRia.EmployeeCompensations.ListTurnoverSummaryAsReader(oConn, Batch);

				// Column ordinals are looked up once, before the loop, and reused for every row.
				int fCategoryID = oReader.GetOrdinal("CategoryID");
				int fMonth = oReader.GetOrdinal("Month");
				int fCount = oReader.GetOrdinal("Count");
				int fMMM = oReader.GetOrdinal("MMM");
				int fYear = oReader.GetOrdinal("Relative Year");
				while(oReader.Read())
				{
					// Month is 1-based, so Month 3 lands in row index 2.
					int Row = oReader.GetInt32(fMonth) - 1;
					int CategoryID = oReader.GetInt32(fCategoryID);
					int Count = oReader.GetInt32(fCount);
					string MMM = oReader.GetString(fMMM);
					int Year = oReader.GetInt32(fYear);

					System.Data.DataRow r = LevelTable.Rows[Row];
					// The first reader row for a month sets the month's name, and later rows for
					// the same month keep it.
					if(r[c1].ToString().Length == 0)
						r[c1] = MMM;
					// Categories other than 0, 2 and 3 are ignored, as are years other than -2, -1
					// and 0. A repeated category, month and year overwrites the earlier count
					// instead of adding to it.
					switch(CategoryID)
					{
						case 0:
							if(Year == -2)
								r[c2] = Count;
							else if(Year == -1)
								r[c3] = Count;
							else if(Year == 0)
								r[c4] = Count;
							break;
						case 2:
							if(Year == -2)
								r[c5] = Count;
							else if(Year == -1)
								r[c6] = Count;
							else if(Year == 0)
								r[c7] = Count;
							break;
						case 3:
							if(Year == -2)
								r[c8] = Count;
							else if(Year == -1)
								r[c9] = Count;
							else if(Year == 0)
								r[c10] = Count;
							break;
					}
				}
			}
			// complete rates
			for(int m = 0; m < 13; m++)
			{
				// Each rate row copies the month name from the matching level row and uses
				// category 0 of the same year as the base.
				System.Data.DataRow a = LevelTable.Rows[m];
				System.Data.DataRow r = RatesTable.Rows[m];
				r[d1] = a[c1];
				int CatNo0Y2 = (int)a[c2];
				int CatNo0Y1 = (int)a[c3];
				int CatNo0Y0 = (int)a[c4];
				// A rate is computed only when the base count is positive; otherwise it stays 0.
				// Multiplying by 100M makes the division decimal, so a base of 40 with a category
				// count of 3 gives 300 / 40 = 7.5 rather than 7.
				if(CatNo0Y2 > 0)
				{
					r[d2] = (int)a[c5] * 100M / CatNo0Y2;
					r[d5] = (int)a[c8] * 100M / CatNo0Y2;
				}
				if(CatNo0Y1 > 0)
				{
					r[d3] = (int)a[c6] * 100M / CatNo0Y1;
					r[d6] = (int)a[c9] * 100M / CatNo0Y1;
				}
				if(CatNo0Y0 > 0)
				{
					r[d4] = (int)a[c7] * 100M / CatNo0Y0;
					r[d7] = (int)a[c10] * 100M / CatNo0Y0;
				}
			}
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// Both tables are built before any report object exists.
			System.Data.DataTable oLevels, oRates;
			this.TurnoverSummaryTable(out oLevels, out oRates);
			if(oLevels.Rows.Count > 0)
			{
				TurnoverSummaryReport oReport = new ZenlaBex.TurnoverSummaryReport();
				oReport.DataSource = oLevels;
				// The subreport gets its own report instance and data source before Run, so both
				// render together.
				oReport.rateSubReport.Report = new TurnoverSummaryRateSubReport();
				oReport.rateSubReport.Report.DataSource = oRates;
				// Pending window messages are processed before Run, which blocks until the report
				// is built.
				System.Windows.Forms.Application.DoEvents();
				oReport.Run();
				frmReportViewer oViewer = new frmReportViewer();
				// The dialog closes before the viewer appears. The viewer receives this form's
				// Owner, the stored global and the report that has already run.
				this.Close();
				oViewer.Show(this.Owner, this.m_oGlobal, oReport);
			}
			else
				PrisaTia.StandardMsgs.Inform("No data found based on the filter you selected", "Empty report");
		}
	}
}
