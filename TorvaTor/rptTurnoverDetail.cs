/*
 * Builds a turnover detail report with optional position, year, month and location groups, each
 * showing a row count in its header. The constructor calls InitializeReport, which binds sections
 * by name and controls by position and wires the format events. Run hides or removes group
 * sections according to groupBy, picks a sort column, lays out the columns, then counts rows into
 * oTotals under year, year+month and location keys before starting the report. The group format
 * handlers rebuild the same keys from the current header values, and the month and location
 * handlers reuse m_tYYYY and m_tMMMM set by the handlers above them.
 */
using System;
using System.Data;
using System.Collections;
using WelleFen;
using WellaRia;
using DataDynamics.ActiveReports;

namespace TorvaTor {
	// !!! IF YOU RENAME THIS CLASS YOU MUST SEARCH AND REPLACE IN .CS, .DESIGNER.CS FILES TOO !!!
	//
	public class rptTurnoverDetail : ActiveReport {

		/// <summary>
		/// Indent passed to LayoutColumns: 0.25 for the full year, month and location grouping,
		/// otherwise 0.125.
		/// </summary>
		private float m_fIndent;
		/// <summary>
		/// Year key of the current group, set by YearGroup_Format and read by the month and
		/// location handlers.
		/// </summary>
		private string m_tYYYY;
		/// <summary>
		/// Year+month key of the current group, set by MonthGroup_Format and read by
		/// LocationGroup_Format.
		/// </summary>
		private string m_tMMMM;
		/// <summary>
		/// Row counts keyed by group key, filled once in Run before the report runs.
		/// </summary>
		private Hashtable oTotals = new Hashtable();
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.Label lblSubtitle = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader PositionGroup = null;
		private DataDynamics.ActiveReports.TextBox TextBox = null;
		private DataDynamics.ActiveReports.GroupHeader YearGroup = null;
		private DataDynamics.ActiveReports.TextBox txtYear = null;
		private DataDynamics.ActiveReports.Label lblYearTotal = null;
		private DataDynamics.ActiveReports.GroupHeader MonthGroup = null;
		private DataDynamics.ActiveReports.TextBox txtMonth = null;
		private DataDynamics.ActiveReports.Label lblMonthTotal = null;
		private DataDynamics.ActiveReports.GroupHeader LocationGroup = null;
		private DataDynamics.ActiveReports.TextBox txtLocation = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.GroupFooter LocationFooter = null;
		private DataDynamics.ActiveReports.GroupFooter MonthFooter = null;
		private DataDynamics.ActiveReports.Line Line = null;
		private DataDynamics.ActiveReports.GroupFooter YearFooter = null;
		private DataDynamics.ActiveReports.GroupFooter PositionFooter = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPages = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		///
		/// Construction
		///

		public rptTurnoverDetail() : base(){
			InitializeReport();
			rptMatrix.InitReportHeaders(this,this.lblDatebot,false);
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs) {
			this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
		}

		///
		/// Methods
		///

		public void Run(DataTable oTable,
				string title,
				string subtitle,
				TurnoverDetailGroupByEnum groupBy
				) {
			// With no layout delegate, every table column is laid out.
			this.Run(oTable, title, subtitle, groupBy, null );
		}

