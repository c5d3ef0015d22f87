/*
 * Builds a timecard summary report from an .rpx layout, adding one column for each selected option
 * and binding it to a presorted data view. Each constructor loads the layout, then calls MyInit,
 * which binds sections by name and labels by position and hooks the Detail and PageFooter format
 * events. Layout must be called before the report runs: it adds the columns, sets DataSource,
 * stores the employee-click callback and adds a hidden EmployeeID textbox. While rows render,
 * Detail_Format copies each row's EmployeeID into the employee textbox's hyperlink, and
 * OnHyperLink parses that text back to an int for the callback.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using WellaRia;
using WelleFen;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Viewer;

namespace TorvaTor {

	// !!! IF YOU RENAME THIS CLASS YOU MUST SEARCH AND REPLACE IN .CS, .DESIGNER.CS FILES TOO !!!
	//
	public class rptTimeSummary2 : ActiveReport, IReportVisibleColumns, IReportHyperLinkHandler {

		///
		/// Private Data
		///

		private DataColumn[] m_oVisibleColumns;		
		/// <summary>
		/// Textbox created for the Employee column in Layout; Detail_Format sets its HyperLink for
		/// each row.
		/// </summary>
		private TextBox m_oEmployeeTextBox;
		/// <summary>
		/// Callback passed to Layout and invoked with the parsed employee ID when an employee
		/// hyperlink is clicked.
		/// </summary>
		private IntDelegate m_oClickedEmployee;
		/// <summary>
		/// Hidden textbox bound to EmployeeID that Layout appends to Detail; its Value for each row
		/// becomes the employee hyperlink.
		/// </summary>
		private DataDynamics.ActiveReports.TextBox m_oEmployeeID;

		///
		/// Interface Implementation
		///

		public void LoadLayout(Type type, string name) {
		}

		// Implementation of IReportHyperLinkHandler

		ActiveReport IReportHyperLinkHandler.OnHyperLink(HyperLinkEventArgs e) {
			// The hyperlink text is the EmployeeID value set in Detail_Format, so int.Parse
			// expects its decimal text; with no callback the click is still marked handled.
			if ( m_oClickedEmployee != null ) {
				m_oClickedEmployee(int.Parse(e.HyperLink));
			}
			// The click counts as handled and no report is returned.
			e.Handled = true;
			return null;
		}

		ReportEnum IReportHyperLinkHandler.ReportID {
			get {
				return ReportEnum.TimecardSummary;
			}
		}
		
		string IReportHyperLinkHandler.Tip {
			get {
				return LocalizedStrings.GetString(ReportEnum.TimecardSummary);
			}
		}

		///
		/// Member controls
		///
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblSubtitle = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.TextBox txtPages = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		///
		/// Construction
		///

		public rptTimeSummary2() : base() {
			// This constructor always uses the layout embedded as a resource.
			base.LoadLayout( this.GetType(), "TorvaTor.rptTimeSummary2.rpx" );
			MyInit();
		}

		/// <summary>
		/// root is joined directly to the file name, so it must end with a separator: root
		/// "Custom\\" gives "Custom\\rptTimeSummary2.rpx". If that file is absent, the embedded
		/// layout is used instead.
		/// </summary>
		public rptTimeSummary2(string root) : base() {
			string name = root + "rptTimeSummary2.rpx";
			if ( File.Exists(name) ) {
				base.LoadLayout(name);
			} else {
				base.LoadLayout( this.GetType(), "TorvaTor.rptTimeSummary2.rpx" );
			}
			MyInit();
		}

		private void MyInit() {

			// Sections are found by name, so a custom rpx must keep these section names.
			this.ReportHeader = (DataDynamics.ActiveReports.ReportHeader)Sections["ReportHeader"];
			this.PageHeader = (DataDynamics.ActiveReports.PageHeader)Sections["PageHeader"];
			this.Detail = (DataDynamics.ActiveReports.Detail)Sections["Detail"];
			this.PageFooter = (DataDynamics.ActiveReports.PageFooter)Sections["PageFooter"];
			this.ReportFooter = (DataDynamics.ActiveReports.ReportFooter)Sections["ReportFooter"];

			try {
				// With two or more header controls, index 0 is the subtitle and 1 the title; with
				// one, it is taken as the title and lblSubtitle stays null, which Layout checks
				// before using it.
				if ( this.ReportHeader.Controls.Count > 1 ) {
					this.lblSubtitle = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[0];
					this.lblReportHeader = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[1];
				} else {
					this.lblSubtitle = null;
					this.lblReportHeader = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[0];
				}

				// Footer controls are taken by position: date label, page label, then page-count
				// textbox.
				this.lblDate = (DataDynamics.ActiveReports.Label)this.PageFooter.Controls[0];
				this.lblPage = (DataDynamics.ActiveReports.Label)this.PageFooter.Controls[1];
				this.txtPages = (DataDynamics.ActiveReports.TextBox)this.PageFooter.Controls[2];
			} catch {
				throw new ApplicationException("Error occurred while assigning report controls to variables. Expected ReportHeader { lblSubtitle, lblReportHeader }, and ReportFooter { lblDate, lblPage, lblPages }. If you have a custom rpx report definition then confirm that no controls are missing.");
			}

			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.PageFooter.Format += new EventHandler(this.PageFooter_Format);

			rptMatrix.InitReportHeaders(this, null, false);
			// The date shown is the day the report object is constructed.
			this.lblDate.Text = DateTime.Today.ToShortDateString();
		}

		///
		/// Properties
		///

		DataColumn[] IReportVisibleColumns.VisibleColumns { get {
			// Only valid after Layout has run; until then the field is null and the assert fires.
			Debug.AssertIfNull(m_oVisibleColumns,"m_oVisibleColumns");
			return m_oVisibleColumns; }
		}

		///
		/// Methods
		///

		public void Layout(string title, string subtitle,
				LayoutColumnCollectionFlagEnum layoutMask,
				TimecardSummaryFlagEnum optionMask,
				DataView view, // columns are presorted
				ArrayList timeColumns,
				ArrayList usedLeaveColumns,
				ArrayList earnedLeaveColumns,
				IntDelegate clickedEmployee) {
			// Holds a tag for the last column step reached, appended in parentheses to any error
			// message, so a failure while adding SSN ends in "(4)".
			string currentMethod = "";

			try {

				DataTable oTable = view.Table;

				this.lblReportHeader.Text = title;
				if ( lblSubtitle != null ) {
					this.lblSubtitle.Text = subtitle;
				}

				// An empty subtitle removes its label's height from the report header.
				if ( lblSubtitle != null && subtitle.Length == 0 ) {
					this.ReportHeader.Height -= lblSubtitle.Height;
				}
				 
				using ( ReportColumns oLayoutInfo = new ReportColumns(this, PageHeader, 0.25f, Detail) ) {

					// Employee is always added first, and its textbox is kept for the hyperlink.
					DataColumn oColumn = oTable.Columns["Employee"];
					currentMethod="1";
					ReportColumnControls controls = oLayoutInfo.Add(oColumn);
					m_oEmployeeTextBox = controls.TextBox;

					if ( (optionMask & TimecardSummaryFlagEnum.ID) == TimecardSummaryFlagEnum.ID ) {
						currentMethod="2";
						oLayoutInfo.Add( oTable.Columns["EmployeeID"], LayoutColumnFlagEnum.None );
					}
					if ( (optionMask & TimecardSummaryFlagEnum.EmployeeNumber) == TimecardSummaryFlagEnum.EmployeeNumber ) {
						oColumn = oTable.Columns["Employee Number"];
						currentMethod="3";
						oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.None);
					}
					if ( (optionMask & TimecardSummaryFlagEnum.SSN) == TimecardSummaryFlagEnum.SSN ) {
						oColumn = oTable.Columns["SSN"];
						currentMethod="4";
						oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.None);
					}
					if ( (optionMask & TimecardSummaryFlagEnum.Position) == TimecardSummaryFlagEnum.Position ) {
						oColumn = oTable.Columns["Position"];
						currentMethod="5";
						oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.None );
					}
					// Department and Salaried are added only when the table has them; the other
					// option columns are looked up without a check.
					if ( ((optionMask & TimecardSummaryFlagEnum.Department) == TimecardSummaryFlagEnum.Department) && oTable.Columns.Contains("Department") ) {
						oColumn = oTable.Columns["Department"];
						currentMethod="B";
						oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.None );
					}
					// timeColumns must be non-null, whereas the leave lists may be null and are
					// then skipped.
					foreach(DataColumn column in timeColumns) {
						currentMethod="6";
						oLayoutInfo.Add(column, LayoutColumnFlagEnum.TotalInReportFooter);
					}
					IEnumerator it;
					if ( usedLeaveColumns != null && ((optionMask & TimecardSummaryFlagEnum.UsedLeave) == TimecardSummaryFlagEnum.UsedLeave) ) {
						currentMethod="7";
						it = usedLeaveColumns.GetEnumerator();
						while(it.MoveNext()) {
							oLayoutInfo.Add((DataColumn)it.Current, LayoutColumnFlagEnum.TotalInReportFooter);
						}
					}
					if ( earnedLeaveColumns != null && ((optionMask & TimecardSummaryFlagEnum.EarnedLeave) == TimecardSummaryFlagEnum.EarnedLeave) ) {
						currentMethod="8";
						it = earnedLeaveColumns.GetEnumerator();
						while(it.MoveNext()) {
							oLayoutInfo.Add((DataColumn)it.Current, LayoutColumnFlagEnum.TotalInReportFooter );
						}
					}
					// The DataColumnCollection indexer returns null for a missing name, so Mileage
					// is added whenever the table has it, regardless of optionMask.
					oColumn = oTable.Columns["Mileage"];
					if ( oColumn != null ) oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.TotalInReportFooter);
					if ( (optionMask & TimecardSummaryFlagEnum.Paid) == TimecardSummaryFlagEnum.Paid ) {
						oColumn = oTable.Columns["Total Unpaid Hrs"];
						currentMethod="9";
						if ( oColumn != null ) oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.TotalInReportFooter);
						oColumn = oTable.Columns["Total Paid Hrs"];
						currentMethod="H";
						if ( oColumn != null ) oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.TotalInReportFooter);
					}
					if ( (optionMask & TimecardSummaryFlagEnum.TotalTime) == TimecardSummaryFlagEnum.TotalTime) {
						oColumn = oTable.Columns["Time Worked Hrs"];
						currentMethod = "G";
						if (oColumn != null) oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.TotalInReportFooter);
					}
					if ( (optionMask & TimecardSummaryFlagEnum.Total) == TimecardSummaryFlagEnum.Total ) {
						oColumn = oTable.Columns["Total Hrs"];
						currentMethod="E";
						if ( oColumn != null ) oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.TotalInReportFooter);
					}
					if ( ((optionMask & TimecardSummaryFlagEnum.Salaried) == TimecardSummaryFlagEnum.Salaried) && oTable.Columns.Contains("Salaried") ) {
						oColumn = oTable.Columns["Salaried"];
						currentMethod="C";
						oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.None );
					}
					// The pay calculation bits are tested as nonzero rather than equal, so any of them turns on
					// the Total Pay column.
					if ( (optionMask & (TimecardSummaryFlagEnum.TotalPayCalcAll | TimecardSummaryFlagEnum.TotalPayCalcHourly | TimecardSummaryFlagEnum.TotalPayCalcNone)) != 0 ) {
						oColumn = oTable.Columns["Total Pay"];
						currentMethod="A";
						oLayoutInfo.Add(oColumn, LayoutColumnFlagEnum.TotalInReportFooter );
					}
					oLayoutInfo.LayoutColumns(oTable,layoutMask,0f);

					// Right adjust the page number in the page footer
					txtPages.Left = this.PrintWidth - txtPages.Width;
					lblPage.Left = txtPages.Left - lblPage.Width;

					// These are set only after the layout succeeds; VisibleColumns and the
					// hyperlink handler depend on them.
					m_oVisibleColumns = oLayoutInfo.VisibleColumns;
					m_oClickedEmployee = clickedEmployee;
					this.DataSource = view;
				}

				// Create a hyperlink column
				m_oEmployeeID = new DataDynamics.ActiveReports.TextBox ();
				// Invisible and added to Detail after the column layout; only Detail_Format reads
				// its Value.
				m_oEmployeeID.Visible = false;
				m_oEmployeeID.DataField = "EmployeeID";  
				this.Detail.Controls.Add(m_oEmployeeID);

			} catch(Exception e) {
				// Every exception is rewrapped with the step tag, e.g. "<message>(7)" while adding
				// used leave columns; the original is kept as InnerException.
				if ( currentMethod.Length > 0 ) {
					currentMethod = "(" + currentMethod + ")";
				}
				throw new ApplicationException( e.Message + currentMethod, e );
			}
		}

		///
		/// Helpers
		///

		private void PageFooter_Format(object sender, System.EventArgs eArgs) {
			// The text ends with "of" so that txtPages, placed just to its right, completes it
			// with the total.
			this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of";
		}

		private void Detail_Format(object sender, System.EventArgs eArgs) {

			Debug.AssertIfNull(m_oEmployeeTextBox,"m_oEmployeeID");

			// When EmployeeID is null, the textbox keeps the HyperLink it last had.
			if ( m_oEmployeeID.Value != null ) {
				m_oEmployeeTextBox.HyperLink = m_oEmployeeID.Value.ToString();
			}

			// Flips the background on every detail row to give alternating bands; a starting color
			// other than White makes the first row White.
			if (this.Detail.BackColor == System.Drawing.Color.White) {
				this.Detail.BackColor = System.Drawing.Color.LightGray;
			} else {
				this.Detail.BackColor = System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// Reloads the embedded layout and rebinds controls with the subtitle fixed at index 0 and
		/// the title at 1; it wires no events and calls no header setup, and neither constructor
		/// calls it.
		/// </summary>
		public void InitializeReport() {
			this.LoadLayout(this.GetType(), "TorvaTor.rptTimeSummary2.rpx");
			this.ReportHeader = (DataDynamics.ActiveReports.ReportHeader)Sections["ReportHeader"];
			this.PageHeader = (DataDynamics.ActiveReports.PageHeader)Sections["PageHeader"];
			this.Detail = (DataDynamics.ActiveReports.Detail)Sections["Detail"];
			this.PageFooter = (DataDynamics.ActiveReports.PageFooter)Sections["PageFooter"];
			this.ReportFooter = (DataDynamics.ActiveReports.ReportFooter)Sections["ReportFooter"];
			this.lblSubtitle = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[0];
			this.lblReportHeader = (DataDynamics.ActiveReports.Label)this.ReportHeader.Controls[1];
			this.lblDate = (DataDynamics.ActiveReports.Label)this.PageFooter.Controls[0];
			this.lblPage = (DataDynamics.ActiveReports.Label)this.PageFooter.Controls[1];
			this.txtPages = (DataDynamics.ActiveReports.TextBox)this.PageFooter.Controls[2];
		}
	}
}
