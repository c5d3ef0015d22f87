/*
 * Lays out and runs a leave listing from a DataView, choosing which columns appear from a flag
 * mask. The constructor first calls InitializeReport, which loads the embedded layout and binds
 * section and control fields by name and index, and then passes the bound lblDate to
 * rptMatrix.InitReportHeaders. Run renames some column captions, then adds the matching columns to
 * a ReportColumns instance in a fixed order and lays them out. It then moves the page-number
 * controls to the right edge, binds the view and renders. While rendering, the Format handlers
 * shade alternate detail rows and write the page number.
 */
using System;
using System.Data;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WellaRia;
using TorvaTor;
using ZenlaBex;
using WelleFen;
using BOs = WellaRia;
using ReportColumns = TorvaTor.ReportColumns;

namespace ZenlaBex
{
	/// <summary>
	/// ActiveReports 2 report designer based class for rptLOAlletra.rpx
	/// </summary>
	public class rptLOAlletra : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// These fields start null and are filled by InitializeReport; any code that reads them
		/// before that call gets null.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.TextBox txtPages = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		/// <summary>
		/// InitializeReport has to run first, or lblDate would still be null when it is handed to
		/// rptMatrix.InitReportHeaders.
		/// </summary>
		public rptLOAlletra()
		{
			InitializeReport();
			rptMatrix.InitReportHeaders(this, lblDate, false);
		}
		/// <summary>
		/// The DataView's underlying table supplies the column definitions, and the view itself
		/// supplies the rows, so any filtering or sorting on the view carries into the report.
		/// </summary>
		public void Run(DataView view, WellaRia.LeaveFieldEnum columnMask, string title)
		{
			DataTable table = view.Table;

			lblReportHeader.Text = title;

			// DataColumnCollection's string indexer returns null for an unknown name, so a table
			// without "Status Text" or "Employee Number" throws here, before any layout. These
			// renames apply whatever the mask holds.
			DataColumnCollection cols = table.Columns;
			cols["Status Text"].Caption = "Status";
			cols["Employee Number"].Caption = "Employee #";
			// When "Preapproved Employee" exists, "Preapproved Date" must exist too, or setting
			// its Caption throws.
			if (cols.Contains("Preapproved Employee"))
			{
				cols["Preapproved Employee"].Caption = "First Approved by";
				cols["Preapproved Date"].Caption = "First Approved";
			}

			// It is created before the try block so that the finally block can always dispose it.
			// An exception thrown while it is being created is not covered by that finally.
			ReportColumns cs = new ReportColumns(this, PageHeader, 0.25f, Detail );

			try
			{
				// "Employee" is added whatever the mask holds, so it is always the first column
				// handed over.
				DataColumn col = table.Columns["Employee"];
				Debug.AssertIfNull(col, "Employee");
				cs.Add(col);

				// Each set bit adds one column, in the order of these checks rather than the
				// enum's order. For example, EmployeeNumber | Status adds Employee, Employee
				// Number and Status Text, in that order.
				if ((columnMask & LeaveFieldEnum.EmployeeNumber) != 0)
				{
					col = table.Columns["Employee Number"];
					Debug.AssertIfNull(col, "Employee Number");
					cs.Add(col);
				}
                if ((columnMask & LeaveFieldEnum.SSN) != 0)
                {
                    col = table.Columns["SSN"];
                    Debug.AssertIfNull(col, "SSN");
                    cs.Add(col);
                }
				if ((columnMask & LeaveFieldEnum.Manager) != 0)
				{
					col = table.Columns["Manager"];
					Debug.AssertIfNull(col, "Manager");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.Department) != 0)
				{
					col = table.Columns["Department"];
					Debug.AssertIfNull(col, "Department");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.Location) != 0)
				{
					col = table.Columns["Location"];
					Debug.AssertIfNull(col, "Location");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.Requested) != 0)
				{
					col = table.Columns["Requested"];
					Debug.AssertIfNull(col, "Requested");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.Absent) != 0)
				{
					col = table.Columns["Period"];
					Debug.AssertIfNull(col, "Period");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.FirstDayOff) != 0)
				{
					col = table.Columns["First Date Used"];
					Debug.AssertIfNull(col, "First Date Used");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.LastDayOff) != 0)
				{
					col = table.Columns["Last Date Used"];
					Debug.AssertIfNull(col, "Last Date Used");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.AuthorizationBegins) != 0)
				{
					// The caption is changed only when this flag is set, and before the Add, so
					// the header picks up the new text.
					col = table.Columns["Expected Departure"];
					Debug.AssertIfNull(col, "Expected Departure");
					col.Caption = "Authorization Begins";
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.AuthorizationEnds) != 0)
				{
					col = table.Columns["Authorization Expires"];
					Debug.AssertIfNull(col, "Authorization Expires");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.FirstCertified) != 0)
				{
					col = table.Columns["First Certified"];
					Debug.AssertIfNull(col, "First Certified");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.LastCertified) != 0)
				{
					col = table.Columns["Last Certified"];
					Debug.AssertIfNull(col, "Last Certified");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.CertificationEnds) != 0)
				{
					col = table.Columns["Certification Expires"];
					Debug.AssertIfNull(col, "Certification Expires");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.TypeOfLeave) != 0)
				{
					col = table.Columns["Types"];
					Debug.AssertIfNull(col, "Types");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.Reason) != 0)
				{
					col = table.Columns["Reason"];
					Debug.AssertIfNull(col, "Reason");
					cs.Add(col);
				}
				if ((columnMask & LeaveFieldEnum.UsedSeconds) != 0)
				{
					col = table.Columns["Used Hrs"];
					Debug.AssertIfNull(col, "Used Hrs");
					cs.Add(col);
				}
				// The column check is the whole body of the flag check, so a set Preapproval bit
				// on a table without these columns adds nothing. When the column is present, both
				// the employee and the date column are added together.
				if ((columnMask & LeaveFieldEnum.Preapproval) != 0)
					if(table.Columns.Contains("Preapproved Employee"))
					{
						col = table.Columns["Preapproved Employee"];
						Debug.AssertIfNull(col, "Preapproved Employee");
						cs.Add(col);
						col = table.Columns["Preapproved Date"];
						Debug.AssertIfNull(col, "Preapproved Date");
						cs.Add(col);
					}
				if ((columnMask & LeaveFieldEnum.Status) != 0)
				{
					col = table.Columns["Status Text"];
					Debug.AssertIfNull(col, "Status Text");
					cs.Add(col);
				}
				// LayoutColumns is passed AllowResizeOfReport, and it runs before the next lines,
				// so PrintWidth is read after the layout step.
				cs.LayoutColumns(table, LayoutColumnCollectionFlagEnum.AllowResizeOfReport);

				// This right-aligns the page-number box and puts its label just to its left. For
				// example, with PrintWidth 10 and width 1, txtPages.Left is 9; with an lblPage
				// width of 1.5, lblPage.Left is 7.5.
				this.txtPages.Left = this.PrintWidth- this.txtPages.Width;	
				this.lblPage.Left = this.txtPages.Left - lblPage.Width;	

				// The data source must be set before Run, which renders using the columns laid out
				// above.
				this.DataSource = view;
				this.Run();
			}
			finally
			{
				// Dispose runs whether rendering succeeds or throws.
				cs.Dispose();
			}
		}

		/// <summary>
		/// This runs each time the page footer is formatted and writes the current page number
		/// followed by "of" into lblPage.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " +  base.PageNumber + " of";
		}

		/// <summary>
		/// The shading toggles on each detail format. If the section starts White, the first row is
		/// LightGray and the second is White. A starting color other than White makes the first row
		/// White.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			if (this.Detail.BackColor == Color.White)
				this.Detail.BackColor =  Color.LightGray;
			else
				this.Detail.BackColor =  Color.White;
		}

		#region ActiveReports Designer generated code

		/// <summary>
		/// The layout is loaded from the embedded resource "ZenlaBex.rptLOAlletra.rpx". Sections
		/// are fetched by name and controls by their index within each section, so reordering
		/// controls in the layout changes which control each field gets or makes a cast fail.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptLOAlletra.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[0]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[1]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
			// The handlers are wired only after the sections are bound, because Detail and
			// PageFooter are null before that.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		#endregion
	}
}