		public void Run(DataTable oTable,
				string title,
				string subtitle,
				TurnoverDetailGroupByEnum groupBy,
				LayoutMatrixDelegate fnTurnoverDetailLayout ) {

			DataColumn oLocationColumn = null;
			DataColumn oAgeColumn = null;
			DataColumn oMonthsColumn = null;

			// Cache the computed columns
			if ( oTable.Columns.Contains("Location") ) {
				// A missing column leaves its variable null, which hides the location group or
				// skips the Age or Months sort.
				oLocationColumn = oTable.Columns["Location"];
			}
			if ( oTable.Columns.Contains("Age") ) {
				oAgeColumn = oTable.Columns["Age"];
			}
			if ( oTable.Columns.Contains("Months") ) {
				oMonthsColumn = oTable.Columns["Months"];
			}

			// Hide groups for the columns not grouped by

			if ( groupBy == TurnoverDetailGroupByEnum.YearMonthLocation ) {
				// An equality test, so only that exact flag combination gets the wider indent.
				m_fIndent = 0.25f;
			} else {
				m_fIndent = 0.125f;
			}


			// The location group is hidden when it is not requested or when the table has no
			// Location column.
			if ( (groupBy & TurnoverDetailGroupByEnum.Location) == 0x0 || oLocationColumn == null ) {
				LocationGroup.Visible = false;
				LocationFooter.Visible = false;
			}

			if ( (groupBy & TurnoverDetailGroupByEnum.Month) == 0x0 ) {
				MonthGroup.Visible = false;
				MonthFooter.Visible = false;
			}

			if ( (groupBy & TurnoverDetailGroupByEnum.Year) == 0x0 ) {
				YearGroup.Visible = false;
				YearFooter.Visible = false;
			}

			// Without the position flag, that group is both hidden and removed from Sections; with
			// it, the view is sorted by Position.
			if ( (groupBy & TurnoverDetailGroupByEnum.LastPostion) == 0x0 ) {
				PositionGroup.Visible = false;
				PositionFooter.Visible = false;
				Sections.Remove(PositionGroup);
				Sections.Remove(PositionFooter);
			} else {
				oTable.DefaultView.Sort = "Position";
			}

			// Each sort assignment replaces the one before, so Months wins over Age, which wins
			// over Position; LastPostion plus Age sorts by Age alone.
			if ( (groupBy & TurnoverDetailGroupByEnum.Age) != 0x0 && oAgeColumn != null ) {
				oTable.DefaultView.Sort = "Age";
			}

			if ( (groupBy & TurnoverDetailGroupByEnum.MonthsOfService) != 0x0 && oMonthsColumn != null ) {
				oTable.DefaultView.Sort = "Months";
			}

			lblReportHeader.Text = title;
			lblSubtitle.Text = subtitle;

			// An empty subtitle removes its label's height from the report header.
			if ( subtitle.Length == 0 ) {
				ReportHeader.Height -= lblSubtitle.Height;
			}

			using ( ReportColumns oLayoutInfo = new ReportColumns(this, PageHeader, 0.25f, Detail) ) {

				// When a delegate is given, it decides which columns are added instead of the
				// whole table.
				if ( fnTurnoverDetailLayout == null ) {
					oLayoutInfo.Add( oTable.Columns );
				} else {
					fnTurnoverDetailLayout(oLayoutInfo,oTable.Columns);
				}
				oLayoutInfo.LayoutColumns(oTable,LayoutColumnCollectionFlagEnum.PadColumnsToFitPage,m_fIndent);
			}

			// Right-align the page number in the footer

			txtPages.Left = this.PrintWidth - txtPages.Width;
			lblPage.Left = txtPages.Left - lblPage.Width;

			// The DefaultView carries the sort chosen above.
			this.DataSource = oTable.DefaultView;

			// Calculate totals

			DataColumn dcMMMM = oTable.Columns["MMMM"];
			DataColumn dcYYYY = oTable.Columns["YYYY"];

			// Each row adds one to three counters. With year text "Y", month "M" and location "L",
			// the keys are "Y", "YM" and "Y_YML".
			foreach( DataRow row in oTable.Rows ) {
				// Counters start at zero for each row; an existing count is read, and the
				// incremented value is stored back.
				int iYearTotal = 0;
				int iMonthTotal = 0;
				int iLocationTotal = 0;

				string tYYYY = row[dcYYYY].ToString();
				string tMMMM = tYYYY + row[dcMMMM].ToString();

				if ( oTotals.Contains(tYYYY) ) {
					iYearTotal = (int)oTotals[tYYYY];
				}

				if ( oTotals.Contains(tMMMM) ) {
					iMonthTotal = (int) oTotals[tMMMM];
				}

				oTotals[tYYYY] = iYearTotal + 1;
				oTotals[tMMMM] = iMonthTotal + 1;

				// Location keys are counted only when the table has a Location column.
				if ( oLocationColumn != null ) {
					string tLocation = tYYYY + "_" + tMMMM + row[oLocationColumn].ToString();
					if ( oTotals.Contains(tLocation) ) {
						iLocationTotal = (int)oTotals[tLocation];
					}
					oTotals[tLocation] = iLocationTotal + 1;
				}
			}
			// Runs only after the totals are complete, because the group handlers read oTotals
			// while formatting.
			base.Run();
		}

		private void YearGroup_Format(object sender, System.EventArgs eArgs) {
			// Builds the key from the header's year value; a key that was never counted shows
			// "(0)".
			m_tYYYY = this.txtYear.Value.ToString();
			int iTotal = 0;
			if ( oTotals.Contains( m_tYYYY ) ) {
				iTotal = (int)oTotals[m_tYYYY];
			}
			this.lblYearTotal.Text = "(" + iTotal.ToString() + ")";
		}

		private void MonthGroup_Format(object sender, System.EventArgs eArgs) {
			// Prefixing the year keeps the same month in different years as separate counts.
			m_tMMMM = m_tYYYY + this.txtMonth.Value.ToString();
			int iTotal = 0;
			if ( oTotals.Contains( m_tMMMM ) ) {
				iTotal = (int)oTotals[m_tMMMM];
			}
			this.lblMonthTotal.Text = "(" + iTotal.ToString() + ")";
		}

		private void LocationGroup_Format(object sender, System.EventArgs eArgs) {
			// A location value that is null or DBNull leaves the header text unchanged.
			if ( this.txtLocation.Value == null || DBNull.Value.Equals(this.txtLocation.Value) ) return;
			string tLocation = m_tYYYY + "_" + m_tMMMM + this.txtLocation.Value.ToString();
			int iTotal = 0;
			if ( oTotals.Contains( tLocation ) ) {
				iTotal = (int)oTotals[tLocation];
			}
			// The count is appended to the displayed text, e.g. "L" becomes "L (3)".
			this.txtLocation.Text = this.txtLocation.Text + " (" + iTotal.ToString() + ")";
		}

		public void InitializeReport() {
			// Sections are bound by name and controls by index, so a changed layout must keep this
			// order.
			this.LoadLayout(this.GetType(), "TorvaTor.rptTurnoverDetail.rpx");
			this.ReportHeader = (DataDynamics.ActiveReports.ReportHeader)Sections["ReportHeader"];
			this.PageHeader = (DataDynamics.ActiveReports.PageHeader)Sections["PageHeader"];
			this.PositionGroup = (DataDynamics.ActiveReports.GroupHeader)Sections["PositionGroup"];
			this.YearGroup = (DataDynamics.ActiveReports.GroupHeader)Sections["YearGroup"];
			this.MonthGroup = (DataDynamics.ActiveReports.GroupHeader)Sections["MonthGroup"];
			this.LocationGroup = (DataDynamics.ActiveReports.GroupHeader)Sections["LocationGroup"];
			this.Detail = (DataDynamics.ActiveReports.Detail)Sections["Detail"];
			this.LocationFooter = (DataDynamics.ActiveReports.GroupFooter)Sections["LocationFooter"];
			this.MonthFooter = (DataDynamics.ActiveReports.GroupFooter)Sections["MonthFooter"];
			this.YearFooter = (DataDynamics.ActiveReports.GroupFooter)Sections["YearFooter"];
			this.PositionFooter = (DataDynamics.ActiveReports.GroupFooter)Sections["PositionFooter"];
			this.PageFooter = (DataDynamics.ActiveReports.PageFooter)Sections["PageFooter"];
			this.ReportFooter = (DataDynamics.ActiveReports.ReportFooter)Sections["ReportFooter"];
			this.lblReportHeader = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[0];
			this.lblSubtitle = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[1];
			this.TextBox = (DataDynamics.ActiveReports.TextBox)this.PositionGroup.Controls[0];
			this.txtYear = (DataDynamics.ActiveReports.TextBox)this.YearGroup.Controls[0];
			this.lblYearTotal = (DataDynamics.ActiveReports.Label)this.YearGroup.Controls[1];
			this.txtMonth = (DataDynamics.ActiveReports.TextBox)this.MonthGroup.Controls[0];
			this.lblMonthTotal = (DataDynamics.ActiveReports.Label)this.MonthGroup.Controls[1];
			this.txtLocation = (DataDynamics.ActiveReports.TextBox)this.LocationGroup.Controls[0];
			this.Line = (DataDynamics.ActiveReports.Line)this.MonthFooter.Controls[0];
			this.lblDatebot = (DataDynamics.ActiveReports.Label)this.PageFooter.Controls[0];
			this.txtPages = (DataDynamics.ActiveReports.TextBox)this.PageFooter.Controls[1];
			this.lblPage = (DataDynamics.ActiveReports.Label)this.PageFooter.Controls[2];
			// Each call adds these handlers again, so InitializeReport runs once, from the
			// constructor.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.YearGroup.Format += new System.EventHandler(this.YearGroup_Format);
			this.MonthGroup.Format += new System.EventHandler(this.MonthGroup_Format);
			this.LocationGroup.Format += new System.EventHandler(this.LocationGroup_Format);
		}
	}
}
